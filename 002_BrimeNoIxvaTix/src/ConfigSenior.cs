namespace BrimeNo.IxvaTix
{
    /// <summary>
    /// Driver settings. Every field starts at its type default (false, null or zero), so interface,
    /// automatic sending, logging and permission management all start off until loaded.
    /// </summary>
    public class ConfigSenior
    {
        private bool _habilitaInterface;

        private string _caminhoCer;

        private bool _envioAutomaticoEventos;

        /// <summary>
        /// Kept apart from Port; nothing here checks that the address is well formed.
        /// </summary>
        private string _ip;

        private int _port;

        /// <summary>
        /// Stays zero until configured, so zero cannot tell an unset id from a real one.
        /// </summary>
        private int _driverId;

        private bool _geracaoLogsHabilitado;

        /// <summary>
        /// When false, the driver is not expected to keep PermissaoSenior records per device.
        /// </summary>
        private bool _gerenciamentoPermissoes;

        /// <summary>
        /// This field has no underscore prefix, unlike the others. Keep the name as it is if
        /// anything binds to it by name.
        /// </summary>
        private string cpfResponsavel;

        /// <summary>
        /// Habilita a interface do driver.
        /// </summary>
        public bool HabilitaInterface
        {
            get { return _habilitaInterface; }
            set { _habilitaInterface = value; }
        }

        /// <summary>
        /// Caminho do arquivo de certificado digital.
        /// </summary>
        public string CaminhoCer
        {
            get { return _caminhoCer; }
            set { _caminhoCer = value; }
        }

        /// <summary>
        /// Determina se o driver envia automaticamente eventos de acesso, a partir do momento que o banco começar a ser preenchido.
        /// </summary>
        public bool EnvioAutomaticoEventos
        {
            get { return _envioAutomaticoEventos; }
            set { _envioAutomaticoEventos = value; }
        }

        /// <summary>
        /// Ip usado para acessar o servidor de envelopes
        /// </summary>
        public string IP
        {
            get { return _ip; }
            set { _ip = value; }
        }

        /// <summary>
        /// Porta usada para escutar os envelopes
        /// </summary>
        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// ID do driver, ultilizado pelo Senior Exec.
        /// </summary>
        public int DriverId
        {
            get { return _driverId; }
            set { _driverId = value; }
        }


        /// <summary>
        /// Determina se o driver deverá gravar logs dos eventos nos arquivos.
        /// </summary>
        public bool GeracaoLogsHabilitado
        {
            get { return _geracaoLogsHabilitado; }
            set { _geracaoLogsHabilitado = value; }
        }

        /// <summary>
        /// Determina se o driver deverá gravar gerenciar as permissões de acesso para cada dispositivo.
        /// </summary>
        public bool GerenciamentoPermissoes
        {
            get { return _gerenciamentoPermissoes; }
            set { _gerenciamentoPermissoes = value; }
        }

        /// <summary>
        /// CPF do empregador logado.
        /// </summary>
        public string CpfResponsavel
        {
            get { return cpfResponsavel; }
            set { cpfResponsavel = value; }
        }

    }
}
