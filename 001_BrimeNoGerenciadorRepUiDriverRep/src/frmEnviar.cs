using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Envia a um Inner Rep o empregador, os empregados do empregador e as configurações gerais
    /// (formato do cartão, senhas e horário de verão), como o serviço. A tela fecha sozinha quando
    /// dá certo e, com fecharAutomaticamente, também quando dá erro.
    /// </summary>
    public class frmEnviar : frmTarefasRep
    {
        public int ShowDialog(RepBase rep, bool fecharAutomaticamente)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            rep.LerVersaoFirmware();
            return Mostrar(rep, "Enviar configurações", true, fecharAutomaticamente, () => RodarTodas(GerenciadorConfigEmpregador.getInstance(rep),
                GerenciadorConfigEmpregados.getInstance(rep), GerenciadorConfigGeraisREP.getInstance(rep)));
        }
    }
}
