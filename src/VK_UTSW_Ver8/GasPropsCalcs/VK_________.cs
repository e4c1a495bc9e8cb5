/*
 * Computes the compressibility factor, molar density, density, adiabatic index and speed of sound
 * of a gas mixture from its molar composition, using generalized coefficients C_kl that depend on
 * a mixture Pitzer factor and on reduced density and temperature. SetGasMolarPart checks and
 * stores each component in percent. RecalculateCoeffs_WithGasMix folds the stored components onto
 * eight main components, checks the sums, and derives the pseudo-critical density, temperature,
 * pressure, Pitzer factor and Z at standard conditions. CalculateProperties then solves for molar
 * density at the requested temperature and pressure by Newton steps and derives the other values
 * from it. The composition array x, the pseudo-critical fields and m_A1 are instance state shared
 * by these methods, so the composition must be recalculated before CalculateProperties is called.
 */
using System;
using System.Collections.Generic;

namespace VK_UTSW_Ver8.GasPropsCalcs {
    /// <summary>
    /// Методика ВНИЦ
    /// </summary>
    class VK_ВНИЦ_СМВ : WorkWithGasMixProps_Common {

        #region constants

        /// <summary>
        /// Number of main components. x and the component, binary and adiabat tables are indexed
        /// 1..Nmain in the same order (methane, ethane, propane, n-butane, i-butane, nitrogen, CO2,
        /// H2S); slot 0 is a placeholder.
        /// </summary>
        const int Nmain = 8;

        #region параметры для расчета

        /// <summary>
        /// One (k, l) entry of the generalized coefficient grid: a is the Pitzer-independent part
        /// and b is the part multiplied by the Pitzer factor, matching Alk and Blk.
        /// </summary>
        private class ВНИЦ_GeneralizedСoefficientsRow {
            public readonly int k;
            public readonly int l;
            public readonly double a;
            public readonly double b;

            public ВНИЦ_GeneralizedСoefficientsRow(int k, int l, double a, double b) {
                this.k = k;
                this.l = l;
                this.a = a;
                this.b = b;

            }
        }

        /// <summary>
        /// Генерализованные коэффициенты Ckl Alk для расчета ккоэффициентов сжимаемости
        /// </summary>
        static double[][] ВНИЦ_General_Alk = new double[][] {
            new double[]{Double.NaN, 0.6087766, -0.4596885, 1.14934, -0.607501, -0.894094, 1.144404, -0.34579, -0.1235682, 0.1098875, -0.0219306 },
            new double[]{Double.NaN, -1.832916, 4.175759, -9.404549, 10.62713, -3.080591, -2.122525, 1.781466, -0.4303578, -0.04963321, 0.0347496 },
            new double[]{Double.NaN, 1.317145, -10.73657, 23.95808, -31.47929, 18.42846, -4.092685, -0.1906595, 0.4015072, -0.1016264, -0.009129047 },
            new double[]{Double.NaN, -2.837908, 15.34274, -27.71885, 35.11413, -23.485, 7.767802, -1.677977, 0.3157961, 0.004008579  },
            new double[]{Double.NaN, 2.606878, -11.06722, 12.79987, -12.11554, 7.580666, -1.894086  },
            new double[]{Double.NaN, -1.15575, 3.601316, -0.7326041, -1.151685, 0.5403439 },
            new double[]{Double.NaN, 0.09060572, -0.5151915, 0.07622076  },
            new double[]{Double.NaN, 0.04507142 }
        };

        /// <summary>
        /// Генерализованные коэффициенты Ckl Blk для расчета ккоэффициентов сжимаемости
        /// </summary>
        static double[][] ВНИЦ_General_Blk = new double[][] {
            new double[]{Double.NaN, -0.7187864, 10.67179, -25.7687, 17.13395, 16.17303, -24.38953, 7.156029, 3.350294, -2.806204, 0.5728541 },
            new double[]{Double.NaN, 6.057018, -79.47685, 216.7887, -244.732, 78.04753, 48.70601, -41.92715, 10.00706, 1.237872, -0.8610273 },
            new double[]{Double.NaN, -12.95347, 220.839, -586.4596, 744.4021, -447.0704, 99.6537, 5.136013, -9.5769, 2.41965, 0.2275036 },
            new double[]{Double.NaN, 15.71955, -302.0599, 684.5968, -828.1484, 560.0892, -185.9581, 39.91057, -7.567516, -0.1062596  },
            new double[]{Double.NaN, -13.75957, 205.541, -325.2751, 284.6518, -180.8168, 46.05637  },
            new double[]{Double.NaN, 6.466081, -57.3922, 36.94793, 20.77675, -12.56783  },
            new double[]{Double.NaN, -0.9775244, 2.612338, -0.4059629  },
            new double[]{Double.NaN, -0.2298833 }


        };

