/*
 * Holds the main form's default colours: light, normal and dark backgrounds plus the status
 * strip's colours, as one serializable set.
 */
using System;
using System.Drawing;

namespace GALDELIX.Forms
{
    [Serializable]
    class ProgramFormsSkin
    {
        public Color MainForm_BackColorLite = Color.FromArgb(214, 219, 233);
        public Color MainForm_BackColor = Color.FromArgb(54, 78, 111);
        public Color MainForm_BackColorDark = Color.FromArgb(41, 57, 85);
        public Color MainFormStatusStrip_BackgroundColor = Color.DarkBlue;
        public Color MainFormStatusStrip_FrontColor = Color.White;
    }

}
