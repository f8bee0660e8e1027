namespace CalviMex {
    
    
    partial class AppForm {
        
        private System.ComponentModel.IContainer components = null;
        
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.nameTitleLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.versionTitleLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.androidVersionTitleLabel = new System.Windows.Forms.Label();
            this.androidVersionLabel = new System.Windows.Forms.Label();
            this.sizeTitleLabel = new System.Windows.Forms.Label();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.permissionTitleLabel = new System.Windows.Forms.Label();
            this.permissionListBox = new System.Windows.Forms.ListBox();
            this.installButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
            this.iconPictureBox.Name = "iconPictureBox";
            this.iconPictureBox.Size = new System.Drawing.Size(72, 72);
            this.iconPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // nameTitleLabel
            // 
            this.nameTitleLabel.AutoSize = true;
            this.nameTitleLabel.Location = new System.Drawing.Point(100, 12);
            this.nameTitleLabel.Name = "nameTitleLabel";
            this.nameTitleLabel.Text = "名称：";
            // 
            // nameLabel
            // 
            this.nameLabel.Location = new System.Drawing.Point(190, 12);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(220, 18);
            // 
            // versionTitleLabel
            // 
            this.versionTitleLabel.AutoSize = true;
            this.versionTitleLabel.Location = new System.Drawing.Point(100, 36);
            this.versionTitleLabel.Name = "versionTitleLabel";
            this.versionTitleLabel.Text = "版本：";
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(190, 36);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(220, 18);
            // 
            // androidVersionTitleLabel
            // 
            this.androidVersionTitleLabel.AutoSize = true;
            this.androidVersionTitleLabel.Location = new System.Drawing.Point(100, 60);
            this.androidVersionTitleLabel.Name = "androidVersionTitleLabel";
            this.androidVersionTitleLabel.Text = "最低系统：";
            // 
            // androidVersionLabel
            // 
            this.androidVersionLabel.Location = new System.Drawing.Point(190, 60);
            this.androidVersionLabel.Name = "androidVersionLabel";
            this.androidVersionLabel.Size = new System.Drawing.Size(220, 18);
            // 
            // sizeTitleLabel
            // 
            this.sizeTitleLabel.AutoSize = true;
            this.sizeTitleLabel.Location = new System.Drawing.Point(100, 84);
            this.sizeTitleLabel.Name = "sizeTitleLabel";
            this.sizeTitleLabel.Text = "大小：";
            // 
            // sizeLabel
            // 
            this.sizeLabel.Location = new System.Drawing.Point(190, 84);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size(220, 18);
            // 
            // permissionTitleLabel
            // 
            this.permissionTitleLabel.AutoSize = true;
            this.permissionTitleLabel.Location = new System.Drawing.Point(12, 112);
            this.permissionTitleLabel.Name = "permissionTitleLabel";
            this.permissionTitleLabel.Text = "权限：";
            // 
            // permissionListBox
            // 
            this.permissionListBox.Location = new System.Drawing.Point(12, 132);
            this.permissionListBox.Name = "permissionListBox";
            this.permissionListBox.Size = new System.Drawing.Size(398, 150);
            // 
            // installButton
            // 
            this.installButton.Location = new System.Drawing.Point(330, 292);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(80, 28);
            this.installButton.Text = "安装";
            this.installButton.Click += new System.EventHandler(this.installButton_Click);
            // 
            // statusLabel
            // 
            this.statusLabel.Location = new System.Drawing.Point(12, 298);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(310, 18);
            // 
            // AppForm
            // 
            this.ClientSize = new System.Drawing.Size(422, 332);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.nameTitleLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.versionTitleLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.androidVersionTitleLabel);
            this.Controls.Add(this.androidVersionLabel);
            this.Controls.Add(this.sizeTitleLabel);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.permissionTitleLabel);
            this.Controls.Add(this.permissionListBox);
            this.Controls.Add(this.installButton);
            this.Controls.Add(this.statusLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "AppForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "APK 安装";
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        private System.Windows.Forms.PictureBox iconPictureBox;
        private System.Windows.Forms.Label nameTitleLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label versionTitleLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label androidVersionTitleLabel;
        private System.Windows.Forms.Label androidVersionLabel;
        private System.Windows.Forms.Label sizeTitleLabel;
        private System.Windows.Forms.Label sizeLabel;
        private System.Windows.Forms.Label permissionTitleLabel;
        private System.Windows.Forms.ListBox permissionListBox;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Label statusLabel;
    }
}
