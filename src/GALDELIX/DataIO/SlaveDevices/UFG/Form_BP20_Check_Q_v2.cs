/*
 * Runs a flow-rate check of a connected meter in a WinForms window. While accumulation is on, each
 * auto-update transaction from the device's packet scheduler adds one flow, temperature and
 * pressure sample to the current single measurement, and a timer ends the measurement once the
 * minimum sample count and duration are reached. After the operator enters the reference flow, the
 * measurement is appended to, or replaces one in, the selected check point. Each check-point row
 * keeps its check point object in the row Tag and its averaged Qizm and K as doubles in cell Tags.
 * The check points can be saved to and loaded from a serialized file, printed through
 * IPrintableForm, or written to the device by a chain of tasks driven from the transaction-done
 * callback. All device callbacks are marshalled onto the UI thread and ignored once mv_DoWork is
 * cleared on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDELIX;
using GALDELIX.CVT;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using GALDELIX.Dialogs;
using GALDELIX.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка по расходу 2019", "Поверка по раб. расходу 2019", null, true)]
    class Form_BP20_Check_Q_v2 : Form, IPrintableForm
    {
        /// <summary>
        /// Set in Load from the owning form; used only to keep the last printer name in its
        /// settings.
        /// </summary>
        IRootFormObject m_RootFormRef;
        /// <summary>
        /// Read by callbacks on scheduler threads, so it is volatile; FormClosing clears it so
        /// later callbacks return without touching the form.
        /// </summary>
        volatile bool mv_DoWork = true;

        /// <summary>
        /// Application mode given to the device-bound constructor; the parameterless constructor
        /// leaves it at Calibrate.
        /// </summary>
        SoftwareApplicationEnum m_swApplicable = SoftwareApplicationEnum.Calibrate;

        /// <summary>
        /// True from a Start click until either Stop or the auto-update handler finds enough
        /// samples; only while it is set are incoming samples appended to m_CurMeasuringData.
        /// </summary>
        volatile bool mv_InAccumulate; 

        /// <summary>
        /// The measurement being accumulated, or finished but not yet assigned to a check point. It
        /// is recreated on Start and on paste, and set to null once added, so the same data cannot
        /// be added twice.
        /// </summary>
        BP20CheckQ_V2_SingleMeasuring m_CurMeasuringData;
        /// <summary>
        /// Minimum accumulation time fixed at Start, never below 100 s.
        /// </summary>
        TimeSpan m_MinMeasuringTime;

        /// <summary>
        /// ссылка на устройство UFG
        /// </summary>
        GALDELIX.DataIO.SlaveDevices.UFG.Device_BP20_UFG_Ep m_slaveDeviceRef;
        
        //  ищем устройство уфг с настройками калибровки (но для этого надо знать его адрес)
        //  потом прописываем в настройках адрес подключенного уфг, читаем эти настройки калибровки и правит их.
        Device_UFG_Renladex_Hidden m_Device_UFG_RenladexSmall;

        /// <summary>
        /// Auto-update state of the device's header variables as found in Load, restored in
        /// FormClosing.
        /// </summary>
        bool m_Auto_HeaderVariables_PrevEnabled;
        int m_Auto_HeaderVariables_PrevUpdPeriod;

        /// <summary>
        /// Two delegates wrap the same handler. The first is subscribed to the scheduler event and
        /// must be the same instance for the unsubscribe on close. The second is passed to Invoke
        /// when marshalling to the UI thread.
        /// </summary>
        AutoupdateTransactionCompleted m_DlgOf_AutoupdateTransactionCompleted;
        AutoupdateTransactionCompleted m_DlgOf_AutoupdateTransactionCompleted_2;

        /// <summary>
        /// Shared by every task this form starts; the done callback tells the tasks apart by
        /// comparing args.TrObject with each task field.
        /// </summary>
        TransactionBeginEventDLG trBeginCallback;
        TransactionDoneEventDLG trDoneCallback;

        /// <summary>
        /// Device identity copied from the report task when it completes; the serial number is
        /// printed as the meter number in the protocol.
        /// </summary>
        string m_textBox_Device;
        string m_textBox_SerNum;
        string m_textBox_FWVersion;
        string m_textBox_Model;

        int LockFormCnt;
        /// <summary>
        /// Password from the last password dialog, given to both the enable and the disable
        /// transport writes.
        /// </summary>
        string m_LastPasswordStr;

        /// <summary>
        /// Device report task, started once from Load; its completion fills the identity strings
        /// above.
        /// </summary>
        HPTask_DeviceReport m_Task_ReportBP20; 
        
        /// <summary>
        /// Both writes target Var_EnableTransport: the enable task writes the second key of its
        /// ValuesMap and the disable task the first.
        /// </summary>
        HPTask_WriteSingleVariable m_Task_BP20_EnableTransport;
        HPTask_WriteSingleVariable m_Task_BP20_DisableTransport;
        
        /// <summary>
        /// Holds only the ISP address variable, if the device exposes one; the read of this list is
        /// the first step of writing calibration to the device.
        /// </summary>
        List<ASlaveVariable> m_VarsToRead_1;
        HPTask_ReadListOfVariables m_Task_BP20_ReadSettings;
        /// <summary>
        /// Once the read is done, its value becomes the address of the hidden device that receives
        /// the coefficient table.
        /// </summary>
        SlaveVar_Integer m_VarFor_IspAddr;

        /// <summary>
        /// Rebuilt for each write. It is null before a write and again after a successful one.
        /// </summary>
        HPTask_WriteVariablesList m_Task_WriteCalibrationToISP;
        
        List<HighPriorityTask> m_TasksForRead_Calibration;

        /// <summary>
        /// Scheduler timestamp of the first sample of the current measurement; TimeSpan.Zero means
        /// no sample yet, and sample times are offsets from it.
        /// </summary>
        TimeSpan m_StartTS;

        bool m_PrnNewDataAtNewPage;

        /// <summary>
        /// Page margins in millimetres, used to inset the printable area inside the page bounds.
        /// </summary>
        float PrnAreaLeft_mm = 20f;
        float PrnAreaRight_mm = 20f;
        float PrnAreaTop_mm = 20f;
        float PrnAreaBotton_mm = 20f;

        #region Constructors
        /// <summary>
        /// Parameterless constructor used by the designer; the device-bound constructor chains to
        /// it.
        /// </summary>
        public Form_BP20_Check_Q_v2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns true only when the grid has at least one row and every row holds a check point
        /// with at least numericUpDown_MeasPoints measurements and double Tags in both its Qizm and
        /// K cells. The first failing row ends the scan. For example, ten rows with a minimum of 3,
        /// where row 4 has only 2 measurements, gives false.
        /// </summary>
        bool CheckCalibrationData()
        {
            bool retVal = true;

            int myErrors = 0;
            // Despite its name this is the row count; with zero rows the result is false even
            // though no row failed.
            int colsCnt = dataGridView_CheckingPoints.RowCount;
            for (int cc = 0; cc < dataGridView_CheckingPoints.RowCount; ++cc)
            {
                BP20CheckQ_V2_CheckPoint curChkPoint = dataGridView_CheckingPoints.Rows[cc].Tag as BP20CheckQ_V2_CheckPoint;
                if (curChkPoint != null)
                {
                    if (curChkPoint.MeasuringCount >= numericUpDown_MeasPoints.Value)
                    {
                        // The Qizm and K cell Tags are set as doubles by _UpdateCheckpointInfo; a
                        // row that was never refreshed fails here.
                        if (!(dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, cc].Tag is double) ||
                            !(dataGridView_CheckingPoints[Column_PointsTable_K.Index, cc].Tag is double))
                        { ++myErrors; break; }
                    }
                    else
                    { ++myErrors; break; }
                }
                else
                { ++myErrors; break; }


            }

            // Passing needs both no failing row and a non-empty grid.
            retVal = (myErrors == 0) && (colsCnt > 0);

            return retVal;
        }

        /// <summary>
        /// Builds a sorted table of (flow, K) points from the check-point grid, adds fixed end
        /// points, and starts a write of the table and its point count to the hidden device. If the
        /// chosen variable group is missing, has fewer than 17 variables or lacks an integer first
        /// variable, no write is started and the field stays null.
        /// </summary>
        void MakeTask_WriteCalibrationData()
        {
            m_Task_WriteCalibrationToISP = null;

            GroupOfVariables curGrpOfVars = null;
            // The first item of the medium combo selects the first coefficient table of the hidden
            // device; any other selection uses the second table.
            if (comboBox1.SelectedIndex == 0)
            {
                curGrpOfVars = m_Device_UFG_RenladexSmall.m_TableOfKoeffFlowSubgrp;
            }
            else
            {
                curGrpOfVars = m_Device_UFG_RenladexSmall.m_TableOfKoeffFlowSubgrp2;
            }

            // Layout expected of the group: variable 0 holds the point count and the following
            // variables hold x,y pairs in order.
            if ((curGrpOfVars != null) && (curGrpOfVars.VariablesCount >= 17) && (curGrpOfVars.VariablesList[0] is SlaveVar_Integer))
            {
                List<KeyValuePair<ASlaveVariable, object>> varsToWrite = new List<KeyValuePair<ASlaveVariable, object>>();

                // Counts rows whose Qizm and K cells both carry double Tags; only these become
                // table points.
                int keyValuesCount = 0;
                for (int rc = 0; rc < dataGridView_CheckingPoints.RowCount; ++rc)
                {
                    if ((dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, rc].Tag is double) &&
                        (dataGridView_CheckingPoints[Column_PointsTable_K.Index, rc].Tag is double))
                    {
                        ++keyValuesCount;
                    }
                }

                // Two extra slots hold the end points, so three filled rows give arrays of length
                // 5.
                double[] arrOf_x = new double[keyValuesCount + 2];
                double[] arrOf_y = new double[keyValuesCount + 2];
                // Lower end point: flow 0 with factor 1.
                arrOf_x[0] = 0; arrOf_y[0] = 1;
                arrOf_x[0] = 0; arrOf_y[0] = 1;
                // Row rr is stored at slot rr + 1, after the lower end point at slot 0.
                for (int rr = 0; (rr < dataGridView_CheckingPoints.RowCount) && (rr < keyValuesCount); ++rr)
                {
                    if ((dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, rr].Tag is double) &&
                        (dataGridView_CheckingPoints[Column_PointsTable_K.Index, rr].Tag is double))
                    {
                        arrOf_x[rr + 1] = (double)dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, rr].Tag;
                        arrOf_y[rr + 1] = (double)dataGridView_CheckingPoints[Column_PointsTable_K.Index, rr].Tag;
                    }

                }
                // Upper end point: flow 1000000 with factor 1, placed in the last slot.
                arrOf_x[arrOf_x.Length - 1] = 1000000;
                arrOf_y[arrOf_x.Length - 1] = 1;
                // From here the count includes both end points, so it is the number of pairs
                // written.
                keyValuesCount = arrOf_x.Length;

                // Array.Sort with a second array sorts x ascending and moves each y with its x, so
                // the table ends up ordered by flow whatever the row order. Example: rows with
                // Qizm 50, 5 and 120 give x = 0, 5, 50, 120, 1000000.
                Array.Sort(arrOf_x, arrOf_y);

                // Pair pc goes to variables 2·pc+1 (flow) and 2·pc+2 (factor). The second
                // condition stops before an index past the group's last variable. With 5 points
                // and 17 variables, pairs 0..4 fill variables 1..10.
                for (int pc = 0; (pc < keyValuesCount) && (pc * 2 + 2) < curGrpOfVars.VariablesCount; ++pc)
                {
                    varsToWrite.Add(new KeyValuePair<ASlaveVariable, object>(curGrpOfVars.VariablesList[pc * 2 + 1], (float)arrOf_x[pc]));
                    varsToWrite.Add(new KeyValuePair<ASlaveVariable, object>(curGrpOfVars.VariablesList[pc * 2 + 2], (float)arrOf_y[pc]));
                }

                // The point count is added after all pairs, so it is the last value in the write
                // list.
                varsToWrite.Add(new KeyValuePair<ASlaveVariable, object>(curGrpOfVars.VariablesList[0], (ushort)keyValuesCount));

                // The write uses the shared callbacks, so its completion reaches
                // TransactionDoneEvent_AutoInvoke, which then starts the disable-transport step.
                m_Task_WriteCalibrationToISP = new HPTask_WriteVariablesList(
                    m_Device_UFG_RenladexSmall, varsToWrite,
                    trBeginCallback, trDoneCallback, null, null);
                m_Task_WriteCalibrationToISP.Start();

            }
        }

        /// <summary>
        /// Builds the print layout as a list of text and grid tasks. Each task after the first is
        /// placed with PrevObject_Far relative to the element before it, so the list order is the
        /// vertical order on the page. Fields left empty on the form are printed as underscore
        /// blanks to be filled by hand.
        /// </summary>
        IList<APrintableTask_R1> IPrintableForm.GetPrintingTasks_R1(RectangleF _pageBounds_mm, out RectangleF printableArea_mm)
        {
            //_pageBounds_mm - весь лист
            //printableArea_mm - обрамляющий прямоугольник

            string protocolNum = "_______________";
            string etalonName = "_____________________________________";
            string Qmin_str = "___________";
            string Qmax_str = "___________";
            string Qamb_T1 = "_____";
            string Qamb_T2 = "_____";
            string Qamb_P1 = "_____";
            string Qamb_P2 = "_____";
            string Qamb_H1 = "_____";
            string Qamb_H2 = "_____";

            // The serial number is present only after the device report task has completed; before
            // that the blank stays.
            if (!string.IsNullOrEmpty(m_textBox_SerNum))
            {
                protocolNum = m_textBox_SerNum;
            }
            if (textBox_EtalonName.Text.Length > 0)
            {
                etalonName = textBox_EtalonName.Text; 
            }
            if (textBox_Qmin.Text.Length > 0)
            {
                Qmin_str = textBox_Qmin.Text;
            }
            if (textBox_Qmax.Text.Length > 0)
            {
                Qmax_str = textBox_Qmax.Text;
            }
            if (textBox_Conditions_T1.Text.Length > 0)
            {
                Qamb_T1 = textBox_Conditions_T1.Text;
            }
            if (textBox_Conditions_T2.Text.Length > 0)
            {
                Qamb_T2 = textBox_Conditions_T2.Text;
            }
            if (textBox_Conditions_P1.Text.Length > 0)
            {
                Qamb_P1 = textBox_Conditions_P1.Text;
            }
            if (textBox_Conditions_P2.Text.Length > 0)
            {
                Qamb_P2 = textBox_Conditions_P2.Text;
            }
            if (textBox_Conditions_H1.Text.Length > 0)
            {
                Qamb_H1 = textBox_Conditions_H1.Text;
            }
            if (textBox_Conditions_H2.Text.Length > 0)
            {
                Qamb_H2 = textBox_Conditions_H2.Text;
            }

            string lineText1 = "Протокол поверки №_______";
            string lineText2 = "Расходомер-счётчик газа ультразвуковой Turbo Flow UFG зав.№ " + protocolNum;
            string lineText3 = string.Format("Диапазон расходов: от {0} до {1} м³/ч", Qmin_str, Qmax_str);
            string lineText4 = "Эталон: " + etalonName + ". δ ≤ " + string.Format("{0:N2}%", numericUpDown_EtalonR.Value);
            // Prints the medium caption from label25 followed by the selected medium.
            string lineText5 = label25.Text + ": "+ comboBox1.GetItemText(comboBox1.SelectedItem);
            string lineText6 = string.Format("Условия поверки (в начале): Т = {0} °C; P = {1} МПа; H = {2}%", Qamb_T1, Qamb_P1, Qamb_H1);
            string lineText7 = string.Format("Условия поверки (в  конце): Т = {0} °C; P = {1} МПа; H = {2}%", Qamb_T2, Qamb_P2, Qamb_H2);
            
            // If the font cannot be created, the form's own font family is used for all three
            // sizes.
            Font basefont = Font;
            try
            {
                basefont = new Font("Times New Roman", 10f);
            }
            catch
            {}

            Font titleTimesNewRoman18 = new Font(basefont.FontFamily, 18);//for title
            Font headerTimesNewRoman14 = new Font(basefont.FontFamily, 14);//for description text before grid
            Font gridItems = new Font(basefont.FontFamily, 12);//for grid item

            // Printable area is the page inset by the margins; for a 210 × 297 mm page with 20 mm
            // margins it is left 20, top 20, right 190, bottom 277.
            printableArea_mm = RectangleF.FromLTRB(PrnAreaLeft_mm, PrnAreaTop_mm, _pageBounds_mm.Width - PrnAreaRight_mm, _pageBounds_mm.Height - PrnAreaBotton_mm);

            List<APrintableTask_R1> myTasks = new List<APrintableTask_R1>();


            // prevElement is still null when the title is made, so the title is anchored to the
            // top of the printable area and every later element follows the one before it.
            APrintableTask_R1 prevElement = null;

            PrintableTask_TextLine_R1 txtLine = new PrintableTask_TextLine_R1(titleTimesNewRoman18,
                lineText1, 0, 0, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.CenterPrnArea;
            if (prevElement == null)
            {
                txtLine.OffsetMode_V = ObjectOffsetMode.BeginPrnArea;
            }
            else
            {
                txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            }
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14, 
                lineText2, 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14, 
                lineText3, 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14,
                lineText4, 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14,
                lineText5, 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14,
                lineText6, 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(headerTimesNewRoman14,
                lineText7, 0, 1, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            txtLine = new PrintableTask_TextLine_R1(gridItems,
               "Точки поверки", 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            PrintableTask_DataGridView_R1 dgvTask = new PrintableTask_DataGridView_R1(gridItems,
                "№", this.dataGridView_CheckingPoints, 0, 0, float.NaN, float.NaN, 0.2f,
                prevElement, false);
            dgvTask.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            dgvTask.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(dgvTask);
            prevElement = dgvTask;

            // The error summary is the largest absolute value in the δ column, which
            // _UpdateCheckpointInfo already stores in percent. Rows with no value or an unparsable
            // value are skipped. Rows of 0.8, -1.3 and blank give "1.30"; a grid with no values
            // gives "0.00".
            string maxErrorPercent = "_____";
            {
                double maxErrorR = 0;
                for (int rc = 0; rc < dataGridView_CheckingPoints.RowCount; ++rc)
                {
                    // Cell values are read back through ToString and parsed, because the column
                    // holds a number after a refresh and null when the error is NaN.
                    double? errR = NumbersWithFP.TryParseFromString(dataGridView_CheckingPoints[Column_PointsTable_RErrorP.Index, rc].Value?.ToString());
                    if (errR.HasValue && (maxErrorR < Math.Abs(errR.Value)))
                    {
                        maxErrorR = Math.Abs(errR.Value);
                    }
                }
                maxErrorPercent = maxErrorR.ToString("N2");
            }


            txtLine = new PrintableTask_TextLine_R1(titleTimesNewRoman18,
               "Относительная погрешность в рабочем диапазоне расходов не превышает " + maxErrorPercent + "%", 0, 2, float.NaN, float.NaN, prevElement, false);
            txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
            txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            myTasks.Add(txtLine);
            prevElement = txtLine;

            // Adds one legend line per column that has both header text and a tooltip. The first
            // legend line has a wider gap from the text above than the lines after it.
            int cnt_for = 0;
            for (int cc = 0; cc < dataGridView_CheckingPoints.ColumnCount; ++cc)
            {
                string colHeaderTxt = dataGridView_CheckingPoints.Columns[cc].HeaderText;
                string descrData = dataGridView_CheckingPoints.Columns[cc].ToolTipText;
                if (colHeaderTxt != null && descrData != null)
                {                    
                    txtLine = new PrintableTask_TextLine_R1(gridItems,
                        colHeaderTxt + " — " + descrData, 0, cnt_for == 0 ? 2 : 0.5f, float.NaN, float.NaN, prevElement, false);
                    txtLine.OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
                    txtLine.OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
                    myTasks.Add(txtLine);
                    prevElement = txtLine;
                    ++cnt_for;
                }
            }



            if (myTasks.Count > 0)
            {
                return myTasks;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Document name used for the print job.
        /// </summary>
        string IPrintableForm.PrintDocumentName
        {
            get { return "Протокол калибровки UFG"; }
        }

        /// <summary>
        /// Returns null when the root form has no settings; a value set in that case is not stored.
        /// </summary>
        string IPrintableForm.LastUsedPrinterName
        {
            get { return m_RootFormRef.MySettings != null ? m_RootFormRef.MySettings.LastPrinterName : null; }
            set { if (m_RootFormRef.MySettings != null) { m_RootFormRef.MySettings.LastPrinterName = value; } }
        }

        /// <summary>
        /// The print event hooks of the interface do no work in this form.
        /// </summary>
        void IPrintableForm.printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
        }

        void IPrintableForm.printDocument_EndPrint(object sender, PrintEventArgs e)
        {
        }

        void IPrintableForm.printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            
        }

        void IPrintableForm.printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
        }

        /// <summary>
        /// Appends one sample to the current-values grid with a 1-based row header and returns the
        /// new row index. The row Tag keeps the sample object so that copying to the clipboard can
        /// read exact values instead of formatted text.
        /// </summary>
        int AddRow_MeasuringPoint(CurValuesGrp cv)
        {
            int retVal = dataGridView_MeasuringPoints.Rows.Add();
            dataGridView_MeasuringPoints.Rows[retVal].HeaderCell.Value = (retVal + 1).ToString();
            dataGridView_MeasuringPoints.Rows[retVal].Tag = cv;
            // The time shown is the offset from the first sample, e.g. 100.5 s shows as
            // 00:01:40.5.
            dataGridView_MeasuringPoints[Column_TableMeasuring_DateTime.Index, retVal].Value = cv.ts.ToString("hh\\:mm\\:ss\\.f");
            dataGridView_MeasuringPoints[Column_TableMeasuring_Q.Index, retVal].Value = cv.Qw;
            dataGridView_MeasuringPoints[Column_TableMeasuring_Pm.Index, retVal].Value = cv.P;
            dataGridView_MeasuringPoints[Column_TableMeasuring_Tm.Index, retVal].Value = cv.T;
            return retVal;
        }

        /// <summary>
        /// Adds a finished measurement to the check point chosen in numericUpDown_CheckPointNum,
        /// creating the check point on first use, then refreshes that row. When replacing is on and
        /// measurement N exists, N is overwritten; otherwise the measurement is appended. Returns
        /// the row index.
        /// </summary>
        int _AddMeasuringDataToCheckPoint(BP20CheckQ_V2_SingleMeasuring _CurMeasuringData)
        {
            int retVal = -1;
            // The selector is 1-based with a minimum of 1, so the index is never negative.
            int chkPoint_Idx = ((int)numericUpDown_CheckPointNum.Value) - 1;
            // A selector beyond the grid grows it; point 12 on a 10-row grid sets RowCount to 12.
            if (chkPoint_Idx >= dataGridView_CheckingPoints.RowCount)
            {
                dataGridView_CheckingPoints.RowCount = chkPoint_Idx + 1;
                retVal = chkPoint_Idx;
            }
            else
            {
                retVal = chkPoint_Idx;
            }

            if (retVal >= 0)
            {
                BP20CheckQ_V2_CheckPoint curCheckPoint = dataGridView_CheckingPoints.Rows[retVal].Tag as BP20CheckQ_V2_CheckPoint;
                if (curCheckPoint == null)
                {
                    curCheckPoint = new BP20CheckQ_V2_CheckPoint();
                    dataGridView_CheckingPoints.Rows[retVal].Tag = curCheckPoint;
                }
                // Example: replace on, measurement number 2, but the point holds only one
                // measurement: index 1 is out of range, so the data is appended instead.
                if (checkBox_EnableMeasuringReplace.Checked)
                {
                    int myOldMeasIdx = ((int)numericUpDown_MeasuringNum.Value) - 1;
                    if (myOldMeasIdx >= 0 && myOldMeasIdx < curCheckPoint.SingleMeasuringList.Count)
                    {
                        curCheckPoint.SingleMeasuringList[myOldMeasIdx] = _CurMeasuringData;
                    }
                    else
                    {
                        curCheckPoint.SingleMeasuringList.Add(_CurMeasuringData);
                    }
                }
                else
                {
                    curCheckPoint.SingleMeasuringList.Add(_CurMeasuringData);
                }


                // Refreshes the averages only for this row.
                _UpdateCheckpointInfo(retVal);
            }

            return retVal;
        }

        /// <summary>
        /// Recomputes one check-point row from its measurements. Display strings go to the cell
        /// values. The raw averages of measured flow and K go to the Qizm and K cell Tags, which
        /// CheckCalibrationData and MakeTask_WriteCalibrationData read. Rows without a check point
        /// are left as they are.
        /// </summary>
        void _UpdateCheckpointInfo(int myRowIdx)
        {
            BP20CheckQ_V2_CheckPoint curCheckPoint = dataGridView_CheckingPoints.Rows[myRowIdx].Tag as BP20CheckQ_V2_CheckPoint;
            if (curCheckPoint != null)
            {
                double myAverageQ;
                double myAverageQizm;
                double myAverage_k;
                double myAverageErrP;

                // GetValues supplies the averages in one call; both reference-flow columns show
                // the same average, one rounded to N1 and one as G7.
                curCheckPoint.GetValues(out myAverageQ, out myAverageQizm, out myAverage_k, out myAverageErrP);

                dataGridView_CheckingPoints[Column_PointsTable_QetNom.Index, myRowIdx].Value = myAverageQ.ToString("N1");
                dataGridView_CheckingPoints[Column_PointsTable_Qet.Index, myRowIdx].Value = myAverageQ.ToString("G7");
                dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, myRowIdx].Value = myAverageQizm.ToString("G7");
                dataGridView_CheckingPoints[Column_PointsTable_K.Index, myRowIdx].Value = myAverage_k.ToString("G7");
                // The Tags hold unformatted doubles so that the calibration table does not have to
                // parse text.
                dataGridView_CheckingPoints[Column_PointsTable_Qizm.Index, myRowIdx].Tag = myAverageQizm;
                dataGridView_CheckingPoints[Column_PointsTable_K.Index, myRowIdx].Tag = myAverage_k;

                dataGridView_CheckingPoints[Column_PointsTable_Nizm.Index, myRowIdx].Value =
                    curCheckPoint.SingleMeasuringList.Count;

                // A NaN error leaves the cell empty, so the print summary skips the row.
                if (double.IsNaN(myAverageErrP))
                {
                    dataGridView_CheckingPoints[Column_PointsTable_RErrorP.Index, myRowIdx].Value = null;
                }
                else
                {
                    // Stored as a percent: a fraction of 0.0123 shows as 1.23.
                    dataGridView_CheckingPoints[Column_PointsTable_RErrorP.Index, myRowIdx].Value = myAverageErrP * 100;
                }
            }
        }

        #region Private Methods
        /// <summary>
        /// Ends an accumulation and validates it. Called from the Stop button, the completion
        /// timer, and after a clipboard paste. The Add button is enabled only if the measurement
        /// has enough samples and duration, the reference-flow dialog is confirmed, and the
        /// measured flow deviation is within S_MaxFlowDeviationR. Cancelling the dialog still
        /// leaves Add enabled; button_AddMeasPoint_Click then asks for the reference flow again.
        /// </summary>
        void _StopMeasuring(object sender)
        {
            m_StartTS = TimeSpan.Zero;
            button_StopMeasuring.Enabled = false;
            button_StartMeasuring.Enabled = true;
            numericUpDown_Time_MM.Enabled = true;
            numericUpDown_Time_SS.Enabled = true;
            numericUpDown_MinMeasPoints.Enabled = true;
            numericUpDown_UpdatePeriod.Enabled = true;
            // The check-point count stays locked after a measurement, so the grid is not resized
            // while data is being collected.
            numericUpDown_CheckPointsN.Enabled = false;

            // Starts false so a missing measurement counts as "not enough data".
            bool doNextMeasPoint = false;
            if (m_CurMeasuringData != null)
            {
                // With a minimum of 10 samples and 100 s, 12 samples over 95 s fail, as do 8
                // samples over 120 s.
                doNextMeasPoint = (m_CurMeasuringData.Measure_Values >= numericUpDown_MinMeasPoints.Value)
                    && (m_CurMeasuringData.MeasDuration >= m_MinMeasuringTime);
            }
            if (!doNextMeasPoint)
            {
                MessageBox.Show("Накоплено недостаточно данных");
            }

            // Setting the flag again here makes a cancelled dialog leave it true.
            if (doNextMeasPoint)
            {
                doNextMeasPoint = true;
                GALDELIX.Forms.Devices.UFG.Form_BP20_Check_Q_v2_Enter_Qet dlg1 = 
                    new GALDELIX.Forms.Devices.UFG.Form_BP20_Check_Q_v2_Enter_Qet(numericUpDown_EtalonR.Value);
                if (DialogResult.OK == dlg1.ShowDialog())
                {
                    if (m_CurMeasuringData != null)
                    {
                        m_CurMeasuringData.Set_Flowrate_Etalon_AndRecalc(dlg1._Qet, dlg1._RatioErrorP);
                        _ShowSummaryInfo_OfMeasPoint(m_CurMeasuringData);
                        // The deviation is a fraction; the message multiplies both it and the
                        // limit by 100 to show percent.
                        doNextMeasPoint = Math.Abs(m_CurMeasuringData.Flowrate_Measured_Deviation) <= BP20CheckQ_V2_SingleMeasuring.S_MaxFlowDeviationR;
                        if (doNextMeasPoint)
                        {
                            // Re-runs the point selector handler so the replace controls match the
                            // selected point.
                            numericUpDown_CheckPointNum_ValueChanged(numericUpDown_CheckPointNum, EventArgs.Empty);
                        }
                        else
                        {
                            MessageBox.Show(
                                string.Format("Максимальная девиация расхода ({0:N2}%) не должна превышать {1:N1}%",
                                    Math.Abs(m_CurMeasuringData.Flowrate_Measured_Deviation) * 100,
                                    BP20CheckQ_V2_SingleMeasuring.S_MaxFlowDeviationR * 100),
                                    "Нестабильный расход");
                        }
                    }
                }

            }

            // Add is enabled only on success, or when the reference dialog was cancelled.
            button_AddMeasPoint.Enabled = (doNextMeasPoint);

            // Forces an immediate repaint so the button states show before control returns.
            Invalidate();
            Update();
        }

        void _ShowSummaryInfo_OfMeasPoint(BP20CheckQ_V2_SingleMeasuring _CurMeasuringData)
        {
            label_MeasDuration.Text = _CurMeasuringData.MeasDuration.ToString("hh\\:mm\\:ss");
            label_Measure_Values.Text = _CurMeasuringData.Measure_Values.ToString();
            label_Flowrate_Etalon.Text = _CurMeasuringData.Flowrate_Etalon.ToString("G7");
            label_Flowrate_Measured.Text = _CurMeasuringData.Flowrate_Measured.ToString("G7");
            label_Flowrate_ErrorA.Text = _CurMeasuringData.Flowrate_ErrorA.ToString("G5");
            label_Flowrate_ErrorR.Text = (_CurMeasuringData.Flowrate_ErrorR * 100).ToString("N3");
        }
        /// <summary>
        /// Handles every auto-update completion of the device. On a worker thread it re-invokes
        /// itself on the UI thread. On the UI thread it shows the current flow, and while
        /// accumulating it appends a sample whenever the three fixed-address variables are all
        /// loaded. When both the sample minimum and the duration minimum are met, it clears
        /// mv_InAccumulate and starts timer1.
        /// </summary>
        private void _AutoupdateTransactionCompleted_Impl(object sender, AUTransactionCompletedEventArgs args)
        {
            if (mv_DoWork && !Disposing && !IsDisposed)
            {
                // The scheduler raises this event off the UI thread, so every control access goes
                // through Invoke.
                if (InvokeRequired)
                {
                    // mv_DoWork is checked again just before the blocking Invoke, narrowing the
                    // window in which a closing form would be invoked.
                    if (mv_DoWork)
                        Invoke(m_DlgOf_AutoupdateTransactionCompleted_2, sender, args);
                }
                else
                {
                    // The flow value is shown whether or not a measurement is running.
                    SlaveVar_Float var1 = args.Target.auto_HeaderVariables.GetVariableRefByAddress((uint)262146) as SlaveVar_Float;
                    if ((var1 != null) && var1.IsLoaded)
                    {
                        label_CurFlowrate.Text = var1.GetAsFloat32.ToString("G6");
                    }

                    // The other two fixed-address variables fill the sample's T and P, in that
                    // order.
                    if (mv_InAccumulate && (m_CurMeasuringData != null))
                    {
                        SlaveVar_Float var2_info = args.Target.auto_HeaderVariables.GetVariableRefByAddress((uint)262148) as SlaveVar_Float;
                        SlaveVar_Float var3_info = args.Target.auto_HeaderVariables.GetVariableRefByAddress((uint)262150) as SlaveVar_Float;

                        if ((var1 != null) && var1.IsLoaded &&
                            (var2_info != null) && var2_info.IsLoaded &&
                            (var3_info != null) && var3_info.IsLoaded
                            )
                        {
                            // Multiplying by 10000 reads DoneTrTick as milliseconds, since a
                            // TimeSpan tick is 100 ns; a tick of 5000 becomes 5 s.
                            TimeSpan loadTS = new TimeSpan(args.DoneTrTick * 10000);
                            // The first sample fixes the origin, so its ts is zero and later
                            // samples hold elapsed time.
                            if (m_StartTS == TimeSpan.Zero)
                            {
                                m_StartTS = loadTS;
                            }

                            CurValuesGrp cv = new CurValuesGrp();
                            // Example: origin 5 s, current 7.5 s gives a sample at 00:00:02.5.
                            cv.ts = loadTS - m_StartTS;
                            cv.Qw = var1.GetAsFloat32;
                            cv.T = var2_info.GetAsFloat32;
                            cv.P = var3_info.GetAsFloat32;
                            m_CurMeasuringData.CurValueList.Add(cv);

                            int newMeasIdx = AddRow_MeasuringPoint(cv);
                            dataGridView_MeasuringPoints.FirstDisplayedScrollingRowIndex = newMeasIdx;

                            bool haveAllMeasuring = false;
                            // Completion is tested only from the second sample on.
                            if (m_CurMeasuringData.Measure_Values >= 2)
                            {
                                haveAllMeasuring = (m_CurMeasuringData.Measure_Values >= numericUpDown_MinMeasPoints.Value)
                                && (m_CurMeasuringData.MeasDuration >= m_MinMeasuringTime);
                            }

                            // The flag is cleared first so no further samples are added. Stopping
                            // is handed to timer1 (250 ms, one shot) so that the modal dialogs in
                            // _StopMeasuring open from a timer tick rather than inside this
                            // handler.
                            if (haveAllMeasuring)
                            {
                                mv_InAccumulate = false;
                                timer1.Start();
                            }

                        }
                    }

                }
            }
        }


        /// <summary>
        /// Shows a status line only when the device report task begins; other tasks' begin events
        /// change nothing.
        /// </summary>
        private void TransactionBeginEvent_AutoInvoke(object sender, TransactionBeginEventArgs args)
        {
            if (Disposing || IsDisposed || !mv_DoWork)
                return;
            else if (InvokeRequired)
            {
                if (mv_DoWork)
                    Invoke(new TransactionBeginEventDLG(TransactionBeginEvent_AutoInvoke), sender, args);
            }
            else
            {
                if (args.TrObject == m_Task_ReportBP20)
                {
                    label26.Text = "Запрос сведений об устройстве...";
                }
            }
        }

        /// <summary>
        /// Drives the calibration write sequence: read the ISP address, create and register the
        /// hidden device, enable transport, write the coefficient table, disable transport, then
        /// unregister the hidden device. Each step starts the next from here, matched by
        /// args.TrObject. Failures and the final success are shown in one message box at the end,
        /// and any exception in this handler is caught and dropped.
        /// </summary>
        private void TransactionDoneEvent_AutoInvoke(object sender, TransactionCompletedEventArgs args)
        {
            try
            {
                if (Disposing || IsDisposed || !mv_DoWork)
                    return;
                if (InvokeRequired)
                {
                    if (mv_DoWork)
                        Invoke(new TransactionDoneEventDLG(TransactionDoneEvent_AutoInvoke), sender, args);
                    // Returns after marshalling, so the body below runs only on the UI thread.
                    return;
                }

                // Stores the device identity; only the serial number is used later, in printing.
                if (m_Task_ReportBP20 == args.TrObject)
                {
                    label26.Text = "Cведения об устройстве получены";

                    m_textBox_Device = m_Task_ReportBP20.DeviceName;
                    m_textBox_SerNum = m_Task_ReportBP20.DeviceSerialNum;
                    m_textBox_FWVersion = m_Task_ReportBP20.DeviceMtrFWVer;
                    m_textBox_Model = m_Task_ReportBP20.DeviceNonMtrFWVer;


                    Cursor = Cursors.Default;
                }

                string errorStr = null;

                #region Коэффициенты
                // Step 1 done: the ISP address is known.
                if (args.TrObject == m_Task_BP20_ReadSettings)
                {
                    if (args.TrResult == TransactionResult.Done)
                    {
                        // If the address did not load, no hidden device is created and no
                        // transport write is started.
                        if (m_VarFor_IspAddr.IsLoaded)
                        {
                            int Value_ISPaddress = m_VarFor_IspAddr.GetAsInt32;

                            // A new hidden device object is made for each write, addressed by the
                            // value read and sending through the main device with the main
                            // device's protocol.
                            m_Device_UFG_RenladexSmall = new Device_UFG_Renladex_Hidden();
                            m_Device_UFG_RenladexSmall.Address = (ushort)Value_ISPaddress;
                            m_Device_UFG_RenladexSmall.TranslatorDevice = m_slaveDeviceRef;
                            m_Device_UFG_RenladexSmall.ModbusProtocol = m_slaveDeviceRef.ModbusProtocol;

                            string paramMapVer1 = "2.50";
                            // The parameter map version is fixed here, so the hidden device uses
                            // that map's coefficient groups.
                            m_Device_UFG_RenladexSmall.SetMapOfParamsVersionToUse(paramMapVer1, m_slaveDeviceRef.Applicable);

                            // Registers the hidden device with the main device's scheduler so that
                            // tasks addressed to it are sent.
                            m_slaveDeviceRef.PacketShedulerRef.AddSlaveDevice_Begin(m_Device_UFG_RenladexSmall, null);
                            // Blocks the UI thread for one second between registering the device
                            // and starting the first write.
                            System.Threading.Thread.Sleep(1000);

                            // The password is assigned just before each start because it can
                            // change between writes.
                            m_Task_BP20_EnableTransport.PasswordStr = m_LastPasswordStr;
                            m_Task_BP20_EnableTransport.Start();
                        }
                        label26.Text = "Открытие доступа к калибровке";
                    }
                    else
                    {
                        errorStr = "СБОЙ при чтении настроек доступа к калибровке: " + args.TrResult;
                    }


                }

                // Step 2 done: on success the coefficient table is built and written to the hidden
                // device.
                if (args.TrObject == m_Task_BP20_EnableTransport)
                {
                    if (args.TrResult == TransactionResult.Done)
                    {
                        label26.Text = "Обновление калибровки по расходу";

                        // If the coefficient group does not meet the required layout, no write
                        // task starts and the chain does not continue past this point.
                        MakeTask_WriteCalibrationData();
                    }
                    else
                    {
                        errorStr = "СБОЙ при открытии доступа к калибровке: " + args.TrResult;
                    }
                }
                // Step 3 done: the write result is reported either way.
                if (args.TrObject == m_Task_WriteCalibrationToISP)
                {
                    if (args.TrResult == TransactionResult.Done)
                    {
                        label26.Text = "Калибровка по расходу обновлена";
                        // The success text goes through errorStr so it also appears in the final
                        // message box.
                        errorStr = label26.Text;
                        m_Task_WriteCalibrationToISP = null;
                    }
                    else
                    {
                        errorStr = "СБОЙ при обновлении коэффициентов калибровки по расходу: " + args.TrResult;
                    }

                    // Transport is disabled whether the write succeeded or failed.
                    m_Task_BP20_DisableTransport.PasswordStr = m_LastPasswordStr;
                    m_Task_BP20_DisableTransport.Start();
                }
                // Step 4 done: the wait cursor and status are cleared, and the hidden device is
                // removed from the scheduler, again followed by a one-second blocking pause.
                if (args.TrObject == m_Task_BP20_DisableTransport)
                {
                    Cursor = Cursors.Default;
                    label26.Text = string.Empty;
                    m_slaveDeviceRef.PacketShedulerRef.RemoveSlaveDevice_Begin(m_Device_UFG_RenladexSmall);
                    System.Threading.Thread.Sleep(1000);
                }
                #endregion

                // One message box per callback covers both failures and the write success.
                if (!string.IsNullOrEmpty(errorStr))
                {
                    Cursor = Cursors.Default;
                    MessageBox.Show(errorStr);
                }
            }
            catch (Exception)
            {
            }
        }





        #endregion
        #endregion

        #region Control events handlers
        /// <summary>
        /// Binds the form to a device. If the device is not a Device_BP20_UFG_Ep, the reference
        /// stays null and Load skips all device setup.
        /// </summary>
        public Form_BP20_Check_Q_v2(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef) :
            this()
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef as GALDELIX.DataIO.SlaveDevices.UFG.Device_BP20_UFG_Ep;
        }
        /// <summary>
        /// Sets default durations and saves the device's auto-update settings. It then subscribes
        /// to auto-updates, polls every 2.5 s, builds every task with the shared callbacks, starts
        /// the device report, and sizes the check-point grid. Tasks are created here, not in the
        /// constructor, because they need the callbacks and device variables.
        /// </summary>
        private void Form_BP20_Check_Q_v2_Load(object sender, EventArgs e)
        {
            // In the designer no device setup is done.
            if (DesignMode)
                return;

            LockFormCnt = 0;

            comboBox1.SelectedIndex = 0;

            m_RootFormRef = Owner as IRootFormObject;
            numericUpDown_Time_MM.Value = 1.0M;
            numericUpDown_Time_SS.Value = 40.0M;

            if (m_slaveDeviceRef != null)
            {
                // Saved before anything is changed, so FormClosing can put them back.
                m_Auto_HeaderVariables_PrevEnabled = m_slaveDeviceRef.auto_HeaderVariables.UpdateEnabled;
                m_Auto_HeaderVariables_PrevUpdPeriod = m_slaveDeviceRef.auto_HeaderVariables.UpdatePeriod_MS;


                // Both delegate instances must exist before the subscription, because the handler
                // may Invoke the second one straight away.
                m_DlgOf_AutoupdateTransactionCompleted = new AutoupdateTransactionCompleted(_AutoupdateTransactionCompleted_Impl);
                m_DlgOf_AutoupdateTransactionCompleted_2 = new AutoupdateTransactionCompleted(_AutoupdateTransactionCompleted_Impl);

                // Subscribes the first instance; FormClosing unsubscribes that same instance.
                m_slaveDeviceRef.PacketShedulerRef.AutoupdateTransactionCompleted +=
                    m_DlgOf_AutoupdateTransactionCompleted;

                // The period is set before auto-update is enabled, so polling starts at 2.5 s.
                m_slaveDeviceRef.auto_HeaderVariables.UpdatePeriod_MS = 2500;
                m_slaveDeviceRef.auto_HeaderVariables.UpdateEnabled = true;
                // Setting the numeric control raises its ValueChanged handler, which writes the
                // same 2500 ms back to the device.
                numericUpDown_UpdatePeriod.Value = (decimal)m_slaveDeviceRef.auto_HeaderVariables.UpdatePeriod_MS * 0.001M;
                numericUpDown_UpdatePeriod.Enabled = true;

                trBeginCallback = new TransactionBeginEventDLG(TransactionBeginEvent_AutoInvoke);
                trDoneCallback = new TransactionDoneEventDLG(TransactionDoneEvent_AutoInvoke);
                
                // The report task uses the same callbacks, so the begin and done handlers update
                // the status for it.
                m_Task_ReportBP20 =
                    m_slaveDeviceRef.GetDeviceReportTask(
                    (trBeginCallback), 
                    (trDoneCallback),
                    null);

#region Коэффициенты и диапазоны расходов 


                // Requires ValuesMap to have at least two keys; the key at index 1 is written to
                // enable transport.
                m_Task_BP20_EnableTransport = new HPTask_WriteSingleVariable(
                    m_slaveDeviceRef, 
                    m_slaveDeviceRef.Var_EnableTransport, 
                    m_slaveDeviceRef.Var_EnableTransport.ValuesMap.Keys[1],
                    null,
                    trBeginCallback, trDoneCallback, null);

                // Same variable, with the key at index 0, to disable transport after the
                // coefficient write.
                m_Task_BP20_DisableTransport = new HPTask_WriteSingleVariable(
                      m_slaveDeviceRef, 
                      m_slaveDeviceRef.Var_EnableTransport, 
                      m_slaveDeviceRef.Var_EnableTransport.ValuesMap.Keys[0],
                      null,
                      trBeginCallback, trDoneCallback, null);

                m_VarsToRead_1 = new List<ASlaveVariable>();

                // Without an ISP address variable, the read list is empty and m_VarFor_IspAddr
                // stays null.
                if (m_slaveDeviceRef.Var_IspAddress != null)
                {
                    m_VarFor_IspAddr =
                        m_slaveDeviceRef.Var_IspAddress.GetVariableCopy() as SlaveVar_Integer;
                    m_VarsToRead_1.Add(m_VarFor_IspAddr);
                }
                m_Task_BP20_ReadSettings = new HPTask_ReadListOfVariables
                    (m_slaveDeviceRef,
                    m_VarsToRead_1, (trBeginCallback), (trDoneCallback), null);

#endregion


                // Started only after every task exists, because its callbacks compare against
                // those task fields.
                m_Task_ReportBP20.Start();

                mv_DoWork = true;
            }

            // Creates and numbers the check-point rows for the default count before any
            // measurement.
            numericUpDown_CheckPointsN_ValueChanged(numericUpDown_CheckPointsN, EventArgs.Empty);
        }

        /// <summary>
        /// Asks for confirmation on a user close while accumulating or while the grid has rows.
        /// Once closing is confirmed, it stops callbacks, unsubscribes, and restores the device's
        /// auto-update settings. Declining cancels the close and changes nothing.
        /// </summary>
        private void Form_BP20_Check_Q_v2_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool doFormClose = true;

            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Closes by code, e.g. at application shutdown, skip the question.
                if (mv_InAccumulate || (dataGridView_CheckingPoints.Rows.Count > 0))
                {
                    doFormClose = MessageBox.Show(
                        "Выполняется поверка. Если закрыть окно, данные о поверке будут утеряны. Закрыть окно?",
                        "Требуется подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                }
            }
            if (doFormClose)
            {
                // Cleared first so callbacks already in flight return before touching the form.
                mv_DoWork = false;
                m_slaveDeviceRef.auto_HeaderVariables.UpdateEnabled = false;
                // Uses the same delegate instance that Load subscribed; a new delegate would not
                // remove it.
                m_slaveDeviceRef.PacketShedulerRef.AutoupdateTransactionCompleted -= m_DlgOf_AutoupdateTransactionCompleted;
                // Short pause so a callback already running can finish before the settings are
                // restored.
                System.Threading.Thread.Sleep(250);
                m_slaveDeviceRef.auto_HeaderVariables.UpdatePeriod_MS = m_Auto_HeaderVariables_PrevUpdPeriod;
                m_slaveDeviceRef.auto_HeaderVariables.UpdateEnabled = m_Auto_HeaderVariables_PrevEnabled;
            }
            else
            {
                e.Cancel = true;
            }


        }

        void ClearMeasuringTotalInfo()
        {
            label_MeasDuration.ResetText();
            label_Measure_Values.ResetText();
            label_Flowrate_Etalon.ResetText();
            label_Flowrate_Measured.ResetText();
            label_Flowrate_ErrorA.ResetText();
            label_Flowrate_ErrorR.ResetText();
        }

        /// <summary>
        /// Starts an accumulation. It fixes the minimum duration, clears the current-values grid,
        /// creates an empty measurement, and locks settings that must not change mid-measurement.
        /// mv_InAccumulate is set last, so the auto-update handler sees a fresh measurement and a
        /// zero origin.
        /// </summary>
        private void button_StartMeasuring_Click(object sender, EventArgs e)
        {
            long minMeasSec = ((long)numericUpDown_Time_MM.Value * 60) +
                            (long)numericUpDown_Time_SS.Value;
            // Anything under 100 s resets the controls to 1:40; e.g. 0:45 gives 45 s, which is
            // raised to 100 s.
            if (minMeasSec < 100)
            {
                numericUpDown_Time_MM.Value = 1;
                numericUpDown_Time_SS.Value = 40;
                minMeasSec = 100;
            }
            // Converts whole seconds to 100 ns ticks.
            m_MinMeasuringTime = new TimeSpan(minMeasSec * TimeSpan.TicksPerSecond);

            // Rows from an earlier measurement are dropped even if they were never assigned to a
            // check point.
            dataGridView_MeasuringPoints.Rows.Clear();
            m_CurMeasuringData = new BP20CheckQ_V2_SingleMeasuring();
            m_StartTS = TimeSpan.Zero;
            button_StopMeasuring.Enabled = true;
            button_StartMeasuring.Enabled = false;
            numericUpDown_Time_MM.Enabled = false;
            numericUpDown_Time_SS.Enabled = false;
            numericUpDown_UpdatePeriod.Enabled = false;
            numericUpDown_MinMeasPoints.Enabled = false;
            button_AddMeasPoint.Enabled = false;
            numericUpDown_CheckPointsN.Enabled = false;
            ClearMeasuringTotalInfo();
            Invalidate();
            Update();
            // Set only after the UI is ready, so the first sample arrives after the grid is
            // cleared.
            mv_InAccumulate = true;
        }

        /// <summary>
        /// Manual stop. It runs _StopMeasuring only if accumulation is still on. If the auto-update
        /// handler has already ended it, the pending timer tick does the stop, so _StopMeasuring
        /// does not run twice.
        /// </summary>
        private void button_StopMeasuring_Click(object sender, EventArgs e)
        {
            button_StopMeasuring.Enabled = false;
            Invalidate();
            Update();
            if (mv_InAccumulate)
            {
                mv_InAccumulate = false;
                _StopMeasuring(sender);
            }
        }

        /// <summary>
        /// One-shot timer started when enough samples are collected; it stops itself before
        /// stopping the measurement.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            (sender as Timer).Stop();
            _StopMeasuring(sender);
        }

        /// <summary>
        /// Sends the polling period to the device only while the control is enabled, that is, not
        /// during accumulation; 1.5 s becomes 1500 ms.
        /// </summary>
        private void numericUpDown_UpdatePeriod_ValueChanged(object sender, EventArgs e)
        {
            if ((m_slaveDeviceRef != null) && numericUpDown_UpdatePeriod.Enabled)
            {
                m_slaveDeviceRef.auto_HeaderVariables.UpdatePeriod_MS = 
                    (int)(numericUpDown_UpdatePeriod.Value * 1000M);
            }
        }

        /// <summary>
        /// Resizes the check-point grid to the chosen count, selects point 1 and caps the point
        /// selector at the count. Lowering the count drops the rows past the new end together with
        /// their check points.
        /// </summary>
        private void numericUpDown_CheckPointsN_ValueChanged(object sender, EventArgs e)
        {
            if (numericUpDown_CheckPointNum.Enabled)
            {
                numericUpDown_CheckPointNum.Value = 1;
                numericUpDown_CheckPointNum.Maximum = numericUpDown_CheckPointsN.Value;
                int totalPoints = (int)numericUpDown_CheckPointsN.Value;
                // Rows added this way have no Tag until a measurement is assigned.
                dataGridView_CheckingPoints.RowCount = totalPoints;
                for (int rc = 0; rc < totalPoints; ++rc)
                {
                    dataGridView_CheckingPoints.Rows[rc].HeaderCell.Value = (rc + 1).ToString();
                }
            }

        }

        /// <summary>
        /// Assigns the finished measurement to the selected check point. If the reference flow is
        /// still NaN (the dialog was cancelled in _StopMeasuring), it is asked for here and the
        /// deviation limit is checked before adding.
        /// </summary>
        private void button_AddMeasPoint_Click(object sender, EventArgs e)
        {
            if (m_CurMeasuringData != null)
            {
                bool doNextMeasPoint = true;
                // Unlike _StopMeasuring, failure or cancel here leaves the Add button as it is.
                if (double.IsNaN(m_CurMeasuringData.Flowrate_Etalon))
                {
                    doNextMeasPoint = false;
                    GALDELIX.Forms.Devices.UFG.Form_BP20_Check_Q_v2_Enter_Qet dlg1 =
                        new GALDELIX.Forms.Devices.UFG.Form_BP20_Check_Q_v2_Enter_Qet(numericUpDown_EtalonR.Value);
                    if (DialogResult.OK == dlg1.ShowDialog())
                    {
                        if (m_CurMeasuringData != null)
                        {
                            m_CurMeasuringData.Set_Flowrate_Etalon_AndRecalc(dlg1._Qet, dlg1._RatioErrorP);
                            _ShowSummaryInfo_OfMeasPoint(m_CurMeasuringData);
                            if (Math.Abs(m_CurMeasuringData.Flowrate_Measured_Deviation) <= BP20CheckQ_V2_SingleMeasuring.S_MaxFlowDeviationR)
                            {
                                doNextMeasPoint = true;
                            }
                            else
                            {
                                MessageBox.Show(
                                    string.Format("Максимальная девиация расхода ({0:N2}%) не должна превышать {1:N1}%",
                                        Math.Abs(m_CurMeasuringData.Flowrate_Measured_Deviation) * 100,
                                        BP20CheckQ_V2_SingleMeasuring.S_MaxFlowDeviationR * 100),
                                        "Нестабильный расход");
                            }
                        }
                    }
                }
                // Adding clears m_CurMeasuringData and disables Add, so one measurement goes into
                // one point only.
                if (doNextMeasPoint)
                { 
                    _AddMeasuringDataToCheckPoint(m_CurMeasuringData);
                    m_CurMeasuringData = null;
                    button_AddMeasPoint.Enabled = false;
                    // Refreshes the replace controls, whose upper limit depends on the point's new
                    // measurement count.
                    numericUpDown_CheckPointNum_ValueChanged(numericUpDown_CheckPointNum, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Switches the Add button between append and replace modes. It does nothing while the
        /// checkbox is disabled, so unchecking it by code while disabled leaves the button as it
        /// is.
        /// </summary>
        private void checkBox_EnableMeasuringReplace_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            if (chk.Enabled)
            {
                numericUpDown_MeasuringNum.Enabled = chk.Checked;
                if (chk.Checked)
                {
                    button_AddMeasPoint.Text = "Заменить";
                    button_AddMeasPoint.Image = GALDELIX.Forms.Properties.Resources.Update;
                }
                else
                {
                    button_AddMeasPoint.Text = "Добавить";
                    button_AddMeasPoint.Image = GALDELIX.Forms.Properties.Resources.add_icon;
                }
            }
        }

        /// <summary>
        /// Syncs the replace controls with the selected check point: disabled for an empty point,
        /// otherwise enabled with the measurement number limited to the point's count and reset to
        /// 1. The button always returns to Add mode.
        /// </summary>
        private void numericUpDown_CheckPointNum_ValueChanged(object sender, EventArgs e)
        {
            int myPointNum = ((int)((NumericUpDown)sender).Value) - 1;
            if ((myPointNum >= 0) && (myPointNum < dataGridView_CheckingPoints.Rows.Count))
            {
                BP20CheckQ_V2_CheckPoint curCheckPoint = dataGridView_CheckingPoints.Rows[myPointNum].Tag as BP20CheckQ_V2_CheckPoint;

                button_AddMeasPoint.Text = "Добавить";
                button_AddMeasPoint.Image = GALDELIX.Forms.Properties.Resources.add_icon;

                // Disabled before unchecking, so the CheckedChanged handler ignores the change.
                if (curCheckPoint == null)
                {
                    checkBox_EnableMeasuringReplace.Enabled = false;
                    checkBox_EnableMeasuringReplace.Checked = false;
                    numericUpDown_MeasuringNum.Enabled = false;
                    numericUpDown_MeasuringNum.Maximum = 1;
                }
                else
                {
                    // Limits replacement to existing measurements; a point with 3 measurements
                    // allows numbers 1 to 3.
                    numericUpDown_MeasuringNum.Maximum = curCheckPoint.MeasuringCount;
                    numericUpDown_MeasuringNum.Value = 1;
                    numericUpDown_MeasuringNum.Enabled = false;
                    // Unchecked before enabling, so the CheckedChanged handler ignores the change
                    // and Add mode stays.
                    checkBox_EnableMeasuringReplace.Checked = false;
                    checkBox_EnableMeasuringReplace.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows a stored measurement in the current-values grid and summary. Unassigned data (Add
        /// enabled) is discarded only after confirmation, and confirming also disables Add.
        /// m_CurMeasuringData is not changed here.
        /// </summary>
        void ViewSingleMeasuring(BP20CheckQ_V2_SingleMeasuring singleMeas)
        {
            bool needClearViewData = true;
            if (dataGridView_MeasuringPoints.RowCount > 0)
            {
                // With Add disabled the grid holds nothing pending, so it is replaced without
                // asking.
                if (button_AddMeasPoint.Enabled)
                {
                    if (System.Windows.Forms.MessageBox.Show("Таблица значений содержит неназначенные данные и будет очищена. Продолжить?",
                            "Требуется подтверждение", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        button_AddMeasPoint.Enabled = false;
                        needClearViewData = true;
                    }
                    else
                    {
                        needClearViewData = false;
                    }
                }                
            }

            // Declining leaves both the grid and the summary as they were.
            if (needClearViewData)
            {
                dataGridView_MeasuringPoints.Rows.Clear();
                for (int cc = 0; cc < singleMeas.CurValueList.Count; ++cc)
                {
                    AddRow_MeasuringPoint(singleMeas.CurValueList[cc]);
                }
                _ShowSummaryInfo_OfMeasPoint(singleMeas);
            }
        }

        /// <summary>
        /// Enables menu items from the clicked row and the whole grid. For a point with two or more
        /// measurements it rebuilds the per-measurement View and Delete submenus; the click
        /// handlers find the measurement by the clicked item's position in these lists. Write and
        /// Print are enabled only when every row has enough measurements.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            DataGridView targetDGV = ((ContextMenuStrip)sender).SourceControl as DataGridView;
            if (targetDGV != null)
            {
                bool enableView = false;
                bool enableDelete = false;
                bool enableClearDataOfPoint = false;
                bool enableClearCheckPoints = false;
                bool enableSaveToFile = false;

                bool enableWriteToDevice = false;


                DataGridViewSelectedCellCollection mySelCells = targetDGV.SelectedCells;
                if (mySelCells.Count > 0)
                {
                    DataGridViewRow myRow = mySelCells[0].RowIndex >= 0 ? targetDGV.Rows[mySelCells[0].RowIndex] : null;
                    if (myRow != null)
                    {
                        BP20CheckQ_V2_CheckPoint curCheckPoint = myRow.Tag as BP20CheckQ_V2_CheckPoint;
                        if (curCheckPoint != null)
                        {
                            enableClearDataOfPoint = true;

                            enableView = true;
                            enableDelete = true;

                            tsmi_DeleteMeasure.DropDownItems.Clear();
                            tsmi_ViewMeasure.DropDownItems.Clear();
                            // With one measurement no submenus are built; clicking View itself
                            // then shows measurement 1.
                            if (curCheckPoint.MeasuringCount > 1)
                            {
                                for (int cm = 0; cm < curCheckPoint.MeasuringCount; ++cm)
                                {
                                    // Item order equals measurement order, which is what the click
                                    // handlers rely on.
                                    ToolStripMenuItem newDeleteItem = new ToolStripMenuItem("Удалить изм. №" + (cm + 1),
                                        null, tsmi_DeleteMeasure_Click, "DeleteMeasure_" + cm);

                                    tsmi_DeleteMeasure.DropDownItems.Add(newDeleteItem);

                                    ToolStripMenuItem newViewItem = new ToolStripMenuItem("Просмотр изм. №" + (cm + 1),
                                        null, tsmi_ViewMeasure_Click, "ViewMeasure_" + cm);

                                    tsmi_ViewMeasure.DropDownItems.Add(newViewItem);
                                }
                            }

                            // Delete needs at least two measurements, so a point's last
                            // measurement is removed with "clear point" instead.
                            enableDelete = tsmi_DeleteMeasure.DropDownItems.Count > 1;
                        }
                    }


                }

                // Counts rows that have a check point and rows that have the required number of
                // measurements.
                int haveCheckpointsCount = 0;
                int havePointsFilled = 0;
                for (int cc = 0; cc < targetDGV.RowCount; ++cc)
                {
                    BP20CheckQ_V2_CheckPoint curCheckPoint = dataGridView_CheckingPoints.Rows[cc].Tag as BP20CheckQ_V2_CheckPoint;
                    if (curCheckPoint != null)
                    {
                        haveCheckpointsCount++;
                        if (curCheckPoint.MeasuringCount >= numericUpDown_MeasPoints.Value)
                        {
                            havePointsFilled++;
                        }
                    }
                }
                enableClearCheckPoints = haveCheckpointsCount > 0;
                enableSaveToFile = enableClearCheckPoints;
                // Every row must be filled; with 10 rows and 9 filled, Write and Print stay
                // disabled.
                enableWriteToDevice = havePointsFilled == targetDGV.RowCount;


                // Removes submenus left from an earlier opening when the current row does not
                // allow them.
                if (tsmi_DeleteMeasure.HasDropDownItems)
                {
                    if (!enableDelete)
                    {
                        tsmi_DeleteMeasure.DropDownItems.Clear();
                    }
                }
                if (tsmi_ViewMeasure.HasDropDownItems)
                {
                    if (!enableView)
                    {
                        tsmi_ViewMeasure.DropDownItems.Clear();
                    }
                }

                tsmi_DeleteMeasure.Enabled = enableDelete;
                tsmi_ViewMeasure.Enabled = enableView;
                tsmi_ClearDataOfPoint.Enabled = enableClearDataOfPoint;

                tsmi_ClearCheckPoints.Enabled = enableClearCheckPoints;
                tsmi_SaveToFile.Enabled = enableSaveToFile;
                // Loading is always offered.
                tsmi_LoadFromFile.Enabled = true;

                tsmi_WriteToDevice.Enabled = enableWriteToDevice;
                tsmi_PrintProtocol.Enabled = enableWriteToDevice;
            }
        }

        /// <summary>
        /// Shows the chosen measurement of the selected point in the current-values grid.
        /// </summary>
        private void tsmi_ViewMeasure_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection mySelCells = dataGridView_CheckingPoints.SelectedCells;
            if ((mySelCells.Count > 0) && (sender is ToolStripMenuItem))
            {
                DataGridViewRow myRow = mySelCells[0].RowIndex >= 0 ? dataGridView_CheckingPoints.Rows[mySelCells[0].RowIndex] : null;
                if (myRow != null)
                {
                    BP20CheckQ_V2_CheckPoint curCheckPoint = myRow.Tag as BP20CheckQ_V2_CheckPoint;
                    if ((curCheckPoint != null) && (curCheckPoint.MeasuringCount >= 1))
                    {
                        int myMeasIdx = -1;
                        // The parent item stands for measurement 1 only when the point has exactly
                        // one measurement.
                        if (curCheckPoint.MeasuringCount == 1 && (sender == tsmi_ViewMeasure))
                        {
                            myMeasIdx = 0;
                        }
                        else
                        {
                            // For a submenu item the index is its position; the parent item
                            // clicked with submenus present gives -1 and nothing is shown.
                            myMeasIdx = tsmi_ViewMeasure.DropDownItems.IndexOf(sender as ToolStripMenuItem);
                        }
                        if (myMeasIdx >= 0)
                        {
                            BP20CheckQ_V2_SingleMeasuring singleMeas = curCheckPoint.SingleMeasuringList[myMeasIdx];
                            ViewSingleMeasuring(singleMeas);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes one measurement of the selected point after confirmation and refreshes the row;
        /// the averages and N column are recalculated from the remaining measurements.
        /// </summary>
        private void tsmi_DeleteMeasure_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection mySelCells = dataGridView_CheckingPoints.SelectedCells;
            if ((mySelCells.Count > 0) && (sender is ToolStripMenuItem))
            {
                DataGridViewRow myRow = mySelCells[0].RowIndex >= 0 ? dataGridView_CheckingPoints.Rows[mySelCells[0].RowIndex] : null;
                if (myRow != null)
                {
                    BP20CheckQ_V2_CheckPoint curCheckPoint = myRow.Tag as BP20CheckQ_V2_CheckPoint;
                    // Mirrors the menu rule: at least two measurements must exist.
                    if ((curCheckPoint != null) && (curCheckPoint.MeasuringCount > 1))
                    {
                        int myMeasIdx = -1;

                        // The index is the clicked item's position in the Delete submenu, in
                        // measurement order.
                        myMeasIdx = tsmi_DeleteMeasure.DropDownItems.IndexOf(sender as ToolStripMenuItem);
                        if (myMeasIdx >= 0)
                        {
                            if (System.Windows.Forms.MessageBox.Show(
                                string.Format("Удалить данные №{0} для точки поверки №{1}?", myMeasIdx + 1, myRow.Index + 1),
                                "Требуется подтверждение", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                            {
                                curCheckPoint.SingleMeasuringList.RemoveAt(myMeasIdx);
                                _UpdateCheckpointInfo(myRow.Index);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes all measurements of the selected point after confirmation; the row stays, with
        /// no check point and empty cells.
        /// </summary>
        private void tsmi_ClearDataOfPoint_Click(object sender, EventArgs e)
        {
            DataGridViewSelectedCellCollection mySelCells = dataGridView_CheckingPoints.SelectedCells;
            if (mySelCells.Count > 0)
            {
                DataGridViewRow myRow = mySelCells[0].RowIndex >= 0 ? dataGridView_CheckingPoints.Rows[mySelCells[0].RowIndex] : null;
                if (myRow != null)
                {
                    if (myRow.Tag is BP20CheckQ_V2_CheckPoint)
                    {
                        if (System.Windows.Forms.MessageBox.Show(
                            string.Format("Удалить все данные для точки поверки №{0}?", myRow.Index + 1),
                            "Требуется подтверждение", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // Without the check point the row no longer counts as filled for
                            // Write, Print or CheckCalibrationData.
                            myRow.Tag = null;
                            for (int cc = 0; cc < myRow.Cells.Count; ++cc)
                            {
                                myRow.Cells[cc].Value = null;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Clears every point but keeps the number of rows.
        /// </summary>
        private void tsmi_ClearCheckPoints_Click(object sender, EventArgs e)
        {
            if (dataGridView_CheckingPoints.Rows.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(
                                "Очистить все точки поверки?",
                                "Требуется подтверждение", MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    for (int cc = 0; cc < dataGridView_CheckingPoints.RowCount; ++cc)
                    {
                        dataGridView_CheckingPoints.Rows[cc].Tag = null;
                        for (int pc = 0; pc < dataGridView_CheckingPoints.ColumnCount; ++pc)
                        {
                            dataGridView_CheckingPoints[pc, cc].Value = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the check points and the form's protocol fields as one serialized object chosen by
        /// a save dialog. Empty points are saved as null entries, keeping their position.
        /// Exceptions are logged and reported.
        /// </summary>
        private void tsmi_SaveToFile_Click(object sender, EventArgs e)
        {
            int checkPointsTotal = dataGridView_CheckingPoints.RowCount;
            if (checkPointsTotal > 0)
            {

                try
                {
                    BP20CheckQ_V2_ProtocolOfCheck protocolOfChk = new BP20CheckQ_V2_ProtocolOfCheck();
                    // The array length equals the row count, so loading restores the same number
                    // of points.
                    protocolOfChk.CheckPoints = new BP20CheckQ_V2_CheckPoint[checkPointsTotal];
                    for (int cc = 0; cc < checkPointsTotal; ++cc)
                    {
                        protocolOfChk.CheckPoints[cc] =
                            dataGridView_CheckingPoints.Rows[cc].Tag as BP20CheckQ_V2_CheckPoint;
                    }

                    protocolOfChk.ErrorRatioP_Etalon = numericUpDown_EtalonR.Value;
                    protocolOfChk.MinMeasuringPoints = numericUpDown_MeasPoints.Value;
                    protocolOfChk.str_Conditions_H1 = textBox_Conditions_H1.Text;
                    protocolOfChk.str_Conditions_H2 = textBox_Conditions_H2.Text;
                    protocolOfChk.str_Conditions_P1 = textBox_Conditions_P1.Text;
                    protocolOfChk.str_Conditions_P2 = textBox_Conditions_P2.Text;
                    protocolOfChk.str_Conditions_T1 = textBox_Conditions_T1.Text;
                    protocolOfChk.str_Conditions_T2 = textBox_Conditions_T2.Text;
                    protocolOfChk.str_Gas = comboBox1.GetItemText(comboBox1.SelectedItem);
                    protocolOfChk.str_EtalonName = textBox_EtalonName.Text;
                    protocolOfChk.str_Qmax = textBox_Qmax.Text;
                    protocolOfChk.str_Qmin = textBox_Qmin.Text;

                    // Serialization happens before the dialog, so a failure is reported without
                    // asking for a file.
                    byte[] outData = ObjectSerializator.SerializeToBytes(protocolOfChk);

                    if (outData != null)
                    {
                        // Cancelling the dialog discards the serialized data without a message.
                        if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            File.WriteAllBytes(saveFileDialog1.FileName, outData);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Ошибка при подготовке данных");
                    }
                }
                catch (Exception e1)
                {
                    // The log gets the exception text; the user sees a general message.
                    EventLogger.AddLog(EventLogger.EventTypeEnum.Error, this.ToString(), e1.Message);
                    MessageBox.Show("Ошибка при сохранении данных в файл");
                }

            }
        }

        /// <summary>
        /// Replaces the check points and protocol fields with those from a saved file. Confirmation
        /// is asked only if some point holds data. The grid is cleared before the file is read, so
        /// a read or format error leaves it empty.
        /// </summary>
        private void tsmi_LoadFromFile_Click(object sender, EventArgs e)
        {
            bool needCleaarOldValues = true;

            if (dataGridView_CheckingPoints.Rows.Count > 0)
            {
                int haveCheckpointsFilled = 0;
                for (int cc = 0; cc < dataGridView_CheckingPoints.Rows.Count; ++cc)
                {
                    if (dataGridView_CheckingPoints.Rows[cc].Tag is BP20CheckQ_V2_CheckPoint)
                    {
                        ++haveCheckpointsFilled;
                    }
                }
                // Grids with rows but no assigned points are replaced without asking.
                if (haveCheckpointsFilled > 0)
                {
                    needCleaarOldValues = System.Windows.Forms.MessageBox.Show(
                                    "Очистить все точки поверки?",
                                    "Требуется подтверждение", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                }
            }

            if (needCleaarOldValues && (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK))
            {
                // Clears tags and values of all rows before reading the file.
                for (int cc = 0; cc < dataGridView_CheckingPoints.RowCount; ++cc)
                {
                    dataGridView_CheckingPoints.Rows[cc].Tag = null;
                    for (int pc = 0; pc < dataGridView_CheckingPoints.ColumnCount; ++pc)
                    {
                        dataGridView_CheckingPoints[pc, cc].Value = null;
                    }
                }

                try
                {
                    byte[] inData = File.ReadAllBytes(openFileDialog1.FileName);

                    BP20CheckQ_V2_ProtocolOfCheck protocolOfChk = ObjectSerializator.DeserializeFromBytes(inData) as BP20CheckQ_V2_ProtocolOfCheck;

                    if (protocolOfChk != null)
                    {
                        int checkPointsTotal = protocolOfChk.CheckPoints != null ? protocolOfChk.CheckPoints.Length : 0;
                        // Settings are applied only when the saved point count is within the count
                        // control's range (6 to 14 in the designer).
                        if ((checkPointsTotal >= numericUpDown_CheckPointsN.Minimum) &&
                            (checkPointsTotal <= numericUpDown_CheckPointsN.Maximum))
                        {
                            // Setting the count resizes the grid through its ValueChanged handler
                            // when the value differs.
                            numericUpDown_CheckPointsN.Value = checkPointsTotal;
                            numericUpDown_EtalonR.Value = protocolOfChk.ErrorRatioP_Etalon;
                            numericUpDown_MeasPoints.Value = protocolOfChk.MinMeasuringPoints;
                            textBox_Conditions_H1.Text = protocolOfChk.str_Conditions_H1;
                            textBox_Conditions_H2.Text = protocolOfChk.str_Conditions_H2;
                            textBox_Conditions_P1.Text = protocolOfChk.str_Conditions_P1;
                            textBox_Conditions_P2.Text = protocolOfChk.str_Conditions_P2;
                            textBox_Conditions_T1.Text = protocolOfChk.str_Conditions_T1;
                            textBox_Conditions_T2.Text = protocolOfChk.str_Conditions_T2;
                            textBox_EtalonName.Text = protocolOfChk.str_EtalonName;
                            textBox_Qmax.Text = protocolOfChk.str_Qmax;
                            textBox_Qmin.Text = protocolOfChk.str_Qmin;
                            // Selects the saved medium by its text; an unknown text leaves no
                            // selection, which falls back to the first item.
                            comboBox1.SelectedItem = protocolOfChk.str_Gas;
                            if (comboBox1.SelectedIndex < 0)
                            {
                                comboBox1.SelectedIndex = 0;
                            }
                        }

                        // Null entries, saved from empty points, leave their row blank because
                        // _UpdateCheckpointInfo skips rows without a check point.
                        for (int cc = 0; cc < checkPointsTotal; ++cc)
                        {
                            dataGridView_CheckingPoints.Rows[cc].Tag = protocolOfChk.CheckPoints[cc];
                            _UpdateCheckpointInfo(cc);
                        }

                    }
                }
                catch (Exception e1)
                {
                    EventLogger.AddLog(EventLogger.EventTypeEnum.Error, this.ToString(), e1.Message);
                    MessageBox.Show("Не удалось загрузить данные из файла");
                }

            }

        }

        /// <summary>
        /// Opens the print and preview dialog with this form as the IPrintableForm that supplies
        /// the tasks.
        /// </summary>
        private void tsmi_PrintProtocol_Click(object sender, EventArgs e)
        {
            GALDELIX.Forms.Form_PrintAndPreview dlg1 = new Form_PrintAndPreview(this);
            dlg1.ShowDialog();
        }

        /// <summary>
        /// Copy needs at least the minimum sample count and no running measurement; paste needs
        /// text on the clipboard.
        /// </summary>
        private void contextMenuStrip2_Opening(object sender, CancelEventArgs e)
        {
            bool enableInsert = false;
            bool enableCopy = false;

            // A disabled Stop button is used as the sign that no measurement is running.
            enableCopy = dataGridView_MeasuringPoints.Rows.Count >= numericUpDown_MinMeasPoints.Value &&
                !button_StopMeasuring.Enabled;

            if (Clipboard.ContainsText())
            {
                enableInsert = true;
            }

            tsmi_InsertCurValues.Enabled = enableInsert;
            tsmi_CopyCurValues.Enabled = enableCopy;
        }

        /// <summary>
        /// Starts writing the check-point calibration into the device. It needs a ready device, the
        /// operator's confirmation, complete data per CheckCalibrationData, and a password. The
        /// actual work runs asynchronously in TransactionDoneEvent_AutoInvoke, starting with the
        /// ISP address read.
        /// </summary>
        private void tsmi_WriteToDevice_Click(object sender, EventArgs e)
        {
            // Any of the three ready states allows the write; other states show an error.
            if (m_slaveDeviceRef.DeviceState == SlaveDeviceState.Ready_AllOK ||
                m_slaveDeviceRef.DeviceState == SlaveDeviceState.ReadyWithProtoExcep ||
                m_slaveDeviceRef.DeviceState == SlaveDeviceState.ReadyWithIOWarning)
            {
                if (DialogResult.Yes == MessageBox.Show("Обновить калибровку по расходу в устройстве?",
                    "Необходимо подтверждение", MessageBoxButtons.YesNo))
                {
                    // Data are checked before the password is asked, so incomplete tables never
                    // open the dialog.
                    if (CheckCalibrationData())
                    {
                        m_LastPasswordStr = null;

                        GALDELIX.Dialogs.FormEnterPassword dlg1 = new GALDELIX.Dialogs.FormEnterPassword(
                            m_slaveDeviceRef.writeParamsPasswordVar,
                            "Введите пароль для доступа к калибровке");
                        if (dlg1.ShowDialog() == DialogResult.OK)
                        {
                            // Kept for both the enable and the disable transport writes of the
                            // chain.
                            m_LastPasswordStr = dlg1.M_RetPassword;



                            LockFormCnt = 0;

                            Cursor = Cursors.WaitCursor;

                            // First step of the chain; the wait cursor stays until the disable
                            // step finishes or an error is shown.
                            m_Task_BP20_ReadSettings.Start();
                            label26.Text = "Подготовка устройства...";
                        }
                    }
                    else
                    {
                        MessageBox.Show("Не удалось сформировать задание для прибора");
                    }
                }
            }
            else
            {
                MessageBox.Show("Устройство не готово", "Ошибка чтения настроек",
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Fills the current measurement from tab-separated clipboard text, one sample per line,
        /// then validates it like a stopped measurement. Lines need at least three fields; with
        /// four or more the first field (a row number) is skipped. The order is flow, temperature,
        /// pressure, which matches what tsmi_CopyCurValues writes for each row.
        /// </summary>
        private void tsmi_InsertCurValues_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                string textGet = Clipboard.GetText();
                // Splits on any line ending and drops empty lines, so trailing newlines add no
                // samples.
                string[] myLines = textGet?.Split(
                    new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (myLines != null && myLines.Length > 0)
                {
                    bool makeInsert = true;
                    // Pending unassigned data is discarded only after confirmation; declining
                    // cancels the paste.
                    if (dataGridView_MeasuringPoints.Rows.Count > 0)
                    {
                        if (button_AddMeasPoint.Enabled && button_AddMeasPoint.Enabled)
                        {
                            makeInsert = System.Windows.Forms
                                .MessageBox.Show("Таблица содержит необработанные данные. Очистить?",
                                "Необходимо подтверждение", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button2) == DialogResult.Yes;
                            if (makeInsert)
                            {
                                dataGridView_MeasuringPoints.Rows.Clear();
                                m_CurMeasuringData = new BP20CheckQ_V2_SingleMeasuring();
                            }
                        }
                    }

                    if (makeInsert)
                    {
                        // Sample times are made up from the polling period; with 2.5 s the samples
                        // get 0, 2.5, 5.0 s and so on.
                        TimeSpan updPeriodTicks = new TimeSpan((long)(numericUpDown_UpdatePeriod.Value *
                            TimeSpan.TicksPerSecond));
                        dataGridView_MeasuringPoints.Rows.Clear();
                        TimeSpan curTimeStmp = TimeSpan.Zero;
                        int newValsN = 0;
                        // An existing measurement object is emptied and reused rather than
                        // replaced.
                        if (m_CurMeasuringData == null)
                        {
                            m_CurMeasuringData = new BP20CheckQ_V2_SingleMeasuring();
                        }
                        else
                        {
                            m_CurMeasuringData.Clear();
                        }
                        for (int ln = 0; ln < myLines.Length; ++ln)
                        {
                            // Example: "3\t12.5\t20.1\t0.101" has four fields, so flow 12.5,
                            // temperature 20.1, pressure 0.101.
                            string[] curLine = myLines[ln].Split('\t');
                            if (curLine != null && curLine.Length >= 3)
                            {
                                // With four or more fields the values start at the second field.
                                int off = curLine.Length >= 4 ? 1 : 0;
                                // Lines whose fields do not all parse, such as the header line
                                // from a copy, are skipped.
                                double? val1 = NumbersWithFP.TryParseFromString(curLine[off]);//расход
                                double? val2 = NumbersWithFP.TryParseFromString(curLine[off + 2]);//давление
                                double? val3 = NumbersWithFP.TryParseFromString(curLine[off + 1]);//темп-ра
                                if (val1.HasValue && val2.HasValue && val3.HasValue)
                                {
                                    CurValuesGrp newVals = new CurValuesGrp();
                                    newVals.ts = curTimeStmp;
                                    newVals.Qw = (float)val1.Value;
                                    newVals.P = (float)val2.Value;
                                    newVals.T = (float)val3.Value;
                                    m_CurMeasuringData.CurValueList.Add(newVals);

                                    AddRow_MeasuringPoint(newVals);
                                    ++newValsN;

                                    // The time advances only for accepted lines, so skipped lines
                                    // leave no gaps.
                                    curTimeStmp = curTimeStmp.Add(updPeriodTicks);
                                }
                            }
                        }

                        // Runs the usual checks and reference-flow dialog as if an accumulation
                        // had just ended.
                        if (newValsN > 0)
                        {
                            _StopMeasuring(sender);
                        }
                    }


                }
            }
        }

        /// <summary>
        /// Copies the current-values grid as tab-separated text with a header line, in the layout
        /// that tsmi_InsertCurValues reads back.
        /// </summary>
        private void tsmi_CopyCurValues_Click(object sender, EventArgs e)
        {
            string textForCopy = string.Format("N\t{0}\t{1}\t{2}\r\n",
                Column_TableMeasuring_Q.HeaderText, Column_TableMeasuring_Pm.HeaderText, Column_TableMeasuring_Tm.HeaderText);
            for (int rc = 0; rc < dataGridView_MeasuringPoints.Rows.Count; ++rc)
            {
                CurValuesGrp curVals = dataGridView_MeasuringPoints.Rows[rc].Tag as CurValuesGrp;
                if (curVals != null)
                {
                    // Values come from the row Tag samples, formatted as flow G7, temperature G6,
                    // pressure N2.
                    string newLine = string.Format("{0}\t{1:G7}\t{2:G6}\t{3:N2}\r\n",
                        rc + 1, curVals.Qw, curVals.T, curVals.P);
                    textForCopy += newLine;
                }
            }

            // Overwrites whatever the clipboard held.
            Clipboard.SetText(textForCopy);
        }


        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for the timer and context menus, disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Ranges used elsewhere: check-point count 6 to 14 (default 10),
        /// measurements per point 3 to 99, minimum samples 10 to 999, polling period 1 to 10 s,
        /// reference error 0.01 to 5 (default 0.2). It also sets the one-shot timer interval to 250
        /// ms, makes both grids read-only, and uses the .ufgchk file filter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_BP20_Check_Q_v2));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.label26 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.numericUpDown_EtalonR = new System.Windows.Forms.NumericUpDown();
            this.textBox_EtalonName = new System.Windows.Forms.TextBox();
            this.dataGridView_CheckingPoints = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_ViewMeasure = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_DeleteMeasure = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_ClearDataOfPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_ClearCheckPoints = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_SaveToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_LoadFromFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmi_WriteToDevice = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_PrintProtocol = new System.Windows.Forms.ToolStripMenuItem();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.textBox_Conditions_H2 = new System.Windows.Forms.TextBox();
            this.textBox_Conditions_H1 = new System.Windows.Forms.TextBox();
            this.textBox_Conditions_T2 = new System.Windows.Forms.TextBox();
            this.textBox_Conditions_P2 = new System.Windows.Forms.TextBox();
            this.textBox_Conditions_T1 = new System.Windows.Forms.TextBox();
            this.textBox_Conditions_P1 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.textBox_Qmax = new System.Windows.Forms.TextBox();
            this.textBox_Qmin = new System.Windows.Forms.TextBox();
            this.numericUpDown_MeasPoints = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDown_CheckPointsN = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label25 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.checkBox_EnableMeasuringReplace = new System.Windows.Forms.CheckBox();
            this.numericUpDown_MeasuringNum = new System.Windows.Forms.NumericUpDown();
            this.label_CurFlowrate = new System.Windows.Forms.Label();
            this.numericUpDown_CheckPointNum = new System.Windows.Forms.NumericUpDown();
            this.numericUpDown_Time_MM = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown_Time_SS = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDown_UpdatePeriod = new System.Windows.Forms.NumericUpDown();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.dataGridView_MeasuringPoints = new System.Windows.Forms.DataGridView();
            this.Column_TableMeasuring_DateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_TableMeasuring_Q = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_TableMeasuring_Tm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_TableMeasuring_Pm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_InsertCurValues = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_CopyCurValues = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label_Flowrate_ErrorR = new System.Windows.Forms.Label();
            this.label_Flowrate_ErrorA = new System.Windows.Forms.Label();
            this.label_Measure_Values = new System.Windows.Forms.Label();
            this.label_Flowrate_Measured = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label_MeasDuration = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label_Flowrate_Etalon = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.numericUpDown_MinMeasPoints = new System.Windows.Forms.NumericUpDown();
            this.button_StopMeasuring = new System.Windows.Forms.Button();
            this.button_AddMeasPoint = new System.Windows.Forms.Button();
            this.button_StartMeasuring = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.Column_PointsTable_QetNom = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PointsTable_Qet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PointsTable_Qizm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PointsTable_K = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PointsTable_Nizm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_PointsTable_RErrorP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_EtalonR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_CheckingPoints)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MeasPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_CheckPointsN)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MeasuringNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_CheckPointNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Time_MM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Time_SS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_UpdatePeriod)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_MeasuringPoints)).BeginInit();
            this.contextMenuStrip2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MinMeasPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label26);
            this.splitContainer1.Panel1.Controls.Add(this.comboBox1);
            this.splitContainer1.Panel1.Controls.Add(this.numericUpDown_EtalonR);
            this.splitContainer1.Panel1.Controls.Add(this.textBox_EtalonName);
            this.splitContainer1.Panel1.Controls.Add(this.dataGridView_CheckingPoints);
            this.splitContainer1.Panel1.Controls.Add(this.label24);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox4);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label13);
            this.splitContainer1.Panel1.Controls.Add(this.label25);
            this.splitContainer1.Panel1.Controls.Add(this.label10);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.checkBox_EnableMeasuringReplace);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_MeasuringNum);
            this.splitContainer1.Panel2.Controls.Add(this.label_CurFlowrate);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_CheckPointNum);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_Time_MM);
            this.splitContainer1.Panel2.Controls.Add(this.label18);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_Time_SS);
            this.splitContainer1.Panel2.Controls.Add(this.label16);
            this.splitContainer1.Panel2.Controls.Add(this.label8);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_UpdatePeriod);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel2.Controls.Add(this.numericUpDown_MinMeasPoints);
            this.splitContainer1.Panel2.Controls.Add(this.button_StopMeasuring);
            this.splitContainer1.Panel2.Controls.Add(this.button_AddMeasPoint);
            this.splitContainer1.Panel2.Controls.Add(this.button_StartMeasuring);
            this.splitContainer1.Panel2.Controls.Add(this.label14);
            this.splitContainer1.Panel2.Controls.Add(this.label5);
            this.splitContainer1.Size = new System.Drawing.Size(1130, 668);
            this.splitContainer1.SplitterDistance = 567;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label26.Location = new System.Drawing.Point(12, 258);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(0, 17);
            this.label26.TabIndex = 7;
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Items.AddRange(new object[] {
            "Воздух",
            "Природный газ"});
            this.comboBox1.Location = new System.Drawing.Point(157, 228);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(261, 24);
            this.comboBox1.TabIndex = 6;
            // 
            // numericUpDown_EtalonR
            // 
            this.numericUpDown_EtalonR.DecimalPlaces = 2;
            this.numericUpDown_EtalonR.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDown_EtalonR.Location = new System.Drawing.Point(478, 196);
            this.numericUpDown_EtalonR.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDown_EtalonR.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDown_EtalonR.Name = "numericUpDown_EtalonR";
            this.numericUpDown_EtalonR.Size = new System.Drawing.Size(61, 23);
            this.numericUpDown_EtalonR.TabIndex = 5;
            this.numericUpDown_EtalonR.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_EtalonR.Value = new decimal(new int[] {
            2,
            0,
            0,
            65536});
            // 
            // textBox_EtalonName
            // 
            this.textBox_EtalonName.Location = new System.Drawing.Point(71, 196);
            this.textBox_EtalonName.Name = "textBox_EtalonName";
            this.textBox_EtalonName.Size = new System.Drawing.Size(347, 23);
            this.textBox_EtalonName.TabIndex = 4;
            // 
            // dataGridView_CheckingPoints
            // 
            this.dataGridView_CheckingPoints.AllowUserToAddRows = false;
            this.dataGridView_CheckingPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_CheckingPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_CheckingPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_CheckingPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_PointsTable_QetNom,
            this.Column_PointsTable_Qet,
            this.Column_PointsTable_Qizm,
            this.Column_PointsTable_K,
            this.Column_PointsTable_Nizm,
            this.Column_PointsTable_RErrorP});
            this.dataGridView_CheckingPoints.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView_CheckingPoints.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGridView_CheckingPoints.Location = new System.Drawing.Point(0, 302);
            this.dataGridView_CheckingPoints.Name = "dataGridView_CheckingPoints";
            this.dataGridView_CheckingPoints.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_CheckingPoints.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView_CheckingPoints.RowHeadersWidth = 60;
            this.dataGridView_CheckingPoints.RowTemplate.Height = 38;
            this.dataGridView_CheckingPoints.Size = new System.Drawing.Size(567, 366);
            this.dataGridView_CheckingPoints.TabIndex = 3;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_ViewMeasure,
            this.tsmi_DeleteMeasure,
            this.tsmi_ClearDataOfPoint,
            this.toolStripSeparator1,
            this.tsmi_ClearCheckPoints,
            this.toolStripSeparator2,
            this.tsmi_SaveToFile,
            this.tsmi_LoadFromFile,
            this.toolStripSeparator3,
            this.tsmi_WriteToDevice,
            this.tsmi_PrintProtocol});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(203, 214);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // tsmi_ViewMeasure
            // 
            this.tsmi_ViewMeasure.Image = GALDELIX.Forms.Properties.Resources.clipboard_report_bar_16_ns;
            this.tsmi_ViewMeasure.Name = "tsmi_ViewMeasure";
            this.tsmi_ViewMeasure.Size = new System.Drawing.Size(202, 24);
            this.tsmi_ViewMeasure.Text = "Просмотр данных";
            this.tsmi_ViewMeasure.Click += new System.EventHandler(this.tsmi_ViewMeasure_Click);
            // 
            // tsmi_DeleteMeasure
            // 
            this.tsmi_DeleteMeasure.Image = GALDELIX.Forms.Properties.Resources.Delete_icon_x16;
            this.tsmi_DeleteMeasure.Name = "tsmi_DeleteMeasure";
            this.tsmi_DeleteMeasure.Size = new System.Drawing.Size(202, 24);
            this.tsmi_DeleteMeasure.Text = "Удалить измерение";
            // 
            // tsmi_ClearDataOfPoint
            // 
            this.tsmi_ClearDataOfPoint.Image = GALDELIX.Forms.Properties.Resources.exclamation_16x;
            this.tsmi_ClearDataOfPoint.Name = "tsmi_ClearDataOfPoint";
            this.tsmi_ClearDataOfPoint.Size = new System.Drawing.Size(202, 24);
            this.tsmi_ClearDataOfPoint.Text = "Очистить точку";
            this.tsmi_ClearDataOfPoint.Click += new System.EventHandler(this.tsmi_ClearDataOfPoint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(199, 6);
            // 
            // tsmi_ClearCheckPoints
            // 
            this.tsmi_ClearCheckPoints.Image = GALDELIX.Forms.Properties.Resources.circle_red;
            this.tsmi_ClearCheckPoints.Name = "tsmi_ClearCheckPoints";
            this.tsmi_ClearCheckPoints.Size = new System.Drawing.Size(202, 24);
            this.tsmi_ClearCheckPoints.Text = "Очистить всё";
            this.tsmi_ClearCheckPoints.Click += new System.EventHandler(this.tsmi_ClearCheckPoints_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(199, 6);
            // 
            // tsmi_SaveToFile
            // 
            this.tsmi_SaveToFile.Image = GALDELIX.Forms.Properties.Resources.save;
            this.tsmi_SaveToFile.Name = "tsmi_SaveToFile";
            this.tsmi_SaveToFile.Size = new System.Drawing.Size(202, 24);
            this.tsmi_SaveToFile.Text = "Сохранить в файл";
            this.tsmi_SaveToFile.Click += new System.EventHandler(this.tsmi_SaveToFile_Click);
            // 
            // tsmi_LoadFromFile
            // 
            this.tsmi_LoadFromFile.Image = GALDELIX.Forms.Properties.Resources.document_open;
            this.tsmi_LoadFromFile.Name = "tsmi_LoadFromFile";
            this.tsmi_LoadFromFile.Size = new System.Drawing.Size(202, 24);
            this.tsmi_LoadFromFile.Text = "Загрузить из файла";
            this.tsmi_LoadFromFile.Click += new System.EventHandler(this.tsmi_LoadFromFile_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(199, 6);
            // 
            // tsmi_WriteToDevice
            // 
            this.tsmi_WriteToDevice.Image = GALDELIX.Forms.Properties.Resources.WriteToChip_32;
            this.tsmi_WriteToDevice.Name = "tsmi_WriteToDevice";
            this.tsmi_WriteToDevice.Size = new System.Drawing.Size(202, 24);
            this.tsmi_WriteToDevice.Text = "Записать в прибор";
            this.tsmi_WriteToDevice.Click += new System.EventHandler(this.tsmi_WriteToDevice_Click);
            // 
            // tsmi_PrintProtocol
            // 
            this.tsmi_PrintProtocol.Image = GALDELIX.Forms.Properties.Resources.printer;
            this.tsmi_PrintProtocol.Name = "tsmi_PrintProtocol";
            this.tsmi_PrintProtocol.Size = new System.Drawing.Size(202, 24);
            this.tsmi_PrintProtocol.Text = "Печать протокола";
            this.tsmi_PrintProtocol.Click += new System.EventHandler(this.tsmi_PrintProtocol_Click);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic) 
                | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label24.Location = new System.Drawing.Point(-3, 282);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(348, 17);
            this.label24.TabIndex = 2;
            this.label24.Text = "Точки поверки (доступно контекстное меню)";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.textBox_Conditions_H2);
            this.groupBox4.Controls.Add(this.textBox_Conditions_H1);
            this.groupBox4.Controls.Add(this.textBox_Conditions_T2);
            this.groupBox4.Controls.Add(this.textBox_Conditions_P2);
            this.groupBox4.Controls.Add(this.textBox_Conditions_T1);
            this.groupBox4.Controls.Add(this.textBox_Conditions_P1);
            this.groupBox4.Controls.Add(this.label23);
            this.groupBox4.Controls.Add(this.label22);
            this.groupBox4.Controls.Add(this.label21);
            this.groupBox4.Controls.Add(this.label20);
            this.groupBox4.Controls.Add(this.label19);
            this.groupBox4.Location = new System.Drawing.Point(302, 4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(262, 176);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Условия поверки";
            // 
            // textBox_Conditions_H2
            // 
            this.textBox_Conditions_H2.Location = new System.Drawing.Point(175, 131);
            this.textBox_Conditions_H2.Name = "textBox_Conditions_H2";
            this.textBox_Conditions_H2.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_H2.TabIndex = 3;
            this.textBox_Conditions_H2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Conditions_H1
            // 
            this.textBox_Conditions_H1.Location = new System.Drawing.Point(80, 131);
            this.textBox_Conditions_H1.Name = "textBox_Conditions_H1";
            this.textBox_Conditions_H1.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_H1.TabIndex = 4;
            this.textBox_Conditions_H1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Conditions_T2
            // 
            this.textBox_Conditions_T2.Location = new System.Drawing.Point(175, 56);
            this.textBox_Conditions_T2.Name = "textBox_Conditions_T2";
            this.textBox_Conditions_T2.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_T2.TabIndex = 2;
            this.textBox_Conditions_T2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Conditions_P2
            // 
            this.textBox_Conditions_P2.Location = new System.Drawing.Point(175, 93);
            this.textBox_Conditions_P2.Name = "textBox_Conditions_P2";
            this.textBox_Conditions_P2.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_P2.TabIndex = 2;
            this.textBox_Conditions_P2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Conditions_T1
            // 
            this.textBox_Conditions_T1.Location = new System.Drawing.Point(80, 56);
            this.textBox_Conditions_T1.Name = "textBox_Conditions_T1";
            this.textBox_Conditions_T1.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_T1.TabIndex = 2;
            this.textBox_Conditions_T1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Conditions_P1
            // 
            this.textBox_Conditions_P1.Location = new System.Drawing.Point(80, 93);
            this.textBox_Conditions_P1.Name = "textBox_Conditions_P1";
            this.textBox_Conditions_P1.Size = new System.Drawing.Size(66, 23);
            this.textBox_Conditions_P1.TabIndex = 2;
            this.textBox_Conditions_P1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(177, 28);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(60, 17);
            this.label23.TabIndex = 1;
            this.label23.Text = "В конце";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(77, 28);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(69, 17);
            this.label22.TabIndex = 1;
            this.label22.Text = "В начале";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(9, 134);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(38, 17);
            this.label21.TabIndex = 0;
            this.label21.Text = "H, %";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(9, 96);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(54, 17);
            this.label20.TabIndex = 0;
            this.label20.Text = "P, МПа";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(8, 59);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(40, 17);
            this.label19.TabIndex = 0;
            this.label19.Text = "T, °C";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.textBox_Qmax);
            this.groupBox1.Controls.Add(this.textBox_Qmin);
            this.groupBox1.Controls.Add(this.numericUpDown_MeasPoints);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.numericUpDown_CheckPointsN);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(4, 4);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(264, 176);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Диапазон расходов";
            // 
            // textBox_Qmax
            // 
            this.textBox_Qmax.Location = new System.Drawing.Point(185, 56);
            this.textBox_Qmax.Name = "textBox_Qmax";
            this.textBox_Qmax.Size = new System.Drawing.Size(67, 23);
            this.textBox_Qmax.TabIndex = 7;
            this.textBox_Qmax.Text = "300,0";
            this.textBox_Qmax.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBox_Qmin
            // 
            this.textBox_Qmin.Location = new System.Drawing.Point(185, 23);
            this.textBox_Qmin.Name = "textBox_Qmin";
            this.textBox_Qmin.Size = new System.Drawing.Size(67, 23);
            this.textBox_Qmin.TabIndex = 6;
            this.textBox_Qmin.Text = "0,1";
            this.textBox_Qmin.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // numericUpDown_MeasPoints
            // 
            this.numericUpDown_MeasPoints.Location = new System.Drawing.Point(197, 131);
            this.numericUpDown_MeasPoints.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown_MeasPoints.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDown_MeasPoints.Name = "numericUpDown_MeasPoints";
            this.numericUpDown_MeasPoints.Size = new System.Drawing.Size(55, 23);
            this.numericUpDown_MeasPoints.TabIndex = 5;
            this.numericUpDown_MeasPoints.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_MeasPoints.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 125);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(134, 34);
            this.label6.TabIndex = 4;
            this.label6.Text = "Кол-во измерений \r\nна точку, не менее";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 59);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(128, 17);
            this.label4.TabIndex = 2;
            this.label4.Text = "Макс. расход, м³/ч";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(139, 17);
            this.label3.TabIndex = 2;
            this.label3.Text = "Миним. расход, м³/ч";
            // 
            // numericUpDown_CheckPointsN
            // 
            this.numericUpDown_CheckPointsN.Location = new System.Drawing.Point(197, 93);
            this.numericUpDown_CheckPointsN.Maximum = new decimal(new int[] {
            14,
            0,
            0,
            0});
            this.numericUpDown_CheckPointsN.Minimum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericUpDown_CheckPointsN.Name = "numericUpDown_CheckPointsN";
            this.numericUpDown_CheckPointsN.Size = new System.Drawing.Size(55, 23);
            this.numericUpDown_CheckPointsN.TabIndex = 1;
            this.numericUpDown_CheckPointsN.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_CheckPointsN.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_CheckPointsN.ValueChanged += new System.EventHandler(this.numericUpDown_CheckPointsN_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Кол-во точек поверки";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(441, 199);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(32, 17);
            this.label13.TabIndex = 0;
            this.label13.Text = "δ,%";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(9, 231);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(132, 17);
            this.label25.TabIndex = 0;
            this.label25.Text = "Поверочная среда";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(9, 199);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(56, 17);
            this.label10.TabIndex = 0;
            this.label10.Text = "Эталон";
            // 
            // checkBox_EnableMeasuringReplace
            // 
            this.checkBox_EnableMeasuringReplace.AutoSize = true;
            this.checkBox_EnableMeasuringReplace.Enabled = false;
            this.checkBox_EnableMeasuringReplace.Location = new System.Drawing.Point(7, 640);
            this.checkBox_EnableMeasuringReplace.Name = "checkBox_EnableMeasuringReplace";
            this.checkBox_EnableMeasuringReplace.Size = new System.Drawing.Size(146, 21);
            this.checkBox_EnableMeasuringReplace.TabIndex = 13;
            this.checkBox_EnableMeasuringReplace.Text = "Номер измерения";
            this.checkBox_EnableMeasuringReplace.UseVisualStyleBackColor = true;
            this.checkBox_EnableMeasuringReplace.CheckedChanged += new System.EventHandler(this.checkBox_EnableMeasuringReplace_CheckedChanged);
            // 
            // numericUpDown_MeasuringNum
            // 
            this.numericUpDown_MeasuringNum.Enabled = false;
            this.numericUpDown_MeasuringNum.Location = new System.Drawing.Point(174, 639);
            this.numericUpDown_MeasuringNum.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown_MeasuringNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_MeasuringNum.Name = "numericUpDown_MeasuringNum";
            this.numericUpDown_MeasuringNum.Size = new System.Drawing.Size(58, 23);
            this.numericUpDown_MeasuringNum.TabIndex = 12;
            this.numericUpDown_MeasuringNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_MeasuringNum.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label_CurFlowrate
            // 
            this.label_CurFlowrate.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_CurFlowrate.Location = new System.Drawing.Point(177, 14);
            this.label_CurFlowrate.Name = "label_CurFlowrate";
            this.label_CurFlowrate.Size = new System.Drawing.Size(92, 22);
            this.label_CurFlowrate.TabIndex = 10;
            this.label_CurFlowrate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDown_CheckPointNum
            // 
            this.numericUpDown_CheckPointNum.Location = new System.Drawing.Point(174, 610);
            this.numericUpDown_CheckPointNum.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown_CheckPointNum.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_CheckPointNum.Name = "numericUpDown_CheckPointNum";
            this.numericUpDown_CheckPointNum.Size = new System.Drawing.Size(58, 23);
            this.numericUpDown_CheckPointNum.TabIndex = 9;
            this.numericUpDown_CheckPointNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_CheckPointNum.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_CheckPointNum.ValueChanged += new System.EventHandler(this.numericUpDown_CheckPointNum_ValueChanged);
            // 
            // numericUpDown_Time_MM
            // 
            this.numericUpDown_Time_MM.Location = new System.Drawing.Point(414, 84);
            this.numericUpDown_Time_MM.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDown_Time_MM.Name = "numericUpDown_Time_MM";
            this.numericUpDown_Time_MM.Size = new System.Drawing.Size(52, 23);
            this.numericUpDown_Time_MM.TabIndex = 6;
            this.numericUpDown_Time_MM.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_Time_MM.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 17);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(144, 17);
            this.label18.TabIndex = 8;
            this.label18.Text = "Расход рабочий,м³/ч";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(251, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(151, 34);
            this.label2.TabIndex = 0;
            this.label2.Text = "Минимальная \r\nдлительность, ММ:СС";
            // 
            // numericUpDown_Time_SS
            // 
            this.numericUpDown_Time_SS.Location = new System.Drawing.Point(490, 84);
            this.numericUpDown_Time_SS.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDown_Time_SS.Name = "numericUpDown_Time_SS";
            this.numericUpDown_Time_SS.Size = new System.Drawing.Size(48, 23);
            this.numericUpDown_Time_SS.TabIndex = 6;
            this.numericUpDown_Time_SS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_Time_SS.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(7, 613);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(106, 17);
            this.label16.TabIndex = 8;
            this.label16.Text = "Точка поверки";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(472, 87);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(12, 17);
            this.label8.TabIndex = 7;
            this.label8.Text = ":";
            // 
            // numericUpDown_UpdatePeriod
            // 
            this.numericUpDown_UpdatePeriod.DecimalPlaces = 1;
            this.numericUpDown_UpdatePeriod.Location = new System.Drawing.Point(471, 11);
            this.numericUpDown_UpdatePeriod.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_UpdatePeriod.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_UpdatePeriod.Name = "numericUpDown_UpdatePeriod";
            this.numericUpDown_UpdatePeriod.Size = new System.Drawing.Size(67, 23);
            this.numericUpDown_UpdatePeriod.TabIndex = 6;
            this.numericUpDown_UpdatePeriod.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_UpdatePeriod.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_UpdatePeriod.ValueChanged += new System.EventHandler(this.numericUpDown_UpdatePeriod_ValueChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.dataGridView_MeasuringPoints);
            this.groupBox3.Location = new System.Drawing.Point(0, 129);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(550, 309);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Текущие значения";
            // 
            // dataGridView_MeasuringPoints
            // 
            this.dataGridView_MeasuringPoints.AllowUserToAddRows = false;
            this.dataGridView_MeasuringPoints.AllowUserToDeleteRows = false;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_MeasuringPoints.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView_MeasuringPoints.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_MeasuringPoints.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_TableMeasuring_DateTime,
            this.Column_TableMeasuring_Q,
            this.Column_TableMeasuring_Tm,
            this.Column_TableMeasuring_Pm});
            this.dataGridView_MeasuringPoints.ContextMenuStrip = this.contextMenuStrip2;
            this.dataGridView_MeasuringPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_MeasuringPoints.Location = new System.Drawing.Point(3, 19);
            this.dataGridView_MeasuringPoints.Name = "dataGridView_MeasuringPoints";
            this.dataGridView_MeasuringPoints.ReadOnly = true;
            this.dataGridView_MeasuringPoints.RowHeadersWidth = 60;
            this.dataGridView_MeasuringPoints.RowTemplate.Height = 38;
            this.dataGridView_MeasuringPoints.Size = new System.Drawing.Size(544, 287);
            this.dataGridView_MeasuringPoints.TabIndex = 0;
            // 
            // Column_TableMeasuring_DateTime
            // 
            this.Column_TableMeasuring_DateTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_TableMeasuring_DateTime.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column_TableMeasuring_DateTime.FillWeight = 120F;
            this.Column_TableMeasuring_DateTime.HeaderText = "Дата/время";
            this.Column_TableMeasuring_DateTime.Name = "Column_TableMeasuring_DateTime";
            this.Column_TableMeasuring_DateTime.ReadOnly = true;
            this.Column_TableMeasuring_DateTime.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_TableMeasuring_Q
            // 
            this.Column_TableMeasuring_Q.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.Format = "G7";
            this.Column_TableMeasuring_Q.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column_TableMeasuring_Q.FillWeight = 120F;
            this.Column_TableMeasuring_Q.HeaderText = "Qm,м³/ч";
            this.Column_TableMeasuring_Q.Name = "Column_TableMeasuring_Q";
            this.Column_TableMeasuring_Q.ReadOnly = true;
            this.Column_TableMeasuring_Q.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_TableMeasuring_Tm
            // 
            this.Column_TableMeasuring_Tm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N2";
            this.Column_TableMeasuring_Tm.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column_TableMeasuring_Tm.HeaderText = "Tm,°C";
            this.Column_TableMeasuring_Tm.Name = "Column_TableMeasuring_Tm";
            this.Column_TableMeasuring_Tm.ReadOnly = true;
            this.Column_TableMeasuring_Tm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_TableMeasuring_Pm
            // 
            this.Column_TableMeasuring_Pm.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "G6";
            this.Column_TableMeasuring_Pm.DefaultCellStyle = dataGridViewCellStyle7;
            this.Column_TableMeasuring_Pm.HeaderText = "Pm,МПа";
            this.Column_TableMeasuring_Pm.Name = "Column_TableMeasuring_Pm";
            this.Column_TableMeasuring_Pm.ReadOnly = true;
            this.Column_TableMeasuring_Pm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_InsertCurValues,
            this.tsmi_CopyCurValues});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(186, 52);
            this.contextMenuStrip2.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip2_Opening);
            // 
            // tsmi_InsertCurValues
            // 
            this.tsmi_InsertCurValues.Image = GALDELIX.Forms.Properties.Resources.hp_notepad2_pencil_x16;
            this.tsmi_InsertCurValues.Name = "tsmi_InsertCurValues";
            this.tsmi_InsertCurValues.Size = new System.Drawing.Size(185, 24);
            this.tsmi_InsertCurValues.Text = "Вставить данные";
            this.tsmi_InsertCurValues.Click += new System.EventHandler(this.tsmi_InsertCurValues_Click);
            // 
            // tsmi_CopyCurValues
            // 
            this.tsmi_CopyCurValues.Image = GALDELIX.Forms.Properties.Resources.edit_copy_x24;
            this.tsmi_CopyCurValues.Name = "tsmi_CopyCurValues";
            this.tsmi_CopyCurValues.Size = new System.Drawing.Size(185, 24);
            this.tsmi_CopyCurValues.Text = "Скопировать";
            this.tsmi_CopyCurValues.Click += new System.EventHandler(this.tsmi_CopyCurValues_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label_Flowrate_ErrorR);
            this.groupBox2.Controls.Add(this.label_Flowrate_ErrorA);
            this.groupBox2.Controls.Add(this.label_Measure_Values);
            this.groupBox2.Controls.Add(this.label_Flowrate_Measured);
            this.groupBox2.Controls.Add(this.label17);
            this.groupBox2.Controls.Add(this.label_MeasDuration);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.label_Flowrate_Etalon);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Location = new System.Drawing.Point(0, 444);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(550, 160);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Сведения об измерении";
            // 
            // label_Flowrate_ErrorR
            // 
            this.label_Flowrate_ErrorR.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_Flowrate_ErrorR.Location = new System.Drawing.Point(457, 118);
            this.label_Flowrate_ErrorR.Name = "label_Flowrate_ErrorR";
            this.label_Flowrate_ErrorR.Size = new System.Drawing.Size(86, 28);
            this.label_Flowrate_ErrorR.TabIndex = 2;
            this.label_Flowrate_ErrorR.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_Flowrate_ErrorA
            // 
            this.label_Flowrate_ErrorA.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_Flowrate_ErrorA.Location = new System.Drawing.Point(178, 118);
            this.label_Flowrate_ErrorA.Name = "label_Flowrate_ErrorA";
            this.label_Flowrate_ErrorA.Size = new System.Drawing.Size(93, 28);
            this.label_Flowrate_ErrorA.TabIndex = 2;
            this.label_Flowrate_ErrorA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_Measure_Values
            // 
            this.label_Measure_Values.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_Measure_Values.Location = new System.Drawing.Point(457, 32);
            this.label_Measure_Values.Name = "label_Measure_Values";
            this.label_Measure_Values.Size = new System.Drawing.Size(86, 28);
            this.label_Measure_Values.TabIndex = 1;
            this.label_Measure_Values.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_Flowrate_Measured
            // 
            this.label_Flowrate_Measured.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_Flowrate_Measured.Location = new System.Drawing.Point(457, 75);
            this.label_Flowrate_Measured.Name = "label_Flowrate_Measured";
            this.label_Flowrate_Measured.Size = new System.Drawing.Size(86, 28);
            this.label_Flowrate_Measured.TabIndex = 1;
            this.label_Flowrate_Measured.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(278, 38);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(120, 17);
            this.label17.TabIndex = 0;
            this.label17.Text = "Кол-во значений";
            // 
            // label_MeasDuration
            // 
            this.label_MeasDuration.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_MeasDuration.Location = new System.Drawing.Point(178, 32);
            this.label_MeasDuration.Name = "label_MeasDuration";
            this.label_MeasDuration.Size = new System.Drawing.Size(93, 28);
            this.label_MeasDuration.TabIndex = 1;
            this.label_MeasDuration.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(278, 81);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(173, 17);
            this.label9.TabIndex = 0;
            this.label9.Text = "Измер. расход (Qm), м³/ч";
            // 
            // label_Flowrate_Etalon
            // 
            this.label_Flowrate_Etalon.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_Flowrate_Etalon.Location = new System.Drawing.Point(178, 75);
            this.label_Flowrate_Etalon.Name = "label_Flowrate_Etalon";
            this.label_Flowrate_Etalon.Size = new System.Drawing.Size(93, 28);
            this.label_Flowrate_Etalon.TabIndex = 1;
            this.label_Flowrate_Etalon.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(278, 124);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(109, 17);
            this.label12.TabIndex = 0;
            this.label12.Text = "Отклонение, %";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(4, 38);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(152, 17);
            this.label15.TabIndex = 0;
            this.label15.Text = "Длит. измерения, сек";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(4, 124);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(123, 17);
            this.label11.TabIndex = 0;
            this.label11.Text = "Отклонение, м³/ч";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(168, 17);
            this.label7.TabIndex = 0;
            this.label7.Text = "Этал. расход (Qmr), м³/ч";
            // 
            // numericUpDown_MinMeasPoints
            // 
            this.numericUpDown_MinMeasPoints.Location = new System.Drawing.Point(471, 43);
            this.numericUpDown_MinMeasPoints.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numericUpDown_MinMeasPoints.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericUpDown_MinMeasPoints.Name = "numericUpDown_MinMeasPoints";
            this.numericUpDown_MinMeasPoints.Size = new System.Drawing.Size(67, 23);
            this.numericUpDown_MinMeasPoints.TabIndex = 3;
            this.numericUpDown_MinMeasPoints.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDown_MinMeasPoints.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // button_StopMeasuring
            // 
            this.button_StopMeasuring.Enabled = false;
            this.button_StopMeasuring.Image = GALDELIX.Forms.Properties.Resources.circle_red_x32_STOP1;
            this.button_StopMeasuring.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_StopMeasuring.Location = new System.Drawing.Point(130, 75);
            this.button_StopMeasuring.Name = "button_StopMeasuring";
            this.button_StopMeasuring.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.button_StopMeasuring.Size = new System.Drawing.Size(105, 41);
            this.button_StopMeasuring.TabIndex = 0;
            this.button_StopMeasuring.Text = "СТОП";
            this.button_StopMeasuring.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_StopMeasuring.UseVisualStyleBackColor = true;
            this.button_StopMeasuring.Click += new System.EventHandler(this.button_StopMeasuring_Click);
            // 
            // button_AddMeasPoint
            // 
            this.button_AddMeasPoint.Enabled = false;
            this.button_AddMeasPoint.Image = ((System.Drawing.Image)(resources.GetObject("button_AddMeasPoint.Image")));
            this.button_AddMeasPoint.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_AddMeasPoint.Location = new System.Drawing.Point(245, 610);
            this.button_AddMeasPoint.Name = "button_AddMeasPoint";
            this.button_AddMeasPoint.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.button_AddMeasPoint.Size = new System.Drawing.Size(142, 52);
            this.button_AddMeasPoint.TabIndex = 0;
            this.button_AddMeasPoint.Text = "Добавить";
            this.button_AddMeasPoint.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_AddMeasPoint.UseVisualStyleBackColor = true;
            this.button_AddMeasPoint.Click += new System.EventHandler(this.button_AddMeasPoint_Click);
            // 
            // button_StartMeasuring
            // 
            this.button_StartMeasuring.Image = GALDELIX.Forms.Properties.Resources.circle_green_x32_ПУСК1;
            this.button_StartMeasuring.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_StartMeasuring.Location = new System.Drawing.Point(10, 75);
            this.button_StartMeasuring.Name = "button_StartMeasuring";
            this.button_StartMeasuring.Padding = new System.Windows.Forms.Padding(5, 0, 10, 0);
            this.button_StartMeasuring.Size = new System.Drawing.Size(105, 41);
            this.button_StartMeasuring.TabIndex = 0;
            this.button_StartMeasuring.Text = "ПУСК";
            this.button_StartMeasuring.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button_StartMeasuring.UseVisualStyleBackColor = true;
            this.button_StartMeasuring.Click += new System.EventHandler(this.button_StartMeasuring_Click);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(296, 13);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(139, 17);
            this.label14.TabIndex = 0;
            this.label14.Text = "Период опроса, сек";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(253, 46);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(188, 17);
            this.label5.TabIndex = 0;
            this.label5.Text = "Минимальное кол-во точек";
            // 
            // timer1
            // 
            this.timer1.Interval = 250;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "Поверка UFG|*.ufgchk";
            this.saveFileDialog1.SupportMultiDottedExtensions = true;
            this.saveFileDialog1.Title = "Выберите файл для сохранения сведений о поверке UFG";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Поверка UFG|*.ufgchk";
            this.openFileDialog1.SupportMultiDottedExtensions = true;
            this.openFileDialog1.Title = "Выберите файл для загрузки сведений о поверке UFG";
            // 
            // Column_PointsTable_QetNom
            // 
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "N1";
            this.Column_PointsTable_QetNom.DefaultCellStyle = dataGridViewCellStyle8;
            this.Column_PointsTable_QetNom.HeaderText = "Q, м³/ч";
            this.Column_PointsTable_QetNom.Name = "Column_PointsTable_QetNom";
            this.Column_PointsTable_QetNom.ReadOnly = true;
            this.Column_PointsTable_QetNom.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_QetNom.ToolTipText = "Номинальное значение расхода";
            // 
            // Column_PointsTable_Qet
            // 
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "G7";
            this.Column_PointsTable_Qet.DefaultCellStyle = dataGridViewCellStyle9;
            this.Column_PointsTable_Qet.HeaderText = "Qmr, м³/ч";
            this.Column_PointsTable_Qet.Name = "Column_PointsTable_Qet";
            this.Column_PointsTable_Qet.ReadOnly = true;
            this.Column_PointsTable_Qet.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_Qet.ToolTipText = "Действительные значения расхода, воспроизводимые поверочной установкой в рабочих условиях расходомера";
            // 
            // Column_PointsTable_Qizm
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle10.Format = "G7";
            this.Column_PointsTable_Qizm.DefaultCellStyle = dataGridViewCellStyle10;
            this.Column_PointsTable_Qizm.HeaderText = "Qm, м³/ч";
            this.Column_PointsTable_Qizm.Name = "Column_PointsTable_Qizm";
            this.Column_PointsTable_Qizm.ReadOnly = true;
            this.Column_PointsTable_Qizm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_Qizm.ToolTipText = "Результаты измерений объёмного расхода расходомером";
            // 
            // Column_PointsTable_K
            // 
            this.Column_PointsTable_K.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle11.Format = "G7";
            this.Column_PointsTable_K.DefaultCellStyle = dataGridViewCellStyle11;
            this.Column_PointsTable_K.HeaderText = "K";
            this.Column_PointsTable_K.Name = "Column_PointsTable_K";
            this.Column_PointsTable_K.ReadOnly = true;
            this.Column_PointsTable_K.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_K.ToolTipText = "Корректирующий коэффициент";
            // 
            // Column_PointsTable_Nizm
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.Column_PointsTable_Nizm.DefaultCellStyle = dataGridViewCellStyle12;
            this.Column_PointsTable_Nizm.HeaderText = "N";
            this.Column_PointsTable_Nizm.Name = "Column_PointsTable_Nizm";
            this.Column_PointsTable_Nizm.ReadOnly = true;
            this.Column_PointsTable_Nizm.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_Nizm.ToolTipText = "Значения корректировочного коэффициента";
            this.Column_PointsTable_Nizm.Width = 45;
            // 
            // Column_PointsTable_RErrorP
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle13.Format = "N2";
            this.Column_PointsTable_RErrorP.DefaultCellStyle = dataGridViewCellStyle13;
            this.Column_PointsTable_RErrorP.HeaderText = "δ,%";
            this.Column_PointsTable_RErrorP.Name = "Column_PointsTable_RErrorP";
            this.Column_PointsTable_RErrorP.ReadOnly = true;
            this.Column_PointsTable_RErrorP.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_PointsTable_RErrorP.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_PointsTable_RErrorP.ToolTipText = "Относительные погрешности измерений объёмного расхода расходомером";
            this.Column_PointsTable_RErrorP.Width = 65;
            // 
            // Form_BP20_Check_Q_v2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1130, 668);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1150, 710);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1150, 710);
            this.Name = "Form_BP20_Check_Q_v2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Поверка по расходу (МП 208-055-2017)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_BP20_Check_Q_v2_FormClosing);
            this.Load += new System.EventHandler(this.Form_BP20_Check_Q_v2_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_EtalonR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_CheckingPoints)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MeasPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_CheckPointsN)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MeasuringNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_CheckPointNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Time_MM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Time_SS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_UpdatePeriod)).EndInit();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_MeasuringPoints)).EndInit();
            this.contextMenuStrip2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_MinMeasPoints)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Controls created by InitializeComponent; the code above reads and changes them by these
        /// names.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDown_CheckPointsN;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown_MinMeasPoints;
        private System.Windows.Forms.Button button_StopMeasuring;
        private System.Windows.Forms.Button button_StartMeasuring;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown numericUpDown_MeasPoints;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label_Flowrate_ErrorR;
        private System.Windows.Forms.Label label_Flowrate_ErrorA;
        private System.Windows.Forms.Label label_Flowrate_Measured;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label_Flowrate_Etalon;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label_Measure_Values;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label_MeasDuration;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox textBox_Conditions_H2;
        private System.Windows.Forms.TextBox textBox_Conditions_H1;
        private System.Windows.Forms.TextBox textBox_Conditions_T2;
        private System.Windows.Forms.TextBox textBox_Conditions_P2;
        private System.Windows.Forms.TextBox textBox_Conditions_T1;
        private System.Windows.Forms.TextBox textBox_Conditions_P1;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label24;
        /// <summary>
        /// Rows are check points: the row Tag holds the check point, and the Qizm and K cell Tags
        /// hold the averaged doubles.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView_CheckingPoints;
        /// <summary>
        /// Rows are samples of the current or viewed measurement; each row Tag holds its sample.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridView_MeasuringPoints;
        private System.Windows.Forms.NumericUpDown numericUpDown_Time_SS;
        private System.Windows.Forms.NumericUpDown numericUpDown_Time_MM;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numericUpDown_EtalonR;
        private System.Windows.Forms.TextBox textBox_EtalonName;
        private System.Windows.Forms.Button button_AddMeasPoint;
        /// <summary>
        /// Started by the auto-update handler when a measurement has enough data; its tick stops
        /// the measurement.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.NumericUpDown numericUpDown_UpdatePeriod;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.NumericUpDown numericUpDown_CheckPointNum;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label_CurFlowrate;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox checkBox_EnableMeasuringReplace;
        private System.Windows.Forms.NumericUpDown numericUpDown_MeasuringNum;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmi_ViewMeasure;
        private System.Windows.Forms.ToolStripMenuItem tsmi_DeleteMeasure;
        private System.Windows.Forms.ToolStripMenuItem tsmi_ClearDataOfPoint;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmi_ClearCheckPoints;
        private System.Windows.Forms.TextBox textBox_Qmax;
        private System.Windows.Forms.TextBox textBox_Qmin;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmi_SaveToFile;
        private System.Windows.Forms.ToolStripMenuItem tsmi_LoadFromFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem tsmi_WriteToDevice;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem tsmi_PrintProtocol;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tsmi_InsertCurValues;
        private System.Windows.Forms.ToolStripMenuItem tsmi_CopyCurValues;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_TableMeasuring_DateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_TableMeasuring_Q;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_TableMeasuring_Tm;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_TableMeasuring_Pm;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_QetNom;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_Qet;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_Qizm;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_K;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_Nizm;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_PointsTable_RErrorP;

        #endregion

    }
}
