using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class UserControl_RenladexDevice_v3 : UserControl
    {
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControl_RenladexDevice_v3));
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine11 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine12 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine13 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine14 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine15 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title3 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea4 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine16 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title4 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea5 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine17 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine18 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Series series5 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series6 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title5 = new System.Windows.Forms.DataVisualization.Charting.Title();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea6 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine19 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine20 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine21 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.StripLine stripLine22 = new System.Windows.Forms.DataVisualization.Charting.StripLine();
            System.Windows.Forms.DataVisualization.Charting.Series series7 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series8 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Title title6 = new System.Windows.Forms.DataVisualization.Charting.Title();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            toolStripMenuItem_VFlow = new ToolStripMenuItem();
            toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            показатьЭпюруПотокаToolStripMenuItem = new ToolStripMenuItem();
            groupBox2 = new GroupBox();
            label_TF = new Label();
            label_SF = new Label();
            label_PF = new Label();
            aGauge_Swirl = new AGaugeApp.AGauge();
            aGauge_Symmetry = new AGaugeApp.AGauge();
            aGauge_Profile = new AGaugeApp.AGauge();
            imageList2 = new ImageList(components);
            groupBox1 = new GroupBox();
            dataGridViewRaysProps = new DataGridView();
            Column_RayN = new DataGridViewTextBoxColumn();
            Column_RayState = new DataGridViewTextBoxColumn();
            Column_SNR = new DataGridViewTextBoxColumn();
            Column_AGC = new DataGridViewTextBoxColumn();
            ColumnVsos = new DataGridViewTextBoxColumn();
            groupBox5 = new GroupBox();
            aGauge_CheckVss = new AGaugeApp.AGauge();
            label_GasMixAlarm = new Label();
            label3 = new Label();
            label8 = new Label();
            label_Vss_meas = new Label();
            label_Vss_rerr = new Label();
            label_Vss_calc = new Label();
            label4 = new Label();
            toolStrip1 = new System.Windows.Forms.ToolStrip();
            toolStripSplitButton1 = new ToolStripSplitButton();
            каталогДляСохраненияToolStripMenuItem = new ToolStripMenuItem();
            создатьЭталонныйФайлToolStripMenuItem = new ToolStripMenuItem();
            создатьФайлДиагностикиToolStripMenuItem = new ToolStripMenuItem();
            сравнительнаяДиагностикаToolStripMenuItem = new ToolStripMenuItem();
            расширеннаяДиагностикаToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            показатьЭпюруПотокаToolStripMenuItem1 = new ToolStripMenuItem();
            chart_SoundSpeeds = new System.Windows.Forms.DataVisualization.Charting.Chart();
            chart_FlowSpeeds = new System.Windows.Forms.DataVisualization.Charting.Chart();
            chart_SNR = new System.Windows.Forms.DataVisualization.Charting.Chart();
            chart_AGC = new System.Windows.Forms.DataVisualization.Charting.Chart();
            tableLayoutPanel1 = new TableLayoutPanel();
            panel2 = new Panel();
            linkLabel2 = new LinkLabel();
            panel1 = new Panel();
            linkLabel1 = new LinkLabel();
            splitContainer3 = new SplitContainer();
            groupBox4 = new GroupBox();
            label5 = new Label();
            imageList1 = new ImageList(components);
            aGauge_Device_BatteryLife = new AGaugeApp.AGauge();
            aGauge_Upow_device = new AGaugeApp.AGauge();
            label_Cbat = new Label();
            label6 = new Label();
            label10 = new Label();
            label_Umcu = new Label();
            label_Tmcu = new Label();
            label2 = new Label();
            label7 = new Label();
            aGauge_Termo_Device = new AGaugeApp.AGauge();
            panel3 = new Panel();
            label_Alarms = new Label();
            label14 = new Label();
            label_DiagResult = new Label();
            label1 = new Label();
            folderBrowserDialog_CreateDiagnostic = new FolderBrowserDialog();
            toolTip1 = new ToolTip(components);
            contextMenuStrip1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)dataGridViewRaysProps).BeginInit();
            groupBox5.SuspendLayout();
            toolStrip1.SuspendLayout();
            ((ISupportInitialize)chart_SoundSpeeds).BeginInit();
            ((ISupportInitialize)chart_FlowSpeeds).BeginInit();
            ((ISupportInitialize)chart_SNR).BeginInit();
            ((ISupportInitialize)chart_AGC).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            panel2.SuspendLayout();
            panel1.SuspendLayout();
            ((ISupportInitialize)splitContainer3).BeginInit();
            splitContainer3.Panel1.SuspendLayout();
            splitContainer3.Panel2.SuspendLayout();
            splitContainer3.SuspendLayout();
            groupBox4.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { toolStripMenuItem_VFlow, показатьЭпюруПотокаToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(278, 48);
            contextMenuStrip1.Opening += contextMenuStrip1_Opening;
            // 
            // toolStripMenuItem_VFlow
            // 
            toolStripMenuItem_VFlow.DropDownItems.AddRange(new ToolStripItem[] { toolStripTextBox1 });
            toolStripMenuItem_VFlow.Image = GALDELIX.Forms.Properties.Resources.stock_fontwork_reverse_text_flow;
            toolStripMenuItem_VFlow.Name = "toolStripMenuItem_VFlow";
            toolStripMenuItem_VFlow.Size = new Size(277, 22);
            toolStripMenuItem_VFlow.Text = "Максимальная скорость потока, м/с";
            // 
            // toolStripTextBox1
            // 
            toolStripTextBox1.Name = "toolStripTextBox1";
            toolStripTextBox1.Size = new Size(100, 23);
            toolStripTextBox1.TextChanged += toolStripTextBox1_TextChanged;
            // 
            // показатьЭпюруПотокаToolStripMenuItem
            // 
            показатьЭпюруПотокаToolStripMenuItem.Name = "показатьЭпюруПотокаToolStripMenuItem";
            показатьЭпюруПотокаToolStripMenuItem.Size = new Size(277, 22);
            показатьЭпюруПотокаToolStripMenuItem.Text = "Показать эпюру потока";
            показатьЭпюруПотокаToolStripMenuItem.Click += показатьЭпюруПотокаToolStripMenuItem_Click;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(label_TF);
            groupBox2.Controls.Add(label_SF);
            groupBox2.Controls.Add(label_PF);
            groupBox2.Controls.Add(aGauge_Swirl);
            groupBox2.Controls.Add(aGauge_Symmetry);
            groupBox2.Controls.Add(aGauge_Profile);
            groupBox2.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupBox2.Location = new Point(1, 0);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(383, 135);
            groupBox2.TabIndex = 12;
            groupBox2.TabStop = false;
            groupBox2.Text = "Свойства потока";
            // 
            // label_TF
            // 
            label_TF.Location = new Point(287, 109);
            label_TF.Name = "label_TF";
            label_TF.Size = new Size(60, 20);
            label_TF.TabIndex = 28;
            label_TF.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_SF
            // 
            label_SF.Location = new Point(161, 109);
            label_SF.Name = "label_SF";
            label_SF.Size = new Size(60, 20);
            label_SF.TabIndex = 27;
            label_SF.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_PF
            // 
            label_PF.Location = new Point(35, 109);
            label_PF.Name = "label_PF";
            label_PF.Size = new Size(60, 20);
            label_PF.TabIndex = 26;
            label_PF.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // aGauge_Swirl
            // 
            aGauge_Swirl.BaseArcColor = Color.Gray;
            aGauge_Swirl.BaseArcRadius = 45;
            aGauge_Swirl.BaseArcStart = 180;
            aGauge_Swirl.BaseArcSweep = 180;
            aGauge_Swirl.BaseArcWidth = 2;
            aGauge_Swirl.Cap_Idx = 1;
            aGauge_Swirl.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Swirl.CapPosition = new Point(30, 70);
            aGauge_Swirl.CapsPosition = new Point[] { new Point(10, 10), new Point(30, 70), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Swirl.CapsText = new string[] { "", "Завихрение", "", "", "" };
            aGauge_Swirl.CapText = "Завихрение";
            aGauge_Swirl.Center = new Point(60, 60);
            aGauge_Swirl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Swirl.Location = new Point(257, 23);
            aGauge_Swirl.MaxValue = 2F;
            aGauge_Swirl.MinValue = 0F;
            aGauge_Swirl.Name = "aGauge_Swirl";
            aGauge_Swirl.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Swirl.NeedleColor2 = Color.DimGray;
            aGauge_Swirl.NeedleRadius = 45;
            aGauge_Swirl.NeedleType = 0;
            aGauge_Swirl.NeedleWidth = 2;
            aGauge_Swirl.Range_Idx = 0;
            aGauge_Swirl.RangeColor = Color.Red;
            aGauge_Swirl.RangeEnabled = true;
            aGauge_Swirl.RangeEndValue = 0.5F;
            aGauge_Swirl.RangeInnerRadius = 35;
            aGauge_Swirl.RangeOuterRadius = 45;
            aGauge_Swirl.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Swirl.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Swirl.RangesEndValue = new float[] { 0.5F, 0.8F, 1.3F, 1.6F, 2F };
            aGauge_Swirl.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Swirl.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Swirl.RangesStartValue = new float[] { 0F, 0.5F, 0.8F, 1.3F, 1.6F };
            aGauge_Swirl.RangeStartValue = 0F;
            aGauge_Swirl.ScaleLinesInterColor = Color.Black;
            aGauge_Swirl.ScaleLinesInterInnerRadius = 32;
            aGauge_Swirl.ScaleLinesInterOuterRadius = 45;
            aGauge_Swirl.ScaleLinesInterWidth = 1;
            aGauge_Swirl.ScaleLinesMajorColor = Color.Black;
            aGauge_Swirl.ScaleLinesMajorInnerRadius = 32;
            aGauge_Swirl.ScaleLinesMajorOuterRadius = 48;
            aGauge_Swirl.ScaleLinesMajorStepValue = 0.5F;
            aGauge_Swirl.ScaleLinesMajorWidth = 2;
            aGauge_Swirl.ScaleLinesMinorColor = Color.Gray;
            aGauge_Swirl.ScaleLinesMinorInnerRadius = 55;
            aGauge_Swirl.ScaleLinesMinorNumOf = 1;
            aGauge_Swirl.ScaleLinesMinorOuterRadius = 38;
            aGauge_Swirl.ScaleLinesMinorWidth = 1;
            aGauge_Swirl.ScaleNumbersColor = Color.Black;
            aGauge_Swirl.ScaleNumbersFormat = null;
            aGauge_Swirl.ScaleNumbersRadius = 55;
            aGauge_Swirl.ScaleNumbersRotation = 45;
            aGauge_Swirl.ScaleNumbersStartScaleLine = 0;
            aGauge_Swirl.ScaleNumbersStepScaleLines = 1;
            aGauge_Swirl.Size = new Size(120, 90);
            aGauge_Swirl.TabIndex = 4;
            aGauge_Swirl.Text = "aGauge3";
            aGauge_Swirl.Value = 1F;
            // 
            // aGauge_Symmetry
            // 
            aGauge_Symmetry.BaseArcColor = Color.Gray;
            aGauge_Symmetry.BaseArcRadius = 45;
            aGauge_Symmetry.BaseArcStart = 180;
            aGauge_Symmetry.BaseArcSweep = 180;
            aGauge_Symmetry.BaseArcWidth = 2;
            aGauge_Symmetry.Cap_Idx = 1;
            aGauge_Symmetry.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Symmetry.CapPosition = new Point(30, 70);
            aGauge_Symmetry.CapsPosition = new Point[] { new Point(10, 10), new Point(30, 70), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Symmetry.CapsText = new string[] { "", "Симметрия", "", "", "" };
            aGauge_Symmetry.CapText = "Симметрия";
            aGauge_Symmetry.Center = new Point(60, 60);
            aGauge_Symmetry.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Symmetry.Location = new Point(131, 23);
            aGauge_Symmetry.MaxValue = 2F;
            aGauge_Symmetry.MinValue = 0F;
            aGauge_Symmetry.Name = "aGauge_Symmetry";
            aGauge_Symmetry.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Symmetry.NeedleColor2 = Color.DimGray;
            aGauge_Symmetry.NeedleRadius = 45;
            aGauge_Symmetry.NeedleType = 0;
            aGauge_Symmetry.NeedleWidth = 2;
            aGauge_Symmetry.Range_Idx = 4;
            aGauge_Symmetry.RangeColor = Color.Red;
            aGauge_Symmetry.RangeEnabled = true;
            aGauge_Symmetry.RangeEndValue = 2F;
            aGauge_Symmetry.RangeInnerRadius = 35;
            aGauge_Symmetry.RangeOuterRadius = 45;
            aGauge_Symmetry.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Symmetry.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Symmetry.RangesEndValue = new float[] { 0.5F, 0.75F, 1.25F, 1.51F, 2F };
            aGauge_Symmetry.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Symmetry.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Symmetry.RangesStartValue = new float[] { 0F, 0.5F, 0.75F, 1.25F, 1.51F };
            aGauge_Symmetry.RangeStartValue = 1.51F;
            aGauge_Symmetry.ScaleLinesInterColor = Color.Black;
            aGauge_Symmetry.ScaleLinesInterInnerRadius = 32;
            aGauge_Symmetry.ScaleLinesInterOuterRadius = 45;
            aGauge_Symmetry.ScaleLinesInterWidth = 1;
            aGauge_Symmetry.ScaleLinesMajorColor = Color.Black;
            aGauge_Symmetry.ScaleLinesMajorInnerRadius = 32;
            aGauge_Symmetry.ScaleLinesMajorOuterRadius = 48;
            aGauge_Symmetry.ScaleLinesMajorStepValue = 0.5F;
            aGauge_Symmetry.ScaleLinesMajorWidth = 2;
            aGauge_Symmetry.ScaleLinesMinorColor = Color.Gray;
            aGauge_Symmetry.ScaleLinesMinorInnerRadius = 55;
            aGauge_Symmetry.ScaleLinesMinorNumOf = 1;
            aGauge_Symmetry.ScaleLinesMinorOuterRadius = 38;
            aGauge_Symmetry.ScaleLinesMinorWidth = 1;
            aGauge_Symmetry.ScaleNumbersColor = Color.Black;
            aGauge_Symmetry.ScaleNumbersFormat = null;
            aGauge_Symmetry.ScaleNumbersRadius = 55;
            aGauge_Symmetry.ScaleNumbersRotation = 45;
            aGauge_Symmetry.ScaleNumbersStartScaleLine = 0;
            aGauge_Symmetry.ScaleNumbersStepScaleLines = 1;
            aGauge_Symmetry.Size = new Size(120, 90);
            aGauge_Symmetry.TabIndex = 3;
            aGauge_Symmetry.Text = "aGauge2";
            aGauge_Symmetry.Value = 1F;
            // 
            // aGauge_Profile
            // 
            aGauge_Profile.BaseArcColor = Color.Gray;
            aGauge_Profile.BaseArcRadius = 45;
            aGauge_Profile.BaseArcStart = 180;
            aGauge_Profile.BaseArcSweep = 180;
            aGauge_Profile.BaseArcWidth = 2;
            aGauge_Profile.Cap_Idx = 1;
            aGauge_Profile.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Profile.CapPosition = new Point(35, 70);
            aGauge_Profile.CapsPosition = new Point[] { new Point(10, 10), new Point(35, 70), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Profile.CapsText = new string[] { "", "Профиль", "", "", "" };
            aGauge_Profile.CapText = "Профиль";
            aGauge_Profile.Center = new Point(60, 60);
            aGauge_Profile.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Profile.Location = new Point(5, 23);
            aGauge_Profile.MaxValue = 2F;
            aGauge_Profile.MinValue = 0F;
            aGauge_Profile.Name = "aGauge_Profile";
            aGauge_Profile.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Profile.NeedleColor2 = Color.DimGray;
            aGauge_Profile.NeedleRadius = 45;
            aGauge_Profile.NeedleType = 0;
            aGauge_Profile.NeedleWidth = 2;
            aGauge_Profile.Range_Idx = 0;
            aGauge_Profile.RangeColor = Color.Red;
            aGauge_Profile.RangeEnabled = true;
            aGauge_Profile.RangeEndValue = 0.5F;
            aGauge_Profile.RangeInnerRadius = 35;
            aGauge_Profile.RangeOuterRadius = 45;
            aGauge_Profile.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Profile.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Profile.RangesEndValue = new float[] { 0.5F, 0.8F, 1.3F, 1.6F, 2F };
            aGauge_Profile.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Profile.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Profile.RangesStartValue = new float[] { 0F, 0.5F, 0.8F, 1.3F, 1.6F };
            aGauge_Profile.RangeStartValue = 0F;
            aGauge_Profile.ScaleLinesInterColor = Color.Black;
            aGauge_Profile.ScaleLinesInterInnerRadius = 32;
            aGauge_Profile.ScaleLinesInterOuterRadius = 45;
            aGauge_Profile.ScaleLinesInterWidth = 1;
            aGauge_Profile.ScaleLinesMajorColor = Color.Black;
            aGauge_Profile.ScaleLinesMajorInnerRadius = 32;
            aGauge_Profile.ScaleLinesMajorOuterRadius = 48;
            aGauge_Profile.ScaleLinesMajorStepValue = 0.5F;
            aGauge_Profile.ScaleLinesMajorWidth = 2;
            aGauge_Profile.ScaleLinesMinorColor = Color.Gray;
            aGauge_Profile.ScaleLinesMinorInnerRadius = 55;
            aGauge_Profile.ScaleLinesMinorNumOf = 1;
            aGauge_Profile.ScaleLinesMinorOuterRadius = 38;
            aGauge_Profile.ScaleLinesMinorWidth = 1;
            aGauge_Profile.ScaleNumbersColor = Color.Black;
            aGauge_Profile.ScaleNumbersFormat = null;
            aGauge_Profile.ScaleNumbersRadius = 55;
            aGauge_Profile.ScaleNumbersRotation = 45;
            aGauge_Profile.ScaleNumbersStartScaleLine = 0;
            aGauge_Profile.ScaleNumbersStepScaleLines = 1;
            aGauge_Profile.Size = new Size(120, 90);
            aGauge_Profile.TabIndex = 2;
            aGauge_Profile.Text = "aGauge1";
            aGauge_Profile.Value = 1.1F;
            // 
            // imageList2
            // 
            imageList2.ImageStream = (ImageListStreamer)resources.GetObject("imageList2.ImageStream");
            imageList2.TransparentColor = Color.Transparent;
            imageList2.Images.SetKeyName(0, "utilities_system_monitor.png");
            imageList2.Images.SetKeyName(1, "Epure_UFG_48x48.png");
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(dataGridViewRaysProps);
            groupBox1.Dock = DockStyle.Fill;
            groupBox1.Location = new Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(384, 69);
            groupBox1.TabIndex = 8;
            groupBox1.TabStop = false;
            groupBox1.Text = "Каналы измерения (лучи)";
            // 
            // dataGridViewRaysProps
            // 
            dataGridViewRaysProps.AllowUserToAddRows = false;
            dataGridViewRaysProps.AllowUserToDeleteRows = false;
            dataGridViewRaysProps.AllowUserToResizeColumns = false;
            dataGridViewRaysProps.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = SystemColors.Control;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            dataGridViewRaysProps.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
            dataGridViewRaysProps.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewRaysProps.Columns.AddRange(new DataGridViewColumn[] { Column_RayN, Column_RayState, Column_SNR, Column_AGC, ColumnVsos });
            dataGridViewRaysProps.Dock = DockStyle.Fill;
            dataGridViewRaysProps.Location = new Point(3, 16);
            dataGridViewRaysProps.Name = "dataGridViewRaysProps";
            dataGridViewRaysProps.ReadOnly = true;
            dataGridViewRaysProps.RowHeadersVisible = false;
            dataGridViewRaysProps.RowHeadersWidth = 30;
            dataGridViewRaysProps.RowTemplate.DefaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            dataGridViewRaysProps.ShowEditingIcon = false;
            dataGridViewRaysProps.ShowRowErrors = false;
            dataGridViewRaysProps.Size = new Size(378, 50);
            dataGridViewRaysProps.TabIndex = 0;
            // 
            // Column_RayN
            // 
            Column_RayN.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column_RayN.DefaultCellStyle = dataGridViewCellStyle6;
            Column_RayN.HeaderText = "Луч";
            Column_RayN.Name = "Column_RayN";
            Column_RayN.ReadOnly = true;
            Column_RayN.Width = 45;
            // 
            // Column_RayState
            // 
            Column_RayState.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            Column_RayState.DefaultCellStyle = dataGridViewCellStyle7;
            Column_RayState.FillWeight = 40F;
            Column_RayState.HeaderText = "Статус";
            Column_RayState.MinimumWidth = 60;
            Column_RayState.Name = "Column_RayState";
            Column_RayState.ReadOnly = true;
            Column_RayState.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_SNR
            // 
            Column_SNR.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.Format = "N1";
            Column_SNR.DefaultCellStyle = dataGridViewCellStyle8;
            Column_SNR.FillWeight = 30F;
            Column_SNR.HeaderText = "С/Ш";
            Column_SNR.MinimumWidth = 60;
            Column_SNR.Name = "Column_SNR";
            Column_SNR.ReadOnly = true;
            Column_SNR.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_AGC
            // 
            Column_AGC.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.Format = "N1";
            Column_AGC.DefaultCellStyle = dataGridViewCellStyle9;
            Column_AGC.FillWeight = 30F;
            Column_AGC.HeaderText = "АРУ";
            Column_AGC.MinimumWidth = 60;
            Column_AGC.Name = "Column_AGC";
            Column_AGC.ReadOnly = true;
            Column_AGC.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // ColumnVsos
            // 
            ColumnVsos.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle10.Format = "N2";
            ColumnVsos.DefaultCellStyle = dataGridViewCellStyle10;
            ColumnVsos.FillWeight = 30F;
            ColumnVsos.HeaderText = "Vзв,м/с";
            ColumnVsos.MinimumWidth = 60;
            ColumnVsos.Name = "ColumnVsos";
            ColumnVsos.ReadOnly = true;
            ColumnVsos.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // groupBox5
            // 
            groupBox5.Controls.Add(aGauge_CheckVss);
            groupBox5.Controls.Add(label_GasMixAlarm);
            groupBox5.Controls.Add(label3);
            groupBox5.Controls.Add(label8);
            groupBox5.Controls.Add(label_Vss_meas);
            groupBox5.Controls.Add(label_Vss_rerr);
            groupBox5.Controls.Add(label_Vss_calc);
            groupBox5.Controls.Add(label4);
            groupBox5.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupBox5.Location = new Point(1, 136);
            groupBox5.Name = "groupBox5";
            groupBox5.Size = new Size(383, 105);
            groupBox5.TabIndex = 34;
            groupBox5.TabStop = false;
            groupBox5.Text = "Проверка скорости звука";
            // 
            // aGauge_CheckVss
            // 
            aGauge_CheckVss.BaseArcColor = Color.Gray;
            aGauge_CheckVss.BaseArcRadius = 45;
            aGauge_CheckVss.BaseArcStart = 180;
            aGauge_CheckVss.BaseArcSweep = 180;
            aGauge_CheckVss.BaseArcWidth = 2;
            aGauge_CheckVss.Cap_Idx = 1;
            aGauge_CheckVss.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_CheckVss.CapPosition = new Point(45, 70);
            aGauge_CheckVss.CapsPosition = new Point[] { new Point(10, 10), new Point(45, 70), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_CheckVss.CapsText = new string[] { "", "", "", "", "" };
            aGauge_CheckVss.CapText = "";
            aGauge_CheckVss.Center = new Point(60, 60);
            aGauge_CheckVss.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_CheckVss.Location = new Point(257, 11);
            aGauge_CheckVss.MaxValue = 15F;
            aGauge_CheckVss.MinValue = -15F;
            aGauge_CheckVss.Name = "aGauge_CheckVss";
            aGauge_CheckVss.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
            aGauge_CheckVss.NeedleColor2 = Color.DimGray;
            aGauge_CheckVss.NeedleRadius = 45;
            aGauge_CheckVss.NeedleType = 0;
            aGauge_CheckVss.NeedleWidth = 2;
            aGauge_CheckVss.Range_Idx = 0;
            aGauge_CheckVss.RangeColor = Color.Red;
            aGauge_CheckVss.RangeEnabled = true;
            aGauge_CheckVss.RangeEndValue = 0.5F;
            aGauge_CheckVss.RangeInnerRadius = 35;
            aGauge_CheckVss.RangeOuterRadius = 45;
            aGauge_CheckVss.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_CheckVss.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_CheckVss.RangesEndValue = new float[] { 0.5F, 0.8F, 1.3F, 1.6F, 2F };
            aGauge_CheckVss.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_CheckVss.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_CheckVss.RangesStartValue = new float[] { 0F, 0.5F, 0.8F, 1.3F, 1.6F };
            aGauge_CheckVss.RangeStartValue = 0F;
            aGauge_CheckVss.ScaleLinesInterColor = Color.Black;
            aGauge_CheckVss.ScaleLinesInterInnerRadius = 32;
            aGauge_CheckVss.ScaleLinesInterOuterRadius = 45;
            aGauge_CheckVss.ScaleLinesInterWidth = 1;
            aGauge_CheckVss.ScaleLinesMajorColor = Color.Black;
            aGauge_CheckVss.ScaleLinesMajorInnerRadius = 32;
            aGauge_CheckVss.ScaleLinesMajorOuterRadius = 48;
            aGauge_CheckVss.ScaleLinesMajorStepValue = 5F;
            aGauge_CheckVss.ScaleLinesMajorWidth = 2;
            aGauge_CheckVss.ScaleLinesMinorColor = Color.Gray;
            aGauge_CheckVss.ScaleLinesMinorInnerRadius = 55;
            aGauge_CheckVss.ScaleLinesMinorNumOf = 1;
            aGauge_CheckVss.ScaleLinesMinorOuterRadius = 38;
            aGauge_CheckVss.ScaleLinesMinorWidth = 1;
            aGauge_CheckVss.ScaleNumbersColor = Color.Black;
            aGauge_CheckVss.ScaleNumbersFormat = null;
            aGauge_CheckVss.ScaleNumbersRadius = 55;
            aGauge_CheckVss.ScaleNumbersRotation = 45;
            aGauge_CheckVss.ScaleNumbersStartScaleLine = 1;
            aGauge_CheckVss.ScaleNumbersStepScaleLines = 2;
            aGauge_CheckVss.Size = new Size(120, 90);
            aGauge_CheckVss.TabIndex = 29;
            aGauge_CheckVss.Text = "aGauge4";
            aGauge_CheckVss.Value = 1F;
            // 
            // label_GasMixAlarm
            // 
            label_GasMixAlarm.AutoSize = true;
            label_GasMixAlarm.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label_GasMixAlarm.ForeColor = Color.Red;
            label_GasMixAlarm.Location = new Point(3, 82);
            label_GasMixAlarm.Name = "label_GasMixAlarm";
            label_GasMixAlarm.Size = new Size(245, 17);
            label_GasMixAlarm.TabIndex = 33;
            label_GasMixAlarm.Text = "Необходимо проверить состав газа!";
            label_GasMixAlarm.Visible = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(6, 24);
            label3.Name = "label3";
            label3.Size = new Size(98, 17);
            label3.TabIndex = 28;
            label3.Text = "Ʋзв(м/с), изм.";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new Point(185, 24);
            label8.Name = "label8";
            label8.Size = new Size(60, 17);
            label8.TabIndex = 32;
            label8.Text = "";
            // 
            // label_Vss_meas
            // 
            label_Vss_meas.BorderStyle = BorderStyle.Fixed3D;
            label_Vss_meas.Location = new Point(113, 20);
            label_Vss_meas.Name = "label_Vss_meas";
            label_Vss_meas.Size = new Size(60, 25);
            label_Vss_meas.TabIndex = 27;
            label_Vss_meas.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_Vss_rerr
            // 
            label_Vss_rerr.BorderStyle = BorderStyle.Fixed3D;
            label_Vss_rerr.Location = new Point(185, 50);
            label_Vss_rerr.Name = "label_Vss_rerr";
            label_Vss_rerr.Size = new Size(60, 25);
            label_Vss_rerr.TabIndex = 31;
            label_Vss_rerr.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_Vss_calc
            // 
            label_Vss_calc.BorderStyle = BorderStyle.Fixed3D;
            label_Vss_calc.Location = new Point(113, 50);
            label_Vss_calc.Name = "label_Vss_calc";
            label_Vss_calc.Size = new Size(60, 25);
            label_Vss_calc.TabIndex = 29;
            label_Vss_calc.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(6, 54);
            label4.Name = "label4";
            label4.Size = new Size(101, 17);
            label4.TabIndex = 30;
            label4.Text = "Ʋзв(м/с),расч.";
            // 
            // toolStrip1
            // 
            toolStrip1.AutoSize = false;
            toolStrip1.Dock = DockStyle.None;
            toolStrip1.Font = new Font("Segoe UI", 10F);
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripSplitButton1 });
            toolStrip1.LayoutStyle = ToolStripLayoutStyle.Flow;
            toolStrip1.Location = new Point(7, 5);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.RenderMode = ToolStripRenderMode.System;
            toolStrip1.Size = new Size(162, 30);
            toolStrip1.TabIndex = 15;
            toolStrip1.Paint += toolStrip1_Paint;
            // 
            // toolStripSplitButton1
            // 
            toolStripSplitButton1.DropDownItems.AddRange(new ToolStripItem[] { каталогДляСохраненияToolStripMenuItem, создатьЭталонныйФайлToolStripMenuItem, создатьФайлДиагностикиToolStripMenuItem, сравнительнаяДиагностикаToolStripMenuItem, расширеннаяДиагностикаToolStripMenuItem, toolStripSeparator1, показатьЭпюруПотокаToolStripMenuItem1 });
            toolStripSplitButton1.Image = GALDELIX.Forms.Properties.Resources.ui_menu_blue_icon;
            toolStripSplitButton1.Name = "toolStripSplitButton1";
            toolStripSplitButton1.Size = new Size(141, 23);
            toolStripSplitButton1.Text = "Дополнительно";
            toolStripSplitButton1.ButtonClick += toolStripSplitButton1_ButtonClick;
            toolStripSplitButton1.DropDownOpening += toolStripSplitButton1_DropDownOpening;
            // 
            // каталогДляСохраненияToolStripMenuItem
            // 
            каталогДляСохраненияToolStripMenuItem.Image = GALDELIX.Forms.Properties.Resources.generic_folder_x16;
            каталогДляСохраненияToolStripMenuItem.Name = "каталогДляСохраненияToolStripMenuItem";
            каталогДляСохраненияToolStripMenuItem.Size = new Size(256, 24);
            каталогДляСохраненияToolStripMenuItem.Text = "Задать каталог для файлов";
            каталогДляСохраненияToolStripMenuItem.ToolTipText = " Каталог для сохранения файлов сравнительной диагностики";
            каталогДляСохраненияToolStripMenuItem.Click += каталогДляСохраненияToolStripMenuItem_Click;
            // 
            // создатьЭталонныйФайлToolStripMenuItem
            // 
            создатьЭталонныйФайлToolStripMenuItem.Image = GALDELIX.Forms.Properties.Resources.Circle_apply_icon_x24;
            создатьЭталонныйФайлToolStripMenuItem.Name = "создатьЭталонныйФайлToolStripMenuItem";
            создатьЭталонныйФайлToolStripMenuItem.Size = new Size(256, 24);
            создатьЭталонныйФайлToolStripMenuItem.Text = "Создать эталонный файл";
            создатьЭталонныйФайлToolStripMenuItem.Click += создатьЭталонныйФайлToolStripMenuItem_Click;
            // 
            // создатьФайлДиагностикиToolStripMenuItem
            // 
            создатьФайлДиагностикиToolStripMenuItem.Image = GALDELIX.Forms.Properties.Resources.blue_document_table_icon;
            создатьФайлДиагностикиToolStripMenuItem.Name = "создатьФайлДиагностикиToolStripMenuItem";
            создатьФайлДиагностикиToolStripMenuItem.Size = new Size(256, 24);
            создатьФайлДиагностикиToolStripMenuItem.Text = "Создать файл диагностики";
            создатьФайлДиагностикиToolStripMenuItem.Click += создатьЭталонныйФайлToolStripMenuItem_Click;
            // 
            // сравнительнаяДиагностикаToolStripMenuItem
            // 
            сравнительнаяДиагностикаToolStripMenuItem.Image = GALDELIX.Forms.Properties.Resources.reports_stack_icon;
            сравнительнаяДиагностикаToolStripMenuItem.Name = "сравнительнаяДиагностикаToolStripMenuItem";
            сравнительнаяДиагностикаToolStripMenuItem.Size = new Size(256, 24);
            сравнительнаяДиагностикаToolStripMenuItem.Text = "Сравнительная диагностика";
            сравнительнаяДиагностикаToolStripMenuItem.Click += сравнительнаяДиагностикаToolStripMenuItem_Click;
            // 
            // расширеннаяДиагностикаToolStripMenuItem
            // 
            расширеннаяДиагностикаToolStripMenuItem.Image = GALDELIX.Forms.Properties.Resources.clipboard_report_bar_16_ns;
            расширеннаяДиагностикаToolStripMenuItem.Name = "расширеннаяДиагностикаToolStripMenuItem";
            расширеннаяДиагностикаToolStripMenuItem.Size = new Size(256, 24);
            расширеннаяДиагностикаToolStripMenuItem.Text = "Расширенная диагностика";
            расширеннаяДиагностикаToolStripMenuItem.Click += расширеннаяДиагностикаToolStripMenuItem_Click;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(253, 6);
            // 
            // показатьЭпюруПотокаToolStripMenuItem1
            // 
            показатьЭпюруПотокаToolStripMenuItem1.Image = GALDELIX.Forms.Properties.Resources.DeviceValues;
            показатьЭпюруПотокаToolStripMenuItem1.Name = "показатьЭпюруПотокаToolStripMenuItem1";
            показатьЭпюруПотокаToolStripMenuItem1.Size = new Size(256, 24);
            показатьЭпюруПотокаToolStripMenuItem1.Text = "Показать эпюру потока";
            показатьЭпюруПотокаToolStripMenuItem1.Click += показатьЭпюруПотокаToolStripMenuItem1_Click;
            // 
            // chart_SoundSpeeds
            // 
            chart_SoundSpeeds.BackColor = Color.DodgerBlue;
            chart_SoundSpeeds.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            chartArea3.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea3.AxisX.Crossing = 0D;
            chartArea3.AxisX.IsReversed = true;
            chartArea3.AxisX.LabelStyle.Enabled = false;
            chartArea3.AxisX.MajorGrid.LineColor = Color.Gray;
            chartArea3.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea3.AxisY.Crossing = 0D;
            chartArea3.AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea3.AxisY.LabelStyle.Format = "N1";
            chartArea3.AxisY.MajorGrid.LineColor = Color.Gray;
            chartArea3.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea3.AxisY.Maximum = 15D;
            chartArea3.AxisY.Minimum = -15D;
            stripLine11.BackColor = Color.Red;
            stripLine11.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine11.IntervalOffset = -15D;
            stripLine11.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            stripLine11.StripWidth = 5D;
            stripLine11.StripWidthType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            stripLine12.BackColor = Color.Yellow;
            stripLine12.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine12.IntervalOffset = -10D;
            stripLine12.IntervalOffsetType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            stripLine12.StripWidth = 7D;
            stripLine12.StripWidthType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            stripLine13.BackColor = Color.LightGreen;
            stripLine13.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine13.IntervalOffset = -3D;
            stripLine13.StripWidth = 6D;
            stripLine14.BackColor = Color.Yellow;
            stripLine14.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine14.IntervalOffset = 3D;
            stripLine14.StripWidth = 7D;
            stripLine15.BackColor = Color.Red;
            stripLine15.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine15.IntervalOffset = 10D;
            stripLine15.StripWidth = 5D;
            chartArea3.AxisY.StripLines.Add(stripLine11);
            chartArea3.AxisY.StripLines.Add(stripLine12);
            chartArea3.AxisY.StripLines.Add(stripLine13);
            chartArea3.AxisY.StripLines.Add(stripLine14);
            chartArea3.AxisY.StripLines.Add(stripLine15);
            chartArea3.BackColor = Color.Transparent;
            chartArea3.Name = "ChartArea1";
            chart_SoundSpeeds.ChartAreas.Add(chartArea3);
            chart_SoundSpeeds.Dock = DockStyle.Fill;
            chart_SoundSpeeds.Location = new Point(0, 0);
            chart_SoundSpeeds.Name = "chart_SoundSpeeds";
            chart_SoundSpeeds.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            chart_SoundSpeeds.PaletteCustomColors = new Color[] { Color.Green };
            series3.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series3.CustomProperties = "BarLabelStyle=Left";
            series3.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold | FontStyle.Italic);
            series3.IsValueShownAsLabel = true;
            series3.IsVisibleInLegend = false;
            series3.IsXValueIndexed = true;
            series3.LabelBackColor = Color.Transparent;
            series3.LabelFormat = "N2";
            series3.Name = "SeriesSoundSpeeds";
            chart_SoundSpeeds.Series.Add(series3);
            chart_SoundSpeeds.Size = new Size(249, 158);
            chart_SoundSpeeds.SuppressExceptions = true;
            chart_SoundSpeeds.TabIndex = 3;
            chart_SoundSpeeds.Text = "chart2";
            title3.DockedToChartArea = "ChartArea1";
            title3.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Left;
            title3.IsDockedInsideChartArea = false;
            title3.Name = "TitleSoundSpeeds";
            title3.Text = "Отклонение Vзв.,%";
            chart_SoundSpeeds.Titles.Add(title3);
            // 
            // chart_FlowSpeeds
            // 
            chart_FlowSpeeds.BackColor = Color.DodgerBlue;
            chart_FlowSpeeds.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            chartArea4.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea4.Area3DStyle.Inclination = 10;
            chartArea4.Area3DStyle.IsClustered = true;
            chartArea4.Area3DStyle.IsRightAngleAxes = false;
            chartArea4.Area3DStyle.LightStyle = System.Windows.Forms.DataVisualization.Charting.LightStyle.Realistic;
            chartArea4.AxisX.IsMarksNextToAxis = false;
            chartArea4.AxisX.IsReversed = true;
            chartArea4.AxisX.LabelStyle.Enabled = false;
            chartArea4.AxisX.MajorGrid.LineColor = Color.DarkGray;
            chartArea4.AxisX.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea4.AxisX2.IsReversed = true;
            chartArea4.AxisY.Crossing = 0D;
            chartArea4.AxisY.IntervalAutoMode = System.Windows.Forms.DataVisualization.Charting.IntervalAutoMode.VariableCount;
            chartArea4.AxisY.LogarithmBase = 2D;
            chartArea4.AxisY.MajorGrid.Interval = 0D;
            chartArea4.AxisY.MajorGrid.LineColor = Color.DarkGray;
            chartArea4.AxisY.MajorGrid.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dot;
            chartArea4.AxisY.Maximum = C_LowSNR_Warning;
            chartArea4.AxisY.Minimum = -20D;
            stripLine16.BackColor = Color.Yellow;
            stripLine16.IntervalOffset = -0.1D;
            stripLine16.StripWidth = 0.2D;
            chartArea4.AxisY.StripLines.Add(stripLine16);
            chartArea4.BackColor = Color.Transparent;
            chartArea4.Name = "ChartArea1";
            chart_FlowSpeeds.ChartAreas.Add(chartArea4);
            chart_FlowSpeeds.ContextMenuStrip = contextMenuStrip1;
            chart_FlowSpeeds.Dock = DockStyle.Fill;
            chart_FlowSpeeds.Location = new Point(0, 0);
            chart_FlowSpeeds.Name = "chart_FlowSpeeds";
            chart_FlowSpeeds.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            chart_FlowSpeeds.PaletteCustomColors = new Color[] { Color.Green };
            series4.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series4.ChartArea = "ChartArea1";
            series4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series4.CustomProperties = "BarLabelStyle=Left";
            series4.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold | FontStyle.Italic);
            series4.IsValueShownAsLabel = true;
            series4.IsXValueIndexed = true;
            series4.LabelBackColor = Color.Transparent;
            series4.LabelFormat = "N2";
            series4.Name = "SeriesSoundSpeeds";
            chart_FlowSpeeds.Series.Add(series4);
            chart_FlowSpeeds.Size = new Size(249, 158);
            chart_FlowSpeeds.SuppressExceptions = true;
            chart_FlowSpeeds.TabIndex = 4;
            chart_FlowSpeeds.Text = "chart1";
            title4.DockedToChartArea = "ChartArea1";
            title4.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Left;
            title4.IsDockedInsideChartArea = false;
            title4.Name = "TitleSoundSpeeds";
            title4.Text = "Скорость потока, м/с";
            chart_FlowSpeeds.Titles.Add(title4);
            // 
            // chart_SNR
            // 
            chart_SNR.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chart_SNR.BackColor = Color.DodgerBlue;
            chart_SNR.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            chartArea5.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea5.AxisX.IsReversed = true;
            chartArea5.AxisX.LabelStyle.Enabled = false;
            chartArea5.AxisY.Maximum = 120D;
            chartArea5.AxisY.Minimum = 0D;
            stripLine17.BackColor = Color.Red;
            stripLine17.StripWidth = C_LowSNR_Alarm;
            stripLine17.StripWidthType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Number;
            stripLine18.BackColor = Color.Yellow;
            stripLine18.IntervalOffset = C_LowSNR_Alarm;
            stripLine18.StripWidth = 6D;
            chartArea5.AxisY.StripLines.Add(stripLine17);
            chartArea5.AxisY.StripLines.Add(stripLine18);
            chartArea5.BackColor = Color.Transparent;
            chartArea5.Name = "ChartArea1";
            chart_SNR.ChartAreas.Add(chartArea5);
            chart_SNR.Location = new Point(3, 187);
            chart_SNR.Name = "chart_SNR";
            chart_SNR.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            tableLayoutPanel1.SetRowSpan(chart_SNR, 2);
            series5.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series5.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.NotSet;
            series5.ChartArea = "ChartArea1";
            series5.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series5.Color = Color.Green;
            series5.CustomProperties = "BarLabelStyle=Left";
            series5.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold | FontStyle.Italic);
            series5.IsValueShownAsLabel = true;
            series5.IsVisibleInLegend = false;
            series5.IsXValueIndexed = true;
            series5.LabelBackColor = Color.Transparent;
            series5.LabelFormat = "N1";
            series5.Name = "SeriesSoundSpeeds";
            series6.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series6.BorderDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.NotSet;
            series6.ChartArea = "ChartArea1";
            series6.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series6.Color = Color.Blue;
            series6.CustomProperties = "BarLabelStyle=Left";
            series6.Enabled = false;
            series6.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Bold | FontStyle.Italic);
            series6.IsValueShownAsLabel = true;
            series6.IsVisibleInLegend = false;
            series6.IsXValueIndexed = true;
            series6.LabelBackColor = Color.Transparent;
            series6.LabelFormat = "N1";
            series6.Name = "SeriesSoundSpeeds_2";
            chart_SNR.Series.Add(series5);
            chart_SNR.Series.Add(series6);
            chart_SNR.Size = new Size(249, 178);
            chart_SNR.SuppressExceptions = true;
            chart_SNR.TabIndex = 10;
            chart_SNR.Text = "chart4";
            title5.DockedToChartArea = "ChartArea1";
            title5.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Left;
            title5.IsDockedInsideChartArea = false;
            title5.Name = "TitleSNR";
            title5.Text = "Сигнал/шум, дБ";
            chart_SNR.Titles.Add(title5);
            // 
            // chart_AGC
            // 
            chart_AGC.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            chart_AGC.BackColor = Color.DodgerBlue;
            chart_AGC.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            chartArea6.AlignmentOrientation = System.Windows.Forms.DataVisualization.Charting.AreaAlignmentOrientations.All;
            chartArea6.AxisX.IsReversed = true;
            chartArea6.AxisX.LabelStyle.Enabled = false;
            chartArea6.AxisY.Maximum = 130D;
            chartArea6.AxisY.Minimum = 0D;
            stripLine19.BackColor = Color.Red;
            stripLine19.StripWidth = 10D;
            stripLine20.BackColor = Color.LightGreen;
            stripLine20.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.HorizontalCenter;
            stripLine20.IntervalOffset = 10D;
            stripLine20.StripWidth = 100D;
            stripLine21.BackColor = Color.Yellow;
            stripLine21.IntervalOffset = 110D;
            stripLine21.StripWidth = 10D;
            stripLine22.BackColor = Color.Red;
            stripLine22.IntervalOffset = 120D;
            stripLine22.StripWidth = 10D;
            chartArea6.AxisY.StripLines.Add(stripLine19);
            chartArea6.AxisY.StripLines.Add(stripLine20);
            chartArea6.AxisY.StripLines.Add(stripLine21);
            chartArea6.AxisY.StripLines.Add(stripLine22);
            chartArea6.BackColor = Color.Transparent;
            chartArea6.Name = "ChartArea1";
            chart_AGC.ChartAreas.Add(chartArea6);
            chart_AGC.Location = new Point(258, 187);
            chart_AGC.Name = "chart_AGC";
            chart_AGC.Palette = System.Windows.Forms.DataVisualization.Charting.ChartColorPalette.None;
            tableLayoutPanel1.SetRowSpan(chart_AGC, 2);
            series7.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series7.ChartArea = "ChartArea1";
            series7.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series7.Color = Color.Green;
            series7.CustomProperties = "BarLabelStyle=Left";
            series7.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 204);
            series7.IsValueShownAsLabel = true;
            series7.IsVisibleInLegend = false;
            series7.IsXValueIndexed = true;
            series7.LabelBackColor = Color.Transparent;
            series7.LabelFormat = "N1";
            series7.Name = "SeriesSoundSpeeds";
            series8.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.DiagonalRight;
            series8.ChartArea = "ChartArea1";
            series8.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Bar;
            series8.Color = Color.Blue;
            series8.CustomProperties = "BarLabelStyle=Left";
            series8.Enabled = false;
            series8.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 204);
            series8.IsValueShownAsLabel = true;
            series8.IsVisibleInLegend = false;
            series8.IsXValueIndexed = true;
            series8.LabelBackColor = Color.Transparent;
            series8.LabelFormat = "N1";
            series8.Name = "SeriesSoundSpeeds_2";
            chart_AGC.Series.Add(series7);
            chart_AGC.Series.Add(series8);
            chart_AGC.Size = new Size(249, 178);
            chart_AGC.SuppressExceptions = true;
            chart_AGC.TabIndex = 11;
            chart_AGC.Text = "chart4";
            title6.DockedToChartArea = "ChartArea1";
            title6.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Left;
            title6.IsDockedInsideChartArea = false;
            title6.Name = "TitleAgcValue";
            title6.Text = "Усиление, дБ";
            chart_AGC.Titles.Add(title6);
            chart_AGC.DoubleClick += chart_AGC_DoubleClick;
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 390F));
            tableLayoutPanel1.Controls.Add(panel2, 0, 0);
            tableLayoutPanel1.Controls.Add(panel1, 1, 0);
            tableLayoutPanel1.Controls.Add(chart_SNR, 0, 2);
            tableLayoutPanel1.Controls.Add(splitContainer3, 2, 0);
            tableLayoutPanel1.Controls.Add(chart_AGC, 1, 2);
            tableLayoutPanel1.Controls.Add(panel3, 0, 4);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 82F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel1.Size = new Size(900, 450);
            tableLayoutPanel1.TabIndex = 2;
            // 
            // panel2
            // 

            panel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel2.Controls.Add(chart_SoundSpeeds);
            panel2.Controls.Add(linkLabel2);
            panel2.Location = new Point(3, 3);
            panel2.Name = "panel2";
            tableLayoutPanel1.SetRowSpan(panel2, 2);
            panel2.Size = new Size(249, 178);
            panel2.TabIndex = 26;
            // 
            // linkLabel2
            // 
            linkLabel2.BackColor = Color.DodgerBlue;
            linkLabel2.Dock = DockStyle.Bottom;
            linkLabel2.Location = new Point(0, 158);
            linkLabel2.Name = "linkLabel2";
            linkLabel2.Size = new Size(249, 20);
            linkLabel2.TabIndex = 6;
            linkLabel2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            panel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panel1.Controls.Add(chart_FlowSpeeds);
            panel1.Controls.Add(linkLabel1);
            panel1.Location = new Point(258, 3);
            panel1.Name = "panel1";
            tableLayoutPanel1.SetRowSpan(panel1, 2);
            panel1.Size = new Size(249, 178);
            panel1.TabIndex = 26;
            // 
            // linkLabel1
            // 
            linkLabel1.BackColor = Color.DodgerBlue;
            linkLabel1.Dock = DockStyle.Bottom;
            linkLabel1.Location = new Point(0, 158);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new Size(249, 20);
            linkLabel1.TabIndex = 5;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "Показать эпюру потока";
            linkLabel1.TextAlign = ContentAlignment.MiddleCenter;
            linkLabel1.LinkClicked += linkLabel1_LinkClicked;
            // 
            // splitContainer3
            // 
            splitContainer3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            splitContainer3.FixedPanel = FixedPanel.Panel1;
            splitContainer3.IsSplitterFixed = true;
            splitContainer3.Location = new Point(513, 3);
            splitContainer3.Name = "splitContainer3";
            splitContainer3.Orientation = Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            splitContainer3.Panel1.Controls.Add(groupBox5);
            splitContainer3.Panel1.Controls.Add(groupBox4);
            splitContainer3.Panel1.Controls.Add(groupBox2);
            // 
            // splitContainer3.Panel2
            // 
            splitContainer3.Panel2.Controls.Add(groupBox1);
            tableLayoutPanel1.SetRowSpan(splitContainer3, 5);
            splitContainer3.Size = new Size(384, 444);
            splitContainer3.SplitterDistance = 371;
            splitContainer3.TabIndex = 13;
            splitContainer3.SplitterMoved += splitContainer3_SplitterMoved;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(label5);
            groupBox4.Controls.Add(aGauge_Device_BatteryLife);
            groupBox4.Controls.Add(aGauge_Upow_device);
            groupBox4.Controls.Add(label_Cbat);
            groupBox4.Controls.Add(label6);
            groupBox4.Controls.Add(label10);
            groupBox4.Controls.Add(label_Umcu);
            groupBox4.Controls.Add(label_Tmcu);
            groupBox4.Controls.Add(label2);
            groupBox4.Controls.Add(label7);
            groupBox4.Controls.Add(aGauge_Termo_Device);
            groupBox4.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            groupBox4.Location = new Point(0, 243);
            groupBox4.Name = "groupBox4";
            groupBox4.Size = new Size(383, 126);
            groupBox4.TabIndex = 13;
            groupBox4.TabStop = false;
            groupBox4.Text = "Состояние прибора";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.ImageAlign = ContentAlignment.MiddleLeft;
            label5.ImageIndex = 0;
            label5.ImageList = imageList1;
            label5.Location = new Point(254, 18);
            label5.Name = "label5";
            label5.Size = new Size(24, 17);
            label5.TabIndex = 37;
            label5.Text = "    ";
            label5.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "battery_charge.png");
            imageList1.Images.SetKeyName(1, "exclamation.png");
            imageList1.Images.SetKeyName(2, "termometer_16x16.png");
            // 
            // aGauge_Device_BatteryLife
            // 
            aGauge_Device_BatteryLife.BaseArcColor = Color.Gray;
            aGauge_Device_BatteryLife.BaseArcRadius = 45;
            aGauge_Device_BatteryLife.BaseArcStart = 180;
            aGauge_Device_BatteryLife.BaseArcSweep = 180;
            aGauge_Device_BatteryLife.BaseArcWidth = 2;
            aGauge_Device_BatteryLife.Cap_Idx = 1;
            aGauge_Device_BatteryLife.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Device_BatteryLife.CapPosition = new Point(35, 60);
            aGauge_Device_BatteryLife.CapsPosition = new Point[] { new Point(10, 10), new Point(35, 60), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Device_BatteryLife.CapsText = new string[] { "", "", "", "", "" };
            aGauge_Device_BatteryLife.CapText = "";
            aGauge_Device_BatteryLife.Center = new Point(60, 60);
            aGauge_Device_BatteryLife.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Device_BatteryLife.Location = new Point(257, 23);
            aGauge_Device_BatteryLife.MaxValue = 100F;
            aGauge_Device_BatteryLife.MinValue = 0F;
            aGauge_Device_BatteryLife.Name = "aGauge_Device_BatteryLife";
            aGauge_Device_BatteryLife.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Device_BatteryLife.NeedleColor2 = Color.DimGray;
            aGauge_Device_BatteryLife.NeedleRadius = 45;
            aGauge_Device_BatteryLife.NeedleType = 0;
            aGauge_Device_BatteryLife.NeedleWidth = 2;
            aGauge_Device_BatteryLife.Range_Idx = 0;
            aGauge_Device_BatteryLife.RangeColor = Color.Red;
            aGauge_Device_BatteryLife.RangeEnabled = true;
            aGauge_Device_BatteryLife.RangeEndValue = 4F;
            aGauge_Device_BatteryLife.RangeInnerRadius = 35;
            aGauge_Device_BatteryLife.RangeOuterRadius = 45;
            aGauge_Device_BatteryLife.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Device_BatteryLife.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Device_BatteryLife.RangesEndValue = new float[] { 4F, 4F, 4F, 4F, 4F };
            aGauge_Device_BatteryLife.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Device_BatteryLife.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Device_BatteryLife.RangesStartValue = new float[] { 3F, 3F, 3F, 3F, 3F };
            aGauge_Device_BatteryLife.RangeStartValue = 3F;
            aGauge_Device_BatteryLife.ScaleLinesInterColor = Color.Black;
            aGauge_Device_BatteryLife.ScaleLinesInterInnerRadius = 32;
            aGauge_Device_BatteryLife.ScaleLinesInterOuterRadius = 45;
            aGauge_Device_BatteryLife.ScaleLinesInterWidth = 1;
            aGauge_Device_BatteryLife.ScaleLinesMajorColor = Color.Black;
            aGauge_Device_BatteryLife.ScaleLinesMajorInnerRadius = 32;
            aGauge_Device_BatteryLife.ScaleLinesMajorOuterRadius = 48;
            aGauge_Device_BatteryLife.ScaleLinesMajorStepValue = 20F;
            aGauge_Device_BatteryLife.ScaleLinesMajorWidth = 2;
            aGauge_Device_BatteryLife.ScaleLinesMinorColor = Color.Gray;
            aGauge_Device_BatteryLife.ScaleLinesMinorInnerRadius = 45;
            aGauge_Device_BatteryLife.ScaleLinesMinorNumOf = 1;
            aGauge_Device_BatteryLife.ScaleLinesMinorOuterRadius = 33;
            aGauge_Device_BatteryLife.ScaleLinesMinorWidth = 1;
            aGauge_Device_BatteryLife.ScaleNumbersColor = Color.Black;
            aGauge_Device_BatteryLife.ScaleNumbersFormat = "";
            aGauge_Device_BatteryLife.ScaleNumbersRadius = 55;
            aGauge_Device_BatteryLife.ScaleNumbersRotation = 45;
            aGauge_Device_BatteryLife.ScaleNumbersStartScaleLine = 1;
            aGauge_Device_BatteryLife.ScaleNumbersStepScaleLines = 1;
            aGauge_Device_BatteryLife.Size = new Size(120, 75);
            aGauge_Device_BatteryLife.TabIndex = 36;
            aGauge_Device_BatteryLife.Text = "aGauge5";
            aGauge_Device_BatteryLife.Value = 3.2F;
            // 
            // aGauge_Upow_device
            // 
            aGauge_Upow_device.BaseArcColor = Color.Gray;
            aGauge_Upow_device.BaseArcRadius = 45;
            aGauge_Upow_device.BaseArcStart = 180;
            aGauge_Upow_device.BaseArcSweep = 180;
            aGauge_Upow_device.BaseArcWidth = 2;
            aGauge_Upow_device.Cap_Idx = 1;
            aGauge_Upow_device.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Upow_device.CapPosition = new Point(35, 60);
            aGauge_Upow_device.CapsPosition = new Point[] { new Point(10, 10), new Point(35, 60), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Upow_device.CapsText = new string[] { "", "", "", "", "" };
            aGauge_Upow_device.CapText = "";
            aGauge_Upow_device.Center = new Point(60, 60);
            aGauge_Upow_device.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Upow_device.Location = new Point(131, 23);
            aGauge_Upow_device.MaxValue = 5F;
            aGauge_Upow_device.MinValue = 1F;
            aGauge_Upow_device.Name = "aGauge_Upow_device";
            aGauge_Upow_device.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Upow_device.NeedleColor2 = Color.DimGray;
            aGauge_Upow_device.NeedleRadius = 45;
            aGauge_Upow_device.NeedleType = 0;
            aGauge_Upow_device.NeedleWidth = 2;
            aGauge_Upow_device.Range_Idx = 0;
            aGauge_Upow_device.RangeColor = Color.Red;
            aGauge_Upow_device.RangeEnabled = true;
            aGauge_Upow_device.RangeEndValue = 4F;
            aGauge_Upow_device.RangeInnerRadius = 35;
            aGauge_Upow_device.RangeOuterRadius = 45;
            aGauge_Upow_device.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Upow_device.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Upow_device.RangesEndValue = new float[] { 4F, 4F, 4F, 4F, 4F };
            aGauge_Upow_device.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Upow_device.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Upow_device.RangesStartValue = new float[] { 3F, 3F, 3F, 3F, 3F };
            aGauge_Upow_device.RangeStartValue = 3F;
            aGauge_Upow_device.ScaleLinesInterColor = Color.Black;
            aGauge_Upow_device.ScaleLinesInterInnerRadius = 32;
            aGauge_Upow_device.ScaleLinesInterOuterRadius = 45;
            aGauge_Upow_device.ScaleLinesInterWidth = 1;
            aGauge_Upow_device.ScaleLinesMajorColor = Color.Black;
            aGauge_Upow_device.ScaleLinesMajorInnerRadius = 32;
            aGauge_Upow_device.ScaleLinesMajorOuterRadius = 48;
            aGauge_Upow_device.ScaleLinesMajorStepValue = 1F;
            aGauge_Upow_device.ScaleLinesMajorWidth = 2;
            aGauge_Upow_device.ScaleLinesMinorColor = Color.Gray;
            aGauge_Upow_device.ScaleLinesMinorInnerRadius = 45;
            aGauge_Upow_device.ScaleLinesMinorNumOf = 1;
            aGauge_Upow_device.ScaleLinesMinorOuterRadius = 33;
            aGauge_Upow_device.ScaleLinesMinorWidth = 1;
            aGauge_Upow_device.ScaleNumbersColor = Color.Black;
            aGauge_Upow_device.ScaleNumbersFormat = "N1";
            aGauge_Upow_device.ScaleNumbersRadius = 55;
            aGauge_Upow_device.ScaleNumbersRotation = 45;
            aGauge_Upow_device.ScaleNumbersStartScaleLine = 1;
            aGauge_Upow_device.ScaleNumbersStepScaleLines = 1;
            aGauge_Upow_device.Size = new Size(120, 75);
            aGauge_Upow_device.TabIndex = 35;
            aGauge_Upow_device.Text = "aGauge5";
            aGauge_Upow_device.Value = 3.2F;
            // 
            // label_Cbat
            // 
            label_Cbat.BorderStyle = BorderStyle.Fixed3D;
            label_Cbat.Location = new Point(287, 98);
            label_Cbat.Name = "label_Cbat";
            label_Cbat.Size = new Size(60, 23);
            label_Cbat.TabIndex = 21;
            label_Cbat.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.ImageAlign = ContentAlignment.MiddleLeft;
            label6.Location = new Point(129, 101);
            label6.Name = "label6";
            label6.Size = new Size(26, 17);
            label6.TabIndex = 14;
            label6.Text = "Uп";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.ImageAlign = ContentAlignment.MiddleLeft;
            label10.ImageList = imageList1;
            label10.Location = new Point(246, 101);
            label10.Name = "label10";
            label10.Size = new Size(36, 17);
            label10.TabIndex = 19;
            label10.Text = "Бат.";
            label10.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_Umcu
            // 
            label_Umcu.BorderStyle = BorderStyle.Fixed3D;
            label_Umcu.Location = new Point(161, 98);
            label_Umcu.Name = "label_Umcu";
            label_Umcu.Size = new Size(60, 23);
            label_Umcu.TabIndex = 16;
            label_Umcu.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label_Tmcu
            // 
            label_Tmcu.BorderStyle = BorderStyle.Fixed3D;
            label_Tmcu.Location = new Point(C_AGC_New_Warning_Max_Db, 98);
            label_Tmcu.Name = "label_Tmcu";
            label_Tmcu.Size = new Size(60, 23);
            label_Tmcu.TabIndex = 17;
            label_Tmcu.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.ImageIndex = 2;
            label2.ImageList = imageList1;
            label2.Location = new Point(5, 18);
            label2.Name = "label2";
            label2.Size = new Size(24, 17);
            label2.TabIndex = 15;
            label2.Text = "    ";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.ImageAlign = ContentAlignment.MiddleLeft;
            label7.ImageList = imageList1;
            label7.Location = new Point(3, 101);
            label7.Name = "label7";
            label7.Size = new Size(33, 17);
            label7.TabIndex = 15;
            label7.Text = "Тмк";
            // 
            // aGauge_Termo_Device
            // 
            aGauge_Termo_Device.BaseArcColor = Color.Gray;
            aGauge_Termo_Device.BaseArcRadius = 45;
            aGauge_Termo_Device.BaseArcStart = 180;
            aGauge_Termo_Device.BaseArcSweep = 180;
            aGauge_Termo_Device.BaseArcWidth = 2;
            aGauge_Termo_Device.Cap_Idx = 1;
            aGauge_Termo_Device.CapColors = new Color[] { Color.Black, Color.Black, Color.Black, Color.Black, Color.Black };
            aGauge_Termo_Device.CapPosition = new Point(35, 60);
            aGauge_Termo_Device.CapsPosition = new Point[] { new Point(10, 10), new Point(35, 60), new Point(10, 10), new Point(10, 10), new Point(10, 10) };
            aGauge_Termo_Device.CapsText = new string[] { "", "", "", "", "" };
            aGauge_Termo_Device.CapText = "";
            aGauge_Termo_Device.Center = new Point(60, 60);
            aGauge_Termo_Device.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 204);
            aGauge_Termo_Device.Location = new Point(5, 23);
            aGauge_Termo_Device.MaxValue = 80F;
            aGauge_Termo_Device.MinValue = -40F;
            aGauge_Termo_Device.Name = "aGauge_Termo_Device";
            aGauge_Termo_Device.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
            aGauge_Termo_Device.NeedleColor2 = Color.DimGray;
            aGauge_Termo_Device.NeedleRadius = 45;
            aGauge_Termo_Device.NeedleType = 0;
            aGauge_Termo_Device.NeedleWidth = 2;
            aGauge_Termo_Device.Range_Idx = 0;
            aGauge_Termo_Device.RangeColor = Color.Red;
            aGauge_Termo_Device.RangeEnabled = true;
            aGauge_Termo_Device.RangeEndValue = 1F;
            aGauge_Termo_Device.RangeInnerRadius = 35;
            aGauge_Termo_Device.RangeOuterRadius = 45;
            aGauge_Termo_Device.RangesColor = new Color[] { Color.Red, Color.Yellow, Color.LimeGreen, Color.Yellow, Color.Red };
            aGauge_Termo_Device.RangesEnabled = new bool[] { true, true, true, true, true };
            aGauge_Termo_Device.RangesEndValue = new float[] { 1F, 1F, 1F, 1F, 1F };
            aGauge_Termo_Device.RangesInnerRadius = new int[] { 35, 35, 35, 35, 35 };
            aGauge_Termo_Device.RangesOuterRadius = new int[] { 45, 45, 45, 45, 45 };
            aGauge_Termo_Device.RangesStartValue = new float[] { 0F, 0F, 0F, 0F, 0F };
            aGauge_Termo_Device.RangeStartValue = 0F;
            aGauge_Termo_Device.ScaleLinesInterColor = Color.Black;
            aGauge_Termo_Device.ScaleLinesInterInnerRadius = 32;
            aGauge_Termo_Device.ScaleLinesInterOuterRadius = 45;
            aGauge_Termo_Device.ScaleLinesInterWidth = 1;
            aGauge_Termo_Device.ScaleLinesMajorColor = Color.Black;
            aGauge_Termo_Device.ScaleLinesMajorInnerRadius = 32;
            aGauge_Termo_Device.ScaleLinesMajorOuterRadius = 48;
            aGauge_Termo_Device.ScaleLinesMajorStepValue = 15F;
            aGauge_Termo_Device.ScaleLinesMajorWidth = 2;
            aGauge_Termo_Device.ScaleLinesMinorColor = Color.Gray;
            aGauge_Termo_Device.ScaleLinesMinorInnerRadius = 45;
            aGauge_Termo_Device.ScaleLinesMinorNumOf = 2;
            aGauge_Termo_Device.ScaleLinesMinorOuterRadius = 33;
            aGauge_Termo_Device.ScaleLinesMinorWidth = 1;
            aGauge_Termo_Device.ScaleNumbersColor = Color.Black;
            aGauge_Termo_Device.ScaleNumbersFormat = null;
            aGauge_Termo_Device.ScaleNumbersRadius = 55;
            aGauge_Termo_Device.ScaleNumbersRotation = 45;
            aGauge_Termo_Device.ScaleNumbersStartScaleLine = 1;
            aGauge_Termo_Device.ScaleNumbersStepScaleLines = 1;
            aGauge_Termo_Device.Size = new Size(120, 75);
            aGauge_Termo_Device.TabIndex = 34;
            aGauge_Termo_Device.Text = "aGauge5";
            aGauge_Termo_Device.Value = 1F;
            // 
            // panel3
            // 
            panel3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tableLayoutPanel1.SetColumnSpan(panel3, 2);
            panel3.Controls.Add(label_Alarms);
            panel3.Controls.Add(label14);
            panel3.Controls.Add(label_DiagResult);
            panel3.Controls.Add(label1);
            panel3.Controls.Add(toolStrip1);
            panel3.Location = new Point(3, 371);
            panel3.Name = "panel3";
            panel3.Size = new Size(504, 76);
            panel3.TabIndex = 27;
            // 
            // label_Alarms
            // 
            label_Alarms.BorderStyle = BorderStyle.Fixed3D;
            label_Alarms.Location = new Point(335, 5);
            label_Alarms.Name = "label_Alarms";
            label_Alarms.Size = new Size(165, 24);
            label_Alarms.TabIndex = 23;
            label_Alarms.TextAlign = ContentAlignment.MiddleCenter;
            label_Alarms.Click += label_Alarms_Click;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            label14.ImageAlign = ContentAlignment.MiddleLeft;
            label14.ImageIndex = 1;
            label14.ImageList = imageList1;
            label14.Location = new Point(202, 8);
            label14.Name = "label14";
            label14.Size = new Size(113, 17);
            label14.TabIndex = 22;
            label14.Text = "    Флаги тревог";
            // 
            // label_DiagResult
            // 
            label_DiagResult.BorderStyle = BorderStyle.Fixed3D;
            label_DiagResult.Font = new Font("Microsoft Sans Serif", 13F, FontStyle.Bold, GraphicsUnit.Point, 204);
            label_DiagResult.Location = new Point(335, 36);
            label_DiagResult.Name = "label_DiagResult";
            label_DiagResult.Size = new Size(165, 34);
            label_DiagResult.TabIndex = 25;
            label_DiagResult.TextAlign = ContentAlignment.MiddleCenter;
            label_DiagResult.Click += label_DiagResult_Click;
            // 
            // label1
            // 
            label1.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, 204);
            label1.Image = (System.Drawing.Image)resources.GetObject("label1.Image");
            label1.ImageAlign = ContentAlignment.MiddleLeft;
            label1.Location = new Point(6, 35);
            label1.Name = "label1";
            label1.Size = new Size(218, C_AGC_New_Warning_Max_Db);
            label1.TabIndex = 24;
            label1.Text = "Результат диагностики";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // toolTip1
            // 
            toolTip1.ToolTipIcon = ToolTipIcon.Info;
            toolTip1.ToolTipTitle = "Переход в режим расширенной диагностики";
            // 
            // UserControl_RenladexDevice_v3
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.DeepSkyBlue;
            Controls.Add(tableLayoutPanel1);
            MinimumSize = new Size(900, 450);
            Name = "UserControl_RenladexDevice_v3";
            Size = new Size(900, 450);
            Load += UserControl_DeviceParameters_Load;
            VisibleChanged += UserControl_RenladexDevice_VisibleChanged;
            contextMenuStrip1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewRaysProps).EndInit();
            groupBox5.ResumeLayout(false);
            groupBox5.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            ((ISupportInitialize)chart_SoundSpeeds).EndInit();
            ((ISupportInitialize)chart_FlowSpeeds).EndInit();
            ((ISupportInitialize)chart_SNR).EndInit();
            ((ISupportInitialize)chart_AGC).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel1.ResumeLayout(false);
            splitContainer3.Panel1.ResumeLayout(false);
            splitContainer3.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer3).EndInit();
            splitContainer3.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem toolStripMenuItem_VFlow;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private ToolStripMenuItem показатьЭпюруПотокаToolStripMenuItem;
        private GroupBox groupBox2;
        private Label label_TF;
        private Label label_SF;
        private Label label_PF;
        private AGaugeApp.AGauge aGauge_Swirl;
        private AGaugeApp.AGauge aGauge_Symmetry;
        private AGaugeApp.AGauge aGauge_Profile;
        private ImageList imageList2;
        private GroupBox groupBox1;
        private DataGridView dataGridViewRaysProps;
        private DataGridViewTextBoxColumn Column_RayN;
        private DataGridViewTextBoxColumn Column_RayState;
        private DataGridViewTextBoxColumn Column_SNR;
        private DataGridViewTextBoxColumn Column_AGC;
        private DataGridViewTextBoxColumn ColumnVsos;
        private GroupBox groupBox5;
        private AGaugeApp.AGauge aGauge_CheckVss;
        private Label label_GasMixAlarm;
        private Label label3;
        private Label label8;
        private Label label_Vss_meas;
        private Label label_Vss_rerr;
        private Label label_Vss_calc;
        private Label label4;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private ToolStripSplitButton toolStripSplitButton1;
        private ToolStripMenuItem каталогДляСохраненияToolStripMenuItem;
        private ToolStripMenuItem создатьЭталонныйФайлToolStripMenuItem;
        private ToolStripMenuItem создатьФайлДиагностикиToolStripMenuItem;
        private ToolStripMenuItem сравнительнаяДиагностикаToolStripMenuItem;
        private ToolStripMenuItem расширеннаяДиагностикаToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem показатьЭпюруПотокаToolStripMenuItem1;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_SoundSpeeds;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_FlowSpeeds;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_SNR;
        private System.Windows.Forms.DataVisualization.Charting.Chart chart_AGC;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel2;
        private LinkLabel linkLabel2;
        private Panel panel1;
        private LinkLabel linkLabel1;
        private SplitContainer splitContainer3;
        private GroupBox groupBox4;
        private Label label5;
        private ImageList imageList1;
        private AGaugeApp.AGauge aGauge_Device_BatteryLife;
        private AGaugeApp.AGauge aGauge_Upow_device;
        private Label label_Cbat;
        private Label label6;
        private Label label10;
        private Label label_Umcu;
        private Label label_Tmcu;
        private Label label2;
        private Label label7;
        private AGaugeApp.AGauge aGauge_Termo_Device;
        private Panel panel3;
        private Label label_Alarms;
        private Label label14;
        private Label label_DiagResult;
        private Label label1;
        private FolderBrowserDialog folderBrowserDialog_CreateDiagnostic;
        private ToolTip toolTip1;
    }
}
