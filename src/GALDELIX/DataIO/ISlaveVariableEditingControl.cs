namespace GALDELIX.DataIO
{
    /// <summary>
    /// Окно (элемент) просмотра и правки значения одной переменной.
    /// </summary>
    internal interface ISlaveVariableEditingControl
    {
        ASlaveVariable SlaveVar { get; }
        object M_NewValueObj { get; }
        bool M_WriteNow { get; set; }
    }
}
