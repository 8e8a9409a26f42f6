/*
 * UI tests that drive the manager's Windows Forms screens against the database and a simulator
 * process serving two REPs on free local ports. The constructor registers an employer, a group
 * with two employees and both REPs, then sets the columns the HR link would set. Dispose stops the
 * simulator, and Limpar removes the rows by device-id range and CNPJ pattern. Each test runs its
 * screens through Tela.Executar, where a Roteiro answers the forms as they open, one step per form
 * in order, and records message texts for the asserts. Results are read back from the database or
 * from the simulated REPs through TarefasConfigTests.Cliente.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using BrimeNo.Framework.Comunicacao;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin;
using Xunit;
using TipoComunicacao = BrimeNo.GerenciadorRep.Bi.Entidade.TipoComunicacao;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;
using RepServico = BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades.RepBase;

namespace DriverRep.Tests
{
    /// <summary>
    /// The manager's REP screens against the database ConfigBD.ini names and the REP stand-in (an
    /// Inner Rep without a reader and a REP Plus with a Cama reader, HR device ids 981001-981002,
    /// CNPJ 98.*): editing a REP and its advanced screen, the connection test, and the dialogs of
    /// frmComunicRep that send configuration, templates and REP-client settings.
    /// </summary>
    [Collection("BancoDeDados")]
    public class ManagerRepTests : IClassFixture<Tela>, IDisposable
    {
        private readonly Process simulador;
        private readonly int empregadorId;
        private readonly RepServico inner;
        private readonly RepServico plus;
        private readonly int grupoId;

        public ManagerRepTests()
        {
            Limpar();
            // Each REP gets its own free local port on the simulator.
            int portaInner = TarefasConfigTests.PortaLivre(), portaPlus = TarefasConfigTests.PortaLivre();
            simulador = TarefasConfigTests.IniciarSimulador(portaInner + " 8 4.1 255 0", portaPlus + " 19 5.2 1 3");
            Ent.Empregador empregador = new Ent.Empregador { Cnpj = "98.765.432/0001-10", Cpf = "", isCnpj = true, Cei = "123456789012",
                RazaoSocial = "Padaria Rep", EmpregadorDesc = "Padaria Rep", Local = "Matriz" };
            // The insert sets EmpregadorId on the entity, which the rest of the setup reads.
            new Empregador().InserirEmpregadorSenior(empregador);
            empregadorId = empregador.EmpregadorId;
            GrupoRepBI.InserirGrupoRepSenior(new Ent.GrupoRep { descGrupo = "Grupo Rep - 981001", nomeGrupo = "Grupo", empregadorId = empregadorId });
            grupoId = GrupoRepBI.PesquisarUltimoGrupoIdPorEmpregador("Grupo Rep - 981001");
            for (int i = 1; i <= 2; i++)
            {
                // PIS and CPF end in the loop counter to stay distinct; those values reappear in
                // the template and CPF checks below.
                int id = new Empregado().InserirEmpregadoPorEmpregadorSenior(new Ent.Empregado { EmpregadorId = empregadorId, Nome = "Empregado " + i,
                    Pis = "0123456789" + i, Cpf = "1112223330" + i, CartaoBarras = (ulong)(2000 + i), Senha = "" });
                GrupoRepXempregadoBI.InserirGrupoRep(new Ent.GrupoRepXempregados { grupoID = grupoId, empregadoId = id });
            }
            // Both REPs point at the simulator's ports and join the same group. Their device ids
            // fall in the 981000 to 981999 range that Limpar clears.
            inner = TarefasConfigTests.Cadastrar(981001, 8, portaInner, empregadorId, grupoId);
            plus = TarefasConfigTests.Cadastrar(981002, 19, portaPlus, empregadorId, grupoId);
            // As the HR link registers REPs: key, place and six-digit passwords.
            DbTests.Executar("UPDATE RepBase SET ChaveComunicacao = '**AUTENTICACAO**' WHERE RepIdSenior IN (981001, 981002);"
                + " UPDATE ConfiguracaoGeral SET Local = 'MATRIZ', SenhaComunic = '123456', SenhaRelogio = '123456', SenhaBio = '123456'"
                + " WHERE RepId IN (" + inner.RepId + ", " + plus.RepId + ");"
                + " UPDATE RepBase SET VersaoFWCompleto = '5.2', TecnologiaBiometrica = 4 WHERE RepId = " + plus.RepId);
            // The machine name is written upper-cased and trimmed, the same form the in-use marks
            // store.
            ColetaAutomaticaSenior.ConfigurarSomenteServico(new Ent.ColetaAutomatica { NomeMaquina = Environment.MachineName.ToUpper().Trim(), Servidor = true });
        }

        public void Dispose()
        {
            // The simulator is stopped and awaited before the rows go, so its ports are released
            // before the next test starts its own instance.
            simulador.Kill();
            simulador.WaitForExit();
            Limpar();
        }

        private static void Limpar()
        {
            // Rows that refer to the REPs or the employer go first: in-use marks, templates and
            // configuration, then the REPs, group members, group, employees and employer.
            DbTests.Executar("DELETE FROM RepComunicacao WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM TemplatesREPAtualizado WHERE Rep IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM TemplatesCama WHERE EmpregadorID IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '98.%');"
                + " DELETE FROM ConfiguracaoGeral WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999);"
                + " DELETE FROM RepBase WHERE RepIdSenior BETWEEN 981000 AND 981999;"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 981%');"
                + " DELETE FROM GrupoRep WHERE descGrupo LIKE 'Grupo Rep - 981%';"
                + " DELETE FROM Empregado WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '98.%');"
                + " DELETE FROM Empregador WHERE Cnpj LIKE '98.%'");
        }

        private static void Texto(Form form, string nome, string texto)
        {
            // The text is set directly on the control rather than typed key by key.
            ManagerTests.Controle<Control>(form, nome).Text = texto;
        }

        private static void Clicar(Form form, string nome)
        {
            // PerformClick only acts when the button can be selected, so a disabled or hidden
            // button does nothing.
            ManagerTests.Controle<Button>(form, nome).PerformClick();
        }

        /// <summary>
        /// The REP screen as the REP tab's "Alterar" opens it.
        /// </summary>
        private DialogResult AbrirCadastro(RepServico rep)
        {
            using (frmModeloCadastro cadastro = new frmModeloCadastro())
            {
                // The REP is reloaded from the database so that the screen sees the stored values,
                // and Alterar opens it for editing.
                return cadastro.ShowDialog(TipoBotao.Alterar, new RepBase().PesquisarRepPorID(rep.RepId), null, empregadorId, "Padaria Rep", "11144477735");
            }
        }

        /// <summary>
        /// Runs the action on the forms' thread once the condition holds.
        /// </summary>
        private static void Depois(Func<bool> pronto, Action acao)
        {
            // A Windows Forms timer ticks on the thread that created it, so acao runs on the
            // forms' thread. Polling every 100 ms waits for the condition without blocking the
            // message loop.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                if (pronto())
                {
                    // The timer is disposed before acao runs, so the next tick cannot enter a slow
                    // action again.
                    timer.Dispose();
                    acao();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// The REP screen, opened after the main window's start, shows the REP as the HR server
        /// registered it (those fields are read-only); its advanced screen edits the port and the
        /// network, and Gravar stores them with the REP's group. Opened again, it shows the card
        /// formats saved with them.
        /// </summary>
        [Fact]
        public void EditarRep_PortaEARedeDoAvancadoGravadas()
        {
            // Filled in by the last step and checked after the screens close.
            string formato = null;
            Tela.Executar(() => ManagerTelasTests.ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                // The steps run in the order the forms open: the REP screen, its advanced screen,
                // the card-format question, then the REP screen opened a second time.
                using (Roteiro roteiro = new Roteiro(f =>
                    {
                        // The advanced screen is handled by the next step; btnEvento then saves
                        // the REP screen.
                        Clicar(f, "btnAvancado");
                        Clicar(f, "btnEvento");
                    },
                    // Its port is not the default 51000: the screen warns as it opens, and is
                    // filled once it has opened.
                    f => Depois(() => !Application.OpenForms.OfType<frmMensagem>().Any(), () =>
                    {
                        // These port, mask and gateway values are the ones checked in the database
                        // afterwards.
                        Texto(f, "txtPorta", "3999");
                        Texto(f, "txtMascaraRede", "255.255.255.0");
                        Texto(f, "txtGateway", "127.0.0.254");
                        Clicar(f, "btnGravar");
                    }),
                    // The REP Plus's card formats are confirmed.
                    f => Roteiro.Clicar(f, "Sim"),
                    f =>
                    {
                        // The format is read on the second opening, after the save, so it shows
                        // what was stored.
                        formato = ManagerTests.Controle<ComboBox>(f, "cboFormatoCartao").Text;
                        Clicar(f, "btnCancelar");
                    }))
                {
                    // The first opening must end in OK; the second only reads the card format and
                    // cancels.
                    Assert.Equal(DialogResult.OK, AbrirCadastro(plus));
                    AbrirCadastro(plus);
                    // Skip(1) in the next check drops the first message, the port warning shown as
                    // the screen opens.
                    roteiro.Verificar();
                    // The other REP has the same IP (another port): going on is confirmed.
                    Assert.Equal(new[] { "O IP informado já está sendo utilizado por outro REP.", "O IP informado já está sendo utilizado por outro REP. Deseja continuar?",
                        "Alteração realizada com sucesso" }, roteiro.Mensagens.Skip(1));
                }
            }));
            // The description stays as registered, and the group is the one the REP joined in the
            // constructor.
            Ent.RepBase gravado = new RepBase().PesquisarRepPorID(plus.RepId);
            Assert.Equal(new object[] { "REP 981002", 3999, "255.255.255.0", "127.0.0.254", grupoId },
                new object[] { gravado.Desc, gravado.Porta, gravado.mascaraRede, gravado.Gateway, gravado.grupoId });
            Assert.Equal("Barras 2 de 5 intercalado", formato);
        }

        /// <summary>
        /// A REP dialog has done its work: its buttons are back and it listed something.
        /// </summary>
        private static bool Terminou(Form dialogo)
        {
            // Both conditions are needed: the panels are enabled again when the work ends, and a
            // non-empty list rules out the state before the work began.
            return Roteiro.Todos(dialogo).OfType<FlowLayoutPanel>().All(p => p.Enabled) && Lista(dialogo) != "";
        }

        /// <summary>
        /// The messages a REP dialog listed.
        /// </summary>
        private static string Lista(Form dialogo)
        {
            // Single requires exactly one ListBox on the dialog; its items are joined with " | "
            // so the asserts can search one string.
            return string.Join(" | ", Roteiro.Todos(dialogo).OfType<ListBox>().Single().Items.Cast<string>());
        }

        [Fact]
        public void TestarConexao_ComORepNoArEDepoisParado()
        {
            // One entry per connection test, in order: first with the REP running, then with it
            // stopped.
            List<string> testes = new List<string>();
            Tela.Executar(() =>
            {
                using (Roteiro roteiro = new Roteiro(f =>
                    {
                        Clicar(f, "btnTestarConexao");
                        // The simulator is told to stop serving the REP Plus port; reading one
                        // reply line waits for its answer before the second test.
                        simulador.StandardInput.WriteLine("parar " + plus.Port);
                        simulador.StandardOutput.ReadLine();
                        Clicar(f, "btnTestarConexao");
                        // Cancel closes the REP screen after both tests are done.
                        Clicar(f, "btnCancelar");
                    },
                    f => Depois(() => Terminou(f), () =>
                    {
                        // Each test dialog's list is captured once it has finished, and the dialog
                        // is then closed so the REP screen can go on.
                        testes.Add(Lista(f));
                        f.Close();
                    }),
                    f => Depois(() => Terminou(f), () =>
                    {
                        testes.Add(Lista(f));
                        f.Close();
                    })))
                {
                    AbrirCadastro(plus);
                    roteiro.Verificar();
                }
            });
            Assert.Contains("Comunicação com o REP estabelecida.", testes[0]);
            // The failure names the REP's address and port.
            Assert.Contains("Falha ao conectar ao REP 127.0.0.1:" + plus.Port, testes[1]);
            Assert.Contains("Falha na comunicação com o REP.", testes[1]);
        }

        /// <summary>
        /// frmComunicRep as the main window opens it for the employer, its rows ticked (antes may
        /// untick some), Comunicar clicked, each dialog it opens handled by a step (the sending
        /// dialogs close on their own); returns each REP's status.
        /// </summary>
        private Dictionary<int, string> Comunicar(TipoComunicacao tipo, Action<Form> antes, params Action<Form>[] dialogos)
        {
            Dictionary<int, string> status = new Dictionary<int, string>();
            using (Roteiro roteiro = new Roteiro(new Action<Form>[] { f =>
                {
                    // The antes step runs before the click, so it can untick rows.
                    antes(f);
                    Clicar(f, "btnComunicar");
                    foreach (DataGridViewRow linha in ManagerTests.Controle<DataGridView>(f, "dgvComunicRep").Rows)
                    {
                        // Column 1 of the grid holds the REP id and column 4 its status, read
                        // after Comunicar has run.
                        status[(int)linha.Cells[1].Value] = (string)linha.Cells[4].Value;
                    }
                    f.Close();
                } }.Concat(dialogos).ToArray()))
            {
                // The sending dialogs close on their own, so Roteiro passes them without using up
                // a step.
                roteiro.Ignorar = f => f is frmEnviar || f is frmEnviarRepPlus || f is frmConfigRepClient;
                using (frmComunicRep comunicacao = new frmComunicRep())
                {
                    // The REP list is the employer's, as the data class returns it for the main
                    // window.
                    comunicacao.ShowDialog("11144477735", tipo, null, empregadorId, "Padaria Rep", new TipoTerminal().PesquisarRepPorEmpregadorSenior(empregadorId));
                }
                roteiro.Verificar();
            }
            return status;
        }

        /// <summary>
        /// The antes step for tests that keep every row ticked.
        /// </summary>
        private static void Nada(Form dialogo)
        {
        }

        [Fact]
        public void EnviarConfiguracoes_EmpregadorEEmpregadosChegamAosReps()
        {
            Dictionary<int, string> status = null;
            // The REP Plus not yet synchronised asks twice about its card formats, the second time
            // for the CPF of who confirms them.
            Tela.Executar(() => status = Comunicar(TipoComunicacao.Configuracoes, Nada,
                f => Roteiro.Clicar(f, "Sim"), f => Roteiro.Clicar(f, "Sim")));
            // Both REPs must report OK.
            Assert.Equal(new[] { "OK", "OK" }, new[] { status[inner.RepId], status[plus.RepId] });
            foreach (RepServico rep in new[] { inner, plus })
            {
                ClienteRep cliente = TarefasConfigTests.Cliente(rep);
                // The CNPJ 98.765.432/0001-10 arrives without punctuation, as 98765432000110.
                Assert.Equal(new[] { "98765432000110", "Padaria Rep" }, new[] { cliente.LerEstado()["documento"], cliente.LerEstado()["razaoSocial"] });
                Assert.Equal(new[] { "Empregado 1", "Empregado 2" }, cliente.LerEmpregados().Select(e => e.Nome));
            }
            // From firmware 5 the REP Plus keeps its employees by CPF; the Inner Rep by PIS.
            Assert.Equal(new[] { "11122233301", "11122233302" }, TarefasConfigTests.Cliente(plus).LerEmpregados().Select(e => e.Identificador));
            // After a successful send the REP Plus is marked as synchronised.
            Assert.True(new RepBase().PesquisarRepPorID(plus.RepId).Sincronizado);
            // No in-use mark remains for either REP once the send ends. PostgreSQL's COUNT(*) is a
            // bigint, hence 0L.
            Assert.Equal(0L, DbTests.Executar("SELECT COUNT(*) FROM RepComunicacao WHERE RepId IN (" + inner.RepId + ", " + plus.RepId + ")"));
        }

        [Fact]
        public void Templates_EnviadosAoRepComLeitorELidosDele()
        {
            // Each employee gets two type 4 templates built from its id, so a template can be
            // traced back to its employee.
            DbTests.Executar("INSERT INTO TemplatesCama (EmpregadoID, EmpregadorID, TipoTemplate, Pis, Template1, Template2)"
                + " SELECT EmpregadoId, EmpregadorId, 4, Pis, 'CAFE' || EmpregadoId, 'BEBE' || EmpregadoId FROM Empregado WHERE EmpregadorId = " + empregadorId);
            List<string> noRep = null;
            string lidos = null;
            Dictionary<int, string> status = null;
            // The Inner Rep of this employer has no reader: it is left unticked.
            Tela.Executar(() => status = Comunicar(TipoComunicacao.Biometrica,
                f => ManagerTests.Controle<DataGridView>(f, "dgvComunicRep").Rows.Cast<DataGridViewRow>().Single(l => (int)l.Cells[1].Value == inner.RepId).Cells[0].Value = false,
                f =>
                {
                    // The template dialog's title names the REP's reader.
                    Assert.Contains("leitor Cama", f.Text);
                    Roteiro.Clicar(f, "Enviar templates ao REP");
                    // Read from the simulator between sending and receiving; the REP keys the
                    // templates by PIS.
                    noRep = TarefasConfigTests.Cliente(plus).ListarTemplates();
                    Roteiro.Clicar(f, "Receber templates do REP");
                    lidos = Lista(f);
                    f.Close();
                }));
            Assert.Equal("OK", status[plus.RepId]);
            Assert.Equal(new[] { "01234567891", "01234567892" }, noRep);
            Assert.Contains("01234567891 - Empregado 1", lidos);
            // Receiving must store both employees' templates for the REP, with the CAFE prefix and
            // type 4 as sent.
            Assert.Equal(2L, DbTests.Executar("SELECT COUNT(*) FROM TemplatesREPAtualizado WHERE Rep = " + plus.RepId + " AND Template1 LIKE 'CAFE%' AND TipoTemplate = 4"));
        }

        [Fact]
        public void RepCliente_ConfiguracaoDoCadastroEnviada()
        {
            DbTests.Executar("UPDATE ConfiguracaoGeral SET repClient = true, ipServidor = '127.0.0.1', portaServidor = 3999 WHERE RepId = " + plus.RepId);
            Dictionary<int, string> status = null;
            Tela.Executar(() => status = Comunicar(TipoComunicacao.ConfigRepClient, Nada));
            Assert.Equal(new[] { "OK", "OK" }, new[] { status[inner.RepId], status[plus.RepId] });
            Dictionary<string, string> estado = TarefasConfigTests.Cliente(plus).LerEstado();
            Assert.Equal(new[] { "1", "127.0.0.1", "3999" }, new[] { estado["repClient"], estado["hostServidor"], estado["portaServidor"] });
            Assert.Equal("0", TarefasConfigTests.Cliente(inner).LerEstado()["repClient"]);
        }

        [Fact]
        public void Cadastro_IpOuDescricaoDeOutroRepRecusados()
        {
            // Giving the REP Plus the Inner Rep's description makes a save of the Inner Rep fail
            // on the description too.
            DbTests.Executar("UPDATE RepBase SET Descricao = 'REP 981001' WHERE RepId = " + plus.RepId);
            List<string> mensagens = null;
            Tela.Executar(() =>
            {
                using (Roteiro roteiro = new Roteiro(f =>
                    {
                        // The first save goes past the IP question and is then refused for the
                        // description; the second is stopped at the IP question; then the screen
                        // is cancelled.
                        Clicar(f, "btnEvento");
                        Clicar(f, "btnEvento");
                        Clicar(f, "btnCancelar");
                    }))
                {
                    // The REP's IP is another's: going on the first time, not the second.
                    int perguntas = 0;
                    // The counter makes the lambda return true only for the second IP question.
                    roteiro.Negar = texto => texto.EndsWith("Deseja continuar?") && ++perguntas == 2;
                    // Neither save succeeds, so the dialog's result stays None.
                    Assert.Equal(DialogResult.None, AbrirCadastro(inner));
                    roteiro.Verificar();
                    mensagens = roteiro.Mensagens;
                }
            });
            Assert.Equal(new[] { "O IP informado já está sendo utilizado por outro REP.", "O IP informado já está sendo utilizado por outro REP. Deseja continuar?",
                "A descrição informada já está sendo utilizada por outro REP deste empregador.", "O IP informado já está sendo utilizado por outro REP.",
                "O IP informado já está sendo utilizado por outro REP. Deseja continuar?" }, mensagens);
        }

        [Fact]
        public void RepEmUsoPorOutroProcesso_Codigo4EAMarcaFica()
        {
            // A mark from another machine, stamped with the current time, puts the Inner Rep in
            // use elsewhere.
            DbTests.Executar("INSERT INTO RepComunicacao (RepId, NomeMaquina, DataUso) VALUES (" + inner.RepId + ", 'SERVIDOR', localtimestamp)");
            RepBase rep = new RepBase();
            rep.PesquisarRepPorID(inner.RepId);
            // The sending dialog returns 4 when the REP is marked in use by another machine.
            Assert.Equal(4, new frmEnviar().ShowDialog(rep, true));
            // The other machine's mark must still be there after the dialog has returned.
            Assert.True(EnvironmentHelper.RepEmUso(inner.RepId));
        }
    }
}
