/*
 * Holds the data of a flow-rate check: timed samples make up a single measurement, measurements
 * make up a check point, and check points plus test conditions make up a protocol.
 * Set_Flowrate_Etalon_AndRecalc must run on each measurement before
 * BP20CheckQ_V2_CheckPoint.GetValues, which averages the values it computes.
 */
using System;
using System.Collections.Generic;

namespace GALDELIX.DataIO.SlaveDevices.UFG
{
  [Serializable]
  class CurValuesGrp
  {
    /// <summary>
    /// ts is the sample time, used by MeasDuration; the three readings start as NaN.
    /// </summary>
    public TimeSpan ts;
    public float Qw;
    public float T;
    public float P;
    public CurValuesGrp()
    {
      ts = TimeSpan.Zero;
      Qw = float.NaN;
      T = float.NaN;
      P = float.NaN;
    }
  }

  [Serializable]
  class BP20CheckQ_V2_SingleMeasuring
  {
    public List<CurValuesGrp> CurValueList;

    public TimeSpan MeasDuration
    {
      get
      {
        TimeSpan ts = TimeSpan.Zero;
        // Takes the last sample minus the first, so samples must be in time order; with fewer than
        // two samples the duration is zero.
        if (CurValueList.Count >= 2)
          ts = CurValueList[CurValueList.Count-1].ts - CurValueList[0].ts;
        return ts;
      }
    }
    public int Measure_Values
    {
      get { return CurValueList.Count; }
    }

    public static readonly double S_MaxFlowDeviationR = 0.025;
    public double Flowrate_Etalon { get; private set; }
    public double Flowrate_Etalon_RErrorP { get; private set; }

    public double Flowrate_Measured { get; private set; }
    public double Flowrate_Measured_Deviation { get; private set; }
    public double Flowrate_ErrorA { get; private set; }
    public double Flowrate_ErrorR { get; private set; }

    public BP20CheckQ_V2_SingleMeasuring()
    {
      CurValueList = new List<CurValuesGrp>();
    }

    public void Clear()
    {
      CurValueList.Clear();
        Flowrate_Etalon = double.NaN;
        Flowrate_Measured = double.NaN;
        Flowrate_ErrorA = double.NaN;
        Flowrate_ErrorR = double.NaN;
    }

    public void Set_Flowrate_Etalon_AndRecalc(double Qet, double QetRerror)
    {
      Flowrate_Etalon = Qet;
      Flowrate_Etalon_RErrorP = QetRerror;
      // With fewer than two samples or a zero reference, only the two reference values are stored
      // and the measured results keep their earlier values.
      if (CurValueList.Count >= 2)
        if (Qet != 0)
        {
          double n1N = 1.0 / CurValueList.Count;
          double qmed = 0;
          for (int i=0; i<CurValueList.Count; i++)
          {
            qmed += CurValueList[i].Qw;
          }
          qmed *= n1N;
          Flowrate_Measured = qmed;
          Flowrate_ErrorA = qmed - Qet;
          // Example: samples 10 and 12 with Qet 10 give mean 11, absolute error 1 and relative
          // error 0.1.
          Flowrate_ErrorR = (qmed - Qet) / Qet;

          // Отклонение расхода
          double maxQed = Double.NaN;
          for (int i = 0; i < CurValueList.Count; i++) 
          {
            double g = CurValueList[i].Qw - qmed;
            // Keeps the signed difference with the largest magnitude, and the earlier sample wins
            // a tie. Samples 10 and 12 give −1, so the deviation is −1/11.
            if (Double.IsNaN(maxQed) || (Math.Abs(g) > Math.Abs(maxQed)))
              maxQed = g;
          }
          if (qmed != 0)
            Flowrate_Measured_Deviation = maxQed / qmed;
          else
            Flowrate_Measured_Deviation = 1.0;
        }
    }
  }

  [Serializable]
  class BP20CheckQ_V2_CheckPoint
  {
    public List<BP20CheckQ_V2_SingleMeasuring> SingleMeasuringList;

