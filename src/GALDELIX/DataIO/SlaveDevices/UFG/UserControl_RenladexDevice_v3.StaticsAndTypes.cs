/*
 * Holds the display settings and nested types shared by every instance of this device control:
 * colors and label texts for the normal, warning, alarm and not-available levels, a flags enum of
 * per-channel status bits, and two delegate signatures. The statics are writable fields, so a
 * change made through one instance is seen by all the others.
 */
using System;
using System.Windows.Forms;
using stDev = GALDELIX.DataIO.SlaveDevices;
using System.Drawing;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v3: UserControl
    {
        #region [static]

        #region [Colors]
        /// <summary>
        /// Each alert level pairs one of these colors with one of the label texts below.
        /// </summary>
        internal static Color S_Color_Normal = Color.LimeGreen;
        internal static Color S_Color_Warning = Color.Yellow;
        internal static Color S_Color_Alarm = Color.Red;
        internal static Color S_Color_NotAvailable = Color.Gray;
        #endregion

        #region [LocalizationStrings]

        #region [AlertText]
        internal static string S_Text_Alarm = "АВАРИЯ";
        internal static string S_Text_Warning = "ВНИМАНИЕ";
        internal static string S_Text_Normal3 = "ИСПРАВЕН";
        internal static string S_Text_Normal = "Работа";
        internal static string S_Text_Normal2 = "Норма";
        /// <summary>
        /// The not-available level shows an empty label alongside the gray color.
        /// </summary>
        internal static string S_Text_NotAvailable = string.Empty;
        #endregion

        #endregion

        #endregion
        #region [inst]
        #region [Alerts]
        /// <summary>
        /// Members are separate bits that can be combined, grouped by level: warnings use 0x2 to
        /// 0x8, alarms use 0x10 to 0x80, and ready flags use 0x100 to 0x800. For example, Alarm_SNR
        /// | Ready_dVss gives 0x120.
        /// </summary>
        [Flags]
        internal enum ChannelStateInfo : uint
        {
            /// <summary>
            /// NotSet is zero, so HasFlag(NotSet) is true for every value; compare with equality to
            /// test for no flags set.
            /// </summary>
            NotSet = 0x00,
            Warning_dVss   = 0x00000002,
            Warning_SNR    = 0x00000004,
            Warning_AGC    = 0x00000008,

            Alarm_dVss     = 0x00000010,
            Alarm_SNR      = 0x00000020,
            Alarm_AGC      = 0x00000040,
            Alarm_RayStatus = 0x00000080,

            Ready_dVss = 0x00000100,
            Ready_SNR = 0x00000200,
            Ready_AGC = 0x00000400,
            Ready_RayStatus = 0x00000800,
        }
        #endregion
        #region [Contruct]
        #endregion
        #region [Delegates]
        public delegate void SlaveBeginDisposing_DLG();
        #endregion

        #region [Properties]
        #endregion
        #region [Events]

        /// <summary>
        /// Handlers receive the connection state the channel has just changed to.
        /// </summary>
        public delegate void UpdateIfIOChannelConnectedChanged_DLG(ConnectionStateEnum newState);
        #endregion
        #endregion
    }
}
