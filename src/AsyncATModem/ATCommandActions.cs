namespace AsyncATModem
{
    /// <summary>
    /// Действие с AT-командой: "=?" (допустимые значения), "?" (чтение), "=значение" (запись).
    /// </summary>
    internal enum ATCommandActions
    {
        ReadAvailables,
        ReadValue,
        WriteValue
    }
}
