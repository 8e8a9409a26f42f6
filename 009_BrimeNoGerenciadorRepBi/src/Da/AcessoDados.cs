using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.GerenciadorRep.Ferramentas;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// Base of the data classes of REPs, people and settings: runs one statement with its
    /// parameters in the data layer's catch pattern (the message goes in ex.Data["mensagem"] and
    /// "Politica Da" decides), and reads columns by name with NULL as the type's default.
    /// </summary>
    public abstract class AcessoDados : AcessoBanco
    {
        /// <summary>
        /// Runs an INSERT, UPDATE or DELETE; returns the rows affected.
        /// </summary>
        protected int Executar(string sql, params DbParameter[] parametros)
        {
            int ret = 0;
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    cmd.Parameters.AddRange(parametros);
                    ret = ExecuteNonQuery(cmd);
                }
            }
            catch (Exception ex)
            {
                if (Tratar(ex))
                {
                    throw;
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs a query and reads each row with ler.
        /// </summary>
        protected List<T> Consultar<T>(string sql, Func<DbDataReader, T> ler, params DbParameter[] parametros)
        {
            List<T> lista = new List<T>();
            DbDataReader dr = null;
            try
            {
                using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
                {
                    cmd.Parameters.AddRange(parametros);
                    dr = ExecuteDataReader(cmd);
                    while (dr.Read())
                    {
                        lista.Add(ler(dr));
                    }
                }
            }
            catch (Exception ex)
            {
                if (Tratar(ex))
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
            return lista;
        }

        /// <summary>
        /// The first column of the first row as an int; 0 when there is no row or it is NULL.
        /// </summary>
        protected int ConsultarInteiro(string sql, params DbParameter[] parametros)
        {
            List<int> valores = Consultar(sql, dr => Inteiro(dr, 0), parametros);
            return valores.Count > 0 ? valores[0] : 0;
        }

        /// <summary>
        /// True when the caller must rethrow.
        /// </summary>
        /// <summary>
        /// The rows as the list the grids bind to.
        /// </summary>
        protected static SortableBindingList<T> Lista<T>(List<T> itens)
        {
            SortableBindingList<T> lista = new SortableBindingList<T>();
            foreach (T item in itens)
            {
                lista.Add(item);
            }
            return lista;
        }

        private static bool Tratar(Exception ex)
        {
            ex.Data["mensagem"] = ex.Message;
            return ExceptionPolicy.HandleException(ex, "Politica Da");
        }

        /// <summary>
        /// DateTime.MinValue (a date never set) is stored as NULL.
        /// </summary>
        protected DbParameter ValidaData(string nome, DateTime valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.DateTime2, valor == DateTime.MinValue ? (object)null : valor);
        }

        protected DbParameter ValidaCartao(string nome, ulong valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Decimal, (decimal)valor);
        }

        /// <summary>
        /// A list of ids bound as one array parameter (for "= ANY(@ids)").
        /// </summary>
        protected DbParameter ValidaListaInteiros(string nome, int[] valores)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Object, valores);
        }

        protected static int Inteiro(DbDataReader dr, int i)
        {
            return dr.IsDBNull(i) ? 0 : Convert.ToInt32(dr.GetValue(i));
        }

        protected static int Inteiro(DbDataReader dr, string coluna)
        {
            return Inteiro(dr, dr.GetOrdinal(coluna));
        }

        protected static string Texto(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return dr.IsDBNull(i) ? "" : dr.GetString(i);
        }

        protected static bool Booleano(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return !dr.IsDBNull(i) && Convert.ToBoolean(dr.GetValue(i));
        }

        protected static DateTime Data(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return dr.IsDBNull(i) ? DateTime.MinValue : dr.GetDateTime(i);
        }

        protected static ulong Cartao(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return dr.IsDBNull(i) ? 0 : Convert.ToUInt64(dr.GetValue(i));
        }
    }
}
