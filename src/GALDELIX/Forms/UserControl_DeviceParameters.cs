/*
 * Shows the parameter groups of connected devices as a tree, with each device node holding its
 * group nodes, and shows the selected group's variables in a grid. Selecting a group adds one grid
 * row per variable, tags each row with its variable, and shows the values already stored. A read
 * runs as a task, and its completion callback switches to the UI thread with BeginInvoke before
 * refreshing the grid. Double-clicking a row opens that variable's editor. A confirmed write can
 * ask for a group password, then starts a write task, and a successful write rereads the group if
 * it is still selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDELIX.DataIO;
using GALDELIX.Dialogs;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Вкладка параметров устройства: группы параметров подключённых устройств и значения
    /// параметров выбранной группы; группа читается из устройства по кнопке или при выборе,
    /// двойной щелчок по параметру открывает его редактор.
    /// </summary>
    internal partial class UserControl_DeviceParameters : UserControl
    {
        private GlobalMainFormCache m_GlobalMainFormCache;
        /// <summary>
        /// Starts as a default instance so the handlers can read its flags even before
        /// UpdateMyAppSettings is called.
        /// </summary>
        private DeviceParametersViewSettings m_ViewSettings = new DeviceParametersViewSettings();
        /// <summary>
        /// Last state passed to UdpateByIOChannelReady. It gates the Read button and the automatic
        /// read after selection, and it makes the editor read-only when false.
        /// </summary>
        private bool m_IOChannelReady;

        public UserControl_DeviceParameters()
        {
            InitializeComponent();
        }

        internal void UpdateMyAppSettings(GlobalMainFormCache _globalMainFormCache, DeviceParametersViewSettings _viewSettings)
        {
            m_GlobalMainFormCache = _globalMainFormCache;
            // A null argument is replaced by defaults, so later uses of m_ViewSettings need no
            // null checks.
            m_ViewSettings = _viewSettings ?? new DeviceParametersViewSettings();
            // Keeps the current font family and only changes the size to the configured one.
            dataGridView_Params.Font = new System.Drawing.Font(dataGridView_Params.Font.FontFamily, m_ViewSettings.TableFontSize);
        }

        internal void UdpateByIOChannelReady(bool _isReady)
        {
            m_IOChannelReady = _isReady;
            // Device nodes carry a SlaveDevice_v3 tag, so the button is enabled only when the
            // channel is ready and a group node is selected.
            button_Read.Enabled = _isReady && treeView_Groups.SelectedNode != null && treeView_Groups.SelectedNode.Tag is GroupOfVariables;
        }

        /// <summary>
        /// Добавляет узел устройства с его группами параметров (_groupsFilter = null - все группы).
        /// </summary>
        internal void LoadSlaveDevice_New(SlaveDevice_v3 _slaveDev, IList<GroupOfVariables> _groupsFilter)
        {
            // Removes any existing node for this device first, so loading the same device again
            // replaces its node instead of adding a second one.
            RemoveSlaveDevice_New(_slaveDev);
            TreeNode devNode = new TreeNode(_slaveDev.DeviceName);
            devNode.Tag = _slaveDev;
            // With a filter of two groups, the device node gets exactly those two child nodes,
            // however many groups the device has.
            IList<GroupOfVariables> groups = _groupsFilter ?? _slaveDev.GroupsOfVariables;
            for (int i = 0; i < groups.Count; i++)
            {
                TreeNode grpNode = new TreeNode(groups[i].GroupName);
                grpNode.Tag = groups[i];
                devNode.Nodes.Add(grpNode);
            }
            treeView_Groups.Nodes.Add(devNode);
            devNode.Expand();
        }

        internal void RemoveSlaveDevice_New(SlaveDevice_v3 _slaveDev)
        {
            // Walks backwards because RemoveAt shifts the later indices. Tags are compared by
            // reference, so every top-level node for this device is removed.
            for (int i = treeView_Groups.Nodes.Count - 1; i >= 0; i--)
            {
                if (treeView_Groups.Nodes[i].Tag == _slaveDev)
                {
                    // The grid is cleared only when the selection is this device node or one of
                    // its groups, because only then does the grid show this device's variables.
                    if (treeView_Groups.SelectedNode != null && (treeView_Groups.SelectedNode == treeView_Groups.Nodes[i] ||
                        treeView_Groups.SelectedNode.Parent == treeView_Groups.Nodes[i]))
                    {
                        dataGridView_Params.Rows.Clear();
                    }
                    treeView_Groups.Nodes.RemoveAt(i);
                }
            }
        }

        private void treeView_Groups_AfterSelect(object sender, TreeViewEventArgs e)
        {
            GroupOfVariables grp = e.Node.Tag as GroupOfVariables;
            // Cleared on every selection, so selecting a device node leaves the grid empty.
            dataGridView_Params.Rows.Clear();
            button_Read.Enabled = m_IOChannelReady && grp != null;
            if (grp != null)
            {
                for (int i = 0; i < grp.VariablesList.Count; i++)
                {
                    // Rows are added empty; ShowValues fills their cells from the variable stored
                    // in Tag.
                    int row = dataGridView_Params.Rows.Add();
                    dataGridView_Params.Rows[row].Tag = grp.VariablesList[i];
                }
                // Shows the values the variables already hold before any new read. Variables that
                // are not loaded show a blank value.
                ShowValues();
                if (m_IOChannelReady && m_ViewSettings.UseReadParamsAfterClick)
                {
                    ReadGroup(e.Node);
                }
            }
        }

        private void button_Read_Click(object sender, EventArgs e)
        {
            if (treeView_Groups.SelectedNode != null)
            {
                ReadGroup(treeView_Groups.SelectedNode);
            }
        }

        private void ReadGroup(TreeNode _grpNode)
        {
            // Works only on a group node whose parent is a device node; any other node is ignored.
            GroupOfVariables grp = _grpNode.Tag as GroupOfVariables;
            SlaveDevice_v3 slaveDev = _grpNode.Parent != null ? _grpNode.Parent.Tag as SlaveDevice_v3 : null;
            if (grp != null && slaveDev != null)
            {
                if (m_ViewSettings.ClearVariablesValues_OnBeginRead)
                {
                    for (int i = 0; i < dataGridView_Params.Rows.Count; i++)
                    {
                        dataGridView_Params.Rows[i].Cells[Column_Value.Index].Value = null;
                    }
                }
                // The button stays disabled until ReadGroup_Done re-enables it, so it cannot start
                // another read meanwhile.
                button_Read.Enabled = false;
                // ReadGroup_Done receives the completion, which is why it checks the handle and
                // marshals through BeginInvoke.
                new HPTask_ReadListOfVariables(slaveDev, null, null, grp, null, ReadGroup_Done, grp).Start();
            }
        }

        private void ReadGroup_Done(object sender, TransactionCompletedEventArgs args)
        {
            // BeginInvoke needs a window handle, so a completion that arrives after disposal, or
            // before the handle exists, is dropped.
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            BeginInvoke(new MethodInvoker(() =>
            {
                // Re-enabled from the channel state alone, not from what is selected now.
                button_Read.Enabled = m_IOChannelReady;
                // Redraws whatever rows exist now. If the selection changed during the read, these
                // rows belong to the new group.
                ShowValues();
                if (args.TrResult != TransactionResult.Done)
                {
                    label_Result.Text = "Чтение не выполнено: " + args.TrResult.ToString();
                }
                else
                {
                    label_Result.Text = "Прочитано " + DateTime.Now.ToLongTimeString();
                }
            }));
        }

        /// <summary>
        /// Редактор параметра (только просмотр, если параметр не записывается или нет связи);
        /// "Записать" сразу записывает новое значение в прибор (с паролем группы, если он нужен),
        /// после записи группа перечитывается.
        /// </summary>
        private void dataGridView_Params_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header-row double-click gives RowIndex -1, so no variable and no editor.
            ASlaveVariable sv = e.RowIndex >= 0 ? dataGridView_Params.Rows[e.RowIndex].Tag as ASlaveVariable : null;
            TreeNode grpNode = treeView_Groups.SelectedNode;
            SlaveDevice_v3 slaveDev = grpNode != null && grpNode.Parent != null ? grpNode.Parent.Tag as SlaveDevice_v3 : null;
            // The editor is read-only when the variable cannot be written or the channel is not
            // ready. The form stays null when there is no variable, no device, or the variable
            // offers no editor.
            Form form = sv != null && slaveDev != null ? sv.GetSpecialViewAndEditingControl(!(sv.CanWrite && m_IOChannelReady)) : null;
            if (form == null)
            {
                return;
            }
            ISlaveVariableEditingControl editor = form as ISlaveVariableEditingControl;
            // A write happens only when the dialog returns Yes and the editor asks to write now;
            // any other result just closes it.
            if (form.ShowDialog(this) == DialogResult.Yes && editor != null && editor.M_WriteNow)
            {
                // A password variable set on the variable itself takes precedence over the one on
                // its owner group.
                ASlaveVariable pwdVar = sv.PasswordVariableForWriteGroup ?? (sv.OwnerGroup != null ? sv.OwnerGroup.PasswordVariableForWriteGroup : null);
                string pwd = null;
                if (pwdVar != null)
                {
                    FormEnterPassword fep = new FormEnterPassword(pwdVar, null);
                    // Cancelling leaves pwd null, which skips the write below.
                    pwd = fep.ShowDialog(this) == DialogResult.OK ? fep.M_RetPassword : null;
                    fep.Dispose();
                }
                if (pwdVar == null || pwd != null)
                {
                    label_Result.Text = "Запись: " + sv.Name;
                    // The group node is passed as the tag so that WriteValue_Done can check
                    // whether it is still selected.
                    new HPTask_WriteSingleVariable(slaveDev, sv, editor.M_NewValueObj, pwd, null, WriteValue_Done, grpNode).Start();
                }
            }
            // Disposed on every path after ShowDialog, whether or not a write was started.
            form.Dispose();
        }

        private void WriteValue_Done(object sender, TransactionCompletedEventArgs args)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            BeginInvoke(new MethodInvoker(() =>
            {
                label_Result.Text = args.TrResult == TransactionResult.Done ? "Записано " + DateTime.Now.ToLongTimeString() :
                    "Запись не выполнена: " + args.TrResult.ToString();
                HPTask_WriteSingleVariable wrTask = args.TrObject as HPTask_WriteSingleVariable;
                // Rereads only after a successful write and only if the node that was selected
                // when the write started is still selected, so a write never reloads a different
                // group.
                if (args.TrResult == TransactionResult.Done && wrTask != null && wrTask.Tag == treeView_Groups.SelectedNode)
                {
                    ReadGroup(treeView_Groups.SelectedNode);
                }
            }));
        }

        private void ShowValues()
        {
            // Rows without a variable tag are left untouched.
            for (int i = 0; i < dataGridView_Params.Rows.Count; i++)
            {
                ASlaveVariable sv = dataGridView_Params.Rows[i].Tag as ASlaveVariable;
                if (sv != null)
                {
                    dataGridView_Params.Rows[i].Cells[Column_Name.Index].Value = sv.Name;
                    dataGridView_Params.Rows[i].Cells[Column_Value.Index].Value = sv.IsLoaded ? sv.GetFormattedValue() : null;
                    dataGridView_Params.Rows[i].Cells[Column_MeasUnit.Index].Value = sv.MeasUnitStr;
                }
            }
        }
    }
}
