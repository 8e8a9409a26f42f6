/*
 * Runs a per-device state machine for the devices loaded from the store. Each call to Processar
 * refreshes the shared static dictionary dicRepsDominio, keyed by device id, and then moves each
 * active entry one step through its states: connect, CPF check, build send data, generate tasks,
 * execute tasks, notify, pending process, automatic processing, clock update and employee update.
 * The refresh rebuilds the entries from entity rows at most every 30 seconds, or whenever the
 * dictionary is empty, and copies runtime state from the old entry so waits and tasks survive.
 * Connection tests run on the thread pool in PassoConexao, which writes its result back under a
 * lock on the dictionary. Handlers on SeniorRep events queue a TirarSincronismo process in
 * LstProcesso, which EstadoExecutarProcesso consumes later, and answer lookups from the
 * dictionary.
 */
using System.Reflection;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Entidades;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.MeldaLix;
using BrimeNo.CallaRa;
using BrimeNo.IxvaTix;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using BrimeNo.Framework.Core;

namespace BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina
{
    public class Maquina
    {
        /// <summary>
        /// Entity rows of the active devices from the last refresh. The field is static, so every
        /// Maquina instance shares it, and it is reassigned at each refresh.
        /// </summary>
        private static List<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> lstRepsEntidade = new List<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase>();
        /// <summary>
        /// Domain objects that PreencheListaDominioInicial builds from lstRepsEntidade, in the same
        /// order. The list is cleared and refilled at each refresh.
        /// </summary>
        private static List<RepBase> lstRepsDominio = new List<RepBase>();
        /// <summary>
        /// Live state per device id. Processar, the event handlers and the thread-pool callback
        /// PassoConexao all read and write it. Code that runs alongside the refresh takes a lock on
        /// this dictionary object itself.
        /// </summary>
        public static Dictionary<int, RepUtilizado> dicRepsDominio = new Dictionary<int, RepUtilizado>();
        private Validacoes valida = new Validacoes();
        private EnvioREP envio = new EnvioREP();
        /// <summary>
        /// Send records reloaded at each refresh. PassoConexao looks up the device's record here,
        /// so the list has no value until the first refresh has run.
        /// </summary>
        private List<EnvioRep> lstEnviados;
        /// <summary>
        /// Pending one-shot processes per device id. AvisaRepAtualizacao adds them and
        /// EstadoExecutarProcesso removes them once handled. Because an add skips an id already
        /// present, each id holds at most one pending process.
        /// </summary>
        public static Dictionary<int, MaquinaUtils.Processos> LstProcesso = new Dictionary<int, MaquinaUtils.Processos>();
        /// <summary>
        /// Collection settings reloaded at each refresh. PassoProcessoAutomatico reads the
        /// paper-status and collection intervals from them.
        /// </summary>
        private ColetaAutomatica coletaAutomatica = new ColetaAutomatica();
        /// <summary>
        /// Loaded once in the constructor. Its CpfResponsavel is the CPF that AtualizarCPFInner373
        /// pushes to devices. If loading throws, it stays null.
        /// </summary>
        private BrimeNo.IxvaTix.ConfigSenior configSenior;
        private Tarefas tarefas = new Tarefas();
        /// <summary>
        /// Created once by PreencheListaDominioInicial. It resets countLog every hour, so the
        /// version compatibility entries are logged again about once an hour.
        /// </summary>
        private static System.Threading.Timer timer;
        /// <summary>
        /// Counts the version log entries written since the last timer reset.
        /// PreencheListaDominioInicial stops logging once it reaches the number of entity rows.
        /// </summary>
        private static int countLog = 0;
        private ManutencaoTemplate manutencao = new ManutencaoTemplate();
        /// <summary>
        /// Time of the last completed refresh, set first by the constructor.
        /// VerificaReiniciaTallania also measures its 3-minute wait from here.
        /// </summary>
        private DateTime tempoAtualizacao = default(DateTime);
        /// <summary>
        /// Starts at the default DateTime, so the first ExecutarGC call is always more than 10
        /// minutes past it and runs.
        /// </summary>
        private DateTime tempoGC = default(DateTime);


        public Maquina()
        {

            // If loading the configuration throws, the two subscriptions below are skipped and
            // configSenior stays null. The error is only logged and the object is still created.
            try
            {
                CallaRa.CallaRa callaRa = new CallaRa.CallaRa();
                configSenior = callaRa.PesquisarConfiguracoes();
                SeniorRep.AtualizaTerminoNotificacoes += new EventHandler<NotificarSeniorEventArgs>(AvisaRepAtualizacao);
                SeniorRep.SolicitaRepDicionario += new EventHandler<NotificarSeniorEventArgs>(SolicitaRepDicionario);
                // Starts the 30-second refresh clock. Until 30 seconds pass, only an empty
                // dictionary triggers the refresh in InicializarDicionarioRep.
                tempoAtualizacao = DateTime.Now;
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "Maquina:  " + e.ToString());
            }
        }

