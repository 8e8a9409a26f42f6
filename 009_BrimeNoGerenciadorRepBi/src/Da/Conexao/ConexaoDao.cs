using System;

namespace BrimeNo.GerenciadorRep.Da.Conexao
{
    /// <summary>
    /// One provider for the process; the database server is PostgreSQL through Npgsql.
    /// </summary>
    public class ConexaoDao
    {
        private static ConexaoDao objeto;

        private static readonly object trava = new object();

        private ConexaoDao()
        {
            Provedor = new Provedor(Npgsql.NpgsqlFactory.Instance);
        }

        public Provedor Provedor { get; private set; }

        public static ConexaoDao getInstance()
        {
            lock (trava)
            {
                if (objeto == null)
                {
                    objeto = new ConexaoDao();
                }
                return objeto;
            }
        }
    }
}
