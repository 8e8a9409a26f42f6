/*
 * Shows the general settings (remote network for the REPs, two-fingerprint enrolment, facial
 * reader port) together with the automatic collection settings (paper-status check, its interval,
 * and the collection cycle), and saves them back through the domain classes. On Load the form
 * creates the shared message object, reads the stored automatic-collection record into
 * _objColetaAuto, checks the database configuration, and fills the controls. Gravar validates the
 * paper interval, writes the general settings and the REP network setting, maps the combo choice
 * to an interval index, and stores the collection record. After that it clears the REP send table,
 * reloads the controls, and closes. SetarMensagem needs _mensagem, so InicializarClasses must run
 * before any message is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade; 
using BrimeNo.Framework.Core;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    public partial class frmConfiguracoesGeraisCadastro : Form
    {
        /// <summary>
        /// Message data shared by every dialog on this form: SetarMensagem fills it and
        /// frmMensagem.ShowDialog reads it. It stays null until Load calls InicializarClasses.
        /// </summary>
        private Mensagem _mensagem;
        /// <summary>
        /// Set by any mouse press on the remote-network checkbox, even one that does not change it,
        /// but not by a keyboard toggle. Load resets it, and a successful save reads it to decide
        /// whether to show the extra warning.
        /// </summary>
        private bool _alterouRedeRemotaeGrupos;

        /// <summary>
        /// This instance is replaced on Load by the stored record. Save then changes that same
        /// object and sends it, so fields it does not set keep their loaded values.
        /// </summary>
        private BrimeNo.GerenciadorRep.Bi.Entidade.ColetaAutomatica _objColetaAuto = new BrimeNo.GerenciadorRep.Bi.Entidade.ColetaAutomatica();

        public frmConfiguracoesGeraisCadastro()
        {
            InitializeComponent();
        }
        private void InicializarClasses()
        {
            _mensagem = new Mensagem();
        }
        /// <summary>
        /// Reads the controls, validates, and persists. The form closes only when both the
        /// general-settings update and the collection update succeed; otherwise it stays open.
        /// </summary>
        private void GravarConfiguracoesGerais()
        {
            int cont = 0;
            Bi.Entidade.ConfiguracoesGerais objConfigGerais = new Bi.Entidade.ConfiguracoesGerais();
            Bi.Dominio.ConfiguracoesGerais _dominioConfiguracoesGerais = new Bi.Dominio.ConfiguracoesGerais();

            try
            {
                objConfigGerais.RedeRemota = chkRedeRemota.Checked;
                // No control backs this value; it is sent as true on every save.
                objConfigGerais.GrupoEmpregados = true;
                objConfigGerais.DuasDigitais = chkDuasDigitais.Checked;
                // The control has no decimal places and a range of 0..999999, so the conversion
                // yields a whole port number such as 7792.
                objConfigGerais.PortaleitorFacial = Convert.ToInt32(numPortaFacial.Value);

                // Validation runs before any write, so an invalid paper interval leaves the stored
                // settings untouched.
                if (!ValidarTempoStatusPapel())
                    return;
                // The save goes on to the collection settings only when this returns a count above
                // zero. The REP update on the next line still runs even when the count is zero.
                cont = _dominioConfiguracoesGerais.AtualizarConfiguracoesGeraisSenior(objConfigGerais);
                _dominioConfiguracoesGerais.AtualizarRepsConfiguracoesGeraisRedeRemota(objConfigGerais);

                if (ValidarTempoStatusPapel())
                {
                    // The machine name is upper-cased and trimmed, so "pc01" is stored as "PC01".
                    _objColetaAuto.NomeMaquina = Environment.MachineName.ToUpper().Trim();                     
                    _objColetaAuto.Servidor = true;
                    _objColetaAuto.VerificarStatusPapel = chkVerificarStatusPapel.Checked;
                    // The validation above guarantees the text parses to a value from 2 to 60.
                    _objColetaAuto.TempoEnvioStatusPapel = int.Parse(txtTempoVerificaPapel.Text);                                                           
                }

                _objColetaAuto.VerificarStatusPapel = chkVerificarStatusPapel.Checked;
                _objColetaAuto.Servidor = true;
                // Combo index to stored interval index: 0 ("3 minutos") gives 26, 1 ("10 minutos")
                // gives 0, and any later index n gives n-1. For example, index 3 ("20 minutos")
                // gives 2. PreencherConfigGerais applies the reverse mapping.
                if (cboCicloColeta.SelectedIndex == 0)
                    _objColetaAuto.ColetaAutoIntervaloIndex = 26; //3 minutos 
                else if (cboCicloColeta.SelectedIndex == 1)
                    _objColetaAuto.ColetaAutoIntervaloIndex = 0; //10 minutos
                else
                    _objColetaAuto.ColetaAutoIntervaloIndex = cboCicloColeta.SelectedIndex - 1; 

                //passo obj Coleta p/ verificar a coleta automativa
                if (cont > 0 && Bi.Dominio.ColetaAutomaticaSenior.AlterarColetaAutomaticaSenior(_objColetaAuto))
                {
                    String titulo = Text;
                    string mensagemStatus = Resources.msgAVISO_GRAVACAO_REALIZA_COM_SUCESSO;
                   frmMensagem objFormMensagem = new frmMensagem();
                    SetarMensagem(titulo, mensagemStatus, TipoMensagem.Concluido, null);
                    objFormMensagem.ShowDialog(_mensagem, this);
                    // After success, the pending send entries are cleared and the controls are
                    // reloaded from storage before the optional warning and the close.
                    LimpaTabelaEnvioRep();
                    PreencherConfigGerais();
                    if (_alterouRedeRemotaeGrupos)
                    {
                         mensagemStatus = Resources.msgHabRedeRemotaeGrupos;
                         objFormMensagem = new frmMensagem();
                        SetarMensagem(titulo, mensagemStatus, TipoMensagem.Aviso, "");
                        objFormMensagem.ShowDialog(_mensagem, this);
                    }

                    // When the paper check is enabled, the stored printer status is deleted first
                    // and then checked again.
                    if (chkVerificarStatusPapel.Checked)
                    {
                        GerenciadorRep.Bi.Dominio.StatusImpressoras.ExluirStatusNoBD();
                        GerenciadorRep.Bi.Dominio.StatusImpressoras.VericarStatusPapelSenior();
                    }

                    Close();
                }

            }
            catch (AppBrimenoException appBrimenoException)
            {
                // The handling policy logs the error. The detail text combines the inner
                // exception's "mensagem" data entry with the outer message.
                ExceptionPolicy.HandleException(appBrimenoException, "Politica Erro Tratado");

                String titulo = Text;

                string mensagemStatus = Resources.errGRAVAR;
                string detalheErro = string.Format(Resources.errACONTECEU_ERRO, appBrimenoException.InnerException.Data["mensagem"].ToString(), appBrimenoException.Message.ToString());

                frmMensagem objFormMensagem = new frmMensagem();

                SetarMensagem(titulo, mensagemStatus, TipoMensagem.Erro, detalheErro);
                objFormMensagem.ShowDialog(_mensagem, this);

            }
            catch (Exception ex)
            {
                // The policy decides whether to rethrow. A bare throw keeps the original stack
                // trace; otherwise the error is shown in a dialog.
                bool reTrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reTrow)
                {
                    throw;
                }
                String titulo = Text;
                string mensagemStatus = Resources.errGRAVAR;
                string detalheErro = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem objFormMensagem = new frmMensagem();

                SetarMensagem(titulo, mensagemStatus, TipoMensagem.Erro, detalheErro);
                objFormMensagem.ShowDialog(_mensagem, this);
            }
        }
        /// <summary>
        /// Fills the controls from the stored general settings and from the in-memory
        /// _objColetaAuto. Returns true only when every step succeeds; errors are reported in a
        /// dialog instead.
        /// </summary>
        private Boolean PreencherConfigGerais()
        {
            Boolean bRetorno = false;
            Bi.Entidade.ConfiguracoesGerais objConfigGerais = null;
            Bi.Dominio.ConfiguracoesGerais _dominioConfiguracoesGerais = new Bi.Dominio.ConfiguracoesGerais();
            try
            {
                objConfigGerais = _dominioConfiguracoesGerais.PesquisarConfigGeraisSenior();

                // The text form is compared with Boolean.TrueString, so "True" checks the box and
                // any other value clears it.
                chkRedeRemota.Checked = (objConfigGerais.RedeRemota.ToString().Equals(Boolean.TrueString) ? true : false);
                chkVerificarStatusPapel.Checked = (_objColetaAuto.VerificarStatusPapel.ToString().Equals(Boolean.TrueString) ? true : false);
                chkDuasDigitais.Checked = objConfigGerais.DuasDigitais;

                // Reverses the save mapping: 26 selects index 0, 0 selects index 1, and any other
                // value v selects v+1, so 2 selects "20 minutos". A result outside 0..5 makes the
                // SelectedIndex setter throw, and the general catch below reports it.
                if (_objColetaAuto.ColetaAutoIntervaloIndex == 26)
                {
                    cboCicloColeta.SelectedIndex = 0;
                }
                else if (_objColetaAuto.ColetaAutoIntervaloIndex == 0)
                {
                    cboCicloColeta.SelectedIndex = 1;
                }
                else
                {
                    cboCicloColeta.SelectedIndex = _objColetaAuto.ColetaAutoIntervaloIndex + 1;
                }

                numPortaFacial.Value = objConfigGerais.PortaleitorFacial;
                bRetorno = true;
            }
            catch (AppBrimenoException appBrimenoException)
            {
                ExceptionPolicy.HandleException(appBrimenoException, "Politica Erro Tratado");

                String titulo = Text;

                string mensagemStatus = Resources.errCONSULTAR;
                string detalheErro = string.Format(Resources.errACONTECEU_ERRO, appBrimenoException.InnerException.Data["mensagem"].ToString(), appBrimenoException.Message.ToString());

                frmMensagem objFormMensagem = new frmMensagem();

                SetarMensagem(titulo, mensagemStatus, TipoMensagem.Erro, detalheErro);
                objFormMensagem.ShowDialog(_mensagem, this);

            }
            catch (Exception ex)
            {
                bool reTrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reTrow)
                {
                    throw;
                }
                String titulo = Text;
                string mensagemStatus = Resources.errCONSULTAR;
                string detalheErro = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());

                frmMensagem objFormMensagem = new frmMensagem();

                SetarMensagem(titulo, mensagemStatus, TipoMensagem.Erro, detalheErro);
                objFormMensagem.ShowDialog(_mensagem, this);
            }

            return bRetorno;
        }
        /// <summary>
        /// Método que define os parâmetros de exibição da caixa de mensagem.
        /// </summary>
        private void SetarMensagem(String titulo, String mensagemStatus, TipoMensagem tipoMensagem, String detalheErro)
        {
            _mensagem.Titulo = titulo;
            _mensagem.MensagemStatus = mensagemStatus;
            _mensagem.TipoMensagem = tipoMensagem;
            _mensagem.DetalheErro = detalheErro;
        }
        /// <summary>
        /// F1 opens the help; every other key is ignored.
        /// </summary>
        private void frmConfiguracoesGeraisCadastro_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // Aciona a tela de ajuda definida na propriedade "ID do arquivo de ajuda" no Form de autenticação.
                Bi.Dominio.HelpClass.MostrarHelp(this);
            }
        }
        /// <summary>
        /// The order matters: the message object must exist before any dialog, and the collection
        /// record must be loaded before PreencherConfigGerais maps its interval index.
        /// </summary>
        private void frmConfiguracoesGeraisCadastro_Load(object sender, EventArgs e)
        {
            InicializarClasses();
            _alterouRedeRemotaeGrupos = false;
            Interface.RecuperarLayout(this);
            _objColetaAuto = Bi.Dominio.ColetaAutomaticaSenior.PesquisarColetaAutomatica();
           
            // The stored paper interval is written as text here. ValidarTempoStatusPapel later
            // parses this same text.
            txtTempoVerificaPapel.Text = _objColetaAuto.TempoEnvioStatusPapel.ToString();
            // Inicialização dos komponentes necessários para executar o driver.
            ConfigBD_Entidade _configuracaoBrimeNoLog4netBDEntidade = new ConfigBD_Entidade();

            // This call sits outside the try, so an exception from it is not handled by this
            // method.
            ConfigBD_BI.VerificarArquivoIni();

            try
            {
                // Only the factory creation is guarded. If it fails, the error is shown centered
                // on screen with no owner and the application is asked to exit.
                ConfigBD_BI _factory = ConfigBD_BI.getInstance();
            }
            catch (Exception ex)
            {
                Mensagem objMensagem = new Mensagem();

                string mensagemStatus = Resources.errACONTECU_UM_ERRO_INESPERADO_APLIC_FECHADA;
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                string detalheErro = ex.Message.ToString();

                objMensagem.Titulo = "Rep";
                objMensagem.MensagemStatus = mensagemStatus;
                objMensagem.TipoMensagem = TipoMensagem.Erro;
                objMensagem.DetalheErro = detalheErro;

                frmMensagem objFormMensagem = new frmMensagem() { StartPosition = FormStartPosition.CenterScreen };
                objFormMensagem.ShowDialog(objMensagem, null);
                // Application.Exit returns to this method, so the lines below still run.
                Application.Exit();
            }

            PreencherConfigGerais();


            toolTipInformation.SetToolTip(this.chkRedeRemota, "Permite a comunicação do Driver Rep Brimeno seja fragmentada com o MTU (Unidade Máxima de Transmissão)" + Environment.NewLine + " menor que o valor padrão de rede");
        }
        private void btnCancelar_Click_1(object sender, EventArgs e)
        {
            Close();
        }
        private void btnEvento_Click(object sender, EventArgs e)
        {
            GravarConfiguracoesGerais();
        }
        /// <summary>
        /// Accepts only integers from 2 to 60. Text that does not parse shows the invalid-value
        /// message; any other integer, including 0 or 1, shows the 60-minute message. Both cases
        /// put focus back on the field.
        /// </summary>
        private Boolean ValidarTempoStatusPapel()
        {

            // This local dialog hides the _mensagem field, which is reached through
            // this._mensagem.
            frmMensagem _mensagem = new frmMensagem();
            try
            {
                int a = int.Parse(txtTempoVerificaPapel.Text);
                if (a > 1 && a <= 60)
                    return true;
            }
            catch (Exception)
            {
                SetarMensagem(this.Text, "O tempo definido para o envio da verificação do status do papel é inválido.", TipoMensagem.Erro, null);
                _mensagem.ShowDialog(this._mensagem, this);
                txtTempoVerificaPapel.Select();
                return false;
            }
            SetarMensagem(this.Text, "O tempo máximo para o envio do status papel é de 60 minutos.", TipoMensagem.Erro, null);
            _mensagem.ShowDialog(this._mensagem, this);
            txtTempoVerificaPapel.Select();
            return false;

        }
        private void chkRedeRemota_MouseDown(object sender, MouseEventArgs e)
        {
            _alterouRedeRemotaeGrupos = true;
        }
        /// <summary>
        /// Deletes every pending send entry and releases each REP, then calls the release overload
        /// with no arguments. Returns true when at least one entry was found.
        /// </summary>
        bool LimpaTabelaEnvioRep()
        {
            List<EnvioRep> lista = new List<EnvioRep>();
            BrimeNo.GerenciadorRep.Bi.Dominio.EnvioREP objeto = new GerenciadorRep.Bi.Dominio.EnvioREP();

            lista = objeto.PesquisarEnvioREPGeral();

            foreach (EnvioRep envioRep in lista)
            {
                objeto.ExcluirEnvioREPPorREP(envioRep.Rep);
                EnvironmentHelper.LiberarRep(envioRep.Rep);
            }

            EnvironmentHelper.LiberarRep();
            return lista.Count > 0 ? true : false;
        }
        /// <summary>
        /// Wired by the designer but empty; the selection is read only when the settings are saved.
        /// </summary>
        private void cboCicloColeta_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

 
    }
}
