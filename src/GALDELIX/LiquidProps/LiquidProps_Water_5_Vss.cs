/*
 * Computes the speed of sound in water from temperature alone, as a fourth-degree polynomial,
 * while pressure is only recorded.
 */
using System;

namespace GALDELIX.LiquidProps
{
    internal class LiquidProps_Water_5_Vss : LiquidProps_Common
    {
        internal const string C_MethodName = "Скорость звука в воде";
        static readonly double[] A2 = { 1402.4493, 5.00755, -0.05565, 0.00027, -6.91834E-7 };

        public LiquidProps_Water_5_Vss() 
            : 
            base(C_MethodName)
        {
        }

        public override string CalculateProperties(double T_C, double P_MPa, ref LiquidPropsValues updatedProps)
        {
            updatedProps.Clear(T_C, P_MPa);

            string result = null;

            try
            {
                // The bounds are exclusive: 100.0 passes and -0.1 fails. A NaN temperature fails
                // both tests and returns the range message.
                if ((T_C > -0.1) && (T_C < 100.1))
                {
                    // Horner form of A2[0] + A2[1]·T + … + A2[4]·T⁴; 0 °C gives 1402.4493 and 20
                    // °C about 1482.39.
                    updatedProps.SpeedOfSound = A2[0]
                        + T_C * (A2[1]
                        + T_C * (A2[2]
                        + T_C * (A2[3]
                        + T_C * A2[4])));
                }
                else
                {
                    result = "Значение температуры выходит за пределы применимости метода расчёта";
                }
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }
    }
}
