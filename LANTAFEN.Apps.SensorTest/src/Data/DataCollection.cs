/*
 * Holds test results as an array of per-index slots, each slot keeping up to two DataCell
 * readings: a first and a second pass. The two-argument constructor sizes the array and gives
 * every slot the collection's order type. AddData, GetLoopData, Remove and CheckTestData address
 * one slot by index, and each silently passes over an index at or past the array length.
 * GetElectricalAverage and GetAllDataCell walk every slot to combine results. The parameterless
 * constructor leaves the array empty, so slots must then be supplied through DataLoop.
 */
using System.Collections.Generic;
using System.Linq;

namespace LANTAFEN.Apps.SensorTest.Data
{
    public class DataCollection
    {
        /// <summary>
        /// Starts as an empty array, so loops over DataLoop simply do nothing when the
        /// parameterless constructor is used.
        /// </summary>
        private DataSingleLoop[] _dataLoop = new DataSingleLoop[0];
        public DataSingleLoop[] DataLoop
        {
            get { return _dataLoop; }
            set { _dataLoop = value; }
        }

        /// <summary>
        /// Not linked to DataLoop.Length: setting either one neither resizes nor updates the other.
        /// </summary>
        private ushort _loopCount = 1;
        public ushort LoopCount
        {
            get { return _loopCount; }
            set { _loopCount = value; }
        }

        private OrderType _orderType = OrderType.Linear;
        public OrderType OrderT
        {
            get { return _orderType; }
            set { _orderType = value; }
        }

        public DataCollection() { }

        public DataCollection(ushort loopCount, OrderType order)
        {
            _loopCount = loopCount;
            _orderType = order;

            // Every slot shares this order type, which decides whether its second reading is
            // counted.
            this.DataLoop = new DataSingleLoop[loopCount];
            for (int i = 0; i < loopCount; i++)
            {
                this.DataLoop[i] = new DataSingleLoop(_orderType);
            }
        }

        /// <summary>
        /// isFirstLoop chooses which of the slot's two readings is overwritten.
        /// </summary>
        public void AddData(int loopIndex, bool isFirstLoop, DataCell value)
        {
            if (loopIndex < this.DataLoop.Length)
            {
                if (isFirstLoop)
                {
                    this.DataLoop[loopIndex].FirstLoop = value;
                }
                else
                {
                    this.DataLoop[loopIndex].SecondLoop = value;
                }
            }
        }

        /// <summary>
        /// Returns null both for an index past the end and for a reading not yet stored.
        /// </summary>
        public DataCell GetLoopData(int loopIndex, bool isFirstLoop)
        {
            if (loopIndex < this.DataLoop.Length)
            {
                return isFirstLoop ? this.DataLoop[loopIndex].FirstLoop : this.DataLoop[loopIndex].SecondLoop;
            }
            return null;
        }

        /// <summary>
        /// Clears both readings but keeps the slot, so CheckTestData for this index then returns
        /// false.
        /// </summary>
        public void Remove(int loopIndex)
        {
            if (loopIndex < this.DataLoop.Length)
            {
                this.DataLoop[loopIndex].FirstLoop = null;
                this.DataLoop[loopIndex].SecondLoop = null;
            }
        }

        /// <summary>
        /// An index past the end returns true, as if there were nothing to check.
        /// </summary>
        public bool CheckTestData(int loopIndex)
        {
            if (loopIndex < this.DataLoop.Length)
            {
                return this.DataLoop[loopIndex].CheckTestData();
            }

            return true;
        }

        /// <summary>
        /// Pools the readings from all slots instead of averaging per slot: a bidirectional slot
        /// with 2.0 and 4.0 plus a linear slot with 6.0 gives (2+4+6)/3 = 4.0. Returns NaN when no
        /// slot has a first reading.
        /// </summary>
        public double GetElectricalAverage()
        {
            List<double> _doubles = new List<double>();

            foreach (DataSingleLoop singleLoop in DataLoop)
            {
                _doubles.AddRange(singleLoop.GetElecValues());
            }

            if (_doubles.Count == 0) return double.NaN;

            return _doubles.Average();
        }

        /// <summary>
        /// Keeps slot order with each first reading before its second; null slots and missing
        /// readings are skipped.
        /// </summary>
        public DataCell[] GetAllDataCell()
        {
            List<DataCell> list = new List<DataCell>();
            foreach (DataSingleLoop singleLoop in DataLoop)
            {
                if (singleLoop != null)
                {
                    if (singleLoop.FirstLoop != null)
                    {
                        list.Add(singleLoop.FirstLoop);
                    }
                    if (singleLoop.SecondLoop != null)
                    {
                        list.Add(singleLoop.SecondLoop);
                    }
                }
            }

            return list.ToArray();
        }
    }
}
