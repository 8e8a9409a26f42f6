/*
 * Integration tests for the single configuration row in the Senior table, for the SQL connection
 * monitor and for the database connection check, all run through the shared ConexaoDao provider.
 * Executar is also the raw-SQL helper the other test classes call to run statements and read back
 * one scalar. RestaurarSenior reuses Executar to put the Senior table back after a test that
 * emptied it. Each test that changes Senior or ConfigBD.ini restores it in a finally block, so a
 * failing assertion still leaves the next test the seed row and the original settings.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using BrimeNo.CallaRa;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Da.Conexao;
using BrimeNo.IxvaTix;
using Xunit;

namespace DriverRep.Tests
{
    /// <summary>
    /// Against the database that .ci/run sets up and ConfigBD.ini names. The tests share the table
    /// Senior and the settings, so they run one at a time.
    /// </summary>
    [Collection("BancoDeDados")]
    public class DbTests
    {
        /// <summary>
        /// Runs one command text and returns the first column of the first row: null when there is
        /// no row, and DBNull.Value for a SQL NULL, which the AFD test compares against. Callers
        /// may join several statements with semicolons in one text.
        /// </summary>
        internal static object Executar(string sql)
        {
            using (DbCommand cmd = ConexaoDao.getInstance().Provedor.Comando(sql))
            {
                // The connection is opened here and closed in finally, so a failing statement does
                // not leave it open for the next call.
                cmd.Connection.Open();
                try
                {
                    return cmd.ExecuteScalar();
                }
                finally
                {
                    cmd.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Empties Senior and applies the schema script, which puts the seed row back.
        /// </summary>
        internal static void RestaurarSenior()
        {
            // The delete runs first so that the row the test left is gone before the script adds
            // the seed row back.
            Executar("DELETE FROM Senior");
            // The script is read from DB/Script/PostgreSQL under the test's output folder and sent
            // as a single command text.
            Executar(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "DB", "Script", "PostgreSQL", "CriaDataBaseDriverRepBrimeno.sql")));
        }

        [Fact]
        public void CallaRa_InserirPesquisarAlterar_GuardaOCpfCifradoELeEmClaro()
        {
            CallaRa callaRa = new CallaRa();
            try
            {
                // Starting from an empty table makes InserirConfiguracoes write the only row,
                // which the single-column SELECT below then reads without a WHERE clause.
                Executar("DELETE FROM Senior");
                ConfigSenior config = new ConfigSenior();
                config.HabilitaInterface = true;
                config.Port = 8090;
                config.IP = "127.0.0.1";
                config.DriverId = 7;
                config.CaminhoCer = "cert.pem";
                config.GeracaoLogsHabilitado = true;
                config.CpfResponsavel = "12345678909";
                // One affected row is expected from the insert.
                Assert.Equal(1, callaRa.InserirConfiguracoes(config));

                string guardado = (string)Executar("SELECT CpfResponsavel FROM Senior");
                Assert.NotEqual("12345678909", guardado);
                // The stored column must differ from the plain CPF and equal what Criptografar
                // returns for it, so encryption happens on write and decryption happens on read.
                Assert.Equal(callaRa.Criptografar("12345678909"), guardado);

                ConfigSenior lido = callaRa.PesquisarConfiguracoes();
                // EnvioAutomaticoEventos was never set, so it must read back false.
                Assert.True(lido.HabilitaInterface && lido.GeracaoLogsHabilitado && !lido.EnvioAutomaticoEventos);
                Assert.Equal(8090, lido.Port);
                Assert.Equal("127.0.0.1", lido.IP);
                Assert.Equal(7, lido.DriverId);
                Assert.Equal("cert.pem", lido.CaminhoCer);
                Assert.Equal("12345678909", lido.CpfResponsavel);

                // The object read back is changed and passed in again, so AlterarConfiguracoes
                // must update the existing row, the re-encrypted CPF included.
                lido.Port = 8091;
                lido.EnvioAutomaticoEventos = true;
                lido.CpfResponsavel = "98765432100";
                Assert.True(callaRa.AlterarConfiguracoes(lido));
                ConfigSenior alterado = callaRa.PesquisarConfiguracoes();
                Assert.Equal(8091, alterado.Port);
                Assert.True(alterado.EnvioAutomaticoEventos);
                Assert.Equal("98765432100", alterado.CpfResponsavel);
            }
            finally
            {
                // Runs even when an assertion fails, so the next test finds the seed row again.
                RestaurarSenior();
            }
        }

        [Fact]
        public void CallaRa_PesquisarConfiguracoes_LeColunasNulasComoPadrao()
        {
            try
            {
                Executar("DELETE FROM Senior");
                // DEFAULT VALUES leaves every column at its schema default, which the reads below
                // must map to false, 0 and empty text.
                Executar("INSERT INTO Senior DEFAULT VALUES");
                ConfigSenior lido = new CallaRa().PesquisarConfiguracoes();
                Assert.False(lido.HabilitaInterface || lido.EnvioAutomaticoEventos || lido.GeracaoLogsHabilitado);
                Assert.Equal(0, lido.Port + lido.DriverId);
                // In C# a null string concatenates as empty, so this passes only if each of the
                // three fields is null or empty.
                Assert.Equal("", lido.IP + lido.CaminhoCer + lido.CpfResponsavel);
            }
            finally
            {
                RestaurarSenior();
            }
        }

        [Fact]
        public void MonitorarPoolSql_ListaAsConexoesAoBancoEFechaAsQueUsou()
        {
            // The row for the configured database user is the baseline connection count.
            PoolSql primeiro = new MonitorarPoolSql().PesquisarConfiguracoes()
                .Find(p => p.LoginName == ConfigBD_BI.getInstance().Usuario);
            Assert.NotNull(primeiro);
            Assert.True(primeiro.NumConexao >= 1);

            // Each call reads through a reader; a connection left open would add one each time.
            List<PoolSql> ultimo = null;
            // Three more calls are made; each one reads through a reader.
            for (int i = 0; i < 3; i++)
            {
                ultimo = new MonitorarPoolSql().PesquisarConfiguracoes();
            }
            // If no call closed its connection, the count would reach the baseline plus 3. It must
            // stay below that: with a baseline of 2, at most 4 is accepted.
            Assert.True(ultimo.Find(p => p.LoginName == primeiro.LoginName).NumConexao < primeiro.NumConexao + 3);
        }

        [Fact]
        public void TestarConexaoDB_DizConectadoOuNaoConectadoSemLancar()
        {
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigBD.ini");
            string original = File.ReadAllText(ini);
            // Before anything is edited, the configured server must answer, with 0 as the result.
            Assert.Equal(0, ManutencaoDB.TestarConexaoDB());
            try
            {
                // Appending :1 points the connection at port 1 on the same host. The replace
                // changes the file only if it holds exactly Servidor=127.0.0.1.
                File.WriteAllText(ini, original.Replace("Servidor=127.0.0.1", "Servidor=127.0.0.1:1"));
                // LerArquivoIni is called after each write so that the settings singleton picks up
                // the file's new content.
                ConfigBD_BI.LerArquivoIni();
                // A negative result stands for no connection; the method must return it rather
                // than throw.
                Assert.True(ManutencaoDB.TestarConexaoDB() < 0);
            }
            finally
            {
                // The original text is written back in finally, so the ini is not left pointing at
                // port 1.
                File.WriteAllText(ini, original);
                ConfigBD_BI.LerArquivoIni();
            }
            // Checking again after the re-read shows that the restored settings connect once more.
            Assert.Equal(0, ManutencaoDB.TestarConexaoDB());
        }
    }
}
