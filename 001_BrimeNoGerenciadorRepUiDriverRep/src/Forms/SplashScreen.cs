/*
 * Runs the startup checks behind the splash form and then switches the form into its "loading"
 * layout. prgMain reads the database settings and opens the configuration dialog when the server
 * or database name is empty. It then tests the connection, and when that fails it builds the
 * database from a SQL script on disk, retests, and falls back to the configuration dialog. Last,
 * it compares the assembly version with the database version to decide whether this is a first
 * upgrade load, which picks the status text and form height. Cancelling a dialog or declining the
 * upgrade prompt ends in Application.Exit and a false result.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;

using System.Text.RegularExpressions;
using System.Data.SqlClient;
using ExceptionHandling = Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Empregador = BrimeNo.GerenciadorRep.Bi.Dominio.Empregador;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Forms
{
    using ManutencaoDB = BrimeNo.GerenciadorRep.Bi.Dominio.ManutencaoDB;

    public partial class SplashScreen : Form
    {
        bool _atualizouBase;
        bool _carregandoPrimeiraVez;

        public SplashScreen()
        {

            InitializeComponent();      
        }

        public void Show(string versao)
        {
            this.Show();
        }
        
        /// <summary>
        /// Steps run in a fixed order: settings, connection, script creation, retest, version
        /// check, layout. Each later step relies on the settings and connection settled by the
        /// earlier ones.
        /// </summary>
        public bool prgMain()
        {
            bool bSucesso = true;
            //Verificar se os parâmetros de configuração da base não estão preenchidos             
            try
            {
                ConfigBD_Entidade config = new ConfigBD_Entidade();

                ConfigBD_BI.VerificarArquivoIni();


                try
                {
                    config = ConfigBD_BI.getInstance();
                }
                catch (Exception ex)
                {
                    // If the settings cannot be loaded, the exception is logged through the
                    // "Politica Erro Tratado" policy and shown with its message as detail before
                    // exit is requested.
                    Mensagem msgErro = new Mensagem();
                    string strMsgStatus = Properties.Resources.errACONTECU_UM_ERRO_INESPERADO_APLIC_FECHADA;
                    ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                    string strDetalheErro = ex.Message.ToString();

                    msgErro.Titulo = "Rep";
                    msgErro.MensagemStatus = strMsgStatus;
                    msgErro.TipoMensagem = TipoMensagem.Erro;
                    msgErro.DetalheErro = strDetalheErro;

                    frmMensagem msg = new frmMensagem();
                    msg.StartPosition = FormStartPosition.CenterScreen;
                    msg.ShowDialog(msgErro, null);
                    Application.Exit();
                }                
                // A null field would throw here, and the outer catch below would report that.
                if (config.serverDB.Equals(string.Empty))
                {
                    bSucesso = false;
                }
                if (config.NomeBD.Equals(string.Empty))
                {
                    bSucesso = false;                   
                }
                
                // If either field is empty, the user must fill the settings in, and Cancel ends
                // the application.
                if (bSucesso == false)
                {
                    frmConfigDB formConf = new frmConfigDB();
                    formConf.exibeMsgErro = true;   //Nesse caso o usuário precisa preencher os dados para continuar a execução do sistema.
                    if (formConf.ShowDialog(config) == DialogResult.Cancel)
                    {
                        Application.Exit();
                        return false;
                    }
                }
                // Starts at -1 so that an exception from the connection test is treated the same
                // as a failed test; any negative value means no usable connection.
                int iret = -1;
                try
                {
                    iret = ManutencaoDB.TestarConexaoDB();
                }
                catch (Exception)
                {
                }
                if (iret < 0)
                {
                    //Recupera o script para criação do BD
                    bool OrcajaSP_CriarBD = true;
                    if (OrcajaSP_CriarBD)
                    {
                        // The script path is relative to the application folder, e.g. C:\App\
                        // gives C:\App\DB\Script\SQL SERVER\CriaDataBaseDriverRepBrimeno.sql.
                        string directory = System.AppDomain.CurrentDomain.BaseDirectory;
                        string scriptPath = System.IO.Path.Combine(directory, @"DB\Script\SQL SERVER\CriaDataBaseDriverRepBrimeno.sql");

                        if (!System.IO.File.Exists(scriptPath))
                        {
                            // With no script, only the configuration dialog is left; Cancel exits.
                            MessageBox.Show("Arquivo do script não encontrado.");
                            frmConfigDB formConf = new frmConfigDB();
                            formConf.exibeMsgErro = true;   //Nesse caso o usuário precisa preencher os dados para continuar a execução do sistema.
                            if (formConf.ShowDialog(config) == DialogResult.Cancel)
                            {
                                Application.Exit();
                                return false;
                            }
                            // No script to run: the checks start again with the settings just saved.
                            return prgMain();
                        }
                        
                        string script = System.IO.File.ReadAllText(scriptPath);

                        // Separa os comandos usando o "GO"
                        string[] commands = Regex.Split(script, @"^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Multiline);


                        // The script runs against master on the local SQL Express instance with
                        // Windows authentication, whatever server the saved settings name.
                        string connectionString = @"Server=localhost\sqlexpress;Integrated Security=true;Initial Catalog=master";
                        
                        //Não usa o linq para ter compatibilidade com o .net 2.0
                        try
                        {
                            using (SqlConnection conn = new SqlConnection(connectionString))
                            {
                                conn.Open();

                                // Batches run in script order on one open connection. The first
                                // batch that throws stops the loop, and the batches after it are
                                // not run.
                                for (int i = 0 ; i < commands.Length ; i++)
                                {
                                    string command = commands[i];

                                    if (!string.IsNullOrEmpty(command))
                                    {
                                        using (SqlCommand cmd = new SqlCommand(command, conn))
                                        {
                                            try
                                            {
                                                cmd.ExecuteNonQuery();
                                            }
                                            catch
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // Retest after the script so that iret reflects whether the new
                            // database is reachable; if opening the connection or the retest
                            // throws, iret keeps its earlier value.
                            iret = ManutencaoDB.TestarConexaoDB();
                        }
                        catch (Exception)
                        {
                        }                        
                    }
                }
                // Still no connection: the user edits the settings again; on OK the method goes on
                // to read the database version.
                if (iret < 0)
                {
                    frmConfigDB formConf = new frmConfigDB();
                    formConf.exibeMsgErro = true;   //Nesse caso o usuário precisa preencher os dados para continuar a execução do sistema.
                    if (formConf.ShowDialog(config) == DialogResult.Cancel)
                    {
                        Application.Exit();
                        return false;
                    }
                    
                }
                //Verificar se é a primeira vez que a aplicação está sendo carregada
                int iVersaoDB = int.Parse(AtualizadorBI.RecuperarVersaoBD().Replace(".", ""));

                _carregandoPrimeiraVez = false;
                if (Assembly.GetExecutingAssembly().GetName().Version.ToString().Equals("2.0.0.0"))
                {
                    if (iVersaoDB != 2000)
                    {
                        Empregador empregador = new Empregador();
                        int iQtdadeEmpregadores = empregador.PesquisarQuatidadeEmpregadores();

                        // The confirmation prompt appears only when employers already exist; with
                        // none, the upgrade load goes ahead without asking.
                        if (iQtdadeEmpregadores > 0)
                        {
                            Mensagem msg = new Mensagem();
                            string strMsgStatus = Properties.Resources.msgAVISO_PRIMEIRA_ATUALIZACAO_REP_PLUS;

                            msg.Titulo = "Driver Rep Brimeno";
                            msg.MensagemStatus = strMsgStatus;
                            msg.TipoMensagem = TipoMensagem.Confirmacao;
                            msg.DetalheErro = null;

                            frmMensagem frm = new frmMensagem();
                            frm.StartPosition = FormStartPosition.CenterScreen;
                            DialogResult opcao = frm.ShowDialog(msg, null, 260);

                            // Any answer but Yes stops startup.
                            if (opcao != DialogResult.Yes)
                            {
                                Application.Exit();
                                return false;
                            }
                        }
                        _carregandoPrimeiraVez = true;                        
                    }
                }

                // Both status controls become visible here. The upgrade case keeps the taller 352
                // form, while a normal load shrinks it to 335 and moves the bar to 300 with a
                // one-line label.
                this.Height = 352;
                lblStatus.Visible = true;
                prbStatus.Visible = true;
                if (_carregandoPrimeiraVez)
                {
                    lblStatus.Text = Properties.Resources.msgAVISO_SPLASH_AGUARDE_ATUALIZANDO_BANCO_DE_DADOS;
                    this.Height = 352;
                }
                else
                {
                    lblStatus.Text = Properties.Resources.msgAVISO_SPLASH_AGUARDE_CARREGANDO_BANCO_DE_DADOS;
                    this.Height = 335;
                    prbStatus.Top = 300;
                    lblStatus.Height = 15;
                }
            }           
            catch (Exception ex)
            {
                Mensagem msgErro = new Mensagem();
                string strMsgStatus = Properties.Resources.errACONTECU_UM_ERRO_INESPERADO_APLIC_FECHADA;
                ExceptionHandling.ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");
                // The detail uses the inner exception's "mensagem" data entry when present and an
                // empty string otherwise, followed by the outer message, both fed into the
                // errACONTECEU_ERRO format.
                string strMensagemInterna = (ex.InnerException != null && ex.InnerException.Data["mensagem"] != null)
                    ? ex.InnerException.Data["mensagem"].ToString()
                    : string.Empty;
                string strDetalheErro = string.Format(Properties.Resources.errACONTECEU_ERRO, strMensagemInterna, ex.Message.ToString());

                msgErro.Titulo = "Rep";
                msgErro.MensagemStatus = strMsgStatus;
                msgErro.TipoMensagem = TipoMensagem.Erro;
                msgErro.DetalheErro = strDetalheErro;

                frmMensagem msg = new frmMensagem();
                msg.StartPosition = FormStartPosition.CenterScreen;
                msg.ShowDialog(msgErro, null);
                Application.Exit();
            }
            return true;
        }

        private void SplashScreen_Load(object sender, EventArgs e)
        {

        }

        private void imgSplash_Click(object sender, EventArgs e)
        {

        }       
    }
}
