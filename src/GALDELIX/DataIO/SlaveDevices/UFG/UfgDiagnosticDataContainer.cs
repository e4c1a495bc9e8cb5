/*
 * Holds one diagnostic snapshot of a multi-ray device and derives per-ray summaries from it. The
 * constructor sizes every per-ray array from maxRaysN and then calls Clear, which fills readings
 * with NaN and resets the two helper objects. The caller then writes raw per-ray values along with
 * Rays_N and Rays_Offset. Calculate_All builds the active-ray bitmask, passes it to the sound and
 * flow calculations, which write into CRaysInfo_Sound and CRaysInfo_Flow, and turns AGC indexes
 * into AGC values through one of two lookup tables. The mean helpers and state properties read the
 * same shared fields without changing them.
 */
using System;
using GALDELIX.Forms.Devices.UFG;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
    /// <summary>
    /// Holds the results of the speed-of-sound check that Calculate_RaysInfo_Sound runs over the
    /// active rays. The caller sets the thresholds and the exclusion mask, and the calculation
    /// fills in the rest.
    /// </summary>
    class CRaysInfo_Sound
    {
        #region [.public fields.]
        public float MeanValue;
        /// <summary>
        /// A ratio, not an absolute value: the largest distance of an included ray from MeanValue,
        /// divided by MeanValue.
        /// </summary>
        public float MaxVSoundRDelta;

        /// <summary>
        /// Thresholds compared with MaxVSoundRDelta. Criteria_2 gives Alarm and Criteria_1 gives
        /// Warning.
        /// </summary>
        public float Criteria_1;
        public float Criteria_2;

        /// <summary>
        /// Bit i set leaves ray i out of both the mean and the delta, even when the ray is in the
        /// active mask.
        /// </summary>
        public UInt32 SOSErrorRaysMask;
        public StateOfValueEnum DeltaVsState;
        #endregion [.public fields.]
        //--------------------------------------------------------------------------------
        #region [.private field's.]

        #endregion [.private field's.]
        //--------------------------------------------------------------------------------
        #region [.public method's.]
        public void Clear()
        {
            this.DeltaVsState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Undefined;
            this.MeanValue = 0.0F;

            // NaN thresholds make every comparison in Calculate_RaysInfo_Sound false, so until the
            // caller sets them DeltaVsState can only become OK.
            this.Criteria_1 = Single.NaN;
            this.Criteria_2 = Single.NaN;

            this.SOSErrorRaysMask = 0;
        }

        #endregion [.public method's.]
        //--------------------------------------------------------------------------------
        #region [.private methode's.]

        #endregion [.private methode's.]
        //--------------------------------------------------------------------------------
        #region .ctor.
        public CRaysInfo_Sound()
        {
        }
        #endregion .ctor.
        //--------------------------------------------------------------------------------
    }
    //-----------------------------------------------------------------------
    class CRaysInfo_Flow
    {
        #region [.public field's.]
        /// <summary>
        /// Scratch array into which Calculate_RaysInfo_FlowProps packs the flow values of the
        /// active rays, one after another in ray order. Position k is therefore the k-th active
        /// ray, not ray k.
        /// </summary>
        public Single[]      Rays_CalcBuf;

        public float         MeanValue;
        /// <summary>
        /// These are ratios of sums over Rays_CalcBuf, and 1 is the neutral value they fall back to
        /// whenever a calculation cannot run or a sum is zero.
        /// </summary>
        public float         FlowProfile;

        public float         FlowSymmetry;
        public float         FlowSwirl;
        #endregion [.public field's.]
        //--------------------------------------------------------------------------------
        #region [.private field's.]

        #endregion [.private field's.]
        //--------------------------------------------------------------------------------
        #region [.public method's.]
        public void Clear()
        {
            this.MeanValue = 0.0F;
            this.FlowProfile = 1.0F;
            this.FlowSymmetry = 1.0F;
            this.FlowSwirl = 1;
        }
        #endregion [.public method's.]
        //--------------------------------------------------------------------------------
        #region [.private methode's.]

        #endregion [.private methode's.]
        //--------------------------------------------------------------------------------
        #region .ctor.
        public CRaysInfo_Flow(int maxRaysN)
        {
            // Allocated once. Clear leaves its contents alone because each calculation overwrites
            // every slot it later reads.
            this.Rays_CalcBuf = new float[maxRaysN];

            this.Clear();
        }
        #endregion .ctor.
        //--------------------------------------------------------------------------------
    }
    //-----------------------------------------------------------------------
    class UfgDiagnosticDataContainer
    {
        #region [.public field's.]
        public Int32 CountOfUpdate;

        public readonly Int32  DeviceVersionId;

        /// <summary>
        /// Rays_Nmax fixes the array sizes and the loop bounds. Rays_N consecutive rays, starting
        /// at bit Rays_Offset, count as active; see GetAvailableRaysMask.
        /// </summary>
        public readonly Int32  Rays_Nmax;
        public Int32  Rays_N;
        public Int32  Rays_Offset;

        /// <summary>
        /// The constructor sets this equal to Rays_Nmax. If a caller changes it, Calculate_All
        /// takes its second AGC branch, which fills slots i and i + 8.
        /// </summary>
        public Int32  AgcAndSnrSubRays_Nmax;

        /// <summary>
        /// Both AGC arrays hold 2 * maxRaysN entries, like the SNR and error arrays.
        /// </summary>
        public Int32[] Rays_AgcIndexes;
        public Single[] Rays_AgcValuesDB;

        public Single[] Rays_SpeedsOfSound;
        public Single[] Rays_SpeedsOfFlow;
        public Single[] Rays_SnrValues;

        public Single[] Rays_PercOfErrors;

        public CRaysInfo_Sound RaysInfo_Sound;
        public CRaysInfo_Flow  RaysInfo_Flow;

        public float             AbsPressure_MPa;
        public float             Temperature_C;

        public UInt32            AlarmCode;
        public UInt32            AlarmsMask;
        public UInt32            WarningsCode;

        public float             DeviceT;
        public Single            SupplyVoltage;

        public Int32?             BatteryLevel;

        internal Int32            Sensor_PT_EnabledFlags; // bit0 - T, bit1 - P
        internal float            Qwork;

        internal Single           FlowSpeed_Mean;
        internal Single           SoundSpeed_Mean;
        internal Single           Diameter;

        internal UInt32            Statuses_Extended;

        internal Int32 Rg;

        public String[] AlarmCodeFlagsImpl;
        #endregion [.public field's.]

        //--------------------------------------------------------------------------------
        #region [.private static readonly field.]
        private static readonly float[] S_AgcValuesByIndex = new float[]
        {
            110.4F, 110, 109.5F, 109.1F, 108.6F, 108.2F, // 0-5
            107.7F, 107.3F, 106.9F, 106.4F, 106, 105.5F, // 6-11
            105.1F, 104.6F, 104.2F, 103.7F, 103.3F, 102.8F, // 12-17
            102.4F, 102, 101.5F, 101.1F, 100.6F, 100.2F, // 18-23
            99.7F, 99.3F, 98.8F, 98.4F, 97.9F, 97.5F, // 24-29
            97.1F, 96.6F, 96.2F, 95.7F, 95.3F, 94.8F, // 30-35
            94.4F, 93.9F, 93.5F, 93, 92.6F, 92.1F, // 36-41
            91.7F, 91.3F, 90.4F, 90.4F, 89.9F, 89.5F, // 42-47
            89, 88.1F, 88.1F, 87.7F, 87.3F, 86.8F, // 48-53
            85.9F, 85.9F, 85.5F, 85, 84.6F, 83.7F, // 54-59
            83.7F, 83.2F, 82.8F, 82.3F, 81.5F, 81.5F, // 60-65
            81, 80.6F, 80.1F, 79.2F, 79.2F, 78.8F, // 66-71
            78.3F, 77.9F, 77, 77, 76.6F, 76.1F, // 72-77
            75.7F, 75.2F, 74.8F, 74.3F, 73.9F, 73.4F, // 78-83
            73, 72.6F, 72.1F, 71.6F, 71.2F, 70.8F, // 84-89
            70.3F, 69.9F, 69.4F, 69, 68.5F, 68.1F, // 90-95
            67.6F, 67.2F, 66.7F, 66.3F, 65.8F, 65.4F, // 96-101
            65, 64.5F, 64.1F, 63.7F, 63.2F, 62.7F, // 102-107
            62.3F, 61.8F, 61.4F, 61, 60.5F, 60.1F, // 108-113
            59.6F, 59.2F, 58.8F, 58.3F, 57.9F, 57.4F, // 114-119
        };

        /// <summary>
        /// Second lookup table, also 120 entries, used only when Rg is positive. Calculate_All adds
        /// an Rg-dependent term to the value it reads, and an index at or past the end yields NaN.
        /// </summary>
        private static readonly float[] S_AgcValuesByIndex_2 = new float[]
        {
            23.7F,     22.515F,   21.389F,   20.320F,   19.304F,   18.339F, // 0-5
            17.422F,   16.551F,   15.723F,   14.937F,   14.190F,   13.481F, // 6-11
            12.807F,   12.166F,   11.558F,   10.980F,   10.431F,    9.909F, // 12-17
            9.414F,    8.943F,    8.496F,    8.071F,    7.668F,    7.284F, // 18-23
            6.920F,    6.574F,    6.245F,    5.933F,    5.636F,    5.355F, // 24-29
            5.087F,    4.833F,    4.591F,    4.361F,    4.143F,    3.936F, // 30-35
            3.739F,    3.552F,    3.375F,    3.206F,    3.046F,    2.893F, // 36-41
            2.749F,    2.611F,    2.357F,    2.357F,    2.239F,    2.127F, // 42-47
            2.021F,    1.824F,    1.824F,    1.732F,    1.646F,    1.564F, // 48-53
            1.411F,    1.411F,    1.341F,    1.273F,    1.210F,    1.092F, // 54-59
            1.092F,    1.037F,    0.985F,    0.936F,    0.845F,    0.845F, // 60-65
            0.803F,    0.762F,    0.724F,    0.654F,    0.654F,    0.621F, // 66-71
            0.590F,    0.560F,    0.506F,    0.506F,    0.481F,    0.457F, // 72-77
            0.434F,    0.412F,    0.391F,    0.372F,    0.353F,    0.336F, // 78-83
            0.319F,    0.303F,    0.288F,    0.273F,    0.260F,    0.247F, // 84-89
            0.234F,    0.223F,    0.212F,    0.201F,    0.191F,    0.181F, // 90-95
            0.172F,    0.164F,    0.155F,    0.148F,    0.140F,    0.133F, // 96-101
            0.127F,    0.120F,    0.114F,    0.109F,    0.103F,    0.098F, // 102-107
            0.093F,    0.088F,    0.084F,    0.080F,    0.076F,    0.072F, // 108-113
            0.068F,    0.065F,    0.062F,    0.059F,    0.056F,    0.053F, // 114-119
        };
        #endregion [.private static readonly field.]
        //--------------------------------------------------------------------------------
        #region [.public method's.]
        public int GetAvailableRaysMask()
        {
            int raysMask = 0;
            for (int rayIndex = 0; rayIndex < this.Rays_N; rayIndex++)
            {
                // Sets bits Rays_Offset through Rays_Offset + Rays_N - 1. For example, Rays_N = 3
                // and Rays_Offset = 2 set bits 2, 3 and 4, giving 28. A Rays_N of zero or less
                // gives 0, which every caller treats as no active rays.
                raysMask |= (1 << (this.Rays_Offset + rayIndex));
            }
            return raysMask;
        }
        public float GetSpeedOfFlow_Mean()
        {
            float speedOfFlow_Mean = 0;
            int raysUsedN = 0;

            int AvailableRaysMask = GetAvailableRaysMask();
            // Only bits below Rays_Nmax are counted, so active bits that the offset pushes past
            // the array size are ignored.
            for (int i = 0; i < this.Rays_Nmax; i++)
            {
                if ((AvailableRaysMask & (1 << i)) != 0)
                {
                    raysUsedN++;
                    speedOfFlow_Mean += this.Rays_SpeedsOfFlow[i];
                }
            }
            // With no counted ray the result is NaN instead of a division by zero. A NaN in any
            // counted ray, as left by Clear, also makes the mean NaN.
            return raysUsedN != 0 ? speedOfFlow_Mean / raysUsedN : Single.NaN;
        }

        public Single GetSNR_Mean()
        {
            float snr_Mean = 0;
            int raysUsedN = 0;

            int AvailableRaysMask = GetAvailableRaysMask();

            for (int i = 0; i < this.Rays_Nmax; i++)
            {
                if ((AvailableRaysMask & (1 << i)) != 0)
                {
                    ++raysUsedN;
                    // Reads the first Rays_Nmax slots of the doubled array, indexed by ray number.
                    snr_Mean += this.Rays_SnrValues[i];
                }
            }
            return raysUsedN != 0 ? snr_Mean / raysUsedN : Single.NaN;
        }
        #endregion [.public method's.]
        //--------------------------------------------------------------------------------
        #region [.private methode's.]
        private void Calculate_RaysInfo_Sound(int raysMask)
        {
            // The sum is gathered in MeanValue itself and divided later. Rays outside raysMask or
            // flagged in SOSErrorRaysMask are left out.
            this.RaysInfo_Sound.MeanValue = 0.0F;
            int rays_inc = 0;
            for (int i = 0; i < this.Rays_Nmax; i++)
            {
                if (((raysMask & (1 << i)) != 0) && ((this.RaysInfo_Sound.SOSErrorRaysMask & (1 << i)) == 0))
                {
                    rays_inc++;
                    this.RaysInfo_Sound.MeanValue += this.Rays_SpeedsOfSound[i];
                }
            }
            // If no ray qualified or the sum is not positive, MeanValue keeps the raw sum, and
            // MaxVSoundRDelta and DeltaVsState keep whatever they held before.
            if ((this.RaysInfo_Sound.MeanValue > 0.0F) && (rays_inc > 0))
            {
                this.RaysInfo_Sound.MeanValue /= (float)(rays_inc);

                this.RaysInfo_Sound.MaxVSoundRDelta = 0.0F;
                for (int i = 0; i < this.Rays_Nmax; i++)
                {
                    if (((raysMask & (1 << i)) != 0) && ((this.RaysInfo_Sound.SOSErrorRaysMask & (1 << i)) == 0))
                    {
                        float raySoundDelta = System.Math.Abs(this.Rays_SpeedsOfSound[i] - this.RaysInfo_Sound.MeanValue);

                        if (this.RaysInfo_Sound.MaxVSoundRDelta < raySoundDelta)
                            this.RaysInfo_Sound.MaxVSoundRDelta = raySoundDelta;
                    }
                }
                // MeanValue is known to be positive here. Example: rays at 338, 340 and 342 give a
                // mean of 340 and a largest delta of 2, so the ratio is about 0.0059.
                this.RaysInfo_Sound.MaxVSoundRDelta /= this.RaysInfo_Sound.MeanValue;

                this.RaysInfo_Sound.DeltaVsState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.OK;
                // Criteria_2 is tested before Criteria_1, so a value at or above both gives Alarm.
                // A value below both, or a NaN criterion, leaves the OK set just above.
                if (this.RaysInfo_Sound.MaxVSoundRDelta >= this.RaysInfo_Sound.Criteria_2)
                {
                    this.RaysInfo_Sound.DeltaVsState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Alarm;
                }
                else
                {
                    if (this.RaysInfo_Sound.MaxVSoundRDelta >= this.RaysInfo_Sound.Criteria_1)
                    {
                        this.RaysInfo_Sound.DeltaVsState = GALDELIX.Forms.Devices.UFG.StateOfValueEnum.Warning;
                    }
                }
            }
        }
        private void Calculate_RaysInfo_FlowProps(int raysMask)
        {
            // Every result starts at its neutral value, so each skipped branch below leaves it
            // there.
            this.RaysInfo_Flow.MeanValue = 0.0F;

            this.RaysInfo_Flow.FlowProfile = 1.0F;
            this.RaysInfo_Flow.FlowSymmetry = 1.0F;
            this.RaysInfo_Flow.FlowSwirl = 1.0F;

            //--- Создадим копию скоростей
            int raysN = 0;
            // Packs the active rays densely. With a mask of bits 2, 3 and 4, rays 2, 3 and 4 land
            // at positions 0, 1 and 2.
            for (int i = 0; i < this.Rays_Nmax; i++)
            {
                if ((raysMask & (1 << i)) != 0)
                {
                    this.RaysInfo_Flow.Rays_CalcBuf[raysN++] = this.Rays_SpeedsOfFlow[i];
                }
            }

            // With fewer than two active rays no ratio is computed.
            if (raysN >= 2)
            {
                int nHalf = raysN / 2;
                // For an odd count the middle element belongs to neither half. For example, raysN
                // = 5 gives nHalf 2 and a second half starting at 3, so position 2 is skipped.
                int nSecondHalfStart = (raysN % 2 == 0) ? nHalf : (nHalf + 1);

                //--- FlowSymmetry
                {
                    float v1 = 0, v2 = 0;
                    for (int i = 0; i < raysN; i++)
                    {
                        if (i < nHalf)
                        {
                            v1 += this.RaysInfo_Flow.Rays_CalcBuf[i];
                        }
                        if (i >= nSecondHalfStart)
                        {
                            v2 += this.RaysInfo_Flow.Rays_CalcBuf[i];
                        }
                    }

                    if ((v1 != 0) && (v2 != 0))
                    {
                        // Symmetry is the second-half sum over the first-half sum; for five rays
                        // that is (3 + 4) over (0 + 1), counted by position. A zero sum on either
                        // side keeps 1.
                        this.RaysInfo_Flow.FlowSymmetry = v2 / v1;
                    }
                }

                //--- FlowSwirl
                {
                    float v1 = 0, v2 = 0;
                    // Pairs even positions against odd positions. For an odd count the last
                    // element is left out, so five rays give positions (1 + 3) over (0 + 2).
                    for (int i = 0; i < nHalf; i++)
                    {
                        v1 += this.RaysInfo_Flow.Rays_CalcBuf[2 * i];
                        v2 += this.RaysInfo_Flow.Rays_CalcBuf[2 * i + 1];
                    }
                    if ((v1 != 0) && (v2 != 0))
                    {
                        this.RaysInfo_Flow.FlowSwirl = v2 / v1;
                    }
                }

                // The profile needs at least three rays. Each count from 3 to 8 names its own
                // outer and central positions.
                if (raysN > 2)
                {
                    float vLow = 0, vCentral = 0;

                    // With three rays, equal values give (v + v) over 2v, so the profile is 1.
                    if (raysN == 3)
                    {
                        vCentral += 2 * this.RaysInfo_Flow.Rays_CalcBuf[1];

                        vLow += this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[2];
                    }

                    if (raysN == 5)
                    {
                        vCentral += this.RaysInfo_Flow.Rays_CalcBuf[1] + this.RaysInfo_Flow.Rays_CalcBuf[2] + this.RaysInfo_Flow.Rays_CalcBuf[3];

                        vLow += 1.5F * (this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[4]);
                    }

                    // The three central positions are weighted by 1.25 against four outer ones.
                    // Seven equal values give 4 over 3.75, about 1.067.
                    if (raysN == 7)
                    {
                        vCentral += 1.25F * (this.RaysInfo_Flow.Rays_CalcBuf[2] + this.RaysInfo_Flow.Rays_CalcBuf[3] + this.RaysInfo_Flow.Rays_CalcBuf[4]);

                        vLow += (this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[1] + this.RaysInfo_Flow.Rays_CalcBuf[5] + this.RaysInfo_Flow.Rays_CalcBuf[6]);
                    }

                    // For even counts the outer and central groups have the same size and no
                    // weights. Six rays leave positions 1 and 4 out.
                    if (raysN == 4)
                    {
                        vCentral += this.RaysInfo_Flow.Rays_CalcBuf[1] + this.RaysInfo_Flow.Rays_CalcBuf[2];

                        vLow += this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[3];
                    }

                    if (raysN == 6)
                    {
                        vCentral += this.RaysInfo_Flow.Rays_CalcBuf[2] + this.RaysInfo_Flow.Rays_CalcBuf[3];

                        vLow += this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[5];
                    }

                    if (raysN == 8)
                    {
                        vCentral += this.RaysInfo_Flow.Rays_CalcBuf[2] + this.RaysInfo_Flow.Rays_CalcBuf[3] + this.RaysInfo_Flow.Rays_CalcBuf[4] + this.RaysInfo_Flow.Rays_CalcBuf[5];

                        vLow += this.RaysInfo_Flow.Rays_CalcBuf[0] + this.RaysInfo_Flow.Rays_CalcBuf[1] + this.RaysInfo_Flow.Rays_CalcBuf[6] + this.RaysInfo_Flow.Rays_CalcBuf[7];
                    }

                    // A count outside 3 to 8, such as 9, matches no branch. Both sums stay 0 and
                    // FlowProfile remains 1.
                    if ((vCentral != 0) && (vLow != 0))
                    {
                        this.RaysInfo_Flow.FlowProfile = vLow / vCentral;
                    }

                } // if (raysN > 2)
            } // if (raysN >= 2)
        }
        #endregion [.private methode's.]
        //--------------------------------------------------------------------------------

        public int Calculate_All()
        {
            // One mask is computed and shared by all three steps, so they agree on which rays
            // count. The same mask is returned.
            int availableRaysMask = GetAvailableRaysMask();

            // Neither calculation reads the other's output, so their order does not change the
            // results.
            this.Calculate_RaysInfo_Sound(availableRaysMask);
            this.Calculate_RaysInfo_FlowProps(availableRaysMask);

            float agcValue_db = Single.NaN;
            // Equal counts, as the constructor sets them, take the per-ray path, where Rg chooses
            // the table.
            if (this.AgcAndSnrSubRays_Nmax == this.Rays_Nmax)
            {
                for(int rayIndex = 0; rayIndex < this.Rays_Nmax; ++rayIndex)
                {
                    // Reset on every pass, so an inactive ray stores NaN instead of the previous
                    // ray's value.
                    agcValue_db = Single.NaN;
                    if ((availableRaysMask & (1 << rayIndex)) != 0)
                    {
                        // An Rg of 0 or less selects the first table. Rg is an Int32, so the NaN test
                        // on it never holds.
                        if (Single.IsNaN(this.Rg) || (this.Rg <= 0))
                        {
                            // An index at or past the table length gives NaN instead of reading
                            // past the end.
                            agcValue_db = this.Rays_AgcIndexes[rayIndex] < UfgDiagnosticDataContainer.S_AgcValuesByIndex.Length ? UfgDiagnosticDataContainer.S_AgcValuesByIndex[this.Rays_AgcIndexes[rayIndex]] : Single.NaN;
                        }
                        else
                        {
                            // Example for the added term: Rg = 50000 gives 20 * log10(100 * 2) =
                            // 20 * log10(200), about 46.02, which is added to the table value.
                            agcValue_db = this.Rays_AgcIndexes[rayIndex] < UfgDiagnosticDataContainer.S_AgcValuesByIndex_2.Length ? UfgDiagnosticDataContainer.S_AgcValuesByIndex_2[this.Rays_AgcIndexes[rayIndex]] : Single.NaN;

                            if (Single.IsNaN(agcValue_db) == false)
                            {
                                // A value from the second table gets a term added that depends on
                                // Rg. This branch is taken only for a positive Rg.
                                agcValue_db += (Single)(20.0 * System.Math.Log10(100.0F * (1.0F + 50000.0F / this.Rg)));
                            }
                        }
                    }

                    this.Rays_AgcValuesDB[rayIndex] = agcValue_db;
                } // for

            } // if (this.AgcAndSnrSubRays_Nmax == this.Rays_Nmax)
            else
            {
                // Each active ray i fills two slots, i and i + 8, both from the first table. Rg is
                // not consulted here.
                for (int rayIndex = 0; rayIndex < this.Rays_Nmax; ++rayIndex)
                {
                    // An inactive ray gets NaN only in slot i; slot i + 8 is written only for
                    // active rays.
                    this.Rays_AgcValuesDB[rayIndex] = Single.NaN;
                    agcValue_db = Single.NaN;

                    if ((availableRaysMask & (1 << rayIndex)) != 0)
                    {
                        this.Rays_AgcValuesDB[rayIndex] = this.Rays_AgcIndexes[rayIndex] < UfgDiagnosticDataContainer.S_AgcValuesByIndex.Length ? UfgDiagnosticDataContainer.S_AgcValuesByIndex[this.Rays_AgcIndexes[rayIndex]] : Single.NaN;
                        this.Rays_AgcValuesDB[rayIndex + 8] = this.Rays_AgcIndexes[rayIndex + 8] < UfgDiagnosticDataContainer.S_AgcValuesByIndex.Length ? UfgDiagnosticDataContainer.S_AgcValuesByIndex[this.Rays_AgcIndexes[rayIndex + 8]] : Single.NaN;
                    }
                } // for
            } // else

            return availableRaysMask;
        }
        //--------------------------------------------------------------------------------

        private String[] WarningCodeFlagsImpl { get { return null; } }

        /// <summary>
        /// This and the other StateOfValueEnum properties below read no field and always return
        /// Undefined.
        /// </summary>
        public StateOfValueEnum FlowSpeed_State
        {
            get { return StateOfValueEnum.Undefined; }
        }
        public StateOfValueEnum FlowRate_State
        {
            get { return StateOfValueEnum.Undefined; }
        }

        public bool? Sensor_P_IsOK
        {
            get
            {
                bool? p_IsOK = null;

                // Only the values 2 and 3 give a pressure result of true. Any other value gives
                // null, never false.
                if ((this.Sensor_PT_EnabledFlags == 2) || (this.Sensor_PT_EnabledFlags == 3))
                {
                    p_IsOK = true;
                }
                return p_IsOK;
            }
        }
        public bool? Sensor_T_IsOK
        {
            get
            {
                bool? t_IsOK = null;

                // Only exactly 1 or 3 gives true. A value of 5 also has bit0 set but gives null,
                // and 0 or 2 give null, never false.
                if ((this.Sensor_PT_EnabledFlags == 1) || (this.Sensor_PT_EnabledFlags == 3))
                {
                    t_IsOK = true;
                }

                return t_IsOK;
            }
        }
        public StateOfValueEnum Temperature_State
        {
            get { return StateOfValueEnum.Undefined; }
        }
        public StateOfValueEnum Pressure_State
        {
            get { return StateOfValueEnum.Undefined; }
        }

        public StateOfValueEnum StateOfZc
        {
            get { return StateOfValueEnum.Undefined; }
        }

        public StateOfValueEnum Bat_LowVoltage
        {
            get { return StateOfValueEnum.Undefined; }
        }
        public StateOfValueEnum ExtMemory_OK
        {
            get { return StateOfValueEnum.Undefined; }
        }
        public StateOfValueEnum US_TooManyErrors
        {
            get { return StateOfValueEnum.Undefined; }
        }
        public StateOfValueEnum US_TooManyPollution
        {
            get { return StateOfValueEnum.Undefined; }
        }
        /// <summary>
        /// Always NaN. The relative spread that Calculate_All computes is kept in
        /// RaysInfo_Sound.MaxVSoundRDelta instead.
        /// </summary>
        public Double SpeedOfSound_RErr
        {
            get { return Double.NaN; }
        }
        public void Clear()
        {
            // Each pass clears slots 2i and 2i + 1 of the doubled arrays, so together the passes
            // cover all 2 * Rays_Nmax entries.
            for (int rayIndex = 0; rayIndex < this.Rays_Nmax; rayIndex++)
            {
                this.Rays_SpeedsOfSound[rayIndex] = Single.NaN;
                this.Rays_SpeedsOfFlow[rayIndex] = Single.NaN;

                this.Rays_PercOfErrors[2 * rayIndex + 0] = Single.NaN;
                this.Rays_PercOfErrors[2 * rayIndex + 1] = Single.NaN;

                this.Rays_SnrValues[2 * rayIndex + 0] = Single.NaN;
                this.Rays_SnrValues[2 * rayIndex + 1] = Single.NaN;

                this.Rays_AgcValuesDB[2 * rayIndex + 0] = Single.NaN;
                this.Rays_AgcValuesDB[2 * rayIndex + 1] = Single.NaN;
            }

            this.AbsPressure_MPa = Single.NaN;
            this.Temperature_C = Single.NaN;
            
            this.AlarmCode = 0;
            // Every bit of the mask is set, unlike the two codes, which are zeroed.
            this.AlarmsMask = UInt32.MaxValue;
            this.WarningsCode = 0;

            this.DeviceT = Single.NaN;
            this.SupplyVoltage = Single.NaN;

            this.BatteryLevel = null;

            // Zero makes both Sensor_P_IsOK and Sensor_T_IsOK return null.
            this.Sensor_PT_EnabledFlags = 0;
            this.Qwork = Single.NaN;

            this.FlowSpeed_Mean = Single.NaN;
            this.SoundSpeed_Mean = Single.NaN;
            this.Diameter = Single.NaN;

            this.Statuses_Extended = 0;

            // Rg goes back to 0, which makes Calculate_All use the first AGC table.
            this.Rg = 0;

            //--------------------
            this.RaysInfo_Sound.Clear();
            // The helper results go back to their defaults. Rays_CalcBuf, Rays_AgcIndexes, Rays_N,
            // Rays_Offset and CountOfUpdate keep their values.
            this.RaysInfo_Flow.Clear();
        }
        //--------------------------------------------------------------------------------
        public UfgDiagnosticDataContainer(Int32 maxRaysN, Int32 _DeviceVersionId)
        {
            this.Rays_Nmax = maxRaysN;
            // Starting equal to Rays_Nmax selects the per-ray branch of Calculate_All.
            this.AgcAndSnrSubRays_Nmax = maxRaysN;
            this.DeviceVersionId = _DeviceVersionId;

            this.CountOfUpdate = 0;

            this.Rays_SpeedsOfSound = new float[maxRaysN];
            this.Rays_SpeedsOfFlow = new float[maxRaysN];

            // The SNR, error, AGC index and AGC value arrays hold two entries per ray, while the
            // sound and flow arrays hold one.
            this.Rays_SnrValues = new float[2 * maxRaysN];
            this.Rays_PercOfErrors = new float[2 * maxRaysN];

            this.Rays_AgcIndexes = new int[2 * maxRaysN];
            this.Rays_AgcValuesDB = new Single[2 * maxRaysN];

            // Both helpers must exist before Clear runs, because Clear calls Clear on each of
            // them.
            this.RaysInfo_Sound = new CRaysInfo_Sound();
            this.RaysInfo_Flow = new CRaysInfo_Flow(maxRaysN);

            // Clear runs last because it writes into every array built above. Rays_N stays at its
            // default of 0, so no ray is active until the caller sets it.
            this.Clear();
        }
    }
}
