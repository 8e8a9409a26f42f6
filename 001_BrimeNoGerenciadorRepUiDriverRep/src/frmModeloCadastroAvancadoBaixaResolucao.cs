/*
 * Edits the network settings of a RepBase entity in a modal dialog. ShowDialog(RepBase) stores the
 * entity in _repEnt and shows the form. Load then copies the entity's fields into the controls,
 * replacing out-of-range values with defaults, and shows or hides rows according to TerminalId. Ok
 * runs ValidaDados and, only if every check passes, PreencheDadosObjeto writes the controls back
 * into the same entity. Cancel sets _repEnt to null, so the caller gets null back. Every message
 * box is filled through the shared _mensagem object by SetarMensagem just before it is shown.
 */
namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    using System;
    using System.Windows.Forms;
    using BrimeNo.GerenciadorRep.Bi.Entidade;
    using HelpClass = BrimeNo.GerenciadorRep.Bi.Dominio.HelpClass;

    public class frmModeloCadastroAvancadoBaixaResolucao : Form
    {
        private System.ComponentModel.IContainer components;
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
        /// <summary>
        /// The entity being edited. ShowDialog(RepBase) must set it before the form is shown,
        /// because Load reads it without a null check. It is modified in place on Ok and set to
        /// null on Cancel.
        /// </summary>
        private RepBase _repEnt;

        private DialogResult _result = DialogResult.Cancel;
        /// <summary>
        /// One message object is reused by every dialog this form shows. SetarMensagem overwrites
        /// all four of its fields each time, so no value carries over from an earlier message.
        /// </summary>
        Mensagem _mensagem = new Mensagem();


        public frmModeloCadastroAvancadoBaixaResolucao()
        {
            this.InitializeComponent();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The designer defaults set here are what Load compares against and falls back to.
        /// txtPorta starts at 51000, disabled, with ckbPorta checked; rbIniciaConNao and rdbIp
        /// start checked. txtPortaServidor allows 10000–65534, txtTempoEspera 10–60 and
        /// txtIntervaloConexao 1–20. NumericUpDown.Value throws when given a value outside these
        /// ranges.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmModeloCadastroAvancadoBaixaResolucao));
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
            this.chkRedeRemota = new System.Windows.Forms.CheckBox();
            this.lblNome = new System.Windows.Forms.Label();
            this.txtNome = new System.Windows.Forms.TextBox();
            this.txtDNS = new System.Windows.Forms.TextBox();
            this.lblDNS = new System.Windows.Forms.Label();
            this.toolTipInformation = new System.Windows.Forms.ToolTip(this.components);
            this.grbRepServidor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtPorta)).BeginInit();
            this.grbSelecionaServidor.SuspendLayout();
            this.grbRepClient.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntervaloConexao)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempoEspera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPortaServidor)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbRepServidor
            // 
            this.grbRepServidor.Controls.Add(this.txtPorta);
            this.grbRepServidor.Controls.Add(this.ckbPorta);
            this.grbRepServidor.Controls.Add(this.lblPortaPadrao);
            this.grbRepServidor.Controls.Add(this.lblPorta);
            this.grbRepServidor.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbRepServidor.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbRepServidor.Location = new System.Drawing.Point(218, 12);
            this.grbRepServidor.Name = "grbRepServidor";
            this.grbRepServidor.Size = new System.Drawing.Size(237, 74);
            this.grbRepServidor.TabIndex = 1;
            this.grbRepServidor.TabStop = false;
            this.grbRepServidor.Text = "Porta Rep";
            // 
            // txtPorta
            // 
            this.txtPorta.Enabled = false;
            this.txtPorta.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtPorta.Location = new System.Drawing.Point(65, 43);
            this.txtPorta.Maximum = new decimal(new int[] { 90000, 0, 0, 0 });
            this.txtPorta.Name = "txtPorta";
            this.txtPorta.Size = new System.Drawing.Size(101, 23);
            this.txtPorta.TabIndex = 3;
            this.txtPorta.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPorta.Value = new decimal(new int[] { 51000, 0, 0, 0 });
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
            this.lblPorta.Location = new System.Drawing.Point(10, 40);
            this.lblPorta.Name = "lblPorta";
            this.lblPorta.Size = new System.Drawing.Size(49, 16);
            this.lblPorta.TabIndex = 2;
            this.lblPorta.Text = "Porta:";
            // 
            // btnCancelar
            // 
            this.btnCancelar.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancelar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.FlatAppearance.BorderSize = 0;
            this.btnCancelar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelar.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnCancelar.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.btnCancelar.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelar.Image")));
            this.btnCancelar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancelar.Location = new System.Drawing.Point(229, 494);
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
            this.btnGravar.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnGravar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnGravar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnGravar.FlatAppearance.BorderSize = 0;
            this.btnGravar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnGravar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnGravar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnGravar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnGravar.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnGravar.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.btnGravar.Image = ((System.Drawing.Image)(resources.GetObject("btnGravar.Image")));
            this.btnGravar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnGravar.Location = new System.Drawing.Point(107, 494);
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
            this.grbSelecionaServidor.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbSelecionaServidor.Location = new System.Drawing.Point(12, 12);
            this.grbSelecionaServidor.Name = "grbSelecionaServidor";
            this.grbSelecionaServidor.Size = new System.Drawing.Size(200, 74);
            this.grbSelecionaServidor.TabIndex = 0;
            this.grbSelecionaServidor.TabStop = false;
            this.grbSelecionaServidor.Text = "Rep Inicia Conexão";
            // 
            // rbIniciaConSim
            // 
            this.rbIniciaConSim.AutoSize = true;
            this.rbIniciaConSim.Location = new System.Drawing.Point(15, 26);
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
            this.rbIniciaConNao.Location = new System.Drawing.Point(95, 26);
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
            this.grbRepClient.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbRepClient.Location = new System.Drawing.Point(12, 92);
            this.grbRepClient.Name = "grbRepClient";
            this.grbRepClient.Size = new System.Drawing.Size(443, 208);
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
            this.txtIntervaloConexao.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.txtIntervaloConexao.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtIntervaloConexao.Name = "txtIntervaloConexao";
            this.txtIntervaloConexao.Size = new System.Drawing.Size(65, 23);
            this.txtIntervaloConexao.TabIndex = 6;
            this.txtIntervaloConexao.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtIntervaloConexao.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // txtTempoEspera
            // 
            this.txtTempoEspera.Enabled = false;
            this.txtTempoEspera.Font = new System.Drawing.Font("Verdana", 9.7F, System.Drawing.FontStyle.Bold);
            this.txtTempoEspera.Location = new System.Drawing.Point(204, 134);
            this.txtTempoEspera.Maximum = new decimal(new int[] { 60, 0, 0, 0 });
            this.txtTempoEspera.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.txtTempoEspera.Name = "txtTempoEspera";
            this.txtTempoEspera.Size = new System.Drawing.Size(65, 23);
            this.txtTempoEspera.TabIndex = 5;
            this.txtTempoEspera.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTempoEspera.Value = new decimal(new int[] { 20, 0, 0, 0 });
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
            this.lblLegendaServidor.Location = new System.Drawing.Point(19, 190);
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
            this.txtPortaServidor.Maximum = new decimal(new int[] { 65534, 0, 0, 0 });
            this.txtPortaServidor.Minimum = new decimal(new int[] { 10000, 0, 0, 0 });
            this.txtPortaServidor.Name = "txtPortaServidor";
            this.txtPortaServidor.Size = new System.Drawing.Size(135, 23);
            this.txtPortaServidor.TabIndex = 4;
            this.txtPortaServidor.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPortaServidor.Value = new decimal(new int[] { 60000, 0, 0, 0 });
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
            this.ckbVariarPortaRep.Location = new System.Drawing.Point(204, 140);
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
            this.label3.Location = new System.Drawing.Point(18, 138);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(149, 16);
            this.label3.TabIndex = 18;
            this.label3.Text = "Variar porta do Rep:";
            // 
            // txtGateway
            // 
            this.txtGateway.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtGateway.Location = new System.Drawing.Point(204, 53);
            this.txtGateway.MaxLength = 15;
            this.txtGateway.Name = "txtGateway";
            this.txtGateway.Size = new System.Drawing.Size(157, 22);
            this.txtGateway.TabIndex = 9;
            this.txtGateway.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidarKeyIP_KeyPress);
            // 
            // txtMascaraRede
            // 
            this.txtMascaraRede.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtMascaraRede.Location = new System.Drawing.Point(204, 25);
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
            this.lblGateway.Location = new System.Drawing.Point(18, 53);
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
            this.lblMascaraRede.Location = new System.Drawing.Point(18, 22);
            this.lblMascaraRede.Name = "lblMascaraRede";
            this.lblMascaraRede.Size = new System.Drawing.Size(136, 16);
            this.lblMascaraRede.TabIndex = 8;
            this.lblMascaraRede.Text = "Máscara de Rede:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkRedeRemota);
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
            this.groupBox1.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.groupBox1.Location = new System.Drawing.Point(12, 306);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(443, 187);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Dados da rede onde o Rep está instalado";
            // 
            // chkRedeRemota
            // 
            this.chkRedeRemota.AutoSize = true;
            this.chkRedeRemota.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.chkRedeRemota.Location = new System.Drawing.Point(23, 161);
            this.chkRedeRemota.Name = "chkRedeRemota";
            this.chkRedeRemota.Size = new System.Drawing.Size(165, 20);
            this.chkRedeRemota.TabIndex = 0;
            this.chkRedeRemota.Text = "Habilitar rede remota";
            this.chkRedeRemota.UseVisualStyleBackColor = true;
            this.chkRedeRemota.CheckedChanged += new System.EventHandler(this.chkRedeRemota_CheckedChanged);
            // 
            // lblNome
            // 
            this.lblNome.AutoSize = true;
            this.lblNome.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblNome.Location = new System.Drawing.Point(18, 109);
            this.lblNome.Name = "lblNome";
            this.lblNome.Size = new System.Drawing.Size(108, 16);
            this.lblNome.TabIndex = 29;
            this.lblNome.Text = "Nome do Rep:";
            // 
            // txtNome
            // 
            this.txtNome.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtNome.Location = new System.Drawing.Point(204, 109);
            this.txtNome.MaxLength = 32;
            this.txtNome.Name = "txtNome";
            this.txtNome.Size = new System.Drawing.Size(159, 22);
            this.txtNome.TabIndex = 11;
            this.txtNome.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNome_KeyPress);
            // 
            // txtDNS
            // 
            this.txtDNS.Font = new System.Drawing.Font("Verdana", 8.75F, System.Drawing.FontStyle.Bold);
            this.txtDNS.Location = new System.Drawing.Point(204, 81);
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
            this.lblDNS.Location = new System.Drawing.Point(20, 81);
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
            // frmModeloCadastroAvancadoBaixaResolucao
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.ClientSize = new System.Drawing.Size(480, 529);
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
            this.Name = "frmModeloCadastroAvancadoBaixaResolucao";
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
            this.ResumeLayout(false);
        }

        #endregion

        #region Metodos do frmMensagem

        /// <summary>
        /// Callers must call this immediately before passing _mensagem to frmMensagem.ShowDialog,
        /// because the object is shared and each call replaces the title, text, type and detail of
        /// the previous message.
        /// </summary>
        private void SetarMensagem(string titulo, string mensagemStatus, TipoMensagem tipoMensagem, string detalheErro)
        {
            this._mensagem.Titulo = titulo;
            this._mensagem.MensagemStatus = mensagemStatus;
            this._mensagem.TipoMensagem = tipoMensagem;
            this._mensagem.DetalheErro = detalheErro;
        }

        #endregion
        #region Load dos Layouts
        private void frmColetaCadastro_Load(object sender, EventArgs e)
        {
            Interface.RecuperarLayout(this);
            //formata os campos com os valores salvos na entidade
            if (this._repEnt.Porta != 51000)
            {
                // ckbPorta starts checked, so unchecking it here raises ckbPorta_CheckedChanged.
                // That shows the port-change warning while the form is still loading and enables
                // txtPorta before the stored port is written into it.
                this.ckbPorta.Checked = false;
                this.txtPorta.Text = (this._repEnt.Porta.ToString());
            }

            if (this._repEnt.repClient)
            {
                // rbIniciaConSim and rbIniciaConNao share a group box, so checking Sim unchecks
                // Não. This raises rbIniciaConNao_CheckedChanged, which calls
                // HabilitaRepClient(true).
                this.rbIniciaConSim.Checked = true;
            }
            else
            {
                this.rbIniciaConNao.Checked = true;
            }

            if (this._repEnt.redeRemota)
            {
                chkRedeRemota.Checked = true;
            }
            else
            {
                chkRedeRemota.Checked = false;
            }

            // Setting rbIniciaConNao.Checked when it is already checked raises no event, so the
            // enabled state is applied explicitly here for both modes. With repClient false, this
            // call also forces rdbIp to be checked.
            HabilitaRepClient(this._repEnt.repClient);
            this.txtIpServidor.Text = this._repEnt.ipServidor;
            this.txtMascaraRede.Text = this._repEnt.mascaraRede;
            this.txtGateway.Text = this._repEnt.Gateway;

            //Inner Mobile
            this.txtNomeServidor.Text = this._repEnt.nomeServidor;
            //Inner Mobile

            if (this._repEnt.portaServidor < 10000)
            {
                // A stored port below the control's 10000 minimum (for example 0) would make the
                // Value setter throw, so the 60000 default is used instead. Stored values above
                // the maximum are not handled here and must not occur.
                this.txtPortaServidor.Value = 60000;
            }
            else
            {
                this.txtPortaServidor.Value = this._repEnt.portaServidor;
            }
            
            if (this._repEnt.tempoEspera < 10)
            {
                // Below the 10-second minimum, the 20-second default is used. For example, a
                // stored 0 becomes 20.
                this.txtTempoEspera.Value = 20;
            }
            else
            {
                this.txtTempoEspera.Value = this._repEnt.tempoEspera;
            }

            if (this._repEnt.intervaloConexao < 1)
            {
                // Below the minimum of 1, the default of 5 is used.
                this.txtIntervaloConexao.Value = 5;
            }
            else
            {
                this.txtIntervaloConexao.Value = this._repEnt.intervaloConexao;
            }

            if (this._repEnt.portaVariavel)
            {
                this.ckbVariarPortaRep.Checked = true;
            }
            else
            {
                this.ckbVariarPortaRep.Checked = false;
            }

            //Legeda Nome do Servidor
            System.Drawing.Font f = new System.Drawing.Font(this.lblLegendaServidor.Font.FontFamily, 6.5f, System.Drawing.FontStyle.Regular);
            // Replaces the designer's bold 6.5-point font with a regular one of the same size and
            // family.
            this.lblLegendaServidor.Font = f;

            //Mensagem
            //Nome do Servidor
            this.toolTipInformation.SetToolTip(this.txtNomeServidor, "Caso esteja preenchido, será enviado ao Rep o nome do computador no qual irá se comunicar.");
            //Porta do Servidor
            this.toolTipInformation.SetToolTip(this.txtPortaServidor, "Porta do computador ao qual deseja se conectar");
            //IP do Servidor
            this.toolTipInformation.SetToolTip(this.txtIpServidor, "IP do computador, ou rede remota, a(o) qual deseja se conectar");

            this.toolTipInformation.SetToolTip(this.chkRedeRemota, "Permite a comunicação do Gerenciador seja fragmentada com o MTU (Unidade Máxima de Transmissão)\r\n menor que o valor padrão de rede");

            // TerminalId splits terminals at 13. Below 13, the variable-port and remote-network
            // options are shown. At 13 or above, they are hidden and the DNS, Rep name and
            // IP/host-name controls are shown instead.
            this.ckbVariarPortaRep.Visible = this._repEnt.TerminalId < 13;
            this.label3.Visible = this._repEnt.TerminalId < 13;
            this.chkRedeRemota.Visible = this._repEnt.TerminalId < 13;

            // Both branches of this screen-height test apply the same visibility and position
            // rules.
            if (System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height < 700)
            {
                if (this._repEnt.TerminalId >= 13)
                {
                    this.txtDNS.Visible = true;
                    this.lblDNS.Visible = true;
                    this.lblNome.Visible = true;
                    this.txtNome.Visible = true;
                    rdbIp.Visible = true;
                    rdbNomeHost.Visible = true;
                }
                else
                {
                    this.txtDNS.Visible = false;
                    this.lblDNS.Visible = false;
                    this.lblNome.Visible = false;
                    this.txtNome.Visible = false;
                    rdbIp.Visible = false;
                    rdbNomeHost.Visible = false;

                    // The DNS row is hidden, so the variable-port label and checkbox move up to
                    // its Top coordinate (81) to fill the gap. Top can still be read from a hidden
                    // control.
                    this.label3.Top = this.lblDNS.Top;
                    this.ckbVariarPortaRep.Top = this.lblDNS.Top;
                }
            }
            else
            {
                if (this._repEnt.TerminalId >= 13)
                {
                    this.txtDNS.Visible = true;
                    this.lblDNS.Visible = true;
                    this.lblNome.Visible = true;
                    this.txtNome.Visible = true;
                    rdbIp.Visible = true;
                    rdbNomeHost.Visible = true;
                }
                else
                {
                    this.txtDNS.Visible = false;
                    this.lblDNS.Visible = false;
                    this.lblNome.Visible = false;
                    this.txtNome.Visible = false;
                    rdbIp.Visible = false;
                    rdbNomeHost.Visible = false;

                    this.label3.Top = this.lblDNS.Top;
                    this.ckbVariarPortaRep.Top = this.lblDNS.Top;
                }
            }

            // The IP/host choice is restored only in client mode. Otherwise
            // HabilitaRepClient(false) has already checked rdbIp. TipoConexaoDNS 0 selects IP and
            // any other value selects host name, matching what PreencheDadosObjeto writes.
            if (rbIniciaConSim.Checked)
            {
                if (this._repEnt.TipoConexaoDNS == 0)
                {
                    rdbIp.Checked = true;
                }
                else
                {
                    rdbNomeHost.Checked = true;
                }
            }

            this.txtDNS.Text = this._repEnt.DNS;
            this.txtNome.Text = this._repEnt.NomeRep;
        }
        #endregion

        #region Eventos do Form

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // Nulling the entity makes ShowDialog(RepBase) return null, which is how the caller
            // tells a cancel apart. Nothing from the controls has been copied into the entity.
            this._repEnt = null;
            this.Close();
        }

        private void btnGravar_Click(object sender, EventArgs e)
        {
            // On a failed check the form stays open with the message shown. The entity is written
            // and the form closed only when every check passes.
            if (!ValidaDados()) return;

            PreencheDadosObjeto();             
                        
            this.Close();
        }
        
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, showing a message and
        /// usually focusing the offending field. The order is: timing values (client mode only),
        /// Rep name characters, Rep name not all digits, server IP and host name (client mode), DNS
        /// (terminals 13 and above), subnet mask, then gateway. In non-client mode an invalid
        /// server IP is not an error; the text box is overwritten instead.
        /// </summary>
        private bool ValidaDados()
        {
            //Validação do Numero dos Intervalos de Tempo do Inner Mobile
            if (this.rbIniciaConSim.Checked && !ValidarValoresConexao())
            {
                string msg = Properties.Resources.msgERRO_VALIDA_VALORES_CONEXAO_REP;
                frmMensagem f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Erro, "");
                f.ShowDialog(this._mensagem, this);
                return false;
            }

            // somenteNumeros starts true and becomes false at the first character that does not
            // parse as a digit, after which parsing stops. For example, "123" stays true and is
            // rejected, while "A12" turns false at 'A'.
            bool somenteNumeros = true;
            int numero = 0;
            foreach (char character in this.txtNome.Text.Trim().ToCharArray())
            {
                // Each character is checked again here because text that arrives without
                // keystrokes, such as by paste, never passes through txtNome_KeyPress.
                if (Classes.UIValidacoes.ValidaCaracteresInvalidos(character.ToString(), false) == false)
                {
                    string msg = "Caracter inválido no campo Nome do Rep";
                    frmMensagem f = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                    f.ShowDialog(this._mensagem, this);
                    this.txtNome.Focus();
                    return false;
                }
                if (somenteNumeros)
                    somenteNumeros = Int32.TryParse(character.ToString(), out numero);
            }
            // An empty name leaves somenteNumeros true because the loop never runs. The empty-text
            // test lets it pass.
            if (somenteNumeros && !this.txtNome.Text.Trim().Equals(""))
            {
                string msg = "O campo nome do rep não pode ser formados somente por números";
                frmMensagem f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                f.ShowDialog(this._mensagem, this);
                this.txtNome.Focus();
                return false;
            }

            //Validação do Rep Inicia conexão
            if (rbIniciaConSim.Checked)
            {
                //Validação do IP do Servidor
                if (!ValidarIpAddress(txtIpServidor.Text, false))
                {
                    string msg = Properties.Resources.msgERRO_VALIDA_IPSERVIDOR;
                    frmMensagem f = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                    f.ShowDialog(this._mensagem, this);
                    this.txtIpServidor.Focus();
                    return false;
                }
                else if (!rdbIp.Checked && this.txtNomeServidor.Text.Equals(""))
                {
                    // This is reached only after the IP has passed, so host-name mode still
                    // requires a valid IP and adds a non-empty name on top of it.
                    string msg = "O nome do computador é inválido";
                    frmMensagem f = new frmMensagem();
                    SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                    f.ShowDialog(this._mensagem, this);
                    this.txtNomeServidor.Focus();
                    return false;
                }
            }
            else if (!ValidarIpAddress(txtIpServidor.Text, false))
            {
                this.txtIpServidor.Text = "0.0.0.0";
            }

            // DNS is optional: an empty box passes, and it is checked only for terminals where the
            // DNS row is visible.
            if (this._repEnt.TerminalId >= 13 && !this.txtDNS.Text.Equals("") && !ValidarIpAddress(txtDNS.Text, false))
            {
                string msg = "DNS inválido";
                frmMensagem f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                f.ShowDialog(this._mensagem, this);
                this.txtDNS.Focus();
                return false;
            }

            //Validação da Mascara
            if (!ValidarIpAddress(txtMascaraRede.Text, true))
            {
                string msg = Properties.Resources.msgERRO_VALIDA_MASCARAREDE;
                frmMensagem f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                f.ShowDialog(this._mensagem, this);
                this.txtMascaraRede.Focus();
                return false;
            }

            //Validação do Gateway
            if (!ValidarIpAddress(txtGateway.Text, false))
            {
                string msg = Properties.Resources.msgERRO_VALIDA_GATEWAY;
                frmMensagem f = new frmMensagem();
                SetarMensagem(this.Text, msg, TipoMensagem.Aviso, "");
                f.ShowDialog(this._mensagem, this);
                this.txtGateway.Focus();
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Requires the interval to be at most one third of the wait time, using decimal division.
        /// Example: a wait of 20 gives 6.67, so an interval of 5 passes and 7 fails. A wait of 10
        /// allows at most 3. For these positive ranges, the first test is implied by the second.
        /// </summary>
        private bool ValidarValoresConexao()
        {
            //Programa a validação em código
            //para poder por uma mensagem especial
            //na caixa de mensagem
            if (this.txtTempoEspera.Value < this.txtIntervaloConexao.Value)
            {
                return false;
            }

            else if (this.txtTempoEspera.Value / 3 < this.txtIntervaloConexao.Value)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Automatiza a coleta de dados do formulario independente da chamada de variaveis especificas contidas no form dessa forma é possivel coletar os dados do
        /// obejto com rapidez
        /// </summary>
        private void PreencheDadosObjeto()
        {
            
            // Copies every control into the entity whether or not it is enabled, so disabled
            // fields save the values Load put there.
            if(this.rbIniciaConNao.Checked)
            {
                this._repEnt.repClient = false;
            }
            else
            {
                this._repEnt.repClient = true;
            }

            this._repEnt.redeRemota = chkRedeRemota.Checked;

            if (this.ckbVariarPortaRep.Checked)
            {
                this._repEnt.portaVariavel = true;
            }
            else
            {
                this._repEnt.portaVariavel = false;
            }
            Int32 numPorta = 0;
            // With ckbPorta checked, the text was reset to 51000, so that value is saved. If the
            // text does not parse, Porta keeps its previous value.
            if (this.txtPorta.Text != String.Empty && Int32.TryParse(this.txtPorta.Text, out numPorta))
            {
                this._repEnt.Porta = numPorta;
            }

            this._repEnt.ipServidor = this.txtIpServidor.Text;

            this._repEnt.mascaraRede = this.txtMascaraRede.Text;

            this._repEnt.Gateway = this.txtGateway.Text;

            // The NumericUpDown values are whole numbers inside the designer ranges, so the casts
            // to int do not lose anything.
            this._repEnt.portaServidor = (int)this.txtPortaServidor.Value;
            this._repEnt.tempoEspera = (int)this.txtTempoEspera.Value;
            this._repEnt.intervaloConexao = (int)this.txtIntervaloConexao.Value;

            // Only the server name is trimmed. DNS and NomeRep are stored as typed, although
            // ValidaDados checked the trimmed name.
            this._repEnt.nomeServidor = this.txtNomeServidor.Text.Trim();
            this._repEnt.DNS = this.txtDNS.Text;
            this._repEnt.NomeRep = this.txtNome.Text;

            // Writes 0 for IP and 1 for host name, the same encoding Load reads.
            if (rdbIp.Checked)
            {
                this._repEnt.TipoConexaoDNS = 0;
            }
            else
            {
                this._repEnt.TipoConexaoDNS = 1;
            }

            
        }

        /// <summary>
        /// KeyPreview is true, so F1 reaches the form even while a child control has focus.
        /// </summary>
        private void frmBkpBaseCadastro_KeyUp(object sender, KeyEventArgs e)
        {
            //Para o F1 (Help - ChM)
            if (e.KeyCode == Keys.F1)
                HelpClass.MostrarHelp(this);
        }

        #endregion

        #region Eventos do controles

        /// <summary>
        /// Also raised by Load when it unchecks the box for a non-default port. Unchecking shows
        /// the warning (a resource text formatted with two line breaks) and then enables the port
        /// box. Checking resets the box to 51000 and disables it.
        /// </summary>
        private void ckbPorta_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox obj = sender as CheckBox;

            if (obj.Checked == false)
            {
                frmMensagem f = new frmMensagem();

                string msg = string.Format(Properties.Resources.msgAVISO_ALTERACAO_PORTA, Environment.NewLine, Environment.NewLine);
                this.SetarMensagem(this.Text, msg, TipoMensagem.Aviso, null);
                f.ShowDialog(this._mensagem, this);

                this.txtPorta.Enabled = true;
            }
            else
            {
                this.txtPorta.Text = 51000.ToString();
                this.txtPorta.Enabled = false;
            }
        }

       
        #endregion

        /// <summary>
        /// This overload must be used instead of Form.ShowDialog(), because Load needs _repEnt. It
        /// blocks until the form closes. It returns the same instance, filled from the controls
        /// after Ok, null after Cancel, and unchanged if the window is closed any other way.
        /// </summary>
        internal RepBase ShowDialog(RepBase repEnt)
        {
            this._repEnt = repEnt;
            base.ShowDialog();
            return this._repEnt;
        }

        /// <summary>
        /// Wired only to the Não button. Because both buttons share a group box, this handler fires
        /// whenever Não is checked or unchecked, which covers switching to Sim as well.
        /// </summary>
        private void rbIniciaConNao_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbIniciaConNao.Checked)
            {
                HabilitaRepClient(false);
            }
            else
            {
                HabilitaRepClient(true);
            }
        }

        /// <summary>
        /// Método para habilitar/desablitar os campos referentes
        /// a sessão do Rep Client
        /// </summary>
        /// <param name="repClient"></param>
        private void HabilitaRepClient(Boolean repClient)
        {
            // Client mode disables the local port controls and enables the server-side ones.
            // txtNomeServidor is enabled without regard to the IP/host choice;
            // rbIniciaConSim_Click narrows that after a user click.
            if (repClient)
            {
                this.ckbPorta.Enabled = false;
                this.txtPorta.Enabled = false;

                this.txtIpServidor.Enabled = true;
                this.txtTempoEspera.Enabled = true;
                this.txtPortaServidor.Enabled = true;
                this.txtIntervaloConexao.Enabled = true;
                this.ckbVariarPortaRep.Enabled = true;
                //Inner Mobile
                this.txtNomeServidor.Enabled = true;
                rdbIp.Enabled = true;
                rdbNomeHost.Enabled = true;

            }
            else
            {
                // The port box becomes editable only while ckbPorta is unchecked, meaning a
                // non-default port is in use.
                this.ckbPorta.Enabled = true;
                if (!ckbPorta.Checked)
                    this.txtPorta.Enabled = true;

                this.txtIpServidor.Enabled = false;
                this.txtTempoEspera.Enabled = false;
                this.txtPortaServidor.Enabled = false;
                this.txtIntervaloConexao.Enabled = false;
                this.ckbVariarPortaRep.Enabled = false;
                //Inner Mobile
                this.txtNomeServidor.Enabled = false;
                // Forcing IP mode means a later switch to client mode starts with the host-name
                // box disabled through rbIniciaConSim_Click.
                rdbIp.Checked = true;
                rdbIp.Enabled = false;
                rdbNomeHost.Enabled = false;

                this.txtNomeServidor.Enabled = false;
            }
        }

        /// <summary>
        /// Validar dados do IP Address
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private bool ValidarIpAddress(string ip, bool isMascara)
        {
            System.Net.IPAddress ipAddress = null;
            bool valido = false;
            try
            {
                ip = FormatarIpAddressSemZero(ip);
                System.Net.IPAddress.TryParse(ip, out ipAddress);
                if (ipAddress == null)
                    return false;

                string[] arrIp = ip.Split('.');
                if (arrIp.Length != 4)
                    return (valido = false);

                string[] validarCampos = ipAddress.ToString().Split('.');

                if (int.Parse(validarCampos[0]) > 0)
                {
                    if (!isMascara)
                    {
                        return int.Parse(validarCampos[3]) > 0;
                    }

                    return (valido = true);
                }
                else
                    return (valido = false);
            }
            catch (Exception)
            {
                return valido = false;
            }
        }

        /// <summary>
        /// Validar o TextBox dos IPs para número e "." e backspace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ValidarKeyIP_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows digits, backspace (8) and '.' (46), and swallows every other key.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)8 && e.KeyChar != (char)46)
                e.Handled = true;
        }

        /// <summary>
        /// Formata o IpAddress com os numeros antes do "." sem o zero. Para quando um campo desse tipo é 
        /// digitado com o zero, o IpAddress o reconhece como octal.
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        private string FormatarIpAddressSemZero(string ip)
        {
            // Removes spaces, splits on '.', and re-renders each part through short.Parse, so
            // "010" becomes "10". An empty part, non-digits, or a value above 32767 makes
            // short.Parse throw. Callers must catch this, as ValidarIpAddress does.
            string ipResult = "";
            string[] array = ip.Replace(" ", string.Empty).Split('.');
            int i = 0;
            string[] arrayResult = new string[array.Length];
            foreach (string nro in array)
            {
                arrayResult[i] = short.Parse(nro).ToString();
                i++;
            }
            ipResult = string.Join(".", arrayResult);
            return ipResult;
        }

        private void rdbIp_Click(object sender, EventArgs e)
        {
            // The IP box stays enabled in both modes, because ValidaDados always requires a valid
            // IP in client mode.
            if (rdbIp.Checked)
            {
                txtNomeServidor.Enabled = false;
                txtIpServidor.Enabled = true;
            }
        }

        private void rdbNomeHost_Click(object sender, EventArgs e)
        {
            if (rdbNomeHost.Checked)
            {
                txtNomeServidor.Enabled = true;
            }
        }

        /// <summary>
        /// The radio button sets Checked before raising Click, so HabilitaRepClient(true) has
        /// already enabled the host-name box. This handler then disables it again if IP mode is
        /// selected.
        /// </summary>
        private void rbIniciaConSim_Click(object sender, EventArgs e)
        {   if (rdbIp.Checked)
                txtNomeServidor.Enabled = false;
            else
                txtNomeServidor.Enabled = true;
        }

        private void txtDNS_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Uses the same digits, backspace and '.' filter as the IP boxes.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)8 && e.KeyChar != (char)46)
                e.Handled = true;
        }
        private void txtNome_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Applies the same per-character check that ValidaDados repeats on the whole text when
            // saving.
            if (Classes.UIValidacoes.ValidaCaracteresInvalidos(e.KeyChar.ToString(), false) == false)
                e.Handled = true;
        }

        private void chkRedeRemota_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
