/*
 * Two ways of printing a table onto a page through GDI+ are defined here, both scaled by the ratio
 * of the page width to a reference width. DrawObject prints a fixed string grid under an optional
 * title as a single block, and it returns the Y below the block. With drawEnable false it draws
 * nothing and only returns that Y, so a caller can measure first and then draw.
 * Draw_DataGridViewContent prints the visible rows of a DataGridView below a fixed header text,
 * fitting as many rows as the area allows. It records progress in the ref rowIndexToBeginDraw so
 * that later calls continue with the remaining rows.
 */
using System.Drawing;
using System.Windows.Forms;
namespace GALDELIX.Forms
{
    // Реализация от класса вывода на печать таблицы
    // Этот класс может быть применен для 
    // вывода на печать документа состоящего только из заголовка и таблицы. 
    // Данный класс не поддерживает разбиение таблицы на части по причине 
    // ограничений, накладываемых объектом таблицы, место которого используется в классе
    // также класс не поддерживает переносы 

    internal class PrintableObject_Table : APrintableObject
    {
        readonly float[] m_columnsWidth;
        readonly float[] m_rowsHeight;
        /// <summary>
        /// The constructor always overwrites this initial value with origWidth.
        /// </summary>
        readonly float m_OrigWidth = 700;
        public string TableName;

        string[,] m_cellValuesRef;
        public PrintableObject_Table(float origWidth, float[] columnsWidth, string[,] cellValues)
        {
            m_OrigWidth = origWidth;
            m_columnsWidth = new float[columnsWidth.Length];
            // The widths are copied, so later changes to the caller's array do not reach this
            // object.
            columnsWidth.CopyTo(m_columnsWidth, 0);
            // Only the array reference is kept, so changes the caller makes to the cell strings
            // before printing show up in the output.
            m_cellValuesRef = cellValues;
        }

        public override float DrawObject(bool drawEnable, int pageNumber, float curY, 
            System.Drawing.RectangleF pageBorders, System.Drawing.Graphics gr, ref int nextPrnObjectOffset)
        {
            // For a page 1400 wide and an origWidth of 700, the zoom is 2 and the font is 24
            // points.
            float zoomMultipler = pageBorders.Width / m_OrigWidth;
            float fontSize = 12* zoomMultipler;

            Font fnt = new Font("Times New Roman", fontSize);

            // fnt.Height already grows with fontSize, so only the padding is scaled here. The
            // measure pass and the draw pass use the same formula, so the returned Y agrees with
            // what is drawn.
            float rowHeightBase = fnt.Height + 4 * zoomMultipler;

            float tableHeight = rowHeightBase * m_cellValuesRef.GetLength(0);

            // This inset is applied on both the left and right and is not multiplied by the zoom.
            float tableLeftBorder = 19.68504f;

            if (!string.IsNullOrEmpty(TableName))
            {
                if (drawEnable)
                {
                    Brush brush = new SolidBrush(Color.Black);
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    RectangleF rcF = new RectangleF(pageBorders.X + tableLeftBorder,
                        curY, pageBorders.Width - 2 * tableLeftBorder, rowHeightBase);
                    gr.DrawString(TableName, fnt, brush, rcF, sf);
                }
                // The title row advances Y in both passes, so the measured and drawn heights stay
                // equal.
                curY += rowHeightBase;
            }

            if (drawEnable)
            {
                RectangleF tableDimensions = new RectangleF(pageBorders.X + tableLeftBorder, curY, pageBorders.Width - 2 * tableLeftBorder, tableHeight);
                float curX = tableDimensions.X;
                // Starting the sum from element 0 requires at least one column width.
                float tableWidth = m_columnsWidth[0];

                for (int indC = 1; indC < m_columnsWidth.Length; indC++)
                {
                    tableWidth += m_columnsWidth[indC];
                }
                

                for (int indC = 0; indC < m_columnsWidth.Length; indC++)
                {
                    // The stored widths are rescaled in place to fill the table width: widths 1
                    // and 3 on a 400-wide table become 100 and 300.
                    m_columnsWidth[indC] *= tableDimensions.Width / tableWidth;
                }

                var penBase = new Pen(Color.Black);
                var brushBase = new SolidBrush(penBase.Color);
                // The "<=" bound draws one more line than there are rows, which closes the bottom
                // edge.
                for (int indR = 0; indR <= m_cellValuesRef.GetLength(0); indR++)
                {
                    gr.DrawLine(penBase, tableDimensions.X,
                        curY + indR *
                        rowHeightBase,
                        tableDimensions.X +
                        tableDimensions.Width,
                        curY + indR *
                        rowHeightBase);
                }
                // Each column gets a line at its left edge, and the line after the loop closes the
                // right edge.
                for (int indC = 0; indC < m_columnsWidth.Length; indC++)
                {
                    gr.DrawLine(penBase, curX,
                        curY,
                        curX,
                        curY + tableDimensions.Height);
                    curX += m_columnsWidth[indC];
                }
                gr.DrawLine(penBase, curX, curY, 
                    curX, curY + tableDimensions.Height);

                StringFormat sfTb = new StringFormat();
                sfTb.Alignment = StringAlignment.Center;
                sfTb.LineAlignment = StringAlignment.Center;
                for (int indR = 0; indR < m_cellValuesRef.GetLength(0); indR++)
                {
                    curX = tableDimensions.X;
                    // Each cell takes its width from m_columnsWidth by column index, so that array
                    // needs at least as many entries as the grid has columns.
                    for (int indC = 0; indC < m_cellValuesRef.GetLength(1); indC++)
                    {
                        RectangleF rcF = new RectangleF(curX, curY, 
                            m_columnsWidth[indC], rowHeightBase);
                        gr.DrawString(m_cellValuesRef[indR, indC], fnt, brushBase, rcF, sfTb);
                        curX += m_columnsWidth[indC];
                    }
                    curY += rowHeightBase;
                }
            }
            else
            {
                // In the measure pass Y only moves down by the table height, matching what the
                // draw pass adds row by row.
                curY += tableHeight;
            }

            return curY;
        }

