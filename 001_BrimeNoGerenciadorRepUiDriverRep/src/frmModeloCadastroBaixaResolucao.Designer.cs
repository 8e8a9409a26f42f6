namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
  partial class frmModeloCadastroBaixaResolucao
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModeloCadastroBaixaResolucao));
      this.txtIP = new System.Windows.Forms.TextBox();
      this.picTerminal = new System.Windows.Forms.PictureBox();
      this.btnExtraIdentificacaoAutomatica = new System.Windows.Forms.Button();
      this.cboModelo = new System.Windows.Forms.ComboBox();
      this.lblInf01 = new System.Windows.Forms.Label();
      this.grbMonitor = new System.Windows.Forms.GroupBox();
      this.lblCodErro = new System.Windows.Forms.Label();
      this.lblMsg = new System.Windows.Forms.Label();
      this.lblIP = new System.Windows.Forms.Label();
      this.txtSenhaBio = new System.Windows.Forms.TextBox();
      this.txtSenhaRelogio = new System.Windows.Forms.TextBox();
      this.txtSenhaComunic = new System.Windows.Forms.TextBox();
      this.grbSenha = new System.Windows.Forms.GroupBox();
      this.lblSenhaBio = new System.Windows.Forms.Label();
      this.lblSenhaAjuste = new System.Windows.Forms.Label();
      this.lblSenhaConfig = new System.Windows.Forms.Label();
      this.lblLocal = new System.Windows.Forms.Label();
      this.txtLocal = new System.Windows.Forms.TextBox();
      this.grbConfiguracoes = new System.Windows.Forms.GroupBox();
      this.lblAvisoChaveComunicacao = new System.Windows.Forms.Label();
      this.lblChaveComunicacao = new System.Windows.Forms.Label();
      this.txtChaveComunicacao = new System.Windows.Forms.TextBox();
      this.lblDescricao = new System.Windows.Forms.Label();
      this.txtDescricao = new System.Windows.Forms.TextBox();
      this.lblDigiteIP = new System.Windows.Forms.Label();
      this.btnEvento = new System.Windows.Forms.Button();
      this.imgBotao = new System.Windows.Forms.ImageList(this.components);
      this.btnCancelar = new System.Windows.Forms.Button();
      this.lblTxtRazaoSocial = new System.Windows.Forms.Label();
      this.lblEmpregador = new System.Windows.Forms.Label();
      this.gbMascaraCartao = new System.Windows.Forms.GroupBox();
      this.btnCustCartao = new System.Windows.Forms.Button();
      this.cboFormatoCartao = new System.Windows.Forms.ComboBox();
      this.btnTestarConexao = new System.Windows.Forms.Button();
      this.btnAvancado = new System.Windows.Forms.Button();
      this.grbGrupo = new System.Windows.Forms.GroupBox();
      this.cboGrupo = new System.Windows.Forms.ComboBox();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.grbAlterarModelo = new System.Windows.Forms.GroupBox();
      this.lblDemonstracao = new System.Windows.Forms.Label();
      this.grbIP = new System.Windows.Forms.GroupBox();
      this.gbMarcaraCartaoProxRepPlus = new System.Windows.Forms.GroupBox();
      this.btnCustCartaoProx = new System.Windows.Forms.Button();
      this.cboFormatoCartaoProx = new System.Windows.Forms.ComboBox();
      this.gbrArquivoCFG = new System.Windows.Forms.GroupBox();
      this.lblNomeEmpresaCFG = new System.Windows.Forms.Label();
      this.btnConfigArquivoCFG = new System.Windows.Forms.Button();
      this.grbLeitorConfiguradoPor = new System.Windows.Forms.GroupBox();
      this.lblDataHora = new System.Windows.Forms.Label();
      this.lblCPF = new System.Windows.Forms.Label();
      this.lblDescDataHoraConfiguracao = new System.Windows.Forms.Label();
      this.lblDescLeitorConfigPor = new System.Windows.Forms.Label();
      this.groupErroLeitor = new System.Windows.Forms.GroupBox();
      this.lblSituacaoLeitor = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.grpLeitorFacial = new System.Windows.Forms.GroupBox();
      this.pnlBotoes = new System.Windows.Forms.Panel();
      this.lblNumeroSerieFacial = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.btnZerarNSR = new System.Windows.Forms.Button();
      this.btnConfigNivelBio = new System.Windows.Forms.Button();
      this.btnConfirmarLeitores = new System.Windows.Forms.Button();
      this.toolTipInformation = new System.Windows.Forms.ToolTip(this.components);
      this.grbIpHost = new System.Windows.Forms.GroupBox();
      this.label1 = new System.Windows.Forms.Label();
      this.txtHost = new System.Windows.Forms.TextBox();
      this.lblHost = new System.Windows.Forms.Label();
      this.rdbNomeHost = new System.Windows.Forms.RadioButton();
      this.rdbIp = new System.Windows.Forms.RadioButton();
      this.txtIpHost = new System.Windows.Forms.TextBox();
      this.lblIpHost = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.picTerminal)).BeginInit();
      this.grbMonitor.SuspendLayout();
      this.grbSenha.SuspendLayout();
      this.grbConfiguracoes.SuspendLayout();
      this.gbMascaraCartao.SuspendLayout();
      this.grbGrupo.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.grbAlterarModelo.SuspendLayout();
      this.grbIP.SuspendLayout();
      this.gbMarcaraCartaoProxRepPlus.SuspendLayout();
      this.gbrArquivoCFG.SuspendLayout();
      this.grbLeitorConfiguradoPor.SuspendLayout();
      this.groupErroLeitor.SuspendLayout();
      this.grpLeitorFacial.SuspendLayout();
      this.grbIpHost.SuspendLayout();
      this.SuspendLayout();
      // 
      // txtIP
      // 
      this.txtIP.Location = new System.Drawing.Point(140, 54);
      this.txtIP.MaxLength = 15;
      this.txtIP.Name = "txtIP";
      this.txtIP.Size = new System.Drawing.Size(145, 22);
      this.txtIP.TabIndex = 0;
      this.txtIP.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIp_KeyPress);
      // 
      // picTerminal
      // 
      this.picTerminal.BackColor = System.Drawing.Color.Transparent;
      this.picTerminal.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.exclamacao_branco;
      this.picTerminal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.picTerminal.Location = new System.Drawing.Point(9, 19);
      this.picTerminal.Name = "picTerminal";
      this.picTerminal.Size = new System.Drawing.Size(121, 87);
      this.picTerminal.TabIndex = 41;
      this.picTerminal.TabStop = false;
      // 
      // btnExtraIdentificacaoAutomatica
      // 
      this.btnExtraIdentificacaoAutomatica.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnExtraIdentificacaoAutomatica.Image = ((System.Drawing.Image)(resources.GetObject("btnExtraIdentificacaoAutomatica.Image")));
      this.btnExtraIdentificacaoAutomatica.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnExtraIdentificacaoAutomatica.Location = new System.Drawing.Point(171, 79);
      this.btnExtraIdentificacaoAutomatica.Name = "btnExtraIdentificacaoAutomatica";
      this.btnExtraIdentificacaoAutomatica.Size = new System.Drawing.Size(206, 23);
      this.btnExtraIdentificacaoAutomatica.TabIndex = 1;
      this.btnExtraIdentificacaoAutomatica.Text = " &Identificação automática ";
      this.btnExtraIdentificacaoAutomatica.UseVisualStyleBackColor = true;
      this.btnExtraIdentificacaoAutomatica.Visible = false;
      this.btnExtraIdentificacaoAutomatica.Click += new System.EventHandler(this.btnMaiorIdentificacaoAutomatica_Click);
      // 
      // cboModelo
      // 
      this.cboModelo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.cboModelo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboModelo.FormattingEnabled = true;
      this.cboModelo.Location = new System.Drawing.Point(171, 18);
      this.cboModelo.Name = "cboModelo";
      this.cboModelo.Size = new System.Drawing.Size(206, 24);
      this.cboModelo.TabIndex = 0;
      this.cboModelo.SelectedIndexChanged += new System.EventHandler(this.cboModelo_SelectedIndexChanged);
      // 
      // lblInf01
      // 
      this.lblInf01.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblInf01.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblInf01.Location = new System.Drawing.Point(7, 87);
      this.lblInf01.Name = "lblInf01";
      this.lblInf01.Size = new System.Drawing.Size(352, 22);
      this.lblInf01.TabIndex = 4;
      this.lblInf01.Text = "O endereço IP informado deve ser o mesmo do Rep.";
      // 
      // grbMonitor
      // 
      this.grbMonitor.Controls.Add(this.lblCodErro);
      this.grbMonitor.Controls.Add(this.lblMsg);
      this.grbMonitor.Location = new System.Drawing.Point(12, 713);
      this.grbMonitor.Name = "grbMonitor";
      this.grbMonitor.Size = new System.Drawing.Size(506, 51);
      this.grbMonitor.TabIndex = 18;
      this.grbMonitor.TabStop = false;
      // 
      // lblCodErro
      // 
      this.lblCodErro.AutoSize = true;
      this.lblCodErro.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblCodErro.Location = new System.Drawing.Point(418, 32);
      this.lblCodErro.Name = "lblCodErro";
      this.lblCodErro.Size = new System.Drawing.Size(56, 13);
      this.lblCodErro.TabIndex = 58;
      this.lblCodErro.Text = "Cod. erro: ";
      this.lblCodErro.Visible = false;
      // 
      // lblMsg
      // 
      this.lblMsg.BackColor = System.Drawing.Color.Teal;
      this.lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold);
      this.lblMsg.ForeColor = System.Drawing.Color.White;
      this.lblMsg.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblMsg.Location = new System.Drawing.Point(6, 14);
      this.lblMsg.Name = "lblMsg";
      this.lblMsg.Size = new System.Drawing.Size(374, 18);
      this.lblMsg.TabIndex = 55;
      this.lblMsg.Text = "aaaaaaaaaaa";
      this.lblMsg.Visible = false;
      // 
      // lblIP
      // 
      this.lblIP.AutoSize = true;
      this.lblIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblIP.Location = new System.Drawing.Point(11, 55);
      this.lblIP.Name = "lblIP";
      this.lblIP.Size = new System.Drawing.Size(85, 16);
      this.lblIP.TabIndex = 3;
      this.lblIP.Text = "Endereço IP:";
      // 
      // txtSenhaBio
      // 
      this.txtSenhaBio.Location = new System.Drawing.Point(264, 80);
      this.txtSenhaBio.MaxLength = 6;
      this.txtSenhaBio.Name = "txtSenhaBio";
      this.txtSenhaBio.Size = new System.Drawing.Size(88, 22);
      this.txtSenhaBio.TabIndex = 2;
      this.txtSenhaBio.Text = "123456";
      this.txtSenhaBio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtSenhaBio.TextChanged += new System.EventHandler(this.txtSenhaBio_TextChanged);
      this.txtSenhaBio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSenhaBio_KeyPress);
      // 
      // txtSenhaRelogio
      // 
      this.txtSenhaRelogio.Location = new System.Drawing.Point(264, 51);
      this.txtSenhaRelogio.MaxLength = 6;
      this.txtSenhaRelogio.Name = "txtSenhaRelogio";
      this.txtSenhaRelogio.Size = new System.Drawing.Size(88, 22);
      this.txtSenhaRelogio.TabIndex = 1;
      this.txtSenhaRelogio.Text = "123456";
      this.txtSenhaRelogio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtSenhaRelogio.TextChanged += new System.EventHandler(this.txtSenhaRelogio_TextChanged);
      this.txtSenhaRelogio.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSenhaRelogio_KeyPress);
      // 
      // txtSenhaComunic
      // 
      this.txtSenhaComunic.Location = new System.Drawing.Point(264, 23);
      this.txtSenhaComunic.MaxLength = 6;
      this.txtSenhaComunic.Name = "txtSenhaComunic";
      this.txtSenhaComunic.Size = new System.Drawing.Size(88, 22);
      this.txtSenhaComunic.TabIndex = 0;
      this.txtSenhaComunic.Text = "123456";
      this.txtSenhaComunic.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.txtSenhaComunic.TextChanged += new System.EventHandler(this.txtSenhaComunic_TextChanged);
      this.txtSenhaComunic.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSenhaComunic_KeyPress);
      // 
      // grbSenha
      // 
      this.grbSenha.Controls.Add(this.txtSenhaBio);
      this.grbSenha.Controls.Add(this.txtSenhaRelogio);
      this.grbSenha.Controls.Add(this.txtSenhaComunic);
      this.grbSenha.Controls.Add(this.lblSenhaBio);
      this.grbSenha.Controls.Add(this.lblSenhaAjuste);
      this.grbSenha.Controls.Add(this.lblSenhaConfig);
      this.grbSenha.Enabled = false;
      this.grbSenha.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbSenha.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbSenha.Location = new System.Drawing.Point(482, 130);
      this.grbSenha.Name = "grbSenha";
      this.grbSenha.Size = new System.Drawing.Size(365, 111);
      this.grbSenha.TabIndex = 3;
      this.grbSenha.TabStop = false;
      this.grbSenha.Text = "Senhas para menu do Rep";
      // 
      // lblSenhaBio
      // 
      this.lblSenhaBio.AutoSize = true;
      this.lblSenhaBio.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblSenhaBio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblSenhaBio.Location = new System.Drawing.Point(20, 79);
      this.lblSenhaBio.Name = "lblSenhaBio";
      this.lblSenhaBio.Size = new System.Drawing.Size(145, 16);
      this.lblSenhaBio.TabIndex = 2;
      this.lblSenhaBio.Text = "Cadastro de Biometria:";
      // 
      // lblSenhaAjuste
      // 
      this.lblSenhaAjuste.AutoSize = true;
      this.lblSenhaAjuste.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblSenhaAjuste.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblSenhaAjuste.Location = new System.Drawing.Point(20, 50);
      this.lblSenhaAjuste.Name = "lblSenhaAjuste";
      this.lblSenhaAjuste.Size = new System.Drawing.Size(112, 16);
      this.lblSenhaAjuste.TabIndex = 1;
      this.lblSenhaAjuste.Text = "Ajuste do relógio:";
      // 
      // lblSenhaConfig
      // 
      this.lblSenhaConfig.AutoSize = true;
      this.lblSenhaConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblSenhaConfig.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblSenhaConfig.Location = new System.Drawing.Point(20, 24);
      this.lblSenhaConfig.Name = "lblSenhaConfig";
      this.lblSenhaConfig.Size = new System.Drawing.Size(196, 16);
      this.lblSenhaConfig.TabIndex = 0;
      this.lblSenhaConfig.Text = "Configuração de Comunicação:";
      // 
      // lblLocal
      // 
      this.lblLocal.AutoSize = true;
      this.lblLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblLocal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblLocal.Location = new System.Drawing.Point(12, 61);
      this.lblLocal.Name = "lblLocal";
      this.lblLocal.Size = new System.Drawing.Size(44, 16);
      this.lblLocal.TabIndex = 0;
      this.lblLocal.Text = "Local:";
      // 
      // txtLocal
      // 
      this.txtLocal.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      this.txtLocal.Location = new System.Drawing.Point(150, 61);
      this.txtLocal.MaxLength = 100;
      this.txtLocal.Name = "txtLocal";
      this.txtLocal.Size = new System.Drawing.Size(307, 22);
      this.txtLocal.TabIndex = 1;
      this.txtLocal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtLocal_KeyPress);
      // 
      // grbConfiguracoes
      // 
      this.grbConfiguracoes.Controls.Add(this.lblAvisoChaveComunicacao);
      this.grbConfiguracoes.Controls.Add(this.lblChaveComunicacao);
      this.grbConfiguracoes.Controls.Add(this.txtChaveComunicacao);
      this.grbConfiguracoes.Controls.Add(this.lblDescricao);
      this.grbConfiguracoes.Controls.Add(this.txtDescricao);
      this.grbConfiguracoes.Controls.Add(this.txtLocal);
      this.grbConfiguracoes.Controls.Add(this.lblLocal);
      this.grbConfiguracoes.Enabled = false;
      this.grbConfiguracoes.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbConfiguracoes.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbConfiguracoes.Location = new System.Drawing.Point(3, 130);
      this.grbConfiguracoes.Name = "grbConfiguracoes";
      this.grbConfiguracoes.Size = new System.Drawing.Size(473, 119);
      this.grbConfiguracoes.TabIndex = 2;
      this.grbConfiguracoes.TabStop = false;
      this.grbConfiguracoes.Text = "Configurações";
      // 
      // lblAvisoChaveComunicacao
      // 
      this.lblAvisoChaveComunicacao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblAvisoChaveComunicacao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblAvisoChaveComunicacao.Location = new System.Drawing.Point(12, 40);
      this.lblAvisoChaveComunicacao.Name = "lblAvisoChaveComunicacao";
      this.lblAvisoChaveComunicacao.Size = new System.Drawing.Size(438, 18);
      this.lblAvisoChaveComunicacao.TabIndex = 6;
      this.lblAvisoChaveComunicacao.Text = "A chave de comunicação informada deve ser a mesma do Rep.";
      // 
      // lblChaveComunicacao
      // 
      this.lblChaveComunicacao.AutoSize = true;
      this.lblChaveComunicacao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblChaveComunicacao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblChaveComunicacao.Location = new System.Drawing.Point(9, 18);
      this.lblChaveComunicacao.Name = "lblChaveComunicacao";
      this.lblChaveComunicacao.Size = new System.Drawing.Size(155, 16);
      this.lblChaveComunicacao.TabIndex = 5;
      this.lblChaveComunicacao.Text = "Chave de Comunicação:";
      // 
      // txtChaveComunicacao
      // 
      this.txtChaveComunicacao.Location = new System.Drawing.Point(170, 12);
      this.txtChaveComunicacao.MaxLength = 16;
      this.txtChaveComunicacao.Name = "txtChaveComunicacao";
      this.txtChaveComunicacao.Size = new System.Drawing.Size(189, 22);
      this.txtChaveComunicacao.TabIndex = 0;
      this.txtChaveComunicacao.Text = "**AUTENTICACAO**";
      this.txtChaveComunicacao.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChaveComunicacao_KeyPress);
      // 
      // lblDescricao
      // 
      this.lblDescricao.AutoSize = true;
      this.lblDescricao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblDescricao.Location = new System.Drawing.Point(9, 86);
      this.lblDescricao.Name = "lblDescricao";
      this.lblDescricao.Size = new System.Drawing.Size(121, 16);
      this.lblDescricao.TabIndex = 3;
      this.lblDescricao.Text = "Descrição do Rep:";
      // 
      // txtDescricao
      // 
      this.txtDescricao.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      this.txtDescricao.Location = new System.Drawing.Point(150, 89);
      this.txtDescricao.MaxLength = 45;
      this.txtDescricao.Name = "txtDescricao";
      this.txtDescricao.Size = new System.Drawing.Size(307, 22);
      this.txtDescricao.TabIndex = 2;
      this.txtDescricao.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDescricao_KeyPress);
      // 
      // lblDigiteIP
      // 
      this.lblDigiteIP.AutoSize = true;
      this.lblDigiteIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblDigiteIP.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblDigiteIP.Location = new System.Drawing.Point(10, 23);
      this.lblDigiteIP.Name = "lblDigiteIP";
      this.lblDigiteIP.Size = new System.Drawing.Size(275, 16);
      this.lblDigiteIP.TabIndex = 1;
      this.lblDigiteIP.Text = "Digite na caixa abaixo o endereço IP do Rep";
      // 
      // btnEvento
      // 
      this.btnEvento.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnEvento.ImageIndex = 4;
      this.btnEvento.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnEvento.Location = new System.Drawing.Point(656, 0);
      this.btnEvento.Name = "btnEvento";
      this.btnEvento.Size = new System.Drawing.Size(91, 23);
      this.btnEvento.TabIndex = 5;
      this.btnEvento.Text = "&Gravar";
      this.btnEvento.UseVisualStyleBackColor = true;
      this.btnEvento.Click += new System.EventHandler(this.btnEvento_Click);
      // 
      // imgBotao
      // 
      this.imgBotao.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgBotao.ImageStream")));
      this.imgBotao.TransparentColor = System.Drawing.Color.Transparent;
      this.imgBotao.Images.SetKeyName(0, "Novo.ico");
      this.imgBotao.Images.SetKeyName(1, "Excluir.ico");
      this.imgBotao.Images.SetKeyName(2, "Procurar.ico");
      this.imgBotao.Images.SetKeyName(3, "Sair.ico");
      this.imgBotao.Images.SetKeyName(4, "Order.ico");
      // 
      // btnCancelar
      // 
      this.btnCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnCancelar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCancelar.Location = new System.Drawing.Point(753, 0);
      this.btnCancelar.Name = "btnCancelar";
      this.btnCancelar.Size = new System.Drawing.Size(91, 23);
      this.btnCancelar.TabIndex = 6;
      this.btnCancelar.Text = "&Sair";
      this.btnCancelar.UseVisualStyleBackColor = true;
      this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
      // 
      // lblTxtRazaoSocial
      // 
      this.lblTxtRazaoSocial.Font = new System.Drawing.Font("Verdana", 9.75F);
      this.lblTxtRazaoSocial.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.lblTxtRazaoSocial.Location = new System.Drawing.Point(112, 9);
      this.lblTxtRazaoSocial.Name = "lblTxtRazaoSocial";
      this.lblTxtRazaoSocial.Size = new System.Drawing.Size(757, 16);
      this.lblTxtRazaoSocial.TabIndex = 1;
      this.lblTxtRazaoSocial.Text = "label1";
      this.lblTxtRazaoSocial.Click += new System.EventHandler(this.lblTxtRazaoSocial_Click);
      // 
      // lblEmpregador
      // 
      this.lblEmpregador.AutoSize = true;
      this.lblEmpregador.Font = new System.Drawing.Font("Verdana", 9.75F);
      this.lblEmpregador.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.lblEmpregador.Location = new System.Drawing.Point(15, 9);
      this.lblEmpregador.Name = "lblEmpregador";
      this.lblEmpregador.Size = new System.Drawing.Size(91, 16);
      this.lblEmpregador.TabIndex = 0;
      this.lblEmpregador.Text = "Empregador:";
      // 
      // gbMascaraCartao
      // 
      this.gbMascaraCartao.Controls.Add(this.btnCustCartao);
      this.gbMascaraCartao.Controls.Add(this.cboFormatoCartao);
      this.gbMascaraCartao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.gbMascaraCartao.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.gbMascaraCartao.Location = new System.Drawing.Point(3, 305);
      this.gbMascaraCartao.Name = "gbMascaraCartao";
      this.gbMascaraCartao.Size = new System.Drawing.Size(844, 46);
      this.gbMascaraCartao.TabIndex = 5;
      this.gbMascaraCartao.TabStop = false;
      this.gbMascaraCartao.Text = "Formato do Cartão";
      // 
      // btnCustCartao
      // 
      this.btnCustCartao.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnCustCartao.ImageIndex = 4;
      this.btnCustCartao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCustCartao.Location = new System.Drawing.Point(638, 16);
      this.btnCustCartao.Name = "btnCustCartao";
      this.btnCustCartao.Size = new System.Drawing.Size(182, 23);
      this.btnCustCartao.TabIndex = 60;
      this.btnCustCartao.Text = "Configuração de Dígitos";
      this.btnCustCartao.UseVisualStyleBackColor = true;
      this.btnCustCartao.Click += new System.EventHandler(this.btnCustCartao_Click);
      // 
      // cboFormatoCartao
      // 
      this.cboFormatoCartao.Cursor = System.Windows.Forms.Cursors.Hand;
      this.cboFormatoCartao.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFormatoCartao.Enabled = false;
      this.cboFormatoCartao.FormattingEnabled = true;
      this.cboFormatoCartao.Location = new System.Drawing.Point(6, 16);
      this.cboFormatoCartao.Name = "cboFormatoCartao";
      this.cboFormatoCartao.Size = new System.Drawing.Size(622, 24);
      this.cboFormatoCartao.TabIndex = 59;
      this.cboFormatoCartao.SelectedIndexChanged += new System.EventHandler(this.cboFormatoCartao_SelectedIndexChanged);
      // 
      // btnTestarConexao
      // 
      this.btnTestarConexao.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnTestarConexao.ImageIndex = 4;
      this.btnTestarConexao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnTestarConexao.Location = new System.Drawing.Point(559, 0);
      this.btnTestarConexao.Name = "btnTestarConexao";
      this.btnTestarConexao.Size = new System.Drawing.Size(91, 23);
      this.btnTestarConexao.TabIndex = 3;
      this.btnTestarConexao.Text = "&Testar Conexão";
      this.btnTestarConexao.UseVisualStyleBackColor = true;
      this.btnTestarConexao.Click += new System.EventHandler(this.btnTestarConexao_Click);
      // 
      // btnAvancado
      // 
      this.btnAvancado.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnAvancado.ImageIndex = 4;
      this.btnAvancado.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnAvancado.Location = new System.Drawing.Point(462, 0);
      this.btnAvancado.Name = "btnAvancado";
      this.btnAvancado.Size = new System.Drawing.Size(91, 23);
      this.btnAvancado.TabIndex = 4;
      this.btnAvancado.Text = "&Avançado";
      this.btnAvancado.UseVisualStyleBackColor = true;
      this.btnAvancado.Click += new System.EventHandler(this.btnAvancado_Click);
      // 
      // grbGrupo
      // 
      this.grbGrupo.Controls.Add(this.cboGrupo);
      this.grbGrupo.Enabled = false;
      this.grbGrupo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbGrupo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbGrupo.Location = new System.Drawing.Point(3, 255);
      this.grbGrupo.Name = "grbGrupo";
      this.grbGrupo.Size = new System.Drawing.Size(844, 44);
      this.grbGrupo.TabIndex = 4;
      this.grbGrupo.TabStop = false;
      this.grbGrupo.Text = "Grupo do Rep";
      // 
      // cboGrupo
      // 
      this.cboGrupo.Cursor = System.Windows.Forms.Cursors.Hand;
      this.cboGrupo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboGrupo.FormattingEnabled = true;
      this.cboGrupo.Location = new System.Drawing.Point(6, 14);
      this.cboGrupo.Name = "cboGrupo";
      this.cboGrupo.Size = new System.Drawing.Size(702, 24);
      this.cboGrupo.TabIndex = 59;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.grbAlterarModelo);
      this.flowLayoutPanel1.Controls.Add(this.grbIP);
      this.flowLayoutPanel1.Controls.Add(this.grbConfiguracoes);
      this.flowLayoutPanel1.Controls.Add(this.grbSenha);
      this.flowLayoutPanel1.Controls.Add(this.grbGrupo);
      this.flowLayoutPanel1.Controls.Add(this.gbMascaraCartao);
      this.flowLayoutPanel1.Controls.Add(this.gbMarcaraCartaoProxRepPlus);
      this.flowLayoutPanel1.Controls.Add(this.gbrArquivoCFG);
      this.flowLayoutPanel1.Controls.Add(this.grbLeitorConfiguradoPor);
      this.flowLayoutPanel1.Controls.Add(this.groupErroLeitor);
      this.flowLayoutPanel1.Controls.Add(this.grpLeitorFacial);
      this.flowLayoutPanel1.Controls.Add(this.pnlBotoes);
      this.flowLayoutPanel1.Location = new System.Drawing.Point(12, 33);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(859, 618);
      this.flowLayoutPanel1.TabIndex = 2;
      // 
      // grbAlterarModelo
      // 
      this.grbAlterarModelo.Controls.Add(this.lblDemonstracao);
      this.grbAlterarModelo.Controls.Add(this.picTerminal);
      this.grbAlterarModelo.Controls.Add(this.cboModelo);
      this.grbAlterarModelo.Controls.Add(this.btnExtraIdentificacaoAutomatica);
      this.grbAlterarModelo.Enabled = false;
      this.grbAlterarModelo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbAlterarModelo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbAlterarModelo.Location = new System.Drawing.Point(3, 3);
      this.grbAlterarModelo.Name = "grbAlterarModelo";
      this.grbAlterarModelo.Size = new System.Drawing.Size(473, 121);
      this.grbAlterarModelo.TabIndex = 0;
      this.grbAlterarModelo.TabStop = false;
      this.grbAlterarModelo.Text = "Selecione o modelo";
      // 
      // lblDemonstracao
      // 
      this.lblDemonstracao.BackColor = System.Drawing.Color.Yellow;
      this.lblDemonstracao.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.lblDemonstracao.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.lblDemonstracao.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDemonstracao.Location = new System.Drawing.Point(171, 45);
      this.lblDemonstracao.Name = "lblDemonstracao";
      this.lblDemonstracao.Size = new System.Drawing.Size(206, 25);
      this.lblDemonstracao.TabIndex = 610;
      this.lblDemonstracao.Text = "VERSÃO DE DEMONSTRAÇÃO";
      this.lblDemonstracao.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.lblDemonstracao.Visible = false;
      // 
      // grbIP
      // 
      this.grbIP.Controls.Add(this.txtIP);
      this.grbIP.Controls.Add(this.lblDigiteIP);
      this.grbIP.Controls.Add(this.lblInf01);
      this.grbIP.Controls.Add(this.lblIP);
      this.grbIP.Enabled = false;
      this.grbIP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbIP.Location = new System.Drawing.Point(482, 3);
      this.grbIP.Name = "grbIP";
      this.grbIP.Size = new System.Drawing.Size(365, 109);
      this.grbIP.TabIndex = 1;
      this.grbIP.TabStop = false;
      this.grbIP.Text = "Identificação do IP";
      // 
      // gbMarcaraCartaoProxRepPlus
      // 
      this.gbMarcaraCartaoProxRepPlus.Controls.Add(this.btnCustCartaoProx);
      this.gbMarcaraCartaoProxRepPlus.Controls.Add(this.cboFormatoCartaoProx);
      this.gbMarcaraCartaoProxRepPlus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.gbMarcaraCartaoProxRepPlus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.gbMarcaraCartaoProxRepPlus.Location = new System.Drawing.Point(3, 357);
      this.gbMarcaraCartaoProxRepPlus.Name = "gbMarcaraCartaoProxRepPlus";
      this.gbMarcaraCartaoProxRepPlus.Size = new System.Drawing.Size(844, 41);
      this.gbMarcaraCartaoProxRepPlus.TabIndex = 6;
      this.gbMarcaraCartaoProxRepPlus.TabStop = false;
      this.gbMarcaraCartaoProxRepPlus.Text = "Formato do Cartão Proximidade";
      this.gbMarcaraCartaoProxRepPlus.Visible = false;
      // 
      // btnCustCartaoProx
      // 
      this.btnCustCartaoProx.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnCustCartaoProx.ImageIndex = 4;
      this.btnCustCartaoProx.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnCustCartaoProx.Location = new System.Drawing.Point(638, 12);
      this.btnCustCartaoProx.Name = "btnCustCartaoProx";
      this.btnCustCartaoProx.Size = new System.Drawing.Size(182, 23);
      this.btnCustCartaoProx.TabIndex = 60;
      this.btnCustCartaoProx.Text = "Configuração de Dígitos";
      this.btnCustCartaoProx.UseVisualStyleBackColor = true;
      this.btnCustCartaoProx.Click += new System.EventHandler(this.btnCustCartaoProx_Click);
      // 
      // cboFormatoCartaoProx
      // 
      this.cboFormatoCartaoProx.Cursor = System.Windows.Forms.Cursors.Hand;
      this.cboFormatoCartaoProx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cboFormatoCartaoProx.Enabled = false;
      this.cboFormatoCartaoProx.FormattingEnabled = true;
      this.cboFormatoCartaoProx.Location = new System.Drawing.Point(12, 12);
      this.cboFormatoCartaoProx.Name = "cboFormatoCartaoProx";
      this.cboFormatoCartaoProx.Size = new System.Drawing.Size(622, 24);
      this.cboFormatoCartaoProx.TabIndex = 59;
      this.cboFormatoCartaoProx.SelectedIndexChanged += new System.EventHandler(this.cboFormatoCartaoProx_SelectedIndexChanged);
      // 
      // gbrArquivoCFG
      // 
      this.gbrArquivoCFG.Controls.Add(this.lblNomeEmpresaCFG);
      this.gbrArquivoCFG.Controls.Add(this.btnConfigArquivoCFG);
      this.gbrArquivoCFG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.gbrArquivoCFG.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.gbrArquivoCFG.Location = new System.Drawing.Point(3, 404);
      this.gbrArquivoCFG.Name = "gbrArquivoCFG";
      this.gbrArquivoCFG.Size = new System.Drawing.Size(844, 37);
      this.gbrArquivoCFG.TabIndex = 61;
      this.gbrArquivoCFG.TabStop = false;
      this.gbrArquivoCFG.Text = "Arquivo CFG";
      // 
      // lblNomeEmpresaCFG
      // 
      this.lblNomeEmpresaCFG.AutoSize = true;
      this.lblNomeEmpresaCFG.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblNomeEmpresaCFG.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblNomeEmpresaCFG.Location = new System.Drawing.Point(93, 14);
      this.lblNomeEmpresaCFG.Name = "lblNomeEmpresaCFG";
      this.lblNomeEmpresaCFG.Size = new System.Drawing.Size(127, 16);
      this.lblNomeEmpresaCFG.TabIndex = 3;
      this.lblNomeEmpresaCFG.Text = "NomeEmpresaCFG";
      // 
      // btnConfigArquivoCFG
      // 
      this.btnConfigArquivoCFG.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnConfigArquivoCFG.ImageIndex = 4;
      this.btnConfigArquivoCFG.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnConfigArquivoCFG.Location = new System.Drawing.Point(9, 11);
      this.btnConfigArquivoCFG.Name = "btnConfigArquivoCFG";
      this.btnConfigArquivoCFG.Size = new System.Drawing.Size(81, 23);
      this.btnConfigArquivoCFG.TabIndex = 61;
      this.btnConfigArquivoCFG.Text = "...";
      this.btnConfigArquivoCFG.UseVisualStyleBackColor = true;
      this.btnConfigArquivoCFG.Click += new System.EventHandler(this.btnConfigArquivoCFG_Click);
      // 
      // grbLeitorConfiguradoPor
      // 
      this.grbLeitorConfiguradoPor.Controls.Add(this.lblDataHora);
      this.grbLeitorConfiguradoPor.Controls.Add(this.lblCPF);
      this.grbLeitorConfiguradoPor.Controls.Add(this.lblDescDataHoraConfiguracao);
      this.grbLeitorConfiguradoPor.Controls.Add(this.lblDescLeitorConfigPor);
      this.grbLeitorConfiguradoPor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbLeitorConfiguradoPor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbLeitorConfiguradoPor.Location = new System.Drawing.Point(3, 447);
      this.grbLeitorConfiguradoPor.Name = "grbLeitorConfiguradoPor";
      this.grbLeitorConfiguradoPor.Size = new System.Drawing.Size(844, 43);
      this.grbLeitorConfiguradoPor.TabIndex = 62;
      this.grbLeitorConfiguradoPor.TabStop = false;
      this.grbLeitorConfiguradoPor.Text = "Configuração dos leitores confirmada por:";
      // 
      // lblDataHora
      // 
      this.lblDataHora.AutoSize = true;
      this.lblDataHora.Location = new System.Drawing.Point(415, 22);
      this.lblDataHora.Name = "lblDataHora";
      this.lblDataHora.Size = new System.Drawing.Size(0, 16);
      this.lblDataHora.TabIndex = 3;
      // 
      // lblCPF
      // 
      this.lblCPF.AutoSize = true;
      this.lblCPF.Location = new System.Drawing.Point(54, 22);
      this.lblCPF.Name = "lblCPF";
      this.lblCPF.Size = new System.Drawing.Size(0, 16);
      this.lblCPF.TabIndex = 2;
      // 
      // lblDescDataHoraConfiguracao
      // 
      this.lblDescDataHoraConfiguracao.AutoSize = true;
      this.lblDescDataHoraConfiguracao.Location = new System.Drawing.Point(275, 18);
      this.lblDescDataHoraConfiguracao.Name = "lblDescDataHoraConfiguracao";
      this.lblDescDataHoraConfiguracao.Size = new System.Drawing.Size(84, 16);
      this.lblDescDataHoraConfiguracao.TabIndex = 1;
      this.lblDescDataHoraConfiguracao.Text = "Data e Hora:";
      // 
      // lblDescLeitorConfigPor
      // 
      this.lblDescLeitorConfigPor.AutoSize = true;
      this.lblDescLeitorConfigPor.Location = new System.Drawing.Point(6, 18);
      this.lblDescLeitorConfigPor.Name = "lblDescLeitorConfigPor";
      this.lblDescLeitorConfigPor.Size = new System.Drawing.Size(37, 16);
      this.lblDescLeitorConfigPor.TabIndex = 0;
      this.lblDescLeitorConfigPor.Text = "CPF:";
      // 
      // groupErroLeitor
      // 
      this.groupErroLeitor.Controls.Add(this.lblSituacaoLeitor);
      this.groupErroLeitor.Controls.Add(this.label3);
      this.groupErroLeitor.Controls.Add(this.label4);
      this.groupErroLeitor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.groupErroLeitor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.groupErroLeitor.Location = new System.Drawing.Point(3, 496);
      this.groupErroLeitor.Name = "groupErroLeitor";
      this.groupErroLeitor.Size = new System.Drawing.Size(844, 51);
      this.groupErroLeitor.TabIndex = 64;
      this.groupErroLeitor.TabStop = false;
      this.groupErroLeitor.Text = "Cartão configurado com erro";
      // 
      // lblSituacaoLeitor
      // 
      this.lblSituacaoLeitor.BackColor = System.Drawing.Color.Transparent;
      this.lblSituacaoLeitor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.lblSituacaoLeitor.ForeColor = System.Drawing.Color.Red;
      this.lblSituacaoLeitor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblSituacaoLeitor.Location = new System.Drawing.Point(6, 16);
      this.lblSituacaoLeitor.Name = "lblSituacaoLeitor";
      this.lblSituacaoLeitor.Size = new System.Drawing.Size(826, 32);
      this.lblSituacaoLeitor.TabIndex = 66;
      this.lblSituacaoLeitor.Text = resources.GetString("lblSituacaoLeitor.Text");
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(106, 41);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(0, 16);
      this.label3.TabIndex = 3;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(54, 21);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(0, 16);
      this.label4.TabIndex = 2;
      // 
      // grpLeitorFacial
      // 
      this.grpLeitorFacial.Controls.Add(this.lblNumeroSerieFacial);
      this.grpLeitorFacial.Controls.Add(this.label7);
      this.pnlBotoes.Controls.Add(this.btnZerarNSR);
      this.pnlBotoes.Controls.Add(this.btnConfigNivelBio);
      this.pnlBotoes.Controls.Add(this.btnConfirmarLeitores);
      this.pnlBotoes.Controls.Add(this.btnAvancado);
      this.pnlBotoes.Controls.Add(this.btnTestarConexao);
      this.pnlBotoes.Controls.Add(this.btnEvento);
      this.pnlBotoes.Controls.Add(this.btnCancelar);
      this.grpLeitorFacial.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grpLeitorFacial.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grpLeitorFacial.Location = new System.Drawing.Point(3, 553);
      this.grpLeitorFacial.Name = "grpLeitorFacial";
      this.grpLeitorFacial.Size = new System.Drawing.Size(844, 36);
      this.grpLeitorFacial.TabIndex = 67;
      this.grpLeitorFacial.TabStop = false;
      this.grpLeitorFacial.Text = "Leitor Facial vinculado a este equipamento";
      this.grpLeitorFacial.Visible = false;
      this.pnlBotoes.Name = "pnlBotoes";
      this.pnlBotoes.Size = new System.Drawing.Size(847, 30);
      // 
      // lblNumeroSerieFacial
      // 
      this.lblNumeroSerieFacial.AutoSize = true;
      this.lblNumeroSerieFacial.Location = new System.Drawing.Point(140, 22);
      this.lblNumeroSerieFacial.Name = "lblNumeroSerieFacial";
      this.lblNumeroSerieFacial.Size = new System.Drawing.Size(0, 16);
      this.lblNumeroSerieFacial.TabIndex = 2;
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.Location = new System.Drawing.Point(9, 18);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(113, 16);
      this.label7.TabIndex = 0;
      this.label7.Text = "Número de Série:";
      // 
      // btnZerarNSR
      // 
      this.btnZerarNSR.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnZerarNSR.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.btnZerarNSR.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.botao_branco_sem_texto3;
      this.btnZerarNSR.Location = new System.Drawing.Point(0, -4);
      this.btnZerarNSR.Name = "btnZerarNSR";
      this.btnZerarNSR.Size = new System.Drawing.Size(140, 23);
      this.btnZerarNSR.TabIndex = 19;
      this.btnZerarNSR.Text = "Coletar do Início";
      this.btnZerarNSR.UseVisualStyleBackColor = true;
      this.btnZerarNSR.Click += new System.EventHandler(this.btnZerarNSR_Click);
      // 
      // btnConfigNivelBio
      // 
      this.btnConfigNivelBio.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnConfigNivelBio.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
      this.btnConfigNivelBio.ImageIndex = 4;
      this.btnConfigNivelBio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnConfigNivelBio.Location = new System.Drawing.Point(146, -4);
      this.btnConfigNivelBio.Name = "btnConfigNivelBio";
      this.btnConfigNivelBio.Size = new System.Drawing.Size(140, 23);
      this.btnConfigNivelBio.TabIndex = 22;
      this.btnConfigNivelBio.Text = "&Ajuste biométrico";
      this.btnConfigNivelBio.UseVisualStyleBackColor = true;
      this.btnConfigNivelBio.Click += new System.EventHandler(this.btnConfigNivelBio_Click);
      // 
      // btnConfirmarLeitores
      // 
      this.btnConfirmarLeitores.Cursor = System.Windows.Forms.Cursors.Hand;
      this.btnConfirmarLeitores.ImageIndex = 4;
      this.btnConfirmarLeitores.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.btnConfirmarLeitores.Location = new System.Drawing.Point(289, -4);
      this.btnConfirmarLeitores.Name = "btnConfirmarLeitores";
      this.btnConfirmarLeitores.Size = new System.Drawing.Size(140, 23);
      this.btnConfirmarLeitores.TabIndex = 25;
      this.btnConfirmarLeitores.Text = "&Confirmar Leitores";
      this.btnConfirmarLeitores.UseVisualStyleBackColor = true;
      this.btnConfirmarLeitores.Click += new System.EventHandler(this.btnConfirmarLeitores_Click);
      // 
      // toolTipInformation
      // 
      this.toolTipInformation.AutomaticDelay = 100;
      this.toolTipInformation.AutoPopDelay = 20000;
      this.toolTipInformation.InitialDelay = 100;
      this.toolTipInformation.IsBalloon = true;
      this.toolTipInformation.ReshowDelay = 1;
      this.toolTipInformation.ShowAlways = true;
      this.toolTipInformation.UseFading = false;
      // 
      // grbIpHost
      // 
      this.grbIpHost.Controls.Add(this.label1);
      this.grbIpHost.Controls.Add(this.txtHost);
      this.grbIpHost.Controls.Add(this.lblHost);
      this.grbIpHost.Controls.Add(this.rdbNomeHost);
      this.grbIpHost.Controls.Add(this.rdbIp);
      this.grbIpHost.Controls.Add(this.txtIpHost);
      this.grbIpHost.Controls.Add(this.lblIpHost);
      this.grbIpHost.Enabled = false;
      this.grbIpHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
      this.grbIpHost.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
      this.grbIpHost.Location = new System.Drawing.Point(494, 36);
      this.grbIpHost.Name = "grbIpHost";
      this.grbIpHost.Size = new System.Drawing.Size(365, 121);
      this.grbIpHost.TabIndex = 20;
      this.grbIpHost.TabStop = false;
      this.grbIpHost.Text = "Passo 2 - Identificação do IP";
      this.grbIpHost.Visible = false;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(7, 18);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(237, 16);
      this.label1.TabIndex = 8;
      this.label1.Text = "Informe o tipo de identificação do Rep:";
      // 
      // txtHost
      // 
      this.txtHost.Enabled = false;
      this.txtHost.Location = new System.Drawing.Point(114, 82);
      this.txtHost.MaxLength = 150;
      this.txtHost.Name = "txtHost";
      this.txtHost.Size = new System.Drawing.Size(145, 22);
      this.txtHost.TabIndex = 6;
      // 
      // lblHost
      // 
      this.lblHost.AutoSize = true;
      this.lblHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblHost.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblHost.Location = new System.Drawing.Point(12, 82);
      this.lblHost.Name = "lblHost";
      this.lblHost.Size = new System.Drawing.Size(39, 16);
      this.lblHost.TabIndex = 7;
      this.lblHost.Text = "Host:";
      // 
      // rdbNomeHost
      // 
      this.rdbNomeHost.AutoSize = true;
      this.rdbNomeHost.Location = new System.Drawing.Point(66, 37);
      this.rdbNomeHost.Name = "rdbNomeHost";
      this.rdbNomeHost.Size = new System.Drawing.Size(54, 20);
      this.rdbNomeHost.TabIndex = 5;
      this.rdbNomeHost.Text = "Host";
      this.rdbNomeHost.UseVisualStyleBackColor = true;
      // 
      // rdbIp
      // 
      this.rdbIp.AutoSize = true;
      this.rdbIp.Checked = true;
      this.rdbIp.Location = new System.Drawing.Point(13, 37);
      this.rdbIp.Name = "rdbIp";
      this.rdbIp.Size = new System.Drawing.Size(38, 20);
      this.rdbIp.TabIndex = 4;
      this.rdbIp.TabStop = true;
      this.rdbIp.Text = "IP";
      this.rdbIp.UseVisualStyleBackColor = true;
      this.rdbIp.CheckedChanged += new System.EventHandler(this.rdbIp_CheckedChanged);
      // 
      // txtIpHost
      // 
      this.txtIpHost.Enabled = false;
      this.txtIpHost.Location = new System.Drawing.Point(114, 58);
      this.txtIpHost.MaxLength = 15;
      this.txtIpHost.Name = "txtIpHost";
      this.txtIpHost.Size = new System.Drawing.Size(145, 22);
      this.txtIpHost.TabIndex = 0;
      this.txtIpHost.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIpHost_KeyPress);
      // 
      // lblIpHost
      // 
      this.lblIpHost.AutoSize = true;
      this.lblIpHost.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblIpHost.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblIpHost.Location = new System.Drawing.Point(11, 60);
      this.lblIpHost.Name = "lblIpHost";
      this.lblIpHost.Size = new System.Drawing.Size(85, 16);
      this.lblIpHost.TabIndex = 3;
      this.lblIpHost.Text = "Endereço IP:";
      // 
      // frmModeloCadastroBaixaResolucao
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
      this.ClientSize = new System.Drawing.Size(864, 617);
      this.Controls.Add(this.grbIpHost);
      this.Controls.Add(this.lblEmpregador);
      this.Controls.Add(this.lblTxtRazaoSocial);
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.grbMonitor);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.Name = "frmModeloCadastroBaixaResolucao";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Rep";
      this.Load += new System.EventHandler(this.frmModeloCadastroBaixaResolucao_Load);
      this.Shown += new System.EventHandler(this.frmModeloCadastroBaixaResolucao_Shown);
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmModeloCadastroBaixaResolucao_FormClosing);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmModeloCadastroBaixaResolucao_KeyUp);
      ((System.ComponentModel.ISupportInitialize)(this.picTerminal)).EndInit();
      this.grbMonitor.ResumeLayout(false);
      this.grbMonitor.PerformLayout();
      this.grbSenha.ResumeLayout(false);
      this.grbSenha.PerformLayout();
      this.grbConfiguracoes.ResumeLayout(false);
      this.grbConfiguracoes.PerformLayout();
      this.gbMascaraCartao.ResumeLayout(false);
      this.grbGrupo.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.grbAlterarModelo.ResumeLayout(false);
      this.grbIP.ResumeLayout(false);
      this.grbIP.PerformLayout();
      this.gbMarcaraCartaoProxRepPlus.ResumeLayout(false);
      this.gbrArquivoCFG.ResumeLayout(false);
      this.gbrArquivoCFG.PerformLayout();
      this.grbLeitorConfiguradoPor.ResumeLayout(false);
      this.grbLeitorConfiguradoPor.PerformLayout();
      this.groupErroLeitor.ResumeLayout(false);
      this.groupErroLeitor.PerformLayout();
      this.grpLeitorFacial.ResumeLayout(false);
      this.grpLeitorFacial.PerformLayout();
      this.grbIpHost.ResumeLayout(false);
      this.grbIpHost.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.TextBox txtIP;
    private System.Windows.Forms.PictureBox picTerminal;
    private System.Windows.Forms.Button btnExtraIdentificacaoAutomatica;
    private System.Windows.Forms.ComboBox cboModelo;
    private System.Windows.Forms.Label lblInf01;
    private System.Windows.Forms.GroupBox grbMonitor;
    private System.Windows.Forms.Label lblCodErro;
    private System.Windows.Forms.Label lblMsg;
    private System.Windows.Forms.Label lblIP;
    private System.Windows.Forms.TextBox txtSenhaBio;
    private System.Windows.Forms.TextBox txtSenhaRelogio;
    private System.Windows.Forms.TextBox txtSenhaComunic;
    private System.Windows.Forms.GroupBox grbSenha;
    private System.Windows.Forms.Label lblSenhaBio;
    private System.Windows.Forms.Label lblSenhaAjuste;
    private System.Windows.Forms.Label lblSenhaConfig;
    private System.Windows.Forms.Label lblLocal;
    private System.Windows.Forms.TextBox txtLocal;
    private System.Windows.Forms.GroupBox grbConfiguracoes;
    private System.Windows.Forms.Label lblDigiteIP;
    private System.Windows.Forms.Button btnEvento;
    private System.Windows.Forms.ImageList imgBotao;
    private System.Windows.Forms.Button btnCancelar;
    private System.Windows.Forms.Label lblTxtRazaoSocial;
    private System.Windows.Forms.Label lblEmpregador;
    private System.Windows.Forms.Label lblDescricao;
    private System.Windows.Forms.TextBox txtDescricao;
    private System.Windows.Forms.TextBox txtChaveComunicacao;
    private System.Windows.Forms.Label lblChaveComunicacao;
    private System.Windows.Forms.Label lblAvisoChaveComunicacao;
    private System.Windows.Forms.GroupBox gbMascaraCartao;
    private System.Windows.Forms.ComboBox cboFormatoCartao;
    private System.Windows.Forms.Button btnTestarConexao;
    private System.Windows.Forms.Button btnAvancado;
    private System.Windows.Forms.GroupBox grbGrupo;
    private System.Windows.Forms.ComboBox cboGrupo;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.GroupBox grbIP;
    private System.Windows.Forms.GroupBox grbAlterarModelo;
    private System.Windows.Forms.Button btnCustCartao;
    private System.Windows.Forms.ToolTip toolTipInformation;
    private System.Windows.Forms.Button btnZerarNSR;
    private System.Windows.Forms.GroupBox gbMarcaraCartaoProxRepPlus;
    private System.Windows.Forms.Button btnCustCartaoProx;
    private System.Windows.Forms.ComboBox cboFormatoCartaoProx;
    private System.Windows.Forms.GroupBox gbrArquivoCFG;
    private System.Windows.Forms.Label lblNomeEmpresaCFG;
    private System.Windows.Forms.Button btnConfigArquivoCFG;
    private System.Windows.Forms.GroupBox grbIpHost;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtHost;
    private System.Windows.Forms.Label lblHost;
    private System.Windows.Forms.RadioButton rdbNomeHost;
    private System.Windows.Forms.RadioButton rdbIp;
    private System.Windows.Forms.TextBox txtIpHost;
    private System.Windows.Forms.Label lblIpHost;
    private System.Windows.Forms.GroupBox grbLeitorConfiguradoPor;
    private System.Windows.Forms.Label lblDescDataHoraConfiguracao;
    private System.Windows.Forms.Label lblDescLeitorConfigPor;
    private System.Windows.Forms.Label lblDataHora;
    private System.Windows.Forms.Label lblCPF;
    private System.Windows.Forms.Button btnConfigNivelBio;
    private System.Windows.Forms.Button btnConfirmarLeitores;
    private System.Windows.Forms.Label lblDemonstracao;
    private System.Windows.Forms.GroupBox groupErroLeitor;
    private System.Windows.Forms.Label lblSituacaoLeitor;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.GroupBox grpLeitorFacial;
    private System.Windows.Forms.Panel pnlBotoes;
    private System.Windows.Forms.Label lblNumeroSerieFacial;
    private System.Windows.Forms.Label label7;
  }
}
