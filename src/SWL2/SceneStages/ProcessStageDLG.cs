namespace SWL2.SceneStages
{
    /// <summary>
    /// Сообщение сцены о ходе работы: stageProgress = -1, пока процент неизвестен.
    /// </summary>
    internal delegate void ProcessStageDLG(ASceneStage stage, int stageProgress, string operationText, object userData);
}
