namespace GALDELIX.Forms
{
    /// <summary>
    /// Интерфейс для печати объектов
    /// </summary>
    internal abstract class APrintableObject
    {
        /// <summary>
        /// Объект задачи печати
        /// </summary>
        /// <param name="drawEnable">true - выполняется рисование объекта. false - выполняется расчет параметров объекта без вывода</param>
        /// <param name="curY">Текущее Y смещение вывода объекта</param>
        /// <param name="pageBorders">Ограничивающий регион вывода, за который Y смещение не должно выходить вниз</param>
        /// <param name="gr">Используемая графика для печати</param>
        /// <param name="nextPrnObjectOffset">Ограничевает смещение для следующего объекта печати объекта. В частности, если текст объект, задает высоту строки</param>
        /// <returns>Y смещение в пределах заданной страницу вывода после рисования объекта, меньшее чем ограничивающий регион вывода, за который Y смещение не должно выходить вниз</returns>
        public abstract float DrawObject(bool drawEnable, int pageNumber, float curY, System.Drawing.RectangleF pageBorders, System.Drawing.Graphics gr, ref int nextPrnObjectOffset);
    }
}
