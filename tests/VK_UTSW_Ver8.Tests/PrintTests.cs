/*
 * Checks the page layout of printable objects by rendering pages to bitmaps and measuring pixels.
 * A test grid implements the print interface with a single table task. Rendering through the
 * preview form gives one bitmap per page, and TableRules counts the table's horizontal lines on
 * each page to tell how many rows and headers were drawn. Other tests render the license window's
 * print scenarios and draw a table-and-text object at two zooms and twice in a row. Any layout
 * error the preview collects fails the test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using GALDELIX.Forms;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    /// <summary>
    /// Print layout: objects of an IPrintableForm laid out by Form_PrintAndPreview onto pages
    /// rendered as pictures (no printer needed).
    /// </summary>
    public class PrintTests
    {
        /// <summary>A grid of the given rows as the only object to print, 10 mm margins.</summary>
        sealed class GridToPrint : IPrintableForm
        {
            /// <summary>
            /// Row headers are hidden and the new-row line is off, so the printed table has exactly
            /// the added rows and two columns.
            /// </summary>
            internal readonly DataGridView Grid = new DataGridView { RowHeadersVisible = false, AllowUserToAddRows = false };
            /// <summary>
            /// Read when the tasks are built, so it must be set before rendering.
            /// </summary>
            internal bool HeaderAtEveryPage = true;

            internal GridToPrint(int rows)
            {
                Grid.Columns.Add("c1", "Дата");
                Grid.Columns.Add("c2", "Значение");
                for (int i = 0; i < rows; i++)
                    Grid.Rows.Add("Строка " + (i + 1), i * 1.5);
            }

            string IPrintableForm.PrintDocumentName => "Таблица";
            string IPrintableForm.LastUsedPrinterName { get; set; }

            IList<APrintableTask_R1> IPrintableForm.GetPrintingTasks_R1(RectangleF pageBounds_mm, out RectangleF printableArea_mm)
            {
                // The page size minus 10 on each side, in the same millimetre units as
                // pageBounds_mm. A 120 × 90 page gives a 100 × 70 area starting at (10, 10).
                printableArea_mm = RectangleF.FromLTRB(10, 10, pageBounds_mm.Width - 10, pageBounds_mm.Height - 10);
                var table = new PrintableTask_DataGridView_R1(SystemFonts.DefaultFont, "№", Grid, 0, 0, float.NaN, float.NaN, 0.5f, null, true);
                table.PrintTableHeaderAtEveryPage = HeaderAtEveryPage;
                return new List<APrintableTask_R1> { table };
            }

            /// <summary>
            /// The print events do nothing here; these tests only render through RenderPages.
            /// </summary>
            void IPrintableForm.printDocument_BeginPrint(object sender, PrintEventArgs e) { }
            void IPrintableForm.printDocument_EndPrint(object sender, PrintEventArgs e) { }
            void IPrintableForm.printDocument_PrintPage(object sender, PrintPageEventArgs e) { }
            void IPrintableForm.printDocument_QueryPageSettings(object sender, QueryPageSettingsEventArgs e) { }
        }

        /// <summary>Y of each horizontal rule of the table: a pixel row dark over most of the printable width.</summary>
        static List<int> TableRules(Bitmap page, int left, int right)
        {
            // A pixel row counts when more than 90% of the pixels between left and right have
            // brightness under 0.5. A counted row directly below the last entry moves that entry
            // down instead of adding one, so each entry is the bottom row of a thick line. For
            // example, dark rows 100 and 101 give the single entry 101.
            var rules = new List<int>();
            for (int y = 0; y < page.Height; y++)
            {
                int dark = 0;
                for (int x = left; x < right; x++)
                    if (page.GetPixel(x, y).GetBrightness() < 0.5f) dark++;
                if (dark > 0.9 * (right - left) && (rules.Count == 0 || rules[rules.Count - 1] < y - 1))
                    rules.Add(y);
                else if (dark > 0.9 * (right - left))
                    rules[rules.Count - 1] = y;
            }
            return rules;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void GridLayout_SplitsRowsOverPagesOfTheGivenSize_HeaderRepeatedWhenAsked(bool headerAtEveryPage)
        {
            const int rows = 40;
            var grid = new GridToPrint(rows) { HeaderAtEveryPage = headerAtEveryPage };
            // A small page, 120 × 90 mm, so 40 rows cannot fit on one or two pages.
            var pageBounds_mm = new RectangleF(0, 0, 120, 90);
            List<Bitmap> pages;
            List<string> errors;
            using (var preview = new Form_PrintAndPreview(grid))
            {
                pages = preview.RenderPages(pageBounds_mm);
                errors = preview.m_Errors.ToList();
            }

            Assert.Empty(errors);
            Assert.True(pages.Count > 2, "pages: " + pages.Count);
            // 0.254 mm per pixel is 100 pixels per inch. So 12 mm gives 47, 100 mm gives 393 and
            // 80 mm gives 314. The scan stays 2 mm inside the left margin and 10 mm short of the
            // right one.
            int left = (int)(12 / 0.254), right = (int)(100 / 0.254), bottom = (int)(80 / 0.254);
            // At the same scale, 120 mm gives 472 and 90 mm gives 354.
            Assert.All(pages, p => Assert.Equal(new Size(472, 354), p.Size));

            // Each drawn row ends with a rule; the header (row 0) also has one above it.
            var rulesPerPage = pages.Select(p => TableRules(p, left, right)).ToList();
            // Each page has at least two rules and none more than a pixel below the printable
            // bottom, so no row spills into the margin.
            Assert.All(rulesPerPage, r => Assert.True(r.Count > 1 && r.Last() <= bottom + 1, "rules at " + string.Join(",", r)));
            // With the header on every one of, say, 4 pages, the total is 40 + 2 × 4 = 48. With it
            // only on the first page, the total is 42.
            int headers = headerAtEveryPage ? pages.Count : 1;
            Assert.Equal(rows + 2 * headers, rulesPerPage.Sum(r => r.Count));
        }

        [Fact]
        public void LicenseWindow_PrintScenarios_LayOutWithoutErrors_TableOnANewPage()
        {
            using (var form = new Form_LicenseAbout())
            {
                form.Show();
                Application.DoEvents();
                // numericUpDown1 is read by reflection; setting it before each preview changes
                // what the window prints.
                var numeric = (NumericUpDown)typeof(Form_LicenseAbout).GetField("numericUpDown1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                var pageCounts = new Dictionary<int, int>();
                for (int scenario = 1; scenario <= 5; scenario++)
                {
                    numeric.Value = scenario;
                    // A new preview for each scenario, so each one lays out with the value just
                    // set.
                    using (var preview = new Form_PrintAndPreview(form))
                    {
                        pageCounts[scenario] = preview.RenderPages(new RectangleF(PointF.Empty, Form_PrintAndPreview.C_DefaultPaper_mm)).Count;
                        Assert.Empty(preview.m_Errors);
                    }
                }
                // 50 text lines 10 mm apart: two A4 pages; the 160-row table after them needs
                // more pages, and one more when it starts on a new page.
                Assert.Equal(2, pageCounts[1]);
                Assert.True(pageCounts[4] > pageCounts[3]);
                Assert.True(pageCounts[5] >= pageCounts[4]);
            }
        }

        [Fact]
        public void TableAndText_AtZoom2_HeightsDoubleAndASecondDrawIsTheSame()
        {
            // Lays the object out in a 10 × 10 bitmap with the first flag false, on bounds 100 ×
            // zoom wide, and returns DrawObject's result, which the test name treats as a height.
            // The table cells are empty, and textHeight sets the height of the text rectangle.
            Func<float, float, float> measure = (zoom, textHeight) =>
            {
                int next = 0;
                using (var bmp = new Bitmap(10, 10))
                using (var g = Graphics.FromImage(bmp))
                    return new PrintableObject_TableAndText(100, PointF.Empty, new float[] { 30, 30 }, new string[3, 2], new RectangleF(0, 0, 50, textHeight), "")
                        .DrawObject(false, 0, 0, new RectangleF(0, 0, 100 * zoom, 1000), g, ref next);
            };
            // With no text height, doubling the width gives about double the height, within 1.8 to
            // 2.2 for rounding. With a 500-high text rectangle it must be exactly double.
            Assert.InRange(measure(2, 0) / measure(1, 0), 1.8f, 2.2f);
            Assert.Equal(2 * measure(1, 500), measure(2, 500));

            // Drawn twice on a page twice the original width: the table lies at the same place with the same widths.
            var obj = new PrintableObject_TableAndText(100, new PointF(10, 10), new float[] { 30, 30 }, new[,] { { "1", "2" } }, new RectangleF(0, 0, 50, 10), "");
            var bounds = new List<Rectangle>();
            for (int i = 0; i < 2; i++)
                using (var bmp = new Bitmap(400, 200))
                {
                    using (var g = Graphics.FromImage(bmp))
                    {
                        g.Clear(Color.White);
                        int next = 0;
                        // Bounds of 200 are twice the object's width of 100, which is the zoom 2
                        // case on a bitmap large enough to hold it.
                        obj.DrawObject(true, 0, 0, new RectangleF(0, 0, 200, 200), g, ref next);
                    }
                    // Collects every dark pixel and takes their bounding box, which covers the
                    // table's lines and text.
                    var dark = Enumerable.Range(0, bmp.Width * bmp.Height).Where(p => bmp.GetPixel(p % bmp.Width, p / bmp.Width).GetBrightness() < 0.5f).ToList();
                    bounds.Add(Rectangle.FromLTRB(dark.Min(p => p % bmp.Width), dark.Min(p => p / bmp.Width), dark.Max(p => p % bmp.Width), dark.Max(p => p / bmp.Width)));
                }
            // Position and width are doubled: (10, 10) becomes (20, 20), and the two 30-wide
            // columns, 60 in all, give 120. The height is left free and only compared between the
            // two draws.
            Assert.Equal(new Rectangle(20, 20, 120, bounds[0].Height), bounds[0]);
            Assert.Equal(bounds[0], bounds[1]);
        }
    }
}
