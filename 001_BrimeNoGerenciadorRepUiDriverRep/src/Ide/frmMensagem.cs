using System;
using System.Windows.Forms;

namespace BrimeNo.GerenciadorRep.Ide.Entidade
{
    public enum TipoMensagem
    {
        Erro = 1,
        Confirmacao = 3
    }

    /// <summary>
    /// A mensagem que Ide.frmMensagem mostra, com os mesmos campos da Mensagem do gerenciador.
    /// </summary>
    public class Mensagem
    {
        public string Titulo { get; set; }

        public string MensagemStatus { get; set; }

        public TipoMensagem TipoMensagem { get; set; }

        public string DetalheErro { get; set; }
    }
}

namespace BrimeNo.GerenciadorRep.Ide
{
    /// <summary>
    /// A caixa de mensagem do gerenciador para uma Ide.Entidade.Mensagem.
    /// </summary>
    public class frmMensagem : Ui.DriverRepWin.frmMensagem
    {
        public DialogResult ShowDialog(Entidade.Mensagem mensagem, IWin32Window owner)
        {
            Ui.DriverRepWin.Mensagem msg = new Ui.DriverRepWin.Mensagem();
            msg.Titulo = mensagem.Titulo;
            msg.MensagemStatus = mensagem.MensagemStatus;
            msg.TipoMensagem = (Ui.DriverRepWin.TipoMensagem)Enum.Parse(typeof(Ui.DriverRepWin.TipoMensagem), mensagem.TipoMensagem.ToString());
            msg.DetalheErro = mensagem.DetalheErro;
            return ShowDialog(msg, owner);
        }
    }
}
