/*
 * Keeps static settings shared by every FormMain instance, plus an immutable record of auto-run
 * parameters that its constructor fills once.
 */
using System;
using GALDELIX.DataIO;
using GALDELIX.Forms;
namespace VK_UTSW_Ver8 {
    internal partial class FormMain : System.Windows.Forms.Form, GALDELIX.Forms.IRootFormObject {
        internal static Int32 S_TimeFor_Red_MS = 15000;
        /// <summary>
        /// Static, so one value serves all FormMain instances; it starts as CommercialUser.
        /// </summary>
        internal static GALDELIX.DataIO.SoftwareApplicationEnum m_swApplicable = GALDELIX.DataIO.SoftwareApplicationEnum.CommercialUser;
        public class FormAutoRunParams {
            public readonly String ar_RemoteEndPointStr = null;
            public readonly UInt64 ar_deviceId = 0;
            public readonly ushort ar_paramsMapHash = 0;
            public readonly ushort ar_address = 0;
            /// <summary>
            /// Every field is readonly, so only this constructor can set them, replacing their null
            /// and zero initializers.
            /// </summary>
            public FormAutoRunParams(string _RemoteEndPointStr, UInt64 _deviceId, ushort _paramsMapHash, ushort _address) {
                ar_RemoteEndPointStr = _RemoteEndPointStr;
                ar_deviceId = _deviceId;
                ar_paramsMapHash = _paramsMapHash;
                ar_address = _address;
            }

        }
    }
}
