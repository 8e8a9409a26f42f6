using System;
using System.Data;
using System.Data.Common;

namespace BrimeNo.GerenciadorRep.Da.Conexao
{
    /// <summary>
    /// Base of the data classes: runs the commands that Provedor.Comando makes and builds their
    /// parameters.
    /// </summary>
    public abstract class AcessoBanco
    {
        /// <summary>
        /// Opens the command's connection; closing the reader closes it.
        /// </summary>
        protected DbDataReader ExecuteDataReader(DbCommand cmd)
        {
            cmd.Connection.Open();
            try
            {
                return cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                cmd.Connection.Close();
                throw;
            }
        }

        /// <summary>
        /// Opens, runs and closes; returns the rows affected.
        /// </summary>
        protected int ExecuteNonQuery(DbCommand cmd)
        {
            try
            {
                cmd.Connection.Open();
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        protected DbParameter ValidaBIT(string nome, bool valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Boolean, valor);
        }

        protected DbParameter ValidaInteiro(string nome, int valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.Int32, valor);
        }

        /// <summary>
        /// A null string is stored as NULL.
        /// </summary>
        protected DbParameter ValidaString(string nome, string valor)
        {
            return ConexaoDao.getInstance().Provedor.Parametro(nome, DbType.String, valor);
        }
    }
}
