/*
 * Keeps the two readings for one test position, and its order type decides whether the second
 * reading matters. GetElecValues and CheckTestData both depend on the first reading being present.
 * Under Linear the second reading is ignored by both. Otherwise GetElecValues includes the second
 * reading when present, and only Bidirectional requires it for the slot to count as complete.
 */
namespace LANTAFEN.Apps.SensorTest.Data
{
    public class DataSingleLoop
    {
        private DataCell _firstLoop;
        private DataCell _secondLoop;

        public DataCell FirstLoop
        {
            get { return _firstLoop; }
            set { _firstLoop = value; }
        }

        public DataCell SecondLoop
        {
            get { return _secondLoop; }
            set { _secondLoop = value; }
        }

        public OrderType OrderT
        {
            get { return _orderType; }
            set { _orderType = value; }
        }

        private OrderType _orderType = OrderType.Linear;

        public DataSingleLoop(OrderType order)
        {
            _orderType = order;
        }

        /// <summary>
        /// A missing first reading yields an empty array even if a second exists; Linear returns
        /// only the first, any other order adds the second when present.
        /// </summary>
        public double[] GetElecValues()
        {
            if (this.FirstLoop == null) return new double[0];            
                if ( _orderType == OrderType.Linear)
                {
                    return new double[] { FirstLoop.ElectricalValue };
                }
                else
                {
                    if (this.SecondLoop == null)
                    {
                        return new double[] { FirstLoop.ElectricalValue };
                    }
                    else
                    {
                        return new double[] { FirstLoop.ElectricalValue, SecondLoop.ElectricalValue };
                    }
                }         
        }

        /// <summary>
        /// Requires the first reading, plus the second only under Bidirectional: a Bidirectional
        /// slot holding just FirstLoop gives false.
        /// </summary>
        public bool CheckTestData()
        {
            bool ret = true;
            ret &= this.FirstLoop != null;        
            
            if (_orderType == OrderType.Bidirectional)
            {
                ret &= this.SecondLoop != null;
            }

            return ret;
        }

        /// <summary>
        /// True while no first reading has been stored.
        /// </summary>
        public bool IsFirstEmtry
        {
            get { return this._firstLoop == null; }
        }

        public bool IsSecondEmtry
        {
            get { return this._secondLoop == null; }
        }
    }
}
