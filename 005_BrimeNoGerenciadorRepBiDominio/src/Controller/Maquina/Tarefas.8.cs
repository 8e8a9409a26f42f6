/*
 * Builds and runs a queue of work items for each time-clock device, and reacts to the progress
 * events those items raise. Each device is a RepUtilizado held in Maquina.dicRepsDominio. The
 * Preparar methods append a manager object to its TarefaAbstrata list and then tag the last entry
 * with a TipoTarefa, and ExecutarTarefas starts the entry at index 0. The handlers turn each
 * notification into removing that head (FinalizarTarefa), closing the pending send record
 * (AtualizarEnvioREP) or counting a retry (TratarFalha). Handlers assume the head raised the
 * event, so queue order is execution order, and device exclusivity is set and cleared through
 * EnvironmentHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.MeldaLix;
using BrimeNo.IxvaTix;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller;
using System.Threading;
using BrimeNo.Framework.Comunicacao.REPAFD;
using Framework.Comumicacao.BrimeNoMensagemRep;
using BrimeNo.GerenciadorRep.Bi.Entidade.Constantes;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Da;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Keeps no per-device state of its own. The fields below are data-access or entity helpers
    /// reused across calls. Queues, retry counters and machine states live on the RepUtilizado
    /// entries of Maquina.dicRepsDominio, which most methods reach by RepId.
    /// </summary>
    public class Tarefas
    {
        /// <summary>
        /// Data-access helper for send records. PrepararTarefas marks records started through it,
        /// and ValidarNotificacaoBio deletes received templates through it. Several methods declare
        /// a local variable with the same name, which hides this field inside them.
        /// </summary>
        private EnvioREP envioBase = new EnvioREP();
        /// <summary>
        /// Reused scratch record. ValidarNotificacaoBio replaces it with a fresh EnvioRep on each
        /// NENHUM notification before filling in action, device and employer, so its content
        /// reflects only the last such notification.
        /// </summary>
        private EnvioRep envioRep = new EnvioRep();
        /// <summary>
        /// Lookup helper that handlers and error paths use to reload a device entity by identifier
        /// through PesquisarRepPorIDRepSenior. configAvancadas_OnNotificarResultadoConfig declares
        /// a local of the same name that hides it.
        /// </summary>
        private RepBase repPesquisa = new RepBase();
        /// <summary>
        /// Value written as ModeloFim on the send record by the NENHUM_USUARIO_BIO paths and the
        /// template-recovery paths. It is static, so every instance writes the same value.
        /// </summary>
        private static int modeloBIO = 255;

        /// <summary>
        /// Responsável por verificar o tipo de registro enviado pelo serviço API Senior, preparando as demais tarefas de acordo com cada tipo de processamento
        /// </summary>
        /// <param name="repDominio">objeto do tipo RepUtilizado que corresponde ao Rep que será utilizado</param>
        public void PrepararTarefas(RepUtilizado repDominio)
        {
            try
            {
                // The employer is loaded and attached to the device before any task is built, so
                // it is already on repDominio when the managers below are constructed.
                Empregador empregadorPesquisa = new Empregador();
                empregadorPesquisa.PesquisarEmpregadorDeUmREP(repDominio.RepId);
                repDominio.Empregador = empregadorPesquisa;

                // Reads the device's pending send record that has not been started. Its
                // TipoRegistro selects the work below, and for Rep Plus devices it also supplies
                // the responsible person's CPF.
                EnvioRep envioRepEnt = repDominio.EnvioRep.PesquisarEnvioREPPorRepNaoIniciadoSenior(repDominio.RepId);

                // The record is marked started before the switch. It is therefore marked even when
                // TipoRegistro matches no case and no task is queued.
                this.envioBase.AtualizarEnvioREPIniciado(envioRepEnt);
                if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                {
                    repDominio.CpfResponsavel = envioRepEnt.Cpf_responsavel;
                }

                //Bloqueia o rep em uso
                EnvironmentHelper.SetarRepEmUso(repDominio.RepId);
                // Logs the record type. By this point the device is already marked in use, and
                // nothing in this method clears that mark if no task is queued or an exception
                // follows.
                MaquinaUtils.GravarLogTipoRegistro(repDominio, envioRepEnt);

                // Maps TipoRegistro to a preparation step: 1 general configuration, 2 advanced
                // configuration (a connection test), 4 template maintenance, 5 AFD collection, 6
                // daylight-saving time, 7 Rep Plus configuration without sync, 8 public-key
                // request, 12 time zone. Any other value, such as 3, queues nothing.
                switch (envioRepEnt.TipoRegistro)
                {
                    case 1:
                        DefinirPrepararConfiguracaoGeral(repDominio);
                        break;

                    case 2:
                        DenifirPrepararConfiguracaoAvancada(repDominio, envioRepEnt);
                        break;

                    case 6:
                        DefinirPrepararHorarioVerao(repDominio);
                        break;

                    // Type 4 also stamps Aguarda with the current time before the template work is
                    // prepared.
                    case 4:
                        repDominio.Aguarda = DateTime.Now;
                        DefinirPrepararManutencaoTemplate(repDominio, envioRepEnt);
                        break;

                    case 5:
                        DefinirPrepararColetaAFD(repDominio);
                        break;
                    
                    // Type 7 goes straight to the Rep Plus builder without checking the terminal
                    // type. It passes false for enviarSincronizacao, where type 1 passes true.
                    case 7:
                        PrepararConfiguracoesREPREPPlus(repDominio, false);
                        break;

                    case 8:
                        PrepararSolicitarChavePublicaREPPlus(repDominio);
                        break;

                    case 12:
                        PrepararFusoHorario(repDominio);
                        break;
                }
            }
            catch (Exception err)
            {
                // Any exception in the steps above ends here with a log entry only; the in-use
                // mark set above is left as it is.
                SeniorLogs.getInstance().GravarLog("exception", "Prepara Tarefa Exception: " + err.Message + "\n\r" + err.StackTrace);
            }
        }

        /// <summary>
        /// Queues the time-zone manager only when the firmware version is 5 or higher; older
        /// firmware gets no task for record type 12. Unlike most builders here, it adds to the list
        /// through Maquina.dicRepsDominio rather than through the parameter, and it does not assign
        /// TipoTarefa.
        /// </summary>
        private void PrepararFusoHorario(RepUtilizado repDominio)
        {
            if (repDominio.VersaoFW >= 5)
            {
                GerenciadorConfigFusoHorarioREPRepPlus gerenciaConfigFusoHorario = GerenciadorConfigFusoHorarioREPRepPlus.getInstance(repDominio);
                gerenciaConfigFusoHorario.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configFuso_OnNotificarParaUsuario);
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Add(gerenciaConfigFusoHorario);
            }
        }

        /// <summary>
        /// Handles time-zone events in two independent passes: first the notification state, then
        /// the final result. A NENHUM notification releases the device. When that notification
        /// carries a message, it also removes the head, closes the send record with that message
        /// and counts a retry. If the result is also FINALIZADO_COM_FALHA, those three steps run a
        /// second time, so Tentativas rises by two.
        /// </summary>
        void configFuso_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;

            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.NENHUM:
                    EnvironmentHelper.LiberarRep(e.RepId);

                    // An empty message in a NENHUM notification only releases the device; no retry
                    // is counted.
                    if (e.Msg != "")
                    {
                        FinalizarTarefa(e.RepId, "Finalizada com falha -> ConfigHorarioVerao_OnNotificarParaUsuario");

                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                    }
                    break;
                case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                    break;

                case EnumEstadoNotificacaoParaUsuario.MENSAGEM_RECEBIDA:
                    break;

                case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                    break;
            }

            switch (e.EstadoResultadoProcesso)
            {
                // On success the shared completion step runs first, while the head is still this
                // task, and the task is removed afterwards.
                case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                    FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                    FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                    break;

                case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                    FinalizarTarefa(e.RepId, "Finalizada com falha -> ConfigHorarioVerao_OnNotificarParaUsuario");

                    AtualizarEnvioREP(e.RepId, e.Msg);
                    TratarFalha(e.RepId);
                    break;

                case EnumEstadoResultadoFinalProcesso.NENHUM:
                    break;
            }
        }

        /// <summary>
        /// Responsável por incializar as tarefas alocadas na maquina de estado referentes a um determinado objeto repDominio, que representa o Rep utilizado pelo servidor API
        /// </summary>
        /// <param name="repDominio">objeto do tipo RepUtilizado que corresponde ao Rep que será utilizado</param>
        public void ExecutarTarefas(RepUtilizado repDominio)
        {
            try
            {
                string texto = "";
                // Only the head of the queue is considered; with an empty queue the call does
                // nothing.
                if (repDominio.TarefaAbstrata.Count > 0)
                {
                    // A head that is already in progress is not restarted. Instead the else branch
                    // checks how long it has been running.
                    if (repDominio.TarefaAbstrata[0].StatusProcesso == STATUS_PROCESSO_TAREFA.EM_ESPERA)
                    {
                        // The status is switched to EM_PROCESSO before starting. A later call that
                        // arrives while the task runs therefore takes the stall-check branch
                        // instead of starting the task again.
                        repDominio.TarefaAbstrata[0].StatusProcesso = STATUS_PROCESSO_TAREFA.EM_PROCESSO;

                        //validar se a tarefa em espera for template
                        if (repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_EXCLUSAO ||
                            repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_IMPORTAR ||
                            repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_EXPORTAR ||
                            repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR ||
                            repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA)
                        {
                            // Template work goes through a separate start overload that takes a
                            // ProcessoTemplates value derived from the head's TipoTarefa. The new
                            // value created here is only a fallback, returned when the type is not
                            // one of the five listed.
                            ProcessoTemplates tipoProcessamento = new ProcessoTemplates();
                            tipoProcessamento = ProcessarTarefasTemplates(repDominio, tipoProcessamento);
                            texto = string.Format("Iniciou a tarefa {0}", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                            SeniorLogs.getInstance().GravarLog(texto, repDominio.RepIdSenior);
                            // The concrete manager class depends on the terminal and the biometric
                            // technology. A Rep Plus with TecnologiaBio 1 uses
                            // GerenciadorTemplatesBioRepPlusSagem, other Rep Plus devices use
                            // GerenciadorTemplatesBioRepPlus, and any other terminal uses
                            // GerenciadorTemplatesBio. A head of another class makes the cast
                            // throw. The catch below logs that, and the head stays EM_PROCESSO
                            // until the 30-minute stall check removes it.
                            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                            {
                                if (repDominio.TecnologiaBio == 1)
                                {
                                    GerenciadorTemplatesBioRepPlusSagem geren = (GerenciadorTemplatesBioRepPlusSagem)repDominio.TarefaAbstrata[0];
                                    geren.IniciarProcesso(tipoProcessamento);
                                }
                                else
                                {
                                    GerenciadorTemplatesBioRepPlus geren = (GerenciadorTemplatesBioRepPlus)repDominio.TarefaAbstrata[0];
                                    geren.IniciarProcesso(tipoProcessamento);
                                }
                            }
                            else
                            {
                                GerenciadorTemplatesBio geren = (GerenciadorTemplatesBio)repDominio.TarefaAbstrata[0];
                                geren.IniciarProcesso(tipoProcessamento);
                            }

                            // DataLogSenior is the reference time CancelarTarefaMuitoTempoParada
                            // uses for its periodic progress log.
                            repDominio.TarefaAbstrata[0].DataLogSenior = DateTime.Now;
                        }
                        else
                        {
                            // Non-template tasks start through the base class with no argument.
                            TarefaAbstrata tarefa = (TarefaAbstrata)repDominio.TarefaAbstrata[0];
                            tarefa.IniciarProcesso();

                            repDominio.TarefaAbstrata[0].DataLogSenior = DateTime.Now;
                            // The queue is shared with this class's event handlers, which remove
                            // entries through FinalizarTarefa. The count is therefore read again
                            // before the head is named in the log.
                            if (repDominio.TarefaAbstrata.Count > 0)
                            {
                                texto = string.Format("Iniciou a tarefa {0}", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                                SeniorLogs.getInstance().GravarLog(texto, repDominio.RepIdSenior);
                            }

                        }

                        //Bloqueia o rep em uso
                        EnvironmentHelper.SetarRepEmUso(repDominio.RepId);
                    }
                    else
                    {
                        // Verificar se a tarefa está parada por muito tempo
                        CancelarTarefaMuitoTempoParada(repDominio);
                    }
                }
            }
            catch (Exception ex)
            {
                // Message text is compared in English and in Portuguese because the runtime
                // localizes exception messages. Only these null-reference cases get the source,
                // stack trace and inner exception in the log.
                if (ex.Message == "Object reference not set to an instance of an object." ||
                    ex.Message == "Referência de objeto não definida para uma instância de um objeto.")
                {
                    SeniorLogs.getInstance().GravarLog("exception", "ExecutarTarefas:  " + ex.Message + " - Exception : " + ex.Message + " - Source: " + ex.Source + " - StackTrace: " + ex.StackTrace + " - InnerExeption: " + ex.InnerException);
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception", "ExecutarTarefas:  " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Both Rep Plus variants (isRepPlus and isRepPlus373) use the Rep Plus collector. Because
        /// manual is false, the queued task is tagged COLETA_NSRINICIAL, not COLETA_AFD.
        /// </summary>
        private void DefinirPrepararColetaAFD(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                PrepararColetarAFDRepPlus(repDominio, false);
            }
            else
            {
                PrepararColetarAFDRep(repDominio, false);
            }
        }

        /// <summary>
        /// Wires the collector's start, user, connection-closed and ticket-count events to this
        /// class and queues it. The TipoTarefa tag matters elsewhere: ExisteTarefa guards,
        /// FinalizarTarefaColeta and ColetarRegistrosAFD look for COLETA_AFD and COLETA_NSRINICIAL.
        /// Those checks therefore treat an automatic collection (manual false) the same as an
        /// NSR-start collection.
        /// </summary>
        private void PrepararColetarAFDRep(RepBase repDominio, bool manual)
        {
            GerenciadorColetaAFD gerenciadorColetaAFD = GerenciadorColetaAFD.getInstance(repDominio);
            gerenciadorColetaAFD.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            gerenciadorColetaAFD.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAFD_OnNotificarParaUsuario);
            gerenciadorColetaAFD.OnNotificarConexaoEncerrada += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarConexaoEncerrada);
            gerenciadorColetaAFD.OnNotificarBilhetesProcessadosParaUsuario += new EventHandler<NotificarTotBilhetesParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario);
            gerenciadorColetaAFD.coletaManual = manual;
            gerenciadorColetaAFD.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorColetaAFD);
            if (manual)
            {
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_AFD;
            }
            else
            {
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_NSRINICIAL;
            }
        }

        /// <summary>
        /// Queues a new collector for the record at nsrColetar. SolicitaRegistroDoNsr is called
        /// before the task is queued, and the record comes back through
        /// gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior.
        /// </summary>
        private void PrepararColetarNSRRep(RepUtilizado repDominio, int nsrColetar)
        {
            GerenciadorColetaNSRSenior gerenciadorColetaNSR = new GerenciadorColetaNSRSenior(repDominio);
            gerenciadorColetaNSR.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            gerenciadorColetaNSR.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaNSR_OnNotificarParaUsuario);
            gerenciadorColetaNSR.OnNotificarColetaParaDriverSenior += new EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs>(gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior);
            gerenciadorColetaNSR.SolicitaRegistroDoNsr(nsrColetar);
            gerenciadorColetaNSR.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorColetaNSR);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_NSRINICIAL;
        }

        private void RegraEnvioTemplateOrdemRepPlus(RepUtilizado repDominio)
        {
            // Default action when the query returns nothing. The export builder is then called
            // with an empty list and takes its empty branch, which closes the send record and
            // clears the sent templates.
            string acao = "I";

            EnvioREP envio = new EnvioREP();
            SortableBindingList<UsuarioBio> listaTemplatesEnvioInclusao = new SortableBindingList<UsuarioBio>();
            SortableBindingList<UsuarioBio> listaTemplatesEnvioAcao = new SortableBindingList<UsuarioBio>();
            Entidade.RepBase repEnt = repDominio.RepEnt;
            // The device's biometric technology is mapped through the Senior/BrimeNo table. Value
            // 4 selects ModeloFim 1 and the CAMA query, and 5 selects ModeloFim 2 and the Sagem
            // query. Any other value uses the generic query, filtered by validarTemplateValido.
            if (MeldaLix.GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[repEnt.TecnologiaBiometrica] == 4)
            {
                repDominio.ModeloFim = 1;
                listaTemplatesEnvioInclusao = envio.PesquisarEnvioTemplatesCamaREPPorRepPlusSenior(repDominio.RepId);
            }
            else if (MeldaLix.GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[repEnt.TecnologiaBiometrica] == 5)
            {
                repDominio.ModeloFim = 2;
                listaTemplatesEnvioInclusao = envio.PesquisarEnvioTemplatesSagemREPPorRepPlusSenior(repDominio.RepId);
            }
            else
            {
                repDominio.ModeloFim = 0;
                // Only the generic query's results pass through validarTemplateValido; the two
                // technology-specific queries are used as returned.
                listaTemplatesEnvioInclusao = validarTemplateValido(envio.PesquisarEnvioTemplatesREPPorRepPlusSenior(repDominio.RepId), repDominio);
            }

            // The loop stops at the first record whose Acao differs from the first record's;
            // records after that point are not examined.
            for (int i = 0; i < listaTemplatesEnvioInclusao.Count; i++)
            {
                if (i == 0)
                {
                    acao = listaTemplatesEnvioInclusao[i].Acao;
                }

                if (!acao.Equals(listaTemplatesEnvioInclusao[i].Acao))
                {
                    break;
                }

                listaTemplatesEnvioAcao.Add(listaTemplatesEnvioInclusao[i]);
            }
            if (acao == "I")
            {
                PrepararExportarTemplatesNoRepPlus(repDominio, repDominio.RepId, repDominio.Desc, listaTemplatesEnvioAcao);
            }
            else if (acao == "E")
            {
                PrepararExcluirTemplatesNoRepPlus(repDominio, listaTemplatesEnvioAcao);
            }
        }

        private SortableBindingList<UsuarioBio> validarTemplateValido(SortableBindingList<UsuarioBio> itensExistentes, RepUtilizado repDominio)
        {
            EnvioREP envioREP = new EnvioREP();
            SortableBindingList<UsuarioBio> itensVálidos = new SortableBindingList<UsuarioBio>();
            try
            {
                foreach (UsuarioBio template in itensExistentes)
                {
                    if (template.Acao == "I")
                    {
                        if (template.Template1.Trim().Length < 808 ||
                            template.Template2.Trim().Length < 808 ||
                            !template.Template1.Substring(0, 8).Equals("00000003") ||
                            !template.Template2.Substring(0, 8).Equals("00000003"))
                        {
                            SeniorLogs.getInstance().GravarLog("EMPREGADO COM O PIS: " + template.Pis + " ESTÁ COM O TEMPLATE INVALIDO. VERIFICAR CADASTRO NA SENIOR", repDominio.RepIdSenior);
                            EnvioTemplatesRep envio = new EnvioTemplatesRep();
                            envio.Rep = repDominio.RepId;
                            envio.Acao = "I";
                            envio.empregadoID = template.EmpregadoId;

                            // Removes the stored pending inclusion for this employee and device,
                            // not just the in-memory entry; continue then skips adding the record
                            // to the result.
                            envioREP.ExcluirTemplatesEnviadosAcao(envio);
                            continue;
                        }
                    }
                    itensVálidos.Add(template);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "validarTemplateValido:  " + ex.ToString());
            }
            return itensVálidos;
        }

        /// <summary>
        /// Routes template maintenance by AcaoTemplate: A recovers templates from the device, M
        /// sends pending inclusions or exclusions in order, and R imports the templates listed in
        /// records. The three checks are independent ifs on one value, so at most one of them runs,
        /// and any other value queues nothing. Both Rep Plus variants use the Rep Plus builders.
        /// </summary>
        private void DefinirPrepararManutencaoTemplate(RepUtilizado repDominio, EnvioRep envioRepEnt)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                if (envioRepEnt.AcaoTemplate == "A")
                {
                    PrepararRecuperarTemplatesDoRepPlus(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "M")
                {
                    RegraEnvioTemplateOrdemRepPlus(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "R")
                {
                    PrepararImportarTemplatesDoRepPlus(repDominio);
                }
            }
            else
            {
                if (envioRepEnt.AcaoTemplate == "A")
                {
                    PrepararRecuperarTemplatesDoRep(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "M")
                {
                    RegraEnvioTemplateOrdemRep(repDominio);
                }

                if (envioRepEnt.AcaoTemplate == "R")
                {
                    PrepararImportarTemplatesDoRep(repDominio);
                }
            }
        }

        /// <summary>
        /// Both Rep Plus variants get the Rep Plus daylight-saving manager. Other terminals reuse
        /// the general REP configuration manager, built in daylight-saving mode.
        /// </summary>
        private void DefinirPrepararHorarioVerao(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                PrepararHorarioVeraoREPREPPlus(repDominio);
            }
            else
            {
                PreparaHorarioVeraoREP(repDominio);
            }
        }

        /// <summary>
        /// Record type 2 becomes a connection test whose RepClient flag comes from the send record.
        /// </summary>
        private void DenifirPrepararConfiguracaoAvancada(RepUtilizado repDominio, EnvioRep envioRepEnt)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                PrepararTesteConexaoRepPlus(repDominio, envioRepEnt.RepClient);
            }
            else
            {
                PrepararTesteConexao(repDominio, envioRepEnt.RepClient);
            }
        }

        /// <summary>
        /// Record type 1. The Rep Plus path passes enviarSincronizacao as true, unlike record type
        /// 7.
        /// </summary>
        private void DefinirPrepararConfiguracaoGeral(RepUtilizado repDominio)
        {
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                PrepararConfiguracoesREPREPPlus(repDominio, true);
            }
            else
            {
                PrepararConfiguracoesREP(repDominio);
            }
        }

        /// <summary>
        /// Queues the full configuration sequence for a non-Plus device, in this order: employer,
        /// employees, general REP settings, then a biometric model request when TecnologiaBio is
        /// above zero. If any of the three configuration types is already queued, nothing at all is
        /// added, so a device never holds two such rounds. ExisteTarefa looks the device up in
        /// Maquina.dicRepsDominio, so a device not registered there is treated as having no tasks.
        /// </summary>
        private void PrepararConfiguracoesREP(RepUtilizado repDominio)
        {
            if (!ExisteTarefa(repDominio.RepId, TIPO_TAREFA.CONFIGURAO_GERAIS_REP))
            {
                if (!ExisteTarefa(repDominio.RepId, TIPO_TAREFA.CONFIGURACOES_GERAIS))
                {
                    if (!ExisteTarefa(repDominio.RepId, TIPO_TAREFA.CONFIGURACOES_GERAIS_EMPREGADOS))
                    {
                        GerenciadorConfigEmpregador gerenciadorConfigEmpregador = GerenciadorConfigEmpregador.getInstance(repDominio);
                        gerenciadorConfigEmpregador.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadorInnerRep_OnNotificarParaUsuario);

                        GerenciadorConfigEmpregados gerenciadorConfigEmpregados = GerenciadorConfigEmpregados.getInstance(repDominio);
                        // Flags the employees manager as called from this driver;
                        // PrepararAtualizacaoEmpregados sets the same flag.
                        gerenciadorConfigEmpregados.ChamadaPeloDriverSenior = true;
                        gerenciadorConfigEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadoConfigGerais_OnNotificarParaUsuario);

                        GerenciadorConfigGeraisREP gerenciadorConfigGerais = GerenciadorConfigGeraisREP.getInstance(repDominio);
                        gerenciadorConfigGerais.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGeraisInnerRep_OnNotificarParaUsuario);

                        gerenciadorConfigEmpregador.DataCriacao = DateTime.Now;
                        // Each add is followed by tagging the last entry, which is the one just
                        // added. Handlers and ExisteTarefa rely on these tags.
                        repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregador);
                        repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS;

                        gerenciadorConfigEmpregados.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregados);
                        repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS_EMPREGADOS;

                        gerenciadorConfigGerais.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(gerenciadorConfigGerais);
                        repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURAO_GERAIS_REP;

                        // The biometric step uses a new GerenciadorTemplatesBio and reports
                        // through TemplateInnerRep_OnAjusteBio, which reloads the device and
                        // handles template results.
                        if (repDominio.TecnologiaBio > 0)
                        {
                            GerenciadorTemplatesBio gerenciadorTemplateRecuperar = new GerenciadorTemplatesBio(repDominio);
                            gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(TemplateInnerRep_OnAjusteBio);
                            gerenciadorTemplateRecuperar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
                            gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
                            repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
                            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Queues a clock update and starts execution right away. The device's current local time
        /// is UtcNow shifted by RepEnt.Gmt minutes. If the requested time is more than one hour
        /// away from that local time, the local time is used instead. Example: Gmt -180 and UtcNow
        /// 15:00 give 12:00; a request for 14:30 is 2.5 hours off and becomes 12:00, while a
        /// request for 12:40 is kept.
        /// </summary>
        public void PrepararRelogioREP(RepUtilizado repDominio, DateTime dataHoraSenior)
        {
            DateTime horaCorrente = DateTime.UtcNow.AddMinutes(repDominio.RepEnt.Gmt);
            if (Math.Abs(dataHoraSenior.Subtract(horaCorrente).TotalHours) > 1)
            {
                dataHoraSenior = horaCorrente;
            }

            GerenciadorRelogio gerenciadorRelogio = new GerenciadorRelogio(repDominio, dataHoraSenior, true);
            gerenciadorRelogio.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGerais_OnNotificarParaUsuario);
            gerenciadorRelogio.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorRelogio);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.RELOGIO_REP;
            // ExecutarTarefas acts only on the head. The new clock task can start now only if the
            // queue was empty before it; otherwise it waits its turn, and this call may run the
            // stall check on the current head.
            ExecutarTarefas(repDominio);
        }

        /// <summary>
        /// Rep Plus version of PrepararRelogioREP, with the same one-hour tolerance; results go to
        /// configRelogio_OnNotificarParaUsuario.
        /// </summary>
        public void PrepararRelogioREPREPPlus(RepUtilizado repDominio, DateTime horaSenior)
        {
            DateTime horaCorrente = DateTime.UtcNow.AddMinutes(repDominio.RepEnt.Gmt);
            if (Math.Abs(horaSenior.Subtract(horaCorrente).TotalHours) > 1)
            {
                horaSenior = horaCorrente;
            }

            GerenciadorRelogioRepPlus gerenciadorRelogio = new GerenciadorRelogioRepPlus(repDominio, horaSenior, true);
            gerenciadorRelogio.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configRelogio_OnNotificarParaUsuario);
            gerenciadorRelogio.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorRelogio);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.RELOGIO_REP;
            ExecutarTarefas(repDominio);
        }

        /// <summary>
        /// Queues the Rep Plus time-zone setting for firmware 5 or later and leaves older devices
        /// untouched. The offset passed is Gmt times -1 divided by 60 in integer arithmetic, so
        /// fractions are dropped toward zero. Example: Gmt -180 gives 3, Gmt -210 also gives 3, and
        /// Gmt 330 gives -5. The task is queued but not started here.
        /// </summary>
        public void PrepararFusoHorarioREPREPPlus(RepUtilizado repDominio)
        {
            if (repDominio.VersaoFW >= 5)
            {
                DateTime horaCorrente = DateTime.UtcNow.AddMinutes(repDominio.RepEnt.Gmt);

                GerenciadorConfigFusoHorarioREPRepPlus gerenciadorConfigFusoHorario = new GerenciadorConfigFusoHorarioREPRepPlus(repDominio, repDominio.RepEnt.Gmt*-1 / 60);
                gerenciadorConfigFusoHorario.EquipamentoV5 = true;
                gerenciadorConfigFusoHorario.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configRelogio_OnNotificarParaUsuario);
                gerenciadorConfigFusoHorario.DataCriacao = DateTime.Now;

                repDominio.TarefaAbstrata.Add(gerenciadorConfigFusoHorario);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_FUSOHORARIO_PLUS;
            }
        }

        private void PreparaHorarioVeraoREP(RepUtilizado repDominio)
        {
            // Non-Plus daylight-saving work reuses the general configuration manager, constructed
            // with true; results go to HorarioVeraoPlus_OnNotificarParaUsuario.
            GerenciadorConfigGeraisREP gerenciadorConfigGerais = new GerenciadorConfigGeraisREP(repDominio, true);
            gerenciadorConfigGerais.ChamadaPelaSenior = true;
            gerenciadorConfigGerais.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(HorarioVeraoPlus_OnNotificarParaUsuario);
            gerenciadorConfigGerais.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigGerais);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIG_HORARIO_VERAO;
        }

        /// <summary>
        /// Builds the Rep Plus configuration round. All managers are fetched and wired first, then
        /// queued in execution order: time zone (firmware 5 or later), card format, employer,
        /// employees, passwords and daylight-saving time. When TecnologiaBio is above zero, a
        /// biometric model request and then the biometric level setting follow. Of these managers,
        /// only the employees manager receives enviarSincronizacao.
        /// </summary>
        private void PrepararConfiguracoesREPREPPlus(RepUtilizado repDominio, bool enviarSincronizacao)
        {
            // The managers' factories take the base type, so the device is passed as RepBase.
            RepBase repBase = (RepBase)repDominio;
            GerenciadorConfigFormatoCartaoREPRepPlus gerenciadorConfigGeraisFormatoCartao = GerenciadorConfigFormatoCartaoREPRepPlus.getInstance(repBase);
            gerenciadorConfigGeraisFormatoCartao.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGeraisFormatoCartao_OnNotificarParaUsuario);

            GerenciadorConfigEmpregadorRepPlus gerenciadorConfigEmpregador = GerenciadorConfigEmpregadorRepPlus.getInstance(repBase);
            gerenciadorConfigEmpregador.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadorConfigGerais_OnNotificarParaUsuario);

            // The sync flag is fixed when the manager is obtained: record type 1 passes true and
            // record type 7 passes false.
            GerenciadorConfigEmpregadosRepPlus gerenciadorConfigEmpregados = GerenciadorConfigEmpregadosRepPlus.getInstance(repBase, enviarSincronizacao);
            gerenciadorConfigEmpregados.ChamadaPeloSenior = true;
            gerenciadorConfigEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadosConfigGerais_OnNotificarParaUsuario);

            GerenciadorConfigHorarioVeraoREPRepPlus gerenciadorHorarioVeraoGeraisRepPlus = GerenciadorConfigHorarioVeraoREPRepPlus.getInstance(repBase);
            gerenciadorHorarioVeraoGeraisRepPlus.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(HorarioVeraoConfigGerais_OnNotificarParaUsuario);

            GerenciadorConfigSenhasREPRepPlus gerenciadorConfigGeraisSenhas = GerenciadorConfigSenhasREPRepPlus.getInstance(repBase);
            gerenciadorConfigGeraisSenhas.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(SenhasConfigGerais_OnNotificarParaUsuario);

            // Called before the card-format task is queued, so the time-zone task, when added,
            // runs first.
            PrepararFusoHorarioREPREPPlus(repDominio);

            gerenciadorConfigGeraisFormatoCartao.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisFormatoCartao);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS_FORMATOCARTAO_PLUS;

            gerenciadorConfigEmpregador.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregador);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS;

            gerenciadorConfigEmpregados.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigEmpregados);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS_EMPREGADOS;

            gerenciadorConfigGeraisSenhas.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisSenhas);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS_SENHAS_PLUS;

            gerenciadorHorarioVeraoGeraisRepPlus.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorHorarioVeraoGeraisRepPlus);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIG_HORARIO_VERAO;
            
            // TecnologiaBio 1 selects the classes ending in Sagem for both biometric steps; any
            // other positive value uses the generic Rep Plus classes.
            if (repDominio.TecnologiaBio > 0)
            {
                if (repDominio.TecnologiaBio == 1)
                {
                    GerenciadorTemplatesBioRepPlusSagem gerenciadorTemplateRecuperar = GerenciadorTemplatesBioRepPlusSagem.getInstance(repBase);
                    // In both technology branches the model is reported through
                    // ModeloBio_OnNotificarParaUsuario and the FIM board through
                    // TipoPlacaFim_OnNotificarModeloTemplate.
                    gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ModeloBio_OnNotificarParaUsuario);
                    gerenciadorTemplateRecuperar.OnNotificarTipoPlacaFIM += new EventHandler<NotificarTipoPlacaFIMEventArgs>(TipoPlacaFim_OnNotificarModeloTemplate);
                    gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA;
                }
                else
                {
                    GerenciadorTemplatesBioRepPlus gerenciadorTemplateRecuperar = GerenciadorTemplatesBioRepPlus.getInstance(repBase);
                    gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ModeloBio_OnNotificarParaUsuario);
                    gerenciadorTemplateRecuperar.OnNotificarTipoPlacaFIM += new EventHandler<NotificarTipoPlacaFIMEventArgs>(TipoPlacaFim_OnNotificarModeloTemplate);
                    gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA;
                }

                TarefaAbstrata gerenciadorConfigGeraisNivelBiometria;
                // The level settings are read from the device's stored biometric adjustment before
                // the manager is created.
                AjusteBiometrico ajuste = BuscarAjusteBiometrico(repDominio);
                if (repDominio.TecnologiaBio == 1)
                {
                    gerenciadorConfigGeraisNivelBiometria = GerenciadorConfigNivelBiometriaRepPlusSagem.getInstance(repBase, ajuste);
                }
                else
                {
                    gerenciadorConfigGeraisNivelBiometria = GerenciadorConfigNivelBiometriaRepPlus.getInstance(repBase, ajuste);
                }

                // Unlike the entries above, this last task gets no DataCriacao in this method, and
                // the stall check measures elapsed time from that value.
                gerenciadorConfigGeraisNivelBiometria.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configAjusteBio_OnNotificarParaUsuario);
                repDominio.TarefaAbstrata.Add(gerenciadorConfigGeraisNivelBiometria);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_AJUSTE_BIOMETRICO;
            }
        }

        /// <summary>
        /// Reads the device's stored biometric adjustment by RepId and copies it, field by field,
        /// into a new AjusteBiometrico for the level managers.
        /// </summary>
        private static AjusteBiometrico BuscarAjusteBiometrico(RepUtilizado repDominio)
        {
            AjusteBiometrico ajuste = new AjusteBiometrico();
            Entidade.RepBio repBio = new RepBio().RecuperaAjusteBiometricoPorRep(repDominio.RepId);
            ajuste.AjusteBiometricoId = repBio.AjusteBiometricoId;
            ajuste.BioCaptura = repBio.BioCaptura;
            ajuste.BioDedoDuplicado = repBio.BioDedoDuplicado;
            ajuste.BioFiltro = repBio.BioFiltro;
            ajuste.BioIdent = repBio.BioIdent;
            ajuste.BioIdentCama = repBio.BioIdentCama;
            ajuste.BioLeitor = repBio.BioLeitor;
            ajuste.BioLFD = repBio.BioLFD;
            ajuste.BioTimeOut = repBio.BioTimeOut;
            ajuste.BioTimeOutCama = repBio.BioTimeOutCama;
            ajuste.BioVerif = repBio.BioVerif;
            ajuste.IdentSagem = repBio.IdentSagem;

            ajuste.AdvancedMadchine = repBio.AdvancedMadchine;
            ajuste.DedoDuplicadoSagem = repBio.DedoDuplicadoSagem;
            ajuste.BioFiltro = repBio.BioFiltro;
            ajuste.VerifSagem = repBio.VerifSagem;
            ajuste.TimeoutSagem = repBio.TimeoutSagem;
            ajuste.FFD = repBio.FFD;

            return ajuste;
        }

        /// <summary>
        /// Public-key results go to configGerais_OnNotificarParaUsuario, so completion follows the
        /// generic path: FinalizadoComSucesso, then FinalizarTarefa.
        /// </summary>
        private void PrepararSolicitarChavePublicaREPPlus(RepUtilizado repDominio)
        {
            GerenciadorChavePublica gerenciadorSolicitCP = GerenciadorChavePublica.getInstance(repDominio);

            gerenciadorSolicitCP.OnNotificarChavePublica += new EventHandler<NotificarParaUsuarioEventArgs>(configGerais_OnNotificarParaUsuario);
            gerenciadorSolicitCP.DataCriacao = DateTime.Now;

            repDominio.TarefaAbstrata.Add(gerenciadorSolicitCP);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.SOLICITAR_CHAVE_PUBLICA;
        }
        
        /// <summary>
        /// Rep Plus daylight-saving task for record type 6, created with ChamadaPelaSenior set and
        /// reporting to ConfigHorarioVerao_OnNotificarParaUsuario.
        /// </summary>
        private void PrepararHorarioVeraoREPREPPlus(RepUtilizado repDominio)
        {
            GerenciadorConfigHorarioVeraoREPRepPlus gerenciadorConfigGerais = new GerenciadorConfigHorarioVeraoREPRepPlus(repDominio);
            gerenciadorConfigGerais.ChamadaPelaSenior = true;
            gerenciadorConfigGerais.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ConfigHorarioVerao_OnNotificarParaUsuario);
            gerenciadorConfigGerais.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigGerais);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIG_HORARIO_VERAO;
        }

        /// <summary>
        /// Non-Plus connection test. Both variants report to
        /// configAvancadas_OnNotificarResultadoConfig and are tagged CONFIGURACAO_AVANCADA.
        /// </summary>
        private void PrepararTesteConexao(RepUtilizado repDominio, bool isRepClient)
        {
            GerenciadorConfigREPClient gerenciadorConfigREPClient = GerenciadorConfigREPClient.getInstance(repDominio);
            gerenciadorConfigREPClient.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configAvancadas_OnNotificarResultadoConfig);
            gerenciadorConfigREPClient.RepClient = isRepClient;
            gerenciadorConfigREPClient.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigREPClient);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACAO_AVANCADA;
        }

        /// <summary>
        /// Rep Plus counterpart of PrepararTesteConexao, with the same handler and tag; the manager
        /// comes from the Rep Plus factory.
        /// </summary>
        private void PrepararTesteConexaoRepPlus(RepUtilizado repDominio, bool isRepClient)
        {
            GerenciadorConfigREPClientRepPlus gerenciadorConfigREPClient = GerenciadorConfigREPClientRepPlus.getInstance(repDominio);
            gerenciadorConfigREPClient.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configAvancadas_OnNotificarResultadoConfig);
            gerenciadorConfigREPClient.RepClient = isRepClient;
            gerenciadorConfigREPClient.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorConfigREPClient);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACAO_AVANCADA;
        }

        /// <summary>
        /// Queues template recovery from a non-Plus device. Results go to
        /// gerenciadorTemplateRecuperar_OnNotificarParaUsuario, and the model report goes to
        /// gerenciadorTemplate_OnNotificarModeloBIO.
        /// </summary>
        private void PrepararRecuperarTemplatesDoRep(RepUtilizado repDominio)
        {
            GerenciadorTemplatesBio gerenciadorTemplateRecuperar = GerenciadorTemplatesBio.getInstance(repDominio);
            gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplateRecuperar_OnNotificarParaUsuario);
            gerenciadorTemplateRecuperar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
            gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_RECUPERAR;
        }

        /// <summary>
        /// Rep Plus recovery. The manager class follows TecnologiaBio (1 selects
        /// GerenciadorTemplatesBioRepPlusSagem), and both classes are wired through the shared
        /// TarefasBioAbstract events.
        /// </summary>
        private void PrepararRecuperarTemplatesDoRepPlus(RepUtilizado repDominio)
        {
            TarefasBioAbstract gerenciadorTemplateRecuperar;
            if (repDominio.TecnologiaBio == 1)
            {
                gerenciadorTemplateRecuperar = GerenciadorTemplatesBioRepPlusSagem.getInstance(repDominio);
            }
            else
            {
                gerenciadorTemplateRecuperar = GerenciadorTemplatesBioRepPlus.getInstance(repDominio);
            }
            gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplateRecuperar_OnNotificarParaUsuario);
            gerenciadorTemplateRecuperar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
            gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_RECUPERAR;
        }

        /// <summary>
        /// Queues import of the templates listed in the R records for a non-Plus device. Records
        /// are marked processed before the task is queued. If anything throws, the device is
        /// released and nothing is queued. An empty list is still queued here, unlike the Rep Plus
        /// variant.
        /// </summary>
        private void PrepararImportarTemplatesDoRep(RepUtilizado repDominio)
        {
            try
            {
                EnvioREP envioBase = new EnvioREP();
                SortableBindingList<UsuarioBio> listaTemplatesEnvioImportar = envioBase.PesquisarEnvioTemplatesREPPorRep(repDominio.RepId, "R");
                GerenciadorTemplatesBio gerenciadorTemplateRecuperar = new GerenciadorTemplatesBio(repDominio);
                gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ImportarTemplates_OnNotificarParaUsuario);
                gerenciadorTemplateRecuperar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);

                // Records are marked processed before the manager receives the list. The failure
                // paths later call DesmarcarTemplatesEnvioRepProcessado, which undoes this for the
                // whole device.
                MarcarTemplatesEnvioRepProcessado(repDominio.RepId, listaTemplatesEnvioImportar);

                gerenciadorTemplateRecuperar.ListaUsuariosBio = listaTemplatesEnvioImportar;
                // The request message is built from the list, so the list must be assigned first.
                gerenciadorTemplateRecuperar.CarregarMsgSolicitUsuarioBio();

                gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_IMPORTAR;
            }
            catch (Exception)
            {
                EnvironmentHelper.LiberarRep(repDominio.RepId);
            }
        }

        /// <summary>
        /// Rep Plus import. With no R records, the send record is closed through
        /// AtualizarEnvioREPIniciado with an empty error and nothing is queued. Otherwise a new
        /// manager matching TecnologiaBio is created with its constructor rather than fetched from
        /// a factory.
        /// </summary>
        private void PrepararImportarTemplatesDoRepPlus(RepUtilizado repDominio)
        {
            try
            {
                EnvioREP envioBase = new EnvioREP();
                SortableBindingList<UsuarioBio> listaTemplatesEnvioImportar = envioBase.PesquisarEnvioTemplatesREPPorRepPlus(repDominio.RepId, "R");
                if (listaTemplatesEnvioImportar.Count > 0)
                {
                    TarefasBioAbstract gerenciadorTemplateRecuperar;
                    if (repDominio.TecnologiaBio == 1)
                    {
                        gerenciadorTemplateRecuperar = new GerenciadorTemplatesBioRepPlusSagem(repDominio);
                    }
                    else
                    {
                        gerenciadorTemplateRecuperar = new GerenciadorTemplatesBioRepPlus(repDominio);
                    }
                    gerenciadorTemplateRecuperar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ImportarTemplates_OnNotificarParaUsuario);
                    gerenciadorTemplateRecuperar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);

                    MarcarTemplatesEnvioRepProcessado(repDominio.RepId, listaTemplatesEnvioImportar);

                    gerenciadorTemplateRecuperar.ListaUsuariosBio = listaTemplatesEnvioImportar;
                    gerenciadorTemplateRecuperar.CarregarMsgSolicitUsuarioBio();

                    gerenciadorTemplateRecuperar.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(gerenciadorTemplateRecuperar);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_IMPORTAR;
                }
                else
                {
                    AtualizarEnvioREPIniciado(repDominio.RepId, "");
                }
            }
            catch (Exception)
            {
                EnvironmentHelper.LiberarRep(repDominio.RepId);
            }
        }

        /// <summary>
        /// Queues export of a non-Plus template batch. PlacaFim1_4K is false when ModeloFim is 1 or
        /// 4 and true for any other value, such as 0 or 2. It is set before
        /// CarregarMsgSolicitInclusaoUsuarioBio builds the message. An empty batch closes the send
        /// record instead of queuing a task.
        /// </summary>
        private void PrepararExportarTemplatesNoRep(RepUtilizado repDominio, int RepID, string RepDesc, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            if (ListaUsuariosBio.Count > 0)
            {
                GerenciadorTemplatesBio gerenciadorTemplateExportar = new GerenciadorTemplatesBio((RepBase)repDominio);
                gerenciadorTemplateExportar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplate_OnNotificarExportacaoParaUsuario);
                gerenciadorTemplateExportar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
                gerenciadorTemplateExportar.ListaUsuariosBioNoDb = ListaUsuariosBio;

                // Records are marked processed as soon as the task is built. The export handler
                // undoes this in every notification state except COM_MENSAGEM with success.
                MarcarTemplatesEnvioRepProcessado(RepID, ListaUsuariosBio);

                if (repDominio.ModeloFim == 1 ||
                    repDominio.ModeloFim == 4)
                {
                    gerenciadorTemplateExportar.PlacaFim1_4K = false;
                    gerenciadorTemplateExportar.CarregarMsgSolicitInclusaoUsuarioBio();
                }
                else
                {
                    gerenciadorTemplateExportar.PlacaFim1_4K = true;
                    gerenciadorTemplateExportar.CarregarMsgSolicitInclusaoUsuarioBio();
                }

                gerenciadorTemplateExportar.DataCriacao = DateTime.Now;
                repDominio.TarefaAbstrata.Add(gerenciadorTemplateExportar);
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_EXPORTAR;
            }
            else
            {
                AtualizarEnvioREPIniciado(RepID, "");
            }
        }

        /// <summary>
        /// Queues a Rep Plus exclusion batch. There is no empty-list check here. Records are marked
        /// processed first, and the manager comes from the factory matching TecnologiaBio. Results
        /// go to ExcluirTemplatesPlus_OnNotificarParaUsuario.
        /// </summary>
        private void PrepararExcluirTemplatesNoRepPlus(RepUtilizado repDominio, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            RepBase repBase = (RepBase)repDominio;
            EnvioREP envioREP = new EnvioREP();                        

            MarcarTemplatesEnvioRepProcessado(repDominio.RepId, ListaUsuariosBio);

            TarefasBioAbstract gerenciadorTemplateExcluir = null;
            if (repBase.TecnologiaBio == 1)
            {
                gerenciadorTemplateExcluir = GerenciadorTemplatesBioRepPlusSagem.getInstance(repBase);
            }
            else
            {
                gerenciadorTemplateExcluir = GerenciadorTemplatesBioRepPlus.getInstance(repBase);
            }
            gerenciadorTemplateExcluir.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ExcluirTemplatesPlus_OnNotificarParaUsuario);
            gerenciadorTemplateExcluir.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
            gerenciadorTemplateExcluir.ListaUsuariosBio = ListaUsuariosBio;

            gerenciadorTemplateExcluir.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorTemplateExcluir);
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_EXCLUSAO;
        }

        /// <summary>
        /// Marks each batch record processed, one employee at a time; with an empty list nothing is
        /// written.
        /// </summary>
        private void MarcarTemplatesEnvioRepProcessado(int RepID, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            EnvioREP envioBase = new EnvioREP();
            foreach (UsuarioBio usuBio in ListaUsuariosBio)
            {
                envioBase.AtualizarTemplatesEnvioREPProcessado(usuBio.EmpregadoId, RepID);
            }
        }

        /// <summary>
        /// Undoes the processed mark for every template record of the device at once, not just for
        /// one batch.
        /// </summary>
        private void DesmarcarTemplatesEnvioRepProcessado(int RepID)
        {
            EnvioREP envioBase = new EnvioREP();
            envioBase.AtualizarTemplatesEnvioREPDesfazerProcessado(RepID);
        }

        /// <summary>
        /// Rep Plus export. A non-empty batch is marked processed and queued with the manager
        /// matching TecnologiaBio. TipoTarefa is set on the manager and again on the list entry,
        /// which is the same object. An empty batch closes the send record, deletes the device's
        /// sent template records and stamps AguardaTemplate. Any exception is discarded without a
        /// log entry.
        /// </summary>
        private void PrepararExportarTemplatesNoRepPlus(RepUtilizado repDominio, int RepID, string RepDesc, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            try
            {
                if (ListaUsuariosBio.Count > 0)
                {
                    RepBase repBase = (RepBase)repDominio;
             
                    TarefasBioAbstract gerenciadorTemplateExportar = null;
                    if (repBase.TecnologiaBio == 1)
                    {
                        gerenciadorTemplateExportar = GerenciadorTemplatesBioRepPlusSagem.getInstance(repBase);
                    }
                    else
                    {
                        gerenciadorTemplateExportar = GerenciadorTemplatesBioRepPlus.getInstance(repBase);
                    }
                    gerenciadorTemplateExportar.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplate_OnNotificarExportacaoParaUsuario);
                    gerenciadorTemplateExportar.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);

                    MarcarTemplatesEnvioRepProcessado(RepID, ListaUsuariosBio);

                    gerenciadorTemplateExportar.ListaUsuariosBioNoDb = ListaUsuariosBio;

                    gerenciadorTemplateExportar.TipoTarefa = TIPO_TAREFA.TEMPLATES_EXPORTAR;
                    gerenciadorTemplateExportar.DataCriacao = DateTime.Now;
                    repDominio.TarefaAbstrata.Add(gerenciadorTemplateExportar);
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_EXPORTAR;
                }
                else
                {
                    EnvioREP envioBase = new EnvioREP();
                    AtualizarEnvioREPIniciado(RepID, "");
                    envioBase.ExcluirTemplatesEnviados(new EnvioRep() { Rep = RepID });

                    // AguardaTemplate records when template work last came up empty; the failure
                    // handlers stamp the same field.
                    Maquina.dicRepsDominio[RepID].AguardaTemplate = DateTime.Now;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Stores the biometric model reported by a template manager on the device entry. If that
        /// fails, the device is sent back to EstadoConectar, released, reloaded from storage and
        /// marked with EstadoEnvioTemplate 1. Errors during that recovery are dropped.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarModeloBIO(object sender, NotificarModeloBIOEventArgs e)
        {
            try
            {
                Maquina.dicRepsDominio[e.RepId].AtualizarModeloBio(e.RepId, e.ModeloBIO);
            }
            catch (Exception ex)
            {
                try
                {
                    Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    EnvironmentHelper.LiberarRep(e.RepId);
                    Maquina.dicRepsDominio[e.RepId].RepEnt = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    Maquina.dicRepsDominio[e.RepId].RepEnt.EstadoEnvioTemplate = 1;
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Handles the biometric model request queued by the Rep Plus configuration round. Success
        /// and failure are acted on only when more than one task is queued and the head is a Rep
        /// Plus template manager; with a single entry left, the switch does nothing for them.
        /// NENHUM refreshes the head's DataCriacao, and other results go to ValidarDefaultBio.
        /// </summary>
        void ModeloBio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = null;
            try
            {
                entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                ValidarNotificacaoBio(e, entRep);
                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 1)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlus ||
                                Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlusSagem)
                            {
                                FinalizarSucessoBIO(e, entRep);
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 1)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlus ||
                                Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorTemplatesBioRepPlusSagem)
                            {
                                ValidarFalhaBio(e, entRep); 
                            }
                        }
                        break;
                    default:
                        ValidarDefaultBio(e, entRep);
                        break;
                }
            }
            catch (Exception ex)
            {
                // When the device lookup itself failed, entRep is null. This recovery then stops
                // at the EstadoEnvioTemplate assignment, and TratarFalha is not reached.
                try
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    entRep.EstadoEnvioTemplate = 1;
                    TratarFalha(e.RepId);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Handles template-import results. The shared notification checks run first, then the
        /// result. Success closes the record, removes the head through TratarGerenciamento and sets
        /// EstadoEnvioTemplate to 3 on the cached entity. Failure records the error and counts a
        /// retry. The outer catch silently drops a missing device key.
        /// </summary>
        private void ImportarTemplates_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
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
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizarSucessoBIO(e, entRep);
                            Maquina.dicRepsDominio[e.RepId].RepEnt.EstadoEnvioTemplate = 3;
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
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
                    entRep.EstadoEnvioTemplate = 1;
                    TratarFalha(e.RepId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles template-recovery results with the same steps as the import handler, except that
        /// success does not set EstadoEnvioTemplate here; TratarGerenciamento sets it to 2 when the
        /// head is a recovery.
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
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizarSucessoBIO(e, entRep);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            ValidarFalhaBio(e, entRep);
                            break;
                        default:
                            ValidarDefaultBio(e,entRep);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    entRep.EstadoEnvioTemplate = 1;
                    TratarFalha(e.RepId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles Rep Plus exclusion results. The device entity is reloaded from storage rather
        /// than taken from the cache. The notification pass deletes the E records on success,
        /// including success without templates, and in the other states it undoes the processed
        /// marks. The result pass then removes the head or counts a retry.
        /// </summary>
        private void ExcluirTemplatesPlus_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    
                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                            // FINALIZADO_COM_SUCESSO_SEM_TEMPLATES deletes the E records here. In
                            // the result switch below it falls to the default case and matches
                            // nothing, so this handler does not remove the head.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO ||
                                e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO_SEM_TEMPLATES)
                            {
                                ExcluirTemplatesEnviados(e.RepId, "E");
                            }
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA)
                            {
                                // A COM_MENSAGEM failure counts a retry here and again in the
                                // result switch below, so Tentativas rises by two.
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                TratarFalha(e.RepId);
                            }
                            break;

                        case EnumEstadoNotificacaoParaUsuario.NENHUM:
                            EnvironmentHelper.LiberarRep(e.RepId);
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            TratarFalha(e.RepId);
                            Console.WriteLine("3 Sem sucesso On Notificar templates");
                            break;

                        case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            Console.WriteLine("4 Nenhum estado On Notificar templates");
                            break;
                        default:
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            Console.WriteLine("5  defalt estado On Notificar templates");
                            break;
                    }
                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;

                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            TemplateFinalizadoComSucesso(e, entRep);
                            break;

                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            Console.WriteLine("7  Falha final estado On Notificar templates");
                            FinalizarTarefa(e.RepId, "ExcluirTemplatesPlus_OnNotificarParaUsuario finalizadoComFalha");
                            if (e.Msg != "")
                            {
                                AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }
                            TratarFalha(e.RepId);
                            // Stamped after a failed batch; the empty-export path stamps the same
                            // field.
                            Maquina.dicRepsDominio[e.RepId].AguardaTemplate = DateTime.Now;
                            break;

                        default:
                            // No biometric users on the device. ModeloFim is set to modeloBIO, and
                            // the record is closed when the head is a recovery. The template list
                            // is then rebuilt from the head manager, and the head is removed.
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                            {
                                EnvioRep envioAux = new EnvioRep();
                                EnvioREP envioBaseAux = new EnvioREP();
                                envioAux.ModeloFim = modeloBIO;
                                envioAux.Rep = (long)e.RepId;
                                envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);

                                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR)
                                {
                                    AtualizarEnvioREP(e.RepId, "");
                                }
                                CarregarListaDeTemplates(e);
                                FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    entRep.EstadoEnvioTemplate = 1;
                    TratarFalha(e.RepId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the record with no error, releases the device and runs TratarGerenciamento, which
        /// removes the head. If any step throws, the catch repeats the release and
        /// TratarGerenciamento, records e.Msg and sends the device to EstadoConectar.
        /// </summary>
        private void FinalizarSucessoBIO(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            try
            {
                AtualizarEnvioREP(e.RepId, "");
                EnvironmentHelper.LiberarRep(e.RepId);
                TratarGerenciamento(e, entRep);
            }
            catch (Exception)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                TratarGerenciamento(e, entRep);
                AtualizarEnvioREP(e.RepId, e.Msg);
                Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }

        /// <summary>
        /// TratarGerenciamento runs first, so the head is removed before the error is recorded. An
        /// empty message is stored as the fixed communication-failure text, and then a retry is
        /// counted.
        /// </summary>
        private void ValidarFalhaBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            TratarGerenciamento(e, entRep);
            if (e.Msg != "")
            {
                AtualizarEnvioREP(e.RepId, e.Msg);
            }
            else
            {
                AtualizarEnvioREP(e.RepId, "Falha de comunicação");
            }
            TratarFalha(e.RepId);
        }

        /// <summary>
        /// Acts only on NENHUM_USUARIO_BIO; other unexpected results are ignored. The recovery
        /// check reads the head before TratarGerenciamento removes it.
        /// </summary>
        private void ValidarDefaultBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
            {
                EnvioRep envioAux = new EnvioRep();
                EnvioREP envioBaseAux = new EnvioREP();
                envioAux.ModeloFim = modeloBIO;
                envioAux.Rep = (long)e.RepId;
                envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);
                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR)
                {
                    AtualizarEnvioREP(e.RepId, "");
                }
                CarregarListaDeTemplates(e);
                TratarGerenciamento(e, entRep);
            }
        }

        private void ValidarNotificacaoBio(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO &&
                        (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count == 0 ||
                        (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_EXPORTAR &&
                        Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].StatusProcesso == STATUS_PROCESSO_TAREFA.FINALIZADA_COM_SUCESSO)))
                    {
                        ExcluirTemplatesEnviados(e.RepId, "I");
                    }
                    break;
                case EnumEstadoNotificacaoParaUsuario.NENHUM:
                    // Uses the instance fields envioRep and envioBase; envioRep is replaced here,
                    // so its earlier contents are lost.
                    envioRep = new EnvioRep();
                    envioRep.AcaoTemplate = "R";
                    envioRep.Rep = (long)e.RepId;
                    envioRep.empregadorID = (long)entRep.EmpregadorId;
                    envioBase.ExcluirTemplatesRecebidosSenior(envioRep);
                    EnvironmentHelper.LiberarRep(e.RepId);
                    if (e.Msg.Equals("37"))
                    {
                        Maquina.dicRepsDominio[e.RepId].Tentativas++;
                        // Tentativas > 4 first holds on the fifth increment from 0, whether this
                        // check or TratarFalha made the increments.
                        if (Maquina.dicRepsDominio[e.RepId].Tentativas > 4)
                        {
                            ExcluirTemplatesEnviados(e.RepId, "E");
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies result-specific bookkeeping according to the head's type, then removes the head.
        /// For a recovery, success writes ModeloFim through AtualizarModeloPlacaFIM and rebuilds
        /// the template list, while NENHUM_USUARIO_BIO only writes ModeloFim; every outcome sets
        /// EstadoEnvioTemplate to 2. Exclusion and export close the record on success, and import
        /// also sets EstadoEnvioTemplate to 3. With an empty queue only a log line is written.
        /// Exceptions record e.Msg or the default text.
        /// </summary>
        private void TratarGerenciamento(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            try
            {
                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                {
                    switch (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa)
                    {
                        case TIPO_TAREFA.TEMPLATES_RECUPERAR:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                            {
                                AtualizarModeloPlacaFIM(e);
                                CarregarListaDeTemplates(e);
                            }
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                            {
                                AtualizarModeloPlacaFIM(e);
                            }
                            entRep.EstadoEnvioTemplate = 2;
                            break;
                        case TIPO_TAREFA.TEMPLATES_EXCLUSAO:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            break;
                        case TIPO_TAREFA.TEMPLATES_IMPORTAR:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                            {
                                entRep.EstadoEnvioTemplate = 3;
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            break;
                        case TIPO_TAREFA.TEMPLATES_EXPORTAR:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            break;
                    }
                    FinalizarTarefa(e.RepId, "TratarGerenciamento");
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception", "Não existe tarefa em espera " + e.RepDesc + " notifacao " + e.EstadoNotificacao);
                }
            }
            catch (Exception)
            {
                if (e.Msg != "")
                {
                    AtualizarEnvioREP(e.RepId, e.Msg);
                }
                else
                {
                    AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                }
            }
        }

        /// <summary>
        /// Compares the FIM board type reported by the device with the technology registered for
        /// it. When they differ, it writes a warning to the device log and to the exception log:
        /// board 0 expects 7, board 1 expects 8 and board 2 expects 1. Other board values and
        /// matching pairs log nothing, and no data is changed.
        /// </summary>
        void ValidaModeloBiometrico(NotificarTipoPlacaFIMEventArgs e)
        {
            RepBase repBase = new RepBase();
            Entidade.RepBase rep = repBase.PesquisarRepPorIDRepSenior(e.repId);
            switch (e.TipoPlacaFim)
            {
                case 0: //LFD
                    if (rep.TecnologiaBiometrica != 7)
                    {
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("         O LEITOR DO EQUIPAMENTO É LFD - NITGEN.", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LFD - NITGEN. - REP: " + rep.RepIdSenior);
                    }
                    break;
                case 1: //LC
                    if (rep.TecnologiaBiometrica != 8)
                    {
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("O LEITOR DO EQUIPAMENTO É LC - CAMA.", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LC - CAMA. - REP: " + rep.RepIdSenior);

                    }
                    break;
                case 2: //LM
                    if (rep.TecnologiaBiometrica != 1)
                    { 
                        SeniorLogs.getInstance().GravarLog("ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. ", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("         O LEITOR DO EQUIPAMENTO É LM - SAGEM.", rep.RepIdSenior);
                        SeniorLogs.getInstance().GravarLog("exception", "ATENÇÃO: O LEITOR CADASTRADO NA SENIOR É DIFERENTE DO EQUIPAMENTO. O LEITOR DO EQUIPAMENTO É LM - SAGEM. - REP: " + rep.RepIdSenior);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes ModeloFim on the send record without assigning it first, so the stored value is
        /// whatever a new EnvioRep carries.
        /// </summary>
        void AtualizarModeloPlacaFIM(NotificarParaUsuarioEventArgs e)
        {
            EnvioRep envioAux = new EnvioRep();
            EnvioREP envioBaseAux = new EnvioREP();
            envioAux.Rep = (long)e.RepId;
            envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);
        }

        /// <summary>
        /// Handles export results for both device families. Its flow mirrors the Rep Plus exclusion
        /// handler, and each step is also written to the device log under a numbered message. The
        /// failure catch sends the device to EstadoConectar, reloads it and sets
        /// EstadoEnvioTemplate to 1, without counting a retry.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarExportacaoParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                            {
                                ExcluirTemplatesEnviados(e.RepId, "I");
                                SeniorLogs.getInstance().GravarLog("1 On Notificar templates sucesso", entRep.RepIdSenior);
                            }
                            else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA)
                            {
                                // COM_MENSAGEM with failure counts a retry here and again in the
                                // result switch, as in the exclusion handler.
                                DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                                TratarFalha(e.RepId);
                                SeniorLogs.getInstance().GravarLog("2 Falha On Notificar templates", entRep.RepIdSenior);
                            }
                            break;

                        case EnumEstadoNotificacaoParaUsuario.NENHUM:
                            EnvironmentHelper.LiberarRep(e.RepId);
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                            TratarFalha(e.RepId);
                            SeniorLogs.getInstance().GravarLog("3 Sem sucesso On Notificar templates", entRep.RepIdSenior);
                            break;

                        case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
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
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;

                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            SeniorLogs.getInstance().GravarLog("6  Sucesso estado On Notificar templates", entRep.RepIdSenior);
                            TemplateFinalizadoComSucesso(e, entRep);
                            break;

                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            SeniorLogs.getInstance().GravarLog("7  Falha final estado On Notificar templates", entRep.RepIdSenior);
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
                            Maquina.dicRepsDominio[e.RepId].AguardaTemplate = DateTime.Now;

                            break;

                        default:
                            if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                            {
                                EnvioRep envioAux = new EnvioRep();
                                EnvioREP envioBaseAux = new EnvioREP();
                                envioAux.ModeloFim = modeloBIO;
                                envioAux.Rep = (long)e.RepId;
                                envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);

                                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR)
                                {
                                    AtualizarEnvioREP(e.RepId, "");
                                }
                                CarregarListaDeTemplates(e);
                                FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                            }
                            break;
                    }                    
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    entRep.EstadoEnvioTemplate = 1;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Counts a failure and picks the next machine state. After the increment, a count of four
        /// or less retries through EstadoExecutarTarefas, and a higher count goes back to
        /// EstadoConectar. Example: 0 becomes 1 and retries; 4 becomes 5 and reconnects. In this
        /// class only TemplateFinalizadoComSucesso resets the counter. Any exception falls back to
        /// EstadoConectar.
        /// </summary>
        private static void TratarFalha(int repId)
        {
            try
            {
                Maquina.dicRepsDominio[repId].Tentativas++;
                if (Maquina.dicRepsDominio[repId].Tentativas > 4)
                {
                    Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                }
                else
                {
                    Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                }
            }
            catch (Exception)
            {
                Maquina.dicRepsDominio[repId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
        }

        /// <summary>
        /// After a template success, removes the head and closes the record according to the head's
        /// type. Tentativas is reset to 0 first. For a recovery, ModeloFim is also written from
        /// modeloBIO, and the template list is rebuilt after the head has been removed. A
        /// NENHUM_USUARIO_BIO result removes the head, closes the record and releases the device.
        /// On exception the device is released, the head removed, the record given e.Msg and the
        /// state set to EstadoConectar.
        /// </summary>
        private void TemplateFinalizadoComSucesso(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep)
        {
            try
            {

                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                {
                    Maquina.dicRepsDominio[e.RepId].Tentativas = 0;
                    if (Maquina.dicRepsDominio.ContainsKey(e.RepId))
                    {
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {

                            TIPO_TAREFA tarefaAtual = Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa;
                            switch (tarefaAtual)
                            {

                                case TIPO_TAREFA.TEMPLATES_RECUPERAR:
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_RECUPERAR ");
                                        EnvioRep envioAux = new EnvioRep();
                                        EnvioREP envioBaseAux = new EnvioREP();
                                        envioAux.ModeloFim = modeloBIO;
                                        envioAux.Rep = (long)e.RepId;
                                        envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);
                                        CarregarListaDeTemplates(e);
                                    }
                                    else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso nenhumUsuarioBioCadastrados");
                                        EnvioRep envioAux = new EnvioRep();
                                        EnvioREP envioBaseAux = new EnvioREP();
                                        envioAux.ModeloFim = modeloBIO;
                                        envioAux.Rep = (long)e.RepId;
                                        envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);
                                    }
                                    break;

                                case TIPO_TAREFA.TEMPLATES_EXCLUSAO:
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO ||
                                        e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO_SEM_TEMPLATES)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_EXCLUSAO");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;

                                case TIPO_TAREFA.TEMPLATES_IMPORTAR:
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_IMPORTAR -> finalizadoComSucesso");
                                    }
                                    break;

                                case TIPO_TAREFA.TEMPLATES_EXPORTAR:
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso TEMPLATES_EXPORTAR -> finalizadoComSucesso");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;
                                case TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA:
                                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                                    {
                                        FinalizarTarefa(e.RepId, "TemplateFinalizadoComSucesso SOLICITAR_MODELO_BIOMETRIA -> finalizadoComSucesso");
                                        AtualizarEnvioREP(e.RepId, "");
                                    }
                                    break;
                                default:
                                    FinalizarTarefa(e.RepId, "Default -> finalizadoComSucesso");
                                    AtualizarEnvioREP(e.RepId, "");
                                    break;
                            }
                        }
                        else
                        {
                            // With an empty queue there is nothing to remove, so only a log line
                            // is written.
                            SeniorLogs.getInstance().GravarLog("Tarefa de template já foi finalizada", entRep.RepIdSenior);
                        }
                    }
                }
                else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                {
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
        /// Handles the biometric request queued by the non-Plus configuration round. It reloads the
        /// device, logs the notification and the result, then applies the same two passes as the
        /// export handler, except that failures record the error without counting a retry.
        /// </summary>
        private void TemplateInnerRep_OnAjusteBio(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                try { SeniorLogs.getInstance().GravarLog("Notificacao " + e.EstadoNotificacao + " Resultado " + e.EstadoResultadoProcesso, entRep.RepIdSenior); }
                catch (Exception ex) { SeniorLogs.getInstance().GravarLog("exception", ex.Message); }
                switch (e.EstadoNotificacao)
                {
                    case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                        if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                        {
                            ExcluirTemplatesEnviados(e.RepId, "I");
                        }
                        else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA)
                        {
                            DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        }
                        break;

                    case EnumEstadoNotificacaoParaUsuario.NENHUM:
                        EnvironmentHelper.LiberarRep(e.RepId);
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;

                    case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;

                    default:
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                        break;
                }

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        TemplateFinalizadoComSucesso(e, entRep);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        FinalizarTarefa(e.RepId, "TemplateInnerRep_OnAjusteBio finalizadoComFalha");
                        if (e.Msg != "")
                        {
                            AtualizarEnvioREP(e.RepId, e.Msg);
                        }
                        else
                        {
                            AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                        }

                        break;

                    default:
                        // Here the head is removed before its type is checked, so the recovery
                        // test and CarregarListaDeTemplates see the entry that followed it.
                        if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                        {
                            FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                            EnvioRep envioAux = new EnvioRep();
                            EnvioREP envioBaseAux = new EnvioREP();
                            envioAux.ModeloFim = modeloBIO;
                            envioAux.Rep = (long)e.RepId;
                            envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);

                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR)
                            {
                                AtualizarEnvioREP(e.RepId, "");
                            }
                            CarregarListaDeTemplates(e);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Handles non-Plus exclusion results with the same two passes. Unlike the other template
        /// handlers it has no outer try, so an exception here reaches the code that raised the
        /// event.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarExcluirUsuarios(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
            MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
            try { SeniorLogs.getInstance().GravarLog("Notificacao " + e.EstadoNotificacao + " Resultado " + e.EstadoResultadoProcesso, entRep.RepIdSenior); }
            catch (Exception ex) { SeniorLogs.getInstance().GravarLog("exception", ex.Message); }
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                    {
                        ExcluirTemplatesEnviados(e.RepId, "I");
                    }
                    else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA)
                    {
                        DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                    }
                    break;

                case EnumEstadoNotificacaoParaUsuario.NENHUM:
                    EnvironmentHelper.LiberarRep(e.RepId);
                    DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                    break;

                case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                    DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                    break;

                default:
                    DesmarcarTemplatesEnvioRepProcessado(e.RepId);
                    break;
            }

            switch (e.EstadoResultadoProcesso)
            {
                case EnumEstadoResultadoFinalProcesso.NENHUM:
                    AtualizarDataCriacao(e.RepId);
                    break;
                case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                    TemplateFinalizadoComSucesso(e, entRep);
                    break;
                case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                    FinalizarTarefa(e.RepId, "gerenciadorTemplate_OnNotificarExcluirUsuarios finalizadoComFalha");
                    if (e.Msg != "")
                    {
                        AtualizarEnvioREP(e.RepId, e.Msg);
                    }
                    else
                    {
                        AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                    }

                    break;

                default:
                    if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.NENHUM_USUARIO_BIO)
                    {
                        FinalizarTarefa(e.RepId, "GerenciadorTemplate nenhumUsuarioBioCadastrados");
                        EnvioRep envioAux = new EnvioRep();
                        EnvioREP envioBaseAux = new EnvioREP();
                        envioAux.ModeloFim = modeloBIO;
                        envioAux.Rep = (long)e.RepId;
                        envioBaseAux.AtualizarEnvioREPModeloFim(envioAux);

                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.TEMPLATES_RECUPERAR)
                        {
                            AtualizarEnvioREP(e.RepId, "");
                        }
                        CarregarListaDeTemplates(e);
                    }
                    break;
            }
        }

        /// <summary>
        /// Refreshes the head's DataCriacao on progress notifications, which restarts the 30-minute
        /// stall window. A task that reports every few minutes is therefore never cancelled by
        /// CancelarTarefaMuitoTempoParada.
        /// </summary>
        private void AtualizarDataCriacao(int repId)
        {
            if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
            {
                Maquina.dicRepsDominio[repId].TarefaAbstrata[0].DataCriacao = DateTime.Now;
            }
        }

        private void ExcluirTemplatesEnviados(int RepId, string Acao)
        {
            EnvioRep envio = new EnvioRep();
            EnvioREP envioBase = new EnvioREP();
            envio.AcaoTemplate = Acao;
            envio.Rep = (long)RepId;
            envioBase.ExcluirTemplatesEnviadosSenior(envio);
        }

        /// <summary>
        /// Rebuilds the device's stored template list from what the head manager read. It deletes
        /// the device's current lists and reads ListaUsuariosBio from the head, cast to the class
        /// matching the device. It fills in name, id and password from employees matched by PIS or
        /// CPF, and stores each kept entry with Acao A and Status 1. Finally it marks the send
        /// record sent. Any exception only releases the device.
        /// </summary>
        private void CarregarListaDeTemplates(NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Empregador empregadorPesquisa = new Empregador();
                Entidade.Empregador empregador = empregadorPesquisa.PesquisarEmpregadorDeUmREP(e.RepId);

                ExcluirListasDeTemplatesRep(Maquina.dicRepsDominio[e.RepId].RepEnt);

                SortableBindingList<UsuarioBio> listaUsuBio= null;
                // listaUsuBio stays null when the queue is empty. The loops below then throw, and
                // the catch releases the device.
                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                {
                    Entidade.RepBase REP = Maquina.dicRepsDominio[e.RepId].RepEnt;
                    // The class is chosen from the entity's TecnologiaBiometrica and TerminalId,
                    // not from the TecnologiaBio used when the task was queued. A head of another
                    // class makes the cast throw.
                    if (REP.TecnologiaBiometrica == 1)
                    {
                        GerenciadorTemplatesBioRepPlusSagem geren = (GerenciadorTemplatesBioRepPlusSagem)Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0];
                        listaUsuBio = geren.ListaUsuariosBio;
                    }
                    else if (MaquinaUtils.isRepPlus(REP.TerminalId))
                    {
                        GerenciadorTemplatesBioRepPlus geren = (GerenciadorTemplatesBioRepPlus)Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0];
                        listaUsuBio = geren.ListaUsuariosBio;
                    }
                    else
                    {
                        GerenciadorTemplatesBio geren = (GerenciadorTemplatesBio)Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0];
                        listaUsuBio = geren.ListaUsuariosBio;
                    }
                }

                Empregado empregadoPesquisa = new Empregado();
                List<Entidade.Empregado> listaEmpregados = empregadoPesquisa.PesquisarListaEmpregadosPorEmpregador(empregador.EmpregadorId);
                // Employee matching runs only when the employer has employees; otherwise the
                // entries keep the values read from the device.
                if (listaEmpregados.Count > 0)
                {
                    foreach (UsuarioBio usuBio in listaUsuBio)
                    {
                        try
                        {
                            // Matches the PIS left-padded with zeros to 12 characters, or the CPF
                            // padded to 11, against the device values as they are. Example: a
                            // stored PIS of 1234567890 becomes 001234567890. The first match wins,
                            // and an exception for one entry skips only that entry.
                            Entidade.Empregado empregado = listaEmpregados.Find(x => (x.Pis.Trim().PadLeft(12, '0') == usuBio.Pis) || (x.Cpf.Trim().PadLeft(11, '0') == usuBio.Cpf));
                            if (empregado != null)
                            {
                                usuBio.Nome = empregado.Nome;
                                usuBio.EmpregadoId = empregado.EmpregadoId;
                                usuBio.Senha = empregado.Senha;
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                EnvioREP envioBase = new EnvioREP();
                EnvioRep envioAux = envioBase.PesquisarEnvioREPPorRep(e.RepId);

                // Storing happens after matching, so where a match exists the employee's name, id
                // and password replace the device values.
                if (listaUsuBio.Count > 0)
                {
                    foreach (UsuarioBio usuBio in listaUsuBio)
                    {
                        // Entries whose name still contains the placeholder text are not stored.
                        // Null templates and passwords are stored as empty strings.
                        if (!usuBio.Nome.Contains("Nome não cadastrado."))
                        {
                            EnvioTemplatesRep envioTemplatesAux = new EnvioTemplatesRep();
                            envioTemplatesAux.empregadorID = empregador.EmpregadorId;
                            envioTemplatesAux.empregadoID = usuBio.EmpregadoId;
                            envioTemplatesAux.Rep = e.RepId;
                            envioTemplatesAux.Cartao = usuBio.IdBiometria;
                            envioTemplatesAux.Template1 = usuBio.Template1 == null ? "" : usuBio.Template1;
                            envioTemplatesAux.Template2 = usuBio.Template2 == null ? "" : usuBio.Template2;
                            envioTemplatesAux.Nome = usuBio.Nome;
                            envioTemplatesAux.Status = 1;
                            envioTemplatesAux.Senha = usuBio.Senha == null ? "" : usuBio.Senha;
                            envioTemplatesAux.Acao = "A";
                            envioBase.InserirTemplatesREPAtualizadoSenior(envioTemplatesAux);
                            System.Threading.Thread.Sleep(10);
                        }
                    }
                }
                // The ID comes from envioBase.Id after PesquisarEnvioREPPorRep on the same helper;
                // envioAux itself is not written back.
                EnvioRep env = new EnvioRep();
                env.Enviado = true;
                env.ID = envioBase.Id;

                envioBase.AtualizarEnvioREP(env);
            }
            catch (Exception)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
            }
        }

        /// <summary>
        /// Re-checks the send records reported as sent, skipping those with an empty or R template
        /// action. A record with no error has its pending template records deleted. A record with
        /// an error has it cleared and is re-inserted as not sent, unless an equal record exists.
        /// The device is then sent to EstadoGerarTarefas so its tasks are built again. Each
        /// record's device must be in Maquina.dicRepsDominio, or the indexer throws.
        /// </summary>
        public void ValidarEnvioTemplate(EnvioREP envio)
        {
            Entidade.RepBase repBase = new Entidade.RepBase();
            List<EnvioRep> lista = envio.PesquisarEnvioREPEnviados();
            foreach (EnvioRep envioAux in lista)
            {
                repBase = Maquina.dicRepsDominio[Convert.ToInt32(envioAux.Rep)].RepEnt;
                string ip = repBase.Ip;
                if (!envioAux.AcaoTemplate.Equals("") && !envioAux.AcaoTemplate.Equals("R"))
                {
                    if (envioAux.Erro.Equals(""))
                    {
                        envio.ExcluirTemplatesEnviadosSenior(envioAux);
                    }
                    else
                    {
                        envioAux.Erro = "";
                        envioAux.Enviado = false;
                        // ExisteEnvioRep keeps a second identical pending record from being
                        // inserted when the same failure is seen twice.
                        if (!envio.ExisteEnvioRep(envioAux))
                        {
                            envio.InserirEnvioREP(envioAux);
                        }
                        Maquina.dicRepsDominio[Convert.ToInt32(envioAux.Rep)].EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the device's stored template list for its employer before
        /// CarregarListaDeTemplates inserts the new one.
        /// </summary>
        private void ExcluirListasDeTemplatesRep(Entidade.RepBase repA)
        {
            EnvioREP envioBase = new EnvioREP();
            EnvioTemplatesRep envio = new EnvioTemplatesRep();
            envio.empregadorID = repA.EmpregadorId;
            envio.Rep = repA.RepId;
            envioBase.ExcluirTemplatesREP(envio);
        }

        /// <summary>
        /// Closes the device's send record returned by PesquisarEnvioREPPorRep: Enviado becomes
        /// true, and Erro is set to the text after the first dash. Example: 12-Falha gives Falha,
        /// 12 - Falha keeps the leading space, and text with no dash is kept whole because IndexOf
        /// returns -1. The device is released whether or not this succeeds, so callers that also
        /// release it do so twice.
        /// </summary>
        private void AtualizarEnvioREP(int RepId, string msgErro)
        {
            Entidade.RepBase repA = null;
            try
            {
                repA = repPesquisa.PesquisarRepPorIDRepSenior(RepId);
                EnvioREP envioBase = new EnvioREP();
                EnvioRep envioAux = new EnvioRep();
                envioAux = envioBase.PesquisarEnvioREPPorRep(RepId);
                envioAux.Enviado = true;
                envioAux.Erro = msgErro.Substring((msgErro.IndexOf("-") + 1));
                envioAux.ID = envioBase.Id;
                envioBase.AtualizarEnvioREP(envioAux);
                EnvironmentHelper.LiberarRep(RepId);
            }
            catch
            {
                EnvironmentHelper.LiberarRep(RepId);
            }
        }

        /// <summary>
        /// Maps the head's template TipoTarefa to a ProcessoTemplates value; any other type returns
        /// the value passed in unchanged.
        /// </summary>
        private static ProcessoTemplates ProcessarTarefasTemplates(RepUtilizado repDominio, ProcessoTemplates tipoProcessamento)
        {
            switch (repDominio.TarefaAbstrata[0].TipoTarefa)
            {
                case TIPO_TAREFA.TEMPLATES_EXCLUSAO:
                    tipoProcessamento = ProcessoTemplates.EXCLUIR;
                    break;

                case TIPO_TAREFA.TEMPLATES_IMPORTAR:
                    tipoProcessamento = ProcessoTemplates.IMPORTAR;
                    break;

                case TIPO_TAREFA.TEMPLATES_EXPORTAR:
                    tipoProcessamento = ProcessoTemplates.EXPORTAR;
                    break;

                case TIPO_TAREFA.TEMPLATES_RECUPERAR:
                    tipoProcessamento = ProcessoTemplates.RECUPERAR;
                    break;

                case TIPO_TAREFA.SOLICITAR_MODELO_BIOMETRIA:
                    tipoProcessamento = ProcessoTemplates.PEGAR_MODELO;
                    break;
            }
            return tipoProcessamento;
        }

        /// <summary>
        /// Stall check for a head that is already in progress. Past the time limit below, counted
        /// from DataCriacao in either direction, the head is removed and the device released.
        /// Otherwise a progress line is logged when the whole seconds since DataLogSenior are a
        /// multiple of 50. That depends on the poll landing on that exact second: 100 seconds logs,
        /// 101 does not.
        /// </summary>
        private void CancelarTarefaMuitoTempoParada(RepUtilizado repDominio)
        {
            string texto;
            DateTime dataAtual = DateTime.Now;
            TimeSpan diferenca = dataAtual.Subtract(repDominio.TarefaAbstrata[0].DataCriacao);
            // Verificar se a tarefa está parada por 30 minutos
            if (Math.Abs(diferenca.TotalMinutes) > 30)
            {
                FinalizarTarefa(repDominio.RepId, "Tarefa cancelada por estar muito tempo parada");
                EnvironmentHelper.LiberarRep(repDominio.RepId);
            }
            else
            {
                try
                {
                    // Convert.ToInt64 rounds the absolute seconds to the nearest whole number
                    // before the modulo.
                    long segundoDiferenca = Convert.ToInt64(Math.Abs(DateTime.Now.Subtract(repDominio.TarefaAbstrata[0].DataLogSenior).TotalSeconds));
                    if (segundoDiferenca % 50 == 0)
                    {
                        texto = string.Format("Tarefa Atual ->  {0} ", repDominio.TarefaAbstrata[0].TipoTarefa.ToString());
                        SeniorLogs.getInstance().GravarLog(texto, repDominio.RepIdSenior);
                    }
                }
                catch (Exception erro)
                {
                    Console.WriteLine(erro.Message);
                }
            }
        }

        /// <summary>
        /// Responsável por Finalizar tarefas das máquinas de estado
        /// </summary>
        /// <param name="repId">parametro que representa o código de identificação do REP</param>
        private void FinalizarTarefa(int repId, string situacao)
        {
            // Removes the head of the device's queue when it is not EM_ESPERA. EncerrarConexao is
            // called first, then RemoveAt(0), and the device is released when the queue becomes
            // empty. The count is checked once without the lock and again inside the lock on
            // Maquina.dicRepsDominio, because the queue can change in between.
            try
            {
                RepBio repBioPesquisa = new RepBio();
                // The device is read through RepBio only to get RepIdSenior for the log lines.
                Entidade.RepBase repA = repBioPesquisa.PesquisarRepPorID(repId);
                if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
                {
                    SeniorLogs.getInstance().GravarLog("Tentando finalizar tarefa " + Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa + " -> retorno " + situacao, repA.RepIdSenior);
                    lock (Maquina.dicRepsDominio)
                    {
                        if (Maquina.dicRepsDominio.ContainsKey(repId))
                        {
                            if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count > 0)
                            {
                                SeniorLogs.getInstance().GravarLog("Tarefa Finalizada " + Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa, repA.RepIdSenior);
                                // A head still EM_ESPERA has not been started by ExecutarTarefas,
                                // so it is kept. A finish event for a task that never started
                                // therefore removes nothing.
                                if (Maquina.dicRepsDominio[repId].TarefaAbstrata[0].StatusProcesso != STATUS_PROCESSO_TAREFA.EM_ESPERA)
                                {
                                    SeniorLogs.getInstance().GravarLog(String.Format("Tarefa {0} removida -> retorno {1}", Maquina.dicRepsDominio[repId].TarefaAbstrata[0].TipoTarefa, situacao), repA.RepIdSenior);
                                    Maquina.dicRepsDominio[repId].TarefaAbstrata[0].EncerrarConexao();
                                    Maquina.dicRepsDominio[repId].TarefaAbstrata.RemoveAt(0);
                                    // The device is released here only when the queue empties;
                                    // otherwise it stays in use for the next task.
                                    if (Maquina.dicRepsDominio[repId].TarefaAbstrata.Count <= 0)
                                    {
                                        EnvironmentHelper.LiberarRep(repId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.Message == "Object reference not set to an instance of an object." ||
                    ex.Message == "Referência de objeto não definida para uma instância de um objeto.")
                {
                    SeniorLogs.getInstance().GravarLog("exception", "FALHA AO FINALIZAR TAREFA REP ID:" + repId.ToString() + " -  SITUACAO: " + situacao + " - Exception : " + ex.Message + " - Source: " + ex.Source + " - StackTrace: " + ex.StackTrace + " - InnerExeption: " + ex.InnerException);
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("exception", "FALHA AO FINALIZAR TAREFA REP ID:" + repId.ToString() + " -  SITUACAO: " + situacao + " - Exception : " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Rep Plus collector; unlike the non-Plus collector, no connection-closed event is wired
        /// here. TipoTarefa follows the same manual rule.
        /// </summary>
        private void PrepararColetarAFDRepPlus(RepBase repDominio, bool manual)
        {
            GerenciadorColetaAFDRepPlus gerenciadorColetaAFD = GerenciadorColetaAFDRepPlus.getInstance(repDominio);
            gerenciadorColetaAFD.OnNotificarInicioColeta += new EventHandler<NotificarInicioColetaEventArgs>(ColetaAutomatica_OnNotificarInicioColeta);
            gerenciadorColetaAFD.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaAFD_OnNotificarParaUsuario);
            gerenciadorColetaAFD.OnNotificarBilhetesProcessadosParaUsuario += new EventHandler<NotificarTotBilhetesParaUsuarioEventArgs>(ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario);
            gerenciadorColetaAFD.coletaManual = manual;
            gerenciadorColetaAFD.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorColetaAFD);
            if (manual)
            {
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_AFD;
            }
            else
            {
                repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_NSRINICIAL;
            }

        }
        
        /// <summary>
        /// Responsável por atualizar o envio
        /// </summary>
        /// <param name="RepId">Identificador do equipamento</param>
        /// <param name="msgErro">Mensagem de erro</param>
        private void AtualizarEnvioREPIniciado(int RepId, string msgErro)
        {
            // Same steps as AtualizarEnvioREP, including the dash rule and the release on both
            // paths, but the record is written through AtualizarEnvioREPSenior.
            Entidade.RepBase repA = null;
            try
            {
                repA = repPesquisa.PesquisarRepPorIDRepSenior(RepId);
                EnvioREP envioBase = new EnvioREP();
                EnvioRep envioAux = new EnvioRep();
                envioAux = envioBase.PesquisarEnvioREPPorRep(RepId);
                envioAux.Enviado = true;
                envioAux.Erro = msgErro.Substring((msgErro.IndexOf("-") + 1));
                envioAux.ID = envioBase.Id;
                envioBase.AtualizarEnvioREPSenior(envioAux);
                EnvironmentHelper.LiberarRep(RepId);
            }
            catch
            {
                EnvironmentHelper.LiberarRep(RepId);
            }
        }

        #region Implementação dos Eventos

        // INFORMA INICIO COLETA
        void ColetaAutomatica_OnNotificarInicioColeta(object sender, NotificarInicioColetaEventArgs e)
        {
            // Logs the start of a collection; if the device lookup fails, the head is removed.
            try
            {
                RepBio repBioPesquisa = new RepBio();
                Entidade.RepBase repBase = repBioPesquisa.PesquisarRepPorID(e.RepId);
                SeniorLogs.getInstance().GravarLog("Iniciou o processo de coleta!", repBase.RepIdSenior);
            }
            catch (Exception ex)
            {
                FinalizarTarefa(e.RepId, "Erro na coleta");
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }

        }

        // Notificações de usuarios
        void EmpregadorConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // Handles Rep Plus employer configuration. The cache lookup is outside the try, so a
            // missing device key reaches the event raiser. On NENHUM the shared first pass may
            // release the device and close the record. Success and failure remove the head only
            // while it is still a GerenciadorConfigEmpregadorRepPlus, so a late event cannot
            // remove a different task.
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        // FinalizadoComSucesso runs with enviouEmpregados true before the head is
                        // removed, so on a Rep Plus it also marks the device synchronized and
                        // closes the record.
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        { 
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadorRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "FinalizadoComSucesso");                            
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        { 
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadorRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                            }
                        }
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        void EmpregadosConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // Handles Rep Plus employees configuration, which PrepararAtualizacaoEmpregados also
            // queues. It uses the same head-type guard as the employer handler, and failures are
            // also written to the exception log.
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadosRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "FinalizadoComSucesso");                            
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregadosRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "Finalizada com falha -> " + e.Msg);
                            }
                            else if (e.Msg.Contains("VERIFIQUE O ENVIO DA LISTA"))
                            {
                                // When the head is some other task and the message contains
                                // VERIFIQUE O ENVIO DA LISTA, the connection of every queued task
                                // is closed and the current head is removed; the other entries
                                // stay queued.
                                FinalizarTodasTarefas(e);
                                FinalizarTarefa(e.RepId, "Finalizada com falha -> " + e.Msg);
                            }
                        }
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        SeniorLogs.getInstance().GravarLog("exception", e.Msg);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        /// <summary>
        /// Calls EncerrarConexao on every queued task without removing any of them; an exception
        /// stops the loop and is discarded.
        /// </summary>
        private static void FinalizarTodasTarefas(NotificarParaUsuarioEventArgs e)
        {
            try
            {
                foreach (TarefaAbstrata tarefa in Maquina.dicRepsDominio[e.RepId].TarefaAbstrata)
                {
                    tarefa.EncerrarConexao();
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Rep Plus daylight-saving step of the configuration round, guarded by the
        /// GerenciadorConfigHorarioVeraoREPRepPlus head type in the same way as the employer
        /// handler.
        /// </summary>
        void HorarioVeraoConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigHorarioVeraoREPRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigHorarioVeraoREPRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                            }
                        }
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        /// <summary>
        /// Rep Plus password step, guarded by the GerenciadorConfigSenhasREPRepPlus head type.
        /// </summary>
        void SenhasConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigSenhasREPRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            }
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                        {
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigSenhasREPRepPlus)
                            {
                                FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorConfigGerais_OnNotificarParaUsuario");
                            }
                        }
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        /// <summary>
        /// Biometric level step; here success and failure remove the head without checking its
        /// type.
        /// </summary>
        void configAjusteBio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        FinalizarTarefa(e.RepId, "Finalizada com falha -> configAjusteBio_OnNotificarParaUsuario");
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        /// <summary>
        /// Non-Plus employer step. FinalizadoComSucesso does nothing for it, because the non-Plus
        /// branch there acts only when the head is GerenciadorConfigEmpregados.
        /// </summary>
        void EmpregadorInnerRep_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                TratarNotificacaoUsuario(e);

                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadorInnerRep_OnNotificarParaUsuario");
                        AtualizarEnvioREP(e.RepId, e.Msg);
                        TratarFalha(e.RepId);
                        break;
                }
            }
            catch (Exception ex)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
        }

        // Notificação do Driver de Coleta
        void ColetaNSR_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // Handles NSR-request results from both collectors. Success runs FinalizadoComSucesso
            // and removes the head; failure removes the head, records the error and counts a
            // retry. The record itself arrives separately through
            // gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior.
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ColetaNSR_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rep Plus daylight-saving task queued for record type 6; same steps as the collection
        /// handler.
        /// </summary>
        void ConfigHorarioVerao_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ConfigHorarioVerao_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rep Plus printer-status task; the status values arrive separately through
        /// GerenciadorStatusImpressoras_OnNotificarStatusImpressora.
        /// </summary>
        void StatusImpressora_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> StatusImpressora_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Non-Plus employees task. Unlike most handlers, entRep is fetched inside the try, so a
        /// missing device leaves it null and TratarErroNotificacao skips the recovery. On success,
        /// FinalizadoComSucesso releases the device, closes the record and synchronizes, because
        /// the head is GerenciadorConfigEmpregados.
        /// </summary>
        void EmpregadoConfigGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = null;
                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;

                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> EmpregadoConfigGerais_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    TratarErroNotificacao(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs the shared recovery only when the cached entity was found. It returns the reloaded
        /// entity, or null unchanged.
        /// </summary>
        private Entidade.RepBase TratarErroNotificacao(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep, Exception ex)
        {
            if (entRep != null)
            {
                entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
            }
            return entRep;
        }

        /// <summary>
        /// Generic handler shared by the non-Plus clock, the public-key request and non-Plus
        /// printer status. It uses the same null-safe recovery as the non-Plus employees handler.
        /// </summary>
        void configGerais_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = null;

                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;

                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configGerais_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    if (entRep != null)
                    {
                        entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Rep Plus clock and time-zone tasks report here.
        /// </summary>
        void configRelogio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;

                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configRelogio_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collection results from both collectors; the null-safe recovery goes through
        /// TratarErroNotificacao.
        /// </summary>
        void ColetaAFD_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = null;
                try
                {
                    entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;

                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> ColetaAFD_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    TratarErroNotificacao(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The non-Plus daylight-saving task, which is the general manager in daylight-saving mode,
        /// reports here.
        /// </summary>
        void HorarioVeraoPlus_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> HorarioVeraoPlus_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// General REP settings step of the non-Plus configuration round.
        /// </summary>
        void configGeraisInnerRep_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);

                    TratarNotificacaoUsuario(e);

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, true);
                            FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                            FinalizarTarefa(e.RepId, "Finalizada com falha -> configGeraisInnerRep_OnNotificarParaUsuario");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            TratarFalha(e.RepId);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    entRep = TratarExcecaoNotificacaoUsuario(e, entRep, ex);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Common recovery for handler exceptions: release the device, reload its entity from
        /// storage, log, and set EstadoEnvioTemplate to 1 on the reloaded object, which is
        /// returned. The cached entry in Maquina.dicRepsDominio is not replaced.
        /// </summary>
        private Entidade.RepBase TratarExcecaoNotificacaoUsuario(NotificarParaUsuarioEventArgs e, Entidade.RepBase entRep, Exception ex)
        {
            EnvironmentHelper.LiberarRep(e.RepId);
            entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
            SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            entRep.EstadoEnvioTemplate = 1;
            return entRep;
        }

        /// <summary>
        /// Shared first pass. Only NENHUM acts: it releases the device and closes the record with
        /// the message, or with the fixed communication-failure text when the message is empty.
        /// Other states pass straight to the result switch.
        /// </summary>
        private void TratarNotificacaoUsuario(NotificarParaUsuarioEventArgs e)
        {
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.NENHUM:
                    EnvironmentHelper.LiberarRep(e.RepId);
                    if (e.Msg != "")
                    {
                        AtualizarEnvioREP(e.RepId, e.Msg);
                    }
                    else
                    {
                        AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                    }
                    break;

            }
        }

        /// <summary>
        /// A closed collector connection removes the head when it is in progress and releases the
        /// device.
        /// </summary>
        void ColetaAutomatica_OnNotificarConexaoEncerrada(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                FinalizarTarefa(e.RepId, "Fim da conexão na coleta");
                EnvironmentHelper.LiberarRep(e.RepId);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        /// <summary>
        /// Each ticket-count report refreshes the head's DataCriacao and marks the device in use
        /// again, so a long collection stays clear of the 30-minute stall check.
        /// </summary>
        void ColetaAutomatica_OnNotificarBilhetesProcessadosParaUsuario(object sender, NotificarTotBilhetesParaUsuarioEventArgs e)
        {
            AtualizarDataCriacao(e.RepID);
            EnvironmentHelper.SetarRepEmUso(e.RepID);
        }

        /// <summary>
        /// Receives the record read for a requested NSR. SUCCESS stores it, sets UltimoNSR to the
        /// requested NSR, removes the NSR task and then tries to queue an AFD collection. Example:
        /// NsrInicial 500 with record 500 found sets UltimoNSR to 500, and 500 &lt;= 500 lets
        /// ColetarRegistrosAFD queue the collection. ULTIMO_NSR stores the record and removes the
        /// task without queuing anything. A read error or a missing NSR logs a request to correct
        /// NSRINICIAL and removes the task.
        /// </summary>
        void gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior(object sender, NotificarRegistroDoNsrSolicitadoSeniorEventArgs e)
        {
            try
            {
                try
                {
                    RepUtilizado repDominio = Maquina.dicRepsDominio[e.RepId];

                    switch (e.ResultadoBuscaRegistroNsr)
                    {
                        case ResultadoBuscaRegistroNsr.SUCESSO:
                            ColetaAutomaticaSenior.GravarRegistro(repDominio, e);
                            // int.Parse throws on a non-numeric NSR; the catch logs it, and the
                            // NSR task stays queued.
                            repDominio.RepEnt.UltimoNSR = int.Parse(e.NsrSolicitado);

                            // The NSR task is removed before ColetarRegistrosAFD runs, because
                            // that method will not queue a collection while a COLETA_NSRINICIAL
                            // task exists.
                            FinalizarTarefaColeta(repDominio);
                            ColetarRegistrosAFD(repDominio);
                            break;
                        case ResultadoBuscaRegistroNsr.ULTIMO_NSR:
                            ColetaAutomaticaSenior.GravarRegistro(repDominio, e);

                            FinalizarTarefaColeta(repDominio);
                            break;
                        case ResultadoBuscaRegistroNsr.ERRO_LEITURA:
                        case ResultadoBuscaRegistroNsr.NSR_NAO_ENCONTRADO:
                            if (repDominio != null)
                            {
                                // The message names the device and the NSR requested; UltimoNSR is
                                // not changed on this path.
                                string msgErro = string.Format("Rep {0} - dispositivo {1}: O Ultimo Nsr encontado no equipamento foi {2}. Por favor, corrija a propriedade extensível NSRINICIAL do Rep.", repDominio.Desc, repDominio.RepIdSenior, e.NsrSolicitado);
                                SeniorLogs.getInstance().GravarLog("exception", msgErro);
                                FinalizarTarefaColeta(repDominio);
                            }
                            break;
                    }
                }
                catch (Exception ex)
                {
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the head only when it is tagged COLETA_NSRINICIAL. Automatic AFD collections
        /// carry the same tag, so they qualify too.
        /// </summary>
        private void FinalizarTarefaColeta(RepBase repDominio)
        {
            if (repDominio.TarefaAbstrata.Count > 0)
            {
                if (repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.COLETA_NSRINICIAL ||
                        repDominio.TarefaAbstrata[0].TipoTarefa == TIPO_TAREFA.COLETA_NSRINICIAL)
                {
                    FinalizarTarefa(repDominio.RepId, "FinalizarTarefaColeta");
                }
            }
        }

        /// <summary>
        /// Handles connection-test results. NENHUM releases the device, records the failure text
        /// and counts a retry. Success removes the head, releases the device and closes the record
        /// with no error. Failure removes the head and records the failure text without counting a
        /// retry. The local repPesquisa hides the field.
        /// </summary>
        void configAvancadas_OnNotificarResultadoConfig(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                RepBase repBase = new RepBase();
                Entidade.RepBase repPesquisa = new Entidade.RepBase();
                Entidade.RepBase repA = Maquina.dicRepsDominio[e.RepId].RepEnt;
                switch (e.EstadoNotificacao)
                {
                    case EnumEstadoNotificacaoParaUsuario.NENHUM:
                        EnvironmentHelper.LiberarRep(e.RepId);
                        AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                        TratarFalha(e.RepId);
                        break;

                    case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                        break;

                    case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                        break;

                    case EnumEstadoNotificacaoParaUsuario.MENSAGEM_RECEBIDA:
                        break;
                }
                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.NENHUM:
                        AtualizarDataCriacao(e.RepId);
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        try
                        {
                            FinalizarTarefa(e.RepId, "ConfigAvancadas");
                            EnvironmentHelper.LiberarRep(e.RepId);
                            AtualizarEnvioREP(e.RepId, "");
                        }
                        catch (Exception ex)
                        {
                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, "Erro configuAvancadas");
                            SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                            Maquina.dicRepsDominio[e.RepId].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                        }
                        break;
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:
                        EnvironmentHelper.LiberarRep(e.RepId);
                        FinalizarTarefa(e.RepId, "Config Avancadas finalizada com falha");
                        AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                        break;
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "configAvancadas_OnNotificarResultadoConfig: " + ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Scans the device's queue for a TipoTarefa. It returns false when the device is not in
        /// Maquina.dicRepsDominio or when the scan throws, for example with an
        /// InvalidOperationException because the queue changed during enumeration.
        /// </summary>
        private bool ExisteTarefa(int RepId, TIPO_TAREFA tipoTarefa)
        {
            bool retorno = false;
            try
            {
                if (Maquina.dicRepsDominio.ContainsKey(RepId))
                {
                    foreach (TarefaAbstrata tarefa in Maquina.dicRepsDominio[RepId].TarefaAbstrata)
                    {
                        if (tarefa.TipoTarefa == tipoTarefa)
                        {
                            retorno = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
                retorno = false;
            }
            return retorno;
        }

        /// <summary>
        /// Shared success bookkeeping, which acts only on FINALIZADO_COM_SUCESSO. For a Rep Plus,
        /// judged by the entity's TerminalId, it calls MultiGerenciadorBI.AtualizaRep. When
        /// enviouEmpregados is also true, it marks the device synchronized, releases it and closes
        /// the record. For other terminals it acts only while the head is
        /// GerenciadorConfigEmpregados, so callers must run it before removing the head. Errors
        /// release the device, remove the head and record the failure text.
        /// </summary>
        private void FinalizadoComSucesso(NotificarParaUsuarioEventArgs e, RepBase domRep, Entidade.RepBase entRep, Boolean enviouEmpregados)
        {
            try
            {
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO)
                {
                    if (MaquinaUtils.isRepPlus(entRep.TerminalId))
                    {
                        EnvioREP envioBaseAux = new EnvioREP();
                        EnvioRep envioAux = new EnvioRep();
                        envioAux = envioBaseAux.PesquisarEnvioREPPorRep(domRep.RepId);


                        // Runs on every Rep Plus success that reaches this point, whatever the
                        // task type.
                        MultiGerenciadorBI.AtualizaRep();
                        
                        if (enviouEmpregados)
                        {
                            SincronizarRep(e);

                            EnvironmentHelper.LiberarRep(e.RepId);
                            AtualizarEnvioREP(e.RepId, "");
                        }
                    }
                    else if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigEmpregados)
                    {
                        // This branch requires the head to still be the employees task.
                        EnvironmentHelper.LiberarRep(e.RepId);
                        AtualizarEnvioREP(e.RepId, "");
                        SincronizarRep(e);
                    }
                }
            }
            catch (Exception ex)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                FinalizarTarefa(e.RepId, "Erro em FinalizadoComSucesso " + ex.Message);
                AtualizarEnvioREP(e.RepId, "Falha de comunicação");
            }
        }

        /// <summary>
        /// Sets RepAtualizado on the cached entity and stores Sincronizado true for the device
        /// through the domain TipoTerminal helper.
        /// </summary>
        private static void SincronizarRep(NotificarParaUsuarioEventArgs e)
        {
            Entidade.TipoTerminal tipoTerminal = new Entidade.TipoTerminal();
            TipoTerminal tipoTerminalRepPlus = new TipoTerminal();
            tipoTerminal.RepId = e.RepId;
            tipoTerminal.Sincronizado = true;
            Maquina.dicRepsDominio[e.RepId].RepEnt.RepAtualizado = true;
            tipoTerminalRepPlus.AtualizarRepSincronizacao(tipoTerminal);
        }

        /// <summary>
        /// Checks the reported FIM board against the registered technology, then stores the board
        /// number as the device's biometric model. On error the device is released and marked with
        /// EstadoEnvioTemplate 1.
        /// </summary>
        void TipoPlacaFim_OnNotificarModeloTemplate(object sender, NotificarTipoPlacaFIMEventArgs e)
        {
            try
            {
                ValidaModeloBiometrico(e);
                Maquina.dicRepsDominio[e.repId].AtualizarModeloBio(e.repId, (int)e.TipoPlacaFim);
            }
            catch (Exception ex)
            {
                Entidade.RepBase entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.repId);
                EnvironmentHelper.LiberarRep(e.repId);
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                Maquina.dicRepsDominio[e.repId].RepEnt.EstadoEnvioTemplate = 1;
            }
        }

        /// <summary>
        /// Clock-request handler that passes enviouEmpregados as false, so a Rep Plus success only
        /// refreshes through AtualizaRep. Failures remove the head and record the message without
        /// counting a retry.
        /// </summary>
        void SolicitarRelogio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                switch (e.EstadoResultadoProcesso)
                {
                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                        FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, false);
                        FinalizarTarefa(e.RepId, "FinalizadoComSucesso");
                        break;

                    case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:

                        try
                        {
                            FinalizarTarefa(e.RepId, "SolicitarRelogio finalizadoComFalha");
                            if (e.Msg != "")
                            {
                                AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }
                        }
                        catch (Exception ex)
                        {
                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, "SolicitarRelogio -> erro: " + ex.Message);
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Card-format step of the Rep Plus round. Success removes the head only while it is the
        /// card-format manager, and it passes false, so this step neither synchronizes nor closes
        /// the record. Failure releases the device, removes the head and stores e.Msg as it is,
        /// empty or not, without counting a retry.
        /// </summary>
        void configGeraisFormatoCartao_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                Entidade.RepBase entRep = Maquina.dicRepsDominio[e.RepId].RepEnt;
                try
                {
                    MaquinaUtils.GravarLogExec(e.RepId, e.Msg, e.EstadoNotificacao, e.EstadoResultadoProcesso);
                    switch (e.EstadoNotificacao)
                    {
                        case EnumEstadoNotificacaoParaUsuario.NENHUM:
                            EnvironmentHelper.LiberarRep(e.RepId);

                            if (e.Msg != "")
                            {
                                AtualizarEnvioREP(e.RepId, e.Msg);
                            }
                            else
                            {
                                AtualizarEnvioREP(e.RepId, "Falha de comunicação");
                            }

                            break;

                        case EnumEstadoNotificacaoParaUsuario.SEM_MENSAGEM:
                            break;

                        case EnumEstadoNotificacaoParaUsuario.COM_MENSAGEM:
                            break;

                        case EnumEstadoNotificacaoParaUsuario.MENSAGEM_RECEBIDA:
                            break;
                    }

                    switch (e.EstadoResultadoProcesso)
                    {
                        case EnumEstadoResultadoFinalProcesso.NENHUM:
                            AtualizarDataCriacao(e.RepId);
                            break;
                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_SUCESSO:
                            if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata.Count > 0)
                            {
                                if (Maquina.dicRepsDominio[e.RepId].TarefaAbstrata[0] is GerenciadorConfigFormatoCartaoREPRepPlus)
                                {
                                    FinalizadoComSucesso(e, Maquina.dicRepsDominio[e.RepId], entRep, false);
                                    FinalizarTarefa(e.RepId, "FinalizadoComSucesso");                                
                                }
                            }
                            break;

                        case EnumEstadoResultadoFinalProcesso.FINALIZADO_COM_FALHA:

                            EnvironmentHelper.LiberarRep(e.RepId);
                            FinalizarTarefa(e.RepId, " ConfigGeraisFormatoCartao finalizadoComFalha");
                            AtualizarEnvioREP(e.RepId, e.Msg);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentHelper.LiberarRep(e.RepId);
                    entRep = repPesquisa.PesquisarRepPorIDRepSenior(e.RepId);
                    SeniorLogs.getInstance().GravarLog("exception", ex.Message);
                    entRep.EstadoEnvioTemplate = 1;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Responsável por solicitar os ultimos registros no equipamento
        /// </summary>
        /// <param name="repDominio">objeto que representa o REP</param>
        public void ColetarRegistrosAFD(RepUtilizado repDominio)
        {
            // Queues an automatic AFD collection when NsrInicial <= UltimoNSR, Online equals the
            // byte value of TipoEventoSenior.Integracao, and no COLETA_AFD or COLETA_NSRINICIAL
            // task exists. The lock on the ResultadoColetaAuto type covers the whole process, so
            // these checks and the add are serialized across all devices and instances. Only
            // isRepPlus selects the Rep Plus collector here, so isRepPlus373 devices take the
            // non-Plus path.
            try
            {
                Entidade.RepBase entRepA;
                lock (typeof(ResultadoColetaAuto))
                {
                    RepBase repBase = new RepBase();
                    entRepA = repDominio.RepEnt;
                    if (entRepA.NsrInicial <= entRepA.UltimoNSR && entRepA.Online == (Convert.ToByte(TipoEventoSenior.Integracao)) && !ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETA_AFD) && !ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETA_NSRINICIAL))
                    {
                        if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                        {
                            PrepararColetarAFDRepPlus(repDominio, false);
                        }
                        else
                        {
                            PrepararColetarAFDRep(repDominio, false);
                        }
                        // The new last entry is set to EM_ESPERA through the dictionary entry,
                        // which is the same object as repDominio when the device is registered, so
                        // ExecutarTarefas can start it.
                        Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata[Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count - 1].StatusProcesso = STATUS_PROCESSO_TAREFA.EM_ESPERA;
                    }
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        private void RegraEnvioTemplateOrdemRep(RepUtilizado repDominio)
        {
            string acao = "I";

            EnvioREP envio = new EnvioREP();
            SortableBindingList<UsuarioBio> listaTemplatesEnvioInclusao = new SortableBindingList<UsuarioBio>();
            SortableBindingList<UsuarioBio> listaTemplatesEnvioAcao = new SortableBindingList<UsuarioBio>();

            listaTemplatesEnvioInclusao = envio.PesquisarEnvioTemplatesREPPorRepSenior(repDominio.RepId, repDominio.TipoTerminalId);

            for (int i = 0; i < listaTemplatesEnvioInclusao.Count; i++)
            {
                if (i == 0)
                {
                    acao = listaTemplatesEnvioInclusao[i].Acao;
                }

                if (!acao.Equals(listaTemplatesEnvioInclusao[i].Acao))
                {
                    break;
                }

                listaTemplatesEnvioAcao.Add(listaTemplatesEnvioInclusao[i]);
            }
            if (acao == "I")
            {
                PrepararExportarTemplatesNoRep(repDominio, repDominio.RepId, repDominio.Desc, listaTemplatesEnvioAcao);
            }
            else if (acao == "E")
            {
                PrepararExcluirTemplatesNoRep(repDominio, listaTemplatesEnvioAcao);
            }
        }

        /// <summary>
        /// Queues a non-Plus exclusion batch. It sets both the device list and the stored list,
        /// builds the exclusion message, then marks the records processed. The task is added
        /// through Maquina.dicRepsDominio by RepId. An empty batch closes the record instead.
        /// </summary>
        private void PrepararExcluirTemplatesNoRep(RepBase repDominio, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            if (ListaUsuariosBio.Count > 0)
            {
                GerenciadorTemplatesBio gerenciadorTemplateExcluir = new GerenciadorTemplatesBio(repDominio);
                gerenciadorTemplateExcluir.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorTemplate_OnNotificarExcluirUsuarios);
                gerenciadorTemplateExcluir.OnNotificarModeloBIO += new EventHandler<NotificarModeloBIOEventArgs>(gerenciadorTemplate_OnNotificarModeloBIO);
                gerenciadorTemplateExcluir.ListaUsuariosBio = ListaUsuariosBio;
                gerenciadorTemplateExcluir.ListaUsuariosBioNoDb = ListaUsuariosBio;
                gerenciadorTemplateExcluir.CarregarMsgSolicitExclusaoUsuarioBio();

                MarcarTemplatesEnvioRepProcessado(repDominio.RepId, ListaUsuariosBio);

                // Same PlacaFim1_4K rule as export: false for ModeloFim 1 or 4, true otherwise.
                if (repDominio.ModeloFim == 1 ||
                    repDominio.ModeloFim == 4)
                {
                    gerenciadorTemplateExcluir.PlacaFim1_4K = false;
                }
                else
                {
                    gerenciadorTemplateExcluir.PlacaFim1_4K = true;
                }

                gerenciadorTemplateExcluir.DataCriacao = DateTime.Now;
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Add(gerenciadorTemplateExcluir);
                Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata[Maquina.dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.TEMPLATES_EXCLUSAO;
            }
            else
            {
                AtualizarEnvioREPIniciado(repDominio.RepId, "");
            }
        }

        /// <summary>
        /// Verifica se o Nsr Inicial da configuração está maior que o último Nsr do REP.
        /// Se estiver, insere novas tarefas na maquina de estados para coletar os registros.
        /// </summary>
        /// <param name="repDominio"></param>
        public bool VerificarColetaNSRInicial(RepUtilizado repDominio)
        {
            // Returns true only when this call queued an NSR request task. That happens when
            // NsrInicial is ahead of UltimoNSR, the device is online for integration and no
            // COLETA_NSRINICIAL task exists. Example: NsrInicial 1000 and UltimoNSR 950 queue a
            // request for record 1000; the result handler then sets UltimoNSR, and
            // ColetarRegistrosAFD takes over.
            bool tarefaNSrPreaparada = false;
            if (repDominio.RepEnt.NsrInicial > repDominio.RepEnt.UltimoNSR && repDominio.RepEnt.Online == (Convert.ToByte(TipoEventoSenior.Integracao)))
            {
                RepBase repAux = new RepBase(repDominio.RepEnt.Ip, repDominio.RepEnt.Porta, repDominio.RepEnt.Numero, (ushort)repDominio.RepEnt.TerminalId, repDominio.RepEnt.ChaveComunicacao, (Empregador)null, repDominio.RepEnt.Local, repDominio.RepEnt.Desc, repDominio.RepEnt.SenhaRelogio, repDominio.RepEnt.SenhaComunic, repDominio.RepEnt.SenhaBio, repDominio.RepEnt.Host, repDominio.RepEnt.TipoConexao);
                // A queued COLETA_AFD task does not block this request; only COLETA_NSRINICIAL
                // does.
                if (!ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETA_NSRINICIAL) && !ExisteTarefa(repDominio.RepId, TIPO_TAREFA.COLETA_NSRINICIAL))
                {
                    if (MaquinaUtils.isRepPlus(repDominio.RepEnt.TerminalId))
                    {
                        PrepararColetarNSRRepPlus(repDominio, repDominio.RepEnt.NsrInicial);
                    }
                    else
                    {
                        PrepararColetarNSRRep(repDominio, repDominio.RepEnt.NsrInicial);
                    }
                    tarefaNSrPreaparada = true;
                }
            }
            return tarefaNSrPreaparada;
        }

        /// <summary>
        /// Rep Plus NSR request, taken from the factory. EquipamentoV5 is set from firmware version
        /// 5 or later, after the request call and the add.
        /// </summary>
        private void PrepararColetarNSRRepPlus(RepUtilizado repDominio, int nsrColetar)
        {
            GerenciadorColetaRepPlusNSRSenior gerenciadorColetaNSR = GerenciadorColetaRepPlusNSRSenior.getInstance(repDominio);
            gerenciadorColetaNSR.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(ColetaNSR_OnNotificarParaUsuario);
            gerenciadorColetaNSR.OnNotificarColetaParaDriverSenior += new EventHandler<NotificarRegistroDoNsrSolicitadoSeniorEventArgs>(gerenciadorColetaNSR_OnNotificarColetaParaDriverSenior);
            gerenciadorColetaNSR.SolicitaRegistroDoNsr(nsrColetar);
            gerenciadorColetaNSR.DataCriacao = DateTime.Now;
            repDominio.TarefaAbstrata.Add(gerenciadorColetaNSR);
            if (repDominio.VersaoFW >= 5)
                gerenciadorColetaNSR.EquipamentoV5 = true;
            else
                gerenciadorColetaNSR.EquipamentoV5 = false;
            repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.COLETA_NSRINICIAL;
        }

        /// <summary>
        /// Queues a printer-status check and returns true, except for isRepPlus373 devices, which
        /// get nothing and false. Rep Plus results go to
        /// GerenciadorStatusImpressoras_OnNotificarStatusImpressora and other terminals to the
        /// non-Plus variant. The task is set to EM_ESPERA and tagged STATUS_IMPRESSORA. An
        /// exception is logged, sends the device to EstadoConectar and returns false.
        /// </summary>
        public bool PrepararVerificarStatusPapel(RepUtilizado repDominio)
        {
            try
            {
                RepBase repaux = new RepBase();
                List<ResultadoStatusImpressora> lstResultImpressora = new List<ResultadoStatusImpressora>();
                if (!MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
                {
                    if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                    {
                        GerenciadorStatusImpressorasREPRepPlus gerenciadorStatusImpressora = GerenciadorStatusImpressorasREPRepPlus.getInstance(repDominio);
                        gerenciadorStatusImpressora.OnNotificarStatusImpressora += new EventHandler<NotificarStatusImpressoraRepPlusEventArgs>(GerenciadorStatusImpressoras_OnNotificarStatusImpressora);
                        gerenciadorStatusImpressora.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(StatusImpressora_OnNotificarParaUsuario);

                        gerenciadorStatusImpressora.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(gerenciadorStatusImpressora);
                    }
                    else
                    {
                        GerenciadorStatusImpressorasREP gerenciadorStatusImpressora = GerenciadorStatusImpressorasREP.getInstance(repDominio);
                        gerenciadorStatusImpressora.OnNotificarStatusImpressora += new EventHandler<NotificarStatusImpressoraEventArgs>(GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep);
                        gerenciadorStatusImpressora.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(configGerais_OnNotificarParaUsuario);
                        gerenciadorStatusImpressora.DataCriacao = DateTime.Now;
                        repDominio.TarefaAbstrata.Add(gerenciadorStatusImpressora);
                    }

                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].StatusProcesso = STATUS_PROCESSO_TAREFA.EM_ESPERA;
                    repDominio.TarefaAbstrata[repDominio.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.STATUS_IMPRESSORA;
                    return true;
                }
                return false;
            }
            catch (Exception erroCatch)
            {
                SeniorLogs.getInstance().GravarLog("exception", erroCatch.Message);
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                return false;
            }
        }

        /// <summary>
        /// Wraps the single Rep Plus status in a list for GravaStatusNoBD.
        /// </summary>
        private void GerenciadorStatusImpressoras_OnNotificarStatusImpressora(object sender, NotificarStatusImpressoraRepPlusEventArgs e)
        {
            List<ResultadoStatusImpressora> lstResult = new List<ResultadoStatusImpressora>();
            try
            {
                lstResult.Add(e.Resultado);
                GravaStatusNoBD(e.Resultado.RepID, lstResult);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        /// <summary>
        /// Non-Plus variant, with the same wrapping and its own log prefix.
        /// </summary>
        private void GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep(object sender, NotificarStatusImpressoraEventArgs e)
        {
            List<ResultadoStatusImpressora> lstResult = new List<ResultadoStatusImpressora>();
            try
            {
                lstResult.Add(e.Resultado);
                GravaStatusNoBD(e.Resultado.RepID, lstResult);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "GerenciadorStatusImpressoras_OnNotificarStatusImpressoraRep: " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the stored paper status and decides on notifications. The previous status is
        /// read before the delete, and a failed delete is logged but the insert still runs. A
        /// change from OK to not OK sends the paper-change notifications; any other combination
        /// keeps the current notification. Example: previous OK and new not OK sends; not OK twice
        /// keeps. Non-Plus devices check two printers, and either one turning bad sends.
        /// </summary>
        private void GravaStatusNoBD(int repId, List<ResultadoStatusImpressora> lstResult)
        {
            StatusPapelDAO statusPapelDAO = new StatusPapelDAO();
            ResultadoStatusImpressora resultAtual = statusPapelDAO.PesquisarStatusPapelById(repId);
            try
            {
                statusPapelDAO.ExcluirStatusPapel(repId);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }

            try
            {
                statusPapelDAO.InserirListaStatusPapel(lstResult);
                ResultadoStatusImpressora resultRep = statusPapelDAO.PesquisarStatusPapelById(repId);
                if (MaquinaUtils.isRepPlus(Maquina.dicRepsDominio[repId].TipoTerminalId))
                {
                    if ((resultAtual.StatusImpressoraRepPlus1 == STATUS_IMPRESSORA_REP_PLUS.OK) &&
                        (resultRep.StatusImpressoraRepPlus1 != STATUS_IMPRESSORA_REP_PLUS.OK))
                    {
                        MeldaLix.MeldaLix.getInstance().EnviarNotificacoesTrocaBobinaPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                    else
                    {
                        MeldaLix.MeldaLix.getInstance().ManterNotificacaoStatusPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                }
                else
                {
                    if (((resultAtual.StatusImpressora1 == STATUS_IMPRESSORA.OK) &&
                        (resultRep.StatusImpressora1 != STATUS_IMPRESSORA.OK)) ||
                        ((resultAtual.StatusImpressora2 == STATUS_IMPRESSORA.OK) &&
                        (resultRep.StatusImpressora2 != STATUS_IMPRESSORA.OK)))
                    {
                        MeldaLix.MeldaLix.getInstance().EnviarNotificacoesTrocaBobinaPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                    else
                    {
                        MeldaLix.MeldaLix.getInstance().ManterNotificacaoStatusPapel(Maquina.dicRepsDominio[repId].RepEnt);
                    }
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message);
            }
        }

        /// <summary>
        /// Responsável por preparar a maquina de estados para atualizar os empregados no REP, caso a fila de tarefas esteja vazia
        /// ou a última inserida esteja em espera e seja diferente de atualização de empregados
        /// </summary>
        /// <param name="repUtilizado">objeto que representa o REP</param> 
        public void PrepararAtualizacaoEmpregados(RepUtilizado repUtilizado)
        {
            // Applies only when Online equals 2. A task is added when the queue is empty, or when
            // its last entry is waiting and is not already an employees update, so repeated calls
            // do not stack employees tasks one behind another.
            if (repUtilizado.RepEnt.Online == 2)
            {
                if ((repUtilizado.TarefaAbstrata.Count == 0) || (repUtilizado.TarefaAbstrata.Count > 0 && (repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].TipoTarefa != TIPO_TAREFA.CONFIGURACOES_GERAIS_EMPREGADOS) && (repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].StatusProcesso == STATUS_PROCESSO_TAREFA.EM_ESPERA)))
                {
                    if (MaquinaUtils.isRepPlus(repUtilizado.TipoTerminalId) || MaquinaUtils.isRepPlus373(repUtilizado.TipoTerminalId))
                    {
                        GerenciadorConfigEmpregadosRepPlus gerenciadorConfigEmpregados = GerenciadorConfigEmpregadosRepPlus.getInstance(repUtilizado);
                        gerenciadorConfigEmpregados.ChamadaPeloSenior = true;
                        gerenciadorConfigEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadosConfigGerais_OnNotificarParaUsuario);
                        // The Rep Plus employee task gets DataCriacao = DateTime.Now, while
                        // the other branch leaves it unset here.
                        gerenciadorConfigEmpregados.DataCriacao = DateTime.Now;
                        //Adiciona as tarefas para inserir os empregados nos aparelhos
                        repUtilizado.TarefaAbstrata.Add(gerenciadorConfigEmpregados);
                    }
                    else
                    {
                        GerenciadorConfigEmpregados gerenciadorConfigEmpregados = GerenciadorConfigEmpregados.getInstance(repUtilizado);
                        gerenciadorConfigEmpregados.ChamadaPeloDriverSenior = true;
                        gerenciadorConfigEmpregados.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(EmpregadoConfigGerais_OnNotificarParaUsuario);
                        //Adiciona as tarefas para inserir os empregados nos aparelhos
                        repUtilizado.TarefaAbstrata.Add(gerenciadorConfigEmpregados);
                    }
                    // The tag is set on the entry just added in either branch.
                    repUtilizado.TarefaAbstrata[repUtilizado.TarefaAbstrata.Count - 1].TipoTarefa = TIPO_TAREFA.CONFIGURACOES_GERAIS_EMPREGADOS;
                }
            }
        }

    }
}
