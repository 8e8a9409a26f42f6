/*
 * Runs a per-rep state machine: each Processar call, once the MeldaLix manager is connected and
 * has received its equipment list, refreshes the shared static dictionary of reps and then moves
 * every active rep one step according to its EstadoAtual. The refresh runs at most every 90
 * seconds, or whenever the dictionary is empty, and rebuilds each RepUtilizado from the database
 * lists while carrying its timers, tasks and state over from the old entry. Connection tests run
 * on thread-pool threads and write their results back under a lock on dicRepsDominio. Two MeldaLix
 * events work on the same state: one queues TirarSincronismo for a rep in LstProcesso, the other
 * hands out a dictionary entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.MeldaLix;
using System.Threading;
using BrimeNo.IxvaTix;
using BrimeNo.Framework.Core;
using System.Reflection;
using System.Threading;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    /// <summary>
    /// Instance fields hold the helpers and timing stamps of one machine, while the rep lists,
    /// dicRepsDominio, LstProcesso, countLog and timer are static and therefore shared by every
    /// instance and every thread that touches them.
    /// </summary>
    public class Maquina
    {
        /// <summary>
        /// Rows returned by PesquisarRepsSenior(true) at the last refresh; each new RepUtilizado
        /// takes its RepEnt from here by RepId.
        /// </summary>
        private static List<Entidade.RepBase> lstRepsEntidade = new List<Entidade.RepBase>();
        /// <summary>
        /// Cleared and refilled by PreencheListaDominioInicial in the same order as
        /// lstRepsEntidade; it only feeds the merge into dicRepsDominio.
        /// </summary>
        private static List<Dominio.Controller.Entidades.RepBase> lstRepsDominio = new List<Dominio.Controller.Entidades.RepBase>();
        /// <summary>
        /// Keyed by RepId and also used as the lock object: the refresh runs under it, and
        /// PassoConexao reads and writes entries under it from thread-pool threads.
        /// </summary>
        public static Dictionary<int, RepUtilizado> dicRepsDominio = new Dictionary<int, RepUtilizado>();
        /// <summary>
        /// Reloaded on every refresh; PassoConexao searches it by Rep and passes the match, or null
        /// when the rep has no row, to ProcessoEnvioRepTemplates.
        /// </summary>
        private List<EnvioRep> lstEnviados;
        private Validacoes valida = new Validacoes();
        /// <summary>
        /// Number of version log lines written since the last reset; PreencheListaDominioInicial
        /// stops calling LogCompatibilidadeVersao once it reaches the number of entity rows, and
        /// OnTimedEvent sets it back to 0.
        /// </summary>
        private static int countLog = 0;
        private EnvioREP envio = new EnvioREP();
        private Entidade.ColetaAutomatica coletaAutomatica = new Entidade.ColetaAutomatica();
        private Tarefas tarefas = new Tarefas();
        private ManutencaoTemplate manutencao = new ManutencaoTemplate();
        /// <summary>
        /// Pending process per RepId, added by AvisaRepAtualizacao only when the id has no entry
        /// yet, and read and removed by EstadoExecutarProcesso once the rep has no tasks left.
        /// </summary>
        public static Dictionary<int, MaquinaUtils.Processos> LstProcesso = new Dictionary<int, MaquinaUtils.Processos>();
        /// <summary>
        /// Stamp of the last completed refresh, shared with VerificaReiniciaTallania, which also
        /// moves it forward after a restart; the refresh runs when it is more than 90 seconds old,
        /// the restart when it is more than 3 minutes old.
        /// </summary>
        private System.DateTime tempoAtualizacao = new DateTime();
        /// <summary>
        /// Starts at the default DateTime, so the first call to ExecutarGC finds a gap far above 10
        /// minutes and runs at once.
        /// </summary>
        private System.DateTime tempoGC = new DateTime();
        /// <summary>
        /// A instância de SeniorConfig agrupa todos os códigos de configuração da senior
        /// </summary>
        private ConfigSenior configSenior;
        /// <summary>
        /// Replaced at the end of every PreencheListaDominioInicial; each new timer has a due time
        /// of 0 and a period of 3600 * 1000 ms, so OnTimedEvent resets countLog right away and then
        /// once an hour.
        /// </summary>
        private static System.Threading.Timer timer;
        /// <summary>
        /// Keeps AtualizarCPFInner373 from logging the missing-configuration message on every tick:
        /// it is set after the first message and cleared once a configuration is applied, so the
        /// next failure logs again.
        /// </summary>
        private bool _configSeniorNulaLogada;
        /// <summary>
        /// Subscribes to two static MeldaLix.SeniorRep events, so every instance built adds its own
        /// pair of handlers, then loads the Senior configuration once. Any failure is only logged:
        /// configSenior stays null and AtualizarCPFInner373 retries the load later.
        /// </summary>
        public Maquina()
        {
            try
            {
                MeldaLix.SeniorRep.AtualizaTerminoNotificacoes += new EventHandler<NotificarSeniorEventArgs>(AvisaRepAtualizacao);
                MeldaLix.SeniorRep.SolicitaRepDicionario += new EventHandler<NotificarSeniorEventArgs>(SolicitaRepDicionario);
                CallaRa.CallaRa callaRa = new CallaRa.CallaRa();
                configSenior = callaRa.PesquisarConfiguracoes();
                // Stamping now makes VerificaReiniciaTallania wait 3 minutes after construction;
                // if an earlier line throws, the stamp keeps the default DateTime and a restart
                // check would fire at once.
                tempoAtualizacao = System.DateTime.Now;
            }
            catch (Exception ex)
            {

                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "Maquina:  " + ex.ToString());
            }

        }



        #region Eventos

        /// <summary>
        /// Queues TirarSincronismo for the notified rep; a second notice for the same rep before
        /// EstadoExecutarProcesso consumes the first is ignored.
        /// </summary>
        private void AvisaRepAtualizacao(object sender, NotificarSeniorEventArgs e)
        {
            try
            {
                int repId = e.RepID;
                if (!LstProcesso.ContainsKey(repId))
                {
                    LstProcesso.Add(repId, MaquinaUtils.Processos.TirarSincronismo);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "AvisaRepAtualizacao:  " + ex.ToString());
            }

        }
        /// <summary>
        /// Lends the live dictionary entry for e.RepID to the caller through e.repBase. An unknown
        /// id makes the indexer throw KeyNotFoundException, which is logged, and e.repBase keeps
        /// whatever value it already had.
        /// </summary>
        private void SolicitaRepDicionario(object sender, NotificarSeniorEventArgs e)
        {
            try
            {
                e.repBase = (Dominio.Controller.Entidades.RepBase)dicRepsDominio[e.RepID];
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "SolicitaRepDicionario:  " + ex.ToString());
            }

        }

        #endregion
        /// <summary>
        /// Rebuilds dicRepsDominio when the last refresh is over 90 seconds old or the dictionary
        /// is empty. New reps get fresh timers, an empty task list and EstadoConectar; a known rep
        /// with tasks still pending is skipped and keeps its old entry; any other known rep gets a
        /// new entry filled from the database but carrying over its runtime fields, so its place in
        /// the state machine survives. Example: last refresh at 12:00:00 and a call at 12:01:31
        /// give 91 seconds and a rebuild.
        /// </summary>
        private void InicializarDicionarioRep()
        {
            Dominio.Controller.Entidades.RepBase repBase;

            try
            {
                // Abs makes a clock set back by more than 90 seconds count as elapsed time too.
                if (System.Math.Abs(tempoAtualizacao.Subtract(System.DateTime.Now).TotalSeconds) > 90 || dicRepsDominio.Count == 0)
                {
                    // Reps listed by PesquisarRepsSenior(false) are dropped before the merge; one
                    // that also appears in the (true) list below comes back as a new entry with
                    // fresh state.
                    RemoverRepInativo();
                    VerificarProcessandoListaOrfao();
                    coletaAutomatica = ColetaAutomaticaSenior.PesquisarColetaAutomatica();
                    lstEnviados = envio.PesquisarEnvioREPEnviados();
                    repBase = new Dominio.Controller.Entidades.RepBase();

                    //busca através do repsenior buscar repbase
                    lstRepsEntidade = repBase.PesquisarRepsSenior(true);

                    PreencheListaDominioInicial(lstRepsEntidade, lstRepsDominio);
                    for (int i = 0; i < lstRepsDominio.Count; i++)
                    {
                        RepUtilizado repDominio = new RepUtilizado();
                        repDominio.CarregarDominio(lstRepsDominio[i]);
                        // Find returns null when no entity row has this RepId; for a new rep the
                        // EmpregadorId read below would then throw, and the catch would end the
                        // whole refresh without moving tempoAtualizacao, so the next call retries.
                        repDominio.RepEnt = lstRepsEntidade.Find(a => a.RepId == repDominio.RepId);
                        if (!dicRepsDominio.ContainsKey(repDominio.RepId))
                        {
                            // A rep entering the dictionary first has its EnvioRep rows with
                            // TipoRegistro 4 deleted for its employer, the same deletion
                            // PassoProcessoAutomatico makes for a rep that is not up to date.
                            envio.ExcluirEnvioREP(new EnvioRep() { Rep = repDominio.RepId, TipoRegistro = 4, empregadorID = (long)repDominio.RepEnt.EmpregadorId });

                            // The default DateTime is far in the past, so PassoConectar's
                            // 40-second wait passes on the first tick.
                            repDominio.Aguarda = new DateTime();
                            // Backdates the stamp by RepId % 1440 minutes, a value from 0 to 1439,
                            // so reps start at different points within a day: RepId 7 starts 7
                            // minutes back, RepId 1500 starts 60 minutes back.
                            repDominio.AguardaVerificarTemplate = System.DateTime.Now.AddMinutes(-(repDominio.RepId % 1440));
                            // EnvironmentHelper.LiberarRep is called for every id that enters the
                            // dictionary, as Finalizar calls it for every id at the end.
                            EnvironmentHelper.LiberarRep(repDominio.RepId);
                            repDominio.TarefaAbstrata = new List<TarefaAbstrata>();
                            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                        }
                        else
                        {
                            // continue skips both the copy and the Add below, so the old entry,
                            // with its old RepEnt and state, stays until a refresh finds its task
                            // list empty.
                            if (dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count != 0)
                            {
                                continue;
                            }
                            // AtualizarCPFInner373 runs on the new entry before the copy; its CPF
                            // fields stay, but the EstadoMontarEnvioRep it sets is overwritten by
                            // the EstadoAtual copied from the old entry a few lines down.
                            if (MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId) || repDominio.VersaoFW >= 5)
                            {
                                AtualizarCPFInner373(repDominio);
                            }
                            // Runtime fields copied from the old entry survive the rebuild; every
                            // field not copied here, including RepEnt.Online and
                            // RepEnt.RepAtualizado, keeps the value from the freshly loaded row.
                            repDominio.TarefaAbstrata = dicRepsDominio[repDominio.RepId].TarefaAbstrata;
                            repDominio.AguardaColeta = dicRepsDominio[repDominio.RepId].AguardaColeta;
                            repDominio.TempoValidarCpf = dicRepsDominio[repDominio.RepId].TempoValidarCpf;
                            repDominio.AguardaTemplate = dicRepsDominio[repDominio.RepId].AguardaTemplate;
                            repDominio.AguardaVerificarTemplate = dicRepsDominio[repDominio.RepId].AguardaVerificarTemplate;
                            repDominio.AguardaPapel = dicRepsDominio[repDominio.RepId].AguardaPapel;
                            repDominio.ModeloFim = dicRepsDominio[repDominio.RepId].ModeloFim;
                            repDominio.RepEnt.ModeloFim = dicRepsDominio[repDominio.RepId].RepEnt.ModeloFim;
                            repDominio.RepEnt.EstadoEnvioTemplate = dicRepsDominio[repDominio.RepId].RepEnt.EstadoEnvioTemplate;
                            repDominio.AguardaComandoSenior = dicRepsDominio[repDominio.RepId].AguardaComandoSenior;
                            repDominio.Aguarda = dicRepsDominio[repDominio.RepId].Aguarda;
                            repDominio.EstadoAtual = dicRepsDominio[repDominio.RepId].EstadoAtual;
                            repDominio.VersaoFWCompleto = dicRepsDominio[repDominio.RepId].VersaoFWCompleto;
                            repDominio.ultimoEnvioTemplateProgramado = dicRepsDominio[repDominio.RepId].ultimoEnvioTemplateProgramado;
                            repDominio.Comunica = dicRepsDominio[repDominio.RepId].Comunica;
                            repDominio.VersaoFW = dicRepsDominio[repDominio.RepId].VersaoFW;
                            repDominio.VersaoFWCompleto = dicRepsDominio[repDominio.RepId].VersaoFWCompleto;
                            // Remove then Add replaces the entry under the same key, so later
                            // lookups by RepId reach the new object.
                            dicRepsDominio.Remove(repDominio.RepId);
                        }
                        dicRepsDominio.Add(repDominio.RepId, repDominio);
                    }
                    // Runs once per rebuild, after the merge, with the same envio helper whose
                    // sent list was loaded above.
                    tarefas.ValidarEnvioTemplate(envio);
                    // Only reached when nothing above threw; after an exception the stamp stays
                    // old and the next Processar call retries the rebuild.
                    tempoAtualizacao = System.DateTime.Now;

                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "InicializarDicionarioRep  - " + ex.Message);
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), ex.StackTrace);
            }
        }
        /// <summary>
        /// For each rep id returned by PesquisarRepsProcessandoListaSenior that MeldaLix reports as
        /// having no list in progress, reads the list situation and, if a list is pending, logs and
        /// calls ListaProcessada for it. The in-progress check is repeated after the database read,
        /// so a list that started in between is left alone.
        /// </summary>
        private void VerificarProcessandoListaOrfao()
        {
            try
            {
                System.Collections.Generic.List<int> processando = new Da.RepBase().PesquisarRepsProcessandoListaSenior();
                foreach (int repId in processando)
                {
                    if (!MeldaLix.SeniorEmpregado.ListaEmProcessamento(repId))
                    {
                        bool listaPendente = false;
                        bool lForcar = false;
                        new Da.RepBase().PesquisarSituacaoListaSenior(repId, out listaPendente, out lForcar);
                        if (listaPendente && !MeldaLix.SeniorEmpregado.ListaEmProcessamento(repId))
                        {
                            string log = "ProcessandoLista orfao (sem lista em andamento) no RepId " + repId + ". Flag zerado e REP sera sincronizado novamente.";
                            if (dicRepsDominio.ContainsKey(repId))
                            {
                                // The per-rep log needs RepIdSenior from the dictionary entry, so
                                // it is written only for reps already loaded; the comunic log
                                // below is always written.
                                SeniorLogs.getInstance().GravarLog(log, dicRepsDominio[repId].RepIdSenior);
                            }
                            SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString(), log);
                            MeldaLix.GerenciadorMeldaLix.getInstance().ListaProcessada(repId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "VerificarProcessandoListaOrfao:  " + ex.Message);
            }
        }
        /// <summary>
        /// Drops from dicRepsDominio every rep returned by PesquisarRepsSenior(false); ids that are
        /// not in the dictionary are ignored, and a failure is logged and leaves the removals made
        /// up to that point.
        /// </summary>
        private void RemoverRepInativo()
        {
            try
            {
                Dominio.Controller.Entidades.RepBase repBase = new Dominio.Controller.Entidades.RepBase();
                List<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> listaTemp = repBase.PesquisarRepsSenior(false);
                foreach (BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repBaseAtual in listaTemp)
                {
                    if (dicRepsDominio.ContainsKey(repBaseAtual.RepId))
                    {
                        dicRepsDominio.Remove(repBaseAtual.RepId);
                    }
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "RemoverRepInativo:  " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the configured responsible CPF onto the rep and its entity, stamps
        /// ConfiguracaoLeitorDataHora and moves the rep to EstadoMontarEnvioRep. The configuration
        /// is reloaded when null; if it, the rep or its RepEnt is still missing, the method returns
        /// without changing the state, so a rep in ValidarCPF stays there and tries again after its
        /// next wait.
        /// </summary>
        private void AtualizarCPFInner373(RepUtilizado repDominio)
        {
            if (this.configSenior == null)
            {
                try
                {
                    CallaRa.CallaRa callaRa = new CallaRa.CallaRa();
                    this.configSenior = callaRa.PesquisarConfiguracoes();
                }
                catch
                {
                }
            }
            if (this.configSenior == null || repDominio == null || repDominio.RepEnt == null)
            {
                if (!this._configSeniorNulaLogada)
                {
                    this._configSeniorNulaLogada = true;
                    try
                    {
                        // RepIdSenior 0 is passed when there is no rep to name.
                        SeniorLogs.getInstance().GravarLog("AtualizarCPFInner373: configuracao Senior nao carregada (configSenior nulo). Aguardando reinicializacao/DB. REP nao avanca ate a config carregar.", repDominio == null ? 0 : repDominio.RepIdSenior);
                    }
                    catch
                    {
                    }
                }
                return;
            }
            this._configSeniorNulaLogada = false;
            repDominio.CpfResponsavel = this.configSenior.CpfResponsavel;
            repDominio.RepEnt.ConfiguracaoLeitorCpf = this.configSenior.CpfResponsavel;
            repDominio.RepEnt.ConfiguracaoLeitorDataHora = System.DateTime.Now;
            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
        }

        /// <summary>
        /// Rebuilds lstRepsDominio with one RepBase per entity row, in the same order, copying
        /// connection, password, CPF and firmware data, and switching DNS-flagged reps to host
        /// mode. The description is Desc, " - ", then Host when TipoConexao is 2 or Ip otherwise.
        /// It also logs the firmware check for rows with a version, within the countLog limit, and
        /// finally replaces the hourly timer.
        /// </summary>
        private void PreencheListaDominioInicial(List<Entidade.RepBase> lstRepsEntidade, List<Dominio.Controller.Entidades.RepBase> lstRepsDominio)
        {
            lstRepsDominio.Clear();
            Dominio.Controller.Entidades.RepBase repBase;

            foreach (Entidade.RepBase rep in lstRepsEntidade)
            {
                repBase = new Dominio.Controller.Entidades.RepBase(rep.Ip, rep.Porta, rep.Numero, (ushort)rep.TerminalId, rep.ChaveComunicacao, null,
                   rep.Local, rep.Desc + " - " + (rep.TipoConexao == 2 ? rep.Host : rep.Ip), rep.SenhaRelogio, rep.SenhaComunic, rep.SenhaBio, rep.Host, rep.TipoConexao);

                // The fields set after this call come from the entity row, so they win over
                // anything this call put on the object.
                repBase.PesquisarRepPorIDRepSenior(rep.RepId);
                repBase.CpfResponsavel = rep.ConfiguracaoLeitorCpf;
                repBase.ConfiguracaoLeitorCpf = rep.ConfiguracaoLeitorCpf;
                repBase.ConfiguracaoLeitorDataHora = rep.ConfiguracaoLeitorDataHora;
                repBase.duplaVerificacao = rep.DuplaVerificacao;
                repBase.SenhaEmpregado = rep.SenhaEmpregado;
                repBase.VersaoFWCompleto = rep.VersaoFWCompleto;
                // Sets VersaoFW to the major firmware number, or 0 when the text cannot be parsed.
                CarregarVersaoDominio(rep, repBase);

                // With 3 rows and countLog at 0, each row is logged and countLog ends at 3; a
                // later refresh logs none until OnTimedEvent sets it back to 0.
                if (!string.IsNullOrEmpty(rep.VersaoFWCompleto) && countLog < lstRepsEntidade.Count)
                {
                    LogCompatibilidadeVersao(rep);
                    countLog++;
                }
                #region Alteração para ajustar o IP das leitoras DNS

                // A TipoConexaoDNS of 1 makes the rep connect by name: NomeRep becomes Host and
                // TipoConexao becomes 2.
                if (rep.TipoConexaoDNS == 1)
                {
                    try
                    {
                        repBase.Host = rep.NomeRep;
                        repBase.TipoConexao = 2;
                    }
                    catch (Exception)
                    {
                    }
                }

                #endregion
                // The description uses the row's own TipoConexao, not the value switched above, so
                // a DNS-flagged rep whose row has another type is still described by its Ip.
                repBase.Desc = rep.Desc + " - " + (rep.TipoConexao == 2 ? rep.Host : rep.Ip);
                lstRepsDominio.Add(repBase);
            }
            timer = new Timer(OnTimedEvent, null, 0, 3600* 1000);
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; it only resets countLog so version lines may be
        /// logged again.
        /// </summary>
        private static void OnTimedEvent(Object state)
        {
            countLog = 0;
        }

        public static void LogCompatibilidadeVersao(Entidade.RepBase repEntity)
        {
            if (repEntity == null)
            {
                return;
            }
            try
            {
                string versaoCompativelRep = "";
                Assembly assembly = Assembly.GetEntryAssembly();
                //Versão driver rep service = 2.0.0*
                Version versao = (assembly != null) ? assembly.GetName().Version : new Version("0.0");
                //Versão rep(a partir da v2 do fw)
                if (!string.IsNullOrEmpty(repEntity.VersaoFWCompleto))
                {

                    Version versaoFwRep = new Version(repEntity.VersaoFWCompleto + ".0.0");
                    Version driver2maior = new Version("2.0");
                    Version driver2menor = new Version("4.6");
                    //driver versão 2 ou superior e REP versão 5.0.0
                    //driver versão inferior a versão 2 e REP versão 3.0.0
                    try
                    {
                        if (versao.CompareTo(driver2maior) >= 0 && versaoFwRep.CompareTo(driver2menor) > 0) //5.2 > 5.0.0
                        {
                            versaoCompativelRep = "Compatível";
                        }
                        else if (versao.CompareTo(driver2maior) < 0 && versaoFwRep.CompareTo(driver2menor) < 0)	//1.6 tp 4.4
                        {
                            versaoCompativelRep = "Compatível";
                        }
                        else
                        {
                            versaoCompativelRep = "Compatível";
                        }

                    }
                    catch (Exception)
                    {
                        versaoCompativelRep = "Incompatível\\Desconhecida";
                    }

                    // Placeholders are used out of order: {4} is the label, {0} the driver
                    // version, {2} the description, {1} RepIdLeitoraSenior and {3} firmware plus
                    // model.
                    SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString()
                            , string.Format("\n***** VALIDAR VERSÃO ***** \n\t- {4} -\n\t Driver Rep Service - Versão: {0}\n\t {2} ID {1} - Versão: {3}"
                                    , versao
                                    , repEntity.RepIdLeitoraSenior
                                    , repEntity.Desc
                                    , repEntity.VersaoFWCompleto + " - " + repEntity.Modelo
                                    , versaoCompativelRep));
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString()
                          , string.Format("\n********** VALIDAR VERSÃO ********** \n\t Driver Rep Service - Versão: {0}\n\t {2} ID {1} - Versão: versão não encontrada"
                                  , versao
                                  , repEntity.RepId
                                  , repEntity.NomeRep));
                }
            }
            catch (Exception ex)
            {
                // The inner try with an empty catch keeps a failure while logging from leaving
                // this public method.
                try
                {
                    RegistroFalhaVersao(repEntity);
                    SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "VALIDAR VERSÃO DE REP ********** \n" + ex.Message);
                }
                catch { }

            }
        }

        /// <summary>
        /// Writes the firmware text as found, so a version that could not be parsed is still
        /// recorded; a null text writes nothing.
        /// </summary>
        private static void RegistroFalhaVersao(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntity)
        {
            try
            {
                if (repEntity != null && repEntity.VersaoFWCompleto != null)
                {
                    SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString()
                        , string.Format("\\********** VALIDAR VERSÃO **********                                    \r\n                                   {0} - Versão encontrada"
                                  , repEntity.VersaoFWCompleto));
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "ERRO AO REGISTRAR VERSÂO ********** \n" + ex.Message);
            }
        }

        /// <summary>
        /// Takes the text before the first dot as the major version: "5.2" gives 5, "12" gives 12,
        /// and "x.1" throws FormatException and gives 0. A null or empty text leaves VersaoFW
        /// unchanged.
        /// </summary>
        private static void CarregarVersaoDominio(Entidade.RepBase repEntity, Dominio.Controller.Entidades.RepBase repDominio)
        {
            try
            {
                if (repEntity.VersaoFWCompleto != null && repEntity.VersaoFWCompleto.Length > 0)
                {
                    repDominio.VersaoFW = Convert.ToInt32(repEntity.VersaoFWCompleto.Split('.')[0]);
                }
            }
            catch
            {
                repDominio.VersaoFW = 0;
            }
        }
        /// <summary>
        /// One tick of the state machine. Without a MeldaLix connection it only asks for a restart;
        /// connected but still waiting for equipment, it only checks the restart timeout. Otherwise
        /// it refreshes the dictionary, runs the periodic diagnostics and advances each active rep
        /// by one step chosen from EstadoAtual. An exception in one rep's step is logged, sends
        /// that rep back to EstadoConectar and does not stop the others.
        /// </summary>
        public void Processar()
        {
            if (MeldaLix.GerenciadorMeldaLix.getInstance().Conectado)
            {
                // Until the equipment list arrives, reps are not touched.
                // VerificaReiniciaTallania restarts the link after 3 minutes.
                if (!MeldaLix.GerenciadorMeldaLix.getInstance().RecebeuEquipamentos)
                {
                    VerificaReiniciaTallania();
                    return;
                }
                // The refresh removes and re-adds entries. PassoConexao reads and writes them from
                // the thread pool under the same lock, so its result lands on the current entry.
                lock (dicRepsDominio)
                {
                    InicializarDicionarioRep();
                }
                ExecutarGC();
                foreach (int item in dicRepsDominio.Keys)
                {
                    try
                    {
                        // Inactive reps stay in the dictionary but get no step; a null RepEnt
                        // throws here and takes the catch below like any step failure.
                        if (dicRepsDominio[item].RepEnt.Ativo)
                        {
                            switch (dicRepsDominio[item].EstadoAtual)
                            {
                                case MaquinaUtils.Estados.EstadoConectar:
                                    PassoConectar(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoValidarCPF:
                                    ValidarCPF(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoMontarEnvioRep:
                                    PassoMontarEnvioRep(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoGerarTarefas:
                                    PassoGerarTarefa(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoExecutarTarefas:
                                    PassoExecutarTarefa(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoNotificarAcessoSenior:
                                    EnviarNotificacoes(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoExecutarProcesso:
                                    EstadoExecutarProcesso(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoProcessoAutomatico:
                                    PassoProcessoAutomatico(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoAtualizarDataHora:
                                    AtualizarRelogio(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoAguardaReceberComandoSenior:
                                    // Example: AguardaComandoSenior stamped at 10:00 and checked
                                    // at 10:31 gives 31 minutes, above 30, so the rep goes back to
                                    // EstadoConectar.
                                    if (System.Math.Abs(dicRepsDominio[item].AguardaComandoSenior.Subtract(System.DateTime.Now).TotalMinutes) > 30)
                                    {
                                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                                    }
                                    break;
                                case MaquinaUtils.Estados.EstadoAtualizarEmpregados:
                                    tarefas.PrepararAtualizacaoEmpregados(dicRepsDominio[item]);
                                    // The rep moves straight to EstadoExecutarTarefas after the
                                    // preparation, so its next tick runs PassoExecutarTarefa.
                                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                                    break;
                                //Se chegar aqui o estado esta incorreto, retorna para conexão
                                default:
                                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                                    break;
                            }
                        }
                    }
                    catch (System.OutOfMemoryException er)
                    {
                        SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "Maquina de Estado MEMORY  - " + er.Message);
                        SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), er.StackTrace);
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    catch (Exception er)
                    {
                        SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "Maquina de Estado EXCEPTION  - " + er.Message);
                        SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), er.StackTrace);
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    // The 5 ms pause runs for every key, active or not, so 200 reps make each pass
                    // last at least one second.
                    System.Threading.Thread.Sleep(5);
                }
            }
            else
            {
                MeldaLix.GerenciadorMeldaLix.getInstance().Reiniciar(true);
            }
        }

        /// <summary>
        /// At most every 10 minutes, forces a full collection and logs managed memory, the
        /// available worker and completion-port thread counts and, when tipoConexao is 1, each SQL
        /// connection-pool row. tempoGC is stamped before the pool query, so a failing query is
        /// retried 10 minutes later rather than on every tick.
        /// </summary>
        private void ExecutarGC()
        {
            if (System.Math.Abs(tempoGC.Subtract(System.DateTime.Now).TotalMinutes) > 10)
            {
                GC.Collect();
                SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString(), "Execultar GC: " + GC.GetTotalMemory(false).ToString());
                tempoGC = System.DateTime.Now;
                int workerThreads, completionPortThreads;

                System.Threading.ThreadPool.GetMaxThreads(out workerThreads, out completionPortThreads);
                System.Threading.ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);
                SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString(), "Available worker threads: " + workerThreads.ToString() +
                    " Available completion port threads: " + completionPortThreads.ToString());

                try
                {
                    if (ConfigBD_BI.getInstance().tipoConexao == 1)
                    {
                        List<PoolSql> listPoolSql = new CallaRa.MonitorarPoolSql().PesquisarConfiguracoes();
                        foreach (PoolSql itemPool in listPoolSql)
                        {
                            SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString(), "POOL SQL SERVER - NumConnec: " + itemPool.NumConexao.ToString() + " Login Name: " + itemPool.LoginName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "ExecutarGC SQL MONITORAMENTO  - " + ex.Message);
                }

            }
        }

        private void EnviarNotificacoes(int item)
        {
            // While ManterNotificacoes returns true the rep stays in this state with
            // AguardaComandoSenior restamped; once it returns false the rep moves to
            // EstadoExecutarProcesso.
            if (MeldaLix.MeldaLix.getInstance().ManterNotificacoes(dicRepsDominio[item].RepEnt))
            {
                dicRepsDominio[item].AguardaComandoSenior = System.DateTime.Now;
            }
            else
            {
                dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarProcesso;
            }
        }

        /// <summary>
        /// Consumes a queued process only when the rep has no pending tasks, and removes it once
        /// used. TirarSincronismo marks the rep out of date and sends it to rebuild its EnvioRep;
        /// any other process, or no entry, leads to EstadoProcessoAutomatico. A rep with tasks
        /// keeps its entry: PassoProcessoAutomatico sends it to EstadoExecutarTarefas, and once
        /// those end it passes through EstadoNotificarAcessoSenior back here.
        /// </summary>
        private void EstadoExecutarProcesso(int item)
        {
            //Caso estiver preenchido a instancia executará o processo.
            //SENAO vai para estado de rotinas automaticas
            if (LstProcesso.ContainsKey(item) && dicRepsDominio[item].TarefaAbstrata.Count <= 0)
            {
                MaquinaUtils.Processos processo = LstProcesso[item];
                if (processo == MaquinaUtils.Processos.TirarSincronismo)
                {
                    PrepararRepParaAtualizacao(item);
                    dicRepsDominio[item].RepEnt.RepAtualizado = false;//Na falta do websync forçar download de empregados para esse rep
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                }
                else
                {
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
                }
                //Remove apos processar
                LstProcesso.Remove(item);
            }
            else
            {
                dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
            }
        }
        /// <summary>
        /// Prepara o Rep para fazer o download total dos template,empregados e outros dados
        /// </summary>
        private static void PrepararRepParaAtualizacao(int repID)
        {
            Entidade.TipoTerminal tipoTerminal = new Entidade.TipoTerminal();
            Da.TipoTerminal tipoTerminalDa = new Da.TipoTerminal();
            tipoTerminal.RepId = repID;
            tipoTerminal.RepAtualizado = false;
            // Only RepId and RepAtualizado = false are set on the TipoTerminal passed to
            // AtualizarRep.
            tipoTerminalDa.AtualizarRep(tipoTerminal);
        }
        /// <summary>
        /// Waits TempoValidarCpf seconds after Aguarda before acting. A 373 or firmware-5 rep
        /// applies the configured CPF. A Rep Plus with no reader CPF logs an error: if the wait is
        /// not yet 180 it becomes 180 and the state is kept, and if it already is 180 the rep goes
        /// back to EstadoConectar. Any other rep moves to EstadoMontarEnvioRep. Aguarda is
        /// restamped in every acting case, so the next check counts from now.
        /// </summary>
        private void ValidarCPF(int item)
        {
            CarregaVersao5(item);
            if (System.Math.Abs(dicRepsDominio[item].Aguarda.Subtract(System.DateTime.Now).TotalSeconds) > dicRepsDominio[item].TempoValidarCpf)
            {
                //se for 373 ou versão 5 de FW, configurar desta forma senão é necessário entrar na tela de leitores do cadastro de Reps
                if (MaquinaUtils.isRepPlus373(dicRepsDominio[item].TipoTerminalId) || dicRepsDominio[item].VersaoFW >= 5)
                {
                    AtualizarCPFInner373(dicRepsDominio[item]);
                }
                else if ((dicRepsDominio[item].ConfiguracaoLeitorCpf == null || dicRepsDominio[item].ConfiguracaoLeitorCpf == "")
                    && MaquinaUtils.isRepPlus(dicRepsDominio[item].TipoTerminalId))
                {
                    //Mensagem informando no log que não foi possível enviar configurações. No rep plus devem ser corrigidos os leitores
                    string msg = string.Format("Não foi possível enviar as configurações para o Rep Plus com id {0} descrição {1} e IP {2}. " +
                        "\nPara corrigir entre no Driver Rep Brimeno, cadastro de Rep, editar, clique no botão 'Confirmar Leitores' e confirme a configuração dos leitores."
                        + "\r", dicRepsDominio[item].RepId, dicRepsDominio[item].Desc, dicRepsDominio[item].IpAddress);
                    SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), msg);

                    if (dicRepsDominio[item].TempoValidarCpf == 180)
                    {
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    dicRepsDominio[item].TempoValidarCpf = 180;
                }
                else
                {
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                }
                dicRepsDominio[item].Aguarda = System.DateTime.Now;
            }
        }

        /// <summary>
        /// Drops the CPF wait to 5 seconds when the firmware text starts with "5."; "5.2" matches,
        /// while "50.1" and "5" do not.
        /// </summary>
        private static void CarregaVersao5(int item)
        {
            string versao = dicRepsDominio[item].VersaoFWCompleto;

            if (!string.IsNullOrEmpty(versao) && versao.Length >= 2)
            {
                if (versao.Substring(0, 2).Equals("5."))
                {
                    dicRepsDominio[item].TempoValidarCpf = 5;
                }
            }
        }

        /// <summary>
        /// Calls EnvironmentHelper.LiberarRep for every rep still in the dictionary.
        /// </summary>
        public void Finalizar()
        {
            foreach (int item in dicRepsDominio.Keys)
            {
                EnvironmentHelper.LiberarRep(dicRepsDominio[item].RepId);
            }
            System.Threading.Thread.Sleep(5);
        }

        private void AtualizarRelogio(Dominio.Controller.Entidades.RepUtilizado repDominio)
        {
            // As in ValidarCPF, only a 373 or a version 5 rep takes the configured CPF; others keep
            // the one set on their readers screen. The state set inside AtualizarCPFInner373 is
            // replaced by EstadoValidarCPF at the end of this method.
            if (MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId) || repDominio.VersaoFW >= 5)
            {
                AtualizarCPFInner373(repDominio);
            }
            // The time used is the stored DataHoraAtual plus 2 seconds, written back first:
            // 10:00:00 becomes 10:00:02, and each later pass adds 2 more to that stored value.
            repDominio.DataHoraAtual = repDominio.DataHoraAtual.AddSeconds(2);

            // Rep Plus and 373 terminals get PrepararRelogioREPREPPlus; every other type gets
            // PrepararRelogioREP.
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                tarefas.PrepararRelogioREPREPPlus(repDominio, repDominio.DataHoraAtual);
            }
            else
            {
                tarefas.PrepararRelogioREP(repDominio, repDominio.DataHoraAtual);
            }
            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoValidarCPF;
        }

        /// <summary>
        /// A successful GerarEnvioRep moves the rep to EstadoGerarTarefas; an exception is logged
        /// here and sends it back to EstadoConectar without reaching Processar's catch.
        /// </summary>
        private void PassoMontarEnvioRep(RepUtilizado repUtilizado)
        {
            try
            {
                valida.GerarEnvioRep(repUtilizado);
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
            }
            catch (Exception er)
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "PassoMontarEnvioRep  - " + er.Message);
            }
        }

        /// <summary>
        /// Does at most one thing per tick, in this order: off-line (Online 3) goes to
        /// EstadoConectar; pending tasks go to EstadoExecutarTarefas; a rep not up to date has its
        /// TipoRegistro 4 EnvioRep rows deleted and goes to EstadoMontarEnvioRep. Otherwise the
        /// paper-status check, then AFD collection, then the biometric routine each run when their
        /// interval is due, and a rep idle more than 60 seconds since Aguarda goes back to
        /// EstadoConectar.
        /// </summary>
        private void PassoProcessoAutomatico(RepUtilizado repUtilizado)
        {
            if (repUtilizado.RepEnt.Online == 3)
            {
                SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] REP off-line (Online=3). Indo para EstadoConectar.", repUtilizado.RepIdSenior);
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }
            else if (repUtilizado.TarefaAbstrata.Count > 0)
            {
                SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Existem " + repUtilizado.TarefaAbstrata.Count + " tarefa(s) pendente(s). Indo para EstadoExecutarTarefas.", repUtilizado.RepIdSenior);
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
            }
            else if (!repUtilizado.RepEnt.RepAtualizado)
            {
                SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] REP desatualizado. Excluindo EnvioRep (TipoRegistro=4) e indo para EstadoMontarEnvioRep.", repUtilizado.RepIdSenior);
                envio.ExcluirEnvioREP(new EnvioRep() { Rep = repUtilizado.RepId, TipoRegistro = 4, empregadorID = (long)repUtilizado.RepEnt.EmpregadorId });
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
            }
            else
            {
                #region Status de Papel - 1ª prioridade dentro do PassoProcessoAutomatico (F419)

                if (!MaquinaUtils.isRepPlus373(repUtilizado.TipoTerminalId) && coletaAutomatica.VerificarStatusPapel)
                {
                    var dataStatusPapel = System.DateTime.Now;
                    var tempo = dataStatusPapel.Subtract(repUtilizado.AguardaPapel);
                    // TempoEnvioStatusPapel is in minutes: 15 gives 900 seconds between paper
                    // checks. 373 terminals, or a false VerificarStatusPapel, skip this check.
                    if (System.Math.Abs(tempo.TotalSeconds) >= coletaAutomatica.TempoEnvioStatusPapel * 60)
                    {
                        SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Verificacao de status de papel disparada. "
                           + "Ultima verificacao: " + repUtilizado.AguardaPapel.ToString("dd/MM/yyyy HH:mm:ss")
                           + " | Intervalo(min): " + coletaAutomatica.TempoEnvioStatusPapel, repUtilizado.RepIdSenior);

                        bool preparado = tarefas.PrepararVerificarStatusPapel(repUtilizado);

                        if (preparado)
                        {
                            SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Tarefa de status de papel preparada com sucesso. Indo para EstadoExecutarTarefas.", repUtilizado.RepIdSenior);
                            repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Tarefa de status de papel NAO foi preparada (retorno false). Estado mantido.", repUtilizado.RepIdSenior);
                        }

                        // AguardaPapel is restamped even when preparation fails, so a failing
                        // check waits a full interval; the return keeps collection out of this
                        // tick.
                        repUtilizado.AguardaPapel = System.DateTime.Now;
                        return;
                    }
                }
                #endregion

                    var instante = System.DateTime.Now;
                    var tempoColeta = instante.Subtract(repUtilizado.AguardaColeta);
                    // The interval is in seconds, with 5 as the fallback when ColetaAutoIntervaloS
                    // is 0 or less, so 0 collects every 5 seconds and 120 every 2 minutes;
                    // ColetaAutoIntervaloIndex 25, logged as Instantanea, collects on every pass
                    // through here.
                    if (System.Math.Abs(tempoColeta.TotalSeconds) >= (coletaAutomatica.ColetaAutoIntervaloS > 0 ? coletaAutomatica.ColetaAutoIntervaloS : 5)
                        || coletaAutomatica.ColetaAutoIntervaloIndex == 25)
                    {
                        SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Coleta AFD disparada. Ultima coleta: "
                            + repUtilizado.AguardaColeta.ToString("dd/MM/yyyy HH:mm:ss")
                            + " | Intervalo(s): " + coletaAutomatica.ColetaAutoIntervaloS
                            + " | Instantanea: " + (coletaAutomatica.ColetaAutoIntervaloIndex == 25), repUtilizado.RepIdSenior);
                        // As the log lines state, false means the initial NSR is already set and
                        // the AFD records are collected; true means collection waits for the
                        // initial NSR.
                        if (!tarefas.VerificarColetaNSRInicial(repUtilizado))
                        {
                            SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] NSR inicial ja definido. Executando ColetarRegistrosAFD.", repUtilizado.RepIdSenior);
                            tarefas.ColetarRegistrosAFD(repUtilizado);
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Coleta de NSR inicial pendente. ColetarRegistrosAFD nao executado neste ciclo.", repUtilizado.RepIdSenior);
                        }
                        // The rep goes to EstadoExecutarTarefas and AguardaColeta is restamped
                        // whether or not ColetarRegistrosAFD ran.
                        repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                        repUtilizado.AguardaColeta = System.DateTime.Now;
                    }
                    else
                    {
                        if (repUtilizado.RepEnt.TecnologiaBiometrica != 0)
                        {
                            var dataComparacaoTemplate = System.DateTime.Now;
                            var tempoComparacao = dataComparacaoTemplate.Subtract(repUtilizado.AguardaTemplate);
                            if (System.Math.Abs(tempoComparacao.TotalSeconds) > 60 && repUtilizado.RepEnt.RepAtualizado)
                            {
                                SeniorLogs.getInstance().GravarLog("[PassoProcessoAutomatico] Rotina de biometria disparada. Tecnologia: "
                                   + repUtilizado.RepEnt.TecnologiaBiometrica + " | Ultimo template: " + repUtilizado.AguardaTemplate.ToString("dd/MM/yyyy HH:mm:ss"), repUtilizado.RepIdSenior);
                                // AguardaTemplate is stamped before GerarEnvioRepBiometria, so if
                                // that call throws the routine still waits another 60 seconds; on
                                // success the state is left unchanged and the next tick comes back
                                // to this method.
                                repUtilizado.AguardaTemplate = System.DateTime.Now;
                                manutencao.GerarEnvioRepBiometria(repUtilizado);
                                return;
                            }
                        }
                        // Aguarda was last set by PassoConexao or ValidarCPF; since 60 seconds
                        // exceed PassoConectar's 40, the reconnect can queue a connection test on
                        // its first tick.
                        if (System.Math.Abs(repUtilizado.Aguarda.Subtract(System.DateTime.Now).TotalSeconds) > 60)
                        {
                            repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                        }
                    }
            }
        }

        /// <summary>
        /// Runs ExecutarTarefas on every tick and keeps the rep here until its task list is empty;
        /// then the sent EnvioRep rows are cleared with ExcluirEnvioREPEnviadosSenior and the rep
        /// moves to EstadoNotificarAcessoSenior.
        /// </summary>
        private void PassoExecutarTarefa(RepUtilizado repUtilizado)
        {
            if (repUtilizado.RepEnt.ProcessandoLista)
            {
                return; //Aguarda finalizar processamento da lista com App afim de evitar problemas de conexão
            }
            tarefas.ExecutarTarefas(repUtilizado);

            if (repUtilizado.TarefaAbstrata.Count <= 0)
            {
                envio.ExcluirEnvioREPEnviadosSenior();
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoNotificarAcessoSenior;
            }
        }

        /// <summary>
        /// New tasks are prepared only when the list is empty, so pending tasks are never mixed
        /// with freshly prepared ones; either way the rep moves to EstadoExecutarTarefas.
        /// </summary>
        private void PassoGerarTarefa(RepUtilizado repUtilizado)
        {
            if (repUtilizado.TarefaAbstrata.Count <= 0)
            {
                tarefas.PrepararTarefas(repUtilizado);
            }
            else
            {
                SeniorLogs.getInstance().GravarLog("Sem tarefas para executar ", repUtilizado.RepIdSenior);
            }
            repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
        }

        /// <summary>
        /// Starts a connection test at most once every 40 seconds per rep: with Aguarda at
        /// 10:00:00, ticks until 10:00:40 do nothing and a tick at 10:00:41 restamps Aguarda and
        /// queues PassoConexao. Restamping before queueing keeps the next ticks from queueing a
        /// second test for 40 seconds. When ExisteTesteConexao is true nothing is queued and the
        /// rep stays in EstadoConectar.
        /// </summary>
        private void PassoConectar(int item)
        {
            if (System.Math.Abs(dicRepsDominio[item].Aguarda.Subtract(System.DateTime.Now).TotalSeconds) > 40)
            {
                dicRepsDominio[item].Aguarda = System.DateTime.Now;
                //Verifica se existe teste de conexão para ao invés de testar conexão somente enviar a tarefa
                if (!valida.ExisteTesteConexao(dicRepsDominio[item]))
                {
                    //em uma theard para conectar.
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(PassoConexao), item);
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. TestarConexao, the slow part, runs outside the lock so the
        /// refresh is not held up meanwhile. If the rep left the dictionary in the meantime the
        /// lookup throws KeyNotFoundException, which is only logged. Success sets Online 2 and
        /// picks EstadoGerarTarefas or EstadoValidarCPF from ProcessoEnvioRepTemplates; failure
        /// sets Online 3 and keeps EstadoConectar. Aguarda is stamped last, so the next attempt
        /// comes 40 seconds after the test ended.
        /// </summary>
        private void PassoConexao(object o)
        {
            try
            {
                int item = (int)o;
                RepUtilizado rep;
                lock (dicRepsDominio)
                {
                    rep = dicRepsDominio[item];
                }
                bool conectado = valida.TestarConexao(rep);
                lock (dicRepsDominio)
                {
                    if (conectado)
                    {
                        dicRepsDominio[item].RepEnt.Online = 2;

                        if (valida.ProcessoEnvioRepTemplates(lstEnviados.Find(a => a.Rep == dicRepsDominio[item].RepId)))
                        {
                            dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                        }
                        else
                        {
                            dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoValidarCPF;
                        }
                    }
                    else
                    {
                        dicRepsDominio[item].RepEnt.Online = 3;
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    dicRepsDominio[item].Aguarda = System.DateTime.Now;
                }
            }
            catch (Exception ec)
            {
                SeniorLogs.getInstance().GravarLog(LogType.exception.ToString(), "PassoConexao - " + ec.Message);
            }
        }

        /// <summary>
        /// Caso a concentradora fique mais que três minutos sem mandar a lista de rep e equipamentos,
        /// será necessário reiniciar a comunicação com a concentradora
        /// </summary>
        private void VerificaReiniciaTallania()
        {
            try
            {
                // Counts from the same stamp the refresh uses, which does not move while the
                // equipment list is missing; example: stamp at 09:00:00, a tick at 09:03:01
                // restarts, and the new stamp makes the next restart wait another 3 minutes.
                if (System.Math.Abs(tempoAtualizacao.Subtract(System.DateTime.Now).TotalMinutes) > 3)
                {
                    SeniorLogs.getInstance().GravarLog(LogType.comunic.ToString(), "NÃO RECEBEU A LISTA DA SENIOR, REINICIANDO COMUNICAÇÃO COM A CONCENTRADORA!");

                    // Conectado is cleared before Reiniciar(false), so while it stays false
                    // Processar takes its not-connected branch and calls Reiniciar(true) on each
                    // tick.
                    MeldaLix.GerenciadorMeldaLix.getInstance().Conectado = false;
                    MeldaLix.GerenciadorMeldaLix.getInstance().Reiniciar(false);
                    tempoAtualizacao = System.DateTime.Now;
                }
            }
            catch { }
        }
    }
}
