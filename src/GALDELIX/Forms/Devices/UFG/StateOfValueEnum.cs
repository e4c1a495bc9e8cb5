namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Оценка диагностического значения (цвет и текст на вкладке "Диагностика").
    /// </summary>
    public enum StateOfValueEnum
    {
        Undefined = 0,
        OK,
        Warning,
        Alarm,
        Off,
        Fail,
        On,
    }
}
