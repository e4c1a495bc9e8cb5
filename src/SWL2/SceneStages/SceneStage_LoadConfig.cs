/*
 * Pipeline stage that loads the software settings for a subtype UID from the registry or a file.
 * It exposes those settings, along with the previous settings hash, to later stages such as the
 * device type stage.
 */
namespace SWL2.SceneStages
{
    internal sealed class SceneStage_LoadConfig : ASceneStage
    {
        /// <summary>
        /// Настройки ПО.
        /// </summary>
        private VK_UTSW_Ver8.TelteNexSoftSettings m_SWSettings;

        public VK_UTSW_Ver8.TelteNexSoftSettings SWSettings { get { return m_SWSettings; } }

        private readonly string m_SWSubTypeUIDStr;
        public string OldSWSettingsHashStr;

        public SceneStage_LoadConfig(string _SWSubTypeUIDStr, ProcessStageDLG reportDlg, object tag) :
            base(false, reportDlg, tag)
        {
            m_SWSubTypeUIDStr = _SWSubTypeUIDStr;
        }

        public override void StageProcessImpl()
        {
            ReportProgress(-1, "Загрузка настроек...");

            m_SWSettings = VK_UTSW_Ver8.TelteNexSoftSettings.LoadFromRegistryOrFile(m_SWSubTypeUIDStr, out OldSWSettingsHashStr);

            // The next stage is allowed even when no settings load; in that case the result is
            // only marked Bad, with a message.
            m_GoodToNextStage = true;

            if (m_SWSettings == null)
            {
                m_SceneResultText = "Настройки не найдены";
            }
            m_SceneResult = m_SWSettings != null ? SceneResult.Good : SceneResult.Bad;
        }
    }
}
