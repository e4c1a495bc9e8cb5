namespace SWL2.SceneStages
{
    /// <summary>
    /// Состояние сцены; его выставляет исполнитель сцен (экран заставки).
    /// </summary>
    internal enum SceneStatus
    {
        /// <summary> Сцена ещё не запускалась </summary>
        NotStarted = 0,
        /// <summary> Сцена выполняется </summary>
        InProgress,
        /// <summary> Сцена не может продолжаться: ожидание нажатия клавиши пользователем </summary>
        WaitForUserKeyPress,
        /// <summary> Сцена завершена </summary>
        Done,
    }
}
