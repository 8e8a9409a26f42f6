namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin
{
    partial class frmComunicRep
    {
        private System.ComponentModel.IContainer components;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmComunicRep));
            this.grbRep = new System.Windows.Forms.GroupBox();
            this.dgvComunicRep = new System.Windows.Forms.DataGridView();
            this.colCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colIdRep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescricao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEnderecoIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTerminalId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPorta = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNumero = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComunicTipoConexao = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colComunicHost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGmt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuGridRep = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selecionarTodosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deselecionarTodosToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblTxtRazaoSocial = new System.Windows.Forms.Label();
            this.lblEmpregador = new System.Windows.Forms.Label();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.btnComunicar = new System.Windows.Forms.Button();
            this.chkFecharAutomaticamente = new System.Windows.Forms.CheckBox();
            this.lblFechaAuto = new System.Windows.Forms.Label();
            this.grbRep.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvComunicRep)).BeginInit();
            this.contextMenuGridRep.SuspendLayout();
            this.SuspendLayout();
            // 
            // grbRep
            // 
            this.grbRep.Controls.Add(this.dgvComunicRep);
            this.grbRep.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            this.grbRep.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.grbRep.Location = new System.Drawing.Point(15, 39);
            this.grbRep.Name = "grbRep";
            this.grbRep.Size = new System.Drawing.Size(863, 275);
            this.grbRep.TabIndex = 600;
            this.grbRep.TabStop = false;
            this.grbRep.Text = "Rep";
            // 
            // dgvComunicRep
            // 
            this.dgvComunicRep.AllowUserToAddRows = false;
            this.dgvComunicRep.AllowUserToDeleteRows = false;
            this.dgvComunicRep.AllowUserToResizeColumns = false;
            this.dgvComunicRep.AllowUserToResizeRows = false;
            this.dgvComunicRep.BackgroundColor = System.Drawing.Color.White;
            this.dgvComunicRep.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(22, 22, 22);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvComunicRep.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvComunicRep.ColumnHeadersHeight = 60;
            this.dgvComunicRep.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvComunicRep.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCheck,
            this.colIdRep,
            this.colDescricao,
            this.colEnderecoIp,
            this.colStatus,
            this.colTerminalId,
            this.colPorta,
            this.colNumero,
            this.colComunicTipoConexao,
            this.colComunicHost,
            this.colGmt});
            this.dgvComunicRep.ContextMenuStrip = this.contextMenuGridRep;
            this.dgvComunicRep.Cursor = System.Windows.Forms.Cursors.Default;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvComunicRep.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvComunicRep.EnableHeadersVisualStyles = false;
            this.dgvComunicRep.GridColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.dgvComunicRep.Location = new System.Drawing.Point(6, 25);
            this.dgvComunicRep.MultiSelect = false;
            this.dgvComunicRep.Name = "dgvComunicRep";
            this.dgvComunicRep.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvComunicRep.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvComunicRep.RowHeadersWidth = 25;
            this.dgvComunicRep.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Control;
            this.dgvComunicRep.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvComunicRep.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvComunicRep.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvComunicRep.Size = new System.Drawing.Size(851, 240);
            this.dgvComunicRep.TabIndex = 5;
            this.dgvComunicRep.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvComunicRep_CellContentClick);
            // 
            // colCheck
            // 
            this.colCheck.HeaderText = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.msgVazia;
            this.colCheck.Name = "colCheck";
            this.colCheck.Width = 30;
            // 
            // colIdRep
            // 
            this.colIdRep.DataPropertyName = "RepId";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colIdRep.DefaultCellStyle = dataGridViewCellStyle5;
            this.colIdRep.HeaderText = "Id";
            this.colIdRep.Name = "colIdRep";
            this.colIdRep.Visible = false;
            // 
            // colDescricao
            // 
            this.colDescricao.DataPropertyName = "Desc";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colDescricao.DefaultCellStyle = dataGridViewCellStyle6;
            this.colDescricao.HeaderText = "Descrição Rep";
            this.colDescricao.Name = "colDescricao";
            this.colDescricao.ReadOnly = true;
            this.colDescricao.Width = 250;
            // 
            // colEnderecoIp
            // 
            this.colEnderecoIp.DataPropertyName = "Ip";
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colEnderecoIp.DefaultCellStyle = dataGridViewCellStyle7;
            this.colEnderecoIp.HeaderText = "Endereço Ip";
            this.colEnderecoIp.Name = "colEnderecoIp";
            this.colEnderecoIp.ReadOnly = true;
            this.colEnderecoIp.Width = 140;
            // 
            // colStatus
            // 
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.Width = 400;
            // 
            // colTerminalId
            // 
            this.colTerminalId.DataPropertyName = "TerminalId";
            this.colTerminalId.HeaderText = "TerminalId";
            this.colTerminalId.Name = "colTerminalId";
            this.colTerminalId.Visible = false;
            this.colTerminalId.Width = 5;
            // 
            // colPorta
            // 
            this.colPorta.DataPropertyName = "Porta";
            this.colPorta.HeaderText = "Porta";
            this.colPorta.Name = "colPorta";
            this.colPorta.Visible = false;
            this.colPorta.Width = 5;
            // 
            // colNumero
            // 
            this.colNumero.DataPropertyName = "Numero";
            this.colNumero.HeaderText = "Numero";
            this.colNumero.Name = "colNumero";
            this.colNumero.Visible = false;
            this.colNumero.Width = 5;
            // 
            // colComunicTipoConexao
            // 
            this.colComunicTipoConexao.DataPropertyName = "TipoConexao";
            this.colComunicTipoConexao.HeaderText = "TipoConexao";
            this.colComunicTipoConexao.Name = "colComunicTipoConexao";
            this.colComunicTipoConexao.Visible = false;
            // 
            // colComunicHost
            // 
            this.colComunicHost.DataPropertyName = "Host";
            this.colComunicHost.HeaderText = "Host";
            this.colComunicHost.Name = "colComunicHost";
            this.colComunicHost.Visible = false;
            // 
            // colGmt
            // 
            this.colGmt.DataPropertyName = "Gmt";
            this.colGmt.HeaderText = "Gmt";
            this.colGmt.Name = "colGmt";
            this.colGmt.Visible = false;
            // 
            // contextMenuGridRep
            // 
            this.contextMenuGridRep.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selecionarTodosToolStripMenuItem,
            this.deselecionarTodosToolStripMenuItem});
            this.contextMenuGridRep.Name = "contextMenuGridT1000";
            this.contextMenuGridRep.Size = new System.Drawing.Size(164, 48);
            // 
            // selecionarTodosToolStripMenuItem
            // 
            this.selecionarTodosToolStripMenuItem.Name = "selecionarTodosToolStripMenuItem";
            this.selecionarTodosToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.selecionarTodosToolStripMenuItem.Text = "Selecionar todos";
            this.selecionarTodosToolStripMenuItem.Click += new System.EventHandler(this.selecionarTodosToolStripMenuItem_Click);
            // 
            // deselecionarTodosToolStripMenuItem
            // 
            this.deselecionarTodosToolStripMenuItem.Name = "deselecionarTodosToolStripMenuItem";
            this.deselecionarTodosToolStripMenuItem.Size = new System.Drawing.Size(163, 22);
            this.deselecionarTodosToolStripMenuItem.Text = "Remover seleção";
            this.deselecionarTodosToolStripMenuItem.Click += new System.EventHandler(this.deselecionarTodosToolStripMenuItem_Click);
            // 
            // lblTxtRazaoSocial
            // 
            this.lblTxtRazaoSocial.AutoSize = true;
            this.lblTxtRazaoSocial.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblTxtRazaoSocial.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblTxtRazaoSocial.Location = new System.Drawing.Point(151, 20);
            this.lblTxtRazaoSocial.Name = "lblTxtRazaoSocial";
            this.lblTxtRazaoSocial.Size = new System.Drawing.Size(46, 16);
            this.lblTxtRazaoSocial.TabIndex = 602;
            this.lblTxtRazaoSocial.Text = "label1";
            // 
            // lblEmpregador
            // 
            this.lblEmpregador.AutoSize = true;
            this.lblEmpregador.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblEmpregador.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblEmpregador.Location = new System.Drawing.Point(12, 20);
            this.lblEmpregador.Name = "lblEmpregador";
            this.lblEmpregador.Size = new System.Drawing.Size(91, 16);
            this.lblEmpregador.TabIndex = 601;
            this.lblEmpregador.Text = "Empregador:";
            // 
            // btnCancelar
            // 
            this.btnCancelar.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnCancelar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            this.btnCancelar.Location = new System.Drawing.Point(780, 318);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(98, 33);
            this.btnCancelar.TabIndex = 603;
            this.btnCancelar.Text = "&Sair";
            this.btnCancelar.UseVisualStyleBackColor = false;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // btnComunicar
            // 
            this.btnComunicar.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnComunicar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnComunicar.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnComunicar.FlatAppearance.BorderSize = 0;
            this.btnComunicar.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnComunicar.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnComunicar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.btnComunicar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnComunicar.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnComunicar.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.btnComunicar.Image = ((System.Drawing.Image)(resources.GetObject("btnComunicar.Image")));
            this.btnComunicar.Location = new System.Drawing.Point(639, 319);
            this.btnComunicar.Name = "btnComunicar";
            this.btnComunicar.Size = new System.Drawing.Size(104, 30);
            this.btnComunicar.TabIndex = 604;
            this.btnComunicar.Text = "&Comunicar";
            this.btnComunicar.UseVisualStyleBackColor = false;
            this.btnComunicar.Click += new System.EventHandler(this.btnComunicar_Click);
            // 
            // chkFecharAutomaticamente
            // 
            this.chkFecharAutomaticamente.AutoSize = true;
            this.chkFecharAutomaticamente.Location = new System.Drawing.Point(21, 330);
            this.chkFecharAutomaticamente.Name = "chkFecharAutomaticamente";
            this.chkFecharAutomaticamente.Size = new System.Drawing.Size(15, 14);
            this.chkFecharAutomaticamente.TabIndex = 605;
            this.chkFecharAutomaticamente.UseVisualStyleBackColor = true;
            // 
            // lblFechaAuto
            // 
            this.lblFechaAuto.AutoSize = true;
            this.lblFechaAuto.Font = new System.Drawing.Font("Verdana", 9.75F);
            this.lblFechaAuto.ForeColor = System.Drawing.Color.FromArgb(187, 183, 183);
            this.lblFechaAuto.Location = new System.Drawing.Point(42, 328);
            this.lblFechaAuto.Name = "lblFechaAuto";
            this.lblFechaAuto.Size = new System.Drawing.Size(389, 16);
            this.lblFechaAuto.TabIndex = 606;
            this.lblFechaAuto.Text = "Fechar a tela de envio automaticamente em caso de erro";
            // 
            // frmComunicRep
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(22, 22, 22);
            this.ClientSize = new System.Drawing.Size(890, 359);
            this.Controls.Add(this.lblFechaAuto);
            this.Controls.Add(this.chkFecharAutomaticamente);
            this.Controls.Add(this.lblTxtRazaoSocial);
            this.Controls.Add(this.lblEmpregador);
            this.Controls.Add(this.grbRep);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnComunicar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "frmComunicRep";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Comunicação Rep";
            this.Load += new System.EventHandler(this.frmComunicRep_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.frmComunicRep_KeyUp);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmComunicRep_FormClosing);
            this.grbRep.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvComunicRep)).EndInit();
            this.contextMenuGridRep.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grbRep;
        private System.Windows.Forms.DataGridView dgvComunicRep;
        private System.Windows.Forms.Label lblTxtRazaoSocial;
        private System.Windows.Forms.Label lblEmpregador;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.Button btnComunicar;
        private System.Windows.Forms.ContextMenuStrip contextMenuGridRep;
        private System.Windows.Forms.ToolStripMenuItem selecionarTodosToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deselecionarTodosToolStripMenuItem;
        private System.Windows.Forms.CheckBox chkFecharAutomaticamente;
        private System.Windows.Forms.Label lblFechaAuto;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIdRep;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDescricao;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEnderecoIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTerminalId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPorta;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNumero;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComunicTipoConexao;
        private System.Windows.Forms.DataGridViewTextBoxColumn colComunicHost;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGmt;
    }
}
