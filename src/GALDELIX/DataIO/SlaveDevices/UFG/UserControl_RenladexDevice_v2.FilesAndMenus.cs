/*
 * Builds and writes diagnostic snapshot files for an ultrasonic gas meter control, and handles the
 * menus, links and labels that open related windows. Choosing the reference-file menu item queues
 * a device report task. Its completion callback is marshalled to the UI thread, and SaveData then
 * turns the report's identity table and the shared m_IUfgDiagnosticData values into a field list
 * and a matching value list. These are written through DiagDB in Create, Open, SaveValue, Close
 * order. The window handlers share one pattern: each window is kept in a field and reused until it
 * is disposed, then recreated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using GALDELIX.Forms.Devices.UFG;
using VK_UTSW_Ver8;
using System.IO;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
	internal partial class UserControl_RenladexDevice_v2 : UserControl
	{
		/// <summary>
		/// Writes one .uds file from the device identity rows in ServerIdValues (column 1, rows 0
		/// to 7) and the current diagnostic data. The field list and the value list are built in
		/// the same order and with the same names, so any field added to one must be added to the
		/// other. Nothing happens when either input is null, and no message is shown in that case.
		/// </summary>
		private void SaveData(HPTask_DeviceReport hPTask_DeviceReport, bool isReference)
		{
			if (hPTask_DeviceReport.ServerIdValues != null && m_IUfgDiagnosticData != null)
			{
				// Walks every bit of the ray mask up to C_MaxRaysQuantity. For example, mask
				// 0b1011 gives indexes 0, 1 and 3, a count of 3, and the sum of those three flow
				// speeds.
				int AvaliableRaysCount = 0;
				var AvaliableRays = m_IUfgDiagnosticData.AvailableRaysMask;
				float flowSpeed = 0f;
				var AvaliableRayIndexes = new List<int>();
				for (int i = 0; i < m_IUfgDiagnosticData.C_MaxRaysQuantity; i++)
				{
					if ((AvaliableRays & (1 << i)) != 0)
					{
						flowSpeed += m_IUfgDiagnosticData.vis_flowSpeeds[i];
						AvaliableRayIndexes.Add(i);
						AvaliableRaysCount++;
					}
				}

				// The per-ray column groups below are sized by this count, so a count outside 1 to
				// 8 stops the save before any file is created.
				if (AvaliableRaysCount < 1 || AvaliableRaysCount > 8)
				{
					MessageBox.Show($"Не могу создать файл диагностики из-за неправильного кол-ва лучей ({AvaliableRaysCount}) в приборе. Проверьте параметр \"Кол-во лучей\" в разделе \"Диагностика\".", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				// Mean flow speed over the available rays only. It keeps its sign and is later
				// rounded to one decimal for the stored value and for the speed class in the file
				// name.
				flowSpeed /= AvaliableRaysCount;

				DiagDB diagDB = new DiagDB();
				List<DiagDB_Field_Structure> fieldsStructures = new List<DiagDB_Field_Structure>();
				// The nine header fields have fixed names. The device date and time is stored as
				// the device's text, while the file's own timestamp is a real DateTime.
				fieldsStructures.Add(new DiagDB_Field_Structure("Прибор", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Основные функции", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Модель", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Версия МЗЧ", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Контрольная сумма", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Версия аппаратной части", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Заводской номер", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Дата/время (устройство)", DiagDB_Field_Type.String, 80));
				fieldsStructures.Add(new DiagDB_Field_Structure("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime, 8));
				// Each recognised set point adds five double columns: the measured value and its
				// four MinY, MinG, MaxG and MaxY bounds. Unknown names are skipped here, just as
				// the value loop skips them by leaving the name null.
				foreach (var item in SetPointList)
				{
					var name = "";
					switch (item.Name)
					{
						case SetPointName.Profile:     name = "Профиль"; break;
						case SetPointName.Symmetry:    name = "Симметрия"; break;
						case SetPointName.Turbulence:  name = "Турбулентность"; break;
						case SetPointName.Sound:       name = "Скорость звука"; break;
						case SetPointName.FlowSpeed:   name = "Скорость газа"; break;
						case SetPointName.Voltage:     name = "Входное напряжение"; break;
						case SetPointName.Battery:     name = "Заряд батареи"; break;
						case SetPointName.SignalNoise: name = "Сигнал/Шум"; break;
						case SetPointName.DeviceT:     name = "Температура МК"; break;
						default: continue;
					}

					fieldsStructures.Add(new DiagDB_Field_Structure($"Уставки: {name}", DiagDB_Field_Type.Double, 8));
					fieldsStructures.Add(new DiagDB_Field_Structure($"Уставки: {name} - MinY", DiagDB_Field_Type.Double, 8));
					fieldsStructures.Add(new DiagDB_Field_Structure($"Уставки: {name} - MinG", DiagDB_Field_Type.Double, 8));
					fieldsStructures.Add(new DiagDB_Field_Structure($"Уставки: {name} - MaxG", DiagDB_Field_Type.Double, 8));
					fieldsStructures.Add(new DiagDB_Field_Structure($"Уставки: {name} - MaxY", DiagDB_Field_Type.Double, 8));
				}

				fieldsStructures.Add(new DiagDB_Field_Structure("Кол-во лучей", DiagDB_Field_Type.Long, 8));
				fieldsStructures.Add(new DiagDB_Field_Structure("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double, 8));
				fieldsStructures.Add(new DiagDB_Field_Structure("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double, 8));
				fieldsStructures.Add(new DiagDB_Field_Structure("Код НС", DiagDB_Field_Type.Long, 8));
				fieldsStructures.Add(new DiagDB_Field_Structure("Скорость потока", DiagDB_Field_Type.Double, 8));
				// Five groups of per-ray columns are numbered 0 to count-1 by position among the
				// available rays, not by hardware ray index. With rays 0, 1 and 3, the columns are
				// named 0, 1 and 2.
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					fieldsStructures.Add(new DiagDB_Field_Structure("Проценты ошибок подлучей " + i.ToString(), DiagDB_Field_Type.Long, 8));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					fieldsStructures.Add(new DiagDB_Field_Structure("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double, 8));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					fieldsStructures.Add(new DiagDB_Field_Structure("Скорость звука фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double, 8));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					fieldsStructures.Add(new DiagDB_Field_Structure("Индекс АРУ луча " + i.ToString(), DiagDB_Field_Type.Long, 8));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					fieldsStructures.Add(new DiagDB_Field_Structure("Сигнал/Шум луча " + i.ToString(), DiagDB_Field_Type.Double, 8));
				}

				List<DiagDB_Data_Structure> dataToSave = new List<DiagDB_Data_Structure>();
				// A single timestamp feeds both the stored DateTime field and the file name, so
				// the two always agree.
				var DT = DateTime.Now;
				dataToSave.Add(new DiagDB_Data_Structure("Прибор", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[0, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Основные функции", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[1, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Модель", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[2, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Версия МЗЧ", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[3, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Контрольная сумма", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[4, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Версия аппаратной части", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[5, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Заводской номер", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[6, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Дата/время (устройство)", DiagDB_Field_Type.String, hPTask_DeviceReport.ServerIdValues[7, 1]));
				dataToSave.Add(new DiagDB_Data_Structure("Дата/время (файл диагностики)", DiagDB_Field_Type.DateTime, DT));

				// Counts the mask bits a second time to get the divisor for the averaged set point
				// values. The floor of 1 keeps the divisor from being zero.
				var AvaliableChannels = 0;
				for (int i = 0; i < m_IUfgDiagnosticData.C_MaxRaysQuantity; i++)
				{
					if ((m_IUfgDiagnosticData.AvailableRaysMask & (1 << i)) != 0)
					{
						AvaliableChannels++;
					}
				}
				if (AvaliableChannels == 0)
				{
					AvaliableChannels = 1;
				}
				foreach (var item in SetPointList)
				{
					string name = null;
					double Z = 0;
					switch (item.Name)
					{
						case SetPointName.Profile:
							name = "Профиль";
							Z = m_IUfgDiagnosticData.FlowProfile;
							break;
						case SetPointName.Symmetry:
							name = "Симметрия";
							Z = m_IUfgDiagnosticData.FlowSymmetry;
							break;
						case SetPointName.Turbulence:
							name = "Турбулентность";
							Z= m_IUfgDiagnosticData.FlowSwirl;
							break;
						case SetPointName.Sound:
							name = "Скорость звука";
							// Sums every element of vis_raySpeeds, not only the masked rays, then
							// divides by the number of available rays.
							Z = m_IUfgDiagnosticData.vis_raySpeeds.Sum() / (AvaliableChannels);
							break;
						case SetPointName.FlowSpeed:
							name = "Скорость газа";
							// The absolute value is taken after summing, so flows in opposite
							// directions cancel before the sign is dropped. This differs from the
							// signed, mask-only flowSpeed used for the file name.
							Z = Math.Abs(m_IUfgDiagnosticData.vis_flowSpeeds.Sum()) / (AvaliableChannels);
							break;
						case SetPointName.Voltage:
							name = "Входное напряжение";
							Z = m_IUfgDiagnosticData.SupplyVoltage;
							break;
						case SetPointName.Battery:
							name = "Заряд батареи";
							// A missing battery level is written as NaN rather than zero.
							Z = !m_IUfgDiagnosticData.BatteryLevel.HasValue ? double.NaN : m_IUfgDiagnosticData.BatteryLevel.Value;
							break;
						case SetPointName.SignalNoise:
							name = "Сигнал/Шум";
							Z = m_IUfgDiagnosticData.vis_snrValues.Sum() / (AvaliableChannels);
							break;
						case SetPointName.DeviceT:
							name = "Температура МК";
							Z = m_IUfgDiagnosticData.DeviceT;
							break;
					}
					if (!string.IsNullOrEmpty(name))
					{	
						dataToSave.Add(new DiagDB_Data_Structure($"Уставки: {name}", DiagDB_Field_Type.Double, Z));
						dataToSave.Add(new DiagDB_Data_Structure($"Уставки: {name} - MinY", DiagDB_Field_Type.Double, item.MinY));
						dataToSave.Add(new DiagDB_Data_Structure($"Уставки: {name} - MinG", DiagDB_Field_Type.Double, item.MinG));
						dataToSave.Add(new DiagDB_Data_Structure($"Уставки: {name} - MaxG", DiagDB_Field_Type.Double, item.MaxG));
						dataToSave.Add(new DiagDB_Data_Structure($"Уставки: {name} - MaxY", DiagDB_Field_Type.Double, item.MaxY));
					}
				}
				dataToSave.Add(new DiagDB_Data_Structure("Кол-во лучей", DiagDB_Field_Type.Long, (long)AvaliableRaysCount));
				dataToSave.Add(new DiagDB_Data_Structure("Критерий тревоги по скорости звука", DiagDB_Field_Type.Double, (double)m_IUfgDiagnosticData.vis_Criteria_2));
				dataToSave.Add(new DiagDB_Data_Structure("Критерий предупреждения по скорости звука", DiagDB_Field_Type.Double, (double)m_IUfgDiagnosticData.vis_Criteria_1));
				dataToSave.Add(new DiagDB_Data_Structure("Код НС", DiagDB_Field_Type.Long, (long)m_IUfgDiagnosticData.vis_AlarmCode));
				dataToSave.Add(new DiagDB_Data_Structure("Скорость потока", DiagDB_Field_Type.Double, (double)Math.Round(flowSpeed, 1)));
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					// AvaliableRayIndexes maps each column position back to the hardware ray
					// index, so the arrays are read only at masked rays.
					dataToSave.Add(new DiagDB_Data_Structure("Проценты ошибок подлучей " + i.ToString(), DiagDB_Field_Type.Long, (long)m_IUfgDiagnosticData.vis_PercOfErrors[AvaliableRayIndexes[i]]));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					dataToSave.Add(new DiagDB_Data_Structure("Скорость потока фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double, (double)m_IUfgDiagnosticData.vis_flowSpeeds[AvaliableRayIndexes[i]]));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					dataToSave.Add(new DiagDB_Data_Structure("Скорость звука фильтрованная луча " + i.ToString(), DiagDB_Field_Type.Double, (double)m_IUfgDiagnosticData.vis_raySpeeds[AvaliableRayIndexes[i]]));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					dataToSave.Add(new DiagDB_Data_Structure("Индекс АРУ луча " + i.ToString(), DiagDB_Field_Type.Long, (long)m_IUfgDiagnosticData.vis_rayAgcIndexes[AvaliableRayIndexes[i]]));
				}
				for (int i = 0; i < AvaliableRaysCount; i++)
				{
					dataToSave.Add(new DiagDB_Data_Structure("Сигнал/Шум луча " + i.ToString(), DiagDB_Field_Type.Double, (double)m_IUfgDiagnosticData.vis_snrValues[AvaliableRayIndexes[i]]));
				}

				// Name pattern: R_ for a reference file or C_ otherwise, then the serial number,
				// the speed class and the timestamp. For example, serial "A/1" at a mean speed of
				// 5.0 becomes "R_A/1_3_<timestamp>.uds" before cleaning.
				string fileName = (isReference ? "R_" : "C_") + hPTask_DeviceReport.ServerIdValues[6, 1] + "_" + GetClassNumber(Math.Round(flowSpeed, 1)) + "_" + DT.ToString("dd-MM-yyyy_HH-mm-ss") + ".uds";
				string validFilename = string.Empty;
				char[] Chars = Path.GetInvalidFileNameChars();
				// Replaces each character that Path.GetInvalidFileNameChars reports with an
				// underscore, one for one. The "A/1" above becomes "A_1", and the name length
				// never changes.
				for (int i = 0; i < fileName.Length; i++)
				{
					if (Array.IndexOf(Chars, fileName[i]) >= 0)
					{
						validFilename += "_";
					}
					else
					{
						validFilename += fileName[i];
					}
				}
				string fileToCreate = Path.Combine(this.DiagnosticPath, validFilename);
				// The file type follows isReference. Each step runs only if the one before it
				// returned true. The first failure shows a message naming the file and ends the
				// save, so later steps are not attempted.
				if (diagDB.Create(fileToCreate, fieldsStructures, (isReference ? DiagDB_Type.StandartReference : DiagDB_Type.StandartCurrent)))
				{
					if (diagDB.Open(fileToCreate))
					{
						if (diagDB.SaveValue(dataToSave))
						{
							if (diagDB.Close())
							{
								MessageBox.Show("Диагностические данные успешно сохранены в файл:\n" + fileToCreate, "Внимание");
							}
							else
							{
								MessageBox.Show("Не могу закрыть диагностический файл:\n" + fileToCreate, "Внимание");
							}
						}
						else
						{
							MessageBox.Show("Не могу сохранить диагностические данные в файл:\n" + fileToCreate, "Внимание");
						}
					}
					else
					{
						MessageBox.Show("Не могу открыть файл диагностики:\n" + fileToCreate, "Внимание");
					}
				}
				else
				{
					MessageBox.Show("Не могу создать файл диагностики:\n" + fileToCreate, "Внимание");
				}
			}
		}

		/// <summary>
		/// Maps a speed to classes 1 to 5 using the ranges below. Both bounds are inclusive and the
		/// first match wins, so 1.5 gives class 1, not 2, and 5.0 gives class 3.
		/// </summary>
		private int GetClassNumber(double speed)
		{
			int classNumber = 0;
			double[,] chartPoints = new double[,] { { -10000, 1.5f }, { 1.5f, 4.4f }, { 4.4f, 10.2f }, { 10.2f, 21.8f }, { 21.8f, 10000 } };
			// Length of a 5x2 array is 10, so this checks five rows. A speed outside
			// -10000..10000, or NaN (every comparison false), matches none and returns 0.
			for (int i = 0; i < chartPoints.Length / 2; i++)
			{
				if (speed >= chartPoints[i, 0] && speed <= chartPoints[i, 1])
				{
					classNumber = i + 1;
					break;
				}
			}
			return classNumber;
		}

		/// <summary>
		/// Can be raised off the UI thread. It returns quietly once the control is disposing or
		/// disposed, and otherwise runs the handler synchronously on the UI thread through Invoke.
		/// </summary>
		private void m_Report_TransactionDone_THR2_Invoke(object sender, TransactionCompletedEventArgs args)
		{
			if (Disposing || IsDisposed)
			{ return; }
			if (IsDisposed)
			{ return; }
			Invoke(new TransactionDoneEventDLG(m_Report_TransactionDone_THR2_Impl), new object[] { sender, args });
		}
		private void m_Report_TransactionDone_THR2_Impl(object sender, TransactionCompletedEventArgs args)
		{
			// Only device report tasks lead to a save. Other transaction types that reach this
			// callback are ignored.
			var TrObject = args.TrObject as HighPriorityTask;
			if (TrObject is HPTask_DeviceReport)
			{
				// The file is a reference one only when the task's Tag is the reference-file menu
				// item. Any other tag gives a C_ (current) file.
				var isReference = создатьЭталонныйФайлToolStripMenuItem == TrObject.Tag;
				SaveData((HPTask_DeviceReport)TrObject, isReference);
			}
		}

		private void button_PathDiagnostic_Click(object sender, EventArgs e)
		{
			
		}

		private void button_OpenDiagnostic_Click(object sender, EventArgs e)
		{
			// Opens the comparison diagnostics window modally, passing true.
			var Form = new GALDELIX.Forms.Devices.UFG.Diag_Std(true);
			Form.ShowDialog();
		}

		/// <summary>
		/// Keeps a single flow-profile window. A disposed instance is dropped and recreated. The
		/// window is modeless, restored if minimized and brought to front, so repeated clicks reuse
		/// it.
		/// </summary>
		private void показатьЭпюруПотокаToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
				{ m_FormBigEpure = null; }
			}
			if (m_FormBigEpure == null)
			{
				m_FormBigEpure = new FormBigEpure();
				m_FormBigEpure.Show();
			}
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
				{ m_FormBigEpure.WindowState = FormWindowState.Normal; }
				m_FormBigEpure.BringToFront();
			}
		}

		private void label_Alarms_Click(object sender, EventArgs e)
		{
			// Opens the alarm-flags dialog only when an alarm code is set and a flag decoder
			// exists. The dialog is modal and is disposed as soon as it closes.
			if (m_IUfgDiagnosticData != null && m_IUfgDiagnosticData.vis_AlarmCode != 0 && m_IUfgDiagnosticData.vis_AlarmCodeFlagsImpl != null)
			{
				GALDELIX.Forms.Form_ShowFlagsOfAlarmsWarnings F = new GALDELIX.Forms.Form_ShowFlagsOfAlarmsWarnings("Регистр тревог", m_IUfgDiagnosticData.vis_AlarmCode, m_IUfgDiagnosticData.vis_AlarmCodeFlagsImpl);
				F.ShowDialog();
				F.Dispose();
			}
		}

		/// <summary>
		/// On the first click the summary form is created, loaded with the current data and shown
		/// modally. Closing a modal form hides it without disposing it, so later clicks reach the
		/// else branch. There the same form is shown modelessly with the data it was first loaded
		/// with, since LoadInfo runs only on creation.
		/// </summary>
		private void label_DiagResult_Click(object sender, EventArgs e)
		{
			if (m_IUfgDiagnosticData != null && m_DiagDataContainer != null)
			{
				if (m_Form_ShowSummaryDiagInfo != null)
				{
					if (m_Form_ShowSummaryDiagInfo.Disposing || m_Form_ShowSummaryDiagInfo.IsDisposed)
					{ m_Form_ShowSummaryDiagInfo = null; }
				}
				if (m_Form_ShowSummaryDiagInfo == null)
				{
					m_Form_ShowSummaryDiagInfo = new Form_ShowSummaryDiagInfo();
					m_Form_ShowSummaryDiagInfo.LoadInfo(m_IUfgDiagnosticData, m_DiagDataContainer);
					m_Form_ShowSummaryDiagInfo.ShowDialog();
				}
				else
				{
					if (m_Form_ShowSummaryDiagInfo.WindowState == FormWindowState.Minimized)
					{ m_Form_ShowSummaryDiagInfo.WindowState = FormWindowState.Normal; }
					m_Form_ShowSummaryDiagInfo.Show();
					m_Form_ShowSummaryDiagInfo.BringToFront();
				}
			}
		}

		private void UserControl_RenladexDevice_VisibleChanged(object sender, EventArgs e)
		{
			// Runs on every visibility change, whether the control is shown or hidden, and
			// restarts the speed-of-sound calculator setup when diagnostic data exists.
			if (m_IUfgDiagnosticData != null) m_IUfgDiagnosticData.vis_BeginInit_SpeedOfSoundCalculator();
		}

		private void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e)
		{

		}

		/// <summary>
		/// Same single-window handling as the flow-profile menu item, started from the link.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
				{ m_FormBigEpure = null; }
			}
			if (m_FormBigEpure == null)
			{
				m_FormBigEpure = new FormBigEpure();
				m_FormBigEpure.Show();
			}
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
				{ m_FormBigEpure.WindowState = FormWindowState.Normal; }
				m_FormBigEpure.BringToFront();
			}
		}

		/// <summary>
		/// Same single-window handling, for the second menu entry.
		/// </summary>
		private void показатьЭпюруПотокаToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.IsDisposed || m_FormBigEpure.Disposing || m_FormBigEpure.IsDisposed)
				{ m_FormBigEpure = null; }
			}
			if (m_FormBigEpure == null)
			{
				m_FormBigEpure = new FormBigEpure();
				m_FormBigEpure.Show();
			}
			if (m_FormBigEpure != null)
			{
				if (m_FormBigEpure.WindowState == FormWindowState.Minimized)
				{ m_FormBigEpure.WindowState = FormWindowState.Normal; }
				m_FormBigEpure.BringToFront();
			}
		}

		/// <summary>
		/// Starts the reference save. The report task gets the thread-hopping callback and the
		/// clicked item. It is queued only when the device returns one, and SaveData runs when it
		/// completes.
		/// </summary>
		private void создатьЭталонныйФайлToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HPTask_DeviceReport Task = Device_UFG_Renladex.GetDeviceReportTask(null, new TransactionDoneEventDLG(m_Report_TransactionDone_THR2_Invoke), sender);
			if (Task != null) { Device_UFG_Renladex.AddTransactionTask(Task); }
		}

		private void сравнительнаяДиагностикаToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the same comparison window as button_OpenDiagnostic_Click.
			var Form = new GALDELIX.Forms.Devices.UFG.Diag_Std(true);
			Form.ShowDialog();
		}

		/// <summary>
		/// Reuses a live advanced noise window or clears a disposed one before deciding how to open
		/// a new one.
		/// </summary>
		private void расширеннаяДиагностикаToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (m_Form_NoiseDiag != null)
			{
				if (m_Form_NoiseDiag.IsDisposed || m_Form_NoiseDiag.Disposing || m_Form_NoiseDiag.IsDisposed)
				{ m_Form_NoiseDiag = null; }
			}
			if (m_Form_NoiseDiag == null)
			{
				// Only one of the two casts can succeed for a given object. The hidden Renladex device
				// opens the window directly, while the BP20 device needs a password first.
				var Dev = m_IUfgDiagnosticData as Device_UFG_Renladex_Hidden;
				var BP20Dev = m_IUfgDiagnosticData as Device_BP20_UFG_Ep;
				if (Dev != null)
				{
					m_Form_NoiseDiag = new Form_Diagnostic_Noise_Advanced(m_IUfgDiagnosticData.AvailableRaysMask, Dev, (Device_BP20_UFG_Ep)null, SetPointList);
					m_Form_NoiseDiag.Show();
				}
				if (BP20Dev != null)
				{
					string PassString = null;

					GALDELIX.Dialogs.FormEnterPassword F = new GALDELIX.Dialogs.FormEnterPassword(20, "Введите пароль для перехода на расширенную диагностику");
					// If the password dialog is cancelled, nothing is queued and the menu item
					// stays enabled.
					if (F.ShowDialog() == DialogResult.OK)
					{
						PassString = F.M_RetPassword;
						F.Dispose();
						// The read task is built once and reused; the write tasks take the password
						// given on each pass. The write tasks use map keys 1 and 0 for
						// enable and disable.
						TransactionBeginEventDLG TrBeginEventDLG = this.M_TransactionBeginEventImpl;
						TransactionDoneEventDLG TrDoneEventDLG = this.M_TransactionDoneEventImpl;
						if (m_TaskForAdvDiag_ReadIspAddress == null)
						{
							m_TaskForAdvDiag_ReadIspAddress = new HPTask_ReadSingleVariable(BP20Dev, BP20Dev.Var_IspAddress, TrBeginEventDLG, TrDoneEventDLG, null);
						}
						m_TaskForAdvDiag_EnableTransport = new HPTask_WriteSingleVariable(BP20Dev, BP20Dev.Var_EnableTransport, BP20Dev.Var_EnableTransport.ValuesMap.Keys[1], PassString, TrBeginEventDLG, TrDoneEventDLG, null);
						m_TaskForAdvDiag_DisableTransport = new HPTask_WriteSingleVariable(BP20Dev, BP20Dev.Var_EnableTransport, BP20Dev.Var_EnableTransport.ValuesMap.Keys[0], PassString, TrBeginEventDLG, TrDoneEventDLG, null);
						// For this device no window is created in this method. Only the address
						// read is started, and the menu item is disabled.
						m_TaskForAdvDiag_ReadIspAddress.Start();
						расширеннаяДиагностикаToolStripMenuItem.Enabled = false;
					}
				}

			}
			// Reached for an existing window, or for one just created for the hidden Renladex device.
			if (m_Form_NoiseDiag != null)
			{
				if (m_Form_NoiseDiag.WindowState == FormWindowState.Minimized)
				{ m_Form_NoiseDiag.WindowState = FormWindowState.Normal; }
				m_Form_NoiseDiag.BringToFront();
			}
		}

		private void toolStripSplitButton1_DropDownOpening(object sender, EventArgs e)
		{
			// Hides advanced diagnostics for commercial users each time the drop-down opens. No
			// code in this file makes the item visible again.
			if (FormMain.m_swApplicable == SoftwareApplicationEnum.CommercialUser)
			{
				расширеннаяДиагностикаToolStripMenuItem.Visible = false;
			}
		}

		private void каталогДляСохраненияToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The dialog starts at the current folder, and DiagnosticPath changes only when the
			// user confirms with OK.
			folderBrowserDialog_CreateDiagnostic.SelectedPath = DiagnosticPath;
			if (folderBrowserDialog_CreateDiagnostic.ShowDialog() == DialogResult.OK)
			{
				DiagnosticPath = folderBrowserDialog_CreateDiagnostic.SelectedPath;
			}
		}

		/// <summary>
		/// Paints over the tool strip with the control's background colour. The clip rectangle is
		/// widened by 2, made 5 taller and moved to the top, so a 100x20 clip at (10,3) fills
		/// 102x25 at (10,0).
		/// </summary>
		private void toolStrip1_Paint(object sender, PaintEventArgs e)
		{
			Rectangle rectBounds = new Rectangle(e.ClipRectangle.Location, e.ClipRectangle.Size);
			rectBounds.Width = rectBounds.Width + 2;
			rectBounds.Height = rectBounds.Height + 5;
			rectBounds.Y = 0;
			e.Graphics.FillRectangle(new SolidBrush(this.BackColor), rectBounds);
		}

		private void toolStripSplitButton1_ButtonClick(object sender, EventArgs e)
		{
			// A click on the main part of the split button opens the same drop-down as its arrow.
			toolStripSplitButton1.ShowDropDown();
		}

		/// <summary> 
		/// Освободить все используемые ресурсы.
		/// </summary>
		/// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only on an explicit Dispose, then lets the base
			// class finish.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
