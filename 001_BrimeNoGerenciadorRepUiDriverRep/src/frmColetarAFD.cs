using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// A coleta do AFD pedida para um REP que tem arquivo AFD cadastrado: a mesma de frmColetar, na
    /// máquina que faz a coleta (local) ou em outra.
    /// </summary>
    public class frmColetarAFD : frmColetar
    {
        public int ShowDialog(RepBase rep, bool local)
        {
            return ShowDialog(rep);
        }
    }
}
