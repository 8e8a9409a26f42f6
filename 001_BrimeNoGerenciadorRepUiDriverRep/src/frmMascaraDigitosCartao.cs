using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Quais dígitos do cartão o REP lê no formato livre: a máscara e, no REP Plus, os dígitos
    /// fixos. OK devolve o formato com a máscara nova (a tela de cadastro o grava com o REP);
    /// Cancelar devolve o que veio.
    /// </summary>
    public class frmMascaraDigitosCartao : Form
    {
        private readonly FormatoCartao _formatoAtual;
        private readonly TextBox txtMascara = new TextBox();
        private readonly NumericUpDown numDigitosFixos = new NumericUpDown();
        private readonly Label lblDigitosFixos = new Label();

        public frmMascaraDigitosCartao(FormatoCartao formatoCartao)
        {
            _formatoAtual = formatoCartao;
            Text = "Configuração de dígitos do cartão";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(380, 130);
            txtMascara.MaxLength = 50;
            Campos.AdicionarCampo(this, "Máscara:", txtMascara, 12, 12, 120, 232);
            lblDigitosFixos.Text = "Dígitos fixos:";
            lblDigitosFixos.SetBounds(12, 47, 120, 20);
            numDigitosFixos.SetBounds(136, 44, 70, 22);
            numDigitosFixos.Maximum = 20;
            Controls.AddRange(new Control[] { lblDigitosFixos, numDigitosFixos });
            Button btnOk = Campos.AdicionarBotao(this, "OK", 182, 90, 90);
            btnOk.DialogResult = DialogResult.OK;
            Button btnCancelar = Campos.AdicionarBotao(this, "Cancelar", 278, 90, 90);
            btnCancelar.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancelar;
        }

        /// <summary>
        /// tipoCartao: 0 barras, 1 proximidade (só no REP Plus). Sem máscara já escolhida, mostra a
        /// que a configuração guarda para o formato.
        /// </summary>
        public FormatoCartao ShowDialog(TipoTerminal tipoTerminal, int tipoCartao, int configuracaoId, int formatoCartaoId)
        {
            bool repPlus = UIValidacoes.RepPlus(tipoTerminal.TerminalId);
            FormatoCartao formato = _formatoAtual;
            if (formato == null)
            {
                formato = !repPlus ? Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartao(formatoCartaoId, configuracaoId)
                    : tipoCartao == 0 ? Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartaoBarrasRepPlus(formatoCartaoId, configuracaoId)
                    : Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartaoProxRepPlus(formatoCartaoId, configuracaoId);
            }
            txtMascara.Text = formato.formatoCartao;
            numDigitosFixos.Value = Math.Min(Math.Max(formato.numDigitosFixos, 0), 20);
            lblDigitosFixos.Visible = repPlus;
            numDigitosFixos.Visible = repPlus;
            Interface.RecuperarLayout(this);
            if (base.ShowDialog() != DialogResult.OK)
            {
                return _formatoAtual;
            }
            return new FormatoCartao { formatoCartaoID = formatoCartaoId, formatoCartao = txtMascara.Text.Trim(), numDigitosFixos = (int)numDigitosFixos.Value };
        }
    }
}
