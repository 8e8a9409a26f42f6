using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Da.Conexao;

namespace BrimeNo.GerenciadorRep.Da
{
    /// <summary>
    /// Base of the data classes of REPs, people and settings: runs one statement with its
    /// parameters in the data layer's catch pattern (the message goes in ex.Data["mensagem"] and
    /// "Politica Da" decides) with no message of its own; the readers (NULL as the type's default)
    /// are AcessoBancoComando's.
    /// </summary>
    public abstract class AcessoDados : AcessoBancoComando
    {
        /// <summary>
        /// Runs an INSERT, UPDATE or DELETE; returns the rows affected.
        /// </summary>
        protected int Executar(string sql, params DbParameter[] parametros)
        {
            return Executar(sql, null, parametros);
        }

        /// <summary>
        /// Runs a query and reads each row with ler.
        /// </summary>
        protected List<T> Consultar<T>(string sql, Func<DbDataReader, T> ler, params DbParameter[] parametros)
        {
            return Pesquisar(sql, null, ler, parametros);
        }

        /// <summary>
        /// The first column of the first row as an int; 0 when there is no row or it is NULL.
        /// </summary>
        protected int ConsultarInteiro(string sql, params DbParameter[] parametros)
        {
            return ConsultarInteiro(sql, null, parametros);
        }

        /// <summary>
        /// A list of ids bound as one array parameter (for "= ANY(@ids)").
        /// </summary>
        protected DbParameter ValidaListaInteiros(string nome, int[] valores)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Object, valores);
        }
    }
}
