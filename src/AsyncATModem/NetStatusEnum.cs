namespace AsyncATModem
{
    /// <summary>
    /// Регистрация в сети: значения &lt;stat&gt; ответа +CREG (3GPP TS 27.007), их разбирает
    /// Enum.TryParse в ATModem_Generic.ParseAnswer_CREG.
    /// </summary>
    internal enum NetStatusEnum
    {
        Undefined = -1,
        NotRegistered = 0,
        RegInHomeNet = 1,
        Searching = 2,
        RegDenied = 3,
        Unknown = 4,
        RegRoaming = 5
    }
}
