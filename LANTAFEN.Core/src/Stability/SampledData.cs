/*
 * Keeps the most recent samples in a fixed ring of floats, filled with NaN until written, and
 * attaches a statistics object that follows a window ending at the newest sample. Add writes the
 * next slot under a lock and advances the statistics. SetSamplesInfo and CreateStatistics pick a
 * TypicalStatistics for windows up to 500 samples and a TypicalSegmentStatistics over block
 * boundary indexes for larger ones. Window indexes count back from the newest slot and may be
 * negative.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANTAFEN.Core.Stability
{
  public class SampledData
  {
    public const int SINGLEQUEUE_LIMIT = 500;
    public const float DATAVALUE_DEFAULT = float.NaN;

    private int _Count;
    public float[] Datas
    {
      get { return _Datas; }
      private set { _Datas = value; }
    }
    private float[] _Datas = new float[0];
    private int _Capacity = 0;
    public int Capacity
    {
      get
      {
        return _Capacity;
      }
      // Only the constructor sets this. A changed positive value allocates a new NaN-filled array,
      // drops earlier samples and trims Count to fit.
      private set
      {
        if (_Capacity != value)
        {
          if (value > 0)
          {
            _Capacity = value;
            _Datas = new float[_Capacity];
            for (int i = 0; i < _Capacity; i++)
            {
              _Datas[i] = DATAVALUE_DEFAULT;
            }
            if (Count > _Capacity)
              Count = _Capacity;
          }
        }
      }
    }

    public int Count
    {
      get
      {
        return _Count;
      }
      private set
      {
        if (value <= 0)
          value = 0;
        if (value > Capacity)
          value = Capacity;
        _Count = value;
      }
    }
    /// <summary>
    /// 指示采集过数据是否大于容量？？
    /// </summary>
    public bool IsFull { get; private set; }

    private int _Current = -1;
    public int Current
    {
      get
      {
        return _Current;
      }
      // Negative values become 0. Values at or past Capacity wrap to 0 and set IsFull, which
      // nothing here resets, so the ring restarts after its last slot.
      private set
      {
        if (value < 0)
          value = 0;
        else if (value >= Capacity)
        {
          IsFull = true;
          value = 0;
        }
        _Current = value;
      }
    }

    private IStatistics _Statistics = SampledData.EmptyStatistics;
    /// <summary>
    /// 数据需求需要进行统计的部分
    /// </summary>
    public IStatistics Statistics
    {
      get { return _Statistics; }
      set
      {
        // Replaces the statistics and anchors them at Current only for a non-null object that is
        // new or bound to another SampledData; null is ignored.
        if (value != null && (this._Statistics != value || this != value.SampledData))
        {
          lock (syncObj)
          {
            _Statistics = value;
            // 更新统计元
            _Statistics.Update(this, Current);
          }
        }
      }
    }

    public static readonly IStatistics EmptyStatistics = new TypicalStatistics(null, 0, 0);


    public SampledData(int capacity)
    {
      Capacity = (capacity < 100) ? 100 : capacity;
      IsFull = false;
    }

    public void SetSamplesInfo(int newCount)
    {
      if (Count != newCount)
      {
        // newCount参数需要判断是否在规定的范围内
        if (newCount < 1)
          newCount = 1; // 限制进行统计数据再最小不能小于1
        else if (newCount > this.Capacity)
          newCount = Capacity; // 限制进行统计的数据量在数据串的最大值内
        this.Count = newCount;

        // _Current记录数据的当前位置
        int lastIndex = Current;
        // The window ends at the newest slot and may start at a negative index. For example,
        // Current 0 with Count 1200 gives firstIndex -1199.
        int firstIndex = lastIndex - Count + 1;
        if (this.Count <= SINGLEQUEUE_LIMIT)
        {
          // 采集数据较少时，仅仅采取传统的统计方式
          Statistics = new TypicalStatistics(this, lastIndex, firstIndex);
        }  //End
        else
        {
          #region 当采集的数据大于500时
          // 单个队列计算的上限也已经超出，进行分段计算
          // 例如10000样本，每一块设置为500:那么共计20块数据

          // 计算分段统计块数
          int blocks = (Count + SINGLEQUEUE_LIMIT - 1) / SINGLEQUEUE_LIMIT;
          // 不被整除的数
          int extraData = Count % blocks;
          // 每块需要计算的数据块
          int dataEachBlock = Count / blocks;

          // In that example, blocks = (1200 + 499) / 500 = 3 and dataEachBlock = 400, so the loop
          // adds -799, -399 and 1. The last entry then becomes -1 and 0 is appended, giving -1199,
          // -799, -399, -1, 0.
          List<int> indexes = new List<int>(blocks + 2);
          indexes.Add(firstIndex);
          for (int i = 0; i < blocks; i++)
          { // 这里得到的块索引，只是均分了任务，非常聪慧的做法
            indexes.Add(indexes[i] + dataEachBlock);
          }

          indexes[indexes.Count - 1] = lastIndex - 1;
          indexes.Add(lastIndex);
          Statistics = new TypicalSegmentStatistics(this, indexes.ToArray());
        }
          #endregion
      }
    }

    public void Dispose()
    {
      if (_Datas != null)
      {
        // 清空数据队列
        Array.Clear(_Datas, 0, _Datas.Length);
        _Datas = null;
      }
    }

    /// <summary>
    /// Refills every slot with NaN but keeps Current, Count, IsFull and the statistics object.
    /// </summary>
    public void Clear()
    {
      for (int i = 0; i < _Capacity; i++)
      {
        _Datas[i] = DATAVALUE_DEFAULT;
      }
    }


    public void Add(float value)
    {
      lock (syncObj)
      {
        // Current starts at -1, so the first sample lands in slot 0.
        Current += 1;
        if (Current >= Capacity)
          Current = 0;
        Datas[Current] = value;
        if (Statistics != null)
          Statistics.MoveForward();
      }
    }

    public float GetOffsetCurrentData(int offset)
    {
      // Wraps only once, so offsets within plus or minus the capacity are handled. For example,
      // capacity 100, Current 3 and offset -5 read slot 98.
      int index = Current + offset;
      if (index < 0)
      {
        index += Datas.Length;
      }
      else if (index >= Datas.Length)
      {
        index -= Datas.Length;
      }
      return Datas[index];
    }

    private object syncObj = new object();
    /// <summary>
    /// 获取当前索引向前推多少位置达到稳定
    /// </summary>
    public int GetStabledTime(float targetValue, float targetTolerance, int DwellSecond, float stabilityTolerance)
    {
      // Counts consecutive samples backwards from the newest, up to DwellSecond of them, that lie
      // within targetTolerance of the target and within stabilityTolerance of the newest sample.
      // It stops at the first miss, and an unwritten NaN slot fails both tests.
      int stableCnt = 0;
      float lastStableValue = GetOffsetCurrentData(0);
      for (int i = 0; i < DwellSecond; i++)
      {
        if (Math.Abs(GetOffsetCurrentData(-i) - targetValue) <= targetTolerance
          && Math.Abs(GetOffsetCurrentData(-i) - lastStableValue) <= stabilityTolerance)
        {
          stableCnt++;
        }
        else
        {
          break;
        }
      }
      return stableCnt;
    }

    /// <summary>
    /// Builds the same window shape as SetSamplesInfo but anchored at index 0 instead of Current.
    /// Count is raised to at least 1, then lowered to the capacity if it exceeds it, or otherwise
    /// to 50000. For example, count 1000 yields -999, -499, -1, 0.
    /// </summary>
    public static IStatistics CreateStatistics(SampledData data, int count)
    {
      //PAYATTENTION: 因为这个方法已经给了开放接口可以指定统计的总数量，所以这里需要确定以下参数合理不超出范围
      if (count <= 0)
        count = 1; // 限制统计数量不能小于1
      else if (data != null && count > data.Capacity)
        count = data.Capacity; //统计数量必须小于数据总容量
      else if (count > 50000)
        count = 50000; // 采样数量不得大于50000，有极限参数
      {
        // 得到统计范围最后一个数据的的索引
        int lastIndex = 0;

        // 得到统计范围第一个数据的索引
        int firstIndex = lastIndex - count + 1;

        if (count <= SINGLEQUEUE_LIMIT)
        {
          // 采集数据较少时，仅仅采取传统的统计方式
          return new TypicalStatistics(data, lastIndex, firstIndex);
        }  //End
        else
        {
          #region 当采集的数据大于500时
          // 单个队列计算的上限也已经超出，进行分段计算
          // 例如10000样本，每一块设置为500:那么共计20块数据

          // 计算分段统计块数
          int blocks = (count + SINGLEQUEUE_LIMIT - 1) / SINGLEQUEUE_LIMIT;
          // 不被整除的数
          int extraData = count % blocks;
          // 每块需要计算的数据块
          int dataEachBlock = count / blocks;

          List<int> indexes = new List<int>(blocks + 2);
          indexes.Add(firstIndex);
          for (int i = 0; i < blocks; i++)
          { // 这里得到的块索引，只是均分了任务，非常聪慧的做法
            indexes.Add(indexes[i] + dataEachBlock);
          }

          indexes[indexes.Count - 1] = lastIndex - 1;
          indexes.Add(lastIndex);

          return new TypicalSegmentStatistics(data, indexes.ToArray());
          #endregion
        }
      }
    }
  }
}
