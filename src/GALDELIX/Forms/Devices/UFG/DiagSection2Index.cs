namespace GALDELIX.Forms.Devices.UFG
{
    /// <summary>
    /// Ключи строк UfgDiagDataContainer: 10.. поток, 20.. датчики, 30.. прибор, 40.. УЗ датчики
    /// (сводное окно читает их как 10+i, 20+i, 30+i, 40+i).
    /// </summary>
    public enum DiagSection2Index
    {
        Turbulence = 10,
        Profile = 11,
        Symmetry = 12,
        Flow = 13,
        DeltaV = 14,
        MeasurementMediumFlowrate = 15,

        P = 20,
        T = 21,
        DeviceT = 22,
        HDevT = 23,

        DeviceCode = 30,
        GeneratorT = 31,
        PowerSupplyVoltage = 32,
        BatteryChargeLevel = 33,
        AlarmLowBatteryCharge = 34,
        MemoryCondition = 35,
        CorrectnessOfMeasurement = 36,

        AGC_SpoiledCoherence = 40,
        AGC_Max = 41,
        SignalToNoise = 42,
        SOS_ErrorRaysBySpeed = 43,
        US_TooManyErrors = 44,
        US_TooManyPollution = 45,
        SoundSpeed_RErr = 46,
    }
}
