/*
 * Computes natural gas properties from the standard density and the molar parts of nitrogen and
 * carbon dioxide. The setters range-check input, store it in fields and call
 * RecalculateCoeffs_WithGasMix. Once all three inputs are known, that method derives the methane
 * part, Zc, Me, H and the molar density, and sets GasMixValues_OK. CalculateProperties relies on
 * those derived fields: it checks temperature and pressure, solves a cubic for the compressibility
 * factor Z, computes current density and optionally adiabatic exponent, speed of sound and
 * viscosity. It refuses to calculate while GasMixValues_OK is false.
 */
using System;
using System.Collections.Generic;

namespace VK_UTSW_Ver8.GasPropsCalcs
{
	internal class VK_GOST30319p2_2015: WorkWithGasMixProps_Common
	{
		#region Class constants
		public const string C_MethodName = "ГОСТ 30319.2-2015";
		/// <summary>
		/// Both bounds are compared strictly everywhere, so 0.6599 and 1.0501 themselves are
		/// rejected.
		/// </summary>
		public const double C_MinDencity = 0.6599;
		public const double C_MaxDencity = 1.0501;
		/// <summary>
		/// This is a fraction, not percent; SetGasMolarPart applies the same limit as 20.01 %.
		/// </summary>
		public const double C_MaxAzotAndCO2part = 0.2001;
		#endregion Class constants

		public override GasMixComponentsEnum_VK[] GetRequiredGasCmps()
		{
			// Returns the field's array itself rather than a copy.
			return m_MyGasComponents;
		}

		private readonly GasMixComponentsEnum_VK[] m_MyGasComponents = new GasMixComponentsEnum_VK[]
		{
			GasMixComponentsEnum_VK.Азот,
			GasMixComponentsEnum_VK.ДиоксидУглерода
		};

		/// <summary>
		/// NaN marks an unset input; RecalculateCoeffs_WithGasMix derives nothing until xa, xy and
		/// m_Dencity_20 are all set.
		/// </summary>
		private double xa = Double.NaN; //Молярная доля азота
		private double xy = Double.NaN; //Молярная доля диоксида углерода
		private double xe = Double.NaN; //Молярная доля метана
		private double Me = Double.NaN; //Молярная масса природного газа
		/// <summary>
		/// Set to 128.64 + 47.479 * Me and used by CalculateProperties in the VSSAZ and VK2
		/// polynomials.
		/// </summary>
		private double H = Double.NaN;
		private double MolarDencity_20C = Double.NaN;

		public VK_GOST30319p2_2015() : base(C_MethodName, MetodFeaturesEnum.NeedEnter_DencityStd)
		{
		}

		public override Tuple<double, double> GetStdDencity_MinMax()
		{
			return new Tuple<double, double>(C_MinDencity, C_MaxDencity);
		}

		public override Tuple<double, double> GetGasMixComponent_MinMax(GasMixComponentsEnum_VK gasId)
		{
			Tuple<double, double> result = null;
			// Limits are fractions (0 to 0.2001), while the setters take percent; any other
			// component gets null.
			if (gasId == GasMixComponentsEnum_VK.ДиоксидУглерода || gasId == GasMixComponentsEnum_VK.Азот)
			{
				result = new Tuple<double, double>(0, C_MaxAzotAndCO2part);
			}
			return result;
		}

		/// <summary>
		/// Пересчитать приведённую плотность по метану, молярную теплоту сгорания, молярную массу
		/// </summary>
		/// <returns>Строка с причиной неудачи или null если всё ОК</returns>
		public override string RecalculateCoeffs_WithGasMix()
		{
			string result = null;
			if(!Double.IsNaN(xy) && !Double.IsNaN(xa) && !Double.IsNaN(m_Dencity_20))
			{
				// CalculateProperties checks this flag before using any derived value.
				GasMixValues_OK = C_MinDencity < m_Dencity_20 && m_Dencity_20 < C_MaxDencity && 0 <= xa && xa < C_MaxAzotAndCO2part && 0 <= xy && xy < C_MaxAzotAndCO2part;
				if(GasMixValues_OK)
				{
					// Example: density 0.68, xa 0.01, xy 0.005 gives xe 0.985, z0 about 0.04347,
					// Zc about 0.99811, Me about 16.07 and H about 891.5.
					xe = 1 - xa - xy;
					double z0_verchnee_znachenie = 0.0741 * m_Dencity_20 - 0.006 - 0.063 * xa - 0.0575 * xy;
					m_Zc = 1 - z0_verchnee_znachenie * z0_verchnee_znachenie; //Не путать с Z273
					Me = (24.05525 * m_Zc * m_Dencity_20 - 28.0135 * xa - 44.01 * xy) / xe;
					H = 128.64 + 47.479 * Me;
					MolarDencity_20C = 24.05525 * m_Dencity_20 * m_Zc;
				}
				else
				{
					// The derived fields keep their previous values, but GasMixValues_OK is now
					// false, so CalculateProperties refuses them.
					return "Метод расчёта непригоден для заданных значений";
				}
			}
			else
			{
				result = "Не задана плотность газа, молярная доля азота или углекислого газа";
			}
			m_RecalculateCoeffsResult = result;
			return result;
		}

