namespace VK_UTSW_Ver8.GasPropsCalcs
{
    /// <summary>
    /// Результаты расчёта свойств газовой смеси в точке T/P. Калькулятор сначала вызывает Clear(),
    /// потом заполняет то, что умеет считать; не рассчитанное остаётся NaN.
    /// </summary>
    public class GasMixPropsResult
    {
        public double T_C;
        public double P_MPa;
        public double Density_20C;          //плотность при стандартных условиях, кг/м³
        public double MolarDencity_20C;
        public double MolarDencity_Cur;
        public double Zc;                   //коэфф. сжимаемости при стандартных условиях
        public double Z;                    //коэфф. сжимаемости при рабочих условиях
        public double Density_Cur;          //плотность при рабочих условиях, кг/м³
        public double Adiabat;
        public double SpeedOfSound;         //м/с
        public double Viscosity;            //мкПа*с
        public double Dencity_PC;           //псевдокритическая плотность
        public double tau;                  //приведённая температура
        public CalculateStatusEnum StatusOfCalc;

        /// <summary>
        /// Считать всё (адиабату, скорость звука, вязкость) или только Z и плотность.
        /// Задаётся вызывающим один раз, Clear() его не сбрасывает.
        /// </summary>
        public bool CalculateAllProps;

        public GasMixPropsResult()
        {
            Clear();
        }

        /// <summary>
        /// Коэффициент сжимаемости Z/Zc (К = Z/Zc)
        /// </summary>
        public double Ksg_20
        {
            get
            {
                return Z / Zc;
            }
        }

        public void Clear()
        {
            T_C = double.NaN;
            P_MPa = double.NaN;
            Density_20C = double.NaN;
            MolarDencity_20C = double.NaN;
            MolarDencity_Cur = double.NaN;
            Zc = double.NaN;
            Z = double.NaN;
            Density_Cur = double.NaN;
            Adiabat = double.NaN;
            SpeedOfSound = double.NaN;
            Viscosity = double.NaN;
            Dencity_PC = double.NaN;
            tau = double.NaN;
            StatusOfCalc = CalculateStatusEnum.NotSet;
        }
    }
}
