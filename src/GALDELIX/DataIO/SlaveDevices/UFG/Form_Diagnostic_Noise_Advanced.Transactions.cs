/*
 * Runs a diagnostic session against the devices as a queue of device tasks, one at a time, and
 * handles each result on the UI thread. MakeAndRun_WorkTaskList_1 resets the form, fills
 * m_WorkTaskList_1 and starts only the first task. M_TransactionDoneEventImpl handles each
 * finished task, may append more tasks (settings-group reads, per-ray oscillogram reads) and then
 * starts the next task by list position until none remain. Results go into shared fields: the
 * sound speed calculator built from the gas mix, chart strip bands, the diagnostic grid and
 * per-group CRC32 values. The _2 handlers colour grid rows after single-variable writes, and the
 * other handlers redraw oscillograms, cursor readouts and legends.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using GALDELIX.Hash;

#endregion using

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
  #region Form_Diagnostic_Noise_Advanced

#pragma warning disable S101

  // ReSharper disable once InconsistentNaming
  internal partial class Form_Diagnostic_Noise_Advanced : Form
  {
    #region TransactionDoneImpl

    // ReSharper disable once IdentifierTypo
    private void M_TransactionDoneEventImpl(Object sender, TransactionCompletedEventArgs args)
    {
      // Ignore completions once updates are switched off or the form is closing, so no control is
      // touched after disposal.
      if (!mv_UpdateEnabled || IsDisposed || Disposing)
      {
        return;
      }

      try
      {
        // Task callbacks can come from a worker thread; Invoke runs this same method on the UI
        // thread and waits for it, and this call then returns so the work is done only once.
        if (this.InvokeRequired)
        {
          if (!this.IsDisposed)
          {
            Invoke(new TransactionDoneEventDLG(M_TransactionDoneEventImpl), sender, args);
          }

          return;
        }

        // The finished task is cleared from m_CurrentTask, and its position in the queue is taken
        // now so the next task can be chosen at the end.
        HighPriorityTask v_task = args.TrObject as HighPriorityTask;
        m_CurrentTask = null;
        if (v_task != null)
        {
          Int32 v_taskIndx = m_WorkTaskList_1.IndexOf(v_task);

          if (v_task is HPTask_DeviceReport)
          {
            m_DeviceReportTask = (HPTask_DeviceReport)v_task;
            UpdateToolStripStatusLabel("Сведения о приборе получены", milliseconds: 5000);
          }

          // A gas mix read builds the sound speed calculator, but only when every variable was
          // read and the read came from m_Bp20SlaveDeviceRef.
          if (v_task is HPTask_ReadGasMix_v2)
          {
            m_readedGasMixTask = (HPTask_ReadGasMix_v2)v_task;
            if (m_readedGasMixTask.AllVariablesIsReaded && m_readedGasMixTask.TaskSource == m_Bp20SlaveDeviceRef)
            {
              m_SoundSpeedCalculator = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common
                                         .CreateCalculator(m_readedGasMixTask.SelectedCalcMethodName);
              if (m_SoundSpeedCalculator != null)
              {
                if (m_SoundSpeedCalculator.NeedEnterDencity)
                {
                  m_SoundSpeedCalculator.SetGasDensity_20C(m_Bp20SlaveDeviceRef.m_GasMix_density.GetAsFloat32);
                }

                // Each molar part the calculator needs is looked up by the method id and
                // component, added to v_sum and passed to the calculator. The Азот value is also
                // kept in v_N2 so a shortfall can be added to it later.
                Double v_sum = 0.0;
                Double v_N2 = 0.0;
                VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK[] v_cmpListX =
                  m_SoundSpeedCalculator.GetRequiredGasCmps();
                for (Int32 v_cListIndx = 0; v_cListIndx < v_cmpListX.Length; v_cListIndx++)
                {
                  SlaveVar_Float v_compVar = m_Bp20SlaveDeviceRef.GetVariable_ByComponentId(
                    m_readedGasMixTask.SelectedCalcMethodId, v_cmpListX[v_cListIndx]);
                  if (v_compVar != null)
                  {
                    v_sum += v_compVar.GetAsFloat64;
                    m_SoundSpeedCalculator.SetGasMolarPart(
                      v_cmpListX[v_cListIndx],
                      v_compVar.GetAsFloat64,
                      recalc: true);
                    if (v_cmpListX[v_cListIndx] == VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Азот)
                    {
                      v_N2 = v_compVar.GetAsFloat64;
                    }
                  }
                }

                // A total from 99 up to (not including) 100 counts as rounding loss, and the
                // missing share goes to Азот. Example: sum 99.6 with Азот 3.0 sets Азот to 3.4.
                // Below 99 the mix is left as read. The correction is skipped when the calculator
                // works from density.
                if ((v_sum >= 99.0000) & (v_sum < 100))
                {
                  if (Math.Abs(v_sum - 100) > 0.0001)
                  {
                    if (!m_SoundSpeedCalculator.NeedEnterDencity)
                    {
                      m_SoundSpeedCalculator.SetGasMolarPart(
                        VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.Азот,
                        v_N2 + 100D - v_sum, recalc: true);
                    }
                  }
                }

                // Coefficients are recalculated once here, after all parts (and any Азот
                // correction) are set.
                m_SoundSpeedCalculator.RecalculateCoeffs_WithGasMix();
              }

              UpdateToolStripStatusLabel("Состав газа считан", milliseconds: 5000);
            }
          }

          // A Tag equal to dataGridView1 marks the diagnostic group read queued by
          // MakeAndRun_WorkTaskList_1.
          if (dataGridView1 == v_task.Tag)
          {
            // считываем параметры заголовка пакета, которые нужны для рабты
            Device_UFG_Renladex_Hidden v_ufgdev = args.Target as Device_UFG_Renladex_Hidden;
            if (v_ufgdev != null)
            {
              HPTask_ReadListOfVariables v_readTask = args.TrObject as HPTask_ReadListOfVariables;
              if ((v_readTask != null) && v_readTask.AllVariablesIsReaded)
              {
                m_numOfChannels = v_ufgdev.m_numOfChannelsVar.GetAsInt32;

                Int32 v_offset = v_ufgdev.m_raysOffsetVar.GetAsInt32;
                // The ray arrays below are indexed from v_offset, so channels plus offset must not
                // go past 8. Example: 4 channels with offset 2 reach index 5. With zero channels
                // or too large a span, no rows are added.
                if ((m_numOfChannels > 0) && (m_numOfChannels + v_offset <= 8)) // защита если каналов нет
                {
                  // Each grid row keeps its slave variable in Tag, so later code can map a row
                  // back to its variable.
                  Int32 v_rowNum = dataGridView1.Rows.Add(
                    v_ufgdev.m_idealAmpl.Name, v_ufgdev.m_idealAmpl.MeasUnitStr,
                    v_ufgdev.m_idealAmpl.GetFormattedValue());
                  dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_idealAmpl;

                  // When the ideal amplitude was read as an integer, two oscillogram bands of
                  // width 3 are placed at +ideal and -ideal. Otherwise every strip on both
                  // oscillogram axes is hidden by setting its width to zero.
                  if ((v_ufgdev.m_idealAmpl is SlaveVar_Integer) &&
                      (v_ufgdev.m_idealAmpl.LastTransactionResult == TransactionResult.Done))
                  {
                    SlaveVar_Integer v_idealAmpl = (SlaveVar_Integer)v_ufgdev.m_idealAmpl;
                    chart_Oscill.ChartAreas[0].AxisY.StripLines[0].StripWidth = 3;
                    chart_Oscill.ChartAreas[0].AxisY.StripLines[1].StripWidth = 3;
                    chart_Oscill.ChartAreas[0].AxisY.StripLines[0].IntervalOffset = v_idealAmpl.GetAsInt32;
                    chart_Oscill.ChartAreas[0].AxisY.StripLines[1].IntervalOffset = -v_idealAmpl.GetAsInt32;
                  }
                  else
                  {
                    for (Int32 v_slndx = 0;
                         v_slndx < chart_Oscill.ChartAreas[0].AxisY.StripLines.Count; v_slndx++)
                    {
                      chart_Oscill.ChartAreas[0].AxisY.StripLines[v_slndx].StripWidth = 0;
                    }

                    for (Int32 v_slndx = 0;
                         v_slndx < chart_Oscill.ChartAreas[0].AxisX.StripLines.Count; v_slndx++)
                    {
                      chart_Oscill.ChartAreas[0].AxisX.StripLines[v_slndx].StripWidth = 0;
                    }
                  }

                  v_rowNum = dataGridView1.Rows.Add(
                    v_ufgdev.m_noiseLengthVar.Name, v_ufgdev.m_noiseLengthVar.MeasUnitStr,
                    v_ufgdev.m_noiseLengthVar.GetFormattedValue());
                  dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_noiseLengthVar;

                  v_rowNum = dataGridView1.Rows.Add(
                    v_ufgdev.m_NoiseAmplBarrier.Name, v_ufgdev.m_NoiseAmplBarrier.MeasUnitStr,
                    v_ufgdev.m_NoiseAmplBarrier.GetFormattedValue());
                  dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_NoiseAmplBarrier;

                  v_rowNum = dataGridView1.Rows.Add(
                    v_ufgdev.m_CriticalSNR.Name, v_ufgdev.m_CriticalSNR.MeasUnitStr,
                    v_ufgdev.m_CriticalSNR.GetFormattedValue());
                  dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_CriticalSNR;

                  for (Int32 v_numOfCh = 0; v_numOfCh < m_numOfChannels; v_numOfCh++)
                  {
                    v_rowNum = dataGridView1.Rows.Add(
                      v_ufgdev.m_ArrayBeginAGCScanGrpVars[v_numOfCh + v_offset].Name,
                      v_ufgdev.m_ArrayBeginAGCScanGrpVars[v_numOfCh + v_offset].MeasUnitStr,
                      v_ufgdev.m_ArrayBeginAGCScanGrpVars[v_numOfCh + v_offset].GetFormattedValue());
                    dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_ArrayBeginAGCScanGrpVars[
                      v_numOfCh + v_offset];
                  }

                  for (Int32 v_numOfCh = 0; v_numOfCh < m_numOfChannels; v_numOfCh++)
                  {
                    v_rowNum = dataGridView1.Rows.Add(
                      v_ufgdev.m_ArrayEndARUWindowsScanSubgrp[v_numOfCh + v_offset].Name,
                      v_ufgdev.m_ArrayEndARUWindowsScanSubgrp[v_numOfCh + v_offset].MeasUnitStr,
                      v_ufgdev.m_ArrayEndARUWindowsScanSubgrp[v_numOfCh + v_offset].GetFormattedValue());
                    dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_ArrayEndARUWindowsScanSubgrp[
                      v_numOfCh + v_offset];
                  }

                  // Minimum values come two per channel, so this loop covers 2 * m_numOfChannels
                  // entries starting at v_offset.
                  for (Int32 v_numOfDel = 0; v_numOfDel < 2 * m_numOfChannels; v_numOfDel++)
                  {
                    v_rowNum = dataGridView1.Rows.Add(
                      v_ufgdev.m_ArrayDelVals_Min[v_numOfDel + v_offset].Name,
                      v_ufgdev.m_ArrayDelVals_Min[v_numOfDel + v_offset].MeasUnitStr,
                      v_ufgdev.m_ArrayDelVals_Min[v_numOfDel + v_offset].GetFormattedValue());
                    dataGridView1.Rows[v_rowNum].Tag = v_ufgdev.m_ArrayDelVals_Min[v_numOfDel + v_offset];
                  }

                  Boolean v_needRemoveStrips = true;
                  Axis v_chartAxis = chart_SoundSpeeds.ChartAreas["ChartArea_DeltaSS"].AxisY;
                  // Both criteria are read as fractions and scaled by 100. With crit1 0.3 and
                  // crit2 0.5, the axis spans ±2.5. Strip 0 covers -0.3..0.3, strip 1 covers
                  // 0.3..0.5 and strip 2 covers -0.5..-0.3.
                  if (v_ufgdev.m_Criteria_1 != null && v_ufgdev.m_Criteria_2 != null &&
                      v_ufgdev.m_Criteria_1.LastTransactionResult == TransactionResult.Done &&
                      v_ufgdev.m_Criteria_2.LastTransactionResult == TransactionResult.Done)
                  {
                    m_SSTestCrit_1 = v_ufgdev.m_Criteria_1.GetAsFloat64 * 100;
                    m_SSTestCrit_2 = v_ufgdev.m_Criteria_2.GetAsFloat64 * 100;
                    if (m_SSTestCrit_2 > m_SSTestCrit_1)
                    {
                      v_chartAxis.Maximum = m_SSTestCrit_2 + 2D;
                      v_chartAxis.Minimum = -m_SSTestCrit_2 - 2D;
                      v_chartAxis.StripLines[0].StripWidth
                        = 2 * m_SSTestCrit_1;
                      v_chartAxis.StripLines[0].IntervalOffset
                        = -m_SSTestCrit_1;
                      v_chartAxis.StripLines[1].StripWidth
                        = m_SSTestCrit_2 - m_SSTestCrit_1;
                      v_chartAxis.StripLines[1].IntervalOffset
                        = m_SSTestCrit_1;
                      v_chartAxis.StripLines[2].StripWidth
                        = m_SSTestCrit_2 - m_SSTestCrit_1;
                      v_chartAxis.StripLines[2].IntervalOffset
                        = -m_SSTestCrit_2;
                      v_needRemoveStrips = false;
                    }
                  }

                  // If either criterion is missing, unread or not above the other, all delta sound
                  // speed strips are hidden.
                  if (v_needRemoveStrips)
                  {
                    for (Int32 v_slndx = 0; v_slndx < v_chartAxis.StripLines.Count; v_slndx++)
                    {
                      v_chartAxis.StripLines[v_slndx].StripWidth = 0;
                    }
                  }

                  // One single-ray oscillogram task per channel is added to the end of the queue.
                  // These tasks report back through this same handler, which loads each curve as
                  // it arrives.
                  if (checkBox_EnableOscills.Checked)
                  {
                    m_OscContainer.SetTimelineAndRaysCnt(v_ufgdev.OscillPoints, 1800000,
                      m_numOfChannels);
                    for (Int32 v_numOfCh = 0; v_numOfCh < m_numOfChannels; v_numOfCh++)
                    {
                      HPTask_RenladexGetOscillogramms_SingleRay v_oscTask = new
                        HPTask_RenladexGetOscillogramms_SingleRay(v_ufgdev, v_numOfCh,
                        M_TransactionBeginEventImpl, M_TransactionDoneEventImpl);

                      m_WorkTaskList_1.Add(v_oscTask);
                    }
                  }
                }
              }
            }

            // After the diagnostic group completes, both checksum dictionaries are reset and read
            // tasks for settings groups 2, 6, 11 and 12 are added to the end of the queue. Each
            // task is tagged with its DB identifier string. The identifier array is indexed by
            // group id, so it needs at least 13 entries.
            if (m_ispSlaveDeviceRef != null)
            {
              UInt32[] v_groupIdList = { 2, 6, 11, 12 };

              Boolean v_grpFounded;
              String[] v_dataDbGrpIds = m_ispSlaveDeviceRef.GetIdentifierOfSettingsDB_Text(out v_grpFounded);
              m_CSumOfGrpParams.Clear();
              m_GrpParamsForCSum.Clear();
              for (Int32 v_grInd = 0; v_grInd < v_groupIdList.Length; v_grInd++)
              {
                if (!String.IsNullOrEmpty(v_dataDbGrpIds[v_groupIdList[v_grInd]]))
                {
                  var v_grpList = m_ispSlaveDeviceRef.GetVariablesByIdentifierOfSettingsDB(
                    v_groupIdList[v_grInd]);

                  if (v_grpList != null && v_grpList.Count > 0)
                  {
                    // Registering the identifier in both dictionaries lets the completion of a
                    // group read with this identifier compute its CRC32.
                    m_CSumOfGrpParams.Add(v_dataDbGrpIds[v_groupIdList[v_grInd]], 0);
                    m_GrpParamsForCSum.Add(v_dataDbGrpIds[v_groupIdList[v_grInd]], v_grpList);

                    HPTask_ReadListOfVariables v_doseKoefTask =
                    new HPTask_ReadListOfVariables(m_ispSlaveDeviceRef, null, null,
                      v_grpList,
                      new TransactionBeginEventDLG(M_TransactionBeginEventImpl),
                      new TransactionDoneEventDLG(M_TransactionDoneEventImpl),
                      v_dataDbGrpIds[v_groupIdList[v_grInd]], 16);
                    m_WorkTaskList_1.Add(v_doseKoefTask);
                  }
                }
              }
            }
          }

          // считывание добавочных данных для агрегатной проверки измерителя скорости звука
          Boolean v_isUHM = ((Object)v_task.TaskSource == m_ispSlaveDeviceRef) && (v_task is HPTask_ReadListOfVariables) && (v_task.Tag is String);
          // A group read counts here only if it came from m_ispSlaveDeviceRef, is a list read and
          // carries a string DB identifier as its Tag.
          if (v_isUHM) // это чтение группы с уставками
          {
            HPTask_ReadListOfVariables v_groupReadTask = (HPTask_ReadListOfVariables)v_task;
            String v_grpReadIdOfDB = (String)v_task.Tag;
            Boolean v_grpFounded;

            List<ASlaveVariable> encryptedGroup;
            // A checksum is computed only when every variable was read, the identifier is still
            // reported by the device, and the group was registered in m_GrpParamsForCSum.
            if (v_groupReadTask.AllVariablesIsReaded &&
               m_ispSlaveDeviceRef.GetIdentifierOfSettingsDB_Text(out v_grpFounded).Contains(v_grpReadIdOfDB) &&
               m_GrpParamsForCSum.TryGetValue(v_grpReadIdOfDB, out encryptedGroup)
                )
            {
              Boolean v_storeOfIdEnabled = m_CSumOfGrpParams.ContainsKey(v_grpReadIdOfDB);
              String v_cSums = String.Empty;
              if (v_storeOfIdEnabled)
              {
                // Each variable is exported raw into a 16-byte buffer. If the export returns its
                // own array, that array is hashed instead. Variables that export zero bytes add
                // nothing to the CRC.
                Int32 v_cmdLen = 0;
                Byte[] v_cmdBuff = new Byte[16];
                Byte[] v_tmpCmd;
                CalculatorCRC32 v_calcCRC32 = new CalculatorCRC32();
                for (Int32 v_varNdx = 0; v_varNdx < encryptedGroup.Count; v_varNdx++)
                {
                  v_cmdLen = encryptedGroup[v_varNdx].ExportAsRAW(v_cmdBuff, 0, out v_tmpCmd);
                  if (v_cmdLen != 0)
                  {
                    if (v_tmpCmd == null)
                    {
                      v_tmpCmd = v_cmdBuff;
                    }

                    v_calcCRC32.UpdateCRC(v_tmpCmd, 0, v_cmdLen);
                  }
                }
                // The CRC is stored per identifier and shown in the status text as eight hex
                // digits.
                m_CSumOfGrpParams[v_grpReadIdOfDB] = v_calcCRC32.CRC32;
                v_cSums += String.Format(". КС: {0:X8}", v_calcCRC32.CRC32);
              }
              UpdateToolStripStatusLabel(string.Format("{0}. Параметров: {1}" + v_cSums,
                v_grpReadIdOfDB, v_groupReadTask.SlaveVariablesList.Count), milliseconds: 2000);
            }
          }

          // Each oscillogram task loads its curve into m_OscContainer under the 1-based ray number
          // and enables the matching ray selector.
          if (args.TrObject is HPTask_RenladexGetOscillogramms_SingleRay)
          {
            HPTask_RenladexGetOscillogramms_SingleRay v_oscillTask = (HPTask_RenladexGetOscillogramms_SingleRay)args.TrObject;
            m_OscContainer.LoadOscillogramm(v_oscillTask.RayNumber, v_oscillTask.OscillPointsY);
            // Ray N maps to selector N-1. A ray number past the end of myCB falls back to selector
            // 0.
            Int32 v_numOfCheckBox = (v_oscillTask.RayNumber <= myCB.Length) ? v_oscillTask.RayNumber - 1 : 0;
            myCB[v_numOfCheckBox].Enabled = true;
            // Checking a selector raises checkBox_RayX_CheckedChanged, which draws the ray. If it
            // is already checked no event fires, so the ray is drawn here directly.
            if (!myCB[v_numOfCheckBox].Checked)
            {
              myCB[v_numOfCheckBox].Checked = true;
            }
            else
            {
              LoadRayOscillogramms(v_numOfCheckBox + 1, radioButtonCascade_Prev.Checked ? 0 : 1);
            }
          }
          // The next task is the one after the finished task. The progress bar shows its share of
          // the current list, e.g. next index 3 of 12 gives 25.
          v_taskIndx++;
          if (mv_UpdateEnabled && (v_taskIndx >= 0) && (v_taskIndx < m_WorkTaskList_1.Count) && button_Cancel.Enabled)
          {
            toolStripProgressBar1.Value = (Int32)((v_taskIndx * 100) / m_WorkTaskList_1.Count);
            // Only one task runs at a time; each completion starts its successor. Clearing
            // button_Cancel.Enabled stops the chain.
            m_WorkTaskList_1[v_taskIndx].Start();
          }
          else
          {
            toolStripProgressBar1.Value = 100;
            toolStripProgressBar1.Visible = false;

            // Once the queue is exhausted or cancelled, it is emptied.
            m_WorkTaskList_1.Clear();

            // With no device behind m_ispSlaveDeviceRef or after cancelling, the session ends
            // through AllOperationsDone. Otherwise sound speed analysis is enabled, timed from
            // m_MyTicker, form-variable updates on m_Bp20SlaveDeviceRef are switched on and
            // tabPage1 is brought to the front.
            if (m_ispSlaveDeviceRef == null || !button_Cancel.Enabled)
            {
              AllOperationsDone();
            }
            else
            {
              toolStripProgressBar1.Value = 0;
              toolStripProgressBar1.Visible = true;
              UpdateToolStripStatusLabel("Подготовка к проверке измерителя скорости звука...", milliseconds: 5000);

              m_SoundSpeedAnalyz_BeginTick = m_MyTicker.ElapsedMilliseconds;
              m_SoundSpeedAnalyz_Enabled = true;
              if (m_Bp20SlaveDeviceRef != null)
              {
                m_Bp20SlaveDeviceRef.auto_UserFormVariables.UpdateEnabled = true;
              }

              if (tabControl1.SelectedTab != tabPage1)
              {
                tabControl1.SelectedTab = tabPage1;
              }
            }
          }

          Invalidate();
          Update();
        }
      }
      catch (Exception v_err)
      {
        // Any failure in the handler is only logged by its message, so the task chain stops at
        // this step.
        EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "M_TransactionDoneEventImpl", v_err.Message);
      }
    }

    #endregion TransactionDoneImpl

    #region TransactionBeginImpl

    // ReSharper disable once IdentifierTypo
    private void M_TransactionBeginEventImpl(Object sender, TransactionBeginEventArgs args)
    {
      // Same guard and UI-thread marshalling as the completion handler, since the same tasks raise
      // both events.
      if (!mv_UpdateEnabled || IsDisposed || Disposing)
      {
        return;
      }

      if (this.InvokeRequired)
      {
        Invoke(new TransactionBeginEventDLG(M_TransactionBeginEventImpl), sender, args);
        return;
      }

      // The running task is remembered for the progress shown by the status timer and for Cancel.
      HighPriorityTask v_task = args.TrObject as HighPriorityTask;
      m_CurrentTask = v_task;
      // The status text is chosen by task kind, in the same order the queue is built.
      // Settings-group reads show their identifier from Tag.
      if (v_task is HPTask_DeviceReport)
      {
        UpdateToolStripStatusLabel("Чтение сведений о приборе...", 0, true);
      }
      else if (v_task is HPTask_ReadGasMix_v2)
      {
        UpdateToolStripStatusLabel("Чтение состава газа...", 0, true);
      }
      else if (v_task != null && dataGridView1 == v_task.Tag)
      {
        UpdateToolStripStatusLabel("Чтение параметров диагностики...", 0, true);
      }
      else if (v_task != null && v_task.Tag is String)
      {
        UpdateToolStripStatusLabel("Чтение: " + (String)v_task.Tag, 0, true);
      }
    }

    #endregion TransactionBeginImpl

    #region TransactionBeginImpl_2

    // ReSharper disable once IdentifierTypo
    private void M_TransactionBeginEventImpl_2(Object sender, TransactionBeginEventArgs args)
    {
      // Lighter pair of handlers with no disposal checks. They track the running task and report
      // single-variable writes.
      if (mv_UpdateEnabled)
      {
        if (this.InvokeRequired)
        {
          this.Invoke(new TransactionBeginEventDLG(M_TransactionBeginEventImpl_2), sender, args);
          return;
        }

        HighPriorityTask v_task = args.TrObject as HighPriorityTask;
        m_CurrentTask = v_task;
      }
    }

    #endregion TransactionBeginImpl_2

    #region TransactionDoneImpl_2

    // ReSharper disable once IdentifierTypo
    private void M_TransactionDoneEventImpl_2(Object sender, TransactionCompletedEventArgs args)
    {
      if (mv_UpdateEnabled)
      {
        if (this.InvokeRequired)
        {
          this.Invoke(new TransactionDoneEventDLG(M_TransactionDoneEventImpl_2), sender, args);
          return;
        }

        HighPriorityTask v_task = args.TrObject as HighPriorityTask;
        m_CurrentTask = null;
        if (v_task != null)
        {
          HPTask_WriteSingleVariable v_writeVarTask = v_task as HPTask_WriteSingleVariable;
          if (v_writeVarTask != null)
          {
            // A write task carries its grid row in Tag. On success the value cell turns LimeGreen
            // and its value is copied into the default column. On failure the cell turns red.
            DataGridViewRow v_grv = v_writeVarTask.Tag as DataGridViewRow;
            if (v_grv != null)
            {
              if (v_writeVarTask.LastTransactionResult == TransactionResult.Done)
              {
                v_grv.Cells[ColumnVariableValue.Index].Style.BackColor = Color.LimeGreen;
                v_grv.Cells[Column_DefaultValue.Index].Value = v_grv.Cells[ColumnVariableValue.Index].Value;
              }
              else
              {
                v_grv.Cells[ColumnVariableValue.Index].Style.BackColor = Color.Red;
              }
            }
          }

          Invalidate();
          Update();
        }
      }
    }

    #endregion TransactionDoneImpl_2

    #region MakeAndRun_WorkTaskList_1

    private void MakeAndRun_WorkTaskList_1()
    {
      // Clears results from any earlier session so new completions start from empty state.
      m_DeviceReportTask = null;
      m_readedGasMixTask = null;
      // ReSharper disable once InconsistentNaming
      C_SSCheck_Crit_1 = (Double)numericUpDown_SSTest_Warning.Value;
      C_SSCheck_Crit_2 = (Double)numericUpDown_SSTest_Alarm.Value;
      // The alarm level must be above the warning level. Example: warning 0.5 and alarm 0.4 become
      // 1.5, with the control capped at its Maximum.
      if (C_SSCheck_Crit_2 <= C_SSCheck_Crit_1)
      {
        C_SSCheck_Crit_2 = C_SSCheck_Crit_1 + 1D;
        numericUpDown_SSTest_Alarm.Value = Math.Min(numericUpDown_SSTest_Warning.Value + 1.0M, numericUpDown_SSTest_Alarm.Maximum);
      }
      m_SOSErrorRaysMask = 0;
      m_AlarmFlags = 0;
      m_CSumOfGrpParams.Clear();

      m_FirstGain_RG = Double.NaN;
      m_SSTestCrit_1 = Double.NaN;
      m_SSTestCrit_2 = Double.NaN;

      dataGridView_Results.Rows.Clear();

      label_SSCalcTest.Text = "-";
      label_SSCalcTest.BackColor = SystemColors.ControlDark;

      label8.Text = "-";
      label8.BackColor = SystemColors.ControlDark;
      label12.Text = "-";
      label12.BackColor = SystemColors.ControlDark;
      label10.Text = "-";
      label10.BackColor = SystemColors.ControlDark;
      label_AlarmFlags.Text = "-";
      label_AlarmFlags.BackColor = SystemColors.ControlDark;


      // Value cells are emptied and get back the default column's colour, which removes the green
      // or red left by earlier writes.
      for (Int32 v_indx = 0; v_indx < dataGridView1.Rows.Count; v_indx++)
      {
        dataGridView1[ColumnVariableValue.Index, v_indx].Value = null;
        dataGridView1[ColumnVariableValue.Index, v_indx].Style.BackColor =
          dataGridView1[Column_DefaultValue.Index, v_indx].Style.BackColor;
      }

      m_SoundSpeedAnalyz_Enabled = false;
      button_Start.Enabled = false;
      checkBox_EnableOscills.Enabled = false;

      SetRaysMaskEnabled(m_AvailableRaysMask, false);

      // The grid is rebuilt later from the diagnostic group result, so its rows and the queue are
      // dropped here.
      dataGridView1.Rows.Clear();
      m_WorkTaskList_1.Clear();

      for (Int32 v_sndx = 0; v_sndx < chart_SoundSpeeds.Series.Count; v_sndx++)
      {
        chart_SoundSpeeds.Series[v_sndx].Enabled = false;
        chart_SoundSpeeds.Series[v_sndx].Points.Clear();
      }

      for (Int32 v_sndx = 0; v_sndx < chart_SnrAgc.Series.Count; v_sndx++)
      {
        chart_SnrAgc.Series[v_sndx].Enabled = false;
        chart_SnrAgc.Series[v_sndx].Points.Clear();
      }

      for (Int32 v_sndx = 0; v_sndx < chart_FlowSpeeds.Series.Count; v_sndx++)
      {
        chart_FlowSpeeds.Series[v_sndx].Enabled = false;
        chart_FlowSpeeds.Series[v_sndx].Points.Clear();
      }

      // ReSharper disable once InconsistentNaming
      C_SSCheck_Crit_1 = (Double)numericUpDown_SSTest_Warning.Value;
      C_SSCheck_Crit_2 = (Double)numericUpDown_SSTest_Alarm.Value;

      // Same band layout as the delta chart: a warning band of ±crit1 and alarm bands from crit1
      // to crit2 on each side, with 2 units of margin on the axis.
      Axis v_chartAxis = chart_SoundSpeeds.ChartAreas["ChartArea_SSCheck"].AxisY;
      v_chartAxis.Maximum = C_SSCheck_Crit_2 + 2D;
      v_chartAxis.Minimum = -C_SSCheck_Crit_2 - 2D;
      v_chartAxis.StripLines[0].StripWidth
        = 2 * C_SSCheck_Crit_1;
      v_chartAxis.StripLines[0].IntervalOffset
        = -C_SSCheck_Crit_1;
      v_chartAxis.StripLines[1].StripWidth
        = C_SSCheck_Crit_2 - C_SSCheck_Crit_1;
      v_chartAxis.StripLines[1].IntervalOffset
        = C_SSCheck_Crit_1;
      v_chartAxis.StripLines[2].StripWidth
        = C_SSCheck_Crit_2 - C_SSCheck_Crit_1;
      v_chartAxis.StripLines[2].IntervalOffset
        = -C_SSCheck_Crit_2;

      // Queue order matters: the device report comes first, then the gas mix unless checkBox1 is
      // checked. The completion handler relies on this order to build the calculator before later
      // steps.
      if (m_Bp20SlaveDeviceRef != null)
      {
        HPTask_DeviceReport v_workTask = m_Bp20SlaveDeviceRef.GetDeviceReportTask(M_TransactionBeginEventImpl,
          M_TransactionDoneEventImpl, null);
        m_WorkTaskList_1.Add(v_workTask);
        if (!checkBox1.Checked)
        {
          IHasGasMix_v2 v_gasMixSource = m_Bp20SlaveDeviceRef;
          if (v_gasMixSource != null)
          {
            HPTask_ReadGasMix_v2 v_rdGasTask = new HPTask_ReadGasMix_v2(m_Bp20SlaveDeviceRef,
              v_gasMixSource, null,
              M_TransactionBeginEventImpl, M_TransactionDoneEventImpl, null);
            m_WorkTaskList_1.Add(v_rdGasTask);
          }
        }
      }

      if (m_ispSlaveDeviceRef != null)
      {
        #region Переменные группы диагностики

        // Tagging with dataGridView1 lets the completion handler recognise this read and fill the
        // grid and charts from it.
        HPTask_ReadListOfVariables v_diagnGroupTask =
                   new HPTask_ReadListOfVariables(m_ispSlaveDeviceRef, null, null,
                                                  m_ispSlaveDeviceRef.GroupOfAdvancedDebugVars,
                                                  new TransactionBeginEventDLG(M_TransactionBeginEventImpl),
                                                  new TransactionDoneEventDLG(M_TransactionDoneEventImpl),
                                                  dataGridView1, 16);
        m_WorkTaskList_1.Add(v_diagnGroupTask);

        #endregion Переменные группы диагностики

        #region Переменные с контрольными суммами

        // Settings groups are queued here with their DB identifier as Tag. A group is skipped when
        // its identifier is empty or it has no variables.
        UInt32[] v_groupIdList = { 2, 6, 8, 11, 12 };

        Boolean v_grpFounded;
        String[] v_dataDbGrpIds = m_ispSlaveDeviceRef.GetIdentifierOfSettingsDB_Text(out v_grpFounded);
        for (Int32 v_grInd = 0; v_grInd < v_groupIdList.Length; v_grInd++)
        {
          if (!String.IsNullOrEmpty(v_dataDbGrpIds[v_groupIdList[v_grInd]]))
          {
            var v_grpList = m_ispSlaveDeviceRef.GetVariablesByIdentifierOfSettingsDB(v_groupIdList[v_grInd]);
            if (v_grpList != null && v_grpList.Count > 0)
            {
              HPTask_ReadListOfVariables v_doseKoefTask =
              new HPTask_ReadListOfVariables(m_ispSlaveDeviceRef, null, null,
                v_grpList,
                new TransactionBeginEventDLG(M_TransactionBeginEventImpl),
                new TransactionDoneEventDLG(M_TransactionDoneEventImpl),
                v_dataDbGrpIds[v_groupIdList[v_grInd]], 16);
              m_WorkTaskList_1.Add(v_doseKoefTask);
            }
          }
        }

        #endregion Переменные с контрольными суммами
      }

      // Only the first task is started; the rest run one after another from the completion
      // handler. Input controls stay locked while the queue runs.
      if (m_WorkTaskList_1.Count > 0)
      {
        m_WorkTaskList_1[0].Start();
        button_Cancel.Enabled = true;
        button_SaveSession.Enabled = false;
        numericUpDown_AnalyzTime.Enabled = false;
        checkBox1.Enabled = false;
        numericUpDown_SSTest_Warning.Enabled = false;
        numericUpDown_SSTest_Alarm.Enabled = false;
        numericUpDown_Vs.Enabled = false;
      }
    }

    #endregion MakeAndRun_WorkTaskList_1

    private void button_MakeReport_Click(Object sender, EventArgs e)
    {
      // Asks the user to confirm a long data collection, with No as the default button.
      DialogResult v_res = MessageBox.Show("Сбор данных займёт продолжительное время (1-5 минут). Продолжить?",
        "Внимание! Длительная операция", MessageBoxButtons.YesNo, MessageBoxIcon.Warning,
        MessageBoxDefaultButton.Button2);
    }

    private void button1_Click(Object sender, EventArgs e)
    {
    }

    #region checkBox_RayX_CheckedChanged

    /// <summary>
    /// The sender is a RadioButton. Its position in myCB plus one is the ray number. Cascade mode 0
    /// is used when radioButtonCascade_Prev is checked and 1 otherwise.
    /// </summary>
    private void checkBox_RayX_CheckedChanged(Object sender, EventArgs e)
    {
      RadioButton v_chBox = (RadioButton)sender;
      if (v_chBox.Checked)
      {
        Int32 v_cascadeOff = radioButtonCascade_Prev.Checked ? 0 : 1;
        Int32 v_NumOfRay = Array.IndexOf(myCB, v_chBox) + 1;
        LoadRayOscillogramms(v_NumOfRay, v_cascadeOff);
      }
    }

    #endregion checkBox_RayX_CheckedChanged

    #region radioButton_Xxx_CheckedChanged

    private void radioButton_Xxx_CheckedChanged(Object sender, EventArgs e)
    {
      if (((RadioButton)sender).Checked)
      {
        // The ray is redrawn only when flowLayoutPanel1.Tag holds an Int32 ray number.
        if (flowLayoutPanel1.Tag is Int32)
        {
          Int32 v_NumOfRay = (Int32)flowLayoutPanel1.Tag;
          LoadRayOscillogramms(v_NumOfRay, radioButtonCascade_Prev.Checked ? 0 : 1);
        }
      }
    }

    #endregion radioButton_Xxx_CheckedChanged

    #region chart_Oscill_CursorPositionChanged

    /// <summary>
    /// Copies cursor positions into text boxes, with one decimal for chart_Oscill and default
    /// formatting for chart2. A NaN position clears the box.
    /// </summary>
    private void chart_Oscill_CursorPositionChanged(Object sender, CursorEventArgs e)
    {
      if (e.ChartArea == chart_Oscill.ChartAreas[0])
      {
        if (e.Axis.AxisName == AxisName.X)
        {
          textBox1.Text = Double.IsNaN(e.NewPosition) ? String.Empty : e.NewPosition.ToString("N1");
        }

        if (e.Axis.AxisName == AxisName.Y)
        {
          textBox2.Text = Double.IsNaN(e.NewPosition) ? String.Empty : e.NewPosition.ToString("N1");
        }
      }

      if (e.ChartArea == chart2.ChartAreas[0])
      {
        if (e.Axis.AxisName == AxisName.X)
        {
          textBox4.Text = Double.IsNaN(e.NewPosition) ? String.Empty : e.NewPosition.ToString();
        }

        if (e.Axis.AxisName == AxisName.Y)
        {
          textBox3.Text = Double.IsNaN(e.NewPosition) ? String.Empty : e.NewPosition.ToString();
        }
      }
    }

    #endregion chart_Oscill_CursorPositionChanged

    #region button_Start_Click

    /// <summary>
    /// Clears every chart, locks the ray selectors and then builds and starts a new task queue.
    /// </summary>
    private void button_Start_Click(Object sender, EventArgs e)
    {
      for (Int32 v_cndx = 0; v_cndx < chart_Oscill.Series.Count; v_cndx++)
      {
        chart_Oscill.Series[v_cndx].Points.Clear();
      }

      for (Int32 v_i = 0; v_i < chart2.Series.Count; v_i++)
      {
        chart2.Series[v_i].Points.Clear();
      }

      for (Int32 v_sndx = 0; v_sndx < chart_SnrAgc.Series.Count; v_sndx++)
      {
        chart_SnrAgc.Series[v_sndx].Points.Clear();
      }

      for (Int32 v_sndx = 0; v_sndx < chart_SoundSpeeds.Series.Count; v_sndx++)
      {
        chart_SoundSpeeds.Series[v_sndx].Points.Clear();
      }

      for (Int32 v_sndx = 0; v_sndx < chart_reserved.Series.Count; v_sndx++)
      {
        chart_reserved.Series[v_sndx].Points.Clear();
      }

      SetRaysMaskEnabled(m_AvailableRaysMask, false);
      MakeAndRun_WorkTaskList_1();
    }

    #endregion button_Start_Click

    #region radioButtonCascade_Prev_CheckedChanged

    private void radioButtonCascade_Prev_CheckedChanged(Object sender, EventArgs e)
    {
      RadioButton v_chChecked = null;

      // After a cascade mode change, the first checked ray is redrawn by calling its selector
      // handler again.
      for (Int32 v_indx = 0; v_indx < myCB.Length; v_indx++)
      {
        if (myCB[v_indx].Checked)
        {
          v_chChecked = myCB[v_indx];
          break;
        }
      }

      if (!(v_chChecked is null))
      {
        checkBox_RayX_CheckedChanged(v_chChecked, EventArgs.Empty);
      }
    }

    #endregion radioButtonCascade_Prev_CheckedChanged

    #region checkBox_ChartsSS_ShowLegend_CheckedChanged

    // ReSharper disable once IdentifierTypo
    private void checkBox_ChartsSS_ShowLegend_CheckedChanged(Object sender, EventArgs e)
    {
      // The sender is a menu item. Its check state turns the legends on the three sound speed,
      // SNR/AGC and flow speed charts on or off.
      ToolStripMenuItem v_chb_x1 = sender as ToolStripMenuItem;
      if (v_chb_x1 != null)
      {
        // ReSharper disable once LocalVariableHidesMember
        Boolean checked_x1 = v_chb_x1.Checked;
        for (Int32 l_ndx = 0; l_ndx < chart_SoundSpeeds.Legends.Count; l_ndx++)
        {
          chart_SoundSpeeds.Legends[l_ndx].Enabled = checked_x1;
        }
        for (Int32 l_ndx = 0; l_ndx < chart_SnrAgc.Legends.Count; l_ndx++)
        {
          chart_SnrAgc.Legends[l_ndx].Enabled = checked_x1;
        }
        for (Int32 l_ndx = 0; l_ndx < chart_FlowSpeeds.Legends.Count; l_ndx++)
        {
          chart_FlowSpeeds.Legends[l_ndx].Enabled = checked_x1;
        }
      }
    }

    #endregion checkBox_ChartsSS_ShowLegend_CheckedChanged
  }

  #endregion Form_Diagnostic_Noise_Advanced
}
