using System;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Acerta o relógio do REP pela hora deste computador.
    /// </summary>
    public class frmRelogio : frmTarefasRep
    {
        public int ShowDialog(RepBase rep)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            return Mostrar(rep, "Acertar relógio", MultiRep, false, () => RodarTodas(UIValidacoes.isRepPlus(rep.TipoTerminalId)
                ? new GerenciadorRelogioRepPlus(rep, DateTime.Now, false) : new GerenciadorRelogio(rep, DateTime.Now, false)));
        }
    }
}
