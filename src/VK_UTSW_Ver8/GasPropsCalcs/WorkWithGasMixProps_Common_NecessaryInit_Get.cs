/*
 * Supplies the constructor and the input side of a calculator: storing density and humidity, and
 * loading a whole gas mix. Density can be set only when MetodFeatures includes
 * NeedEnter_DencityStd; otherwise SetGasDensity_20C throws. SetGasCmpsMolarParts feeds each
 * component to SetGasMolarPart without recalculation, runs RecalculateCoeffs_WithGasMix once if no
 * component reported a message, and stores the outcome for RecalculateCoeffsResult.
 */
using System;
using System.Collections.Generic;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
    internal abstract partial class WorkWithGasMixProps_Common
    {
        public bool NeedEnterDencity
        {
            get
            {
                return ((MetodFeatures & MetodFeaturesEnum.NeedEnter_DencityStd) == MetodFeaturesEnum.NeedEnter_DencityStd);
            }
        }

        protected double m_Zc = double.NaN;

        protected WorkWithGasMixProps_Common(string _CalcName, MetodFeaturesEnum _MetodFeatures)
        {
            CalcName = _CalcName;
            MetodFeatures = _MetodFeatures;
        }

        public virtual Tuple<double, double> GetStdDencity_MinMax()
        {
            return null;
        }

        /// <summary>
        /// Returns null on success, and the stored value is read back unchanged through
        /// Density_20C.
        /// </summary>
        public virtual string SetGasDensity_20C(double density)
        {
            if (NeedEnterDencity)
            {
                m_Dencity_20 = density;

                return null;
            }
            else
                throw new InvalidOperationException("Для метода расчёта '" + CalcName + "' плотность при С.У. вычисляется алгоритмом");
        }
        public double Density_20C
        {
            get
            {
                return m_Dencity_20;
            }
        }

        public virtual double Humidity_Abs
        {
            get
            {
                return m_Humidity_Abs;
            }
            set
            {
                m_Humidity_Abs = value;
            }
        }

        public virtual Tuple<double, double> GetHumidityAbs_MinMax()
        {
            return null;
        }

        /// <summary>
        /// Components are fed in the SortedList's key order. Rejection messages are joined with ";"
        /// and a CRLF; if any exist, the recalculation is skipped and the joined text is both
        /// stored and returned. An empty list goes straight to the recalculation.
        /// </summary>
        public virtual string SetGasCmpsMolarParts(SortedList<GasMixComponentsEnum_VK, double> cmpsMolarParts)
        {
            string result = null;
            string resMess = string.Empty;

            foreach (var item in cmpsMolarParts)
            {
                // Passing false defers the coefficient rebuild, so it runs once for the whole mix
                // instead of once per component.
                result = SetGasMolarPart(item.Key, item.Value, false);

                if (result != null)
                {
                    if (resMess.Length != 0)
                        resMess += ";\r\n";

                    resMess += result;
                }
            }

            if (resMess.Length == 0)
                resMess = RecalculateCoeffs_WithGasMix();

            m_RecalculateCoeffsResult = resMess;

            return resMess;
        }

        public string RecalculateCoeffsResult
        {
            get
            {
                return m_RecalculateCoeffsResult;
            }
        }
    }
}
