/*
 * Computes properties of a natural-gas mixture from its molar composition, using a multi-term
 * equation of state driven by the coefficient tables below. SetGasMolarPart checks each
 * component's percentage against that component's own limit and stores it as a fraction in Xsrc.
 * RecalculateCoeffs_WithGasMix then checks the combined limits and the 100% total, computes the
 * molar mass, folds the 16 source components into 12 calculation components in Xcalc, builds the
 * composition-only terms and solves for reduced density at standard conditions.
 * CalculateProperties reuses those cached terms to solve at a requested temperature and pressure,
 * giving density and Z and, on request, the adiabatic index, speed of sound and viscosity. The
 * instance fields are shared state, so RecalculateCoeffs_WithGasMix must run after the last
 * composition change and before CalculateProperties.
 */
using System;


namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Each instance holds one mixture: the coefficient tables are fixed, while the arrays and m_
    /// fields below carry composition-dependent values from RecalculateCoeffs_WithGasMix into
    /// CalculateProperties.
    /// </summary>
    class VK_GOST30319p3_2015 : WorkWithGasMixProps_Common
    {
        /// <summary>
        /// Passed to the base constructor as the method's name.
        /// </summary>
        public const string C_MethodName = "ГОСТ 30319.3-2015";
        private const int Nc = 12;
        /// <summary>
        /// Number of source components; Xsrc and the heat-capacity table are sized 1 + Nsrc so that
        /// indices 1..16 address components directly.
        /// </summary>
        private const int Nsrc = 16;

        /// <summary>
        /// Limits are in percent. SetGasMolarPart compares the incoming percentage against them
        /// directly, while RecalculateCoeffs_WithGasMix and GetGasMixComponent_MinMax multiply by
        /// 0.01 to work in fractions; each printed message rounds them, e.g. 69.99 formatted with
        /// N0 shows as 70.
        /// </summary>
        public const double C_MinMetan_perc = 69.99;
        public const double C_MaxEtan_perc = 10.01;
        public const double C_MaxPropan_perc = 3.501;
        public const double C_MaxButansAll_perc = 1.501;
        public const double C_MaxPentansAll_perc = 0.5001;
        public const double C_MaxGexan_perc = 0.1201;
        public const double C_MaxHelium_perc = 0.5001;
        public const double C_MaxAzot_perc = 20.01;
        public const double C_MaxCO2_perc = 20.01;
        public const double C_MaxHydrogen_perc = 10.01;
        /// <summary>
        /// Shared limit for oxygen, argon, n-heptane and n-octane: per component in
        /// SetGasMolarPart's default branch and for their sum in RecalculateCoeffs_WithGasMix.
        /// </summary>
        public const double C_MaxOther_perc = 0.1501;

        /// <summary>
        /// Xcalc holds the 12 calculation components at indices 1..12 (length C_OxigenIndex = 13),
        /// Xsrc the 16 source fractions at 1..16; index 0 of both is never written and stays 0.
        /// </summary>
        private double[] Xcalc = new double[C_OxigenIndex]; private double[] Xsrc = new double[1 + Nsrc];
        /// <summary>
        /// Mixture molar mass summed over all 16 source components before folding; feeds both
        /// densities, the speed of sound and the viscosity.
        /// </summary>
        private double m_MolarMass;
        /// <summary>
        /// Component molar masses in the same source order as Xsrc, with 0 in slot 0; the viscosity
        /// code reads entries 1..12.
        /// </summary>
        private static readonly double[] S_MolarMass16 = { 0, 16.043, 30.07, 44.097, 58.123, 58.123, 72.15, 72.15, 86.177,
			                                                 28.0135, 44.01, 4.0026, 2.0159, 31.9988, 39.948, 100.204, 114.231};
        
        /// <summary>
        /// Row count of EquationKoeffsTable after its null slot 0; rows 1..18 feed m_Bn and rows
        /// 13..58 feed m_C0n and m_CTAUn.
        /// </summary>
        private const int C_EquationKoeffsTable_N = 58;

        /// <summary>
        /// Per-component parameters for rows 1..12 of GasesCharactersParams; Calculate_p0m_LT
        /// combines E, K, G, Q_, F_, S_ and W_ into mixture sums and pair products.
        /// </summary>
        private class GasCharactersParams
        {
            public readonly double Zc, E, K, G, Q_, F_, S_, W_;
            public GasCharactersParams(double _Zc, double _E, double _K, double _G,
                                       double _Q, double _F, double _S, double _W)
            {
                Zc = _Zc;
                E = _E; K = _K; G = _G;
                Q_ = _Q; F_ = _F; S_ = _S; W_ = _W;
            }
        }
        /// <summary>
        /// Positions in Xsrc and Xcalc; each equals the component's position in m_MyGasComponents
        /// plus one, which is how SetGasMolarPart finds the slot, so both orders must stay in step.
        /// </summary>
        const int C_MetanIndex = 1;
        const int C_EtanIndex = 2;
        const int C_PropanIndex = 3;
        const int C_IButanIndex = 4;
        const int C_NButanIndex = 5;
        const int C_IPentanIndex = 6;
        const int C_NPentanIndex = 7;
        const int C_NGexanIndex = 8;
        const int C_NitrogenIndex = 9;
        const int C_CO2Index = 10;
        const int C_HeliumIndex = 11;
        const int C_HydrogenIndex = 12;
        /// <summary>
        /// Indices 13..16 exist only in Xsrc; RecalculateCoeffs_WithGasMix adds oxygen and argon
        /// into nitrogen and heptane and octane into hexane.
        /// </summary>
        const int C_OxigenIndex = 13;
        const int C_ArgonIndex = 14;
        const int C_NGeptanIndex = 15;
        const int C_NOctanIndex = 16;
        

        /// <summary>
        /// Slot 0 is null and every loop starts at 1. Q_ is nonzero only for carbon dioxide and F_
        /// only for hydrogen, and S_ and W_ are zero for every row, so only those two components
        /// can switch on the q and f factors in Calculate_p0m_LT.
        /// </summary>
        private static readonly GasCharactersParams[] GasesCharactersParams = new GasCharactersParams[]{
            null,
            new GasCharactersParams(     0.9981,    151.3183, 0.4619255, 0, 0, 0, 0, 0),        //1 (a1 средн) - Метан
            new GasCharactersParams(      0.992,    244.1667,     0.5279209, 0.0793, 0, 0, 0, 0),      //2 - Этан
            new GasCharactersParams(      0.9834,   298.1183,   0.583749, 0.141239, 0, 0, 0, 0),      //3 - Пропан
            new GasCharactersParams(      0.971,    324.0689  , 0.6406937, 0.256692, 0, 0, 0, 0),      //4 - И-Бутан
            new GasCharactersParams(      0.9682,   337.6389  , 0.6341423, 0.281835, 0, 0, 0, 0),      //5 - Н-Бутан
            new GasCharactersParams(      0.953,    365.5999  , 0.6738577, 0.332267, 0, 0, 0, 0),      //6 - И-Пентан
            new GasCharactersParams(      0.945,    370.6823  , 0.6798307, 0.366911, 0, 0, 0, 0),      //7 - Н_Пентан
            new GasCharactersParams(      0.919,    402.636293, 0.7175118, 0.289731, 0, 0, 0, 0),      //8 - Гексан
            new GasCharactersParams(       0.9997,   99.73778 , 0.4479153, 0.027815, 0, 0, 0, 0),     //9 (a2) - Азот
            new GasCharactersParams(       0.9947,   241.9606 , 0.4557489, 0.189065, 0.69, 0, 0, 0),  //10 - Углекислый газ
            new GasCharactersParams(       1.0005,    2.610111, 0.3589888, 0, 0, 0, 0, 0),            //11 (a3) - Гелий
            new GasCharactersParams(       1.0006,   26.95794 , 0.3514916, 0.034369, 0, 1.00000, 0, 0)      //12 - Водород
        };

        /// <summary>
        /// Critical temperature, critical density and Pitzer factor per component, read only by
        /// Calculate_Viscosity.
        /// </summary>
        private class CriticalParamsValuesRow
        {
            public readonly double Tкр, Density_кр, Pitzer;
            public CriticalParamsValuesRow(double Tкр, double Density_кр, double Pitzer) { this.Tкр = Tкр; this.Density_кр = Density_кр; this.Pitzer = Pitzer; }
        }

        /// <summary>
        /// Rows 1..12 follow the calculation-component order; slot 0 is null.
        /// </summary>
        private CriticalParamsValuesRow[] CriticalParamsValuesTable = new CriticalParamsValuesRow[] { null,
			                                                                       new CriticalParamsValuesRow(190.564, 162.66, 0.064294),
			                                                                       new CriticalParamsValuesRow(305.32, 206.58, 0.10958),
			                                                                       new CriticalParamsValuesRow(369.825, 220.49, 0.18426),
			                                                                       new CriticalParamsValuesRow(407.85, 224.36, 0.16157),
			                                                                       new CriticalParamsValuesRow(425.16, 227.85, 0.2134),
			                                                                       new CriticalParamsValuesRow(460.39, 236, 0.26196),
			                                                                       new CriticalParamsValuesRow(469.65, 232, 0.29556),
			                                                                       new CriticalParamsValuesRow(507.85, 233.6, 0.29965),
			                                                                       new CriticalParamsValuesRow(126.2, 313.1, 0.013592),
			                                                                       new CriticalParamsValuesRow(304.2, 468, 0.20625),
			                                                                       new CriticalParamsValuesRow(5.19, 69.64, -0.14949),
			                                                                       new CriticalParamsValuesRow(32.938, 31.36, -0.12916)};

        #region BinaryInteractionParams

        /// <summary>
        /// Pair corrections: K and V enter Calculate_p0m_LT as fifth power minus one, G1 scales the
        /// pair G term, and E1 scales the pair energy in m_Bn; a value of 1 leaves the uncorrected
        /// pair value.
        /// </summary>
        private class BinaryInteractionParamsRecord
        {
            public readonly double E1, V, K, G1;
            public BinaryInteractionParamsRecord(double E1, double V, double K, double G1) { this.E1 = E1; this.V = V; this.K = K; this.G1 = G1; }
        }

        private static BinaryInteractionParamsRecord[,] BinaryInteractionParamsTable = MakeBinaryInteractionParamsTable();
        private static BinaryInteractionParamsRecord[,] MakeBinaryInteractionParamsTable()
        {
            // Sized 13 x 13 so that indices 1..12 address components directly; row and column 0
            // stay null.
            BinaryInteractionParamsRecord[,] r = new BinaryInteractionParamsRecord[C_OxigenIndex, C_OxigenIndex];
            // Every pair not listed below, including each component with itself, shares this
            // all-ones record, so (K^5 - 1), (V^5 - 1) and (G1 - 1) vanish and E1 leaves the
            // geometric-mean energy unchanged.
            BinaryInteractionParamsRecord temp = new BinaryInteractionParamsRecord(1, 1, 1, 1);
            for (int i = 1; i <= 12; i++)
                for (int j = 1; j <= 12; j++)
                    r[i, j] = temp;

            // Each assignment fills both [i, j] and [j, i]: Calculate_p0m_LT reads only k < L in
            // its pair sums but walks every ordered p, q when building m_Bn, so the table must be
            // symmetric.
            r[1, 3] = r[3, 1] = new BinaryInteractionParamsRecord(0.994635, 0.990877, 1.007619, 1);    // i = 1 - метан
            r[1, 4] = r[4, 1] = new BinaryInteractionParamsRecord(1.019530, 1, 1, 1);
            r[1, 5] = r[5, 1] = new BinaryInteractionParamsRecord(0.989844, 0.992291, 0.997596, 1);
            r[1, 6] = r[6, 1] = new BinaryInteractionParamsRecord(1.002350, 1, 1, 1);
            r[1, 7] = r[7, 1] = new BinaryInteractionParamsRecord(0.999268, 1.003670, 1.002529, 1);
            r[1, 8] = r[8, 1] = new BinaryInteractionParamsRecord(1.107274, 1.302576, 0.982962, 1);
            r[1, 9] = r[9, 1] = new BinaryInteractionParamsRecord(0.971640, 0.886106, 1.003630, 1);
            r[1, 10] = r[10, 1] = new BinaryInteractionParamsRecord(0.960644, 0.963827, 0.995933, 0.807653);
            r[1, 12] = r[12, 1] = new BinaryInteractionParamsRecord(1.170520, 1.156390, 1.023260, 1.957310);

            r[2, 3] = r[3, 2] = new BinaryInteractionParamsRecord(1.022560, 1.065173, 0.986893, 1);   // i = 2 - этан
            r[2, 4] = r[4, 2] = new BinaryInteractionParamsRecord(1, 1.25, 1, 1);
            r[2, 5] = r[5, 2] = new BinaryInteractionParamsRecord(1.013060, 1.25, 1, 1);
            r[2, 6] = r[6, 2] = new BinaryInteractionParamsRecord(1, 1.25, 1, 1);
            r[2, 7] = r[7, 2] = new BinaryInteractionParamsRecord(1.005320, 1.25, 1, 1);
            r[2, 9] = r[9, 2] = new BinaryInteractionParamsRecord(0.970120, 0.816431, 1.00796, 1);
            r[2, 10] = r[10, 2] = new BinaryInteractionParamsRecord(0.925053, 0.969870, 1.008510, 0.370296);
            r[2, 12] = r[12, 2] = new BinaryInteractionParamsRecord(1.164460, 1.616660, 1.020340, 1);

            r[3, 5] = r[5, 3] = new BinaryInteractionParamsRecord(1.004900, 1, 1, 1);   // i = 3 - пропан
            r[3, 9] = r[9, 3] = new BinaryInteractionParamsRecord(0.945939, 0.915502, 1, 1);
            r[3, 10] = r[10, 3] = new BinaryInteractionParamsRecord(0.960237, 1, 1, 1);
            r[3, 12] = r[12, 3] = new BinaryInteractionParamsRecord(1.034787, 1, 1, 1);

            r[4, 9] = r[9, 4] = new BinaryInteractionParamsRecord(0.946914, 1, 1, 1);  // i = 4 - И-бутан
            r[4, 10] = r[10, 4] = new BinaryInteractionParamsRecord(0.906849, 1, 1, 1);
            r[4, 12] = r[12, 4] = new BinaryInteractionParamsRecord(1.300000, 1, 1, 1);

            r[5, 9] = r[9, 5] = new BinaryInteractionParamsRecord(0.973384, 0.993556, 1, 1);  // i = 5 - Н_бутан
            r[5, 10] = r[10, 5] = new BinaryInteractionParamsRecord(0.897362, 1, 1, 1);
            r[5, 12] = r[12, 5] = new BinaryInteractionParamsRecord(1.300000, 1, 1, 1);

            r[6, 9] = r[9, 6] = new BinaryInteractionParamsRecord(0.959340, 1, 1, 1);    // i = 6 - И_пентан
            r[6, 10] = r[10, 6] = new BinaryInteractionParamsRecord(0.726255, 1, 1, 1);

            r[7, 9] = r[9, 7] = new BinaryInteractionParamsRecord(0.945520, 1, 1, 1);   // i = 7 - N_пентан
            r[7, 10] = r[10, 7] = new BinaryInteractionParamsRecord(0.859764, 1, 1, 1);

            r[8, 10] = r[10, 8] = new BinaryInteractionParamsRecord(0.855134, 1.066638, 0.910183, 1);   // i = 8 - гексан
            r[9, 10] = r[10, 9] = new BinaryInteractionParamsRecord(1.022740, 0.835058, 0.982361, 0.982746);   // i = 9 - азот
            r[9, 12] = r[12, 9] = new BinaryInteractionParamsRecord(1.086320, 0.408838, 1.032270, 1);
            r[10, 12] = r[12, 10] = new BinaryInteractionParamsRecord(1.281790, 1, 1, 1);    // i = 10 - углекислый газ

            return r;
        }

        #endregion

        #region EquationKoeffs

        /// <summary>
        /// One equation term: a is its coefficient, b the power of reduced density, c and k form
        /// the exp(-c·δ^k) factor (c = 0 gives none), u the temperature exponent, and g, q, f, s, w
        /// are 0/1 switches for the mixture factors applied in Calculate_p0m_LT.
        /// </summary>
        private class MyEquationKoeffsRow
        { public readonly double a, b, c, k, u, g, q, f, s, w;
            internal MyEquationKoeffsRow(double a, double b, double c, double k, double u,
                                         double g, double q, double f, double s, double w)
            { this.a = a; this.b = b; this.c = c; this.k = k; this.u = u; this.g = g; this.q = q; this.f = f; this.s = s; this.w = w;}
        }

        /// <summary>
        /// Row 0 is null. Rows 1..12 all have c = 0 and enter only m_Bn; rows 13..18 enter both
        /// m_Bn and m_C0n; rows 19..58 enter only m_C0n.
        /// </summary>
        private static MyEquationKoeffsRow[] EquationKoeffsTable = new MyEquationKoeffsRow[]{ null,
			                                            new MyEquationKoeffsRow(0.15383260    , 1,0,0,     0,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(1.34195300    , 1,0,0,   0.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-2.99858300   , 1,0,0,     1,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.04831228   , 1,0,0,   3.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.3757965     , 1,0,0,  -0.5,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-1.5895750    , 1,0,0,   4.5,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.05358847   , 1,0,0,   0.5,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(0.88659463    , 1,0,0,   7.5,0,0,0,1,0),
			                                            new MyEquationKoeffsRow(-0.71023704   , 1,0,0,   9.5,0,0,0,1,0),
			                                            new MyEquationKoeffsRow(-1.47172200   , 1,0,0,     6,0,0,0,0,1),
			                                            new MyEquationKoeffsRow(1.32185035    , 1,0,0,    12,0,0,0,0,1),
			                                            new MyEquationKoeffsRow(-0.78665925   , 1,0,0,  12.5,0,0,0,0,1),
			                                            new MyEquationKoeffsRow(0.00000000229129,1,1,3.0000, -6,0,0,1,0,0),
			                                            new MyEquationKoeffsRow(0.15767240    , 1,1,2,   2,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.43638640   , 1,1,2,     3,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.04408159   , 1,1,2,     2,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00343388800, 1,1,4,     2,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.03205905    , 1,1,4,    11,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.02487355    , 2,0,0,  -0.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.07332279    , 2,0,0,   0.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00160057300, 2,1,2,     0,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.64247060    , 2,1,2,     4,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.41626010   , 2,1,2,     6,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.06689957000, 2,1,4,    21,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.27917950    , 2,1,4,    23,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.69660510   , 2,1,4,    22,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00286058900, 2,1,4,    -1,0,0,1,0,0),
			                                            new MyEquationKoeffsRow(-0.00809883600, 3,0,0,  -0.5,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(3.15054700    , 3,1,1,     7,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.00722447900 , 3,1,1,    -1,0,0,1,0,0),
			                                            new MyEquationKoeffsRow(-0.70575290   , 3,1,2,     6,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.53497920    , 3,1,2,     4,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.07931491   , 3,1,3,     1,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-1.41846500   , 3,1,3,     9,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.0000000000000000599905, 3,1,4,   -13,0,0,1,0,0),
			                                            new MyEquationKoeffsRow(0.10584020    , 3,1,4,    21,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.03431729    , 3,1,4,     8,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00702284700, 4,0,0,  -0.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.02495587    , 4,0,0,     0,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.04296818    , 4,1,2,     2,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.74654530    , 4,1,2,     7,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.29196130   , 4,1,2,     9,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(7.29461600    , 4,1,4,    22,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-9.93675700   , 4,1,4,    23,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00539980800, 5,0,0,     1,0,0,0,0,0),
                                                        new MyEquationKoeffsRow(-0.24325670   , 5,1,2,     9,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.04987016    , 5,1,2,     3,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(0.00373379700 , 5,1,4,     8,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(1.87495100    , 5,1,4,    23,0,1,0,0,0),
                                                        new MyEquationKoeffsRow(0.00216814400 , 6,0,0,   1.5,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.65871640   , 6,1,2,     5,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.00020551800 , 7,0,0,  -0.5,0,1,0,0,0),
			                                            new MyEquationKoeffsRow(0.00977619500 , 7,1,2,     4,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.02048708   , 8,1,1,     7,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.01557322    , 8,1,2,     3,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.00686241500 , 8,1,2,     0,1,0,0,0,0),
			                                            new MyEquationKoeffsRow(-0.00122675200, 9,1,2,     1,0,0,0,0,0),
			                                            new MyEquationKoeffsRow(0.00285090600 , 9,1,2,     0,0,1,0,0,0)
                                                        };

        #endregion

        #region IzobarCoeffsTable

        /// <summary>
        /// Per-component coefficients of the ideal-gas heat capacity summed in Calculate_CP0R: B0
        /// plus four squared x/sinh x or x/cosh x terms whose arguments are D0, F0, H0 and J0
        /// divided by temperature.
        /// </summary>
        private class IzobarCoeffsRow
        {
            public readonly double B0, C0, D0, E0, F0, G0, H0, I0, J0;

            public IzobarCoeffsRow(double B0, double C0, double D0, double E0, double F0, double G0, double H0, double I0, double J0)
            {
                this.B0 = B0;
                this.C0 = C0;
                this.D0 = D0;
                this.E0 = E0;
                this.F0 = F0;
                this.G0 = G0;
                this.H0 = H0;
                this.I0 = I0;
                this.J0 = J0;
            }

            
            /// <summary>
            /// Rows 13..16 cover the source-only components; argon reuses nitrogen's row and
            /// heptane and octane reuse hexane's, matching how they are folded into Xcalc.
            /// </summary>
            public static IzobarCoeffsRow[] MakeIzobarCoeffsTable()
            {
                IzobarCoeffsRow[] r = new IzobarCoeffsRow[1 + Nsrc];
                r[1] = new IzobarCoeffsRow(4.00088, 0.76315, 820.659, 0.0046, 178.41, 8.74432, 1062.82, -4.46921, 1090.53);
                r[2] = new IzobarCoeffsRow(4.00263, 4.33939, 559.314, 1.23722, 223.284, 13.1974, 1031.38, -6.01989, 1071.29);
                r[3] = new IzobarCoeffsRow(4.02939, 6.60569, 479.856, 3.197, 200.893, 19.1921, 955.312, -8.37267, 1027.29);
                r[4] = new IzobarCoeffsRow(4.06714, 8.97575, 438.27, 5.25156, 198.018, 25.1423, 1905.02, 16.1388, 893.765);
                r[5] = new IzobarCoeffsRow(4.33944, 9.44893, 468.27, 6.89406, 183.636, 24.4618, 1914.1, 14.7824, 903.185);
                r[6] = new IzobarCoeffsRow(4.0, 11.7618, 292.503, 20.1101, 910.237, 33.1688, 1919.37, 0, 0);
                r[7] = new IzobarCoeffsRow(4.0, 8.95043, 178.670, 21.836, 840.538, 33.4032, 1774.25, 0, 0);
                r[8] = new IzobarCoeffsRow(4.0, 11.6977, 182.326, 26.8142, 859.207, 38.6164, 1826.59, 0, 0);
                r[9] = new IzobarCoeffsRow(3.50031, 0.13732, 662.738, -0.14660, 680.562, 0.90066, 1740.06, 0, 0);
                r[10] = new IzobarCoeffsRow(3.50002, 2.04452, 919.306, -1.06044, 865.07, 2.03366, 483.553, 0.01393, 341.109);  //Углекислый газ
                r[11] = new IzobarCoeffsRow(2.5, 0, 0, 0, 0, 0, 0, 0, 0);
                r[12] = new IzobarCoeffsRow(2.47906, 0.95806, 228.734, 0.45444, 326.843, 1.56039, 1651.71, -1.37560, 1671.69);
                r[C_OxigenIndex] = new IzobarCoeffsRow(3.50146, 1.07558, 2235.71, 1.01334, 1116.69, 0, 0, 0, 0);
                r[C_ArgonIndex] = r[9];
                r[C_NGeptanIndex] = r[8];
                r[16] = r[8];
                return r;
            }
        }

        private static IzobarCoeffsRow[] IzobarCoeffsTable = IzobarCoeffsRow.MakeIzobarCoeffsTable();
        #endregion

        #region Viscosity
        /// <summary>
        /// Coefficients of the density-dependent viscosity sum in Calculate_Viscosity: cn
        /// multiplies each term, and rn and tn are the powers applied to its two
        /// composition-adjusted groups. Slot 0 holds NaN and the loops start at lower bound plus
        /// one.
        /// </summary>
        private static readonly double[] S_ViscosityIzb_cn = { double.NaN, 3.06331302, -8.64573627,
			                                                  8.96123185, -3.00860053, 1.27196662, -0.875183697, -0.0577055575, 0.0352272638 };
        private static readonly double[] S_ViscosityIzb_rn = { double.NaN, 1, 1, 1, 1, 2, 2, 3, 5 };
        private static readonly double[] S_ViscosityIzb_tn = { double.NaN, 1, 2, 3, 4, 1, 2, 1, 1 };
        /// <summary>
        /// Base values of the six composition-adjusted parameters; S_ViscConversion_di adds
        /// Xcalc-weighted increments (all zero for methane), so pure methane uses exactly 1, 1, 0,
        /// 1, 0, 1.
        /// </summary>
        private static readonly double[] S_ViscConversion_deltas = { double.NaN, 1, 1, 0, 1, 0, 1 };
        private static double[,] S_ViscConversion_di = {
            { double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN},      //i = 0 не используется
            { double.NaN, 0, 0, 0, 0, 0, 0},      //i = 1 - метан
            { double.NaN, 0.04156931, 0, 0.06408111, 0.04763455, -0.1889656, 0.1533738}, //i = 2 - этан
            { double.NaN, 0.03976538, 0.08375624, 0.174718, 1.250272, -0.5283498, 0.2458511}, //i = 3 - пропан
            { double.NaN, 0.07234927, 0.00943521, -0.03673568, 0.4516722, -0.327268, -0.6135352},
		    { double.NaN, -0.06667775, 0.2100174, 0.06330205, 0.318266, 0.1474434, -1.113935},
		    { double.NaN, 0.02229787, 0.08380246, 0.04639638, -0.1450583, 0.03725585, -0.4106772},
		    { double.NaN, 0, 0.1651156, -0.07126922, 0.06698673, -0.5283166, -0.7803174},
		    { double.NaN, 0.1753529, -0.08018375, -0.03543316, -0.09677546, -0.2015218, -1.206562},
		    { double.NaN, -0.00535269, 0.09101896, 0.015012, 0.2640642, -0.1032012, -0.1078872}, //i = 9 - азот
		    { double.NaN, -0.03468202, 0.1130498, 0.05811886, 0.05767935, -0.1814105, -0.5971794}, //i = 10 - углекислый газ
		    { double.NaN, 0.299249, -0.1490941, -0.1577329, -0.225324, -0.2731058, -0.8827831}, //i = 11 - гелий
		    { double.NaN, -0.03937273, 0.01532106, -0.03423876, -0.1399209, -0.06955475, -1.049055} //i = 12 - водород
	    };

        /// <summary>
        /// Cubic coefficients in T/100 for each component's zero-density viscosity, with columns
        /// 0..3 for powers 0..3; row 0 is NaN.
        /// </summary>
        private static double[,] S_Viscosity0_A = {
            { double.NaN, double.NaN, double.NaN, double.NaN },//i = 0 не используется
		    { -0.838029104, 4.88406903, -0.344504244, 0.0151593109 }, //i = 1 - метан
		    { -1.2192449, 4.05145591, -0.200150993, 0.00662746099 }, //i = 2 - этан
		    { 0.254518256, 2.54779249, 0.0683095277, -0.0114348793 }, //i = 3 - пропан
		    { 1.04273843, 1.69220741, 0.194077419, -0.0159867334 },
		    { -0.524058048, 2.81260308, -0.0496574363, 0 },
		    { 0.550744125, 1.75702204, 0.173363456, -0.0167839786 },
		    { 0.452603096, 1.79775689, 0.157002776, -0.0158057627 },
		    { 0.658064311, 1.50818329, 0.178280027, -0.0161050134 },
		    { -0.279070091, 7.81221301, -0.699863421, 0.0378831186 }, //i = 9 - азот
		    { -0.468233636, 5.37907799, -0.0349633355, -0.0126198032 }, //i = 10 - углекислый газ
		    { 2.95929817, 7.1775132, -0.641191946, 0.0451852767 }, //i = 11 - гелий
		    { 1.42410895, 3.03739469, -0.203048737, 0.0106137856 } //i = 12 - водород
   	    };
        #endregion

        public VK_GOST30319p3_2015() : base(C_MethodName, MetodFeaturesEnum.NoFeatures)
        {
        }

        /// <summary>
        /// Returns the allowed (min, max) molar fraction for a supported component, or null for a
        /// component not in m_MyGasComponents. Methane gets (0.6999, 1.0), the named components get
        /// (0, limit/100), and oxygen, argon, heptane and octane fall through to (0, 0.001501).
        /// </summary>
        public override System.Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
        {
            double min = 0, max = 0;
            if (m_MyGasComponents != null)
                if (Array.IndexOf(m_MyGasComponents, gasId) >= 0)            //проверим, что такой компонент у нас есть
                {
                    // Default for supported components without their own case below.
                    max = C_MaxOther_perc;
                    switch (gasId)
                    {
                        case GasMixComponentsEnum_VK.Метан:
                            min = C_MinMetan_perc;
                            max = 100;
                            break;
                        case GasMixComponentsEnum_VK.Этан:
                            max = C_MaxEtan_perc;
                            break;
                        case GasMixComponentsEnum_VK.Пропан:
                            max = C_MaxPropan_perc;
                            break;
                        case GasMixComponentsEnum_VK.Н_Бутан:
                        case GasMixComponentsEnum_VK.И_Бутан:
                            max = C_MaxButansAll_perc;
                            break;
                        case GasMixComponentsEnum_VK.Н_Пентан:
                        case GasMixComponentsEnum_VK.И_Пентан:
                            max = C_MaxPentansAll_perc;
                            break;
                        case GasMixComponentsEnum_VK.Н_Гексан:
                            max = C_MaxGexan_perc;
                            break;
                        case GasMixComponentsEnum_VK.Гелий:
                            max = C_MaxHelium_perc;
                            break;
                        case GasMixComponentsEnum_VK.Азот:
                            max = C_MaxAzot_perc;
                            break;
                        case GasMixComponentsEnum_VK.ДиоксидУглерода:
                            max = C_MaxCO2_perc;
                            break;
                        case GasMixComponentsEnum_VK.Водород:
                            max = C_MaxHydrogen_perc;
                            break;
                    }
                }

            // Both are zero only when the component was not found, because every supported
            // component receives a nonzero max.
            if (min != 0 || max != 0)
                return new Tuple<double, double>(min * 0.01, max * 0.01);
            else
                return null;
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy; its order defines the Xsrc indices.
        /// </summary>
        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
        {
            return m_MyGasComponents;
        }
        /// <summary>
        /// Filled by the static constructor below, so it is not null once the type is initialised.
        /// </summary>
        static readonly GasMixComponentsEnum_VK[] m_MyGasComponents = null;
       
        /// <summary>
        /// Fixes the source order: Метан through Водород map to Xsrc 1..12, the same order as
        /// Xcalc, then Кислород, Аргон, Н_Гептан and Н_Октан map to 13..16.
        /// </summary>
        static VK_GOST30319p3_2015()
        {
            m_MyGasComponents = new GasMixComponentsEnum_VK[] {
                GasMixComponentsEnum_VK.Метан, GasMixComponentsEnum_VK.Этан, GasMixComponentsEnum_VK.Пропан, GasMixComponentsEnum_VK.И_Бутан, GasMixComponentsEnum_VK.Н_Бутан, GasMixComponentsEnum_VK.И_Пентан, GasMixComponentsEnum_VK.Н_Пентан
                , GasMixComponentsEnum_VK.Н_Гексан, GasMixComponentsEnum_VK.Азот, GasMixComponentsEnum_VK.ДиоксидУглерода, GasMixComponentsEnum_VK.Гелий, GasMixComponentsEnum_VK.Водород, GasMixComponentsEnum_VK.Кислород, GasMixComponentsEnum_VK.Аргон
                , GasMixComponentsEnum_VK.Н_Гептан, GasMixComponentsEnum_VK.Н_Октан
                    };

        }


        /// <summary>
        /// Returns the mixture's ideal-gas isobaric heat capacity in units of the gas constant, as
        /// the Xcalc-weighted sum of each component's row evaluated at 1/tau. Tau is the
        /// temperature in K because m_LT is 1, and components with zero fraction are skipped.
        /// </summary>
        private double Calculate_CP0R(double tau)
        {
            double rez = 0;
            double g1_tau = 1 / tau, d1, f1, h1, j1;
            for (int i = 1; i <= 12; i++)
                if (Xcalc[i] != 0)
                {
                    // x/sinh x is 0/0 when D0 or H0 is zero, so those two are guarded, while
                    // x/cosh x is simply 0 for a zero F0 or J0. Where D0 or H0 is zero, the
                    // matching C0 or G0 is zero too, so the fallback does not change the sum;
                    // helium reduces to B0 = 2.5.
                    d1 = IzobarCoeffsTable[i].D0 == 0 ? 1 : (IzobarCoeffsTable[i].D0 * g1_tau) / Math.Sinh(IzobarCoeffsTable[i].D0 * g1_tau);
                    f1 = (IzobarCoeffsTable[i].F0 * g1_tau) / Math.Cosh(IzobarCoeffsTable[i].F0 * g1_tau);
                    h1 = IzobarCoeffsTable[i].H0 == 0 ? 0 : (IzobarCoeffsTable[i].H0 * g1_tau) / Math.Sinh(IzobarCoeffsTable[i].H0 * g1_tau);
                    j1 = (IzobarCoeffsTable[i].J0 * g1_tau) / Math.Cosh(IzobarCoeffsTable[i].J0 * g1_tau);

                    rez += Xcalc[i] *
                        (IzobarCoeffsTable[i].B0 + IzobarCoeffsTable[i].C0 * d1 * d1
                                                 + IzobarCoeffsTable[i].E0 * f1 * f1
                                                 + IzobarCoeffsTable[i].G0 * h1 * h1
                                                 + IzobarCoeffsTable[i].I0 * j1 * j1);
                }
            return rez;
        }

        /// <summary>
        /// Validates the stored composition as a whole and, if it passes, rebuilds every
        /// composition-dependent value and the standard-condition results. Returns null on success
        /// or the messages joined with CR LF on failure; the result is also cached in
        /// m_RecalculateCoeffsResult.
        /// </summary>
        public override string RecalculateCoeffs_WithGasMix()
        {
            string ret = null;
            // Cleared first, and m_Zc and m_Dencity_20 are set to NaN, so a failed recalculation
            // never leaves results from an earlier composition; CalculateProperties tests these
            // values.
            GasMixValues_OK = false;
            m_Zc = m_Dencity_20 = double.NaN;
            double
                C4 = Xsrc[C_NButanIndex] + Xsrc[C_IButanIndex],
                C5 = Xsrc[C_NPentanIndex] + Xsrc[C_IPentanIndex];

            // Sum over all 16 source fractions, checked below to lie strictly between 0.9999 and
            // 1.0001.
            double Sum_ = 0;
            for (int i = 1; i <= 16; i++) Sum_ += Xsrc[i];

            string serrs = string.Empty;
            // Fractions are compared against the percent limits times 0.01 with >=, so a butane
            // sum of 0.015 passes while 0.01501 fails.
            if (C4 >= C_MaxButansAll_perc * 0.01)
                serrs += string.Format("Молярная доля бутанов не должна превышать {0:N1}%", C_MaxButansAll_perc);
            if (C5 >= C_MaxPentansAll_perc * 0.01)
            {
                if (serrs.Length != 0) serrs += "\r\n";
                serrs += string.Format("Молярная доля пентанов не должна превышать {0:N1}%", C_MaxPentansAll_perc);
            }
            // Oxygen, argon, heptane and octane share one combined limit of 0.001501.
            double CC = Xsrc[C_NGeptanIndex] + Xsrc[C_NOctanIndex]
                        + Xsrc[C_ArgonIndex] + Xsrc[C_OxigenIndex];
            if (CC >= C_MaxOther_perc * 0.01)
            {
                if (serrs.Length != 0) serrs += "\r\n";
                serrs += string.Format("Сумма молярных долей кислорода, аргона, гептана и октана не должна превышать {0:N2}%", C_MaxOther_perc);
            }

            // Both ends are exclusive: a sum of 0.99995 passes, while exactly 0.9999 is rejected
            // and reported as 99.990%.
            if (Sum_ <= 0.9999 || Sum_ >= 1.0001)
            {
                if (serrs.Length != 0) serrs += "\r\n";
                serrs = serrs + "Сумма молярных долей (" + (Sum_ * 100).ToString("N3") + "%) компонент " +
                    "газовой смеси должна быть равна 100.000%";
            }

            if (serrs.Length == 0)
            {
                // Uses the source components with their own molar masses, so the folding below
                // does not change it; pure methane gives 16.043.
                m_MolarMass = 0;
                for (int i = 1; i <= 16; i++)
                    m_MolarMass += Xsrc[i] * S_MolarMass16[i];

                // All twelve Xcalc entries are overwritten, so nothing from an earlier mixture
                // survives. The source-only components are then folded in: nitrogen 0.05 with
                // oxygen 0.0005 and argon 0.0005 gives Xcalc[9] = 0.051.
                for (int i = 1; i <= 12; i++) Xcalc[i] = Xsrc[i];
                Xcalc[C_NitrogenIndex] += Xsrc[C_OxigenIndex]
                    + Xsrc[C_ArgonIndex];
                Xcalc[C_NGexanIndex] += Xsrc[C_NGeptanIndex]
                    + Xsrc[C_NOctanIndex];

                // Must run before the density solve, because it sets m_Kx_m3, m_p0m, m_V, m_C0n
                // and m_Bn, which Calculate_ATau and Calculate_A0 read.
                Calculate_p0m_LT();
                double SpecDenc, A0, A1, Tau;
                SpecDenc = Calculate_SpecDencity_Iterations(C_Temperature_Std_K, C_Pressure_Std_MPa, out A0, out A1, out Tau);
                if (double.IsNaN(SpecDenc)) ret = "Не удалось выполнить расчёт приведённой плотности";
                else
                {
                    // Reduced density times m_Kx_m3 is the molar density 1000·P/(R·T·Z) implied by
                    // the solver, and multiplying by the molar mass gives the mass density.
                    m_Dencity_20 = m_MolarMass * SpecDenc * m_Kx_m3;
                    // Compressibility factor at standard conditions, taken as 1 + A0 from the
                    // converged solution.
                    m_Zc = 1 + A0;

                    GasMixValues_OK = true;
                }
            }
            else
                ret = serrs;

            m_RecalculateCoeffsResult = ret;

            return ret;
        }

        /// <summary>
        /// m_Kx_m3 = (mixture K^5)^-0.6, that is 1/K³, and converts reduced density to molar
        /// density; m_p0m = 0.001·R·m_Kx_m3·m_LT is the scale that turns P in MPa into the reduced
        /// pressure used by the solver.
        /// </summary>
        private double m_p0m, m_Kx_m3;
        /// <summary>
        /// Temperature scale fixed at 1, so tau equals the absolute temperature throughout.
        /// </summary>
        private readonly double m_LT = 1;

        /// <summary>
        /// Indices 1..18 hold the pair-summed per-row terms built in Calculate_p0m_LT.
        /// </summary>
        private double[] m_Bn = new double[18 + 1];        //+1 для n = 1

        /// <summary>
        /// Appears as (0.1·E)^u in m_Bn and as (0.1·tau)^-u in Calculate_A0 and Calculate_A2A3; the
        /// two factors cancel to (E/tau)^u.
        /// </summary>
        private readonly double m_KEu = 0.1;
        /// <summary>
        /// Composition-only parts of rows 13..58, which Calculate_ATau multiplies by (m_V/tau)^u
        /// into m_CTAUn. Entries 1..12 of m_CTAUn stay 0, so the "- m_CTAUn[i]" in the b-term sums
        /// has no effect for those rows.
        /// </summary>
        private double[] m_C0n = new double[C_EquationKoeffsTable_N + 1];
        private double[] m_CTAUn = new double[C_EquationKoeffsTable_N + 1];
        /// <summary>
        /// Mixture energy parameter: (Σx·E^2.5)² plus twice the pair corrections, raised to 0.2.
        /// </summary>
        private double m_V;

        /// <summary>
        /// Checks one component's percentage against its own limit and, if it passes, stores
        /// value/100 in that component's Xsrc slot. Returns the message, or null on success; a
        /// rejected value leaves Xsrc unchanged. Combined limits and the 100% total are checked
        /// only in RecalculateCoeffs_WithGasMix.
        /// </summary>
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate)
        {
            string ret = null;

            switch (component)
            {
                case GasMixComponentsEnum_VK.Метан:
                    // Methane has only a lower bound here; values below 69.99 are rejected.
                    if (value < C_MinMetan_perc)
                        ret = string.Format("Молярная доля компонента '{0}' должна быть не менее {1:N0}%",
                                                    GetGasComponentNameById(component), C_MinMetan_perc);
                    break;

                case GasMixComponentsEnum_VK.Этан:
                    if (value > C_MaxEtan_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                                                    GetGasComponentNameById(component), C_MaxEtan_perc);
                    break;
                case GasMixComponentsEnum_VK.Пропан:
                    if (value > C_MaxPropan_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N1}%",
                                                    GetGasComponentNameById(component), C_MaxPropan_perc);
                    break;
                // Each butane alone is checked against the total butane limit; the sum of both is
                // checked during recalculation. Pentanes are handled the same way.
                case GasMixComponentsEnum_VK.Н_Бутан:
                case GasMixComponentsEnum_VK.И_Бутан:
                    if (value > C_MaxButansAll_perc)
                        ret = string.Format("Молярная доля бутанов не должна превышать {0:N1}%", C_MaxButansAll_perc);
                    break;
                case GasMixComponentsEnum_VK.Н_Пентан:
                case GasMixComponentsEnum_VK.И_Пентан:
                    if (value > C_MaxPentansAll_perc)
                        ret = string.Format("Молярная доля пентанов не должна превышать {0:N1}%", C_MaxPentansAll_perc);
                    break;
                case GasMixComponentsEnum_VK.Н_Гексан:
                    if (value > C_MaxGexan_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N2}%",
                                                           GetGasComponentNameById(component), C_MaxGexan_perc);
                    break;

                case GasMixComponentsEnum_VK.Гелий:
                    if (value > C_MaxHelium_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N1}%",
                                                      GetGasComponentNameById(component), C_MaxHelium_perc);
                    break;
                case GasMixComponentsEnum_VK.Азот:
                    if (value > C_MaxAzot_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                                                     GetGasComponentNameById(component), C_MaxAzot_perc);
                    break;
                case GasMixComponentsEnum_VK.ДиоксидУглерода:
                    if (value > C_MaxCO2_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                                                     GetGasComponentNameById(component), C_MaxCO2_perc);
                    break;
                case GasMixComponentsEnum_VK.Водород:
                    if (value > C_MaxHydrogen_perc)
                        ret = string.Format("Молярная доля компонента '{0}' не должна превышать {1:N0}%",
                                                     GetGasComponentNameById(component), C_MaxHydrogen_perc);
                    break;


                // Oxygen, argon, heptane, octane and any other component land here, with the
                // shared minor-component limit.
                default:
                    if (value > C_MaxOther_perc)
                        ret = string.Format("Молярная доля неосновного компонента '{0}' не должна превышать {1:N2}%",
                                                     GetGasComponentNameById(component), C_MaxOther_perc);
                    break;
            }

            if (string.IsNullOrEmpty(ret))
            {
                int indx = 0;
                if (m_MyGasComponents == null)
                    GetRequiredGasCmps();
                // IndexOf + 1 gives the 1-based Xsrc slot; for a component not in the list it
                // yields 0, so the value is not stored and no message is returned.
                indx = Array.IndexOf(m_MyGasComponents, component) + 1;
                if (indx > 0)
                    Xsrc[indx] = value / 100;

                // Without recalculation, Xsrc changes but m_Zc, m_Dencity_20 and GasMixValues_OK
                // keep the values from the last RecalculateCoeffs_WithGasMix, so the caller must
                // recalculate before CalculateProperties.
                if (needRecalculate)
                    m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
            }

            return ret;
        }


        /// <summary>
        /// Builds the composition-only terms from Xcalc: sums over single components and over
        /// unordered pairs (k &lt; L), then m_Kx_m3, m_p0m, m_V, m_C0n for rows 13..58 and m_Bn for
        /// rows 1..18. Must be rerun whenever Xcalc changes.
        /// </summary>
        private void Calculate_p0m_LT()
        {
            double temp1 = 0, temp2 = 0, temp3 = 0, temp4 = 0, temp5 = 0, temp6 = 0, temp7 = 0;
            double temp1a, temp2a, koef;
            for (int i = 1; i <= 12; i++)
            {
                // temp1 and temp5 are Σx·K^2.5 and Σx·E^2.5, temp3 is Σx·Q_, temp4 is Σx²·F_, and
                // temp7 starts as Σx·G before gaining pair corrections below.
                temp1 += Xcalc[i] * Math.Pow(GasesCharactersParams[i].K, 2.5);
                temp3 += Xcalc[i] * GasesCharactersParams[i].Q_;
                temp4 += Xcalc[i] * Xcalc[i] * GasesCharactersParams[i].F_;
                temp5 += Xcalc[i] * Math.Pow(GasesCharactersParams[i].E, 2.5);
                temp7 += Xcalc[i] * GasesCharactersParams[i].G;
            }

            // Visits each unordered pair once; the factor 2 for the K and V pair sums is applied
            // after the loop, while the G pair term uses G_k + G_L instead.
            for (int k = 1; k < 12; k++)
                for (int L = k + 1; L <= 12; L++)
                {
                    temp2 += Xcalc[k] * Xcalc[L] *
                        (Math.Pow(BinaryInteractionParamsTable[k, L].K, 5) - 1) *
                        Math.Pow(GasesCharactersParams[k].K * GasesCharactersParams[L].K, 2.5);
                    temp6 += Xcalc[k] * Xcalc[L] *
                        (Math.Pow(BinaryInteractionParamsTable[k, L].V, 5) - 1) *
                        Math.Pow(GasesCharactersParams[k].E * GasesCharactersParams[L].E, 2.5);
                    temp7 += Xcalc[k] * Xcalc[L] * (BinaryInteractionParamsTable[k, L].G1 - 1) *
                        (GasesCharactersParams[k].G + GasesCharactersParams[L].G);
                }

            // temp1a is the mixture K^5, so m_Kx_m3 = (K^5)^-0.6 = K^-3.
            temp1a = temp1 * temp1 + 2 * temp2;
            temp2a = temp3 * temp3 + 1;
            koef = temp4 + 1;
            m_Kx_m3 = Math.Pow(temp1a, -0.6);
            // With m_LT = 1 this is 0.001·R·m_Kx_m3.
            m_p0m = 0.001 * m_Kx_m3 * 8.31451 * m_LT;
            m_V = Math.Pow(temp5 * temp5 + 2 * temp6, 0.2);

            //посчитаем C0n(Xcalc)
            for (int i = 1; i <= C_EquationKoeffsTable_N; i++)
            {
                // Each Math.Pow(X + 1 - flag, flag) acts as a switch: flag 0 gives 1 and flag 1
                // gives X, here the mixture G (temp7), Q² (temp3²) or F (temp4). A row with g = 1
                // and q = f = 0 yields a·temp7.
                if (i >= 13)
                    m_C0n[i] = Math.Pow(temp7 + 1 - EquationKoeffsTable[i].g, EquationKoeffsTable[i].g)
                                     * Math.Pow(temp2a - EquationKoeffsTable[i].q, EquationKoeffsTable[i].q)
                                     * Math.Pow(koef - EquationKoeffsTable[i].f, EquationKoeffsTable[i].f)
                                     * EquationKoeffsTable[i].a;
                // Rows 1..18 also get a pair-summed term. Here p and q run over all ordered pairs,
                // including p = q, so each unlike pair is counted twice.
                if (i < 19)
                {
                    double Bn_temp = 0, E1p_E1q, KS, HB;
                    for (int p = 1; p <= 12; p++)
                        for (int q = 1; q <= 12; q++)
                        {
                            // Same switch pattern applied to pair values: G1·(G_p + G_q)/2,
                            // Q_p·Q_q, √(F_p·F_q), S_p·S_q and W_p·W_q. Because S_ and W_ are zero
                            // for every component, rows 8..12, whose s or w flag is 1, end with
                            // m_Bn = 0.
                            HB = Math.Pow(0.5 * BinaryInteractionParamsTable[p, q].G1 * (GasesCharactersParams[p].G + GasesCharactersParams[q].G) + 1 - EquationKoeffsTable[i].g, EquationKoeffsTable[i].g)
                               * Math.Pow(GasesCharactersParams[p].Q_ * GasesCharactersParams[q].Q_ + 1 - EquationKoeffsTable[i].q, EquationKoeffsTable[i].q)
                               * Math.Pow(Math.Sqrt(GasesCharactersParams[p].F_ * GasesCharactersParams[q].F_) + 1 - EquationKoeffsTable[i].f, EquationKoeffsTable[i].f)
                               * Math.Pow(GasesCharactersParams[p].S_ * GasesCharactersParams[q].S_ + 1 - EquationKoeffsTable[i].s, EquationKoeffsTable[i].s)
                               * Math.Pow(GasesCharactersParams[p].W_ * GasesCharactersParams[q].W_ + 1 - EquationKoeffsTable[i].w, EquationKoeffsTable[i].w)
                                  ;
                            // Pair energy: E1 times the geometric mean of the two E values, later
                            // scaled by m_KEu and raised to u.
                            E1p_E1q = BinaryInteractionParamsTable[p, q].E1 * Math.Sqrt(GasesCharactersParams[p].E * GasesCharactersParams[q].E);
                            KS = Xcalc[p] * Xcalc[q] * HB * Math.Pow(E1p_E1q * m_KEu, EquationKoeffsTable[i].u) * Math.Pow(GasesCharactersParams[p].K * GasesCharactersParams[q].K, 1.5);
                            Bn_temp += KS;
                        }
                    // Scaled by m_Kx_m3 and by the row coefficient a.
                    m_Bn[i] = Bn_temp * m_Kx_m3 * EquationKoeffsTable[i].a;
                }
            }
        }


        /// <summary>
        /// Temperature-dependent parts of rows 13..58 at the given tau. Must be called after
        /// Calculate_p0m_LT and before Calculate_A0 or Calculate_A2A3 at the same tau, because both
        /// read m_CTAUn.
        /// </summary>
        private void Calculate_ATau(double tau)
        {
            for (int i = 13; i <= C_EquationKoeffsTable_N; i++)
                m_CTAUn[i] = m_C0n[i] * Math.Pow(m_V / tau, EquationKoeffsTable[i].u);
        }


        /// <summary>
        /// For reduced density δ and temperature tau, A0 is Z - 1 and 1 + A1 is the δ-derivative of
        /// δ·(1 + A0). Rows 1..18 contribute b·δ^b·(m_Bn·(0.1·tau)^-u - m_CTAUn), and rows 13..58
        /// add δ^b·m_CTAUn·exp(-c·δ^k)·(b - c·k·δ^k).
        /// </summary>
        private void Calculate_A0(double SpecDenc, double tau, out double A0, out double A1)
        {
            A0 = 0;
            A1 = 0;
            double temp, temp3;
            for (int i = 1; i <= C_EquationKoeffsTable_N; i++)
            {
                temp = Math.Pow(SpecDenc, EquationKoeffsTable[i].b);
                if (i <= 18)
                {
                    double temp2 = temp * EquationKoeffsTable[i].b * (m_Bn[i] * Math.Pow(m_KEu * tau, -EquationKoeffsTable[i].u)
                                                                           - m_CTAUn[i]);
                    A0 += temp2;
                    // For δ·(b·δ^b·X), the δ-derivative is (b + 1)·b·δ^b·X, which is this term
                    // times b + 1.
                    A1 += temp2 * (EquationKoeffsTable[i].b + 1);
                }
                if (i >= 13)
                {
                    temp3 = -EquationKoeffsTable[i].c * Math.Pow(SpecDenc, EquationKoeffsTable[i].k);
                    double temp4 = temp * m_CTAUn[i] * Math.Exp(temp3);
                    A0 += temp4 * (EquationKoeffsTable[i].b + temp3 * EquationKoeffsTable[i].k);

                    // Product rule on δ^(b+1)·exp(temp3)·(b + k·temp3), with dtemp3/dδ =
                    // k·temp3/δ, gives (b + k·temp3)(b + k·temp3 + 1) + k²·temp3.
                    A1 += temp4 * ((EquationKoeffsTable[i].b + temp3 * EquationKoeffsTable[i].k) * (EquationKoeffsTable[i].b + temp3 * EquationKoeffsTable[i].k + 1) +
                                    temp3 * EquationKoeffsTable[i].k * EquationKoeffsTable[i].k);
                }
            }
        }


        /// <summary>
        /// Temperature counterparts of Calculate_A0. Every term is multiplied by (1 - u), and
        /// because each term scales as tau^-u, 1 + A2 is the tau-derivative of tau·(1 + A0). A3
        /// weights the same terms by u·(1 - u), without the b and (b - c·k·δ^k) factors, and
        /// CalculateProperties combines both with A1 and Cp0r.
        /// </summary>
        private void Calculate_A2A3(double SpecDenc, double tau, out double A2, out double A3)
        {
            A2 = 0;
            A3 = 0;
            double temp;
            for (int i = 1; i <= C_EquationKoeffsTable_N; i++)
            {
                temp = Math.Pow(SpecDenc, EquationKoeffsTable[i].b) * (1 - EquationKoeffsTable[i].u);
                if (i <= 18)
                {
                    double temp2 = temp * (m_Bn[i] * Math.Pow(m_KEu * tau, -EquationKoeffsTable[i].u) - m_CTAUn[i]);
                    A2 += EquationKoeffsTable[i].b * temp2;
                    A3 += EquationKoeffsTable[i].u * temp2;
                }
                if (i >= 13)
                {
                    double temp3 = -EquationKoeffsTable[i].c * Math.Pow(SpecDenc, EquationKoeffsTable[i].k);
                    double temp4 = temp * m_CTAUn[i] * Math.Exp(temp3);
                    A2 += temp4 * (EquationKoeffsTable[i].b + temp3 * EquationKoeffsTable[i].k);
                    A3 += temp4 * EquationKoeffsTable[i].u;
                }
            }
        }

        //для реальных газовых смесей
        private double Calculate_SpecDencity_Iterations(double T, double P_MPa, out double A0, out double A1, out double tau)
        {
            // Solves δ·tau·(1 + A0(δ)) = P/m_p0m for reduced density by Newton steps from the
            // ideal-gas guess, stopping when the relative pressure residual falls below 1e-6.
            // Returns NaN, with A0 and A1 set to NaN, if about 1000 steps do not converge; an
            // exception also yields NaN. Tau is handed back for the later Calculate_A2A3 and
            // Calculate_CP0R calls.
            A0 = A1 = double.NaN;
            double SpecDenc = 0, p_ = P_MPa / m_p0m;
            tau = T / m_LT;

            try
            {
                // m_CTAUn must match this tau before the first Calculate_A0 call.
                Calculate_ATau(tau);
                // With A0 = 0 the equation gives δ = P/(m_p0m·T) = 1000·P/(m_Kx_m3·R·T), the
                // ideal-gas reduced density.
                SpecDenc = (1000 * P_MPa) / (m_Kx_m3 * 8.31451 * T);
                double DenForCompr = 0;
                Calculate_A0(SpecDenc, tau, out A0, out A1);
                int N2 = 1000;
                do
                {
                    // Newton correction: the residual p_ - δ·tau·(1 + A0) divided by the slope
                    // tau·(1 + A1), with both divided through by tau.
                    DenForCompr = (p_ / tau - SpecDenc * (1 + A0)) / (1 + A1);
                    SpecDenc = SpecDenc + DenForCompr;
                    Calculate_A0(SpecDenc, tau, out A0, out A1);
                } while (((Math.Abs((SpecDenc * tau * (1 + A0) - p_) / p_) >= 0.000001) && (N2-- > 0)));

                // N2 is decremented only while the residual is still too large, so it reaches zero
                // or below only after about 1000 corrections; the result is then replaced by NaN.
                if (N2 <= 0)
                {
                    SpecDenc = A0 = A1 = double.NaN;
                }
            }
            catch { SpecDenc = double.NaN; }

            return SpecDenc;
        }

        /// <summary>
        /// Zero-density viscosity of calculation component i, the cubic in t = T/100 from
        /// S_Viscosity0_A. For methane at 300 K, t = 3 gives -0.83803 + 14.65221 - 3.10054 +
        /// 0.40930 ≈ 11.123.
        /// </summary>
        private double Calculate_Viscosity_0(int i, double T)
        {
            T /= 100;
            double tempx = 0, tempEnd = 1;
            for (int j = 0; j <= 3; j++)
            {
                tempx += S_Viscosity0_A[i, j] * tempEnd;
                tempEnd *= T;
            }
            return tempx;
        }

        /// <summary>
        /// Mixture viscosity at temperature T in K and the given molar density. It is a
        /// zero-density mixture value plus a density-dependent excess term built from
        /// pseudo-critical mixture values.
        /// </summary>
        private double Calculate_Viscosity(double T, double molar_dencity)
        {
            double rez = 0, tempx1x;
            double rezx1 = 0, tempendip, temppitzer;
            for (int i = 1; i <= 12; i++)
                for (int k = 1; k <= 12; k++)
                {
                    // Pair term (v_i^(1/3) + v_k^(1/3))³ with v = M/ρcrit, summed over all ordered
                    // pairs and weighted by x_i·x_k; the same weights times √(Tc_i·Tc_k) build the
                    // temperature sum.
                    tempx1x = (Math.Pow(S_MolarMass16[i] / CriticalParamsValuesTable[i].Density_кр, 0.3333333333333333) + Math.Pow(S_MolarMass16[k] / CriticalParamsValuesTable[k].Density_кр, 0.3333333333333333));
                    tempx1x = Xcalc[i] * Xcalc[k] * tempx1x * tempx1x * tempx1x;
                    rezx1 += tempx1x;
                    rez += tempx1x * Math.Sqrt(CriticalParamsValuesTable[i].Tкр * CriticalParamsValuesTable[k].Tкр);
                }
            // For a pure component the pair sum is 8·v, so rezx1 becomes 1/v = ρcrit/M and rez
            // becomes Tc. Pure methane gives 162.66/16.043 ≈ 10.139 and 190.564 K.
            rezx1 = 1 / (0.125 * rezx1);                                        //cicbs3
            rez = 0.125 * rezx1 * rez;                             //cs12ct

            // Density and temperature reduced by those pseudo-critical values.
            double cs1crt = molar_dencity / rezx1;
            double t1rt = T / rez;

            temppitzer = 0;
            for (int i = 1; i <= 12; i++)
                temppitzer += Xcalc[i] * CriticalParamsValuesTable[i].Pitzer;

            // Has the form R·ρc·Tc·Zc, with R = 0.00831451 and Zc estimated as 0.291 - 0.08·ω from
            // the fraction-weighted Pitzer factor ω.
            double tempk1 = 0.00831451 * rezx1 * rez * (0.291 - 0.08 * temppitzer);
            double tempix1 = 0;
            for (int i = 1; i <= 12; i++)
            {
                // temppitzer is reused here as the denominator Σ_j x_j·[1 +
                // √(μ_i/μ_j)·(M_j/M_i)^¼]² / √(8·(1 + M_i/M_j)). The j = i term is 4/4 = 1, so for
                // a pure gas tempix1 equals that gas's μ_i.
                temppitzer = 0;
                tempx1x = Calculate_Viscosity_0(i, T);

                for (int j = 1; j <= 12; j++)
                {
                    tempendip = 1 + Math.Sqrt(tempx1x / Calculate_Viscosity_0(j, T))
                                  * Math.Pow(S_MolarMass16[j] / S_MolarMass16[i], 0.25);
                    temppitzer += Xcalc[j] * tempendip * tempendip
                                    / Math.Sqrt(8 * (1 + S_MolarMass16[i] / S_MolarMass16[j]));
                }
                tempix1 += Xcalc[i] * tempx1x / temppitzer;
            }

            // Slots 1..6 receive the base values plus the Xcalc-weighted increments.
            double[] tempi1rt = new double[6 + 1];

            for (int i = S_ViscConversion_deltas.GetLowerBound(0) + 1; i <= S_ViscConversion_deltas.GetUpperBound(0); i++)
            {
                tempi1rt[i] = S_ViscConversion_deltas[i];
                for (int j = 1; j <= 12; j++)
                    tempi1rt[i] += Xcalc[j] * S_ViscConversion_di[j, i];
            }

            double c_sum = 0;


            // Sums cn·A^rn·B^-tn over eight terms, where A = p1·δr^p2·Tr^p3 and B = p4·δr^p5·Tr^p6
            // come from the adjusted parameters. For pure methane A = δr and B = Tr.
            for (int i = (S_ViscosityIzb_cn.GetLowerBound(0) + 1); i <= S_ViscosityIzb_cn.GetUpperBound(0); i++)
            {
                double temp_ = tempi1rt[1] * Math.Pow(cs1crt, tempi1rt[2]) * Math.Pow(t1rt, tempi1rt[3]),
                       temp2_ = tempi1rt[4] * Math.Pow(cs1crt, tempi1rt[5]) * Math.Pow(t1rt, tempi1rt[6]);

                c_sum += S_ViscosityIzb_cn[i] * Math.Pow(temp_, S_ViscosityIzb_rn[i])
                            * Math.Pow(temp2_, -S_ViscosityIzb_tn[i]);
            }

            // Adds to the zero-density part the excess sum scaled by
            // 2.63094·√M·tempk1^(2/3)/Tc^(1/6), where Tc is the pseudo-critical temperature rez.
            return tempix1 + 2.63094 * Math.Sqrt(m_MolarMass) * Math.Pow(tempk1, 0.6666666666666666)
                     / Math.Pow(rez, 0.16666666666666666) * c_sum;
        }


        /// <summary>
        /// Fills updatedProps for T_C in °C and P_MPa, using the composition terms from the last
        /// successful RecalculateCoeffs_WithGasMix. Returns null on success or a message; the
        /// standard density and Zc are copied in either case.
        /// </summary>
        public override string CalculateProperties(double T_C, double P_MPa, double H01, ref GasMixPropsResult updatedProps)
        {
            string ret = null;

            updatedProps.Clear();

            updatedProps.T_C = T_C; updatedProps.P_MPa = P_MPa; updatedProps.Density_20C = m_Dencity_20;
            updatedProps.Zc = m_Zc;

            // Converted to kelvin with the base-class offset; tau inside the solver equals this T.
            double T = T_C + C_Temperature_0C_K;
            // This message, also raised when the mixture was not validated, does not stop the
            // calculation below. On success the properties are filled and the message is still
            // returned, and a later failure message replaces it.
            if (!GasMixValues_OK || !(0.090 < P_MPa && P_MPa < 30.1) || !(249 < T && T < 351))
                ret = "Метод расчёта не пригоден для заданных значений";

            // m_Zc is NaN after a failed recalculation, and this check overrides the range
            // message.
            if (double.IsNaN(m_Zc))
                ret = "Не удалось вычислить коэффициент сжимаемости при С.У.";
            else
            {

                double A0, A1, tau;
                double Specdency = Calculate_SpecDencity_Iterations(T, P_MPa, out A0, out A1, out tau);
                if (double.IsNaN(Specdency))
                    ret = "Не удалось выполнить расчёт приведённой плотности";
                else
                {
                    // Same conversion as the standard density: molar mass × reduced density ×
                    // m_Kx_m3.
                    updatedProps.Density_Cur = this.m_MolarMass * Specdency * m_Kx_m3;
                    double Z = 1 + A0;
                    updatedProps.Z = Z;

                    // Runs only when the caller asks for all properties; the solve above has left
                    // m_CTAUn at this tau, which Calculate_A2A3 needs.
                    if (updatedProps.CalculateAllProps)
                    {
                        double A2, A3;
                        Calculate_A2A3(Specdency, tau, out A2, out A3);

                        double Cp0r = Calculate_CP0R(tau);
                        // Cp_Cv equals Z times the adiabatic index, hence the division by Z below.
                        // For an ideal gas with all A terms at 0 it is Cp0r/(Cp0r - 1), e.g.
                        // 2.5/1.5 ≈ 1.667 for Cp0r = 2.5.
                        double Cp_Cv = 1 + A1 + (1 + A2) * (1 + A2) / (Cp0r - 1 + A3);
                        updatedProps.Adiabat = Cp_Cv / Z;
                        // Uses 8314.51, the gas constant per kmol, with M per kmol; Cp_Cv = 1.667,
                        // T = 300 and M = 4.0026 give about 1019.
                        updatedProps.SpeedOfSound = Math.Sqrt(8314.51 * T * Cp_Cv / m_MolarMass);

                        // Passes the molar density Density_Cur / M, which equals m_Kx_m3 times the
                        // reduced density.
                        updatedProps.Viscosity = Calculate_Viscosity(T, updatedProps.Density_Cur / this.m_MolarMass);

                    }
                }
            }

            return ret;
        }
    }
}
