using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// O arquivo CFG do formato de cartão que o pede (formato 6; 7 no REP Plus): o nome da empresa
    /// e o conteúdo do arquivo, aberto do disco ou colado, gravados para o REP.
    /// </summary>
    public class frmArquivoCFGCadastro : Form
    {
        private readonly TextBox txtEmpresa = new TextBox();
        private readonly TextBox txtCFG = new TextBox();
        private Bi.Entidade.RepBase _repEnt;

        public frmArquivoCFGCadastro()
        {
            Text = "Arquivo CFG";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Verdana", 8.25F);
            ClientSize = new Size(480, 330);
            txtEmpresa.MaxLength = 150;
            Campos.AdicionarCampo(this, "Empresa:", txtEmpresa, 12, 12, 80, 372);
            Label lblCFG = new Label();
            lblCFG.Text = "Conteúdo do arquivo:";
            lblCFG.SetBounds(12, 44, 200, 20);
            txtCFG.SetBounds(12, 66, 456, 212);
            txtCFG.Multiline = true;
            txtCFG.ScrollBars = ScrollBars.Both;
            Controls.AddRange(new Control[] { lblCFG, txtCFG });
            Button btnAbrir = Campos.AdicionarBotao(this, "Abrir arquivo...", 12, 290, 130);
            btnAbrir.Click += btnAbrir_Click;
            Button btnGravar = Campos.AdicionarBotao(this, "Gravar", 282, 290, 90);
            btnGravar.Click += btnGravar_Click;
            Button btnCancelar = Campos.AdicionarBotao(this, "Cancelar", 378, 290, 90);
            btnCancelar.DialogResult = DialogResult.Cancel;
            CancelButton = btnCancelar;
        }

        public void ShowDialog(Bi.Entidade.RepBase rep)
        {
            _repEnt = rep;
            ArquivoCFGEntity arquivo = new ArquivoCFGBI().PesquisarArquivoCFGPorRepID(rep.RepId);
            txtEmpresa.Text = arquivo.NomeEmpresa;
            txtCFG.Text = arquivo.CFG;
            Interface.RecuperarLayout(this);
            base.ShowDialog();
        }

        private void btnAbrir_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialogo = new OpenFileDialog())
            {
                dialogo.Filter = "Arquivo CFG (*.cfg)|*.cfg|Todos os arquivos (*.*)|*.*";
                if (dialogo.ShowDialog(this) == DialogResult.OK)
                {
                    txtCFG.Text = File.ReadAllText(dialogo.FileName);
                }
            }
        }

        private void btnGravar_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtEmpresa.Text.Trim() == "" || txtCFG.Text.Trim() == "")
                {
                    ErroTela.Mostrar(this, Text, "Informe a empresa e o conteúdo do arquivo CFG.", TipoMensagem.Aviso);
                    return;
                }
                new ArquivoCFGBI().GravarArquivoCFG(_repEnt.RepId, txtEmpresa.Text.Trim(), txtCFG.Text);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (rethrow) { throw; }

                ErroTela.Mostrar(this, Text, Properties.Resources.errALTERAR, TipoMensagem.Erro, ex.Message);
            }
        }
    }
}
