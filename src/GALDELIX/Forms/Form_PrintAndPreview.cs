/*
 * Previews and prints the pages that an IPrintableForm supplies as a list of print tasks. Both
 * paths share one layout state: BeginLayout resets it and fetches fresh tasks, and DrawNextPage
 * then draws one page per call until it returns false. The preview runs this through RenderPages
 * into bitmaps, and printing runs it through the PrintDocument events. Because the state is
 * shared, BeginLayout must run before the first DrawNextPage of every pass.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Предварительный просмотр и печать формы IPrintableForm. Объекты печати (APrintableTask_R1)
    /// раскладываются по страницам, поставленным друг под другом на общей оси Y: страница N
    /// занимает [(N-1)*H, N*H) единиц (1/100 дюйма), H - высота области печати.
    /// </summary>
    internal partial class Form_PrintAndPreview : Form
    {
        /// <summary>Лист А4 (мм), когда принтера нет.</summary>
        internal static readonly SizeF C_DefaultPaper_mm = new SizeF(210F, 297F);

        private readonly IPrintableForm m_PrintableForm;
        /// <summary>
        /// Owned by this form and released in Dispose; the selected printer name is written into
        /// its PrinterSettings.
        /// </summary>
        private readonly PrintDocument m_PrintDocument = new PrintDocument();
        /// <summary>
        /// Bitmaps owned by this form; UpdatePreview and Dispose dispose them before dropping them.
        /// </summary>
        private readonly List<Bitmap> m_PreviewPages = new List<Bitmap>();
        private int m_CurrentPage;

        // Раскладка текущего прохода (просмотр или печать)
        private IList<APrintableTask_R1> m_Tasks;
        /// <summary>
        /// Per-task continuation state passed by ref to Draw; while it stays null the task's region
        /// is recomputed on each page.
        /// </summary>
        private readonly Dictionary<APrintableTask_R1, object> m_PartialDrawingInfo = new Dictionary<APrintableTask_R1, object>();
        /// <summary>
        /// Keyed by page number and handed to GetGlobalRegionForDrawing, so a task can see the
        /// bands of the current and earlier pages.
        /// </summary>
        private readonly SortedList<int, PrintedPagePropsInfo> m_PagesPropsInfo = new SortedList<int, PrintedPagePropsInfo>();
        private RectangleF m_PrintableArea;
        private int m_PageNum;
        /// <summary>
        /// Number of consecutive pages on which no Draw call succeeded; it is used to stop the
        /// layout.
        /// </summary>
        private int m_EmptyPagesInRow;
        /// <summary>
        /// Error strings returned by Draw during the last pass; BeginLayout clears them.
        /// </summary>
        internal readonly List<string> m_Errors = new List<string>();

        internal Form_PrintAndPreview(IPrintableForm printableForm)
        {
            InitializeComponent();

            m_PrintableForm = printableForm;
            m_PrintDocument.DocumentName = printableForm.PrintDocumentName;
            m_PrintDocument.BeginPrint += printableForm.printDocument_BeginPrint;
            m_PrintDocument.EndPrint += printableForm.printDocument_EndPrint;
            m_PrintDocument.QueryPageSettings += printableForm.printDocument_QueryPageSettings;
            // Subscribed after the form's own BeginPrint handler, so the layout is reset with the
            // selected printer's paper before the first PrintPage.
            m_PrintDocument.BeginPrint += (s, e) => BeginLayout(PageBounds_mm(m_PrintDocument.DefaultPageSettings));
            m_PrintDocument.PrintPage += printDocument_PrintPage;
            m_PrintDocument.PrintPage += printableForm.printDocument_PrintPage;

            this.Text = "Печать: " + printableForm.PrintDocumentName;
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                comboBox_Printers.Items.Add(printerName);
            }
            // Restores the last printer if it is still installed, else selects the PrintDocument's
            // current printer; selecting an item raises SelectedIndexChanged, which already
            // renders a preview here.
            if (printableForm.LastUsedPrinterName != null && comboBox_Printers.Items.Contains(printableForm.LastUsedPrinterName))
            {
                comboBox_Printers.SelectedItem = printableForm.LastUsedPrinterName;
            }
            else if (comboBox_Printers.Items.Count > 0)
            {
                comboBox_Printers.SelectedItem = m_PrintDocument.PrinterSettings.PrinterName;
            }
            // With no installed printers only the preview is available.
            button_Print.Enabled = comboBox_Printers.Items.Count > 0;
        }

        #region Раскладка страниц

        /// <summary>
        /// Размер листа в мм: от выбранного принтера, без принтера - А4.
        /// </summary>
        internal static RectangleF PageBounds_mm(PageSettings pageSettings)
        {
            // An invalid printer falls back to A4.
            if (pageSettings == null || !pageSettings.PrinterSettings.IsValid)
                return new RectangleF(PointF.Empty, C_DefaultPaper_mm);
            Rectangle bounds = pageSettings.Bounds; // 1/100 дюйма
            // Bounds are in 1/100 inch, and one such unit is 0.254 mm; e.g. 827 x 1169 gives about
            // 210.1 x 296.9 mm.
            return new RectangleF(0, 0, bounds.Width * 0.254F, bounds.Height * 0.254F);
        }

        /// <summary>
        /// Новый проход раскладки: форма даёт свежий список объектов печати для листа данного размера.
        /// </summary>
        internal void BeginLayout(RectangleF pageBounds_mm)
        {
            RectangleF printableArea_mm;
            // A null list becomes empty, so the first DrawNextPage returns false.
            m_Tasks = m_PrintableForm.GetPrintingTasks_R1(pageBounds_mm, out printableArea_mm) ?? new List<APrintableTask_R1>();
            // Converts mm to 1/100 inch, the unit used for drawing; e.g. 190 mm / 0.254 ≈ 748.
            m_PrintableArea = new RectangleF(printableArea_mm.X / 0.254F, printableArea_mm.Y / 0.254F,
                                             printableArea_mm.Width / 0.254F, printableArea_mm.Height / 0.254F);
            m_PartialDrawingInfo.Clear();
            m_PagesPropsInfo.Clear();
            m_Errors.Clear();
            m_PageNum = 0;
            m_EmptyPagesInRow = 0;
        }

        /// <summary>
        /// Рисует следующую страницу (единицы - 1/100 дюйма). Возвращает true, если остались объекты для следующих страниц.
        /// </summary>
        internal bool DrawNextPage(Graphics g)
        {
            // Pages count from 1; with H = 1000, page 3 covers global Y from 2000 to 3000.
            m_PageNum++;
            PrintedPagePropsInfo pageInfo = new PrintedPagePropsInfo();
            pageInfo.PrintableAreaWidth = m_PrintableArea.Width;
            pageInfo.PrintableArea_GlobalBeginY = (m_PageNum - 1) * m_PrintableArea.Height;
            pageInfo.PrintableArea_GlobalEndY = m_PageNum * m_PrintableArea.Height;
            // Recorded before any task is queried, so GetGlobalRegionForDrawing sees the current
            // page's band.
            m_PagesPropsInfo[m_PageNum] = pageInfo;

            bool drawnOnPage = false;
            bool leftForNextPages = false;
            foreach (APrintableTask_R1 task in m_Tasks)
            {
                if (task.IsPrinted)
                    continue;

                object partialInfo;
                m_PartialDrawingInfo.TryGetValue(task, out partialInfo);
                // A task that is part-way through drawing continues without repositioning.
                if (partialInfo == null)
                {
                    // Положение объекта считается заново на каждой странице, пока он не напечатан:
                    // объект, не поместившийся на странице, сам переносит себя на следующую.
                    RectangleF region = task.GetGlobalRegionForDrawing(m_PageNum, g, m_PagesPropsInfo);
                    // A region starting at or below this page's end is deferred to a later page
                    // without drawing.
                    if (region.Y >= pageInfo.PrintableArea_GlobalEndY)
                    {
                        leftForNextPages = true;
                        continue;
                    }
                }

                string error = task.Draw(g, m_PageNum, pageInfo, m_PrintableArea, ref partialInfo);
                // Stored back even when null, so the next page decides again from the value Draw
                // left.
                m_PartialDrawingInfo[task] = partialInfo;
                if (error != null)
                    m_Errors.Add(error);
                // The page counts as drawn if any task's Draw returned no error.
                drawnOnPage |= (error == null);
                if (!task.IsPrinted)
                    leftForNextPages = true;
            }
            // Две пустые страницы подряд - оставшиеся объекты не помещаются ни на одну страницу.
            m_EmptyPagesInRow = drawnOnPage ? 0 : m_EmptyPagesInRow + 1;
            // Example: if pages 4 and 5 both draw nothing, the counter reaches 2 and layout stops
            // even though tasks remain.
            return leftForNextPages && m_EmptyPagesInRow < 2;
        }

        /// <summary>
        /// Все страницы картинками (100 точек на дюйм), для просмотра без принтера.
        /// </summary>
        internal List<Bitmap> RenderPages(RectangleF pageBounds_mm)
        {
            BeginLayout(pageBounds_mm);
            List<Bitmap> pages = new List<Bitmap>();
            bool hasMorePages = true;
            while (hasMorePages)
            {
                // At 100 dpi one pixel equals one 1/100 inch unit; A4 gives 210 / 0.254 ≈ 827 by
                // 297 / 0.254 ≈ 1169 pixels.
                Bitmap page = new Bitmap((int)Math.Round(pageBounds_mm.Width / 0.254F), (int)Math.Round(pageBounds_mm.Height / 0.254F));
                page.SetResolution(100F, 100F);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    // The loop body runs at least once, so even an empty task list yields one
                    // blank page.
                    hasMorePages = DrawNextPage(g);
                }
                pages.Add(page);
            }
            return pages;
        }

        #endregion Раскладка страниц

        #region Просмотр и печать

        private void Form_PrintAndPreview_Load(object sender, EventArgs e)
        {
            UpdatePreview();
        }

        private void UpdatePreview()
        {
            foreach (Bitmap page in m_PreviewPages)
                page.Dispose();
            m_PreviewPages.Clear();
            // Old bitmaps are disposed above before the new set replaces them.
            m_PreviewPages.AddRange(RenderPages(PageBounds_mm(m_PrintDocument.PrinterSettings.IsValid ? m_PrintDocument.DefaultPageSettings : null)));
            ShowPage(0);
        }

        private void ShowPage(int index)
        {
            // Clamps the index into the page range, so the navigation buttons cannot step past
            // either end.
            m_CurrentPage = Math.Max(0, Math.Min(index, m_PreviewPages.Count - 1));
            pictureBox_Page.Image = m_PreviewPages.Count > 0 ? m_PreviewPages[m_CurrentPage] : null;
            label_Page.Text = String.Format("Страница {0} из {1}", m_CurrentPage + 1, m_PreviewPages.Count);
            button_PrevPage.Enabled = m_CurrentPage > 0;
            button_NextPage.Enabled = m_CurrentPage < m_PreviewPages.Count - 1;
        }

        private void button_PrevPage_Click(object sender, EventArgs e)
        {
            ShowPage(m_CurrentPage - 1);
        }

        private void button_NextPage_Click(object sender, EventArgs e)
        {
            ShowPage(m_CurrentPage + 1);
        }

        private void comboBox_Printers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A different printer can have different paper, so the preview is laid out again.
            m_PrintDocument.PrinterSettings.PrinterName = (string)comboBox_Printers.SelectedItem;
            UpdatePreview();
        }

        private void button_Print_Click(object sender, EventArgs e)
        {
            try
            {
                // Saved before Print, so the choice is kept even if printing throws.
                m_PrintableForm.LastUsedPrinterName = m_PrintDocument.PrinterSettings.PrinterName;
                // Print raises BeginPrint, then PrintPage repeatedly; any exception is shown to
                // the user instead of propagating.
                m_PrintDocument.Print();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Печать", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // On a printer, Display units are 1/100 inch, the same units the layout uses.
            e.Graphics.PageUnit = GraphicsUnit.Display;
            // PrintPage fires again only while DrawNextPage reports remaining tasks.
            e.HasMorePages = DrawNextPage(e.Graphics);
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion Просмотр и печать

        /// <summary>
        /// Also releases the preview bitmaps and the PrintDocument, which InitializeComponent's
        /// components do not track.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Bitmap page in m_PreviewPages)
                    page.Dispose();
                m_PrintDocument.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
