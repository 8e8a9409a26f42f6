using System;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Bi.Dominio
{
    public class ManutencaoDB
    {
        /// <summary>
        /// Returns 0 when the database in the settings accepts a connection, -1 when it does not.
        /// </summary>
        public static int TestarConexaoDB()
        {
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando("SELECT 1"))
                {
                    cmd.Connection.Open();
                    try
                    {
                        cmd.ExecuteScalar();
                    }
                    finally
                    {
                        cmd.Connection.Close();
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                return -1;
            }
        }
    }
}
