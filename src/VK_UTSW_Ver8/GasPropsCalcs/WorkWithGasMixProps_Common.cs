/*
 * Serves as the shared base of the gas-mix property calculators: CreateCalculator builds a
 * concrete calculator from its display name, and the abstract members define how a derived class
 * takes component molar parts, rebuilds its coefficients and computes properties for a given
 * temperature, pressure and H01. Static helpers map component ids to their Description text and
 * back. A private per-component table feeds the mix-weighted density and molar mass helpers that
 * derived classes call, and PowInt gives them integer powers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    internal abstract partial class WorkWithGasMixProps_Common
    {
        /// <summary>
        /// One immutable row per component. The constructor takes MolarMass, IdealDensity, Z, b05,
        /// Gas, an order that differs from the field order, so new table rows must follow the
        /// constructor's order.
        /// </summary>
        private class GasProperties20C
        {
            public readonly GasMixComponentsEnum_VK Gas;
            public readonly double MolarMass;
            public readonly double Z;
            public readonly double IdealDensity;
            public readonly double b05;

            public GasProperties20C(double MolarMass, double IdealDensity, double Z, double b05, GasMixComponentsEnum_VK Gas)
            {
                this.MolarMass = MolarMass;
                this.IdealDensity = IdealDensity;
                this.Z = Z;
                this.b05 = b05;
                this.Gas = Gas;
            }
        }

        /// <summary>
        /// Read only by the two summing helpers below, which scan every row and look each component
        /// up in the mix. Each component appears once here; a repeated row would be counted twice,
        /// and a mix component with no row is ignored.
        /// </summary>
        private static readonly GasProperties20C[] GasPropertiesTable_20C = new GasProperties20C[]
        {
            new GasProperties20C(16.043, 0.66692, 0.9981, 0.0436, GasMixComponentsEnum_VK.Метан),
            new GasProperties20C(30.07, 1.25004, 0.992, 0.0894, GasMixComponentsEnum_VK.Этан),
            new GasProperties20C(44.097, 1.83315, 0.9834, 0.1288, GasMixComponentsEnum_VK.Пропан),
            new GasProperties20C(58.123, 2.41623, 0.9682, 0.1783, GasMixComponentsEnum_VK.Н_Бутан),
            new GasProperties20C(58.123, 2.41623, 0.971, 0.1703, GasMixComponentsEnum_VK.И_Бутан),
            new GasProperties20C(72.15, 2.99934, 0.945, 0.2345, GasMixComponentsEnum_VK.Н_Пентан),
            new GasProperties20C(72.15, 2.99934, 0.953, 0.2168, GasMixComponentsEnum_VK.И_Пентан),
            new GasProperties20C(86.177, 3.58246, 0.919, 0.2846, GasMixComponentsEnum_VK.Н_Гексан),
            new GasProperties20C(100.204, 4.16558, 0.876, 0.3521, GasMixComponentsEnum_VK.Н_Гептан),
            new GasProperties20C(114.231, 4.74869, 0.817, 0.4278, GasMixComponentsEnum_VK.Н_Октан),
            new GasProperties20C(26.038, 1.08243, 0.993, 0.0837, GasMixComponentsEnum_VK.Ацетилен),
            new GasProperties20C(28.054, 1.16623, 0.994, 0.0775, GasMixComponentsEnum_VK.Этилен),
            new GasProperties20C(42.081, 1.74935, 0.985, 0.1225, GasMixComponentsEnum_VK.Пропилен),
            new GasProperties20C(18.0153, 0.74891, 0.952, 0.2191, GasMixComponentsEnum_VK.Вода),
            new GasProperties20C(34.082, 1.41682, 0.99, 0.1, GasMixComponentsEnum_VK.Сероводород),
            new GasProperties20C(4.0026, 0.16639, 1.0005, 0, GasMixComponentsEnum_VK.Гелий),
            new GasProperties20C(39.948, 1.66068, 0.9993, 0.0265, GasMixComponentsEnum_VK.Аргон),
            new GasProperties20C(28.01, 1.1644, 0.9996, 0.02, GasMixComponentsEnum_VK.МоноксидУглерода),
            new GasProperties20C(28.0135, 1.16455, 0.9997, 0.0173, GasMixComponentsEnum_VK.Азот),
            new GasProperties20C(31.9988, 1.33022, 0.9993, 0.0265, GasMixComponentsEnum_VK.Кислород),
            new GasProperties20C(44.01, 1.82954, 0.9947, 0.0728, GasMixComponentsEnum_VK.ДиоксидУглерода),
        };

        public abstract System.Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId);

        public abstract GasMixComponentsEnum_VK[] GetRequiredGasCmps();

        /// <summary>
        /// SetGasCmpsMolarParts calls this with recalc false for each component and then calls
        /// RecalculateCoeffs_WithGasMix once itself; it treats a non-null return as that
        /// component's error message.
        /// </summary>
        public abstract string SetGasMolarPart(GasMixComponentsEnum_VK component, double value100, bool recalc = true);

        public abstract string RecalculateCoeffs_WithGasMix();

        public abstract string CalculateProperties(double T_C, double P_MPa, double H01, ref GasMixPropsResult updatedProps);

        /// <summary>
        /// Returns null for a name not matched by any case, so callers must check the result.
        /// "ГСССД МР 273-2018" and "ГСССД МР 118-05" have no calculator here and give null.
        /// </summary>
        internal static WorkWithGasMixProps_Common CreateCalculator(string calcName)
        {
            WorkWithGasMixProps_Common calculator = null;
            // Matching is exact and case-sensitive, so a name that differs only in spacing or
            // letter case gives null.
            switch (calcName)
            {
                case "NX19 мод": { calculator = new VK_NX19_mod(); break; }
                case "GERG-91 мод": { calculator = new VK_GERG91_mod(); break; }
                case "AGA8-92DC": { calculator = new VK_AGA8_92DC(); break; }
                case "ВНИЦ СМВ": { calculator = new VK_ВНИЦ_СМВ(); break; }
                case "ГОСТ 30319.2-2015": { calculator = new VK_GOST30319p2_2015(); break; }
                case "ГОСТ 30319.3-2015": { calculator = new VK_GOST30319p3_2015(); break; }
            }

            return calculator;
        }

        /// <summary>
        /// Lists the names offered for selection; CreateCalculator gives null for a name it has no
        /// calculator for, and callers skip it.
        /// </summary>
        public static readonly string[] AvailableWorkers = new string[]
        {
            "NX19 мод",
            "GERG-91 мод",
            "AGA8-92DC",
            "ВНИЦ СМВ",
            "ГОСТ 30319.2-2015",
            "ГОСТ 30319.3-2015",
            "ГСССД МР 273-2018",
        };

        /// <summary>
        /// Gets gas name by gas ID
        /// </summary>
        public static string GetGasComponentNameById(GasMixComponentsEnum_VK gasId)
        {
            // The enum field is found by the value's name and its DescriptionAttribute is read; a
            // field without one gives null.
            DescriptionAttribute attr = Attribute.GetCustomAttribute(typeof(GasMixComponentsEnum_VK).GetField(gasId.ToString()), typeof(DescriptionAttribute))
                as DescriptionAttribute;

            return attr == null ? null : attr.Description;
        }

        /// <summary>
        /// Scans all enum values and compares each Description using ordinal equality. The first
        /// match in Enum.GetValues order wins, and NotSet is returned when nothing matches.
        /// </summary>
        public static GasMixComponentsEnum_VK GetGasComponentIdByName(string cmpName)
        {
            GasMixComponentsEnum_VK cmpId = GasMixComponentsEnum_VK.NotSet;

            GasMixComponentsEnum_VK[]
            enums = Enum.GetValues(typeof(GasMixComponentsEnum_VK)) as GasMixComponentsEnum_VK[];

            if (enums != null)
            {
                for (int i = 0; i < enums.Length; i++)
                {
                    DescriptionAttribute attr =
                        Attribute.GetCustomAttribute(typeof(GasMixComponentsEnum_VK).GetField(enums[i].ToString()), typeof(DescriptionAttribute))
                        as DescriptionAttribute;

                    if (attr != null && attr.Description == cmpName)
                    {
                        cmpId = enums[i];
                        break;
                    }
                }
            }

            return cmpId;
        }

        /// <summary>
        /// Computes an integer power by repeated multiplication in |pow| steps. A negative exponent
        /// first replaces x by 1/x, so PowInt(2, -3) multiplies 0.5 three times to give 0.125. A
        /// pow of 0 gives 1, and x = 0 with a negative exponent gives an infinite result.
        /// </summary>
        protected static double PowInt(double x, int pow)
        {
            double res = 1;

            if (pow < 0)
            {
                pow = Math.Abs(pow);
                x = 1 / x;
            }

            while (pow > 0) { res *= x; pow--; }

            return res;
        }

        /// <summary>
        /// Adds each component's molar part times IdealDensity and times b05, then divides the
        /// density sum by 1 - b05². For pure methane with part 1: 0.66692 / (1 - 0.0436²) = 0.66692
        /// / 0.99809904 ≈ 0.66819. Parts are used as given, not normalised, so their scale carries
        /// straight into the result.
        /// </summary>
        protected static double Calculate_Density_20C(SortedList<GasMixComponentsEnum_VK, double> gasMix)
        {
            double density = 0.0, b05 = 0.0;
            double molar_prt;

            for (int i = 0; i < GasPropertiesTable_20C.Length; i++)
            {
                if (gasMix.TryGetValue(GasPropertiesTable_20C[i].Gas, out molar_prt))
                {
                    density += molar_prt * GasPropertiesTable_20C[i].IdealDensity;
                    b05 += molar_prt * GasPropertiesTable_20C[i].b05;
                }
            }

            // Only an exact b05 sum of 1 is excluded from the division, which would otherwise
            // divide by zero.
            return b05 != 1 ? density / (1 - b05 * b05) : density;
        }

        /// <summary>
        /// Gives the mix-weighted molar mass, using parts as given. For example, 0.5 methane and
        /// 0.5 ethane give 0.5·16.043 + 0.5·30.07 = 23.0565.
        /// </summary>
        protected static double Calculate_MolarMass_20C(SortedList<GasMixComponentsEnum_VK, double> gasMix)
        {
            double molarMass = 0.0;
            double molar_prt;

            for (int i = 0; i < GasPropertiesTable_20C.Length; i++)
            {
                if (gasMix.TryGetValue(GasPropertiesTable_20C[i].Gas, out molar_prt))
                {
                    molarMass += molar_prt * GasPropertiesTable_20C[i].MolarMass;
                }
            }

            return molarMass;
        }
    }
}
