/*
 * Integration tests for the REP send queue, the per-REP AFD record tables, the REP-in-use marks in
 * RepComunicacao and the database version check. The tests use reserved REP ids and remove their
 * queue rows, tables and marks in finally blocks, so a failed assertion leaves nothing for the
 * next run. The in-use test reads through a second, unpooled Npgsql connection, so it sees only
 * what the code under test has committed.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Da.Conexao;
using Npgsql;
using Xunit;
using EnvioRep = BrimeNo.GerenciadorRep.Bi.Entidade.EnvioRep;
using RegistroAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RegistroAFD;

namespace DriverRep.Tests
{
    /// <summary>
    /// The send queue, the punch records, the REP-in-use mark and the database version, against the
    /// database ConfigBD.ini names. REP ids 9001-9004 are reserved for these tests.
    /// </summary>
    [Collection("BancoDeDados")]
    public class DominioParte2Tests
    {
        [Fact]
        public void FilaDeEnvio_InserirIniciarTerminarComErroEExcluir()
        {
            EnvioREP fila = new EnvioREP();
            // Emptying the REP's queue first gives the test a known starting state.
            fila.ExcluirEnvioREPPorREP(9001);
            try
            {
                fila.InserirEnvioREP(new EnvioRep() { Rep = 9001, TipoRegistro = 1, AcaoTemplate = "", empregadorID = 3 });
                fila.InserirEnvioREP(new EnvioRep() { Rep = 9001, TipoRegistro = 4, AcaoTemplate = "A", empregadorID = 3 });
                // The match is on REP, type and action together, so the same REP and type with
                // action M finds nothing.
                Assert.True(fila.ExisteEnvioRep(new EnvioRep() { Rep = 9001, TipoRegistro = 4, AcaoTemplate = "A" }));
                Assert.False(fila.ExisteEnvioRep(new EnvioRep() { Rep = 9001, TipoRegistro = 4, AcaoTemplate = "M" }));

                // The oldest request not taken goes to the job, then the next one.
                EnvioRep primeiro = fila.PesquisarEnvioREPPorRepNaoIniciadoSenior(9001);
                Assert.Equal(1, primeiro.TipoRegistro);
                // Marking the first request started takes it out of the not-started search, which
                // then yields the type 4 request.
                fila.AtualizarEnvioREPIniciado(primeiro);
                Assert.Equal(4, fila.PesquisarEnvioREPPorRepNaoIniciadoSenior(9001).TipoRegistro);

                // The job's end is written on the request it took.
                EnvioRep corrente = fila.PesquisarEnvioREPPorRep(9001);
                // PesquisarEnvioREPPorRep also keeps the found request's id in fila.Id. It must be
                // the started request's id, not the newer one's.
                Assert.Equal(primeiro.ID, fila.Id);
                corrente.Enviado = true;
                // The leading space is part of the text and must come back unchanged.
                corrente.Erro = " Falha de comunicação";
                fila.AtualizarEnvioREP(corrente);
                EnvioRep enviado = fila.PesquisarEnvioREPEnviados().Single(e => e.Rep == 9001);
                Assert.Equal(primeiro.ID, enviado.ID);
                Assert.Equal(" Falha de comunicação", enviado.Erro);

                // Deleting sent requests removes the first request only; ExcluirEnvioREPPorREP
                // below removes the rest.
                fila.ExcluirEnvioREPEnviadosSenior();
                Assert.DoesNotContain(fila.PesquisarEnvioREPGeral(), e => e.ID == primeiro.ID);
                fila.ExcluirEnvioREPPorREP(9001);
                // With no request left, this search returns an empty object with Rep 0, while the
                // not-started search returns null.
                Assert.Equal(0, fila.PesquisarEnvioREPPorRep(9001).Rep);
                Assert.Null(fila.PesquisarEnvioREPPorRepNaoIniciadoSenior(9001));
            }
            finally
            {
                // Runs even after a failed assertion, so REP 9001 keeps no queue rows.
                fila.ExcluirEnvioREPPorREP(9001);
            }
        }

        [Fact]
        public void MarcacoesAFD_TabelaDoRepGuardaPorNsrListaNaoEnviadasEMarca()
        {
            // Creates REP 9002's own record table, named AFD_9002.
            BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD repAfd = RepAFD.CriarRepAFD(9002, false);
            try
            {
                Assert.Equal("AFD_9002", RepAFD.RecuperaRepAFD(9002).nomeTabela);
                BrimeNo.GerenciadorRep.Da.RegistroAFD da = new BrimeNo.GerenciadorRep.Da.RegistroAFD();
                List<RegistroAFD> coletados = new List<RegistroAFD>()
                {
                    new RegistroAFD() { NSR = 1, tipoRegistro = "3", dtRegistro = "1912311200", dadosRegistro = "0000000013311220191200012345678901" },
                    new RegistroAFD() { NSR = 2, tipoRegistro = "3", dtRegistro = "2403050800", dadosRegistro = "0000000023050320240800012345678901" },
                    new RegistroAFD() { NSR = 3, tipoRegistro = "5", dtRegistro = "2403050801", dadosRegistro = "0000000035050320240801A012345678901NOME" },
                    new RegistroAFD() { NSR = 4, tipoRegistro = "3", dtRegistro = "2403051200", dadosRegistro = "0000000043050320241200012345678901" }
                };
                // All four records are new, so four are inserted. The same NSR again inserts
                // nothing, which shows NSR is what identifies a row.
                Assert.Equal(4, da.InserirRegistrosAFD(repAfd, coletados));
                Assert.Equal(0, da.InserirRegistrosAFD(repAfd, coletados.GetRange(0, 1)));

                // Punches (type 3) since the REP's start date, with the REP's reader on the HR server.
                List<RegistroAFD> pendentes = da.PesquisarRegistrosDeMarcacaoNaoProcessados(repAfd, new DateTime(2020, 1, 1), 55).ToList();
                // NSR 1 is left out by the start date and NSR 3 by its type, so only 2 and 4 are
                // pending.
                Assert.Equal(new[] { 2, 4 }, pendentes.Select(r => r.NSR));
                Assert.All(pendentes, r => Assert.Equal(55, r.LeitorSenior));
                // Updating by NSR marks the first pending record as processed, which leaves only
                // NSR 4.
                da.AtualizarRegistroAFDPorNSR(pendentes[0]);
                Assert.Equal(new[] { 4 }, da.PesquisarRegistrosDeMarcacaoNaoProcessados(repAfd, new DateTime(2020, 1, 1), 55).Select(r => r.NSR));
                // The range search is inclusive at both ends, returns punches already processed,
                // and skips the type 5 record.
                Assert.Equal(new[] { 1, 2, 4 }, da.PesquisarRegistrosDeMarcacaoEntreNSR(repAfd, 1, 4).Select(r => r.NSR));

                // The employee-change record is read once for template recovery.
                BrimeNo.GerenciadorRep.Da.EnvioRep envioDa = new BrimeNo.GerenciadorRep.Da.EnvioRep();
                // Only the type 5 record's data comes back; after it is marked, the search is
                // empty.
                Assert.Equal(new[] { coletados[2].dadosRegistro }, envioDa.PesquisarRegistrosAFDPendentes(9002));
                envioDa.MarcarRegistrosAFDComoProcessados(9002);
                Assert.Empty(envioDa.PesquisarRegistrosAFDPendentes(9002));

                // A table name that carries more SQL must be refused with ArgumentException before
                // it is used.
                Assert.Throws<ArgumentException>(() => RepAFD.TabelaValida("AFD_9002; DROP TABLE RepAFD"));
            }
            finally
            {
                // The table is dropped in finally, so it is gone even if an assertion failed.
                RepAFD.ExcluirTabelaREPAFD(new BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD() { nomeTabela = "AFD_9002" });
            }
            Assert.Null(RepAFD.RecuperaRepAFD(9002));
            // to_regclass returns SQL NULL, read here as DBNull.Value, when no such table exists.
            // The lower-case name matches how PostgreSQL folds unquoted identifiers.
            Assert.Equal(DBNull.Value, DbTests.Executar("SELECT to_regclass('afd_9002')"));
        }

        [Fact]
        public void RepEmUso_MarcadoELiberadoVistoPorOutraConexao()
        {
            ConfigBD_BI config = ConfigBD_BI.getInstance();
            string[] servidor = config.serverDB.Split(':');
            // Pooling is off, so this check gets its own physical connection, apart from the ones
            // the code under test uses.
            NpgsqlConnectionStringBuilder texto = new NpgsqlConnectionStringBuilder() { Host = servidor[0], Database = config.NomeBD,
                Username = config.Usuario, Password = config.Senha, Pooling = false };
            if (servidor.Length > 1)
            {
                texto.Port = int.Parse(servidor[1]);
            }
            using (NpgsqlConnection outra = new NpgsqlConnection(texto.ConnectionString))
            {
                outra.Open();
                // Returns the machine name marked on a REP, or null when no row exists for it.
                Func<int, object> maquinaDoRep = repId =>
                {
                    using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT NomeMaquina FROM RepComunicacao WHERE RepId = @RepId", outra))
                    {
                        cmd.Parameters.AddWithValue("@RepId", repId);
                        return cmd.ExecuteScalar();
                    }
                };
                try
                {
                    EnvironmentHelper.SetarRepEmUso(9003);
                    EnvironmentHelper.SetarRepEmUso(9004);
                    // The mark holds this machine's name upper-cased and trimmed.
                    Assert.Equal(Environment.MachineName.ToUpper().Trim(), maquinaDoRep(9003));
                    Assert.True(EnvironmentHelper.RepEmUso(9003));

                    // Releasing one REP must leave the other REP's mark in place.
                    EnvironmentHelper.LiberarRep(9003);
                    Assert.Null(maquinaDoRep(9003));
                    Assert.NotNull(maquinaDoRep(9004));

                    // Without a REP, everything this machine marked is released.
                    EnvironmentHelper.LiberarRep();
                    Assert.Null(maquinaDoRep(9004));
                }
                finally
                {
                    // Both are released again in finally, so a failed assertion leaves no marks.
                    EnvironmentHelper.LiberarRep(9003);
                    EnvironmentHelper.LiberarRep(9004);
                }
            }
        }

        [Fact]
        public void VersaoBD_LidaComoOSplashEsperaERefeitaPeloServico()
        {
            Assert.Equal(2000, int.Parse(AtualizadorBI.RecuperarVersaoBD().Replace(".", "")));

            // An older database gets the program's script at service start.
            DbTests.Executar("UPDATE VersaoBD SET Versao = '1.5.0.0'");
            AtualizadorBI.VerificaAtualizacaoDriverSenior();
            Assert.Equal("2.0.0.0", AtualizadorBI.RecuperarVersaoBD());
        }
    }
}
