namespace GALDELIX.Forms
{
    /// <summary>
    /// Привязка объекта печати по одной оси: к области печати страницы или к предыдущему объекту.
    /// </summary>
    internal enum ObjectOffsetMode
    {
        /// <summary>От начала области печати</summary>
        BeginPrnArea,
        /// <summary>По центру области печати</summary>
        CenterPrnArea,
        /// <summary>Прижат к концу области печати</summary>
        EndPrnArea,
        /// <summary>От начала предыдущего объекта</summary>
        PrevObject_Near,
        /// <summary>Сразу за дальним краем предыдущего объекта</summary>
        PrevObject_Far,
        /// <summary>То же, что PrevObject_Far (так его называют таблица и переход на новую страницу)</summary>
        PrevObject_NearBy = PrevObject_Far
    }
}
