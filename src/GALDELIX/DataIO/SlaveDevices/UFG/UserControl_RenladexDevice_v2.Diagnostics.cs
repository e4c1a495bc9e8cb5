/*
 * Turns one diagnostic snapshot from an IUfgDiagnosticData source into per-row values and states
 * in m_DiagDataContainer, then shows an overall coloured verdict label. The same snapshot also
 * feeds the large flow-profile window. The chart handlers edit the speed axis limit and switch the
 * AGC chart between dB and index units. Advanced noise diagnostics for a Device_BP20_UFG_Ep source
 * runs as a chain: password, ISP-address read, transport-enable write, then a hidden device added
 * to the scheduler, whose callback opens the noise window. Removing that device reverses the chain
 * and restores the auto-update flags saved in the m_AuEnabled_* fields. Every callback checks
 * mv_UpdateEnabled, which DestroyHandle clears, and the SetPointList entries are shared by the
 * update pass and the advanced-diagnostics fill.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using GALDELIX.Dialogs;
using GALDELIX.DataIO.SlaveDevices.UFG;
using GALDELIX.Forms.Devices.UFG;
using VK_UTSW_Ver8;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Класс визуального компонента управляющая диагностикой УФГ
    /// </summary>
    internal partial class UserControl_RenladexDevice_v2
        : UserControl
    {
        #region Методы

        #region MyMethod
        /// <summary>
        /// Обновляет визульальные значения данного компонента.
        /// </summary>
        /// <param name="mySlaveRef">Устройство - источник данных</param>
        /// <param name="available">Если ложно, то устройство - источник данных не доступно</param>
        private void UpdateDiagValues(IUfgDiagnosticData mySlaveRef, bool available)
        {
            // Both a live source and a result container are needed. Otherwise the else branch
            // blanks the verdict label, gives it the group box colour and clears the summary
            // window, so no stale verdict stays on screen.
            if (available && (m_DiagDataContainer != null))
            {
                SetPoint periodOfMeasurement;

                // These are the accumulators for two passes over the active rays. The count and
                // sums give the averages, and each extreme starts at a value a real reading
                // replaces; for example, minAgcIndex starts at int.MaxValue, so the first active
                // ray always sets it.
                int availableChannelQty = 0;
                double maxSpeed = 0.0;
                double averageRaySpeed = 0.0;
                double averageSpeed = 0.0;

                double agcDegreeOfDeviation = 0.0;

                // minSNR starts at 1000. If every active ray reports 1000 or more, it stays 1000.
                // It later becomes the Value of the SignalNoise set point.
                double minSNR = 1000f;
                double maxSNR = 0f;
                float agcMaxValue;
                int minAgcIndex = int.MaxValue;
                int maxAgcIndex = 0;
                double deltaSpeedFromAverage;

                // Bit n of AvailableRaysMask marks ray n as active. With mask 0b1011 and four
                // rays, rays 0, 1 and 3 enter every statistic and ray 2 is skipped.
                for (int rayIndex = 0; rayIndex < mySlaveRef.C_MaxRaysQuantity; rayIndex++)
                {
                    //если очередной луч активен
                    if ((mySlaveRef.AvailableRaysMask & (1 << rayIndex)) != 0)
                    {
                        availableChannelQty++;
                        averageRaySpeed += mySlaveRef.vis_raySpeeds[rayIndex];
                        // averageSpeed keeps each ray's sign, while maxSpeed tracks magnitude.
                        // Flow speeds +3, -5 and +4 give maxSpeed 5 but an average of 2 / 3, about
                        // 0.67.
                        averageSpeed += mySlaveRef.vis_flowSpeeds[rayIndex];
                        if (maxSpeed < Math.Abs(mySlaveRef.vis_flowSpeeds[rayIndex]))
                        {
                            maxSpeed = Math.Abs(mySlaveRef.vis_flowSpeeds[rayIndex]);
                        }
                        if (minAgcIndex > (mySlaveRef.vis_rayAgcIndexes[rayIndex]))
                        {
                            minAgcIndex = (mySlaveRef.vis_rayAgcIndexes[rayIndex]);
                        }
                        if (maxAgcIndex < (mySlaveRef.vis_rayAgcIndexes[rayIndex]))
                        {
                            maxAgcIndex = (mySlaveRef.vis_rayAgcIndexes[rayIndex]);
                        }
                        if (minSNR > mySlaveRef.vis_snrValues[rayIndex])
                        {
                            minSNR = mySlaveRef.vis_snrValues[rayIndex];
                        }
                        if (maxSNR < mySlaveRef.vis_snrValues[rayIndex])
                        {
                            maxSNR = mySlaveRef.vis_snrValues[rayIndex];
                        }
                    }
                }
                // Returning here also skips the verdict label and summary window, so both keep
                // their previous contents. The check guarantees a non-zero count for the averages
                // and a positive mean ray speed for the deviation ratio.
                if ((availableChannelQty == 0) || (averageRaySpeed <= 0.0))
                {
                    return;
                }
                averageRaySpeed = averageRaySpeed / availableChannelQty;
                averageSpeed = averageSpeed / availableChannelQty;
                //считаем градус отклонения
                for (int rayIndex = 0; rayIndex < mySlaveRef.C_MaxRaysQuantity; rayIndex++)
                {
                    //если очередной луч активен
                    if ((mySlaveRef.AvailableRaysMask & (1 << rayIndex)) != 0)
                    {
                        // The second pass keeps the largest absolute gap between an active ray's
                        // speed and the mean, then divides it by the mean. Ray speeds 400, 410 and
                        // 390 give a mean of 400, a largest gap of 10 and a degree of deviation of
                        // 10 / 400 = 0.025.
                        deltaSpeedFromAverage = Math.Abs(mySlaveRef.vis_raySpeeds[rayIndex] - averageRaySpeed);
                        if (deltaSpeedFromAverage > agcDegreeOfDeviation)
                        {
                            agcDegreeOfDeviation = deltaSpeedFromAverage;
                        }
                    }
                }
                agcDegreeOfDeviation = agcDegreeOfDeviation / averageRaySpeed;

                // These three rows take the configured set points as they are. Their Value fields
                // are filled elsewhere, for example by the advanced-diagnostics fill in the
                // device-added callback.
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.Turbulence, FindSetPoint(SetPointName.Turbulence), true);
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.Profile, FindSetPoint(SetPointName.Profile), true);
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.Symmetry, FindSetPoint(SetPointName.Symmetry), true);


                // periodOfMeasurement is a scratch reference reused in turn for the FlowSpeed,
                // SignalNoise and SoundSpeedCheck set points. Any of them may be absent from the
                // list.
                periodOfMeasurement = FindSetPoint(SetPointName.FlowSpeed);
                if (periodOfMeasurement != null)
                {
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum flowSpeedStateOfValue = periodOfMeasurement.GetState();
                    // A set-point Alarm becomes Warning only when its Value is below MinY, and an
                    // Alarm reported by the device always becomes Warning. A set-point Alarm with
                    // Value at or above MinY and no device alarm stays Alarm.
                    if ((flowSpeedStateOfValue == GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm) && (periodOfMeasurement.Value < periodOfMeasurement.MinY))
                        flowSpeedStateOfValue = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    if (mySlaveRef.vis_FlowSpeed_State == GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm)
                        flowSpeedStateOfValue = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    // The Flow row gets the set point's Value as it stands before this pass
                    // overwrites it with the mean speed further down. That is the value left by
                    // the previous pass or by the advanced-diagnostics fill.
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.Flow, periodOfMeasurement.Value, flowSpeedStateOfValue);
                }
                else
                {
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.Flow, periodOfMeasurement, false);
                }

                // Undefined is kept for DeltaV when no FlowSpeed set point exists.
                GALDELIX.Forms.Devices.UFG.StateOfValueEnum flowSpeedState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Undefined;
                if (periodOfMeasurement != null)
                {
                    // The FlowSpeed set point is borrowed to rate maxSpeed against its limits for
                    // the DeltaV row. It is then left holding |averageSpeed|, which the next pass
                    // shows in the Flow row.
                    periodOfMeasurement.Value = maxSpeed;
                    flowSpeedState = periodOfMeasurement.GetState();
                    periodOfMeasurement.Value = Math.Abs(averageSpeed);
                }
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.DeltaV, maxSpeed, flowSpeedState);
                //measurementMediumFlowrate
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.MeasurementMediumFlowrate, double.NaN, mySlaveRef.vis_FlowRate_State);

                //alarmOfInvalidMeasurement - из температуры и давления. Дискретный параметр
                {
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum TK_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off; ;
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum PK_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off; ;
                    {
                        // A missing sensor flag (null) shows as Off, the same as a healthy sensor;
                        // only an explicit false raises Alarm. These rows carry a state only, so
                        // NaN is passed as their value.
                        PK_State = mySlaveRef.vis_Sensor_P_IsOK.HasValue
                            ? (mySlaveRef.vis_Sensor_P_IsOK.Value ? GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm)
                            : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off;
                    }
                    {
                        TK_State = mySlaveRef.vis_Sensor_T_IsOK.HasValue
                            ? (mySlaveRef.vis_Sensor_T_IsOK.Value ? GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm)
                            : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off;
                    }
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.P, double.NaN, PK_State);
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.T, double.NaN, TK_State);
                };

                //windowOfDeviceHousingTemperature
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.DeviceT, (double)mySlaveRef.vis_Temperature_C, mySlaveRef.vis_Temperature_State);
                //alarmHighSupplyTemperature
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.HDevT, (double)mySlaveRef.vis_AbsPressure_MPa, mySlaveRef.vis_Pressure_State);
                //deviceCodeForMeasurementError
                {
                    //ЗЦ тока, для которого считаем результат контроля
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum cast_ErrorCode = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Undefined;
                    // Only alarm bits that are also set in vis_AlarmsMask count: AlarmCode 0b0101
                    // with mask 0b0010 gives 0, so no alarm. An invalid ZC with no counted alarm
                    // gives Warning.
                    if ((mySlaveRef.vis_StateOfZc == GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Fail) && ((mySlaveRef.vis_AlarmCode & mySlaveRef.vis_AlarmsMask) == 0))
                    {
                        //если ЗЦ недостоверен, а всего списка ошибок нет
                        //= Предупреждение
                        cast_ErrorCode = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    }
                    else //Норма или Авария независимо от ЗЦ
                    {
                        cast_ErrorCode = ((mySlaveRef.vis_AlarmCode & mySlaveRef.vis_AlarmsMask) == 0) ? GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm;
                    }
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.DeviceCode, double.NaN, cast_ErrorCode);
                }
                //generatorT
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.GeneratorT, FindSetPoint(SetPointName.DeviceT), false);
                //powerSupplyVoltage
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.PowerSupplyVoltage, FindSetPoint(SetPointName.Voltage), false);
                //batteryChargeLevel
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.BatteryChargeLevel, FindSetPoint(SetPointName.Battery), false);
                //alarmLowBatteryCharge
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.AlarmLowBatteryCharge, double.NaN, mySlaveRef.vis_Bat_LowVoltage);
                //memoryCondition 
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.MemoryCondition, double.NaN, mySlaveRef.vis_ExtMemory_OK);
                //correctnessOfMeasurement
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.CorrectnessOfMeasurement, double.NaN, mySlaveRef.vis_StateOfZc);
                //uniqueness of readings
                {
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum agc_SpoiledCoherenceState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK;
                    // Alarm is tested first, so a deviation past both limits reports Alarm, and a
                    // value equal to a limit counts as past it. With Criteria_1 = 0.02 and
                    // Criteria_2 = 0.05, the 0.025 from the example above gives Warning.
                    if (agcDegreeOfDeviation >= mySlaveRef.vis_Criteria_2)
                    {
                        agc_SpoiledCoherenceState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm;
                    }
                    else if (agcDegreeOfDeviation >= mySlaveRef.vis_Criteria_1)
                    {
                        agc_SpoiledCoherenceState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    }

                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.AGC_SpoiledCoherence, agcDegreeOfDeviation, agc_SpoiledCoherenceState);
                };

                agcMaxValue = S_GetAgcValueByIndex(minAgcIndex); //реальное фиктивное усиление
                float minAgcValue = S_GetAgcValueByIndex(minAgcIndex);
                {
                    GALDELIX.Forms.Devices.UFG.StateOfValueEnum agc_Max_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Undefined;
                    // A value below 10, or at or above 120, is Fail; from 110 up to 120 is
                    // Warning; anything else is OK. For example, 112 gives Warning and 9.5 gives
                    // Fail. The row shows minAgcValue next to that state.
                    if ((minAgcValue < 10.0) || (agcMaxValue >= 120.0))
                    {
                        agc_Max_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Fail;
                    }
                    else if (agcMaxValue >= 110.0)
                    {
                        agc_Max_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    }
                    else
                    {
                        agc_Max_State = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK;
                    }
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.AGC_Max, minAgcValue, agc_Max_State);
                }
                //signal-to-noise ratio
                {
                    // The SignalNoise set point gets the weakest active ray's SNR, so the row
                    // reflects the worst channel. If the set point is missing, null is handed to
                    // the container for this row.
                    periodOfMeasurement = FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.SignalNoise);
                    if (periodOfMeasurement != null)
                    {
                        periodOfMeasurement.Value = minSNR;
                    }
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.SignalToNoise, periodOfMeasurement, false);
                }
                //SOS_ErrorRaysMask
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.SOS_ErrorRaysBySpeed, double.NaN, (mySlaveRef.vis_SOSErrorRaysMask == 0) ? GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK : GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm);
                //vis_US_TooManyErrors
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.US_TooManyErrors, double.NaN, mySlaveRef.vis_US_TooManyErrors);
                //vis_US_TooManyPollution
                m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.US_TooManyPollution, double.NaN, mySlaveRef.vis_US_TooManyPollution);
                //vis_SpeedOfSound_RErr
                {
                    // The device's relative speed-of-sound error is written into the
                    // SoundSpeedCheck set point, and that set point is what the row receives.
                    periodOfMeasurement = FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.SoundSpeedCheck);
                    if (periodOfMeasurement != null)
                    {
                        periodOfMeasurement.Value = mySlaveRef.vis_SpeedOfSound_RErr;
                    }
                    m_DiagDataContainer.SetSingleValue((int)DiagSection2Index.SoundSpeed_RErr, periodOfMeasurement, true);
                }

                #region Подсчет и вывод итоговой оценки
                // The combined state of all rows set above picks the label's colour and text.
                // States without a case here, such as Fail or Undefined, fall to the default: the
                // not-available colour and no text.
                GALDELIX.Forms.Devices.UFG.StateOfValueEnum currentState = m_DiagDataContainer.GetResultState();
                Color currentColor = S_Color_NotAvailable;
                String currentText = null;

                switch (currentState)
                {
                    case GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm:
                        currentColor = S_Color_Alarm;
                        currentText = S_Text_Alarm;
                        break;
                    case GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning:
                        currentColor = S_Color_Warning;
                        currentText = S_Text_Warning;
                        break;
                    case GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK:
                        currentColor = S_Color_Normal;
                        currentText = S_Text_Normal3;
                        break;
                    case GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Off:
                        currentColor = S_Color_NotAvailable;
                        currentText = S_Text_NotAvailable;
                        break;
                    default:
                        currentColor = S_Color_NotAvailable;
                        currentText = null;
                        break;
                }
                // An empty text resets the label instead of assigning null or an empty string.
                if (String.IsNullOrEmpty(currentText))
                {
                    label_DiagResult.ResetText();
                }
                else
                {
                    label_DiagResult.Text = currentText;
                }
                label_DiagResult.BackColor = currentColor;
                #endregion

                // The summary window is refreshed only while it is alive. A closed window keeps
                // its reference here but is skipped.
                if ((m_Form_ShowSummaryDiagInfo != null) && !m_Form_ShowSummaryDiagInfo.Disposing && !m_Form_ShowSummaryDiagInfo.IsDisposed)
                {
                    m_Form_ShowSummaryDiagInfo.LoadInfo(m_IUfgDiagnosticData, m_DiagDataContainer);
                }
            }
            else
            {
                //результат диагностики
                label_DiagResult.ResetText();
                // The label takes its container's background so it looks empty while no data is
                // available.
                label_DiagResult.BackColor = groupBox4.BackColor;

                if ((m_Form_ShowSummaryDiagInfo != null) && !m_Form_ShowSummaryDiagInfo.Disposing && !m_Form_ShowSummaryDiagInfo.IsDisposed)
                {
                    m_Form_ShowSummaryDiagInfo.LoadInfo(null, null);
                }
            }

        }

        /// <summary>
        /// Finds the first and last active rays and passes the flow speeds over that span to the
        /// large profile window. The span includes inactive rays between them: mask 0b1001 gives
        /// start 0 and length 4, and mask 0b0110 gives start 1 and length 2. With one active ray or
        /// none, the window is left untouched because the last index must exceed the first. A
        /// missing or closed window is skipped as well.
        /// </summary>
        private void LoadEpure(IUfgDiagnosticData mySlaveRef, int availableRaysMask, int failRaysBySpeed_mask)
        {
            int maxRayIndex = 0;
            int minRayIndex = -1;
            int lastRayIndex = -1;
            for (int rayIndex = 0; rayIndex < mySlaveRef.C_MaxRaysQuantity; rayIndex++)
            {
                //если очередной луч активен
                if ((availableRaysMask & (1 << rayIndex)) != 0)
                {
                    if (minRayIndex < 0)
                    {
                        minRayIndex = rayIndex;
                    }
                    maxRayIndex++;
                    lastRayIndex = rayIndex;
                }
            }

            //если загружается не пустой набор данных
            if ((lastRayIndex > minRayIndex) && (m_FormBigEpure != null))
            {
                // The count passed is inclusive of both ends, hence the +1.
                if (!m_FormBigEpure.IsDisposed && !m_FormBigEpure.Disposing)
                    m_FormBigEpure.UpdateEpure(mySlaveRef.vis_flowSpeeds, minRayIndex, lastRayIndex - minRayIndex + 1);
            }
        }

        #endregion

        #region Overrided methods
        /// <summary>
        /// Clearing mv_UpdateEnabled before the handle goes makes the transaction and device
        /// callbacks in this file return at once. Control.Invoke needs a window handle, so they
        /// must stop calling it.
        /// </summary>
        protected override void DestroyHandle()
        {
            mv_UpdateEnabled = false;
            base.DestroyHandle();
        }
        #endregion
        #endregion

        #region Visual events
        /// <summary>
        /// Opens the large profile window on click, or restores and raises the existing one. A
        /// closed window is dropped first so a fresh one is created. LoadEpure feeds data to
        /// whichever window the field holds.
        /// </summary>
        private void chart1_Click(object sender, EventArgs e)
        {
            if (m_FormBigEpure != null)
            {
                //Если окно закрыто, сразу освобождаем привязку
                if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
                {
                    m_FormBigEpure = null;
                }
            }
            if (m_FormBigEpure == null)
            {
                m_FormBigEpure = new FormBigEpure();
                // The window is shown modeless and kept in the field, so later clicks reuse it
                // instead of opening duplicates.
                m_FormBigEpure.Show();
            }
            if (m_FormBigEpure != null)
            {
                if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
                {
                    m_FormBigEpure.WindowState = FormWindowState.Normal;
                }
                m_FormBigEpure.BringToFront();
            }

        }

        /// <summary>
        /// Shows the current symmetric speed limit in the menu's text box, with one decimal in the
        /// current culture's number format, so it can be edited.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            toolStripTextBox1.Text = m_MaxFlowSpeed.ToString("N1");
        }

        /// <summary>
        /// Accepts both comma and point as the decimal separator by turning commas into points and
        /// parsing with invariant rules, so "12,5" becomes 12.5. Text that fails to parse changes
        /// nothing, and the previous limit stays.
        /// </summary>
        private void toolStripTextBox1_TextChanged(object sender, EventArgs e)
        {
            ToolStripTextBox textBox = sender as ToolStripTextBox;
            double newMaxSpeed;
            if (textBox != null)
            {
                if (Double.TryParse(textBox.Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newMaxSpeed))
                {
                    // The new limit is kept in this control and, when the main form exists, in its
                    // settings as well.
                    m_MaxFlowSpeed = newMaxSpeed;
                    if (VK_UTSW_Ver8.Program.mainForm != null)
                        VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed = m_MaxFlowSpeed;

                    chart_FlowSpeeds.SuspendLayout();
                    // A zero or negative limit sets both axis bounds to NaN, which the chart
                    // treats as automatic scaling. A positive limit L fixes the axis at -L to L;
                    // for example, 12.5 gives -12.5 to 12.5.
                    if (newMaxSpeed <= 0.0)
                    {
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Maximum = Double.NaN;
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Minimum = Double.NaN;
                    }
                    else
                    {
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Maximum = newMaxSpeed;
                        chart_FlowSpeeds.ChartAreas[0].AxisY.Minimum = -newMaxSpeed;
                    }
                    chart_FlowSpeeds.ChartAreas[0].RecalculateAxesScale();
                    chart_FlowSpeeds.ResumeLayout();
                }
            }
        }
        #endregion

        /// <summary>
        /// Each double click toggles the AGC chart between dB and index units. The label format,
        /// axis title and Y range change with it. In dB mode the four coloured bands behind the
        /// bars are resized; in index mode they are collapsed.
        /// </summary>
        private void chart_AGC_DoubleClick(object sender, EventArgs e)
        {
            m_ShowAgcInDb = !m_ShowAgcInDb;
            chart_AGC.Series[0].LabelFormat = (m_ShowAgcInDb) ? "N1" : "N0";
            chart_AGC.Titles["TitleAgcValue"].Text = (m_ShowAgcInDb) ? "Усиление, дБ" : "Усиление, индекс";

            // Points are blanked so values in the old unit are not shown under the new title. This
            // handler does not refill them.
            for (Int32 vIndex = 0; vIndex < chart_AGC.Series[0].Points.Count; vIndex++)
            {
                chart_AGC.Series[0].Points[vIndex].IsEmpty = true;
            }

            // These are the band edges in chart units. The bands run from edge 0 to 1, 1 to 2, 2
            // to 3, and 3 to the axis maximum. When the second series is enabled, the narrower
            // 0/10/35/40 set replaces these.
            var stripIntervalOffset0 = 0.0;
            var stripIntervalOffset1 = 10.0;
            var stripIntervalOffset2 = 110.0;
            var stripIntervalOffset3 = 119.0;
            var yAxisMaximum = 119.0;
            if (chart_AGC.Series[1].Enabled)
            {
                chart_AGC.Series[1].LabelFormat = (m_ShowAgcInDb) ? "N1" : "N0";
                for (Int32 vIndex = 0; vIndex < chart_AGC.Series[0].Points.Count; vIndex++)
                {
                    chart_AGC.Series[1].Points[vIndex].IsEmpty = true;
                }

                stripIntervalOffset0 = 0;
                stripIntervalOffset1 = 10;
                stripIntervalOffset2 = 35;
                stripIntervalOffset3 = 40;
                yAxisMaximum = 40;
            }

            if (m_ShowAgcInDb)
            {
                // The maximum is rounded up to the next multiple of ten strictly above it: 119
                // gives 10 × ceil(12.0) = 120, and 40 gives 10 × ceil(4.1) = 50. The band widths
                // become 10, 100, 9 and 1, or 10, 25, 5 and 10 with the second series.
                yAxisMaximum = 10.0 * Math.Ceiling((yAxisMaximum + 1.0) * 0.1);
                chart_AGC.ChartAreas[0].AxisY.Maximum = yAxisMaximum;
                // Four strip lines must already exist on the Y axis; with fewer, these indexers
                // throw.
                chart_AGC.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = stripIntervalOffset0;
                chart_AGC.ChartAreas[0].AxisY.StripLines[0].StripWidth = Math.Round(stripIntervalOffset1 - stripIntervalOffset0);
                chart_AGC.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = stripIntervalOffset1;
                chart_AGC.ChartAreas[0].AxisY.StripLines[1].StripWidth = Math.Round(stripIntervalOffset2 - stripIntervalOffset1);
                chart_AGC.ChartAreas[0].AxisY.StripLines[2].IntervalOffset = stripIntervalOffset2;
                chart_AGC.ChartAreas[0].AxisY.StripLines[2].StripWidth = Math.Round(stripIntervalOffset3 - stripIntervalOffset2);
                chart_AGC.ChartAreas[0].AxisY.StripLines[3].IntervalOffset = stripIntervalOffset3;
                chart_AGC.ChartAreas[0].AxisY.StripLines[3].StripWidth = Math.Round(yAxisMaximum - stripIntervalOffset3);
            }
            else
            {
                // In index mode the axis is fixed at 130 and every band gets zero width, which
                // hides it without removing it.
                chart_AGC.ChartAreas[0].AxisY.Maximum = 130;
                if (chart_AGC.ChartAreas[0].AxisY.StripLines.Count > 0)
                {
                    for (Int32 vIndex = 0; vIndex < chart_AGC.ChartAreas[0].AxisY.StripLines.Count; vIndex++)
                    {
                        chart_AGC.ChartAreas[0].AxisY.StripLines[vIndex].StripWidth = 0.0;
                    }
                }
            }
        }

        #region Команды расширенной диагностики

        /// <summary>
        /// May run on the scheduler's thread. It re-enters itself on the UI thread through Invoke,
        /// blocking the caller until done, and then shows in the toolbar tooltip which of the two
        /// preparation steps has started.
        /// </summary>
        private void M_TransactionBeginEventImpl(Object sender, TransactionBeginEventArgs args)
        {
            if (mv_UpdateEnabled)
            {
                if (InvokeRequired)
                {
                    Invoke(new TransactionBeginEventDLG(M_TransactionBeginEventImpl), sender, args);
                }
                else
                {
                    if (Object.ReferenceEquals(m_TaskForAdvDiag_ReadIspAddress, args.TrObject))
                    {
                        toolTip1.SetToolTip(toolStrip1, "Подготовка: 1/3");
                        toolTip1.Active = true;
                    }
                    if (Object.ReferenceEquals(m_TaskForAdvDiag_EnableTransport, args.TrObject))
                    {
                        toolTip1.SetToolTip(toolStrip1, "Подготовка: 2/3");
                        toolTip1.Active = true;
                    }
                }
            }
        }

        /// <summary>
        /// Drives the enable chain. A finished ISP-address read starts the transport write, and a
        /// finished transport write builds the hidden device and hands it to the scheduler. A
        /// failure at either step shows one message and ends the chain there.
        /// </summary>
        private void M_TransactionDoneEventImpl(Object sender, TransactionCompletedEventArgs args)
        {
            if (mv_UpdateEnabled)
            {
                if (InvokeRequired)
                {
                    Invoke(new TransactionDoneEventDLG(M_TransactionDoneEventImpl), sender, args);
                }
                else
                {
                    if (Object.ReferenceEquals(m_TaskForAdvDiag_ReadIspAddress, args.TrObject) ||
                        Object.ReferenceEquals(m_TaskForAdvDiag_EnableTransport, args.TrObject))
                    {
                        if (args.TrResult != TransactionResult.Done)
                        {
                            MessageBox.Show("Не удалось включить режим расширенной диагностики");
                        }
                        else
                        {
                            if (Object.ReferenceEquals(m_TaskForAdvDiag_ReadIspAddress, args.TrObject))
                            {
                                m_TaskForAdvDiag_EnableTransport.Start();
                            }
                            if (Object.ReferenceEquals(m_TaskForAdvDiag_EnableTransport, args.TrObject))
                            {
                                Device_UFG_Renladex_Hidden ufgRenladexHidden = new Device_UFG_Renladex_Hidden();
                                // The hidden device's address is the value just read by the first
                                // task, cast to 16 bits. Its parameter map uses the last entry of
                                // the list of supported firmware versions.
                                ufgRenladexHidden.Address = (UInt16)((SlaveVar_Integer)m_TaskForAdvDiag_ReadIspAddress.VariableToRead).GetAsInt32;
                                ufgRenladexHidden.SetMapOfParamsVersionToUse(ufgRenladexHidden.GetSupportedFWVersions().Last(),
                                    args.Target.Applicable);
                                // The outcome comes back through
                                // M_SlaveDeviceAddedOrRemovedEventImpl, which opens the noise
                                // window and re-enables the menu item.
                                args.Target.m_PacketShedulerRef_Internal.AddSlaveDevice_Begin(ufgRenladexHidden,
                                                                                                M_SlaveDeviceAddedOrRemovedEventImpl);
                            }
                        }
                    }
                    // Only a failed disable is reported; a successful one needs no action here.
                    if (Object.ReferenceEquals(m_TaskForAdvDiag_DisableTransport, args.TrObject))
                    {
                        if (args.TrResult != TransactionResult.Done)
                        {
                            MessageBox.Show("Не удалось выключить режим расширенной диагностики");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the device is the hidden device and the current data source is a
        /// Device_BP20_UFG_Ep; other combinations are ignored. Like the transaction callbacks, it
        /// re-enters itself on the UI thread.
        /// </summary>
        private void M_SlaveDeviceAddedOrRemovedEventImpl(Object sender, SlaveDevice_v3 slaveRef, Boolean toRemove)
        {
            if (mv_UpdateEnabled)
            {
                if (InvokeRequired)
                {
                    Invoke(new SlaveDeviceAddedOrRemovedEventDLG(M_SlaveDeviceAddedOrRemovedEventImpl), sender, slaveRef, toRemove);
                }
                else
                {
                    Device_UFG_Renladex_Hidden ufgRenladexHidden = slaveRef as Device_UFG_Renladex_Hidden;
                    Device_BP20_UFG_Ep bp20Slave = m_IUfgDiagnosticData as Device_BP20_UFG_Ep;

                    if ((ufgRenladexHidden != null) && (bp20Slave != null))
                    {
                        // On removal, the disable write is started and the four auto-update flags
                        // return to the values saved when the hidden device was added.
                        if (toRemove)
                        {
                            toolTip1.SetToolTip(toolStrip1, "Отключение: 2/2");
                            toolTip1.Active = true;
                            m_TaskForAdvDiag_DisableTransport.Start();
                            bp20Slave.auto_HeaderVariables.UpdateEnabled = m_AuEnabled_HeaderVariables;
                            bp20Slave.auto_DataTableVariables.UpdateEnabled = m_AuEnabled_DataTableVariables;
                            bp20Slave.auto_TrendsVariables.UpdateEnabled = m_AuEnabled_TrendsVariables;
                            bp20Slave.auto_UserFormVariables.UpdateEnabled = m_AuEnabled_UserFormVariables;
                        }
                        else
                        {
                            toolTip1.SetToolTip(toolStrip1, "Режим расширенной диагностики включен");
                            toolTip1.Active = true;

                            // The current auto-update flags are saved before all four are switched
                            // off, so the removal branch can restore them exactly.
                            m_AuEnabled_HeaderVariables = bp20Slave.auto_HeaderVariables.UpdateEnabled;
                            m_AuEnabled_DataTableVariables = bp20Slave.auto_DataTableVariables.UpdateEnabled;
                            m_AuEnabled_TrendsVariables = bp20Slave.auto_TrendsVariables.UpdateEnabled;
                            m_AuEnabled_UserFormVariables = bp20Slave.auto_UserFormVariables.UpdateEnabled;

                            bp20Slave.auto_HeaderVariables.UpdateEnabled = false;
                            bp20Slave.auto_DataTableVariables.UpdateEnabled = false;
                            bp20Slave.auto_TrendsVariables.UpdateEnabled = false;
                            bp20Slave.auto_UserFormVariables.UpdateEnabled = false;

                            // Active rays are counted with the same mask test as in
                            // UpdateDiagValues. The count is floored at 1 so the averages below
                            // never divide by zero.
                            int rayQuantity = 0;
                            for (int rayVar2Index = 0; rayVar2Index < m_IUfgDiagnosticData.C_MaxRaysQuantity; rayVar2Index++)
                            {
                                //если очередной луч активен
                                if ((m_IUfgDiagnosticData.AvailableRaysMask & (1 << rayVar2Index)) != 0)
                                {
                                    rayQuantity++;
                                }
                            }
                            if (rayQuantity == 0)
                                rayQuantity = 1;

                            // Seeds the set points that the noise window receives. Sum() runs over
                            // the whole array, while the divisor is the active-ray count; an array
                            // of 400, 410 and 390 with three active rays gives a Sound value of
                            // 400.
                            foreach (SetPoint setPoint in SetPointList)
                            {
                                switch (setPoint.Name)
                                {
                                    case SetPointName.Profile:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.FlowProfile;
                                            break;
                                        }
                                    case SetPointName.Symmetry:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.FlowSymmetry;
                                            break;
                                        }
                                    case SetPointName.Turbulence:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.FlowSwirl;
                                            break;
                                        }
                                    case SetPointName.Sound:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.vis_raySpeeds.Sum() / rayQuantity;
                                            break;
                                        }
                                    case SetPointName.FlowSpeed:
                                        {
                                            // The magnitude is taken after summing, so opposite
                                            // speeds cancel first: +3 and -5 over two rays give
                                            // |−2| / 2 = 1.
                                            setPoint.Value = Math.Abs(m_IUfgDiagnosticData.vis_flowSpeeds.Sum()) / rayQuantity;
                                            break;
                                        }
                                    case SetPointName.Voltage:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.SupplyVoltage;
                                            break;
                                        }
                                    case SetPointName.Battery:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.BatteryLevel.HasValue ? m_IUfgDiagnosticData.BatteryLevel.Value : Single.NaN;
                                            break;
                                        }
                                    case SetPointName.SignalNoise:
                                        {
                                            // An existing value, such as the worst-ray SNR written
                                            // by UpdateDiagValues, is kept. Only an unset (NaN)
                                            // value is replaced by the average.
                                            if (Double.IsNaN(setPoint.Value))
                                            {
                                                setPoint.Value = m_IUfgDiagnosticData.vis_snrValues.Sum() / rayQuantity;
                                            }
                                            break;
                                        }
                                    case SetPointName.DeviceT:
                                        {
                                            setPoint.Value = m_IUfgDiagnosticData.DeviceT;
                                            break;
                                        }
                                }
                            }
                            // Repaints at once so the refreshed rows are visible before the noise
                            // window opens. The window is kept in the field so the toolbar button
                            // reuses it.
                            Invalidate();
                            Update();
                            m_Form_NoiseDiag = new Form_Diagnostic_Noise_Advanced(m_IUfgDiagnosticData.AvailableRaysMask, ufgRenladexHidden, bp20Slave, SetPointList);
                            m_Form_NoiseDiag.Show();
                            //расширенная диагностика
                            расширеннаяДиагностикаToolStripMenuItem.Enabled = true;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Opens advanced noise diagnostics. A hidden-device source opens the window at once. A
        /// Device_BP20_UFG_Ep source first asks for a password and starts the transaction chain,
        /// and its window opens later from the device-added callback.
        /// </summary>
        private void button_DiagnosticNoise_Click(object sender, EventArgs e)
        {
            // The CommercialUser access level is refused before any window or transaction is
            // touched.
            if (VK_UTSW_Ver8.FormMain.m_swApplicable == SoftwareApplicationEnum.CommercialUser)
            {
                MessageBox.Show("Режим расширенной диагностики запрещён для данного уровня доступа!");
                return;
            }

            if (m_Form_NoiseDiag != null)
            {
                //Если окно закрыто, сразу освобождаем привязку
                if (m_Form_NoiseDiag.IsDisposed || m_Form_NoiseDiag.Disposing || m_Form_NoiseDiag.IsDisposed)
                {
                    m_Form_NoiseDiag = null;
                }
            }

            if (m_Form_NoiseDiag == null)
            {
                Device_UFG_Renladex_Hidden device_UFG = m_IUfgDiagnosticData as Device_UFG_Renladex_Hidden;
                Device_BP20_UFG_Ep device_UFG_WithProtocol2 = m_IUfgDiagnosticData as Device_BP20_UFG_Ep;

                if (device_UFG != null)
                {
                    m_Form_NoiseDiag = new Form_Diagnostic_Noise_Advanced(m_IUfgDiagnosticData.AvailableRaysMask, device_UFG, null, SetPointList);
                    m_Form_NoiseDiag.Show();
                }
                if (device_UFG_WithProtocol2 != null)
                {
                    // Cancelling the dialog leaves rez_Password null, so nothing is started.
                    String rez_Password = null;
                    using (FormEnterPassword vPasswordForm = new FormEnterPassword(20,
                                                        "Введите пароль для перехода на расширенную диагностику"))
                    {
                        if (vPasswordForm.ShowDialog() == DialogResult.OK)
                        {
                            rez_Password = vPasswordForm.M_RetPassword;
                        }
                    }
                    if (rez_Password != null)
                    {
                        // The three tasks are built once and reused on later clicks, together with
                        // the password entered when they were built. A password entered later only
                        // decides whether the chain starts again.
                        if (m_TaskForAdvDiag_ReadIspAddress == null)
                        {
                            TransactionBeginEventDLG beginEvent = new TransactionBeginEventDLG(M_TransactionBeginEventImpl);
                            TransactionDoneEventDLG doneEvent = new TransactionDoneEventDLG(M_TransactionDoneEventImpl);

                            m_TaskForAdvDiag_ReadIspAddress = new HPTask_ReadSingleVariable(device_UFG_WithProtocol2,
                                                                    device_UFG_WithProtocol2.Var_IspAddress,
                                                                    beginEvent,
                                                                    doneEvent,
                                                                    null);
                            // Enable and disable write the same variable, using the second and the
                            // first key of its value map respectively.
                            m_TaskForAdvDiag_EnableTransport = new HPTask_WriteSingleVariable(
                                                                device_UFG_WithProtocol2,
                                                                device_UFG_WithProtocol2.Var_EnableTransport,
                                                                device_UFG_WithProtocol2.Var_EnableTransport.ValuesMap.Keys[1],
                                                                rez_Password,
                                                                beginEvent,
                                                                doneEvent,
                                                                null);
                            m_TaskForAdvDiag_DisableTransport = new HPTask_WriteSingleVariable(
                                                                device_UFG_WithProtocol2,
                                                                device_UFG_WithProtocol2.Var_EnableTransport,
                                                                device_UFG_WithProtocol2.Var_EnableTransport.ValuesMap.Keys[0],
                                                                rez_Password,
                                                                beginEvent,
                                                                doneEvent,
                                                                null);
                        }

                        // The menu item stays disabled until the device-added callback enables it
                        // again.
                        m_TaskForAdvDiag_ReadIspAddress.Start();
                        расширеннаяДиагностикаToolStripMenuItem.Enabled = false;
                    }
                }
            }
            // Any window that exists by now, new or reused, is restored from minimized and brought
            // forward. A window requested through the password path does not exist yet at this
            // point.
            if (m_Form_NoiseDiag != null)
            {
                if (m_Form_NoiseDiag.WindowState == FormWindowState.Minimized)
                {
                    m_Form_NoiseDiag.WindowState = FormWindowState.Normal;
                }
                m_Form_NoiseDiag.BringToFront();
            }
        }

        /// <summary>
        /// Requests a device report. The static factory builds the task with
        /// m_Report_TransactionDone_THR2_Invoke as its completion callback, and the task is queued
        /// only when the factory returned one.
        /// </summary>
        private void button_CreateDiagnostic_Click(object sender, EventArgs e)
        {
            HPTask_DeviceReport vCustomTask = Device_UFG_Renladex.GetDeviceReportTask(null,
                                                m_Report_TransactionDone_THR2_Invoke, null);
            if (vCustomTask != null)
            {
                Device_UFG_Renladex.AddTransactionTask(vCustomTask);
            }
        }

    }
}
