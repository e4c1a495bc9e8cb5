using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Форма (элемент), которую печатает Form_PrintAndPreview: даёт список объектов печати
    /// для страницы заданного размера и получает события печатаемого документа.
    /// </summary>
    internal interface IPrintableForm
    {
        string PrintDocumentName { get; }
        string LastUsedPrinterName { get; set; }

        /// <summary>
        /// Объекты печати для страницы pageBounds_mm (мм); printableArea_mm - область печати на странице (мм).
        /// </summary>
        IList<APrintableTask_R1> GetPrintingTasks_R1(RectangleF pageBounds_mm, out RectangleF printableArea_mm);

        void printDocument_BeginPrint(object sender, PrintEventArgs e);
        void printDocument_EndPrint(object sender, PrintEventArgs e);
        void printDocument_PrintPage(object sender, PrintPageEventArgs e);
        void printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e);
    }
}
