using System.Collections.Generic;

namespace LANTAFEN.Core.Stability
{
  /// <summary>
  /// Statistics of a long window kept as consecutive segments, each a TypicalStatistics, so that
  /// no single pass runs over more than about SINGLEQUEUE_LIMIT samples. The boundaries are
  /// ascending indexes: segment k spans indexes[k] to indexes[k + 1] - 1, the last one runs to
  /// the last index inclusive.
  /// </summary>
  class TypicalSegmentStatistics : IStatistics
  {
    private SampledData _Data;
    private readonly List<TypicalStatistics> _Segments = new List<TypicalStatistics>();
    private readonly StatisticInfo _StatisticInfo = new StatisticInfo();

    public TypicalSegmentStatistics(SampledData data, int[] indexes)
    {
      _Data = data;
      _StatisticInfo.SampledData = data;
      for (int k = 0; k < indexes.Length - 1; k++)
      {
        int head = (k == indexes.Length - 2) ? indexes[k + 1] : indexes[k + 1] - 1;
        _Segments.Add(new TypicalStatistics(data, head, indexes[k]));
      }
    }

    public int Start
    {
      get { return ((IStatistics)_Segments[0]).Start; }
    }

    public int End
    {
      get { return ((IStatistics)_Segments[_Segments.Count - 1]).End; }
    }

    public int Count
    {
      get
      {
        int count = 0;
        foreach (TypicalStatistics segment in _Segments)
          count += segment.Count;
        return count;
      }
    }

    public bool IsEmpty
    {
      get { return Count == 0; }
    }

    public SampledData SampledData
    {
      get { return _Data; }
    }

    /// <summary>
    /// Every segment keeps its length; the newest ends at currentHead and each older one ends
    /// right before the next.
    /// </summary>
    public void Update(SampledData data, int currentHead)
    {
      _Data = data;
      _StatisticInfo.SampledData = data;
      int head = currentHead;
      for (int k = _Segments.Count - 1; k >= 0; k--)
      {
        int count = _Segments[k].Count;
        _Segments[k].UpdateAttachInfo(data, head);
        head -= count;
      }
    }

    public void MoveForward()
    {
      foreach (TypicalStatistics segment in _Segments)
        segment.MoveForward();
    }

    /// <summary>
    /// The segments' results merged: the extreme lists of all segments, their summed Sum and
    /// Count. A NaN sample in any segment empties the lists and makes the sum NaN, as it does
    /// for one TypicalStatistics.
    /// </summary>
    public StatisticInfo StatisticInfo
    {
      get
      {
        List<float> min = new List<float>();
        List<float> max = new List<float>();
        double sum = 0;
        int count = 0;
        foreach (IStatistics segment in _Segments)
        {
          StatisticInfo info = segment.StatisticInfo;
          if (info.Count > 0)
          {
            min = TypicalStatistics.GetNewList(min, info.Min, true);
            max = TypicalStatistics.GetNewList(max, info.Max, false);
            sum += info.Sum;
            count += info.Count;
          }
        }
        if (double.IsNaN(sum) || count == 0)
        {
          min = new List<float>();
          max = new List<float>();
          sum = double.NaN;
        }
        _StatisticInfo.Min = min;
        _StatisticInfo.Max = max;
        _StatisticInfo.Sum = sum;
        _StatisticInfo.Count = count;
        _StatisticInfo.Average = (float)(count != 0 ? sum / count : float.PositiveInfinity);
        return _StatisticInfo;
      }
    }
  }
}
