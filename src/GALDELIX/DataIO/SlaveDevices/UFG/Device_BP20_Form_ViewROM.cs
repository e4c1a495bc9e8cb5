/*
 * Shows the passport stored in the device's memory as name/value rows: subscriber and supplier
 * details, then the verifier's name, phone, information and address. When the form loads and the
 * device is a Device_BP20_UFG_Ep, a read starts at once, and a click starts the same read on
 * demand. A click queues a read task kept in m_ReadTask, and the completion callback is marshalled
 * to the UI thread, where the grid is rebuilt. The decoded passport stays in M_Passport, readable
 * from outside the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Окно-инструмент "Паспорт прибора": паспорт из памяти прибора (абонент, поставщик,
    /// сведения о поверителе), прочитанный пользовательскими функциями 0x52 и 0x50.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.Calibrate |
        SoftwareApplicationEnum.ResourceProvider | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Паспорт прибора", "Просмотр паспорта прибора, записанного в его памяти", null, true)]
    internal partial class Device_BP20_Form_ViewROM : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly Device_BP20_UFG_Ep m_slaveDeviceRef;
        private Device_BP20_UFG_Ep.BP20_DevicePassportInfo_TaskOfRead m_ReadTask;

        /// <summary>
        /// Последний прочитанный паспорт (null, если не прочитан или не заполнен).
        /// </summary>
        internal BP20_InfoFromROM_Passport M_Passport { get; private set; }

        public Device_BP20_Form_ViewROM()
        {
            InitializeComponent();
        }

        public Device_BP20_Form_ViewROM(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            // Null when the device is not a Device_BP20_UFG_Ep; Load then does not read.
            m_slaveDeviceRef = slaveDeviceRef as Device_BP20_UFG_Ep;
        }

        private void Device_BP20_Form_ViewROM_Load(object sender, EventArgs e)
        {
            if (m_slaveDeviceRef != null)
                buttonRead_Click(buttonRead, EventArgs.Empty);
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            buttonRead.Enabled = false;
            label_Result.Text = "Чтение паспорта...";
            m_ReadTask = new Device_BP20_UFG_Ep.BP20_DevicePassportInfo_TaskOfRead(m_slaveDeviceRef, null, TransactionDoneEventInvoke, null);
            m_slaveDeviceRef.AddTransactionTask(m_ReadTask);
        }

        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            // Results after disposal, or before the window handle exists, are dropped, since
            // BeginInvoke needs the handle.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            buttonRead.Enabled = true;
            dataGridView1.Rows.Clear();
            // On a failed transaction M_Passport is left as it was, so it may still hold an
            // earlier passport.
            if (args.TrResult != TransactionResult.Done)
            {
                label_Result.Text = "Ошибка чтения: " + args.TrResult_Txt;
                return;
            }
            string errorMsg;
            // A non-null errorMsg replaces the success text. A null passport overwrites any
            // earlier one and leaves the grid empty.
            M_Passport = m_ReadTask.Get_InfoFromROM_Passport(out errorMsg);
            label_Result.Text = errorMsg ?? "Паспорт прочитан";
            if (M_Passport == null)
                return;

            AddUser("Абонент", M_Passport.Info_Abonent);
            AddUser("Поставщик", M_Passport.Info_Provider);
            dataGridView1.Rows.Add("Поверитель", M_Passport.Info_MeterUnit.Name);
            dataGridView1.Rows.Add("  телефон", M_Passport.Info_MeterUnit.Telephone);
            dataGridView1.Rows.Add("  сведения", M_Passport.Info_MeterUnit.Information);
            dataGridView1.Rows.Add("  адрес", AddressText(M_Passport.Info_MeterUnit.PostAddress));
        }

        /// <summary>
        /// Adds four rows for one party: its name under the title, then INN, phone and address as
        /// indented sub-rows.
        /// </summary>
        private void AddUser(string title, BP20_InfoFromROM_User user)
        {
            dataGridView1.Rows.Add(title, user.Name);
            dataGridView1.Rows.Add("  ИНН", user.INN);
            dataGridView1.Rows.Add("  телефон", user.Telephone);
            dataGridView1.Rows.Add("  адрес", AddressText(user.PostAddress));
        }

        /// <summary>
        /// Joins the non-empty address fields with ", " in fixed order from country to appendix.
        /// For example, with only Country "RU", Street "Main" and House "5" filled, it returns "RU,
        /// Main, 5"; an all-empty record returns an empty string.
        /// </summary>
        private static string AddressText(BP20_ROMINFO_AddressRecord a)
        {
            List<string> parts = new List<string>();
            foreach (string s in new string[] { a.Country, a.Region, a.Village, a.Area, a.Street, a.House, a.OfficeOrApartment, a.Appendix })
            {
                if (!string.IsNullOrEmpty(s))
                    parts.Add(s);
            }
            return string.Join(", ", parts.ToArray());
        }
    }
}
