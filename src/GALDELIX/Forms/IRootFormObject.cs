using System.Globalization;
using System.Windows.Forms;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Смена локали интерфейса.
    /// </summary>
    public delegate void LocaleChangedEventHandler(int newLocaleId, CultureInfo newLocale);

    /// <summary>
    /// Службы главного окна программы для его вкладок и дочерних форм.
    /// </summary>
    internal interface IRootFormObject
    {
        /// <summary> Настройки программы </summary>
        VK_UTSW_Ver8.TelteNexSoftSettings MySettings { get; }

        /// <summary> Смена локали интерфейса </summary>
        event LocaleChangedEventHandler LocaleChanged;

        /// <summary> Текст в строке состояния главного окна </summary>
        void UpdateToolStripStatusLabel(object sender, string newText, bool needRepaint);

        /// <summary> Сохранение содержимого таблицы в файл (выбор файла в диалоге) </summary>
        void SaveTableContentToFile_WithDialog(object sender, string dialogTitle, DataGridView sourceTable, string rowsHeaderColumnName);

        /// <summary>
        /// Чтение строк текстового файла, выбранного в диалоге; возвращает текст ошибки (null - прочитан или не выбран).
        /// </summary>
        string ReadTxtFileContent_WithDialog(object sender, string dialogTitle, bool textFilesOnly, out string[] fileLines, out string fileName);

        /// <summary> Главное окно закрывается </summary>
        bool FormClosing { get; }
    }
}
