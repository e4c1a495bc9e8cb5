/*
 * Holds the state of a Modbus slave device built on SlaveDevice_UniModbus. That state is variables
 * for current flow, temperature, pressure and alarm values, groups of debug and diagnostic
 * variables, per-ray arrays and lists, firmware version thresholds and a diagnostic tab icon. Two
 * properties pick the oscillogram start address and point count from the firmware id in
 * UsedFWVersionId. Ids at or above C_VERSION_399 use the _399 fields, and all lower ids use the
 * base fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class Device_UFG_Renladex_Hidden : SlaveDevice_UniModbus, IGetOscillogramm, IUfgDiagnosticData,
                                            ISpecificVisualizations_v2, IDisposable, IHasArchivesAndReports_v3
    {
        #region -------------------  ОСНОВНЫЕ ПАРАМЕТРЫ УЗПР RG  ------------------------

        /// <summary>
        /// Group that gathers the current-value variables declared just below it, with standard and
        /// working flow, temperature, pressure, mean speeds and alarm flags.
        /// </summary>
        internal GroupOfVariables m_CurValuesDataGrp;
        internal SlaveVar_Float m_CurValues_FlowStd;
        internal SlaveVar_Float m_CurValues_FlowWork;
        internal SlaveVar_Float m_CurValues_T_C;
        internal SlaveVar_Float m_CurValues_P_MPa;
        internal SlaveVar_Float m_CurValues_VFlowMean;
        internal SlaveVar_Float m_CurValues_VSoundMean;
        internal SlaveVar_Flags m_CurValues_Alarms;

        /// <summary>
        /// Alias with no storage of its own: it returns the PressureKoeff_AdditionalPressure
        /// variable of VarsFor_ParamsOfPS, so reading or writing through it acts on that same
        /// object.
        /// </summary>
        internal SlaveVar_Float Settings_Pbar_MPa { get { return VarsFor_ParamsOfPS.PressureKoeff_AdditionalPressure; } }

        #endregion



        //-------------------------------------------------------------------
        //
        //              ДИАГНОСТИЧЕСКИЕ ДАННЫЕ
        //
        //-------------------------------------------------------------------


        internal const string C_SAVE_CURRENT_VALUES_TO_STORAGE = "Сохранить аварийную копию текущих настроек";



        internal const string C_IspDeviceName = "УЗПР UFG спецверсия";
        internal const int C_MaxRaysQuantity = 8;

        internal SlaveVar_Enums m_SettingsNumberVarRef;

        internal GroupOfVariables m_settingsSubgrp_Debug;
        internal SlaveVar_Integer m_numOfChannelsVar;
        internal SlaveVar_Integer m_raysOffsetVar;
        internal SlaveVar_Float m_DiameterOfPipeVar;
        internal SlaveVar_Float m_Pipe_CorrTVar;

        internal SlaveVar_Float m_Pipe_CorrPVar;

        internal SlaveVar_Float m_UfgMeasureFrqVar;
        internal SlaveVar_Integer m_SerialNumberVar;
        internal SlaveVar_Float Var_FWVer1;
        internal SlaveVar_Float Var_FWVer2;
        internal SlaveVar_Integer Var_HW_TypeID;

        internal GroupOfVariables GroupOfAdvancedDebugVars;

        /// <summary>
        /// Per-ray variable arrays, kept beside the matching GroupOfVariables fields such as
        /// m_DelVals_Min and m_SoundSpeedsByRays_Debug.
        /// </summary>
        internal SlaveVar_Integer[] m_ArrayDelVals_Min;
        internal SlaveVar_Integer[] m_ArrayDelVals_Cur;
        internal SlaveVar_Float[] m_ArraySoundSpeedsByRays;
        internal SlaveVar_Integer[] m_ArrayBeginAGCScanGrpVars;
        internal SlaveVar_Integer[] m_ArrayEndARUWindowsScanSubgrp;


        /// <summary>
        /// Typed as ASlaveVariable rather than a concrete SlaveVar type, so callers must cast
        /// before using type-specific members.
        /// </summary>
        internal ASlaveVariable m_idealAmpl;
        internal SlaveVar_Integer m_noiseLengthVar;
        internal SlaveVar_Integer m_NoiseAmplBarrier;
        internal SlaveVar_Integer m_CriticalSNR;
        internal SlaveVar_Float m_DelvalTimeScaling_MBVar;
        internal SlaveVar_Enums m_SampleRateCode_MBVar;

        internal SlaveVar_Integer m_OscChannelVar;

        internal SlaveVar_Integer m_RayDebugModeMBVar;
        internal SlaveVar_Integer m_RayNumberMBVar;

        internal SlaveVar_Integer m_OscForChannelenabledVar;

        internal SlaveVar_Float m_Criteria_1;
        internal SlaveVar_Float m_Criteria_2;

        internal GroupOfVariables m_AruSubgrp_Debug;
        internal SlaveVar_Enums m_AruEnable;

        internal SlaveVar_Float m_maxTuneStep_X;
        internal SlaveVar_Float m_maxDeltaAmpl_X;

        internal GroupOfVariables m_beginAGCScanGrpVars;
        internal GroupOfVariables m_endARUWindowsScanSubgrp_Debug;
        internal SlaveVar_Integer m_AGCBeginIndex;

        internal GroupOfVariables m_soundKoeffs_AddMul_Debug;
        internal GroupOfVariables m_timeKoeffsAddSubgrp_Debug;
        internal GroupOfVariables m_raysPathLengthSubgrp_Debug;
        internal GroupOfVariables m_raysCosLengthSubgrp_Debug;


        //for 150128
        internal GroupOfVariables m_pauseBeforeMeasuringSubgrp_Debug;

        //for version 150128 precisely
        internal GroupOfVariables m_DelVals_Min;
        internal GroupOfVariables m_DelVals_Cur;
        internal GroupOfVariables m_SoundSpeedsByRays_Debug;
        internal GroupOfVariables m_FlowSpeedsByRays_Debug;
        internal GroupOfVariables m_deltasSubgrp_Debug;

        internal GroupOfVariables m_deltaPeriodsSubgrp_Debug;

        internal GroupOfVariables m_CurrentReinoldcSubGrp;
        /// <summary>
        /// Arrays of groups, one group per approximation table, where the other table fields below
        /// hold a single group each.
        /// </summary>
        internal GroupOfVariables[] m_TableOfAproxFlowSubgrp;
        internal GroupOfVariables[] m_TableOfAproxReinoldcSubgrp;
        internal GroupOfVariables m_TableOfKoeffFlowSubgrp;
        internal GroupOfVariables m_TableOfKoeffFlowSubgrp2;
        internal GroupOfVariables m_LinearizationSettings;


        /// <summary>
        /// Private per-ray lists of base-typed variables, reachable only from inside this class.
        /// </summary>
        private List<ASlaveVariable> m_SoundSpeedsByRays;
        private List<ASlaveVariable> m_FlowSpeedsByRays;
        private List<ASlaveVariable> m_AgcIndexesByRays;
        private List<ASlaveVariable> m_SnrValuesByRays;

        private SlaveVar_Integer m_FirstGain_RG;
        private SlaveVar_Integer m_SOSErrorsRaysMask;

        //640 версия
        private List<ASlaveVariable> m_AgcIndexesBySubRays;
        private List<ASlaveVariable> m_SnrValuesBySubRays;

        /// <summary>
        /// Firmware id thresholds in ascending order, so a check like UsedFWVersionId &gt;=
        /// constant means that firmware or newer. C_VERSION_399 (191299) is the largest of them.
        /// </summary>
        protected const int C_VERSION_150128 = 150128;
        protected const int C_VERSION_151014 = 151014;
        protected const int C_VERSION_230 = 160230;
        protected const int C_VERSION_243 = 160243;
        protected const int C_VERSION_250 = 160250;
        internal const int C_VERSION_260 = 170260;
        internal const int C_VERSION_300 = 180300;
        internal const int C_VERSION_399 = 191299;


        UserControl_RenladexDevice_v2 m_Visualization_Uctrl_1;

        /// <summary>
        /// Значок вкладки "Диагностика" (PNG 48x48; пустой).
        /// </summary>
        internal static readonly byte[] S_DiagnosticIconImage_Raw = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAADAAAAAwCAYAAABXAvmHAAAAH0lEQVR42u3BAQEAAACCIP+vbkhAAQAAAAAAAAAALwYkMAABdG+8JQAAAABJRU5ErkJggg==");

        private int AvailableRaysMask;
        private int m_N;
        private int m_offset;

        /// <summary>
        /// Start address of the packed oscillogram data. For example, UsedFWVersionId 191299 or
        /// higher returns m_OscPackedBeginAddress_399, while 180300 returns
        /// m_OscPackedBeginAddress.
        /// </summary>
        internal uint OscillBeginAddr
        {
            get
            {
                uint Addr = m_OscPackedBeginAddress;
                // A single >= check splits firmware into two layouts, so any id below
                // C_VERSION_399 gets the base address.
                if (UsedFWVersionId >= C_VERSION_399)
                { Addr = m_OscPackedBeginAddress_399; }
                return Addr;
            }
        }

        /// <summary>
        /// Number of oscillogram points, chosen by the same C_VERSION_399 threshold as
        /// OscillBeginAddr. Address and count therefore always come from the same layout for a
        /// given firmware id.
        /// </summary>
        internal int OscillPoints {
            get {
                int points = m_OscillPoints;
                if (UsedFWVersionId >= C_VERSION_399)
                { points = m_OscillPoints_399; }
                return points;
            }
        }
    }
}
