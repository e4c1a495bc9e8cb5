/*
 * Shows the device's calibration and verification records in a read-only grid. When the form loads
 * and the device reference is a Device_BP20_UFG_Ep, a read starts at once, and the read button
 * starts the same read on demand. A click queues a read task on the device and keeps it in
 * m_ReadTask. The task's completion callback is marshalled to the UI thread, where the grid is
 * rebuilt from that same task's result. The button stays disabled from queuing until completion.
 */
using System;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно-инструмент "Журнал поверок": записи о калибровках и поверках из памяти прибора,
    /// прочитанные пользовательскими функциями 0x52 и 0x53.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.Calibrate |
        SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Журнал поверок", "Просмотр записей о калибровках и поверках прибора", null, true)]
    internal partial class Device_BP20_Form_ViewCAL : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly Device_BP20_UFG_Ep m_slaveDeviceRef;
        private Device_BP20_UFG_Ep.BP20_DeviceCalibrationsInfo_TaskOfRead m_ReadTask;

        public Device_BP20_Form_ViewCAL()
        {
            InitializeComponent();
        }

        public Device_BP20_Form_ViewCAL(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            // Null when the given device is not a Device_BP20_UFG_Ep; Load then skips the
            // automatic read.
            m_slaveDeviceRef = slaveDeviceRef as Device_BP20_UFG_Ep;
        }

        private void Device_BP20_Form_ViewCAL_Load(object sender, EventArgs e)
        {
            if (m_slaveDeviceRef != null)
                buttonRead_Click(buttonRead, EventArgs.Empty);
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            buttonRead.Enabled = false;
            label_Result.Text = "Чтение записей...";
            m_ReadTask = new Device_BP20_UFG_Ep.BP20_DeviceCalibrationsInfo_TaskOfRead(m_slaveDeviceRef, null, TransactionDoneEventInvoke, null);
            m_slaveDeviceRef.AddTransactionTask(m_ReadTask);
        }

        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            // BeginInvoke needs a live window handle, so a result arriving after the form is
            // disposed, or before its handle exists, is dropped.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            buttonRead.Enabled = true;
            dataGridView1.Rows.Clear();
            // A failed transaction and a null result from a successful one both end in the same
            // error text.
            BP20_InfoFromROM_Calibrations cals = args.TrResult == TransactionResult.Done ? m_ReadTask.Get_InfoFromROM_Calibration() : null;
            if (cals == null)
            {
                label_Result.Text = "Ошибка чтения: " + args.TrResult_Txt;
                return;
            }
            foreach (InfoFromROM_Calibration c in cals.Info_Calibrations)
            {
                // Operation and result codes index name tables; a code outside its table, e.g. 7
                // against five names, is shown as the number "7". A NaN maximum error is shown as
                // "-".
                dataGridView1.Rows.Add(c.OperationDate.ToString("dd.MM.yyyy HH:mm"),
                    c.OperationCode >= 0 && c.OperationCode < InfoFromROM_Calibration.OperationNames.Length ? InfoFromROM_Calibration.OperationNames[c.OperationCode] : c.OperationCode.ToString(),
                    c.ResultCode >= 0 && c.ResultCode < InfoFromROM_Calibration.OperationResult.Length ? InfoFromROM_Calibration.OperationResult[c.ResultCode] : c.ResultCode.ToString(),
                    float.IsNaN(c.MaxRatioErrorP) ? "-" : c.MaxRatioErrorP.ToString("N3"),
                    c.CheckLab, c.Metrolog, c.Info);
            }
            label_Result.Text = string.Format("Записей: {0} из {1}", cals.Info_Calibrations.Count, cals.MaxRecords);
        }
    }
}
