using System;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

// The screens the manager opens with the calls their callers make, in their plainest form: each
// opens as an empty window and reports that nothing was done (result code 2 = failure, Cancel,
// null). The REP screens and the remaining settings screens get their work later.
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public class frmModeloCadastro : frmModeloCadastroBaixaResolucao
    {
    }

    public class frmColetar : Form
    {
        public bool MultiRep { get; set; }

        public int ShowDialog(RepBase rep)
        {
            base.ShowDialog();
            return 2;
        }
    }

    public class frmRelogio : frmColetar
    {
    }

    public class frmEsperaRepComunicacao : frmColetar
    {
    }

    public class frmConfigRepClient : frmColetar
    {
    }

    public class frmColetarAFD : frmColetar
    {
        public int ShowDialog(RepBase rep, bool local)
        {
            return ShowDialog(rep);
        }
    }

    public class frmEnviar : frmColetar
    {
        public int ShowDialog(RepBase rep, bool fecharAutomaticamente)
        {
            return ShowDialog(rep);
        }
    }

    public class frmEnviarRepPlus : frmColetar
    {
        public int ShowDialog(RepBase rep, bool fecharAutomaticamente, bool soAlteracoes)
        {
            return ShowDialog(rep);
        }
    }

    public class frmEnviarClient : frmColetar
    {
        public int TipoPlacaFim { get; set; }

        public int ShowDialog(RepBase rep, int operacao, string titulo, bool fecharAutomaticamente)
        {
            return ShowDialog(rep);
        }
    }

    public class frmManutencaoTemplates : frmColetar
    {
        public frmManutencaoTemplates()
        {
        }

        public frmManutencaoTemplates(RepBase rep)
        {
        }

        public event EventHandler<NotificarTipoPlacaFIMEventArgs> OnNotificarTipoPlacaFIM;

        public event EventHandler<NotificarParaUsuarioEventArgs> OnNotificarParaUsuario;

        public void SolicitarModeloFIM()
        {
        }

        public int ShowDialog(RepBase rep, int tipoPlacaFim)
        {
            return ShowDialog(rep);
        }
    }

    public class frmMensagemFormatoCartaoRepPlus : Form
    {
        public string ConfiguracaoLeitorCPF { get; set; }

        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner, bool pedeCpf)
        {
            base.ShowDialog(owner);
            return DialogResult.No;
        }

        public DialogResult ShowDialog(Mensagem mensagem, IWin32Window owner, bool pedeCpf, bool confirmar)
        {
            return ShowDialog(mensagem, owner, pedeCpf);
        }
    }

    public class frmTestaComunicREP : Form
    {
        public void ShowDialog(RepBase rep)
        {
            base.ShowDialog();
        }
    }

    public class frmConfiguracoesSegurancaBio : Form
    {
        public void ShowDialog(RepBase rep, string cpfOperador)
        {
            base.ShowDialog();
        }
    }

    public class frmArquivoCFGCadastro : Form
    {
        public void ShowDialog(Bi.Entidade.RepBase rep)
        {
            base.ShowDialog();
        }
    }

    public class frmMascaraDigitosCartao : Form
    {
        public frmMascaraDigitosCartao(FormatoCartao formatoCartao)
        {
        }

        public FormatoCartao ShowDialog(TipoTerminal tipoTerminal, int tipoCartao, int configuracaoId, int formatoCartaoId)
        {
            base.ShowDialog();
            return null;
        }
    }
}

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    public class frmCPFResponsavel : Form
    {
        public frmCPFResponsavel()
        {
            Cpf = "";
        }

        public string Cpf { get; set; }
    }
}

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Senior
{
    public enum DialogResultBrimeno
    {
        Ok,
        Erro,
        Cancelar
    }
}
