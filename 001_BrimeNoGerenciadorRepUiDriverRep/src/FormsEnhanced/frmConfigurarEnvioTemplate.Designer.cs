namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    partial class frmConfigurarEnvioTemplate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigurarEnvioTemplate));
            this.btnGravar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.grbColeta = new System.Windows.Forms.GroupBox();
            this.lblTipoEnvio = new System.Windows.Forms.Label();
            this.cboTipodeEnvio = new System.Windows.Forms.ComboBox();
            this.painelAutomatico = new System.Windows.Forms.Panel();
            this.lblEnvioacada = new System.Windows.Forms.Label();
            this.cboIntervaloEnvioAuto = new System.Windows.Forms.ComboBox();
            this.lblFaixa4_2 = new System.Windows.Forms.Label();
            this.lblFaixa3_2 = new System.Windows.Forms.Label();
            this.lblFaixa2_2 = new System.Windows.Forms.Label();
            this.lblFaixa1_2 = new System.Windows.Forms.Label();
            this.txtFaixa4_2 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa2_2 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa1_2 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa3_2 = new System.Windows.Forms.MaskedTextBox();
            this.lblFaixa4 = new System.Windows.Forms.Label();
            this.lblFaixa3 = new System.Windows.Forms.Label();
            this.lblFaixa2 = new System.Windows.Forms.Label();
            this.lblFaixa1 = new System.Windows.Forms.Label();
            this.lblPeriodo = new System.Windows.Forms.Label();
            this.txtFaixa4 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa2 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa1 = new System.Windows.Forms.MaskedTextBox();
            this.txtFaixa3 = new System.Windows.Forms.MaskedTextBox();
            this.painelProgramado = new System.Windows.Forms.Panel();
            this.lblHorarios = new System.Windows.Forms.Label();
            this.lblHorario2 = new System.Windows.Forms.Label();
            this.txtHora4 = new System.Windows.Forms.MaskedTextBox();
            this.lblHorario3 = new System.Windows.Forms.Label();
            this.lblHorario1 = new System.Windows.Forms.Label();
            this.txtHora2 = new System.Windows.Forms.MaskedTextBox();
            this.txtHora1 = new System.Windows.Forms.MaskedTextBox();
            this.lblHorario4 = new System.Windows.Forms.Label();
            this.txtHora3 = new System.Windows.Forms.MaskedTextBox();
            this.grbColeta.SuspendLayout();
            this.painelAutomatico.SuspendLayout();
            this.painelProgramado.SuspendLayout();
            this.SuspendLayout();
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
            this.btnGravar.Location = new System.Drawing.Point(74, 333);
            this.btnGravar.Margin = new System.Windows.Forms.Padding(4);
            this.btnGravar.Name = "btnGravar";
            this.btnGravar.Size = new System.Drawing.Size(122, 32);
            this.btnGravar.TabIndex = 4;
            this.btnGravar.Text = "&Gravar";
            this.btnGravar.UseVisualStyleBackColor = false;
            this.btnGravar.Click += new System.EventHandler(this.btnGravar_Click);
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
            this.btnCancelar.Location = new System.Drawing.Point(192, 333);
            this.btnCancelar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(122, 32);
            this.btnCancelar.TabIndex = 5;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = false;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // grbColeta
            // 
            this.grbColeta.Controls.Add(this.lblTipoEnvio);
            this.grbColeta.Controls.Add(this.cboTipodeEnvio);
            this.grbColeta.Controls.Add(this.painelAutomatico);
            this.grbColeta.Controls.Add(this.painelProgramado);
            this.grbColeta.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbColeta.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbColeta.Location = new System.Drawing.Point(7, 10);
            this.grbColeta.Name = "grbColeta";
            this.grbColeta.Size = new System.Drawing.Size(356, 316);
            this.grbColeta.TabIndex = 3;
            this.grbColeta.TabStop = false;
            // 
            // lblTipoEnvio
            // 
            this.lblTipoEnvio.AutoSize = true;
            this.lblTipoEnvio.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblTipoEnvio.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTipoEnvio.Location = new System.Drawing.Point(6, 26);
            this.lblTipoEnvio.Name = "lblTipoEnvio";
            this.lblTipoEnvio.Size = new System.Drawing.Size(82, 16);
            this.lblTipoEnvio.TabIndex = 13;
            this.lblTipoEnvio.Text = "Tipo envio:";
            // 
            // cboTipodeEnvio
            // 
            this.cboTipodeEnvio.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTipodeEnvio.FormattingEnabled = true;
            this.cboTipodeEnvio.Items.AddRange(new object[] {
            "Nenhum",
            "Automática",
            "Programada"});
            this.cboTipodeEnvio.Location = new System.Drawing.Point(88, 16);
            this.cboTipodeEnvio.Name = "cboTipodeEnvio";
            this.cboTipodeEnvio.Size = new System.Drawing.Size(253, 26);
            this.cboTipodeEnvio.TabIndex = 0;
            this.cboTipodeEnvio.SelectedValueChanged += new System.EventHandler(this.cboTipodeEnvio_SelectedValueChanged);
            // 
            // painelAutomatico
            // 
            this.painelAutomatico.Controls.Add(this.lblEnvioacada);
            this.painelAutomatico.Controls.Add(this.cboIntervaloEnvioAuto);
            this.painelAutomatico.Controls.Add(this.lblFaixa4_2);
            this.painelAutomatico.Controls.Add(this.lblFaixa3_2);
            this.painelAutomatico.Controls.Add(this.lblFaixa2_2);
            this.painelAutomatico.Controls.Add(this.lblFaixa1_2);
            this.painelAutomatico.Controls.Add(this.txtFaixa4_2);
            this.painelAutomatico.Controls.Add(this.txtFaixa2_2);
            this.painelAutomatico.Controls.Add(this.txtFaixa1_2);
            this.painelAutomatico.Controls.Add(this.txtFaixa3_2);
            this.painelAutomatico.Controls.Add(this.lblFaixa4);
            this.painelAutomatico.Controls.Add(this.lblFaixa3);
            this.painelAutomatico.Controls.Add(this.lblFaixa2);
            this.painelAutomatico.Controls.Add(this.lblFaixa1);
            this.painelAutomatico.Controls.Add(this.lblPeriodo);
            this.painelAutomatico.Controls.Add(this.txtFaixa4);
            this.painelAutomatico.Controls.Add(this.txtFaixa2);
            this.painelAutomatico.Controls.Add(this.txtFaixa1);
            this.painelAutomatico.Controls.Add(this.txtFaixa3);
            this.painelAutomatico.Location = new System.Drawing.Point(6, 47);
            this.painelAutomatico.Name = "painelAutomatico";
            this.painelAutomatico.Size = new System.Drawing.Size(344, 246);
            this.painelAutomatico.TabIndex = 16;
            this.painelAutomatico.Visible = false;
            // 
            // lblEnvioacada
            // 
            this.lblEnvioacada.AutoSize = true;
            this.lblEnvioacada.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEnvioacada.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblEnvioacada.Location = new System.Drawing.Point(6, 13);
            this.lblEnvioacada.Name = "lblEnvioacada";
            this.lblEnvioacada.Size = new System.Drawing.Size(60, 16);
            this.lblEnvioacada.TabIndex = 107;
            this.lblEnvioacada.Text = "A cada:";
            // 
            // cboIntervaloEnvioAuto
            // 
            this.cboIntervaloEnvioAuto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboIntervaloEnvioAuto.FormattingEnabled = true;
            this.cboIntervaloEnvioAuto.Items.AddRange(new object[] {
            "10 minutos",
            "30 minutos",
            "1 Hora",
            "6 Horas",
            "1 Dia ",
            "1 Semana",
            "1 Mês"});
            this.cboIntervaloEnvioAuto.Location = new System.Drawing.Point(82, 8);
            this.cboIntervaloEnvioAuto.Name = "cboIntervaloEnvioAuto";
            this.cboIntervaloEnvioAuto.Size = new System.Drawing.Size(253, 26);
            this.cboIntervaloEnvioAuto.TabIndex = 1;
            // 
            // lblFaixa4_2
            // 
            this.lblFaixa4_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa4_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa4_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa4_2.Location = new System.Drawing.Point(185, 201);
            this.lblFaixa4_2.Name = "lblFaixa4_2";
            this.lblFaixa4_2.Size = new System.Drawing.Size(28, 20);
            this.lblFaixa4_2.TabIndex = 105;
            this.lblFaixa4_2.Text = "a";
            this.lblFaixa4_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFaixa3_2
            // 
            this.lblFaixa3_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa3_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa3_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa3_2.Location = new System.Drawing.Point(185, 172);
            this.lblFaixa3_2.Name = "lblFaixa3_2";
            this.lblFaixa3_2.Size = new System.Drawing.Size(28, 20);
            this.lblFaixa3_2.TabIndex = 104;
            this.lblFaixa3_2.Text = "a";
            this.lblFaixa3_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFaixa2_2
            // 
            this.lblFaixa2_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa2_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa2_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa2_2.Location = new System.Drawing.Point(185, 142);
            this.lblFaixa2_2.Name = "lblFaixa2_2";
            this.lblFaixa2_2.Size = new System.Drawing.Size(28, 20);
            this.lblFaixa2_2.TabIndex = 103;
            this.lblFaixa2_2.Text = "a";
            this.lblFaixa2_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFaixa1_2
            // 
            this.lblFaixa1_2.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa1_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa1_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa1_2.Location = new System.Drawing.Point(185, 115);
            this.lblFaixa1_2.Name = "lblFaixa1_2";
            this.lblFaixa1_2.Size = new System.Drawing.Size(28, 20);
            this.lblFaixa1_2.TabIndex = 102;
            this.lblFaixa1_2.Text = "a";
            this.lblFaixa1_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtFaixa4_2
            // 
            this.txtFaixa4_2.BackColor = System.Drawing.Color.White;
            this.txtFaixa4_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa4_2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa4_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa4_2.Location = new System.Drawing.Point(219, 201);
            this.txtFaixa4_2.Mask = "00:00";
            this.txtFaixa4_2.Name = "txtFaixa4_2";
            this.txtFaixa4_2.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa4_2.TabIndex = 9;
            this.txtFaixa4_2.Tag = "4";
            // 
            // txtFaixa2_2
            // 
            this.txtFaixa2_2.BackColor = System.Drawing.Color.White;
            this.txtFaixa2_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa2_2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa2_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa2_2.Location = new System.Drawing.Point(219, 142);
            this.txtFaixa2_2.Mask = "00:00";
            this.txtFaixa2_2.Name = "txtFaixa2_2";
            this.txtFaixa2_2.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa2_2.TabIndex = 5;
            this.txtFaixa2_2.Tag = "2";
            // 
            // txtFaixa1_2
            // 
            this.txtFaixa1_2.BackColor = System.Drawing.Color.White;
            this.txtFaixa1_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa1_2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa1_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa1_2.Location = new System.Drawing.Point(219, 112);
            this.txtFaixa1_2.Mask = "00:00";
            this.txtFaixa1_2.Name = "txtFaixa1_2";
            this.txtFaixa1_2.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa1_2.TabIndex = 3;
            this.txtFaixa1_2.Tag = "1";
            // 
            // txtFaixa3_2
            // 
            this.txtFaixa3_2.BackColor = System.Drawing.Color.White;
            this.txtFaixa3_2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa3_2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa3_2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa3_2.Location = new System.Drawing.Point(219, 172);
            this.txtFaixa3_2.Mask = "00:00";
            this.txtFaixa3_2.Name = "txtFaixa3_2";
            this.txtFaixa3_2.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa3_2.TabIndex = 7;
            this.txtFaixa3_2.Tag = "3";
            // 
            // lblFaixa4
            // 
            this.lblFaixa4.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa4.Location = new System.Drawing.Point(57, 204);
            this.lblFaixa4.Name = "lblFaixa4";
            this.lblFaixa4.Size = new System.Drawing.Size(70, 20);
            this.lblFaixa4.TabIndex = 97;
            this.lblFaixa4.Text = "Faixa 4:";
            this.lblFaixa4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFaixa3
            // 
            this.lblFaixa3.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa3.Location = new System.Drawing.Point(57, 172);
            this.lblFaixa3.Name = "lblFaixa3";
            this.lblFaixa3.Size = new System.Drawing.Size(70, 20);
            this.lblFaixa3.TabIndex = 96;
            this.lblFaixa3.Text = "Faixa 3:";
            this.lblFaixa3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFaixa2
            // 
            this.lblFaixa2.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa2.Location = new System.Drawing.Point(57, 142);
            this.lblFaixa2.Name = "lblFaixa2";
            this.lblFaixa2.Size = new System.Drawing.Size(70, 20);
            this.lblFaixa2.TabIndex = 95;
            this.lblFaixa2.Text = "Faixa 2:";
            this.lblFaixa2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFaixa1
            // 
            this.lblFaixa1.BackColor = System.Drawing.Color.Transparent;
            this.lblFaixa1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFaixa1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblFaixa1.Location = new System.Drawing.Point(57, 115);
            this.lblFaixa1.Name = "lblFaixa1";
            this.lblFaixa1.Size = new System.Drawing.Size(70, 20);
            this.lblFaixa1.TabIndex = 94;
            this.lblFaixa1.Text = "Faixa 1:";
            this.lblFaixa1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPeriodo
            // 
            this.lblPeriodo.BackColor = System.Drawing.Color.Transparent;
            this.lblPeriodo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriodo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblPeriodo.Location = new System.Drawing.Point(56, 41);
            this.lblPeriodo.Name = "lblPeriodo";
            this.lblPeriodo.Size = new System.Drawing.Size(279, 65);
            this.lblPeriodo.TabIndex = 93;
            this.lblPeriodo.Text = "Período em que o envio automático de templates para a Senior não deverá ocorrer.";
            this.lblPeriodo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtFaixa4
            // 
            this.txtFaixa4.BackColor = System.Drawing.Color.White;
            this.txtFaixa4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa4.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa4.Location = new System.Drawing.Point(128, 201);
            this.txtFaixa4.Mask = "00:00";
            this.txtFaixa4.Name = "txtFaixa4";
            this.txtFaixa4.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa4.TabIndex = 8;
            this.txtFaixa4.Tag = "4";
            // 
            // txtFaixa2
            // 
            this.txtFaixa2.BackColor = System.Drawing.Color.White;
            this.txtFaixa2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa2.Location = new System.Drawing.Point(128, 142);
            this.txtFaixa2.Mask = "00:00";
            this.txtFaixa2.Name = "txtFaixa2";
            this.txtFaixa2.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa2.TabIndex = 4;
            this.txtFaixa2.Tag = "2";
            this.txtFaixa2.MaskInputRejected += new System.Windows.Forms.MaskInputRejectedEventHandler(this.txtFaixa2_MaskInputRejected);
            // 
            // txtFaixa1
            // 
            this.txtFaixa1.BackColor = System.Drawing.Color.White;
            this.txtFaixa1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa1.Location = new System.Drawing.Point(128, 112);
            this.txtFaixa1.Mask = "00:00";
            this.txtFaixa1.Name = "txtFaixa1";
            this.txtFaixa1.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa1.TabIndex = 2;
            this.txtFaixa1.Tag = "1";
            // 
            // txtFaixa3
            // 
            this.txtFaixa3.BackColor = System.Drawing.Color.White;
            this.txtFaixa3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtFaixa3.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtFaixa3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtFaixa3.Location = new System.Drawing.Point(128, 172);
            this.txtFaixa3.Mask = "00:00";
            this.txtFaixa3.Name = "txtFaixa3";
            this.txtFaixa3.Size = new System.Drawing.Size(51, 23);
            this.txtFaixa3.TabIndex = 6;
            this.txtFaixa3.Tag = "3";
            // 
            // painelProgramado
            // 
            this.painelProgramado.Controls.Add(this.lblHorarios);
            this.painelProgramado.Controls.Add(this.lblHorario2);
            this.painelProgramado.Controls.Add(this.txtHora4);
            this.painelProgramado.Controls.Add(this.lblHorario3);
            this.painelProgramado.Controls.Add(this.lblHorario1);
            this.painelProgramado.Controls.Add(this.txtHora2);
            this.painelProgramado.Controls.Add(this.txtHora1);
            this.painelProgramado.Controls.Add(this.lblHorario4);
            this.painelProgramado.Controls.Add(this.txtHora3);
            this.painelProgramado.Location = new System.Drawing.Point(6, 48);
            this.painelProgramado.Name = "painelProgramado";
            this.painelProgramado.Size = new System.Drawing.Size(344, 245);
            this.painelProgramado.TabIndex = 15;
            this.painelProgramado.Visible = false;
            // 
            // lblHorarios
            // 
            this.lblHorarios.AutoSize = true;
            this.lblHorarios.Location = new System.Drawing.Point(32, 5);
            this.lblHorarios.Name = "lblHorarios";
            this.lblHorarios.Size = new System.Drawing.Size(285, 18);
            this.lblHorarios.TabIndex = 12;
            this.lblHorarios.Text = "Horários para coleta Programada:";
            // 
            // lblHorario2
            // 
            this.lblHorario2.AutoSize = true;
            this.lblHorario2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblHorario2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHorario2.Location = new System.Drawing.Point(79, 68);
            this.lblHorario2.Name = "lblHorario2";
            this.lblHorario2.Size = new System.Drawing.Size(73, 16);
            this.lblHorario2.TabIndex = 4;
            this.lblHorario2.Text = "Horário 2:";
            // 
            // txtHora4
            // 
            this.txtHora4.BackColor = System.Drawing.Color.White;
            this.txtHora4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHora4.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtHora4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtHora4.Location = new System.Drawing.Point(158, 123);
            this.txtHora4.Mask = "00:00";
            this.txtHora4.Name = "txtHora4";
            this.txtHora4.Size = new System.Drawing.Size(51, 23);
            this.txtHora4.TabIndex = 6;
            this.txtHora4.Tag = "4";
            // 
            // lblHorario3
            // 
            this.lblHorario3.AutoSize = true;
            this.lblHorario3.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblHorario3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHorario3.Location = new System.Drawing.Point(79, 98);
            this.lblHorario3.Name = "lblHorario3";
            this.lblHorario3.Size = new System.Drawing.Size(73, 16);
            this.lblHorario3.TabIndex = 6;
            this.lblHorario3.Text = "Horário 3:";
            // 
            // lblHorario1
            // 
            this.lblHorario1.AutoSize = true;
            this.lblHorario1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblHorario1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHorario1.Location = new System.Drawing.Point(79, 38);
            this.lblHorario1.Name = "lblHorario1";
            this.lblHorario1.Size = new System.Drawing.Size(73, 16);
            this.lblHorario1.TabIndex = 1;
            this.lblHorario1.Text = "Horário 1:";
            // 
            // txtHora2
            // 
            this.txtHora2.BackColor = System.Drawing.Color.White;
            this.txtHora2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHora2.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtHora2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtHora2.Location = new System.Drawing.Point(158, 65);
            this.txtHora2.Mask = "00:00";
            this.txtHora2.Name = "txtHora2";
            this.txtHora2.Size = new System.Drawing.Size(51, 23);
            this.txtHora2.TabIndex = 4;
            this.txtHora2.Tag = "2";
            // 
            // txtHora1
            // 
            this.txtHora1.BackColor = System.Drawing.Color.White;
            this.txtHora1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHora1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtHora1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtHora1.Location = new System.Drawing.Point(158, 36);
            this.txtHora1.Mask = "00:00";
            this.txtHora1.Name = "txtHora1";
            this.txtHora1.Size = new System.Drawing.Size(51, 23);
            this.txtHora1.TabIndex = 3;
            this.txtHora1.Tag = "1";
            // 
            // lblHorario4
            // 
            this.lblHorario4.AutoSize = true;
            this.lblHorario4.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblHorario4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHorario4.Location = new System.Drawing.Point(79, 128);
            this.lblHorario4.Name = "lblHorario4";
            this.lblHorario4.Size = new System.Drawing.Size(73, 16);
            this.lblHorario4.TabIndex = 8;
            this.lblHorario4.Text = "Horário 4:";
            // 
            // txtHora3
            // 
            this.txtHora3.BackColor = System.Drawing.Color.White;
            this.txtHora3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHora3.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.txtHora3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.txtHora3.Location = new System.Drawing.Point(158, 94);
            this.txtHora3.Mask = "00:00";
            this.txtHora3.Name = "txtHora3";
            this.txtHora3.Size = new System.Drawing.Size(51, 23);
            this.txtHora3.TabIndex = 5;
            this.txtHora3.Tag = "3";
            // 
            // frmConfigurarEnvioTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.ClientSize = new System.Drawing.Size(375, 378);
            this.Controls.Add(this.btnGravar);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.grbColeta);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "frmConfigurarEnvioTemplate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuração para o envio de templates";
            this.grbColeta.ResumeLayout(false);
            this.grbColeta.PerformLayout();
            this.painelAutomatico.ResumeLayout(false);
            this.painelAutomatico.PerformLayout();
            this.painelProgramado.ResumeLayout(false);
            this.painelProgramado.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Button btnGravar;
        public System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.GroupBox grbColeta;
        private System.Windows.Forms.Label lblHorario2;
        private System.Windows.Forms.MaskedTextBox txtHora4;
        private System.Windows.Forms.Label lblHorario3;
        private System.Windows.Forms.Label lblHorario1;
        private System.Windows.Forms.MaskedTextBox txtHora2;
        private System.Windows.Forms.MaskedTextBox txtHora1;
        private System.Windows.Forms.Label lblHorario4;
        private System.Windows.Forms.MaskedTextBox txtHora3;
        private System.Windows.Forms.ComboBox cboTipodeEnvio;
        private System.Windows.Forms.Label lblTipoEnvio;
        private System.Windows.Forms.Panel painelAutomatico;
        private System.Windows.Forms.MaskedTextBox txtFaixa4_2;
        private System.Windows.Forms.MaskedTextBox txtFaixa2_2;
        private System.Windows.Forms.MaskedTextBox txtFaixa1_2;
        private System.Windows.Forms.MaskedTextBox txtFaixa3_2;
        private System.Windows.Forms.Label lblFaixa4;
        private System.Windows.Forms.Label lblFaixa3;
        private System.Windows.Forms.Label lblFaixa2;
        private System.Windows.Forms.Label lblFaixa1;
        private System.Windows.Forms.Label lblPeriodo;
        private System.Windows.Forms.MaskedTextBox txtFaixa4;
        private System.Windows.Forms.MaskedTextBox txtFaixa2;
        private System.Windows.Forms.MaskedTextBox txtFaixa1;
        private System.Windows.Forms.MaskedTextBox txtFaixa3;
        private System.Windows.Forms.Panel painelProgramado;
        private System.Windows.Forms.Label lblHorarios;
        private System.Windows.Forms.Label lblFaixa4_2;
        private System.Windows.Forms.Label lblFaixa3_2;
        private System.Windows.Forms.Label lblFaixa2_2;
        private System.Windows.Forms.Label lblFaixa1_2;
        private System.Windows.Forms.Label lblEnvioacada;
        private System.Windows.Forms.ComboBox cboIntervaloEnvioAuto;
    }
}
