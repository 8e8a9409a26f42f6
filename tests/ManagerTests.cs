using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Forms;
using Xunit;

namespace DriverRep.Tests
{
    /// <summary>
    /// A screen for the manager's forms: the one DISPLAY names, or an Xvfb started by the first class
    /// that needs one and stopped once the process has ended (the forms keep their X connection for
    /// the process's life, and a lost X server would end the process).
    /// </summary>
    public sealed class Tela
    {
        public Tela()
        {
            // An existing display is used as it is.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
            {
                return;
            }
            int numero = 90;
            // The first display number with no lock file is taken, starting from 90.
            while (File.Exists("/tmp/.X" + numero + "-lock"))
            {
                numero++;
            }
            // The shell keeps Xvfb running while this test process lives, then stops it. The forms
            // keep their X connection until the process ends.
            Process.Start(new ProcessStartInfo("sh", "-c \"Xvfb :" + numero + " -screen 0 1024x768x24 -nolisten tcp & x=$!; while kill -0 "
                + Process.GetCurrentProcess().Id + " 2>/dev/null; do sleep 1; done; kill $x\"") { UseShellExecute = false });
            // This waits up to 100 × 50 ms = 5 s for the server's socket to appear.
            for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + numero); i++)
            {
                Thread.Sleep(50);
            }
            // DISPLAY must be set before the first form opens its X connection.
            Environment.SetEnvironmentVariable("DISPLAY", ":" + numero);
        }

        /// <summary>
        /// Runs the forms' code on an STA thread, as the program's Main does, and waits for it.
        /// </summary>
        public static void Executar(Action acao)
        {
            Exception erro = null;
            Thread thread = new Thread(() =>
            {
                try { acao(); }
                catch (Exception ex) { erro = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            // A background thread keeps a window still open after the timeout from holding the
            // process alive.
            thread.IsBackground = true;
            thread.Start();
            // Joining with a limit turns a dialog left waiting into a failed test instead of a
            // hang.
            Assert.True(thread.Join(TimeSpan.FromSeconds(90)), "a form is still open (a dialog waits for an answer)");
            if (erro != null)
            {
                // An error on the form's thread is thrown again here, so the test fails with it as
                // the inner exception.
                throw new Exception("on the form's thread", erro);
            }
        }

        public static void Esperar(Func<bool> condicao, int segundos)
        {
            DateTime fim = DateTime.Now.AddSeconds(segundos);
            // This returns quietly on timeout, so callers assert afterwards.
            while (!condicao() && DateTime.Now < fim)
            {
                // Pumping messages lets timers and posted calls on this thread run while the test
                // waits.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// The manager's start and main window against the database ConfigBD.ini names. The employer has
    /// CNPJ 98.* and its REP the HR device id 980001.
    /// </summary>
    [Collection("BancoDeDados")]
    public class ManagerTests : IClassFixture<Tela>, IDisposable
    {
        public ManagerTests()
        {
            Limpar();
        }

        public void Dispose()
        {
            Limpar();
        }

        private static void Limpar()
        {
            // Child rows are deleted before the REP, group and employer they refer to.
            DbTests.Executar("DELETE FROM ConfiguracaoGeral WHERE RepId IN (SELECT RepId FROM RepBase WHERE RepIdSenior = 980001);"
                + " DELETE FROM RepBase WHERE RepIdSenior = 980001;"
                + " DELETE FROM GrupoRepXempregados WHERE grupoID IN (SELECT grupoID FROM GrupoRep WHERE descGrupo = 'Grupo Rep - 980001');"
                + " DELETE FROM GrupoRep WHERE descGrupo = 'Grupo Rep - 980001';"
                + " DELETE FROM Empregado WHERE EmpregadorId IN (SELECT EmpregadorId FROM Empregador WHERE Cnpj LIKE '98.%');"
                + " DELETE FROM Empregador WHERE Cnpj LIKE '98.%'");
        }

        internal static T Controle<T>(Form form, string nome) where T : Control
        {
            // The search covers nested containers too. Single throws unless exactly one control
            // has the name.
            return (T)form.Controls.Find(nome, true).Single();
        }

        [Fact]
        public void Abertura_ComOIniDoBanco_PassaPelasVerificacoesSemPedirConfiguracao()
        {
            Tela.Executar(() =>
            {
                using (SplashScreen splash = new SplashScreen())
                {
                    splash.Show(Application.ProductVersion);
                    Application.DoEvents();
                    Assert.True(splash.prgMain());
                    Label status = Controle<Label>(splash, "lblStatus");
                    Assert.True(status.Visible);
                    Assert.Equal("Aguarde, carregando o banco de dados...", status.Text);
                }
            });
        }

        [Fact]
        public void TelaPrincipal_MostraOEmpregadorSeusEmpregadosEREPs_EAtualizaQuandoOServicoAvisa()
        {
            int empregadorId = Convert.ToInt32(DbTests.Executar("INSERT INTO Empregador (EmpregadorDesc, RazaoSocial, Cnpj, Cpf, isCnpj, Cei)"
                + " VALUES ('Padaria 98', 'Padaria 98 Ltda', '98.765.432/0001-10', '', true, '000000000000') RETURNING EmpregadorId"));
            int grupoId = Convert.ToInt32(DbTests.Executar("INSERT INTO GrupoRep (nomeGrupo, descGrupo, empregadorId)"
                + " VALUES ('Grupo Rep - 980001', 'Grupo Rep - 980001', " + empregadorId + ") RETURNING grupoID"));
            int repId = Convert.ToInt32(DbTests.Executar("INSERT INTO RepBase (RepIdSenior, EmpregadorId, grupoId, TerminalId, Descricao, Ip, Ativo)"
                + " VALUES (980001, " + empregadorId + ", " + grupoId + ", 19, 'Portaria 98', '127.0.0.98', true) RETURNING RepId"));
            DbTests.Executar("INSERT INTO ConfiguracaoGeral (RepId, Porta) VALUES (" + repId + ", 3001);"
                + " INSERT INTO Empregado (EmpregadorId, Nome, Pis, Cpf) VALUES (" + empregadorId + ", 'Ana 98', '12345678919', '11144477735'),"
                + " (" + empregadorId + ", 'Bruno 98', '10987654321', '52998224725');"
                + " INSERT INTO GrupoRepXempregados SELECT " + grupoId + ", EmpregadoId FROM Empregado WHERE EmpregadorId = " + empregadorId);

            Tela.Executar(() =>
            {
                using (frmMainMulti principal = new frmMainMulti())
                {
                    principal.Show();
                    ComboBox empregadores = Controle<ComboBox>(principal, "cboMainEmpregador");
                    DataGridView reps = Controle<DataGridView>(principal, "dgvRep");
                    DataGridView empregados = Controle<DataGridView>(principal, "dgvListaAcesso");
                    empregadores.SelectedItem = empregadores.Items.Cast<BrimeNo.GerenciadorRep.Bi.Entidade.Empregador>()
                        .Single(e => e.EmpregadorId == empregadorId);
                    // The employee grid fills after the selection, so the test waits up to 10 s
                    // for both rows.
                    Tela.Esperar(() => empregados.Rows.Count == 2, 10);

                    Assert.Equal("Padaria 98", empregadores.Text);
                    Assert.Equal(new[] { "Portaria 98" }, reps.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colDescricao"].Value));
                    Assert.Equal(new[] { "Ana 98", "Bruno 98" }, empregados.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colNomeListaAcesso"].Value));

                    // The REP tab is open; the service renames the REP and marks the managers to reload their REP lists.
                    Controle<TabControl>(principal, "tabConfiguracao").SelectedTab = Controle<TabPage>(principal, "tabRep");
                    DbTests.Executar("UPDATE RepBase SET Descricao = 'Portaria 98 Norte' WHERE RepId = " + repId);
                    MultiGerenciadorBI.AtualizaRep();
                    // Twelve seconds covers more than two turns of the 5-s refresh timer.
                    Tela.Esperar(() => "Portaria 98 Norte".Equals(reps.Rows[0].Cells["colDescricao"].Value), 12);
                    // The wait returns quietly on timeout, so this assertion reports a missed
                    // refresh.
                    Assert.Equal("Portaria 98 Norte", reps.Rows[0].Cells["colDescricao"].Value);

                    // Its 5-s refresh timer outlives the form; the program ends with the window.
                    typeof(frmMainMulti).GetField("_timersHabilitados", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(principal, false);
                }
            });
        }
    }
}
