using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Ferramentas;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Da.Conexao
{
    /// <summary>
    /// Base das classes de dados da fila de envio, dos templates, das marcações e da coordenação:
    /// roda um comando com os seus parâmetros e, numa falha, guarda a mensagem em
    /// ex.Data["mensagem"] e aplica a "Politica Da", como as demais classes de dados.
    /// </summary>
    public abstract class AcessoBancoComando : AcessoBanco
    {
        /// <summary>
        /// Executa o comando e devolve as linhas afetadas.
        /// </summary>
        protected int Executar(string sql, string mensagem, params DbParameter[] parametros)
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
                ex.Data["mensagem"] = mensagem ?? ex.Message;

                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Da");

                if (rethrow)
                {
                    throw;
                }
            }
            return ret;
        }

        /// <summary>
        /// Lê cada linha do resultado com a função dada.
        /// </summary>
        protected List<T> Pesquisar<T>(string sql, string mensagem, Func<DbDataReader, T> ler, params DbParameter[] parametros)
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
                ex.Data["mensagem"] = mensagem ?? ex.Message;

                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Da");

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
            return lista;
        }

        /// <summary>
        /// The first column of the first row as an int; 0 when there is no row or it is NULL.
        /// </summary>
        protected int ConsultarInteiro(string sql, string mensagem, params DbParameter[] parametros)
        {
            List<int> valores = Pesquisar(sql, mensagem, dr => LerInteiro(dr, 0), parametros);
            return valores.Count > 0 ? valores[0] : 0;
        }

        /// <summary>
        /// DateTime.MinValue (a date never set) is stored as NULL.
        /// </summary>
        protected DbParameter ValidaData(string nome, DateTime valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.DateTime2, valor == DateTime.MinValue ? (object)null : valor);
        }

        protected DbParameter ValidaLong(string nome, long valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Int64, valor);
        }

        /// <summary>
        /// Números de cartão e de biometria são inteiros sem sinal de 64 bits (numeric(20)).
        /// </summary>
        protected DbParameter ValidaCartao(string nome, ulong valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Decimal, (decimal)valor);
        }

        protected DbParameter ValidaHora(string nome, TimeSpan valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Time, valor);
        }

        protected static SortableBindingList<T> Lista<T>(List<T> itens)
        {
            SortableBindingList<T> lista = new SortableBindingList<T>();
            foreach (T item in itens)
            {
                lista.Add(item);
            }
            return lista;
        }

        protected static string LerString(DbDataReader dr, string coluna)
        {
            object valor = dr[coluna];
            return valor is DBNull ? null : Convert.ToString(valor);
        }

        /// <summary>
        /// As LerString, with NULL as "".
        /// </summary>
        protected static string Texto(DbDataReader dr, string coluna)
        {
            return LerString(dr, coluna) ?? "";
        }

        protected static int LerInteiro(DbDataReader dr, int i)
        {
            return dr.IsDBNull(i) ? 0 : Convert.ToInt32(dr.GetValue(i));
        }

        protected static int LerInteiro(DbDataReader dr, string coluna)
        {
            return LerInteiro(dr, dr.GetOrdinal(coluna));
        }

        protected static bool LerBIT(DbDataReader dr, string coluna)
        {
            object valor = dr[coluna];
            return !(valor is DBNull) && Convert.ToBoolean(valor);
        }

        /// <summary>
        /// NULL is DateTime.MinValue (a date never set).
        /// </summary>
        protected static DateTime Data(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return dr.IsDBNull(i) ? DateTime.MinValue : dr.GetDateTime(i);
        }

        /// <summary>
        /// NULL is 0 (no card).
        /// </summary>
        protected static ulong Cartao(DbDataReader dr, string coluna)
        {
            int i = dr.GetOrdinal(coluna);
            return dr.IsDBNull(i) ? 0 : Convert.ToUInt64(dr.GetValue(i));
        }
    }
}