        /// <summary>
        /// Returns the Y below the printed part and advances rowIndexToBeginDraw past the rows it
        /// fitted. When nothing fits it returns early without changing the index.
        /// </summary>
        float Draw_DataGridViewContent(int pageNumber, bool drawEnable, RectangleF areaBorders, Graphics gr, 
                                        Pen pen, float zoomMultipler, DataGridView table, 
                                        ref int rowIndexToBeginDraw, Font fnt, float fontSize, 
                                        float baseRowHeight)
        {
            float cellPadding = 2;

            Brush baseBrush = Brushes.Black;

            // The content begins one row below the top of the area.
            float xCell = areaBorders.X, yCell = areaBorders.Y + baseRowHeight;
            float yCellBottom = yCell;


            string tableName = "Таблица 1. Проверка смещения нуля и отклонения измеренных скоростей звука";

            if (drawEnable)
            {

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                RectangleF rcF = new RectangleF(xCell, yCell, areaBorders.Width, baseRowHeight);
                gr.DrawString("Проверка герметичности УЗПР:", fnt, baseBrush, rcF, sf);
                // These steps only move the rectangle; the table name lands six rows below the
                // first header line.
                rcF.Y += baseRowHeight;
                rcF.Y += baseRowHeight;
                rcF.Y += baseRowHeight;
                rcF.Y += baseRowHeight;
                // Any call that does not start at row 0 marks the title as a continuation.
                if (rowIndexToBeginDraw != 0)
                {
                    tableName += " (продолжение)";
                }

                sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                rcF.X = xCell;
                rcF.Y += 2 * baseRowHeight;
                rcF.Width = areaBorders.Width;
                rcF.Height = baseRowHeight;

                gr.DrawString(tableName, fnt, baseBrush, rcF, sf);
            }
            // Eight rows are reserved for the header text in both passes, so after this Y sits
            // nine rows below the area top.
            yCell += 8 * baseRowHeight;
            yCellBottom = yCell;

            // Column headers appear only on the call that starts at the first row.
            bool needDrawColumnHeaders = table.ColumnHeadersVisible && rowIndexToBeginDraw == 0;

            float remainingH = areaBorders.Bottom - yCell;
            float columnHeaderHeight = 0;
            if (needDrawColumnHeaders)
            {
                // The grid's header height is converted into print units by its ratio to the row
                // template height, plus 10%. For a header of 44, a template of 22 and a row of 20,
                // this gives 1.1·44·20/22 = 44.
                columnHeaderHeight = 1.1f * table.ColumnHeadersHeight * baseRowHeight / table.RowTemplate.Height;
                remainingH -= columnHeaderHeight;
            }

            if (remainingH <= 0)
                return yCell;

            // remainingH is the space left below the header text, so the row limit accounts for
            // the eight reserved rows.
            int rowCountLimit = (int)(remainingH / baseRowHeight);
            // The division truncates, so any space shorter than one row is left unused.
            if (rowCountLimit == 0)
                return yCell;


            // The last page takes only the rows that remain.
            if (rowCountLimit > table.RowCount - rowIndexToBeginDraw)
            {
                rowCountLimit = table.RowCount - rowIndexToBeginDraw;
            }

            // This bottom edge bounds the outer frame and every vertical line drawn below.
            float yCellBottomMax = yCell + columnHeaderHeight + rowCountLimit * baseRowHeight;

            if (drawEnable)
            {
                StringFormat sfc = new StringFormat();
                sfc.Alignment = StringAlignment.Center;
                sfc.LineAlignment = StringAlignment.Center;

                StringFormat sfTb = new StringFormat();
                sfTb.Alignment = StringAlignment.Near;
                sfTb.LineAlignment = StringAlignment.Center;

                // The row header width is counted in the total only while it is shown, in the same
                // way the x offsets below add it.
                float totalColumnWidth = table.RowHeadersVisible ? table.RowHeadersWidth : 0;

                for (int indC = 0; indC < table.ColumnCount; indC++)
                {
                    if (table.Columns[indC].Visible)
                        totalColumnWidth += table.Columns[indC].Width;
                }

                // Hidden columns are left out of the total, and the loops below skip them as well,
                // so the scale matches the drawn width.
                float zoomMultiplerX = areaBorders.Width / totalColumnWidth;

                // The outer rectangle supplies the top, bottom and side borders, so the inner
                // loops draw only the separators.
                gr.DrawRectangle(pen, xCell,
                yCell, areaBorders.Width, yCellBottomMax - yCell);


                // шапка таблицы
                if (needDrawColumnHeaders)
                {
                    if (table.RowHeadersVisible)
                    {
                        // The header captions start to the right of the row header column.
                        xCell += table.RowHeadersWidth * zoomMultiplerX;
                    }
                    for (int indC = 0; indC < table.ColumnCount; indC++)
                    {
                        if (!table.Columns[indC].Visible)
                            continue;
                        RectangleF rcF = new RectangleF(xCell + cellPadding,
                                                        yCell + cellPadding,
                                                        table.Columns[indC].Width * zoomMultiplerX - 2 * cellPadding,
                                                        columnHeaderHeight - 2 * cellPadding);

                        gr.DrawString(table.Columns[indC].HeaderText, fnt, baseBrush, rcF, sfc);
                        xCell += table.Columns[indC].Width * zoomMultiplerX;
                    }
                    xCell = areaBorders.X;
                    yCell += columnHeaderHeight;                    
                    // This line separates the column headers from the first data row.
                    gr.DrawLine(pen, xCell, yCell, areaBorders.Right, yCell);
                }
                // конец шапки

                xCell = areaBorders.X;

                for (int indR = 0; indR < rowCountLimit; indR++)
                {
                    // заголовки строк
                    if (table.RowHeadersVisible)
                    {
                        // Rows are addressed relative to rowIndexToBeginDraw, so each page
                        // continues where the previous one stopped.
                        object objRowHeader = table.Rows[indR + rowIndexToBeginDraw].HeaderCell.Value;
                        if (objRowHeader != null)
                        {
                            RectangleF rcFR = new RectangleF(xCell + cellPadding,
                                                        yCell + cellPadding,
                                                        table.RowHeadersWidth * zoomMultiplerX - 2 * cellPadding,
                                                        baseRowHeight - 2 * cellPadding);

                            // Row headers are left-aligned, while data cells below use the centred
                            // format.
                            gr.DrawString(objRowHeader.ToString(), fnt, baseBrush, rcFR, sfTb);

                        }
                        xCell += table.RowHeadersWidth * zoomMultiplerX;
                    }
                    // заголовки строк - конец

                    //вывод ячеек строки
                    for (int indC = 0; indC < table.ColumnCount; indC++)
                    {
                        if (!table.Columns[indC].Visible)
                            continue;
                        // The DataGridView indexer takes the column first and then the row.
                        // FormattedValue gives the text as the grid would display it.
                        object obj = table[indC, indR + rowIndexToBeginDraw].FormattedValue;
                        if (obj != null)
                        {
                            RectangleF rcF = new RectangleF(xCell + cellPadding,
                                                            yCell + cellPadding,
                                                            table.Columns[indC].Width * zoomMultiplerX - 2 * cellPadding,
                                                            baseRowHeight - 2 * cellPadding);
                            gr.DrawString(obj.ToString(), fnt, baseBrush, rcF, sfc);
                        }
                        xCell += table.Columns[indC].Width * zoomMultiplerX;
                    }
                    yCell += baseRowHeight;
                    xCell = areaBorders.X;
                    // The separator after the last row is omitted because the frame's bottom edge
                    // already lies there.
                    if (indR < rowCountLimit - 1)
                    {
                        gr.DrawLine(pen, xCell, yCell, areaBorders.Right, yCell);
                    }
                }                

                // линии - теперь вертикальные внутри таблицы
                xCell = areaBorders.X;
                // yCellBottom holds the Y just below the header text, so the vertical lines also
                // run through the column header band.
                yCell = yCellBottom;

                if (table.RowHeadersVisible) // линия разделения заголовка строки и основной таблицы
                {
                    xCell += table.RowHeadersWidth * zoomMultiplerX;
                    gr.DrawLine(pen, xCell, yCell, xCell, yCellBottomMax);
                }

                // The last column is left out of this loop because its right edge coincides with
                // the frame's right side.
                for (int indC = 0; indC < table.ColumnCount - 1; indC++)
                {
                    if (!table.Columns[indC].Visible)
                        continue;
                    xCell += table.Columns[indC].Width * zoomMultiplerX;
                    gr.DrawLine(pen, xCell, yCell, xCell, yCellBottomMax);
                }

                // конец вертикальных линий
            }

            // The caller passes this updated index back on the next page to print the rows that
            // follow.
            rowIndexToBeginDraw += rowCountLimit;
            yCell = yCellBottomMax;

            return yCell;
        }
    }
}
