/*
 * Handles completion notifications from the per-REP task managers and builds new tasks for each
 * REP's queue. The queue is the `TarefaAbstrata` list of the `RepUtilizado` entry held in
 * `Maquina.dicRepsDominio`. Queued tasks include AFD collection, initial NSR collection, template
 * insert or delete, printer paper status and employee update. Every `Preparar` path appends the
 * manager first and only then sets `TipoTarefa` or `StatusProcesso` on the list's last element, so
 * that order must be kept. The notification handlers close tasks through `FinalizarTarefa`, free
 * the REP through `EnvironmentHelper.LiberarRep` and store failure text through
 * `AtualizarEnvioREP`. Printer results are written to the database and compared with the previous
 * record to pick which paper notification to send.
 */
using System;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.IxvaTix;
using System.Collections.Generic;
using BrimeNo.MeldaLix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public partial class Tarefas
    {
        private int modeloBIO = 255;
        EnvioREP envioBase = new EnvioREP();
        EnvioRep envioRep = new EnvioRep();
        /// <summary>
        /// Used by the card-format handler to reload the REP record by id after an exception.
        /// </summary>
        RepBase repPesquisa = new RepBase();        
        
        #region SolicitarRelogio
        /// <summary>
        /// evento que recebe a chamada do PrepararRepBiometrico
        /// </summary>
        private void SolicitarRelogio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // The outer catch covers every failure, including a `KeyNotFoundException` from the
            // dictionary lookup when `RepId` is not registered; it logs, then frees the REP and
            // closes the task.
            try
            {
                Entidade.RepBase repSenior = Maquina.dicRepsDominio[e.RepId].RepEnt;
                switch (e.EstadoResultadoProcesso)
                {
                    // The result is processed with `FinalizadoComSucesso` first, and only then is
                    // the task closed with a reason text.
                    case EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repSenior, false);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;
                    case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                        // On failure the task is closed before the error text is stored; the REP
                        // is freed here only if one of these calls throws.
                        try
                        {
                            FinalizarTarefa(e.RepId, "SolicitarRelogio finalizadoComFalha");
                            // An empty message is replaced by "Falha de comunicação"; a null `Msg`
                            // is not equal to "" and so is passed through unchanged.
                            if (e.Msg != "")
                            {
                                this.AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }
                        }
                        catch (Exception ex)
                        {
                            // If closing or updating throws, the REP is freed and closing is tried
                            // again with the exception text as the reason.
                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, "SolicitarRelogio -> erro: " + ex.Message);
                        }
                        break;
                    // Any other result state is ignored by this handler.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "SolicitarRelogio REP " + e.RepId + ": " + ex.Message);
                // Recovery runs in its own try so that a second failure is only logged and never
                // leaves the event handler.
                try
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    FinalizarTarefa(e.RepId, "SolicitarRelogio -> erro: " + ex.Message);
                }
                catch (Exception exFinalizar)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "SolicitarRelogio REP " + e.RepId + ": " + exFinalizar.Message);
                }
            }
        }
        #endregion

        /// <summary>
        /// evento que recebe a chamada do PrepararFormatoCartaoRep
        /// </summary>
        private void configGeraisFormatoCartao_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // An exception from the lookup on the next line, or from the inner catch, ends the
            // handler with no log entry.
            try
            {
                Entidade.RepBase repSenior = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    // Every notification is logged first, whatever its state.
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    // The two switches are independent. One event can match both, e.g.
                    // `MensagemErro` together with `FinalizadoComFalha` frees the REP and calls
                    // `AtualizarEnvioREP` twice.
                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.MensagemErro:
                            EnvironmentHelper.LiberarRep(e.RepId);
                            if (e.Msg != "")
                            {
                                this.AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                this.AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }
                            break;
                        case EnumEstadoNotificacaoParaUsuario.QuestionarUsuario:
                            break;
                        case EnumEstadoNotificacaoParaUsuario.ConfirmarComUsuario:
                            break;
                        case EnumEstadoNotificacaoParaUsuario.MensagemUsuario:
                            break;
                        default:
                            break;
                    }
                    switch (e.EstadoResultadoProcesso)
                    {
                        // Each progress notification refreshes the task's creation date.
                        case EnumEstadoResultadoFinalProcesso.AguardandoResultado:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComSucesso:
                            // The `Count > 0` check keeps the index in range on an empty queue.
                            // Success only closes a task when the queue head is the card-format
                            // manager, so a stray success never closes an unrelated task;
                            // otherwise it is just logged.
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0 && Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigFormatoCartaoREPRepPlus)
                            {
                                FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repSenior, false);
                                FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            }
                            else
                            {
                                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[configGeraisFormatoCartao] Sucesso recebido, mas a tarefa no topo da fila nao e de formato de cartao. Nada finalizado.", repSenior.RepIdSenior);
                            }
                            break;
                        // Unlike the error-message branch above, `e.Msg` is stored as received
                        // with no fallback text.
                        case EnumEstadoResultadoFinalProcesso.FinalizadoComFalha:
                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, " ConfigGeraisFormatoCartao finalizadoComFalha");
                            this.AtualizarEnvioREP(e.RepId, e.Msg);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The REP is freed and the error logged, but the task is not closed in this
                    // path.
                    EnvironmentHelper.LiberarRep(e.RepId);
                    repSenior = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                }
            }
            catch (Exception ex)
            {

            }

        }

        #region Coletar Registros AFD
        /// <summary>
        /// inicializa a Coleta de registros, quando a rotina verificar que é a hora de buscar informações do REP 
        /// Deve ser chamado pela Maquina na mudança de estado
        /// </summary>
        /// <param name="repDominio"></param>
        public void ColetarRegistrosAFD(RepUtilizado repDominio)
        {
            // Exceptions are logged and not rethrown, so the caller sees no failure.
            try
            {
                // Locking on the `Type` object serializes every caller in the process that locks
                // on the same type. Two calls therefore cannot both pass the existence check below
                // and queue duplicate collections.
                lock(typeof(GerenciadorRep.Bi.Entidade.ResultadoColetaAuto))
                {
                    Entidade.RepBase repInfoNsr = repDominio.RepEnt;

                    // Collection starts only when the REP is online and `NsrInicial` <=
                    // `UltimoNSR`. E.g. 100 <= 250 starts it, while 300 vs 250 is left to
                    // `VerificarColetaNSRInicial` and only logged here.
                    if (repInfoNsr.NsrInicial <= repInfoNsr.UltimoNSR && repInfoNsr.Online == Convert.ToByte(TipoEventoSenior.Online))
                    {
                        bool ExisteTarefaColeta;
                        // Either collection type blocks a new one, so an AFD collection is not
                        // queued while an NSR collection for the same REP is waiting.
                        ExisteTarefaColeta = ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETAR_REG_AFD) || 
                                                ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETAR_NSR_SENIOR);
                        if (!ExisteTarefaColeta)
                        {
                            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                            {
                                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetarRegistrosAFD] Criando coleta RepPlus. NsrInicial=" + repInfoNsr.NsrInicial + " UltimoNSR=" + repInfoNsr.UltimoNSR, repDominio.RepIdSenior);
                                PrepararColetarAFDRepPlus(repDominio, false);
                            }
                            else
                            {
                                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetarRegistrosAFD] Criando coleta Inner Rep. NsrInicial=" + repInfoNsr.NsrInicial + " UltimoNSR=" + repInfoNsr.UltimoNSR, repDominio.RepIdSenior);
                                PrepararColetarAFDRep(repDominio, false);
                            }
                            // Relies on the `Preparar` call above having just appended its task to
                            // the end of the list, which is then marked `PENDENTE`.
                            Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata[Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count - 1].StatusProcesso = STATUS_PROCESSO_TAREFA.PENDENTE;
                        }
                        else
                        {
                            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetarRegistrosAFD] Ja existe tarefa de coleta na fila. Nova coleta ignorada.", repDominio.RepIdSenior);
                        }
                    }
                    else
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[ColetarRegistrosAFD] Coleta NAO iniciada. NsrInicial=" + repInfoNsr.NsrInicial + " UltimoNSR=" + repInfoNsr.UltimoNSR + " Online=" + repInfoNsr.Online, repDominio.RepIdSenior);
                    }
                }
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "ColetarRegistrosAFD REP " + repDominio.RepId + ": " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// verifica o modelo do REP e prepara o template que será enviado para ele.
        /// </summary>
        /// <param name="repDominio"></param>
        private void RegraEnvioTemplateOrdemRep(RepUtilizado repDominio)
        {
            // "I" is the default, so an empty pending list leads to the export branch with an
            // empty batch.
            string primeiroAcaoUsuario = "I";            

            // A local repository instance is used here, not the class fields.
            EnvioREP repositorioEnvioREP = new EnvioREP();
            SortableBindingList<UsuarioBio> listaAcaoUsuarios = new SortableBindingList<UsuarioBio>();
            SortableBindingList<UsuarioBio> ListaUsuariosBio = new SortableBindingList<UsuarioBio>();

            ListaUsuariosBio = repositorioEnvioREP.PesquisarEnvioTemplatesREPPorRepSenior(repDominio.RepId, repDominio.TipoTerminalId);
            for (int i = 0; i < ListaUsuariosBio.Count; i++)
            {
                if (i == 0)
                {
                    primeiroAcaoUsuario = ListaUsuariosBio[i].Acao;
                }
                if (primeiroAcaoUsuario.Equals(ListaUsuariosBio[i].Acao))
                {
                    listaAcaoUsuarios.Add(ListaUsuariosBio[i]);
                }
                else
                {
                    break;
                }
            }

            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[RegraEnvioTemplateOrdemRep] Acao='" + primeiroAcaoUsuario + "' | Itens no lote: " + listaAcaoUsuarios.Count + " de " + ListaUsuariosBio.Count + " pendentes.", repDominio.RepIdSenior);

            // The comparisons are exact and case-sensitive: "I" exports, "E" deletes, and any
            // other value is logged with no task queued.
            if (primeiroAcaoUsuario == "I")
            {
                PrepararExportarTemplatesNoRep(repDominio, repDominio.RepId, repDominio.Desc, listaAcaoUsuarios);
            }
            else if (primeiroAcaoUsuario == "E")
            {
                PrepararExcluirTemplatesNoRep(repDominio, listaAcaoUsuarios);
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[RegraEnvioTemplateOrdemRep] Acao '" + primeiroAcaoUsuario + "' desconhecida. Nenhuma tarefa criada.", repDominio.RepIdSenior);
            }
        }

        /// <summary>
        /// prepara a tarefa que exclui os templates dos usuarios no REP
        /// </summary>
        /// <param name="repDominio"></param>
        /// <param name="ListaUsuariosBio"></param>
        private void PrepararExcluirTemplatesNoRep(RepBase repDominio, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            // With an empty list no task is queued; the pending send is reset through
            // `AtualizarEnvioREPIniciado` with an empty string.
            if (ListaUsuariosBio.Count > 0)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararExcluirTemplatesNoRep] Excluindo " + ListaUsuariosBio.Count + " template(s). ModeloFim=" + repDominio.ModeloFim, repDominio.RepId);
                // The manager is configured with handlers, lists and the deletion message, then
                // the templates are marked processed. This marking happens while the task is only
                // being queued, before the device reports anything.
                GerenciadorTemplatesBio gerenciadorTemplate = new GerenciadorTemplatesBio(repDominio);
                gerenciadorTemplate.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplate_OnNotificarExcluirUsuarios);
                gerenciadorTemplate.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
                gerenciadorTemplate.ListaUsuariosBio = ListaUsuariosBio;
                gerenciadorTemplate.ListaUsuariosBioNoDb = ListaUsuariosBio;
                gerenciadorTemplate.CarregarMsgSolicitExclusaoUsuarioBio();
                MarcarTemplatesEnvioRepProcessado(repDominio.RepId, ListaUsuariosBio);

                // `ModeloFim` 1 or 4 sets `PlacaFim1_4K` to false; every other value, including 0,
                // sets it to true.
                if (repDominio.ModeloFim == 1 ||
                    repDominio.ModeloFim == 4)
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararExcluirTemplatesNoRep] Placa light (ModeloFim 1/4).", repDominio.RepId);
                    gerenciadorTemplate.PlacaFim1_4K = false;
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararExcluirTemplatesNoRep] Placa nao-light (1_4K).", repDominio.RepId);
                    gerenciadorTemplate.PlacaFim1_4K = true;
                }
                gerenciadorTemplate.DataCriacao = DateTime.Now;

                // The task is appended before its type is set on the last element; no
                // `StatusProcesso` is assigned in this method.
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Add(gerenciadorTemplate);
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata[Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.DELETA_USUARIO_BIO;
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararExcluirTemplatesNoRep] Nenhum template para excluir. Limpando envio pendente.", repDominio.RepId);
                AtualizarEnvioREPIniciado(repDominio.RepId, string.Empty);
            }
        }


        /// <summary>
        /// verifica se precisa inicializar a coleta de NSR inicial.
        /// </summary>
        /// <param name="repDominio"></param>
        public bool VerificarColetaNSRInicial(RepUtilizado repDominio)
        {
            // Returns true only when an NSR collection task was queued. It returns false when the
            // REP is offline, when `NsrInicial` <= `UltimoNSR`, or when a collection is already
            // waiting.
            bool ret = false;
            if (repDominio.RepEnt.NsrInicial > repDominio.RepEnt.UltimoNSR
                && repDominio.RepEnt.Online == Convert.ToByte(TipoEventoSenior.Online))
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[VerificarColetaNSRInicial] NSR inicial pendente. NsrInicial=" + repDominio.RepEnt.NsrInicial + " UltimoNSR=" + repDominio.RepEnt.UltimoNSR, repDominio.RepIdSenior);
                // E.g. online, `NsrInicial`=300, `UltimoNSR`=250 and no collection queued: the NSR
                // 300 request is prepared and the method returns true.
                if (!ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETAR_REG_AFD) &&
                    !ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETAR_NSR_SENIOR))
                {
                    // The terminal type is read here from `RepEnt.TerminalId`, whereas
                    // `ColetarRegistrosAFD` uses `repDominio.TipoTerminalId`.
                    if (MaquinaUtils.isRepPlus(repDominio.RepEnt.TerminalId))
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[VerificarColetaNSRInicial] Preparando coleta NSR RepPlus.", repDominio.RepIdSenior);
                        PrepararColetarNSRRepPlus(repDominio, repDominio.RepEnt.NsrInicial);
                    }
                    else
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[VerificarColetaNSRInicial] Preparando coleta NSR Inner Rep.", repDominio.RepIdSenior);
                        PrepararColetarNSRRep(repDominio, repDominio.RepEnt.NsrInicial);
                    }
                    ret = true;
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[VerificarColetaNSRInicial] Ja existe coleta automatica na fila. NSR inicial adiado.", repDominio.RepIdSenior);
                }
            }
            return ret;
        }

        /// <summary>
        /// prepara a tarefa que solicita o NSR inicial ao RepPlus.
        /// </summary>
        /// <param name="repDominio"></param>
        /// <param name="nsrColetar"></param>
        private void PrepararColetarNSRRepPlus(RepUtilizado repDominio, int nsrColetar)
        {
            BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararColetarNSRRepPlus] Solicitando NSR " + nsrColetar + " no RepPlus. VersaoFW=" + repDominio.VersaoFW, repDominio.RepIdSenior);
            // Handlers are subscribed and the NSR request is set before the manager joins the
            // queue.
            GerenciadorColetaRepPlusNSRSenior rep = GerenciadorColetaRepPlusNSRSenior.getInstance(repDominio);
            rep.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaNSR_OnNotificarParaUsuario);
            rep.OnNotificarColetaParaDriverSenior += new EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs>(gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior);
            rep.SolicitaRegistroDoNsr(nsrColetar);
            rep.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(rep);
            // Set after `Add` on the same object reference, so the queued task still gets it. E.g.
            // `VersaoFW` 4 gives false and 5 gives true.
            rep.EquipamentoV5 = repDominio.VersaoFW >= 5;
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETAR_NSR_SENIOR;
        }        
        #region VerificarStatusPapel

        /// <summary>
        /// Cria a tarefa de status de papel para o rep e adiciona na fila de tarefas do rep.
        /// </summary>
        public bool PrepararVerificarStatusPapel(RepUtilizado repDominio)
        {
            // If anything throws, the REP's state is set back to `EstadoConectar` and false is
            // returned.
            try
            {
                // The 373 terminal type is excluded first; of the remaining types, RepPlus gets
                // its own manager and all others take the Inner Rep path.
                if (!MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
                {
                    if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[StatusPapel] Tarefa criada para RepPlus.", repDominio.RepIdSenior);
                        GerenciadorStatusImpressorasREPRepPlus statusImpressoras = GerenciadorStatusImpressorasREPRepPlus.getInstance(repDominio);
                        statusImpressoras.OnNotificarStatusImpressora += new EventHandler<NotificarStatusImpressoraRepPlusEventArgs>(GerenciadorStatusImpressoras_OnNotificarStatusImpressora);
                        statusImpressoras.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(StatusImpressora_OnNotificarParaUsuario);
                        statusImpressoras.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(statusImpressoras);
                    }
                    else
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[StatusPapel] Tarefa criada para Inner Rep.", repDominio.RepIdSenior);
                        GerenciadorStatusImpressorasREP statusImpressoras = GerenciadorStatusImpressorasREP.getInstance(repDominio);
                        statusImpressoras.OnNotificarStatusImpressora += new EventHandler<NotificarStatusImpressoraEventArgs>(this.GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep);
                        // User notifications on the Inner Rep path go to
                        // `configGerais_OnNotificarParaUsuario`, not to a status-specific handler.
                        statusImpressoras.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGerais_OnNotificarParaUsuario);
                        statusImpressoras.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(statusImpressoras);
                    }
                    // Both paths mark the newly appended task `PENDENTE` and type it
                    // `STATUS_IMPRESSORA` before returning true.
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].StatusProcesso = STATUS_PROCESSO_TAREFA.PENDENTE;
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.STATUS_IMPRESSORA;
                    return true;
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[StatusPapel] Inner 373 nao suporta status de papel. Tarefa nao criada.", repDominio.RepIdSenior);
                    return false;
                }
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "PrepararVerificarStatusPapel REP " + repDominio.RepId + ": " + ex.Message);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                return false;
            }
        }

        #endregion
        #region barramentoPapel
        private void GerenciadorStatusImpressoras_OnNotificarStatusImpressora(object sender, NotificarStatusImpressoraRepPlusEventArgs e)
        {
            // The single result is wrapped in a list because `GravaStatusNoBD` takes a list.
            List<ResultadoStatusImpressora> mdlBioReceivedList = new List<ResultadoStatusImpressora>();
            try
            {
                mdlBioReceivedList.Add(e.Resultado);
                GravaStatusNoBD(e.Resultado.RepID, mdlBioReceivedList);
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }

        }

        private void GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep(object sender, NotificarStatusImpressoraEventArgs e)
        {
            // Same flow as the RepPlus handler, for the Inner Rep event type.
            List<ResultadoStatusImpressora> lstResult = new List<ResultadoStatusImpressora>();
            try
            {
                lstResult.Add(e.Resultado);
                GravaStatusNoBD(e.Resultado.RepID, lstResult);
            }
            catch (Exception ex)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", "GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep: " + ex.Message);
            }
        }

        /// <summary>
        /// The stored status is read before the delete so that a paper transition can be detected.
        /// An exception from this first read is not caught here and reaches the calling handler's
        /// catch.
        /// </summary>
        private void GravaStatusNoBD(int repId, List<ResultadoStatusImpressora> lstResult)
        {
            StatusPapelDAO statusDAO = new StatusPapelDAO();
            ResultadoStatusImpressora oldStatus = statusDAO.PesquisarStatusPapelById(repId);
            ResultadoStatusImpressora newStatus;
            // A failed delete is only logged; the insert is still attempted.
            try
            {
                statusDAO.ExcluirStatusPapel(repId);
            }
            catch (Exception exceptDelete)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", exceptDelete.Message);
            }

            try
            {
                statusDAO.InserirListaStatusPapel(lstResult);
                // The record is read back after the insert, so the comparison uses what the
                // database now holds.
                newStatus = statusDAO.PesquisarStatusPapelById(repId);

                // The REP is looked up by the `RepID` carried in the result; an unknown id throws
                // and is logged by the catch below.
                if (MaquinaUtils.isRepPlus(Maquina.dicRepsDominio[repId].TipoTerminalId))
                {
                    // RepPlus checks only printer 1. E.g. old `SEM_PAPEL` and new any other value
                    // sends the paper-change notification; every other combination, including
                    // newly out of paper, keeps the status notification.
                    if (oldStatus.StatusImpressoraRepPlus1 == STATUS_IMPRESSORA_REP_PLUS.SEM_PAPEL && newStatus.StatusImpressoraRepPlus1 != STATUS_IMPRESSORA_REP_PLUS.SEM_PAPEL)
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[GravaStatusNoBD] RepPlus: papel reposto (sem papel -> com papel). Notificando troca de bobina.", Maquina.dicRepsDominio[repId].RepIdSenior);
                        BrimeNo.MeldaLix.MeldaLix.getInstance().EnviarNotificacoesTrocaBobinaPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                    else
                    {
                        BrimeNo.MeldaLix.MeldaLix.getInstance().ManterNotificacaoStatusPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                }
                else
                {
                    // Inner Rep sends the paper-change notification when either printer 1 or
                    // printer 2 moved away from `SEM_PAPEL`.
                    if ((oldStatus.StatusImpressora1 == STATUS_IMPRESSORA.SEM_PAPEL && newStatus.StatusImpressora1 != STATUS_IMPRESSORA.SEM_PAPEL) || (oldStatus.StatusImpressora2 == STATUS_IMPRESSORA.SEM_PAPEL && newStatus.StatusImpressora2 != STATUS_IMPRESSORA.SEM_PAPEL))
                    {
                        BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[GravaStatusNoBD] Inner Rep: papel reposto (sem papel -> com papel). Notificando troca de bobina.", Maquina.dicRepsDominio[repId].RepIdSenior);
                        BrimeNo.MeldaLix.MeldaLix.getInstance().EnviarNotificacoesTrocaBobinaPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                    else
                    {
                        BrimeNo.MeldaLix.MeldaLix.getInstance().ManterNotificacaoStatusPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                }
            }
            catch (Exception exceptInsert)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("exception", exceptInsert.Message);
            }
        }

        #endregion barramentoPapel

        /// <summary>
        /// prepara a tarefa que atualiza os empregados no terminal
        /// </summary>
        /// <param name="repUtilizado"></param>
        public void PrepararAtualizacaoEmpregados(RepUtilizado repUtilizado)
        {
            // A task is created when the REP is online and the queue is empty, or its last task is
            // `PENDENTE` and not `ATUALIZAR_EMPREGADOS`. E.g. last task `STATUS_IMPRESSORA`
            // pending creates one, and a last task already running blocks it. Only the last task
            // is checked, so an earlier employee update does not block a new one.
            bool deveCriar =
                repUtilizado.RepEnt.Online == (Byte)TipoEventoSenior.Online &&
                (repUtilizado.TarefaAbstrata.Count == 0 ||
                 (repUtilizado.TarefaAbstrata.Count > 0 &&
                  repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].TipoTarefa != TIPO_TAREFA.ATUALIZAR_EMPREGADOS &&
                  repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].StatusProcesso == STATUS_PROCESSO_TAREFA.PENDENTE));
            if (deveCriar)
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararAtualizacaoEmpregados] Criando tarefa de atualizacao de empregados. Tarefas na fila: " + repUtilizado.TarefaAbstrata.Count, repUtilizado.RepIdSenior);
                // The 373 type goes to the RepPlus path here, although paper status excludes it.
                if (MaquinaUtils.isRepPlus(repUtilizado.TipoTerminalId) || MaquinaUtils.isRepPlus373(repUtilizado.TipoTerminalId))
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararAtualizacaoEmpregados] Caminho RepPlus.", repUtilizado.RepIdSenior);
                    GerenciadorConfigEmpregadosRepPlus configEmpregados = GerenciadorConfigEmpregadosRepPlus.getInstance(repUtilizado);
                    configEmpregados.ChamadaPeloSenior = true;
                    configEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(this.EmpregadosConfigGerais_OnNotificarParaUsuario);
                    configEmpregados.DataCriacao = DateTime.Now;
                    repUtilizado.TarefaAbstrata.Add(configEmpregados);
                }
                else
                {
                    BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararAtualizacaoEmpregados] Caminho Inner Rep.", repUtilizado.RepIdSenior);
                    // The Inner Rep path sets `ChamadaPeloDriverSenior` and subscribes a
                    // differently named handler; it assigns no `DataCriacao`.
                    GerenciadorConfigEmpregados configEmpregados = GerenciadorConfigEmpregados.getInstance(repUtilizado);
                    configEmpregados.ChamadaPeloDriverSenior = true;
                    configEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(this.EmpregadoConfigGerais_OnNotificarParaUsuario);
                    repUtilizado.TarefaAbstrata.Add(configEmpregados);
                }
                // Only the type is set on the appended task; its `StatusProcesso` is left as the
                // manager created it.
                repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.ATUALIZAR_EMPREGADOS;
            }
            else
            {
                BrimeNo.MeldaLix.SeniorLogs.getInstance().GravarLog("[PrepararAtualizacaoEmpregados] Nao criou tarefa. Online=" + repUtilizado.RepEnt.Online + " | Tarefas na fila: " + repUtilizado.TarefaAbstrata.Count, repUtilizado.RepIdSenior);
            }
        }

       
    }
}
