/*
 * Holds a device-specific user control with its display name and an optional icon decoded from raw
 * image bytes; when no bytes are given the icon stays null.
 */
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GALDELIX.DataIO
{
    internal class DeviceSpecialFormContainer
    {
        public readonly UserControl MyUserControl;
        public readonly string  MyUserControlName;
        public readonly Image MyIconImage_48;

        internal DeviceSpecialFormContainer(UserControl _UserControl, string _UserControlName, byte[] iconImageRaw_48 = null)
        {
            MyUserControl = _UserControl;
            MyUserControlName = _UserControlName;
            if (iconImageRaw_48 != null)
                MyIconImage_48 = Image.FromStream(new MemoryStream(iconImageRaw_48));
        }
    }
}
