/*
 * Implements the main window's actions: deleting a REP, opening the communication window, menu and
 * button handlers, tray minimize and restore, and two fixed layouts. Every message box follows the
 * same sequence: SetarMensagem fills the shared _mensagem, then a new frmMensagem shows it, so the
 * fill must come right before ShowDialog. After most dialogs close, the handlers reload the
 * employee update status list so the screen shows what changed. Errors go through ExceptionPolicy
 * and are shown in a message box unless the policy asks for a rethrow.
 */
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Bi.Controller;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Empregador = BrimeNo.GerenciadorRep.Bi.Entidade.Empregador;

	public partial class frmMainMulti : System.Windows.Forms.Form
	{

		/// <summary>
		/// Asks for confirmation, then deletes the REP held in _repEnt. Only a Yes answer
		/// continues, and the refresh steps run only when ExcluirRep returns true. Any other
		/// answer, or a failed deletion, leaves the lists untouched.
		/// </summary>
		private void AvisarExclusaoRep()
		{
			frmMensagem frmMensagem;
			// The two resource strings are joined before formatting, so the REP description
			// (_repEnt.Desc) fills a placeholder in whichever of them contains it.
			String mensagem = String.Format(Properties.Resources.msgAVISO_EXCLUIR_REP_AFD_EXCLUIDOS + "\r\n" + Properties.Resources.msgAVISO_EXCLUIR_REP, _repEnt.Desc);
			this.SetarMensagem(this.Text,
			                   mensagem,
			                   TipoMensagem.Confirmacao,
			                   null);
			frmMensagem = new frmMensagem();
			DialogResult dialog = frmMensagem.ShowDialog(_mensagem, this);

			if (Equals(dialog, DialogResult.Yes))
			{
					// Repaints the form right away, so the closed confirmation dialog does not
					// stay drawn while the deletion runs.
					this.Update();
					
					if (ExcluirRep() == true)
					{

						mensagem = Properties.Resources.msgAVISO_EXCLUSAO_REALIZADA;
						frmMensagem = new frmMensagem();
						this.SetarMensagem(this.Text,
						                   mensagem,
						                   TipoMensagem.Concluido,
						                   null);
						frmMensagem.ShowDialog(_mensagem, this);

						// Refreshes run in this order: the local REP list and its grid first, then
						// the automatic collection check, then the business-layer REP and AFD
						// updates, and finally the status list.
						AtualizarListaRep();
						PreencherGridRep();

						// Runs after the deletion so the REP count it queries no longer includes
						// the removed REP. Deleting the last REP therefore switches automatic
						// collection off.
						mensagem = VerificaColetaAutoNenhumREP();
						MultiGerenciadorBI.AtualizaRep();
						MultiGerenciadorBI.AtualizarArquivoAFD();
						AtualizarListaStatusEmpregado();
					}
			}
		}

		/// <summary>
		/// Switches collection off when no REPs are left. This happens only when automatic or
		/// scheduled collection is enabled and PesquisarRepsSenior(true) returns zero rows. Both
		/// flags are then cleared on the shared _coletaAutomatica object and saved, so later reads
		/// of that object also see collection off. Returns the warning text, or an empty string
		/// when nothing changed.
		/// </summary>
		public String VerificaColetaAutoNenhumREP()
		{			
			String msg = String.Empty;
			if (_coletaAutomatica.ColetaAutoHabilitada == true || _coletaAutomatica.ColetaProgHabilitada == true) 
			{
				Bi.Dominio.RepBase repBase = new Bi.Dominio.RepBase();
				if(repBase.PesquisarRepsSenior(true).Count == 0)
				{
					msg = Properties.Resources.msgCOLETA_DESABILITADA_NENHUM_REP;
					
					frmMensagem frmMensagem = new frmMensagem();
					this.SetarMensagem(this.Text,
					                   msg,
					                   TipoMensagem.Aviso,
					                   null);
					frmMensagem.ShowDialog(_mensagem, this);

					_coletaAutomatica.ColetaProgHabilitada = false;
					_coletaAutomatica.ColetaAutoHabilitada = false;
					ColetaAutomaticaSenior.AlterarColetaAutomaticaSenior(_coletaAutomatica);
				}
			}
			return msg;
		}

		/// <summary>
		/// Applies three checks in order before opening the communication window: a registered REP,
		/// collection permission, and privilege 6. ConfiguracoesEmpregadosAlteracoes needs a REP
		/// Plus for the employer; every other type needs any REP.
		/// </summary>
		private void MostrarComunicacao(TipoComunicacao tipoComunicacao)
		{
            if (tipoComunicacao != TipoComunicacao.ConfiguracoesEmpregadosAlteracoes)
            {
                if (!VerificarPelosMenosUmRepCadastradoPorEmpregador())
                    return;
            }
			else if (!VerificarPelosMenosUmRepPlusCadastradoPorEmpregador())
				return;
						
			Bi.Entidade.ColetaAutomatica en = ColetaAutomaticaSenior.PesquisarColetaAutomatica();
//			verifica se maquina é o servidor de coleta ou se maquina está na lista de coletas
			if(ColetaAutomaticaSenior.PermissaoColeta() == false && en.Servidor == false)
			{
				String msg = Properties.Resources.msgSEM_PERMISSAO_OPERACAO;
				frmMensagem frmMensagem = new frmMensagem();
				this.SetarMensagem(this.Text,
				                   msg,
				                   TipoMensagem.Aviso,
				                   null);
				frmMensagem.ShowDialog(_mensagem, this);
				return;
			}
			if (GerenciarPrivilegioComunicacao(6, true))
			{
				// The company name passed to the communication window is read from the label on
				// screen, not from the employer object.
				String nomeEmpregador = this.lblTxtRazaoSocial.Text;
				frmComunicRep comunicacao = new frmComunicRep();
				comunicacao.ShowDialog(_cpfOperador,tipoComunicacao, this, _empregadorId, nomeEmpregador, _listaRep);
			}
			// Runs whether or not the privilege check let the window open.
			if (tipoComunicacao == TipoComunicacao.Configuracoes){
				AtualizarListaStatusEmpregado();
			}
		}
		
		private void MostrarSobre()
		{
			frmSobre sobre = new frmSobre();
			sobre.ShowDialog();
		}

		/// <summary>
		/// Overwrites all four fields of the single shared _mensagem on every call. Pass null for
		/// detalheErro when the message is not an error.
		/// </summary>
		private void SetarMensagem(String titulo, String mensagemStatus, TipoMensagem tipoMensagem, String detalheErro)
		{
			_mensagem.Titulo = titulo;
			_mensagem.MensagemStatus = mensagemStatus;
			_mensagem.TipoMensagem = tipoMensagem;
			_mensagem.DetalheErro = detalheErro;
		}

		/// <summary>
		/// Fills only indices 2, 3, 4, 5 and 7 of _pic; indices 0, 1 and 6 are not assigned here.
		/// </summary>
		private void SetarPictureBox()
		{
			_pic[2] = this.picEnviarConfiguracoes;
			_pic[3] = this.picLogo;
			_pic[4] = this.picAviso;
			_pic[5] = this.picAviso1;
			
			_pic[7] = this.picAviso4;
			
		}
		/*Desativa acesso rápido de alterar Senha 
		 * caso não haja usuários usando o software*/
		private void DesativarEventos()
		{
			// Sets Enabled both ways, so calling this again after an operator exists turns the
			// menu item back on.
			if(_temOperador != true){
				subMnAlterarSenha.Enabled = false;
				return;
			}
			subMnAlterarSenha.Enabled = true;
		}

		private void ChamarSiteBrimeNo()
		{
			// Starts a browser process with a fixed address. If starting it throws, the UI
			// exception policy decides whether to rethrow.
			try
			{
				System.Diagnostics.Process.Start("IExplore", "http://www.fabricante.example");	
			}
			
			catch (Exception e)
			{
				Boolean rethrow = ExceptionPolicy.HandleException(e, "Politica Ui");
				if (rethrow)
					throw;
				{
					String mensagem = Properties.Resources.errCONSULTAR;
					String detalheErro = String.Format(Properties.Resources.errACONTECEU_UM_ERRO_1,e.Message.ToString());
					frmMensagem frmMensagem = new frmMensagem();
					this.SetarMensagem(this.Text,
					                   mensagem,
					                   TipoMensagem.Erro,
					                   detalheErro);
					frmMensagem.ShowDialog(_mensagem, this);
				}
			}
		}
		
		/// <summary>
		/// Public so that code outside this form can close the main window.
		/// </summary>
		public void FecharMain()
		{
			this.Close();
		}

		private void mnAjuda_Click(object sender, EventArgs e)
		{
			this.MostrarSobre();
		}

		private void configurarSqlServerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (GerenciarPrivilegioAcessoMenu(Privilegio.ConfigurarBackend))
			{
				frmConfigDB frmConfigDB = new frmConfigDB();
				frmConfigDB.ShowDialog(ConfigBD_BI.getInstance());
				// Clears the user count and re-runs the Load handler, so every list is reloaded
				// from the database settings just saved.
				lblTotUsuarios.Text = "";
				frmMainMulti_Load(sender,e);
			}
		}		
		private void geraisToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (GerenciarPrivilegioAcessoMenu(Privilegio.ConfigurarBackend))
			{
				FormsEnhanced.frmConfiguracoesGeraisCadastro frmConfiguracoesGerais = new FormsEnhanced.frmConfiguracoesGeraisCadastro();
				frmConfiguracoesGerais.ShowDialog();
				// Re-reads the collection settings after the dialog closes, so a change to paper
				// status checking takes effect without a restart.
				Bi.Entidade.ColetaAutomatica coletaAutomatica = ColetaAutomaticaSenior.PesquisarColetaAutomatica();
				_verificarStatusPapelAutomatico = coletaAutomatica.VerificarStatusPapel;
			}
		}

		private void btnEnviarAlteracoes_Click(object sender, EventArgs e)
		{
			String mensagem = Properties.Resources.msgENVIAR_ALTERACOES_REP_PLUS;
			frmMensagem frmMensagem = new frmMensagem();
			this.SetarMensagem(this.Text,
			                   mensagem,
			                   TipoMensagem.Confirmacao,
			                   null);

			DialogResult dialog = frmMensagem.ShowDialog(_mensagem, this);
			// Only Cancel stops here; any other dialog result goes on to send the changes.
			if (dialog == DialogResult.Cancel)
				return;

			
			// Sends the employee changes that are waiting for REP Plus devices, then reloads the
			// statuses so sent items show their new state.
			this.MostrarComunicacao(TipoComunicacao.ConfiguracoesEmpregadosAlteracoes);
			this.AtualizarListaStatusEmpregado();
		}
		
		/// <summary>
		/// Loads the update statuses for the selected employer into _listaStatusAtualizacao. When
		/// no employer is selected, SelectedIndex is -1 and id 0 is queried.
		/// </summary>
		private void AtualizarListaStatusEmpregado()
		{
			try {
				// The short pause followed by DoEvents lets pending paint and input messages run
				// before the database query blocks the UI thread.
				Thread.Sleep(100);
				Application.DoEvents();
				Int32 empregadorId = 0;
				if (cboMainEmpregador.SelectedIndex != -1)
				{
					empregadorId = ((Empregador)cboMainEmpregador.SelectedItem).EmpregadorId;
				}

				Bi.Dominio.StatusAtualizacao statusAtualizacao = new Bi.Dominio.StatusAtualizacao();
				_listaStatusAtualizacao = statusAtualizacao.PesquisarTodosStatusAtualizacaoNoBD(empregadorId);	
				Application.DoEvents();
			} catch (AppBrimenoException e)
			{
				// Trata a exceção de acordo com a politica de exceção
				Boolean rethrow = ExceptionPolicy.HandleException(e, "Politica Erro Tratado");
				
				String mensagem = Properties.Resources.errCONSULTAR;
				// Expects the inner exception to be present and to carry a "mensagem" entry in its
				// Data dictionary. This message box is shown whatever the handled-error policy
				// returns.
				String detalheErro = String.Format(Properties.Resources.errACONTECEU_ERRO,
				                                   e.InnerException.Data["mensagem"].ToString(),
				                                   e.Message.ToString());
				frmMensagem frmMensagem = new frmMensagem();
				this.SetarMensagem(this.Text,
				                   mensagem,
				                   TipoMensagem.Erro,
				                   detalheErro);
				frmMensagem.ShowDialog(_mensagem, this);
			}
			catch (Exception e)
			{
				// For other exceptions, the UI policy decides between rethrowing and showing the
				// generic error box in the block below.
				Boolean rethrow = ExceptionPolicy.HandleException(e, "Politica Ui");
				if (rethrow)
					throw;
				{
					String mensagem = Properties.Resources.errCONSULTAR;
					String detalheErro = String.Format(Properties.Resources.errACONTECEU_UM_ERRO_1,
					                                   e.Message.ToString());
					frmMensagem frmMensagem = new frmMensagem();
					this.SetarMensagem(this.Text,
					                   mensagem,
					                   TipoMensagem.Erro,
					                   detalheErro);
					frmMensagem.ShowDialog(_mensagem, this);
				}
			}
		}

		/// <summary>
		/// Removes stored update statuses through the domain object. Errors are reported in the
		/// same two ways as in AtualizarListaStatusEmpregado.
		/// </summary>
		private void ExcluirListaStatusEmpregado()
		{
			try
			{
				Bi.Dominio.StatusAtualizacao statusAtualizacao = new Bi.Dominio.StatusAtualizacao();
				statusAtualizacao.ExluirStatusAtualizacaoNoBD();	
			}
			catch (AppBrimenoException e)
			{
				// Trata a exceção de acordo com a politica de exceção
				Boolean rethrow = ExceptionPolicy.HandleException(e, "Politica Erro Tratado");
				
				String mensagem = Properties.Resources.errCONSULTAR;
				String detalheErro = String.Format(Properties.Resources.errACONTECEU_ERRO,
				                                   e.InnerException.Data["mensagem"].ToString(),
				                                   e.Message.ToString());
				frmMensagem frmMensagem = new frmMensagem();
				this.SetarMensagem(this.Text,
				                   mensagem,
				                   TipoMensagem.Erro,
				                   detalheErro);
				frmMensagem.ShowDialog(_mensagem, this);
			}
			catch (Exception e)
			{
				Boolean rethrow = ExceptionPolicy.HandleException(e, "Politica Ui");
				if (rethrow)
					throw;
				{
					String mensagem = Properties.Resources.errCONSULTAR;
					String detalheErro = String.Format(Properties.Resources.errACONTECEU_UM_ERRO_1,
					                                   e.Message.ToString());
					frmMensagem frmMensagem = new frmMensagem();
					this.SetarMensagem(this.Text,
					                   mensagem,
					                   TipoMensagem.Erro,
					                   detalheErro);
					frmMensagem.ShowDialog(_mensagem, this);
				}
			}
		}

		private void cboRepsAtualizacoes_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AtualizarListaStatusEmpregado();
		}

		private void dgvRep_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
		{
			// Only the row at e.RowIndex is examined. The cast requires cell 6 to hold a boxed
			// Int32. For active REPs, the value in cell 8 replaces what cell 2 shows.
			if ((Int32)this.dgvRep.Rows[e.RowIndex].Cells[6].Value == (Int32)RepStatus.Ativo)
			{
				this.dgvRep.Rows[e.RowIndex].Cells[2].Value = this.dgvRep.Rows[e.RowIndex].Cells[8].Value;
			}
		}

		private void configurarEnvioDeTemplatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FormsEnhanced.frmConfigurarEnvioTemplate frmConfigurarEnvioTemplate = new FormsEnhanced.frmConfigurarEnvioTemplate();
			frmConfigurarEnvioTemplate.ShowDialog();
		}
		
		/// <summary>
		/// Records this machine as the collection server. The name is upper-cased and trimmed, for
		/// example " pc01 " becomes "PC01". Any exception is swallowed, so a failure leaves the
		/// settings unchanged and gives no message.
		/// </summary>
		private void ConfigurarSomenteServico()
		{
			Bi.Entidade.ColetaAutomatica nodoEntidade = new Bi.Entidade.ColetaAutomatica();
			ColetaAutomaticaSenior nodo = new ColetaAutomaticaSenior();	
			try{
				nodoEntidade.NomeMaquina = System.Environment.MachineName.ToUpper().Trim();
				nodoEntidade.Servidor = true;
				ColetaAutomaticaSenior.ConfigurarSomenteServico(nodoEntidade);
			}catch(Exception){}
		}

		private void cboRep_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.AtualizarEmpregado();
		}

		/// <summary>
		/// Called from a worker thread, this marshals the list refresh to the UI thread with
		/// Invoke, which blocks until the refresh finishes. On the UI thread it refreshes directly.
		/// </summary>
		private void AtualizarEmpregado()
		{
			
			if (this.InvokeRequired == true)
			{
				MethodInvoker Atualizar = new MethodInvoker(this.AtualizarListaEmpregado);
				this.Invoke(Atualizar);
				return;
			}
			this.AtualizarListaEmpregado();
		}

		private void grbInformacoes_Enter(object sender, EventArgs e)
		{

		}

		private void txtInformativo01_Click(object sender, EventArgs e)
		{

		}

		private void btnBackupDigitais_Click(object sender, EventArgs e)
		{ 
			Empregador empregador = (Empregador)cboMainEmpregador.SelectedItem;
			frmMensagem frm;
			// A null selection falls into the same warning as an employer with no biometric REP,
			// because the null check short-circuits before the database lookup.
			if((empregador != null) && (Bi.Dominio.RepBase.EmpregadorPossuiRepBIO(empregador.EmpregadorId)))
			{
				MostrarComunicacao(TipoComunicacao.Biometrica);
			}
			else{
				String msg =Properties.Resources.msgEMPREGADOR_NAO_POSSUI_REP_BIO;
				frm = new frmMensagem();
				this.SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
				frm.ShowDialog(_mensagem, this);
			}

		}
		private void btnPesquisarEmpregado_Click(object sender, EventArgs e)
		{
			Empregador emp = (Empregador)cboMainEmpregador.SelectedItem;
			// With no employer selected, a warning is shown and the method returns before the
			// refreshes at the end. Those refreshes run only after the search dialog closes.
			if(emp != null){
				frmPesquisaEmpregado pesquisaEmpregado = new frmPesquisaEmpregado(emp,_temOperador);
				pesquisaEmpregado.ShowDialog();
			}
			else{
				String msg = Properties.Resources.msgCADASTRAR_PELOS_MENOS_UM_EMPREGADOR_PESQUISA_EMPREGADO;
				frmMensagem frm = new frmMensagem();
				this.SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
				frm.ShowDialog(_mensagem, this);				
				return;
			}
			AtualizarEmpregado();
			PreencherGridEmpregados();
			AtualizarListaStatusEmpregado();
		}
		
		private void seniorToolStripMenuItem_Click(object sender, EventArgs e)
		{
						
			Senior.frmConfigSenior conf = new Senior.frmConfigSenior();
			conf.ShowDialog();
			ColetaAutomaticaSenior.PesquisarColetaAutomatica();
		}
		
		private void configuraçõesDeRedeAvançadasRepToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.MostrarComunicacao(TipoComunicacao.ConfigRepClient);
		}
		
		private void gerarAFDRepAToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Bi.Entidade.ColetaAutomatica col =  Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();
				// When the settings name a collection server and this machine's name does not
				// match it, AFD generation is refused. The privilege and REP checks come only
				// after that.
				if (col.Servidor == true && EnvironmentHelper.VerifyMachineName(col.NomeMaquina) == false)
			{
				String msg = "Esta operação deve ser realizada no computador onde está instalado o serviço do Gerenciador.";
				frmMensagem frm = new frmMensagem();
				this.SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
				frm.ShowDialog(_mensagem, this);
				return;
			}
			if (this.GerenciarPrivilegioAcessoMenu(Privilegio.Comunicar))
			{
				if (!VerificarPelosMenosUmRepCadastradoPorEmpregador())
					return;

				frmGerarAFDRepA GerarAFD = new frmGerarAFDRepA();
				GerarAFD.ShowDialog();
			}
		}
		
		private void frmMainMulti_Resize(object sender, EventArgs e)
		{
			// Minimizing hides the window from the taskbar and shows a tray balloon with a 10000
			// ms timeout. Only a double-click on the tray icon brings the window back.
			if(WindowState == FormWindowState.Minimized)
			{
				this.Hide();
				notificacaoGerenciadorREP.ShowBalloonTip(10000);
			}
		}
		
		private void notificacaoGerenciadorREP_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			
			// Show is called before the state is reset to Normal, so the window is visible when it
			// is restored.
			this.Show();
			WindowState = FormWindowState.Normal;
		}

		private void frmMainMulti_Shown(object sender, EventArgs e)
		{
			/*Caso a resolução do monitor for menor que a resolução da tela do frmMainMulti (896x728),
			 * o formulário é ajustado para a resolução 800x600 */
			if (SystemInformation.PrimaryMonitorSize.Height < 700)
				AjustaFrmMainMulti900x600();
			else
				AjustaFrmMainMulti1024x768();
		}
			
		/// <summary>
		/// Places every control at fixed absolute coordinates. A control added to the form must be
		/// positioned in this method and in the compact layout method as well.
		/// </summary>
		private void AjustaFrmMainMulti1024x768()
		{
			this.Size = new Size(896, 728);
			panelMain.Location = new Point(9, 60);
			panelMain.Size = new Size(869, 624);
			tabConfiguracao.Size = new Size(855, 617);
			tabGeral.Size = new Size(847, 588);
			grpIdentificacao.Size = new Size(572, 573);
			// Sub group Empregador
			grbEmpregador.Location = new Point (23,28);
			grbEmpregador.Size = new Size(535, 216);
			lblEmpregadorDesc.Location = new Point (20,53);
			lblEmpregador.Location = new Point (150,53);
			lblRazaoSocial.Location = new Point (20,88);
			lblTxtRazaoSocial.Location = new Point (150,88);
			lblCnpj.Location = new Point(20,121);
			lblTxtCnpj.Location = new Point(150,121);
			lblCei.Location = new Point (20,154);
			lblTxtCei.Location = new Point (150,154);
			//linha01
			lblTitulo01.Location = new Point(8,272);
			linha01.Location = new Point (11,304);
			linha01.Size = new Size(547,1);
			//lbl e pics
			lblUtilizeAtalhos.Location = new Point(9,321);
			picEnviarConfiguracoes.Location = new Point(197,360);
			lblEnviarConfiguracoes.Location = new Point(248,376);
			//grbInformacoes
			grbInformacoes.Location = new Point(585,6);
			grbInformacoes.Size = new Size(256,572);
			// linha02
			lblTitulo02.Location = new Point (6,38);
			linha02.Location = new Point (6,64);
			// lbl e pics
			txtInformativo02.Location = new Point(10,69);
			linkBrimeNo.Location = new Point(6,124);
			picLogo.Location = new Point(160,487);
			// TabControle Acesso
			lblTituloControleAcesso.Location = new Point(5,5);
			linhaControleAcesso.Location = new Point(5,24);
			grbListaAcesso.Location = new Point(8,45);
			grbListaAcesso.Size = new Size(830,455);
			dgvListaAcesso.Location = new Point(12,25);
			dgvListaAcesso.Size = new Size(806,373);
			btnPesquisarEmpregado.Location = new Point (600,417);
			// TabControle REP
			lblTituloRep.Location = new Point(5,5);
			linhaRep.Location = new Point(5,24);
			grbRep.Location = new Point(8,59);
			grbRep.Size = new Size(835,446);
			dgvRep.Location = new Point(7,25);
			dgvRep.Size = new Size(822,372);
			// TabControle Backup Digitais
			lblTituloBio.Location = new Point(5,5);
			linhaBio.Location = new Point(5,24);
			grbBackupDigitais.Location = new Point(274,242);
			
			
		}
		/// <summary>
		/// Compact counterpart of the larger layout. It also moves lblAtualizandoUsuarios, which
		/// the larger layout leaves where the designer placed it.
		/// </summary>
		private void AjustaFrmMainMulti900x600()
		{
			Size = new Size(866, 551);
			panelMain.Location = new Point(3, 60);
			panelMain.Size = new Size(855, 458);
			tabConfiguracao.Size = new Size(849, 449);
			tabGeral.Size = new Size(841, 420);
			grpIdentificacao.Size = new Size(586, 408);
			// Sub group Empregador
			grbEmpregador.Location = new Point (10,20);
			grbEmpregador.Size = new Size(563,162);
			lblEmpregadorDesc.Location = new Point (20,37);
			lblEmpregador.Location = new Point (150,37);
			lblRazaoSocial.Location = new Point (20,71);
			lblTxtRazaoSocial.Location = new Point (150,71);
			lblCnpj.Location = new Point(20,104);
			lblTxtCnpj.Location = new Point(150,104);
			lblCei.Location = new Point (20,137);
			lblTxtCei.Location = new Point (150,137);
			//linha01
			lblTitulo01.Location = new Point(6,191);
			linha01.Location = new Point (9,217);
			linha01.Size = new Size(530,1);
			//lbl e pics
			lblUtilizeAtalhos.Location = new Point(7,226);
			picEnviarConfiguracoes.Location = new Point(195,301);
			lblEnviarConfiguracoes.Location = new Point(246,317);
			//grbInformacoes
			grbInformacoes.Location = new Point(598,7);
			grbInformacoes.Size = new Size(237,408);
			// linha02
			lblTitulo02.Location = new Point (6,174);
			linha02.Location = new Point (10,200);
			// lbl e pics
			txtInformativo02.Location = new Point(10,205);
			linkBrimeNo.Location = new Point(13,260);
			picLogo.Location = new Point(146,319);
			// TabControle Acesso
			lblTituloControleAcesso.Location = new Point(5,5);
			linhaControleAcesso.Location = new Point(5,24);
			grbListaAcesso.Location = new Point(6,31);
			grbListaAcesso.Size = new Size(829,336);
			dgvListaAcesso.Location = new Point(19,25);
			dgvListaAcesso.Size = new Size(789,262);
			btnPesquisarEmpregado.Location = new Point (576,290);
			lblAtualizandoUsuarios.Location = new Point(6,385);
			// TabControle REP
			lblTituloRep.Location = new Point(5,5);
			linhaRep.Location = new Point(5,24);
			grbRep.Location = new Point(4,31);
			grbRep.Size = new Size(833,341);
			dgvRep.Location = new Point(5,25);
			dgvRep.Size = new Size(823,262);
			// TabControle Backup Digitais
			lblTituloBio.Location = new Point(5,5);
			linhaBio.Location = new Point(5,24);
			grbBackupDigitais.Location = new Point(266,158);
		}
		/* FIM Ajustes 800x600 */

		private void lblEmpregador_Click(object sender, EventArgs e)
		{

		}

		private void grbEmpregador_Enter(object sender, EventArgs e)
		{

		}

		private void lblCei_Click(object sender, EventArgs e)
		{

		}

		private void dgvListaAcesso_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{

		}

		private void dgvRep_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{

		}

		/// <summary>
		/// Releases the designer's component container, when there is one, only on an explicit
		/// dispose, then lets the base form release the window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
