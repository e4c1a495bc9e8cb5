/*
 * Lays out and draws printable items (a wrapped text block, a straight line and a rectangular
 * frame) on pages that share one global vertical axis, where each page owns the band between its
 * PrintableArea_GlobalBeginY and PrintableArea_GlobalEndY. For each item the caller must first
 * call GetGlobalRegionForDrawing for a page. That call converts millimetre settings into drawing
 * units, applies the offset modes relative to the print area or to the item in PrevObjectRef, and
 * caches the result in m_GlobalRegionForDrawingObject. Draw then shifts that cached region into
 * page coordinates and paints it, returning an error string instead of throwing. Items that would
 * cross a page's bottom edge are moved just past it, except text with partial drawing enabled,
 * which Draw prints in chunks across pages while the caller passes the same partialDrawingInfo
 * object back each time. All items share the static millimetre-to-unit scale factors.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Describes one page's printable band in global drawing units. Its Y values are positions on
    /// one axis spanning all pages, which is why Draw subtracts PrintableArea_GlobalBeginY to get a
    /// position on the page.
    /// </summary>
    internal class PrintedPagePropsInfo
    {
        public float PrintableAreaWidth;
        public float PrintableArea_GlobalBeginY;
        public float PrintableArea_GlobalEndY;
        /// <summary>
        /// Derived, not stored: for a band from 1000 to 2000 the height is 1000.
        /// </summary>
        public float PrintableAreaHeight { get { return PrintableArea_GlobalEndY - PrintableArea_GlobalBeginY; } }
    }

    internal abstract class APrintableTask_R1
    {
        #region subclass MyPrintingObjectParams

        /// <summary>
        /// Static, so these factors are shared by every task of every kind. The default 1/0.254
        /// gives about 3.937 drawing units per millimetre, so one unit is a hundredth of an inch.
        /// </summary>
        internal static float C_ScaleMmToGptX = 1F / 0.254F;
        internal static float C_ScaleMmToGptY = 1F / 0.254F;
        internal static float C_ScaleGptToMmX = 0.254F;
        internal static float C_ScaleGptToMmY = 0.254F;

        #endregion // subclass MyPrintingObjectParams

        /// <summary>
        /// Set only by the text task. It becomes true after the first chunk is drawn while text
        /// remains for later pages, and false once the last chunk is drawn.
        /// </summary>
        protected bool m_InPrinting;
        /// <summary>
        /// Page the task was drawn on, or -1 until Draw succeeds; for partial text it is set only
        /// when the last chunk is drawn. A following task's GetGlobalRegionForDrawing passes it as
        /// the page number when it must compute this task's region.
        /// </summary>
        public int PrintedInPage;
        /// <summary>
        /// Position settings in millimetres, converted with the shared scales. NaN in Width_mm or
        /// Height_mm means take the available space; the line and rectangle tasks store their
        /// second corner's coordinates here rather than a size.
        /// </summary>
        public float X_mm;
        public float Y_mm;
        public float Width_mm;
        public float Height_mm;
        public bool DrawLayout;

        /// <summary>
        /// Cached layout result in global drawing units. It is written by GetGlobalRegionForDrawing
        /// and adjusted by the text task's Draw. Draw refuses to work while it is unset, and
        /// following tasks read it through PrevObjectRef to place themselves.
        /// </summary>
        public RectangleF m_GlobalRegionForDrawingObject = RectangleF.Empty;
        /// <summary>
        /// Anchor for the PrevObject_Far and PrevObject_Near offset modes; a chain of such
        /// references is resolved recursively when an anchor has no region yet.
        /// </summary>
        public APrintableTask_R1 PrevObjectRef;
        public ObjectOffsetMode OffsetMode_H;
        public ObjectOffsetMode OffsetMode_V;
        /// <summary>
        /// Fixed at construction. Only the text task acts on it; the line and rectangle tasks
        /// always pass false.
        /// </summary>
        public readonly bool CanPartialDraw;

        /// <summary>
        /// Метод рисует объект на заданной странице. Если печать не удалась - возвращает сообщение.
        /// </summary>
        public abstract String Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref Object partialDrawingInfo);
        /// <summary>
        /// Computes, caches in m_GlobalRegionForDrawingObject and returns the task's region for the
        /// given page. Each implementation returns RectangleF.Empty without caching when the page
        /// is not in the list.
        /// </summary>
        public abstract RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo);
        /// <summary>
        /// Writes the static scales, so it changes the conversion for every task. The reverse
        /// factor is the reciprocal, e.g. 0.254 mm per unit gives 3.937 units per mm.
        /// </summary>
        public void UpdateScalers(float mm_per_gptX, float mm_per_gptY)
        {
            C_ScaleGptToMmX = mm_per_gptX;
            C_ScaleGptToMmY = mm_per_gptY;
            C_ScaleMmToGptX = 1f / C_ScaleGptToMmX;
            C_ScaleMmToGptY = 1f / C_ScaleGptToMmY;
        }

        /// <summary>
        /// With an anchor, both offset modes default to PrevObject_Far, so the task is placed right
        /// of and below the anchor's region. Without one, both default to BeginPrnArea, which uses
        /// X_mm and Y_mm unchanged.
        /// </summary>
        protected APrintableTask_R1(bool _CanPartialDraw, float _Xmm, float _Ymm, float _Width_mm, float _Height_mm, APrintableTask_R1 prevObjectRef)
        {
            CanPartialDraw = _CanPartialDraw;
            X_mm = _Xmm;
            Y_mm = _Ymm;
            Width_mm = _Width_mm;
            Height_mm = _Height_mm;
            PrevObjectRef = prevObjectRef;
            if (prevObjectRef != null)
            {
                OffsetMode_H = ObjectOffsetMode.PrevObject_Far;
                OffsetMode_V = ObjectOffsetMode.PrevObject_Far;
            }
            else
            {
                OffsetMode_H = ObjectOffsetMode.BeginPrnArea;
                OffsetMode_V = ObjectOffsetMode.BeginPrnArea;
            }
            // Resets the shared scales to 0.254 mm per unit, so constructing any task undoes an
            // earlier UpdateScalers call for all tasks.
            UpdateScalers(0.254f, 0.254f);
            PrintedInPage = -1;
        }

        public float Scale_mm2gptX { get { return C_ScaleMmToGptX; } }
        public float Scale_mm2gptY { get { return C_ScaleMmToGptY; } }
        public float Scale_gpt2mmX { get { return C_ScaleGptToMmX; } }
        public float Scale_gpt2mmY { get { return C_ScaleGptToMmY; } }
        /// <summary>
        /// Only a positive page number counts, so the initial -1 reads as not printed.
        /// </summary>
        public bool IsPrinted { get { return (PrintedInPage > 0); } }
        public bool InPrinting { get { return m_InPrinting; } }
    }
    #region Some printable objects

    /// <summary>
    /// Text block that wraps within its width; with partial drawing enabled it can continue over
    /// several pages.
    /// </summary>
    internal class PrintableTask_TextLine_R1 : APrintableTask_R1
    {
        /// <summary>
        /// State carried between Draw calls of one text while it spans pages. DrawedChars is how
        /// far into Content printing has got, and NewHeight sums the heights of the chunks drawn so
        /// far.
        /// </summary>
        private class MyPartialDrawingInfo
        {
            public float Global_X;
            public float Global_Y;
            public float NewHeight;
            public int DrawedChars;
        }

        public readonly String Content;
        public Font TextFont;
        public Brush TextBrush;
        public StringFormat MyFormat;

        /// <summary>
        /// A NaN width lets the text extend to the right edge of the printable area; a NaN height
        /// means the measured height is used.
        /// </summary>
        public PrintableTask_TextLine_R1(Font fnt, String content, float Xmm, float Ymm, float _Width_mm = float.NaN, float _Height_mm = float.NaN, 
            APrintableTask_R1 prevObjectRef = null, bool enablePartialDraw = false)
                : base(enablePartialDraw, Xmm, Ymm, _Width_mm, _Height_mm, prevObjectRef)
        {
            Content = content;
            TextFont = fnt;
            TextBrush = Brushes.Black;
            // Default StringFormat; the Alignment and LineAlignment properties below read and
            // write this instance.
            MyFormat = new StringFormat();
        }
        public System.Drawing.StringAlignment Alignment { get { return MyFormat.Alignment; }  set { MyFormat.Alignment = value; } }
        public System.Drawing.StringAlignment LineAlignment { get { return MyFormat.LineAlignment; }  set { MyFormat.LineAlignment = value; } }

        /// <summary>
        /// Draws the whole text in its cached region, or draws only as much as fits and records
        /// progress in partialDrawingInfo. The partial path applies when partial drawing is allowed
        /// and the text either starts on this page and reaches its bottom, or is being continued.
        /// </summary>
        public override String Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref Object partialDrawingInfo)
        {
            String error = null;
            // GetGlobalRegionForDrawing must have run first, since its result is the only place
            // Draw takes position and size from.
            if (m_GlobalRegionForDrawingObject.IsEmpty)
            {
                error = "Не задан регион печати объекта"; // случиться не должно - см. GetGlobalRegionForDrawing
            }
            else
            {
                try
                {
                    bool useSimpleDraw = !CanPartialDraw;
                    if (CanPartialDraw)
                    {
                        // Проверка попадания объекта на страницу.
                        float lineHeight = TextFont.GetHeight(g);
                        SizeF sizeForDraw = new SizeF(pageInfo.PrintableAreaWidth, pageInfo.PrintableAreaHeight);

                        int charsFitted = 0;
                        int linesFilled = 0;
                        int drawedChars = 0;
                        float global_X = m_GlobalRegionForDrawingObject.X;
                        float global_Y = m_GlobalRegionForDrawingObject.Y;

                        MyPartialDrawingInfo myPartialDrawingInfo = null;
                        // Continuation on a later page: start at the top of this page's band,
                        // allow the whole page height, and draw from the first character not yet
                        // printed.
                        if (partialDrawingInfo is MyPartialDrawingInfo)
                        {
                            myPartialDrawingInfo = (MyPartialDrawingInfo)partialDrawingInfo;
                            global_Y = pageInfo.PrintableArea_GlobalBeginY;
                            sizeForDraw = new SizeF(m_GlobalRegionForDrawingObject.Width, pageInfo.PrintableAreaHeight);
                            drawedChars = myPartialDrawingInfo.DrawedChars;
                        }
                        else if (m_GlobalRegionForDrawingObject.Y >= pageInfo.PrintableArea_GlobalBeginY && m_GlobalRegionForDrawingObject.Y + m_GlobalRegionForDrawingObject.Height >= pageInfo.PrintableArea_GlobalEndY)
                        {
                            // First page of a text that reaches the band's end, so only the space
                            // from its start to the band end is available; e.g. start 1800 and end
                            // 2000 leave 200 units.
                            sizeForDraw = new SizeF(m_GlobalRegionForDrawingObject.Width, pageInfo.PrintableArea_GlobalEndY - m_GlobalRegionForDrawingObject.Y);
                        }
                        else
                        {
                            // The text lies inside the band, or started above it with no partial
                            // state, so it is drawn whole.
                            useSimpleDraw = true;
                        }
                        #region draw text area by parts
                        if (!useSimpleDraw)
                        {
                        String contentPart = Content.Substring(drawedChars);
                        SizeF sizeMeasure = new SizeF(sizeForDraw);
                        // One line height is held back from the measuring box so the fitted text
                        // stops at least a line above the limit, as a margin for MeasureString's
                        // inaccuracy.
                        sizeMeasure.Height -= lineHeight;

                        // Плохо, что MessungString не всегда корректно измеряет, хуже того - укладывает слова за границу по ширине
                        SizeF sizeUsed = g.MeasureString(contentPart, TextFont, sizeMeasure, MyFormat, out charsFitted, out linesFilled);
                        sizeUsed.Height += lineHeight; // высота нужна для корректного рисования в новом объекте

                        // Zero characters fitting means not even one line fits in the space left.
                        if (charsFitted != 0)
                        {
                            // Converts the chunk's global position to the page by subtracting the
                            // band start and adding the drawable area's origin; e.g. global Y
                            // 1800, band start 1000 and area Y 50 give 850.
                            RectangleF globalRegionForDrawingObjectPart = new RectangleF(global_X, global_Y - pageInfo.PrintableArea_GlobalBeginY
                                , sizeUsed.Width, sizeUsed.Height);
                            globalRegionForDrawingObjectPart.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                            
                            String str = contentPart.Substring(0, charsFitted);
                            g.DrawString(str, TextFont, TextBrush, globalRegionForDrawingObjectPart, MyFormat);
                            // The state object is created on the first chunk and then updated in
                            // place, so the caller's reference sees later progress without being
                            // reassigned.
                            if (myPartialDrawingInfo == null) myPartialDrawingInfo = new MyPartialDrawingInfo();
                            myPartialDrawingInfo.DrawedChars += charsFitted;
                            myPartialDrawingInfo.Global_X = global_X;
                            myPartialDrawingInfo.Global_Y = global_Y;
                            myPartialDrawingInfo.NewHeight += sizeUsed.Height;

                            // All characters are out, so the task is finished on this page. Its
                            // region height becomes the sum of all chunk heights and the caller's
                            // state is cleared.
                            if (myPartialDrawingInfo.DrawedChars >= Content.Length)
                            {
                                PrintedInPage = pageNum;
                                m_GlobalRegionForDrawingObject.Height = myPartialDrawingInfo.NewHeight;
                                partialDrawingInfo = null;
                                m_InPrinting = false;
                            }
                            else if (partialDrawingInfo == null)
                            {
                                // First chunk only: hands the state back through the ref parameter
                                // so the caller can pass it in for the next page.
                                partialDrawingInfo = myPartialDrawingInfo;
                                m_InPrinting = true;
                            }
                        }
                        #region Error and debug print etc.
                        else
                        {
                            // Reported to the caller, since Draw returns this message instead of
                            // throwing.
                            error = String.Format("Ошибка печати части текста. Страница {0}. Вмещается символов: {1} из {2}",
                                pageNum, charsFitted, Content.Length);
                            // The region is moved only when nothing fits on the first attempt;
                            // during a continuation the region stays as it is and only the error
                            // is returned.
                            if (partialDrawingInfo == null)
                            {
                                // случай, когда вообще нет возможности напечатать при poriginal sizeForDraw - заведомо пустой интервал. Идем на следующую пустую страницу.
                                m_GlobalRegionForDrawingObject.Y = pageInfo.PrintableArea_GlobalEndY + 0.1F;
                            }

                        }
                        #endregion
                        }
                        #endregion
                    }
                    // Whole-object path: the cached region is converted to page coordinates the
                    // same way as a chunk, and the full Content is drawn into it.
                    if(useSimpleDraw)
                    {
                        RectangleF globalRegionForDrawingObject = new RectangleF(m_GlobalRegionForDrawingObject.X, m_GlobalRegionForDrawingObject.Y - pageInfo.PrintableArea_GlobalBeginY, m_GlobalRegionForDrawingObject.Width, m_GlobalRegionForDrawingObject.Height);
                        globalRegionForDrawingObject.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                        g.DrawString(Content, TextFont, TextBrush, globalRegionForDrawingObject, MyFormat);
                        PrintedInPage = pageNum;
                        partialDrawingInfo = null; // Целиком объект уже напечатан, цикничестко сбрасываем, хотя должно быть null
                    }
                }
                catch (Exception ex)
                {
                    // Any exception inside becomes the returned message, so callers must check the
                    // return value rather than catch.
                    error = ex.Message;
                }

            }
            return error;
        }
        /// <summary>
        /// Resolution order: convert millimetres to units, add the anchor's offset, size the text
        /// by measuring it, and apply End or Center alignment. It then pushes the text to the next
        /// page if it would cross this band's end and cannot be split.
        /// </summary>
        public override RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo)
        {
            PrintedPagePropsInfo pageInfo;
            // An unknown page number yields Empty and leaves the cached region untouched.
            _PagesPropsInfo.TryGetValue(pageNum, out pageInfo); if (pageInfo == null) return RectangleF.Empty;
            // NaN survives the conversion and marks the value as unset for the steps below.
            float _Width_mm2 = float.IsNaN(Width_mm) ? float.NaN : Width_mm * Scale_mm2gptX;
            float _Height_mm2 = float.IsNaN(Height_mm) ? float.NaN : Height_mm * Scale_mm2gptY;
            float tmpX = X_mm * Scale_mm2gptX;
            float tmpY = Y_mm * Scale_mm2gptY;

            float deltaX = 0f;
            float deltaY = 0f;

            if (PrevObjectRef != null)
            {
                if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far || OffsetMode_H == ObjectOffsetMode.PrevObject_Near || OffsetMode_V == ObjectOffsetMode.PrevObject_Far || OffsetMode_V == ObjectOffsetMode.PrevObject_Near)
                {
                    var prevRaw = PrevObjectRef.m_GlobalRegionForDrawingObject;
                    // The anchor has no cached region yet, so it is laid out now on the page it
                    // was printed on. If it has not been printed its PrintedInPage is -1, and
                    // unless the list has that key the result is Empty, making both offsets zero.
                    if (prevRaw.Width == 0f && prevRaw.Height == 0f)
                    {
                        // Возможно, задан объект для сведения, а он еще не напечатан. Нужно просчитать регион.
                        prevRaw = PrevObjectRef.GetGlobalRegionForDrawing(PrevObjectRef.PrintedInPage, g, _PagesPropsInfo);
                    }
                    // Far takes the anchor's right or bottom edge and Near its left or top. For
                    // example, an anchor at X 100 with width 200 gives deltaX 300 for Far and 100
                    // for Near, and X_mm and Y_mm then act as a gap from that edge.
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far) deltaX = prevRaw.X + prevRaw.Width;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Far) deltaY = prevRaw.Y + prevRaw.Height;

                    // Если смещение близкое - пересчитаем.
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Near) deltaX = prevRaw.X;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Near) deltaY = prevRaw.Y;
                }
            }
            tmpX += deltaX;
            tmpY += deltaY;

            SizeF sizeMeasureFromPoint = new SizeF();
            // An unset width becomes the rest of the printable width right of the start, e.g. area
            // 700 and start 100 give 600.
            if (float.IsNaN(_Width_mm2)) _Width_mm2 = pageInfo.PrintableAreaWidth - tmpX;
            // Measures the wrapped text at that width, truncated to whole units; the measured
            // height decides whether the text spills over the band end.
            sizeMeasureFromPoint = g.MeasureString(this.Content, TextFont, (int)_Width_mm2);
            if (!float.IsNaN(Width_mm)) sizeMeasureFromPoint.Width = _Width_mm2;       // Недостаток MessungString - иногда возвращаемая ширина больше заданной ширины, если есть только одно слово?
            if (!float.IsNaN(Height_mm)) sizeMeasureFromPoint.Height = _Height_mm2;   // Недостаток MessungString - иногда возвращаемая высота меньше заданной высоты, если нету длинных слов?:-)
            
            PointF realPrintPos = new PointF(tmpX, tmpY);
            switch (OffsetMode_H)
            {
                // End and Center modes ignore X_mm/Y_mm and the previous-element offset. End and
                // Center positions in Y are taken from the page height and offset by
                // GlobalBeginY.
                case ObjectOffsetMode.EndPrnArea: realPrintPos.X = pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.X = 0.5F * (pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width); break;
                default: break;
            }
            switch (OffsetMode_V)
            {
                // Vertical End and Center are placed within this page's band; e.g. band 1000 to
                // 2000 and height 200 give Y 1800 for End and 1400 for Center.
                case ObjectOffsetMode.EndPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + 0.5F * (pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height); break;
                default: break;
            }

            // Этот метод вызывается перед последующими draw-методами
            // Тем самым подготавливаем информацию о регионе, необходимую для режимов печати:
            //  CanPartialDraw, PrevItemRef+(OffsetMode_H,OffsetMode_V)

            // если maybe попадает на 2 и больше страниц - то печать частями. Иначе выводим по одной странице. Выбор при печати.
            if (realPrintPos.Y < pageInfo.PrintableArea_GlobalEndY && realPrintPos.Y + sizeMeasureFromPoint.Height > pageInfo.PrintableArea_GlobalEndY)
            {
                // The text starts inside the band but ends below it. It stays in place only if
                // partial drawing is on and at least one line fits; e.g. band end 2000, start 1990
                // and line height 40 leave 10 units, so it moves to 2000.1.
                float lineHeight = TextFont.GetHeight(g);
                if (!CanPartialDraw || lineHeight > pageInfo.PrintableArea_GlobalEndY - realPrintPos.Y)
                {
                    // Случай, когда вообще нет возможности напечатать при poriginal sizeMeasureFromPoint - заведомо пустой интервал. Идем на следующую пустую страницу.
                    realPrintPos.Y = pageInfo.PrintableArea_GlobalEndY + 0.1F;
                }
            }

            // Caches the region for Draw and for tasks anchored to this one, then returns it.
            return this.m_GlobalRegionForDrawingObject = new RectangleF(realPrintPos, sizeMeasureFromPoint);
        }
    }

    /// <summary>
    /// Линия из 1 or 2 пикселей. Шириной (толщиной) пока не интересуемся.
    /// </summary>
    internal class PrintableTask_Line_R1 : APrintableTask_R1
    {
        public Pen MyPen;

        /// <summary>
        /// Copies another line's coordinates, thickness and offset modes into a line with its own
        /// pen. The new line is anchored to prevObjectRef if given, otherwise to the copied line's
        /// anchor.
        /// </summary>
        public PrintableTask_Line_R1(PrintableTask_Line_R1 copyingTask, APrintableTask_R1 prevObjectRef = null) :
            base(false, copyingTask.X_mm, copyingTask.Y_mm, copyingTask.Width_mm, copyingTask.Height_mm,
            prevObjectRef == null ? copyingTask.PrevObjectRef : prevObjectRef)
        {
            // Pen width is in drawing units; 0.25 units is about 0.064 mm at the default scale.
            MyPen = new Pen(Color.Black, 0.25F);
            LineThickness_mm = copyingTask.LineThickness_mm;
            this.OffsetMode_H = copyingTask.OffsetMode_H;
            this.OffsetMode_V = copyingTask.OffsetMode_V;
        }

        /// <summary>
        /// The second point's coordinates go into Width_mm and Height_mm, and
        /// GetGlobalRegionForDrawing turns the two points into a start and a size.
        /// </summary>
        public PrintableTask_Line_R1(float X1mm, float Y1mm, float X2_mm, float Y2_mm, APrintableTask_R1 prevObjectRef = null) :
            base(false, X1mm, Y1mm, X2_mm, Y2_mm, prevObjectRef)
        {
            MyPen = new Pen(Color.Black, 0.25F);
        }

        /// <summary>
        /// Converts through the shared scales, so the value read back depends on the current
        /// scales; e.g. 0.5 mm sets a width of about 1.97 units at the default scale.
        /// </summary>
        public float LineThickness_mm
        {
            get { return MyPen.Width * Scale_gpt2mmX; }
            set { MyPen.Width = value * Scale_mm2gptX; }
        }

        /// <summary>
        /// Draws one segment from the region's top-left corner to its bottom-right corner, so a
        /// zero-height region gives a horizontal line and a zero-width one a vertical line.
        /// </summary>
        public override String Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref Object partialDrawingInfo)
        {
            String error = null;
            // Only a region with both sides zero counts as unset here, which lets horizontal and
            // vertical lines through.
            if (m_GlobalRegionForDrawingObject.Width == 0F && m_GlobalRegionForDrawingObject.Height == 0F)
            {
                error = "Не задан регион печати объекта";
            }
            else
            {
                try
                {
                    // Same global-to-page conversion as the text task: subtract the band start,
                    // then add the drawable area's origin.
                    RectangleF lineRect = new RectangleF(m_GlobalRegionForDrawingObject.X, m_GlobalRegionForDrawingObject.Y - pageInfo.PrintableArea_GlobalBeginY
                        , m_GlobalRegionForDrawingObject.Width, m_GlobalRegionForDrawingObject.Height);
                    lineRect.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                    PointF pt1 = lineRect.Location;
                    PointF pt2 = new PointF(pt1.X + lineRect.Width, pt1.Y + lineRect.Height);
                    g.DrawLine(MyPen, pt1, pt2);

                    PrintedInPage = pageNum;
                    partialDrawingInfo = null; // Целиком объект уже напечатан, цикничестко сбрасываем, хотя должно быть null
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
               
            }
            return error;
        }
        /// <summary>
        /// Same anchor resolution as the text task, but the size comes from the two stored points
        /// instead of from measuring.
        /// </summary>
        public override RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo)
        {
            PrintedPagePropsInfo pageInfo;
            _PagesPropsInfo.TryGetValue(pageNum, out pageInfo); if (pageInfo == null) return RectangleF.Empty;
            float _Width_mm2 = float.IsNaN(Width_mm) ? float.NaN : Width_mm * Scale_mm2gptX;
            float _Height_mm2 = float.IsNaN(Height_mm) ? float.NaN : Height_mm * Scale_mm2gptY;
            float tmpX = X_mm * Scale_mm2gptX;
            float tmpY = Y_mm * Scale_mm2gptY;

            float deltaX = 0f;
            float deltaY = 0f;

            if (PrevObjectRef != null)
            {
                if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far || OffsetMode_H == ObjectOffsetMode.PrevObject_Near || OffsetMode_V == ObjectOffsetMode.PrevObject_Far || OffsetMode_V == ObjectOffsetMode.PrevObject_Near)
                {
                    var prevRaw = PrevObjectRef.m_GlobalRegionForDrawingObject;
                    // IsEmpty is also true when one side is zero or negative, so an anchor that is
                    // a horizontal or vertical line is laid out again here.
                    if (prevRaw.IsEmpty)
                    {
                        // Возможно, задан объект для сведения, а он еще не напечатан. Нужно просчитать регион.
                        prevRaw = PrevObjectRef.GetGlobalRegionForDrawing(PrevObjectRef.PrintedInPage, g, _PagesPropsInfo);
                    }
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far) deltaX = prevRaw.X + prevRaw.Width;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Far) deltaY = prevRaw.Y + prevRaw.Height;

                    // Если смещение близкое - пересчитаем.
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Near) deltaX = prevRaw.X;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Near) deltaY = prevRaw.Y;
                }
            }

            // An unset second X ends at the printable width, and an unset second Y ends at this
            // page's band end in global units.
            if (float.IsNaN(_Width_mm2)) _Width_mm2 = pageInfo.PrintableAreaWidth;
            if (float.IsNaN(_Height_mm2)) _Height_mm2 = pageInfo.PrintableArea_GlobalEndY;
            tmpX += deltaX;
            tmpY += deltaY;
            // The anchor offset moves both points, keeping the line's shape. The second X is then
            // clamped to the printable width.
            _Width_mm2 += deltaX;
            _Height_mm2 += deltaY;
            if (_Width_mm2 > pageInfo.PrintableAreaWidth) _Width_mm2 = pageInfo.PrintableAreaWidth;

            // Absolute differences keep the size non-negative while the start stays at the first
            // point; e.g. X1 10 mm and X2 50 mm give 39.37 and 196.85 units, so the width is
            // 157.48.
            SizeF sizeMeasureFromPoint = new SizeF(Math.Abs(_Width_mm2 - tmpX), Math.Abs(_Height_mm2 - tmpY));
            PointF realPrintPos = new PointF(tmpX, tmpY);
            switch (OffsetMode_H)
            {
                case ObjectOffsetMode.EndPrnArea: realPrintPos.X = pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.X = 0.5F * (pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width); break;
                default: break;
            }
            switch (OffsetMode_V)
            {
                case ObjectOffsetMode.EndPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + 0.5F * (pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height); break;
                default: break;
            }
            // Случай, когда вообще нет возможности напечатать при poriginal sizeMeasureFromPoint - заведомо пустой интервал. Идем на следующую пустую страницу.
            if (realPrintPos.Y < pageInfo.PrintableArea_GlobalEndY && realPrintPos.Y + sizeMeasureFromPoint.Height > pageInfo.PrintableArea_GlobalEndY)
            {
                // Lines never split, so a line crossing the band end is moved just past it, onto
                // the next page.
                realPrintPos.Y = pageInfo.PrintableArea_GlobalEndY + 0.1F;
            }
            return this.m_GlobalRegionForDrawingObject = new RectangleF(realPrintPos, sizeMeasureFromPoint);
        }
    }

    /// <summary>
    /// PrintableTask_Rectangle_R1 - нарисовать прямоугольную рамку на бумаге. Только, прямоугольную.
    /// </summary>
    internal class PrintableTask_Rectangle_R1 : APrintableTask_R1
    {
        public Pen MyPen;
        /// <summary>
        /// When set, the image is drawn in place of the frame, at the region's top-left corner and
        /// at the image's own size.
        /// </summary>
        private Image ImageFiller;

        /// <summary>
        /// As with the line, the second corner's coordinates are stored in Width_mm and Height_mm.
        /// </summary>
        public PrintableTask_Rectangle_R1(float X1mm, float Y1mm, float X2_mm, float Y2_mm, APrintableTask_R1 prevObjectRef = null, Image imageFiller = null) :
            base(false, X1mm, Y1mm, X2_mm, Y2_mm, prevObjectRef)
        {
            MyPen = new Pen(Color.Black, 0.25F);
            ImageFiller = imageFiller;
        }

        /// <summary>
        /// Frame pen thickness in millimetres, converted through the shared scales like the line's
        /// thickness.
        /// </summary>
        public float LineThink_mm
        {
            get { return MyPen.Width * Scale_gpt2mmX; }
            set { MyPen.Width = value * Scale_mm2gptX; }
        }
        public override String Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref Object partialDrawingInfo)
        {
            String error = null;
            // A region with only one zero side still passes, so a degenerate frame is drawn as a
            // line.
            if (m_GlobalRegionForDrawingObject.Width == 0 && m_GlobalRegionForDrawingObject.Height == 0)
            {
                error = "Не задан регион печати объекта";
            }
            else
            {
                try
                {
                    RectangleF rectForDraw = new RectangleF(m_GlobalRegionForDrawingObject.X, m_GlobalRegionForDrawingObject.Y - pageInfo.PrintableArea_GlobalBeginY
                        , m_GlobalRegionForDrawingObject.Width, m_GlobalRegionForDrawingObject.Height);
                    rectForDraw.Offset(drawableAreaOnPage.X, drawableAreaOnPage.Y);
                    PointF position = rectForDraw.Location;
                    // Corners run top-left, bottom-left, bottom-right, top-right, and DrawPolygon
                    // closes the outline back to the first point.
                    PointF[] pointsForDraw = new PointF[4]{ position, new PointF(position.X, position.Y + rectForDraw.Height)
                        ,new PointF(position.X + rectForDraw.Width, position.Y + rectForDraw.Height), new PointF(position.X + rectForDraw.Width, position.Y)};
                    if (ImageFiller == null)
                    {
                        g.DrawPolygon(MyPen, pointsForDraw);
                    }
                    else
                    {
                        g.DrawImage(ImageFiller, position);
                    }

                    PrintedInPage = pageNum;
                    partialDrawingInfo = null; // Целиком объект уже напечатан, цикничестко сбрасываем, хотя должно быть null
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }

            }
            return error;
        }
        /// <summary>
        /// Same layout steps as the line task: the anchor offset is applied to both corners, the
        /// second X is clamped to the printable width, and a frame crossing the band end is moved
        /// whole to the next page.
        /// </summary>
        public override RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo)
        {
            PrintedPagePropsInfo pageInfo;
            _PagesPropsInfo.TryGetValue(pageNum, out pageInfo); if (pageInfo == null) return RectangleF.Empty;
            float _Width_mm2 = float.IsNaN(Width_mm) ? float.NaN : Width_mm * Scale_mm2gptX;
            float _Height_mm2 = float.IsNaN(Height_mm) ? float.NaN : Height_mm * Scale_mm2gptY;
            float tmpX = X_mm * Scale_mm2gptX;
            float tmpY = Y_mm * Scale_mm2gptY;

            float deltaX = 0f;
            float deltaY = 0f;

            if (PrevObjectRef != null)
            {
                if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far || OffsetMode_H == ObjectOffsetMode.PrevObject_Near || OffsetMode_V == ObjectOffsetMode.PrevObject_Far || OffsetMode_V == ObjectOffsetMode.PrevObject_Near)
                {
                    var prevRaw = PrevObjectRef.m_GlobalRegionForDrawingObject;
                    if (prevRaw.IsEmpty)
                    {
                        // Возможно, задан объект для сведения, а он еще не напечатан. Нужно просчитать регион.
                        prevRaw = PrevObjectRef.GetGlobalRegionForDrawing(PrevObjectRef.PrintedInPage, g, _PagesPropsInfo);
                    }
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Far) deltaX = prevRaw.X + prevRaw.Width;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Far) deltaY = prevRaw.Y + prevRaw.Height;

                    // Если смещение близкое - пересчитаем.
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_Near) deltaX = prevRaw.X;
                    if (OffsetMode_V == ObjectOffsetMode.PrevObject_Near) deltaY = prevRaw.Y;
                }
            }

            if (float.IsNaN(_Width_mm2)) _Width_mm2 = pageInfo.PrintableAreaWidth;
            if (float.IsNaN(_Height_mm2)) _Height_mm2 = pageInfo.PrintableArea_GlobalEndY;
            tmpX += deltaX;
            tmpY += deltaY;
            _Width_mm2 += deltaX;
            _Height_mm2 += deltaY;
            // Clamping happens after the offset, so an anchored frame's right side cannot pass the
            // printable width.
            if (_Width_mm2 > pageInfo.PrintableAreaWidth) _Width_mm2 = pageInfo.PrintableAreaWidth;

            SizeF sizeMeasureFromPoint = new SizeF(Math.Abs(_Width_mm2 - tmpX), Math.Abs(_Height_mm2 - tmpY));
            PointF realPrintPos = new PointF(tmpX, tmpY);
            switch (OffsetMode_H)
            {
                case ObjectOffsetMode.EndPrnArea: realPrintPos.X = pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.X = 0.5F * (pageInfo.PrintableAreaWidth - sizeMeasureFromPoint.Width); break;
                default: break;
            }
            switch (OffsetMode_V)
            {
                case ObjectOffsetMode.EndPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height; break;
                case ObjectOffsetMode.CenterPrnArea: realPrintPos.Y = pageInfo.PrintableArea_GlobalBeginY + 0.5F * (pageInfo.PrintableAreaHeight - sizeMeasureFromPoint.Height); break;
                default: break;
            }
            // Случай, когда вообще нет возможности напечатать при poriginal sizeMeasureFromPoint - заведомо пустой интервал. Идем на следующую пустую страницу.
            if (realPrintPos.Y < pageInfo.PrintableArea_GlobalEndY && realPrintPos.Y + sizeMeasureFromPoint.Height > pageInfo.PrintableArea_GlobalEndY)
            {
                // Frames never split; starting 0.1 past the band end places the region on the next
                // page's band.
                realPrintPos.Y = pageInfo.PrintableArea_GlobalEndY + 0.1F;
            }

            return this.m_GlobalRegionForDrawingObject = new RectangleF(realPrintPos, sizeMeasureFromPoint);
        }
    }

    #endregion // Some printable objects
}
