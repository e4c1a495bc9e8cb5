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
        /// Граница предупреждения по отношению сигнал/шум, дБ (жёлтая полоса графика SNR до неё).
        /// </summary>
        internal const int C_LowSNR_Warning = 20;
        /// <summary>
        /// Граница аварии по отношению сигнал/шум, дБ (красная полоса графика SNR).
        /// </summary>
        internal const int C_LowSNR_Alarm = 14;
        /// <summary>
        /// Верхняя граница предупреждения по усилению (шкала дБ нового АРУ).
        /// </summary>
        internal const int C_AGC_New_Warning_Max_Db = 40;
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
        SetPoint m_SetPoint_Profile_4R = new SetPoint(SetPointName.Profile, Double.NaN, 0.5, 0.8, 1.3, 1.6);

        /// <summary>
        /// Уставки диагностических величин: MinY/MaxY - тревога, MinG/MaxG - предупреждение.
        /// </summary>
        List<SetPoint> SetPointList;

        #endregion

        public UserControl_RenladexDevice_v3(SlaveDevice_v3 _device)
        {
            Device_UFG_Renladex = _device;
            m_IUfgDiagnosticData = _device as IUfgDiagnosticData_v3;

            SetPointList = new List<SetPoint>
            {
                m_SetPoint_Profile_4R,
                new SetPoint(SetPointName.Symmetry, Double.NaN, 0.5, 0.75, 1.25, 1.51),
                new SetPoint(SetPointName.Turbulence, Double.NaN, 0.5, 0.8, 1.3, 1.6),
                new SetPoint(SetPointName.Sound, Double.NaN, 250, 300, 470, 500),
                new SetPoint(SetPointName.FlowSpeed, Double.NaN, 0.1, 0.3, 25, 30),
                new SetPoint(SetPointName.Voltage, Double.NaN, 2.8, 3.0, 3.9, 4.2),
                new SetPoint(SetPointName.Battery, Double.NaN, 10, 25, Double.NaN, Double.NaN),
                new SetPoint(SetPointName.SignalNoise, Double.NaN, C_LowSNR_Alarm, C_LowSNR_Warning, Double.NaN, Double.NaN),
                new SetPoint(SetPointName.DeviceT, Double.NaN, -35, -25, 60, 70),
                new SetPoint(SetPointName.SoundSpeedCheck, Double.NaN, -2, -1, 1, 2),
            };

            m_UpdateIfIOChannelConnectedChanged_DLG = UpdateIfIOChannelConnectedChanged_Impl;

            InitializeComponent();
            mv_UpdateEnabled = true;
        }

        private void UserControl_DeviceParameters_Load(object sender, EventArgs e)
        {
            if (VK_UTSW_Ver8.Program.mainForm != null && VK_UTSW_Ver8.Program.mainForm.m_MySettings != null)
            {
                m_MaxFlowSpeed = VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed;
            }
            chart_FlowSpeeds.ChartAreas[0].AxisY.Maximum = m_MaxFlowSpeed;
            chart_FlowSpeeds.ChartAreas[0].AxisY.Minimum = -m_MaxFlowSpeed;

            SetGaugeRanges(aGauge_Profile, SetPointName.Profile, 0, 2);
            SetGaugeRanges(aGauge_Symmetry, SetPointName.Symmetry, 0, 2);
            SetGaugeRanges(aGauge_Swirl, SetPointName.Turbulence, 0, 2);
            SetGaugeRanges(aGauge_CheckVss, SetPointName.SoundSpeedCheck, -15, 15);
            SetGaugeRanges(aGauge_Device_BatteryLife, SetPointName.Battery, 0, 100);
            SetGaugeRanges(aGauge_Upow_device, SetPointName.Voltage, 1, 5);
            SetGaugeRanges(aGauge_Termo_Device, SetPointName.DeviceT, -40, 80);

            UpdateMyView(null, null);
        }

        #region Уставки

        private SetPoint FindSetPoint(SetPointName _name)
        {
            return SetPointList.Find(sp => sp.Name == _name);
        }

        /// <summary>
        /// Тревога проверяется раньше предупреждения; граница NaN не проверяется; значение NaN -
        /// нет данных.
        /// </summary>
        private System.Drawing.Color GetColorBySetPoint(SetPoint sp)
        {
            switch (sp.GetState())
            {
                case StateOfValueEnum.Alarm: return S_Color_Alarm;
                case StateOfValueEnum.Warning: return S_Color_Warning;
                case StateOfValueEnum.OK: return S_Color_Normal;
                default: return S_Color_NotAvailable;
            }
        }

        /// <summary>
        /// Цветные зоны шкалы по уставке: авария - предупреждение - норма - предупреждение - авария
        /// в пределах шкалы [_min; _max]; граница NaN сводит свою зону к краю шкалы.
        /// </summary>
        private void SetGaugeRanges(AGauge _gauge, SetPointName _name, int _min, int _max)
        {
            SetPoint sp = FindSetPoint(_name);
            if (sp == null)
                return;

            float[] borders =
            {
                _min,
                Double.IsNaN(sp.MinY) ? _min : (float)sp.MinY,
                Double.IsNaN(sp.MinG) ? (Double.IsNaN(sp.MinY) ? _min : (float)sp.MinY) : (float)sp.MinG,
                Double.IsNaN(sp.MaxG) ? (Double.IsNaN(sp.MaxY) ? _max : (float)sp.MaxY) : (float)sp.MaxG,
                Double.IsNaN(sp.MaxY) ? _max : (float)sp.MaxY,
                _max,
            };
            _gauge.MinValue = _min;
            _gauge.MaxValue = _max;
            float[] starts = new float[5];
            float[] ends = new float[5];
            for (int i = 0; i < 5; i++)
            {
                starts[i] = Math.Max(_min, Math.Min(_max, borders[i]));
                ends[i] = Math.Max(_min, Math.Min(_max, borders[i + 1]));
            }
            _gauge.RangesStartValue = starts;
            _gauge.RangesEndValue = ends;
            _gauge.Invalidate();
        }

        #endregion

        #region Вызовы из потока устройства

        /// <summary>
        /// Смена состояния канала связи: без связи итог диагностики сбрасывается.
        /// </summary>
        internal void UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum newState)
        {
            if (!mv_UpdateEnabled || IsDisposed || Disposing)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(m_UpdateIfIOChannelConnectedChanged_DLG, newState);
            }
            else
            {
                m_UpdateIfIOChannelConnectedChanged_DLG(newState);
            }
        }

        private void UpdateIfIOChannelConnectedChanged_Impl(ConnectionStateEnum newState)
        {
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
