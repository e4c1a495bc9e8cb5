using System.Drawing;
namespace GALDELIX.Forms
{
    // Реализация от класса вывода на печать таблицы вместе с текстом
    // Этот класс может быть применен для 
    // вывода на печать документа состоящего  из таблицы вместе с текстом при помощи текстового поля. 
    // Данный класс не поддерживает разбиение таблицы на части по причине 
    // ограничений, накладываемых объектом таблицы, место которого используется в классе
    // также класс не поддерживает переносы 
    //
    // Конструктор класса получает значения 
    // origWidth - исходная ширина, относительно которой масштабируются размеры
    // tableOffset - смещение относительно левого верхнего угла для таблицы
    // columnsWidth - массив значений ширин колонок
    // cellValues - массив строчных значений для ячеек таблицы
    // textArea - смещение и площадь для размещения текста
    // text - выводимый текст
    //


    internal class PrintableObject_TableAndText : APrintableObject
    {
        readonly float m_OrigWidth;
        float[] m_columnsWidth;        
        string[,] m_cellValuesRef;
        PointF m_TableOffset;
        RectangleF m_TextArea;
        readonly string m_Text;
        public string TableName;
        public PrintableObject_TableAndText(float origWidth, PointF tableOffset, float[] columnsWidth, string[,] cellValues,
                                   RectangleF textArea, string text)
        {
            m_OrigWidth = origWidth;
            m_columnsWidth = new float[columnsWidth.Length];
            columnsWidth.CopyTo(m_columnsWidth, 0);
            m_TableOffset = tableOffset;
            m_cellValuesRef = cellValues;
            m_TextArea = textArea;
            m_Text = text;
        }

        public override float DrawObject(bool drawEnable, int pageNumber, float objectY, 
            RectangleF pageBorders, Graphics gr, ref int nextPrnObjectOffset)
        {
            float zoomMultipler = pageBorders.Width / m_OrigWidth;

            PointF tableOffset = new PointF(m_TableOffset.X * zoomMultipler, m_TableOffset.Y * zoomMultipler);

            float fontSize = 12 * zoomMultipler;

            Font fnt = new Font("Times New Roman", fontSize);
            var rowHeightBase = fnt.Height + 4 * 
                zoomMultipler;

            var tableHeight = rowHeightBase * m_cellValuesRef.GetLength(0);

            var penBase = new Pen(Color.Black);
            var brushBase = new SolidBrush(penBase.Color);

            if (drawEnable)
            {
                var x = pageBorders.X + tableOffset.X;
                var curY = objectY + tableOffset.Y;
                if (!string.IsNullOrEmpty(TableName))
                {
                    gr.DrawString(TableName, fnt, brushBase, x, curY);
                    curY += rowHeightBase;
                }

                var curX = x;

                float tableWidth = 0;

                for (int indC = 0; indC < m_columnsWidth.Length; indC++)
                {
                    tableWidth += m_columnsWidth[indC] * zoomMultipler;
                }

                RectangleF tableDimensions = new RectangleF(x, curY, tableWidth, tableHeight);

                for (int indR = 0; indR <= m_cellValuesRef.GetLength(0); indR++)
                {
                    gr.DrawLine(penBase, tableDimensions.X, 
                        curY + indR * rowHeightBase, tableDimensions.X + tableDimensions.Width, 
                        curY + indR * rowHeightBase);
                }
                for (int indC = 0; indC < m_columnsWidth.Length; indC++)
                {
                    gr.DrawLine(penBase, curX,
                        curY,
                        curX,
                        curY + tableDimensions.Height);
                    curX += m_columnsWidth[indC] * zoomMultipler;
                }
                gr.DrawLine(penBase, curX, curY, 
                    curX, curY + tableDimensions.Height);

                StringFormat sfTb = new StringFormat();
                sfTb.Alignment = StringAlignment.Center;
                sfTb.LineAlignment = StringAlignment.Center;
                for (int indR = 0; indR < m_cellValuesRef.GetLength(0); indR++)
                {
                    curX = tableDimensions.X;
                    for (int indC = 0; indC < m_cellValuesRef.GetLength(1); indC++)
                    {
                        RectangleF rcF = new RectangleF(curX, curY, 
                            m_columnsWidth[indC] * zoomMultipler, rowHeightBase);
                        gr.DrawString(m_cellValuesRef[indR, indC], fnt, brushBase, rcF, sfTb);
                        curX += m_columnsWidth[indC] * zoomMultipler;
                    }
                    curY += rowHeightBase;
                }

                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                // The text rectangle is positioned from objectY, not from the table offset, so the
                // text does not move when a caption is present.
                var rcF2 = new RectangleF(pageBorders.X + m_TextArea.X * zoomMultipler,
                    objectY + m_TextArea.Y * zoomMultipler,
                    m_TextArea.Width * zoomMultipler, m_TextArea.Height * zoomMultipler);
                gr.DrawString(m_Text, fnt, brushBase, rcF2, sf);
            }

            // The height compares the scaled text-area height with the scaled table height. The
            // larger of the two decides the next Y.
            objectY = objectY +
                      (tableHeight > m_TextArea.Height * zoomMultipler ? tableHeight : m_TextArea.Height * zoomMultipler);

            // The caption row is added even though drawing placed it within the table offset. This
            // keeps the measured and drawn heights equal.
            if (!string.IsNullOrEmpty(TableName))
            {
                objectY += rowHeightBase;
            }

            return objectY;
        }
    }
}
