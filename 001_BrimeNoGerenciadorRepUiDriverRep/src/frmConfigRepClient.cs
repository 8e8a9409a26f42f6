using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Envia ao REP o modo REP cliente do seu cadastro (tela Avançado): ligado, o REP se conecta ao
    /// servidor e à porta cadastrados; desligado, espera as conexões do gerenciador.
    /// </summary>
    public class frmConfigRepClient : frmTarefasRep
    {
        public int ShowDialog(RepBase rep)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            GerenciadorConfigREPClient tarefa = UIValidacoes.isRepPlus(rep.TipoTerminalId)
                ? GerenciadorConfigREPClientRepPlus.getInstance(rep) : GerenciadorConfigREPClient.getInstance(rep);
            tarefa.RepClient = rep.repClient;
            return Mostrar(rep, "Configurações de rede avançadas", true, false, () => RodarTodas(tarefa));
        }
    }
}
