namespace LANTAFEN.Core.Stability
{
  /// <summary>
  /// A window over a SampledData ring buffer, from Start (oldest) to End (newest) inclusive, and
  /// the statistics of the samples in it.
  /// </summary>
  public interface IStatistics
  {
    int Start { get; }
    int End { get; }
    int Count { get; }
    bool IsEmpty { get; }
    SampledData SampledData { get; }
    /// <summary>
    /// Binds the window to data and moves its end to currentHead, keeping its length.
    /// </summary>
    void Update(SampledData data, int currentHead);
    StatisticInfo StatisticInfo { get; }
    /// <summary>
    /// Slides the window one sample forward, after a sample was added.
    /// </summary>
    void MoveForward();
  }
}
