/*
 * Diagnostic tab for one device that reuses the static helpers of the v2 tab for setpoints, gauge
 * zones, state colours and thread marshalling. The constructor builds the setpoint list and binds
 * the connection delegate before InitializeComponent, and Load then sets the chart axis and gauge
 * zones and draws the first view. Connection changes arrive from the device thread through
 * UpdateIfIOChannelConnectedChanged_InvokeImpl and run on the UI thread. Any state other than
 * Connected disables two menu items and clears the diagnostic values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AGaugeApp;
using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v3 : UserControl
    {
        #region Константы

        /// <summary>
        /// Границы по сигнал/шум и усилению - те же, что у вкладки v2.
        /// </summary>
        internal const int C_LowSNR_Warning = UserControl_RenladexDevice_v2.C_LowSNR_Warning;
        /// <summary>
        /// Being aliases of the v2 constants, the SNR chart bands and alarm setpoint stay equal on
        /// both tabs.
        /// </summary>
        internal const int C_LowSNR_Alarm = UserControl_RenladexDevice_v2.C_LowSNR_Alarm;
        internal const int C_AGC_New_Warning_Max_Db = UserControl_RenladexDevice_v2.C_AGC_New_Warning_Max_Db;
        /// <summary>
        /// Верхняя граница нормы по усилению (шкала дБ нового АРУ).
        /// </summary>
        internal const int C_AGC_New_Ready_Max_Db = 35;

        #endregion

        #region Поля

        /// <summary>
        /// Устройство - источник данных (ВР-20 или ИСП).
        /// </summary>
        SlaveDevice_v3 Device_UFG_Renladex;
        IUfgDiagnosticData_v3 m_IUfgDiagnosticData;
        UfgDiagnosticDataContainer m_UfgDiagnosticValues;
        UfgDiagDataContainer m_DiagDataContainer = new UfgDiagDataContainer();

        FormBigEpure m_FormBigEpure;
        Form_Diagnostic_Noise_Advanced m_Form_NoiseDiag;
        Form_ShowSummaryDiagInfo_V2 m_Form_ShowSummaryDiagInfo;

        HPTask_ReadSingleVariable m_TaskForAdvDiag_ReadIspAddress;
        HPTask_WriteSingleVariable m_TaskForAdvDiag_EnableTransport;
        HPTask_WriteSingleVariable m_TaskForAdvDiag_DisableTransport;

        bool m_AuEnabled_HeaderVariables;
        bool m_AuEnabled_DataTableVariables;
        bool m_AuEnabled_TrendsVariables;
        bool m_AuEnabled_UserFormVariables;

        bool m_ShowAgcInDb;
        /// <summary>
        /// Сигнал/шум показывается в дБ: полосы графика SNR заданы в дБ.
        /// </summary>
        bool m_ShowSnrInDb = true;
        volatile bool mv_UpdateEnabled;
        /// <summary>
        /// Default half-range of the flow-speed axis, so the axis spans -30 to 30. Load replaces it
        /// when the program settings exist.
        /// </summary>
        double m_MaxFlowSpeed = 30;

        /// <summary>
        /// Каталог файлов диагностики.
        /// </summary>
        string DiagnosticPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        UpdateIfIOChannelConnectedChanged_DLG m_UpdateIfIOChannelConnectedChanged_DLG;

        /// <summary>
        /// Уставки профиля для систем до 2 лучей и от 3 лучей; в SetPointList стоит одна из них.
        /// </summary>
        SetPoint m_SetPoint_Profile_2R = new SetPoint(SetPointName.Profile, Double.NaN, 0.3, 0.6, 1.5, 1.8);
        /// <summary>
        /// Alarm below 0.5 or above 1.6, warning below 0.8 or above 1.3. The constructor puts this
        /// one in the list.
        /// </summary>
        SetPoint m_SetPoint_Profile_4R = new SetPoint(SetPointName.Profile, Double.NaN, 0.5, 0.8, 1.3, 1.6);

        /// <summary>
        /// Уставки диагностических величин: MinY/MaxY - тревога, MinG/MaxG - предупреждение.
        /// </summary>
        List<SetPoint> SetPointList;

        #endregion

        public UserControl_RenladexDevice_v3(SlaveDevice_v3 _device)
        {
            Device_UFG_Renladex = _device;
            // The cast yields null when the device does not implement IUfgDiagnosticData_v3.
            m_IUfgDiagnosticData = _device as IUfgDiagnosticData_v3;

            // The profile setpoint is the list's first entry. The other entries are new objects
            // from the v2 list builder.
            SetPointList = UserControl_RenladexDevice_v2.S_CreateSetPointList(m_SetPoint_Profile_4R);

            m_UpdateIfIOChannelConnectedChanged_DLG = UpdateIfIOChannelConnectedChanged_Impl;

            InitializeComponent();
            // Set last, so connection changes that arrive before this point are ignored by the
            // check in UpdateIfIOChannelConnectedChanged_InvokeImpl.
            mv_UpdateEnabled = true;
        }

        private void UserControl_DeviceParameters_Load(object sender, EventArgs e)
        {
            m_MaxFlowSpeed = UserControl_RenladexDevice_v2.S_SetScales(m_MaxFlowSpeed, chart_FlowSpeeds, SetPointList, aGauge_Profile, aGauge_Symmetry, aGauge_Swirl,
                aGauge_CheckVss, aGauge_Device_BatteryLife, aGauge_Upow_device, aGauge_Termo_Device);

            // Changes that arrive before the handle exists are dropped, so this call makes the
            // first refresh.
            UpdateMyView(null, null);
        }

        #region Уставки

        private SetPoint FindSetPoint(SetPointName _name)
        {
            return SetPointList.Find(sp => sp.Name == _name);
        }

        private System.Drawing.Color GetColorBySetPoint(SetPoint sp)
        {
            return UserControl_RenladexDevice_v2.S_GetColorBySetPoint(sp);
        }

        private void SetGaugeRanges(AGauge _gauge, SetPointName _name, int _min, int _max)
        {
            // If the name is missing from SetPointList, the gauge keeps its zones. For example,
            // Battery (10, 25, NaN, NaN) on 0..100 gives the zones [0,10], [10,25], [25,100],
            // [100,100] and [100,100].
            UserControl_RenladexDevice_v2.S_SetGaugeRanges(_gauge, FindSetPoint(_name), _min, _max);
        }

        #endregion

        #region Вызовы из потока устройства

        /// <summary>
        /// Смена состояния канала связи: без связи итог диагностики сбрасывается.
        /// </summary>
        internal void UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum newState)
        {
            // Stops calls once updating is turned off or disposal has begun.
            if (!mv_UpdateEnabled || IsDisposed || Disposing)
                return;
            // From the device thread this is queued with BeginInvoke, so the device thread does
            // not wait for the UI.
            UserControl_RenladexDevice_v2.S_InvokeConnectedChanged(this, m_UpdateIfIOChannelConnectedChanged_DLG.Invoke, newState);
        }

        private void UpdateIfIOChannelConnectedChanged_Impl(ConnectionStateEnum newState)
        {
            // Unlike v2, this does not check mv_UpdateEnabled.
            if (newState != ConnectionStateEnum.Connected)
            {
                создатьЭталонныйФайлToolStripMenuItem.Enabled = false;
                создатьФайлДиагностикиToolStripMenuItem.Enabled = false;
                UpdateDiagValues(null, 0);
            }
        }

        #endregion
    }
}
