namespace GALDELIX.DataIO
{
    /// <summary>
    /// Коды исключений Modbus (второй байт ответа с установленным старшим битом кода функции).
    /// Коды 0x10..0x12 - собственные коды приборов.
    /// </summary>
    internal enum ModBusError : byte
    {
        None = 0x00,
        IllegalFunction = 0x01,
        IllegalDataAddress = 0x02,
        IllegalDataValue = 0x03,
        SlaveDeviceFailure = 0x04,
        Acknowledge = 0x05,
        SlaveDeviceBusy = 0x06,
        MemoryParityError = 0x08,
        GatewayPathUnavailable = 0x0A,
        GatewayTargetDeviceFailedToRespond = 0x0B,
        ArchiveRecordNotExist = 0x10,
        OneTimePwdTimeIsOut = 0x11,
        SlaveDeviceIsInBootMode = 0x12,
        Undefined = 0xFF,
    }
}
