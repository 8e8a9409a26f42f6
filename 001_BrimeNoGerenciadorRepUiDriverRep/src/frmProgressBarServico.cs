using System;
using System.Drawing;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Inicia o serviço DriverRepBrimeno e mostra o andamento até ele rodar (no máximo 60 s).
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
            catch (Exception ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                return "Não foi possível iniciar o serviço Driver Rep: " + ex.Message;
            }
        }
    }
}
