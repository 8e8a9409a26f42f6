/*
 * Shows the stored Senior driver configuration as read-only labels and lets the user edit it
 * through a separate dialog. On load, and again after every edit dialog closes, the configuration
 * is fetched from the MeldaLix singleton into `_configSenior`, and `PreencheForm` copies it into
 * the labels. After an edit, automatic collection settings are rewritten to follow the
 * configuration's `EnvioAutomaticoEventos` flag. User messages go through one shared `_mensagem`
 * object that `SetarMensagem` fills before each `frmMensagem` dialog opens. `GetCPUId` is a
 * standalone static helper that reads the processor ID through WMI.
 */
using System;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using BrimeNo.IxvaTix;
using System.Management;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Senior
{
    public partial class frmConfigSenior : Form
    {
        #region Atributos/ Propriedades

        /// <summary>
        /// Created in `InitializarClasses` during Load and reused by every message dialog;
        /// `SetarMensagem` overwrites all four of its fields each time, so nothing carries over
        /// between dialogs.
        /// </summary>
        private Mensagem _mensagem;
        /// <summary>
        /// Assigned on Load and after each edit dialog; `PreencheForm` reads it, so it must be
        /// assigned before that call.
        /// </summary>
        private ConfigSenior _configSenior;
        /// <summary>
        /// Starts as an empty string and changes only when `OnUpdateLblMsg` receives an `Erro`
        /// notification.
        /// </summary>
        private string _msgErro;

        #endregion Atributos/ Propriedades

        #region Construtores

        public frmConfigSenior()
        {
            InitializeComponent();
        }

        #endregion Construtores

        #region Métodos

        #region Eventos Controles

        private void btnCancelar_Click(object sender, EventArgs e) // botão Cancelar/ Fechar
        {
            Close();
        }

        private void frmConfigSenior_Load(object sender, EventArgs e)
        {
            Interface.RecuperarLayout(this);

            // Must run before any message is shown, because `SetarMensagem` writes into
            // `_mensagem` and would throw while it is still null.
            InitializarClasses();
            // Pesquisa as respectivas configurações atribuídas ao rep Senior
            _configSenior = MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
            // `PreencheForm` dereferences `_configSenior`, so a null result from
            // `PesquisarConfiguracoes` would throw here.
            PreencheForm();
        }

        #endregion Eventos Controles

        #region Inicializar variaveis/ preencher controles

        private void InitializarClasses()
        {
            _mensagem = new Mensagem();
            _msgErro = "";
        }

        private void PreencheForm()
        {
            lblCaminhoCerVal.Text = _configSenior.CaminhoCer;
            lblDriverIDVal.Text = _configSenior.DriverId.ToString();
            lblIpDriverSeniorVal.Text = _configSenior.IP;
            lblPortaVal.Text = _configSenior.Port.ToString();
            // The boolean is shown as text, for example true becomes "Sim" and false "Não".
            if (_configSenior.GeracaoLogsHabilitado)
                lblLogsHabilitadosVal.Text = "Sim";
            else
                lblLogsHabilitadosVal.Text = "Não";
        }

        #endregion Inicializar variaveis/ preencher controles

        #region Criticas/ Mensagens

        private void linklblSaibaMais_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string conteudoMsg = _msgErro;

            frmMensagem frmMensagemSob = new frmMensagem();
            // The dialog title is this form's own caption, and the body is the last stored error,
            // which is empty if no error arrived.
            SetarMensagem(Text, conteudoMsg, TipoMensagem.Aviso, null);
            frmMensagemSob.ShowDialog(_mensagem, this);
        }

        private void SetarMensagem(string titulo, string mensagemStatus, TipoMensagem tipoMensagem,
            string detalheErro)
        {
            _mensagem.Titulo = titulo;
            _mensagem.MensagemStatus = mensagemStatus;
            _mensagem.TipoMensagem = tipoMensagem;
            _mensagem.DetalheErro = detalheErro;
        }

        #endregion Criticas/ Mensagens

        #region Thread

        public delegate void UpdateLabelCallback(OnUpdateLabelEventArgsBI e);

        private void OnUpdateLblMsg(NotificarParaUsuarioEventArgs e)
        {
            var msg = "";
            msg = e.Msg;

            // Only `Erro` changes state, by keeping the text for later display; the other three
            // states do nothing beyond the cursor reset below.
            switch (e.EstadoNotificacao)
            {
                case EnumEstadoNotificacaoParaUsuario.Erro:
                    _msgErro = msg;
                    break;

                case EnumEstadoNotificacaoParaUsuario.Pendente:
                    break;

                case EnumEstadoNotificacaoParaUsuario.Normal:
                    break;

                case EnumEstadoNotificacaoParaUsuario.Inconsistencia:
                    break;
            }

            // Runs for every state, including values not matched by the switch.
            Cursor = Cursors.Default;
        }

        #endregion Thread
        #region Validação/ ToolTip

        /// <summary>
        ///     Exibe a ajuda (help file) ao pressionar F1
        /// </summary>

        private void btnEvento_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                HelpClass.MostrarHelp(this);
        }

        #endregion Validação/ ToolTip

        private void btnAlterar_Click(object sender, EventArgs e)
        {
            frmCadastroConfig cadastroConfig = new frmCadastroConfig();
            // The edit dialog receives the current configuration object, and its result picks the
            // message: `Ok` reports success, `Erro` reports failure, and any other result shows
            // nothing.
            DialogResultBrimeno dialogResultBrimeno = cadastroConfig.ShowDialog(_configSenior);
            if (dialogResultBrimeno == DialogResultBrimeno.Ok)
            {
                var msg = Resources.msgSN_ALTERACAO_CONFIG_REALIZADA;
                frmMensagem frmMensagemSob = new frmMensagem();
                SetarMensagem(Text, msg, TipoMensagem.Concluido, null);
                frmMensagemSob.ShowDialog(_mensagem, this);
            }
            else if (dialogResultBrimeno == DialogResultBrimeno.Erro)
            {
                var msg = Resources.msgSN_ALTERACAO_CONFIG_ERRO;
                frmMensagem frmMensagemSob = new frmMensagem();
                SetarMensagem(Text, msg, TipoMensagem.Erro, null);
                frmMensagemSob.ShowDialog(_mensagem, this);
            }

            // Pesquisa as respectivas configurações atribuídas ao rep Senior
            _configSenior = MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
            PreencheForm();

            // Both branches load the collection settings, turn programmed collection off, reset
            // the interval index to 0 and save them. Only `ColetaAutoHabilitada` differs, copying
            // `EnvioAutomaticoEventos`. This runs after every edit dialog, even when it returned
            // neither `Ok` nor `Erro`.
            if (_configSenior.EnvioAutomaticoEventos)
            {
                var coletaAutomatica = BrimeNo.GerenciadorRep.Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();
                coletaAutomatica.ColetaAutoHabilitada = true;
                coletaAutomatica.ColetaProgHabilitada = false;
                coletaAutomatica.ColetaAutoIntervaloIndex = 0;
                BrimeNo.GerenciadorRep.Bi.Dominio.ColetaAutomatica.AlterarColetaAutomatica(coletaAutomatica);
            }
            else
            {
                var coletaAutomatica = BrimeNo.GerenciadorRep.Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();
                coletaAutomatica.ColetaAutoHabilitada = false;
                coletaAutomatica.ColetaProgHabilitada = false;
                coletaAutomatica.ColetaAutoIntervaloIndex = 0;
                BrimeNo.GerenciadorRep.Bi.Dominio.ColetaAutomatica.AlterarColetaAutomatica(coletaAutomatica);
            }
        }

        public static string GetCPUId()
        {
            try
            {
                string cpuInfo = string.Empty;

                ManagementClass mc = new ManagementClass("Win32_Processor");

                ManagementObjectCollection moc = mc.GetInstances();

                // Every processor instance is visited, but only the first assigns `cpuInfo`; later
                // ones are skipped once it is non-empty.
                foreach (ManagementObject mo in moc)
                {
                    if (cpuInfo == string.Empty)
                    {
                        // Obtem apenas o identificador do primeiro processador 
                        cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                    }
                }

                return cpuInfo;
            }
            catch
            {
                // Any failure in the WMI query, or a null `ProcessorId` value whose `ToString`
                // throws, ends here.
                return "0"; // não identificado
            }
        }

        #endregion Métodos
    }
}
