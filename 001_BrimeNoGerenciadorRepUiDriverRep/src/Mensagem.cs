namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    /// <summary>
    /// Plain holder with no validation: any value, null included, is stored as given, and unset
    /// text members stay null.
    /// </summary>
    public class Mensagem
    {
        private string _titulo;
        private string _mensagem;
        /// <summary>
        /// Left unset, this holds the TipoMensagem value equal to zero, which need not match any
        /// named member.
        /// </summary>
        private TipoMensagem _tipoMensagem;
        private string _detalheErro;

        /// <summary>
        /// Propriedade responsavel por atribuir valor do Titulo.
        /// </summary>
        public string Titulo
        {
            get { return _titulo; }
            set { _titulo = value; }
        }

        /// <summary>
        /// Propriedade responsavel por atribuir valor da Mensagem.
        /// </summary>
        public string MensagemStatus
        {
            get { return _mensagem; }
            set { _mensagem = value; }
        }

        /// <summary>
        /// Propriedade responsavel por atribuir valor do Tipo de Mensagem.
        /// </summary>
        public TipoMensagem TipoMensagem
        {
            get { return _tipoMensagem; }
            set { _tipoMensagem = value; }
        }

        /// <summary>
        /// Propriedade responsavel por atribuir valor do detalhe do Erro.
        /// </summary>
        public string DetalheErro
        {
            get { return _detalheErro; }
            set { _detalheErro = value; }
        }
    }
}
