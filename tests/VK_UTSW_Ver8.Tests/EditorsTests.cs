using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GALDELIX;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;
using GALDELIX.DataIO.SlaveDevices.TFG;
using GALDELIX.DataIO.SlaveDevices.VT;
using GALDELIX.Dialogs;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// Value editors opened through ASlaveVariable.GetSpecialViewAndEditingControl (forms under Xvfb).
    /// </summary>
    public class EditorsTests
    {
        /// <summary>
        /// Loads the variable from the bytes its own formatted-value parser writes.
        /// </summary>
        static T Loaded<T>(T sv, string fValue) where T : ASlaveVariable
        {
            sv.CanWrite = true;
            // The buffer is exactly DataSize bytes, so the parser writes at offset 0 and the load
            // reads the whole value back; a positive return from LoadDataFromBuffer is taken as
            // success.
            byte[] buf = new byte[sv.DataSize];
            object dummy;
            Assert.True(sv.TryLoadFormattedValueAndWriteToBuf(fValue, buf, 0, out dummy));
            Assert.True(sv.LoadDataFromBuffer(buf, 0, buf.Length) > 0);
            return sv;
        }

        /// <summary>
        /// Searches all nested children and takes the first match; a missing name throws
        /// IndexOutOfRangeException rather than returning null.
        /// </summary>
        static Control Find(Form frm, string name)
        {
            return frm.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the editor of the variable, lets setInput change it, clicks the button and gives
        /// the editor back as the interface the callers read.
        /// </summary>
        static ISlaveVariableEditingControl Edit(ASlaveVariable sv, Action<Form> setInput, string button, out string shownText)
        {
            // False opens the editor in edit mode; ViewOnlyEditor_OffersNoWrite passes true for
            // the read-only view.
            Form frm = sv.GetSpecialViewAndEditingControl(false);
            frm.Show();
            // Lets the shown form finish loading, so textBox1 already holds the current value when
            // it is read.
            Application.DoEvents();
            // Flag, enum, date and wait-connect editors may have no textBox1, so shownText is null
            // for them.
            Control tb = frm.Controls.Find("textBox1", true).Length > 0 ? Find(frm, "textBox1") : null;
            shownText = tb != null ? tb.Text : null;
            setInput(frm);
            ((Button)Find(frm, button)).PerformClick();
            // Both write buttons must close with DialogResult.Yes; clicking cancel here would fail
            // this assert.
            Assert.Equal(DialogResult.Yes, frm.DialogResult);
            frm.Hide();
            // The form itself implements the editing interface; callers read M_NewValueObj and
            // M_WriteNow from it.
            var ed = (ISlaveVariableEditingControl)frm;
            Assert.Same(sv, ed.SlaveVar);
            return ed;
        }

        static ISlaveVariableEditingControl EditText(ASlaveVariable sv, string newText, string button, out string shownText)
        {
            return Edit(sv, f => Find(f, "textBox1").Text = newText, button, out shownText);
        }

        static T Field<T>(object _obj, string _name)
        {
            // GetField returns null for an unknown or non-private name, so a renamed field shows
            // up as a NullReferenceException.
            return (T)_obj.GetType().GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_obj);
        }

        /// <summary>
        /// Polls about every 20 ms while pumping messages, so UI-thread callbacks and timers such
        /// as AnswerModals can run. After the timeout the final assert fails instead of hanging.
        /// </summary>
        static void PumpUntil(Func<bool> _done, int _timeout_MS = 20000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!_done() && sw.ElapsedMilliseconds < _timeout_MS)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(_done());
        }

        /// <summary>
        /// Answers the modal windows that open while the timer runs: the password dialog gets
        /// the password and OK, a message box is closed and its text kept in _messages, any other
        /// window goes to _other once.
        /// </summary>
        static System.Windows.Forms.Timer AnswerModals(string _password, List<string> _messages, Action<Form> _other = null)
        {
            // A modal form stays open over several ticks, so each one is handled only on the first
            // tick that sees it.
            HashSet<Form> seen = new HashSet<Form>();
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                // The list is copied first because closing a form inside the loop changes
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    if (!seen.Add(f)) continue;
                    if (f is FormEnterPassword)
                    {
                        Find(f, "textBox_Password").Text = _password;
                        ((Button)Find(f, "button_OK")).PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        // The box text is read from its private msgbox_text field; ?. yields null
                        // if that field is absent.
                        _messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f));
                        f.Close();
                    }
                    else if (_other != null)
                        _other(f);
                }
            };
            // The timer ticks on the UI thread, only while a modal loop or DoEvents pumps
            // messages. Callers dispose it with using to stop answering.
            t.Start();
            return t;
        }

        static double Num(object _cell)
        {
            // Grid cells hold text that may use a decimal comma, for example "78,08" becomes 78.08
            // before invariant parsing.
            return double.Parse(((string)_cell).Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// From the parameters tab: a setting of the terminal is read, its editor (opened by a
        /// double click on the row) writes the new value at once, and the group read again shows
        /// the value the meter now holds.
        /// </summary>
        [Fact]
        public void ParameterList_EditorWritesNow_ToTheMeter()
        {
            Device_VT_UFG vt = new Device_VT_UFG();
            Assert.True(vt.SetMapOfParamsVersionToUse("1.0", SoftwareApplicationEnum.CommercialUser));
            vt.Address = 1;
            UniversalMasterDevice master = new UniversalMasterDevice();
            Process standIn = DevicesTests.StartStandIn("0x31004=60", master, vt);
            try
            {
                using (Form host = new Form())
                {
                    UserControl_DeviceParameters ctl = new UserControl_DeviceParameters { Dock = DockStyle.Fill };
                    host.Controls.Add(ctl);
                    host.Show();
                    ctl.UpdateMyAppSettings(null, null);
                    ctl.LoadSlaveDevice_New(vt, null);
                    ctl.UdpateByIOChannelReady(true);
                    TreeView tree = Field<TreeView>(ctl, "treeView_Groups");
                    tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "Настройки терминала");
                    Label result = Field<Label>(ctl, "label_Result");
                    Field<Button>(ctl, "button_Read").PerformClick();
                    // Waits for the read of the selected group to report completion in
                    // label_Result.
                    PumpUntil(() => result.Text.StartsWith("Прочитано"));
                    DataGridView grid = Field<DataGridView>(ctl, "dataGridView_Params");
                    int row = grid.Rows.Cast<DataGridViewRow>().First(r => ((ASlaveVariable)r.Tag).Name == "Время активности дисплея").Index;
                    Assert.Equal("60", grid[1, row].Value);

                    // Clearing the label makes the next wait depend on the read that follows the
                    // write, not on the earlier one.
                    result.Text = "";
                    List<string> messages = new List<string>();
                    // The editor window is the "other" modal: its text is set to 90 and written at
                    // once.
                    using (AnswerModals(null, messages, f =>
                        {
                            Find(f, "textBox1").Text = "90";
                            ((Button)Find(f, "buttonWriteNow")).PerformClick();
                        }))
                    {
                        // The private double-click handler is invoked directly on column 1 of the
                        // found row to open that row's editor.
                        typeof(UserControl_DeviceParameters).GetMethod("dataGridView_Params_CellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(ctl, new object[] { grid, new DataGridViewCellEventArgs(1, row) });
                        PumpUntil(() => result.Text.StartsWith("Прочитано"));
                    }
                    Assert.Equal("90", grid[1, row].Value);
                    // No message box opened, so no error was reported during write or re-read.
                    Assert.Empty(messages);
                }
            }
            finally
            {
                DevicesTests.Stop(standIn, master);
            }
        }

        /// <summary>
        /// The password change of a ВР-20 meter writes the CRC-32 of the current password to the
        /// password register, then the access level and the CRC-32 of the new password twice.
        /// </summary>
        [Fact]
        public void PasswordChange_WritesTheHashesTheMeterExpects()
        {
            Device_BP20_TFG_Ep tfg = new Device_BP20_TFG_Ep { Address = 1 };
            Assert.True(tfg.SetMapOfParamsVersionToUse("4.05.2.48", SoftwareApplicationEnum.CommercialUser));
            UniversalMasterDevice master = new UniversalMasterDevice();
            Process standIn = DevicesTests.StartStandIn("", master, tfg);
            try
            {
                using (Form_ChangeDevicePassword form = new Form_ChangeDevicePassword(new List<SlaveDevice_v3> { tfg }))
                {
                    form.Show();
                    // Index 1 is the access level expected later in the second register.
                    Field<ComboBox>(form, "cbbx_PwdAccessLevel").SelectedIndex = 1;
                    Field<TextBox>(form, "txbx_PwdNew1").Text = "Новый7";
                    Field<TextBox>(form, "txbx_PwdNew2").Text = "Новый7";
                    List<string> messages = new List<string>();
                    // The password dialog is answered with the current password "old", whose hash
                    // is expected in the first register.
                    using (AnswerModals("old", messages))
                    {
                        Field<Button>(form, "btn_SaveToDevice").PerformClick();
                        // Completion is detected when four transaction results have been
                        // collected.
                        PumpUntil(() => Field<List<bool>>(form, "allPwdChangeTrResults").Count == 4);
                    }
                    Assert.Empty(messages);
                    Assert.Equal("Общий результат операции: Пароль изменён успешно.", Field<Label>(form, "label_ChangingResult").Text);
                }
                // Four consecutive UInt32 registers are read back directly, without going through
                // the form.
                var regs = new[] { 0x3F000u, 0x3F002u, 0x3F004u, 0x3F006u }
                    .Select(a => new SlaveVar_Integer(a, SlaveVar_Integer.ValueTypes.UInt32, Device_BP20Uni.m_InitOptions_Reg, "R")).ToList<ASlaveVariable>();
                Assert.Equal(TransactionResult.Done, DevicesTests.Run(d => new HPTask_ReadListOfVariables(tfg, null, null, regs, null, d, null)).TrResult);
                uint newHash = FormEnterPassword.MakeHash_CRC32_IEEE802("Новый7");
                // Expected order: hash of the old password, access level 1, then the new hash
                // twice.
                Assert.Equal(new ulong[] { FormEnterPassword.MakeHash_CRC32_IEEE802("old"), 1, newHash, newHash },
                    regs.Select(r => Convert.ToUInt64(r.GetValueObj())).ToArray());
            }
            finally
            {
                DevicesTests.Stop(standIn, master);
            }
        }

        /// <summary>
        /// The gas-mix tab reads the meter's method (air) and composition, a changed nitrogen
        /// share is written back under the password and the tab's new read shows it.
        /// </summary>
        [Fact]
        public void GasMixTab_ReadsTheComposition_WritesAChange_AndReadsItBack()
        {
            Device_BP20_TFG_Ep tfg = new Device_BP20_TFG_Ep { Address = 1 };
            Assert.True(tfg.SetMapOfParamsVersionToUse("4.05.2.48", SoftwareApplicationEnum.CommercialUser));
            UniversalMasterDevice master = new UniversalMasterDevice();
            Process standIn = DevicesTests.StartStandIn("0x33000=0,2 0x33002=0x3F9A,0x1FF3 0x33004=0x429C,0x28F6 0x33022=0x41A7,0x999A 0x3302C=0x3F6E,0x147B", master, tfg);
            try
            {
                using (Form host = new Form { Width = 900, Height = 600 })
                {
                    GasMixV2_UserControl ctl = new GasMixV2_UserControl { Dock = DockStyle.Fill };
                    host.Controls.Add(ctl);
                    host.Show();
                    Assert.True(ctl._LoadGasMixProperties(tfg));
                    ctl.SetDeviceReadState(true);
                    DataGridView grid = Field<DataGridView>(ctl, "dataGridView_GM");
                    Button read = Field<Button>(ctl, "button_GM_Read");
                    read.PerformClick();
                    // The read is finished when the button is enabled again and the grid has rows.
                    PumpUntil(() => read.Enabled && grid.RowCount > 0);
                    Assert.Equal("Воздух", Field<ListBox>(ctl, "listBox_GasCalcs").SelectedItem);
                    int col = Field<DataGridViewColumn>(ctl, "Column_GaxMixParam_Value1").Index;
                    int row = grid.Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells[0].Value).Contains("Азот")).Index;
                    Assert.Equal(78.08, Num(grid[col, row].Value), 3);

                    // The cell is given text, as a user would type it.
                    grid[col, row].Value = "79.5";
                    List<string> messages = new List<string>();
                    // The password dialog is answered with "1"; the confirmation message box is
                    // closed and its text recorded.
                    using (AnswerModals("1", messages))
                    {
                        Field<Button>(ctl, "button_GM_Accept").PerformClick();
                        // Waits for the confirmation message and for the re-read that follows the
                        // write.
                        PumpUntil(() => messages.Count > 0 && read.Enabled && grid.RowCount > 0);
                    }
                    Assert.Equal(new[] { "Параметры метода расчёта изменены" }, messages);
                    Assert.Equal(79.5, Num(grid[col, row].Value), 3);
                    // Oxygen still shows 20.95 after the re-read, next to the changed nitrogen
                    // value.
                    Assert.Equal(20.95, Num(grid[col, grid.Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells[0].Value).Contains("Кислород")).Index].Value), 3);
                }
            }
            finally
            {
                DevicesTests.Stop(standIn, master);
            }
        }

        [Fact]
        public void NewEditors_ReturnTheValueInTheVariableType()
        {
            string shown;

            var i16 = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.Int16, BytesOrder.BE2_21, "I16", null), "-5");
            var ed = EditText(i16, "1234", "buttonWriteNow", out shown);
            // shown is the editor's text before editing, which is the loaded value.
            Assert.Equal("-5", shown);
            // The new value comes back boxed in the variable's own type, short for Int16.
            Assert.Equal((short)1234, ed.M_NewValueObj);
            Assert.True(ed.M_WriteNow);

            // BCD: the parser gives no value object, the editor takes the prepared one, decoded
            var bcd = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.Bcd16, BytesOrder.BE2_21, "BCD", null), "12");
            // Choosing write-after instead of write-now sets M_WriteNow to false.
            ed = EditText(bcd, "987", "buttonWriteAfter", out shown);
            Assert.Equal((ushort)987, ed.M_NewValueObj);
            Assert.False(ed.M_WriteNow);

            var f32 = Loaded(new SlaveVar_Float(0, SlaveVar_Float.ValueTypes.Float32, BytesOrder.BE4_4321, "F", "м/с", null), "1.5");
            // Typed with a decimal comma, the value comes back as the float 2.25.
            ed = EditText(f32, "2,25", "buttonWriteAfter", out shown);
            Assert.Equal(2.25f, ed.M_NewValueObj);

            var ip = Loaded(new SlaveVar_IPAddress(0, SlaveVar_IPAddress.ValueTypes.IpV4, "IP"), "192.168.1.2");
            ed = EditText(ip, "127.0.0.1", "buttonWriteNow", out shown);
            Assert.Equal("192.168.1.2", shown);
            // Assert.Equal uses IPAddress.Equals, so an equal address object passes even if it is
            // not the same instance.
            Assert.Equal(IPAddress.Loopback, ed.M_NewValueObj);

            var str = Loaded(new SlaveVar_String_ACSII(0, 8, false, false, "S"), "Газ");
            ed = EditText(str, "Азот", "buttonWriteNow", out shown);
            Assert.Equal("Газ", shown);
            Assert.Equal("Азот", ed.M_NewValueObj);

            // one named flag (bit 3): the single-flag editor; the other bits are kept
            var single = Loaded(new SlaveVar_Flags(0, SlaveVar_Flags.ValueTypes.F_UInt8, BytesOrder.BE2_21, "SF", 3, "Авария"), "0x11");
            ed = Edit(single, f => ((CheckBox)Find(f, "checkBox1")).Checked = true, "buttonWriteNow", out shown);
            // Worked number: 0x11 with bit 3 (0x08) set gives 0x19, so bits 0 and 4 of the old
            // value survive.
            Assert.Equal(0x19UL, ed.M_NewValueObj);
        }

        [Fact]
        public void FlagsEnumAndDateTimeEditors_ReturnTheValueInTheVariableType()
        {
            string shown;
            var opts = new SlaveVariableInitOptions(SegmentCellType.Byte, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);

            // unnamed bit 7 of the old value stays set
            var flags = Loaded(new SlaveVar_Flags(0, SlaveVar_Flags.ValueTypes.F_UInt8, BytesOrder.BE2_21, "FL", 0, "A", "B"), "0x81");
            var ed = Edit(flags, f => { var cl = (CheckedListBox)Find(f, "checkedListBox1"); cl.SetItemChecked(0, false); cl.SetItemChecked(1, true); },
                "buttonWriteAfter", out shown);
            // Clearing A and setting B on 0x81 gives 0x80 | 0x02 = 0x82.
            Assert.Equal(0x82UL, ed.M_NewValueObj);

            // The named values start at 10, so index 2 ("Авто") is expected as 12, returned as a
            // long.
            var en = Loaded(new SlaveVar_Enums(0, SlaveVar_Enums.ValueTypes.E_UInt8, opts, "EN", 10, "Выкл", "Вкл", "Авто"), "Вкл");
            ed = Edit(en, f => ((ComboBox)Find(f, "comboBox1")).SelectedIndex = 2, "buttonWriteNow", out shown);
            Assert.Equal(12L, ed.M_NewValueObj);

            var dt = Loaded(new SlaveVar_DateTime(0, SlaveVar_DateTime.ValueTypes.DT_UNIX, opts, "DT"), "2024.05.06 07:08:09");
            var newDt = new DateTime(2025, 1, 2, 3, 4, 5);
            // The picker's new value must come back as the same DateTime, not as the raw UNIX
            // number.
            ed = Edit(dt, f => ((DateTimePicker)Find(f, "dateTimePicker1")).Value = newDt, "buttonWriteNow", out shown);
            Assert.Equal(newDt, ed.M_NewValueObj);
        }

        /// <summary>
        /// A rescaled value (litres on the meter, cubic metres shown) typed with a decimal comma
        /// in a culture that groups digits with points is written in the meter's unit.
        /// </summary>
        [Fact]
        public void RescaledEditor_TakesTheDecimalComma()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma for decimals and a point for grouping, so "0,5" must not read as
            // 5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                string shown;
                var sv = new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "V", null);
                // Factor 0.001 turns the raw value into the shown one: raw 200 shows as 0,2, and
                // typed 0,5 becomes raw 500.
                sv.MyRescaler = new Rescaler_Integer_Linear(0.001m, 0.0m);
                var ed = EditText(Loaded(sv, "0,2"), "0,5", "buttonWriteNow", out shown);
                Assert.Equal(500u, ed.M_NewValueObj);
            }
            finally
            {
                // The thread culture is restored even if an assert fails, so later tests keep
                // their culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// A BP-20 wait-for-connection setting in mode 5 (always with external power) with 3 days
        /// until waiting: written back from its editor unchanged, it keeps the 3 days.
        /// </summary>
        [Fact]
        public void WaitConnectEditor_Mode5_KeepsTheDays()
        {
            string shown;
            var wc = new Device_BP20Uni.SlaveVar_WaitConnect(0x31000, Device_BP20Uni.SlaveVar_WaitConnect.ValueTypes.BP20_WC1, "WC") { CanWrite = true };
            // The four bytes are loaded as they are; Edit then changes nothing before clicking
            // write.
            Assert.Equal(1, wc.LoadDataFromBuffer(new byte[] { 5, 3, 2, 15 }, 0, 4));
            var ed = Edit(wc, f => { }, "buttonWriteNow", out shown);
            Convert8BytesBlock block = (Convert8BytesBlock)ed.M_NewValueObj;
            // Each byte of the returned block equals the byte at the same position in the loaded
            // buffer, so the 3 days (byte 3) survive.
            Assert.Equal(5, block.Byte3);
            Assert.Equal(3, block.Byte2);
            Assert.Equal(2, block.Byte1);
            Assert.Equal(15, block.Byte0);
        }

        [Fact]
        public void ViewOnlyEditor_OffersNoWrite()
        {
            var sv = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "U32", null), "7");
            // True opens the view-only variant of the same form.
            using (Form frm = sv.GetSpecialViewAndEditingControl(true))
            {
                frm.Show();
                Application.DoEvents();
                Assert.True(((TextBox)Find(frm, "textBox1")).ReadOnly);
                Assert.False(Find(frm, "buttonWriteNow").Enabled);
                Assert.False(Find(frm, "buttonWriteAfter").Enabled);
                Assert.Equal("Закрыть", Find(frm, "buttonCancel").Text);
            }
        }
    }
}
