/*
 * This part of the main window holds its state, builds the window from the settings and optional
 * command-line connection data, and serves the tabs through IRootFormObject with settings, a
 * locale-change event, status text, table export and text-file import. Results of background
 * transactions come back in two steps. The THR2_Invoke method checks mv_InvokeEnabled and whether
 * the form is disposed, then posts to the UI thread with BeginInvoke, and the matching Impl method
 * builds the output there. Modeless helper windows such as the modem monitor are kept as single
 * instances and created again once disposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Forms;
using GALDELIX.Forms.GasPropsCalcs;
using GALDELIX.Communications;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Поля, конструктор и службы главного окна для вкладок (IRootFormObject).
    /// </summary>
    internal partial class FormMain : Form, GALDELIX.Forms.IRootFormObject
    {
        #region Поля

        internal TelteNexSoftSettings m_MySettings;
        /// <summary>
        /// Static, so every FormMain instance shares it, and each constructor call overwrites it
        /// with its own list.
        /// </summary>
        private static SortedList<string, Type> S_SupportedSlaveDevices;
        private readonly object m_DBWorker;
        private readonly string m_MyBaseName;

        private UniversalMasterDevice m_PacketSheduler;
        private AsyncATModem.ATModemWorker m_ATModemWorker;
        private GlobalMainFormCache m_GlobalMainFormCache;
        private WorkWith_WrapplerBTLE m_bt40_NativeAdapter_Worker;

        private readonly List<SlaveDevice_v3> m_SlaveDevicesList = new List<SlaveDevice_v3>();
        private SlaveDevice_v3 m_PrimarySlaveDevice;

        private Form_TcpGatewayControl m_TcpGatewayForm;
        private FormViewIOOperations m_FormViewIOOperations;
        private Form_SoundSpeedCalculators m_GasCalcForm;
        private readonly List<Form> m_NotDialogsTuningFormList = new List<Form>();
        private FormModemMonitor m_ModemMonitor;
        private AsyncATModem.ModemStateReportEventArg m_ModemMonitorInfoLast;

        private AsyncATModem.DLG_IOChannelStateChanged m_IOChannelStateDlgForInvoke;
        private AsyncATModem.DLG_TaskStateReport m_TaskStateDlgForInvoke;
        private AsyncATModem.DLG_DataSendedOrReceived m_DataSendedOrReceivedDlgForInvoke;
        private AsyncATModem.DLG_ModemStateReport m_ModemStateReportDlgForInvoke;

        private Stopwatch m_RxTxLabelsWatcher;
        private ToolStripStatusLabel[] m_RxTxLabels;
        private ToolStripButton[] m_toolButtons;

        private readonly FormAutoRunParams m_autoRunParams;
        private SlaveDevice_v3 ar_SlaveDeviceRef;
        private SlaveDeviceConnectionInfo ar_deviceToAutoconnectInfo;

        private bool m_low1024;
        private bool m_HideSystemBorder;
        private int m_NoAnswerCnt;

        /// <summary>
        /// Volatile because these flags and counters are read from worker-thread callbacks such as
        /// m_DeviceInfoReport_Done_THR2_Invoke, not only from the UI thread.
        /// </summary>
        private volatile bool mv_InvokeEnabled;
        private volatile bool mv_FormClosing;
        private volatile int mv_InvokeErrors;
        private volatile int mv_MenuErrors;

        /// <summary> Ширина столбца переменной в заголовке окна </summary>
        private const int auto_HeaderVariables_ColumnWidth = 120;
        private int headePanel_CurOffset;
        private int headePanel_AUVariablesQuantity;
        private Label[,] OperationalVarsNamesAndValues;

        private bool NeedZoomX;
        private bool NeedZoomY;
        private bool NeedScrollY;
        private bool SelectionZoneByCursor_ControlAltIsHolding;
        private bool IsMeasuringMode;
        private bool isRightButtonPressed;
        private List<Tuple<double, double>> CursorPositionsList;
        private Point mouseDown;

        private event LocaleChangedEventHandler LocaleChangedDLG;

        #endregion Поля

        /// <param name="_dbWorker">модуль работы с БД (null - нет)</param>
        /// <param name="_baseName">начало заголовка окна</param>
        /// <param name="_settings">настройки программы</param>
        /// <param name="_autoRunParams">подключение из командной строки (null - нет)</param>
        /// <param name="_supportedSlaveDevices">поддерживаемые типы устройств</param>
        /// <param name="_account">учётная запись оператора (не используется)</param>
        public FormMain(object _dbWorker, string _baseName, TelteNexSoftSettings _settings, FormAutoRunParams _autoRunParams,
            SortedList<string, Type> _supportedSlaveDevices, object _account)
        {
            InitializeComponent();

            m_DBWorker = _dbWorker;
            m_MyBaseName = _baseName;
            m_MySettings = _settings;
            m_autoRunParams = _autoRunParams;
            S_SupportedSlaveDevices = _supportedSlaveDevices;
            m_swApplicable = _settings.LastApplicable;

            // Autoconnect data is prepared only when command-line parameters exist and their
            // endpoint string yields link settings. If either is missing,
            // ar_deviceToAutoconnectInfo stays null.
            if (_autoRunParams != null)
            {
                LinkChannelSettingsA link = LinkChannelSettingsA.CreateFromOldConnectionInfo(_autoRunParams.ar_RemoteEndPointStr);
                if (link != null)
                {
                    ar_deviceToAutoconnectInfo = new SlaveDeviceConnectionInfo();
                    ar_deviceToAutoconnectInfo.DeviceID = _autoRunParams.ar_deviceId;
                    ar_deviceToAutoconnectInfo.DeviceAddress = _autoRunParams.ar_address;
                    ar_deviceToAutoconnectInfo.ConnectionStr = _autoRunParams.ar_RemoteEndPointStr;
                    ar_deviceToAutoconnectInfo.LinkChannelSettings = link;
                }
            }

            // Marshaling of worker-thread callbacks is switched on only after every field above
            // has been assigned.
            mv_InvokeEnabled = true;
        }

        /// <summary>
        /// Maps each known mode to its display caption. Any other value falls back to the enum's
        /// own name through ToString.
        /// </summary>
        internal string GetApplicableStr(SoftwareApplicationEnum _swApplicable)
        {
            switch (_swApplicable)
            {
                case SoftwareApplicationEnum.CommercialUser: return "Коммерческий учёт";
                case SoftwareApplicationEnum.ResourceProvider: return "Поставщик ресурса";
                case SoftwareApplicationEnum.SupportService: return "Сервисная служба";
                case SoftwareApplicationEnum.DeviceCheck: return "Поверка";
                case SoftwareApplicationEnum.FirstTune: return "Первичная настройка";
                case SoftwareApplicationEnum.Calibrate: return "Калибровка";
                case SoftwareApplicationEnum.Developer: return "Разработчик";
                default: return _swApplicable.ToString();
            }
        }

        private void OnLocaleChanged(int _newLocaleId, CultureInfo _newLocale)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            LocaleChangedEventHandler dlg = LocaleChangedDLG;
            if (dlg != null)
            {
                dlg(_newLocaleId, _newLocale);
            }
        }

        /// <summary>
        /// Показ/скрытие данных в заголовке окна и их автообновления (пункты меню - отметка на пункте).
        /// </summary>
        private void ToolStripMenuItem_ShowAutoUpdateHeaderData_Click(object sender, EventArgs e)
        {
            // The state comes from whichever of the two linked menu items was clicked and is
            // written to both, so they always show the same check mark.
            bool show = ((ToolStripMenuItem)sender).Checked;
            ToolStripMenuItem_ShowAutoUpdateHeaderData.Checked = show;
            toolStripMenuItem1.Checked = show;
            m_MySettings.AutoUpdateHearedEnabled = show;
            // The header panel's Tag holds the device whose variables are shown there, and that
            // device's auto-update follows the menu state.
            SlaveDevice_v3 slaveDev = tableLayoutPanel_HeaderWithData.Tag as SlaveDevice_v3;
            if (slaveDev != null)
            {
                slaveDev.auto_HeaderVariables.UpdateEnabled = show;
            }
            // The header pane collapses when hiding is chosen or no device is attached. For
            // example, show = true with no device still gives Panel1Collapsed = true.
            splitContainer1.Panel1Collapsed = !show || slaveDev == null;
        }

        private void ToolStripMenuItem_ShowLeftPanel_CheckedChanged(object sender, EventArgs e)
        {
            toolStrip1.Visible = toolStripMenuItem_ShowLeftPanel.Checked;
        }

        /// <summary>
        /// "Настройки программы": диалог настроек; по OK настройки применяются.
        /// </summary>
        private void настройкиПрограммыToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormMainSettings fms = new FormMainSettings(this);
            // Settings are applied only on OK. NeedReloadDevicesList tells ApplyMySettings whether
            // the device list must be rebuilt. The dialog is disposed explicitly because a form
            // shown with ShowDialog is not disposed on close.
            if (fms.ShowDialog() == DialogResult.OK)
            {
                ApplyMySettings(fms.NeedReloadDevicesList);
            }
            fms.Dispose();
        }

        /// <summary>
        /// "Информация об устройстве": запрос отчёта основного устройства и показ его текста.
        /// </summary>
        private void DeviceInfoX11_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_PrimarySlaveDevice != null)
            {
                // The completion callback runs off the UI thread, which is why it goes through the
                // THR2_Invoke wrapper. The clicked item is passed as sender. If no task is
                // returned, nothing starts and the status text stays unchanged.
                HPTask_DeviceReport reportTask = m_PrimarySlaveDevice.GetDeviceReportTask(null, m_DeviceInfoReport_Done_THR2_Invoke, sender);
                if (reportTask != null)
                {
                    UpdateToolStripStatusLabel("Чтение информации об устройстве...", false);
                    reportTask.Start();
                }
            }
        }

        private void m_DeviceInfoReport_Done_THR2_Invoke(object sender, TransactionCompletedEventArgs args)
        {
            // The result is dropped when marshaling is disabled or the form is disposing or
            // disposed, since BeginInvoke needs a live window handle.
            if (!mv_InvokeEnabled || this.Disposing || this.IsDisposed) return;
            try
            {
                this.BeginInvoke(new TransactionDoneEventDLG(m_DeviceInfoReport_Done_THR2_Impl), new object[] { sender, args });
            }
            catch
            {
                // Failures to post are counted instead of thrown, because this runs on a worker
                // thread where an exception would not reach the UI.
                mv_InvokeErrors++;
            }
        }

        private void m_DeviceInfoReport_Done_THR2_Impl(object sender, TransactionCompletedEventArgs args)
        {
            // Completions whose TrObject is not a device report are ignored.
            HPTask_DeviceReport report = args.TrObject as HPTask_DeviceReport;
            if (report == null) return;
            if (args.TrResult != TransactionResult.Done)
            {
                MessageBox.Show("Информация об устройстве не получена: " + args.TrResult_Txt, "Информация об устройстве",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("Устройство: " + report.DeviceName);
            sb.AppendLine("Серийный номер: " + report.DeviceSerialNum);
            sb.AppendLine("Версия ПО (метрологическая часть): " + report.DeviceMtrFWVer);
            sb.AppendLine("Версия ПО (неметрологическая часть): " + report.DeviceNonMtrFWVer);
            // The date line is added only when the device returned its clock value, with " (UTC)"
            // appended if the device clock is set to UTC.
            if (report.DateTimeByDevice.HasValue)
            {
                sb.AppendLine("Дата/время прибора: " + report.DateTimeByDevice.Value.ToString("dd.MM.yyyy HH:mm:ss") +
                    (report.DeviceClockSetToUTC ? " (UTC)" : String.Empty));
            }
            // ServerIdValues is read as a table with a name in column 0 and a value in column 1.
            // Each row becomes one "name: value" line, so 3 rows add 3 lines.
            if (report.ServerIdValues != null)
            {
                for (int ii = 0; ii < report.ServerIdValues.GetLength(0); ii++)
                {
                    sb.AppendLine(report.ServerIdValues[ii, 0] + ": " + report.ServerIdValues[ii, 1]);
                }
            }
            MessageBox.Show(sb.ToString(), "Информация об устройстве", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Щелчок по уровню сигнала модема: окно монитора модема (одно, немодальное).
        /// </summary>
        private void toolStripStatusLabel_ModemSigLevel_Click(object sender, EventArgs e)
        {
            // Only one monitor window exists at a time. A new one is created only when none exists
            // or the previous one was closed and disposed, and it is filled with the last modem
            // report so it does not open empty.
            if (m_ModemMonitor == null || m_ModemMonitor.IsDisposed)
            {
                m_ModemMonitor = new FormModemMonitor();
                m_ModemMonitor.UpdateInfo(m_ModemMonitorInfoLast);
                m_ModemMonitor.Show(this);
            }
            // Runs for both a new and an existing window, so a click always brings the monitor to
            // the front.
            m_ModemMonitor.BringToFront();
        }

        #region IRootFormObject

        public TelteNexSoftSettings MySettings { get { return m_MySettings; } }

        public event LocaleChangedEventHandler LocaleChanged
        {
            add { LocaleChangedDLG += value; }
            remove { LocaleChangedDLG -= value; }
        }

        /// <summary>
        /// Explicit implementation that returns the volatile closing flag, so callers on any thread
        /// read the current value.
        /// </summary>
        bool IRootFormObject.FormClosing { get { return mv_FormClosing; } }

        public void UpdateToolStripStatusLabel(object sender, string newText, bool needRepaint)
        {
            // The sender is not used; the text goes to the form's own status-label method.
            UpdateToolStripStatusLabel(newText, needRepaint);
        }

        public void SaveTableContentToFile_WithDialog(object sender, string dialogTitle, DataGridView sourceTable, string rowsHeaderColumnName)
        {
            // The form's shared saveFileDialog1 is reused, so its filter and other settings carry
            // over between calls, while the title and start folder are reset on each call.
            saveFileDialog1.Title = dialogTitle;
            saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is 1-based. Indexes 1 and 3 give ';' and the others give tab, while
                // 1 and 2 give UTF-8. So index 2 gives tab with UTF-8, and index 3 gives ';'
                // without UTF-8.
                char spacer = (saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 3) ? ';' : '\t';
                bool saveAsUtf8 = (saveFileDialog1.FilterIndex == 1 || saveFileDialog1.FilterIndex == 2);
                string errStr = S_SaveTableContentToFile(sourceTable, saveFileDialog1.FileName, rowsHeaderColumnName, spacer, saveAsUtf8);
                // S_SaveTableContentToFile reports problems as a string. Only a non-empty string
                // is shown, as an error box.
                if (!String.IsNullOrEmpty(errStr))
                {
                    MessageBox.Show(errStr, dialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns null both on success and on cancel. On cancel both out values stay null, so a
        /// caller tells them apart by fileName. On a read error it returns the exception message,
        /// with fileName set and fileLines null.
        /// </summary>
        public string ReadTxtFileContent_WithDialog(object sender, string dialogTitle, bool textFilesOnly, out string[] fileLines, out string fileName)
        {
            fileLines = null;
            fileName = null;
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = dialogTitle;
                ofd.Filter = textFilesOnly ? "Текстовые файлы (*.csv;*.txt)|*.csv;*.txt" : "Все файлы (*.*)|*.*";
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }
                fileName = ofd.FileName;
            }
            // The file is read after the using block has disposed the dialog. Only the chosen path
            // is kept from it.
            try
            {
                fileLines = File.ReadAllLines(fileName);
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return null;
        }

        #endregion IRootFormObject
    }
}
