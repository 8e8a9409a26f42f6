/*
 * Shows a modal grid of Reps for one employer, lets the user tick rows, and then runs one kind of
 * communication, chosen by TipoComunicacao, against each ticked Rep, writing a status per row. A
 * caller uses one of the ShowDialog overloads, which stores the employer, type and Rep list, sets
 * the caption, binds the grid filtered by type and opens the form; Load then ticks every row.
 * btnComunicar_Click turns the ticked rows into domain Rep objects, asks once for a responsible
 * CPF when Rep Plus units are involved, and opens the matching dialog for each Rep. AtualizarGrid
 * maps each dialog's integer result to a status text. For biometric Rep Plus units it waits for
 * the board type through two event handlers that set shared fields, which a message-pumping loop
 * polls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Printing;

using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;

using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ferramentas;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public partial class frmComunicRep : Form
    {
        //#####################################################################
        #region " Propriedades "
        private string _cpf_responsavel = "";

        /// <summary>
        /// Chooses the caption suffix, the grid filter, whether the auto-close checkbox is visible
        /// and which branch btnComunicar_Click runs; it is set only by the ShowDialog overloads.
        /// </summary>
        private TipoComunicacao _tipoComunicacao;

        /// <summary>
        /// A single message object reused by every dialog; SetarMensagem overwrites all four of its
        /// fields before each dialog is shown, so no text from an earlier message carries over.
        /// </summary>
        private Mensagem _mensagem;

        private String _razaoSocial;

        private int _idEmpregador;

        private frmMainMulti _frmMain;

        private bool _repPlus;

        private bool _excedeuLimiteEmpregados;

        /// <summary>
        /// The caller's list: it is bound directly to the grid for most types and is the source
        /// list that PreencherGrid filters for the biometric and Rep Plus views.
        /// </summary>
        private SortableBindingList<Bi.Entidade.RepBase> _listaRep;

        /// <summary>
        /// Rebuilt on every Comunicar click from the ticked rows, in grid order; the communication
        /// loops walk it in that same order.
        /// </summary>
        private List<Bi.Dominio.RepBase> _listaRepComunicacao;

        /// <summary>
        /// Filled in the ShowDialog overloads with the Reps that pass the
        /// ConfiguracoesEmpregadosAlteracoes filter, or with all Reps for other types; it is only
        /// appended to.
        /// </summary>
        private SortableBindingList<Bi.Entidade.RepBase> _listaRepSemUso = new SortableBindingList<Bi.Entidade.RepBase>();

        /// <summary>
        /// The board type reported for the biometric Rep Plus currently being handled; -1 means no
        /// answer yet and is the value the wait loop in btnComunicar_Click polls for. A value of
        /// 255 becomes result 7, which shows 'Não Biométrico'.
        /// </summary>
        private int _tipoPlacaFim = -1;
        /// <summary>
        /// Set to true by OnUpdateLblMsg when a FalhaConexaoBiometriaFIM notification arrives,
        /// which ends the wait loop early with a failure status.
        /// </summary>
        private bool _falhaConexao;
        #endregion

        //#####################################################################
        #region " Inicialização da Classe "
        public frmComunicRep()
        {
            // Builds the designer layout; the fixed column order it creates is what the numeric
            // Cells[...] indexes used below depend on.
            InitializeComponent();
        }
        /// <summary>
        /// Stores the inputs, fills _listaRepSemUso, sets the caption and the grid, then blocks in
        /// the modal Form.ShowDialog until the form closes. The responsible CPF starts empty with
        /// this overload, so the first Rep Plus unit triggers the CPF prompt.
        /// </summary>
        public void ShowDialog(TipoComunicacao tipoComunicacao, frmMainMulti frmMain, int idEmpregador, String razaoSocial, SortableBindingList<Bi.Entidade.RepBase> listaRep)
        {
            _frmMain = frmMain;

            _idEmpregador = idEmpregador;
            _razaoSocial = razaoSocial;
            _tipoComunicacao = tipoComunicacao;
            _listaRep = listaRep;

            foreach(Bi.Entidade.RepBase rep in listaRep)
            {
                // Only Rep Plus units (terminal id 13 or above) qualify for this type; every other
                // type keeps all Reps.
                if (_tipoComunicacao == TipoComunicacao.ConfiguracoesEmpregadosAlteracoes)
                {
                    if (isRepPlus(rep.TerminalId))
                    {
                        _listaRepSemUso.Add(rep);
                    }
                }
                else
                {
                    _listaRepSemUso.Add(rep);
                }
            }
            
            // The caption and the grid must be ready before the parameterless ShowDialog call,
            // because Load is raised inside that call and ticks the rows that are already bound.
            InicializarClasses();
            PreencherGrid();
            
            // Resolves to Form.ShowDialog(), so this method returns only after the user closes the
            // form.
            ShowDialog();
        }

        /// <summary>
        /// Same as the other overload, but it seeds the responsible CPF. A non-empty CPFOperador
        /// lets MostrarCpfResponsavel skip its prompt for as long as the value stays non-empty;
        /// null keeps the empty default.
        /// </summary>
        public void ShowDialog(String CPFOperador, TipoComunicacao tipoComunicacao, frmMainMulti frmMain, int idEmpregador, String razaoSocial, SortableBindingList<Bi.Entidade.RepBase> listaRep)
        {
            _frmMain = frmMain;

            _idEmpregador = idEmpregador;
            _razaoSocial = razaoSocial;
            _tipoComunicacao = tipoComunicacao;
            _listaRep = listaRep;
            if (CPFOperador != null)
            {
                _cpf_responsavel = CPFOperador;
            }
            

            foreach (Bi.Entidade.RepBase rep in listaRep)
            {
                if (_tipoComunicacao == TipoComunicacao.ConfiguracoesEmpregadosAlteracoes)
                {
                    if (isRepPlus(rep.TerminalId))
                    {
                        _listaRepSemUso.Add(rep);
                    }
                }
                else
                {
                    _listaRepSemUso.Add(rep);
                }
            }

            InicializarClasses();
            PreencherGrid();

            ShowDialog();
        }

        /// <summary>
        /// Creates the shared Mensagem and appends a type-specific suffix to the caption. Types
        /// without a case here, such as ConfiguracoesEmpregadosAlteracoes, keep only the designer
        /// caption.
        /// </summary>
        private void InicializarClasses()
        {
            _mensagem = new Mensagem();

            lblTxtRazaoSocial.Text = _razaoSocial;

            switch(_tipoComunicacao)
            {
                case TipoComunicacao.Coleta:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_COLETA;
                    break;
                case TipoComunicacao.Configuracoes:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_CONFIG;
                    break;
                case TipoComunicacao.Relogio:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_RELOGIO;
                    break;
                case TipoComunicacao.ColetaAFD:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_COLETA_AFD;
                    break;
                case TipoComunicacao.Biometrica:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_BIOMETRIA;
                    break;
                case TipoComunicacao.ConfigRepClient:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_REP_CLIENT;
                    break;
                case TipoComunicacao.HorarioVerao:
                    this.Text += " - " + Resources.msgTiPO_COMUNIC_HORARIO_VERAO;
                    break;
            }
        }

        /// <summary>
        /// Binds the grid to a filtered list or to the caller's list. AutoGenerateColumns is turned
        /// off before binding, so only the designer columns appear, each matched to the bound item
        /// through its DataPropertyName; the Status column has no such name and is written by code.
        /// </summary>
        private void PreencherGrid()
        {
            try
            {
                if (_tipoComunicacao == TipoComunicacao.Biometrica)
                {
                    // A new list is built so that filtering leaves the caller's list unchanged.
                    SortableBindingList<Bi.Entidade.RepBase> _repBiometrico = new SortableBindingList<Bi.Entidade.RepBase>();
                    foreach (Bi.Entidade.RepBase rep in _listaRep)
                    {
                        // Accepts terminal ids 1, 6, 7, 8, 11 and 12, plus any id from 13 up
                        // through isRepPlus; an id of 9, for example, is left out.
                        // btnComunicar_Click checks the same set again for each Rep.
                        if(rep.TerminalId == 1 || rep.TerminalId == 6 || rep.TerminalId == 7 || rep.TerminalId == 8
                            || rep.TerminalId == 11 || rep.TerminalId == 12 || isRepPlus(rep.TerminalId))
                        {
                            _repBiometrico.Add(rep);
                        }
                    }
                    //tipos de rep que possuem sensor biometrico
                    //Stardust500 = 1, BioOnline = 6, Prodata = 7, Fingerprint 25 = 8, Fingerprint 50 = 11, iDigital H100 = 12, Rep Plus = 13

                    dgvComunicRep.AutoGenerateColumns = false;
                    dgvComunicRep.DataSource = _repBiometrico;
                }
                else if(_tipoComunicacao == TipoComunicacao.ConfiguracoesEmpregadosAlteracoes) {
                    // Only Rep Plus units (id 13 or above) are listed for this type.
                    SortableBindingList<Bi.Entidade.RepBase> _repPlus = new SortableBindingList<Bi.Entidade.RepBase>();
                    foreach(Bi.Entidade.RepBase rep in _listaRep)
                    {
                        if(isRepPlus(rep.TerminalId))
                        {
                            _repPlus.Add(rep);
                        }
                    }

                    dgvComunicRep.AutoGenerateColumns = false;
                    dgvComunicRep.DataSource = _repPlus;
                }
                else
                {

                    dgvComunicRep.AutoGenerateColumns = false;
                    // All other types show every Rep that was passed in.
                    dgvComunicRep.DataSource = _listaRep;
                }
            }
            catch (Exception ex)
            {
                // The Enterprise Library policy named 'Politica Ui' decides whether to rethrow,
                // and 'throw;' keeps the original stack trace; otherwise the error is shown in a
                // frmMensagem owned by this form.
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow) { throw; }

                string tituloMsg = Resources.errCONSULTAR;
                string msg = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());

                frmMensagem tela = new frmMensagem();
                this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Erro, msg);
                tela.ShowDialog(this._mensagem, this);
            }
        }

        /// <summary>
        /// Overwrites every field of the shared _mensagem. It must be called right before each
        /// dialog is shown, because the same instance is passed to every dialog.
        /// </summary>
        private void SetarMensagem(String titulo, String mensagemStatus, TipoMensagem tipoMensagem, String detalheErro)
        {
            _mensagem.Titulo = titulo;
            _mensagem.MensagemStatus = mensagemStatus;
            _mensagem.TipoMensagem = tipoMensagem;
            _mensagem.DetalheErro = detalheErro;
        }

        /// <summary>
        /// Rebuilds _listaRepComunicacao from the rows whose check cell holds true. It reads the
        /// values by column position: 1 RepId, 3 Ip, 5 TerminalId, 6 Porta, 7 Numero, 8 TipoConexao
        /// and 9 Host. Reordering the designer columns would shift these indexes.
        /// </summary>
        private void SelecionarRepParaComunicacao()
        {
            // These are fixed constructor arguments: manual mode, empty dial strings, Gmt 0 and an
            // empty description. The grid's Gmt and Desc columns are not read here.
            Boolean manual = true;
            Int32 repId = 0;
            Int32 tipoTerminalId = 0;
            Int32 porta = 0;
            UInt16 numero = 0;
            String ip = "";
            String host = "";
            Int32 tipoConexaoId = 0;
            String linhaDiscagem = "";
            String codigoDiscagemDiretaADistancia = "";
            String desc = "";
            Int32 Gmt = 0;

            _listaRepComunicacao = new List<Bi.Dominio.RepBase>();
            Bi.Dominio.RepBase repBase = null;

            foreach (DataGridViewRow rw in dgvComunicRep.Rows)
            {
                DataGridViewCheckBoxCell ch = rw.Cells[0] as DataGridViewCheckBoxCell;

                // A row that was never ticked holds null and is skipped; an unticked row holds
                // false.
                if (ch.Value != null)
                {
                    Boolean comunicar = (Boolean)ch.Value;

                    if (comunicar)
                    {
                        // The unboxing casts need the bound properties to be exactly Int32 and
                        // UInt16, or an InvalidCastException is thrown. A null Ip or Host makes
                        // ToString throw as well. Both exceptions reach the catch block in
                        // btnComunicar_Click.
                        repId = (Int32)rw.Cells[1].Value;
                        ip = rw.Cells[3].Value.ToString();
                        tipoTerminalId = (Int32)rw.Cells[5].Value;
                        porta = (Int32)rw.Cells[6].Value;
                        numero = (UInt16)rw.Cells[7].Value;
                        host = rw.Cells[9].Value.ToString();
                        tipoConexaoId = (Int32)rw.Cells[8].Value;

                        repBase = new Bi.Dominio.RepBase(ip, porta, numero, manual, host, tipoConexaoId, linhaDiscagem, codigoDiscagemDiretaADistancia, Gmt, desc);
                        // PesquisarRepPorID receives the row's RepId before the CPF is attached.
                        // The steps after this read repBase.TipoTerminalId and repBase.Empregador,
                        // not the grid values.
                        repBase.PesquisarRepPorID(repId);
                        repBase.CpfResponsavel = this._cpf_responsavel;

                        // For a Rep Plus under Configuracoes, the employee-limit check only shows
                        // a warning; the Rep is still added below and communicated.
                        if(isRepPlus(repBase.TipoTerminalId) && _tipoComunicacao == TipoComunicacao.Configuracoes)
                        {
                            Bi.Dominio.Empregado _empregado = new Bi.Dominio.Empregado();
                            if(_empregado.LimiteDeEmpregadosUltrapassado(0, repBase.Empregador.EmpregadorId, true))
                            {
                                String msg = Resources.msgAVISO_EXCEDEU_O_LIMITE_USUARIO_REP;

                                frmMensagem _tela = new frmMensagem();
                                this.SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                                _tela.ShowDialog(this._mensagem, this);
                            }
                        }

                        _listaRepComunicacao.Add(repBase);
                    }
                }
                
            }
        }

        /// <summary>
        /// Ticks the check cell of every row. Rows.Count covers exactly the data rows because
        /// AllowUserToAddRows is false, so there is no blank new row to skip. The direct cast
        /// requires column 0 to remain a DataGridViewCheckBoxColumn.
        /// </summary>
        private void SelecionarTodos()
        {
            int total = 0;
            dgvComunicRep.Focus();
            total = dgvComunicRep.Rows.Count;
            DataGridViewCell ch;
            DataGridViewCheckBoxCell cell;
            for (int row = 0; row < total; row++)
            {
                ch = dgvComunicRep.Rows[row].Cells[0];
                cell = (DataGridViewCheckBoxCell)ch;
                cell.Value = true;
                // If the current cell is in edit mode, RefreshEdit loads the new Value into its
                // editing control, so the visible checkbox matches the Value.
                dgvComunicRep.RefreshEdit();
            }
            dgvComunicRep.Refresh();
        }

        /// <summary>
        /// Mirrors SelecionarTodos but writes false, so SelecionarRepParaComunicacao then finds no
        /// ticked row.
        /// </summary>
        private void DeselecionarTodos()
        {
            int total = 0;
            dgvComunicRep.Focus();
            total = dgvComunicRep.Rows.Count;
            DataGridViewCell ch;
            DataGridViewCheckBoxCell cell;
            for (int row = 0; row < total; row++)
            {
                ch = dgvComunicRep.Rows[row].Cells[0];
                cell = (DataGridViewCheckBoxCell)ch;
                cell.Value = false;
                dgvComunicRep.RefreshEdit();
            }
            dgvComunicRep.Refresh();
        }
        #endregion

        //#####################################################################
        #region " Eventos dos Botões da Classe"
        private void frmComunicRep_Load(object sender, EventArgs e)
        {
            Interface.RecuperarLayout(this, null, null, 0);

            // Every listed Rep starts ticked, so pressing Comunicar without any other action
            // targets all rows.
            SelecionarTodos();

            // Manual positioning lets the Location set below take effect instead of the designer's
            // CenterParent.
            this.StartPosition = FormStartPosition.Manual;

            Rectangle screen = Screen.FromPoint(Cursor.Position).WorkingArea;

            // Width and height are set halfway between the form's size and the working area of the
            // screen under the cursor, capped at that area. Example: an area of 1920x1040 and a
            // form of 906x398 give w=(1920+906)/2=1413 and h=(1040+398)/2=719, placed at Left+253
            // and Top+160.
            int w = this.Width >= screen.Width ? screen.Width : (screen.Width + this.Width) / 2;
            int h = this.Height >= screen.Height ? screen.Height : (screen.Height + this.Height) / 2;
            
            this.Location = new Point(screen.Left + ((screen.Width - w) / 2), screen.Top + ((screen.Height - h) / 2));
            this.Size = new Size(w, h);

            // The auto-close option is offered only for these two types. When the checkbox is
            // hidden the user cannot tick it, so the branches that read
            // chkFecharAutomaticamente.Checked then pass its unchecked default.
            if ((_tipoComunicacao == TipoComunicacao.Configuracoes) || (_tipoComunicacao == TipoComunicacao.HorarioVerao))
            {
                chkFecharAutomaticamente.Visible = true;
                lblFechaAuto.Visible = true;
            }
            else
            {
                chkFecharAutomaticamente.Visible = false;
                lblFechaAuto.Visible = false;
            }
               
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs the selected operation over the ticked Reps one at a time, each through its own
        /// modal dialog, then writes that Rep's status row. Each loop starts ret at 2, so a Rep
        /// that is skipped or fails before any dialog returns shows msgCOMUNIC_FALHA, unless a
        /// branch sets another code.
        /// </summary>
        private void btnComunicar_Click(object sender, EventArgs e)
        {
            String tituloMsg = "";
            frmMensagem tela = null;

            try
            {
                _excedeuLimiteEmpregados = false;

                // Status texts from an earlier run are cleared first, so after this click only the
                // Reps reached in this run show a status.
                LimparGridStatus();
                SelecionarRepParaComunicacao();

                // If nothing is ticked, a warning is shown and the handler stops without touching
                // any row.
                if(this._listaRepComunicacao.Count == 0)
                {
                    tituloMsg = Resources.msgSELECIONAR_REP;

                    tela = new frmMensagem();
                    this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Aviso, null);
                    tela.ShowDialog(this._mensagem, this);

                    return;
                }

                switch (_tipoComunicacao)
                {
                    // Coleta: each Rep that passes the CPF step is collected through a frmColetar
                    // in multi-Rep mode, and the dialog's return code becomes the row status.
                    case TipoComunicacao.Coleta:
                        {
                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;
                                if (AtualizarCPFResponsavel(rep, ret))
                                {

                                    Bi.Entidade.RepBase repEnt = new Bi.Entidade.RepBase();
                                    repEnt.RepId = rep.RepId;

                                    frmColetar c = new frmColetar();
                                    c.MultiRep = true;
                                    ret = c.ShowDialog(rep);

                                    AtualizarGrid(rep, ret);
                                }
                            }
                            break;
                        }

                    case TipoComunicacao.ColetaAFD:
                        {
                            // The settings are read once per click and decide the route taken for
                            // every Rep below.
                            Bi.Entidade.ColetaAutomatica _coletaAFD = Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();

                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;
                                if (AtualizarCPFResponsavel(rep, ret))
                                {

                                    // The looked-up entity is used only to name the Rep in the
                                    // warning below.
                                    Bi.Entidade.RepBase _repDE = rep.PesquisarRepPorID(rep.RepId);
                                    Bi.Dominio.ArquivoBilhete _ar = new Bi.Dominio.ArquivoBilhete();
                                    SortableBindingList<Bi.Entidade.ArquivoBilhete> _lis = _ar.PesquisarArquivoAFDPorREP(rep.RepId);
                                    // If no AFD file is registered for this Rep, a warning names
                                    // the Rep, ret 3 shows msgREP_NAO_POSSUI_AFD_CADASTRADO, and
                                    // no collection is attempted.
                                    if (_lis.Count < 1)
                                    {
                                        tituloMsg = Resources.msg_AFD_PROCESSANDO_SEM_ARQUIVOS + ": " + _repDE.Desc;

                                        tela = new frmMensagem();
                                        this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Aviso, string.Empty);
                                        tela.ShowDialog(this._mensagem, this);
                                        ret = 3;
                                    }
                                    else if (EnvironmentHelper.VerifyMachineName(_coletaAFD.NomeMaquina))
                                    {
                                        // This local route passes true as the second argument; the
                                        // fallback local route below uses the single-argument
                                        // overload.
                                        frmColetarAFD c = new frmColetarAFD();
                                        ret = c.ShowDialog(rep, true);
                                    }
                                    else if (_coletaAFD.Servidor)
                                    {
                                        bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;

                                        frmEnviarClient c = new frmEnviarClient();
                                        c.MultiRep = true;
                                        ret = c.ShowDialog(rep, 5, this.Text, chkFecharAutomaticamente.Checked);
                                        // LiberarRep follows the client dialog so that the Rep is
                                        // released once that route finishes.
                                        EnvironmentHelper.LiberarRep(rep.RepId);
                                    }
                                    else
                                    {
                                        frmColetarAFD c = new frmColetarAFD();
                                        ret = c.ShowDialog(rep);
                                    }
                                    AtualizarGrid(rep, ret);
                                }
                            }
                            break;
                        }

                    // Configuracoes: Rep Plus units get the CPF prompt and, when not yet
                    // synchronized, a two-step card confirmation. After that, any Rep whose card
                    // format id is 6 needs a stored, non-empty CFG file before its settings are
                    // sent.
                    case TipoComunicacao.Configuracoes:
                        {
                            Bi.Entidade.ColetaAutomatica _coletaConfigRep = Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();

                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;

                                if (isRepPlus(rep.TipoTerminalId))
                                {
                                    Bi.Entidade.RepBase _repD = rep.PesquisarRepPorID(rep.RepId);

                                    // Without a CPF, AtualizarCPFResponsavel has already marked
                                    // the row as failed, so the loop moves on to the next Rep.
                                    if (!AtualizarCPFResponsavel(rep, ret))
                                        continue;

                                    if (!_repD.Sincronizado)
                                    {
                                        string msg = Resources.msgAVISO_CADASTRAR_CARTAO_REP_PLUS + "\r\n" + Resources.msgCONFIRMACAO_ENVIAR_CONFIGURACOES_SELECIONADAS;

                                        frmMensagemFormatoCartaoRepPlus telaCartao = new frmMensagemFormatoCartaoRepPlus();
                                        this.SetarMensagem(this.Text, msg, TipoMensagem.Confirmacao, null);

                                        DialogResult dr = telaCartao.ShowDialog(this._mensagem, this, false);

                                        // Declining either confirmation returns from the whole
                                        // click handler: this Rep's row is not updated and the
                                        // later Reps are not processed.
                                        if (dr != DialogResult.Yes)
                                            return;

                                        string msg2 = Resources.msgAVISO_ENVIAR_CONFIGURACOES_CARTAO_REP_PLUS;

                                        frmMensagemFormatoCartaoRepPlus tela2 = new frmMensagemFormatoCartaoRepPlus();
                                        this.SetarMensagem(this.Text, msg2, TipoMensagem.Confirmacao, null);

                                        tela2.ConfiguracaoLeitorCPF = this._cpf_responsavel;

                                        // The second dialog starts with the current responsible
                                        // CPF and may return a different one.
                                        DialogResult dr2 = tela2.ShowDialog(this._mensagem, this, true);

                                        if (dr2 != DialogResult.Yes)
                                            return;

                                        // The CPF returned by the second dialog becomes the cached
                                        // responsible CPF, so the following Reps use it too.
                                        rep.ConfiguracaoLeitorCpf = tela2.ConfiguracaoLeitorCPF;
                                        this._cpf_responsavel = rep.ConfiguracaoLeitorCpf;
                                    }

                                    rep.CpfResponsavel = this._cpf_responsavel;
                                }

                                bool okRep = true;

                                Bi.Entidade.RepBase repEnt = this.TransformaDominioEmEntidade(rep);
                                // Card format 6 requires a CFG file. A missing record or an empty
                                // CFG text gives ret 5 (msgREP_NAO_POSSUI_ARQUIVO_CFG), and
                                // nothing is sent.
                                if (repEnt.FormatoCartaoId == 6)
                                {
                                    Bi.Dominio.ArquivoCFGBI _arqCFG = new ArquivoCFGBI();
                                    ArquivoCFGEntity _arq = _arqCFG.PesquisarArquivoCFGPorRepID(repEnt.RepId);

                                    if (_arq == null || _arq.CFG == "")
                                    {
                                        ret = 5;
                                        okRep = false;
                                    }
                                }


                                if (okRep)
                                {
                                    if (EnvironmentHelper.VerifyMachineName(_coletaConfigRep.NomeMaquina))
                                    {
                                        bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;

                                        if (isRepPlus(rep.TipoTerminalId))
                                        {
                                            frmEnviarRepPlus c = new frmEnviarRepPlus();
                                            c.MultiRep = true;
                                            // This branch passes false as the third argument; the
                                            // ConfiguracoesEmpregadosAlteracoes branch passes true
                                            // to the same dialog.
                                            ret = c.ShowDialog(rep, fecharAutomaticamente, false);
                                        }
                                        else
                                        {
                                            frmEnviar c = new frmEnviar();
                                            c.MultiRep = true;
                                            ret = c.ShowDialog(rep, fecharAutomaticamente);
                                        }
                                    }
                                    else if (_coletaConfigRep.Servidor)
                                    {
                                        bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;

                                        frmEnviarClient c = new frmEnviarClient();
                                        c.MultiRep = true;
                                        ret = c.ShowDialog(rep, 1, this.Text, chkFecharAutomaticamente.Checked);
                                        EnvironmentHelper.LiberarRep(rep.RepId);
                                    }
                                    else
                                    {
                                        bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;

                                        if (isRepPlus(rep.TipoTerminalId))
                                        {
                                            frmEnviarRepPlus c = new frmEnviarRepPlus();
                                            c.MultiRep = true;
                                            ret = c.ShowDialog(rep, fecharAutomaticamente, false);
                                        }
                                        else
                                        {
                                            frmEnviar c = new frmEnviar();
                                            c.MultiRep = true;
                                            ret = c.ShowDialog(rep, fecharAutomaticamente);
                                        }
                                    }
                                }

                                AtualizarGrid(rep, ret);

                            }
                            break;
                        }
                    // Runs the same checks as Configuracoes but without the synchronization
                    // dialogs. The local routes call SetarRepEmUso before sending, and the client
                    // route releases the Rep afterwards.
                    case TipoComunicacao.ConfiguracoesEmpregadosAlteracoes:
                        {
                            Bi.Entidade.ColetaAutomatica _coletaConfigRep = Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();

                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;
                                if (AtualizarCPFResponsavel(rep, ret))
                                {

                                    bool okRep = true;

                                    Bi.Entidade.RepBase repEnt = this.TransformaDominioEmEntidade(rep);
                                    if (repEnt.FormatoCartaoId == 6)
                                    {
                                        Bi.Dominio.ArquivoCFGBI _arqCFG = new ArquivoCFGBI();
                                        ArquivoCFGEntity _arq = _arqCFG.PesquisarArquivoCFGPorRepID(repEnt.RepId);

                                        if (_arq == null || _arq.CFG == "")
                                        {
                                            ret = 5;
                                            okRep = false;
                                        }
                                    }


                                    if (okRep)
                                    {
                                        if (EnvironmentHelper.VerifyMachineName(_coletaConfigRep.NomeMaquina))
                                        {
                                            bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;
                                            EnvironmentHelper.SetarRepEmUso(rep.RepId);

                                            if (isRepPlus(rep.TipoTerminalId))
                                            {
                                                frmEnviarRepPlus c = new frmEnviarRepPlus();
                                                c.MultiRep = true;
                                                ret = c.ShowDialog(rep, fecharAutomaticamente, true);
                                            }
                                            else
                                            {
                                                frmEnviar c = new frmEnviar();
                                                c.MultiRep = true;
                                                ret = c.ShowDialog(rep, fecharAutomaticamente);
                                            }
                                        }
                                        else if (_coletaConfigRep.Servidor)
                                        {
                                            bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;

                                            frmEnviarClient c = new frmEnviarClient();
                                            c.MultiRep = true;
                                            ret = c.ShowDialog(rep, 7, this.Text, chkFecharAutomaticamente.Checked);
                                            EnvironmentHelper.LiberarRep(rep.RepId);
                                        }
                                        else
                                        {
                                            bool fecharAutomaticamente = chkFecharAutomaticamente.Checked;
                                            EnvironmentHelper.SetarRepEmUso(rep.RepId);

                                            if (isRepPlus(rep.TipoTerminalId))
                                            {
                                                frmEnviarRepPlus c = new frmEnviarRepPlus();
                                                c.MultiRep = true;
                                                ret = c.ShowDialog(rep, fecharAutomaticamente, true);
                                            }
                                            else
                                            {
                                                frmEnviar c = new frmEnviar();
                                                c.MultiRep = true;
                                                ret = c.ShowDialog(rep, fecharAutomaticamente);
                                            }
                                        }
                                    }

                                    AtualizarGrid(rep, ret);

                                }
                            }
                            break;
                        }
                    // Relogio: clock communication through frmRelogio, or through frmEnviarClient
                    // on the client route; this branch neither sets nor releases the in-use flag.
                    case TipoComunicacao.Relogio:
                        {
                            Bi.Entidade.ColetaAutomatica _colaRelogio = Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();

                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;
                                if (AtualizarCPFResponsavel(rep, ret))
                                {
                                    if (EnvironmentHelper.VerifyMachineName(_colaRelogio.NomeMaquina))
                                    {
                                        frmRelogio c = new frmRelogio();
                                        c.MultiRep = true;
                                        ret = c.ShowDialog(rep);
                                    }
                                    else if (_colaRelogio.Servidor)
                                    {
                                        frmEnviarClient c = new frmEnviarClient();
                                        c.MultiRep = true;
                                        ret = c.ShowDialog(rep, 3, this.Text, chkFecharAutomaticamente.Checked);
                                    }
                                    else
                                    {
                                        frmRelogio c = new frmRelogio();
                                        c.MultiRep = true;
                                        ret = c.ShowDialog(rep);
                                    }

                                    AtualizarGrid(rep, ret);

                                }
                            }
                            break;
                        }

                    // Biometrica handles only biometric Reps. A Rep Plus needs a ready check
                    // (frmEsperaRepComunicacao must return 1) and a reported board type before the
                    // template dialog opens; other biometric Reps go straight to the template
                    // dialog after the ready check.
                    case TipoComunicacao.Biometrica:
                        {
                            Bi.Entidade.ColetaAutomatica _coletaGerenciarTemplate = Bi.Dominio.ColetaAutomatica.PesquisarColetaAutomatica();

                            foreach (Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                // This is the same terminal set as the grid filter; a Rep outside
                                // it gets a warning and no status.
                                if (rep.TipoTerminalId == 1 || rep.TipoTerminalId == 6 || rep.TipoTerminalId == 8 || rep.TipoTerminalId == 11
                                    || rep.TipoTerminalId == 12 || rep.TipoTerminalId == 7 || isRepPlus(rep.TipoTerminalId))
                                {
                                    int ret = 2;
                                    if (AtualizarCPFResponsavel(rep, ret))
                                    {
                                        if (isRepPlus(rep.TipoTerminalId))
                                        {
                                            frmManutencaoTemplates telaTemplates;
                                            // Created before the route is chosen. On the local
                                            // routes it also raises the board-type and
                                            // notification events handled below.
                                            telaTemplates = new frmManutencaoTemplates(rep);

                                            if (EnvironmentHelper.VerifyMachineName(_coletaGerenciarTemplate.NomeMaquina))
                                            {
                                                frmEsperaRepComunicacao c = new frmEsperaRepComunicacao();
                                                ret = c.ShowDialog(rep);

                                                // Any result other than 1 is written as the row
                                                // status, and the Rep is skipped.
                                                if (ret != 1)
                                                {
                                                    AtualizarGrid(rep, ret);
                                                    continue;
                                                }

                                                // The handlers must be attached before
                                                // SolicitarModeloFIM so that an early notification
                                                // is caught; they are what set _tipoPlacaFim and
                                                // _falhaConexao.
                                                telaTemplates.OnNotificarTipoPlacaFIM += new EventHandler<NotificarTipoPlacaFIMEventArgs>(_gerenciadorTemplate_OnNotificarTipoPlacaFim);
                                                telaTemplates.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(_gerenciadorTemplate_OnNotificarParaUsuario);

                                                telaTemplates.SolicitarModeloFIM();
                                                Cursor = Cursors.WaitCursor;
                                                // The form stays disabled while the loop pumps
                                                // messages, so clicks on it cannot start a second
                                                // run in the middle of the wait.
                                                Enabled = false;

                                                int count = 0;

                                                this._falhaConexao = false;
                                                this._tipoPlacaFim = -1;

                                                // Polls every 5 ms, calling Application.DoEvents so
                                                // that BeginInvoke calls queued by the event
                                                // handlers can run. count grows by 5 per pass, so
                                                // the cap of 150000 allows about 30000 passes, which
                                                // is at least about 150 seconds of sleep.
                                                while (this._tipoPlacaFim == -1 && !this._falhaConexao && count <= 150000)
                                                {
                                                    count += 5;
                                                    Application.DoEvents();
                                                    System.Threading.Thread.Sleep(5);
                                                }

                                                Enabled = true;
                                                Cursor = Cursors.Arrow;

                                                // On a connection failure or when the cap is
                                                // reached, the status is failure (ret 2), and both
                                                // shared fields are reset so the next Rep starts
                                                // clean.
                                                if(this._falhaConexao || count >= 150000)
                                                {
                                                    ret = 2;
                                                    
                                                    AtualizarGrid(rep, ret);
                                                    this._falhaConexao = false;
                                                    this._tipoPlacaFim = -1;
                                                    continue;
                                                }

                                            }
                                            else if (_coletaGerenciarTemplate.Servidor)
                                            {
                                                frmEnviarClient c = new frmEnviarClient();
                                                c.MultiRep = true;
                                                ret = c.ShowDialog(rep, 10, this.Text, chkFecharAutomaticamente.Checked);
                                                // On the client route, the board type comes from the
                                                // client dialog instead of the events.
                                                this._tipoPlacaFim = c.TipoPlacaFim;

                                                // Only ret 2 counts as failure here; any other code
                                                // goes on to the board-type check below.
                                                if (ret == 2)
                                                {
                                                    AtualizarGrid(rep, ret);

                                                    this._falhaConexao = false;
                                                    this._tipoPlacaFim = -1;
                                                    continue;
                                                }                                            
                                            }
                                            else
                                            {
                                                frmEsperaRepComunicacao c = new frmEsperaRepComunicacao();
                                                ret = c.ShowDialog(rep);

                                                if (ret != 1)
                                                {
                                                    AtualizarGrid(rep, ret);
                                                    continue;
                                                }

                                                telaTemplates.OnNotificarTipoPlacaFIM += new EventHandler<NotificarTipoPlacaFIMEventArgs>(_gerenciadorTemplate_OnNotificarTipoPlacaFim);
                                                telaTemplates.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(_gerenciadorTemplate_OnNotificarParaUsuario);

                                                // Same wait sequence as the first local route above.
                                                telaTemplates.SolicitarModeloFIM();
                                                Cursor = Cursors.WaitCursor;
                                                Enabled = false;

                                                int count = 0;

                                                this._falhaConexao = false;
                                                this._tipoPlacaFim = -1;

                                                while (this._tipoPlacaFim == -1 && !this._falhaConexao && count <= 150000)
                                                {
                                                    count += 5;
                                                    Application.DoEvents();
                                                    System.Threading.Thread.Sleep(5);
                                                }

                                                Enabled = true;
                                                Cursor = Cursors.Arrow;

                                                if (this._falhaConexao || count >= 150000)
                                                {
                                                    ret = 2;
                                                    
                                                    AtualizarGrid(rep, ret);
                                                    this._falhaConexao = false;
                                                    this._tipoPlacaFim = -1;
                                                    continue;
                                                }
                                            }

                                            // Board type 255 gives ret 7, which shows 'Não
                                            // Biométrico'; any other value opens the template
                                            // dialog with that board type.
                                            if (_tipoPlacaFim == 255)
                                            {
                                                ret = 7;
                                            }
                                            else
                                            {
                                                ret = telaTemplates.ShowDialog(rep, _tipoPlacaFim);
                                            }

                                        }
                                        else
                                        {
                                            frmEsperaRepComunicacao c = new frmEsperaRepComunicacao();
                                            ret = c.ShowDialog(rep);

                                            if (ret != 1)
                                            {
                                                AtualizarGrid(rep, ret);
                                                continue;
                                            }

                                            // Reps that are not Rep Plus use the parameterless
                                            // constructor and receive the current _tipoPlacaFim.
                                            // That value is -1 unless a Rep Plus handled earlier
                                            // in this click left a board type in it.
                                            frmManutencaoTemplates telaTemplates = new frmManutencaoTemplates();
                                            ret = telaTemplates.ShowDialog(rep, _tipoPlacaFim);
                                        }

                                        AtualizarGrid(rep, ret);
                                        // Repaints the form so the new status appears before the
                                        // next Rep's dialog opens.
                                        this.Refresh();
                                    }
                                }
                                else
                                {
                                    tituloMsg = Resources.msg_REP_NAO_EH_BIO;

                                    tela = new frmMensagem();
                                    this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Aviso, string.Empty);
                                    tela.ShowDialog(this._mensagem, this);
                                    continue;
                                }
                            }
                            break;
                        }
                    // ConfigRepClient: one frmConfigRepClient is shown for each Rep, and its
                    // result is written as the row status.
                    case TipoComunicacao.ConfigRepClient:
                        {
                            foreach(Bi.Dominio.RepBase rep in _listaRepComunicacao)
                            {
                                int ret = 2;
                                if (AtualizarCPFResponsavel(rep, ret))
                                {

                                    frmConfigRepClient _config = new frmConfigRepClient();
                                    ret = _config.ShowDialog(rep);

                                    AtualizarGrid(rep, ret);

                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run; Reps not yet reached keep the blank status set
                // by LimparGridStatus.
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow) { throw; }

                tituloMsg = Resources.errCOMUNICACAO;
                String msg = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());

                tela = new frmMensagem();
                this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Erro, msg);
                tela.ShowDialog(this._mensagem, this);
            }
        }

        /// <summary>
        /// Returns true at once for Reps that are not Rep Plus. A Rep Plus needs a responsible CPF:
        /// without one, the method writes ret (callers pass 2, failure) to the row and returns
        /// false; with one, it copies the cached CPF onto the Rep.
        /// </summary>
        private bool AtualizarCPFResponsavel(Bi.Dominio.RepBase rep, Int32 ret)
        {
            if(isRepPlus(rep.TipoTerminalId))
            {
                if (!MostrarCpfResponsavel())
                {
                    AtualizarGrid(rep, ret);
                    return false;
                }

                rep.CpfResponsavel = this._cpf_responsavel;
            }
            return true;
        }

        /// <summary>
        /// Prompts only while no CPF is cached, and caches the typed value in _cpf_responsavel so
        /// later Rep Plus units in this form reuse it. An empty entry returns false and leaves the
        /// cache empty, so the next Rep Plus prompts again.
        /// </summary>
        private bool MostrarCpfResponsavel()
        {
            if (this._cpf_responsavel.Equals(""))
            {
                BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced.frmCPFResponsavel _tela = new FormsEnhanced.frmCPFResponsavel();
                _tela.ShowDialog();

                this._cpf_responsavel = _tela.Cpf;

                if (this._cpf_responsavel.Equals(""))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Column 4 is the unbound Status column; its text and colour are reset on every row.
        /// </summary>
        private void LimparGridStatus()
        {
            foreach (DataGridViewRow rw in dgvComunicRep.Rows)
            {
                DataGridViewCell st = rw.Cells[4];
                st.Value = String.Empty;
                st.Style.ForeColor = Color.Black;
            }
        }

        /// <summary>
        /// Finds the rows whose column 1 equals rep.RepId and writes the status for ret: 1 gives
        /// msgCOMUNIC_OK in green, while 2 failure, 3 no AFD, 4 Rep in use, 5 no CFG, 6 machine not
        /// server and 7 'Não Biométrico' are all in red. Any other value leaves the cell as it is;
        /// for example, ret 0 keeps the blank text set by LimparGridStatus.
        /// </summary>
        private void AtualizarGrid(Bi.Dominio.RepBase rep, Int32 ret)
        {
            Int32 repId = rep.RepId;

            foreach (DataGridViewRow rw in dgvComunicRep.Rows)
            {
                DataGridViewCell cell = rw.Cells[1];

                // Rows without an id are skipped; the cast requires RepId to be bound as Int32.
                if (cell.Value != null)
                {
                    int gridRep = (Int32)cell.Value;

                    if (gridRep == rep.RepId)
                    {
                        if (ret == 1)
                        {
                            rw.Cells[4].Value = Resources.msgCOMUNIC_OK;
                            rw.Cells[4].Style.ForeColor = Color.Green;

                        }
                        else if (ret == 2)
                        {
                            rw.Cells[4].Value = Resources.msgCOMUNIC_FALHA;
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                        else if (ret == 3)
                        {
                            rw.Cells[4].Value = Resources.msgREP_NAO_POSSUI_AFD_CADASTRADO;
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                        else if (ret == 4)
                        {
                            rw.Cells[4].Value = Resources.msgREP_EM_USO;
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                        else if (ret == 5)
                        {
                            rw.Cells[4].Value = Resources.msgREP_NAO_POSSUI_ARQUIVO_CFG;
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                        else if (ret == 6)
                        {
                            rw.Cells[4].Value = Resources.msgAVISO_MAQUINA_NAO_SERVIDOR;
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                        else if(ret == 7)
                        {
                            rw.Cells[4].Value = "Não Biométrico";
                            rw.Cells[4].Style.ForeColor = Color.Red;
                        }
                    }
                }
            }
        }

        private void deselecionarTodosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both menu actions run only when the grid has rows.
            if (dgvComunicRep.Rows.Count > 0)
            {
                DeselecionarTodos();
            }
        }

        private void selecionarTodosToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvComunicRep.Rows.Count > 0)
            {
                SelecionarTodos();
            }
        }

        private void frmComunicRep_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// F1 anywhere on the form opens help; the designer sets KeyPreview, so the form receives
        /// keys before the focused control does.
        /// </summary>
        private void frmComunicRep_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                HelpClass.MostrarHelp(this);
            }
        }
        #endregion

        //#####################################################################
        private Bi.Entidade.RepBase TransformaDominioEmEntidade(Bi.Dominio.RepBase repBaseDom)
        {
            Bi.Entidade.RepBase _repBase = null;

            // Looks up the entity form of a domain Rep by its RepId; callers read FormatoCartaoId
            // and RepId from the result.
            _repBase = repBaseDom.PesquisarRepPorID(repBaseDom.RepId);

            return _repBase;
        }

        /// <summary>
        /// Runs on the UI thread, and writing this field is what ends the wait loop in
        /// btnComunicar_Click.
        /// </summary>
        private void OnUpdateTipoPlacaFim(NotificarTipoPlacaFIMEventArgs e)
        {
            _tipoPlacaFim = e.TipoPlacaFim;
        }

        /// <summary>
        /// When raised off the UI thread, the update is queued with BeginInvoke and runs only when
        /// the wait loop's DoEvents pumps messages; on the UI thread it runs at once.
        /// </summary>
        private void _gerenciadorTemplate_OnNotificarTipoPlacaFim(object sender, NotificarTipoPlacaFIMEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    object[] pList = { e };
                    this.BeginInvoke(new UpdateTipoPlacaFimCallback(OnUpdateTipoPlacaFim), pList);
                }
                else
                {
                    OnUpdateTipoPlacaFim(e);
                }
            }
            catch (Exception ex)
            {
                // The cursor is reset first because the wait loop may have left the wait cursor
                // on.
                this.Cursor = Cursors.Arrow;
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow) { throw; }

                string tituloMsg = Resources.errACONTECU_UM_ERRO_INESPERADO;
                string msg = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());

                frmMensagem tela = new frmMensagem();
                this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Erro, msg);
                tela.ShowDialog(this._mensagem, this);
            }
        }

        /// <summary>
        /// Rep Plus means any terminal id of 13 or more: 12 gives false, while 13 and 14 give true.
        /// </summary>
        private bool isRepPlus(int terminalId)
        {
            return (terminalId >= 13);
        }

        /// <summary>
        /// Uses the same thread marshalling as the board-type handler and passes the arguments on
        /// to OnUpdateLblMsg.
        /// </summary>
        private void _gerenciadorTemplate_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    object[] pList = { e };
                    this.BeginInvoke(new UpdateLabelCallback(OnUpdateLblMsg), pList);
                }
                else
                {
                    OnUpdateLblMsg(e);
                }
            }
            catch (Exception ex)
            {
                // On failure, the Rep named in the notification is released before the error is
                // reported.
                EnvironmentHelper.LiberarRep(e.RepId);
                this.Cursor = Cursors.Arrow;
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow) { throw; }

                String tituloMsg = Resources.errACONTECU_UM_ERRO_INESPERADO;
                String msg = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());

                frmMensagem tela = new frmMensagem();
                this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Erro, msg);
                tela.ShowDialog(this._mensagem, this);
            }
        }

        /// <summary>
        /// Only two states change anything here: FalhaConexaoBiometriaFIM sets _falhaConexao, which
        /// ends the wait loop with a failure, and LimpaSetaImagemTipoPlaca clears it. The other
        /// listed states leave the fields unchanged.
        /// </summary>
        private void OnUpdateLblMsg(NotificarParaUsuarioEventArgs e)
        {
            try
            {
                String _msgLocal = e.Msg;

                switch (e.EstadoNotificacao)
                {
                    case EnumEstadoNotificacaoParaUsuario.LimpaSetaImagemTipoPlaca:
                        this._falhaConexao = false;
                        break;
                    case EnumEstadoNotificacaoParaUsuario.FalhaConexaoBiometriaFIM:
                        this._falhaConexao = true;
                        break;
                    case EnumEstadoNotificacaoParaUsuario.EmpregadoJaCadastradoFIM:
                        break;
                    case EnumEstadoNotificacaoParaUsuario.AvisoPerdaTemplateFIM:
                        break;
                }
            }
            catch (Exception ex)
            {
                EnvironmentHelper.LiberarRep(e.RepId);
                this.Cursor = Cursors.Arrow;
                bool reThrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
                if (reThrow) { throw; }

                String tituloMsg = Resources.errACONTECU_UM_ERRO_INESPERADO;
                String msg = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());

                frmMensagem tela = new frmMensagem();
                this.SetarMensagem(this.Text, tituloMsg, TipoMensagem.Erro, msg);
                tela.ShowDialog(this._mensagem, this);
            }
        }

        private void dgvComunicRep_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        //#####################################################################
        public delegate void UpdateLabelCallback(NotificarParaUsuarioEventArgs e);
        /// <summary>
        /// These delegates match OnUpdateLblMsg and OnUpdateTipoPlacaFim; they carry the event
        /// arguments to the UI thread through BeginInvoke.
        /// </summary>
        public delegate void UpdateTipoPlacaFimCallback(NotificarTipoPlacaFIMEventArgs e);

    }
}
