namespace GALDELIX.Forms
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Класс для перехода к следующей странице печати
    /// </summary>
    internal class PrintableTask_GotoNextPage : APrintableTask_R1
    {
        /// <summary>
        /// This holds the height the page break takes up, from where it is drawn down to the bottom
        /// of that page.
        /// </summary>
        private class MyPartialDrawingInfo
        {
            /// <summary>
            /// Новая высота уже нарисованной части объекта
            /// </summary>
            public float NewHeight;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса
        /// </summary>
        /// <param name="prevObjectRef">Предыдущий печатаемый объект. Относительно его будет осуществляться смещение</param>
        public PrintableTask_GotoNextPage(APrintableTask_R1 prevObjectRef)
            : base(
                true,
                0, 
                0, 
                float.NaN, 
                float.NaN, 
                prevObjectRef)
        {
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
        /// <remarks>
        /// Вызов метода идет из условия, что печатается только 1 страница, а дополнительные страницы генирируются системой
        /// </remarks>
        public override string Draw(Graphics g, int pageNum, PrintedPagePropsInfo pageInfo, RectangleF drawableAreaOnPage, ref object partialDrawingInfo)
        {
            string ErrString = null;

            if (this.m_GlobalRegionForDrawingObject.IsEmpty == true)
            {
                ErrString = "Не задан регион печати объекта";
            }
            else if (this.CanPartialDraw == true)
            {
                SizeF outrageOfArea = new SizeF(pageInfo.PrintableAreaWidth, pageInfo.PrintableAreaHeight);

                MyPartialDrawingInfo tmpInfo = null;
                // Тогда заданный выше регион для рисования на странице можно сдвинуть на страницу printedPageNumber
                //и описать в соответствии с частично отрисовываемым объектом
                if (partialDrawingInfo is MyPartialDrawingInfo)
                {
                    tmpInfo = (MyPartialDrawingInfo)partialDrawingInfo;
                    // On the second call the region takes the height up to the bottom of the page
                    // and the object is marked as printed. The following object therefore starts
                    // on the next page.
                    this.m_GlobalRegionForDrawingObject.Height = tmpInfo.NewHeight;
                    partialDrawingInfo = null;
                    PrintedInPage = pageNum;
                }
                else
                {
                    tmpInfo = new MyPartialDrawingInfo();
                    // On the first call nothing is drawn. The height to the page bottom, plus
                    // 0.10, is stored and handed back as partial state, so the printer calls this
                    // object again.
                    outrageOfArea = new SizeF(m_GlobalRegionForDrawingObject.Width, pageInfo.PrintableArea_GlobalEndY - m_GlobalRegionForDrawingObject.Y);
                    tmpInfo.NewHeight = outrageOfArea.Height + 0.10f;
                    partialDrawingInfo = tmpInfo;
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
        /// <returns></returns>
        public override RectangleF GetGlobalRegionForDrawing(int pageNum, Graphics g, SortedList<int, PrintedPagePropsInfo> _PagesPropsInfo)
        {
            PrintedPagePropsInfo prnPagePropsRef;
            _PagesPropsInfo.TryGetValue(pageNum, out prnPagePropsRef);

            if (prnPagePropsRef == null)
            {
                return RectangleF.Empty;
            }

            // расчитаем размеры и границы объекта печати, если они не заданы
            // объект перехода на следующую страницу по горизонтали растягивается на буквально всю ширину
            float newWidth = prnPagePropsRef.PrintableAreaWidth;

            // объект перехода на следующую страницу по вертикали растягивается на минимальную величину
            float newHeight = 0.10f;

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

                    if (curPosPrnObject.Width == 0f && curPosPrnObject.Height == 0f)
                    {
                        // Предыдущий объект только что печаталася, его региона вывода еще не рассчитывалися, считаем его
                        curPosPrnObject = PrevObjectRef.GetGlobalRegionForDrawing(PrevObjectRef.PrintedInPage, g, _PagesPropsInfo);
                    }

                    // выполняем смещение от предыдущего объекта
                    if (OffsetMode_H == ObjectOffsetMode.PrevObject_NearBy)
                    {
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

            // регистрируем вычисленный регион
            PointF newPos = new PointF(curPosX_GB, curPosY_GB);

            // This overrides the minimal height set earlier: the region is one full printable
            // height plus 0.10. It is always recomputed, unlike the table's grow-only region.
            newHeight = prnPagePropsRef.PrintableAreaHeight + 0.10f;

            return m_GlobalRegionForDrawingObject = new RectangleF(newPos.X, newPos.Y, newWidth, newHeight);
        }
    }
}
