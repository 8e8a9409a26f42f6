using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Management;
using System.ServiceProcess;
using System.ComponentModel;
using System.Drawing;

namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    public partial class frmMainMulti : Form
    {
        /// <summary>
        /// Builds menus, tabs, grids and tray icons; layout stays suspended until the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMainMulti));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle19 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle20 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle21 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle22 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle23 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle24 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle25 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle26 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle27 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle28 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle29 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle30 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle31 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mnuPrincipal = new System.Windows.Forms.MenuStrip();
            this.mnCadastro = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnEmpregador = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnOperadores = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnAlterarSenha = new System.Windows.Forms.ToolStripMenuItem();
            this.mnConfiguracoes = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnHorarioDeVerao = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnLayout = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnBranco = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnPreto = new System.Windows.Forms.ToolStripMenuItem();
            this.subMnAzul = new System.Windows.Forms.ToolStripMenuItem();
            this.seniorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurarSqlServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.geraisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurarEnvioDeTemplatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arquivosFiscaisToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gerarAFDRepAToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnFerramentas = new System.Windows.Forms.ToolStripMenuItem();
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnAjuda = new System.Windows.Forms.ToolStripMenuItem();
            this.mnSair = new System.Windows.Forms.ToolStripMenuItem();
            this.panelMain = new System.Windows.Forms.Panel();
            this.tabConfiguracao = new BrimeNo.Framework.Controles.FlatTabControl.FlatTabControl();
            this.tabGeral = new System.Windows.Forms.TabPage();
            this.grbInformacoes = new System.Windows.Forms.GroupBox();
            this.txtInformativo02 = new System.Windows.Forms.Label();
            this.linkBrimeNo = new System.Windows.Forms.LinkLabel();
            this.lblTitulo02 = new System.Windows.Forms.Label();
            this.linha02 = new System.Windows.Forms.TextBox();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.grpIdentificacao = new System.Windows.Forms.GroupBox();
            this.grbEmpregador = new System.Windows.Forms.GroupBox();
            this.lblEmpregador = new System.Windows.Forms.Label();
            this.lblEmpregadorDesc = new System.Windows.Forms.Label();
            this.lblTxtRazaoSocial = new System.Windows.Forms.Label();
            this.lblTxtCnpj = new System.Windows.Forms.Label();
            this.lblTxtCei = new System.Windows.Forms.Label();
            this.lblCei = new System.Windows.Forms.Label();
            this.lblCnpj = new System.Windows.Forms.Label();
            this.lblRazaoSocial = new System.Windows.Forms.Label();
            this.lblUtilizeAtalhos = new System.Windows.Forms.Label();
            this.lblTitulo01 = new System.Windows.Forms.Label();
            this.linha01 = new System.Windows.Forms.TextBox();
            this.picEnviarConfiguracoes = new System.Windows.Forms.PictureBox();
            this.lblEnviarConfiguracoes = new System.Windows.Forms.Label();
            this.lblInfUltColeta = new System.Windows.Forms.Label();
            this.lblInfIp = new System.Windows.Forms.Label();
            this.lblInfTerminal = new System.Windows.Forms.Label();
            this.lblInfLocal = new System.Windows.Forms.Label();
            this.tabControleAcesso = new System.Windows.Forms.TabPage();
            this.lblEmpregadosdoRep = new System.Windows.Forms.Label();
            this.cboRep = new System.Windows.Forms.ComboBox();
            this.tabListaAcesso = new BrimeNo.Framework.Controles.FlatTabControl.FlatTabControl();
            this.tblListagem = new System.Windows.Forms.TabPage();
            this.grbListaAcesso = new System.Windows.Forms.GroupBox();
            this.lblTotUsuarios = new System.Windows.Forms.Label();
            this.btnPesquisarEmpregado = new System.Windows.Forms.Button();
            this.dgvListaAcesso = new System.Windows.Forms.DataGridView();
            this.colIdListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNomeListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCartaoListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCartaoBarrasListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCartaoProxListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNomeExibicaoListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPisListaAcesso = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CPF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linhaControleAcesso = new System.Windows.Forms.TextBox();
            this.lblAtualizandoUsuarios = new System.Windows.Forms.Label();
            this.lblAviso = new System.Windows.Forms.Label();
            this.lblEnviarConfiguracoesBis = new System.Windows.Forms.Label();
            this.picAviso = new System.Windows.Forms.PictureBox();
            this.lblTituloControleAcesso = new System.Windows.Forms.Label();
            this.tabRep = new System.Windows.Forms.TabPage();
            this.lblEnviarConfiguracoesBis1 = new System.Windows.Forms.Label();
            this.lblAviso1 = new System.Windows.Forms.Label();
            this.picAviso1 = new System.Windows.Forms.PictureBox();
            this.grbRep = new System.Windows.Forms.GroupBox();
            this.dgvRep = new System.Windows.Forms.DataGridView();
            this.colIdRep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescricao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnderecoIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colModelo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colRepConfigLeitorCPF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTipoConexao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Alterar = new System.Windows.Forms.DataGridViewImageColumn();
            this.colHost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.linhaRep = new System.Windows.Forms.TextBox();
            this.lblTituloRep = new System.Windows.Forms.Label();
            this.tabBiometria = new System.Windows.Forms.TabPage();
            this.grbBackupDigitais = new System.Windows.Forms.GroupBox();
            this.btnBackupDigitais = new System.Windows.Forms.Button();
            this.lblAviso4 = new System.Windows.Forms.Label();
            this.lblEnviarConfiguracoesBis4 = new System.Windows.Forms.Label();
            this.picAviso4 = new System.Windows.Forms.PictureBox();
            this.linhaBio = new System.Windows.Forms.TextBox();
            this.lblTituloBio = new System.Windows.Forms.Label();
            this.lblMainEmpregador = new System.Windows.Forms.Label();
            this.cboMainEmpregador = new System.Windows.Forms.ComboBox();
            this.imgGeral = new System.Windows.Forms.ImageList(this.components);
            this.notificacaoPapel = new System.Windows.Forms.NotifyIcon(this.components);
            this.notificacaoGerenciadorREP = new System.Windows.Forms.NotifyIcon(this.components);
            this.imgStatusPapel = new System.Windows.Forms.ImageList(this.components);
            this.notificacaoSenior = new System.Windows.Forms.NotifyIcon(this.components);
            this.mnuPrincipal.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.tabConfiguracao.SuspendLayout();
            this.tabGeral.SuspendLayout();
            this.grbInformacoes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.grpIdentificacao.SuspendLayout();
            this.grbEmpregador.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEnviarConfiguracoes)).BeginInit();
            this.tabControleAcesso.SuspendLayout();
            this.tabListaAcesso.SuspendLayout();
            this.tblListagem.SuspendLayout();
            this.grbListaAcesso.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvListaAcesso)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAviso)).BeginInit();
            this.tabRep.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAviso1)).BeginInit();
            this.grbRep.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRep)).BeginInit();
            this.tabBiometria.SuspendLayout();
            this.grbBackupDigitais.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAviso4)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuPrincipal
            // 
            this.mnuPrincipal.BackColor = System.Drawing.Color.White;
            this.mnuPrincipal.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.mnuPrincipal.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnCadastro,
            this.mnConfiguracoes,
            this.mnFerramentas,
            this.mnAjuda,
            this.mnSair});
            this.mnuPrincipal.Location = new System.Drawing.Point(0, 0);
            this.mnuPrincipal.Name = "mnuPrincipal";
            this.mnuPrincipal.Size = new System.Drawing.Size(994, 24);
            this.mnuPrincipal.TabIndex = 3;
            this.mnuPrincipal.Text = "menuStrip1";
            // 
            // mnCadastro
            // 
            this.mnCadastro.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.subMnEmpregador,
            this.subMnOperadores,
            this.subMnAlterarSenha});
            this.mnCadastro.Image = ((System.Drawing.Image)(resources.GetObject("mnCadastro.Image")));
            this.mnCadastro.Name = "mnCadastro";
            this.mnCadastro.Size = new System.Drawing.Size(86, 20);
            this.mnCadastro.Text = "&Cadastro";
            // 
            // subMnEmpregador
            // 
            this.subMnEmpregador.Name = "subMnEmpregador";
            this.subMnEmpregador.Size = new System.Drawing.Size(152, 22);
            this.subMnEmpregador.Text = "&Empregador";
            this.subMnEmpregador.Click += new System.EventHandler(this.subMnEmpregador_Click);
            // 
            // subMnOperadores
            // 
            this.subMnOperadores.Name = "subMnOperadores";
            this.subMnOperadores.Size = new System.Drawing.Size(152, 22);
            this.subMnOperadores.Text = "&Operadores";
            this.subMnOperadores.Click += new System.EventHandler(this.subMnOperadores_Click);
            // 
            // subMnAlterarSenha
            // 
            this.subMnAlterarSenha.Name = "subMnAlterarSenha";
            this.subMnAlterarSenha.Size = new System.Drawing.Size(152, 22);
            this.subMnAlterarSenha.Text = "&Alterar Senha";
            this.subMnAlterarSenha.Click += new System.EventHandler(this.subMnAlterarSenha_Click);
            // 
            // mnConfiguracoes
            // 
            this.mnConfiguracoes.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.subMnHorarioDeVerao,
            this.subMnLayout,
            this.seniorToolStripMenuItem,
            this.configurarSqlServerToolStripMenuItem,
            this.geraisToolStripMenuItem,
            this.configurarEnvioDeTemplatesToolStripMenuItem,
            this.arquivosFiscaisToolStripMenuItem});
            this.mnConfiguracoes.Image = ((System.Drawing.Image)(resources.GetObject("mnConfiguracoes.Image")));
            this.mnConfiguracoes.Name = "mnConfiguracoes";
            this.mnConfiguracoes.Size = new System.Drawing.Size(115, 20);
            this.mnConfiguracoes.Text = "C&onfigurações";
            // 
            // subMnHorarioDeVerao
            // 
            this.subMnHorarioDeVerao.Name = "subMnHorarioDeVerao";
            this.subMnHorarioDeVerao.Size = new System.Drawing.Size(245, 22);
            this.subMnHorarioDeVerao.Text = "&Horário de Verão";
            this.subMnHorarioDeVerao.Click += new System.EventHandler(this.subMnHorarioDeVerao_Click);
            // 
            // subMnLayout
            // 
            this.subMnLayout.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.subMnBranco,
            this.subMnPreto,
            this.subMnAzul});
            this.subMnLayout.Name = "subMnLayout";
            this.subMnLayout.Size = new System.Drawing.Size(245, 22);
            this.subMnLayout.Text = "&Layout";
            // 
            // subMnBranco
            // 
            this.subMnBranco.Name = "subMnBranco";
            this.subMnBranco.Size = new System.Drawing.Size(113, 22);
            this.subMnBranco.Text = "Branco";
            this.subMnBranco.Click += new System.EventHandler(this.subMnBranco_Click);
            // 
            // subMnPreto
            // 
            this.subMnPreto.Name = "subMnPreto";
            this.subMnPreto.Size = new System.Drawing.Size(113, 22);
            this.subMnPreto.Text = "Preto";
            this.subMnPreto.Click += new System.EventHandler(this.subMnPreto_Click);
            // 
            // subMnAzul
            // 
            this.subMnAzul.Name = "subMnAzul";
            this.subMnAzul.Size = new System.Drawing.Size(113, 22);
            this.subMnAzul.Text = "Azul";
            this.subMnAzul.Click += new System.EventHandler(this.subMnAzul_Click);
            // 
            // seniorToolStripMenuItem
            // 
            this.seniorToolStripMenuItem.Name = "seniorToolStripMenuItem";
            this.seniorToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.seniorToolStripMenuItem.Text = "Senior";
            this.seniorToolStripMenuItem.Click += new System.EventHandler(this.seniorToolStripMenuItem_Click);
            // 
            // configurarSqlServerToolStripMenuItem
            // 
            this.configurarSqlServerToolStripMenuItem.Name = "configurarSqlServerToolStripMenuItem";
            this.configurarSqlServerToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.configurarSqlServerToolStripMenuItem.Text = "Configurar Banco de Dados";
            this.configurarSqlServerToolStripMenuItem.Click += new System.EventHandler(this.configurarSqlServerToolStripMenuItem_Click);
            // 
            // geraisToolStripMenuItem
            // 
            this.geraisToolStripMenuItem.Name = "geraisToolStripMenuItem";
            this.geraisToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.geraisToolStripMenuItem.Text = "Gerais";
            this.geraisToolStripMenuItem.Click += new System.EventHandler(this.geraisToolStripMenuItem_Click);
            // 
            // configurarEnvioDeTemplatesToolStripMenuItem
            // 
            this.configurarEnvioDeTemplatesToolStripMenuItem.Name = "configurarEnvioDeTemplatesToolStripMenuItem";
            this.configurarEnvioDeTemplatesToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.configurarEnvioDeTemplatesToolStripMenuItem.Text = "Configurar envio de templates";
            this.configurarEnvioDeTemplatesToolStripMenuItem.Click += new System.EventHandler(this.configurarEnvioDeTemplatesToolStripMenuItem_Click);
            // 
            // arquivosFiscaisToolStripMenuItem
            // 
            this.arquivosFiscaisToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gerarAFDRepAToolStripMenuItem});
            this.arquivosFiscaisToolStripMenuItem.Name = "arquivosFiscaisToolStripMenuItem";
            this.arquivosFiscaisToolStripMenuItem.Size = new System.Drawing.Size(245, 22);
            this.arquivosFiscaisToolStripMenuItem.Text = "Arquivos fiscais";
            // 
            // gerarAFDRepAToolStripMenuItem
            // 
            this.gerarAFDRepAToolStripMenuItem.Name = "gerarAFDRepAToolStripMenuItem";
            this.gerarAFDRepAToolStripMenuItem.Size = new System.Drawing.Size(169, 22);
            this.gerarAFDRepAToolStripMenuItem.Text = "Gerar AFD Rep-A";
            this.gerarAFDRepAToolStripMenuItem.Click += new System.EventHandler(this.gerarAFDRepAToolStripMenuItem_Click);
            // 
            // mnFerramentas
            // 
            this.mnFerramentas.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem});
            this.mnFerramentas.Image = ((System.Drawing.Image)(resources.GetObject("mnFerramentas.Image")));
            this.mnFerramentas.Name = "mnFerramentas";
            this.mnFerramentas.Size = new System.Drawing.Size(108, 20);
            this.mnFerramentas.Text = "&Ferramentas";
            // 
            // configuraçõesDeRedeAvançadasRepToolStripMenuItem
            // 
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem.Name = "configuraçõesDeRedeAvançadasRepToolStripMenuItem";
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem.Size = new System.Drawing.Size(302, 22);
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem.Text = "Enviar Configurações de rede avançadas";
            this.configuraçõesDeRedeAvançadasRepToolStripMenuItem.Click += new System.EventHandler(this.configuraçõesDeRedeAvançadasRepToolStripMenuItem_Click);
            // 
            // mnAjuda
            // 
            this.mnAjuda.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.about_logo_bco;
            this.mnAjuda.Name = "mnAjuda";
            this.mnAjuda.Size = new System.Drawing.Size(68, 20);
            this.mnAjuda.Text = "&Sobre";
            this.mnAjuda.Click += new System.EventHandler(this.mnAjuda_Click);
            // 
            // mnSair
            // 
            this.mnSair.Image = ((System.Drawing.Image)(resources.GetObject("mnSair.Image")));
            this.mnSair.Name = "mnSair";
            this.mnSair.Size = new System.Drawing.Size(57, 20);
            this.mnSair.Text = "&Sair";
            this.mnSair.Click += new System.EventHandler(this.mnSair_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.tabConfiguracao);
            this.panelMain.Location = new System.Drawing.Point(9, 60);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(973, 624);
            this.panelMain.TabIndex = 4;
            // 
            // tabConfiguracao
            // 
            this.tabConfiguracao.Controls.Add(this.tabGeral);
            this.tabConfiguracao.Controls.Add(this.tabControleAcesso);
            this.tabConfiguracao.Controls.Add(this.tabRep);
            this.tabConfiguracao.Controls.Add(this.tabBiometria);
            this.tabConfiguracao.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabConfiguracao.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.tabConfiguracao.Location = new System.Drawing.Point(3, 7);
            this.tabConfiguracao.myBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.tabConfiguracao.Name = "tabConfiguracao";
            this.tabConfiguracao.SelectedIndex = 0;
            this.tabConfiguracao.Size = new System.Drawing.Size(967, 617);
            this.tabConfiguracao.TabIndex = 102;
            // 
            // tabGeral
            // 
            this.tabGeral.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.tabGeral.Controls.Add(this.grbInformacoes);
            this.tabGeral.Controls.Add(this.grpIdentificacao);
            this.tabGeral.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabGeral.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.tabGeral.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.tabGeral.Location = new System.Drawing.Point(4, 25);
            this.tabGeral.Name = "tabGeral";
            this.tabGeral.Padding = new System.Windows.Forms.Padding(3);
            this.tabGeral.Size = new System.Drawing.Size(959, 588);
            this.tabGeral.TabIndex = 0;
            this.tabGeral.Text = "Geral";
            // 
            // grbInformacoes
            // 
            this.grbInformacoes.Controls.Add(this.txtInformativo02);
            this.grbInformacoes.Controls.Add(this.linkBrimeNo);
            this.grbInformacoes.Controls.Add(this.lblTitulo02);
            this.grbInformacoes.Controls.Add(this.linha02);
            this.grbInformacoes.Controls.Add(this.picLogo);
            this.grbInformacoes.Location = new System.Drawing.Point(697, 6);
            this.grbInformacoes.Name = "grbInformacoes";
            this.grbInformacoes.Size = new System.Drawing.Size(256, 572);
            this.grbInformacoes.TabIndex = 8;
            this.grbInformacoes.TabStop = false;
            this.grbInformacoes.Enter += new System.EventHandler(this.grbInformacoes_Enter);
            // 
            // txtInformativo02
            // 
            this.txtInformativo02.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.txtInformativo02.Location = new System.Drawing.Point(21, 69);
            this.txtInformativo02.Name = "txtInformativo02";
            this.txtInformativo02.Size = new System.Drawing.Size(196, 57);
            this.txtInformativo02.TabIndex = 597;
            this.txtInformativo02.Text = "Saiba mais sobre a Brimeno e a nossa linha de produtos acessando o site:";
            // 
            // linkBrimeNo
            // 
            this.linkBrimeNo.AutoSize = true;
            this.linkBrimeNo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkBrimeNo.Location = new System.Drawing.Point(24, 124);
            this.linkBrimeNo.Name = "linkBrimeNo";
            this.linkBrimeNo.Size = new System.Drawing.Size(125, 13);
            this.linkBrimeNo.TabIndex = 595;
            this.linkBrimeNo.TabStop = true;
            this.linkBrimeNo.Text = "www.brimeno.example";
            this.linkBrimeNo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkBrimeNo_LinkClicked);
            // 
            // lblTitulo02
            // 
            this.lblTitulo02.AutoSize = true;
            this.lblTitulo02.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTitulo02.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTitulo02.ForeColor = System.Drawing.Color.FromArgb(218, 218, 218);
            this.lblTitulo02.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTitulo02.Location = new System.Drawing.Point(17, 38);
            this.lblTitulo02.Name = "lblTitulo02";
            this.lblTitulo02.Size = new System.Drawing.Size(75, 18);
            this.lblTitulo02.TabIndex = 593;
            this.lblTitulo02.Text = "Brimeno";
            // 
            // linha02
            // 
            this.linha02.BackColor = System.Drawing.Color.FromArgb(69, 97, 119);
            this.linha02.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linha02.Location = new System.Drawing.Point(21, 64);
            this.linha02.Multiline = true;
            this.linha02.Name = "linha02";
            this.linha02.Size = new System.Drawing.Size(220, 1);
            this.linha02.TabIndex = 592;
            // 
            // picLogo
            // 
            this.picLogo.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.picLogo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLogo.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.about_logo_pto;
            this.picLogo.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picLogo.Location = new System.Drawing.Point(160, 487);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(85, 79);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogo.TabIndex = 589;
            this.picLogo.TabStop = false;
            this.picLogo.Click += new System.EventHandler(this.picLogo_Click);
            // 
            // grpIdentificacao
            // 
            this.grpIdentificacao.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.grpIdentificacao.Controls.Add(this.grbEmpregador);
            this.grpIdentificacao.Controls.Add(this.lblUtilizeAtalhos);
            this.grpIdentificacao.Controls.Add(this.lblTitulo01);
            this.grpIdentificacao.Controls.Add(this.linha01);
            this.grpIdentificacao.Controls.Add(this.picEnviarConfiguracoes);
            this.grpIdentificacao.Controls.Add(this.lblEnviarConfiguracoes);
            this.grpIdentificacao.Controls.Add(this.lblInfUltColeta);
            this.grpIdentificacao.Controls.Add(this.lblInfIp);
            this.grpIdentificacao.Controls.Add(this.lblInfTerminal);
            this.grpIdentificacao.Controls.Add(this.lblInfLocal);
            this.grpIdentificacao.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.grpIdentificacao.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grpIdentificacao.Location = new System.Drawing.Point(6, 7);
            this.grpIdentificacao.Name = "grpIdentificacao";
            this.grpIdentificacao.Size = new System.Drawing.Size(671, 572);
            this.grpIdentificacao.TabIndex = 7;
            this.grpIdentificacao.TabStop = false;
            // 
            // grbEmpregador
            // 
            this.grbEmpregador.Controls.Add(this.lblEmpregador);
            this.grbEmpregador.Controls.Add(this.lblEmpregadorDesc);
            this.grbEmpregador.Controls.Add(this.lblTxtRazaoSocial);
            this.grbEmpregador.Controls.Add(this.lblTxtCnpj);
            this.grbEmpregador.Controls.Add(this.lblTxtCei);
            this.grbEmpregador.Controls.Add(this.lblCei);
            this.grbEmpregador.Controls.Add(this.lblCnpj);
            this.grbEmpregador.Controls.Add(this.lblRazaoSocial);
            this.grbEmpregador.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbEmpregador.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbEmpregador.Location = new System.Drawing.Point(23, 28);
            this.grbEmpregador.Name = "grbEmpregador";
            this.grbEmpregador.Size = new System.Drawing.Size(630, 216);
            this.grbEmpregador.TabIndex = 605;
            this.grbEmpregador.TabStop = false;
            this.grbEmpregador.Text = "Empregador";
            this.grbEmpregador.Enter += new System.EventHandler(this.grbEmpregador_Enter);
            // 
            // lblEmpregador
            // 
            this.lblEmpregador.AutoEllipsis = true;
            this.lblEmpregador.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEmpregador.Location = new System.Drawing.Point(150, 53);
            this.lblEmpregador.Name = "lblEmpregador";
            this.lblEmpregador.Size = new System.Drawing.Size(303, 18);
            this.lblEmpregador.TabIndex = 20;
            this.lblEmpregador.UseMnemonic = false;
            this.lblEmpregador.Click += new System.EventHandler(this.lblEmpregador_Click);
            // 
            // lblEmpregadorDesc
            // 
            this.lblEmpregadorDesc.AutoSize = true;
            this.lblEmpregadorDesc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEmpregadorDesc.Location = new System.Drawing.Point(20, 54);
            this.lblEmpregadorDesc.Name = "lblEmpregadorDesc";
            this.lblEmpregadorDesc.Size = new System.Drawing.Size(114, 18);
            this.lblEmpregadorDesc.TabIndex = 19;
            this.lblEmpregadorDesc.Text = "Empregador:";
            // 
            // lblTxtRazaoSocial
            // 
            this.lblTxtRazaoSocial.AutoEllipsis = true;
            this.lblTxtRazaoSocial.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTxtRazaoSocial.Location = new System.Drawing.Point(150, 88);
            this.lblTxtRazaoSocial.Name = "lblTxtRazaoSocial";
            this.lblTxtRazaoSocial.Size = new System.Drawing.Size(303, 18);
            this.lblTxtRazaoSocial.TabIndex = 18;
            this.lblTxtRazaoSocial.UseMnemonic = false;
            // 
            // lblTxtCnpj
            // 
            this.lblTxtCnpj.AutoSize = true;
            this.lblTxtCnpj.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTxtCnpj.Location = new System.Drawing.Point(150, 121);
            this.lblTxtCnpj.Name = "lblTxtCnpj";
            this.lblTxtCnpj.Size = new System.Drawing.Size(0, 18);
            this.lblTxtCnpj.TabIndex = 17;
            // 
            // lblTxtCei
            // 
            this.lblTxtCei.AutoSize = true;
            this.lblTxtCei.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTxtCei.Location = new System.Drawing.Point(189, 154);
            this.lblTxtCei.Name = "lblTxtCei";
            this.lblTxtCei.Size = new System.Drawing.Size(0, 18);
            this.lblTxtCei.TabIndex = 16;
            // 
            // lblCei
            // 
            this.lblCei.AutoSize = true;
            this.lblCei.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCei.Location = new System.Drawing.Point(20, 154);
            this.lblCei.Name = "lblCei";
            this.lblCei.Size = new System.Drawing.Size(153, 18);
            this.lblCei.TabIndex = 15;
            this.lblCei.Text = "CEI/CNO/CAEPF:";
            this.lblCei.Click += new System.EventHandler(this.lblCei_Click);
            // 
            // lblCnpj
            // 
            this.lblCnpj.AutoSize = true;
            this.lblCnpj.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCnpj.Location = new System.Drawing.Point(20, 121);
            this.lblCnpj.Name = "lblCnpj";
            this.lblCnpj.Size = new System.Drawing.Size(56, 18);
            this.lblCnpj.TabIndex = 13;
            this.lblCnpj.Text = "CNPJ:";
            // 
            // lblRazaoSocial
            // 
            this.lblRazaoSocial.AutoSize = true;
            this.lblRazaoSocial.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRazaoSocial.Location = new System.Drawing.Point(20, 88);
            this.lblRazaoSocial.Name = "lblRazaoSocial";
            this.lblRazaoSocial.Size = new System.Drawing.Size(117, 18);
            this.lblRazaoSocial.TabIndex = 11;
            this.lblRazaoSocial.Text = "Razão Social:";
            // 
            // lblUtilizeAtalhos
            // 
            this.lblUtilizeAtalhos.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblUtilizeAtalhos.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblUtilizeAtalhos.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblUtilizeAtalhos.Location = new System.Drawing.Point(9, 321);
            this.lblUtilizeAtalhos.Name = "lblUtilizeAtalhos";
            this.lblUtilizeAtalhos.Size = new System.Drawing.Size(536, 23);
            this.lblUtilizeAtalhos.TabIndex = 0;
            this.lblUtilizeAtalhos.Text = "Utilize os atalhos abaixo para acessar as seguintes funções de comunicação:";
            // 
            // lblTitulo01
            // 
            this.lblTitulo01.AutoSize = true;
            this.lblTitulo01.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTitulo01.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTitulo01.ForeColor = System.Drawing.Color.FromArgb(218, 218, 218);
            this.lblTitulo01.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTitulo01.Location = new System.Drawing.Point(8, 272);
            this.lblTitulo01.Name = "lblTitulo01";
            this.lblTitulo01.Size = new System.Drawing.Size(115, 18);
            this.lblTitulo01.TabIndex = 587;
            this.lblTitulo01.Text = "Comunicação";
            // 
            // linha01
            // 
            this.linha01.BackColor = System.Drawing.Color.FromArgb(69, 97, 119);
            this.linha01.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linha01.Location = new System.Drawing.Point(11, 304);
            this.linha01.Multiline = true;
            this.linha01.Name = "linha01";
            this.linha01.Size = new System.Drawing.Size(641, 1);
            this.linha01.TabIndex = 586;
            // 
            // picEnviarConfiguracoes
            // 
            this.picEnviarConfiguracoes.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.picEnviarConfiguracoes.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picEnviarConfiguracoes.ErrorImage = null;
            this.picEnviarConfiguracoes.Image = ((System.Drawing.Image)(resources.GetObject("picEnviarConfiguracoes.Image")));
            this.picEnviarConfiguracoes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picEnviarConfiguracoes.InitialImage = null;
            this.picEnviarConfiguracoes.Location = new System.Drawing.Point(197, 362);
            this.picEnviarConfiguracoes.Name = "picEnviarConfiguracoes";
            this.picEnviarConfiguracoes.Size = new System.Drawing.Size(42, 45);
            this.picEnviarConfiguracoes.TabIndex = 58;
            this.picEnviarConfiguracoes.TabStop = false;
            this.picEnviarConfiguracoes.Click += new System.EventHandler(this.picEnviarConfiguracoes_Click);
            // 
            // lblEnviarConfiguracoes
            // 
            this.lblEnviarConfiguracoes.AutoSize = true;
            this.lblEnviarConfiguracoes.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblEnviarConfiguracoes.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEnviarConfiguracoes.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEnviarConfiguracoes.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblEnviarConfiguracoes.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnviarConfiguracoes.Location = new System.Drawing.Point(248, 378);
            this.lblEnviarConfiguracoes.Name = "lblEnviarConfiguracoes";
            this.lblEnviarConfiguracoes.Size = new System.Drawing.Size(157, 16);
            this.lblEnviarConfiguracoes.TabIndex = 51;
            this.lblEnviarConfiguracoes.Text = "Teste de comunicação";
            this.lblEnviarConfiguracoes.Click += new System.EventHandler(this.lblEnviarConfiguracoes_Click);
            // 
            // lblInfUltColeta
            // 
            this.lblInfUltColeta.AutoSize = true;
            this.lblInfUltColeta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInfUltColeta.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfUltColeta.Location = new System.Drawing.Point(81, 149);
            this.lblInfUltColeta.Name = "lblInfUltColeta";
            this.lblInfUltColeta.Size = new System.Drawing.Size(0, 13);
            this.lblInfUltColeta.TabIndex = 39;
            // 
            // lblInfIp
            // 
            this.lblInfIp.AutoSize = true;
            this.lblInfIp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInfIp.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfIp.Location = new System.Drawing.Point(81, 115);
            this.lblInfIp.Name = "lblInfIp";
            this.lblInfIp.Size = new System.Drawing.Size(0, 13);
            this.lblInfIp.TabIndex = 38;
            // 
            // lblInfTerminal
            // 
            this.lblInfTerminal.AutoSize = true;
            this.lblInfTerminal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInfTerminal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfTerminal.Location = new System.Drawing.Point(81, 69);
            this.lblInfTerminal.Name = "lblInfTerminal";
            this.lblInfTerminal.Size = new System.Drawing.Size(0, 13);
            this.lblInfTerminal.TabIndex = 37;
            // 
            // lblInfLocal
            // 
            this.lblInfLocal.AutoSize = true;
            this.lblInfLocal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblInfLocal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblInfLocal.Location = new System.Drawing.Point(81, 35);
            this.lblInfLocal.Name = "lblInfLocal";
            this.lblInfLocal.Size = new System.Drawing.Size(0, 13);
            this.lblInfLocal.TabIndex = 36;
            // 
            // tabControleAcesso
            // 
            this.tabControleAcesso.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.tabControleAcesso.Controls.Add(this.lblEmpregadosdoRep);
            this.tabControleAcesso.Controls.Add(this.cboRep);
            this.tabControleAcesso.Controls.Add(this.tabListaAcesso);
            this.tabControleAcesso.Controls.Add(this.linhaControleAcesso);
            this.tabControleAcesso.Controls.Add(this.lblAtualizandoUsuarios);
            this.tabControleAcesso.Controls.Add(this.lblAviso);
            this.tabControleAcesso.Controls.Add(this.lblEnviarConfiguracoesBis);
            this.tabControleAcesso.Controls.Add(this.picAviso);
            this.tabControleAcesso.Controls.Add(this.lblTituloControleAcesso);
            this.tabControleAcesso.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabControleAcesso.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.tabControleAcesso.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.tabControleAcesso.Location = new System.Drawing.Point(4, 25);
            this.tabControleAcesso.Name = "tabControleAcesso";
            this.tabControleAcesso.Padding = new System.Windows.Forms.Padding(3);
            this.tabControleAcesso.Size = new System.Drawing.Size(959, 588);
            this.tabControleAcesso.TabIndex = 11;
            this.tabControleAcesso.Text = "Empregados";
            // 
            // lblEmpregadosdoRep
            // 
            this.lblEmpregadosdoRep.AutoSize = true;
            this.lblEmpregadosdoRep.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblEmpregadosdoRep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEmpregadosdoRep.Location = new System.Drawing.Point(350, 5);
            this.lblEmpregadosdoRep.Name = "lblEmpregadosdoRep";
            this.lblEmpregadosdoRep.Size = new System.Drawing.Size(46, 18);
            this.lblEmpregadosdoRep.TabIndex = 621;
            this.lblEmpregadosdoRep.Text = "Rep:";
            // 
            // cboRep
            // 
            this.cboRep.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cboRep.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboRep.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboRep.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.cboRep.Location = new System.Drawing.Point(402, 4);
            this.cboRep.Name = "cboRep";
            this.cboRep.Size = new System.Drawing.Size(437, 24);
            this.cboRep.TabIndex = 620;
            this.cboRep.Text = " ";
            this.cboRep.SelectedIndexChanged += new System.EventHandler(this.cboRep_SelectedIndexChanged);
            // 
            // tabListaAcesso
            // 
            this.tabListaAcesso.Controls.Add(this.tblListagem);
            this.tabListaAcesso.Cursor = System.Windows.Forms.Cursors.Default;
            this.tabListaAcesso.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.tabListaAcesso.Location = new System.Drawing.Point(5, 32);
            this.tabListaAcesso.myBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.tabListaAcesso.Name = "tabListaAcesso";
            this.tabListaAcesso.SelectedIndex = 0;
            this.tabListaAcesso.Size = new System.Drawing.Size(948, 548);
            this.tabListaAcesso.TabIndex = 608;
            // 
            // tblListagem
            // 
            this.tblListagem.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.tblListagem.Controls.Add(this.grbListaAcesso);
            this.tblListagem.Location = new System.Drawing.Point(4, 25);
            this.tblListagem.Name = "tblListagem";
            this.tblListagem.Padding = new System.Windows.Forms.Padding(3);
            this.tblListagem.Size = new System.Drawing.Size(940, 519);
            this.tblListagem.TabIndex = 0;
            // 
            // grbListaAcesso
            // 
            this.grbListaAcesso.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.grbListaAcesso.Controls.Add(this.lblTotUsuarios);
            this.grbListaAcesso.Controls.Add(this.btnPesquisarEmpregado);
            this.grbListaAcesso.Controls.Add(this.dgvListaAcesso);
            this.grbListaAcesso.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbListaAcesso.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbListaAcesso.Location = new System.Drawing.Point(-1, 6);
            this.grbListaAcesso.Name = "grbListaAcesso";
            this.grbListaAcesso.Size = new System.Drawing.Size(935, 510);
            this.grbListaAcesso.TabIndex = 3;
            this.grbListaAcesso.TabStop = false;
            this.grbListaAcesso.Text = "Lista de Empregados";
            // 
            // lblTotUsuarios
            // 
            this.lblTotUsuarios.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTotUsuarios.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblTotUsuarios.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTotUsuarios.Location = new System.Drawing.Point(9, 417);
            this.lblTotUsuarios.Name = "lblTotUsuarios";
            this.lblTotUsuarios.Size = new System.Drawing.Size(389, 19);
            this.lblTotUsuarios.TabIndex = 608;
            // 
            // btnPesquisarEmpregado
            // 
            this.btnPesquisarEmpregado.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPesquisarEmpregado.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPesquisarEmpregado.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnPesquisarEmpregado.FlatAppearance.BorderSize = 0;
            this.btnPesquisarEmpregado.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnPesquisarEmpregado.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnPesquisarEmpregado.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPesquisarEmpregado.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnPesquisarEmpregado.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.botao_sem_texto;
            this.btnPesquisarEmpregado.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnPesquisarEmpregado.Location = new System.Drawing.Point(823, 413);
            this.btnPesquisarEmpregado.Name = "btnPesquisarEmpregado";
            this.btnPesquisarEmpregado.Size = new System.Drawing.Size(106, 23);
            this.btnPesquisarEmpregado.TabIndex = 4;
            this.btnPesquisarEmpregado.Text = "&Pesquisar";
            this.btnPesquisarEmpregado.UseVisualStyleBackColor = true;
            this.btnPesquisarEmpregado.Click += new System.EventHandler(this.btnPesquisarEmpregado_Click);
            // 
            // dgvListaAcesso
            // 
            this.dgvListaAcesso.AllowUserToAddRows = false;
            this.dgvListaAcesso.AllowUserToDeleteRows = false;
            this.dgvListaAcesso.AllowUserToResizeColumns = false;
            this.dgvListaAcesso.AllowUserToResizeRows = false;
            this.dgvListaAcesso.BackgroundColor = System.Drawing.Color.White;
            this.dgvListaAcesso.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvListaAcesso.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle13;
            this.dgvListaAcesso.ColumnHeadersHeight = 40;
            this.dgvListaAcesso.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvListaAcesso.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIdListaAcesso,
            this.colNomeListaAcesso,
            this.colCartaoListaAcesso,
            this.colCartaoBarrasListaAcesso,
            this.colCartaoProxListaAcesso,
            this.colNomeExibicaoListaAcesso,
            this.colPisListaAcesso,
            this.CPF});
            this.dgvListaAcesso.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle14.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle14.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvListaAcesso.DefaultCellStyle = dataGridViewCellStyle14;
            this.dgvListaAcesso.EnableHeadersVisualStyles = false;
            this.dgvListaAcesso.GridColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.dgvListaAcesso.Location = new System.Drawing.Point(12, 37);
            this.dgvListaAcesso.MultiSelect = false;
            this.dgvListaAcesso.Name = "dgvListaAcesso";
            this.dgvListaAcesso.ReadOnly = true;
            this.dgvListaAcesso.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle15.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle15.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle15.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvListaAcesso.RowHeadersDefaultCellStyle = dataGridViewCellStyle15;
            this.dgvListaAcesso.RowHeadersWidth = 25;
            this.dgvListaAcesso.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.SystemColors.Control;
            this.dgvListaAcesso.RowsDefaultCellStyle = dataGridViewCellStyle16;
            this.dgvListaAcesso.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvListaAcesso.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvListaAcesso.Size = new System.Drawing.Size(917, 361);
            this.dgvListaAcesso.TabIndex = 3;
            this.dgvListaAcesso.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvListaAcesso_CellMouseMove);
            this.dgvListaAcesso.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvListaAcesso_CellFormatting);
            this.dgvListaAcesso.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvListaAcesso_CellClick);
            this.dgvListaAcesso.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvListaAcesso_CellContentClick);
            // 
            // colIdListaAcesso
            // 
            this.colIdListaAcesso.DataPropertyName = "empregadoId";
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colIdListaAcesso.DefaultCellStyle = dataGridViewCellStyle17;
            this.colIdListaAcesso.HeaderText = "Id";
            this.colIdListaAcesso.Name = "colIdListaAcesso";
            this.colIdListaAcesso.ReadOnly = true;
            this.colIdListaAcesso.Visible = false;
            // 
            // colNomeListaAcesso
            // 
            this.colNomeListaAcesso.DataPropertyName = "nome";
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.BottomLeft;
            this.colNomeListaAcesso.DefaultCellStyle = dataGridViewCellStyle18;
            this.colNomeListaAcesso.HeaderText = "Nome";
            this.colNomeListaAcesso.Name = "colNomeListaAcesso";
            this.colNomeListaAcesso.ReadOnly = true;
            this.colNomeListaAcesso.Width = 180;
            // 
            // colCartaoListaAcesso
            // 
            this.colCartaoListaAcesso.DataPropertyName = "cartao";
            dataGridViewCellStyle19.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCartaoListaAcesso.DefaultCellStyle = dataGridViewCellStyle19;
            this.colCartaoListaAcesso.HeaderText = "Cartão Smart";
            this.colCartaoListaAcesso.Name = "colCartaoListaAcesso";
            this.colCartaoListaAcesso.ReadOnly = true;
            this.colCartaoListaAcesso.Width = 80;
            // 
            // colCartaoBarrasListaAcesso
            // 
            this.colCartaoBarrasListaAcesso.DataPropertyName = "cartaoBarras";
            dataGridViewCellStyle20.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCartaoBarrasListaAcesso.DefaultCellStyle = dataGridViewCellStyle20;
            this.colCartaoBarrasListaAcesso.HeaderText = "Cartão Barras";
            this.colCartaoBarrasListaAcesso.Name = "colCartaoBarrasListaAcesso";
            this.colCartaoBarrasListaAcesso.ReadOnly = true;
            this.colCartaoBarrasListaAcesso.Width = 80;
            // 
            // colCartaoProxListaAcesso
            // 
            this.colCartaoProxListaAcesso.DataPropertyName = "cartaoProx";
            dataGridViewCellStyle21.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colCartaoProxListaAcesso.DefaultCellStyle = dataGridViewCellStyle21;
            this.colCartaoProxListaAcesso.HeaderText = "Cartão Prox";
            this.colCartaoProxListaAcesso.Name = "colCartaoProxListaAcesso";
            this.colCartaoProxListaAcesso.ReadOnly = true;
            this.colCartaoProxListaAcesso.Width = 80;
            // 
            // colNomeExibicaoListaAcesso
            // 
            this.colNomeExibicaoListaAcesso.DataPropertyName = "nomeExibicao";
            dataGridViewCellStyle22.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colNomeExibicaoListaAcesso.DefaultCellStyle = dataGridViewCellStyle22;
            this.colNomeExibicaoListaAcesso.HeaderText = "Nome de Exibição";
            this.colNomeExibicaoListaAcesso.Name = "colNomeExibicaoListaAcesso";
            this.colNomeExibicaoListaAcesso.ReadOnly = true;
            this.colNomeExibicaoListaAcesso.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colNomeExibicaoListaAcesso.Visible = false;
            this.colNomeExibicaoListaAcesso.Width = 50;
            // 
            // colPisListaAcesso
            // 
            this.colPisListaAcesso.DataPropertyName = "Pis";
            this.colPisListaAcesso.HeaderText = "PIS";
            this.colPisListaAcesso.Name = "colPisListaAcesso";
            this.colPisListaAcesso.ReadOnly = true;
            this.colPisListaAcesso.Width = 115;
            // 
            // CPF
            // 
            this.CPF.DataPropertyName = "CPF";
            this.CPF.HeaderText = "CPF";
            this.CPF.Name = "CPF";
            this.CPF.ReadOnly = true;
            // 
            // linhaControleAcesso
            // 
            this.linhaControleAcesso.BackColor = System.Drawing.Color.FromArgb(69, 97, 119);
            this.linhaControleAcesso.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linhaControleAcesso.Location = new System.Drawing.Point(5, 24);
            this.linhaControleAcesso.Multiline = true;
            this.linhaControleAcesso.Name = "linhaControleAcesso";
            this.linhaControleAcesso.Size = new System.Drawing.Size(232, 1);
            this.linhaControleAcesso.TabIndex = 596;
            // 
            // lblAtualizandoUsuarios
            // 
            this.lblAtualizandoUsuarios.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblAtualizandoUsuarios.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblAtualizandoUsuarios.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAtualizandoUsuarios.Location = new System.Drawing.Point(17, 530);
            this.lblAtualizandoUsuarios.Name = "lblAtualizandoUsuarios";
            this.lblAtualizandoUsuarios.Size = new System.Drawing.Size(389, 19);
            this.lblAtualizandoUsuarios.TabIndex = 607;
            this.lblAtualizandoUsuarios.Text = "lblAtualizandoUsuarios";
            this.lblAtualizandoUsuarios.Visible = false;
            // 
            // lblAviso
            // 
            this.lblAviso.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblAviso.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblAviso.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAviso.Location = new System.Drawing.Point(547, 540);
            this.lblAviso.Name = "lblAviso";
            this.lblAviso.Size = new System.Drawing.Size(240, 19);
            this.lblAviso.TabIndex = 606;
            this.lblAviso.Text = "Foi efetuada uma alteração";
            this.lblAviso.Visible = false;
            // 
            // lblEnviarConfiguracoesBis
            // 
            this.lblEnviarConfiguracoesBis.AutoSize = true;
            this.lblEnviarConfiguracoesBis.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblEnviarConfiguracoesBis.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEnviarConfiguracoesBis.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEnviarConfiguracoesBis.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblEnviarConfiguracoesBis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnviarConfiguracoesBis.Location = new System.Drawing.Point(548, 560);
            this.lblEnviarConfiguracoesBis.Name = "lblEnviarConfiguracoesBis";
            this.lblEnviarConfiguracoesBis.Size = new System.Drawing.Size(230, 16);
            this.lblEnviarConfiguracoesBis.TabIndex = 605;
            this.lblEnviarConfiguracoesBis.Text = "Clique aqui para sincronizar o Rep";
            this.lblEnviarConfiguracoesBis.Visible = false;
            // 
            // picAviso
            // 
            this.picAviso.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.picAviso.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAviso.ErrorImage = null;
            this.picAviso.Image = ((System.Drawing.Image)(resources.GetObject("picAviso.Image")));
            this.picAviso.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picAviso.InitialImage = null;
            this.picAviso.Location = new System.Drawing.Point(492, 530);
            this.picAviso.Name = "picAviso";
            this.picAviso.Size = new System.Drawing.Size(42, 45);
            this.picAviso.TabIndex = 604;
            this.picAviso.TabStop = false;
            this.picAviso.Visible = false;
            // 
            // lblTituloControleAcesso
            // 
            this.lblTituloControleAcesso.AutoSize = true;
            this.lblTituloControleAcesso.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTituloControleAcesso.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTituloControleAcesso.ForeColor = System.Drawing.Color.FromArgb(218, 218, 218);
            this.lblTituloControleAcesso.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTituloControleAcesso.Location = new System.Drawing.Point(5, 5);
            this.lblTituloControleAcesso.Name = "lblTituloControleAcesso";
            this.lblTituloControleAcesso.Size = new System.Drawing.Size(110, 18);
            this.lblTituloControleAcesso.TabIndex = 595;
            this.lblTituloControleAcesso.Text = "Empregados";
            // 
            // tabRep
            // 
            this.tabRep.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.tabRep.Controls.Add(this.lblEnviarConfiguracoesBis1);
            this.tabRep.Controls.Add(this.lblAviso1);
            this.tabRep.Controls.Add(this.picAviso1);
            this.tabRep.Controls.Add(this.grbRep);
            this.tabRep.Controls.Add(this.linhaRep);
            this.tabRep.Controls.Add(this.lblTituloRep);
            this.tabRep.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.tabRep.Location = new System.Drawing.Point(4, 25);
            this.tabRep.Name = "tabRep";
            this.tabRep.Size = new System.Drawing.Size(959, 588);
            this.tabRep.TabIndex = 13;
            this.tabRep.Text = "Rep";
            // 
            // lblEnviarConfiguracoesBis1
            // 
            this.lblEnviarConfiguracoesBis1.AutoSize = true;
            this.lblEnviarConfiguracoesBis1.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblEnviarConfiguracoesBis1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEnviarConfiguracoesBis1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEnviarConfiguracoesBis1.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblEnviarConfiguracoesBis1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnviarConfiguracoesBis1.Location = new System.Drawing.Point(548, 545);
            this.lblEnviarConfiguracoesBis1.Name = "lblEnviarConfiguracoesBis1";
            this.lblEnviarConfiguracoesBis1.Size = new System.Drawing.Size(230, 16);
            this.lblEnviarConfiguracoesBis1.TabIndex = 608;
            this.lblEnviarConfiguracoesBis1.Text = "Clique aqui para sincronizar o Rep";
            this.lblEnviarConfiguracoesBis1.Visible = false;
            // 
            // lblAviso1
            // 
            this.lblAviso1.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblAviso1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblAviso1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAviso1.Location = new System.Drawing.Point(547, 526);
            this.lblAviso1.Name = "lblAviso1";
            this.lblAviso1.Size = new System.Drawing.Size(240, 19);
            this.lblAviso1.TabIndex = 607;
            this.lblAviso1.Text = "Foi efetuada uma alteração";
            this.lblAviso1.Visible = false;
            // 
            // picAviso1
            // 
            this.picAviso1.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.picAviso1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAviso1.ErrorImage = null;
            this.picAviso1.Image = ((System.Drawing.Image)(resources.GetObject("picAviso1.Image")));
            this.picAviso1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picAviso1.InitialImage = null;
            this.picAviso1.Location = new System.Drawing.Point(492, 515);
            this.picAviso1.Name = "picAviso1";
            this.picAviso1.Size = new System.Drawing.Size(42, 45);
            this.picAviso1.TabIndex = 605;
            this.picAviso1.TabStop = false;
            this.picAviso1.Visible = false;
            // 
            // grbRep
            // 
            this.grbRep.Controls.Add(this.dgvRep);
            this.grbRep.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbRep.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbRep.Location = new System.Drawing.Point(8, 59);
            this.grbRep.Name = "grbRep";
            this.grbRep.Size = new System.Drawing.Size(948, 446);
            this.grbRep.TabIndex = 599;
            this.grbRep.TabStop = false;
            this.grbRep.Text = "Rep";
            // 
            // dgvRep
            // 
            this.dgvRep.AllowUserToAddRows = false;
            this.dgvRep.AllowUserToDeleteRows = false;
            this.dgvRep.AllowUserToResizeColumns = false;
            this.dgvRep.AllowUserToResizeRows = false;
            this.dgvRep.BackgroundColor = System.Drawing.Color.White;
            this.dgvRep.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle23.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle23.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle23.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle23.ForeColor = System.Drawing.Color.FromArgb(22, 22, 22);
            dataGridViewCellStyle23.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle23.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle23.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRep.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle23;
            this.dgvRep.ColumnHeadersHeight = 65;
            this.dgvRep.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvRep.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIdRep,
            this.colDescricao,
            this.colEnderecoIp,
            this.colModelo,
            this.serial,
            this.colRepConfigLeitorCPF,
            this.colTipoConexao,
            this.Alterar,
            this.colHost});
            this.dgvRep.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle24.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle24.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle24.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle24.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            dataGridViewCellStyle24.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle24.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle24.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRep.DefaultCellStyle = dataGridViewCellStyle24;
            this.dgvRep.EnableHeadersVisualStyles = false;
            this.dgvRep.GridColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.dgvRep.Location = new System.Drawing.Point(6, 25);
            this.dgvRep.MultiSelect = false;
            this.dgvRep.Name = "dgvRep";
            this.dgvRep.ReadOnly = true;
            this.dgvRep.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle25.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle25.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle25.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle25.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle25.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle25.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle25.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvRep.RowHeadersDefaultCellStyle = dataGridViewCellStyle25;
            this.dgvRep.RowHeadersWidth = 25;
            this.dgvRep.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle26.SelectionBackColor = System.Drawing.SystemColors.Control;
            this.dgvRep.RowsDefaultCellStyle = dataGridViewCellStyle26;
            this.dgvRep.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvRep.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvRep.Size = new System.Drawing.Size(936, 372);
            this.dgvRep.TabIndex = 5;
            this.dgvRep.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvRep_CellFormatting);
            this.dgvRep.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvRep_RowsAdded);
            this.dgvRep.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRep_CellClick);
            this.dgvRep.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvRep_CellContentClick);
            // 
            // colIdRep
            // 
            this.colIdRep.DataPropertyName = "RepId";
            dataGridViewCellStyle27.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colIdRep.DefaultCellStyle = dataGridViewCellStyle27;
            this.colIdRep.HeaderText = " Id";
            this.colIdRep.Name = "colIdRep";
            this.colIdRep.ReadOnly = true;
            this.colIdRep.Visible = false;
            // 
            // colDescricao
            // 
            this.colDescricao.DataPropertyName = "Desc";
            dataGridViewCellStyle28.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colDescricao.DefaultCellStyle = dataGridViewCellStyle28;
            this.colDescricao.HeaderText = " Descrição";
            this.colDescricao.Name = "colDescricao";
            this.colDescricao.ReadOnly = true;
            this.colDescricao.Width = 200;
            // 
            // colEnderecoIp
            // 
            this.colEnderecoIp.DataPropertyName = "Ip";
            dataGridViewCellStyle29.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colEnderecoIp.DefaultCellStyle = dataGridViewCellStyle29;
            this.colEnderecoIp.HeaderText = " End. IP";
            this.colEnderecoIp.Name = "colEnderecoIp";
            this.colEnderecoIp.ReadOnly = true;
            this.colEnderecoIp.Width = 110;
            // 
            // colModelo
            // 
            this.colModelo.DataPropertyName = "Modelo";
            dataGridViewCellStyle30.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colModelo.DefaultCellStyle = dataGridViewCellStyle30;
            this.colModelo.HeaderText = " Modelo";
            this.colModelo.Name = "colModelo";
            this.colModelo.ReadOnly = true;
            this.colModelo.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colModelo.Width = 150;
            // 
            // serial
            // 
            this.serial.DataPropertyName = "Serial";
            dataGridViewCellStyle31.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.serial.DefaultCellStyle = dataGridViewCellStyle31;
            this.serial.HeaderText = " Número de série";
            this.serial.Name = "serial";
            this.serial.ReadOnly = true;
            this.serial.Width = 145;
            // 
            // colRepConfigLeitorCPF
            // 
            this.colRepConfigLeitorCPF.DataPropertyName = "ConfiguracaoLeitorCPF";
            this.colRepConfigLeitorCPF.HeaderText = " Leitor configurado por:";
            this.colRepConfigLeitorCPF.Name = "colRepConfigLeitorCPF";
            this.colRepConfigLeitorCPF.ReadOnly = true;
            this.colRepConfigLeitorCPF.Width = 110;
            // 
            // colTipoConexao
            // 
            this.colTipoConexao.DataPropertyName = "TipoConexao";
            this.colTipoConexao.HeaderText = "TipoConexao";
            this.colTipoConexao.Name = "colTipoConexao";
            this.colTipoConexao.ReadOnly = true;
            this.colTipoConexao.Visible = false;
            this.colTipoConexao.Width = 90;
            // 
            // Alterar
            // 
            this.Alterar.HeaderText = "Alterar";
            this.Alterar.Name = "Alterar";
            this.Alterar.ReadOnly = true;
            this.Alterar.Width = 65;
            // 
            // colHost
            // 
            this.colHost.DataPropertyName = "Host";
            this.colHost.HeaderText = "Host";
            this.colHost.Name = "colHost";
            this.colHost.ReadOnly = true;
            this.colHost.Visible = false;
            this.colHost.Width = 90;
            // 
            // linhaRep
            // 
            this.linhaRep.BackColor = System.Drawing.Color.FromArgb(69, 97, 119);
            this.linhaRep.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linhaRep.Location = new System.Drawing.Point(5, 24);
            this.linhaRep.Multiline = true;
            this.linhaRep.Name = "linhaRep";
            this.linhaRep.Size = new System.Drawing.Size(232, 1);
            this.linhaRep.TabIndex = 597;
            // 
            // lblTituloRep
            // 
            this.lblTituloRep.AutoSize = true;
            this.lblTituloRep.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTituloRep.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTituloRep.ForeColor = System.Drawing.Color.FromArgb(218, 218, 218);
            this.lblTituloRep.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTituloRep.Location = new System.Drawing.Point(5, 5);
            this.lblTituloRep.Name = "lblTituloRep";
            this.lblTituloRep.Size = new System.Drawing.Size(40, 18);
            this.lblTituloRep.TabIndex = 596;
            this.lblTituloRep.Text = "Rep";
            // 
            // tabBiometria
            // 
            this.tabBiometria.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.tabBiometria.Controls.Add(this.grbBackupDigitais);
            this.tabBiometria.Controls.Add(this.lblAviso4);
            this.tabBiometria.Controls.Add(this.lblEnviarConfiguracoesBis4);
            this.tabBiometria.Controls.Add(this.picAviso4);
            this.tabBiometria.Controls.Add(this.linhaBio);
            this.tabBiometria.Controls.Add(this.lblTituloBio);
            this.tabBiometria.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold);
            this.tabBiometria.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.tabBiometria.Location = new System.Drawing.Point(4, 25);
            this.tabBiometria.Name = "tabBiometria";
            this.tabBiometria.Padding = new System.Windows.Forms.Padding(3);
            this.tabBiometria.Size = new System.Drawing.Size(959, 588);
            this.tabBiometria.TabIndex = 12;
            this.tabBiometria.Text = "Biometria";
            // 
            // grbBackupDigitais
            // 
            this.grbBackupDigitais.Controls.Add(this.btnBackupDigitais);
            this.grbBackupDigitais.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbBackupDigitais.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbBackupDigitais.Location = new System.Drawing.Point(274, 242);
            this.grbBackupDigitais.Name = "grbBackupDigitais";
            this.grbBackupDigitais.Size = new System.Drawing.Size(301, 105);
            this.grbBackupDigitais.TabIndex = 619;
            this.grbBackupDigitais.TabStop = false;
            this.grbBackupDigitais.Text = "Transferência de Digitais";
            // 
            // btnBackupDigitais
            // 
            this.btnBackupDigitais.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBackupDigitais.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnBackupDigitais.FlatAppearance.BorderSize = 0;
            this.btnBackupDigitais.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnBackupDigitais.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnBackupDigitais.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBackupDigitais.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnBackupDigitais.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.botao_sem_texto;
            this.btnBackupDigitais.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnBackupDigitais.Location = new System.Drawing.Point(183, 73);
            this.btnBackupDigitais.Name = "btnBackupDigitais";
            this.btnBackupDigitais.Size = new System.Drawing.Size(106, 23);
            this.btnBackupDigitais.TabIndex = 4;
            this.btnBackupDigitais.Text = "A&lterar";
            this.btnBackupDigitais.UseVisualStyleBackColor = true;
            this.btnBackupDigitais.Click += new System.EventHandler(this.btnBackupDigitais_Click);
            // 
            // lblAviso4
            // 
            this.lblAviso4.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblAviso4.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblAviso4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblAviso4.Location = new System.Drawing.Point(547, 526);
            this.lblAviso4.Name = "lblAviso4";
            this.lblAviso4.Size = new System.Drawing.Size(240, 19);
            this.lblAviso4.TabIndex = 618;
            this.lblAviso4.Text = "Foi efetuada uma alteração";
            this.lblAviso4.Visible = false;
            // 
            // lblEnviarConfiguracoesBis4
            // 
            this.lblEnviarConfiguracoesBis4.AutoSize = true;
            this.lblEnviarConfiguracoesBis4.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblEnviarConfiguracoesBis4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblEnviarConfiguracoesBis4.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEnviarConfiguracoesBis4.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblEnviarConfiguracoesBis4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnviarConfiguracoesBis4.Location = new System.Drawing.Point(548, 545);
            this.lblEnviarConfiguracoesBis4.Name = "lblEnviarConfiguracoesBis4";
            this.lblEnviarConfiguracoesBis4.Size = new System.Drawing.Size(230, 16);
            this.lblEnviarConfiguracoesBis4.TabIndex = 617;
            this.lblEnviarConfiguracoesBis4.Text = "Clique aqui para sincronizar o Rep";
            this.lblEnviarConfiguracoesBis4.Visible = false;
            // 
            // picAviso4
            // 
            this.picAviso4.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.picAviso4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picAviso4.ErrorImage = null;
            this.picAviso4.Image = ((System.Drawing.Image)(resources.GetObject("picAviso4.Image")));
            this.picAviso4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.picAviso4.InitialImage = null;
            this.picAviso4.Location = new System.Drawing.Point(492, 515);
            this.picAviso4.Name = "picAviso4";
            this.picAviso4.Size = new System.Drawing.Size(42, 45);
            this.picAviso4.TabIndex = 616;
            this.picAviso4.TabStop = false;
            this.picAviso4.Visible = false;
            // 
            // linhaBio
            // 
            this.linhaBio.BackColor = System.Drawing.Color.FromArgb(69, 97, 119);
            this.linhaBio.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.linhaBio.Location = new System.Drawing.Point(5, 24);
            this.linhaBio.Multiline = true;
            this.linhaBio.Name = "linhaBio";
            this.linhaBio.Size = new System.Drawing.Size(232, 1);
            this.linhaBio.TabIndex = 604;
            // 
            // lblTituloBio
            // 
            this.lblTituloBio.AutoSize = true;
            this.lblTituloBio.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.lblTituloBio.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.lblTituloBio.ForeColor = System.Drawing.Color.FromArgb(218, 218, 218);
            this.lblTituloBio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTituloBio.Location = new System.Drawing.Point(5, 5);
            this.lblTituloBio.Name = "lblTituloBio";
            this.lblTituloBio.Size = new System.Drawing.Size(87, 18);
            this.lblTituloBio.TabIndex = 603;
            this.lblTituloBio.Text = "Biometria";
            // 
            // lblMainEmpregador
            // 
            this.lblMainEmpregador.AutoSize = true;
            this.lblMainEmpregador.Location = new System.Drawing.Point(13, 35);
            this.lblMainEmpregador.Name = "lblMainEmpregador";
            this.lblMainEmpregador.Size = new System.Drawing.Size(67, 13);
            this.lblMainEmpregador.TabIndex = 5;
            this.lblMainEmpregador.Text = "Empregador:";
            // 
            // cboMainEmpregador
            // 
            this.cboMainEmpregador.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMainEmpregador.FormattingEnabled = true;
            this.cboMainEmpregador.Location = new System.Drawing.Point(126, 32);
            this.cboMainEmpregador.Name = "cboMainEmpregador";
            this.cboMainEmpregador.Size = new System.Drawing.Size(469, 21);
            this.cboMainEmpregador.TabIndex = 6;
            this.cboMainEmpregador.SelectedIndexChanged += new System.EventHandler(this.cboMainEmpregador_SelectedIndexChanged);
            // 
            // imgGeral
            // 
            this.imgGeral.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgGeral.ImageStream")));
            this.imgGeral.TransparentColor = System.Drawing.Color.Transparent;
            this.imgGeral.Images.SetKeyName(0, "editar.ico");
            this.imgGeral.Images.SetKeyName(1, "excluir.ico");
            // 
            // notificacaoPapel
            // 
            this.notificacaoPapel.BalloonTipText = "Verificar papel das impressoras REP.";
            this.notificacaoPapel.BalloonTipTitle = "Atenção!";
            this.notificacaoPapel.Icon = ((System.Drawing.Icon)(resources.GetObject("notificacaoPapel.Icon")));
            this.notificacaoPapel.Text = "Impressora Rep sem papel!";
            // 
            // notificacaoGerenciadorREP
            // 
            this.notificacaoGerenciadorREP.BalloonTipText = "O Driver ainda está em execução.";
            this.notificacaoGerenciadorREP.BalloonTipTitle = "Driver Rep Brimeno";
            this.notificacaoGerenciadorREP.Icon = ((System.Drawing.Icon)(resources.GetObject("notificacaoGerenciadorREP.Icon")));
            this.notificacaoGerenciadorREP.Text = "Driver Rep Brimeno";
            this.notificacaoGerenciadorREP.Visible = true;
            this.notificacaoGerenciadorREP.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notificacaoGerenciadorREP_MouseDoubleClick);
            // 
            // imgStatusPapel
            // 
            this.imgStatusPapel.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgStatusPapel.ImageStream")));
            this.imgStatusPapel.TransparentColor = System.Drawing.Color.Transparent;
            this.imgStatusPapel.Images.SetKeyName(0, "pronta1.jpg");
            this.imgStatusPapel.Images.SetKeyName(1, "pronta2.jpg");
            this.imgStatusPapel.Images.SetKeyName(2, "pronta3.jpg");
            this.imgStatusPapel.Images.SetKeyName(3, "poucopapel.jpg");
            this.imgStatusPapel.Images.SetKeyName(4, "sempapel.jpg");
            this.imgStatusPapel.Images.SetKeyName(5, "papelenroscado.jpg");
            this.imgStatusPapel.Images.SetKeyName(6, "aberta.jpg");
            this.imgStatusPapel.Images.SetKeyName(7, "impressora nao instalada.jpg");
            this.imgStatusPapel.Images.SetKeyName(8, "foradelinha.jpg");
            this.imgStatusPapel.Images.SetKeyName(9, "ocupado.jpg");
            this.imgStatusPapel.Images.SetKeyName(10, "semcomunicação.jpg");
            this.imgStatusPapel.Images.SetKeyName(11, "fundo.jpg");
            // 
            // notificacaoSenior
            // 
            this.notificacaoSenior.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notificacaoSenior.BalloonTipTitle = "Notificação Senior";
            this.notificacaoSenior.Icon = ((System.Drawing.Icon)(resources.GetObject("notificacaoSenior.Icon")));
            this.notificacaoSenior.Text = "Notificação Senior";
            // 
            // frmMainMulti
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(994, 725);
            this.Controls.Add(this.cboMainEmpregador);
            this.Controls.Add(this.lblMainEmpregador);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.mnuPrincipal);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmMainMulti";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Driver Rep Brimeno";
            this.Load += new System.EventHandler(this.frmMainMulti_Load);
            this.Shown += new System.EventHandler(this.frmMainMulti_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMainMulti_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMainMulti_FormClosing);
            this.Resize += new System.EventHandler(this.frmMainMulti_Resize);
            this.mnuPrincipal.ResumeLayout(false);
            this.mnuPrincipal.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.tabConfiguracao.ResumeLayout(false);
            this.tabGeral.ResumeLayout(false);
            this.grbInformacoes.ResumeLayout(false);
            this.grbInformacoes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.grpIdentificacao.ResumeLayout(false);
            this.grpIdentificacao.PerformLayout();
            this.grbEmpregador.ResumeLayout(false);
            this.grbEmpregador.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picEnviarConfiguracoes)).EndInit();
            this.tabControleAcesso.ResumeLayout(false);
            this.tabControleAcesso.PerformLayout();
            this.tabListaAcesso.ResumeLayout(false);
            this.tblListagem.ResumeLayout(false);
            this.grbListaAcesso.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvListaAcesso)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picAviso)).EndInit();
            this.tabRep.ResumeLayout(false);
            this.tabRep.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picAviso1)).EndInit();
            this.grbRep.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRep)).EndInit();
            this.tabBiometria.ResumeLayout(false);
            this.tabBiometria.PerformLayout();
            this.grbBackupDigitais.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picAviso4)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
