using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    partial class UserControl_RenladexDevice_v3
    {
        private void toolStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Any sender other than a ToolStripTextBox is ignored.
            ToolStripTextBox TBox = sender as ToolStripTextBox;
            if (TBox != null)
            {
                double TBoxVal;
                // Commas become dots before an invariant-culture parse, so "2,5" and "2.5" both
                // give 2.5. Text that does not parse, such as "1,000.5" after replacement, leaves
                // the value, the setting and the axis unchanged.
                if (double.TryParse(TBox.Text.Replace(',', '.'), System.Globalization.NumberStyles.Float, 
                    System.Globalization.NumberFormatInfo.InvariantInfo, out TBoxVal))
                {
                    m_MaxFlowSpeed = TBoxVal;

                    // Without the main form the new value is kept only in m_MaxFlowSpeed, and the
                    // settings are not updated.
                    if (VK_UTSW_Ver8.Program.mainForm != null)
                    {
                        VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed = m_MaxFlowSpeed;
                    }

                    chart_FlowSpeeds.SuspendLayout();
                    // Zero or negative hands the Y range back to auto-scaling through NaN limits.
                    // A positive value gives a symmetric range, e.g. 12 gives -12..12, so reverse
                    // flow uses the same scale.
                    if (TBoxVal <= 0.0)
                    {
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Maximum = double.NaN;
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Minimum = double.NaN;
                    }
                    else
                    {
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Maximum = TBoxVal;
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Minimum = -TBoxVal;
                    }
                    // Applies the new limits immediately, inside the SuspendLayout/ResumeLayout
                    // pair.
                    chart_FlowSpeeds.ChartAreas[0].RecalculateAxesScale();
                    chart_FlowSpeeds.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// Switches the AGC chart between index and dB views. Existing points are marked empty
        /// rather than removed, so the point count stays unchanged.
        /// </summary>
        private void chart_AGC_DoubleClick(object sender, EventArgs e)
        {
            //Установить признак того, что надо переключить вид графика АРУ
            m_ShowAgcInDb = !m_ShowAgcInDb;

            //Изменить формат числа значения АРУ
            chart_AGC.Series[0].LabelFormat = (m_ShowAgcInDb ? "N1" : "N0");

            //Изменить имя оси АРУ
            chart_AGC.Titles["TitleAgcValue"].Text = (m_ShowAgcInDb ? "Усиление, дБ" : "Усиление, индекс");

            //Убрать все маркеры у линии АРУ
            for (int i = 0; i < chart_AGC.Series[0].Points.Count; i++)
            {
                chart_AGC.Series[0].Points[i].IsEmpty = true;
            }

            //Отображаемые значения
            double AGCZone1 = (0.0);
            // These are the zone boundaries for series 0. When series 1 is enabled they are
            // replaced below by the 0/10/35/40 set, and the axis maximum with them.
            double AGCZone2 = (10.0);
            double AGCZone3 = (110.0);
            double AGCZone4 = (119.0);
            double AGCAxisMaximum = (119.0);

            //Преобразование серии точек в формат dB
            if (((Series)chart_AGC.Series[1]).Enabled)
            {
                //Изменить формат числа альтернативного значения АРУ
                chart_AGC.Series[1].LabelFormat = (m_ShowAgcInDb ? "N1" : "N0");

                //Убрать все маркеры у линии АРУ
                for (int i = 0; i < chart_AGC.Series[0].Points.Count; i++)
                {
                    chart_AGC.Series[1].Points[i].IsEmpty = true;
                }

                //Отображаемые значения
                AGCZone1 = (0.0);
                AGCZone2 = (10.0);
                AGCZone3 = (35.0);
                AGCZone4 = (40.0);
                AGCAxisMaximum = (40.0);
            }

            if (m_ShowAgcInDb)
            {
                //Округлить кверху до 10 дБ
                AGCAxisMaximum = (10.0 * Math.Ceiling((AGCAxisMaximum + 1.0) * 0.1));

                //Установить максимальное значение оси АРУ
                chart_AGC.ChartAreas[0].AxisY.Maximum = (AGCAxisMaximum);


                //Установить значения оси АРУ по отсчетам 
                chart_AGC.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = (AGCZone1);
                // Four strip lines, one per zone, are addressed by index, so StripLines must
                // already hold at least four entries. Widths for the index zones are 10, 100, 9
                // and 1 (up to 120). With series 1 enabled they are 10, 25, 5 and 10 (up to 50).
                chart_AGC.ChartAreas[0].AxisY.StripLines[0].StripWidth = Math.Round((AGCZone2 - AGCZone1));
                chart_AGC.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = (AGCZone2);
                chart_AGC.ChartAreas[0].AxisY.StripLines[1].StripWidth = Math.Round((AGCZone3 - AGCZone2));
                chart_AGC.ChartAreas[0].AxisY.StripLines[2].IntervalOffset = (AGCZone3);
                chart_AGC.ChartAreas[0].AxisY.StripLines[2].StripWidth = Math.Round((AGCZone4 - AGCZone3));
                chart_AGC.ChartAreas[0].AxisY.StripLines[3].IntervalOffset = (AGCZone4);
                chart_AGC.ChartAreas[0].AxisY.StripLines[3].StripWidth = Math.Round((AGCAxisMaximum - AGCZone4));
            }
            else
            {
                //Установить максимальное значение оси АРУ
                chart_AGC.ChartAreas[0].AxisY.Maximum = 130;
                if (chart_AGC.ChartAreas[0].AxisY.StripLines.Count > 0)
                {
                    //Убрать область индексов АРУ
                    for (int i = 0; i < chart_AGC.ChartAreas[0].AxisY.StripLines.Count; i++)
                    {
                        // Strips are collapsed to zero width rather than removed. This keeps
                        // StripLines[0..3] in place for the dB branch to reuse.
                        chart_AGC.ChartAreas[0].AxisY.StripLines[i].StripWidth = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Tooltip progress for the first two steps of the enable sequence. Events are dropped
        /// while mv_UpdateEnabled is false, and this check runs before marshaling.
        /// </summary>
        private void M_TransactionBeginEventImpl(object sender, TransactionBeginEventArgs args)
        {
            if (!mv_UpdateEnabled)
            {
                return;
            }

            // Invoke is synchronous, so the calling thread waits until the UI thread has run the
            // handler.
            if (InvokeRequired == true)
            {
                Invoke(new TransactionBeginEventDLG(M_TransactionBeginEventImpl), new object[] { sender, args });
                return;
            }

            if (m_TaskForAdvDiag_ReadIspAddress == args.TrObject)
            {
                toolTip1.SetToolTip(toolStrip1, "Подготовка: 1/3");
                toolTip1.Active = true;
            }
            if (m_TaskForAdvDiag_EnableTransport == args.TrObject)
            {
                toolTip1.SetToolTip(toolStrip1, "Подготовка: 2/3");
                toolTip1.Active = true;
            }
        }

        /// <summary>
        /// Drives the enable sequence: read ISP address, then enable transport, then add the hidden
        /// device. A failed result from either of the first two tasks shows one message and stops
        /// the chain. The disable task only reports failure.
        /// </summary>
        private void M_TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            if (!mv_UpdateEnabled)
            {
                return;
            }

            if (InvokeRequired == true)
            {
                Invoke(new TransactionDoneEventDLG(M_TransactionDoneEventImpl), new object[] { sender, args });
                return;
            }

            if (m_TaskForAdvDiag_ReadIspAddress == args.TrObject || m_TaskForAdvDiag_EnableTransport == args.TrObject)
            {
                if (args.TrResult != TransactionResult.Done)
                {
                    MessageBox.Show("Не удалось включить режим расширенной диагностики");
                }
                else
                {
                    if (m_TaskForAdvDiag_ReadIspAddress == args.TrObject)
                    {
                        m_TaskForAdvDiag_EnableTransport.Start();
                    }
                    if (m_TaskForAdvDiag_EnableTransport == args.TrObject)
                    {
                        Device_UFG_Renladex_Hidden Dev = new Device_UFG_Renladex_Hidden();
                        // The address read in step 1 becomes the hidden device's address. The
                        // explicit cast to UInt16 keeps only the low 16 bits in an unchecked
                        // context.
                        Dev.Address = (UInt16)(((SlaveVar_Integer)m_TaskForAdvDiag_ReadIspAddress.VariableToRead).GetAsInt32);
                        // Last() throws if GetSupportedFWVersions returns an empty sequence.
                        Dev.SetMapOfParamsVersionToUse(Dev.GetSupportedFWVersions().Last(), args.Target.Applicable);

                        // Completion of the add is reported to
                        // M_SlaveDeviceAddedOrRemovedEventImpl, which finishes the sequence.
                        args.Target.m_PacketShedulerRef_Internal.AddSlaveDevice_Begin(Dev,
                            M_SlaveDeviceAddedOrRemovedEventImpl);
                    }
                }
            }
            if (m_TaskForAdvDiag_DisableTransport == args.TrObject)
            {
                if (args.TrResult != TransactionResult.Done)
                {
                    MessageBox.Show("Не удалось выключить режим расширенной диагностики");
                }
            }
        }

        /// <summary>
        /// Acts only when the slave is the hidden device and the diagnostic data is a
        /// Device_BP20_UFG_Ep. On add it saves the four auto-update flags and then clears them. On
        /// remove it starts the disable task and restores the saved flags. Saving must come before
        /// clearing. A remove with no earlier add restores whatever the m_AuEnabled_ fields held.
        /// </summary>
        private void M_SlaveDeviceAddedOrRemovedEventImpl(object sender, SlaveDevice_v3 slaveRef, bool toRemove)
        {
            if (!mv_UpdateEnabled)
            {
                return;
            }

            if (InvokeRequired == true)
            {
                Invoke(new SlaveDeviceAddedOrRemovedEventDLG(M_SlaveDeviceAddedOrRemovedEventImpl), new object[] { sender, slaveRef, toRemove });
                return;
            }

            Device_UFG_Renladex_Hidden dev = slaveRef as Device_UFG_Renladex_Hidden;
            Device_BP20_UFG_Ep mydev = m_IUfgDiagnosticData as Device_BP20_UFG_Ep;
            if (dev != null && mydev != null)
            {
                if (toRemove)
                {
                    toolTip1.SetToolTip(toolStrip1, "Отключение: 2/2");
                    toolTip1.Active = true;
                    // The remove event is step 1 of the shutdown, and the transport write started
                    // here is step 2.
                    m_TaskForAdvDiag_DisableTransport.Start();

                    mydev.auto_HeaderVariables.UpdateEnabled = m_AuEnabled_HeaderVariables;
                    mydev.auto_DataTableVariables.UpdateEnabled = m_AuEnabled_DataTableVariables;
                    mydev.auto_TrendsVariables.UpdateEnabled = m_AuEnabled_TrendsVariables;
                    mydev.auto_UserFormVariables.UpdateEnabled = m_AuEnabled_UserFormVariables;
                }
                else
                {
                    toolTip1.SetToolTip(toolStrip1, "Режим расширенной диагностики включен");
                    toolTip1.Active = true;
                    m_AuEnabled_HeaderVariables = mydev.auto_HeaderVariables.UpdateEnabled;
                    m_AuEnabled_DataTableVariables = mydev.auto_DataTableVariables.UpdateEnabled;
                    m_AuEnabled_TrendsVariables = mydev.auto_TrendsVariables.UpdateEnabled;
                    m_AuEnabled_UserFormVariables = mydev.auto_UserFormVariables.UpdateEnabled;

                    mydev.auto_HeaderVariables.UpdateEnabled = false;
                    mydev.auto_DataTableVariables.UpdateEnabled = false;
                    mydev.auto_TrendsVariables.UpdateEnabled = false;
                    mydev.auto_UserFormVariables.UpdateEnabled = false;
                }
            }
        }

        private void button_DiagnosticNoise_Click(object sender, EventArgs e)
        {
            // The commercial access level is refused before any form or password handling.
            if (VK_UTSW_Ver8.FormMain.m_swApplicable == SoftwareApplicationEnum.CommercialUser)
            {
                MessageBox.Show("Режим расширенной диагностики запрещён для данного уровня доступа!");
                return;
            }

            // A disposed form leaves a stale reference, which is cleared so a new session can
            // start.
            if (m_Form_NoiseDiag != null)
            {
                //Если окно диагностики открыто неправильно
                if (m_Form_NoiseDiag.IsDisposed || m_Form_NoiseDiag.Disposing
                    || m_Form_NoiseDiag.IsDisposed)
                {
                    //Обнулить переменную, хранящюю ссылку на форму диагностки
                    m_Form_NoiseDiag = null;
                }
            }

            if (m_Form_NoiseDiag == null)
            {
                Device_BP20_UFG_Ep mydev = m_IUfgDiagnosticData as Device_BP20_UFG_Ep;
                if (mydev != null)
                {
                    string EnablePassword = null;
                    GALDELIX.Dialogs.FormEnterPassword enterPassword = new Dialogs.FormEnterPassword(20, "Введите пароль для перехода на расширенную диагностику");
                    // The password is requested only when no diagnostic form is open. Cancelling
                    // the dialog starts nothing.
                    if (enterPassword.ShowDialog() == DialogResult.OK)
                    {
                        EnablePassword = enterPassword.M_RetPassword;
                        enterPassword.Dispose();

                        // All three tasks share the same two handlers. The handlers tell the tasks
                        // apart by comparing args.TrObject with the stored task fields.
                        TransactionBeginEventDLG Tb = M_TransactionBeginEventImpl;
                        TransactionDoneEventDLG Td = M_TransactionDoneEventImpl;
                        // The read task is built once and reused. Both write tasks are rebuilt on
                        // each entry so they carry the password just entered.
                        if (m_TaskForAdvDiag_ReadIspAddress == null)
                        {
                            m_TaskForAdvDiag_ReadIspAddress =
                                new HPTask_ReadSingleVariable(mydev, mydev.Var_IspAddress, Tb, Td);
                        }

                        //Включить доступ второго транзпорта к протоколу
                        m_TaskForAdvDiag_EnableTransport =
                            new HPTask_WriteSingleVariable(mydev, mydev.Var_EnableTransport,
                            mydev.Var_EnableTransport.ValuesMap.Keys[1], EnablePassword, Tb, Td);

                        //Выключить доступ второго транзпорта к протоколу
                        m_TaskForAdvDiag_DisableTransport =
                            new HPTask_WriteSingleVariable(mydev, mydev.Var_EnableTransport,
                            mydev.Var_EnableTransport.ValuesMap.Keys[0], EnablePassword, Tb, Td);
                        // Enable writes key index 1 and disable writes key index 0 of ValuesMap,
                        // so the map must hold at least two keys. Only the read is started here;
                        // the enable write is started from the done handler once the address has
                        // been read. The menu item is disabled so the sequence is not launched a
                        // second time while it runs.
                        m_TaskForAdvDiag_ReadIspAddress.Start();
                        расширеннаяДиагностикаToolStripMenuItem.Enabled = false;
                    }
                }
            }

            //Если форма для просмотра диагностики все же открыта
            if (m_Form_NoiseDiag != null)
            {
                //Если форма свёрнута, то развернуть её.
                if (m_Form_NoiseDiag.WindowState == FormWindowState.Minimized)
                {
                    m_Form_NoiseDiag.WindowState = FormWindowState.Normal;
                }
                //Развернуть её поверх всех остальных
                m_Form_NoiseDiag.BringToFront();
            }
        }

        /// <summary>
        /// If GetDeviceReportTask returns null, nothing is queued and no message is shown. The
        /// result arrives on m_Report_TransactionDone_THR2_Invoke.
        /// </summary>
        private void button_CreateDiagnostic_Click(object sender, EventArgs e)
        {
            HPTask_DeviceReport MyTask = Device_UFG_Renladex.GetDeviceReportTask(null,
                m_Report_TransactionDone_THR2_Invoke);
            if (MyTask != null)
            {
                Device_UFG_Renladex.AddTransactionTask(MyTask);
            }

        }
        /// <summary>
        /// Returns without a message when the report has no ServerIdValues or when the diagnostic
        /// objects are null. A ray count outside 1..8 is refused with a message before anything is
        /// written. The field list and the data list must name the same fields with the same types.
        /// </summary>
        private void SaveData(HPTask_DeviceReport hPTask_DeviceReport, bool isReference, int availableRaysMask)
        {
            if (hPTask_DeviceReport.ServerIdValues == null)
                return;
            if (m_IUfgDiagnosticData == null)
                return;
            if (m_UfgDiagnosticValues == null)
                return;
            int raysUsed = m_UfgDiagnosticValues.Rays_N;

            //Получить среднее значение скорости звука по лучам
            float meanSoundSpeed = m_UfgDiagnosticValues.RaysInfo_Sound.MeanValue;

            if (raysUsed < 1 || raysUsed > 8)
            {
                MessageBox.Show(string.Format("Не могу создать файл диагностики из-за " +
                    "неправильного кол-ва лучей ({0}) в приборе. Проверьте параметр \"Кол-во лучей\" " +
                    "в разделе \"Диагностика\".", raysUsed),
                    "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DiagDB DiagDB = new DiagDB();

            List<DiagDB_Field_Structure> DiagDB_StructureOfFields =
               new List<DiagDB_Field_Structure>();
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Прибор", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Основные функции", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Модель", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Версия МЗЧ", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Контрольная сумма", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Версия аппаратной части", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Заводской номер", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Дата/время (устройство)", DiagDB_Field_Type.String, 80));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime, 8));
            // Each known set point adds five Double fields: value, MinY, MinG, MaxG, MaxY. A name
            // not listed in the switch is skipped. The switch in the data part below must give the
            // same Russian names, or a declared field gets no value.
            foreach (var csp in SetPointList)
            {
                string paramName = "";
                switch (csp.Name)
                {
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Profile:
                        paramName = "Профиль";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Symmetry:
                        paramName = "Симметрия";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Turbulence:
                        paramName = "Турбулентность";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Sound:
                        paramName = "Скорость звука";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.FlowSpeed:
                        paramName = "Скорость газа";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Voltage:
                        paramName = "Входное напряжение";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Battery:
                        paramName = "Заряд батареи";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.SignalNoise:
                        paramName = "Сигнал/Шум";
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.DeviceT:
                        paramName = "Температура МК";
                        break;
                    default:
                        break;
                }
                if (paramName != "")
                {
                    DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0}", paramName), DiagDB_Field_Type.Double, 8));
                    DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MinY", paramName), DiagDB_Field_Type.Double, 8));
                    DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MinG", paramName), DiagDB_Field_Type.Double, 8));
                    DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MaxG", paramName), DiagDB_Field_Type.Double, 8));
                    DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MaxY", paramName), DiagDB_Field_Type.Double, 8));
                }
            }
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Кол-во лучей", DiagDB_Field_Type.Long, 8));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double, 8));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double, 8));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Код НС", DiagDB_Field_Type.Long, 8));
            DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure("Скорость потока", DiagDB_Field_Type.Double, 8));
            // There are five per-ray blocks, grouped by quantity rather than by ray, each with
            // raysUsed columns numbered from 0. For 3 rays that makes 15 columns: three error
            // percentages, then three flow speeds, and so on. The data loops below must add them
            // in the same groups and under the same names.
            for (int i = 0; i < raysUsed; i++)
            {
                DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(
                    "Проценты ошибок подлучей " + i.ToString(),
                    DiagDB_Field_Type.Long, 8));
            }
            for (int i = 0; i < raysUsed; i++)
            {
                DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(
                    "Скорость потока фильтрованная луча " + i.ToString(),
                    DiagDB_Field_Type.Double, 8));
            }
            for (int i = 0; i < raysUsed; i++)
            {
                DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(
                    "Скорость звука фильтрованная луча " + i.ToString(),
                    DiagDB_Field_Type.Double, 8));
            }
            for (int i = 0; i < raysUsed; i++)
            {
                DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(
                    "Индекс АРУ луча " + i.ToString(),
                    DiagDB_Field_Type.Long, 8));
            }
            for (int i = 0; i < raysUsed; i++)
            {
                DiagDB_StructureOfFields.Add(new DiagDB_Field_Structure(
                    "Сигнал/Шум луча " + i.ToString(),
                    DiagDB_Field_Type.Double, 8));
            }

            List<DiagDB_Data_Structure> DiagDB_DataOfFields =
                new List<DiagDB_Data_Structure>();

            // One timestamp serves both the stored field and the file name, so the two agree.
            DateTime time = DateTime.Now;
            // Identification values come from column 1 of rows 0..7, so ServerIdValues must have
            // at least 8 rows and 2 columns.
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Прибор",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[0, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Основные функции",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[1, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Модель",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[2, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Версия МЗЧ",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[3, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Контрольная сумма",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[4, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Версия аппаратной части",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[5, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Заводской номер",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[6, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Дата/время (устройство)",
                DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[7, 1]));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Дата/время (файл диагностики)",
                DiagDB_Field_Type.DateTime, time));
            if (raysUsed == 0)
                raysUsed = 1;
            foreach (GALDELIX.Forms.Devices.UFG.SetPoint csp in SetPointList)
            {
                string paramName = null;
                double paramValue = 0.0;
                float flo_FlowProfile = m_UfgDiagnosticValues.RaysInfo_Flow.FlowProfile;
                float flo_FlowSymmetry = m_UfgDiagnosticValues.RaysInfo_Flow.FlowSymmetry;
                float flo_FlowSwirl = m_UfgDiagnosticValues.RaysInfo_Flow.FlowSwirl;
                double speedOfFlow_MeanFiltered = m_UfgDiagnosticValues.GetSpeedOfFlow_Mean();
                double flo_SoundSpeed = m_UfgDiagnosticValues.RaysInfo_Sound.MeanValue;
                double signal_noise = m_UfgDiagnosticValues.GetSNR_Mean();
                switch (csp.Name)
                {
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Profile:
                        paramName = "Профиль";
                        paramValue = flo_FlowProfile;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Symmetry:
                        paramName = "Симметрия";
                        paramValue = flo_FlowSymmetry;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Turbulence:
                        paramName = "Турбулентность";
                        paramValue = flo_FlowSwirl;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Sound:
                        paramName = "Скорость звука";
                        paramValue = flo_SoundSpeed;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.FlowSpeed:
                        paramName = "Скорость газа";
                        // The set-point value is the absolute mean flow speed. The "Скорость
                        // потока" field below keeps the sign and is rounded to one decimal.
                        paramValue = Math.Abs(speedOfFlow_MeanFiltered);
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Voltage:
                        paramName = "Входное напряжение";
                        paramValue = m_UfgDiagnosticValues.SupplyVoltage;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.Battery:
                        paramName = "Заряд батареи";
                        // A missing battery level is stored as NaN.
                        paramValue = (m_UfgDiagnosticValues.BatteryLevel.HasValue) ? (m_UfgDiagnosticValues.BatteryLevel.Value) : (double.NaN);
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.SignalNoise:
                        paramName = "Сигнал/Шум";
                        paramValue = signal_noise;
                        break;
                    case GALDELIX.Forms.Devices.UFG.SetPointName.DeviceT:
                        paramName = "Температура МК";
                        paramValue = m_UfgDiagnosticValues.DeviceT;
                        break;
                    default:
                        break;
                }
                if (!string.IsNullOrEmpty(paramName))
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0}", paramName), DiagDB_Field_Type.Double, paramValue));
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MinY", paramName), DiagDB_Field_Type.Double, csp.MinY));
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MinG", paramName), DiagDB_Field_Type.Double, csp.MinG));
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MaxG", paramName), DiagDB_Field_Type.Double, csp.MaxG));
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MaxY", paramName), DiagDB_Field_Type.Double, csp.MaxY));
                }
            }
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Кол-во лучей",
                DiagDB_Field_Type.Long, (long)raysUsed));
            // Criteria_2 is stored as the alarm criterion and Criteria_1 as the warning criterion.
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Критерий тревоги по скорости звука",
                DiagDB_Field_Type.Double, (double)(m_UfgDiagnosticValues.RaysInfo_Sound.Criteria_2)));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Критерий предупреждения по скорости звука",
                DiagDB_Field_Type.Double, (double)(m_UfgDiagnosticValues.RaysInfo_Sound.Criteria_1)));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Код НС",
                DiagDB_Field_Type.Long, (long)m_UfgDiagnosticValues.AlarmCode));
            DiagDB_DataOfFields.Add(new DiagDB_Data_Structure("Скорость потока",
                DiagDB_Field_Type.Double, (double)Math.Round(m_UfgDiagnosticValues.GetSpeedOfFlow_Mean(), 1)));
            // Each per-ray loop walks all Rays_Nmax slots but writes only the slots whose bit is
            // set in availableRaysMask, and names the column by slot minus Rays_Offset. These
            // names must match the columns 0..raysUsed-1 declared above, so the set bits have to
            // run from Rays_Offset to Rays_Offset+raysUsed-1. Example: offset 1, mask 0b1110, 3
            // rays gives slots 1, 2, 3 and columns 0, 1, 2.
            for (int i = 0; i < m_UfgDiagnosticValues.Rays_Nmax; i++)
            {
                if ((availableRaysMask & (1 << i)) != 0)
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(
                        "Проценты ошибок подлучей " + (i - m_UfgDiagnosticValues.Rays_Offset).ToString(),
                        DiagDB_Field_Type.Long,
                        (long)(m_UfgDiagnosticValues.Rays_PercOfErrors[i])));
                }
            }
            for (int i = 0; i < m_UfgDiagnosticValues.Rays_Nmax; i++)
            {
                if ((availableRaysMask & (1 << i)) != 0)
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(
                        "Скорость потока фильтрованная луча " + (i - m_UfgDiagnosticValues.Rays_Offset).ToString(),
                        DiagDB_Field_Type.Double,
                        (double)(m_UfgDiagnosticValues.Rays_SpeedsOfFlow[i])));
                }
            }
            for (int i = 0; i < m_UfgDiagnosticValues.Rays_Nmax; i++)
            {
                if ((availableRaysMask & (1 << i)) != 0)
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(
                        "Скорость звука фильтрованная луча " + (i - m_UfgDiagnosticValues.Rays_Offset).ToString(),
                        DiagDB_Field_Type.Double,
                        (double)(m_UfgDiagnosticValues.Rays_SpeedsOfSound[i])));
                }
            }
            for (int i = 0; i < m_UfgDiagnosticValues.Rays_Nmax; i++)
            {
                if ((availableRaysMask & (1 << i)) != 0)
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(
                        "Индекс АРУ луча " + (i - m_UfgDiagnosticValues.Rays_Offset).ToString(),
                        DiagDB_Field_Type.Long,
                        (long)(m_UfgDiagnosticValues.Rays_AgcIndexes[i])));
                }
            }
            for (int i = 0; i < m_UfgDiagnosticValues.Rays_Nmax; i++)
            {
                if ((availableRaysMask & (1 << i)) != 0)
                {
                    DiagDB_DataOfFields.Add(new DiagDB_Data_Structure(
                        "Сигнал/Шум луча " + (i - m_UfgDiagnosticValues.Rays_Offset).ToString(),
                        DiagDB_Field_Type.Double,
                        (double)(m_UfgDiagnosticValues.Rays_SnrValues[i])));
                }
            }
            // File name pattern: prefix R_ or C_, the serial number (ServerIdValues row 6), the
            // speed class, then the time as dd-MM-yyyy_HH-mm-ss. Example: R_<serial>_3_<time>.uds
            // for a reference file at 5.0 flow speed. Two files of the same kind and class written
            // within the same second get the same name.
            string filepath = DiagnosticPath + "\\" + (isReference ? "R_" : "C_") + hPTask_DeviceReport.ServerIdValues[6, 1] + "_" + GetClassNumber(Math.Round(m_UfgDiagnosticValues.GetSpeedOfFlow_Mean(), 1)).ToString() + "_" + time.ToString("dd-MM-yyyy_HH-mm-ss") + ".uds";
            // Create, Open, SaveValue and Close run in sequence. The first step that fails shows
            // its own message, and the steps after it are skipped. The file type follows
            // isReference, like the R_/C_ prefix.
            if (DiagDB.Create(filepath, DiagDB_StructureOfFields, isReference ? DiagDB_Type.StandartReference : DiagDB_Type.StandartCurrent))
            {
                if (DiagDB.Open(filepath))
                {
                    if (DiagDB.SaveValue(DiagDB_DataOfFields))
                    {
                        if (DiagDB.Close())
                            MessageBox.Show("Диагностические данные успешно сохранены в файл:\n" + filepath, "Внимание");
                        else
                            MessageBox.Show("Не могу закрыть диагностический файл:\n" + filepath, "Внимание");
                    }
                    else
                        MessageBox.Show("Не могу сохранить диагностические данные в файл:\n" + filepath, "Внимание");
                }
                else
                    MessageBox.Show("Не могу открыть файл диагностики:\n" + filepath, "Внимание");
            }
            else
                MessageBox.Show("Не могу создать файл диагностики:\n" + filepath, "Внимание");
        }
        /// <summary>
        /// Maps a speed to classes 1..5. Both ends of each range are inclusive, so a value on a
        /// shared boundary gets the lower class. The bounds are float literals widened to double,
        /// so they are the float approximations, not the exact decimals. Examples: 5.0 gives 3, -3
        /// gives 1, 25 gives 5. NaN or anything beyond ±10000 gives 0. values.Length / 2 = 10 / 2 =
        /// 5 rows.
        /// </summary>
        private int GetClassNumber(double speed)
        {
            int val = 0;
            double[,] values = new double[,]{ { -10000, 1.5f }, { 1.5f, 4.4f }, { 4.4f, 10.2f }, { 10.2f, 21.8f }, { 21.8f, 10000 } };
            for (int i = 0; i < values.Length / 2; i++)
            {
                if ((speed >= values[i, 0]) && (speed <= values[i, 1]))
                {
                    val = i + 1;
                    break;
                }
            }
            return val;
        }
        /// <summary>
        /// Runs on the calling thread and marshals synchronously to the UI thread. It returns early
        /// once the control is disposing or disposed, since Invoke would fail without a handle.
        /// </summary>
        private void m_Report_TransactionDone_THR2_Invoke(object sender, TransactionCompletedEventArgs args)
        {
            if (Disposing || IsDisposed)
            {
                return;
            }

            if (IsDisposed)
                return;

            Invoke(new TransactionDoneEventDLG(m_Report_TransactionDone_THR2_Impl), new object[] { sender, args });
        }
        private void m_Report_TransactionDone_THR2_Impl(object sender, TransactionCompletedEventArgs args)
        {
            HighPriorityTask t = args.TrObject as HighPriorityTask;
            if (t is HPTask_DeviceReport)
            {
                // A reference file is made only when the task Tag is that menu item object. Any
                // other Tag gives a current file.
                bool isReference = создатьЭталонныйФайлToolStripMenuItem == t.Tag;

                // Without diagnostic values the mask is 0, and SaveData returns early anyway in
                // that case.
                SaveData((HPTask_DeviceReport)t, isReference, m_UfgDiagnosticValues == null ? 0 : m_UfgDiagnosticValues.GetAvailableRaysMask());
            }
        }



        private void button_PathDiagnostic_Click(object sender, EventArgs e)
        {
        }

        private void button_OpenDiagnostic_Click(object sender, EventArgs e)
        {
            GALDELIX.Forms.Devices.UFG.Diag_Std diagStd = new GALDELIX.Forms.Devices.UFG.Diag_Std(true);
            diagStd.ShowDialog();
        }



        /// <summary>
        /// Keeps at most one epure window. A disposed one is replaced. An existing one is restored
        /// from minimized and brought to the front.
        /// </summary>
        private void показатьЭпюруПотокаToolStripMenuItem_Click(object sender, EventArgs e)
        {

            //Если окно эпюры уже создавалось
            if (m_FormBigEpure != null)
            {
                //Если окно открыто неправильно
                if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing
                    || m_FormBigEpure.IsDisposed)
                {
                    //Обнулить переменную, хранящюю ссылку на окно эпюры
                    m_FormBigEpure = null;
                }
            }

            if (m_FormBigEpure == null)
            {
                //Создать форму эпюры потока
                m_FormBigEpure = new FormBigEpure();
                m_FormBigEpure.Show();
            }

            //Если окно эпюры все же открыто
            if (m_FormBigEpure != null)
            {
                //Если окно свёрнуто, то развернуть её.
                if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
                {
                    m_FormBigEpure.WindowState = FormWindowState.Normal;
                }
                //Развернуть её поверх всех остальных
                m_FormBigEpure.BringToFront();
            }


        }
    }
}
