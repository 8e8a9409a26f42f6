using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Inicia o serviço DriverRepBrimeno e mostra o andamento até ele rodar (no máximo 60 s). Onde
    /// o gerenciador de serviços não existe (Mono), o serviço é iniciado pelo mono-service com o
    /// DriverRepService.exe instalado ao lado do gerenciador.
    /// </summary>
    public class frmProgressBarServico : Form
    {
        private const string NomeServico = "DriverRepBrimeno";
        private readonly ProgressBar prbServico = new ProgressBar();
        private readonly Label lblStatus = new Label();

        public frmProgressBarServico()
        {
            Text = "Driver Rep";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(360, 90);
            lblStatus.Text = "Iniciando o serviço Driver Rep...";
            lblStatus.SetBounds(12, 12, 336, 20);
            prbServico.Style = ProgressBarStyle.Marquee;
            prbServico.SetBounds(12, 44, 336, 22);
            Controls.Add(lblStatus);
            Controls.Add(prbServico);
            Shown += frmProgressBarServico_Shown;
        }

        private void frmProgressBarServico_Shown(object sender, EventArgs e)
        {
            Interface.RecuperarLayout(this);
            Thread inicio = new Thread(() =>
            {
                string resultado = IniciarServico();
                BeginInvoke(new MethodInvoker(() =>
                {
                    lblStatus.Text = resultado;
                    prbServico.Style = ProgressBarStyle.Blocks;
                    prbServico.Value = prbServico.Maximum;
                    System.Windows.Forms.Timer fechar = new System.Windows.Forms.Timer() { Interval = 1500 };
                    fechar.Tick += delegate { fechar.Dispose(); Close(); };
                    fechar.Start();
                }));
            });
            inicio.IsBackground = true;
            inicio.Start();
        }

        /// <summary>
        /// Inicia o serviço e devolve o texto do resultado.
        /// </summary>
        private static string IniciarServico()
        {
            try
            {
                using (ServiceController servico = new ServiceController(NomeServico))
                {
                    servico.Start();
                    servico.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(60));
                }
                return "Serviço Driver Rep iniciado.";
            }
            catch (NotImplementedException)
            {
                return IniciarMonoService();
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                return "Não foi possível iniciar o serviço Driver Rep: " + ex.Message;
            }
        }

        /// <summary>
        /// mono-service com o lock em /tmp (DriverRepBrimeno.lock); ele volta logo, com o serviço
        /// no ar, ou com erro quando o serviço já está rodando.
        /// </summary>
        private static string IniciarMonoService()
        {
            string pasta = AppDomain.CurrentDomain.BaseDirectory;
            string exe = Path.Combine(pasta, "DriverRepService.exe");
            if (!File.Exists(exe))
            {
                return "O serviço Driver Rep não está instalado em " + pasta;
            }
            try
            {
                ProcessStartInfo inicio = new ProcessStartInfo("mono-service", "-d:\"" + pasta + "\" -l:\""
                    + Path.Combine(Path.GetTempPath(), NomeServico + ".lock") + "\" \"" + exe + "\"");
                inicio.UseShellExecute = false;
                using (Process processo = Process.Start(inicio))
                {
                    processo.WaitForExit(60000);
                    return processo.HasExited && processo.ExitCode == 0 ? "Serviço Driver Rep iniciado."
                        : "O serviço Driver Rep não iniciou (mono-service).";
                }
            }
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                return "Não foi possível iniciar o serviço Driver Rep: " + ex.Message;
            }
        }
    }
}
