/*
 * Shared constants and types for the device user control: status colours and label texts, two
 * lookup tables with an index, a flags enum for per-channel state, and two delegate signatures.
 */
using GALDELIX.DataIO.SlaveDevices.UFG;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v2 : UserControl
    {
        /// <summary>
        /// These colours are static and not readonly, so assigning one changes it for every
        /// instance of the control.
        /// </summary>
        internal static Color S_Color_Normal = Color.LimeGreen;
        internal static Color S_Color_Warning = Color.Yellow;
        internal static Color S_Color_Alarm = Color.Red;
        internal static Color S_Color_NotAvailable = Color.Gray;

        /// <summary>
        /// Status label texts; the empty NotAvailable text leaves the label blank.
        /// </summary>
        static internal string S_Text_Alarm = "АВАРИЯ";
        static internal string S_Text_Warning = "ВНИМАНИЕ";
        static internal string S_Text_Normal = "Работа";
        static internal string S_Text_Normal2 = "Норма";
        static internal string S_Text_Normal3 = "ИСПРАВЕН";
        static internal string S_Text_NotAvailable = "";

        /// <summary>
        /// Callback shape that receives the new connection state.
        /// </summary>
        public delegate void UpdateIfIOChannelConnectedChanged_DLG(ConnectionStateEnum newState);
        public delegate void SlaveBeginDisposing_DLG();

        /// <summary>
        /// Both tables have 120 entries, so a shared index must stay within 0 to 119; values fall
        /// as the index rises, here from 110.4 down to 57.4.
        /// </summary>
        public static readonly float[] S_AgcValuesByIndex = { 110.4f, 110f, 109.5f, 109.1f, 108.6f, 108.2f, 107.7f, 107.3f, 106.9f, 106.4f, 106f, 105.5f, 105.1f, 104.6f, 104.2f, 103.7f, 103.3f, 102.8f, 102.4f, 102f, 101.5f, 101.1f, 100.6f, 100.2f, 99.7f, 99.3f, 98.8f, 98.4f, 97.9f, 97.5f, 97.1f, 96.6f, 96.2f, 95.7f, 95.3f, 94.8f, 94.4f, 93.9f, 93.5f, 93f, 92.6f, 92.1f, 91.7f, 91.3f, 90.4f, 90.4f, 89.9f, 89.5f, 89f, 88.1f, 88.1f, 87.7f, 87.3f, 86.8f, 85.9f, 85.9f, 85.5f, 85f, 84.6f, 83.7f, 83.7f, 83.2f, 82.8f, 82.3f, 81.5f, 81.5f, 81f, 80.6f, 80.1f, 79.2f, 79.2f, 78.8f, 78.3f, 77.9f, 77f, 77f, 76.6f, 76.1f, 75.7f, 75.2f, 74.8f, 74.3f, 73.9f, 73.4f, 73f, 72.6f, 72.1f, 71.6f, 71.2f, 70.8f, 70.3f, 69.9f, 69.4f, 69f, 68.5f, 68.1f, 67.6f, 67.2f, 66.7f, 66.3f, 65.8f, 65.4f, 65f, 64.5f, 64.1f, 63.7f, 63.2f, 62.7f, 62.3f, 61.8f, 61.4f, 61f, 60.5f, 60.1f, 59.6f, 59.2f, 58.8f, 58.3f, 57.9f, 57.4f };
        /// <summary>
        /// Same indexing as the table above, falling from 23.7 down to 0.053; index 0 reads 110.4
        /// there and 23.7 here.
        /// </summary>
        public static readonly float[] S_AgcValuesByIndex_2 = { 23.7f, 22.515f, 21.389f, 20.32f, 19.304f, 18.339f, 17.422f, 16.551f, 15.723f, 14.937f, 14.19f, 13.481f, 12.807f, 12.166f, 11.558f, 10.98f, 10.431f, 9.909f, 9.414f, 8.943f, 8.496f, 8.071f, 7.668f, 7.284f, 6.92f, 6.574f, 6.245f, 5.933f, 5.636f, 5.355f, 5.087f, 4.833f, 4.591f, 4.361f, 4.143f, 3.936f, 3.739f, 3.552f, 3.375f, 3.206f, 3.046f, 2.893f, 2.749f, 2.611f, 2.357f, 2.357f, 2.239f, 2.127f, 2.021f, 1.824f, 1.824f, 1.732f, 1.646f, 1.564f, 1.411f, 1.411f, 1.341f, 1.273f, 1.21f, 1.092f, 1.092f, 1.037f, 0.985f, 0.936f, 0.845f, 0.845f, 0.803f, 0.762f, 0.724f, 0.654f, 0.654f, 0.621f, 0.59f, 0.56f, 0.506f, 0.506f, 0.481f, 0.457f, 0.434f, 0.412f, 0.391f, 0.372f, 0.353f, 0.336f, 0.319f, 0.303f, 0.288f, 0.273f, 0.26f, 0.247f, 0.234f, 0.223f, 0.212f, 0.201f, 0.191f, 0.181f, 0.172f, 0.164f, 0.155f, 0.148f, 0.14f, 0.133f, 0.127f, 0.12f, 0.114f, 0.109f, 0.103f, 0.098f, 0.093f, 0.088f, 0.084f, 0.08f, 0.076f, 0.072f, 0.068f, 0.065f, 0.062f, 0.059f, 0.056f, 0.053f };

        /// <summary>
        /// Each member is one bit, so several states combine by OR: Alarm_SNR | Ready_AGC gives
        /// 0x20 | 0x400 = 0x420.
        /// </summary>
        [FlagsAttribute]
        internal enum ChannelStateInfo : uint
        {
            /// <summary>
            /// Zero holds no bit, so HasFlag(NotSet) is true for every value; check for it by
            /// equality instead.
            /// </summary>
            NotSet          = 0x00,

            /// <summary>
            /// The first flag is bit 1 (value 2); bit 0 is not assigned to any member.
            /// </summary>
            Warning_dVss    = 1<<1,
            Warning_SNR     = 1<<2,
            Warning_AGC     = 1<<3,

            Alarm_dVss      = 1<<4,
            Alarm_SNR       = 1<<5,
            Alarm_AGC       = 1<<6,
            Alarm_RayStatus = 1<<7,

            /// <summary>
            /// The Ready bits sit above the alarm bits, from 0x100 to 0x800.
            /// </summary>
            Ready_dVss      = 1<<8,
            Ready_SNR       = 1<<9,
            Ready_AGC       = 1<<10,
            Ready_RayStatus = 1<<11,
        }//ChannelStateInfo
    }
}
