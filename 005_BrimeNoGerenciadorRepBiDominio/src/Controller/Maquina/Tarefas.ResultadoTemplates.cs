/*
 * Reacts to the outcome of biometric template work on a REP (export, adjustment, user deletion),
 * keeping the REP's entry in Maquina.dicRepsDominio, the template send queue and the EnvioRep
 * record in step. Each of the three handlers runs two switches in turn. The first switch, on
 * EstadoNotificacao, cleans the queue. The second, on EstadoResultadoProcesso, refreshes,
 * finalizes or fails the task held at TarefaAbstrata[0]. Successful results go through
 * TemplateFinalizadoComSucesso, which picks closing steps by task type and resets Tentativas;
 * export failures go through TratarFalha, which counts retries and chooses the next EstadoAtual.
 */
using System;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using ENT = BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.MeldaLix;
using Constantes = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Ferramentas;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public partial class Tarefas
    {
        private void gerenciadorTemplate_OnNotificarExportacaoParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                // Reading RepEnt also proves the REP is registered: an unknown RepId throws here,
                // before any state changes, and the outer empty catch ends the handler silently.
                ENT.RepBase repBase = Maquina.dicRepsDominio[e.RepId].RepEnt;
                                
                try //Adcionado para não ficar caso ocorra erro.
                {
                    // The entity is replaced by a fresh lookup by id; its RepIdSenior tags every
                    // log line below.
                    repBase = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    // First switch: settle the template send queue according to how the device
                    // answered; the second switch then settles the task itself.
                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.EnviadoPorRepBio:
                            {
                                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                {
                                    // On a confirmed batch, only rows of users flagged
                                    // EnviadoEquipamento with an IdEnvioTemplate above zero are
                                    // deleted and the rest are unmarked; with no user list it
                                    // falls back to deleting by REP and action "I".
                                    ExcluirTemplatesEnviados(e.RepId, "I", e.ListaUsuarios);
                                    SeniorLogs.getInstance().GravarLog("1 On Notificar templates sucesso", repBase.RepIdSenior);
                                }
                                else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                                {
                                    // Failed batch: rows the device already confirmed leave the
                                    // queue, the remaining rows are unmarked, and the failure is
                                    // counted.
                                    ExcluirTemplatesConfirmados(e.RepId, repBase.RepIdSenior, sender, e);
                                    DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                    // Together with the call in the FinalizadoComFalha case of the
                                    // second switch, one failed notification raises Tentativas
                                    // twice, for example from 1 to 3.
                                    TratarFalha(e.RepId);
                                    SeniorLogs.getInstance().GravarLog("2 Falha On Notificar templates", repBase.RepIdSenior);
                                }
                                break;
                            }
                        case EnumEstadoNotificacaoParaUsuario.SemResposta:
                            {
                                // No answer from the device: the REP is released, the queue is
                                // cleaned as for a failed batch and the failure counts toward the
                                // retry limit.
                                EnvironmentHelper.LiberarRep(e.RepId);
                                ExcluirTemplatesConfirmados(e.RepId, repBase.RepIdSenior, sender, e);
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                TratarFalha(e.RepId);
                                SeniorLogs.getInstance().GravarLog("3 Sem sucesso On Notificar templates", repBase.RepIdSenior);
                                break;
                            }
                        case EnumEstadoNotificacaoParaUsuario.NenhumUsuarioBioCadastrado:
                            {
                                // No biometric users on the device: the queue is cleaned but no
                                // retry is counted.
                                ExcluirTemplatesConfirmados(e.RepId, repBase.RepIdSenior, sender, e);
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                SeniorLogs.getInstance().GravarLog("4 Nenhum estado On Notificar templates", repBase.RepIdSenior);
                                break;
                            }
                        default:
                            {
                                // Any other notification state gets the same queue cleanup without
                                // touching Tentativas.
                                ExcluirTemplatesConfirmados(e.RepId, repBase.RepIdSenior, sender, e);
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                SeniorLogs.getInstance().GravarLog("5  defalt estado On Notificar templates", repBase.RepIdSenior);
                                break;
                            }
                    }

                    // Second switch: acts on the process result whichever notification case ran
                    // above.
                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.Executando:
                            {
                                // A still-running process only refreshes the current task's
                                // DataCriacao.
                                AtualizarDataCriacao(e.RepId);

                                break;
                            }
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            {
                                SeniorLogs.getInstance().GravarLog("6  Sucesso estado On Notificar templates", repBase.RepIdSenior);
                                // Closing steps depend on the current task type; see
                                // TemplateFinalizadoComSucesso.
                                TemplateFinalizadoComSucesso(e, repBase);

                                break;
                            }
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            {
                                SeniorLogs.getInstance().GravarLog("7  Falha final estado On Notificar templates", repBase.RepIdSenior);
                                // The task is finalized before the status text is written and the
                                // retry logic runs; an empty Msg is replaced by a fixed
                                // communication-failure text.
                                FinalizarTarefa(e.RepId, "gerenciadorTemplate_OnNotificarExportacaoParaUsuario finalizadoComFalha");
                                if (e.Msg != "")
                                {
                                    AtualizarEnvioREP(e.RepId, e.Msg);
                                }
                                else
                                {
                                    AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                                }

                                TratarFalha(e.RepId);

                                // Stamps the REP entry's AguardaTemplate with the time of this
                                // failure.
                                Maquina.dicRepsDominio[e.RepId].AguardaTemplate = DateTime.Now;
                                break;
                            }
                        case EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados:
                            {
                                SeniorLogs.getInstance().GravarLog("[ExportacaoTemplates] nenhumUsuarioBioCadastrados no equipamento.", repBase.RepIdSenior);

                                // Stores modeloBIO as ModeloFim on the REP's EnvioRep record
                                // before the template list is loaded.
                                var conexao = new ENT.EnvioRep();
                                var services = new EnvioREP();
                                conexao.ModeloFim = modeloBIO;
                                conexao.Rep = e.RepId;
                                services.AtualizarEnvioREPModeloFim(conexao);
                                // TarefaAbstrata[0] is still this task: it is finalized only after
                                // CarregarListaDeTemplates has read its list.
                                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.TEMPLATES_RECUPERAR)
                                {
                                    // Only a TEMPLATES_RECUPERAR task gets its status text cleared
                                    // here.
                                    AtualizarEnvioREP(e.RepId, "");
                                }

                                CarregarListaDeTemplates(e);
                                FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");

                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside the handling releases the REP and puts it back to
                    // EstadoConectar, whatever steps had already run.
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    // The lookup comes last: when the database is down it throws too, and the
                    // outer catch swallows that after the REP is already released and reset.
                    repBase = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                }
            }
            catch (Exception)
            { 
            }
        }

        /// <summary>
        /// Counts one more failed attempt for the REP and picks its next state: Tentativas from 1
        /// to 4 keeps EstadoExecutarTarefas, and 5 or more sends it to EstadoConectar.
        /// TemplateFinalizadoComSucesso resets the counter to 0, so until a success every further
        /// failure past the fourth goes to EstadoConectar.
        /// </summary>
        private void TratarFalha(int repId)
        {
            try
            {
                var conn = new DriverRepService.Bi.Repositorio.RepBase();
                ENT.RepBase repBase = Maquina.dicRepsDominio[repId].RepEnt;
                // The lookup uses a separate repository instance and runs before the increment: if
                // it throws, the catch sets EstadoConectar without counting the attempt.
                repBase = conn.PesquisarRepPorIDRepSenior(repId);

                Maquina.dicRepsDominio[repId].Tentativas += 1;
                // Example: starting from 0, the first four failures keep EstadoExecutarTarefas;
                // the fifth makes Tentativas 5, which is greater than 4.
                if (Maquina.dicRepsDominio[repId].Tentativas > 4)
                {
                    SeniorLogs.getInstance().GravarLog("[TratarFalha] Mais de 3 tentativas. Voltando para EstadoConectar.", repBase.RepIdSenior);
                    Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("[TratarFalha] Tentativa " + Maquina.dicRepsDominio[repId].Tentativas + ". Mantendo EstadoExecutarTarefas.", repBase.RepIdSenior);
                    Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                }
               
            }
            catch (Exception)
            {
                Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }

        /// <summary>
        /// Closes a template task that ended successfully: resets the retry counter, then uses the
        /// task type at TarefaAbstrata[0] to decide which records to update. An empty task list
        /// means the task was already closed, so it only logs. Any exception releases the REP,
        /// finalizes the task with the error text, writes e.Msg as status and returns the REP to
        /// EstadoConectar.
        /// </summary>
        private void TemplateFinalizadoComSucesso(NotificarParaUsuarioEventArgs e, ENT.RepBase entRep)
        {
            try
            {
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                {
                    // A success clears the failure count used by TratarFalha.
                    Maquina.dicRepsDominio[e.RepId].Tentativas = 0;

                    if (Maquina.dicRepsDominio.ContainsKey(e.RepId) && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                    {
                        var tipoTarefa = Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa;
                        switch (tipoTarefa)
                        {
                            case Constantes.TIPO_TAREFA.TEMPLATES_RECUPERAR:
                                {
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                    {
                                        // Recovery: the task is finalized, ModeloFim is set to
                                        // modeloBIO, and only then does CarregarListaDeTemplates
                                        // read the event; the no-users paths in the handlers load
                                        // the list first and finalize afterwards.
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_RECUPERAR ");
                                        var conexao = new ENT.EnvioRep();
                                        var services = new EnvioREP();
                                        conexao.ModeloFim = modeloBIO;
                                        conexao.Rep = e.RepId;
                                        services.AtualizarEnvioREPModeloFim(conexao);
                                        CarregarListaDeTemplates(e);
                                    }
                                    else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados ||
                                        e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                                    {
                                        FinalizarTarefa(e.RepId, e.EstadoResultadoProcesso.ToString());
                                        var conexao = new ENT.EnvioRep();
                                        var services = new EnvioREP();
                                        conexao.ModeloFim = modeloBIO;
                                        conexao.Rep = e.RepId;
                                        services.AtualizarEnvioREPModeloFim(conexao);
                                    }
                                    break;
                                }
                            case Constantes.TIPO_TAREFA.TEMPLATES_EXCLUSAO:
                                {
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso ||
                                        e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.Cancelado)
                                    {
                                        // Deletion task: finalized and its status text cleared.
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_EXCLUSAO");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;
                                }
                            case Constantes.TIPO_TAREFA.TEMPLATES_IMPORTAR:
                                {
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                    {
                                        // Import task: finalized only; the status text is left as
                                        // it is.
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_IMPORTAR -> finalizadoComSucesso");
                                    }
                                    break;
                                }
                            case Constantes.TIPO_TAREFA.TEMPLATES_EXPORTAR:
                                {
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                    {
                                        // Export task: finalized and its status text cleared.
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_EXPORTAR -> finalizadoComSucesso");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;
                                }
                            case Constantes.TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA:
                                {
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso SOLICITAR_MODELO_BIOMETRIA -> finalizadoComSucesso");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;
                                }
                            default:
                                {
                                    // Any other task type is closed the same way as an export.
                                    FinalizarTarefa(e.RepId, "Default -> finalizadoComSucesso");
                                    AtualizarEnvioREP(e.RepId, "");
                                    break;
                                }
                        }
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("Tarefa de template já foi finalizada", entRep.RepIdSenior);
                    }
                }
                else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados ||
                         e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                {
                    SeniorLogs.getInstance().GravarLog("[TemplateFinalizadoComSucesso] nenhumUsuarioBioCadastrados. Finalizando e liberando o REP.", entRep.RepIdSenior);
                    FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso nenhumUsuarioBioCadastrados");
                    AtualizarEnvioREP(e.RepId, "");
                    EnvironmentHelper.LiberarRep(e.RepId);
                }
            }
            catch (Exception ex)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                FinalizarTarefa(e.RepId, "nenhumUsuarioBioCadastrados erro: -> " + ex.Message);
                AtualizarEnvioREP(e.RepId, e.Msg);
                Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }

        /// <summary>
        /// Handles adjustment notifications with the same two-switch shape as the export handler,
        /// but lighter: a confirmed batch deletes by REP and action only, failures unmark the queue
        /// without removing confirmed rows, and no retry is counted. Any exception, including a
        /// failed REP lookup, is swallowed by the outer empty catch.
        /// </summary>
        private void TemplateInnerRep_OnAjusteBio(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                var repBase = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                // The execution log is written first; only the REP-tagged log line after it has
                // its own catch.
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                try //Adcionado para não ficar caso ocorra erro.
                {
                    SeniorLogs.getInstance().GravarLog("Notificacao " + e.EstadoNotificacao + " Resultado " + e.EstadoResultadoProcesso, repBase.RepIdSenior);
                }
                catch (Exception ex)
                {
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                }

                switch (e.EstadoNotificacao)
                {
                    case EnumEstadoNotificacaoParaUsuario.EnviadoPorRepBio:
                        {
                            // Success deletes queued rows by REP and action "I" without unmarking;
                            // failure only unmarks, so confirmed rows stay queued.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                                ExcluirTemplatesEnviados(e.RepId, "I");
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);

                            break;
                        }
                    case EnumEstadoNotificacaoParaUsuario.SemResposta:
                        {
                            // No answer: release the REP and unmark its queued templates.
                            EnvironmentHelper.LiberarRep(e.RepId);
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            break;
                        }
                    case EnumEstadoNotificacaoParaUsuario.NenhumUsuarioBioCadastrado:
                        {
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            break;
                        }
                    default:
                        {
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            break;
                        }
                }

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.Executando:
                        {
                            AtualizarDataCriacao(e.RepId);
                            break;
                        }
                    case EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        {
                            TemplateFinalizadoComSucesso(e, repBase);
                            break;
                        }
                    case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        {
                            FinalizarTarefa(e.RepId, "TemplateInnerRep_OnAjusteBio finalizadoComFalha");
                            // Unlike the export handler, a failure here neither calls TratarFalha
                            // nor changes EstadoAtual.
                            if (e.Msg != "")
                                AtualizarEnvioREP(e.RepId, e.Msg);
                            else
                                AtualizarEnvioREP(e.RepId, "Falha de comunicação");

                            break;
                        }
                    case EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados:
                        {
                            // Same no-users sequence as in the export handler: set ModeloFim,
                            // clear the status for TEMPLATES_RECUPERAR, load the template list,
                            // then finalize.
                            var conexao = new ENT.EnvioRep();
                            var services = new EnvioREP();
                            conexao.ModeloFim = modeloBIO;
                            conexao.Rep = e.RepId;
                            services.AtualizarEnvioREPModeloFim(conexao);

                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.TEMPLATES_RECUPERAR)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }

                            CarregarListaDeTemplates(e);
                            FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                            break;
                        }
                    default:
                        {
                            // Any other result, such as Cancelado, finalizes the task with the
                            // result's name as the reason.
                            string msg = e.EstadoResultadoProcesso.ToString();
                            SeniorLogs.getInstance().GravarLog("MENSAGEM - gerenciadorTemplate_OnNotificarParaUsuario: " + msg, e.RepId);
                            FinalizarTarefa(e.RepId, msg);
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles user-deletion notifications with the same branches as
        /// TemplateInnerRep_OnAjusteBio, but without an outer try: a failing lookup or any later
        /// exception reaches whoever raised the event. Its result switch has no default, so results
        /// other than the four listed leave the task open.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarExcluirUsuarios(object sender, NotificarParaUsuarioEventArgs e)
        {
            var repBase = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
            MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
            try //Adcionado para não ficar caso ocorra erro.
            {
                SeniorLogs.getInstance().GravarLog("Notificacao " + e.EstadoNotificacao + " Resultado " + e.EstadoResultadoProcesso, repBase.RepIdSenior);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }

            // Queue cleanup mirrors TemplateInnerRep_OnAjusteBio case for case.
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.EnviadoPorRepBio:
                    {
                        if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso)
                            ExcluirTemplatesEnviados(e.RepId, "I");
                        else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);

                        break;
                    }
                case EnumEstadoNotificacaoParaUsuario.SemResposta:
                    {
                        EnvironmentHelper.LiberarRep(e.RepId);
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;
                    }
                case EnumEstadoNotificacaoParaUsuario.NenhumUsuarioBioCadastrado:
                    {
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;
                    }
                default:
                    {
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;
                    }
            }

            switch (e.EstadoResultadoProcesso)
            {
                case EnumEstadoResultadoFinalProcesso.Executando:
                    {
                        AtualizarDataCriacao(e.RepId);
                        break;
                    }
                case EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                    {
                        TemplateFinalizadoComSucesso(e, repBase);
                        break;
                    }
                case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                    {
                        // Failure finalizes the task and writes the message, or a fixed text when
                        // it is empty; no retry is counted.
                        FinalizarTarefa(e.RepId, "gerenciadorTemplate_OnNotificarExcluirUsuarios finalizadoComFalha");
                        if (e.Msg != "")
                            AtualizarEnvioREP(e.RepId, e.Msg);
                        else
                            AtualizarEnvioREP(e.RepId, "Falha de comunicação");

                        break;
                    }
                case EnumEstadoResultadoFinalProcesso.nenhumUsuarioBioCadastrados:
                    {
                        // No users on the device: ModeloFim and the template list are handled as
                        // in the other handlers before the task is finalized.
                        var conexao = new ENT.EnvioRep();
                        var services = new EnvioREP();
                        conexao.ModeloFim = modeloBIO;
                        conexao.Rep = e.RepId;
                        services.AtualizarEnvioREPModeloFim(conexao);

                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.TEMPLATES_RECUPERAR)
                        {
                            AtualizarEnvioREP(e.RepId, "");
                        }

                        CarregarListaDeTemplates(e);
                        FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                        break;
                    }
            }
        }

        /// <summary>
        /// Stamps the current task's DataCriacao with the time of the latest progress notification.
        /// An empty task list is skipped; an unknown repId throws from the dictionary.
        /// </summary>
        private void AtualizarDataCriacao(int repId)
        {
            if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
            {
                Maquina.dicRepsDominio[repId].TarefaAbstrata[0].DataCriacao = DateTime.Now;
            }
        }

        /// <summary>
        /// Queue deletion by REP and action alone: unlike the per-user overloads no ID is set on
        /// the EnvioRep, and nothing is unmarked afterwards.
        /// </summary>
        private void ExcluirTemplatesEnviados(int RepId, String Acao)
        {
            var conexao = new ENT.EnvioRep();
            var services = new EnvioREP();
            conexao.AcaoTemplate = Acao;
            conexao.Rep = RepId;
            services.ExcluirTemplatesEnviadosSenior(conexao);
        }

        /// <summary>
        /// Removes from the queue the templates the device had already confirmed in a batch that
        /// then failed; callers unmark the remaining rows afterwards. The user list comes from the
        /// event, else from the sender when it is a TarefasBioAbstract; with neither it does
        /// nothing. Errors are logged and swallowed, so the caller's cleanup still runs.
        /// </summary>
        private void ExcluirTemplatesConfirmados(int repId, int repIdSenior, object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                // Prioridade: e.ListaUsuarios (passado pelos consumidores ao receber
                // erro do REP), senão cai para ListaUsuariosBioNoDb da tarefa.
                SortableBindingList<UsuarioBio> listaUsuarioBio = e.ListaUsuarios;
                if (listaUsuarioBio == null)
                {
                    TarefasBioAbstract tarefaAbs = sender as TarefasBioAbstract;
                    if (tarefaAbs != null)
                    {
                        listaUsuarioBio = tarefaAbs.ListaUsuariosBioNoDb;
                    }
                }

                if (listaUsuarioBio == null)
                {
                    return;
                }

                var service = new EnvioREP();
                int idsRemovidos = 0;
                // Example: five users, two with EnviadoEquipamento set and IdEnvioTemplate 10 and
                // 11: two rows are deleted by ID, idsRemovidos ends at 2, and the other three stay
                // queued for DesmarcarTemplatesEnvioRepProcessado.
                foreach (var usuarioBio in listaUsuarioBio)
                {
                    if (usuarioBio.EnviadoEquipamento && usuarioBio.IdEnvioTemplate > 0)
                    {
                        var enviosRep = new ENT.EnvioRep();
                        enviosRep.AcaoTemplate = "I";
                        enviosRep.Rep = repId;
                        enviosRep.Enviado = true;
                        enviosRep.ID = usuarioBio.IdEnvioTemplate;
                        service.ExcluirTemplatesEnviadosIDSenior(enviosRep);
                        // Clearing the flag on the list object keeps a later pass over the same
                        // list from deleting these rows again; an exception partway through keeps
                        // the deletions already made.
                        usuarioBio.EnviadoEquipamento = false;
                        idsRemovidos++;
                    }
                }

                if (idsRemovidos > 0)
                {
                    SeniorLogs.getInstance().GravarLog("[ExportacaoTemplates] Falha no lote: " + idsRemovidos + " template(s) ja confirmado(s) pelo equipamento removido(s) da fila. Os demais voltam para pendente.", repIdSenior);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "ExcluirTemplatesConfirmados REP " + repId + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Success path of the export handler: deletes by ID the row of each user the device
        /// confirmed, using the given action, then unmarks whatever is left for the REP. Unlike
        /// ExcluirTemplatesConfirmados it leaves EnviadoEquipamento set. A null list falls back to
        /// the REP-and-action deletion, which skips the unmarking step.
        /// </summary>
        private void ExcluirTemplatesEnviados(int RepId, String Acao, SortableBindingList<UsuarioBio> usuariosBio)
        {
            if (usuariosBio == null)
            {
                ExcluirTemplatesEnviados(RepId, Acao);
                return;
            }

            var service = new EnvioREP();
            foreach (var usuarioBio in usuariosBio)
            {
                if (usuarioBio.EnviadoEquipamento && usuarioBio.IdEnvioTemplate > 0)
                {
                    var enviosRep = new ENT.EnvioRep();
                    enviosRep.AcaoTemplate = Acao;
                    enviosRep.Rep = RepId;
                    enviosRep.Enviado = true;
                    enviosRep.ID = usuarioBio.IdEnvioTemplate;
                    service.ExcluirTemplatesEnviadosIDSenior(enviosRep);
                }
            }

            // Rows of users not confirmed by the device were not deleted above and are unmarked
            // here.
            DesmarcarTemplatesEnvioRepProcessado(RepId);
        }
    }
}
