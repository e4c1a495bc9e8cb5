namespace SWL2
{
    partial class SolveNoSplashScreen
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
            this.label_Title = new System.Windows.Forms.Label();
            this.label_StageText = new System.Windows.Forms.Label();
            this.progressBar_Stage = new System.Windows.Forms.ProgressBar();
            this.progressBar_Total = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label_Title
            // 
            this.label_Title.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold);
            this.label_Title.Location = new System.Drawing.Point(12, 20);
            this.label_Title.Name = "label_Title";
            this.label_Title.Size = new System.Drawing.Size(456, 40);
            this.label_Title.TabIndex = 0;
            this.label_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label_Title.BackColor = System.Drawing.Color.Transparent;
            this.label_Title.Click += new System.EventHandler(this.SolveNoSplashScreen_KeyOrMouse);
            // 
            // label_StageText
            // 
            this.label_StageText.Location = new System.Drawing.Point(12, 80);
            this.label_StageText.Name = "label_StageText";
            this.label_StageText.Size = new System.Drawing.Size(456, 50);
            this.label_StageText.TabIndex = 1;
            this.label_StageText.BackColor = System.Drawing.Color.Transparent;
            this.label_StageText.Click += new System.EventHandler(this.SolveNoSplashScreen_KeyOrMouse);
            // 
            // progressBar_Stage
            // 
            this.progressBar_Stage.Location = new System.Drawing.Point(12, 136);
            this.progressBar_Stage.Name = "progressBar_Stage";
            this.progressBar_Stage.Size = new System.Drawing.Size(456, 16);
            this.progressBar_Stage.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar_Stage.TabIndex = 2;
            // 
            // progressBar_Total
            // 
            this.progressBar_Total.Location = new System.Drawing.Point(12, 160);
            this.progressBar_Total.Name = "progressBar_Total";
            this.progressBar_Total.Size = new System.Drawing.Size(456, 8);
            this.progressBar_Total.TabIndex = 3;
            // 
            // SolveNoSplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 180);
            this.Controls.Add(this.progressBar_Total);
            this.Controls.Add(this.progressBar_Stage);
            this.Controls.Add(this.label_StageText);
            this.Controls.Add(this.label_Title);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "SolveNoSplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SolveNoSplashScreen";
            this.Shown += new System.EventHandler(this.SolveNoSplashScreen_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SolveNoSplashScreen_KeyOrMouse);
            this.Click += new System.EventHandler(this.SolveNoSplashScreen_KeyOrMouse);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_Title;
        private System.Windows.Forms.Label label_StageText;
        private System.Windows.Forms.ProgressBar progressBar_Stage;
        private System.Windows.Forms.ProgressBar progressBar_Total;
    }
}
