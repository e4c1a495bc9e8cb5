/*
 * Refreshes four per-ray diagnostic charts (sound-speed deviation, flow speed, AGC and SNR) from a
 * device's diagnostic data. When plots are available, chart updates are suspended. Axis titles are
 * set, and when the criteria are valid the sound-speed axis range and five colored bands are
 * placed. Second-channel AGC/SNR series are switched on only when the device arrays hold two
 * channels. Placeholder points are rebuilt if their count changed, then each available ray's point
 * is written in place by index and hidden through IsEmpty when it has no value, after which the
 * charts are resumed and redrawn. Without plots every series is simply cleared.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v2 : UserControl
    {
        /// <summary>
        /// NRays sets how many chart points the loops handle, and firstRayOffset shifts point i
        /// onto device-array element firstRayOffset + i. endRaysIndex is used only to decide
        /// whether the placeholder points must be rebuilt, and meanOfVsound is the base for the
        /// percent deviation.
        /// </summary>
        private void UpdatePlots(IUfgDiagnosticData mySlaveRef, Boolean plotsAvailable, Int32 NRays, Int32 firstRayOffset, Int32 endRaysIndex, Double meanOfVsound, Double meanOfVflow)
        {
            if (plotsAvailable)
            {
                // All four collections are suspended so the many point edits below are applied as
                // one batch; they are resumed and the charts invalidated near the end of the
                // available-data branch.
                chart_SoundSpeeds.Series.SuspendUpdates();
                chart_FlowSpeeds.Series.SuspendUpdates();
                chart_AGC.Series.SuspendUpdates();
                chart_SNR.Series.SuspendUpdates();

                // The sound-speed title shows the device's measured value vis_SpeedOfSound_Meas,
                // while the flow title shows the meanOfVflow argument; both use two decimals.
                chart_SoundSpeeds.ChartAreas[0].AxisY.Title = "Vзв,ср=" + mySlaveRef.vis_SpeedOfSound_Meas.ToString("N2") + " м/с";
                chart_FlowSpeeds.ChartAreas[0].AxisY.Title = "Vпот,ср=" + meanOfVflow.ToString("N2") + " м/с";
                // The bands and axis range are only touched when both criteria are numbers, the
                // first is positive and the second is not smaller than the first; otherwise they
                // keep whatever the previous call set.
                if ((!Single.IsNaN(mySlaveRef.vis_Criteria_2)) && (!Single.IsNaN(mySlaveRef.vis_Criteria_1)) && (mySlaveRef.vis_Criteria_1 > 0.0) && (mySlaveRef.vis_Criteria_2 >= mySlaveRef.vis_Criteria_1))
                {
                    const double C_alarmBordersOffset = 5.0d;
                    const double C_Border_StripWidth = 5.0d;

                    // The criteria are fractions turned into percent. For example, Criteria_1 =
                    // 0.01 and Criteria_2 = 0.02 give AlarmMin -7, WarningMin -2, WarningMax -1,
                    // OkMin 1 and AlarmMax 2.
                    Double AlarmMinBorder = -(mySlaveRef.vis_Criteria_2 * 100.0d + C_alarmBordersOffset);
                    Double WarningMinBorder = -mySlaveRef.vis_Criteria_2 * 100.0d;
                    Double WarningMaxBorder = -mySlaveRef.vis_Criteria_1 * 100.0d;
                    Double OkMin = mySlaveRef.vis_Criteria_1 * 100.0d;
                    Double AlarmMaxBorder = mySlaveRef.vis_Criteria_2 * 100.0d;

                    // Each strip's width runs to the start of the next, so the bands tile the axis
                    // without gaps. With the numbers above the widths are 5, 1, 2, 1 and 5,
                    // covering -7..-2, -2..-1, -1..1, 1..2 and 2..7.
                    Double AlarmMinBorderStripWidth = WarningMinBorder - AlarmMinBorder;
                    Double WarningMinBorderStripWidth = WarningMaxBorder - WarningMinBorder;
                    Double OkStripWidth = OkMin - WarningMaxBorder;
                    Double WarningMaxBorderStripWidth = AlarmMaxBorder - OkMin;
                    Double AlarmMaxBorderStripWidth = C_Border_StripWidth;

                    // The range is written only when the minimum changes, and the maximum mirrors
                    // its absolute value so the axis stays symmetric around zero (for example
                    // -7..7).
                    if (chart_SoundSpeeds.ChartAreas[0].AxisY.Minimum != AlarmMinBorder)
                    {
                        chart_SoundSpeeds.ChartAreas[0].AxisY.Maximum = Math.Abs(AlarmMinBorder);
                        chart_SoundSpeeds.ChartAreas[0].AxisY.Minimum = AlarmMinBorder;
                    }

                    // The code expects at least five strip lines on the first chart area's Y axis,
                    // in the order lower alarm, lower warning, ok, upper warning, upper alarm.
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = AlarmMinBorder;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = WarningMinBorder;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[2].IntervalOffset = WarningMaxBorder;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[3].IntervalOffset = OkMin;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[4].IntervalOffset = AlarmMaxBorder;

                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[0].StripWidth = AlarmMinBorderStripWidth;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[1].StripWidth = WarningMinBorderStripWidth;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[2].StripWidth = OkStripWidth;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[3].StripWidth = WarningMaxBorderStripWidth;
                    chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[4].StripWidth = AlarmMaxBorderStripWidth;

                }

                // With no sound-speed series there is nothing to index, so the method leaves
                // before any point work.
                if (chart_SoundSpeeds.Series.Count == 0)
                {
                    return;
                }

                // Arrays twice C_MaxRaysQuantity long carry a second channel stored after the
                // first, and only then are the second AGC and SNR series shown. Enabled is written
                // only when its value actually changes.
                if ((mySlaveRef.vis_rayAgcIndexes.Length == 2 * mySlaveRef.C_MaxRaysQuantity) && (mySlaveRef.vis_snrValues.Length == 2 * mySlaveRef.C_MaxRaysQuantity))
                {
                    if (chart_AGC.Series[1].Enabled == false)
                    {
                        chart_AGC.Series[1].Enabled = true;
                    }
                    if (chart_SNR.Series[1].Enabled == false)
                    {
                        chart_SNR.Series[1].Enabled = true;
                    }
                }
                else
                {
                    if (chart_AGC.Series[1].Enabled == true)
                    {
                        chart_AGC.Series[1].Enabled = false;
                    }
                    if (chart_SNR.Series[1].Enabled == true)
                    {
                        chart_SNR.Series[1].Enabled = false;
                    }
                }

                // Points are addressed by ray position below, so when the count no longer matches,
                // every series is emptied and refilled with NRays hidden placeholders at X =
                // 0..NRays-1.
                if (endRaysIndex - firstRayOffset != chart_SoundSpeeds.Series[0].Points.Count)
                {
                    chart_SoundSpeeds.Series[0].Points.Clear();
                    chart_FlowSpeeds.Series[0].Points.Clear();
                    chart_AGC.Series[0].Points.Clear();
                    chart_SNR.Series[0].Points.Clear();

                    // Second-series points are cleared here only if that series is enabled, but
                    // placeholders are added to it whenever it exists.
                    if (chart_AGC.Series[1].Enabled == true)
                    {
                        chart_AGC.Series[1].Points.Clear();
                    }
                    if (chart_SNR.Series[1].Enabled == true)
                    {
                        chart_SNR.Series[1].Points.Clear();
                    }

                    for (Int32 i = 0; i < NRays; i++)
                    {
                        Int32 pointIndex;

                        pointIndex = chart_SoundSpeeds.Series[0].Points.AddXY(i, 0.0f);
                        chart_SoundSpeeds.Series[0].Points[pointIndex].IsEmpty = true;

                        pointIndex = chart_FlowSpeeds.Series[0].Points.AddXY(i, 0.0f);
                        chart_FlowSpeeds.Series[0].Points[pointIndex].IsEmpty = true;

                        pointIndex = chart_AGC.Series[0].Points.AddXY(i, 0.0f);
                        chart_AGC.Series[0].Points[pointIndex].IsEmpty = true;

                        pointIndex = chart_SNR.Series[0].Points.AddXY(i, 0.0f);
                        chart_SNR.Series[0].Points[pointIndex].IsEmpty = true;

                        if (chart_AGC.Series.Count > 1)
                        {
                            pointIndex = chart_AGC.Series[1].Points.AddXY(i, 0.0f);
                            chart_AGC.Series[1].Points[pointIndex].IsEmpty = true;
                        }

                        if (chart_SNR.Series.Count > 1)
                        {
                            pointIndex = chart_SNR.Series[1].Points.AddXY(i, 0.0f);
                            chart_SNR.Series[1].Points[pointIndex].IsEmpty = true;
                        }

                    }
                }


                // A ray is updated only if its bit (i + firstRayOffset) is set in
                // AvailableRaysMask; with offset 2, point 0 tests bit 2. Points of unavailable
                // rays keep their previous value and visibility.
                for (Int32 i = 0; i < NRays; i++)
                {
                    if ((mySlaveRef.AvailableRaysMask & (1 << (i + firstRayOffset))) != 0)
                    {
                        // Single-channel layout: one AGC index and one SNR value per ray.
                        if (mySlaveRef.vis_rayAgcIndexes.Length == mySlaveRef.C_MaxRaysQuantity)
                        {
                            // UInt16.MaxValue in the index array marks a missing reading and
                            // becomes NaN, which hides the point.
                            Single agcValueIndex = (mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i] != UInt16.MaxValue) ? mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i] : Single.NaN;
                            Single agcValueIndexInDb = Single.NaN;
                            // When the first-stage gain is unknown or not positive, the first
                            // lookup table is used as is. Otherwise the second table is used and a
                            // logarithmic offset is added. For a gain of 50000 that offset is
                            // C_LowSNR_Warning times log10(200). Indexes beyond a table's end give
                            // NaN.
                            if ((Single.IsNaN(mySlaveRef.vis_FirstGain_RG)) || (mySlaveRef.vis_FirstGain_RG <= 0.0f))
                            {
                                agcValueIndexInDb = (mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i] < S_AgcValuesByIndex.Length) ? S_AgcValuesByIndex[mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i]] : Single.NaN;
                            }
                            else
                            {
                                agcValueIndexInDb = (mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i] < S_AgcValuesByIndex_2.Length) ? S_AgcValuesByIndex_2[mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i]] : Single.NaN;
                                if (!Single.IsNaN(agcValueIndexInDb))
                                {
                                    // Если  усилитель не в тепличном режиме (100%), то в dB добавляем смещение пропорциональное логарифму
                                    agcValueIndexInDb += (Single)(C_LowSNR_Warning * Math.Log10(100.0f * (1.0f + 50000.0f / mySlaveRef.vis_FirstGain_RG)));
                                }
                            }

                            // m_ShowAgcInDb picks the table-derived value; otherwise the raw index
                            // is plotted.
                            Single agcValue = m_ShowAgcInDb ? agcValueIndexInDb : agcValueIndex;
                            // A missing value is hidden through IsEmpty rather than removed, so
                            // point i keeps matching ray i. The state is flipped only when it
                            // differs.
                            if (Single.IsNaN(agcValue))
                            {
                                if (chart_AGC.Series[0].Points[i].IsEmpty == false)
                                {
                                    chart_AGC.Series[0].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                chart_AGC.Series[0].Points[i].YValues[0] = agcValue;
                                if (chart_AGC.Series[0].Points[i].IsEmpty == true)
                                {
                                    chart_AGC.Series[0].Points[i].IsEmpty = false;
                                }
                            }

                            Double snrValue = Double.NaN;
                            // Only ratios of at least 1 are converted, to C_LowSNR_Warning times
                            // log10 of the ratio; for example, 100 gives twice C_LowSNR_Warning.
                            // NaN or values below 1 leave the point hidden.
                            if ((!Double.IsNaN(mySlaveRef.vis_snrValues[firstRayOffset + i])) && (mySlaveRef.vis_snrValues[firstRayOffset + i] >= 1.0))
                            {
                                snrValue = C_LowSNR_Warning * Math.Log10(mySlaveRef.vis_snrValues[firstRayOffset + i]);
                            }

                            if (Double.IsNaN(snrValue))
                            {
                                if (chart_SNR.Series[0].Points[i].IsEmpty == false)
                                {
                                    chart_SNR.Series[0].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                // The displayed SNR is rounded to one decimal.
                                chart_SNR.Series[0].Points[i].YValues[0] = Math.Round(snrValue, 1);
                                if (chart_SNR.Series[0].Points[i].IsEmpty == true)
                                {
                                    chart_SNR.Series[0].Points[i].IsEmpty = false;
                                }
                            }


                        }

                        // Two-channel layout: the second channel's element sits C_MaxRaysQuantity
                        // further on. With C_MaxRaysQuantity 8, offset 0 and i 3, elements 3 and
                        // 11 are read.
                        if (mySlaveRef.vis_rayAgcIndexes.Length == 2 * mySlaveRef.C_MaxRaysQuantity)
                        {
                            Int32 agcValue1 = mySlaveRef.vis_rayAgcIndexes[firstRayOffset + i];
                            Int32 agcValue2 = mySlaveRef.vis_rayAgcIndexes[mySlaveRef.C_MaxRaysQuantity + firstRayOffset + i];
                            Double agcValue1_InDb = agcValue1;
                            Double agcValue2_InDb = agcValue2;
                            // In dB mode both channels use only the first lookup table, with no
                            // gain-based offset; otherwise the raw integer indexes are plotted
                            // directly.
                            if (m_ShowAgcInDb)
                            {
                                agcValue1_InDb = (agcValue1 < S_AgcValuesByIndex.Length) ? S_AgcValuesByIndex[agcValue1] : Single.NaN;
                                agcValue2_InDb = (agcValue2 < S_AgcValuesByIndex.Length) ? S_AgcValuesByIndex[agcValue2] : Single.NaN;
                            }

                            if (Double.IsNaN(agcValue1_InDb))
                            {
                                if (chart_AGC.Series[0].Points[i].IsEmpty == false)
                                {
                                    chart_AGC.Series[0].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                chart_AGC.Series[0].Points[i].YValues[0] = agcValue1_InDb;
                                if (chart_AGC.Series[0].Points[i].IsEmpty == true)
                                {
                                    chart_AGC.Series[0].Points[i].IsEmpty = false;
                                }
                            }

                            if (Double.IsNaN(agcValue2_InDb))
                            {
                                if (chart_AGC.Series[1].Points[i].IsEmpty == false)
                                {
                                    chart_AGC.Series[1].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                chart_AGC.Series[1].Points[i].YValues[0] = agcValue2_InDb;
                                if (chart_AGC.Series[1].Points[i].IsEmpty == true)
                                {
                                    chart_AGC.Series[1].Points[i].IsEmpty = false;
                                }
                            }

                            // Values of 1 or more are converted to the logarithmic scale. Values
                            // below 1 are plotted unchanged, and NaN hides the point.
                            Double snrValue1 = mySlaveRef.vis_snrValues[firstRayOffset + i];
                            Double snrValue2 = mySlaveRef.vis_snrValues[mySlaveRef.C_MaxRaysQuantity + firstRayOffset + i];
                            if (snrValue1 >= 1.0)
                            {
                                snrValue1 = C_LowSNR_Warning * Math.Log10(snrValue1);
                            }
                            if (snrValue2 >= 1.0)
                            {
                                snrValue2 = C_LowSNR_Warning * Math.Log10(snrValue2);
                            }

                            if (Double.IsNaN(snrValue1))
                            {
                                if (chart_SNR.Series[0].Points[i].IsEmpty == false)
                                {
                                    chart_SNR.Series[0].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                chart_SNR.Series[0].Points[i].YValues[0] = Math.Round(snrValue1, 1);
                                if (chart_SNR.Series[0].Points[i].IsEmpty == true)
                                {
                                    chart_SNR.Series[0].Points[i].IsEmpty = false;
                                }
                            }

                            if (Double.IsNaN(snrValue2))
                            {
                                if (chart_SNR.Series[1].Points[i].IsEmpty == false)
                                {
                                    chart_SNR.Series[1].Points[i].IsEmpty = true;
                                }
                            }
                            else
                            {
                                chart_SNR.Series[1].Points[i].YValues[0] = Math.Round(snrValue2, 1);
                                if (chart_SNR.Series[1].Points[i].IsEmpty == true)
                                {
                                    chart_SNR.Series[1].Points[i].IsEmpty = false;
                                }
                            }
                        }

                        // Flow speed is written and shown for every available ray without a NaN
                        // check.
                        chart_FlowSpeeds.Series[0].Points[i].YValues[0] = mySlaveRef.vis_flowSpeeds[firstRayOffset + i];
                        if (chart_FlowSpeeds.Series[0].Points[i].IsEmpty == true)
                        {
                            chart_FlowSpeeds.Series[0].Points[i].IsEmpty = false;
                        }

                        // A zero mean would make the percentage divide by zero, so the sound-speed
                        // point is hidden instead.
                        if (meanOfVsound == 0.0d)
                        {
                            if (chart_SoundSpeeds.Series[0].Points[i].IsEmpty == false)
                            {
                                chart_SoundSpeeds.Series[0].Points[i].IsEmpty = true;
                            }
                        }
                        else
                        {
                            // Deviation from the mean in percent, the same unit as the bands. For
                            // example, a ray at 404 with a mean of 400 plots 1.0.
                            Double valueInPercents = (mySlaveRef.vis_raySpeeds[firstRayOffset + i] - meanOfVsound) * 100.0d / meanOfVsound;
                            chart_SoundSpeeds.Series[0].Points[i].YValues[0] = valueInPercents;
                            // Bit i of vis_SOSErrorRaysMask (not shifted by firstRayOffset) marks
                            // a ray excluded by diagnostics, which gets a text label and a fixed
                            // color.
                            if ((mySlaveRef.vis_SOSErrorRaysMask & (1 << i)) != 0)
                            {
                                chart_SoundSpeeds.Series[0].Points[i].Label = string.Format("Луч отключен системой диагностики UFG");
                                chart_SoundSpeeds.Series[0].Points[i].Color = Color.FromArgb(0xFF, 128, 0);
                            }
                            else
                            {
                                // The label is cleared. The series color is restored only inside
                                // the first-criterion band; points outside it keep whatever color
                                // they already carry.
                                chart_SoundSpeeds.Series[0].Points[i].Label = null;
                                if (Math.Abs(valueInPercents) < mySlaveRef.vis_Criteria_1 * 100.0d)
                                {
                                    chart_SoundSpeeds.Series[0].Points[i].Color = chart_SoundSpeeds.Series[0].Color;
                                }
                            }
                            if (chart_SoundSpeeds.Series[0].Points[i].IsEmpty == true)
                            {
                                chart_SoundSpeeds.Series[0].Points[i].IsEmpty = false;
                            }
                        }
                    }
                }
                chart_SoundSpeeds.ResumeLayout();
                // Resuming applies the batched point edits, and the Invalidate calls below force
                // all four charts to repaint.
                chart_SoundSpeeds.Series.ResumeUpdates();
                chart_FlowSpeeds.Series.ResumeUpdates();
                chart_AGC.Series.ResumeUpdates();
                chart_SNR.Series.ResumeUpdates();

                chart_SoundSpeeds.Invalidate();
                chart_FlowSpeeds.Invalidate();
                chart_AGC.Invalidate();
                chart_SNR.Invalidate();
            }
            else
            { //Нет данных
                // With no data, every point is dropped, and the second series are cleared only if
                // they exist.
                chart_SoundSpeeds.Series[0].Points.Clear();
                chart_FlowSpeeds.Series[0].Points.Clear();
                chart_AGC.Series[0].Points.Clear();
                if (chart_AGC.Series.Count > 1)
                {
                    chart_AGC.Series[1].Points.Clear();
                }
                chart_SNR.Series[0].Points.Clear();
                if (chart_SNR.Series.Count > 1)
                {
                    chart_SNR.Series[1].Points.Clear();
                }
            }
        }

    }
}
