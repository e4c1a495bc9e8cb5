/*
 * Refreshes a diagnostic panel for a multi-channel device from one IUfgDiagnosticData snapshot.
 * UpdateMyView first scans the available-channel mask to count channels and to average per-channel
 * sound and flow speeds. When at least one channel exists and a measured sound speed is present,
 * it fills labels, gauges and set points for sound speed, profile, symmetry, swirl, temperature,
 * voltage, battery and alarm code, and builds the per-channel status grid. Otherwise it disables
 * the menu items and empties the grid. Either way it then calls UpdatePlots and UpdateDiagValues,
 * and calls LoadEpure only when ready. GetRayByRow maps each grid row to its channel number, and
 * both grid loops depend on that mapping.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AGaugeApp;
using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v2 : UserControl
    {
        /// <summary>
        /// Обновление компонентов представления информации о ВИС
        /// </summary>
        /// <param name="mySlaveRef"></param>
        public void UpdateMyView(IUfgDiagnosticData mySlaveRef)
        {
            // The reference is stored even when it is null, so the class's other members see the
            // latest snapshot. The recalculator restart below goes through this field.
            m_IUfgDiagnosticData = mySlaveRef;

            #region Количество доступных каналов

            // Counts every channel whose bit is set in AvailableRaysMask, including channels
            // flagged with a sound-speed error.
            int availableRaysNumber = 0;
            int availableRaysNumber_noErr = 0; // Из них есть корректная Vзв (исключая каналы стоячек воды)
            int firstAvailableRay = -1; // Номер канала (0-7), соответствующего первому доступному в данной системе каналу
            // This is an exclusive upper bound. For example, mask 0b00111100 gives
            // firstAvailableRay 2, lastAvailableRayPlusOne 6 and availableRaysNumber 4. Both stay
            // -1 when no bit is set.
            int lastAvailableRayPlusOne = -1; // Номер канала (0-7) + 1, соответствующего послелнему доступному в данной системе каналу

            // These start as sums and are divided into means further down, but only when
            // readyCalculations holds.
            float raysSpeedOfSoundSum = 0f;
            float raysFlowSpeedSum = 0f;

            if (mySlaveRef != null)
            {
                var mask = mySlaveRef.AvailableRaysMask;

                // Only bits below C_MaxRaysQuantity are examined; higher bits of the mask are
                // ignored.
                for (int i = 0; i < mySlaveRef.C_MaxRaysQuantity; i++)
                {
                    if ((mask & (1 << i)) != 0)
                    {
                        availableRaysNumber++;
                        if (firstAvailableRay < 0)
                        {
                            firstAvailableRay = i;
                        }
                        lastAvailableRayPlusOne = i + 1;

                        // Channels marked in vis_SOSErrorRaysMask still count as available but are
                        // left out of both averages.
                        if ((mySlaveRef.vis_SOSErrorRaysMask & (1 << i)) == 0)
                        {
                            raysSpeedOfSoundSum += mySlaveRef.vis_raySpeeds[i];
                            raysFlowSpeedSum += mySlaveRef.vis_flowSpeeds[i];
                            availableRaysNumber_noErr++;
                        }
                    }
                }
            }

            #endregion

            #region Производитлеьные величины (Vзвук, Vспр, R Vзвук и прочие)

            // Because of the && order, mySlaveRef is dereferenced only after a channel has been
            // counted, and that cannot happen when it is null. A NaN measured sound speed alone is
            // enough to switch the whole panel to the not-ready branch.
            bool readyCalculations = availableRaysNumber > 0 && firstAvailableRay >= 0
                                    && lastAvailableRayPlusOne > firstAvailableRay && !Single.IsNaN(mySlaveRef.vis_SpeedOfSound_Meas);

            // These NaN defaults reach UpdatePlots unchanged when readyCalculations is false.
            float Vss_meas = Single.NaN;
            float Vss_calc = Single.NaN;
            float Vss_rerr = Single.NaN;
            if (readyCalculations)
            {
                создатьЭталонныйФайлToolStripMenuItem.Enabled = true;
                создатьФайлДиагностикиToolStripMenuItem.Enabled = true;
                расширеннаяДиагностикаToolStripMenuItem.Enabled = true;

                // Example: three clean channels at 400, 402 and 404 m/s average to 402. If every
                // channel is error-flagged, both sums are still 0, so dividing by
                // availableRaysNumber leaves 0. The per-channel deviation check later skips a zero
                // mean.
                if (availableRaysNumber_noErr > 0)
                {
                    raysSpeedOfSoundSum /= availableRaysNumber_noErr;
                    raysFlowSpeedSum /= availableRaysNumber_noErr;
                }
                else
                {
                    raysSpeedOfSoundSum /= availableRaysNumber;
                    raysFlowSpeedSum /= availableRaysNumber;
                }

                Vss_meas = mySlaveRef.vis_SpeedOfSound_Meas;
                Vss_calc = mySlaveRef.vis_SpeedOfSound_Calc;
                Vss_rerr = mySlaveRef.vis_SpeedOfSound_RErr;

                // While the calculated value is NaN, the calculator is restarted on every refresh
                // until a number appears.
                if (Single.IsNaN(Vss_calc))
                {
                    // Нужна повторная инициализация
                    m_IUfgDiagnosticData.vis_BeginInit_SpeedOfSoundCalculator();
                }

                // NaN readings show as empty text; other values use two decimals.
                label_Vss_meas.Text = Single.IsNaN(Vss_meas) ? String.Empty : Vss_meas.ToString("N2");
                label_Vss_calc.Text = Single.IsNaN(Vss_calc) ? String.Empty : Vss_calc.ToString("N2");
                label_Vss_rerr.Text = Single.IsNaN(Vss_rerr) ? String.Empty : Vss_rerr.ToString("N2");

                // A NaN relative error parks the gauge at 0 with a gray needle. The else branch
                // below can also force the needle gray.
                aGauge_CheckVss.Value = Single.IsNaN(Vss_rerr) ? 0 : Vss_rerr;
                aGauge_CheckVss.NeedleColor1 = Single.IsNaN(Vss_rerr) ? AGauge.NeedleColorEnum.Gray : AGauge.NeedleColorEnum.Blue;

                // One set point object is reused for two labels. Value is set to the measured
                // speed and its color read, then set to the calculated speed and read again. Each
                // color lookup must follow its own assignment, and afterwards the set point holds
                // Vss_calc.
                var spSound = FindSetPoint(SetPointName.Sound);
                if (spSound != null)
                {
                    spSound.Value = Vss_meas;
                    label_Vss_meas.BackColor = GetColorBySetPoint(spSound);
                    spSound.Value = Vss_calc;
                    label_Vss_calc.BackColor = GetColorBySetPoint(spSound);
                }
                else
                {
                    // With no Sound set point, both labels get the not-available color and the
                    // needle set just above is overridden to gray.
                    label_Vss_meas.BackColor = S_Color_NotAvailable;
                    label_Vss_calc.BackColor = S_Color_NotAvailable;
                    aGauge_CheckVss.NeedleColor1 = AGauge.NeedleColorEnum.Gray;
                }

                var sp_Vss_rerr = FindSetPoint(SetPointName.SoundSpeedCheck);
                if (sp_Vss_rerr != null)
                {
                    sp_Vss_rerr.Value = Vss_rerr;
                    label_Vss_rerr.BackColor = GetColorBySetPoint(sp_Vss_rerr);

                    // The gas-mix warning appears only when the relative-error label ended up
                    // exactly in the warning color, so it follows whatever GetColorBySetPoint
                    // returned.
                    label_GasMixAlarm.Visible = (label_Vss_rerr.BackColor == S_Color_Warning);
                }
                else
                {
                    label_Vss_rerr.BackColor = S_Color_NotAvailable;
                    label_GasMixAlarm.Visible = false;
                }

                //Меняем представление Profile в зависмости от количества каналов
                if (availableRaysNumber <= 2)
                {
                    // IndexOf finds the four-channel profile set point only while it is installed,
                    // so the swap to the two-channel variant happens once, when the channel count
                    // changes. Gauge ranges are then reapplied for the new set point.
                    var index = SetPointList.IndexOf(m_SetPoint_Profile_4R);
                    if (index >= 0)
                    {
                        SetPointList[index] = m_SetPoint_Profile_2R;
                        SetGaugeRanges(aGauge_Profile, SetPointName.Profile, 0, 2);
                    }
                }
                else
                {
                    // This is the mirror case for three or more channels: the two-channel profile
                    // set point is replaced by the four-channel one, again only if it is currently
                    // in the list.
                    var index = SetPointList.IndexOf(m_SetPoint_Profile_2R);
                    if (index >= 0)
                    {
                        SetPointList[index] = m_SetPoint_Profile_4R;
                        SetGaugeRanges(aGauge_Profile, SetPointName.Profile, 0, 2);
                    }
                }

                // Profile, symmetry and swirl follow the same pattern. A NaN reading clears the
                // label (only if it still has text) and parks the gauge at 1 with a gray needle. A
                // valid reading is rounded, shown, colored by its set point and put on a blue
                // needle. The set point's Value is written in both cases, NaN included.
                var fValue = mySlaveRef.FlowProfile;
                var un_Profile = FindSetPoint(SetPointName.Profile);
                if (Single.IsNaN(fValue))
                {
                    if (label_PF.Text.Length > 0)
                    {
                        label_PF.ResetText();
                        label_PF.BackColor = S_Color_NotAvailable;
                    }

                    aGauge_Profile.Value = 1;
                    aGauge_Profile.NeedleColor1 = AGauge.NeedleColorEnum.Gray;
                }
                else
                {
                    // The value is rounded to two decimals. Any magnitude above 9 is shown as its
                    // sign only: 12.3 shows "+", -9.5 shows "-", and 0.987 shows "0.99". The gauge
                    // still receives the rounded number.
                    fValue = (float)Math.Round(fValue, 2);
                    label_PF.Text = Math.Abs(fValue) > 9 ? (fValue > 0 ? "+" : "-") : fValue.ToString("N2");
                    if (un_Profile != null)
                    {
                        label_PF.BackColor = GetColorBySetPoint(un_Profile);
                    }
                    aGauge_Profile.Value = fValue;
                    aGauge_Profile.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                if (un_Profile != null)
                {
                    un_Profile.Value = fValue;
                }


                // This block repeats the profile pattern for symmetry, using the Symmetry set
                // point.
                fValue = mySlaveRef.FlowSymmetry;
                var un_Symmetry = FindSetPoint(SetPointName.Symmetry);
                if (Single.IsNaN(fValue))
                {
                    if (label_SF.Text.Length > 0)
                    {
                        label_SF.ResetText();
                        label_SF.BackColor = S_Color_NotAvailable;
                    }

                    aGauge_Symmetry.Value = 1;
                    aGauge_Symmetry.NeedleColor1 = AGauge.NeedleColorEnum.Gray;
                }
                else
                {
                    fValue = (float) Math.Round(fValue, 2);
                    label_SF.Text = Math.Abs(fValue) > 9 ? (fValue > 0 ? "+" : "-") : fValue.ToString("N2");
                    if (un_Symmetry != null)
                    {
                        label_SF.BackColor = GetColorBySetPoint(un_Symmetry);
                    }
                    aGauge_Symmetry.Value = fValue;
                    aGauge_Symmetry.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                if (un_Symmetry != null)
                {
                    un_Symmetry.Value = fValue;
                }


                // Swirl is colored and stored through the set point named Turbulence.
                fValue = mySlaveRef.FlowSwirl;
                var un_Swirl = FindSetPoint(SetPointName.Turbulence);
                if (Single.IsNaN(fValue))
                {
                    if (label_TF.Text.Length > 0)
                    {
                        label_TF.ResetText();
                        label_TF.BackColor = S_Color_NotAvailable;
                    }

                    aGauge_Swirl.Value = 1;
                    aGauge_Swirl.NeedleColor1 = AGauge.NeedleColorEnum.Gray;
                }
                else
                {
                    fValue = (float) Math.Round(fValue, 2);
                    label_TF.Text = Math.Abs(fValue) > 9 ? (fValue > 0 ? "+" : "-") : fValue.ToString("N2");
                    if (un_Swirl != null)
                    {
                        label_TF.BackColor = GetColorBySetPoint(un_Swirl);
                    }
                    aGauge_Swirl.Value = fValue;
                    aGauge_Swirl.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                if (un_Swirl != null)
                {
                    un_Swirl.Value = fValue;
                }


                // Circuit Functional

                var un_DeviceT = FindSetPoint(SetPointName.DeviceT);
                // A NaN temperature resets the label to the group box background rather than the
                // not-available color. The gauge is left untouched, so it keeps its previous value
                // and needle color.
                if (Single.IsNaN(mySlaveRef.DeviceT))
                {
                    if (label_Tmcu.Text.Length > 0)
                    {
                        label_Tmcu.ResetText();
                        label_Tmcu.BackColor = groupBox4.BackColor;
                    }
                }
                else
                {
                    // The temperature is shown with one decimal and a °C suffix. The label is
                    // colored only when a DeviceT set point exists.
                    label_Tmcu.Text = mySlaveRef.DeviceT.ToString("N1") + "°C";
                    if (un_DeviceT != null)
                    {
                        label_Tmcu.BackColor = GetColorBySetPoint(un_DeviceT);
                    }

                    aGauge_Termo_Device.Value = mySlaveRef.DeviceT;
                    aGauge_Termo_Device.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                if (un_DeviceT != null)
                {
                    un_DeviceT.Value = mySlaveRef.DeviceT;
                }


                var un_Voltage = FindSetPoint(SetPointName.Voltage);
                // Supply voltage follows the temperature pattern: two decimals with a "В" suffix,
                // and a NaN value leaves the gauge as it was.
                if (Single.IsNaN(mySlaveRef.SupplyVoltage))
                {
                    if (label_Umcu.Text.Length > 0)
                    {
                        label_Umcu.ResetText();
                        label_Umcu.BackColor = groupBox4.BackColor;
                    }
                }
                else
                {
                    label_Umcu.Text = mySlaveRef.SupplyVoltage.ToString("N2") + "В";
                    if (un_Voltage != null)
                    {
                        label_Umcu.BackColor = GetColorBySetPoint(un_Voltage);
                    }

                    aGauge_Upow_device.Value = mySlaveRef.SupplyVoltage;
                    aGauge_Upow_device.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                if (un_Voltage != null)
                {
                    un_Voltage.Value = mySlaveRef.SupplyVoltage;
                }

                var un_Battery = FindSetPoint(SetPointName.Battery);

                // BatteryLevel is nullable. Null clears the label only if it still shows text.
                if (mySlaveRef.BatteryLevel != null)
                {
                    label_Cbat.Text = mySlaveRef.BatteryLevel.Value + "%";
                    if (un_Battery != null)
                    {
                        label_Cbat.BackColor = GetColorBySetPoint(un_Battery);
                    }
                }
                else if (label_Cbat.Text.Length > 0)
                {
                    label_Cbat.ResetText();
                    label_Cbat.BackColor = groupBox4.BackColor;
                }

                if (un_Battery != null)
                {
                    // A missing battery level is passed to the set point as NaN.
                    un_Battery.Value = mySlaveRef.BatteryLevel != null ? mySlaveRef.BatteryLevel.Value : Double.NaN;
                }

                // The battery gauge, unlike the temperature and voltage gauges, is reset to 0 with
                // a gray needle when there is no reading.
                if (mySlaveRef.BatteryLevel != null)
                {
                    aGauge_Device_BatteryLife.Value = (float) mySlaveRef.BatteryLevel.Value;
                    aGauge_Device_BatteryLife.NeedleColor1 = AGauge.NeedleColorEnum.Blue;
                }
                else
                {
                    aGauge_Device_BatteryLife.Value = 0f;
                    aGauge_Device_BatteryLife.NeedleColor1 = AGauge.NeedleColorEnum.Gray;
                }
                // Alarms

                label_Alarms.Text = "0x" + mySlaveRef.vis_AlarmCode.ToString("X8");
                // The code is shown above as eight hex digits. Zero is normal. A nonzero code
                // sharing no bit with vis_AlarmsMask is a warning, and any shared bit is an alarm.
                // Example: code 0x10 with mask 0x0F gives a warning, while mask 0x30 gives an
                // alarm.
                if (mySlaveRef.vis_AlarmCode == 0)
                {
                    label_Alarms.BackColor = S_Color_Normal;
                }
                else
                {
                    label_Alarms.BackColor = ((mySlaveRef.vis_AlarmCode & mySlaveRef.vis_AlarmsMask) == 0) ?
                        S_Color_Warning : S_Color_Alarm;
                }
                #endregion

                #region Состояние каналов

                // Rows are rebuilt only when the number of available channels changes. On rebuild,
                // the first column gets the 1-based channel number from GetRayByRow.
                if (dataGridViewRaysProps.Rows.Count != availableRaysNumber)
                {
                    dataGridViewRaysProps.Rows.Clear();
                    dataGridViewRaysProps.RowCount = availableRaysNumber;
                    for (int row = 0; row < availableRaysNumber; row++)
                    {
                        // Row n is mapped to the n-th available channel of the mask; a row that
                        // falls on a missing channel is hidden.
                        int ray = GetRayByRow(mySlaveRef, row);
                        // A row is shown only when its mapped channel's bit is set in the mask.
                        if ((mySlaveRef.AvailableRaysMask & (1 << ray)) != 0)
                        {
                            dataGridViewRaysProps[0, row].Value = (ray + 1).ToString();
                            dataGridViewRaysProps.Rows[row].Visible = true;
                        }
                        else
                        {
                            dataGridViewRaysProps.Rows[row].Visible = false;
                        }
                    }
                }

                // Every visible row is re-evaluated on each refresh. Row n always refers to the
                // channel GetRayByRow returns for n.
                for (int row = 0; row < availableRaysNumber; row++)
                {
                    int ray = GetRayByRow(mySlaveRef, row);
                    if ((mySlaveRef.AvailableRaysMask & (1 << ray)) == 0)
                    {
                        dataGridViewRaysProps.Rows[row].Visible = false;
                        continue;
                    }

                    // state collects one outcome per check: ray status, signal/noise, gain and
                    // sound-speed deviation. The cell-filling code further down tests these flags.
                    var state = ChannelStateInfo.NotSet;

                    // Флаги состояния канала (старшие 16 бит - ПН, младшие - ОН)
                    string upperStatusText = null;
                    string lowerStatusText = null;
                    // The names table must hold at least 16 entries, because both halves of the
                    // status word are decoded bit by bit against the same names. Example:
                    // 0x00010002 yields "ПН: " plus the name of bit 0, and "ОН: " plus the name of
                    // bit 1. An empty name falls back to the bit number.
                    if (mySlaveRef.vis_rayCommonStatusesFlags != null && mySlaveRef.vis_rayCommonStatusesFlags.Length >= 16)
                    {
                        uint upperFlags = (mySlaveRef.vis_rayCommonStatuses[row] >> 16) & 0xFFFFu;
                        uint lowerFlags = mySlaveRef.vis_rayCommonStatuses[row] & 0xFFFFu;
                        if (upperFlags != 0 || lowerFlags != 0)
                        {
                            upperStatusText = String.Empty;
                            lowerStatusText = String.Empty;
                            for (int bit = 0; bit < 16; bit++)
                            {
                                string flagName = String.IsNullOrEmpty(mySlaveRef.vis_rayCommonStatusesFlags[bit])
                                    ? bit.ToString()
                                    : mySlaveRef.vis_rayCommonStatusesFlags[bit];

                                if ((upperFlags & (1u << bit)) != 0)
                                {
                                    upperStatusText += upperStatusText.Length == 0 ? "ПН: " : "; ";
                                    upperStatusText += flagName;
                                }
                                if ((lowerFlags & (1u << bit)) != 0)
                                {
                                    lowerStatusText += lowerStatusText.Length == 0 ? "ОН: " : "; ";
                                    lowerStatusText += flagName;
                                }
                            }
                        }
                    }

                    // The channel is marked faulty only when its ChannelsStatuses entry is nonzero
                    // and at least one flag text was built. Any other combination counts as ready.
                    if (mySlaveRef.ChannelsStatuses[row] != 0
                        && (!String.IsNullOrEmpty(upperStatusText) || !String.IsNullOrEmpty(lowerStatusText)))
                    {
                        state |= ChannelStateInfo.Alarm_RayStatus;
                    }
                    else
                    {
                        state |= ChannelStateInfo.Ready_RayStatus;
                    }

                    // Отношение сигнал/шум
                    double agcMinLimit = 10d;
                    // The default gain limits of 10 to 110 dB apply unless the two-direction
                    // signal/noise layout below narrows them.
                    double agcMaxLimit = 110d;
                    // With eight values, one per channel, a value of at least 1 is converted to dB
                    // as 20·log10: 100 becomes 40 dB. Smaller values are used as they are. The
                    // result is rounded to 0.1 and compared with the alarm threshold, then the
                    // warning threshold.
                    if (mySlaveRef.vis_snrValues.Length == 8)
                    {
                        double snr = mySlaveRef.vis_snrValues[ray];
                        if (!Double.IsNaN(snr) && snr >= 1d)
                        {
                            snr = 20 * Math.Log10(snr);
                        }
                        if (!Double.IsNaN(snr))
                        {
                            snr = Math.Round(snr, 1);
                            if (snr < C_LowSNR_Alarm)
                            {
                                state |= ChannelStateInfo.Alarm_SNR;
                            }
                            else
                            {
                                state |= snr < C_LowSNR_Warning ? ChannelStateInfo.Warning_SNR : ChannelStateInfo.Ready_SNR;
                            }
                        }
                    }
                    // With two values per channel, the first half holds one direction and the
                    // second half the other. The lower of the two decibel values decides the
                    // outcome. If either value is NaN, no signal/noise flag is set, so that cell
                    // shows not-available. This layout also narrows the gain limits to 10 to 35
                    // dB, whichever gain layout the device reports.
                    if (mySlaveRef.vis_snrValues.Length == 2 * mySlaveRef.C_MaxRaysQuantity)
                    {
                        agcMinLimit = 10d;
                        agcMaxLimit = 35d;
                        double snrUp = mySlaveRef.vis_snrValues[ray];
                        double snrDown = mySlaveRef.vis_snrValues[mySlaveRef.C_MaxRaysQuantity + ray];
                        if (!Double.IsNaN(snrUp) && snrUp >= 1d)
                        {
                            snrUp = 20 * Math.Log10(snrUp);
                        }
                        if (!Double.IsNaN(snrDown) && snrDown >= 1d)
                        {
                            snrDown = 20 * Math.Log10(snrDown);
                        }
                        if (!Double.IsNaN(snrUp) && !Double.IsNaN(snrDown))
                        {
                            snrUp = Math.Round(snrUp, 1);
                            snrDown = Math.Round(snrDown, 1);
                            double snrMin = snrUp < snrDown ? snrUp : snrDown;
                            if (snrMin < C_LowSNR_Alarm)
                            {
                                state |= ChannelStateInfo.Alarm_SNR;
                            }
                            else
                            {
                                state |= snrMin < C_LowSNR_Warning ? ChannelStateInfo.Warning_SNR : ChannelStateInfo.Ready_SNR;
                            }
                        }
                    }

                    // Усиление (АРУ)
                    double agcMin = Double.NaN;
                    double agcMax = Double.NaN;
                    // With eight gain indexes, each index looks up a table of gain values, and an
                    // index beyond the table gives NaN and thus a gain alarm. A missing or
                    // non-positive vis_FirstGain_RG selects the first table. Otherwise the second
                    // table is used, plus a first-stage term of 20·log10(100·(1 + 50000 /
                    // vis_FirstGain_RG)). The minimum and maximum are then the same value.
                    if (mySlaveRef.vis_rayAgcIndexes.Length == 8)
                    {
                        var agcIndex = mySlaveRef.vis_rayAgcIndexes[ray];
                        double gain;
                        if (Double.IsNaN(mySlaveRef.vis_FirstGain_RG) || mySlaveRef.vis_FirstGain_RG <= 0f)
                        {
                            gain = agcIndex < S_AgcValuesByIndex.Length ? S_AgcValuesByIndex[agcIndex] : Single.NaN;
                        }
                        else
                        {
                            gain = agcIndex < S_AgcValuesByIndex_2.Length ? S_AgcValuesByIndex_2[agcIndex] : Single.NaN;
                            double firstStageGain = 20 * Math.Log10(100f * (1f + 50000f / mySlaveRef.vis_FirstGain_RG));
                            if (!Double.IsNaN(gain))
                            {
                                gain += firstStageGain;
                            }
                        }
                        agcMin = agcMax = gain;
                    }
                    // With sixteen entries, index ray holds one direction and 8 + ray the other,
                    // and 65535 marks a missing reading. Raw values are scaled by 0.01 and
                    // converted to dB, so 1000 becomes 20 dB. The smaller and larger results give
                    // agcMin and agcMax.
                    if (mySlaveRef.vis_rayAgcIndexes.Length == 16)
                    {
                        double agcUp = mySlaveRef.vis_rayAgcIndexes[ray] != 65535 ? mySlaveRef.vis_rayAgcIndexes[ray] : Double.NaN;
                        double agcDown = mySlaveRef.vis_rayAgcIndexes[8 + ray] != 65535 ? mySlaveRef.vis_rayAgcIndexes[8 + ray] : Double.NaN;
                        if (!Double.IsNaN(agcUp) && !Double.IsNaN(agcDown))
                        {
                            agcUp = 20 * Math.Log10(0.01 * agcUp);
                            agcDown = 20 * Math.Log10(0.01 * agcDown);
                            agcMin = agcDown < agcUp ? agcDown : agcUp;
                            agcMax = agcDown > agcUp ? agcDown : agcUp;
                        }
                    }

                    // A missing gain is an alarm. Both bounds inside the limits count as ready,
                    // and anything else is a warning. Example: a single gain of 120 dB with limits
                    // of 10 to 110 gives a warning.
                    if (Double.IsNaN(agcMin) || Double.IsNaN(agcMax))
                    {
                        state |= ChannelStateInfo.Alarm_AGC;
                    }
                    else if (agcMin >= agcMinLimit && agcMax <= agcMaxLimit)
                    {
                        state |= ChannelStateInfo.Ready_AGC;
                    }
                    else
                    {
                        state |= ChannelStateInfo.Warning_AGC;
                    }

                    // Отклонение скорости звука
                    if (raysSpeedOfSoundSum > 0f && !Single.IsNaN(mySlaveRef.vis_Criteria_2) && !Single.IsNaN(mySlaveRef.vis_Criteria_1))
                    {
                        float deviation = Math.Abs(mySlaveRef.vis_raySpeeds[ray] - raysSpeedOfSoundSum) / raysSpeedOfSoundSum;
                        if (deviation >= mySlaveRef.vis_Criteria_2)
                        {
                            state |= ChannelStateInfo.Alarm_dVss;
                        }
                        else
                        {
                            state |= (mySlaveRef.vis_Criteria_1 <= deviation && deviation < mySlaveRef.vis_Criteria_2)
                                ? ChannelStateInfo.Warning_dVss
                                : ChannelStateInfo.Ready_dVss;
                        }
                    }

                    // The cell defaults to not-available. Exactly one of the two ray-status flags
                    // was set above, so one of the next two blocks overwrites these defaults.
                    string cellText = S_Text_NotAvailable;
                    string cellToolTip = null;
                    string headerToolTip = "Информация недоступна";
                    string errorText = null;
                    Color cellColor = S_Color_NotAvailable;

                    if ((state & ChannelStateInfo.Ready_RayStatus) == ChannelStateInfo.Ready_RayStatus)
                    {
                        cellText = S_Text_Normal;
                        cellToolTip = null;
                        headerToolTip = "Канал исправен";
                        cellColor = S_Color_Normal;
                    }
                    if ((state & ChannelStateInfo.Alarm_RayStatus) == ChannelStateInfo.Alarm_RayStatus)
                    {
                        cellText = S_Text_Alarm;
                        cellToolTip = "Канал неисправен";
                        errorText = "Канал неисправен";
                        cellColor = S_Color_Alarm;
                    }
                    // Decoded flag lines are appended to the tooltip, each on its own line, after
                    // any fault message. This also happens for a ready channel whose status entry
                    // was zero.
                    if (!String.IsNullOrEmpty(upperStatusText) || !String.IsNullOrEmpty(lowerStatusText))
                    {
                        if (cellToolTip == null)
                        {
                            cellToolTip = String.Empty;
                        }
                        if (!String.IsNullOrEmpty(upperStatusText))
                        {
                            if (cellToolTip.Length > 0)
                            {
                                cellToolTip += "\r\n";
                            }
                            cellToolTip += upperStatusText;
                        }
                        if (!String.IsNullOrEmpty(lowerStatusText))
                        {
                            if (cellToolTip.Length > 0)
                            {
                                cellToolTip += "\r\n";
                            }
                            cellToolTip += lowerStatusText;
                        }
                    }

                    int column = Column_RayState.Index;
                    dataGridViewRaysProps[column, row].Value = cellText;
                    dataGridViewRaysProps[column, row].ToolTipText = cellToolTip;
                    dataGridViewRaysProps[column, row].Style.BackColor = cellColor;

                    // Signal/noise, gain and deviation cells are filled only for a channel whose
                    // ray status is ready. In each cell, the last matching flag check decides the
                    // text and color.
                    if ((state & ChannelStateInfo.Ready_RayStatus) == ChannelStateInfo.Ready_RayStatus)
                    {
                        // Сигнал/шум
                        column = Column_SNR.Index;
                        cellText = S_Text_NotAvailable;
                        cellToolTip = null;
                        headerToolTip = null;
                        cellColor = S_Color_NotAvailable;
                        if ((state & ChannelStateInfo.Ready_SNR) == ChannelStateInfo.Ready_SNR)
                        {
                            cellText = S_Text_Normal2;
                            cellColor = S_Color_Normal;
                        }
                        if ((state & ChannelStateInfo.Alarm_SNR) == ChannelStateInfo.Alarm_SNR)
                        {
                            cellText = S_Text_Alarm;
                            cellToolTip = "Сильные помехи в канале измерения";
                            cellColor = S_Color_Alarm;
                            headerToolTip = "Канал измерения не готов (много помех)";
                            errorText = "Канал не готов";
                        }
                        if ((state & ChannelStateInfo.Warning_SNR) == ChannelStateInfo.Warning_SNR)
                        {
                            cellText = S_Text_Warning;
                            cellToolTip = "Помехи в канале измерения";
                            cellColor = S_Color_Warning;
                        }
                        dataGridViewRaysProps[column, row].Value = cellText;
                        dataGridViewRaysProps[column, row].ToolTipText = cellToolTip;
                        dataGridViewRaysProps[column, row].Style.BackColor = cellColor;

                        // Усиление
                        column = Column_AGC.Index;
                        cellText = S_Text_NotAvailable;
                        cellToolTip = null;
                        headerToolTip = null;
                        cellColor = S_Color_NotAvailable;
                        if ((state & ChannelStateInfo.Alarm_AGC) == ChannelStateInfo.Alarm_AGC)
                        {
                            cellText = S_Text_Alarm;
                            cellToolTip = "Нештатное значение коэфф. усиления";
                            cellColor = S_Color_Alarm;
                        }
                        if ((state & ChannelStateInfo.Warning_AGC) == ChannelStateInfo.Warning_AGC)
                        {
                            cellText = S_Text_Warning;
                            cellColor = S_Color_Warning;
                            // If both bounds are out of range, the high-gain message wins because
                            // it is assigned last.
                            if (!Double.IsNaN(agcMin) && agcMin < agcMinLimit)
                            {
                                cellToolTip = "Низкое усиление";
                            }
                            if (!Double.IsNaN(agcMax) && agcMax > agcMaxLimit)
                            {
                                cellToolTip = "Высокое усиление";
                            }
                        }
                        if ((state & ChannelStateInfo.Ready_AGC) == ChannelStateInfo.Ready_AGC)
                        {
                            cellText = S_Text_Normal2;
                            cellColor = S_Color_Normal;
                        }
                        dataGridViewRaysProps[column, row].Value = cellText;
                        dataGridViewRaysProps[column, row].ToolTipText = cellToolTip;
                        dataGridViewRaysProps[column, row].Style.BackColor = cellColor;

                        // Отклонение скорости звука
                        column = ColumnVsos.Index;
                        cellText = S_Text_NotAvailable;
                        cellToolTip = null;
                        headerToolTip = null;
                        cellColor = S_Color_NotAvailable;
                        if ((state & ChannelStateInfo.Alarm_dVss) == ChannelStateInfo.Alarm_dVss)
                        {
                            cellText = S_Text_Alarm;
                            cellToolTip = String.Format("Очень большое отклонение скорости звука. Vзв={0:N2} м/с", mySlaveRef.vis_raySpeeds[ray]);
                            cellColor = S_Color_Alarm;
                            headerToolTip = "Канал измерения неисправен (∆Vзв)";
                        }
                        if ((state & ChannelStateInfo.Warning_dVss) == ChannelStateInfo.Warning_dVss)
                        {
                            cellText = S_Text_Warning;
                            cellToolTip = String.Format("Большое отклонение скорости звука. Vзв={0:N2} м/с", mySlaveRef.vis_raySpeeds[ray]);
                            cellColor = S_Color_Warning;
                        }
                        if ((state & ChannelStateInfo.Ready_dVss) == ChannelStateInfo.Ready_dVss)
                        {
                            cellText = S_Text_Normal2;
                            cellColor = S_Color_Normal;
                        }
                        dataGridViewRaysProps[column, row].Value = cellText;
                        dataGridViewRaysProps[column, row].ToolTipText = cellToolTip;
                        dataGridViewRaysProps[column, row].Style.BackColor = cellColor;

                        // The row header tooltip and ErrorText are written only in this branch.
                        // The signal/noise alarm can supply errorText here.
                        dataGridViewRaysProps.Rows[row].HeaderCell.ToolTipText = headerToolTip;
                        dataGridViewRaysProps.Rows[row].ErrorText = errorText;
                    }
                    else
                    {
                        // column still holds the ray-state column index here. Every column to its
                        // right is therefore blanked and marked unavailable, while the row header
                        // and ErrorText keep their previous values.
                        for (int col = column + 1; col < dataGridViewRaysProps.ColumnCount; col++)
                        {
                            dataGridViewRaysProps[col, row].Value = null;
                            dataGridViewRaysProps[col, row].ToolTipText = "Недоступно";
                            dataGridViewRaysProps[col, row].Style.BackColor = S_Color_NotAvailable;
                        }
                    }
                }

                #endregion
            }
            else
            {
                // When not ready, only the menu items and the grid are reset. Labels and gauges
                // keep whatever the last ready refresh showed.
                создатьЭталонныйФайлToolStripMenuItem.Enabled = false;
                создатьФайлДиагностикиToolStripMenuItem.Enabled = false;
                расширеннаяДиагностикаToolStripMenuItem.Enabled = false;

                dataGridViewRaysProps.Rows.Clear();
            }


            #region Обновление графиков и диагностических значений

            // UpdatePlots is called on every refresh. When not ready it gets NaN for the sound
            // speed, possibly -1 for both channel bounds, and a flow-speed value that was never
            // divided into a mean.
            UpdatePlots(mySlaveRef, readyCalculations, availableRaysNumber, firstAvailableRay, lastAvailableRayPlusOne,
                Vss_meas, raysFlowSpeedSum);

            if (mySlaveRef != null && readyCalculations)
            {
                // Both masks are passed, so the error-flagged channels can be told apart from the
                // clean ones.
                LoadEpure(mySlaveRef, mySlaveRef.AvailableRaysMask, mySlaveRef.vis_SOSErrorRaysMask);
            }
            // This call also runs when mySlaveRef is null or the data are not ready; the flag
            // tells the callee which case applies.
            UpdateDiagValues(mySlaveRef, readyCalculations);

            #endregion

            // Clearing the selection keeps a highlighted cell from masking the status colors.
            // Update then repaints the invalidated regions at once.
            dataGridViewRaysProps.ClearSelection();
            Update();
        }

        /// <summary>
        /// Returns the channel number of the given row: the row-th set bit of AvailableRaysMask.
        /// </summary>
        private static int GetRayByRow(IUfgDiagnosticData mySlaveRef, int row)
        {
            // The loop walks the mask bits in order and uses the post-decrement to count down set
            // bits. Example: mask 0b00101100 with row 1 fails at bit 2 (row becomes 0) and returns
            // 3. It returns -1 when row is at least the number of set bits.
            for (int i = 0; i < mySlaveRef.C_MaxRaysQuantity; i++)
            {
                if ((mySlaveRef.AvailableRaysMask & (1 << i)) != 0 && row-- == 0)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
