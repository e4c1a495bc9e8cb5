using System.Globalization;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Смена языка интерфейса главного окна
    /// </summary>
    internal delegate void LocaleChangedEventDLG(int newLocaleId, CultureInfo newLocale);

    /// <summary>
    /// Услуги главного окна программы для вложенных в него элементов и окон
    /// </summary>
    internal interface IRootFormObject
    {
        /// <summary>
        /// Настройки программы
        /// </summary>
        VK_UTSW_Ver8.TelteNexSoftSettings MySettings { get; }

        event LocaleChangedEventDLG LocaleChanged;

        /// <summary>
        /// Текст в строке состояния главного окна
        /// </summary>
        void UpdateToolStripStatusLabel(object sender, string newText, bool needRepaint);

        /// <summary>
        /// Сохранение содержимого таблицы в текстовый файл (файл выбирает пользователь)
        /// </summary>
        void SaveTableContentToFile_WithDialog(object sender, string dialogTitle, DataGridView dgv, string rowHeadersCaption);

        /// <summary>
        /// Чтение текстового файла (файл выбирает пользователь).
        /// Возвращает текст ошибки или null при успехе.
        /// </summary>
        string ReadTxtFileContent_WithDialog(object sender, string dialogTitle, bool splitToLines, out string[] fileLines, out string fileName);

        /// <summary>
        /// Главное окно закрывается
        /// </summary>
        bool FormClosing { get; }
    }
}
