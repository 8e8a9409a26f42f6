using System.Drawing;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// A confirmação do formato dos cartões de um REP Plus: a mensagem e Sim ou Não; pedindo o CPF,
    /// também o CPF de quem confirmou a configuração dos leitores (ConfiguracaoLeitorCPF, que o
    /// chamador preenche antes e lê depois do Sim), sem o qual o Sim não vale.
    /// </summary>
    public class frmMensagemFormatoCartaoRepPlus : Form
    {
        private readonly Label lblMensagem = new Label();
        private readonly Label lblCpf = new Label();
        private readonly TextBox txtCpf = new TextBox();
        private readonly Button btnSim = new Button();
        private readonly Button btnNao = new Button();

        public string ConfiguracaoLeitorCPF { get; set; }

        public frmMensagemFormatoCartaoRepPlus()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(460, 200);
            lblMensagem.SetBounds(12, 10, 436, 110);
            lblCpf.Text = "CPF do responsável:";
            lblCpf.SetBounds(12, 127, 150, 20);
            txtCpf.SetBounds(165, 124, 150, 22);
            txtCpf.MaxLength = 14;
            btnSim.Text = "Sim";
            btnSim.SetBounds(262, 160, 90, 28);
            btnSim.Click += btnSim_Click;
            btnNao.Text = "Não";
            btnNao.DialogResult = DialogResult.No;
            btnNao.SetBounds(358, 160, 90, 28);
            Controls.AddRange(new Control[] { lblMensagem, lblCpf, txtCpf, btnSim, btnNao });
            AcceptButton = btnSim;
            CancelButton = btnNao;
        }

        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner, bool pedeCpf)
        {
            Text = mensagem.Titulo;
            lblMensagem.Text = mensagem.MensagemStatus;
            lblCpf.Visible = pedeCpf;
            txtCpf.Visible = pedeCpf;
            txtCpf.Text = ConfiguracaoLeitorCPF;
            Interface.RecuperarLayout(this);
            return ShowDialog(owner);
        }

        /// <summary>
        /// A confirmação dos leitores na tela de cadastro do REP: a mesma caixa.
        /// </summary>
        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner, bool pedeCpf, bool confirmarLeitores)
        {
            return ShowDialog(mensagem, owner, pedeCpf);
        }

        private void btnSim_Click(object sender, System.EventArgs e)
        {
            if (txtCpf.Visible)
            {
                if (!UIValidacoes.ValidarCpf(txtCpf.Text))
                {
                    txtCpf.Focus();
                    return;
                }
                ConfiguracaoLeitorCPF = UIValidacoes.SoDigitos(txtCpf.Text);
            }
            DialogResult = DialogResult.Yes;
        }
    }
}
