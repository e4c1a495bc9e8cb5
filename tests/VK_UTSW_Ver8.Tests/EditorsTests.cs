using System;
using System.Net;
using System.Windows.Forms;
using GALDELIX;
using GALDELIX.DataIO;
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
            byte[] buf = new byte[sv.DataSize];
            object dummy;
            Assert.True(sv.TryLoadFormattedValueAndWriteToBuf(fValue, buf, 0, out dummy));
            Assert.True(sv.LoadDataFromBuffer(buf, 0, buf.Length) > 0);
            return sv;
        }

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
            Form frm = sv.GetSpecialViewAndEditingControl(false);
            frm.Show();
            Application.DoEvents();
            Control tb = frm.Controls.Find("textBox1", true).Length > 0 ? Find(frm, "textBox1") : null;
            shownText = tb != null ? tb.Text : null;
            setInput(frm);
            ((Button)Find(frm, button)).PerformClick();
            Assert.Equal(DialogResult.Yes, frm.DialogResult);
            frm.Hide();
            var ed = (ISlaveVariableEditingControl)frm;
            Assert.Same(sv, ed.SlaveVar);
            return ed;
        }

        static ISlaveVariableEditingControl EditText(ASlaveVariable sv, string newText, string button, out string shownText)
        {
            return Edit(sv, f => Find(f, "textBox1").Text = newText, button, out shownText);
        }

        [Fact]
        public void NewEditors_ReturnTheValueInTheVariableType()
        {
            string shown;

            var i16 = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.Int16, BytesOrder.BE2_21, "I16", null), "-5");
            var ed = EditText(i16, "1234", "buttonWriteNow", out shown);
            Assert.Equal("-5", shown);
            Assert.Equal((short)1234, ed.M_NewValueObj);
            Assert.True(ed.M_WriteNow);

            // BCD: the parser gives no value object, the editor takes the prepared one, decoded
            var bcd = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.Bcd16, BytesOrder.BE2_21, "BCD", null), "12");
            ed = EditText(bcd, "987", "buttonWriteAfter", out shown);
            Assert.Equal((ushort)987, ed.M_NewValueObj);
            Assert.False(ed.M_WriteNow);

            var f32 = Loaded(new SlaveVar_Float(0, SlaveVar_Float.ValueTypes.Float32, BytesOrder.BE4_4321, "F", "м/с", null), "1.5");
            ed = EditText(f32, "2,25", "buttonWriteAfter", out shown);
            Assert.Equal(2.25f, ed.M_NewValueObj);

            var ip = Loaded(new SlaveVar_IPAddress(0, SlaveVar_IPAddress.ValueTypes.IpV4, "IP"), "192.168.1.2");
            ed = EditText(ip, "127.0.0.1", "buttonWriteNow", out shown);
            Assert.Equal("192.168.1.2", shown);
            Assert.Equal(IPAddress.Loopback, ed.M_NewValueObj);

            var str = Loaded(new SlaveVar_String_ACSII(0, 8, false, false, "S"), "Газ");
            ed = EditText(str, "Азот", "buttonWriteNow", out shown);
            Assert.Equal("Газ", shown);
            Assert.Equal("Азот", ed.M_NewValueObj);

            // one named flag (bit 3): the single-flag editor; the other bits are kept
            var single = Loaded(new SlaveVar_Flags(0, SlaveVar_Flags.ValueTypes.F_UInt8, BytesOrder.BE2_21, "SF", 3, "Авария"), "0x11");
            ed = Edit(single, f => ((CheckBox)Find(f, "checkBox1")).Checked = true, "buttonWriteNow", out shown);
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
            Assert.Equal(0x82UL, ed.M_NewValueObj);

            var en = Loaded(new SlaveVar_Enums(0, SlaveVar_Enums.ValueTypes.E_UInt8, opts, "EN", 10, "Выкл", "Вкл", "Авто"), "Вкл");
            ed = Edit(en, f => ((ComboBox)Find(f, "comboBox1")).SelectedIndex = 2, "buttonWriteNow", out shown);
            Assert.Equal(12L, ed.M_NewValueObj);

            var dt = Loaded(new SlaveVar_DateTime(0, SlaveVar_DateTime.ValueTypes.DT_UNIX, opts, "DT"), "2024.05.06 07:08:09");
            var newDt = new DateTime(2025, 1, 2, 3, 4, 5);
            ed = Edit(dt, f => ((DateTimePicker)Find(f, "dateTimePicker1")).Value = newDt, "buttonWriteNow", out shown);
            Assert.Equal(newDt, ed.M_NewValueObj);
        }

        [Fact]
        public void ViewOnlyEditor_OffersNoWrite()
        {
            var sv = Loaded(new SlaveVar_Integer(0, SlaveVar_Integer.ValueTypes.UInt32, BytesOrder.BE4_4321, "U32", null), "7");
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
