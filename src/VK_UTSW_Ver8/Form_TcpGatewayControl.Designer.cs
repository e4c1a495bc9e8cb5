using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8 {
	partial class Form_TcpGatewayControl {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.comboBox_EthIFaces = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.numericUpDown_Port = new System.Windows.Forms.NumericUpDown();
			this.radioButtonOn = new System.Windows.Forms.RadioButton();
			this.radioButtonOff = new System.Windows.Forms.RadioButton();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.checkBox_Autostart = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).BeginInit();
			this.SuspendLayout();
			// 
			// comboBox_EthIFaces
			// 
			this.comboBox_EthIFaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox_EthIFaces.FormattingEnabled = true;
			this.comboBox_EthIFaces.Location = new System.Drawing.Point(230, 12);
			this.comboBox_EthIFaces.Name = "comboBox_EthIFaces";
			this.comboBox_EthIFaces.Size = new System.Drawing.Size(282, 24);
			this.comboBox_EthIFaces.TabIndex = 9;
			this.comboBox_EthIFaces.DropDown += new System.EventHandler(this.comboBox_EthIFaces_DropDown);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(141, 15);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(83, 17);
			this.label8.TabIndex = 8;
			this.label8.Text = "Интерфейс";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(141, 53);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(41, 17);
			this.label1.TabIndex = 8;
			this.label1.Text = "Порт";
			// 
			// numericUpDown_Port
			// 
			this.numericUpDown_Port.Location = new System.Drawing.Point(230, 51);
			this.numericUpDown_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.numericUpDown_Port.Minimum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			this.numericUpDown_Port.Name = "numericUpDown_Port";
			this.numericUpDown_Port.Size = new System.Drawing.Size(86, 23);
			this.numericUpDown_Port.TabIndex = 10;
			this.numericUpDown_Port.Value = new decimal(new int[] {
            5000,
            0,
            0,
            0});
			// 
			// radioButtonOn
			// 
			this.radioButtonOn.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonOn.Location = new System.Drawing.Point(12, 8);
			this.radioButtonOn.Name = "radioButtonOn";
			this.radioButtonOn.Size = new System.Drawing.Size(110, 34);
			this.radioButtonOn.TabIndex = 11;
			this.radioButtonOn.TabStop = true;
			this.radioButtonOn.Text = "Включить";
			this.radioButtonOn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.radioButtonOn.UseVisualStyleBackColor = true;
			this.radioButtonOn.CheckedChanged += new System.EventHandler(this.checkBox_GatewayOnOff_CheckedChanged);
			// 
			// radioButtonOff
			// 
			this.radioButtonOff.Appearance = System.Windows.Forms.Appearance.Button;
			this.radioButtonOff.Enabled = false;
			this.radioButtonOff.Location = new System.Drawing.Point(12, 48);
			this.radioButtonOff.Name = "radioButtonOff";
			this.radioButtonOff.Size = new System.Drawing.Size(110, 34);
			this.radioButtonOff.TabIndex = 11;
			this.radioButtonOff.TabStop = true;
			this.radioButtonOff.Text = "Отключить";
			this.radioButtonOff.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.radioButtonOff.UseVisualStyleBackColor = true;
			this.radioButtonOff.CheckedChanged += new System.EventHandler(this.checkBox_GatewayOnOff_CheckedChanged);
			// 
			// timer1
			// 
			this.timer1.Interval = 333;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// checkBox_Autostart
			// 
			this.checkBox_Autostart.AutoSize = true;
			this.checkBox_Autostart.Location = new System.Drawing.Point(141, 88);
			this.checkBox_Autostart.Name = "checkBox_Autostart";
			this.checkBox_Autostart.Size = new System.Drawing.Size(292, 21);
			this.checkBox_Autostart.TabIndex = 12;
			this.checkBox_Autostart.Text = "Включать шлюз при запуске программы";
			this.checkBox_Autostart.UseVisualStyleBackColor = true;
			// 
			// Form_TcpGatewayControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(519, 117);
			this.Controls.Add(this.checkBox_Autostart);
			this.Controls.Add(this.radioButtonOff);
			this.Controls.Add(this.radioButtonOn);
			this.Controls.Add(this.numericUpDown_Port);
			this.Controls.Add(this.comboBox_EthIFaces);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label8);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "Form_TcpGatewayControl";
			this.Text = "Шлюз (TCP) обмена данными с приборами";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_TcpGatewayControl_FormClosing);
			this.Load += new System.EventHandler(this.Form_TcpGatewayControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		private ComboBox comboBox_EthIFaces;
		private Label label8;
		private Label label1;
		private NumericUpDown numericUpDown_Port;
		private RadioButton radioButtonOn;
		private RadioButton radioButtonOff;
		private Timer timer1;
		private CheckBox checkBox_Autostart;
	}
}
