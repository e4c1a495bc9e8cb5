/*
 * Computes the compressibility factor Z of a natural gas mixture of up to 18 components with the
 * AGA8-92DC equation of state, using the static equation-coefficient, component-parameter and
 * binary-interaction tables declared here. Mole percentages arrive through SetGasMolarPart and are
 * stored as fractions in x. RecalculateCoeffs_WithGasMix validates the whole composition and, when
 * it passes, caches the composition-only coefficients (k_GBn, k_GC1n, k_Km_pow3), the density at
 * 20 °C and the standard-condition Z in m_Zc. CalculateProperties reuses that cache:
 * Update_B_Km_C1n applies the temperature, then a Newton iteration on molar density, alternating
 * Calculate_Z and Calculate_DeltaDencity, finds the density that reproduces the given pressure,
 * and Z is evaluated there. Because these steps share instance fields, the composition must be
 * recalculated after any fraction change before properties are requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Метод AGA8-92DC из документа "Определение характеристик углеводородного газа",
    /// "ГОСТ 8.612—2005", Межгосударственный стандарт, Введен в действие 2007-04-01
    /// </summary>
    internal class VK_AGA8_92DC: WorkWithGasMixProps_Common
    {
        /// <summary>
        /// Значения допустимых долей газовых компонентов
        /// </summary>
        public const double C_MinMetan_perc = 64.99;
        /// <summary>
        /// These bounds are in mole percent, not fractions, and each sits slightly beyond a round
        /// value so that the round value itself passes, e.g. ethane at exactly 15.00% is accepted
        /// because only values above 15.01 are rejected; SetGasMolarPart compares raw percent input
        /// against them, and GetGasMixComponent_MinMax divides them by 100.
        /// </summary>
        public const double C_MaxEtan_perc = 15.01;
        public const double C_MaxPropan_perc = 3.501;
        public const double C_MaxButansAll_perc = 1.501;
        public const double C_MaxAzot_perc = 15.001;
        public const double C_MaxCO2_perc = 15.001;
        /// <summary>
        /// The butane limit applies to each butane in SetGasMolarPart but to the n-butane plus
        /// i-butane sum in RecalculateCoeffs_WithGasMix, so 1.0% and 0.6% pass one at a time and
        /// then fail together (1.6 &gt;= 1.501).
        /// </summary>
        public const double C_MaxH2S_perc = 0.02001;

        /// <summary>
        /// Количество компонентов смеси
        /// </summary>
        private const int N = 18;

        #region Таблицы констант, из которых строится G, C1 и B

        /// <summary>
        /// Строка таблицы коэффииентов для формул расчёта
        /// </summary>
        private class AGA8_EquationKoeffsRow
        {
            /// <summary>
            /// a is the term coefficient, b the power of reduced density, c switches the
            /// exponential factor on (1) or off (0), k the density power inside that exponential,
            /// and u the power of temperature applied as T^(-u); Calculate_Z and
            /// Calculate_DeltaDencity read b, c and k, Update_B_Km_C1n reads u.
            /// </summary>
            public readonly double a, b, c, k, u;

            /// <summary>
            /// Коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// </summary>
            public readonly double g;

            /// <summary>
            /// Коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// </summary>
            public readonly double q;

            /// <summary>
            /// Коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// </summary>
            public readonly double f;

            internal AGA8_EquationKoeffsRow(double a, double b, double c, double k, double u,
                double g, double q, double f)
            {
                this.a = a;
                this.b = b;
                this.c = c;
                this.k = k;
                this.u = u;
                // Коэффициенты для формул расчёта параметров бизнарных взаимодействий в смеси
                this.g = g;
                this.q = q;
                this.f = f;
            }
        }

        /// <summary>
        /// Таблица коэффииентов для формул расчёта
        /// </summary>
        private const int C_AGA8_EquationKoeffsTable_N = 53;
        /// <summary>
        /// Row 0 is a zero placeholder so that indices 1..53 match the method's numbering; loops
        /// run 1..13 for the second-virial sum B and 8..53 for the density terms, so rows 8..13
        /// feed both. Columns g, q and f are 0/1 flags: a 0 turns the matching shape, dipole or
        /// hydrogen-bond factor into x^0 = 1, a 1 keeps it.
        /// </summary>
        private static AGA8_EquationKoeffsRow[] AGA8_EquationKoeffsTable = new AGA8_EquationKoeffsRow[] {
        /* 0.  !i=0 is fake row because arrays in AGA8-92DC method starts from 1 */
	    new AGA8_EquationKoeffsRow( 0      ,  0 , 0, 0  ,  0  , 0 , 0, 0),

        /* 1.      */  new AGA8_EquationKoeffsRow(  0.1538326,   1 , 0, 0  ,  0.0  , 0 , 0, 0),
        /* 2.      */  new AGA8_EquationKoeffsRow(  1.341953,    1 , 0, 0  ,  0.5  , 0 , 0, 0),
        /* 3.      */  new AGA8_EquationKoeffsRow( -2.998583,    1 , 0, 0  ,  1.0  , 0 , 0, 0),
        /* 4.      */  new AGA8_EquationKoeffsRow( -0.04831228,  1 , 0, 0  ,  3.5  , 0 , 0, 0),
        /* 5.      */  new AGA8_EquationKoeffsRow(  0.3757965,   1 , 0, 0  , -0.5  , 1 , 0, 0),
        /* 6.      */  new AGA8_EquationKoeffsRow( -1.589575,    1 , 0, 0  ,  4.5  , 1 , 0, 0),
        /* 7.      */  new AGA8_EquationKoeffsRow( -0.05358847,  1 , 0, 0  ,  0.5  , 0 , 1, 0),
        /* 8.      */  new AGA8_EquationKoeffsRow(  2.29129e-09, 1 , 1, 3  , -6.0  , 0 , 0, 1),
        /* 9.      */  new AGA8_EquationKoeffsRow(  0.1576724,   1 , 1, 2  ,  2.0  , 0 , 0, 0),
        /* 10.     */  new AGA8_EquationKoeffsRow( -0.4363864,   1 , 1, 2  ,  3.0  , 0 , 0, 0),
        /* 11.     */  new AGA8_EquationKoeffsRow( -0.04408159,  1 , 1, 2  ,  2.0  , 0 , 1, 0),
        /* 12.     */  new AGA8_EquationKoeffsRow( -0.003433888, 1 , 1, 4  ,  2.0  , 0 , 0, 0),
        /* 13.     */  new AGA8_EquationKoeffsRow(  0.03205905,  1 , 1, 4  , 11.0  , 0 , 0, 0),
        /* 14.     */  new AGA8_EquationKoeffsRow(  0.02487355,  2 , 0, 0  , -0.5  , 0 , 0, 0),
        /* 15.     */  new AGA8_EquationKoeffsRow(  0.07332279,  2 , 0, 0  ,  0.5  , 0 , 0, 0),
        /* 16.     */  new AGA8_EquationKoeffsRow( -0.001600573, 2 , 1, 2  ,  0.0  , 0 , 0, 0),
        /* 17.     */  new AGA8_EquationKoeffsRow(  0.6424706,   2 , 1, 2  ,  4.0  , 0 , 0, 0),
        /* 18.     */  new AGA8_EquationKoeffsRow( -0.4162601,   2 , 1, 2  ,  6.0  , 0 , 0, 0),
        /* 19.     */  new AGA8_EquationKoeffsRow( -0.06689957,  2 , 1, 4  , 21.0  , 0 , 0, 0),
        /* 20.     */  new AGA8_EquationKoeffsRow(  0.2791795,   2 , 1, 4  , 23.0  , 1 , 0, 0),
        /* 21.     */  new AGA8_EquationKoeffsRow( -0.6966051,   2 , 1, 4  , 22.0  , 0 , 1, 0),
        /* 22.     */  new AGA8_EquationKoeffsRow( -0.002860589, 2 , 1, 4  , -1.0  , 0 , 0, 1),
        /* 23.     */  new AGA8_EquationKoeffsRow( -0.008098836, 3 , 0, 0  , -0.5  , 0 , 1, 0),
        /* 24.     */  new AGA8_EquationKoeffsRow(  3.150547,    3 , 1, 1  ,  7.0  , 1 , 0, 0),
        /* 25.     */  new AGA8_EquationKoeffsRow(  0.007224479, 3 , 1, 1  , -1.0  , 0 , 0, 1),
        /* 26.     */  new AGA8_EquationKoeffsRow( -0.7057529,   3 , 1, 2  ,  6.0  , 0 , 0, 0),
        /* 27.     */  new AGA8_EquationKoeffsRow(  0.5349792,   3 , 1, 2  ,  4.0  , 1 , 0, 0),
        /* 28.     */  new AGA8_EquationKoeffsRow( -0.07931491,  3 , 1, 3  ,  1.0  , 1 , 0, 0),
        /* 29.     */  new AGA8_EquationKoeffsRow( -1.418465,    3 , 1, 3  ,  9.0  , 1 , 0, 0),
        /* 30.     */  new AGA8_EquationKoeffsRow( -5.99905e-17, 3 , 1, 4  , -13.0 , 0 , 0, 1),
        /* 31.     */  new AGA8_EquationKoeffsRow(  0.1058402,   3 , 1, 4  , 21.0  , 0 , 0, 0),
        /* 32.     */  new AGA8_EquationKoeffsRow(  0.03431729,  3 , 1, 4  , 8.0   , 0 , 1, 0),
        /* 33.     */  new AGA8_EquationKoeffsRow( -0.007022847, 4 , 0, 0  , -0.5  , 0 , 0, 0),
        /* 34.     */  new AGA8_EquationKoeffsRow(  0.02495587,  4 , 0, 0  ,  0.0  , 0 , 0, 0),
        /* 35.     */  new AGA8_EquationKoeffsRow(  0.04296818,  4 , 1, 2  ,  2.0  , 0 , 0, 0),
        /* 36.     */  new AGA8_EquationKoeffsRow(  0.7465453,   4 , 1, 2  ,  7.0  , 0 , 0, 0),
        /* 37.     */  new AGA8_EquationKoeffsRow( -0.2919613,   4 , 1, 2  ,  9.0  , 0 , 1, 0),
        /* 38.     */  new AGA8_EquationKoeffsRow(  7.294616,    4 , 1, 4  , 22.0  , 0 , 0, 0),
        /* 39.     */  new AGA8_EquationKoeffsRow( -9.936757,    4 , 1, 4  , 23.0  , 0 , 0, 0),
        /* 40.     */  new AGA8_EquationKoeffsRow( -0.005399808, 5 , 0, 0  ,  1.0  , 0 , 0, 0),
        /* 41.     */  new AGA8_EquationKoeffsRow( -0.2432567,   5 , 1, 2  ,  9.0  , 0 , 0, 0),
        /* 42.     */  new AGA8_EquationKoeffsRow(  0.04987016,  5 , 1, 2  ,  3.0  , 0 , 1, 0),
        /* 43.     */  new AGA8_EquationKoeffsRow(  0.003733797, 5 , 1, 4  ,  8.0  , 0 , 0, 0),
        /* 44.     */  new AGA8_EquationKoeffsRow(  1.874951,    5 , 1, 4  , 23.0  , 0 , 1, 0),
        /* 45.     */  new AGA8_EquationKoeffsRow(  0.002168144, 6 , 0, 0  ,  1.5  , 0 , 0, 0),
        /* 46.     */  new AGA8_EquationKoeffsRow( -0.6587164,   6 , 1, 2  ,  5.0  , 1 , 0, 0),
        /* 47.     */  new AGA8_EquationKoeffsRow(  0.000205518, 7 , 0, 0  , -0.5  , 0 , 1, 0),
        /* 48.     */  new AGA8_EquationKoeffsRow(  0.009776195, 7 , 1, 2  ,  4.0  , 0 , 0, 0),
        /* 49.     */  new AGA8_EquationKoeffsRow( -0.02048708,  8 , 1, 1  ,  7.0  , 1 , 0, 0),
        /* 50.     */  new AGA8_EquationKoeffsRow(  0.01557322,  8 , 1, 2  ,  3.0  , 0 , 0, 0),
        /* 51.     */  new AGA8_EquationKoeffsRow(  0.006862415, 8 , 1, 2  ,  0.0  , 1 , 0, 0),
        /* 52.     */  new AGA8_EquationKoeffsRow( -0.001226752, 9 , 1, 2  ,  1.0  , 0 , 0, 0),
        /* 53.     */  new AGA8_EquationKoeffsRow(  0.002850906, 9 , 1, 2  ,  0.0  , 0 , 1, 0),
        };

        /// <summary>
        /// Строка таблицы типовых параметров горючих компонентов
        /// </summary>
        private class AGA8_TypicalComponentSettingsRow
        {
            /// <summary>
            /// Per-component parameters used by the mixing rules: E is raised to 2.5 and mixed for
            /// the energy parameter, K to 2.5 for the size parameter, G averaged for shape, Q
            /// summed and squared for the dipole term, and F combined pairwise for hydrogen
            /// bonding; only the carbon dioxide row has a nonzero Q and every row has F = 0.
            /// </summary>
            public readonly double MolarMass,
                    E, // E — “меры” потенциала энергии Мi, J/r;
                    K, // K — “меры” размера Мi, К;
                    G, // G — “меры” оболочки вращения Мi,не имеет размерности;
                    Q, // Q — дипольного момента Мi, ;
                    F; // F — водородной связи Мi,не имеет размерности.
            /// <summary>
            /// The row position of each Gas value is the component index used by x and by the
            /// binary table, so the table order fixes the meaning of every index elsewhere in the
            /// class.
            /// </summary>
            public readonly GasMixComponentsEnum_VK Gas;
            internal AGA8_TypicalComponentSettingsRow(double molarMass,
                double E, double K, double G, double Q, double F, GasMixComponentsEnum_VK gas)
            {
                Gas = gas;
                MolarMass = molarMass;
                this.E = E;
                this.K = K;
                this.G = G;
                this.Q = Q;
                this.F = F;
            }
        };

        /// <summary>
        /// Таблица типовых параметров горючих компонентов
        /// </summary>
        private static AGA8_TypicalComponentSettingsRow[] AGA8_TypicalComponentSettingsTable = new AGA8_TypicalComponentSettingsRow[] {
            new AGA8_TypicalComponentSettingsRow( 0,         0,        0,         0,   0, 0, GasMixComponentsEnum_VK.NotSet), // Fake

            new AGA8_TypicalComponentSettingsRow( 16.043,    151.3183, 0.4619255, 0,   0, 0, GasMixComponentsEnum_VK.Метан),
            new AGA8_TypicalComponentSettingsRow( 30.07,     244.1667, 0.5279209, 0.0793, 0, 0, GasMixComponentsEnum_VK.Этан),
            new AGA8_TypicalComponentSettingsRow( 44.097,    298.1183, 0.583749,  0.141239,  0, 0, GasMixComponentsEnum_VK.Пропан),
            new AGA8_TypicalComponentSettingsRow( 58.123,    337.6389, 0.6341423, 0.281835,  0, 0, GasMixComponentsEnum_VK.Н_Бутан),
            new AGA8_TypicalComponentSettingsRow( 58.123,    324.0689, 0.6406937, 0.256692,  0, 0, GasMixComponentsEnum_VK.И_Бутан),
            new AGA8_TypicalComponentSettingsRow( 28.0135,    99.73778, 0.4479153, 0.027815, 0, 0, GasMixComponentsEnum_VK.Азот),
            new AGA8_TypicalComponentSettingsRow( 44.01,     241.9606, 0.4557489, 0.189065,  0.69,0, GasMixComponentsEnum_VK.ДиоксидУглерода),
            new AGA8_TypicalComponentSettingsRow( 34.082,    296.355,  0.4618263, 0.088500, 0, 0, GasMixComponentsEnum_VK.Сероводород),
            new AGA8_TypicalComponentSettingsRow( 72.150,    370.6823, 0.6798307, 0.366911,  0, 0, GasMixComponentsEnum_VK.Н_Пентан),
            new AGA8_TypicalComponentSettingsRow( 72.150,    365.5999, 0.6738577, 0.332267,  0, 0, GasMixComponentsEnum_VK.И_Пентан),
            new AGA8_TypicalComponentSettingsRow( 86.177,    402.8429, 0.7139987, 0.432254,  0, 0, GasMixComponentsEnum_VK.Н_Гексан),
            new AGA8_TypicalComponentSettingsRow( 100.204,   427.5391, 0.7503628, 0.512507,  0, 0, GasMixComponentsEnum_VK.Н_Гептан),
            new AGA8_TypicalComponentSettingsRow( 114.231,   450.6472, 0.7851933, 0.576242, 0, 0, GasMixComponentsEnum_VK.Н_Октан),
            new AGA8_TypicalComponentSettingsRow( 4.00260,   2.610111, 0.3589888, 0,      0, 0, GasMixComponentsEnum_VK.Гелий),
            new AGA8_TypicalComponentSettingsRow( 28.010,    105.5348, 0.4533894, 0.038953, 0, 0, GasMixComponentsEnum_VK.МоноксидУглерода),
            new AGA8_TypicalComponentSettingsRow( 31.99880,  122.7667, 0.4186954, 0.021,    0, 0, GasMixComponentsEnum_VK.Кислород),
            new AGA8_TypicalComponentSettingsRow( 39.948,    119.6299, 0.4216551, 0,        0, 0, GasMixComponentsEnum_VK.Аргон),
            new AGA8_TypicalComponentSettingsRow( 18.0153,   514.0156, 0.3825868, 0.3325,   0, 0, GasMixComponentsEnum_VK.Вода)
        };

        /// <summary>
        /// Параметры бизанимодействий в смеси
        /// </summary>
        private class BinaryInteractionParamsRecord
        {
            /// <summary>
            /// E1 scales the geometric mean sqrt(E_i * E_j) in the B sum; pairs without a specific
            /// record keep 1, leaving the plain geometric mean.
            /// </summary>
            public readonly double E1; // коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// <summary>
            /// U enters the mixture energy as (U^5 - 1), so the default 1 adds nothing to the sum.
            /// </summary>
            public readonly double U; // коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// <summary>
            /// K enters the mixture size as (K^5 - 1); with 1 the pair adds nothing.
            /// </summary>
            public readonly double K; // коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            /// <summary>
            /// G1 scales the averaged shape factor in the B sum and enters the mixture shape as (G1
            /// - 1), so 1 leaves both untouched.
            /// </summary>
            public readonly double G1; // коэффициент для формул расчёта параметров бизнарных взаимодействий в смеси
            public BinaryInteractionParamsRecord(double E1, double U, double K, double G1)
            {
                this.E1 = E1;
                this.U = U;
                this.K = K;
                this.G1 = G1;
            }
        };

        /// <summary>
        /// Linear search for a gas's row in the component table; it starts at 1 to pass over the
        /// placeholder row and returns 0 when the gas is absent (NotSet included), which callers
        /// treat as "no such component".
        /// </summary>
        private static int GetIndexByGas(GasMixComponentsEnum_VK gas)
        {
            int rc = 0;
            for (int i = 1; i < AGA8_TypicalComponentSettingsTable.Length; i++)
            {
                if (AGA8_TypicalComponentSettingsTable[i].Gas == gas)
                {
                    rc = i;
                    break;
                }
            }
            return rc;
        }

        /// <summary>
        /// Builds the symmetric 19x19 binary-interaction matrix indexed by component row number;
        /// entries 1..18 start at the neutral (1,1,1,1) record and only the listed pairs are
        /// overwritten.
        /// </summary>
        private static BinaryInteractionParamsRecord[,] MakeBinaryInteractionParamsTable()
        {
            // Size 19 lets indices 1..N be used directly; row 0 and column 0 stay null and are
            // never read by the loops below, which start at 1.
            BinaryInteractionParamsRecord[,] rc = new BinaryInteractionParamsRecord[19, 19];

            // One shared default record fills every cell; the fields are readonly, so sharing the
            // instance cannot leak a change from one pair to another.
            BinaryInteractionParamsRecord defParam = new BinaryInteractionParamsRecord(1, 1, 1, 1);
            for (int row = 1; row <= N; row++)
                for (int col = 1; col <= N; col++)
                    rc[row, col] = defParam;

            // Indices are looked up by gas rather than hard-coded so the pair assignments stay
            // correct if the component table is reordered.
            int Methan = GetIndexByGas(GasMixComponentsEnum_VK.Метан);
            int Azot = GetIndexByGas(GasMixComponentsEnum_VK.Азот);
            int Etan = GetIndexByGas(GasMixComponentsEnum_VK.Этан);
            int CO2 = GetIndexByGas(GasMixComponentsEnum_VK.ДиоксидУглерода);
            int Propan = GetIndexByGas(GasMixComponentsEnum_VK.Пропан);
            int CO = GetIndexByGas(GasMixComponentsEnum_VK.МоноксидУглерода);
            int I_Buthan = GetIndexByGas(GasMixComponentsEnum_VK.И_Бутан);
            int N_Buthan = GetIndexByGas(GasMixComponentsEnum_VK.Н_Бутан);
            int I_Pentan = GetIndexByGas(GasMixComponentsEnum_VK.И_Пентан);
            int N_Pentan = GetIndexByGas(GasMixComponentsEnum_VK.Н_Пентан);
            int N_Hexan = GetIndexByGas(GasMixComponentsEnum_VK.Н_Гексан);
            int N_Heptan = GetIndexByGas(GasMixComponentsEnum_VK.Н_Гептан);
            int N_Octan = GetIndexByGas(GasMixComponentsEnum_VK.Н_Октан);

            // Each pair is written in both orders so that lookups with i > j, as in
            // Calculate_GBn_GC1n's full double loop, find the same record as i < j.
            rc[Azot, Methan] = rc[Methan, Azot] = new BinaryInteractionParamsRecord(0.97164, 0.886106, 1.00363, 1);
            rc[CO2, Methan] = rc[Methan, CO2] = new BinaryInteractionParamsRecord(0.960644, 0.963827, 0.995933, 0.807653);
            rc[Propan, Methan] = rc[Methan, Propan] = new BinaryInteractionParamsRecord(0.99605, 1.02396, 1, 1);
            rc[CO, Methan] = rc[Methan, CO] = new BinaryInteractionParamsRecord(0.990126, 1, 1, 1);
            rc[I_Buthan, Methan] = rc[Methan, I_Buthan] = new BinaryInteractionParamsRecord(1.01953, 1, 1, 1);
            rc[N_Buthan, Methan] = rc[Methan, N_Buthan] = new BinaryInteractionParamsRecord(0.995474, 1.02128, 1, 1);
            rc[I_Pentan, Methan] = rc[Methan, I_Pentan] = new BinaryInteractionParamsRecord(1.00235, 1, 1, 1);
            rc[N_Pentan, Methan] = rc[Methan, N_Pentan] = new BinaryInteractionParamsRecord(1.00305, 1, 1, 1);
            rc[N_Hexan, Methan] = rc[Methan, N_Hexan] = new BinaryInteractionParamsRecord(1.01293, 1, 1, 1);
            rc[N_Heptan, Methan] = rc[Methan, N_Heptan] = new BinaryInteractionParamsRecord(0.999758, 1, 1, 1);
            rc[N_Octan, Methan] = rc[Methan, N_Octan] = new BinaryInteractionParamsRecord(0.988563, 1, 1, 1);

            rc[CO2, Azot] = rc[Azot, CO2] = new BinaryInteractionParamsRecord(1.02274, 0.835058, 0.982361, 0.982746);
            rc[Etan, Azot] = rc[Azot, Etan] = new BinaryInteractionParamsRecord(0.97012, 0.816431, 1.00796, 1);
            rc[Propan, Azot] = rc[Azot, Propan] = new BinaryInteractionParamsRecord(0.945939, 0.915502, 1, 1);
            rc[CO, Azot] = rc[Azot, CO] = new BinaryInteractionParamsRecord(1.00571, 1, 1, 1);
            rc[I_Buthan, Azot] = rc[Azot, I_Buthan] = new BinaryInteractionParamsRecord(0.946914, 1, 1, 1);
            rc[N_Buthan, Azot] = rc[Azot, N_Buthan] = new BinaryInteractionParamsRecord(0.973384, 0.993556, 1, 1);
            rc[I_Pentan, Azot] = rc[Azot, I_Pentan] = new BinaryInteractionParamsRecord(0.95934, 1, 1, 1);
            rc[N_Pentan, Azot] = rc[Azot, N_Pentan] = new BinaryInteractionParamsRecord(0.94552, 1, 1, 1);
            rc[N_Hexan, Azot] = rc[Azot, N_Hexan] = new BinaryInteractionParamsRecord(0.93788, 1, 1, 1);
            rc[N_Heptan, Azot] = rc[Azot, N_Heptan] = new BinaryInteractionParamsRecord(0.935977, 1, 1, 1);
            rc[N_Octan, Azot] = rc[Azot, N_Octan] = new BinaryInteractionParamsRecord(0.933269, 1, 1, 1);

            rc[Etan, CO2] = rc[CO2, Etan] = new BinaryInteractionParamsRecord(0.925053, 0.96987, 1.00851, 0.370296);
            rc[Propan, CO2] = rc[CO2, Propan] = new BinaryInteractionParamsRecord(0.960237, 1, 1, 1);
            rc[CO, CO2] = rc[CO2, CO] = new BinaryInteractionParamsRecord(1.5, 0.9, 1, 1);
            rc[I_Buthan, CO2] = rc[CO2, I_Buthan] = new BinaryInteractionParamsRecord(0.906849, 1, 1, 1);
            rc[N_Buthan, CO2] = rc[CO2, N_Buthan] = new BinaryInteractionParamsRecord(0.897362, 1, 1, 1);
            rc[I_Pentan, CO2] = rc[CO2, I_Pentan] = new BinaryInteractionParamsRecord(0.726255, 1, 1, 1);
            rc[N_Pentan, CO2] = rc[CO2, N_Pentan] = new BinaryInteractionParamsRecord(0.859764, 1, 1, 1);
            rc[N_Hexan, CO2] = rc[CO2, N_Hexan] = new BinaryInteractionParamsRecord(0.766923, 1, 1, 1);
            rc[N_Heptan, CO2] = rc[CO2, N_Heptan] = new BinaryInteractionParamsRecord(0.782718, 1, 1, 1);
            rc[N_Octan, CO2] = rc[CO2, N_Octan] = new BinaryInteractionParamsRecord(0.805823, 1, 1, 1);

            // Ethane pairs carry U = 1.25 for the butanes and pentanes, so these pairs change the
            // mixture energy even where E1 is 1.
            rc[Propan, Etan] = rc[Etan, Propan] = new BinaryInteractionParamsRecord(1.03502, 1.0805, 1.00046, 1);
            rc[I_Buthan, Etan] = rc[Etan, I_Buthan] = new BinaryInteractionParamsRecord(1, 1.25, 1, 1);
            rc[N_Buthan, Etan] = rc[Etan, N_Buthan] = new BinaryInteractionParamsRecord(1.01306, 1.25, 1, 1);
            rc[I_Pentan, Etan] = rc[Etan, I_Pentan] = new BinaryInteractionParamsRecord(1, 1.25, 1, 1);
            rc[N_Pentan, Etan] = rc[Etan, N_Pentan] = new BinaryInteractionParamsRecord(1.00532, 1.25, 1, 1);

            rc[N_Buthan, Propan] = rc[Propan, N_Buthan] = new BinaryInteractionParamsRecord(1.0049, 1, 1, 1);
            return rc;
        }

        /// <summary>
        /// Static field initializers run in textual order before the static constructor; this call
        /// reads AGA8_TypicalComponentSettingsTable through GetIndexByGas, which works because that
        /// table's initializer appears earlier in the class.
        /// </summary>
        private static BinaryInteractionParamsRecord[,] AGA8_BinaryInteractionParamsTable = MakeBinaryInteractionParamsTable();

        #endregion

        /// <summary>
        /// Компоненты газовой смеси, задействованные в расчётах
        /// </summary>
        private static readonly GasMixComponentsEnum_VK[] m_MyGasComponents = null;

        /// <summary>
        /// Fills m_MyGasComponents with the 18 gases in component-table order, so array position i
        /// holds the gas at table row i + 1.
        /// </summary>
        static VK_AGA8_92DC()
        {
            // Заполнение массива, задействованных в расчётах, компонентов газовой смеси
            m_MyGasComponents = new GasMixComponentsEnum_VK[N];
            for (int i = 0; i < N; i++)
            {
                // Every gas in rows 1..18 occurs once, so idx equals i + 1 and slot idx - 1 is
                // slot i; a gas missing from the table would make idx 0 and the index -1 would
                // throw.
                int idx = GetIndexByGas(AGA8_TypicalComponentSettingsTable[i + 1].Gas);
                m_MyGasComponents[idx - 1] = AGA8_TypicalComponentSettingsTable[i + 1].Gas;
            }
        }

        /// <summary>
        /// Доля ii-й составляющей горючего газа в смеси(ii=1,... N) (в мольных долях)
        /// Номера компонентов определяются по базе данных типовых параметров горючих компонентов
        /// </summary>
        private double[] x;

        /// <summary>
        /// Строковая (русскоязычная) константа, описывающая текущий метод расчёта
        /// </summary>
        public const string C_MethodName = "AGA8-92DC";

        /// <summary>
        /// Ограничения для отдельных компонентов
        /// </summary>
        /// <param name="gasId">Идентификатор входного компонента</param>
        /// <returns>null: Если для данного компонента отсутвуют ограничения на превышение его доли</returns>
        public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
        {
            // Returns the allowed range of a component as mole fractions: configured gases get
            // their named limits, every other configured gas gets 0..1%, and gases outside
            // m_MyGasComponents get both bounds 0, which produces null.
            double vMin = 0, vMax = 0;
            if (m_MyGasComponents != null && Array.IndexOf(m_MyGasComponents, gasId) >= 0)
            {
                // Во всех остальных случаях, когда заранее не установлены конкретные значения максимумов и минимумов
                vMax = 1.0;
                // Only methane gets a nonzero minimum; its maximum is widened to 100% so the
                // default 1% cap does not apply to it.
                switch (gasId)
                {
                    case GasMixComponentsEnum_VK.Метан:
                        vMin = C_MinMetan_perc; vMax = 100; break;
                    case GasMixComponentsEnum_VK.Этан:
                        vMax = C_MaxEtan_perc; break;
                    case GasMixComponentsEnum_VK.Пропан:
                        vMax = C_MaxPropan_perc; break;
                    case GasMixComponentsEnum_VK.Н_Бутан:
                    case GasMixComponentsEnum_VK.И_Бутан:
                        vMax = C_MaxButansAll_perc; break;
                    case GasMixComponentsEnum_VK.Азот:
                        vMax = C_MaxAzot_perc; break;
                    case GasMixComponentsEnum_VK.ДиоксидУглерода:
                        vMax = C_MaxCO2_perc; break;
                    case GasMixComponentsEnum_VK.Сероводород:
                        vMax = C_MaxH2S_perc; break;
                }
            }
            // The percent bounds are converted to fractions, e.g. propane gives (0, 0.03501),
            // helium falls to the default and gives (0, 0.01), methane gives (0.6499, 1.0).
            return (vMin != 0 || vMax != 0) ? new Tuple<double, double>(vMin * 0.01, vMax * 0.01) : null;
        }

        /// <summary>
        /// Получение списка необходимых для расчётов компонентов 
        /// </summary>
        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
        {
            // Returns the static array itself, the same instance on every call, in component-table
            // order.
            return m_MyGasComponents;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public VK_AGA8_92DC() : base(C_MethodName, MetodFeaturesEnum.NoFeatures)
        {
            // Size N + 1 keeps x[i] aligned with component-table row i; x[0] stays 0 and is never
            // summed.
            x = new double[N + 1];
        }

        // Выходные данные после вызова Update_B_Km_C1n
        private double k_Km_pow3, k_B, k_SumC1n_13;

        // Данные, вычисленные в Calculate_GBn_GC1n
        private double[] k_GBn = new double[14], k_GC1n = new double[54], k_C1n = new double[54];
               
        /// <summary>
        /// Пересчёт коэффициентов, зависящих от газового состава
        /// Вызывать при смене состава или его компонентов
        /// </summary>
        /// <returns>Строка с диагностическим сообщением</returns>
        public override string RecalculateCoeffs_WithGasMix()
        {
            // Validates the stored fractions as a whole and, only when all checks pass, fills the
            // cached coefficients, the 20 °C density and m_Zc; on failure it returns the joined
            // messages and leaves the previous density and m_Zc values in place.
            string rc = null;
            // The flag is cleared before validation, so a failed check leaves GasMixValues_OK
            // false and CalculateProperties reports the method as unsuitable.
            GasMixValues_OK = false;

            double totalPerc = 0;
            double butansAll = 0; // Доля бутанов
            double unwantedSum = 0; // Сумма долей компонентов, отличных от основных
            // Sums over the fractions already set; components never passed to SetGasMolarPart
            // remain 0.
            for (int gasId = 1; gasId <= N; gasId++)
            {
                totalPerc += x[gasId];
                if (AGA8_TypicalComponentSettingsTable[gasId].Gas == GasMixComponentsEnum_VK.Н_Бутан ||
                    AGA8_TypicalComponentSettingsTable[gasId].Gas == GasMixComponentsEnum_VK.И_Бутан
                    )
                    butansAll += x[gasId];
                // Everything other than the eight main components (methane, ethane, propane, both
                // butanes, nitrogen, carbon dioxide, hydrogen sulfide) counts toward the
                // minor-component total.
                if (AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Метан &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Этан &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Пропан &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Н_Бутан &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.И_Бутан &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Азот &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.ДиоксидУглерода &&
                    AGA8_TypicalComponentSettingsTable[gasId].Gas != GasMixComponentsEnum_VK.Сероводород
                    )
                    unwantedSum += x[gasId];
            }

            // Messages accumulate with "\r\n" separators so every violated rule is reported at
            // once; an empty string afterwards means the composition passed.
            string s = string.Empty; // Строка, накапливающая сообщения о не корректности данных
            // Проверки корректности количественных параметров
            if ((butansAll * 100) >= C_MaxButansAll_perc)
                s += "Молярная доля бутанов не должна превышать " + C_MaxButansAll_perc.ToString("N1") + "%";
            // The threshold is a fraction, 0.0101, i.e. just above 1%, so minor components
            // totalling exactly 1.00% pass.
            if (unwantedSum >= 0.0101)
            {
                if (s.Length > 0)
                    s += "\r\n";
                s += "Молярная доля всех неосновных компонент не должна превышать 1%";
            }
            // The fractions must add to 1 within ±0.0001, i.e. 99.99%..100.01%; a total of 0.995
            // is reported as 99.500 after the conversion to percent below.
            if (totalPerc <= 0.9999 || totalPerc >= 1.0001)
            {
                if (s.Length > 0)
                    s += "\r\n";
                totalPerc *= 100;
                s += "Сумма (" + totalPerc.ToString("N3") + ") молярных долей (%) компонент газовой смеси должна быть равна 100.000%";
            }

            // Если данные не выдают ошибку, произвожу расчётные теоретические показатели этой газовой смеси
            if (s.Length == 0)
            {
                // Вызываю функцию, вычисляющую вспомогательные значения матриц, использующихся при вычислении фактора сжимаемости
                Calculate_GBn_GC1n();

                // Вычисление плотности газа при стандартных условиях
                SortedList<GasMixComponentsEnum_VK, double> data = new SortedList<GasMixComponentsEnum_VK, double>();
                // Builds a gas-to-fraction map for the shared density routine; SortedList.Add
                // throws on a repeated key, which cannot happen since every row 1..N holds a
                // different gas.
                for (int j = 1; j <= N; j++)
                    data.Add(AGA8_TypicalComponentSettingsTable[j].Gas, x[j]);
                // The standard-state density is taken from the shared base routine and later
                // scales the working-condition density in CalculateProperties.
                m_Dencity_20 = Calculate_Density_20C(data);

                // Фактор сжимаемости при С.У.
                int passes = 1000;
                double lastDeltaRatio;
                // Calculate_GBn_GC1n must already have run, since the Newton routine reads its
                // k_GBn, k_GC1n and k_Km_pow3 outputs; a NaN result is not treated as a validation
                // failure here and is caught later by CalculateProperties.
                m_Zc = Calculate_CompressFactor_Newton(C_Temperature_Std_K, C_Pressure_Std_MPa, ref passes, out lastDeltaRatio);

                // Set even if m_Zc came out NaN, so GasMixValues_OK only confirms that the
                // composition checks passed.
                GasMixValues_OK = true;
            }
            else
                rc = s;
            // Keeps the outcome so callers that triggered recalculation indirectly, as
            // SetGasMolarPart does, can read it.
            m_RecalculateCoeffsResult = rc;
            return rc;
        }

        /// <summary>
        /// Задать новую концентрацию одного компонента газовой смеси
        /// </summary>
        /// <param name="component">Компонент, для которого задаётся концентрация</param>
        /// <param name="value">Концентрация в мольных процентах</param>
        /// <param name="needRecalculate">пересчитывать ли коэффициенты, зависящие от газового состава</param>
        /// <returns>null: Операция прошла успешно</returns>
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate)
        {
            // Checks one component's percent value against its bound, stores it as a fraction, and
            // optionally recalculates; the returned string covers only the bound check, while
            // composition-wide problems found by the recalculation go only to
            // m_RecalculateCoeffsResult.
            string errMessage = null;

            // Охранная часть процедуры, предотвращающая выход за границы диапазонов
            switch (component)
            {
                case GasMixComponentsEnum_VK.Метан:
                    // Methane is the only component with a lower bound; e.g. 60 is rejected while
                    // 65 passes.
                    if (value < C_MinMetan_perc)
                        errMessage = string.Format("Молярная доля компонента '{0}' должна быть не менее {1:N0}%",
                            GetGasComponentNameById(component), C_MinMetan_perc);
                    break;

                case GasMixComponentsEnum_VK.Этан:
                    if (value > C_MaxEtan_perc)
                        errMessage = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                            GetGasComponentNameById(component), C_MaxEtan_perc);
                    break;

                case GasMixComponentsEnum_VK.Пропан:
                    if (value > C_MaxPropan_perc)
                        errMessage = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N1}%",
                            GetGasComponentNameById(component), C_MaxPropan_perc);
                    break;

                case GasMixComponentsEnum_VK.Н_Бутан:
                case GasMixComponentsEnum_VK.И_Бутан:
                    // Each butane is checked alone here; their combined total is enforced by
                    // RecalculateCoeffs_WithGasMix.
                    if (value > C_MaxButansAll_perc)
                        errMessage = "Молярная доля бутанов не должна превышать " + C_MaxButansAll_perc.ToString("N1") + "%";
                    break;

                case GasMixComponentsEnum_VK.Азот:
                    if (value > C_MaxAzot_perc)
                        errMessage = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                            GetGasComponentNameById(component), C_MaxAzot_perc);
                    break;

                case GasMixComponentsEnum_VK.ДиоксидУглерода:
                    if (value > C_MaxCO2_perc)
                        errMessage = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                            GetGasComponentNameById(component), C_MaxCO2_perc);
                    break;

                case GasMixComponentsEnum_VK.Сероводород:
                    if (value > C_MaxH2S_perc)
                        errMessage = "Молярная доля компонента '" + GetGasComponentNameById(component) + "' не должна превышать "
                            + C_MaxH2S_perc.ToString("N2") + "%";
                    break;

                // Any other component, including helium, water or the heavier alkanes, is limited
                // to 1% (1.001 allows 1.000 exactly).
                default:
                    // Остальные неосновные компоненты
                    if (value > 1.001)
                        errMessage = "Молярная доля неосновного компонента '" + GetGasComponentNameById(component) + "' не должна превышать 1%";
                    break;
            }

            if (errMessage == null)
            {
                // A component absent from the table gives idx 0, in which case the value is
                // silently not stored and the recalculation below still runs if requested.
                int idx = GetIndexByGas(component);
                if (idx > 0)
                    x[idx] = (value / 100);

                // Passing false lets a caller set several components in a row and recalculate once
                // at the end, avoiding failures from partial compositions whose sum is not yet
                // 100%.
                if (needRecalculate)
                    m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
            }

            return errMessage;
        }

        /// <summary>
        /// Процедура Формулы для расчета плотности
        /// </summary>
        private void Calculate_GBn_GC1n()
        {
            // Computes every coefficient that depends only on composition: the 13 temperature-free
            // parts of B in k_GBn, the mixture size Km^3 in k_Km_pow3, and the temperature-free
            // parts of the 53 density terms in k_GC1n; Update_B_Km_C1n later multiplies these by
            // powers of T.
            double SumGBn; // Вспомогательная переменная для выполнения неоднократных вычислений
            int i, j, n;
            // Only rows 1..13 contribute to B, each as a double sum over all ordered component
            // pairs weighted by x_i * x_j.
            for (n = 1; n <= 13; n++)
            {
                SumGBn = 0;

                for (i = 1; i <= N; i++)
                {
                    for (j = 1; j <= N; j++)
                    {
                        double E1ij = 1, G1ij = 1;
                        // Diagonal pairs use 1 for both interaction factors regardless of the
                        // table, so a pure component reduces to E_ii = E_i and G_ii = G_i.
                        if (i != j)
                        {
                            E1ij = AGA8_BinaryInteractionParamsTable[i, j].E1;
                            G1ij = AGA8_BinaryInteractionParamsTable[i, j].G1;
                        }
                        E1ij = E1ij * Math.Sqrt(AGA8_TypicalComponentSettingsTable[i].E * AGA8_TypicalComponentSettingsTable[j].E);
                        G1ij = G1ij * 0.5 * (AGA8_TypicalComponentSettingsTable[i].G + AGA8_TypicalComponentSettingsTable[j].G);
                        // Each factor is raised to a 0/1 flag from the row; with flag 0 it becomes
                        // 1 (Math.Pow of anything to 0 is 1), with flag 1 it stays. E.g.
                        // methane-ethane with the default G1: G_ij = 0.5 * (0 + 0.0793) = 0.03965,
                        // which row 5 (g = 1) multiplies in and row 1 (g = 0) ignores. Because
                        // every F is 0, rows with f = 1 get a zero factor.
                        SumGBn = SumGBn + x[i] * x[j] *
                            Math.Pow(G1ij + 1 - AGA8_EquationKoeffsTable[n].g, AGA8_EquationKoeffsTable[n].g) *
                            Math.Pow(AGA8_TypicalComponentSettingsTable[i].Q * AGA8_TypicalComponentSettingsTable[j].Q + 1 - AGA8_EquationKoeffsTable[n].q, AGA8_EquationKoeffsTable[n].q) *
                            Math.Pow(Math.Sqrt(AGA8_TypicalComponentSettingsTable[i].F * AGA8_TypicalComponentSettingsTable[j].F) + 1 - AGA8_EquationKoeffsTable[n].f, AGA8_EquationKoeffsTable[n].f) *
                            Math.Pow(E1ij, AGA8_EquationKoeffsTable[n].u) /*E1ij ^ G(n).u*/ *
                            Math.Pow(AGA8_TypicalComponentSettingsTable[i].K * AGA8_TypicalComponentSettingsTable[j].K, 1.5);
                    }
                }

                // Multiplying by a once after the sum avoids repeating it inside the double loop.
                k_GBn[n] = AGA8_EquationKoeffsTable[n].a * SumGBn;
            }

            double SumCoeff1 = 0, SumCoeff2 = 0, SumCoeff3 = 0;
            // Runs over unordered pairs i < j only. The callers double SumCoeff1 and SumCoeff3 (2 *
            // SumCoeff...) to cover both orders; SumCoeff2 already covers both through (G_i + G_j).
            for (i = 1; i < N; i++)
            {
                for (j = i + 1; j <= N; j++)
                {
                    // With the default U = 1 the factor (1^5 - 1) is 0, so only pairs given a
                    // specific U in the binary table change the mixture energy.
                    SumCoeff1 = SumCoeff1 + (Math.Pow(AGA8_BinaryInteractionParamsTable[i, j].U, 5) - 1) * x[i] * x[j] *
                        Math.Pow(AGA8_TypicalComponentSettingsTable[i].E * AGA8_TypicalComponentSettingsTable[j].E, 2.5);
                    SumCoeff2 = SumCoeff2 + (AGA8_BinaryInteractionParamsTable[i, j].G1 - 1) * x[i] * x[j] *
                        (AGA8_TypicalComponentSettingsTable[i].G + AGA8_TypicalComponentSettingsTable[j].G);
                    SumCoeff3 = SumCoeff3 + (Math.Pow(AGA8_BinaryInteractionParamsTable[i, j].K, 5) - 1) * x[i] * x[j] *
                        Math.Pow(AGA8_TypicalComponentSettingsTable[i].K * AGA8_TypicalComponentSettingsTable[j].K, 2.5);
                }
            }

            // These single sums give the ideal mixing parts: Σx·E^2.5, Σx·G, Σx·K^2.5 and Σx·Q;
            // SumCoeff6 receives no terms and stays 0.
            double SumCoeff5 = 0, SumCoeff6 = 0, SumCoeff7 = 0, SumCoeff8 = 0, SumCoeff9 = 0;
            for (i = 1; i <= N; i++)
            {
                SumCoeff7 = SumCoeff7 + x[i] * Math.Pow(AGA8_TypicalComponentSettingsTable[i].E, 2.5);
                SumCoeff8 = SumCoeff8 + x[i] * AGA8_TypicalComponentSettingsTable[i].G;
                SumCoeff9 = SumCoeff9 + x[i] * Math.Pow(AGA8_TypicalComponentSettingsTable[i].K, 2.5);
                // Only carbon dioxide has a nonzero Q, so this equals 0.69 * x_CO2; e.g. 10% CO2
                // gives 0.069, squared to 0.004761 in the C1n factor.
                SumCoeff5 = SumCoeff5 + x[i] * AGA8_TypicalComponentSettingsTable[i].Q;
            }

            // Squaring the K^2.5 sum gives a K^5 mixing quantity and the power 0.6 = 3/5 turns it
            // into K^3; for pure methane this is 0.4619255^3, about 0.0986.
            k_Km_pow3 = Math.Pow(SumCoeff9 * SumCoeff9 + 2 * SumCoeff3, 0.6);//Km ^ 3
            // The same squaring and a fifth root (0.2) give the mixture energy U; for pure methane
            // this is (151.3183^5)^0.2 = 151.3183.
            double SumCoeff10 = Math.Pow(SumCoeff7 * SumCoeff7 + 2 * SumCoeff1, 0.2);//E
            // Mixture shape G: the mole-weighted G plus the binary corrections from SumCoeff2.
            double SumCoeff11 = SumCoeff8 + SumCoeff2;
            // Rows 1..53 are all filled, though only 8..53 are used later; since SumCoeff6 is 0, a
            // row with f = 1 gets (0 + 1 - 1)^1 = 0, while f = 0 rows get 1^0 = 1.
            for (n = 1; n <= C_AGA8_EquationKoeffsTable_N; n++)
            {
                k_GC1n[n] = AGA8_EquationKoeffsTable[n].a *
                      Math.Pow(SumCoeff11 + 1 - AGA8_EquationKoeffsTable[n].g, AGA8_EquationKoeffsTable[n].g) *
                      Math.Pow(SumCoeff5 * SumCoeff5 + 1 - AGA8_EquationKoeffsTable[n].q, AGA8_EquationKoeffsTable[n].q) *
                      Math.Pow(SumCoeff6 + 1 - AGA8_EquationKoeffsTable[n].f, AGA8_EquationKoeffsTable[n].f) *
                      Math.Pow(SumCoeff10, AGA8_EquationKoeffsTable[n].u)/*SCoeff10 ^ G(n).u*/;
            }
        }

        /// <summary>
        /// Процедура Формулы для расчета плотности
        /// </summary>
        private string Update_B_Km_C1n(double T_K)
        {
            // Applies temperature T (in Kelvin) to the cached composition coefficients: B(T) = Σ
            // k_GBn[n] * T^(-u_n) over 1..13, k_C1n[n] = k_GC1n[n] * T^(-u_n) over 8..53, and
            // their 8..13 subtotal; an exception becomes the returned message, and null means
            // success.
            string rc = null;
            try
            {
                k_B = 0;
                // One loop covers both ranges because rows 8..13 belong to B and to the density
                // terms.
                for (int n = 1; n <= C_AGA8_EquationKoeffsTable_N; n++)
                {
                    double T_K_minus_u = Math.Pow(T_K, -AGA8_EquationKoeffsTable[n].u);
                    // E.g. row 3 (u = 1) contributes k_GBn[3] / T, row 5 (u = -0.5) contributes
                    // k_GBn[5] * sqrt(T).
                    if (n <= 13) // B
                        k_B += k_GBn[n] * T_K_minus_u;

                    // k_C1n[1..7] are never written here and stay 0, which is harmless since
                    // Calculate_Z and Calculate_DeltaDencity only read from index 8.
                    if (n >= 8) // C1n
                        k_C1n[n] = k_GC1n[n] * Math.Pow(T_K, -AGA8_EquationKoeffsTable[n].u); // Tr ^ (- Gn.u);
                }
                k_SumC1n_13 = 0;
                // The 8..13 subtotal is the part of C1n that Calculate_Z subtracts as a linear
                // density term.
                for (int n = 8; n <= 13; n++)
                    k_SumC1n_13 += k_C1n[n];
            }
	        catch (Exception e)
	        {
                rc = e.Message;
	        }
	        return rc;
        }

        /// <summary>
        /// Прежние названия параметров:
        /// SumC1n_13 => k_SumC1n_13*
        /// </summary>
        /// <param name="sumC1n_13"></param>
        /// <param name="density_M"></param>
        /// <returns></returns>
        private double Calculate_Z(double sumC1n_13, double density_M)
        {
            // Evaluates Z at molar density density_M: Z = 1 + B·D - S·ΣC1n(8..13) + Σ(8..53)
            // C1n·(b - c·k·S^k)·S^b·exp(-c·S^k), with reduced density S = D·Km^3; it needs
            // Update_B_Km_C1n to have run for the current temperature.
            double SumCoeffE = 0;
            double SCoeff1;
            // Reduced density; e.g. pure methane at D = 0.04 gives S ≈ 0.04 * 0.0986 ≈ 0.0039.
            double SCoeff2 = density_M * k_Km_pow3;
            for (int n = 8; n <= C_AGA8_EquationKoeffsTable_N; n++)
            {
                // For rows with c = 0 this is 0, so exp(0) = 1 and the bracket reduces to b,
                // leaving a plain power of density.
                SCoeff1 = -AGA8_EquationKoeffsTable[n].c * Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].k);
                SumCoeffE = SumCoeffE + k_C1n[n] * (AGA8_EquationKoeffsTable[n].b + AGA8_EquationKoeffsTable[n].k *
                     SCoeff1) * Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].b) * Math.Exp(SCoeff1);
            }
            // At D = 0 every term except 1 vanishes, so the zero-density limit is Z = 1.
            return 1 + k_B * density_M - SCoeff2 * sumC1n_13 + SumCoeffE;
        }

        /// <summary>
        /// Вычисление ΔD по Z и D (Формула 40)
        /// прежние названия параметров:
        /// m_Dencity_20 => density_M
        /// k_B => sumBTr
        /// k_SumC1n_13 => SumC1n_13
        /// </summary>
        private double Calculate_DeltaDencity(double sumC1n_13, double zPrev, double density_M_Prev, double T_C, double P_MPa)
        {
            // Computes one Newton correction of molar density for P = R·T·D·Z(D): ΔD = (P -
            // R·T·Z·D) / (R·T·d(D·Z)/dD); T_C receives the temperature that
            // Calculate_CompressFactor_Newton passes, which is in Kelvin.
            double SCoeff2 = density_M_Prev * k_Km_pow3; // 'S2'
            double sumD = 0, sumE = 0;
            for (int n = 8; n <= C_AGA8_EquationKoeffsTable_N; n++)
            {
                // sumD rebuilds the exponential sum of Calculate_Z at this density, and sumE holds
                // its derivative with respect to S; the shared pieces are computed once per row.
                double plus1 = -AGA8_EquationKoeffsTable[n].c * Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].k);
                double w2f = k_C1n[n] * Math.Exp(plus1);
                double w6e = Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].k + AGA8_EquationKoeffsTable[n].b - 1);
                double w31f = AGA8_EquationKoeffsTable[n].b + plus1 * AGA8_EquationKoeffsTable[n].k;
                sumD += w2f * w31f * Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].b);
                sumE += w2f *
                        (-AGA8_EquationKoeffsTable[n].c * AGA8_EquationKoeffsTable[n].k * AGA8_EquationKoeffsTable[n].k * w6e +
                        w31f * (AGA8_EquationKoeffsTable[n].b * Math.Pow(SCoeff2, AGA8_EquationKoeffsTable[n].b - 1) - AGA8_EquationKoeffsTable[n].c *
                           AGA8_EquationKoeffsTable[n].k * w6e));
            }

            // 1 + w2_b is d(D·Z)/dD: the B and linear C1n terms double when multiplied by D and
            // differentiated, and D·d/dD of the exponential sum equals S·d/dS because S is
            // proportional to D.
            double w2_b = 2 * (k_B * density_M_Prev - SCoeff2 * sumC1n_13) + sumD + SCoeff2 * sumE;
            // 1000 * P_MPa is the pressure in kPa, so with R = 8.31451 kJ/(kmol·K) the density is
            // in kmol/m³; the numerator is the pressure mismatch at the current density and goes
            // to 0 at convergence.
            return (1000 * P_MPa - 8.31451 * T_C * zPrev * density_M_Prev) / ((8.31451) * T_C * (1 + w2_b));
        }

        /// <summary>
        /// Алгоритм Ньютона вычисления фактора сжимаемости по Т (в Кельвинах) и давлению (в Мпа)
        /// Формула(38)
        /// </summary>
        private double Calculate_CompressFactor_Newton(double T, double P_MPa, ref int passes, out double lastDeltaRatio)
        {
            // Returns Z at temperature T (K) and pressure P_MPa, or NaN when the temperature
            // coefficients fail or the iteration throws; passes is the iteration budget and comes
            // back as what remains, and lastDeltaRatio reports the final relative density step.
            double rc = double.NaN;
            lastDeltaRatio = 0;

            // Rebuilds B and the C1n terms for this temperature, replacing the values left by any
            // previous call.
            string s = Update_B_Km_C1n(T); // Вычисление 'S_K_KM_C1N'
            if (string.IsNullOrEmpty(s))
            {
                try
                {
                    // Starting density estimate; e.g. P = 0.1 MPa and T = 300 K give 900 /
                    // (8.31451 * 300 * 0.722) ≈ 0.50.
                    double ro = 9000 * P_MPa / ((8.31451) * T * (0.22 * P_MPa + 0.7));
                    double dro = 0;
                    bool gas = true;

                    do
                    {
                        // Each pass evaluates Z at the current density, then steps the density by
                        // the Newton correction.
                        double z = Calculate_Z(k_SumC1n_13, ro);
                        dro = Calculate_DeltaDencity(k_SumC1n_13, z, ro, T, P_MPa);
                        ro = ro + dro;
                        lastDeltaRatio = Math.Abs(dro / ro);
                        // Iteration stops once the step is at most 1e-6 of the density; gas true
                        // means keep going.
                        gas = lastDeltaRatio > 1e-6;
                        if (!gas)
                            break;
                    } while (passes-- > 0);

                    // With passes = 1000 the body runs at most 1001 times; if the tolerance is
                    // never reached passes ends at -1 and Z is still evaluated at the last density
                    // rather than reported as NaN.
                    rc = Calculate_Z(k_SumC1n_13, ro);
                }
                catch
                {
                    // Any exception from the iteration yields NaN, which CalculateProperties and
                    // m_Zc checks treat as failure.
                    rc = double.NaN;
                }
            }
            return rc;
        }

        /// <summary>
        /// Вычисление фактора сжимаемости при заданных условиях
        /// </summary>
        public override string CalculateProperties(double T_C, double P_MPa, double H01, ref GasMixPropsResult updatedProps)
        {
            // Fills updatedProps for the given temperature (°C) and pressure (MPa) from the cached
            // composition state and returns null on success or a message; H01 is not used in this
            // calculation.
            string rc = null;
            updatedProps.Clear();
            updatedProps.T_C = T_C;
            updatedProps.P_MPa = P_MPa;
            updatedProps.Density_20C = m_Dencity_20;
            updatedProps.Zc = m_Zc;
            // The equation works in Kelvin, so the range check and Newton call below use T_K.
            double T_K = T_C + C_Temperature_0C_K;

            // Проверка диапазонов приемлимости
            if (!GasMixValues_OK || T_K <= 249 || T_K >= 341 || P_MPa <= 0.09 || P_MPa >= 12.1)
                rc = "Метод расчёта не пригоден для заданных значений";

            // The range message does not stop the calculation: if m_Zc is valid, Z and density are
            // still filled in and the range message is returned with them unless a failure below
            // replaces it; a NaN m_Zc replaces it and skips the calculation.
            if (double.IsNaN(m_Zc))
                rc = "Не удалось вычислить фактор сжимаемости при С.У.";
            else
            {
                // Вычисление фактора сжимаемости
                int passes = 1000;
                double lastDeltaRatio;
                // Uses the coefficients left by the last RecalculateCoeffs_WithGasMix;
                // Update_B_Km_C1n inside replaces the standard-temperature values with this
                // temperature's.
                double z = Calculate_CompressFactor_Newton(T_K, P_MPa, ref passes, out lastDeltaRatio);
                if (double.IsNaN(z) || m_Zc == 0)
                    rc = string.Format("Не удалось вычислить фактор сжимаемости при T={0:N2} °C и P={1:G5} МПа", T_C, P_MPa);
                else
                {
                    updatedProps.Z = z;
                    // Scales the 20 °C density by P/P_std and T_std/T_K and divides by Ksg_20, a
                    // value already on updatedProps; the freshly computed z is stored in Z.
                    updatedProps.Density_Cur = m_Dencity_20 * P_MPa * C_Temperature_Std_K
                        / (C_Pressure_Std_MPa * T_K * updatedProps.Ksg_20);
                }
            }
            return rc;
        }

    }
}
