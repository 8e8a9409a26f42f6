using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using Ent = BrimeNo.GerenciadorRep.Bi.Entidade;
using RepBase = BrimeNo.GerenciadorRep.Bi.Dominio.RepBase;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Envia a um REP Plus as configurações na ordem do serviço: fuso horário (firmware 5 ou mais),
    /// formato do cartão, empregador, empregados, senhas e horário de verão; o REP passa a estar
    /// sincronizado. Só as alterações (soAlteracoes): os empregados, sem excluir do REP os que o
    /// banco não tem. A tela fecha sozinha quando dá certo e, com fecharAutomaticamente, também
    /// quando dá erro.
    /// </summary>
    public class frmEnviarRepPlus : frmTarefasRep
    {
        public int ShowDialog(RepBase rep, bool fecharAutomaticamente, bool soAlteracoes)
        {
            if (EmUso(rep))
            {
                return REP_EM_USO;
            }
            rep.LerVersaoFirmware();
            List<TarefaAbstrata> tarefas = new List<TarefaAbstrata>();
            if (soAlteracoes)
            {
                tarefas.Add(GerenciadorConfigEmpregadosRepPlus.getInstance(rep, false));
            }
            else
            {
                if (rep.VersaoFW >= 5)
                {
                    tarefas.Add(GerenciadorConfigFusoHorarioREPRepPlus.getInstance(rep));
                }
                tarefas.Add(GerenciadorConfigFormatoCartaoREPRepPlus.getInstance(rep));
                tarefas.Add(GerenciadorConfigEmpregadorRepPlus.getInstance(rep));
                tarefas.Add(GerenciadorConfigEmpregadosRepPlus.getInstance(rep));
                tarefas.Add(GerenciadorConfigSenhasREPRepPlus.getInstance(rep));
                tarefas.Add(GerenciadorConfigHorarioVeraoREPRepPlus.getInstance(rep));
            }
            return Mostrar(rep, "Enviar configurações", true, fecharAutomaticamente, () =>
            {
                if (!RodarTodas(tarefas.ToArray()))
                {
                    return false;
                }
                if (!soAlteracoes)
                {
                    new TipoTerminal().AtualizarRepSincronizacao(new Ent.TipoTerminal { RepId = rep.RepId, Sincronizado = true });
                }
                return true;
            });
        }
    }
}
