/*
 * Read-only contract that a diagnostics view pulls UFG meter data from, with nothing settable. It
 * exposes per-ray arrays, scalar gas and device readings, alarm and warning codes paired with
 * flag-text arrays, and health states as StateOfValueEnum or nullable values. Three methods start
 * the speed-of-sound calculation and return per-ray dB values.
 */
using System;
using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Диагностические данные УЗ расходомера UFG (ВР-20 и его ИСП) для вкладки "Диагностика",
    /// сводного окна и расширенной диагностики.
    /// </summary>
    internal interface IUfgDiagnosticData
    {
        int C_MaxRaysQuantity { get; }
        /// <summary>
        /// The mask is an int, so at most 32 bits can carry per-ray flags.
        /// </summary>
        int AvailableRaysMask { get; }
        Byte[] ChannelsStatuses { get; }
        uint[] vis_rayCommonStatuses { get; }
        string[] vis_rayCommonStatusesFlags { get; }
        UInt16[] vis_rayAgcIndexes { get; }
        float[] vis_raySpeeds { get; }
        float[] vis_flowSpeeds { get; }
        float[] vis_snrValues { get; }
        float[] vis_PercOfErrors { get; }

        float vis_FirstGain_RG { get; }
        float vis_Criteria_1 { get; }
        float vis_Criteria_2 { get; }
        int vis_SOSErrorRaysMask { get; }

        float vis_AbsPressure_MPa { get; }
        float vis_Temperature_C { get; }

        /// <summary>
        /// Each code and mask is a raw uint, and the string arrays below carry flag text alongside
        /// it.
        /// </summary>
        uint vis_AlarmCode { get; }
        uint vis_AlarmsMask { get; }
        uint vis_WarningCode { get; }
        string[] vis_AlarmCodeFlagsImpl { get; }
        string[] vis_WarningCodeFlagsImpl { get; }

        /// <summary>
        /// Nullable sensor results add a third state besides true and false, which callers must
        /// handle before reading the value.
        /// </summary>
        bool? vis_Sensor_T_IsOK { get; }
        bool? vis_Sensor_P_IsOK { get; }

        StateOfValueEnum vis_US_TooManyErrors { get; }
        StateOfValueEnum vis_US_TooManyPollution { get; }
        StateOfValueEnum vis_ADC_OK { get; }
        StateOfValueEnum vis_ExtMemory_OK { get; }
        StateOfValueEnum vis_StateOfZc { get; }
        StateOfValueEnum vis_Bat_LowVoltage { get; }
        StateOfValueEnum vis_Bat_LowCharge { get; }

        float vis_SpeedOfSound_Meas { get; }
        float vis_SpeedOfSound_Calc { get; }
        float vis_SpeedOfSound_RErr { get; }

        StateOfValueEnum vis_FlowRate_State { get; }
        StateOfValueEnum vis_FlowSpeed_State { get; }
        StateOfValueEnum vis_SoundSpeed_State { get; }
        StateOfValueEnum vis_Temperature_State { get; }
        StateOfValueEnum vis_Pressure_State { get; }

        float DeviceT { get; }
        float SupplyVoltage { get; }
        /// <summary>
        /// Unlike the other device readings, the battery level is nullable, so display code must
        /// cope with it being absent.
        /// </summary>
        int? BatteryLevel { get; }
        float FlowProfile { get; }
        float FlowSymmetry { get; }
        float FlowSwirl { get; }

        /// <summary>
        /// Запуск расчёта скорости звука по составу газа (для сравнения с измеренной).
        /// </summary>
        bool vis_BeginInit_SpeedOfSoundCalculator();

        /// <summary>
        /// AGC comes back as float and SNR as double, so mixing the two widens to double.
        /// </summary>
        float GetAgcValue_DB(int index);

        double GetSnrValue_DB(int rayIndex);
    }
}
