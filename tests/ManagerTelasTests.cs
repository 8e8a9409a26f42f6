/*
 * Drives the manager's screens from xUnit tests as a user would: each test opens the main window,
 * clicks a menu or button, and lets a Roteiro fill and close the modal windows that open.
 * Roteiro's WinForms timer ticks inside the modal loop of whatever dialog is open, so a menu click
 * that blocks on ShowDialog still gets its windows answered. Message boxes are answered and
 * recorded, and the other windows take the queued steps in the order they appear. After the
 * screens close, each test checks the recorded messages and the database rows, with Limpar
 * removing the test rows before and after every test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using BrimeNo.Framework.Seguranca.Bi;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using Xunit;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;

namespace DriverRep.Tests
{
    /// <summary>
    /// Answers the windows a screen opens while a test drives it, on the screen's thread: each
    /// frmMensagem gets its default answer (Yes or OK) and its text is kept; each other window, in
    /// the order they open, goes to the next step, which fills it and closes it. A step that fails
    /// closes its window and the failure is thrown by Verificar.
    /// </summary>
    internal sealed class Roteiro : IDisposable
    {
        /// <summary>
        /// A WinForms timer raises Tick on the thread that created it, through the message loop, so
        /// ticks keep coming while a modal dialog pumps messages; 100 ms is how often open windows
        /// are scanned.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 100 };
        /// <summary>
        /// One step per expected non-message window, consumed in the order the windows are first
        /// seen; a step that opens a nested dialog gets that dialog handled by the next step.
        /// </summary>
        private readonly Queue<Action<Form>> passos;
        /// <summary>
        /// Every modal window already handled, so a window that stays open across many ticks gets
        /// only one answer or step.
        /// </summary>
        private readonly HashSet<Form> vistos = new HashSet<Form>();
        /// <summary>
        /// The first exception thrown by any step; later ones are dropped so the original cause is
        /// reported.
        /// </summary>
        private Exception erro;

        /// <summary>
        /// Texts of every answered frmMensagem, in the order they appeared, for tests to compare
        /// against the expected messages.
        /// </summary>
        public readonly List<string> Mensagens = new List<string>();

        /// <summary>
        /// The questions (by their text) that get No instead of the default answer.
        /// </summary>
        public Func<string, bool> Negar = texto => false;

        /// <summary>
        /// The windows no step is for (they close on their own).
        /// </summary>
        public Func<Form, bool> Ignorar = form => false;

        /// <summary>
        /// The timer starts right away, so the Roteiro must be created before the menu or button
        /// that opens the first window.
        /// </summary>
        public Roteiro(params Action<Form>[] passos)
        {
            this.passos = new Queue<Action<Form>>(passos);
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>
        /// Looks at a snapshot of the open forms, since answering or closing one changes
        /// Application.OpenForms while it is being read.
        /// </summary>
        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // Skips hidden and non-modal windows, such as the main window, and any window
                // handled before; HashSet.Add returns false for one already in the set.
                if (!form.Visible || !form.Modal || !vistos.Add(form))
                {
                    continue;
                }
                if (form is frmMensagem)
                {
                    // The message text is taken from the first Label placed directly on the form.
                    string texto = form.Controls.OfType<Label>().First().Text;
                    Mensagens.Add(texto);
                    // Single requires exactly one button captioned "Não" among all nested controls
                    // when the question is refused; otherwise the form's AcceptButton is used.
                    Button resposta = Negar(texto) ? Todos(form).OfType<Button>().Single(b => b.Text == "Não") : (Button)form.AcceptButton;
                    // BeginInvoke queues the click so Tick returns first; the click then closes
                    // the message box, and the ShowDialog that opened it returns.
                    form.BeginInvoke(new MethodInvoker(resposta.PerformClick));
                }
                else if (passos.Count > 0 && !Ignorar(form))
                {
                    // The step is dequeued as soon as the window is seen, so a window left
                    // unhandled by Ignorar consumes exactly one step.
                    Action<Form> passo = passos.Dequeue();
                    form.BeginInvoke(new MethodInvoker(() =>
                    {
                        // Closing the window on failure lets its ShowDialog return, so the test
                        // gets to Verificar instead of waiting on a window nobody closes.
                        try { passo(form); }
                        catch (Exception ex) { erro = erro ?? ex; form.Close(); }
                    }));
                }
            }
        }

        /// <summary>
        /// Called after the menu or button call returns, when every window it opened has closed.
        /// </summary>
        public void Verificar()
        {
            if (erro != null)
            {
                throw new Exception("a step failed", erro);
            }
            // Fails when steps remain, meaning fewer windows opened than the test expected.
            Assert.Empty(passos);
        }

        /// <summary>
        /// Stopping the timer ends the automatic answers, so windows opened after the using block
        /// are not touched by this Roteiro.
        /// </summary>
        public void Dispose()
        {
            timer.Dispose();
        }

        /// <summary>
        /// Reads an instance field, public or not, looked up on the object's runtime type; GetField
        /// returns null for a name it does not find, which then ends in a NullReferenceException.
        /// </summary>
        internal static T Campo<T>(object objeto, string nome)
        {
            return (T)objeto.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(objeto);
        }

        internal static void Texto(Form form, string campo, string texto)
        {
            Campo<Control>(form, campo).Text = texto;
        }

        /// <summary>
        /// Depth-first walk of every descendant, each parent before its children, produced lazily
        /// as the caller enumerates.
        /// </summary>
        internal static IEnumerable<Control> Todos(Control controle)
        {
            foreach (Control filho in controle.Controls)
            {
                yield return filho;
                foreach (Control neto in Todos(filho))
                {
                    yield return neto;
                }
            }
        }

        /// <summary>
        /// Matches the caption exactly, mnemonic ampersands included, and Single fails unless
        /// exactly one button anywhere on the form has it.
        /// </summary>
        internal static void Clicar(Form form, string texto)
        {
            Todos(form).OfType<Button>().Single(b => b.Text == texto).PerformClick();
        }

        /// <summary>
        /// PerformClick on a menu item that opens a modal window does not return until that window
        /// closes.
        /// </summary>
        internal static void Menu(Form form, string item)
        {
            Campo<ToolStripMenuItem>(form, item).PerformClick();
        }
    }

    /// <summary>
    /// The manager's screens of employers, operators, employee search, HR and general settings,
    /// template schedule, daylight saving time, AFD file, themes, about and exit, each opened from
    /// the main window as the user does, with the database ConfigBD.ini names. Their rows: CNPJ
    /// 96.*, the HR device id 960001, operators' CPF 960.*.
    /// </summary>
    [Collection("BancoDeDados")]
    public class ManagerTelasTests : IClassFixture<Tela>, IDisposable
    {
        /// <summary>
        /// The formatted CNPJ, the form the Empregador test expects to find stored even though that
        /// test types it without punctuation.
        /// </summary>
        private const string Cnpj = "96.543.210/0001-03";

        /// <summary>
        /// xUnit builds a new instance for each test, so Limpar runs before and after every test in
        /// this class.
        /// </summary>
        public ManagerTelasTests()
        {
            Limpar();
        }

        public void Dispose()
        {
            Limpar();
        }

        private static void Limpar()
        {
            // Subquery reused below to pick out the REP rows that belong to device id 960001.
            const string reps = "(SELECT RepId FROM RepBase WHERE RepIdSenior = 960001)";
            // Deletes rows that point at a REP, group or employer before the rows they point at,
            // ending with employers of CNPJ 96.% and operators of CPF 960%.
            DbTests.Executar("DELETE FROM EnvioRep WHERE Rep IN " + reps + "; DELETE FROM ColetaAFD WHERE RepId IN " + reps + ";"
                + " DELETE FROM RepAFD WHERE repID IN " + reps + "; DELETE FROM ConfiguracaoGeral WHERE RepId IN " + reps + ";"
                + " DELETE FROM RepBase WHERE RepIdSenior = 960001;"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE descGrupo = 'Grupo Rep - 960001');"
                + " DELETE FROM GrupoRep WHERE descGrupo = 'Grupo Rep - 960001';"
                + " DELETE FROM ArquivoBilhete WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '96.%');"
                + " DELETE FROM Empregado WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '96.%');"
                + " DELETE FROM Empregador WHERE Cnpj LIKE '96.%'; DELETE FROM Operador WHERE Cpf LIKE '960%'");
        }

        /// <summary>
        /// The main window as the program opens it (its Load ran), and its refresh timer stopped at
        /// the end.
        /// </summary>
        internal static void ComATelaPrincipal(frmMainMulti principal, Action<frmMainMulti> acao)
        {
            try
            {
                // Show raises Load, which has to run before the test uses the menus and combos it
                // fills.
                principal.Show();
                acao(principal);
            }
            finally
            {
                // The private flag is cleared through reflection before Dispose, so the main
                // window's refresh timer is stopped by the time the window goes away.
                typeof(frmMainMulti).GetField("_timersHabilitados", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(principal, false);
                principal.Dispose();
            }
        }

        /// <summary>
        /// The employer with a REP of the REP stand-in's kind (its configuration row, DST next
        /// year) and employees Ana and Bruno in the REP's group; returns the REP.
        /// </summary>
        private static Ent.RepBase EmpregadorComRep()
        {
            Ent.Empregador empregador = new Ent.Empregador { EmpregadorDesc = "Mercado 96", RazaoSocial = "Mercado 96 Ltda", Cnpj = Cnpj,
                isCnpj = true, Cei = "", Local = "Matriz" };
            // The insert fills in EmpregadorId on the entity, and the group, employee and REP rows
            // below use that id.
            new Empregador().InserirEmpregadorSenior(empregador);
            GrupoRepBI.InserirGrupoRepSenior(new Ent.GrupoRep { descGrupo = "Grupo Rep - 960001", nomeGrupo = "Grupo", empregadorId = empregador.EmpregadorId });
            // The new group's id is found again by its description, the same text Limpar uses to
            // delete it.
            int grupoId = GrupoRepBI.PesquisarUltimoGrupoIdPorEmpregador("Grupo Rep - 960001");
            foreach (string nome in new[] { "Ana 96", "Bruno 96" })
            {
                Ent.Empregado empregado = new Ent.Empregado { EmpregadorId = empregador.EmpregadorId, Nome = nome, Pis = "", Cpf = "" };
                GrupoRepXempregadoBI.InserirGrupoRep(new Ent.GrupoRepXempregados { grupoID = grupoId,
                    empregadoId = new Empregado().InserirEmpregadoPorEmpregadorSenior(empregado) });
            }
            // Reloads the REP by the id Cadastrar returns, so the caller gets the row as the
            // database holds it.
            return new RepBase().PesquisarRepPorID(TarefasConfigTests.Cadastrar(960001, 19, 3001, empregador.EmpregadorId, grupoId).RepId);
        }

        /// <summary>
        /// A string of the manager's resources (what its messages say).
        /// </summary>
        private static string R(string nome)
        {
            // Reading the manager's own resources lets the expected messages follow whatever text
            // the screens show.
            return new ResourceManager("BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources", typeof(frmMainMulti).Assembly).GetString(nome);
        }

        private static void Selecionar(ComboBox combo, int empregadorId)
        {
            // Single fails unless the combo holds exactly one employer with that id, which also
            // proves the employer was loaded into it.
            combo.SelectedItem = combo.Items.Cast<Ent.Empregador>().Single(e => e.EmpregadorId == empregadorId);
        }

        [Fact]
        public void Empregador_IncluiEAltera_RecusandoCnpjInvalido()
        {
            // Tela.Executar runs the body for the window code; the database assertion after it
            // runs only once every window has closed.
            Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                using (Roteiro roteiro = new Roteiro(form =>
                {
                    Roteiro.Texto(form, "txtNome", "Mercado 96");
                    Roteiro.Texto(form, "txtRazaoSocial", "Mercado 96 Ltda");
                    // A CNPJ that the test expects to be refused with "CNPJ inválido." and not
                    // saved.
                    Roteiro.Texto(form, "txtDocumento", "96.543.210/0001-00");
                    Roteiro.Clicar(form, "Gravar");
                    // The same number without punctuation, which the test expects to be accepted
                    // and stored in the formatted form.
                    Roteiro.Texto(form, "txtDocumento", "96543210000103");
                    Roteiro.Clicar(form, "Gravar");
                    Roteiro.Texto(form, "txtLocal", "Filial");
                    Roteiro.Clicar(form, "Gravar");
                    Roteiro.Clicar(form, "Fechar");
                }))
                {
                    // Blocks until the employer window closes through the Fechar click in the step
                    // above.
                    Roteiro.Menu(principal, "subMnEmpregador");
                    roteiro.Verificar();
                    Assert.Equal(new[] { "CNPJ inválido.", R("msgAVISO_INCLUSAO_REALIZADA"), R("msgAVISO_ATUALIZACAO_REALIZADA") }, roteiro.Mensagens);
                }
            }));
            // string_agg joins every employer with CNPJ 96.%, so a single row holding the last
            // values shows the first Gravar inserted and the second updated the same employer.
            Assert.Equal("Mercado 96|Mercado 96 Ltda|96.543.210/0001-03|Filial", DbTests.Executar("SELECT string_agg(EmpregadorDesc || '|' || RazaoSocial"
                + " || '|' || Cnpj || '|' || Local, ',') FROM Empregador WHERE Cnpj LIKE '96.%'"));
        }

        [Fact]
        public void Operadores_IncluiEMudaPrivilegios_QueATelaPrincipalConfere()
        {
            Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                using (Roteiro roteiro = new Roteiro(form =>
                {
                    // Saving the empty form first is what produces the "Informe o nome do
                    // operador." message.
                    Roteiro.Clicar(form, "Gravar");
                    Roteiro.Texto(form, "txtNome", "Operador 96");
                    Roteiro.Texto(form, "txtCpf", "960.000.001-89");
                    Roteiro.Texto(form, "txtSenha", "senha1");
                    // The privilege checkboxes are read from a private array field, the first one
                    // ticked for the insert.
                    Roteiro.Campo<CheckBox[]>(form, "chkPrivilegios")[0].Checked = true;
                    Roteiro.Clicar(form, "Gravar");
                    // Moves the operator from the first privilege to the second before the update,
                    // so the stored mask shows which save came last.
                    Roteiro.Campo<CheckBox[]>(form, "chkPrivilegios")[0].Checked = false;
                    Roteiro.Campo<CheckBox[]>(form, "chkPrivilegios")[1].Checked = true;
                    Roteiro.Clicar(form, "Gravar");
                    Roteiro.Clicar(form, "Fechar");
                }))
                {
                    Roteiro.Menu(principal, "subMnOperadores");
                    roteiro.Verificar();
                    Assert.Equal(new[] { "Informe o nome do operador.", R("msgAVISO_INCLUSAO_REALIZADA"), R("msgAVISO_ATUALIZACAO_REALIZADA") }, roteiro.Mensagens);
                }
            }));
            Ent.Operador operador = new Operador().PesquisarOperadorPorCpf("96000000189");
            // Only the enmPrivilegios.Rep bit is expected, so the change made before the last save
            // replaced the earlier privilege instead of being added to it.
            Assert.Equal(1L << (int)BrimeNo.GerenciadorRep.Bi.Controller.enmPrivilegios.Rep, operador.PrivilegiosCadastro);

            // Signed in as that operator: the employers' menu is refused; the password changes.
            Tela.Executar(() =>
            {
                // The thread's principal is set before the main window is created, with the
                // operator's CPF and saved privileges, which is the user the window's menu checks
                // see.
                Thread.CurrentPrincipal = new Principal(new GenericIdentity(operador.Cpf), operador.PrivilegiosCadastro);
                ComATelaPrincipal(new frmMainMulti(true, operador.Cpf), principal =>
                {
                    using (Roteiro roteiro = new Roteiro(form =>
                    {
                        Roteiro.Texto(form, "txtAtual", "senha1");
                        Roteiro.Texto(form, "txtNova", "senha2");
                        Roteiro.Texto(form, "txtConfirmacao", "senha2");
                        Roteiro.Clicar(form, "Gravar");
                    }))
                    {
                        // The refused menu opens no window and only shows the privilege message,
                        // so the single step goes to the password window.
                        Roteiro.Menu(principal, "subMnEmpregador");
                        Assert.True(Roteiro.Campo<ToolStripMenuItem>(principal, "subMnAlterarSenha").Enabled);
                        Roteiro.Menu(principal, "subMnAlterarSenha");
                        roteiro.Verificar();
                        Assert.Equal(new[] { R("msgNAO_TEM_PRIVILEGIO_ITEM_MENU"), R("msgAVISO_ATUALIZACAO_REALIZADA") }, roteiro.Mensagens);
                    }
                });
            });
            // The password changed to senha2: the change the screen uses takes senha2 as the current
            // password and no longer senha1 (each call sets the password it checks, so none changes it).
            Assert.False(new Operador().AlterarSenha("96000000189", "senha1", "senha1"));
            Assert.True(new Operador().AlterarSenha("96000000189", "senha2", "senha2"));
        }

        [Fact]
        public void PesquisaEmpregado_PelaParteDoNome()
        {
            Ent.RepBase rep = EmpregadorComRep();
            List<object> nomes = new List<object>();
            Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                // The employer is chosen on the main window first, so the search screen works on
                // that employer's employees.
                Selecionar(Roteiro.Campo<ComboBox>(principal, "cboMainEmpregador"), rep.EmpregadorId);
                using (Roteiro roteiro = new Roteiro(form =>
                {
                    // Lower-case part of a name; only "Bruno 96" is expected back, not "Ana 96".
                    Roteiro.Texto(form, "txtNome", "bru");
                    Roteiro.Clicar(form, "Pesquisar");
                    nomes.AddRange(Roteiro.Campo<DataGridView>(form, "dgvEmpregados").Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colNome"].Value));
                    Roteiro.Clicar(form, "Fechar");
                }))
                {
                    // As the user does, the access-control tab is selected before its search
                    // button is clicked.
                    Roteiro.Campo<TabControl>(principal, "tabConfiguracao").SelectedTab = Roteiro.Campo<TabPage>(principal, "tabControleAcesso");
                    Roteiro.Campo<Button>(principal, "btnPesquisarEmpregado").PerformClick();
                    roteiro.Verificar();
                }
            }));
            Assert.Equal(new object[] { "Bruno 96" }, nomes);
        }

        [Fact]
        public void ConfiguracoesSenior_TestaAConexaoComOServidorDeRHEGrava()
        {
            try
            {
                using (ServidorSenior servidor = new ServidorSenior("", 0))
                {
                    Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
                    {
                        using (Roteiro roteiro = new Roteiro(form =>
                        {
                            // Opens the editing window from inside this step, so the next step
                            // handles that nested window, and this click returns only after it
                            // closes.
                            Roteiro.Clicar(form, "&Alterar");
                            Assert.Equal("127.0.0.1", Roteiro.Campo<Label>(form, "lblIpDriverSeniorVal").Text);
                            Roteiro.Clicar(form, "&Sair");
                        }, form =>
                        {
                            Roteiro.Campo<CheckBox>(form, "chkHabilitaInterface").Checked = true;
                            // An address with an octet above 255, expected to be refused with
                            // msgIP_NAO_VALIDO.
                            Roteiro.Texto(form, "txtIp", "127.0.0.300");
                            Roteiro.Clicar(form, "Gravar");
                            Roteiro.Texto(form, "txtIp", "127.0.0.1");
                            // The port of the local server this test started, so the connection
                            // test can reach it.
                            Roteiro.Campo<NumericUpDown>(form, "numPorta").Value = servidor.Porta;
                            Roteiro.Campo<NumericUpDown>(form, "numDriverId").Value = 7;
                            Roteiro.Clicar(form, "Testar conexão");
                            // No step closes this window, so the test relies on this save both
                            // showing its message and closing it.
                            Roteiro.Clicar(form, "Gravar");
                        }))
                        {
                            Roteiro.Menu(principal, "seniorToolStripMenuItem");
                            roteiro.Verificar();
                            Assert.Equal(new[] { R("msgIP_NAO_VALIDO"), "Conexão com a Concentradora Senior realizada com sucesso.",
                                R("msgSN_ALTERACAO_CONFIG_REALIZADA") }, roteiro.Mensagens);
                        }
                    }));
                    servidor.Linha("conexão de 127.0.0.1");
                    // Postgres casts the boolean and numbers to text in the concatenation, and
                    // "true" shows the interface was switched on.
                    Assert.Equal("true|127.0.0.1|" + servidor.Porta + "|7", DbTests.Executar("SELECT InterfaceHabilitada || '|' || IP || '|' || Porta || '|' || DriverID FROM Senior"));
                }
            }
            finally
            {
                // Puts back the Senior settings and the collection settings, which the settings
                // screen may have changed.
                DbTests.RestaurarSenior();
                Restaurar("ColetaAutomatica");
            }
        }

        /// <summary>
        /// Empties the tables (settings rows) and applies the schema script, which puts back their
        /// seed rows.
        /// </summary>
        private static void Restaurar(params string[] tabelas)
        {
            // Empties each named table in one batch before the schema script runs.
            DbTests.Executar(string.Join(";", tabelas.Select(t => "DELETE FROM " + t)));
            // The script is read from the test output folder and applied whole, which, as the
            // summary above says, puts back the seed rows of the emptied tables.
            DbTests.Executar(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB", "Script", "PostgreSQL", "CriaDataBaseDriverRepBrimeno.sql")));
        }

        [Fact]
        public void ConfiguracoesGeraisEEnvioDeTemplates_Gravados_RecusandoFaixasEHorariosSobrepostos()
        {
            try
            {
                Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
                {
                    using (Roteiro roteiro = new Roteiro(form =>
                    {
                        // The first step is for the general settings window opened by the first
                        // menu call below.
                        Roteiro.Campo<CheckBox>(form, "chkDuasDigitais").Checked = true;
                        Roteiro.Campo<ComboBox>(form, "cboCicloColeta").SelectedIndex = 3;
                        Roteiro.Texto(form, "txtTempoVerificaPapel", "15");
                        // Expected to save with msgAVISO_GRAVACAO_REALIZA_COM_SUCESSO and close
                        // the window; otherwise the first menu call never returns to open the
                        // template window.
                        Roteiro.Campo<Button>(form, "btnEvento").PerformClick();
                    }, form =>
                    {
                        Roteiro.Campo<ComboBox>(form, "cboTipodeEnvio").SelectedIndex = 1;
                        // Ranges 08:00 to 10:00 and 09:00 to 11:00 overlap, which is expected to
                        // be refused with msgFaixa2Incorreta.
                        Roteiro.Texto(form, "txtFaixa1", "08:00");
                        Roteiro.Texto(form, "txtFaixa1_2", "10:00");
                        Roteiro.Texto(form, "txtFaixa2", "09:00");
                        Roteiro.Texto(form, "txtFaixa2_2", "11:00");
                        Roteiro.Campo<Button>(form, "btnGravar").PerformClick();
                        Roteiro.Campo<ComboBox>(form, "cboTipodeEnvio").SelectedIndex = 2;
                        // Times 08:00 and 08:05 are expected to be refused with
                        // msgHorario2Incorreto; with 12:00 the save succeeds without a message,
                        // since only three messages are expected.
                        Roteiro.Texto(form, "txtHora1", "08:00");
                        Roteiro.Texto(form, "txtHora2", "08:05");
                        Roteiro.Campo<Button>(form, "btnGravar").PerformClick();
                        Roteiro.Texto(form, "txtHora2", "12:00");
                        Roteiro.Campo<Button>(form, "btnGravar").PerformClick();
                    }))
                    {
                        // The two menus open their windows one after the other, each call blocking
                        // until its window closes.
                        Roteiro.Menu(principal, "geraisToolStripMenuItem");
                        Roteiro.Menu(principal, "configurarEnvioDeTemplatesToolStripMenuItem");
                        roteiro.Verificar();
                        Assert.Equal(new[] { R("msgAVISO_GRAVACAO_REALIZA_COM_SUCESSO"), R("msgFaixa2Incorreta"), R("msgHorario2Incorreto") },
                            roteiro.Mensagens);
                    }
                }));
                // A cross join of two single-row settings tables, giving one line that holds both
                // the fingerprint flag and the collection values chosen in the first step.
                Assert.Equal("true|2|15", DbTests.Executar("SELECT c.DuasDigitais || '|' || a.ColetaAutoIntervaloIndex || '|' || a.TempoEnvioStatusPapel"
                    + " FROM ConfiguracoesGerais c, ColetaAutomatica a"));
                // Modelo 2 follows the last send type chosen, and only the two accepted times are
                // expected in HorarioEnvioTemplate, ordered by Codigo.
                Assert.Equal("2:1=08:00:00,2=12:00:00", DbTests.Executar("SELECT (SELECT Modelo FROM ConfiguracoesGerais) || ':'"
                    + " || string_agg(Codigo || '=' || Horario, ',' ORDER BY Codigo) FROM HorarioEnvioTemplate"));
            }
            finally
            {
                Restaurar("ConfiguracoesGerais", "ColetaAutomatica", "HorarioEnvioTemplate", "RestricoesEnvioTemplate");
            }
        }

        [Fact]
        public void HorarioVerao_GravaOPeriodoNoRepEOMarcaDesatualizado()
        {
            Ent.RepBase rep = EmpregadorComRep();
            // Marks the REP up to date first, so the final check shows that saving the daylight
            // saving period cleared the flag.
            DbTests.Executar("UPDATE RepBase SET RepAtualizado = true WHERE RepId = " + rep.RepId);
            Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                using (Roteiro roteiro = new Roteiro(form =>
                {
                    CheckedListBox reps = Roteiro.Campo<CheckedListBox>(form, "lstReps");
                    for (int i = 0; i < reps.Items.Count; i++)
                    {
                        // Only the item for this test's REP stays checked, matched by its
                        // description followed by a space.
                        reps.SetItemChecked(i, reps.Items[i].ToString().StartsWith(rep.Desc + " "));
                    }
                    Roteiro.Campo<CheckBox>(form, "chkSemHorarioVerao").Checked = false;
                    // An end date before the start, expected to be refused with the message
                    // asserted below.
                    Roteiro.Campo<DateTimePicker>(form, "dtpInicio").Value = new DateTime(2031, 10, 19);
                    Roteiro.Campo<DateTimePicker>(form, "dtpFim").Value = new DateTime(2031, 10, 1);
                    Roteiro.Clicar(form, "Gravar");
                    Roteiro.Campo<DateTimePicker>(form, "dtpFim").Value = new DateTime(2032, 2, 15);
                    Roteiro.Clicar(form, "Gravar");
                }))
                {
                    Roteiro.Menu(principal, "subMnHorarioDeVerao");
                    roteiro.Verificar();
                    // The refusal and one message from the later successful save.
                    Assert.Equal(2, roteiro.Mensagens.Count);
                    Assert.Equal("O fim do horário de verão deve ser depois do início.", roteiro.Mensagens[0]);
                }
            }));
            Ent.RepBase gravado = new RepBase().PesquisarRepPorID(rep.RepId);
            Assert.Equal(new[] { new DateTime(2031, 10, 19), new DateTime(2032, 2, 15) }, new[] { gravado.InicioHorarioVerao, gravado.FimHorarioVerao });
            Assert.Equal(false, DbTests.Executar("SELECT RepAtualizado FROM RepBase WHERE RepId = " + rep.RepId));
        }

        [Fact]
        public void ArquivoAFD_GeradoDosRegistrosGuardados()
        {
            Ent.RepBase rep = EmpregadorComRep();
            // Creates the AFD header for the REP; the three records below are stored under it.
            Ent.RepAFD repAfd = RepAFD.CriarRepAFD(rep.RepId, true);
            new BrimeNo.GerenciadorRep.Da.RegistroAFD().InserirRegistrosAFD(repAfd, new List<Ent.RegistroAFD> {
                new Ent.RegistroAFD { NSR = 1, tipoRegistro = "2", dtRegistro = "3103010800", dadosRegistro = "0000000012010320310800196543210000103" },
                new Ent.RegistroAFD { NSR = 2, tipoRegistro = "3", dtRegistro = "3103020801", dadosRegistro = "0000000023020320310801012345678901" },
                new Ent.RegistroAFD { NSR = 3, tipoRegistro = "3", dtRegistro = "3104010802", dadosRegistro = "0000000033010420310802012345678901" } });
            // A temporary folder for the generated file, removed after it has been read.
            string pasta = Path.Combine(Path.GetTempPath(), "afd96");
            Directory.CreateDirectory(pasta);
            Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
            {
                Selecionar(Roteiro.Campo<ComboBox>(principal, "cboMainEmpregador"), rep.EmpregadorId);
                using (Roteiro roteiro = new Roteiro(form =>
                {
                    Selecionar(Roteiro.Campo<ComboBox>(form, "cboEmpregador"), rep.EmpregadorId);
                    Roteiro.Campo<DateTimePicker>(form, "dtpInicio").Value = new DateTime(2031, 3, 31);
                    // End before start is expected to be refused; the dates are then set in the
                    // right order and the file is generated.
                    Roteiro.Campo<DateTimePicker>(form, "dtpFim").Value = new DateTime(2031, 3, 1);
                    Roteiro.Texto(form, "txtPasta", pasta);
                    Roteiro.Clicar(form, "Gerar");
                    Roteiro.Campo<DateTimePicker>(form, "dtpInicio").Value = new DateTime(2031, 3, 1);
                    Roteiro.Campo<DateTimePicker>(form, "dtpFim").Value = new DateTime(2031, 3, 31);
                    Roteiro.Clicar(form, "Gerar");
                    Roteiro.Clicar(form, "Fechar");
                }))
                {
                    Roteiro.Menu(principal, "gerarAFDRepAToolStripMenuItem");
                    roteiro.Verificar();
                    Assert.Equal("A data final deve ser igual ou posterior à data inicial.", roteiro.Mensagens[0]);
                }
            }));
            string arquivo = (string)DbTests.Executar("SELECT NomeArquivo FROM ArquivoBilhete WHERE RepId = " + rep.RepId);
            // The generator's file name is read from the ArquivoBilhete row; a trailing CRLF
            // leaves an empty last entry after the split.
            string[] linhas = File.ReadAllText(arquivo).Split(new[] { "\r\n" }, StringSplitOptions.None);
            // Deleted before the assertions, so a failing assertion still leaves no folder behind.
            Directory.Delete(pasta, true);
            // Only the first 220 characters of the header are compared.
            Assert.Equal("000000000" + "1" + "1" + "96543210000103" + "000000000000" + "Mercado 96 Ltda".PadRight(150) + new string(' ', 17) + "0103203131032031",
                linhas[0].Substring(0, 220));
            // The file is expected to hold the first two stored records, then the closing line and
            // the empty entry after the final CRLF.
            Assert.Equal(new[] { "0000000012010320310800196543210000103", "0000000023020320310801012345678901", "999999999000000001000000001000000000000000000" + "9", "" },
                linhas.Skip(1));
        }

        [Fact]
        public void LayoutSobreEBancoDeDados_PelosMenus()
        {
            try
            {
                Tela.Executar(() => ComATelaPrincipal(new frmMainMulti(), principal =>
                {
                    // Each theme menu is expected to repaint the main window at once with its
                    // background color.
                    Roteiro.Menu(principal, "subMnBranco");
                    Assert.Equal(Color.FromArgb(240, 240, 240).ToArgb(), principal.BackColor.ToArgb());
                    Roteiro.Menu(principal, "subMnAzul");
                    Assert.Equal(Color.FromArgb(16, 52, 96).ToArgb(), principal.BackColor.ToArgb());
                    // Choosing a theme is expected to mark it as current in its settings and
                    // unmark the previous one.
                    Assert.True(Azul.Default.layoutAtual && !Branco.Default.layoutAtual);
                    Roteiro.Menu(principal, "subMnPreto");
                    Assert.Equal(Color.FromArgb(22, 22, 22).ToArgb(), principal.BackColor.ToArgb());
                    string sobre = null, banco = null;
                    // First step for the About window, second for the database settings window, in
                    // the order the two menus below open them.
                    using (Roteiro roteiro = new Roteiro(form =>
                    {
                        sobre = form.Controls["lblProduto"].Text;
                        Roteiro.Clicar(form, "OK");
                    }, form =>
                    {
                        banco = Roteiro.Campo<TextBox>(form, "txtNomeBD").Text;
                        Roteiro.Clicar(form, "Cancelar");
                    }))
                    {
                        Roteiro.Menu(principal, "mnAjuda");
                        // Cancel closes the database settings window, and the name it showed is
                        // compared with ConfigBD_BI's.
                        Roteiro.Menu(principal, "configurarSqlServerToolStripMenuItem");
                        roteiro.Verificar();
                    }
                    Assert.Contains("Versão " + Application.ProductVersion, sobre);
                    Assert.Equal(ConfigBD_BI.getInstance().NomeBD, banco);
                }));
            }
            finally
            {
                // Clears every theme flag and saves all three settings, so later runs start with
                // no theme marked current.
                Branco.Default.layoutAtual = Preto.Default.layoutAtual = Azul.Default.layoutAtual = false;
                Branco.Default.Save();
                Preto.Default.Save();
                Azul.Default.Save();
            }
        }

        [Fact]
        public void Sair_FazACopiaDeSegurancaDoBanco()
        {
            string pasta = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup");
            // Set one second back, so a backup stamped in the same second the test starts still
            // matches.
            DateTime inicio = DateTime.Now.AddSeconds(-1);
            Tela.Executar(() =>
            {
                // Not wrapped in ComATelaPrincipal, since exiting disposes the window itself,
                // which the assertion below checks.
                frmMainMulti principal = new frmMainMulti();
                principal.Show();
                // No steps: this Roteiro only answers messages, confirming the exit question with
                // its default answer.
                using (Roteiro roteiro = new Roteiro())
                {
                    Roteiro.Menu(principal, "mnSair");
                    typeof(frmMainMulti).GetField("_timersHabilitados", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(principal, false);
                    roteiro.Verificar();
                    Assert.Equal(new[] { R("msgDESEJA_ENCERRAR"), R("msgBKP_REALIZADO") }, roteiro.Mensagens);
                }
                Assert.True(principal.IsDisposed);
            });
            // Single requires exactly one backup of the configured database written since the
            // start of this test.
            FileInfo copia = new DirectoryInfo(pasta).GetFiles(ConfigBD_BI.getInstance().NomeBD + "_*.backup").Single(f => f.LastWriteTime >= inicio);
            Assert.True(copia.Length > 0);
            copia.Delete();
        }

        [Fact]
        public void ValidacaoDeCpfECnpj_PelosDigitosVerificadores()
        {
            // CPF cases: valid numbers with and without punctuation, a wrong check digit,
            // all-equal digits, and a ten-digit string.
            Assert.True(UIValidacoes.ValidarCpf("529.982.247-25"));
            Assert.True(UIValidacoes.ValidarCpf("11144477735"));
            Assert.False(UIValidacoes.ValidarCpf("529.982.247-24"));
            Assert.False(UIValidacoes.ValidarCpf("111.111.111-11"));
            Assert.False(UIValidacoes.ValidarCpf("5299822472"));
            // CNPJ cases: valid formatted and bare numbers, a wrong check digit, all zeros, and a
            // valid CPF, which must not pass as a CNPJ.
            Assert.True(UIValidacoes.ValidarCnpj("11.222.333/0001-81"));
            Assert.True(UIValidacoes.ValidarCnpj("96543210000103"));
            Assert.False(UIValidacoes.ValidarCnpj("11.222.333/0001-80"));
            Assert.False(UIValidacoes.ValidarCnpj("00000000000000"));
            Assert.False(UIValidacoes.ValidarCnpj("529.982.247-25"));
        }
    }
}