		public override string SetGasCmpsMolarParts(SortedList<GasMixComponentsEnum_VK, double> cmpsMolarParts)
		{
			// Percent values are read by key with no range check; the SortedList indexer throws
			// KeyNotFoundException if either component is missing.
			xa = cmpsMolarParts[GasMixComponentsEnum_VK.Азот] / 100d;
			xy = cmpsMolarParts[GasMixComponentsEnum_VK.ДиоксидУглерода] / 100d;
			return m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
		}
		
		public override string SetGasDensity_20C(double density)
		{
			string result = null;
			if(density > C_MinDencity && density < C_MaxDencity)
			{
				m_Dencity_20 = density;
				// The recalculation message is not passed on; an in-range density always returns
				// null here.
				RecalculateCoeffs_WithGasMix();
			}
			else
			{
				result = $"Для метода '{C_MethodName}' плотность при С.У. должна быть в диапазоне от {C_MinDencity:N2} до {C_MaxDencity:N2} кг/м³";
			}
			return result;
		}
		
		public override string SetGasMolarPart(GasMixComponentsEnum_VK component, double valueInPerc, bool needRecalculate = true)
		{
			string result = null;
			if(component == GasMixComponentsEnum_VK.Азот || component == GasMixComponentsEnum_VK.ДиоксидУглерода)
			{
				// 20.01 % matches C_MaxAzotAndCO2part; N0 formatting shows it as 20 in the
				// message.
				if(0 <= valueInPerc && valueInPerc < 20.01)
				{
					switch(component)
					{
						case GasMixComponentsEnum_VK.Азот:
							xa = valueInPerc / 100;
							break;
						case GasMixComponentsEnum_VK.ДиоксидУглерода:
							xy = valueInPerc / 100;
							break;
					}

					// Passing false lets a caller set both components and recalculate once.
					if(needRecalculate)
					{
						m_RecalculateCoeffsResult = RecalculateCoeffs_WithGasMix();
					}
				}
				else
				{
					result = $"Молярная доля компонента '{GetGasComponentNameById(component)}' не должна превышать {20.01:N0}%";
				}
			}
			else
			{
				result = $"Компонент " + GetGasComponentNameById(component) + " не используется в " + C_MethodName;
			}
			return result;
		}
		
