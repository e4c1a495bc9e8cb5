/*
 * Lets the user change a write-access password on one connected device, chosen from the list
 * passed to the constructor. Loading the form fills the device selector, and choosing a device
 * fills the access-level list for that device type. The save click checks the input and asks for
 * the current password in a loop. It then queues device writes through one of three per-type
 * routines, each reporting back through ReadOrWriteTransactionDone_Invoke. That handler moves each
 * completion to the UI thread, appends it to allPwdChangeTrResults and redraws the overall and
 * per-stage result labels from that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Dialogs;

namespace GALDELIX.Forms
{
    public partial class Form_ChangeDevicePassword : Form
    {

        #region СМЕНА ПАРОЛЯ
        /// <summary>
        /// Shared with the caller, not copied; selector indexes map one-to-one onto this list's
        /// indexes, so it must not be reordered while the form is open.
        /// </summary>
        internal List<SlaveDevice_v3> connectedDevicesRefs;
        /// <summary>
        /// One entry per finished write task, in arrival order; replaced with a new list at the
        /// start of each save so stage numbers count only the current attempt.
        /// </summary>
        List<bool> allPwdChangeTrResults = new List<bool>();
        /// <summary>
        /// Read by both transaction handlers before they touch the UI; while false, completions are
        /// ignored.
        /// </summary>
        private volatile bool mv_InvokeEnabled = true;
        /// <summary>
        /// Set only by the device selector handler; the save routines cast it to a concrete device
        /// type based on its runtime type.
        /// </summary>
        SlaveDevice_v3 selectedDevice;
        internal Form_ChangeDevicePassword(List<SlaveDevice_v3> _connectedDevicesRefs)
        {
            // Controls must exist before the password masks are set below.
            InitializeComponent();
            connectedDevicesRefs = _connectedDevicesRefs;

            // Both boxes start masked; rdbtn_ShowNewPwd1_Click switches these between this
            // character and no mask.
            txbx_PwdNew1.PasswordChar = '☆';
            txbx_PwdNew2.PasswordChar = '☆';
        }

        private void Form_ChangeDevicePassword_Load(object sender, EventArgs e)
        {
            try
            {
                // Names are added in list order, so item i names connectedDevicesRefs[i].
                cbbx_DeviceSelector.Items.Clear();
                if (connectedDevicesRefs != null)
                {
                    foreach (var item in connectedDevicesRefs)
                    {
                        cbbx_DeviceSelector.Items.Add(item.DeviceName);
                    }
                    // Selecting item 0 raises SelectedIndexChanged, which sets selectedDevice and
                    // fills the access levels; with an empty or null list nothing is selected and
                    // Save stays disabled.
                    if (cbbx_DeviceSelector.Items.Count > 0)
                        cbbx_DeviceSelector.SelectedIndex = 0;
                }
            }
            catch { }
        }

        private void btn_SaveToDevice_Click(object sender, EventArgs e)
        {
            try
            {
                // For non-Grand devices index 0 is "Оператор", so choosing it on a BP20Uni or
                // PS_Uni device stops here; SelectedItem cannot be null because the index is 0.
                if (cbbx_PwdAccessLevel.SelectedIndex == 0)
                {
                    if (
                        selectedDevice is GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni ||
                        selectedDevice is GALDELIX.DataIO.SlaveDevices.PS.Device_PS_Uni
                        )
                    {
                        MessageBox.Show("Уровень '" + cbbx_PwdAccessLevel.SelectedItem.ToString() + "' не поддерживает использование паролей.", "Операция отменена");
                        return;
                    }
                }
                // Checks run in order, level first, then mismatch, missing level, empty text; the
                // first failure shows its message and ends the click with nothing written.
                if (txbx_PwdNew1.Text != txbx_PwdNew2.Text)
                {
                    MessageBox.Show("Новый пароль подтверждён некорректно!");
                    return;
                }
                if (cbbx_PwdAccessLevel.SelectedIndex < 0)
                {
                    MessageBox.Show("Не задан уровень доступа для нового пароля!");
                    return;
                }
                if (String.IsNullOrEmpty(txbx_PwdNew1.Text) || String.IsNullOrEmpty(txbx_PwdNew2.Text))
                {
                    MessageBox.Show("Новый пароль не указан!");
                    // Focus goes to the confirmation box first when both boxes are empty.
                    if (String.IsNullOrEmpty(txbx_PwdNew2.Text)) { txbx_PwdNew2.Focus(); }
                    else if (String.IsNullOrEmpty(txbx_PwdNew1.Text)) { txbx_PwdNew1.Focus(); }
                    return;
                }

                //подтверждение удачное - получаем новый пароль,
                //запрашиваем старый чтобы изменить новый
                String passwordToSet = txbx_PwdNew1.Text;
                int pwdAccessLevel = cbbx_PwdAccessLevel.SelectedIndex;

                // The same hash of the new password goes to both new-password variables in the
                // hash-based routines.
                uint passwordToSet_hash = FormEnterPassword.MakeHash_CRC32_IEEE802(passwordToSet);
                FormEnterPassword fep = new FormEnterPassword(20, null);
                String oldPassword = "";
                uint oldPassword_hash = 0;

                DialogResult dlgRes = DialogResult.None;
                // The prompt reopens while the dialog is not cancelled and the entered text is
                // both empty and hashes to zero; any result other than OK counts as empty text.
                do
                {
                    dlgRes = fep.ShowDialog();
                    oldPassword = dlgRes == DialogResult.OK ? fep.M_RetPassword : "";
                    oldPassword_hash = FormEnterPassword.MakeHash_CRC32_IEEE802(oldPassword);
                } while ((dlgRes != DialogResult.Cancel) && (String.IsNullOrEmpty(oldPassword) && (oldPassword_hash == 0)));
                // Cancel, an empty password or a zero hash each end the save here, before any task
                // is built.
                if ((dlgRes == DialogResult.Cancel) || (String.IsNullOrEmpty(oldPassword)) || (oldPassword_hash == 0))
                {
                    return;
                }

                // Only one of the three type checks can match a given object, so only one routine
                // runs. For Grand devices the index is shifted by one: "Монтажник" (index 0) is
                // sent as 1 and "Поставщик" (index 1) as 2.
                allPwdChangeTrResults = new List<bool>();
                if (selectedDevice is GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni)
                    ChangePwd_Device_BP20_UFG_Ep(passwordToSet, pwdAccessLevel, passwordToSet_hash, oldPassword, oldPassword_hash);
                if (selectedDevice is GALDELIX.DataIO.SlaveDevices.Grands.Device_GrandUni)
                    ChangePwd_Device_GrandUni(passwordToSet, pwdAccessLevel + 1, passwordToSet_hash, oldPassword, oldPassword_hash);
                if (selectedDevice is GALDELIX.DataIO.SlaveDevices.PS.Device_PS_Uni)
                    ChangePwd_Device_PSUni(passwordToSet, pwdAccessLevel, passwordToSet_hash, oldPassword, oldPassword_hash);
            }
            catch { }
        }

        private void ChangePwd_Device_BP20_UFG_Ep(string passwordToSet, int pwdAccessLevel, uint passwordToSet_hash, string oldPassword, uint oldPassword_hash)
        {
            // Four tasks are built when the device exposes a password-hash variable. Otherwise one
            // task writes the new password text itself, authorised by the old one.
            GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni dev = selectedDevice as GALDELIX.DataIO.SlaveDevices.BP20Uni.Device_BP20Uni;
            //пароль
            HPTask_WriteSingleVariable trPass = null;
            HPTask_WriteSingleVariable trLevel = null;
            HPTask_WriteSingleVariable trPass1 = null;
            HPTask_WriteSingleVariable trPass2 = null;
            if (dev.m_PasswordHash != null)
            {
                trPass = new HPTask_WriteSingleVariable(dev,
                        dev.m_PasswordHash, oldPassword_hash, oldPassword, null,
                        ReadOrWriteTransactionDone_Invoke, null);
                trLevel = new HPTask_WriteSingleVariable(dev,
                        //Level
                        dev.m_AccessLevel_newPwd, (uint)pwdAccessLevel, oldPassword, null,
                        ReadOrWriteTransactionDone_Invoke, null);
                trPass1 = new HPTask_WriteSingleVariable(dev,
                        dev.m_NewPassword1, passwordToSet_hash, oldPassword, null,
                        ReadOrWriteTransactionDone_Invoke, null);
                trPass2 = new HPTask_WriteSingleVariable(dev,
                        dev.m_NewPassword2, passwordToSet_hash, oldPassword, null,
                        ReadOrWriteTransactionDone_Invoke, null);
            }
            else
            {
                trPass = new HPTask_WriteSingleVariable(dev,
                    dev.writeParamsPasswordVar, passwordToSet, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null);
                trPass.SetPassword(dev.writeParamsPasswordVar, oldPassword);
            }

            // Tasks are started in the order current password, level, new password, confirmation;
            // the null checks cover the single-task branch.
            if (trPass != null)
                trPass.Start();
            if (trLevel != null)
                trLevel.Start();
            if (trPass1 != null)
                trPass1.Start();
            if (trPass2 != null)
                trPass2.Start();
        }

        private void ChangePwd_Device_GrandUni(string passwordToSet, int pwdAccessLevel, uint passwordToSet_hash, string oldPassword, uint oldPassword_hash)
        {
            // The current-password task is handed to the device's task queue with
            // AddTransactionTask, while the other three are started directly.
            GALDELIX.DataIO.SlaveDevices.Grands.Device_GrandUni dev = selectedDevice as GALDELIX.DataIO.SlaveDevices.Grands.Device_GrandUni;
            HPTask_WriteSingleVariable trPwd = new HPTask_WriteSingleVariable(dev,
                dev.m_PasswordHash, oldPassword_hash, oldPassword, null,
                ReadOrWriteTransactionDone_Invoke, null);
            dev.AddTransactionTask(trPwd);
            // The level is sent as a 16-bit value here, unlike the uint used in the other two
            // routines.
            new HPTask_WriteSingleVariable(dev,        //Right
                    dev.m_AccessLevel_newPwd, (ushort)pwdAccessLevel, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null).Start();
            HPTask_WriteSingleVariable trNewPwd1 = new HPTask_WriteSingleVariable(dev,      //NewPwd1
                    dev.m_NewPassword1, passwordToSet_hash, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null);
            HPTask_WriteSingleVariable trNewPwd2 = new HPTask_WriteSingleVariable(dev,      //NewPwd2
                    dev.m_NewPassword2, passwordToSet_hash, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null);
            trNewPwd1.Start();
            trNewPwd2.Start();
        }

        private void ChangePwd_Device_PSUni(string passwordToSet, int pwdAccessLevel, uint passwordToSet_hash, string oldPassword, uint oldPassword_hash)
        {
            // The first two tasks get null instead of the old password; the two new-password
            // writes carry it.
            GALDELIX.DataIO.SlaveDevices.PS.Device_PS_Uni dev = selectedDevice as GALDELIX.DataIO.SlaveDevices.PS.Device_PS_Uni;
            HPTask_WriteSingleVariable trPPwd = new HPTask_WriteSingleVariable(dev,
                dev.m_PasswordHash, oldPassword_hash, null, null,
                ReadOrWriteTransactionDone_Invoke, null);
            trPPwd.Start();
            HPTask_WriteSingleVariable trRight = new HPTask_WriteSingleVariable(dev,        //Right
                    dev.m_AccessLevel_newPwd, (uint)pwdAccessLevel, null, null,
                    ReadOrWriteTransactionDone_Invoke, null);
            trRight.Start();
            HPTask_WriteSingleVariable trNewPwd1 = new HPTask_WriteSingleVariable(dev,      //NewPwd1
                    dev.m_NewPassword1, passwordToSet_hash, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null);
            HPTask_WriteSingleVariable trNewPwd2 = new HPTask_WriteSingleVariable(dev,      //NewPwd2
                    dev.m_NewPassword2, passwordToSet_hash, oldPassword, null,
                    ReadOrWriteTransactionDone_Invoke, null);
            trNewPwd1.Start();
            trNewPwd2.Start();
        }
        #endregion
        #region ОБРАБОТКА ТРАНЗАКЦИЙ
        /// <summary>
        /// Обработка событий формы для обмена данными
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="trDoneArgs"></param>
        private void ReadOrWriteTransactionDone_Invoke(Object sender, TransactionCompletedEventArgs trDoneArgs)
        {
            // Completions can arrive while the form is closing; the check runs before the Invoke
            // call so a disposed form is never called into.
            if ((this.IsDisposed || this.Disposing) || (!mv_InvokeEnabled))
                return;
            // Invoke blocks the caller until the UI-thread handler has run.
            this.Invoke(new TransactionDoneEventDLG(ReadOrWriteTransactionDone_Impl), new Object[] { sender, trDoneArgs });
        }
        /// <summary>
        /// Реализация обработки событий формы для обмена данными
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="trDoneArgs"></param>
        private void ReadOrWriteTransactionDone_Impl(Object sender, TransactionCompletedEventArgs trDoneArgs)
        {
            // The check is repeated because the form can start closing between the call to Invoke
            // and this method running.
            if ((this.IsDisposed || this.Disposing) || (!mv_InvokeEnabled))
                return;
            try
            {
                //транзакция изменения пароля
                if (trDoneArgs.TrObject is HPTask_WriteSingleVariable)
                {
                    // Only write-task completions are recorded; any other completion just redraws
                    // the labels from the current list.
                    allPwdChangeTrResults.Add(trDoneArgs.TrResult == TransactionResult.Done);
                }

                // The first failure sets the stage number. For example, results [true, true,
                // false] give IndexOf(false) = 2 and the text "этапе 3". With no failure yet, each
                // completion shows success, even before all tasks have finished.
                if (allPwdChangeTrResults.Contains(false))
                {
                    label_ChangingResult.Text = String.Format("Общий результат операции: Ошибка на этапе {0}.", allPwdChangeTrResults.IndexOf(false) + 1);
                    label_ChangingResult.BackColor = Color.DeepPink;
                }
                else
                {
                    label_ChangingResult.Text = "Общий результат операции: Пароль изменён успешно.";
                    label_ChangingResult.BackColor = Color.LightGreen;
                }
                try
                {
                    // At exactly four results the entries are read as current password, level, new
                    // password and confirmation by arrival index; four successes clear the detail
                    // text.
                    if (allPwdChangeTrResults.Count == 4)
                    {
                        String mv_Res = "";
                        if (!allPwdChangeTrResults[0]) mv_Res += "Текущий пароль не принят прибором.\r\n";
                        if (!allPwdChangeTrResults[1]) mv_Res += "Установка уровня доступа для нового пароля не удалась - возможно, некорректен текущий пароль.\r\n";
                        if (!allPwdChangeTrResults[2]) mv_Res += "Запись нового пароля не удалась - возможно, некорректен текущий пароль.\r\n";
                        if (!allPwdChangeTrResults[3]) mv_Res += "Подтверждение нового пароля не удалось - измените значение нового пароля или выберите другой уровень доступа.\r\n";
                        if (!String.IsNullOrEmpty(mv_Res))
                        {
                            label_ExtendedResults.Text = mv_Res;
                        }
                        else
                        {
                            label_ExtendedResults.Text = "";
                        }
                    }
                    else if (allPwdChangeTrResults.Contains(false))
                    {
                        // Any count other than four with at least one failure shows this text,
                        // including the single-task BP20Uni branch.
                        label_ExtendedResults.Text = "Выполнено более 4 команд - связь нестабильна!";
                    }
                }
                catch { }
            }
            catch { }
        }
        #endregion



        /// <summary>
        /// Both password boxes are wired to this handler, so it runs on each keystroke in either
        /// box.
        /// </summary>
        private void txbx_PwdNew2_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The new password is accepted only if its hash is non-zero, both boxes match, and
                // the text is not empty or whitespace. For example, "abc" and "abd" fail the
                // match, turning the confirmation box pink and disabling Save.
                bool newPasswordEntered_correctly =
                    FormEnterPassword.MakeHash_CRC32_IEEE802(txbx_PwdNew1.Text) != 0 &&
                    txbx_PwdNew1.Text == txbx_PwdNew2.Text &&
                    !String.IsNullOrEmpty(txbx_PwdNew1.Text) &&
                    !String.IsNullOrWhiteSpace(txbx_PwdNew1.Text);
                // Save also needs a selected level and device. Changing only the combo boxes does
                // not rerun this, so the button state follows the last text edit.
                btn_SaveToDevice.Enabled = newPasswordEntered_correctly &&
                    (cbbx_PwdAccessLevel.SelectedIndex < 0) == false &&
                    (cbbx_DeviceSelector.SelectedIndex < 0) == false;
                if (newPasswordEntered_correctly == false)
                    txbx_PwdNew2.BackColor = Color.DeepPink;
                else txbx_PwdNew2.BackColor = Color.LightGreen;

            }
            catch { }
        }

        private void cbbx_DeviceSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The bounds check keeps the index inside connectedDevicesRefs; out-of-range
                // indexes leave the previous device and level list unchanged.
                if ((cbbx_DeviceSelector.SelectedIndex >= 0) &&
                    (cbbx_DeviceSelector.SelectedIndex < connectedDevicesRefs.Count))
                {
                    selectedDevice = connectedDevicesRefs[cbbx_DeviceSelector.SelectedIndex];
                    // The level list is rebuilt per device. Grand devices get two levels; all
                    // others get four, in the order the save routine's index 0 check and level
                    // value depend on.
                    cbbx_PwdAccessLevel.Items.Clear();
                    if (selectedDevice is GALDELIX.DataIO.SlaveDevices.Grands.Device_GrandUni)
                    {
                        cbbx_PwdAccessLevel.Items.Add("Монтажник");
                        cbbx_PwdAccessLevel.Items.Add("Поставщик");
                    }
                    else
                    {
                        cbbx_PwdAccessLevel.Items.Add("Оператор");
                        cbbx_PwdAccessLevel.Items.Add("Потребитель");
                        cbbx_PwdAccessLevel.Items.Add("Поставщик");
                        cbbx_PwdAccessLevel.Items.Add("Метролог");
                    }
                    // Selecting the first level lets Save enable without another pick, once the
                    // passwords are valid.
                    if (cbbx_PwdAccessLevel.Items.Count > 0)
                        cbbx_PwdAccessLevel.SelectedIndex = 0;

                }
            }
            catch { }
        }

        private void chbx_SetPwdAccessLevel_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Picks the first level only when none is selected and the list has entries; an
                // existing choice is kept.
                if (cbbx_PwdAccessLevel.SelectedIndex == -1 && cbbx_PwdAccessLevel.Items.Count > 0)
                {
                    cbbx_PwdAccessLevel.SelectedIndex = 0;
                }
            }
            catch { }
        }

        private void rdbtn_ShowNewPwd1_Click(object sender, EventArgs e)
        {
            try
            {
                // AutoCheck is off for this button, so the checked state is toggled here on each
                // click.
                rdbtn_ShowNewPwd1.Checked = !rdbtn_ShowNewPwd1.Checked;
                if (rdbtn_ShowNewPwd1.Checked)
                {
                    rdbtn_ShowNewPwd1.Image = Forms.Properties.Resources.eye_opened;
                    // A zero PasswordChar shows both boxes as plain text; the else branch puts the
                    // star mask back.
                    txbx_PwdNew1.PasswordChar = (char)0;
                    txbx_PwdNew2.PasswordChar = (char)0;
                }
                else
                {
                    rdbtn_ShowNewPwd1.Image = Forms.Properties.Resources.eye_closed;
                    txbx_PwdNew1.PasswordChar = '☆';
                    txbx_PwdNew2.PasswordChar = '☆';
                }
            }
            catch { }
        }



        private void cbbx_PwdAccessLevel_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
