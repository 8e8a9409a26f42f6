using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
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
        private readonly Mensagem _mensagem = new Mensagem();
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
            Label lblEmpresa = new Label();
            lblEmpresa.Text = "Empresa:";
            lblEmpresa.SetBounds(12, 15, 80, 20);
            txtEmpresa.SetBounds(96, 12, 372, 22);
            txtEmpresa.MaxLength = 150;
            Label lblCFG = new Label();
            lblCFG.Text = "Conteúdo do arquivo:";
            lblCFG.SetBounds(12, 44, 200, 20);
            txtCFG.SetBounds(12, 66, 456, 212);
            txtCFG.Multiline = true;
            txtCFG.ScrollBars = ScrollBars.Both;
            Button btnAbrir = new Button();
            btnAbrir.Text = "Abrir arquivo...";
            btnAbrir.SetBounds(12, 290, 130, 28);
            btnAbrir.Click += btnAbrir_Click;
            Button btnGravar = new Button();
            btnGravar.Text = "Gravar";
            btnGravar.SetBounds(282, 290, 90, 28);
            btnGravar.Click += btnGravar_Click;
            Button btnCancelar = new Button();
            btnCancelar.Text = "Cancelar";
            btnCancelar.DialogResult = DialogResult.Cancel;
            btnCancelar.SetBounds(378, 290, 90, 28);
            Controls.AddRange(new Control[] { lblEmpresa, txtEmpresa, lblCFG, txtCFG, btnAbrir, btnGravar, btnCancelar });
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
                    SetarMensagem(Text, "Informe a empresa e o conteúdo do arquivo CFG.", TipoMensagem.Aviso, null);
                    new frmMensagem().ShowDialog(_mensagem, this);
                    return;
                }
                new ArquivoCFGBI().GravarArquivoCFG(_repEnt.RepId, txtEmpresa.Text.Trim(), txtCFG.Text);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (rethrow) { throw; }

                SetarMensagem(Text, Properties.Resources.errALTERAR, TipoMensagem.Erro, ex.Message);
                new frmMensagem().ShowDialog(_mensagem, this);
            }
        }

        private void SetarMensagem(string titulo, string mensagemStatus, TipoMensagem tipoMensagem, string detalheErro)
        {
            _mensagem.Titulo = titulo;
            _mensagem.MensagemStatus = mensagemStatus;
            _mensagem.TipoMensagem = tipoMensagem;
            _mensagem.DetalheErro = detalheErro;
        }
    }
}
