/*
 * Handlers for the control's labels, links, menu items and tool strip: they open diagnostic and
 * flow-epure windows, queue a device report task, pick the folder for diagnostic files, and paint
 * the tool strip background. The epure, summary and noise windows are each kept in a field for
 * reuse. A disposed one is dropped so the next click creates a new one; a live one is restored if
 * minimized and brought to the front. Advanced diagnostics branches on the concrete device type
 * behind m_IUfgDiagnosticData and, for one type, builds variable read and write tasks instead of
 * opening a form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.UFG;
using GALDELIX.Dialogs;
using GALDELIX.Forms.Devices.UFG;
using GALDELIX.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
	internal partial class UserControl_RenladexDevice_v3 : UserControl
	{
        /// <summary>
        /// Shows the alarm flags dialog only when diagnostic data is attached, the alarm code is
        /// nonzero and flag descriptions exist; otherwise the click does nothing. The dialog is
        /// modal and is disposed as soon as it closes.
        /// </summary>
        private void label_Alarms_Click(object sender, EventArgs e)
        {
            if (m_IUfgDiagnosticData != null)
            {
                if (this.m_UfgDiagnosticValues.AlarmCode != 0)
                {
                    if (this.m_UfgDiagnosticValues.AlarmCodeFlagsImpl != null)
                    {
                        Form_ShowFlagsOfAlarmsWarnings f = new Form_ShowFlagsOfAlarmsWarnings("Регистр тревог", this.m_UfgDiagnosticValues.AlarmCode, this.m_UfgDiagnosticValues.AlarmCodeFlagsImpl);
                        f.ShowDialog();
                        f.Dispose();
                    }
                }
            }
        }

        private void label_DiagResult_Click(object sender, EventArgs e)
        {
            if (m_IUfgDiagnosticData != null)
            {
                if (m_DiagDataContainer != null)
                {
                    // A form that is disposed or still disposing cannot be shown again, so the
                    // field is cleared and a new form is built below.
                    if (m_Form_ShowSummaryDiagInfo != null)
                    {
                        if (m_Form_ShowSummaryDiagInfo.Disposing || m_Form_ShowSummaryDiagInfo.IsDisposed)
                            m_Form_ShowSummaryDiagInfo = null;
                    }
                    if (m_Form_ShowSummaryDiagInfo == null)
                    {
                        // The first instance is loaded with the device data and shown modally. A
                        // form closed from ShowDialog is hidden, not disposed, so a later click
                        // takes the else branch and shows this same instance again, this time
                        // modeless and without reloading its data.
                        m_Form_ShowSummaryDiagInfo = new Form_ShowSummaryDiagInfo_V2();
                        m_Form_ShowSummaryDiagInfo.LoadInfo(m_IUfgDiagnosticData, m_DiagDataContainer);
                        m_Form_ShowSummaryDiagInfo.ShowDialog();
                    }
                    else
                    {
                        if (m_Form_ShowSummaryDiagInfo.WindowState == FormWindowState.Minimized)
                            m_Form_ShowSummaryDiagInfo.WindowState = FormWindowState.Normal;
                        m_Form_ShowSummaryDiagInfo.Show();
                        m_Form_ShowSummaryDiagInfo.BringToFront();
                    }
                }
            }

        }

        /// <summary>
        /// Runs on every visibility change, both when the control is shown and when it is hidden,
        /// and only when diagnostic data is attached.
        /// </summary>
        private void UserControl_RenladexDevice_VisibleChanged(object sender, EventArgs e)
        {
            if (m_IUfgDiagnosticData != null)
            {
                m_IUfgDiagnosticData.BeginInit_SpeedOfSoundCalculator();
            }
        }

        private void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e)
        {

        }

        /// <summary>
        /// Reuses one epure window: a new one is created and shown only when none exists or the old
        /// one was disposed. The final block then restores a minimized window and brings it
        /// forward. The menu handler below repeats the same steps.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (m_FormBigEpure != null)
            {
                if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
                    m_FormBigEpure = null;
            }
            if (m_FormBigEpure == null)
            {
                m_FormBigEpure = new FormBigEpure();
                m_FormBigEpure.Show();
            }
            if (m_FormBigEpure != null)
            {
                if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
                    m_FormBigEpure.WindowState = FormWindowState.Normal;
                m_FormBigEpure.BringToFront();
            }
        }

        private void показатьЭпюруПотокаToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (m_FormBigEpure != null)
            {
                if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
                    m_FormBigEpure = null;
            }
            if (m_FormBigEpure == null)
            {
                m_FormBigEpure = new FormBigEpure();
                m_FormBigEpure.Show();
            }
            if (m_FormBigEpure != null)
            {
                if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
                    m_FormBigEpure.WindowState = FormWindowState.Normal;
                m_FormBigEpure.BringToFront();
            }
        }

        private void создатьЭталонныйФайлToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The report task is queued only when the factory returns one; a null result leaves
            // the queue untouched.
            HPTask_DeviceReport reportTask = Device_UFG_Renladex.GetDeviceReportTask(null, m_Report_TransactionDone_THR2_Invoke, sender);
            if (reportTask != null)
                Device_UFG_Renladex.AddTransactionTask(reportTask);
        }

        private void сравнительнаяДиагностикаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The comparative diagnostics form is opened modally and built with the flag set to
            // true.
            GALDELIX.Forms.Devices.UFG.Diag_Std formDiagStd = new GALDELIX.Forms.Devices.UFG.Diag_Std(true);
            formDiagStd.ShowDialog();
        }

        private void расширеннаяДиагностикаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_Form_NoiseDiag != null)
            {
                if (m_Form_NoiseDiag.IsDisposed || m_Form_NoiseDiag.Disposing || m_Form_NoiseDiag.IsDisposed)
                    m_Form_NoiseDiag = null;
            }
            if (m_Form_NoiseDiag == null)
            {
                // The advanced window is created only for the Renladex type. The BP20 type takes
                // the password path below, and any other device type does nothing.
                Device_UFG_Renladex_Hidden devseva = this.m_IUfgDiagnosticData as Device_UFG_Renladex_Hidden;
                Device_BP20_UFG_Ep devep20 = this.m_IUfgDiagnosticData as Device_BP20_UFG_Ep;

                if (devseva != null)
                {
                    // The rays mask tells the noise form which rays are available.
                    m_Form_NoiseDiag = new Form_Diagnostic_Noise_Advanced(m_UfgDiagnosticValues.GetAvailableRaysMask(), devseva, null, SetPointList);

                    m_Form_NoiseDiag.Show();
                }
                if(devep20 != null)
                {
                    string psw = null;
                    // If the password dialog is cancelled, no tasks are built and the menu item
                    // stays enabled.
                    FormEnterPassword formEnterPsw = new FormEnterPassword(20, "Введите пароль для перехода на расширенную диагностику");
                    if (formEnterPsw.ShowDialog() == DialogResult.OK)
                    {
                        psw = formEnterPsw.M_RetPassword;
                        formEnterPsw.Dispose();

                        // The read task is built once and reused; the write tasks take the password
                        // given on each click.
                        TransactionBeginEventDLG transactionBeginEvent = M_TransactionBeginEventImpl;
                        TransactionDoneEventDLG transactionDoneEvent = M_TransactionDoneEventImpl;
                        if (m_TaskForAdvDiag_ReadIspAddress == null)
                        {
                            m_TaskForAdvDiag_ReadIspAddress = new HPTask_ReadSingleVariable(devep20, devep20.Var_IspAddress, transactionBeginEvent, transactionDoneEvent, null);
                        }
                        // The write values are taken by position from the variable's value map:
                        // key 1 enables transport and key 0 disables it, so the map needs at least
                        // two keys. Both write tasks are only stored here; nothing in this method
                        // starts them.
                        m_TaskForAdvDiag_EnableTransport = new HPTask_WriteSingleVariable(devep20, devep20.Var_EnableTransport, devep20.Var_EnableTransport.ValuesMap.Keys[1], psw, transactionBeginEvent, transactionDoneEvent, null);
                        m_TaskForAdvDiag_DisableTransport = new HPTask_WriteSingleVariable(devep20, devep20.Var_EnableTransport, devep20.Var_EnableTransport.ValuesMap.Keys[0], psw, transactionBeginEvent, transactionDoneEvent, null);
                        // Only the address read is started. Its begin and done events go to the
                        // two handlers captured above.
                        m_TaskForAdvDiag_ReadIspAddress.Start();

                        // Once the read is started the item is disabled, so later clicks cannot
                        // rebuild the tasks while this item stays disabled.
                        расширеннаяДиагностикаToolStripMenuItem.Enabled = false;
                    }
                }
            }
            // Only the Renladex branch assigns the form. After the BP20 branch the field stays null
            // and this block is skipped.
            if (m_Form_NoiseDiag != null)
            {
                if (m_Form_NoiseDiag.WindowState == FormWindowState.Minimized)
                    m_Form_NoiseDiag.WindowState = FormWindowState.Normal;
                m_Form_NoiseDiag.BringToFront();
            }
        }

        private void toolStripSplitButton1_DropDownOpening(object sender, EventArgs e)
        {
            // Checked each time the drop-down opens. For a commercial user the advanced item is
            // hidden, and nothing here makes it visible again.
            if (VK_UTSW_Ver8.FormMain.m_swApplicable == SoftwareApplicationEnum.CommercialUser) {
                this.расширеннаяДиагностикаToolStripMenuItem.Visible = false;
            }
        }

        private void каталогДляСохраненияToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current path, and the path changes only when the user
            // confirms with OK.
            folderBrowserDialog_CreateDiagnostic.SelectedPath = DiagnosticPath;
            if (folderBrowserDialog_CreateDiagnostic.ShowDialog() == DialogResult.OK)
            {
                this.DiagnosticPath = this.folderBrowserDialog_CreateDiagnostic.SelectedPath;
            }
        }

        private void toolStrip1_Paint(object sender, PaintEventArgs e)
        {
            // Fills the clipped area with the control's back color, stretched to the top edge and
            // slightly enlarged. For example, a clip at (10,3) of size 40×20 is filled as (10,0)
            // of size 42×25.
            System.Drawing.Rectangle rect = new Rectangle(e.ClipRectangle.Location, e.ClipRectangle.Size);
            rect.Width += 2;
            rect.Height += 5;
            rect.Y = 0;
            e.Graphics.FillRectangle(new SolidBrush(BackColor), rect); //fill working area
        }

        private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
        {
            // Clicking the main part of the split button opens its drop-down, the same as clicking
            // the arrow.
            this.toolStripSplitButton1.ShowDropDown();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer's component container before the base control disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
