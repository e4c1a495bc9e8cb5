using System;


using System.Drawing;

using System.Windows.Forms;



namespace GALDELIX.DataIO.SlaveDevices.UFG

{
	/// <summary>

	/// Расширенный просмотр шума

	/// </summary>

	partial class Form_Diagnostic_Noise_Advanced : Form

	{

		#region private static fields

		//Цвета диаграмм:

		private static readonly Color S_Color_Ray_1 = Color.Black;

		private static readonly Color S_Color_Ray_2 = Color.DarkGray;

		private static readonly Color S_Color_Ray_3 = Color.Gray;

		private static readonly Color S_Color_Ray_4 = Color.Brown;

		private static readonly Color S_Color_Ray_5 = Color.RosyBrown;

		private static readonly Color S_Color_Ray_6 = Color.IndianRed;

		private static readonly Color S_Color_Ray_7 = Color.LightCoral;

		private static readonly Color S_Color_Ray_8 = Color.Orange;

		/// <summary>
		/// Indexed by ray number from 0; a ninth ray has no colour.
		/// </summary>
		private static readonly Color[] S_Color_Rays = { S_Color_Ray_1, S_Color_Ray_2, S_Color_Ray_3, S_Color_Ray_4, S_Color_Ray_5, S_Color_Ray_6, S_Color_Ray_7, S_Color_Ray_8 };

		#endregion

		#region private AccDataRecord class

		/// <summary>

		/// Вспомогательный класс, предназначенный для накопления всех данных, полученных в ходе сеанса связи с поверяемым устройством. 

		/// Хранит значения скорости звука, АРУ и ОСШ (SNR)

		/// </summary>

		private class AccDataRecord

		{

			public readonly long CurTime_MS;

			/// <summary>

			/// Маска доступных лучей

			/// </summary>

			public readonly int AvailableRaysMask;

			/// <summary>

			/// Данные по скоростям звука по лучам (один элемент - скорость для одного луча)

			/// </summary>

			public readonly float[] SpeedsOfSound;

			/// <summary>

			/// Данные по АРУ по лучам (один элемент - АРУ для одного луча)

			/// </summary>

			public readonly float[] AGCValues;

			/// <summary>

			/// Данные по ОСШ, измеренные в лучах (один элемент - ОСШ для одного луча)

			/// </summary>

			public readonly float[] SNRValues;

            public AccDataRecord(long _CurTime_MS, IUfgDiagnosticData mySlaveRef)

			{
                CurTime_MS = _CurTime_MS;
                AvailableRaysMask = mySlaveRef.AvailableRaysMask;
                SpeedsOfSound = new float[mySlaveRef.vis_raySpeeds.Length];

				AGCValues = new float[mySlaveRef.vis_rayAgcIndexes.Length];

				SNRValues = new float[mySlaveRef.vis_snrValues.Length];

				// Speeds are copied for every ray regardless of the mask.
				Buffer.BlockCopy(mySlaveRef.vis_raySpeeds, 0, SpeedsOfSound, 0, SpeedsOfSound.Length * sizeof(float));

				for (int i = 0; i < AGCValues.Length; i++)

				{

					// Bit i of the mask marks ray i as present; absent rays keep 0 in AGCValues
					// and SNRValues.
					if ((mySlaveRef.AvailableRaysMask & (1 << i)) == 0)

						continue;

					// The device picks the AGC table by its first-stage gain Rg and adds the Rg term to the
					// second table's value; an index past the end of a table gives NaN.
					AGCValues[i] = mySlaveRef.GetAgcValue_DB(i);

					try

					{

						SNRValues[i] = (float)(C_SNR_MinValueDB2 * Math.Log10(mySlaveRef.vis_snrValues[i]));

					}

					catch

					{

						SNRValues[i] = float.NaN;

					}

				}

			}


		}

		#endregion

		#region private OscillogrammsContainer class

		private class OscillogrammsContainer

		{

			public double SampleRate;

			private int m_QuantityOfRays;

			public int QuantityOfRays

			{

				get { return m_QuantityOfRays; }

				set { m_QuantityOfRays = value; }

			}

			public double[,] F_Af_Ab;

			public void SetTimelineAndRaysCnt(int N, int Fd, int quantityOfRays)

			{

				SampleRate = Fd;

				// Row 0 holds the time axis; each ray then takes four rows, so the array needs 4 *
				// quantityOfRays + 1 rows.
				F_Af_Ab = new double[(4 * quantityOfRays) + 1, N];

				// Sample period in microseconds, e.g. Fd = 2,000,000 gives 0.5 µs per sample.
				double step_mks = (1000 * 1000) / (double)Fd;

				for (int i = 0; i < N; i++)

				{

					F_Af_Ab[0, i] = Math.Round(i * step_mks, 1);

				}

			}

			//ray нумеруется с 1, subray нумеруется с 0

			public void LoadOscillogramm(int ray, int subray, float[] samples)

			{

				// Copies only as many samples as both the row and the input hold; extra samples
				// are dropped and unfilled points stay at their previous value.
				int size = (this.F_Af_Ab.GetLength(1) < samples.Length) ? this.F_Af_Ab.GetLength(1) : samples.Length;

				// Maps ray 1..N and subray 0..3 to a row: ray 2, subray 0 gives row 5. Row 0 is
				// never written here.
				ray = 4 * (ray - 1) + (subray + 1);

				for (int i = 0; i < size; i++)

				{

					F_Af_Ab[ray, i] = samples[i];

				}

			}


			public void LoadOscillogramm(int ray, float[,] samples)

			{

				int size = (this.F_Af_Ab.GetLength(1) < samples.GetLength(1)) ? this.F_Af_Ab.GetLength(1) : samples.GetLength(1);

				ray = 4 * (ray - 1) + 1;

				// Each row of samples fills the next subray row of this ray, so samples must have
				// at most four rows or it spills into the next ray.
				for (int i = 0; i < samples.GetLength(0); i++)

				{

					for (int j = 0; j < size; j++)

					{

						F_Af_Ab[ray + i, j] = samples[i, j];

					}

				}

			}

			public double MaxX

			{

				// Last time value on the axis; NaN until SetTimelineAndRaysCnt has run.
				get { return (this.F_Af_Ab == null) ? double.NaN : this.F_Af_Ab[0, this.F_Af_Ab.GetLength(1) - 1]; }

			}

		}

		#endregion

		#region private UpdateMyView_Dlg delegate

		/// <summary>

		/// Делегат, предназначенный для асинхронного запуска обновления представления

		/// </summary>

		/// <param name="slave_Ref">Ссылка на объект "подчинённого" устройства - откуда надо брать данные</param>

		private delegate void UpdateMyView_Dlg(IUfgDiagnosticData slave_Ref);

		#endregion

	}

}
