namespace GALDELIX.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Класс - описатель объекта печати на заданном указателе контекста печати и в заданной позиции.
    /// Таблица данных.
    /// </summary>
    internal class PrintableTask_DataGridView_R1 : APrintableTask_R1
    {
        /// <summary>
        /// Возвращает или задает линейный размер линий, разделяющих ячейки таблицы в мм.
        /// </summary>
        public float LinesThink_mm
        {
            get
            {
                // The pen width is held in print units, so the mm value is recovered through the
                // inverse scale. The getter and setter round-trip only while the two scales stay
                // reciprocal.
                return this.PenForDrawLines.Width * this.Scale_gpt2mmX;
            }

            set
            {
                this.PenForDrawLines.Width = value * this.Scale_mm2gptX;
            }
        }

        /// <summary>
        /// Класс представляет содержимое ячейки таблицы для печати
        /// </summary>
        private class TableCellInfo
        {
            /// <summary>
            /// Выходной текст ячейки
            /// </summary>
            public string Content;

            /// <summary>
            /// Стиль ячейки, который задался в исходной таблице
            /// </summary>
            public DataGridViewCellStyle CellStyleRef;

            /// <summary>
            /// Инициализирует новый экземпляр класса
            /// </summary>
            /// <param name="_Content">Выходной текст</param>
            /// <param name="_CellStyleRef">Стиль ячейки таблицы</param>
            public TableCellInfo(string _Content, DataGridViewCellStyle _CellStyleRef)
            {
                Content = _Content;
                CellStyleRef = _CellStyleRef;
            }
        }

        /// <summary>
        /// Класс - хранилище информации для частичной отрисовки таблицы
        /// </summary>
        private class MyPartialDrawingInfo
        {
            /// <summary>
            /// координата X оставшейся нарисовать части таблицы
            /// </summary>
            public float Global_X;

            /// <summary>
            /// координата Y оставшейся нарисовать части таблицы
            /// </summary>
            public float Global_Y;

            /// <summary>
            /// Новая высота уже нарисованной части таблицы
            /// </summary>
            public float NewHeight;

            /// <summary>
            /// Число строк, которые уже нарисовались в текущей таблице
            /// </summary>
            public int DrawedRowsCnt;
        }

        /// <summary>
        /// Режим определения ширины колонок в таблице
        /// </summary>
        public ModeOfColumnsWidth_ForTable ModeOfColumnWidth;

        /// <summary>
        /// Информация об ширине колонок, если колонки задаются индивидуально
        /// </summary>
        public ColumnWidthInfo[] ColumnsWidthInfo;

        /// <summary>
        /// Возвращает ссылку на таблицу стилей ячеек (хранит глобальные стили назначаемыми в установках пользователя)
        /// </summary>
        public readonly DataGridView Table;

        /// <summary>
        /// Возвращает или задает шрифт для вывода данных таблицы (если не указан конкретный стиль ячейки)
        /// </summary>
        public System.Drawing.Font TextFont;

        /// <summary>
        /// Возвращает или задает шрифт для вывода заголовков строк и столбциов (если не указан конкретный стиль ячейки)
        /// </summary>
        public System.Drawing.Font ColumnsHeadersFont;

        /// <summary>
        /// Возвращает или задает цвет заполнения букв при выводе данных в таблице (если не указан конкретный стиль ячейки)
        /// </summary>
        public System.Drawing.Brush TextBrush;

        /// <summary>
        /// Возвращает или задает карандаш для позиции вывода потока
        /// </summary>
        public System.Drawing.Pen PenForDrawLines;

        /// <summary>
        /// Имя колонки заголовков строк
        /// </summary>
        public string NameOfColumnOfRowsHeader;

        /// <summary>
        /// Массив ширин для колонок таблицы
        /// </summary>
        private List<float> m_WidthOfColumns;

        /// <summary>
        /// Массив высот строк в таблице
        /// </summary>
        private List<float> m_HeightOfRows;

        /// <summary>
        /// Таблица данных для печати
        /// </summary>
        private TableCellInfo[,] m_ValuesOfCells;

        /// <summary>
        /// Зашита линиями таблицы для расчета перед печатью
        /// </summary>
        private readonly float m_linesThink_mm;

        /// <summary>
        /// признак необходимости печтать шапку ячеек на новой странице, В случае, если печатается таблица, которая не поместилась на предыдущем странице, и будет печататься на новой
        /// </summary>
        public bool PrintTableHeaderAtEveryPage = true;

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        /// <param name="fnt">Шрифт для вывода содержимого ячеек таблицы</param>
        /// <param name="nameOfColumnOfRowsHeader">Название колонки заголовков строк</param>
        /// <param name="tableRef">Ссылка на таблицу</param>
        /// <param name="Xmm">X координата начала печати</param>
        /// <param name="Ymm">Y координата начала печати</param>
        /// <param name="_Width_mm">Ширина объекта печати (здесь это ширина таблицы, но практически может не совпадать до тех пор, пока не произойдет подбор ширин колонок и общей ширины)</param>
        /// <param name="_Height_mm">Высота объекта печати (здесь это высота таблицы, но практически может не совпадать до тех пор, пока не произойдет подбор высот строк и общей высоты)</param>
        /// <param name="_linesThink_mm">Зарезервированное пространство на таблице для линий в мм.</param>
        /// <param name="prevObjectRef">Ссылка на предыдущий объект, от которого будет рассчитываться смещение данного объекта</param>
        /// <param name="enablePartialDraw">True - разрешено частичное рисование объекта</param>
        public PrintableTask_DataGridView_R1(Font fnt, string nameOfColumnOfRowsHeader, DataGridView tableRef, float Xmm, float Ymm, float _Width_mm, float _Height_mm, float _linesThink_mm, APrintableTask_R1 prevObjectRef = null, bool enablePartialDraw = false)
            : base(enablePartialDraw, Xmm, Ymm, _Width_mm, _Height_mm, prevObjectRef)
        {
            // This mm thickness is the one the layout uses. Each GetGlobalRegionForDrawing call
            // resets PenForDrawLines.Width from it, so a value written through LinesThink_mm only
            // lasts until the next layout pass.
            m_linesThink_mm = _linesThink_mm;
            Table = tableRef;
            TextFont = fnt;
            TextBrush = Brushes.Black;
            PenForDrawLines = new Pen(Color.Black, 1f);
            NameOfColumnOfRowsHeader = nameOfColumnOfRowsHeader;

            // The header font starts as a copy of the data font with the same style, so the header
            // font can be changed without altering TextFont.
            ColumnsHeadersFont = new System.Drawing.Font(fnt, fnt.Style);

            this.ModeOfColumnWidth = ModeOfColumnsWidth_ForTable.AsInSourceTable;
            List<ColumnWidthInfo> tmpColumnsInfo = new List<ColumnWidthInfo>();
            // The order of ColumnsWidthInfo must match m_WidthOfColumns: the row-header slot comes
            // first when it is visible, then one slot per visible column. The width-mode loops
            // index both arrays with the same i.
            if (tableRef.RowHeadersVisible)
            {
                tmpColumnsInfo.Add(new ColumnWidthInfo());
            }

            for (int i = 0; i < tableRef.ColumnCount; i++)
            {
                if (tableRef.Columns[i].Visible == true)
                {
                    tmpColumnsInfo.Add(new ColumnWidthInfo());
                }
            }

            // Every entry starts with a default ColumnWidthInfo. The per-column modes only take
            // effect when ModeOfColumnWidth is ColumnsIndividually.
            ColumnsWidthInfo = tmpColumnsInfo.ToArray();
        }

        /// <summary>
        /// Возвращает форматирование выходного текста ячейки данных таблицы.
        /// </summary>
        /// <param name="row">Номер строки. В случае, если номер меньше 0, параметры чтения стиля будут взяты из стиля заголовка столбца</param>
        /// <param name="col">Номер столбца</param>
        /// <returns>Форматирование выходного текста.</returns>
        private StringFormat GetStringFormatForCell(int row, int col)
        {
            DataGridViewCellStyle styleOfCell = null;
            // Returns null when the cell was never filled, for example a hidden or null
            // FormattedValue that left a gap. DrawString and MeasureString then use their default
            // format.
            if (m_ValuesOfCells != null && row < m_ValuesOfCells.GetLength(0) && col < m_ValuesOfCells.GetLength(1) && m_ValuesOfCells[row, col] != null)
            {
                styleOfCell = m_ValuesOfCells[row, col].CellStyleRef;
            }

            StringFormat format = null;
            if (styleOfCell != null)
            {
                format = new StringFormat();
                // Alignments outside the nine listed cases leave a StringFormat with its default
                // settings, not null.
                switch (styleOfCell.Alignment)
                {
                    case DataGridViewContentAlignment.BottomCenter:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Far;
                        break;
                    case DataGridViewContentAlignment.BottomLeft:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Far;
                        break;
                    case DataGridViewContentAlignment.BottomRight:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Far;
                        break;
                    case DataGridViewContentAlignment.MiddleCenter:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        break;
                    case DataGridViewContentAlignment.MiddleLeft:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Center;
                        break;
                    case DataGridViewContentAlignment.MiddleRight:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Center;
                        break;
                    case DataGridViewContentAlignment.TopCenter:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case DataGridViewContentAlignment.TopLeft:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case DataGridViewContentAlignment.TopRight:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                }
            }

            return format;
        }

        /// <summary>
        /// Вывод строки ячеек в таблице
        /// </summary>
        /// <param name="g">Объект двухмерной графики для вывода</param>
        /// <param name="pageNum">Номер страницы, на которой рисуется текущая строка</param>
        /// <param name="rowIdx">Индекс строки рисуемой таблицы</param>
        /// <param name="penPoint">Стартовая позиция выводимой строки</param>
        /// <param name="pageInfo">Информация о страницы печати</param>
        /// <param name="drawableAreaOnPage">Область на текущей печатной странице, в пределах которой разрешено рисовать</param>
        /// <returns></returns>
        private string DrawRow(Graphics g, int pageNum, int rowIdx, PointF penPoint, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage)
        {
            string ErrString = null;

            // Starting half a pen width inside the origin keeps the stroke of the outer frame line
            // inside the row's area rather than straddling its edge.
            float curX = penPoint.X + 0.5f * this.PenForDrawLines.Width;
            float curY = penPoint.Y + 0.5f * this.PenForDrawLines.Width;

            float totalWidth_YaMP = penPoint.X + m_GlobalRegionForDrawingObject.Width;
            float totalHeight_YaMP = penPoint.Y + m_HeightOfRows[rowIdx];

            // Only row 0, the column header row, draws a top border. This row is one pen width
            // taller, and callers add that extra width after drawing it.
            if (rowIdx == 0)
            {
                // Рисуем линию верхнего столбца заголовков
                g.DrawLine(this.PenForDrawLines, curX, curY, totalWidth_YaMP, curY);
                curY += this.PenForDrawLines.Width;
                totalHeight_YaMP += this.PenForDrawLines.Width;
            }

            // Рисуем нижнюю линию данной строчки
            g.DrawLine(this.PenForDrawLines, curX, totalHeight_YaMP, totalWidth_YaMP, totalHeight_YaMP);
            // X moves half a pen width at a time, so the left border is centred on the stroke and
            // the first cell begins just after it.
            curX += (this.PenForDrawLines.Width * 0.50f);

            // Рисуем левую линию линию данной строчки
            g.DrawLine(this.PenForDrawLines, curX, curY - this.PenForDrawLines.Width, curX, totalHeight_YaMP + 0.50f * this.PenForDrawLines.Width);
            curX += (this.PenForDrawLines.Width * 0.50f);

            // итоговый размер того, что мы будем отрисовывать - ширина столбца из списка минус 1 толщина рамки
            // минус это рамки. Смысл в том, чтобы на печати соблюсти рамки по отношению к бумаге
            RectangleF localRect = new RectangleF();
            localRect.Height = m_HeightOfRows[rowIdx];

            for (int j = 0; j < m_WidthOfColumns.Count; j++)
            {
                // запоминаем местоположение отрисовки (куда мы, собственно, отрисовывать будем)
                localRect.X = curX;
                // Y is pulled back one pen width because curY already includes the top-line
                // offset, so the text box starts level with the row top.
                localRect.Y = curY - this.PenForDrawLines.Width;

                // пока отрисовка будет активна, мы будем ограничивать область в бОльшую сторону - за размер выводимого столбца
                localRect.Width = m_WidthOfColumns[j];

                System.Drawing.StringFormat sf = GetStringFormatForCell(rowIdx, j);

                // Отрисовка по позиции ячейки таблицы
                g.DrawString(
                    m_ValuesOfCells[rowIdx, j] != null ? m_ValuesOfCells[rowIdx, j].Content : string.Empty, 
                    (rowIdx == 0 ? this.ColumnsHeadersFont : this.TextFont), // Для заголовка таблицы параметры шрифта вырезанные из стиля не применяются
                    this.TextBrush,
                    localRect,
                    sf);

                // переносим область рисования в правую сторону на ширину столбца
                curX += localRect.Width;

                // Конец столбца толщина линии ставится с обоих сторон столбца
                g.DrawLine(this.PenForDrawLines, curX, curY - this.PenForDrawLines.Width, curX, curY + localRect.Height);
                // The next cell starts after a full pen width, which matches the (columns + 1)
                // line widths taken from the table width during layout.
                curX += this.PenForDrawLines.Width;
            }

            return ErrString;
        }

        /// <summary>
        /// Выполняет задачу печати объекта в указанном месте
        /// </summary>
        /// <param name="g">Указатель контекста печати</param>
        /// <param name="pageNum">Номер страницы отчета</param>
        /// <param name="pageInfo">Информация о текущей странице</param>
        /// <param name="drawableAreaOnPage">Регион печати на текущей странице</param>
        /// <param name="partialDrawingInfo">Информация о частичной отрисовки для продолжения перерисовки</param>
        /// <returns>Информация об ошибках печати. null - ошибок печати не произошло</returns>
        public override string Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref object partialDrawingInfo)
        {
            string ErrString = null;

            if (this.m_GlobalRegionForDrawingObject.IsEmpty == true)
            {
                ErrString = "Не задан регион печати объекта";
            }
            else
            {
                try
                {
                    // When partial drawing is off, the table is always drawn whole, starting at
                    // its region's Y, on whatever page this is called for.
                    bool objectNotFitOnPage = !this.CanPartialDraw;

                    // можно разрешить рисование части таблице, попробуем это сделать
                    if (this.CanPartialDraw == true)
                    {
                        SizeF outrageOfArea = new SizeF(pageInfo.PrintableAreaWidth, pageInfo.PrintableAreaHeight);
                        int drawedRowsCnt = 0; // общая колличество строчек, которые рисуем
                        int drawedRowsCntOnPage = 0;    // колличество строчек, пемещающихся на текущей странице

                        float newX = this.m_GlobalRegionForDrawingObject.X;
                        float newY = this.m_GlobalRegionForDrawingObject.Y;

                        float newHeightOfPrintedArea = 0; // Высота отрисовки информации
                        float newHeightOfRemainderArea = 0; // высота оставшейся нижней части

                        MyPartialDrawingInfo tmpInfo = null;
                        // Тогда заданный выше регион для рисования на странице можно сдвинуть на страницу printedPageNumber
                        //и описать в соответствии с частично отрисовываемым объектом
                        if (partialDrawingInfo is MyPartialDrawingInfo)
                        {
                            tmpInfo = (MyPartialDrawingInfo)partialDrawingInfo;
                            // A continued table always starts at the top of the printable area of
                            // the new page, whatever Y it had before.
                            newY = pageInfo.PrintableArea_GlobalBeginY; // так как рисование частичное, то рисовать начнется от начала печатной области на ракушке
                            outrageOfArea = new SizeF(m_GlobalRegionForDrawingObject.Width, pageInfo.PrintableAreaHeight);

                            if (this.PrintTableHeaderAtEveryPage)
                            {
                                // Space for the repeated header row is reserved first: its height
                                // plus two pen widths, its top and bottom lines. This must match
                                // the advance made when it is drawn further down.
                                newHeightOfPrintedArea = m_HeightOfRows[0] + (2 * this.PenForDrawLines.Width);
                            }

                            drawedRowsCnt += tmpInfo.DrawedRowsCnt;

                            // This loop stops at the first row that does not fit. Because only the
                            // count is used, the rows drawn are the next drawedRowsCntOnPage rows in sequence.
                            for (int i = drawedRowsCnt; i < m_HeightOfRows.Count; i++)
                            {
                                // Strict < here, but <= on the first page. A row that ends exactly
                                // at the page bottom fits on the first page only.
                                if ((newHeightOfPrintedArea + m_HeightOfRows[i] + this.PenForDrawLines.Width) < outrageOfArea.Height)
                                {
                                    newHeightOfPrintedArea += m_HeightOfRows[i] + this.PenForDrawLines.Width;
                                    drawedRowsCntOnPage++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // рисование этой части таблицы начнется (или было начато) от начала данной страницы (Y = 0)
                            // но здесь в таблице еще не нарисовано ни одной строчки
                            // необходимо иметь ввиду, что таблица начинает печататься на этой странице
                            // тогда нужно рассчитать, сколько строчек поместится на этой странице
                            if ((m_GlobalRegionForDrawingObject.Y >= pageInfo.PrintableArea_GlobalBeginY) &&
                                (m_GlobalRegionForDrawingObject.Y + m_GlobalRegionForDrawingObject.Height >= pageInfo.PrintableArea_GlobalEndY)
                            )
                            {
                                outrageOfArea = new SizeF(m_GlobalRegionForDrawingObject.Width, pageInfo.PrintableArea_GlobalEndY - m_GlobalRegionForDrawingObject.Y);
                                // One pen width is reserved for the top line above the header row.
                                newHeightOfPrintedArea = this.PenForDrawLines.Width; // одна линия должна остаться до первой строки

                                for (int i = 0; i < m_HeightOfRows.Count; i++)
                                {
                                    if ((newHeightOfPrintedArea + m_HeightOfRows[i] + this.PenForDrawLines.Width) <= outrageOfArea.Height)
                                    {
                                        newHeightOfPrintedArea += m_HeightOfRows[i] + this.PenForDrawLines.Width;
                                        drawedRowsCntOnPage++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                objectNotFitOnPage = true;
                            }
                        }

                        if (!objectNotFitOnPage)
                        {
                            // Zero fitting rows means not even one row fits. That is reported as
                            // an error below rather than drawing an empty frame.
                            if (drawedRowsCntOnPage != 0) // есть вообще хоть одна возможность нарисовать
                            {
                                // Global coordinates become page-local: subtract the page's global
                                // top, then offset by the drawable area's origin.
                                RectangleF yaMP = new RectangleF(newX, newY - pageInfo.PrintableArea_GlobalBeginY, m_GlobalRegionForDrawingObject.Width, newHeightOfPrintedArea);
                                yaMP.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                                PointF curYaMP = yaMP.Location;
                                newHeightOfPrintedArea = 0;

                                // Если с этой страницы начинается печать таблицы и указано, что на каждой странице указывать заголовок ячеек
                                if (this.PrintTableHeaderAtEveryPage && drawedRowsCnt != 0)
                                {
                                    ErrString = DrawRow(g, pageNum, 0, curYaMP, pageInfo, drawableAreaOnPage);
                                    curYaMP.Y += m_HeightOfRows[0] + (2 * this.PenForDrawLines.Width);
                                    newHeightOfPrintedArea = m_HeightOfRows[0] + (2 * this.PenForDrawLines.Width);
                                }

                                // отрисовываем данные таблицы
                                for (int i = 0; ErrString == null && i < drawedRowsCntOnPage; i++)
                                {
                                    ErrString = DrawRow(g, pageNum, i + drawedRowsCnt, curYaMP, pageInfo, drawableAreaOnPage);
                                    curYaMP.Y += m_HeightOfRows[i + drawedRowsCnt] + this.PenForDrawLines.Width;
                                    newHeightOfPrintedArea += m_HeightOfRows[i + drawedRowsCnt] + this.PenForDrawLines.Width;

                                    // Row 0 draws one extra top line, so the pen must move down by
                                    // one more width to stay aligned. Compare DrawRow.
                                    if (i + drawedRowsCnt == 0)
                                    {
                                        // учесть линию фона и линии заголовка
                                        curYaMP.Y += this.PenForDrawLines.Width;
                                    }
                                }

                                if (tmpInfo == null)
                                {
                                    tmpInfo = new MyPartialDrawingInfo();
                                    
                                    // Произошел переход объекта на новую страницу, отмечаем, что теперь данный объект печатается на ней
                                    m_InPrinting = true;
                                }

                                tmpInfo.DrawedRowsCnt += drawedRowsCntOnPage;

                                if (tmpInfo.DrawedRowsCnt < m_HeightOfRows.Count)
                                {
                                    // The unused rest of this page is added to the table's height,
                                    // so the next object is placed below this page and not in the
                                    // leftover gap.
                                    newHeightOfRemainderArea = (outrageOfArea.Height - newHeightOfPrintedArea);
                                }

                                tmpInfo.Global_X = newX;
                                tmpInfo.Global_Y = newY;

                                // NewHeight adds up the height used on every page, so the final
                                // region height covers the whole multi-page table.
                                tmpInfo.NewHeight += (newHeightOfPrintedArea + newHeightOfRemainderArea);

                                // Если таблица полностью стала нарисованой, то расставляем все характеристики формы
                                if (tmpInfo.DrawedRowsCnt == m_HeightOfRows.Count)
                                {
                                    // The last page is done: the region takes the summed height,
                                    // and clearing partialDrawingInfo tells the caller the object
                                    // is finished.
                                    m_GlobalRegionForDrawingObject.Height = tmpInfo.NewHeight;
                                    partialDrawingInfo = null;
                                    PrintedInPage = pageNum;
                                    m_InPrinting = false;
                                }
                                else // таблица все еще рисуется, отмечаем, что она продолжается, увеличиваем область, в пределах которой она рисуется до следующей страницы
                                {
                                    m_GlobalRegionForDrawingObject.Height += newHeightOfRemainderArea;
                                    if (partialDrawingInfo == null)
                                    {
                                        partialDrawingInfo = tmpInfo;
                                    }
                                }
                            }
                            else
                            {
                                ErrString = string.Format("Ошибка печати части таблицы. Страница {0}. Вмещается строк: {1} из {2}", pageNum, drawedRowsCntOnPage, m_HeightOfRows.Count);
                                if (partialDrawingInfo == null)
                                {
                                    // When no row fits on the first attempt, the table's Y is
                                    // moved 0.10 past the page end so it starts on the next page.
                                    m_GlobalRegionForDrawingObject.Y = pageInfo.PrintableArea_GlobalEndY + 0.10f; // это значит, что данный объект переносится на следующую страницу
                                }
                            }
                        }
                    }

                    // не разрешается рисовать часть таблице, и предыдущая отрисовка не была начата
                    // в этом случае данная таблица печатается целиком на одной странице
                    if (objectNotFitOnPage)
                    {
                        RectangleF yaMP = new RectangleF(m_GlobalRegionForDrawingObject.X, m_GlobalRegionForDrawingObject.Y - pageInfo.PrintableArea_GlobalBeginY, m_GlobalRegionForDrawingObject.Width, m_GlobalRegionForDrawingObject.Height);
                        yaMP.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                        PointF curYaMP = yaMP.Location;

                        // Drawing stops at the first row that returns an error. DrawRow as shown
                        // always returns null, so in practice it stops only when an exception
                        // reaches the catch block.
                        for (int i = 0; ErrString == null && i < m_HeightOfRows.Count; i++)
                        {
                            ErrString = DrawRow(g, pageNum, i, curYaMP, pageInfo, drawableAreaOnPage);
                            curYaMP.Y += m_HeightOfRows[i] + this.PenForDrawLines.Width;

                            if (i == 0)
                            {
                                curYaMP.Y += this.PenForDrawLines.Width;
                            }
                        }

                        PrintedInPage = pageNum;
                        partialDrawingInfo = null;
                    }
                }
                catch (Exception e)
                {
                    ErrString = e.Message;
                }
            }

            return ErrString;
        }

        /// <summary>
        /// Возвращает регион печати объекта в глобальных координатах
        /// </summary>
        /// <param name="pageNum">Номер страницы печати</param>
        /// <param name="g">Указатель контекста печати</param>
        /// <param name="_PagesPropsInfo">Индекс со всеми структурами описанием со страниц печати</param>
        /// <returns>Регион в глобальных координатах для вывода текущего объекта печати</returns>
        public override RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo)
        {
            // Информация о странице печати на которой начнется рисоваться вывод
            PrintedPagePropsInfo prnPagePropsRef;
            // A page number not in the index gives an empty region. Draw then reports that no
            // print region is set.
            _PagesPropsInfo.TryGetValue(pageNum, out prnPagePropsRef);

            if (prnPagePropsRef == null)
            {
                return RectangleF.Empty;
            }

            // расчитаем размеры и границы объекта печати, если они не заданы
            // в размерах указано NaN, то печатаем весь доступный размер страницы печати
            float newWidth = float.IsNaN(this.Width_mm) ? float.NaN : this.Width_mm * this.Scale_mm2gptX;

            // в размерах указано NaN, то печатаем весь указанный  размер высоты таблицы
            float newHeight = float.IsNaN(this.Height_mm) ? float.NaN : this.Height_mm * this.Scale_mm2gptY;

            // стартовая позиция печати с учетом смещения
            float curPosX_GB = X_mm * this.Scale_mm2gptX;
            float curPosY_GB = Y_mm * this.Scale_mm2gptY;

            // смещение печати относительно предыдущего объекта
            float shiftX = 0f;
            float shiftY = 0f;

            if (PrevObjectRef != null)
            {
                // предыдущий объект указан и его регион печати рассчитан, тогда рассчитываем смещение
                if ((OffsetMode_H == ObjectOffsetMode.PrevObject_NearBy) || (OffsetMode_H == ObjectOffsetMode.PrevObject_Near) || (OffsetMode_V == ObjectOffsetMode.PrevObject_NearBy) || (OffsetMode_V == ObjectOffsetMode.PrevObject_Near))
                {
                    // регион печати объекта
                    RectangleF curPosPrnObject = PrevObjectRef.m_GlobalRegionForDrawingObject;

                    // A zero-size previous region means it has not been laid out yet, so it is
                    // computed here, which may recurse back along the chain of previous objects.
                    if (curPosPrnObject.Width == 0f && curPosPrnObject.Height == 0f)
                    {
                        // Предыдущий объект только что печаталася, его региона вывода еще не рассчитывалися, считаем его
                        curPosPrnObject = PrevObjectRef.GetGlobalRegionForDrawing(PrevObjectRef.PrintedInPage, g, _PagesPropsInfo);
                    }

                    // выполняем смещение от предыдущего объекта
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_NearBy)
                    {
                        // NearBy places this object just after the previous one's far edge, while
                        // Near lines it up with the previous one's start.
                        shiftX = curPosPrnObject.X + curPosPrnObject.Width;
                    }

                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_NearBy)
                    {
                        shiftY = curPosPrnObject.Y + curPosPrnObject.Height;
                    }

                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Near)
                    {
                        shiftX = curPosPrnObject.X;
                    }

                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Near)
                    {
                        shiftY = curPosPrnObject.Y;
                    }
                }
            }

            curPosX_GB += shiftX;
            curPosY_GB += shiftY;

            if (float.IsNaN(newWidth))
            {
                // под таблицу указан весь доступный остаток по ширине
                newWidth = prnPagePropsRef.PrintableAreaWidth - curPosX_GB;
            }

            // The widths are rebuilt on every call, always in this order: row header first, then
            // visible columns. This must match the column layout of m_ValuesOfCells.
            if (m_WidthOfColumns == null)
            {
                m_WidthOfColumns = new List<float>(Table.ColumnCount + 1);
            }
            else
            {
                m_WidthOfColumns.Clear();
            }

            // Рассчитываем желаемую ширину колонок в соответствии с их форматированием
            if (Table.RowHeadersVisible)
            {
                m_WidthOfColumns.Add(Table.RowHeadersWidth);
            }

            for (int i = 0; i < Table.ColumnCount; i++)
            {
                if (Table.Columns[i].Visible == true)
                {
                    m_WidthOfColumns.Add(Table.Columns[i].Width);
                }
            }

            // вычитаем размер линий таблицы из доступной ширины
            float allLinesTotalThink_mm = (m_WidthOfColumns.Count + 1) * m_linesThink_mm * this.Scale_mm2gptX;
            this.PenForDrawLines.Width = m_linesThink_mm * this.Scale_mm2gptX;

            // Рассчитываем коэффициент, который необходимо применить к ширинам столбцов, чтобы ширина таблицы полностью отображалась в каждом печатном документе
            float koefShiftColumn = (newWidth - allLinesTotalThink_mm) / m_WidthOfColumns.Sum();

            // Рассчитываем желаемую ширину столбцов в соответствии с доступной на печати областью и запрашиваемыми их шириной
            for (int i = 0; i < m_WidthOfColumns.Count; i++)
            {
                m_WidthOfColumns[i] *= koefShiftColumn;
            }

            // Аналогично расчитываем высоту строк
            if (m_HeightOfRows == null)
            {
                m_HeightOfRows = new List<float>(Table.RowCount + 1);
            }
            else
            {
                m_HeightOfRows.Clear();
            }

            // Row 0 is always the column header row, so m_HeightOfRows has one more entry than
            // there are visible data rows.
            m_HeightOfRows.Add(Table.ColumnHeadersHeight);
            for (int i = 0; i < Table.RowCount; i++)
            {
                if (Table.Rows[i].Visible == true)
                {
                    m_HeightOfRows.Add(Table.Rows[i].Height);
                }
            }

            // добавляем еще 1 столбец для заголовка таблицы и возможно заголовков строк (он зарезервирован всегда, но он может быть и пустым)
            int offsetCols = 0;

            // The cell text is captured only once, on the first layout. Later calls reuse it even
            // if the grid has changed since.
            if (m_ValuesOfCells == null)
            {
                m_ValuesOfCells = new TableCellInfo[m_HeightOfRows.Count, m_WidthOfColumns.Count];

                if (Table.RowHeadersVisible) // есть видимая колонка заголовка строки
                {
                    DataGridViewCellStyle style_ = Table.RowHeadersDefaultCellStyle != null ? Table.RowHeadersDefaultCellStyle : Table.DefaultCellStyle;
                    m_ValuesOfCells[0, 0] = new TableCellInfo(NameOfColumnOfRowsHeader, style_);

                    int rowOfCellIdx = 1;

                    for (int j = 0; j < Table.RowCount; j++)
                    {
                        // A visible row with a null header value gets an empty header text, so
                        // every header stays beside its own row.
                        if (Table.Rows[j].Visible == true)
                        {
                            m_ValuesOfCells[rowOfCellIdx, 0] = new TableCellInfo(Table.Rows[j].HeaderCell.Value != null ? Table.Rows[j].HeaderCell.Value.ToString() : string.Empty, style_);
                            if (Table.Rows[j].HeaderCell.HasStyle)
                            {
                                // Если установлен стиль на колонку, то его и используем
                                m_ValuesOfCells[rowOfCellIdx, 0].CellStyleRef = Table.Rows[j].HeaderCell.Style;
                            }

                            rowOfCellIdx++;
                        }
                    }

                    offsetCols = 1;
                }

                int rowIdx = 0;
                int colIdx = offsetCols;

                for (int i = 0; i < Table.ColumnCount; i++)
                {
                    if (Table.Columns[i].Visible == true)
                    {
                        DataGridViewCellStyle style_ = Table.ColumnHeadersDefaultCellStyle;
                        rowIdx = 0;
                        m_ValuesOfCells[rowIdx, colIdx] = new TableCellInfo(Table.Columns[i].HeaderText, style_);
                        if (Table.Columns[i].HeaderCell.Style != null && Table.Columns[i].HeaderCell.Style.IsNullValueDefault == false)
                        {
                            // Если установлен стиль на столбец, то его и используем
                            m_ValuesOfCells[0, colIdx].CellStyleRef = Table.Columns[i].HeaderCell.Style;
                        }

                        DataGridViewCellStyle style_item = Table.Columns[i].HasDefaultCellStyle ? Table.Columns[i].DefaultCellStyle : Table.DefaultCellStyle;
                        for (int j = 0; j < Table.RowCount; j++)
                        {
                            // A null FormattedValue gives an empty cell text, so every cell stays
                            // in its own row.
                            if (Table.Rows[j].Visible == true)
                            {
                                m_ValuesOfCells[rowIdx + 1, colIdx] = new TableCellInfo(Table[i, j].FormattedValue != null ? Table[i, j].FormattedValue.ToString() : string.Empty, style_item);
                                rowIdx++;
                            }
                        }

                        colIdx++;
                    }
                }
            }

            if (this.ModeOfColumnWidth == ModeOfColumnsWidth_ForTable.ColumnsIndividually)
            {
                // суммарная занятая шириной рамками ячеек подготавливаемая таблица
                float allLinesTotalThink_mm_All = this.m_linesThink_mm * (this.ColumnsWidthInfo.Length + 1);

                // суммарная занятая шириной ячеек ширина зафиксированных ячеек (пересчитывается в гпт)
                float allColsOfFixedWidth_gpt = 0f;

                // суммарная занятая шириной ячеек ширина зафиксированных ячеек (пересчитывается в мм)
                float allColsOfFixedWidth_mm = allLinesTotalThink_mm_All;

                int colsFixedWidthCnt = 0;

                int colsAutoWidth_ForOneLine_Cnt = 0;

                int colsAutoWidth_ForMultiLine_Cnt = 0;


                // Сначала извлекаем информацию о столбцах с фиксированными размерами
                for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                {
                    // Если выбрана опция нахождения оптимального значения ячейки, то от нее ничего не отнимаем
                    if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.Fixed)
                    {
                        m_WidthOfColumns[i] = this.ColumnsWidthInfo[i].FixedWidth_mm * this.Scale_mm2gptX;
                        allColsOfFixedWidth_gpt += m_WidthOfColumns[i];
                        allColsOfFixedWidth_mm += this.ColumnsWidthInfo[i].FixedWidth_mm;
                        colsFixedWidthCnt++;
                    }
                }

                // если таблица не распирала все чтобы ее не рисовали, то начинаем определять размеры ее материнских ячеек
                if (allColsOfFixedWidth_mm * this.Scale_mm2gptX < newWidth)
                {
                    // Теперь извлекаем информацию о столбцах, ширины которых необходимо определить так, чтобы одна ее строка поместилась. остальное не учитываем
                    for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                    {
                        // Если выбрана опция нахождения оптимальных значений ячеек, то от нее вычисляем оптимальное значение и отнимаем
                        if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_OneLine)
                        {
                            // Index i here is a column, yet font choice tests i == 0, so the first
                            // column, not the header row, is measured with the header font.
                            Font fnt_loc = i == 0 ? this.ColumnsHeadersFont : this.TextFont;

                            float maxWidth = 0f;
                            for (int j = 0; j < this.m_ValuesOfCells.GetLength(0); j++)
                            {
                                if (this.m_ValuesOfCells[j, i] != null)
                                {
                                    SizeF curWidth = g.MeasureString(this.m_ValuesOfCells[j, i].Content, fnt_loc);

                                    if (maxWidth < curWidth.Width)
                                    {
                                        maxWidth = curWidth.Width;
                                    }
                                }
                            }

                            m_WidthOfColumns[i] = maxWidth;
                            allColsOfFixedWidth_mm += (maxWidth * this.Scale_gpt2mmX);
                            colsAutoWidth_ForOneLine_Cnt++;
                        }
                    }
                }

                if (allColsOfFixedWidth_mm * this.Scale_mm2gptX < newWidth)
                {
                    // Теперь извлекаем информацию о столбцах, ширина которых должна свободно распределяться по всему доступному пространству. остальное не учитываем
                    // Сумма коэффициентов должны быть не меньше чем 1
                    float koefOfMultiLinesCell = (newWidth - allColsOfFixedWidth_mm * this.Scale_mm2gptX);
                    float totalWidthForMultiLinesCell = 0;
                    for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                    {
                        // Если выбрана опция нахождения оптимальных значений ячеек, то от нее вычисляем оптимальное значение и отнимаем
                        if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_MultiLine)
                        {
                            float maxWidth = 0f;
                            for (int j = 0; j < this.m_ValuesOfCells.GetLength(0); j++)
                            {
                                if (this.m_ValuesOfCells[j, i] != null && maxWidth < this.m_ValuesOfCells[j, i].Content.Length)
                                {
                                    maxWidth = this.m_ValuesOfCells[j, i].Content.Length;
                                }
                            }

                            m_WidthOfColumns[i] = maxWidth;
                            totalWidthForMultiLinesCell += maxWidth;
                            colsAutoWidth_ForMultiLine_Cnt++;
                        }
                    }

                    if (totalWidthForMultiLinesCell > 0)
                    {
                        float koefMultyLineCol = koefOfMultiLinesCell / totalWidthForMultiLinesCell;

                        for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                        {
                            // Если выбрана опция нахождения оптимальных значений ячеек, то от нее вычисляем оптимальное значение и отнимаем
                            if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_MultiLine)
                            {
                                m_WidthOfColumns[i] *= koefMultyLineCol;
                            }
                        }
                    }
                }

                // With no multi-line columns, the one-line columns are stretched or shrunk by the
                // same ratio so that fixed, auto and line widths together match newWidth.
                if (colsAutoWidth_ForMultiLine_Cnt == 0)
                {
                    // Теперь распределяем ширину в соответствии со всем остальным размером
                    float tenpAll = allColsOfFixedWidth_gpt + (allLinesTotalThink_mm_All * this.Scale_mm2gptX);
                    float freeWidth_gpt = 0f;
                    int freeColsCnt = 0;

                    for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                    {
                        // Если выбрана опция нахождения оптимальных значений ячеек, то от нее вычисляем оптимальное значение и отнимаем
                        if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_OneLine)
                        {
                            freeWidth_gpt += m_WidthOfColumns[i];
                            freeColsCnt++;
                        }
                    }

                    float koefOfFreeWidth = (newWidth - tenpAll);
                    if (freeWidth_gpt > 0)
                    {
                        float WidthRatio = koefOfFreeWidth / freeWidth_gpt;

                        for (int i = 0; i < this.ColumnsWidthInfo.Length; i++)
                        {
                            // Если выбрана опция нахождения оптимальных значений ячеек, то от нее вычисляем оптимальное значение и отнимаем
                            if (this.ColumnsWidthInfo[i].Mode == GALDELIX.Forms.ModeOfColumnWidth.AutoWidth_AllCells_OneLine)
                            {
                                m_WidthOfColumns[i] *= WidthRatio;
                            }
                        }
                    }
                }
            }

            float allLinesTotalThink_mm_H = (m_HeightOfRows.Count + 1) * this.m_linesThink_mm * this.Scale_mm2gptY;
            if (!float.IsNaN(newHeight))
            {
                // Рассчитываем коэффициент, который необходимо применить к высотам столбцов, чтобы их высота конвертировалась
                float koefShiftRow = (newHeight - allLinesTotalThink_mm_H) / m_HeightOfRows.Sum();

                // Рассчитываем желаемую высоту столбцов в соответствии с доступной на печати областью и запрашиваемыми их высотой
                for (int i = 0; i < m_HeightOfRows.Count; i++)
                {
                    m_HeightOfRows[i] *= koefShiftRow;
                }
            }
            else
            {
                // используется автоподбор объекта по размеру
                // Каждая строка в таблице подбирается по ширине
                // далее все ячейки приводятся к одному размеру
                // и общая ширина получается как сумма ширин
                SizeF sz = new SizeF();
                for (int i = 0; i < this.m_ValuesOfCells.GetLength(0); i++)
                {
                    Font fnt_loc = i == 0 ? this.ColumnsHeadersFont : this.TextFont;

                    float maxHeight = 0f;
                    for (int j = 0; j < this.m_ValuesOfCells.GetLength(1); j++)
                    {
                        if (this.m_ValuesOfCells[i, j] != null)
                        {
                            StringFormat fmt = GetStringFormatForCell(i, j);
                            // A row's height is the tallest of its cells, with text wrapped to the
                            // column width, which is truncated to a whole number of units.
                            sz = g.MeasureString(this.m_ValuesOfCells[i, j].Content, fnt_loc, (int)m_WidthOfColumns[j], fmt);

                            if (maxHeight < sz.Height)
                            {
                                maxHeight = sz.Height;
                            }
                        }
                    }

                    m_HeightOfRows[i] = maxHeight;
                }

                newHeight = m_HeightOfRows.Sum() + allLinesTotalThink_mm_H;
            }

            // регистрируем вычисленный регион
            PointF newPos = new PointF(curPosX_GB, curPosY_GB);

            switch (OffsetMode_H)
            {
                case ObjectOffsetMode.EndPrnArea:
                    newPos.X = prnPagePropsRef.PrintableAreaWidth - newWidth;
                    break;
                case ObjectOffsetMode.CenterPrnArea:
                    newPos.X = 0.5f * (prnPagePropsRef.PrintableAreaWidth - newWidth);
                    break;
            }

            switch (OffsetMode_V)
            {
                case ObjectOffsetMode.EndPrnArea:
                    newPos.Y = prnPagePropsRef.PrintableArea_GlobalEndY - newHeight;
                    break;
                case ObjectOffsetMode.CenterPrnArea:
                    newPos.Y = prnPagePropsRef.PrintableArea_GlobalBeginY + 0.5f * (prnPagePropsRef.PrintableAreaHeight - newHeight);
                    break;
            }

            // A table that crosses the page bottom stays on this page only if partial drawing is
            // allowed and its first two rows (header plus one) fit in the remaining space.
            if (newPos.Y < prnPagePropsRef.PrintableArea_GlobalEndY && newPos.Y + newHeight > prnPagePropsRef.PrintableArea_GlobalEndY)
            {
                float probeHeightForNextPage = 0f;
                const int LINES_COUNT = 2;
                for (int i = 0; i < LINES_COUNT && i < m_HeightOfRows.Count; i++)
                {
                    probeHeightForNextPage += m_HeightOfRows[i];
                }

                if ((!(this.CanPartialDraw && probeHeightForNextPage <= prnPagePropsRef.PrintableArea_GlobalEndY - newPos.Y)))
                {
                    // если одна/две строчки вывести невозможно, тогда обязательно перекидываем ее на новую страницу :(
                    // действительно, можно расчитать размеры загаловков, строчек, проверить, что следующая (или НЕСКОЛЬКО следующих строк помещается)
                    // ставить через делитель одну/несколько линий и т.д. Проблема в том, что ну мы поставим шапку таблицы, проставим несколько строк и все, дальше мы не ограничены на данном этапе
                    // но в итоге оставшиеся строчки и каждая новая страница могут "разъехаться", что будет просто плохо с точки зрения представления
                    newPos.Y = prnPagePropsRef.PrintableArea_GlobalEndY + 0.10f;
                }
            }

            // The region is only replaced when it grows. Extra height added while the table was
            // split across pages is kept when the layout is recomputed.
            if (m_GlobalRegionForDrawingObject.Height < newHeight)
            {
                // так как переопределяется ширина объекта, то по ней можно уже рассчитать его начальную позицию печати
                m_GlobalRegionForDrawingObject = new RectangleF(newPos.X, newPos.Y, newWidth, newHeight);
            }

            return m_GlobalRegionForDrawingObject;
        }
    }
}
