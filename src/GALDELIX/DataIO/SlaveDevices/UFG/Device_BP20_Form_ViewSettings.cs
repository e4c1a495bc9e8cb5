/*
 * Shows a report of a BP-20 unit's settings and per-channel calibration tables read over the
 * device link, and prints it. After Load, a one-shot timer starts the device-report task, and its
 * completion fills the identity boxes and enables Read. Read then runs a sequence of steps: a
 * transport-write access check (asking for a password when refused), a read of the ISP address and
 * channel count, creation of a Device_UFG_Renladex_Hidden reached through the BP-20, and a chain
 * of read and transport-write tasks. Every task completion goes through one done handler on the UI
 * thread, which fills cells through each variable's Tag_1, starts the next task in
 * m_TasksForRead_Settings and unlocks the form at the end. The Cancel button's Enabled flag serves
 * as the "not cancelled" state that is checked between tasks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;

using GALDELIX.Dialogs;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// <para>Представляет функциональность диалогового окна окна просмотра настроек БП-20 для измерительного порта БП-20</para>
    /// </summary>
    [ASlaveDeviceInstrumentForm(
    SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune |
    SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.ResourceProvider |
    SoftwareApplicationEnum.CommercialUser | SoftwareApplicationEnum.SupportService |
    SoftwareApplicationEnum.DeviceCheck,
    "Настроечные параметры",
    "Отчёт по настроечным параметрам")]
    internal partial class Device_BP20_Form_ViewSettings : Form, GALDELIX.Forms.IPrintableForm
    {
        /// <summary>
        /// The device this form works on. It is null when the constructor gets any other
        /// SlaveDevice_v3 type, and Load dereferences it with no check.
        /// </summary>
        private Device_BP20_UFG_Ep m_Device_UFG_BP20;
        /// <summary>
        /// Set only while a read is under way. The done handler creates it once the ISP address and
        /// channel count have loaded and adds it to the BP-20's packet scheduler; unlocking removes
        /// it and sets it back to null.
        /// </summary>
        private Device_UFG_Renladex_Hidden m_Device_UFG_RenladexSmall;
        private System.Collections.Generic.SortedSet<uint> m_ExcludeVariablesFromBP20;
        /// <summary>
        /// Addresses dropped from the ISP settings list when the chain is built. Load fills it with
        /// three entries.
        /// </summary>
        private System.Collections.Generic.SortedSet<uint> m_ExcludeVariablesFromISP;

        /// <summary>
        /// Both transaction callbacks check this before marshalling to the UI thread. It is
        /// volatile because worker threads read it.
        /// </summary>
        private volatile bool mv_InvokeDisabled;
        /// <summary>
        /// Limit for failed disable-transport writes. The write is restarted while the fail count
        /// is below 3, and a message is shown once the count reaches 3.
        /// </summary>
        private readonly int m_MaxCntOfWriteFail = 3;
        /// <summary>
        /// Counts disable-transport writes that were not confirmed. It is reset to 0 whenever a
        /// completion confirms an enable or a disable write.
        /// </summary>
        private int m_CntOfWriteFailPasses;
        /// <summary>
        /// Identity request started by the first timer tick. Its result fills the four identity
        /// boxes and supplies the version string used to pick the hidden device's parameter map.
        /// </summary>
        private HPTask_DeviceReport m_Task_ReportBP20;
        /// <summary>
        /// Writes key index 1 of Var_EnableTransport with no password. In the chain it runs right
        /// after the BP-20 settings read.
        /// </summary>
        private HPTask_WriteSingleVariable m_Task_BP20_EnableTransport;
        private HPTask_WriteSingleVariable m_Task_BP20_DisableTransport;
        /// <summary>
        /// The first step of Read. It writes key index 0 of Var_EnableTransport with the last
        /// entered password, and a password-type failure opens the password dialog.
        /// </summary>
        private HPTask_WriteSingleVariable m_Task_BP20_CheckTransport;
        /// <summary>
        /// The channel-count variable at 0x30056. Its value decides how many calibration columns
        /// are shown and how many per-channel tasks are queued.
        /// </summary>
        private SlaveVar_Integer m_VarFor_NChannels;
        /// <summary>
        /// Copy of the BP-20 variable holding the ISP address; its value becomes the hidden
        /// device's Address.
        /// </summary>
        private SlaveVar_Integer m_VarFor_IspAddr;
        /// <summary>
        /// Reads common settings, the ISP address and diagnostics as the second access step. Load
        /// creates it only when that list is non-empty, and while it is null the first timer tick
        /// closes the form.
        /// </summary>
        private HPTask_ReadListOfVariables m_Task_ReadIspSettingsFromBP20;
        /// <summary>
        /// BP-20 variable copies whose values fill the settings table, in row order.
        /// </summary>
        private System.Collections.Generic.List<ASlaveVariable> m_VarsForRead_Settings_BP20;
        /// <summary>
        /// Hidden-device variable copies added to the settings table after the BP-20 rows.
        /// </summary>
        private System.Collections.Generic.List<ASlaveVariable> m_VarsForRead_Settings_ISP;
        /// <summary>
        /// The ordered task chain. The done handler looks up each finished task here by index to
        /// start the next one, and cancelling cuts the chain down to its last task.
        /// </summary>
        private System.Collections.Generic.List<HighPriorityTask> m_TasksForRead_Settings;
        /// <summary>
        /// Per-channel path-length, cosine and approximation-table reads. They are spliced into the
        /// chain between the ISP settings read and the disable-transport write.
        /// </summary>
        private System.Collections.Generic.List<HighPriorityTask> m_TasksForRead_Calibration;

        /// <summary>
        /// Set in Load and passed to every task, so that task events reach the auto-invoke
        /// handlers.
        /// </summary>
        private TransactionBeginEventDLG trBeginCallback;
        private TransactionDoneEventDLG trDoneCallback;
        /// <summary>
        /// Password given to the check and disable writes on each Read. It starts as a fixed
        /// default set in Load and is replaced by whatever the password dialog returns.
        /// </summary>
        private string m_LastPasswordStr;

        /// <summary>
        /// The owner cast to the main form. When the owner is of another type this is null, and the
        /// printer name is then neither read nor saved.
        /// </summary>
        private VK_UTSW_Ver8.FormMain m_mainFormRef;
        private bool m_FormClosing;
        /// <summary>
        /// Raised when the enable-transport write is confirmed and lowered when the disable write
        /// is confirmed. Unlocking forces it back to 0.
        /// </summary>
        private int LockFormCnt;

        /// <summary>
        /// Инициализация экземпляра класса
        /// </summary>
        public Device_BP20_Form_ViewSettings()
        {
            InitializeComponent();
        }

        private bool m_FormBusy
        {
            // True from a confirmed enable-transport write until the matching disable write or an
            // unlock.
            get { return LockFormCnt > 0; }
        }

        /// <summary>
        /// Инициализация экземпляра класса
        /// </summary>
        /// <param name="swApplicable">Режим работы ПО (представление информации на форме)</param>
        /// <param name="slaveDeviceRef">Ссылка на базовый объект ведомого устройства</param>
        public Device_BP20_Form_ViewSettings(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            // The as-cast leaves the field null for devices that are not BP-20. swApplicable is
            // not stored.
            m_Device_UFG_BP20 = slaveDeviceRef as Device_BP20_UFG_Ep;
        }

        /// <summary>
        /// Rebuilds the variable lists, both tables and the task chain for NChannels channels, then
        /// starts the first task. Called only from the completion handler, after
        /// m_Device_UFG_RenladexSmall has been created.
        /// </summary>
        private void _MakeTasksForReadValues(int NChannels, string bp20ver)
        {
            // The lists are cleared rather than replaced. This keeps m_TasksForRead_Settings the
            // same object that the done handler searches by index.
            if (m_TasksForRead_Settings == null)
                m_TasksForRead_Settings = new System.Collections.Generic.List<HighPriorityTask>();
            else
                m_TasksForRead_Settings.Clear();
            if (m_VarsForRead_Settings_BP20 == null)
                m_VarsForRead_Settings_BP20 = new List<ASlaveVariable>();
            else
                m_VarsForRead_Settings_BP20.Clear();
            if (m_VarsForRead_Settings_ISP == null)
                m_VarsForRead_Settings_ISP = new List<ASlaveVariable>();
            else
                m_VarsForRead_Settings_ISP.Clear();
            if (m_TasksForRead_Calibration == null)
                m_TasksForRead_Calibration = new List<HighPriorityTask>();
            else
                m_TasksForRead_Calibration.Clear();


            // Three BP-20 variables fetched by address. Each one is added only if found, so a
            // missing address just leaves out its row.
            ASlaveVariable varTimeFlagS = m_Device_UFG_BP20.GetVariableByAddress(0x3100E, true);
            ASlaveVariable varTimeFlagE = m_Device_UFG_BP20.GetVariableByAddress(0x3100F, true);
            ASlaveVariable var200035 = m_Device_UFG_BP20.GetVariableByAddress(0x301014, true);
            if (varTimeFlagS != null)
                m_VarsForRead_Settings_BP20.Add(varTimeFlagS);
            if (varTimeFlagE != null)
                m_VarsForRead_Settings_BP20.Add(varTimeFlagE);
            if (var200035 != null)
                m_VarsForRead_Settings_BP20.Add(var200035);

            // The output and range subgroups are appended in this order, which sets the row order
            // of the BP-20 part of the settings table. Null subgroups are skipped.
            if (m_Device_UFG_BP20.m_FreqOut1_Settings != null)
                for (int i = 0; i < m_Device_UFG_BP20.m_FreqOut1_Settings.VariablesCount; i++)
                    m_VarsForRead_Settings_BP20.Add(m_Device_UFG_BP20.m_FreqOut1_Settings.VariablesList[i].GetVariableCopy());

            if (m_Device_UFG_BP20.m_FreqOut2_Settings != null)
                for (int i = 0; i < m_Device_UFG_BP20.m_FreqOut2_Settings.VariablesCount; i++)
                    m_VarsForRead_Settings_BP20.Add(m_Device_UFG_BP20.m_FreqOut2_Settings.VariablesList[i].GetVariableCopy());

            if (m_Device_UFG_BP20.m_CurrentOut_Settings != null)
                for (int i = 0; i < m_Device_UFG_BP20.m_CurrentOut_Settings.VariablesCount; i++)
                    m_VarsForRead_Settings_BP20.Add(m_Device_UFG_BP20.m_CurrentOut_Settings.VariablesList[i].GetVariableCopy());

            if (m_Device_UFG_BP20.m_DiapSettings != null)
                for (int i = 0; i < m_Device_UFG_BP20.m_DiapSettings.VariablesCount; i++)
                    m_VarsForRead_Settings_BP20.Add(m_Device_UFG_BP20.m_DiapSettings.VariablesList[i].GetVariableCopy());

            // The ISP settings and the whole calibration table are built only when the hidden
            // device exists. Without it the chain still queues an ISP read with an empty list.
            if (m_Device_UFG_RenladexSmall != null)
            {
                SlaveVar_Float varDiametr = m_Device_UFG_RenladexSmall.m_DiameterOfPipeVar.GetVariableCopy() as SlaveVar_Float;
                ASlaveVariable varDy = m_Device_UFG_RenladexSmall.m_Pipe_CorrTVar.GetVariableCopy();
                ASlaveVariable varNdy = m_Device_UFG_RenladexSmall.m_Pipe_CorrPVar.GetVariableCopy();

                if (varDiametr != null)
                {
                    // The diameter copy gets a linear rescaler built from 1000 and 0 and
                    // two-decimal formatting before it is listed.
                    Rescaler_Float_Linear MyRescaler = new Rescaler_Float_Linear(1000, 0);
                    varDiametr.MyRescaler = MyRescaler;
                    varDiametr.FormatStr = "N2";
                    m_VarsForRead_Settings_ISP.Add(varDiametr);
                }

                if (varDy != null)
                    m_VarsForRead_Settings_ISP.Add(varDy);
                if (varNdy != null)
                    m_VarsForRead_Settings_ISP.Add(varNdy);

                if (m_Device_UFG_RenladexSmall.VarsFor_ParamsOfPS != null)
                {
                    var p = m_Device_UFG_RenladexSmall.VarsFor_ParamsOfPS.PressureKoeffSubgrp_Debug;

                    for (int i = 0; i < p.VariablesCount; i++)
                        m_VarsForRead_Settings_ISP.Add(p.VariablesList[i].GetVariableCopy());
                }

                if (m_Device_UFG_RenladexSmall.VarsFor_ParamsOfTermometer != null)
                {
                    var t = m_Device_UFG_RenladexSmall.VarsFor_ParamsOfTermometer.TemperKoeffSubgrp_Debug;

                    for (int i = 0; i < t.VariablesCount; i++)
                        m_VarsForRead_Settings_ISP.Add(t.VariablesList[i].GetVariableCopy());
                }

                // The calibration grid is rebuilt from scratch. Column 0 holds the row name and
                // columns 1..8 one channel each, so channel i is bound to cell i + 1.
                dataGridView_Calibration.Rows.Clear();
                
                if (m_Device_UFG_RenladexSmall.m_raysPathLengthSubgrp_Debug != null)
                {
                    var zeroRowEx = dataGridView_Calibration.Rows.Add( "Длина акустического канала, мм");
                    
                    Rescaler_Float_Linear MyRescaler = new Rescaler_Float_Linear(1000, 0);
                    var varList = new System.Collections.Generic.List<ASlaveVariable>();
                    // The loop stops at whichever is smaller, the subgroup size or NChannels. One
                    // rescaler instance is shared by every path-length copy.
                    for (int i = 0; i < m_Device_UFG_RenladexSmall.m_raysPathLengthSubgrp_Debug.VariablesCount && i < NChannels; i++)
                    {
                        SlaveVar_Float var = m_Device_UFG_RenladexSmall.m_raysPathLengthSubgrp_Debug.VariablesList[i].GetVariableCopy() as SlaveVar_Float;

                        if (var != null)
                        {
                            var.MyRescaler = MyRescaler;
                            var.MeasUnitStr = "мм";
                            var.FormatStr = "N2";
                            varList.Add(var);
                            var.Tag_1 = dataGridView_Calibration.Rows[zeroRowEx].Cells[i + 1];
                        }
                    }
                    
                    // The task is queued only when every one of the first NChannels copies is a
                    // float. For example, NChannels 4 with only 3 float copies gives 3 ≠ 4, so no
                    // task is queued and the row stays blank.
                    if (varList.Count == NChannels) //если все переменные корректны
                    {
                        var task = new HPTask_ReadListOfVariables(m_Device_UFG_RenladexSmall, varList, trBeginCallback, trDoneCallback);
                        m_TasksForRead_Calibration.Add(task);
                    }
                }
                
                if (m_Device_UFG_RenladexSmall.m_raysPathLengthSubgrp_Debug != null)
                {
                    // Cosine row. There is no type check here: each copy gets a cell and the task
                    // is always queued.
                    var zeroRowEx = dataGridView_Calibration.Rows.Add( "Косинус угла луча");

                    var varList = new System.Collections.Generic.List<ASlaveVariable>();
                    for (int i = 0; i < m_Device_UFG_RenladexSmall.m_raysCosLengthSubgrp_Debug.VariablesCount && i < NChannels; i++)
                    {
                        var var = m_Device_UFG_RenladexSmall.m_raysCosLengthSubgrp_Debug.VariablesList[i].GetVariableCopy();
                        varList.Add(var);
                        var.Tag_1 = dataGridView_Calibration.Rows[zeroRowEx].Cells[i + 1];
                    }

                    var task = new HPTask_ReadListOfVariables(m_Device_UFG_RenladexSmall, varList, trBeginCallback, trDoneCallback);
                    m_TasksForRead_Calibration.Add(task);
                }

                if (m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp != null)
                {
                    // _zeroRow is the index the first approximation row will receive, taken before
                    // those rows are added.
                    int _zeroRow = dataGridView_Calibration.Rows.Count;
                    int k = 0;
                    // Row names come from channel 0's table only. In offset/coefficient mode the
                    // input and output words in each name are replaced with speed and coefficient
                    // wording.
                    for (int i = k; i < m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[0].VariablesCount; i++)
                    {
                        string s = m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[0].VariablesList[i].Name;

                        if (rdbtn_OffsetsCoeffs.Checked)
                        {
                            s = s.Replace("Вход", "Скорость");
                            s = s.Replace("Выход", "Коэффициент");
                        }

                        dataGridView_Calibration.Rows.Add( s);
                    }

                    // One read task per channel, limited by NChannels and by the number of tables.
                    for (int caInd = 0; caInd < m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp.Length && caInd < NChannels; caInd++)
                    {
                        var varList = new List<ASlaveVariable>();
                        for (int i = 0; i < m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[caInd].VariablesCount; i++)
                        {
                            var var = m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[caInd].VariablesList[i].GetVariableCopy();
                            varList.Add(var);
                            // Because k is 0, every variable is bound to the cell at column caInd
                            // + 1, row _zeroRow + i. Each channel's table must therefore list its
                            // variables in the same order as channel 0's.
                            if (var is SlaveVar_Float || k == 0)
                                var.Tag_1 = dataGridView_Calibration[caInd + 1, _zeroRow + i - k];
                            if (var is SlaveVar_Integer && k == 1)
                                var.Tag_1 = dataGridView_Calibration.Columns[caInd + 1];
                            // Tag_2 records the display mode chosen when the chain is built.
                            // Rendering checks this tag instead of the radio buttons, so switching
                            // mode during a read takes effect only at the next Read.
                            var.Tag_2 = rdbtn_OffsetsCoeffs.Checked ? (object)rdbtn_OffsetsCoeffs : (object)rdbtn_Points;
                        }

                        var task = new HPTask_ReadListOfVariables(m_Device_UFG_RenladexSmall, varList, trBeginCallback, trDoneCallback);
                        m_TasksForRead_Calibration.Add(task);
                    }
                }
                
                // Walking backwards keeps the indexes valid while items are removed. Variables at
                // excluded addresses and those that cannot be read are dropped, and because rows
                // are added later they never appear.
                for (int i = m_VarsForRead_Settings_ISP.Count - 1; i >= 0; i--)
                    if (m_ExcludeVariablesFromISP.Contains(m_VarsForRead_Settings_ISP[i].LinearBeginAddress) || !m_VarsForRead_Settings_ISP[i].CanRead)
                        m_VarsForRead_Settings_ISP.RemoveAt(i);
            }

            // Chain order: BP-20 settings read, enable transport, ISP settings read, calibration
            // reads, disable transport. The disable write has to stay last, because both normal
            // completion and cancellation act on the last element.
            var taskMeasParams = new HPTask_ReadListOfVariables(m_Device_UFG_BP20, m_VarsForRead_Settings_BP20, trBeginCallback, trDoneCallback);
            m_TasksForRead_Settings.Add(taskMeasParams);
            m_TasksForRead_Settings.Add(m_Task_BP20_EnableTransport);
            var taskMeasParams_ISP = new HPTask_ReadListOfVariables(m_Device_UFG_RenladexSmall, m_VarsForRead_Settings_ISP, trBeginCallback, trDoneCallback);
            m_TasksForRead_Settings.Add(taskMeasParams_ISP);
            if (m_TasksForRead_Calibration.Count > 0)
                m_TasksForRead_Settings.AddRange(m_TasksForRead_Calibration);
            m_TasksForRead_Settings.Add(m_Task_BP20_DisableTransport);

            // Settings rows are added only after both lists are final, and each row binds its
            // value cell through Tag_1.
            dataGridView_Settings.Rows.Clear();

            for (int i = 0; i < m_VarsForRead_Settings_BP20.Count; i++)
                AddRowInTable_Settings(m_Device_UFG_BP20, m_VarsForRead_Settings_BP20[i]);

            for (int i = 0; i < m_VarsForRead_Settings_ISP.Count; i++)
                AddRowInTable_Settings(m_Device_UFG_RenladexSmall, m_VarsForRead_Settings_ISP[i]);
            
            // Column 0 always stays visible; column i is shown when i - 1 < NChannels. For
            // example, 4 channels show columns 1–4 and hide 5–8.
            for (int i = 1; i < dataGridView_Calibration.Columns.Count; i++)
                dataGridView_Calibration.Columns[i].Visible = i - 1 < NChannels;

            // Only the first task starts here. Each later task is started from the done handler
            // when the one before it completes.
            if (m_TasksForRead_Settings.Count > 0)
            {
                toolStripStatusLabel1.Text = "Чтение настроек...";
                m_TasksForRead_Settings[0].Start();
            }
        }

        /// <summary>
        /// Adds a settings row for slaveVar and binds its value cell through Tag_1. Returns the new
        /// row index, or -1 when the variable is sent to a text box instead.
        /// </summary>
        private int AddRowInTable_Settings(SlaveDevice_v3 deviceRef, ASlaveVariable slaveVar, string alternateName = null)
        {
            var id = -1;
            var toAdd = true;
            // Any BP-20 variable whose low 16 bits equal 0x0056 goes to the channel-count box, and
            // the hidden device's 0x32004 goes to the diameter box. Neither gets a table row.
            if (deviceRef == m_Device_UFG_BP20 && (slaveVar.LinearBeginAddress & 0xFFFF) == 0x0056)
            {
                slaveVar.Tag_1 = this.textBox_Channels;
                toAdd = false;
            }
            if (deviceRef == m_Device_UFG_RenladexSmall && slaveVar.LinearBeginAddress == 0x32004)
            {
                slaveVar.Tag_1 = this.textBox_Dy;
                toAdd = false;
            }

            if (toAdd)
            {
                // The value cell starts empty. The row header shows a 1-based number and a tooltip
                // with the address as eight hex digits; for example, 0x30056 shows "0x00030056".
                id = dataGridView_Settings.Rows.Add( slaveVar.Name, null, slaveVar.MeasUnitStr);
                dataGridView_Settings.Rows[id].HeaderCell.Value = (id + 1).ToString();
                dataGridView_Settings.Rows[id].HeaderCell.ToolTipText = "0x" + slaveVar.LinearBeginAddress.ToString("X8");
                dataGridView_Settings.Rows[id].Cells[this.Column_Settings_Name.Index].ToolTipText = slaveVar.Name;
                slaveVar.Tag_1 = dataGridView_Settings.Rows[id].Cells[this.Column_Settings_Value.Index];
            }

            return id;
        }

        private void Device_BP20_Form_ViewSettings_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, which has no device.
            if (this.DesignMode) return;
            
            // Offset/coefficient display is the default mode.
            this.rdbtn_OffsetsCoeffs.Checked = true;
            this.rdbtn_Points.Checked = !this.rdbtn_OffsetsCoeffs.Checked;
            this.m_mainFormRef = this.Owner as VK_UTSW_Ver8.FormMain;
            this.m_LastPasswordStr = "123456";

            m_ExcludeVariablesFromBP20 = new SortedSet<uint>();
            m_ExcludeVariablesFromISP = new SortedSet<uint>();
            // Three hidden-device addresses left out of the settings report.
            m_ExcludeVariablesFromISP.Add(0x32183);
            m_ExcludeVariablesFromISP.Add(0x321A0);
            m_ExcludeVariablesFromISP.Add(0x3219E);

            trBeginCallback = TransactionBeginEvent_AutoInvoke;
            trDoneCallback = TransactionDoneEvent_AutoInvoke;

            m_Task_ReportBP20 = m_Device_UFG_BP20.GetDeviceReportTask(new TransactionBeginEventDLG(TransactionBeginEvent_AutoInvoke),
                                                                       new TransactionDoneEventDLG(TransactionDoneEvent_AutoInvoke));
            // Assigned through the property. Enable writes key index 1 of ValuesMap; check and
            // disable write key index 0.
            this.Task_BP20_EnableTransport_1 = new HPTask_WriteSingleVariable(m_Device_UFG_BP20,
                                                                            m_Device_UFG_BP20.Var_EnableTransport,
                                                                            m_Device_UFG_BP20.Var_EnableTransport.ValuesMap.Keys[1], null,
                                                                            trBeginCallback, trDoneCallback);
            m_Task_BP20_CheckTransport = new HPTask_WriteSingleVariable(m_Device_UFG_BP20,
                                                                            m_Device_UFG_BP20.Var_EnableTransport,
                                                                            m_Device_UFG_BP20.Var_EnableTransport.ValuesMap.Keys[0], null,
                                                                            trBeginCallback, trDoneCallback);
            // Same variable and value as the access check. Its password is the one held at load
            // time until a read starts; each read then applies the latest password to it as well.
            m_Task_BP20_DisableTransport = new HPTask_WriteSingleVariable(m_Device_UFG_BP20,
                                                                            m_Device_UFG_BP20.Var_EnableTransport,
                                                                            m_Device_UFG_BP20.Var_EnableTransport.ValuesMap.Keys[0],
                                                                            m_LastPasswordStr,
                                                                            trBeginCallback, trDoneCallback);

            // Builds the variable list for the second access step. Common-setting copies and the
            // ISP address are included only when common settings exist, followed by the
            // diagnostics.
            System.Collections.Generic.List<ASlaveVariable> varList = new List<ASlaveVariable>();
            if (m_Device_UFG_BP20.m_CommonSettings != null)
            {
                for (int i = 0; i < m_Device_UFG_BP20.m_CommonSettings.VariablesCount; i++)
                {
                    ASlaveVariable var = m_Device_UFG_BP20.m_CommonSettings.VariablesList[i].GetVariableCopy();
                    varList.Add(var);
                }

                if (m_Device_UFG_BP20.Var_IspAddress != null)
                {
                    m_VarFor_IspAddr = m_Device_UFG_BP20.Var_IspAddress.GetVariableCopy() as SlaveVar_Integer;
                    varList.Add(m_VarFor_IspAddr);
                }
            }
            if (m_Device_UFG_BP20.m_DiagnosticVars != null)
            {
                for (int i = 0; i < m_Device_UFG_BP20.m_DiagnosticVars.VariablesCount; i++)
                {
                    ASlaveVariable var = m_Device_UFG_BP20.m_DiagnosticVars.VariablesList[i].GetVariableCopy();
                    varList.Add(var);
                    // The channel count is picked out of the diagnostics by its full address,
                    // 0x30056.
                    if (var.LinearBeginAddress == 0x30056)
                        m_VarFor_NChannels = var as SlaveVar_Integer;
                }
            }
            else
            {
                // When there is no diagnostic group the count is fetched directly. If that lookup
                // fails, m_VarFor_NChannels stays null, and the ISP read then ends in an unlock
                // instead of a chain.
                m_VarFor_NChannels = m_Device_UFG_BP20.GetVariableByAddress(0x30056, true) as SlaveVar_Integer;
                varList.Add(m_VarFor_NChannels);
            }

            if (varList.Count > 0)
                m_Task_ReadIspSettingsFromBP20 = new HPTask_ReadListOfVariables(m_Device_UFG_BP20, varList, trBeginCallback, trDoneCallback);


            // The Tag tells the tick what to do: a task means start it, null means close with OK,
            // and the Cancel button means close. The designer sets a 500 ms interval, so the
            // report request goes out about half a second after load.
            timer1.Tag = m_Task_ReportBP20;
            timer1.Start();
        }

        /// <summary>
        /// m_Device_UFG_RenladexSmall is null here when no read is in progress.
        /// </summary>
        private void Device_BP20_Form_ViewSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If a read is in progress, the hidden device is removed from the BP-20 scheduler as
            // the form closes.
            m_Device_UFG_BP20.PacketShedulerRef.RemoveSlaveDevice_Begin(m_Device_UFG_RenladexSmall);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer tim = (System.Windows.Forms.Timer)sender;
            // Stopped first, which makes the timer one-shot: each Tag value acts once, and a
            // further tick needs another Start.
            tim.Stop();

            // This is checked before the Tag, so without the access-check read task not even the
            // report is requested.
            if (m_Task_ReadIspSettingsFromBP20 == null)
            {
                MessageBox.Show("Чтение настроек недоступно");
                this.Close();
                return;
            }
            
            if (tim.Tag == null)   //Close
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            
            if (tim.Tag is HighPriorityTask) //Start process
            {
                HighPriorityTask task = tim.Tag as HighPriorityTask;

                // When the check task is started from the timer, it first gets the latest
                // password.
                if (task == m_Task_BP20_CheckTransport)
                {
                    m_Task_BP20_CheckTransport.PasswordStr = m_LastPasswordStr;
                    toolStripStatusLabel1.Text = "Проверка доступности чтения настроек (1)...";
                }

                if (task == m_Task_ReadIspSettingsFromBP20)
                {
                    toolStripStatusLabel1.Text = "Проверка доступности чтения настроек (2)...";
                }

                task.Start();
            }
            
            if (tim.Tag == this.button_Cancel) //Close
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            
            // Cleared so that the Tag does not act again.
            tim.Tag = null;
        }

        /// <summary>
        /// Runs on whichever thread raised the event. It re-invokes itself synchronously on the UI
        /// thread, where only the report task changes the status text.
        /// </summary>
        private void TransactionBeginEvent_AutoInvoke(object sender, TransactionBeginEventArgs args)
        {
            if (this.Disposing || this.IsDisposed || mv_InvokeDisabled)
                return;

            if (this.InvokeRequired)
            {
                if (!mv_InvokeDisabled)
                    this.Invoke(new TransactionBeginEventDLG(TransactionBeginEvent_AutoInvoke), new object[] { sender, args });
            }
            else
            {
                if (args.TrObject == this.m_Task_ReportBP20)
                {
                    toolStripStatusLabel1.Text = "Запрос сведений об устройстве...";
                }
            }
        }
        /// <summary>
        /// Every task completion arrives here. Invoke blocks the worker thread until the UI-thread
        /// pass has finished.
        /// </summary>
        private void TransactionDoneEvent_AutoInvoke(object sender, TransactionCompletedEventArgs args)
        {
            // Exceptions thrown in the body reach the empty catch at the end. The rest of that
            // completion's handling is then skipped, including starting the next task and
            // unlocking.
            try
            {
                if (this.Disposing || this.IsDisposed || mv_InvokeDisabled)
                    return;

                if (this.InvokeRequired)
                {
                    if (!mv_InvokeDisabled)
                        this.Invoke(new TransactionDoneEventDLG(TransactionDoneEvent_AutoInvoke), new object[] { sender, args });
                }
                else
                {
                    // When set during this pass, the buttons are restored and the hidden device is
                    // removed at the end.
                    bool toUnlock = false;
                    // Report done: the identity boxes are filled and the unlock enables Read.
                    // Print copies Cancel's state, which is still disabled at this point, so Print
                    // stays off.
                    if (this.m_Task_ReportBP20 == args.TrObject)
                    {
                        toolStripStatusLabel1.Text = "Cведения об устройстве получены";
                        toUnlock = true;

                        textBox_Device.Text = m_Task_ReportBP20.DeviceName;
                        textBox_SerNum.Text = m_Task_ReportBP20.DeviceSerialNum;
                        textBox_FWVersion.Text = m_Task_ReportBP20.DeviceMtrFWVer;
                        textBox_Model.Text = m_Task_ReportBP20.DeviceNonMtrFWVer;
                    }

                    if (this.m_Task_BP20_CheckTransport == args.TrObject)
                    {
                        toUnlock = true;

                        // Any of these three results counts as access refused.
                        if (m_Task_BP20_CheckTransport.LastTransactionResult == TransactionResult.InvalidPassword ||
                            m_Task_BP20_CheckTransport.LastTransactionResult == TransactionResult.PasswordIsOutOfDate ||
                            m_Task_BP20_CheckTransport.LastTransactionResult == TransactionResult.ProtocolException)
                        {
                            FormEnterPassword frm = new FormEnterPassword(20, "Введите метрологический пароль");
                            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // OK stores the new password and runs Read again, which restarts
                                // the check with that password; the form stays locked. Cancel
                                // clears the status and unlocks.
                                m_LastPasswordStr = frm.M_RetPassword;
                                button_ReadValues_Click(this.button_ReadValues, EventArgs.Empty);
                                toUnlock = false;
                            }
                            else
                                toolStripStatusLabel1.Text = null;
                        }
                        else if (m_Task_BP20_CheckTransport.LastTransactionResult == TransactionResult.Done)
                        {
                            toUnlock = false;

                            // Access granted, so the second step reads the ISP address and channel
                            // count.
                            m_Task_ReadIspSettingsFromBP20.Start();
                        }
                    }

                    if (m_Task_ReadIspSettingsFromBP20 == args.TrObject)
                    {
                        // A BadAnswer restarts this read with no retry limit. Other results go on
                        // only if both the ISP address and the channel count loaded; otherwise
                        // the form unlocks.
                        if (m_Task_ReadIspSettingsFromBP20.LastTransactionResult == TransactionResult.BadAnswer)
                            m_Task_ReadIspSettingsFromBP20.Start();
                        else
                        if (m_VarFor_IspAddr != null && m_VarFor_NChannels != null && m_VarFor_IspAddr.IsLoaded && m_VarFor_NChannels.IsLoaded)
                        {
                            // The channel-count box is filled here, before the chain exists.
                            this.textBox_Channels.Text = m_VarFor_NChannels.GetFormattedValue();

                            int devAddr = m_VarFor_IspAddr.GetAsInt32;
                            string ver = m_Device_UFG_BP20.UsedMapOfParamsVersion;

                            // Version source: the report's non-metrological firmware version when
                            // the report task exists. Otherwise the BP-20 map version is cut to
                            // two parts, for example "2.59.1" becomes "2.59".
                            if (m_Task_ReportBP20 != null)
                                ver = m_Task_ReportBP20.DeviceNonMtrFWVer;
                            else
                            {
                                string[] vers = ver.Split('.');
                                if (vers.Length >= 2)
                                    ver = vers[0] + "." + vers[1];
                            }

                            m_Device_UFG_RenladexSmall = new Device_UFG_Renladex_Hidden();
                            m_Device_UFG_RenladexSmall.Address = (ushort)devAddr;
                            m_Device_UFG_RenladexSmall.TranslatorDevice = m_Device_UFG_BP20;
                            m_Device_UFG_RenladexSmall.ModbusProtocol = m_Device_UFG_BP20.ModbusProtocol;
                            m_Device_UFG_RenladexSmall.GetSupportedFWVersions();
                            // Map choice: 2.48 and 2.59 use 2.30; 3.26, 3.31 and 3.34 use 2.43;
                            // any other version uses 2.50.
                            string usedVer = "2.50";
                            if (ver == "2.48" || ver == "2.59")
                                usedVer = "2.30";
                            if (ver == "3.26" || ver == "3.31" || ver == "3.34")
                                usedVer = "2.43";
                            m_Device_UFG_RenladexSmall.SetMapOfParamsVersionToUse(usedVer, m_Device_UFG_BP20.Applicable);
                            // The hidden device is registered with the scheduler before its tasks
                            // are built. The handler then blocks the UI thread for one second.
                            m_Device_UFG_BP20.PacketShedulerRef.AddSlaveDevice_Begin(m_Device_UFG_RenladexSmall);
                            System.Threading.Thread.Sleep(1000);

                            _MakeTasksForReadValues(m_VarFor_NChannels.GetAsInt32, ver);
                        }
                        else
                            toUnlock = true;
                    }

                    // toFinish becomes true only when this completion confirms an enable or
                    // disable write.
                    bool toFinish = false;

                    // After a confirmed enable write the lock count goes up. The chain moves on
                    // below whether or not the write was confirmed.
                    if (m_Task_BP20_EnableTransport == args.TrObject)
                    {
                        toFinish = m_Device_UFG_BP20.Var_EnableTransport.IsWrited;

                        if (toFinish)
                        {
                            this.LockFormCnt += 1;
                            toolStripStatusLabel1.Text = "Чтение настроек измерительных каналов...";
                        }
                    }
                    // A confirmed disable write unlocks the form. An unconfirmed one is restarted
                    // while the fail count is below the limit: the first and second failures
                    // restart it, and the third does not and leads to the message below.
                    if (this.m_Task_BP20_DisableTransport == args.TrObject)
                    {
                        toFinish = this.m_Task_BP20_DisableTransport.VarToWrite.IsWrited;
                        if (toFinish)
                        {
                            this.LockFormCnt -= 1;
                            toUnlock = true;
                        }
                        else
                        {
                            m_CntOfWriteFailPasses++;
                            if (m_CntOfWriteFailPasses < m_MaxCntOfWriteFail)
                                m_Task_BP20_DisableTransport.Start();
                        }
                    }
                    if (args.TrObject is HighPriorityTask)
                    {
                        HighPriorityTask task = args.TrObject as HighPriorityTask;
                        // Tasks outside the chain (report, check, ISP-address read) give -1 and
                        // skip this block.
                        int taskInd = m_TasksForRead_Settings == null ? -1 : m_TasksForRead_Settings.IndexOf(task);
                        if (taskInd >= 0)
                        {
                            // Only successful reads are rendered. A failed read still advances the
                            // chain.
                            if ((task is HPTask_ReadListOfVariables) && args.TrResult == TransactionResult.Done)
                            {
                                var htask = task as HPTask_ReadListOfVariables;

                                // Takes the names of the first three variables in channel 0's
                                // approximation table; the second and third are cut at their first
                                // space to act as prefixes. This needs the hidden device and runs
                                // for every successful chain read, including the BP-20 settings
                                // read.
                                string linPointNumber_Name = m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[0].VariablesList[0].Name;
                                string inpPoint_Name = m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[0].VariablesList[1].Name;
                                inpPoint_Name = inpPoint_Name.Remove(inpPoint_Name.IndexOf(' '));
                                string outPoint_Name = m_Device_UFG_RenladexSmall.m_TableOfAproxFlowSubgrp[0].VariablesList[2].Name;
                                outPoint_Name = outPoint_Name.Remove(outPoint_Name.IndexOf(' '));

                                // The point count: the first integer variable whose name starts
                                // with the count name, or null.
                                var linPointNumber = htask.SlaveVariablesList
                                    .DefaultIfEmpty()
                                    .FirstOrDefault(x => x is SlaveVar_Integer && x.Name.StartsWith(linPointNumber_Name));
                                var inpPointList = htask.SlaveVariablesList
                                    .Where(x => x is SlaveVar_Float && x.Name.StartsWith(inpPoint_Name))
                                    .ToList();
                                var outPointList = htask.SlaveVariablesList
                                    .Where(x => x is SlaveVar_Float && x.Name.StartsWith(outPoint_Name))
                                    .ToList();
                                // Offset mode applies only when a count variable is present and
                                // was tagged with the offset radio button at build time. Settings
                                // reads have no count variable, so they render plain formatted
                                // values.
                                bool modeOffsetCoeffs = linPointNumber != null && this.rdbtn_OffsetsCoeffs == linPointNumber.Tag_2;
                                float[] lastOffsetCoeff = null;
                                for (int i = 0; i < htask.SlaveVariablesList.Count; i++)
                                {
                                    var dgvc = htask.SlaveVariablesList[i].Tag_1 as DataGridViewCell;

                                    if (dgvc != null)
                                    {
                                        if (modeOffsetCoeffs)
                                        {
                                            // cnt is the number of points in use. The output list
                                            // is walked in order, so lastOffsetCoeff always holds
                                            // the previous segment.
                                            int cnt = (ushort)linPointNumber.GetValueObj();
                                            if (outPointList.Contains(htask.SlaveVariablesList[i]))
                                            {
                                                int ind = outPointList.IndexOf(htask.SlaveVariablesList[i]);

                                                // The input cell at the same index gets the offset,
                                                // so input variables are not rendered on their own
                                                // in this mode.
                                                var v = inpPointList[ind].Tag_1 as DataGridViewCell; //speed

                                                // Segment slope: points (2, 1.0) and (6, 1.2) give k
                                                // = 0.2 / 4 = 0.05. The input cell shows 1.000000
                                                // and the output cell 0.050000.
                                                if (ind < cnt - 1)
                                                {
                                                    float x1 = (float)inpPointList[ind].GetValueObj();
                                                    float y1 = (float)outPointList[ind].GetValueObj();
                                                    float x2 = (float)inpPointList[ind + 1].GetValueObj();
                                                    float y2 = (float)outPointList[ind + 1].GetValueObj();
                                                    float k = (y2 - y1) / (x2 - x1);
                                                    lastOffsetCoeff = new float[2] { y1, k };
                                                    v.Value = y1.ToString("N6");
                                                    dgvc.Value = k.ToString("N6");
                                                }
                                                else if (ind == cnt - 1)
                                                {
                                                    // The last used point repeats the offset and slope
                                                    // of the segment that ends at it.
                                                    v.Value = lastOffsetCoeff[0].ToString("N6");
                                                    dgvc.Value = lastOffsetCoeff[1].ToString("N6");
                                                }
                                                else
                                                {
                                                    // Points beyond the count show a dash in both cells.
                                                    v.Value = "-";
                                                    dgvc.Value = "-";
                                                }
                                            }
                                            else if (htask.SlaveVariablesList[i] == linPointNumber)
                                            {
                                                // The count cell shows cnt as a plain integer.
                                                dgvc.Value = cnt.ToString();
                                            }


                                        }
                                        else
                                            dgvc.Value = htask.SlaveVariablesList[i].GetFormattedValue();
                                    }
                                    else
                                    {
                                        // Targets that are not cells: labels and text boxes get
                                        // the formatted value, and integer variables bound to a
                                        // column store it in that column's Tag.
                                        var labelTag = htask.SlaveVariablesList[i].Tag_1 as Label;
                                        var tbTag = htask.SlaveVariablesList[i].Tag_1 as TextBox;
                                        if (labelTag != null)
                                            labelTag.Text = htask.SlaveVariablesList[i].GetFormattedValue();
                                        if (tbTag != null)
                                            tbTag.Text = htask.SlaveVariablesList[i].GetFormattedValue();
                                        var dgvcTag = htask.SlaveVariablesList[i].Tag_1 as DataGridViewColumn;
                                        if (dgvcTag != null && htask.SlaveVariablesList[i] is SlaveVar_Integer)
                                            dgvcTag.Tag = htask.SlaveVariablesList[i].GetFormattedValue();
                                    }
                                }
                            }

                            // At the last task the form unlocks. The status says finished if
                            // Cancel is still enabled, and interrupted if it was pressed.
                            if (taskInd == m_TasksForRead_Settings.Count - 1)
                            {
                                toUnlock = true;
                                toolStripStatusLabel1.Text = this.button_Cancel.Enabled ? "Чтение настроек завершено" : "Чтение настроек прервано";
                            }
                            else if (!button_Cancel.Enabled)
                            {
                                // After a cancel, the chain is cut to its last element when that
                                // is a write task (the disable-transport write), so transport is
                                // turned off before the unlock. Otherwise the form unlocks at
                                // once.
                                var lastTask = m_TasksForRead_Settings[m_TasksForRead_Settings.Count - 1] as HPTask_WriteSingleVariable;
                                m_TasksForRead_Settings.Clear();

                                if (lastTask != null)
                                {
                                    m_TasksForRead_Settings.Add(lastTask);
                                    taskInd = 0;
                                    lastTask.Start();
                                }
                                else
                                    toUnlock = true;
                            }
                            else
                            {
                                // With no cancel, the next task in the chain starts.
                                m_TasksForRead_Settings[taskInd + 1].Start();
                            }
                        }
                    }

                    // A confirmed write resets the fail count. At the limit the status is cleared
                    // and a message reports that some operations were not done.
                    if (toFinish)
                        m_CntOfWriteFailPasses = 0;
                    else if (m_CntOfWriteFailPasses >= m_MaxCntOfWriteFail)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.None;
                        toolStripStatusLabel1.Text = null;
                        MessageBox.Show("Некоторые операции не выполнены");
                    }
                    if (toUnlock)
                    {
                        // The hidden device is taken off the scheduler, with a one-second pause
                        // before the reference is dropped.
                        if (m_Device_UFG_RenladexSmall != null)
                        {
                            m_Device_UFG_BP20.PacketShedulerRef.RemoveSlaveDevice_Begin(m_Device_UFG_RenladexSmall);
                            System.Threading.Thread.Sleep(1000);
                            m_Device_UFG_RenladexSmall = null;
                        }

                        // Print is enabled only when the read ran to its end without a cancel.
                        // Cancel is then disabled and Read enabled.
                        this.button_Print.Enabled = this.button_Cancel.Enabled;
                        this.button_Cancel.Enabled = false;
                        this.button_ReadValues.Enabled = true;
                        LockFormCnt = 0;
                    }
                }
            }
            catch (Exception)
            { }
        }

        private void button_Print_Click(object sender, EventArgs e)
        {
            // The preview dialog gets its layout by calling back into this form's IPrintableForm
            // members.
            GALDELIX.Forms.Form_PrintAndPreview frmPAP = new Forms.Form_PrintAndPreview(this);
            frmPAP.ShowDialog();
        }

        #region IPrintableForm Members

        System.Collections.Generic.IList<GALDELIX.Forms.APrintableTask_R1> GALDELIX.Forms.IPrintableForm.GetPrintingTasks_R1(System.Drawing.RectangleF _pageBounds_mm, out System.Drawing.RectangleF printableArea_mm)
        {
            // If creating Times New Roman throws, the form's font is used instead. Only its family
            // is used below.
            System.Drawing.Font fTimes = this.Font;
            try
            {
                fTimes = new System.Drawing.Font("Times New Roman", 10);
            }
            catch { }

            System.Drawing.Font fTitle = new System.Drawing.Font(fTimes.FontFamily, 14);
            System.Drawing.Font fText = new System.Drawing.Font(fTimes.FontFamily, 10);
            int calColCnt = 0;
            for (int i = 0; i < dataGridView_Calibration.Columns.Count; i++)
                if (dataGridView_Calibration.Columns[i].Visible)
                    calColCnt++;

            // The count of visible columns includes the name column: 8 or more gives 8 pt, 6–7
            // gives 9, 4–5 gives 10, 3 or fewer gives 12. For example, 4 channels make 5 columns
            // and 10 pt; 8 channels make 9 columns and 8 pt.
            float calTableFontSize = 8;
            if (calColCnt <= 7)
                calTableFontSize = 9;
            if (calColCnt <= 5)
                calTableFontSize = 10;
            if (calColCnt <= 3)
                calTableFontSize = 12;
            System.Drawing.Font fCalTable = new System.Drawing.Font(fTimes.FontFamily, calTableFontSize);
            // 20 mm margins on every side. An A4 page of 210 × 297 mm gives an area from (20, 20)
            // to (190, 277).
            printableArea_mm = System.Drawing.RectangleF.FromLTRB(this.PrnAreaLeft_mm, this.PrnAreaTop_mm, _pageBounds_mm.Width - this.PrnAreaRight_mm, _pageBounds_mm.Height - this.PrnAreaBotton_mm);
            List<GALDELIX.Forms.APrintableTask_R1> retList = new List<GALDELIX.Forms.APrintableTask_R1>();
            // The title carries today's date as a long date string in the current culture.
            string title = "Таблица настроечных параметров от " + DateTime.Today.ToLongDateString();
            string deviceInfo = string.Format("Расходомер-счётчик газа Turbo Flow UFG-F зав. номер {0}", textBox_SerNum.Text);
            string dy_info = string.Format("Внутренний диаметр корпуса УПР, мм: {0}", textBox_Dy.Text);
            string cntOfChannels_Info = string.Format("Количество акустических каналов: {0}", textBox_Channels.Text);
            string settingsTableCaption = label8.Text;
            string calibrationTableCaption = label7.Text;

            // Each element is placed relative to prevTask. Only the title has no predecessor, so
            // it starts at the top of the printable area and everything after it goes below the
            // previous element.
            GALDELIX.Forms.APrintableTask_R1 prevTask = null;
            // The title is centred horizontally; the elements after it start at the left edge.
            GALDELIX.Forms.PrintableTask_TextLine_R1 titleText = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, title, 0, 0, float.NaN, float.NaN, prevTask);
            titleText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.CenterPrnArea;
            if (prevTask == null)
                titleText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                titleText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(titleText);
            prevTask = titleText;

            // Print order: title, device line, diameter, channel count, the caption from label8,
            // the calibration grid, the caption from label7, then the settings grid.
            GALDELIX.Forms.PrintableTask_TextLine_R1 deviceInfoText = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, deviceInfo, 0, 2, float.NaN, float.NaN, prevTask);
            deviceInfoText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            if (prevTask == null)
                deviceInfoText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                deviceInfoText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(deviceInfoText);
            prevTask = deviceInfoText;

            GALDELIX.Forms.PrintableTask_TextLine_R1 dy_info_Text = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, dy_info, 0, 0, float.NaN, float.NaN, prevTask);
            dy_info_Text.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            if (prevTask == null)
                dy_info_Text.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                dy_info_Text.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(dy_info_Text);
            prevTask = dy_info_Text;

            GALDELIX.Forms.PrintableTask_TextLine_R1 cntOfChannels_InfoText = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, cntOfChannels_Info, 0, 0, float.NaN, float.NaN, prevTask);
            cntOfChannels_InfoText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            if (prevTask == null)
                cntOfChannels_InfoText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                cntOfChannels_InfoText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(cntOfChannels_InfoText);
            prevTask = cntOfChannels_InfoText;

            GALDELIX.Forms.PrintableTask_TextLine_R1 settingsTableCaptionText = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, settingsTableCaption, 0, 3, float.NaN, float.NaN, prevTask);
            settingsTableCaptionText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            if (prevTask == null)
                settingsTableCaptionText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                settingsTableCaptionText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(settingsTableCaptionText);
            prevTask = settingsTableCaptionText;

            // The calibration grid uses the column-dependent font size with bold headers.
            GALDELIX.Forms.PrintableTask_DataGridView_R1 calibratingTableText = new GALDELIX.Forms.PrintableTask_DataGridView_R1(fCalTable, null, this.dataGridView_Calibration, 0, 0.5F, float.NaN, float.NaN, 0.2f, prevTask, true);
            calibratingTableText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            calibratingTableText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            calibratingTableText.ColumnsHeadersFont = new System.Drawing.Font(calibratingTableText.TextFont, System.Drawing.FontStyle.Bold);
            retList.Add(calibratingTableText);
            
            prevTask = calibratingTableText;

            GALDELIX.Forms.PrintableTask_TextLine_R1 calibratingTableCaptionText = new GALDELIX.Forms.PrintableTask_TextLine_R1(fTitle, calibrationTableCaption, 0, 3, float.NaN, float.NaN, prevTask);
            calibratingTableCaptionText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            if (prevTask == null)
                calibratingTableCaptionText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            else
                calibratingTableCaptionText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            retList.Add(calibratingTableCaptionText);
            prevTask = calibratingTableCaptionText;

            GALDELIX.Forms.PrintableTask_DataGridView_R1 settingsTableText = new GALDELIX.Forms.PrintableTask_DataGridView_R1(fText, null, this.dataGridView_Settings, 0, 0.5F, float.NaN, float.NaN, 0.2f, prevTask, true);
            settingsTableText.OffsetMode_H = GALDELIX.Forms.ObjectOffsetMode.BeginPrnArea;
            settingsTableText.OffsetMode_V = GALDELIX.Forms.ObjectOffsetMode.PrevObject_Far;
            settingsTableText.ColumnsHeadersFont = new System.Drawing.Font(settingsTableText.TextFont, System.Drawing.FontStyle.Bold);
            settingsTableText.ModeOfColumnWidth = GALDELIX.Forms.ModeOfColumnsWidth_ForTable.ColumnsIndividually;
            // Width entries 0, 2 and 3 are fixed at 15, 30 and 20 mm. Entry 1 sizes itself to all
            // its cells and wraps onto several lines.
            settingsTableText.ColumnsWidthInfo[0].Mode = GALDELIX.Forms.ModeOfColumnWidth.Fixed;
            settingsTableText.ColumnsWidthInfo[0].FixedWidth_mm = 15;
            settingsTableText.ColumnsWidthInfo[2].Mode = GALDELIX.Forms.ModeOfColumnWidth.Fixed;
            settingsTableText.ColumnsWidthInfo[2].FixedWidth_mm = 30;
            settingsTableText.ColumnsWidthInfo[3].Mode = GALDELIX.Forms.ModeOfColumnWidth.Fixed;
            settingsTableText.ColumnsWidthInfo[3].FixedWidth_mm = 20;
            settingsTableText.ColumnsWidthInfo[1].Mode = GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_MultiLine;
            retList.Add(settingsTableText);
            if (retList.Count == 0)
                return null;

            return retList;
        }

        string GALDELIX.Forms.IPrintableForm.PrintDocumentName
        {
            // The document name is built from the device name and serial number, both of which are
            // empty until the report arrives.
            get { return string.Format("Таблица настроечных параметров_{0}_{1}", this.textBox_Device.Text, this.textBox_SerNum.Text); }
        }

        string GALDELIX.Forms.IPrintableForm.LastUsedPrinterName
        {
            get
            {
                // The printer name is kept in the main form's settings so it can be reused the
                // next time.
                if (m_mainFormRef == null || m_mainFormRef.m_MySettings == null)
                    return null;

                return m_mainFormRef.m_MySettings.Last_UsedPrinterStr;
            }
            set
            {
                if (m_mainFormRef != null && m_mainFormRef.m_MySettings != null)
                    m_mainFormRef.m_MySettings.Last_UsedPrinterStr = value;
            }
        }

        void GALDELIX.Forms.IPrintableForm.printDocument_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        { }
        void GALDELIX.Forms.IPrintableForm.printDocument_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        { }
        void GALDELIX.Forms.IPrintableForm.printDocument_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        { }
        void GALDELIX.Forms.IPrintableForm.printDocument_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
        { }
        #endregion
        private float PrnAreaLeft_mm = 20;
        private float PrnAreaRight_mm = 20;
        private float PrnAreaTop_mm = 20;
        private float PrnAreaBotton_mm = 20;

        private bool m_PrnNewDataAtNewPage = false;

        /// <summary>
        /// Only clears Cancel's own Enabled flag. The done handler sees this at the next
        /// completion, so the running task finishes and then only the disable-transport write runs.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            this.button_Cancel.Enabled = false;
        }
        /// <summary>
        /// Load assigns the enable-transport task through this property.
        /// </summary>
        internal HPTask_WriteSingleVariable Task_BP20_EnableTransport_1
        {
            get { return m_Task_BP20_EnableTransport; }
            set { m_Task_BP20_EnableTransport = value; }
        }

        /// <summary>
        /// Clears the previous results and disables Print before anything is checked.
        /// </summary>
        private void button_ReadValues_Click(object sender, EventArgs e)
        {
            dataGridView_Calibration.Rows.Clear();
            dataGridView_Settings.Rows.Clear();
            textBox_Channels.ResetText();
            textBox_Dy.ResetText();
            button_Print.Enabled = false;
            // Only these three device states allow a read.
            if (m_Device_UFG_BP20.DeviceState == SlaveDeviceState.Ready_AllOK ||
                m_Device_UFG_BP20.DeviceState == SlaveDeviceState.ReadyWithProtoExcep ||
                m_Device_UFG_BP20.DeviceState == SlaveDeviceState.ReadyWithIOWarning)
            {
                LockFormCnt = 0;
                button_ReadValues.Enabled = false;
                button_Cancel.Enabled = true;
                // The latest password goes to both writes that need it, then the check starts; its
                // result decides whether the read goes on.
                m_Task_BP20_CheckTransport.PasswordStr = m_LastPasswordStr;
                m_Task_BP20_DisableTransport.PasswordStr = m_LastPasswordStr;
                m_Task_BP20_CheckTransport.Start();
                toolStripStatusLabel1.Text = "Подготовка устройства...";
            }
            else
            {
                // The device is not ready: a message is shown and the buttons stay as they were.
                System.Windows.Forms.MessageBox.Show("Устройство не готово", "Ошибка чтения настроек", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
            }
        }
    }
}
