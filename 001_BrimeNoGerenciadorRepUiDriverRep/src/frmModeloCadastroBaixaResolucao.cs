/*
 * Modal form that registers a new Rep for one employer or edits an existing one. ShowDialog stores
 * the caller's data, and TratarTipoEvento picks insert or edit. PreencherCampos then loads the
 * model, group and card-format combos and the text boxes from the shared _repEnt entity. Saving
 * runs btnEvento_Click, which chains the validators and then writes the record, its configuration
 * and finally its card formats through the domain layer. Automatic identification runs
 * GerenciadorConfigComunicacao, whose notifications are marshalled to the UI thread and can retype
 * the terminal. Every message box reads the single _mensagem object filled by SetarMensagem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Net;
using System.Net.NetworkInformation;
using BrimeNo.Framework.Core;
using BrimeNo.GerenciadorRep.Bi.Dominio;
using BrimeNo.GerenciadorRep.Bi.Entidade;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Classes;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties;
using BrimeNo.GerenciadorRep.Ferramentas;
using TipoTerminal = BrimeNo.GerenciadorRep.Bi.Entidade.TipoTerminal;
using FormatoCartao = BrimeNo.GerenciadorRep.Bi.Entidade.FormatoCartao;
using RepBase = BrimeNo.GerenciadorRep.Bi.Entidade.RepBase;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
  public partial class frmModeloCadastroBaixaResolucao : Form
  {
    #region Atributos

    /// <summary>
    /// Terminal types read in PreencherComboTerminal; each item whose TerminalId is 5 has its
    /// Descricao replaced by the "select" resource text and becomes the entry at index 0 of
    /// cboModelo.
    /// </summary>
    private List<TipoTerminal> _listaTipoTerminal;
    /// <summary>
    /// Bar-code formats behind cboFormatoCartao; reloaded on every PreencherComboFormatoCartoes
    /// call, which also runs on each model change.
    /// </summary>
    private List<FormatoCartao> _listaFormatoCartao;
    /// <summary>
    /// Connection settings, replaced in ShowDialog by the instance from ConfigBD_BI.getInstance().
    /// Throughout the form TipoConexaoIpHost == 1 selects the IP-or-host group (grbIpHost); any
    /// other value uses the plain IP group (grbIP).
    /// </summary>
    private ConfigBD_Entidade _configEnt = new ConfigBD_Entidade();

    /// <summary>
    /// CPF passed in by the caller; only forwarded to the biometric settings dialog in
    /// btnConfigNivelBio_Click.
    /// </summary>
    private string cpfOperador;

    /// <summary>
    /// Proximity formats; loaded only for RepPlus models.
    /// </summary>
    private List<FormatoCartao> _listaFormatoCartaoProx;
    /// <summary>
    /// Custom bar-code mask returned by the digit dialog; when non-null at save time it is written
    /// instead of the format selected in the combo.
    /// </summary>
    private FormatoCartao _FormatoCartaoBarras;
    /// <summary>
    /// Custom proximity mask from the digit dialog, used the same way as _FormatoCartaoBarras.
    /// </summary>
    private FormatoCartao _FormatoCartaoProx;

    /// <summary>
    /// Groups of the current employer, listed in cboGrupo after the blank entry.
    /// </summary>
    private SortableBindingList<GrupoRep> _listaGrupos;
    /// <summary>
    /// One message object shared by every frmMensagem call; SetarMensagem overwrites all four
    /// fields, so it has to run right before each dialog is shown.
    /// </summary>
    private Mensagem _mensagem;
    /// <summary>
    /// Entity bound to the form: filled from the controls on save, handed to the advanced, CFG and
    /// digit dialogs, and replaced by btnAvancado_Click when that dialog returns a value.
    /// </summary>
    private RepBase _repEnt;
    /// <summary>
    /// Domain Rep used for the live connection during automatic identification and for the type and
    /// IP updates that follow it; separate from _repEnt.
    /// </summary>
    private Bi.Dominio.RepBase _rep;
    /// <summary>
    /// Employer id that scopes the group list, the duplicate checks and the saved record.
    /// </summary>
    private int _idEmpregador;
    private string _razaoSocial;
    /// <summary>
    /// Value returned by ShowDialog; stays at its default (None) unless a save succeeds or the
    /// identification prompt on closing is answered Yes.
    /// </summary>
    private DialogResult _result;
    /// <summary>
    /// Set once automatic identification has stored a new terminal type and IP; while it is true,
    /// closing the form asks for confirmation. Cleared after a successful save so the following
    /// Close does not prompt.
    /// </summary>
    private bool _identificacaoAutomatica;
    /// <summary>
    /// Created anew for each identification attempt in EnviaTesteConfig.
    /// </summary>
    private GerenciadorConfigComunicacao _configComunicacao;
    /// <summary>
    /// Last communication error text, shown after the "Cod. erro" label.
    /// </summary>
    private string _msgErro;
    /// <summary>
    /// IP loaded into the form, captured in PreencherCampos before any edit.
    /// </summary>
    private string _ipOriginal;
    /// <summary>
    /// Communication key held by _rep when an identification attempt starts.
    /// </summary>
    private string _chaveComunicacaoOriginal;
    private frmMainMulti _frmMain;
    /// <summary>
    /// Cleared whenever the fields are loaded and set after any configuration insert or update
    /// call, whether or not a row was written.
    /// </summary>
    private bool _mudouConfig;
    /// <summary>
    /// Maps grupoID to its position in cboGrupo; key 0 is the blank first entry.
    /// </summary>
    private Dictionary<int, int> dicIndexGrupo = new Dictionary<int, int>();

    private AutoResetEvent resetEvent = new AutoResetEvent(false);

    #endregion Atributos

    #region Inicialização

    public frmModeloCadastroBaixaResolucao()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Entry point used by callers: stores the employer data, prepares the form, loads the data for
    /// the chosen mode and then blocks in the modal loop. repEnt may be null for an insert; for an
    /// edit it becomes _repEnt.
    /// </summary>
    public DialogResult ShowDialog(TipoBotao evento, RepBase repEnt, frmMainMulti frmMain, int idEmpregador, string razaoSocial, string cpfRepPlus)
    {
      _frmMain = frmMain;
      _idEmpregador = idEmpregador;
      _razaoSocial = razaoSocial;
      // InicializarClasses reads _razaoSocial, so it has to come after the assignment above.
      InicializarClasses();
      cpfOperador = cpfRepPlus;
      // The ini file is checked before the settings instance is read from it.
      ConfigBD_BI.VerificarArquivoIni();
      _configEnt = ConfigBD_BI.getInstance();

      if (repEnt != null)
      {
        // When the settings are not in IP-or-host mode but this Rep was stored with a nonzero
        // TipoConexao, TipoConexaoIpHost is switched to 1 on the instance from getInstance, so the
        // form shows grbIpHost for this Rep.
        if (_configEnt.TipoConexaoIpHost != 1)
        {
          if (repEnt.TipoConexao != 0)
          {
            _configEnt.TipoConexaoIpHost = 1;
          }
        }
        else
        {
          // PreencherCampos later decides the radio again from the Rep's TipoConexao.
          rdbIp.Checked = true;
          txtIpHost.Text = repEnt.Ip;
        }

        // A nonzero facial reader id reveals the facial group with the reader's serial number.
        if (repEnt.idLeitorFacialSenior != 0)
        {
          grpLeitorFacial.Visible = true;
          lblNumeroSerieFacial.Text = repEnt.numeroSerieFacial;
        }
      }
      // Mode handling and field loading happen before the modal loop, so Load and Shown see filled
      // combos.
      TratarTipoEvento(evento, repEnt);
      // The value returned by the base dialog is ignored; callers get _result.
      base.ShowDialog();
      return _result;
    }

    /// <summary>
    /// Insert builds a fresh entity with port 51000 and terminal id 5 (the "select" model); edit
    /// adopts the passed entity. PreencherCampos then loads every control from _repEnt.
    /// </summary>
    private void TratarTipoEvento(TipoBotao evento, RepBase repEnt)
    {
      switch (evento)
      {
        case TipoBotao.Inserir:
          // The button caption doubles as the mode flag: btnEvento_Click and
          // AjustarLeitorConfiguradoPor compare it with these resource strings.
          btnEvento.Text = Resources.btnINCLUIR;
          _repEnt = new RepBase();
          _repEnt.Porta = 51000;
          _repEnt.TerminalId = 5;
          txtSenhaComunic.Text = "123456";
          txtSenhaRelogio.Text = "123456";
          txtSenhaBio.Text = "123456";

          // The network defaults are written into _repEnt, so they have to come after it is
          // created.
          InserirValoresDefault();
          break;
        case TipoBotao.Alterar:
          btnEvento.Text = Resources.btnALTERAR;
          if (repEnt != null)
          {
            _repEnt = repEnt;
          }
          break;
      }

      PreencherCampos();

      // PreencherCampos copies the new entity's empty passwords into the boxes, so the default
      // values are written again here.
      if (evento == TipoBotao.Inserir)
      {
        txtSenhaComunic.Text = "123456";
        txtSenhaRelogio.Text = "123456";
        txtSenhaBio.Text = "123456";
      }
    }

    /// <summary>
    /// Valores default de IP do servidor, máscara e gateway obtidos de acordo com a placa de rede ativa
    /// </summary>
    private void InserirValoresDefault()
    {
      bool TemIP = false;
      bool TemRota = false;
      bool TemMascara = false;

      // Each non-loopback adapter that is up copies its first address, its mask and its first
      // gateway into _repEnt. The flags are reset per adapter, so the early return fires only when
      // a single adapter supplies all three; otherwise each field keeps the value from the last up
      // adapter that had one.
      NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
      foreach (NetworkInterface adapter in nics)
      {
        TemIP = false;
        TemRota = false;
        TemMascara = false;

        if (adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback && adapter.OperationalStatus == OperationalStatus.Up)
        {
          if(adapter.GetIPProperties().UnicastAddresses.Count > 0)
          {
            // Only the first unicast address is taken, in whatever address family the adapter
            // lists first.
            _repEnt.ipServidor = adapter.GetIPProperties().UnicastAddresses[0].Address.ToString();
            TemIP = true;
          }
          if (adapter.GetIPProperties().UnicastAddresses.Count > 0)
          {
            _repEnt.mascaraRede = adapter.GetIPProperties().UnicastAddresses[0].IPv4Mask.ToString();
            TemMascara = true;
          }
          if (adapter.GetIPProperties().GatewayAddresses.Count > 0)
          {
            _repEnt.Gateway = adapter.GetIPProperties().GatewayAddresses[0].Address.ToString();
            TemRota = true;
          }

          // Stops at the first adapter that supplied address, mask and gateway.
          if(TemIP == true)
          {
            if (TemMascara == true)
            {
              if (TemRota == true)
              {
                return;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// preenche os campos da tela de cadastro
    /// </summary>
    private void PreencherCampos()
    {
      // The group box is shown and filled only when the registry setting enables groups; without
      // groups InserirRep stores group id 0.
      if (RegistrySingleton.GetInstance().UTILIZA_GRUPOS)
      {
        grbGrupo.Visible = true;
        PreencherComboGrupos();
      }
      else
      {
        grbGrupo.Visible = false;
      }

      // The model combo is filled first because PreencherComboFormatoCartoes reads
      // cboModelo.SelectedItem. Selecting a model also raises cboModelo_SelectedIndexChanged,
      // which fills the format combos as well.
      PreencherComboTerminal();
      PreencherComboFormatoCartoes();
      // Image and bio-password visibility follow the stored terminal id here.
      CarregarImagemTerminal(_repEnt.TerminalId);
      MostrarConfiguracoes();
      MostrarSenhaBio(_repEnt.TerminalId);

      // In IP-or-host mode, TipoConexao 0 or 1 shows the IP radio with the stored IP, and any
      // other value shows the host radio with the stored host name.
      if (_configEnt.TipoConexaoIpHost == 1)
      {
        grbIpHost.Visible = true;
        grbIP.Visible = false;

        if (_repEnt.TipoConexao == 1 || _repEnt.TipoConexao == 0)
        {
          rdbIp.Checked = true;
          txtIpHost.Text = _repEnt.Ip;
        }
        else
        {
          // Checking this radio unchecks rdbIp and raises rdbIp_CheckedChanged, which blanks both
          // boxes, so the host text is set only afterwards.
          rdbNomeHost.Checked = true;
          txtHost.Text = _repEnt.Host;
        }
      }
      else
      {
        grbIP.Visible = true;
        grbIpHost.Visible = false;
        txtIP.Text = _repEnt.Ip;
      }

      _ipOriginal = _repEnt.Ip;
      txtDescricao.Text = _repEnt.Desc;

      // Shows the company name of the CFG file stored for this RepId, if any.
      ExibirNomeEmpresaCFG();
    }

    /// <summary>
    /// preenche combobox de cartões
    /// </summary>
    private void PreencherComboFormatoCartoes()
    {
      try
      {
        // With no model selected, ent is null and the next line throws; the general catch below
        // reports it.
        TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;

        // RepPlus models get two combos, bar-code and proximity, both read for the Rep's
        // configuration; other models get the single general format list.
        if (UIValidacoes.RepPlus(ent.TerminalId))
        {
          cboFormatoCartao.Items.Clear();
          cboFormatoCartaoProx.Items.Clear();

          Bi.Dominio.FormatoCartao formato = new Bi.Dominio.FormatoCartao();
          _listaFormatoCartao = formato.PesquisarFormatosCartaoBarrasRepPlus(_repEnt.ConfiguracaoId);
          _listaFormatoCartaoProx = formato.PesquisarFormatosCartaoProxRepPlus(_repEnt.ConfiguracaoId);

          foreach (FormatoCartao item in _listaFormatoCartao)
          {
            cboFormatoCartao.Items.Add(item);
          }

          // The proximity item with formatoCartaoID 7 goes first and the rest follow in list
          // order, so index 0 holds that item whenever it is present. IndiceFormatoSelecionado
          // relies on this order for type 1.
          foreach (FormatoCartao item in _listaFormatoCartaoProx)
          {
            if (item.formatoCartaoID == 7)
            {
              cboFormatoCartaoProx.Items.Add(item);
            }
          }

          foreach (FormatoCartao item in _listaFormatoCartaoProx)
          {
            if (item.formatoCartaoID != 7)
            {
              cboFormatoCartaoProx.Items.Add(item);
            }
          }
          
        if (_repEnt != null)
        {
            // FormatoCartaoId 8 selects the last bar-code item, and other positive ids go through
            // IndiceFormatoSelecionado. For example id 3 maps to 2, so index 1 is selected. An id
            // with no mapping gives 0 - 1 = -1, which leaves the combo with no selection.
            if (_repEnt.FormatoCartaoId == 8)
            {
              cboFormatoCartao.SelectedIndex = (cboFormatoCartao.Items.Count - 1);
            }
            else if (_repEnt.FormatoCartaoId > 0)
            {
              cboFormatoCartao.SelectedIndex = IndiceFormatoSelecionado(0, _repEnt.FormatoCartaoId) - 1;
            }
            else
            {
              cboFormatoCartao.SelectedIndex = 0;
            }

            // Proximity: id 7 maps to 1 and selects index 0, id 1 selects index 1 and id 2 index
            // 2; zero or a negative id selects index 0.
            if (_repEnt.FormatoCartaoProxId > 0)
            {
              cboFormatoCartaoProx.SelectedIndex = IndiceFormatoSelecionado(1, _repEnt.FormatoCartaoProxId) - 1;
            }
            else
            {
              cboFormatoCartaoProx.SelectedIndex = 0;
            }
          }
          else
          {
            cboFormatoCartao.SelectedIndex = 0;
            cboFormatoCartaoProx.SelectedIndex = 0;
          }
        }
        else
        {
          // Non-RepPlus models fill only the bar-code combo from the general list.
          cboFormatoCartao.Items.Clear();

          Bi.Dominio.FormatoCartao formato = new Bi.Dominio.FormatoCartao();
          _listaFormatoCartao = formato.PesquisarFormatosCartao();

          foreach (FormatoCartao item in _listaFormatoCartao)
          {
            cboFormatoCartao.Items.Add(item);
          }

        if (_repEnt != null)
        {
            if (_repEnt.FormatoCartaoId == 8)
            {
              cboFormatoCartao.SelectedIndex = (cboFormatoCartao.Items.Count - 1);
            }
            else if (_repEnt.FormatoCartaoId > 0)
            {
              // The stored id is used directly as the position, so id 3 selects the fourth item.
              // An id past the item count makes the setter throw ArgumentOutOfRangeException,
              // which the catch reports.
              cboFormatoCartao.SelectedIndex = _repEnt.FormatoCartaoId;
            }
            else
            {
              cboFormatoCartao.SelectedIndex = 0;
            }
          }
          else
          {
            cboFormatoCartao.SelectedIndex = 0;
          }
        }
      }
      catch (AppBrimenoException apEx)
      {
        // Domain errors are logged under the handled-error policy and shown with the inner
        // exception's "mensagem" data entry; nothing is rethrown.
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        // Other errors go through the UI policy, which may ask for a rethrow; otherwise they are
        // shown in a message box.
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    /// <summary>
    /// Converts a stored format id into a 1-based position in the RepPlus combos; callers subtract
    /// 1. TipoCartao 1 is proximity (7→1, 1→2, 2→3); any other value is bar-code (0→1, 3→2, 4→3,
    /// 5→4, 6→5). Ids not listed return 0.
    /// </summary>
    private int IndiceFormatoSelecionado(int TipoCartao, int id)
    {
      int Indice = 0;
      if (TipoCartao == 1)
      {
        switch (id)
        {
          case 1:
            Indice = 2;
            break;

          case 2:
            Indice = 3;
            break;

          case 7:
            Indice = 1;
            break;
        }

      }
      else {

        switch (id)
        {
          case 0:
            Indice = 1;
            break;

          case 3:
            Indice = 2;
            break;

          case 4:
            Indice = 3;
            break;

          case 5:
            Indice = 4;
            break;

          case 6:
            Indice = 5;
            break;
        }
      }

      return Indice;
    }

    /// <summary>
    /// Preenche combo de grupo
    /// </summary>
    private void PreencherComboGrupos()
    {
      try
      {
        // cont tracks each group's position in cboGrupo, so the stored grupoId can be selected
        // again.
        int cont = 0;
        GrupoRep grupoNull = new GrupoRep();
        grupoNull.descGrupo = "";
        grupoNull.nomeGrupo = "";
        grupoNull.grupoID = 0;

        cboGrupo.Items.Clear();
        dicIndexGrupo.Clear();
        cboGrupo.Items.Add(grupoNull);
        // The blank entry is registered under key 0. A fetched group with grupoID 0, or two groups
        // with the same id, makes Dictionary.Add throw, and the general catch reports the error.
        dicIndexGrupo.Add(0, cont);

        _listaGrupos = GrupoRepBI.PesquisarGrupoPorEmpregador(_idEmpregador);

        foreach (GrupoRep grupo in _listaGrupos)
        {
          cboGrupo.Items.Add(grupo);
          cont++;
          dicIndexGrupo.Add(grupo.grupoID, cont);
        }

        if (_repEnt != null)
        {
          int valorIndice = 0;
          // A negative grupoId, or one that is not in the map, selects the blank entry. Example:
          // groups with ids 4 and 9 get positions 1 and 2, so grupoId 9 selects index 2 and
          // grupoId 5 selects index 0.
          if (_repEnt.grupoId > -1)
          {
            if (dicIndexGrupo.TryGetValue(_repEnt.grupoId, out valorIndice))
            {
              cboGrupo.SelectedIndex = valorIndice;
            }
            else
            {
              cboGrupo.SelectedIndex = 0;
            }
          }
          else
          {
            cboGrupo.SelectedIndex = 0;
          }
        }
        else
        {
          cboGrupo.SelectedIndex = 0;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    /// <summary>
    /// Mostra configurações
    /// </summary>
    private void MostrarConfiguracoes()
    {
      // Copies the location, the trimmed communication key and the three passwords into the boxes.
      // A null key leaves the designer's default text in place.
      txtLocal.Text = _repEnt.Local;

      if (_repEnt.ChaveComunicacao != null)
      {
        txtChaveComunicacao.Text = _repEnt.ChaveComunicacao.Trim();
      }

      txtSenhaComunic.Text = _repEnt.SenhaComunic;
      txtSenhaRelogio.Text = _repEnt.SenhaRelogio;
      txtSenhaBio.Text = _repEnt.SenhaBio;
      // Loading the fields does not count as a change.
      _mudouConfig = false;
    }

    /// <summary>
    /// Shows the company name and creates the shared message object; it has to run before any
    /// method that calls SetarMensagem.
    /// </summary>
    public void InicializarClasses()
    {
      lblTxtRazaoSocial.Text = _razaoSocial;
      _mensagem = new Mensagem();
      _mudouConfig = false;
    }

    /// <summary>
       /// Preenche combo de terminal
       /// </summary>
    public void PreencherComboTerminal()
    {
      try
      {
        // Builds cboModelo with the TerminalId 5 entry at index 0 and every other type after it in
        // list order, recording each type's position in dicTerminal.
        cboModelo.Items.Clear();

        Bi.Dominio.TipoTerminal tipo = new Bi.Dominio.TipoTerminal();
        _listaTipoTerminal = tipo.PesquisarDescricaoTipoTerminal();

        Dictionary<int, int> dicTerminal = new Dictionary<int, int>();
        foreach (TipoTerminal terminal in _listaTipoTerminal)
        {
          if (terminal.TerminalId.Equals(5))
          {
            terminal.Descricao = Resources.msgSELECIONAR;
            cboModelo.Items.Add(terminal);
            dicTerminal.Add(terminal.TerminalId, (cboModelo.Items.Count - 1));
          }
        }

        // Preenche apenas com os modelos de REP Plus
        foreach (TipoTerminal terminal in _listaTipoTerminal)
        {
          // The test reads the edited Rep's TerminalId, not the loop item's, so exactly one of the
          // two loops adds every type other than 5. In both cases the combo ends up with the same
          // items in the same order.
          if (UIValidacoes.RepPlus(_repEnt.TerminalId))
          {
            if (!terminal.TerminalId.Equals(5))
            {
              cboModelo.Items.Add(terminal);
              // Dictionary.Add throws on a repeated TerminalId; the general catch reports it.
              dicTerminal.Add(terminal.TerminalId, (cboModelo.Items.Count - 1));
            }

          }
        } // End  foreach (TipoTerminal terminal in _listaTipoTerminal)

        // Preenche apenas com os modelos diferentes do REP Plus
        foreach (TipoTerminal terminal in _listaTipoTerminal)
        {
          if (!UIValidacoes.RepPlus(_repEnt.TerminalId))
          {
            if (!terminal.TerminalId.Equals(5))
            {
              cboModelo.Items.Add(terminal);
              dicTerminal.Add(terminal.TerminalId, (cboModelo.Items.Count - 1));
            }
          }
        } // End  foreach (TipoTerminal terminal in _listaTipoTerminal)

        if (_repEnt != null)
        {
          int valorIndice = 0;
          // Stored id 5, or an id that is not in the list, selects the "select" entry.
          if (_repEnt.TerminalId == 5)
          {
            cboModelo.SelectedIndex = 0;
          }
          else if (dicTerminal.TryGetValue(_repEnt.TerminalId, out valorIndice))
          {
            cboModelo.SelectedIndex = valorIndice;
          }
          else
          {
            cboModelo.SelectedIndex = 0;
          }
        }
        else
        {
          cboModelo.SelectedIndex = 0;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }

    }

    #endregion Inicialização

    /// <summary>
    /// rotina que atauliza Rep no banco do BI
    /// </summary>
    /// <returns></returns>
    private bool AtualizarRep()
    {
      int resultado = 0;
      bool retorno = false;

      try
      {
        // With no selection in the model or bar-code combo, these casts yield null and the
        // property reads below throw; the catch blocks show the error and the method returns
        // false.
        TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;
        FormatoCartao formato = (FormatoCartao)cboFormatoCartao.SelectedItem;
        FormatoCartao formatoProx = (FormatoCartao)cboFormatoCartaoProx.SelectedItem;
        GrupoRep grupoSelecionado = (GrupoRep)cboGrupo.SelectedItem;

        _repEnt.EmpregadorId = _idEmpregador;
        _repEnt.TerminalId = ent.TerminalId;
        _repEnt.FormatoCartaoId = formato.formatoCartaoID;
        // With no proximity selection, as with non-RepPlus models, the stored proximity format is
        // kept.
        if (formatoProx != null)
        {
          _repEnt.FormatoCartaoProxId = formatoProx.formatoCartaoID;
        }

        if (_configEnt.TipoConexaoIpHost == 1)
        {
          // An empty IP box stores an empty IP. Otherwise each octet loses its leading zeros, so
          // 010 becomes 10.
          if (!txtIpHost.Text.Equals(""))
          {
            _repEnt.Ip = FormatarIpAddressSemZero(txtIpHost.Text);
          }
          else
          {
            _repEnt.Ip = "";
          }

          // The host name is stored whichever radio is checked; TipoConexao records which one is
          // in use: 1 for IP, 2 for host.
          _repEnt.Host = txtHost.Text;

          if (rdbIp.Checked)
          {
            _repEnt.TipoConexao = 1;
          }
          else
          {
            _repEnt.TipoConexao = 2;
          }
        }
        else
        {
          // Plain-IP mode sets only the address here; AtualizarConfiguracoes sets TipoConexao to 0
          // afterwards.
          _repEnt.Ip = FormatarIpAddressSemZero(txtIP.Text);
        }

        _repEnt.Desc = txtDescricao.Text.Trim();
        _repEnt.ChaveComunicacao = txtChaveComunicacao.Text.Trim();

        // With groups disabled the combo has no selection, and group 0 is stored.
        if (grupoSelecionado == null)
        {
          _repEnt.grupoId = 0;
        }
        else
        {
          _repEnt.grupoId = grupoSelecionado.grupoID;
        }

        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        // Success requires a positive result; zero means the update wrote nothing.
        resultado = tipoTerminal.AtualizarRepSenior(_repEnt);
        if (resultado > 0)
        {
          retorno = true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }

    /// <summary>
    /// Inseri rep no banco do BI
    /// </summary>
    /// <returns></returns>
    private bool InserirRep()
    {
      int resultado = 0;
      bool retorno = false;

      try
      {
        TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;
        FormatoCartao formato = (FormatoCartao)cboFormatoCartao.SelectedItem;

        // An empty-string item in the proximity combo is treated as no selection.
        if ((cboFormatoCartaoProx.SelectedItem != null) && (cboFormatoCartaoProx.SelectedItem.Equals("")))
        {
          cboFormatoCartaoProx.SelectedItem = null;
        }

        FormatoCartao formatoProx = (FormatoCartao)cboFormatoCartaoProx.SelectedItem;

        // The group comes from the combo only when groups are enabled; otherwise a new group with
        // id 0 is used.
        GrupoRep grupoSelecionado;
        if (RegistrySingleton.GetInstance().UTILIZA_GRUPOS)
        {
          grupoSelecionado = (GrupoRep)cboGrupo.SelectedItem;
        }
        else
        {
          grupoSelecionado = new GrupoRep();
          grupoSelecionado.grupoID = 0;
        }

        _repEnt.EmpregadorId = _idEmpregador;
        _repEnt.TerminalId = ent.TerminalId;
        _repEnt.FormatoCartaoId = formato.formatoCartaoID;
        if (formatoProx != null)
        {
          _repEnt.FormatoCartaoProxId = formatoProx.formatoCartaoID;
        }

        if (_configEnt.TipoConexaoIpHost == 1)
        {
          _repEnt.Host = txtHost.Text;

          // IP radio: the formatted IP is stored with TipoConexao 1. Host radio: the IP is emptied
          // and TipoConexao is 2. Plain-IP mode stores TipoConexao 0.
          if (rdbIp.Checked)
          {
            _repEnt.TipoConexao = 1;
            _repEnt.Ip = FormatarIpAddressSemZero(txtIpHost.Text);
          }
          else
          {
            _repEnt.TipoConexao = 2;
            _repEnt.Ip = "";
          }
        }
        else
        {
          _repEnt.Ip = FormatarIpAddressSemZero(txtIP.Text);
          _repEnt.TipoConexao = 0;
        }

        _repEnt.Desc = txtDescricao.Text.Trim();
        _repEnt.ChaveComunicacao = txtChaveComunicacao.Text.Trim();
        _repEnt.grupoId = grupoSelecionado.grupoID;

        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        // A new record is stored as not synchronized.
        _repEnt.Sincronizado = false;

        resultado = tipoTerminal.InserirRep(_repEnt);

        if (resultado > 0)
        {
          retorno = true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }


    /// <summary>
    /// Atualizar Rep no bd de Rep
    /// </summary>
    /// <param name="Ip"></param>
    /// <returns></returns>
    private bool AtualizarIPTerminal(string Ip)
    {
      // Stores the new IP on _repEnt, closes an open connection on _rep and persists the IP
      // through _rep. Returns true unless an exception was caught and shown.
      bool retorno = false;

      try
      {
        _repEnt.Ip = Ip;
        // An open connection is closed before the stored address changes.
        if ((_rep != null) && _rep.ClienteSocket.Conectado)
        {
          _rep.ClienteSocket.Desconectar();
        }
        _rep.AtualizarIP(_repEnt);
        retorno = true;
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }

    /// <summary>
    /// Gerencia atualizações das configurações do REP.
    /// </summary>
    /// <returns></returns>
    private bool AtualizarConfiguracoes()
    {
      int resultado = 0;
      bool retorno = false;

      try
      {
        // Copies the location and passwords, recomputes TipoConexao from the current mode and
        // saves the configuration row.
        _repEnt.Local = txtLocal.Text;
        _repEnt.SenhaComunic = txtSenhaComunic.Text;
        _repEnt.SenhaRelogio = txtSenhaRelogio.Text;

        if (_configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            _repEnt.TipoConexao = 1;
          }
          else
          {
            _repEnt.TipoConexao = 2;
          }
        }
        else
        {
          _repEnt.TipoConexao = 0;
        }

        // Only the model positions 1, 2, 5, 6, 7, 10 and 11 keep the typed bio password; every
        // other position stores an empty one.
        if ((cboModelo.SelectedIndex != 2) && (cboModelo.SelectedIndex != 7) && (cboModelo.SelectedIndex != 11) 
            && (cboModelo.SelectedIndex != 10) 
            && (cboModelo.SelectedIndex != 5) && (cboModelo.SelectedIndex != 6)
            && (cboModelo.SelectedIndex != 1))
        {
          _repEnt.SenhaBio = "";
        }
        else
        {
          _repEnt.SenhaBio = txtSenhaBio.Text;
        }

        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        resultado = tipoTerminal.AtualizarConfiguracoesRep(_repEnt);
        // Set even when the update reports zero rows.
        _mudouConfig = true;

        if (resultado > 0)
        {
          retorno = true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }

    /// <summary>
    /// Gerencia inserções das configurações no REP.
    /// </summary>
    /// <returns></returns>
    private bool InserirConfiguracoes()
    {
      int resultado = 0;
      bool retorno = false;

      try
      {
        _repEnt.Local = txtLocal.Text;
        _repEnt.SenhaComunic = txtSenhaComunic.Text;
        _repEnt.SenhaRelogio = txtSenhaRelogio.Text;

        // Same position list as AtualizarConfiguracoes, but models outside it get the six-digit
        // default bio password instead of an empty one.
        if ((cboModelo.SelectedIndex != 2) && (cboModelo.SelectedIndex != 7) && (cboModelo.SelectedIndex != 10) 
            && (cboModelo.SelectedIndex != 11)
            && (cboModelo.SelectedIndex != 5) && (cboModelo.SelectedIndex != 6)
            && (cboModelo.SelectedIndex != 1))
        {
          _repEnt.SenhaBio = "123456";
        }
        else
        {
          _repEnt.SenhaBio = txtSenhaBio.Text;
        }

        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        resultado = tipoTerminal.InserirConfiguracoesRep(_repEnt);
        _mudouConfig = true;

        if (resultado > 0)
        {
          retorno = true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }

    /// <summary>
    ///  Atualizar tipo de terminal mostrar terminal na tela
    /// </summary>
    /// <param name="TerminalId"></param>
    /// <returns></returns>
    private bool AtualizarTipoTerminalMostrarTerminal(int TerminalId)
    {
      bool retorno = false;
      int result = 0;

      // The terminal id is written before the try, so _repEnt keeps it even when the update fails.
      _repEnt.TerminalId = TerminalId;

      try
      {
        // Saves the type through _rep.TipoTerminal; a positive result counts as success.
        result = _rep.TipoTerminal.AtualizarTipoTerminal(_repEnt);

        if (result > 0)
        {
          retorno = true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      return retorno;
    }

    /// <summary>
    /// Exibe imagem referente ao equipamento
    /// </summary>
    /// <param name="tipoTerminalId"></param>
    private void CarregarImagemTerminal(int tipoTerminalId)
    {
      // Id 5, the "select" entry, has no image, so the picture is cleared.
      if (tipoTerminalId != 5)
      {
        Interface.RecuperarImagemTerminal(tipoTerminalId, picTerminal);
      }
      else
      {
        picTerminal.Image = null;
      }
    }

    /// <summary>
    /// Seta mensagem de acordo com oque acontecer.
    /// </summary>
    /// <param name="titulo"></param>
    /// <param name="mensagemStatus"></param>
    /// <param name="tipoMensagem"></param>
    /// <param name="detalheErro"></param>
    private void SetarMensagem(string titulo, string mensagemStatus, Ui.DriverRepWin.TipoMensagem tipoMensagem, string detalheErro)
    {
      // The error paths call this with the form caption as titulo, a short error heading as
      // mensagemStatus and the formatted details as detalheErro.
      _mensagem.Titulo = titulo;
      _mensagem.MensagemStatus = mensagemStatus;
      _mensagem.TipoMensagem = tipoMensagem;
      _mensagem.DetalheErro = detalheErro;
    }

    /// <summary>
    /// Gerencia validação de endereço IP.
    /// </summary>
    /// <param name="ip"></param>
    /// <returns></returns>
    private bool ValidarIpAddress(string ip)
    {
      bool retorno = false;
      string[] parts;

      try
      {
        // Only text that splits into exactly four dot-separated parts goes on; after leading zeros
        // are stripped it has to parse as an address whose first and last octets are above 0.
        // Example: a.b.c.0 fails on the last octet.
        parts = ip.Split('.');
        if (parts.Length != 4)
        {
          retorno = false;
        }
        else
        {
          IPAddress teste = null;
          // A part that is not a number, or that exceeds Int16, makes this throw; the catch turns
          // that into false.
          ip = FormatarIpAddressSemZero(ip);
          IPAddress.TryParse(ip, out teste);
          if (teste == null)
            return false;
          parts = ip.Split('.');
          if (parts.Length != 4)
          {
            retorno = false;
          }
          else
          {
            // The octets are read back from the parsed address, not from the typed text.
            string[] ip2 = teste.ToString().Split('.');
            bool parte1EhMaiorQueZero = ( int.Parse(ip2[0]) > 0);
            if (parte1EhMaiorQueZero)
              retorno = (int.Parse(ip2[3]) > 0);
            else
              retorno = parte1EhMaiorQueZero;
          }
        }
      }
      catch (Exception )
      {
        retorno = false;
      }

      // When retorno is false here, the warning names the invalid IP and focuses the box in use.
      // In IP-or-host mode with the host radio checked, no warning is shown.
      if (!retorno)
      {
        if (_configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            string status = Resources.msgIP_NAO_VALIDO;
            frmMensagem frmMen = new frmMensagem();
            SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
            frmMen.ShowDialog(_mensagem, this);
            txtIpHost.Focus();
          }
        }
        else
        {
          string status = Resources.msgIP_NAO_VALIDO;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtIP.Focus();
        }
      }

      return retorno;
    }

    /// <summary>
    /// método que valida se existe descrição cadastrada.
    /// </summary>
    public bool ExisteDescricaco()
    {
      int resultado = 0;

      try
      {
        // A temporary entity carries only the employer, the trimmed description and the current
        // RepId to the query.
        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        RepBase repBase = new RepBase();
        repBase.EmpregadorId = _idEmpregador;
        repBase.Desc = txtDescricao.Text.Trim();
        repBase.RepId = _repEnt.RepId;

        resultado = tipoTerminal.VerificarSeExisteDescricaoPorEmpregadorSenior(repBase);

        // A positive result means the description is taken. Both a duplicate and any reported
        // error return true, which stops the save in btnEvento_Click.
        if (resultado > 0)
        {
          string status = Resources.msgAVISO_DESCRICAO_JA_ESTA_SENDO_UTILIZADA;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);

          txtDescricao.Focus();

          return true;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        return true;
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        return true;
      }

      return false;
    }

    /// <summary>
    /// validar se existe IP cadastrado
    /// </summary>
    public bool ExisteIP()
    {
      int resultado = 0;

      try
      {
        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        RepBase repBase = new RepBase();
        repBase.EmpregadorId = _idEmpregador;

        // Ip is set only when an address is in use; in IP-or-host mode with the host radio it
        // stays null and the method returns false without querying.
        if (_configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            repBase.Ip = txtIpHost.Text.Trim();
          }
        }
        else
        {
          repBase.Ip = txtIP.Text.Trim();
        }

        if(repBase.Ip != null)
        {
            repBase.RepId = _repEnt.RepId;

            // A positive result warns and focuses the address box; btnEvento_Click then asks
            // whether to continue anyway.
            resultado = tipoTerminal.VerificarSeExisteIpSenior(repBase);

            if (resultado > 0)
            {
              string status = Resources.msgAVISO_DESCRICAO_JA_ESTA_SENDO_IP;
              frmMensagem frmMen = new frmMensagem();
              SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
              frmMen.ShowDialog(_mensagem, this);

              if (_configEnt.TipoConexaoIpHost == 1)
              {
                txtIpHost.Focus();
              }
              else
              {
                txtIP.Focus();
              }

              return true;
            }
        }
        else
        {
            return false;
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        // Errors also return true, so btnEvento_Click asks its continue question after them too.
        return true;
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        return true;
      }
      return false;
    }

    private bool VerificarSePortaServidorDuplicada()
    {
      // Only Reps in client mode (repClient) are checked; all others pass.
      if (!_repEnt.repClient)
      {
        return false;
      }

      int resultado = 0;

      try
      {
        Bi.Dominio.TipoTerminal tipoTerminal = new Bi.Dominio.TipoTerminal();
        RepBase repBase = new RepBase();
        repBase.EmpregadorId = _idEmpregador;
        repBase.portaServidor = _repEnt.portaServidor;

        if (_configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            repBase.Ip = txtIpHost.Text.Trim();
          }
        }
        else
        {
          repBase.Ip = txtIP.Text.Trim();
        }

        // The duplicate-port query runs only when the entity has a server IP set.
        if (!_repEnt.ipServidor.Equals(""))
        {
          repBase.RepId = _repEnt.RepId;

          resultado = tipoTerminal.VerificarSePortaServidorDuplicadaSenior(repBase);

          if (resultado > 0)
          {
            string status = Resources.msgAVISO_PORTA_JA_ESTA_SENDO_UTILIZADA;
            frmMensagem frmMen = new frmMensagem();
            SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
            frmMen.ShowDialog(_mensagem, this);

            if (_configEnt.TipoConexaoIpHost == 1)
            {
              if (rdbIp.Checked)
              {
                txtIpHost.Focus();
              }
            }
            else
            {
              txtIP.Focus();
            }

            return true;
          }
        }
      }
      catch (AppBrimenoException apEx)
      {
        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_ERRO, apEx.InnerException.Data["mensagem"].ToString(), apEx.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        return true;
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errCONSULTAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
        return true;
      }
      return false;
    }

    /// <summary>
    /// Gerencia validação das configurações e emite mensagem de acordo com o resultado da validação.
    /// </summary>
    /// <returns></returns>
    private bool ValidarConfiguracoes()
    {
      // Checks run in order: local, description, communication password, clock or pendrive
      // password, and for bio models the bio password. The first failure warns, focuses that box
      // and returns false. The boxes hold at most 6 characters, so the "shorter than 6" tests
      // require exactly six.
      if (txtLocal.Text.Trim() == String.Empty)
      {
        string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_LOCAL;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        txtLocal.Focus();
        return false;
      }
      else if (txtDescricao.Text.Trim() == String.Empty)
      {
        string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_DESCRICAO_REP;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        txtDescricao.Focus();
        return false;
      }
      else if (txtSenhaComunic.Text.Trim() == "")
      {
        string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_SENHA_COMUNIC;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        txtSenhaComunic.Focus();
        return false;
      }
      else if (txtSenhaComunic.Text.Trim().Length < 6)
      {
        string status = Resources.msgAVISO_A_SENHA_COMUNIC_DEVE_TER_6_DIGITOS;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        txtSenhaComunic.Focus();
        return false;
      }

      // Position 1 uses the pendrive messages for the same box, matching the "Pendrive:" caption
      // that RepPlus models give its label.
      if (cboModelo.SelectedIndex != 1)
      {

        if (txtSenhaRelogio.Text.Trim() == "")
        {
          string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_SENHA_RELOGIO;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaRelogio.Focus();
          return false;
        }
        else if (txtSenhaRelogio.Text.Trim().Length < 6)
        {
          string status = Resources.msgAVISO_A_SENHA_RELOGIO_DEVE_TER_6_DIGITOS;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaRelogio.Focus();
          return false;
        }
      }
      else
      {
        if (txtSenhaRelogio.Text.Trim() == "")
        {
          string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_SENHA_PENDRIVE;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaRelogio.Focus();
          return false;
        }
        else if (txtSenhaRelogio.Text.Trim().Length < 6)
        {
          string status = Resources.msgAVISO_A_SENHA_PENDRIVE_DEVE_TER_6_DIGITOS;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaRelogio.Focus();
          return false;
        }
      }


      // The same position list the configuration save methods use for the bio password.
      if ((cboModelo.SelectedIndex == 2) || (cboModelo.SelectedIndex == 7) || (cboModelo.SelectedIndex == 11)
            || (cboModelo.SelectedIndex == 10) 
            || (cboModelo.SelectedIndex == 5) || (cboModelo.SelectedIndex == 6)
            || (cboModelo.SelectedIndex == 1))
      {
        if (txtSenhaBio.Text.Trim() == "")
        {
          string status = Resources.msgAVISO_OBRIGATORIO_PREENCH_CAMPO_SENHA_BIO;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaBio.Focus();
          return false;
        }
        else if (txtSenhaBio.Text.Trim().Length < 6)
        {
          string status = Resources.msgAVISO_A_SENHA_BIO_DEVE_TER_6_DIGITOS;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
          txtSenhaBio.Focus();
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Mensagem se a chave de comunicação é inválida
    /// </summary>
    /// <returns></returns>
    private bool ValidarChaveComunicacao()
    {
      // The box holds at most 16 characters and the length is taken after trimming, so a key of 15
      // characters plus a space fails.
      if (txtChaveComunicacao.Text.Trim().Length < 16)
      {
        string status = Resources.msg_CHAVE_COMUNIC_INVALIDA;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        txtChaveComunicacao.Focus();
        return false;
      }

      return true;
    }

    /// <summary>
    /// Mensagem se a chave de configuração se estão preenchidos
    /// </summary>
    /// <returns></returns>
    private bool ValidarConfigAvancadas()
    {
      // Never rejects. For Reps not in client mode it fills missing advanced values with defaults
      // (gateway and server IP literal, server port 60000, interval 5) and returns true.
      if (!_repEnt.repClient)
      {
        // The default replaces a null value, or one containing the literal after position 0; a
        // value that starts with it is left as it is.
        if (_repEnt.Gateway == null || _repEnt.Gateway.IndexOf("0.0.0.0") > 0)
        {
          _repEnt.Gateway = "0.0.0.0";
        }

        if (_repEnt.portaServidor <= 0)
        {
          _repEnt.portaServidor = 60000;
        }

        if (_repEnt.intervaloConexao <= 0)
        {
          _repEnt.intervaloConexao = 5;
        }

        if (_repEnt.ipServidor == null || _repEnt.ipServidor.IndexOf("0.0.0.0") > 0)
        {
          _repEnt.ipServidor = "0.0.0.0";
        }
      }
      return true;
    }


    /// <summary>
    /// Mensagem se o tipo cartão se estão preenchidos
    /// </summary>
    /// <returns></returns>
    private bool ValidarConfigCartoes()
    {
      // Index 0 of either format combo counts as not chosen.
      if (cboFormatoCartao.SelectedIndex.Equals(0))
      {
        string status = Resources.msgSELECIONE_FORMATO_CARTAO_BARRAS;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        return false;
      }

      if (cboFormatoCartaoProx.SelectedIndex.Equals(0))
      {
        string status = Resources.msgSELECIONE_FORMATO_CARTAO_PROX;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Mostra mensagem de acordo com combo selecionado 
    /// </summary>
    /// <returns></returns>
    private bool ChecarCombo()
    {
      bool retorno = true;

      // Index 0 is the "select" entry and -1 means no selection; both are rejected.
      if (cboModelo.SelectedIndex < 1)
      {
        string status = Resources.msgSELECIONE_TIPO_TERMINAL;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        retorno = false;
      }
      return retorno;
    }

    private void ProporIP()
    {
      bool IpTordoZerado = false;
      long teste = 0;
      // In plain-IP mode the dots become spaces and are then removed, so all-zero octets collapse
      // into a string of zeros that parses to 0 and triggers the proposal. Any character that is
      // not a digit makes long.Parse throw.
      string str = txtIP.Text.Replace('.', ' ');

      if (_configEnt.TipoConexaoIpHost == 1)
      {
        if (rdbIp.Checked)
        {
          str = txtIpHost.Text.Trim();
        }
      }
      else
      {
        str = txtIP.Text.Replace('.', ' ');
      }

      str = str.Replace(" ", String.Empty);
      if (str == String.Empty)
      {
        IpTordoZerado = true;
      }
      else
      {
        teste = long.Parse(str);

        if (teste == 0)
        {
          IpTordoZerado = true;
        }
      }

      // When the box is empty or zero, a warning is shown and a fixed default address is written
      // into the box in use.
      if (IpTordoZerado)
      {
        string msg = Resources.msgPROPOR_IP;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);

        if (_configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            txtIpHost.Text = "192.168.1.1";
          }
        }
        else
        {
          txtIP.Text = "192.168.1.1";
        }
      }
    }

    private string FormatarIpAddress(string ip)
    {
      string str = "";
      string[] part = ip.Split('.');
      int index = 0;
      string[] ipTemp = new string[part.Length];
      foreach (string stPart in part)
      {
        switch (stPart.Length)
        {
          case 1:
            {
              ipTemp[index] = new string(' ', 2) + stPart;
              break;
            }

          case 2:
            {
              ipTemp[index] = new string(' ', 1) + stPart;
              break;
            }

          default:
            {
              ipTemp[index] = stPart;
              break;
            }
        }
        index++;
      }

      str = ipTemp[0] + "." + ipTemp[1] + "." + ipTemp[2] + "." + ipTemp[3];

      return str;
    }

    private string FormatarIpAddressSemZero(string ip)
    {
      string str = "";
      string[] part = ip.Replace(" ", String.Empty).Split('.');
      int index = 0;
      string[] ipTemp = new string[part.Length];
      foreach (string stPart in part)
      {
        ipTemp[index] = Int16.Parse(stPart).ToString();
        index++;
      }

      str = ipTemp[0] + "." + ipTemp[1] + "." + ipTemp[2] + "." + ipTemp[3];

      return str;
    }

    #region Identificação automatica IP Manual

    private void EnviaTesteConfig()
    {
      try
      {
        // Starts automatic identification with a neutral "opening connection" message and a
        // cleared error code. The wait cursor and disabled button set here are restored by
        // OnUpdateLblMsg when a notification arrives, or by the catch blocks on failure.
        lblMsg.ForeColor = lblInf01.ForeColor;
        lblMsg.Text = Resources.msgABRINDO_CONEXAO;
        lblMsg.Visible = true;
        // Paints the label at once rather than at the next idle message.
        lblMsg.Refresh();
        lblCodErro.Visible = false;
        _msgErro = "";
        _identificacaoAutomatica = false;
        this.Cursor = Cursors.WaitCursor;

        // The branch follows _rep's current TipoConexao, not the form's mode setting.
        if (_rep.TipoConexao != 0)
        {
          if (rdbIp.Checked)
          {
            _rep.IpAddress = FormatarIpAddressSemZero(txtIpHost.Text);
            _rep.TipoConexao = 1;
          }
          else
          {
            _rep.Host = txtHost.Text;
            _rep.TipoConexao = 2;
          }
        }
        else
        {
          _rep.IpAddress = FormatarIpAddressSemZero(txtIP.Text);
          _rep.TipoConexao = 0;
        }

        _chaveComunicacaoOriginal = _rep.ChaveComunicacao;
        btnExtraIdentificacaoAutomatica.Enabled = false;
        _configComunicacao = new GerenciadorConfigComunicacao(_rep);
        // The handler is attached before IniciarProcesso, and any earlier connection is ended
        // first.
        _configComunicacao.OnNotificarParaUsuario += new EventHandler<NotificarParaUsuarioEventArgs>(confComunic_OnNotificarParaUsuario);
        _configComunicacao.EncerrarConexao();
        _configComunicacao.IniciarProcesso();
      }
      catch (System.Net.Sockets.SocketException socketEx)
      {
        this.Cursor = Cursors.Default;
        btnExtraIdentificacaoAutomatica.Enabled = true;
        lblMsg.Visible = true;
        lblMsg.ForeColor = Color.Red;
        lblCodErro.Visible = true;
        lblMsg.Text = Resources.msgFALHA_COMUNICACAO;

        // The socket error code picks the message: 10060 the timeout text, 10061 the rejected
        // text, 10058 the interrupted text, anything else a generic text. The chosen text is
        // appended to "Cod. erro".
        if (socketEx.ErrorCode == 10060)
        {
          _msgErro = string.Format(Resources.msgERRO_CONEXAO_TIMEOUT, '\n');
        }
        else if (socketEx.ErrorCode == 10061)
        {
          _msgErro = Resources.msgERRO_CONEXAO_REJEITADA;
        }
        else if (socketEx.ErrorCode == 10058)
        {
          _msgErro = Resources.msgERRO_CONEXAO_INTERROMPIDA;
        }
        else
        {
          _msgErro = Resources.msgERRO_CONEXAO_NAO_AVALIADA;
        }
        lblCodErro.Text = Resources.msgCOD_ERRO + " " + _msgErro;
      }
      catch (AppBrimenoException apEx)
      {
        this.Cursor = Cursors.Default;
        btnExtraIdentificacaoAutomatica.Enabled = true;
        lblMsg.Visible = true;
        lblMsg.ForeColor = Color.Red;
        lblMsg.Text = Resources.msgFALHA_COMUNICACAO;

        ExceptionPolicy.HandleException(apEx, "Politica Erro Tratado");

        // For domain errors the inner exception's "mensagem" entry becomes the dialog title.
        string titulo = apEx.InnerException.Data["mensagem"].ToString();
        string status = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI, apEx.Message.ToString(), apEx.InnerException.Message);
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
      catch (Exception ex)
      {
        this.Cursor = Cursors.Default;
        btnExtraIdentificacaoAutomatica.Enabled = true;
        lblMsg.Visible = true;
        lblMsg.ForeColor = Color.Red;
        lblMsg.Text = Resources.msgFALHA_COMUNICACAO;

        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errACONTECU_UM_ERRO_INESPERADO;
        string status = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    private void OnUpdateLblMsg(NotificarParaUsuarioEventArgs e)
    {
      // Runs on the UI thread for each notification and restores the cursor and button first.
      // Informativa hides the label and runs MostrarTerminal. Erro puts the raw text in the code
      // label and a generic failure text in the main label. Confirmacao uses the neutral color.
      // The label text is then set in every case, including Informativa, where the label stays
      // hidden.
      string tempMsg = "";
      tempMsg = e.Msg;
      this.Cursor = Cursors.Default;
      btnExtraIdentificacaoAutomatica.Enabled = true;

      switch (e.EstadoNotificacao)
      {
        case EnumEstadoNotificacaoParaUsuario.Informativa:
          lblMsg.Visible = false;
          MostrarTerminal();
          break;

        case EnumEstadoNotificacaoParaUsuario.Erro:
          lblMsg.ForeColor = Color.Red;
          lblMsg.Visible = true;
          lblCodErro.Visible = true;
          _msgErro = tempMsg;
          lblCodErro.Text = Resources.msgCOD_ERRO + " " + _msgErro;
          tempMsg = Resources.msgFALHA_COMUNICACAO;
          break;

        case EnumEstadoNotificacaoParaUsuario.Confirmacao:
          lblMsg.ForeColor = lblInf01.ForeColor;
          break;
      }
      lblMsg.Text = tempMsg;      
    }

    private void MostrarTerminal()
    {
      try
      {
        // LinhaProduto 0 means the device type was not identified.
        int idTipoTerminal = _configComunicacao.LinhaProduto;

        if (idTipoTerminal == 0)
        {
          lblMsg.Visible = true;
          lblMsg.Text = Resources.msgEQUIPAMENTO_NAO_IDENTIFICADO;
        }
        else
        {
          // The type is saved first, then the IP. The image, combo and bio box change only when
          // both succeed, and only then is _identificacaoAutomatica set, which makes closing ask
          // for confirmation.
          if (AtualizarTipoTerminalMostrarTerminal(idTipoTerminal))
          {
            // The IP comes from the IP-or-host box when that mode has the IP radio checked,
            // otherwise from the plain IP box, with leading zeros stripped.
            if (AtualizarIPTerminal(FormatarIpAddressSemZero((_configEnt.TipoConexaoIpHost == 1 && rdbIp.Checked) ? txtIpHost.Text : txtIP.Text)))
            {
              CarregarImagemTerminal(idTipoTerminal);
              // The cboModelo item whose TerminalId equals the identified type id is selected. The
              // position tests in AtualizarConfiguracoes, InserirConfiguracoes,
              // ValidarConfiguracoes and btnTestarConexao_Click hold only while each terminal
              // sits at the position equal to its id. Selecting it also raises
              // cboModelo_SelectedIndexChanged.
              for (int i = 0; i < cboModelo.Items.Count; i++)
              {
                if (((TipoTerminal)cboModelo.Items[i]).TerminalId == idTipoTerminal)
                {
                  cboModelo.SelectedIndex = i;
                  break;
                }
              }
              // The selection handler has already run this for the same id when the index changed.
              MostrarSenhaBio(idTipoTerminal);
              _identificacaoAutomatica = true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_UM_ERRO_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    private void MostrarSenhaBio(int tipoTerminalId)
    {
      // The bio password box and its label are shown for ids 1, 6, 7, 8, 11 to 18, 24, 25 and
      // every id of 27 or more; all others hide them. Example: id 20 hides them and id 30 shows
      // them.
      switch (tipoTerminalId)
      {
        case 1:
        case 6:
        case 7:
        case 8:
        case 11:
        case 12:
        case 13:
        case 14:
        case 15:
        case 16:
        case 17:
        case 18:
        case 24:
        case 25:
          txtSenhaBio.Visible = true;
          lblSenhaBio.Visible = true;
          break;
        default:
          txtSenhaBio.Visible = (tipoTerminalId >= 27);
          lblSenhaBio.Visible = (tipoTerminalId >= 27);
          break;
      }
    }
    #endregion

    #region Eventos Tela de Cadastro

    private void frmModeloCadastroBaixaResolucao_Load(object sender, EventArgs e)
    {
      // Applies the saved layout first; the step prefixes, tooltips, widths and theme images
      // follow.
      Interface.RecuperarLayout(this, null, null, 0);

      // Step numbers are added once here; later visibility changes do not renumber the groups.
      AjustaFlowPanel();

      toolTipInformation.SetToolTip(this.btnCustCartao, "Configura quais dígitos do cartão são lidos pelo Rep");
      toolTipInformation.SetToolTip(this.btnCustCartaoProx, "Configura quais dígitos do cartão são lidos pelo Rep");

      btnCustCartao.Width = 182;
      btnCustCartaoProx.Width = 182;
      btnZerarNSR.Width = 140;
      btnConfigNivelBio.Width = 140;
      btnConfirmarLeitores.Width = 140;

      // Themes are checked in the order white, black, blue; the blue images are also used when no
      // theme flag is set.
      bool branco = Ui.DriverRepWin.Properties.Branco.Default.layoutAtual;
      if (branco.Equals(true))
      {
        btnCustCartao.Image = Resources.botao_branco_sem_texto2;
        btnCustCartaoProx.Image = Resources.botao_branco_sem_texto2;
        btnZerarNSR.Image = Resources.botao_branco_sem_texto3;
        btnConfigNivelBio.Image = Resources.botao_branco_sem_texto3;
        btnConfirmarLeitores.Image = Resources.botao_branco_sem_texto3;
      }
      else
      {
        bool preto = Ui.DriverRepWin.Properties.Preto.Default.layoutAtual;
        if (preto.Equals(true))
        {
          btnCustCartao.Image = Resources.botao_preto_sem_texto2;
          btnCustCartaoProx.Image = Resources.botao_preto_sem_texto2;
          btnZerarNSR.Image = Resources.botao_preto_sem_texto3;
          btnConfigNivelBio.Image = Resources.botao_preto_sem_texto3;
          btnConfirmarLeitores.Image = Resources.botao_preto_sem_texto3;
        }
        else
        {
          bool azul = Ui.DriverRepWin.Properties.Azul.Default.layoutAtual;
          if(azul.Equals(true))
          {
            btnCustCartao.Image = Resources.botao_azul_sem_texto2;
            btnCustCartaoProx.Image = Resources.botao_azul_sem_texto2;
            btnZerarNSR.Image = Resources.botao_azul_sem_texto3;
            btnConfigNivelBio.Image = Resources.botao_azul_sem_texto3;
            btnConfirmarLeitores.Image = Resources.botao_azul_sem_texto3;
          }
          else
          {
            btnCustCartao.Image = Resources.botao_azul_sem_texto2;
            btnCustCartaoProx.Image = Resources.botao_azul_sem_texto2;
            btnZerarNSR.Image = Resources.botao_azul_sem_texto3;
            btnConfigNivelBio.Image = Resources.botao_azul_sem_texto3;
            btnConfirmarLeitores.Image = Resources.botao_azul_sem_texto3;
          }
        }
      }

      lblSituacaoLeitor.Visible = false;
      groupErroLeitor.Visible = false;
      lblSituacaoLeitor.ForeColor = Color.Red;

      // By Load the combos were filled in ShowDialog, so an empty text means nothing is selected,
      // as when a stored id had no mapping. The proximity text is checked only for terminal 13.
      if ((cboFormatoCartao.Text.Trim().Equals("")) || ((cboFormatoCartaoProx.Text.Trim().Equals("")) && (_repEnt.TerminalId == 13)))
      {
        lblSituacaoLeitor.Text = "O formato do cartão está configurado incorretamente no sistema da Senior. Por favor, feche esta aplicação para que o serviço seja iniciado, entre no sistema da Senior e corrija a (Informação Extensível) correspondente.";
        groupErroLeitor.Visible = true;
        lblSituacaoLeitor.Visible = true;
      }
    }

    private void frmModeloCadastroBaixaResolucao_FormClosing(object sender, FormClosingEventArgs e)
    {
      // After an unsaved automatic identification the user has to confirm: Yes sets _result to OK,
      // any other answer cancels the close. Without an identification the form closes with no
      // prompt.
      if (_identificacaoAutomatica)
      {
        DialogResult result;
        frmMensagem frmMen = new frmMensagem();
        string status = Resources.msgREP_IDENTIFICADO;
        SetarMensagem(this.Text, status, TipoMensagem.Confirmacao, null);
        result = frmMen.ShowDialog(_mensagem, this);

        if (result.Equals(DialogResult.Yes))
        {
          _result = System.Windows.Forms.DialogResult.OK;
        }
        else
        {
          e.Cancel = true;
        }
      }
    }

    private void btnCancelar_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Verifica evento do botao que pode ser incluir um REP novo
    /// ou alterar configurações do Rep selecionado.
    /// </summary>
    private void btnEvento_Click(object sender, EventArgs e)
    {
      try
      {
        // Validations run in this order, each returning early on failure: model chosen, address or
        // host, duplicate IP (the user may continue), required fields, duplicate description,
        // server port, communication key, advanced defaults.
        if (!ChecarCombo()) { return; }

        // The IP-or-host boxes are validated when the Rep has a nonzero TipoConexao or the
        // settings are in IP-or-host mode.
        if (_repEnt.TipoConexao != 0 || _configEnt.TipoConexaoIpHost == 1)
        {
          if (rdbIp.Checked)
          {
            if (!ValidarIpAddress(txtIpHost.Text)) { return; }
          }
          else
          {
            // With the host radio checked, a host name is required.
            if (txtHost.Text.Equals("") || (txtIpHost.Text == null))
            {
              string status = Resources.msgHOST_NAO_VALIDO;
              frmMensagem frmMen = new frmMensagem();
              SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
              frmMen.ShowDialog(_mensagem, this);
              txtHost.Focus();
              return;
            }
          }
        }
        else
        {
          if (!ValidarIpAddress(txtIP.Text)) { return; }
        }

        if (ExisteIP())
        {
          string status = Resources.msgAVISO_DESCRICAO_JA_ESTA_SENDO_IP_DESEJA_CONTINUAR;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Confirmacao, null);
          DialogResult result = frmMen.ShowDialog(_mensagem, this);

          if (!result.Equals(DialogResult.Yes)) { return; }
        }

        if (!ValidarConfiguracoes()) { return; }

        if (ExisteDescricaco()) { return; }

        if (VerificarSePortaServidorDuplicada()) { return; }

        if (!ValidarChaveComunicacao()) { return; }

        if (!ValidarConfigAvancadas()) { return; }

        Bi.Dominio.RepBase repBase = new Bi.Dominio.RepBase();
        // The stored record is read to learn whether it is synchronized; an unsynchronized RepPlus
        // needs an explicit Yes in the card-format warning before anything is saved.
        RepBase repEntidade = repBase.PesquisarRepPorIDRepSenior(_repEnt.RepId);

        bool _repPlusSincronizado = repEntidade.Sincronizado;

        if (UIValidacoes.RepPlus(_repEnt.TerminalId) && (_repPlusSincronizado == false))
        {
          string status = Resources.msgAVISO_CADASTRAR_CARTAO_REP_PLUS + "\r\n" + Resources.msgCONFIRMACAO_GRAVAR_CONFIGURACOES_SELECIONADAS;
          frmMensagemFormatoCartaoRepPlus frmMen = new frmMensagemFormatoCartaoRepPlus();
          SetarMensagem(this.Text, status, TipoMensagem.Confirmacao, null);

          DialogResult result = frmMen.ShowDialog(_mensagem, this, false);

          if (result != DialogResult.Yes) {  return; }
        }

        // The caption decides between insert and update. The Rep row is saved before its
        // configuration, and the second call runs only if the first succeeds.
        if (btnEvento.Text.Equals(Resources.btnINCLUIR))
        {
          if (InserirRep() && InserirConfiguracoes())
          {
            string titulo = Resources.msgAVISO_INCLUSAO_REALIZADA;

            frmMensagem frmMen = new frmMensagem();
            SetarMensagem(this.Text, titulo, TipoMensagem.Concluido, null);
            frmMen.ShowDialog(_mensagem, this);

            frmMen.Update();

            _result = System.Windows.Forms.DialogResult.OK;
            _identificacaoAutomatica = false;

            // Close only requests closing, so execution continues to the card-format saving below.
            // A failed save returns instead and leaves the form open.
            Close();
          }
          else { return; }
        }
        else
        {
          if (AtualizarRep() && AtualizarConfiguracoes())
          {
            string titulo = Resources.msgAVISO_ATUALIZACAO_REALIZADA;

            frmMensagem frmMen = new frmMensagem();
            SetarMensagem(this.Text, titulo, TipoMensagem.Concluido, null);
            frmMen.ShowDialog(_mensagem, this);

            frmMen.Update();

            _result = System.Windows.Forms.DialogResult.OK;
            _identificacaoAutomatica = false;

            Close();
          }
          else { return; }
        }

        Bi.Dominio.RepBase rep = new Bi.Dominio.RepBase();

        int configId;
        // An insert reads the latest general configuration id back; an update uses the Rep's own
        // ConfiguracaoId.
        if (btnEvento.Text.Equals(Resources.btnINCLUIR))
        {
          configId = rep.PesquisarUltimoIdConfiguracaoGeral();
        }
        else
        {
          configId = _repEnt.ConfiguracaoId;
        }

        if (UIValidacoes.RepPlus(_repEnt.TerminalId))
        {

          // A mask set through the digit dialog takes precedence. Otherwise the selected format is
          // reloaded for this configuration, its fixed digits are kept only at bar-code index 1,
          // and its mask text only for format id 0.
          if (_FormatoCartaoBarras != null)
          {
            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoLivreRepPlus(_FormatoCartaoBarras.formatoCartao, _FormatoCartaoBarras.formatoCartaoID, _FormatoCartaoBarras.numDigitosFixos, configId);
          }
          else
          {
            FormatoCartao repBarrasFormatoCartao = (FormatoCartao)cboFormatoCartao.SelectedItem;
            FormatoCartao frmCartao = new FormatoCartao();

            frmCartao = Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartaoBarrasRepPlus(repBarrasFormatoCartao.formatoCartaoID, configId);

            if (cboFormatoCartao.SelectedIndex != 1)
            {
              frmCartao.numDigitosFixos = 0;
            }

            if (repBarrasFormatoCartao.formatoCartaoID != 0)
            {
              frmCartao.formatoCartao = "";
            }

            // Saved under the configuration id chosen above.
            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoLivreRepPlus(frmCartao.formatoCartao, frmCartao.formatoCartaoID, frmCartao.numDigitosFixos, configId);
          }

          if (_FormatoCartaoProx != null)
          {
            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoAbatrackRepPlus(_FormatoCartaoProx.formatoCartao, _FormatoCartaoProx.formatoCartaoID, _FormatoCartaoProx.numDigitosFixos, configId);
          }
          else
          {
            FormatoCartao repProxFormatoCartao = (FormatoCartao)cboFormatoCartaoProx.SelectedItem;
            FormatoCartao frmCartao = new FormatoCartao();

            frmCartao = Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartaoProxRepPlus(repProxFormatoCartao.formatoCartaoID, configId);

            // For proximity the mask text is kept only for format id 7.
            if (repProxFormatoCartao.formatoCartaoID != 7)
            {
              frmCartao.formatoCartao = "";
            }

            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoAbatrackRepPlus(frmCartao.formatoCartao, frmCartao.formatoCartaoID, frmCartao.numDigitosFixos, configId);
          }

        }
        else
        {
          // Non-RepPlus models save only the bar-code format, again keeping the mask text only for
          // id 0.
          if (_FormatoCartaoBarras != null)
          {
            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoLivre(_FormatoCartaoBarras.formatoCartao, _FormatoCartaoBarras.formatoCartaoID, configId);
          }
          else
          {

            FormatoCartao repBarrasFormatoCartao = (FormatoCartao)cboFormatoCartao.SelectedItem;
            FormatoCartao frmCartao = new FormatoCartao();

            frmCartao = Bi.Dominio.FormatoCartao.PesquisarLstFormatosCartao(repBarrasFormatoCartao.formatoCartaoID, configId);

            if (repBarrasFormatoCartao.formatoCartaoID != 0)
            {
              frmCartao.formatoCartao = "";
            }          

            // The combo item's id is passed, not the id of the reloaded record.
            Bi.Dominio.FormatoCartao.AtualizarFormatoPadraoLivre(frmCartao.formatoCartao, repBarrasFormatoCartao.formatoCartaoID, configId);
          }
        }
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errALTERAR;
        string status = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    private void btnMaiorIdentificacaoAutomatica_Click(object sender, EventArgs e)
    {
      // The plain IP box is validated even when the IP-or-host box is in use; the box that gets
      // focus depends on _rep's TipoConexao and the IP radio.
      bool formatoIpHost = false;

      if (_rep.TipoConexao != 0)
      {
        if (rdbIp.Checked)
        {
          formatoIpHost = true;
        }
      }
      else
      {
        formatoIpHost = false;
      }

      // The literal all-zero address is rejected before the general check.
      if (txtIP.Text == "0.0.0.0")
      {
        string status = Resources.msgIP_NAO_VALIDO;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);

        if (!formatoIpHost)
        {
          txtIP.Focus();
          return;
        }
        else
        {
          txtIpHost.Focus();
          return;
        }
      }
      else if (!ValidarIpAddress(txtIP.Text))
      {
        string status = Resources.msgIP_NAO_VALIDO;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
        if (!formatoIpHost)
        {
          txtIP.Focus();
          return;
        }
        else
        {
          txtIpHost.Focus();
          return;
        }
      }
      else
      {
        EnviaTesteConfig();
      }
    }

    private void cboModelo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Reloads the image, bio box and format combos for the chosen model and writes its id into
      // _repEnt. This handler also runs whenever code sets SelectedIndex, as during
      // PreencherCampos and MostrarTerminal.
      TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;
      CarregarImagemTerminal(ent.TerminalId);
      MostrarSenhaBio(ent.TerminalId);
      PreencherComboFormatoCartoes();
      _repEnt.TerminalId = ent.TerminalId;

      // Ajusta a tela com base no tipo de terminal
      if (UIValidacoes.RepPlus(ent.TerminalId))
      {
        lblSenhaAjuste.Text = "Pendrive:";

        gbMarcaraCartaoProxRepPlus.Visible = true;
        // " Barras" is removed before being appended, so the suffix does not repeat when the model
        // changes more than once.
        gbMascaraCartao.Text = gbMascaraCartao.Text.Replace(" Barras", "");
        gbMascaraCartao.Text += " Barras";
        

        if (ent.TerminalId == 15)
        {
            gbMarcaraCartaoProxRepPlus.Visible = false;
            cboFormatoCartaoProx.SelectedIndex = 1;           

            gbMascaraCartao.Visible = true;
            // Setting SelectedIndex on the format combos raises their own change handlers, which
            // update the digit buttons and the CFG group.
            cboFormatoCartao.SelectedIndex = 0;

            gbMarcaraCartaoProxRepPlus.Text.Replace("6", "5");
        }

        // Terminal 14 shows only the proximity group, with the bar-code combo set to index 1; the
        // step digit 6 becomes 5 in the proximity title.
        if (ent.TerminalId == 14)
        {
            gbMascaraCartao.Visible = false;
            cboFormatoCartao.SelectedIndex = 1;

            gbMarcaraCartaoProxRepPlus.Visible = true;
            cboFormatoCartaoProx.SelectedIndex = 0;
            gbMarcaraCartaoProxRepPlus.Text = gbMarcaraCartaoProxRepPlus.Text.Replace("6", "5");
        }

        // Other RepPlus models show both groups, reset both combos to index 0 and restore step
        // digit 6. Replace changes every occurrence of the digit in the title.
        if (ent.TerminalId != 14 && ent.TerminalId != 15)
        {
          gbMascaraCartao.Visible = true;
          cboFormatoCartao.SelectedIndex = 0;

          gbMarcaraCartaoProxRepPlus.Visible = true;
          cboFormatoCartaoProx.SelectedIndex = 0;
          gbMarcaraCartaoProxRepPlus.Text = gbMarcaraCartaoProxRepPlus.Text.Replace("5", "6");
        }

        btnConfigNivelBio.Visible = true;
        btnConfirmarLeitores.Visible = true;
      }
      else
      {
        // Non-RepPlus models keep the clock caption, bar-code only and no biometric or reader
        // buttons.
        lblSenhaAjuste.Text = "Ajuste do relógio:";

        gbMascaraCartao.Text = gbMascaraCartao.Text.Replace(" Barras", "");

        gbMarcaraCartaoProxRepPlus.Visible = false; //deixa apenas barras
        btnConfigNivelBio.Visible = false;
        btnConfirmarLeitores.Visible = false;
      }

      lblDemonstracao.Visible = false;      

      // Re-evaluates the reader confirmation group for the new model.
      AjustarLeitorConfiguradoPor();
    }

    private void AjustarLeitorConfiguradoPor()
    {
      // Screens under 720 pixels high make the form scroll.
      if (SystemInformation.PrimaryMonitorSize.Height < 720)
      {
        this.AutoScroll = true;
      }

      // When editing a RepPlus whose reader CPF is stored, the confirmation is shown and the
      // confirm button disabled. This test calls isRepPlus, not the RepPlus check used elsewhere
      // in the form.
      if (btnEvento.Text.Equals(Resources.btnALTERAR) && (UIValidacoes.isRepPlus(_repEnt.TerminalId)) && ((_repEnt.ConfiguracaoLeitorCpf != null) && (!_repEnt.ConfiguracaoLeitorCpf.Equals(""))))
      {     
        ExibirConfiguracaoCPF();
        btnConfirmarLeitores.Enabled = false;
        return;
      }

      // Otherwise the group is hidden, the button enabled and the labels cleared. For non-RepPlus
      // models, or firmware with major version 5 or more, the confirm button is also hidden.
      if ((!UIValidacoes.isRepPlus(_repEnt.TerminalId)) || (firmware671(_repEnt.VersaoFWCompleto)))
      {
        btnConfirmarLeitores.Visible = false;
        grbLeitorConfiguradoPor.Visible = false;
      }

      grbLeitorConfiguradoPor.Visible = false;
      btnConfirmarLeitores.Enabled = true;
      lblCPF.Text = string.Empty;
      lblDataHora.Text = string.Empty;
    }

    private void txtIp_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Only digits, Backspace and dots get through; other typed characters are dropped. Pasted
      // text is not filtered here.
      if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back && e.KeyChar != '.')
      {
        e.Handled = true;
      }
    }

    private bool firmware671(string versaoFWCompleto)
    {
      try
      {
        // True when the part before the first dot is an integer of 5 or more, so "5.1" gives true
        // and "4.9.9" false. Null, blank or non-numeric text makes the parse throw, and the method
        // returns false.
        string[] vet = versaoFWCompleto.Trim().Split('.');
        return ((vet.Length > 0) && (int.Parse(vet[0]) >= 5));
      }
      catch (Exception)
      {

        return false;
      }
      
     
    }

    #endregion

    #region frmModeloCadastroBaixaResolucao_Load  KeyPressEventHandlers em txtSenhaBio / txtSenhaComunic / txtSenhaRelogio

    private void txtSenhaBio_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Codes 48 to 57 are the ASCII digits; together with Backspace they are the only keys
      // allowed, so the three passwords take digits only.
      Int32 tecla = Convert.ToInt16(e.KeyChar);

      if (((tecla >= 48 && tecla <= 57) || (tecla == (int)Keys.Back)))
      {
        e.Handled = false;
      }
      else
      {
        e.Handled = true;
      }
    }

    private void txtSenhaComunic_KeyPress(object sender, KeyPressEventArgs e)
    {
      Int32 tecla = Convert.ToInt16(e.KeyChar);

      if (((tecla >= 48 && tecla <= 57) || (tecla == (int)Keys.Back)))
      {
        e.Handled = false;
      }
      else
      {
        e.Handled = true;
      }
    }

    private void txtSenhaRelogio_KeyPress(object sender, KeyPressEventArgs e)
    {
      Int32 tecla = Convert.ToInt16(e.KeyChar);

      if (((tecla >= 48 && tecla <= 57) || (tecla == (int)Keys.Back)))
      {
        e.Handled = false;
      }
      else
      {
        e.Handled = true;
      }
    }

    private void txtChaveComunicacao_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Passes true as the second argument, where the local and description boxes pass false.
      if(!UIValidacoes.ValidaCaracteresInvalidos(e.KeyChar.ToString(), true))
      {
        e.Handled = true;
      }
    }
    #endregion

    #region confComunic_OnNotificarParaUsuario
    void confComunic_OnNotificarParaUsuario(object sender, NotificarParaUsuarioEventArgs e)
    {
      try
      {
        // Notifications may arrive on another thread. There BeginInvoke queues OnUpdateLblMsg on
        // the UI thread without waiting; on the UI thread it runs directly.
        if (this.InvokeRequired)
        {
          object[] evet = new Object[] { e };
          lblMsg.BeginInvoke(new UpdateLabelCallback(OnUpdateLblMsg), evet);
        }
        else
        {
          OnUpdateLblMsg(e);
        }
      }
      catch (Exception ex)
      {
        bool rethrow = ExceptionPolicy.HandleException(ex, "Politica Ui");
        if (rethrow) { throw; }

        string titulo = Resources.errACONTECU_UM_ERRO_INESPERADO;
        string status = String.Format(Resources.errACONTECEU_ERRO_COMUNIC_UI_1, ex.Message.ToString());
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, titulo, TipoMensagem.Erro, status);
        frmMen.ShowDialog(_mensagem, this);
      }
    }

    /// <summary>
    /// Delegate type that BeginInvoke needs to wrap OnUpdateLblMsg.
    /// </summary>
    public delegate void UpdateLabelCallback(NotificarParaUsuarioEventArgs e);

    private void btnTestarConexao_Click(object sender, EventArgs e)
    {
      string ipValido = "";

      // Validates the address or host as btnEvento_Click does, and writes the chosen TipoConexao
      // (and in host mode the host) into _repEnt as a side effect.
      if (_repEnt.TipoConexao != 0 || _configEnt.TipoConexaoIpHost == 1)
      {
        if (rdbIp.Checked)
        {
          if (!ValidarIpAddress(txtIpHost.Text)) { return; }

          ipValido = txtIpHost.Text;
          _repEnt.TipoConexao = 1;
        }
        else
        {
          if (txtHost.Text.Equals("") || (txtIpHost.Text == null))
          {
            string status = Resources.msgHOST_NAO_VALIDO;
            frmMensagem frmMen = new frmMensagem();
            SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
            frmMen.ShowDialog(_mensagem, this);
            txtHost.Focus();
            return;
          }

          _repEnt.Host = txtHost.Text;
          _repEnt.TipoConexao = 2;
        }
      }
      else
      {
        if (!ValidarIpAddress(txtIP.Text)) { return; }
        ipValido = txtIP.Text;
        _repEnt.TipoConexao = 0;
      }

      // The temporary domain Rep is built from the current form values, not from the saved record.
      // In host mode ipValido stays empty and the host is passed instead; the terminal type id is
      // taken from the selected item below.
      Bi.Dominio.RepBase rep = new Bi.Dominio.RepBase(ipValido, _repEnt.Porta, 1, (UInt16)cboModelo.SelectedIndex, txtChaveComunicacao.Text, null, "Teste", txtSenhaRelogio.Text, txtSenhaComunic.Text, txtSenhaBio.Text, _repEnt.Host, _repEnt.TipoConexao, _repEnt.nomeServidor, _repEnt.DNS, _repEnt.TipoConexaoDNS, _repEnt.NomeRep);
      TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;
      rep.TipoTerminalId = ent.TerminalId;
      rep.portaServidor = _repEnt.portaServidor;
      rep.repClient = _repEnt.repClient;
      rep.tempoEspera = _repEnt.tempoEspera;

      frmTestaComunicREP frm = new frmTestaComunicREP();
      frm.ShowDialog(rep);
    }

    #endregion


    private void frmModeloCadastroBaixaResolucao_KeyUp(object sender, KeyEventArgs e)
    {
      // KeyPreview is on in the designer, so F1 reaches the form before the focused control.
      if (e.KeyCode == Keys.F1)
      {
        HelpClass.MostrarHelp(this);
      }
    }

    private void btnAvancado_Click(object sender, EventArgs e)
    {
      // Screens under 720 pixels high get the compact advanced dialog. Either dialog receives
      // _repEnt, and only a non-null return replaces it.
      if (SystemInformation.PrimaryMonitorSize.Height < 720)
      {
        frmModeloCadastroAvancadoBaixaResolucao frmAvancado = new frmModeloCadastroAvancadoBaixaResolucao();
        RepBase teste = frmAvancado.ShowDialog(_repEnt);

        if (teste != null)
        {
          _repEnt = teste;
        }
      }
      else
      {
        frmModeloCadastroAvancado frmAvancado = new frmModeloCadastroAvancado();
        RepBase teste = frmAvancado.ShowDialog(_repEnt);
        if (teste != null)
        {
          _repEnt = teste;
        }
      }
    }

    private void cboFormatoCartao_SelectedIndexChanged(object sender, EventArgs e)
    {
      TipoTerminal ent = (TipoTerminal)cboModelo.SelectedItem;
      int idFormatoCartao = 0;
      int idFormatoCartaoOffLine = 0;

      // For RepPlus the position maps to an offline id: 0→1, 1→4, 2→5, 3→6, 4→7, anything else→0.
      // For other models the position itself is the id.
      if (UIValidacoes.RepPlus(ent.TerminalId))
      {
        switch (cboFormatoCartao.SelectedIndex)
        {
          case 0:
            idFormatoCartaoOffLine = 1;
            break;
          case 1:
            idFormatoCartaoOffLine = 4;
            break;
          case 2:
            idFormatoCartaoOffLine = 5;
            break;
          case 3:
            idFormatoCartaoOffLine = 6;
            break;
          case 4:
            idFormatoCartaoOffLine = 7;
            // Position 4 also re-evaluates the reader confirmation group.
            AjustarLeitorConfiguradoPor();
            break;
          default:
            idFormatoCartaoOffLine = 0;
            break;
        }
        
      }
      else
      {
        idFormatoCartao = cboFormatoCartao.SelectedIndex;
      }

      // The digit button is enabled only for offline id 1 on RepPlus or position 0 otherwise. This
      // RepPlus test reads _repEnt.TerminalId, which cboModelo_SelectedIndexChanged sets only
      // after refilling this combo.
      if (((idFormatoCartao == 0) && (!UIValidacoes.RepPlus(_repEnt.TerminalId)))
          || ((idFormatoCartaoOffLine == 1) && (UIValidacoes.RepPlus(_repEnt.TerminalId))))
      {
        btnCustCartao.Enabled = true;        
      }
      else
      {
        btnCustCartao.Enabled = false;                
      }

      // The CFG group appears for offline id 7 on RepPlus or position 6 otherwise, with the
      // company label cleared. Example: a non-RepPlus model at position 6 shows the CFG group and
      // disables the digit button.
      if (((idFormatoCartao == 6) && (!UIValidacoes.RepPlus(_repEnt.TerminalId)))
        || ((idFormatoCartaoOffLine == 7) && (UIValidacoes.RepPlus(_repEnt.TerminalId))))
      {
        gbrArquivoCFG.Visible = true;
        lblNomeEmpresaCFG.Text = "";
      }
      else
      {
        gbrArquivoCFG.Visible = false;
      }

    }

    private void btnConfigArquivoCFG_Click(object sender, EventArgs e)
    {
      frmArquivoCFGCadastro frmCFG = new frmArquivoCFGCadastro();
      
      // Caso o Rep não esteja cadastraod ainda.
      if(_repEnt.RepId == 0)
      {
        string status = Resources.msgAVISO_O_REP_DEVE_ESTAR_INSERIDO;
        frmMensagem frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
        frmMen.ShowDialog(_mensagem, this);
      }
      else
      {
        frmCFG.ShowDialog(_repEnt);

        // Caso o arquivo CFG seja gravado exibe o nome da empresa.
        ExibirNomeEmpresaCFG();
      }
    }

    /// <summary>
    /// Método exibe o nome da empresa no campo do Rep Plus
    /// </summary>
    private void ExibirNomeEmpresaCFG()
    {
      ArquivoCFGEntity arquivoCFGEnt = new ArquivoCFGEntity();
      ArquivoCFGBI arquivoCFGBI = new ArquivoCFGBI();
      // A returned record with ID 0 means no CFG file for this Rep, and the label is cleared.
      arquivoCFGEnt = arquivoCFGBI.PesquisarArquivoCFGPorRepID(_repEnt.RepId);

      if (arquivoCFGEnt.ID != 0)
      {
        lblNomeEmpresaCFG.Text = arquivoCFGEnt.NomeEmpresa;
      }
      else
      {
        lblNomeEmpresaCFG.Text = string.Empty;
      }
    }

    private void frmModeloCadastroBaixaResolucao_Shown(object sender, EventArgs e)
    {
      // Shown fires after Load, with the form on screen, so the reader group is adjusted again
      // once the controls are in their final state.
      AjustarLeitorConfiguradoPor();
    }

    /// <summary>
    /// Método que ajusta a ordem de exibição das opções dos menus
    /// </summary>
    private void AjustaFlowPanel()
    {
      // Prefixes "Passo N - " to each visible child of the flow panel in control order, numbering
      // from 1. The proximity group gets a number even when hidden. A second run would add a
      // second prefix.
      int indice = 1;

      for (int i = 0; i < flowLayoutPanel1.Controls.Count; i++)
      {
        if (flowLayoutPanel1.Controls[i].Visible == true)
        {
          flowLayoutPanel1.Controls[i].Text = "Passo " + indice + " - " + flowLayoutPanel1.Controls[i].Text;
          //Ajustar o cont para o proximo
          indice++;
        }
        else if (flowLayoutPanel1.Controls[i].Name.Equals("gbMarcaraCartaoProxRepPlus"))
        {
          flowLayoutPanel1.Controls[i].Text = "Passo " + indice + " - " + flowLayoutPanel1.Controls[i].Text;
          //Ajustar o cont para o proximo
          indice++;
        }
      }  
    }

    /// <summary>
    /// Evento que chama o método responsável por transferir uma máscara customizável
    /// </summary>
    private void btnCustCartao_Click(object sender, EventArgs e)
    {
      // The digit dialog starts from the current custom mask and returns the new one, which
      // replaces _FormatoCartaoBarras; argument 0 marks the bar-code reader.
      FormatoCartao repBarrasFormatoCartao = (FormatoCartao)cboFormatoCartao.SelectedItem;

      frmMascaraDigitosCartao frmMascaraDigitos = new frmMascaraDigitosCartao(_FormatoCartaoBarras);

      _FormatoCartaoBarras = frmMascaraDigitos.ShowDialog((TipoTerminal)cboModelo.SelectedItem, 0, _repEnt.ConfiguracaoId, repBarrasFormatoCartao.formatoCartaoID);
    }

    private void txtSenhaComunic_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // Clears the box when its trimmed text is not an integer, which catches pasted text that
        // the KeyPress filter lets in. Clearing raises this handler again with empty text, which
        // is skipped.
        if (txtSenhaComunic.Text.Trim() != "")
        {
          int.Parse(txtSenhaComunic.Text.Trim());
        }
      }
      catch (Exception)
      {
        txtSenhaComunic.Focus();
        txtSenhaComunic.Text = "";
      }
    }

    private void txtSenhaRelogio_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // Same integer check as the communication password box.
        if (txtSenhaRelogio.Text.Trim() != "")
        {
          int.Parse(txtSenhaRelogio.Text.Trim());
        }
      }
      catch (Exception)
      {
        txtSenhaRelogio.Focus();
        txtSenhaRelogio.Text = "";
      }
    }

    private void txtSenhaBio_TextChanged(object sender, EventArgs e)
    {
      try
      {
        // Same integer check as the communication password box.
        if (txtSenhaBio.Text.Trim() != "")
        {
          int.Parse(txtSenhaBio.Text.Trim());
        }
      }
      catch (Exception)
      {
        txtSenhaBio.Focus();
        txtSenhaBio.Text = "";
      }
    }

    private void btnZerarNSR_Click(object sender, EventArgs e)
    {
      frmMensagem frmMen = new frmMensagem();
      string status = Resources.msgAVISO_ZERAR_NSR;
      SetarMensagem(this.Text, status, TipoMensagem.Confirmacao, null);
      DialogResult result = frmMen.ShowDialog(_mensagem, this);

      // After confirmation the collected records of this Rep are deleted and its NSR reset.
      if (result.Equals(DialogResult.Yes))
      {
        Bi.Dominio.ConfiguracoesGerais configuracoesGerais = new Bi.Dominio.ConfiguracoesGerais();
        Bi.Entidade.ConfiguracoesGerais configuracoesGeraisEnt = configuracoesGerais.PesquisarConfigGerais();

        Bi.Entidade.RepAFD repAFD = new Bi.Entidade.RepAFD();
        repAFD.repID = _repEnt.RepId;

        if (!configuracoesGeraisEnt.UnificaColetaAFD)
        {
          // Per-Rep storage uses a table named AFD_ plus the id padded to four digits (id 7 gives
          // AFD_0007); its rows and then the table itself are dropped.
          repAFD.nomeTabela = "AFD_" + _repEnt.RepId.ToString().PadLeft(4, '0');

          Bi.Dominio.RepAFD.ExcluirRegistrosRepAFD(repAFD);
          Bi.Dominio.RepAFD.ExcluirTabelaREPAFD(repAFD);
        }
        else
        {
          // With unified collection the rows are removed from ColetaAFD for this repID instead.
          repAFD.nomeTabela = "ColetaAFD";
          Bi.Dominio.RepAFD.ExcluirRegistrosColetaAFD(repAFD);
        }

        // The NSR is reset in both storage modes, after the records are removed.
        Bi.Dominio.RepAFD.ZerarNsrColetaAFD(repAFD);
      }
    }

    private void cboFormatoCartaoProx_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 0 holds the proximity format with id 7, placed first by
      // PreencherComboFormatoCartoes; only that entry allows custom digits.
      if (cboFormatoCartaoProx.SelectedIndex == 0)
      {
        btnCustCartaoProx.Enabled = true;
      }
      else
      {
        btnCustCartaoProx.Enabled = false;
      }
    }

    private void btnCustCartaoProx_Click(object sender, EventArgs e)
    {
      // Same as btnCustCartao_Click for the proximity reader, which argument 1 marks.
      FormatoCartao repProxFormatoCartao = (FormatoCartao)cboFormatoCartaoProx.SelectedItem;
      frmMascaraDigitosCartao frmMascaraDigitos = new frmMascaraDigitosCartao(_FormatoCartaoProx);
      _FormatoCartaoProx = frmMascaraDigitos.ShowDialog((TipoTerminal)cboModelo.SelectedItem, 1, _repEnt.ConfiguracaoId, repProxFormatoCartao.formatoCartaoID);
    }

    private void txtIpHost_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back && e.KeyChar != '.')
      {
        e.Handled = true;
      }
    }

    private void rdbIp_CheckedChanged(object sender, EventArgs e)
    {
      // Fires both when the IP radio is checked and when it is unchecked, so switching either way
      // clears both boxes.
      txtIpHost.Text = "";
      txtHost.Text = "";
    }

    private void txtLocal_KeyPress(object sender, KeyPressEventArgs e)
    {
      if(!UIValidacoes.ValidaCaracteresInvalidos(e.KeyChar.ToString(), false))
      {
        e.Handled = true;
      }
    }

    private void txtDescricao_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (!UIValidacoes.ValidaCaracteresInvalidos(e.KeyChar.ToString(), false))
      {
        e.Handled = true;
      }
    }

    private void btnConfigNivelBio_Click(object sender, EventArgs e)
    {
      // Needs a real model and a saved Rep. It loads the Rep by id into a domain object built from
      // the stored IP, port and number, then opens the biometric settings dialog with the
      // operator's CPF.
      if (cboModelo.SelectedIndex != 0)
      {
        if (_repEnt.RepId == 0)
        {
          string status = Resources.msgAVISO_O_REP_DEVE_ESTAR_INSERIDO;
          frmMensagem frmMen = new frmMensagem();
          SetarMensagem(this.Text, status, TipoMensagem.Aviso, null);
          frmMen.ShowDialog(_mensagem, this);
        }
        else
        {
          Bi.Dominio.RepBase repBase = new Bi.Dominio.RepBase(_repEnt.Ip, _repEnt.Porta, _repEnt.Numero, true);
          
        repBase.PesquisarRepPorID(_repEnt.RepId);
    
        frmConfiguracoesSegurancaBio frm = new frmConfiguracoesSegurancaBio();
          frm.ShowDialog(repBase, cpfOperador);
        }
      }
    }


    private void btnConfirmarLeitores_Click(object sender, EventArgs e)
    {
      // Once VerificarLeitor passes, the dialog collects the confirming CPF. On Yes the CPF and
      // the current local time are stored on _repEnt, persisted and displayed.
      if(VerificarLeitor())
      {
        string status = Resources.msgAVISO_Confirmar_CONFIGURACOES_CARTAO_REP_PLUS;
        frmMensagemFormatoCartaoRepPlus frmMen = new frmMensagemFormatoCartaoRepPlus();
        SetarMensagem(Text, status, TipoMensagem.Gravar, null);
        frmMen.ConfiguracaoLeitorCPF = "";
        DialogResult result = frmMen.ShowDialog(_mensagem, this, true, true);

        if (result == DialogResult.Yes)
        {
          _repEnt.ConfiguracaoLeitorCpf = frmMen.ConfiguracaoLeitorCPF;
          _repEnt.ConfiguracaoLeitorDataHora = DateTime.Now;

          Bi.Dominio.RepBase repBanco = new Bi.Dominio.RepBase();
          repBanco.ConfirmarConfiguracoesLeitorCPFSenior(_repEnt);

          //Exibe CPF de configuração
          ExibirConfiguracaoCPF();
        }
      }
    }

    private bool VerificarLeitor()
    {
      string status = "";

      // Both format combos have to show a selected text; otherwise an error is shown and
      // confirmation is refused.
      if ((cboFormatoCartao.Text.Trim().Equals("")) || ((cboFormatoCartaoProx.Text.Trim().Equals(""))))
      {
        status = "Não foi possível confirmar os leitores! O formato do cartão está configurado incorretamente no sistema da Senior. Por favor, feche esta aplicação para que o serviço seja iniciado, entre no sistema da Senior e corrija a (Informação Extensível) correspondente.";
        string detalheErro = String.Format(status);
        frmMensagem _frmMen = new frmMensagem();
        SetarMensagem(this.Text, status, TipoMensagem.Erro, detalheErro);
        _frmMen.ShowDialog(_mensagem, this);
        return false;
      }

      return true;
    }

    private void ExibirConfiguracaoCPF()
    {
      grbLeitorConfiguradoPor.Visible = true;
      lblCPF.Text = _repEnt.ConfiguracaoLeitorCpf;
      // Day, month and year with 24-hour time and seconds.
      lblDataHora.Text = _repEnt.ConfiguracaoLeitorDataHora.ToString("dd/MM/yyyy HH:mm:ss");
    }

    private void lblTxtRazaoSocial_Click(object sender, EventArgs e)
    {

    }

    private void frmModeloCadastroBaixaResolucao_Load_1(object sender, EventArgs e)
    {

    }
  }
}
