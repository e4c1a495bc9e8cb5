/*
 * Runs a list of startup stages one after another on a background thread while the form shows
 * total and per-stage progress, then closes itself after a delay. The thread starts once the form
 * is shown, and every UI update from it is marshalled through BeginInvoke. Null entries in the
 * stage array are skipped but still advance the total bar. A stage that reports it cannot continue
 * shows its result and blocks the thread on an event set by the key or mouse handler; the loop
 * then stops.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SWL2.SceneStages;

namespace SWL2
{
    /// <summary>
    /// Экран заставки: по очереди выполняет сцены запуска (пустые пропускаются) в рабочем потоке,
    /// показывает их ход и закрывается сам. Сцена, после которой продолжать нельзя, показывает
    /// свой результат и ждёт нажатия клавиши.
    /// </summary>
    internal partial class SolveNoSplashScreen : Form
    {
        private readonly ASceneStage[] m_Stages;
        private readonly int m_CloseDelay_MS;
        private Thread m_StagesThread;
        private readonly ManualResetEvent m_UserKeyPressed = new ManualResetEvent(false);
        /// <summary>
        /// Volatile because the worker thread writes it while LastStageIndex may be read from the
        /// UI thread.
        /// </summary>
        private volatile int mv_LastStageIndex = -1;

        /// <summary>
        /// Индекс последней выполненной сцены в массиве сцен (-1 - ни одной).
        /// </summary>
        public int LastStageIndex { get { return mv_LastStageIndex; } }

        public SolveNoSplashScreen()
        {
            InitializeComponent();
        }

        /// <param name="_stagesQuantity">число этапов на шкале общего хода</param>
        /// <param name="_title">надпись заставки</param>
        /// <param name="_stages">сцены по порядку (null - этап пропускается)</param>
        /// <param name="_closeDelay_MS">время показа итога перед закрытием</param>
        public SolveNoSplashScreen(int _stagesQuantity, string _title, ASceneStage[] _stages, int _closeDelay_MS)
            : this()
        {
            m_Stages = _stages;
            m_CloseDelay_MS = _closeDelay_MS;
            label_Title.Text = _title;
            // UpdateTotalProgress clamps to this maximum, so with 3 here and 5 stages the bar
            // takes values 1, 2, 3, 3, 3.
            progressBar_Total.Maximum = _stagesQuantity;
            if (RawDataContainer.SplashScreenBackgroundImage != null)
            {
                this.BackgroundImage = Image.FromStream(new MemoryStream(RawDataContainer.SplashScreenBackgroundImage));
            }
        }

        private void SolveNoSplashScreen_Shown(object sender, EventArgs e)
        {
            // Started from Shown rather than the constructor, so the window handle exists before
            // the worker's first BeginInvoke call.
            m_StagesThread = new Thread(ProcessStages);
            m_StagesThread.IsBackground = true;
            m_StagesThread.Start();
        }

        private void ProcessStages()
        {
            if (m_Stages != null)
            {
                for (int i = 0; i < m_Stages.Length; i++)
                {
                    ASceneStage stage = m_Stages[i];
                    // Called before the null check, so skipped stages still move the total bar.
                    UpdateTotalProgress(i + 1);
                    if (stage == null)
                    {
                        continue;
                    }
                    mv_LastStageIndex = i;
                    // Routes the stage's own progress reports into StageReport, which updates the
                    // stage bar on the UI thread.
                    stage.ReportDlg = StageReport;
                    stage.m_SceneStatus = SceneStatus.InProgress;
                    stage.StageProcessImpl();
                    if (!stage.GoodToNextStage)
                    {
                        stage.m_SceneStatus = SceneStatus.WaitForUserKeyPress;
                        // If the stage set no result text, the name of its MyResult value is shown
                        // instead.
                        ShowStageText(stage, (stage.SceneResultText ?? stage.MyResult.ToString())
                            + "\r\nНажмите любую клавишу для продолжения");
                        // A ManualResetEvent stays signalled after Set, so a key or click that
                        // came earlier lets this wait return at once.
                        m_UserKeyPressed.WaitOne();
                        stage.m_SceneStatus = SceneStatus.Done;
                        // The remaining stages are not run, but the close delay below still
                        // applies.
                        break;
                    }
                    stage.m_SceneStatus = SceneStatus.Done;
                    if (!String.IsNullOrEmpty(stage.SceneResultText))
                    {
                        ShowStageText(stage, stage.SceneResultText);
                    }
                }
            }
            // Sleeps on the worker so the UI keeps painting; Close must run on the UI thread,
            // hence BeginInvoke.
            Thread.Sleep(m_CloseDelay_MS);
            BeginInvoke(new MethodInvoker(Close));
        }

        private void StageReport(ASceneStage stage, int stageProgress, string operationText, object userData)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                label_StageText.Text = operationText;
                // Any value outside 0..100, for example -1, switches the bar to marquee to show
                // progress of unknown size.
                if (stageProgress >= 0 && stageProgress <= 100)
                {
                    progressBar_Stage.Style = ProgressBarStyle.Continuous;
                    progressBar_Stage.Value = stageProgress;
                }
                else
                {
                    progressBar_Stage.Style = ProgressBarStyle.Marquee;
                }
            }));
        }

        private void ShowStageText(ASceneStage stage, string text)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                label_StageText.Text = text;
                progressBar_Stage.Style = ProgressBarStyle.Continuous;
                // The stage bar ends full only for a Good result; any other result leaves it
                // empty.
                progressBar_Stage.Value = stage.MyResult == SceneResult.Good ? 100 : 0;
            }));
        }

        private void UpdateTotalProgress(int stageNumber)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                progressBar_Total.Value = Math.Min(stageNumber, progressBar_Total.Maximum);
            }));
        }

        private void SolveNoSplashScreen_KeyOrMouse(object sender, EventArgs e)
        {
            m_UserKeyPressed.Set();
        }
    }
}
