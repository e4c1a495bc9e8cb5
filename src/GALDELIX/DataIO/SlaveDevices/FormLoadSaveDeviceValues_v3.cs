/*
 * A tool window copies a device's settings to a file and back. The constructor selects the
 * variables that can be read, written and restored and are not hidden. Saving queues a read task
 * for them and, once the device reports completion, writes their values to the chosen file.
 * Loading parses the file, matches saved values to those variables by address, size and name hash,
 * can confirm with the user and ask for a password, then queues a write task. Transaction
 * callbacks are marshalled to the UI thread, and the stored task references tell the completion
 * handler which operation finished.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using GALDELIX.Dialogs;

namespace GALDELIX.DataIO.SlaveDevices
{
    /// <summary>
    /// Окно-инструмент "Сохранение/загрузка настроек": значения настроек прибора читаются и
    /// сохраняются в файл (SaveVariableValuesMap_v3), из файла - записываются в прибор
    /// (LoadVariableValuesMap_v3).
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Сохранение/загрузка настроек", "Сохранение настроек прибора в файл и загрузка их из файла", null, true)]
    internal partial class FormLoadSaveDeviceValues_v3 : Form
    {
        private const string C_FileFilter = "Настройки прибора (*.dvv)|*.dvv|Все файлы (*.*)|*.*";

        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;

        /// <summary>
        /// Настройки, которые сохраняются и восстанавливаются: читаемые и записываемые, не скрытые,
        /// без запрета восстановления.
        /// </summary>
        private readonly List<ASlaveVariable> m_Variables = new List<ASlaveVariable>();
        /// <summary>
        /// Target path, kept from BeginSave until the read task completes, when the file is
        /// written.
        /// </summary>
        private string m_FileName;
        /// <summary>
        /// Stored before queuing so the completion handler can tell a read from a write by
        /// comparing TrObject.
        /// </summary>
        private HPTask_ReadListOfVariables m_ReadTask;
        private HPTask_WriteVariablesList m_WriteTask;

        public FormLoadSaveDeviceValues_v3()
        {
            InitializeComponent();
        }

        public FormLoadSaveDeviceValues_v3(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
            // The whole group list may be null, and null groups are skipped by the loop condition.
            if (m_slaveDeviceRef.GroupsOfVariables != null)
            {
                foreach (GroupOfVariables grp in m_slaveDeviceRef.GroupsOfVariables)
                {
                    for (int i = 0; grp != null && i < grp.VariablesCount; i++)
                    {
                        ASlaveVariable v = grp.VariablesList[i];
                        // A variable is saved or restored only if it is readable, writable,
                        // restorable from backup and lacks the Hidden flag.
                        if (v.CanRead && v.CanWrite && v.CanRestoreFromBackup && (v.SpecialApplicable & SpecialApplicableOfSlaveVar.Hidden) == 0)
                            m_Variables.Add(v);
                    }
                }
            }
            label_Info.Text = string.Format("{0}, версия карты параметров {1}. Настроек: {2}", m_slaveDeviceRef.DeviceName, m_slaveDeviceRef.UsedMapOfParamsVersion, m_Variables.Count);
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = C_FileFilter;
                // Proposes the device serial number as the default file name.
                sfd.FileName = m_slaveDeviceRef.MySerialNumber;
                if (sfd.ShowDialog(this) == DialogResult.OK)
                    BeginSave(sfd.FileName);
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = C_FileFilter;
                if (ofd.ShowDialog(this) == DialogResult.OK)
                    BeginLoad(ofd.FileName, true);
            }
        }

        /// <summary>
        /// Читает настройки из прибора; по завершении чтения они сохраняются в файл.
        /// </summary>
        internal void BeginSave(string fileName)
        {
            m_FileName = fileName;
            // The buttons stay disabled until TransactionDoneEventImpl runs, so no second save or
            // load can be started from them while a task is queued.
            SetButtonsEnabled(false);
            // Reads the current device values of m_Variables; the file is written later, in
            // TransactionDoneEventImpl, after the read reports Done.
            m_ReadTask = new HPTask_ReadListOfVariables(m_slaveDeviceRef, m_Variables, TransactionBeginEventInvoke, TransactionDoneEventInvoke, null);
            m_slaveDeviceRef.AddTransactionTask(m_ReadTask);
        }

        /// <summary>
        /// Загружает значения из файла и записывает в прибор те из них, чьи адрес и имя совпадают
        /// с настройками прибора.
        /// </summary>
        internal bool BeginLoad(string fileName, bool askUser)
        {
            byte[] userData;
            string errorStr;
            // Returns null and an error text when the file cannot be interpreted; the text is
            // shown and false is returned.
            SavedValuesFileContainer_v3 svfc = m_slaveDeviceRef.LoadVariableValuesMap_v3(File.ReadAllBytes(fileName), out userData, out errorStr);
            if (svfc == null)
            {
                label_Result.Text = errorStr;
                return false;
            }

            List<KeyValuePair<ASlaveVariable, object>> pairs = new List<KeyValuePair<ASlaveVariable, object>>();
            ASlaveVariable pwdVar = null;
            foreach (ASlaveVariable v in m_Variables)
            {
                // A saved value is used only when its linear address and data size match the
                // variable and its stored name hash matches the variable's name, so a value saved
                // for a different variable at the same address is skipped.
                SingleSavedValue sv = svfc.GetValueByLAddr(v.LinearBeginAddress, (int)v.DataSize);
                if (sv == null || !sv.CheckHashOfName(svfc.ParamNameHasher, v.Name))
                    continue;
                // Values that cannot be decoded from the raw bytes yield null and are skipped.
                object value = v.LoadFromRAW(sv.ValueData, 0, sv.ValueData.Length);
                if (value == null)
                    continue;
                pairs.Add(new KeyValuePair<ASlaveVariable, object>(v, value));
                // The first matched variable whose group has a password variable supplies it; that
                // single password covers the whole write.
                if (pwdVar == null && v.OwnerGroup != null)
                    pwdVar = v.OwnerGroup.PasswordVariableForWriteGroup;
            }

            string fileInfo = string.Format("Файл: {0}, версия {1}, зав. № {2}, создан {3:dd.MM.yyyy HH:mm}. Значений для записи: {4}",
                svfc.StoredDeviceName, svfc.StoredVarsMapVer, svfc.StoredSerial, svfc.CreatedDateTime, pairs.Count);
            label_Result.Text = fileInfo;
            // With nothing to write, the file info stays on screen and false is returned.
            if (pairs.Count == 0)
                return false;

            string pwdStr = null;
            // Without askUser no confirmation or password is requested, and the write task gets no
            // password variable.
            if (askUser)
            {
                if (MessageBox.Show(this, fileInfo + "\r\nЗаписать значения в прибор?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                    return false;
                if (pwdVar != null)
                {
                    using (FormEnterPassword fep = new FormEnterPassword(pwdVar, null))
                    {
                        if (fep.ShowDialog(this) != DialogResult.OK)
                            return false;
                        pwdStr = fep.M_RetPassword;
                    }
                }
            }
            SetButtonsEnabled(false);
            // The password variable is passed only when a password was entered.
            m_WriteTask = new HPTask_WriteVariablesList(m_slaveDeviceRef, pwdStr == null ? null : pwdVar, pwdStr, pairs, TransactionBeginEventInvoke, TransactionDoneEventInvoke, pairs.Count);
            m_slaveDeviceRef.AddTransactionTask(m_WriteTask);
            // True means the write was queued, not that it succeeded; the outcome appears later in
            // label_Result.
            return true;
        }

        private void SetButtonsEnabled(bool enabled)
        {
            buttonSave.Enabled = enabled;
            buttonLoad.Enabled = enabled;
        }

        private void TransactionBeginEventInvoke(object sender, TransactionBeginEventArgs args)
        {
            // BeginInvoke runs the handler on the UI thread and needs a created window handle, so
            // a callback that arrives after the window is closed is dropped.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionBeginEventDLG(TransactionBeginEventImpl), sender, args);
        }

        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionBeginEventImpl(object sender, TransactionBeginEventArgs args)
        {
            label_Result.Text = args.TrObject == m_WriteTask ? "Запись настроек в прибор..." : "Чтение настроек из прибора...";
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            // The buttons are re-enabled on every result, including errors.
            SetButtonsEnabled(true);
            if (args.TrResult != TransactionResult.Done)
            {
                label_Result.Text = "Ошибка: " + args.TrResult_Txt;
                return;
            }
            if (args.TrObject == m_ReadTask)
            {
                string message;
                // Writes the values just read; it returns an error text, or null, in which case
                // the success message is shown.
                string error = m_slaveDeviceRef.SaveVariableValuesMap_v3(m_Variables, m_FileName, m_slaveDeviceRef.UsedMapOfParamsVersion, m_slaveDeviceRef.MySerialNumber, null, out message);
                label_Result.Text = error ?? message;
            }
            else if (args.TrObject == m_WriteTask)
            {
                // The write task's Tag is shown as the count of written values.
                label_Result.Text = string.Format("Настройки записаны в прибор. Значений: {0}", m_WriteTask.Tag);
            }
        }
    }
}
