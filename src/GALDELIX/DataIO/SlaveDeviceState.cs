namespace GALDELIX.DataIO
{
    /// <summary>
    /// Состояние ведомого устройства по результатам обмена.
    /// </summary>
    public enum SlaveDeviceState
    {
        Undefined = 0,
        NotConnected,
        Ready_AllOK,
        ReadyWithProtoExcep,
        ReadyWithIOWarning,
        Ready_NoAnswer,
        Ready_DamageErr,
        FailedToRespond,
    }
}
