using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System;

namespace GALDELIX.Forms
{
    partial class Form_ChangeDevicePassword
    {
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_ExtendedResults = new System.Windows.Forms.Label();
            this.rdbtn_ShowNewPwd1 = new System.Windows.Forms.RadioButton();
            this.label_ChangingResult = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbbx_PwdAccessLevel = new System.Windows.Forms.ComboBox();
            this.btn_SaveToDevice = new System.Windows.Forms.Button();
            this.txbx_PwdNew2 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txbx_PwdNew1 = new System.Windows.Forms.TextBox();
            this.cbbx_DeviceSelector = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_ExtendedResults);
            this.groupBox1.Controls.Add(this.rdbtn_ShowNewPwd1);
            this.groupBox1.Controls.Add(this.label_ChangingResult);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.cbbx_PwdAccessLevel);
            this.groupBox1.Controls.Add(this.btn_SaveToDevice);
            this.groupBox1.Controls.Add(this.txbx_PwdNew2);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txbx_PwdNew1);
            this.groupBox1.Controls.Add(this.cbbx_DeviceSelector);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(16, 15);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(463, 361);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Подключённое устройство:";
            // 
            // label_ExtendedResults
            // 
            this.label_ExtendedResults.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_ExtendedResults.Location = new System.Drawing.Point(9, 245);
            this.label_ExtendedResults.Name = "label_ExtendedResults";
            this.label_ExtendedResults.Size = new System.Drawing.Size(446, 112);
            this.label_ExtendedResults.TabIndex = 15;
            // 
            // rdbtn_ShowNewPwd1
            // 
            this.rdbtn_ShowNewPwd1.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdbtn_ShowNewPwd1.AutoCheck = false;
            this.rdbtn_ShowNewPwd1.Image = global::GALDELIX.Forms.Properties.Resources.eye_closed;
            this.rdbtn_ShowNewPwd1.Location = new System.Drawing.Point(424, 89);
            this.rdbtn_ShowNewPwd1.Name = "rdbtn_ShowNewPwd1";
            this.rdbtn_ShowNewPwd1.Size = new System.Drawing.Size(31, 50);
            this.rdbtn_ShowNewPwd1.TabIndex = 14;
            this.rdbtn_ShowNewPwd1.TabStop = true;
            this.rdbtn_ShowNewPwd1.UseVisualStyleBackColor = true;
            this.rdbtn_ShowNewPwd1.Click += new System.EventHandler(this.rdbtn_ShowNewPwd1_Click);
            // 
            // label_ChangingResult
            // 
            this.label_ChangingResult.BackColor = System.Drawing.SystemColors.Control;
            this.label_ChangingResult.Location = new System.Drawing.Point(9, 210);
            this.label_ChangingResult.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label_ChangingResult.Name = "label_ChangingResult";
            this.label_ChangingResult.Size = new System.Drawing.Size(446, 28);
            this.label_ChangingResult.TabIndex = 12;
            this.label_ChangingResult.Text = "Общий результат операции: не определен";
            this.label_ChangingResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 61);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 16);
            this.label2.TabIndex = 11;
            this.label2.Text = "Уровень доступа:";
            // 
            // cbbx_PwdAccessLevel
            // 
            this.cbbx_PwdAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_PwdAccessLevel.FormattingEnabled = true;
            this.cbbx_PwdAccessLevel.Location = new System.Drawing.Point(146, 58);
            this.cbbx_PwdAccessLevel.Margin = new System.Windows.Forms.Padding(4);
            this.cbbx_PwdAccessLevel.Name = "cbbx_PwdAccessLevel";
            this.cbbx_PwdAccessLevel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbbx_PwdAccessLevel.Size = new System.Drawing.Size(309, 24);
            this.cbbx_PwdAccessLevel.TabIndex = 10;
            this.toolTip1.SetToolTip(this.cbbx_PwdAccessLevel, "Выбор уровня доступа от 0 до 3 (оператор-метролог)");
            this.cbbx_PwdAccessLevel.SelectedIndexChanged += new System.EventHandler(this.cbbx_PwdAccessLevel_SelectedIndexChanged);
            // 
            // btn_SaveToDevice
            // 
            this.btn_SaveToDevice.Enabled = false;
            this.btn_SaveToDevice.Location = new System.Drawing.Point(9, 145);
            this.btn_SaveToDevice.Name = "btn_SaveToDevice";
            this.btn_SaveToDevice.Size = new System.Drawing.Size(447, 58);
            this.btn_SaveToDevice.TabIndex = 8;
            this.btn_SaveToDevice.Text = "Записать в прибор";
            this.btn_SaveToDevice.UseVisualStyleBackColor = true;
            this.btn_SaveToDevice.Click += new System.EventHandler(this.btn_SaveToDevice_Click);
            // 
            // txbx_PwdNew2
            // 
            this.txbx_PwdNew2.Location = new System.Drawing.Point(147, 117);
            this.txbx_PwdNew2.Name = "txbx_PwdNew2";
            this.txbx_PwdNew2.Size = new System.Drawing.Size(271, 22);
            this.txbx_PwdNew2.TabIndex = 7;
            this.toolTip1.SetToolTip(this.txbx_PwdNew2, "Повторный ввод нового пароля");
            this.txbx_PwdNew2.TextChanged += new System.EventHandler(this.txbx_PwdNew2_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 120);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(117, 16);
            this.label4.TabIndex = 6;
            this.label4.Text = "Подтверждение:";
            // 
            // txbx_PwdNew1
            // 
            this.txbx_PwdNew1.Location = new System.Drawing.Point(147, 89);
            this.txbx_PwdNew1.Name = "txbx_PwdNew1";
            this.txbx_PwdNew1.Size = new System.Drawing.Size(271, 22);
            this.txbx_PwdNew1.TabIndex = 5;
            this.toolTip1.SetToolTip(this.txbx_PwdNew1, "Поле ввода нового пароля");
            this.txbx_PwdNew1.TextChanged += new System.EventHandler(this.txbx_PwdNew2_TextChanged);
            // 
            // cbbx_DeviceSelector
            // 
            this.cbbx_DeviceSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbbx_DeviceSelector.FormattingEnabled = true;
            this.cbbx_DeviceSelector.Location = new System.Drawing.Point(8, 23);
            this.cbbx_DeviceSelector.Margin = new System.Windows.Forms.Padding(4);
            this.cbbx_DeviceSelector.Name = "cbbx_DeviceSelector";
            this.cbbx_DeviceSelector.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbbx_DeviceSelector.Size = new System.Drawing.Size(447, 24);
            this.cbbx_DeviceSelector.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cbbx_DeviceSelector, "Выбор прибора из подключённых");
            this.cbbx_DeviceSelector.SelectedIndexChanged += new System.EventHandler(this.cbbx_DeviceSelector_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 92);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 16);
            this.label3.TabIndex = 2;
            this.label3.Text = "Новый пароль:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 34);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0, 16);
            this.label1.TabIndex = 0;
            // 
            // Form_ChangeDevicePassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(496, 389);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ChangeDevicePassword";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Смена пароля записи параметров";
            this.Load += new System.EventHandler(this.Form_ChangeDevicePassword_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbbx_PwdAccessLevel;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btn_SaveToDevice;
        private System.Windows.Forms.TextBox txbx_PwdNew2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txbx_PwdNew1;
        private System.Windows.Forms.ComboBox cbbx_DeviceSelector;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private Label label2;
        private Label label_ChangingResult;
        private RadioButton rdbtn_ShowNewPwd1;
        private Label label_ExtendedResults;
    }
}
