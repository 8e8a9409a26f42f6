using System.Drawing;
using System.Windows.Forms;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// A caixa de mensagem das telas: o título, o texto, o detalhe do erro (quando há) e os botões
    /// do tipo da mensagem. Confirmacao e Gravar respondem Yes ou No; os outros tipos, OK.
    /// </summary>
    public class frmMensagem : Form
    {
        private readonly Label lblMensagem = new Label();
        private readonly TextBox txtDetalhe = new TextBox();
        private readonly FlowLayoutPanel pnlBotoes = new FlowLayoutPanel();
        private int altura;

        public frmMensagem()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Verdana", 8.25F);
            Width = 440;

            pnlBotoes.Dock = DockStyle.Bottom;
            pnlBotoes.FlowDirection = FlowDirection.RightToLeft;
            pnlBotoes.Height = 36;
            txtDetalhe.Dock = DockStyle.Fill;
            txtDetalhe.Multiline = true;
            txtDetalhe.ReadOnly = true;
            txtDetalhe.ScrollBars = ScrollBars.Vertical;
            lblMensagem.Dock = DockStyle.Top;
            lblMensagem.Padding = new Padding(8);
            lblMensagem.Height = 70;
            Controls.Add(txtDetalhe);
            Controls.Add(lblMensagem);
            Controls.Add(pnlBotoes);
        }

        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner)
        {
            Text = mensagem.Titulo;
            lblMensagem.Text = mensagem.MensagemStatus;
            bool temDetalhe = !string.IsNullOrEmpty(mensagem.DetalheErro);
            txtDetalhe.Text = mensagem.DetalheErro;
            txtDetalhe.Visible = temDetalhe;
            Height = altura > 0 ? altura : (temDetalhe ? 240 : 180);
            pnlBotoes.Controls.Clear();
            if (mensagem.TipoMensagem == TipoMensagem.Confirmacao || mensagem.TipoMensagem == TipoMensagem.Gravar)
            {
                AdicionarBotao("Não", DialogResult.No);
                AcceptButton = AdicionarBotao("Sim", DialogResult.Yes);
            }
            else
            {
                AcceptButton = AdicionarBotao("OK", DialogResult.OK);
            }
            if (owner == null)
            {
                StartPosition = FormStartPosition.CenterScreen;
            }
            ActiveControl = (Button)AcceptButton;
            Interface.RecuperarLayout(this);
            return owner == null ? ShowDialog() : ShowDialog(owner);
        }

        /// <summary>
        /// Como o outro ShowDialog, com a caixa da altura dada.
        /// </summary>
        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner, int altura)
        {
            this.altura = altura;
            return ShowDialog(mensagem, owner);
        }

        private Button AdicionarBotao(string texto, DialogResult resultado)
        {
            Button botao = new Button();
            botao.Text = texto;
            botao.DialogResult = resultado;
            botao.Width = 90;
            pnlBotoes.Controls.Add(botao);
            return botao;
        }
    }
}
