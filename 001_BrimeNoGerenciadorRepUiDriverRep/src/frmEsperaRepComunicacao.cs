using System;
using System.Threading;
using System.Windows.Forms;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Espera o REP ficar livre (outro processo, como o serviço, falando com ele) antes do trabalho
    /// com os templates: 1 quando está livre, 4 quando segue em uso depois da espera.
    /// </summary>
    public class frmEsperaRepComunicacao : frmTarefasRep
    {
        private const int ESPERA_SEGUNDOS = 15;

        public frmEsperaRepComunicacao()
        {
            Shown += frmEsperaRepComunicacao_Shown;
        }

        public int ShowDialog(RepBase rep)
        {
            if (!EmUso(rep))
            {
                return OK;
            }
            return Mostrar(rep, "Aguardando o REP", false, false, null);
        }

        private void frmEsperaRepComunicacao_Shown(object sender, EventArgs e)
        {
            Escrever("O REP está em uso. Aguardando que fique livre...");
            DateTime fim = DateTime.Now.AddSeconds(ESPERA_SEGUNDOS);
            while (EmUso(_rep) && DateTime.Now < fim)
            {
                Application.DoEvents();
                Thread.Sleep(200);
            }
            _resultado = EmUso(_rep) ? REP_EM_USO : OK;
            Close();
        }
    }
}
