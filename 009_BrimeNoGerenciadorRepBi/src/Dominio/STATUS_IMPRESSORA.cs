namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Estado do papel de uma impressora do Inner Rep.
    /// </summary>
    public enum STATUS_IMPRESSORA
    {
        COM_PAPEL = 0,
        SEM_PAPEL = 1
    }

    /// <summary>
    /// Estado do papel da impressora do REP Plus.
    /// </summary>
    public enum STATUS_IMPRESSORA_REP_PLUS
    {
        COM_PAPEL = 0,
        SEM_PAPEL = 1
    }
}
