namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced
{
    partial class frmConfiguracoesGeraisCadastro
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrimeNo.GerenciadorRep.Ui.DriverRepWin.FormsEnhanced.frmConfiguracoesGeraisCadastro));
            this.toolTipInformation = new System.Windows.Forms.ToolTip(this.components);
            this.btnEvento = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.grbHorVerao = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numPortaFacial = new System.Windows.Forms.NumericUpDown();
            this.chkDuasDigitais = new System.Windows.Forms.CheckBox();
            this.txtTempoVerificaPapel = new System.Windows.Forms.NumericUpDown();
            this.cboCicloColeta = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEmpregador = new System.Windows.Forms.Label();
            this.chkVerificarStatusPapel = new System.Windows.Forms.CheckBox();
            this.chkRedeRemota = new System.Windows.Forms.CheckBox();
            this.grbHorVerao.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortaFacial)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempoVerificaPapel)).BeginInit();
            this.SuspendLayout();
            // 
            // btnEvento
            // 
            this.btnEvento.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnEvento.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnEvento.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnEvento.FlatAppearance.BorderSize = 0;
            this.btnEvento.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnEvento.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnEvento.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(22)))), ((int)(((byte)(22)))), ((int)(((byte)(22)))));
            this.btnEvento.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEvento.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.btnEvento.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.btnEvento.Image = ((System.Drawing.Image)(resources.GetObject("btnEvento.Image")));
            this.btnEvento.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnEvento.Location = new System.Drawing.Point(45, 255);
            this.btnEvento.Margin = new System.Windows.Forms.Padding(4);
            this.btnEvento.Name = "btnEvento";
            this.btnEvento.Size = new System.Drawing.Size(122, 32);
            this.btnEvento.TabIndex = 72;
            this.btnEvento.Text = "&Gravar";
            this.btnEvento.UseVisualStyleBackColor = false;
            this.btnEvento.Click += new System.EventHandler(this.btnEvento_Click);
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
            this.btnCancelar.Location = new System.Drawing.Point(329, 255);
            this.btnCancelar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(122, 32);
            this.btnCancelar.TabIndex = 71;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = false;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click_1);
            // 
            // grbHorVerao
            // 
            this.grbHorVerao.Controls.Add(this.label3);
            this.grbHorVerao.Controls.Add(this.numPortaFacial);
            this.grbHorVerao.Controls.Add(this.chkDuasDigitais);
            this.grbHorVerao.Controls.Add(this.txtTempoVerificaPapel);
            this.grbHorVerao.Controls.Add(this.cboCicloColeta);
            this.grbHorVerao.Controls.Add(this.label1);
            this.grbHorVerao.Controls.Add(this.lblEmpregador);
            this.grbHorVerao.Controls.Add(this.chkVerificarStatusPapel);
            this.grbHorVerao.Controls.Add(this.chkRedeRemota);
            this.grbHorVerao.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbHorVerao.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.grbHorVerao.Location = new System.Drawing.Point(6, 12);
            this.grbHorVerao.Name = "grbHorVerao";
            this.grbHorVerao.Size = new System.Drawing.Size(468, 224);
            this.grbHorVerao.TabIndex = 70;
            this.grbHorVerao.TabStop = false;
            this.grbHorVerao.Text = "Configurações Gerais";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.label3.Location = new System.Drawing.Point(24, 188);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(186, 16);
            this.label3.TabIndex = 609;
            this.label3.Text = "Porta leitor facial Brimeno:";
            // 
            // numPortaFacial
            // 
            this.numPortaFacial.Location = new System.Drawing.Point(217, 178);
            this.numPortaFacial.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this.numPortaFacial.Name = "numPortaFacial";
            this.numPortaFacial.Size = new System.Drawing.Size(74, 26);
            this.numPortaFacial.TabIndex = 5;
            this.numPortaFacial.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numPortaFacial.Value = new decimal(new int[] {
            7792,
            0,
            0,
            0});
            // 
            // chkDuasDigitais
            // 
            this.chkDuasDigitais.AutoSize = true;
            this.chkDuasDigitais.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.chkDuasDigitais.Location = new System.Drawing.Point(27, 65);
            this.chkDuasDigitais.Name = "chkDuasDigitais";
            this.chkDuasDigitais.Size = new System.Drawing.Size(134, 20);
            this.chkDuasDigitais.TabIndex = 1;
            this.chkDuasDigitais.Text = "Gravar 2 digitais";
            this.chkDuasDigitais.UseVisualStyleBackColor = true;
            // 
            // txtTempoVerificaPapel
            // 
            this.txtTempoVerificaPapel.Location = new System.Drawing.Point(261, 91);
            this.txtTempoVerificaPapel.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.txtTempoVerificaPapel.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.txtTempoVerificaPapel.Name = "txtTempoVerificaPapel";
            this.txtTempoVerificaPapel.Size = new System.Drawing.Size(62, 26);
            this.txtTempoVerificaPapel.TabIndex = 3;
            this.txtTempoVerificaPapel.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // cboCicloColeta
            // 
            this.cboCicloColeta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCicloColeta.FormattingEnabled = true;
            this.cboCicloColeta.Items.AddRange(new object[] {
            "3 minutos",
            "10 minutos",
            "15 minutos",
            "20 minutos",
            "25 minutos",
            "30 minutos"});
            this.cboCicloColeta.Location = new System.Drawing.Point(217, 131);
            this.cboCicloColeta.Name = "cboCicloColeta";
            this.cboCicloColeta.Size = new System.Drawing.Size(228, 26);
            this.cboCicloColeta.TabIndex = 4;
            this.cboCicloColeta.SelectedIndexChanged += new System.EventHandler(this.cboCicloColeta_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.label1.Location = new System.Drawing.Point(24, 136);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 16);
            this.label1.TabIndex = 603;
            this.label1.Text = "Tempo de coleta:";
            // 
            // lblEmpregador
            // 
            this.lblEmpregador.AutoSize = true;
            this.lblEmpregador.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEmpregador.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(183)))), ((int)(((byte)(183)))));
            this.lblEmpregador.Location = new System.Drawing.Point(329, 95);
            this.lblEmpregador.Name = "lblEmpregador";
            this.lblEmpregador.Size = new System.Drawing.Size(64, 16);
            this.lblEmpregador.TabIndex = 602;
            this.lblEmpregador.Text = "minutos.";
            // 
            // chkVerificarStatusPapel
            // 
            this.chkVerificarStatusPapel.AutoSize = true;
            this.chkVerificarStatusPapel.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.chkVerificarStatusPapel.Location = new System.Drawing.Point(27, 95);
            this.chkVerificarStatusPapel.Name = "chkVerificarStatusPapel";
            this.chkVerificarStatusPapel.Size = new System.Drawing.Size(228, 20);
            this.chkVerificarStatusPapel.TabIndex = 2;
            this.chkVerificarStatusPapel.Text = "Verificar o status do papel de:";
            this.chkVerificarStatusPapel.UseVisualStyleBackColor = true;
            // 
            // chkRedeRemota
            // 
            this.chkRedeRemota.AutoSize = true;
            this.chkRedeRemota.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.chkRedeRemota.Location = new System.Drawing.Point(27, 39);
            this.chkRedeRemota.Name = "chkRedeRemota";
            this.chkRedeRemota.Size = new System.Drawing.Size(255, 20);
            this.chkRedeRemota.TabIndex = 0;
            this.chkRedeRemota.Text = "Habilitar rede remota para os REPs";
            this.chkRedeRemota.UseVisualStyleBackColor = true;
            this.chkRedeRemota.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chkRedeRemota_MouseDown);
            // 
            // frmConfiguracoesGeraisCadastro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlText;
            this.ClientSize = new System.Drawing.Size(487, 309);
            this.Controls.Add(this.btnEvento);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.grbHorVerao);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfiguracoesGeraisCadastro";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Configurações Gerais";
            this.Load += new System.EventHandler(this.frmConfiguracoesGeraisCadastro_Load);
            this.grbHorVerao.ResumeLayout(false);
            this.grbHorVerao.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPortaFacial)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTempoVerificaPapel)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Button btnEvento;
        public System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.GroupBox grbHorVerao;
        private System.Windows.Forms.CheckBox chkRedeRemota;
        private System.Windows.Forms.ToolTip toolTipInformation;
        private System.Windows.Forms.CheckBox chkVerificarStatusPapel;
        private System.Windows.Forms.Label lblEmpregador;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboCicloColeta;
        private System.Windows.Forms.NumericUpDown txtTempoVerificaPapel;
        private System.Windows.Forms.CheckBox chkDuasDigitais;
        private System.Windows.Forms.NumericUpDown numPortaFacial;
        private System.Windows.Forms.Label label3;


    }
}
