/*
 * A Windows Forms dialog that reads a device's analog-output settings and lets the user write back
 * the transfer function and the lower and upper range in Pa. On Load it looks up five device
 * variables at fixed addresses, puts the ones it finds into one read task and starts it. The
 * task's completion reaches TransactionDoneEvent_Impl, which fills the controls and enables Accept
 * only if the sensor-type value is nonzero. Accept parses the two range boxes, maps the combo text
 * back to its enum key, asks for a password when the device needs one and starts a write task that
 * reports through the same handler. The volatile mv_WorkEnabled flag, set on Load and cleared on
 * closing, gates all handler work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using SwA = GALDELIX.DataIO.SoftwareApplicationEnum;

namespace GALDELIX.DataIO.SlaveDevices.PS
{
    [ASlaveDeviceInstrumentForm(
        SwA.Developer |
        SwA.FirstTune | SwA.Calibrate | SwA.ResourceProvider | SwA.CommercialUser | SwA.SupportService | SwA.DeviceCheck,
    "Аналоговый выход", "Настройка аналогового выхода")]
    internal class FormSettings_AOut : Form
    {
        /// <summary>
        /// Load and Accept use this without a null check, so the form must be built through the
        /// two-argument constructor with a Device_PS_Uni.
        /// </summary>
        private Device_PS_Uni m_DeviceRef_PS_Uni = null;
        /// <summary>
        /// Volatile because the completion callback may read it on a task thread before it marshals
        /// to the UI thread.
        /// </summary>
        private volatile bool mv_WorkEnabled = false;
        /// <summary>
        /// Kept so the completion handler can tell the read task apart from write tasks by
        /// reference.
        /// </summary>
        private HPTask_ReadListOfVariables m_Task_ReadSettings = null;
        /// <summary>
        /// Each of these is resolved on Load with an as-cast, so it stays null if the address is
        /// missing or the variable has another type.
        /// </summary>
        SlaveVar_Enums m_SlaveVar_AOut_Func = null;
        SlaveVar_Enums m_SlaveVar_SensorType = null;
        ASlaveVariable m_SlaveVar_AOut_Status = null;
        SlaveVar_Float m_SlaveVar_AOut_MinP = null;
        SlaveVar_Float m_SlaveVar_AOut_MaxP = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button_Accept;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label_AOut_Status;
        private System.Windows.Forms.TextBox label_AOut_MinP;
        private System.Windows.Forms.TextBox label_AOut_MaxP;
        private System.Windows.Forms.ComboBox comboBox_AOut_Func;

        public FormSettings_AOut()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Begin callback given to both the read and the write tasks; it takes no action.
        /// </summary>
        internal void TransactionBeginEvent_Impl(Object sender, TransactionBeginEventArgs args)
        {
        }

        internal void TransactionDoneEvent_Impl(Object sender, TransactionCompletedEventArgs args)
        {
            // Called off the UI thread, it re-enters itself through the synchronous Invoke, but
            // only while the form is working.
            if (this.InvokeRequired)
            {
                if (this.mv_WorkEnabled == true)
                {
                    this.Invoke(new TransactionDoneEventDLG(this.TransactionDoneEvent_Impl), sender, args);
                }
            }
            else
            {
                // Checked again on the UI thread because closing may have cleared the flag after
                // the Invoke was queued.
                if (this.mv_WorkEnabled == false) return;
                HPTask_WriteVariablesList task_WrV = args.TrObject as HPTask_WriteVariablesList;
                if (task_WrV != null)
                {
                    if (task_WrV.LastTransactionResult == TransactionResult.Done) MessageBox.Show("Запись выполнена");
                    else MessageBox.Show("Запись не выполнена: " + task_WrV.LastTrResultTxt);
                }
                // The read task is matched by reference; write tasks only get the message box
                // above.
                if (m_Task_ReadSettings == args.TrObject)
                {
                    if (args.TrResult == TransactionResult.Done)
                    {
                        // If the sensor type did not load, nothing is filled in and Accept stays
                        // disabled, with no message.
                        if ((m_SlaveVar_SensorType != null) && (m_SlaveVar_SensorType.IsLoaded))
                        {
                            // A sensor-type value of 0 means there is no analog output, so the
                            // dialog reports that and closes.
                            if (m_SlaveVar_SensorType.VariableValue != 0)
                            {
                                this.button_Accept.Enabled = true;
                                if ((m_SlaveVar_AOut_Func != null) && (m_SlaveVar_AOut_Func.IsLoaded))
                                {
                                    this.comboBox_AOut_Func.Items.Clear();
                                    // Items are the display strings from ValuesMap in index order.
                                    // If the current formatted value is not among them, nothing is
                                    // selected.
                                    for (Int32 vzz = 0; vzz < this.m_SlaveVar_AOut_Func.ValuesMap.Count; vzz++) this.comboBox_AOut_Func.Items.Add(this.m_SlaveVar_AOut_Func.ValuesMap.Values[vzz]);
                                    this.comboBox_AOut_Func.SelectedItem = this.m_SlaveVar_AOut_Func.GetFormattedValue();
                                }
                                if ((m_SlaveVar_AOut_Status != null) && (m_SlaveVar_AOut_Status.IsLoaded))
                                {
                                    this.label_AOut_Status.Text = m_SlaveVar_AOut_Status.GetFormattedValue();
                                }
                                if ((m_SlaveVar_AOut_MinP != null) && (m_SlaveVar_AOut_MinP.IsLoaded))
                                {
                                    this.label_AOut_MinP.Text = m_SlaveVar_AOut_MinP.GetFormattedValue();
                                }
                                if ((m_SlaveVar_AOut_MaxP != null) && (m_SlaveVar_AOut_MaxP.IsLoaded))
                                {
                                    this.label_AOut_MaxP.Text = m_SlaveVar_AOut_MaxP.GetFormattedValue();
                                }
                            }
                            else
                            {
                                MessageBox.Show("Датчик не имеет аналогового выхода");
                                this.Close();
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Не удалось считать значения параметров аналогового выхода");
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// If the device is not a Device_PS_Uni, the as-cast leaves the field null.
        /// </summary>
        public FormSettings_AOut(SwA swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_DeviceRef_PS_Uni = slaveDeviceRef as Device_PS_Uni;
        }

        /// <summary>
        /// Clears the flag first so later callbacks skip their work. It then waits half a second
        /// and pumps messages so that an Invoke already queued can finish while the form still
        /// exists.
        /// </summary>
        private void FormSettings_AOut_FormClosing(object sender, FormClosingEventArgs e)
        {
            mv_WorkEnabled = false;
            System.Threading.Thread.Sleep(500);
            Application.DoEvents();
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void label_AOut_Status_Click(object sender, EventArgs e)
        {
            // Only a flag-type status variable opens the detail dialog. Clicking any other kind
            // does nothing.
            if (m_SlaveVar_AOut_Status is SlaveVar_Flags)
            {
                GALDELIX.Forms.Form_ViewOrEditSlaveVarValue_Flags frm = new GALDELIX.Forms.Form_ViewOrEditSlaveVarValue_Flags((SlaveVar_Flags)m_SlaveVar_AOut_Status, true);
                frm.ShowDialog();
            }
        }

        private void button_Accept_Click(object sender, EventArgs e)
        {
            if (this.comboBox_AOut_Func.SelectedItem == null) return;
            // TryParseFromString returns null for text it cannot parse, and the write below needs
            // both bounds.
            double? NUMv_MinP = GALDELIX.CVT.NumbersWithFP.TryParseFromString(this.label_AOut_MinP.Text);
            double? NUMv_MaxP = GALDELIX.CVT.NumbersWithFP.TryParseFromString(this.label_AOut_MaxP.Text);
            Object OBJv_FUNC = null;
            // Reverse lookup by string equality. For example, if the selected text equals
            // Values[2], then Keys[2] is what gets written. If nothing matches, the key stays null
            // and no write starts.
            for (Int32 vzz = 0; vzz < this.m_SlaveVar_AOut_Func.ValuesMap.Count; vzz++) if (this.m_SlaveVar_AOut_Func.ValuesMap.Values[vzz] == this.comboBox_AOut_Func.SelectedItem.ToString()) { OBJv_FUNC = this.m_SlaveVar_AOut_Func.ValuesMap.Keys[vzz]; break; }

            String STRv_Password = null;
            Boolean BLv_WriteEnabled = true;
            // A non-null password variable means writes need a password. Cancelling the prompt
            // leaves writing disabled, and Accept returns without a message.
            if (m_DeviceRef_PS_Uni.writeParamsPasswordVar != null)
            {
                BLv_WriteEnabled = false;
                GALDELIX.Dialogs.FormEnterPassword frm_P = new GALDELIX.Dialogs.FormEnterPassword(20, "Введите пароль для записи значений");
                if (frm_P.ShowDialog() == DialogResult.OK)
                {
                    STRv_Password = frm_P.M_RetPassword;
                    BLv_WriteEnabled = true;
                }
            }

            // Any failed condition ends the click silently. There is no message for bad number
            // text or a missing selection.
            if ((BLv_WriteEnabled == true) && (NUMv_MinP != null) && (NUMv_MaxP != null) && (OBJv_FUNC != null))
            {
                // The pairs go in the order function, minimum, maximum. The doubles are narrowed
                // to float, so a value beyond float range becomes infinity.
                KeyValuePair<ASlaveVariable, Object>[] SRCv_Variables = {
                        new KeyValuePair<ASlaveVariable,object>(m_SlaveVar_AOut_Func, OBJv_FUNC),
                        new KeyValuePair<ASlaveVariable, object>(m_SlaveVar_AOut_MinP, (float)NUMv_MinP.Value),
                        new KeyValuePair<ASlaveVariable, object>(m_SlaveVar_AOut_MaxP, (float)NUMv_MaxP.Value)
                    };
                // The write reports through TransactionDoneEvent_Impl, which shows its success or
                // failure text.
                HPTask_WriteVariablesList task_Write = new HPTask_WriteVariablesList(m_DeviceRef_PS_Uni, m_DeviceRef_PS_Uni.writeParamsPasswordVar, STRv_Password, SRCv_Variables, this.TransactionBeginEvent_Impl, this.TransactionDoneEvent_Impl, null);
                task_Write.Start();
            }
        }

        private void FormSettings_AOut_Load(object sender, EventArgs e)
        {
            if (this.DesignMode == true) return;
            this.mv_WorkEnabled = true;

            this.m_SlaveVar_AOut_Func = this.m_DeviceRef_PS_Uni.GetVariableByAddress((UInt32)(0x00030108), true) as SlaveVar_Enums;
            this.m_SlaveVar_AOut_Status =  this.m_DeviceRef_PS_Uni.GetVariableByAddress((UInt32)(0x0003010F), true);
            this.m_SlaveVar_AOut_MinP = this.m_DeviceRef_PS_Uni.GetVariableByAddress((UInt32)(0x00030100), true) as SlaveVar_Float;
            this.m_SlaveVar_AOut_MaxP = this.m_DeviceRef_PS_Uni.GetVariableByAddress((UInt32)(0x00030102), true) as SlaveVar_Float;

            // The sensor type is read only to gate the dialog. It gets no control in Tag_1 and is
            // never written.
            this.m_SlaveVar_SensorType = this.m_DeviceRef_PS_Uni.GetVariableByAddress((UInt32)(0x0003031E), true) as SlaveVar_Enums;
            List<ASlaveVariable> VARSv_List_FW = new List<ASlaveVariable>();
            // Each found variable is linked to its control through Tag_1 before it is added to the
            // read list.
            if (m_SlaveVar_AOut_Func != null) { m_SlaveVar_AOut_Func.Tag_1 = this.comboBox_AOut_Func; VARSv_List_FW.Add(this.m_SlaveVar_AOut_Func); }
            if (m_SlaveVar_AOut_Status != null) { m_SlaveVar_AOut_Status.Tag_1 = this.label_AOut_Status; VARSv_List_FW.Add(this.m_SlaveVar_AOut_Status); }
            if (m_SlaveVar_AOut_MinP != null) { m_SlaveVar_AOut_MinP.Tag_1 = this.label_AOut_MinP; VARSv_List_FW.Add(this.m_SlaveVar_AOut_MinP); }
            if (m_SlaveVar_AOut_MaxP != null) { m_SlaveVar_AOut_MaxP.Tag_1 = this.label_AOut_MaxP; VARSv_List_FW.Add(this.m_SlaveVar_AOut_MaxP); }
            if (m_SlaveVar_SensorType != null)  VARSv_List_FW.Add(this.m_SlaveVar_SensorType); 
            
            // If none of the addresses resolved, no read starts, and Accept stays disabled because
            // the completion never arrives.
            if (VARSv_List_FW.Count > 0)
            {
                this.m_Task_ReadSettings = new HPTask_ReadListOfVariables(m_DeviceRef_PS_Uni, VARSv_List_FW, this.TransactionBeginEvent_Impl, this.TransactionDoneEvent_Impl, null);
                // Controls are emptied before the read so that no stale text shows while the
                // transaction is pending.
                this.comboBox_AOut_Func.Items.Clear();
                this.label_AOut_Status.ResetText();
                this.label_AOut_MinP.ResetText();
                this.label_AOut_MaxP.ResetText();
                this.m_Task_ReadSettings.Start();
            }
            this.mv_WorkEnabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Accept starts disabled and is enabled only by a successful read. AcceptButton and
        /// CancelButton bind Enter and Esc to the two buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSettings_AOut));
            this.button_Accept = new System.Windows.Forms.Button();
            this.button_Close = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label_AOut_Status = new System.Windows.Forms.Label();
            this.label_AOut_MinP = new System.Windows.Forms.TextBox();
            this.label_AOut_MaxP = new System.Windows.Forms.TextBox();
            this.comboBox_AOut_Func = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // button_Accept
            // 
            this.button_Accept.Enabled = false;
            this.button_Accept.Image = ((System.Drawing.Image)(resources.GetObject("button_Accept.Image")));
            this.button_Accept.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Accept.Location = new System.Drawing.Point(477, 16);
            this.button_Accept.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_Accept.Name = "button_Accept";
            this.button_Accept.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.button_Accept.Size = new System.Drawing.Size(159, 53);
            this.button_Accept.TabIndex = 0;
            this.button_Accept.Text = "Сменить";
            this.button_Accept.UseVisualStyleBackColor = true;
            this.button_Accept.Click += new System.EventHandler(this.button_Accept_Click);
            // 
            // button_Close
            // 
            this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Close.Image = ((System.Drawing.Image)(resources.GetObject("button_Close.Image")));
            this.button_Close.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_Close.Location = new System.Drawing.Point(477, 89);
            this.button_Close.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.button_Close.Name = "button_Close";
            this.button_Close.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.button_Close.Size = new System.Drawing.Size(159, 53);
            this.button_Close.TabIndex = 0;
            this.button_Close.Text = "Закрыть";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 49);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(334, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = "Нижний диапазон аналогового выхода, Па";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 84);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(338, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Верхний диапазон аналогового выхода, Па";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 119);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 20);
            this.label3.TabIndex = 1;
            this.label3.Text = "Тип функции преобр.";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 14);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(222, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "Статус аналогового выхода";
            // 
            // label_AOut_Status
            // 
            this.label_AOut_Status.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label_AOut_Status.Location = new System.Drawing.Point(240, 11);
            this.label_AOut_Status.Name = "label_AOut_Status";
            this.label_AOut_Status.Size = new System.Drawing.Size(221, 26);
            this.label_AOut_Status.TabIndex = 2;
            this.label_AOut_Status.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label_AOut_Status.Click += new System.EventHandler(this.label_AOut_Status_Click);
            // 
            // label_AOut_MinP
            // 
            this.label_AOut_MinP.Location = new System.Drawing.Point(361, 46);
            this.label_AOut_MinP.Name = "label_AOut_MinP";
            this.label_AOut_MinP.Size = new System.Drawing.Size(100, 26);
            this.label_AOut_MinP.TabIndex = 3;
            this.label_AOut_MinP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label_AOut_MaxP
            // 
            this.label_AOut_MaxP.Location = new System.Drawing.Point(361, 81);
            this.label_AOut_MaxP.Name = "label_AOut_MaxP";
            this.label_AOut_MaxP.Size = new System.Drawing.Size(100, 26);
            this.label_AOut_MaxP.TabIndex = 3;
            this.label_AOut_MaxP.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // comboBox_AOut_Func
            // 
            this.comboBox_AOut_Func.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_AOut_Func.FormattingEnabled = true;
            this.comboBox_AOut_Func.Location = new System.Drawing.Point(186, 116);
            this.comboBox_AOut_Func.Name = "comboBox_AOut_Func";
            this.comboBox_AOut_Func.Size = new System.Drawing.Size(275, 28);
            this.comboBox_AOut_Func.TabIndex = 4;
            // 
            // FormSettings_AOut
            // 
            this.AcceptButton = this.button_Accept;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button_Close;
            this.ClientSize = new System.Drawing.Size(649, 154);
            this.Controls.Add(this.comboBox_AOut_Func);
            this.Controls.Add(this.label_AOut_MaxP);
            this.Controls.Add(this.label_AOut_MinP);
            this.Controls.Add(this.label_AOut_Status);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_Close);
            this.Controls.Add(this.button_Accept);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FormSettings_AOut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка аналогового выхода";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSettings_AOut_FormClosing);
            this.Load += new System.EventHandler(this.FormSettings_AOut_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
