/*
 * Shows the saved device connection profiles from the shared settings object as a grouped list
 * view with 64-pixel images. The user can add, edit or remove profiles, and Connect creates the
 * matching slave device from the selected profile and closes the form with DialogResult.OK. Load
 * builds the family groups and rows from the settings list, with dated profiles newest first,
 * restores the view mode and preselects the row that matches the last used connection, optionally
 * connecting to it at once. Each row's Tag holds its profile object, and the image list gets one
 * image per added row, so a row's ImageIndex is its image's position. While the form is open,
 * changes live only in the rows; FormClosing writes the rows back to the settings list, capped at
 * 20 profiles.
 */
#region using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using GALDELIX.DataIO;
using System.Linq;
using System.IO;
using GALDELIX.Communications;
using System.Reflection;
#endregion
namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Представляет форму с настройками для подключения к прибору.
    /// В котором, можно выбрать прибор и его параметры связи из списка определенных ранее приборов.
    /// Либо добавить новый.
    /// </summary>
    internal class FormDeviceConnectDisconnect_v2 : Form
    {
        /// <summary>
        /// Тип выбранной для подключения приборной группы.
        /// </summary>
        [NonSerialized]
        AvailableDevicesFamiliesEnum m_SelectedDeviceFamily = AvailableDevicesFamiliesEnum.Group_ALL;

        /// <summary>
        /// Passed to LoadConnectionInfo when the selected profile is loaded into the newly created
        /// device.
        /// </summary>
        [NonSerialized]
        SoftwareApplicationEnum m_swApplicable = SoftwareApplicationEnum.CommercialUser;

        #region NonSerialized
        /// <summary>
        /// Maps supported device names to types; used to look up each profile's device attributes
        /// (type image, family group) and to create the device instance on Connect.
        /// </summary>
        [NonSerialized]
        SortedList<string, Type> S_SupportedSlaveDevicesTypes;
        [NonSerialized]
        UniversalMasterDevice m_PacketShedulerRef;
        /// <summary>
        /// Device created from the selected profile by button_Connect_Click. It stays null until a
        /// Connect succeeds, including when the profile's device name is not supported, so callers
        /// should read it after a DialogResult.OK.
        /// </summary>
        [NonSerialized]
        public SlaveDevice_v3 SelectedSlaveDevice;
        /// <summary>
        /// Shared settings object: Load reads and reorders its profile list and saved view mode,
        /// and FormClosing writes them back, so it must be set before the form is shown.
        /// </summary>
        [NonSerialized]
        TelteNexSoftSettings m_MainFormSettingsRef;
        /// <summary>
        /// When true, and ConnectToLastDeviceAfterLoading is set in the settings, Load connects to
        /// the preselected row without user action.
        /// </summary>
        [NonSerialized]
        bool m_IsFirstCall;
        [NonSerialized]
        SlaveDeviceConnectionInfo ar_deviceToAutoconnectInfo;

        /// <summary>
        /// Указатель на интерфейс активного мобильного устройства.
        /// </summary>
        [NonSerialized]
        WorkWith_WrapplerBTLE m_btleWrappler;
        #endregion
        #region Designer
        IContainer components;

        StatusStrip statusStrip1;
        Button button_Disconnect;
        Button button_Connect;
        Button button_RemoveDevice;
        Button button_AddDevice;
        ToolStripStatusLabel toolStripStatusLabel1;
        Button button_EditDevice;
        #endregion

        /// <summary>
        /// Only builds the controls; the settings reference stays null, and Load and FormClosing
        /// dereference it, so a working form needs the full constructor.
        /// </summary>
        public FormDeviceConnectDisconnect_v2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the references the form works with, only outside design mode. The settings object
        /// and the supported-device map are dereferenced by Load, Connect, the add/edit path and
        /// FormClosing.
        /// </summary>
        public FormDeviceConnectDisconnect_v2(bool _IsFirstCall, SortedList<string, Type> _SupportedSlaveDevices, UniversalMasterDevice _PacketSheduler, TelteNexSoftSettings _MySettings, SoftwareApplicationEnum _swApplicable, SlaveDeviceConnectionInfo ar_deviceToAutoconnectInfo, WorkWith_WrapplerBTLE btleWrappler)
            : this()
        {
            if (!this.DesignMode)
            {
                m_btleWrappler = btleWrappler;
                m_IsFirstCall = _IsFirstCall;
                S_SupportedSlaveDevicesTypes = _SupportedSlaveDevices;
                m_PacketShedulerRef = _PacketSheduler;
                m_MainFormSettingsRef = _MySettings;
                m_swApplicable = _swApplicable;
                this.ar_deviceToAutoconnectInfo = ar_deviceToAutoconnectInfo;
            }
        }

        ToolStripProgressBar toolStripProgressBar1;

        /// <summary>
        /// Adds a row for a new profile and returns it. It returns null and adds nothing when the
        /// profile, its device name or its link settings are null, or when the device name has no
        /// supported type. Image precedence is the profile's own image, then the device type image,
        /// then the built-in icon.
        /// </summary>
        private ListViewItem AddConnectionInfo(SlaveDeviceConnectionInfo newDevConnInfo)
        {
            ListViewItem res = null;
            if ((newDevConnInfo != null) && (newDevConnInfo.DeviceName != null) && (newDevConnInfo.LinkChannelSettings != null))
            {
                I_Am_SlaveDeviceImpl Attributes = SlaveDevice_v3.S_GetSlaveAttributesByDeviceName(S_SupportedSlaveDevicesTypes, newDevConnInfo.DeviceName);
                if (Attributes != null)
                {
                    Image img = null;
                    if (newDevConnInfo.DeviceImage64 == null)
                    {
                        if (Attributes.DeviceTypePngImage64 != null)
                        {
                            img = Image.FromStream(new MemoryStream(Attributes.DeviceTypePngImage64));
                        }
                    }
                    else
                    {
                        img = Image.FromStream(new MemoryStream(newDevConnInfo.DeviceImage64));
                    }
                    if (img == null)
                    {
                        img = GALDELIX.Forms.Properties.Resources.device_and_hardware_w_64;
                    }

                    // The image is appended before the row is added, so Count - 1 is the index of
                    // this row's image.
                    imageList64.Images.Add(img);
                    res = listView_AllConnectionsTable.Items.Add(newDevConnInfo.DeviceName);

                    res.ImageIndex = imageList64.Images.Count - 1;
                    res.UseItemStyleForSubItems = true;
                    SetListViewItemConnectionInfo(res, newDevConnInfo);
                    // The row joins the group whose Tag, an AvailableDevicesFamiliesEnum value set
                    // in Load, matches the device's family by name; with no matching group the row
                    // stays ungrouped.
                    foreach (ListViewGroup itm in listView_AllConnectionsTable.Groups)
                    {
                        if (itm.Tag != null)
                        {
                            if (itm.Tag.ToString() == Attributes.MyDevicesGroup.ToString())
                            {
                                itm.Items.Add(res);
                                break;
                            }
                        }
                    }
                    SetListViewItemConnectionInfo(res, newDevConnInfo);
                    // Selects the new row and scrolls it into view.
                    res.Selected = true;
                    listView_AllConnectionsTable.EnsureVisible(res.Index);
                }
            }
            return res;
        }

        /// <summary>
        /// Removes the selected rows after a Yes/No confirmation, but only when the first selected
        /// row carries a profile; otherwise it reports that nothing is selected. The settings list
        /// is untouched here: FormClosing rebuilds it from the remaining rows, so a removed profile
        /// is dropped when the form closes.
        /// </summary>
        private void button_RemoveDevice_Click(object sender, EventArgs e)
        {
            ListViewItem deletedItem = null;
            ListView.SelectedListViewItemCollection selItems = listView_AllConnectionsTable.SelectedItems;
            if ((selItems != null) && (selItems.Count != 0) && (selItems[0].Tag is SlaveDeviceConnectionInfo))
            {
                SlaveDeviceConnectionInfo selConnectionInfo = (SlaveDeviceConnectionInfo)selItems[0].Tag;
                deletedItem = selItems[0];
                string confirmDeleteStringBox = null;
                // For several rows the prompt lists their texts joined by commas; for one row it
                // shows the row index and the name, address and channel read from the subitems.
                if (selItems.Count > 1)
                {
                    confirmDeleteStringBox = string.Empty;
                    foreach (ListViewItem w in selItems)
                    {
                        if (confirmDeleteStringBox.Length != 0)
                        {
                            confirmDeleteStringBox += ",";
                        }
                        confirmDeleteStringBox += w.Text;
                    }
                }
                else
                {
                    confirmDeleteStringBox = string.Format("Удалить запись №{0}: {1},\r\n адрес {2}, канал {3}",
                             deletedItem.Index, deletedItem.SubItems[columnHeader_Name.Index].Text, deletedItem.SubItems[columnHeader_Address.Index].Text, deletedItem.SubItems[columnHeader_LinkChannel.Index].Text);
                }
                if (MessageBox.Show(confirmDeleteStringBox, "Необходимо подтвердить удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Image-list entries are left in place, so the ImageIndex of every remaining
                    // row still points at its own image.
                    foreach (ListViewItem w in selItems)
                    {
                        listView_AllConnectionsTable.Items.RemoveAt(w.Index);
                    }
                }
            }
            else
            {
                MessageBox.Show("Запись для удаления не выбрана");
            }
        }

        /// <summary>
        /// Saves the view mode as its enum name and the group setting. It then replaces the
        /// settings profile list with the profiles of the current rows in row order: the order Load
        /// produced, with edited rows in place and added rows at the end.
        /// </summary>
        private void FormDeviceConnectDisconnect_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_MainFormSettingsRef.Last_ConnectionsList_View = listView_AllConnectionsTable.View.ToString();
            m_MainFormSettingsRef.Last_ConnectionsList_ShowGroups = listView_AllConnectionsTable.ShowGroups;
            if (m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2 == null)
            {
                m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2 = new List<SlaveDeviceConnectionInfo>();
            }
            // The list is cleared before it is refilled, so profiles that had no row, such as
            // those whose device name Load could not resolve, are not written back.
            m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Clear();
            if (listView_AllConnectionsTable.Items.Count != 0)
            {
                // At most 20 profiles are saved, in list order. Rows whose Tag is not a profile are
                // skipped. Over 20, the least recently connected ones are left out; undated ones,
                // such as profiles just added, are kept.
                for (int i = 0; i < listView_AllConnectionsTable.Items.Count; i++)
                {
                    if (listView_AllConnectionsTable.Items[i].Tag is SlaveDeviceConnectionInfo)
                    {
                        m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Add((SlaveDeviceConnectionInfo)listView_AllConnectionsTable.Items[i].Tag);
                    }
                }
                while (m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Count > 20)
                {
                    // Example with 22 profiles: the two with the earliest LastConnectedDateTime
                    // are removed. If no dated profile remains, FirstOrDefault yields null and the
                    // first profile in the list is removed instead.
                    SlaveDeviceConnectionInfo oldest = m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Where(c => c.LastConnectedDateTime.HasValue).OrderBy(c => c.LastConnectedDateTime.Value).FirstOrDefault();
                    m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Remove(oldest ?? m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[0]);
                }
            }
        }

        /// <summary>
        /// Creates the device for the first selected profile, loads the profile into it and stamps
        /// the profile with the current time, which puts it first on the next Load. With no
        /// selected profile nothing happens; for an unsupported device name it shows an error and
        /// the form stays open.
        /// </summary>
        private void button_Connect_Click(object sender, EventArgs e)
        {
            Button button_Sender = sender as Button;
            SlaveDeviceConnectionInfo devConnectInfo = null;
            ListView.SelectedListViewItemCollection selItems = listView_AllConnectionsTable.SelectedItems;
            if ((selItems != null) && (selItems.Count != 0))
            {
                devConnectInfo = selItems[0].Tag as SlaveDeviceConnectionInfo;
            }
            if (devConnectInfo != null)
            {
                SelectedSlaveDevice = SlaveDevice_v3.S_CreateSlaveDeviceByName(S_SupportedSlaveDevicesTypes, devConnectInfo.DeviceName);
                if (SelectedSlaveDevice == null)
                {
                    MessageBox.Show("Устройство '" + devConnectInfo.DeviceName + "' не поддерживается", "Внимание!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                SelectedSlaveDevice.LoadConnectionInfo(devConnectInfo, m_swApplicable);
                devConnectInfo.LastConnectedDateTime = DateTime.Now;
                // The button is disabled and the form repainted before it closes. Close runs
                // FormClosing, which saves the new timestamp because the row's Tag is this same
                // profile object.
                button_Sender.Enabled = false;
                Invalidate();
                Update();
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Shared Click handler of the Add, Edit and Disconnect buttons. It opens the add/edit
        /// dialog with the selected profile, if any, and edits in place only when the sender is the
        /// Edit button and a profile is selected; any other sender adds a new row. The dialog is
        /// disposed after use.
        /// </summary>
        private void button_AddOrEdit2_Click(object sender, EventArgs e)
        {
            #region поиск выбранного в списке профиля подключений
            SlaveDeviceConnectionInfo devConnectInfo = null;
            ListViewItem deletedItem = null;
            ListView.SelectedListViewItemCollection selItems = listView_AllConnectionsTable.SelectedItems;
            if ((selItems != null) && (selItems.Count != 0))
            {
                devConnectInfo = selItems[0].Tag as SlaveDeviceConnectionInfo;
                deletedItem = selItems[0];
            }
            #endregion
            bool edit = (sender == button_EditDevice) && (devConnectInfo != null);
            FormNewOrEditConnection_v2 form = new FormNewOrEditConnection_v2(m_btleWrappler, edit, S_SupportedSlaveDevicesTypes, devConnectInfo, m_MainFormSettingsRef, m_SelectedDeviceFamily);
            if (form.ShowDialog() == DialogResult.OK)
            {
                SlaveDeviceConnectionInfo newInfo = form.M_ResultUfgDeviceConnectionInfo;
                if ((newInfo != null) && (newInfo.DeviceName != null))
                {
                    // Edit path: the row keeps its position and image slot, and its Tag is
                    // replaced by the dialog's new profile object.
                    if (((devConnectInfo != null) && (deletedItem != null)) && edit)
                    {
                        byte[] newBMPdata = newInfo.DeviceImage64;
                        // Without a new image, the type image of the previously selected device
                        // name is used, and failing that the built-in icon.
                        if (newBMPdata == null)
                        {
                            I_Am_SlaveDeviceImpl Attributes = SlaveDevice_v3.S_GetSlaveAttributesByDeviceName(S_SupportedSlaveDevicesTypes, devConnectInfo.DeviceName);
                            if (Attributes.DeviceTypePngImage64 != null)
                            {
                                newBMPdata = Attributes.DeviceTypePngImage64;
                            }
                        }
                        Image img = null;
                        if (newBMPdata != null)
                        {
                            img = Image.FromStream(new MemoryStream(newBMPdata));
                        }
                        else
                        {
                            img = GALDELIX.Forms.Properties.Resources.device_and_hardware_w_64;
                        }

                        // The row is detached from its image slot while that slot's image is
                        // swapped, then reattached to the same slot, so the image list does not
                        // grow and other rows' indexes stay valid.
                        int subItindex = deletedItem.ImageIndex;
                        deletedItem.ImageIndex = -1;
                        imageList64.Images[subItindex] = img;
                        deletedItem.ImageIndex = subItindex;
                        SetListViewItemConnectionInfo(deletedItem, newInfo);
                    }
                    else
                    {
                        // Add path, also taken by the Add button when a row is selected;
                        // AddConnectionInfo may return null, leaving nothing to focus.
                        deletedItem = AddConnectionInfo(newInfo);
                    }
                }
                // Holds the edited row or the added row. When the dialog returned no named
                // profile, it holds the row that was selected before, if any.
                if (deletedItem != null)
                {
                    deletedItem.Focused = true;
                    deletedItem.Selected = true;
                }
            }
            form.Dispose();
        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// CheckedChanged also fires for the button being unchecked; only the checked one applies
        /// its Tag, parsed as a View name such as "Tile" or "Details".
        /// </summary>
        private void radioButton_SelectedListView_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton sender_RadioButton = sender as RadioButton;
            string str_tag = (sender_RadioButton != null && sender_RadioButton.Tag != null) ? sender_RadioButton.Tag.ToString() : null;
            View newView;
            if (sender_RadioButton.Checked && (str_tag != null) && Enum.TryParse(str_tag, out newView))
            {
                listView_AllConnectionsTable.View = newView;
            }
        }

        /// <summary>
        /// Fills a row from a profile and stores the profile in Tag. Missing subitems are first
        /// padded up to the column count, because cells are addressed by ColumnHeader.Index, the
        /// position in Columns, and not by the on-screen DisplayIndex set in the designer.
        /// </summary>
        private void SetListViewItemConnectionInfo(ListViewItem item, SlaveDeviceConnectionInfo connInfo)
        {
            item.Tag = connInfo;
            string LinkChannel = (connInfo.LinkChannelSettings != null) ? connInfo.LinkChannelSettings.ShortInfo : null;
            for (int i = item.SubItems.Count; i < listView_AllConnectionsTable.Columns.Count; i++)
            {
                item.SubItems.Add("SubItem_" + listView_AllConnectionsTable.Columns[i].Name);
            }
            // The name cell shows Description if it is set. Otherwise it shows the device name
            // plus the link's short info, so device name "Dev" with short info "COM3" gives "Dev
            // (COM3)".
            string tmpDevName = connInfo.Description;
            if (String.IsNullOrEmpty(tmpDevName))
            {
                tmpDevName = connInfo.DeviceName;
                if (connInfo.LinkChannelSettings != null)
                {
                    tmpDevName += string.Format(" ({0})", connInfo.LinkChannelSettings.ShortInfo);
                }
            }
            // A missing address shows as "-", and a null firmware version as "Автоматически".
            string strDevAddress = (connInfo.DeviceAddress.HasValue ? connInfo.DeviceAddress.Value.ToString() : "-");
            string strFWVer = (connInfo.DeviceFWVersion == null) ? "Автоматически" : (connInfo.DeviceFWVersion);

            item.SubItems[columnHeader_Name.Index].Text = tmpDevName;
            item.SubItems[columnHeader_Device.Index].Text = connInfo.DeviceName;
            item.SubItems[columnHeader_SN.Index].Text = connInfo.DeviceSerialNumber;
            item.SubItems[columnHeader_Address.Index].Text = strDevAddress;
            item.SubItems[columnHeader_FWVer.Index].Text = strFWVer;
            item.SubItems[columnHeader_LinkChannel.Index].Text = LinkChannel;
            // The last-use cell uses the yyyy.MM.dd HH:mm:ss pattern, or "-" when the profile has
            // no connection time.
            string strLastUsageDateTime = (connInfo.LastConnectedDateTime != null) ? ((DateTime)connInfo.LastConnectedDateTime).ToString("yyyy.MM.dd HH:mm:ss") : "-";
            item.SubItems[columnHeader_LastUsageDate.Index].Text = strLastUsageDateTime;
        }

        /// <summary>
        /// Orders profiles by LastConnectedDateTime, earliest first. It returns -1 whenever either
        /// side is null or undated, so Load passes it only dated profiles.
        /// </summary>
        private int Comparison_ConnInfo(SlaveDeviceConnectionInfo x, SlaveDeviceConnectionInfo y)
        {
            int res = -1;
            if ((x != null) && (y != null) && x.LastConnectedDateTime.HasValue && y.LastConnectedDateTime.HasValue)
            {
                res = DateTime.Compare(x.LastConnectedDateTime.Value, y.LastConnectedDateTime.Value);
            }
            return res;
        }

        /// <summary>
        /// Builds the groups and rows, restores the view settings and the preselected row, and may
        /// auto-connect. Any exception is shown in a message box and leaves the form open with
        /// whatever was built so far.
        /// </summary>
        private void FormDeviceConnectDisconnect_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            ListViewItem item_to_focus = null;
            try
            {
                #region Создание групп устройств
                // One group per AvailableDevicesFamiliesEnum value, keyed and tagged by that
                // value, with its Description attribute as header text when present.
                listView_AllConnectionsTable.Groups.Clear();
                Type familiesType = typeof(AvailableDevicesFamiliesEnum);
                AvailableDevicesFamiliesEnum[] families = Enum.GetValues(familiesType) as AvailableDevicesFamiliesEnum[];
                if (families != null)
                {
                    for (int i = 0; i < families.Length; i++)
                    {
                        var enumMemberAttributes = familiesType.GetField(families[i].ToString()).GetCustomAttribute(typeof(DescriptionAttribute)) as DescriptionAttribute;
                        ListViewGroup lvg = listView_AllConnectionsTable.Groups.Add(families[i].ToString(), ((enumMemberAttributes == null) ? families[i].ToString() : enumMemberAttributes.Description));
                        lvg.Tag = families[i];
                    }
                }
                #endregion
                #region Загрузка строк их настроек предыдущих настроек
                listView_AllConnectionsTable.Items.Clear();
                imageList64.Images.Clear();
                if (m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2 == null)
                {
                    m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2 = new List<SlaveDeviceConnectionInfo>();
                }
                List<SlaveDeviceConnectionInfo> foundLastInfos = new List<SlaveDeviceConnectionInfo>(m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Count);
                // Reorders the settings list in place. Dated profiles are pulled out backwards, so
                // RemoveAt does not shift indexes not yet visited; they are sorted earliest first,
                // and each is inserted at index 0, which leaves them newest first ahead of the
                // undated ones in their kept order. Example: dated A 10:00, B 12:00 and C 11:00
                // sort to A, C, B and end as B, C, A.
                for (int i = m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Count - 1; i >= 0; i--)
                {
                    if (m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].LastConnectedDateTime.HasValue)
                    {
                        foundLastInfos.Add(m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i]);
                        m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.RemoveAt(i);
                    }
                }
                foundLastInfos.Sort(Comparison_ConnInfo);
                for (int i = 0; i < foundLastInfos.Count; i++)
                {
                    m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Insert(0, foundLastInfos[i]);
                }
                if (m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2 != null && m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Count != 0)
                {
                    // Preselection needs a last used connection with link settings. A row matches
                    // when its link FullInfo, its DeviceID or DeviceGUID, its address and its
                    // firmware version all equal that connection's; if several rows match, the
                    // last one wins.
                    bool isPredyd1 = m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2 != null && m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.LinkChannelSettings != null;
                    for (int i = 0; i < m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2.Count; i++)
                    {
                        // Profiles whose device name has no supported type get no row.
                        I_Am_SlaveDeviceImpl Attributes = SlaveDevice_v3.S_GetSlaveAttributesByDeviceName(S_SupportedSlaveDevicesTypes, m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceName);
                        if (Attributes != null)
                        {
                            #region Получение картинки устройства
                            // A profile without its own image receives the device type image,
                            // written into the profile and so saved on close. With neither image,
                            // the built-in icon is shown and the profile keeps a null image.
                            byte[] newBMPdata = m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceImage64;
                            Image img = null;
                            if (newBMPdata == null)
                            {
                                if (Attributes.DeviceTypePngImage64 != null)
                                {
                                    img = Image.FromStream(new MemoryStream(Attributes.DeviceTypePngImage64));
                                    m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceImage64 = Attributes.DeviceTypePngImage64;
                                }
                                else
                                {
                                    img = GALDELIX.Forms.Properties.Resources.device_and_hardware_w_64;
                                    m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceImage64 = null;
                                }

                            }
                            else
                            {
                                img = Image.FromStream(new MemoryStream(newBMPdata));
                            }
                            #endregion


                            imageList64.Images.Add(img);
                            ListViewItem lvItm = listView_AllConnectionsTable.Items.Add(m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceName, imageList64.Images.Count - 1);
                            lvItm.UseItemStyleForSubItems = true;
                            SetListViewItemConnectionInfo(lvItm, m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i]);
                            #region Заполенение строки в групповое устройство
                            foreach (ListViewGroup itm in listView_AllConnectionsTable.Groups)
                            {
                                if (itm.Tag != null)
                                {
                                    if (itm.Tag.ToString() == Attributes.MyDevicesGroup.ToString())
                                    {
                                        itm.Items.Add(lvItm);
                                        break;
                                    }
                                }
                            }
                            #endregion

                            if (isPredyd1 && m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].LinkChannelSettings != null &&
                                m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.LinkChannelSettings.FullInfo == m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].LinkChannelSettings.FullInfo &&
                                (m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.DeviceID == m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceID ||
                                 m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.DeviceGUID == m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceGUID
                                ) &&
                                m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.DeviceAddress == m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceAddress &&
                                m_MainFormSettingsRef.LastUfgDeviceConnectionInfo2.DeviceFWVersion == m_MainFormSettingsRef.LastUfgDeviceConnectionsInfo2[i].DeviceFWVersion)
                            {
                                item_to_focus = lvItm;
                            }
                        }
                    }
                }
                #endregion
                View setView2;
                // An unknown or empty saved view name falls back to Details.
                if (!Enum.TryParse(m_MainFormSettingsRef.Last_ConnectionsList_View, out setView2))
                {
                    setView2 = View.Details;
                }
                listView_AllConnectionsTable.View = setView2;
                listView_AllConnectionsTable.ShowGroups = m_MainFormSettingsRef.Last_ConnectionsList_ShowGroups;
                checkBox_ShowGroups.Checked = listView_AllConnectionsTable.ShowGroups;

                // Only the Details and Tile buttons are offered, and each is shown only when it
                // has a Tag. The handler is attached after Checked is set, so restoring the saved
                // view does not fire it.
                RadioButton[] allV = new RadioButton[] { radioButton_Details, radioButton_Tile };
                for (int i = 0; i < allV.Length; i++)
                {
                    if (allV[i].Tag != null)
                    {
                        allV[i].Visible = true;
                        allV[i].Enabled = true;
                        if (allV[i].Tag.ToString() == setView2.ToString())
                        {
                            allV[i].Checked = true;
                        }
                        allV[i].CheckedChanged += new EventHandler(radioButton_SelectedListView_CheckedChanged);
                    }
                    else
                    {
                        allV[i].Enabled = false;
                        allV[i].Visible = false;
                    }
                }

                // With no match every row is deselected, so the auto-connect below is skipped and
                // Connect does nothing until the user picks a row.
                if (item_to_focus != null)
                {
                    item_to_focus.Focused = false;
                    item_to_focus.Selected = true;
                    item_to_focus.Focused = true;
                    item_to_focus.EnsureVisible();
                }
                else
                {
                    for (int i = 0; i < listView_AllConnectionsTable.Items.Count; i++)
                    {
                        listView_AllConnectionsTable.Items[i].Selected = false;
                    }
                }
                // Auto-connect runs only on the first call, with the setting on and exactly one
                // selected row, which here can only be the preselected match.
                if (m_IsFirstCall && m_MainFormSettingsRef.ConnectToLastDeviceAfterLoading)
                {
                    if (listView_AllConnectionsTable.SelectedItems != null && listView_AllConnectionsTable.SelectedItems.Count == 1)
                    {
                        button_Connect_Click(button_Connect, EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка в программе", MessageBoxButtons.OK);
            }
        }

        private void checkBox_ShowGroups_CheckedChanged(object sender, EventArgs e)
        {
            listView_AllConnectionsTable.ShowGroups = checkBox_ShowGroups.Checked;
        }

        private void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Edit and Remove are enabled only while a row is selected; the designer starts both
        /// disabled.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView_AllConnectionsTable.SelectedIndices.Count != 0)
            {
                button_EditDevice.Enabled = true;
                button_RemoveDevice.Enabled = true;
            }
            else
            {
                button_EditDevice.Enabled = false;
                button_RemoveDevice.Enabled = false;
            }
        }

        #region Designer

        /// <summary>
        /// FormClosing saves the rows in Items order; each row's Tag is its
        /// SlaveDeviceConnectionInfo.
        /// </summary>
        ListView listView_AllConnectionsTable;
        ColumnHeader columnHeader_Device;
        ColumnHeader columnHeader_SN;
        ColumnHeader columnHeader_Address;
        ColumnHeader columnHeader_FWVer;
        ColumnHeader columnHeader_LinkChannel;
        ColumnHeader columnHeader_LastUsageDate;
        private GroupBox groupBox1;
        private RadioButton radioButton_List;
        private RadioButton radioButton_Details;
        private RadioButton radioButton_Tile;

        /// <summary>
        /// 64x64 images used for both small and large icons. One entry is appended per added row;
        /// an edit replaces the row's entry, deleting a row leaves it in place, and only Load
        /// clears the list.
        /// </summary>
        ImageList imageList64;
        TableLayoutPanel tableLayoutPanel1;
        private ColumnHeader columnHeader_Name;
        private CheckBox checkBox_ShowGroups;

        /// <summary>
        /// Disposes the designer container, which owns imageList64, and then runs the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a six-column table holds the list view across the top row, with the
        /// buttons and the view box below. The list is single-select with full-row selection and
        /// starts in Tile view. The Add, Edit and hidden Disconnect buttons share
        /// button_AddOrEdit2_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBox_ShowGroups = new System.Windows.Forms.CheckBox();
            this.radioButton_Tile = new System.Windows.Forms.RadioButton();
            this.radioButton_List = new System.Windows.Forms.RadioButton();
            this.radioButton_Details = new System.Windows.Forms.RadioButton();
            this.button_EditDevice = new System.Windows.Forms.Button();
            this.button_RemoveDevice = new System.Windows.Forms.Button();
            this.button_Disconnect = new System.Windows.Forms.Button();
            this.button_AddDevice = new System.Windows.Forms.Button();
            this.button_Connect = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.listView_AllConnectionsTable = new System.Windows.Forms.ListView();
            this.columnHeader_Name = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Device = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Address = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_FWVer = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_LinkChannel = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_LastUsageDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_SN = new System.Windows.Forms.ColumnHeader();
            this.imageList64 = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 560);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 19, 0);
            this.statusStrip1.Size = new System.Drawing.Size(984, 22);
            this.statusStrip1.SizingGrip = false;
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(964, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 16);
            this.toolStripProgressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar1.Value = 33;
            this.toolStripProgressBar1.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.checkBox_ShowGroups);
            this.groupBox1.Controls.Add(this.radioButton_Tile);
            this.groupBox1.Controls.Add(this.radioButton_List);
            this.groupBox1.Controls.Add(this.radioButton_Details);
            this.groupBox1.Location = new System.Drawing.Point(282, 474);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(209, 83);
            this.groupBox1.TabIndex = 100;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Вид";
            // 
            // checkBox_ShowGroups
            // 
            this.checkBox_ShowGroups.AutoSize = true;
            this.checkBox_ShowGroups.Location = new System.Drawing.Point(6, 58);
            this.checkBox_ShowGroups.Name = "checkBox_ShowGroups";
            this.checkBox_ShowGroups.Size = new System.Drawing.Size(139, 21);
            this.checkBox_ShowGroups.TabIndex = 4;
            this.checkBox_ShowGroups.Text = "Показать группы";
            this.checkBox_ShowGroups.UseVisualStyleBackColor = true;
            this.checkBox_ShowGroups.CheckedChanged += new System.EventHandler(this.checkBox_ShowGroups_CheckedChanged);
            // 
            // radioButton_Tile
            // 
            this.radioButton_Tile.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Tile.Location = new System.Drawing.Point(108, 22);
            this.radioButton_Tile.Name = "radioButton_Tile";
            this.radioButton_Tile.Size = new System.Drawing.Size(91, 27);
            this.radioButton_Tile.TabIndex = 3;
            this.radioButton_Tile.TabStop = true;
            this.radioButton_Tile.Tag = "Tile";
            this.radioButton_Tile.Text = "Плитка";
            this.radioButton_Tile.UseVisualStyleBackColor = true;
            // 
            // radioButton_List
            // 
            this.radioButton_List.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_List.AutoSize = true;
            this.radioButton_List.Enabled = false;
            this.radioButton_List.Location = new System.Drawing.Point(159, 50);
            this.radioButton_List.Name = "radioButton_List";
            this.radioButton_List.Size = new System.Drawing.Size(40, 27);
            this.radioButton_List.TabIndex = 1;
            this.radioButton_List.TabStop = true;
            this.radioButton_List.Tag = "List";
            this.radioButton_List.Text = "List";
            this.radioButton_List.UseVisualStyleBackColor = true;
            this.radioButton_List.Visible = false;
            // 
            // radioButton_Details
            // 
            this.radioButton_Details.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_Details.Location = new System.Drawing.Point(6, 22);
            this.radioButton_Details.Name = "radioButton_Details";
            this.radioButton_Details.Size = new System.Drawing.Size(88, 27);
            this.radioButton_Details.TabIndex = 1;
            this.radioButton_Details.TabStop = true;
            this.radioButton_Details.Tag = "Details";
            this.radioButton_Details.Text = "Таблица";
            this.radioButton_Details.UseVisualStyleBackColor = true;
            // 
            // button_EditDevice
            // 
            this.button_EditDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_EditDevice.Enabled = false;
            this.button_EditDevice.Location = new System.Drawing.Point(690, 474);
            this.button_EditDevice.Name = "button_EditDevice";
            this.button_EditDevice.Size = new System.Drawing.Size(179, 83);
            this.button_EditDevice.TabIndex = 5;
            this.button_EditDevice.Text = "Изменить";
            this.button_EditDevice.UseVisualStyleBackColor = true;
            this.button_EditDevice.Click += new System.EventHandler(this.button_AddOrEdit2_Click);
            // 
            // button_RemoveDevice
            // 
            this.button_RemoveDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_RemoveDevice.Enabled = false;
            this.button_RemoveDevice.Location = new System.Drawing.Point(875, 474);
            this.button_RemoveDevice.Name = "button_RemoveDevice";
            this.button_RemoveDevice.Size = new System.Drawing.Size(106, 83);
            this.button_RemoveDevice.TabIndex = 6;
            this.button_RemoveDevice.Text = "Удалить";
            this.button_RemoveDevice.UseVisualStyleBackColor = true;
            this.button_RemoveDevice.Click += new System.EventHandler(this.button_RemoveDevice_Click);
            // 
            // button_Disconnect
            // 
            this.button_Disconnect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Disconnect.Location = new System.Drawing.Point(193, 474);
            this.button_Disconnect.Name = "button_Disconnect";
            this.button_Disconnect.Size = new System.Drawing.Size(83, 83);
            this.button_Disconnect.TabIndex = 3;
            this.button_Disconnect.Text = "Отключить";
            this.button_Disconnect.UseVisualStyleBackColor = true;
            this.button_Disconnect.Visible = false;
            this.button_Disconnect.Click += new System.EventHandler(this.button_AddOrEdit2_Click);
            // 
            // button_AddDevice
            // 
            this.button_AddDevice.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_AddDevice.Location = new System.Drawing.Point(497, 474);
            this.button_AddDevice.Name = "button_AddDevice";
            this.button_AddDevice.Size = new System.Drawing.Size(187, 83);
            this.button_AddDevice.TabIndex = 4;
            this.button_AddDevice.Text = "Добавить";
            this.button_AddDevice.UseVisualStyleBackColor = true;
            this.button_AddDevice.Click += new System.EventHandler(this.button_AddOrEdit2_Click);
            // 
            // button_Connect
            // 
            this.button_Connect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Connect.Location = new System.Drawing.Point(3, 474);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new System.Drawing.Size(184, 83);
            this.button_Connect.TabIndex = 2;
            this.button_Connect.Text = "Подключить";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new System.EventHandler(this.button_Connect_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 6;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 190F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 89F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 193F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 185F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 112F));
            this.tableLayoutPanel1.Controls.Add(this.button_Connect, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_RemoveDevice, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_EditDevice, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_Disconnect, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.button_AddDevice, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.listView_AllConnectionsTable, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 84.28571F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15.71429F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(984, 560);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // listView_AllConnectionsTable
            // 
            this.listView_AllConnectionsTable.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.listView_AllConnectionsTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView_AllConnectionsTable.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Name,
            this.columnHeader_Device,
            this.columnHeader_Address,
            this.columnHeader_FWVer,
            this.columnHeader_LinkChannel,
            this.columnHeader_LastUsageDate,
            this.columnHeader_SN});
            this.tableLayoutPanel1.SetColumnSpan(this.listView_AllConnectionsTable, 6);
            this.listView_AllConnectionsTable.FullRowSelect = true;
            this.listView_AllConnectionsTable.GridLines = true;
            this.listView_AllConnectionsTable.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView_AllConnectionsTable.HideSelection = false;
            this.listView_AllConnectionsTable.LargeImageList = this.imageList64;
            this.listView_AllConnectionsTable.Location = new System.Drawing.Point(3, 3);
            this.listView_AllConnectionsTable.MultiSelect = false;
            this.listView_AllConnectionsTable.Name = "listView_AllConnectionsTable";
            this.listView_AllConnectionsTable.Size = new System.Drawing.Size(978, 465);
            this.listView_AllConnectionsTable.SmallImageList = this.imageList64;
            this.listView_AllConnectionsTable.TabIndex = 101;
            this.listView_AllConnectionsTable.TileSize = new System.Drawing.Size(325, 100);
            this.listView_AllConnectionsTable.UseCompatibleStateImageBehavior = false;
            this.listView_AllConnectionsTable.View = System.Windows.Forms.View.Tile;
            this.listView_AllConnectionsTable.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView1_ItemSelectionChanged);
            this.listView_AllConnectionsTable.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // columnHeader_Name
            // 
            this.columnHeader_Name.Text = "Наименование";
            this.columnHeader_Name.Width = 270;
            // 
            // columnHeader_Device
            // 
            this.columnHeader_Device.Text = "Прибор/устройство";
            this.columnHeader_Device.Width = 150;
            // 
            // columnHeader_Address
            // 
            this.columnHeader_Address.DisplayIndex = 3;
            this.columnHeader_Address.Text = "Адрес";
            this.columnHeader_Address.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeader_FWVer
            // 
            this.columnHeader_FWVer.DisplayIndex = 4;
            this.columnHeader_FWVer.Text = "Версия ПО";
            this.columnHeader_FWVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_FWVer.Width = 120;
            // 
            // columnHeader_LinkChannel
            // 
            this.columnHeader_LinkChannel.DisplayIndex = 2;
            this.columnHeader_LinkChannel.Text = "Канал связи";
            this.columnHeader_LinkChannel.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_LinkChannel.Width = 120;
            // 
            // columnHeader_LastUsageDate
            // 
            this.columnHeader_LastUsageDate.Text = "Посл. использ.";
            this.columnHeader_LastUsageDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_LastUsageDate.Width = 120;
            // 
            // columnHeader_SN
            // 
            this.columnHeader_SN.Text = "Заводской номер";
            this.columnHeader_SN.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader_SN.Width = 150;
            // 
            // imageList64
            // 
            this.imageList64.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList64.ImageSize = new System.Drawing.Size(64, 64);
            this.imageList64.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FormDeviceConnectDisconnect_v2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 582);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(1000, 616);
            this.Name = "FormDeviceConnectDisconnect_v2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Подключиться к прибору";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDeviceConnectDisconnect_FormClosing);
            this.Load += new System.EventHandler(this.FormDeviceConnectDisconnect_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
