/*
 * Reads one float variable of the device a set number of times at a chosen period, listing each
 * reading and recomputing statistics after each one. A single read task, built at load, is
 * requeued for every sample. Start queues it, each successful completion restarts the timer, and
 * each tick queues it again, until the count is reached, Stop is pressed or a read fails.
 * Subclasses choose the variable by overriding GetMeasuredVariable. The device's automatic
 * data-table polling is off while the form is open and is restored on closing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Поверка канала T": заданное число раз с заданным периодом читается текущее
    /// значение канала, по измерениям считаются среднее, максимум, минимум, девиация, СКО и
    /// отклонение среднего от эталонного значения. Окна поверки других каналов наследуют его,
    /// задавая свою переменную.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Calibrate | SoftwareApplicationEnum.SupportService | SoftwareApplicationEnum.DeviceCheck,
        "Поверка канала T", "Поверка канала температуры", null, true)]
    internal partial class Device_BP20_Form_Test_T : Form
    {
        private readonly SoftwareApplicationEnum m_swApplicable;
        private readonly SlaveDevice_v3 m_slaveDeviceRef;
        /// <summary>
        /// The variable under test; null when the device is not a Device_BP20Uni or the override
        /// finds nothing, and Load then disables Start.
        /// </summary>
        private SlaveVar_Float m_MeasVar;
        /// <summary>
        /// Built once in Load and reused for every sample of every run.
        /// </summary>
        private HPTask_ReadListOfVariables m_ReadTask;
        private readonly List<double> m_Readings = new List<double>();
        /// <summary>
        /// Polling state saved in Load and put back in FormClosing.
        /// </summary>
        private bool m_AutoReadDataEnabled;

        public Device_BP20_Form_Test_T()
        {
            InitializeComponent();
        }

        public Device_BP20_Form_Test_T(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
        }

        /// <summary>
        /// Поверяемый канал: текущее значение прибора.
        /// </summary>
        protected virtual SlaveVar_Float GetMeasuredVariable(Device_BP20Uni device)
        {
            return device.m_Cv_T_C;
        }

        /// <summary>
        /// Текущее значение прибора по его имени (для каналов, поля которых закрыты в приборе).
        /// </summary>
        protected static SlaveVar_Float ByName(Device_BP20Uni device, string name)
        {
            // Linear search by exact name; returns null with no value list, no match, or a match
            // that is not a SlaveVar_Float.
            for (int i = 0; device.m_CurrentValues != null && i < device.m_CurrentValues.VariablesCount; i++)
            {
                if (device.m_CurrentValues.VariablesList[i].Name == name)
                    return device.m_CurrentValues.VariablesList[i] as SlaveVar_Float;
            }
            return null;
        }

        private void Device_BP20_Form_Test_Load(object sender, EventArgs e)
        {
            Device_BP20Uni device = m_slaveDeviceRef as Device_BP20Uni;
            m_MeasVar = device != null ? GetMeasuredVariable(device) : null;
            if (m_MeasVar == null)
            {
                label_Stats.Text = "Канал недоступен для этого прибора";
                buttonStart.Enabled = false;
                return;
            }
            label_Var.Text = string.IsNullOrEmpty(m_MeasVar.MeasUnitStr) ? m_MeasVar.Name : m_MeasVar.Name + ", " + m_MeasVar.MeasUnitStr;
            m_ReadTask = new HPTask_ReadListOfVariables(m_slaveDeviceRef, new List<ASlaveVariable> { m_MeasVar }, null, TransactionDoneEventInvoke, null);
            // Автоопрос таблицы данных не мешает измерениям, пока окно открыто.
            m_AutoReadDataEnabled = m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled;
            m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled = false;
        }

        private void Device_BP20_Form_Test_FormClosing(object sender, FormClosingEventArgs e)
        {
            timer_Accumulate.Stop();
            // Restored only when Load got past its null check, because only then was the old value
            // saved and polling switched off.
            if (m_MeasVar != null)
                m_slaveDeviceRef.auto_DataTableVariables.UpdateEnabled = m_AutoReadDataEnabled;
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            // An enabled Stop button marks a run in progress, so a second Start during a run is
            // ignored.
            if (!buttonStop.Enabled)
            {
                m_Readings.Clear();
                listBox_Readings.Items.Clear();
                label_Stats.Text = string.Empty;
                buttonStart.Enabled = false;
                buttonStop.Enabled = true;
                m_slaveDeviceRef.AddTransactionTask(m_ReadTask);
            }
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            // Опрос завершится на ответе текущего запроса.
            buttonStop.Enabled = false;
        }

        private void timer_Accumulate_Tick(object sender, EventArgs e)
        {
            // One-shot use: the timer stops before queuing, and only the next successful
            // completion starts it again.
            timer_Accumulate.Stop();
            m_slaveDeviceRef.AddTransactionTask(m_ReadTask);
        }

        private void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            // A reading is kept only when the read succeeded and the run was not stopped; an
            // answer arriving after Stop is discarded.
            if (args.TrResult == TransactionResult.Done && buttonStop.Enabled)
            {
                double value = m_MeasVar.GetAsFloat64;
                m_Readings.Add(value);
                listBox_Readings.Items.Add(string.Format("{0}: {1}", m_Readings.Count, m_MeasVar.GetFormattedValue()));
                UpdateStats();
            }
            else if (args.TrResult != TransactionResult.Done)
            {
                label_Stats.Text = "Ошибка чтения: " + args.TrResult_Txt;
            }

            // Polling continues while the run is active, the read succeeded and fewer readings
            // than requested were taken; otherwise Start is re-enabled. With a count of 10 and a
            // period of 2, the tenth reading ends the run after nine waits of 2 s each.
            if (buttonStop.Enabled && args.TrResult == TransactionResult.Done && m_Readings.Count < numericUpDown_DataQuantity.Value)
            {
                // The period in seconds becomes milliseconds: 1 s gives 1000.
                timer_Accumulate.Interval = (int)(1000 * numericUpDown_GetDataPeriod.Value);
                timer_Accumulate.Start();
            }
            else
            {
                buttonStop.Enabled = false;
                buttonStart.Enabled = true;
            }
        }

        private void UpdateStats()
        {
            // These seeds make the first reading become both the max and the min.
            double sum = 0d, max = double.MinValue, min = double.MaxValue;
            foreach (double v in m_Readings)
            {
                sum += v;
                max = Math.Max(max, v);
                min = Math.Min(min, v);
            }
            double mean = sum / m_Readings.Count;
            double sqm = 0d;
            // Sample standard deviation with n - 1 as the divisor; a single reading leaves it at
            // 0. For readings 20.0, 20.2 and 20.4: mean 20.2, deviation 0.4, squares sum 0.08,
            // 0.08 / 2 = 0.04, root 0.2.
            if (m_Readings.Count > 1)
            {
                foreach (double v in m_Readings)
                    sqm += (v - mean) * (v - mean);
                sqm = Math.Sqrt(sqm / (m_Readings.Count - 1));
            }
            string text = string.Format("Ср.знач.: {0:N4}  Макс.: {1:N4}  Миним.: {2:N4}  Девиация: {3:N4}  СКО: {4:N4}", mean, max, min, max - min, sqm);
            double reference;
            // The reference line is added only for a parsable non-zero value, which also keeps the
            // percentage from dividing by zero. With mean 20.2 and reference 20.0 it shows 0.2000
            // (1.00 %).
            if (double.TryParse(textBox_Reference.Text.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out reference) && reference != 0d)
                text += string.Format("\r\nОтклонение от эталона: {0:N4} ({1:N2} %)", mean - reference, (mean - reference) * 100d / reference);
            label_Stats.Text = text;
        }
    }
}
