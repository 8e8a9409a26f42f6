using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Coleta os registros novos do AFD do REP para a tabela AFD dele, como a coleta do serviço.
    /// </summary>
    public class frmColetar : frmTarefasRep
    {
        public int ShowDialog(RepBase rep)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            GerenciadorColetaAFD coleta = UIValidacoes.isRepPlus(rep.TipoTerminalId) ? GerenciadorColetaAFDRepPlus.getInstance(rep) : GerenciadorColetaAFD.getInstance(rep);
            coleta.coletaManual = true;
            return Mostrar(rep, "Coletar registros", MultiRep, false, () => RodarTodas(coleta));
        }
    }
}