        /// <summary>
        /// Таблица генерализованных коэффициентов 
        /// </summary>
        static ВНИЦ_GeneralizedСoefficientsRow[] ВНИЦ_GeneralizedСoefficientsTable = new ВНИЦ_GeneralizedСoefficientsRow[] {
            new ВНИЦ_GeneralizedСoefficientsRow(1, 0, 0.6087766, -0.7187864),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 0, -0.4596885, 10.67179),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 0, 1.14934, -25.7687),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 0, -0.607501, 17.13395),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 0, -0.894094, 16.17303),
            new ВНИЦ_GeneralizedСoefficientsRow(6, 0, 1.144404, -24.38953),
            new ВНИЦ_GeneralizedСoefficientsRow(7, 0, -0.34579, 7.156029),
            new ВНИЦ_GeneralizedСoefficientsRow(8, 0, -0.1235682, 3.350294),
            new ВНИЦ_GeneralizedСoefficientsRow(9, 0, 0.1098875, -2.806204),
            new ВНИЦ_GeneralizedСoefficientsRow(10, 0, -0.0219306, 0.5728541),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 1, -1.832916, 6.057018),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 1, 4.175759, -79.47685),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 1, -9.404549, 216.7887),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 1, 10.62713, -244.732),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 1, -3.080591, 78.04753),
            new ВНИЦ_GeneralizedСoefficientsRow(6, 1, -2.122525, 48.70601),
            new ВНИЦ_GeneralizedСoefficientsRow(7, 1, 1.781466, -41.92715),
            new ВНИЦ_GeneralizedСoefficientsRow(8, 1, -0.4303578, 10.00706),
            new ВНИЦ_GeneralizedСoefficientsRow(9, 1, -0.04963321, 1.237872),
            new ВНИЦ_GeneralizedСoefficientsRow(10, 1, 0.0347496, -0.8610273),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 2, 1.317145, -12.95347),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 2, -10.73657, 220.839),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 2, 23.95808, -586.4596),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 2, -31.47929, 744.4021),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 2, 18.42846, -447.0704),
            new ВНИЦ_GeneralizedСoefficientsRow(6, 2, -4.092685, 99.6537),
            new ВНИЦ_GeneralizedСoefficientsRow(7, 2, -0.1906595, 5.136013),
            new ВНИЦ_GeneralizedСoefficientsRow(8, 2, 0.4015072, -9.5769),
            new ВНИЦ_GeneralizedСoefficientsRow(9, 2, -0.1016264, 2.41965),
            new ВНИЦ_GeneralizedСoefficientsRow(10, 2, -0.009129047, 0.2275036),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 3, -2.837908, 15.71955),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 3, 15.34274, -302.0599),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 3, -27.71885, 684.5968),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 3, 35.11413, -828.1484),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 3, -23.485, 560.0892),
            new ВНИЦ_GeneralizedСoefficientsRow(6, 3, 7.767802, -185.9581),
            new ВНИЦ_GeneralizedСoefficientsRow(7, 3, -1.677977, 39.91057),
            new ВНИЦ_GeneralizedСoefficientsRow(8, 3, 0.3157961, -7.567516),
            new ВНИЦ_GeneralizedСoefficientsRow(9, 3, 0.004008579, -0.1062596),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 4, 2.606878, -13.75957),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 4, -11.06722, 205.541),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 4, 12.79987, -325.2751),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 4, -12.11554, 284.6518),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 4, 7.580666, -180.8168),
            new ВНИЦ_GeneralizedСoefficientsRow(6, 4, -1.894086, 46.05637),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 5, -1.15575, 6.466081),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 5, 3.601316, -57.3922),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 5, -0.7326041, 36.94793),
            new ВНИЦ_GeneralizedСoefficientsRow(4, 5, -1.151685, 20.77675),
            new ВНИЦ_GeneralizedСoefficientsRow(5, 5, 0.5403439, -12.56783),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 6, 0.09060572, -0.9775244),
            new ВНИЦ_GeneralizedСoefficientsRow(2, 6, -0.5151915, 2.612338),
            new ВНИЦ_GeneralizedСoefficientsRow(3, 6, 0.07622076, -0.4059629),

            new ВНИЦ_GeneralizedСoefficientsRow(1, 7, 0.04507142, -0.2298833),
        };

        /// <summary>
        /// Per-component constants for one row of the main table. Get_Vk and Get_Omega use
        /// MolarMass and Dencity_k, Get_Tk uses Tk, Get_Omega uses Pitzer, and GetIndexByGas
        /// matches on Gas.
        /// </summary>
        class ВНИЦ_MainComponentSettingsRow {
            public readonly double MolarMass;
            public readonly double pk;
            public readonly double Dencity_k;
            public readonly double Tk;
            public readonly double zk;
            public readonly double Pitzer;
            public readonly GasMixComponentsEnum_VK Gas;

            public ВНИЦ_MainComponentSettingsRow(double MolarMass, double pk, double Dencity_k, double Tk, double zk, double Pitzer,
                GasMixComponentsEnum_VK Gas) {
                this.MolarMass = MolarMass;
                this.pk = pk;
                this.Dencity_k = Dencity_k;
                this.Tk = Tk;
                this.zk = zk;
                this.Pitzer = Pitzer;
                this.Gas = Gas;
            }

        }


        /// <summary>
        /// Таблица основных математических параметров компонент газа
        /// </summary>
        static ВНИЦ_MainComponentSettingsRow[] ВНИЦ_MainComponentSettingsTable = new ВНИЦ_MainComponentSettingsRow[] {
            new ВНИЦ_MainComponentSettingsRow(0, 0, 0, 0, 0, 0, GasMixComponentsEnum_VK.NotSet),
            new ВНИЦ_MainComponentSettingsRow(16.043, 4.5988, 0.16303E3, 190.67, 0.2862, 0.6467E-3, GasMixComponentsEnum_VK.Метан),
            new ВНИЦ_MainComponentSettingsRow(30.07, 4.88, 0.20553E3, 305.57, 0.2822, 0.1103, GasMixComponentsEnum_VK.Этан),
            new ВНИЦ_MainComponentSettingsRow(44.097, 4.25, 0.21854E3, 369.96, 0.2787, 0.1764, GasMixComponentsEnum_VK.Пропан),
            new ВНИЦ_MainComponentSettingsRow(58.123, 3.784, 0.22669E3, 425.4, 0.2761, 0.2213, GasMixComponentsEnum_VK.Н_Бутан),
            new ВНИЦ_MainComponentSettingsRow(58.123, 3.648, 0.22564E3, 407.96, 0.2769, 0.2162, GasMixComponentsEnum_VK.И_Бутан),
            new ВНИЦ_MainComponentSettingsRow(28.0135, 3.39, 0.31536E3, 125.65, 0.285, 0.4185E-1, GasMixComponentsEnum_VK.Азот),
            new ВНИЦ_MainComponentSettingsRow(44.01, 7.386, 0.46674E3, 304.11, 0.2744, 0.2203, GasMixComponentsEnum_VK.ДиоксидУглерода),
            new ВНИЦ_MainComponentSettingsRow(34.082, 8.94, 349.37, 373.18, 0.281, 0.42686E-1, GasMixComponentsEnum_VK.Сероводород),

        };

        /// <summary>
        /// Таблица бинарных коэффициентов γ
        /// </summary>
        static double[,] ВНИЦ_BinaryInteractionTable_Gamma = new double[,] {
            { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, },
            { Double.NaN ,0, 0.036, 0.076, 0.121, 0.129, 0.060, 0.074, 0.089 },
            { Double.NaN ,0.036, 0, 0, 0, 0, 0.106, 0.093, 0.079 },
            { Double.NaN ,0.076, 0, 0, 0, 0, 0, 0, 0 },
            { Double.NaN ,0.121, 0, 0, 0, 0, 0, 0, 0 },
            { Double.NaN ,0.129, 0, 0, 0, 0, 0, 0, 0 },
            { Double.NaN ,0.060, 0.106, 0, 0, 0, 0, 0.022, 0.211 },
            { Double.NaN ,0.074, 0.093, 0, 0, 0, 0.022, 0,     0.089 },
            { Double.NaN ,0.089, 0.079, 0, 0, 0, 0.211, 0.089, 0     }
        };


        /// <summary>
        /// Таблица бинарных коэффициентов λ
        /// </summary>
        static double[,] ВНИЦ_BinaryInteractionTable_Lambda = new double[,] {
            { Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, },
            { Double.NaN ,0,      -0.074, -0.146, -0.258, -0.222, -0.023, -0.086,  0 },
            { Double.NaN ,-0.074,  0,      0, 0, 0, 0, 0, 0 },
            { Double.NaN ,-0.146,  0,      0, 0, 0, 0, 0, 0 },
            { Double.NaN ,-0.258,  0,      0, 0, 0, 0, 0, 0 },
            { Double.NaN ,-0.222,  0,      0, 0, 0, 0, 0, 0 },
            { Double.NaN , -0.023,  0,      0, 0, 0, 0, -0.064, 0 },
            { Double.NaN , -0.086, 0,      0, 0, 0, -0.064, 0,  -0.062 },
            { Double.NaN , 0,      0,      0, 0, 0,   0,   -0.062, 0 }
        };
        #endregion

        #region расчет адиабат - константы

        /// <summary>
        /// One coefficient pair for the ideal-gas heat capacity polynomial of main component i.
        /// Alpha multiplies (T/Tn)^j and Beta multiplies (T/Tn)^-j.
        /// </summary>
        class AdiabatConstRecord {
            public readonly int i;
            public readonly int j;
            public readonly double Alpha;
            public readonly double Beta;

            public AdiabatConstRecord(int i, int j, double Alpha, double Beta) {
                this.i = i;
                this.j = j;
                this.Alpha = Alpha;
                this.Beta = Beta;
            }

            /// <summary>
            /// Linear scan over AdiabatConsts for the first record with matching i and j. Returns
            /// null when no such pair exists, and CalculateAdiabat reads .Alpha/.Beta from the
            /// result without a check. The N1/N2 bounds therefore must not exceed the j values
            /// present for each i.
            /// </summary>
            public static AdiabatConstRecord GetRecord(int i, int j) {
                AdiabatConstRecord v = null;

                for (int l = 0; l < AdiabatConsts.Length; l++) {
                    if (AdiabatConsts[l].i == i && AdiabatConsts[l].j == j) {
                        v = AdiabatConsts[l];
                        break;
                    }
                }

                return v;

            }
            
        }

        #endregion
        #endregion

        #region readonly

        /// <summary>
        /// Highest k used for each power l of the reduced temperature; it equals each Alk/Blk row
        /// length minus the NaN slot 0. For example, row l=4 has 7 entries, so k runs 1..6.
        /// Lengthening a coefficient row without updating this value leaves the extra terms unused.
        /// </summary>
        static int[] S_MaxK = new int[] { 10, 10, 10, 9, 6, 5, 3, 1 };        

        /// <summary>
        /// Grouped by component index i (same order as the main table), with j the power. Every i
        /// has consecutive j from 0, and each i's highest j covers both its N1 and N2 entries.
        /// </summary>
        static readonly AdiabatConstRecord[] AdiabatConsts = new AdiabatConstRecord[]{
            new AdiabatConstRecord(1,0,   146.696186         , 0            ),
                new AdiabatConstRecord(1,1,   -65.6744186        , -209.233731    ),
                new AdiabatConstRecord(1,2,    20.2698132        , 206.925203     ),
                new AdiabatConstRecord(1,3,    -4.20931845       , -135.704831    ),
                new AdiabatConstRecord(1,4,     0.606743008      , 56.4368924     ),
                new AdiabatConstRecord(1,5,    -0.0612623969     , -13.4496111    ),
                new AdiabatConstRecord(1,6,     0.00430969226    , 1.39664152     ),
                new AdiabatConstRecord(1,7,    -0.000206597572   , 0              ),
                new AdiabatConstRecord(1,8,     0.0000064261581  , 0              ),
                new AdiabatConstRecord(1,9,    -0.00000011680563 , 0              ),
                new AdiabatConstRecord(1,10,    0.00000000094095893 , 0              ),

                new AdiabatConstRecord(2,0,   68.120976     , 0            ),
                new AdiabatConstRecord(2,1,   -30.634058    , -87.407084   ),
                new AdiabatConstRecord(2,2,    9.5275029    , 78.481374    ),
                new AdiabatConstRecord(2,3,   -1.6947102    , -44.865859   ),
                new AdiabatConstRecord(2,4,    0.17630585   , 14.654346   ),
                new AdiabatConstRecord(2,5,   -0.0099545402 , -2.0518393   ),
                new AdiabatConstRecord(2,6,    0.0002353643 , 0             ),

                new AdiabatConstRecord(3,0,    -92.09726737, 0             ),
                new AdiabatConstRecord(3,1,    30.70930782 , 174.867128    ),
                new AdiabatConstRecord(3,2,    -4.924017995 , -175.6054503  ),
                new AdiabatConstRecord(3,3,    0.5045358836, 88.74920732  ),
                new AdiabatConstRecord(3,4,    -0.03140446759 , -17.20610207),
                new AdiabatConstRecord(3,5,    0.001076680079 , 0            ),
                new AdiabatConstRecord(3,6,    -0.00001556890669 , 0            ),

                new AdiabatConstRecord(4,0,    -209.6096482 , 0             ),
                new AdiabatConstRecord(4,1,    68.77783535  , 405.527285    ),
                new AdiabatConstRecord(4,2,    -12.28650555, -445.7015773                     ),
                new AdiabatConstRecord(4,3,    1.413691547  , 274.366735    ),
                new AdiabatConstRecord(4,4,    -0.1002920638, -86.43867287  ),
                new AdiabatConstRecord(4,5,    0.003985571861, 10.70428636   ),
                new AdiabatConstRecord(4,6,    -0.0000678646087, 0              ),

                new AdiabatConstRecord(5,0,    -38.71419306, 0              ),
                new AdiabatConstRecord(5,1,    47.11104578, 21.7160145     ),
                new AdiabatConstRecord(5,2,    -17.58225423, -4.4926032     ),
                new AdiabatConstRecord(5,3,    4.183494309, 0              ),
                new AdiabatConstRecord(5,4,    -0.5520042474, 0              ),
                new AdiabatConstRecord(5,5,    0.03034658409, 0              ),

                new AdiabatConstRecord(6,0,    11.3129,    0              ),
                new AdiabatConstRecord(6,1,    -2.1596,   -17.4654       ),
                new AdiabatConstRecord(6,2,    0.352761,   24.6205       ),
                new AdiabatConstRecord(6,3,    -0.0321705, -21.7731      ),
                new AdiabatConstRecord(6,4,    0.0016769,  11.6418       ),
                new AdiabatConstRecord(6,5,    -0.0000467965, -3.42122     ),
                new AdiabatConstRecord(6,6,    0.000000542603, 0.422296      ),

                new AdiabatConstRecord(7,0,    -0.9508041394, 0             ),
                new AdiabatConstRecord(7,1,    7.008743711  , 1.087462263   ),
                new AdiabatConstRecord(7,2,    -3.50580167  , -0.07976765747),
                new AdiabatConstRecord(7,3,    1.096778     , -0.002837014896),
                new AdiabatConstRecord(7,4,    -0.2016835088, 0.0001479612229),
                new AdiabatConstRecord(7,5,    0.01971024237, 0             ),
                new AdiabatConstRecord(7,6,    -0.0007860765734, 0              ),

                new AdiabatConstRecord(8,0,    3.91355      , 0             ),
                new AdiabatConstRecord(8,1,    -0.0684851   , 0             ),
                new AdiabatConstRecord(8,2,    0.0564424    , 0             ),
                new AdiabatConstRecord(8,3,    -0.00483745  , 1.18658      ),
                new AdiabatConstRecord(8,4,    0.000171782  , 1.90747      ),
                new AdiabatConstRecord(8,5,    -0.00000227537, 0.82852       )
        };

        /// <summary>
        /// N1[i] is the highest positive power of T/Tn summed with Alpha; N2[i] is the highest
        /// negative power summed with Beta; Tn[i] is the temperature scale for component i. Index 0
        /// is padding so that i can start at 1.
        /// </summary>
        static readonly double[] N1 = new double[] { 0, 10, 6, 6, 6, 5, 6, 6, 5 };
        static readonly double[] N2 = new double[] { 0, 6, 5, 4, 5, 2, 6, 4, 5 };
        static readonly double[] Tn = new double[] { 0, 100, 100, 100, 100, 300, 100, 300, 100 };

        /// <summary>
        /// Returns the main-table index of gas, or 0 when it is not one of the eight main
        /// components. The search starts at 1, so the NotSet placeholder row is never matched; a 0
        /// result makes callers write into the unused x[0].
        /// </summary>
        static int GetIndexByGas(GasMixComponentsEnum_VK gas) {
        var res = 0;
        for (int i = 1; i < ВНИЦ_MainComponentSettingsTable.Length; i++) {
                if (ВНИЦ_MainComponentSettingsTable[i].Gas == gas) {
                res = i;
                break;
                }
            }
            return res;
        }


        /// <summary>
        /// Every enumeration value except NotSet, filled once by the static constructor. It serves
        /// both as the list of accepted components and as the membership test in
        /// GetGasMixComponent_MinMax.
        /// </summary>
        static readonly GasMixComponentsEnum_VK[] m_MyGasComponents;
        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps() {
            return m_MyGasComponents;
        }


        #endregion

        #region min/max
        /// <summary>
        /// The limits below are percentages with a 0.001 margin. Callers reject with &gt;= (or
        /// &lt;= for methane), so the nominal value itself passes. For example, ethane at 15.000 is
        /// accepted because 15.000 &lt; 15.001, and 15.001 is rejected.
        /// </summary>
        public const string C_MethodName = "ВНИЦ СМВ";

        public const double C_MinMetan_perc = 64.999;
        public const double C_MaxEtan_perc = 15.001;
        public const double C_MaxPropan_perc = 3.501;
        public const double C_MaxButansAll_perc = 1.501;
        public const double C_MaxAzot_perc = 15.001;
        public const double C_MaxCO2_perc = 15.001;
        public const double C_MaxH2S_perc = 30.001;

        /// <summary>
        /// Returns the allowed range as molar fractions (percent × 0.01). Accepted non-main
        /// components default to 0..1%. Methane gives (0.64999, 1.0), ethane gives (0, 0.15001),
        /// and each butane is given the combined butane limit. A gas outside m_MyGasComponents
        /// leaves both bounds at zero, which yields null.
        /// </summary>
        public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId) {
            double min = 0;
            double max = 0;

            if (m_MyGasComponents != null && Array.IndexOf(m_MyGasComponents, gasId) >= 0) {
                max = 1;
                switch (gasId) {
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
                    case GasMixComponentsEnum_VK.Азот:
                        max = C_MaxAzot_perc;
                        break;
                    case GasMixComponentsEnum_VK.ДиоксидУглерода:
                        max = C_MaxCO2_perc;
                        break;
                    case GasMixComponentsEnum_VK.Сероводород:
                        max = C_MaxH2S_perc;
                        break;
                }
            }
            // The null test relies on every accepted component having a non-zero max; only an
            // unaccepted gasId reaches this line with min and max both 0.
            return (min != 0 || max != 0 ? new Tuple<double, double>(min * 0.01, max * 0.01) : null);
        }
        #endregion


        

        /// <summary>
        /// Molar mass of the full (unlumped) mixture from the base class; CalculateProperties
        /// divides by it for the speed of sound.
        /// </summary>
        double m_MolarMass_20C;
        /// <summary>
        /// Molar fractions of the eight main components at indices 1..8 after
        /// RecalculateCoeffs_WithGasMix; they are in percent while that method sums them and become
        /// fractions once the checks pass.
        /// </summary>
        private double[] x;
        /// <summary>
        /// Raw composition in percent for every enumeration value except the first, keyed and
        /// sorted by component. SetGasMolarPart overwrites entries here.
        /// </summary>
        private SortedList<GasMixComponentsEnum_VK, double> x_inputed;

        /// <summary>
        /// Mixture Pitzer factor, pseudo-critical molar density, pseudo-critical temperature and
        /// pseudo-critical pressure from Calculate_Ckl_Pitzer_DensityПК_Tпк; all later Z, density
        /// and adiabat formulas read them.
        /// </summary>
        private double m_Pitzer;
        private double m_DensityПК;
        private double m_Tпк;
        private double m_Pпк;
        /// <summary>
        /// Sum over k,l of (k+1)·C_kl·δ^k/θ^l, so 1+m_A1 is d(ρZ)/dρ in reduced form. It is written
        /// by Calculate_DeltaDencity and CalculateAdiabat and read afterwards by the Newton step,
        /// Cp and the speed of sound, so it reflects the last density passed to either routine.
        /// </summary>
        private double m_A1;

        /// <summary>
        /// Builds m_MyGasComponents by copying all enumeration values except NotSet. The array has
        /// one slot fewer than the enum, so exactly one NotSet value is assumed; the j bound
        /// prevents overrun.
        /// </summary>
        static VK_ВНИЦ_СМВ() {
            GasMixComponentsEnum_VK[] all = Enum.GetValues(typeof(GasMixComponentsEnum_VK)) as GasMixComponentsEnum_VK[];
            m_MyGasComponents = new GasMixComponentsEnum_VK[all.Length - 1];
            for (int i = 0, j = 0; i < all.Length && j < m_MyGasComponents.Length; i++) {
                if (all[i] != GasMixComponentsEnum_VK.NotSet)
                    m_MyGasComponents[j++] = all[i];
            }
        }
        /// <summary>
        /// Sizes x for indices 0..Nmain and seeds x_inputed with 0% for every enumeration value
        /// from the second onward. This assumes the first value returned by Enum.GetValues (lowest
        /// numeric value) is the one to exclude. The initial all-zero composition fails the 100%
        /// sum check until real values are set.
        /// </summary>
        public VK_ВНИЦ_СМВ()
            : base(C_MethodName, MetodFeaturesEnum.NoFeatures) {

            x = new double[Nmain + 1];

            x_inputed = new SortedList<GasMixComponentsEnum_VK, double>();
            GasMixComponentsEnum_VK[] all = Enum.GetValues(typeof(GasMixComponentsEnum_VK)) as GasMixComponentsEnum_VK[];
            if (all != null) {
                for (int i = 1; i < all.Length; i++)
                    x_inputed.Add(all[i], 0);
            }
        }

        /// <summary>
        /// Turns x_inputed into x and derived mixture parameters. On success it sets
        /// GasMixValues_OK and stores density, molar mass and Z at standard conditions. On failure
        /// it returns a newline-joined list of messages and leaves GasMixValues_OK false. The
        /// result is also kept in m_RecalculateCoeffsResult.
        /// </summary>
        public override string RecalculateCoeffs_WithGasMix() {
            string errorDescr = null;

            // Cleared first so that any validation failure below leaves the object marked as not
            // usable by CalculateProperties.
            GasMixValues_OK = false;
            m_MolarMass_20C = 0;

            // The set of eight main components, used to decide which inputs go directly into x and
            // which are redistributed.
            SortedSet<GasMixComponentsEnum_VK> mainComponents = new SortedSet<GasMixComponentsEnum_VK>();

            double initAllMain = 0, initAll = 0;
            double initButansAll = 0;
            // x must be zeroed before accumulation because the loop below uses +=; otherwise a
            // previous composition would add in.
            for (int i = 1; i <= Nmain; i++) {
                x[i] = 0;
                mainComponents.Add(ВНИЦ_MainComponentSettingsTable[i].Gas);
            }
            // otherPart sums every non-main component in percent and is checked against the 1%
            // limit. initButansAll sums only the raw n- and i-butane inputs, before pentanes and
            // heavier are added to n-butane.
            double otherPart = 0;
            int idx_Azot = GetIndexByGas(GasMixComponentsEnum_VK.Азот);
            int idx_Н_Бутан = GetIndexByGas(GasMixComponentsEnum_VK.Н_Бутан);
            // Each input value is counted once in initAllMain or otherPart, so their total is the
            // whole composition. A non-main value is also added to one main slot of x, so the main
            // fractions still sum to the same total.
            for (int i = 0; i < x_inputed.Count; i++) {
                if (x_inputed.Keys[i] == GasMixComponentsEnum_VK.Н_Бутан || x_inputed.Keys[i] == GasMixComponentsEnum_VK.И_Бутан)
                    initButansAll += x_inputed.Values[i];
                // Main components map to their own slot. For example, 90% methane adds 90 to x[1]
                // and to initAllMain.
                if (mainComponents.Contains(x_inputed.Keys[i])) {
                    x[GetIndexByGas(x_inputed.Keys[i])] += x_inputed.Values[i];
                    initAllMain += x_inputed.Values[i];
                } else {
                    // Lumping: C5 to C8 alkanes go to n-butane, acetylene and ethylene to ethane,
                    // propylene to propane, and every other non-main component to nitrogen. For
                    // example, 0.3% n-pentane plus 0.2% helium adds 0.3 to x[4], 0.2 to x[6] and
                    // 0.5 to otherPart.
                    otherPart += x_inputed.Values[i];
                    // пункт 2.3.1 МВИ по распределению углеводородов

                    if (x_inputed.Keys[i] == GasMixComponentsEnum_VK.Н_Пентан ||
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.И_Пентан ||
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.Н_Гексан ||
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.Н_Гептан ||
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.Н_Октан) {
                        x[idx_Н_Бутан] += x_inputed.Values[i];
                    } else if (
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.Ацетилен ||
                        x_inputed.Keys[i] == GasMixComponentsEnum_VK.Этилен) {
                        x[GetIndexByGas(GasMixComponentsEnum_VK.Этан)] += x_inputed.Values[i];
                    } else if (x_inputed.Keys[i] == GasMixComponentsEnum_VK.Пропилен) {
                        x[GetIndexByGas(GasMixComponentsEnum_VK.Пропан)] += x_inputed.Values[i];
                    } else {
                        x[idx_Azot] += x_inputed.Values[i];
                    }

                }
            }

            // Messages accumulate so that all failed checks are reported together, separated by
            // CRLF.
            string errorBranch = string.Empty;
            // Uses >= on the 1.501 margin, so a combined butane total of 1.500% is accepted.
            if (initButansAll >= C_MaxButansAll_perc) {
                errorBranch += string.Format("Молярная доля бутанов не должна превышать {0:N1}%", C_MaxButansAll_perc);
            }
            // Non-main components may total below 1.01%; at exactly 1.01 the mixture is rejected.
            if (otherPart >= 1.01) {
                if (errorBranch.Length != 0)
                    errorBranch += "\r\n";
                errorBranch += "Сумма (" + otherPart.ToString("N3") + ") молярных долей (%) неосновных компонент газовой смеси не должна превышать 1%";
            }

            // initAll starts at 0, so += here just assigns the full total in percent.
            initAll += initAllMain + otherPart;
            // The total must lie strictly between 99.999 and 100.001. For example, 99.9995 passes
            // and 99.999 fails.
            if (initAll <= 99.999 || initAll >= 100.001) {
                if (errorBranch.Length != 0)
                    errorBranch += "\r\n";
                errorBranch += "Сумма (" + initAll.ToString("N3") + ") молярных долей (%) компонент газовой смеси должна быть равна 100.000%";

            }



            if (errorBranch.Length == 0) {
                // Percent to fractions; the mixing rules and heat capacity sums expect fractions
                // that sum to 1.
                for (int i = 1; i <= Nmain; i++) {
                    x[i] /= 100.0;
                }

                // Must run before any Z or density calculation, because Calculate_Z,
                // Calculate_DeltaDencity and the Newton seed divide by the pseudo-critical values
                // set here.
                Calculate_Ckl_Pitzer_DensityПК_Tпк();

                // The base-class density and molar mass routines receive the full unlumped
                // composition as fractions, not the eight-component x.
                SortedList<GasMixComponentsEnum_VK, double> adaptedInputs = new SortedList<GasMixComponentsEnum_VK, double>();
                for (int i = 0; i < x_inputed.Count; i++) {
                    adaptedInputs.Add(x_inputed.Keys[i], x_inputed.Values[i] / 100.0);
                }
                // необходимо для так называемого стандарта!
                m_Dencity_20 = Calculate_Density_20C(adaptedInputs);
                m_MolarMass_20C = Calculate_MolarMass_20C(adaptedInputs);

                int passes = 1000;
                double deltaResult;
                double densityStdCond;
                // Z at the base class's standard temperature and pressure. It is NaN if the solver
                // throws, and CalculateProperties reports that case. The local passes count and
                // outputs are discarded.
                m_Zc = Calculate_CompressFactor_Newton(C_Temperature_Std_K, C_Pressure_Std_MPa, ref passes, out deltaResult, out densityStdCond, false);

                GasMixValues_OK = true;
            } else {
                errorDescr = errorBranch;
            }


            // Stored as well as returned, so a recalculation triggered from SetGasMolarPart leaves
            // its outcome on the object.
            m_RecalculateCoeffsResult = errorDescr;

            return errorDescr;
        }

        /// <summary>
        /// Checks value (percent) against the per-component limit and stores it only when it
        /// passes. A rejected value leaves the previous entry and the derived state unchanged. With
        /// needRecalculate false, x and the pseudo-critical fields still describe the old
        /// composition until RecalculateCoeffs_WithGasMix is called.
        /// </summary>
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate) {
            string errorDescr = null;

            string strAddTextMax = null;

            switch (component) {
                case GasMixComponentsEnum_VK.Метан:
                    // Methane must exceed 64.999%; 65.000 is accepted.
                    if (value <= C_MinMetan_perc) {
                        errorDescr = string.Format("Молярная доля компонента '{0}' должна быть не менее {1:N0}%", WorkWithGasMixProps_Common.GetGasComponentNameById(component), C_MinMetan_perc);
                    }
                    break;

                case GasMixComponentsEnum_VK.Этан:
                    if (value >= C_MaxEtan_perc)
                        strAddTextMax = C_MaxEtan_perc.ToString("N0");
                    break;
                case GasMixComponentsEnum_VK.ДиоксидУглерода:
                    if (value >= C_MaxCO2_perc)
                        strAddTextMax = C_MaxCO2_perc.ToString("N0");
                    break;
                case GasMixComponentsEnum_VK.Азот:
                    if (value >= C_MaxAzot_perc)
                        strAddTextMax = C_MaxAzot_perc.ToString("N0");
                    break;
                case GasMixComponentsEnum_VK.Сероводород:
                    if (value >= C_MaxH2S_perc)
                        strAddTextMax = C_MaxH2S_perc.ToString("N0");
                    break;
                case GasMixComponentsEnum_VK.Пропан:
                    if (value >= C_MaxPropan_perc)
                        strAddTextMax = C_MaxPropan_perc.ToString("N1");
                    break;
                case GasMixComponentsEnum_VK.Н_Бутан:
                case GasMixComponentsEnum_VK.И_Бутан:
                    // Each butane is checked alone against the combined limit here; the combined
                    // total is checked in RecalculateCoeffs_WithGasMix.
                    if (value >= C_MaxButansAll_perc)
                        errorDescr = string.Format("В методе '{0}' молярная доля бутанов не должна превышать {1:N1}%", C_MethodName, C_MaxButansAll_perc);
                    break;
                default:
                    // Any other component is rejected only above 1.01%, using > rather than the >=
                    // used for the main components.
                    if (value > 1.01) {
                        errorDescr = "Молярная доля неосновного компонента '" + WorkWithGasMixProps_Common.GetGasComponentNameById(component) + "' не должна превышать 1%";
                    }
                    break;

            }


            // A component with a max-limit failure gets the shared message only if no specific
            // message was already set.
            if (errorDescr == null && strAddTextMax != null)
                errorDescr = string.Format("В методе '{0}' молярная доля компонента '{1}' не должна превышать {2}%", C_MethodName, WorkWithGasMixProps_Common.GetGasComponentNameById(component), strAddTextMax);

            if (errorDescr == null) {
                // The indexer adds the key if it is missing, so a component not seeded by the
                // constructor is also stored.
                x_inputed[component] = value;
                if (needRecalculate) {
                    m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
                }
            }

            return errorDescr;
        }

        /// <summary>
        /// Cross volume term for components i and j: (1-λ_ij) times the cube of the mean of the
        /// cube roots of M/ρ. For i = j = 1 (methane, λ = 0) it reduces to 16.043/163.03 ≈ 0.0984.
        /// </summary>
        private static double Get_Vk(int i, int j) {
            double zzz = 0.5 * (
                Math.Pow(ВНИЦ_MainComponentSettingsTable[i].MolarMass / ВНИЦ_MainComponentSettingsTable[i].Dencity_k, 1.0 / 3) +
                Math.Pow(ВНИЦ_MainComponentSettingsTable[j].MolarMass / ВНИЦ_MainComponentSettingsTable[j].Dencity_k, 1.0 / 3));

            return (1.0 - ВНИЦ_BinaryInteractionTable_Lambda[i, j]) * zzz * zzz * zzz;

        }

        /// <summary>
        /// Cross temperature: (1-γ_ij)·sqrt(Tk_i·Tk_j). For methane–ethane,
        /// 0.964·sqrt(190.67·305.57) ≈ 0.964·241.38 ≈ 232.7.
        /// </summary>
        private static double Get_Tk(int i, int j) {

            return (1.0 - ВНИЦ_BinaryInteractionTable_Gamma[i, j]) * Math.Sqrt(ВНИЦ_MainComponentSettingsTable[i].Tk * ВНИЦ_MainComponentSettingsTable[j].Tk);

        }

        /// <summary>
        /// Cross Pitzer factor as the M/ρ-weighted mean of the two components' Pitzer values; for i
        /// = j it returns that component's own value.
        /// </summary>
        private static double Get_Omega(int i, int j) {

            double zzz = ВНИЦ_MainComponentSettingsTable[i].MolarMass / ВНИЦ_MainComponentSettingsTable[i].Dencity_k + ВНИЦ_MainComponentSettingsTable[j].MolarMass / ВНИЦ_MainComponentSettingsTable[j].Dencity_k;

            double zzz2 = ВНИЦ_MainComponentSettingsTable[i].Pitzer * ВНИЦ_MainComponentSettingsTable[i].MolarMass / ВНИЦ_MainComponentSettingsTable[i].Dencity_k +
                ВНИЦ_MainComponentSettingsTable[j].Pitzer * ВНИЦ_MainComponentSettingsTable[j].MolarMass / ВНИЦ_MainComponentSettingsTable[j].Dencity_k;

            return zzz2 / zzz;

        }

        /// <summary>
        /// Mixing rules over all 8×8 pairs with weights w = x_k·x_l·V_kl: ρпк = 1/Σw, Tпк =
        /// sqrt(ρпк·Σw·T_kl²), ω = ρпк·Σw·ω_kl. For pure methane this gives back ρпк = 163.03, Tпк
        /// = 190.67 and ω = 0.0006467. x must already hold fractions; an all-zero x makes sumDens 0
        /// and ρпк infinite.
        /// </summary>
        private void Calculate_Ckl_Pitzer_DensityПК_Tпк() {
            double sumDens = 0;
            double sumTpc = 0;
            double sumWzz = 0;

            for (int k = 1; k <= 8; k++) {
                for (int l = 1; l <= 8; l++) {
                    double zzz = x[k] * x[l] * Get_Vk(k, l);

                    sumDens += zzz;

                    double zzz1 = Get_Tk(k, l);
                    sumTpc += zzz * zzz1 * zzz1;


                    sumWzz += zzz * Get_Omega(k, l);

                }

            }

            m_DensityПК = 1.0 / sumDens;
            m_Tпк = Math.Sqrt(m_DensityПК * sumTpc);
            m_Pitzer = m_DensityПК * sumWzz;
            // Pseudo-critical pressure from R·ρ·T with the factor (0.28707 - 0.05559·ω); it is
            // read only by the initial density guess in the Newton solver.
            m_Pпк = 0.00831451 * m_DensityПК * m_Tпк * (0.28707 - 0.05559 * m_Pitzer);
        }

        /// <summary>
        /// C_kl = A_kl + B_kl·ω for the current mixture Pitzer factor. The arrays are indexed
        /// [l][k], and k starts at 1, so the NaN at index 0 is never read.
        /// </summary>
        private double Get_Ckl(int k, int l) {

            return ВНИЦ_General_Alk[l][k] + ВНИЦ_General_Blk[l][k] * m_Pitzer;

        }

        /// <summary>
        /// Z = 1 + Σ_l Σ_k C_kl·δ^k/θ^l with δ = ρ/ρпк and θ = T/Tпк. q1 restarts at δ for each l,
        /// and zzz1 carries θ^l across the outer loop; k runs only up to S_MaxK[l].
        /// </summary>
        private double Calculate_Z(double density_M, double T_K) {
            double zzz = 0;
            double zzz1 = 1;
            double delta = density_M / m_DensityПК;
            double teta = T_K / m_Tпк;

            for (int l = 0; l < 8; l++) {
                double q1 = delta;
                for (int k = 1; k <= S_MaxK[l]; k++) {
                    zzz += Get_Ckl(k, l) * q1 / zzz1;

                    q1 *= delta;
                }

                zzz1 *= teta;
            }

            return 1 + zzz;
        }

        /// <summary>
        /// Newton correction for molar density. It solves 1000·P = 8.31451·T·Z·ρ, whose derivative
        /// with respect to ρ is 8.31451·T·(1+m_A1). m_A1 is rebuilt here from the same δ and θ
        /// powers as Calculate_Z. The caller must pass the zPrev computed at the same density, or
        /// the step is inconsistent.
        /// </summary>
        private double Calculate_DeltaDencity(double zPrev, double density_M_Prev, double T_K, double P_MPa) {
            double delta = density_M_Prev / m_DensityПК;
            double teta = T_K / m_Tпк;
            double zzz1 = 1;
            double zzz3;
            m_A1 = 0;

            double q1 = 1;

            for (int l = 0; l < 8; l++) {
                q1 = delta;
                for (int k = 1; k <= S_MaxK[l]; k++) {
                    zzz3 = Get_Ckl(k, l) * q1 / zzz1;
                    m_A1 += (k + 1) * zzz3;

                    q1 *= delta;
                }

                zzz1 *= teta;
            }

            return (1000 * P_MPa - 8.31451 * T_K * zPrev * density_M_Prev) / (8.31451 * T_K * (1 + m_A1));
        }

        /// <summary>
        /// Adiabatic index k = Cp·(1+m_A1)/(Cv·Z). sum becomes 1 - Σ(l-1)·C·δ^k/θ^l and sum2
        /// becomes -Σ l(l-1)·C·δ^k/(k·θ^l); these are the temperature-derivative terms of the
        /// residual part. The ideal-gas Cp comes from the per-component polynomials. It also resets
        /// m_A1 to the value at this density, which the speed of sound in CalculateProperties reads
        /// next.
        /// </summary>
        private double CalculateAdiabat(double z, double density_M, double T_K, out double Cp, out double Cv) {
            double sum = 0;
            double sum2 = 0;
            double delta = density_M / m_DensityПК;
            double teta = T_K / m_Tпк;
            double zzz1 = 1;
            double zzz3;
            double q1 = 1;
            m_A1 = 0;

            for (int l = 0; l < 8; l++) {
                q1 = delta;
                for (int k = 1; k <= S_MaxK[l]; k++) {
                    zzz3 = Get_Ckl(k, l) * q1 / zzz1;
                    m_A1 += (k + 1) * zzz3;
                    sum += ((double)l - 1) * zzz3;
                    sum2 += (double)l * ((double)l - 1) * zzz3 / k;

                    q1 *= delta;
                }

                zzz1 *= teta;

            }

            sum = -sum + 1.0;
            sum2 = -sum2;
            double Cpm = 0;
            double zzz5, zzz6, zzz7;

            // Ideal-gas molar Cp: for each main component, Σ_{j=0..N1} α_j·(T/Tn)^j plus
            // Σ_{j=1..N2} β_j·(T/Tn)^-j, scaled by R and weighted by its fraction x[i]. q1 is
            // reset before each polynomial because it is reused for both powers.
            for (int i = 1; i <= 8; i++) {
                zzz5 = T_K / Tn[i];
                zzz6 = 0;
                zzz7 = 0;
                q1 = 1;

                for (int j = 0; j <= N1[i]; j++) {
                    zzz6 += q1 * AdiabatConstRecord.GetRecord(i, j).Alpha;
                    q1 *= zzz5;
                }

                q1 = 1;
                for (int j = 1; j <= N2[i]; j++) {
                    q1 /= zzz5;
                    zzz7 += q1 * AdiabatConstRecord.GetRecord(i, j).Beta;
                }
                Cpm += x[i] * (zzz6 + zzz7) * 8.31451;
            }

            // Cv ideal = Cp ideal - R; the residual corrections then give Cv, and Cp = Cv +
            // R·sum²/(1+m_A1).
            double CvIdeal = Cpm - 8.31451;
            Cv = CvIdeal + 8.31451 * sum2;
            Cp = Cv + 8.31451 * sum * sum / (1 + m_A1);

            return Cp * (1 + m_A1) / (Cv * z);
        }

        /// <summary>
        /// Solves for molar density at T (K) and P (MPa) and returns Z there. Iteration stops when
        /// |Δρ/ρ| ≤ 1e-6 or when the pass budget runs out. With passes = 1000 the do-while body
        /// runs at most 1001 times, and passes ends at -1 when the budget is exhausted. If the loop
        /// ends without converging, Z is still computed from the last density, and lastDeltaRatio
        /// shows how far off the last step was. Any exception yields NaN.
        /// </summary>
        private double Calculate_CompressFactor_Newton(double T, double P_MPa, ref int passes, out double lastDeltaRatio, out double density_Mcur, bool calcAdiabat) {
            double z = Double.NaN;
            lastDeltaRatio = 0;
            density_Mcur = 0;

            try {

                // Starting density from P, T and the pseudo-critical pressure; m_Pпк must already
                // be set by Calculate_Ckl_Pitzer_DensityПК_Tпк.
                density_Mcur = 9000 * P_MPa / (8.31451 * T * (1.1 * P_MPa / m_Pпк + 0.7));

                double deltaDencity = 0;
                bool needCalc;
                do {
                    z = Calculate_Z(density_Mcur, T);

                    deltaDencity = Calculate_DeltaDencity(z, density_Mcur, T, P_MPa);
                    // Each step recomputes Z at the current density, then applies the correction;
                    // the ratio is taken after the update, against the new density.
                    density_Mcur += deltaDencity;

                    lastDeltaRatio = Math.Abs(deltaDencity / density_Mcur);

                    needCalc = lastDeltaRatio > 0.000001;
                    if (!needCalc)
                        break;
                } while (passes-- > 0);

                // Z is recomputed at the final density so that the returned value matches
                // density_Mcur rather than the density before the last step.
                z = Calculate_Z(density_Mcur, T);
            } catch {
                z = Double.NaN;
            }

            return z;
        }

        /// <summary>
        /// Fills updatedProps for T_C (°C) and P_MPa. The range message (249 &lt; T_K &lt; 341,
        /// 0.09 ≤ P &lt; 12.1) or a not-OK composition is recorded, but the calculation still
        /// proceeds and fills the result. A NaN standard-condition Z or a failed solve replaces
        /// that message. H01 is not read here.
        /// </summary>
        public override string CalculateProperties(double T_C, double P_MPa, double H01, ref GasMixPropsResult updatedProps) {
            string errorDescr = null;
            updatedProps.Clear();

            updatedProps.T_C = T_C;
            updatedProps.P_MPa = P_MPa;
            updatedProps.Density_20C = m_Dencity_20;
            updatedProps.Zc = m_Zc;
            // C_Temperature_0C_K is the base class's offset from °C to K.
            double T_K = T_C + C_Temperature_0C_K;

            if (!GasMixValues_OK || T_K <= 249 || T_K >= 341 || P_MPa < 0.09 || P_MPa >= 12.1) {
                errorDescr = "Метод расчёта не пригоден для заданных значений";
            }

            if (Double.IsNaN(m_Zc)) {
                errorDescr = "Не удалось вычислить фактор сжимаемости при С.У.";
            } else {
                double deltaResult;
                double density_Mcur;
                int passes = 1000;
                // A fresh pass budget of 1000 per call; the returned residual and remaining passes
                // are not used further.
                double z = Calculate_CompressFactor_Newton(T_K, P_MPa, ref passes, out deltaResult, out density_Mcur, updatedProps.CalculateAllProps);
                if (Double.IsNaN(z) || m_Zc == 0 || density_Mcur == 0) {
                    errorDescr = string.Format("Не удалось вычислить фактор сжимаемости при T={0:N2} °C и P={1:G5} МПа", T_C, P_MPa);
                } else {
                    updatedProps.MolarDencity_Cur = density_Mcur;
                    updatedProps.Z = z;

                    // Actual density scaled from the 20 °C density by P/T relative to the base
                    // class's standard conditions, divided by the result's Ksg_20.
                    updatedProps.Density_Cur = m_Dencity_20 * P_MPa * C_Temperature_Std_K / (C_Pressure_Std_MPa * T_K * updatedProps.Ksg_20);

                    if (updatedProps.CalculateAllProps) {
                        double Cp;
                        double Cv;
                        // CalculateAdiabat must run before the next line, because it refreshes
                        // m_A1 at density_Mcur, which the speed of sound uses.
                        updatedProps.Adiabat = CalculateAdiabat(z, density_Mcur, T_K, out Cp, out Cv);
                        // c = sqrt(8314.51·T·Cp·(1+m_A1)/(Cv·M)), where 8314.51 is the 8.31451
                        // constant times 1000 and M is the full-mixture molar mass. Cp/Cv and
                        // 1+m_A1 both come from the same state point.
                        updatedProps.SpeedOfSound = Math.Sqrt(8314.51 * T_K * Cp * (1.0 + m_A1) / (Cv * m_MolarMass_20C));
                    }
                }
            }

            return errorDescr;
        }
    }
}
