/*
 * Refreshes a device diagnostics panel from a diagnostic data container and an optional slave
 * device reference. UpdateMyView either falls back to the not-connected state or stores both
 * inputs in fields. It then gets a ray mask from Calculate_All, and that mask gates everything
 * that follows: plots, the epure window, the diagnostic values, the alarm label and, when any ray
 * is set, the sound, flow, temperature, voltage and battery readouts. Each readout is colored
 * through a set point found by name, and the reading is written back into that set point's Value.
 */
using System;
using System.Windows.Forms;


using GALDELIX.Forms.Devices.UFG;



namespace GALDELIX.DataIO.SlaveDevices.UFG
{
	internal partial class UserControl_RenladexDevice_v3 : UserControl
	{
		/// <summary>
		/// Must run on the UI thread, because it writes control properties directly and ends with a
		/// synchronous repaint.
		/// </summary>
		public void UpdateMyView(UfgDiagnosticDataContainer _DiagValues, SlaveDevice_v3 mySlaveRef)
		{
			// With updates disabled nothing changes, not even the disconnected state below.
			if (!mv_UpdateEnabled)
				{ return; }


			// Returns before the fields are overwritten, so the previous container and interface
			// reference stay stored.
			if (_DiagValues == null)
			{
				UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum.NotConnected);
				return;
			}


			m_UfgDiagnosticValues = _DiagValues;
			// Holds null when mySlaveRef is null or does not implement IUfgDiagnosticData_v3.
			m_IUfgDiagnosticData = mySlaveRef as IUfgDiagnosticData_v3;


			// A set bit i in the result selects ray i; a zero mask skips the epure and every
			// readout block below.
			int overrideRaysMask = m_UfgDiagnosticValues.Calculate_All();

			int minRayIndex = -1;
			int maxRayIndex = -1;
			int validRaysCount = 0;

			// Worked example: mask 0b0110 with Rays_Nmax 4 gives minRayIndex 1 and maxRayIndex 2.
			// A selected ray adds to validRaysCount only when its bit is clear in
			// SOSErrorRaysMask.
			for (int i = 0; i < _DiagValues.Rays_Nmax; i++)
			{
				if ((overrideRaysMask & (1U << i)) != 0)
				{
					if (minRayIndex < 0) minRayIndex = i;
					maxRayIndex = i;

					if ((_DiagValues.RaysInfo_Sound.SOSErrorRaysMask & (1U << i)) == 0) validRaysCount++;
				}
			}
			if (maxRayIndex > 0) maxRayIndex++;



			UpdatePlots(_DiagValues, overrideRaysMask);



			// Обновляем построения, если есть готовые данные.
			if (mySlaveRef != null)
			{
				// The ray window must fit inside the array, e.g. Rays_Offset 2 plus Rays_N 4 is 6,
				// which is within a Rays_Nmax of 8, and the epure form must still be alive.
				if ((overrideRaysMask != 0) && (m_FormBigEpure != null) && (_DiagValues.Rays_N > 0) &&
					(_DiagValues.Rays_N + _DiagValues.Rays_Offset <= _DiagValues.Rays_Nmax) &&
					 !m_FormBigEpure.IsDisposed && !m_FormBigEpure.Disposing && !m_FormBigEpure.IsDisposed
					)
				{
					m_FormBigEpure.UpdateEpure(_DiagValues.Rays_SpeedsOfFlow, _DiagValues.Rays_Offset, _DiagValues.Rays_N);
				}
			}



			UpdateDiagValues(_DiagValues, overrideRaysMask);





			/////////  Flags  //////////
			uint alarmMask = _DiagValues.AlarmCode & _DiagValues.AlarmsMask;


			// Only alarm bits enabled by AlarmsMask are shown, as eight hex digits, e.g.
			// 0x0000001A.
			this.label_Alarms.Text = "0x" + alarmMask.ToString("X8");
			if (alarmMask == 0x00000000)
			{
				label_Alarms.BackColor = S_Color_Normal;
			}
			else
			{
				// Inside this branch the mask is non-zero, so the condition picks S_Color_Alarm.
				label_Alarms.BackColor = alarmMask == 0x00000000 ? S_Color_Warning : S_Color_Alarm;
			}


			// Only speedSoundReal is assigned below, so the calculated and difference labels stay
			// empty and the check gauge shows 0 with a gray needle.
			float speedSoundReal = float.NaN;
			float speedSoundCalc = float.NaN;
			float speedSoundDiff = float.NaN;


