/*
 * Helpers used while driving a REP device: they write progress messages to the SeniorLogs log
 * under the device's RepIdSenior, define the state and process enums, and classify terminal type
 * ids into REP Plus groups. GravarLogExec needs the REP to be in Maquina.dicRepsDominio and
 * findable through RepBio, and it swallows its own failures so that a logging error never
 * interrupts the caller.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.RepCommands;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class MaquinaUtils
    {
        /// <summary>
        /// Logs the start of a send unless TipoRegistro is 0. Type 4 adds the template action, so
        /// TipoRegistro 4 logs "Inicializando envio do tipo de registro 4 ação template " followed
        /// by AcaoTemplate.
        /// </summary>
        public static void GravarLogTipoRegistro(RepBase repDominio, EnvioRep envioRepEnt)
        {
            if (envioRepEnt.TipoRegistro != 0)
            {
                string sacao = envioRepEnt.TipoRegistro == 4 ? " ação template " + envioRepEnt.AcaoTemplate.ToString() : "";
                SeniorLogs.getInstance().GravarLog("Inicializando envio do tipo de registro " + envioRepEnt.TipoRegistro + sacao, repDominio.RepIdSenior);
            }
        }

        /// <summary>
        /// Loads the REP by id through RepBio to get its RepIdSenior, then logs a message naming
        /// the current task, the outcome text and the reason given.
        /// </summary>
        public static void GravarLogExec(int repId, string mensagem, EnumEstadoNotificacaoParaUsuario retornoProcesso, EnumEstadoResultadoFinalProcesso retornoFinal)
        {
            try
            {
                RepBio RepBioDa = new RepBio();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase RepBaseDa = RepBioDa.PesquisarRepPorID(repId);
                string SRetf = "";

                switch (retornoProcesso)
                {
                    case EnumEstadoNotificacaoParaUsuario.SemNotificacao:
                        SRetf = " executada com sucesso.";
                        break;
                    case EnumEstadoNotificacaoParaUsuario.Erro:
                        SRetf = " executada sem sucesso.";
                        break;
                    case EnumEstadoNotificacaoParaUsuario.Sem_Resposta:
                        SRetf = " executada sem resposta.";
                        break;
                }

                // The outcome text comes from the final result; any value other than Ok, Sucesso
                // or Erro gives " finalizada sem retorno.".
                switch (retornoFinal)
                {
                    case EnumEstadoResultadoFinalProcesso.Ok:
                        SRetf = " ainda não finalizada.";
                        break;
                    case EnumEstadoResultadoFinalProcesso.Sucesso:
                        SRetf = " finalizada com sucesso.";
                        break;
                    case EnumEstadoResultadoFinalProcesso.Erro:
                        SRetf = " finalizada com falha.";
                        break;
                    default:
                        SRetf = " finalizada sem retorno.";
                        break;
                }

                // The task type is read from the first abstract task of this REP in
                // Maquina.dicRepsDominio, or the fixed baixarMarcacoesOnlinePermitirFila type when
                // the list is empty. A repId missing from the dictionary throws here and ends in
                // the catch below.
                var strMensagem = $"Tarefa {(Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0 ? Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa : Constantes.TIPO_TAREFA.baixarMarcacoesOnlinePermitirFila)} {SRetf}. Motivo {mensagem}";
                SeniorLogs.getInstance().GravarLog(strMensagem, RepBaseDa.RepIdSenior);
            }
            catch(Exception ex)
            {
                // A null reference, matched by its English or Portuguese message, is logged with
                // source, stack trace and inner exception. Any other error logs only its message,
                // and nothing is rethrown.
                if(ex.Message== "Object reference not set to an instance of an object." || ex.Message== "Referência de objeto não definida para uma instância de um objeto.")
                {
                    SeniorLogs.getInstance().GravarLog("exception", "Erro ao gravar log: " + ex.Message + " - Source: " +ex.Source + " - StackTrace: "+ex.StackTrace + " - InnerExeption: "+ex.InnerException);  
                }
                else 
                {
                    SeniorLogs.getInstance().GravarLog("exception", "Erro ao gravar log: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Numbered steps of the device state machine, starting at 1.
        /// </summary>
        public enum Estados
        {
            EstadoConectar = 1,
            EstadoMontarEnvioRep = 2,
            EstadoGerarTarefas = 3,
            EstadoExecutarTarefas = 4,
            EstadoProcessoAutomatico = 5,
            EstadoNotificarAcessoSenior = 6,
            EstadoAtualizarDataHora = 7,
            EstadoAguardaReceberComandoSenior = 8,
            EstadoAtualizarEmpregados = 9,
            EstadoValidarCPF = 10,
            EstadoExecutarProcesso = 11
        }

        /// <summary>
        /// Stages of a template send, where Nenhum (0) means no send is under way.
        /// </summary>
        public enum EstadosEnvioTemplate
        {
            Nenhum = 0,
            AGUARDA_VALIDACOES = 1,
            AGUARDA_LISTA = 2,
            AGUARDA_TEMPLATES = 3,
            AGUARDA_PROXIMO_ESTADO = 4
        }

        public enum Processos
        {
            TirarSincronismo = 0,
            ColetaTemplates = 1
        }

        public enum TecBioSenior
        {
            Sagem = 1,
            Nitgem = 7,
            Cama = 8
        }

        /// <summary>
        /// True for 13 to 19 and 24 to 35, where 26 to 31 come from the range test. For example, 27
        /// gives true and 20 gives false.
        /// </summary>
        public static bool isRepPlus(int TerminalId)
        {
            return TerminalId == 13 || TerminalId == 14
               || TerminalId == 15 || TerminalId == 16
               || TerminalId == 17 || TerminalId == 18
               || TerminalId == 19 || TerminalId == 16
               || TerminalId == 25 || TerminalId == 24
               || TerminalId == 32 || TerminalId == 34
               || TerminalId == 33 || TerminalId == 35
               ||  (TerminalId > 25 && TerminalId < 32);
        }

        /// <summary>
        /// A narrower set: 24, 25 and 28 to 35. So 26 and 27 count as REP Plus but not as REP Plus
        /// 373.
        /// </summary>
        public static bool isRepPlus373(int TipoTerminalId)
        {
            return TipoTerminalId == 25 || TipoTerminalId == 24 ||
               (TipoTerminalId >= 28 && TipoTerminalId <= 35);
        }

    }
}
