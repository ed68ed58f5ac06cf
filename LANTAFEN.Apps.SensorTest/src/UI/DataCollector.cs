/*
 * Keeps a rolling history of sensor samples, split into fixed-size blocks, and serves chart points
 * and statistics from it. AddPoint appends each CollectorCell to the current DataCollectorItem.
 * When that block is full, the next add reduces it to a short display list, stores that list
 * alongside the block and opens a new block. Once the point count reaches capacity, the oldest
 * blocks and their display lists are dropped together. Whole-history and x-range queries read
 * per-block min, max, sum and square-sum aggregates rather than raw points, and every public
 * method runs under the same lock object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANTAFEN.UI.Base;
using LANTAFEN.Core;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class DataCollector
    {
        #region ---------- params -------------

        #endregion

        #region --------- properties -----------

        /// <summary>
        /// Upper bound on stored points; the constructor always overwrites this initializer with a
        /// whole multiple of the block size.
        /// </summary>
        private int _capacity = 1 * 60 * 60 * 2;
        /// <summary>
        /// Points currently held across all blocks, kept in step with trimming. The whole-history
        /// statistics divide by it.
        /// </summary>
        private int _count = 0;
        private List<DataCollectorItem> _datas;
        private object locker = new object();
        /// <summary>
        /// Index into _datas of the block receiving new points. Blocks before it are full, and each
        /// already has its reduced list in _displayPointsList.
        /// </summary>
        private int _currentItemIndex = 0;
        private int _itemCapacity = 120;
        /// <summary>
        /// Number of oldest blocks discarded at once when capacity is reached, so trimming happens
        /// in steps rather than on every point.
        /// </summary>
        private int _cutItemCount = 15;
        /// <summary>
        /// Range bounds resolved by the last observation query. Each observation call overwrites
        /// both, and nothing else reads them.
        /// </summary>
        private int _observationStartIndex = 0;
        private int _observationEndIndex = 0;

        /// <summary>
        /// One reduced point list per completed block, in block order, so entry k matches _datas[k]
        /// for every k below _currentItemIndex. The current block has no entry yet, so this list is
        /// one shorter than _datas while a block is open.
        /// </summary>
        private List<List<CollectorCell>> _displayPointsList = new List<List<CollectorCell>>();

        private PrimaryDisplay _displayValue = PrimaryDisplay.Temp;
        /// <summary>
        /// Selects which measured quantity the statistics and drawing methods use. It is read and
        /// written without the lock, and Clear leaves it unchanged.
        /// </summary>
        public PrimaryDisplay DisplayValue
        {
            get { return _displayValue; }
            set { _displayValue = value; }
        }
        #endregion

        #region ----------- constructor ---------
        /// <summary>
        /// Defaults to 7200 points in blocks of 120, trimming 15 blocks (1800 points) at a time.
        /// </summary>
        public DataCollector()
            : this(1 * 60 * 60 * 2, 120, 15)
        {

        }

        public DataCollector(int capacity/*秒*/,int itemCapacity,int cutItemCount)
        {
            // Capacity is rounded down to whole blocks. For example, 7300 with blocks of 120 gives
            // 60 blocks and an effective capacity of 7200.
            int itemAmount = capacity / itemCapacity;
            _capacity = itemCapacity * itemAmount;
            _datas = new List<DataCollectorItem>();
            _itemCapacity = itemCapacity;
            _currentItemIndex = 0;
            _cutItemCount = cutItemCount;
            _count = 0;
        }
        #endregion

        #region ----- -public methods --------------

        /// <summary>
        /// Maps an x value to the first block whose range covers it, shifted by the offset IsCoverX
        /// reports. It returns -1 when no block covers the value.
        /// </summary>
        private int GetItemIndexByLowX(double lowX)
        {
            int index = -1;
            for (int i = 0; i < _datas.Count; i++)
            {
                int offsetIndex = 0;
                if (_datas[i].IsCoverX(lowX, out offsetIndex))
                {
                    index = i + offsetIndex;
                    break;
                }
            }
            // Any non-positive x resolves to block 0 even when no block covers it, so a range
            // starting at or before zero begins at the oldest block.
            if (lowX <= 0)
                index = 0;
            return index;
        }

        /// <summary>
        /// Maps an x value to the last block to include at the upper end. When the covering block
        /// reports offset 0, the block before it is chosen instead. It returns -1 when no block
        /// covers the value, which callers treat as "through the last block".
        /// </summary>
        private int GetItemIndexByHighX(double highX)
        {
            int index = -1;
            for (int i = 0; i < _datas.Count; i++)
            {
                int offsetIndex = 0;
                if (_datas[i].IsCoverX(highX, out offsetIndex))
                {
                    if (offsetIndex == 0)
                        index = i-1;
                    else
                        index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Supplies the starting value for reducing the block that just filled. This is the
        /// selected quantity of the last cell of the previous reduced list, or the minimum of the
        /// oldest block when no list exists yet. Any unlisted display mode falls back to
        /// temperature.
        /// </summary>
        private double GetPrevValue(PrimaryDisplay displayValue)
        {
            switch(displayValue)
            {
                case PrimaryDisplay.Elec:
                    if (_displayPointsList.Count > 0)
                        return _displayPointsList[_displayPointsList.Count - 1].Last().ElectricalValue;
                    else
                        return _datas[0].ElecMin;
                case PrimaryDisplay.Krxdivrs:
                    if (_displayPointsList.Count > 0)
                        return _displayPointsList[_displayPointsList.Count - 1].Last().KRxdivRs;
                    else
                        return _datas[0].KMin;
                case PrimaryDisplay.Temp:
                    if (_displayPointsList.Count > 0)
                        return _displayPointsList[_displayPointsList.Count - 1].Last().Temperature;
                    else
                        return _datas[0].TempMin;
                default:
                    if (_displayPointsList.Count > 0)
                        return _displayPointsList[_displayPointsList.Count - 1].Last().Temperature;
                    else
                        return _datas[0].TempMin;
            }
        }

        /// <summary>
        /// A block is reduced only when a point arrives after it is full. The block that just
        /// filled therefore stays current until the next add, and GetDisplayPoints shows it at full
        /// resolution meanwhile.
        /// </summary>
        private void CurrentItemAddPoint(CollectorCell point)
        {
            // Only true for the very first point after construction or Clear, when _datas is empty
            // and index 0 has no block.
            if (_currentItemIndex >= _datas.Count)
                _datas.Add(new DataCollectorItem(_itemCapacity));
            if (_datas[_currentItemIndex].IsFull)
            {
                // The reduction uses the DisplayValue in force at this moment. Later changes to
                // DisplayValue alter how stored cells are drawn, but not which cells were kept.
                _displayPointsList.Add(_datas[_currentItemIndex].GetDisplayPoints(GetPrevValue(DisplayValue), 12,  DisplayValue));
                _currentItemIndex++;
                // Appending works because the current block is always the last one in _datas.
                _datas.Add(new DataCollectorItem(_itemCapacity));
             }
            _datas[_currentItemIndex].Add(point);
        }

        /// <summary>
        /// Drops all blocks and reduced lists so the next AddPoint starts again at block 0.
        /// </summary>
        public void Clear()
        {
            lock (locker)
            {
                _count = 0;
                _currentItemIndex = 0;
                _datas.Clear();
                _displayPointsList.Clear();
            }
        }

        /// <summary>
        /// Aggregates the selected quantity over every stored block. It returns the population
        /// standard deviation as sqrt(E[x²] − mean²), using _count as the divisor.
        /// </summary>
        public void GetStatistics(out double max, out double min, out double average, out double peakToPeak, out double standardDeviation)
        {
            lock (locker)
            {
                standardDeviation = peakToPeak = average = min = max = 0;
                double sum = 0;
                double squareSum = 0;
                switch (DisplayValue)
                {
                    case PrimaryDisplay.Temp:
                        for (int i = 0; i < _datas.Count; i++)
                        {
                            if (i == 0)
                            {
                                max = _datas[i].TempMax;
                                min = _datas[i].TempMin;
                            }
                            else
                            {
                                if (max < _datas[i].TempMax)
                                    max = _datas[i].TempMax;
                                if (min > _datas[i].TempMin)
                                    min = _datas[i].TempMin;
                            }
                            sum += _datas[i].TempSum;
                            squareSum += _datas[i].TempSquareSum;
                        }
                        break;
                    case PrimaryDisplay.Elec:
                        for (int i = 0; i < _datas.Count; i++)
                        {
                            if (i == 0)
                            {
                                max = _datas[i].ElecMax;
                                min = _datas[i].ElecMin;
                            }
                            else
                            {
                                if (max < _datas[i].ElecMax)
                                    max = _datas[i].ElecMax;
                                if (min > _datas[i].ElecMin)
                                    min = _datas[i].ElecMin;
                            }
                            sum += _datas[i].ElecSum;
                            squareSum += _datas[i].ElecSquareSum;
                        }
                        break;
                    case PrimaryDisplay.Krxdivrs:
                        for (int i = 0; i < _datas.Count; i++)
                        {
                            if (i == 0)
                            {
                                max = _datas[i].KMax;
                                min = _datas[i].KMin;
                            }
                            else
                            {
                                if (max < _datas[i].KMax)
                                    max = _datas[i].KMax;
                                if (min > _datas[i].KMin)
                                    min = _datas[i].KMin;
                            }
                            sum += _datas[i].KSum;
                            squareSum += _datas[i].KSquareSum;
                        }
                        break;
                }
                    
                peakToPeak = max - min;
                average = sum / _count;
                // For values 1, 2, 3: 14/3 − 2² ≈ 0.667, whose square root ≈ 0.816. The Math.Max
                // clamp keeps a slightly negative rounding result from producing NaN in the square
                // root.
                standardDeviation = Math.Pow(Math.Max(0, (squareSum / _count - Math.Pow(average, 2))), 0.5);
            }
        }

        /// <summary>
        /// Always reads temperature, whatever DisplayValue is, and returns 0 when there are no
        /// blocks.
        /// </summary>
        public double GetMax()
        {
            lock (locker)
            {
                double max = 0;
                for (int i = 0; i < _datas.Count; i++)
                {
                    if (i == 0)
                        max = _datas[i].TempMax;
                    else
                    {
                        if (max < _datas[i].TempMax)
                            max = _datas[i].TempMax;
                    }
                }
                return max;
            }
        }

        /// <summary>
        /// Always reads temperature, whatever DisplayValue is, and returns 0 when there are no
        /// blocks.
        /// </summary>
        public double GetMin()
        {
            lock (locker)
            {
                double min = 0;
                for (int i = 0; i < _datas.Count; i++)
                {
                    if (i == 0)
                        min = _datas[i].TempMin;
                    else
                    {
                        if (min > _datas[i].TempMin)
                            min = _datas[i].TempMin;
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// Temperature mean over all stored points, using the block sums and _count.
        /// </summary>
        public double GetAverage()
        {
            lock (locker)
            {
                double sum = 0;
                for (int i = 0; i < _datas.Count; i++)
                {
                    sum += _datas[i].TempSum;
                }
                return sum / _count;
            }
        }

        /// <summary>
        /// Population standard deviation of temperature.
        /// </summary>
        public double GetStandardDeviation()
        {
            lock (locker)
            {
                double squareSum = 0;
                for (int i = 0; i < _datas.Count; i++)
                {
                    squareSum += _datas[i].TempSquareSum;
                }
                // GetAverage takes the same lock again. This is allowed because C# lock is
                // re-entrant on the same thread.
                return Math.Pow(Math.Max(0, (squareSum / _count - Math.Pow(GetAverage(), 2))), 0.5);
            }
        }

        /// <summary>
        /// Trimming happens before counting the new point. With the defaults, the 7201st point
        /// removes 15 blocks and their reduced lists, moves the current index back by 15 and lowers
        /// the count by 1800 to 5400, then stores the point as number 5401.
        /// </summary>
        public void AddPoint(CollectorCell point)
        {
            lock (locker)
            {
                if (_count >= _capacity)
                {
                    _datas.RemoveRange(0, _cutItemCount);
                    // Both lists are cut by the same amount to keep block k paired with reduced
                    // list k.
                    _displayPointsList.RemoveRange(0, _cutItemCount);
                    _currentItemIndex = _currentItemIndex - _cutItemCount;
                    _count = _count - _cutItemCount * _itemCapacity;
                }
                _count++;
                CurrentItemAddPoint(point);
            }
        }

        /// <summary>
        /// Builds the chart series from the reduced lists of all completed blocks, followed by
        /// every cell of the current block, each converted with the current DisplayValue.
        /// </summary>
        public List<DPoint> GetDisplayPoints()
        {
            lock (locker)
            {
            List<DPoint> retList = new List<DPoint>();
            for (int i = 0; i < _displayPointsList.Count; i++)
            {
                var cells = _displayPointsList[i];
                var dpoints = new List<DPoint>();
                foreach (var item in cells)
                {
                    dpoints.Add(item.GetDrawPoint(DisplayValue));
                }
                retList.AddRange(dpoints);
            }
            if (_datas.Count > 0)
            {
                var cells = _datas[_currentItemIndex].GetDisplayPoints(0, 0, DisplayValue);
                var dpoints = new List<DPoint>();
                foreach (var item in cells)
                {
                    dpoints.Add(item.GetDrawPoint(DisplayValue));
                }
                retList.AddRange(dpoints);
            }
            return retList;
            }
        }

        /// <summary>
        /// Returns full-resolution points for the blocks whose x range lies between start and end.
        /// It returns an empty list when start matches no block, and runs through the newest block
        /// when end matches none.
        /// </summary>
        public List<DPoint> GetDisplayPointsByObservation(double start/*x*/,double end/*x*/)
        {
            lock (locker)
            {
                List<DPoint> retList = new List<DPoint>();
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    for (int i = _observationStartIndex; i <= lastIndex; i++)
                    {
                        var cells = _datas[i].GetDisplayPoints(0, 0, DisplayValue);
                        foreach (var item in cells)
                        {
                            retList.Add(item.GetDrawPoint(DisplayValue));
                        }
                    }
                }
                return retList;
            }
        }

        /// <summary>
        /// Like GetStatistics, but limited to the blocks between start and end and counting points
        /// from each block's Count. The last out value is the sample variance, not a deviation.
        /// </summary>
        public void GetObservationStatisitcs(double start, double end, out double max, out double min, out double average, out double peakToPeak, out double variance)
        {
            lock (locker)
            {
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                variance = peakToPeak = average = min = max = 0;
                double sum = 0;
                double squareSum = 0;
                int count = 0;
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    switch (DisplayValue)
                    {
                        case PrimaryDisplay.Temp:
                            for (int i = _observationStartIndex; i <= lastIndex; i++)
                            {
                                if (i == _observationStartIndex)
                                {
                                    max = _datas[i].TempMax;
                                    min = _datas[i].TempMin;
                                }
                                else
                                {
                                    if (max < _datas[i].TempMax)
                                        max = _datas[i].TempMax;
                                    if (min > _datas[i].TempMin)
                                        min = _datas[i].TempMin;
                                }
                                sum += _datas[i].TempSum;
                                squareSum += _datas[i].TempSquareSum;
                                count += _datas[i].Count;
                            }
                            break;
                        case PrimaryDisplay.Elec:
                            for (int i = _observationStartIndex; i <= lastIndex; i++)
                            {
                                if (i == _observationStartIndex)
                                {
                                    max = _datas[i].ElecMax;
                                    min = _datas[i].ElecMin;
                                }
                                else
                                {
                                    if (max < _datas[i].ElecMax)
                                        max = _datas[i].ElecMax;
                                    if (min > _datas[i].ElecMin)
                                        min = _datas[i].ElecMin;
                                }
                                sum += _datas[i].ElecSum;
                                squareSum += _datas[i].ElecSquareSum;
                                count += _datas[i].Count;
                            }
                            break;
                        case PrimaryDisplay.Krxdivrs:
                            for (int i = _observationStartIndex; i <= lastIndex; i++)
                            {
                                if (i == _observationStartIndex)
                                {
                                    max = _datas[i].KMax;
                                    min = _datas[i].KMin;
                                }
                                else
                                {
                                    if (max < _datas[i].KMax)
                                        max = _datas[i].KMax;
                                    if (min > _datas[i].KMin)
                                        min = _datas[i].KMin;
                                }
                                sum += _datas[i].KSum;
                                squareSum += _datas[i].KSquareSum;
                                count += _datas[i].Count;
                            }
                            break;
                    }
                    
                    peakToPeak = max - min;
                    average = sum / count;
                    // Σx² − (Σx)²/n is the sum of squared deviations. For values 1, 2, 3: 14 −
                    // 36/3 = 2, so the variance is 2/(3−1) = 1.
                    var powsum = (squareSum - sum * sum / count);
                    variance = powsum / (count - 1);
                }
            }
        }

        /// <summary>
        /// Temperature only. It returns 0 when start resolves to no block.
        /// </summary>
        public double GetObservationMax(double start, double end)
        {
            lock (locker)
            {
                double max = 0;
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    for (int i = _observationStartIndex; i <= lastIndex; i++)
                    {
                        if (i==_observationStartIndex)
                            max = _datas[i].TempMax;
                        else
                        {
                            if (max < _datas[i].TempMax)
                                max = _datas[i].TempMax;
                        }
                    }
                }
                return max;
            }
        }

        /// <summary>
        /// Temperature only. It returns 0 when start resolves to no block.
        /// </summary>
        public double GetObservationMin(double start, double end)
        {
            lock (locker)
            {
                double min = 0;
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    for (int i = _observationStartIndex; i <= lastIndex; i++)
                    {
                        if (i == _observationStartIndex)
                            min = _datas[i].TempMin;
                        else
                        {
                            if (min > _datas[i].TempMin)
                                min = _datas[i].TempMin;
                        }
                    }
                }
                return min;
            }
        }

        /// <summary>
        /// Temperature mean over the points in the resolved block range. It returns 0 when start
        /// resolves to no block.
        /// </summary>
        public double GetObservationAverage(double start, double end)
        {
            lock (locker)
            {
                double sum = 0;
                int count = 0;
                double average = 0;
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    for (int i = _observationStartIndex; i <= lastIndex; i++)
                    {
                        sum += _datas[i].TempSum;
                        count += _datas[i].Count;
                    }
                    average = sum / count;
                }
                return average;
            }
        }

        /// <summary>
        /// Sample standard deviation of temperature over the range: sqrt((Σx² − n·mean²)/(n−1)).
        /// </summary>
        public double GetObservationStandardDeviation(double start, double end)
        {
            lock (locker)
            {
                double squareSum = 0;
                int count = 0;
                double result = 0;
                _observationStartIndex = GetItemIndexByLowX(start);
                _observationEndIndex = GetItemIndexByHighX(end);
                if (_observationStartIndex >= 0)
                {
                    var lastIndex = _observationEndIndex >= 0 ? _observationEndIndex : _datas.Count - 1;
                    for (int i = _observationStartIndex; i <= lastIndex; i++)
                    {
                        squareSum += _datas[i].TempSquareSum;
                        count += _datas[i].Count;
                    }
                    // GetObservationAverage resolves the same start and end again under the
                    // re-entrant lock, so both use the same blocks. For values 1, 2, 3: (14 −
                    // 3·4)/2 = 1, which gives a deviation of 1.
                    result = Math.Pow(Math.Max(0, (squareSum - count * Math.Pow(GetObservationAverage(start, end), 2)) / (count - 1)), 0.5);
                }
                return result;
            }
        }

        #endregion
    }
}
