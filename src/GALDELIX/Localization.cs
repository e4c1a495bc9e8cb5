using System;
using System.Globalization;
using System.Threading;

namespace GALDELIX
{
    /// <summary>
    /// Язык интерфейса программы: идентификаторы локалей (LCID) и текущая локаль.
    /// </summary>
    internal static class Localization
    {
        /// <summary> Русский (ru-RU) </summary>
        public const int LocaleId_Rus = 0x0419;
        /// <summary> Английский (en-US) </summary>
        public const int LocaleId_Eng = 0x0409;
        /// <summary> Локаль операционной системы </summary>
        public static readonly int LocaleId_SYS = CultureInfo.InstalledUICulture.LCID;

        private static CultureInfo S_CurrentLocale = CultureInfo.CurrentUICulture;

        /// <summary> Текущая локаль интерфейса </summary>
        public static CultureInfo CurrentLocale { get { return S_CurrentLocale; } }

        /// <summary>
        /// Текущей становится локаль интерфейса вызывающего потока.
        /// </summary>
        public static void Init()
        {
            S_CurrentLocale = Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Локали одного языка (совпадает первичный идентификатор языка, младшие 10 бит LCID).
        /// </summary>
        public static bool LocaleIsIdent(int _localeId_1, int _localeId_2)
        {
            return (_localeId_1 & 0x3FF) == (_localeId_2 & 0x3FF);
        }

        /// <summary>
        /// Смена локали интерфейса для потока _thread (null - текущий поток); false - локаль не найдена.
        /// </summary>
        public static bool ChangeLocale(int _localeId, Thread _thread)
        {
            CultureInfo newLocale;
            try
            {
                newLocale = new CultureInfo(_localeId);
            }
            catch (ArgumentException)
            {
                return false;
            }
            (_thread ?? Thread.CurrentThread).CurrentUICulture = newLocale;
            S_CurrentLocale = newLocale;
            return true;
        }
    }
}
