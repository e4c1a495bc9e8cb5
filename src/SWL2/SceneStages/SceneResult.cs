namespace SWL2.SceneStages
{
    /// <summary>
    /// Результат сцены.
    /// </summary>
    internal enum SceneResult
    {
        Good,
        Bad,
        Fail,
    }
}
