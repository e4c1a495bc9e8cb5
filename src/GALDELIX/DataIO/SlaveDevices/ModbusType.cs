namespace GALDELIX.DataIO.SlaveDevices
{
    /// <summary>
    /// Вид кадра Modbus, которым прибор обменивается с программой
    /// </summary>
    internal enum ModbusType
    {
        /// <summary>
        /// Кадр RTU: адрес, PDU, CRC-16
        /// </summary>
        ModbusRTU,
        /// <summary>
        /// Кадр TCP: заголовок MBAP, PDU
        /// </summary>
        ModbusTCP,
        /// <summary>
        /// По типу канала связи: TCP для LAN и Internet, RTU для остальных
        /// </summary>
        AutoSelect,
    }

    /// <summary>
    /// Вид протокола, с которым создаётся прибор (начальное значение ModbusProtocol)
    /// </summary>
    internal enum MODBUS_PROTOCOL_VER
    {
        MODBUS_RTU = 0,
        MODBUS_TCP = 1,
    }
}
