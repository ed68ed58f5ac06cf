/*
 * Keeps min, max, sum and average statistics over a window of a SampledData ring buffer. Tail
 * marks the oldest index and Head the newest, and each carries a flag that flips whenever its
 * index wraps past the buffer capacity. Callers move the window with UpdateAttachInfo,
 * StartIncrement, EndIncrement or MoveForward; these and the StatisticInfo setter mark the data
 * dirty under SyncObj, except an UpdateAttachInfo that leaves both indices unchanged. Reading
 * StatisticInfo through IStatistics recomputes only when dirty. The window is scanned in one or
 * two index ranges through CalculateMinMaxAndSum, and the results are copied into one shared
 * StatisticInfo object that is returned each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANTAFEN.Core.Stability
{
    /// <summary>
    /// 统计信息类
    /// 为防止计算时非静态对象正在修改的情况，需要检查 
    /// REF:调用方未必是“本类中的其他字段、方法及属性”
    /// </summary>
    class TypicalStatistics : IStatistics
    {
        #region 默认值
        /// <summary>
        /// StatisticInfo Min 默认值
        /// </summary>
        public const float MIN_DEFAULT = Single.NegativeInfinity;
        /// <summary>
        /// StatisticInfo Max 默认值
        /// </summary>
        public const float MAX_DEFAULT = Single.PositiveInfinity;
        /// <summary>
        /// StatisticInfo Sum 默认值
        /// </summary>
        public const double SUM_DEFAULT = Double.NaN;
        /// <summary>
        /// StatisticInfo Average 默认值
        /// </summary>
        public const float AVG_DEFAULT = Single.PositiveInfinity;
        #endregion

        /// <summary>
        /// 最值数量
        /// </summary>
        private static readonly int ExtremumCount = 6;
        /// <summary>
        /// 数据是否已更新
        /// </summary>
        private Boolean _DataChanged = false;
        /// <summary>
        /// 同步对象
        /// </summary>
        private object SyncObj = new object();

        #region 重绑定的数据
        /// <summary>
        /// 左区间数据体
        /// </summary>
        private SampledData _Data = null;
        /// <summary>
        /// 尾部(始)所处的段内标识
        /// <remarks>true:数据段本身的索引，false:数据段之外的段，即数据段的上一段</remarks>
        /// </summary>
        private bool _IsTailUp = true;
        /// <summary>
        /// 尾部(始)
        /// <remarks>≤高位的下限1</remarks>
        /// </summary>
        private int _Tail = -1;
        /// <summary>
        /// 头部(末)所处的段内标识
        /// <remarks>true:数据段本身的索引，false:数据段之外的段，即数据段的上一段</remarks>
        /// </summary>
        private bool _IsHeadUp = true;
        /// <summary>
        /// 头部(末)
        /// <remarks>≤高位的下限1</remarks>
        /// </summary>
        private int _Head = -1;
        #endregion

        #region MinMaxAndAverage 数据
        /// <summary>
        /// 最小值的集合
        /// </summary>
        private List<Single> Min
        {
            get;
            set;
        }
        /// <summary>
        /// 最大值的集合
        /// </summary>
        private List<Single> Max
        {
            get;
            set;
        }
        /// <summary>
        /// 总和
        /// <remarks>忽略比较特殊的 double.NaN 和 Double.NegativeInfinity</remarks>
        /// </summary>
        private double Sum
        {
            get;
            set;
        }
        /// <summary>
        /// 统计数量
        /// </summary>
        public int Count
        {
            get
            {
                if (IsEmpty)
                    return 0;
                else
                {
                    // Unwrapped window: for example Tail 3 and Head 7 give 7 - 3 + 1 = 5 samples.
                    if (this.Tail <= this.Head)
                        return this.Head - this.Tail + 1;
                    else
                    {//尾指针在头指针之后
                        // Wrapped window: with capacity 10, Tail 8 and Head 1 give (10 - 8) + 1 +
                        // 1 = 4 samples, at indices 8, 9, 0 and 1.
                        return (this.HightLimit - this.Tail) + this.Head + 1;
                    }
                }
            }
        }
        /// <summary>
        /// 平均值
        /// </summary>
        private Single Average
        {
            get
            {
                int count = this.Count;
                // Sum 12 over 4 samples gives 3; an empty window gives PositiveInfinity, the same
                // value as AVG_DEFAULT, and a NaN Sum gives NaN.
                return (float)(count != 0 ? (Sum / this.Count) : Single.PositiveInfinity);
            }
        }
        #endregion
      
        #region 统计信息
        /// <summary>
        /// 统计信息
        /// </summary>
        private StatisticInfo _StatisticInfo = new StatisticInfo();
        /// <summary>
        /// 统计信息
        /// </summary>
        public StatisticInfo StatisticInfo
        {
            get
            {
                return _StatisticInfo;
            }
            set
            {
                // Null is ignored; the check repeats inside the lock, and the dirty flag makes the
                // next IStatistics read fill the new object's statistics.
                if (value != null)
                {
                    lock (SyncObj)
                    {
                        if (value != null)
                        {
                            _StatisticInfo = value;
                            this._DataChanged = true;
                        }
                    }
                }
            }
        }
        #endregion
        #region 环形数据统计范围
        #region 数据指定范围相关
        /// <summary>
        /// 左区间数据体
        /// </summary>
        public SampledData Data
        {
            get
            {
                return _Data;
            }
            private set
            {
                // The current StatisticInfo is pointed at the same buffer; a StatisticInfo
                // assigned later does not get this buffer automatically.
                _Data = value;
                this.StatisticInfo.SampledData = value;
            }
        }
        /// <summary>
        /// 上限
        /// </summary>
        private int HightLimit
        {
            get
            {
                // Without data the capacity is 0, which makes the index setters store negative
                // values.
                return Data == null ? 0 : Data.Capacity;
            }
        }
        /// <summary>
        /// 尾部(始)
        /// <remarks>
        /// 上限高位 － 1 
        /// ≥0
        /// </remarks>
        /// </summary>
        public int Tail
        {
            get
            {
                return _Tail;
            }
            private set
            {
                // Indices are mapped into 0..capacity-1. With capacity 10, a value of 25 is first
                // clamped to 19, and 19 then becomes 9 with the flag flipped.
                int upLimit = this.HightLimit;
                //上限双倍判断
                if (value >= upLimit * 2)
                    value = upLimit * 2 - 1;
                //下限判断
                if (value < 0)
                {//(( ≥2 - 1) +(<0)) < 0 & -1 + 2
                    // A negative value wraps from the top: -1 becomes capacity - 1 (9 for capacity
                    // 10), and the flag flips.
                    _IsTailUp = !_IsTailUp;
                    _Tail = upLimit + value;

                }//2下限 - 1
                else
                {//上限判断
                    if (value >= upLimit)
                    {//上限双倍判断 上限-1 + 2 & 上限+1 = 上限+1-1
                        // A value from capacity to 2*capacity-1 wraps to the bottom: 10 becomes 0
                        // for capacity 10, and the flag flips.
                        _IsTailUp = !_IsTailUp;
                        _Tail = value - upLimit;
                    }
                    else
                        _Tail = value;
                }
            }
        }
        /// <summary>
        /// 头部(末)
        /// <remarks>
        /// 上限高位 － 1 
        /// </remarks>
        /// </summary>
        public int Head
        {
            get
            {
                return _Head;
            }
            private set
            {
                // Same mapping as Tail: with capacity 10, 10 becomes 0 and -1 becomes 9, each
                // flipping the head flag.
                int upLimit = this.HightLimit;
                //上限双倍判断
                if (value >= upLimit * 2)
                    value = upLimit * 2 - 1;
                //下限判断
                if (value < 0)
                {//(( ≥2 - 1) +(<0)) < 0 & -1 + 2
                    _IsHeadUp = !_IsHeadUp;
                    _Head = upLimit + value;

                }//2下限 ―  1
                else
                {//上限判断
                    if (value >= upLimit)
                    {//上限双倍判断 上限-1 + 2 & 上限+1 = 上限+1-1
                        _IsHeadUp = !_IsHeadUp;
                        _Head = value - upLimit;
                    }
                    else
                        _Head = value;
                }
            }
        }
        /// <summary>
        /// 数据是否为空
        /// <remarks>头指针等于尾指针且头尾指针值与数据范围内的值不等则表示数据为空【增加此标识是为了与头尾指针值与数据范围内的值相等情况区别】</remarks>
        /// </summary>
        public Boolean IsEmpty
        {
            get
            {
                bool retVal = true;
                if (Data != null)
                {
                    // With equal flags the window is empty only when Tail > Head. With different
                    // flags it is empty only when Tail < Head; Tail >= Head then means a wrapped,
                    // non-empty window.
                    if (_IsHeadUp != _IsTailUp || Tail <= Head)
                        retVal = _IsHeadUp != _IsTailUp && Tail < Head;
                }
                return retVal;
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="head"></param>
        /// <param name="tail"></param>
        public TypicalStatistics(SampledData data, int head, int tail)
        {
            // Data has to be set before Head and Tail, because their setters take the wrap limit
            // from Data.Capacity.
            this.Data = data;
            this.Head = head;
            this.Tail = tail;
            this.Min = new List<Single>();
            this.Max = new List<Single>();
            this.Sum = Double.NaN;
            this._DataChanged = true;
        }
        /// <summary>
        /// 对数据采集设置参数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="head"></param>
        /// <param name="tail"></param>
        public void UpdateAttachInfo(SampledData data, int head, int tail)
        {
            lock (SyncObj)
            {
                this.Data = data;
                // The dirty flag is raised only when the requested tail or head differs from the
                // stored index.
                if (Tail != tail || Head != head)
                    _DataChanged = true;
                // Both flags are reset first, so the flags are derived again from the raw
                // arguments and no earlier wrap state carries over.
                this._IsHeadUp = this._IsTailUp = true;
                this.Tail = tail;
                this.Head = head;
            }
        }
        /// <summary>
        /// 对数据采集设置参数
        /// </summary>
        /// <param name="data"></param>
        /// <param name="head"></param>
        public void UpdateAttachInfo(SampledData data, int head)
        {
            // Keeps the current window length: with Count 5 and head 20 the tail becomes 20 - 5 +
            // 1 = 16. Count is taken before the new data is attached.
            UpdateAttachInfo(data, head, head - Count + 1);
        }
        /// <summary>
        /// 写数据结束时
        /// </summary>
        internal void EndIncrement()
        {
            lock (SyncObj)
            {
                // Extends the window by the newest sample; reaching capacity wraps Head to 0 and
                // flips its flag.
                this.Head++;
                _DataChanged = true;
            }
        }
        /// <summary>
        /// 写数据结束时
        /// </summary>
        internal void StartIncrement()
        {
            lock (SyncObj)
            {
                // Drops the oldest sample from the window, wrapping like Head.
                this.Tail++;
                _DataChanged = true;
            }
        }
        /// <summary>
        /// 窗口向前移动
        /// </summary>
        public void MoveForward()
        {
            lock (SyncObj)
            {
                // Slides the window one step while keeping its length.
                this.Tail++;
                this.Head++;
                _DataChanged = true;
            }
        }
        /// <summary>
        /// 由数据计算最小、最大及平均值
        /// </summary>
        private void CalculateMinMaxAndAverage()
        {
            int start = Tail;
            int end = Head;
            // start2 = -1 tells CalculateMinMaxAndSum that there is no second range.
            int start2 = -1, end2 = 0;
            float[] datas = null;
            if (!IsEmpty)
            {
                datas = Data.Datas;
                // A wrapped window is scanned as Tail..HightLimit and then 0..Head; HightLimit is
                // clamped to the last array index inside CalculateMinMaxAndSum.
                if (Tail > Head)
                {
                    end = HightLimit;
                    start2 = 0;
                    end2 = Head;
                }
            }
            //计算
            List<float[]> datasList = CalculateMinMaxAndSum(datas,
                start, end, start2, end2);
            //放置
            this.Min = new List<Single>(datasList[0]);
            this.Max = new List<Single>(datasList[1]);
            this.Sum = datasList[2][0];
        }
        /// <summary>
        /// 由指定的数据计算最小、最大及总和
        /// 需求来源：1.ActualData采集进入的最小、最大及平均值集合 2.SampledData的最小、最大及平均值集合
        /// </summary>
        /// <param name="datas">数据</param>
        /// <param name="start1">计算区域起始索引1 datas.Length≥start1>0</param>
        /// <param name="end1">计算区域结束索引1 datas.Length≥end1>0 </param>
        /// <param name="start2">计算区域起始索引1 datas.Length>start2≥0</param>
        /// <param name="end2">计算区域结束索引1 datas.Length>end2≥0 </param>
        /// <returns>
        /// List【静态数据集】#5(min,max) #count(min) #count(max) #3【[0]Minimum[1]Maximum[2]Sum】
        /// </returns>
        public static List<float[]> CalculateMinMaxAndSum(float[] datas, int start1, int end1, int start2, int end2)
        {
            List<float> min = new List<Single>();
            List<float> max = new List<Single>();
            double sum = Double.NaN;

            // Null data or a negative start1 returns empty min and max lists and a NaN sum.
            if (datas != null && start1 >= 0)
            {
                int len = datas.Length;
                if (end1 >= len)
                    end1 = len - 1;
                if (end2 >= len)
                    end2 = len - 1;
                // Reversed ranges also give the empty result. With start2 = -1 and end2 = 0 this
                // check passes, and the second loop is skipped.
                if (start1 <= end1 &&
                    start2 <= end2)
                {//确保参数合法
                    sum = 0;
                    bool breakTag = false;
                    for (int i = start1; i <= end1; i++)
                    {
                        Single value = datas[i];
                        // A single NaN sample anywhere in the window voids the whole result.
                        if (Single.IsNaN(value))
                        {
                            breakTag = true;
                            break;
                        }
                        // Each sample is merged so that at most ExtremumCount (6) extremes are
                        // kept; the smallest come first in min and the largest first in max.
                        min = GetNewList(min, new List<Single> { value }, true);
                        max = GetNewList(max, new List<Single> { value }, false);
                        sum += value;
                    }
                    // The second range is read only when the first finished without a NaN and a
                    // second range was given.
                    if (!breakTag && start2 >= 0)
                    {
                        for (int i = start2; i <= end2; i++)
                        {
                            Single value = datas[i];
                            if (Single.IsNaN(value))
                            {
                                breakTag = true;
                                break;
                            }
                            min = GetNewList(min, new List<Single> { value }, true);
                            max = GetNewList(max, new List<Single> { value }, false);
                            sum += value;
                        }
                    }
                    if (breakTag)
                    {
                        min = new List<Single>();
                        max = new List<Single>();
                        sum = Double.NaN;
                    }
                }
            }
            // Result layout: [0] the minima, [1] the maxima, and [2] a single element holding the
            // sum, accumulated as a double but returned as a float.
            return new List<float[]> { min.ToArray(), max.ToArray(), new float[] { (float)sum } };
        }
        /// <summary>
        /// 获取最新（新增数据或者更新的数据）的最小值或最大值信息
        /// </summary>
        /// <param name="oldList"></param>
        /// <param name="addList"></param>
        /// <param name="isMin"></param>
        /// <returns></returns>
        internal static List<float> GetNewList(List<float> oldList, List<float> addList, bool isMin)
        {
            List<float> newList = new List<float>();
            List<float> listOrg = new List<float>();

            listOrg.AddRange(oldList);
            listOrg.AddRange(addList);

            // Up to ExtremumCount values are pulled out in order: old [1,2,3,4,5,6] plus added [0]
            // gives the minima [0,1,2,3,4,5].
            for (int i = 0; i < ExtremumCount; i++)
            {
                if (listOrg.Count > 0)
                {
                    float value = isMin ? listOrg.Min() : listOrg.Max();
                    newList.Add(value);
                    // Remove takes out one occurrence only, so repeated values can fill several
                    // slots, for example [2,2,3].
                    listOrg.Remove(value);
                }
                else
                {
                    break;
                }
            }
            return newList;
        }
        #endregion
        #region IStatistics 成员
        #region 数据窗口相关
        /// <summary>
        /// 数据窗口开始
        /// </summary>
        int IStatistics.Start
        {
            // The interface's Start is the Tail index and its End is the Head index, both already
            // mapped into 0..capacity-1.
            get { return Tail; }
        }
        /// <summary>
        /// 数据窗口结束
        /// </summary>
        int IStatistics.End
        {
            get { return Head; }
        }
        /// <summary>
        /// 数量
        /// </summary>
        int IStatistics.Count
        {
            get { return Count; }
        }
        /// <summary>
        /// 数据窗口为空
        /// </summary>
        bool IStatistics.IsEmpty
        {
            get { return IsEmpty; }
        }
        #endregion

        SampledData IStatistics.SampledData
        {
            get { return Data; }
        }
        /// <summary>
        /// 更新数据窗口
        /// </summary>
        /// <param name="data"></param>
        /// <param name="currentHead"></param>
        void IStatistics.Update(SampledData data, int currentHead)
        {
            // Keeps the current window length and ends the window at currentHead.
            UpdateAttachInfo(data, currentHead);
        }
        #endregion
        /// <summary>
        /// 窗口数据统计【最小、最大、平均、总和及数量】
        /// </summary>
        StatisticInfo IStatistics.StatisticInfo
        {
            get
            {
                // The flag is tested again inside the lock, so concurrent readers recompute only
                // once.
                if (_DataChanged)
                {
                    lock (SyncObj)
                    {
                        if (_DataChanged)
                        {
                            // The flag is cleared before computing; writers wait on the same lock,
                            // so a change made afterwards sets it again.
                            _DataChanged = false;
                            //统计
                            CalculateMinMaxAndAverage();
                            _StatisticInfo.Min = this.Min;
                            _StatisticInfo.Max = this.Max;
                            _StatisticInfo.Sum = this.Sum;
                            _StatisticInfo.Count = this.Count;
                            _StatisticInfo.Average = this.Average;
                        }
                    }
                }
                // The same object is returned and updated in place, so earlier holders also see
                // new values.
                return _StatisticInfo;
            }
        }
        /// <summary>
        /// 更新统计信息
        /// </summary>
        /// <param name="stability"></param>
        /// <param name="targetDeviation"></param>
        public void UpdateStatisticInfo(double stability, double targetDeviation)
        {
            // Written to the current object without the lock or the dirty flag; recomputation
            // leaves these two fields untouched.
            StatisticInfo.Stability = stability;
            StatisticInfo.TargetDeviation = targetDeviation;
        }
    }
}
