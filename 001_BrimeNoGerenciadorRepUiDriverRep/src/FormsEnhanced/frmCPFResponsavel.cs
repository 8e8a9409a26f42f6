using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    /// <summary>
    /// Pede o CPF do responsável pelas operações nos REPs Plus. Cpf fica vazio quando não foi
    /// informado (Cancelar).
    /// </summary>
    public class frmCPFResponsavel : Form
    {
        private readonly TextBox txtCpf = new TextBox();

        public string Cpf { get; set; }

        public frmCPFResponsavel()
        {
            Cpf = "";
            Text = "CPF do responsável";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(340, 110);
            Label lblCpf = new Label();
            lblCpf.Text = "Informe o CPF do responsável pelas operações no REP:";
            lblCpf.SetBounds(12, 10, 316, 32);
            txtCpf.SetBounds(12, 44, 150, 22);
            txtCpf.MaxLength = 14;
            Controls.AddRange(new Control[] { lblCpf, txtCpf });
            Button btnOk = Campos.AdicionarBotao(this, "OK", 144, 74, 90);
            btnOk.Click += btnOk_Click;
            Button btnCancelar = Campos.AdicionarBotao(this, "Cancelar", 238, 74, 90);
            btnCancelar.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancelar;
            Load += delegate { Interface.RecuperarLayout(this); };
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (!UIValidacoes.ValidarCpf(txtCpf.Text))
            {
                txtCpf.Focus();
                return;
            }
            Cpf = UIValidacoes.SoDigitos(txtCpf.Text);
            DialogResult = DialogResult.OK;
        }
    }
}
