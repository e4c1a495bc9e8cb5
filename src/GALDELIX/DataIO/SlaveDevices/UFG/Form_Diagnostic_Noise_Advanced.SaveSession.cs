/*
 * Builds and saves a diagnostic file for an ultrasonic multi-ray flow meter, and handles the other
 * controls on the form: cancelling pending tasks, showing or hiding the oscillogram tab, and
 * writing one device variable from the grid. The save handler works in two passes. The first
 * builds a schema list `fo` of named, typed, sized fields. The second builds a value list `vo`
 * under the same names, filled from device report data, setpoints, chart series, the oscillogram
 * container and group checksums. Both lists then go to `DiagDB` in a fixed create, open, save,
 * close sequence. Rays are chosen throughout by bits 0–7 of `m_AvailableRaysMask`, so the schema
 * and the values cover the same set of rays.
 */
using System;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Form_Diagnostic_Noise_Advanced : Form
    {
        /// <summary>
        /// Stops whatever device work is in progress: queued start-up tasks, the gas mixture read
        /// and the transaction now running. The button is disabled here and not re-enabled in this
        /// handler.
        /// </summary>
        private void button_Cancel_Click(object sender, EventArgs e)
        {
            button_Cancel.Enabled = false;
            // Invalidate followed by Update repaints the form at once, so the disabled button
            // shows before the cancel calls below run on the UI thread.
            Invalidate();
            Update();

            // Отмена последовательности задач по запуску диагностического сбора данных и включения симуляции
            for (int count_1 = 0; count_1 < m_WorkTaskList_1.Count; count_1++)
            {
                // Each queued task is cancelled before the list is cleared, so no task is dropped
                // from the list while still live.
                m_WorkTaskList_1[count_1].CancelTask();
            }
            // Clearing after the loop leaves an empty list, so a second click finds nothing to
            // cancel here.
            m_WorkTaskList_1.Clear();

            // Отмена чтения ПГС
            if (m_readedGasMixTask != null)
            {
                // Null checks cover the cases where the gas mixture read or a current transaction
                // was never started.
                m_readedGasMixTask.CancelTask();
            }

            // Прекращение обработки текущей транзакции
            if (m_CurrentTask != null)
            {
                m_CurrentTask.CancelTask();
            }
        }

        /// <summary>
        /// Keeps the oscillogram tab in step with the check box by removing the page from the tab
        /// control, not just hiding it. The save handler checks the same box to decide whether
        /// oscillogram data is written.
        /// </summary>
        private void checkBox_EnableOscills_CheckedChanged(object sender, EventArgs e)
        {
            // The cast assumes this handler is attached only to CheckBox controls; any other
            // sender would throw InvalidCastException.
            System.Windows.Forms.CheckBox checkBox = (System.Windows.Forms.CheckBox)(sender);

            // The Contains checks make both branches idempotent: a repeated checked event does not
            // add the page twice, and removing a page that is already gone does nothing.
            if (checkBox.Checked)
            {
                // разрешить использование вкладки
                if (!tabControl1.TabPages.Contains(tabPage_Oscillogramms))
                {
                    tabControl1.TabPages.Add(tabPage_Oscillogramms);
                }
            }

            if (!checkBox.Checked)
            {
                // запретить использование вкладки
                if (tabControl1.TabPages.Contains(tabPage_Oscillogramms))
                {
                    tabControl1.TabPages.Remove(tabPage_Oscillogramms);
                }
            }
        }

        /// <summary>
        /// Writes one variable to the device when the user clicks the apply cell of a grid row. The
        /// variable comes from the row's Tag and the new value from the value column of the same
        /// row.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            //Если клик по строке
            if (e.RowIndex >= 0)
            {
                //Если нажатие по ячейке изменения переменной
                if (e.ColumnIndex == ColumnApplyChange.Index)
                {
                    // The Start button being enabled is used as the sign that data collection is
                    // idle; while it is disabled, device settings cannot be changed from the grid.
                    if (button_Start.Enabled == true)
                    {
                        // RowIndex is known to be at least 0 here, which excludes the header row
                        // (index -1), so `Rows[e.RowIndex]` is a real data row.
                        DataGridView view = (DataGridView)(sender);
                        //выбранная переменная из Tag
                        ASlaveVariable var = view.Rows[e.RowIndex].Tag as ASlaveVariable;

                        // The value is taken as the raw cell object with no parsing; converting it
                        // to the variable's type is left to the write task.
                        object WriteValue = view[ColumnVariableValue.Index, e.RowIndex].Value;

                        // The `as` cast yields null when the Tag holds no ASlaveVariable, so rows
                        // without a variable fall into the "write blocked" message, as read-only
                        // variables do.
                        if (var != null && var.CanWrite == true)
                        {
                            //если значение записи заполнено
                            if (WriteValue != null)
                            {
                                // The grid row is handed to the task as its last argument,
                                // together with the begin and done callbacks, so those handlers
                                // can tell which row the transaction belongs to.
                                HPTask_WriteSingleVariable WriteTask = new HPTask_WriteSingleVariable(m_ispSlaveDeviceRef,
                                   var,
                                   WriteValue,
                                   null,
                                   new TransactionBeginEventDLG(M_TransactionBeginEventImpl_2),
                                   new TransactionDoneEventDLG(M_TransactionDoneEventImpl_2),
                                   view.Rows[e.RowIndex]);

                                // Start only launches the write; success or failure reaches the
                                // form through the callbacks, not through a return value here.
                                WriteTask.Start();
                            }
                            else
                            {
                                MessageBox.Show("Не задано значение параметра",
                                    "Запись невозможна");
                            }
                        }
                        else
                        {
                            MessageBox.Show("Изменить значение параметра невозможно", "Запись заблокирована");
                        }
                    }
                    else
                    {
                        MessageBox.Show("Возможность изменения настроек прибора заблокирована на время сбора данных",
                            "Заблокировано");
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current diagnostic session to a `.ude` file. It needs both the device report
        /// task and the gas mixture task; otherwise it only shows a message. The field schema is
        /// fully built before any values are gathered, and field byte sizes are worked out from the
        /// same chart and oscillogram lengths that later fill the values.
        /// </summary>
        private void button_SaveSession_Click(object sender, EventArgs e)
        {
            if (m_DeviceReportTask != null && m_readedGasMixTask != null)
            {
                // Accumulates the per-ray mean flow speeds. It stays 0 when there is no trend
                // data, and the file name's class number is taken from it in both cases.
                double difS = 0;

                // The time is read once, so the diagnostic-time field and the timestamp in the
                // file name always agree.
                DateTime dt = DateTime.Now;

                // These names are used both as schema field names and as value names, so a field
                // and its value are linked only by sharing one of these strings.
                const string c_CMarkIDName = "Прибор";
                const string c_CMarktypeName = "Основные функции";
                const string c_CMarkModelName = "Модель";
                const string c_CMarkMZCHVersionName = "Версия МЗЧ";
                const string c_CMarkChSumName = "Контрольная сумма";
                const string c_CMarkHardwareVName = "Версия аппаратной части";
                const string c_CMarkSerialNumName = "Заводской номер";
                const string c_CMarkDevTimeName = "Дата/время (устройство)";
                const string c_CMarkDiagTimeName = "Дата/время (файл диагностики)";
                const string c_CMarkLocalTimeZoneName = "Локальные часы. Часовой пояс";
                const string c_CMarkInterfaceName = "Канал связи (внутри прибора)";

                const string c_CMarkRayCount = "Кол-во лучей";
                const string c_CMarkRayMaxCount = "Максимальное кол-во лучей";
                const string c_CMarkRayOffset = "Смещение лучей";

                const string c_CMarkProfileName = "Профиль";
                const string c_CMarkSymmetryName = "Симметрия";
                const string c_CMarkTurbulenceName = "Турбулентность";
                const string c_CMarkSoundName = "Скорость звука";
                const string c_CMarkSpeedName = "Скорость газа";

                const string c_CMarkVoltageName = "Входное напряжение";
                const string c_CMarkBatteryName = "Заряд батареи";
                const string c_CMarkSignalNoiseName = "Сигнал/Шум";
                const string c_CMarkDeviceTName = "Температура МК";

                const string c_CMarkAvailableBeams = "Маска доступных лучей";

                const string c_CMarkRelSpeedDif = "Среднее отклонение расчётной Vзв от измеренной";
                const string c_CMarkAlarmFlags = "Флаги тревог";
                const string c_CMarkSOSErrRays = "Статусы лучей по скорости звука";

                const string c_CMarkRgValueName = "Значение резистора Rg";
                const string c_CMarkCheckLowCrit = "Критерий тревоги по скорости звука";
                const string c_CMarkCheckHighCrit = "Критерий предупреждения по скорости звука";

                const string c_CMarkFlowSpeedName = "Скорость потока";
                const string c_CMarkDiagSpeedOfSoundDevName = "Отклонение скорости звука луча ";
                const string c_CMarkDiagSpeedFlowFltName = "Скорость потока фильтрованная луча ";
                const string c_CMarkDiagErrPercentName = "Процент ошибок луча ";
                const string c_CMarkDiagSNRName = "Сигнал/Шум луча ";
                const string c_CMarkDiagGainValName = "Коэффициент усиления АРУ луча ";

                const string c_CMarkTrendTimePointsCount = "Количество меток времени трендов";
                const string c_CMarkTrendTimePoints = "Метки времени трендов";
                const string c_CMarkTrendSpOfSndDev = "Отклонения расчётной скорости звука от измеренной";

                // The `{0}` in these formats is the zero-based ray index, so ray 0 gives a name
                // ending in "луча 0".
                const string g1SpeedOfSoundFlt = "График-Скорость звука фильтрованная луча {0}";
                const string g2FlowSpeedFlt = "График-Скорость потока фильтрованная луча {0}";
                const string g3ErrorPercent = "График-Процент ошибок луча {0}";
                const string g4SNR = "График-Сигнал/Шум луча {0}";
                const string g5Gain = "График-Коэффициент усиления АРУ луча {0}";

                // One shared time axis is followed by four oscillogram fields per available ray.
                const string o0Time = "Осциллограммы лучей ось времени";
                const string o1oscFWD = "Осциллограмма луча {0} ПК FWD";
                const string o2oscFWD = "Осциллограмма луча {0} ОК FWD";
                const string o3oscBWD = "Осциллограмма луча {0} ПК BCW";
                const string o4oscBWD = "Осциллограмма луча {0} ОК BCW";

                DiagDB db = new DiagDB();

                // Each schema entry is a name, a type and a byte size: strings take 80 bytes,
                // longs, doubles and the DateTime take 8, and blob fields take four bytes per
                // stored float.
                System.Collections.Generic.List<DiagDB_Field_Structure> fo = new System.Collections.Generic.List<DiagDB_Field_Structure>();

                //отметки
                //0.1 Идентификатор прибора
                fo.Add(new DiagDB_Field_Structure(c_CMarkIDName, DiagDB_Field_Type.String, 80));

                //0.2 Тип 
                fo.Add(new DiagDB_Field_Structure(c_CMarktypeName, DiagDB_Field_Type.String, 80));
                //0.3 Модель
                fo.Add(new DiagDB_Field_Structure(c_CMarkModelName, DiagDB_Field_Type.String, 80));
                //0.4 Версия МЗЧ
                fo.Add(new DiagDB_Field_Structure(c_CMarkMZCHVersionName, DiagDB_Field_Type.String, 80));
                //0.5 Контрольная сумма
                fo.Add(new DiagDB_Field_Structure(c_CMarkChSumName, DiagDB_Field_Type.String, 80));
                //0.6 Версия железа
                fo.Add(new DiagDB_Field_Structure(c_CMarkHardwareVName, DiagDB_Field_Type.String, 80));
                //0.7 Заводской номер
                fo.Add(new DiagDB_Field_Structure(c_CMarkSerialNumName, DiagDB_Field_Type.String, 80));
                //0.8 Дата/время (устройство)
                fo.Add(new DiagDB_Field_Structure(c_CMarkDevTimeName, DiagDB_Field_Type.String, 80));
                //0.9 Дата/время (файл диагностики)
                fo.Add(new DiagDB_Field_Structure(c_CMarkDiagTimeName, DiagDB_Field_Type.DateTime, 8));
                //0.10 Локальные часы. Часовой пояс
                fo.Add(new DiagDB_Field_Structure(c_CMarkLocalTimeZoneName, DiagDB_Field_Type.String, 80));
                //0.11 Канал связи (внутри прибора)
                fo.Add(new DiagDB_Field_Structure(c_CMarkInterfaceName, DiagDB_Field_Type.String, 80));

                //0.12 Кол-во лучей
                fo.Add(new DiagDB_Field_Structure(c_CMarkRayCount, DiagDB_Field_Type.Long, 8));
                //0.13 Максимальное кол-во лучей
                fo.Add(new DiagDB_Field_Structure(c_CMarkRayMaxCount, DiagDB_Field_Type.Long, 8));
                //0.14 Смещение лучей
                fo.Add(new DiagDB_Field_Structure(c_CMarkRayOffset, DiagDB_Field_Type.Long, 8));

                //доп отметки

                //---------------Уставки
                if (m_SetPointListRef != null)
                {
                    // Setpoints whose name matches no case below leave n2 null and get no fields.
                    // Each matched setpoint adds five double fields: its value and its MinY, MinG,
                    // MaxG and MaxY bounds.
                    foreach (Forms.Devices.UFG.SetPoint sp in m_SetPointListRef)
                    {
                        string n2 = null;

                        switch (sp.Name)
                        {
                            case Forms.Devices.UFG.SetPointName.DeviceT:
                                n2 = c_CMarkDeviceTName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Battery:
                                n2 = c_CMarkBatteryName;
                                break;
                            case Forms.Devices.UFG.SetPointName.FlowSpeed:
                                n2 = c_CMarkSpeedName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Profile:
                                n2 = c_CMarkProfileName;
                                break;
                            case Forms.Devices.UFG.SetPointName.SignalNoise:
                                n2 = c_CMarkSignalNoiseName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Sound:
                                n2 = c_CMarkSoundName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Symmetry:
                                n2 = c_CMarkSymmetryName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Turbulence:
                                n2 = c_CMarkTurbulenceName;
                                break;
                            case Forms.Devices.UFG.SetPointName.Voltage:
                                n2 = c_CMarkVoltageName;
                                break;
                        }

                        // If the list held two setpoints with the same name, the same five field
                        // names would be added twice.
                        if (n2 != null)
                        {
                            fo.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0}", n2), DiagDB_Field_Type.Double, 8));
                            fo.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MinY", n2), DiagDB_Field_Type.Double, 8));
                            fo.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MinG", n2), DiagDB_Field_Type.Double, 8));
                            fo.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MaxG", n2), DiagDB_Field_Type.Double, 8));
                            fo.Add(new DiagDB_Field_Structure(string.Format("Уставки: {0} - MaxY", n2), DiagDB_Field_Type.Double, 8));
                        }
                    }
                }
                //--------------

                //---------------Маска доступных лучей
                fo.Add(new DiagDB_Field_Structure(c_CMarkAvailableBeams, DiagDB_Field_Type.Long, 8));
                //--------------

                //1.0 Среднее отклонение расчётной Vзв от измеренной
                fo.Add(new DiagDB_Field_Structure(c_CMarkRelSpeedDif, DiagDB_Field_Type.Double, 8));
                //--------------

                //1.1
                fo.Add(new DiagDB_Field_Structure(c_CMarkTrendTimePointsCount, DiagDB_Field_Type.Long, 8));
                //-------------

                // флаги состояния
                fo.Add(new DiagDB_Field_Structure(c_CMarkAlarmFlags, DiagDB_Field_Type.Long, 8));

                // флаги лучей
                fo.Add(new DiagDB_Field_Structure(c_CMarkSOSErrRays, DiagDB_Field_Type.Long, 8));

                //---------------Rg
                fo.Add(new DiagDB_Field_Structure(c_CMarkRgValueName, DiagDB_Field_Type.Long, 8));
                //--------------

                //---------------
                fo.Add(new DiagDB_Field_Structure(c_CMarkCheckLowCrit, DiagDB_Field_Type.Double, 8));
                //--------------

                //---------------
                fo.Add(new DiagDB_Field_Structure(c_CMarkCheckHighCrit, DiagDB_Field_Type.Double, 8));
                //--------------

                //---------------
                fo.Add(new DiagDB_Field_Structure(c_CMarkFlowSpeedName, DiagDB_Field_Type.Double, 8));

                //--------------
                for (int count_1 = 0; count_1 < 8; count_1++)
                {
                    // Bit k of the mask selects ray k. For example, mask 0x05 yields fields for
                    // rays 0 and 2 only; bits above 7 are ignored.
                    if ((m_AvailableRaysMask & (1 << count_1)) != 0)
                    {
                        //1.x Отклонение скорости звука луча
                        string numStr = count_1.ToString();

                        // Five per-ray mean values are declared here; they are filled from the
                        // trend series only when trend data exists.
                        fo.Add(new DiagDB_Field_Structure(c_CMarkDiagSpeedOfSoundDevName + numStr, DiagDB_Field_Type.Double, 8));
                        fo.Add(new DiagDB_Field_Structure(c_CMarkDiagSpeedFlowFltName + numStr, DiagDB_Field_Type.Double, 8));
                        fo.Add(new DiagDB_Field_Structure(c_CMarkDiagErrPercentName + numStr, DiagDB_Field_Type.Double, 8));
                        fo.Add(new DiagDB_Field_Structure(c_CMarkDiagSNRName + numStr, DiagDB_Field_Type.Double, 8));
                        fo.Add(new DiagDB_Field_Structure(c_CMarkDiagGainValName + numStr, DiagDB_Field_Type.Double, 8));
                        //--------------
                    }
                }
                //1.x

                //x.0
                int count_2 = int.MaxValue;

                // Only these three charts set the common trend length; `chart_reserved` is read
                // later but does not count toward the minimum.
                System.Windows.Forms.DataVisualization.Charting.Chart[] chartsArrayRef = new System.Windows.Forms.DataVisualization.Charting.Chart[]
                {
                    chart_SoundSpeeds,
                    chart_SnrAgc,
                    chart_FlowSpeeds
                };

                // Finds the smallest non-zero point count over every series of the three charts.
                // For example, series with 120, 100, 0 and 110 points give 100, because empty
                // series are skipped.
                for (int count_4 = 0; count_4 < chartsArrayRef.Length; count_4++)
                {
                    for (int count_5 = 0; count_5 < chartsArrayRef[count_4].Series.Count; count_5++)
                    {
                        // If every series is empty, count_2 stays int.MaxValue, and the value pass
                        // then skips all trend data.
                        if (chartsArrayRef[count_4].Series[count_5].Points.Count != 0 &&
                            count_2 > chartsArrayRef[count_4].Series[count_5].Points.Count)
                        {
                            //определяем минимальное кол-во для экспорта
                            count_2 = chartsArrayRef[count_4].Series[count_5].Points.Count;
                        }
                    }
                }

                // Trend blobs hold one 4-byte float per point, so 100 points give a 400-byte
                // field.
                fo.Add(new DiagDB_Field_Structure(c_CMarkTrendTimePoints, DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                fo.Add(new DiagDB_Field_Structure(c_CMarkTrendSpOfSndDev, DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));

                // трендовые графики
                for (int count_3 = 0; count_3 < 8; count_3++)
                {
                    if ((m_AvailableRaysMask & (1 << count_3)) != 0)
                    {
                        // Each available ray gets five trend blobs of the same length, which keeps
                        // all rays aligned to the shared time points.
                        fo.Add(new DiagDB_Field_Structure(string.Format(g1SpeedOfSoundFlt, count_3), DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                        fo.Add(new DiagDB_Field_Structure(string.Format(g2FlowSpeedFlt, count_3), DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                        fo.Add(new DiagDB_Field_Structure(string.Format(g3ErrorPercent, count_3), DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                        fo.Add(new DiagDB_Field_Structure(string.Format(g4SNR, count_3), DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                        fo.Add(new DiagDB_Field_Structure(string.Format(g5Gain, count_3), DiagDB_Field_Type.Byte, (ushort)(count_2 * 4)));
                    }
                }
                //------------------

                //---------------
                ushort oscLenWrite = 0;

                // With oscillograms enabled and loaded, the point count is the smaller of the
                // device's oscillogram length and the column count of the container array. For
                // example, 512 device points and 400 columns give 400.
                if (m_OscContainer.F_Af_Ab != null && checkBox_EnableOscills.Checked == true)
                {
                    oscLenWrite = (ushort)
                        (m_ispSlaveDeviceRef.OscillPoints <= m_OscContainer.F_Af_Ab.GetLength(1) ? m_ispSlaveDeviceRef.OscillPoints : m_OscContainer.F_Af_Ab.GetLength(1));
                }
                else
                {
                    // When oscillograms are off or not loaded, the schema still reserves the full
                    // device length, so the file layout keeps the same fields either way.
                    oscLenWrite = (ushort)m_ispSlaveDeviceRef.OscillPoints;
                }
                // The count becomes a byte size here: 400 points become 1600 bytes. The
                // no-oscillogram branch of the value pass relies on oscLenWrite already being in
                // bytes.
                oscLenWrite = (ushort)(oscLenWrite * 4);

                //Осциллограммы
                //первые индекс - ось времени
                //вторые - 4 пучка осциллограмм с 8 лучей
                fo.Add(new DiagDB_Field_Structure(o0Time, DiagDB_Field_Type.Byte, oscLenWrite));
                // The four oscillogram fields per ray match the four rows per ray read from the
                // container later.
                for (int count_4 = 0; count_4 < 8; count_4++)
                {
                    if ((m_AvailableRaysMask & (1 << count_4)) != 0)
                    {
                        fo.Add(new DiagDB_Field_Structure(string.Format(o1oscFWD, count_4), DiagDB_Field_Type.Byte, oscLenWrite));
                        fo.Add(new DiagDB_Field_Structure(string.Format(o2oscFWD, count_4), DiagDB_Field_Type.Byte, oscLenWrite));
                        fo.Add(new DiagDB_Field_Structure(string.Format(o3oscBWD, count_4), DiagDB_Field_Type.Byte, oscLenWrite));
                        fo.Add(new DiagDB_Field_Structure(string.Format(o4oscBWD, count_4), DiagDB_Field_Type.Byte, oscLenWrite));
                    }
                }
                //----------------

                if (m_ispSlaveDeviceRef != null)
                {
                    //контрольная сумма групп параметров
                    for (int count_1 = 0; count_1 < m_CSumOfGrpParams.Count; count_1++)
                    {
                        // One long field per checksum group, named by the group's key, plus one
                        // combined field after the loop.
                        fo.Add(new DiagDB_Field_Structure("Контрольная сумма " + m_CSumOfGrpParams.Keys[count_1], DiagDB_Field_Type.Long, 8));
                    }
                    //общая контрольная сумма
                    fo.Add(new DiagDB_Field_Structure("Общая контрольная сумма", DiagDB_Field_Type.Long, 8));
                }
                //-----------------------------

                System.Collections.Generic.List<DiagDB_Data_Structure> vo = new System.Collections.Generic.List<DiagDB_Data_Structure>();
                //данные
                vo.Add(new DiagDB_Data_Structure(c_CMarkIDName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[0, 1]));
                // Rows 0–9, column 1, of the device report are mapped in order. The diagnostic
                // time between them comes from dt, so rows 8 and 9 feed the time zone and
                // interface fields.
                vo.Add(new DiagDB_Data_Structure(c_CMarktypeName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[1, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkModelName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[2, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkMZCHVersionName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[3, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkChSumName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[4, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkHardwareVName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[5, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkSerialNumName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[6, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkDevTimeName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[7, 1]));
                // The DateTime value matches the 8-byte DateTime field declared in the schema.
                vo.Add(new DiagDB_Data_Structure(c_CMarkDiagTimeName, DiagDB_Field_Type.DateTime, dt));
                vo.Add(new DiagDB_Data_Structure(c_CMarkLocalTimeZoneName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[8, 1]));
                vo.Add(new DiagDB_Data_Structure(c_CMarkInterfaceName, DiagDB_Field_Type.String, m_DeviceReportTask.ServerIdValues[9, 1]));

                // Finds the index of the lowest set bit among bits 0–7 of the ray mask. The flag
                // keeps the first match: mask 0b00001100 gives 2, and a mask with none of these
                // bits set leaves -1.
                bool FirstRayFoundFlag = false;
                int FirstRayIndex = -1;

                for (int count_1 = 0; count_1 < 8; count_1++)
                {
                    if ((m_AvailableRaysMask & (1 << count_1)) != 0 && FirstRayFoundFlag == false)
                    {
                        FirstRayFoundFlag = true;
                        FirstRayIndex = count_1;
                    }
                }

                // The ray count comes from m_numOfChannels, not from counting mask bits, so the
                // two are not checked against each other here.
                vo.Add(new DiagDB_Data_Structure(c_CMarkRayCount, DiagDB_Field_Type.Long, (long)m_numOfChannels));
                // The maximum of 8 matches the eight mask bits scanned by every ray loop in this
                // method.
                vo.Add(new DiagDB_Data_Structure(c_CMarkRayMaxCount, DiagDB_Field_Type.Long, 8L));
                vo.Add(new DiagDB_Data_Structure(c_CMarkRayOffset, DiagDB_Field_Type.Long, (long)FirstRayIndex));

                //---------------Уставки
                if (m_SetPointListRef != null)
                {
                    // Uses the same name mapping as the schema pass, so every setpoint that got
                    // fields gets matching values, and unmatched names are skipped in both passes.
                    foreach (Forms.Devices.UFG.SetPoint sp in m_SetPointListRef)
                    {
                        string n2 = null;
                        double v2 = 0;

                        // Every case reads the same sp.Value; the switch only chooses the label.
                        switch (sp.Name)
                        {
                            case Forms.Devices.UFG.SetPointName.DeviceT:
                                n2 = c_CMarkDeviceTName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Profile:
                                n2 = c_CMarkProfileName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Symmetry:
                                n2 = c_CMarkSymmetryName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Turbulence:
                                n2 = c_CMarkTurbulenceName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Sound:
                                n2 = c_CMarkSoundName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.FlowSpeed:
                                n2 = c_CMarkSpeedName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Voltage:
                                n2 = c_CMarkVoltageName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.Battery:
                                n2 = c_CMarkBatteryName;
                                v2 = sp.Value;
                                break;
                            case Forms.Devices.UFG.SetPointName.SignalNoise:
                                n2 = c_CMarkSignalNoiseName;
                                v2 = sp.Value;
                                break;
                        }

                        if (n2 != null)
                        {
                            // The five values follow the schema's order: value, MinY, MinG, MaxG,
                            // MaxY.
                            vo.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0}", n2), DiagDB_Field_Type.Double, v2));
                            vo.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MinY", n2), DiagDB_Field_Type.Double, sp.MinY));
                            vo.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MinG", n2), DiagDB_Field_Type.Double, sp.MinG));
                            vo.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MaxG", n2), DiagDB_Field_Type.Double, sp.MaxG));
                            vo.Add(new DiagDB_Data_Structure(string.Format("Уставки: {0} - MaxY", n2), DiagDB_Field_Type.Double, sp.MaxY));
                        }
                    }
                }
                //--------------

                //--------------
                vo.Add(new DiagDB_Data_Structure(c_CMarkAvailableBeams, DiagDB_Field_Type.Long, (long)m_AvailableRaysMask));
                //--------------

                vo.Add(new DiagDB_Data_Structure(c_CMarkAlarmFlags, DiagDB_Field_Type.Long, (long)m_AlarmFlags));
                // Bit masks are widened to long to fit the 8-byte Long fields.
                vo.Add(new DiagDB_Data_Structure(c_CMarkSOSErrRays, DiagDB_Field_Type.Long, (long)m_SOSErrorRaysMask));

                vo.Add(new DiagDB_Data_Structure(c_CMarkRgValueName, DiagDB_Field_Type.Long, (long)m_FirstGain_RG));

                // The low (alarm) criterion is taken from m_SSTestCrit_2 and the high (warning)
                // criterion from m_SSTestCrit_1, each divided by 100 before storing.
                vo.Add(new DiagDB_Data_Structure(c_CMarkCheckLowCrit, DiagDB_Field_Type.Double, m_SSTestCrit_2 / 100));
                vo.Add(new DiagDB_Data_Structure(c_CMarkCheckHighCrit, DiagDB_Field_Type.Double, m_SSTestCrit_1 / 100));

                // The count is written even when it is still int.MaxValue, which is the marker
                // that no chart series had points.
                vo.Add(new DiagDB_Data_Structure(c_CMarkTrendTimePointsCount, DiagDB_Field_Type.Long, (long)count_2));
                // Trend values are built only for a real point count. Otherwise the mean
                // deviation, time points, per-ray means, trend blobs and flow speed get no values,
                // although their fields were declared.
                if (count_2 > 0 && count_2 != int.MaxValue)
                {
                    // One float buffer is reused for every series in turn; each BlockCopy takes a
                    // snapshot into a fresh byte array before the buffer is overwritten.
                    float[] floatArray = new float[count_2];
                    byte[] byteArray_1 = new byte[4 * count_2];

                    byte[] diagSpeedDevArray = new byte[4 * count_2];

                    // `Series_CheckSS` supplies both the deviation trend (Y values) and the shared
                    // time axis (X values) for all trend blobs.
                    System.Windows.Forms.DataVisualization.Charting.DataPointCollection dpc = chart_SoundSpeeds.Series["Series_CheckSS"].Points;

                    double rel = 0;
                    // The mean is the sum of the first count_2 Y values divided by count_2. For
                    // example, Y values 1, 2 and 3 with count_2 = 3 give 2.
                    for (int count_3 = 0; count_3 < count_2 && count_3 < dpc.Count; count_3++)
                    {
                        floatArray[count_3] = (float)dpc[count_3].YValues[0];
                        rel += dpc[count_3].YValues[0];
                    }
                    if (count_2 != 0)
                        rel /= count_2;

                    // BlockCopy copies the raw float bits in the machine's native byte order, 4
                    // bytes per point, so the blob holds exactly count_2 floats.
                    Buffer.BlockCopy(floatArray, 0, diagSpeedDevArray, 0, diagSpeedDevArray.Length);
                    vo.Add(new DiagDB_Data_Structure(c_CMarkRelSpeedDif, DiagDB_Field_Type.Double, rel));

                    // The same buffer is refilled with X values, and the time-axis snapshot is
                    // taken only after the deviation snapshot above.
                    for (int count_3 = 0; count_3 < count_2 && count_3 < dpc.Count; count_3++)
                    {
                        floatArray[count_3] = (float)dpc[count_3].XValue;
                    }

                    Buffer.BlockCopy(floatArray, 0, byteArray_1, 0, byteArray_1.Length);
                    vo.Add(new DiagDB_Data_Structure(c_CMarkTrendTimePoints, DiagDB_Field_Type.Byte, byteArray_1));
                    vo.Add(new DiagDB_Data_Structure(c_CMarkTrendSpOfSndDev, DiagDB_Field_Type.Byte, diagSpeedDevArray));

                    // Reset before the ray loop; only the flow-speed means are summed into it.
                    difS = 0;

                    //4.x
                    for (int count_3 = 0; count_3 < 8; count_3++)
                    {
                        if ((m_AvailableRaysMask & (1 << count_3)) != 0)
                        {
                            // Fresh arrays are allocated per ray, because the value entries keep
                            // references to these arrays.
                            byte[] byteArray_2 = new byte[4 * count_2];
                            byte[] byteArray_3 = new byte[4 * count_2];

                            byte[] byteArray_4 = new byte[4 * count_2];
                            byte[] byteArray_5 = new byte[4 * count_2];
                            byte[] byteArray_6 = new byte[4 * count_2];

                            string numStr = count_3.ToString();

                            // Chart series are numbered from 1 while rays are numbered from 0, so
                            // ray 0 reads "Series1".
                            dpc = chart_SoundSpeeds.Series["Series" + ((count_3) + 1).ToString()].Points;
                            rel = 0;
                            // Each sound-speed series of a listed chart has at least count_2
                            // points when it is non-empty, so the loop normally fills the whole
                            // buffer.
                            for (int count_4 = 0; count_4 < count_2 && count_4 < dpc.Count; count_4++)
                            {
                                floatArray[count_4] = (float)dpc[count_4].YValues[0];
                                rel += dpc[count_4].YValues[0];
                            }
                            if (count_2 != 0)
                                rel /= count_2;

                            vo.Add(new DiagDB_Data_Structure(c_CMarkDiagSpeedOfSoundDevName + numStr, DiagDB_Field_Type.Double, rel));
                            Buffer.BlockCopy(floatArray, 0, byteArray_2, 0, byteArray_2.Length);

                            //

                            rel = 0;
                            // Flow series use the "Series_RD_" prefix with the same 1-based
                            // numbering.
                            dpc = chart_FlowSpeeds.Series["Series_RD_" + ((count_3) + 1).ToString()].Points;
                            for (int count_4 = 0; count_4 < count_2 && count_4 < dpc.Count; count_4++)
                            {
                                floatArray[count_4] = (float)dpc[count_4].YValues[0];
                                rel += dpc[count_4].YValues[0];
                            }
                            if (count_2 != 0)
                                rel /= count_2;

                            // Only the flow mean feeds the average flow speed that is later saved
                            // and used for the file's class number.
                            difS += rel;

                            vo.Add(new DiagDB_Data_Structure(c_CMarkDiagSpeedFlowFltName + numStr, DiagDB_Field_Type.Double, rel));
                            Buffer.BlockCopy(floatArray, 0, byteArray_3, 0, byteArray_3.Length);

                            //

                            dpc = chart_SnrAgc.Series["Series_SNR_" + ((count_3) + 1).ToString()].Points;
                            // SNR and AGC come from the same chart under the "Series_SNR_" and
                            // "Series_AGC_" prefixes.
                            rel = 0;
                            for (int count_4 = 0; count_4 < count_2 && count_4 < dpc.Count; count_4++)
                            {
                                floatArray[count_4] = (float)dpc[count_4].YValues[0];
                                rel += dpc[count_4].YValues[0];
                            }
                            if (count_2 != 0)
                                rel /= count_2;

                            vo.Add(new DiagDB_Data_Structure(c_CMarkDiagSNRName + numStr, DiagDB_Field_Type.Double, rel));
                            Buffer.BlockCopy(floatArray, 0, byteArray_4, 0, byteArray_4.Length);

                            //

                            dpc = chart_SnrAgc.Series["Series_AGC_" + ((count_3) + 1).ToString()].Points;
                            rel = 0;
                            for (int count_4 = 0; count_4 < count_2 && count_4 < dpc.Count; count_4++)
                            {
                                floatArray[count_4] = (float)dpc[count_4].YValues[0];
                                rel += dpc[count_4].YValues[0];
                            }
                            if (count_2 != 0)
                                rel /= count_2;

                            vo.Add(new DiagDB_Data_Structure(c_CMarkDiagGainValName + numStr, DiagDB_Field_Type.Double, rel));
                            Buffer.BlockCopy(floatArray, 0, byteArray_5, 0, byteArray_5.Length);

                            //

                            dpc = chart_reserved.Series["Series_RU_" + ((count_3) + 1).ToString()].Points;
                            rel = 0;
                            // `chart_reserved` did not count toward count_2 and may hold fewer
                            // points. The buffer is zeroed first, so positions past its end are
                            // stored as 0 and not as leftovers from the AGC series.
                            Array.Clear(floatArray, 0, floatArray.Length);
                            for (int count_4 = 0; count_4 < count_2 && count_4 < dpc.Count; count_4++)
                            {
                                floatArray[count_4] = (float)dpc[count_4].YValues[0];
                                rel += dpc[count_4].YValues[0];
                            }
                            // Divides by the number of points actually summed. For example, 40
                            // points with count_2 = 100 give the mean of those 40 values, not
                            // their sum divided by 100.
                            if (Math.Min(count_2, dpc.Count) != 0)
                                rel /= Math.Min(count_2, dpc.Count);

                            vo.Add(new DiagDB_Data_Structure(c_CMarkDiagErrPercentName + numStr, DiagDB_Field_Type.Double, rel));
                            Buffer.BlockCopy(floatArray, 0, byteArray_6, 0, byteArray_6.Length);

                            //

                            vo.Add(new DiagDB_Data_Structure(string.Format(g2FlowSpeedFlt, count_3), DiagDB_Field_Type.Byte, byteArray_3));
                            // Blobs are added in a different order from the schema; each value is
                            // tied to its field only by name.
                            vo.Add(new DiagDB_Data_Structure(string.Format(g1SpeedOfSoundFlt, count_3), DiagDB_Field_Type.Byte, byteArray_2));
                            vo.Add(new DiagDB_Data_Structure(string.Format(g4SNR, count_3), DiagDB_Field_Type.Byte, byteArray_4));
                            vo.Add(new DiagDB_Data_Structure(string.Format(g5Gain, count_3), DiagDB_Field_Type.Byte, byteArray_5));
                            vo.Add(new DiagDB_Data_Structure(string.Format(g3ErrorPercent, count_3), DiagDB_Field_Type.Byte, byteArray_6));
                        }
                    }
                    // The average flow speed is the sum of per-ray means divided by the channel
                    // count. For example, ray means 10.2 and 10.4 with two channels give 10.3
                    // after rounding to one decimal.
                    difS /= m_numOfChannels;

                    //скорость потока
                    vo.Add(new DiagDB_Data_Structure(c_CMarkFlowSpeedName, DiagDB_Field_Type.Double, Math.Round(difS, 1)));
                }
                //4.0

                if (checkBox_EnableOscills.Checked == true && m_OscContainer.F_Af_Ab != null)
                {
                    // Recomputed as a point count for the float buffers; the schema pass had
                    // turned it into a byte count.
                    oscLenWrite = (ushort)(m_ispSlaveDeviceRef.OscillPoints <= m_OscContainer.F_Af_Ab.GetLength(1) ? 
                        m_ispSlaveDeviceRef.OscillPoints : 
                        m_OscContainer.F_Af_Ab.GetLength(1));
                    // The float buffer holds one oscillogram row, and the byte buffer is four
                    // times its length.
                    float[] oscFloat = new float[oscLenWrite];
                    byte[] oscByte = new byte[oscLenWrite * 4];

                    //Осциллограммы
                    //первые индекс - ось времени
                    //вторые - 4 пучка осциллограмм с 8 лучей

                    //ось времени
                    for (int count_0 = 0; count_0 < m_ispSlaveDeviceRef.OscillPoints && count_0 < m_OscContainer.F_Af_Ab.GetLength(1); count_0++)
                    {
                        // Row 0 of the container is the shared time axis for every ray's
                        // oscillograms.
                        oscFloat[count_0] = (float)m_OscContainer.F_Af_Ab[0, count_0];
                    }
                    Buffer.BlockCopy(oscFloat, 0, oscByte, 0, oscByte.Length);

                    vo.Add(new DiagDB_Data_Structure(o0Time, DiagDB_Field_Type.Byte, oscByte));

                    // Ray k uses rows 4k+1 to 4k+4 in the order FWD, FWD XO, BWD, BWD XO. For
                    // example, ray 2 uses rows 9, 10, 11 and 12, and row 0 stays the time axis.
                    int indFWD = 1;
                    int indFWD_XO = indFWD + 1;
                    int indBWD = indFWD_XO + 1;
                    int indBWD_XO = indBWD + 1;

                    // Only rays in the mask are copied, which matches the schema's oscillogram
                    // fields.
                    for (int count_4 = 0; count_4 < 8; count_4++)
                    {
                        if ((m_AvailableRaysMask & (1 << count_4)) != 0)
                        {
                            byte[] byteArray_1 = new byte[oscLenWrite * 4];
                            byte[] byteArray_2 = new byte[oscLenWrite * 4];
                            byte[] byteArray_3 = new byte[oscLenWrite * 4];
                            byte[] byteArray_4 = new byte[oscLenWrite * 4];

                            for (int count_0 = 0; count_0 < oscLenWrite; count_0++)
                            {
                                // Each of the four loops overwrites the same float buffer from one
                                // container row and is snapshotted to its own byte array right
                                // after.
                                oscFloat[count_0] = (float)m_OscContainer.F_Af_Ab[4 * count_4 + indFWD, count_0];
                            }
                            Buffer.BlockCopy(oscFloat, 0, byteArray_1, 0, byteArray_1.Length);

                            for (int count_0 = 0; count_0 < oscLenWrite; count_0++)
                            {
                                oscFloat[count_0] = (float)m_OscContainer.F_Af_Ab[4 * count_4 + indFWD_XO, count_0];
                            }
                            Buffer.BlockCopy(oscFloat, 0, byteArray_2, 0, byteArray_2.Length);

                            for (int count_0 = 0; count_0 < oscLenWrite; count_0++)
                            {
                                oscFloat[count_0] = (float)m_OscContainer.F_Af_Ab[4 * count_4 + indBWD, count_0];
                            }
                            Buffer.BlockCopy(oscFloat, 0, byteArray_3, 0, byteArray_3.Length);

                            for (int count_0 = 0; count_0 < oscLenWrite; count_0++)
                            {
                                oscFloat[count_0] = (float)m_OscContainer.F_Af_Ab[4 * count_4 + indBWD_XO, count_0];
                            }
                            Buffer.BlockCopy(oscFloat, 0, byteArray_4, 0, byteArray_4.Length);

                            // The names use the same zero-based ray index as the schema, so the
                            // oscillogram names line up with the fields declared earlier.
                            vo.Add(new DiagDB_Data_Structure(string.Format(o1oscFWD, count_4), DiagDB_Field_Type.Byte, byteArray_1));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o2oscFWD, count_4), DiagDB_Field_Type.Byte, byteArray_2));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o3oscBWD, count_4), DiagDB_Field_Type.Byte, byteArray_3));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o4oscBWD, count_4), DiagDB_Field_Type.Byte, byteArray_4));
                        }
                    }
                }
                else
                {
                    //Осциллограммы
                    //первые индекс - ось времени
                    //вторые - 4 пучка осциллограмм с 8 лучей
                    byte[] oscByte = new byte[oscLenWrite];
                    // One zero-filled buffer, sized from the schema's byte count, stands in for
                    // the time axis and every ray's oscillograms. All those entries share the same
                    // array instance.
                    vo.Add(new DiagDB_Data_Structure(o0Time, DiagDB_Field_Type.Byte, oscByte));

                    for (int count_4 = 0; count_4 < 8; count_4++)
                    {
                        if ((m_AvailableRaysMask & (1 << count_4)) != 0)
                        {
                            vo.Add(new DiagDB_Data_Structure(string.Format(o1oscFWD, count_4), DiagDB_Field_Type.Byte, oscByte));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o2oscFWD, count_4), DiagDB_Field_Type.Byte, oscByte));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o3oscBWD, count_4), DiagDB_Field_Type.Byte, oscByte));
                            vo.Add(new DiagDB_Data_Structure(string.Format(o4oscBWD, count_4), DiagDB_Field_Type.Byte, oscByte));
                        }
                    }
                }

                // The group checksums come from m_CSumOfGrpParams, matched by position between its
                // Keys and Values.
                if (m_ispSlaveDeviceRef != null)
                {
                    // The combined checksum starts from all ones and XORs in each group value. For
                    // example, groups 0x0000000F and 0x000000F0 give 0xFFFFFF00, and with no
                    // groups it stays 0xFFFFFFFF.
                    uint cs0 = 0xffffffff;

                    //контрольная сумма групп параметров
                    for (int count_1 = 0; count_1 < m_CSumOfGrpParams.Count; count_1++)
                    {
                        // The group value is widened to long for the 8-byte field. Its name must
                        // match the schema entry built from the same key.
                        vo.Add(new DiagDB_Data_Structure("Контрольная сумма " +
                            m_CSumOfGrpParams.Keys[count_1], DiagDB_Field_Type.Long, (long)m_CSumOfGrpParams.Values[count_1]));

                        cs0 ^= m_CSumOfGrpParams.Values[count_1];
                    }

                    //общая контрольная сумма
                    vo.Add(new DiagDB_Data_Structure("Общая контрольная сумма", DiagDB_Field_Type.Long, (long)cs0));
                }

                //имя файла
                string fileName = (radioButton_Reference.Checked ? "R_" : "C_")
                    + m_DeviceReportTask.DeviceSerialNum + "_" +
                    GetClassNumber(Math.Round(difS, 1)).ToString() + "_" +
                    dt.ToString("dd-MM-yyyy_HH-mm-ss") + ".ude";

                string fileNameCorrected = string.Empty;
                // Builds the file name as a prefix (R_ for reference, C_ for current), the serial
                // number, the class number from the rounded flow speed, and the timestamp. Any
                // character the file system rejects is then replaced with an underscore, so a '/'
                // in the serial number becomes '_'.
                char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
                for (int count_3 = 0; count_3 < fileName.Length; count_3++)
                {
                    // This scans every character, so the timestamp, the extension and the serial
                    // number are all checked.
                    if (Array.IndexOf(invalidChars, fileName[count_3]) >= 0)
                    {
                        fileNameCorrected += "_";
                    }
                    else
                    {
                        fileNameCorrected += fileName[count_3];
                    }
                }

                //полный путь к файлу
                string path = System.IO.Path.Combine(DiagnosticPath, fileNameCorrected);

                // The database type follows the same radio button that chose the R_ or C_ prefix,
                // so the file's name and its type agree.
                if (db.Create(path, fo, radioButton_Reference.Checked ? DiagDB_Type.ExtendedReference : DiagDB_Type.ExtendedCurrent) == true)
                {
                    // Each step runs only if the one before it returned true, so the first failure
                    // shows its own message with the path, and the later steps, including Close,
                    // do not run.
                    if (db.Open(path) == true)
                    {
                        // All values are written in one SaveValue call after the file has been
                        // created with the full schema.
                        if (db.SaveValue(vo) == true)
                        {
                            if (db.Close() == true)
                            {
                                MessageBox.Show("Диагностические данные успешно сохранены в файл:\n" + (string)path, "Внимание");
                            }
                            else
                            {
                                MessageBox.Show("Не могу закрыть диагностический файл:\n" + (string)path, "Внимание");
                            }
                        }
                        else
                        {
                            MessageBox.Show("Не могу сохранить диагностические данные в файл:\n" + (string)path, "Внимание");
                        }
                    }
                    else
                    {
                        MessageBox.Show("Не могу открыть файл диагностики:\n" + (string)path, "Внимание");
                    }
                }
                else
                {
                    MessageBox.Show("Не могу создать файл диагностики:\n" + (string)path, "Внимание");
                }
            }
            else
            {
                // Reached when either the device report or the gas mixture task is missing;
                // nothing is written in that case.
                MessageBox.Show("Недостаточно данных для формирования файла");
            }
        }
    }
}
