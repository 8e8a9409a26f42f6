namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    /// <summary>
    /// Os arquivos de log do serviço; o nome é o que vai para SeniorLogs.GravarLog.
    /// </summary>
    public enum LogType
    {
        comunic,
        exception
    }
}