			// With no selected rays, the labels and gauges below keep whatever they showed last.
			if (overrideRaysMask != 0)
			{
				this.создатьЭталонныйФайлToolStripMenuItem.Enabled = true;
				this.создатьФайлДиагностикиToolStripMenuItem.Enabled = true;
				this.расширеннаяДиагностикаToolStripMenuItem.Enabled = true;



				speedSoundReal = _DiagValues.RaysInfo_Sound.MeanValue;


				label_Vss_meas.Text = float.IsNaN(speedSoundReal) ? string.Empty : speedSoundReal.ToString("N2");
				label_Vss_calc.Text = float.IsNaN(speedSoundCalc) ? string.Empty : speedSoundCalc.ToString("N2");
				label_Vss_rerr.Text = float.IsNaN(speedSoundDiff) ? string.Empty : speedSoundDiff.ToString("N2");

				aGauge_CheckVss.Value = float.IsNaN(speedSoundDiff) ? 0.0f : speedSoundDiff;
				aGauge_CheckVss.NeedleColor1 = float.IsNaN(speedSoundDiff) ? AGaugeApp.AGauge.NeedleColorEnum.Gray : AGaugeApp.AGauge.NeedleColorEnum.Blue;



				// The one Sound set point is reused, with Value set before each color lookup, so
				// it ends up holding speedSoundCalc.
				SetPoint SP = FindSetPoint(SetPointName.Sound);
				if (SP != null)
				{
					SP.Value = speedSoundReal;
					label_Vss_meas.BackColor = GetColorBySetPoint(SP);

					SP.Value = speedSoundCalc;
					label_Vss_calc.BackColor = GetColorBySetPoint(SP);
				}
				else
				{
					label_Vss_meas.BackColor = S_Color_NotAvailable;
					label_Vss_calc.BackColor = S_Color_NotAvailable;
					aGauge_CheckVss.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
				}


				SetPoint SPcSC = FindSetPoint(SetPointName.SoundSpeedCheck);
				if (SPcSC != null)
				{
					SPcSC.Value = speedSoundDiff;
					label_Vss_rerr.BackColor = GetColorBySetPoint(SPcSC);
					// The gas-mix warning shows exactly when the difference label got the warning
					// color.
					label_GasMixAlarm.Visible = label_Vss_rerr.BackColor == S_Color_Warning;
				}
				else
				{
					label_Vss_rerr.BackColor = S_Color_NotAvailable;
					label_GasMixAlarm.Visible = false;
				}







				// Swaps the 2-ray and 4-ray profile set points in place. The swap happens only
				// while the other one is listed, so repeated calls with the same ray count leave
				// the list unchanged.
				if (_DiagValues.Rays_N <= 2)
				{
					int indexOf = SetPointList.IndexOf(m_SetPoint_Profile_4R);
					if (indexOf >= 0)
					{
						SetPointList[indexOf] = m_SetPoint_Profile_2R;
						SetGaugeRanges(aGauge_Profile, SetPointName.Profile, 0, 2);
					}
				}
				else
				{
					int indexOf = SetPointList.IndexOf(m_SetPoint_Profile_2R);
					if (indexOf >= 0)
					{
						SetPointList[indexOf] = m_SetPoint_Profile_4R;
						SetGaugeRanges(aGauge_Profile, SetPointName.Profile, 0, 2);
					}
				}






				// A NaN profile clears the label only once, while it still has text, and parks the
				// gauge at 1 with a gray needle.
				float PP = _DiagValues.RaysInfo_Flow.FlowProfile;
				SP = FindSetPoint(SetPointName.Profile);
				if (float.IsNaN(PP))
				{
					if (label_PF.Text.Length != 0)
					{
						label_PF.ResetText();
						label_PF.BackColor = S_Color_NotAvailable;
					}

					aGauge_Profile.Value = 1;
					aGauge_Profile.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
				}
				else
				{
					PP = (float)Math.Round(PP, 2);
					// Rounded values above 9 in magnitude show only their sign, so 12.345 gives
					// "+" and 0.456 gives "0.46".
					label_PF.Text = Math.Abs(PP) > 9.0 ? (PP > 0 ? "+" : "-") : PP.ToString("N2");
					if (SP != null) { label_PF.BackColor = GetColorBySetPoint(SP); }


					aGauge_Profile.Value = PP;
					aGauge_Profile.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				// The set point receives the rounded value, or NaN.
				if (SP != null) { SP.Value = PP; }



				// Symmetry follows the same NaN, rounding and sign-only rules as the profile.
				float SF = _DiagValues.RaysInfo_Flow.FlowSymmetry;
				SP = FindSetPoint(SetPointName.Symmetry);
				if (float.IsNaN(SF))
				{
					if (label_SF.Text.Length != 0)
					{
						label_SF.ResetText();
						label_SF.BackColor = S_Color_NotAvailable;
					}

					aGauge_Symmetry.Value = 1;
					aGauge_Symmetry.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
				}
				else
				{
					SF = (float)Math.Round(SF, 2);
					label_SF.Text = Math.Abs(SF) > 9.0 ? (SF > 0 ? "+" : "-") : SF.ToString("N2");
					if (SP != null) { label_SF.BackColor = GetColorBySetPoint(SP); }


					aGauge_Symmetry.Value = SF;
					aGauge_Symmetry.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				if (SP != null) { SP.Value = SF; }



				// Swirl follows the same NaN, rounding and sign-only rules as the profile.
				float TF = _DiagValues.RaysInfo_Flow.FlowSwirl;
				SP = FindSetPoint(SetPointName.Turbulence);
				if (float.IsNaN(TF))
				{
					if (label_TF.Text.Length != 0)
					{
						label_TF.ResetText();
						label_TF.BackColor = S_Color_NotAvailable;
					}


					aGauge_Swirl.Value = 1;
					aGauge_Swirl.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
				}
				else
				{
					TF = (float)Math.Round(TF, 2);
					label_TF.Text = Math.Abs(TF) > 9.0 ? (TF > 0 ? "+" : "-") : TF.ToString("N2");
					if (SP != null) { label_TF.BackColor = GetColorBySetPoint(SP); }



					aGauge_Swirl.Value = TF;
					aGauge_Swirl.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				if (SP != null) { SP.Value = TF; }







				SP = FindSetPoint(SetPointName.DeviceT);
				// A NaN temperature clears the label to the group box color and leaves the gauge
				// at its last value.
				if (float.IsNaN(_DiagValues.DeviceT))
				{
					if (label_Tmcu.Text.Length != 0)
					{
						label_Tmcu.ResetText();
						label_Tmcu.BackColor = groupBox4.BackColor;
					}
				}
				else
				{
					// For example, 23.46 is shown as "23.5°C".
					label_Tmcu.Text = _DiagValues.DeviceT.ToString("N1") + "\u00B0C";
					if (SP != null) { label_Tmcu.BackColor = GetColorBySetPoint(SP); }


					aGauge_Termo_Device.Value = _DiagValues.DeviceT;
					aGauge_Termo_Device.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				if (SP != null) { SP.Value = _DiagValues.DeviceT; }




				SP = FindSetPoint(SetPointName.Voltage);


				// A NaN voltage, like the temperature, clears the label and leaves the gauge
				// unchanged.
				if (float.IsNaN(_DiagValues.SupplyVoltage))
				{
					if (label_Umcu.Text.Length != 0)
					{
						label_Umcu.ResetText();
						label_Umcu.BackColor = groupBox4.BackColor;
					}
				}
				else
				{
					label_Umcu.Text = _DiagValues.SupplyVoltage.ToString("N2") + "В";
					if (SP != null) { label_Umcu.BackColor = GetColorBySetPoint(SP); }


					aGauge_Upow_device.Value = _DiagValues.SupplyVoltage;
					aGauge_Upow_device.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				if (SP != null) { SP.Value = _DiagValues.SupplyVoltage; }




				SP = FindSetPoint(SetPointName.Battery);
				if (_DiagValues.BatteryLevel.HasValue)
				{
					label_Cbat.Text = _DiagValues.BatteryLevel.Value.ToString() + "%";
					if (SP != null) { label_Cbat.BackColor = GetColorBySetPoint(SP); }
				}
				else
				{
					if (label_Cbat.Text.Length != 0)
					{
						label_Cbat.ResetText();
						label_Cbat.BackColor = groupBox4.BackColor;
					}
				}
				// A missing battery level is stored in the set point as NaN.
				if (SP != null) { SP.Value = _DiagValues.BatteryLevel.HasValue ? _DiagValues.BatteryLevel.Value : double.NaN; }




				// A missing level sets the gauge to 0 with a gray needle.
				if (_DiagValues.BatteryLevel.HasValue)
				{
					aGauge_Device_BatteryLife.Value = _DiagValues.BatteryLevel.Value;
					aGauge_Device_BatteryLife.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Blue;
				}
				else
				{
					aGauge_Device_BatteryLife.Value = 0;
					aGauge_Device_BatteryLife.NeedleColor1 = AGaugeApp.AGauge.NeedleColorEnum.Gray;
				}
			}


			// Update repaints invalidated areas now rather than waiting for the message loop.
			dataGridViewRaysProps.ClearSelection();
			this.Update();
		}
	}
}
