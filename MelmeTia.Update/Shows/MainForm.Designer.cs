namespace MelmeTia.Update.Shows
{
    partial class MainForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTips = new System.Windows.Forms.Label();
            this.labTitle = new System.Windows.Forms.Label();
            this.ucWindowLogo1 = new MelmeTia.Update.Controls.UCWindowLogo();
            this.prbPercent = new MelmeTia.Update.Controls.UCProgressBar();
            this.SuspendLayout();
            // 
            // lblTips
            // 
            this.lblTips.BackColor = System.Drawing.Color.White;
            this.lblTips.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.lblTips.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.lblTips.Image = global::MelmeTia.Update.Properties.Resources.ic_close_36_2x;
            this.lblTips.Location = new System.Drawing.Point(10, 172);
            this.lblTips.Name = "lblTips";
            this.lblTips.Size = new System.Drawing.Size(480, 22);
            this.lblTips.TabIndex = 4;
            this.lblTips.Text = "正在下载更新文件";
            this.lblTips.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labTitle
            // 
            this.labTitle.BackColor = System.Drawing.Color.White;
            this.labTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.labTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(107)))), ((int)(((byte)(107)))), ((int)(((byte)(107)))));
            this.labTitle.Location = new System.Drawing.Point(10, 76);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(480, 22);
            this.labTitle.TabIndex = 7;
            this.labTitle.Text = "远航条码价签3.0自动升级程序";
            this.labTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucWindowLogo1
            // 
            this.ucWindowLogo1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(175)))), ((int)(((byte)(255)))));
            this.ucWindowLogo1.Close = global::MelmeTia.Update.Properties.Resources.ic_close_36_2x;
            this.ucWindowLogo1.CloseLocation = new System.Drawing.Rectangle(467, 10, 22, 22);
            this.ucWindowLogo1.Dock = System.Windows.Forms.DockStyle.Top;
            this.ucWindowLogo1.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.ucWindowLogo1.Location = new System.Drawing.Point(0, 0);
            this.ucWindowLogo1.Logo = global::MelmeTia.Update.Properties.Resources.img_sixunlogo_4_2x;
            this.ucWindowLogo1.LogoLocation = new System.Drawing.Rectangle(10, 10, 144, 18);
            this.ucWindowLogo1.Name = "ucWindowLogo1";
            this.ucWindowLogo1.Size = new System.Drawing.Size(500, 40);
            this.ucWindowLogo1.TabIndex = 6;
            this.ucWindowLogo1.TitleLocation = new System.Drawing.Point(32, 10);
            // 
            // prbPercent
            // 
            this.prbPercent.BackColor = System.Drawing.Color.White;
            this.prbPercent.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.prbPercent.Location = new System.Drawing.Point(10, 124);
            this.prbPercent.Name = "prbPercent";
            this.prbPercent.Size = new System.Drawing.Size(480, 16);
            this.prbPercent.Step = 1;
            this.prbPercent.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.prbPercent.TabIndex = 5;
            this.prbPercent.Text = "15%";
            this.prbPercent.Value = 15;
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(500, 228);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.ucWindowLogo1);
            this.Controls.Add(this.prbPercent);
            this.Controls.Add(this.lblTips);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "远航工具自动更新程序";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTips;
        private Controls.UCProgressBar prbPercent;
        private Controls.UCWindowLogo ucWindowLogo1;
        private System.Windows.Forms.Label labTitle;
    }
}
