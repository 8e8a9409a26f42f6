/*
 * Connection target kind; NENHUM is zero, so it is the default.
 */
namespace BrimeNo.IxvaTix
{
    public enum TipoConexaoIpHost
    {
        NENHUM = 0,
        IP = 1,
        HOST = 2
    }
}
