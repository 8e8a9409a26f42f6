namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Online and Offline are the same values as ONLINE and OFFLINE. FALHA (a failed REP job) and
    /// DispositivoNaoResponde are the REP situations 4 and 5.
    /// </summary>
    public enum TipoEventoSenior
    {
        INICIADO = 1,
        ONLINE = 2,
        OFFLINE = 3,
        FALHA = 4,
        DispositivoNaoResponde = 5,
        BOBINA_PAPEL_TROCADA = 6,
        SEM_PAPEL = 7,
        Online = ONLINE,
        Offline = OFFLINE
    }
}
