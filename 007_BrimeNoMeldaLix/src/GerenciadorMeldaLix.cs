/*
 * Connects a driver to a remote server and links it with the local REP devices. It attaches one
 * handler for each incoming message type and answers each command with a receipt, an ack or a
 * nack. Most long commands run on worker threads, one at a time, under the static Pool semaphore;
 * message numbers and the pending-reply list are guarded by PoolNotificacao. Offline punch records
 * are queued per REP and sent one at a time: ProcessarAcessoOffline sends the head, an ACK in
 * AtualizarNSR stores it and starts the next, and a NACK only drops the pending entry. Where both
 * locks are taken, balanceLock comes first and PoolNotificacao second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.IxvaTix;
using BrimeNo.CallaRa;
using BrimeNo.Framework.Comunicacao;
using System.IO;
using Tallania.DriverCliente;
using Tallania.DriverCliente.Envio;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Dominio.Controller.Maquina;
using Tallania.Evento;
using Tallania.Entidades;
using BrimeNo.GerenciadorRep.Da;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.Framework.Core;
using System.Windows.Forms;
using BrimeNo.IxvaTix.Properties;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
using RegistroAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RegistroAFD;
using RepAFD = BrimeNo.GerenciadorRep.Bi.Entidade.RepAFD;
using Empregado = BrimeNo.GerenciadorRep.Bi.Entidade.Empregado;
using Empregador = BrimeNo.GerenciadorRep.Bi.Entidade.Empregador;
using RepBio = BrimeNo.GerenciadorRep.Bi.Dominio.RepBio;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal;

namespace BrimeNo.MeldaLix
{
    /// <summary>
    /// Holds the driver, the message counter, the queues and every message handler. The semaphores
    /// and the notification events are static, so all instances share them.
    /// </summary>
    public class GerenciadorMeldaLix
    {
        #region Fields

        /// <summary>
        /// Message counter for every outgoing message that needs its own number. It starts at 2,
        /// and as a byte it wraps from 255 back to 0, so a number comes round again after 256
        /// sends. ACKs and answers are matched to pending entries by this number.
        /// </summary>
        private byte numeroMensagem = 2;

        /// <summary>
        /// Raises the local events (equipment check, date/time, synchronisation, remote-off).
        /// Results come back through the ref flags that the subscribers set.
        /// </summary>
        private ExecutorEventos eventoSenior = new ExecutorEventos();
        /// <summary>
        /// The employee, status and device messages are handed to these helper objects.
        /// manutencaoTemplate takes the template deletions built in BiometriaDelete.
        /// </summary>
        private SeniorEmpregado seniorEmpregado = new SeniorEmpregado();
        private SeniorStatus seniorStatus = new SeniorStatus();
        private SeniorRep seniorRep = new SeniorRep();
        private SeniorManutencaoTemplate manutencaoTemplate = new SeniorManutencaoTemplate();
        /// <summary>
        /// Last message from the template manager's callback. GerenciamentoBio and
        /// GerenciamentoBioRepPlus append it to their timeout log line.
        /// </summary>
        private String msgErro = "";
        /// <summary>
        /// Maps the Senior biometric technology code to the BrimeNo code. For example, 7 becomes 2
        /// and 1 becomes 5.
        /// </summary>
        public Dictionary<int, int> tecnologiaBioSeniorBrimeno = new Dictionary<int, int>();

        /// <summary>
        /// Queue of punch records still to be notified for each REP, keyed by local RepId. Only
        /// index 0 is in flight: ProcessarAcessoOffline sends it and AtualizarNSR removes it on
        /// ACK, then starts the next. The key is removed when the queue empties or when
        /// prepararRecoleta discards it. Most changes happen under balanceLock.
        /// </summary>
        public Dictionary<int, List<RegistroAFD>> registrosAFDNotificacao = new Dictionary<int, List<RegistroAFD>>();
        /// <summary>
        /// Messages waiting for a reply. Type 1 entries are access notifications, matched by
        /// message number on ACK or NACK. Type 3 entries are date/time requests; DataHoraResposta
        /// uses them to learn which REP asked. The list is cleared on disconnection.
        /// </summary>
        private List<Notificacao> dicNotificacao = new List<Notificacao>();

        /// <summary>
        /// The one driver connection. The constructor attaches the handlers to this object, so a
        /// driver set later through Driver does not receive them.
        /// </summary>
        private Tallania.DriverCliente.DriverCliente driver = new Tallania.DriverCliente.DriverCliente("DriverRepBrimeno");

        /// <summary>
        /// Static, so every instance shares it: one long command (collection, biometric
        /// insert/delete/collect, company insert/delete) runs at a time. Most handlers take it on
        /// the driver thread before starting the worker; ProcessarColeta and InserirEmpresa take it
        /// inside the worker. Each worker releases it in finally.
        /// </summary>
        private static System.Threading.Semaphore Pool = new System.Threading.Semaphore(1, 1);
        /// <summary>
        /// Guards the numeroMensagem increments and dicNotificacao around sends and lookups. It is
        /// static like Pool. Where balanceLock is also needed, balanceLock is taken first.
        /// </summary>
        private static System.Threading.Semaphore PoolNotificacao = new System.Threading.Semaphore(1, 1);

        /// <summary>
        /// Instance lock around access-notification sends, ACK handling and queue creation.
        /// AtualizarNSR can start a notification thread while it holds this lock; that thread waits
        /// here until the ACK handling is done.
        /// </summary>
        private readonly object balanceLock = new object();


        /// <summary>
        /// Used only to check whether a PIS is known locally when a pre-V5 notification is built.
        /// </summary>
        private BrimeNo.GerenciadorRep.Bi.Dominio.Empregado empregadoDao = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();
        #endregion

        #region Eventos

        /// <summary>
        /// Backing delegate for OnChegouAck. It is raised with empty arguments after every ACK,
        /// before AtualizarNSR runs.
        /// </summary>
        private EventHandler<ChegouAckSeniorEventArgs> OnChegouAckEvent;

        /// <summary>
        /// Adding and removing handlers locks on the instance, so handlers attached from several
        /// threads are not lost.
        /// </summary>
        public event EventHandler<ChegouAckSeniorEventArgs> OnChegouAck
        {
            add
            {
                lock (this)
                {
                    this.OnChegouAckEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnChegouAckEvent -= value;
                }
            }
        }

        /// <summary>
        /// Backing delegate for OnChegouNAck. It is raised after the pending notification with the
        /// NACKed number has been dropped.
        /// </summary>
        private EventHandler<ChegouNackSeniorEventArgs> OnChegouNAckEvent;

        public event EventHandler<ChegouNackSeniorEventArgs> OnChegouNAck
        {
            add
            {
                lock (this)
                {
                    this.OnChegouNAckEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    this.OnChegouNAckEvent -= value;
                }
            }
        }

        /// <summary>
        /// Static, so UI code can subscribe without holding an instance. It is raised with a null
        /// sender for connect and disconnect outcomes.
        /// </summary>
        private static EventHandler<NotificarInicioNotificacaoSeniorEventArgs> AtualizaInicioNotificacaoEvent;

        public static event EventHandler<NotificarInicioNotificacaoSeniorEventArgs> AtualizaInicioNotificacoes
        {
            add
            {
                lock (typeof(GerenciadorMeldaLix))
                {
                    AtualizaInicioNotificacaoEvent += value;
                }
            }
            remove
            {
                lock (typeof(GerenciadorMeldaLix))
                {
                    AtualizaInicioNotificacaoEvent -= value;
                }
            }
        }

        private static EventHandler<NotificarSeniorEventArgs> AtualizaTerminoNotificacaoEvent;

        public static event EventHandler<NotificarSeniorEventArgs> AtualizaTerminoNotificacoes
        {
            add
            {
                lock (typeof(GerenciadorMeldaLix))
                {
                    AtualizaTerminoNotificacaoEvent += value;
                }
            }
            remove
            {
                lock (typeof(GerenciadorMeldaLix))
                {
                    AtualizaTerminoNotificacaoEvent -= value;
                }
            }
        }
        #endregion
        /// <summary>
        /// Every Raise* call in this class goes through this executor, so replacing it changes who
        /// answers availability, date/time and synchronisation requests.
        /// </summary>
        public ExecutorEventos EventoSenior
        {
            get
            {
                return eventoSenior;
            }
            set
            {
                eventoSenior = value;
            }
        }

        public Tallania.DriverCliente.DriverCliente Driver
        {
            get { return driver; }
            set { driver = value; }
        }

        /// <summary>
        /// Set to true through the singleton by the alive and authentication handlers. Set to false
        /// by Desconectar and by the disconnect handler. NotificarEvento and NotificaAcessoOffLine
        /// send nothing while it is false.
        /// </summary>
        public bool Conectado
        {
            get
            {
                return conectado;
            }

            set
            {
                conectado = value;
            }
        }
        /// <summary>
        /// Creates the shared instance on the first call and returns the same one afterwards.
        /// Handlers write Conectado and registrosAFDNotificacao through it, so those writes reach
        /// the singleton even when the handler runs on another instance.
        /// </summary>
        public static GerenciadorMeldaLix getInstance()
        {
            if (senior == null)
            {
                senior = new GerenciadorMeldaLix();

            }

            return senior;
        }
        #region Construtor
        /// <summary>
        /// Fills the technology map, then attaches the handlers to the driver built by the field
        /// initializer. Without these handlers, no incoming message would be answered.
        /// </summary>
        public GerenciadorMeldaLix()
        {
            carregarTecnologiaBioSeniorBrimeNo();
            iniciarEventos();
        }

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so this can fill a given instance only once;
        /// the constructor is its caller.
        /// </summary>
        private void carregarTecnologiaBioSeniorBrimeNo()
        {
            // BrimeNo
            //1	Ícone
            //2	Biometria Nitgen
            //4	Biometria Sagem
            //5	Biometria Suprema

            // Senior
            //0	Nenhuma
            //7	Nitgen
            //8	Sagem
            //1	Suprema

            tecnologiaBioSeniorBrimeno.Add(0, 0);
            tecnologiaBioSeniorBrimeno.Add(7, 2);
            tecnologiaBioSeniorBrimeno.Add(8, 4);
            tecnologiaBioSeniorBrimeno.Add(1, 5);
        }

        #endregion

        #region Conexão
        /// <summary>
        /// Reads host, port, driver id and certificate path from the stored configuration and
        /// connects. True only means the link was opened: conectado is not changed here and waits
        /// for an authentication or alive message. Any exception, including a port or id that
        /// cannot be converted, is logged and gives false.
        /// </summary>
        public bool IniciarComunicacao()
        {
            try
            {
                CallaRa.CallaRa dao = new CallaRa.CallaRa();
                ConfigSenior conf = dao.PesquisarConfiguracoes();

                // An unreadable certificate becomes an empty byte array in getCertificado, so the
                // connection is still tried.
                if (driver.Conectar(conf.IP, Convert.ToInt32(conf.Port), Convert.ToInt16(conf.DriverId), getCertificado(conf.CaminhoCer)))
                {
                    NotificarInicioNotificacaoSeniorEventArgs e = new NotificarInicioNotificacaoSeniorEventArgs(ResourceSenior.msgDRIVER_CONECTADO_COM_SUCESSO);
                    if (AtualizaInicioNotificacaoEvent != null)
                        AtualizaInicioNotificacaoEvent(null, e);

                    SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.msgDRIVER_CONECTADO_COM_SUCESSO);

                    return true;
                }
                else
                {
                    NotificarInicioNotificacaoSeniorEventArgs e = new NotificarInicioNotificacaoSeniorEventArgs(ResourceSenior.msgDRIVER_CONEXAO_REJEITADA);
                    if (AtualizaInicioNotificacaoEvent != null)
                        AtualizaInicioNotificacaoEvent(null, e);

                    SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.msgDRIVER_CONEXAO_REJEITADA);
                    return false;

                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_BI_CARREGAR_CONFIGS_DRIVER);
            }
            return false;
        }
        /// <summary>
        /// Acts only when conectado is true. Returns the driver's result, or false when nothing was
        /// connected or an exception was logged. conectado is cleared only after a successful
        /// disconnect.
        /// </summary>
        public bool Desconectar()
        {
            bool conectar = false;
            try
            {
                if (conectado)
                {

                    conectar = driver.Desconectar();
                    if (conectar)
                    {
                        NotificarInicioNotificacaoSeniorEventArgs e = new   NotificarInicioNotificacaoSeniorEventArgs(ResourceSenior.msgDRIVER_DESCONECTADO_COM_SUCESSO);
                        if (AtualizaInicioNotificacaoEvent != null)
                            AtualizaInicioNotificacaoEvent(null, e);

                        SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.msgDRIVER_DESCONECTADO_COM_SUCESSO);
                        conectado = false;
                    }
                    else
                    {
                        NotificarInicioNotificacaoSeniorEventArgs e = new NotificarInicioNotificacaoSeniorEventArgs(ResourceSenior.msgDRIVER_DESCONEXAO_REJEITADA);
                        if (AtualizaInicioNotificacaoEvent != null)
                            AtualizaInicioNotificacaoEvent(null, e);

                        SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.msgDRIVER_DESCONEXAO_REJEITADA);
                    }
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_BI_CARREGAR_CONFIGS_DRIVER);
            }

            return conectar;
        }

        /// <summary>
        /// One handler for each incoming driver message; each handler's name carries the same M/R
        /// code as its event.
        /// </summary>
        private void iniciarEventos()
        {
            driver.OnAckR00_00 += new EventHandler<Ack>(driver_OnAckR00_00);
            driver.OnNackR00_01 += new EventHandler<Nack>(driver_OnNackR00_01);
            driver.OnAutenticadoSucessoR01_01 += new EventHandler<AutenticadoSucesso>(driver_AutenticadoR01_01);
            driver.OnAliveM04_06 += new EventHandler<Alive>(driver_AliveM04_06);
            driver.OnCarregarDispositivoR00_04 += new EventHandler<InserirDispositivo>(driver_OnInserirDispositivoR00_04);
            driver.OnExluirDispositivoM05_33 += new EventHandler<ExcluirDispositivo>(driver_OnExluirDispositivoM05_33);
            driver.OnAtualizarDispositivoM05_33 += new EventHandler<AtualizarDispositivo>(driver_OnAtualizarDispositivoM05_33);
            driver.OnRespostaDataHoraR04_04 += new EventHandler<RespostaDataHora>(driver_OnRespostaDataHoraR04_04);
            driver.OnAtualizaEmpregadoM05_31 += new EventHandler<AtualizaEmpregado>(driver_OnAtualizaEmpregadoM05_31);
            driver.OnAtualizaListaCartoesEmpregadoM05_32 += new EventHandler<AtualizaListaCartoesEmpregado>(driver_OnAtualizaListaCartoesEmpregadoM05_32);
            driver.OnColetaBioM06_17 += new EventHandler<ColetaBio>(driver_OnColetaBioM06_17);
            driver.OnColetaEventosM06_09 += new EventHandler<ColetaEventos>(driver_OnColetaEventosM06_09);
            driver.OnDeleteBiometriaM05_37 += new EventHandler<DeleteBiometria>(driver_OnDeleteBiometriaM05_37);
            driver.OnDeleteEmpresaM05_35 += new EventHandler<DeleteEmpresa>(driver_OnDeleteEmpresaM05_35);
            driver.OnDesconectado += new EventHandler<DesconectadoTentandoConectar>(driver_OnDesconectado);
            driver.OnInsereEmpresaM05_35 += new EventHandler<InsereEmpresa>(driver_OnInsereEmpresaM05_35);
            driver.OnInserirBiometriaM05_36 += new EventHandler<InserirBiometria>(driver_OnInserirBiometriaM05_36);
            driver.OnSolicitaDataHoraM04_01 += new EventHandler<SolicitaDataHora>(driver_OnSolicitaDataHoraM04_01);
            driver.OnSolicitaStatusM06_01 += new EventHandler<SolicitaStatus>(driver_OnSolicitaStatusM06_01);
            driver.OnComandoDesconhecidoR00_06 += new EventHandler<ComandoDesconhecido>(driver_OnComandoDesconhecidoR00_06);

            driver.OnSocketDesconectado += new EventHandler<SocketDesconectado>(driver_OnSocketDesconectado);

        }

        private void finalizarEventos()
        {
            driver.OnAckR00_00 -= new EventHandler<Ack>(driver_OnAckR00_00);
            driver.OnNackR00_01 -= new EventHandler<Nack>(driver_OnNackR00_01);
            driver.OnAutenticadoSucessoR01_01 -= new EventHandler<AutenticadoSucesso>(driver_AutenticadoR01_01);
            driver.OnAliveM04_06 -= new EventHandler<Alive>(driver_AliveM04_06);
            driver.OnCarregarDispositivoR00_04 -= new EventHandler<InserirDispositivo>(driver_OnInserirDispositivoR00_04);
            driver.OnExluirDispositivoM05_33 -= new EventHandler<ExcluirDispositivo>(driver_OnExluirDispositivoM05_33);
            driver.OnAtualizarDispositivoM05_33 -= new EventHandler<AtualizarDispositivo>(driver_OnAtualizarDispositivoM05_33);
            driver.OnRespostaDataHoraR04_04 -= new EventHandler<RespostaDataHora>(driver_OnRespostaDataHoraR04_04);
            driver.OnAtualizaEmpregadoM05_31 -= new EventHandler<AtualizaEmpregado>(driver_OnAtualizaEmpregadoM05_31);
            driver.OnAtualizaListaCartoesEmpregadoM05_32 -= new EventHandler<AtualizaListaCartoesEmpregado>(driver_OnAtualizaListaCartoesEmpregadoM05_32);
            driver.OnColetaBioM06_17 -= new EventHandler<ColetaBio>(driver_OnColetaBioM06_17);
            driver.OnColetaEventosM06_09 -= new EventHandler<ColetaEventos>(driver_OnColetaEventosM06_09);
            driver.OnDeleteBiometriaM05_37 -= new EventHandler<DeleteBiometria>(driver_OnDeleteBiometriaM05_37);
            driver.OnDeleteEmpresaM05_35 -= new EventHandler<DeleteEmpresa>(driver_OnDeleteEmpresaM05_35);
            driver.OnDesconectado += new EventHandler<DesconectadoTentandoConectar>(driver_OnDesconectado);
            driver.OnInsereEmpresaM05_35 -= new EventHandler<InsereEmpresa>(driver_OnInsereEmpresaM05_35);
            driver.OnInserirBiometriaM05_36 += new EventHandler<InserirBiometria>(driver_OnInserirBiometriaM05_36);
            driver.OnSolicitaDataHoraM04_01 += new EventHandler<SolicitaDataHora>(driver_OnSolicitaDataHoraM04_01);
            driver.OnSolicitaStatusM06_01 -= new EventHandler<SolicitaStatus>(driver_OnSolicitaStatusM06_01);
            driver.OnComandoDesconhecidoR00_06 -= new EventHandler<ComandoDesconhecido>(driver_OnComandoDesconhecidoR00_06);

            driver.OnSocketDesconectado -= new EventHandler<SocketDesconectado>(driver_OnSocketDesconectado);

        }

        /// <summary>
        /// Reads the whole file as text and encodes it as ASCII, which turns any character outside
        /// ASCII into '?'. A missing or unreadable file is logged and gives an empty array instead
        /// of an exception.
        /// </summary>
        private byte[] getCertificado(String caminho)
        {
            try
            {
                StreamReader reader = new StreamReader(caminho);
                string lido = reader.ReadToEnd();
                reader.Close();

                ASCIIEncoding ascii = new ASCIIEncoding();
                return ascii.GetBytes(lido);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_RECUPERAR_CERTIFICADO + e.Message);
                return new byte[0];
            }

        }

        #endregion
        #region Envio de respostas
        /// <summary>
        /// Sends the final ACK for a message number, then refreshes the local data through
        /// AtualizarGerenciador. The refresh runs even when the send throws, because it sits after
        /// the catch.
        /// </summary>
        public void Processou(byte numero)
        {
            try
            {
                Tallania.DriverCliente.Envio.M00_00Ack a = new Tallania.DriverCliente.Envio.M00_00Ack(numero);
                driver.MsgEnvioSenior = a;
                driver.EnviarPacote();

                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SND_ACK + a.Numero.ToString());

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_CONEXAO + e.Message);
            }

           AtualizarGerenciador();
        }

        /// <summary>
        /// Final NACK with return code 51 and a text reason. Like Processou, it runs
        /// AtualizarGerenciador afterwards.
        /// </summary>
        public void NaoProcessou(byte numero, String descricao)
        {
            try
            {
                Tallania.DriverCliente.Envio.M00_01Nack n = new Tallania.DriverCliente.Envio.M00_01Nack(51, numero, descricao);
                driver.MsgEnvioSenior = n;
                driver.EnviarPacote();

                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SND_ACK + n.Numero.ToString());

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_CONEXAO + e.Message);
            }

            AtualizarGerenciador();
        }
        /// <summary>
        /// Interim receipt for a message that is still being processed. Handlers send it first and
        /// Processou or NaoProcessou later. No data refresh happens here.
        /// </summary>
        public void Recebeu(byte numero)
        {
            try
            {
                driver.MsgEnvioSenior = new R00_03RecebidaAceita(numero);
                driver.EnviarPacote();

                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SND_PROCESSANDO_DADOS_NA_CONCENTRADORA + numero.ToString());

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_TRATAR_RESPOSTA_COMUNIC + e.Message);
            }


        }

        /// <summary>
        /// Answers a status request with the given list under the request's number. A failure is
        /// only logged.
        /// </summary>
        public void RetornaStatus(byte numero, List<StatusDispositivo> status)
        {
            try
            {
                driver.MsgEnvioSenior = new Tallania.DriverCliente.Envio.R06_01StatusDispositivo(numero, status);
                driver.EnviarPacote();
                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SOLICITA_STATUS + numero.ToString());

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "STATUS NUMERO: " + numero.ToString() + "EX: " + e.Message);
            }


        }
        #endregion 
        #region Rede off-line

        /// <summary>
        /// Sends an event notification with a new message number while holding PoolNotificacao. It
        /// adds no entry to dicNotificacao, so its ACK matches nothing in AtualizarNSR. Returns
        /// true only when connected and the packet went out. The semaphore is released in finally
        /// on every path, including the plain return false.
        /// </summary>
        public Boolean NotificarEvento(RepBase rep, byte evento)
        {
            try
            {
                PoolNotificacao.WaitOne();
                if (conectado)
                {
                    // Incremented inside the semaphore, so two notification senders do not take
                    // the same number.
                    numeroMensagem++;
                    NotificaEvento Nev = new NotificaEvento();
                    // The time is sent in UTC, with the REP's Gmt alongside.
                    Nev.Data = System.DateTime.Now.ToUniversalTime();
                    Nev.Dispositivo = rep.RepIdSenior;
                    Nev.Gmt = Convert.ToInt16(rep.Gmt);
                    Nev.Online = 1;
                    Nev.TipoEvento = evento;
                    driver.MsgEnvioSenior = Tallania.DriverCliente.Envio.M03_04NotificaEvento.getInstance(numeroMensagem, Nev);
                    if (driver.EnviarPacote())
                    {

                        SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_NOTIFICAR_EVENTO + numeroMensagem.ToString(), rep.RepIdSenior);
                        return true;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFICAR_EVENTO + e.Message);
                return false;
            }
            finally
            {
                PoolNotificacao.Release();
            }
        }

        /// <summary>
        /// Does nothing while disconnected. Otherwise the head record of the REP's queue is sent on
        /// a new thread at highest priority. Callers holding balanceLock, such as AtualizarNSR and
        /// EnviarRegistroAfdSenior, finish before that thread can start sending.
        /// </summary>
        public void NotificaAcessoOffLine(int repId)
        {
            if (Conectado)
            {
                Thread t = new Thread(ProcessarAcessoOffline);
                t.Priority = ThreadPriority.Highest;
                t.Start(repId);
            }
        }     

        
        /// <summary>
        /// Sends the head of registrosAFDNotificacao[repId] as an access notification. Under
        /// balanceLock and PoolNotificacao it builds the message in the layout the firmware version
        /// selects and validates it. It sends nothing when the same REP has a pending notification
        /// less than 60 seconds old. Otherwise it replaces that entry with one for the new message
        /// number and sends.
        /// </summary>
        private void ProcessarAcessoOffline(Object e)
        {
            int repId = (int)e;
            int repIdSenior = 0;

            try
            {
                lock (balanceLock)
                {

                    PoolNotificacao.WaitOne();

                    RepBio RepBio = new RepBio();
                    RepBase repBase = RepBio.PesquisarRepPorID(repId);

                    repIdSenior = repBase.RepIdSenior;
                    SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline objeto entRep OK   ", repBase.RepIdSenior);

                    // Only the first record is sent; the rest wait for its ACK. A missing key or
                    // an empty list throws here, and the general catch only logs it.
                    RegistroAFD repAfd = registrosAFDNotificacao[repId][0];

                    SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline  repAfd OK  ", repBase.RepIdSenior);

                    Thread.Sleep(10);
                    // Taken before the notification is built, so AddItemListaEsperaResposta
                    // records the same number that M02_01 carries.
                    numeroMensagem++;
                    NotificacaoAcesso notificacaoAcesso = null;

                    // A firmware major version of 5 or more selects the V5 record layout.
                    if (!validaV5(repBase.VersaoFWCompleto))
                    {
                        notificacaoAcesso = MontarNotificacaoEnvio(repAfd, (short)repBase.Gmt);
                    }
                    else
                    {
                        notificacaoAcesso = MontarNotificacaoEnvioV5(repAfd, (short)repBase.Gmt);

                    }

                    //VERIFICA SE AS INFORMAÇÕES NO NOTIFICACAO DE ACESSO SÃO VÁLIDAS

                    if (!validarNotificacao(notificacaoAcesso, repAfd.dadosRegistro))
                    {
                        // An invalid PIS, date or NSR discards the whole queue and has the stored
                        // records removed from this NSR, so they are collected again. The return
                        // still passes through finally, which releases PoolNotificacao.
                        prepararRecoleta(repId, repAfd.NSR, repIdSenior);
                        return;
                    }

                    Notificacao notificacao;

                    if (dicNotificacao == null)
                    {
                        SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline  Dicionario Notificacao esta Nulo, Instanciado novamente - NSR  OK  ", repBase.RepIdSenior);
                        dicNotificacao = new List<Notificacao>();
                        notificacao = null;
                        SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline dicNotificacao == null  ", repBase.RepIdSenior);

                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline  Verificou se o REP tem notificacao - NSR   ", repBase.RepIdSenior);
                        // Looks for a pending type 1 notification for the same REP. A newer send
                        // removes the older entry first, so there is at most one per REP.
                        notificacao = dicNotificacao.Find(a => a.repId == repAfd.RepId && a.TIPO_NOTIFICACAO == 1);
                    }
                    SeniorLogs.getInstance().GravarLog("ProcessarAcessoOffline  Verificou se o REP tem notificacao - NSR   Inicio do envio AFD " + repAfd.NSR, repBase.RepIdSenior);
                    if (notificacao != null)
                    {
                        DateTime envio = notificacao.Envio;
                        TimeSpan total = envio.Subtract(DateTime.Now);
                        // An earlier send within 60 seconds either way still counts as in flight,
                        // so nothing is sent. Example: a send 40 s ago gives 40 ≤ 60 and returns;
                        // a send 90 s ago goes on and is replaced.
                        if (Math.Abs(total.TotalSeconds) <= 60)
                        {
                            return;
                        }
                    }

                    if (notificacao != null)
                    {
                        // The old entry is removed so that a late ACK with the old number no
                        // longer matches it.
                        dicNotificacao.Remove(notificacao);
                        SeniorLogs.getInstance().GravarLog("dicNotificacao.Remove(notificou)", repBase.RepIdSenior);
                    }

                    // Registered before the send. The ACK handler needs balanceLock, so it only
                    // sees the entry after this method releases the lock.
                    Notificacao notifica = AddItemListaEsperaResposta(repAfd);
                    SeniorLogs.getInstance().GravarLog(" MontarNotificacaoEnvio(repAfd)  ", repBase.RepIdSenior);

                    driver.MsgEnvioSenior = new M02_01NotificaAcesso(numeroMensagem, notificacaoAcesso);
                    string sucesso = "";
                    SeniorLogs.getInstance().GravarLog(" driver.MsgEnvioSenior  ", repBase.RepIdSenior);

                    // A failed send removes the pending entry but keeps the record at the head of
                    // the queue. A later collection request resends it once its last send is more
                    // than 3 minutes old.
                    if (!driver.EnviarPacote())
                    {
                        sucesso = "Falha no envio";
                        dicNotificacao.Remove(notifica);
                        SeniorLogs.getInstance().GravarLog(sucesso + "-> dicNotificacao.Remove  ", repBase.RepIdSenior);
                    }
                    else
                        sucesso = "Enviado com sucesso";

                    repAfd.RepId = repAfd.RepId;
                    SeniorLogs.getInstance().GravarLog(numeroMensagem.ToString() + " - NSR: " + repAfd.NSR + " -  " + repAfd.tipoRegistro + " -> Retorno envio " + sucesso, repBase.RepIdSenior);

                }


            }
            catch (ExceptionNotificacaoAcesso ex)
            {
                // The notification could not be built from the record, so, as after a failed
                // validation, the queue is discarded and collection restarts from that NSR. This
                // runs after balanceLock has been released.
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFY_ACCESS
                    + "  REP ID -> " + repId.ToString() + ex.Descricao + " Trace " + ex.StackTrace);

                prepararRecoleta(repId, ex.NSR, repIdSenior);

            }
            catch (Exception ex)
            {
                // Any other failure, such as a missing queue, is only logged, and the queue is
                // left as it was.
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFY_ACCESS
                    + "  REP ID -> " + repId.ToString() + ex.Message + " Trace " + ex.StackTrace);
            }
            finally
            {

                // Released on every path, including the early returns inside the lock.
                PoolNotificacao.Release();
            }
        }


        /// <summary>
        /// Takes the text before the first dot as the major version. '5.1.2' and '10.0' give true
        /// and '4.9' gives false. Null, empty or one-character strings and a non-numeric major
        /// version give false.
        /// </summary>
        private bool validaV5(string versao)
        {

            try
            {
                if (versao != null && !versao.Equals("") && versao.Length > 1)
                {
                    String[] versaoFW = versao.Split('.');

                    return (int.Parse(versaoFW[0]) >= 5);
                }


            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return false;
        }

        /// <summary>
        /// Drops the REP's in-memory queue and asks the DAO to delete its stored AFD records by
        /// this NSR, so they are collected again. The notice goes to the REP's log only when its
        /// remote id is not zero.
        /// </summary>
        private void prepararRecoleta(int repId, int nsr, int repIdSenior)
        {

            BrimeNo.GerenciadorRep.Bi.Dominio.RepAFD dao = new BrimeNo.GerenciadorRep.Bi.Dominio.RepAFD();

            // Only a queue with records is removed; an empty list stays under its key.
            if (registrosAFDNotificacao.ContainsKey(repId) && registrosAFDNotificacao[repId].Count > 0)
            {
                registrosAFDNotificacao.Remove(repId);
            }



            dao.ExcluirRepAFDPorNSR(repId, nsr);

            if (repIdSenior != 0)
            {
                SeniorLogs.getInstance().GravarLog("***************************************************", repIdSenior);
                SeniorLogs.getInstance().GravarLog("POR FAVOR AGUARDE, o Software encontrou registros AFD com valores inválidos, o processo de coleta será reiniciado.  ", repIdSenior);
                SeniorLogs.getInstance().GravarLog("***************************************************", repIdSenior);

            }


        }
        /// <summary>
        /// Checks PIS, then date, then NSR, and stops at the first failure; each check writes its
        /// own log line.
        /// </summary>
        private bool validarNotificacao(NotificacaoAcesso notificacaoAcesso, string dadosRegistro)
        {
            return validaPis(notificacaoAcesso, dadosRegistro) &&
                validaData(notificacaoAcesso, dadosRegistro) &&
                validaNSR(notificacaoAcesso, dadosRegistro);

        }
        /// <summary>
        /// Accepts only dates strictly after the fixed floor built here. A difference of exactly 0
        /// days, or any earlier date, is logged and rejected.
        /// </summary>
        private bool validaData(NotificacaoAcesso notificacaoAcesso, string dadosRegistro)
        {
            try
            {
                DateTime data = notificacaoAcesso.Data;

                TimeSpan diferenca = data.Subtract(new DateTime(2001, 01, 01));

                if (diferenca.TotalDays > 0)
                {
                    return true;
                }

                SeniorLogs.getInstance().GravarLog("exception", "Data " + notificacaoAcesso.Data + " inválida -> Registro " + dadosRegistro);

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ("Data " + notificacaoAcesso.Data + " inválida -> Registro " + dadosRegistro) + "\n\r" + e.Message);
            }
            return false;
        }

        /// <summary>
        /// Parses the PIS as a long. All zeros gives 0 and fails; non-digits or null throw and
        /// fail; any positive value passes.
        /// </summary>
        private bool validaPis(NotificacaoAcesso notificacaoAcesso, string dadosRegistro)
        {
            try
            {
                if (long.Parse(notificacaoAcesso.Pis) > 0)
                {
                    return true;
                }

                SeniorLogs.getInstance().GravarLog("exception", "Pis " + notificacaoAcesso.Pis + " inválido -> Registro " + dadosRegistro);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ("Pis " + notificacaoAcesso.Pis + " inválido -> Registro " + dadosRegistro + " inválida -> Registro " + dadosRegistro) + "\n\r" + e.Message);
            }
            return false;
        }
        /// <summary>
        /// Same rule for the NSR, which is zero-padded to 9 digits when it is built: '000000042'
        /// parses to 42 and passes, while '000000000' fails.
        /// </summary>
        private bool validaNSR(NotificacaoAcesso notificacaoAcesso, string dadosRegistro)
        {
            try
            {
                if (long.Parse(notificacaoAcesso.Nsr) > 0)
                {
                    return true;
                }
                SeniorLogs.getInstance().GravarLog("exception", "NSR " + notificacaoAcesso.Nsr + " inválido -> Registro  inválida -> Registro " + dadosRegistro + "\n\r" + dadosRegistro);

            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ("NSR " + notificacaoAcesso.Nsr + " inválido -> Registro " + dadosRegistro + " inválida -> Registro " + dadosRegistro) + "\n\r" + e.Message);
            }
            return false;
        }


        /// <summary>
        /// Records the REP, the record, type 1, the current numeroMensagem and the send time. ACK,
        /// NACK and the 60-second check all look entries up by these values.
        /// </summary>
        private Notificacao AddItemListaEsperaResposta(RegistroAFD repAfd)
        {
            Notificacao notifica = new Notificacao()
            {
                repId = repAfd.RepId,
                registro = repAfd,
                TIPO_NOTIFICACAO = 1,
                numeroMessagem = numeroMensagem,
                Envio = DateTime.Now
            };

            dicNotificacao.Add(notifica);

            return notifica;
        }



        /// <summary>
        /// Builds an access notification from a pre-V5 AFD record. Direction, Online, TipoEvento,
        /// Rep and FaixaCredito are fixed values. Date, Gmt, NSR and PIS come from the record, the
        /// local configuration and the employee store. Any failure is rethrown as
        /// ExceptionNotificacaoAcesso carrying the NSR, which ProcessarAcessoOffline uses to
        /// restart collection.
        /// </summary>
        private NotificacaoAcesso MontarNotificacaoEnvio(RegistroAFD repAfd, short GMT)
        {
            try
            {

                ConfigBD_Entidade bd = ConfigBD_BI.LerArquivoIni();
                NotificacaoAcesso notificacaoAcesso = new NotificacaoAcesso();
                notificacaoAcesso.AtualizaCartao = 0;
                notificacaoAcesso.Funcao = 0;

                // Without UsaGmt, the record's time is sent as it is, with Gmt 0. With UsaGmt, the
                // absolute offset is added: with GMT −180, a record at 08:00 goes out as 11:00
                // with Gmt −180.
                if (bd.UsaGmt == false)
                {
                    notificacaoAcesso.Data = ExtrairData(repAfd);
                    notificacaoAcesso.Gmt = 0;

                }
                else
                {
                    notificacaoAcesso.Data = ExtrairData(repAfd).AddMinutes(Math.Abs(GMT));
                    notificacaoAcesso.Gmt = GMT;
                }
                notificacaoAcesso.Leitor = repAfd.LeitorSenior;
                notificacaoAcesso.Online = 0;
                notificacaoAcesso.Direcao = 1;
                notificacaoAcesso.TipoEvento = Convert.ToByte(1);
                notificacaoAcesso.Rep = true;
                // NSR 42 becomes '000000042'; numbers with more digits stay as they are.
                string nsrUsar = repAfd.NSR.ToString().PadLeft(9, '0');
                notificacaoAcesso.Nsr = nsrUsar;

                // Takes 12 characters from offset 22 of the raw record. A record shorter than 34
                // characters throws, and the catch turns that into ExceptionNotificacaoAcesso.
                notificacaoAcesso.Pis = repAfd.dadosRegistro.Substring(22, 12);

                    // The last 11 characters are tested as a PIS. If they pass, or the field does
                    // not start with '0', the value is kept only when the employee store knows it;
                    // otherwise it becomes '9' plus those 11 digits. A '0'-led field that fails
                    // the check always becomes '9' plus its 11 digits. Example: '012345678900'
                    // passes IsPis, so the store lookup decides.
                    if (IsPis(notificacaoAcesso.Pis.Substring(1, 11)) || !notificacaoAcesso.Pis.Substring(0,1).Equals("0"))
                    {
                        if (empregadoDao.VerificaSePisExiste(notificacaoAcesso.Pis) > 0)
                        {
                            notificacaoAcesso.Pis = notificacaoAcesso.Pis.PadLeft(12, '0');
                        }
                        else //PIS CPF
                        {
                            notificacaoAcesso.Pis = "9" + notificacaoAcesso.Pis.Substring(1, 11).PadLeft(11, '0');
                            notificacaoAcesso.Pis = notificacaoAcesso.Pis.PadLeft(12, '0');
                        }
                    }
                    else //PIS CPF
                    {
                        notificacaoAcesso.Pis = "9" + notificacaoAcesso.Pis.Substring(1, 11).PadLeft(11, '0');
                        notificacaoAcesso.Pis = notificacaoAcesso.Pis.PadLeft(12, '0');
                    }

                notificacaoAcesso.FaixaCredito = (byte)255;

                return notificacaoAcesso;

            }
            catch (Exception ex)
            {
                throw new ExceptionNotificacaoAcesso()
                {
                    Descricao = "Não foi possível montar a notificação de acesso, AFD: "
                                + repAfd.dadosRegistro,
                    NSR = repAfd.NSR,
                    Source = ex.StackTrace
                };

            }

        }

        /// <summary>
        /// PIS check digit: the first 10 digits are weighted 3,2,9,8,7,6,5,4,3,2 and summed, and
        /// the sum is taken mod 11. A remainder below 2 gives digit 0; otherwise the digit is 11
        /// minus the remainder. For example, 1234567890 sums to 231, 231 mod 11 is 0, the digit is
        /// 0, so "12345678900" passes.
        /// </summary>
        public bool IsPis(string pis)
        {
            int res1, res2, digito;
            int[] peso1 = new int[] { 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            // Only 11-character input is checked. The length test comes before dots and dashes are
            // removed, so longer formatted input is rejected here.
            if (pis.Trim().Length != 11)
            {
                return false;
            }
            else
            {
                pis = pis.Trim();
                pis = pis.Replace("-", "").Replace(".", "").PadLeft(11, '0');

                res1 = 0;
                for (int i = 0; i <= 9; i++)
                {
                    res1 += int.Parse(pis[i].ToString()) * peso1[i];
                }
                res2 = res1 % 11;

                if (res2 < 2)
                {
                    res2 = 0;
                }
                else
                {
                    res2 = 11 - res2;
                }
                // The digit is always between 0 and 9 (11 minus a remainder of 2 to 10, or 0), so
                // EndsWith compares just the last character.
                return pis.EndsWith(res2.ToString());

            }
        }
        /// <summary>
        /// V5 layout: the REP's own UTC offset is read from the record, and the identifier field
        /// starts at offset 33 instead of 22. Failures are rethrown as ExceptionNotificacaoAcesso
        /// with the NSR, as in MontarNotificacaoEnvio.
        /// </summary>
        private NotificacaoAcesso MontarNotificacaoEnvioV5(RegistroAFD repAfd, short GMT)
        {
            try
            {

                ConfigBD_BI.LerArquivoIni();
                NotificacaoAcesso notificacaoAcesso = new NotificacaoAcesso();
                notificacaoAcesso.AtualizaCartao = 0;
                notificacaoAcesso.Funcao = 0;

                // Three characters at offset 29 are read as hours and turned into minutes: '-03'
                // gives −180, so the date gains 180 minutes and Gmt is sent as −180.
                short gmt = (short)(int.Parse(repAfd.dadosRegistro.Substring(29, 3)) * 60);

                notificacaoAcesso.Gmt = (short)(int.Parse(repAfd.dadosRegistro.Substring(29, 3)) * 60);
                notificacaoAcesso.Data = ExtrairData(repAfd).AddMinutes(Math.Abs(gmt));

                notificacaoAcesso.Leitor = repAfd.LeitorSenior;
                notificacaoAcesso.Online = 0;
                notificacaoAcesso.Direcao = 1;
                notificacaoAcesso.TipoEvento = Convert.ToByte(1);
                notificacaoAcesso.Rep = true;
                string nsrUsar = repAfd.NSR.ToString().PadLeft(9, '0');
                notificacaoAcesso.Nsr = nsrUsar;
                // Takes 12 characters from offset 33; a shorter record throws and ends in
                // ExceptionNotificacaoAcesso.
                notificacaoAcesso.Pis = repAfd.dadosRegistro.Substring(33, 12);


                    // When the last 11 digits form a valid CPF, the first character is replaced by
                    // '9'. Otherwise the 12 characters stay as they are, since padding a
                    // 12-character string to 12 changes nothing.
                    if (ValidarCPF(notificacaoAcesso.Pis.Substring(1, 11)))
                    {
                        
                        notificacaoAcesso.Pis = "9" + notificacaoAcesso.Pis.Substring(1, 11).PadLeft(11, '0');
                    }
                    else
                    {
                        notificacaoAcesso.Pis = notificacaoAcesso.Pis.PadLeft(12, '0');

                    }
                
                notificacaoAcesso.FaixaCredito = (byte)255;

                return notificacaoAcesso;

            }
            catch (Exception ex)
            {
                throw new ExceptionNotificacaoAcesso()
                {
                    Descricao = "Não foi possível montar a notificação de acesso, AFD: "
                                + repAfd.dadosRegistro,
                    NSR = repAfd.NSR,
                    Source = ex.StackTrace
                };

            }

        }
        /// <summary>
        /// CPF check: the first check digit comes from the first nine digits weighted 10 down to 2,
        /// and the second from the first ten digits weighted 11 down to 2. Each digit is 11 minus
        /// the sum mod 11, or 0 when that remainder is below 2. Example: '00000000000' gives both
        /// sums 0 and both digits 0, so it passes. Longer input fails; non-digits throw to the
        /// caller.
        /// </summary>
        private bool ValidarCPF(string cpfNumerico)
        {
            cpfNumerico = cpfNumerico.PadLeft(11, '0');

            if (cpfNumerico.Length != 11)
                return false;

            int soma = 0;
            for (int i = 0; i < 9; i++)
            {
                soma += int.Parse(cpfNumerico[i].ToString()) * (10 - i);
            }

            int resto = soma % 11;
            int digitoVerificador1 = resto < 2 ? 0 : 11 - resto;

            if (int.Parse(cpfNumerico[9].ToString()) != digitoVerificador1)
                return false;

            soma = 0;
            for (int i = 0; i < 10; i++)
            {
                soma += int.Parse(cpfNumerico[i].ToString()) * (11 - i);
            }

            resto = soma % 11;
            int digitoVerificador2 = resto < 2 ? 0 : 11 - resto;

            if (int.Parse(cpfNumerico[10].ToString()) != digitoVerificador2)
                return false;

            return true;
        }

        /// <summary>
        /// Reads dtRegistro as yyMMddHHmm, puts the year in 2000–2099 and sets seconds to 0.
        /// Non-digits or an impossible date throw, and the caller's catch handles it.
        /// </summary>
        private static DateTime ExtrairData(RegistroAFD repAfd)
        {
            int ano = Convert.ToInt32(repAfd.dtRegistro.Substring(0, 2)) + 2000;
            int mes = Convert.ToInt32(repAfd.dtRegistro.Substring(2, 2));
            int dia = Convert.ToInt32(repAfd.dtRegistro.Substring(4, 2));
            int hora = Convert.ToInt32(repAfd.dtRegistro.Substring(6, 2));
            int minuto = Convert.ToInt32(repAfd.dtRegistro.Substring(8, 2));

            DateTime data = new DateTime(ano, mes, dia, hora, minuto, 00);
            return data;
        }
        #endregion
        #region Eventos Receber
        /// <summary>
        /// Answers the keep-alive with R00_07 under the same number. A successful reply marks the
        /// singleton as connected; this is one of the two places where conectado becomes true.
        /// </summary>
        private void driver_AliveM04_06(object o, Alive e)
        {
            try
            {
                driver.MsgEnvioSenior = new R00_07DriveAlive(e.NumeroMensagem);
                if (driver.EnviarPacote())
                {
                    GerenciadorMeldaLix.getInstance().Conectado = true;
                }
                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_MANTER_CONEXAO + e.NumeroMensagem);

            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_BI_MANTER_CONEXAO + ex.Message);
            }
        }
        /// <summary>
        /// The first authentication asks for the device list, and only then is comunicouComSenior
        /// set. Every later authentication raises the remote-off event through
        /// SeniorOff_PararDispositivos instead.
        /// </summary>
        private void driver_AutenticadoR01_01(object o, AutenticadoSucesso e)
        {

            GerenciadorMeldaLix.getInstance().Conectado = true;
            if (!comunicouComSenior)
            {
                this.SolicitarDispositivos();
                comunicouComSenior = true;
            }
            else
            {
                GerenciadorMeldaLix.getInstance().SeniorOff_PararDispositivos();
            }

        }

        /// <summary>
        /// The connection was lost while the driver retries. The REPs are disconnected, conectado
        /// is cleared and pending replies are forgotten. Queues in registrosAFDNotificacao are
        /// kept, so their head records can be resent by a later collection request.
        /// </summary>
        private void driver_OnDesconectado(object sender, DesconectadoTentandoConectar e)
        {
            SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.SOLICITA_DESCONEXAO_DRIVER + " " + e.Mensagem);
            TipoTerminal tipoTerminal = new TipoTerminal();
            tipoTerminal.DesconectarReps();
            conectado = false;
            dicNotificacao.Clear();
            Console.WriteLine("Recebeu evento de desconexao");
        }

        /// <summary>
        /// Acts only while connected. It drops the REP connections and pending replies, then ends
        /// the process through Reiniciar.
        /// </summary>
        private void driver_OnSocketDesconectado(object sender, SocketDesconectado e)
        {
            if (conectado)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.SOLICITA_DESCONEXAO_DRIVER + " " + e.Mensagem);
                TipoTerminal tipoTerminal = new TipoTerminal();
                tipoTerminal.DesconectarReps();
                dicNotificacao.Clear();
                Console.WriteLine(" Reiniciou no driver_OnSocketDesconectado");
                Reiniciar(false);
            }
        }

        /// <summary>
        /// Drops the pending entry for the NACKed number and notifies subscribers. Two specific
        /// driver texts disconnect the REPs and end the process with code 1. Environment.Exit does
        /// not return, so the last log line is written only for other NACKs.
        /// </summary>
        private void driver_OnNackR00_01(object sender, Nack e)
        {
            CancelarEnvioNSRNack(e.NumeroMensagem);
            ChegouNackSeniorEventArgs eventArgs = new ChegouNackSeniorEventArgs();
            if (OnChegouNAckEvent != null)
                OnChegouNAckEvent(this, eventArgs);

            if (e.Descricao.Contains("SAM para Driver") || e.Descricao.Contains("Driver instance already registered"))
            {
                BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal tipoTerminal = new GerenciadorRep.Bi.Dominio.TipoTerminal();
                tipoTerminal.DesconectarReps();
                dicNotificacao.Clear();
                SeniorLogs.getInstance().GravarLog("exception", "A comunicação com o Driver será reiniciada para que a Senior aceite a nova conexão.");
                Environment.Exit(1);
            }
            SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.COMUNIC_RCV_NACK + " " + e.Descricao);
        }

        /// <summary>
        /// Notifies subscribers, logs the number, then lets AtualizarNSR move on the queue of the
        /// REP whose notification carried this number.
        /// </summary>
        private void driver_OnAckR00_00(object sender, Ack e)
        {
            Thread.Sleep(3);
            ChegouAckSeniorEventArgs eventArgs = new ChegouAckSeniorEventArgs();
            if (OnChegouAckEvent != null)
                OnChegouAckEvent(this, eventArgs);
            SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_RCV_ACK + " " + e.NumeroMensagem);
            AtualizarNSR(e.NumeroMensagem);


        }

        /// <summary>
        /// Under balanceLock, finds the pending access notification with this number. It stores
        /// that record through AtualizarRegistroAFDPorNSR and removes both the pending entry and
        /// the queue head. Then it stamps and sends the next record, or removes the queue when it
        /// is empty. A number with no pending type 1 entry, such as an event notification or a
        /// replaced entry, changes nothing.
        /// </summary>
        private void AtualizarNSR(byte NumeroMensagem)
        {
            lock(balanceLock)
            {

                Notificacao notifica = null;

                try
                {
                    notifica = dicNotificacao.Find(a => a.numeroMessagem == NumeroMensagem && a.TIPO_NOTIFICACAO == 1);
                }
                catch (Exception ex)
                {
                    SeniorLogs.getInstance().GravarLog("exception", "Sem registro no dicionario de notificação. " + ex.Message);
                }

                try
                {
                    if (notifica != null)
                    {
                        BrimeNo.GerenciadorRep.Da.RegistroAFD registroAFDDa = new BrimeNo.GerenciadorRep.Da.RegistroAFD();
                        RepBio _repBase = new RepBio();

                        RepBase entRep = _repBase.PesquisarRepPorID(notifica.repId);

                        SeniorLogs.getInstance().GravarLog("Carregou registroAFDDa,_repBase.,entRep", entRep.RepIdSenior);

                        registroAFDDa.AtualizarRegistroAFDPorNSR(notifica.registro);
                        dicNotificacao.Remove(notifica);

                        SeniorLogs.getInstance().GravarLog("dicNotificacao.Remove(notifica); ", entRep.RepIdSenior);

                        // The queue may already be gone if prepararRecoleta discarded it; then
                        // only a log line is written.
                        if (registrosAFDNotificacao.ContainsKey(notifica.repId))
                        {
                            // Removes index 0, the record just acknowledged, since
                            // ProcessarAcessoOffline only ever sends index 0.
                            registrosAFDNotificacao[notifica.repId].RemoveAt(0);

                            SeniorLogs.getInstance().GravarLog("if (registrosAFDNotificacao.ContainsKey(notifica.repId)) ", entRep.RepIdSenior);

                            if (registrosAFDNotificacao[notifica.repId].Count > 0)
                            {
                                SeniorLogs.getInstance().GravarLog("Falta " + registrosAFDNotificacao[notifica.repId].Count + " no dicionário de notificacao.", entRep.RepIdSenior);

                                // This timestamp drives the 3-minute resend check in
                                // EnviarRegistroAfdSenior.
                                GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[notifica.repId][0].UltimoEnvioSenior = DateTime.Now;
                                // The new thread waits on balanceLock until this method returns.
                                NotificaAcessoOffLine(notifica.repId);

                                SeniorLogs.getInstance().GravarLog("NotificaAcessoOffLine(notifica.repId); ", entRep.RepIdSenior);

                            }
                            else
                            {
                                SeniorLogs.getInstance().GravarLog("Acabou os registros de notificação do dicionario.", entRep.RepIdSenior);

                                registrosAFDNotificacao.Remove(notifica.repId);

                                SeniorLogs.getInstance().GravarLog("registrosAFDNotificacao.Remove(notifica.repId); ", entRep.RepIdSenior);

                            }
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("registrosAFDNotificacao.Remove(notifica.repId); ", entRep.RepIdSenior);

                        }

                    }
                }
                catch (Exception e)
                {
                    SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFY_ACCESS
                        + " - Retorno ACK - " + e.Message + " Trace " + e.StackTrace);
                }

            }
        }

        /// <summary>
        /// Runs under PoolNotificacao only. The queue head stays, so a later collection request can
        /// resend the record once the 3-minute window has passed.
        /// </summary>
        private void CancelarEnvioNSRNack(byte NumeroMensagem)
        {
            Notificacao notifica=null;

            try
            {
                PoolNotificacao.WaitOne();

                notifica = dicNotificacao.Find(a => a.numeroMessagem == NumeroMensagem && a.TIPO_NOTIFICACAO == 1);

                if (notifica != null)
                {
                    dicNotificacao.Remove(notifica);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                PoolNotificacao.Release();
            }
        }

        /// <summary>
        /// Moves the request off the driver thread onto a worker with raised priority.
        /// </summary>
        private void driver_OnSolicitaDataHoraM04_01(object sender, SolicitaDataHora e)
        {
            try
            {
                Thread t = new Thread(DataHoraSolicita);
                t.Priority = ThreadPriority.AboveNormal;
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_CONEXAO + ex.Message);
            }
        }

        /// <summary>
        /// Asks about availability through RaiseVerificaEquipamento. A busy device gets
        /// NaoProcessou and an offline one gets a NACK with code 0. Otherwise the receipt, the
        /// M04_04 request and the final ACK go out in that order. Exceptions are swallowed without
        /// a log.
        /// </summary>
        private void DataHoraSolicita(object objeto)
        {
            SolicitaDataHora sdh = (SolicitaDataHora)objeto;

            try
            {


                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();

                RepBase entRep = rep.PesquisarRepPorIDSenior(sdh.Dispositivo);

                if (EquipamentoDisponivel(rep))
                {
                    if (entRep.Online == 2)
                    {
                        Recebeu(sdh.NumeroMensagem);
                        SolicitarDataHora(sdh.Dispositivo);
                        Processou(sdh.NumeroMensagem);

                    }
                    else
                    {
                        EnviarNack(0, "Dispositivo não responde", sdh.NumeroMensagem);
                    }
                }
                else
                {
                    NaoProcessou(sdh.NumeroMensagem, "O dispositivo encontra-se ocupado, tente novamente mais tarde.");
                }


            }
            catch (Exception e)
            {


            }


        }
        /// <summary>
        /// Starts at false; the result is whatever the subscribers of RaiseVerificaEquipamento
        /// leave in the ref flag.
        /// </summary>
        public bool EquipamentoDisponivel(BrimeNo.GerenciadorRep.Bi.Dominio.RepBase _repBase)
        {
            bool disponivel = false;
            eventoSenior.RaiseVerificaEquipamento(ref disponivel, _repBase);
            return disponivel;
        }

        /// <summary>
        /// status is passed by reference as well, so subscribers can change the caller's variable
        /// along with the returned flag.
        /// </summary>
        public bool RecebendoComando(int repId, ref bool status)
        {
            bool disponivel = false;

            eventoSenior.RaiseRecebendoComando(ref disponivel, repId, ref status);


            return disponivel;
        }

        public bool AtualizarEmpregado(int repId)
        {
            bool disponivel = false;

            eventoSenior.RaiseAtualizandoEmpregado(ref disponivel, repId);

            return disponivel;
        }

        /// <summary>
        /// Moves the date/time answer onto a worker with raised priority; DataHoraResposta does the
        /// work.
        /// </summary>
        private void driver_OnRespostaDataHoraR04_04(object sender, RespostaDataHora e)
        {
            try
            {
                Thread t = new Thread(DataHoraResposta);
                t.Priority = ThreadPriority.AboveNormal;
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_RELOGIO + ex.Message);
            }
        }

        /// <summary>
        /// Under PoolNotificacao, finds the type 1 entry with the answer's number to learn which
        /// REP asked; repID is 0 when no entry matches. It loads that REP, builds a domain RepBase
        /// from its settings and the configured CpfResponsavel, and passes on the time shifted by
        /// the REP's Gmt. An offline REP gets NaoProcessou. Any exception is logged and also
        /// answered with NaoProcessou.
        /// </summary>
        private void DataHoraResposta(object objeto)
        {
            RespostaDataHora rdh = (RespostaDataHora)objeto;

            try
            {
                PoolNotificacao.WaitOne();

                ConfigSenior senior = new ConfigSenior();
                CallaRa.CallaRa callaRa = new CallaRa.CallaRa();

                senior = callaRa.PesquisarConfiguracoes();

                int repID = 0;
                Notificacao notifica = dicNotificacao.Find(a => a.numeroMessagem == rdh.NumeroMensagem && a.TIPO_NOTIFICACAO == 3);
                if (notifica != null)
                {
                    repID = notifica.repId;

                    dicNotificacao.Remove(notifica);
                }
                SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_SND_RELOGIO_REP, repID);
                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase _repBase = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();

                senior = callaRa.PesquisarConfiguracoes();
                RepBase entRep = _repBase.PesquisarRepPorIDSenior(repID);
                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase(entRep.Ip, entRep.Porta, entRep.Numero, entRep.ChaveComunicacao, _repBase.Empregador, entRep.Local, entRep.SenhaRelogio,
                                          entRep.SenhaComunic, entRep.SenhaBio, entRep.repClient, entRep.portaServidor, entRep.tempoEspera, senior.CpfResponsavel);

                rep.TipoTerminalId = entRep.TerminalId;
                rep.RepId = entRep.RepId;
                rep.RepIdSenior = repID;

                // Gmt is in minutes: an answer at 12:00 with Gmt −180 becomes 09:00, before any
                // daylight-saving hour is added.
                DateTime data = rdh.Data.AddMinutes(entRep.Gmt);

                // Processou is sent only on success; on failure AtualizarDataHora has already sent
                // NaoProcessou.
                if (entRep.Online == 2)
                {
                    if (AtualizarDataHora(rep, data, entRep.InicioHorarioVerao, entRep.FimHorarioVerao, rdh.NumeroMensagem))
                    {
                        Processou(rdh.NumeroMensagem);
                    }

                }
                else
                {
                    NaoProcessou(rdh.NumeroMensagem, "Dispositivo não responde");
                }
            }

            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_RELOGIO + e.Message);
                NaoProcessou(rdh.NumeroMensagem, e.Message);
            }
            finally
            {
                PoolNotificacao.Release();
            }
        }

        /// <summary>
        /// Raises the remote-off event; any exception from subscribers is swallowed.
        /// </summary>
        private void SeniorOff_PararDispositivos()
        {
            try
            {
                eventoSenior.RaiseSeniorOff();
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Adds 60 minutes when the current local time falls within the REP's daylight-saving
        /// window, both ends included. It then hands the time to subscribers through RaiseDataHora.
        /// If no subscriber reports the time sent, the busy NACK goes out here. An exception gives
        /// false and no NACK.
        /// </summary>
        private bool AtualizarDataHora(BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repBase, DateTime data, DateTime inicioHorarioVerao, DateTime fimHorarioVerao, byte numero)
        {
            try
            {
                bool enviou = false;

                if (DateTime.Now >= inicioHorarioVerao && DateTime.Now <= fimHorarioVerao)
                {
                    data = data.AddMinutes(60);
                }
                eventoSenior.RaiseDataHora(ref enviou, repBase, data);

                if (!enviou)
                    NaoProcessou(numero, "O dispositivo encontra-se ocupado, tente novamente mais tarde.");
                return enviou;
            }
            catch (Exception e)
            {
                return false;
            }
        }
        /// <summary>
        /// Delegates to seniorStatus; any exception is swallowed.
        /// </summary>
        private void driver_OnSolicitaStatusM06_01(object sender, SolicitaStatus e)
        {
            try
            {
                seniorStatus.TratarStatusM06_01(e);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// The REP lookup runs on the driver thread. Only a REP whose Online is 2 gets a
        /// ProcessarColeta worker; any other gets a NACK with code 0.
        /// </summary>
        private void driver_OnColetaEventosM06_09(object sender, ColetaEventos e)
        {
            BrimeNo.GerenciadorRep.Bi.Dominio.RepBase _repBase = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
            RepBase entRep = _repBase.PesquisarRepPorIDSenior(e.Item.Dispositivo);
            if (entRep.Online == 2)
            {
                Thread t = new Thread(ProcessarColeta);
                t.Start(e);
            }
            else
            {
                EnviarNack(0, "Dispositivo não responde", e.NumeroMensagem);
            }
        }

        /// <summary>
        /// Under Pool, finds the REP's AFD entry among all stored ones, reads the requested records
        /// by NSR range or by period, and passes them to EnviarRegistroAfdSenior. A REP without an
        /// AFD entry gets a NACK describing the request.
        /// </summary>
        private void ProcessarColeta(object objetoColeta)
        {
            try
            {
                Pool.WaitOne();


                ColetaEventos coleta = (ColetaEventos)objetoColeta;

                List<RepAFD> rep = BrimeNo.GerenciadorRep.Bi.Dominio.RepAFD.PesquisarRegistrosRepAFD();
                List<RegistroAFD> lstRegistros = new List<RegistroAFD>();

                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase _repBase = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
                RepBase entRep = _repBase.PesquisarRepPorIDSenior(coleta.Item.Dispositivo);

                BrimeNo.GerenciadorRep.Da.RegistroAFD registroAFDDa = new BrimeNo.GerenciadorRep.Da.RegistroAFD();

                RepAFD afdRep = rep.Find(a => a.repID == entRep.RepId);

                

                if (afdRep!=null)
                {
                    lstRegistros = BuscarListaDeRegistrosAFDBase(coleta, lstRegistros, registroAFDDa, afdRep);
                    EnviarRegistroAfdSenior(coleta, lstRegistros, entRep);
                }
                else
                    MontarNackColeta(coleta, entRep.Desc);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_BI_MANTER_CONEXAO + e.Message);
            }
            finally
            {
                Pool.Release();
            }

        }

        /// <summary>
        /// Tells the server how many records were found (count and 0) under the request's number,
        /// before any record is notified.
        /// </summary>
        private void RetornoProcessoColeta(ColetaEventos coleta, List<RegistroAFD> lstRegistros)
        {
            ItemColetaEventos itemResposta = new ItemColetaEventos();
            R06_09InformacaoesColeta envio = new R06_09InformacaoesColeta(coleta.NumeroMensagem, coleta.Item.Dispositivo, lstRegistros.Count, 0);
            driver.MsgEnvioSenior = envio;
            driver.EnviarPacote();
        }

        /// <summary>
        /// An initial date at or before the 1970 epoch marks a request by NSR range, so the NACK
        /// quotes NSRs. Otherwise it quotes the dates formatted dd/MM/yyyy HH:mm.
        /// </summary>
        private void MontarNackColeta(ColetaEventos e, string DescricaoRep)
        {
            DateTime dt = new DateTime(1970, 1, 1);
            if (e.Item.DataInicial <= dt)
            {
                EnviarNack(0, String.Format("O dispositivo {0} ({1}) não possuí registros de marcações de ponto com o número do NSR entre {2} e {3}. Por favor, aguarde a Coleta automática.", e.Item.Dispositivo, DescricaoRep, e.Item.NsrInicial, e.Item.NsrFinal), e.NumeroMensagem);
            }
            else
            {
                EnviarNack(0, String.Format("O dispositivo {0} ({1}) não possuí registros de marcações de ponto entre as datas de {2} e {3}. Por favor, aguarde a Coleta automática.", e.Item.Dispositivo, DescricaoRep, e.Item.DataInicial.ToString("dd/MM/yyyy HH:mm"), e.Item.DataFinal.ToString("dd/MM/yyyy HH:mm")), e.NumeroMensagem);
            }


        }

        /// <summary>
        /// An empty result gets a NACK asking to wait for the automatic collection. Otherwise the
        /// count goes out first and the records are queued under balanceLock. A REP that already
        /// has a queue keeps it, and the new list is not merged in.
        /// </summary>
        private void EnviarRegistroAfdSenior(ColetaEventos coleta, List<RegistroAFD> lstRegistros, RepBase entRep)
        {
            try
            {
                if (lstRegistros.Count > 0)
                {
                    RetornoProcessoColeta(coleta, lstRegistros);


                    // Same lock as AtualizarNSR and ProcessarAcessoOffline, which remove and read
                    // these queues when an ACK arrives.
                    lock (balanceLock)
                    {
                        if (!GerenciadorMeldaLix.getInstance().registrosAFDNotificacao.ContainsKey(entRep.RepId))
                        {

                            SeniorLogs.getInstance().GravarLog("Incluido Registro no dicionario para notificação, total de " + lstRegistros.Count + " NSR incluidos", entRep.RepIdSenior);
                            // The new list becomes the queue. Its first record is stamped and sent
                            // now; the others follow one by one as each ACK arrives.
                            GerenciadorMeldaLix.getInstance().registrosAFDNotificacao.Add(entRep.RepId, lstRegistros);


                            GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[entRep.RepId][0].UltimoEnvioSenior = DateTime.Now;
                            GerenciadorMeldaLix.getInstance().NotificaAcessoOffLine(entRep.RepId);
                        }
                        else
                        {

                            SeniorLogs.getInstance().GravarLog("Existem  " + GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[entRep.RepId].Count + " registros no dicionário para notificação.", entRep.RepIdSenior);

                            // The existing head is resent only when its last send is more than 3
                            // minutes old: a send 5 minutes ago triggers a resend, one 2 minutes
                            // ago does nothing.
                            DateTime dynamicEnvio = GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[entRep.RepId][0].UltimoEnvioSenior;
                            if (Math.Abs(DateTime.Now.Subtract(dynamicEnvio).TotalMinutes) > 3)
                            {

                                SeniorLogs.getInstance().GravarLog(" Devido ao tempo, reinviado notificação para Concentradora Senior.", entRep.RepIdSenior);
                                GerenciadorMeldaLix.getInstance().registrosAFDNotificacao[entRep.RepId][0].UltimoEnvioSenior = DateTime.Now;
                                GerenciadorMeldaLix.getInstance().NotificaAcessoOffLine(entRep.RepId);

                            }
                        }
                    }




                }
                else
                {
                    EnviarNack(0, String.Format("O dispositivo {0} ainda não possuí registros de marcação. Por favor, aguarde a Coleta automática.", coleta.Item.Dispositivo), coleta.NumeroMensagem);
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_NOTIFY_ACCESS + " --  A  -- " + e.Message);
            }
        }
        /// <summary>
        /// An initial date up to the fixed 2001 limit means the request is by NSR. Otherwise the
        /// period bounds are formatted yyMMddHHmm, the same layout dtRegistro uses. The list passed
        /// in is replaced, not filled.
        /// </summary>
        private static List<RegistroAFD> BuscarListaDeRegistrosAFDBase(ColetaEventos e, List<RegistroAFD> lstRegistros, BrimeNo.GerenciadorRep.Da.RegistroAFD objDa, RepAFD afdRep)
        {
            DateTime dt = new DateTime(2001, 01, 02);
            if (e.Item.DataInicial <= dt && e.Item.DataInicial <= dt)
            {
                lstRegistros = objDa.PesquisarRegistrosDeMarcacaoEntreNSR(afdRep, e.Item.NsrInicial, e.Item.NsrFinal);
            }
            else
            {
                string inicio = e.Item.DataInicial.ToString("yyMMddHHmm");
                string fim = e.Item.DataFinal.ToString("yyMMddHHmm");
                lstRegistros = objDa.PesquisarRegistrosDeMarcacaoEntrePeriodo(afdRep, inicio, fim);
            }
            return lstRegistros;
        }
        /// <summary>
        /// Device delete, update and insert messages go straight to seniorRep on the driver thread.
        /// </summary>
        private void driver_OnExluirDispositivoM05_33(object sender, ExcluirDispositivo e)
        {
            seniorRep.TratarExcluirDispositivoM05_33(e);
        }

        private void driver_OnAtualizarDispositivoM05_33(object sender, AtualizarDispositivo e)
        {
            seniorRep.TratarAtualizarDispositivoM05_33(e);
        }

        private void driver_OnInserirDispositivoR00_04(object o, InserirDispositivo e)
        {
            seniorRep.TratarInserirDispositivoR00_04(e);
        }
        /// <summary>
        /// Runs after every ACK and NACK sent. Calls the four MultiGerenciadorBI update methods in
        /// this order: employer, employee, AFD file, REP.
        /// </summary>
        private void AtualizarGerenciador()
        {
            MultiGerenciadorBI.AtualizaEmpregador();
            MultiGerenciadorBI.AtualizaEmpregado();
            MultiGerenciadorBI.AtualizarArquivoAFD();
            MultiGerenciadorBI.AtualizaRep();
        }
        /// <summary>
        /// Runs one template process on a REP and waits for its callback. processoBio picks the
        /// process: 1, 2 and 3 allow one second per user in listaBio, while 4 and any other value
        /// allow 60 seconds. Example: 25 users with process 2 wait up to 25000 ms. An empty list
        /// with 1–3 gives a 0 ms limit, so the result becomes 1 at once. The template list is
        /// returned whatever the outcome.
        /// </summary>
        public SortableBindingList<UsuarioBio> GerenciamentoBio(int processoBio, List<UsuarioBio> listaBio, RepBase entRep)
        {
            ProcessoTemplates processo = ProcessoTemplates.SelecionarMaiorVersaoTemplates;
            int timeOut = 60000;
            switch (processoBio)
            {
                case 1: processo = ProcessoTemplates.SelecionarMenorVersaoTemplates; timeOut = listaBio.Count * 1000; break;
                case 3: processo = ProcessoTemplates.SelecionarEmpregadosSemVersao; timeOut = listaBio.Count * 1000; break;
                case 2: processo = ProcessoTemplates.SelecionarTodosEmpregados; timeOut = listaBio.Count * 1000; break;
                case 4: processo = ProcessoTemplates.SelecionarEmpregadosComVersao; break;
                default: processo = ProcessoTemplates.SelecionarMaiorVersaoTemplates; break;
            }
            GerenciadorTemplatesBio gerenciadorTemplate = null;

            ConfigSenior senior = new ConfigSenior();
            CallaRa.CallaRa callaRa = new CallaRa.CallaRa();

            senior = callaRa.PesquisarConfiguracoes();
            // A new domain RepBase built from the stored settings, with no employer and with the
            // configured CpfResponsavel. Its firmware version is read before the template manager
            // uses it.
            BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase(entRep.Ip, entRep.Porta, entRep.Numero, entRep.ChaveComunicacao,
                                      (BrimeNo.GerenciadorRep.Bi.Dominio.Empregador)null, entRep.Local, entRep.SenhaRelogio, entRep.SenhaComunic, entRep.SenhaBio, entRep.repClient, entRep.portaServidor, entRep.tempoEspera, senior.CpfResponsavel);
            rep.VersaoFWCompleto = entRep.VersaoFWCompleto;
            rep.LerVersaoFirmware();


            gerenciadorTemplate = new GerenciadorTemplatesBio(rep, 2);

            gerenciadorTemplate.OnNotificarParaUsuario += gerenciadorTemplate_OnNotificarParaUsuario;

            gerenciadorTemplate.CarregaListaSdkParaProcessar(processo, listaBio);

            // 4 means pending. It is set before IniciarProcesso, so a callback that arrives while
            // the process starts is not overwritten.
            resultadoComunicacao = 4;

            try
            {

                int elapsedTime = 0;

                gerenciadorTemplate.IniciarProcesso(processo);

                // elapsedTime counts only the 5 ms sleeps, so the real wait can be longer than
                // timeOut.
                while (resultadoComunicacao == 4 && elapsedTime < timeOut)
                {
                    Thread.Sleep(5);
                    elapsedTime = elapsedTime + 5;
                }

                if (resultadoComunicacao == 4 && elapsedTime >= timeOut)
                {
                    resultadoComunicacao = 1;
                    SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + entRep.Desc + msgErro);
                }
            }
            catch
            {
                resultadoComunicacao = 1;
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + entRep.Desc);
            }

            // The connection is closed and the list returned even after a timeout or an exception.
            gerenciadorTemplate.EncerrarConexao();
            return gerenciadorTemplate.ListaUsuariosBio;


        }

        /// <summary>
        /// Same flow as GerenciamentoBio, with the REP Plus template manager. Both write
        /// resultadoComunicacao and msgErro, so two template processes must not overlap; the
        /// callers in this class hold Pool while they run.
        /// </summary>
        public SortableBindingList<UsuarioBio> GerenciamentoBioRepPlus(int processoBio, List<UsuarioBio> listaBio, RepBase entRep)
        {
            ProcessoTemplates processo = ProcessoTemplates.SelecionarMaiorVersaoTemplates;
            int timeOut = 60000;
            switch (processoBio)
            {
                case 1: processo = ProcessoTemplates.SelecionarMenorVersaoTemplates; timeOut = listaBio.Count * 1000; break;
                case 3: processo = ProcessoTemplates.SelecionarEmpregadosSemVersao; timeOut = listaBio.Count * 1000; break;
                case 2: processo = ProcessoTemplates.SelecionarTodosEmpregados; timeOut = listaBio.Count * 1000; break;
                case 4: processo = ProcessoTemplates.SelecionarEmpregadosComVersao; break;
                default: processo = ProcessoTemplates.SelecionarMaiorVersaoTemplates; break;
            }

            ConfigSenior senior = new ConfigSenior();
            CallaRa.CallaRa callaRa = new CallaRa.CallaRa();

            senior = callaRa.PesquisarConfiguracoes();
            GerenciadorTemplatesBioRepPlus gerenciadorTemplate = null;

            BrimeNo.GerenciadorRep.Bi.Dominio.RepBase rep = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase(entRep.Ip, entRep.Porta, entRep.Numero, entRep.ChaveComunicacao,
                                      (BrimeNo.GerenciadorRep.Bi.Dominio.Empregador)null, entRep.Local, entRep.SenhaRelogio, entRep.SenhaComunic, entRep.SenhaBio, entRep.repClient, entRep.portaServidor, entRep.tempoEspera, senior.CpfResponsavel);
            rep.VersaoFWCompleto = entRep.VersaoFWCompleto;
            rep.LerVersaoFirmware();


            gerenciadorTemplate = new GerenciadorTemplatesBioRepPlus(rep, 2);

            gerenciadorTemplate.OnNotificarParaUsuario += gerenciadorTemplate_OnNotificarParaUsuario;

            gerenciadorTemplate.CarregaListaSdkParaProcessar(processo, listaBio);

            resultadoComunicacao = 4;

            try
            {
                int elapsedTime = 0;

                gerenciadorTemplate.IniciarProcesso(processo);

                while (resultadoComunicacao == 4 && elapsedTime < timeOut)
                {
                    Thread.Sleep(5);
                    elapsedTime = elapsedTime + 5;
                }

                if (resultadoComunicacao == 4 && elapsedTime >= timeOut)
                {
                    resultadoComunicacao = 1;
                    SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + entRep.Desc + msgErro);
                }
            }
            catch
            {
                resultadoComunicacao = 1;
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + entRep.Desc + msgErro);
            }

            gerenciadorTemplate.EncerrarConexao();
            return gerenciadorTemplate.ListaUsuariosBio;

        }
        /// <summary>
        /// Maps the manager's final state onto resultadoComunicacao. Both success states give 0 and
        /// the error state gives 1; any other state leaves 4, so the wait continues. An exception
        /// here sets 1 and records the REP as not responding.
        /// </summary>
        private void gerenciadorTemplate_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                msgErro = e.Msg;
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.AtribuidoSucesso)
                {
                    resultadoComunicacao = 0;
                }
                else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.AtribuidoSucessoCpfComZero)
                {
                    resultadoComunicacao = 0;
                }
                else if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.AtribuidoErro)
                {
                    resultadoComunicacao = 1;
                }

            }
            catch (Exception ex)
            {
                resultadoComunicacao = 1;
                seniorRep.GravarStatusRep(e.RepId, TipoEventoSenior.DispositivoNaoResponde);
            }
        }

        /// <summary>
        /// Pool is taken on the driver thread before the worker starts, so this handler blocks
        /// while another long command runs. BiometriaInserir releases it.
        /// </summary>
        private void driver_OnInserirBiometriaM05_36(object sender, InserirBiometria e)
        {
            try
            {
                Thread t = new Thread(BiometriaInserir);
                t.Priority = ThreadPriority.AboveNormal;
                Pool.WaitOne();
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_BIO + ex.Message);
            }
        }

        /// <summary>
        /// Only technology 4 templates are used. Each person's two templates become uppercase hex
        /// strings: bytes 0x0A, 0xFF give '0AFF'. On a REP Plus, the id, PIS and CPF come from the
        /// first employee listed for the REP's employer. The final ACK goes out before the
        /// templates are written through process 1.
        /// </summary>
        private void BiometriaInserir(object objeto)
        {
            InserirBiometria inBio = (InserirBiometria)objeto;

            try
            {


                List<UsuarioBio> LstUsuarioBio = new List<UsuarioBio>();

                RepBio rep = new RepBio();
                RepBase entRep = rep.PesquisarRepPorIDSenior(inBio.Dispositivo);

                if (entRep.Online == 2)
                {
                    foreach (var pessoa in inBio.PessoasComBio)
                    {
                        foreach (var tecBio in pessoa.ListaTecnologiaBioEmpregado)
                        {
                            if (tecBio.Tecnologia == 4)//Soh sagem
                            {
                                UsuarioBio empBio = new UsuarioBio();


                               if (SeniorTerminal.getInstance().RepPlus(rep.TipoTerminalId))
                               {
                                   BrimeNo.GerenciadorRep.Bi.Dominio.Empregado emp = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();
                                   Empregador empg = rep.Empregador.PesquisarEmpregadorDeUmREP(rep.RepId);

                                   SortableBindingList<Empregado> lstEmp = emp.PesquisarEmpregadosPorEmpregador(empg.EmpregadorId);
                                   foreach (var item in lstEmp)
                                   {
                                       empBio.IdBiometria = UInt64.Parse(item.Pis.ToString());
                                       empBio.Pis = item.Pis;
                                       empBio.Cpf = item.Cpf;
                                       break;
                                   }
                                }

                                // Expects at least two biometrics per technology entry. Fewer
                                // throws; the error is logged and no ACK is sent.
                                foreach (var item in tecBio.Biometria[0].Template)
                                {
                                    empBio.Template1 += item.ToString("X2");
                                }
                                foreach (var item in tecBio.Biometria[1].Template)
                                {
                                    empBio.Template2 += item.ToString("X2");
                                }

                                LstUsuarioBio.Add(empBio);
                            }

                        }
                    }
                    Processou(inBio.NumeroMensagem);
                    if (SeniorTerminal.getInstance().RepPlus(rep.TipoTerminalId))
                    {
                        GerenciamentoBioRepPlus(1, LstUsuarioBio, entRep);
                    }
                    else
                    {
                        GerenciamentoBio(1, LstUsuarioBio, entRep);
                    }


                }
                else
                {
                    EnviarNack(0, "Dispositivo não responde", inBio.NumeroMensagem);
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_BIO + e.Message);
            }
            finally
            {
                Pool.Release();
            }
        }
        private void driver_OnDeleteBiometriaM05_37(object sender, DeleteBiometria e)
        {
            try
            {
                Thread t = new Thread(BiometriaDelete);
                t.Priority = ThreadPriority.AboveNormal;
                Pool.WaitOne();
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_DELETAR_BIO + ex.Message);
            }


        }

        /// <summary>
        /// Builds the users to delete, leaving out id 0 and repeated IdBiometria values. Only the
        /// REP Plus branch sets an id, so for other REPs the list stays empty. The list goes to
        /// InserirTemplatesExclusao before the online check; the ACK or a NACK with code 0 follows.
        /// </summary>
        private void BiometriaDelete(object objeto)
        {
            DeleteBiometria del = (DeleteBiometria)objeto;

            try
            {


                List<UsuarioBio> lstUsuBio = new List<UsuarioBio>();

                RepBio rep = new RepBio();
                RepBase entRep = rep.PesquisarRepPorIDSenior(del.Dispositivo);

                foreach (var item in del.Pessoas)
                {
                    UsuarioBio usuBio = new UsuarioBio();
                    if (SeniorTerminal.getInstance().RepPlus(rep.TipoTerminalId))
                    {
                        BrimeNo.GerenciadorRep.Bi.Dominio.Empregado emp = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();
                        rep.Empregador = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregador();
                        Empregador empReop = rep.Empregador.PesquisarEmpregadorDeUmREP(rep.RepId);

                        SortableBindingList<Empregado> lstEmp = emp.PesquisarEmpregadosPorEmpregador(empReop.EmpregadorId);
                        foreach (var item2 in lstEmp)
                        {
                            usuBio.IdBiometria = UInt64.Parse(item2.Pis.ToString());
                            usuBio.Pis = item2.Pis;
                            usuBio.EmpregadoId = item2.EmpregadoId;
                            break;
                        }
                    }

                    // Each person adds a user only if its id is new and not 0.
                    if (lstUsuBio.Find(a => a.IdBiometria == usuBio.IdBiometria) == null && usuBio.IdBiometria != 0)
                        lstUsuBio.Add(usuBio);
                }




                manutencaoTemplate.InserirTemplatesExclusao(entRep, lstUsuBio);

                if (entRep.Online == 2)
                {
                    Processou(del.NumeroMensagem);

                }
                else
                {
                    EnviarNack(0, "Dispositivo não responde", del.NumeroMensagem);
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_DELETAR_BIO + e.Message);
            }
            finally
            {
                Pool.Release();
            }
        }

        /// <summary>
        /// Same pattern as the insert handler: Pool is taken here and released by BiometriaColeta.
        /// </summary>
        private void driver_OnColetaBioM06_17(object sender, ColetaBio e)
        {
            try
            {
                Thread t = new Thread(BiometriaColeta);
                t.Priority = ThreadPriority.AboveNormal;
                Pool.WaitOne();
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_CELETA_BIO + ex.Message);
            }
        }
        /// <summary>
        /// Collects the templates stored on an online REP and sends them to the server. On a REP
        /// Plus, process 4 with an empty list gives the users, each user's PIS becomes its
        /// biometric id, and process 2 fetches their templates. Other REPs use the same two steps
        /// through GerenciamentoBio and then EnviarTemplate. Both paths store the templates locally
        /// and end with the ACK.
        /// </summary>
        private void BiometriaColeta(object objeto)
        {
            ColetaBio coleta = (ColetaBio)objeto;

            try
            {


                List<UsuarioBio> lstUsuBio = new List<UsuarioBio>();

                RepBio rep = new RepBio();
                RepBase entRep = rep.PesquisarRepPorIDSenior(coleta.Dispositivo);

                if (entRep.Online == 2)
                {
                    Recebeu(coleta.NumeroMensagem);

                    BrimeNo.GerenciadorRep.Bi.Dominio.Empregador empregador = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregador();

                    if (SeniorTerminal.getInstance().RepPlus(rep.TipoTerminalId))
                    {
                        BrimeNo.GerenciadorRep.Bi.Dominio.Empregado empregado = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();

                        Empregador empg = empregador.PesquisarEmpregadorDeUmREP(rep.RepId);

                        SortableBindingList<Empregado> listEmpregado = empregado.PesquisarEmpregadosPorEmpregador(empg.EmpregadorId);




                        List<UsuarioBio> usuarioNitgen = new List<UsuarioBio>();

                        SortableBindingList<UsuarioBio> lstGertemNitgen = GerenciamentoBioRepPlus(4, usuarioNitgen, entRep);

                        foreach (UsuarioBio usuario in lstGertemNitgen)
                        {
                            UsuarioBio usuarioSagem = new UsuarioBio();
                            usuarioSagem.Pis = usuario.Pis;
                            // UInt64.Parse throws on a PIS containing dots or dashes, which ends
                            // the whole collection in the catch without an ACK.
                            usuarioSagem.IdBiometria = UInt64.Parse(usuario.Pis);
                            usuarioNitgen.Add(usuarioSagem);
                        }

                        SortableBindingList<UsuarioBio> lstGertemSagem = GerenciamentoBioRepPlus(2, usuarioNitgen, entRep);

                        foreach (UsuarioBio usuario in lstGertemSagem)
                        {
                            CadastroBioPis cadastroBioPis = new CadastroBioPis();
                            cadastroBioPis.Pis = usuario.Pis;

                            // For Sagem, trailing '00' pairs are stripped before the hex text is
                            // turned into bytes.
                            if (entRep.TecnologiaBiometrica == (int)EnumTecnologiaBiometrica.Sagem)
                            {
                                usuario.Template1 = RetiraZeroBioSagem(usuario.Template1);
                                usuario.Template2 = RetiraZeroBioSagem(usuario.Template2);
                            }

                            Biometria bio1 = new Biometria();
                            bio1.Template = usuario.ConverterTemplateStringParaByteArray(usuario.Template1);
                            cadastroBioPis.Biometria.Add(bio1);

                            Biometria bio2 = new Biometria();
                            bio2.Template = usuario.ConverterTemplateStringParaByteArray(usuario.Template2);
                            cadastroBioPis.Biometria.Add(bio2);
                            cadastroBioPis.TecnologiaBio = Convert.ToByte(entRep.TecnologiaBiometrica);

                            // Every message in this loop reuses the request's message number
                            // instead of taking a new one.
                            M05_24InserirAtualizarBioPIS bioPis = new M05_24InserirAtualizarBioPIS(coleta.NumeroMensagem, cadastroBioPis);

                            driver.MsgEnvioSenior = bioPis;
                            driver.EnviarPacote();

                            SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_NOTIFICAR_BIO_REP_PLUS, rep.RepIdSenior);
                        }

                        InserirTemplates(lstGertemSagem, entRep);

                    }
                    else
                    {
                        BrimeNo.GerenciadorRep.Bi.Dominio.Empregado empregado = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();

                        Empregador empg = empregador.PesquisarEmpregadorDeUmREP(rep.RepId);

                        SortableBindingList<Empregado> listEmpregado = empregado.PesquisarEmpregadosPorEmpregador(empg.EmpregadorId);

                        List<UsuarioBio> lstUsuarios = new List<UsuarioBio>();

                        SortableBindingList<UsuarioBio> lstGertem = GerenciamentoBio(4, lstUsuarios, entRep);

                        foreach (UsuarioBio bio in lstGertem)
                        {
                            UsuarioBio usuario = new UsuarioBio();
                            usuario.IdBiometria = bio.IdBiometria;
                            lstUsuarios.Add(usuario);
                        }


                        SortableBindingList<UsuarioBio> result = GerenciamentoBio(2, lstUsuarios, entRep);

                        EnviarTemplate(entRep, result);
                        InserirTemplates(result, entRep);
                    }

                    Processou(coleta.NumeroMensagem);



                }
                else
                {
                    EnviarNack(0, "Dispositivo não responde", coleta.NumeroMensagem);
                }
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_CELETA_BIO + e.Message);
            }
            finally
            {
                Pool.Release();
            }


        }

        /// <summary>
        /// Sends one M05_24 message per user with a non-empty PIS, each with a new message number
        /// taken under PoolNotificacao. Returns the users whose message went out.
        /// </summary>
        public SortableBindingList<UsuarioBio> EnviarTemplate(RepBase entRep, SortableBindingList<UsuarioBio> listaRecebida)
        {
            SortableBindingList<UsuarioBio> enviados = new SortableBindingList<UsuarioBio>();
            try
            {
                PoolNotificacao.WaitOne();

                BrimeNo.GerenciadorRep.Bi.Dominio.Empregado emp = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregado();
                SortableBindingList<Empregado> funcionarios = emp.PesquisarEmpregadosPorEmpregador(entRep.EmpregadorId);

                foreach (UsuarioBio usuario in listaRecebida)
                {
                    // Incremented for every user, including users skipped for an empty PIS, so
                    // some numbers are used up without a message.
                    numeroMensagem++;
                    CadastroBioPis cadastro = new CadastroBioPis();


                    if ((usuario.Pis != null) && !(usuario.Pis.Trim().Equals("")))
                    {
                        Empregado reg = new Empregado();
                        string pis = usuario.Pis.ToString().PadLeft(12, '0');
                        // An employee whose Cartao, CartaoBarras or CartaoProx equals IdBiometria
                        // supplies the stored PIS. Without a match, the received PIS padded to 12
                        // digits is used.
                        foreach (Empregado bio in funcionarios)
                        {
                            if (bio.Cartao == usuario.IdBiometria || bio.CartaoBarras == usuario.IdBiometria || bio.CartaoProx == usuario.IdBiometria)
                            {
                                pis = bio.Pis;
                                break;
                            }
                        }
                        cadastro.Pis = pis.Replace(".", "").Replace("-", "");

                        if (entRep.TecnologiaBiometrica == (int)EnumTecnologiaBiometrica.Sagem)
                        {
                            usuario.Template1 = RetiraZeroBioSagem(usuario.Template1);
                            usuario.Template2 = RetiraZeroBioSagem(usuario.Template2);
                        }

                        Biometria bio1 = new Biometria();
                        bio1.Template = usuario.ConverterTemplateStringParaByteArray(usuario.Template1);
                        cadastro.Biometria.Add(bio1);

                        Biometria bio2 = new Biometria();
                        bio2.Template = usuario.ConverterTemplateStringParaByteArray(usuario.Template2);
                        cadastro.Biometria.Add(bio2);
                        cadastro.TecnologiaBio = Convert.ToByte(entRep.TecnologiaBiometrica);

                        M05_24InserirAtualizarBioPIS envio = new M05_24InserirAtualizarBioPIS(numeroMensagem, cadastro);
                        driver.MsgEnvioSenior = envio;
                        if (driver.EnviarPacote())
                            enviados.Add(usuario);

                        SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_NOTIFICAR_BIO, entRep.RepIdSenior);
                    }
                }


            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + e.Message);
            }
            finally
            {
                PoolNotificacao.Release();
            }
            return enviados;
        }

        /// <summary>
        /// Sends the HR server (M05_24) the templates a REP read for the employee with this PIS;
        /// true when the message went out.
        /// </summary>
        public bool EnviarTemplateRecebido(RepBase entRep, string pis, string template1, string template2)
        {
            try
            {
                UsuarioBio usuario = new UsuarioBio();
                usuario.Pis = pis;
                // The biometric id is the PIS, as on a REP Plus, so no card number replaces it.
                usuario.IdBiometria = Convert.ToUInt64(pis.Replace(".", "").Replace("-", ""));
                usuario.Template1 = template1;
                usuario.Template2 = template2;
                return EnviarTemplate(entRep, new SortableBindingList<UsuarioBio>() { usuario }).Count > 0;
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ENVIAR_BIO + e.Message);
                return false;
            }
        }

        /// <summary>
        /// An employee list of the REP is over (or was left behind): its ProcessandoLista is
        /// cleared and the REP is synchronised again.
        /// </summary>
        public void ListaProcessada(int repId)
        {
            try
            {
                new BrimeNo.GerenciadorRep.Da.RepBase().MarcarProcessandoListaSenior(repId, false);
                eventoSenior.RaiseEnviarSincronizacaoEquipamento(repId);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", "ListaProcessada: " + e.Message);
            }
        }
        /// <summary>
        /// Removes trailing '00' pairs: 'AB120000' becomes 'AB12'. A template made only of zero
        /// pairs shrinks to an empty string, where Substring throws, so the original is returned:
        /// '0000' stays '0000'. Null also comes back unchanged.
        /// </summary>
        private String RetiraZeroBioSagem(String template)
        {
            try
            {
                String templateModificado = template;
                for (int i = template.Length; i > 0; i--)
                {
                    String zeros = templateModificado.Substring(templateModificado.Length - 2);
                    if (zeros == "00")
                    {
                        templateModificado = templateModificado.Substring(0, templateModificado.Length - 2);
                    }
                    else return templateModificado;
                }
                return template;
            }
            catch
            {
                return template;
            }
        }
        /// <summary>
        /// Pool is taken on the driver thread; EmpresaDelete releases it.
        /// </summary>
        private void driver_OnDeleteEmpresaM05_35(object sender, DeleteEmpresa e)
        {
            try
            {
                Thread t = new Thread(EmpresaDelete);
                t.Priority = ThreadPriority.AboveNormal;
                Pool.WaitOne();
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_EMPRESA + ex.Message);
            }
        }
        /// <summary>
        /// Deletes every local employer that matches the company: same non-empty CNPJ and same CEI,
        /// or same non-empty CPF and same CEI (&amp;&amp; binds before ||). The documents are
        /// formatted first so they compare equal to the stored ones. Pool is already held when this
        /// starts.
        /// </summary>
        private void EmpresaDelete(object objeto)
        {
            DeleteEmpresa delEmp = (DeleteEmpresa)objeto;

            try
            {


                Recebeu(delEmp.NumeroMensagem);
                FormatarDocumentos(delEmp.Empresa);

                BrimeNo.GerenciadorRep.Bi.Dominio.Empregador empregador = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregador();
                SortableBindingList<Empregador> listEmpregador = empregador.PesquisarEmpregadores();

                foreach (Empregador item in listEmpregador)
                {
                    if (item.Cnpj.Equals(delEmp.Empresa.Cnpj) && !item.Cnpj.Equals("") && item.Cei.Equals(delEmp.Empresa.Cei) ||
                        (item.Cpf.Equals(delEmp.Empresa.Cpf) && !item.Cpf.Equals("") && item.Cei.Equals(delEmp.Empresa.Cei)))
                    {
                        seniorRep.ExcluirEmpregador(item);
                    }
                }



                Processou(delEmp.NumeroMensagem);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_EMPRESA + e.Message);
            }
            finally
            {
                Pool.Release();
            }
        }

        /// <summary>
        /// The company's CNPJ or CPF (digits) in the form the device list stores an employer's:
        /// 00.000.000/0000-00 and 000.000.000-00, so a company is found by either message.
        /// </summary>
        private static void FormatarDocumentos(Empresa empresa)
        {
            // Digits only: '1' becomes 00.000.000/0000-01. Non-digit text throws FormatException,
            // which the calling handler logs without sending an ACK.
            if (!empresa.Cnpj.Equals(""))
                empresa.Cnpj = Convert.ToUInt64(empresa.Cnpj).ToString(@"00\.000\.000\/0000\-00");
            if (!empresa.Cpf.Equals(""))
                empresa.Cpf = Convert.ToUInt64(empresa.Cpf).ToString(@"000\.000\.000\-00");
        }

        /// <summary>
        /// Logs the unknown command's bytes as hex and answers R00_06 under the same number.
        /// </summary>
        private void driver_OnComandoDesconhecidoR00_06(object sender, ComandoDesconhecido e)
        {
            SeniorLogs.getInstance().GravarLog("comunic", "Comando desconhecido " + BitConverter.ToString(e.Comando));

            Tallania.DriverCliente.Envio.R00_06Desconhecido r = new Tallania.DriverCliente.Envio.R00_06Desconhecido(e.NumeroMensagem);

            driver.MsgEnvioSenior = r;
            driver.EnviarPacote();
        }
        /// <summary>
        /// Employee messages are handled by seniorEmpregado on the driver thread.
        /// </summary>
        private void driver_OnAtualizaListaCartoesEmpregadoM05_32(object sender, AtualizaListaCartoesEmpregado e)
        {
            seniorEmpregado.TratarListaAtualizacaoM05_32(e);
        }

        private void driver_OnAtualizaEmpregadoM05_31(object sender, AtualizaEmpregado e)
        {
            seniorEmpregado.TratarAtualizacaoM05_31(e);
        }

        /// <summary>
        /// Starts the worker without taking Pool; InserirEmpresa takes it itself.
        /// </summary>
        private void driver_OnInsereEmpresaM05_35(object sender, InsereEmpresa e)
        {
            try
            {
                Thread t = new Thread(InserirEmpresa);
                t.Priority = ThreadPriority.AboveNormal;
                t.Start(e);
            }
            catch (Exception ex)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_EMPRESA + ex.Message);
            }

        }

        /// <summary>
        /// The receipt is sent and the documents formatted before Pool is taken, so the server gets
        /// the receipt even while another long command runs. The first matching employer has its
        /// CEI padded to 12 ('123' becomes '000000000123') and is updated. Without a match a new
        /// employer is inserted, with isCnpj set when a CNPJ came. A result above 1 is logged as
        /// success; the ACK is sent either way.
        /// </summary>
        private void InserirEmpresa(object objeto)
        {
            InsereEmpresa insEmp = (InsereEmpresa)objeto;

            try
            {


                Recebeu(insEmp.NumeroMensagem);
                FormatarDocumentos(insEmp.Empresa);
                Pool.WaitOne();

                bool atualizado = false;
                BrimeNo.GerenciadorRep.Bi.Dominio.Empregador empregador = new BrimeNo.GerenciadorRep.Bi.Dominio.Empregador();
                SortableBindingList<Empregador> listEmpregador = empregador.PesquisarEmpregadores();

                foreach (Empregador item in listEmpregador)
                {
                    if (item.Cnpj.Equals(insEmp.Empresa.Cnpj) && !item.Cnpj.Equals("") && item.Cei.Equals(insEmp.Empresa.Cei) ||
                        (item.Cpf.Equals(insEmp.Empresa.Cpf) && !item.Cpf.Equals("") && item.Cei.Equals(insEmp.Empresa.Cei)))
                    {
                        atualizado = true;
                        item.Cei = item.Cei.PadLeft(12, '0');
                        int result = empregador.AtualizarEmpregador(item);
                        if (result > 1)
                        {
                            SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_ATUALIZAR_EMPREGADOR + item.EmpregadorDesc);
                        }
                        else
                        {
                            SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_ATUALIZAR_EMPREGADOR + item.EmpregadorDesc);
                        }
                        break;
                    }
                }


                if (!atualizado)
                {
                    Empregador inEmpregador = new Empregador();
                    inEmpregador.Cei = insEmp.Empresa.Cei.PadLeft(12, '0');
                    inEmpregador.Cnpj = insEmp.Empresa.Cnpj;
                    inEmpregador.Cpf = insEmp.Empresa.Cpf;
                    inEmpregador.EmpregadorDesc = insEmp.Empresa.RazaoSocial;
                    inEmpregador.RazaoSocial = insEmp.Empresa.RazaoSocial;
                    inEmpregador.isCnpj = insEmp.Empresa.Cnpj.Equals("") ? false : true;
                    int result = empregador.InserirEmpregadorSenior(inEmpregador);

                    if (result > 1)
                    {
                        SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_INSERIR_EMPREGADOR + inEmpregador.EmpregadorDesc);
                    }
                    else
                    {
                        SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_INSERIR_EMPREGADOR + inEmpregador.EmpregadorDesc);
                    }
                }

                Processou(insEmp.NumeroMensagem);
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_EXCLUIR_EMPRESA + e.Message);
            }
            finally
            {
                Pool.Release();
            }


        }

        /// <summary>
        /// Sends the device-list request with the current number, then increments the counter. It
        /// does not take PoolNotificacao.
        /// </summary>
        public void SolicitarDispositivos()
        {
            try
            {
                driver.MsgEnvioSenior = new Tallania.DriverCliente.Envio.M01_02SolicitaDispositivos(numeroMensagem++);
                driver.EnviarPacote();

                SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SND_REQUEST_DEVICE_DATA + numeroMensagem.ToString());
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_SOLICITAR_DISPOSITIVOS + e.Message);
            }
        }
        /// <summary>
        /// Removes, in place, every user whose EmpregadoId already has a template stored for the
        /// REP's employer.
        /// </summary>
        private void RemoverTemplatesCadastrados(RepBase entRep, List<UsuarioBio> listaUsuarioBio)
        {
            EnvioREP envioRep = new EnvioREP();
            SortableBindingList<int> templates = envioRep.PesquisarTemplatesCadastrados(entRep.EmpregadorId);

            listaUsuarioBio.RemoveAll(a => templates.Contains(a.EmpregadoId));
        }
        /// <summary>
        /// Replaces the employer's stored templates for these users: the list is deleted first,
        /// then inserted.
        /// </summary>
        private void InserirTemplates(SortableBindingList<UsuarioBio> usuarios, RepBase rep)
        {
            TemplateBio template = new TemplateBio();
            List<TemplatesBio> listaTemplate = new List<TemplatesBio>();


            foreach (UsuarioBio usuario in usuarios)
            {
                TemplatesBio temp = new TemplatesBio();
                temp.EmpregadorID = rep.EmpregadorId;
                temp.IdBiometrico = (long)usuario.IdBiometria;
                temp.TipoTemplate = 2;
                temp.Template1 = usuario.Template1;
                // An empty Template2 is stored as a copy of Template1.
                temp.Template2 = usuario.Template2 == "" ? usuario.Template1 : usuario.Template2;
                temp.NivelSeguranca = usuario.NivelSeguranca;
                temp.Senha = "TEMPLATE_PASSWORD_PLACEHOLDER";

                listaTemplate.Add(temp);
            }
            template.ExcluirTemplates(listaTemplate);
            template.InserirTemplatesBioNitgenSenior(listaTemplate);

        }
        #region Enviar respostas
        /// <summary>
        /// Sends a NACK with the caller's return code; the handlers here pass 0, while NaoProcessou
        /// uses 51. Exceptions from the driver reach the caller.
        /// </summary>
        public void EnviarNack(Byte retorno, String descricao, byte numero)
        {
            Tallania.DriverCliente.Envio.M00_01Nack nack = new Tallania.DriverCliente.Envio.M00_01Nack(retorno, numero, descricao);

            driver.MsgEnvioSenior = nack;
            driver.EnviarPacote();
        }
        /// <summary>
        /// Takes a new number under PoolNotificacao and records a type 3 entry for it, unless a
        /// pending entry already uses that number, so DataHoraResposta can tell which REP asked.
        /// Then it sends M04_04. The log goes to the REP's own log only when the REP has a remote
        /// id.
        /// </summary>
        public void SolicitarDataHora(int repId)
        {
            try
            {
                PoolNotificacao.WaitOne();

                RepBio repDao = new RepBio();
                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase RepBase = repDao.PesquisarRepPorID(repId);

                Notificacao TagSemRetorno = new Notificacao();
                TagSemRetorno.TIPO_NOTIFICACAO = 3;
                TagSemRetorno.repId = repId;

                numeroMensagem = (byte)(numeroMensagem + 1);

                Notificacao notificacao = dicNotificacao.Find(a => a.numeroMessagem == numeroMensagem);
                if (notificacao == null)
                {
                    TagSemRetorno.numeroMessagem = numeroMensagem;
                    dicNotificacao.Add(TagSemRetorno);
                }


                Driver.MsgEnvioSenior = new Tallania.DriverCliente.Envio.M04_04SolicitaDataHora(numeroMensagem);
                Driver.EnviarPacote();
                if (RepBase.RepIdSenior > 0)
                    SeniorLogs.getInstance().GravarLog(ResourceSenior.COMUNIC_SOLICITAR_DATA_HORA + numeroMensagem.ToString(), RepBase.RepIdSenior);
                else
                    SeniorLogs.getInstance().GravarLog("comunic", ResourceSenior.COMUNIC_SOLICITAR_DATA_HORA + numeroMensagem.ToString());
            }
            catch (Exception e)
            {
                SeniorLogs.getInstance().GravarLog("exception", ResourceSenior.EXCEPTION_COMUNIC_SOLICITAR_DATA_HORA + e.Message);
            }
            finally
            {
                PoolNotificacao.Release();
            }
        }
        #endregion
        #region Teste Conexão
        /// <summary>
        /// Tests a configuration on a worker thread and waits up to 20 seconds, calling DoEvents so
        /// the Windows Forms UI keeps handling messages. 4 means still running, 0 success and 1
        /// failure. On timeout it returns false while the worker may still be connecting.
        /// </summary>
        public bool TesteConexaoSenior(ConfigSenior ConfTeste)
        {
            try
            {
                ResultadoTeste = 4;
                int elapsedTime = 0;
                Thread t = new Thread(TestarConSenior);
                t.Priority = ThreadPriority.AboveNormal;
                t.Start(ConfTeste);
                while (ResultadoTeste == 4 && elapsedTime < 20000)
                {
                    Thread.Sleep(5);
                    elapsedTime = elapsedTime + 5;
                    System.Windows.Forms.Application.DoEvents();
                }
                return (ResultadoTeste == 0);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Uses the same driver object as the live connection: it connects with the test settings
        /// and disconnects at once on success.
        /// </summary>
        private void TestarConSenior(object objeto)
        {
            try
            {


                ConfigSenior conf = (ConfigSenior)objeto;

                if (driver.Conectar(conf.IP, Convert.ToInt32(conf.Port), Convert.ToInt16(conf.DriverId), getCertificado(conf.CaminhoCer)))
                {
                    ResultadoTeste = 0;
                    Driver.Desconectar();
                }
                else
                    ResultadoTeste = 1;
            }
            catch
            {
                ResultadoTeste = 1;
            }

        }
        #endregion
        /// <summary>
        /// Logs and ends the process with exit code 1, whatever the argument.
        /// </summary>
        public void Reiniciar(bool validaSocket)
        {
            SeniorLogs.getInstance().GravarLog("exception", "DRIVER REINICIADO POR FALHA DE COMUNICAÇÃO.");

            System.Environment.Exit(1);

        }
        /// <summary>
        /// Calls Close(1) on driver.ClienteSenior.Client and clears Conectado only if that
        /// succeeds. A failure is printed to the console.
        /// </summary>
        private void fecharClientDriver()
        {
            try
            {
                driver.ClienteSenior.Client.Close(1);
                this.Conectado = false;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + "Driver estava parado");
            }
        }
        #endregion


        /// <summary>
        /// Template process result shared by GerenciamentoBio, GerenciamentoBioRepPlus and their
        /// callback: 4 pending, 0 success, 1 error or timeout.
        /// </summary>
        private int resultadoComunicacao;
        /// <summary>
        /// Connection-test result with the same 4/0/1 meaning; TestarConSenior's worker writes it
        /// and TesteConexaoSenior polls it.
        /// </summary>
        private int ResultadoTeste;
        /// <summary>
        /// False until the first authentication. It decides between asking for devices and raising
        /// the remote-off event.
        /// </summary>
        private bool comunicouComSenior = false;
        public bool RecebeuEquipamentos = false;
        /// <summary>
        /// Backing field of Conectado. The disconnect handlers write it directly on this instance.
        /// </summary>
        private bool conectado;
        /// <summary>
        /// Instance created and returned by getInstance.
        /// </summary>
        private static GerenciadorMeldaLix senior;


    }
}
