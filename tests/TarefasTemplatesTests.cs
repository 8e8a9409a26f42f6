/*
 * Integration tests that run fingerprint-template jobs against the test REPs of TarefasConfigTests
 * and check the outcome through the REP client, the final notification and the job's user list.
 * The constructor loads the employees of the REP Plus's employer, sorted by name, so each test can
 * refer to them by index 0 to 2. Pedidos writes TemplatesEnvioRep rows for those indices and reads
 * them back as a job list. Dispose removes those rows and then the REPs. The last test drives the
 * synchronous mode, in which each call opens, runs and closes its own connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;
using Xunit;
using ProcessoTemplates = BrimeNo.GerenciadorRep.Bi.Entidade.ProcessoTemplates;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;

namespace DriverRep.Tests
{
    /// <summary>
    /// The fingerprint-template jobs against the REP stand-in and REP rows of TarefasConfigTests
    /// (a REP Plus with a Cama reader, board 1 model 3, and an Inner Rep without a reader), with the
    /// templates to send in TemplatesEnvioRep as the HR link leaves them.
    /// </summary>
    [Collection("BancoDeDados")]
    public class TarefasTemplatesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own REP rows, which
        /// Dispose releases.
        /// </summary>
        private readonly TarefasConfigTests reps = new TarefasConfigTests();
        /// <summary>
        /// The order by Nome keeps the indices the tests use stable, so the employer needs at least
        /// three employees.
        /// </summary>
        private readonly List<Ent.Empregado> empregados;

        public TarefasTemplatesTests()
        {
            int empregadorId = new Empregador().PesquisarEmpregadorDeUmREP(reps.plus.RepId).EmpregadorId;
            empregados = new Empregado().PesquisarEmpregadosPorEmpregador(empregadorId).OrderBy(e => e.Nome).ToList();
        }

        public void Dispose()
        {
            // Rows are matched by their REP's RepIdSenior in the test range rather than by RepId,
            // so rows of any test REP are cleared.
            DbTests.Executar("DELETE FROM TemplatesEnvioRep WHERE Rep IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 980000 AND 989999)");
            reps.Dispose();
        }

        /// <summary>
        /// The device key of employee i on the REP Plus, firmware 5 (its CPF in 11 digits), and the
        /// templates given to it.
        /// </summary>
        private string Cpf(int i)
        {
            // Leading zeros are stripped and then padded back to 11 digits, so "012345678901"
            // becomes "12345678901" and "123" becomes "00000000123".
            return empregados[i].Cpf.TrimStart('0').PadLeft(11, '0');
        }

        private static string[] Templates(int i)
        {
            // The index is appended to both strings, so each employee's pair differs. For example,
            // i = 2 gives two strings ending in "2".
            return new[] { "00000003A1B2C3" + i, "00000003D4E5F6" + i };
        }

        private SortableBindingList<Ent.UsuarioBio> Pedidos(string acao, params int[] indices)
        {
            foreach (int i in indices)
            {
                // Only action "I" carries template text. Every other action stores empty strings.
                new BrimeNo.GerenciadorRep.Da.EnvioRep().InserirTemplatesEnvioREPSenior(new Ent.EnvioTemplatesRep { Rep = reps.plus.RepId,
                    empregadorID = empregados[i].EmpregadorId, empregadoID = empregados[i].EmpregadoId, Acao = acao,
                    Template1 = acao == "I" ? Templates(i)[0] : "", Template2 = acao == "I" ? Templates(i)[1] : "" });
            }
            // The read-back is by REP, table and action, so it also returns rows of the same
            // action inserted earlier in the test.
            return new EnvioREP().PesquisarEnvioTemplatesREPPorRepPlusSenior(reps.plus.RepId, "TemplatesCama", acao);
        }

        [Fact]
        public void GravarEExcluir_OsTemplatesDoBancoNoRep()
        {
            GerenciadorTemplatesBioRepPlus gravar = GerenciadorTemplatesBioRepPlus.getInstance(reps.plus);
            // The write job takes its list in ListaUsuariosBioNoDb. The delete job below takes its
            // list in ListaUsuariosBio.
            gravar.ListaUsuariosBioNoDb = Pedidos("I", 0, 1);
            gravar.TipoTarefa = TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados;
            Ent.NotificarParaUsuarioEventArgs fim = TarefasConfigTests.Rodar(gravar);
            Assert.Equal(EnumEstadoNotificacaoParaUsuario.EnviadoPorRepBio, fim.EstadoNotificacao);
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, fim.EstadoResultadoProcesso);
            // Both users must be marked as sent and given an IdEnvioTemplate above zero.
            Assert.True(fim.ListaUsuarios.Count == 2 && fim.ListaUsuarios.All(u => u.EnviadoEquipamento && u.IdEnvioTemplate > 0));
            // The REP keys users by the 11-digit CPF, listed in the order they were written.
            Assert.Equal(new[] { Cpf(0), Cpf(1) }, TarefasConfigTests.Cliente(reps.plus).ListarTemplates());
            Assert.Equal(Templates(1), TarefasConfigTests.Cliente(reps.plus).LerTemplates(Cpf(1)));

            GerenciadorTemplatesBioRepPlus excluir = GerenciadorTemplatesBioRepPlus.getInstance(reps.plus);
            excluir.ListaUsuariosBio = Pedidos("E", 0);
            excluir.TipoTarefa = TIPO_TAREFA.lTarefaExcluirTemplate;
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, TarefasConfigTests.Rodar(excluir).EstadoResultadoProcesso);
            // After deleting employee 0, only employee 1 is left on the REP.
            Assert.Equal(new[] { Cpf(1) }, TarefasConfigTests.Cliente(reps.plus).ListarTemplates());
        }

        [Fact]
        public void LerTodosEImportar_OsTemplatesDoRep()
        {
            // Employee 1 is skipped on purpose, so the import below asks for employees 1 and 2 and
            // finds only 2.
            foreach (int i in new[] { 0, 2 })
            {
                TarefasConfigTests.Cliente(reps.plus).GravarTemplates(Cpf(i), Templates(i)[0], Templates(i)[1]);
            }
            // This key matches no employee, so it comes back with EmpregadoId 0 in the check
            // below.
            TarefasConfigTests.Cliente(reps.plus).GravarTemplates("99988877766", "0A", "0B");
            List<Ent.NotificarTemplateRecebidoEventArgs> recebidos = new List<Ent.NotificarTemplateRecebidoEventArgs>();
            GerenciadorTemplatesBioRepPlusSagem lerTodos = GerenciadorTemplatesBioRepPlusSagem.getInstance(reps.plus);
            lerTodos.OnNotificarTemplateRecebido += (s, e) => recebidos.Add(e);
            lerTodos.TipoTarefa = TIPO_TAREFA.LEITURA_TEMPLATES;
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, TarefasConfigTests.Rodar(lerTodos).EstadoResultadoProcesso);
            // Each user the REP has comes back with its templates; those of the REP's employer with the employee.
            Assert.Equal(new[] { Cpf(0), Cpf(2), "99988877766" }, recebidos.Select(e => e.Pis));
            Assert.Equal(new[] { Templates(0)[0], Templates(2)[1] }, new[] { recebidos[0].Template1, recebidos[1].Template2 });
            // ListaUsuariosBio keeps the order in which the REP returned the users.
            Assert.Equal(new[] { empregados[0].EmpregadoId, empregados[2].EmpregadoId, 0 }, lerTodos.ListaUsuariosBio.Select(u => u.EmpregadoId));
            Assert.True(recebidos.All(e => e.Tabela == "TemplatesCama" && e.RepId == reps.plus.RepId));

            // Import: only the listed users the REP has.
            GerenciadorTemplatesBioRepPlus importar = new GerenciadorTemplatesBioRepPlus(reps.plus);
            // The "R" rows name employees 1 and 2. Employee 1 is absent from the REP, so the job
            // drops it, as the next assertions show.
            importar.ListaUsuariosBio = Pedidos("R", 1, 2);
            // Called once the list is set and before Rodar.
            importar.CarregarMsgSolicitUsuarioBio();
            TarefasConfigTests.Rodar(importar);
            Assert.Equal(new[] { empregados[2].EmpregadoId }, importar.ListaUsuariosBio.Select(u => u.EmpregadoId));
            Assert.Equal(Templates(2), new[] { importar.ListaUsuariosBio[0].Template1, importar.ListaUsuariosBio[0].Template2 });
        }

        [Fact]
        public void ModeloETipoDePlaca_DoLeitorDoRep()
        {
            List<int> placas = new List<int>(), modelos = new List<int>();
            // The REP Plus is checked first and the Inner Rep second, which fixes the order of the
            // expected lists.
            foreach (TarefasBioAbstract modelo in new TarefasBioAbstract[] { GerenciadorTemplatesBioRepPlus.getInstance(reps.plus), new GerenciadorTemplatesBio(reps.inner) })
            {
                modelo.OnNotificarTipoPlacaFIM += (s, e) => placas.Add(e.TipoPlacaFim);
                modelo.OnNotificarModeloBIO += (s, e) => modelos.Add(e.ModeloBIO);
                // Each class gets its own job type for the same query.
                modelo.TipoTarefa = modelo is GerenciadorTemplatesBio ? TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA : TIPO_TAREFA.CONFIGURACAO_MODELO_LEITOR;
                Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso, TarefasConfigTests.Rodar(modelo).EstadoResultadoProcesso);
            }
            // Board 1 and model 3 come from the REP Plus fixture. The Inner Rep, which has no
            // reader, reports 255 and 0.
            Assert.Equal(new[] { 1, 255 }, placas);
            Assert.Equal(new[] { 3, 0 }, modelos);

            // A REP without a reader fails the template jobs.
            GerenciadorTemplatesBio ler = GerenciadorTemplatesBio.getInstance(reps.inner);
            ler.TipoTarefa = TIPO_TAREFA.LEITURA_TEMPLATES;
            Ent.NotificarParaUsuarioEventArgs fim = TarefasConfigTests.Rodar(ler);
            Assert.Equal(EnumEstadoResultadoFinalProcesso.FinalizadoComFalha, fim.EstadoResultadoProcesso);
            Assert.Contains("não tem leitor biométrico", fim.Msg);
        }

        /// <summary>
        /// The HR link's synchronous mode as GerenciadorMeldaLix runs it: a REP made from the row's
        /// address, the process loaded with the list, IniciarProcesso returning after the result.
        /// </summary>
        private static SortableBindingList<Ent.UsuarioBio> Sincrono(RepBase rep, ProcessoTemplates processo, List<Ent.UsuarioBio> lista,
            EnumEstadoResultadoFinalProcesso esperado)
        {
            GerenciadorTemplatesBioRepPlus tarefa = new GerenciadorTemplatesBioRepPlus(rep, 2);
            List<EnumEstadoResultadoFinalProcesso> resultados = new List<EnumEstadoResultadoFinalProcesso>();
            // Assert.Single below requires exactly one notification per call, which shows that
            // IniciarProcesso returns only after the result.
            tarefa.OnNotificarParaUsuario += (s, e) => resultados.Add(e.EstadoResultadoProcesso);
            tarefa.CarregaListaSdkParaProcessar(processo, lista);
            tarefa.IniciarProcesso(processo);
            Assert.Equal(esperado, Assert.Single(resultados));
            // Closing here makes the next Sincrono call open a new connection.
            tarefa.EncerrarConexao();
            return tarefa.ListaUsuariosBio;
        }

        [Fact]
        public void ModoSincrono_GravaListaELeAntesDeRetornar()
        {
            // The REP is rebuilt from the test REP's address and port instead of reusing the
            // fixture object.
            RepBase rep = new RepBase("127.0.0.1", reps.plus.Port, 1, "", null, "", "", "", "", false, 0, 0, "");
            // IdBiometria is the PIS parsed as a number, so the PIS must be all digits.
            Ent.UsuarioBio usuario = new Ent.UsuarioBio { Pis = empregados[1].Pis, IdBiometria = ulong.Parse(empregados[1].Pis), Template1 = "0A", Template2 = "0B" };
            // First the user is written, then the users with a version are listed, then their
            // templates are read.
            Sincrono(rep, ProcessoTemplates.SelecionarMenorVersaoTemplates, new List<Ent.UsuarioBio> { usuario }, EnumEstadoResultadoFinalProcesso.AtribuidoSucesso);
            SortableBindingList<Ent.UsuarioBio> comVersao = Sincrono(rep, ProcessoTemplates.SelecionarEmpregadosComVersao, new List<Ent.UsuarioBio>(),
                EnumEstadoResultadoFinalProcesso.AtribuidoSucesso);
            // The REP returns the PIS normalized to 11 digits. The fresh REP holds only this user,
            // so Single succeeds.
            Assert.Equal(empregados[1].Pis.TrimStart('0').PadLeft(11, '0'), comVersao.Single().Pis);
            Ent.UsuarioBio lido = Sincrono(rep, ProcessoTemplates.SelecionarTodosEmpregados, new List<Ent.UsuarioBio> { new Ent.UsuarioBio { Pis = comVersao[0].Pis } },
                EnumEstadoResultadoFinalProcesso.AtribuidoSucesso).Single();
            Assert.Equal(new[] { "0A", "0B" }, new[] { lido.Template1, lido.Template2 });

            // An unreachable REP ends in AtribuidoErro, not in an exception.
            RepBase foraDoAr = new RepBase("127.0.0.1", TarefasConfigTests.PortaLivre(), 1, "", null, "", "", "", "", false, 0, 0, "");
            // The failed connection leaves the list empty.
            Assert.Empty(Sincrono(foraDoAr, ProcessoTemplates.SelecionarEmpregadosComVersao, new List<Ent.UsuarioBio>(), EnumEstadoResultadoFinalProcesso.AtribuidoErro));
        }
    }
}
