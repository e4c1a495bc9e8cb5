/*
 * Refreshes a device control's per-ray diagnostic charts and summary indicator from one
 * UfgDiagnosticDataContainer snapshot, where bit i of availableRaysMask selects ray i. UpdatePlots
 * sizes the sound-speed, flow-speed, AGC and SNR series to one point per ray, writes values for
 * selected rays and blanks the rest. UpdateDiagValues reduces the same rays to extreme values and
 * writes numbered entries into m_DiagDataContainer, whose combined state sets the text and colour
 * of label_DiagResult and is passed to the summary form while it is open. Both methods treat a
 * zero mask as no data and blank their output. The remaining handlers clear the update flag when
 * the handle is destroyed, reuse a single enlarged chart window, and fill the context menu text
 * box from m_MaxFlowSpeed.
 */
namespace GALDELIX.DataIO.SlaveDevices.UFG
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Windows.Forms.DataVisualization.Charting;
	
	using GALDELIX.DataIO;
	using StateOfValueEnum = GALDELIX.Forms.Devices.UFG.StateOfValueEnum;
	internal partial class UserControl_RenladexDevice_v3 : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Points are later addressed by ray index, so each series must hold at least Rays_Nmax
		/// points before the per-ray loop; placeholders are added as empty points so rays that are
		/// never filled draw nothing.
		/// </summary>
		private void UpdatePlots(GALDELIX.DataIO.SlaveDevices.UFG.UfgDiagnosticDataContainer _DiagValues, int availableRaysMask)
		{
			// Without a sound-speed series the charts are not set up, and the whole refresh is
			// skipped.
			if (this.chart_SoundSpeeds.Series.Count == 0) return;
			// Sound and flow series are rebuilt only when too short, while AGC and SNR series
			// below are rebuilt whenever the count differs; a rebuild discards every previous
			// value and colour.
			if (this.chart_SoundSpeeds.Series[0].Points.Count < _DiagValues.Rays_Nmax)
			{
				this.chart_SoundSpeeds.Series[0].Points.Clear();
				for (int i = 0; i < _DiagValues.Rays_Nmax; i++)
				{
					this.chart_SoundSpeeds.Series[0].Points.Add(new double[] { 0 }).IsEmpty = true;
				}
			}
			if (this.chart_FlowSpeeds.Series[0].Points.Count < _DiagValues.Rays_Nmax)
			{
				this.chart_FlowSpeeds.Series[0].Points.Clear();
				for (int i2 = 0; i2 < _DiagValues.Rays_Nmax; i2++)
				{
					this.chart_FlowSpeeds.Series[0].Points.Add(new double[] { 0 }).IsEmpty = true;
				}
			}
			// The second AGC and SNR series is shown only with exactly two sub-rays per ray, e.g.
			// Rays_Nmax 4 and AgcAndSnrSubRays_Nmax 8; the Enabled checks avoid reassigning an
			// unchanged property.
			if (_DiagValues.AgcAndSnrSubRays_Nmax == 2 * _DiagValues.Rays_Nmax)
			{
				if (!this.chart_AGC.Series[1].Enabled) this.chart_AGC.Series[1].Enabled = true;
				if (!this.chart_SNR.Series[1].Enabled) this.chart_SNR.Series[1].Enabled = true;
			}
			else
			{
				if (this.chart_AGC.Series[1].Enabled) this.chart_AGC.Series[1].Enabled = false;
				if (this.chart_SNR.Series[1].Enabled) this.chart_SNR.Series[1].Enabled = false;
			}
			for (int i3 = 0; i3 < this.chart_AGC.Series.Count; i3++)
			{
				if (this.chart_AGC.Series[i3].Points.Count != _DiagValues.Rays_Nmax)
				{
					this.chart_AGC.Series[i3].Points.Clear();
					for (int i4 = 0; i4 < _DiagValues.Rays_Nmax; i4++)
					{
						this.chart_AGC.Series[i3].Points.Add(new double[] { 0 }).IsEmpty = true;
					}
				}
			}
			for (int j = 0; j < this.chart_SNR.Series.Count; j++)
			{
				if (this.chart_SNR.Series[j].Points.Count != _DiagValues.Rays_Nmax)
				{
					this.chart_SNR.Series[j].Points.Clear();
					for (int j2 = 0; j2 < _DiagValues.Rays_Nmax; j2++)
					{
						this.chart_SNR.Series[j].Points.Add(new double[] { 0 }).IsEmpty = true;
					}
				}
			}
			// A zero mask falls through to clearing all series; the next call then refills them
			// with empty placeholders because their counts drop below Rays_Nmax.
			if (availableRaysMask != 0)
			{
				this.chart_SoundSpeeds.ChartAreas[0].AxisY.Title = "Vзв,ср=" + _DiagValues.RaysInfo_Sound.MeanValue.ToString("N2") + " м/с";
				this.chart_FlowSpeeds.ChartAreas[0].AxisY.Title = "Vпот,ср=" + _DiagValues.RaysInfo_Flow.MeanValue.ToString("N2") + " м/с";
				// Bands are redrawn only when both criteria are numbers, Criteria_1 is positive
				// and Criteria_2 is not below it; otherwise the previous strip lines and axis
				// range stay as they were.
				if (
					float.IsNaN(_DiagValues.RaysInfo_Sound.Criteria_2) == false
					&&
					float.IsNaN(_DiagValues.RaysInfo_Sound.Criteria_1) == false
					&&
					_DiagValues.RaysInfo_Sound.Criteria_1 > 0.0f
					&&
					_DiagValues.RaysInfo_Sound.Criteria_2 >= _DiagValues.RaysInfo_Sound.Criteria_1
					)
				{
					// StripLine 1
					double stripLine1Y = -(100.0 * _DiagValues.RaysInfo_Sound.Criteria_2 + 5.0);
					// StripLine 2
					double stripLine2Y = -(100.0 * _DiagValues.RaysInfo_Sound.Criteria_2);
					// StripLine 3
					double stripLine3Y = -(100.0 * _DiagValues.RaysInfo_Sound.Criteria_1);
					// StripLine 4
					double stripLine4Y = (100.0 * _DiagValues.RaysInfo_Sound.Criteria_1);
					// StripLine 5
					double stripLine5Y = (100.0 * _DiagValues.RaysInfo_Sound.Criteria_2);
					// StripLine 1
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[0].StripWidth = (stripLine2Y - stripLine1Y);
					// StripLine 2
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[1].StripWidth = (stripLine3Y - stripLine2Y);
					// StripLine 3
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[2].StripWidth = (stripLine4Y - stripLine3Y);
					// StripLine 4
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[3].StripWidth = (stripLine5Y - stripLine4Y);
					// StripLine 5
					double stripLine5Width = 5.0;
					// Criteria are fractions turned into percent: with Criteria_1 0.01 and
					// Criteria_2 0.02 the offsets are -7, -2, -1, 1, 2 and the widths 5, 1, 2, 1,
					// 5, giving five touching bands from -7 to 7 with 5-point outer margins.
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[4].StripWidth = stripLine5Width;

					// The axis is symmetric about zero, so the example gives Minimum -7 and
					// Maximum 7; comparing only Minimum skips the reassignment while the criteria
					// are unchanged.
					if (this.chart_SoundSpeeds.ChartAreas[0].AxisY.Minimum != stripLine1Y)
					{
						this.chart_SoundSpeeds.ChartAreas[0].AxisY.Maximum = Math.Abs(stripLine1Y);
						this.chart_SoundSpeeds.ChartAreas[0].AxisY.Minimum = stripLine1Y;
					}

					// Each IntervalOffset is the lower edge of a band and pairs with the
					// StripWidth of the same index set above.
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = stripLine1Y;
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = stripLine2Y;
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[2].IntervalOffset = stripLine3Y;
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[3].IntervalOffset = stripLine4Y;
					this.chart_SoundSpeeds.ChartAreas[0].AxisY.StripLines[4].IntervalOffset = stripLine5Y;

				}
				// Only the lowest Rays_Nmax bits are read; with mask 0b101 rays 0 and 2 get values
				// and ray 1 is blanked.
				for (int availableRaysIdx = 0; availableRaysIdx < _DiagValues.Rays_Nmax; availableRaysIdx++)
				{
					// An unavailable ray keeps its point but marks it empty in every chart, so its
					// bar vanishes without shifting the other rays.
					if ((availableRaysMask & (1 << availableRaysIdx)) == 0)
					{
						if (this.chart_FlowSpeeds.Series[0].Points[availableRaysIdx].IsEmpty == false)
						{
							this.chart_FlowSpeeds.Series[0].Points[availableRaysIdx].IsEmpty = true;
						}
						if (this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty == false)
						{
							this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty = true;
						}
						if (this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty == false)
						{
							this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty = true;
						}
						// Second series are touched only if they exist, since their placeholders
						// were built by the loops above.
						if (chart_AGC.Series.Count > 1)
						{
							if (this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty == false)
							{
								this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty = true;
							}
						}
						if (this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty == false)
						{
							this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty = true;
						}
						if (chart_SNR.Series.Count > 1)
						{
							if (this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty == false)
							{
								this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty = true;
							}
						}
					}
					else
					{
						#region Поток
						// Flow speeds are plotted as read, with no scaling or rounding.
						this.chart_FlowSpeeds.Series[0].Points[availableRaysIdx].YValues[0] = _DiagValues.Rays_SpeedsOfFlow[availableRaysIdx];
						if (this.chart_FlowSpeeds.Series[0].Points[availableRaysIdx].IsEmpty)
						{
							this.chart_FlowSpeeds.Series[0].Points[availableRaysIdx].IsEmpty = false;
						}
						#endregion

						#region ЗВ
						// A zero mean would divide by zero in the percent deviation below, so the
						// sound-speed bar is hidden instead.
						if (_DiagValues.RaysInfo_Sound.MeanValue == 0f)
						{
							if (this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty == false)
							{
								this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty = true;
							}
						}
						else
						{
							// Deviation from the mean in percent: a ray at 345 m/s with a mean of
							// 340 m/s plots about 1.47.
							double LsoundErrPercent = (_DiagValues.Rays_SpeedsOfSound[availableRaysIdx] - _DiagValues.RaysInfo_Sound.MeanValue) * 100f / _DiagValues.RaysInfo_Sound.MeanValue;
							this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].YValues[0] = LsoundErrPercent;

							// 24/08/2018
							// если луч отключен, подкрашиваем его столбик
							if ((_DiagValues.RaysInfo_Sound.SOSErrorRaysMask & (1 << availableRaysIdx)) != 0)
							{
								// A ray flagged in SOSErrorRaysMask gets an orange bar and a
								// label; the orange stays on later calls until the ray is
								// unflagged and its deviation falls inside Criteria_1.
								this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].Label = string.Format("Луч отключен системой диагностики UFG");
								this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].Color = Color.FromArgb(0xFF, 0x80, 0x00);
							}
							else
							{
								this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].Label = null;
								// The series colour is restored only inside Criteria_1 percent;
								// with Criteria_1 0.01 a deviation of 1.47 keeps whatever colour
								// the point already had.
								if (Math.Abs(LsoundErrPercent) < (_DiagValues.RaysInfo_Sound.Criteria_1 * 100))
								{
									this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].Color = this.chart_SoundSpeeds.Series[0].Color;
								}
							}

							if (this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty)
							{
								this.chart_SoundSpeeds.Series[0].Points[availableRaysIdx].IsEmpty = false;
							}
						}
						#endregion

						#region SNR

						// A NaN SNR hides the bar. In dB mode a value above 1 becomes
						// C_LowSNR_Warning times its base-10 logarithm, while values of 1 or less
						// are plotted unchanged; the result is rounded to one decimal.
						Double UsSNR = _DiagValues.Rays_SnrValues[availableRaysIdx];
						if (double.IsNaN(UsSNR) == false && m_ShowSnrInDb && UsSNR > 1)
						{
							UsSNR = C_LowSNR_Warning * Math.Log10(UsSNR);
						}
						if (double.IsNaN(UsSNR))
						{
							if (this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty == false)
							{
								this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty = true;
							}
						}
						else
						{
							this.chart_SNR.Series[0].Points[availableRaysIdx].YValues[0] = Math.Round(UsSNR, 1);
							if (this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty == true)
							{
								this.chart_SNR.Series[0].Points[availableRaysIdx].IsEmpty = false;
							}
						}

						// The second sub-ray's SNR is read at availableRaysIdx + 8 of
						// Rays_SnrValues, only when there are more sub-rays than rays and a second
						// series exists.
						if (_DiagValues.AgcAndSnrSubRays_Nmax > _DiagValues.Rays_Nmax && this.chart_SNR.Series.Count > 1)
						{
							UsSNR = _DiagValues.Rays_SnrValues[availableRaysIdx + 8];
							if (double.IsNaN(UsSNR) == false && m_ShowSnrInDb && UsSNR > 1)
							{
								UsSNR = C_LowSNR_Warning * Math.Log10(UsSNR);
							}
							if (double.IsNaN(UsSNR))
							{
								if (this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty == false)
								{
									this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty = true;
								}
							}
							else
							{
								this.chart_SNR.Series[1].Points[availableRaysIdx].YValues[0] = Math.Round(UsSNR, 1);
								if (this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty == true)
								{
									this.chart_SNR.Series[1].Points[availableRaysIdx].IsEmpty = false;
								}
							}
						}
						#endregion

						#region АРУ
						// ushort.MaxValue in Rays_AgcIndexes marks a missing index and becomes
						// NaN, which hides the bar; in dB mode the index is replaced by
						// Rays_AgcValuesDB, so a NaN there hides the bar as well.
						Double AruValue = _DiagValues.Rays_AgcIndexes[availableRaysIdx] != ushort.MaxValue ? _DiagValues.Rays_AgcIndexes[availableRaysIdx] : double.NaN;
						if (this.m_ShowAgcInDb)
						{
							AruValue = _DiagValues.Rays_AgcValuesDB[availableRaysIdx];
						}
						if (double.IsNaN(AruValue))
						{
							if (this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty == false)
							{
								this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty = true;
							}
						}
						else
						{
							// Only dB values are rounded to one decimal; indexes are plotted as
							// read.
							this.chart_AGC.Series[0].Points[availableRaysIdx].YValues[0] = this.m_ShowAgcInDb ? Math.Round(AruValue, 1) : AruValue;
							if (this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty == true)
							{
								this.chart_AGC.Series[0].Points[availableRaysIdx].IsEmpty = false;
							}
						}
						// The second sub-ray uses the same +8 offset as the SNR values above, in
						// both the index and the dB arrays.
						if (_DiagValues.AgcAndSnrSubRays_Nmax > _DiagValues.Rays_Nmax && this.chart_AGC.Series.Count > 1)
						{
							AruValue = _DiagValues.Rays_AgcIndexes[availableRaysIdx + 8] != ushort.MaxValue ? _DiagValues.Rays_AgcIndexes[availableRaysIdx + 8] : double.NaN;
							if (this.m_ShowAgcInDb)
							{
								AruValue = _DiagValues.Rays_AgcValuesDB[availableRaysIdx + 8];
							}
							if (double.IsNaN(AruValue))
							{
								if (this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty == false)
								{
									this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty = true;
								}
							}
							else
							{
								this.chart_AGC.Series[1].Points[availableRaysIdx].YValues[0] = this.m_ShowAgcInDb ? Math.Round(AruValue, 1) : AruValue;
								if (this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty == true)
								{
									this.chart_AGC.Series[1].Points[availableRaysIdx].IsEmpty = false;
								}
							}
						}
						#endregion
					}
				}
			}
			else
			{
				// Clearing instead of blanking leaves the series empty until the next call
				// rebuilds the placeholders.
				this.chart_SoundSpeeds.Series[0].Points.Clear();
				this.chart_FlowSpeeds.Series[0].Points.Clear();
				this.chart_AGC.Series[0].Points.Clear();
				if (chart_AGC.Series.Count > 1)
				{
					this.chart_AGC.Series[1].Points.Clear();
				}
				this.chart_SNR.Series[0].Points.Clear();
				if (chart_SNR.Series.Count > 1)
				{
					this.chart_SNR.Series[1].Points.Clear();
				}
			}
		}

		/// <summary>
		/// Needs a nonzero mask and an existing m_DiagDataContainer; otherwise the result label is
		/// blanked and an open summary form is loaded with nulls.
		/// </summary>
		private void UpdateDiagValues(GALDELIX.DataIO.SlaveDevices.UFG.UfgDiagnosticDataContainer myValuesRef, int availableRaysMask)
		{
			if (availableRaysMask != 0x0 && this.m_DiagDataContainer != null)
			{
				#region Обновляем диапазоны уставок выводимые в данный контрол
				Forms.Devices.UFG.SetPoint TempSetPoint;
				Double MaxAbsRayFlowSpeed = 0;
				double LtempMin, LtempMax;
				float LoudestAgcDb = float.NaN, MaxAgcDb = float.NaN;
				// LtempMin starts at 1000 so the first available ray's SNR replaces it; NaN SNR
				// values fail every comparison and are skipped, and if all SNR values are NaN or
				// above 1000 the minimum stays 1000.
				LtempMin = 1000.0;
				LtempMax = 0.0;
				for (int i = 0; i < myValuesRef.Rays_Nmax; i++)
				{
					if ((availableRaysMask & (1 << i)) != 0x0)
					{
						if (MaxAbsRayFlowSpeed < Math.Abs(myValuesRef.Rays_SpeedsOfFlow[i]))
						{
							MaxAbsRayFlowSpeed = Math.Abs(myValuesRef.Rays_SpeedsOfFlow[i]);
						}
						// A NaN MaxAgcDb means no value yet, so the current ray seeds both
						// extremes; if that ray's dB value is itself NaN, the next available ray
						// seeds them again. LoudestAgcDb keeps the smallest dB value and MaxAgcDb
						// the largest.
						if (float.IsNaN(MaxAgcDb))
						{
							LoudestAgcDb = myValuesRef.Rays_AgcValuesDB[i];
							MaxAgcDb = myValuesRef.Rays_AgcValuesDB[i];
						}
						else
						{
							if (LoudestAgcDb > myValuesRef.Rays_AgcValuesDB[i])
							{
								LoudestAgcDb = myValuesRef.Rays_AgcValuesDB[i];
							}
							if (MaxAgcDb < myValuesRef.Rays_AgcValuesDB[i])
							{
								MaxAgcDb = myValuesRef.Rays_AgcValuesDB[i];
							}
						}
						if (LtempMin > myValuesRef.Rays_SnrValues[i])
						{
							LtempMin = myValuesRef.Rays_SnrValues[i];
						}
						if (LtempMax < myValuesRef.Rays_SnrValues[i])
						{
							LtempMax = myValuesRef.Rays_SnrValues[i];
						}
					}
				}
				#endregion

				#region Обновляем значения (lineEdit)
				// Entries are written only when Rays_N is positive and the mean sound speed is
				// positive; otherwise m_DiagDataContainer and the label keep their previous
				// contents.
				if (myValuesRef.Rays_N > 0)
				{
					LtempMax = myValuesRef.RaysInfo_Sound.MeanValue;
					if (LtempMax > 0.0)
					{
						// 26/03/2020: Добавляем виртуальные диагностические параметры

						// Наличие заилива
						this.m_DiagDataContainer.SetSingleValue(10, this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.Turbulence), true);
						// Наличие сильных локальных возмущений потока
						this.m_DiagDataContainer.SetSingleValue(11, this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.Profile), true);
						// Наличие несимметричности потока
						this.m_DiagDataContainer.SetSingleValue(12, this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.Symmetry), true);

						// Макс. модуль поперечной компоненты скорости потока
						TempSetPoint = this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.FlowSpeed);
						if (TempSetPoint != null)
						{
							// Получаем самую худшую оценку (Без учёта критериев тревоги)
							StateOfValueEnum StateOfFlowSpeed = TempSetPoint.GetState();
							// && binds tighter than ||, so the state drops to Warning either when
							// the set point is in Alarm with Value below MinY, or whenever the
							// snapshot's FlowSpeed_State is Alarm.
							if (StateOfFlowSpeed == StateOfValueEnum.Alarm && TempSetPoint.Value < TempSetPoint.MinY || myValuesRef.FlowSpeed_State == StateOfValueEnum.Alarm)
							{
								// Если значение меньше минимального, то тревогу не выдаём
								StateOfFlowSpeed = StateOfValueEnum.Warning;
							}
							this.m_DiagDataContainer.SetSingleValue(13, TempSetPoint.Value, StateOfFlowSpeed);
						}
						else
						{
							this.m_DiagDataContainer.SetSingleValue(13, TempSetPoint, false);
						}
						LtempMax = Math.Abs(myValuesRef.RaysInfo_Flow.MeanValue);
						MaxAbsRayFlowSpeed = Math.Abs(MaxAbsRayFlowSpeed);
						StateOfValueEnum StateOfFlowSpeedErr = StateOfValueEnum.Undefined;
						// The set point is briefly given the largest absolute ray speed to rate
						// it, then left holding the absolute mean flow speed; rays at -3 and 7
						// with mean 2 are rated at 7 and leave Value 2.
						if (TempSetPoint != null)
						{
							TempSetPoint.Value = MaxAbsRayFlowSpeed;
							StateOfFlowSpeedErr = TempSetPoint.GetState();
							TempSetPoint.Value = LtempMax;
						}
						this.m_DiagDataContainer.SetSingleValue(14, MaxAbsRayFlowSpeed, StateOfFlowSpeedErr);
						this.m_DiagDataContainer.SetSingleValue(15, double.NaN, myValuesRef.FlowRate_State);
						// Были факты, когда значение стоит Температура ОК и P ОК, при отсутсвии Температуры и Давления в перечне значений.
						// Исправлено 18 мая 2016.
						// В реале, когда есть слово состояния, оно всегда показывает контрольную суммы.
						// Если там слово идентификации устройства, то может совпасть контрольная сумма.
						// Соответственно, чтобы избежать подобных конфигураций, введён этот хак:
						StateOfValueEnum StateOfT = StateOfValueEnum.Off;
						StateOfValueEnum StateOfP = StateOfValueEnum.Off;
						// A null sensor flag leaves the state Off, so an absent sensor is shown
						// neither as OK nor as Warning.
						if (myValuesRef.Sensor_P_IsOK.HasValue) StateOfP = (myValuesRef.Sensor_P_IsOK.Value ? StateOfValueEnum.OK : StateOfValueEnum.Warning);
						if (myValuesRef.Sensor_T_IsOK.HasValue) StateOfT = (myValuesRef.Sensor_T_IsOK.Value ? StateOfValueEnum.OK : StateOfValueEnum.Warning);
						this.m_DiagDataContainer.SetSingleValue(20, double.NaN, StateOfP);
						this.m_DiagDataContainer.SetSingleValue(21, double.NaN, StateOfT);
						// Температура среды (потока)
						this.m_DiagDataContainer.SetSingleValue(22, myValuesRef.Temperature_C, myValuesRef.Temperature_State);
						// Давление
						this.m_DiagDataContainer.SetSingleValue(23, (double)myValuesRef.AbsPressure_MPa, myValuesRef.Pressure_State);
						// Состояние параметров ZC
						StateOfValueEnum ZC_state = StateOfValueEnum.Undefined;
						// ZC is Warning only when the snapshot reports Warning and no masked alarm
						// bit is set; any bit shared by AlarmCode and AlarmsMask gives Fail, e.g.
						// AlarmCode 0x4 with AlarmsMask 0x6.
						if (myValuesRef.StateOfZc == StateOfValueEnum.Warning && (myValuesRef.AlarmCode & myValuesRef.AlarmsMask) == 0)
						{
							ZC_state = StateOfValueEnum.Warning;
						}
						else
						{
							ZC_state = (myValuesRef.AlarmCode & myValuesRef.AlarmsMask) == 0 ? StateOfValueEnum.OK : StateOfValueEnum.Fail;
						}
						this.m_DiagDataContainer.SetSingleValue(30, double.NaN, ZC_state);
						// Температура внутри прибора
						this.m_DiagDataContainer.SetSingleValue(31, this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.DeviceT), false);
						// Напряжение
						this.m_DiagDataContainer.SetSingleValue(32, this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.Voltage), false);
						TempSetPoint = this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.Battery);
						this.m_DiagDataContainer.SetSingleValue(33, TempSetPoint, false);
						// Ресурс батареи
						this.m_DiagDataContainer.SetSingleValue(34, double.NaN, myValuesRef.Bat_LowVoltage);

						// Состояние памяти данных
						this.m_DiagDataContainer.SetSingleValue(C_AGC_New_Ready_Max_Db, double.NaN, myValuesRef.ExtMemory_OK);

						// Межлучевая разность между ЗВ
						this.m_DiagDataContainer.SetSingleValue(36, double.NaN, myValuesRef.StateOfZc);
						StateOfValueEnum LtempState = myValuesRef.RaysInfo_Sound.DeltaVsState;
						this.m_DiagDataContainer.SetSingleValue(C_AGC_New_Warning_Max_Db, (Double)myValuesRef.RaysInfo_Sound.MaxVSoundRDelta, LtempState);
						// Макс. уровень сигнала АРУ
						StateOfValueEnum AGC_state = StateOfValueEnum.Undefined;
						// Fixed dB thresholds: a smallest value under 10 or a largest of at least
						// 120 fails, and a largest from 110 warns; extremes of 40 and 112 give
						// Warning.
						if (LoudestAgcDb < 10f || MaxAgcDb >= 120f)
						{
							AGC_state = StateOfValueEnum.Fail;
						}
						else
						{
							AGC_state = (MaxAgcDb >= 110.0f) ? StateOfValueEnum.Warning : StateOfValueEnum.OK;
						}
						this.m_DiagDataContainer.SetSingleValue(41, (Double)LoudestAgcDb, AGC_state);
						// Min отношение сигнал/шум
						TempSetPoint = this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.SignalNoise);
						// The set point carries the smallest SNR over the available rays from the
						// scan above.
						if (TempSetPoint != null) TempSetPoint.Value = LtempMin;
						this.m_DiagDataContainer.SetSingleValue(42, TempSetPoint, false);
						// Рассогласование сигналов SOS
						this.m_DiagDataContainer.SetSingleValue(43, double.NaN, myValuesRef.RaysInfo_Sound.SOSErrorRaysMask == 0 ? StateOfValueEnum.OK : StateOfValueEnum.Fail);
						// Много каждых данных в US
						this.m_DiagDataContainer.SetSingleValue(44, double.NaN, myValuesRef.US_TooManyErrors);
						// Много плохих исходных лучей US
						this.m_DiagDataContainer.SetSingleValue(45, double.NaN, myValuesRef.US_TooManyPollution);

						// Среднее СКЗ ошибки определения скорости звука
						TempSetPoint = this.FindSetPoint(GALDELIX.Forms.Devices.UFG.SetPointName.SoundSpeedCheck);
						// The set point carries SpeedOfSound_RErr before being passed on; a
						// missing set point is passed as null.
						if (TempSetPoint != null) TempSetPoint.Value = myValuesRef.SpeedOfSound_RErr;
						this.m_DiagDataContainer.SetSingleValue(46, TempSetPoint, true);
						#endregion

						#region Обновляем значения на индикаторах слева (не теряем кэшированные значения из-за запарки с +++ Add6 и --- Add6)
						// The combined state of all written entries picks the label colour and
						// text; any state not listed keeps the not-available colour and resets the
						// text.
						StateOfValueEnum LoverallState = m_DiagDataContainer.GetResultState();
						Color tempBack = S_Color_NotAvailable;
						string newText = null;
						switch (LoverallState)
						{
							case StateOfValueEnum.Alarm: tempBack = S_Color_Alarm; newText = S_Text_Alarm; break;
							case StateOfValueEnum.Warning: tempBack = S_Color_Warning; newText = S_Text_Warning; break;
							case StateOfValueEnum.OK: tempBack = S_Color_Normal; newText = S_Text_Normal3; break;
							case StateOfValueEnum.Off: tempBack = S_Color_NotAvailable; newText = S_Text_NotAvailable; break;
							default: break;
						}
						if (string.IsNullOrEmpty(newText))
						{
							this.label_DiagResult.ResetText();
						}
						else
						{
							this.label_DiagResult.Text = newText;
						}
						this.label_DiagResult.BackColor = tempBack;
						#region Add 15/07/2016
						// The summary form is refreshed only while it exists and is neither being
						// nor already disposed.
						if (this.m_Form_ShowSummaryDiagInfo != null && !this.m_Form_ShowSummaryDiagInfo.Disposing && !this.m_Form_ShowSummaryDiagInfo.IsDisposed)
						{
							this.m_Form_ShowSummaryDiagInfo.LoadInfo(m_IUfgDiagnosticData, m_DiagDataContainer);
						}
						#endregion
						#endregion
					}
				}
			}
			else
			{
				#region Обновляем значения на индикаторах слева (не теряем кэшированные значения из-за запарки с +++ Add6 и --- Add6)
				this.label_DiagResult.ResetText();
				// Taking groupBox4's background makes the empty label blend into its surroundings.
				this.label_DiagResult.BackColor = groupBox4.BackColor;
				if (this.m_Form_ShowSummaryDiagInfo != null && !this.m_Form_ShowSummaryDiagInfo.Disposing && !this.m_Form_ShowSummaryDiagInfo.IsDisposed)
				{
					this.m_Form_ShowSummaryDiagInfo.LoadInfo(null, null);
				}
				#endregion
			}
		}
		/// <summary>
		/// Clears the update flag before the base class destroys the window handle.
		/// </summary>
		protected override void DestroyHandle()
		{
			this.mv_UpdateEnabled = false;
			base.DestroyHandle();
		}
		/// <summary>
		/// Keeps one enlarged window: a disposed instance is dropped and replaced, a minimized one
		/// is restored, and the window is brought to the front on each click.
		/// </summary>
		private void chart1_Click(object sender, EventArgs e)
		{
			if (this.m_FormBigEpure != null)
			{
				if (this.m_FormBigEpure.IsDisposed || this.m_FormBigEpure.Disposing || this.m_FormBigEpure.IsDisposed)
				{
					this.m_FormBigEpure = null;
				}
			}
			if (this.m_FormBigEpure == null)
			{
				this.m_FormBigEpure = new FormBigEpure();
				this.m_FormBigEpure.Show();
			}
			if (this.m_FormBigEpure != null)
			{
				if (this.m_FormBigEpure.WindowState == FormWindowState.Minimized)
				{
					this.m_FormBigEpure.WindowState = FormWindowState.Normal;
				}
				this.m_FormBigEpure.BringToFront();
			}
		}
		/// <summary>
		/// The text box is refreshed on every opening, formatted with one decimal and the current
		/// culture's separators, so 12.34 shows as 12.3.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
		{
			this.toolStripTextBox1.Text = m_MaxFlowSpeed.ToString("N1");
		}
	}
}
