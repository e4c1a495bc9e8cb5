namespace SWL2.SceneStages
{
    /// <summary>
    /// Base of a start-up stage: the runner calls StageProcessImpl, then reads MyStatus, MyResult,
    /// SceneResultText and GoodToNextStage to decide what comes next.
    /// </summary>
    internal abstract class ASceneStage
    {
        #region Поля

        public object Tag;

        /// <summary>
        /// Вызывается в точке ReportProgress, что позволяет обмениваться сообщениями между рабочими потоками.
        /// </summary>
        private ProcessStageDLG m_ReportDlg;

        /// <summary>
        /// Возможен ли переход в состояние SceneStatus.WaitForUserKeyPress или следующую сцену ?
        /// </summary>
        protected bool m_GoodToNextStage;

        /// <summary>
        /// Поддерживается ли режим отмены ?
        /// </summary>
        protected bool m_SupportCancel;

        /// <summary>
        /// Состояние сцены.
        /// </summary>
        internal SceneStatus m_SceneStatus;

        /// <summary>
        /// Результат сцены.
        /// </summary>
        protected SceneResult m_SceneResult;

        /// <summary>
        /// Текст результата сцены.
        /// </summary>
        protected string m_SceneResultText;

        public abstract void StageProcessImpl();

        /// <summary>
        /// Используется для отмены выполнения сцены.
        /// </summary>
        protected volatile bool mv_DoWork = true;

        #endregion Поля

        /// <summary>
        /// reportDlg may be null; ReportProgress then does nothing, and ReportDlg can set it later.
        /// </summary>
        protected ASceneStage(bool supportCancel, ProcessStageDLG reportDlg, object tag)
        {
            m_SupportCancel = supportCancel;
            m_ReportDlg = reportDlg;
            Tag = tag;
        }

        /// <summary>
        /// A stageProgress of -1 is what the stages pass before any percentage is known.
        /// </summary>
        protected void ReportProgress(int stageProgress, string operationText, object userData)
        {
            // The delegate is read here without locking, so setting ReportDlg from another thread
            // while a stage is running may or may not take effect for this call.
            if (m_ReportDlg != null)
                m_ReportDlg(this, stageProgress, operationText, userData);
        }

        public void ReportProgress(int stageProgress, string operationText)
        {
            ReportProgress(stageProgress, operationText, null);
        }

        // запихивание ссылки на метод обновления GUI
        /// <summary>
        /// Устанавливает делегат редактирующий UI во время работы сцены.
        /// </summary>
        public ProcessStageDLG ReportDlg { set { m_ReportDlg = value; } }

        /// <summary>
        /// Текущее состояние сцены.
        /// </summary>
        public SceneStatus MyStatus { get { return m_SceneStatus; } }

        /// <summary>
        /// Текущий результат сцены.
        /// </summary>
        public SceneResult MyResult { get { return m_SceneResult; } }

        /// <summary>
        /// Результат сцены в виде текста.
        /// </summary>
        public string SceneResultText { get { return m_SceneResultText; } }

        /// <summary>
        /// Поддерживается ли режим отмены выполнения сцены ?
        /// </summary>
        public bool SupportCancel { get { return m_SupportCancel; } }

        /// <summary>
        /// Можно переходить к следующей сцене ?
        /// </summary>
        public bool GoodToNextStage { get { return m_GoodToNextStage; } }

        #region Методы и реализации

        /// <summary>
        /// Вызовет BeginCancelStage для активной сцены.
        /// </summary>
        public virtual void BeginCancelStage()
        {
            // Stages built with supportCancel false ignore this call, so their StageProcessImpl
            // always runs to the end.
            if (m_SupportCancel)
                mv_DoWork = false;
        }

        #endregion Методы и реализации
    }
}
