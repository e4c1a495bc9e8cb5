/*
 * Keeps a scrolling, time-stamped log of channel traffic and channel state changes in a monospace
 * list box capped at 5000 lines. Both AddInfo methods format their event argument with ToString
 * and pass it to AddLine.
 */
using System;
using System.Windows.Forms;
using GALDELIX.DataIO;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Журнал обмена по каналу связи: переданные и принятые данные, состояния канала.
    /// </summary>
    internal class FormViewIOOperations : Form
    {
        /// <summary>
        /// Once the list is full, each new line drops the oldest one, so it never holds more than
        /// 5000 items.
        /// </summary>
        private const int MaxLines = 5000;
        private readonly ListBox listBox_Log;

        public FormViewIOOperations()
        {
            listBox_Log = new ListBox();
            listBox_Log.Dock = DockStyle.Fill;
            listBox_Log.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            listBox_Log.HorizontalScrollbar = true;
            listBox_Log.IntegralHeight = false;
            Controls.Add(listBox_Log);
            ClientSize = new System.Drawing.Size(700, 400);
            Text = "Журнал обмена";
        }

        internal void AddInfo_SendedReceivedData(DataSendedOrReceivedEventArgs args)
        {
            AddLine(args.ToString());
        }

        internal void AddInfo_IOChannelStateChanged(IOChannelStateChangedEventArgs args)
        {
            AddLine(args.ToString());
        }

        private void AddLine(string line)
        {
            // BeginUpdate and EndUpdate wrap the remove, the add and the scroll so the box
            // repaints once. Setting TopIndex to the last item keeps the newest line in view.
            listBox_Log.BeginUpdate();
            if (listBox_Log.Items.Count >= MaxLines)
            {
                listBox_Log.Items.RemoveAt(0);
            }
            listBox_Log.Items.Add(DateTime.Now.ToString("HH:mm:ss.fff ") + line);
            listBox_Log.TopIndex = listBox_Log.Items.Count - 1;
            listBox_Log.EndUpdate();
        }
    }
}