		public override string CalculateProperties(double T_C, double P_MPa, double H01, ref GasMixPropsResult updatedProps)
		{
			// Inputs and stored values are written before the range check, so a refused call still
			// returns them.
			updatedProps.Clear();
			updatedProps.T_C = T_C;
			updatedProps.P_MPa = P_MPa;

			updatedProps.Density_20C = m_Dencity_20;
			updatedProps.MolarDencity_20C = MolarDencity_20C;
			updatedProps.Zc = m_Zc;

			double T_K = T_C + C_Temperature_0C_K; //К

			// Negated comparisons make a NaN temperature or pressure fail too; all bounds are
			// strict.
			if(!GasMixValues_OK || !(T_K > 249) || !(T_K < 351) || !(P_MPa > 0.09) || !(P_MPa < 7.51))
			{
				return "Метод расчёта непригоден для заданных " + (GasMixValues_OK ? "значений давления и температуры" : "свойств газовой смеси");
			}
			string result = null;
			try
			{
				double AA = m_Dencity_20;
				double VS;
				double VSSAZ, VSSAZ2;
				double Q;
				double Q2;
				double VS1;
				double VS1SAZ;
				double VS12;
				double Q1;
				double Q12;
				double VK1;
				double VKSAZ;
				double VKSAZ2;
				double QQ1;
				double QQ12;
				double VK2;
				double VKOMB;
				double VK3;
				double VK4;
				double VK5;
				double bb;
				double gg;
				double p1;
				double Z1;
				double VL1;
				double VL2;
				double VL3;
				
				// Temperature polynomials in Horner form; VSSAZ and VK2 also use H, so the gas mix
				// must be recalculated first.
				VS = 0.72 + 0.00001875 * (320d - T_K) * (320d - T_K);
				VSSAZ2 = 0.000877118 + (-0.00000556281 + 0.00000000881514 * T_K) * T_K;
				Q = -0.000000824747 + (4.31436E-09 - 6.08319E-12 * T_K) * T_K;
				VSSAZ = -0.425468 + (0.002865 - 0.00000462073 * T_K) * T_K + VSSAZ2 * H + Q * H * H;
				Q2 = -0.1446 + (0.00074091 - 0.00000091195 * T_K) * T_K;
				VS1 = -0.339693 + (0.00161176 - 0.00000204429 * T_K) * T_K;
				VS1SAZ = -0.86834 + (0.0040376 - 0.0000051657 * T_K) * T_K;
				VS12 = 0.000646422 + (-0.00000422876 + 0.00000000688157 * T_K) * T_K;
				Q1 = -0.000000332805 + (0.0000000022316 - 3.67713E-12 * T_K) * T_K;
				Q12 = 0.0078498 + (-0.000039895 + 0.000000061187 * T_K) * T_K;
				VK1 = 0.0020513 + (0.000034888 - 0.000000083703 * T_K) * T_K;
				VKSAZ = 0.00552066 + (-0.0000168609 + 0.0000000157169 * T_K) * T_K;
				VKSAZ2 = 0.00358783 + (0.00000806674 - 0.0000000325798 * T_K) * T_K;
				// Combines the coefficients with xe, xa and xy into a quadratic term; VKOMB does
				// the same as a cubic term.
				QQ1 = xe * xe * VSSAZ + xe * xa * VS * (VSSAZ + Q2) - 1.73 * xe * xy * Math.Sqrt(VSSAZ * VS1SAZ) + xa * xa * Q2 + 2 * xa * xy * VS1 + xy * xy * VS1SAZ;
				QQ12 = 0.92 + 0.0013 * (T_K - 270);
				VK2 = -0.302488 + (0.00195861 - 0.00000316302 * T_K) * T_K + VS12 * H + Q1 * H * H;
				VKOMB = xe * xe * xe * VK2 + 3 * xe * xe * xa * QQ12 * Math.Pow((VK2 * VK2 * Q12), 0.3333333333333333) + 2.76 * xe * xe * xy * Math.Pow((VK2 * VK2 * VK1), 0.3333333333333333) + 3 * xe * xa * xa * QQ12 * Math.Pow((VK2 * Q12 * Q12), 0.3333333333333333) + 6.6 * xe * xa * xy * Math.Pow((VK2 * Q12 * VK1), 0.3333333333333333) + 2.76 * xe * xy * xy * Math.Pow((VK2 * VK1 * VK1), 0.3333333333333333) + xa * xa * xa * Q12 + 3 * xa * xa * xy * VKSAZ + 3 * xa * xy * xy * VKSAZ2 + xy * xy * xy * VK1;
				gg = 1000 * P_MPa / (2.7715 * T_K);
				VK3 = gg * QQ1;
				VK4 = gg * gg * VKOMB;

				VK5 = 1 + 1.5 * (VK3 + VK4);
				bb = 1 + VK3;
				// Cardano-style real root of a cubic; if VK5 squared is below bb cubed, Math.Sqrt
				// yields NaN and Z becomes NaN without an exception.
				p1 = VK5 - Math.Sqrt(VK5 * VK5 - bb * bb * bb);
				// Math.Pow gives NaN for a negative base with a fractional exponent, so the root
				// is taken of the magnitude and the sign restored: p1 = -8 gives VL1 = -2.
				VL1 = Math.Pow(Math.Abs(p1), 0.3333333333333333);
				if(p1 < 0)
				{
					VL1 = -VL1;
				}
				VL2 = (1 + VL1 + bb / VL1) / 3;

				Z1 = VL2;
				updatedProps.Z = Z1;
				double rho = 1000 * updatedProps.MolarDencity_20C * P_MPa / (8.31451 * T_K * Z1);
				updatedProps.Density_Cur = rho;
				
				if(updatedProps.CalculateAllProps)
				{
					// These properties are computed only when CalculateAllProps is set.
					VL3 = Math.Pow(P_MPa / T_K, 1.43);
					double temp800 = Math.Pow(P_MPa / T_K, 0.8);
					updatedProps.Adiabat = 1.556 * (1 + 0.074 * xa) - 0.00039 * T_K * (1 - 0.68 * xa) - 0.208 * AA + VL3 * (384d * (1 - xa) * temp800 + 26.4 * xa);
					// Uses Adiabat assigned just above, so these two lines must keep this order.
					updatedProps.SpeedOfSound = 18.591 * Math.Sqrt(T_K * updatedProps.Adiabat * updatedProps.Ksg_20 / m_Dencity_20);

					//Расчёт вязкости
					double temp1 = P_MPa / (2.9585 * (1.608 - 0.05994 * m_Dencity_20 + xy - 0.392 * xa));
					double temp2 = T_K / (88.25 * (0.9915 + 1.759 * m_Dencity_20 - xy - 1.681 * xa));
					// When temp2 equals 1 the divisor is zero, which in double arithmetic gives
					// infinity rather than an exception.
					updatedProps.Viscosity = 3.24 * (Math.Sqrt(T_K) + 1.37 - 9.09 * Math.Pow(m_Dencity_20, 0.125)) * (1 + temp1 * temp1 / (30 * (temp2 - 1))) / (Math.Sqrt(m_Dencity_20) + 2.08 - 1.5 * (xa + xy));
				}
			}
			catch(Exception ex)
			{
				// Any exception is returned as its message instead of propagating.
				result = ex.Message;
			}
			return result;
		}
	}
}
