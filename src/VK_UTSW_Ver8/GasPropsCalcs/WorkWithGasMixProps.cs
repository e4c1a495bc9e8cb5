/*
 * Two interchangeable gas-mixture property calculators, named GERG-91 мод and NX19 мод, each
 * working from the standard-condition density and the nitrogen and carbon-dioxide mole fractions.
 * Each class keeps that input in fields and derives its standard-condition coefficients in
 * RecalculateCoeffs_WithGasMix. Density and fractions can be set in any order: every setter stores
 * its value and then asks for a recalculation, which reports "not set" until all three inputs are
 * present. CalculateProperties then reads those coefficients and the base-class GasMixValues_OK
 * flag to fill a GasMixPropsResult for a given temperature and pressure. Errors come back as
 * returned strings, and null means success.
 */
using System;
using System.Collections.Generic;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Расчёт плотности при стандартных условиях и сжимаемости Zc
    /// </summary>
    internal class VK_GERG91_mod : WorkWithGasMixProps_Common
    {
        public const string C_MethodName = "GERG-91 мод";
        /// <summary>
        /// Density bounds in kg/m³ are checked with strict comparisons, so the extra 0.0001 on each
        /// end lets 0.66 and 1.05 pass.
        /// </summary>
        public const double C_MinDencity = 0.6599;
        public const double C_MaxDencity = 1.0501;
        /// <summary>
        /// The limit is a mole fraction rather than a percentage, so 0.15001 lets exactly 0.15 (15
        /// %) through the strict `&lt;` checks in RecalculateCoeffs_WithGasMix.
        /// </summary>
        public const double C_MaxAzotAndCO2part = 0.15001;

        /// <summary>
        /// Returns the shared array itself, so the caller receives the same two components,
        /// nitrogen and carbon dioxide, on every call.
        /// </summary>
        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
        {
            return m_MyGasComponents;
        }

        readonly private GasMixComponentsEnum_VK[] m_MyGasComponents = new[]
            { GasMixComponentsEnum_VK.Азот, GasMixComponentsEnum_VK.ДиоксидУглерода };
        double xa = double.NaN; //Мольная доля азота
        double xy = double.NaN; //Мольная доля углекислого газа

        double xg = double.NaN; //Мольная доля газов, не входящих в число выбранных
        double Mg = double.NaN; //Молярная масса смеси газов
        /// <summary>
        /// H is produced by RecalculateCoeffs_WithGasMix and read by the A11 and A111 polynomials
        /// in CalculateProperties, so the mix must be recalculated before properties are
        /// calculated.
        /// </summary>
        double H = double.NaN; //Высшая теплота сгорания газовой смеси

        /// <summary>
        /// The base class receives the method name and the flag saying this method needs the
        /// standard density entered.
        /// </summary>
        public VK_GERG91_mod() : base(C_MethodName, MetodFeaturesEnum.NeedEnter_DencityStd)
        { }

        public override Tuple<double, double> GetStdDencity_MinMax()
        {
            return new Tuple<double, double>(C_MinDencity, C_MaxDencity);
        }

        /// <summary>
        /// The bounds are mole fractions (0 to 0.15001), not percentages; any component other than
        /// nitrogen or CO2 gets null.
        /// </summary>
        public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
        {
            Tuple<double, double> minMax = null;
            if (gasId == GasMixComponentsEnum_VK.ДиоксидУглерода |
                gasId == GasMixComponentsEnum_VK.Азот)
            {
                minMax = new Tuple<double, double>(0, C_MaxAzotAndCO2part);
            }
            return minMax;
        }
        public override string SetGasDensity_20C(double density)
        {
            string errStr = null;
            // Both comparisons are strict and are evaluated without short-circuiting, so 0.6599
            // itself is rejected and the stored density is left unchanged.
            if (C_MinDencity < density & density < C_MaxDencity)
            {
                m_Dencity_20 = density;
                // Recalculation still needs xa and xy; until they are set it just records the "not
                // set" message.
                RecalculateCoeffs_WithGasMix();
            }
            else
            {
                errStr = string.Format("Для метода '{0}' плотность при С.У. должна быть в диапазоне " +
                    "от {1:N2} до {2:N2} кг/м³", C_MethodName, C_MinDencity, C_MaxDencity);
            }

            return errStr;
        }

        public override string RecalculateCoeffs_WithGasMix()
        {
            string errStr = null;
            // All three inputs start as NaN, so this is the gate that waits until the density and
            // both fractions have been supplied.
            if (!double.IsNaN(xy) & !double.IsNaN(xa) & !double.IsNaN(m_Dencity_20))
            {
                GasMixValues_OK = C_MinDencity < m_Dencity_20 & m_Dencity_20 < C_MaxDencity &
                    (0 <= xa) & (xa < C_MaxAzotAndCO2part) & (0 <= xy) & (xy < C_MaxAzotAndCO2part);

                if (GasMixValues_OK)
                {
                    // Example with ρ=0.7, xa=0.01, xy=0.005: xg=0.985, A≈0.04495, Zc≈0.99798,
                    // Mg≈16.553, H≈914.6.
                    xg = 1 - xa - xy;
                    double A = 0.0741 * m_Dencity_20 - 0.0060 - 0.0630 * xa - 0.0575 * xy;
                    m_Zc = 1 - A * A;
                    Mg = (24.05525 * m_Zc * m_Dencity_20 - 28.0135 * xa - 44.01 * xy) / xg;
                    H = 128.64 + 47.479 * Mg;
                }
                else
                {
                    // This path returns before m_RecalculateCoeffsResult is assigned, and
                    // GasMixValues_OK stays false, which blocks CalculateProperties.
                    return "Метод расчёта непригоден для заданных значений";
                }
            }
            else
            {
                errStr = "Не задана плотность газа, молярная доля азота или углекислого газа";
            }

            m_RecalculateCoeffsResult = errStr;
            return errStr;
        }

        /// <summary>
        /// Inputs are percentages; the SortedList indexer throws KeyNotFoundException if either
        /// component key is missing.
        /// </summary>
        public override string SetGasCmpsMolarParts(SortedList<GasMixComponentsEnum_VK, double> cmpsMolarParts)
        {
            xa = cmpsMolarParts[GasMixComponentsEnum_VK.Азот] / 100;
            xy = cmpsMolarParts[GasMixComponentsEnum_VK.ДиоксидУглерода] / 100;

            return m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
        }

        /// <summary>
        /// The value is in percent (for example 2.5 becomes xa=0.025); passing
        /// needRecalculate=false lets a caller set both components and then recalculate once.
        /// </summary>
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate = true)
        {
            string errDesr = null;
            if (component == GasMixComponentsEnum_VK.Азот | component == GasMixComponentsEnum_VK.ДиоксидУглерода)
            {
                // The upper bound 15.001 matches C_MaxAzotAndCO2part expressed as a percentage, so
                // 15 % is accepted.
                if (0 <= value && value < 15.001000000000001)
                {
                    switch (component)
                    {
                        case GasMixComponentsEnum_VK.Азот:
                            xa = value / 100;
                            break;
                        case GasMixComponentsEnum_VK.ДиоксидУглерода:
                            xy = value / 100;
                            break;
                    }
                    if (needRecalculate) m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
                }
                else
                {
                    // The N0 format rounds the limit, so the message shows 15.
                    errDesr = string.Format("Молярная доля компонента " +
                        "'{0}' не должна превышать {1:N0}%",
                        WorkWithGasMixProps_Common.GetGasComponentNameById(component), 15.001000000000001);
                }
            }
            else { errDesr = "Компонент " + WorkWithGasMixProps_Common.GetGasComponentNameById(component) + " не используется в " + C_MethodName; }

            return errDesr;
        }

        /// <summary>
        /// Расчёт коэффициента сжимаемости по методу GERG-91 мод
        /// </summary>
        /// <param name="T_C"> Температура газа, градусы Цельсия </param>
        /// <param name="P_MPa"> Абсолютное давление газа, МПа </param>
        /// <param name="H01"> Высшая теплота сгорания при стандартных условиях, МДж/м3 </param>
        /// <returns></returns>
        public override string CalculateProperties(double T_C, double P_MPa, double H01,
            ref GasMixPropsResult updatedProps)
        {
            // The result is cleared and filled with the inputs and Zc before validation, so even a
            // rejected call leaves these fields populated.
            updatedProps.Clear();
            updatedProps.T_C = T_C;
            updatedProps.P_MPa = P_MPa;
            updatedProps.Density_20C = m_Dencity_20;
            updatedProps.Zc = m_Zc;

            // Converts Celsius to kelvin using the base-class offset; the valid window is then 249
            // K < T < 341 K and 0.09 MPa < P < 12.1 MPa, both exclusive.
            double T_K = T_C + C_Temperature_0C_K;

            if (!GasMixValues_OK || !(249 < T_K & T_K < 341) ||
                !(0.090 < P_MPa & P_MPa < 12.1))
            {
                return "Метод расчёта непригоден для заданных значений";
            }

            string errDesc = null;
            try
            {
                double rd = m_Dencity_20;
                // F and, further down, F18 are temperature-dependent factors applied to the cross
                // terms between the remaining gas and nitrogen.
                double F = 0.7200 + 1.875e-05 * (320 - T_K) * (320 - T_K);
                double A11 = -0.425468 + (+0.00286500 - 4.62073e-06 * T_K) * T_K +
                    (+0.000877118 + (-5.56281e-06 + 8.81514e-09 * T_K) * T_K) * H +
                    (-8.24747e-07 + (+4.31436e-09 - 6.08319e-12 * T_K) * T_K) * H * H;
                double A12 = -0.1446 + (0.00074091 - 9.11950e-07 * T_K) * T_K;
                double A13 = -0.339693 + (0.00161176 - 2.04429e-06 * T_K) * T_K;
                double A23 = -0.868340 + (0.00403760 - 5.16570e-06 * T_K) * T_K;
                // A is a quadratic form in the fractions xg, xa and xy; its gas–CO2 cross term
                // uses the geometric mean √(A11·A23), so a negative product makes Math.Sqrt return
                // NaN rather than throw.
                double A = xg * xg * A11 + xg * xa * F * (A11 + A12) - 1.73 * xg * xy * Math.Sqrt(A11 * A23) +
                    xa * xa * A12 + 2 * xa * xy * A13 + xy * xy * A23;
                double F18 = 0.92 + 0.0013 * (T_K - 270);
                double A111 = -0.302488 +
                    (0.00195861 - 3.16302e-06 * T_K) * T_K +
                    (0.000646422 + (-4.22876e-06 + 6.88157e-09 * T_K) * T_K) * H +
                    (-3.32805e-07 + (+2.23160e-09 - 3.67713e-12 * T_K) * T_K) * H * H;
                double A112 = 0.0078498 + (-3.98950e-05 + 6.11870e-08 * T_K) * T_K;
                double A122 = 0.0020513 + (+3.48880e-05 - 8.37030e-08 * T_K) * T_K;
                double A113 = 0.00552066 + (-1.686090e-05 + 1.571690e-08 * T_K) * T_K;
                double A223 = 0.00358783 + (+8.066740e-06 - 3.257980e-08 * T_K) * T_K;
                // B is the matching cubic form; its mixed terms use cube roots of products of pure
                // coefficients, and Math.Pow with a negative base and exponent 1/3 yields NaN.
                double B = xg * xg * xg * A111 +
                    3 * xg * xg * xa * F18 * Math.Pow(A111 * A111 * A112, 1.0 / 3) +
                    2.76 * xg * xg * xy * Math.Pow(A111 * A111 * A122, 1.0 / 3) +
                    3 * xg * xa * xa * F18 * Math.Pow(A111 * A112 * A112, 1.0 / 3) +
                    6.6 * xg * xa * xy * Math.Pow(A111 * A112 * A122, 1.0 / 3) +
                    2.76 * xg * xy * xy * Math.Pow(A111 * A122 * A122, 1.0 / 3) +
                    xa * xa * xa * A112 + 3 * xa * xa * xy * A113 +
                    3 * xa * xy * xy * A223 + xy * xy * xy * A122;

                // RAB scales pressure over temperature; for example P=5 MPa at T=293.15 K gives
                // RAB≈6.154.
                double RAB = 1e3 * P_MPa / (2.7715 * T_K);
                double V1 = RAB * A;
                double V2 = RAB * RAB * B;
                // X and Y set up a cubic in Z that is solved in closed form: DD is the cube root
                // of X−√(X²−Y³), and Z=(1+DD+Y/DD)/3. If X²<Y³ the square root is NaN, and so is
                // Z.
                double X = 1 + 1.5 * (V1 + V2);
                double Y = 1 + V1;
                double DD = Math.Pow(X - Math.Sqrt(X * X - Y * Y * Y), 1.0 / 3);
                double GERG_Z = (1 + DD + Y / DD) / 3;
                updatedProps.Z = GERG_Z;

                // Density at operating conditions scales the 20 °C density by P/T against the
                // base-class standard pressure and temperature and divides by updatedProps.Ksg_20,
                // which is read after Z and Zc have been stored.
                updatedProps.Density_Cur = m_Dencity_20 * P_MPa * C_Temperature_Std_K / (C_Pressure_Std_MPa * T_K * updatedProps.Ksg_20);
                // Adiabatic exponent and speed of sound are computed only on request; the speed of
                // sound depends on the Adiabat value just assigned.
                if (updatedProps.CalculateAllProps)
                {
                    updatedProps.Adiabat = 1.556 * (1 + 0.074 * xa) - 0.00039 * T_K * (1 - 0.68 * xa) - 0.208 * rd +
                        Math.Pow(P_MPa / T_K, 1.43) * (384 * (1 - xa) * Math.Pow(P_MPa / T_K, 0.8) + 26.4 * xa);
                    updatedProps.SpeedOfSound = 18.591 * Math.Sqrt(T_K * updatedProps.Adiabat * updatedProps.Ksg_20 / m_Dencity_20);
                }
            }
            catch (Exception eX)
            {
                // Only exceptions thrown inside the block reach here; NaN results do not throw and
                // are stored as they are.
                errDesc = eX.Message;
            }

            return errDesc;
        }
    }

    /// <summary>
    /// Расчёт плотности при стандартных условиях и сжимаемости Zc
    /// </summary>
    internal class VK_NX19_mod : WorkWithGasMixProps_Common
    {
        public const string C_MethodName = "NX19 мод";
        public const double C_MinDencity = 0.6599;
        public const double C_MaxDencity = 1.0501;
        /// <summary>
        /// Same fraction limit as in GERG-91 мод, although RecalculateCoeffs_WithGasMix in this
        /// class checks against a hard-coded 0.15 with inclusive comparisons.
        /// </summary>
        public const double C_MaxAzotAndCO2part = 0.15001;

        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
        {
            return m_MyGasComponents;
        }

        public override Tuple<double, double> GetStdDencity_MinMax()
        {
            return new Tuple<double, double>(C_MinDencity, C_MaxDencity);
        }

        public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
        {
            Tuple<double, double> minMax = null;
            if (gasId == GasMixComponentsEnum_VK.ДиоксидУглерода |
                gasId == GasMixComponentsEnum_VK.Азот)
            {
                minMax = new Tuple<double, double>(0, C_MaxAzotAndCO2part);
            }
            return minMax;
        }

        readonly private GasMixComponentsEnum_VK[] m_MyGasComponents = new[]
            { GasMixComponentsEnum_VK.Азот, GasMixComponentsEnum_VK.ДиоксидУглерода };
        double xa = double.NaN; //Мольная доля азота
        double xy = double.NaN; //Мольная доля углекислого газа

        /// <summary>
        /// zc is this class's own copy of the standard-condition compressibility, and it is what
        /// CalculateProperties reports as Zc.
        /// </summary>
        double zc = double.NaN; //Коэффициент сжимаемости при стандартных условиях
        double Ppk = double.NaN;//Псевдокритическое давление смеси газов
        double Tpk = double.NaN; //Псевдокритическая температура смеси газов

        public VK_NX19_mod() : base(C_MethodName, MetodFeaturesEnum.NeedEnter_DencityStd)
        { }

        /// <summary>
        /// Takes percentages and converts them to fractions; a missing key throws from the
        /// SortedList indexer.
        /// </summary>
        public override string SetGasCmpsMolarParts(SortedList<GasMixComponentsEnum_VK, double> cmpsMolarParts)
        {
            xa = cmpsMolarParts[GasMixComponentsEnum_VK.Азот] / 100;
            xy = cmpsMolarParts[GasMixComponentsEnum_VK.ДиоксидУглерода] / 100;

            return m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
        }

        /// <summary>
        /// Validates with strict bounds; the recalculation outcome is recorded in
        /// m_RecalculateCoeffsResult rather than returned.
        /// </summary>
        public override string SetGasDensity_20C(double density)
        {
            string errStr = null;
            if (C_MinDencity < density & density < C_MaxDencity)
            {
                m_Dencity_20 = density;
                RecalculateCoeffs_WithGasMix();
            }
            else
            {
                errStr = string.Format("Для метода '{0}' плотность при С.У. должна быть в диапазоне " +
                    "от {1:N2} до {2:N2} кг/м³", C_MethodName, C_MinDencity, C_MaxDencity);
            }

            return errStr;
        }

        /// <summary>
        /// Same percent input and 15.001 upper bound as the GERG-91 мод setter.
        /// </summary>
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate = true)
        {
            string errDesr = null;
            if (component == GasMixComponentsEnum_VK.Азот | component == GasMixComponentsEnum_VK.ДиоксидУглерода)
            {
                if (0 <= value && value < 15.001000000000001)
                {
                    switch (component)
                    {
                        case GasMixComponentsEnum_VK.Азот:
                            xa = value / 100;
                            break;
                        case GasMixComponentsEnum_VK.ДиоксидУглерода:
                            xy = value / 100;
                            break;
                    }
                    if (needRecalculate) m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
                }
                else
                {
                    errDesr = string.Format("Молярная доля компонента " +
                        "'{0}' не должна превышать {1:N0}%",
                        WorkWithGasMixProps_Common.GetGasComponentNameById(component), 15.001000000000001);
                }
            }
            else { errDesr = "Компонент " + WorkWithGasMixProps_Common.GetGasComponentNameById(component) + " не используется в " + C_MethodName; }

            return errDesr;
        }

        public override string RecalculateCoeffs_WithGasMix()
        {
            string errStr = null;
            if (!double.IsNaN(xy) & !double.IsNaN(xa) & !double.IsNaN(m_Dencity_20))
            {
                // Here the bounds are inclusive, so a density of exactly 0.6599 and fractions of
                // exactly 0.15 are accepted.
                GasMixValues_OK = C_MinDencity <= m_Dencity_20 & m_Dencity_20 <= C_MaxDencity &
                    (0 <= xa) & (xa <= 0.15) & (0 <= xy) & (xy <= 0.15);

                if (GasMixValues_OK)
                {
                    // Same zc formula as GERG-91 мод; for example ρ=0.7, xa=0.01, xy=0.005 gives
                    // zc≈0.99798.
                    double A = 0.0741 * m_Dencity_20 - 0.0060 - 0.0630 * xa - 0.0575 * xy;
                    zc = 1 - A * A;

                    // Pseudo-critical values are linear in the density and the fractions; with the
                    // same example, Ppk≈4.636 and Tpk≈194.24.
                    Ppk = 2.9585 * (1.6080 - 0.05994 * m_Dencity_20 + xy - 0.392 * xa);
                    Tpk = 88.25 * (0.9915 + 1.759 * m_Dencity_20 - xy - 1.681 * xa);
                }
                else
                {
                    // Returns without updating m_RecalculateCoeffsResult; GasMixValues_OK is left
                    // false.
                    return "Метод расчёта непригоден для заданных значений";
                }
            }
            else
            {
                errStr = "Не задана плотность газа, молярная доля азота или углекислого газа";
            }

            m_RecalculateCoeffsResult = errStr;
            return errStr;
        }

        /// <summary>
        /// Расчёт плотности и сжимаемости газа NX19 мод при указанных условиях
        /// </summary>
        /// <param name="T_C">Температура в °С</param>
        /// <param name="P_MPa">Давление в МПа</param>
        /// <param name="H01">Высшая теплота сгорания при н.у. в МДж/м3</param>
        /// <returns></returns>
        public override string CalculateProperties(double T_C, double P_MPa, double H01,
            ref GasMixPropsResult updatedProps)
        {
            updatedProps.Clear();
            updatedProps.T_C = T_C;
            updatedProps.P_MPa = P_MPa;
            updatedProps.Density_20C = m_Dencity_20;
            updatedProps.Zc = zc;

            double T_K = T_C + C_Temperature_0C_K;
            // Same temperature and pressure window as GERG-91 мод, written with short-circuit
            // operators.
            if (!GasMixValues_OK || !(249 < T_K && T_K < 341) ||
                !(0.090 < P_MPa && P_MPa < 12.1))
            {
                return "Метод расчёта непригоден для заданных значений";
            }

            string errDesc = null;
            try
            {
                // Reduced pressure and temperature carry linear corrections; for example P=5 MPa
                // and T=293.15 K with the coefficients above give Ppr≈0.739 and Tr≈1.0857, so
                // dTa≈−0.0043.
                double Ppr = 0.6714 * (P_MPa / Ppk) + 0.0147;
                double Tr = 0.71892 * (T_K / Tpk) + 0.0007;

                double Tr2 = Tr * Tr;
                double dTa = Tr - 1.09;
                double dTa2 = dTa * dTa;

                // ff stays null unless one of the three regions applies, and that null becomes the
                // error branch at the end.
                double? ff = null;
                // Region for dTa at or above zero with Ppr up to 2. The other two regions need a
                // negative dTa and are split at Ppr=1.3, so at most one branch assigns ff.
                if (0 <= Ppr & Ppr <= 2 && 0 <= dTa && dTa <= 0.3)
                {
                    double Sqrt_dTa = Math.Sqrt(dTa);
                    double p1 = Ppr * (2.170 - Ppr + 1.4 * Sqrt_dTa);
                    ff = 0.00075 * Math.Pow(Ppr, 2.3) / Math.Exp(20 * dTa) + 0.0011 * Sqrt_dTa * p1 * p1;
                }

                // Region for Ppr below 1.3 and dTa from −0.25 up to 0; the example above
                // (Ppr≈0.739, dTa≈−0.0043) lands here.
                if (0 <= Ppr & Ppr < 1.3 & -0.25 <= dTa & dTa < 0.0)
                {
                    ff = 0.00075 * Math.Pow(Ppr, 2.3) * (2 - Math.Exp(20 * dTa)) + 1.317 * Ppr * (1.69 - Ppr * Ppr) * dTa2 * dTa2;
                }

                // Region for Ppr from 1.3 up to 2 with the narrower dTa range down to −0.21;
                // inputs with dTa between −0.25 and −0.21 at this pressure leave ff null.
                if (1.3 <= Ppr && Ppr < 2.0 && -0.21 <= dTa && dTa < 0)
                {
                    ff = 0.00075 * Math.Pow(Ppr, 2.3) * (2 - Math.Exp(20.0 * dTa)) +
                        0.455 * (1.3 - Ppr) * (1.69 * Math.Pow(2, 1.25) - Ppr * Ppr) *
                        (dTa * (0.032490 + 18.0280 * dTa2) + dTa2 * (2.01670 + dTa2 * (42.8440 + 2.0e2 * dTa2)));
                }
                if (ff != null)
                {
                    // f1, f2 and f3 depend only on Tr; P1, P2 and P3 use a cube root to solve a
                    // cubic in closed form, which gives the compressibility NX19_Z.
                    double f1 = Tr2 * Tr2 * Tr / (Tr2 * (6.60756 * Tr - 4.42646) + 3.22706);
                    double f2 = (Tr2 * (1.77218 - 0.88790 * Tr) + 0.305131) * f1 / (Tr2 * Tr2);
                    double P1 = f2 * (f1 - f2 * f2) + 0.1 * f1 * Ppr * (ff.Value - 1);
                    double P2 = 2 * f1 / 3 - f2 * f2;
                    // If P1²+P2³ is negative the square root yields NaN, and that NaN passes
                    // through to Z without throwing.
                    double P3 = Math.Pow(P1 + Math.Sqrt(P1 * P1 + P2 * P2 * P2), 1.0 / 3);
                    double f3 = 1 + 0.00132 / Math.Pow(Tr, 3.25);
                    double NX19_Z = f3 * f3 / (P2 / P3 - P3 + f2) * Ppr * 0.1;

                    updatedProps.Z = NX19_Z;
                    // Same operating-density and optional adiabat and speed-of-sound formulas as
                    // in GERG-91 мод, computed only after a valid ff.
                    updatedProps.Density_Cur = m_Dencity_20 * P_MPa * C_Temperature_Std_K / (C_Pressure_Std_MPa * T_K * updatedProps.Ksg_20);
                    if (updatedProps.CalculateAllProps)
                    {
                        updatedProps.Adiabat = 1.556 * (1 + 0.074 * xa) - 0.00039 * T_K * (1 - 0.68 * xa) - 0.208 * m_Dencity_20 +
                            Math.Pow(P_MPa / T_K, 1.43) * (384 * (1 - xa) * Math.Pow(P_MPa / T_K, 0.8) + 26.4 * xa);
                        updatedProps.SpeedOfSound = 18.591 * Math.Sqrt(T_K * updatedProps.Adiabat * updatedProps.Ksg_20 / m_Dencity_20);
                    }
                }
                else { errDesc = "Неподходящие значения промежуточных параметров dTa, Pa"; }
            }
            catch (Exception eX)
            {
                errDesc = eX.Message;
            }

            return errDesc;
        }
    }
}
