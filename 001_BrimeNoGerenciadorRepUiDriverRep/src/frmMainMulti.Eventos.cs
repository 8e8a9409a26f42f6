/*
 * Event handlers and helpers for the main multi-employer window: the employer combo, the REP and
 * employee grids, the menu items, the REP registration dialogs and grid refreshes that may come
 * from another thread. They share form fields such as _empregadorId, _listaRep, listaEmpregado,
 * _coletaAutomatica and _mensagem. After a dialog changes data, the usual order is to reload
 * _listaRep with AtualizarListaRep, rebind the grid with PreencherGridRep, then notify
 * MultiGerenciadorBI. Errors go through the Enterprise Library ExceptionPolicy first. If the
 * policy does not ask for a rethrow, SetarMensagem is called and a frmMensagem dialog is shown
 * with the shared _mensagem object.
 */
#region USINGS

using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Bi.Controller;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Management;
using System.ServiceProcess;
using System.Timers;
using System.Windows.Forms;
using BrimeNo.IxvaTix;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Dominio.TipoTerminal;


#endregion

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public partial class frmMainMulti : Form
    {
        #region "VARIÁVEIS"
        #endregion

        #region "MÉTODOS"

        /// <summary>
        /// Runs when the employer selection changes, including when CarregarComboEmpregador sets
        /// SelectedIndex in code. The selected item is cast to the employer entity and passed to
        /// SetarEmpregadorComAssociados. The Count guard makes an empty combo do nothing.
        /// </summary>
        private void cboMainEmpregador_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (cboMainEmpregador.Items.Count > 0)
                {
                    Bi.Entidade.Empregador ent = (Bi.Entidade.Empregador)cboMainEmpregador.SelectedItem;
                    SetarEmpregadorComAssociados(ent);
                }
            }
            catch (Exception ex)
            {
                // HandleException returns true when the "Politica Ui" policy wants the exception
                // propagated. The bare throw keeps the original stack trace, and the error dialog
                // below is then skipped.
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow)
                {
                    throw;
                }

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem frm = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm.ShowDialog(_mensagem, this);
            }
        }

        /// <summary>
        /// The employee entity is reset before any selection, so a click that is not on a data cell
        /// leaves _empregadoEnt as a new empty Empregado.
        /// </summary>
        private void dgvListaAcesso_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            _empregadoEnt = new Bi.Entidade.Empregado();
            string razaoSocial = lblTxtRazaoSocial.Text;

            // Header clicks report -1 for the row or the column, so only data cells select an
            // employee.
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                SetarEmpregado(e.RowIndex);
            }
        }

        private void dgvListaAcesso_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
        }

        private void dgvListaAcesso_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
        }

        /// <summary>
        /// Adds a new REP for the current employer through a modal registration form. When the form
        /// returns OK, automatic collection is turned off and the REP and employee data are
        /// reloaded.
        /// </summary>
        private void btnIncluirRep_Click(object sender, EventArgs e)
        {
            // Nothing happens when no employer exists to associate the REP with.
            if (NaoExisteEmpregadorCadastrado(AssociadoEmpregador.rep)) return;
            
            if (GerenciarPrivilegioIncluir((int)enmPrivilegios.Rep))
            {
                Bi.Dominio.Empregador empregador = new Bi.Dominio.Empregador();

                // With more than one employer registered, the user must confirm which employer the
                // new REP goes to. Any answer other than Yes cancels.
                if(empregador.PesquisarQuatidadeEmpregadores() > 1)
                {
                    frmMensagem frmMsg = new frmMensagem();
                    // The format arguments are a newline, the employer name shown in
                    // lblEmpregador, and another newline.
                    string msgConfirmacao = string.Format(Resources.msgAVISO_INCLUIR_REP, '\n', lblEmpregador.Text, '\n');
                    SetarMensagem(this.Text, msgConfirmacao, TipoMensagem.Confirmacao, null);
                    DialogResult result = frmMsg.ShowDialog(_mensagem, this);


                    if (!result.Equals(DialogResult.Yes))
                        return;
                }

                var razaoSocial = lblTxtRazaoSocial.Text;

                // A primary monitor shorter than 700 pixels gets the low-resolution form. Apart
                // from the form type, the two branches do the same work.
                if (System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height < 700)
                {
                    // aberto quando a resolução for menor ou igual a 800x600
                    frmModeloCadastroBaixaResolucao frm = new frmModeloCadastroBaixaResolucao();

                    // The configuration supplies the responsible person's CPF, which is passed on
                    // to the registration form.
                    ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();

                    // Inserir with a null REP entity opens the form empty, for a new REP tied to
                    // _empregadorId.
                    DialogResult result = frm.ShowDialog(TipoBotao.Inserir, null, this, _empregadorId, razaoSocial, config.CpfResponsavel);
                    
                    if (result == DialogResult.OK)
                    {

                        // When a REP is added, automatic and scheduled collection are both
                        // switched off and the change is saved, after the user has been warned. If
                        // neither was enabled, nothing is changed or saved.
                        if (_coletaAutomatica.ColetaAutoHabilitada || _coletaAutomatica.ColetaProgHabilitada)
                        {
                            string msg = Resources.msgCOLETA_DESABILITADA_NOVO_REP;

                            frmMensagem frmMsg = new frmMensagem();
                            SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                            frmMsg.ShowDialog(_mensagem, this);

                            _coletaAutomatica.ColetaProgHabilitada = false;
                            _coletaAutomatica.ColetaAutoHabilitada = false;
                            ColetaAutomaticaSenior.AlterarColetaAutomaticaSenior(_coletaAutomatica);
                        }

                        // _listaRep is reloaded before the grid is rebound. MultiGerenciadorBI is
                        // then told about the REP change and the AFD file.
                        AtualizarListaRep();
                        PreencherGridRep();
                        MultiGerenciadorBI.AtualizaRep();

                        MultiGerenciadorBI.AtualizarArquivoAFD();
                        PreencherGridEmpregados();
                    }
                }
                else
                {
                    // aberto quando a resolução for maior que 800x600
                    frmModeloCadastro frm = new frmModeloCadastro();

                    ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
                    

                    DialogResult result = frm.ShowDialog(TipoBotao.Inserir, null, this, _empregadorId, razaoSocial, config.CpfResponsavel);
                    // Abrir a tela de cadastro de REP com popup
                    if (result == DialogResult.OK)
                    {

                        if (_coletaAutomatica.ColetaAutoHabilitada || _coletaAutomatica.ColetaProgHabilitada)
                        {
                            string msg = Resources.msgCOLETA_DESABILITADA_NOVO_REP;

                            frmMensagem frmMsg = new frmMensagem();
                            SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                            frmMsg.ShowDialog(_mensagem, this);

                            _coletaAutomatica.ColetaProgHabilitada = false;
                            _coletaAutomatica.ColetaAutoHabilitada = false;
                            ColetaAutomaticaSenior.AlterarColetaAutomaticaSenior(_coletaAutomatica);
                        }

                        // atualizar o grid 
                        AtualizarListaRep();
                        PreencherGridRep();
                        MultiGerenciadorBI.AtualizaRep();

                        MultiGerenciadorBI.AtualizarArquivoAFD();
                        PreencherGridEmpregados();

                    }
                }
            }
        }

        /// <summary>
        /// Selects the clicked REP. A click on column 7, the edit icon set in
        /// dgvRep_CellFormatting, opens the edit form if the user has edit privilege. The employee
        /// grid is refilled after every click, including header clicks.
        /// </summary>
        private void dgvRep_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // _repEnt is reset first, so a header click leaves an empty RepBase selected.
            _repEnt = new RepBase();
            string razaoSocial = lblTxtRazaoSocial.Text;

            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                SetarRep(e.RowIndex);
            }

            //  - Alterar somente o rep.
            if (e.ColumnIndex == 7 && e.ColumnIndex >= 0 && e.RowIndex >= 0 && GerenciarPrivilegioEditar((int)enmPrivilegios.Rep))
            {
                // mostrar popup de alterar rep
                frmModeloCadastro frm = new frmModeloCadastro();

                ConfigSenior config = BrimeNo.MeldaLix.MeldaLix.getInstance().PesquisarConfiguracoes();
                // Alterar passes the selected _repEnt so the form opens pre-filled for editing.
                DialogResult result = frm.ShowDialog(TipoBotao.Alterar, _repEnt, this, _empregadorId, razaoSocial, config.CpfResponsavel);

                // The REP data is reloaded when the form returns either OK or None.
                if (result == DialogResult.OK || result == DialogResult.None)
                {
                    // atualizar o grid 
                    AtualizarListaRep();
                    PreencherGridRep();
                    MultiGerenciadorBI.AtualizaRep();

                    MultiGerenciadorBI.AtualizarArquivoAFD();
                }
            }
            PreencherGridEmpregados();
        }

        /// <summary>
        /// Every time a row is formatted, its column 7 is set to the edit icon and tooltip. This
        /// keeps the icon on rows that are added when the grid is rebound.
        /// </summary>
        private void dgvRep_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            dgvRep.Rows[e.RowIndex].Cells[7].Value = _icoAlterar;
            dgvRep.Rows[e.RowIndex].Cells[7].ToolTipText = Resources.msgGRID_ALTERAR;
        }

        /// <summary>
        /// The label and the picture next to it open the same clock communication.
        /// </summary>
        private void lblRelogio_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.Relogio);
        }

        private void picRelogio_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.Relogio);
        }

        /// <summary>
        /// After sending configurations, the REP list and grid are reloaded to show the new state.
        /// </summary>
        private void lblEnviarConfiguracoes_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.Configuracoes);

            AtualizarListaRep();
            PreencherGridRep();
        }

        private void picEnviarConfiguracoes_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.Configuracoes);

            AtualizarListaRep();
            PreencherGridRep();
        }

        /// <summary>
        /// After a collection, the REP list and grid are reloaded.
        /// </summary>
        private void lblColetar_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.ColetaAFD);

            AtualizarListaRep();
            PreencherGridRep();
        }

        private void picColetarDados_Click(object sender, EventArgs e)
        {
            MostrarComunicacao(TipoComunicacao.ColetaAFD);
        }

        /// <summary>
        /// Columns 4 and 5 of the file grid show a hand cursor. Any other cell, or the header area,
        /// restores the default cursor.
        /// </summary>
        private void dgvArquivo_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                if (e.ColumnIndex == 4 || e.ColumnIndex == 5)
                {
                    this.Cursor = Cursors.Hand;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void picLogo_Click(object sender, EventArgs e)
        {
            ChamarSiteBrimeNo();
        }

        private void linkBrimeNo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ChamarSiteBrimeNo();
        }

        /// <summary>
        /// Opens the employer editor if the user may access the Empregadores menu. On OK, the combo
        /// is reloaded and MultiGerenciadorBI is notified about employers and employees. The
        /// employee status list is refreshed whatever the dialog returns.
        /// </summary>
        private void subMnEmpregador_Click(object sender, EventArgs e)
        {

            if (GerenciarPrivilegioAcessoMenu((int)enmPrivilegios.Empregadores))
            {
                frmEmpregadorEnhanced frm = new frmEmpregadorEnhanced();

                try
                {
                    DialogResult result = frm.ShowDialog(true,this);

                    if (result == DialogResult.OK)
                    {
                        CarregarComboEmpregador();
                        MultiGerenciadorBI.AtualizaEmpregador();

                        MultiGerenciadorBI.AtualizaEmpregado();
                    }
                    AtualizarListaStatusEmpregado();
                }
                catch (AppBrimenoException ex)
                {
                    // Exceptions under "Politica Erro Tratado" are logged and never rethrown here.
                    // The user only sees a dialog.
                    ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");

                    string titulo = Resources.errCONSULTAR;
                    // This message format reads Data["mensagem"] from the inner exception. An
                    // AppBrimenoException reaching here is expected to carry an inner exception
                    // with that key.
                    string msg = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                    frmMensagem frm2 = new frmMensagem();
                    SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                    frm2.ShowDialog(_mensagem, this);
                }
                catch (Exception ex)
                {
                    bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                    if (reThrow)
                    {
                        throw;
                    }

                    string titulo = Resources.errCONSULTAR;
                    string msg = string.Format(Resources.errACONTECEU_ERRO_UI, ex.Message.ToString());
                    frmMensagem frm2 = new frmMensagem();
                    SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                    frm2.ShowDialog(_mensagem, this);
                }
            }
        }

        private void subMnOperadores_Click(object sender, EventArgs e)
        {
            // The operators menu is checked against the Empregadores privilege, the same one used
            // for the employer menu.
            if (GerenciarPrivilegioAcessoMenu((int)enmPrivilegios.Empregadores))
            {
                frmConsultaOperador frmConsulta = new frmConsultaOperador();
                frmConsulta.MostrarDialogo();
            }
        }

        private void subMnAlterarSenha_Click(object sender, EventArgs e)
        {
            frmAlterarSenha frm = new frmAlterarSenha();
            frm.ShowDialog();

        }

        private void mnSair_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void subMnSobre_Click(object sender, EventArgs e)
        {
            MostrarSobre();
        }

        /// <summary>
        /// Each theme is applied to both tab pages, passing the shared _pic array.
        /// </summary>
        private void subMnBranco_Click(object sender, EventArgs e)
        {
            Interface.SetarLayoutBrancoMulti(this, true, _pic, tabConfiguracao);
            Interface.SetarLayoutBrancoMulti(this, true, _pic, tabListaAcesso);
        }

        private void subMnPreto_Click(object sender, EventArgs e)
        {
            Interface.SetarLayoutPretoMulti(this, true, _pic,tabConfiguracao);
            Interface.SetarLayoutPretoMulti(this, true, _pic,tabListaAcesso);
        }

        private void subMnAzul_Click(object sender, EventArgs e)
        {
            Interface.SetarLayoutAzulMulti(this, true, _pic,tabConfiguracao);
            Interface.SetarLayoutAzulMulti(this, true, _pic,tabListaAcesso);
        }

        private void subMnHorarioDeVerao_Click(object sender, EventArgs e)
        {
            // Daylight-saving setup needs at least one registered REP and the Rep menu privilege.
            if (!VerificarPelosMenosUmRepCadastrado()) return;

            if (GerenciarPrivilegioAcessoMenu((int)enmPrivilegios.Rep))
            {
                frmHorarioVeraoCadastro frm = new frmHorarioVeraoCadastro();
                frm.ShowDialog();
            }
        }
        #endregion

        #region Eventos
        /// <summary>
        /// One-time setup of the shared form objects, background workers and timer.
        /// </summary>
        private void InicializarClasses()
        {
            // Eight slots are allocated for the picture boxes that the layout helpers receive as
            // _pic.
            _pic = new PictureBox[8];
            _mensagem = new Mensagem();

            BWorkerEnviarConfiguracoesRepSenior.WorkerSupportsCancellation = true;

            // Of the two workers, only the status worker gets its DoWork handler attached here.
            // Both allow cancellation.
            BWorkerSolicitarStatusRepSenior.DoWork += new DoWorkEventHandler(BWorkerSolicitarStatusRepSenior_DoWork);
            BWorkerSolicitarStatusRepSenior.WorkerSupportsCancellation = true;

            _horarioGerarArquivo = Bi.Dominio.HorarioGerarArquivoAFD.PesquisarHorarioGerarArquivoAFD();

            // AutoReset is false, so the timer raises Elapsed once per Start. It has to be started
            // again to fire another time.
            timerMultiGerenciador.Elapsed += new ElapsedEventHandler(timerMultiGerenciador_Elapsed);
            timerMultiGerenciador.AutoReset = false;
            timerMultiGerenciador.Start();


            MultiGerenciadorBI.RecuperaInstancia();

            
        }

        /// <summary>
        /// Called when a REP collection ends. When ColetaAutoIntervaloIndex is 25, the REP is
        /// released by its id. Otherwise this machine's communication record is removed, keyed by
        /// the upper-cased, trimmed machine name.
        /// </summary>
        private void ColetaAutomatica_OnNotificarColetaRepEncerrada(object sender, NotificarParaUsuarioEventArgs e)
        {
            if (_coletaAutomatica.ColetaAutoIntervaloIndex == 25)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
            }
            else
            {
                RepComunicacaoBI.ExcluirMaquinaComunicacao(Environment.MachineName.ToUpper().Trim());
            }

            // Both branches refresh the watchdog timestamp, so the time since the last collection
            // event is measured from here.
            _dtWatchDogColeta = DateTime.Now;
        }

        /// <summary>
        /// The start of a collection also refreshes the watchdog timestamp.
        /// </summary>
        private void GerenciadorColetaAFD_OnNotificarInicioColeta(object sender, NotificarParaUsuarioEventArgs e)
        {
            _dtWatchDogColeta = DateTime.Now;
        }


        private void frmMainMulti_FinalizouAtualizacao(object sender, EventArgs e)
        {
            AtualizaEmpregadorComCallback();
        }

        /// <summary>
        /// Refreshes the employer combo and the REP grid from any thread. Off the UI thread, both
        /// calls are queued with BeginInvoke without waiting, combo first. On the UI thread, the
        /// grid is filled first and then the combo.
        /// </summary>
        private void AtualizaEmpregadorComCallback()
        {
            if (this.InvokeRequired)
            {
                try
                {
                    // The empty argument array matches the parameterless target methods.
                    object[] args = new object[] { };
                    this.BeginInvoke(new AtualizaComboEmpregadorCallback(CarregarComboEmpregador), args);
                    this.BeginInvoke(new AtualizaGridRepCallback(PreencherGridRep), args);
                }
                catch (Exception)
                {
                }
                
            }
            else
            {
                PreencherGridRep();
                CarregarComboEmpregador();
            }
        }

        /// <summary>
        /// Off the UI thread, AtualizarEmpregado runs on the calling thread, and only the grid fill
        /// is queued to the UI thread. On the UI thread, the grid is rebound from data already
        /// loaded, without reloading it.
        /// </summary>
        private void AtualizaGridEmpregadoComCallback()
        {
            if(dgvListaAcesso.InvokeRequired)
            {
                AtualizarEmpregado();
                try
                {
                    object[] args = new object[] { };
                    this.BeginInvoke(new AtualizaGridCallback(PreencherGridEmpregados), args);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                PreencherGridEmpregados();
            }
        }

        /// <summary>
        /// Same pattern for REPs. _listaRep is reloaded on the calling thread, then
        /// PreencherGridRep is queued to the UI thread. On the UI thread, only the rebind happens.
        /// </summary>
        private void AtualizaGridRepComCallback()
        {
            if (dgvRep.InvokeRequired)
            {
                AtualizarListaRep();
                try
                {
                    object[] args = new object[] { };
                    this.BeginInvoke(new AtualizaGridCallback(PreencherGridRep), args);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                PreencherGridRep();
            }
        }

        /// <summary>
        /// Fixed positions in the image lists map to grid icons. imgGeral needs at least 2 images
        /// and imgStatusPapel at least 11, because index 10 is read and index 8 is not used here.
        /// </summary>
        private void SetarImagensGrid()
        {
            _icoAlterar = imgGeral.Images[0];
            // The delete image is turned into an Icon through a native icon handle taken from the
            // bitmap.
            _icoExcluir = Icon.FromHandle(((Bitmap)imgGeral.Images[1]).GetHicon());

            _imgImpressoraNivel1 = imgStatusPapel.Images[0];
            _imgImpressoraNivel2 = imgStatusPapel.Images[1];
            _imgImpressoraNivel3 = imgStatusPapel.Images[2];
            _imgImpressoraNivel4 = imgStatusPapel.Images[3];
            _imgImpressoraSemPapel = imgStatusPapel.Images[4];
            _imgImpressoraPapelEnroscado = imgStatusPapel.Images[5];
            _imgImpressoraAberta = imgStatusPapel.Images[6];
            _imgImpressoraNaoInstalada = imgStatusPapel.Images[7];
            _imgImpressoraOcupado = imgStatusPapel.Images[9];
            _imgImpressoraSemComunicacao = imgStatusPapel.Images[10];

        }
        /// <summary>
        /// Builds the tip list in display order (tips 1, 4, 6, 5) and starts _indexDicas at 1.
        /// </summary>
        private void InicializarDicas()
        {
            _indexDicas = 1;
            try
            {
                _lstDicas = new List<Dica>();

                Dica dica = new Dica();
                dica.Descricao = Resources.msgDICA_1;
                _lstDicas.Add(dica);

                dica = new Dica();
                dica.Descricao = Resources.msgDICA_4;
                _lstDicas.Add(dica);

                dica = new Dica();
                dica.Descricao = Resources.msgDICA_6;
                _lstDicas.Add(dica);

                dica = new Dica();
                dica.Descricao = Resources.msgDICA_5;
                _lstDicas.Add(dica);

            }
            catch (AppBrimenoException ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                frmMensagem frm2 = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm2.ShowDialog(_mensagem, this);
            }
            
            catch (Exception ex)
            {
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow)
                {
                    throw;
                }

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem frm = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm.ShowDialog(_mensagem, this);
            }
        }

        /// <summary>
        /// Hides the paper-status icon so that only the main notification icon shows the balloon.
        /// The text is set before the icon is shown, with a 60000 ms balloon timeout.
        /// </summary>
        private void AtualizaInicioNotifcacao(string tipoNotificacao)
        {
            notificacaoPapel.Visible = false;
            notificacaoSenior.Visible = false;
            // coloca em forma de string o tipo da notificacao
            notificacaoSenior.BalloonTipText = tipoNotificacao;
            notificacaoSenior.Visible = true;
            notificacaoSenior.ShowBalloonTip(60000);
        }

        /// <summary>
        /// Any error while hiding the icon is ignored.
        /// </summary>
        private void AtualizaTerminoNotifcacao(string tipoNotificacao)
        {
            try
            {
                notificacaoSenior.Visible = false;
            }
            catch
            {
                // nao fazer nada
            }
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Reloads the employer combo and keeps the previous choice by EmpregadorId. For example,
        /// if id 7 was selected and the new list has ids 3, 7 and 9, index 1 is selected. If 7 is
        /// gone, index 0 is selected. Setting SelectedIndex raises
        /// cboMainEmpregador_SelectedIndexChanged, which loads that employer.
        /// </summary>
        private void CarregarComboEmpregador()
        {
            SortableBindingList<Bi.Entidade.Empregador> lstEmpregador;
            var entidadeEmpregador = new Bi.Dominio.Empregador();
            lstEmpregador = entidadeEmpregador.PesquisarEmpregadoresComAssociadosSenior();

            Bi.Entidade.Empregador empregadorSelecionado = null;

            // The selection is read before Items.Clear, which drops it.
            if (cboMainEmpregador.Items.Count > 0)
            {
                empregadorSelecionado = (Bi.Entidade.Empregador)cboMainEmpregador.SelectedItem;
            }

            cboMainEmpregador.Items.Clear();
            foreach (Bi.Entidade.Empregador ent in lstEmpregador)
            {
                cboMainEmpregador.Items.Add(ent);
            }

            if (cboMainEmpregador.Items.Count > 0)
            {
                if (empregadorSelecionado != null)
                {
                    int index = 0;
                    bool foi = false;
                    foreach (Bi.Entidade.Empregador ent in cboMainEmpregador.Items)
                    {
                        if (ent.EmpregadorId == empregadorSelecionado.EmpregadorId)
                        {
                            cboMainEmpregador.SelectedIndex = index;
                            foi = true;
                            break;
                        }
                        index++;
                    }
                    if (!foi)
                    {
                        cboMainEmpregador.SelectedIndex = 0;
                    }
                }
                else
                {
                    cboMainEmpregador.SelectedIndex = 0;
                }
            }
            else
            {
                // With no employers left, the form data is cleared and each list that exists is
                // emptied, so the grids show nothing stale.
                LimparTodosDadosEmpregador();
                if (_listaArquivo != null)
                {
                    _listaArquivo.Clear();
                }
                if (listaEmpregado != null)
                {
                    listaEmpregado.Clear();
                }
                if (_listaRep != null)
                {
                    _listaRep.Clear();
                }
            }
        }

        /// <summary>
        /// Loads employees for the group of the REP selected in cboRep (rep.grupoId), stores the
        /// count in QtdEmpregadosGrid and refills the grid. If the query returns null, the grid and
        /// the count stay as they were.
        /// </summary>
        private void AtualizarListaEmpregado()
        {
            try
            {
                if (cboRep.Items.Count > 0 && cboRep.SelectedIndex >= 0)
                {
                    Bi.Dominio.Empregado cp = new Bi.Dominio.Empregado();

                    RepBase rep = (RepBase)cboRep.Items[cboRep.SelectedIndex];

                    if (rep != null)
                    {
                        listaEmpregado = cp.PesquisarEmpregadosPorEmpregadorSenior(rep.grupoId);
                        
                        
                        if (listaEmpregado != null)
                        {
                            QtdEmpregadosGrid = listaEmpregado.Count;
                            PreencherGridEmpregados();
                        }
                    }
                }
            }
            catch (AppBrimenoException ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                frmMensagem frm2 = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm2.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow)
                {
                    throw;
                }

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem frm = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm.ShowDialog(_mensagem, this);
            }
        }

        /// <summary>
        /// Deletes the update-status rows for the selected employee first, then the employee.
        /// Returns true only when the delete reports more than zero rows. After a handled
        /// exception, retorno stays 0, so the result is false once the dialog has been shown.
        /// </summary>
        private bool ExcluirEmpregado()
        {
            int retorno = 0;
            try
            {
                Bi.Dominio.Empregado entidadeEmp = new Bi.Dominio.Empregado();
                StatusAtualizacao sa = new StatusAtualizacao();
                sa.ExluirStatusAtualizacaoNoBDByEmpregadoId(_empregadoEnt.EmpregadoId);
                retorno = entidadeEmp.ExcluirEmpregadoPorEmpregador(_empregadoEnt)
                    ;
            }
            catch (AppBrimenoException ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");

                string titulo = Resources.errEXCLUIR;
                string msg = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                frmMensagem frm2 = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm2.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow)
                {
                    throw;
                }

                string titulo = Resources.errEXCLUIR;
                string msg = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem frm = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm.ShowDialog(_mensagem, this);
            }

            if (retorno > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Reloads _listaRep for _empregadorId. If the query returns null, _listaRep is left null.
        /// Errors are shown in a dialog unless the UI policy rethrows them.
        /// </summary>
        private void AtualizarListaRep()
        {
            try
            {
                TipoTerminal tipoTerminal = new TipoTerminal();
                _listaRep = tipoTerminal.PesquisarRepPorEmpregadorSenior(_empregadorId);

                if (_listaRep == null)
                {
                    return;
                }

                //NÃO PRECISA PREENCHER DE NOVO POIS FOI PEDIDO PARA NÃO RECARREGAR A GRID COLUNA DO NRS PORQUE ESTAVA SENDO RECARREGADA NOVAMENTE E CAUSAVA INTERFERENCIA NO QUE ESTAVA SENDO DIGITADO OU ESCOLHIDO PELO USUARIO
            }
            catch (AppBrimenoException ex)
            {
                ExceptionPolicy.HandleException(ex, "Politica Erro Tratado");

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_ERRO, ex.InnerException.Data["mensagem"].ToString(), ex.Message.ToString());
                frmMensagem frm2 = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm2.ShowDialog(_mensagem, this);
            }
            catch (Exception ex)
            {
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow)
                {
                    throw;
                }

                string titulo = Resources.errCONSULTAR;
                string msg = string.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
                frmMensagem frm = new frmMensagem();
                SetarMensagem(this.Text, titulo, TipoMensagem.Erro, msg);
                frm.ShowDialog(_mensagem, this);
            }
        }

        #endregion
    }

}