    public int MeasuringCount 
    {
      get{return SingleMeasuringList.Count;}
    }

    public BP20CheckQ_V2_CheckPoint()
    {
      SingleMeasuringList = new List<BP20CheckQ_V2_SingleMeasuring>();
    }

    public string GetValues(out double Qet, out double Qizm, out double K, out double rErr)
    {
      // The returned string is always empty; results come through the out values, which stay NaN
      // for an empty list.
      string errorMessgae = string.Empty;
      Qet = Double.NaN;
      Qizm = Double.NaN;
      K = Double.NaN;
      rErr = Double.NaN;
      if (SingleMeasuringList.Count > 0)
      {
        double rErrQetalon = 0.0;
        Qet = 0;
        Qizm = 0;
        double deltaMeteringExecutorRatio2 = 2.6030820491461892e-05;
        double n1N = 1.0 / SingleMeasuringList.Count;
        for (int i = 0; i < SingleMeasuringList.Count; i++)
        {
          Qet += SingleMeasuringList[i].Flowrate_Etalon;
          Qizm += SingleMeasuringList[i].Flowrate_Measured;
          rErrQetalon += SingleMeasuringList[i].Flowrate_Etalon_RErrorP;
        }
        Qet *= n1N;
        Qizm *= n1N;
        rErrQetalon *= n1N;
        // K scales measured flow to the reference. With Qizm zero it stays NaN, and so do the
        // later results.
        if (Qizm != 0)
          K = Qet / Qizm;

        // With a single measurement rErr stays NaN.
        if (SingleMeasuringList.Count > 1)
        {
          // СКО
          double[] del = new double[SingleMeasuringList.Count];
          double del_med = 0;
          for (int i = 0; i < SingleMeasuringList.Count; i++)
          {
            // Because K = Qet/Qizm, the corrected values average to Qet, so del_med is zero up to
            // rounding.
            del[i] = (SingleMeasuringList[i].Flowrate_Measured * K) - Qet;
            del_med += del[i];
          }
          del_med *= n1N;

          double Sr = 0.0;
          for (int i = 0; i < SingleMeasuringList.Count; i++)
          {
            Sr += (del[i] - del_med) * (del[i] - del_med);
          }
          // Sample standard deviation, dividing by n − 1.
          Sr = Math.Sqrt(Sr / (SingleMeasuringList.Count - 1));

          // Доверительный интервал
          double dE = 2.0 * Math.Sqrt(rErrQetalon * rErrQetalon * Qet * Qet * deltaMeteringExecutorRatio2 + Sr * Sr);

          // Доверительные отклонения
          double bep = del_med + dE;
          double bem = del_med - dE;

          // Делим на Qet
          double RP = bep / Qet;
          double RM = bem / Qet;

          // Определяем максимальный предел погрешности
          rErr = Math.Abs(RP) >= Math.Abs(RM) ? RP : RM;
          if (rErr < 0)
            rErr = 0.0001 * Math.Floor(rErr * 10000);
          else
            rErr = 0.0001 * Math.Ceiling(rErr * 10000);
        }
      }
      return errorMessgae;
    }
  }
  
  /// <summary>
  /// Marked serializable so a protocol can be stored whole, together with its check points.
  /// </summary>
  [Serializable]
  class BP20CheckQ_V2_ProtocolOfCheck
  {
    public BP20CheckQ_V2_CheckPoint[] CheckPoints;
    public string str_Qmin;
    public string str_Qmax;
    public string str_EtalonName;
    public string str_Conditions_T1;
    public string str_Conditions_T2;
    public string str_Conditions_P1;
    public string str_Conditions_P2;
    public string str_Conditions_H1;
    public string str_Conditions_H2;
    public decimal ErrorRatioP_Etalon;
    public decimal MinMeasuringPoints; // Число измерений в точке
    internal string str_Gas;
  }
}
