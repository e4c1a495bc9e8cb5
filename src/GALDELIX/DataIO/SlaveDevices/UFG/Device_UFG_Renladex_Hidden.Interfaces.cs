/*
 * Turns the device's polled user-form variables into per-ray diagnostic data for a diagnostic
 * control, and also supplies settings groups and event-archive read tasks. After each completed
 * transaction, Process_LoadResultOfDoneAUTransaction copies every auto-updated variable into
 * m_UserControlVarsValues, keyed by short name. It then rebuilds m_UfgDiagnosticData from that
 * copy and redraws the control. The IUfgDiagnosticData getters read m_UfgDiagnosticData, so they
 * report the state of the last load. The control is created by CreateAndGetCustomControls and
 * released by Process_CloseAndDisposeControls or Dispose. Settings use
 * GetIdentifierOfSettingsDB_Text to cache the ray count and offset, and
 * GetVariablesByIdentifierOfSettingsDB filters groups by the resulting ray mask.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    #region class: Device_UFG_Renladex_Hidden

    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData, ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3
    {

        #region Поля

        /// <summary>
        /// Start addresses of the packed oscillogram area; the field with the _399 suffix is the
        /// alternative address that goes with m_OscillPoints_399.
        /// </summary>
        protected static readonly uint m_OscPackedBeginAddress = 0x00034000;
        protected static readonly uint m_OscPackedBeginAddress_399 = 0x0003A000;

        /// <summary>
        /// Oscillogram point counts matching the two start addresses above; the _399 count is twice
        /// the other.
        /// </summary>
        protected static readonly int m_OscillPoints = 4000;
        protected static readonly int m_OscillPoints_399 = 8000;

        /// <summary>
        /// Short names used as keys into m_UserControlVarsValues and for GetVariableRefByShortName;
        /// they must match the AutoUpdateOptions.ShortName of the polled variables exactly, or
        /// lookups return null and the load falls back to NaN or 0.
        /// </summary>
        internal static readonly string     C_ShortName_NumOfChannels = "Количество лучей";
        internal static readonly string     C_ShortName_OffestOfChannels = "Смещение лучей";
        internal static readonly string     C_ShortName_FirstGainRg = "Номинал резистора Rg";
        internal static readonly string     C_ShortName_SOSErrorsRaysMask = "Маска ошибок по лучам по критерию (2)";
        internal static readonly string     C_ShortName_Criteria_1 = "Критерий (предупр.) отношения Vзв по лучам к Vзв,ср";
        internal static readonly string     C_ShortName_Criteria_2 = "Критерий (авария) отношения Vзв по лучам к Vзв,ср";
        /// <summary>
        /// Prefixes to which the 1-based ray number is appended by concatenation; ray index 2 gives
        /// "SRF_3" and "PercOfErrorsBcw_3".
        /// </summary>
        internal static readonly string     C_ShortName_CommonStatuses_Frw = "SRF_";
        internal static readonly string     C_ShortName_CommonStatuses_Bcw = "SRB_";
        internal static readonly string     C_ShortName_PercOfErrors_Frw = "PercOfErrorsFwd_";
        internal static readonly string     C_ShortName_PercOfErrors_Bcw = "PercOfErrorsBcw_";
        /// <summary>
        /// Format strings whose {0} receives the 1-based ray number through string.Format; ray
        /// index 0 gives "Кару_1" and "SNR_1пр".
        /// </summary>
        internal static readonly string     C_ShortName_SoundSpeeds = "Ʋ{0}(звук), м/с";
        internal static readonly string     C_ShortName_FlowSpeeds = "Ʋ{0}(поток), м/с";
        internal static readonly string     C_ShortName_AgcIndex = "Кару_{0}";
        internal static readonly string     C_ShortName_SNR = "SNR_{0}";
        internal static readonly string     C_ShortName_AgcIndex_F = "Кару_{0}пр";
        internal static readonly string     C_ShortName_SNR_F = "SNR_{0}пр";
        internal static readonly string     C_ShortName_AgcIndex_B = "Кару_{0}об";
        internal static readonly string     C_ShortName_SNR_B = "SNR_{0}об";
        internal static readonly string     C_ShortName_SoundSpeed_Meas = "Ʋзв, м/с";
        internal static readonly string     C_ShortName_FlowSpeed_Meas = "Ʋпот, м/с";
        internal static readonly string     C_ShortName_Temper = "Температура, °C";
        internal static readonly string     C_ShortName_PressureA = "Давление, МПа";
        internal static readonly string     C_ShortName_AlarmsFlags = "Флаги тревог";

        /// <summary>
        /// Short aliases for the value-type enums of the float, integer and enum variables.
        /// </summary>
        private static readonly SlaveVar_Float.ValueTypes    S_Float32Type = SlaveVar_Float.ValueTypes.Float32;
        private static readonly SlaveVar_Float.ValueTypes    S_Float64Type = SlaveVar_Float.ValueTypes.Float64;

        private static readonly SlaveVar_Integer.ValueTypes  S_UInt32Type = SlaveVar_Integer.ValueTypes.UInt32;
        private static readonly SlaveVar_Integer.ValueTypes  S_Int32Type = SlaveVar_Integer.ValueTypes.Int32;
        private static readonly SlaveVar_Integer.ValueTypes  S_UInt16Type = SlaveVar_Integer.ValueTypes.UInt16;
        private static readonly SlaveVar_Integer.ValueTypes  S_Int16Type = SlaveVar_Integer.ValueTypes.Int16;

        private static readonly SlaveVar_Enums.ValueTypes    S_Enum_UInt16Type = SlaveVar_Enums.ValueTypes.E_UInt16;

        /// <summary>
        /// Shared variable init options: word-sized segment cells with the listed byte orders for
        /// each value width.
        /// </summary>
        protected static readonly SlaveVariableInitOptions   m_InitOptions_Reg = new SlaveVariableInitOptions(SegmentCellType.Word, BytesOrder.BE2_21, BytesOrder.BE4_4321, BytesOrder.BE8_87654321);

        #endregion

        /// <summary>
        /// The only event archive type offered; EventArchives exposes it only when the firmware
        /// version is at least C_VERSION_250.
        /// </summary>
        protected static readonly EventTypeEnum[]           m_SupportedEvents = new EventTypeEnum[] { EventTypeEnum.Changes_ByDateTime };

        #region Поля

        /// <summary>
        /// Holds integer switch variables and float value variables for the debug Qwr, QwrCorr, T
        /// and Pabs quantities; the constructor calls Clear to reset the references.
        /// </summary>
        internal class ContainerFor_DebugQTP
        {
            internal SlaveVar_Integer        Debug_Qwr_On;
            internal SlaveVar_Integer        Debug_QwrCorr_On;
            internal SlaveVar_Integer        Debug_T_On;
            internal SlaveVar_Integer        Debug_Pabs_On;

            internal SlaveVar_Float          DebugValues_Qwr;

            internal SlaveVar_Float          DebugValues_QwrCorr;
            internal SlaveVar_Float          DebugValues_T;
            internal SlaveVar_Float          DebugValues_Pabs;

            internal ContainerFor_DebugQTP()
            {
                Clear();
            }
            internal void Clear()
            {
                Debug_Qwr_On = null;
                Debug_T_On = null;
                Debug_Pabs_On = null;

                DebugValues_Qwr = null;
                DebugValues_T = null;
                DebugValues_Pabs = null;
            }

            internal void Init(ref uint curPackedAddr, string parentGrpName, int ver, bool writeEnabled)
            {
            }

        }

        #endregion

        #region IUfgDiagnosticData

        /// <summary>
        /// Pass-through getters that return the matching fields of m_UfgDiagnosticData as filled by
        /// the last load; arrays are handed out by reference, so callers see later in-place writes
        /// to them.
        /// </summary>
        int IUfgDiagnosticData.C_MaxRaysQuantity { get { return C_MaxRaysQuantity; } }
        int IUfgDiagnosticData.AvailableRaysMask { get { return m_UfgDiagnosticData.AvailableRaysMask; } }
        byte[] IUfgDiagnosticData.ChannelsStatuses { get { return m_UfgDiagnosticData.vis_ChannelsStatuses; } }
        uint[] IUfgDiagnosticData.vis_rayCommonStatuses { get { return m_UfgDiagnosticData.vis_rayCommonStatuses; } }
        string[] IUfgDiagnosticData.vis_rayCommonStatusesFlags { get { return m_UfgDiagnosticData.vis_rayCommonStatusesFlags; } }
        ushort[] IUfgDiagnosticData.vis_rayAgcIndexes { get { return m_UfgDiagnosticData.vis_rayAgcIndexes; } }
        float[] IUfgDiagnosticData.vis_raySpeeds { get { return m_UfgDiagnosticData.vis_raySpeeds; } }
        float[] IUfgDiagnosticData.vis_flowSpeeds { get { return m_UfgDiagnosticData.vis_flowSpeeds; } }
        float[] IUfgDiagnosticData.vis_snrValues { get { return m_UfgDiagnosticData.vis_snrValues; } }
        float IUfgDiagnosticData.vis_FirstGain_RG { get { return m_UfgDiagnosticData.vis_FirstGain_RG; } }
        float IUfgDiagnosticData.vis_Criteria_1 { get { return m_UfgDiagnosticData.vis_Criteria_1; } }
        float IUfgDiagnosticData.vis_Criteria_2 { get { return m_UfgDiagnosticData.vis_Criteria_2; } }
        int IUfgDiagnosticData.vis_SOSErrorRaysMask { get { return m_UfgDiagnosticData.vis_SOSErrorRaysMask; } }
        float IUfgDiagnosticData.vis_AbsPressure_MPa { get { return m_UfgDiagnosticData.vis_PressureA; } }
        float IUfgDiagnosticData.vis_Temperature_C { get { return m_UfgDiagnosticData.vis_Temper; } }
        uint IUfgDiagnosticData.vis_AlarmCode { get { return m_UfgDiagnosticData.m_vis_AlarmCode; } }
        /// <summary>
        /// Все биты кода тревог учитываются.
        /// </summary>
        uint IUfgDiagnosticData.vis_AlarmsMask { get { return uint.MaxValue; } }
        uint IUfgDiagnosticData.vis_WarningCode { get { return m_UfgDiagnosticData.m_vis_WarningCode; } }
        /// <summary>
        /// Flag labels come from the variable with the alarms short name; null if there is no such
        /// variable or it is not a SlaveVar_Flags.
        /// </summary>
        string[] IUfgDiagnosticData.vis_AlarmCodeFlagsImpl
        {
            get
            {
                SlaveVar_Flags flagsVar = auto_UserFormVariables.GetVariableRefByShortName(C_ShortName_AlarmsFlags) as SlaveVar_Flags;
                return (flagsVar != null) ? flagsVar.FlagValuesArray : null;
            }
        }
        /// <summary>
        /// No warning flag labels are provided.
        /// </summary>
        string[] IUfgDiagnosticData.vis_WarningCodeFlagsImpl { get { return null; } }

        /// <summary>
        /// Без подключённых датчиков P,T - null; иначе T прочитана и биты 0..1 кода тревог сброшены.
        /// </summary>
        bool? IUfgDiagnosticData.vis_Sensor_T_IsOK
        {
            get
            {
                // m_SensorsPTavailable is set from the alarm value during load; while it is false
                // the sensor state is reported as unknown (null) rather than failed.
                if (!m_UfgDiagnosticData.m_SensorsPTavailable)
                    return null;
                // Both a readable value and clear alarm bits 0..1 are required; for example T =
                // 20.5 with alarm code 0x00000002 gives false, because bit 1 lies inside mask 0x3.
                return !float.IsNaN(m_UfgDiagnosticData.vis_Temper) && ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00000003u) == 0);
            }
        }

        bool? IUfgDiagnosticData.vis_Sensor_P_IsOK
        {
            get
            {
                // Same rule as the temperature check, using pressure and alarm bits 2..3 (mask
                // 0xC).
                if (!m_UfgDiagnosticData.m_SensorsPTavailable)
                    return null;
                return !float.IsNaN(m_UfgDiagnosticData.vis_PressureA) && ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x0000000Cu) == 0);
            }
        }

        /// <summary>
        /// Бит 0x20 статусов: имеются отключенные лучи.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_US_TooManyErrors
        {
            get
            {
                return ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00000020u) != 0) ? StateOfValueEnum.Alarm : StateOfValueEnum.OK;
            }
        }

        /// <summary>
        /// Признака Zc у ИСП нет.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_StateOfZc { get { return StateOfValueEnum.Off; } }

        /// <summary>
        /// The measured value is refreshed from the sound-speed variable at load time and keeps its
        /// previous value when that variable is missing.
        /// </summary>
        float IUfgDiagnosticData.vis_SpeedOfSound_Meas { get { return m_UfgDiagnosticData.SpeedOfSound_Meas; } }
        float IUfgDiagnosticData.vis_SpeedOfSound_Calc { get { return m_UfgDiagnosticData.SpeedOfSound_Calc; } }

        /// <summary>
        /// Относительное отклонение расчётной скорости звука от измеренной, %.
        /// </summary>
        float IUfgDiagnosticData.vis_SpeedOfSound_RErr
        {
            get
            {
                // Example: meas 400 and calc 404 give 100*4/400 = 1.00 %; a zero or NaN input
                // returns NaN instead of dividing by zero.
                float meas = m_UfgDiagnosticData.SpeedOfSound_Meas;
                float calc = m_UfgDiagnosticData.SpeedOfSound_Calc;
                if (float.IsNaN(meas) || float.IsNaN(calc) || meas == 0 || calc == 0)
                    return float.NaN;
                return (float)Math.Round(100 * (calc - meas) / meas, 2);
            }
        }

        /// <summary>
        /// Пределов расхода и скорости потока у ИСП нет.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_FlowRate_State { get { return StateOfValueEnum.Undefined; } }
        StateOfValueEnum IUfgDiagnosticData.vis_FlowSpeed_State { get { return StateOfValueEnum.Undefined; } }

        /// <summary>
        /// Бит 0x800 статусов: отклонение скорости звука одного из лучей от средней.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_SoundSpeed_State
        {
            get
            {
                // This bit is reported as Fail, not Alarm, unlike the other alarm-bit properties.
                return ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00000800u) != 0) ? StateOfValueEnum.Fail : StateOfValueEnum.OK;
            }
        }

        /// <summary>
        /// Состава газа у ИСП нет: расчёт скорости звука не запускается.
        /// </summary>
        bool IUfgDiagnosticData.vis_BeginInit_SpeedOfSoundCalculator()
        {
            return false;
        }

        /// <summary>
        /// Each of these hardware checks maps one alarm code bit to Alarm when set and OK when
        /// clear.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_US_TooManyPollution
        {
            get
            {
                return ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00000040u) != 0) ? StateOfValueEnum.Alarm : StateOfValueEnum.OK;
            }
        }

        StateOfValueEnum IUfgDiagnosticData.vis_ADC_OK
        {
            get
            {
                return ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00004000u) != 0) ? StateOfValueEnum.Alarm : StateOfValueEnum.OK;
            }
        }

        StateOfValueEnum IUfgDiagnosticData.vis_ExtMemory_OK
        {
            get
            {
                return ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00008000u) != 0) ? StateOfValueEnum.Alarm : StateOfValueEnum.OK;
            }
        }

        /// <summary>
        /// Battery states are not reported: both properties return Undefined.
        /// </summary>
        StateOfValueEnum IUfgDiagnosticData.vis_Bat_LowVoltage
        {
            get { return StateOfValueEnum.Undefined; }
        }

        StateOfValueEnum IUfgDiagnosticData.vis_Bat_LowCharge
        {
            get { return StateOfValueEnum.Undefined; }
        }

        StateOfValueEnum IUfgDiagnosticData.vis_Temperature_State
        {
            get
            {
                // Off when the sensors are not available (vis_Sensor_T_IsOK is null); otherwise
                // only alarm bits 0..1 decide, so a NaN temperature with clear bits still gives
                // OK.
                StateOfValueEnum retvalue = StateOfValueEnum.Off;
                if (((IUfgDiagnosticData)this).vis_Sensor_T_IsOK != null)
                {
                    retvalue = ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x00000003u) == 0)
                                    ? StateOfValueEnum.OK : StateOfValueEnum.Alarm;
                }
                return retvalue;
            }
        }

        StateOfValueEnum IUfgDiagnosticData.vis_Pressure_State
        {
            get
            {
                // Same as temperature plus a lower bound: pressure below -0.086 gives Alarm, and a
                // NaN pressure also gives Alarm because any comparison with NaN is false.
                StateOfValueEnum retvalue = StateOfValueEnum.Off;
                if (((IUfgDiagnosticData)this).vis_Sensor_P_IsOK != null)
                {
                    retvalue = ((m_UfgDiagnosticData.m_vis_AlarmCode & 0x0000000Cu) == 0
                                && m_UfgDiagnosticData.vis_PressureA >= -0.086f)
                                    ? StateOfValueEnum.OK : StateOfValueEnum.Alarm;
                }
                return retvalue;
            }
        }

        /// <summary>
        /// Profile, symmetry, swirl, device temperature, supply voltage and battery level are not
        /// provided and return NaN or null.
        /// </summary>
        float IUfgDiagnosticData.FlowProfile { get { return float.NaN; } }
        float IUfgDiagnosticData.FlowSymmetry { get { return float.NaN; } }
        float IUfgDiagnosticData.FlowSwirl { get { return float.NaN; } }
        float IUfgDiagnosticData.DeviceT { get { return float.NaN; } }
        float IUfgDiagnosticData.SupplyVoltage { get { return float.NaN; } }
        int? IUfgDiagnosticData.BatteryLevel { get { return null; } }
        float[] IUfgDiagnosticData.vis_PercOfErrors { get { return m_UfgDiagnosticData.m_vis_PercOfErrors; } }

        /// <summary>
        /// Converts a ray's AGC index to decibels through one of two lookup tables in
        /// UserControl_RenladexDevice_v2; an index at or past the end of the chosen table gives
        /// NaN.
        /// </summary>
        float IUfgDiagnosticData.GetAgcValue_DB(int index)
        {
            float retvalue = float.NaN;

            // Without a positive Rg (NaN, zero or negative) the first table gives the value
            // directly, with no gain term added.
            if (float.IsNaN(m_UfgDiagnosticData.vis_FirstGain_RG) || m_UfgDiagnosticData.vis_FirstGain_RG <= 0)
            {
                retvalue = ((int)m_UfgDiagnosticData.vis_rayAgcIndexes[index] < UserControl_RenladexDevice_v2.S_AgcValuesByIndex.Length)
                            ? UserControl_RenladexDevice_v2.S_AgcValuesByIndex[(int)m_UfgDiagnosticData.vis_rayAgcIndexes[index]]
                            : float.NaN;
            }
            else
            {
                retvalue = ((int)m_UfgDiagnosticData.vis_rayAgcIndexes[index] < UserControl_RenladexDevice_v2.S_AgcValuesByIndex_2.Length)
                                ? UserControl_RenladexDevice_v2.S_AgcValuesByIndex_2[(int)m_UfgDiagnosticData.vis_rayAgcIndexes[index]]
                                : float.NaN;

                // With Rg set, a gain term is added: for Rg = 1000, 100*(1+50000/1000) = 5100 and
                // 20*log10(5100) ≈ 74.15 dB; for Rg = 50000 the term is 20*log10(200) ≈ 46.02 dB.
                if (!float.IsNaN(retvalue))
                    retvalue += (float)(20.0 * Math.Log10(100f * (1f + 50000f / m_UfgDiagnosticData.vis_FirstGain_RG)));
            }
            return retvalue;
        }

        /// <summary>
        /// Converts a ray's linear SNR to decibels as 20*log10(snr); NaN or values below 1 give
        /// NaN, so a result is never negative. Example: 100 gives 40 dB and 0.5 gives NaN.
        /// </summary>
        double IUfgDiagnosticData.GetSnrValue_DB(int rayIndex)
        {
            double retvalue = double.NaN;
            if (!double.IsNaN(m_UfgDiagnosticData.vis_snrValues[rayIndex]) && m_UfgDiagnosticData.vis_snrValues[rayIndex] >= 1f)
            {
                retvalue = 20.0 * Math.Log10(m_UfgDiagnosticData.vis_snrValues[rayIndex]);
            }
            return retvalue;
        }

        /// <summary>
        /// Reads an integer from the last snapshot. A boxed long is returned as is, and a string is
        /// parsed as decimal or, with a 0x/0X prefix, as hex. A missing key, a null entry, a double
        /// or an unparsable string gives null.
        /// </summary>
        private long? GetUserControlVarValueI64_ByName(string shortVarName)
        {
            long? retvalue = null;
            object tmpObjTag;
            if (m_UserControlVarsValues.TryGetValue(shortVarName, out tmpObjTag))
            {
                if (tmpObjTag is long)
                {
                    retvalue = (long)tmpObjTag;
                }
                else if (tmpObjTag is string)
                {
                    string strValue = (string)tmpObjTag;
                    NumberStyles numStyles = NumberStyles.Integer;
                    // The prefix is stripped only when the text is longer than two characters, so
                    // "0x" alone is parsed as decimal and fails; "0x1F" becomes "1F" and parses to
                    // 31.
                    if (strValue.Length > 2 && strValue[0] == '0' && (strValue[1] == 'x' || strValue[1] == 'X'))
                    {
                        strValue = strValue.Substring(2);
                        numStyles = NumberStyles.HexNumber;
                    }
                    long parsedValue;
                    if (long.TryParse(strValue, numStyles, NumberFormatInfo.InvariantInfo, out parsedValue))
                        retvalue = parsedValue;
                }
            }
            return retvalue;
        }

        /// <summary>
        /// Returns the snapshot value only when it is boxed as double; entries stored as long,
        /// string or null give null, so integer variables cannot be read through this helper.
        /// </summary>
        private double? GetUserControlVarValueF64_ByName(string shortVarName)
        {
            double? retvalue = null;
            object tmpObjTag;
            if (m_UserControlVarsValues.TryGetValue(shortVarName, out tmpObjTag) && tmpObjTag is double)
            {
                retvalue = (double)tmpObjTag;
            }
            return retvalue;
        }

        /// <summary>
        /// Reuses the existing diagnostic control unless it is disposed or disposing, in which case
        /// a new one is built around this device; the result holds a single container titled
        /// "Диагностика".
        /// </summary>
        IList<DeviceSpecialFormContainer> ISpecificVisualizations_v2.CreateAndGetCustomControls()
        {
            if (m_Visualization_Uctrl_1 != null)
            {
                if (m_Visualization_Uctrl_1.IsDisposed || m_Visualization_Uctrl_1.Disposing || m_Visualization_Uctrl_1.IsDisposed)
                    m_Visualization_Uctrl_1 = null;
            }
            if (m_Visualization_Uctrl_1 == null)
            {
                m_Visualization_Uctrl_1 = new UserControl_RenladexDevice_v2(this);
            }

            return new DeviceSpecialFormContainer[]
            {
                new DeviceSpecialFormContainer(m_Visualization_Uctrl_1, "Диагностика", S_DiagnosticIconImage_Raw)
            };
        }

        /// <summary>
        /// The control disposes itself via Disposing_InvokeImpl, and the reference is dropped so
        /// the next CreateAndGetCustomControls builds a fresh one.
        /// </summary>
        void ISpecificVisualizations_v2.Process_CloseAndDisposeControls()
        {
            if (m_Visualization_Uctrl_1 != null)
            {
                m_Visualization_Uctrl_1.Disposing_InvokeImpl();
                m_Visualization_Uctrl_1 = null;
            }
        }

        /// <summary>
        /// Runs after each completed transaction. In a ready state it copies the variables into the
        /// snapshot, rebuilds m_UfgDiagnosticData and refreshes a live control. In any other state
        /// it only marks the control NotConnected, and the diagnostic data keep their previous
        /// values.
        /// </summary>
        void ISpecificVisualizations_v2.Process_LoadResultOfDoneAUTransaction(AUTransactionCompletedEventArgs trDoneData, bool withUserControl)
        {
            if (withUserControl && m_Visualization_Uctrl_1 != null)
            {
                // A disposed control is not updated; if the transaction also did not update the
                // user variables there is nothing to load, so the method returns early.
                if (m_Visualization_Uctrl_1.IsDisposed || m_Visualization_Uctrl_1.Disposing || m_Visualization_Uctrl_1.IsDisposed)
                {
                    if (!trDoneData.Updated_Users)
                        return;
                    withUserControl = false;
                }
            }
            else
                withUserControl = false;

            if (DeviceState == SlaveDeviceState.Ready_AllOK
                || DeviceState == SlaveDeviceState.ReadyWithProtoExcep)
            {
                if (withUserControl)
                    m_Visualization_Uctrl_1.UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum.Connected);

                // The snapshot is rebuilt from scratch, so a variable that stops auto-updating
                // drops out and its lookups return null.
                m_UserControlVarsValues.Clear();
                lock (auto_UserFormVariables)
                {
                    for (int i = 0; i < auto_UserFormVariables.VariablesList.Count; i++)
                    {
                        object objTag = null;
                        // Only auto-updated variables enter the snapshot, and an unloaded one is
                        // stored as null. Integers are stored via GetAsInt64 and floats via
                        // GetAsFloat64. Other kinds store their formatted text, which the integer
                        // helper may still parse.
                        if (auto_UserFormVariables.VariablesList[i].AutoUpdateOptions.AutoUpdateEnabled)
                        {
                            int warning_count = 0;
                            if (auto_UserFormVariables.VariablesList[i].IsLoaded)
                            {
                                if (auto_UserFormVariables.VariablesList[i] is SlaveVar_Integer)
                                    objTag = ((SlaveVar_Integer)auto_UserFormVariables.VariablesList[i]).GetAsInt64;
                                else if (auto_UserFormVariables.VariablesList[i] is SlaveVar_Float)
                                    objTag = ((SlaveVar_Float)auto_UserFormVariables.VariablesList[i]).GetAsFloat64;
                                else
                                    objTag = auto_UserFormVariables.VariablesList[i].GetFormattedValue();
                            }
                            else
                                warning_count++;

                            // Keyed by ShortName, so a later variable with the same short name
                            // overwrites the earlier entry.
                            m_UserControlVarsValues[auto_UserFormVariables.VariablesList[i].AutoUpdateOptions.ShortName] = objTag;
                        }
                    }
                }

                {
                    var v = GetUserControlVarValueF64_ByName(C_ShortName_SoundSpeed_Meas);
                    if (v != null) m_UfgDiagnosticData.SpeedOfSound_Meas = (float)v.Value;
                }

                double? tr = GetUserControlVarValueF64_ByName(C_ShortName_Temper);
                double? tp = GetUserControlVarValueF64_ByName(C_ShortName_PressureA);
                // Temperature and pressure are taken only as a pair; if either is missing, both
                // keep their previous values.
                if (tp != null && tr != null)
                {
                    m_UfgDiagnosticData.vis_PressureA = (float)tp;
                    m_UfgDiagnosticData.vis_Temper = (float)tr;
                }

                long? vInt64;

                long? numOfChannels = GetUserControlVarValueI64_ByName(C_ShortName_NumOfChannels);
                long? correctionChannels = GetUserControlVarValueI64_ByName(C_ShortName_OffestOfChannels);

                // The ray mask is cleared before the channel-count check, so without both count
                // and offset no ray is available and the whole per-ray block is skipped.
                m_UfgDiagnosticData.AvailableRaysMask = 0;

                if (numOfChannels != null && correctionChannels != null)
                {
                    // определение AvailableRaysMask
                    int indxEnd = (int)(numOfChannels.Value + correctionChannels.Value);
                    // Sets numOfChannels consecutive bits starting at the offset; 4 channels with
                    // offset 2 set bits 2..5, giving mask 0x3C.
                    for (int i = (int)correctionChannels.Value; i < indxEnd; i++)
                    {
                        m_UfgDiagnosticData.AvailableRaysMask |= 0x00000001 << i;
                    }

                    vInt64 = GetUserControlVarValueI64_ByName(C_ShortName_FirstGainRg);
                    tr = GetUserControlVarValueF64_ByName(C_ShortName_Criteria_1);
                    tp = GetUserControlVarValueF64_ByName(C_ShortName_Criteria_2);
                    // Rg, both criteria and the SOS error mask fall back to NaN or 0 when their
                    // variables are missing; Rg is read as an integer and stored as float.
                    m_UfgDiagnosticData.vis_FirstGain_RG = (vInt64 != null) ? vInt64.Value : float.NaN;
                    m_UfgDiagnosticData.vis_Criteria_1 = (tr != null) ? (float)tr.Value : float.NaN;
                    m_UfgDiagnosticData.vis_Criteria_2 = (tp != null) ? (float)tp.Value : float.NaN;
                    vInt64 = GetUserControlVarValueI64_ByName(C_ShortName_SOSErrorsRaysMask);
                    m_UfgDiagnosticData.vis_SOSErrorRaysMask = (vInt64 != null) ? (int)vInt64.Value : 0;
                    // The subray arrays are reset to null here and allocated again inside the loop
                    // when the subray variable groups exist.
                    if (m_SnrValuesByRays != null)
                        m_UfgDiagnosticData.vis_subraySnrValues = null;
                    if (m_AgcIndexesByRays != null)
                        m_UfgDiagnosticData.vis_subrayAgcIndexes = null;
                    // Only rays set in AvailableRaysMask are refreshed; array entries for other
                    // rays keep whatever they held before. Ray index r is looked up under the
                    // 1-based name r + 1.
                    for (int r = 0; r < 8; r++)
                    {
                        if ((m_UfgDiagnosticData.AvailableRaysMask & (1 << r)) != 0)
                        {
                            long? val_frw = GetUserControlVarValueI64_ByName(C_ShortName_PercOfErrors_Frw + (r + 1));
                            long? val_bcw = GetUserControlVarValueI64_ByName(C_ShortName_PercOfErrors_Bcw + (r + 1));
                            // The error percentage is the mean of the forward and backward values,
                            // or 0 if either is missing; 6 and 3 give 4.5.
                            if (val_frw != null && val_bcw != null)
                                m_UfgDiagnosticData.m_vis_PercOfErrors[r] = (val_frw.Value + val_bcw.Value) * 0.5f;
                            else
                                m_UfgDiagnosticData.m_vis_PercOfErrors[r] = 0f;

                            vInt64 = GetUserControlVarValueI64_ByName(C_ShortName_CommonStatuses_Frw + (r + 1));
                            long? vInt64_2 = GetUserControlVarValueI64_ByName(C_ShortName_CommonStatuses_Bcw + (r + 1));
                            // Forward status goes to the upper 16 bits and backward status to the
                            // lower 16. Forward 0x0001 with backward 0 gives 0x00010000 and
                            // channel status (1<<1)|0 = 2; both nonzero give 3 and both zero give
                            // 0.
                            if (vInt64 != null && vInt64_2 != null)
                            {
                                uint vUInt32_1 = (uint)(vInt64.Value << 0x10);
                                uint vUInt32_2 = (uint)(vInt64_2.Value);
                                m_UfgDiagnosticData.vis_rayCommonStatuses[r] = vUInt32_1 | vUInt32_2;
                                // For firmware C_VERSION_260 the flag labels are taken once, from
                                // the first available ray whose forward status variable is a
                                // SlaveVar_Flags, and then kept; other versions clear them on
                                // every ray.
                                if (UsedFWVersionId == C_VERSION_260)
                                {
                                    if (m_UfgDiagnosticData.vis_rayCommonStatusesFlags == null)
                                    {
                                        SlaveVar_Flags vErub1_sv;
                                        if ((vErub1_sv = auto_UserFormVariables.GetVariableRefByShortName(C_ShortName_CommonStatuses_Frw + (r + 1)) as SlaveVar_Flags) != null)
                                        {
                                            m_UfgDiagnosticData.vis_rayCommonStatusesFlags = vErub1_sv.FlagValuesArray;
                                        }
                                    }
                                }
                                else
                                    m_UfgDiagnosticData.vis_rayCommonStatusesFlags = null;
                                m_UfgDiagnosticData.vis_ChannelsStatuses[r] = (byte)((((vUInt32_1 == 0) ? 0 : 1) << 1) | ((vUInt32_2 == 0) ? 0 : 1));
                            }
                            else
                            {
                                m_UfgDiagnosticData.vis_rayCommonStatuses[r] = 0;
                                m_UfgDiagnosticData.vis_ChannelsStatuses[r] = 0;
                            }

                            // Sound and flow speeds fall back to NaN; AGC indexes fall back to 0
                            // and SNR to NaN, each read only when the matching per-ray group
                            // exists.
                            tr = GetUserControlVarValueF64_ByName(string.Format(C_ShortName_SoundSpeeds, r + 1));
                            m_UfgDiagnosticData.vis_raySpeeds[r] = (tr != null) ? (float)tr.Value : float.NaN;
                            tr = GetUserControlVarValueF64_ByName(string.Format(C_ShortName_FlowSpeeds, r + 1));
                            m_UfgDiagnosticData.vis_flowSpeeds[r] = (tr != null) ? (float)tr.Value : float.NaN;
                            if (m_AgcIndexesByRays != null)
                            {
                                vInt64 = GetUserControlVarValueI64_ByName(string.Format(C_ShortName_AgcIndex, r + 1));
                                m_UfgDiagnosticData.vis_rayAgcIndexes[r] = (ushort)((vInt64 != null) ? vInt64.Value : 0);
                            }
                            if (m_SnrValuesByRays != null)
                            {
                                tr = GetUserControlVarValueF64_ByName(string.Format(C_ShortName_SNR, r + 1));
                                m_UfgDiagnosticData.vis_snrValues[r] = (tr != null) ? (float)tr.Value : float.NaN;
                            }
                            // Subray arrays hold forward values at index r and backward values at
                            // 8 + r, so 16 entries cover 8 rays.
                            if (m_AgcIndexesBySubRays != null)
                            {
                                if (m_UfgDiagnosticData.vis_subrayAgcIndexes == null)
                                    m_UfgDiagnosticData.vis_subrayAgcIndexes = new ushort[16];
                                vInt64 = GetUserControlVarValueI64_ByName(string.Format(C_ShortName_AgcIndex_F, r + 1));
                                m_UfgDiagnosticData.vis_subrayAgcIndexes[0 + r] = (ushort)((vInt64 != null) ? vInt64.Value : 0);
                                vInt64 = GetUserControlVarValueI64_ByName(string.Format(C_ShortName_AgcIndex_B, r + 1));
                                m_UfgDiagnosticData.vis_subrayAgcIndexes[8 + r] = (ushort)((vInt64 != null) ? vInt64.Value : 0);
                            }
                            if (m_SnrValuesBySubRays != null)
                            {
                                if (m_UfgDiagnosticData.vis_subraySnrValues == null)
                                    m_UfgDiagnosticData.vis_subraySnrValues = new float[16];
                                tr = GetUserControlVarValueF64_ByName(string.Format(C_ShortName_SNR_F, r + 1));
                                m_UfgDiagnosticData.vis_subraySnrValues[0 + r] = (tr != null) ? (float)tr.Value : float.NaN;
                                tr = GetUserControlVarValueF64_ByName(string.Format(C_ShortName_SNR_B, r + 1));
                                m_UfgDiagnosticData.vis_subraySnrValues[8 + r] = (tr != null) ? (float)tr.Value : float.NaN;
                            }
                        }
                    }
                    // Общие флаги тревог
                    vInt64 = GetUserControlVarValueI64_ByName(C_ShortName_AlarmsFlags);
                    // Bits in m_MaskOfSensorPTavailable are removed from the stored alarm code and
                    // instead decide sensor availability: the sensors count as available only when
                    // all those bits are zero. A missing alarms variable leaves both fields
                    // unchanged.
                    if (vInt64 != null)
                    {
                        m_UfgDiagnosticData.m_vis_AlarmCode = (uint)vInt64.Value & ~m_MaskOfSensorPTavailable;
                        m_UfgDiagnosticData.m_SensorsPTavailable = ((vInt64.Value & m_MaskOfSensorPTavailable) == 0);
                    }
                }

                // The view is refreshed after the diagnostic data have been rebuilt.
                if (withUserControl)
                    m_Visualization_Uctrl_1.UpdateMyView(this);
            }
            else
            {
                if (withUserControl)
                    m_Visualization_Uctrl_1.UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum.NotConnected);
            }
        }

        /// <summary>
        /// Forwards a connection change to the control only while it exists and is not disposed or
        /// disposing; otherwise the change is ignored.
        /// </summary>
        void ISpecificVisualizations_v2.UpdateControl_IfIOChannelStateChanged(ConnectionStateEnum newState)
        {
            if (m_Visualization_Uctrl_1 != null && !m_Visualization_Uctrl_1.IsDisposed && !m_Visualization_Uctrl_1.Disposing && !m_Visualization_Uctrl_1.IsDisposed)
            {
                m_Visualization_Uctrl_1.UpdateIfIOChannelConnectedChanged_InvokeImpl(newState);
            }
        }

        /// <summary>
        /// The base device state is updated first, then the change is forwarded to a live control
        /// in the same way.
        /// </summary>
        internal override void UpdateDeviceStateBy_IOChannel(ConnectionStateEnum newState)
        {
            base.UpdateDeviceStateBy_IOChannel(newState);
            if (m_Visualization_Uctrl_1 != null && !m_Visualization_Uctrl_1.IsDisposed && !m_Visualization_Uctrl_1.Disposing && !m_Visualization_Uctrl_1.IsDisposed)
            {
                m_Visualization_Uctrl_1.UpdateIfIOChannelConnectedChanged_InvokeImpl(newState);
            }
        }

        /// <summary>
        /// The control is disposed and released only when it is alive and its
        /// m_UpdateIfIOChannelConnectedChanged_DLG is set; otherwise the reference is kept as it
        /// is.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (m_Visualization_Uctrl_1 != null
                && !m_Visualization_Uctrl_1.IsDisposed && !m_Visualization_Uctrl_1.Disposing && !m_Visualization_Uctrl_1.IsDisposed
                && m_Visualization_Uctrl_1.m_UpdateIfIOChannelConnectedChanged_DLG != null)
            {
                m_Visualization_Uctrl_1.Disposing_InvokeImpl();
                m_Visualization_Uctrl_1 = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns the settings group titles indexed by group id; entries 0 and 9 are null, and
        /// entry 14 is null when the Reynolds subgroups do not exist. If the channel count and
        /// offset are not both loaded, a read task for them is started and tryAfter is set; the
        /// titles are returned either way.
        /// </summary>
        internal override string[] GetIdentifierOfSettingsDB_Text(out bool tryAfter)
        {
            tryAfter = false;
            // m_N and m_offset are cached here and reused by GetVariablesByIdentifierOfSettingsDB
            // when the count variable reads zero.
            if (m_numOfChannelsVar != null && m_raysOffsetVar != null && m_numOfChannelsVar.IsLoaded && m_raysOffsetVar.IsLoaded)
            {
                m_N = m_numOfChannelsVar.GetAsInt32;
                m_offset = m_raysOffsetVar.GetAsInt32;
            }
            else
            {
                tryAfter = true;
                new HPTask_ReadListOfVariables(this, new ASlaveVariable[] { m_numOfChannelsVar, m_raysOffsetVar }).Start();
            }
            string[] retvalue = new string[] {
                                                null,
                                                "Общие",
                                                "Конструктивные",
                                                "Параметры АРУ",
                                                "Весовые коэфф.",
                                                "Весовые коэфф. лучей",
                                                "Коэфф. сухой калибровки",
                                                "Ограничение расхода",
                                                "Датчики Т,Р",
                                                null,
                                                "Конфигурация GP22",
                                                "Линеаризация по скорости",
                                                "Линеаризация №1 по расходу",
                                                "Линеаризация №2 по расходу",
                                                m_TableOfAproxReinoldcSubgrp != null ? "Линеаризация по Рейнольдсу" : null,
                                              };

            return retvalue;
        }



        /// <summary>
        /// Collects the variables of each requested settings group. The flow (11) and Reynolds (14)
        /// linearization groups are swapped for per-ray tables, and variables of unavailable rays
        /// are removed by name.
        /// </summary>
        internal override List<ASlaveVariable> GetVariablesByIdentifierOfSettingsDB(params uint[] dbId)
        {
            int indx;
            List<ASlaveVariable> refRetval = new List<ASlaveVariable>();

            if (m_numOfChannelsVar != null && m_raysOffsetVar != null && m_numOfChannelsVar.IsLoaded && m_raysOffsetVar.IsLoaded)
            {
                // A zero channel count keeps the cached m_N and m_offset and the existing mask,
                // and the bits below are ORed in either way; m_N 2 with offset 0 sets bits 0..1,
                // giving mask 0x3.
                if (m_numOfChannelsVar.GetAsInt32 != 0)
                {
                    AvailableRaysMask = 0;
                    m_N = m_numOfChannelsVar.GetAsInt32;
                    m_offset = m_raysOffsetVar.GetAsInt32;
                }

                // определение AvailableRaysMask
                int indxEnd = m_N + m_offset;
                for (int i = m_offset; i < indxEnd; i++)
                {
                    AvailableRaysMask |= (0x00000001 << i);
                }
            }

            for (int i = 0; i < dbId.Length; i++)
            {
                List<ASlaveVariable> tmpListRef = base.GetVariablesByIdentifierOfSettingsDB(dbId[i]);
                // With no available rays the list from the base class is added unchanged.
                if (AvailableRaysMask != 0)
                {
                    for (int r = 0; r < 8; r++)
                    {
                        // For id 14 or 11 and each available ray, the list is replaced by that
                        // ray's table, with later rays replacing earlier ones.
                        if (dbId[i] == 14 && (AvailableRaysMask & (0x00000001 << r)) != 0)
                            tmpListRef = m_TableOfAproxReinoldcSubgrp[r].VariablesList;
                        if (dbId[i] == 11 && (AvailableRaysMask & (0x00000001 << r)) != 0)
                            tmpListRef = m_TableOfAproxFlowSubgrp[r].VariablesList;
                        else if ((AvailableRaysMask & (0x00000001 << r)) == 0)
                        {
                            string s = " луча " + (r + 1);
                            indx = 0;
                            for (; indx < tmpListRef.Count;)
                            {
                                if (tmpListRef[indx].Name != null && tmpListRef[indx].Name.Contains(s))
                                {
                                    tmpListRef.RemoveAt(indx);
                                }
                                else
                                {
                                    indx++;
                                }
                            }
                        }
                    }
                }
                refRetval.AddRange(tmpListRef);
            }
            return refRetval;
        }

        #region IHasArchivesAndReports_v3

        /// <summary>
        /// Device reports use a ReportDeviceInfo_VK_ReportServerId task, with the callbacks and tag
        /// passed through.
        /// </summary>
        internal override HPTask_DeviceReport GetDeviceReportTask(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new ReportDeviceInfo_VK_ReportServerId(this, trBeginCallback: trBeginCallback, trDoneCallback: trDoneCallback, tag: tag);
        }

        #region IHasArchivesAndReports_v3.Архивы

        /// <summary>
        /// Data archives are not offered: the data archive members return null.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        /// <summary>
        /// Event archives exist only from firmware C_VERSION_250; older versions get null.
        /// </summary>
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get
            {
                EventTypeEnum[] retvalue = null;
                if (UsedFWVersionId >= C_VERSION_250)
                    retvalue = m_SupportedEvents;
                return retvalue;
            }
        }

        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get
            {
                return null;
            }
        }

        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            recordContainer = null;
            return null;
        }

        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        #endregion IHasArchivesAndReports_v3.Архивы

        #region IHasArchivesAndReports_v3.Архивы событий

        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        /// <summary>
        /// Only date-based change events on firmware C_VERSION_250 or later get a prepare task;
        /// otherwise null is returned and no tag is set.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            HighPriorityTask retvalue = null;
            if (_EventsRecordType == EventTypeEnum.Changes_ByDateTime && UsedFWVersionId >= C_VERSION_250)
            {
                retvalue = new MyHPTask_ReadEventArchiveInfoByDate_fw43(this, _EventsRecordType, ArchiveTypeEnum.NotSet, dateBegin, dateEnd, trBeginCallback, trDoneCallback);
            }
            if (retvalue != null)
                retvalue.Tag = tag;
            return retvalue;
        }

        /// <summary>
        /// Splits the records found by the prepare task into read tasks of at most 5 records each,
        /// chained so each task receives the previous one and the first receives the prepare task.
        /// Returns null when the prepare task is of another type or found no records.
        /// </summary>
        IList<HighPriorityTask>IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> retvalueList = null;
            HighPriorityTask firtsTask = eventArchInfoTaskRef;
            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw43)
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw43 eventArchInfoOK_3 = (MyHPTask_ReadEventArchiveInfoByDate_fw43)eventArchInfoTaskRef;
                if (eventArchInfoOK_3 != null && eventArchInfoOK_3.m_QuantityOfRecords != 0)
                {
                    retvalueList = new List<HighPriorityTask>(eventArchInfoOK_3.m_QuantityOfRecords);
                    HighPriorityTask prevTask = firtsTask;
                    int qofReadingRecs = eventArchInfoOK_3.m_FirstIndexOfSubDiapazon;
                    int qofMaxRec = qofReadingRecs + eventArchInfoOK_3.m_QuantityOfRecords;
                    int landThisCicle = 0;
                    int remain = 0;
                    // End indices are exclusive: first index 10 with 12 records gives ranges
                    // [10,15), [15,20) and [20,22).
                    for (; qofReadingRecs < qofMaxRec; qofReadingRecs = landThisCicle)
                    {
                        remain = qofMaxRec - qofReadingRecs;
                        if (remain > 5)
                            remain = 5;
                        landThisCicle = qofReadingRecs + remain;
                        MyHPTask_ReadEventArchiveRecord_Impl_fw43 readOneEventArchiveTask_3 = new MyHPTask_ReadEventArchiveRecord_Impl_fw43(prevTask, qofReadingRecs, landThisCicle);
                        retvalueList.Add(readOneEventArchiveTask_3);
                        prevTask = readOneEventArchiveTask_3;
                    }
                }
            }
            return retvalueList;
        }

        #endregion //IHasArchivesAndReports_v3.Архивы событий     
        #endregion
    }

    #endregion //class: Device_UFG_Renladex_Hidden
}
