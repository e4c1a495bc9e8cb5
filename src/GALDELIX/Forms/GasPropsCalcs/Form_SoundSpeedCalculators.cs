/*
 * Runs natural-gas property calculators on a gas composition the user enters, and checks them
 * against fixed reference tables. On load, a composition grid gets one row per named gas component
 * and one column per calculator that can be created. A matching result column is added, and a
 * checked list entry is added for each calculator. Editing a composition cell is revalidated by
 * dataGridView_GasMix_CellEndEdit, which ticks or unticks that calculator in the list; ticking in
 * turn enables the Calculate button and the input boxes. buttonCalculate_Click pushes the
 * composition and conditions into each ticked calculator and writes seven results per column. The
 * test tabs run built-in calculators over reference points and colour each cell by its deviation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VK_UTSW_Ver8.GasPropsCalcs;
using GALDELIX.CVT;

namespace GALDELIX.Forms.GasPropsCalcs
{
    public partial class Form_SoundSpeedCalculators : Form
    {
        /// <summary>
        /// One calculator per entry of WorkWithGasMixProps_Common.AvailableWorkers, at the same
        /// index; composition column i+1 and result column i belong to element i, and the same
        /// index is used for checked list item i.
        /// </summary>
        [NonSerialized] WorkWithGasMixProps_Common[] m_MyWorkers;
        /// <summary>
        /// Original column header texts of a test grid, captured on the first test run. Later runs
        /// restore the headers from here before the "(Ошибок/Вним./Прав.)" suffixes are appended
        /// again, so the suffixes never pile up.
        /// </summary>
        string[] m_Tables_Gost2015_HeaderText;

        /// <summary>
        /// Only builds the controls and wires their events; grid rows, calculator columns and list
        /// items are created later in Form_SoundSpeedCalculators_Load.
        /// </summary>
        public Form_SoundSpeedCalculators()
        {
            InitializeComponent();
        }

        //собственный тип: содержит в себе данные из ГОСТа и результаты расчётов. Для простоты работы - все поля публичные,
        //но они и readonly, чтобы их нельзя было поменять
        class GOST30319TestRecord
        {
            //эти поля - данные из ГОСТа. Они строковые, т.к. возможны значения нечисловые (при ошибках в расчётах)
            public readonly string Dencity_Et_s;
            public readonly string Z_Et_s;
            public readonly string W_Et_s;
            public readonly string K_Et_s;
            public readonly string u_Et_s;
            //эти поля - входные данные: температура и давление
            public readonly double T;
            public readonly double P;
            //эти поля не readonly, т.к. будут заполняться уже в процессе таких расчётов
            public double Dencity_Calc;
            /// <summary>
            /// After Clear these hold NaN until a calculation succeeds; button_RunTest_Click treats
            /// a NaN Dencity_Calc as "no result" and adds no grid row for that record.
            /// </summary>
            public double Z_Calc;
            public double W_Calc;
            public double K_Calc;
            public double u_Calc;
            //конструктор
            public GOST30319TestRecord(double _T, double _P, string _Dencity_Et_s, string _Z_Et_s, string _W_Et_s, string _K_Et_s, string _u_Et_s)
            {
                // The reference strings are stored as given, with no parsing here; a non-numeric
                // or null string only shows up later as NaN from GetValue_Et and as zero digits
                // from GetDecimalDigits.
                T = _T;
                P = _P;
                Dencity_Et_s = _Dencity_Et_s;
                Z_Et_s = _Z_Et_s;
                W_Et_s = _W_Et_s;
                K_Et_s = _K_Et_s;
                u_Et_s = _u_Et_s;
            }
            //получить ЭТАЛОННОЕ (из ГОСТа) значение для конкретного параметра
            public double GetValue_Et(TestRecord_ParamId id)
            {
                double res = double.NaN;
                string parsStr = null;
                switch (id)
                {
                    case TestRecord_ParamId.Dencity:
                        parsStr = Dencity_Et_s;
                        break;
                    case TestRecord_ParamId.K:
                        parsStr = K_Et_s;
                        break;
                    case TestRecord_ParamId.u:
                        parsStr = u_Et_s;
                        break;
                    case TestRecord_ParamId.W:
                        parsStr = W_Et_s;
                        break;
                    case TestRecord_ParamId.Z:
                        parsStr = Z_Et_s;
                        break;
                }
                // A comma is turned into the invariant decimal point before parsing, so "0,8112"
                // and "0.8112" both give 0.8112. If the string is null or does not parse, the
                // result is NaN, and an id without a case also ends up as NaN.
                if (parsStr == null || !double.TryParse(parsStr.Replace(",", NumberFormatInfo.InvariantInfo.NumberDecimalSeparator), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out res))
                {
                    res = double.NaN;
                }
                return res;
            }
            //получить РАССЧИТАННОЕ значение для конкретного параметра
            public double GetValue_Calc(TestRecord_ParamId id)
            {
                // An id not handled by the switch returns NaN, just like a calculated value that
                // was never filled in.
                double res = double.NaN;
                switch (id)
                {
                    case TestRecord_ParamId.Dencity:
                        res = Dencity_Calc;
                        break;
                    case TestRecord_ParamId.K:
                        res = K_Calc;
                        break;
                    case TestRecord_ParamId.u:
                        res = u_Calc;
                        break;
                    case TestRecord_ParamId.W:
                        res = W_Calc;
                        break;
                    case TestRecord_ParamId.Z:
                        res = Z_Calc;
                        break;
                }
                return res;
            }
            //очистить расчётные данные
            public void Clear()
            {
                // The record arrays are fields of the form and are reused on every test run, so
                // old results must be wiped before each new calculation.
                Dencity_Calc = double.NaN;
                Z_Calc = double.NaN;
                W_Calc = double.NaN;
                K_Calc = double.NaN;
                u_Calc = double.NaN;
            }
            //получить кол-во цифр после запятой что бы выводить ровно столько значащих цифр, сколько в оригинальном ГОСТе
            public int GetDecimalDigits(TestRecord_ParamId id)
            {
                int res = 0;
                string s = null;
                switch (id)
                {
                    case TestRecord_ParamId.Dencity:
                        s = Dencity_Et_s;
                        break;
                    case TestRecord_ParamId.K:
                        s = K_Et_s;
                        break;
                    case TestRecord_ParamId.u:
                        s = u_Et_s;
                        break;
                    case TestRecord_ParamId.W:
                        s = W_Et_s;
                        break;
                    case TestRecord_ParamId.Z:
                        s = Z_Et_s;
                        break;
                }
                // Counts the characters after the first ',' (or, failing that, the first '.'). For
                // example, "0.8112" gives 6 - 1 - 1 = 4, "101.70" gives 2, "11.4" gives 1, and
                // "402" or a null string gives 0.
                if (s != null)
                {
                    res = s.IndexOf(',');
                    if (res < 0)
                    {
                        res = s.IndexOf('.');
                    }
                    if (res >= 0)
                    {
                        res = s.Length - res - 1;
                    }
                    else
                    {
                        res = 0;
                    }
                }
                return res;
            }
            //получить строку формата для вывода
            public string GetFormat(TestRecord_ParamId id)
            {
                // GetDecimalDigits returns zero or more, so the result is "N" plus the digit
                // count; "17.368" yields "N3".
                string res = "G6";
                int digits = GetDecimalDigits(id);
                if (digits >= 0)
                {
                    res = "N" + digits;
                }
                return res;
            }
            //получить разницу (ошибку) между расчётным значением и эталонным
            public double GetError(TestRecord_ParamId id)
            {
                // The deviation is absolute, in the parameter's own unit, and a NaN on either side
                // makes it NaN. Example: a reference of "0.8112" and a calculated 0.81125 give
                // 0.00005.
                double Vet = GetValue_Et(id);
                return GetValue_Calc(id) - Vet;
            }

        }

        //класс, описывающий точку исследования, сделанного ГСССД МР 118-05
        class GSSSD_118_TestRecord
        {
            //поля считанные напрямую из ГСССД
            public readonly string Dencity_Et_s;
            public readonly string Z_Et_s;
            public readonly string Tsd_Et_s;
            public readonly string Psd_Et_s;
            public readonly string k_Et_s;
            public readonly string u_Et_s;
            public readonly string tau_Et_s;
            //расчётные поля
            public double Dencity_Calc;
            /// <summary>
            /// GetErrors fills these from a GasMixPropsResult; Tsd_Calc and Psd_Calc are always set
            /// to NaN there, so those two columns never get a deviation.
            /// </summary>
            public double Z_Calc;
            public double Tsd_Calc;
            public double Psd_Calc;
            public double k_Calc;
            public double u_Calc;
            public double tau_Calc;
            //исходные поля для расчётов. Они readonly т.к. после инициализации их не надо будет менять
            public readonly double T;
            public readonly double P;
            //конструктор
            public GSSSD_118_TestRecord(double _T, double _P, string _Dencity_Et_s, string _Z_Et_s, string _Tsd_Et_s, string _Psd_Et_s, string _k_Et_s, string _u_Et_s, string _tau_Et_s)
            {
                // Reference strings may be null; the second and third ГСССД mixes pass null for
                // Tsd and Psd, and those cells then stay blank.
                T = _T;
                P = _P;
                Dencity_Et_s = _Dencity_Et_s;
                Z_Et_s = _Z_Et_s;
                Tsd_Et_s = _Tsd_Et_s;
                Psd_Et_s = _Psd_Et_s;
                k_Et_s = _k_Et_s;
                u_Et_s = _u_Et_s;
                tau_Et_s = _tau_Et_s;
            }
            //очистка расчётных данных - это практически не надо прямо сейчас, ибо в данном случае каждый раз создаётся новый список
            public void Clear()
            {
                Dencity_Calc = double.NaN;
                Z_Calc = double.NaN;
                Tsd_Calc = double.NaN;
                Psd_Calc = double.NaN;
                k_Calc = double.NaN;
                tau_Calc = double.NaN;
                u_Calc = double.NaN;
            }
            //получение кол-ва цифр после запятой
            private int GetDecimalDigits(string s)
            {
                // Same rule as GOST30319TestRecord.GetDecimalDigits: "0.49796" gives 5, "12.73"
                // gives 2, and no separator or null gives 0.
                int res = 0;
                if (s != null)
                {
                    res = s.IndexOf(',');
                    if (res < 0)
                    {
                        res = s.IndexOf('.');
                    }
                    if (res >= 0)
                    {
                        res = s.Length - res - 1;
                    }
                    else
                    {
                        res = 0;
                    }
                }
                return res;
            }
            //получение отклонений, пересчитанных из String: к сожалению придётся использовать GetDecimalDigits, поэтому это метод
            public double[] GetErrors(GasMixPropsResult calcValues, out string[] values_et_str, out string[] calcValuesRnd, out double[] values_calc)
            {
                // Copies the calculator output into the record first, so the record also keeps the
                // last computed values after this call.
                Dencity_Calc = calcValues.Density_Cur;
                Z_Calc = calcValues.Z;
                Tsd_Calc = double.NaN;
                Psd_Calc = double.NaN;
                k_Calc = calcValues.Adiabat;
                u_Calc = calcValues.Viscosity;
                tau_Calc = calcValues.tau;
                //собираем в массивы. Хотя по-правильному это в одном классе должно быть
                values_calc = new double[] { Dencity_Calc, Z_Calc, Tsd_Calc, Psd_Calc, k_Calc, u_Calc, tau_Calc };
                values_et_str = new string[] { Dencity_Et_s, Z_Et_s, Tsd_Et_s, Psd_Et_s, k_Et_s, u_Et_s, tau_Et_s };
                // An entry stays null when the reference is missing or does not parse, or when the
                // calculated value is NaN; the caller then shows only the reference line for that
                // cell.
                calcValuesRnd = new string[7];
                double[] values_et = new double[7];
                double[] errors = new double[7];
                for (int i = 0; i < errors.Length; i++)
                {
                    values_et[i] = double.NaN;
                    errors[i] = double.NaN;
                    // errors[i] and values_et[i] stay NaN unless a reference string exists and a
                    // calculated value is present.
                    if (values_et_str[i] != null && !double.IsNaN(values_calc[i]))
                    {
                        double? v = NumbersWithFP.TryParseFromString(values_et_str[i]);
                        if (v.HasValue)
                        {
                            values_et[i] = v.Value;
                            double calcNum = values_calc[i];
                            int digits = GetDecimalDigits(values_et_str[i]);
                            if (digits >= 0)
                            {
                                // The calculated value is rounded to the reference's precision
                                // before comparing. With a reference of "1.368" (3 digits), 1.3684
                                // rounds to 1.368 and the error is exactly 0, while 1.3686 rounds
                                // to 1.369.
                                calcNum = Math.Round(values_calc[i], digits);
                                calcValuesRnd[i] = values_calc[i].ToString("N" + digits);
                            }
                            else
                            {
                                calcValuesRnd[i] = values_calc[i].ToString();
                            }
                            // Relative deviation taken from the rounded value: (1.369 - 1.368) /
                            // 1.368 ≈ 7.3e-4. A zero reference would make this infinite, or NaN if
                            // the calculated value were also zero.
                            errors[i] = (calcNum - v.Value) / v.Value;
                        }
                    }
                }
                return errors;
            }

        }

        //собственных енумератор, описывающий параметры оригинального ГОСТа. Не надо совпадать с такими же из других мест, это сугубо частное дело.
        enum TestRecord_ParamId
        {
            /// <summary>
            /// Picks one of the five compared quantities; GOST30319TestRecord's accessors and
            /// SetTestCellValue switch on it to choose a field or a grid column.
            /// </summary>
            Dencity,
            Z,
            W,
            K,
            u
        }

        //цвета таблицы
        static private Color S_GoodColor = Color.LimeGreen;
        /// <summary>
        /// SetTestCellValue paints with these colours, and button_RunTest_Click counts cells by
        /// comparing BackColor against these same fields. Changing a colour therefore changes both
        /// the painting and the tally consistently.
        /// </summary>
        static private Color S_WarnColor = Color.Yellow;
        static private Color S_AlarmColor = Color.Red;

        //вот 2 смеси из ГОСТ 30319.2-2015, по 12 точек в каждой
        GOST30319TestRecord[] S_TestRecords_Mix1 = { new GOST30319TestRecord(250, 0.1, "0.8112", "0.9966", "402.4", "1.314", "9.47"),
                                                   new GOST30319TestRecord(300, 0.1, "0.6749", "0.9982", "437.9", "1.294", "11.16"),
                                                   new GOST30319TestRecord(350, 0.1, "0.5780", "0.9990", "469.6", "1.275", "12.71"),

                                                   new GOST30319TestRecord(250, 2, "17.368", "0.9310", "390.1", "1.322", "9.680"),
                                                   new GOST30319TestRecord(300, 2, "13.983", "0.9636", "431.1", "1.299", "11.29"),
                                                   new GOST30319TestRecord(350, 2, "11.784", "0.9801", "465.8", "1.278", "12.80"),

                                                   new GOST30319TestRecord(250, 5, "49.146", "0.8225", "374.1", "1.376", "10.77"),
                                                   new GOST30319TestRecord(300, 5, "36.947", "0.9117", "425.1", "1.336", "11.96"),
                                                   new GOST30319TestRecord(350, 5, "30.287", "0.9533", "464.0", "1.304", "13.32"),

                                                   new GOST30319TestRecord(250, 7.5, "82.728", "0.7329", "364.8", "1.468", "12.40"),
                                                   new GOST30319TestRecord(300, 7.5, "57.885", "0.8729", "425.4", "1.397", "12.96"),
                                                   new GOST30319TestRecord(350, 7.5, "46.341", "0.9346", "467.0", "1.348", "14.10")};

        /// <summary>
        /// Each record holds T in kelvin, P in MPa, then reference density, Z, speed of sound,
        /// adiabatic index and viscosity as strings. The number of decimals in each string sets
        /// both the displayed precision and the pass tolerance.
        /// </summary>
        GOST30319TestRecord[] S_TestRecords_Mix2 = { new GOST30319TestRecord(250, 0.1, "0.9576", "0.9964", "368.0", "1.297", "9.65"),
                                                   new GOST30319TestRecord(300, 0.1, "0.7967", "0.9980", "400.6", "1.278", "11.4"),
                                                   new GOST30319TestRecord(350, 0.1, "0.6823", "0.9989", "429.6", "1.260", "13.01"),

                                                   new GOST30319TestRecord(250, 2, "20.621", "0.9254", "355.9", "1.306", "9.88"),
                                                   new GOST30319TestRecord(300, 2, "16.550", "0.9608", "394.0", "1.285", "11.54"),
                                                   new GOST30319TestRecord(350, 2, "13.932", "0.9784", "426.0", "1.264", "13.11"),

                                                   new GOST30319TestRecord(250, 5, "59.222", "0.8055", "339.0", "1.362", "11.08"),
                                                   new GOST30319TestRecord(300, 5, "43.950", "0.9045", "387.8", "1.322", "12.24"),
                                                   new GOST30319TestRecord(350, 5, "35.904", "0.9491", "424.0", "1.291", "13.65"),

                                                   new GOST30319TestRecord(250, 7.5, "101.70", "0.7036", "327.3", "1.453", "12.88"),
                                                   new GOST30319TestRecord(300, 7.5, "69.162", "0.8622", "387.2", "1.383", "13.30"),
                                                   new GOST30319TestRecord(350, 7.5,  "55.056", "0.9284", "426.3", "1.334", "14.45")};

        //смеси из ГОСТ 30319.3-2015, по 12 точек в каждой
        GOST30319TestRecord[] S_TestRecords_P3_Mix1 = { new GOST30319TestRecord(250, 0.1, "0.8112", "0.9966", "402.4", "1.313", "9.44"),
                                                      new GOST30319TestRecord(300, 0.1, "0.6749", "0.9982", "438.1", "1.295", "11.11"),
                                                      new GOST30319TestRecord(350, 0.1, "0.5780", "0.9990", "469.3", "1.273", "12.68"),

                                                      new GOST30319TestRecord(250, 5, "49.295", "0.8200", "372.3", "1.366", "10.88"),
                                                      new GOST30319TestRecord(300, 5, "36.949", "0.9116", "425.6", "1.338", "12.09"),
                                                      new GOST30319TestRecord(350, 5, "30.253", "0.9543", "465.5", "1.311", "13.48"),

                                                      new GOST30319TestRecord(250, 15, "196.15", "0.6182", "471.9", "2.912", "21.05"),
                                                      new GOST30319TestRecord(300, 15, "125.53", "0.8050", "460.3", "1.773", "16.61"),
                                                      new GOST30319TestRecord(350, 15, "95.519", "0.9068", "492.0", "1.541", "16.39"),

                                                      new GOST30319TestRecord(250, 30, "285.18", "0.8504", "767.6", "5.601", "33.91"),
                                                      new GOST30319TestRecord(300, 30, "223.21", "0.9054", "646.7", "3.111", "25.68"),
                                                      new GOST30319TestRecord(350, 30, "178.53", "0.9703", "612.6", "2.233", "22.47")};

        /// <summary>
        /// Second mix for the VK_GOST30319p3_2015 test; the T and P points are the same as in
        /// S_TestRecords_P3_Mix1, so the rows of both runs line up.
        /// </summary>
        GOST30319TestRecord[] S_TestRecords_P3_Mix2 = { new GOST30319TestRecord(250, 0.1, "0.9577", "0.9963", "370.1", "1.312", "10.08"),
                                                      new GOST30319TestRecord(300, 0.1, "0.7967", "0.9980", "402.8", "1.293", "11.88"),
                                                      new GOST30319TestRecord(350, 0.1, "0.6823", "0.9989", "431.5", "1.270", "13.58"),

                                                      new GOST30319TestRecord(250, 5, "59.396", "0.8032", "339.1", "1.366", "11.68"),
                                                      new GOST30319TestRecord(300, 5, "43.980", "0.9039", "389.6", "1.335", "12.95"),
                                                      new GOST30319TestRecord(350, 5, "35.869", "0.9500", "427.1", "1.309", "14.45"),

                                                      new GOST30319TestRecord(250, 15, "241.91", "0.5916", "444.0", "3.179", "24.13"),
                                                      new GOST30319TestRecord(300, 15, "151.67", "0.7864", "422.4", "1.804", "18.18"),
                                                      new GOST30319TestRecord(350, 15, "114.10", "0.8960", "451.3", "1.549", "17.72"),

                                                      new GOST30319TestRecord(250, 30, "342.04", "0.8369", "728.2", "6.046", "38.94"),
                                                      new GOST30319TestRecord(300, 30, "267.56", "0.8915", "603.4", "3.247", "28.75"),
                                                      new GOST30319TestRecord(350, 30, "213.16", "0.9592", "567.0", "2.284", "24.72")};

        /// <summary>
        /// Read only when radioButton_Gost2015p3_Mix3 is checked in button_RunTest_Click.
        /// </summary>
        GOST30319TestRecord[] S_TestRecords_P3_Mix3 = { new GOST30319TestRecord(250, 0.1, "0.7454", "0.9972", "420.9", "1.321", "9.51"),
                                                      new GOST30319TestRecord(300, 0.1, "0.6203", "0.9986", "458.3", "1.303", "11.18"),
                                                      new GOST30319TestRecord(350, 0.1, "0.5313", "0.9993", "491.0", "1.281", "12.75"),

                                                      new GOST30319TestRecord(250, 5, "43.206", "0.8602", "399.4", "1.379", "10.69"),
                                                      new GOST30319TestRecord(300, 5, "33.217", "0.9324", "450.8", "1.350", "12.04"),
                                                      new GOST30319TestRecord(350, 5, "27.454", "0.9670", "490.8", "1.323", "13.47"),

                                                      new GOST30319TestRecord(250, 15, "158.30", "0.7044", "463.0", "2.263", "17.60"),
                                                      new GOST30319TestRecord(300, 15, "108.18", "0.8589", "483.8", "1.688", "15.58"),
                                                      new GOST30319TestRecord(350, 15, "84.803", "0.9391", "519.1", "1.524", "15.88"),

                                                      new GOST30319TestRecord(250, 30, "253.14", "0.8809", "724.37", "4.428", "28.92"),
                                                      new GOST30319TestRecord(300, 30, "196.78", "0.9443", "640.7", "2.693", "22.93"),
                                                      new GOST30319TestRecord(350, 30, "158.80", "1.0030", "626.8", "2.080", "20.89")};

        /// <summary>
        /// Builds the dynamic parts of the form once: component rows, one composition column and
        /// one result column per calculator, the calculator list, and the seven result rows.
        /// </summary>
        private void Form_SoundSpeedCalculators_Load(object sender, EventArgs e)
        {
            //заполнить список содержимого смеси газов
            GasMixComponentsEnum_VK[] cmps = Enum.GetValues(typeof(GasMixComponentsEnum_VK)) as GasMixComponentsEnum_VK[];
            // A component whose name lookup returns null or empty gets no row. The grid can
            // therefore have fewer rows than the enum has values, and row order follows enum
            // order.
            for (int i = 0; i < cmps.Length; i++)
            {
                string s = WorkWithGasMixProps_Common.GetGasComponentNameById(cmps[i]);
                if (!string.IsNullOrEmpty(s))
                {
                    int r = dataGridView_MultiCalcsGasMix.Rows.Add();
                    dataGridView_MultiCalcsGasMix.Rows[r].HeaderCell.Value = s;
                    // The row Tag holds the component id; every later reader (calculation, test
                    // runs) identifies a row by this Tag, not by its position.
                    dataGridView_MultiCalcsGasMix.Rows[r].Tag = cmps[i];
                    dataGridView_MultiCalcsGasMix.Rows[r].HeaderCell.ToolTipText = s;
                }
            }
            //создание калькуляторов и UI для них
            m_MyWorkers = new WorkWithGasMixProps_Common[WorkWithGasMixProps_Common.AvailableWorkers.Length];
            for (int i = 0; i < WorkWithGasMixProps_Common.AvailableWorkers.Length; i++)
            {
                // An entry for which CreateCalculator returns null stays null in m_MyWorkers and
                // gets no list item and no columns.
                m_MyWorkers[i] = WorkWithGasMixProps_Common.CreateCalculator(WorkWithGasMixProps_Common.AvailableWorkers[i]);
                //создание калькуляторов
                if (m_MyWorkers[i] != null)
                {
                    // The list item index equals the composition column index minus one, and other
                    // handlers rely on this mapping.
                    checkedListBox_UseCalcs.Items.Add(WorkWithGasMixProps_Common.AvailableWorkers[i]);
                    //создание UI для них
                    int c = dataGridView_MultiCalcsGasMix.Columns.Add("Column_" + i, WorkWithGasMixProps_Common.AvailableWorkers[i]);
                    dataGridView_MultiCalcsGasMix.Columns[c].Width = 120;
                    dataGridView_MultiCalcsGasMix.Columns[c].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataGridView_MultiCalcsGasMix.Columns[c].Tag = m_MyWorkers[i];
                    // Widens the result grid's row headers so its columns line up under the
                    // composition columns. With the designer value of 170 this gives 170 + 120 -
                    // 20 = 270.
                    dataGridViewResult.RowHeadersWidth = dataGridView_MultiCalcsGasMix.RowHeadersWidth + dataGridView_MultiCalcsGasMix.Columns[c].Width - 20;
                    //левая сторона грида со смесью
                    int cR = dataGridViewResult.Columns.Add("Column__" + i, WorkWithGasMixProps_Common.AvailableWorkers[i]);
                    dataGridViewResult.Columns[cR].Width = 120;
                    dataGridViewResult.Columns[cR].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    dataGridViewResult.Columns[cR].DefaultCellStyle.BackColor = Color.Gray;
                    dataGridViewResult.Columns[cR].DefaultCellStyle.Format = "G7";
                    // Components that this calculator does not accept become read-only, dark-grey
                    // cells. CellEndEdit skips them in the sum, and buttonCalculate_Click leaves
                    // them out of the composition it sends.
                    GasMixComponentsEnum_VK[] calcsCmps = m_MyWorkers[i].GetRequiredGasCmps();
                    for (int j = 0; j < dataGridView_MultiCalcsGasMix.RowCount; j++)
                    {
                        GasMixComponentsEnum_VK currGasId = (GasMixComponentsEnum_VK)dataGridView_MultiCalcsGasMix.Rows[j].Tag;
                        if (Array.IndexOf(calcsCmps, currGasId) < 0)
                        {
                            dataGridView_MultiCalcsGasMix[c, j].ReadOnly = true;
                            dataGridView_MultiCalcsGasMix[c, j].Style.BackColor = Color.DarkGray;
                        }
                        else
                        {
                            dataGridView_MultiCalcsGasMix[c, j].ReadOnly = false;
                            dataGridView_MultiCalcsGasMix[c, j].Style.BackColor = Color.White;
                        }
                    }
                }
            }
            //создать в правой части формы строки со значениями
            int R;
            // buttonCalculate_Click writes results by row index 0 to 6, so these rows must stay in
            // this order: density, Z/Zc, speed of sound, Z, adiabatic index, viscosity,
            // pseudo-critical density.
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Вычисл. плотность, кг/м³";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Значение Z/Zc";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Скорость звука, м/с";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Коэфф. сжим. (Z)";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Пок. адиабаты";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Вязкость, мкПа*c";
            R = dataGridViewResult.Rows.Add();
            dataGridViewResult.Rows[R].HeaderCell.Value = "Псевдокрит. плотность";

            //создать один раз данные для расчётов
            for (int i = 1; i < dataGridView_MultiCalcsGasMix.ColumnCount; i++)
            {
                // Validates every calculator column once so each list entry starts with the right
                // check state. With empty cells, a column with any editable cell counts as bad and
                // stays unchecked, while a column whose cells are all read-only is checked.
                dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(i, 0));
            }
        }

        //расчитать...
        private void buttonCalculate_Click(object sender, EventArgs e)
        {
            //если есть, что считать по плотности при 20C и плотность не задана 
            if (numericUpDown_Dencity.Enabled && numericUpDown_Dencity.Value == 0)
            {
                // The density box is enabled only while a checked calculator needs density (see
                // checkedListBox_UseCalcs_ItemCheck), so a zero value blocks the run only when it
                // would actually be used.
                MessageBox.Show("Для одного из методов расчёта требуется значение плотности газовой смеси. Плотность не может быть равна нулю");
                return;
            }

            //сначала - убедиться, что всё введено верно, и модель данных в порядке
            for (int i = 1; i < dataGridView_MultiCalcsGasMix.ColumnCount; i++)
            {
                // Revalidating can uncheck a calculator whose composition became invalid, and
                // unchecked calculators then drop out of CheckedIndices below.
                if (checkedListBox_UseCalcs.GetItemChecked(i - 1))
                {
                    dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(i, 0));
                }
            }
            //сделать, чтобы грид обновился, т.к. возможна задержка
            Invalidate();
            // Forces a repaint so check-state and tooltip changes from the revalidation appear
            // before the calculation starts.
            Update();
            //очищаем предыдущие результаты расчётов
            for (int i = 0; i < dataGridViewResult.ColumnCount; i++)
            {
                for (int j = 0; j < dataGridViewResult.RowCount; j++)
                {
                    // Every result cell is blanked first, so a calculator that fails or is
                    // unchecked shows an empty column instead of old numbers.
                    dataGridViewResult[i, j].Value = null;
                }
            }
            // The first spin box's value is passed as the first argument of CalculateProperties
            // and the second spin box's value as the second argument.
            double p = (double)numericUpDown1.Value;
            double t = (double)numericUpDown2.Value;
            foreach (int ci in checkedListBox_UseCalcs.CheckedIndices)
            {
                // ci is the list item index, which is also the m_MyWorkers index and the result
                // column index.
                WorkWithGasMixProps_Common currCalc = m_MyWorkers[ci];
                //этот параметр - общий для всех калькуляторов
                if (currCalc.NeedEnterDencity)
                {
                    // Only calculators that declare NeedEnterDencity receive the density box
                    // value; the others ignore it.
                    currCalc.SetGasDensity_20C((double)numericUpDown_Dencity.Value);
                }
                if ((currCalc.MetodFeatures & MetodFeaturesEnum.CanEnter_HumidityAbs) == MetodFeaturesEnum.CanEnter_HumidityAbs)
                {
                    currCalc.Humidity_Abs = (double)numericUpDown_AbsH.Value;
                }
                //определить - есть ли что задать грид
                SortedList<GasMixComponentsEnum_VK, double> cmps = null;
                for (int i = 1; i < dataGridView_MultiCalcsGasMix.ColumnCount; i++)
                {
                    // The matching composition column is found by its Tag reference, not by
                    // position; if none matches, cmps stays null and the calculator keeps its
                    // previous composition.
                    if (dataGridView_MultiCalcsGasMix.Columns[i].Tag == currCalc)
                    {
                        cmps = new SortedList<GasMixComponentsEnum_VK, double>();
                        for (int j = 0; j < dataGridView_MultiCalcsGasMix.RowCount; j++)
                        {
                            if (dataGridView_MultiCalcsGasMix.Rows[j].Tag is GasMixComponentsEnum_VK && !dataGridView_MultiCalcsGasMix[i, j].ReadOnly && dataGridView_MultiCalcsGasMix[i, j].Value != null)
                            {
                                GasMixComponentsEnum_VK cmpId = (GasMixComponentsEnum_VK)dataGridView_MultiCalcsGasMix.Rows[j].Tag;
                                double val;
                                // Commas become dots before an invariant parse, so "0,5159" reads
                                // as 0.5159; text that still does not parse is sent as 0 instead
                                // of being skipped.
                                if (double.TryParse(dataGridView_MultiCalcsGasMix[i, j].Value.ToString().Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out val))
                                {
                                    cmps.Add(cmpId, val);
                                }
                                else
                                {
                                    cmps.Add(cmpId, 0);
                                }
                            }
                        }
                        break;
                    }
                }
                if (cmps != null)
                {
                    // SortedList.Add would throw on a duplicate key, but each row carries a
                    // distinct enum value, so every component is added once.
                    currCalc.SetGasCmpsMolarParts(cmps);
                }
                //расчёт и вывод результатов
                GasMixPropsResult result = new GasMixPropsResult();
                // The result object is new for each calculator, so values from one calculator
                // cannot leak into another's column.
                result.CalculateAllProps = true; //считать всегда всё. Так удобней.
                double humVal = double.NaN;
                if ((currCalc.MetodFeatures & MetodFeaturesEnum.CanEnter_HumidityRel) == MetodFeaturesEnum.CanEnter_HumidityRel)
                {
                    // The box holds a percentage and the calculator gets a fraction: 65.0 becomes
                    // 0.65. Calculators without relative-humidity support get NaN.
                    humVal = (double)numericUpDown_H.Value * 0.01;
                }
                // An empty or null return means success; any text is treated as an error message
                // and leaves this column blank.
                string errStr = currCalc.CalculateProperties(p, t, humVal, ref result);
                if (string.IsNullOrEmpty(errStr))
                {
                    double calculatedValue = result.Density_Cur;
                    // A NaN result becomes a null cell, so quantities a method does not compute
                    // show as empty rather than "NaN". The value in row 1 comes from Ksg_20.
                    dataGridViewResult[ci, 0].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                    dataGridViewResult[ci, 1].Value = double.IsNaN(result.Ksg_20) ? null : (object)result.Ksg_20;
                    calculatedValue = result.SpeedOfSound;
                    dataGridViewResult[ci, 2].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                    calculatedValue = result.Z;
                    dataGridViewResult[ci, 3].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                    calculatedValue = result.Adiabat;
                    dataGridViewResult[ci, 4].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                    calculatedValue = result.Viscosity;
                    dataGridViewResult[ci, 5].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                    calculatedValue = result.Dencity_PC;
                    dataGridViewResult[ci, 6].Value = double.IsNaN(calculatedValue) ? null : (object)calculatedValue;
                }
                else
                {
                    // The message is shown per calculator and the loop goes on, so one failing
                    // calculator does not stop the others.
                    MessageBox.Show(errStr, "Ошибка при работе калькулятора " + currCalc.CalcName);
                }
            }
        }

        //если ни один из калькуляторов не выбран - невозможно нажать на кнопку "вычислить"
        private void checkedListBox_UseCalcs_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes. Enables the density box, the two
            // humidity boxes and the Calculate button according to which calculators will be
            // checked after this change.
            CheckedListBox L = sender as CheckedListBox;
            if (e.Index >= 0)
            {
                int digitalDencityCalcsCnt = 0;
                int anyCalcsCnt = 0;
                int RelHumCalcsCnt = 0;
                int AbsHumCalcsCnt = 0;
                for (int i = 0; i < L.Items.Count; i++)
                {
                    // For the item being changed, the new state comes from e.NewValue because
                    // GetItemChecked still returns the old one; all other items are read as they
                    // are.
                    bool isChecked = i == e.Index ? e.NewValue == CheckState.Checked : L.GetItemChecked(i);
                    if (isChecked)
                    {
                        anyCalcsCnt++;
                        // List item i is assumed to belong to m_MyWorkers[i].
                        if (m_MyWorkers[i].NeedEnterDencity)
                        {
                            digitalDencityCalcsCnt++;
                        }
                        if ((m_MyWorkers[i].MetodFeatures & MetodFeaturesEnum.CanEnter_HumidityRel) == MetodFeaturesEnum.CanEnter_HumidityRel)
                        {
                            RelHumCalcsCnt++;
                        }
                        if ((m_MyWorkers[i].MetodFeatures & MetodFeaturesEnum.CanEnter_HumidityAbs) == MetodFeaturesEnum.CanEnter_HumidityAbs)
                        {
                            AbsHumCalcsCnt++;
                        }
                    }
                }
                // Each input is enabled when at least one checked calculator uses it; for example,
                // unchecking the last calculator that needs density disables the density box.
                numericUpDown_Dencity.Enabled = digitalDencityCalcsCnt != 0;
                numericUpDown_H.Enabled = RelHumCalcsCnt != 0;
                numericUpDown_AbsH.Enabled = AbsHumCalcsCnt != 0;
                buttonCalculate.Enabled = anyCalcsCnt != 0;
            }
        }

        //состав газов изменён
        private void dataGridView_GasMix_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Returns only when both indices are negative; callers in this form always pass a real
            // column and row.
            if (e.ColumnIndex < 0 && e.RowIndex < 0)
            {
                return;
            }
            DataGridView grd = sender as DataGridView;
            // Rows are classed as skipped (read-only), bad (empty or unparsable) or summed; the
            // counts then decide the list check state for this column.
            float val; //для проверки, в т.ч.если здесь будет ноль или меньше (в таком случае - не учитывается)
            float sumValue = 0;
            int badCnt = 0;
            int skipCnt = 0;
            //Производим пересчёт: как текущий (т.е. в ту ячейку, куда ввели значение - всё верно)
            for (int i = 0; i < grd.RowCount; i++)
            {
                if (grd[e.ColumnIndex, i].ReadOnly)
                {
                    skipCnt++;
                }
                else
                {
                    //не биндингим к данным, вытаскивая FormattedValue, т.к. в соответствии с форматом запятая автоматически заменяется на точку
                    string str = grd[e.ColumnIndex, i].FormattedValue == null ? null : grd[e.ColumnIndex, i].FormattedValue.ToString();
                    // An empty editable cell counts as bad, so a calculator column stays unchecked
                    // until every editable component has a value, even if it is 0.
                    if (string.IsNullOrEmpty(str))
                    {
                        badCnt++;
                    }
                    else if (float.TryParse(str.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                    {
                        // The sum is kept as a float; it feeds the tooltip and the 100 ± 0.0001
                        // window below.
                        sumValue += val;
                        //если мы только что ввели значение в базовом столбце - автоматически подставляем для калькуляторов
                        if (i == e.RowIndex && e.ColumnIndex == 0)
                        {
                            // Typing into the base column copies the parsed value into every
                            // editable calculator cell of the same row, so one entry fills all
                            // calculators.
                            for (int j = 1; j < grd.ColumnCount; j++)
                            {
                                if (!grd[j, e.RowIndex].ReadOnly)
                                {
                                    grd[j, e.RowIndex].Value = val;
                                    // Each copied cell revalidates its own column. In that call
                                    // the column index is not 0, so copying goes only one level
                                    // deep.
                                    dataGridView_GasMix_CellEndEdit(grd, new DataGridViewCellEventArgs(j, e.RowIndex));
                                }
                            }
                        }
                    }
                    else
                    {
                        badCnt++;
                    }
                }
            }
            if (skipCnt < grd.RowCount)
            {
                // The running sum is shown as a tooltip on the last row of this column, formatted
                // with four decimals, for example "Сумма долей компонент: 100.0000".
                grd[e.ColumnIndex, grd.RowCount - 1].ToolTipText = "Сумма долей компонент: " + sumValue.ToString("N4");
            }
            //определяем - надо ли включать/выключать чекбокс, если это не первый столбец
            if (e.ColumnIndex > 0)
            {
                // Column 0 is the base column and has no calculator; only calculator columns
                // change a list entry.
                WorkWithGasMixProps_Common worker = dataGridView_MultiCalcsGasMix.Columns[e.ColumnIndex].Tag as WorkWithGasMixProps_Common;
                if (worker != null)
                {
                    int checkIdx = e.ColumnIndex - 1;
                    if (skipCnt < grd.RowCount) //это не все запрещённые компоненты
                    {
                        // Checked only with no bad cells and either a density-based calculator or
                        // a sum from 99.9999 to 100.0001. A sum of 100.0 passes; 99.9 unchecks.
                        // Calling SetItemChecked raises ItemCheck, which updates the buttons and
                        // boxes.
                        checkedListBox_UseCalcs.SetItemChecked(checkIdx, badCnt == 0 && (worker.NeedEnterDencity || (sumValue >= 99.9999 && sumValue <= 100.0001)));
                    }
                    else
                    {
                        // A calculator whose cells are all read-only needs no composition from the
                        // grid and stays checked.
                        checkedListBox_UseCalcs.SetItemChecked(checkIdx, true);
                    }
                }
            }
        }

        //задать параметры смеси как в тесте
        private void button1_Click(object sender, EventArgs e)
        {
            // Fills the base column with fixed comma-decimal strings; the grid must have at least
            // 18 rows, and each row index must hold the intended component.
            dataGridView_MultiCalcsGasMix[0, 0].Value = "98,2722";
            dataGridView_MultiCalcsGasMix[0, 1].Value = "0,5159";
            dataGridView_MultiCalcsGasMix[0, 2].Value = "0,1607";
            dataGridView_MultiCalcsGasMix[0, 3].Value = "0,0592";
            dataGridView_MultiCalcsGasMix[0, 4].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 5].Value = "0,8858";
            dataGridView_MultiCalcsGasMix[0, 6].Value = "0,0668";
            dataGridView_MultiCalcsGasMix[0, 7].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 8].Value = "0,0157";
            dataGridView_MultiCalcsGasMix[0, 9].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 10].Value = "0,0055";
            dataGridView_MultiCalcsGasMix[0, 11].Value = "0,0016";
            dataGridView_MultiCalcsGasMix[0, 12].Value = "0,0009";
            dataGridView_MultiCalcsGasMix[0, 13].Value = "0,0157";
            dataGridView_MultiCalcsGasMix[0, 14].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 15].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 16].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 17].Value = "0";
            for (int i = 0; i < dataGridView_MultiCalcsGasMix.RowCount; i++)
            {
                // Replaying the edit handler for every row copies the values into the calculator
                // columns and refreshes their check state, as if each cell had been typed.
                dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(0, i));
            }
            // Sets the density box and both condition spin boxes to the values that go with this
            // mix; 2001.00M / 1000 is 2.001.
            numericUpDown_Dencity.Value = 0.6799M;
            numericUpDown1.Value = -3.15M;
            numericUpDown2.Value = 2001.00M / 1000;
        }

        //задать параметры смеси как в тесте 2
        private void button2_Click(object sender, EventArgs e)
        {
            // Same pattern as button1_Click with dot decimals; it writes row 20, so the grid needs
            // at least 21 rows.
            dataGridView_MultiCalcsGasMix[0, 0].Value = "89.27";
            dataGridView_MultiCalcsGasMix[0, 1].Value = "2.26";
            dataGridView_MultiCalcsGasMix[0, 2].Value = "1.06";
            dataGridView_MultiCalcsGasMix[0, 3].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 4].Value = "0.01";
            dataGridView_MultiCalcsGasMix[0, 5].Value = "0.04";
            dataGridView_MultiCalcsGasMix[0, 6].Value = "4.3";
            dataGridView_MultiCalcsGasMix[0, 7].Value = "3.05";
            dataGridView_MultiCalcsGasMix[0, 8].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 9].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 10].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 11].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 12].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 13].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 14].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 15].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 16].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 17].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 18].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 19].Value = "0";
            dataGridView_MultiCalcsGasMix[0, 20].Value = "0.01";
            for (int i = 0; i < dataGridView_MultiCalcsGasMix.RowCount; i++)
            {
                dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(0, i));
            }
            // These values must lie within each spin box's Minimum and Maximum, or setting Value
            // throws.
            numericUpDown1.Value = 50.00M;
            numericUpDown2.Value = 1.081M;
        }

        //задать значение для свойства в конкретной точке теста. Этот метод вспомогательный: кол-во цифр после запятой задаётся точно так, как задано гостом
        private void SetTestCellValue(DataGridView table, int row, GOST30319TestRecord rec, TestRecord_ParamId id)
        {
            // Fills one result cell of a GOST test grid: it picks the column for the quantity,
            // writes reference, computed value and deviation as three text lines, and colours the
            // cell. c starts at 2 only as a fallback.
            int c = 2;
            double et = rec.GetValue_Et(id);
            double r = rec.GetValue_Calc(id);
            double d = rec.GetError(id);
            switch (id)
            {
                case TestRecord_ParamId.Dencity:
                    c = Column_Density.Index;
                    break;
                case TestRecord_ParamId.K:
                    c = Column_K.Index;
                    break;
                case TestRecord_ParamId.u:
                    c = Column_Visc.Index;
                    break;
                case TestRecord_ParamId.W:
                    c = Column_SpeedOfSound.Index;
                    break;
                case TestRecord_ParamId.Z:
                    c = Column_Z.Index;
                    break;
                default:
                    break;
            }
            int digits = rec.GetDecimalDigits(id);
            // The computed value shows two more decimals than the reference. For "0.8112" this
            // reads ЭТАЛ=0.8112, РАСЧ=0.811250, ОТКЛ=5E-05, with separators set by the current
            // culture.
            string str = string.Format("ЭТАЛ={0:N" + digits + "}\r\nРАСЧ={1:N" + (digits + 2) + "}\r\nОТКЛ={2:G2}", et, r, d);
            double tolerance = 1;
            // Tolerance is one unit in the reference's last shown digit: four decimals give
            // 0.0001, and "402.4" gives 0.1.
            for (int i = 0; i < digits; i++)
            {
                tolerance *= 0.1;
            }
            Color cellColor = S_GoodColor;
            // Below one unit the cell is green, between one and two units yellow, and from two
            // units up red. With a tolerance of 0.1, a deviation of 0.15 is yellow and 0.25 red.
            if (Math.Abs(d) >= tolerance)
            {
                if (Math.Abs(d) < 2 * tolerance)
                {
                    cellColor = S_WarnColor;
                }
                else
                {
                    cellColor = S_AlarmColor;
                }
            }
            //ну и всё - задаём значение в гриде
            table[c, row].Value = str;
            table[c, row].Style.BackColor = cellColor;
        }

        private void button_RunTest_Click(object sender, EventArgs e)
        {
            // Handles both GOST test buttons; sender decides the grid, the calculator and the
            // reference table, and a new calculator is made on each click.
            DataGridView grd0 = null;
            WorkWithGasMixProps_Common worker = null;
            GOST30319TestRecord[] testRecords = null;
            // Nothing else in this method assigns grd0, so only these two senders can be handled.
            if (sender == button_RunTest)
            {
                grd0 = dataGridView_Gost2015p2;
                worker = new VK_GOST30319p2_2015();
            }
            if (sender == button_RunTest_P3)
            {
                grd0 = dataGridView_Gost2015p3;
                worker = new VK_GOST30319p3_2015();
            }
            //сделать запасобраться с заголовками, чтобы не было проблемы с наложением результатов расчётов друг на друга
            if (m_Tables_Gost2015_HeaderText == null)
            {
                // The headers are captured once from whichever grid runs first and reused for both
                // grids, which works only while both grids keep identical column headers.
                m_Tables_Gost2015_HeaderText = new string[grd0.Columns.Count];
                for (int i = 0; i < grd0.Columns.Count; i++)
                {
                    m_Tables_Gost2015_HeaderText[i] = grd0.Columns[i].HeaderText;
                }
            }
            else
            {
                for (int i = 0; i < grd0.Columns.Count; i++)
                {
                    grd0.Columns[i].HeaderText = m_Tables_Gost2015_HeaderText[i];
                }
            }
            // Old rows go away, but cell colours come only from SetTestCellValue on the new rows.
            grd0.Rows.Clear();
            if (sender == button_RunTest)
            {
                if (radioButton_Gost2015p2_Mix1.Checked)
                {
                    testRecords = S_TestRecords_Mix1;
                    // For this calculator, only the density input and the nitrogen and carbon
                    // dioxide fractions are given for each reference mix.
                    worker.SetGasDensity_20C(0.7);
                    worker.SetGasMolarPart(GasMixComponentsEnum_VK.Азот, 0.3, false);
                    worker.SetGasMolarPart(GasMixComponentsEnum_VK.ДиоксидУглерода, 0.6, true);
                }
                else
                {
                    testRecords = S_TestRecords_Mix2;
                    worker.SetGasDensity_20C(0.8263);
                    worker.SetGasMolarPart(GasMixComponentsEnum_VK.Азот, 5.7, false);
                    worker.SetGasMolarPart(GasMixComponentsEnum_VK.ДиоксидУглерода, 7.6, true);
                }
            }
            if (sender == button_RunTest_P3)
            {
                //тут задаётся полный состав смеси
                SortedList<GasMixComponentsEnum_VK, double> gasCmps = new SortedList<GasMixComponentsEnum_VK, double>();
                // The composition is given in full. Radio buttons are checked one by one and are
                // not exclusive branches, so testRecords ends up from the last checked button.
                if (radioButton_Gost2015p3_Mix1.Checked)
                {
                    testRecords = S_TestRecords_P3_Mix1;
                    gasCmps.Add(GasMixComponentsEnum_VK.Метан, 96.5);
                    gasCmps.Add(GasMixComponentsEnum_VK.Этан, 1.8);
                    gasCmps.Add(GasMixComponentsEnum_VK.Пропан, 0.45);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Бутан, 0.1);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Бутан, 0.1);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Пентан, 0.05);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Пентан, 0.03);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Гексан, 0.07);
                    gasCmps.Add(GasMixComponentsEnum_VK.Азот, 0.3);
                    gasCmps.Add(GasMixComponentsEnum_VK.ДиоксидУглерода, 0.6);
                    gasCmps.Add(GasMixComponentsEnum_VK.Гелий, 0);
                    gasCmps.Add(GasMixComponentsEnum_VK.Водород, 0);
                }
                if (radioButton_Gost2015p3_Mix2.Checked)
                {
                    testRecords = S_TestRecords_P3_Mix2;
                    gasCmps.Add(GasMixComponentsEnum_VK.Метан, 81.2);
                    gasCmps.Add(GasMixComponentsEnum_VK.Этан, 4.3);
                    gasCmps.Add(GasMixComponentsEnum_VK.Пропан, 0.9);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Бутан, 0.15);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Бутан, 0.15);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Пентан, 0);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Пентан, 0);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Гексан, 0);
                    gasCmps.Add(GasMixComponentsEnum_VK.Азот, 5.7);
                    gasCmps.Add(GasMixComponentsEnum_VK.ДиоксидУглерода, 7.6);
                    gasCmps.Add(GasMixComponentsEnum_VK.Гелий, 0);
                    gasCmps.Add(GasMixComponentsEnum_VK.Водород, 0);
                }
                if (radioButton_Gost2015p3_Mix3.Checked)
                {
                    testRecords = S_TestRecords_P3_Mix3;
                    gasCmps.Add(GasMixComponentsEnum_VK.Метан, 86.41);
                    gasCmps.Add(GasMixComponentsEnum_VK.Этан, 1.8);
                    gasCmps.Add(GasMixComponentsEnum_VK.Пропан, 0.45);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Бутан, 0.1);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Бутан, 0.1);
                    gasCmps.Add(GasMixComponentsEnum_VK.И_Пентан, 0.03);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Пентан, 0.05);
                    gasCmps.Add(GasMixComponentsEnum_VK.Н_Гексан, 0.12);
                    gasCmps.Add(GasMixComponentsEnum_VK.Азот, 0.34);
                    gasCmps.Add(GasMixComponentsEnum_VK.ДиоксидУглерода, 0.6);
                    gasCmps.Add(GasMixComponentsEnum_VK.Гелий, 0.5);
                    gasCmps.Add(GasMixComponentsEnum_VK.Водород, 9.5);
                }
                // Copies the test composition into the base column and replays the edit handler,
                // so the main tab shows, and validates, the mix being tested; components not in
                // gasCmps are set to 0.
                for (int i = 0; i < dataGridView_MultiCalcsGasMix.Rows.Count; i++)
                {
                    if (dataGridView_MultiCalcsGasMix.Rows[i].Tag is GasMixComponentsEnum_VK)
                    {
                        GasMixComponentsEnum_VK cmpId = (GasMixComponentsEnum_VK)dataGridView_MultiCalcsGasMix.Rows[i].Tag;
                        double gVal;
                        if (!gasCmps.TryGetValue(cmpId, out gVal))
                        {
                            gVal = 0;
                        }
                        dataGridView_MultiCalcsGasMix[ColumnBaseValue.Index, i].Value = gVal;
                        dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(ColumnBaseValue.Index, i));
                    }
                }
                // The calculator gets the composition only after the grid has been updated; the
                // grid update does not touch this worker.
                worker.SetGasCmpsMolarParts(gasCmps);
            }
            GasMixPropsResult result = new GasMixPropsResult();
            // One result object is reused for every point, so each calculated field is copied into
            // the record right after its call.
            result.CalculateAllProps = true; //считать всегда всё, чтобы тесты были зачётными
            string errStr = null;
            if (testRecords != null && worker != null)
            {
                // Stops at the first error message; records after it keep NaN from earlier Clear
                // calls or stale values, and errStr is shown at the end. T is converted from
                // kelvin to Celsius: 250 K gives -123.15.
                for (int i = 0; i < testRecords.Length && string.IsNullOrEmpty(errStr); i++)
                {
                    //очищаем данные
                    testRecords[i].Clear();
                    //запускаем расчёт
                    errStr = worker.CalculateProperties(testRecords[i].T - 273.15, testRecords[i].P, 0, ref result);
                    if (string.IsNullOrEmpty(errStr))
                    {
                        testRecords[i].Dencity_Calc = result.Density_Cur;
                        testRecords[i].Z_Calc = result.Z;
                        testRecords[i].W_Calc = result.SpeedOfSound;
                        testRecords[i].K_Calc = result.Adiabat;
                        testRecords[i].u_Calc = result.Viscosity;
                    }
                }
                //вывести результаты расчётов - независимо от результата - по ним всё равно видно, что в процессе работы встретились проблемы
                for (int i = 0; i < testRecords.Length; i++)
                {
                    // Rows exist only for points with a density; a failed point leaves a gap in
                    // the table instead of a row of NaN.
                    if (!double.IsNaN(testRecords[i].Dencity_Calc)) //этого достаточно чтобы определить, что расчёт корректно прошёл
                    {
                        // Rows.Add with two values fills only the T and P columns, which then use
                        // the N2 and N1 formats from the designer.
                        int rowIdx = grd0.Rows.Add(testRecords[i].T, testRecords[i].P);
                        SetTestCellValue(grd0, rowIdx, testRecords[i], TestRecord_ParamId.Dencity);
                        SetTestCellValue(grd0, rowIdx, testRecords[i], TestRecord_ParamId.Z);
                        SetTestCellValue(grd0, rowIdx, testRecords[i], TestRecord_ParamId.W);
                        SetTestCellValue(grd0, rowIdx, testRecords[i], TestRecord_ParamId.K);
                        SetTestCellValue(grd0, rowIdx, testRecords[i], TestRecord_ParamId.u);
                    }
                }
                //творим забавный итог: сколько с этой смесью ПРАВИЛЬНО, сколько ОШИБОК...
                for (int i = 2; i < grd0.ColumnCount; i++)
                {
                    //Параметр. Какие проблемы в колонке есть.
                    int rightCnt = 0;
                    int warnCnt = 0;
                    int errCnt = 0;
                    // The tally relies on SetTestCellValue painting only with the three static
                    // colours; any other colour is counted in none of the three counters.
                    for (int j = 0; j < grd0.Rows.Count; j++)
                    {
                        if (grd0[i, j].Style.BackColor == S_GoodColor)
                        {
                            rightCnt++;
                        }
                        if (grd0[i, j].Style.BackColor == S_WarnColor)
                        {
                            warnCnt++;
                        }
                        if (grd0[i, j].Style.BackColor == S_AlarmColor)
                        {
                            errCnt++;
                        }
                    }
                    // Each header shows one count, in the order errors, then warnings, then
                    // passes; a column with 1 red and 11 green cells reads "(Ошибок:1)".
                    if (errCnt != 0)
                    {
                        grd0.Columns[i].HeaderText = string.Format("{0} (Ошибок:{1})", m_Tables_Gost2015_HeaderText[i], errCnt);
                    }
                    else
                    {
                        if (warnCnt != 0)
                        {
                            grd0.Columns[i].HeaderText = string.Format("{0} (Вним.:{1})", m_Tables_Gost2015_HeaderText[i], warnCnt);
                        }
                        else
                        {
                            grd0.Columns[i].HeaderText = string.Format("{0} (Прав.:{1})", m_Tables_Gost2015_HeaderText[i], rightCnt);
                        }
                    }
                }

            }
            //выдаточка возможных ошибок
            if (!string.IsNullOrEmpty(errStr))
            {
                // Rows computed before the failure stay visible, so the message goes with a
                // partial table.
                MessageBox.Show(errStr);
            }
        }

        //Тест. ГСССД МР 118-05
        private void btn_ГСССД_118_05_Test_Click(object sender, EventArgs e)
        {
            // Runs the calculator looked up by name against the ГСССД reference points of the
            // selected mix. Its deviation is relative, compared after rounding, and it shows all
            // seven compared quantities.
            DataGridView grd0 = null;
            // If no calculator matches this name, worker is null and the whole test body below is
            // skipped without a message.
            WorkWithGasMixProps_Common worker = WorkWithGasMixProps_Common.CreateCalculator("ГСССД МР 118-05");
            GSSSD_118_TestRecord[] testRecords = null;
            SortedList<GasMixComponentsEnum_VK, double> gasCmps = new SortedList<GasMixComponentsEnum_VK, double>();
            grd0 = dataGridView_ГСССД_118_05;
            //определяем - смесь №1
            if (rb_ГСССД_118_05_Mix1.Checked)
            {
                // Each mix lists only its nonzero components; all others are set to zero later
                // when the composition is copied into the grid.
                gasCmps.Add(GasMixComponentsEnum_VK.Метан, 73.5);
                gasCmps.Add(GasMixComponentsEnum_VK.Этан, 3.3);
                gasCmps.Add(GasMixComponentsEnum_VK.Пропан, 0.74);
                gasCmps.Add(GasMixComponentsEnum_VK.Н_Бутан, 0.08);
                gasCmps.Add(GasMixComponentsEnum_VK.И_Бутан, 0.08);
                gasCmps.Add(GasMixComponentsEnum_VK.Азот, 10);
                gasCmps.Add(GasMixComponentsEnum_VK.ДиоксидУглерода, 1.6);
                gasCmps.Add(GasMixComponentsEnum_VK.Н_Пентан, 0.04);
                gasCmps.Add(GasMixComponentsEnum_VK.И_Пентан, 0.04);
                gasCmps.Add(GasMixComponentsEnum_VK.Н_Гексан, 0.06);
                gasCmps.Add(GasMixComponentsEnum_VK.Водород, 9.5);
                gasCmps.Add(GasMixComponentsEnum_VK.Кислород, 0.01);
                gasCmps.Add(GasMixComponentsEnum_VK.Аргон, 0.01);
                gasCmps.Add(GasMixComponentsEnum_VK.МоноксидУглерода, 1);
                gasCmps.Add(GasMixComponentsEnum_VK.Гелий, 0.02);
                gasCmps.Add(GasMixComponentsEnum_VK.Сероводород, 0.02);
                // Each record holds T in kelvin and P in MPa, followed by the reference density,
                // Z, Tsd, Psd, k, u and tau as strings.
                testRecords = new GSSSD_118_TestRecord[] { new GSSSD_118_TestRecord(290, 5, "38.707", "0.92706", "272.25", "9.00", "1.368", "12.63", "1.64"),
                                                           new GSSSD_118_TestRecord(310, 5, "35.495", "0.94572", "272.25", "15.23", "1.357", "13.21", "1.76"),
                                                           new GSSSD_118_TestRecord(310, 10, "74.117", "0.90583", "293.62", "15.23", "1.476", "14.25", "1.76"),
                                                           new GSSSD_118_TestRecord(330, 5, "32.852", "0.95988", "272.25", "23.01", "1.346", "13.79", "1.87"),
                                                           new GSSSD_118_TestRecord(330, 10, "67.626", "0.93261", "293.62", "23.01", "1.447", "14.71", "1.87"),
                                                           new GSSSD_118_TestRecord(350, 5, "30.625", "0.97084", "272.25", "31.92", "1.335", "14.35", "1.98"),
                                                           new GSSSD_118_TestRecord(350, 10, "62.396", "0.95302", "293.62", "31.92", "1.423", "15.18", "1.98")};
            }
            //определяем - смесь №2
            if (rb_ГСССД_118_05_Mix2.Checked)
            {
                gasCmps.Add(GasMixComponentsEnum_VK.Метан, 5.2);
                gasCmps.Add(GasMixComponentsEnum_VK.Азот, 18.9);
                gasCmps.Add(GasMixComponentsEnum_VK.Водород, 56.7);
                gasCmps.Add(GasMixComponentsEnum_VK.Аргон, 9.2);
                gasCmps.Add(GasMixComponentsEnum_VK.Аммиак, 10);
                testRecords = new GSSSD_118_TestRecord[] { new GSSSD_118_TestRecord(348.15, 10.133, "43.116", "1.0270", "305.54", "24.59", "1.492", "17.64", "3.25"),
                                                           new GSSSD_118_TestRecord(373.15, 10.133, "40.112", "1.0299", "305.54", "35.04", "1.483", "18.48", "3.49"),
                                                           new GSSSD_118_TestRecord(423.15, 10.133, "35.270", "1.0329", null, null, "1.466", "20.11", "3.95")};
            }
            //определяем - смесь №3
            if (rb_ГСССД_118_05_Mix3.Checked)
            {
                gasCmps.Add(GasMixComponentsEnum_VK.Метан, 2);
                gasCmps.Add(GasMixComponentsEnum_VK.Азот, 16);
                gasCmps.Add(GasMixComponentsEnum_VK.Водород, 6);
                gasCmps.Add(GasMixComponentsEnum_VK.Кислород, 0.5);
                gasCmps.Add(GasMixComponentsEnum_VK.Аргон, 0.5);
                gasCmps.Add(GasMixComponentsEnum_VK.Гелий, 75);
                testRecords = new GSSSD_118_TestRecord[] { new GSSSD_118_TestRecord(200, 0.1, "0.49796", "1.0006", null, null, "1.575", "14.80", "6.37"),
                                                           new GSSSD_118_TestRecord(200, 10, "46.700", "1.0669", null, null, "1.729", "15.18", "6.37"),
                                                           new GSSSD_118_TestRecord(300, 0.1, "0.33200", "1.0005", null, null, "1.569", "19.61", "9.55"),
                                                           new GSSSD_118_TestRecord(300, 10, "31.542", "1.0531", null, null, "1.666", "19.78", "9.55"),
                                                           new GSSSD_118_TestRecord(400, 0.1, "0.24903", "1.0004", null, null, "1.564", "23.84", "12.73"),
                                                           new GSSSD_118_TestRecord(400, 10, "23.902", "1.0423", null, null, "1.633", "23.92", "12.73")};
            }
            if (grd0 != null)
            {
                // Cleared before the composition is checked, so a rejected composition leaves the
                // grid empty.
                grd0.Rows.Clear();
            }
            if (testRecords != null && grd0 != null && worker != null)
            {
                // A non-empty return means the calculator rejected the composition; neither the
                // grid nor the results are then updated.
                string calcErr = worker.SetGasCmpsMolarParts(gasCmps);
                if (string.IsNullOrEmpty(calcErr))
                {
                    //перезаполняем таблицу компонент смеси
                    for (int i = 0; i < dataGridView_MultiCalcsGasMix.Rows.Count; i++)
                    {
                        // Same transfer as in button_RunTest_Click: the main tab's base column
                        // shows the test mix, and the calculator columns are revalidated.
                        if (dataGridView_MultiCalcsGasMix.Rows[i].Tag is GasMixComponentsEnum_VK)
                        {
                            GasMixComponentsEnum_VK cmpId = (GasMixComponentsEnum_VK)dataGridView_MultiCalcsGasMix.Rows[i].Tag;
                            double gVal;
                            if (!gasCmps.TryGetValue(cmpId, out gVal))
                            {
                                gVal = 0;
                            }
                            dataGridView_MultiCalcsGasMix[ColumnBaseValue.Index, i].Value = gVal;
                            dataGridView_GasMix_CellEndEdit(dataGridView_MultiCalcsGasMix, new DataGridViewCellEventArgs(ColumnBaseValue.Index, i));
                        }
                    }
                    GasMixPropsResult tmpRes = new GasMixPropsResult();
                    tmpRes.CalculateAllProps = true;
                    // The reference line always appears when a reference exists; the computed and
                    // deviation lines are appended only when a rounded computed string was made.
                    string strTemplate_Et = "ЭТАЛ={0}\r\n";
                    string strTemplate_Ccr = "РАСЧ={0}\r\nОТКЛ={1:G2}";
                    for (int i = 0; i < testRecords.Length; i++)
                    {
                        //сбрасываем ВСЕ расчётные данные
                        tmpRes.Clear();
                        // The returned message is ignored here; success is judged only by the
                        // Ready flag in StatusOfCalc below. T is converted to Celsius: 348.15 K
                        // gives 75.
                        worker.CalculateProperties(testRecords[i].T - 273.15, testRecords[i].P, 0, ref tmpRes);
                        // Points that did not reach Ready get no row at all.
                        if ((tmpRes.StatusOfCalc & CalculateStatusEnum.Ready) != 0)
                        {
                            string[] values_et_str, calcValuesRnd;
                            double[] values_calc;
                            // GetErrors also fills the record's calculated fields and the three
                            // out arrays that are used to build the cell text.
                            double[] errors = testRecords[i].GetErrors(tmpRes, out values_et_str, out calcValuesRnd, out values_calc);
                            if (errors != null)
                            {
                                int idx0 = grd0.Rows.Add();
                                grd0[0, idx0].Value = testRecords[i].T;
                                grd0[1, idx0].Value = testRecords[i].P;
                                for (int j = 0; j < errors.Length && j < grd0.ColumnCount; j++)
                                {
                                    string currText = null;
                                    if (!string.IsNullOrEmpty(values_et_str[j]))
                                    {
                                        currText = string.Format(strTemplate_Et, values_et_str[j]);
                                        if (!string.IsNullOrEmpty(calcValuesRnd[j]))
                                        {
                                            currText += string.Format(strTemplate_Ccr, calcValuesRnd[j], errors[j]);
                                        }
                                    }
                                    // Errors index j maps to grid column j + 2, after T and P;
                                    // with seven errors and nine columns, every column gets
                                    // filled.
                                    grd0[j + 2, idx0].Value = currText;
                                    // The tooltip shows the unrounded computed value, which the
                                    // cell text hides; a NaN shows as its string form.
                                    grd0[j + 2, idx0].ToolTipText = values_calc[j].ToString();
                                    Color cColor = Color.White;
                                    // Colours are written out directly rather than taken from
                                    // S_GoodColor and the others. An exact zero after rounding is
                                    // green, below 1e-6 in size yellow, otherwise red; a NaN error
                                    // (no reference, Tsd, Psd) stays white.
                                    if (!double.IsNaN(errors[j]))
                                    {
                                        if (errors[j] == 0)
                                        {
                                            cColor = Color.LimeGreen;
                                        }
                                        else
                                        {
                                            cColor = Math.Abs(errors[j]) < 0.000001 ? Color.Yellow : Color.Red;
                                        }
                                    }
                                    grd0[j + 2, idx0].Style.BackColor = cColor;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The calculator's message is shown as the box caption and the fixed text as
                    // the body.
                    MessageBox.Show("Состав газа введён не полностью", calcErr);
                }
            }
        }

    }
}
