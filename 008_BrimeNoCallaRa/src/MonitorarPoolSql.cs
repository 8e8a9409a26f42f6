/*
 * Reports how many server processes each login holds on the DriverRepBrimeno database by querying
 * sys.sysprocesses, returning one PoolSql per login, ordered from most to fewest connections.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.IxvaTix;

namespace BrimeNo.CallaRa
{
    public class MonitorarPoolSql : AcessoBanco
    {
        public List<PoolSql> PesquisarConfiguracoes()
        {
            DbDataReader dr = null;
            List<PoolSql> listaConfigs = new List<PoolSql>();

            // Counting dbid within each dbid and loginame group gives the process count per login;
            // the database name is fixed in the query text, so no other database is ever reported.
            string sql = "SELECT COUNT(dbid) as NumberOfConnections, loginame as LoginName FROM sys.sysprocesses WHERE dbid > 0 AND DB_NAME(dbid) = 'DriverRepBrimeno' "
                             + " GROUP BY  dbid, loginame ORDER BY  COUNT(dbid) DESC;";

            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    dr = ExecuteDataReader(cmd);

                    while (dr.Read())
                    {
                        PoolSql configSenior = new PoolSql();
                        // COUNT yields an int in SQL Server, matching GetInt32; the NULL checks
                        // fall back to 0 and an empty login name.
                        configSenior.NumConexao = dr[0] is DBNull ? 0 : dr.GetInt32(0);
                        configSenior.LoginName = dr[1] is DBNull ? "" : dr.GetString(1);
                        listaConfigs.Add(configSenior);
                    }
                }
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                string strMensagem = "";
                ex.Data.Add("mensagem", strMensagem);

                // If the policy does not rethrow, the rows read before the failure are still
                // returned, possibly as an empty list.
                bool rethrow = Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Da");

                if (rethrow)
                {
                    throw;
                }
            }
            catch (Exception ex)
            {
                string strMensagem = "";
                ex.Data.Add("mensagem", strMensagem);

                bool rethrow = Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Da");

                if (rethrow)
                {
                    throw;
                }
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                }
            }

            return listaConfigs;
        }
    }
}
