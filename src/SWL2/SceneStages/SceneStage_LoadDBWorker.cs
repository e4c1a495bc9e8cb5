/*
 * Pipeline stage that creates or updates the local SQLite database from its model. On success it
 * opens the shared context in MyContext, which device registration relies on, and then applies the
 * default values.
 */
using System;

namespace SWL2.SceneStages
{
    internal sealed class SceneStage_LoadDBWorker : ASceneStage
    {
        private SceneStage_LoadDevTypes m_prevStageRef;

        public SceneStage_LoadDBWorker(SceneStage_LoadDevTypes prevStageRef, ProcessStageDLG reportDlg, object tag) :
            base(false, reportDlg, tag)
        {
            m_prevStageRef = prevStageRef;
        }

        public override void StageProcessImpl()
        {
            try
            {
                ReportProgress(-1, "Загрузка модуля работы с БД...");

                // Local DB
                m_GoodToNextStage = true;
                System.Collections.Generic.List<string> ErrList =  Databases.EntityDB_SettingsDB_SQLite.CreateOrUpdateLocalDB_ByModel_SQLite(null, null);
                // Only the first entry of the error list counts. A non-empty first message makes
                // the result Bad and becomes the result text; otherwise the text is "ВЫПОЛНЕНО".
                m_SceneResult = ErrList.Count > 0 && !string.IsNullOrEmpty(ErrList[0]) ? SceneResult.Bad : SceneResult.Good;
                m_SceneResultText = ErrList.Count > 0 && !string.IsNullOrEmpty(ErrList[0]) ? ErrList[0] : "ВЫПОЛНЕНО";

                if(m_SceneResult == SceneResult.Good)
                {
                    // Skipped on Bad, so MyContext.LocalDB_Context_SQLite stays null and device
                    // registration does nothing.
                    Databases.MyContext.LocalDB_Context_SQLite = new Databases.EntityDB_SettingsDB_SQLite(Databases.EntityDB_SettingsDB_SQLite.LocalDB_SQLite_Connection, false);
                    Databases.EntityDB_SettingsDB_SQLite.SetDefaultValuesDB();
                }
            }
            catch (Exception ex)
            {
                m_GoodToNextStage = false;
                m_SceneResult = SceneResult.Fail;
                m_SceneResultText = ex.Message;
            }
        }
    }
}
