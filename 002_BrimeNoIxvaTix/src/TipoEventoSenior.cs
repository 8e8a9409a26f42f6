namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Values 4 and 5 are not defined, so a cast from those numbers gives an unnamed value.
    /// </summary>
    public enum TipoEventoSenior
    {
        INICIADO = 1,
        ONLINE = 2,
        OFFLINE = 3,
        BOBINA_PAPEL_TROCADA = 6,
        SEM_PAPEL = 7
    }
}
