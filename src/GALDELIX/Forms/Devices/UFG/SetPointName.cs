namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Диагностические величины, для которых заданы уставки.
    /// </summary>
    public enum SetPointName
    {
        Profile,
        Symmetry,
        Turbulence,
        Sound,
        FlowSpeed,
        Voltage,
        Battery,
        SignalNoise,
        DeviceT,
        SoundSpeedCheck,
    }
}
