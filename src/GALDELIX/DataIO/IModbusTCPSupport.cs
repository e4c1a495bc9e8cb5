namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство, которому шлюз Modbus TCP передаёт запросы своих клиентов.
    /// </summary>
    internal interface IModbusTCPSupport
    {
        HighPriorityTask GetModbusTcpTransactionTask(object caller, TransactionDoneEventDLG trDoneCallback, byte[] modbusTcpPacket, int dataSize);
    }
}
