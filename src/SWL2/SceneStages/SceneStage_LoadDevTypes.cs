/*
 * Pipeline stage that builds the sorted map of supported slave device types for one device family.
 * The family comes from the loaded settings unless the constructor's family is forced. The map is
 * exposed to later stages, and an empty map stops the pipeline.
 */
using System;
using System.Collections.Generic;

using GALDELIX;
using GALDELIX.DataIO;

using VK_UTSW_Ver8;

namespace SWL2.SceneStages
{
    internal sealed class SceneStage_LoadDevTypes : ASceneStage
    {
        #region Поля

        private SortedList<String, Type> m_SupportedSlaveDevices;

        public SortedList<String, Type> SupportedSlaveDevices { get { return m_SupportedSlaveDevices; } }

        /// <summary>
        /// Найстройки ПО.
        /// </summary>
        private SceneStage_LoadConfig m_configStageRef;

        private AvailableDevicesFamiliesEnum m_UsedDevicesFamily;
        /// <summary>
        /// When true, the family passed to the constructor is kept even if settings are loaded.
        /// </summary>
        private bool m_useThisDevicesTypes;

        public string OldSWSettingsHashStr;
        #endregion Поля

        public SceneStage_LoadDevTypes(SceneStage_LoadConfig configStageRef, ProcessStageDLG reportDlg, AvailableDevicesFamiliesEnum _UsedDevicesFamily, bool useThisDevicesTypes, object tag) :
            base(false, reportDlg, tag)
        {
            m_configStageRef = configStageRef;
            m_UsedDevicesFamily = _UsedDevicesFamily;
            m_useThisDevicesTypes = useThisDevicesTypes;
        }

        public override void StageProcessImpl()
        {
            try
            {
                ReportProgress(-1, "Загрузка поддерживаемых устройств...");

                // ЗАГРУЖАЕМ ТИПЫ УСТРОЙСТВ КОТОРЫЕ РАБОТАЮТ С НАШИМ ПО
                TelteNexSoftSettings config = m_configStageRef != null ? m_configStageRef.SWSettings : null;
                // Settings override the constructor's family only when a config stage exists, its
                // settings loaded, and the family was not forced.
                if (config != null && !m_useThisDevicesTypes)
                {
                    m_UsedDevicesFamily = config.UsedDevicesFamily;
                }
                m_SupportedSlaveDevices = SlaveDevice_v3.S_GetSupportedSlaveDeviceTypes(m_UsedDevicesFamily);
                // An empty map gives Bad and blocks the next stage; the text reports the count,
                // for example "Загружено 0".
                m_GoodToNextStage = m_SupportedSlaveDevices.Count > 0;
                m_SceneResult = m_SupportedSlaveDevices.Count > 0 ? SceneResult.Good : SceneResult.Bad;
                m_SceneResultText = "Загружено " + m_SupportedSlaveDevices.Count.ToString();
            }
            catch (Exception ex)
            {
                m_GoodToNextStage = false;
                m_SceneResult = SceneResult.Fail;
                // On failure the exception is only logged, and the result text is left unset.
                EventLogger.AddLog(EventLogger.EventTypeEnum.Error, "SceneStage_LoadDevTypes.StageProcessImpl", ex.Message);
            }
        }
    }
}
