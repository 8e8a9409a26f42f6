namespace BrimeNo.GerenciadorRep.Ui.DriverRepWin.Forms
{
    partial class SplashScreen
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
            this.lblVersion = new System.Windows.Forms.Label();
            this.imgSplash = new System.Windows.Forms.PictureBox();
            this.lblStatus = new System.Windows.Forms.Label();
            this.prbStatus = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.imgSplash)).BeginInit();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = true;
            this.lblVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblVersion.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Bold);
            this.lblVersion.ForeColor = System.Drawing.SystemColors.Control;
            this.lblVersion.Location = new System.Drawing.Point(388, 206);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(0, 13);
            this.lblVersion.TabIndex = 0;
            // 
            // imgSplash
            // 
            this.imgSplash.Image = global::BrimeNo.GerenciadorRep.Ui.DriverRepWin.Properties.Resources.driverRepBrimeno;
            this.imgSplash.Location = new System.Drawing.Point(25, 23);
            this.imgSplash.Name = "imgSplash";
            this.imgSplash.Size = new System.Drawing.Size(311, 258);
            this.imgSplash.TabIndex = 1;
            this.imgSplash.TabStop = false;
            this.imgSplash.Click += new System.EventHandler(this.imgSplash_Click);
            // 
            // lblStatus
            // 
            this.lblStatus.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblStatus.Location = new System.Drawing.Point(12, 284);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(324, 30);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Text = "Aguarde,atualizando a base de dados, este processo pode demorar alguns minutos...";
            this.lblStatus.Visible = false;
            // 
            // prbStatus
            // 
            this.prbStatus.Location = new System.Drawing.Point(15, 318);
            this.prbStatus.Name = "prbStatus";
            this.prbStatus.Size = new System.Drawing.Size(321, 23);
            this.prbStatus.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.prbStatus.TabIndex = 3;
            this.prbStatus.Visible = false;
            // 
            // SplashScreen
            // 
            this.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(351, 295);
            this.ControlBox = false;
            this.Controls.Add(this.prbStatus);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.imgSplash);
            this.Controls.Add(this.lblVersion);
            this.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashScreen";
            this.Opacity = 0D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            ((System.ComponentModel.ISupportInitialize)(this.imgSplash)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.PictureBox imgSplash;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ProgressBar prbStatus;
    }
}
