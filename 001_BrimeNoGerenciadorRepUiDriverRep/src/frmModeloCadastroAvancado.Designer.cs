namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    partial class frmModeloCadastroAvancado
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModeloCadastroAvancado));
            this.grbRepServidor = new System.Windows.Forms.GroupBox();
            this.txtPorta = new System.Windows.Forms.NumericUpDown();
            this.ckbPorta = new System.Windows.Forms.CheckBox();
            this.lblPortaPadrao = new System.Windows.Forms.Label();
            this.lblPorta = new System.Windows.Forms.Label();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.btnGravar = new System.Windows.Forms.Button();
            this.fbDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.grbSelecionaServidor = new System.Windows.Forms.GroupBox();
            this.rbIniciaConSim = new System.Windows.Forms.RadioButton();
            this.rbIniciaConNao = new System.Windows.Forms.RadioButton();
            this.grbRepClient = new System.Windows.Forms.GroupBox();
            this.lblTempoEspera = new System.Windows.Forms.Label();
            this.lblSegundos = new System.Windows.Forms.Label();
            this.txtIntervaloConexao = new System.Windows.Forms.NumericUpDown();
            this.txtTempoEspera = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.rdbNomeHost = new System.Windows.Forms.RadioButton();
            this.rdbIp = new System.Windows.Forms.RadioButton();
            this.lblLegendaServidor = new System.Windows.Forms.Label();
            this.txtNomeServidor = new System.Windows.Forms.TextBox();
            this.lblNomeServidor = new System.Windows.Forms.Label();
            this.txtIpServidor = new System.Windows.Forms.TextBox();
            this.txtPortaServidor = new System.Windows.Forms.NumericUpDown();
            this.lblPortaServidor = new System.Windows.Forms.Label();
            this.lblIpServidor = new System.Windows.Forms.Label();
            this.ckbVariarPortaRep = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtGateway = new System.Windows.Forms.TextBox();
            this.txtMascaraRede = new System.Windows.Forms.TextBox();
            this.lblGateway = new System.Windows.Forms.Label();
            this.lblMascaraRede = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblNome = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.txtDNS = new System.Windows.Forms.TextBox();
            this.lblDNS = new System.Windows.Forms.Label();
            this.toolTipInformation = new System.Windows.Forms.ToolTip(this.components);
            this.grbConfigRedeRemota = new System.Windows.Forms.GroupBox();
            this.chkRedeRemota = new System.Windows.Forms.CheckBox();
            this.grbRepServidor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPorta)).BeginInit();
            this.grbSelecionaServidor.SuspendLayout();
            this.grbRepClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntervaloConexao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempoEspera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPortaServidor)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.grbConfigRedeRemota.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbRepServidor
            // 
            this.grbRepServidor.Controls.Add(this.txtPorta);
            this.grbRepServidor.Controls.Add(this.ckbPorta);
            this.grbRepServidor.Controls.Add(this.lblPortaPadrao);
            this.grbRepServidor.Controls.Add(this.lblPorta);
            this.grbRepServidor.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbRepServidor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbRepServidor.Location = new System.Drawing.Point(218, 12);
            this.grbRepServidor.Name = "grbRepServidor";
            this.grbRepServidor.Size = new System.Drawing.Size(237, 92);
            this.grbRepServidor.TabIndex = 1;
            this.grbRepServidor.TabStop = false;
            this.grbRepServidor.Text = "Porta Rep";
            // 
            // txtPorta
            // 
            this.txtPorta.Enabled = false;
            this.txtPorta.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtPorta.Location = new System.Drawing.Point(65, 54);
            this.txtPorta.Maximum = new decimal(new int[] {
            90000,
            0,
            0,
            0});
            this.txtPorta.Name = "txtPorta";
            this.txtPorta.Size = new System.Drawing.Size(101, 23);
            this.txtPorta.TabIndex = 3;
            this.txtPorta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPorta.Value = new decimal(new int[] {
            51000,
            0,
            0,
            0});
            // 
            // ckbPorta
            // 
            this.ckbPorta.AutoSize = true;
            this.ckbPorta.Checked = true;
            this.ckbPorta.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbPorta.Location = new System.Drawing.Point(120, 26);
            this.ckbPorta.Name = "ckbPorta";
            this.ckbPorta.Size = new System.Drawing.Size(15, 14);
            this.ckbPorta.TabIndex = 1;
            this.ckbPorta.UseVisualStyleBackColor = true;
            this.ckbPorta.CheckedChanged += new System.EventHandler(this.ckbPorta_CheckedChanged);
            // 
            // lblPortaPadrao
            // 
            this.lblPortaPadrao.AutoSize = true;
            this.lblPortaPadrao.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPortaPadrao.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPortaPadrao.Location = new System.Drawing.Point(10, 24);
            this.lblPortaPadrao.Name = "lblPortaPadrao";
            this.lblPortaPadrao.Size = new System.Drawing.Size(104, 16);
            this.lblPortaPadrao.TabIndex = 0;
            this.lblPortaPadrao.Text = "Porta Padrão:";
            // 
            // lblPorta
            // 
            this.lblPorta.AutoSize = true;
            this.lblPorta.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPorta.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPorta.Location = new System.Drawing.Point(10, 58);
            this.lblPorta.Name = "lblPorta";
            this.lblPorta.Size = new System.Drawing.Size(49, 16);
            this.lblPorta.TabIndex = 2;
            this.lblPorta.Text = "Porta:";
            // 
            // btnCancelar
            // 
            this.btnCancelar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancelar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnCancelar.FlatAppearance.BorderSize = 0;
            this.btnCancelar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnCancelar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnCancelar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelar.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnCancelar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.btnCancelar.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelar.Image")));
            this.btnCancelar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancelar.Location = new System.Drawing.Point(229, 606);
            this.btnCancelar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(122, 32);
            this.btnCancelar.TabIndex = 4;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = false;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnGravar
            // 
            this.btnGravar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnGravar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnGravar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnGravar.FlatAppearance.BorderSize = 0;
            this.btnGravar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnGravar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnGravar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGravar.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnGravar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.btnGravar.Image = ((System.Drawing.Image)(resources.GetObject("btnGravar.Image")));
            this.btnGravar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnGravar.Location = new System.Drawing.Point(118, 606);
            this.btnGravar.Margin = new System.Windows.Forms.Padding(4);
            this.btnGravar.Name = "btnGravar";
            this.btnGravar.Size = new System.Drawing.Size(122, 32);
            this.btnGravar.TabIndex = 3;
            this.btnGravar.Text = "&Ok";
            this.btnGravar.UseVisualStyleBackColor = false;
            this.btnGravar.Click += new System.EventHandler(this.btnGravar_Click);
            // 
            // grbSelecionaServidor
            // 
            this.grbSelecionaServidor.Controls.Add(this.rbIniciaConSim);
            this.grbSelecionaServidor.Controls.Add(this.rbIniciaConNao);
            this.grbSelecionaServidor.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbSelecionaServidor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbSelecionaServidor.Location = new System.Drawing.Point(12, 12);
            this.grbSelecionaServidor.Name = "grbSelecionaServidor";
            this.grbSelecionaServidor.Size = new System.Drawing.Size(200, 92);
            this.grbSelecionaServidor.TabIndex = 0;
            this.grbSelecionaServidor.TabStop = false;
            this.grbSelecionaServidor.Text = "Rep Inicia Conexão";
            // 
            // rbIniciaConSim
            // 
            this.rbIniciaConSim.AutoSize = true;
            this.rbIniciaConSim.Location = new System.Drawing.Point(27, 42);
            this.rbIniciaConSim.Name = "rbIniciaConSim";
            this.rbIniciaConSim.Size = new System.Drawing.Size(57, 22);
            this.rbIniciaConSim.TabIndex = 0;
            this.rbIniciaConSim.TabStop = true;
            this.rbIniciaConSim.Text = "Sim";
            this.rbIniciaConSim.UseVisualStyleBackColor = true;
            this.rbIniciaConSim.Click += new System.EventHandler(this.rbIniciaConSim_Click);
            // 
            // rbIniciaConNao
            // 
            this.rbIniciaConNao.AutoSize = true;
            this.rbIniciaConNao.Checked = true;
            this.rbIniciaConNao.Location = new System.Drawing.Point(106, 42);
            this.rbIniciaConNao.Name = "rbIniciaConNao";
            this.rbIniciaConNao.Size = new System.Drawing.Size(58, 22);
            this.rbIniciaConNao.TabIndex = 1;
            this.rbIniciaConNao.TabStop = true;
            this.rbIniciaConNao.Text = "Não";
            this.rbIniciaConNao.UseVisualStyleBackColor = true;
            this.rbIniciaConNao.CheckedChanged += new System.EventHandler(this.rbIniciaConNao_CheckedChanged);
            // 
            // grbRepClient
            // 
            this.grbRepClient.Controls.Add(this.lblTempoEspera);
            this.grbRepClient.Controls.Add(this.lblSegundos);
            this.grbRepClient.Controls.Add(this.txtIntervaloConexao);
            this.grbRepClient.Controls.Add(this.txtTempoEspera);
            this.grbRepClient.Controls.Add(this.label2);
            this.grbRepClient.Controls.Add(this.label1);
            this.grbRepClient.Controls.Add(this.rdbNomeHost);
            this.grbRepClient.Controls.Add(this.rdbIp);
            this.grbRepClient.Controls.Add(this.lblLegendaServidor);
            this.grbRepClient.Controls.Add(this.txtNomeServidor);
            this.grbRepClient.Controls.Add(this.lblNomeServidor);
            this.grbRepClient.Controls.Add(this.txtIpServidor);
            this.grbRepClient.Controls.Add(this.txtPortaServidor);
            this.grbRepClient.Controls.Add(this.lblPortaServidor);
            this.grbRepClient.Controls.Add(this.lblIpServidor);
            this.grbRepClient.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbRepClient.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbRepClient.Location = new System.Drawing.Point(12, 110);
            this.grbRepClient.Name = "grbRepClient";
            this.grbRepClient.Size = new System.Drawing.Size(443, 246);
            this.grbRepClient.TabIndex = 2;
            this.grbRepClient.TabStop = false;
            this.grbRepClient.Text = "Dados do Computador* que o Rep deve comunicar";
            // 
            // lblTempoEspera
            // 
            this.lblTempoEspera.AutoSize = true;
            this.lblTempoEspera.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTempoEspera.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTempoEspera.Location = new System.Drawing.Point(17, 135);
            this.lblTempoEspera.Name = "lblTempoEspera";
            this.lblTempoEspera.Size = new System.Drawing.Size(137, 16);
            this.lblTempoEspera.TabIndex = 29;
            this.lblTempoEspera.Text = "Tempo de Espera:";
            // 
            // lblSegundos
            // 
            this.lblSegundos.AutoSize = true;
            this.lblSegundos.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblSegundos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSegundos.Location = new System.Drawing.Point(276, 136);
            this.lblSegundos.Name = "lblSegundos";
            this.lblSegundos.Size = new System.Drawing.Size(76, 16);
            this.lblSegundos.TabIndex = 31;
            this.lblSegundos.Text = "segundos";
            // 
            // txtIntervaloConexao
            // 
            this.txtIntervaloConexao.Enabled = false;
            this.txtIntervaloConexao.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtIntervaloConexao.Location = new System.Drawing.Point(204, 165);
            this.txtIntervaloConexao.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.txtIntervaloConexao.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtIntervaloConexao.Name = "txtIntervaloConexao";
            this.txtIntervaloConexao.Size = new System.Drawing.Size(65, 23);
            this.txtIntervaloConexao.TabIndex = 6;
            this.txtIntervaloConexao.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtIntervaloConexao.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // txtTempoEspera
            // 
            this.txtTempoEspera.Enabled = false;
            this.txtTempoEspera.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtTempoEspera.Location = new System.Drawing.Point(204, 134);
            this.txtTempoEspera.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.txtTempoEspera.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.txtTempoEspera.Name = "txtTempoEspera";
            this.txtTempoEspera.Size = new System.Drawing.Size(65, 23);
            this.txtTempoEspera.TabIndex = 5;
            this.txtTempoEspera.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTempoEspera.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(276, 167);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 16);
            this.label2.TabIndex = 34;
            this.label2.Text = "segundos";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(18, 166);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(170, 16);
            this.label1.TabIndex = 32;
            this.label1.Text = "Intervalo Conexão Rep:";
            // 
            // rdbNomeHost
            // 
            this.rdbNomeHost.AutoSize = true;
            this.rdbNomeHost.Location = new System.Drawing.Point(79, 25);
            this.rdbNomeHost.Name = "rdbNomeHost";
            this.rdbNomeHost.Size = new System.Drawing.Size(202, 22);
            this.rdbNomeHost.TabIndex = 22;
            this.rdbNomeHost.Text = "Nome do computador";
            this.rdbNomeHost.UseVisualStyleBackColor = true;
            this.rdbNomeHost.Click += new System.EventHandler(this.rdbNomeHost_Click);
            // 
            // rdbIp
            // 
            this.rdbIp.AutoSize = true;
            this.rdbIp.Checked = true;
            this.rdbIp.Location = new System.Drawing.Point(15, 25);
            this.rdbIp.Name = "rdbIp";
            this.rdbIp.Size = new System.Drawing.Size(45, 22);
            this.rdbIp.TabIndex = 21;
            this.rdbIp.TabStop = true;
            this.rdbIp.Text = "IP";
            this.rdbIp.UseVisualStyleBackColor = true;
            this.rdbIp.Click += new System.EventHandler(this.rdbIp_Click);
            // 
            // lblLegendaServidor
            // 
            this.lblLegendaServidor.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.5F, System.Drawing.FontStyle.Bold);
            this.lblLegendaServidor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLegendaServidor.Location = new System.Drawing.Point(7, 224);
            this.lblLegendaServidor.Name = "lblLegendaServidor";
            this.lblLegendaServidor.Size = new System.Drawing.Size(429, 15);
            this.lblLegendaServidor.TabIndex = 20;
            this.lblLegendaServidor.Text = "Computador*: Computador onde está instalado o Gerenciador Inner Rep";
            // 
            // txtNomeServidor
            // 
            this.txtNomeServidor.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtNomeServidor.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtNomeServidor.Location = new System.Drawing.Point(204, 77);
            this.txtNomeServidor.MaxLength = 150;
            this.txtNomeServidor.Name = "txtNomeServidor";
            this.txtNomeServidor.Size = new System.Drawing.Size(231, 22);
            this.txtNomeServidor.TabIndex = 7;
            // 
            // lblNomeServidor
            // 
            this.lblNomeServidor.AutoSize = true;
            this.lblNomeServidor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblNomeServidor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblNomeServidor.Location = new System.Drawing.Point(18, 79);
            this.lblNomeServidor.Name = "lblNomeServidor";
            this.lblNomeServidor.Size = new System.Drawing.Size(169, 16);
            this.lblNomeServidor.TabIndex = 5;
            this.lblNomeServidor.Text = "Nome do Computador*:";
            // 
            // txtIpServidor
            // 
            this.txtIpServidor.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtIpServidor.Location = new System.Drawing.Point(204, 46);
            this.txtIpServidor.MaxLength = 15;
            this.txtIpServidor.Name = "txtIpServidor";
            this.txtIpServidor.Size = new System.Drawing.Size(135, 22);
            this.txtIpServidor.TabIndex = 2;
            this.txtIpServidor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidarKeyIP_KeyPress);
            // 
            // txtPortaServidor
            // 
            this.txtPortaServidor.Enabled = false;
            this.txtPortaServidor.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtPortaServidor.Location = new System.Drawing.Point(204, 104);
            this.txtPortaServidor.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.txtPortaServidor.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.txtPortaServidor.Name = "txtPortaServidor";
            this.txtPortaServidor.Size = new System.Drawing.Size(135, 23);
            this.txtPortaServidor.TabIndex = 4;
            this.txtPortaServidor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPortaServidor.Value = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            // 
            // lblPortaServidor
            // 
            this.lblPortaServidor.AutoSize = true;
            this.lblPortaServidor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblPortaServidor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPortaServidor.Location = new System.Drawing.Point(17, 106);
            this.lblPortaServidor.Name = "lblPortaServidor";
            this.lblPortaServidor.Size = new System.Drawing.Size(165, 16);
            this.lblPortaServidor.TabIndex = 3;
            this.lblPortaServidor.Text = "Porta do Computador*:";
            // 
            // lblIpServidor
            // 
            this.lblIpServidor.AutoSize = true;
            this.lblIpServidor.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblIpServidor.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIpServidor.Location = new System.Drawing.Point(18, 52);
            this.lblIpServidor.Name = "lblIpServidor";
            this.lblIpServidor.Size = new System.Drawing.Size(142, 16);
            this.lblIpServidor.TabIndex = 1;
            this.lblIpServidor.Text = "IP do Computador*:";
            // 
            // ckbVariarPortaRep
            // 
            this.ckbVariarPortaRep.AutoSize = true;
            this.ckbVariarPortaRep.Checked = true;
            this.ckbVariarPortaRep.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ckbVariarPortaRep.Location = new System.Drawing.Point(206, 160);
            this.ckbVariarPortaRep.Name = "ckbVariarPortaRep";
            this.ckbVariarPortaRep.Size = new System.Drawing.Size(15, 14);
            this.ckbVariarPortaRep.TabIndex = 12;
            this.ckbVariarPortaRep.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(18, 159);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(149, 16);
            this.label3.TabIndex = 18;
            this.label3.Text = "Variar porta do Rep:";
            // 
            // txtGateway
            // 
            this.txtGateway.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtGateway.Location = new System.Drawing.Point(206, 66);
            this.txtGateway.MaxLength = 15;
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Size = new System.Drawing.Size(157, 22);
            this.txtGateway.TabIndex = 9;
            this.txtGateway.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidarKeyIP_KeyPress);
            // 
            // txtMascaraRede
            // 
            this.txtMascaraRede.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtMascaraRede.Location = new System.Drawing.Point(206, 40);
            this.txtMascaraRede.MaxLength = 15;
            this.txtMascaraRede.Name = "txtMascaraRede";
            this.txtMascaraRede.Size = new System.Drawing.Size(157, 22);
            this.txtMascaraRede.TabIndex = 8;
            this.txtMascaraRede.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidarKeyIP_KeyPress);
            // 
            // lblGateway
            // 
            this.lblGateway.AutoSize = true;
            this.lblGateway.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblGateway.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblGateway.Location = new System.Drawing.Point(17, 67);
            this.lblGateway.Name = "lblGateway";
            this.lblGateway.Size = new System.Drawing.Size(72, 16);
            this.lblGateway.TabIndex = 10;
            this.lblGateway.Text = "Gateway:";
            // 
            // lblMascaraRede
            // 
            this.lblMascaraRede.AutoSize = true;
            this.lblMascaraRede.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblMascaraRede.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMascaraRede.Location = new System.Drawing.Point(17, 42);
            this.lblMascaraRede.Name = "lblMascaraRede";
            this.lblMascaraRede.Size = new System.Drawing.Size(136, 16);
            this.lblMascaraRede.TabIndex = 8;
            this.lblMascaraRede.Text = "Máscara de Rede:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblNome);
            this.groupBox1.Controls.Add(this.txtNome);
            this.groupBox1.Controls.Add(this.txtDNS);
            this.groupBox1.Controls.Add(this.lblDNS);
            this.groupBox1.Controls.Add(this.lblMascaraRede);
            this.groupBox1.Controls.Add(this.lblGateway);
            this.groupBox1.Controls.Add(this.txtMascaraRede);
            this.groupBox1.Controls.Add(this.ckbVariarPortaRep);
            this.groupBox1.Controls.Add(this.txtGateway);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.groupBox1.Location = new System.Drawing.Point(12, 358);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(443, 194);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dados da rede onde o Rep está instalado";
            // 
            // lblNome
            // 
            this.lblNome.AutoSize = true;
            this.lblNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblNome.Location = new System.Drawing.Point(17, 121);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(108, 16);
            this.lblNome.TabIndex = 29;
            this.lblNome.Text = "Nome do Rep:";
            // 
            // txtNome
            // 
            this.txtNome.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtNome.Location = new System.Drawing.Point(205, 120);
            this.txtNome.MaxLength = 32;
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(159, 22);
            this.txtNome.TabIndex = 11;
            this.txtNome.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNome_KeyPress);
            // 
            // txtDNS
            // 
            this.txtDNS.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtDNS.Location = new System.Drawing.Point(206, 93);
            this.txtDNS.MaxLength = 15;
            this.txtDNS.Name = "txtDNS";
            this.txtDNS.Size = new System.Drawing.Size(157, 22);
            this.txtDNS.TabIndex = 10;
            this.txtDNS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDNS_KeyPress);
            // 
            // lblDNS
            // 
            this.lblDNS.AutoSize = true;
            this.lblDNS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblDNS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDNS.Location = new System.Drawing.Point(17, 94);
            this.lblDNS.Name = "lblDNS";
            this.lblDNS.Size = new System.Drawing.Size(44, 16);
            this.lblDNS.TabIndex = 27;
            this.lblDNS.Text = "DNS:";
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
            // grbConfigRedeRemota
            // 
            this.grbConfigRedeRemota.Controls.Add(this.chkRedeRemota);
            this.grbConfigRedeRemota.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbConfigRedeRemota.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbConfigRedeRemota.Location = new System.Drawing.Point(12, 554);
            this.grbConfigRedeRemota.Name = "grbConfigRedeRemota";
            this.grbConfigRedeRemota.Size = new System.Drawing.Size(443, 51);
            this.grbConfigRedeRemota.TabIndex = 71;
            this.grbConfigRedeRemota.TabStop = false;
            this.grbConfigRedeRemota.Text = "Configurações Gerais";
            // 
            // chkRedeRemota
            // 
            this.chkRedeRemota.AutoSize = true;
            this.chkRedeRemota.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.chkRedeRemota.Location = new System.Drawing.Point(27, 25);
            this.chkRedeRemota.Name = "chkRedeRemota";
            this.chkRedeRemota.Size = new System.Drawing.Size(165, 20);
            this.chkRedeRemota.TabIndex = 0;
            this.chkRedeRemota.Text = "Habilitar rede remota";
            this.chkRedeRemota.UseVisualStyleBackColor = true;
            // 
            // frmModeloCadastroAvancado
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.ClientSize = new System.Drawing.Size(470, 641);
            this.Controls.Add(this.grbConfigRedeRemota);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grbRepClient);
            this.Controls.Add(this.grbSelecionaServidor);
            this.Controls.Add(this.btnGravar);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.grbRepServidor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmModeloCadastroAvancado";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Avançado";
            this.Load += new System.EventHandler(this.frmColetaCadastro_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmBkpBaseCadastro_KeyUp);
            this.grbRepServidor.ResumeLayout(false);
            this.grbRepServidor.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPorta)).EndInit();
            this.grbSelecionaServidor.ResumeLayout(false);
            this.grbSelecionaServidor.PerformLayout();
            this.grbRepClient.ResumeLayout(false);
            this.grbRepClient.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntervaloConexao)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempoEspera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPortaServidor)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.grbConfigRedeRemota.ResumeLayout(false);
            this.grbConfigRedeRemota.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox grbRepServidor;
        public System.Windows.Forms.Button btnCancelar;
        public System.Windows.Forms.Button btnGravar;
        private System.Windows.Forms.FolderBrowserDialog fbDialog;
        private System.Windows.Forms.CheckBox ckbPorta;
        private System.Windows.Forms.Label lblPortaPadrao;
        private System.Windows.Forms.Label lblPorta;
        private System.Windows.Forms.NumericUpDown txtPorta;
        private System.Windows.Forms.GroupBox grbSelecionaServidor;
        private System.Windows.Forms.RadioButton rbIniciaConNao;
        private System.Windows.Forms.RadioButton rbIniciaConSim;
        private System.Windows.Forms.GroupBox grbRepClient;
        private System.Windows.Forms.Label lblMascaraRede;
        private System.Windows.Forms.Label lblIpServidor;
        private System.Windows.Forms.Label lblPortaServidor;
        private System.Windows.Forms.Label lblGateway;
        private System.Windows.Forms.NumericUpDown txtPortaServidor;
        private System.Windows.Forms.TextBox txtGateway;
        private System.Windows.Forms.TextBox txtMascaraRede;
        private System.Windows.Forms.TextBox txtIpServidor;
        private System.Windows.Forms.CheckBox ckbVariarPortaRep;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtNomeServidor;
        private System.Windows.Forms.Label lblNomeServidor;
        private System.Windows.Forms.Label lblLegendaServidor;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTipInformation;
        private System.Windows.Forms.GroupBox grbConfigRedeRemota;
        private System.Windows.Forms.CheckBox chkRedeRemota;
        private System.Windows.Forms.RadioButton rdbNomeHost;
        private System.Windows.Forms.RadioButton rdbIp;
        private System.Windows.Forms.Label lblTempoEspera;
        private System.Windows.Forms.Label lblSegundos;
        private System.Windows.Forms.NumericUpDown txtIntervaloConexao;
        private System.Windows.Forms.NumericUpDown txtTempoEspera;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDNS;
        private System.Windows.Forms.Label lblDNS;
        private System.Windows.Forms.Label lblNome;
        private System.Windows.Forms.TextBox txtNome;
    }
}
