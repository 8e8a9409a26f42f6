/*
 * Turns a pending send request for a REP terminal into queued task objects, then starts whichever
 * task sits at the head of that terminal's queue. PrepararTarefas loads the employer and the send
 * record, marks the record started, flags the terminal in use and dispatches on TipoRegistro. Most
 * branches go through a Definir* method, which picks the RepPlus or the non-RepPlus preparer from
 * the terminal type; the preparer appends manager objects with wired event handlers to
 * TarefaAbstrata. ExecutarTarefas works only on index 0 of that list, moving it from PARADO to
 * EXECUTANDO and calling IniciarProcesso. Results come back through handlers such as
 * configFuso_OnNotificarParaUsuario, which find the terminal again in Maquina.dicRepsDominio by
 * RepId.
 */
namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    using System;

    using BrimeNo.GerenciadorRep.Bi.Entidade;
    using BrimeNo.MeldaLix;
    using Constantes = BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
    using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
    using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
    using BrimeNo.GerenciadorRep.Ferramentas;
    using System.ServiceProcess;
    using System.Diagnostics;

    public partial class Tarefas
    {
        /// <summary>
        /// Everything runs inside one try, so a failure in a lookup or a preparer is only logged
        /// and the caller is not told. If the failure comes after the send record was marked
        /// started, that mark stays and no task is queued for it.
        /// </summary>
        public void PrepararTarefas(RepUtilizado repDominio)
        {
            try
            {
                // The employer is loaded and attached to the terminal object before any preparer
                // runs, so it is already in place when tasks are built.
                Dominio.Empregador empregadorDominio = new Dominio.Empregador();

                empregadorDominio.PesquisarEmpregadorDeUmREPSenior(repDominio.RepId);

                repDominio.Empregador = empregadorDominio;

                // The record found here supplies TipoRegistro, AcaoTemplate, RepClient and the
                // responsible CPF that drive everything below.
                EnvioRep envioRepEnt = repDominio.EnvioRep.PesquisarEnvioREPPorRepNaoIniciadoSenior(repDominio.RepId);
                // The record is marked started before the switch runs. This happens even when
                // TipoRegistro is unhandled or a preparer throws.
                envioBase.AtualizarEnvioREPIniciado(envioRepEnt);

                // isRepPlus also takes the 373 terminals (24, 25 and 28 to 35), so they too get
                // CpfResponsavel from the request, as the preparers send them down the RepPlus path.
                if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                {
                    repDominio.CpfResponsavel = envioRepEnt.Cpf_responsavel;                    
                }

                // The terminal is flagged in use as soon as preparation begins. ExecutarTarefas
                // sets the same flag again when it starts the head task.
                EnvironmentHelper.SetarRepEmUso(repDominio.RepId);

                // Log detalhado para diagnosticar o caminho seguido
                MaquinaUtils.GravarLogTipoRegistro(repDominio, envioRepEnt);
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararTarefas] Iniciando preparacao. " +
                    "TipoRegistro=" + envioRepEnt.TipoRegistro +
                    " | AcaoTemplate='" + envioRepEnt.AcaoTemplate + "'" +
                    " | TipoTerminal=" + repDominio.TipoTerminalId,
                    repDominio.RepIdSenior);

                // TipoRegistro values without a case, such as 3, reach default and queue nothing.
                // Cases 7, 8 and 12 call RepPlus preparers directly, without the terminal-type
                // check that the Definir* methods make.
                switch (envioRepEnt.TipoRegistro)
                {
                    #region 1 - Configuração Geral
                    // General configuration: the RepPlus route passes true to
                    // PrepararConfiguracoesREPREPPlus, while case 7 below passes false to the same
                    // method.
                    case 1:
                        DefinirPrepararConfiguracaoGeral(repDominio);                        
                    break;
                    #endregion
                    #region 2 - Configurar / Teste Comunicação 
                    case 2:
                            DenifirPrepararConfiguracaoAvancada(repDominio, envioRepEnt);
                    break;
                    #endregion
                    #region 4 - Manutenção Templates                    
                    case 4:
                        // Only the template case stamps Aguarda with the current time, and it does
                        // so before the template tasks are prepared.
                        repDominio.Aguarda = DateTime.Now;
                        DefinirPrepararManutencaoTemplate(repDominio,envioRepEnt);                        
                    break;
                    #endregion
                    #region 5 - Coletar AFD
                    case 5:
                        DefinirPrepararColetaAFD(repDominio);                        
                    break;
                    #endregion
                    #region 6 - Horario de Verão
                    case 6:
                        DefinirPrepararHorarioVerao(repDominio);
                    break;
                    #endregion
                    #region 7 - Configurar REP+
                    case 7:
                        PrepararConfiguracoesREPREPPlus(repDominio, false);
                    break;
                    #endregion
                    #region 8 -  Solicitar Chave REP+
                    case 8:
                        PrepararSolicitarChavePublicaREPPlus(repDominio);
                    break;
                    #endregion
                    #region 12 - Fuso Horario REP+ e REP P372/RW410
                    case 12:
                        PrepararFusoHorario(repDominio);
                    break;
                    #endregion
                    // An unknown type is only logged, but the send record has already been marked
                    // started.
                    default:
                        SeniorLogs.getInstance().GravarLog(
                            "[PrepararTarefas] TipoRegistro nao tratado: " + envioRepEnt.TipoRegistro + ". Nenhuma tarefa foi criada.",
                            repDominio.RepIdSenior);
                    break;
                }
            }
            catch (Exception ex)
            {
                // The message and stack trace go to the exception log. Nothing is rethrown, so the
                // terminal stays flagged in use from the earlier step.
                SeniorLogs.getInstance().GravarLog("exception", "Prepara Tarefa Exception: " + ex.Message + "\n\r" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Queues a time-zone task only when the firmware version is at least 5. With VersaoFW 4,
        /// for example, only the log line is written and no task is added.
        /// </summary>
        private void PrepararFusoHorario(RepUtilizado repDominio)
        {
            if ( repDominio.VersaoFW >= 5) 
            {
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararFusoHorario] VersaoFW=" + repDominio.VersaoFW + " -> criando tarefa de fuso horario.",
                    repDominio.RepIdSenior);

                // The manager comes from getInstance for this terminal, and its notification is
                // routed to configFuso_OnNotificarParaUsuario.
                GerenciadorConfigFusoHorarioREPRepPlus gerenciadorConfigFuso = GerenciadorConfigFusoHorarioREPRepPlus.getInstance(repDominio);
                gerenciadorConfigFuso.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configFuso_OnNotificarParaUsuario);
                // The task is added through Maquina.dicRepsDominio rather than through repDominio
                // itself. A RepId missing from that dictionary throws, and PrepararTarefas catches
                // and logs the exception.
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Add(gerenciadorConfigFuso);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararFusoHorario] VersaoFW=" + repDominio.VersaoFW + " (<5). Fuso horario nao suportado, tarefa nao criada.",
                    repDominio.RepIdSenior);
            }
        }

        /// <summary>
        /// The two switches are independent, so one notification can both release the terminal
        /// (first switch) and finalize the task (second switch). Neither lookup by e.RepId is
        /// guarded, so a terminal missing from dicRepsDominio throws out of this handler.
        /// </summary>
        private void configFuso_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            RepBase repEnt = Maquina.dicRepsDominio[e.RepId].RepEnt;            

            switch (e.EstadoNotificacao)
            {
                // case '0' não faz nada
                case EnumEstadoNotificacaoParaUsuario.SemSucesso:
                    // On SemSucesso the terminal is released and its templates are unmarked as
                    // processed. Other notification states do nothing in this switch.
                    EnvironmentHelper.LiberarRep(e.RepId);
                    DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                    SeniorLogs.getInstance().GravarLog("3 Sem sucesso On Notificar templates", repEnt.RepIdSenior);
                break;
            }

            switch (e.EstadoResultadoProcesso)
            {
                // Success runs FinalizadoComSucesso first and FinalizarTarefa after it.
                case EnumEstadoResultadoFinalProcesso.ComSucesso:
                    FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], repEnt, true);
                    FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                break;
                // On failure the task is finalized before the send record is updated and
                // TratarFalha runs.
                case EnumEstadoResultadoFinalProcesso.comFalha:
                    SeniorLogs.getInstance().GravarLog("7  Falha final estado On Notificar templates", repEnt.RepIdSenior);
                    FinalizarTarefa(e.RepId, "gerenciadorTemplate_OnNotificarExportacaoParaUsuario finalizadoComFalha");

                    // An empty Msg is replaced with a generic communication-failure text. A null
                    // Msg is not equal to the empty string, so it is passed through unchanged.
                    if (e.Msg != "")
                    {
                        AtualizarEnvioREP(e.RepId, e.Msg);
                    }
                    else
                    {
                        AtualizarEnvioREP(e.RepId,"Falha de comunicação");
                    }
                    TratarFalha(e.RepId);
                    // AguardaTemplate is stamped last, after the failure has been handled.
                    Maquina.dicRepsDominio[e.RepId].AguardaTemplate = DateTime.Now;
                    break;
                // default é '' e não faz nada
            }
        }

        /// <summary>
        /// Starts the task at the head of the queue. An empty list does nothing. When the head task
        /// is not PARADO, it is not restarted and is handed to the stall check instead.
        /// </summary>
        public void ExecutarTarefas(RepUtilizado repDominio)
        {
            try
            {
                string msg = "";
                if (repDominio.TarefaAbstrata.Count > 0)
                {
                    if (repDominio.TarefaAbstrata[0].StatusProcesso == Constantes.STATUS_PROCESSO_TAREFA.PARADO)
                    {
                        // The status becomes EXECUTANDO before the start call. A later call then
                        // sees the task as running and goes to the stall check instead of starting
                        // it a second time.
                        repDominio.TarefaAbstrata[0].StatusProcesso = Constantes.STATUS_PROCESSO_TAREFA.EXECUTANDO;

                        // Five task types take the template path, which needs a ProcessoTemplates
                        // value and a concrete manager type. Every other type uses the
                        // parameterless IniciarProcesso.
                        if (repDominio.TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.GERENCIAR_INSERIR_TEMPLATES
                            || repDominio.TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.GERENCIAR_EXPORTAR_TEMPLATES
                            || repDominio.TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.GERENCIAR_EXCLUIR
                            || repDominio.TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.GERENCIAR_IMPORTAR
                            || repDominio.TarefaAbstrata[0].TipoTarefa == Constantes.TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA)

                        {                                                        
                            // Nulo is only the starting value. ProcessarTarefasTemplates returns
                            // the value that is passed to IniciarProcesso.
                            ProcessoTemplates processo = ProcessoTemplates.Nulo;
                            processo = ProcessarTarefasTemplates(repDominio, processo);

                            msg = string.Format("Iniciou a tarefa {0}", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                            SeniorLogs.getInstance().GravarLog(msg, repDominio.RepIdSenior);

                            // The cast is chosen from the terminal type and TecnologiaBio == 1. A
                            // head task of another concrete type throws InvalidCastException,
                            // which the catch below only logs, and the status stays EXECUTANDO.
                            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                            {
                                if (repDominio.TecnologiaBio == 1)
                                {
                                    SeniorLogs.getInstance().GravarLog(
                                        "[ExecutarTarefas] Executando template via RepPlus/Sagem. Processamento=" + processo,
                                        repDominio.RepIdSenior);
                                    ((GerenciadorTemplatesBioRepPlusSagem)repDominio.TarefaAbstrata[0]).IniciarProcesso(processo);
                                }
                                else
                                {
                                    SeniorLogs.getInstance().GravarLog(
                                        "[ExecutarTarefas] Executando template via RepPlus. Processamento=" + processo,
                                        repDominio.RepIdSenior);
                                    ((GerenciadorTemplatesBioRepPlus)repDominio.TarefaAbstrata[0]).IniciarProcesso(processo);
                                }
                            }
                            else
                            {
                                SeniorLogs.getInstance().GravarLog(
                                    "[ExecutarTarefas] Executando template via Inner Rep. Processamento=" + processo,
                                    repDominio.RepIdSenior);
                                ((GerenciadorTemplatesBio)repDominio.TarefaAbstrata[0]).IniciarProcesso(processo);
                            }

                            // DataLogSenior is stamped only after the start call returns.
                            repDominio.TarefaAbstrata[0].DataLogSenior = DateTime.Now;
                        }
                        else
                        {                            
                            
                             // For non-template tasks the start time is stamped right after
                             // IniciarProcesso returns.
                             repDominio.TarefaAbstrata[0].IniciarProcesso();
                             repDominio.TarefaAbstrata[0].DataLogSenior = DateTime.Now;
                       
                            // The count is checked again before index 0 is read for the log, since
                            // the list can be empty by then.
                            if (repDominio.TarefaAbstrata.Count > 0)
                            {
                                msg = string.Format("Iniciou a tarefa {0}", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                                SeniorLogs.getInstance().GravarLog(msg, repDominio.RepIdSenior);
                            }
                        }

                        // The terminal is marked in use only when a task was actually started in
                        // this call.
                        EnvironmentHelper.SetarRepEmUso(repDominio.RepId);
                    }
                    else
                    {
                        // The head task is already running, so only the long-idle cancellation
                        // check applies.
                        CancelarTarefaMuitoTempoParada(repDominio);
                    }
                }
            }
            catch (Exception ex)
            {
                // The null-reference message is matched in both its English and its Portuguese
                // text, so the full detail is logged whichever UI culture the runtime uses. All
                // other exceptions log only their message.
                if (ex.Message == "Object reference not set to an instance of an object." ||
                    ex.Message == "Referência de objeto não definida para uma instância de um objeto.")
                {
                    SeniorLogs.getInstance().GravarLog("exception", 
                        "ExecutarTarefas:  " + ex.Message + " - Exception : " + ex.Message +
                       " - Source: " + ex.Source +
                       " - StackTrace: " + ex.StackTrace + " - InnerExeption: " + ex.InnerException);
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception",
                        "ExecutarTarefas:  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Sends both RepPlus checks to the RepPlus collector and every other terminal to the
        /// non-RepPlus collector. In both cases manual is false, so the task is automatic.
        /// </summary>
        private void DefinirPrepararColetaAFD(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                SeniorLogs.getInstance().GravarLog(
                    "[DefinirPrepararColetaAFD] Terminal " + repDominio.TipoTerminalId + " -> ColetaAFD RepPlus.",
                    repDominio.RepIdSenior);
                PrepararColetarAFDRepPlus(repDominio, false);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog(
                    "[DefinirPrepararColetaAFD] Terminal " + repDominio.TipoTerminalId + " -> ColetaAFD Inner Rep.",
                    repDominio.RepIdSenior);
                PrepararColetarAFDRep(repDominio, false);
            }
        }

        /// <summary>
        /// This method takes the base Dominio.RepBase rather than RepUtilizado. It wires four
        /// notifications, records the manual flag on the manager and then queues it.
        /// </summary>
        private void PrepararColetarAFDRep(Dominio.RepBase repDominio, bool manual)
        {
            GerenciadorColetaAFD gerenciadorColetaAFD = GerenciadorColetaAFD.getInstance(repDominio);
            gerenciadorColetaAFD.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            gerenciadorColetaAFD.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAFD_OnNotificarParaUsuario);
            gerenciadorColetaAFD.OnNotificarConexaoEncerrada += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarConexaoEncerrada);
            gerenciadorColetaAFD.OnNotificarBilhetesProcessadosParaUsuario += new EventHandler<NotificarTotBilhetesParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario);
            // coletaManual is set on the manager itself, and TipoTarefa is set below from the same
            // flag.
            gerenciadorColetaAFD.coletaManual = manual;

            gerenciadorColetaAFD.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorColetaAFD);

            if (manual)
            {
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararColetarAFDRep] Tarefa criada como COLETA_MANUAL.",
                    repDominio.RepIdSenior); 
                // Count - 1 addresses the manager just added, because Add has already run. The
                // same pattern is used by every preparer in this class.
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.COLETA_MANUAL;
            }
            else
            {
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararColetarAFDRep] Tarefa criada como COLETA_AUTOMATICA.",
                    repDominio.RepIdSenior); 
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.COLETA_AUTOMATICA;
            }
        }

        /// <summary>
        /// Unlike the getInstance managers, a new collector is built on each call. The NSR is
        /// requested from it before it is queued, and it is always typed as COLETA_AUTOMATICA.
        /// </summary>
        private void PrepararColetarNSRRep(RepUtilizado repDominio, int nsrColetar)
        {
            SeniorLogs.getInstance().GravarLog(
                "[PrepararColetarNSRRep] Solicitando NSR " + nsrColetar + " no Inner Rep.",
                repDominio.RepIdSenior);
            GerenciadorColetaNSRSenior gerenciadorColetaNSR = new GerenciadorColetaNSRSenior(repDominio);
            gerenciadorColetaNSR.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            gerenciadorColetaNSR.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaNSR_OnNotificarParaUsuario);
            gerenciadorColetaNSR.OnNotificarColetaParaDriverSenior += new EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs>(gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior);
            gerenciadorColetaNSR.SolicitaRegistroDoNsr(nsrColetar);
                        
            gerenciadorColetaNSR.DataCriacao = DateTime.Now;            
            repDominio.TarefaAbstrata.Add(gerenciadorColetaNSR);

            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.COLETA_AUTOMATICA;
        }
     
        /// <summary>
        /// Builds the next batch of template changes for a RepPlus terminal. The pending list is
        /// chosen from the mapped biometric technology code: 4 gives ModeloFim 1, 5 gives ModeloFim
        /// 2, and any other code gives ModeloFim 0 after validation. Only the leading run of items
        /// that share one action becomes the batch.
        /// </summary>
        private void RegraEnvioTemplateOrdemRepPlus(RepUtilizado repDominio)
        {
            // acao starts as "I", so an empty pending list still leads to the export preparer,
            // called with an empty batch.
            string acao = "I";
            EnvioREP envioREP = new EnvioREP();
            SortableBindingList<UsuarioBio> listaQueVaiFuncionar = new SortableBindingList<UsuarioBio>();
            SortableBindingList<UsuarioBio> listaTotalAcao = new SortableBindingList<UsuarioBio>();

            RepBase repEnt = repDominio.RepEnt;

            if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[repEnt.TecnologiaBiometrica] == 4)
            {
                SeniorLogs.getInstance().GravarLog("[RegraEnvioTemplateOrdemRepPlus] Tecnologia CAMA.", repDominio.RepIdSenior);
                repDominio.ModeloFim = 1;//template cama             
                listaTotalAcao = envioREP.PesquisarEnvioTemplatesCamaREPPorRepPlusSenior(repDominio.RepId);
            }
            else if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[repEnt.TecnologiaBiometrica] == 5) 
            {
                SeniorLogs.getInstance().GravarLog("[RegraEnvioTemplateOrdemRepPlus] Tecnologia SAGEM.", repDominio.RepIdSenior);
                repDominio.ModeloFim = 2;//template SAGEM
                
                //1. Olhando a acao se vai excluir ou incluir
                listaTotalAcao = envioREP.PesquisarEnvioTemplatesSagemREPPorRepPlusSenior(repDominio.RepId);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("[RegraEnvioTemplateOrdemRepPlus] Tecnologia NITGEN.", repDominio.RepIdSenior);
                repDominio.ModeloFim = 0; //template nitgen
                
                //1. Olhando a acao se vai excluir ou incluir
                listaTotalAcao = validarTemplateValido(envioREP.PesquisarEnvioTemplatesREPPorRepPlusSenior(repDominio.RepId), repDominio);
            }
            
            //2. Separa a lista que tera os mesmos tipos.            
            for (int i = 0; i < listaTotalAcao.Count; i++)
            {
                // The first item fixes the action for the whole batch.
                if (i == 0)
                {
                    acao = listaTotalAcao[i].Acao;
                }
                if (!acao.Equals(listaTotalAcao[i].Acao))
                {
                    break;
                }
                
                listaQueVaiFuncionar.Add(listaTotalAcao[i]);
            }
            SeniorLogs.getInstance().GravarLog(
                "[RegraEnvioTemplateOrdemRepPlus] Acao='" + acao + "' | " +
                "Itens no lote: " + listaQueVaiFuncionar.Count + " de " + listaTotalAcao.Count + " pendentes.",
                repDominio.RepIdSenior);

            //3. Rotina que olha se tem que exportar ou excluir
            if (acao == "I")
            {
                // Inclusions go to the export preparer together with the terminal's id and
                // description.
                PrepararExportarTemplatesNoRepPlus(repDominio, repDominio.RepId, repDominio.Desc, listaQueVaiFuncionar);
            }
            else if (acao == "E")
            {
                // Exclusions go to the exclusion preparer with only the batch.
                PrepararExcluirTemplatesNoRepPlus(repDominio, listaQueVaiFuncionar);
            }
            else
            {
                // Any other action letter, including a mismatch in case, logs and queues nothing.
                SeniorLogs.getInstance().GravarLog(
                    "[RegraEnvioTemplateOrdemRepPlus] Acao '" + acao + "' desconhecida. Nenhuma tarefa criada.",
                    repDominio.RepIdSenior);
            }
        }        
       
       /// <summary>
       /// Filters the pending list. Only items with action "I" are checked; every other item passes
       /// through unchanged. Each rejected inclusion is deleted from the pending send data and
       /// skipped. If anything throws, the exception is logged and the items approved so far are
       /// returned, and a null input list returns an empty list.
       /// </summary>
       private SortableBindingList<UsuarioBio> validarTemplateValido(SortableBindingList<UsuarioBio> itensExistentes,RepUtilizado repDominio)
        {
            SortableBindingList<UsuarioBio> itensValidos = new SortableBindingList<UsuarioBio>();
            try
            {
                EnvioREP envioREP = new EnvioREP();

                foreach (UsuarioBio itemValido in itensExistentes)
                {
                    // The comparison is case-sensitive, so an item with action "i" is not
                    // validated and passes through.
                    if (itemValido.Acao == "I")//Ordem de inclusão template
                    {
                        // The length test runs on trimmed text and comes before Substring, so
                        // short-circuiting keeps Substring(0, 8) from throwing: a trimmed length
                        // of 808 or more means the raw string has at least 8 characters. Both
                        // templates must pass. A null template is rejected the same way.
                        if (itemValido.Template1 == null || itemValido.Template2 == null
                            || itemValido.Template1.Trim().Length < 808 || itemValido.Template2.Trim().Length < 808
                            || !itemValido.Template1.Substring(0, 8).Equals("00000003") || !itemValido.Template2.Substring(0, 8).Equals("00000003"))
                        {
                            // The employee is identified in the log only by PIS.
                            SeniorLogs.getInstance().GravarLog("EMPREGADO COM O PIS: " + itemValido.Pis + " ESTÁ COM O TEMPLATE INVALIDO. VERIFICAR CADASTRO NA SENIOR", repDominio.RepIdSenior);
                            
                            //Deletar user da lista
                            EnvioTemplatesRep environvioTemplateEnt = new EnvioTemplatesRep();
                            // The deletion key is this terminal, action "I" and the employee id.
                            environvioTemplateEnt.Rep = repDominio.RepId;
                            environvioTemplateEnt.Acao = "I";
                            environvioTemplateEnt.empregadoID = itemValido.EmpregadoId;

                            // The deletion runs inside the loop. If one deletion fails, the rest
                            // of the list is neither checked nor returned.
                            envioREP.ExcluirTemplatesEnviadosAcao(environvioTemplateEnt);                            

                            continue;
                        }
                    }

                    // Items reach here either because they are not inclusions or because they
                    // passed every template check.
                    itensValidos.Add(itemValido);
                }

                SeniorLogs.getInstance().GravarLog(
                    "[validarTemplateValido] " + itensValidos.Count + " de " + itensExistentes.Count + " templates aprovados para envio.",
                    repDominio.RepIdSenior);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "validarTemplateValido:  " + ex.ToString());
          
            }
            // The partial list is returned even after an exception, so callers cannot tell a
            // filtered list from an interrupted one.
            return itensValidos;
        }

        /// <summary>
        /// Unlike PrepararTarefas, this check counts both RepPlus tests as RepPlus. Each path maps
        /// A to recover, M to the send rule and R to import. The three ifs are separate, but at
        /// most one can match.
        /// </summary>
        private void DefinirPrepararManutencaoTemplate(RepUtilizado repDominio, EnvioRep envioRepEnt)
        {
            bool isRepPlus = (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId));

            SeniorLogs.getInstance().GravarLog(
                "[DefinirPrepararManutencaoTemplate] AcaoTemplate='" + envioRepEnt.AcaoTemplate + "' | RepPlus=" + isRepPlus,
                repDominio.RepIdSenior);

            #region 1) RegraeRepplus
            // An AcaoTemplate outside A, M and R, or a null one, creates no task and writes only
            // the first log line.
            if ( isRepPlus) 
            {
                //CASO REP PLUS

                if (envioRepEnt.AcaoTemplate == "A")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template RepPlus] Acao A -> Recuperar templates do REP.",
                        repDominio.RepIdSenior);
                    PrepararRecuperarTemplatesDoRepPlus(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "M")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template RepPlus] Acao M -> Regra de envio (inclusao/exclusao).",
                        repDominio.RepIdSenior);
                    RegraEnvioTemplateOrdemRepPlus(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "R")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template RepPlus] Acao R -> Importar templates.",
                        repDominio.RepIdSenior);
                    PrepararImportarTemplatesDoRepPlus(repDominio);
                }
            }
            #endregion
            #region 1.1) RegraeNormal
            else 
            {
                //CASO NORMAL                
                if (envioRepEnt.AcaoTemplate == "A")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template Rep] Acao A -> Recuperar templates do REP.",
                        repDominio.RepIdSenior);
                    PrepararRecuperarTemplatesDoRep(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "M")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template Rep] Acao M -> Regra de envio (inclusao/exclusao).",
                        repDominio.RepIdSenior);
                    RegraEnvioTemplateOrdemRep(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "R")
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[Template Rep] Acao R -> Importar templates.",
                        repDominio.RepIdSenior);
                    PrepararImportarTemplatesDoRep(repDominio);
                }
            }
            #endregion
        }

        /// <summary>
        /// Daylight-saving time follows the same split: either RepPlus test selects the RepPlus
        /// preparer.
        /// </summary>
        private void DefinirPrepararHorarioVerao(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                SeniorLogs.getInstance().GravarLog("[DefinirPrepararHorarioVerao] Caminho RepPlus.", repDominio.RepIdSenior);
                PrepararHorarioVeraoREPREPPlus(repDominio);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("[DefinirPrepararHorarioVerao] Caminho Inner Rep.", repDominio.RepIdSenior);
                PreparaHorarioVeraoREP(repDominio);
            }
        }

        /// <summary>
        /// The connection test passes RepClient from the send record to whichever preparer the
        /// terminal type selects.
        /// </summary>
        private void DenifirPrepararConfiguracaoAvancada(RepUtilizado repDominio, EnvioRep envioRepEnt)
        {
            //REGRA DE REP_PLUS
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                SeniorLogs.getInstance().GravarLog(
                    "[ConfiguracaoAvancada] Caminho RepPlus | RepClient=" + envioRepEnt.RepClient,
                    repDominio.RepIdSenior);
                PrepararTesteConexaoRepPlus(repDominio, envioRepEnt.RepClient);
            }
            else
            {
                //REGRA DE REP NORMAL
                SeniorLogs.getInstance().GravarLog(
                    "[ConfiguracaoAvancada] Caminho Inner Rep | RepClient=" + envioRepEnt.RepClient,
                    repDominio.RepIdSenior);
                PrepararTesteConexao(repDominio, envioRepEnt.RepClient);
            }
        }

        /// <summary>
        /// The RepPlus route passes true here, while TipoRegistro 7 passes false to the same
        /// preparer.
        /// </summary>
        private void DefinirPrepararConfiguracaoGeral(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                SeniorLogs.getInstance().GravarLog("[ConfiguracaoGeral] Caminho RepPlus.", repDominio.RepIdSenior);
                PrepararConfiguracoesREPREPPlus(repDominio, true);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("[ConfiguracaoGeral] Caminho Inner Rep.", repDominio.RepIdSenior);
                PrepararConfiguracoesREP(repDominio);
            }
        }

        /// <summary>
        /// Queues the configuration tasks only when none of the three configuration types is
        /// already queued for this RepId. If any one of them is present, nothing is added in this
        /// cycle.
        /// </summary>
        private void PrepararConfiguracoesREP(RepUtilizado repDominio)
        {
            if (ExisteTarefa(repDominio.RepId, Constantes.TIPO_TAREFA.CONFIGURACAO_GERAISINNERREP) == false &&
                ExisteTarefa(repDominio.RepId, Constantes.TIPO_TAREFA.CONFIGURACAO_EMPREGADOR) == false &&
                ExisteTarefa(repDominio.RepId, Constantes.TIPO_TAREFA.CONFIGURACAO_EMPREGADOS) == false)
            {
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararConfiguracoesREP] Criando tarefas de configuracao geral (empregador, empregados, config gerais). " +
                    "TecnologiaBio=" + repDominio.TecnologiaBio,
                    repDominio.RepIdSenior);
                // Each manager is built and wired to its handler here, but none is queued until
                // all three exist.
                GerenciadorConfigEmpregador gerenciadorConfigEmpregador = GerenciadorConfigEmpregador.getInstance(repDominio);
                gerenciadorConfigEmpregador.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadorInnerRep_OnNotificarParaUsuario);

                GerenciadorConfigEmpregados gerenciadorConfigEmpregados = GerenciadorConfigEmpregados.getInstance(repDominio);
                // This flag is set only on the employees manager.
                gerenciadorConfigEmpregados.ChamadaPeloDriverSenior = true;
                gerenciadorConfigEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadoConfigGerais_OnNotificarParaUsuario);

                GerenciadorConfigGeraisREP gerenciadorConfigGeraisREP = GerenciadorConfigGeraisREP.getInstance(repDominio);
                gerenciadorConfigGeraisREP.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGeraisInnerRep_OnNotificarParaUsuario);

                gerenciadorConfigEmpregador.DataCriacao = DateTime.Now;
                // The order of the adds sets the run order: ExecutarTarefas starts index 0 first,
                // so the employer task comes first, then employees, then general settings.
                repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregador);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.CONFIGURACAO_EMPREGADOR;

                gerenciadorConfigEmpregados.DataCriacao = DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregados);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.CONFIGURACAO_EMPREGADOS;

                gerenciadorConfigGeraisREP.DataCriacao = DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisREP);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.CONFIGURACAO_GERAISINNERREP;

                // A nonzero TecnologiaBio adds a biometric-model request at the end of the queue.
                // ExecutarTarefas treats that type as a template task and, for terminals that are
                // not RepPlus, casts it to GerenciadorTemplatesBio, which is the type built here.
                if (repDominio.TecnologiaBio > 0)
                {
                    SeniorLogs.getInstance().GravarLog(
                        "[PrepararConfiguracoesREP] TecnologiaBio=" + repDominio.TecnologiaBio + " -> adicionando tarefa SOLICITAR_MODELO_BIOMETRIA.",
                        repDominio.RepIdSenior);
                    GerenciadorTemplatesBio gerenciadorTemplateBio = new GerenciadorTemplatesBio(repDominio);
                    gerenciadorTemplateBio.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(TemplateInnerRep_OnAjusteBio);
                    gerenciadorTemplateBio.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
                    gerenciadorTemplateBio.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(gerenciadorTemplateBio);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = Constantes.TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA;
                }
            }
            else
            {
                // Nothing is added. The send record has already been marked started by
                // PrepararTarefas.
                SeniorLogs.getInstance().GravarLog(
                    "[PrepararConfiguracoesREP] Ja existem tarefas de configuracao na fila. Nada criado neste ciclo.",
                    repDominio.RepIdSenior);
            }
        }
    }
}
