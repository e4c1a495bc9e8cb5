namespace GALDELIX.DataIO
{
    /// <summary>
    /// Тип канала связи (хранится одним байтом).
    /// </summary>
    public enum IOChannelType : byte
    {
        Undefined = 0,
        SerialPort_RS232,
        SerialPort_RS422,
        LAN,
        Internet,
        Serial_ATModem_CSD,
        IP_ATModem_CSD,
    }
}
