#region Using directives

using System;

#endregion

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    #region ==================== GasMixPropsCalcWrappler_Azot_Elnevio Class ==============================

    /// <summary>
    ///     Расчет свойств азота для данного ПО
    /// </summary>
    internal class GasMixPropsCalcWrappler_Azot_Elnevio : WorkWithGasMixProps_Common
    {
        #region 0. Class consts

        /// <summary>
        ///     Имя метода в ПО VK_UTSW_2.0, которое инициирует запуск этого варианта
        /// </summary>
        public const string C_MethodName = "Азот";

        #endregion

        #region 1. Methods override (must be realized in derived classes)

        /// <summary>
        ///     Пересчитать преодоленную однократным вызовом CalculateProperties() информацию по коэффициентам.
        /// </summary>
        /// <returns></returns>
        public override string RecalculateCoeffs_WithGasMix()
        {
            string returnString = null; // mean - no errors

            return returnString;
        } // end of RecalculateCoeffs_WithGasMix()


        /// <summary>
        ///     Определить все параметры газовой смеси в заданной точки T/p И вернуть результаты в GasMixPropsResult. Если есть
        ///     какие-то проблемы - вернуть их в string
        /// </summary>
        /// <returns>
        ///     -на выходе параметры смеси (скорость звука) вернуть в updatedProps.
        /// </returns>
        public override string CalculateProperties(double T_C,
            double P_MPa,
            double H01,
            ref GasMixPropsResult updatedProps)
        {
            // Results are cleared first so a failed calculation returns no stale speed of sound.
            updatedProps.Clear();
            string returnString = null;

            try
            {
                // T is absolute temperature in kelvin; every reduced quantity in plotn() is built
                // from it.
                T = T_C + C_Temperature_0C_K;
                P = P_MPa;
                // This result is discarded; plotn() computes Pi, ta and Pis first and then calls
                // plotn0 again itself, so only that second call sets the starting w.
                plotn0(w); //T, P, w, zkr, Pikr, Pis
                plotn(); //T, P, w, zkr, Pikr, Тkr, Pis
                updatedProps.SpeedOfSound = U;
            }
            catch (Exception ex)
            {
                // Errors are reported as message text rather than thrown; null means success.
                returnString = ex.Message;
            } // try-catch

            return returnString;
        } // end of CalculateProperties()



        #endregion
        #region  User defined methods

        public double P; //ctypes.POINTER (ctypes.c_double), #входной параменн)]
        public double T; //ctypes.POINTER (ctypes.c_double),#входной параменр)]
        public double ta; //ctypes.POINTER (ctypes.c_double), #циклич
        public double Тkr; //ctypes.POINTER(ctypes.c_double),#циклич
        public double Pi; //ctypes.POINTER(ctypes.c_double),#циклич
        public double zkr; //ctypes.POINTER(ctypes.c_double),
        public double Pikr; //ctypes.POINTER(ctypes.c_double),
        public double Pis; //ctypes.POINTER(ctypes.c_double),
        public double Deltaw; //ctypes.POINTER(ctypes.c_double),
        public double z; //ctypes.POINTER(ctypes.c_double)#выходн параменр,

        public double A11; //выходн параменр
        public double w; //free var           #1 циклич
        public double po; //ctypes.POINTER(ctypes.c_double),#выходн параменр)]"

        public double A1; //'выходн параменр
        public double A0; //'выходн параменр
        public double R; //'выходн параменр гост
        public double pokr; //ctypes.POINTER(ctypes.c_double),#циклич
        public int i; //циклич
        public int j; //циклич

        public double cv; //'выходн параменр 2фGOST
        public double k; //'выходн параменр 2фGOST
        public double U; //'выходн параменр 2фGOST
        public double cv0; //'выходн параменр 2фGOST
        public double cp; //'выходн параменр 2фGOST
        public double K1; //'выходн параменр 2фGOST
        public double zc; //'выходн параменр    крит точка

        public double cpor; //'выходн параменр


        /// <summary>
        /// Solves the reduced equation of state for w = density/pokr by Newton-style iteration,
        /// then derives z, the A-terms, heat capacities and U into the public fields. Needs T and P
        /// set beforehand.
        /// </summary>
        public void plotn()
        {
            pokr = 313.1;
            Тkr = 126.2; //kr - критические параметры
            zkr = 0.2899163;
            Pikr = 3.4;
            
                R = 0.2968;

            // Reduced pressure and temperature, e.g. P = 3.4 MPa and T = 252.4 K give Pi = 1 and
            // ta = 2.
            Pi = P/Pikr;
            ta = T/Тkr;

                zc = 0.9997; //0.9998 Cristian 0.9997
            
            double b, q;


            // Row i multiplies w^i and column j divides by ta^j; row 0 is zero so the sums start
            // at i = 1.
            double[,] a =
            {
                {0, 0, 0, 0, 0, 0, 0, 0},
                {0.3975526, -0.2705628, -2.956163, 3.066081, -1.877, 0.7416446, -0.3944179, 0.130137},
                {0.1855514, -0.1251586, 0.5964582, 1.284639, -2.557264, 2.063303, -0.8252342, 0.0000},
                {-0.2011402, 0.212638, -0.8113148, -1.120779, 0.3545519, 0.4458802, 0.1533152, 0},
                {0.4390253, -0.243561, 0.6355942, 2.230845, -1.020368, 0.04268763, 0, 0},
                {-0.2895013, 0.06526003, -1.179467, -0.4640865, -0.1429483, -0.0622261, 0, 0},
                {0.02412197, 0.4203559, 0.3041304, 0.09062116, 0.1011631, -0.001738903, 0, 0},
                {0.01978643, -0.2167127, -0.01345965, 0.06390886, 0.01649284, 0, 0, 0},
                {0.005228906, 0.007813518, 0.0001870709, -0.04644895, -0.00280078, 0, 0, 0},
                {-0.005215002, 0.01394557, 0.001889096, 0.00374158, 0, 0, 0, 0},
                {0.0007925797, -0.002349711, -0.0002509582, 0.0004146276, 0, 0, 0, 0}
            };


            // For ta > 1, b is negative and Math.Pow(b, 1.5) is NaN, so Pis is only meaningful
            // below the critical temperature; plotn0 reads it only when ta < 1.
            b = 1 - ta;
            Pis = Math.Exp(1/ta*((1.15366*Math.Pow(b, 1.5) - 6.10255*b - 1.08781*Math.Pow(b, 3) - 1.75577*Math.Pow(b, 4))));
            w = plotn0(w);


            do
            {
                A0 = 0;
                for (i = 1; i < 11; i++)
                    for (j = 0; j < 8; j++)
                        A0 = A0 + a[i, j]*
                             ((Math.Pow(w, i)/Math.Pow(ta, j)));

                // A11 weights each term by (i + 1) and serves as the derivative factor in the
                // Deltaw step.
                A11 = 0;
                for (i = 1; i < 11; i++)
                    for (j = 0; j < 8; j++)
                        A11 = A11 + (i + 1)*
                              (a[i, j]*((Math.Pow(w, i)/Math.Pow(ta, j))));
                q = 0;
                for (i = 1; i < 11; i++)
                    for (j = 0; j < 8; j++)
                        q = q + a[i, j]*((Math.Pow(w, i)/Math.Pow(ta, j)));
                z = 1 + q;
                // Correction that drives (1 + A0)*w toward Pi*zkr/ta.
                Deltaw = (Pi*zkr/ta - (1 + A0)*w)/(1 + A11);

                w = w + Deltaw;
            } while (Math.Abs(Deltaw/w) >= Math.Pow(10, -6));
            // Converts reduced density back to density using pokr.
            po = w*pokr;

            A1 = 0;
            for (i = 1; i < 11; i++)
                for (j = 0; j < 8; j++)
                    A1 = A1 + (i + 1)
                         *(a[i, j]*Math.Pow(w, i)/Math.Pow(ta, j));

            double A2;
            A2 = 0;
            for (i = 1; i < 11; i++)
                for (j = 0; j < 8; j++)
                    A2 = A2 + ((j - 1)*(a[i, j]*Math.Pow(w, i)/Math.Pow(ta, j)));
            A2 = -1*A2;

            double A3;
            A3 = 0;
            for (i = 1; i < 11; i++)
                for (j = 0; j < 8; j++)
                    A3 = A3 + ((i + j)/i)*
                         (a[i, j]*(Math.Pow(w, i)/(Math.Pow(ta, j))));

            double A4;
            A4 = 0;
            for (i = 1; i < 11; i++)
                for (j = 0; j < 8; j++)
                    A4 = A4 + (((j - 1.0)/i)*(a[i, j]*Math.Pow(w, i)/(Math.Pow(ta, j))));

            double A5;
            A5 = 0;
            for (i = 1; i < 11; i++)
                for (j = 0; j < 8; j++)
                    A5 = A5 + ((j*(j - 1.0)/i)*(a[i, j]*Math.Pow(w, i)/(Math.Pow(ta, j))));
            A5 = -1*A5;


            double g;
            double[] c01, d02;

            c01 = new double[] {11.3129, -2.1596, 0.352761, -0.0321705, 0.0016769, -0.0000467965, 5.42603/10000000} ;
            d02 = new double[] {0, -17.4654, 24.6205, -21.7731, 11.6418, -3.42122, 0.422296};
                //'2(c01, d02-углы полинома Gost для азота,Cp0/R - формула 9.4 ГОСТ)

            double cp0, T2;
            // Ideal-gas Cp0/R polynomial in T/100, e.g. T = 300 K gives T2 = 3; c01 holds powers
            // 0..6 and d02 holds powers -1..-6.
            g = 100;
            cp0 = 0;
            double cp0v = 0;
            T2 = T/g;
            for (j = 0; j < 7; j++)
                cp0 = cp0 + c01[j]*Math.Pow(T2, j);
            for (j = 1; j < 7; j++)
                cp0v = cp0v + (d02[j]*Math.Pow(T2, -j)); //'2 hanno 6 koef (9.4)
            // cv0 = R*(Cp0/R - 1), the ideal-gas isochoric heat capacity.
            cv0 = (R*(cp0 + cp0v - 1));
            cv = cv0 + A5*R;
            cp = cv + (R*Math.Pow(1 + A2, 2)/(1 + A1));
            // The factor 1000 turns R, given per gram, into per-kilogram units, so U comes out in
            // metres per second.
            U = Math.Pow(((1000*R*T*cp*(1 + A1)/cv)), 0.5);
            K1 = z/zc;

            // cp0 and cp0v still hold their sums from above, so these loops add the same terms
            // again and cpor receives twice the ideal-gas Cp0/R.
            for (j = 0; j < 7; j++)
                cp0 = cp0 + (c01[j]*Math.Pow(T2, j));
            for (j = 1; j < 7; j++)
                cp0v = cp0v + (d02[j]*Math.Pow(T2, -j));
            cpor = cp0 + cp0v;

            k = (1 + A1 + (Math.Pow(1 + A2, 2)))/(cpor - 1 + A5);
            k = k/z;
            
        }



public double plotn0(double w)
        {
            // Starting guess for reduced density w is chosen by range: ideal-gas value Pi*zkr/ta
            // for gas or low pressure, a damped form for 1 <= Pi <= 20, and a fixed 2.75 for high
            // pressure or liquid side. If none matches (ta < 1 and Pi equals Pis), the incoming w
            // is returned unchanged.
            if (ta >= 1 && Pi < 1)
                w = Pi*zkr/ta;
            else if (ta >= 1 && Pi >= 1 && Pi <= 20)
                w = 9*Pi*zkr/(ta*(1.1*Pi + 0.7));
            else if(ta >= 1 && Pi > 20)
                w = 2.75;

            else if (ta < 1)
            {
                // Pis is the reduced saturation pressure from plotn(), so below the critical
                // temperature the guess picks the vapour branch when Pi < Pis and the dense branch
                // when Pi > Pis.
                if (Pi < Pis)
                    w = Pi*zkr/ta;
                if (Pi > Pis)
                    w = 2.75;
            }

            return w;
        }
        
        #endregion



        /// <summary>
        /// Empty array: this method needs no mixture components.
        /// </summary>
        private readonly GasMixComponentsEnum_VK[] m_MyGasComponents = new GasMixComponentsEnum_VK[0];

        #region == Constructors

        public GasMixPropsCalcWrappler_Azot_Elnevio()
            : base(C_MethodName, MetodFeaturesEnum.NoFeatures)
        {
        } // end of GasMixPropsCalcWrappler_Azot_Elnevio()


        /// <summary>
        ///     Параметры компонентов, задействованных в данной газовой смеси
        /// </summary>
        /// <returns>
        ///     Кол-во Компонентов и их параметры (Output)
        /// </returns>
        public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
        {
            // Fixed (1, 1) bounds for every component, consistent with pure nitrogen.
            return new Tuple<double, double>(1, 1);
        }

        /// <summary>
        ///     Вернуть список необходимых для этого метода параметров основных компонент
        /// </summary>
        /// <returns></returns>
        public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
        {
            return m_MyGasComponents;
        } // end of GetRequiredGasCmps()

        #endregion // Constructors

        #region == Methods override (must be realised in derived classes)

        /// <summary>
        ///     Задать катекоторые параметры текущей газовой смеси для данного метода. Разумеется, речь идет о доле ОДНОГО
        ///     компонента, а остльные пересчитываются тут же
        /// </summary>
        /// return:
        ///     -null  - если все задано корректно
        ///     -string - если какая-то проблема ("выход за пределы", например) и их текст
        public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double value, bool needRecalculate = true)
        {
            return null;
        }
        #endregion
    }
    #endregion
} // end of namespace VK_UTSW_Ver8.GasPropsCalcs 
