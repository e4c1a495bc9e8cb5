using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using AGaugeApp;
using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    internal partial class UserControl_RenladexDevice_v2 : UserControl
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

        #endregion

        #region Поля

        /// <summary>
        /// Устройство - источник данных (ВР-20 или ИСП).
        /// </summary>
        SlaveDevice_v3 Device_UFG_Renladex;
        IUfgDiagnosticData m_IUfgDiagnosticData;
        UfgDiagDataContainer m_DiagDataContainer = new UfgDiagDataContainer();

        FormBigEpure m_FormBigEpure;
        Form_Diagnostic_Noise_Advanced m_Form_NoiseDiag;
        Form_ShowSummaryDiagInfo m_Form_ShowSummaryDiagInfo;

        HPTask_ReadSingleVariable m_TaskForAdvDiag_ReadIspAddress;
        HPTask_WriteSingleVariable m_TaskForAdvDiag_EnableTransport;
        HPTask_WriteSingleVariable m_TaskForAdvDiag_DisableTransport;

        bool m_AuEnabled_HeaderVariables;
        bool m_AuEnabled_DataTableVariables;
        bool m_AuEnabled_TrendsVariables;
        bool m_AuEnabled_UserFormVariables;

        bool m_ShowAgcInDb;
        volatile bool mv_UpdateEnabled;
        double m_MaxFlowSpeed = 30;

        /// <summary>
        /// Каталог файлов диагностики.
        /// </summary>
        string DiagnosticPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

        internal UpdateIfIOChannelConnectedChanged_DLG m_UpdateIfIOChannelConnectedChanged_DLG;
        SlaveBeginDisposing_DLG m_SlaveBeginDisposing_DLG;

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

        public UserControl_RenladexDevice_v2(SlaveDevice_v3 _device)
        {
            Device_UFG_Renladex = _device;
            m_IUfgDiagnosticData = _device as IUfgDiagnosticData;

            SetPointList = S_CreateSetPointList(m_SetPoint_Profile_4R);

            m_UpdateIfIOChannelConnectedChanged_DLG = UpdateIfIOChannelConnectedChanged_Impl;
            m_SlaveBeginDisposing_DLG = Disposing_Impl;

            InitializeComponent();
            mv_UpdateEnabled = true;
        }

        private void UserControl_DeviceParameters_Load(object sender, EventArgs e)
        {
            m_MaxFlowSpeed = S_SetScales(m_MaxFlowSpeed, chart_FlowSpeeds, SetPointList, aGauge_Profile, aGauge_Symmetry, aGauge_Swirl,
                aGauge_CheckVss, aGauge_Device_BatteryLife, aGauge_Upow_device, aGauge_Termo_Device);

            UpdateMyView(null);
        }

        #region Уставки

        /// <summary>
        /// Уставки диагностических величин (общие для вкладок v2 и v3): MinY/MaxY - тревога,
        /// MinG/MaxG - предупреждение; первая - уставка профиля _profile.
        /// </summary>
        internal static List<SetPoint> S_CreateSetPointList(SetPoint _profile)
        {
            return new List<SetPoint>
            {
                _profile,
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
        }

        /// <summary>
        /// Шкалы вкладки (v2 и v3): ось графика скоростей по настройке программы (без неё -
        /// _maxFlowSpeed), зоны стрелочных индикаторов по уставкам _setPoints; возвращает предел оси.
        /// </summary>
        internal static double S_SetScales(double _maxFlowSpeed, Chart _flowSpeeds, List<SetPoint> _setPoints, AGauge _profile, AGauge _symmetry,
            AGauge _swirl, AGauge _checkVss, AGauge _battery, AGauge _voltage, AGauge _deviceT)
        {
            if (VK_UTSW_Ver8.Program.mainForm != null && VK_UTSW_Ver8.Program.mainForm.m_MySettings != null)
            {
                _maxFlowSpeed = VK_UTSW_Ver8.Program.mainForm.m_MySettings.MaxVisualFlowSpeed;
            }
            _flowSpeeds.ChartAreas[0].AxisY.Maximum = _maxFlowSpeed;
            _flowSpeeds.ChartAreas[0].AxisY.Minimum = -_maxFlowSpeed;

            Func<SetPointName, SetPoint> find = _name => _setPoints.Find(sp => sp.Name == _name);
            S_SetGaugeRanges(_profile, find(SetPointName.Profile), 0, 2);
            S_SetGaugeRanges(_symmetry, find(SetPointName.Symmetry), 0, 2);
            S_SetGaugeRanges(_swirl, find(SetPointName.Turbulence), 0, 2);
            S_SetGaugeRanges(_checkVss, find(SetPointName.SoundSpeedCheck), -15, 15);
            S_SetGaugeRanges(_battery, find(SetPointName.Battery), 0, 100);
            S_SetGaugeRanges(_voltage, find(SetPointName.Voltage), 1, 5);
            S_SetGaugeRanges(_deviceT, find(SetPointName.DeviceT), -40, 80);
            return _maxFlowSpeed;
        }

        private SetPoint FindSetPoint(SetPointName _name)
        {
            return SetPointList.Find(sp => sp.Name == _name);
        }

        private System.Drawing.Color GetColorBySetPoint(SetPoint sp)
        {
            return S_GetColorBySetPoint(sp);
        }

        private void SetGaugeRanges(AGauge _gauge, SetPointName _name, int _min, int _max)
        {
            S_SetGaugeRanges(_gauge, FindSetPoint(_name), _min, _max);
        }

        /// <summary>
        /// Тревога проверяется раньше предупреждения; граница NaN не проверяется; значение NaN -
        /// нет данных.
        /// </summary>
        internal static System.Drawing.Color S_GetColorBySetPoint(SetPoint sp)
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
        internal static void S_SetGaugeRanges(AGauge _gauge, SetPoint sp, int _min, int _max)
        {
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

        /// <summary>
        /// Усиление (дБ) по индексу АРУ (0...119); вне таблицы - NaN.
        /// </summary>
        internal static float S_GetAgcValueByIndex(int _index)
        {
            if (_index < 0 || _index >= S_AgcValuesByIndex.Length)
                return Single.NaN;
            return S_AgcValuesByIndex[_index];
        }

        #endregion

        #region Вызовы из потока устройства

        /// <summary>
        /// Смена состояния канала связи: без связи представление очищается.
        /// </summary>
        internal void UpdateIfIOChannelConnectedChanged_InvokeImpl(ConnectionStateEnum newState)
        {
            if (!mv_UpdateEnabled || IsDisposed || Disposing)
                return;
            S_InvokeConnectedChanged(this, m_UpdateIfIOChannelConnectedChanged_DLG.Invoke, newState);
        }

        /// <summary>
        /// Вызов _dlg(_state) в потоке интерфейса вкладки _control (v2 и v3); до создания окна
        /// вкладки (ни разу не показана) - никакого: представление очищает её Load.
        /// </summary>
        internal static void S_InvokeConnectedChanged(Control _control, Action<ConnectionStateEnum> _dlg, ConnectionStateEnum _state)
        {
            if (!_control.IsHandleCreated)
                return;
            if (_control.InvokeRequired)
            {
                _control.BeginInvoke(_dlg, _state);
            }
            else
            {
                _dlg(_state);
            }
        }

        private void UpdateIfIOChannelConnectedChanged_Impl(ConnectionStateEnum newState)
        {
            if (newState != ConnectionStateEnum.Connected && mv_UpdateEnabled)
            {
                UpdateMyView(null);
            }
        }

        /// <summary>
        /// Устройство освобождает свои представления: окно освобождается в потоке интерфейса;
        /// вкладку без окна освобождает главное окно вместе с её страницей.
        /// </summary>
        internal void Disposing_InvokeImpl()
        {
            mv_UpdateEnabled = false;
            if (IsDisposed || Disposing || !IsHandleCreated)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(m_SlaveBeginDisposing_DLG);
            }
            else
            {
                m_SlaveBeginDisposing_DLG();
            }
        }

        private void Disposing_Impl()
        {
            Dispose();
        }

        #endregion
    }
}
