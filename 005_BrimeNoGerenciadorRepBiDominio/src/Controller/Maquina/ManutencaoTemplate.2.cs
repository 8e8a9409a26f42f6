/*
 * Drives a per-clock state machine that decides when biometric templates are exchanged with a
 * clock and queues that work as an EnvioRep row. RepUtilizado carries the state:
 * RepEnt.EstadoEnvioTemplate (0/1 waiting for the timing rule, 2 building the receive list, 3
 * final template handling, 4 waiting for the next step), AguardaTemplate as the timer start, and
 * ultimoEnvioTemplateProgramado for scheduled mode. VerificarTemplateEnvio calls
 * ProcessoColetarTemplateNovo for one step; when that step fills an action, the row is inserted
 * and the clock moves to EstadoGerarTarefas. GerarEnvioRepBiometria first clears the clock's
 * pending rows and then tries a maintenance send before this cycle.
 */
using System;
using System.Collections.Generic;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.MeldaLix;
using BrimeNo.IxvaTix;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class ManutencaoTemplate
    {
        /// <summary>
        /// Shared data-access object used by the public entry points; several private steps create
        /// their own EnvioREP instead.
        /// </summary>
        private EnvioREP envio = new EnvioREP();

        /// <summary>
        /// Order matters: the clock's EnvioRep rows and invalid template rows are deleted before
        /// GerarEnvioRepManutencao checks what is pending, so the new row is not blocked by the
        /// existence checks that run later.
        /// </summary>
        public void GerarEnvioRepBiometria(RepUtilizado repDominio)
        {
            RepBase entRep = repDominio.RepEnt;
            envio.ExcluirEnvioREPPorREP(entRep.RepId);
            SeniorLogs.getInstance().GravarLog(" Excluindo tabela EnvioRep ", entRep.RepIdSenior);
            envio.ExcluirTemplatesEnvioInvalidos(entRep.RepId);
            SeniorLogs.getInstance().GravarLog(" Excluindo tabela TemplatesEnvioRep ", entRep.RepIdSenior);
            GerarEnvioRepManutencao(repDominio, entRep);
        }

        /// <summary>
        /// When the technology-specific query finds pending users, the clock gets a maintenance row
        /// (TipoRegistro 4, action "M") and the normal template cycle is skipped for this call;
        /// with an empty list it falls through to VerificarTemplateEnvio.
        /// </summary>
        public void GerarEnvioRepManutencao(RepUtilizado repDominio, RepBase entRepAux)
        {
            SortableBindingList<UsuarioBio> listaUsuariosBio = CarregarListaBioConformeTecnologia(entRepAux);
            if (listaUsuariosBio.Count > 0)
            {
                SeniorLogs.getInstance().GravarLog(" Inserir EnvioRep Senior", entRepAux.RepIdSenior);
                InserirEnvioRepSenior(entRepAux, 4, "M");
                repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                return;
            }
            VerificarTemplateEnvio(repDominio);
        }

        private SortableBindingList<UsuarioBio> CarregarListaBioConformeTecnologia(RepBase entRepAux)
        {
            SortableBindingList<UsuarioBio> listaUsuariosBio = new SortableBindingList<UsuarioBio>();
            if (entRepAux.TecnologiaBiometrica > 0)
            {
                // The clock's biometric technology is mapped through tecnologiaBioSeniorBrimeno.
                // Mapped values 4 and 5 use their own queries; any other value uses the generic
                // query keyed by TerminalId. With TecnologiaBiometrica 0 or below the list stays
                // empty.
                if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRepAux.TecnologiaBiometrica] == 4)
                {
                    listaUsuariosBio = envio.PesquisarEnvioTemplatesCamaREPPorRepSenior(entRepAux.RepId);
                }
                else if (GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[entRepAux.TecnologiaBiometrica] == 5)
                {
                    listaUsuariosBio = envio.PesquisarEnvioTemplatesSagemREPPorRepSenior(entRepAux.RepId);
                }
                else
                {
                    listaUsuariosBio = envio.PesquisarEnvioTemplatesREPPorRepSenior(entRepAux.RepId, entRepAux.TerminalId);
                }
            }
            return listaUsuariosBio;
        }

        /// <summary>
        /// The existence check runs with AcaoTemplate "E", and the requested action is set only for
        /// the insert. If a matching row already exists, nothing is inserted and the returned
        /// entity still carries "E".
        /// </summary>
        private EnvioRep InserirEnvioRepSenior(RepBase entRepAux, int TipoDados, string AcaoTemplate)
        {
            EnvioREP envioBase = new EnvioREP();
            EnvioRep entEnvioRep = new EnvioRep();
            entEnvioRep.empregadorID = (long)entRepAux.EmpregadorId;
            entEnvioRep.Rep = (long)entRepAux.RepId;
            entEnvioRep.TipoRegistro = TipoDados;
            entEnvioRep.Enviado = false;
            ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
            entEnvioRep.Cpf_responsavel = config.CpfResponsavel;
            entEnvioRep.AcaoTemplate = "E";
            if (!envioBase.ExisteEnvioRep(entEnvioRep))
            {
                entEnvioRep.AcaoTemplate = AcaoTemplate;
                envioBase.InserirEnvioREP(entEnvioRep);
            }
            return entEnvioRep;
        }

        /// <summary>
        /// Runs one step of the state machine for an online clock with biometric technology. The
        /// clock's existing EnvioRep rows are deleted before the step, so a step that fills an
        /// action leaves exactly that one new row, if the existence check passes. Any exception is
        /// swallowed and reported through NotificarEvento.
        /// </summary>
        public void VerificarTemplateEnvio(RepUtilizado repDominio)
        {
            RepBase entRep = repDominio.RepEnt;
            try
            {
                if (entRep.Online == Convert.ToByte(TipoEventoSenior.Online) && entRep.TecnologiaBiometrica > 0)
                {
                    EnvioRep entEnvioRep = new EnvioRep();
                    if (entEnvioRep.Rep == 0L || entEnvioRep.Enviado)
                    {
                        entEnvioRep = new EnvioRep();
                        ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
                        envio.ExcluirEnvioREPPorREP(entRep.RepId);
                        entEnvioRep.empregadorID = (long)entRep.EmpregadorId;
                        entEnvioRep.Rep = (long)entRep.RepId;
                        entEnvioRep.Cpf_responsavel = config.CpfResponsavel;
                        entEnvioRep.Enviado = false;
                        // ProcessoColetarTemplateNovo fills AcaoTemplate and TipoRegistro on
                        // entEnvioRep. Only a true result leads to the insert and the move to
                        // EstadoGerarTarefas.
                        if (ProcessoColetarTemplateNovo(repDominio, entEnvioRep))
                        {
                            SeniorLogs.getInstance().GravarLog(string.Concat(new object[] { "Acao Template: ", entEnvioRep.AcaoTemplate, " => ", repDominio.RepEnt.EstadoEnvioTemplate }), repDominio.RepIdSenior);
                            if (!envio.ExisteEnvioRep(entEnvioRep))
                            {
                                envio.InserirEnvioREP(entEnvioRep);
                            }
                            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                        }
                    }
                }
            }
            catch
            {
                GerenciadorMeldaLix.getInstance().NotificarEvento(entRep, (byte)3);
            }
        }

        /// <summary>
        /// Builds the same base row as VerificarTemplateEnvio. It queues it only when the clock
        /// already has template rows with action "E", which is checked first, or "I". The first
        /// action found is copied into the row and true is returned. In every other case, including
        /// an exception, the result is false.
        /// </summary>
        public bool CriarEnvioRepTemplateEnvio(RepUtilizado repDominio)
        {
            RepBase entRep = repDominio.RepEnt;
            try
            {
                if (entRep.Online == Convert.ToByte(TipoEventoSenior.Online) && entRep.TecnologiaBiometrica > 0)
                {
                    EnvioRep entEnvioRep = new EnvioRep();
                    if (entEnvioRep.Rep == 0L || entEnvioRep.Enviado)
                    {
                        entEnvioRep = new EnvioRep();
                        ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
                        envio.ExcluirEnvioREPPorREP(entRep.RepId);
                        entEnvioRep.empregadorID = (long)entRep.EmpregadorId;
                        entEnvioRep.Rep = (long)entRep.RepId;
                        entEnvioRep.Cpf_responsavel = config.CpfResponsavel;
                        entEnvioRep.Enviado = false;
                        EnvioTemplatesRep templateEnvio = new EnvioTemplatesRep();
                        templateEnvio.Acao = "E";
                        templateEnvio.Rep = entRep.RepId;
                        templateEnvio.empregadorID = entRep.EmpregadorId;
                        if (envio.TemplateEnvioRepExisteAuto(templateEnvio))
                        {
                            CriarEnvioRep_ParaTemplate(repDominio, entEnvioRep, templateEnvio);
                            return true;
                        }
                        templateEnvio.Acao = "I";
                        if (envio.TemplateEnvioRepExisteAuto(templateEnvio))
                        {
                            CriarEnvioRep_ParaTemplate(repDominio, entEnvioRep, templateEnvio);
                            return true;
                        }
                    }
                }
            }
            catch
            {
                GerenciadorMeldaLix.getInstance().NotificarEvento(entRep, (byte)3);
            }
            return false;
        }

        private void CriarEnvioRep_ParaTemplate(RepUtilizado repDominio, EnvioRep entEnvioRep, EnvioTemplatesRep templateEnvio)
        {
            entEnvioRep.AcaoTemplate = templateEnvio.Acao;
            SeniorLogs.getInstance().GravarLog(string.Concat(new object[] { "Acao Template: ", entEnvioRep.AcaoTemplate, " => ", repDominio.RepEnt.EstadoEnvioTemplate, " - " }), repDominio.RepIdSenior);
            if (!envio.ExisteEnvioRep(entEnvioRep))
            {
                envio.InserirEnvioREP(entEnvioRep);
            }
        }

        /// <summary>
        /// Inside this method, envio is the EnvioRep parameter and not the EnvioREP field. States 0
        /// and 1 wait for the timing rule, 2 builds the receive list, and 3 sends or requests
        /// templates and always reports false. State 4 only resets to 1. Any other state, or a
        /// clock without biometric technology, returns false.
        /// </summary>
        private bool ProcessoColetarTemplateNovo(RepUtilizado repDominio, EnvioRep envio)
        {
            RepBase entRep = repDominio.RepEnt;
            if (entRep.TecnologiaBiometrica > 0)
            {
                ConfiguracoesGerais configBase = new ConfiguracoesGerais();
                EnvioREP envioBase = new EnvioREP();
                switch (entRep.EstadoEnvioTemplate)
                {
                    case 0:
                    case 1:
                        return EstadoAguardaValidacoes(repDominio, envio, configBase, envioBase);
                    case 2:
                        return Estado_Aguarda_Lista(repDominio, envio, envioBase);
                    case 3:
                        Estado_Aguarda_Templates(repDominio, envio, envioBase);
                        return false;
                    case 4:
                        EstadoAguardaProximoEstado(repDominio, envioBase);
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the clock is already past states 0 and 1. Otherwise it applies the
        /// same timing rule as EstadoAguardaValidacoes. In scheduled mode HoraEnvioProgramado
        /// records the matched time, so this check consumes that time slot.
        /// </summary>
        public bool ConfereTempoEnvioBiometria(RepUtilizado repDominio)
        {
            try
            {
                BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais config = new ConfiguracoesGerais().PesquisarConfigGeraisSenior();
                if (repDominio.RepEnt.EstadoEnvioTemplate != 0 && repDominio.RepEnt.EstadoEnvioTemplate != 1)
                {
                    return true;
                }
                if (config.Modelo == BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Automatico)
                {
                    // Example: TempoEnvioAutomatico 30, AguardaTemplate 10:00, now 10:31 gives 31
                    // minutes, which is 30 or more, so true when no restriction window is active.
                    // Math.Abs also counts a timer start that lies in the future.
                    if (!ContidoEmRestricao() && Math.Abs(DateTime.Now.Subtract(repDominio.AguardaTemplate).TotalMinutes) >= config.TempoEnvioAutomatico)
                    {
                        return true;
                    }
                }
                else if (config.Modelo == BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Programado)
                {
                    return HoraEnvioProgramado(repDominio);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", string.Concat(new object[] { "VerificarBiometria - ", ex.Message, " - REPIDSENIOR: ", repDominio.RepIdSenior }));
            }
            return false;
        }

        /// <summary>
        /// In automatic mode the cycle starts once the wait time has passed outside restriction
        /// windows, and the timer then restarts from now. In scheduled mode it starts when a new
        /// scheduled time has been reached. Starting means action "A", TipoRegistro 4 and state 4.
        /// </summary>
        private bool EstadoAguardaValidacoes(RepUtilizado repDominio, EnvioRep envio, ConfiguracoesGerais configBase, EnvioREP envioBase)
        {
            BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais config = configBase.PesquisarConfigGeraisSenior();
            if (config.Modelo == BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Automatico)
            {
                if (!ContidoEmRestricao())
                {
                    if (Math.Abs(DateTime.Now.Subtract(repDominio.AguardaTemplate).TotalMinutes) >= config.TempoEnvioAutomatico)
                    {
                        SeniorLogs.getInstance().GravarLog("Validacao Inner " + repDominio.AguardaTemplate.ToString("HH:mm:ss fff"), repDominio.RepIdSenior);
                        IniciarProcessoTemplate(repDominio, envio, envioBase);
                        repDominio.AguardaTemplate = DateTime.Now;
                        return true;
                    }
                }
            }
            else if (config.Modelo == BrimeNo.GerenciadorRep.Bi.Entidade.ConfiguracoesGerais.ModeloEnvioTemplate.Programado && HoraEnvioProgramado(repDominio))
            {
                IniciarProcessoTemplate(repDominio, envio, envioBase);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both branches set state 4 back to 1. Beyond 15 minutes in state 4, for example
        /// AguardaTemplate 10:00 and now 10:16, the clock is also logged as stuck.
        /// </summary>
        private void EstadoAguardaProximoEstado(RepUtilizado repDominio, EnvioREP envioBase)
        {
            RepBase entRep = repDominio.RepEnt;
            try
            {
                if (repDominio.RepEnt.EstadoEnvioTemplate == 4 && Math.Abs(DateTime.Now.Subtract(repDominio.AguardaTemplate).TotalMinutes) > 15d)
                {
                    SeniorLogs.getInstance().GravarLog("Ficou travado em Aguardando Proximo estado", entRep.RepIdSenior);
                    entRep.EstadoEnvioTemplate = 1;
                }
                else if (repDominio.RepEnt.EstadoEnvioTemplate == 4)
                {
                    entRep.EstadoEnvioTemplate = 1;
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ex.Message + " Ficou travado em Aguardando Proximo estado : " + entRep.Desc);
            }
        }

        /// <summary>
        /// The templates queued to go to the clock are sent when any exist. Otherwise the templates
        /// the clock has not received are looked up and queued through SeniorTemplates. In both
        /// cases the received rows and the "R" rows for the clock are then deleted, state returns
        /// to 1 and the timer restarts.
        /// </summary>
        private void Estado_Aguarda_Templates(RepUtilizado repDominio, EnvioRep envio, EnvioREP envioBase)
        {
            SeniorLogs.getInstance().GravarLog("Estado tratamento final de templates.", repDominio.RepIdSenior);
            SortableBindingList<UsuarioBio> listaUsuariosBio = MontarListaEnvioSenior(repDominio.RepEnt, envioBase);
            if (listaUsuariosBio.Count == 0)
            {
                // This repRepPlus check uses TipoTerminalId, while MontarListaEnvioSenior and
                // CarregarNaoEnviados pass TerminalId.
                if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId))
                {
                    listaUsuariosBio = envioBase.PesquisarTemplatesNoRepPlusNaoRecebidos(repDominio.RepEnt, GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[repDominio.RepEnt.TecnologiaBiometrica]);
                }
                else
                {
                    listaUsuariosBio = envioBase.PesquisarTemplatesNoRepNaoRecebidos(repDominio.RepEnt);
                }
                if (listaUsuariosBio.Count > 0)
                {
                    SeniorTemplates.getInstance().InserirTemplatesEnvio(repDominio.RepEnt, listaUsuariosBio);
                    SeniorLogs.getInstance().GravarLog("Gerou envio de " + listaUsuariosBio.Count + " templates ", repDominio.RepIdSenior);
                }
            }
            else
            {
                GerenciadorMeldaLix.getInstance().EnviarTemplate(repDominio.RepEnt, listaUsuariosBio);
                SeniorLogs.getInstance().GravarLog("Enviando " + listaUsuariosBio.Count + " templates ", repDominio.RepIdSenior);
            }
            envio.AcaoTemplate = "R";
            envioBase.ExcluirTemplatesRecebidosSenior(envio);
            envioBase.ExcluirTemplatesREPAtualizado(repDominio.RepId, "R");
            repDominio.RepEnt.EstadoEnvioTemplate = 1;
            repDominio.AguardaTemplate = DateTime.Now;
        }

        /// <summary>
        /// InserirTempoAguarda sets state 4 and restarts the timer first. The state is then settled
        /// by the list result: 4 with action "R" and true when users were found, or 3 and false
        /// when the list is empty.
        /// </summary>
        private bool Estado_Aguarda_Lista(RepUtilizado repDominio, EnvioRep envio, EnvioREP envioBase)
        {
            SeniorLogs.getInstance().GravarLog("nitgen.carregaHamstersnitgen.carregaHamstersmplates.", repDominio.RepIdSenior);
            InserirTempoAguarda(repDominio);
            if (MontarListaAReceber(repDominio.RepEnt, envio))
            {
                repDominio.RepEnt.EstadoEnvioTemplate = 4;
                return true;
            }
            repDominio.RepEnt.EstadoEnvioTemplate = 3;
            return false;
        }

        /// <summary>
        /// Only the time of day is compared. A window covers Inicio up to but not including Final:
        /// with 08:00 to 12:00, 11:59:59 matches and 12:00:00 does not. A window whose Inicio is
        /// after its Final matches no time.
        /// </summary>
        public bool ContidoEmRestricao()
        {
            RestricoesEnvioTemplateBI restricoesBI = new RestricoesEnvioTemplateBI();
            List<RestricoesEnvioTemplate> restricoes = restricoesBI.Exibir();
            TimeSpan horaAtual = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            foreach (RestricoesEnvioTemplate restricao in restricoes)
            {
                if (horaAtual.Subtract(restricao.Inicio).TotalSeconds >= 0d && horaAtual.Subtract(restricao.Final).TotalSeconds < 0d)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first listed time that is at or before now and later than the last one
        /// recorded, and stores it. Example: last 08:00, list 08:00 and 14:00, now 14:05. 08:00 is
        /// not later than 08:00, so 14:00 matches and becomes the new last time. With last 00:00
        /// and now 15:00, the list order yields 08:00 on one call and 14:00 on the next.
        /// </summary>
        public bool HoraEnvioProgramado(RepUtilizado repDominio)
        {
            TimeSpan horaAtual = new TimeSpan(DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            HorarioEnvioTemplateBI horarioBI = new HorarioEnvioTemplateBI();
            List<HorarioEnvioTemplate> horarios = horarioBI.Exibir();
            foreach (HorarioEnvioTemplate horario in horarios)
            {
                if (horario.Horario.Subtract(horaAtual).TotalSeconds <= 0d && horario.Horario.Subtract(repDominio.ultimoEnvioTemplateProgramado).TotalSeconds > 0d)
                {
                    repDominio.ultimoEnvioTemplateProgramado = horario.Horario;
                    return true;
                }
            }
            return false;
        }

        private void IniciarProcessoTemplate(RepUtilizado repDominio, EnvioRep envio, EnvioREP envioBase)
        {
            SeniorLogs.getInstance().GravarLog("Inicializa processo de verificação de templates! ", repDominio.RepIdSenior);
            DefinirAcaoTemplate(envio, "A");
            InserirTempoAguarda(repDominio);
            repDominio.RepEnt.EstadoEnvioTemplate = 4;
        }

        /// <summary>
        /// TipoRegistro 4 is the same value InserirEnvioRepSenior receives for maintenance rows.
        /// </summary>
        private void DefinirAcaoTemplate(EnvioRep envio, string acao)
        {
            envio.AcaoTemplate = acao;
            envio.TipoRegistro = 4;
        }

        /// <summary>
        /// Either way the timer restarts from now and the clock ends in state 4.
        /// </summary>
        private void InserirTempoAguarda(RepUtilizado rep)
        {
            if (rep.RepEnt.EstadoEnvioTemplate == 4)
            {
                rep.AguardaTemplate = DateTime.Now;
                return;
            }
            rep.AguardaTemplate = DateTime.Now;
            rep.RepEnt.EstadoEnvioTemplate = 4;
        }

        /// <summary>
        /// Plus clocks are queried with the technology mapped through tecnologiaBioSeniorBrimeno;
        /// other clocks use the generic query.
        /// </summary>
        private SortableBindingList<UsuarioBio> MontarListaEnvioSenior(RepBase rep, EnvioREP envioBase)
        {
            SortableBindingList<UsuarioBio> listaUsuariosBio = null;
            if (MaquinaUtils.isRepPlus(rep.TerminalId))
            {
                listaUsuariosBio = envioBase.PesquisarTemplatesAEnviarSeniorRepPlus(rep, GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[rep.TecnologiaBiometrica]);
            }
            else
            {
                listaUsuariosBio = envioBase.PesquisarTemplatesAEnviarSenior(rep);
            }
            return listaUsuariosBio;
        }

        /// <summary>
        /// One EnvioTemplatesRep object is reused for every user, with all listed fields
        /// overwritten on each pass. A user is inserted with action "R" only when no "E" row exists
        /// for those values. True is returned whenever the list is non-empty, even if every row
        /// already existed.
        /// </summary>
        private bool MontarListaAReceber(RepBase rep, EnvioRep envio)
        {
            EnvioREP envioBase = new EnvioREP();
            SortableBindingList<UsuarioBio> listaUsuariosBio = null;
            listaUsuariosBio = CarregarNaoEnviados(rep, envioBase, listaUsuariosBio);
            EnvioTemplatesRep templateEnvio = new EnvioTemplatesRep();
            if (listaUsuariosBio.Count > 0)
            {
                foreach (UsuarioBio usuarioBio in listaUsuariosBio)
                {
                    templateEnvio.empregadorID = rep.EmpregadorId;
                    templateEnvio.Rep = rep.RepId;
                    templateEnvio.empregadoID = usuarioBio.EmpregadoId;
                    templateEnvio.Cartao = usuarioBio.IdBiometria;
                    templateEnvio.Nome = usuarioBio.Nome;
                    templateEnvio.Senha = usuarioBio.Senha;
                    templateEnvio.Template1 = usuarioBio.Template1;
                    templateEnvio.Template2 = usuarioBio.Template2;
                    templateEnvio.TipoTemplate = usuarioBio.TipoTemplate;
                    templateEnvio.Enviado = false;
                    templateEnvio.Acao = "E";
                    if (!envioBase.TemplateEnvioRepExiste(templateEnvio))
                    {
                        templateEnvio.Acao = "R";
                        envioBase.InserirTemplatesEnvioREPSenior(templateEnvio);
                    }
                }
                DefinirAcaoTemplate(envio, "R");
                return true;
            }
            return false;
        }

        /// <summary>
        /// The list passed in is replaced by the query result.
        /// </summary>
        private SortableBindingList<UsuarioBio> CarregarNaoEnviados(RepBase rep, EnvioREP envioBase, SortableBindingList<UsuarioBio> ListaUsuariosBio)
        {
            if (MaquinaUtils.isRepPlus(rep.TerminalId))
            {
                ListaUsuariosBio = envioBase.PesquisarTemplatesNoRepPlusNaoEnviados(rep.RepId, 1, GerenciadorMeldaLix.getInstance().tecnologiaBioSeniorBrimeno[rep.TecnologiaBiometrica]);
            }
            else
            {
                ListaUsuariosBio = envioBase.PesquisarTemplatesNoRepNaoEnviados(rep.RepId, 1);
            }
            return ListaUsuariosBio;
        }
    }
}
