/*
 * Edits a TelteNexSoftSettings object that belongs to the root form, and switches this dialog's
 * captions between Russian and English. The root-taking constructor takes the settings object.
 * Load then builds two caption tables, copies settings into the controls and applies a locale. The
 * OK handler writes the controls back into that same object. Cancel skips the OK handler, so
 * settings are written only on OK, apart from a default skin object that Load may create.
 * ChangeLocale and the locale radio handler share m_CurrentLocaleId to skip relabelling when the
 * locale has not changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDELIX;

namespace VK_UTSW_Ver8
{
    internal partial class FormMainSettings : Form
    {
        private GALDELIX.Forms.IRootFormObject m_IRootFormObject = null;
        private VK_UTSW_Ver8.TelteNexSoftSettings m_MySettings = null;
        public bool NeedReloadDevicesList = false;
        public bool NeedChangeRoleOfOperator = false;

        GALDELIX.DataIO.SoftwareApplicationEnum m_swApplicable = GALDELIX.DataIO.SoftwareApplicationEnum.SWA_None;
        /// <summary>
        /// Locale whose captions the controls now show. ChangeLocale compares against it and
        /// updates it only after it has applied a table.
        /// </summary>
        int m_CurrentLocaleId;

        public FormMainSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A zero id means "system" and becomes LocaleId_SYS. Nothing happens when the new id
        /// matches the current one. Nothing happens either when the id matches neither Russian nor
        /// English, or when the tables are still null (before Load, or when there is no root
        /// object). The current id stays unchanged then, so a later call retries. If both checks
        /// match, English wins because it is tested second. The OK button and the RUS/ENG buttons
        /// keep their own captions.
        /// </summary>
        private void ChangeLocale(int newLocaleId)
        {
            if (newLocaleId == 0) newLocaleId = GALDELIX.Localization.LocaleId_SYS;

            if (!
                  GALDELIX.Localization.LocaleIsIdent(m_CurrentLocaleId, newLocaleId)
                )
            {
                Locale_Strings ls = null;
                if (GALDELIX.Localization.LocaleIsIdent(newLocaleId, GALDELIX.Localization.LocaleId_Rus)) ls = m_Locale_Rus_Strings;
                if (GALDELIX.Localization.LocaleIsIdent(newLocaleId, GALDELIX.Localization.LocaleId_Eng)) ls = m_Locale_Eng_Strings;
                if (ls != null)
                {
                  checkBoxAutoConnect.Text = ls.checkBoxAutoConnect_Text;
                  buttonSelectTypesOfDevices.Text = ls.buttonSelectTypesOfDevices_Text;
                  button_RoleOfOperator.Text = ls.button_RoleOfOperator_Text;
                  checkBoxLoadAdditionalSerialPortsInfo.Text = ls.checkBoxLoadAdditionalSerialPortsInfo_Text;
                  checkBoxUseReadAfterClick_OnStart.Text = ls.checkBoxUseReadAfterClick_OnStart_Text;
                  checkBoxClearVariablesValues_OnBeginRead.Text = ls.checkBoxClearVariablesValues_OnBeginRead_Text;
                  label1.Text = ls.label1_Text;
                  groupBox7.Text = ls.groupBox7_Text;
                  radioButton_LC_Win.Text = ls.radioButton_LC_Win_Text;
                  groupBox1.Text = ls.groupBox1_Text;
                  radioButton1.Text = ls.radioButton1_Text;
                  radioButton2.Text = ls.radioButton2_Text;
                  buttonCancel.Text = ls.buttonCancel_Text;

                  m_CurrentLocaleId = newLocaleId;
                }
            }
        }

        Locale_Strings m_Locale_Rus_Strings = null;
        Locale_Strings m_Locale_Eng_Strings = null;
        /// <summary>
        /// One caption per translated control. ChangeLocale copies each field onto the control with
        /// the matching name.
        /// </summary>
        class Locale_Strings
        {
          public string checkBoxAutoConnect_Text;
          public string buttonSelectTypesOfDevices_Text;
          public string button_RoleOfOperator_Text;
          public string checkBoxLoadAdditionalSerialPortsInfo_Text;
          public string checkBoxUseReadAfterClick_OnStart_Text;
          public string checkBoxClearVariablesValues_OnBeginRead_Text;
          public string label1_Text;
          public string groupBox7_Text;
          public string radioButton_LC_Win_Text;
          public string groupBox1_Text;
          public string radioButton1_Text;
          public string radioButton2_Text;
          public string buttonCancel_Text;
        }

        /// <summary>
        /// Chains to this() so the controls exist before the fields are set.
        /// </summary>
        public FormMainSettings(GALDELIX.Forms.IRootFormObject _RootFormObject)
              : this()
        {
            this.m_IRootFormObject = _RootFormObject;

            // The root's settings must be a TelteNexSoftSettings, or this cast throws
            // InvalidCastException.
            this.m_MySettings = (VK_UTSW_Ver8.TelteNexSoftSettings)_RootFormObject.MySettings;
            // Copy of the enum value at construction time. Later changes to LastApplicable do not
            // reach it.
            this.m_swApplicable = this.m_MySettings.LastApplicable;

            // Designer captions are Russian, so the form starts out marked as Russian. This makes
            // a request for Russian a no-op.
            m_CurrentLocaleId = GALDELIX.Localization.LocaleId_Rus;
        }

        private void FormMainSettings_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, where no settings object is available.
            if (this.DesignMode) return;

            groupBox7.Visible = false;

            if (m_IRootFormObject != null)
            {
              m_Locale_Rus_Strings = new Locale_Strings()
              {
                checkBoxAutoConnect_Text = checkBoxAutoConnect.Text,
                buttonSelectTypesOfDevices_Text = buttonSelectTypesOfDevices.Text,
                button_RoleOfOperator_Text = button_RoleOfOperator.Text,
                checkBoxLoadAdditionalSerialPortsInfo_Text = checkBoxLoadAdditionalSerialPortsInfo.Text,
                checkBoxUseReadAfterClick_OnStart_Text = checkBoxUseReadAfterClick_OnStart.Text,
                checkBoxClearVariablesValues_OnBeginRead_Text = checkBoxClearVariablesValues_OnBeginRead.Text,
                label1_Text = label1.Text,
                groupBox7_Text = groupBox7.Text,
                radioButton_LC_Win_Text = radioButton_LC_Win.Text,
                groupBox1_Text = groupBox1.Text,
                radioButton1_Text = radioButton1.Text,
                radioButton2_Text = radioButton2.Text,
                buttonCancel_Text = buttonCancel.Text,
              };
              m_Locale_Eng_Strings = new Locale_Strings()
              {
                checkBoxAutoConnect_Text = "Connect to the device automatically when the program starts",
                buttonSelectTypesOfDevices_Text = "Available devices",
                button_RoleOfOperator_Text = "The role of the operator",
                checkBoxLoadAdditionalSerialPortsInfo_Text = "Load additional information about COM ports (may cause SOFTWARE to freeze!)",
                checkBoxUseReadAfterClick_OnStart_Text = "Activate at the start of the ability to read parameters when choosing",
                checkBoxClearVariablesValues_OnBeginRead_Text = "Clear the value of the variable at the beginning of reading",
                label1_Text = "The number of lost packets to the state of \"Unstable polling\"",
                groupBox7_Text = "Localization",
                radioButton_LC_Win_Text = "System",
                groupBox1_Text = "Passwords",
                radioButton1_Text = "Do not remember (password prompt if necessary)",
                radioButton2_Text = "Remember before disconnecting",
                buttonCancel_Text = "Cancel",
              };

              ChangeLocale(GALDELIX.Localization.CurrentLocale.LCID);
            }

            checkBoxAutoConnect.Checked = m_MySettings.ConnectToLastDeviceAfterLoading;

            buttonSelectTypesOfDevices.Enabled = false;
            buttonSelectTypesOfDevices.Visible = false;
            buttonSelectTypesOfDevices.Enabled = false;
            buttonSelectTypesOfDevices.Visible = false;

            button_RoleOfOperator.Visible = false;
            button_RoleOfOperator.Enabled = false;

            checkBoxLoadAdditionalSerialPortsInfo.Checked = m_MySettings.LoadAdditionalSerialPortsInfo;
            checkBoxUseReadAfterClick_OnStart.Checked = m_MySettings.s_ParamsView.UseReadParamsAfterClick;
            checkBoxClearVariablesValues_OnBeginRead.Checked = m_MySettings.s_ParamsView.ClearVariablesValues_OnBeginRead;


            // Assigning a value outside Minimum..Maximum (1..9) to NumericUpDown.Value throws, so
            // the stored count is clamped first. For example, 0 shows as 1 and 15 shows as 9.
            // Pressing OK then saves the clamped value.
            if (m_MySettings.NoAnswersForYellowState < numericUpDown1.Minimum)
                numericUpDown1.Value = numericUpDown1.Minimum;
            else if (m_MySettings.NoAnswersForYellowState > numericUpDown1.Maximum)
                numericUpDown1.Value = numericUpDown1.Maximum;
            else
                numericUpDown1.Value = m_MySettings.NoAnswersForYellowState;

            if (m_MySettings.FormsSkinSettings == null) m_MySettings.FormsSkinSettings = new GALDELIX.Forms.ProgramFormsSkin();

            if (m_MySettings.FormsSkinSettingsEnabled)
            {
                this.BackColor = m_MySettings.FormsSkinSettings.MainForm_BackColor;
            }

            switch (m_MySettings.PasswordCacheMode)
            {
                case GALDELIX.Forms.PasswordCacheModeEnum.NoCache: radioButton1.Checked = true; break;
                case GALDELIX.Forms.PasswordCacheModeEnum.DoEndSession: radioButton2.Checked = true; break;
            }

            // Checking a button raises radioButton_LC_X_CheckedChanged, which relabels the form to
            // the saved locale. If LocaleID matches none of these three, no button is checked.
            // Pressing OK then stores 0.
            if (m_MySettings.LocaleID == 0) radioButton_LC_Win.Checked = true;
            if (m_MySettings.LocaleID == GALDELIX.Localization.LocaleId_Rus) radioButton_LC_RUS.Checked = true;
            if (m_MySettings.LocaleID == GALDELIX.Localization.LocaleId_Eng) radioButton_LC_ENG.Checked = true;


            textBox_HostNameQRCode.Text = m_MySettings.HostName_QRCode;
        }

        /// <summary>
        /// Writes each control back into the shared settings object.
        /// </summary>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            m_MySettings.ConnectToLastDeviceAfterLoading = checkBoxAutoConnect.Checked;

            m_MySettings.LoadAdditionalSerialPortsInfo = checkBoxLoadAdditionalSerialPortsInfo.Checked;

            m_MySettings.s_ParamsView.UseReadParamsAfterClick = checkBoxUseReadAfterClick_OnStart.Checked;
            m_MySettings.s_ParamsView.ClearVariablesValues_OnBeginRead = checkBoxClearVariablesValues_OnBeginRead.Checked;

            m_MySettings.NoAnswersForYellowState = (int)numericUpDown1.Value;

            // With neither radio checked, PasswordCacheMode keeps its previous value.
            if (radioButton1.Checked)
                m_MySettings.PasswordCacheMode = GALDELIX.Forms.PasswordCacheModeEnum.NoCache;
            else if (radioButton2.Checked)
                m_MySettings.PasswordCacheMode = GALDELIX.Forms.PasswordCacheModeEnum.DoEndSession;

            // Defaults to 0 (system). For example, if Win is checked or nothing is checked, 0 is
            // stored. If RUS is checked, LocaleId_Rus overrides it.
            m_MySettings.LocaleID = 0;
            if (radioButton_LC_RUS.Checked) m_MySettings.LocaleID = GALDELIX.Localization.LocaleId_Rus;
            if (radioButton_LC_ENG.Checked) m_MySettings.LocaleID = GALDELIX.Localization.LocaleId_Eng;

            // Stored as typed, including an empty string.
            m_MySettings.HostName_QRCode = textBox_HostNameQRCode.Text;


            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The sender must be a Control. The dialog opens on the sender's current BackColor, and
        /// the chosen colour is applied only when the dialog returns OK.
        /// </summary>
        private void buttonChangeColor_Click(object sender, EventArgs e)
        {
            Control c = (Control)sender;

            colorDialog1.AllowFullOpen = true;
            colorDialog1.AnyColor = true;
            colorDialog1.FullOpen = true;

            colorDialog1.Color = c.BackColor;
            if (colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                c.BackColor = colorDialog1.Color;
            }
        }

        private void checkBoxUserColorSchemeEnabled_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void button6_Click(object sender, EventArgs e)
        {
        }

        private void button_RoleOfOperator_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shared by all three locale buttons. Switching selection raises the event for both the
        /// unchecked and the checked button. The Checked test makes ChangeLocale run once, for the
        /// newly checked one. A locale picked here changes only the captions. It reaches the
        /// settings only on OK.
        /// </summary>
        private void radioButton_LC_X_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked)
            {
                // Starts from the current locale, so a sender that is none of the three buttons
                // requests the locale already shown.
                int newLocaleId = m_CurrentLocaleId;
                if (sender == radioButton_LC_Win) newLocaleId = GALDELIX.Localization.LocaleId_SYS;
                if (sender == radioButton_LC_ENG) newLocaleId = GALDELIX.Localization.LocaleId_Eng;
                if (sender == radioButton_LC_RUS) newLocaleId = GALDELIX.Localization.LocaleId_Rus;

                ChangeLocale(newLocaleId);
            }
        }
    }
}
