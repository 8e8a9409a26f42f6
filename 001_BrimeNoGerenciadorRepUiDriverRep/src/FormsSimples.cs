using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.IxvaTix;

// The screens the manager opens with the calls their callers make, in their plainest form: each
// opens as an empty window and reports that nothing was done (result code 2 = failure, Cancel,
// null). The REP screens and the remaining settings screens get their work later.
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public class frmEmpregadorEnhanced : Form
    {
        public DialogResult ShowDialog(bool inserir, IWin32Window owner)
        {
            base.ShowDialog(owner);
            return DialogResult.Cancel;
        }
    }

    public class frmConsultaOperador : Form
    {
        public void MostrarDialogo()
        {
            ShowDialog();
        }
    }

    public class frmAlterarSenha : Form
    {
    }

    public class frmHorarioVeraoCadastro : Form
    {
    }

    public class frmSobre : Form
    {
    }

    public class frmGerarAFDRepA : Form
    {
    }

    public class frmProgressBarServico : Form
    {
    }

    public class frmPesquisaEmpregado : Form
    {
        public frmPesquisaEmpregado(Empregador empregador, bool temOperador)
        {
        }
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

    public class frmCadastroConfig : Form
    {
        public DialogResultBrimeno ShowDialog(ConfigSenior configSenior)
        {
            base.ShowDialog();
            return DialogResultBrimeno.Cancelar;
        }
    }
}
