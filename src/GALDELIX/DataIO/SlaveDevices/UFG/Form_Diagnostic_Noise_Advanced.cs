/*
 * Runs a timed check of a flow meter's sound-speed measurement and shows the verdict per ray. The
 * constructor lends the BP20 device's Modbus link to the meter object, saves and switches off the
 * BP20 auto-update flags, hooks the scheduler's completion callback and requests a device report.
 * While m_SoundSpeedAnalyz_Enabled is set, each finished auto-update cycle reaches
 * AutoupdateTransactionCompleted_Impl, is marshalled to the UI thread and is handled by
 * UpdateMyView, which appends per-ray chart points. When the analysis time runs out, ShowResults
 * grades the averaged chart series and AllOperationsDone returns the controls to the operator. The
 * status timer expires status text, shows task progress and aborts a check that yields no data,
 * and FormClosing restores the saved flags.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class Form_Diagnostic_Noise_Advanced : Form
    {
        /// <summary>
        /// путь для сохранения архива диагностик.
        /// </summary>
        string DiagnosticPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        /// <summary>
        /// Хранилище текущей диагностической информации. Должно быть сторонним объектом (наследником Device_UFG либо Device_BP20), которое поддерживает протокол сохранения/загрузки результатов диагностики
        /// </summary>
        IUfgDiagnosticData UfgDiagnosticData;

        /// <summary>
        /// SNR thresholds in dB. ShowResults passes them negated, so a mean SNR below 20 gives
        /// Warning and a mean SNR below 14 gives Alarm.
        /// </summary>
        const double C_SNR_MinValueDB = 14;
        const double C_SNR_MinValueDB2 = 20;
        /// <summary>
        /// AGC thresholds in dB. A mean AGC above 85 gives Warning and a mean AGC above 95 gives
        /// Alarm.
        /// </summary>
        const double C_AGC_MaxValueDB = 95;
        const double C_AGC_MaxValueDB2 = 85;

        /// <summary>
        /// These are the words S_ShowState writes into a result label for the Warning, Alarm and OK
        /// states.
        /// </summary>
        const string C_ATTENTION_TEXT = "ВНИМ.!";
        const string C_ALARM_TEXT = "НЕИСПР.";
        const string C_NORMAL_TEXT = "НОРМА";



        /// <summary>
        /// Порог наличия расхождения в скорости звука для предупреждения.
        /// Скорость отображается в d.d% (дробная часть - процент)
        /// </summary>
        double C_SSCheck_Crit_1 = 5;
        /// <summary>
        /// Порог наличия расхождения в скорости звука для аварии.
        /// Скорость отображается в d.d% (дробная часть - процент)
        /// </summary>
        double C_SSCheck_Crit_2 = 10;

        /// <summary>
        /// The constructor gives this object the BP20's Modbus protocol instance so both use one
        /// link. FormClosing removes this object from the BP20 scheduler.
        /// </summary>
        Device_UFG_Renladex_Hidden m_ispSlaveDeviceRef;                         //эталонная копия ИСП, к которой мы имеем полный доступ

        Device_BP20_UFG_Ep m_Bp20SlaveDeviceRef;                            //копия ИСП, который знает устройство БП20 и может производить подчитку ряда системных настроек ИСП

        List<Forms.Devices.UFG.SetPoint> m_SetPointListRef;                 //список средних уровней усиления
        /// <summary>
        /// Bit i stands for ray i+1. The mask picks which ray switches are shown and which rows
        /// ShowResults builds; for example, 0x0B means rays 1, 2 and 4.
        /// </summary>
        int m_AvailableRaysMask;
        /// <summary>
        /// These hold the BP20 auto-update flags as they were before the form opened, and
        /// FormClosing writes them back.
        /// </summary>
        bool m_AuEnabled_HeaderVariables;
        bool m_AuEnabled_DataTableVariables;
        bool m_AuEnabled_TrendsVariables;

        /// <summary>
        /// Read on the thread that reports finished cycles and written on the UI thread. Once it is
        /// false, incoming cycles are ignored.
        /// </summary>
        volatile bool mv_UpdateEnabled;
        /// <summary>
        /// Индикатор состояния работы формы
        /// </summary>
        [NonSerialized]
        System.Diagnostics.Stopwatch m_MyTicker = System.Diagnostics.Stopwatch.StartNew();

        /// <summary>
        /// The delegate is kept in a field so that one instance is handed to the scheduler;
        /// FormClosing clears the scheduler's reference.
        /// </summary>
        AutoupdateTransactionCompleted m_AUTransactionCompletedDlg;

        #region <Переменные расчета контроля скорости звука>
        /// <summary>
        /// This flag gates both UpdateMyView and the timer watchdog. Completion, cancel and the
        /// watchdog abort each clear it.
        /// </summary>
        bool m_SoundSpeedAnalyz_Enabled;
        /// <summary>
        /// The start time of the check as an m_MyTicker reading in milliseconds. Every elapsed time
        /// is the current reading minus this value.
        /// </summary>
        long m_SoundSpeedAnalyz_BeginTick;
        /// <summary>
        /// When this is null and no manual speed is set, no calculated sound speed is produced and
        /// the comparison series stays empty.
        /// </summary>
        VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common m_SoundSpeedCalculator;
        /// <summary>
        /// Warning and alarm limits in percent for the per-ray deviation. If either is NaN,
        /// UpdateMyView fills both from the device criteria multiplied by 100.
        /// </summary>
        double m_SSTestCrit_1;
        double m_SSTestCrit_2;
        /// <summary>
        /// Overwritten on every cycle, so it keeps only the latest value.
        /// </summary>
        double m_FirstGain_RG;
        /// <summary>
        /// Bits are combined with OR across all cycles, so a ray that reported a sound-speed error
        /// even once is graded Alarm.
        /// </summary>
        int m_SOSErrorRaysMask;
        #endregion

        #region <Данные которые были загружены из TrendRecord[]>

        /// <summary>
        /// Holds one record per processed cycle, stamped with the milliseconds elapsed since the
        /// check began.
        /// </summary>
        List<AccDataRecord> m_AccDataRecordList = new List<AccDataRecord>();
        SortedList<string, uint> m_CSumOfGrpParams = new SortedList<string, uint>();
        SortedList<string, List<ASlaveVariable>> m_GrpParamsForCSum = new SortedList<string, List<ASlaveVariable>>();

        /// <summary>
        /// Параметры сигнализации <see cref="AlarmFlags"/>
        /// </summary>
        uint m_AlarmFlags;
        #endregion


        #region <Переменные отображения осциллограм>
        /// <summary>
        /// Index i holds the switch for ray i+1. Load builds this array, and SetRaysMaskVisible and
        /// SetRaysMaskEnabled need it to exist.
        /// </summary>
        [NonSerialized]
        RadioButton[] myCB;
        /// <summary>
        /// Load creates this container, and LoadRayOscillogramms reads its F_Af_Ab table and MaxX.
        /// </summary>
        [NonSerialized]
        OscillogrammsContainer m_OscContainer;
        #endregion


        #region <Внутренние переменные>

        #region <Выполнение задач в потоках планировщика>
        /// <summary>
        /// If this list is not empty when the user closes the form, closing asks for confirmation.
        /// </summary>
        [NonSerialized]
        List<HighPriorityTask> m_WorkTaskList_1 = new List<HighPriorityTask>();

        /// <summary>
        /// While this is set, the status timer reports its progress. AllOperationsDone clears it.
        /// </summary>
        HighPriorityTask m_CurrentTask;
        /// <summary>
        /// Результат считываения отчёта устройства. Должен обработать перед тем, как он будет перезаписан для других задач!
        /// </summary>
        HPTask_DeviceReport m_DeviceReportTask;
        /// <summary>
        /// Результат считывания состава газа. Должен обработать перед тем, как он будет перезаписан для других задач!
        /// </summary>
        HPTask_ReadGasMix_v2 m_readedGasMixTask;
        #endregion

        int m_numOfChannels;

        #endregion


        #region <Элементы управления>
        IContainer components;
        StatusStrip statusStrip1;
        ToolStripStatusLabel toolStripStatusLabel1;
        ToolStripProgressBar toolStripProgressBar1;
        TabControl tabControl1;
        TabPage tabPage_Summary;
        TabPage tabPage_Oscillogramms;
        Chart chart_Oscill;
        Button button_Start;
        TableLayoutPanel tableLayoutPanel1;
        GroupBox groupBox1;
        TextBox textBox2;
        Label label3;
        TextBox textBox1;
        Label label2;
        GroupBox groupBox3;
        TextBox textBox3;
        Label label4;
        TextBox textBox4;
        Label label5;
        Chart chart2;
        GroupBox groupBox4;
        FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// The eight ray switches are RadioButtons, so only one ray is selected at a time. Load
        /// gathers them into myCB.
        /// </summary>
        RadioButton checkBox_Ray1;
        RadioButton checkBox_Ray2;
        RadioButton checkBox_Ray3;
        RadioButton checkBox_Ray4;
        RadioButton checkBox_Ray5;
        RadioButton checkBox_Ray6;
        RadioButton checkBox_Ray7;
        RadioButton checkBox_Ray8;
        /// <summary>
        /// The Fwd/Bcw choice selects the direction rows of the oscillogram table in
        /// LoadRayOscillogramms.
        /// </summary>
        RadioButton radioButton_Bcw;
        RadioButton radioButton_Fwd;
        Label label8;
        Label label9;
        Label label_SSCalcTest;
        Label label6;
        Label label10;
        Label label11;
        Button button_SaveSession;
        GroupBox groupBox2;
        Label label12;
        Label label13;
        DataGridView dataGridView1;
        /// <summary>
        /// The timer's Tag holds the m_MyTicker millisecond at which the status text is cleared, or
        /// null to keep the text.
        /// </summary>
        System.Windows.Forms.Timer timer_StatusText;
        GroupBox groupBox5;
        RadioButton radioButtonCascade_Last;
        RadioButton radioButtonCascade_Prev;
        TabPage tabPage1;
        Chart chart_SoundSpeeds;
        GroupBox groupBox6;
        Button button_Cancel;
        ContextMenuStrip contextMenuStrip1;
        ToolStripMenuItem показатьЛегендуToolStripMenuItem;
        CheckBox checkBox_EnableOscills;
        TabPage tabPage2;
        Chart chart_SnrAgc;
        TabPage tabPage_FlowSpeed;
        Chart chart_FlowSpeeds;
        TableLayoutPanel tableLayoutPanel2;
        DataGridView dataGridView_Results;
        Panel panel1;
        DataGridViewTextBoxColumn Column_RayN;
        DataGridViewTextBoxColumn Column_SSTest;
        DataGridViewTextBoxColumn Column_SNRTest;
        DataGridViewTextBoxColumn Column_AGCTest;
        DataGridViewTextBoxColumn ColumnVariableName;
        DataGridViewTextBoxColumn ColumnVariableMeasUnit;
        DataGridViewTextBoxColumn Column_DefaultValue;
        DataGridViewTextBoxColumn ColumnVariableValue;
        DataGridViewButtonColumn ColumnApplyChange;
        SaveFileDialog saveFileDialog_CreateDiagnostic;
        TabPage tabPage_ReservedTab;
        Chart chart_reserved;
        Label label_AlarmFlags;
        Label label7;
        ToolStripSeparator toolStripSeparator1;
        ToolStripMenuItem осьОрдинатМаксимумToolStripMenuItem;
        ToolStripTextBox toolStripTextBox1;
        ToolStripMenuItem ToolStripMenuItem_YMin;
        ToolStripTextBox toolStripTextBox2;
        /// <summary>
        /// The analysis time is in minutes; the code multiplies it by 60000 to get milliseconds.
        /// </summary>
        NumericUpDown numericUpDown_AnalyzTime;
        Label label1;
        NumericUpDown numericUpDown_SSTest_Alarm;
        Label label15;
        NumericUpDown numericUpDown_SSTest_Warning;
        Label label14;
        ToolStripSeparator toolStripSeparator2;
        ToolStripMenuItem toolStripMenuItem1;
        ToolStripTextBox toolStripTextBox3;
        ToolStripMenuItem toolStripMenuItem2;
        ToolStripTextBox toolStripTextBox4;
        GroupBox groupBox7;
        RadioButton radioButton_Current;
        RadioButton radioButton_Reference;
        Button button_Path;
        FolderBrowserDialog folderBrowserDialog_CreateDiagnostic;
        Button button_Extended;
        /// <summary>
        /// When checked, the sound speed from numericUpDown_Vs replaces the value calculated from
        /// the gas mix.
        /// </summary>
        CheckBox checkBox1;
        NumericUpDown numericUpDown_Vs;
        #endregion


        #region <Factories>: Создание фабрикой-заводом объектов для последующего сохранения в системе
        /// <summary>
        /// The parameterless constructor only builds the designer controls, and the working
        /// constructor chains to it.
        /// </summary>
        public Form_Diagnostic_Noise_Advanced()
        {
            InitializeComponent();
        }

        private static void MakeStripLinesInChartArea_DONT_WORK(ChartArea area, Forms.Devices.UFG.SetPoint sp)
        {
            Axis ax = area.AxisY;
            if (ax.StripLines.Count == 0)
            {
                StripLine[] sls = new StripLine[5];
                for (int i = 0; i < sls.Length; i++)
                {
                    sls[i] = new StripLine();
                    sls[i].StripWidth = 0;
                }
                sls[0].BackColor = sls[4].BackColor = Color.LightCoral;
                sls[1].BackColor = sls[3].BackColor = Color.FromArgb(255, 255, 128);
                sls[2].BackColor = Color.SpringGreen;
                int sl_AC = Color.LightCoral.ToArgb();
                int sl_BE = Color.SpringGreen.ToArgb();

                for (int i = 0; i < sls.Length; i++)
                {
                    ax.StripLines.Add(sls[i]);
                }

                List<Forms.Devices.UFG.MeasureViewScaleRange> msrs = new List<Forms.Devices.UFG.MeasureViewScaleRange>();

                if (Double.IsNaN(sp.MinY))
                {
                    if (!Double.IsNaN(ax.Minimum))
                    {
                        msrs.Add(new Forms.Devices.UFG.MeasureViewScaleRange(ax.Minimum, sp.MinG, false, false, sl_AC));
                    }
                }
                else
                {
                    if (!Double.IsNaN(ax.Minimum))
                    {
                        msrs.Add(new Forms.Devices.UFG.MeasureViewScaleRange(ax.Minimum, sp.MinY, false, false, sl_AC));
                    }
                }
            }
        }

        /// <summary>
        /// Needs a non-null meter object, because the report request at the end uses it
        /// unconditionally. The BP20 reference may be null, in which case no flags are saved or
        /// restored.
        /// </summary>
        public Form_Diagnostic_Noise_Advanced(int _AvailableRaysMask, Device_UFG_Renladex_Hidden _ispSlaveDeviceRef, Device_BP20_UFG_Ep _Bp20SlaveDeviceRef, List<Forms.Devices.UFG.SetPoint> setPointList)
            : this()
        {
            m_AvailableRaysMask = _AvailableRaysMask;

            m_ispSlaveDeviceRef = _ispSlaveDeviceRef;
            // The protocol is shared only when both devices are given.
            if (m_ispSlaveDeviceRef != null && _Bp20SlaveDeviceRef != null)
                m_ispSlaveDeviceRef.ModbusProtocol = _Bp20SlaveDeviceRef.ModbusProtocol;

            m_Bp20SlaveDeviceRef = _Bp20SlaveDeviceRef;
            m_SetPointListRef = setPointList;

            if (_Bp20SlaveDeviceRef != null)
            {
                // The current auto-update flags are saved here and switched off on the device
                // just below, so FormClosing restores these values.
                m_AuEnabled_HeaderVariables = m_Bp20SlaveDeviceRef.auto_HeaderVariables.UpdateEnabled;
                m_AuEnabled_DataTableVariables = m_Bp20SlaveDeviceRef.auto_DataTableVariables.UpdateEnabled;
                m_AuEnabled_TrendsVariables = m_Bp20SlaveDeviceRef.auto_TrendsVariables.UpdateEnabled;
                m_Bp20SlaveDeviceRef.auto_HeaderVariables.UpdateEnabled = false;
                m_Bp20SlaveDeviceRef.auto_DataTableVariables.UpdateEnabled = false;
                m_Bp20SlaveDeviceRef.auto_TrendsVariables.UpdateEnabled = false;
            }
            if (m_ispSlaveDeviceRef != null && m_ispSlaveDeviceRef != null)
            {
                // From here on, the scheduler calls AutoupdateTransactionCompleted_Impl after each
                // full read of the device.
                m_AUTransactionCompletedDlg = new AutoupdateTransactionCompleted(AutoupdateTransactionCompleted_Impl);
                m_ispSlaveDeviceRef.m_PacketShedulerRef_Internal.AutoupdateTransactionCompleted_2 = m_AUTransactionCompletedDlg;
            }

            // The report answer arrives in m_Report_TransactionDone, which picks the parameter map
            // for the reported model.
            m_ispSlaveDeviceRef.GetDeviceReportTask(null, new TransactionDoneEventDLG(m_Report_TransactionDone), null).Start();
        }

        /// <summary>
        /// Scans the two-column ServerIdValues table. For every row whose first cell equals
        /// "Модель", it passes the second cell to SetMapOfParamsVersionToUse.
        /// </summary>
        void m_Report_TransactionDone(object sender, TransactionCompletedEventArgs args)
        {
            HighPriorityTask hpt = args.TrObject as HighPriorityTask;
            // Other task types, or a report without ServerIdValues, are ignored.
            if (hpt is HPTask_DeviceReport && ((HPTask_DeviceReport)hpt).ServerIdValues != null)
            {
                for (int i = 0; i < ((HPTask_DeviceReport)hpt).ServerIdValues.GetLength(0); i++)
                    if (((HPTask_DeviceReport)hpt).ServerIdValues[i, 0] == "Модель")
                        m_ispSlaveDeviceRef.SetMapOfParamsVersionToUse(((HPTask_DeviceReport)hpt).ServerIdValues[i, 1], m_ispSlaveDeviceRef.Applicable);
            }
        }

        /// <summary>
        /// Это реакция на полный комплект операций по свежему вычитыванию контроллера!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void AutoupdateTransactionCompleted_Impl(object sender, AUTransactionCompletedEventArgs args)
        {
            // Cycles that arrive after closing has started are dropped here.
            if (mv_UpdateEnabled)
            {
                // A cycle is shown only if user-form variables were updated and their auto-update
                // is on, and the target is a BP20 that implements both visualization interfaces.
                if (args.Updated_Users && args.Target.auto_UserFormVariables.UpdateEnabled && args.Target is Device_BP20_UFG_Ep && args.Target is ISpecificVisualizations_v2 && args.Target is IUfgDiagnosticData)
                {
                    ((ISpecificVisualizations_v2)args.Target).Process_LoadResultOfDoneAUTransaction(args, false);
                    // Invoke is synchronous, so the calling thread waits until UpdateMyView has
                    // finished on the UI thread.
                    if (this.InvokeRequired)
                        this.Invoke(new UpdateMyView_Dlg(this.UpdateMyView), args.Target);
                    else
                        UpdateMyView((IUfgDiagnosticData)args.Target);
                }
            }
        }

        /// <summary>
        /// Prepares the charts and ray switches. myCB must be built before the mask methods run,
        /// because they index it.
        /// </summary>
        void Form_Diagnostic_Noise_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            m_OscContainer = new OscillogrammsContainer();

            myCB = new RadioButton[] { checkBox_Ray1, checkBox_Ray2, checkBox_Ray3, checkBox_Ray4, checkBox_Ray5, checkBox_Ray6, checkBox_Ray7, checkBox_Ray8 };
            // All switches are hidden first, and the mask then shows only the available rays,
            // disabled.
            for (int i = 0; i < myCB.Length; i++)
                myCB[i].Visible = false;
            // From this point, AutoupdateTransactionCompleted_Impl starts passing cycles on.
            mv_UpdateEnabled = true;
            SetRaysMaskVisible(m_AvailableRaysMask);
            SetRaysMaskEnabled(m_AvailableRaysMask, false);
            // The oscillogram tab is taken out of the tab control and is not shown.
            if (tabControl1.TabPages.Contains(tabPage_Oscillogramms))
                tabControl1.TabPages.Remove(tabPage_Oscillogramms);


            // Series are looked up by name for rays 1 to 8, so the chart must define all of them.
            // S_Color_Rays is indexed 0 to 7 in the same order.
            for (int i = 0; i < 8; i++)
            {
                chart_SoundSpeeds.Series["Series" + (i + 1)].Points.Clear();
                chart_SnrAgc.Series["Series_SNR_" + (i + 1)].Points.Clear();
                chart_SnrAgc.Series["Series_AGC_" + (i + 1)].Points.Clear();
                chart_FlowSpeeds.Series["Series_RD_" + (i + 1)].Points.Clear();
                chart_reserved.Series["Series_RU_" + (i + 1)].Points.Clear();

                chart_SoundSpeeds.Series["Series" + (i + 1)].Color = S_Color_Rays[i];
                chart_SnrAgc.Series["Series_SNR_" + (i + 1)].Color = S_Color_Rays[i];
                chart_SnrAgc.Series["Series_AGC_" + (i + 1)].Color = S_Color_Rays[i];
                chart_FlowSpeeds.Series["Series_RD_" + (i + 1)].Color = S_Color_Rays[i];
                chart_reserved.Series["Series_RU_" + (i + 1)].Color = S_Color_Rays[i];
            }
        }

        /// <summary>
        /// Asks for confirmation only when tasks are pending and the user is the one closing.
        /// Answering No cancels the close and leaves everything running.
        /// </summary>
        private void Form_Diagnostic_Noise_Advanced_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_WorkTaskList_1.Count != 0 && e.CloseReason == CloseReason.UserClosing)
            {
                // The second button (No) is the default, so pressing Enter keeps the form open.
                if (MessageBox.Show("Некоторые задачи ещё не выполнены. Закрыть форму?", "ВНИМАНИЕ!!!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    mv_UpdateEnabled = false;
                else
                    e.Cancel = true;
            }
            else
            {
                // Only this branch detaches the scheduler callback. In the Yes branch, cycles
                // still arrive but are dropped because mv_UpdateEnabled is false.
                mv_UpdateEnabled = false;
                m_ispSlaveDeviceRef.m_PacketShedulerRef_Internal.AutoupdateTransactionCompleted_2 = null;
            }

            // Runs whenever the close proceeds. The meter object is removed from the BP20
            // scheduler before the saved auto-update flags are restored.
            if (mv_UpdateEnabled == false && m_Bp20SlaveDeviceRef != null)
            {
                m_Bp20SlaveDeviceRef.m_PacketShedulerRef_Internal.RemoveSlaveDevice_Begin(m_ispSlaveDeviceRef);

                m_Bp20SlaveDeviceRef.auto_HeaderVariables.UpdateEnabled = m_AuEnabled_HeaderVariables;
                m_Bp20SlaveDeviceRef.auto_DataTableVariables.UpdateEnabled = m_AuEnabled_DataTableVariables;
                m_Bp20SlaveDeviceRef.auto_TrendsVariables.UpdateEnabled = m_AuEnabled_TrendsVariables;
            }
        }
        #endregion

        #region <Отображение данных и итоги проверки>
        /// <summary>
        /// Очередное свежее вычитывание прибора во время проверки измерителя скорости звука: точки
        /// лучей на графики, отклонение расчётной скорости звука от измеренной; по истечении времени
        /// анализа - итоги проверки.
        /// </summary>
        void UpdateMyView(IUfgDiagnosticData slave_Ref)
        {
            // Processes one device read. Nothing happens until a check is running.
            if (!m_SoundSpeedAnalyz_Enabled || slave_Ref == null)
                return;

            // Отмена прерывает и анализ, как и цепочку задач
            if (!button_Cancel.Enabled)
            {
                // A disabled Cancel button is the signal that the operator cancelled. The check
                // ends on the next cycle instead of when the time runs out.
                m_SoundSpeedAnalyz_Enabled = false;
                UpdateToolStripStatusLabel("Проверка измерителя скорости звука прервана", 10000, true);
                AllOperationsDone();
                return;
            }

            // Worked example: the check began at tick 5000 and the tick is now 17340, so elapsed
            // is 12340 ms and the X value becomes 12.3 s.
            long elapsed_MS = m_MyTicker.ElapsedMilliseconds - m_SoundSpeedAnalyz_BeginTick;
            double t_s = Math.Round(elapsed_MS / 1000.0, 1);
            AccDataRecord rec = new AccDataRecord(elapsed_MS, slave_Ref);
            m_AccDataRecordList.Add(rec);

            // The masks and alarm codes are combined with OR over all cycles, so ShowResults
            // reports anything seen at any point during the check.
            m_FirstGain_RG = slave_Ref.vis_FirstGain_RG;
            m_SOSErrorRaysMask |= slave_Ref.vis_SOSErrorRaysMask;
            m_AlarmFlags |= slave_Ref.vis_AlarmCode;
            // Критерии ИСП (если не считаны из группы диагностики) - из данных прибора, в процентах
            if (Double.IsNaN(m_SSTestCrit_1) || Double.IsNaN(m_SSTestCrit_2))
            {
                // The device criteria are fractions, so 0.003 becomes 0.3%.
                m_SSTestCrit_1 = slave_Ref.vis_Criteria_1 * 100.0;
                m_SSTestCrit_2 = slave_Ref.vis_Criteria_2 * 100.0;
            }

            // средняя скорость звука по доступным лучам
            int raysCnt = 0;
            // Averages the sound speed over the rays in the record's own mask. For example, 340
            // and 342 m/s give a mean of 341.
            double meanSS = 0;
            // The loop is bounded by both the array length and 8, so a longer array cannot index a
            // ninth series.
            for (int i = 0; i < rec.SpeedsOfSound.Length && i < 8; i++)
            {
                if ((rec.AvailableRaysMask & (1 << i)) != 0)
                {
                    meanSS += rec.SpeedsOfSound[i];
                    raysCnt++;
                }
            }
            // With no available rays the mean stays 0, and the deviation points become NaN and are
            // dropped.
            if (raysCnt != 0)
                meanSS /= raysCnt;

            for (int i = 0; i < rec.SpeedsOfSound.Length && i < 8; i++)
            {
                if ((rec.AvailableRaysMask & (1 << i)) == 0)
                    continue;
                string n = (i + 1).ToString();
                // Plots each ray's deviation from the mean in percent. Using the example above,
                // ray 1 gives 100*(340-341)/341 ≈ -0.29%.
                S_AddPoint(chart_SoundSpeeds.Series["Series" + n], t_s, meanSS != 0 ? 100.0 * (rec.SpeedsOfSound[i] - meanSS) / meanSS : Double.NaN);
                S_AddPoint(chart_SnrAgc.Series["Series_SNR_" + n], t_s, rec.SNRValues[i]);
                S_AddPoint(chart_SnrAgc.Series["Series_AGC_" + n], t_s, rec.AGCValues[i]);
                // Arrays shorter than the ray index give NaN, and S_AddPoint skips those points.
                S_AddPoint(chart_FlowSpeeds.Series["Series_RD_" + n], t_s, i < slave_Ref.vis_flowSpeeds.Length ? slave_Ref.vis_flowSpeeds[i] : Double.NaN);
                S_AddPoint(chart_reserved.Series["Series_RU_" + n], t_s, i < slave_Ref.vis_PercOfErrors.Length ? slave_Ref.vis_PercOfErrors[i] : Double.NaN);
            }

            // Расчётная скорость звука: заданная вручную либо по считанному составу газа
            double calcSS = Double.NaN;
            // The manual value has priority; otherwise the speed is calculated from temperature
            // and absolute pressure.
            if (checkBox1.Checked)
                calcSS = (double)numericUpDown_Vs.Value;
            else if (m_SoundSpeedCalculator != null)
            {
                VK_UTSW_Ver8.GasPropsCalcs.GasMixPropsResult res = new VK_UTSW_Ver8.GasPropsCalcs.GasMixPropsResult();
                res.CalculateAllProps = true;
                // A null or empty return from CalculateProperties means success. On any error
                // message, calcSS stays NaN.
                if (String.IsNullOrEmpty(m_SoundSpeedCalculator.CalculateProperties(slave_Ref.vis_Temperature_C, slave_Ref.vis_AbsPressure_MPa, 0, ref res)))
                    calcSS = res.SpeedOfSound;
            }
            double measSS = slave_Ref.vis_SpeedOfSound_Meas;
            // When calcSS is NaN the point is dropped. If that happens every cycle, Series_CheckSS
            // stays empty and the timer watchdog aborts the check after 10 s.
            if (measSS != 0)
                S_AddPoint(chart_SoundSpeeds.Series["Series_CheckSS"], t_s, 100.0 * (calcSS - measSS) / measSS);

            // Example: 2 minutes gives 120000 ms. At 30000 ms elapsed the bar shows 25% and the
            // status shows 90 s left.
            long analyz_MS = (long)(numericUpDown_AnalyzTime.Value * 60000);
            // Math.Max(1, …) prevents division by zero when the analysis time is 0, and the result
            // is clamped to the bar's 0–100 range.
            toolStripProgressBar1.Value = (int)Math.Min(100, Math.Max(0, elapsed_MS * 100 / Math.Max(1, analyz_MS)));
            UpdateToolStripStatusLabel(String.Format("Проверка измерителя скорости звука: осталось {0} с", Math.Max(0, (analyz_MS - elapsed_MS) / 1000)), 0, false);

            // The check finishes on the first cycle that reaches or passes the analysis time.
            if (elapsed_MS >= analyz_MS)
            {
                m_SoundSpeedAnalyz_Enabled = false;
                ShowResults();
                AllOperationsDone();
            }
        }

        /// <summary>
        /// Итоги проверки: по лучам (отклонение скорости звука от средней, ОСШ, АРУ), по сравнению
        /// с расчётной скоростью звука и по флагам тревог.
        /// </summary>
        void ShowResults()
        {
            // Each overall state starts at Undefined and is raised to the largest enum value found
            // across the rays.
            Forms.Devices.UFG.StateOfValueEnum stateSS = Forms.Devices.UFG.StateOfValueEnum.Undefined;
            Forms.Devices.UFG.StateOfValueEnum stateSNR = Forms.Devices.UFG.StateOfValueEnum.Undefined;
            Forms.Devices.UFG.StateOfValueEnum stateAGC = Forms.Devices.UFG.StateOfValueEnum.Undefined;

            // Rows are cleared first, so only the rays of the latest check are listed.
            dataGridView_Results.Rows.Clear();
            for (int i = 0; i < 8; i++)
            {
                if ((m_AvailableRaysMask & (1 << i)) == 0)
                    continue;
                string n = (i + 1).ToString();
                // The chart series double as the data store. The SS column is the mean absolute
                // deviation from the ray average in percent, graded against m_SSTestCrit_1 and
                // m_SSTestCrit_2.
                double dSS = S_MeanAbs(chart_SoundSpeeds.Series["Series" + n]);
                double snr = S_Mean(chart_SnrAgc.Series["Series_SNR_" + n]);
                double agc = S_Mean(chart_SnrAgc.Series["Series_AGC_" + n]);

                Forms.Devices.UFG.StateOfValueEnum sSS = S_GetState(dSS, m_SSTestCrit_1, m_SSTestCrit_2);
                // A ray that ever reported a sound-speed error is graded Alarm whatever its
                // deviation.
                if ((m_SOSErrorRaysMask & (1 << i)) != 0)
                    sSS = Forms.Devices.UFG.StateOfValueEnum.Alarm;
                // Negating the value and both limits turns "too low" into the "greater than" test
                // used by S_GetState.
                Forms.Devices.UFG.StateOfValueEnum sSNR = S_GetState(-snr, -C_SNR_MinValueDB2, -C_SNR_MinValueDB);
                Forms.Devices.UFG.StateOfValueEnum sAGC = S_GetState(agc, C_AGC_MaxValueDB2, C_AGC_MaxValueDB);

                int row = dataGridView_Results.Rows.Add(n, dSS.ToString("N2"), snr.ToString("N1"), agc.ToString("N1"));
                dataGridView_Results[Column_SSTest.Index, row].Style.BackColor = S_GetColor(sSS);
                dataGridView_Results[Column_SNRTest.Index, row].Style.BackColor = S_GetColor(sSNR);
                dataGridView_Results[Column_AGCTest.Index, row].Style.BackColor = S_GetColor(sAGC);

                if (sSS > stateSS)
                    stateSS = sSS;
                if (sSNR > stateSNR)
                    stateSNR = sSNR;
                if (sAGC > stateAGC)
                    stateAGC = sAGC;
            }
            S_ShowState(label8, stateSS, null);
            S_ShowState(label12, stateSNR, null);
            S_ShowState(label10, stateAGC, null);

            // The signed mean is displayed, but its absolute value is graded against 5% and 10%.
            // For example, -6.2 shows "-6.20% ВНИМ.!".
            double dCalc = S_Mean(chart_SoundSpeeds.Series["Series_CheckSS"]);
            S_ShowState(label_SSCalcTest, S_GetState(Math.Abs(dCalc), C_SSCheck_Crit_1, C_SSCheck_Crit_2), Double.IsNaN(dCalc) ? null : dCalc.ToString("N2") + "%");

            // Any alarm bit seen during the check gives Alarm, shown as eight hex digits, for
            // example 0x00000010.
            S_ShowState(label_AlarmFlags, m_AlarmFlags == 0 ? Forms.Devices.UFG.StateOfValueEnum.OK : Forms.Devices.UFG.StateOfValueEnum.Alarm,
                m_AlarmFlags == 0 ? null : "0x" + m_AlarmFlags.ToString("X8"));
        }

        /// <summary>
        /// Завершение сеанса (по окончании, отмене или сбою проверки): прибор больше не
        /// опрашивается для формы, органы управления снова доступны.
        /// </summary>
        void AllOperationsDone()
        {
            // Clearing the flag and the task stops both UpdateMyView and the timer from treating
            // the check as running.
            m_SoundSpeedAnalyz_Enabled = false;
            m_CurrentTask = null;
            if (m_Bp20SlaveDeviceRef != null)
                m_Bp20SlaveDeviceRef.auto_UserFormVariables.UpdateEnabled = false;

            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = false;
            button_Start.Enabled = true;
            button_Cancel.Enabled = false;
            button_SaveSession.Enabled = true;
            checkBox_EnableOscills.Enabled = true;
            numericUpDown_AnalyzTime.Enabled = true;
            checkBox1.Enabled = true;
            numericUpDown_SSTest_Warning.Enabled = true;
            numericUpDown_SSTest_Alarm.Enabled = true;
            numericUpDown_Vs.Enabled = true;
            UpdateToolStripStatusLabel("Все операции завершены", 10000, true);
        }

        /// <summary>
        /// Бит i маски - луч i+1: его переключатель осциллограммы показан.
        /// </summary>
        void SetRaysMaskVisible(int raysMask)
        {
            // Every switch is set, so rays outside the mask are hidden.
            for (int i = 0; i < myCB.Length; i++)
                myCB[i].Visible = (raysMask & (1 << i)) != 0;
        }

        /// <summary>
        /// Переключатели лучей маски становятся доступными или нет; остальные не меняются.
        /// </summary>
        void SetRaysMaskEnabled(int raysMask, bool enabled)
        {
            // Only switches whose bit is set are touched. For example, mask 0x05 changes rays 1
            // and 3.
            for (int i = 0; i < myCB.Length; i++)
                if ((raysMask & (1 << i)) != 0)
                    myCB[i].Enabled = enabled;
        }

        /// <summary>
        /// Показ считанной осциллограммы луча (номер с 1): каскад 0 - предварительный, 1 -
        /// оконечный; направление - по выбору "по потоку" / "против потока".
        /// </summary>
        void LoadRayOscillogramms(int ray, int cascade)
        {
            // The panel's Tag remembers the ray number shown last.
            flowLayoutPanel1.Tag = ray;
            Series s = chart_Oscill.Series[0];
            s.Points.Clear();
            double[,] osc = m_OscContainer != null ? m_OscContainer.F_Af_Ab : null;
            // Row 0 of the table holds X. Each ray then takes four rows: forward cascade 0 and 1,
            // then backward cascade 0 and 1. Example: ray 2 backward with cascade 1 gives
            // 4*1+1+2+1 = 8.
            int row = 4 * (ray - 1) + 1 + (radioButton_Fwd.Checked ? 0 : 2) + cascade;
            // A missing table, a ray below 1 or a row past the end leaves the chart cleared.
            if (osc == null || ray < 1 || row >= osc.GetLength(0))
                return;

            s.LegendText = String.Format("Луч {0} {1}, {2}", ray, radioButton_Fwd.Checked ? "по потоку" : "против потока", cascade == 0 ? "предварит." : "оконечный");
            for (int i = 0; i < osc.GetLength(1); i++)
                S_AddPoint(s, osc[0, i], osc[row, i]);
            // The X axis ends at the container's MaxX instead of being sized automatically.
            chart_Oscill.ChartAreas[0].AxisX.Maximum = m_OscContainer.MaxX;
        }

        static void S_AddPoint(Series s, double x, double y)
        {
            // NaN and infinite values are skipped, so the means in ShowResults count only real
            // points. A series becomes enabled on its first valid point.
            if (Double.IsNaN(y) || Double.IsInfinity(y))
                return;
            s.Enabled = true;
            s.Points.AddXY(x, y);
        }

        static double S_Mean(Series s)
        {
            double sum = 0;
            for (int i = 0; i < s.Points.Count; i++)
                sum += s.Points[i].YValues[0];
            // An empty series gives NaN, and S_GetState turns that into Undefined.
            return s.Points.Count == 0 ? Double.NaN : sum / s.Points.Count;
        }

        static double S_MeanAbs(Series s)
        {
            double sum = 0;
            for (int i = 0; i < s.Points.Count; i++)
                sum += Math.Abs(s.Points[i].YValues[0]);
            return s.Points.Count == 0 ? Double.NaN : sum / s.Points.Count;
        }

        /// <summary>
        /// Больше warning - предупреждение, больше alarm - тревога; NaN - не определено.
        /// </summary>
        static Forms.Devices.UFG.StateOfValueEnum S_GetState(double value, double warning, double alarm)
        {
            // The comparisons are strict: with warning 5, a value of exactly 5 is still OK. A NaN
            // value or limit gives Undefined.
            if (Double.IsNaN(value) || Double.IsNaN(warning) || Double.IsNaN(alarm))
                return Forms.Devices.UFG.StateOfValueEnum.Undefined;
            if (value > alarm)
                return Forms.Devices.UFG.StateOfValueEnum.Alarm;
            if (value > warning)
                return Forms.Devices.UFG.StateOfValueEnum.Warning;
            return Forms.Devices.UFG.StateOfValueEnum.OK;
        }

        static Color S_GetColor(Forms.Devices.UFG.StateOfValueEnum state)
        {
            switch (state)
            {
                case Forms.Devices.UFG.StateOfValueEnum.OK:
                    return UserControl_RenladexDevice_v2.S_Color_Normal;
                case Forms.Devices.UFG.StateOfValueEnum.Warning:
                    return UserControl_RenladexDevice_v2.S_Color_Warning;
                case Forms.Devices.UFG.StateOfValueEnum.Alarm:
                    return UserControl_RenladexDevice_v2.S_Color_Alarm;
            }
            // Undefined and any other state are shown in the dark control colour.
            return SystemColors.ControlDark;
        }

        static void S_ShowState(Label label, Forms.Devices.UFG.StateOfValueEnum state, string value)
        {
            string text = "-";
            if (state == Forms.Devices.UFG.StateOfValueEnum.OK)
                text = C_NORMAL_TEXT;
            else if (state == Forms.Devices.UFG.StateOfValueEnum.Warning)
                text = C_ATTENTION_TEXT;
            else if (state == Forms.Devices.UFG.StateOfValueEnum.Alarm)
                text = C_ALARM_TEXT;
            // With a value, the label reads "value word", for example "0.31% НОРМА". Without one
            // it shows the word alone, or "-" for Undefined.
            label.Text = value == null ? text : value + " " + text;
            label.BackColor = S_GetColor(state);
        }
        #endregion

        private void timer_StatusText_Tick(object sender, EventArgs e)
        {
            Timer t = (Timer)sender;

            // Once the expiry tick in the timer's Tag has passed, the text is cleared and the Tag
            // reset, so it is cleared only once.
            if (t.Tag is long && (long)t.Tag < m_MyTicker.ElapsedMilliseconds)
            {
                t.Tag = null;
                this.toolStripStatusLabel1.Text = String.Empty;
            }

            if (m_CurrentTask != null)
            {
                if (m_CurrentTask is HPTask_RenladexGetOscillogramms_SingleRay)
                {
                    HPTask_RenladexGetOscillogramms_SingleRay task = (HPTask_RenladexGetOscillogramms_SingleRay)m_CurrentTask;
                    this.UpdateToolStripStatusLabel("Чтение осциллограмм для луча " + task.RayNumber, 0, false);
                    this.toolStripProgressBar1.Value = task.Progress100;
                }
                if (this.toolStripProgressBar1.Visible)
                {
                    // The bar is hidden at 0 or 100 and shown only for values strictly in between.
                    if (this.toolStripProgressBar1.Value == 0 || (this.toolStripProgressBar1.Value == 100))
                        this.toolStripProgressBar1.Visible = false;
                }
                else if ((this.toolStripProgressBar1.Value > 0) && (this.toolStripProgressBar1.Value < 100))
                    this.toolStripProgressBar1.Visible = true;
            }

            if (m_SoundSpeedAnalyz_Enabled)
            {
                // && binds tighter than ||. The check aborts if no comparison point arrived within
                // 10 s, or if it ran 10 s past its analysis time. For example, with 1 minute it
                // aborts at 70 s.
                if (chart_SoundSpeeds.Series["Series_CheckSS"].Points.Count == 0 && m_MyTicker.ElapsedMilliseconds - m_SoundSpeedAnalyz_BeginTick >= 10000 ||
                       (m_MyTicker.ElapsedMilliseconds - m_SoundSpeedAnalyz_BeginTick >= 10000 + (long)numericUpDown_AnalyzTime.Value * 60000))
                {
                    m_SoundSpeedAnalyz_Enabled = false;
                    this.button_Cancel.Enabled = false;
                    this.UpdateToolStripStatusLabel("Ошибка при выполнении проверки значения скорости звука", 10000, true);
                    AllOperationsDone();
                }
            }
        }

        public void UpdateToolStripStatusLabel(string newText, int timeToShow_MS, bool needRepaint)
        {
            // The label's Tag holds the last message. A new, different message is shown below it,
            // so "A" then "B" displays "A" and "B" on two lines, and a following "C" displays "B"
            // and "C".
            string newToolTip = this.toolStripStatusLabel1.Tag as string;
            bool b = false;
            if (newToolTip == null)
                newToolTip = newText;
            else
            {
                // Repeating the last message changes no text but still resets the expiry time.
                b = newToolTip == newText;
                if (!b)
                    newToolTip += "\r\n" + newText;
            }
            if (!b)
            {
                this.toolStripStatusLabel1.Tag = newText;
                this.toolStripStatusLabel1.Text = newToolTip;

                if (needRepaint)
                {
                    // Invalidate followed by Update paints the label right away, even while the UI
                    // thread is busy.
                    toolStripStatusLabel1.Invalidate();
                    this.Update();
                }
            }

            // A time of 0 or less clears the Tag, so the text stays until it is replaced.
            if (timeToShow_MS > 0)
                this.timer_StatusText.Tag = m_MyTicker.ElapsedMilliseconds + timeToShow_MS;
            else
                this.timer_StatusText.Tag = null;
        }

        /// <summary>
        /// Текст в строке состояния на заданное время, без немедленной перерисовки.
        /// </summary>
        public void UpdateToolStripStatusLabel(string newText, int milliseconds)
        {
            UpdateToolStripStatusLabel(newText, milliseconds, false);
        }
    }
}
