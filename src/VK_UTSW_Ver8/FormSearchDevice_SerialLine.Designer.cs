namespace VK_UTSW_Ver8
{
    partial class FormSearchDevice_SerialLine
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
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown_AddrFrom = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_AddrTo = new System.Windows.Forms.NumericUpDown();
            this.button_StartStop = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.listView_Found = new System.Windows.Forms.ListView();
            this.columnHeader_Address = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Type = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SN = new System.Windows.Forms.ColumnHeader();
            this.label_State = new System.Windows.Forms.Label();
            this.button_AddToConnections = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AddrFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AddrTo)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "Адреса с";
            // 
            // numericUpDown_AddrFrom
            // 
            this.numericUpDown_AddrFrom.Location = new System.Drawing.Point(80, 12);
            this.numericUpDown_AddrFrom.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numericUpDown_AddrFrom.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_AddrFrom.Name = "numericUpDown_AddrFrom";
            this.numericUpDown_AddrFrom.Size = new System.Drawing.Size(60, 20);
            this.numericUpDown_AddrFrom.TabIndex = 0;
            this.numericUpDown_AddrFrom.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(150, 16);
            this.label2.Name = "label2";
            this.label2.Text = "по";
            // 
            // numericUpDown_AddrTo
            // 
            this.numericUpDown_AddrTo.Location = new System.Drawing.Point(180, 12);
            this.numericUpDown_AddrTo.Maximum = new decimal(new int[] { 247, 0, 0, 0 });
            this.numericUpDown_AddrTo.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDown_AddrTo.Name = "numericUpDown_AddrTo";
            this.numericUpDown_AddrTo.Size = new System.Drawing.Size(60, 20);
            this.numericUpDown_AddrTo.TabIndex = 1;
            this.numericUpDown_AddrTo.Value = new decimal(new int[] { 16, 0, 0, 0 });
            // 
            // button_StartStop
            // 
            this.button_StartStop.Location = new System.Drawing.Point(260, 8);
            this.button_StartStop.Name = "button_StartStop";
            this.button_StartStop.Size = new System.Drawing.Size(150, 28);
            this.button_StartStop.TabIndex = 2;
            this.button_StartStop.Text = "Начать поиск";
            this.button_StartStop.Click += new System.EventHandler(this.button_StartStop_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 44);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(460, 16);
            // 
            // listView_Found
            // 
            this.listView_Found.CheckBoxes = true;
            this.listView_Found.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Address,
            this.columnHeader_Type,
            this.columnHeader_SN});
            this.listView_Found.FullRowSelect = true;
            this.listView_Found.Location = new System.Drawing.Point(12, 66);
            this.listView_Found.Name = "listView_Found";
            this.listView_Found.Size = new System.Drawing.Size(460, 200);
            this.listView_Found.TabIndex = 3;
            this.listView_Found.View = System.Windows.Forms.View.Details;
            this.columnHeader_Address.Text = "Адрес";
            this.columnHeader_Address.Width = 60;
            this.columnHeader_Type.Text = "Тип прибора";
            this.columnHeader_Type.Width = 230;
            this.columnHeader_SN.Text = "Серийный номер";
            this.columnHeader_SN.Width = 140;
            // 
            // label_State
            // 
            this.label_State.AutoEllipsis = true;
            this.label_State.Location = new System.Drawing.Point(12, 276);
            this.label_State.Name = "label_State";
            this.label_State.Size = new System.Drawing.Size(270, 20);
            // 
            // button_AddToConnections
            // 
            this.button_AddToConnections.Location = new System.Drawing.Point(292, 272);
            this.button_AddToConnections.Name = "button_AddToConnections";
            this.button_AddToConnections.Size = new System.Drawing.Size(180, 28);
            this.button_AddToConnections.TabIndex = 4;
            this.button_AddToConnections.Text = "Добавить в список";
            this.button_AddToConnections.Click += new System.EventHandler(this.button_AddToConnections_Click);
            // 
            // FormSearchDevice_SerialLine
            // 
            this.ClientSize = new System.Drawing.Size(484, 312);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDown_AddrFrom);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDown_AddrTo);
            this.Controls.Add(this.button_StartStop);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.listView_Found);
            this.Controls.Add(this.label_State);
            this.Controls.Add(this.button_AddToConnections);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSearchDevice_SerialLine";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Поиск устройств на линии";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSearchDevice_SerialLine_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AddrFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_AddrTo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown_AddrFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_AddrTo;
        private System.Windows.Forms.Button button_StartStop;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.ListView listView_Found;
        private System.Windows.Forms.ColumnHeader columnHeader_Address;
        private System.Windows.Forms.ColumnHeader columnHeader_Type;
        private System.Windows.Forms.ColumnHeader columnHeader_SN;
        private System.Windows.Forms.Label label_State;
        private System.Windows.Forms.Button button_AddToConnections;
    }
}
