/*
 * Holds liquid property results and creates the calculator that fills them. LiquidPropsValues
 * carries temperature, pressure and computed properties, with NaN marking a value not set.
 * CreateCalculator maps a method name to a LiquidProps_Common subclass whose CalculateProperties
 * overwrites such an object.
 */
namespace GALDELIX.LiquidProps
{
    internal class LiquidPropsValues
    {
        /// <summary>
        /// Sets the inputs and resets both computed properties to NaN, so a failed calculation
        /// leaves no stale result behind.
        /// </summary>
        public void Clear(double T = double.NaN, double P = double.NaN)
        {
            T_C = T;
            P_MPa = P;
            SpeedOfSound = double.NaN;
            Viscosity = double.NaN;
        }

        public double T_C = double.NaN;
        public double T_K
        {
            get
            {
                // Example: 20 °C gives 293.15 K, equal to C_Temperature_Std_K, and NaN stays NaN.
                return (double.IsNaN(T_C)) ? double.NaN : T_C + 273.15;
            }
        }
        public double P_MPa = double.NaN;
        public double SpeedOfSound = double.NaN;
        public double Viscosity = double.NaN;
    }
    internal abstract class LiquidProps_Common
    {
        protected const double R_aga = 8.31451;
        protected const double R_вниц = 8.31451;
        public const double C_Pressure_Std_MPa = 0.101325;  //Стандартное Давление
        public const double C_Temperature_Std_K = 293.15;
        public const double C_Temperature_0C_K = 0 + 273.15;

        protected bool PropsValues_OK;

        public readonly string CalcName;

        protected string m_RecalculateCoeffsResult = null;

        /// <summary>
        /// The names that CreateCalculator accepts.
        /// </summary>
        public static readonly string[] AvailableWorkers = new string[]
        {
            LiquidProps_Water_5_Vss.C_MethodName
        };

        /// <summary>
        /// Если при расчете возникла ошибка, то возвращаем строку с описанием ошибки
        /// </summary>
        /// <param name="T_C">Температура</param>
        /// <param name="P_MPa">Давление</param>
        /// <param name="updatedProps">Рассчитанные свойства</param>
        public abstract string CalculateProperties(double T_C, double P_MPa, ref LiquidPropsValues updatedProps);

        /// <summary>
        /// The name must match exactly; any other name returns null, which callers must check.
        /// </summary>
        internal static LiquidProps_Common CreateCalculator(string calcName)
        {
            LiquidProps_Common worker = null;
            if (calcName == LiquidProps_Water_5_Vss.C_MethodName)
            {
                worker = new LiquidProps_Water_5_Vss();
            }
            return worker;
        }
        protected LiquidProps_Common(string _CalcName)
        {
            CalcName = _CalcName;
        }
    }
}
