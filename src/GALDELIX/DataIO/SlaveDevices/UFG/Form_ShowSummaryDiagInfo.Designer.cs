namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class Form_ShowSummaryDiagInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_ShowSummaryDiagInfo));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label_Device_StateOfZc = new System.Windows.Forms.Label();
            this.label_Device_ROM = new System.Windows.Forms.Label();
            this.label_Device_BatVoltage = new System.Windows.Forms.Label();
            this.label_Device_BatLev = new System.Windows.Forms.Label();
            this.label_Device_Umcu = new System.Windows.Forms.Label();
            this.label_Device_Tmcu = new System.Windows.Forms.Label();
            this.label_Device_Alarms = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label_FlowRate = new System.Windows.Forms.Label();
            this.label_Flow_Rays = new System.Windows.Forms.Label();
            this.label_Flow_Mean = new System.Windows.Forms.Label();
            this.label_Flow_Swirl = new System.Windows.Forms.Label();
            this.label_Flow_Simmetry = new System.Windows.Forms.Label();
            this.label_Flow_Profile = new System.Windows.Forms.Label();
            this.label_DiagResult = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_CheckSound_OK = new System.Windows.Forms.Label();
            this.label_SensSound_PiezoOK = new System.Windows.Forms.Label();
            this.label_SensSound_NoErrors = new System.Windows.Forms.Label();
            this.label_SensSound_AllRaysOK = new System.Windows.Forms.Label();
            this.label_SensSound_SNR = new System.Windows.Forms.Label();
            this.label_SensSound_AGC = new System.Windows.Forms.Label();
            this.label_SensSound_DeltaVs = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label_SensPT_PValue = new System.Windows.Forms.Label();
            this.label_SensPT_TValue = new System.Windows.Forms.Label();
            this.label_SensPT_TOn = new System.Windows.Forms.Label();
            this.label_SensPT_POn = new System.Windows.Forms.Label();
            this.label_State_Undef = new System.Windows.Forms.Label();
            this.label_DeviceWarning = new System.Windows.Forms.Label();
            this.label_DeviceAlarm = new System.Windows.Forms.Label();
            this.label_SensorAlarm = new System.Windows.Forms.Label();
            this.label_Sensor_Off = new System.Windows.Forms.Label();
            this.label_SensorOn = new System.Windows.Forms.Label();
            this.label_DeviceOK = new System.Windows.Forms.Label();
            this.button_CLoseForm = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.groupBox4);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.label_DiagResult);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.label_State_Undef);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceWarning);
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceAlarm);
            this.splitContainer1.Panel2.Controls.Add(this.label_SensorAlarm);
            this.splitContainer1.Panel2.Controls.Add(this.label_Sensor_Off);
            this.splitContainer1.Panel2.Controls.Add(this.label_SensorOn);
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceOK);
            this.splitContainer1.Panel2.Controls.Add(this.button_CLoseForm);
            this.splitContainer1.Size = new System.Drawing.Size(629, 619);
            this.splitContainer1.SplitterDistance = 533;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label_Device_StateOfZc);
            this.groupBox4.Controls.Add(this.label_Device_ROM);
            this.groupBox4.Controls.Add(this.label_Device_BatVoltage);
            this.groupBox4.Controls.Add(this.label_Device_BatLev);
            this.groupBox4.Controls.Add(this.label_Device_Umcu);
            this.groupBox4.Controls.Add(this.label_Device_Tmcu);
            this.groupBox4.Controls.Add(this.label_Device_Alarms);
            this.groupBox4.Location = new System.Drawing.Point(319, 15);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(300, 269);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Состояние устройства";
            // 
            // label_Device_StateOfZc
            // 
            this.label_Device_StateOfZc.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_StateOfZc.Location = new System.Drawing.Point(6, 235);
            this.label_Device_StateOfZc.Name = "label_Device_StateOfZc";
            this.label_Device_StateOfZc.Size = new System.Drawing.Size(285, 28);
            this.label_Device_StateOfZc.TabIndex = 26;
            this.label_Device_StateOfZc.Text = "Вычисление Ксж доступно";
            this.label_Device_StateOfZc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_ROM
            // 
            this.label_Device_ROM.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_ROM.Location = new System.Drawing.Point(6, 200);
            this.label_Device_ROM.Name = "label_Device_ROM";
            this.label_Device_ROM.Size = new System.Drawing.Size(285, 28);
            this.label_Device_ROM.TabIndex = 25;
            this.label_Device_ROM.Text = "Работоспособность ПЗУ";
            this.label_Device_ROM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_BatVoltage
            // 
            this.label_Device_BatVoltage.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_BatVoltage.Location = new System.Drawing.Point(6, 165);
            this.label_Device_BatVoltage.Name = "label_Device_BatVoltage";
            this.label_Device_BatVoltage.Size = new System.Drawing.Size(285, 28);
            this.label_Device_BatVoltage.TabIndex = 24;
            this.label_Device_BatVoltage.Text = "Напряжение на батарее питания";
            this.label_Device_BatVoltage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_BatLev
            // 
            this.label_Device_BatLev.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_BatLev.Location = new System.Drawing.Point(6, 130);
            this.label_Device_BatLev.Name = "label_Device_BatLev";
            this.label_Device_BatLev.Size = new System.Drawing.Size(285, 28);
            this.label_Device_BatLev.TabIndex = 23;
            this.label_Device_BatLev.Text = "Остаточный заряд батареи";
            this.label_Device_BatLev.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_Umcu
            // 
            this.label_Device_Umcu.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_Umcu.Location = new System.Drawing.Point(6, 95);
            this.label_Device_Umcu.Name = "label_Device_Umcu";
            this.label_Device_Umcu.Size = new System.Drawing.Size(285, 28);
            this.label_Device_Umcu.TabIndex = 23;
            this.label_Device_Umcu.Text = "Напряжение питания МК";
            this.label_Device_Umcu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_Tmcu
            // 
            this.label_Device_Tmcu.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_Tmcu.Location = new System.Drawing.Point(6, 60);
            this.label_Device_Tmcu.Name = "label_Device_Tmcu";
            this.label_Device_Tmcu.Size = new System.Drawing.Size(285, 28);
            this.label_Device_Tmcu.TabIndex = 23;
            this.label_Device_Tmcu.Text = "Температура МК";
            this.label_Device_Tmcu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Device_Alarms
            // 
            this.label_Device_Alarms.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Device_Alarms.Location = new System.Drawing.Point(6, 25);
            this.label_Device_Alarms.Name = "label_Device_Alarms";
            this.label_Device_Alarms.Size = new System.Drawing.Size(285, 28);
            this.label_Device_Alarms.TabIndex = 3;
            this.label_Device_Alarms.Text = "Активные тревоги отсутствуют";
            this.label_Device_Alarms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label_FlowRate);
            this.groupBox3.Controls.Add(this.label_Flow_Rays);
            this.groupBox3.Controls.Add(this.label_Flow_Mean);
            this.groupBox3.Controls.Add(this.label_Flow_Swirl);
            this.groupBox3.Controls.Add(this.label_Flow_Simmetry);
            this.groupBox3.Controls.Add(this.label_Flow_Profile);
            this.groupBox3.Location = new System.Drawing.Point(12, 290);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(300, 240);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Свойства потока";
            // 
            // label_FlowRate
            // 
            this.label_FlowRate.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_FlowRate.Location = new System.Drawing.Point(5, 200);
            this.label_FlowRate.Name = "label_FlowRate";
            this.label_FlowRate.Size = new System.Drawing.Size(285, 28);
            this.label_FlowRate.TabIndex = 6;
            this.label_FlowRate.Text = "Объёмный расход";
            this.label_FlowRate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Rays
            // 
            this.label_Flow_Rays.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Flow_Rays.Location = new System.Drawing.Point(6, 130);
            this.label_Flow_Rays.Name = "label_Flow_Rays";
            this.label_Flow_Rays.Size = new System.Drawing.Size(285, 28);
            this.label_Flow_Rays.TabIndex = 5;
            this.label_Flow_Rays.Text = "Равномерность потока";
            this.label_Flow_Rays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Mean
            // 
            this.label_Flow_Mean.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Flow_Mean.Location = new System.Drawing.Point(6, 165);
            this.label_Flow_Mean.Name = "label_Flow_Mean";
            this.label_Flow_Mean.Size = new System.Drawing.Size(285, 28);
            this.label_Flow_Mean.TabIndex = 4;
            this.label_Flow_Mean.Text = "Значение скорости потока";
            this.label_Flow_Mean.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Swirl
            // 
            this.label_Flow_Swirl.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Flow_Swirl.Location = new System.Drawing.Point(6, 95);
            this.label_Flow_Swirl.Name = "label_Flow_Swirl";
            this.label_Flow_Swirl.Size = new System.Drawing.Size(285, 28);
            this.label_Flow_Swirl.TabIndex = 3;
            this.label_Flow_Swirl.Text = "Завихрение";
            this.label_Flow_Swirl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Simmetry
            // 
            this.label_Flow_Simmetry.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Flow_Simmetry.Location = new System.Drawing.Point(6, 60);
            this.label_Flow_Simmetry.Name = "label_Flow_Simmetry";
            this.label_Flow_Simmetry.Size = new System.Drawing.Size(285, 28);
            this.label_Flow_Simmetry.TabIndex = 3;
            this.label_Flow_Simmetry.Text = "Симметрия";
            this.label_Flow_Simmetry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Profile
            // 
            this.label_Flow_Profile.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_Flow_Profile.Location = new System.Drawing.Point(6, 28);
            this.label_Flow_Profile.Name = "label_Flow_Profile";
            this.label_Flow_Profile.Size = new System.Drawing.Size(285, 25);
            this.label_Flow_Profile.TabIndex = 3;
            this.label_Flow_Profile.Text = "Профиль";
            this.label_Flow_Profile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_DiagResult
            // 
            this.label_DiagResult.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_DiagResult.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label_DiagResult.Location = new System.Drawing.Point(467, 478);
            this.label_DiagResult.Name = "label_DiagResult";
            this.label_DiagResult.Size = new System.Drawing.Size(152, 40);
            this.label_DiagResult.TabIndex = 27;
            this.label_DiagResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_CheckSound_OK);
            this.groupBox1.Controls.Add(this.label_SensSound_PiezoOK);
            this.groupBox1.Controls.Add(this.label_SensSound_NoErrors);
            this.groupBox1.Controls.Add(this.label_SensSound_AllRaysOK);
            this.groupBox1.Controls.Add(this.label_SensSound_SNR);
            this.groupBox1.Controls.Add(this.label_SensSound_AGC);
            this.groupBox1.Controls.Add(this.label_SensSound_DeltaVs);
            this.groupBox1.Location = new System.Drawing.Point(12, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 269);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Каналы измерения скорости потока";
            // 
            // label_CheckSound_OK
            // 
            this.label_CheckSound_OK.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label_CheckSound_OK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_CheckSound_OK.Location = new System.Drawing.Point(7, 235);
            this.label_CheckSound_OK.Name = "label_CheckSound_OK";
            this.label_CheckSound_OK.Size = new System.Drawing.Size(285, 28);
            this.label_CheckSound_OK.TabIndex = 5;
            this.label_CheckSound_OK.Text = "Скорость звука и состав газа";
            this.label_CheckSound_OK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_PiezoOK
            // 
            this.label_SensSound_PiezoOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_PiezoOK.Location = new System.Drawing.Point(7, 200);
            this.label_SensSound_PiezoOK.Name = "label_SensSound_PiezoOK";
            this.label_SensSound_PiezoOK.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_PiezoOK.TabIndex = 4;
            this.label_SensSound_PiezoOK.Text = "Загрязнение датчиков";
            this.label_SensSound_PiezoOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_NoErrors
            // 
            this.label_SensSound_NoErrors.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_NoErrors.Location = new System.Drawing.Point(6, 165);
            this.label_SensSound_NoErrors.Name = "label_SensSound_NoErrors";
            this.label_SensSound_NoErrors.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_NoErrors.TabIndex = 4;
            this.label_SensSound_NoErrors.Text = "Кол-во недостоверных измерений";
            this.label_SensSound_NoErrors.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_AllRaysOK
            // 
            this.label_SensSound_AllRaysOK.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_AllRaysOK.Location = new System.Drawing.Point(6, 130);
            this.label_SensSound_AllRaysOK.Name = "label_SensSound_AllRaysOK";
            this.label_SensSound_AllRaysOK.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_AllRaysOK.TabIndex = 4;
            this.label_SensSound_AllRaysOK.Text = "Все лучи активны";
            this.label_SensSound_AllRaysOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_SNR
            // 
            this.label_SensSound_SNR.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_SNR.Location = new System.Drawing.Point(6, 95);
            this.label_SensSound_SNR.Name = "label_SensSound_SNR";
            this.label_SensSound_SNR.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_SNR.TabIndex = 4;
            this.label_SensSound_SNR.Text = "Отношение сигнал/шум";
            this.label_SensSound_SNR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_AGC
            // 
            this.label_SensSound_AGC.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_AGC.Location = new System.Drawing.Point(6, 60);
            this.label_SensSound_AGC.Name = "label_SensSound_AGC";
            this.label_SensSound_AGC.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_AGC.TabIndex = 4;
            this.label_SensSound_AGC.Text = "Коэффициент усиления";
            this.label_SensSound_AGC.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_DeltaVs
            // 
            this.label_SensSound_DeltaVs.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensSound_DeltaVs.Location = new System.Drawing.Point(6, 25);
            this.label_SensSound_DeltaVs.Name = "label_SensSound_DeltaVs";
            this.label_SensSound_DeltaVs.Size = new System.Drawing.Size(285, 28);
            this.label_SensSound_DeltaVs.TabIndex = 4;
            this.label_SensSound_DeltaVs.Text = "Отклонение скорости звука";
            this.label_SensSound_DeltaVs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(319, 478);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(106, 40);
            this.label2.TabIndex = 26;
            this.label2.Text = "Результат\r\nдиагностики";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label_SensPT_PValue);
            this.groupBox2.Controls.Add(this.label_SensPT_TValue);
            this.groupBox2.Controls.Add(this.label_SensPT_TOn);
            this.groupBox2.Controls.Add(this.label_SensPT_POn);
            this.groupBox2.Location = new System.Drawing.Point(319, 290);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(300, 176);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Каналы измерения давл. и температуры";
            // 
            // label_SensPT_PValue
            // 
            this.label_SensPT_PValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensPT_PValue.Location = new System.Drawing.Point(6, 130);
            this.label_SensPT_PValue.Name = "label_SensPT_PValue";
            this.label_SensPT_PValue.Size = new System.Drawing.Size(285, 28);
            this.label_SensPT_PValue.TabIndex = 3;
            this.label_SensPT_PValue.Text = "Давление среды";
            this.label_SensPT_PValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_TValue
            // 
            this.label_SensPT_TValue.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensPT_TValue.Location = new System.Drawing.Point(6, 95);
            this.label_SensPT_TValue.Name = "label_SensPT_TValue";
            this.label_SensPT_TValue.Size = new System.Drawing.Size(285, 28);
            this.label_SensPT_TValue.TabIndex = 3;
            this.label_SensPT_TValue.Text = "Температура среды";
            this.label_SensPT_TValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_TOn
            // 
            this.label_SensPT_TOn.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensPT_TOn.Location = new System.Drawing.Point(6, 60);
            this.label_SensPT_TOn.Name = "label_SensPT_TOn";
            this.label_SensPT_TOn.Size = new System.Drawing.Size(285, 28);
            this.label_SensPT_TOn.TabIndex = 3;
            this.label_SensPT_TOn.Text = "Датчик температуры";
            this.label_SensPT_TOn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_POn
            // 
            this.label_SensPT_POn.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_SensPT_POn.Location = new System.Drawing.Point(6, 28);
            this.label_SensPT_POn.Name = "label_SensPT_POn";
            this.label_SensPT_POn.Size = new System.Drawing.Size(285, 28);
            this.label_SensPT_POn.TabIndex = 3;
            this.label_SensPT_POn.Text = "Датчик давления";
            this.label_SensPT_POn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_State_Undef
            // 
            this.label_State_Undef.Image = ((System.Drawing.Image)(resources.GetObject("label_State_Undef.Image")));
            this.label_State_Undef.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_State_Undef.Location = new System.Drawing.Point(308, 440);
            this.label_State_Undef.Name = "label_State_Undef";
            this.label_State_Undef.Size = new System.Drawing.Size(144, 28);
            this.label_State_Undef.TabIndex = 30;
            this.label_State_Undef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_State_Undef.Visible = false;
            // 
            // label_DeviceWarning
            // 
            this.label_DeviceWarning.Image = ((System.Drawing.Image)(resources.GetObject("label_DeviceWarning.Image")));
            this.label_DeviceWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_DeviceWarning.Location = new System.Drawing.Point(159, 4);
            this.label_DeviceWarning.Name = "label_DeviceWarning";
            this.label_DeviceWarning.Size = new System.Drawing.Size(144, 28);
            this.label_DeviceWarning.TabIndex = 29;
            this.label_DeviceWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_DeviceAlarm
            // 
            this.label_DeviceAlarm.Image = ((System.Drawing.Image)(resources.GetObject("label_DeviceAlarm.Image")));
            this.label_DeviceAlarm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_DeviceAlarm.Location = new System.Drawing.Point(312, 4);
            this.label_DeviceAlarm.Name = "label_DeviceAlarm";
            this.label_DeviceAlarm.Size = new System.Drawing.Size(144, 28);
            this.label_DeviceAlarm.TabIndex = 28;
            this.label_DeviceAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensorAlarm
            // 
            this.label_SensorAlarm.Image = ((System.Drawing.Image)(resources.GetObject("label_SensorAlarm.Image")));
            this.label_SensorAlarm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_SensorAlarm.Location = new System.Drawing.Point(312, 41);
            this.label_SensorAlarm.Name = "label_SensorAlarm";
            this.label_SensorAlarm.Size = new System.Drawing.Size(144, 28);
            this.label_SensorAlarm.TabIndex = 3;
            this.label_SensorAlarm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_Sensor_Off
            // 
            this.label_Sensor_Off.Image = ((System.Drawing.Image)(resources.GetObject("label_Sensor_Off.Image")));
            this.label_Sensor_Off.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_Sensor_Off.Location = new System.Drawing.Point(159, 41);
            this.label_Sensor_Off.Name = "label_Sensor_Off";
            this.label_Sensor_Off.Size = new System.Drawing.Size(144, 28);
            this.label_Sensor_Off.TabIndex = 3;
            this.label_Sensor_Off.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_SensorOn
            // 
            this.label_SensorOn.Image = ((System.Drawing.Image)(resources.GetObject("label_SensorOn.Image")));
            this.label_SensorOn.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_SensorOn.Location = new System.Drawing.Point(6, 41);
            this.label_SensorOn.Name = "label_SensorOn";
            this.label_SensorOn.Size = new System.Drawing.Size(144, 28);
            this.label_SensorOn.TabIndex = 3;
            this.label_SensorOn.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_DeviceOK
            // 
            this.label_DeviceOK.Image = ((System.Drawing.Image)(resources.GetObject("label_DeviceOK.Image")));
            this.label_DeviceOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_DeviceOK.Location = new System.Drawing.Point(6, 4);
            this.label_DeviceOK.Name = "label_DeviceOK";
            this.label_DeviceOK.Size = new System.Drawing.Size(144, 28);
            this.label_DeviceOK.TabIndex = 1;
            this.label_DeviceOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_CLoseForm
            // 
            this.button_CLoseForm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_CLoseForm.Image = ((System.Drawing.Image)(resources.GetObject("button_CLoseForm.Image")));
            this.button_CLoseForm.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_CLoseForm.Location = new System.Drawing.Point(487, 21);
            this.button_CLoseForm.Margin = new System.Windows.Forms.Padding(4);
            this.button_CLoseForm.Name = "button_CLoseForm";
            this.button_CLoseForm.Size = new System.Drawing.Size(131, 40);
            this.button_CLoseForm.TabIndex = 0;
            this.button_CLoseForm.Text = "Закрыть";
            this.button_CLoseForm.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button_CLoseForm.UseVisualStyleBackColor = true;
            this.button_CLoseForm.Click += new System.EventHandler(this.button_CLoseForm_Click);
            // 
            // Form_ShowSummaryDiagInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_CLoseForm;
            this.ClientSize = new System.Drawing.Size(629, 619);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ShowSummaryDiagInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Результаты диагностики ультразвукового расходомера-счётчика газа";
            this.Load += new System.EventHandler(this.Form_ShowSummaryDiagInfo_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Button button_CLoseForm;
        private System.Windows.Forms.Label label_SensorOn;
        private System.Windows.Forms.Label label_DeviceOK;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label_DiagResult;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label_Flow_Swirl;
        private System.Windows.Forms.Label label_Flow_Simmetry;
        private System.Windows.Forms.Label label_Flow_Profile;
        private System.Windows.Forms.Label label_DeviceWarning;
        private System.Windows.Forms.Label label_DeviceAlarm;
        private System.Windows.Forms.Label label_Flow_Rays;
        private System.Windows.Forms.Label label_Flow_Mean;
        private System.Windows.Forms.Label label_Sensor_Off;
        private System.Windows.Forms.Label label_SensorAlarm;
        private System.Windows.Forms.Label label_Device_Alarms;
        private System.Windows.Forms.Label label_Device_BatLev;
        private System.Windows.Forms.Label label_Device_Umcu;
        private System.Windows.Forms.Label label_Device_Tmcu;
        private System.Windows.Forms.Label label_SensPT_PValue;
        private System.Windows.Forms.Label label_SensPT_TValue;
        private System.Windows.Forms.Label label_SensPT_TOn;
        private System.Windows.Forms.Label label_SensPT_POn;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label_SensSound_SNR;
        private System.Windows.Forms.Label label_SensSound_AGC;
        private System.Windows.Forms.Label label_SensSound_DeltaVs;
        private System.Windows.Forms.Label label_SensSound_AllRaysOK;
        private System.Windows.Forms.Label label_State_Undef;
        private System.Windows.Forms.Label label_Device_BatVoltage;
        private System.Windows.Forms.Label label_FlowRate;
        private System.Windows.Forms.Label label_Device_ROM;
        private System.Windows.Forms.Label label_SensSound_PiezoOK;
        private System.Windows.Forms.Label label_SensSound_NoErrors;
        private System.Windows.Forms.Label label_CheckSound_OK;
        private System.Windows.Forms.Label label_Device_StateOfZc;
    }
}
