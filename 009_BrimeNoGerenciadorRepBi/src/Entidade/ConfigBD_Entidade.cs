using System;

namespace BrimeNo.GerenciadorRep.Bi.Entidade
{
    /// <summary>
    /// Where the database is and how to reach it, as kept in the ini file (ConfigBD_BI). Empty
    /// serverDB or NomeBD means not configured yet.
    /// </summary>
    public class ConfigBD_Entidade
    {
        public ConfigBD_Entidade()
        {
            serverDB = "";
            NomeBD = "";
            Usuario = "";
            Senha = "";
        }

        public string serverDB { get; set; }

        public string NomeBD { get; set; }

        public string Usuario { get; set; }

        public string Senha { get; set; }

        /// <summary>
        /// 0 = file database, 1 = database server.
        /// </summary>
        public int tipoConexao { get; set; }

        public int TipoConexaoIpHost { get; set; }

        public bool UsaGmt { get; set; }
    }
}
