namespace GALDELIX.Forms
{
    /// <summary>
    /// Хранение введённых паролей устройств.
    /// </summary>
    public enum PasswordCacheModeEnum
    {
        /// <summary> Не запоминать (запрос пароля при необходимости) </summary>
        NoCache,
        /// <summary> Запоминать до отключения </summary>
        DoEndSession,
        /// <summary> Запоминать только в текущей форме </summary>
        OnlyOnCurrentForm,
    }
}
