/*
 * Holds statistics results: lists of minima and maxima, sum, count and average, plus the stability
 * and target-deviation limits they are judged against. IsStabled compares the peak-to-peak spread
 * with a limit, and IsTargetArrived checks the average against a band around a target. Every
 * property except Target can be set only inside the assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANTAFEN.Core.Stability
{
  public class StatisticInfo
  {
    private List<float> _Min = new List<float>();
    public List<float> Min
    {
      get { return _Min; }
      internal set { _Min = value; }
    }
    private List<float> _Max = new List<float>();
    public List<float> Max
    {
      get { return _Max; }
      internal set { _Max = value; }
    }
    private double _Sum = double.NaN;
    public double Sum
    {
      get { return _Sum; }
      internal set { _Sum = value; }
    }
    private int _Count = 0;
    public int Count
    {
      get { return _Count; }
      internal set { _Count = value; }
    }
    private float _Average = float.NaN;
    public float Average
    {
      get { return _Average; }
      internal set { _Average = value; }
    }
    /// <summary>
    /// The largest maximum minus the smallest minimum, e.g. Max {7, 5} and Min {1, 3} give 6.
    /// Infinity when either list is empty, so IsStabled then fails.
    /// </summary>
    public float PeakToPeak
    {
      get
      {
        if (Max.Count == 0 || Min.Count == 0) return float.PositiveInfinity;
        else return (Max.Max() - Min.Min());
      }
    }

    private double _Stability = double.NaN;
    public double Stability
    {
      get { return _Stability; }
      internal set { _Stability = value; }
    }
    
    private double _TargetDeviation = double.NaN;
    public double TargetDeviation
    {
      get { return _TargetDeviation; }
      internal set { _TargetDeviation = value; }
    }

    private double _Target = double.NaN;
    public double Target
    {
      get { return _Target; }
      set { _Target = value; }
    }

    private SampledData _SampledData;
    /// <summary>
    /// 设置来自与统计相关的SampledData
    /// </summary>
    public SampledData SampledData
    {
      get { return _SampledData; }
      internal set { _SampledData = value; }
    }

    internal StatisticInfo(double stability, double targetDeviation)
    {
      this.Stability = stability;
      this.TargetDeviation = targetDeviation;
    }
    internal StatisticInfo()
    {
    }

    public bool IsStabled()
    {
      // Compares absolute values, so a negative limit acts like its positive. With the default NaN
      // Stability the comparison is false.
      return (Math.Abs(this.PeakToPeak) <= Math.Abs(this.Stability)) ? true : false;
    }

    public bool IsStabled(double stability)
    {
      return (Math.Abs(this.PeakToPeak) <= Math.Abs(stability)) ? true : false;
    }


    public bool IsTargetArrived(double target)
    {
      // Uses Average and TargetDeviation with the target argument, not the Target property.
      return IsTargetArrived(Average, target, this.TargetDeviation);
    }

    public static bool IsTargetArrived(double average, double target, double deviation)
    {
      // The band is inclusive: average 10.5, target 10 and deviation 0.5 arrive, while 10.51 does
      // not. A NaN in any argument gives false.
      return (average >= target - deviation && average <= target + deviation) ? true : false;
    }
  }
}
