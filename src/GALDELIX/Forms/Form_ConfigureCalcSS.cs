/*
 * Modal dialog that lets the user pick a gas-mixture calculation method from six toggle buttons
 * and enter the mixture composition in mol.%, plus a density row for methods that ask for one.
 * Choosing a button creates a calculator from the button's label, rebuilds the grid from the
 * components that calculator requires, and prefills values remembered in the parent's settings.
 * Cell edits reach the calculator only between CellBeginEdit and CellEndEdit, guarded by a flag,
 * and the value column header shows whether the entries add up to 100%. Accept pushes every row
 * into the calculator again, asks it to recalculate, stores the values and method name in the
 * settings and closes with OK. The grid can also be saved to or loaded from a text file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GALDELIX;
using GALDELIX.DataIO;
using VK_UTSW_Ver8.GasPropsCalcs;

namespace GALDELIX.Forms
{
    /// <summary>
    /// Holds the calculator being configured in a field that each method selection replaces, so the
    /// caller reads the final choice through NewCalculatorRef after the dialog closes.
    /// </summary>
    internal class Form_ConfigureCalcSS : Form
    {
        /// <summary>
        /// Parent object that supplies the settings (last composition and last calculator) and the
        /// file dialogs; every use is null-checked, so the form also works without it.
        /// </summary>
        private IRootFormObject m_ParentFeatures = null;
        /// <summary>
        /// Starts as the calculator passed to the constructor and is replaced on every method
        /// selection, including by null when no calculator can be created for the chosen label.
        /// </summary>
        private WorkWithGasMixProps_Common m_CurrentCalculatorRef = null;
        /// <summary>
        /// Filled in the Load handler, so LoadCalculatorAndGasMix must not run before Load.
        /// </summary>
        private RadioButton[] m_GM_SelectorButtons = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.DataGridView dataGridView_GM;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_3;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_2;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_GM;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SaveToFile;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_4;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_6;
        private System.Windows.Forms.RadioButton radioButton_GM_SelectCalc_5;
        private System.Windows.Forms.ToolStripMenuItem загрузитьИзФайлаToolStripMenuItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_MeasUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_GaxMixParam_Value1;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.SplitContainer splitContainer1;

        /// <summary>
        /// True except between CellBeginEdit and CellEndEdit, so CellValidating ignores focus
        /// changes and programmatic value changes and checks only real user edits.
        /// </summary>
        private Boolean m_ValidateCellValuesDisabled = true;

        public Form_ConfigureCalcSS()
        {
            InitializeComponent();
        }

        /// <summary>
        /// After the dialog closes this returns the calculator of the last selected method, which
        /// may differ from the one passed in, or null if creation failed.
        /// </summary>
        public WorkWithGasMixProps_Common NewCalculatorRef
        {
            get { return m_CurrentCalculatorRef; }
        }

        /// <summary>
        /// Конструктор с параметрами
        /// </summary>
        /// <param name="speedOfSoundCalcRef">Ссылка на текущий расчётчик скорости звука</param>
        /// <param name="_ParentFeatures">Ссылка на HasFeatures</param>
        public Form_ConfigureCalcSS(WorkWithGasMixProps_Common speedOfSoundCalcRef, IRootFormObject _ParentFeatures):this()
        {
            // Stored only here; the Load handler reads it later to preselect the matching button.
            m_CurrentCalculatorRef = speedOfSoundCalcRef;
            m_ParentFeatures = _ParentFeatures;
        }

        /// <summary>
        /// При закрузке формы
        /// </summary>
        private void GasMixV2_UserControl_Load(object sender, EventArgs e)
        {
            // These labels replace the designer texts and serve as keys both for matching CalcName
            // and for CreateCalculator, so they must match the names the calculators use.
            radioButton_GM_SelectCalc_1.Text = "Азот";
            radioButton_GM_SelectCalc_2.Text = "NX19 мод";
            radioButton_GM_SelectCalc_3.Text = "GERG-91 мод";
            radioButton_GM_SelectCalc_4.Text = "ВНИЦ СМВ";
            radioButton_GM_SelectCalc_5.Text = "ГОСТ 30319.2-2015";
            radioButton_GM_SelectCalc_6.Text = "ГОСТ 30319.3-2015";

            // Array order is the search order in LoadCalculatorAndGasMix.
            m_GM_SelectorButtons = new RadioButton[] {
                radioButton_GM_SelectCalc_1,
                radioButton_GM_SelectCalc_2,
                radioButton_GM_SelectCalc_3,
                radioButton_GM_SelectCalc_4,
                radioButton_GM_SelectCalc_5,
                radioButton_GM_SelectCalc_6
            };

            // With no calculator passed in, the GasMixPropsCalcWrappler_Azot_Elnevio instance is
            // the default, so the "Азот" button ends up selected.
            if (m_CurrentCalculatorRef == null)
            {
                m_CurrentCalculatorRef = new GasMixPropsCalcWrappler_Azot_Elnevio();
            }

            LoadCalculatorAndGasMix(m_CurrentCalculatorRef);
        }

        /// <summary>
        /// Selects the button whose label equals the calculator's CalcName. If no label matches,
        /// nothing is selected and the grid stays empty.
        /// </summary>
        private void LoadCalculatorAndGasMix(WorkWithGasMixProps_Common speedOfSoundCalcRef)
        {
            Boolean stopSearch = true;
            for (Int32 selectorCt = 0; selectorCt < m_GM_SelectorButtons.Length; selectorCt++)
            {
                if (m_GM_SelectorButtons[selectorCt].Text == speedOfSoundCalcRef.CalcName)
                {
                    m_GM_SelectorButtons[selectorCt].Checked = true;
                    if (!stopSearch)
                    {
                        break;
                    }
                    else
                    {
                        // The handler is called directly because setting Checked to true raises
                        // CheckedChanged only when the state changes. An already checked button
                        // would otherwise leave the grid unbuilt. Note that the handler builds a
                        // new calculator from the label and does not reuse the one passed in.
                        radioButton_GM_SelectCalc_X_CheckedChanged(m_GM_SelectorButtons[selectorCt], EventArgs.Empty);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Выбор способа расчёта
        /// </summary>
        private void radioButton_GM_SelectCalc_X_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by all six buttons. Unchecking one button also raises this event, so only the
            // newly checked button does the work.
            RadioButton gmSelector = (RadioButton)sender;
            if (gmSelector.Checked)
            {
                // The grid is rebuilt from scratch for each method, so values typed for the
                // previous method are dropped.
                dataGridView_GM.Rows.Clear();

                WorkWithGasMixProps_Common gmCalcRef = WorkWithGasMixProps_Common.CreateCalculator(gmSelector.Text);
                // Fallback for the "Азот" label when the factory returns null for it. Any other
                // label with no factory result leaves gmCalcRef null.
                if (gmCalcRef == null)
                {
                    if (gmSelector.Text == "Азот")
                    {
                        gmCalcRef = new GasMixPropsCalcWrappler_Azot_Elnevio();
                    }
                }

                if (gmCalcRef != null)
                {
                    GasMixComponentsEnum_VK[] listOfGasCmps = gmCalcRef.GetRequiredGasCmps();
                    Double savedValue = Double.NaN;

                    if (listOfGasCmps.Length > 0)
                    {
                        // Setting RowCount creates one empty row per required component, which
                        // SetValues then fills in place.
                        dataGridView_GM.RowCount = listOfGasCmps.Length;
                        for (int cmpCt = 0; cmpCt < listOfGasCmps.Length; cmpCt++)
                        {   //в настройки записаны значения в мол.% поэтому здесь не домножаем на поправку
                            // Reset per row so that a value found for an earlier component does
                            // not carry over into this one.
                            savedValue = Double.NaN;
                            // TryGetValue sets its out value to 0 on a miss, so the value is set
                            // back to NaN to show an empty cell rather than "0.000".
                            if (m_ParentFeatures != null &&
                                m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps != null &&
                                !m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps.TryGetValue(listOfGasCmps[cmpCt], out savedValue))
                            {
                                savedValue = Double.NaN;
                            }

                            // Cells are filled as strings: name, unit and the saved value with
                            // three decimals, or empty when nothing was saved.
                            dataGridView_GM.Rows[cmpCt].SetValues(new Object[] {
                                WorkWithGasMixProps_Common.GetGasComponentNameById(listOfGasCmps[cmpCt]),
                                "мол.%",
                                Double.IsNaN(savedValue)?String.Empty:savedValue.ToString("N3")
                            });
                            // Row headers show 1-based numbers.
                            dataGridView_GM.Rows[cmpCt].HeaderCell.Value = (cmpCt + 1).ToString();
                        }

                        if (gmCalcRef.NeedEnterDencity)
                        {
                            savedValue = Double.NaN;
                            // The density value is kept in the same settings list under the NotSet
                            // key, which matches how the Accept handler stores the density row.
                            if (m_ParentFeatures != null &&
                                m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps != null &&
                                !m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps.TryGetValue(GasMixComponentsEnum_VK.NotSet, out savedValue))
                            {
                                savedValue = Double.NaN;
                            }
                            // Rows.Add appends after the component rows and returns the new index,
                            // which numbers the header.
                            Int32 newRowIndex = dataGridView_GM.Rows.Add(new Object[] {
                                "Плотность при С.У.",
                                "кг/м³",
                                Double.IsNaN(savedValue)?String.Empty:savedValue.ToString("N3")
                            });
                            dataGridView_GM.Rows[newRowIndex].HeaderCell.Value = (newRowIndex + 1).ToString();
                        }

                        // The 100% check makes sense only for methods without a density row, so
                        // density-based methods just get a plain header.
                        UpdateFullGasMixProps(!gmCalcRef.NeedEnterDencity);
                    }
                }

                // Assigned even when gmCalcRef is null, in which case Accept reports that no
                // method is selected.
                m_CurrentCalculatorRef = gmCalcRef;

                // The value column carries the active calculator in its Tag.
                Column_GaxMixParam_Value1.Tag = gmCalcRef;
            }
        }


        /// <summary>
        /// Rewrites the value column header as its base text plus a second line: "OK" when every
        /// row parses and the total is within 100 ± 0.0001, otherwise the total with four decimals
        /// and a percent sign.
        /// </summary>
        private void UpdateFullGasMixProps(Boolean isFullGasMix)
        {
            Int32 okCt = 0;
            Double sum, val;
            Int32 cmpCountOK;
            String tmpStr;

            // Only called with true for methods without a density row, so every row summed here is
            // a mol.% component.
            if (isFullGasMix)
            {	//газовая смесь к этому методу расчёта должна быть полной
                //окончательные значения состава
                okCt = 0;
                sum = 0;
                //Число проверенных компонентов
                cmpCountOK = 0;
                //Всего компонентов
                Int32 cmpCountAll = 0;

                String strVal;
                // Rows with empty or unparsable text are counted in the total row count but not in
                // the sum. Any such row keeps the result from being "OK".
                for (Int32 rowCt = 0; rowCt < dataGridView_GM.RowCount; rowCt++)
                {
                    strVal = dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].Value as String;
                    cmpCountAll++;

                    // The current culture's decimal separator is swapped for the invariant one
                    // before an invariant parse. For example, "4,5" under a comma-decimal culture
                    // becomes "4.5" and parses as 4.5.
                    if (!String.IsNullOrEmpty(strVal) && Double.TryParse(
                        strVal.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                       System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.NumberFormatInfo.InvariantInfo,
                        out val))
                    {
                        cmpCountOK++;
                        sum += val;
                    }
                }

                // Text after the first line break is what an earlier call appended. It is cut off
                // so the suffixes do not pile up; a break at index 0 would be left as is.
                tmpStr = Column_GaxMixParam_Value1.HeaderText;
                Int32 padingIdx = tmpStr.IndexOf("\r\n");
                if (padingIdx > 0)
                {
                    tmpStr = tmpStr.Substring(0, padingIdx);
                }

                // Example: rows 95, 4.5 and 0.5 sum to 100 with 3 of 3 parsed, giving "OK". If the
                // 0.5 row is blank, 2 of 3 parse and the header shows 99.5000%.
                if (cmpCountOK != 0 && cmpCountOK == cmpCountAll && sum >= 99.9999 && sum <= 100.0001)
                {
                    tmpStr += "\r\nOK";
                    okCt++;
                }
                else
                {
                    tmpStr += String.Format("\r\n{0:N4}%", sum);
                }

                Column_GaxMixParam_Value1.HeaderText = tmpStr;
            }
            else
            {
                // Density-based methods have no 100% rule, so any earlier suffix is simply
                // removed.
                tmpStr = Column_GaxMixParam_Value1.HeaderText;
                Int32 padingIdx = tmpStr.IndexOf("\r\n");
                if (padingIdx > 0)
                {
                    tmpStr = tmpStr.Substring(0, padingIdx);
                }

                Column_GaxMixParam_Value1.HeaderText = tmpStr;
            }
        }

        /// <summary>
        /// Проверяет сумму
        /// </summary>
        /// <returns>Пустая строка - сумма равна 100%</returns>
        private String CheckFullGasMixProps(IHasGasMix_v2 gmV2, Int32 valuesColumnIndex)
        {
            // Also stays empty when no matching calculator is found or not every row produced a
            // value, so an empty result does not by itself mean the composition was checked.
            String retStr = String.Empty;

            //проверить состав
            String calcTag = null;
            var tmpArr = gmV2.AvailableCalculators;
            // AvailableCalculators pairs a key with a display name. The key whose name equals the
            // current CalcName is the one used to create a fresh calculator for the check.
            for (Int32 calcCt = 0; calcTag == null && calcCt < tmpArr.Length; calcCt++)
            {
                if (tmpArr[calcCt].Value == m_CurrentCalculatorRef.CalcName)
                {
                    calcTag = tmpArr[calcCt].Key;
                }
            }

            WorkWithGasMixProps_Common calc = calcTag == null ? null : WorkWithGasMixProps_Common.CreateCalculator(calcTag);
            if (calc != null)
            {	//найден подходящий расчётчик
                Int32 cmpCountReal = 0;
                SortedList<GasMixComponentsEnum_VK, Double> gmToCheck = new SortedList<GasMixComponentsEnum_VK, Double>();
                // Rows are mapped back to component ids by their displayed names. A row that maps
                // to NotSet, such as the density row, or that does not parse is left out.
                for (Int32 cmpCt = 0; cmpCt < dataGridView_GM.RowCount; cmpCt++)
                {
                    String strVal = dataGridView_GM[valuesColumnIndex, cmpCt].Value as String;
                    cmpCountReal++;
                    GasMixComponentsEnum_VK cmpId = WorkWithGasMixProps_Common.GetGasComponentIdByName(dataGridView_GM[Column_GaxMixParam_Name.Index, cmpCt].Value.ToString());
                    Double val;
                    if (cmpId != GasMixComponentsEnum_VK.NotSet && !String.IsNullOrEmpty(strVal) && Double.TryParse(
                        strVal.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                       System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                        System.Globalization.NumberStyles.Float,
                        System.Globalization.NumberFormatInfo.InvariantInfo,
                        out val))
                    {
                        // Writing by key means two rows with the same component collapse into one
                        // entry.
                        gmToCheck[cmpId] = val;
                    }
                }
                // The composition goes to the calculator only when every grid row yielded an
                // entry. One skipped row makes the counts differ, and the method returns empty.
                if (cmpCountReal > 0 && cmpCountReal == gmToCheck.Count)
                {
                    retStr = calc.SetGasCmpsMolarParts(gmToCheck);
                }
            }

            return retStr;
        }


        /// <summary>
        /// Перед открытием контекстного меню выясняем, над чем пытаемся его показать
        /// </summary>
        private void contextMenuStrip_GM_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null)
            {
                Control ownerControl = cms.SourceControl;
            }
        }


        /// <summary>
        /// Обработчик ввода состава газа
        /// </summary>
        private void dataGridView_GM_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Skips validation outside a user edit session, see m_ValidateCellValuesDisabled.
            if (m_ValidateCellValuesDisabled)
                return;

            DataGridView dgv = (DataGridView)sender;
            if (e.RowIndex >= 0)
            {
                if (m_CurrentCalculatorRef != null)
                {
                    String newValGiven, cmpName;
                    // FormattedValue is the text the user is committing, not the cell's stored
                    // value.
                    newValGiven = e.FormattedValue != null ? e.FormattedValue.ToString() : null;
                    cmpName = dgv[Column_GaxMixParam_Name.Index, e.RowIndex].Value != null ? dgv[Column_GaxMixParam_Name.Index, e.RowIndex].Value.ToString() : null;
                    if (!String.IsNullOrEmpty(newValGiven))
                    {
                        // Group separators are removed before the decimal swap. For example, with
                        // a space as the group separator and a comma as the decimal separator, "1
                        // 234,5" becomes "1234.5".
                        newValGiven = newValGiven.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty);
                        newValGiven = newValGiven.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                        System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                        Double newFractionValue;
                        if (Double.TryParse(newValGiven, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out newFractionValue))
                        {
                            String setResult = null;
                            Boolean isDencity = false;
                            //определение режима ввода: по плотности или по молярной доле
                            if (m_CurrentCalculatorRef.NeedEnterDencity)
                            {
                                // A row counts as density only for calculators that need one,
                                // recognised by its name label or its "кг/м³" unit; all other rows
                                // go through the component-name lookup.
                                isDencity = cmpName == "Плотность при С.У." ||
                                    (dgv[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value != null &&
                                    dgv[Column_GaxMixParam_MeasUnit.Index, e.RowIndex].Value.ToString() == "кг/м³");
                            }
                            if (isDencity)
                            {
                                setResult = m_CurrentCalculatorRef.SetGasDensity_20C(newFractionValue);
                            }
                            else
                            {   //ищем компонент по имени
                                // If the row name maps to no component, setResult stays null and
                                // the edit is accepted without a check.
                                GasMixComponentsEnum_VK cmpId = WorkWithGasMixProps_Common.GetGasComponentIdByName(cmpName);
                                if (cmpId != GasMixComponentsEnum_VK.NotSet)
                                {
                                    setResult = m_CurrentCalculatorRef.SetGasMolarPart(cmpId, newFractionValue, false);
                                }
                            }

                            //доп. корректировка введенного значения
                            if (!String.IsNullOrEmpty(setResult))
                            {
                                // A non-empty message from the calculator means the value was
                                // judged unsuitable. The dialog defaults to "No", and the user can
                                // still keep the value by answering "Yes".
                                if (System.Windows.Forms.MessageBox.Show(setResult + ".\r\nИспользовать введённое значение?",
                                    "Попытка ввода неподходящего значения", MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
                                {//не получилось - откатываемся
                                    // CancelEdit restores the cell's previous value in the grid.
                                    dgv.CancelEdit();
                                }//иначе - согласились использовать новое значение
                            }
                        }
                    }
                }
            }
        }


        private void dataGridView_GM_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Opens the edit session so the following CellValidating call checks the typed value.
            m_ValidateCellValuesDisabled = false;
        }


        private void dataGridView_GM_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Closes the edit session before the header refresh. Later focus changes and
            // programmatic writes such as file loading are not validated.
            m_ValidateCellValuesDisabled = true;
            Object tagTmp;
            tagTmp = ((DataGridView)sender).Columns[e.ColumnIndex].Tag;
            if (e.RowIndex >= 0)
            {
                if (m_CurrentCalculatorRef != null)
                {
                    // Refreshes the header's 100% indicator after each committed edit, using the
                    // same choice of mode as the method selection.
                    UpdateFullGasMixProps(!m_CurrentCalculatorRef.NeedEnterDencity);
                }
            }
        }

        /// <summary>
        /// "Сохранить состав газа в файл"
        /// </summary>
        private void toolStripMenuItem_SaveToFile_Click(object sender, EventArgs e)
        {
            // The grid is found through the menu's SourceControl, that is, the control the context
            // menu was opened over.
            ToolStripMenuItem tmpMenuItem = sender as ToolStripMenuItem;
            ContextMenuStrip parent = tmpMenuItem != null ? tmpMenuItem.Owner as ContextMenuStrip : null;

            DataGridView tmpGrid = parent == null ? null : parent.SourceControl as DataGridView;
            if (tmpGrid != null && m_ParentFeatures != null)
            {
                // Writing the file and its dialog are handled by the parent object.
                m_ParentFeatures.SaveTableContentToFile_WithDialog(this, "Файл для сохранения состава газа", tmpGrid, null);
            }
        }

        /// <summary>
        /// Загрузить из файла
        /// </summary>
        private void загрузитьИзФайлаToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tmpMenuItem = sender as ToolStripMenuItem;
            ContextMenuStrip parent = tmpMenuItem != null ? tmpMenuItem.Owner as ContextMenuStrip : null;

            DataGridView tmpGrid = parent == null ? null : parent.SourceControl as DataGridView;
            if (tmpGrid != null && m_ParentFeatures != null)
            {
                String[] fileLines;
                String fileName;
                // The parent shows the open dialog and returns the lines; a non-empty errStr means
                // the read failed.
                String errStr = m_ParentFeatures.ReadTxtFileContent_WithDialog(this,
                    "Выберите файл с составом газа", true, out fileLines, out fileName);

                if (String.IsNullOrEmpty(errStr) && fileLines != null && fileLines.Length > 0)
                {
                    // Candidate separators are tried in this order, and the first one that gives a
                    // consistent table is used.
                    Char[] testSeparators = { ';', '\t' };
                    Int32 tokenCountRef = 0, tokensAccCount = 0, tokensAccOK=0;
                    Char sepCur = testSeparators[0];
                    Boolean goodTokensFound = false;
                    Int32 headerIdx = -1;
                    // Per separator, every line is split and tokens after the first are counted as
                    // numeric or not. A line with exactly one numeric token is a data line, and
                    // the first such line sets headerIdx, where value matching later starts.
                    for (Int32 sepCt = 0; sepCt < testSeparators.Length && !goodTokensFound; sepCt++)
                    {
                        sepCur = testSeparators[sepCt];
                        tokensAccOK = 0;
                        tokenCountRef = 0;
                        // The line loop stops as soon as a data line has a different token count
                        // from the first data line.
                        for (Int32 lineCt = 0; lineCt < fileLines.Length && tokensAccOK == 0; lineCt++)
                        {
                            String[] lineSplitted = fileLines[lineCt].Split(sepCur);
                            Int32 tokensReal = 0;
                            // Token 0 is taken as the name and is never counted, so a
                            // tab-separated file split on ';' gives 0 numeric tokens per line and
                            // no data lines.
                            for (Int32 tokenCt = 1; tokenCt < lineSplitted.Length; tokenCt++)
                            {
                                Single val;
                                if (Single.TryParse(lineSplitted[tokenCt].Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                        System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                                        System.Globalization.NumberStyles.Float,
                                        System.Globalization.NumberFormatInfo.InvariantInfo,
                                        out val))
                                {
                                    tokensReal++;
                                }
                            }

                            if(headerIdx < 0 && tokensReal == 1)
                            {
                                headerIdx = lineCt;
                            }

                            if (headerIdx >= 0 && tokensReal == 1)
                            {   //это строка с данными
                                tokensAccCount += lineSplitted.Length;
                                if (tokenCountRef == 0)
                                {
                                    tokenCountRef = lineSplitted.Length;
                                }
                                else if (tokenCountRef != lineSplitted.Length)
                                {//разное число колонок - значит, формат и сепаратор не подошёл, прерываем цикл
                                    tokensAccOK++;
                                }
                            }
                        }

                        // The file is accepted only if every line from headerIdx to the end is a
                        // data line with the same token count. Example: lines "Name;Value",
                        // "X;95,5" and "Y;4,5" with ';' give headerIdx 1, counts 2 and 2, and 4 ==
                        // (3-1)*2.
                        goodTokensFound = (headerIdx >= 0 && tokensAccOK == 0 &&
                            tokensAccCount == (fileLines.Length-headerIdx) * tokenCountRef);
                    }

                    // When no separator fits, the grid is left unchanged and no message is shown.
                    if (goodTokensFound)
                    {	//удалось определить сепаратор в файле
                        // Each grid row is looked up in the file by name; rows not found in the
                        // file keep their current values.
                        foreach (DataGridViewRow row in dataGridView_GM.Rows)
                        {
                            String nameTmp = row.Cells[Column_GaxMixParam_Name.Index].Value as String;
                            if (nameTmp != null)
                            {
                                Boolean idFound = false;
                                Single val = Single.NaN;
                                // The search starts at the first data line and stops after the
                                // first line in which the name is found.
                                for (Int32 lineCt = headerIdx; lineCt < fileLines.Length && (!idFound); lineCt++)
                                {
                                    String[] lineSplitted = fileLines[lineCt].Split(sepCur);

                                    for (Int32 tokenCt = 0; tokenCt < lineSplitted.Length; tokenCt++)
                                    {
                                        if (!idFound)
                                        {
                                            // Names are compared case-insensitively against every
                                            // token. Once found, the first later token that parses
                                            // as a number is the row's value.
                                            idFound = String.Compare(lineSplitted[tokenCt], nameTmp, true) == 0;
                                        }
                                        else if (tokenCt > 0)
                                        {//выбор подходящей позиции
                                            Single valTmp;
                                            if (Single.TryParse(lineSplitted[tokenCt].Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                                System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator),
                                                System.Globalization.NumberStyles.Float,
                                                System.Globalization.NumberFormatInfo.InvariantInfo,
                                                out valTmp))
                                            {
                                                val = valTmp;
                                                break;
                                            }
                                        }
                                    }
                                }

                                // A name found with no numeric token after it leaves NaN, and the
                                // cell is not touched.
                                if (idFound && !Single.IsNaN(val))
                                {
                                    // Cells are written with four decimals in the current culture,
                                    // the same text form the parsers here accept. This does not go
                                    // through CellValidating, because no edit session is open.
                                    row.Cells[Column_GaxMixParam_Value1.Index].Value = val.ToString("N4");
                                }
                            }
                        }
                    }
                }

                // Read errors from the parent are shown here; format detection failures are not.
                if (!String.IsNullOrEmpty(errStr))
                {
                    MessageBox.Show("Ошибка при загрузке: " + errStr, "Ошибка при загрузке",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Принять введённые значения
        /// </summary>
        private void buttonAccept_Click(object sender, EventArgs e)
        {
            // A non-empty checkResult at the end blocks closing. All messages are joined with
            // ".\r\n".
            String checkResult = m_CurrentCalculatorRef == null ? "Не выбран метод расчёта скорости звука" : String.Empty;

            if (m_CurrentCalculatorRef != null)
            {
                // First pass: empty cells become "0,0". Under a comma-decimal culture this becomes
                // "0.0", and under a culture whose group separator is a comma it becomes "00";
                // both parse as 0 below.
                for (Int32 rowCt = 0; rowCt < dataGridView_GM.Rows.Count; rowCt++)
                {
                    if (dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].FormattedValue == null ||
                        dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].FormattedValue.ToString().Length == 0 ||
                        dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].Value == null ||
                        dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].Value.ToString().Length == 0)
                    {
                        dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].Value = "0,0";
                    }
                }

                // Second pass: every row is pushed into the calculator again, like in
                // CellValidating, but failures are collected here instead of asking the user.
                for (Int32 rowCt = 0; rowCt < dataGridView_GM.Rows.Count; rowCt++)
                {
                    String newValGiven, cmpName;
                    newValGiven = dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].FormattedValue != null
                        ? dataGridView_GM[Column_GaxMixParam_Value1.Index, rowCt].FormattedValue.ToString() : null;
                    cmpName = dataGridView_GM[Column_GaxMixParam_Name.Index, rowCt].Value != null
                        ? dataGridView_GM[Column_GaxMixParam_Name.Index, rowCt].Value.ToString() : null;
                    if (!String.IsNullOrEmpty(newValGiven))
                    {
                        newValGiven = newValGiven.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberGroupSeparator, String.Empty);
                        newValGiven = newValGiven.Replace(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator,
                                        System.Globalization.NumberFormatInfo.InvariantInfo.NumberDecimalSeparator);
                        Double newFractionValue;
                        if (Double.TryParse(newValGiven, System.Globalization.NumberStyles.Float, System.Globalization.NumberFormatInfo.InvariantInfo, out newFractionValue))
                        {
                            // Stays NotSet for the density row, so its value is saved under the
                            // NotSet key that the method selection reads back.
                            GasMixComponentsEnum_VK cmpId = GasMixComponentsEnum_VK.NotSet;
                            String setResult = null;
                            Boolean isDencity = false;
                            //определение режима ввода: по плотности или по молярной доле
                            if (m_CurrentCalculatorRef.NeedEnterDencity)
                            {
                                // Same density detection as in CellValidating.
                                isDencity = cmpName == "Плотность при С.У." ||
                                    (dataGridView_GM[Column_GaxMixParam_MeasUnit.Index, rowCt].Value != null &&
                                    dataGridView_GM[Column_GaxMixParam_MeasUnit.Index, rowCt].Value.ToString() == "кг/м³");
                            }
                            if (isDencity)
                            {
                                setResult = m_CurrentCalculatorRef.SetGasDensity_20C(newFractionValue);
                            }
                            else
                            {
                                cmpId = WorkWithGasMixProps_Common.GetGasComponentIdByName(cmpName);
                                if (cmpId != GasMixComponentsEnum_VK.NotSet)
                                {
                                    setResult = m_CurrentCalculatorRef.SetGasMolarPart(cmpId, newFractionValue, false);
                                }
                            }

                            // Any non-null message from the calculator is appended, and that row's
                            // value is not saved.
                            if (setResult != null)
                            {
                                if (checkResult.Length > 0)
                                {
                                    checkResult += ".\r\n";
                                }
                                checkResult += setResult;
                            }
                            else if (m_ParentFeatures != null)
                            {
                                // The settings list is created on first use, so later method
                                // selections can prefill from it.
                                if (m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps == null)
                                {
                                    m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps =
                                        new SortedList<GasMixComponentsEnum_VK, double>();
                                }
                                // Indexer assignment adds or overwrites, so each component keeps
                                // only its latest accepted value.
                                m_ParentFeatures.MySettings.DryCalibration_LastGasMixProps[cmpId] = newFractionValue;
                            }
                        }
                        else
                        {
                            // A value that cannot be parsed is reported by its row name.
                            if (checkResult.Length > 0)
                            {
                                checkResult += ".\r\n";
                            }
                            checkResult += "Неверное значение: " + cmpName;
                        }
                    }
                }

                // Recalculation runs only when every row was accepted and the grid is not empty.
                // Its returned text, empty on success, becomes the final result.
                if (String.IsNullOrEmpty(checkResult) && dataGridView_GM.Rows.Count != 0)
                {
                    checkResult = m_CurrentCalculatorRef.RecalculateCoeffs_WithGasMix();
                }
            }

            if (String.IsNullOrEmpty(checkResult))
            {
                //Вернуть результат
                if (m_ParentFeatures != null && m_CurrentCalculatorRef != null)
                {
                    // Remembers the method name so a later session can preselect the same
                    // calculator.
                    m_ParentFeatures.MySettings.DryCalibration_LastCalculator = m_CurrentCalculatorRef.CalcName;
                }
                // Setting DialogResult closes the form when it is shown modally, and the caller
                // sees OK.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                // On any failure the dialog stays open, showing all collected messages together.
                System.Windows.Forms.MessageBox.Show(checkResult);
            }
        }

        /// <summary>
        /// Releases the components container, which owns the context menu, and then the form's base
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. It wires all six method buttons to one CheckedChanged
        /// handler, the grid to its begin-edit, validate and end-edit handlers, the context menu
        /// items to save and load, and Load to the form's load handler. The button texts set here
        /// are overwritten in that handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_ConfigureCalcSS));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.dataGridView_GM = new System.Windows.Forms.DataGridView();
            this.Column_GaxMixParam_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_MeasUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_GaxMixParam_Value1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip_GM = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_SaveToFile = new System.Windows.Forms.ToolStripMenuItem();
            this.загрузитьИзФайлаToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton_GM_SelectCalc_6 = new System.Windows.Forms.RadioButton();
            this.radioButton_GM_SelectCalc_5 = new System.Windows.Forms.RadioButton();
            this.radioButton_GM_SelectCalc_4 = new System.Windows.Forms.RadioButton();
            this.radioButton_GM_SelectCalc_3 = new System.Windows.Forms.RadioButton();
            this.radioButton_GM_SelectCalc_2 = new System.Windows.Forms.RadioButton();
            this.radioButton_GM_SelectCalc_1 = new System.Windows.Forms.RadioButton();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_GM)).BeginInit();
            this.contextMenuStrip_GM.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.dataGridView_GM);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 0);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(784, 348);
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
            this.Column_GaxMixParam_Value1});
            this.dataGridView_GM.ContextMenuStrip = this.contextMenuStrip_GM;
            this.dataGridView_GM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView_GM.Location = new System.Drawing.Point(3, 25);
            this.dataGridView_GM.MultiSelect = false;
            this.dataGridView_GM.Name = "dataGridView_GM";
            this.dataGridView_GM.RowHeadersWidth = 60;
            this.dataGridView_GM.RowTemplate.Height = 30;
            this.dataGridView_GM.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView_GM.Size = new System.Drawing.Size(778, 320);
            this.dataGridView_GM.TabIndex = 0;
            this.dataGridView_GM.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dataGridView_GM_CellBeginEdit);
            this.dataGridView_GM.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_GM_CellEndEdit);
            this.dataGridView_GM.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_GM_CellValidating);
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
            // 
            // Column_GaxMixParam_Value1
            // 
            this.Column_GaxMixParam_Value1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Column_GaxMixParam_Value1.DefaultCellStyle = dataGridViewCellStyle3;
            this.Column_GaxMixParam_Value1.HeaderText = "Значение";
            this.Column_GaxMixParam_Value1.Name = "Column_GaxMixParam_Value1";
            this.Column_GaxMixParam_Value1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_GaxMixParam_Value1.Width = 110;
            // 
            // contextMenuStrip_GM
            // 
            this.contextMenuStrip_GM.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.contextMenuStrip_GM.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_SaveToFile,
            this.загрузитьИзФайлаToolStripMenuItem});
            this.contextMenuStrip_GM.Name = "contextMenuStrip_GM";
            this.contextMenuStrip_GM.Size = new System.Drawing.Size(220, 56);
            this.contextMenuStrip_GM.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_GM_Opening);
            // 
            // toolStripMenuItem_SaveToFile
            // 
            this.toolStripMenuItem_SaveToFile.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItem_SaveToFile.Image")));
            this.toolStripMenuItem_SaveToFile.Name = "toolStripMenuItem_SaveToFile";
            this.toolStripMenuItem_SaveToFile.Size = new System.Drawing.Size(219, 26);
            this.toolStripMenuItem_SaveToFile.Text = "Сохранить в файл";
            this.toolStripMenuItem_SaveToFile.Click += new System.EventHandler(this.toolStripMenuItem_SaveToFile_Click);
            // 
            // загрузитьИзФайлаToolStripMenuItem
            // 
            this.загрузитьИзФайлаToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("загрузитьИзФайлаToolStripMenuItem.Image")));
            this.загрузитьИзФайлаToolStripMenuItem.Name = "загрузитьИзФайлаToolStripMenuItem";
            this.загрузитьИзФайлаToolStripMenuItem.Size = new System.Drawing.Size(219, 26);
            this.загрузитьИзФайлаToolStripMenuItem.Text = "Загрузить из файла";
            this.загрузитьИзФайлаToolStripMenuItem.Click += new System.EventHandler(this.загрузитьИзФайлаToolStripMenuItem_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_6);
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_5);
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_4);
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_3);
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_2);
            this.groupBox1.Controls.Add(this.radioButton_GM_SelectCalc_1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(608, 178);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Метод расчёта";
            // 
            // radioButton_GM_SelectCalc_6
            // 
            this.radioButton_GM_SelectCalc_6.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_6.Location = new System.Drawing.Point(224, 105);
            this.radioButton_GM_SelectCalc_6.Name = "radioButton_GM_SelectCalc_6";
            this.radioButton_GM_SelectCalc_6.Size = new System.Drawing.Size(200, 55);
            this.radioButton_GM_SelectCalc_6.TabIndex = 6;
            this.radioButton_GM_SelectCalc_6.Text = "ГОСТ 30319.3-2015";
            this.radioButton_GM_SelectCalc_6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_6.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_6.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // radioButton_GM_SelectCalc_5
            // 
            this.radioButton_GM_SelectCalc_5.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_5.Location = new System.Drawing.Point(11, 105);
            this.radioButton_GM_SelectCalc_5.Name = "radioButton_GM_SelectCalc_5";
            this.radioButton_GM_SelectCalc_5.Size = new System.Drawing.Size(200, 55);
            this.radioButton_GM_SelectCalc_5.TabIndex = 6;
            this.radioButton_GM_SelectCalc_5.Text = "ГОСТ 30319.2-2015";
            this.radioButton_GM_SelectCalc_5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_5.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_5.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // radioButton_GM_SelectCalc_4
            // 
            this.radioButton_GM_SelectCalc_4.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_4.Location = new System.Drawing.Point(456, 29);
            this.radioButton_GM_SelectCalc_4.Name = "radioButton_GM_SelectCalc_4";
            this.radioButton_GM_SelectCalc_4.Size = new System.Drawing.Size(140, 55);
            this.radioButton_GM_SelectCalc_4.TabIndex = 4;
            this.radioButton_GM_SelectCalc_4.Text = "NX19 мод";
            this.radioButton_GM_SelectCalc_4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_4.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_4.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // radioButton_GM_SelectCalc_3
            // 
            this.radioButton_GM_SelectCalc_3.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_3.Checked = true;
            this.radioButton_GM_SelectCalc_3.Location = new System.Drawing.Point(303, 29);
            this.radioButton_GM_SelectCalc_3.Name = "radioButton_GM_SelectCalc_3";
            this.radioButton_GM_SelectCalc_3.Size = new System.Drawing.Size(140, 55);
            this.radioButton_GM_SelectCalc_3.TabIndex = 2;
            this.radioButton_GM_SelectCalc_3.TabStop = true;
            this.radioButton_GM_SelectCalc_3.Text = "ВНИЦ СМВ";
            this.radioButton_GM_SelectCalc_3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_3.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_3.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // radioButton_GM_SelectCalc_2
            // 
            this.radioButton_GM_SelectCalc_2.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_2.Location = new System.Drawing.Point(150, 29);
            this.radioButton_GM_SelectCalc_2.Name = "radioButton_GM_SelectCalc_2";
            this.radioButton_GM_SelectCalc_2.Size = new System.Drawing.Size(140, 55);
            this.radioButton_GM_SelectCalc_2.TabIndex = 2;
            this.radioButton_GM_SelectCalc_2.Text = "GERG-91 мод";
            this.radioButton_GM_SelectCalc_2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_2.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_2.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // radioButton_GM_SelectCalc_1
            // 
            this.radioButton_GM_SelectCalc_1.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton_GM_SelectCalc_1.Location = new System.Drawing.Point(11, 29);
            this.radioButton_GM_SelectCalc_1.Name = "radioButton_GM_SelectCalc_1";
            this.radioButton_GM_SelectCalc_1.Size = new System.Drawing.Size(125, 55);
            this.radioButton_GM_SelectCalc_1.TabIndex = 2;
            this.radioButton_GM_SelectCalc_1.Text = "Азот";
            this.radioButton_GM_SelectCalc_1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioButton_GM_SelectCalc_1.UseVisualStyleBackColor = true;
            this.radioButton_GM_SelectCalc_1.CheckedChanged += new System.EventHandler(this.radioButton_GM_SelectCalc_X_CheckedChanged);
            // 
            // buttonAccept
            // 
            this.buttonAccept.Location = new System.Drawing.Point(626, 130);
            this.buttonAccept.Name = "buttonAccept";
            this.buttonAccept.Size = new System.Drawing.Size(146, 47);
            this.buttonAccept.TabIndex = 3;
            this.buttonAccept.Text = "Применить";
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            this.splitContainer1.Panel1.Controls.Add(this.buttonAccept);
            this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
            this.splitContainer1.Size = new System.Drawing.Size(784, 538);
            this.splitContainer1.SplitterDistance = 186;
            this.splitContainer1.TabIndex = 4;
            // 
            // Form_ConfigureCalcSS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(784, 538);
            this.Controls.Add(this.splitContainer1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(900, 700);
            this.MinimumSize = new System.Drawing.Size(800, 400);
            this.Name = "Form_ConfigureCalcSS";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Настройка подпрограммы расчёта скорости звука в природном газе";
            this.Load += new System.EventHandler(this.GasMixV2_UserControl_Load);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_GM)).EndInit();
            this.contextMenuStrip_GM.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}
