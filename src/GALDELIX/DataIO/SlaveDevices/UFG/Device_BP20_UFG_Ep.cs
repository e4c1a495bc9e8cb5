using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;
using VK_UTSW_Ver8.GasPropsCalcs;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// ВП расходомера-счётчика UFG
    /// </summary>
    [I_Am_SlaveDeviceImpl(null, AvailableDevicesFamiliesEnum.Group_UFG, Device_BP20_UFG_Ep.C_DeviceName, FeaturesFlagsEnum.AutoIdentificateFWVer | FeaturesFlagsEnum.HasDeviceInfoReport, null)]
    internal class Device_BP20_UFG_Ep : Device_BP20_UFG_Base, IHasGasMix_v2,
        ISpecificVisualizations_v2, IDisposable,
        IHasArchivesAndReports_v3
    {
        #region Для IHasGasMix_v2

        /// <summary>
        /// Hands out the base class's writeParamsPasswordVar, so gas-mix editing uses the same
        /// password variable as parameter writing.
        /// </summary>
        ASlaveVariable IHasGasMix_v2.PasswordVariableRef { get { return writeParamsPasswordVar; } }

        /// <summary>
        /// There are two event sets. EventArchives returns m_SupportedEvents_after43 when the
        /// firmware version id is at least C_VER_4_03 and m_SupportedEvents otherwise, and
        /// GetTask_PrepareReadArchive_Event uses the same threshold to choose its info task.
        /// </summary>
        protected static readonly EventTypeEnum[] m_SupportedEvents = new EventTypeEnum[] { EventTypeEnum.SettingsAndAlarms_ByDay, EventTypeEnum.SettingsAndAlarms_ByMonth };
        protected static readonly EventTypeEnum[] m_SupportedEvents_after43 = new EventTypeEnum[] { EventTypeEnum.Alarms_ByDateTime, EventTypeEnum.Changes_ByDateTime };
        /// <summary>
        /// Hour and day are the only data archives reported. GetVariablesForArchiveRecord applies
        /// its 0.001 volume and mass scale to Day (and NotSet) records but not to Hour records.
        /// </summary>
        protected static readonly ArchiveTypeEnum[] m_SupportedArchives = new ArchiveTypeEnum[] { ArchiveTypeEnum.Hour, ArchiveTypeEnum.Day };

        private static readonly KeyValuePair<uint, string>[] S_AvailableChannels = new KeyValuePair<uint, string>[] { new KeyValuePair<uint, string>(1u, "Канал 1") };


        /// <summary>
        /// Список калькуляторов
        /// </summary>
        /// <returns></returns>
        KeyValuePair<string, string>[] IHasGasMix_v2.AvailableCalculators
        {
            // Builds a fresh list on every read. Key is the display name and Value is the
            // calculator id as a decimal string; GetVariables_ByCalcId, IsFullParts and
            // LoadCompletedHighPriorityTask_TSAFE all compare against these Value strings, so they
            // must stay in step. Below C_VER_2_57 the list has three entries; with every threshold
            // met it has nine.
            get
            {
                List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>(10);

                result.Add(new KeyValuePair<string, string>("Ксж=Const", ((int)GasMixCalc_Id.CalcId_Ksg).ToString()));
                result.Add(new KeyValuePair<string, string>("GERG-91 мод", ((int)GasMixCalc_Id.CalcId_Gerg91_mod).ToString()));
                result.Add(new KeyValuePair<string, string>("ВНИЦ СМВ", ((int)GasMixCalc_Id.CalcId_VNIIC_SMV).ToString()));
                // The thresholds are nested: the C_VER_3_28 test only runs inside the C_VER_2_57
                // block, and both later tests only run inside the C_VER_3_28 block. A newer
                // calculator therefore never appears without all the older ones.
                if(UsedFWVersionId >= C_VER_2_57)
                {
                    result.Add(new KeyValuePair<string, string>("NX19 мод", ((int)GasMixCalc_Id.CalcId_NX19_mod).ToString()));
                    result.Add(new KeyValuePair<string, string>("AGA8-92DC", ((int)GasMixCalc_Id.CalcId_AGA8_92DC).ToString()));
                    if (UsedFWVersionId >= C_VER_3_28)
                    {
                        result.Add(new KeyValuePair<string, string>("ГОСТ 30319.2-2015", ((int)GasMixCalc_Id.CalcId_GOST_30319_2_2015).ToString()));
                        result.Add(new KeyValuePair<string, string>("ГОСТ 30319.3-2015", ((int)GasMixCalc_Id.CalcId_GOST_30319_3_2015).ToString()));
                        // This test and the C_VER_4_19 test are siblings, not nested: each adds
                        // its own entry when its own threshold is met.
                        if (UsedFWVersionId >= C_VER_4_14)
                        {
                            result.Add(new KeyValuePair<string, string>("ГСССД МР 273-2018", ((int)GasMixCalc_Id.CalcId_GSSSD_MR_273_2018).ToString()));
                        }
						if (UsedFWVersionId >= C_VER_4_19)
                        {
                            result.Add(new KeyValuePair<string, string>("ГСССД МР 118-05", ((int)GasMixCalc_Id.CalcId_GSSSD_MR_118_05).ToString()));
                        }
					}
                }
                // ToArray hands each caller a separate array, so changing it does not affect later
                // reads of the property.
                return result.ToArray();
            }
        }

        ASlaveVariable IHasGasMix_v2.SelectedCalculatorIdVariableRef
        {
            get
            {
                return m_SelectedGasMixCalculatorIdVariable;
            }
        }
        
        /// <summary>
        /// Получить список переменных чтения для калькулятора
        /// </summary>
        /// <param name="calcId"></param>
        /// <returns></returns>
        IList<ASlaveVariable> IHasGasMix_v2.GetVariables_ByCalcId(string calcId)
        {
            // Returns the registers to read or edit for one calculator id string. The
            // constant-compressibility id gets only compressibility and density. Every other id
            // starts with nitrogen and CO2, then adds density and/or a component list for its own
            // id. An id that matches none of the branches still yields those two entries; for
            // example, "999" gives [Azot, CO2]. A new list is built per call, filled with this
            // device's variable fields.
            List<ASlaveVariable> varsList = new List<ASlaveVariable>();

            if (calcId == ((int)GasMixCalc_Id.CalcId_Ksg).ToString())
            {
                varsList.Add(m_GasMix_Ksg);
                varsList.Add(m_GasMix_density);
            }
            else
            {
                varsList.Add(m_GasMix_Azot);
                varsList.Add(m_GasMix_CO2);
                // Density is the third entry only for these three ids; for example,
                // CalcId_Gerg91_mod yields Azot, CO2 and density. IsFullParts returns false for
                // all three.
                if (calcId == ((int)GasMixCalc_Id.CalcId_Gerg91_mod).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_NX19_mod).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_GOST_30319_2_2015).ToString())
                {
                    varsList.Add(m_GasMix_density);
                }
                // The component branches below are mutually exclusive, since each tests a
                // different id. They list the butanes and pentanes in differing orders.
                // LoadCompletedHighPriorityTask_TSAFE maps each value to a component by variable
                // name, so the order only changes the sequence of the read task.
                if(calcId == ((int)GasMixCalc_Id.CalcId_VNIIC_SMV).ToString())
                {
                    varsList.Add(m_GasMix_Metan);
                    varsList.Add(m_GasMix_Etan);
                    varsList.Add(m_GasMix_Propan);
                    varsList.Add(m_GasMix_ButanN);
                    varsList.Add(m_GasMix_ButanI);
                    varsList.Add(m_GasMix_H2S);
                }
                // Counting the nitrogen and CO2 added above, CalcId_AGA8_92DC and
                // CalcId_GSSSD_MR_118_05 each give 18 entries, CalcId_GOST_30319_3_2015 and
                // CalcId_GSSSD_MR_273_2018 give 16, and CalcId_VNIIC_SMV gives 8.
                if(calcId == ((int)GasMixCalc_Id.CalcId_AGA8_92DC).ToString())
                {
                    varsList.Add(m_GasMix_Metan);
                    varsList.Add(m_GasMix_Etan);
                    varsList.Add(m_GasMix_Propan);
                    varsList.Add(m_GasMix_ButanN);
                    varsList.Add(m_GasMix_ButanI);
                    varsList.Add(m_GasMix_PentanN);
                    varsList.Add(m_GasMix_PentanI);
                    varsList.Add(m_GasMix_Gexan);
                    varsList.Add(m_GasMix_Geptan);
                    varsList.Add(m_GasMix_Octan);
                    varsList.Add(m_GasMix_Oxigen);
                    varsList.Add(m_GasMix_CO);
                    varsList.Add(m_GasMix_H2O);
                    varsList.Add(m_GasMix_H2S);
                    varsList.Add(m_GasMix_Helium);
                    varsList.Add(m_GasMix_Argon);
                }
                if (calcId == ((int)GasMixCalc_Id.CalcId_GOST_30319_3_2015).ToString())
                {
                    varsList.Add(m_GasMix_Metan);
                    varsList.Add(m_GasMix_Etan);
                    varsList.Add(m_GasMix_Propan);
                    varsList.Add(m_GasMix_ButanI);
                    varsList.Add(m_GasMix_ButanN);
                    varsList.Add(m_GasMix_PentanI);
                    varsList.Add(m_GasMix_PentanN);
                    varsList.Add(m_GasMix_Gexan);
                    varsList.Add(m_GasMix_Geptan);
                    varsList.Add(m_GasMix_Octan);
                    varsList.Add(m_GasMix_Hydrogen);
                    varsList.Add(m_GasMix_Oxigen);
                    varsList.Add(m_GasMix_Helium);
                    varsList.Add(m_GasMix_Argon);
                }
                // Only this calculator includes m_GasMix_Humidity, the writable absolute-humidity
                // register that the constructor creates at 0x0003_3030.
                if (calcId == ((int)GasMixCalc_Id.CalcId_GSSSD_MR_273_2018).ToString())
                {
                    varsList.Add(m_GasMix_Metan);
                    varsList.Add(m_GasMix_Etan);
                    varsList.Add(m_GasMix_Propan);
                    varsList.Add(m_GasMix_ButanI);
                    varsList.Add(m_GasMix_ButanN);
                    varsList.Add(m_GasMix_PentanI);
                    varsList.Add(m_GasMix_PentanN);
                    varsList.Add(m_GasMix_Gexan);
                    varsList.Add(m_GasMix_Geptan);
                    varsList.Add(m_GasMix_Octan);
                    varsList.Add(m_GasMix_Oxigen);
                    varsList.Add(m_GasMix_H2O);
                    varsList.Add(m_GasMix_H2S);
                    varsList.Add(m_GasMix_Humidity);
                }
                // Only this list adds ethylene and ammonia. Like the other component lists it has
                // no density entry, and IsFullParts returns true for this id.
                if (calcId == ((int)GasMixCalc_Id.CalcId_GSSSD_MR_118_05).ToString())
                {
                    varsList.Add(m_GasMix_Metan);
                    varsList.Add(m_GasMix_Etan);
                    varsList.Add(m_GasMix_Propan);
                    varsList.Add(m_GasMix_ButanN);
                    varsList.Add(m_GasMix_ButanI);
                    varsList.Add(m_GasMix_PentanN);
                    varsList.Add(m_GasMix_PentanI);
                    varsList.Add(m_GasMix_Gexan);
                    varsList.Add(m_GasMix_Hydrogen);
                    varsList.Add(m_GasMix_Oxigen);
                    varsList.Add(m_GasMix_Argon);
                    varsList.Add(m_GasMix_CO);
                    varsList.Add(m_GasMix_Etilen);
                    varsList.Add(m_GasMix_NH3);
                    varsList.Add(m_GasMix_Helium);
                    varsList.Add(m_GasMix_H2S);
                }
            }

            return varsList;
        }

        /// <summary>
        /// Returns true for exactly the five ids whose branch in GetVariables_ByCalcId adds a
        /// component list. It returns false for the constant-compressibility id, the three density
        /// ids and any unknown string.
        /// </summary>
        bool IHasGasMix_v2.IsFullParts(string calcId)
        {
            if (calcId == ((int)GasMixCalc_Id.CalcId_VNIIC_SMV).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_AGA8_92DC).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_GOST_30319_3_2015).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_GSSSD_MR_273_2018).ToString()
                    || calcId == ((int)GasMixCalc_Id.CalcId_GSSSD_MR_118_05).ToString())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Получить задание на запись состава газа в новом формате (для версий протокола выше 4.13)
        /// </summary>
        /// <returns></returns>
        HighPriorityTask IHasGasMix_v2.GetTaskForApplyChanges(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            // Only firmware at C_VER_4_14 or later gets a task; older versions return null, so a
            // caller has to handle null as "nothing to apply". The task writes the value 1 once to
            // the register at 0x0003_308C, through a variable created on each call.
            HighPriorityTask doingTask = null;
            if (UsedFWVersionId >= C_VER_4_14)
            {
                SlaveVar_Integer varApplyNewGasMix = new SlaveVar_Integer(
                    0x0003_308C,
                    S_UInt32Type,
                    m_InitOptions_Reg,
                    "Применить новый состав газа",
                    null,
                    null);
                // Sets readable false and writable true, the same argument order as the read-only
                // groups in LoadVersion_2015 (true, false). This variable is only ever written.
                varApplyNewGasMix.SetReadWriteAccess(false, true);

                doingTask = new HPTask_WriteSingleVariable(this, varApplyNewGasMix, (UInt32)1, null, trBeginCallback, trDoneCallback, tag);
            }
            return doingTask;
        }

        #endregion //Для IHasGasMix_v2

        #region Для ISpecificVisualizations

        /// <summary>
        /// Below C_VER_2_48 this returns null rather than an empty array. Otherwise it reuses the
        /// cached m_Visualization_Uctrl_2 and wraps it in a single diagnostic tab container with an
        /// icon.
        /// </summary>
        IList<DeviceSpecialFormContainer> ISpecificVisualizations_v2.CreateAndGetCustomControls()
        {
            UserControl customControl = null;
            
            if (UsedFWVersionId >= C_VER_2_48)
            {
                // A control that has been disposed, or is being disposed, cannot be shown again.
                // The reference is dropped here so the next test builds a new control bound to
                // this device.
                if (m_Visualization_Uctrl_2 != null && (m_Visualization_Uctrl_2.IsDisposed || m_Visualization_Uctrl_2.Disposing || m_Visualization_Uctrl_2.IsDisposed))
                {
                    m_Visualization_Uctrl_2 = null;
                }

                if (m_Visualization_Uctrl_2 == null)
                {
                    m_Visualization_Uctrl_2 = new UserControl_RenladexDevice_v2(this);
                }

                customControl = m_Visualization_Uctrl_2;
            }
           
            DeviceSpecialFormContainer[] result = null;

            if (customControl != null)
            {
                result = new DeviceSpecialFormContainer[]
                {
                    new DeviceSpecialFormContainer(customControl, "Диагностика", Device_UFG_Renladex_Hidden.S_DiagnosticIconImage_Raw)
                };
            }

            return result;
        }

        /// <summary>
        /// Expects the control from CreateAndGetCustomControls to exist, since the field is used
        /// without a null test. UpdateDeviceStateBy_IOChannel forwards the same state, but only to
        /// a live control.
        /// </summary>
        void ISpecificVisualizations_v2.UpdateControl_IfIOChannelStateChanged(ConnectionStateEnum newState)
        {
            m_Visualization_Uctrl_2.UpdateIfIOChannelConnectedChanged_InvokeImpl(newState);
        }

        /// <summary>
        /// Closing goes through the explicit IDisposable.Dispose below, which asks a live control
        /// to dispose itself and clears the cached reference.
        /// </summary>
        void ISpecificVisualizations_v2.Process_CloseAndDisposeControls()
        {
            ((IDisposable) this).Dispose();
        }
        
        /// <summary>
        /// Runs after an auto-update transaction and turns the polled variables into the m_vis_*
        /// values that the diagnostic control reads back. With withUserControl false, values are
        /// computed without touching the control. With it true, a missing or disposed control skips
        /// the whole calculation.
        /// </summary>
        void ISpecificVisualizations_v2.Process_LoadResultOfDoneAUTransaction(AUTransactionCompletedEventArgs trDoneData, bool withUserControl)
        {
            Control userControlRef = m_Visualization_Uctrl_2;

            // Defaults to true, so a call without a control still computes every value.
            bool loc_SpecControlCanUsed = true;
            if (withUserControl)
            {
                loc_SpecControlCanUsed = userControlRef != null && !userControlRef.IsDisposed
                                            && !userControlRef.Disposing && !userControlRef.IsDisposed;
            }

            // Nothing is recalculated unless the device reports Ready_AllOK. In any other state
            // the else branch blanks the view with UpdateMyView(null), and the m_vis_* fields keep
            // their last values.
            if (this.DeviceState == SlaveDeviceState.Ready_AllOK
                && loc_SpecControlCanUsed)
            {
                // allRaysCnt is only set inside the 43-variable branch. If it stays 0, the control
                // is not refreshed at the end even though the m_vis_* values were updated.
                int allRaysCnt = 0;
                uint rcsStatusValue = 0;

                // All variable lookups and all m_vis_* writes except the speed-of-sound block
                // happen under this one lock on auto_UserFormVariables.
                lock (auto_UserFormVariables)
                {
                    SlaveVar_Float tempVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_DeviceT) as SlaveVar_Float;
                    SlaveVar_Float speedOfSoundVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_Vs) as SlaveVar_Float;

                    // Rounded to two decimals for display; for example, 412.3456 becomes 412.35.
                    // The value is NaN when the variable is absent or not yet loaded.
                    m_vis_SpeedOfSound_Meas = speedOfSoundVarRef != null && speedOfSoundVarRef.IsLoaded ? (float) Math.Round((double) speedOfSoundVarRef.GetAsFloat32, 2) : float.NaN ;

                    SlaveVar_Integer sysVoltageVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_Usys) as SlaveVar_Integer;
                    SlaveVar_Integer batteryLevelVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_BatLevel) as SlaveVar_Integer;
                    if (tempVarRef != null && tempVarRef.IsLoaded)
                    {
                        m_vis_DeviceT = tempVarRef.GetAsFloat32;
                    }
                    else
                    {
                        m_vis_DeviceT = float.NaN;
                    }

                    if (sysVoltageVarRef != null && sysVoltageVarRef.IsLoaded)
                    {
                        // The integer reading is scaled by 0.001; for example, 3600 becomes 3.6.
                        // An absent or unloaded reading gives NaN.
                        m_vis_SupplyVoltage = sysVoltageVarRef.GetAsInt32 * 0.001f;
                    }
                    else
                    {
                        m_vis_SupplyVoltage = float.NaN;
                    }

                    if (batteryLevelVarRef != null && batteryLevelVarRef.IsLoaded)
                    {
                        // Clamped from above only: 130 becomes 100, while a negative value passes
                        // through unchanged. A missing reading sets the nullable field to null
                        // rather than NaN.
                        m_vis_BatteryLevel = batteryLevelVarRef.GetAsInt32 > 100 ? 100 : batteryLevelVarRef.GetAsInt32;
                    }
                    else
                    {
                        m_vis_BatteryLevel = null;
                    }

                    int i = 0;
                    // Состояния траектории - все сразу
                    SlaveVar_Integer chanStateVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_ChsSt) as SlaveVar_Integer;
                    //Проценты ошибок лучей 
                    SlaveVar_Integer errorPercOfMeasuresRays0_1_VarRef = auto_UserFormVariables.GetVariableRefByShortName("ErrorPerc_Rays01") as SlaveVar_Integer;
                    SlaveVar_Integer errorPercOfMeasuresRays2_3_VarRef = auto_UserFormVariables.GetVariableRefByShortName("ErrorPerc_Rays23") as SlaveVar_Integer;
                    SlaveVar_Integer errorPercOfMeasuresRays4_5_VarRef = auto_UserFormVariables.GetVariableRefByShortName("ErrorPerc_Rays45") as SlaveVar_Integer;
                    SlaveVar_Integer errorPercOfMeasuresRays6_7_VarRef = auto_UserFormVariables.GetVariableRefByShortName("ErrorPerc_Rays67") as SlaveVar_Integer;

                    // Ray error percentages arrive packed two per 32-bit value. All five variables
                    // must exist, but IsLoaded is not tested here. If any variable is absent,
                    // rcsStatusValue stays 0 and rayErrorsPerc keeps what it held after an earlier
                    // call.
                    if (chanStateVarRef != null && errorPercOfMeasuresRays0_1_VarRef != null
                        && errorPercOfMeasuresRays2_3_VarRef != null
                        && errorPercOfMeasuresRays4_5_VarRef != null
                        && errorPercOfMeasuresRays6_7_VarRef != null)
                    {
                        rcsStatusValue = (uint) chanStateVarRef.GetAsInt64;
                        UInt32 valTemp = (uint) errorPercOfMeasuresRays0_1_VarRef.GetAsInt64;
                        // The low 16 bits belong to the even ray and the high 16 bits to the odd
                        // ray; for example, 0x0005_0003 gives ray 0 = 3 and ray 1 = 5.
                        rayErrorsPerc[0] = valTemp & 0xFFFF;
                        rayErrorsPerc[1] = valTemp >> 16;

                        
                        valTemp = (uint)errorPercOfMeasuresRays2_3_VarRef.GetAsInt64;
                        rayErrorsPerc[2] = valTemp & 0xFFFF;
                        rayErrorsPerc[3] = valTemp >> 16;

                        
                        valTemp = (uint)errorPercOfMeasuresRays4_5_VarRef.GetAsInt64;
                        rayErrorsPerc[4] = valTemp & 0xFFFF;
                        rayErrorsPerc[5] = valTemp >> 16;

                        
                        valTemp = (uint)errorPercOfMeasuresRays6_7_VarRef.GetAsInt64;
                        rayErrorsPerc[6] = valTemp & 0xFFFF;
                        rayErrorsPerc[7] = valTemp >> 16;
                    }

                    // Per-ray variable names are formed by appending the ray index to a prefix;
                    // for example, ray 3 looks up "Agc_3" and "SNR_3". All eight error percentages
                    // are copied. A ray's flow speed, ray speed, AGC index and SNR change only
                    // when all four of its variables exist; otherwise they keep their earlier
                    // values.
                    for (i = 0; i < 8; ++i)
                    {
                        m_vis_PercOfErrors[i] = (float) rayErrorsPerc[i];

                        SlaveVar_Float chFlowSpeedVarRef =
                            auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_VFlow_X + i) as SlaveVar_Float;
                        SlaveVar_Float chRaySpeedVarRef =
                            auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_Vray_X + i) as SlaveVar_Float;

                        SlaveVar_Integer agcIndexVarRef = auto_UserFormVariables.GetVariableRefByShortName("Agc_" + i) as SlaveVar_Integer;
                        SlaveVar_Float snrVarRef = auto_UserFormVariables.GetVariableRefByShortName("SNR_" + i) as SlaveVar_Float;

                        if (chFlowSpeedVarRef != null && chRaySpeedVarRef != null
                            && agcIndexVarRef != null && snrVarRef != null)
                        {
                            flowSpeeds[i] = chFlowSpeedVarRef.GetAsFloat32;
                            raySpeeds[i] = chRaySpeedVarRef.GetAsFloat32;
                            m_vis_rayAgcIndexes[i] = (UInt16)agcIndexVarRef.GetAsInt32;
                            m_vis_snrValues[i] = snrVarRef.GetAsFloat32;
                        }
                    }

                    // This block needs at least 43 polled variables and C_VER_2_48 or later.
                    // Without it, the ray count, channel statuses, criteria, pressure, temperature
                    // and alarm code are not refreshed.
                    if (auto_UserFormVariables.VariablesList.Count >= 43
                        && UsedFWVersionId >= C_VER_2_48)
                    {
                        SlaveVar_Integer firstGainVarRef = auto_UserFormVariables.GetVariableRefByShortName("Rg") as SlaveVar_Integer;
                        SlaveVar_Float crit1VarRef = auto_UserFormVariables.GetVariableRefByShortName("SS Warning") as SlaveVar_Float;
                        SlaveVar_Float crit2VarRef = auto_UserFormVariables.GetVariableRefByShortName("SS Alarm") as SlaveVar_Float;
                        SlaveVar_Integer statusOfSosErrorRaysVarRef = auto_UserFormVariables.GetVariableRefByShortName("StatusOfSS") as SlaveVar_Integer;

                        SlaveVar_Integer raysCntVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_NRays) as SlaveVar_Integer;
                        SlaveVar_Integer disabledRaysVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_OffRays) as SlaveVar_Integer;

						SlaveVar_Flags meterStatusRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_AlarmsWarnings) as SlaveVar_Flags;

                        if (meterStatusRef != null && meterStatusRef.IsLoaded)
                        {
                            // The P/T sensors count as available when none of the bits in
                            // m_MaskOfSensorsPTavailable are set in the status flags. An absent or
                            // unloaded status keeps the previous value.
                            m_vis_SensorsPTavailable = (meterStatusRef.VariableValue & m_MaskOfSensorsPTavailable) == 0;
                        }

                        // All six variables must exist before any of them is used. Otherwise the
                        // criteria, the speed-of-sound error mask and the channel statuses keep
                        // their old values, and allRaysCnt stays 0.
                        if (firstGainVarRef != null && crit1VarRef != null && crit2VarRef != null
                            && statusOfSosErrorRaysVarRef != null
                            && raysCntVarRef != null && disabledRaysVarRef != null)
                        {
                            m_vis_FirstGain_RG = firstGainVarRef.GetAsInt32;
                            m_vis_Criteria_1 = crit1VarRef.GetAsFloat32;
                            m_vis_Criteria_2 = crit2VarRef.GetAsFloat32;
                            m_vis_SOSErrorRaysMask = statusOfSosErrorRaysVarRef.GetAsInt32;

                            allRaysCnt = raysCntVarRef.GetAsInt32;
                            _ = disabledRaysVarRef.GetAsInt32;

                            
                            for (i = 0; i < allRaysCnt; ++i)
                            {
                                // Each ray takes two bits of the status word, ray i at bits 2i and
                                // 2i+1; for example, 0b1001 gives ray 0 = 1 and ray 1 = 2.
                                m_ChannelsStatuses[i] = (byte) ((rcsStatusValue >> (2 * i)) & 0x3);
                            }

                        }

                        SlaveVar_Float tVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_T_C) as SlaveVar_Float;
                        SlaveVar_Float pAbsVarRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_Pabs_MPA) as SlaveVar_Float;
                        // Pressure and temperature are set together, or both become NaN. They are
                        // the inputs passed to CalculateProperties in the speed-of-sound block.
                        if(tVarRef != null && pAbsVarRef != null && tVarRef.IsLoaded && pAbsVarRef.IsLoaded)
                        {
                            m_vis_PressureA = pAbsVarRef.GetAsFloat32;
                            m_vis_Temper = tVarRef.GetAsFloat32;
                        }
                        else
                        {
                            m_vis_PressureA = float.NaN;
                            m_vis_Temper = float.NaN;
                        }

						SlaveVar_Flags alarmCodeRef = auto_UserFormVariables.GetVariableRefByShortName(Device_BP20Uni.S_ShortName_AlarmCode) as SlaveVar_Flags;
						if (alarmCodeRef != null && alarmCodeRef.IsLoaded)
						{
							// Updated only when the variable is loaded; otherwise m_vis_AlarmCode
							// keeps its previous value.
							m_vis_AlarmCode = (UInt32)alarmCodeRef.VariableValue;
						}
                    }

                    // Расчёт профиля потока, асимметрии потока, направленности потока
                    int availRaysMask = ((IUfgDiagnosticData)this).AvailableRaysMask;
                    // The numerators and denominators stay zero when the block below is skipped.
                    // In that case sumAll is also 0, and all three ratios become NaN.
                    float num_flow_profile = 0.0f;
                    float den_flow_profile = 0.0f;
                    float num_flow_sim = 0.0f;
                    float den_flow_sim = 0.0f;
                    float num_flow_sw = 0.0f;
                    float den_flow_sw = 0.0f;

                    int actCounter = 0;
                    float sumAll = 0.0f;

                    // Ratios are computed only when at least one ray is available and none of the
                    // available rays carries a speed-of-sound error bit. For example, available
                    // mask 0b0110 with error mask 0b0100 skips the block.
                    if (availRaysMask != 0 && (m_vis_SOSErrorRaysMask & availRaysMask) == 0)
                    {
                        // Available rays are packed in ray order into m_FlowSpeedValues; for
                        // example, mask 0b1011 puts rays 0, 1 and 3 into slots 0 to 2 and gives
                        // actCounter 3. Unavailable rays are zeroed in every display array, so the
                        // view shows zeros for them.
                        for (int j = 0; j < 8; ++j)
                        {
                            if ((availRaysMask & (1 << j)) != 0)
                            {
                                m_FlowSpeedValues[actCounter++] = flowSpeeds[j];
                                sumAll += flowSpeeds[j];
                            }
                            else
                            {
                                m_vis_PercOfErrors[j] = 0.0f;
                                raySpeeds[j] = 0.0f;
                                flowSpeeds[j] = 0.0f;
                                m_vis_rayAgcIndexes[j] = 0;
                                m_vis_snrValues[j] = 0.0f;
                            }
                        }
                        // sumAll becomes the absolute mean speed of the available rays; for
                        // example, speeds 8, -10 and 8 give |6/3| = 2.
                        sumAll = actCounter > 0 ? Math.Abs(sumAll / actCounter) : float.NaN;
                        // With one ray, every ratio is that speed over itself, so profile,
                        // symmetry and swirl all come out as 1.
                        if(actCounter == 1)
                        {
                            den_flow_profile = num_flow_profile =
                            num_flow_sim = den_flow_sim =
                            num_flow_sw = den_flow_sw = m_FlowSpeedValues[0];
                        }
                        // With two rays, profile is the larger speed over the smaller; for
                        // example, 9 and 6 give 1.5. With three rays, profile is twice the middle
                        // speed over the sum of the outer two; for example, 8, 10, 8 give 20/16 =
                        // 1.25. In both cases symmetry and swirl are first over last.
                        if(actCounter == 2 || actCounter == 3)
                        {
                            if(actCounter == 3)
                            {
                                den_flow_profile = (m_FlowSpeedValues[0] + m_FlowSpeedValues[actCounter - 1]);
                                num_flow_profile = 2.0f * m_FlowSpeedValues[1];
                            }
                            else
                            {
                                den_flow_profile = m_FlowSpeedValues[0] < m_FlowSpeedValues[actCounter - 1] ? m_FlowSpeedValues[0] : m_FlowSpeedValues[actCounter - 1];
                                num_flow_profile = m_FlowSpeedValues[0] > m_FlowSpeedValues[actCounter - 1] ? m_FlowSpeedValues[0] : m_FlowSpeedValues[actCounter - 1];
                            }
                            num_flow_sw = num_flow_sim = m_FlowSpeedValues[0];
                            den_flow_sw = den_flow_sim = m_FlowSpeedValues[actCounter - 1];

                        }
                        // With four or five rays: profile = (second + second-last) / (first +
                        // last); symmetry = first two over last two; swirl = (first + second-last)
                        // / (second + last). For example, 6, 9, 9, 6 gives profile 18/12 = 1.5,
                        // symmetry 1 and swirl 1. With five rays the middle slot is not used.
                        if (actCounter == 4 || actCounter == 5)
                        {
                            den_flow_profile = (m_FlowSpeedValues[0] + m_FlowSpeedValues[actCounter - 1]);
                            num_flow_profile = m_FlowSpeedValues[1] + m_FlowSpeedValues[actCounter - 2];

                            num_flow_sim = m_FlowSpeedValues[0] + m_FlowSpeedValues[1];
                            den_flow_sim = m_FlowSpeedValues[actCounter - 1] + m_FlowSpeedValues[actCounter - 2];
                            
                            num_flow_sw = m_FlowSpeedValues[0] + m_FlowSpeedValues[actCounter - 2];
                            den_flow_sw = m_FlowSpeedValues[1] + m_FlowSpeedValues[actCounter - 1];

                        }

                        // With six or seven rays, everything shifts inward by one. Profile uses
                        // slots 2 and n-3 over slots 1 and n-2, symmetry compares the first three
                        // with the last three, and swirl is (1 + n-3) over (2 + n-2). For example,
                        // 5, 7, 9, 9, 7, 5 gives profile 18/14 ≈ 1.29, symmetry 21/21 = 1 and
                        // swirl 16/16 = 1.
                        if (actCounter == 6 || actCounter == 7)
                        {
                            den_flow_profile = m_FlowSpeedValues[1] + m_FlowSpeedValues[actCounter - 2];
                            num_flow_profile = m_FlowSpeedValues[2] + m_FlowSpeedValues[actCounter - 3];


                            num_flow_sim = m_FlowSpeedValues[0] + m_FlowSpeedValues[1] + m_FlowSpeedValues[2];
                            den_flow_sim = m_FlowSpeedValues[actCounter - 1] + m_FlowSpeedValues[actCounter - 2] + m_FlowSpeedValues[actCounter - 3];

                            num_flow_sw = m_FlowSpeedValues[1] + m_FlowSpeedValues[actCounter - 3];
                            den_flow_sw = m_FlowSpeedValues[2] + m_FlowSpeedValues[actCounter - 2];
                        }

                        // With eight rays, profile uses slots 3 and 4 over slots 2 and 5, symmetry
                        // is the first four over the last four, and swirl is slots 2 and 4 over
                        // slots 3 and 5.
                        if (actCounter == 8)
                        {
                            den_flow_profile = m_FlowSpeedValues[2] + m_FlowSpeedValues[actCounter - 3];
                            num_flow_profile = m_FlowSpeedValues[3] + m_FlowSpeedValues[actCounter - 4];


                            num_flow_sim = m_FlowSpeedValues[0] + m_FlowSpeedValues[1] + m_FlowSpeedValues[2] + m_FlowSpeedValues[3];
                            den_flow_sim = m_FlowSpeedValues[actCounter - 1] + m_FlowSpeedValues[actCounter - 2] + m_FlowSpeedValues[actCounter - 3] + m_FlowSpeedValues[actCounter - 4];

                            num_flow_sw = m_FlowSpeedValues[2] + m_FlowSpeedValues[actCounter - 4];
                            den_flow_sw = m_FlowSpeedValues[3] + m_FlowSpeedValues[actCounter - 3];
                        }
                    }

                    // A mean speed that is NaN or below 0.1 makes all three ratios NaN, so no
                    // ratio is formed at near-zero flow; for example, a mean of 0.05 gives NaN.
                    if (Single.IsNaN(sumAll) || sumAll < 1.0e-1)
                    {
                        m_vis_FlowProfile = Single.NaN;
                        m_vis_FlowSymmetry = Single.NaN;
                        m_vis_FlowSwirl = Single.NaN;
                    }
                    else
                    {
                        // Each ratio divides only when its own denominator is non-zero. For
                        // example, a zero last-ray speed makes symmetry NaN while profile can
                        // still be a number.
                        m_vis_FlowProfile = den_flow_profile != 0.0f ? num_flow_profile/den_flow_profile : Single.NaN;
                        m_vis_FlowSymmetry = den_flow_sim != 0.0f ? num_flow_sim/den_flow_sim : Single.NaN;
                        m_vis_FlowSwirl = den_flow_sw != 0.0f ? num_flow_sw/den_flow_sw : Single.NaN;
                    }
                }


                // Skipped until LoadCompletedHighPriorityTask_TSAFE has built a calculator from
                // the device's gas mix. The result is cleared and m_vis_SpeedOfSound_Calc is reset
                // to NaN every time, so a failed calculation never leaves an older value on show.
                if(m_vis_SpeedOfSoundCalculator != null)
                {
                    m_vis_SpeedOfSound_Result.Clear();
                    m_vis_SpeedOfSound_Result.CalculateAllProps = true;
                    m_vis_SpeedOfSound_Calc = Single.NaN;

                    // The calculation runs only when both sensor flags are known and true. An
                    // empty or null string from CalculateProperties counts as success. It uses the
                    // m_vis_Temper and m_vis_PressureA set above, and this block runs outside the
                    // lock.
                    if (    ((IUfgDiagnosticData)this).vis_Sensor_P_IsOK.HasValue
                            && ((IUfgDiagnosticData)this).vis_Sensor_T_IsOK.HasValue
                            && ((IUfgDiagnosticData)this).vis_Sensor_P_IsOK.Value
                            && ((IUfgDiagnosticData)this).vis_Sensor_T_IsOK.Value
                            && string.IsNullOrEmpty(m_vis_SpeedOfSoundCalculator.CalculateProperties(m_vis_Temper,
                                                                                    m_vis_PressureA, 0, ref m_vis_SpeedOfSound_Result)))
                    {
                        // Rounded to two decimals, like the measured speed of sound at the top of
                        // the method.
                        m_vis_SpeedOfSound_Calc = (float) Math.Round(m_vis_SpeedOfSound_Result.SpeedOfSound, 2);
                    }

                }

                // The control is refreshed only when a control was requested, still exists, and
                // the ray count read above is positive.
                if (withUserControl && m_Visualization_Uctrl_2 != null && allRaysCnt > 0)
                {
                    m_Visualization_Uctrl_2.UpdateMyView(this);
                }
            }
            else
            {
                // Outside Ready_AllOK, a usable control is told to show no data by passing null.
                if (loc_SpecControlCanUsed && withUserControl && m_Visualization_Uctrl_2 != null)
                {
                    m_Visualization_Uctrl_2.UpdateMyView(null);
                }
            }
        }

        #endregion //Для ISpecificVisualizations

        #region Переопределение общего слушателя изменения состояния ВУ (метод OnSlaveDeviceStateChanged)

        /// <summary>
        /// Base state handling runs first. The live control is then told about the new connection
        /// state, while a disposed or disposing control is left alone.
        /// </summary>
        internal override void UpdateDeviceStateBy_IOChannel(ConnectionStateEnum newState)
        {
            base.UpdateDeviceStateBy_IOChannel(newState);
            if (m_Visualization_Uctrl_2 != null && !(m_Visualization_Uctrl_2.IsDisposed || m_Visualization_Uctrl_2.Disposing || m_Visualization_Uctrl_2.IsDisposed))
            {
                m_Visualization_Uctrl_2.UpdateIfIOChannelConnectedChanged_InvokeImpl(newState);
            }
        }

        #endregion //Переопределение общего слушателя изменения состояния ВУ (метод OnSlaveDeviceStateChanged)

        #region IDisposable

        /// <summary>
        /// Only a live control is asked to dispose itself, through its invoke wrapper, and the
        /// field is then cleared. A control that is already disposed stays referenced until
        /// CreateAndGetCustomControls replaces it.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (m_Visualization_Uctrl_2 != null && !(m_Visualization_Uctrl_2.IsDisposed || m_Visualization_Uctrl_2.Disposing || m_Visualization_Uctrl_2.IsDisposed))
            {
                m_Visualization_Uctrl_2.Disposing_InvokeImpl();
                m_Visualization_Uctrl_2 = null;
            }
        }

        #endregion //IDisposable

        /// <summary>
        /// C_DeviceName also feeds the class attribute above. The base constructor receives
        /// C_DeviceGuidStr together with both names.
        /// </summary>
        private const string C_DeviceName = "Расходомер-счётчик газа 'UFG' (ВР-20)";
        private const string C_DeviceNameShort = "UFG ВР-20";
        private const string C_DeviceGuidStr = "0BF1A8E5-5BF6-4EDC-AD69-E3E1B22103A7";

        /// <summary>
        /// Builds the version table, the humidity register and the tool list, then selects the
        /// default version entry.
        /// </summary>
        public Device_BP20_UFG_Ep()
            : base(C_DeviceGuidStr, C_DeviceName, C_DeviceNameShort)
        {
            mp_SupportedFWVersions = new KeyValuePair<string, int>[]
            {
                /*mp_SupportedFWVersions[0]*/new KeyValuePair<string, int>("2.48.1.0_C0", C_VER_2_48_C0),
                /*mp_SupportedFWVersions[1]*/new KeyValuePair<string, int>("2.48.1.0", C_VER_2_48),
                /*mp_SupportedFWVersions[2]*/new KeyValuePair<string, int>("2.59.1.0", C_VER_2_57),
                /*mp_SupportedFWVersions[3]*/new KeyValuePair<string, int>("3.26.1.0", C_VER_3_26),
                /*mp_SupportedFWVersions[4]*/new KeyValuePair<string, int>("3.31.1.0", C_VER_3_28),
                /*mp_SupportedFWVersions[5]*/new KeyValuePair<string, int>("3.34.1.0", C_VER_3_34),
                /*mp_SupportedFWVersions[6]*/new KeyValuePair<string, int>("4.0.1.0", C_VER_4_00),
                /*mp_SupportedFWVersions[7]*/new KeyValuePair<string, int>("4.3.1.0", C_VER_4_03),
                /*mp_SupportedFWVersions[8]*/new KeyValuePair<string, int>("4.6.2.0", C_VER_4_06),
                /*mp_SupportedFWVersions[9]*/new KeyValuePair<string, int>("4.14.2.0", C_VER_4_14),
				/*mp_SupportedFWVersions[10]*/new KeyValuePair<string, int>("4.19.2.0", C_VER_4_19),
                /*mp_SupportedFWVersions[11]*/new KeyValuePair<string, int>("4.20.2.0", C_VER_4_20),
                /*mp_SupportedFWVersions[12]*/new KeyValuePair<string, int>("4.21.2.0", C_VER_4_21),
                /*mp_SupportedFWVersions[13]*/new KeyValuePair<string, int>("4.22.2.0", C_VER_4_22),
                /*mp_SupportedFWVersions[14]*/new KeyValuePair<string, int>("4.23.3.0", C_VER_4_22),//Та же, что и 4_22, случайно выпущена
                /*mp_SupportedFWVersions[15]*/new KeyValuePair<string, int>("4.24.3.0", C_VER_4_24),
            };

            // The humidity register is built here whatever the firmware version, as a writable
            // word-cell float flagged UseInReport_HisData_Empty. Only the CalcId_GSSSD_MR_273_2018
            // list in GetVariables_ByCalcId uses it.
            m_GasMix_Humidity = new SlaveVar_Float(
                    0x0003_3030,
                    S_Float32Type,
                    m_InitOptions_Reg,
                    "Абс. влажность",
                    "г/м³",
                    "N2");
            m_GasMix_Humidity.CellStoreType = SegmentCellType.Word;
            m_GasMix_Humidity.CanWrite = true;
            m_GasMix_Humidity.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty;

            // Each tool form is registered with a one-element array of version ids. Most use
            // C_VER_2_48; the ROM and calibration viewers use C_VER_4_24, and the second voltage
            // test uses C_VER_3_34.
            List<SlaveDeviceSpecialInstruments> l_specInstr = new List<SlaveDeviceSpecialInstruments>();
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormEditSettings_BP20EpOuts), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_EditForm_Pbar_NoISP), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Form_BP20_Check_Q_v2), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_ViewROM), true, new int[] { C_VER_4_24 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_ViewCAL), true, new int[] { C_VER_4_24 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_T), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_P), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_U), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_Test_U_v2), true, new int[] { C_VER_3_34 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(Device_BP20_Form_ViewSettings), true, new int[] { C_VER_2_48 }));
            l_specInstr.Add(LoadSpecialInstrumentInfo_FromFormType(typeof(FormLoadSaveDeviceValues_v3), true, new int[] { C_VER_2_48 }));
            m_SpecialInstruments = l_specInstr.ToArray();

            m_UsedFWverIndex = 1;
        }

        #region Загрузка переменных версии

        /// <summary>
        /// Fills the version-dependent tables and variables. The control-register texts are set
        /// before base.LoadVersion_2015. The 64-bit totals, contract compressibility, calculation
        /// status words and daily statistics are added after it, and the fields they touch (m_Cv_*
        /// and m_GasMix_Ksg) are tested for null first.
        /// </summary>
        protected override void LoadVersion_2015(int ver, SoftwareApplicationEnum swApp)
        {
            // Assigning null from C_VER_3_34 on removes this bit's text, so loading a newer
            // version replaces any text left by an older one.
            m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x8000)] = ver < C_VER_3_34 ? "1 - отключить отображение суммарных объёмов" : null;
            if (ver >= C_VER_4_14)
            {
                m_TechnoControlRegisterCodesImpl[SlaveDevice_v3.GetFlagIndex(0x10)] = "Разрешить запись по Bluetooth";
            }

            base.LoadVersion_2015(ver, swApp);

            // From C_VER_4_22 the totals are 64-bit: six new variables whose addresses step by 4
            // from 0x0004_00B9.
            if (ver >= C_VER_4_22)
            {
                SlaveVar_Integer varVolWork = new SlaveVar_Integer(0x0004_00B9, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Рабочий объём", "м³", null);
                SlaveVar_Integer varVolWorkRev = new SlaveVar_Integer(0x0004_00BD, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Рабочий объём реверсивный", "м³", null);
                SlaveVar_Integer varVolStd = new SlaveVar_Integer(0x0004_00C1, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Стандартный объём", "м³", null);
                SlaveVar_Integer varVolStdRev = new SlaveVar_Integer(0x0004_00C5, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Стандартный объём реверсивный", "м³", null);
                SlaveVar_Integer varMassSum = new SlaveVar_Integer(0x0004_00C9, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Масса", "кг", null);
                SlaveVar_Integer varMassSumRev = new SlaveVar_Integer(0x0004_00CD, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Масса реверсивная", "кг", null);

                // Auto-update options move from each older total to its 64-bit counterpart and are
                // cleared on the old variable, so only the new variable carries them.
                if (m_Cv_Volume_Std != null && m_Cv_Volume_Std.AutoUpdateOptions != null)
                {
                    varVolStd.AutoUpdateOptions = m_Cv_Volume_Std.AutoUpdateOptions;
                    m_Cv_Volume_Std.AutoUpdateOptions = null;
                }
                if (m_Cv_VolumeRev_Std != null && m_Cv_VolumeRev_Std.AutoUpdateOptions != null)
                {
                    varVolStdRev.AutoUpdateOptions = m_Cv_VolumeRev_Std.AutoUpdateOptions;
                    m_Cv_VolumeRev_Std.AutoUpdateOptions = null;
                }
                if (m_Cv_Volume_Work != null && m_Cv_Volume_Work.AutoUpdateOptions != null)
                {
                    varVolWork.AutoUpdateOptions = m_Cv_Volume_Work.AutoUpdateOptions;
                    m_Cv_Volume_Work.AutoUpdateOptions = null;
                }
                if (m_Cv_MassSum != null && m_Cv_MassSum.AutoUpdateOptions != null)
                {
                    varMassSum.AutoUpdateOptions = m_Cv_MassSum.AutoUpdateOptions;
                    m_Cv_MassSum.AutoUpdateOptions = null;
                }
                if (m_Cv_MassSumRev != null && m_Cv_MassSumRev.AutoUpdateOptions != null)
                {
                    varMassSumRev.AutoUpdateOptions = m_Cv_MassSumRev.AutoUpdateOptions;
                    m_Cv_MassSumRev.AutoUpdateOptions = null;
                }

                // The six new totals are appended to m_CurrentValues; the older variables are not
                // removed here.
                m_CurrentValues.AddVariable(varVolWork);
                m_CurrentValues.AddVariable(varVolWorkRev);
                m_CurrentValues.AddVariable(varVolStd);
                m_CurrentValues.AddVariable(varVolStdRev);
                m_CurrentValues.AddVariable(varMassSum);
                m_CurrentValues.AddVariable(varMassSumRev);
            }

            // A second compressibility variable is built from m_GasMix_Ksg through its
            // constructor, renamed, and placed in m_DiapSettings.
            if (m_GasMix_Ksg != null)
            {
                SlaveVar_Float varContractKsg = new SlaveVar_Float(m_GasMix_Ksg);
                varContractKsg.Name = "Договорной Ксж";
                m_DiapSettings.AddVariable(varContractKsg);
            }

            // The test is strictly greater than C_VER_4_14, so firmware exactly at C_VER_4_14 gets
            // neither status variable.
            if (ver > C_VER_4_14)
            {
                // Holds 32 slots for a 32-bit flag word, and slots left null have no text. Slots 0
                // to 7 are filled by direct index; the rest go through GetFlagIndex of the bit
                // mask.
                string[] calcResultCodes = new string[32];
                calcResultCodes[0] = "Неверный состав газа";
                calcResultCodes[1] = "Сумма компонент газа не равно 100%";
                calcResultCodes[2] = "Ошибка при вычислении свойств смеси";
                calcResultCodes[3] = "Ошибка вычисления Zc";
                calcResultCodes[4] = "Ошибка вычисления Z";
                calcResultCodes[5] = "Ошибка при вычислении молярной доли H₂O";
                calcResultCodes[6] = "Ошибка при вычислении Xp";
                calcResultCodes[7] = "Требуемая точность не достигнута";
                calcResultCodes[SlaveDevice_v3.GetFlagIndex(0x0001_0000)] = "Выход за границы применяемости по температуры";
                calcResultCodes[SlaveDevice_v3.GetFlagIndex(0x0002_0000)] = "Выход за границы применяемости по давлению";
                calcResultCodes[SlaveDevice_v3.GetFlagIndex(0x0004_0000)] = "Превышение предельной концентрации водяного пара";
                calcResultCodes[SlaveDevice_v3.GetFlagIndex(0x8000_0000)] = "Состав газа применен";

                const string outOfRange = "Выход за диапазон: ";
                // Holds 64 slots for the 64-bit check word. The component texts come from
                // GetGasComponentNameById with the outOfRange prefix, and the top bit
                // 0x8000_0000_0000_0000 reports an unsuitable combination of components.
                string[] gasMixCheckCodes = new string[64];
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x1)] = "Выход за диапазон: Плотность при С.У.";
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x2)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Азот);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x4)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.ДиоксидУглерода);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x8)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Метан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x10)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Этан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x20)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Пропан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x40)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Бутан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x80)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.И_Бутан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x100)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Пентан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x200)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.И_Пентан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x400)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Гексан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x800)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Гептан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x1000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Октан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x2000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Нонан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x4000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Н_Декан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x8000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Водород);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x1_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Кислород);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x2_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.МоноксидУглерода);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x4_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Вода);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x8_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Сероводород);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x10_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Гелий);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x20_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Аргон);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x40_0000)] = outOfRange + WorkWithGasMixProps_Common.GetGasComponentNameById(GasMixComponentsEnum_VK.Неопентан);
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x80_0000)] = "Выход за диапазон: Абсолютная влажность";
                gasMixCheckCodes[SlaveDevice_v3.GetFlagIndex(0x8000_0000_0000_0000)] = "Неподходящее сочетание компонентов";

                // Both status words are read as current values at 0x0003_3086 and 0x0003_3088, and
                // are shown in the header and user view under the captions given.
                SlaveVar_Flags varCalcResult = new SlaveVar_Flags(0x0003_3086, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код результата расчёта свойств смеси газов", 0, calcResultCodes);
                SlaveVar_Flags varGasMixCheck = new SlaveVar_Flags(0x0003_3088, SlaveVar_Flags.ValueTypes.F_UInt64, m_InitOptions_Reg, "Статус проверки состава газа", 0, gasMixCheckCodes);
                varCalcResult.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Расчёт Z", AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, 10);
                varGasMixCheck.AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Состав газа", AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView, null, 11);
                m_CurrentValues.AddVariable(varCalcResult);
                m_CurrentValues.AddVariable(varGasMixCheck);
            }

            // From C_VER_4_21 two read-only groups of 14 daily statistics are built: the previous
            // day at 0x0004_0100 and the current day at 0x0004_0140. Each AddVariable returns the
            // next free address, so the order of the calls fixes the register layout, and
            // inserting a variable shifts every address after it.
            if (ver >= C_VER_4_21)
            {
                uint nextAddr = 0x0004_0100;
                // The group's segment number is the high 16 bits of the start address, which is 4
                // here.
                GroupOfVariables prevDayGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(nextAddr >> 16), "Статистика за предыдущие расчётные сутки");
                prevDayGroup.SetReadWriteAccess(true, false);
                // The first entry is a UNIX-time start of day. It is followed by twelve 32-bit
                // counters and a final alarm-flag word whose texts come from
                // m_ArchiveAlarmCodesBitsImpl.
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_DateTime(nextAddr, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Время начала предыдущих суток", null));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём рабочий", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём стандартный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный рабочий", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный стандартный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Масса", "кг", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса", "кг", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём рабочий реверсивный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём стандартный реверсивный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный рабочий реверсивный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный стандартный реверсивный", "м³", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Масса (реверс)", "кг", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса (реверс)", "кг", "N3"));
                nextAddr = prevDayGroup.AddVariable(new SlaveVar_Flags(nextAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Флаги нештатных ситуаций", 0, m_ArchiveAlarmCodesBitsImpl));
                GroupsOfVariables.Add(prevDayGroup);

                nextAddr = 0x0004_0140;
                GroupOfVariables curDayGroup = new GroupOfVariables(SegmentCellType.Word, (ushort)(nextAddr >> 16), "Статистика за текущие расчётные сутки");
                curDayGroup.SetReadWriteAccess(true, false);
                nextAddr = curDayGroup.AddVariable(new SlaveVar_DateTime(nextAddr, SlaveVar_DateTime.ValueTypes.DT_UNIX, m_InitOptions_Reg, "Время начала текущих суток", null));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём рабочий", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём стандартный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный рабочий", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный стандартный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Масса", "кг", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса", "кг", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём рабочий реверсивный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём стандартный реверсивный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный рабочий реверсивный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Объём восстановленный стандартный реверсивный", "м³", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Масса (реверс)", "кг", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Integer(nextAddr, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса (реверс)", "кг", "N3"));
                nextAddr = curDayGroup.AddVariable(new SlaveVar_Flags(nextAddr, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Флаги нештатных ситуаций", 0, m_ArchiveAlarmCodesBitsImpl));
                GroupsOfVariables.Add(curDayGroup);

                // Only the Developer application gets auto-update options on these groups. Short
                // names are paired with variables by position, and i is bounded by both the group
                // size and the name count.
                if (swApp == SoftwareApplicationEnum.Developer)
                {
                    string[] shortNames = new string[] { "Начало", "Vраб(м³)", "Vст(м³)", "Vраб,в(м³)", "Vст,в(м³)", "M(кг)", "Mв(кг)", "Vраб,обр(м³)", "Vст,обр(м³)", "Vраб,в,обр(м³)", "Vст,в,обр(м³)", "M,обр(кг)", "Mв,обр(кг)", "НС" };
                    for (int i = 0; i < prevDayGroup.VariablesCount && i < shortNames.Length; i++)
                    {
                        // The start time (first) and the flags (last) are shown in the header
                        // only; the volumes and masses in between also go to the user view.
                        AutoUpdateAppEnum auApp = (i == 0 || i == shortNames.Length - 1)
                            ? AutoUpdateAppEnum.AU_Header
                            : AutoUpdateAppEnum.AU_Header | AutoUpdateAppEnum.AU_UserView;
                        prevDayGroup.VariablesList[i].AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("П.сутки: " + shortNames[i], auApp, null, 0);
                        curDayGroup.VariablesList[i].AutoUpdateOptions = new SlaveVariable_AutoUpdateOptions("Т.сутки: " + shortNames[i], auApp, null, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Drives a two-step chain after a task completes. When the calculator-id read finishes,
        /// its formatted value picks a register list through GetVariables_ByCalcId, and a read task
        /// for that list is started. When that read finishes with every variable read, the
        /// calculator's display name is found by its id and the calculator is created. It is then
        /// fed density or molar parts and recalculates its coefficients, ready for
        /// Process_LoadResultOfDoneAUTransaction.
        /// </summary>
        internal override void LoadCompletedHighPriorityTask_TSAFE(HighPriorityTask task)
        {
            base.LoadCompletedHighPriorityTask_TSAFE(task);

            // The task's Tag must be an IHasGasMix_v2, because it supplies both the variable list
            // and the calculator table.
            if (task == m_vis_TaskForRead_CalculatorIdVariable && task.Tag is IHasGasMix_v2)
            {
                // An unloaded variable yields null, which stops the chain at this step.
                m_vis_SelectedGasMixCalcId = m_vis_TaskForRead_CalculatorIdVariable.VariableToRead.IsLoaded
                    ? m_vis_TaskForRead_CalculatorIdVariable.VariableToRead.GetFormattedValue()
                    : null;

                if (!string.IsNullOrEmpty(m_vis_SelectedGasMixCalcId))
                {
                    IList<ASlaveVariable> gasMixVars = ((IHasGasMix_v2)task.Tag).GetVariables_ByCalcId(m_vis_SelectedGasMixCalcId);
                    // The id-task field is cleared once the follow-up read starts, so a later
                    // completion of the same task no longer matches the first test.
                    m_vis_TaskForRead_CurGasMix = new HPTask_ReadListOfVariables(this, gasMixVars, null, null, task.Tag, null);
                    m_vis_TaskForRead_CalculatorIdVariable = null;
                    m_vis_TaskForRead_CurGasMix.Start();
                }
            }

            // Proceeds only when every composition variable was read and the id from step one is
            // still known.
            if (task == m_vis_TaskForRead_CurGasMix && m_vis_TaskForRead_CurGasMix.AllVariablesIsReaded
                && task.Tag is IHasGasMix_v2 && !string.IsNullOrEmpty(m_vis_SelectedGasMixCalcId))
            {
                // The id is mapped back to a display name because CreateCalculator takes the name.
                // If several entries match, the last one wins.
                KeyValuePair<string, string>[] calculators = ((IHasGasMix_v2)task.Tag).AvailableCalculators;
                string calculatorName = null;
                for (int i = 0; i < calculators.Length; i++)
                {
                    if (calculators[i].Value == m_vis_SelectedGasMixCalcId)
                    {
                        calculatorName = calculators[i].Key;
                    }
                }

                if (!string.IsNullOrEmpty(calculatorName))
                {
                    m_vis_SpeedOfSoundCalculator = WorkWithGasMixProps_Common.CreateCalculator(calculatorName);
                    if (m_vis_SpeedOfSoundCalculator != null)
                    {
                        for (int i = 0; i < m_vis_TaskForRead_CurGasMix.SlaveVariablesList.Count; i++)
                        {
                            SlaveVar_Float gasVar = m_vis_TaskForRead_CurGasMix.SlaveVariablesList[i] as SlaveVar_Float;
                            if (gasVar != null)
                            {
                                // A variable at the density register's address is passed as
                                // density when the calculator asks for density. Every other float
                                // is matched to a component by its Name, and a name that maps to
                                // component id 0 is skipped.
                                if (m_vis_SpeedOfSoundCalculator.NeedEnterDencity && m_GasMix_density != null
                                    && gasVar.LinearBeginAddress == m_GasMix_density.LinearBeginAddress)
                                {
                                    m_vis_SpeedOfSoundCalculator.SetGasDensity_20C(gasVar.GetAsFloat64);
                                }
                                else
                                {
                                    GasMixComponentsEnum_VK componentId = WorkWithGasMixProps_Common.GetGasComponentIdByName(gasVar.Name);
                                    if (componentId != 0)
                                    {
                                        m_vis_SpeedOfSoundCalculator.SetGasMolarPart(componentId, gasVar.GetAsFloat32, false);
                                    }
                                }
                            }
                        }
                        // Coefficients are recomputed once, after all inputs have been set.
                        m_vis_SpeedOfSoundCalculator.RecalculateCoeffs_WithGasMix();
                    }
                }
            }
        }

        #endregion //Загрузка переменных версии

        #region ------------------ Работа с памятью/калибровкой ------------

        /// <summary>
        /// Holds the storage layout reported by the device: the transfer buffer size, the passport
        /// capacity in bytes, the calibration record size, the record slots and the records used,
        /// plus eight reserved words.
        /// </summary>
        internal class BP20_DevicePassportStorageInfo
        {
            public int MediaBufferSize;
            public int PasportStorageCapacity;
            public int CalibrationRecSize;
            public int CalibrationRecCount;
            public int CalibrationRecUsed;
            public UInt16[] reserv8;

            public BP20_DevicePassportStorageInfo()
            {
                reserv8 = new ushort[8];
            }

            public static BP20_DevicePassportStorageInfo LoadFromRaw(byte[] rawData, int offset, int rawDataSize)
            {
                BP20_DevicePassportStorageInfo result = null;
                // The reply payload must be exactly 26 bytes, five words plus eight reserved
                // words. Any other size returns null, and the read tasks end when they get null.
                if (rawDataSize == 26)
                {
                    result = new BP20_DevicePassportStorageInfo();
                    // Every field is two bytes read in BytesOrder.LE2_12 order.
                    BytesOrder loc_BytesOrder = BytesOrder.LE2_12;

                    Convert8BytesBlock block;
                    block = new Convert8BytesBlock();
                    block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                    result.MediaBufferSize = block.Word0;
                    offset += 2;
                    // Sizes just above 256, 512 or 1024 (up to 31 more) are snapped down to that
                    // size, and any other value is reduced by 16. For example, 1040 becomes 1024,
                    // 530 becomes 512 and 300 becomes 284, while 1056 becomes 1040 because it lies
                    // outside every window.
                    if(result.MediaBufferSize > 1024 && result.MediaBufferSize < 1024 + 32)
                    {
                        result.MediaBufferSize = 1024;
                    }
                    if (result.MediaBufferSize > 512 && result.MediaBufferSize < 512 + 32)
                    {
                        result.MediaBufferSize = 512;
                    }
                    if (result.MediaBufferSize > 256 && result.MediaBufferSize < 256 + 32)
                    {
                        result.MediaBufferSize = 256;
                    }
                    if(result.MediaBufferSize != 256 && result.MediaBufferSize != 512 && result.MediaBufferSize != 1024)
                    {
                        result.MediaBufferSize -= 16;
                    }

                    // Each further field is one 2-byte word in the same order, with the offset
                    // advanced by 2 each time.
                    block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                    result.PasportStorageCapacity = block.Word0;
                    offset += 2;

                    block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                    result.CalibrationRecSize = block.Word0;
                    offset += 2;

                    block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                    result.CalibrationRecCount = block.Word0;
                    offset += 2;

                    block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                    result.CalibrationRecUsed = block.Word0;
                    offset += 2;

                    for (int i = 0; i < result.reserv8.Length; i++)
                    {
                        block.LoadBytes_2(rawData, offset, loc_BytesOrder);
                        result.reserv8[i] = block.Word0;
                        offset += 2;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Получить данные из памяти устройства - описание прибора
        /// </summary>
        internal class BP20_DevicePassportInfo_TaskOfRead : HighPriorityTask
        {
            /// <summary>
            /// Reads the passport area. Transaction 0 gets the storage layout, and transactions 1
            /// to m_passportBlocks each fetch one block of up to MediaBufferSize bytes into
            /// m_DataOfPassport.
            /// </summary>
            private BP20_DevicePassportStorageInfo m_DevicePassportStorageInfo;
            private byte[] m_DataOfPassport;
            private readonly Device_BP20_UFG_Ep m_SlaveRef_BP20_UFG_Ep;
            /// <summary>
            /// Always 1: block transactions begin right after the layout transaction.
            /// </summary>
            private int m_TaskOffset_readPassport;
            private int m_passportBlocks;

            internal override TransactionResult LastTransactionResult
            {
                set { m_LastTransactionResult = value; }
            }

            internal override string LastTrResultTxt
            {
                set { m_LastTrResultTxt = value; }
            }

            public bool AllVariablesIsReaded
            {
                get { return true; }
            }

            public BP20_DevicePassportStorageInfo DevicePassportStorageInfo
            {
                get { return m_DevicePassportStorageInfo; }
            }

            /// <summary>
            /// Unpacks whatever has been collected, and returns null until both the layout and the
            /// buffer exist. The two flags are reset first, so after a null result both read false.
            /// A non-empty error message is also written to the event log.
            /// </summary>
            public BP20_InfoFromROM_Passport Get_InfoFromROM_Passport(out string errorMsg)
            {
                errorMsg = null;
                this.InfoIsDamaged = false;
                this.InfoIsEmpty = false;

                BP20_InfoFromROM_Passport retVal = null;

                if (m_DataOfPassport != null && m_DevicePassportStorageInfo != null)
                {
                    bool rezLoc_InfoIsEmpty = false;
                    bool rezLoc_InfoIsDamaged = false;
                    retVal =
                        BP20_InfoFromROM_Passport.Unpack(m_DevicePassportStorageInfo.PasportStorageCapacity, m_DevicePassportStorageInfo.MediaBufferSize,
                                                         m_DataOfPassport, 0, out errorMsg, out rezLoc_InfoIsEmpty, out rezLoc_InfoIsDamaged);

                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "Get_InfoFromROM_Passport()", errorMsg);
                    }

                    this.InfoIsEmpty = rezLoc_InfoIsEmpty;
                    this.InfoIsDamaged = rezLoc_InfoIsDamaged;
                }

                return retVal;
            }

            public bool InfoIsEmpty { get; private set; }
            public bool InfoIsDamaged { get; private set; }

            //===========================
            public BP20_DevicePassportInfo_TaskOfRead(Device_BP20_UFG_Ep slaveRef,
                                                                    TransactionBeginEventDLG trBeginCallback,
                                                                    TransactionDoneEventDLG trDoneCallback, object tag)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback, null)
            {
                m_TaskOffset_readPassport = 1;
                m_passportBlocks = 0;

                m_SlaveRef_BP20_UFG_Ep = slaveRef;
            }

            /// <summary>
            /// Returns null, since the number of block transactions is only learned from the
            /// transaction 0 reply.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get { return null; }
            }

            #region Переопределние методов задачи высокого приоритета (чтение/запись данных)

            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

                int sendedBufBytes = 0;
                _FirstAnswerBlockSize = 0;

                // A negative number restarts at transaction 0.
                if (trNumber < 0)
                {
                    trNumber = 0;
                }

                if (trNumber == 0)
                {
                    // The layout request is a one-byte PDU, 0x52; MakeADU wraps it and returns the
                    // number of bytes to send.
                    sndBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset] = 0x52;
                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(1, sndBuf, ref _FirstAnswerBlockSize);
                    
                    trDescr = "Чтение информации о калибровке/паспорте...";
                }
                else if (trNumber >= m_TaskOffset_readPassport && trNumber < m_TaskOffset_readPassport + m_passportBlocks)
                {
                    // Block offset and length are sent as big-endian 16-bit values, and the last
                    // block is shorter. For example, capacity 1300 with a 512-byte buffer gives
                    // three blocks, and transaction 3 asks for offset 1024, length 276: bytes 0x50
                    // 0x04 0x00 0x01 0x14.
                    int curBlockIndex = trNumber - m_TaskOffset_readPassport;
                    int actOffset = curBlockIndex*m_DevicePassportStorageInfo.MediaBufferSize;
                    int lastDataByte = m_DevicePassportStorageInfo.PasportStorageCapacity - actOffset;
                    int dataBytesOnBlock = lastDataByte >= m_DevicePassportStorageInfo.MediaBufferSize
                                               ? m_DevicePassportStorageInfo.MediaBufferSize
                                               : lastDataByte;

                    int lastCmdByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset;

                    sndBuf[lastCmdByte++] = 0x50;
                    sndBuf[lastCmdByte++] = (byte) (actOffset >> 8);
                    sndBuf[lastCmdByte++] = (byte) (actOffset & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (dataBytesOnBlock >> 8);
                    sndBuf[lastCmdByte++] = (byte) (dataBytesOnBlock & 0xFF);

                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(lastCmdByte - m_SlaveRef_BP20_UFG_Ep.PDUOffset, sndBuf, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Чтение паспорта прибора (блок {0} из {1})...", curBlockIndex + 1, m_passportBlocks);
                }

                _MaxWaitAnswer_MS = UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswer_MS;

                // A transaction number outside the known range builds nothing, and -1 is returned
                // instead of 0.
                if (sendedBufBytes == 0)
                {
                    sendedBufBytes = -1;
                }

                return sendedBufBytes;
            }

            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;

                // NoAnswer is provisional, because CheckAnswer_UserCommands_v1 below sets the
                // result for every transaction number.
                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    result = TransactionResult.NoAnswer;
                }

                // Transaction 0 carries the layout reply; every other number is a passport block.
                if (newTrNumber == 0)
                {
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x52, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int dataOffset = m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1;
                        // The answer length minus the header and the RTU CRC (none in Modbus TCP) gives
                        // the payload size that LoadFromRaw expects.
                        m_DevicePassportStorageInfo = BP20_DevicePassportStorageInfo.LoadFromRaw(rcvBuf, dataOffset, receivedBytes - (m_SlaveRef_BP20_UFG_Ep.ModbusProtocol == ModbusType.ModbusTCP ? 0 : 2) - dataOffset);

                        // A layout reply that LoadFromRaw rejects leaves
                        // m_DevicePassportStorageInfo null, and the Done handling below then ends
                        // the task.
                        if (m_DevicePassportStorageInfo != null)
                        {
                            m_TaskOffset_readPassport = 1;
                            int actBlockN = 0;
                            int loc_passportSize = m_DevicePassportStorageInfo.PasportStorageCapacity;
                            // The block count is the capacity divided by the buffer size, rounded
                            // up: 1300 / 512 gives 2, plus 1, which makes 3.
                            if((loc_passportSize % m_DevicePassportStorageInfo.MediaBufferSize) != 0)
                            {
                                actBlockN = 1;
                            }
                            m_passportBlocks = loc_passportSize/m_DevicePassportStorageInfo.MediaBufferSize + actBlockN;
                            // A zero capacity leaves no buffer, and the Done handling below then
                            // ends the task.
                            if (loc_passportSize > 0)
                            {
                                m_DataOfPassport = new byte[loc_passportSize];
                            }
                            else
                            {
                                m_DataOfPassport = null;
                            }
                        }
                    }

                }
                else
                {
                    //Работаем с блоками паспорта
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x50, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int dataOffset = ((newTrNumber - m_TaskOffset_readPassport) * m_DevicePassportStorageInfo.MediaBufferSize);
                        // The reply echoes the offset and length as big-endian words in the four
                        // bytes after the function byte. The data follows from PDUOffset + 5.
                        UInt16 pasportOffsLoc = (UInt16)(rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1] << 8 | rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset + 2]);
                        UInt16 pasportCntLoc = (UInt16)(rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset + 3] << 8 | rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset + 4]);
                        int expectedCntLoc = Math.Min(m_DevicePassportStorageInfo.MediaBufferSize, m_DevicePassportStorageInfo.PasportStorageCapacity - dataOffset);

                        // An echo that differs from the expected offset, or from min(buffer,
                        // capacity - offset), counts as ServerError and is retried. For example,
                        // the third block of a 1300-byte passport must echo offset 1024 and length
                        // 276.
                        if (pasportCntLoc != expectedCntLoc || pasportOffsLoc != dataOffset
                            || m_DataOfPassport == null)
                        {
                            result = TransactionResult.ServerError;
                        }
                        else
                        {
                            // Each block is copied in at its echoed offset, so it lands in place
                            // even when resent.
                            Buffer.BlockCopy(rcvBuf, m_SlaveRef_BP20_UFG_Ep.PDUOffset + 5, m_DataOfPassport, pasportOffsLoc, pasportCntLoc);
                            // After each block the partial buffer is test-unpacked. As soon as it
                            // unpacks, newTrNumber jumps to the end and no further blocks are
                            // read; for example, a passport that fits in block 1 stops a
                            // three-block read after that block.
                            if (BP20_InfoFromROM_Passport.TryUnpack(m_DevicePassportStorageInfo.PasportStorageCapacity,
                                                                             m_DevicePassportStorageInfo.MediaBufferSize,
                                                                             m_DataOfPassport, 0))
                            {
                                newTrNumber = m_TaskOffset_readPassport + m_passportBlocks;//Все понятно - можем закончить
                            }
                        }
                    }
                }

                //Анализируем результат транзакции
                if (result == TransactionResult.Done)
                {
                    // Success resets the retry count and moves to the next number. A missing
                    // layout or buffer, or a number past the last block, sets -1 to end the task.
                    m_retryCnt = 0;

                    if (m_DevicePassportStorageInfo == null || m_DataOfPassport == null)
                    {
                        newTrNumber = -1;
                    }
                    else
                    {
                        ++newTrNumber;
                    }

                    if (!(newTrNumber < m_TaskOffset_readPassport + m_passportBlocks))
                    {
                        newTrNumber = -1;
                    }
                }
                else if (result != TransactionResult.Undefined)
                {
                    // Any failure keeps the same transaction number so it is resent, and the third
                    // consecutive failure ends the task.
                    ++m_retryCnt;
                    if (m_retryCnt >= 3)
                    {
                        newTrNumber = -1;
                    }
                }

                return result;
            }

            #endregion //Переопределние методов задачи высокого приоритета (чтение/запись данных)
        }

        /// <summary>
        /// Запись произвольных данных в паспорт 
        /// </summary>
        internal class BP20_DevicePassportInfo_TaskOfWrite : HighPriorityTask
        {
            /// <summary>
            /// Writes passport data in blocks. Transaction 0 sends the password when one is set,
            /// and transactions 1 onward send command 0x51 with offset, length and data. The block
            /// count comes from passportAreaSize, while the block lengths come from the data
            /// length.
            /// </summary>
            private readonly int m_CurBlockSize;
            private readonly int m_PassportAreaSize;
            private readonly byte[] m_DataOfPassport;
            private readonly Device_BP20_UFG_Ep m_SlaveRef_BP20_UFG_Ep;
            private int m_TaskOffset_writePassport;
            private int m_passportBlocks;

            internal override TransactionResult LastTransactionResult
            {
                set { m_LastTransactionResult = value; }
            }

            internal override string LastTrResultTxt
            {
                set { m_LastTrResultTxt = value; }
            }

            /// <summary>
            /// Признак, что все данные записаны
            /// </summary>
            public bool AllDataIsWrited { get; private set; }

            //===========================
            public BP20_DevicePassportInfo_TaskOfWrite(Device_BP20_UFG_Ep slaveRef,
                int dataBlockSize, int passportAreaSize, byte[] passpData,
                                                                    TransactionBeginEventDLG trBeginCallback,
                                                                    TransactionDoneEventDLG trDoneCallback, object tag)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback, null)
            {
                m_CurBlockSize = dataBlockSize;
                m_PassportAreaSize = passportAreaSize;
                m_DataOfPassport = passpData;
                
                m_TaskOffset_writePassport = 1;
                // The block count is passportAreaSize divided by dataBlockSize, rounded up; for
                // example, 1300 and 512 give 3.
                m_passportBlocks = passportAreaSize / dataBlockSize + (passportAreaSize%dataBlockSize == 0 ? 0:1);
                m_SlaveRef_BP20_UFG_Ep = slaveRef;

                AllDataIsWrited = false;
            }

            /// <summary>
            /// One password transaction plus one transaction per block.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 1 + m_passportBlocks;
                }
            }

            #region Переопределние методов задачи высокого приоритета (чтение/запись данных)

            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;

                int sendedBufBytes = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0)
                {
                    trNumber = 0;
                }

                // A restart clears the completion flag before anything is sent.
                if (trNumber == 0)
                {
                    AllDataIsWrited = false;
                }

                if (trNumber == 0)
                {//Проверка наличия записи в запрограммированные регистры

                    // Without a password variable or password text, the password step is skipped
                    // and writing starts at block 1.
                    if(m_PwdVar == null || string.IsNullOrEmpty(m_PasswordStr))
                    {
                        trNumber = 1;
                    }
                }

                if (trNumber == 0)
                {
                    #region Подготовка к записи

                    // The password goes through PrepareEnteredPwd and is sent as an ordinary
                    // variable write.
                    sendedBufBytes = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr),
                                                                      sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                    trDescr = "Подготовка к записи...";
                    #endregion //Подготовка к записи
                }
                else
                {
                    int lastCmdByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset;
                    // Block n starts at (n - 1) * m_CurBlockSize and carries the rest of the data,
                    // capped at one block. For example, 700 bytes with 512-byte blocks send 512
                    // bytes at offset 0, then 188 bytes at offset 512.
                    int actBlockOffset = ((trNumber - 1) * m_CurBlockSize);
                    int dataBytesOnBlock = m_DataOfPassport.Length - actBlockOffset;
                    if (dataBytesOnBlock > m_CurBlockSize)
                    {
                        dataBytesOnBlock = m_CurBlockSize;
                    }


                    sndBuf[lastCmdByte++] = 0x51;
                    sndBuf[lastCmdByte++] = (byte) (actBlockOffset >> 8);
                    sndBuf[lastCmdByte++] = (byte) (actBlockOffset & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (dataBytesOnBlock >> 8);
                    sndBuf[lastCmdByte++] = (byte) (dataBytesOnBlock & 0xFF);

                    // The data bytes follow the 5-byte header directly in the PDU.
                    Buffer.BlockCopy(m_DataOfPassport, actBlockOffset, sndBuf, lastCmdByte, dataBytesOnBlock);
                    lastCmdByte += dataBytesOnBlock;

                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(lastCmdByte - m_SlaveRef_BP20_UFG_Ep.PDUOffset, sndBuf, ref _FirstAnswerBlockSize);
                }

                _MaxWaitAnswer_MS = UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswerWrite_MS;

                if (sendedBufBytes == 0)
                {
                    sendedBufBytes = -1;
                }

                return sendedBufBytes;
            }

            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;

                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    result = TransactionResult.NoAnswer;
                }

                if (newTrNumber == 0)
                {
                    // Transaction 0's reply is checked as a write of the password variable.
                    result = TaskSource.LoadDataFromBuf_TSAFE(m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                }
                else
                {
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x51, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    // On a protocol exception, the last-result text shows the reply's function
                    // byte in hex.
                    if (result == TransactionResult.ProtocolException)
                    {
                        LastTrResultTxt = "Код " + rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset].ToString("X2");
                    }

                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int dataParseStart = m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1;
                        // The block's start and remaining length are recomputed from the
                        // transaction number, in the same way as in WriteCommandToSndBuf.
                        int actBlockStart = ((newTrNumber - 1) * m_CurBlockSize);
                        int dataBytesOnBlock = m_DataOfPassport.Length - actBlockStart;
                        if (dataBytesOnBlock > m_CurBlockSize)
                        {
                            dataBytesOnBlock = m_CurBlockSize;
                        }
                        else
                        {
                            // When the remaining data fits in one block, this is the final block.
                            // The number is set to m_passportBlocks, and the increment below then
                            // completes the task even if passportAreaSize allowed more blocks; for
                            // example, 700 bytes in a 3-block area finish after block 2.
                            newTrNumber = m_passportBlocks;
                        }

                        UInt16 startPos = (UInt16) (rcvBuf[dataParseStart]<<8 | rcvBuf[dataParseStart+1]); dataParseStart += 2;
                        UInt16 datalength = (UInt16)(rcvBuf[dataParseStart] << 8 | rcvBuf[dataParseStart + 1]); dataParseStart += 2;

                        // The device must echo the block's start and length; a mismatch is
                        // ServerError and is retried.
                        if (startPos != actBlockStart || datalength != dataBytesOnBlock)
                        {
                            result = TransactionResult.ServerError;
                        }
                    }
                }

                //Анализируем результат транзакции
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    ++newTrNumber;

                    // Reaching 1 + m_passportBlocks ends the task and marks all data written.
                    if (newTrNumber == 1 + m_passportBlocks)
                    {
                        newTrNumber = -1;
                        AllDataIsWrited = true;
                    }
                }
                else if (result != TransactionResult.Undefined)
                {
                    ++m_retryCnt;
                    if (m_retryCnt >= 3)
                    {
                        newTrNumber = -1;
                    }
                }

                return result;
            }

            #endregion
        }


        /// <summary>
        /// Получить данные из памяти устройства - поверки
        /// </summary>
        internal class BP20_DeviceCalibrationsInfo_TaskOfRead : HighPriorityTask
        {
            /// <summary>
            /// Reads calibration records. Transaction 0 gets the storage layout with command 0x52
            /// and clears any earlier records; transaction n then reads record n - 1 in full with
            /// command 0x53. Records are appended to m_DataOfCalibrations in index order.
            /// </summary>
            private BP20_DevicePassportStorageInfo m_DevicePassportStorageInfo;
            private List<byte[]> m_DataOfCalibrations;
            private readonly Device_BP20_UFG_Ep m_SlaveRef_BP20_UFG_Ep;
            private int m_TaskOffset_readCalibrations;
            private int m_MaxCalibrationsCount;
            private int m_CalibrationsUsed;

            internal override TransactionResult LastTransactionResult
            {
                set { m_LastTransactionResult = value; }
            }

            internal override string LastTrResultTxt
            {
                set { m_LastTrResultTxt = value; }
            }

            public bool AllVariablesIsReaded
            {
                get { return true; }
            }

            /// <summary>
            /// Returns null until the layout is known. After that it hands the record size, slot
            /// count, used count and collected records to GetCalibrations, even if fewer records
            /// than the used count were read.
            /// </summary>
            public BP20_InfoFromROM_Calibrations Get_InfoFromROM_Calibration()
            {
                BP20_InfoFromROM_Calibrations retVal = null;

                if (m_DevicePassportStorageInfo != null)
                {
                    retVal =
                        BP20_InfoFromROM_Calibrations.GetCalibrations(m_DevicePassportStorageInfo.CalibrationRecSize, m_DevicePassportStorageInfo.CalibrationRecCount, m_DevicePassportStorageInfo.CalibrationRecUsed,
                                                         m_DataOfCalibrations);
                }
                return retVal;
            }

            //===========================
            public BP20_DeviceCalibrationsInfo_TaskOfRead(Device_BP20_UFG_Ep slaveRef,
                                                                    TransactionBeginEventDLG trBeginCallback,
                                                                    TransactionDoneEventDLG trDoneCallback, object tag)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback, null)
            {
                m_TaskOffset_readCalibrations = 1;
                m_MaxCalibrationsCount = 0;
                m_CalibrationsUsed = 0;

                m_SlaveRef_BP20_UFG_Ep = slaveRef;

                m_DataOfCalibrations = new List<byte[]>();
            }

            internal override int? MaxTransactionsCount
            {
                get { return null; }
            }

            #region Переопределние методов задачи высокого приоритета (чтение/запись данных)

            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswer_MS;

                int sendedBufBytes = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0)
                {
                    trNumber = 0;
                }

                if (trNumber == 0)
                {
                    // A restart discards the records collected by an earlier run.
                    m_DataOfCalibrations.Clear();
                    sndBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset] = 0x52;
                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(1, sndBuf, ref _FirstAnswerBlockSize);
                    
                    trDescr = "Чтение информации о поверках...";
                }
                else if (trNumber >= m_TaskOffset_readCalibrations && trNumber < m_TaskOffset_readCalibrations + m_CalibrationsUsed)
                {
                    // Each record is read whole: index, offset 0 and length CalibrationRecSize,
                    // each as a big-endian 16-bit value. For example, record index 1 with size 64
                    // sends 0x53 0x00 0x01 0x00 0x00 0x00 0x40.
                    int curRecordIndex = trNumber - m_TaskOffset_readCalibrations;
                    int actOffset = 0;
                    int bytesOnRecord = m_DevicePassportStorageInfo.CalibrationRecSize;

                    int lastCmdByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset;

                    sndBuf[lastCmdByte++] = 0x53;
                    sndBuf[lastCmdByte++] = (byte) (curRecordIndex >> 8);
                    sndBuf[lastCmdByte++] = (byte) (curRecordIndex & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (actOffset >> 8);
                    sndBuf[lastCmdByte++] = (byte) (actOffset & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (bytesOnRecord >> 8);
                    sndBuf[lastCmdByte++] = (byte) (bytesOnRecord & 0xFF);

                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(lastCmdByte - m_SlaveRef_BP20_UFG_Ep.PDUOffset, sndBuf, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Чтение сведений о поверке №{0} из {1}...", curRecordIndex + 1, m_CalibrationsUsed);
                }

                _MaxWaitAnswer_MS = UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswer_MS;
                // Calibration reads wait 2000 ms longer than the normal or user-set answer
                // timeout.
                _MaxWaitAnswer_MS = _MaxWaitAnswer_MS + 2000;

                if (sendedBufBytes == 0)
                {
                    sendedBufBytes = -1;
                }

                return sendedBufBytes;
            }

            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;

                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    result = TransactionResult.NoAnswer;
                }
                
                if (newTrNumber == 0)
                {
                    // The protocol-exception text here uses the function byte, as in the passport
                    // tasks.
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x52, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    if (result == TransactionResult.ProtocolException)
                    {
                        LastTrResultTxt = "Код " + rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset].ToString("X2");
                    }

                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int dataOffset = m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1;
                        m_DevicePassportStorageInfo = BP20_DevicePassportStorageInfo.LoadFromRaw(rcvBuf, dataOffset, receivedBytes - (m_SlaveRef_BP20_UFG_Ep.ModbusProtocol == ModbusType.ModbusTCP ? 0 : 2) - dataOffset);

                        if (m_DevicePassportStorageInfo != null)
                        {
                            m_TaskOffset_readCalibrations = 1;

                            // The used-record count sets how many record transactions follow; with
                            // 0 used records the task ends after transaction 0.
                            m_MaxCalibrationsCount = m_DevicePassportStorageInfo.CalibrationRecCount;
                            m_CalibrationsUsed = m_DevicePassportStorageInfo.CalibrationRecUsed;
                        }
                    }
                }

                // Only numbers 1 to CalibrationRecUsed reach this check, so the transaction 0
                // reply is not parsed a second time.
                if (newTrNumber >= m_TaskOffset_readCalibrations && newTrNumber < m_TaskOffset_readCalibrations + m_CalibrationsUsed)
                {
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x53, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int recordIndex = newTrNumber - m_TaskOffset_readCalibrations;
                        int actOffset = 0;
                        int bytesOnRecord = m_DevicePassportStorageInfo.CalibrationRecSize;
                        int curAnswerByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1;
                        // The reply echoes the record index, offset and length as three big-endian
                        // words, and the record bytes start right after them.
                        UInt16 calRecordIndeReturned = (UInt16)(rcvBuf[curAnswerByte] << 8 | rcvBuf[curAnswerByte + 1]); curAnswerByte += 2;
                        UInt16 calDataOffsLoc = (UInt16)(rcvBuf[curAnswerByte] << 8 | rcvBuf[curAnswerByte + 1]); curAnswerByte += 2;
                        UInt16 calDataCntLoc = (UInt16)(rcvBuf[curAnswerByte] << 8 | rcvBuf[curAnswerByte + 1]); curAnswerByte += 2;

                        // Index, offset and length must all echo the request. On a mismatch the
                        // result is ServerError and the record is retried rather than appended.
                        if (calRecordIndeReturned != recordIndex || calDataOffsLoc != actOffset || calDataCntLoc != bytesOnRecord)
                        {
                            result = TransactionResult.ServerError;
                        }
                        else
                        {
                            byte[] recDataLoc = new byte[calDataCntLoc];
                            Buffer.BlockCopy(rcvBuf, curAnswerByte, recDataLoc, 0, calDataCntLoc);

                            // Each record gets its own array of exactly the echoed length.
                            m_DataOfCalibrations.Add(recDataLoc);
                        }
                    }

                }

                //Анализируем результат транзакции
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;

                    if (m_DevicePassportStorageInfo == null)
                    {
                        newTrNumber = -1;
                    }
                    else
                    {
                        ++newTrNumber;
                    }

                    // After the last used record the number reaches the end and the task finishes;
                    // for example, 2 used records run transactions 0, 1 and 2.
                    if (!(newTrNumber < m_TaskOffset_readCalibrations + m_CalibrationsUsed))
                    {
                        newTrNumber = -1;
                    }
                }
                else if (result != TransactionResult.Undefined)
                {
                    ++m_retryCnt;
                    if (m_retryCnt >= 3)
                    {
                        newTrNumber = -1;
                    }
                }

                return result;
            }

            #endregion //Переопределние методов задачи высокого приоритета (чтение/запись данных)
        }

        /// <summary>
        /// Запись информации об одной поверке
        /// </summary>
        internal class BP20_DeviceCalibrationInfo_TaskOfWrite : HighPriorityTask
        {
            /// <summary>
            /// Writes one calibration record with a single 0x54 command after the optional password
            /// step. m_RecIndex selects the record slot, and the data goes out as one block of
            /// m_CurBlockSize bytes.
            /// </summary>
            public readonly int m_RecIndex;
            private readonly int m_CurBlockSize;
            private readonly byte[] m_DataOfCal;
            private readonly Device_BP20_UFG_Ep m_SlaveRef_BP20_UFG_Ep;

            internal override TransactionResult LastTransactionResult
            {
                set { m_LastTransactionResult = value; }
            }

            internal override string LastTrResultTxt
            {
                set { m_LastTrResultTxt = value; }
            }

            /// <summary>
            /// Признак, что все данные записаны
            /// </summary>
            public bool AllDataIsWrited { get; private set; }

            //===========================
            public BP20_DeviceCalibrationInfo_TaskOfWrite(Device_BP20_UFG_Ep slaveRef,
                int recIndex, int dataBlockSize, byte[] calData,
                                                                    TransactionBeginEventDLG trBeginCallback,
                                                                    TransactionDoneEventDLG trDoneCallback, object tag)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback, null)
            {
                m_RecIndex = recIndex;
                m_CurBlockSize = dataBlockSize;
                m_DataOfCal = calData;
                m_SlaveRef_BP20_UFG_Ep = slaveRef;

                AllDataIsWrited = false;
            }

            /// <summary>
            /// One password transaction plus the single record write.
            /// </summary>
            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 1 + 1;
                }
            }

            #region Переопределние методов задачи высокого приоритета (чтение/запись данных)

            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;

                int sendedBufBytes = 0;
                _FirstAnswerBlockSize = 0;

                if (trNumber < 0)
                {
                    trNumber = 0;
                }

                if (trNumber == 0)
                {
                    AllDataIsWrited = false;
                }

                if (trNumber == 0)
                {//Проверка наличия записи в запрограммированные регистры

                    // As in the passport write, the password step is skipped when there is no
                    // password variable or password text.
                    if (m_PwdVar == null || string.IsNullOrEmpty(m_PasswordStr))
                    {
                        trNumber = 1;
                    }
                }

                if (trNumber == 0)
                {
                    #region Подготовка к записи

                    sendedBufBytes = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr),
                                                                      sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                    trDescr = "Подготовка к записи...";
                    #endregion //Подготовка к записи
                }
                else
                {
                    int lastCmdByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset;
                    int actOffset = 0;
                    // The header always states m_CurBlockSize as the length; dataBytesOnBlock is
                    // the number of real data bytes copied in before the padding.
                    int dataBytesOnBlock = m_DataOfCal.Length - actOffset;

                    // The header is the record index, offset 0 and the block size, each as a
                    // big-endian 16-bit value.
                    sndBuf[lastCmdByte++] = 0x54;
                    sndBuf[lastCmdByte++] = (byte) (m_RecIndex >> 8);
                    sndBuf[lastCmdByte++] = (byte) (m_RecIndex & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (actOffset >> 8);
                    sndBuf[lastCmdByte++] = (byte) (actOffset & 0xFF);
                    sndBuf[lastCmdByte++] = (byte) (m_CurBlockSize >> 8);
                    sndBuf[lastCmdByte++] = (byte) (m_CurBlockSize & 0xFF);

                    Buffer.BlockCopy(m_DataOfCal, actOffset, sndBuf, lastCmdByte, dataBytesOnBlock);

                    // Bytes after the data, up to the block size, are filled with 0xFF; for
                    // example, 100 data bytes in a 128-byte block get 28 bytes of 0xFF.
                    for (int i = dataBytesOnBlock; i < m_CurBlockSize; i++)
                    {
                        sndBuf[lastCmdByte + i] = (byte)0xFF;
                    }

                    lastCmdByte += m_CurBlockSize;

                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(lastCmdByte - m_SlaveRef_BP20_UFG_Ep.PDUOffset, sndBuf, ref _FirstAnswerBlockSize);
                    trDescr = string.Format("Запись сведений о поверке прибора (запись №{0})...", m_RecIndex+1);
                }

                _MaxWaitAnswer_MS = UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
                // Record writes wait 3000 ms longer than the write timeout.
                _MaxWaitAnswer_MS = _MaxWaitAnswer_MS + 3000;

                if (sendedBufBytes == 0)
                {
                    sendedBufBytes = -1;
                }

                return sendedBufBytes;
            }

            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;

                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    result = TransactionResult.NoAnswer;
                }

                if (newTrNumber == 0)
                {
                    result = TaskSource.LoadDataFromBuf_TSAFE(m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                }
                else
                {
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x54, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    if (result == TransactionResult.ProtocolException)
                    {
                        LastTrResultTxt = "Код " + rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset].ToString("X2");
                    }

                    if (result == TransactionResult.Done)
                    {
                        //Данные получены, обрабатываем
                        int dataParseStart = m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1;
                        // For transaction 1 the offset is 0 and the length equals the block size,
                        // so the else branch always runs and checks the echoed index and offset.
                        int actOffset = (newTrNumber - 1) * m_CurBlockSize;
                        int dataBytesOnBlock = m_CurBlockSize - actOffset;
                        if (dataBytesOnBlock > m_CurBlockSize)
                        {
                            dataBytesOnBlock = m_CurBlockSize;
                        }
                        else
                        {
                            UInt16 calIndexLoc = (UInt16)(rcvBuf[dataParseStart] << 8 | rcvBuf[dataParseStart + 1]); dataParseStart += 2;
                            UInt16 startPos = (UInt16)(rcvBuf[dataParseStart] << 8 | rcvBuf[dataParseStart + 1]); dataParseStart += 2;

                            if (startPos != actOffset || calIndexLoc != m_RecIndex)
                            {
                                result = TransactionResult.ServerError;
                            }
                        }
                    }
                }

                //Анализируем результат транзакции
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    ++newTrNumber;

                    // The record write is transaction 1, so reaching 2 finishes the task and marks
                    // the data written.
                    if (newTrNumber == 2)
                    {
                        newTrNumber = -1;
                        AllDataIsWrited = true;
                    }
                }
                else if (result != TransactionResult.Undefined)
                {
                    ++m_retryCnt;
                    if (m_retryCnt >= 3)
                    {
                        newTrNumber = -1;
                    }
                }

                return result;
            }

            #endregion //Переопределние методов задачи высокого приоритета (чтение/запись данных)
        }


        /// <summary>
        /// Очистка поверок приборов 
        /// </summary>
        internal class BP20_DeviceCalibrationInfo_TaskOfClear : HighPriorityTask
        {
            /// <summary>
            /// Erases the calibration records: an optional password step, then command 0x55
            /// followed by a fixed 4-byte value in BytesOrder.BE4_4321 order.
            /// </summary>
            private readonly Device_BP20_UFG_Ep m_SlaveRef_BP20_UFG_Ep;

            internal override TransactionResult LastTransactionResult
            {
                set { m_LastTransactionResult = value; }
            }

            internal override string LastTrResultTxt
            {
                set { m_LastTrResultTxt = value; }
            }

            //===========================
            public BP20_DeviceCalibrationInfo_TaskOfClear(Device_BP20_UFG_Ep slaveRef,
                                                                    TransactionBeginEventDLG trBeginCallback,
                                                                    TransactionDoneEventDLG trDoneCallback, object tag)
                : base(slaveRef, tag, trBeginCallback, trDoneCallback, null)
            {
                m_SlaveRef_BP20_UFG_Ep = slaveRef;
            }

            internal override int? MaxTransactionsCount
            {
                get
                {
                    return 1 + 1;
                }
            }

            #region Переопределние методов задачи высокого приоритета (чтение/запись данных)

            public override int WriteCommandToSndBuf(long globalTickMS, ref int trNumber, byte[] sndBuf, out int _MaxWaitAnswer_MS, out int _FirstAnswerBlockSize, out string trDescr)
            {
                trDescr = null;
                _MaxWaitAnswer_MS = TaskSource.IOTimings.MaxWaitAnswerWrite_MS;

                int sendedBufBytes = 0;
                _FirstAnswerBlockSize = 0;

                // Zero or negative numbers start at transaction 0.
                if (trNumber <= 0)
                {
                    trNumber = 0;
                }

                if (trNumber == 0)
                {//Проверка наличия записи в запрограммированные регистры

                    if (m_PwdVar == null || string.IsNullOrEmpty(m_PasswordStr))
                    {
                        trNumber = 1;
                    }
                }

                if (trNumber == 0)
                {
                    #region Подготовка к записи

                    sendedBufBytes = TaskSource.MakeADU_WriteVariable(m_PwdVar, TaskSource.PrepareEnteredPwd(m_PasswordStr),
                                                                      sndBuf, ref _MaxWaitAnswer_MS, ref _FirstAnswerBlockSize);

                    trDescr = "Подготовка к записи...";
                    #endregion //Подготовка к записи
                }
                else
                {
                    int lastCmdByte = m_SlaveRef_BP20_UFG_Ep.PDUOffset;

                    sndBuf[lastCmdByte++] = 0x55;
                    Convert8BytesBlock block = new Convert8BytesBlock();
                    block.DWord0 = 0x117733AB;
                    block.WriteBytes_4(sndBuf, lastCmdByte, BytesOrder.BE4_4321);
                    lastCmdByte = lastCmdByte + 4;

                    sendedBufBytes = m_SlaveRef_BP20_UFG_Ep.MakeADU(lastCmdByte - m_SlaveRef_BP20_UFG_Ep.PDUOffset, sndBuf, ref _FirstAnswerBlockSize);
                    trDescr = "Очистка сведений о поверках прибора...";
                }

                _MaxWaitAnswer_MS = UserWaitAnswerMS.HasValue ? UserWaitAnswerMS.Value : TaskSource.IOTimings.MaxWaitAnswerWrite_MS;
                // The erase waits 2000 ms longer than the write timeout.
                _MaxWaitAnswer_MS = _MaxWaitAnswer_MS + 2000;

                if (sendedBufBytes == 0)
                {
                    sendedBufBytes = -1;
                }

                return sendedBufBytes;
            }

            public override TransactionResult ProcessAnswer(long globalTickMS, ref int newTrNumber, byte[] sndBuf, int sendedBytes, byte[] rcvBuf, int receivedBytes)
            {
                TransactionResult result = TransactionResult.Undefined;

                if (receivedBytes == 0 && sendedBytes != 0)
                {
                    result = TransactionResult.NoAnswer;
                }
                
                if (newTrNumber == 0)
                {
                    result = TaskSource.LoadDataFromBuf_TSAFE(m_PwdVar, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);
                }
                else
                {
                    result = m_SlaveRef_BP20_UFG_Ep.CheckAnswer_UserCommands_v1(0x55, globalTickMS, sndBuf, sendedBytes, true, rcvBuf, receivedBytes);

                    if (result == TransactionResult.ProtocolException)
                    {
                        // Here the hex text comes from the byte after the function byte rather
                        // than from the function byte itself.
                        LastTrResultTxt = "Код " + rcvBuf[m_SlaveRef_BP20_UFG_Ep.PDUOffset + 1].ToString("X2");
                    }
                }
                
                //Анализируем результат транзакции
                if (result == TransactionResult.Done)
                {
                    m_retryCnt = 0;
                    ++newTrNumber;

                    // Transaction 1 is the erase, so reaching 2 ends the task.
                    if (newTrNumber == 2)
                    {
                        newTrNumber = -1;
                    }
                }
                else if (result != TransactionResult.Undefined)
                {
                    ++m_retryCnt;
                    if (m_retryCnt >= 3)
                    {
                        newTrNumber = -1;
                    }
                }

                return result;
            }

            #endregion //Переопределние методов задачи высокого приоритета (чтение/запись данных)
        }

        #endregion //Работа с памятью/калибровкой

        #region ---------------------------------- Назначение переменных для опроса  ---------------------------

        #region Переопределение: Назначение переменных для интерфейса гузера (пользователь войдёт в программу под любым паролем)
        
        /// <summary>
        /// Each call creates a new archive-info task bound to this device.
        /// </summary>
        HPTask_ReadDataArchiveInfo_UniReport_v3 IHasArchivesAndReports_v3.GetTaskForRead_DataArchiveInfo(TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return new MyHPTask_ReadDataArchiveInfo_Uni(this, trBeginCallback, trDoneCallback, tag);
        }

        /// <summary>
        /// Все поддерживаемые архивы событий
        /// </summary>
        EventTypeEnum[] IHasArchivesAndReports_v3.EventArchives
        {
            get { return UsedFWVersionId >= C_VER_4_03 ? m_SupportedEvents_after43 : m_SupportedEvents; }
        }

        /// <summary>
        /// Все поддерживаемые архивы данных
        /// </summary>
        ArchiveTypeEnum[] IHasArchivesAndReports_v3.DataArchives
        {
            get
            {
                return m_SupportedArchives;
            }
        }

        /// <summary>
        /// Получить список переменных для записи архивов  (SpecialApplicableOfSlaveVar.HisData_RecordDateTime используется для определения времени записи)
        /// </summary>
        /// <param name="archiveType">Тип архива</param>
        /// <param name="recordContainer">Объект с записью архива</param>
        /// <returns>Список переменных</returns>
        IList<ASlaveVariable> IHasArchivesAndReports_v3.GetVariablesForArchiveRecord(ArchiveTypeEnum archiveType, out object recordContainer)
        {
            // Builds a fresh group describing one data-archive record and returns its variable
            // list, with the group itself returned through recordContainer. The layout depends on
            // firmware: from C_VER_4_22 the running totals are 64-bit, from C_VER_2_50 masses are
            // included, and from C_VER_4_14 the alarm bit texts are filled in. The archive type
            // only changes the scaling.
            recordContainer = null;

            //Объём рабочий
            SlaveVar_Integer varVol_s_WithoutTrans;
            //Объём восстановленный рабочий
            SlaveVar_Integer varVol_s_WithoutTrans_Restored;
            //Объём рабочий суммарный
            SlaveVar_Integer varVol_s_WithoutTrans_Sum;
            //Объём рабочий реверсивный
            SlaveVar_Integer varVol_s_WithoutTrans_4Reverse;
            //Объём восстановленный рабочий реверсивный
            SlaveVar_Integer varVol_s_WithoutTrans_Restored_4Reverse;
            //Объём рабочий суммарный реверсивный
            SlaveVar_Integer varVol_s_WithoutTrans_Sum_4Reverse;

            //Объём стандартный
            SlaveVar_Integer varVol_s;
            //Объём восстановленный стандартный
            SlaveVar_Integer varVol_s_Restored;
            //Объём стандартный суммарный
            SlaveVar_Integer varVol_s_Std;
            //Объём стандартный реверсивный
            SlaveVar_Integer varVol_s_4Reverse;
            //Объём восстановленный стандартный реверсивный
            SlaveVar_Integer varVol_s_Restored_4Reverse;
            //Объём стандартный суммарный реверсивный
            SlaveVar_Integer varVol_s_Std_4Reverse;

            SlaveVar_Float varKsg;
            SlaveVar_Float varPabs;
            SlaveVar_Float varT;
            SlaveVar_Float varKpressure;

            SlaveVar_Integer varMass = null;
            SlaveVar_Integer varMass_4ReverseFlow = null;

            SlaveVar_Integer varMass_Corrected = null;
            SlaveVar_Integer varMass_Corrected_4ReverseFlow = null;

            SlaveVar_Integer varMass_Restored = null;
            SlaveVar_Integer varMass_Restored_4ReverseFlow = null;

            // The group uses word cells. The caller gets it back through recordContainer together
            // with the list.
            GroupOfVariables result = new GroupOfVariables(SegmentCellType.Word, 3, 2);
            recordContainer = result;

            //Время записи
            SlaveVar_DateTime varDT = new SlaveVar_DateTime(0x2003, SlaveVar_DateTime.ValueTypes.DT_SpiGr, m_InitOptions_Reg, "Дата/время записи", null);
            // The record time comes first; it is tagged HisData_RecordDateTime further down as the
            // record's timestamp.
            result.AddVariables(varDT);

            if (UsedFWVersionId >= C_VER_4_22)
            {
                // From C_VER_4_22 the 32-bit total and mass addresses that the else branch uses
                // are still added here, flagged Hidden. The totals themselves move to 64-bit
                // registers.
                SlaveVar_Integer[] unused = new SlaveVar_Integer[]
                 {
                    new SlaveVar_Integer(0x0003_200F, S_UInt32Type, m_InitOptions_Reg, "dummyVar_200F", null, null),
                    new SlaveVar_Integer(0x0003_201B, S_UInt32Type, m_InitOptions_Reg, "dummyVar_201B", null, null),
                    new SlaveVar_Integer(0x0003_2011, S_UInt32Type, m_InitOptions_Reg, "dummyVar_2011", null, null),
                    new SlaveVar_Integer(0x0003_201D, S_UInt32Type, m_InitOptions_Reg, "dummyVar_201D", null, null),
                    new SlaveVar_Integer(0x0003_203B, S_UInt32Type, m_InitOptions_Reg, "dummyVar_203B", null, null), 
                    new SlaveVar_Integer(0x0003_203D, S_UInt32Type, m_InitOptions_Reg, "dummyVar_203D", null, null),
                 };
                for (int i = 0; i < unused.Length; i++)
                {
                    unused[i].SpecialApplicable |= SpecialApplicableOfSlaveVar.Hidden;
                    result.AddVariable(unused[i]);
                }

                // From C_VER_4_22 the running totals are 64-bit, at addresses 4 apart starting
                // from 0x0003_2047.
                varVol_s_WithoutTrans_Sum =
                    new SlaveVar_Integer(0x0003_2047, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Рабочий объём", measUnitVolume_m3, null);
                varVol_s_WithoutTrans_Sum_4Reverse =
                    new SlaveVar_Integer(0x0003_204B, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Рабочий объём реверсивный", measUnitVolume_m3, null);

                varVol_s_Std =
                    new SlaveVar_Integer(0x0003_204F, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Стандартный объём", measUnitVolume_m3, null);
                varVol_s_Std_4Reverse =
                    new SlaveVar_Integer(0x0003_2053, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Стандартный объём реверсивный", measUnitVolume_m3, null);

                varMass =
                    new SlaveVar_Integer(0x0003_2057, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Масса", measUnitMass_kg, null);
                varMass_4ReverseFlow =
                    new SlaveVar_Integer(0x0003_205B, SlaveVar_Integer.ValueTypes.UInt64, m_InitOptions_Reg, "Масса реверсивная", measUnitMass_kg, null);
            }
            else
            {
                varVol_s_WithoutTrans_Sum =
                    new SlaveVar_Integer(0x0003_200F, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий", measUnitVolume_m3, null);
                varVol_s_WithoutTrans_Sum_4Reverse =
                    new SlaveVar_Integer(0x0003_201B, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный рабочий реверсивный", measUnitVolume_m3, null);

                varVol_s_Std =
                    new SlaveVar_Integer(0x0003_2011, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный", measUnitVolume_m3, null);
                varVol_s_Std_4Reverse =
                    new SlaveVar_Integer(0x0003_201D, S_UInt32Type, m_InitOptions_Reg, "Объем суммарный стандартный реверсивный", measUnitVolume_m3, null);

                // Before C_VER_4_22, mass totals exist only from C_VER_2_50; below that, varMass
                // stays null and no mass variables are added.
                if (UsedFWVersionId >= C_VER_2_50)
                {
                    varMass =
                        new SlaveVar_Integer(0x0003_203B, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса", measUnitMass_kg, null);
                    varMass_4ReverseFlow =
                        new SlaveVar_Integer(0x0003_203D, S_UInt32Type, m_InitOptions_Reg, "Накопленная масса для реверсивного направления", measUnitMass_kg, null);
                }
            }

            // Per-period working volumes use VolumePrecisionStr, unlike the running totals, and
            // they are the values rescaled for day records below.
            varVol_s_WithoutTrans =
                new SlaveVar_Integer(0x0003_2007, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_WithoutTrans_Restored =
                new SlaveVar_Integer(0x0003_200B, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_WithoutTrans_4Reverse =
                new SlaveVar_Integer(0x0003_2013, S_UInt32Type, m_InitOptions_Reg, "Объем рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_WithoutTrans_Restored_4Reverse =
                new SlaveVar_Integer(0x0003_2017, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный рабочий реверсивный", measUnitVolume_m3, VolumePrecisionStr);
            
            result.AddVariable(varVol_s_WithoutTrans);
            result.AddVariable(varVol_s_WithoutTrans_Restored);
            result.AddVariable(varVol_s_WithoutTrans_Sum);
            result.AddVariable(varVol_s_WithoutTrans_4Reverse);
            result.AddVariable(varVol_s_WithoutTrans_Restored_4Reverse);
            result.AddVariable(varVol_s_WithoutTrans_Sum_4Reverse);

            varVol_s =
                new SlaveVar_Integer(C_ArchiveAddr_Vs, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_Restored =
                new SlaveVar_Integer(0x0003_200D, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_4Reverse =
                new SlaveVar_Integer(C_ArchiveAddr_Vs_rev, S_UInt32Type, m_InitOptions_Reg, "Объем стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr);
            varVol_s_Restored_4Reverse =
                new SlaveVar_Integer(0x0003_2019, S_UInt32Type, m_InitOptions_Reg, "Объем восстановленный стандартный реверсивный", measUnitVolume_m3, VolumePrecisionStr);

            result.AddVariable(varVol_s);
            result.AddVariable(varVol_s_Restored);
            result.AddVariable(varVol_s_Std);
            result.AddVariable(varVol_s_4Reverse);
            result.AddVariable(varVol_s_Restored_4Reverse);
            result.AddVariable(varVol_s_Std_4Reverse);

            //Коэффициент сжимаемости
            varKsg =
                new SlaveVar_Float(0x0003_201F, S_Float32Type, m_InitOptions_Reg, "Коэффициент сжимаемости", null, null);

            //Давление
            varPabs =
                new SlaveVar_Float(0x0003_2021, S_Float32Type, m_InitOptions_Reg, "Давление (абс)", "МПа", "G4");
            result.AddVariable(varKsg);
            result.AddVariable(varPabs);

            //Температура
            varT =
                new SlaveVar_Float(0x0003_2023, S_Float32Type, m_InitOptions_Reg, "Температура", "°C", "N1");
            result.AddVariable(varT);

            //Kpressure
            varKpressure =
                new SlaveVar_Float(0x0003_2025, S_Float32Type, m_InitOptions_Reg, "Коэффициент перевода", null, "G4");
            result.AddVariable(varKpressure);

            // Masses are added from C_VER_2_50; varMass and varMass_4ReverseFlow come from
            // whichever branch above set them.
            if (UsedFWVersionId >= C_VER_2_50)
            {
                varMass_Corrected =
                    new SlaveVar_Integer(C_ArchiveAddr_Mass, S_UInt32Type, m_InitOptions_Reg, "Масса газа", measUnitMass_kg, "N3");
                varMass_Corrected_4ReverseFlow =
                    new SlaveVar_Integer(C_ArchiveAddr_Mass_rev, S_UInt32Type, m_InitOptions_Reg,
                                         "Масса газа для реверсивного направления", measUnitMass_kg, "N3");
                varMass_Restored =
                    new SlaveVar_Integer(0x0003_2043, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса", measUnitMass_kg, "N3");
                varMass_Restored_4ReverseFlow =
                    new SlaveVar_Integer(0x0003_2045, S_UInt32Type, m_InitOptions_Reg, "Восстановленная масса для реверсивного направления", measUnitMass_kg, "N3");

                result.AddVariable(varMass);
                result.AddVariable(varMass_4ReverseFlow);
                result.AddVariable(varMass_Corrected);
                result.AddVariable(varMass_Corrected_4ReverseFlow);
                result.AddVariable(varMass_Restored);
                result.AddVariable(varMass_Restored_4ReverseFlow);
            }

            // From C_VER_4_14, bit texts are written into m_ArchiveAlarmCodesBitsImpl. The same
            // array is given to the alarm-code variable below and to the daily-statistics flag
            // variables in LoadVersion_2015.
            if(UsedFWVersionId >= C_VER_4_14)
            {
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000010)] = "НС от ПП: Есть информация в статусах подканалов";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000020)] = "НС от ПП: Имеются отключенные лучи";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000040)] = "НС от ПП: Загрязнение УЗ";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000080)] = "НС от ПП: Нет связи с дублирующим устройством";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000100)] = "НС от ПП: Сбой ультразвука - нет ни одного луча";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000200)] = "НС от ПП: Значение плотности выше максимального предела";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000400)] = "НС от ПП: Значение плотности ниже минимального предела";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_000800)] = "НС от ПП: Отклонение скорости звука одного из лучей";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_001000)] = "НС от ПП: Ошибка настроек";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_002000)] = "НС от ПП: Системный режим";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_004000)] = "НС от ПП: Сбой АЦП";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_008000)] = "НС от ПП: Сбой памяти FRAM";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_010000)] = "Общий бит НС от ПП";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_020000)] = "Нет питания";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_040000)] = "Нет связи с ПП";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_080000)] = "НС по расходу: Q > Qmax или Qotc <= Q <= Qmin";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_100000)] = "НС по температуре: Т > Tmax или T < Tmin";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_200000)] = "НС по давлению: P > 1.1 * Pmax или P < Pmin";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_400000)] = "НС по скорости звука: Vs > Vs max или Vs < Vs min";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x00_800000)] = "НС по скорости потока: Vp > Vp max или Vp < Vp min";
                m_ArchiveAlarmCodesBitsImpl[SlaveDevice_v3.GetFlagIndex(0x80_000000)] = "Общий бит НС";
                
            }

            //Нештатная ситуация
            SlaveVar_Flags varAlarmCode =
                new SlaveVar_Flags(0x0003_2027, SlaveVar_Flags.ValueTypes.F_UInt32, m_InitOptions_Reg, "Код НС", 0, m_ArchiveAlarmCodesBitsImpl);
            result.AddVariable(varAlarmCode);

            //Количество точек
            SlaveVar_Integer varCountOfMeasPoints =
                new SlaveVar_Integer(0x0003_2029, S_UInt16Type, m_InitOptions_Reg, "Количество точек", null, null);
            result.AddVariable(varCountOfMeasPoints);

            // Sixteen alarm-duration counters follow at consecutive word addresses from
            // 0x0003_202A. Each uses the unit nsTimeMeasUnitStr, and that unit string is also how
            // they are found for rescaling below.
            SlaveVar_Integer varTimeOfAlarm_0x40 =
                new SlaveVar_Integer(0x0003_202A, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС от ПП)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x20000 =
                new SlaveVar_Integer(0x0003_202B, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет питания)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x40000 =
                new SlaveVar_Integer(0x0003_202C, S_UInt16Type, m_InitOptions_Reg, "Время НС (Нет связи)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x80000 =
                new SlaveVar_Integer(0x0003_202D, S_UInt16Type, m_InitOptions_Reg, "Время НС (Q > Qmax или Qotc <= Q <= Qmin)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x100000 =
                new SlaveVar_Integer(0x0003_202E, S_UInt16Type, m_InitOptions_Reg, "Время НС (Т > Tmax или T < Tmin)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x200000 =
                new SlaveVar_Integer(0x0003_202F, S_UInt16Type, m_InitOptions_Reg, "Время НС (P > 1.1 * Pmax или P < Pmin)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x400000 =
                new SlaveVar_Integer(0x0003_2030, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vs > Vs max или Vs < Vs min)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x800000 =
                new SlaveVar_Integer(0x0003_2031, S_UInt16Type, m_InitOptions_Reg, "Время НС (Vp > Vp max или Vp < Vp min)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x00_100000 =
                new SlaveVar_Integer(0x0003_2032, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х01000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x00_200000 =
                new SlaveVar_Integer(0x0003_2033, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х02000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x00_400000 =
                new SlaveVar_Integer(0x0003_2034, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х04000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x00_800000 =
                new SlaveVar_Integer(0x0003_2035, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х08000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x01_000000 =
                new SlaveVar_Integer(0x0003_2036, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х10000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x02_000000 =
                new SlaveVar_Integer(0x0003_2037, S_UInt16Type, m_InitOptions_Reg, "Время НС (0х20000000)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x04_000000 =
                new SlaveVar_Integer(0x0003_2038, S_UInt16Type, m_InitOptions_Reg, "Время НС (НС по расчёту Ксж)", nsTimeMeasUnitStr, null);
            SlaveVar_Integer varTimeOfAlarm_0x80_000000 =
                new SlaveVar_Integer(0x0003_2039, S_UInt16Type, m_InitOptions_Reg, "Время НС (Общий бит НС)", nsTimeMeasUnitStr, null);
            // The last record entry is a 16-bit flag word titled by C_ArchiveFlags, with texts
            // from m_ArchiveFlagsCodesBitsImpl.
            SlaveVar_Flags varTimeOfAlarm_AND =
                new SlaveVar_Flags(0x0003_203A, SlaveVar_Flags.ValueTypes.F_UInt16, m_InitOptions_Reg, C_ArchiveFlags, 0, m_ArchiveFlagsCodesBitsImpl);


            result.AddVariable(varTimeOfAlarm_0x40);
            result.AddVariable(varTimeOfAlarm_0x20000);
            result.AddVariable(varTimeOfAlarm_0x40000);
            result.AddVariable(varTimeOfAlarm_0x80000);
            result.AddVariable(varTimeOfAlarm_0x100000);
            result.AddVariable(varTimeOfAlarm_0x200000);
            result.AddVariable(varTimeOfAlarm_0x400000);
            result.AddVariable(varTimeOfAlarm_0x800000);
            result.AddVariable(varTimeOfAlarm_0x00_100000);
            result.AddVariable(varTimeOfAlarm_0x00_200000);
            result.AddVariable(varTimeOfAlarm_0x00_400000);
            result.AddVariable(varTimeOfAlarm_0x00_800000);
            result.AddVariable(varTimeOfAlarm_0x01_000000);
            result.AddVariable(varTimeOfAlarm_0x02_000000);
            result.AddVariable(varTimeOfAlarm_0x04_000000);
            result.AddVariable(varTimeOfAlarm_0x80_000000);
            result.AddVariable(varTimeOfAlarm_AND);

            List<ASlaveVariable> variablesList = result.VariablesList;


            // Every record variable is forced to word cells and set read-only.
            for (int i = 0; i < variablesList.Count; i++)
            {
                variablesList[i].CellStoreType = SegmentCellType.Word;
                variablesList[i].SetReadWriteAccess(true, false);
            }

            // Day records, and NotSet, scale the per-period volumes and masses by 0.001; for
            // example, raw 12345 shows as 12.345. Hour records keep the raw value, and running
            // totals are never rescaled.
            if (archiveType == ArchiveTypeEnum.NotSet || archiveType == ArchiveTypeEnum.Day)
            {
                Rescaler_Integer_Linear update10dmulTo1 = new Rescaler_Integer_Linear(0.001m, 0.0m);
                varVol_s_WithoutTrans.MyRescaler = update10dmulTo1;
                varVol_s.MyRescaler = update10dmulTo1;
                varVol_s_WithoutTrans_Restored.MyRescaler = update10dmulTo1;
                varVol_s_Restored.MyRescaler = update10dmulTo1;
                varVol_s_WithoutTrans_4Reverse.MyRescaler = update10dmulTo1;
                varVol_s_4Reverse.MyRescaler = update10dmulTo1;
                varVol_s_WithoutTrans_Restored_4Reverse.MyRescaler = update10dmulTo1;
                varVol_s_Restored_4Reverse.MyRescaler = update10dmulTo1;

                if (varMass_Corrected != null)
                {
                    varMass_Corrected.MyRescaler = update10dmulTo1;
                    varMass_Corrected_4ReverseFlow.MyRescaler = update10dmulTo1;
                    varMass_Restored.MyRescaler = update10dmulTo1;
                    varMass_Restored_4ReverseFlow.MyRescaler = update10dmulTo1;
                }
            }

            // For any set archive type, integer variables whose unit is nsTimeMeasUnitStr are
            // multiplied by 60; for example, raw 5 becomes 300. The type test excludes the flags
            // variable.
            if (archiveType != ArchiveTypeEnum.NotSet)
            {
                Rescaler_Integer_Linear update10dmulTo1 = new Rescaler_Integer_Linear(60.0m, 0.0m);
                for (int i = 0; i < variablesList.Count; i++)
                {
                    if (variablesList[i] is SlaveVar_Integer && variablesList[i].MeasUnitStr == Device_BP20Uni.nsTimeMeasUnitStr)
                    {
                        ((SlaveVar_Integer) variablesList[i]).MyRescaler = update10dmulTo1;
                    }
                }
            }

            // Tooltips use a non-breaking space (U+00A0) between the label and the unit.
            varVol_s_WithoutTrans.ToolTip = "Vp,\u00A0" + measUnitVolume_m3;
            varVol_s.ToolTip = "Vст,\u00A0" + measUnitVolume_m3;
            varVol_s_WithoutTrans_Restored.ToolTip = "Vpв,\u00A0" + measUnitVolume_m3;
            varVol_s_Restored.ToolTip = "Vств,\u00A0" + measUnitVolume_m3;
            varVol_s_WithoutTrans_Sum.ToolTip = "Vр,сум,\u00A0" + measUnitVolume_m3;
            varVol_s_Std.ToolTip = "Vст,сум,\u00A0" + measUnitVolume_m3;
            varVol_s_WithoutTrans_4Reverse.ToolTip = "Vp.обр,\u00A0 " + measUnitVolume_m3;
            varVol_s_4Reverse.ToolTip = "Vст.обр, \u00A0" + measUnitVolume_m3;
            varVol_s_WithoutTrans_Restored_4Reverse.ToolTip = "Vpв.обр, \u00A0" + measUnitVolume_m3;
            varVol_s_Restored_4Reverse.ToolTip = "Vств.обр,\u00A0 " + measUnitVolume_m3;
            varVol_s_WithoutTrans_Sum_4Reverse.ToolTip = "Vр.обр,сум,\u00A0 " + measUnitVolume_m3;
            varVol_s_Std_4Reverse.ToolTip = "Vст.обр,сум,\u00A0 " + measUnitVolume_m3;

            varPabs.ToolTip = "Ра, " + "\u00A0" + "МПа";
            varT.ToolTip = "T," + "\u00A0" + "\u00B0C";
            varKpressure.ToolTip = "Kпер";
            varAlarmCode.ToolTip = "Код" + "\u00A0" + "НС";
            varTimeOfAlarm_0x80_000000.ToolTip = "tнс," + nsTimeMeasUnitStr;


            //Заполняем свойства архивных переменных
            varDT.SpecialApplicable |= SpecialApplicableOfSlaveVar.HisData_RecordDateTime;

            // HisData_Sum marks values that reports add up across records, and the reverse-flow
            // copies also carry ForReverseFlow.
            varVol_s_WithoutTrans.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s_WithoutTrans_Restored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s_Restored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            varVol_s_WithoutTrans_4Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                               SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s_4Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                   SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s_WithoutTrans_Restored_4Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                                        SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            varVol_s_Restored_4Reverse.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                            SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // Pressure, temperature and the conversion factor are averaged in reports, while the
            // alarm code is combined by OR as alarm flags.
            varPabs.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            varT.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            varKpressure.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Mean;
            varAlarmCode.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags
                | SpecialApplicableOfSlaveVar.UseInReport_HisData_OR;


            // Only the general-alarm duration is tagged as an alarm duration to be summed; the
            // other duration counters get no report flag.
            varTimeOfAlarm_0x80_000000.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmDuration |
                                                   SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

            // Mass tooltips and report flags are set only when the C_VER_2_50 masses exist.
            if (varMass_Corrected != null)
            {
                varMass.ToolTip = "Mсум, " + measUnitMass_kg;
                varMass_4ReverseFlow.ToolTip = "Mсум.обр," + measUnitMass_kg;

                varMass_Corrected.ToolTip = "M, " + measUnitMass_kg;
                varMass_Corrected_4ReverseFlow.ToolTip = "Mобр," + measUnitMass_kg;

                varMass_Restored.ToolTip = "Mв, " + measUnitMass_kg;
                varMass_Restored_4ReverseFlow.ToolTip = "Mв.обр," + measUnitMass_kg;

                varMass_Corrected.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                varMass_Corrected_4ReverseFlow.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                          SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;

                varMass_Restored.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
                varMass_Restored_4ReverseFlow.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_ForReverseFlow |
                                                          SpecialApplicableOfSlaveVar.UseInReport_HisData_Sum;
            }

            // The trailing flag word is reported as alarm flags.
            varTimeOfAlarm_AND.SpecialApplicable |= SpecialApplicableOfSlaveVar.UseInReport_HisData_AlarmsFlags;

            return variablesList;
        }

        #endregion //Переопределение: Назначение переменных для интерфейса гузера

        #region Переопределение: Архивы событий/данных (чтение в интерфейсе юзера)

        /// <summary>
        /// Makes one record-read task per period from firstRecDT to lastRecDT, stepping by hour,
        /// day or month. For example, hours 10:00 to 13:00 give four tasks, while a firstRecDT
        /// later than lastRecDT gives an empty list. Only the first task has IsFirstRecord set.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Data(ArchiveTypeEnum _ArchRecordType, int channel, HighPriorityTask completedPrepareTask, IList<ASlaveVariable> varsForArchRecord, DateTime firstRecDT, DateTime lastRecDT, int? maxRecordsCnt, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            List<HighPriorityTask> result = new List<HighPriorityTask>();

            bool exitFromCycle = false;
            bool firstRecordTask = true;
            // The loop condition includes the end time, so a range with equal ends still yields
            // one task.
            while (firstRecDT <= lastRecDT && !exitFromCycle)
            {
                MyHPTask_ReadDataArchRecordImpl curTask =
                    new MyHPTask_ReadDataArchRecordImpl(this, _ArchRecordType, varsForArchRecord, trBeginCallback, trDoneCallback, 3000, tag);
                curTask.RequestedRecordDateTime = firstRecDT;
                curTask.IsFirstRecord = firstRecordTask;
                result.Add(curTask);

                firstRecordTask = false;

                if (_ArchRecordType == ArchiveTypeEnum.Hour)
                {
                    firstRecDT = firstRecDT.AddHours(1);
                }
                else if (_ArchRecordType == ArchiveTypeEnum.Day)
                {
                    firstRecDT = firstRecDT.AddDays(1);
                }
                else if (_ArchRecordType == ArchiveTypeEnum.Month)
                {
                    firstRecDT = firstRecDT.AddMonths(1);
                }
                else
                {
                    // Any other archive type stops the loop after one task, and the whole list is
                    // discarded: the method returns null.
                    exitFromCycle = true;
                }
            }

            if (!exitFromCycle)
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Data archives need no preparation task, so this returns null.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Data(ArchiveTypeEnum _DataRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            return null;
        }

        /// <summary>
        /// Date-range event types on C_VER_4_03 or later use the fw403 info task over dateBegin to
        /// dateEnd. Everything else uses the older task, which takes only dateBegin. The tag is set
        /// afterwards in both cases.
        /// </summary>
        HighPriorityTask IHasArchivesAndReports_v3.GetTask_PrepareReadArchive_Event(EventTypeEnum _EventsRecordType, int channel, DateTime dateBegin, DateTime dateEnd, TransactionBeginEventDLG trBeginCallback, TransactionDoneEventDLG trDoneCallback, object tag)
        {
            HighPriorityTask result = null;
            if ((_EventsRecordType == EventTypeEnum.Changes_ByDateTime ||
                _EventsRecordType == EventTypeEnum.Alarms_ByDateTime)
                && UsedFWVersionId >= C_VER_4_03)
            {
                result = new MyHPTask_ReadEventArchiveInfoByDate_fw403(this,
                    _EventsRecordType,
                    ArchiveTypeEnum.NotSet, dateBegin, dateEnd,
                    trBeginCallback, trDoneCallback);

            }
            else
            {
                result = new MyHPTask_ReadEventArchiveInfoByDate(this,
                    _EventsRecordType,
                     dateBegin,
                     trBeginCallback, trDoneCallback);
            }

            result.Tag = tag;
            return result;
        }

        /// <summary>
        /// Turns a finished info task into a chain of record reads, each given the previous task as
        /// its predecessor. Returns null when the info task is of neither known type or reports
        /// zero records.
        /// </summary>
        IList<HighPriorityTask> IHasArchivesAndReports_v3.GetTasksForReadArchive_Event(HPTask_ReadEventsArchiveInfo_UniReport_v3 eventArchInfoTaskRef)
        {
            List<HighPriorityTask> result = null;
           
            HighPriorityTask completedPrepareTask = eventArchInfoTaskRef;

            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate)
            {
                MyHPTask_ReadEventArchiveInfoByDate taskCast = eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate;
                if (taskCast != null && taskCast.ToReadRecordsCnt != 0)
                {
                    // Older firmware gets one task per record.
                    result = new List<HighPriorityTask>((int) taskCast.ToReadRecordsCnt);

                    for (uint i = 0; i < taskCast.ToReadRecordsCnt; i++)
                    {
                        MyHPTask_ReadEventArchiveRecord_Impl curTask = new MyHPTask_ReadEventArchiveRecord_Impl(completedPrepareTask);
                        result.Add(curTask);
                        completedPrepareTask = curTask;
                    }
                }
            }

            if (eventArchInfoTaskRef is MyHPTask_ReadEventArchiveInfoByDate_fw403)
            {
                MyHPTask_ReadEventArchiveInfoByDate_fw403 taskCast =
                    eventArchInfoTaskRef as MyHPTask_ReadEventArchiveInfoByDate_fw403;
                if (taskCast != null && taskCast.m_QuantityOfRecords != 0)
                {
                    result = new List<HighPriorityTask>(taskCast.m_QuantityOfRecords);

                    // On fw403, positions from m_FirstIndexOfSubDiapazon are read in batches of at
                    // most 5. For example, first 10 and quantity 12 give [10,15), [15,20) and
                    // [20,22).
                    int curIndexOfPosition = taskCast.m_FirstIndexOfSubDiapazon;
                    int finalIndexOfPosition = curIndexOfPosition + taskCast.m_QuantityOfRecords;

                    int nextIndexOfPosition = 0;
                    int writedOnTask = 0;
                    while (curIndexOfPosition < finalIndexOfPosition)
                    {
                        writedOnTask = finalIndexOfPosition - curIndexOfPosition;
                        if (writedOnTask > 5)
                        {
                            writedOnTask = 5;
                        }

                        nextIndexOfPosition = curIndexOfPosition + writedOnTask;
                        MyHPTask_ReadEventArchiveRecord_Impl_fw43 curTask =
                            new MyHPTask_ReadEventArchiveRecord_Impl_fw43(completedPrepareTask, curIndexOfPosition,
                                                                          nextIndexOfPosition);
                        result.Add(curTask);
                        completedPrepareTask = curTask;

                        curIndexOfPosition = nextIndexOfPosition;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Checks a reply to one of the custom commands, maps it to a TransactionResult and stores
        /// that result in m_LastTrResult. The nested task classes call this private method through
        /// their device reference, which C# allows for nested types.
        /// </summary>
        private TransactionResult CheckAnswer_UserCommands_v1(int funCode, long globalTickMS, byte[] loc_SndBuf, int sendedBytes, bool v2, byte[] loc_RcvBuf, int readedBytes)
        {
            TransactionResult result = TransactionResult.Undefined;
            // An empty read is NoAnswer before any byte is examined.
            if (readedBytes == 0)
            {
                result = TransactionResult.NoAnswer;
            }
            else
            {
                bool answerIsValid = false;
                // Under Modbus TCP, the transaction id must be echoed, the protocol id must be 0,
                // and the length field plus the 6 header bytes must equal the bytes received; for
                // example, length 8 fits a 14-byte reply.
                if (ModbusProtocol == ModbusType.ModbusTCP)
                {
                    answerIsValid = loc_SndBuf[0] == loc_RcvBuf[0] &&
                        loc_SndBuf[1] == loc_RcvBuf[1] &&
                        loc_RcvBuf[2] == 0 &&
                        loc_RcvBuf[3] == 0 &&
                        ((loc_RcvBuf[4] << 8) | loc_RcvBuf[5]) + 6 == readedBytes;
                }
                else
                {
                    // Under RTU, running the CRC over the whole frame, its own CRC included, gives
                    // 0 for an intact frame.
                    answerIsValid = S_GetCRC(loc_RcvBuf, 0, readedBytes) == 0;
                }

                if (answerIsValid)
                {
                    // The unit byte must match both the request and UnitID. The function byte must
                    // equal the request's function byte, or that byte plus 0x80, which marks an
                    // exception reply.
                    answerIsValid = loc_SndBuf[m_PDUOffset - 1] == loc_RcvBuf[m_PDUOffset - 1] &&
                                    loc_RcvBuf[m_PDUOffset - 1] == UnitID &&
                                    (loc_SndBuf[m_PDUOffset] == loc_RcvBuf[m_PDUOffset] ||
                                        (loc_SndBuf[m_PDUOffset] + 0x80) == loc_RcvBuf[m_PDUOffset]);
                }

                if (answerIsValid)
                {
                    result = TransactionResult.ServerError;
                    ModBusError localError = ModBusError.None;
                    // A function byte equal to funCode means Done; any other byte is parsed as a
                    // ModBusError. Enum.TryParse accepts any numeric string, so for example 0xD0
                    // becomes (ModBusError)208 whether or not the enum names it; only a failed
                    // parse gives Undefined.
                    if (loc_RcvBuf[m_PDUOffset] == funCode)
                    {
                        result = TransactionResult.Done;
                    }
                    else if (!Enum.TryParse(loc_RcvBuf[m_PDUOffset].ToString(), out localError))
                    {
                        localError = ModBusError.Undefined;
                    }

                    if (answerIsValid)
                    {
                        if (localError == ModBusError.None)
                        {
                            result = TransactionResult.Done;
                        }
                        else
                        {
                            // Every error other than None becomes ProtocolException, unless one of
                            // the three special cases below maps it to its own result. Values not
                            // listed keep the generic text.
                            result = TransactionResult.ProtocolException;
                            string sLocErrorText = "Ошибка на протокольном уровне: код 0x" + loc_RcvBuf[m_PDUOffset + 1].ToString("X2");
                            
                            switch (localError)
                            {
                                case ModBusError.IllegalFunction:
                                    sLocErrorText = "Недопустимая функция"; break;
                                case ModBusError.IllegalDataAddress:
                                    sLocErrorText = "Неверный адрес данных"; break;
                                case ModBusError.IllegalDataValue:
                                    sLocErrorText = "Недопустимое значение данных"; break;
                                case ModBusError.SlaveDeviceFailure:
                                    sLocErrorText = "Неисправность устройства"; break;
                                case ModBusError.Acknowledge:
                                    sLocErrorText = "Подтверждение, устройство занято более 50 мс"; break;
                                case ModBusError.SlaveDeviceBusy:
                                    sLocErrorText = "Занято, попробуйте ещё раз позже"; break;
                                case ModBusError.MemoryParityError:
                                    sLocErrorText = "Ошибка четности в памяти"; break;
                                case ModBusError.GatewayPathUnavailable:
                                    sLocErrorText = "Перегрузка шлюза, неверный маршрут"; break;
                                case ModBusError.GatewayTargetDeviceFailedToRespond:
                                    sLocErrorText = "Устройство назначения не отвечает"; break;
                                // These three errors get dedicated results instead of
                                // ProtocolException: a missing archive record, an expired one-time
                                // password, and boot mode.
                                case ModBusError.ArchiveRecordNotExist:
                                    sLocErrorText = "Запись в архиве отсутствует";
                                    result = TransactionResult.ArchiveRecordNotPresented;
                                    break;
                                case ModBusError.OneTimePwdTimeIsOut:
                                    sLocErrorText = "Срок действия пароля истёк";
                                    result = TransactionResult.PasswordIsOutOfDate;
                                    break;
                                case ModBusError.SlaveDeviceIsInBootMode:
                                    sLocErrorText = "Счётчик в режиме загрузчика";
                                    result = TransactionResult.SlaveDeviceIsInBootMode;
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    result = TransactionResult.BadAnswer;
                }
            }

            // The result is kept in m_LastTrResult before it is returned.
            m_LastTrResult = result;
            return result;
        }

        #endregion //Переопределение: Архивы событий/данных (чтение в интерфейсе юзера)

        #endregion //Назначение переменных для опроса
    }
}
