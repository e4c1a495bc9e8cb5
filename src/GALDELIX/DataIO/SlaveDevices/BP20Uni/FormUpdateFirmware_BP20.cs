/*
 * Sends a firmware file to the device in fixed-size blocks, one queued transaction per block.
 * Loading the file computes the block count. StartWrite resets the index and sends the first
 * block. Each successful completion, handled on the UI thread, advances the index and progress bar
 * and sends the next block. A failed block stops the sequence and re-enables both buttons.
 * Subclasses can supply their own block task by overriding CreateBlockTask.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.BP20Uni
{
    /// <summary>
    /// Окно-инструмент "Обновление ПО": файл прошивки передаётся в прибор блоками задачами
    /// HPTask_FirmwareBlock, блок за блоком, с индикацией хода и результатом.
    /// </summary>
    [ASlaveDeviceInstrumentForm(SoftwareApplicationEnum.Developer | SoftwareApplicationEnum.FirstTune | SoftwareApplicationEnum.SupportService,
        "Обновление ПО", "Обновление встроенного ПО прибора", null, true)]
    internal partial class FormUpdateFirmware_BP20 : Form
    {
        /// <summary>
        /// Размер блока прошивки: один блок - один пакет записи (0x30).
        /// </summary>
        protected const int C_BlockSize = 1024;

        protected readonly SoftwareApplicationEnum m_swApplicable;
        protected readonly SlaveDevice_v3 m_slaveDeviceRef;

        private byte[] m_Firmware;
        /// <summary>
        /// Index of the block being sent; once that block is confirmed, the progress bar shows the
        /// count of blocks written.
        /// </summary>
        private int m_BlockIdx;
        private int m_BlocksCount;

        public FormUpdateFirmware_BP20()
        {
            InitializeComponent();
        }

        public FormUpdateFirmware_BP20(SoftwareApplicationEnum swApplicable, SlaveDevice_v3 slaveDeviceRef)
            : this()
        {
            m_swApplicable = swApplicable;
            m_slaveDeviceRef = slaveDeviceRef;
        }

        /// <summary>
        /// Задача записи одного блока прошивки - своя у каждого семейства приборов.
        /// </summary>
        protected virtual HighPriorityTask CreateBlockTask(ushort blockNum, byte[] blockData)
        {
            return new Device_BP20Uni.HPTask_FirmwareBlock(m_slaveDeviceRef, blockNum, blockData, null, TransactionDoneEventInvoke, null, null, C_BlockSize, false);
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = "Файлы прошивки (*.bin)|*.bin|Все файлы (*.*)|*.*";
                if (ofd.ShowDialog(this) == DialogResult.OK)
                    LoadFirmwareFile(ofd.FileName);
            }
        }

        internal void LoadFirmwareFile(string fileName)
        {
            m_Firmware = File.ReadAllBytes(fileName);
            // Rounds up: 2500 bytes give (2500 + 1023) / 1024 = 3 blocks. An empty file gives 0
            // blocks and leaves Write disabled.
            m_BlocksCount = (m_Firmware.Length + C_BlockSize - 1) / C_BlockSize;
            label_File.Text = string.Format("{0}: {1} байт, блоков: {2}", Path.GetFileName(fileName), m_Firmware.Length, m_BlocksCount);
            label_Result.Text = string.Empty;
            progressBar1.Value = 0;
            buttonWrite.Enabled = m_BlocksCount > 0;
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(this, "Записать прошивку в прибор?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                StartWrite();
        }

        /// <summary>
        /// Relies on LoadFirmwareFile having run, since it uses m_Firmware and m_BlocksCount.
        /// </summary>
        internal void StartWrite()
        {
            buttonOpen.Enabled = false;
            buttonWrite.Enabled = false;
            m_BlockIdx = 0;
            progressBar1.Maximum = m_BlocksCount;
            progressBar1.Value = 0;
            SendBlock();
        }

        private void SendBlock()
        {
            int offset = m_BlockIdx * C_BlockSize;
            // The last block holds only what is left: for 2500 bytes, block 2 starts at 2048 and
            // is 452 bytes long.
            byte[] block = new byte[Math.Min(C_BlockSize, m_Firmware.Length - offset)];
            Buffer.BlockCopy(m_Firmware, offset, block, 0, block.Length);
            label_Result.Text = string.Format("Запись блока {0} из {1}...", m_BlockIdx + 1, m_BlocksCount);
            // The block number sent is the zero-based index cast to ushort.
            m_slaveDeviceRef.AddTransactionTask(CreateBlockTask((ushort)m_BlockIdx, block));
        }

        protected void TransactionDoneEventInvoke(object sender, TransactionCompletedEventArgs args)
        {
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke(new TransactionDoneEventDLG(TransactionDoneEventImpl), sender, args);
        }

        private void TransactionDoneEventImpl(object sender, TransactionCompletedEventArgs args)
        {
            if (args.TrResult != TransactionResult.Done)
            {
                // m_BlockIdx is not advanced on failure, so the message names the failed block; a
                // new Write starts again from block 0.
                label_Result.Text = string.Format("Ошибка записи блока {0}: {1}", m_BlockIdx + 1, args.TrResult_Txt);
                buttonOpen.Enabled = true;
                buttonWrite.Enabled = true;
                return;
            }
            // The index moves only after a confirmed block, which keeps the progress bar equal to
            // the number of blocks written.
            m_BlockIdx++;
            progressBar1.Value = m_BlockIdx;
            if (m_BlockIdx < m_BlocksCount)
            {
                SendBlock();
            }
            else
            {
                // After the last block only Open is re-enabled, and Write stays disabled.
                label_Result.Text = string.Format("Прошивка записана: {0} байт", m_Firmware.Length);
                buttonOpen.Enabled = true;
            }
        }
    }
}
