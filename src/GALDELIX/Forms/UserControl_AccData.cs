/*
 * Shows the device's data-table variables in a grid, refreshes their values from periodic
 * transaction results, and runs a registrator that can append each poll's values to a file.
 * LoadSlaveDeviceParams builds one row per variable and tags it with that variable;
 * LoadPeriodicTransactionResult then reads the tags to fill values. Checking or unchecking "Пуск"
 * starts or stops registration through one shared handler. StartRegistration either calls BeginRun
 * at once or arms timer_Registrator, which calls BeginRun on its tick and later ends a timed run.
 * m_RegSettings, m_RegRunning and m_RegFileName are set together and are all cleared by
 * StopRegistration.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Вкладка накопленных данных: переменные таблицы данных основного устройства с их значениями
    /// после каждого периодического опроса; регистратор данных (пуск/стоп, настройки регистратора).
    /// </summary>
    internal partial class UserControl_AccData : UserControl
    {
        /// <summary>
        /// Application settings that hold RegistratorSettings; while this is null, the settings
        /// dialog and the start of registration both do nothing.
        /// </summary>
        private VK_UTSW_Ver8.TelteNexSoftSettings m_MySettings;
        /// <summary>
        /// Only transaction results whose Target is this same reference update the grid.
        /// </summary>
        private SlaveDevice_v3 m_SlaveDevice;
        /// <summary>
        /// Настройки текущего запуска регистратора (null - регистратор не запущен и не ждёт запуска).
        /// </summary>
        private DataRegistratorSettings m_RegSettings;
        /// <summary>
        /// Идёт регистрация: группа таблицы данных опрашивается (иначе при m_RegSettings != null -
        /// ожидание запуска).
        /// </summary>
        private bool m_RegRunning;
        /// <summary>
        /// Файл, в который пишутся строки текущего запуска (null - регистрация в таблицу).
        /// </summary>
        private string m_RegFileName;

        public UserControl_AccData()
        {
            InitializeComponent();
        }

        internal void UpdateMyAppSettings(VK_UTSW_Ver8.TelteNexSoftSettings _settings)
        {
            m_MySettings = _settings;
        }

        /// <summary>
        /// Строки таблицы - переменные таблицы данных устройства (null - устройство отключено).
        /// Запущенная регистрация прежнего устройства останавливается.
        /// </summary>
        internal void LoadSlaveDeviceParams(SlaveDevice_v3 _slaveDev)
        {
            // Снятие кнопки "Пуск" останавливает регистрацию прежнего устройства
            if (radioButton_StartReg.Checked)
            {
                // Unchecking fires the handler, which stops the run while m_SlaveDevice still
                // refers to the old device, so the old device's polling is the one switched off.
                radioButton_StartReg.Checked = false;
            }
            m_SlaveDevice = _slaveDev;
            dataGridView_AccData.Rows.Clear();
            if (_slaveDev != null)
            {
                for (int i = 0; i < _slaveDev.auto_DataTableVariables.VariablesList.Count; i++)
                {
                    ASlaveVariable sv = _slaveDev.auto_DataTableVariables.VariablesList[i];
                    int row = dataGridView_AccData.Rows.Add(sv.Name, null, sv.MeasUnitStr, null);
                    // The row keeps its variable in Tag, so LoadPeriodicTransactionResult can find
                    // it without relying on list order.
                    dataGridView_AccData.Rows[row].Tag = sv;
                }
            }
            button_Registrator.Enabled = _slaveDev != null;
            // A device with an empty variable list enables "Регистратор..." but leaves Start and
            // Stop disabled.
            radioButton_StartReg.Enabled = dataGridView_AccData.Rows.Count != 0;
            radioButton_StopReg.Enabled = dataGridView_AccData.Rows.Count != 0;
        }

        internal void LoadPeriodicTransactionResult(AUTransactionCompletedEventArgs _args)
        {
            if (_args.Target != m_SlaveDevice)
            {
                return;
            }
            // Регистрация в файл: строка за каждый опрос (время, затем значения)
            StringBuilder line = (m_RegRunning && m_RegFileName != null) ?
                new StringBuilder(_args.LastUpdatedEndTime.ToString("dd.MM.yyyy HH:mm:ss")) : null;
            for (int i = 0; i < dataGridView_AccData.Rows.Count; i++)
            {
                ASlaveVariable sv = dataGridView_AccData.Rows[i].Tag as ASlaveVariable;
                if (line != null)
                {
                    // The spacer is added for every row, even when the value is missing, so each
                    // line has a fixed column count: with ';' and the second of three values
                    // failing, the line is "time;v1;;v3".
                    line.Append(m_RegSettings.FileCellsSpacer);
                }
                // A row whose variable did not complete keeps its previous value and time on
                // screen.
                if (sv != null && sv.LastTransactionResult == TransactionResult.Done)
                {
                    string value = sv.GetFormattedValue();
                    dataGridView_AccData.Rows[i].Cells[Column_Value.Index].Value = value;
                    // The grid shows only the time of day, while the file line starts with the
                    // full date.
                    dataGridView_AccData.Rows[i].Cells[Column_Time.Index].Value = _args.LastUpdatedEndTime.ToLongTimeString();
                    if (line != null)
                    {
                        line.Append(value);
                    }
                }
            }
            if (line != null)
            {
                // The file is opened, appended to and closed once per poll.
                File.AppendAllText(m_RegFileName, line.AppendLine().ToString(), Encoding.UTF8);
            }
        }

        private void button_Registrator_Click(object sender, EventArgs e)
        {
            if (m_MySettings == null)
            {
                return;
            }
            // The dialog starts from the current settings and the row count; the settings are
            // replaced only on OK. m_RegSettings keeps the object it captured at start.
            using (FormDumperSettings form = new FormDumperSettings(m_MySettings.RegistratorSettings, dataGridView_AccData.Rows.Count))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    m_MySettings.RegistratorSettings = form.GetNewSettings();
                }
            }
        }

        private void radioButton_StartReg_CheckedChanged(object sender, EventArgs e)
        {
            // Обе кнопки делят обработчик, и он вызывается и для снимаемой кнопки: состояние
            // регистратора следует только за кнопкой "Пуск".
            if (radioButton_StartReg.Checked && m_RegSettings == null && m_SlaveDevice != null && m_MySettings != null)
            {
                StartRegistration();
            }
            else if (!radioButton_StartReg.Checked && m_RegSettings != null)
            {
                StopRegistration();
            }
        }

        /// <summary>
        /// Запуск по RunMode: вручную - сразу, по таймеру - через TimeToStartDump, в заданное
        /// время - в ближайшее время суток StartDumpTime.
        /// </summary>
        private void StartRegistration()
        {
            DataRegistratorSettings settings = m_MySettings.RegistratorSettings;
            if ((settings.RegistrationMode == DataRegistratorSettings.RegistrationModes.InSingleFile && string.IsNullOrEmpty(settings.DumpFileName)) ||
                (settings.RegistrationMode == DataRegistratorSettings.RegistrationModes.InDirectory && string.IsNullOrEmpty(settings.DumpDirectory)))
            {
                // Checking Stop unchecks Start and re-enters the handler, but m_RegSettings is
                // still null, so nothing more happens.
                MessageBox.Show("Не задан файл или каталог регистрации (кнопка \"Регистратор...\")", "Регистратор",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                radioButton_StopReg.Checked = true;
                return;
            }
            // Set before the run or the wait begins, so the handler treats the registrator as
            // active from here on.
            m_RegSettings = settings;
            if (m_RegSettings.RunMode == DataRegistratorSettings.RunModes.Manual)
            {
                BeginRun();
                return;
            }
            TimeSpan wait = m_RegSettings.TimeToStartDump;
            if (m_RegSettings.RunMode == DataRegistratorSettings.RunModes.AfterSystemTime)
            {
                // Example: StartDumpTime is 08:00 and it is 22:30 now, so the wait is -14:30, and
                // adding one day gives 9:30.
                wait = m_RegSettings.StartDumpTime - DateTime.Now.TimeOfDay;
                if (wait < TimeSpan.Zero)
                {
                    wait = wait.Add(TimeSpan.FromDays(1));
                }
            }
            label_RegState.Text = "Ожидание запуска: " + DateTime.Now.Add(wait).ToString("dd.MM.yyyy HH:mm:ss");
            // Timer.Interval must be positive, so a zero wait becomes 1 ms and fires on the next
            // tick.
            timer_Registrator.Interval = Math.Max(1, (int)wait.TotalMilliseconds);
            timer_Registrator.Start();
        }

        /// <summary>
        /// Начало регистрации: опрос группы таблицы данных с периодом UpdatePeriod_MSec, файл
        /// запуска, таймер продолжительности (RegDurationTime, ноль - до останова).
        /// </summary>
        private void BeginRun()
        {
            switch (m_RegSettings.RegistrationMode)
            {
                case DataRegistratorSettings.RegistrationModes.InSingleFile:
                    // In single-file mode every run appends to the same file.
                    m_RegFileName = m_RegSettings.DumpFileName;
                    break;
                // A new timestamp-named file is made for each run.
                case DataRegistratorSettings.RegistrationModes.InDirectory:
                    // Новый файл на каждый запуск; расширение - как в диалоге: ';' - CSV, иначе TXT
                    m_RegFileName = Path.Combine(m_RegSettings.DumpDirectory, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") +
                        (m_RegSettings.FileCellsSpacer == ';' ? ".csv" : ".txt"));
                    break;
                default:
                    // In other modes m_RegFileName stays null, so polls only update the grid.
                    m_RegFileName = null;
                    break;
            }
            for (int i = 0; i < m_SlaveDevice.auto_DataTableVariables.VariablesList.Count; i++)
            {
                // Polling is turned on for every data-table variable, not only the rows shown.
                m_SlaveDevice.SetDataTableVariableUpdateState(m_SlaveDevice.auto_DataTableVariables.VariablesList[i], true);
            }
            m_SlaveDevice.auto_DataTableVariables.UpdatePeriod_MS = m_RegSettings.UpdatePeriod_MSec;
            m_SlaveDevice.auto_DataTableVariables.UpdateEnabled = true;
            // From here on LoadPeriodicTransactionResult writes a line for each matching poll.
            m_RegRunning = true;
            label_RegState.Text = "Регистрация: " + m_RegSettings.RegistrationModeTxt +
                (m_RegFileName != null ? " " + m_RegFileName : string.Empty);
            if (m_RegSettings.RegDurationTime > TimeSpan.Zero)
            {
                // The same timer measures the duration; the tick tells the two uses apart by
                // m_RegRunning.
                timer_Registrator.Interval = (int)m_RegSettings.RegDurationTime.TotalMilliseconds;
                timer_Registrator.Start();
            }
        }

        /// <summary>
        /// Останов регистрации (или ожидания запуска): опрос группы выключается, файл одного
        /// файла сжимается в ZIP рядом с ним, если задано CompressFiles_Zip.
        /// </summary>
        private void StopRegistration()
        {
            // Stopped first so that a pending start tick or duration tick cannot fire after the
            // stop.
            timer_Registrator.Stop();
            // A registrator that was only waiting never turned polling on, so there is nothing to
            // switch off.
            if (m_RegRunning)
            {
                m_SlaveDevice.auto_DataTableVariables.UpdateEnabled = false;
                if (m_RegSettings.RegistrationMode == DataRegistratorSettings.RegistrationModes.InSingleFile &&
                    m_RegSettings.CompressFiles_Zip && File.Exists(m_RegFileName))
                {
                    using (ZipArchive zip = new ZipArchive(new FileStream(m_RegFileName + ".zip", FileMode.Create), ZipArchiveMode.Create))
                    using (Stream entry = zip.CreateEntry(Path.GetFileName(m_RegFileName)).Open())
                    using (FileStream source = File.OpenRead(m_RegFileName))
                    {
                        source.CopyTo(entry);
                    }
                }
            }
            m_RegRunning = false;
            m_RegSettings = null;
            m_RegFileName = null;
            label_RegState.Text = "Регистрация остановлена";
        }

        private void timer_Registrator_Tick(object sender, EventArgs e)
        {
            // The timer serves as a one-shot for both the start delay and the duration.
            timer_Registrator.Stop();
            if (m_RegRunning)
            {
                // Истекла продолжительность записи
                radioButton_StopReg.Checked = true;
            }
            else if (m_RegSettings != null)
            {
                BeginRun();
            }
        }
    }
}
