namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Login and connection limit used when connecting to SQL Server. Both fields start as null and
    /// zero until set.
    /// </summary>
    public class PoolSql
    {
        private string _loginName;

        private int _numConexao;

        /// <summary>
        /// Login de conexão com o SQL Server.
        /// </summary>
        public string LoginName
        {
            get { return _loginName; }
            set { _loginName = value; }
        }

        /// <summary>
        /// Número de conexões simutâneas permitidas.
        /// </summary>
        public int NumConexao
        {
            get { return _numConexao; }
            set { _numConexao = value; }
        }

    }
}
