/*
 * Lets a user read, edit and write the gas-mixture composition and calculation method of up to
 * three devices, each shown as one value column of a grid. _LoadGasMixProperties binds the
 * devices, creates one read task per channel and fills the method list from the first device.
 * button_Read_Click starts those tasks, and _GasMix_TransactionDoneEventImpl brings each
 * completion onto the UI thread, where it builds rows, fills values and ranges, and updates the
 * header sums. The Accept and Change buttons go through WriteNewGasMixOrNewMethod, which queues
 * write and apply tasks, asks for a password and starts them; the completion handler then reports
 * the outcome and reads again. m_GM_ActiveTransactionsList holds the pending tasks of the current
 * cycle, and a cycle ends when that list empties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using GALDELIX.DataIO;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Holds the per-channel task arrays, the shared pending-task list and the grid. All of these
    /// are only changed on the UI thread, because completions arriving from other threads are
    /// marshalled back with Invoke before anything is touched.
    /// </summary>
    internal class GasMixV2_UserControl : UserControl
    {
        /// <summary>
        /// One text set per supported locale. Both stay null until the Load handler runs, so a
        /// locale change before Load finds no set and changes nothing.
        /// </summary>
        private Locale_Strings m_Locale_Rus_Strings;
        private Locale_Strings m_Locale_Eng_Strings;
        /// <summary>
        /// Text set that messages and dialogs read from. It is null before Load, which is why
        /// _LoadGasMixProperties checks it before setting a header.
        /// </summary>
        private Locale_Strings m_Locale_Strings_Cur;

        /// <summary>
        /// Host form. It may be null: the status-label forwarder then does nothing, and the save
        /// and load menu actions are disabled or skipped.
        /// </summary>
        private IRootFormObject m_ParentFeatures;
        /// <summary>
        /// Calculators of the first bound device. Key is the text shown in the list box and Value
        /// is the method id written to the device, and the array index matches the list-box item
        /// index.
        /// </summary>
        private KeyValuePair<string, string>[] m_AvailableCalculators;
        /// <summary>
        /// True while a method change is in flight. It picks the title of the error box or the text
        /// of the success box, and it is cleared once the pending list empties.
        /// </summary>
        private bool m_NeedWriteCalcMethod;
        /// <summary>
        /// Holds the error text of a failed write, so that the summary shown after the last task of
        /// the cycle still reports it when that last task itself succeeded.
        /// </summary>
        private string m_GM_WriteErrorMsg;

        /// <summary>
        /// All controls and event wiring come from InitializeComponent; the locale texts are set up
        /// later, in the Load handler.
        /// </summary>
        public GasMixV2_UserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds both locale text sets. The Russian set is a snapshot of the texts already on the
        /// controls, and the English set is written out in code. Design mode is skipped so that the
        /// designer never runs this setup.
        /// </summary>
        private void GasMixV2_UserControl_Load(object sender, EventArgs e)
        {
            if (this.DesignMode) { return; }

            m_Locale_Rus_Strings = new Locale_Strings();
            // These reads must happen before any locale change rewrites the controls, otherwise
            // the Russian set would copy English text.
            m_Locale_Rus_Strings.groupBox1 = this.groupBox1.Text;
            m_Locale_Rus_Strings.groupBox2 = this.groupBox2.Text;
            m_Locale_Rus_Strings.button_GM_Read = this.button_GM_Read.Text;
            m_Locale_Rus_Strings.button_GM_Accept = this.button_GM_Accept.Text;
            m_Locale_Rus_Strings.button_ChangeMethod = this.button_ChangeMethod.Text;

            m_Locale_Rus_Strings.toolStripMenuItem_ToRowCells = this.toolStripMenuItem_ToRowCells.Text;
            m_Locale_Rus_Strings.toolStripMenuItem_ToColumns = this.toolStripMenuItem_ToColumns.Text;
            m_Locale_Rus_Strings.toolStripMenuItem_SaveToFile = this.toolStripMenuItem_SaveToFile.Text;
            m_Locale_Rus_Strings.загрузитьИзФайлаToolStripMenuItem = this.загрузитьИзФайлаToolStripMenuItem.Text;


            m_Locale_Rus_Strings.Column_GaxMixParam_Name = this.Column_GaxMixParam_Name.HeaderText;
            m_Locale_Rus_Strings.Column_GaxMixParam_MeasUnit = this.Column_GaxMixParam_MeasUnit.HeaderText;
            m_Locale_Rus_Strings.Column_GaxMixParam_Value1 = this.Column_GaxMixParam_Value1.HeaderText;
            m_Locale_Rus_Strings.Column_GaxMixParam_Value2 = this.Column_GaxMixParam_Value2.HeaderText;
            m_Locale_Rus_Strings.Column_GaxMixParam_Value3 = this.Column_GaxMixParam_Value3.HeaderText;
            m_Locale_Rus_Strings.Column_GaxMixParam_Diapazon = this.Column_GaxMixParam_Diapazon.HeaderText;

            // Error_1 titles a server error on read, Error_2 reports a failed read, and Error_3 to
            // Error_5 name write results. Error_6 and Error_7 title the write summary, and Error_8
            // blocks a gas-mix write when the method differs from the device's.
            m_Locale_Rus_Strings.Error_1 = "Несоответствие типа прибора или версии КР";
            m_Locale_Rus_Strings.Error_2 = "Не удалось считать метод расчёта и его параметры";
            m_Locale_Rus_Strings.Error_3 = "Нет ответа";
            m_Locale_Rus_Strings.Error_4 = "Указан неверный пароль";
            m_Locale_Rus_Strings.Error_5 = "Время действия пароля истекло";
            m_Locale_Rus_Strings.Error_6 = "Ошибка при смене метода расчёта";
            m_Locale_Rus_Strings.Error_7 = "Ошибка применения параметров";
            m_Locale_Rus_Strings.Error_8 = "Метод расчёта Ксж отличается от установленного в приборе. Сначала измените метод!";

            // Message_3 is the header for a lone value column; Message_4 to Message_9 cover
            // cancelled or successful writes and the password prompts.
            m_Locale_Rus_Strings.Message_3 = "Значение";
            m_Locale_Rus_Strings.Message_4 = "Смена метода расчёта отменена";
            m_Locale_Rus_Strings.Message_5 = "Смена состава газа отменена";
            m_Locale_Rus_Strings.Message_6 = "Введите пароль для изменения метода расчёта";
            m_Locale_Rus_Strings.Message_7 = "Введите пароль для изменения состава газа";
            m_Locale_Rus_Strings.Message_8 = "Метод расчёта изменён";
            m_Locale_Rus_Strings.Message_9 = "Параметры метода расчёта изменены";

            // Text_1, Text_2 and Text_3 are compared with the name and unit cells during
            // validation to find the density and humidity rows. Those rows are only recognised
            // when the texts the device supplies match these strings exactly.
            m_Locale_Rus_Strings.Text_1 = "Плотность при С.У.";
            m_Locale_Rus_Strings.Text_2 = "кг/м³";
            m_Locale_Rus_Strings.Text_3 = "г/м³";
            m_Locale_Rus_Strings.Text_4 = "Неподходящее значение абсолютной влажности";
            m_Locale_Rus_Strings.Text_5 = "Использовать введённое значение?";
            m_Locale_Rus_Strings.Text_6 = "Попытка ввода неподходящего значения";
            m_Locale_Rus_Strings.Text_7 = "Файл для сохранения состава газа";
            m_Locale_Rus_Strings.Text_8 = "Выберите файл с составом газа";
            m_Locale_Rus_Strings.Text_9 = "Ошибка при загрузке";


            // English texts for the same fields. The English control texts are fixed here, not
            // taken from the controls.
            m_Locale_Eng_Strings = new Locale_Strings();

            m_Locale_Eng_Strings.groupBox1 = "Calculation method";
            m_Locale_Eng_Strings.groupBox2 = "Calculation parameters";
            m_Locale_Eng_Strings.button_GM_Read = "READ method and values";
            m_Locale_Eng_Strings.button_GM_Accept = "WRITE values";
            m_Locale_Eng_Strings.button_ChangeMethod = "Change the method";

            m_Locale_Eng_Strings.toolStripMenuItem_ToRowCells = "Cell -->> All channels";
            m_Locale_Eng_Strings.toolStripMenuItem_ToColumns = "Column -->> All channels";
            m_Locale_Eng_Strings.toolStripMenuItem_SaveToFile = "Save to file";
            m_Locale_Eng_Strings.загрузитьИзФайлаToolStripMenuItem = "Load from file";

            m_Locale_Eng_Strings.Column_GaxMixParam_Name = "Name";
            m_Locale_Eng_Strings.Column_GaxMixParam_MeasUnit = "Unit";
            m_Locale_Eng_Strings.Column_GaxMixParam_Value1 = "Channel 1";
            m_Locale_Eng_Strings.Column_GaxMixParam_Value2 = "Channel 2";
            m_Locale_Eng_Strings.Column_GaxMixParam_Value3 = "Channel 3";
            m_Locale_Eng_Strings.Column_GaxMixParam_Diapazon = "Range";

            m_Locale_Eng_Strings.Error_1 = "The mismatch of the device type and version";
            m_Locale_Eng_Strings.Error_2 = "Could not read values";
            m_Locale_Eng_Strings.Error_3 = "No answer";
            m_Locale_Eng_Strings.Error_4 = "The password is wrong";
            m_Locale_Eng_Strings.Error_5 = "The duration of the password has expired";
            m_Locale_Eng_Strings.Error_6 = "Error when changing the calculation method";
            m_Locale_Eng_Strings.Error_7 = "Error applying parameters";
            m_Locale_Eng_Strings.Error_8 = "The chosen method of calculation differs from the one installed in the device. Change the method first!";

            m_Locale_Eng_Strings.Message_3 = "Value";
            m_Locale_Eng_Strings.Message_4 = "Change the method of calculation cancelled";
            m_Locale_Eng_Strings.Message_5 = "Gas composition change canceled";
            m_Locale_Eng_Strings.Message_6 = "Enter the password to change the calculation method";
            m_Locale_Eng_Strings.Message_7 = "Enter the password to change the gas composition";
            m_Locale_Eng_Strings.Message_8 = "Calculation method changed";
            m_Locale_Eng_Strings.Message_9 = "The parameters of the calculation method changed";

            m_Locale_Eng_Strings.Text_1 = "Density under Std. Cond.";
            m_Locale_Eng_Strings.Text_2 = "kg/m³";
            m_Locale_Eng_Strings.Text_3 = "g/m³";
            m_Locale_Eng_Strings.Text_4 = "The wrong value of the absolute humidity";
            m_Locale_Eng_Strings.Text_5 = "To use the value entered?";
            m_Locale_Eng_Strings.Text_6 = "Attempting to enter an inappropriate value";
            m_Locale_Eng_Strings.Text_7 = "File to save gas composition";
            m_Locale_Eng_Strings.Text_8 = "Select the file with the composition of the gas";
            m_Locale_Eng_Strings.Text_9 = "Error loading";


            // Russian is the starting set, matching the texts the controls already show.
            m_Locale_Strings_Cur = m_Locale_Rus_Strings;
        }
        /// <summary>
        /// Applies the set that matches the new locale id. Only the Russian and English ids are
        /// known, and any other id leaves every text as it is. If an id matched both checks,
        /// English would win because it is tested second. The current set is switched last, so
        /// later messages use the new language.
        /// </summary>
        private void LocaleChangedImpl(int newLocaleId, System.Globalization.CultureInfo newLocale)
        {
            Locale_Strings newSel = null;

            if (Localization.LocaleIsIdent(newLocaleId, Localization.LocaleId_Rus)) { newSel = m_Locale_Rus_Strings; }
            if (Localization.LocaleIsIdent(newLocaleId, Localization.LocaleId_Eng)) { newSel = m_Locale_Eng_Strings; }

            if (newSel != null)
            {
                this.groupBox1.Text = newSel.groupBox1;
                this.groupBox2.Text = newSel.groupBox2;
                this.button_GM_Read.Text = newSel.button_GM_Read;
                this.button_GM_Accept.Text = newSel.button_GM_Accept;
                this.button_ChangeMethod.Text = newSel.button_ChangeMethod;

                this.toolStripMenuItem_ToRowCells.Text = newSel.toolStripMenuItem_ToRowCells;
                this.toolStripMenuItem_ToColumns.Text = newSel.toolStripMenuItem_ToColumns;
                this.toolStripMenuItem_SaveToFile.Text = newSel.toolStripMenuItem_SaveToFile;
                this.загрузитьИзФайлаToolStripMenuItem.Text = newSel.загрузитьИзФайлаToolStripMenuItem;


                this.Column_GaxMixParam_Name.HeaderText = newSel.Column_GaxMixParam_Name;
                this.Column_GaxMixParam_MeasUnit.HeaderText = newSel.Column_GaxMixParam_MeasUnit;
                this.Column_GaxMixParam_Value1.HeaderText = newSel.Column_GaxMixParam_Value1;
                this.Column_GaxMixParam_Value2.HeaderText = newSel.Column_GaxMixParam_Value2;
                this.Column_GaxMixParam_Value3.HeaderText = newSel.Column_GaxMixParam_Value3;
                this.Column_GaxMixParam_Diapazon.HeaderText = newSel.Column_GaxMixParam_Diapazon;

                m_Locale_Strings_Cur = newSel;
            }
        }
        /// <summary>
        /// Stores the host and subscribes to its locale change. A null host is accepted and simply
        /// leaves locale switching and the status label unused.
        /// </summary>
        public void SetMainForm(IRootFormObject _ParentFeatures)
        {
            m_ParentFeatures = _ParentFeatures;
            if (_ParentFeatures != null)
            {
                m_ParentFeatures.LocaleChanged += LocaleChangedImpl;
            }
        }
        /// <summary>
        /// Forwards a status message to the host, passing this control as the source; without a
        /// host the call does nothing.
        /// </summary>
        private void UpdateToolStripStatusLabel(string msg, bool needRepaint)
        {
            if (m_ParentFeatures != null)
            {
                m_ParentFeatures.UpdateToolStripStatusLabel(this, msg, needRepaint);
            }
        }

        /// <summary>
        /// Tasks started in the current read or write cycle that have not yet completed. Each
        /// completion removes its task, and the list becoming empty is what ends the cycle:
        /// summary, control re-enabling and state reset.
        /// </summary>
        private List<DataIO.HighPriorityTask> m_GM_ActiveTransactionsList = new List<DataIO.HighPriorityTask>(3);
        private string m_prevDeviceGuid = string.Empty;

        /// <summary>
        /// List-box index of the method believed to be set in the device; -1 while it is unknown.
        /// </summary>
        private int m_GM_SelectedMethodIndex = -1;
        /// <summary>
        /// Index requested by the write in progress. A successful write copies it into
        /// m_GM_SelectedMethodIndex and sets it back to -1.
        /// </summary>
        private int m_IndexOfNewMethod = -1;

        /// <summary>
        /// Read from the task callbacks on other threads, hence volatile. It becomes true when the
        /// delegates are created and false in MainFormDisposing, after which late completions
        /// return without calling Invoke.
        /// </summary>
        private volatile bool mv_InvokeEnabled;

        #region Работа со смесью газов

        /// <summary>
        /// Rewrites each visible value column header with a second line showing either OK or the
        /// percentage sum of its writable rows. When the method needs full parts, Accept is enabled
        /// only if every visible column shows OK; otherwise the suffixes are removed and Accept is
        /// enabled. Change Method is enabled whenever the list offers more than one method.
        /// </summary>
        private void _UpdateFullGasMixProps(bool isFullGasMix)
        {
            bool enableAcceptGM = false;
            if (isFullGasMix)
            {
                // Counts the visible columns and those whose sum passed; when no column is
                // visible, both are 0 and Accept ends up enabled.
                int _GoodAcceptCount, _ControlloOfAllColumns;
                _GoodAcceptCount = _ControlloOfAllColumns = 0;
                for (int j = 0; j < m_ColumnsValues.Length; j++)
                {
                    if ((m_ColumnsValues[j] != null) && (m_ColumnsValues[j].Visible))
                    {
                        _ControlloOfAllColumns++;
                        double sum = 0.0;
                        double value;

                        int goodParsedCount, controlCount;
                        goodParsedCount = controlCount = 0;

                        for (int i = 0; i < dataGridView_GM.RowCount; i++)
                        {
                            // A cell holding something other than a string reads as null here and
                            // counts as empty, which keeps goodParsedCount below controlCount.
                            string strCellValue = dataGridView_GM[m_ColumnsValues[j].Index, i].Value as string;
                            if (dataGridView_GM.Rows[i].HeaderCell.Tag is DataIO.ASlaveVariable)
                            {
                                DataIO.ASlaveVariable sv = dataGridView_GM.Rows[i].HeaderCell.Tag as DataIO.ASlaveVariable;
                                // Only writable variables count toward the sum, and rows flagged
                                // UseInReport_HisData_Empty are left out of both counts.
                                if ((sv != null) && (sv.CanWrite) && ((sv.SpecialApplicable & DataIO.SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty) != DataIO.SpecialApplicableOfSlaveVar.UseInReport_HisData_Empty))
                                {
                                    controlCount++;
                                    if (!string.IsNullOrEmpty(strCellValue))
                                    {
                                        // Swaps the current-culture decimal separator for the
                                        // invariant one before parsing. With a comma culture,
                                        // "2,5" becomes "2.5" and parses as 2.5.
                                        if (double.TryParse(strCellValue.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator
                                            , System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                                            System.Globalization.NumberStyles.Float,
                                            System.Globalization.NumberFormatInfo.InvariantInfo,
                                            out value))
                                        {
                                            goodParsedCount++;
                                            sum += value;
                                        }
                                    }
                                }
                            }
                        }

                        string colText = m_ColumnsValues[j].HeaderText;
                        // Cuts the previous second line so the suffix does not pile up. Because
                        // the test is > 0, a header that begins with a line break is kept whole.
                        int endLinePos = colText.IndexOf("\r\n");

                        if (endLinePos > 0) { colText = colText.Substring(0, endLinePos); }

                        // Every writable row must parse and the total must lie within 0.0001 of
                        // 100. For example, 95.5 + 4.5 gives OK, while 95.5 + 4.0 shows "99.5000%"
                        // and leaves Accept disabled.
                        if (((goodParsedCount > 0) && (goodParsedCount == controlCount)) && ((sum >= 99.9999) && (sum <= 100.0001)))
                        {
                            colText += "\r\nOK";
                            _GoodAcceptCount++;
                        }
                        else
                            colText += string.Format("\r\n{0:N4}%", sum);


                        m_ColumnsValues[j].HeaderText = colText;
                    }
                }

                enableAcceptGM = (_GoodAcceptCount == _ControlloOfAllColumns);
            }
            else 
            {
                for (int j = 0; j < m_ColumnsValues.Length; j++)
                {
                    if ((m_ColumnsValues[j] != null) && (m_ColumnsValues[j].Visible))
                    {
                        string colText = m_ColumnsValues[j].HeaderText;
                        int endLinePos = colText.IndexOf("\r\n");
                        if (endLinePos > 0) { colText = colText.Substring(0, endLinePos); }
                        m_ColumnsValues[j].HeaderText = colText;
                    }
                }
                // Without full-parts checking, Accept does not depend on the sums.
                enableAcceptGM = true;
            }

            button_GM_Accept.Enabled = enableAcceptGM;
            // With a single method there is nothing to change to.
            button_ChangeMethod.Enabled = listBox_GasCalcs.Items.Count > 1;
        }
        /// <summary>
        /// Checks one column's molar parts with a calculator created for the method the device
        /// reported. It maps m_currentCalcMethodId to that method's key in the device's list,
        /// collects one value per gas component, and passes them to SetGasCmpsMolarParts, whose
        /// returned text is the error. It returns an empty string, meaning no complaint, when no
        /// calculator can be made or not every writable row gave a component value.
        /// </summary>
        private string _CheckFullGasMixProps(IHasGasMix_v2 gmV2, int valuesColumnIndex)
        {
            string r_ErrorTxt = string.Empty;

            string methodId = null;
            KeyValuePair<string, string>[] gasCalcs = gmV2.AvailableCalculators;

            // Looks up the method id among the Values and keeps the matching Key, since
            // CreateCalculator takes the Key.
            for (int cnt = 0; (methodId == null) && (cnt < gasCalcs.Length); cnt++)
            {
                if (gasCalcs[cnt].Value == m_currentCalcMethodId)
                {
                    methodId = gasCalcs[cnt].Key;
                }
            }

            VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common waterWorker = methodId == null ?
                null : VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.CreateCalculator(methodId);

            if (waterWorker != null)
            {
                double value;
                int controlCount = 0;
                // Keyed by component, so two rows naming the same component leave one entry.
                // values.Count then falls below controlCount and the check is skipped.
                SortedList<VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK, double> values = new SortedList<VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK, double>();

                for (int i = 0; i < dataGridView_GM.RowCount; i++)
                {
                    string strCellValue = dataGridView_GM[valuesColumnIndex, i].Value as string;
                    if (dataGridView_GM.Rows[i].HeaderCell.Tag is DataIO.ASlaveVariable)
                    {
                        DataIO.ASlaveVariable sv = dataGridView_GM.Rows[i].HeaderCell.Tag as DataIO.ASlaveVariable;
                        if ((sv != null) && (sv.CanWrite))
                        {
                            controlCount++;

                            VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK gasComponentId = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentIdByName(sv.Name);
                            // Rows whose name is not a known component, or whose text does not
                            // parse, add nothing to values.
                            if ((gasComponentId != VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet) && 
                                (!string.IsNullOrEmpty(strCellValue) && double.TryParse(strCellValue.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator
                                                                            , System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                                                                               System.Globalization.NumberStyles.Float, 
                                                                               System.Globalization.NumberFormatInfo.InvariantInfo, 
                                                                               out value)))
                            {
                                values[gasComponentId] = value;
                            }
                        }
                    }
                }

                // Runs the calculator check only when every writable row produced a value; a
                // partial column is returned unchecked as an empty string.
                if (controlCount > 0 && controlCount == values.Count)
                {
                    r_ErrorTxt = waterWorker.SetGasCmpsMolarParts(values);
                }
            }

            return r_ErrorTxt;
        }

        #endregion

        #region Реализация считывания состава смеси и записи метода/параметров

        /// <summary>
        /// One slot per channel. Slot i, the read task at i and m_ColumnsValues[i] all refer to the
        /// same device.
        /// </summary>
        private GALDELIX.DataIO.IHasGasMix_v2[] gm_ch = new GALDELIX.DataIO.IHasGasMix_v2[C_MaxDevices_BP20];
        private GALDELIX.DataIO.HPTask_ReadGasMix_v2[] readGasMixTask_X = new GALDELIX.DataIO.HPTask_ReadGasMix_v2[C_MaxDevices_BP20];

        private const int C_MaxDevices_BP20 = 3;
        /// <summary>
        /// Created once, on the first _LoadGasMixProperties call. They are handed to every task and
        /// reused by Invoke to re-enter the handlers on the UI thread.
        /// </summary>
        private DataIO.TransactionBeginEventDLG m_BeginTrGasMix;
        private DataIO.TransactionDoneEventDLG m_DoneTrGasMix;
        /// <summary>
        /// The three value columns, in channel order. The array is null until _LoadGasMixProperties
        /// runs, and the handlers index it directly.
        /// </summary>
        System.Windows.Forms.DataGridViewTextBoxColumn[] m_ColumnsValues;
        /// <summary>
        /// Method id read from the device by the last read started from the button. Accept and cell
        /// validation use it to pick the calculator.
        /// </summary>
        private string m_currentCalcMethodId;

        /// <summary>
        /// Its only job is to re-post the call to the UI thread; the re-entered call then finds no
        /// Invoke needed and does nothing.
        /// </summary>
        private void _GasMix_TransactionBeginEventImpl(object sender, DataIO.TransactionBeginEventArgs args)
        {
            if (mv_InvokeEnabled && InvokeRequired)
            {
                this.Invoke(m_BeginTrGasMix, sender, args);
                return;
            }
        }
        /// <summary>
        /// Handles every task completion. Calls from other threads are re-posted with Invoke. Once
        /// mv_InvokeEnabled is false, every call returns at once, even on the UI thread. The task's
        /// type decides which branch runs; the tail then closes the cycle once no task is pending.
        /// </summary>
        private void _GasMix_TransactionDoneEventImpl(object sender, DataIO.TransactionCompletedEventArgs args)
        {
            if (mv_InvokeEnabled)
            {
                if (InvokeRequired)
                {
                    this.Invoke(m_DoneTrGasMix, sender, args);
                    return;
                }
            }
            else
            {
                return;
            }
            string LastErrorMsg = null;

            DataIO.HPTask_ReadGasMix_v2 testTrOnReadGasMix = args.TrObject as DataIO.HPTask_ReadGasMix_v2;
            DataIO.HPTask_WriteVariablesList testTrOnWriteGasMix = args.TrObject as DataIO.HPTask_WriteVariablesList;
            DataIO.HPTask_WriteSingleVariable testTrOnWriteSingleVar = args.TrObject as DataIO.HPTask_WriteSingleVariable;


            // Read completion: builds or fills the grid from the properties the task returned.
            if (testTrOnReadGasMix != null)
            {
                bool _isFull = false;

                // Data is used only when every variable was read and the property list exists;
                // anything else goes to the error branch.
                if (testTrOnReadGasMix.AllVariablesIsReaded && testTrOnReadGasMix.MethodProperties != null)
                {
                    // Uses the method name the task reports. Failing that, when the device offers
                    // exactly one calculator, it uses that one.
                    string bestMethodId = testTrOnReadGasMix.SelectedCalcMethodName;
                    VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common gasMixWorker = null;
                    if(bestMethodId != null) { gasMixWorker = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.CreateCalculator(bestMethodId); }
                    else
                    {
                        IHasGasMix_v2 device = args.Target as IHasGasMix_v2;
                        if(device != null)
                        {
                            if(device.AvailableCalculators != null && device.AvailableCalculators.Length == 1)
                            {
                                bestMethodId = device.AvailableCalculators[0].Key;
                                gasMixWorker = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.CreateCalculator(bestMethodId);
                            }
                        }
                    }

                    // The grid is cleared when a read cycle starts, so only the first read to
                    // complete creates the rows, from its own property list. Later channels fill
                    // their column by row index.
                    if (dataGridView_GM.Rows.Count == 0)
                    {
                        for (int i = 0; i < testTrOnReadGasMix.MethodProperties.Count; i++)
                        {
                            int rowIndex = dataGridView_GM.Rows.Add(testTrOnReadGasMix.MethodProperties[i].Name, testTrOnReadGasMix.MethodProperties[i].MeasUnitStr);
                            // The header shows a running number, and its Tag keeps the property,
                            // which the sum and check code test for CanWrite.
                            dataGridView_GM.Rows[rowIndex].HeaderCell.Value = (i + 1).ToString();
                            dataGridView_GM.Rows[rowIndex].HeaderCell.Tag = testTrOnReadGasMix.MethodProperties[i];
                            dataGridView_GM[Column_GaxMixParam_Name.Index, rowIndex].ReadOnly = true;
                            dataGridView_GM[Column_GaxMixParam_MeasUnit.Index, rowIndex].ReadOnly = true;

                            // Component ranges come from the calculator as fractions and are
                            // scaled by 100 to percent. For example, 0.7 and 1.0 show as
                            // "70...100". Other rows keep their range unscaled, and if both
                            // density and humidity can be entered, the humidity range overwrites
                            // the density one.
                            Tuple<double, double> percentRange = null;
                            double multiplicationU_N = 100.0;
                            VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK gmComponent = VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet;
                            if (gasMixWorker != null) 
                            {
                                gmComponent = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentIdByName(testTrOnReadGasMix.MethodProperties[i].Name);
                                if (gmComponent == VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet)
                                {
                                    multiplicationU_N = 1.0;
                                    if (gasMixWorker.NeedEnterDencity)
                                    {
                                        percentRange = gasMixWorker.GetStdDencity_MinMax();
                                    }
                                    if ((gasMixWorker.MetodFeatures & VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs) == 
                                        VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs)
                                    {
                                        percentRange = gasMixWorker.GetHumidityAbs_MinMax();
                                    }
                                } else {
                                    percentRange = gasMixWorker.GetGasMixComponent_MinMax(gmComponent);
                                }
                            }
                            if (percentRange != null) {
                                dataGridView_GM[Column_GaxMixParam_Diapazon.Index, rowIndex].Value =
                                    string.Format("{0:G3}...{1:G3}", (percentRange.Item1 * multiplicationU_N), (percentRange.Item2 * multiplicationU_N));
                            }
                            else {
                                dataGridView_GM[Column_GaxMixParam_Diapazon.Index, rowIndex].Value = null;
                            }
                        }

                        // Only a read started from the button takes the device's method id and
                        // selection. The list is disabled while the selection is set, so its
                        // change handler ignores the change and does not start another read.
                        if (m_CommandControlRef == button_GM_Read)
                        {
                            m_currentCalcMethodId = testTrOnReadGasMix.SelectedCalcMethodId;
                            listBox_GasCalcs.Enabled = false;
                            listBox_GasCalcs.SelectedItem = null;
                            for (int i = 0; i < listBox_GasCalcs.Items.Count; i++)
                            {
                                if (bestMethodId == listBox_GasCalcs.GetItemText(listBox_GasCalcs.Items[i]))
                                {
                                    m_GM_SelectedMethodIndex = i;
                                    listBox_GasCalcs.SelectedIndex = i;
                                    break;
                                }
                            }
                            // With a single method and no name match, that method is selected
                            // anyway.
                            if (listBox_GasCalcs.SelectedIndex < 0 && listBox_GasCalcs.Items.Count == 1)
                            {
                                listBox_GasCalcs.SelectedIndex = 0;
                            }
                            listBox_GasCalcs.Enabled = true;
                        }
                    }

                    // The task's Tag is the column it was created with in _LoadGasMixProperties,
                    // which says where this channel's values go.
                    if (testTrOnReadGasMix.Tag is DataGridViewColumn)
                    {
                        DataGridViewColumn gmColumn_x = (DataGridViewColumn)(testTrOnReadGasMix.Tag);

                        IHasGasMix_v2 gasMixX = gmColumn_x.Tag as IHasGasMix_v2;
                        double sum = 0.0;
                        int goodAdded = 0;
                        int controlCount = 0;

                        // Full-parts checking applies only when the task reports a method id and
                        // the device says that method needs full parts.
                        bool validateGMValues = testTrOnReadGasMix.SelectedCalcMethodId != null && gasMixX != null && 
                            gasMixX.IsFullParts(testTrOnReadGasMix.SelectedCalcMethodId);
                        _isFull = validateGMValues;
                        // Limited by both counts, so a channel with more properties than the grid
                        // has rows drops the extra ones.
                        for (int i = 0; (i < testTrOnReadGasMix.MethodProperties.Count) && (i < dataGridView_GM.RowCount); i++)
                        {
                            string strVal = testTrOnReadGasMix.MethodProperties[i].GetFormattedValue();
                            dataGridView_GM[gmColumn_x.Index, i].Value = strVal;
                            // Each read resets the colour to black; a value outside the shown
                            // range then turns red.
                            dataGridView_GM[gmColumn_x.Index, i].Style.ForeColor = Color.Black;

                            Tuple<double, double> percentRange = null;
                            double multiplicationU_N = 100.0;
                            VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK gmComponent = VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet;
                            if (gasMixWorker != null)
                            {
                                gmComponent = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentIdByName(testTrOnReadGasMix.MethodProperties[i].Name);
                                if (gmComponent == VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet)
                                {
                                    multiplicationU_N = 1.0;
                                    if (gasMixWorker.NeedEnterDencity)
                                    {
                                        percentRange = gasMixWorker.GetStdDencity_MinMax();
                                    }
                                    if ((gasMixWorker.MetodFeatures & VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs) ==
                                        VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs)
                                    {
                                        percentRange = gasMixWorker.GetHumidityAbs_MinMax();
                                    }
                                }
                                else
                                {
                                    percentRange = gasMixWorker.GetGasMixComponent_MinMax(gmComponent);
                                }
                            }
                            if (percentRange != null)
                            {
                                dataGridView_GM[Column_GaxMixParam_Diapazon.Index, i].Value =
                                   string.Format("{0:G3}...{1:G3}", (percentRange.Item1 * multiplicationU_N), (percentRange.Item2 * multiplicationU_N));
                                  
                                // Text that does not parse is never coloured red.
                                double? doubleVal = CVT.NumbersWithFP.TryParseFromString(strVal);
                                if (doubleVal.HasValue && (doubleVal.Value < (percentRange.Item1 * multiplicationU_N) || doubleVal.Value > (percentRange.Item2 * multiplicationU_N)))
                                {
                                    dataGridView_GM[gmColumn_x.Index, i].Style.ForeColor = Color.Red;
                                }
                            }
                            else
                            {
                                dataGridView_GM[Column_GaxMixParam_Diapazon.Index, i].Value = null;
                            }

                            if (validateGMValues && testTrOnReadGasMix.MethodProperties[i].CanWrite)
                            {
                                controlCount++;

                                double goodStrVal;
                                if (double.TryParse(strVal.Replace(@",", System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator)
                                    , System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out goodStrVal))
                                {
                                    sum += goodStrVal;
                                    goodAdded++;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // A server error that has text shows that text under the Error_1 title; every
                    // other failure shows the generic Error_2.
                    if (testTrOnReadGasMix.LastTransactionResult == DataIO.TransactionResult.ServerError && (!string.IsNullOrEmpty(testTrOnReadGasMix.LastTrResultTxt)))
                    {
                        System.Windows.Forms.MessageBox.Show(testTrOnReadGasMix.LastTrResultTxt, m_Locale_Strings_Cur.Error_1);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(m_Locale_Strings_Cur.Error_2);
                    }
                }

                // When the last read of the cycle completes, the header sums are redone using this
                // completion's full-parts flag, which stays false when the read failed.
                m_GM_ActiveTransactionsList.Remove(testTrOnReadGasMix);
                if (m_GM_ActiveTransactionsList.Count == 0)
                {
                    _UpdateFullGasMixProps(_isFull);

                }

            }


            // Write completion for one device column; its Tag is the column given when the task
            // was created.
            if (testTrOnWriteGasMix != null)
            {
                DataGridViewColumn gmColumn_x = testTrOnWriteGasMix.Tag as DataGridViewColumn;

                if (testTrOnWriteGasMix.AllVariablesIsWrited && testTrOnWriteGasMix.LastTransactionResult == DataIO.TransactionResult.Done)
                {
                    // Only a successful write confirms the requested method as the device's
                    // current one.
                    if ((m_IndexOfNewMethod >= 0) && (m_GM_SelectedMethodIndex != m_IndexOfNewMethod))
                    {
                        m_GM_SelectedMethodIndex = m_IndexOfNewMethod;
                        m_IndexOfNewMethod = -1;
                    }

                    // A write that carried exactly one variable, as a method-only change does,
                    // leaves the colours alone; a gas-mix write of several variables turns the
                    // column dark green.
                    if ((testTrOnWriteGasMix.ToWriteVarsAndValues_Processed.Count != 1) ||
                        (testTrOnWriteGasMix.ToWriteVarsAndValues_Origin.Count != testTrOnWriteGasMix.ToWriteVarsAndValues_Processed.Count))
                    {
                        for (int i = 0; i < dataGridView_GM.RowCount; i++)
                        {
                            dataGridView_GM[gmColumn_x.Index, i].Style.ForeColor = Color.DarkGreen;
                        }
                    }
                }
                else
                {
                    // Maps result codes to messages. When no code matches, it falls back to the
                    // task's text, or to the result name if there is no text.
                    if (testTrOnWriteGasMix.LastTransactionResult == DataIO.TransactionResult.NoAnswer) 
                    { 
                        LastErrorMsg = m_Locale_Strings_Cur.Error_3; 
                    }
                    if ((testTrOnWriteGasMix.LastTransactionResult == DataIO.TransactionResult.ProtocolException)
                        || (testTrOnWriteGasMix.LastTransactionResult == DataIO.TransactionResult.InvalidPassword))
                    { 
                        LastErrorMsg = m_Locale_Strings_Cur.Error_4; 
                    }
                    if (testTrOnWriteGasMix.LastTransactionResult == DataIO.TransactionResult.PasswordIsOutOfDate) 
                    { 
                        LastErrorMsg = m_Locale_Strings_Cur.Error_5; 
                    }
                    if (LastErrorMsg == null)
                    {
                        LastErrorMsg = string.IsNullOrEmpty(testTrOnWriteGasMix.LastTrResultTxt) ?
                            testTrOnWriteGasMix.LastTransactionResult.ToString() : testTrOnWriteGasMix.LastTrResultTxt;
                    }
                    // Kept until the cycle ends, so an error is still reported if a later task of
                    // the same cycle succeeds.
                    m_GM_WriteErrorMsg = LastErrorMsg;

                    // Rows are marked only for multi-variable writes. An existing row error text
                    // is kept rather than replaced.
                    if (testTrOnWriteGasMix.ToWriteVarsAndValues_Origin.Count != 1)
                    {
                        for (int i = 0; i < dataGridView_GM.RowCount; i++)
                        {
                            dataGridView_GM[gmColumn_x.Index, i].Style.ForeColor = Color.Red;
                            if(string.IsNullOrEmpty(dataGridView_GM.Rows[i].HeaderCell.ErrorText))
                                dataGridView_GM.Rows[i].HeaderCell.ErrorText = testTrOnWriteGasMix.LastTrResultTxt;
                        }
                    }

                }

                m_GM_ActiveTransactionsList.Remove(testTrOnWriteGasMix);
            }

            // Tasks of this type are only taken off the pending list.
            if (testTrOnWriteSingleVar != null)
            {
                m_GM_ActiveTransactionsList.Remove(testTrOnWriteSingleVar);
            }

            // The summary box appears once, when the last write or apply task completes.
            // A failure of any write task in the cycle is kept in m_GM_WriteErrorMsg.
            if (testTrOnReadGasMix == null && m_GM_ActiveTransactionsList.Count == 0)
            {
                // An error from this completion comes first; otherwise the one saved from an
                // earlier task of the cycle is used.
                if (string.IsNullOrEmpty(LastErrorMsg)) { LastErrorMsg = m_GM_WriteErrorMsg; }
                if (!String.IsNullOrEmpty(LastErrorMsg))
                {
                    System.Windows.Forms.MessageBox.Show(LastErrorMsg, (m_NeedWriteCalcMethod) ? m_Locale_Strings_Cur.Error_6 : m_Locale_Strings_Cur.Error_7,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // On success the list selection becomes the current method, and a read is
                    // started with the button as sender so that the method id and selection
                    // refresh from the device.
                    System.Windows.Forms.MessageBox.Show((m_NeedWriteCalcMethod) ? m_Locale_Strings_Cur.Message_8 : m_Locale_Strings_Cur.Message_9);
                    m_GM_SelectedMethodIndex = this.listBox_GasCalcs.SelectedIndex;
                    button_Read_Click(this.button_GM_Read, EventArgs.Empty);
                }
            }
            // The re-read started above fills the list again, so busy stays set and the reset
            // below waits until those reads complete.
            m_GMControlsIsBusy = (m_GM_ActiveTransactionsList.Count > 0);
            if (m_GM_ActiveTransactionsList.Count == 0)
            {
                // Ends the cycle: flags and the saved error are cleared and the read and method
                // controls come back.
                m_NeedWriteCalcMethod = false;
                m_GM_WriteErrorMsg = null;
                this.groupBox1.Enabled = true;
                this.button_GM_Read.Enabled = true;
                if (testTrOnReadGasMix == null)
                {
                    // After a write cycle that did not start a re-read, the sums are redone for
                    // the first device and the method recorded as current.
                    if ((m_GM_SelectedMethodIndex >= 0) && (dataGridView_GM.Tag is IHasGasMix_v2))
                    {
                        bool _isFull = ((IHasGasMix_v2)dataGridView_GM.Tag).IsFullParts(m_AvailableCalculators[m_GM_SelectedMethodIndex].Value);
                        _UpdateFullGasMixProps(_isFull);
                    }
                }
            }
        }

        /// <summary>
        /// True from the start of a read until no task is pending. It blocks reads triggered from
        /// the list and cancels validation in the method-selection handler.
        /// </summary>
        bool m_GMControlsIsBusy;
        /// <summary>
        /// Sender of the last read; the completion handler compares it with the read button.
        /// </summary>
        private object m_CommandControlRef;

        /// <summary>
        /// Starts a read cycle: clears the grid so the first completion rebuilds the rows, disables
        /// the controls, and starts every bound channel's read task. Tasks are reset only when a
        /// Button sent the call. A call from the list has already reset them and set their method.
        /// </summary>
        private void button_Read_Click(object sender, EventArgs e)
        {
            m_CommandControlRef = sender;
            m_GMControlsIsBusy = true;

            dataGridView_GM.Rows.Clear();
            this.groupBox1.Enabled = false;
            this.button_ChangeMethod.Enabled = this.button_GM_Accept.Enabled = false;
            this.button_GM_Read.Enabled = false;

            m_GM_ActiveTransactionsList.Clear();
            for (int i = 0; i < readGasMixTask_X.Length; i++)
            {
                if (readGasMixTask_X[i] != null)
                {
                    m_GM_ActiveTransactionsList.Add(readGasMixTask_X[i]);
                }
            }
            for (int cnt = 0; cnt < m_GM_ActiveTransactionsList.Count; cnt++)
            {
                if (sender is Button)
                {
                    // Если состоялась попытка чтения метода и параметров расчёта
                    if (m_GM_ActiveTransactionsList[cnt] is DataIO.HPTask_ReadGasMix_v2)
                    {
                        ((DataIO.HPTask_ReadGasMix_v2)m_GM_ActiveTransactionsList[cnt]).Reset();
                    }
                }

                m_GM_ActiveTransactionsList[cnt].Start();
            }

            // Forces a repaint now, so the cleared grid and disabled buttons show before any
            // result arrives.
            this.Invalidate();
            this.Update();
        }

        /// <summary>
        /// Checks every visible device column whose method needs full parts, using j as the grid
        /// column index. Any error text stops the write and is shown as one message joined with
        /// ";\r\n". With no errors, only gas-mix values are written.
        /// </summary>
        private void button_GM_Accept_Click(object sender, EventArgs e)
        {
            DataGridView gm_x = this.dataGridView_GM;
            string gm_checkErrorsText = string.Empty;

            for (int j = 0; j < gm_x.Columns.Count; j++)
            {
                DataGridViewColumn columnValuesX = gm_x.Columns[j];
                IHasGasMix_v2 currGasCalcX = columnValuesX.Tag as IHasGasMix_v2;

                if ((columnValuesX.Visible) && (currGasCalcX != null) && (!string.IsNullOrEmpty(m_currentCalcMethodId)) && 
                    currGasCalcX.IsFullParts(m_currentCalcMethodId))
                {
                     if (gm_checkErrorsText.Length != 0)
                         gm_checkErrorsText += ";\r\n";
                     gm_checkErrorsText += _CheckFullGasMixProps(currGasCalcX, j);
                }
            }

            if (!string.IsNullOrEmpty(gm_checkErrorsText))
            {
                System.Windows.Forms.MessageBox.Show(gm_checkErrorsText);
                return;
            }

            m_NeedWriteCalcMethod = false;
            WriteNewGasMixOrNewMethod(false, true);
        }
        /// <summary>
        /// Writes only the method variable of each device.
        /// </summary>
        private void button_ChangeMethod_Click(object sender, EventArgs e)
        {
            m_NeedWriteCalcMethod = true;
            WriteNewGasMixOrNewMethod(true, false);
        }

        /// <summary>
        /// Builds one write task per visible device column and asks once for a password. A gas-mix
        /// write also adds the apply task the device supplies. A gas-mix write is refused when the
        /// selected method differs from the one the device is known to use. A device column is left
        /// out of a gas-mix write unless every writable non-empty cell was loaded into its
        /// variable.
        /// </summary>
        private void WriteNewGasMixOrNewMethod(bool writeNewMethod, bool writeNewGasMix)
        {
            m_IndexOfNewMethod = this.listBox_GasCalcs.SelectedIndex;
            // With a single method, that method is both requested and current, so the check below
            // can never block it.
            if (this.listBox_GasCalcs.Items.Count == 1)
            {
                m_IndexOfNewMethod = 0;
                m_GM_SelectedMethodIndex = 0;
                this.listBox_GasCalcs.SelectedIndex = 0;
            }

            if ((m_IndexOfNewMethod != m_GM_SelectedMethodIndex) && (!writeNewMethod))
            {
                m_IndexOfNewMethod = -1;
                System.Windows.Forms.MessageBox.Show(m_Locale_Strings_Cur.Error_8);
                return;

            }

            // Объявляем то, что надо передать в устройство
            if ((this.listBox_GasCalcs.SelectedIndex >= 0) &&
                (m_AvailableCalculators != null) && (m_AvailableCalculators.Length > this.listBox_GasCalcs.SelectedIndex))
            {
                string newMethodId = m_AvailableCalculators[this.listBox_GasCalcs.SelectedIndex].Value;
                if (!string.IsNullOrEmpty(newMethodId))
                {
                    // Password slots are indexed by the task's position in the pending list, so
                    // SetPassword at index i pairs with task i. For example, with 3 columns there
                    // are 6 slots: device 1's write at 0, its apply task at 1 with no password,
                    // device 2's write at 2.
                    DataIO.ASlaveVariable[] deviceToAcceptPassword = new DataIO.ASlaveVariable[m_ColumnsValues.Length * 2];
                    string[] passValues = new string[deviceToAcceptPassword.Length];

                    m_GM_ActiveTransactionsList.Clear();

                    string strCellValue;
                    int readyToWriteCount = 0;
                    for (int j = 0; j < m_ColumnsValues.Length; j++)
                    {
                        if ((m_ColumnsValues[j].Visible) && (m_ColumnsValues[j].Tag is IHasGasMix_v2))
                        {
                            var currGasCalcX = (IHasGasMix_v2)m_ColumnsValues[j].Tag;
                            List<KeyValuePair<DataIO.ASlaveVariable, object>> varsToAccept = new List<KeyValuePair<DataIO.ASlaveVariable, object>>();
                            DataIO.ASlaveVariable svCalcId = currGasCalcX.SelectedCalculatorIdVariableRef;
                            object newValueX;
                            // The method variable is added only for a method change and only if
                            // the new id formats into it.
                            if (writeNewMethod && (svCalcId != null) && (svCalcId.TryLoadFormattedValueAndWriteToBuf(newMethodId, null, 0, out newValueX)))
                            {
                                varsToAccept.Add(new KeyValuePair<DataIO.ASlaveVariable, object>(svCalcId, newValueX));
                            }
                            int form_SameCount = 0;
                            int total_ControlCount = 0;
                            if (writeNewGasMix)
                            {
                                // Device variables are matched to grid rows by index; rows past
                                // the variable count are ignored.
                                IList<DataIO.ASlaveVariable> vars = currGasCalcX.GetVariables_ByCalcId(newMethodId);
                                for (int i = 0; (i < dataGridView_GM.RowCount) && (i < vars.Count); i++)
                                {
                                    strCellValue = dataGridView_GM[(m_ColumnsValues[j]).Index, i].Value as string;
                                    // Empty (null) cells and read-only variables are neither
                                    // counted nor written.
                                    if ((strCellValue != null) && (vars[i].CanWrite))
                                    {
                                        total_ControlCount++;

                                        if (vars[i].TryLoadFormattedValueAndWriteToBuf(strCellValue, null, 0, out newValueX))
                                        {
                                            form_SameCount++;
                                            varsToAccept.Add(new KeyValuePair<DataIO.ASlaveVariable, object>(vars[i], newValueX));
                                        }
                                    }
                                }
                            }
                            if (varsToAccept.Count > 0)
                            {
                                // A method change needs only one loaded variable; a gas-mix write
                                // needs every counted cell to have loaded.
                                if (writeNewMethod || (writeNewGasMix && (total_ControlCount != 0) && (total_ControlCount == form_SameCount)))
                                {
                                    readyToWriteCount++;
                                    deviceToAcceptPassword[m_GM_ActiveTransactionsList.Count] = currGasCalcX.PasswordVariableRef;
                                    int? accessTimestamp = null;
                                    // For this device type the task gets 15 * 1000 as its access
                                    // timestamp; every other device gets null.
                                    if (currGasCalcX as DataIO.SlaveDevices.UFG.Device_UFG_VRG!= null)
                                    {
                                        accessTimestamp = (int)(15 * 1000);
                                    }
                                    m_GM_ActiveTransactionsList.Add(new DataIO.HPTask_WriteVariablesList(currGasCalcX as DataIO.SlaveDevice_v3, varsToAccept,
                                                                                                            m_BeginTrGasMix, m_DoneTrGasMix, m_ColumnsValues[j], accessTimestamp));
                                    if (writeNewGasMix)
                                    {
                                        // The apply task is queued right after the write task of
                                        // the same device and is started in that order.
                                        DataIO.HighPriorityTask appTask = currGasCalcX.GetTaskForApplyChanges(m_BeginTrGasMix, m_DoneTrGasMix, null);
                                        if (appTask != null)
                                        {
                                            m_GM_ActiveTransactionsList.Add(appTask);
                                            readyToWriteCount++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if ((readyToWriteCount != 0) && (m_GM_ActiveTransactionsList.Count == readyToWriteCount))
                    {
                        bool state = true;
                        // The dialog appears only if some device has a password variable; the one
                        // password entered is used for every such device.
                        if (Array.Exists(deviceToAcceptPassword, p => p != null))
                        {
                            Dialogs.FormEnterPassword EP = new Dialogs.FormEnterPassword(20, (writeNewGasMix) ? m_Locale_Strings_Cur.Message_7 : m_Locale_Strings_Cur.Message_6);
                            if (EP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                for (int k = 0; k < deviceToAcceptPassword.Length; k++)
                                {
                                    if (deviceToAcceptPassword[k] != null)
                                    {
                                        passValues[k] = EP.M_RetPassword;
                                    }
                                }
                            }
                            else
                            {
                                state = false;
                            }
                        }

                        if (state)
                        {
                            // Controls stay disabled until the completion handler finds the
                            // pending list empty.
                            this.button_ChangeMethod.Enabled = this.button_GM_Accept.Enabled = false;
                            this.button_GM_Read.Enabled = false;
                            this.groupBox1.Enabled = false;

                            for (int i = 0; i < m_GM_ActiveTransactionsList.Count; i++)
                            {
                                DataIO.HPTask_WriteVariablesList taskX_1 = m_GM_ActiveTransactionsList[i] as DataIO.HPTask_WriteVariablesList;
                                DataIO.HPTask_WriteSingleVariable taskX_2 = m_GM_ActiveTransactionsList[i] as DataIO.HPTask_WriteSingleVariable;
                                if (taskX_1 != null)
                                {
                                    taskX_1.SetPassword(deviceToAcceptPassword[i], passValues[i]);
                                }
                                if (taskX_2 != null)
                                {
                                    taskX_2.SetPassword(deviceToAcceptPassword[i], passValues[i]);
                                }

                                // Cells turn gray while the write is pending; completion recolours
                                // them green or red.
                                if (writeNewGasMix && (taskX_1 != null) && (taskX_1.Tag is DataGridViewColumn))
                                {
                                    for (int j = 0; j < dataGridView_GM.RowCount; j++)
                                    {
                                        dataGridView_GM[((DataGridViewColumn)taskX_1.Tag).Index, j].Style.ForeColor = Color.Gray;
                                    }
                                }
                                m_GM_ActiveTransactionsList[i].Start();
                            }
                        }
                        else
                        {
                            // On cancel nothing is started, and the list is cleared so no later
                            // completion is expected.
                            m_GM_ActiveTransactionsList.Clear();
                            System.Windows.Forms.MessageBox.Show((writeNewGasMix) ? m_Locale_Strings_Cur.Message_5 : m_Locale_Strings_Cur.Message_4);
                        }


                    }
                }
            }

        }

        #endregion

        /// <summary>
        /// Binds up to three devices, one per channel, and prepares a read task for each that
        /// implements IHasGasMix_v2. Devices past the third are ignored. The first call also
        /// creates the delegates, enables marshalling and builds the column array. It returns true
        /// when at least one device qualifies, and the list box is filled from the first of those.
        /// </summary>
        public bool _LoadGasMixProperties(params GALDELIX.DataIO.SlaveDevice_v3[] slave_ch)
        {
            listBox_GasCalcs.Items.Clear();
            if (m_BeginTrGasMix == null)
            {
                mv_InvokeEnabled = true;
                m_BeginTrGasMix = new GALDELIX.DataIO.TransactionBeginEventDLG(_GasMix_TransactionBeginEventImpl);
                m_DoneTrGasMix = new GALDELIX.DataIO.TransactionDoneEventDLG(_GasMix_TransactionDoneEventImpl);

                m_ColumnsValues = new DataGridViewTextBoxColumn[] { Column_GaxMixParam_Value1, Column_GaxMixParam_Value2, Column_GaxMixParam_Value3 };
            }

            IHasGasMix_v2 goodGM_x = null;
            int goodSlaveCount = 0;
            for (int cnt = 0; cnt < gm_ch.Length; cnt++)
            {
                // A slot with a usable device gets a task tagged with its column and a visible
                // column; any other slot is hidden and cleared.
                if (slave_ch != null && cnt < slave_ch.Length)
                {
                    gm_ch[cnt] = slave_ch[cnt] as IHasGasMix_v2;

                    if (gm_ch[cnt] != null)
                    {
                        goodSlaveCount++;
                        readGasMixTask_X[cnt] = new DataIO.HPTask_ReadGasMix_v2(slave_ch[cnt], gm_ch[cnt], null, m_BeginTrGasMix, m_DoneTrGasMix, m_ColumnsValues[cnt]);

                        if (goodGM_x == null) { goodGM_x = gm_ch[cnt]; }
                    }
                    else
                    {
                        readGasMixTask_X[cnt] = null;
                    }
                    m_ColumnsValues[cnt].Visible = (gm_ch[cnt] != null);
                    m_ColumnsValues[cnt].Tag = gm_ch[cnt];
                }
                else
                {
                    gm_ch[cnt] = null;
                    readGasMixTask_X[cnt] = null;
                    m_ColumnsValues[cnt].Visible = false;
                    m_ColumnsValues[cnt].Tag = null;
                }
            }
            // With exactly one bound device, the first value header reads Message_3 instead of a
            // channel label.
            if (m_Locale_Strings_Cur != null)
            {
                Column_GaxMixParam_Value1.HeaderText =
                    (goodSlaveCount == 1) ? m_Locale_Strings_Cur.Message_3 : m_Locale_Strings_Cur.Column_GaxMixParam_Value1;
            }
            // The grid's Tag holds the first usable device, which the completion handler uses to
            // recompute sums after a write.
            dataGridView_GM.Tag = goodGM_x;
            dataGridView_GM.Rows.Clear();
            this.button_ChangeMethod.Enabled = this.button_GM_Accept.Enabled = false;
            this.button_GM_Read.Enabled = false;
            if (goodGM_x != null)
            {
                m_AvailableCalculators = goodGM_x.AvailableCalculators;
                // Reading stays disabled unless the device offers at least one calculator.
                if (m_AvailableCalculators != null && m_AvailableCalculators.Length > 0)
                {
                    listBox_GasCalcs.BeginUpdate();
                    for (int i = 0; i < m_AvailableCalculators.Length; i++)
                    {
                        listBox_GasCalcs.Items.Add(m_AvailableCalculators[i].Key);
                    }
                    listBox_GasCalcs.EndUpdate();
                    listBox_GasCalcs.Enabled = (listBox_GasCalcs.Items.Count > 0);
                    this.button_GM_Read.Enabled = true;
                    this.button_ChangeMethod.Enabled = this.listBox_GasCalcs.Items.Count > 1;
                }
            }
            this.Invalidate();
            this.Update();

            return goodGM_x != null;
        }

        /// <summary>
        /// Lets the host turn the read button on or off according to device readiness.
        /// </summary>
        public void SetDeviceReadState(bool deviceReady)
        {
            this.button_GM_Read.Enabled = deviceReady;
        }

        /// <summary>
        /// After this call, completions still arriving from worker threads return without calling
        /// Invoke.
        /// </summary>
        public void MainFormDisposing()
        {
            mv_InvokeEnabled = false;
        }

        /// <summary>
        /// Cancels focus change while a cycle is running, so the method choice cannot move
        /// mid-cycle.
        /// </summary>
        void radioButton_GM_SelectCalc_X_Validating(object sender, CancelEventArgs e)
        {
            e.Cancel = m_GMControlsIsBusy;
        }

        /// <summary>
        /// The copy items are shown and enabled only when the second channel column is visible and
        /// the grid has rows; saving also needs a host.
        /// </summary>
        private void contextMenuStrip_GM_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            DataGridView dgv = (cms != null) ? (cms.SourceControl as DataGridView) : null;
            this.toolStripMenuItem_ToRowCells.Enabled = (dgv != null && dgv.RowCount > 0 &&
                                                            this.Column_GaxMixParam_Value2.Visible);
            this.toolStripMenuItem_ToColumns.Enabled = (dgv != null && dgv.RowCount > 0 &&
                                                            this.Column_GaxMixParam_Value2.Visible);

            this.toolStripSeparator1.Visible = this.Column_GaxMixParam_Value2.Visible;
            this.toolStripMenuItem_ToRowCells.Visible = this.Column_GaxMixParam_Value2.Visible;
            this.toolStripMenuItem_ToColumns.Visible = this.Column_GaxMixParam_Value2.Visible;

            this.toolStripMenuItem_SaveToFile.Enabled = (dgv != null && dgv.RowCount > 0 && m_ParentFeatures != null);
        }

        /// <summary>
        /// Copies each selected value cell to the same row of every other visible value column.
        /// Cells outside the value columns are ignored, and the grid allows only one selected cell.
        /// </summary>
        private void toolStripMenuItem_ToRowCells_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            ContextMenuStrip cms = (mi != null) ? (mi.Owner as ContextMenuStrip) : null;
            DataGridView dgv = (cms != null) ? (cms.SourceControl as DataGridView) : null;

            if (dgv != null)
            {
                foreach (DataGridViewCell dgvc in dgv.SelectedCells)
                {
                    if (Array.IndexOf(m_ColumnsValues, dgvc.OwningColumn) < 0) //Если выбрали не одну из значений - пропускаем
                        continue;

                    string val = dgvc.Value as string;
                    for (int i = 0; i < m_ColumnsValues.Length; i++)
                    {
                        if ((m_ColumnsValues[i] != null) && m_ColumnsValues[i].Visible && (dgvc.ColumnIndex != m_ColumnsValues[i].Index))
                            dgv[m_ColumnsValues[i].Index, dgvc.RowIndex].Value = val;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the whole value column of the selected cell, row by row, into every other visible
        /// value column.
        /// </summary>
        private void toolStripMenuItem_ToColumns_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            ContextMenuStrip cms = (mi != null) ? (mi.Owner as ContextMenuStrip) : null;
            DataGridView dgv = (cms != null) ? (cms.SourceControl as DataGridView) : null;

            if (dgv != null)
            {
                foreach (DataGridViewCell dgvc in dgv.SelectedCells)
                {
                    if (Array.IndexOf(m_ColumnsValues, dgvc.OwningColumn) < 0) //Если выбрали не одну из значений - пропускаем
                        continue;

                    for (int j = 0; j < dgv.RowCount; j++)
                    {
                        string val = dgv[dgvc.ColumnIndex, j].Value as string;
                        for (int i = 0; i < m_ColumnsValues.Length; i++)
                        {
                            if ((m_ColumnsValues[i] != null) && m_ColumnsValues[i].Visible && (dgvc.ColumnIndex != m_ColumnsValues[i].Index))
                                dgv[m_ColumnsValues[i].Index, j].Value = val;
                        }
                    }
                }
            }
        }

        #region Провека вводимых вручную значений

        /// <summary>
        /// True outside an edit, so validation runs only between CellBeginEdit and CellEndEdit and
        /// leaving an unedited cell is not checked.
        /// </summary>
        private bool m_ValidateCellValuesDisabled = true;
        /// <summary>
        /// Checks a typed value against a calculator made for the device's method. If the
        /// calculator returns error text, the user is asked whether to keep the value (default No),
        /// and No cancels the edit. Values that do not parse as numbers, and all cells outside
        /// device columns, pass unchecked.
        /// </summary>
        private void dataGridView_GM_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (m_ValidateCellValuesDisabled)
                return;

            DataGridView dgv_GM_x = (DataGridView)sender;
            IHasGasMix_v2 currGasCalcX = dgv_GM_x.Columns[e.ColumnIndex].Tag as IHasGasMix_v2;

            if ((e.RowIndex >= 0) && (currGasCalcX != null) && (!string.IsNullOrEmpty(m_currentCalcMethodId)))
            {
                string newStringValue = e.FormattedValue != null ? e.FormattedValue.ToString() : null;
                string strPropName = dgv_GM_x[Column_GaxMixParam_Name.Index, e.RowIndex].Value != null ?
                            dgv_GM_x[Column_GaxMixParam_Name.Index, e.RowIndex].Value.ToString() : null;

                if (!string.IsNullOrEmpty(newStringValue))
                {
                    double? newDoubleVal = CVT.NumbersWithFP.TryParseFromString(newStringValue);
                    if (newDoubleVal.HasValue)
                    {
                        // Method id to key lookup, as in _CheckFullGasMixProps; without a
                        // calculator the value is accepted as typed.
                        string methodId = null;
                        KeyValuePair<string, string>[] gasCalcs = currGasCalcX.AvailableCalculators;

                        for (int cnt = 0; (methodId == null) && (cnt < gasCalcs.Length); cnt++)
                        {
                            if (gasCalcs[cnt].Value == this.m_currentCalcMethodId)
                            {
                                methodId = gasCalcs[cnt].Key;
                            }
                        }

                        VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common waterWorker = methodId == null ?
                            null : VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.CreateCalculator(methodId);

                        string ErrorTxt = null;
                        if (waterWorker != null)
                        {
                            //------------- Считаем, что выбрана "Плотность"
                            bool _isDensity = false;
                            // A row counts as density when its name equals Text_1 or its unit
                            // equals Text_2, and only if the method accepts a density entry.
                            if (waterWorker.NeedEnterDencity)
                            {
                                _isDensity = strPropName == m_Locale_Strings_Cur.Text_1
                                    || (dgv_GM_x[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value != null 
                                        && dgv_GM_x[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value.ToString() == m_Locale_Strings_Cur.Text_2);
                            }
                            //------------- Считаем что выбрана "Влагосодержание"
                            bool _isHumidity = false;
                            if ((waterWorker.MetodFeatures & VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs) ==
                                VK_UTSW_Ver8.GasPropsCalcs.MetodFeaturesEnum.CanEnter_HumidityAbs)
                            {
                                _isHumidity = dgv_GM_x[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value != null 
                                    && dgv_GM_x[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value.ToString() == m_Locale_Strings_Cur.Text_3;
                            }

                            //------------- Выясняем какое значение влагосодержания ввели
                            if (_isHumidity)
                            {
                                // Out-of-range humidity sets Text_4 as the error; an in-range
                                // value is stored on the calculator.
                                Tuple<double, double> possibleRange = waterWorker.GetHumidityAbs_MinMax();
                                if (newDoubleVal >= possibleRange.Item1 && newDoubleVal <= possibleRange.Item2)
                                {
                                    //------ Применяем это значение
                                    waterWorker.Humidity_Abs = newDoubleVal.Value;
                                }
                                else
                                {
                                    ErrorTxt = m_Locale_Strings_Cur.Text_4;
                                }
                            }

                            //------------- Выясняем какое значение плотности или молярной части газа ввели
                            if (_isDensity)
                            {
                                // A density row is checked by SetGasDensity_20C; any other row is
                                // checked as a component part if its name maps to one, and rows
                                // that map to nothing pass.
                                ErrorTxt = waterWorker.SetGasDensity_20C(newDoubleVal.Value);
                            }
                            else
                            {
                                VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK gasComponentId = VK_UTSW_Ver8.GasPropsCalcs.WorkWithGasMixProps_Common.GetGasComponentIdByName(strPropName);
                                if (gasComponentId != VK_UTSW_Ver8.GasPropsCalcs.GasMixComponentsEnum_VK.NotSet)
                                {
                                    ErrorTxt = waterWorker.SetGasMolarPart(gasComponentId, newDoubleVal.Value, false);
                                }
                            }
                            //------------- Если введённое значение вызвало ошибку
                            if (!string.IsNullOrEmpty(ErrorTxt))
                            {
                                // Button2 makes No the default, so pressing Enter discards the
                                // entered value.
                                if (System.Windows.Forms.MessageBox.Show(ErrorTxt + ".\r\n" + m_Locale_Strings_Cur.Text_5,
                                    m_Locale_Strings_Cur.Text_6, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                                {
                                    dgv_GM_x.CancelEdit();
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns validation on for the edit that is starting.
        /// </summary>
        private void dataGridView_GM_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            m_ValidateCellValuesDisabled = false;
        }
        /// <summary>
        /// Turns validation off again and recomputes the header sums. It uses the method selected
        /// in the list, which can differ from m_currentCalcMethodId.
        /// </summary>
        private void dataGridView_GM_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            m_ValidateCellValuesDisabled = true;

            string methodId = null;
            if (m_AvailableCalculators != null && listBox_GasCalcs.SelectedIndex >= 0 && listBox_GasCalcs.SelectedIndex < m_AvailableCalculators.Length)
            {
                methodId = m_AvailableCalculators[listBox_GasCalcs.SelectedIndex].Value;
            }

            DataGridView dgv_GM_x = (DataGridView)sender;
            IHasGasMix_v2 currGasCalcX = dgv_GM_x.Columns[e.ColumnIndex].Tag as IHasGasMix_v2;

            if ((e.RowIndex >= 0) && (currGasCalcX != null) && (!string.IsNullOrEmpty(methodId)))
            {
                bool state = currGasCalcX.IsFullParts(methodId);
                _UpdateFullGasMixProps(state);
            }
        }
        #endregion

        /// <summary>
        /// Saving is delegated to the host, which gets the grid and a dialog title.
        /// </summary>
        private void toolStripMenuItem_SaveToFile_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            ContextMenuStrip cms = (mi != null) ? (mi.Owner as ContextMenuStrip) : null;
            DataGridView dgv = (cms != null) ? (cms.SourceControl as DataGridView) : null;

            if (dgv != null && m_ParentFeatures != null)
            {
                m_ParentFeatures.SaveTableContentToFile_WithDialog(this, m_Locale_Strings_Cur.Text_7, dgv, null);
            }
        }

        /// <summary>
        /// Fills the first value column from a text file the host reads. A non-empty output is the
        /// error text. The separator ';' is tried first, then tab. A separator is accepted when,
        /// from the first line that has exactly one number after its first field, every line to the
        /// end also has exactly one such number and the same field count. Lines before that start
        /// are skipped as headers.
        /// </summary>
        private void загрузитьИзФайлаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mi = sender as ToolStripMenuItem;
            ContextMenuStrip cms = (mi != null) ? (mi.Owner as ContextMenuStrip) : null;
            DataGridView dgv = (cms != null) ? (cms.SourceControl as DataGridView) : null;

            if (dgv != null && m_ParentFeatures != null)
            {
                string[] fileContent;
                string retErr;
                string output = m_ParentFeatures.ReadTxtFileContent_WithDialog(this, m_Locale_Strings_Cur.Text_8, true, out fileContent, out retErr);
                if(string.IsNullOrEmpty(output) && fileContent != null && fileContent.Length > 0)
                {
                    char[] splitterTypesList = new char[]{ ';', '\t' };

                    int fieldCount = 0;
                    int totalUsefulFields = 0;
                    int badParse = 0;
                    char splitter_last = splitterTypesList[0];
                    bool goodFile = false;
                    int firstStartLine = -1;

                    for(int splitterIndex = 0; splitterIndex < splitterTypesList.Length && !goodFile; splitterIndex++)
                    {
                        splitter_last = splitterTypesList[splitterIndex];
                        badParse = 0;
                        fieldCount = 0;
                        totalUsefulFields = 0;
                        firstStartLine = -1;
                        for(int startLine = 0; startLine < fileContent.Length && badParse == 0; startLine++)
                        {
                            // For example, "Methane;95.5" gives two fields with one number after
                            // the first, so uncertainSplit is 1.
                            string[] fields = fileContent[startLine].Split(new char[] { splitter_last });

                            int uncertainSplit = 0;
                            for(int fd = 1; fd < fields.Length; fd++)
                            {
                                float someVal;
                                if (float.TryParse(fields[fd].Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator), 
                                    System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out someVal))
                                {
                                    uncertainSplit++;
                                }
                            }

                            if (firstStartLine < 0 && uncertainSplit == 1) { firstStartLine = startLine; }

                            if (firstStartLine >= 0 && uncertainSplit == 1)
                            {
                                totalUsefulFields += fields.Length;
                                if (fieldCount == 0) { fieldCount = fields.Length; }
                                else
                                {
                                    if (fieldCount != fields.Length)
                                        badParse++;
                                }
                            }
                        }

                        // Every line from the start must have been counted. A line with zero or
                        // two numbers adds nothing, so the total falls short and this separator is
                        // rejected.
                        goodFile = (firstStartLine >= 0 && badParse == 0 && totalUsefulFields == (fileContent.Length - firstStartLine) * fieldCount);
                    }

                    if (goodFile)
                    {
                        foreach (DataGridViewRow dgvr in dataGridView_GM.Rows)
                        {
                            string nameVal = dgvr.Cells[Column_GaxMixParam_Name.Index].Value as string;

                            if (nameVal != null)
                            {
                                bool needCopyValue = false;
                                float fileValue = float.NaN;

                                // Each grid row looks for a field equal to its name, ignoring
                                // case, then takes the first number that follows it on that line.
                                // A matched name with no number after it stops the search and
                                // copies nothing.
                                for (int j = firstStartLine; j < fileContent.Length && !needCopyValue; j++)
                                {
                                    string[] fields = fileContent[j].Split(new char[] { splitter_last });
                                    for (int fd = 0; fd < fields.Length; fd++)
                                    {
                                        if (!needCopyValue)
                                        {
                                            needCopyValue = string.Compare(fields[fd], nameVal, true) == 0;
                                        }
                                        else
                                        {
                                            if (fd > 0) //Что-то нужно найти
                                            {
                                                double? doubleVal = CVT.NumbersWithFP.TryParseFromString(fields[fd]);
                                                if (doubleVal.HasValue)
                                                {
                                                    fileValue = (float)doubleVal.Value;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (needCopyValue && !float.IsNaN(fileValue))
                                {
                                    // Written with four decimals in the current culture, so other
                                    // channels must be filled by the copy menu items.
                                    dgvr.Cells[Column_GaxMixParam_Value1.Index].Value = fileValue.ToString("N4");
                                }
                            }

                        }
                    }
                }

                // Read errors from the host are shown as one error box.
                if(!string.IsNullOrEmpty(output))
                {
                    System.Windows.Forms.MessageBox.Show(m_Locale_Strings_Cur.Text_9+": " + output, m_Locale_Strings_Cur.Text_9, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Re-reads all channels with the newly selected method when the list is enabled, something
        /// is selected and no cycle is running. The list is the sender, so the completion handler
        /// keeps the device's method id and the list selection as they are.
        /// </summary>
        private void listBox_GasCalcs_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox l = sender as ListBox;
            if (l != null && l.Enabled && listBox_GasCalcs.SelectedIndex >= 0 && !m_GMControlsIsBusy)
            {
                for (int i = 0; i < readGasMixTask_X.Length; i++)
                {
                    if (readGasMixTask_X[i] != null)
                    {
                        readGasMixTask_X[i].Reset();
                        readGasMixTask_X[i].SelectedCalcMethodId = m_AvailableCalculators[listBox_GasCalcs.SelectedIndex].Value;
                    }
                }
                button_Read_Click(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Disposes the container of components created in InitializeComponent before the base
        /// class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the layout: method list above the three buttons on the left, and on the right the
        /// grid with name, unit, three value and range columns plus its context menu. It also wires
        /// the events. The third value column and all three buttons start hidden or disabled until
        /// devices are bound.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GasMixV2_UserControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dataGridView_GM = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip_GM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_ToRowCells = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_ToColumns = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem_SaveToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.загрузитьИзФайлаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBox_GasCalcs = new System.Windows.Forms.ListBox();
            this.button_ChangeMethod = new System.Windows.Forms.Button();
            this.button_GM_Accept = new System.Windows.Forms.Button();
            this.button_GM_Read = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.Column_GaxMixParam_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_Value1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_Value2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_Value3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_Diapazon = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_GM)).BeginInit();
            this.contextMenuStrip_GM.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dataGridView_GM);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(672, 470);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Параметры расчёта";
            // 
            // dataGridView_GM
            // 
            this.dataGridView_GM.AllowUserToAddRows = false;
            this.dataGridView_GM.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_GM.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_GM.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_GM.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_GaxMixParam_Name,
            this.Column_GaxMixParam_MeasUnit,
            this.Column_GaxMixParam_Value1,
            this.Column_GaxMixParam_Value2,
            this.Column_GaxMixParam_Value3,
            this.Column_GaxMixParam_Diapazon});
            this.dataGridView_GM.ContextMenuStrip = this.contextMenuStrip_GM;
            this.dataGridView_GM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_GM.Location = new System.Drawing.Point(3, 25);
            this.dataGridView_GM.MultiSelect = false;
            this.dataGridView_GM.Name = "dataGridView_GM";
            this.dataGridView_GM.RowHeadersWidth = 60;
            this.dataGridView_GM.RowTemplate.Height = 30;
            this.dataGridView_GM.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_GM.Size = new System.Drawing.Size(666, 442);
            this.dataGridView_GM.TabIndex = 0;
            this.dataGridView_GM.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_GM_CellBeginEdit);
            this.dataGridView_GM.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_GM_CellEndEdit);
            this.dataGridView_GM.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_GM_CellValidating);
            // 
            // contextMenuStrip_GM
            // 
            this.contextMenuStrip_GM.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.contextMenuStrip_GM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_ToRowCells,
            this.toolStripMenuItem_ToColumns,
            this.toolStripSeparator1,
            this.toolStripMenuItem_SaveToFile,
            this.загрузитьИзФайлаToolStripMenuItem});
            this.contextMenuStrip_GM.Name = "contextMenuStrip_GM";
            this.contextMenuStrip_GM.Size = new System.Drawing.Size(268, 114);
            this.contextMenuStrip_GM.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_GM_Opening);
            // 
            // toolStripMenuItem_ToRowCells
            // 
            this.toolStripMenuItem_ToRowCells.Name = "toolStripMenuItem_ToRowCells";
            this.toolStripMenuItem_ToRowCells.Size = new System.Drawing.Size(267, 26);
            this.toolStripMenuItem_ToRowCells.Text = "Ячейка -->> Все каналы";
            this.toolStripMenuItem_ToRowCells.Click += new System.EventHandler(this.toolStripMenuItem_ToRowCells_Click);
            // 
            // toolStripMenuItem_ToColumns
            // 
            this.toolStripMenuItem_ToColumns.Name = "toolStripMenuItem_ToColumns";
            this.toolStripMenuItem_ToColumns.Size = new System.Drawing.Size(267, 26);
            this.toolStripMenuItem_ToColumns.Text = "Столбец  -->> Все каналы";
            this.toolStripMenuItem_ToColumns.Click += new System.EventHandler(this.toolStripMenuItem_ToColumns_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(264, 6);
            // 
            // toolStripMenuItem_SaveToFile
            // 
            this.toolStripMenuItem_SaveToFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_SaveToFile.Image")));
            this.toolStripMenuItem_SaveToFile.Name = "toolStripMenuItem_SaveToFile";
            this.toolStripMenuItem_SaveToFile.Size = new System.Drawing.Size(267, 26);
            this.toolStripMenuItem_SaveToFile.Text = "Сохранить в файл";
            this.toolStripMenuItem_SaveToFile.Click += new System.EventHandler(this.toolStripMenuItem_SaveToFile_Click);
            // 
            // загрузитьИзФайлаToolStripMenuItem
            // 
            this.загрузитьИзФайлаToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("загрузитьИзФайлаToolStripMenuItem.Image")));
            this.загрузитьИзФайлаToolStripMenuItem.Name = "загрузитьИзФайлаToolStripMenuItem";
            this.загрузитьИзФайлаToolStripMenuItem.Size = new System.Drawing.Size(267, 26);
            this.загрузитьИзФайлаToolStripMenuItem.Text = "Загрузить из файла";
            this.загрузитьИзФайлаToolStripMenuItem.Click += new System.EventHandler(this.загрузитьИзФайлаToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listBox_GasCalcs);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(244, 240);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Метод расчёта";
            // 
            // listBox_GasCalcs
            // 
            this.listBox_GasCalcs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox_GasCalcs.ItemHeight = 24;
            this.listBox_GasCalcs.Location = new System.Drawing.Point(3, 25);
            this.listBox_GasCalcs.Name = "listBox_GasCalcs";
            this.listBox_GasCalcs.Size = new System.Drawing.Size(238, 212);
            this.listBox_GasCalcs.TabIndex = 0;
            this.listBox_GasCalcs.SelectedIndexChanged += new System.EventHandler(this.listBox_GasCalcs_SelectedIndexChanged);
            // 
            // button_ChangeMethod
            // 
            this.button_ChangeMethod.Enabled = false;
            this.button_ChangeMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button_ChangeMethod.Location = new System.Drawing.Point(3, 149);
            this.button_ChangeMethod.Name = "button_ChangeMethod";
            this.button_ChangeMethod.Size = new System.Drawing.Size(238, 74);
            this.button_ChangeMethod.TabIndex = 5;
            this.button_ChangeMethod.Text = "Изменить метод расчёта";
            this.button_ChangeMethod.UseVisualStyleBackColor = true;
            this.button_ChangeMethod.Click += new System.EventHandler(this.button_ChangeMethod_Click);
            // 
            // button_GM_Accept
            // 
            this.button_GM_Accept.Enabled = false;
            this.button_GM_Accept.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button_GM_Accept.Location = new System.Drawing.Point(4, 76);
            this.button_GM_Accept.Name = "button_GM_Accept";
            this.button_GM_Accept.Size = new System.Drawing.Size(238, 68);
            this.button_GM_Accept.TabIndex = 1;
            this.button_GM_Accept.Text = "Записать состав газа";
            this.button_GM_Accept.UseVisualStyleBackColor = true;
            this.button_GM_Accept.Click += new System.EventHandler(this.button_GM_Accept_Click);
            // 
            // button_GM_Read
            // 
            this.button_GM_Read.Enabled = false;
            this.button_GM_Read.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button_GM_Read.Location = new System.Drawing.Point(3, 2);
            this.button_GM_Read.Name = "button_GM_Read";
            this.button_GM_Read.Size = new System.Drawing.Size(238, 69);
            this.button_GM_Read.TabIndex = 1;
            this.button_GM_Read.Text = "Считать состав газа";
            this.button_GM_Read.UseVisualStyleBackColor = true;
            this.button_GM_Read.Click += new System.EventHandler(this.button_Read_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(920, 470);
            this.splitContainer1.SplitterDistance = 244;
            this.splitContainer1.TabIndex = 3;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.button_GM_Read);
            this.splitContainer2.Panel2.Controls.Add(this.button_GM_Accept);
            this.splitContainer2.Panel2.Controls.Add(this.button_ChangeMethod);
            this.splitContainer2.Size = new System.Drawing.Size(244, 470);
            this.splitContainer2.SplitterDistance = 240;
            this.splitContainer2.TabIndex = 0;
            // 
            // Column_GaxMixParam_Name
            // 
            this.Column_GaxMixParam_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column_GaxMixParam_Name.HeaderText = "Наименование";
            this.Column_GaxMixParam_Name.Name = "Column_GaxMixParam_Name";
            this.Column_GaxMixParam_Name.ReadOnly = true;
            this.Column_GaxMixParam_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column_GaxMixParam_MeasUnit
            // 
            this.Column_GaxMixParam_MeasUnit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_GaxMixParam_MeasUnit.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column_GaxMixParam_MeasUnit.HeaderText = "Ед.изм.";
            this.Column_GaxMixParam_MeasUnit.Name = "Column_GaxMixParam_MeasUnit";
            this.Column_GaxMixParam_MeasUnit.ReadOnly = true;
            this.Column_GaxMixParam_MeasUnit.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_MeasUnit.Width = 90;
            // 
            // Column_GaxMixParam_Value1
            // 
            this.Column_GaxMixParam_Value1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_GaxMixParam_Value1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_GaxMixParam_Value1.HeaderText = "Знач. К1";
            this.Column_GaxMixParam_Value1.Name = "Column_GaxMixParam_Value1";
            this.Column_GaxMixParam_Value1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_Value1.Width = 92;
            // 
            // Column_GaxMixParam_Value2
            // 
            this.Column_GaxMixParam_Value2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_GaxMixParam_Value2.DefaultCellStyle = dataGridViewCellStyle4;
            this.Column_GaxMixParam_Value2.HeaderText = "Знач. К2";
            this.Column_GaxMixParam_Value2.Name = "Column_GaxMixParam_Value2";
            this.Column_GaxMixParam_Value2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_Value2.Width = 92;
            // 
            // Column_GaxMixParam_Value3
            // 
            this.Column_GaxMixParam_Value3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_GaxMixParam_Value3.DefaultCellStyle = dataGridViewCellStyle5;
            this.Column_GaxMixParam_Value3.HeaderText = "Знач. К3";
            this.Column_GaxMixParam_Value3.Name = "Column_GaxMixParam_Value3";
            this.Column_GaxMixParam_Value3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_Value3.Visible = false;
            this.Column_GaxMixParam_Value3.Width = 92;
            // 
            // Column_GaxMixParam_Diapazon
            // 
            this.Column_GaxMixParam_Diapazon.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            this.Column_GaxMixParam_Diapazon.DefaultCellStyle = dataGridViewCellStyle6;
            this.Column_GaxMixParam_Diapazon.HeaderText = "Диапазон";
            this.Column_GaxMixParam_Diapazon.Name = "Column_GaxMixParam_Diapazon";
            this.Column_GaxMixParam_Diapazon.ReadOnly = true;
            this.Column_GaxMixParam_Diapazon.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_Diapazon.Width = 104;
            // 
            // GasMixV2_UserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MaximumSize = new System.Drawing.Size(1100, 800);
            this.MinimumSize = new System.Drawing.Size(860, 400);
            this.Name = "GasMixV2_UserControl";
            this.Size = new System.Drawing.Size(920, 470);
            this.Load += new System.EventHandler(this.GasMixV2_UserControl_Load);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_GM)).EndInit();
            this.contextMenuStrip_GM.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button button_GM_Accept;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dataGridView_GM;
        private System.Windows.Forms.Button button_GM_Read;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_GM;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ToRowCells;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_ToColumns;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SaveToFile;
        private System.Windows.Forms.Button button_ChangeMethod;
        private System.Windows.Forms.ToolStripMenuItem загрузитьИзФайлаToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.ListBox listBox_GasCalcs;
        /// <summary>
        /// Name and unit cells are read-only; validation compares their text with Text_1, Text_2
        /// and Text_3.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_MeasUnit;
        /// <summary>
        /// Value columns 1 to 3 are also held in m_ColumnsValues in channel order, and their Tag
        /// holds the bound device.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Value1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Value2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Value3;
        /// <summary>
        /// Read-only and filled from the calculator ranges on each read.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Diapazon;

        /// <summary>
        /// Plain holder for one language's texts. Control fields are named after the control whose
        /// text they set, and the numbered fields are messages looked up by the handlers.
        /// </summary>
        private class Locale_Strings
        {
            public string groupBox1;
            public string groupBox2;
            public string button_GM_Read;
            public string button_GM_Accept;
            public string button_ChangeMethod;
            public string toolStripMenuItem_ToRowCells;
            public string toolStripMenuItem_ToColumns;
            public string toolStripMenuItem_SaveToFile;
            public string загрузитьИзФайлаToolStripMenuItem;
            public string Column_GaxMixParam_Name;
            public string Column_GaxMixParam_MeasUnit;
            public string Column_GaxMixParam_Value1;
            public string Column_GaxMixParam_Value2;
            public string Column_GaxMixParam_Value3;
            public string Column_GaxMixParam_Diapazon;
            public string Error_1;
            public string Error_2;
            public string Error_3;
            public string Error_4;
            public string Error_5;
            public string Error_6;
            public string Error_7;
            public string Error_8;
            public string Message_3;
            public string Message_4;
            public string Message_5;
            public string Message_6;
            public string Message_7;
            public string Message_8;
            public string Message_9;
            public string Text_1;
            public string Text_2;
            public string Text_3;
            public string Text_4;
            public string Text_5;
            public string Text_6;
            public string Text_7;
            public string Text_8;
            public string Text_9;
        }
    }
}
