/*
 * Runs the main window of a multi-station manager for reps (devices reached by IP and port), their
 * employers and their employees, and coordinates it with a Windows service. On load it stops that
 * service if it is running and records in _iniciarServico that the service should be offered a
 * restart. When the user confirms closing, it can back up the database, removes this machine's
 * communication and multi-manager records, and restarts the service. A status round in
 * EnviarSolicitarStatusParaRep starts one manager object per rep on its own thread and keeps each
 * in a dictionary keyed by rep id. Each manager reports back through
 * gerenciadorSolicitaRelogio_OnNotificarParaUsuario, which writes the online state to the
 * database, then closes the manager and removes it. timerMultiGerenciador_Elapsed polls a shared
 * MultiGerenciador flag set and refreshes the employee, employer or rep views that it marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Threading;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.Framework.Core;
using BrimeNo.Framework.Controles.FlatTabControl;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using System.ServiceProcess;
using BrimeNo.IxvaTix;
using System.Timers;
using ColetaAutomatica = BrimeNo.GerenciadorRep.Bi.Entidade.ColetaAutomatica;
using Empregado = BrimeNo.GerenciadorRep.Bi.Entidade.Empregado;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    using ArquivoBilhete = BrimeNo.GerenciadorRep.Bi.Entidade.ArquivoBilhete;
    using HorarioGerarArquivoAFD = BrimeNo.GerenciadorRep.Bi.Entidade.HorarioGerarArquivoAFD;

    public partial class frmMainMulti : Form
    {
        /// <summary>
        /// The load handler sets this to true when it stops the running service. The closing
        /// handler restarts the service only while this is still true, and clears it on a machine
        /// that is not the collection server. Because it is static, every instance of the form
        /// shares this value.
        /// </summary>
        public static bool _iniciarServico = false;
        /// <summary>
        /// Starts false. No shown code changes it.
        /// </summary>
        private bool _verificarStatusPapelAutomatico = false;
        private int _empregadorId = 0;
        private Icon _icoExcluir;
        private Image _icoAlterar;
        private Image _imgImpressoraNivel1;
        private Image _imgImpressoraNivel2;
        private Image _imgImpressoraNivel3;
        private Image _imgImpressoraNivel4;
        private Image _imgImpressoraSemPapel;
        private Image _imgImpressoraPapelEnroscado;
        private Image _imgImpressoraAberta;
        private Image _imgImpressoraOcupado;
        private Image _imgImpressoraSemComunicacao;
        private Image _imgImpressoraNaoInstalada;
        /// <summary>
        /// Only the two constructors that take an operator flag set this. The parameterless
        /// constructor leaves it false.
        /// </summary>
        public bool _temOperador = false;
        private string _cpfOperador;
        /// <summary>
        /// Starts as a zero TimeSpan. AguardaTemplate, below, starts as default(DateTime), which is
        /// DateTime.MinValue.
        /// </summary>
        private TimeSpan ultimoEnvioTemplateProgramado = new TimeSpan();
        private DateTime AguardaTemplate = new DateTime();
        private ColetaAutomatica _coletaAutomatica = new ColetaAutomatica();
        private SortableBindingList<StatusAtualizacao> _listaStatusAtualizacao;
        private Mensagem _mensagem;
        /// <summary>
        /// timerMultiGerenciador_Elapsed checks this gate. While it is false, that handler does
        /// nothing and also does not call Start again.
        /// </summary>
        private bool _timersHabilitados = true;
        private PictureBox[] _pic;
        private int _indexDicas = 0;
        private List<Dica> _lstDicas;
        private Empregado _empregadoEnt;
        private SortableBindingList<Empregado> listaEmpregado;
        private BrimeNo.GerenciadorRep.Bi.Entidade.RepBase _repEnt;
        private SortableBindingList<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> _listaRep;
        private ArquivoBilhete _arquivoEnt;
        private SortableBindingList<ArquivoBilhete> _listaArquivo;
        private int _qtdEmpregadosGrid;
        /// <summary>
        /// The two watchdog stamps and the last SN send and rep-update checks start at construction
        /// time. The last paper-status check and the last collection start at DateTime.MinValue
        /// instead.
        /// </summary>
        private DateTime _dtWatchDogColeta = DateTime.Now;
        private DateTime _dtWatchDogImpressoras = DateTime.Now;
        private DateTime dtUltimaVerifStatusPapel = DateTime.MinValue;
        private DateTime _dtUltimaColeta = DateTime.MinValue;
        private DateTime _dtUltimoEnvioSN = DateTime.Now;
        private DateTime _dtUltimaVerifiAtualizaRep = DateTime.Now;
        /// <summary>
        /// System.Timers.Timer intervals are in milliseconds, so 70000 is 70 seconds.
        /// </summary>
        private System.Timers.Timer timerSenior = new System.Timers.Timer(70000);
        private System.Timers.Timer timerSeniorNotificarRepOnline = new System.Timers.Timer(15000);//15 segundos 
        private System.Timers.Timer timerGerarAFDHorario = new System.Timers.Timer(10000);//10 segundos de intervalo
        private System.Timers.Timer timerStatusImpressorasTravada = new System.Timers.Timer(300000);//5 minutos de intervalo
        private System.Timers.Timer timerWatchDog = new System.Timers.Timer(10000);//10 segundos de intervalo
        private HorarioGerarArquivoAFD _horarioGerarArquivo;
        /// <summary>
        /// Fires every 5000 ms (5 seconds). Its Elapsed handler calls Start again itself once it
        /// has processed the pending update flags.
        /// </summary>
        private System.Timers.Timer timerMultiGerenciador = new System.Timers.Timer(5000);
        private Dictionary<int, int> dicIndexGrupo = new Dictionary<int, int>();
        /// <summary>
        /// Printer status results are kept in separate complete and filtered lists, one pair for
        /// ordinary reps and one for REP Plus reps.
        /// </summary>
        private List<ResultadoStatusImpressora> _lstImpressorasCompleta = new List<ResultadoStatusImpressora>();
        private List<ResultadoStatusImpressora> _lstImpressorasCompletaRepPlus = new List<ResultadoStatusImpressora>();
        private List<ResultadoStatusImpressora> _lstImpressorasFiltrada = new List<ResultadoStatusImpressora>();
        private List<ResultadoStatusImpressora> _lstImpressorasFiltradaRepPlus = new List<ResultadoStatusImpressora>();

        public int QtdEmpregadosGrid
        {
            get { return _qtdEmpregadosGrid; }
            set { _qtdEmpregadosGrid = value; }
        }

        #region Design

        private System.ComponentModel.IContainer components;
        private MenuStrip mnuPrincipal;
        private ToolStripMenuItem mnCadastro;
        private ToolStripMenuItem subMnEmpregador;
        private ToolStripMenuItem subMnOperadores;
        private ToolStripMenuItem subMnAlterarSenha;
        private ToolStripMenuItem mnFerramentas;
        private ToolStripMenuItem mnConfiguracoes;
        private ToolStripMenuItem subMnHorarioDeVerao;
        private ToolStripMenuItem subMnLayout;
        private ToolStripMenuItem subMnBranco;
        private ToolStripMenuItem subMnPreto;
        private ToolStripMenuItem subMnAzul;
        private ToolStripMenuItem mnAjuda;
        private ToolStripMenuItem mnSair;
        private Panel panelMain;
        private Label lblMainEmpregador;
        private ComboBox cboMainEmpregador;
        private ImageList imgGeral;
        private NotifyIcon notificacaoPapel;
        private NotifyIcon notificacaoGerenciadorREP;
        private ToolStripMenuItem seniorToolStripMenuItem;
        private ToolStripMenuItem configurarSqlServerToolStripMenuItem;
        private ToolStripMenuItem configuraçõesDeRedeAvançadasRepToolStripMenuItem;
        private ToolStripMenuItem geraisToolStripMenuItem;
        private ImageList imgStatusPapel;
        private NotifyIcon notificacaoSenior;
        private ToolStripMenuItem configurarEnvioDeTemplatesToolStripMenuItem;
        //TAB Geral
        private FlatTabControl tabConfiguracao;
        private TabPage tabGeral;
        private GroupBox grbInformacoes;
        private Label txtInformativo02;
        private LinkLabel linkBrimeNo;
        private Label lblTitulo02;
        private TextBox linha02;
        private PictureBox picLogo;
        private GroupBox grpIdentificacao;
        private GroupBox grbEmpregador;
        private Label lblEmpregador;
        private Label lblEmpregadorDesc;
        private Label lblTxtRazaoSocial;
        private Label lblTxtCnpj;
        private Label lblTxtCei;
        private Label lblCei;
        private Label lblCnpj;
        private Label lblRazaoSocial;
        private Label lblUtilizeAtalhos;
        private Label lblTitulo01;
        private TextBox linha01;
        private PictureBox picEnviarConfiguracoes;
        private Label lblEnviarConfiguracoes;
        private Label lblInfUltColeta;
        private Label lblInfIp;
        private Label lblInfTerminal;
        private Label lblInfLocal;
        //TAB Controle de Acesso
        private TabPage tabControleAcesso;
        private FlatTabControl tabListaAcesso;
        private TabPage tblListagem;
        private GroupBox grbListaAcesso;
        private Label lblTotUsuarios;
        private Button btnPesquisarEmpregado;
        private DataGridView dgvListaAcesso;
        private TextBox linhaControleAcesso;
        private Label lblAtualizandoUsuarios;
        private Label lblAviso;
        private Label lblEnviarConfiguracoesBis;
        private PictureBox picAviso;
        private Label lblTituloControleAcesso;
        private DataGridViewTextBoxColumn colIdListaAcesso;
        private DataGridViewTextBoxColumn colNomeListaAcesso;
        private DataGridViewTextBoxColumn colCartaoListaAcesso;
        private DataGridViewTextBoxColumn colCartaoBarrasListaAcesso;
        private DataGridViewTextBoxColumn colCartaoProxListaAcesso;
        private DataGridViewTextBoxColumn colNomeExibicaoListaAcesso;
        private DataGridViewTextBoxColumn colPisListaAcesso;
        private DataGridViewTextBoxColumn CPF;
        //TAB Rep
        private TabPage tabRep;
        private Label lblEnviarConfiguracoesBis1;
        private Label lblAviso1;
        private PictureBox picAviso1;
        private GroupBox grbRep;
        private DataGridView dgvRep;
        private TextBox linhaRep;
        private Label lblTituloRep;
        private DataGridViewTextBoxColumn colIdRep;
        private DataGridViewTextBoxColumn colDescricao;
        private DataGridViewTextBoxColumn colEnderecoIp;
        private DataGridViewTextBoxColumn colModelo;
        private DataGridViewTextBoxColumn serial;
        private DataGridViewTextBoxColumn colRepConfigLeitorCPF;
        private DataGridViewTextBoxColumn colTipoConexao;
        private DataGridViewImageColumn Alterar;
        private DataGridViewTextBoxColumn colHost;
        //TAB Biometria
        private TabPage tabBiometria;
        private GroupBox grbBackupDigitais;
        private Button btnBackupDigitais;
        private Label lblAviso4;
        private Label lblEnviarConfiguracoesBis4;
        private PictureBox picAviso4;
        private TextBox linhaBio;
        private Label lblTituloBio;
        private Label lblEmpregadosdoRep;
        private ComboBox cboRep;
        private ToolStripMenuItem arquivosFiscaisToolStripMenuItem;
        private ToolStripMenuItem gerarAFDRepAToolStripMenuItem;

        #endregion

        #region Form Main

        /// <summary>
        /// Only this constructor adapts the layout to the screen. A primary monitor under 700
        /// pixels high gets the 900x600 arrangement; for example, 768 pixels gets the 1024x768 one.
        /// </summary>
        public frmMainMulti()
        {
            InitializeComponent();
            if (SystemInformation.PrimaryMonitorSize.Height < 700)
            {
                this.AjustaFrmMainMulti900x600();
            }
            else
            {
                this.AjustaFrmMainMulti1024x768();
            }
        }

        /// <summary>
        /// Stores the operator flag and CPF for later use. Unlike the parameterless constructor, it
        /// applies no screen-size layout.
        /// </summary>
        public frmMainMulti(bool temOperador, string cpfOperador)
        {
            InitializeComponent();
            this._temOperador = temOperador;
            this._cpfOperador = cpfOperador;
        }
        /// <summary>
        /// Same as the constructor above, but _cpfOperador stays null.
        /// </summary>
        public frmMainMulti(bool temOperador)
        {
            InitializeComponent();
            this._temOperador = temOperador;
        }
        #endregion

        #region Senior LOGIN AUXOP

        /// <summary>
        /// Starts a status request for every rep returned by PesquisarRepsSenior(true). Each
        /// request gets its own manager object and thread. Results arrive later, asynchronously,
        /// through gerenciadorSolicitaRelogio_OnNotificarParaUsuario, which also closes and removes
        /// the manager that this method registered.
        /// </summary>
        private void EnviarSolicitarStatusParaRep()
        {
            BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repBaseBi = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();
            List<BrimeNo.GerenciadorRep.Bi.Entidade.RepBase> lstReps = repBaseBi.PesquisarRepsSenior(true);

            foreach (BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repAux in lstReps)
            {
                // A rep with an entry in dicEnvioConfiguracoesRepSenior is skipped for this round,
                // so no status request is started for it.
                if (!dicEnvioConfiguracoesRepSenior.ContainsKey(repAux.RepId))
                {
                    BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repDom = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase(repAux.Ip, repAux.Porta, repAux.Numero, (ushort)repAux.TerminalId,
                    repAux.ChaveComunicacao, null, repAux.Local, repAux.SenhaRelogio, repAux.SenhaComunic, repAux.SenhaBio);
                    repDom.RepId = repAux.RepId;
                    // The terminal id selects the REP Plus manager type and its own dictionary.
                    // Otherwise the two branches do the same steps.
                    if (UIValidacoes.RepPlus(repAux.TerminalId))
                    {
                        GerenciadorSolicitaRelogioREPPlus gerenciadorSolicitaRelogio = GerenciadorSolicitaRelogioREPPlus.getInstance(repDom, true);
                        // This subscription is the only way the manager's final result reaches the
                        // database and the dictionary cleanup.
                        gerenciadorSolicitaRelogio.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorSolicitaRelogio_OnNotificarParaUsuario);

                        //Alimentando dicionario estatico
                        if (!dicSolicitarRelogioRepPlusSenior.ContainsKey(repAux.RepId))
                        {
                            // The ContainsKey check avoids the ArgumentException that Add throws
                            // on a duplicate key. A rep id left over from an earlier round is
                            // overwritten, so each rep id keeps one manager.
                            dicSolicitarRelogioRepPlusSenior.Add(repAux.RepId, gerenciadorSolicitaRelogio);
                        }
                        else
                        {
                            dicSolicitarRelogioRepPlusSenior[repAux.RepId] = gerenciadorSolicitaRelogio;
                        }

                        // When the thread runs, it reads the manager back from the dictionary by
                        // this iteration's rep id and then calls IniciarProcesso.
                        ThreadStart start = () => dicSolicitarRelogioRepPlusSenior[repAux.RepId].IniciarProcesso();
                        Thread thread = new Thread(start);
                        thread.Start();
                    }
                    else
                    {
                        GerenciadorSolicitaRelogioREP gerenciadorSolicitaRelogio = GerenciadorSolicitaRelogioREP.getInstance(repDom, true);
                        gerenciadorSolicitaRelogio.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(gerenciadorSolicitaRelogio_OnNotificarParaUsuario);

                        //Alimentando dicionario estatico
                        if (!dicSolicitarRelogioRepSenior.ContainsKey(repAux.RepId))
                        {
                            dicSolicitarRelogioRepSenior.Add(repAux.RepId, gerenciadorSolicitaRelogio);
                        }
                        else
                        {
                            dicSolicitarRelogioRepSenior[repAux.RepId] = gerenciadorSolicitaRelogio;
                        }

                        ThreadStart start = () => dicSolicitarRelogioRepSenior[repAux.RepId].IniciarProcesso();
                        Thread thread = new Thread(start);
                        thread.Start();
                    }
                    // Pauses 200 ms after each rep whose request was started. For example, five
                    // reps keep this loop busy for at least one second.
                    Thread.Sleep(200);

                }
            }
        }

        /// <summary>
        /// Handles a manager's progress report and turns its final state into the rep's online
        /// status.
        /// </summary>
        private void gerenciadorSolicitaRelogio_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            // Starts as ONLINE, so any final state other than Falha is stored as ONLINE.
            Byte statusOnline = (byte)TipoEventoSenior.ONLINE;

            try
            {
                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.Sucesso)
                {
                    statusOnline = (byte)TipoEventoSenior.ONLINE;
                }

                if (e.EstadoResultadoProcesso == EnumEstadoResultadoFinalProcesso.Falha)
                {
                    statusOnline = (byte)TipoEventoSenior.FALHA;
                }

                // EmAndamento reports are only progress: nothing is written and the manager stays
                // registered.
                if (e.EstadoResultadoProcesso != EnumEstadoResultadoFinalProcesso.EmAndamento)
                {
                    //Atualiza status online da tabela RepBase
                    TipoTerminal tipoTerminalBi = new TipoTerminal();
                    BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repBaseBi = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();

                    BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repSenior = repBaseBi.PesquisarRepPorIDRepSenior(e.RepId);

                    // StatusEnviado is cleared only when the stored value differs from the new
                    // one, for example a rep going from ONLINE to FALHA. An unchanged status keeps
                    // its current send flag.
                    if (repSenior.Online != statusOnline)
                        repSenior.StatusEnviado = false;

                    repSenior.Online = (int)statusOnline;

                    tipoTerminalBi.AtualizarRepSenior(repSenior);

                    // Closing the connection and removing the entry here means the next
                    // EnviarSolicitarStatusParaRep round creates a fresh manager for this rep.
                    if (UIValidacoes.RepPlus(repSenior.TerminalId))
                    {
                        if (dicSolicitarRelogioRepPlusSenior.ContainsKey(e.RepId))
                        {
                            dicSolicitarRelogioRepPlusSenior[e.RepId].EncerrarConexao();
                            dicSolicitarRelogioRepPlusSenior.Remove(e.RepId);
                        }

                    }
                    else
                    {
                        //Removendo do dicionario estatico e encerrando
                        if (dicSolicitarRelogioRepSenior.ContainsKey(e.RepId))
                        {
                            dicSolicitarRelogioRepSenior[e.RepId].EncerrarConexao();
                            dicSolicitarRelogioRepSenior.Remove(e.RepId);
                        }

                    }
                }

            }
            catch (Exception)
            {
                // Repeats the same database update and cleanup with whatever statusOnline had been
                // set before the failure. If this second attempt fails too, the error is swallowed
                // without any report.
                try
                {
                //ROTINA CASO O REP FALHE
                //Atualiza status online da tabela RepBase
                TipoTerminal tipoTerminalBi = new TipoTerminal();
                BrimeNo.GerenciadorRep.Bi.Dominio.RepBase repBaseBi = new BrimeNo.GerenciadorRep.Bi.Dominio.RepBase();

                BrimeNo.GerenciadorRep.Bi.Entidade.RepBase repSenior = repBaseBi.PesquisarRepPorIDRepSenior(e.RepId);

                if (repSenior.Online != statusOnline)
                    repSenior.StatusEnviado = false;

                repSenior.Online = (int)statusOnline;

                tipoTerminalBi.AtualizarRepSenior(repSenior);

                if (UIValidacoes.RepPlus(repSenior.TerminalId))
                {
                    if (dicSolicitarRelogioRepPlusSenior.ContainsKey(e.RepId))
                    {
                        dicSolicitarRelogioRepPlusSenior[e.RepId].EncerrarConexao();
                        dicSolicitarRelogioRepPlusSenior.Remove(e.RepId);
                    }
                }
                else
                {
                    //Removendo do dicionario estatico e encerrando
                    if (dicSolicitarRelogioRepSenior.ContainsKey(e.RepId))
                    {
                        dicSolicitarRelogioRepSenior[e.RepId].EncerrarConexao();
                        dicSolicitarRelogioRepSenior.Remove(e.RepId);
                    }
                }
                //FIM DA ROTINA CASO O REP FALHE
                }
                catch (Exception)
                {
                }
            }

        }

        private void BWorkerEnviarConfiguracoesRepSenior_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        /// <summary>
        /// Runs the status round on the background worker's thread. Any exception ends the round,
        /// requests cancellation and is not reported.
        /// </summary>
        private void BWorkerSolicitarStatusRepSenior_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                EnviarSolicitarStatusParaRep();
            }
            catch (Exception)
            {
                BWorkerSolicitarStatusRepSenior.CancelAsync();
                return;
            }
        }

        #endregion

        #region Timers Multi

        /// <summary>
        /// Applies the refreshes that the shared MultiGerenciador state asks for. The employee,
        /// employer and rep views are each refreshed only if their own flag is set.
        /// </summary>
        public void timerMultiGerenciador_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_timersHabilitados)
            {
                MultiGerenciador multi = new MultiGerenciador();
                // The instance created on the line above is replaced by the one from
                // RecuperaInstancia.
                multi = MultiGerenciadorBI.RecuperaInstancia();
                if (multi.AtualizaEmpregado)
                {
                    this.AtualizaGridEmpregadoComCallback();
                }
                if (multi.AtualizaEmpregador)
                {
                    this.AtualizaEmpregadorComCallback();
                }
                if (multi.AtualizaRep)
                {
                    this.AtualizaGridRepComCallback();
                }
                // The updates are marked as done only after all requested refreshes have run. The
                // timer is then started again.
                MultiGerenciadorBI.AtualizacaoConcluida();
                timerMultiGerenciador.Start();
            }
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Loads the configuration, takes over from the Windows service, then builds the layout,
        /// combo boxes, grids and tips. Any failure shows an error and closes the application.
        /// </summary>
        private void frmMainMulti_Load(object sender, EventArgs e)
        {
            try
            {
                //Função para setar comportamento da tela quando estiver com o serviço aberto.
                this.ConfigurarSomenteServico();
                ColetaAutomaticaSenior.PesquisarColetaAutomatica();
                InicializarClasses();
                ConfigBD_Entidade config = new ConfigBD_Entidade();
                // The settings file is checked before ConfigBD_BI.getInstance reads the
                // configuration from it.
                ConfigBD_BI.VerificarArquivoIni();
                config = ConfigBD_BI.getInstance();

                // Any error here is swallowed, so the window still opens. For example,
                // ServiceController.Status throws when no such service is installed.
                try
                {
                    //Para o servico.
                    ServiceController svc = new ServiceController("DriverRepBrimeno");
                    // A service that is running or starting is stopped after a warning.
                    // _iniciarServico records this so that closing the window can start the
                    // service again.
                    if (svc.Status.Equals(ServiceControllerStatus.Running) || svc.Status.Equals(ServiceControllerStatus.StartPending))
                    {
                        frmMensagem mensagemAviso;
                        string mensagemAvisoTexto = "";

                        mensagemAviso = new frmMensagem();
                        mensagemAvisoTexto = Resources.msgPARARSERVICO;

                        Mensagem mensagem = new Mensagem();
                        mensagem.Titulo = "Rep";
                        mensagem.MensagemStatus = mensagemAvisoTexto;
                        mensagem.TipoMensagem = TipoMensagem.Aviso;
                        mensagemAviso.StartPosition = FormStartPosition.CenterScreen;
                        mensagemAviso.ShowDialog(mensagem, this);
                        svc.Stop();
                        _iniciarServico = true;
                    }
                }
                catch
                {

                }

                SetarPictureBox();

                Interface.RecuperarLayoutMulti(this, true, _pic, tabConfiguracao);
                Interface.RecuperarLayoutMulti(this, true, _pic, tabListaAcesso);
                CarregarComboEmpregador();
                SetarImagensGrid();

                DesativarEventos();

                InicializarDicas();

                AtualizarListaStatusEmpregado();
                ColetaAutomaticaSenior.PesquisarColetaAutomatica();
                RegistrySingleton.GetInstance().PINGINATIVO = 1;
                RegistrySingleton.GetInstance().UTILIZA_GRUPOS = true;
            }
            catch (AppBrimenoException ex)
            {
                // This handler expects the exception to carry an inner exception with a "mensagem"
                // data entry, which goes into the detail text. The error is shown and the
                // application exits.
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                string mensagemStatus = Resources.errCONSULTAR_SISTEMA_SERA_FECHADO;
                string mensagemDetalhes = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                frmMensagem msg = new frmMensagem();
                this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Erro, mensagemDetalhes);
                msg.ShowDialog(_mensagem, this);
                Application.Exit();
            }
            catch (Exception ex)
            {
                // The "Politica Ui" exception policy decides whether to rethrow. If it does not,
                // the error is shown and the application exits.
                bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (rethrow)
                {
                    throw;
                }
                string mensagemStatus = Resources.errCONSULTAR_SISTEMA_SERA_FECHADO;
                string mensagemDetalhes = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem msg = new frmMensagem();
                this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Erro, mensagemDetalhes);
                msg.ShowDialog(_mensagem, this);
                Application.Exit();
            }
        }

        /// <summary>
        /// Hides the three tray icons before exiting, so they do not linger in the notification
        /// area.
        /// </summary>
        private void frmMainMulti_FormClosed(object sender, FormClosedEventArgs e)
        {
            notificacaoGerenciadorREP.Visible = false;
            notificacaoPapel.Visible = false;
            notificacaoSenior.Visible = false;
            Application.Exit();
        }

        /// <summary>
        /// Asks for confirmation and, if the user agrees, runs the shutdown steps. These are an
        /// optional backup, removal of this machine's records, and a service restart.
        /// </summary>
        private void frmMainMulti_FormClosing(object sender, FormClosingEventArgs e)
        {
            //colocar a tela em modo normal para evitar problemas de tela cheia, fullscreen
            this.WindowState = FormWindowState.Normal;

            // Only a close started by the user runs these steps. Other close reasons skip
            // confirmation, backup, cleanup and the service restart.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                frmMensagem msg;
                string mensagemStatus = "";
                msg = new frmMensagem();
                mensagemStatus = Resources.msgDESEJA_ENCERRAR;
                this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Confirmacao, null);
                DialogResult resultado = msg.ShowDialog(_mensagem, this);
                if (resultado.Equals(DialogResult.Yes))
                {
                    ConfigBD_Entidade config = new ConfigBD_Entidade();
                    config = ConfigBD_BI.getInstance();
                    BrimeNo.GerenciadorRep.Bi.Entidade.ManutencaoDB manutencao = BrimeNo.GerenciadorRep.Bi.Dominio.ManutencaoDB.PesquisarManutencaoDB();
                    // Backup runs only when maintenance is enabled. Connection type 1 makes a SQL
                    // Server backup and 0 copies the database; any other value makes no backup. A
                    // failed backup is shown to the user, but closing continues.
                    if (manutencao.ManutencaoHabilitada)
                    {
                        switch (config.tipoConexao)
                        {
                            case 1:
                                try
                                {

                                    BrimeNo.GerenciadorRep.Bi.Dominio.ManutencaoDB.CriarBKPSqlServer();
                                    msg = new frmMensagem();
                                    mensagemStatus = Resources.msgBKP_REALIZADO;
                                    this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Concluido, null);
                                    resultado = msg.ShowDialog(_mensagem, this);
                                }
                                catch (Exception ex)
                                {
                                    msg = new frmMensagem();
                                    mensagemStatus = Resources.msgERRO_AO_REALIZAR_BKP;
                                    this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Erro, ex.Message);
                                    resultado = msg.ShowDialog(_mensagem, this);
                                }
                                break;
                            case 0:
                                // Waits 200 ms before copying the database.
                                Thread.Sleep(200);
                                try
                                {
                                    BrimeNo.GerenciadorRep.Bi.Dominio.ManutencaoDB.CopiarBase(manutencao);
                                    msg = new frmMensagem();
                                    mensagemStatus = Resources.msgBKP_REALIZADO;
                                    this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Concluido, null);
                                    resultado = msg.ShowDialog(_mensagem, this);
                                }
                                catch (Exception ex)
                                {
                                    msg = new frmMensagem();
                                    mensagemStatus = Resources.msgERRO_AO_REALIZAR_BKP;
                                    this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Erro, ex.Message);
                                    resultado = msg.ShowDialog(_mensagem, this);
                                }
                                break;
                        }
                    }

                    // A machine that is not the collection server always removes its communication
                    // record and will not restart the service. A server removes its record only
                    // when its name matches the stored machine name, and keeps _iniciarServico.
                    ColetaAutomatica coleta = ColetaAutomaticaSenior.PesquisarColetaAutomatica();
                    if (EnvironmentHelper.VerifyMachineName(coleta.NomeMaquina))
                    {
                        RepComunicacaoBI.ExcluirMaquinaComunicacao(Environment.MachineName.ToUpper().Trim());
                        if (!coleta.Servidor)
                        {
                            _iniciarServico = false;
                        }
                    }
                    else
                    {
                        if (!coleta.Servidor)
                        {
                            RepComunicacaoBI.ExcluirMaquinaComunicacao(Environment.MachineName.ToUpper().Trim());
                            _iniciarServico = false;
                        }
                    }
                    // This machine is removed from the multi-manager list in every confirmed
                    // close.
                    MultiGerenciadorBI.ExcluirMaquinaDaLista(Environment.MachineName.ToUpper().Trim());
                    //Iniciando servico novamente.
                    try
                    {
                        ServiceController svc = new ServiceController("DriverRepBrimeno");
                        // The service is restarted only if it is stopped or stopping and
                        // _iniciarServico is still true. The progress form is shown modally while
                        // it starts.
                        if (svc.Status.Equals(ServiceControllerStatus.Stopped) || svc.Status.Equals(ServiceControllerStatus.StopPending))
                        {
                            if (_iniciarServico)
                            {
                                msg = new frmMensagem();
                                mensagemStatus = Resources.msgINICIARSERVICO;
                                this.SetarMensagem(Text, mensagemStatus, TipoMensagem.Aviso, "");
                                msg.StartPosition = FormStartPosition.CenterScreen;
                                msg.ShowDialog(_mensagem, this);

                                frmProgressBarServico frm = new frmProgressBarServico();
                                frm.ShowDialog();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                }
                else
                {
                    // Answering anything other than Yes cancels the close and leaves the window
                    // open.
                    e.Cancel = true;
                }
            }
        }

        #endregion
    }
}
