namespace VK_UTSW_Ver8 {
  partial class FormMainSettings {
    /// <summary>
    /// Обязательная переменная конструктора.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose(bool disposing) {
      if(disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Код, автоматически созданный конструктором форм Windows

    /// <summary>
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMainSettings));
            this.checkBoxAutoConnect = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxLoadAdditionalSerialPortsInfo = new System.Windows.Forms.CheckBox();
            this.checkBoxUseReadAfterClick_OnStart = new System.Windows.Forms.CheckBox();
            this.checkBoxClearVariablesValues_OnBeginRead = new System.Windows.Forms.CheckBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.buttonSelectTypesOfDevices = new System.Windows.Forms.Button();
            this.button_RoleOfOperator = new System.Windows.Forms.Button();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButton_LC_ENG = new System.Windows.Forms.RadioButton();
            this.radioButton_LC_RUS = new System.Windows.Forms.RadioButton();
            this.radioButton_LC_Win = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_HostNameQRCode = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.groupBox7.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxAutoConnect
            // 
            this.checkBoxAutoConnect.AutoSize = true;
            this.checkBoxAutoConnect.Location = new System.Drawing.Point(18, 19);
            this.checkBoxAutoConnect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxAutoConnect.Name = "checkBoxAutoConnect";
            this.checkBoxAutoConnect.Size = new System.Drawing.Size(546, 24);
            this.checkBoxAutoConnect.TabIndex = 1;
            this.checkBoxAutoConnect.Text = "Подключаться к устройству автоматически при запуске программы";
            this.checkBoxAutoConnect.UseVisualStyleBackColor = true;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(509, 470);
            this.buttonOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(134, 49);
            this.buttonOk.TabIndex = 13;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(509, 409);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(134, 49);
            this.buttonCancel.TabIndex = 12;
            this.buttonCancel.Text = "Отмена";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxLoadAdditionalSerialPortsInfo
            // 
            this.checkBoxLoadAdditionalSerialPortsInfo.AutoSize = true;
            this.checkBoxLoadAdditionalSerialPortsInfo.Location = new System.Drawing.Point(18, 118);
            this.checkBoxLoadAdditionalSerialPortsInfo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxLoadAdditionalSerialPortsInfo.Name = "checkBoxLoadAdditionalSerialPortsInfo";
            this.checkBoxLoadAdditionalSerialPortsInfo.Size = new System.Drawing.Size(630, 24);
            this.checkBoxLoadAdditionalSerialPortsInfo.TabIndex = 4;
            this.checkBoxLoadAdditionalSerialPortsInfo.Text = "Загружать доп. информацию о COM-портах (может вызывать \"зависание\" ПО!)";
            this.checkBoxLoadAdditionalSerialPortsInfo.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseReadAfterClick_OnStart
            // 
            this.checkBoxUseReadAfterClick_OnStart.AutoSize = true;
            this.checkBoxUseReadAfterClick_OnStart.Location = new System.Drawing.Point(18, 154);
            this.checkBoxUseReadAfterClick_OnStart.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxUseReadAfterClick_OnStart.Name = "checkBoxUseReadAfterClick_OnStart";
            this.checkBoxUseReadAfterClick_OnStart.Size = new System.Drawing.Size(575, 24);
            this.checkBoxUseReadAfterClick_OnStart.TabIndex = 5;
            this.checkBoxUseReadAfterClick_OnStart.Text = "Активировать при старте возможность чтения параметров при выборе";
            this.checkBoxUseReadAfterClick_OnStart.UseVisualStyleBackColor = true;
            // 
            // checkBoxClearVariablesValues_OnBeginRead
            // 
            this.checkBoxClearVariablesValues_OnBeginRead.AutoSize = true;
            this.checkBoxClearVariablesValues_OnBeginRead.Location = new System.Drawing.Point(18, 189);
            this.checkBoxClearVariablesValues_OnBeginRead.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.checkBoxClearVariablesValues_OnBeginRead.Name = "checkBoxClearVariablesValues_OnBeginRead";
            this.checkBoxClearVariablesValues_OnBeginRead.Size = new System.Drawing.Size(454, 24);
            this.checkBoxClearVariablesValues_OnBeginRead.TabIndex = 6;
            this.checkBoxClearVariablesValues_OnBeginRead.Text = "Очищать значение переменной при начале считывания";
            this.checkBoxClearVariablesValues_OnBeginRead.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(13, 406);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(489, 111);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Пароли";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(12, 69);
            this.radioButton2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(332, 24);
            this.radioButton2.TabIndex = 0;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "Запоминать до отключения устройства";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(12, 34);
            this.radioButton1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(421, 24);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "Не запоминать (запрос пароля при необходимости)";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 225);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(499, 20);
            this.label1.TabIndex = 7;
            this.label1.Text = "Кол-во пакетов без ответа до состояния \"Нестабильный опрос\"";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new System.Drawing.Point(581, 222);
            this.numericUpDown1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(54, 26);
            this.numericUpDown1.TabIndex = 8;
            this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonSelectTypesOfDevices
            // 
            this.buttonSelectTypesOfDevices.Location = new System.Drawing.Point(46, 53);
            this.buttonSelectTypesOfDevices.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonSelectTypesOfDevices.Name = "buttonSelectTypesOfDevices";
            this.buttonSelectTypesOfDevices.Size = new System.Drawing.Size(250, 50);
            this.buttonSelectTypesOfDevices.TabIndex = 2;
            this.buttonSelectTypesOfDevices.Text = "Типы устройств";
            this.buttonSelectTypesOfDevices.UseVisualStyleBackColor = true;
            this.buttonSelectTypesOfDevices.Click += new System.EventHandler(this.button6_Click);
            // 
            // button_RoleOfOperator
            // 
            this.button_RoleOfOperator.Location = new System.Drawing.Point(343, 53);
            this.button_RoleOfOperator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_RoleOfOperator.Name = "button_RoleOfOperator";
            this.button_RoleOfOperator.Size = new System.Drawing.Size(250, 50);
            this.button_RoleOfOperator.TabIndex = 3;
            this.button_RoleOfOperator.Text = "Роль оператора";
            this.button_RoleOfOperator.UseVisualStyleBackColor = true;
            this.button_RoleOfOperator.Click += new System.EventHandler(this.button_RoleOfOperator_Click);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.radioButton_LC_ENG);
            this.groupBox7.Controls.Add(this.radioButton_LC_RUS);
            this.groupBox7.Controls.Add(this.radioButton_LC_Win);
            this.groupBox7.Location = new System.Drawing.Point(13, 293);
            this.groupBox7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.groupBox7.Size = new System.Drawing.Size(489, 110);
            this.groupBox7.TabIndex = 10;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Локализация";
            // 
            // radioButton_LC_ENG
            // 
            this.radioButton_LC_ENG.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_LC_ENG.Image = ((System.Drawing.Image)(resources.GetObject("radioButton_LC_ENG.Image")));
            this.radioButton_LC_ENG.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_LC_ENG.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_LC_ENG.Location = new System.Drawing.Point(329, 30);
            this.radioButton_LC_ENG.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioButton_LC_ENG.Name = "radioButton_LC_ENG";
            this.radioButton_LC_ENG.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.radioButton_LC_ENG.Size = new System.Drawing.Size(150, 70);
            this.radioButton_LC_ENG.TabIndex = 0;
            this.radioButton_LC_ENG.TabStop = true;
            this.radioButton_LC_ENG.Text = "ENG";
            this.radioButton_LC_ENG.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButton_LC_ENG.UseVisualStyleBackColor = true;
            this.radioButton_LC_ENG.CheckedChanged += new System.EventHandler(this.radioButton_LC_X_CheckedChanged);
            // 
            // radioButton_LC_RUS
            // 
            this.radioButton_LC_RUS.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_LC_RUS.Image = ((System.Drawing.Image)(resources.GetObject("radioButton_LC_RUS.Image")));
            this.radioButton_LC_RUS.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_LC_RUS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_LC_RUS.Location = new System.Drawing.Point(170, 30);
            this.radioButton_LC_RUS.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioButton_LC_RUS.Name = "radioButton_LC_RUS";
            this.radioButton_LC_RUS.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.radioButton_LC_RUS.Size = new System.Drawing.Size(150, 70);
            this.radioButton_LC_RUS.TabIndex = 0;
            this.radioButton_LC_RUS.TabStop = true;
            this.radioButton_LC_RUS.Text = "RUS";
            this.radioButton_LC_RUS.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButton_LC_RUS.UseVisualStyleBackColor = true;
            this.radioButton_LC_RUS.CheckedChanged += new System.EventHandler(this.radioButton_LC_X_CheckedChanged);
            // 
            // radioButton_LC_Win
            // 
            this.radioButton_LC_Win.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_LC_Win.Image = ((System.Drawing.Image)(resources.GetObject("radioButton_LC_Win.Image")));
            this.radioButton_LC_Win.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.radioButton_LC_Win.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButton_LC_Win.Location = new System.Drawing.Point(11, 30);
            this.radioButton_LC_Win.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioButton_LC_Win.Name = "radioButton_LC_Win";
            this.radioButton_LC_Win.Padding = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.radioButton_LC_Win.Size = new System.Drawing.Size(150, 70);
            this.radioButton_LC_Win.TabIndex = 0;
            this.radioButton_LC_Win.TabStop = true;
            this.radioButton_LC_Win.Text = "Система";
            this.radioButton_LC_Win.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.radioButton_LC_Win.UseVisualStyleBackColor = true;
            this.radioButton_LC_Win.CheckedChanged += new System.EventHandler(this.radioButton_LC_X_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 263);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(225, 20);
            this.label2.TabIndex = 14;
            this.label2.Text = "Хост с данными по QR-коду:";
            // 
            // textBox_HostNameQRCode
            // 
            this.textBox_HostNameQRCode.Location = new System.Drawing.Point(253, 260);
            this.textBox_HostNameQRCode.Name = "textBox_HostNameQRCode";
            this.textBox_HostNameQRCode.Size = new System.Drawing.Size(382, 26);
            this.textBox_HostNameQRCode.TabIndex = 9;
            this.textBox_HostNameQRCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // FormMainSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(654, 531);
            this.Controls.Add(this.textBox_HostNameQRCode);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox7);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.checkBoxClearVariablesValues_OnBeginRead);
            this.Controls.Add(this.checkBoxUseReadAfterClick_OnStart);
            this.Controls.Add(this.checkBoxLoadAdditionalSerialPortsInfo);
            this.Controls.Add(this.button_RoleOfOperator);
            this.Controls.Add(this.buttonSelectTypesOfDevices);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxAutoConnect);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(670, 570);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(670, 570);
            this.Name = "FormMainSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройки программы";
            this.Load += new System.EventHandler(this.FormMainSettings_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.CheckBox checkBoxAutoConnect;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.CheckBox checkBoxLoadAdditionalSerialPortsInfo;
    private System.Windows.Forms.CheckBox checkBoxUseReadAfterClick_OnStart;
    private System.Windows.Forms.CheckBox checkBoxClearVariablesValues_OnBeginRead;
    private System.Windows.Forms.ColorDialog colorDialog1;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton radioButton2;
    private System.Windows.Forms.RadioButton radioButton1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numericUpDown1;
    private System.Windows.Forms.Button buttonSelectTypesOfDevices;
    private System.Windows.Forms.Button button_RoleOfOperator;
    private System.Windows.Forms.GroupBox groupBox7;
    private System.Windows.Forms.RadioButton radioButton_LC_ENG;
    private System.Windows.Forms.RadioButton radioButton_LC_RUS;
    private System.Windows.Forms.RadioButton radioButton_LC_Win;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.TextBox textBox_HostNameQRCode;
  }
}
