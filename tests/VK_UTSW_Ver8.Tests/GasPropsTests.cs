/*
 * Checks the gas-mix property calculators, chosen by name, against reference rows. Each calculator
 * is built from a density of 0.7 with nitrogen and CO2 shares, or from a full composition, then
 * computed at a row's temperature and pressure. Results are compared either within the last
 * printed digit or within a relative tolerance. Also covered: out-of-range errors, the mapping
 * between component names and ids, and the reference tests built into Form_SoundSpeedCalculators.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALDELIX.Forms.GasPropsCalcs;
using VK_UTSW_Ver8.GasPropsCalcs;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class GasPropsTests
    {
        // ГОСТ 30319.2-2015, смесь 1 (ρ=0.7, N2 0.3 %, CO2 0.6 %): T K, P МПа, ρ, Z, w, k, μ (rows of Form_SoundSpeedCalculators)
        static readonly double[] S_P2Mix1_250K_5MPa = { 250, 5, 49.146, 0.8225, 374.1, 1.376, 10.77 };
        static readonly double[] S_P2Mix1_300K_2MPa = { 300, 2, 13.983, 0.9636, 431.1, 1.299, 11.29 };
        // ГОСТ 30319.3-2015, смесь 1
        static readonly double[] S_P3Mix1_300K_15MPa = { 300, 15, 125.53, 0.8050, 460.3, 1.773, 16.61 };
        static readonly double[] S_P3Mix1_300K_5MPa = { 300, 5, 36.949, 0.9116, 425.6, 1.338, 12.09 };
        // digits after the point in the table for ρ, Z, w, k, μ
        static readonly int[] S_P2Digits_250K_5MPa = { 3, 4, 1, 3, 2 };
        static readonly int[] S_P3Digits_300K_15MPa = { 2, 4, 1, 3, 2 };

        static WorkWithGasMixProps_Common CreateByDensity(string name)
        {
            WorkWithGasMixProps_Common calc = WorkWithGasMixProps_Common.CreateCalculator(name);
            // A null return means the value was accepted, as with SetGasMolarPart on the next
            // lines.
            Assert.Null(calc.SetGasDensity_20C(0.7));
            calc.SetGasMolarPart(GasMixComponentsEnum_VK.Азот, 0.3, false);
            // Only this second call passes true and has its result checked.
            Assert.Null(calc.SetGasMolarPart(GasMixComponentsEnum_VK.ДиоксидУглерода, 0.6, true));
            return calc;
        }

        static WorkWithGasMixProps_Common CreateByComposition(string name)
        {
            var mix = new Dictionary<GasMixComponentsEnum_VK, double>
            {
                { GasMixComponentsEnum_VK.Метан, 96.5 }, { GasMixComponentsEnum_VK.Этан, 1.8 }, { GasMixComponentsEnum_VK.Пропан, 0.45 },
                { GasMixComponentsEnum_VK.И_Бутан, 0.1 }, { GasMixComponentsEnum_VK.Н_Бутан, 0.1 }, { GasMixComponentsEnum_VK.И_Пентан, 0.05 },
                { GasMixComponentsEnum_VK.Н_Пентан, 0.03 }, { GasMixComponentsEnum_VK.Н_Гексан, 0.07 }, { GasMixComponentsEnum_VK.Азот, 0.3 },
                { GasMixComponentsEnum_VK.ДиоксидУглерода, 0.6 },
            };
            WorkWithGasMixProps_Common calc = WorkWithGasMixProps_Common.CreateCalculator(name);
            var cmps = new SortedList<GasMixComponentsEnum_VK, double>();
            // Every component the calculator requires gets a share; those absent from the mix are
            // given 0.
            foreach (GasMixComponentsEnum_VK g in calc.GetRequiredGasCmps())
            {
                double v;
                cmps[g] = mix.TryGetValue(g, out v) ? v : 0;
            }
            // A null or empty text means the composition was accepted.
            Assert.True(string.IsNullOrEmpty(calc.SetGasCmpsMolarParts(cmps)));
            return calc;
        }

        static GasMixPropsResult Calculate(WorkWithGasMixProps_Common calc, double[] row)
        {
            var result = new GasMixPropsResult();
            result.CalculateAllProps = true;
            // Kelvin becomes Celsius (250 K → -23.15), and pressure is passed in MPa.
            Assert.Null(calc.CalculateProperties(row[0] - 273.15, row[1], 0, ref result));
            return result;
        }

        static void AssertWithinLastDigit(double[] row, int[] digits, GasMixPropsResult r)
        {
            double[] calc = { r.Density_Cur, r.Z, r.SpeedOfSound, r.Adiabat, r.Viscosity };
            for (int i = 0; i < calc.Length; i++)
            {
                // For example, ρ = 49.146 with 3 digits passes only if the result is within 0.001.
                // The message names the index and both values.
                Assert.True(Math.Abs(calc[i] - row[i + 2]) < Math.Pow(10, -digits[i]), string.Format("{0}: {1} vs {2}", i, calc[i], row[i + 2]));
            }
        }

        static void AssertRelative(double expected, double actual, double tolerance)
        {
            // Tolerance is relative: 0.001 allows 0.1 % of the expected value.
            Assert.True(Math.Abs(actual / expected - 1) < tolerance, string.Format("{0} vs {1}", actual, expected));
        }

        [Fact]
        public void Gost30319p2_ReferenceRow()
        {
            AssertWithinLastDigit(S_P2Mix1_250K_5MPa, S_P2Digits_250K_5MPa, Calculate(CreateByDensity("ГОСТ 30319.2-2015"), S_P2Mix1_250K_5MPa));
        }

        [Fact]
        public void Gost30319p3_ReferenceRow()
        {
            AssertWithinLastDigit(S_P3Mix1_300K_15MPa, S_P3Digits_300K_15MPa, Calculate(CreateByComposition("ГОСТ 30319.3-2015"), S_P3Mix1_300K_15MPa));
        }

        [Fact]
        public void Gerg91mod_ReferenceRow()
        {
            // те же уравнения, что и ГОСТ 30319.2-2015, но без вязкости
            GasMixPropsResult r = Calculate(CreateByDensity("GERG-91 мод"), S_P2Mix1_250K_5MPa);
            // This calculator leaves viscosity as NaN, so the table value is put in and the shared
            // check covers the other four values.
            Assert.True(double.IsNaN(r.Viscosity));
            r.Viscosity = S_P2Mix1_250K_5MPa[6];
            AssertWithinLastDigit(S_P2Mix1_250K_5MPa, S_P2Digits_250K_5MPa, r);
        }

        [Fact]
        public void Nx19mod_ReferenceRow()
        {
            GasMixPropsResult r = Calculate(CreateByDensity("NX19 мод"), S_P2Mix1_300K_2MPa);
            // NX19 is checked only for ρ, Z, w and k, each within 0.1 %.
            AssertRelative(S_P2Mix1_300K_2MPa[2], r.Density_Cur, 0.001);
            AssertRelative(S_P2Mix1_300K_2MPa[3], r.Z, 0.001);
            AssertRelative(S_P2Mix1_300K_2MPa[4], r.SpeedOfSound, 0.001);
            AssertRelative(S_P2Mix1_300K_2MPa[5], r.Adiabat, 0.001);
        }

        [Fact]
        public void Aga8_92DC_ReferenceRow()
        {
            // AGA8-92DC считает только Z и плотность
            GasMixPropsResult r = Calculate(CreateByComposition("AGA8-92DC"), S_P3Mix1_300K_5MPa);
            AssertRelative(S_P3Mix1_300K_5MPa[2], r.Density_Cur, 0.0002);
            AssertRelative(S_P3Mix1_300K_5MPa[3], r.Z, 0.0002);
        }

        [Fact]
        public void VnicSmv_ReferenceRow()
        {
            GasMixPropsResult r = Calculate(CreateByComposition("ВНИЦ СМВ"), S_P3Mix1_300K_5MPa);
            AssertRelative(S_P3Mix1_300K_5MPa[2], r.Density_Cur, 0.001);
            AssertRelative(S_P3Mix1_300K_5MPa[3], r.Z, 0.001);
            AssertRelative(S_P3Mix1_300K_5MPa[4], r.SpeedOfSound, 0.005);
            AssertRelative(S_P3Mix1_300K_5MPa[5], r.Adiabat, 0.005);
        }

        [Fact]
        public void OutOfRange_GivesErrorTextAndNoValues()
        {
            WorkWithGasMixProps_Common calc = CreateByDensity("ГОСТ 30319.2-2015");
            var result = new GasMixPropsResult();
            result.CalculateAllProps = true;
            // At -60 °C the calculation returns error text and leaves density as NaN.
            Assert.NotNull(calc.CalculateProperties(-60, 5, 0, ref result));
            Assert.True(double.IsNaN(result.Density_Cur));
            // A density of 2.0 is rejected with error text.
            Assert.NotNull(calc.SetGasDensity_20C(2.0));
        }

        [Fact]
        public void DeviceComponentNames_RoundTrip()
        {
            // имена переменных состава газа в таблицах приборов
            string[] names = { "Азот", "Диоксид углерода", "Метан", "Этан", "Пропан", "н-Бутан", "Изобутан", "н-Пентан", "Изопентан",
                "н-Гексан", "н-Гептан", "н-Октан", "н-Нонан", "н-Декан", "Водород", "Кислород", "Монооксид углерода", "Вода",
                "Сероводород", "Гелий", "Аргон", "Неопентан" };
            foreach (string name in names)
            {
                GasMixComponentsEnum_VK id = WorkWithGasMixProps_Common.GetGasComponentIdByName(name);
                // Each name must map to a component and back to exactly the same text.
                Assert.NotEqual(GasMixComponentsEnum_VK.NotSet, id);
                Assert.Equal(name, WorkWithGasMixProps_Common.GetGasComponentNameById(id));
            }
        }

        static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        [Fact]
        public void Window_GostReferenceTests_AllGreen()
        {
            using (var form = new Form_SoundSpeedCalculators())
            {
                form.Show();
                Application.DoEvents();
                // The window lists six calculators to choose from.
                Assert.Equal(6, Field<CheckedListBox>(form, "checkedListBox_UseCalcs").Items.Count);

                TabControl tabs = Field<TabControl>(form, "tabControl1");
                // An empty suffix selects the 30319.2 controls and "_P3" the 30319.3 ones.
                foreach (string suffix in new[] { "", "_P3" })
                {
                    Button run = Field<Button>(form, "button_RunTest" + suffix);
                    // The button's tab is selected and pumped before the click.
                    tabs.SelectedTab = FindTab(run);
                    Application.DoEvents();
                    run.PerformClick();
                    DataGridView grd = Field<DataGridView>(form, suffix == "" ? "dataGridView_Gost2015p2" : "dataGridView_Gost2015p3");
                    Assert.Equal(12, grd.Rows.Count);
                    for (int j = 0; j < grd.Rows.Count; j++)
                    {
                        // Columns 0 and 1 are skipped; every later cell must be coloured
                        // LimeGreen, and a failure reports its value.
                        for (int i = 2; i < grd.ColumnCount; i++)
                        {
                            Assert.True(grd[i, j].Style.BackColor == Color.LimeGreen, suffix + " " + grd[i, j].Value);
                        }
                    }
                }
            }
        }

        static TabPage FindTab(Control c)
        {
            // Walks up the parent chain; a control outside any TabPage would reach a null parent
            // and throw.
            while (!(c is TabPage))
            {
                c = c.Parent;
            }
            return (TabPage)c;
        }
    }
}
