/*
 * Cancelable stage that waits a given number of seconds while reporting percent progress. It
 * sleeps in slices of at most one second, so BeginCancelStage takes effect within about a second.
 */
namespace SWL2.SceneStages
{
    internal sealed class SceneStage_Pause : ASceneStage
    {
        private CommonLicenseInfo m_LicInfo;
        public CommonLicenseInfo LicInfo { get { return m_LicInfo; } }

        private readonly int m_pauseSeconds;

        public SceneStage_Pause(int pauseSeconds, ProcessStageDLG reportDlg, object tag) :
            base(true, reportDlg, tag)
        {
            m_pauseSeconds = pauseSeconds;
        }

        public override void StageProcessImpl()
        {
            try
            {
                ReportProgress(-1, "Выдержка времени...");
                
                System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
                int maxTimeoutsMS = 1000;
                int maxWaitTimeMs = m_pauseSeconds*1000;
                // Starts at 1000 only so that the loop is entered; it is recomputed from the
                // elapsed time straight away.
                int currWaitTimeMs = 1000;
                while (mv_DoWork && currWaitTimeMs >= 10)
                {
                    int currElapsedMS = (int) sw.ElapsedMilliseconds;
                    currWaitTimeMs = maxWaitTimeMs - currElapsedMS;
                    if (currWaitTimeMs >= 10)
                    {
                        if(currWaitTimeMs > maxTimeoutsMS) currWaitTimeMs = maxTimeoutsMS;
                        
                        System.Threading.Thread.Sleep(currWaitTimeMs);

                        // Progress uses the elapsed time from before the sleep. For a 3 second
                        // pause, reports come at about 0, 33 and 66 percent, and the loop ends
                        // once less than 10 ms remain. With 0 seconds this branch is never
                        // reached, so there is no division by zero.
                        int progressPrc = currElapsedMS*100/maxWaitTimeMs;
                        if(progressPrc > 100) progressPrc = 100;
                        ReportProgress(progressPrc, "Выдержка времени...");

                    }
                }

                // A cancelled wait also ends as Good.
                m_GoodToNextStage = true;
                m_SceneResult = SceneResult.Good;
            }
            catch
            {
                m_SceneResult = SceneResult.Fail;
            }
        }
    }
}