        private void AvisaRepAtualizacao(object sender, NotificarSeniorEventArgs e)
        {
            // Queues TirarSincronismo for the notified device. The next time that device reaches
            // EstadoExecutarProcesso, its sync flag is cleared and its send data is rebuilt. An
            // already pending process for the same id is kept, not replaced.
            try
            {
                int id = e.RepID;
                if (!LstProcesso.ContainsKey(id))
                {
                    LstProcesso.Add(id, MaquinaUtils.Processos.TirarSincronismo);
                }
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "AvisaRepAtualizacao:  " + ex.ToString());
            }

        }

        private void SolicitaRepDicionario(object sender, NotificarSeniorEventArgs e)
        {
            // Hands the live entry for e.RepID back through the event args. An unknown id makes
            // the indexer throw KeyNotFoundException; that is logged and e.repBase is left
            // unchanged. This read does not take the dictionary lock.
            try
            {
                e.repBase = (RepBase)dicRepsDominio[e.RepID];
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", "SolicitaRepDicionario:  " + ex.ToString());
            }

        }


        private void InicializarDicionarioRep()
        {
            try
            {
                // Math.Abs makes the check independent of the subtraction order. Example: last
                // refresh at 10:00:00, a call at 10:00:31 gives 31 > 30 and refreshes; a call at
                // 10:00:20 refreshes only if the dictionary is empty.
                if (Math.Abs(tempoAtualizacao.Subtract(DateTime.Now).TotalSeconds) > 30 || dicRepsDominio.Count == 0)
                {
                    // Inactive devices are dropped first, because the loop below only visits
                    // active rows and would otherwise never remove them.
                    RemoverRepInativo();

                    coletaAutomatica = ColetaAutomaticaSenior.PesquisarColetaAutomatica();
                    lstEnviados = envio.PesquisarEnvioREPEnviados();

                    RepBase rep = new RepBase();
                    // The argument true asks for the active devices; RemoverRepInativo passes
                    // false for the inactive ones.
                    lstRepsEntidade = rep.PesquisarRepsSenior(true);//As leitoras que estão ativas

                    PreencheListaDominioInicial(lstRepsEntidade, lstRepsDominio);

                    // Builds a new RepUtilizado for each active device. An unknown id starts
                    // fresh. A known id inherits runtime state from its old entry, which the new
                    // object then replaces.
                    for (int i = 0; i < lstRepsDominio.Count; i++)
                    {
                        RepUtilizado repDominio = new RepUtilizado();
                        repDominio.CarregarDominio(lstRepsDominio[i]);

                        // Links the domain object to its entity row by RepId, so later steps can
                        // read and change database fields such as Ativo, Online and RepAtualizado.
                        repDominio.RepEnt = lstRepsEntidade.Find(a => a.RepId == repDominio.RepId);

                        // A new device has its holiday send record cleared and is marked not
                        // updated, so automatic processing rebuilds its send data. Aguarda is set
                        // to the default date so the 40-second connect wait in PassoConectar
                        // passes at once. It is released in EnvironmentHelper and starts in
                        // EstadoConectar with an empty task list.
                        if (!dicRepsDominio.ContainsKey(repDominio.RepId))
                        {
                            envio.ExcluirEnvioREP(new EnvioRep { Rep = repDominio.RepId, TipoRegistro = TemplateUtils.TipoRegistro.Feriado, empregadorID = repDominio.RepEnt.EmpregadorId });
                            repDominio.RepEnt.RepAtualizado = false;
                            repDominio.Aguarda = default(DateTime);
                            EnvironmentHelper.LiberarRep(repDominio.RepId);
                            repDominio.TarefaAbstrata = new List<TarefaAbstrata>();
                            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;

                        }
                        else
                        {


                            // A device with queued tasks is skipped entirely. Its old entry stays
                            // in place and the continue also skips the Add below, so the running
                            // tasks are not replaced by the fresh object.
                            if (dicRepsDominio[repDominio.RepId].TarefaAbstrata.Count > 0)
                                continue;
                            // The CPF fields set here are kept. The state AtualizarCPFInner373
                            // sets is overwritten further down by the previous entry's
                            // EstadoAtual.
                            if (MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId) || repDominio.VersaoFW >= 5) //Rep Fortpass 373
                            {
                                AtualizarCPFInner373(repDominio);
                            }

                            // Copies runtime state from the old entry: tasks, waits, template and
                            // paper timers, firmware version and state. Without this, the fresh
                            // object would hold only database values and the device would restart
                            // its cycle at every refresh.
                            repDominio.TarefaAbstrata = dicRepsDominio[repDominio.RepId].TarefaAbstrata;
                            repDominio.AguardaColeta = dicRepsDominio[repDominio.RepId].AguardaColeta;
                            repDominio.TempoValidarCpf = dicRepsDominio[repDominio.RepId].TempoValidarCpf;
                            repDominio.AguardaTemplate = dicRepsDominio[repDominio.RepId].AguardaTemplate;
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
                            // Removing the old entry lets the Add below serve both branches
                            // without a duplicate-key exception.
                            dicRepsDominio.Remove(repDominio.RepId);
                        }

                        dicRepsDominio.Add(repDominio.RepId, repDominio);

                    }

                    // Runs after all entries are in place. tempoAtualizacao is reset only when the
                    // refresh completes, so after an exception the next Processar call retries at
                    // once.
                    tarefas.ValidarEnvioTemplate(envio);
                    tempoAtualizacao = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                // Entries added before the failure stay in the dictionary, so a failed refresh can
                // leave a mix of new and old entries.
                SeniorLogs.getInstance().GravarLog("exception",
                   string.Format("InicializarDicionarioRep  - {0}", e.Message));

                SeniorLogs.getInstance().GravarLog("exception",
              string.Format("{0}", e.StackTrace));
            }
        }

        private void RemoverRepInativo()
        {
            // Removes from the dictionary each inactive device that is present in it; ids not in
            // the dictionary are ignored. A failed query is logged and the dictionary is left as
            // it was.
            try
            {
                // Carrega as leitorasInativas
                foreach (var rep in new RepBase().PesquisarRepsSenior(false))
                {
                    if (dicRepsDominio.ContainsKey(rep.RepId))
                    {
                        dicRepsDominio.Remove(rep.RepId);
                    }
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception",
                   "RemoverRepInativo:  " + e.Message);

            }
        }

        private void AtualizarCPFInner373(RepUtilizado repDominio)
        {
            // Requires configSenior to be loaded; otherwise a NullReferenceException reaches the
            // caller. The configured CPF goes to both the domain object and the entity row, the
            // configuration time is stamped, and the device moves to EstadoMontarEnvioRep so the
            // new setting is sent.
            repDominio.CpfResponsavel = configSenior.CpfResponsavel;
            repDominio.RepEnt.ConfiguracaoLeitorCpf = configSenior.CpfResponsavel;
            repDominio.RepEnt.ConfiguracaoLeitorDataHora = DateTime.Now;
            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
        }

        private void PreencheListaDominioInicial(List<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> lstRepsEntidade, List<RepBase> lstRepsDominio)
        {
            // The caller's list is cleared and refilled in place with one domain object per entity
            // row, in order. The description joins the entity description with the host when the
            // connection type is 2, and with the IP otherwise. Example: Desc "Entrada", type 1 and
            // IP "ipA" give "Entrada - ipA".
            lstRepsDominio.Clear();
            foreach (BrimeNo.GerenciadorRep.Bi.Entidade.RepBase reps in lstRepsEntidade)
            {
                // TerminalId is cast to ushort; in the default unchecked context, values outside
                // 0–65535 wrap.
                RepBase rep = new RepBase(reps.Ip, reps.Porta, reps.Numero, (ushort)reps.TerminalId, reps.ChaveComunicacao, null, reps.Local,
                                          reps.Desc + " - " + (reps.TipoConexao == 2 ? reps.Host : reps.Ip), reps.SenhaRelogio, reps.SenhaComunic, reps.SenhaBio, reps.Host, reps.TipoConexao);
                // Loads the rest of the device's fields by its entity RepId. The assignments below
                // then set the CPF, date and version fields from the entity row.
                rep.PesquisarRepPorIDRepSenior(reps.RepId);

                rep.CpfResponsavel = reps.ConfiguracaoLeitorCpf;
                rep.ConfiguracaoLeitorCpf = reps.ConfiguracaoLeitorCpf;
                rep.ConfiguracaoLeitorDataHora = reps.ConfiguracaoLeitorDataHora;
                rep.duplaVerificacao = reps.DuplaVerificacao;
                rep.SenhaEmpregado = reps.SenhaEmpregado;
                rep.VersaoFWCompleto = reps.VersaoFWCompleto;

                // Sets the numeric major firmware version that the 373/version-5 checks in this
                // class compare against 5.
                CarregarVersaoDominio(reps, rep);


                // Logging stops once countLog reaches the number of rows, until the hourly timer
                // resets it. Example: with 4 devices, the first refresh logs all four and later
                // refreshes log none until the timer sets countLog back to 0.
                if (!string.IsNullOrEmpty(reps.VersaoFWCompleto) && countLog < lstRepsEntidade.Count)
                {
                    LogCompatibilidadeVersao(reps);
                    countLog++;
                }

                // A device reached by DNS connects by the name in NomeRep and is forced to
                // connection type 2, host-based.
                if (reps.TipoConexaoDNS == 1) //HostDNS
                {
                    try
                    {
                        rep.Host = reps.NomeRep;
                        rep.TipoConexao = 2;
                    }
                    catch (Exception)
                    { }
                }


                // Recomputed from the entity's own TipoConexao and Host, not from the values
                // changed above. A DNS device whose entity type is not 2 therefore still shows its
                // IP.
                rep.Desc = reps.Desc + " - " + (reps.TipoConexao == 2 ? reps.Host : reps.Ip);

                lstRepsDominio.Add(rep);
            }

            // Created only once. A due time of 0 fires OnTimedEvent immediately, then every
            // 3,600,000 ms, which is one hour.
            if (timer == null)
                timer = new System.Threading.Timer(new TimerCallback(OnTimedEvent), null, 0, 3600 * 1000); // Reset Count 1 hora

        }

        public static void LogCompatibilidadeVersao(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntity)
        {

            // Appending ".0.0" turns a two-part firmware string into a four-part Version, for
            // example "4.7" becomes 4.7.0.0. A string that already has three parts becomes five
            // parts and throws; the outer catch then calls RegistroFalhaVersao.
            try
            {
                var versao = "";
                if (!string.IsNullOrEmpty(repEntity.VersaoFWCompleto))
                {
                    Version versao_rep = new Version(repEntity.VersaoFWCompleto + ".0.0");
                    Version versao_limite_inicio = new Version("2.0");
                    Version versao_limite_final = new Version("4.6");
                    Version versao_tools = Assembly.GetEntryAssembly().GetName().Version;



                    try
                    {
                        if (versao_tools.CompareTo(versao_limite_inicio) >= 0 && versao_rep.CompareTo(versao_limite_final) > 0)
                        {
                            versao = "Compatível";
                        }
                        else if (versao_tools.CompareTo(versao_limite_inicio) < 0 && versao_rep.CompareTo(versao_limite_final) < 0)
                        {
                            versao = "Compatível";
                        }
                        else
                        {
                            versao = "Compativel ";
                        }
                    }
                    catch (Exception)
                    {
                        versao = "Incompatível\\Desconhecida";
                    }

                    // Written to the comunic log with RepIdLeitoraSenior and Desc. The branch
                    // below, for a missing version, uses RepId and NomeRep instead.
                    SeniorLogs.getInstance().GravarLog("comunic", string.Format("\n***** VALIDAR VERSÃO ***** \n" +
                                                                                "\t- {4} -\n" +
                                                                                "\t Driver Rep Service - Versão: {0}\n" +
                                                                                "\t {2} ID {1} - Versão: {3}",
                                                                    Assembly.GetEntryAssembly().GetName().Version,
                                                                    repEntity.RepIdLeitoraSenior,
                                                                    repEntity.Desc, repEntity.VersaoFWCompleto, versao));
                }
                else
                {
                    SeniorLogs.getInstance().GravarLog("comunic", string.Format("\n********** VALIDAR VERSÃO ********** \n" +
                                                                                    "\t Driver Rep Service - Versão: {0}\n" +
                                                                                    "\t {2} ID {1} - Versão: versão não encontrada",
                                                                    Assembly.GetEntryAssembly().GetName().Version,
                                                                    repEntity.RepId,
                                                                    repEntity.NomeRep));

                }
            }
            catch (Exception e)
            {
                // On any failure, a short entry with the raw version text is written first, then
                // the error message.
                RegistroFalhaVersao(repEntity);
                SeniorLogs.getInstance().GravarLog("exception", "VALIDAR VERSÃO DE REP ********** \n" + e.Message);
            }

        }

        private static void RegistroFalhaVersao(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntity)
        {
            try
            {
                // Writes only when both the entity and its version text are non-null. Its own
                // failures are logged and not rethrown.
                if (repEntity != null && repEntity.VersaoFWCompleto != null)
                {
                    SeniorLogs.getInstance().GravarLog("comunic", string.Format("\\********** VALIDAR VERSÃO **********                                    " +
                                                                                "\r\n                                   {0} - Versão encontrada",
                        repEntity.VersaoFWCompleto));
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "ERRO AO REGISTRAR VERSÂO ********** \n" + e.Message);
            }
        }

        private static void OnTimedEvent(Object state)
        {
            // Runs on a thread-pool thread. Resetting the counter lets the next refresh log the
            // version entries again.
            countLog = 0;
        }




        private static void CarregarVersaoDominio(BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repEntity, RepBase repDominio)
        {
            try
            {
                // The major version is the text before the first dot: "5.12" gives 5 and "4" gives
                // 4. A non-numeric first part makes Convert throw, and VersaoFW is set to 0. A
                // null or empty string leaves VersaoFW unchanged.
                if (repEntity.VersaoFWCompleto != null && repEntity.VersaoFWCompleto.Length > 0)
                    repDominio.VersaoFW = Convert.ToInt32(repEntity.VersaoFWCompleto.Split('.')[0]);
            }
            catch
            {
                repDominio.VersaoFW = 0;
            }
        }

        public void Processar()
        {
            // Each call makes one pass. If the manager is not connected, it is restarted with true
            // and no device is processed in this call.
            if (GerenciadorMeldaLix.getInstance().Conectado)
            {
                // Until the equipment list arrives, no device is processed.
                // VerificaReiniciaTallania restarts communication once more than 3 minutes have
                // passed.
                if (!GerenciadorMeldaLix.getInstance().RecebeuEquipamentos)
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

                // Runs at most every 10 minutes. It is placed after the refresh and outside the
                // lock.
                ExecutarGC();

                // The state steps change properties of the entries, not the dictionary itself;
                // adds and removes happen only in the refresh above. That keeps this enumeration
                // of Keys valid while the loop runs.
                foreach (int item in dicRepsDominio.Keys)
                {
                    try
                    {
                        System.Console.WriteLine("IP: " + dicRepsDominio[item].IpAddress + "Estado : " + dicRepsDominio[item].EstadoAtual.ToString());

                        // Inactive entries are skipped and keep their current state until a
                        // refresh removes them.
                        if (dicRepsDominio[item].RepEnt.Ativo)
                        {
                            switch (dicRepsDominio[item].EstadoAtual)
                            {
                                case MaquinaUtils.Estados.EstadoConectar://Conexao com REps
                                    PassoConectar(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoValidarCPF://Validar CPF
                                    ValidarCPF(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoMontarEnvioRep://EstadoMontarEnvioRep 
                                    PassoMontarEnvioRep(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoGerarTarefas:
                                    PassoGerarTarefa(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoExecutarTarefas: //Tem tarefas
                                    PassoExecutarTarefa(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoNotificarAcessoSenior: //Notificar Senior e ver o estado de alguns REPS
                                    EnviarNotificacoes(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoExecutarProcesso:
                                    EstadoExecutarProcesso(item);
                                    break;
                                case MaquinaUtils.Estados.EstadoProcessoAutomatico://Verifica as tarefas e atualizacoes
                                    PassoProcessoAutomatico(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoAtualizarDataHora:
                                    AtualizarRelogio(dicRepsDominio[item]);
                                    break;
                                case MaquinaUtils.Estados.EstadoAguardaReceberComandoSenior:
                                    // Waits up to 30 minutes after AguardaComandoSenior, then
                                    // reconnects. Example: stamped at 10:00, a pass at 10:31 moves
                                    // the device to EstadoConectar.
                                    if (Math.Abs(dicRepsDominio[item].AguardaComandoSenior.Subtract(DateTime.Now).TotalMinutes) > 30)
                                    {
                                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                                    }
                                    break;
                                // Queues the employee update tasks; the next pass runs them in
                                // EstadoExecutarTarefas.
                                case MaquinaUtils.Estados.EstadoAtualizarEmpregados:
                                    tarefas.PrepararAtualizacaoEmpregados(dicRepsDominio[item]);
                                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                                    break;

                                default:
                                    // Any state not listed above falls back to connecting.
                                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                                    break;
                            }
                        }


                    }
                    catch (OutOfMemoryException ex)
                    {
                        // Out-of-memory errors are logged with a separate prefix. Both catch
                        // blocks reset the device to EstadoConectar, so one failing device does
                        // not stop the others.
                        SeniorLogs.getInstance().GravarLog("exception",
                            string.Format("Maquina de Estado MEMORY  - {0}", ex.Message));

                        SeniorLogs.getInstance().GravarLog("exception",
                      string.Format("{0}", ex.StackTrace));
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    catch (Exception ex)
                    {
                        SeniorLogs.getInstance().GravarLog("exception",
                            string.Format("Maquina de Estado EXCEPTION  - {0}", ex.Message));

                        SeniorLogs.getInstance().GravarLog("exception",
                     string.Format("{0}", ex.StackTrace));
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }
                    // A 5 ms pause per entry, active or not. With 20 entries, a pass sleeps at
                    // least 100 ms.
                    System.Threading.Thread.Sleep(5);
                }

            }
            else
            {
                System.Console.WriteLine(" Reiniciou no Processar");
                GerenciadorMeldaLix.getInstance().Reiniciar(true);
            }
        }

        private void ExecutarGC()
        {
            // Example: last run at 10:00, a call at 10:11 is 11 minutes later and runs the
            // collection and diagnostics; a call at 10:05 does nothing.
            if (Math.Abs(tempoGC.Subtract(DateTime.Now).TotalMinutes) > 10)
            {
                // Forces a full collection, then logs total memory, available thread-pool threads
                // and, for a SQL Server setup, one line per pool entry. Errors in the pool query
                // are only logged.
                GC.Collect();
                SeniorLogs.getInstance().GravarLog("comunic", "Execultar GC: " + GC.GetTotalMemory(false).ToString());
                tempoGC = DateTime.Now;


                int maxWorkerThreads;
                int workerThreads;
                int maxCompletionPortThreads;
                int completionPortThreads;

                ThreadPool.GetMaxThreads(out maxWorkerThreads, out maxCompletionPortThreads);
                ThreadPool.GetAvailableThreads(out workerThreads, out completionPortThreads);

                SeniorLogs.getInstance().GravarLog("comunic", "Available worker threads: " + workerThreads + " Available completion port threads: " + completionPortThreads);
                try
                {
                    if (ConfigBD_BI.getInstance().tipoConexao == (int)ConfigBD_BI.tipoConexao_Sql.Sql_Server)
                    {
                        List<PoolSql> lstPool = new MonitorarPoolSql().PesquisarConfiguracoes();
                        foreach (PoolSql pool in lstPool)
                        {
                            SeniorLogs.getInstance().GravarLog("comunic", "POOL SQL SERVER - NumConnec: " + pool.NumConexao + " Login Name: "+pool.LoginName);
                        }
                    }
                }
                catch(Exception e)
                {
                    SeniorLogs.getInstance().GravarLog("exception",
                      string.Format("ExecutarGC SQL MONITORAMENTO  - {0}", e.Message));
                }
            }
        }

        private void EnviarNotificacoes(int item)
        {
            // If ManterNotificacoes returns false, the device moves on to EstadoExecutarProcesso.
            // Otherwise it stays in this state with AguardaComandoSenior restamped, and the next
            // pass calls it again.
            if (!MeldaLix.MeldaLix.getInstance().ManterNotificacoes(dicRepsDominio[item].RepEnt))
            {
                dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoExecutarProcesso;
            }
            else
            {
                dicRepsDominio[item].AguardaComandoSenior = DateTime.Now;
            }
        }

        private void EstadoExecutarProcesso(int item)
        {

            // A pending process runs only when the device has no queued tasks. Otherwise it stays
            // in LstProcesso, and the device goes to automatic processing with
            // aguardaVerificarTemplate set one hour in the past.
            if (LstProcesso.ContainsKey(item)
                && dicRepsDominio[item].TarefaAbstrata.Count <= 0)
            {
                var processo = LstProcesso[item];
                // TirarSincronismo marks the device not synchronized in the store and rebuilds its
                // send data. Any other process only leads to automatic processing.
                if (processo == MaquinaUtils.Processos.TirarSincronismo)
                {
                    var tipoEntity = new BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal();
                    var tipoDal = new TipoTerminal();
                    tipoEntity.RepId = item;
                    tipoEntity.Sincronizado = false;
                    tipoDal.AtualizarRepSincronizacao(tipoEntity);
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                }
                else
                {
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
                    dicRepsDominio[item].aguardaVerificarTemplate = DateTime.Now.AddHours(-1);
                }

                // Removing the entry makes the process run once; a later notification can queue it
                // again.
                LstProcesso.Remove(item);

            }
            else
            {
                dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
                dicRepsDominio[item].aguardaVerificarTemplate = DateTime.Now.AddHours(-1);
            }

        }

        private void ValidarCPF(int item)
        {
            // Firmware text starting with "5." cuts the wait below to 5 seconds before it is
            // compared.
            CarregaVersao5(item);

            // Acts only after TempoValidarCpf seconds have passed since Aguarda; Aguarda is
            // restamped whenever it acts.
            if (Math.Abs(dicRepsDominio[item].Aguarda.Subtract(DateTime.Now).TotalSeconds) > dicRepsDominio[item].TempoValidarCpf)
            {

                // 373 and version-5 devices receive the configured CPF. Other devices move to
                // EstadoMontarEnvioRep, except a Plus device whose reader CPF is empty.
                if (MaquinaUtils.isRepPlus373(dicRepsDominio[item].TipoTerminalId) || dicRepsDominio[item].VersaoFW >= 5) //Rep Fortpass 373
                {
                    AtualizarCPFInner373(dicRepsDominio[item]);
                }
                else
                {
                    if (dicRepsDominio[item].ConfiguracaoLeitorCpf == null || dicRepsDominio[item].ConfiguracaoLeitorCpf == "")
                    {
                        if (MaquinaUtils.isRepPlus(dicRepsDominio[item].TipoTerminalId))
                        {
                            string msg = string.Format("Não foi possível enviar as configurações para o Rep Plus com id {0} descrição {1} e IP {2}. " +
                                                   "\nPara corrigir entre no Driver Rep Brimeno, cadastro de Rep, editar, clique no botão 'Confirmar Leitores' e confirme a configuração dos leitores.\r",
                                                   dicRepsDominio[item].RepId, dicRepsDominio[item].Desc, dicRepsDominio[item].IpAddress);

                            SeniorLogs.getInstance().GravarLog("exception", msg);
                            // Plus device without a reader CPF: the first time, the wait becomes
                            // 180 seconds and the device stays here. When 180 seconds later the
                            // wait is already 180, the device returns to EstadoConectar. Both
                            // times the message is logged.
                            if (dicRepsDominio[item].TempoValidarCpf == 180)
                            {
                                dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                            }

                            dicRepsDominio[item].TempoValidarCpf = 180; // 3 minutos

                            dicRepsDominio[item].Aguarda = DateTime.Now;
                            return;

                        }
                    }
                    dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                }

                dicRepsDominio[item].Aguarda = DateTime.Now;
            }
        }

        private static void CarregaVersao5(int item)
        {
            string VERSAO = dicRepsDominio[item].VersaoFWCompleto;
            // Only text starting with "5." sets the wait. For example "5.3" sets 5, while "15.0"
            // starts with "15" and leaves the wait unchanged. The refresh copies TempoValidarCpf,
            // so the value persists across refreshes.
            if (!string.IsNullOrEmpty(VERSAO) && VERSAO.Length >= 2 && VERSAO.Substring(0, 2).Equals("5."))
            {
                dicRepsDominio[item].TempoValidarCpf = 5;
            }
        }

        public void Finalizar()
        {
            // Releases each device in EnvironmentHelper. It neither locks nor clears the
            // dictionary.
            foreach (int item in dicRepsDominio.Keys)
            {
                EnvironmentHelper.LiberarRep(dicRepsDominio[item].RepId);
            }
            System.Threading.Thread.Sleep(5);
        }

        private void AtualizarRelogio(RepUtilizado repDominio)
        {
            // Only a 373 or a version 5 rep takes the configured CPF; others keep their own.
            if (MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId) || repDominio.VersaoFW >= 5)
            {
                AtualizarCPFInner373(repDominio);
            }
            // Two seconds are added to the stored time before the clock tasks are queued. Plus and
            // 373 devices use the Plus variant.
            repDominio.DataHoraAtual = repDominio.DataHoraAtual.AddSeconds(2);
            if (MaquinaUtils.isRepPlus(repDominio.TipoTerminalId) || MaquinaUtils.isRepPlus373(repDominio.TipoTerminalId))
            {
                tarefas.PrepararRelogioREPREPPlus(repDominio, repDominio.DataHoraAtual);
            }
            else
            {
                tarefas.PrepararRelogioREP(repDominio, repDominio.DataHoraAtual);
            }

            // Overrides the EstadoMontarEnvioRep that AtualizarCPFInner373 may have set, so the
            // clock update always continues to the CPF check.
            repDominio.EstadoAtual = MaquinaUtils.Estados.EstadoValidarCPF;
        }

        private void PassoMontarEnvioRep(RepUtilizado repUtilizado)
        {
            try
            {
                // On success the device moves on to task generation. An exception is logged and
                // the device goes back to connecting.
                valida.GerarEnvioRep(repUtilizado);

                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
            }
            catch (Exception e)
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                SeniorLogs.getInstance().GravarLog("exception", string.Format("PassoMontarEnvioRep  - {0}", e.Message));
            }
        }

        private void PassoProcessoAutomatico(RepUtilizado repUtilizado)
        {
            // Only the first matching case acts per pass. Order: stopped device → reconnect;
            // queued tasks → execute; not updated → clear the holiday record and rebuild; paper
            // status due → check; biometrics due → send; Aguarda older than 60 seconds →
            // reconnect; otherwise collection and maintenance.
            if (repUtilizado.RepEnt.Online == MaquinaUtils.StatusOnline.Parado)
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                return;
            }

            if (repUtilizado.TarefaAbstrata.Count > 0)
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;

            }
            else if (!repUtilizado.RepEnt.RepAtualizado)
            {
                envio.ExcluirEnvioREP(new EnvioRep { Rep = repUtilizado.RepId, TipoRegistro = TemplateUtils.TipoRegistro.Feriado, empregadorID = repUtilizado.RepEnt.EmpregadorId });
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
            }

            else if (!MaquinaUtils.isRepPlus373(repUtilizado.TipoTerminalId) && coletaAutomatica.VerificarStatusPapel &&
                Math.Abs(DateTime.Now.Subtract(repUtilizado.AguardaPapel).TotalSeconds) >= coletaAutomatica.TempoEnvioStatusPapel * 60)
            {
                if (tarefas.PrepararVerificarStatusPapel(repUtilizado))
                {
                    repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                }

                // Restamped even when nothing was queued, so the next paper check waits a full
                // interval.
                repUtilizado.AguardaPapel = DateTime.Now;
            }
            // Gerenciar Biometria
            else if (repUtilizado.RepEnt.TecnologiaBiometrica != Senior.TipoTecnologia.Off && repUtilizado.RepEnt.RepAtualizado &&
                manutencao.ConfereTempoEnvioBiometria(repUtilizado))
            {
                SeniorLogs.getInstance().GravarLog("Passo: Gerar Envio Biometria ", repUtilizado.RepIdSenior);
                manutencao.GerarEnvioRepBiometria(repUtilizado);
            }
            else if (Math.Abs(repUtilizado.Aguarda.Subtract(DateTime.Now).TotalSeconds) > 60)  // Passou 60 segundos e vai reconectar
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
            }

            else
            {
                // Collection is due once the seconds since AguardaColeta reach
                // ColetaAutoIntervaloS, or 5 when that value is zero or negative. Example:
                // interval 0 and last collection 6 seconds ago gives 6 ≥ 5, so it collects. An
                // index of 25 makes every pass that reaches here collect.
                if (Math.Abs(DateTime.Now.Subtract(repUtilizado.AguardaColeta).TotalSeconds) >= (coletaAutomatica.ColetaAutoIntervaloS > 0 ? coletaAutomatica.ColetaAutoIntervaloS : 5) || coletaAutomatica.ColetaAutoIntervaloIndex == 25)
                {

                    // If VerificarColetaNSRInicial returns false, the AFD records are queued for
                    // collection. In either case the device goes to task execution and the
                    // collection clock is restamped.
                    if (!tarefas.VerificarColetaNSRInicial(repUtilizado))
                    {
                        tarefas.ColetarRegistrosAFD(repUtilizado);
                    }
                    repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoExecutarTarefas;
                    repUtilizado.AguardaColeta = DateTime.Now;
                }
                else if (!repUtilizado.RepEnt.RepAtualizado)
                {
                    envio.ExcluirEnvioREP(new EnvioRep { Rep = repUtilizado.RepId, TipoRegistro = TemplateUtils.TipoRegistro.Feriado, empregadorID = repUtilizado.RepEnt.EmpregadorId });
                    repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoMontarEnvioRep;
                    SeniorLogs.getInstance().GravarLog("O rep está desatualizado e vai entrar na atualização ", repUtilizado.RepIdSenior);
                }
                else if (Math.Abs(repUtilizado.Aguarda.Subtract(DateTime.Now).TotalSeconds) > 60)  // Passou 60 segundos e vai reconectar
                {
                    repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                }
                else if (repUtilizado.TecnologiaBio > 0)
                {
                    manutencao.GerarEnvioRepManutencao(repUtilizado, repUtilizado.RepEnt);
                }
            }
        }

        private void PassoExecutarTarefa(RepUtilizado repUtilizado)
        {
            // The device stays in this state across passes until its task list is empty. Then the
            // sent records are deleted and it moves to notification.
            tarefas.ExecutarTarefas(repUtilizado);

            if (repUtilizado.TarefaAbstrata.Count <= 0)
            {
                envio.ExcluirEnvioREPEnviadosSenior();
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoNotificarAcessoSenior;
            }
        }

        private void PassoExecutarTemplates(RepUtilizado repUtilizado)
        {
            // Also resets tempoAtualizacao, which delays the next dictionary refresh by 30
            // seconds.
            tarefas.ValidarEnvioTemplate(envio);
            tempoAtualizacao = DateTime.Now;
            if (repUtilizado.TarefaAbstrata.Count <= 0)
            {
                repUtilizado.EstadoAtual = MaquinaUtils.Estados.EstadoProcessoAutomatico;
            }


        }

        private void PassoGerarTarefa(RepUtilizado repUtilizado)
        {
            // Tasks are prepared only when the list is empty. Either way the device moves to
            // execution, so leftover tasks keep running.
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

        private void PassoConectar(int item)
        {
            // At most one attempt every 40 seconds. Aguarda is stamped before the work is queued,
            // so the following passes do not queue a second test while one is running. When
            // ExisteTesteConexao returns true, nothing is queued.
            if (Math.Abs(dicRepsDominio[item].Aguarda.Subtract(DateTime.Now).TotalSeconds) > 40)
            {
                dicRepsDominio[item].Aguarda = DateTime.Now;
                if (!valida.ExisteTesteConexao(dicRepsDominio[item]))
                {
                    ThreadPool.QueueUserWorkItem(PassoConexao, item);
                }
            }
        }
        // Para as WorkerThreads do pool de threads
        private void PassoConexao(object o)
        {
            try
            {
                // The boxed id comes from PassoConectar. The lock is held only for the read and
                // the write-back, not during TestarConexao, so a slow network test does not block
                // the refresh.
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
                        dicRepsDominio[item].RepEnt.Online = MaquinaUtils.StatusOnline.Conectado;
                        // The device's send record, null when none matches, decides whether tasks
                        // are generated directly or the CPF check comes first. If the id was
                        // removed during the test, the indexer throws and the exception is logged.
                        if (valida.ProcessoEnvioRepTemplates(lstEnviados.Find(a => a.Rep == dicRepsDominio[item].RepId)))
                            dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoGerarTarefas;
                        else
                            dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoValidarCPF;
                    }
                    else
                    {
                        // A failed test marks the device Parado and keeps it in EstadoConectar.
                        // The Aguarda stamp below makes the next attempt wait another 40 seconds.
                        dicRepsDominio[item].RepEnt.Online = MaquinaUtils.StatusOnline.Parado;
                        dicRepsDominio[item].EstadoAtual = MaquinaUtils.Estados.EstadoConectar;
                    }

                    dicRepsDominio[item].Aguarda = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception",
                    string.Format("PassoConexao - {0}", e.Message));
            }
        }

        private void VerificaReiniciaTallania()
        {
            try
            {
                // Example: tempoAtualizacao at 10:00 and a call at 10:04 gives 4 > 3, so the
                // manager is marked disconnected and restarted with false. The restamp means the
                // next restart comes at least 3 minutes later. Any exception is silently ignored.
                if (Math.Abs(tempoAtualizacao.Subtract(DateTime.Now).TotalMinutes) > 3)
                {
                    SeniorLogs.getInstance().GravarLog("comunic", "NÃO RECEBEU A LISTA DA SENIOR, REINICIANDO COMUNICAÇÃO COM A CONCENTRADORA!");
                    GerenciadorMeldaLix.getInstance().Conectado = false;
                    GerenciadorMeldaLix.getInstance().Reiniciar(false);
                    tempoAtualizacao = DateTime.Now;
                }
            }
            catch { }
        }
    }
}
