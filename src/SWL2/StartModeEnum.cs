namespace SWL2
{
    /// <summary>
    /// Режим запуска: какие семейства устройств доступны программе.
    /// </summary>
    internal enum StartModeEnum
    {
        /// <summary> Совместимость с UFG: только семейство UFG </summary>
        CompatibleUFG,
        /// <summary> Только преобразователи </summary>
        UformerOnly,
    }
}
