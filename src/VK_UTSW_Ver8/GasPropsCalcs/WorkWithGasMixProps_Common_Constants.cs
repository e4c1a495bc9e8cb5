/*
 * Holds the shared constants and per-instance state of the calculator base: standard pressure and
 * temperatures, gas constants, stored density and humidity, and the last recalculation message.
 */
namespace VK_UTSW_Ver8.GasPropsCalcs
{
    internal abstract partial class WorkWithGasMixProps_Common
    {
        public const string C_Const_Ксж = "Ксж=Const";

        protected const double R_aga = 8.31451;
        protected const double R_вниц = 8.31451;

        public const double C_Pressure_Std_MPa = 0.101325;
        public const double C_Temperature_Std_K = 293.15;
        public const double C_Temperature_0C_K = 273.15;

        protected double m_Dencity_20;
        protected double m_Humidity_Abs;
        protected bool GasMixValues_OK;

        public readonly string CalcName;

        public readonly MetodFeaturesEnum MetodFeatures;

        /// <summary>
        /// Set by SetGasCmpsMolarParts and read back through RecalculateCoeffsResult.
        /// </summary>
        protected string m_RecalculateCoeffsResult;
    }
}
