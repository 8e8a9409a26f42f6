/*
 * Queues template tasks for REP-plus devices and handles the notifications those tasks raise.
 * PrepararExcluirTemplatesNoRepPlus and PrepararExportarTemplatesNoRepPlus pick a template manager
 * from the REP's TecnologiaBio and subscribe handlers to its events. They then mark the EnvioREP
 * rows as processed and append the manager to repDominio.TarefaAbstrata. The manager reports back
 * through the *_OnNotificarParaUsuario handlers. Most of them log, run ValidarNotificacaoBio, then
 * branch on EstadoResultadoProcesso into FinalizarSucessoBIO, ValidarFalhaBio or
 * ValidarDefaultBio. Those paths meet in TratarGerenciamento, which reads the head task's
 * TipoTarefa, updates EnvioREP and calls FinalizarTarefa. Per-REP state is shared through
 * Maquina.dicRepsDominio, keyed by RepId.
 */
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using System;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.MeldaLix;
using Constantes = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public partial class Tarefas
    {

        /// <summary>
        /// Queues a template-deletion task for the REP. The list's EnvioREP rows are marked
        /// processed before the task exists, so a failed deletion relies on
        /// ExcluirTemplatesPlus_OnNotificarParaUsuario to undo that mark. This method has no empty
        /// check, so an empty list still queues a task, unlike the export path.
        /// </summary>
        private void PrepararExcluirTemplatesNoRepPlus(RepUtilizado repDominio, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            SeniorLogs.getInstance().GravarLog("[PrepararExcluirTemplatesNoRepPlus] Excluindo " + ListaUsuariosBio.Count + " template(s) do equipamento.", repDominio.RepIdSenior);

            // repDominio is read through its RepBase type to get TecnologiaBio for the manager
            // choice below.
            RepBase rep = repDominio;

            EnvioREP envioRepBase = new EnvioREP();
            // There is no try here, so an exception while marking rows reaches the caller before
            // any manager is chosen or queued.
            MarcarTemplatesEnvioRepProcessado(repDominio.RepId, ListaUsuariosBio);
            TarefasBioAbstract tarefaAbstrata;

            // Only the lBModeloBIOSagem value selects GerenciadorTemplatesBioRepPlusSagem. Every
            // other TecnologiaBio value, including unknown ones, falls to
            // GerenciadorTemplatesBioRepPlus.
            if (rep.TecnologiaBio == (int)MaquinaUtils.ModeloBIO.lBModeloBIOSagem)
                {
                tarefaAbstrata = GerenciadorTemplatesBioRepPlusSagem.getInstance(rep);
                }
            else
            {
                tarefaAbstrata = GerenciadorTemplatesBioRepPlus.getInstance(rep);
            }

            // Deletion results go to ExcluirTemplatesPlus_OnNotificarParaUsuario. If getInstance
            // hands back an object already used, each call adds one more subscription to it,
            // because += never replaces a handler.
            tarefaAbstrata.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ExcluirTemplatesPlus_OnNotificarParaUsuario);
            tarefaAbstrata.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(this.gerenciadorTemplate_OnNotificarModeloBIO);
            // The deletion task reads ListaUsuariosBio, whereas the export task below is given
            // ListaUsuariosBioNoDb.
            tarefaAbstrata.ListaUsuariosBio = ListaUsuariosBio;
            tarefaAbstrata.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(tarefaAbstrata);
            // The Count - 1 element is the task just added. Tagging it lTarefaExcluirTemplate
            // makes TratarGerenciamento take its delete branch once this task reaches index 0.
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.lTarefaExcluirTemplate;
        }

        /// <summary>
        /// Marks each user's EnvioREP row as processed by its IdEnvioTemplate. Entries with an id
        /// of zero or less are logged with EmpregadoId and Acao and stay unmarked. One EnvioREP
        /// object serves every row. If an update throws, the remaining users stay unmarked and the
        /// exception goes to the caller.
        /// </summary>
        private void MarcarTemplatesEnvioRepProcessado(int RepID, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {

            EnvioREP envioREP = new EnvioREP();

            foreach (UsuarioBio item in ListaUsuariosBio)
            {
                if (item.IdEnvioTemplate > 0)
                {
                    envioREP.AtualizarTemplatesEnvioREPProcessadoPorId(item.IdEnvioTemplate, RepID);
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[MarcarTemplatesEnvioRepProcessado] Item sem IdEnvioTemplate (EmpregadoId=" + item.EmpregadoId + ", Acao='" + item.Acao + "'). Linha nao marcada como enviada.",
                        RepID);
                }
            }

        }

        /// <summary>
        /// Reverts the processed mark for the whole REP, not only the rows marked by the last call,
        /// because only RepID is passed to AtualizarTemplatesEnvioREPDesfazerProcessado.
        /// </summary>
        private void DesmarcarTemplatesEnvioRepProcessado(int RepID)
        {
            EnvioREP envioREP = new EnvioREP();
            envioREP.AtualizarTemplatesEnvioREPDesfazerProcessado(RepID);
        }

        /// <summary>
        /// Queues an export task that writes the templates of all employees. With an empty list it
        /// instead resets the REP's pending template send. Any exception is logged with RepID and
        /// swallowed, so the caller cannot tell whether a task was queued.
        /// </summary>
        private void PrepararExportarTemplatesNoRepPlus(RepUtilizado repDominio, int RepID, string RepDesc, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            try
            {
                // Example: a list of 3 users queues one task holding all 3, while a list of 0
                // queues nothing and takes the cleanup branch.
                if (ListaUsuariosBio.Count > 0)
                {
                    SeniorLogs.getInstance().GravarLog("[PrepararExportarTemplatesNoRepPlus] Exportando " + ListaUsuariosBio.Count + " template(s).", repDominio.RepIdSenior);

                    RepBase rep = repDominio;
                    TarefasBioAbstract tarefaAbstrata;

                    if (rep.TecnologiaBio == (int)MaquinaUtils.ModeloBIO.lBModeloBIOSagem)
                    {
                        tarefaAbstrata = GerenciadorTemplatesBioRepPlusSagem.getInstance(rep);
                    }
                    else
                    {
                        tarefaAbstrata = GerenciadorTemplatesBioRepPlus.getInstance(rep);
                    }

                    // Export results go to gerenciadorTemplate_OnNotificarExportacaoParaUsuario,
                    // while BIO model reports share the handler used by the deletion path.
                    tarefaAbstrata.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplate_OnNotificarExportacaoParaUsuario);
                    tarefaAbstrata.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(this.gerenciadorTemplate_OnNotificarModeloBIO);
                    // Marking comes after the handlers are attached but before the task is added.
                    // If it throws, the catch logs the error and no task is queued, but the
                    // handlers stay attached and rows marked before the failure keep their mark.
                    MarcarTemplatesEnvioRepProcessado(RepID, ListaUsuariosBio);
                    tarefaAbstrata.ListaUsuariosBioNoDb = ListaUsuariosBio;
                    // TipoTarefa is written three times. The last write, on the Count - 1 element
                    // (this same task), leaves lTarefaGravarTemplatesTodosEmpregados, the value
                    // that TratarGerenciamento and ValidarNotificacaoBio test for.
                    tarefaAbstrata.TipoTarefa = Constantes.TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados;
                    tarefaAbstrata.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(tarefaAbstrata);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.lTarefaExportarTemplate;
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados;
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[PrepararExportarTemplatesNoRepPlus] Nenhum template para enviar. Limpando envio e reiniciando contador de biometria.",
                        repDominio.RepIdSenior);
                    // With nothing to send, the send is restarted with an empty message and the
                    // REP's EnvioREP template rows are deleted. AguardaTemplate is then stamped
                    // with the current time.
                    EnvioREP envioRepBase = new EnvioREP();
                    AtualizarEnvioREPIniciado(RepID, "");
                    envioRepBase.ExcluirTemplatesEnvioREP(new EnvioRep() { Rep = RepID });
                    // This line goes through the dictionary entry for RepID rather than
                    // repDominio, so RepID must resolve in dicRepsDominio. Otherwise the lookup
                    // throws and only the catch's log line records it.
                    Maquina.dicRepsDominio[RepID].AguardaTemplate = DateTime.Now;
                }            
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "PrepararExportarTemplatesNoRepPlus REP " + RepID + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Stores the BIO model that a manager reports for e.RepId on that REP's domain object.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarModeloBIO(object sender, NotificarModeloBIOEventArgs e)
        {
            try
            {
                // On failure the REP is sent back to EstadoConectar, released, and its entity
                // is reloaded. An error during that recovery is swallowed.
                Maquina.dicRepsDominio[e.RepId].AtualizarModeloBio(e.RepId, e.ModeloBIO);
            }
            catch (Exception ex)
            {
                try
                {
                    // Recovery runs in a fixed order: state reset, then release, then entity
                    // reload by e.RepId. If one step throws, the later steps and both log writes
                    // are skipped.
                    Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    EnvironmentHelper.LiberarRep(e.RepId);
                    Maquina.dicRepsDominio[e.RepId].RepEnt = this.repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);

                }
                catch (Exception ex2)
                {

                }

            }

        }

        /// <summary>
        /// Forwards a template read from the device through GerenciadorMeldaLix, then flags the
        /// employee's TemplateBio as sent. It returns early, with no log, when there is no general
        /// configuration, its Modelo is NAO_ENVIA, the REP's EstadoEnvioTemplate is 0, or no
        /// GerenciadorMeldaLix instance is available.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarTemplateRecebido(object sender, NotificarTemplateRecebidoEventArgs e)
        {
            int repIdSenior = 0;
            try
            {
                var configGerais = new ConfiguracoesGerais().PesquisarConfigGeraisSenior();
                if (configGerais == null || configGerais.Modelo == GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.NAO_ENVIA)
                { return; }

                // An unknown e.RepId throws here and ends in the catch, which logs using e.RepId
                // because repIdSenior is still 0.
                var repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;
                repIdSenior = repEnt.RepIdSenior;
                if (repEnt.EstadoEnvioTemplate == 0) { return; }

                var geradorSenior = GerenciadorMeldaLix.getInstance();
                if (geradorSenior == null) { return; }

                // Only a true return calls MarcarEnviadoSeniorPorEmpregado, keyed by EmpregadoId,
                // EmpregadorId and Tabela. A false return leaves the flag unchanged and writes
                // only a log line.
                bool enviado = geradorSenior.EnviarTemplateRecebido(repEnt, e.Pis, e.Template1, e.Template2);
                if (enviado)
                {
                    new TemplateBio().MarcarEnviadoSeniorPorEmpregado(e.EmpregadoId, e.EmpregadorId, e.Tabela);
                    SeniorLogs.getInstance().GravarLog(
                        "[TemplateRecebido] Empregado " + e.EmpregadoId + " enviado para a Senior (" + e.Tabela + ").",
                        repIdSenior);
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[TemplateRecebido] Empregado " + e.EmpregadoId + " nao enviado para a Senior. EnviadoSenior permanece 0.",
                        repIdSenior);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "[TemplateRecebido] REP " + e.RepId + " empregado " + e.EmpregadoId + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Handles notifications for a model task. It first logs through GravarLogExec, then runs
        /// ValidarNotificacaoBio, then branches on the result.
        /// </summary>
        private void ModeloBio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = null;
            try
            {
                entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                ValidarNotificacaoBio(e, entRep);
                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.FinalizadoSemSucesso:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FinalizadoSucesso:
                        // Success and failure are acted on only when more than one task is queued
                        // and the head task is a REP-plus template manager of either type.
                        // Example: with Count 2 and a GerenciadorTemplatesBioRepPlus at index 0,
                        // FinalizarSucessoBIO runs. With Count 1, nothing further happens here.
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 1)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlus
                               || Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlusSagem)
                            {
                                FinalizarSucessoBIO(e, entRep);            
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 1)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlus
                               || Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlusSagem)
                            {
                                ValidarFalhaBio(e, entRep);
                            }
                        }
                        break;
                    // Every other result, FinalizadoComSucessoSemTemplates included, goes to
                    // ValidarDefaultBio, which acts on that one value alone.
                    default: 
                        ValidarDefaultBio(e, entRep);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Recovery releases the REP, logs the error and calls TratarFalha. A failure
                // inside this recovery is swallowed.
                try
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    TratarFalha(e.RepId);
                }
                catch (Exception ex2)
                {
                }

            }

        }
              
        /// <summary>
        /// Handles import results. Plain success loads the template list through
        /// CarregarListaDeTemplates before FinalizarSucessoBIO, while
        /// FinalizadoComSucessoSemTemplates finishes without loading it.
        /// </summary>
        private void ImportarTemplates_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                // The outer try guards only this lookup, so an unknown RepId is dropped silently.
                // Errors during processing reach the inner catch, which releases the REP and calls
                // TratarFalha.
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {

                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    ValidarNotificacaoBio(e, entRep);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSemSucesso:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSucesso:
                            CarregarListaDeTemplates(e);
                            FinalizarSucessoBIO(e, entRep);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComSucessoSemTemplates:
                            FinalizarSucessoBIO(e, entRep);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            ValidarFalhaBio(e, entRep);
                            break;
                        // FinalizadoComSucessoSemTemplates has its own case above, so here
                        // ValidarDefaultBio has no effect and only CarregarListaDeTemplates does
                        // work.
                        default:
                            ValidarDefaultBio(e, entRep);
                            CarregarListaDeTemplates(e);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    TratarFalha(e.RepId);
                }
            }
            catch (Exception ex2)
            {

            }
        }

        /// <summary>
        /// Handles template-recovery results with the common mapping: FinalizadoSemSucesso
        /// refreshes DataCriacao, success goes through FinalizarSucessoBIO, failure through
        /// ValidarFalhaBio, and anything else through ValidarDefaultBio. Unlike the import handler,
        /// plain success here loads no template list.
        /// </summary>
        private void gerenciadorTemplateRecuperar_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {

                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    ValidarNotificacaoBio(e, entRep);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSemSucesso:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSucesso:
                            FinalizarSucessoBIO(e, entRep);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            ValidarFalhaBio(e, entRep);
                            break;
                        default:
                            ValidarDefaultBio(e, entRep);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    TratarFalha(e.RepId);
                }
            }
            catch (Exception ex2)
            {

            }
        }
                
        /// <summary>
        /// Handles deletion results in two passes. The first switch, on EstadoNotificacao, confirms
        /// or undoes the EnvioREP processed marks. The second, on EstadoResultadoProcesso, finishes
        /// the task. Unlike the other handlers it does not call GravarLogExec or
        /// ValidarNotificacaoBio.
        /// </summary>
        private void ExcluirTemplatesPlus_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    

                     // The entity taken from the dictionary is replaced by a fresh load, looked up
                     // with e.RepId, so the log calls below use the reloaded RepIdSenior.
                     entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);

                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.NotificarOrigemFinal:

                            // Both FinalizadoSucesso and FinalizadoSucessoSemCarregarTemplates
                            // count as a confirmed deletion and keep the processed marks.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso
                                || e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucessoSemCarregarTemplates)
                            {
                                // Exclusao confirmada: limpa os templates enviados deste ciclo.
                                SeniorLogs.getInstance().GravarLog("[ExcluirTemplatesPlus] Exclusao confirmada. Limpando templates enviados (E).", entRep.RepIdSenior);
                                ExcluirTemplatesEnviados(e.RepId, "E");
                            }
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComFalha)
                            {
                                SeniorLogs.getInstance().GravarLog("[ExcluirTemplatesPlus] Falha na exclusao. Desmarcando processados.", entRep.RepIdSenior);
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                this.TratarFalha(Convert.ToInt32(e.RepId));
                            }
                            break;
                        case EnumEstadoNotificacaoParaUsuario.NotificarOrigemSemSucesso:

                            // Releases the REP before undoing the marks, then calls TratarFalha.
                            EnvironmentHelper.LiberarRep(e.RepId);
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            this.TratarFalha(e.RepId);
                            SeniorLogs.getInstance().GravarLog("3 Sem sucesso On Notificar templates", entRep.RepIdSenior);
                            break;
                        // Here and in the default case the marks are undone too, so only
                        // NotificarOrigemFinal with a success result keeps them.
                        case EnumEstadoNotificacaoParaUsuario.NotificarOrigemSucesso:
                           DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            SeniorLogs.getInstance().GravarLog("4 Nenhum estado On Notificar templates", entRep.RepIdSenior);
                            break;                        
                        default:
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            SeniorLogs.getInstance().GravarLog("5  defalt estado On Notificar templates", entRep.RepIdSenior);
                            break;
                    }

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSemSucesso:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoSucesso:
                            TemplateFinalizadoComSucesso(e, entRep);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            SeniorLogs.getInstance().GravarLog("7  Falha final estado On Notificar templates", entRep.RepIdSenior);
                            // The task is finished before the failure is written. The message is
                            // e.Msg, or the fixed communication-failure text when e.Msg is empty.
                            // AguardaTemplate is then stamped with the current time.
                            this.FinalizarTarefa(e.RepId,"ExcluirTemplatesPlus_OnNotificarParaUsuario finalizadoComFalha");
                            if (e.Msg != "")
                            {                                
                                this.AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }
                            this.TratarFalha(e.RepId);
                            Maquina.dicRepsDominio[e.RepId].AguardaTemplate = DateTime.Now;
                            break;                        
                        default:
                            // Only FinalizadoComSucessoSemTemplates acts in this branch. It
                            // repeats ValidarDefaultBio's ModeloFim update but ends with
                            // FinalizarTarefa instead of TratarGerenciamento.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucessoSemTemplates)
                            {
                                SeniorLogs.getInstance().GravarLog("[ExcluirTemplatesPlus] Equipamento sem usuarios BIO cadastrados.", entRep.RepIdSenior);

                                EnvioRep envioRep = new EnvioRep();
                                EnvioREP envioBase = new EnvioREP();
                                

                                envioRep.ModeloFim = this.modeloBIO;
                                envioRep.Rep = e.RepId;

                                envioBase.AtualizarEnvioREPModeloFim(envioRep);

                                // This reads TarefaAbstrata[0] with no Count check. An empty queue
                                // makes the indexer throw into the catch, which releases the REP
                                // and calls TratarFalha.
                                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.lTarefaGravarTemplate)
                                {
                                    this.AtualizarEnvioREP(e.RepId, "");
                                }
                                CarregarListaDeTemplates(e);                                
                                this.FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    this.TratarFalha(e.RepId);
                }
            }
            catch (Exception ex2)
            {

            }
        }
        
        /// <summary>
        /// Clears the send message, releases the REP, then lets TratarGerenciamento finish the head
        /// task. If any of that throws, it releases again and reruns TratarGerenciamento, writes
        /// e.Msg and returns the REP to EstadoConectar. An exception inside that catch reaches the
        /// calling handler's catch.
        /// </summary>
        private void FinalizarSucessoBIO(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            try
            {
                AtualizarEnvioREP(e.RepId, "");
                EnvironmentHelper.LiberarRep(e.RepId);
                TratarGerenciamento(e, entRep);
            }
            catch (Exception ex)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                TratarGerenciamento(e, entRep);
                this.AtualizarEnvioREP(e.RepId, e.Msg);
                Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }
        
        /// <summary>
        /// Runs TratarGerenciamento first, which already calls FinalizarTarefa when a task is
        /// queued, then records the message and calls TratarFalha and a second FinalizarTarefa.
        /// Example: an empty e.Msg is stored as "Falha de comunicação".
        /// </summary>
        private void ValidarFalhaBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            TratarGerenciamento(e, entRep);
            if (e.Msg != "")
            {
                this.AtualizarEnvioREP(e.RepId, e.Msg);
            }
            else
            {
                this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
            }
            this.TratarFalha(e.RepId);
            this.FinalizarTarefa(e.RepId,"Falha de comunicação");
        }

        /// <summary>
        /// Acts only for FinalizadoComSucessoSemTemplates. Any other result returns without effect.
        /// </summary>
        private void ValidarDefaultBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoComSucessoSemTemplates)
            {                        
                SeniorLogs.getInstance().GravarLog("[ValidarDefaultBio] nenhumUsuarioBioCadastrados. Atualizando ModeloFim.", entRep.RepIdSenior);                        

                EnvioRep envioRep = new EnvioRep();
                EnvioREP envioBase = new EnvioREP();
                
                // ModeloFim takes the modeloBIO field, not a value carried by e.
                envioRep.ModeloFim = this.modeloBIO;
                envioRep.Rep = e.RepId;

                envioBase.AtualizarEnvioREPModeloFim(envioRep);

                // The empty-message update happens only when the head task is
                // lTarefaGravarTemplate. The [0] access assumes at least one queued task.
                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.lTarefaGravarTemplate)
                {
                    this.AtualizarEnvioREP(e.RepId, "");
                }
                CarregarListaDeTemplates(e);
                this.TratarGerenciamento(e, entRep);
            }                    
        }

        /// <summary>
        /// Runs before the result switches in three handlers. Only NotificarOrigemFinal and
        /// NotificarOrigemSemSucesso are acted on, and every other notification state falls through
        /// with no effect.
        /// </summary>
        private void ValidarNotificacaoBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.NotificarOrigemFinal:
                    // The sent templates are cleared with action "I" only on success when no task
                    // is queued, or when the head task is an executed
                    // lTarefaGravarTemplatesTodosEmpregados. Because || short-circuits, the Count
                    // == 0 test keeps the [0] reads from running on an empty queue.
                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso
                        && (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count == 0
                       || (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados
                       && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].StatusProcesso == Constantes.STATUS_PROCESSO_TAREFA.EXECUTADO)))
                    {
                        this.ExcluirTemplatesEnviados(Convert.ToInt32(e.RepId), "I");
                    }
                    break;
                case EnumEstadoNotificacaoParaUsuario.NotificarOrigemSemSucesso:
                    // This writes the shared envioRep field and uses the envioBase field. Each
                    // unsuccessful notification replaces that object, then deletes the received
                    // templates with action "R" for this REP and employer.
                    envioRep = new EnvioRep();
                    envioRep.AcaoTemplate = "R";
                    envioRep.Rep = e.RepId;
                    envioRep.empregadorID = entRep.EmpregadorId;
                    this.envioBase.ExcluirTemplatesRecebidosSenior(envioRep);
                    EnvironmentHelper.LiberarRep(e.RepId);
                    // Counts only notifications whose Msg is exactly "37". Starting from 0, the
                    // fifth such notification takes Tentativas to 5, which is above 4, and forces
                    // the "E" cleanup. Each later one does the same, since nothing here resets the
                    // counter.
                    if (e.Msg.Equals("37"))
                    {
                        RepUtilizado repUtilizado = Maquina.dicRepsDominio[e.RepId];
                        repUtilizado.Tentativas++;
                        if (repUtilizado.Tentativas > 4)
                        {
                            SeniorLogs.getInstance().GravarLog("[ValidarNotificacaoBio] Retorno 37 apos mais de 3 tentativas. Forcando limpeza dos templates (E).", entRep.RepIdSenior);
                            this.ExcluirTemplatesEnviados(Convert.ToInt32(e.RepId), "E");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies the result to the head task according to its TipoTarefa, then always calls
        /// FinalizarTarefa when a task exists. With an empty queue it only logs. Any exception,
        /// including one from FinalizarTarefa, becomes an EnvioREP message: e.Msg, or the fixed
        /// communication-failure text.
        /// </summary>
        private void TratarGerenciamento(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            try
            {
                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                {
                    switch (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa)
                    {
                        case Constantes.TIPO_TAREFA.lTarefaGravarTemplate:

                            // Only full success reloads the template list.
                            // FinalizadoSucessoSemCarregarTemplates records ModeloFim alone, and
                            // other results change nothing before FinalizarTarefa.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso)
                            {
                                this.AtualizarModeloPlacaFIM(e);
                                CarregarListaDeTemplates(e);
                            }
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucessoSemCarregarTemplates)
                            {
                                this.AtualizarModeloPlacaFIM(e);
                            }
                            break;
                        case Constantes.TIPO_TAREFA.lTarefaGravarTemplatesTodosEmpregados:

                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso)
                            {                               
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            
                            break;
                        case Constantes.TIPO_TAREFA.lTarefaRemoverTemplate:

                            // For removal, any non-success result deletes the REP's EnvioREP
                            // template rows instead of clearing the message.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            else
                            {
                                EnvioREP envioBase=new EnvioREP();
                                envioBase.ExcluirTemplatesEnvioREP(new EnvioRep() { Rep = Convert.ToInt32(e.RepId) });
                            }
                            break;                        
                        // TipoTarefa values with no case here, such as lTarefaExportarTemplate,
                        // skip every update and go straight to FinalizarTarefa.
                        case Constantes.TIPO_TAREFA.lTarefaExcluirTemplate:

                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FinalizadoSucesso)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            break;
                    }
                    this.FinalizarTarefa(e.RepId,"TratarGerenciamento");
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception", "Não existe tarefa em espera " + e.RepDesc + " notifacao " + e.EstadoNotificacao);
                }
            }
            catch (Exception ex)
            {
                if (e.Msg != "")
                {
                    this.AtualizarEnvioREP(e.RepId, e.Msg);
                }
                else
                {
                    this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                }
            }
        }
        /// <summary>
        /// Compares the reader type reported by the board with the TecnologiaBiometrica stored for
        /// the REP, and only writes logs. Each known TipoPlacaFim expects one stored code: 7, 8 or
        /// 1 in case order. A mismatch writes two REP log lines plus one exception line, while a
        /// match writes one confirmation line.
        /// </summary>
        private void ValidaModeloBiometrico(NotificarTipoPlacaFIMEventArgs e)
        {
            RepBase repBase = new RepBase();
            // The entity is read fresh from the repository by e.repId on every call, rather than
            // taken from dicRepsDominio.
            var retRep = repBase.PesquisarRepPorIDRepSenior(e.repId);

            switch (e.TipoPlacaFim)
            {
                case (int)MaquinaUtils.TipoPlaca.lLeitorNitgEnofaceV924:
                    if (retRep.TecnologiaBiometrica != 7)
                    {
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("         O LEITOR DO EQUIPAMENTO É LFD - NITGEN.", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LFD - NITGEN. - REP: " + retRep.RepIdSenior);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("[ValidaModeloBiometrico] Leitor NITGEN confere com o cadastro da Senior.", retRep.RepIdSenior);
                    }
                    break;
                case (int)MaquinaUtils.TipoPlaca.lLeitorCamaBioMini:
                    if (retRep.TecnologiaBiometrica != 8)
                    {
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("O LEITOR DO EQUIPAMENTO É LC - CAMA.", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LC - CAMA. - REP: " + retRep.RepIdSenior);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("[ValidaModeloBiometrico] Leitor CAMA confere com o cadastro da Senior.", retRep.RepIdSenior);
                    }
                    break;
                case (int)MaquinaUtils.TipoPlaca.lLeitorSagemVpSMDHA289R2B:
                    if (retRep.TecnologiaBiometrica != 1)
                    {
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("         O LEITOR DO EQUIPAMENTO É LM - SAGEM.", retRep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LM - SAGEM. - REP: " + retRep.RepIdSenior);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("[ValidaModeloBiometrico] Leitor SAGEM confere com o cadastro da Senior.", retRep.RepIdSenior);
                    }
                    break;
                // Unrecognised plate types log their raw TipoPlacaFim value and raise no mismatch
                // warning.
                default:
                    SeniorLogs.getInstance().GravarLog("[ValidaModeloBiometrico] TipoPlacaFim desconhecido: " + e.TipoPlacaFim, retRep.RepIdSenior);
                    break;
            }
        }

        /// <summary>
        /// Stores the modeloBIO field as the REP's ModeloFim in EnvioREP, so the stored value is
        /// whatever that field holds at call time.
        /// </summary>
        private void AtualizarModeloPlacaFIM(NotificarParaUsuarioEventArgs e)
        {
            EnvioRep envioRep = new EnvioRep();
            EnvioREP envioBase=new EnvioREP();

            // ModeloFim and Rep are assigned before the ModeloFim update is written.
            envioRep.ModeloFim = this.modeloBIO;
            envioRep.Rep = Convert.ToInt32(e.RepId);
            envioBase.AtualizarEnvioREPModeloFim(envioRep);
        }
    }
}
