/*
 * Drives the main window's reaction to connection, device and tool events: it shuts down the
 * channel, opens single-instance helper windows, and loads or unloads a slave device's views. When
 * a device is loaded, the primary device fills the parameter, trend, archive, header and tool-menu
 * areas, while secondary devices only get their parameter view and have their periodic polling
 * switched off. Unloading reverses this and clears the primary-device reference. The header strip
 * keeps a two-row label grid that is bound to the device's auto-update variables, so refresh code
 * can reach each variable's labels through its Tag_1 and Tag_2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GALDELIX;
using GALDELIX.DataIO;
using GALDELIX.DataIO.SlaveDevices.BP20Uni;
using GALDELIX.Forms;
using GALDELIX.Forms.GasPropsCalcs;
using GALDELIX.DataIO.SlaveDevices.Grands;
using GALDELIX.DataIO.SlaveDevices.PS;

namespace VK_UTSW_Ver8
{
	internal partial class FormMain : Form, IRootFormObject
	{
		private void ToolStripMenuItem_Disconnect_Click(object sender, EventArgs e)
		{
			// Stored passwords are dropped whenever disconnect is chosen, even if the channel
			// turns out not to be active.
			m_GlobalMainFormCache.PasswordsCache.Clear();
			ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
			// Disconnect proceeds if the channel is ready or is in any state where a connection
			// attempt or error is still pending; otherwise the user is told the channel is not in
			// use.
			if (m_PacketSheduler.M_ChannelReady ||
				m_PacketSheduler.M_IOChannelState==ConnectionStateEnum.WaitConnection||
				m_PacketSheduler.M_IOChannelState==ConnectionStateEnum.Connecting||
				m_PacketSheduler.M_IOChannelState==ConnectionStateEnum.ReConnecting||
				m_PacketSheduler.M_IOChannelState==ConnectionStateEnum.IOError)
			{
				// The background worker runs the actual disconnect, so a second request while it
				// is busy is refused.
				if (backgroundWorker1.IsBusy)
				{
					MessageBox.Show("Операция уже выполняется");
					return;
				}
				HPTask_WriteVariablesList hpt_wvl = null;
				// Looks for the first BP20Uni or GrandUni device on a non-serial channel that can
				// be sent a close request; the loop stops at the first such device, so at most one
				// write task is built.
				if (m_SlaveDevicesList.Count > 0)
				{
					for (int i = 0; i < m_SlaveDevicesList.Count; i++)
					{
						IOChannelType type = m_SlaveDevicesList[i].GetChannelType();
						if (m_SlaveDevicesList[i] is Device_BP20Uni)
						{
							Device_BP20Uni sd_bp20 = (Device_BP20Uni)m_SlaveDevicesList[i];
							if ((type != IOChannelType.SerialPort_RS232) && (type != IOChannelType.SerialPort_RS422))
							{
								// Both registers are needed, because the acknowledge and close
								// values are written together in one list.
								if ((sd_bp20.m_Reg_AckReceivedMessage != null) &&
									(sd_bp20.m_Reg_CloseConnection != null))
								{
									hpt_wvl = new HPTask_WriteVariablesList(sd_bp20,
										new List<KeyValuePair<ASlaveVariable, object>>()
										{
											new KeyValuePair<ASlaveVariable, object>(
												sd_bp20.m_Reg_AckReceivedMessage,(ushort)21930),
											new KeyValuePair<ASlaveVariable, object>(
												sd_bp20.m_Reg_CloseConnection,(ushort)43605),
										}, null, null, null, null);
									break;
								}
							}
						}
						if (m_SlaveDevicesList[i] is Device_GrandUni)
						{
							Device_GrandUni sd_bp20 = (Device_GrandUni)m_SlaveDevicesList[i];
							if ((type != IOChannelType.SerialPort_RS232) && (type != IOChannelType.SerialPort_RS422))
							{
								if (sd_bp20.m_Reg_CloseSessionAndConnection != null)
								{
									object tempWrValue;
									// The value to write is taken from entry 1 of the register's
									// value map and formatted into tempWrValue; if that fails, the
									// loop ends and no close request is sent.
									if (!sd_bp20.m_Reg_CloseSessionAndConnection.TryLoadFormattedValueAndWriteToBuf(sd_bp20.m_Reg_CloseSessionAndConnection.ValuesMap.Values[1], null, 0, out tempWrValue))
									{
										break;
									}
									hpt_wvl = new HPTask_WriteVariablesList(sd_bp20,
										new List<KeyValuePair<ASlaveVariable, object>>()
										{
											new KeyValuePair<ASlaveVariable, object>(
												sd_bp20.m_Reg_CloseSessionAndConnection,
												tempWrValue),
										}, null, null, null, null);
									break;
								}
							}
						}
					}
				}
				// When a close request was built, it is started and the UI thread then waits one
				// second before the background disconnect begins.
				if (hpt_wvl != null)
				{
					hpt_wvl.Start();
					Thread.Sleep(1000);
				}
				// The menu item is disabled and the form repainted at once, so the user sees the
				// change before the worker starts; the sender is passed on to the worker.
				tsmi.Enabled = false;
				this.Invalidate();
				this.Update();
				backgroundWorker1.RunWorkerAsync(sender);
			}
			else
			{
				MessageBox.Show("Канал связи не задействован");
			}
		}

		private void ToolStripMenuItem_TcpGateway_Click(object sender, EventArgs e)
		{
			// A form that has been closed is disposed, so the cached reference is dropped and a
			// new instance is created below.
			if (m_TcpGatewayForm != null)
			{
				if (m_TcpGatewayForm.Disposing || m_TcpGatewayForm.IsDisposed)
				{
					m_TcpGatewayForm = null;
				}
			}
			if (m_TcpGatewayForm == null)
			{
				// The third argument is true only when called with null EventArgs, which happens
				// in ApplyMySettings on autostart rather than from a menu click.
				m_TcpGatewayForm = new Form_TcpGatewayControl(m_PacketSheduler, m_MySettings, e == null);
				m_TcpGatewayForm.Show();
			}
			else
			{
				if (m_TcpGatewayForm.WindowState == FormWindowState.Minimized)
				{
					m_TcpGatewayForm.WindowState = FormWindowState.Normal;
				}
				m_TcpGatewayForm.BringToFront();
			}
		}

		private void ToolStripMenuItem_ShowIOForm_Click(object sender, EventArgs e)
		{
			// Keeps a single IO-operations window: a live one is restored and raised, and a
			// disposed one is replaced by a new instance.
			if (m_FormViewIOOperations != null)
			{
				if (m_FormViewIOOperations.Disposing || m_FormViewIOOperations.IsDisposed)
				{
					m_FormViewIOOperations = null;
				}
				else
				{
					if (m_FormViewIOOperations.WindowState == FormWindowState.Minimized)
					{
						m_FormViewIOOperations.WindowState = FormWindowState.Normal;
					}
					m_FormViewIOOperations.BringToFront();
				}
			}
			if (m_FormViewIOOperations == null)
			{
				m_FormViewIOOperations = new FormViewIOOperations();
				m_FormViewIOOperations.Show();
			}
		}

		private void ToolStripMenuItem_Calculator_Click(object sender, EventArgs e)
		{
			if (m_GasCalcForm != null)
			{
				if (m_GasCalcForm.Disposing || m_GasCalcForm.IsDisposed)
				{
					m_GasCalcForm.Dispose();
					m_GasCalcForm = null;
				}
			}
			if (m_GasCalcForm == null)
			{
				m_GasCalcForm = new Form_SoundSpeedCalculators();
				m_GasCalcForm.Show();
			}
			else
			{
				if (m_GasCalcForm.WindowState == FormWindowState.Minimized)
				{
					m_GasCalcForm.WindowState = FormWindowState.Normal;
				}
				m_GasCalcForm.BringToFront();
			}
		}

		/// <summary>
		/// Opens a device tool window described by the menu item's SlaveDeviceSpecialInstruments
		/// tag; a non-modal tool is reused if one of the same type is already open, and a modal
		/// tool is created anew on every click.
		/// </summary>
		internal void ToolStripMenuItem_DeviceTuningForms_Click(object sender, EventArgs e)
		{
			Form child = null;
			Form cached_child = null;
			ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
			SlaveDeviceSpecialInstruments si = tsmi.Tag as SlaveDeviceSpecialInstruments;
			if (si != null)
			{
				// Walks backwards so disposed forms can be removed from the list without skipping
				// entries; the list is searched by type name only for non-modal tools.
				for (int i = m_NotDialogsTuningFormList.Count - 1; i >= 0; i--)
				{
					if (m_NotDialogsTuningFormList[i].IsDisposed)
					{
						m_NotDialogsTuningFormList.RemoveAt(i);
					}
					else
					{
						if (!si.FormAttribute.IsModal)
						{
							if (m_NotDialogsTuningFormList[i].GetType().Name == si.FormType.Name)
							{
								cached_child = m_NotDialogsTuningFormList[i];
								break;
							}
						}
					}
				}
				if (cached_child != null)
				{
					if (cached_child.IsDisposed)
					{
						cached_child = null;
					}
				}
				// An already open instance is restored and focused instead of creating a second
				// one; child stays null in this case, so nothing is shown below.
				if (cached_child != null)
				{
					if (cached_child.WindowState == FormWindowState.Minimized)
					{
						cached_child.WindowState = FormWindowState.Normal;
					}
					cached_child.BringToFront();
					cached_child.Focus();
				}
				else
				{
					ConstructorInfo ci;
					// The tool form is created by reflection: first through a constructor taking
					// the primary device, and if none exists, through one taking the whole device
					// list.
					ci = si.FormType.GetConstructor(new Type[] { typeof(SoftwareApplicationEnum), typeof(SlaveDevice_v3) });
					if (ci != null)
					{
						child = ci.Invoke(new object[] { m_swApplicable, m_PrimarySlaveDevice }) as Form;
					}
					else
					{
						ci = si.FormType.GetConstructor(new Type[] { typeof(SoftwareApplicationEnum), typeof(List<SlaveDevice_v3>) });
						if (ci != null)
							child = ci.Invoke(new object[] { m_swApplicable, m_SlaveDevicesList }) as Form;
					}
				}
				// A modal tool is shown as a dialog and disposed when it closes; a non-modal one
				// is tracked in m_NotDialogsTuningFormList so that RemoveSlaveDeviceProperties can
				// close it later.
				if (child != null)
				{
					child.Owner = this;
					if (si.FormAttribute.IsModal)
					{
						child.ShowDialog();
						child.Dispose();
						return;
					}
					else
					{
						toolStripButton_BridgeControl.Visible = false;
						child.Show();
						m_NotDialogsTuningFormList.Add(child);
						return;
					}
				}
				else if (cached_child == null)
				{
					MessageBox.Show("Ошибка запуска инструмента");
					tsmi.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Toggles the modem worker: a running worker is stopped and its status display cleared,
		/// and an idle one is started only when modem connection settings exist.
		/// </summary>
		private void ToolStripMenuItem_ModemConnectDisconnect_Click(object sender, EventArgs e)
		{
			if (m_ATModemWorker.IsWorking)
			{
				m_ModemMonitorInfoLast = null;
				if (m_ModemMonitor != null)
				{
					if (!m_ModemMonitor.IsDisposed)
					{
						m_ModemMonitor.UpdateInfo(null);
					}
				}
				toolStripStatusLabel_ModemSigLevel.Text = null;
				toolStripStatusLabel_ModemSigLevel.Visible = false;
				Cursor cursor_save = this.Cursor;
				// The wait cursor and the forced repaint make the stop visible, because StopWorker
				// and the following half-second sleep block the UI thread.
				this.Cursor = Cursors.WaitCursor;
				UpdateToolStripStatusLabel("Останов модуля связи с модемом", false);
				this.Invalidate();
				this.Update();
				m_ATModemWorker.StopWorker();
				Thread.Sleep(500);
				this.Cursor = cursor_save;
				toolStripStatusLabel_CurState.Text = null;
				this.Invalidate();
				this.Update();
			}
			else
			{
				if (m_MySettings.ModemConnectionInfo != null)
				{
					m_ATModemWorker.StartWorker(m_MySettings.ModemConnectionInfo);
				}
			}
		}
		
		/// <summary>
		/// Pushes the loaded settings into the child controls and, when asked, rebuilds the
		/// supported device type list for the configured device family.
		/// </summary>
		private void ApplyMySettings(bool _needReloadDevicesList)
		{
			if (m_MySettings.s_ParamsView == null)
			{
				m_MySettings.s_ParamsView = new DeviceParametersViewSettings();
			}
			m_MySettings.s_ParamsView.LastApplicable = m_MySettings.LastApplicable;
			if (_needReloadDevicesList)
			{
				S_SupportedSlaveDevices = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(m_MySettings.UsedDevicesFamily);
			}
			userControl_DeviceParameters1.UpdateMyAppSettings(m_GlobalMainFormCache,
					m_MySettings.s_ParamsView);
			userControl_Trends_New1.UpdateMyAppSettings(m_MySettings);
			userControl_AccData1.UpdateMyAppSettings(m_MySettings);
			userControl_ViewDataArch1.SetUserControlSettings(m_MySettings.FormSettings_ViewDataArch);
			// The TCP gateway window opens automatically only if autostart is set and a positive
			// port was saved.
			if (m_MySettings.TcpGateway_Autostart && m_MySettings.TcpGateway_LastPort > 0)
			{
				ToolStripMenuItem_TcpGateway_Click(ToolStripMenuItem_TcpGateway, null);
			}
			// A stored LocaleID of 0 means the system locale is used; the locale is switched only
			// if it differs from the current one, and OnLocaleChanged runs only when the switch
			// succeeds.
			int startup_lcid = m_MySettings.LocaleID;
			if (startup_lcid == 0)
			{
				startup_lcid = Localization_1.LocaleId_SYS;
			}
			if (Localization_1.CurrentLocale.LCID != startup_lcid)
			{
				if (Localization_1.ChangeLocale(startup_lcid, null))
				{
					OnLocaleChanged(Localization_1.CurrentLocale.LCID,
						Localization_1.CurrentLocale);
				}
			}
		}
		/// <summary>
		/// Builds the title as base name, three-part assembly version, applicable-software text
		/// and, when there is a primary device, its name and map version, for example "&lt;base&gt;
		/// v.8.1.2 (&lt;app&gt;): &lt;device&gt;[FW &lt;map&gt;]".
		/// </summary>
		private void UpdateFormName()
		{
			// The title is left unchanged when both m_low1024 and m_HideSystemBorder are set.
			if (m_low1024 && m_HideSystemBorder)
			{
				return;
			}
			string dname = m_PrimarySlaveDevice != null
					? string.Format(": {0}[FW {1}]",
					m_PrimarySlaveDevice.DeviceName,
					m_PrimarySlaveDevice.UsedMapOfParamsVersion)
					: string.Empty;
			string addName = m_MyBaseName
				+ " v." + Assembly.GetExecutingAssembly().GetName().Version.ToString(3)
				+ " (" + GetApplicableStr(m_swApplicable) + ")" + dname;
			this.Text = addName;
		}

		internal void AddSecondaryDeviceToSheduler(SlaveDevice_v3 secSlaveDev)
		{
			m_PacketSheduler.AddSlaveDevice_Begin(secSlaveDev, null);
		}
		internal void RemoveSecondaryDeviceFromSheduler(SlaveDevice_v3 secSlaveDev)
		{
			m_PacketSheduler.RemoveSlaveDevice_Begin(secSlaveDev);
		}

		/// <summary>
		/// Adds or removes the tab pages and toolbar buttons a device supplies for its own views;
		/// the v3 interface takes precedence, and v2 is checked only when v3 is absent.
		/// </summary>
		private void Apply_SpecificVisualizations(SlaveDevice_v3 myDevice, bool isLoad)
		{
			ISpecificVisualizations_v3 si_v3 = myDevice as ISpecificVisualizations_v3;
			ISpecificVisualizations_v2 si_v2 = null;
			if (si_v3 == null)
			{
				si_v2 = myDevice as ISpecificVisualizations_v2;
			}
			if (si_v3 == null && si_v2 == null)
			{
				return;
			}
			tabControl1.SuspendLayout();
			if (isLoad)
			{
				IList<DeviceSpecialFormContainer> formsList = null;
				if (si_v3 != null)
				{
					formsList = si_v3.CreateAndGetCustomControls();
				}
				else if (si_v2 != null)
				{
					formsList = si_v2.CreateAndGetCustomControls();
				}
				// Pages are tagged with the device and buttons are tagged with their page; the
				// removal branch relies on both tags to find what to delete.
				List<TabPage> added_pages = new List<TabPage>();
				if (formsList != null && formsList.Count != 0)
				{
					for (int i = 0; i < formsList.Count; i++)
					{
						UserControl ctrl = formsList[i].MyUserControl;
						if (ctrl != null)
						{
							TabPage ctrl_tp = new TabPage();
							ctrl_tp.SuspendLayout();
							ctrl_tp.Controls.Add(ctrl);
							ctrl_tp.Padding = new System.Windows.Forms.Padding(3);
							ctrl_tp.Size = new System.Drawing.Size(
								1006, 486);
							ctrl_tp.TabIndex = tabControl1.TabPages.Count;
							ctrl_tp.Name = "Page_" + ctrl.Name;
							ctrl_tp.Text = formsList[i].MyUserControlName;
							ctrl_tp.UseVisualStyleBackColor = true;
							ctrl_tp.Tag = myDevice;
							ctrl_tp.ResumeLayout();
							tabControl1.TabPages.Add(ctrl_tp);
							added_pages.Add(ctrl_tp);
							if (imageList_TabPages.Images.ContainsKey("Circle-apply-icon_x24.png"))
							{
								ctrl_tp.ImageKey = "Circle-apply-icon_x24.png";
							}
							ctrl.Location = new System.Drawing.Point(5, 5);
							// The control is first sized to the data-accumulation control's
							// minimum size, then docked to fill the page.
							ctrl.Size = userControl_AccData1.MinimumSize;
							ctrl.TabIndex = 1;
							ctrl.Dock = DockStyle.Fill;
							if (formsList[i].MyIconImage_48 != null)
							{
								ToolStripButton tsb = new ToolStripButton(
									formsList[i].MyIconImage_48);
								tsb.DisplayStyle = ToolStripItemDisplayStyle.Image;
								tsb.ImageScaling = ToolStripItemImageScaling.None;
								tsb.ImageTransparentColor = System.Drawing.Color.Magenta;
								tsb.Name = "ToolStripButton_" + ctrl_tp.Name;
								tsb.AutoSize = true;
								tsb.Text = formsList[i].MyUserControlName;
								tsb.TextImageRelation = TextImageRelation.Overlay;
								tsb.AutoToolTip = true;
								tsb.Tag = ctrl_tp;
								tsb.Click += new EventHandler(ToolButtons_Click);
								toolStrip1.Items.Add(tsb);
							}
						}
					}
					// Auto-update of the device's user-form variables stays on only when the
					// setting allows it and one of the new pages is the selected tab.
					bool needUpdate = added_pages.Contains(tabControl1.SelectedTab);
					myDevice.auto_UserFormVariables.UpdateEnabled =
						m_MySettings.AutoUpdateSpecialControls_Enabled & needUpdate;
				}
			}
			else
			{
				// The index advances only when no page is removed, because RemoveAt shifts the
				// following pages down; the inner toolbar loop uses the same pattern.
				for (int i = 0; i < tabControl1.TabPages.Count; )
				{
					TabPage page = tabControl1.TabPages[i];
					if (page.Tag == myDevice)
					{
						for (int j = 0; j < toolStrip1.Items.Count; )
						{
							if (page == toolStrip1.Items[j].Tag)
							{
								ToolStripItem tsi = toolStrip1.Items[j];
								toolStrip1.Items.RemoveAt(j);
								tsi.Dispose();
							}
							else
							{
								j++;
							}
						}
						tabControl1.TabPages.RemoveAt(i);
						// The device's controls are closed and disposed once for each removed
						// page, and then the page itself is disposed.
						if (si_v3 != null)
						{
							si_v3.Process_CloseAndDisposeControls();
						}
						if (si_v2 != null)
						{
							si_v2.Process_CloseAndDisposeControls();
						}
						page.Dispose();
					}
					else
					{
						i++;
					}
				}
			}
			tabControl1.ResumeLayout(true);
			this.Invalidate();
			this.Update();
		}

		/// <summary>
		/// A device counts as primary when no primary is set yet or when it already is the primary;
		/// hidden devices get only the toolbar visibility refresh at the end.
		/// </summary>
		private void LoadSlaveDeviceProperties(SlaveDevice_v3 slaveDev)
		{
			if (slaveDev != null)
			{
				// Спец. контрол или нет
				bool isMainSlave = (m_PrimarySlaveDevice == null)
					|| (slaveDev == m_PrimarySlaveDevice);
				if (!slaveDev.IsHidden)
				{
					UpdateFormName();
					// Загрузка параметров контроллера (любого)
					userControl_DeviceParameters1.LoadSlaveDevice_New(slaveDev, null);
					if (slaveDev is IGetOscillogramm)
					{
						LoadOscilogramms(slaveDev, true);
					}
					if (!isMainSlave)
					{
						// Приём для спец.страниц, останов переодопроса общих данных
						slaveDev.auto_DataTableVariables.UpdateEnabled = false;
						slaveDev.auto_HeaderVariables.UpdateEnabled = false;
						slaveDev.auto_TrendsVariables.UpdateEnabled = false;
						slaveDev.auto_UserFormVariables.UpdateEnabled = false;
					}
					else
					{
						// Первичный контроллер
						m_PrimarySlaveDevice = slaveDev;
						bool hasWriteMode;
						bool needReport = m_PrimarySlaveDevice.GetIdentifierOfSettingsDB_Text(out hasWriteMode) != null;
						// The settings-database menu items are shown when the device reports an
						// identifier for its settings database or a write mode.
						toolStripMenuItem2.Visible = ToolStripMenuItem_SettingsDB.Visible = needReport || hasWriteMode;
						сменаПароляToolStripMenuItem.Visible = m_PrimarySlaveDevice is Device_BP20Uni ||
							m_PrimarySlaveDevice is Device_PS_Uni;
						// For GrandUni the password-change item depends only on whether the device
						// holds a password hash, which overrides the type check above.
						if (m_PrimarySlaveDevice is Device_GrandUni)
						{
							Device_GrandUni bs = (Device_GrandUni)m_PrimarySlaveDevice;
							сменаПароляToolStripMenuItem.Visible = bs.m_PasswordHash != null;
						}
						userControl_Trends_New1.LoadSlaveDeviceParams(slaveDev);
						userControl_AccData1.LoadSlaveDeviceParams(slaveDev);
						Load_HeaderVariablesWithAutoUpdate(slaveDev);
						LoadArchInfo(slaveDev);
						LoadGasMixSupport(slaveDev);
						ToolStripMenuItem_Calculator.Visible = (slaveDev is IHasGasMix_v2);
						DeviceInfoX11_ToolStripMenuItem.Enabled =
							(slaveDev.MyFeaturesFlags & FeaturesFlagsEnum.HasDeviceInfoReport)
							== FeaturesFlagsEnum.HasDeviceInfoReport;
						// Removes every tools-menu item after toolStripSeparator6 so the previous
						// device's tools go away; nothing is removed when the separator is missing
						// or is the first item.
						int idxBeforeSeparator = инструментыToolStripMenuItem.HasDropDownItems 
							? инструментыToolStripMenuItem.DropDownItems.IndexOf(toolStripSeparator6) : -1;
						for (int i = idxBeforeSeparator+1; i < инструментыToolStripMenuItem.DropDownItems.Count;)
						{
							if (idxBeforeSeparator <= 0)
							{
								break;
							}
							инструментыToolStripMenuItem.DropDownItems.RemoveAt(i);
						}
						Apply_SpecificVisualizations(slaveDev, true);
						IList<SlaveDeviceSpecialInstruments> insruments = slaveDev.GetAvailableInstruments();
						if (insruments != null)
						{
							// Device tools are appended only when the separator exists; a null
							// entry becomes a separator, and the menu icon is decoded from the
							// attribute's byte array.
							if (idxBeforeSeparator >= 0)
							{
								for (int i = 0; i < insruments.Count; i++)
								{
									if (insruments[i] != null)
									{
										Image img = null;
										if (insruments[i].FormAttribute.MenuIcon != null)
										{
											img = Image.FromStream(new MemoryStream(
												insruments[i].FormAttribute.MenuIcon));
										}
										var tsi = инструментыToolStripMenuItem.DropDownItems.Add(
											insruments[i].FormAttribute.Name,
											img,
											ToolStripMenuItem_DeviceTuningForms_Click);
										tsi.AutoToolTip = false;
										tsi.ToolTipText = insruments[i].FormAttribute.ToolTip;
										tsi.Tag = insruments[i];
									}
									else
									{
										инструментыToolStripMenuItem.DropDownItems.Add(
											new ToolStripSeparator());
									}
								}
							}
						}
					}
				}
			}
			// Each toolbar button is shown only while its tab page is still in the tab control.
			toolStripButton_Params.Visible = tabControl1.Contains(tabPage_DeviceParams);
			toolStripButton_GasMix.Visible = tabControl1.Contains(tabPageGasMix);
			toolStripButton_Archives.Visible = tabControl1.Contains(tabPage_Archives);
			toolStripButton_Report.Visible = tabControl1.Contains(tabPage_Reports);
			toolStripButton_DataAcc.Visible = tabControl1.Contains(tabPageDataAcc);
			toolStripButton_Trends.Visible = tabControl1.Contains(tabPage_NewTrends);
		}

		/// <summary>
		/// isMainSlave is computed before the null check, so a null argument still reaches only the
		/// visibility refresh at the end.
		/// </summary>
		private void RemoveSlaveDeviceProperties(SlaveDevice_v3 slaveDev)
		{
			bool isMainSlave = (m_PrimarySlaveDevice == null) || (slaveDev == m_PrimarySlaveDevice);
			if (slaveDev != null)
			{
				if (slaveDev is IHasGasMix_v2)
				{
					UnloadGasMixSupport(slaveDev);
				}
				// Параметры контроллера
				userControl_DeviceParameters1.RemoveSlaveDevice_New(slaveDev);
				if (slaveDev is IGetOscillogramm)
				{
					LoadOscilogramms(slaveDev, false);
				}
				// Unloading the primary device closes all open non-modal tools, clears the trend,
				// accumulation, archive and header views, removes the device's own pages, disposes
				// the device if it supports that, and clears m_PrimarySlaveDevice.
				if (isMainSlave)
				{
					Load_HeaderVariablesWithAutoUpdate(null);
					ToolStripMenuItem_Calculator.Visible = false;
					for (int i = 0; i < m_NotDialogsTuningFormList.Count; i++)
					{
						if (!m_NotDialogsTuningFormList[i].IsDisposed)
						{
							m_NotDialogsTuningFormList[i].Close();
							m_NotDialogsTuningFormList[i].Dispose();
						}
					}
					m_NotDialogsTuningFormList.Clear();
					userControl_Trends_New1.LoadSlaveDeviceParams(null);
					userControl_AccData1.LoadSlaveDeviceParams(null);
					LoadArchInfo(null);
					ToolStripMenuItem_ShowAutoUpdateHeaderData.Enabled = false;
					Apply_SpecificVisualizations(slaveDev, false);
					if (slaveDev is IDisposable)
					{
						((IDisposable)slaveDev).Dispose();
					}
					m_PrimarySlaveDevice = null;
				}
			}
			toolStripButton_Params.Visible = tabControl1.Contains(tabPage_DeviceParams);
			toolStripButton_GasMix.Visible = tabControl1.Contains(tabPageGasMix);
			toolStripButton_Archives.Visible = tabControl1.Contains(tabPage_Archives);
			toolStripButton_DataAcc.Visible = tabControl1.Contains(tabPageDataAcc);
			toolStripButton_Trends.Visible = tabControl1.Contains(tabPage_NewTrends);
		}

		private void labels_HeaderValues_Click(object sender, EventArgs e)
		{
			Label lbl = sender as Label;
			if (lbl != null && lbl.Tag is ASlaveVariable)
			{
				ASlaveVariable tag_SlaveVarWithAU_Value = (ASlaveVariable)lbl.Tag;
				// For variables with a special editor, the variable's Name is set to its short
				// name and the editor is then shown as a dialog and disposed.
				if (tag_SlaveVarWithAU_Value.UseSpecialEditingControlForView == true)
				{
					Form form = tag_SlaveVarWithAU_Value.GetSpecialViewAndEditingControl(true);
					if (form != null)
					{
						tag_SlaveVarWithAU_Value.Name = tag_SlaveVarWithAU_Value.AutoUpdateOptions.ShortName;
						form.ShowDialog();
						form.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the header strip for a device, or clears it when the device is null or has no
		/// header variables; the device is stored in the panel's Tag.
		/// </summary>
		private void Load_HeaderVariablesWithAutoUpdate(SlaveDevice_v3 slaveDev)
		{
			tableLayoutPanel_HeaderWithData.Tag = slaveDev;
			headePanel_AUVariablesQuantity = 0;
			if (slaveDev != null && slaveDev.auto_HeaderVariables.VariablesList.Count != 0)
			{
				headePanel_AUVariablesQuantity = slaveDev.auto_HeaderVariables.VariablesList.Count;
				ToolStripMenuItem_ShowAutoUpdateHeaderData.Enabled = true;
				ToolStripMenuItem_ShowAutoUpdateHeaderData.Checked = m_MySettings.AutoUpdateHearedEnabled;
				toolStripMenuItem1.Checked = m_MySettings.AutoUpdateHearedEnabled;
				slaveDev.auto_HeaderVariables.UpdateEnabled = m_MySettings.AutoUpdateHearedEnabled;
				if (m_MySettings.AutoUpdateHeared_MS > 0)
				{
					slaveDev.auto_HeaderVariables.UpdatePeriod_MS = m_MySettings.AutoUpdateHeared_MS;
				}
				ToolStripMenuItem_ShowAutoUpdateHeaderData_Click(
					ToolStripMenuItem_ShowAutoUpdateHeaderData, EventArgs.Empty);
				// Only as many label columns as fit the form width are created, for example a
				// width of 1000 with 120-pixel columns gives 8 columns, so 12 variables get 8
				// label pairs.
				int colsWidth = auto_HeaderVariables_ColumnWidth;
				int colsQuant = this.Width / colsWidth;
				int labelsQuant = (slaveDev.auto_HeaderVariables.VariablesList.Count > colsQuant)
					? colsQuant : slaveDev.auto_HeaderVariables.VariablesList.Count;
				// Row 0 holds the name labels and row 1 the value labels, one column per visible
				// variable.
				OperationalVarsNamesAndValues = new Label[2, labelsQuant];
				ResizeHeaderVariables(slaveDev, labelsQuant);
				splitContainer1.Panel1Collapsed = !m_MySettings.AutoUpdateHearedEnabled;
				tableLayoutPanel_HeaderWithData.Invalidate();
				tableLayoutPanel_HeaderWithData.Update();
			}
			else
			{
				splitContainer1.Panel1Collapsed = true;
				ToolStripMenuItem_ShowAutoUpdateHeaderData.Checked = false;
				ClearAutoUpdateHeader();
			}
			// The menu item is enabled only while the label array exists, so it ends up disabled
			// after ClearAutoUpdateHeader.
			ToolStripMenuItem_ShowAutoUpdateHeaderData.Enabled = OperationalVarsNamesAndValues != null;
		}

		/// <summary>
		/// Removes all columns, labels and tooltips from the header panel, disposes each label in
		/// the grid and sets the grid to null.
		/// </summary>
		private void ClearAutoUpdateHeader()
		{
			tableLayoutPanel_HeaderWithData.SuspendLayout();
			tableLayoutPanel_HeaderWithData.ColumnStyles.Clear();
			tableLayoutPanel_HeaderWithData.Controls.Clear();
			tableLayoutPanel_HeaderWithData.ColumnCount = 0;
			toolTip1.RemoveAll();
			if (OperationalVarsNamesAndValues != null)
			{
				for (int i = 0; i < OperationalVarsNamesAndValues.GetLength(0); i++)
				{
					for (int j = 0; j < OperationalVarsNamesAndValues.GetLength(1); j++)
					{
						if (OperationalVarsNamesAndValues[i, j] != null)
						{
							OperationalVarsNamesAndValues[i, j].Dispose();
						}
					}
				}
				OperationalVarsNamesAndValues = null;
			}
			tableLayoutPanel_HeaderWithData.ResumeLayout(true);
		}

		/// <summary>
		/// Binds the label columns to a window of header variables starting at
		/// headePanel_CurOffset; Tag_1 and Tag_2 are cleared on every variable first, so only
		/// variables in view keep links to labels.
		/// </summary>
		private void SetHeaderNames(SlaveDevice_v3 slaveDev)
		{
			int localOffset = headePanel_CurOffset;
			for (int j = 0; j < slaveDev.auto_HeaderVariables.VariablesList.Count; j++)
			{
				slaveDev.auto_HeaderVariables.VariablesList[j].Tag_1 = null;
				slaveDev.auto_HeaderVariables.VariablesList[j].Tag_2 = null;
			}
			for (int i = 0; i < OperationalVarsNamesAndValues.GetLength(1); i++)
			{
				// Columns past the end of the list are hidden; for example, with offset 3, four
				// columns and five variables, columns 0 and 1 show variables 3 and 4, and columns
				// 2 and 3 are hidden.
				if ((i + localOffset) < slaveDev.auto_HeaderVariables.VariablesList.Count)
				{
					toolTip1.SetToolTip(OperationalVarsNamesAndValues[0, i],
						slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].Name);
					OperationalVarsNamesAndValues[0, i].Text =
						slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].AutoUpdateOptions.ShortName;
					OperationalVarsNamesAndValues[1, i].Tag =
						slaveDev.auto_HeaderVariables.VariablesList[i + localOffset];
					// Unloaded variables show an empty value instead of a formatted one.
					if (slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].IsLoaded)
					{
						OperationalVarsNamesAndValues[1, i].Text =
							slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].GetFormattedValue();
					}
					else
					{
						OperationalVarsNamesAndValues[1, i].ResetText();
					}
					// Tag_1 links a variable to its value label and Tag_2 to its name label.
					slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].Tag_1 = OperationalVarsNamesAndValues[1, i];
					slaveDev.auto_HeaderVariables.VariablesList[i + localOffset].Tag_2 = OperationalVarsNamesAndValues[0, i];
					OperationalVarsNamesAndValues[1, i].Visible = true;
					OperationalVarsNamesAndValues[0, i].Visible = true;
				}
				else
				{
					OperationalVarsNamesAndValues[1, i].Visible = false;
					OperationalVarsNamesAndValues[0, i].Visible = false;
				}
			}
		}
	}
}
