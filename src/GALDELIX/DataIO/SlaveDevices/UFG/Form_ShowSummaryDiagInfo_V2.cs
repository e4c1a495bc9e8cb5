/*
 * Shows a diagnostic summary of an ultrasonic gas meter in a fixed dialog. Each row label gets an
 * icon chosen from a StateOfValueEnum read from a UfgDiagDataContainer. One large label shows the
 * overall result in color and text. No icons are loaded in code: Form_ShowSummaryDiagInfo_Load
 * copies them from the legend labels, which the designer fills from resources, and then groups the
 * row labels into four arrays. LoadInfo may be called before or after the form loads; if called
 * before, it only stores its arguments, and the Load handler replays them once the arrays and
 * icons exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    using GALDELIX.Forms;
    using GALDELIX.Forms.Devices.UFG;

    /// <summary>
    /// Nothing is drawn until both the Load event and a LoadInfo call with data have happened, in
    /// either order.
    /// </summary>
    internal class Form_ShowSummaryDiagInfo_V2 : Form
    {
        /// <summary>
        /// Set only at the end of the Load handler. Until then the icon fields and label arrays are
        /// still null, so LoadInfo must not touch the labels.
        /// </summary>
        private bool m_IsLoaded;

        /// <summary>
        /// Arguments of a LoadInfo call made before the form loaded, kept so the Load handler can
        /// replay it. Calls made after loading do not update them.
        /// </summary>
        private IUfgDiagnosticData_v3 m_ufgDiagnosticData;
        private UfgDiagDataContainer m_ufgDiagDataContainer;

        /// <summary>
        /// Icons taken from the legend labels in Load. SetLabel_DeviceState assigns these same
        /// references to row labels and compares them by reference to skip needless updates.
        /// </summary>
        private Image m_Image_SensorOn, m_Image_SensorOff, m_Image_SensorFail;
        private Image m_Image_ParamReady, m_Image_ParamWarning, m_Image_ParamAlarm;
        private Image m_Image_ParamUnavailable;
        /// <summary>
        /// Parallel with m_Labels_Summary_Text: the legend label at index i gets text i, so index 1
        /// pairs label_DeviceWarning with "Внимание ".
        /// </summary>
        private Label[] m_Labels_Summary;
        private string[] m_Labels_Summary_Text;
        /// <summary>
        /// Put before every legend caption so the text starts to the right of the icon, which these
        /// labels draw at their left edge.
        /// </summary>
        private static string S_SpacersBeforeImage = "        ";

        /// <summary>
        /// Row labels grouped by section. A label's position in its array is its offset from the
        /// group's base item index in the container (10, 20, 30 or 40), so reordering an array
        /// changes which item a label shows.
        /// </summary>
        private Label[] m_FlowStateLabels;
        private Label[] m_SensorsStateLabels;
        private Label[] m_FlowSensorsStateLabels;
        private Label[] m_DeviceStateLabels;

        private IContainer components = null;
        private SplitContainer splitContainer1;
        private Button button_CLoseForm;
        private Label label_SensorOn;
        private Label label_DeviceOK;
        private GroupBox groupBox2;
        private Label label_DiagResult;
        private Label label2;
        private GroupBox groupBox4;
        private GroupBox groupBox3;
        private Label label_Flow_Swirl;
        private Label label_Flow_Simmetry;
        private Label label_Flow_Profile;
        private Label label_DeviceWarning;
        private Label label_DeviceAlarm;
        private Label label_Flow_Rays;
        private Label label_Flow_Mean;
        private Label label_Sensor_Off;
        private Label label_SensorAlarm;
        private Label label_Device_Alarms;
        private Label label_Device_BatLev;
        private Label label_Device_Umcu;
        private Label label_Device_Tmcu;
        private Label label_SensPT_PValue;
        private Label label_SensPT_TValue;
        private Label label_SensPT_TOn;
        private Label label_SensPT_POn;
        private GroupBox groupBox1;
        private Label label_SensSound_SNR;
        private Label label_SensSound_AGC;
        private Label label_SensSound_DeltaVs;
        private Label label_SensSound_AllRaysOK;
        private Label label_State_Undef;
        private Label label_Device_BatVoltage;
        private Label label_FlowRate;
        private Label label_Device_ROM;
        private Label label_SensSound_PiezoOK;
        private Label label_SensSound_NoErrors;
        private Label label_CheckSound_OK;
        private Label label_Device_StateOfZc;

        public Form_ShowSummaryDiagInfo_V2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds each legend caption as spacer plus base text, adding a count in parentheses
        /// when the label's Tag holds an int. For example, Tag 3 on label_DeviceAlarm gives the
        /// spacer, "Авария " and "(3)". A null or non-int Tag adds no count.
        /// </summary>
        private void SetLabelsSummary()
        {
            for (int i = 0; i < m_Labels_Summary.Length; ++i)
            {
                string s = S_SpacersBeforeImage + m_Labels_Summary_Text[i];
                if (m_Labels_Summary[i].Tag is int)
                {
                    int num = (int)m_Labels_Summary[i].Tag;
                    s += String.Format("({0})", num);
                }
                m_Labels_Summary[i].Text = s;
            }
        }

        /// <summary>
        /// Maps a state to one of the seven cached icons. Undefined, and any value without a case,
        /// falls back to the unavailable icon.
        /// </summary>
        private void SetLabel_DeviceState(Label label, StateOfValueEnum state)
        {
            Image image = m_Image_ParamUnavailable;
            switch (state)
            {
                case StateOfValueEnum.Alarm:
                    image = m_Image_ParamAlarm;
                    break;

                case StateOfValueEnum.Warning:
                    image = m_Image_ParamWarning;
                    break;

                case StateOfValueEnum.OK:
                    image = m_Image_ParamReady;
                    break;

                case StateOfValueEnum.Off:
                    image = m_Image_SensorOff;
                    break;

                case StateOfValueEnum.On:
                    image = m_Image_SensorOn;
                    break;

                case StateOfValueEnum.Fail:
                    image = m_Image_SensorFail;
                    break;
            }

            // Nothing is done when the icon already matches. So the alarms label's text changes
            // only together with its icon: Fail gives the active-alarms message, and any other
            // state gives the no-alarms message.
            if (label.Image != image)
            {
                label.Image = image;

                if (label_Device_Alarms == label)
                {
                    label.Text = (state == StateOfValueEnum.Fail) ?
                        "Имеются активные тревоги!!!" : "Активные тревоги отсутствуют";
                }
            }
        }

        private void Form_ShowSummaryDiagInfo_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, which leaves m_IsLoaded false.
            if (DesignMode)
            {
                return;
            }

            // The legend labels are the only source of icons, so changing one of their resource
            // images changes every row that shows that state.
            m_Image_SensorOn = label_SensorOn.Image;
            m_Image_SensorOff = label_Sensor_Off.Image;
            m_Image_SensorFail = label_SensorAlarm.Image;
            m_Image_ParamReady = label_DeviceOK.Image;
            m_Image_ParamWarning = label_DeviceWarning.Image;
            m_Image_ParamAlarm = label_DeviceAlarm.Image;
            m_Image_ParamUnavailable = label_State_Undef.Image;
            
            // The order here decides the container item each label reads: index i of this array
            // reads item 10 + i.
            m_FlowStateLabels = new Label[] { label_Flow_Swirl, label_Flow_Profile, label_Flow_Simmetry, 
                                                label_Flow_Mean, label_Flow_Rays, label_FlowRate};

            m_SensorsStateLabels = new Label[] { label_SensPT_POn, label_SensPT_TOn, label_SensPT_TValue,
                                                    label_SensPT_PValue};
            m_DeviceStateLabels = new Label[] { label_Device_Alarms, label_Device_Tmcu, label_Device_Umcu, 
                                                    label_Device_BatLev, label_Device_BatVoltage,
                                                    label_Device_ROM, label_Device_StateOfZc  };

            m_FlowSensorsStateLabels = new Label[] { label_SensSound_DeltaVs, label_SensSound_AGC, label_SensSound_SNR,
                                                        label_SensSound_AllRaysOK, label_SensSound_NoErrors,
                                                        label_SensSound_PiezoOK, label_CheckSound_OK };

            // Must match m_Labels_Summary_Text below, index for index.
            m_Labels_Summary = new Label[] { label_DeviceOK, label_DeviceWarning, label_DeviceAlarm,
                                            label_Sensor_Off, label_SensorOn, label_SensorAlarm                                           
                                          };

            m_Labels_Summary_Text = new string[] { "Норма ", "Внимание ", "Авария ",
                                                    "ОТКЛ ", "ВКЛ ", "СБОЙ "};
            SetLabelsSummary();

            // Fixed starting icons shown before any data arrives. LoadInfo replaces them only for
            // items the container returns, and label_FlowRate starts with no icon.
            label_Flow_Swirl.Image = m_Image_ParamReady;
            label_Flow_Profile.Image = m_Image_ParamWarning;
            label_Flow_Simmetry.Image = m_Image_ParamAlarm;
            label_Flow_Mean.Image = m_Image_ParamAlarm;
            label_Flow_Rays.Image = m_Image_ParamReady;

            // Set before the replay below, because LoadInfo only stores its arguments while this
            // flag is false.
            m_IsLoaded = true;
            // если уже загружены данные из базы, значит до загрузки формы
            //выполнилась процедура LoadInfo. в таком случае необходимо,
            // чтобы отображались загруженные данные
            if ((m_ufgDiagnosticData != null) && (m_ufgDiagDataContainer != null))
            {
                LoadInfo(m_ufgDiagnosticData, m_ufgDiagDataContainer);
            }
        }

        /// <summary>
        /// Each group is tested by its first label only: if that label has no icon, the whole group
        /// is taken as already clear and left untouched. The diagnosis result label is not reset
        /// here.
        /// </summary>
        private void Clear()
        {
            // если были установлены какие-то результаты (картинка не равна null)
            if (m_FlowStateLabels[0].Image != null)
            {
                for (int i = 0; i < m_FlowStateLabels.Length; ++i)
                {
                    m_FlowStateLabels[i].Image = null;
                }
            }

            if (m_SensorsStateLabels[0].Image != null)
            {
                for (int i = 0; i < m_SensorsStateLabels.Length; ++i)
                {
                    m_SensorsStateLabels[i].Image = null;
                }
            }

            if (m_DeviceStateLabels[0].Image != null)
            {
                for (int i = 0; i < m_DeviceStateLabels.Length; ++i)
                {
                    m_DeviceStateLabels[i].Image = null;
                }
            }

            if (m_FlowSensorsStateLabels[0].Image != null)
            {
                for (int i = 0; i < m_FlowSensorsStateLabels.Length; ++i)
                {
                    m_FlowSensorsStateLabels[i].Image = null;
                }
            }

            // A non-null Tag on the first legend label stands for counts being present. Clearing
            // all tags and rebuilding the captions removes the "(n)" suffixes.
            if (m_Labels_Summary[0].Tag != null)
            {
                for (int i = 0; i < m_Labels_Summary.Length; ++i)
                {
                    m_Labels_Summary[i].Tag = null;
                }
                SetLabelsSummary();
            }
        }

        /// <summary>
        /// The button also has DialogResult.Cancel and is the form's CancelButton, so Escape
        /// reaches this handler too.
        /// </summary>
        private void button_CLoseForm_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// After loading, redraws every group and the result label from the container; before
        /// loading, it only remembers the arguments. Passing null for both clears the icons and
        /// legend counts instead of drawing.
        /// </summary>
        internal void LoadInfo(IUfgDiagnosticData_v3 ufgDiagnosticData, UfgDiagDataContainer ufgDiagDataContainer)
        {
            if (m_IsLoaded)
            {
                // Computed even when the data is null; "is" on a null reference yields false, so
                // label_CheckSound_OK is hidden in that case.
                bool isBp20Ep = (ufgDiagnosticData is Device_BP20_UFG_Ep);

                label_CheckSound_OK.Visible = isBp20Ep;

                if ((ufgDiagnosticData == null) && (ufgDiagDataContainer == null))
                {
                    Clear();
                    return;
                }

                // смещение индекса парметров относительно ufgDiagDataContainer
                int startItemIndex = 10;

                // Flow rows read items 10 to 15; for example, i = 2 is label_Flow_Simmetry reading
                // item 12. A null item leaves that label's current icon in place.
                for (int i = 0; i < m_FlowStateLabels.Length; ++i)
                {
                    SingleValueProperties singleProps = ufgDiagDataContainer.GetSingleValueProps(i + startItemIndex);
                    if(singleProps != null)
                        SetLabel_DeviceState(m_FlowStateLabels[i], singleProps.StateOfValue);
                }

                // Pressure and temperature rows read items 20 to 23, keeping the current icon when
                // an item is null.
                startItemIndex = 20;
                for (int i = 0; i < m_SensorsStateLabels.Length; ++i)
                {
                    SingleValueProperties singleProps = ufgDiagDataContainer.GetSingleValueProps(i + startItemIndex);
                    if (singleProps != null)
                        SetLabel_DeviceState(m_SensorsStateLabels[i], singleProps.StateOfValue);
                }

                // Device rows read items 30 to 36. Unlike the other groups, a missing item here
                // shows the unavailable icon rather than keeping the old one.
                startItemIndex = 30;
                for (int i = 0; i < m_DeviceStateLabels.Length; ++i)
                {
                    SingleValueProperties singleProps = ufgDiagDataContainer.GetSingleValueProps(i + startItemIndex);
                    if (singleProps != null)
                        SetLabel_DeviceState(m_DeviceStateLabels[i], singleProps.StateOfValue);
                    else
                        SetLabel_DeviceState(m_DeviceStateLabels[i], StateOfValueEnum.Undefined);
                }

                // Sound channel rows read items 40 to 46. The last of these is
                // label_CheckSound_OK, which is still updated while hidden.
                startItemIndex = 40;
                for (int i = 0; i < m_FlowSensorsStateLabels.Length; ++i)
                {

                    SingleValueProperties singleProps = ufgDiagDataContainer.GetSingleValueProps(i + startItemIndex);
                    // 1. если датчика нету на данном исполнении, то данное значение будет равно нулю, значит не надо рисовать картинку
                    if (singleProps != null)
                        SetLabel_DeviceState(m_FlowSensorsStateLabels[i], singleProps.StateOfValue);
                }


                // устанавливаем состояние общего результата

                StateOfValueEnum resultState = ufgDiagDataContainer.GetResultState();
                // Undefined, On and Fail have no case of their own and reach default, which shows
                // the not-available color with empty text.
                switch (resultState)
                {
                    case StateOfValueEnum.Alarm:
                        label_DiagResult.BackColor = UserControl_RenladexDevice_v2.S_Color_Alarm;
                        label_DiagResult.Text = UserControl_RenladexDevice_v2.S_Text_Alarm;
                        break;

                    case StateOfValueEnum.Warning:
                        label_DiagResult.BackColor = UserControl_RenladexDevice_v2.S_Color_Warning;
                        label_DiagResult.Text = UserControl_RenladexDevice_v2.S_Text_Warning;
                        break;

                    case StateOfValueEnum.OK:
                        label_DiagResult.BackColor = UserControl_RenladexDevice_v2.S_Color_Normal;
                        label_DiagResult.Text = UserControl_RenladexDevice_v2.S_Text_Normal3;
                        break;

                    case StateOfValueEnum.Off:
                        label_DiagResult.BackColor = UserControl_RenladexDevice_v2.S_Color_NotAvailable;
                        label_DiagResult.Text = UserControl_RenladexDevice_v2.S_Text_NotAvailable;
                        break;

                    default:
                        label_DiagResult.BackColor = UserControl_RenladexDevice_v2.S_Color_NotAvailable;
                        label_DiagResult.ResetText();
                        break;
                }
            }
            else
            {
                // Only the latest call made before loading is kept. If both arguments are null,
                // the Load handler does not replay them, since it requires both to be non-null.
                m_ufgDiagnosticData = ufgDiagnosticData;
                m_ufgDiagDataContainer = ufgDiagDataContainer;
            }
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, and then lets the base
        /// form release its controls.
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
        /// Builds the layout. Panel1 holds the four groups and the result label, and the fixed
        /// Panel2 holds the legend and the close button. The legend labels and the hidden
        /// label_State_Undef get their images from resources, and those images become the icons
        /// used by all rows.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_ShowSummaryDiagInfo));
            this.splitContainer1 = new SplitContainer();
            this.groupBox4 = new GroupBox();
            this.label_Device_StateOfZc = new Label();
            this.label_Device_ROM = new Label();
            this.label_Device_BatVoltage = new Label();
            this.label_Device_BatLev = new Label();
            this.label_Device_Umcu = new Label();
            this.label_Device_Tmcu = new Label();
            this.label_Device_Alarms = new Label();
            this.groupBox3 = new GroupBox();
            this.label_FlowRate = new Label();
            this.label_Flow_Rays = new Label();
            this.label_Flow_Mean = new Label();
            this.label_Flow_Swirl = new Label();
            this.label_Flow_Simmetry = new Label();
            this.label_Flow_Profile = new Label();
            this.label_DiagResult = new Label();
            this.groupBox1 = new GroupBox();
            this.label_CheckSound_OK = new Label();
            this.label_SensSound_PiezoOK = new Label();
            this.label_SensSound_NoErrors = new Label();
            this.label_SensSound_AllRaysOK = new Label();
            this.label_SensSound_SNR = new Label();
            this.label_SensSound_AGC = new Label();
            this.label_SensSound_DeltaVs = new Label();
            this.label2 = new Label();
            this.groupBox2 = new GroupBox();
            this.label_SensPT_PValue = new Label();
            this.label_SensPT_TValue = new Label();
            this.label_SensPT_TOn = new Label();
            this.label_SensPT_POn = new Label();
            this.label_State_Undef = new Label();
            this.label_DeviceWarning = new Label();
            this.label_DeviceAlarm = new Label();
            this.label_SensorAlarm = new Label();
            this.label_Sensor_Off = new Label();
            this.label_SensorOn = new Label();
            this.label_DeviceOK = new Label();
            this.button_CLoseForm = new Button();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Margin = new Padding(4);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.groupBox4);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox3);
            this.splitContainer1.Panel1.Controls.Add(this.label_DiagResult);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox2);
            this.splitContainer1.Panel1.Controls.Add(this.label_State_Undef);
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceWarning);
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceAlarm);
            this.splitContainer1.Panel2.Controls.Add(this.label_SensorAlarm);
            this.splitContainer1.Panel2.Controls.Add(this.label_Sensor_Off);
            this.splitContainer1.Panel2.Controls.Add(this.label_SensorOn);
            this.splitContainer1.Panel2.Controls.Add(this.label_DeviceOK);
            this.splitContainer1.Panel2.Controls.Add(this.button_CLoseForm);
            this.splitContainer1.Size = new Size(629, 619);
            this.splitContainer1.SplitterDistance = 533;
            this.splitContainer1.SplitterWidth = 5;
            this.splitContainer1.TabIndex = 0;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.label_Device_StateOfZc);
            this.groupBox4.Controls.Add(this.label_Device_ROM);
            this.groupBox4.Controls.Add(this.label_Device_BatVoltage);
            this.groupBox4.Controls.Add(this.label_Device_BatLev);
            this.groupBox4.Controls.Add(this.label_Device_Umcu);
            this.groupBox4.Controls.Add(this.label_Device_Tmcu);
            this.groupBox4.Controls.Add(this.label_Device_Alarms);
            this.groupBox4.Location = new Point(319, 15);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new Size(300, 269);
            this.groupBox4.TabIndex = 4;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Состояние устройства";
            // 
            // label_Device_StateOfZc
            // 
            this.label_Device_StateOfZc.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_StateOfZc.Location = new Point(6, 235);
            this.label_Device_StateOfZc.Name = "label_Device_StateOfZc";
            this.label_Device_StateOfZc.Size = new Size(285, 28);
            this.label_Device_StateOfZc.TabIndex = 26;
            this.label_Device_StateOfZc.Text = "Вычисление Ксж доступно";
            this.label_Device_StateOfZc.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_ROM
            // 
            this.label_Device_ROM.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_ROM.Location = new Point(6, 200);
            this.label_Device_ROM.Name = "label_Device_ROM";
            this.label_Device_ROM.Size = new Size(285, 28);
            this.label_Device_ROM.TabIndex = 25;
            this.label_Device_ROM.Text = "Работоспособность ПЗУ";
            this.label_Device_ROM.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_BatVoltage
            // 
            this.label_Device_BatVoltage.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_BatVoltage.Location = new Point(6, 165);
            this.label_Device_BatVoltage.Name = "label_Device_BatVoltage";
            this.label_Device_BatVoltage.Size = new Size(285, 28);
            this.label_Device_BatVoltage.TabIndex = 24;
            this.label_Device_BatVoltage.Text = "Напряжение на батарее питания";
            this.label_Device_BatVoltage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_BatLev
            // 
            this.label_Device_BatLev.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_BatLev.Location = new Point(6, 130);
            this.label_Device_BatLev.Name = "label_Device_BatLev";
            this.label_Device_BatLev.Size = new Size(285, 28);
            this.label_Device_BatLev.TabIndex = 23;
            this.label_Device_BatLev.Text = "Остаточный заряд батареи";
            this.label_Device_BatLev.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_Umcu
            // 
            this.label_Device_Umcu.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_Umcu.Location = new Point(6, 95);
            this.label_Device_Umcu.Name = "label_Device_Umcu";
            this.label_Device_Umcu.Size = new Size(285, 28);
            this.label_Device_Umcu.TabIndex = 23;
            this.label_Device_Umcu.Text = "Напряжение питания МК";
            this.label_Device_Umcu.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_Tmcu
            // 
            this.label_Device_Tmcu.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_Tmcu.Location = new Point(6, 60);
            this.label_Device_Tmcu.Name = "label_Device_Tmcu";
            this.label_Device_Tmcu.Size = new Size(285, 28);
            this.label_Device_Tmcu.TabIndex = 23;
            this.label_Device_Tmcu.Text = "Температура МК";
            this.label_Device_Tmcu.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Device_Alarms
            // 
            this.label_Device_Alarms.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Device_Alarms.Location = new Point(6, 25);
            this.label_Device_Alarms.Name = "label_Device_Alarms";
            this.label_Device_Alarms.Size = new Size(285, 28);
            this.label_Device_Alarms.TabIndex = 3;
            this.label_Device_Alarms.Text = "Активные тревоги отсутствуют";
            this.label_Device_Alarms.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label_FlowRate);
            this.groupBox3.Controls.Add(this.label_Flow_Rays);
            this.groupBox3.Controls.Add(this.label_Flow_Mean);
            this.groupBox3.Controls.Add(this.label_Flow_Swirl);
            this.groupBox3.Controls.Add(this.label_Flow_Simmetry);
            this.groupBox3.Controls.Add(this.label_Flow_Profile);
            this.groupBox3.Location = new Point(12, 290);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new Size(300, 240);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Свойства потока";
            // 
            // label_FlowRate
            // 
            this.label_FlowRate.ImageAlign = ContentAlignment.MiddleRight;
            this.label_FlowRate.Location = new Point(5, 200);
            this.label_FlowRate.Name = "label_FlowRate";
            this.label_FlowRate.Size = new Size(285, 28);
            this.label_FlowRate.TabIndex = 6;
            this.label_FlowRate.Text = "Объёмный расход";
            this.label_FlowRate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Rays
            // 
            this.label_Flow_Rays.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Flow_Rays.Location = new Point(6, 130);
            this.label_Flow_Rays.Name = "label_Flow_Rays";
            this.label_Flow_Rays.Size = new Size(285, 28);
            this.label_Flow_Rays.TabIndex = 5;
            this.label_Flow_Rays.Text = "Равномерность потока";
            this.label_Flow_Rays.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Mean
            // 
            this.label_Flow_Mean.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Flow_Mean.Location = new Point(6, 165);
            this.label_Flow_Mean.Name = "label_Flow_Mean";
            this.label_Flow_Mean.Size = new Size(285, 28);
            this.label_Flow_Mean.TabIndex = 4;
            this.label_Flow_Mean.Text = "Значение скорости потока";
            this.label_Flow_Mean.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Swirl
            // 
            this.label_Flow_Swirl.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Flow_Swirl.Location = new Point(6, 95);
            this.label_Flow_Swirl.Name = "label_Flow_Swirl";
            this.label_Flow_Swirl.Size = new Size(285, 28);
            this.label_Flow_Swirl.TabIndex = 3;
            this.label_Flow_Swirl.Text = "Завихрение";
            this.label_Flow_Swirl.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Simmetry
            // 
            this.label_Flow_Simmetry.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Flow_Simmetry.Location = new Point(6, 60);
            this.label_Flow_Simmetry.Name = "label_Flow_Simmetry";
            this.label_Flow_Simmetry.Size = new Size(285, 28);
            this.label_Flow_Simmetry.TabIndex = 3;
            this.label_Flow_Simmetry.Text = "Симметрия";
            this.label_Flow_Simmetry.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Flow_Profile
            // 
            this.label_Flow_Profile.ImageAlign = ContentAlignment.MiddleRight;
            this.label_Flow_Profile.Location = new Point(6, 28);
            this.label_Flow_Profile.Name = "label_Flow_Profile";
            this.label_Flow_Profile.Size = new Size(285, 25);
            this.label_Flow_Profile.TabIndex = 3;
            this.label_Flow_Profile.Text = "Профиль";
            this.label_Flow_Profile.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_DiagResult
            // 
            this.label_DiagResult.BorderStyle = BorderStyle.Fixed3D;
            this.label_DiagResult.Font = new Font("Microsoft Sans Serif", 13F, FontStyle.Bold, GraphicsUnit.Point, 204);
            this.label_DiagResult.Location = new Point(467, 478);
            this.label_DiagResult.Name = "label_DiagResult";
            this.label_DiagResult.Size = new Size(152, 40);
            this.label_DiagResult.TabIndex = 27;
            this.label_DiagResult.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_CheckSound_OK);
            this.groupBox1.Controls.Add(this.label_SensSound_PiezoOK);
            this.groupBox1.Controls.Add(this.label_SensSound_NoErrors);
            this.groupBox1.Controls.Add(this.label_SensSound_AllRaysOK);
            this.groupBox1.Controls.Add(this.label_SensSound_SNR);
            this.groupBox1.Controls.Add(this.label_SensSound_AGC);
            this.groupBox1.Controls.Add(this.label_SensSound_DeltaVs);
            this.groupBox1.Location = new Point(12, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(300, 269);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Каналы измерения скорости потока";
            // 
            // label_CheckSound_OK
            // 
            this.label_CheckSound_OK.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.label_CheckSound_OK.ImageAlign = ContentAlignment.MiddleRight;
            this.label_CheckSound_OK.Location = new Point(7, 235);
            this.label_CheckSound_OK.Name = "label_CheckSound_OK";
            this.label_CheckSound_OK.Size = new Size(285, 28);
            this.label_CheckSound_OK.TabIndex = 5;
            this.label_CheckSound_OK.Text = "Скорость звука и состав газа";
            this.label_CheckSound_OK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_PiezoOK
            // 
            this.label_SensSound_PiezoOK.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_PiezoOK.Location = new Point(7, 200);
            this.label_SensSound_PiezoOK.Name = "label_SensSound_PiezoOK";
            this.label_SensSound_PiezoOK.Size = new Size(285, 28);
            this.label_SensSound_PiezoOK.TabIndex = 4;
            this.label_SensSound_PiezoOK.Text = "Загрязнение датчиков";
            this.label_SensSound_PiezoOK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_NoErrors
            // 
            this.label_SensSound_NoErrors.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_NoErrors.Location = new Point(6, 165);
            this.label_SensSound_NoErrors.Name = "label_SensSound_NoErrors";
            this.label_SensSound_NoErrors.Size = new Size(285, 28);
            this.label_SensSound_NoErrors.TabIndex = 4;
            this.label_SensSound_NoErrors.Text = "Кол-во недостоверных измерений";
            this.label_SensSound_NoErrors.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_AllRaysOK
            // 
            this.label_SensSound_AllRaysOK.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_AllRaysOK.Location = new Point(6, 130);
            this.label_SensSound_AllRaysOK.Name = "label_SensSound_AllRaysOK";
            this.label_SensSound_AllRaysOK.Size = new Size(285, 28);
            this.label_SensSound_AllRaysOK.TabIndex = 4;
            this.label_SensSound_AllRaysOK.Text = "Все лучи активны";
            this.label_SensSound_AllRaysOK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_SNR
            // 
            this.label_SensSound_SNR.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_SNR.Location = new Point(6, 95);
            this.label_SensSound_SNR.Name = "label_SensSound_SNR";
            this.label_SensSound_SNR.Size = new Size(285, 28);
            this.label_SensSound_SNR.TabIndex = 4;
            this.label_SensSound_SNR.Text = "Отношение сигнал/шум";
            this.label_SensSound_SNR.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_AGC
            // 
            this.label_SensSound_AGC.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_AGC.Location = new Point(6, 60);
            this.label_SensSound_AGC.Name = "label_SensSound_AGC";
            this.label_SensSound_AGC.Size = new Size(285, 28);
            this.label_SensSound_AGC.TabIndex = 4;
            this.label_SensSound_AGC.Text = "Коэффициент усиления";
            this.label_SensSound_AGC.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensSound_DeltaVs
            // 
            this.label_SensSound_DeltaVs.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensSound_DeltaVs.Location = new Point(6, 25);
            this.label_SensSound_DeltaVs.Name = "label_SensSound_DeltaVs";
            this.label_SensSound_DeltaVs.Size = new Size(285, 28);
            this.label_SensSound_DeltaVs.TabIndex = 4;
            this.label_SensSound_DeltaVs.Text = "Отклонение скорости звука";
            this.label_SensSound_DeltaVs.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Underline, GraphicsUnit.Point, 204);
            this.label2.Location = new Point(319, 478);
            this.label2.Name = "label2";
            this.label2.Size = new Size(106, 40);
            this.label2.TabIndex = 26;
            this.label2.Text = "Результат\r\nдиагностики";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label_SensPT_PValue);
            this.groupBox2.Controls.Add(this.label_SensPT_TValue);
            this.groupBox2.Controls.Add(this.label_SensPT_TOn);
            this.groupBox2.Controls.Add(this.label_SensPT_POn);
            this.groupBox2.Location = new Point(319, 290);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(300, 176);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Каналы измерения давл. и температуры";
            // 
            // label_SensPT_PValue
            // 
            this.label_SensPT_PValue.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensPT_PValue.Location = new Point(6, 130);
            this.label_SensPT_PValue.Name = "label_SensPT_PValue";
            this.label_SensPT_PValue.Size = new Size(285, 28);
            this.label_SensPT_PValue.TabIndex = 3;
            this.label_SensPT_PValue.Text = "Давление среды";
            this.label_SensPT_PValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_TValue
            // 
            this.label_SensPT_TValue.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensPT_TValue.Location = new Point(6, 95);
            this.label_SensPT_TValue.Name = "label_SensPT_TValue";
            this.label_SensPT_TValue.Size = new Size(285, 28);
            this.label_SensPT_TValue.TabIndex = 3;
            this.label_SensPT_TValue.Text = "Температура среды";
            this.label_SensPT_TValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_TOn
            // 
            this.label_SensPT_TOn.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensPT_TOn.Location = new Point(6, 60);
            this.label_SensPT_TOn.Name = "label_SensPT_TOn";
            this.label_SensPT_TOn.Size = new Size(285, 28);
            this.label_SensPT_TOn.TabIndex = 3;
            this.label_SensPT_TOn.Text = "Датчик температуры";
            this.label_SensPT_TOn.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensPT_POn
            // 
            this.label_SensPT_POn.ImageAlign = ContentAlignment.MiddleRight;
            this.label_SensPT_POn.Location = new Point(6, 28);
            this.label_SensPT_POn.Name = "label_SensPT_POn";
            this.label_SensPT_POn.Size = new Size(285, 28);
            this.label_SensPT_POn.TabIndex = 3;
            this.label_SensPT_POn.Text = "Датчик давления";
            this.label_SensPT_POn.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_State_Undef
            // 
            this.label_State_Undef.Image = (Image)resources.GetObject("label_State_Undef.Image");
            this.label_State_Undef.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_State_Undef.Location = new Point(308, 440);
            this.label_State_Undef.Name = "label_State_Undef";
            this.label_State_Undef.Size = new Size(144, 28);
            this.label_State_Undef.TabIndex = 30;
            this.label_State_Undef.TextAlign = ContentAlignment.MiddleLeft;
            this.label_State_Undef.Visible = false;
            // 
            // label_DeviceWarning
            // 
            this.label_DeviceWarning.Image = (Image)resources.GetObject("label_DeviceWarning.Image");
            this.label_DeviceWarning.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_DeviceWarning.Location = new Point(159, 4);
            this.label_DeviceWarning.Name = "label_DeviceWarning";
            this.label_DeviceWarning.Size = new Size(144, 28);
            this.label_DeviceWarning.TabIndex = 29;
            this.label_DeviceWarning.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_DeviceAlarm
            // 
            this.label_DeviceAlarm.Image = (Image)resources.GetObject("label_DeviceAlarm.Image");
            this.label_DeviceAlarm.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_DeviceAlarm.Location = new Point(312, 4);
            this.label_DeviceAlarm.Name = "label_DeviceAlarm";
            this.label_DeviceAlarm.Size = new Size(144, 28);
            this.label_DeviceAlarm.TabIndex = 28;
            this.label_DeviceAlarm.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensorAlarm
            // 
            this.label_SensorAlarm.Image = (Image)resources.GetObject("label_SensorAlarm.Image");
            this.label_SensorAlarm.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_SensorAlarm.Location = new Point(312, 41);
            this.label_SensorAlarm.Name = "label_SensorAlarm";
            this.label_SensorAlarm.Size = new Size(144, 28);
            this.label_SensorAlarm.TabIndex = 3;
            this.label_SensorAlarm.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_Sensor_Off
            // 
            this.label_Sensor_Off.Image = (Image)resources.GetObject("label_Sensor_Off.Image");
            this.label_Sensor_Off.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_Sensor_Off.Location = new Point(159, 41);
            this.label_Sensor_Off.Name = "label_Sensor_Off";
            this.label_Sensor_Off.Size = new Size(144, 28);
            this.label_Sensor_Off.TabIndex = 3;
            this.label_Sensor_Off.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_SensorOn
            // 
            this.label_SensorOn.Image = (Image)resources.GetObject("label_SensorOn.Image");
            this.label_SensorOn.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_SensorOn.Location = new Point(6, 41);
            this.label_SensorOn.Name = "label_SensorOn";
            this.label_SensorOn.Size = new Size(144, 28);
            this.label_SensorOn.TabIndex = 3;
            this.label_SensorOn.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label_DeviceOK
            // 
            this.label_DeviceOK.Image = (Image)resources.GetObject("label_DeviceOK.Image");
            this.label_DeviceOK.ImageAlign = ContentAlignment.MiddleLeft;
            this.label_DeviceOK.Location = new Point(6, 4);
            this.label_DeviceOK.Name = "label_DeviceOK";
            this.label_DeviceOK.Size = new Size(144, 28);
            this.label_DeviceOK.TabIndex = 1;
            this.label_DeviceOK.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // button_CLoseForm
            // 
            this.button_CLoseForm.DialogResult = DialogResult.Cancel;
            this.button_CLoseForm.Image = (Image)resources.GetObject("button_CLoseForm.Image");
            this.button_CLoseForm.ImageAlign = ContentAlignment.MiddleLeft;
            this.button_CLoseForm.Location = new Point(487, 21);
            this.button_CLoseForm.Margin = new Padding(4);
            this.button_CLoseForm.Name = "button_CLoseForm";
            this.button_CLoseForm.Size = new Size(131, 40);
            this.button_CLoseForm.TabIndex = 0;
            this.button_CLoseForm.Text = "Закрыть";
            this.button_CLoseForm.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.button_CLoseForm.UseVisualStyleBackColor = true;
            this.button_CLoseForm.Click += new EventHandler(this.button_CLoseForm_Click);
            // 
            // Form_ShowSummaryDiagInfo
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.button_CLoseForm;
            this.ClientSize = new Size(629, 619);
            this.Controls.Add(this.splitContainer1);
            this.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, 204);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Margin = new Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_ShowSummaryDiagInfo";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Результаты диагностики ультразвукового расходомера-счётчика газа";
            this.Load += new EventHandler(this.Form_ShowSummaryDiagInfo_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
