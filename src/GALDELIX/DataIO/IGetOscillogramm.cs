namespace GALDELIX.DataIO
{
    /// <summary>
    /// Устройство, с которого читаются осциллограммы: каскады, каналы и триггеры для выбора на
    /// вкладке "Осциллограммы" и запуск чтения (результат приходит задачей HPTask_GetOscillogramms).
    /// </summary>
    internal interface IGetOscillogramm
    {
        int MaxChannelsPerOscillogramm { get; }

        string[] Cascades { get; }

        string[] GetChannels(string cascadeName);

        string[] GetTriggers(string cascadeName, out string triggersTitle);

        ulong BeginReadOscillogramms(int cascadeIndex, int triggerIndex, uint channelsFlags, object userData);
    }
}
