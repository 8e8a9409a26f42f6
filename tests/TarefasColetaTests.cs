/*
 * Runs the punch-collection jobs, the single-NSR lookup jobs and the printer-status jobs against a
 * simulator process that serves two REPs on free loopback ports, whose database rows use device
 * ids 981000-981999. Each test sets the REP's state through operator commands or the REP client,
 * then runs a job through Rodar, which waits for exactly one final event. It then checks that
 * event, the stored last NSR and the unprocessed punch records read back from the database. The
 * constructor cleans the id range before setup and Dispose cleans it again, so an aborted run
 * leaves nothing behind for the next one. Sharing the "BancoDeDados" xUnit collection keeps these
 * tests from running in parallel with other classes in that collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.Framework.Comunicacao.REPAFD;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;
using RepServico = BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepBase;

namespace DriverRep.Tests
{
    /// <summary>
    /// Punch collection, the single-NSR fetch and the paper status, against the REP stand-in (an
    /// Inner Rep and a REP Plus) with the REPs' rows in the database (HR device ids 981001-981002):
    /// each job ends on the one final event its handler in the service listens to.
    /// </summary>
    [Collection("BancoDeDados")]
    public class TarefasColetaTests : IDisposable
    {
        /// <summary>
        /// Identifiers of the single employee each REP gets in these tests: an 11-digit PIS on
        /// inner and an 11-digit CPF on plus, which are found at different offsets of the stored
        /// record.
        /// </summary>
        private const string pisInner = "12345678901", cpfPlus = "11122233301";
        /// <summary>
        /// The simulator process owned by this test instance; only Dispose stops it.
        /// </summary>
        private readonly Process simulador;
        private readonly RepServico inner;
        private readonly RepServico plus;

        public TarefasColetaTests()
        {
            // Cleaning first removes rows left by a run whose Dispose never ran, so Cadastrar does
            // not meet device ids that already exist.
            Limpar();
            // Both ports come from PortaLivre, which lets the operating system pick an unused
            // loopback port and then releases it for the simulator to bind.
            int portaInner = TarefasConfigTests.PortaLivre(), portaPlus = TarefasConfigTests.PortaLivre();
            // One argument line per REP, port first; the second value on each line is the same
            // terminal id passed to Cadastrar below.
            simulador = TarefasConfigTests.IniciarSimulador(portaInner + " 8 4.1 255 0", portaPlus + " 19 5.2 1 3");
            // Employer and group are 0 because these tests put employees on the REP directly
            // through the client, not through the database.
            inner = TarefasConfigTests.Cadastrar(981001, 8, portaInner, 0, 0);
            plus = TarefasConfigTests.Cadastrar(981002, 19, portaPlus, 0, 0);
        }

        public void Dispose()
        {
            simulador.Kill();
            // Waiting for exit makes sure the old process is gone before the next test starts its
            // own simulator.
            simulador.WaitForExit();
            Limpar();
        }

        private static void Limpar()
        {
            // The steps run in order: unified collection is turned off, because one test turns it
            // on. Each per-REP punch table listed in RepAFD is dropped, except the shared
            // ColetaAFD table. Rows that refer to a REP (ColetaAFD, StatusPapel, RepAFD,
            // ConfiguracaoGeral) are deleted before the RepBase rows themselves.
            DbTests.Executar("UPDATE ConfiguracoesGerais SET UnificaColetaAFD = false;"
                + " DO $$ DECLARE t text; BEGIN FOR t IN SELECT a.nomeTabela FROM RepAFD a JOIN RepBase r ON r.RepId = a.repID"
                + " WHERE r.RepIdSenior BETWEEN 981000 AND 981999 AND a.nomeTabela <> 'ColetaAFD' LOOP EXECUTE 'DROP TABLE IF EXISTS ' || t; END LOOP; END $$;"
                + " DELETE FROM ColetaAFD WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM StatusPapel WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM RepAFD WHERE repID IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM ConfiguracaoGeral WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999");
        }

        private string Operar(string comando)
        {
            // Binds the shared helper to this instance's simulator.
            return TarefasConfigTests.Operar(simulador, comando);
        }

        /// <summary>
        /// Starts the job and returns the names of the final events it raised (checking they came
        /// once) with their arguments.
        /// </summary>
        private static List<KeyValuePair<string, EventArgs>> Rodar(TarefaAbstrata tarefa)
        {
            List<KeyValuePair<string, EventArgs>> finais = new List<KeyValuePair<string, EventArgs>>();
            // The lock is there because jobs may raise their events from another thread while the
            // test thread reads the count.
            Action<string, EventArgs> fim = (nome, e) => { lock (finais) finais.Add(new KeyValuePair<string, EventArgs>(nome, e)); };
            tarefa.OnNotificarParaUsuario += (s, e) =>
            {
                // Progress notifications arrive with NaoFinalizado and are ignored; only a
                // finished state counts as a final event.
                if (e.EstadoResultadoProcesso != EnumEstadoResultadoFinalProcesso.NaoFinalizado)
                {
                    fim("ParaUsuario", e);
                }
            };
            // An AFD collection normally ends on OnNotificarConexaoEncerrada and an NSR lookup on
            // OnNotificarColetaParaDriverSenior. Each event is recorded under a name so the test
            // can tell which one ended the job.
            if (tarefa is GerenciadorColetaAFD)
            {
                ((GerenciadorColetaAFD)tarefa).OnNotificarConexaoEncerrada += (s, e) => fim("ConexaoEncerrada", e);
            }
            if (tarefa is GerenciadorColetaNSRSenior)
            {
                ((GerenciadorColetaNSRSenior)tarefa).OnNotificarColetaParaDriverSenior += (s, e) => fim("ColetaParaDriverSenior", e);
            }
            tarefa.IniciarProcesso();
            // Polls every 50 ms, up to 200 times (10 s), until the first final event is recorded.
            for (int i = 0; i < 200 && finais.Count == 0; i++)
            {
                Thread.Sleep(50);
            }
            // The extra 200 ms lets a late second final event arrive, so Assert.Single fails on
            // duplicates as well as on a timeout with no event.
            Thread.Sleep(200);
            Assert.Single(finais);
            return finais;
        }

        private static int UltimoNsr(RepServico rep)
        {
            // Reads UltimoNSR through a new RepBase lookup instead of the RepServico held by the
            // test, so the value the job stored is what gets checked.
            return new RepBase().PesquisarRepPorID(rep.RepId).UltimoNSR;
        }

        private static List<Ent.RegistroAFD> Marcacoes(RepServico rep)
        {
            // Reads the unprocessed punch records from the table named in the REP's RepAFD row,
            // which is either its own table or ColetaAFD.
            return new BrimeNo.GerenciadorRep.Da.RegistroAFD().PesquisarRegistrosDeMarcacaoNaoProcessados(RepAFD.RecuperaRepAFD(rep.RepId), DateTime.MinValue, 0).ToList();
        }

        [Fact]
        public void ColetaAFD_GuardaUmaVezSoOsRegistrosAcimaDoUltimoNSR()
        {
            // NSR 1 is the employee's inclusion, 2 and 3 his punches; 1 was collected before.
            TarefasConfigTests.Cliente(inner).ConfigurarEmpregados(new List<EmpregadoRep> { new EmpregadoRep { Identificador = pisInner, Nome = "Um", Senha = "" } });
            // The first punch carries an explicit timestamp so its stored date can be checked; the
            // second uses the simulator's clock.
            Operar("marcar " + inner.Port + " " + pisInner + " 150320241230");
            Operar("marcar " + inner.Port + " " + pisInner);
            // Marking NSR 1 as collected means the job must store only NSR 2 and 3.
            DbTests.Executar("UPDATE RepBase SET UltimoNSR = 1 WHERE RepId = " + inner.RepId);

            // Counts the start event and the batch-processed event; each is expected exactly once
            // in a run.
            int inicios = 0, lotes = 0;
            GerenciadorColetaAFD coleta = GerenciadorColetaAFD.getInstance(inner);
            coleta.OnNotificarInicioColeta += (s, e) => inicios++;
            coleta.OnNotificarBilhetesProcessadosParaUsuario += (s, e) => lotes++;
            Assert.Equal("ConexaoEncerrada", Rodar(coleta).Single().Key);
            Assert.Equal(new[] { 1, 1 }, new[] { inicios, lotes });
            // The last NSR moves to the highest record collected, 3.
            Assert.Equal(3, UltimoNsr(inner));
            // The punches as the HR link reads them to forward: PIS at 22, date as yyMMddHHmm.
            List<Ent.RegistroAFD> marcacoes = Marcacoes(inner);
            Assert.Equal(new[] { 2, 3 }, marcacoes.Select(m => m.NSR));
            // Characters 22 to 33 hold the PIS padded with one leading zero to 12 digits.
            Assert.Equal(new[] { "0" + pisInner, "2403151230" }, new[] { marcacoes[0].dadosRegistro.Substring(22, 12), marcacoes[0].dtRegistro });
            // With unified collection off, the REP's table is the one RepAFD.NomeTabela derives
            // from its RepId.
            Assert.Equal(RepAFD.NomeTabela(inner.RepId), RepAFD.RecuperaRepAFD(inner.RepId).nomeTabela);

            // A second run finds nothing above NSR 3 and still leaves exactly two rows, so records
            // are not stored twice.
            Assert.Equal("ConexaoEncerrada", Rodar(GerenciadorColetaAFD.getInstance(inner)).Single().Key);
            Assert.Equal(2, Marcacoes(inner).Count);
            // A third punch becomes NSR 4, and only that record is appended.
            Operar("marcar " + inner.Port + " " + pisInner);
            Rodar(GerenciadorColetaAFD.getInstance(inner));
            Assert.Equal(new[] { 2, 3, 4 }, Marcacoes(inner).Select(m => m.NSR));
            Assert.Equal(4, UltimoNsr(inner));

            // A REP Plus ends on OnNotificarParaUsuario; with unified collection its records go to ColetaAFD.
            DbTests.Executar("UPDATE ConfiguracoesGerais SET UnificaColetaAFD = true");
            TarefasConfigTests.Cliente(plus).ConfigurarEmpregados(new List<EmpregadoRep> { new EmpregadoRep { Identificador = cpfPlus, Nome = "Dois", Senha = "" } });
            Operar("marcar " + plus.Port + " " + cpfPlus);
            KeyValuePair<string, EventArgs> fim = Rodar(GerenciadorColetaAFDRepPlus.getInstance(plus)).Single();
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, ((Ent.NotificarParaUsuarioEventArgs)fim.Value).EstadoResultadoProcesso);
            Assert.Equal(RepAFD.ColetaUnificada, RepAFD.RecuperaRepAFD(plus.RepId).nomeTabela);
            // In the plus REP's records, characters 34 to 44 hold the 11-digit CPF.
            Assert.Equal(new[] { cpfPlus }, Marcacoes(plus).Select(m => m.dadosRegistro.Substring(34, 11)));
            // Nothing set UltimoNSR for plus, so both the inclusion record (NSR 1) and the punch
            // (NSR 2) are read, leaving the last NSR at 2.
            Assert.Equal(2, UltimoNsr(plus));
        }

        [Fact]
        public void ColetaNSR_OsQuatroResultadosEOUltimoNsrQuandoNaoHaRegistro()
        {
            // Sets the requested NSR before the job starts and returns the arguments of its single
            // final event.
            Func<GerenciadorColetaNSRSenior, int, Ent.NotificarRegistroDoNsrSolicitadoSeniorEventArgs> buscar = (tarefa, nsr) =>
            {
                tarefa.SolicitaRegistroDoNsr(nsr);
                KeyValuePair<string, EventArgs> fim = Rodar(tarefa).Single();
                Assert.Equal("ColetaParaDriverSenior", fim.Key);
                return (Ent.NotificarRegistroDoNsrSolicitadoSeniorEventArgs)fim.Value;
            };
            // The plus REP has no records yet, so asking for NSR 5 answers RepAcabouDeSerIniciado
            // and reports "0" instead of the requested number.
            Ent.NotificarRegistroDoNsrSolicitadoSeniorEventArgs vazio = buscar(GerenciadorColetaRepPlusNSRSenior.getInstance(plus), 5);
            Assert.Equal(new object[] { ResultadoBuscaRegistroNsr.RepAcabouDeSerIniciado, "0", plus.RepId },
                new object[] { vazio.ResultadoBuscaRegistroNsr, vazio.NsrSolicitado, vazio.RepId });

            TarefasConfigTests.Cliente(inner).ConfigurarEmpregados(new List<EmpregadoRep> { new EmpregadoRep { Identificador = pisInner, Nome = "Um", Senha = "" } });
            Operar("marcar " + inner.Port + " " + pisInner);
            Operar("marcar " + inner.Port + " " + pisInner);
            // Each lookup on inner uses a new GerenciadorColetaNSRSenior rather than a shared
            // getInstance object.
            List<Ent.NotificarRegistroDoNsrSolicitadoSeniorEventArgs> resultados = new[] { 2, 3, 9 }
                .Select(nsr => buscar(new GerenciadorColetaNSRSenior(inner), nsr)).ToList();
            // NSR 2 has a record after it (TemRegistro) and 3 is the last one (UltimoRegistro). 9
            // lies beyond the last, so the answer is RepReseted and NsrSolicitado reports "3", the
            // REP's last NSR.
            Assert.Equal(new[] { ResultadoBuscaRegistroNsr.TemRegistro, ResultadoBuscaRegistroNsr.UltimoRegistro, ResultadoBuscaRegistroNsr.RepReseted },
                resultados.Select(r => r.ResultadoBuscaRegistroNsr).ToArray());
            Assert.Equal(new[] { "2", "3", "3" }, resultados.Select(r => r.NsrSolicitado));
            // The records read are stored like collected ones.
            Assert.Equal(new[] { 2, 3 }, Marcacoes(inner).Select(m => m.NSR));
        }

        [Fact]
        public void StatusImpressora_OPapelDoRep()
        {
            // Inner is given two printer states, the first OK and the second out of paper; plus is
            // given one state, out of paper.
            Operar("papel " + inner.Port + " OK SEM_PAPEL");
            Operar("papel " + plus.Port + " SEM_PAPEL");
            Ent.ResultadoStatusImpressora doInner = null, doPlus = null;
            GerenciadorStatusImpressorasREP statusInner = GerenciadorStatusImpressorasREP.getInstance(inner);
            statusInner.OnNotificarStatusImpressora += (s, e) => doInner = e.Resultado;
            GerenciadorStatusImpressorasREPRepPlus statusPlus = GerenciadorStatusImpressorasREPRepPlus.getInstance(plus);
            statusPlus.OnNotificarStatusImpressora += (s, e) => doPlus = e.Resultado;
            Assert.Equal("ParaUsuario", Rodar(statusInner).Single().Key);
            Assert.Equal("ParaUsuario", Rodar(statusPlus).Single().Key);

            // Inner's first printer, set OK, is read back as COM_PAPEL; the message for the second
            // carries the status text the simulator was given.
            Assert.Equal(new object[] { inner.RepId, STATUS_IMPRESSORA.COM_PAPEL, STATUS_IMPRESSORA.SEM_PAPEL, "SEM_PAPEL" },
                new object[] { doInner.RepID, doInner.StatusImpressora1, doInner.StatusImpressora2, doInner.MsgImpressora2 });
            Assert.Equal(new object[] { plus.RepId, STATUS_IMPRESSORA_REP_PLUS.SEM_PAPEL }, new object[] { doPlus.RepID, doPlus.StatusImpressoraRepPlus1 });
        }

        [Fact]
        public void RepForaDoAr_ColetaEBuscaDeNsrTerminamComFalha()
        {
            // Makes the simulator stop answering on inner's port, so every connection attempt
            // fails.
            Operar("parar " + inner.Port);
            GerenciadorColetaNSRSenior nsr = new GerenciadorColetaNSRSenior(inner);
            nsr.SolicitaRegistroDoNsr(1);
            // When they cannot connect, both jobs end on OnNotificarParaUsuario with
            // FinalizadoComFalha instead of their usual final events.
            foreach (TarefaAbstrata tarefa in new TarefaAbstrata[] { GerenciadorColetaAFD.getInstance(inner), nsr })
            {
                KeyValuePair<string, EventArgs> fim = Rodar(tarefa).Single();
                Assert.Equal("ParaUsuario", fim.Key);
                Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComFalha, ((Ent.NotificarParaUsuarioEventArgs)fim.Value).EstadoResultadoProcesso);
                Assert.Contains("Falha ao conectar", ((Ent.NotificarParaUsuarioEventArgs)fim.Value).Msg);
            }
            // A failed collection leaves the last NSR at its initial 0.
            Assert.Equal(0, UltimoNsr(inner));
        }
    }
}
