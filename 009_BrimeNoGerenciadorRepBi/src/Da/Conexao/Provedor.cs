/*
 * Builds ADO.NET commands and parameters from one provider factory. Each Comando call reads the
 * current database settings, builds a connection string and attaches a new, unopened connection
 * that AcessoBanco opens and closes.
 */
using System;
using System.Data;
using System.Data.Common;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;

namespace BrimeNo.GerenciadorRep.Da.Conexao
{
    /// <summary>
    /// Makes commands on a new connection to the database the settings name at that moment.
    /// </summary>
    public class Provedor
    {
        private readonly DbProviderFactory fabrica;

        public Provedor(DbProviderFactory fabrica)
        {
            this.fabrica = fabrica;
        }

        /// <summary>
        /// The command holds a closed connection; AcessoBanco opens and closes it.
        /// </summary>
        public DbCommand Comando(string sql)
        {
            // Read on every call, so a change of server or database applies from the next command
            // on.
            ConfigBD_Entidade config = ConfigBD_BI.getInstance();
            DbConnectionStringBuilder builder = fabrica.CreateConnectionStringBuilder();
            builder["Host"] = config.serverDB;
            builder["Database"] = config.NomeBD;
            builder["Username"] = config.Usuario;
            builder["Password"] = config.Senha;

            DbConnection conexao = fabrica.CreateConnection();
            conexao.ConnectionString = builder.ConnectionString;

            DbCommand cmd = fabrica.CreateCommand();
            cmd.CommandText = sql;
            cmd.Connection = conexao;
            return cmd;
        }

        public DbParameter Parametro(string nome, DbType tipo, object valor)
        {
            DbParameter parametro = fabrica.CreateParameter();
            parametro.ParameterName = nome;
            parametro.DbType = tipo;
            // A null value would leave the parameter unset, so it becomes DBNull.Value. For
            // example, ValidaData passes null for DateTime.MinValue and the column is written as
            // NULL.
            parametro.Value = valor ?? DBNull.Value;
            return parametro;
        }
    }
}
