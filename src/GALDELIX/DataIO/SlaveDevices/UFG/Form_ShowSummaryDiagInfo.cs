/*
 * Shows one gas flow meter's diagnostic summary as status icons on labels and a coloured overall
 * result box. The load handler takes the icon images from the legend labels, groups the indicator
 * labels into arrays and then replays any data that arrived early. LoadInfo, which can run before
 * or after the form loads, reads one state per label from the container by numeric key.
 * SetLabel_DeviceState turns each state into an icon. Clear removes icons and legend counts when
 * both inputs are null.
 */
using System;
using System.Windows.Forms;
using GALDELIX.Forms.Devices.UFG;
using GALDELIX.DataIO.SlaveDevices;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Форма для вывода диагностической информации в визуализированном виде
    /// </summary>
    partial class Form_ShowSummaryDiagInfo : Form
    {
        /// <summary>
        /// Set at the end of the load handler; until then LoadInfo only stores its arguments,
        /// because the label arrays and images it needs do not exist yet.
        /// </summary>
        private bool m_IsLoaded;
        private IUfgDiagnosticData m_ufgDiagnosticData;
        private GALDELIX.Forms.Devices.UFG.UfgDiagDataContainer m_ufgDiagDataContainer;

        /// <summary>
        /// These seven images are copied from the legend labels at load time, so changing a legend
        /// label's image in the designer also changes every indicator that shows that state.
        /// </summary>
        System.Drawing.Image m_Image_SensorOn;
        System.Drawing.Image m_Image_SensorOff;
        System.Drawing.Image m_Image_SensorFail;
        System.Drawing.Image m_Image_ParamReady;
        System.Drawing.Image m_Image_ParamWarning;
        System.Drawing.Image m_Image_ParamAlarm;
        System.Drawing.Image m_Image_ParamUnavailable;
        /// <summary>
        /// Parallel to m_Labels_Summary_Text: index k of one array goes with index k of the other,
        /// so the two must keep the same length and order.
        /// </summary>
        Label[] m_Labels_Summary;
        string[] m_Labels_Summary_Text;
        Label[] m_FlowStateLabels;
        Label[] m_SensorsStateLabels;
        Label[] m_FlowSensorsStateLabels;
        Label[] m_DeviceStateLabels;

        /// <summary>
        /// Leading padding so the label text begins to the right of the image, which is drawn at
        /// the label's left edge.
        /// </summary>
        static private string S_SpacersBeforeImage = "        ";

        public Form_ShowSummaryDiagInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds each legend label as padding + base text, adding the label's Tag in parentheses
        /// when it holds an int; for example, Tag 3 on the first label yields the padding, the
        /// first base text and "(3)". A Tag that is null or not an int leaves the base text only.
        /// </summary>
        private void SetLabelsSummary()
        {
            for (int k1 = 0; k1 < m_Labels_Summary.Length; k1++)
            {
                string s1 = S_SpacersBeforeImage + m_Labels_Summary_Text[k1];
                if (m_Labels_Summary[k1].Tag is int)
                {
                    int n1 = (int)m_Labels_Summary[k1].Tag;
                    s1 += string.Format("({0})", n1);
                }
                m_Labels_Summary[k1].Text = s1;

            }
        }

        /// <summary>
        /// Picks the icon for a state. Any state not listed, including Undefined, keeps the
        /// unavailable icon.
        /// </summary>
        private void SetLabel_DeviceState(Label label, StateOfValueEnum state)
        {
            System.Drawing.Image im1 = m_Image_ParamUnavailable;
            switch (state)
            {
                case StateOfValueEnum.Alarm:
                    im1 = m_Image_ParamAlarm;
                    break;
                case StateOfValueEnum.Warning:
                    im1 = m_Image_ParamWarning;
                    break;
                case StateOfValueEnum.OK:
                    im1 = m_Image_ParamReady;
                    break;
                case StateOfValueEnum.Off:
                    im1 = m_Image_SensorOff;
                    break;
                case StateOfValueEnum.On:
                    im1 = m_Image_SensorOn;
                    break;
                case StateOfValueEnum.Fail:
                    im1 = m_Image_SensorFail;
                    break;
            }

            // Writes only when the icon actually changes, so repeated loads with the same state do
            // not redraw. The alarm label's text is switched in the same step, so its text always
            // matches its icon.
            if (label.Image != im1)
            {
                label.Image = im1;
                if (label_Device_Alarms == label)
                {
                    label.Text = (state == StateOfValueEnum.Fail) ? "Имеются активные тревоги!!!" : "Активные тревоги отсутствуют";
                }
            }
        }

        private void Form_ShowSummaryDiagInfo_Load(object sender, EventArgs e)
        {
            // In the designer the legend images and arrays are not needed, so loading stops here.
            if (DesignMode)
            {
                return;
            }
            m_Image_SensorOn = label_SensorOn.Image;
            m_Image_SensorOff = label_Sensor_Off.Image;
            m_Image_SensorFail = label_SensorAlarm.Image;
            m_Image_ParamReady = label_DeviceOK.Image;
            m_Image_ParamWarning = label_DeviceWarning.Image;
            m_Image_ParamAlarm = label_DeviceAlarm.Image;
            m_Image_ParamUnavailable = label_State_Undef.Image;

            // Array order sets the container keys read by LoadInfo: here index k reads key 10 + k,
            // so the third label is filled from key 12.
            m_FlowStateLabels = new Label[] {
                label_Flow_Swirl, label_Flow_Profile, label_Flow_Simmetry, label_Flow_Mean, label_Flow_Rays, label_FlowRate
            };

            m_SensorsStateLabels = new Label[] { label_SensPT_POn, label_SensPT_TOn, label_SensPT_TValue, label_SensPT_PValue };

            m_DeviceStateLabels = new Label[] {
                label_Device_Alarms, label_Device_Tmcu, label_Device_Umcu, label_Device_BatLev, label_Device_BatVoltage,
                label_Device_ROM, label_Device_StateOfZc
            };

            m_FlowSensorsStateLabels = new Label[] {
                label_SensSound_DeltaVs, label_SensSound_AGC, label_SensSound_SNR, label_SensSound_AllRaysOK,
                label_SensSound_NoErrors, label_SensSound_PiezoOK
                , label_CheckSound_OK
            };
            // Legend order: device OK, warning, alarm, then sensor off, on and fail. This must
            // match m_Labels_Summary_Text.
            m_Labels_Summary = new Label[] {label_DeviceOK, label_DeviceWarning, label_DeviceAlarm, label_Sensor_Off, label_SensorOn, label_SensorAlarm};
            m_Labels_Summary_Text = new string[] { "Норма ","Внимание ","Авария ","ОТКЛ ","ВКЛ ","СБОЙ " };
            SetLabelsSummary();

            label_Flow_Swirl.Image = m_Image_ParamReady;
            label_Flow_Profile.Image = m_Image_ParamWarning;
            label_Flow_Simmetry.Image = m_Image_ParamAlarm;
            label_Flow_Mean.Image = m_Image_ParamAlarm;
            label_Flow_Rays.Image = m_Image_ParamReady;


            // The flag is set before the replay so that LoadInfo takes its display branch instead
            // of storing the arguments again.
            m_IsLoaded = true;
            if (m_ufgDiagnosticData != null && m_ufgDiagDataContainer != null)
            {
                LoadInfo(m_ufgDiagnosticData, m_ufgDiagDataContainer);
            }
        }

        /// <summary>
        /// Each group is cleared only when its first label has an image, and the legend is redrawn
        /// only when its first label has a Tag. This avoids needless redraws when the form is
        /// already empty.
        /// </summary>
        private void Clear()
        {
            if (m_FlowStateLabels[0].Image != null)
            {
                for (int k1 = 0; k1 < m_FlowStateLabels.Length; k1++)
                {
                    m_FlowStateLabels[k1].Image = null;
                }
            }
            if (m_SensorsStateLabels[0].Image != null)
            {
                for (int k1 = 0; k1 < m_SensorsStateLabels.Length; k1++)
                {
                    m_SensorsStateLabels[k1].Image = null;
                }
            }
            if (m_DeviceStateLabels[0].Image != null)
            {
                for (int k1 = 0; k1 < m_DeviceStateLabels.Length; k1++)
                {
                    m_DeviceStateLabels[k1].Image = null;
                }
            }
            if (m_FlowSensorsStateLabels[0].Image != null)
            {
                for (int k1 = 0; k1 < m_FlowSensorsStateLabels.Length; k1++)
                {
                    m_FlowSensorsStateLabels[k1].Image = null;
                }
            }
            if (m_Labels_Summary[0].Tag != null)
            {
                for (int k1 = 0; k1 < m_Labels_Summary.Length; k1++)
                {
                    m_Labels_Summary[k1].Tag = null;
                }
                SetLabelsSummary();
            }
        }

        private void button_CLoseForm_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Callers may call this before the form is shown; the arguments are then kept and applied
        /// by the load handler. Passing null for both arguments clears the display.
        /// </summary>
        internal void LoadInfo(IUfgDiagnosticData ufgDiagnosticData, GALDELIX.Forms.Devices.UFG.UfgDiagDataContainer ufgDiagDataContainer)
        {
            if (m_IsLoaded)
            {
                // The sound-speed and gas-composition row is shown only when the data object is a
                // Device_BP20_UFG_Ep, including when both arguments are null.
                bool isBP20 = ufgDiagnosticData is Device_BP20_UFG_Ep;
                label_CheckSound_OK.Visible = isBP20 ;
                if (ufgDiagnosticData == null && ufgDiagDataContainer == null)
                {
                    Clear();
                    return;
                }

                int startIndex = 10;
                // Flow labels read keys 10 to 15. A missing entry leaves that label's current icon
                // in place.
                for (int k1 = 0; k1 < m_FlowStateLabels.Length; k1++)
                {
                    SingleValueProperties properties1 = ufgDiagDataContainer.GetSingleValueProps(k1 + startIndex);
                    if (properties1 != null)
                    {
                        SetLabel_DeviceState(m_FlowStateLabels[k1], properties1.StateOfValue);
                    }
                }

                startIndex = 20;
                for (int k1 = 0; k1 < m_SensorsStateLabels.Length; k1++)
                {
                    SingleValueProperties properties1 = ufgDiagDataContainer.GetSingleValueProps(k1 + startIndex);
                    if (properties1 != null)
                    {
                        SetLabel_DeviceState(m_SensorsStateLabels[k1], properties1.StateOfValue);
                    }
                }

                startIndex = 30;
                // The device group is the only one in which a missing entry sets the label to the
                // unavailable icon instead of leaving its last icon.
                for (int k1 = 0; k1 < m_DeviceStateLabels.Length; k1++)
                {
                    SingleValueProperties properties1 = ufgDiagDataContainer.GetSingleValueProps(k1 + startIndex);
                    if (properties1 != null)
                    {
                        SetLabel_DeviceState(m_DeviceStateLabels[k1], properties1.StateOfValue);
                    }
                    else
                    {
                        SetLabel_DeviceState(m_DeviceStateLabels[k1], StateOfValueEnum.Undefined);
                    }
                }

                startIndex = 40;
                // Flow-channel labels read keys 40 to 46; key 46 feeds the sound-speed row even
                // while that row is hidden.
                for (int k1 = 0; k1 < m_FlowSensorsStateLabels.Length; k1++)
                {
                    SingleValueProperties properties1 = ufgDiagDataContainer.GetSingleValueProps(k1 + startIndex);
                    if (properties1 != null)
                    {
                        SetLabel_DeviceState(m_FlowSensorsStateLabels[k1], properties1.StateOfValue);
                    }
                }

                // Only Alarm, Warning, OK and Off have a text; any other result keeps the
                // not-available colour and a null text, which clears the result label below.
                StateOfValueEnum resultState = ufgDiagDataContainer.GetResultState();
                System.Drawing.Color color1 = UserControl_RenladexDevice_v2.S_Color_NotAvailable;
                string resultStateText = null;
                switch (resultState)
                {
                    case StateOfValueEnum.Alarm:
                        color1 = UserControl_RenladexDevice_v2.S_Color_Alarm;
                        resultStateText = UserControl_RenladexDevice_v2.S_Text_Alarm;
                        break;
                    case StateOfValueEnum.Warning:
                        color1 = UserControl_RenladexDevice_v2.S_Color_Warning;
                        resultStateText = UserControl_RenladexDevice_v2.S_Text_Warning;
                        break;
                    case StateOfValueEnum.OK:
                        color1 = UserControl_RenladexDevice_v2.S_Color_Normal;
                        resultStateText = UserControl_RenladexDevice_v2.S_Text_Normal3;
                        break;
                    case StateOfValueEnum.Off:
                        color1 = UserControl_RenladexDevice_v2.S_Color_NotAvailable;
                        resultStateText = UserControl_RenladexDevice_v2.S_Text_NotAvailable;
                        break;
                }
                if (string.IsNullOrEmpty(resultStateText))
                {
                    label_DiagResult.ResetText();
                }
                else
                {
                    this.label_DiagResult.Text = resultStateText;
                }
                // The colour is applied in every case, so an unmatched result still shows the
                // not-available background.
                label_DiagResult.BackColor = color1;
            }
            else
            {
                // Stored only for the replay in the load handler; after loading, later calls use
                // their own arguments and do not update these fields.
                m_ufgDiagnosticData = ufgDiagnosticData;
                m_ufgDiagDataContainer = ufgDiagDataContainer;
            }
        }
    }
}
