namespace GALDELIX.Forms.Devices.UFG
{
    partial class Diag_Report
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
            this.tableLayoutPanel_Report = new System.Windows.Forms.TableLayoutPanel();
            this.reportViewerDiagnostic = new Microsoft.Reporting.WinForms.ReportViewer();
            this.groupBox_Note = new System.Windows.Forms.GroupBox();
            this.textBox_ReprtFileName = new System.Windows.Forms.TextBox();
            this.label_FileName = new System.Windows.Forms.Label();
            this.label_ReportNote = new System.Windows.Forms.Label();
            this.button_ApplyNote = new System.Windows.Forms.Button();
            this.textBox_ReportNote = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel_Report.SuspendLayout();
            this.groupBox_Note.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Report
            // 
            this.tableLayoutPanel_Report.ColumnCount = 1;
            this.tableLayoutPanel_Report.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Report.Controls.Add(this.reportViewerDiagnostic, 0, 1);
            this.tableLayoutPanel_Report.Controls.Add(this.groupBox_Note, 0, 0);
            this.tableLayoutPanel_Report.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Report.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Report.Name = "tableLayoutPanel_Report";
            this.tableLayoutPanel_Report.RowCount = 2;
            this.tableLayoutPanel_Report.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 82F));
            this.tableLayoutPanel_Report.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Report.Size = new System.Drawing.Size(784, 562);
            this.tableLayoutPanel_Report.TabIndex = 2;
            // 
            // reportViewerDiagnostic
            // 
            this.reportViewerDiagnostic.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.reportViewerDiagnostic.LocalReport.ReportEmbeddedResource = "GALDELIX.Forms.Devices.UFG.ReportDiagnostic.rdlc";
            this.reportViewerDiagnostic.Location = new System.Drawing.Point(3, 85);
            this.reportViewerDiagnostic.Name = "reportViewerDiagnostic";
            this.reportViewerDiagnostic.Size = new System.Drawing.Size(778, 474);
            this.reportViewerDiagnostic.TabIndex = 0;
            // 
            // groupBox_Note
            // 
            this.groupBox_Note.Controls.Add(this.textBox_ReprtFileName);
            this.groupBox_Note.Controls.Add(this.label_FileName);
            this.groupBox_Note.Controls.Add(this.label_ReportNote);
            this.groupBox_Note.Controls.Add(this.button_ApplyNote);
            this.groupBox_Note.Controls.Add(this.textBox_ReportNote);
            this.groupBox_Note.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_Note.Location = new System.Drawing.Point(3, 3);
            this.groupBox_Note.Name = "groupBox_Note";
            this.groupBox_Note.Size = new System.Drawing.Size(778, 76);
            this.groupBox_Note.TabIndex = 1;
            this.groupBox_Note.TabStop = false;
            this.groupBox_Note.Text = " Параметры отчета  ";
            // 
            // textBox_ReprtFileName
            // 
            this.textBox_ReprtFileName.Location = new System.Drawing.Point(88, 47);
            this.textBox_ReprtFileName.Name = "textBox_ReprtFileName";
            this.textBox_ReprtFileName.Size = new System.Drawing.Size(600, 20);
            this.textBox_ReprtFileName.TabIndex = 4;
            // 
            // label_FileName
            // 
            this.label_FileName.AutoSize = true;
            this.label_FileName.Location = new System.Drawing.Point(9, 50);
            this.label_FileName.Name = "label_FileName";
            this.label_FileName.Size = new System.Drawing.Size(67, 13);
            this.label_FileName.TabIndex = 3;
            this.label_FileName.Text = "Имя файла:";
            // 
            // label_ReportNote
            // 
            this.label_ReportNote.AutoSize = true;
            this.label_ReportNote.Location = new System.Drawing.Point(9, 21);
            this.label_ReportNote.Name = "label_ReportNote";
            this.label_ReportNote.Size = new System.Drawing.Size(73, 13);
            this.label_ReportNote.TabIndex = 2;
            this.label_ReportNote.Text = "Примечание:";
            // 
            // button_ApplyNote
            // 
            this.button_ApplyNote.Location = new System.Drawing.Point(696, 16);
            this.button_ApplyNote.Name = "button_ApplyNote";
            this.button_ApplyNote.Size = new System.Drawing.Size(75, 51);
            this.button_ApplyNote.TabIndex = 1;
            this.button_ApplyNote.Text = "Применить";
            this.button_ApplyNote.UseVisualStyleBackColor = true;
            this.button_ApplyNote.Click += new System.EventHandler(this.button_ApplyNote_Click);
            // 
            // textBox_ReportNote
            // 
            this.textBox_ReportNote.Location = new System.Drawing.Point(88, 18);
            this.textBox_ReportNote.MaxLength = 200;
            this.textBox_ReportNote.Name = "textBox_ReportNote";
            this.textBox_ReportNote.Size = new System.Drawing.Size(600, 20);
            this.textBox_ReportNote.TabIndex = 0;
            // 
            // Diag_Report
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.tableLayoutPanel_Report);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "Diag_Report";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Отчет";
            this.Load += new System.EventHandler(this.Diag_Report_Load);
            this.tableLayoutPanel_Report.ResumeLayout(false);
            this.groupBox_Note.ResumeLayout(false);
            this.groupBox_Note.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Report;
        private Microsoft.Reporting.WinForms.ReportViewer reportViewerDiagnostic;
        private System.Windows.Forms.GroupBox groupBox_Note;
        private System.Windows.Forms.TextBox textBox_ReprtFileName;
        private System.Windows.Forms.Label label_FileName;
        private System.Windows.Forms.Label label_ReportNote;
        private System.Windows.Forms.Button button_ApplyNote;
        private System.Windows.Forms.TextBox textBox_ReportNote;
    }
}
