namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Senior
{
    partial class frmConfigSenior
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigSenior));
            this.btnCancelar = new System.Windows.Forms.Button();
            this.lblDriverID = new System.Windows.Forms.Label();
            this.gbConfiguracoesSenior = new System.Windows.Forms.GroupBox();
            this.lblLogsHabilitadosVal = new System.Windows.Forms.Label();
            this.lblLogsHabilitados = new System.Windows.Forms.Label();
            this.lblCaminhoCerVal = new System.Windows.Forms.Label();
            this.lblPortaVal = new System.Windows.Forms.Label();
            this.lblDriverIDVal = new System.Windows.Forms.Label();
            this.lblIpDriverSeniorVal = new System.Windows.Forms.Label();
            this.btnAlterar = new System.Windows.Forms.Button();
            this.lblPorta = new System.Windows.Forms.Label();
            this.lblCaminhoCer = new System.Windows.Forms.Label();
            this.lblIpDriverSenior = new System.Windows.Forms.Label();
            this.gbConfiguracoesSenior.SuspendLayout();
            this.SuspendLayout();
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
            this.btnCancelar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancelar.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.btnCancelar.Image = ((System.Drawing.Image)(resources.GetObject("btnCancelar.Image")));
            this.btnCancelar.Location = new System.Drawing.Point(519, 312);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(102, 32);
            this.btnCancelar.TabIndex = 43;
            this.btnCancelar.Text = "&Sair";
            this.btnCancelar.UseVisualStyleBackColor = false;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // lblDriverID
            // 
            this.lblDriverID.AutoSize = true;
            this.lblDriverID.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblDriverID.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDriverID.Location = new System.Drawing.Point(29, 149);
            this.lblDriverID.Name = "lblDriverID";
            this.lblDriverID.Size = new System.Drawing.Size(95, 13);
            this.lblDriverID.TabIndex = 48;
            this.lblDriverID.Text = "Driver ID Brimeno:";
            // 
            // gbConfiguracoesSenior
            // 
            this.gbConfiguracoesSenior.Controls.Add(this.lblLogsHabilitadosVal);
            this.gbConfiguracoesSenior.Controls.Add(this.lblLogsHabilitados);
            this.gbConfiguracoesSenior.Controls.Add(this.lblCaminhoCerVal);
            this.gbConfiguracoesSenior.Controls.Add(this.lblPortaVal);
            this.gbConfiguracoesSenior.Controls.Add(this.lblDriverIDVal);
            this.gbConfiguracoesSenior.Controls.Add(this.lblIpDriverSeniorVal);
            this.gbConfiguracoesSenior.Controls.Add(this.lblPorta);
            this.gbConfiguracoesSenior.Controls.Add(this.lblCaminhoCer);
            this.gbConfiguracoesSenior.Controls.Add(this.lblIpDriverSenior);
            this.gbConfiguracoesSenior.Controls.Add(this.lblDriverID);
            this.gbConfiguracoesSenior.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.gbConfiguracoesSenior.Location = new System.Drawing.Point(12, 12);
            this.gbConfiguracoesSenior.Name = "gbConfiguracoesSenior";
            this.gbConfiguracoesSenior.Size = new System.Drawing.Size(609, 294);
            this.gbConfiguracoesSenior.TabIndex = 49;
            this.gbConfiguracoesSenior.TabStop = false;
            this.gbConfiguracoesSenior.Text = "Configurações Ronda SDK";
            // 
            // lblLogsHabilitadosVal
            // 
            this.lblLogsHabilitadosVal.AutoSize = true;
            this.lblLogsHabilitadosVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLogsHabilitadosVal.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblLogsHabilitadosVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLogsHabilitadosVal.Location = new System.Drawing.Point(29, 45);
            this.lblLogsHabilitadosVal.Name = "lblLogsHabilitadosVal";
            this.lblLogsHabilitadosVal.Size = new System.Drawing.Size(30, 13);
            this.lblLogsHabilitadosVal.TabIndex = 59;
            this.lblLogsHabilitadosVal.Text = "Não";
            // 
            // lblLogsHabilitados
            // 
            this.lblLogsHabilitados.AutoSize = true;
            this.lblLogsHabilitados.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblLogsHabilitados.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblLogsHabilitados.Location = new System.Drawing.Point(29, 28);
            this.lblLogsHabilitados.Name = "lblLogsHabilitados";
            this.lblLogsHabilitados.Size = new System.Drawing.Size(142, 13);
            this.lblLogsHabilitados.TabIndex = 58;
            this.lblLogsHabilitados.Text = "Geração de Logs Habilitada:";
            // 
            // lblCaminhoCerVal
            // 
            this.lblCaminhoCerVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCaminhoCerVal.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblCaminhoCerVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCaminhoCerVal.Location = new System.Drawing.Point(29, 207);
            this.lblCaminhoCerVal.Name = "lblCaminhoCerVal";
            this.lblCaminhoCerVal.Size = new System.Drawing.Size(574, 38);
            this.lblCaminhoCerVal.TabIndex = 57;
            this.lblCaminhoCerVal.Text = "Não";
            // 
            // lblPortaVal
            // 
            this.lblPortaVal.AutoSize = true;
            this.lblPortaVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPortaVal.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblPortaVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPortaVal.Location = new System.Drawing.Point(29, 84);
            this.lblPortaVal.Name = "lblPortaVal";
            this.lblPortaVal.Size = new System.Drawing.Size(42, 13);
            this.lblPortaVal.TabIndex = 55;
            this.lblPortaVal.Text = "61000";
            // 
            // lblDriverIDVal
            // 
            this.lblDriverIDVal.AutoSize = true;
            this.lblDriverIDVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDriverIDVal.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblDriverIDVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDriverIDVal.Location = new System.Drawing.Point(29, 166);
            this.lblDriverIDVal.Name = "lblDriverIDVal";
            this.lblDriverIDVal.Size = new System.Drawing.Size(28, 13);
            this.lblDriverIDVal.TabIndex = 54;
            this.lblDriverIDVal.Text = "123";
            // 
            // lblIpDriverSeniorVal
            // 
            this.lblIpDriverSeniorVal.AutoSize = true;
            this.lblIpDriverSeniorVal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblIpDriverSeniorVal.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblIpDriverSeniorVal.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIpDriverSeniorVal.Location = new System.Drawing.Point(29, 125);
            this.lblIpDriverSeniorVal.Name = "lblIpDriverSeniorVal";
            this.lblIpDriverSeniorVal.Size = new System.Drawing.Size(75, 13);
            this.lblIpDriverSeniorVal.TabIndex = 53;
            this.lblIpDriverSeniorVal.Text = "192.168.0.1";
            // 
            // btnAlterar
            // 
            this.btnAlterar.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnAlterar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAlterar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnAlterar.FlatAppearance.BorderSize = 0;
            this.btnAlterar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnAlterar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnAlterar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnAlterar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAlterar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnAlterar.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.btnAlterar.Image = ((System.Drawing.Image)(resources.GetObject("btnAlterar.Image")));
            this.btnAlterar.Location = new System.Drawing.Point(409, 312);
            this.btnAlterar.Name = "btnAlterar";
            this.btnAlterar.Size = new System.Drawing.Size(104, 32);
            this.btnAlterar.TabIndex = 50;
            this.btnAlterar.Text = "&Alterar";
            this.btnAlterar.UseVisualStyleBackColor = false;
            this.btnAlterar.Click += new System.EventHandler(this.btnAlterar_Click);
            // 
            // lblPorta
            // 
            this.lblPorta.AutoSize = true;
            this.lblPorta.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblPorta.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblPorta.Location = new System.Drawing.Point(29, 67);
            this.lblPorta.Name = "lblPorta";
            this.lblPorta.Size = new System.Drawing.Size(288, 13);
            this.lblPorta.TabIndex = 52;
            this.lblPorta.Text = "Porta do servidor do serviço da Senior Concentradora SDK:";
            // 
            // lblCaminhoCer
            // 
            this.lblCaminhoCer.AutoSize = true;
            this.lblCaminhoCer.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblCaminhoCer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCaminhoCer.Location = new System.Drawing.Point(29, 190);
            this.lblCaminhoCer.Name = "lblCaminhoCer";
            this.lblCaminhoCer.Size = new System.Drawing.Size(104, 13);
            this.lblCaminhoCer.TabIndex = 50;
            this.lblCaminhoCer.Text = "Caminho Certificado:";
            // 
            // lblIpDriverSenior
            // 
            this.lblIpDriverSenior.AutoSize = true;
            this.lblIpDriverSenior.ForeColor = System.Drawing.SystemColors.ControlLight;
            this.lblIpDriverSenior.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblIpDriverSenior.Location = new System.Drawing.Point(29, 108);
            this.lblIpDriverSenior.Name = "lblIpDriverSenior";
            this.lblIpDriverSenior.Size = new System.Drawing.Size(273, 13);
            this.lblIpDriverSenior.TabIndex = 49;
            this.lblIpDriverSenior.Text = "IP do servidor do serviço da Senior Concentradora SDK:";
            // 
            // frmConfigSenior
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.ClientSize = new System.Drawing.Size(633, 346);
            this.Controls.Add(this.gbConfiguracoesSenior);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnAlterar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmConfigSenior";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Integração Driver Rep Brimeno - Concentradora Senior";
            this.Load += new System.EventHandler(this.frmConfigSenior_Load);
            this.gbConfiguracoesSenior.ResumeLayout(false);
            this.gbConfiguracoesSenior.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.Label lblDriverID;
        private System.Windows.Forms.GroupBox gbConfiguracoesSenior;
        private System.Windows.Forms.Label lblCaminhoCer;
        private System.Windows.Forms.Label lblIpDriverSenior;
        private System.Windows.Forms.Label lblPorta;
        public System.Windows.Forms.Button btnAlterar;
        private System.Windows.Forms.Label lblDriverIDVal;
        private System.Windows.Forms.Label lblIpDriverSeniorVal;
        private System.Windows.Forms.Label lblPortaVal;
        private System.Windows.Forms.Label lblCaminhoCerVal;
        private System.Windows.Forms.Label lblLogsHabilitadosVal;
        private System.Windows.Forms.Label lblLogsHabilitados;
    }
}
