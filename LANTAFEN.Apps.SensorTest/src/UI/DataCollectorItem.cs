/*
 * Collects measurement points up to a fixed capacity and keeps running statistics for three
 * series: temperature, electrical value and KRxdivRs. Each Add updates sum, sum of squares, min,
 * max, average, peak-to-peak and standard deviation incrementally, so reading a statistic needs no
 * pass over the points. GetDisplayPoints thins the stored points for drawing while keeping the
 * values farthest from their neighbours. IsCoverX tells whether a time lies in the span the points
 * cover. Add, GetDisplayPoints and IsCoverX all serialize on one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using LANTAFEN.TempControllers;
using LANTAFEN.UI.Base;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class DataCollectorItem
    {
        private bool _isFull;
        /// <summary>
        /// Default capacity; the constructor always overwrites it.
        /// </summary>
        private int _itemMaxCount=120;
        private object locker = new object();
        private List<CollectorCell> _itemPoints = new List<CollectorCell>();

        private double _tempSum;
        private double _elecSum;
        private double _kSum;

        private double _tempSquareSum;
        private double _elecSquareSum;
        private double _kSquareSum;

        private double _tempMax = 0;
        private double _elecMax = 0;
        private double _kMax = 0;

        private double _tempMin = 0;
        private double _elecMin = 0;
        private double _kMin = 0;

        private double _tempAverage = 0;
        private double _elecAverage = 0;
        private double _kAverage = 0;

        private double _tempPeakToPeak = 0;
        private double _elecPeakToPeak = 0;
        private double _kPeakToPeak = 0;

        private double _tempStandardDeviation = 0;
        private double _elecStandardDeviation = 0;
        private double _kStandardDeviation = 0;
        #region Properties
        public int Count { get { return _itemPoints.Count; } }
        public bool IsFull { get { return _isFull; } private set { _isFull = value; } }

        /// <summary>
        /// The sums and deviations have public setters, but setting them recomputes nothing; the
        /// next Add builds on whatever value was set.
        /// </summary>
        public double TempSum { get { return _tempSum; } set { _tempSum = value; } }
        public double ElecSum { get { return _elecSum; } set { _elecSum = value; } }
        public double KSum { get { return _kSum; } set { _kSum = value; } }

        public double TempSquareSum { get { return _tempSquareSum; } set { _tempSquareSum = value; } }
        public double ElecSquareSum { get { return _elecSquareSum; } set { _elecSquareSum = value; } }
        public double KSquareSum { get { return _kSquareSum; } set { _kSquareSum = value; } }

        public double TempMax { get { return _tempMax; } private set { _tempMax = value; } }
        public double ElecMax { get { return _elecMax; } private set { _elecMax = value; } }
        public double KMax { get { return _kMax; } private set { _kMax = value; } }

        public double TempMin { get { return _tempMin; } private set { _tempMin = value; } }
        public double ElecMin { get { return _elecMin; } private set { _elecMin = value; } }
        public double KMin { get { return _kMin; } private set { _kMin = value; } }

        public double TempAverage { get { return _tempAverage; } private set { _tempAverage = value; } }
        public double ElecAverage { get { return _elecAverage; } private set { _elecAverage = value; } }
        public double KAverage { get { return _kAverage; } private set { _kAverage = value; } }

        public double TempPeakToPeak { get { return _tempPeakToPeak; } private set { _tempPeakToPeak = value; } }
        public double ElecPeadToPeak { get { return _elecPeakToPeak; } private set { _elecPeakToPeak = value; } }
        public double KPeakToPeak { get { return _kPeakToPeak; } private set { _kPeakToPeak = value; } }

        public double TempStandardDeviation { get { return _tempStandardDeviation; } set { _tempStandardDeviation = value; } }
        public double ElecStandardDeviation { get { return _elecStandardDeviation; } set { _elecStandardDeviation = value; } }
        public double KStandardDeviation { get { return _kStandardDeviation; } set { _kStandardDeviation = value; } }
        #endregion

        public DataCollectorItem(int capacity)
        {
            _itemMaxCount = capacity;
            _isFull = false;
        }

        /// <summary>
        /// Within the window index to index+count-1, picks the point farthest from prevValue in the
        /// chosen series and keeps the earliest one on ties. Example: prevValue 10 and values 10.2,
        /// 9.5, 10.4 give differences 0.2, 0.5 and 0.4, so 9.5 is chosen.
        /// </summary>
        private CollectorCell GetSamplePoint(double prevValue, int index, int count, PrimaryDisplay displayValue)
        {
            CollectorCell point = _itemPoints[index];
            double diff = 0;
            switch (displayValue)
            {
                case PrimaryDisplay.SensorInput:
                    diff = Math.Abs(point.Temperature - prevValue);
                    break;
                case PrimaryDisplay.ElectricalInput:
                    diff = Math.Abs(point.ElectricalValue - prevValue);
                    break;
                case PrimaryDisplay.K:
                    diff = Math.Abs(point.KRxdivRs - prevValue);
                    break;
            }
            for (int j = index + 1; j < index + count; j++)
            {
                double tmpDiff = Math.Abs(_itemPoints[j].Y(displayValue) - prevValue);
                if (tmpDiff > diff)
                {
                    point = _itemPoints[j];
                    diff = tmpDiff;
                }
            }
            return point;
        }

        public void Add(CollectorCell point)
        {
            lock (locker)
            {
                // Once capacity is reached, further points are dropped without notice, so the
                // stored series and its statistics stay as they are.
                if (_isFull)
                    return;

                // Min and max start from the first point rather than from 0; otherwise an
                // all-positive series would keep a minimum of 0.
                if (_itemPoints.Count == 0)
                {
                    _tempMin = _tempMax = point.Temperature;
                    _elecMin = _elecMax = point.ElectricalValue;
                    _kMin = _kMax = point.KRxdivRs;
                }

                _itemPoints.Add(point);
                // The item is full as soon as the count reaches capacity: with capacity 120, the
                // 120th point is stored and the 121st is dropped. A capacity of 0 or less still
                // stores one point.
                _isFull = _itemPoints.Count < _itemMaxCount ? false : true;
                _tempSum += point.Temperature;
                _tempSquareSum += Math.Pow(point.Temperature, 2);

                _tempMax = point.Temperature > _tempMax ? point.Temperature : _tempMax;
                _tempMin = point.Temperature < _tempMin ? point.Temperature : _tempMin;
                // The average and deviation divide by the count after the add, so each covers
                // every stored point.
                _tempAverage = _tempSum / _itemPoints.Count;
                _tempPeakToPeak = _tempMax - _tempMin;
                // Population deviation computed as sqrt(E[x²] − mean²). Example: readings 1 and 3
                // give 10/2 − 2² = 1, so deviation 1. Rounding can push the difference slightly
                // below zero for near-constant data, so the difference is clamped at zero.
                _tempStandardDeviation = Math.Pow(Math.Max(0, ((_tempSquareSum / _itemPoints.Count) - Math.Pow(_tempAverage, 2))), 0.5);

                // Same update as for temperature, applied to the electrical value.
                _elecSum += point.ElectricalValue;
                _elecSquareSum += Math.Pow(point.ElectricalValue, 2);

                _elecMax = point.ElectricalValue > _elecMax ? point.ElectricalValue : _elecMax;
                _elecMin = point.ElectricalValue < _elecMin ? point.ElectricalValue : _elecMin;
                _elecAverage = _elecSum / _itemPoints.Count;
                _elecPeakToPeak = _elecMax - _elecMin;
                _elecStandardDeviation = Math.Pow(Math.Max(0, ((_elecSquareSum / _itemPoints.Count) - Math.Pow(_elecAverage, 2))), 0.5);

                // Same update again, applied to KRxdivRs.
                _kSum += point.KRxdivRs;
                _kSquareSum += Math.Pow(point.KRxdivRs, 2);

                _kMax = point.KRxdivRs > _kMax ? point.KRxdivRs : _kMax;
                _kMin = point.KRxdivRs < _kMin ? point.KRxdivRs : _kMin;
                _kAverage = _kSum / _itemPoints.Count;
                _kPeakToPeak = _kMax - _kMin;
                _kStandardDeviation = Math.Pow(Math.Max(0, ((_kSquareSum / _itemPoints.Count) - Math.Pow(_kAverage, 2))), 0.5);
            }
        }

        public List<CollectorCell> GetDisplayPoints(double prevValue, int sampleWidth,PrimaryDisplay displayValue)
        {
            lock (locker)
            {
                List<CollectorCell> points = new List<CollectorCell>();
                // A width of 1 or less returns a new list holding every point.
                if (sampleWidth <= 1)
                    points.AddRange(_itemPoints);
                else
                {
                    double prev = prevValue;
                    // Each window contributes one point. The windows are chained, so each is
                    // judged against the point picked just before it, which keeps spikes visible.
                    // Example: 10 points at width 4 give windows 0-3, 4-7 and a short last window
                    // 8-9, so three points.
                    for (int i = 0; i < _itemPoints.Count; i += sampleWidth)
                    {
                        int count = i + sampleWidth > _itemPoints.Count ? _itemPoints.Count - i : sampleWidth;
                        CollectorCell point = GetSamplePoint(prev, i, count,displayValue);
                        prev = point.Y(displayValue);
                        points.Add(point);
                    }
                }

                return points;
            }
        }

        /// <summary>
        /// Needs at least one stored point, since it reads the first and last points directly. Flag
        /// 1 means x is after the first time and not after the last. True with flag 0 means x
        /// equals the first time while the last is later. False means x is outside the span, or all
        /// points share one time equal to x.
        /// </summary>
        public bool IsCoverX(double x, out int flag)
        {
            lock (locker)
            {
                bool result = false;
                flag = 0;

                if (_itemPoints[0].TimeSecond < x && _itemPoints[_itemPoints.Count - 1].TimeSecond >= x)
                { flag = 1; result = true; }
                else if (_itemPoints[0].TimeSecond <= x && _itemPoints[_itemPoints.Count - 1].TimeSecond > x)
                { flag = 0; result = true; }
                else
                    result = false;

                return result;
            }
        }
    }
}
