/*
 * Holds one column's width mode, defaulting to automatic multi-line sizing, and a 25 mm fixed
 * width.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    internal class ColumnWidthInfo
    {
        public ModeOfColumnWidth Mode = ModeOfColumnWidth.AutoWidth_AllCells_MultiLine;
        public float FixedWidth_mm = 25F;
    }
}
