using System.Globalization;
using System.Threading;

namespace VK_UTSW_Ver8
{
    /// <summary>
    /// Идентификаторы строк, выдаваемых Localization_1.GetLocalizedString_ById.
    /// </summary>
    internal enum LocalizedStrIDs
    {
        /// <summary> Неверные параметры командной строки </summary>
        Errors_0_InvalidArgument,
        /// <summary> Сбой программы: {0} - сообщение, {1} - стек вызовов </summary>
        Errors_1_ProgramException,
    }

    /// <summary>
    /// Локализация модуля запуска: локали - общие с GALDELIX.Localization, плюс собственные строки.
    /// </summary>
    internal static class Localization_1
    {
        public const int LocaleId_Rus = GALDELIX.Localization.LocaleId_Rus;
        public const int LocaleId_Eng = GALDELIX.Localization.LocaleId_Eng;
        public static int LocaleId_SYS { get { return GALDELIX.Localization.LocaleId_SYS; } }
        public static CultureInfo CurrentLocale { get { return GALDELIX.Localization.CurrentLocale; } }

        private static readonly string[] S_Strings_Rus = new string[]
        {
            "Неверные параметры запуска программы. Формат: <адрес> <идентификатор устройства> <адрес на шине> <хэш карты параметров>",
            "Сбой программы: {0}\r\n{1}",
        };
        private static readonly string[] S_Strings_Eng = new string[]
        {
            "Invalid program arguments. Format: <endpoint> <device id> <bus address> <parameters map hash>",
            "Program failure: {0}\r\n{1}",
        };

        public static void Init()
        {
            GALDELIX.Localization.Init();
        }

        public static bool ChangeLocale(int _localeId, Thread _thread)
        {
            return GALDELIX.Localization.ChangeLocale(_localeId, _thread);
        }

        /// <summary>
        /// Строка на языке текущей локали (русский, иначе английский).
        /// </summary>
        public static string GetLocalizedString_ById(LocalizedStrIDs _id)
        {
            string[] strings = GALDELIX.Localization.LocaleIsIdent(CurrentLocale.LCID, LocaleId_Rus) ? S_Strings_Rus : S_Strings_Eng;
            return strings[(int)_id];
        }
    }
}
