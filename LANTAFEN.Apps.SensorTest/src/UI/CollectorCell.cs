/*
 * One sample taken at a moment in seconds, holding temperature, electrical value and the KRxdivRs
 * reading. A missing input gives NaN in place of its value. GetDrawPoint and Y choose which
 * reading serves as the vertical value for a given display mode.
 */
using LANTAFEN.UI.Base;
using LANTAFEN.Core.Module;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class CollectorCell
    {
        private double _timeSecond;
        private double _temperature;
        private double _electricalValue;
        private double _kRxdivRs;

        public double TimeSecond
        {
            get { return _timeSecond; }
            set { _timeSecond = value; }
        }

        public double Temperature
        {
            get { return _temperature; }
            set { _temperature = value; }
        }

        public double ElectricalValue
        {
            get { return _electricalValue; }
            set { _electricalValue = value; }
        }

        public double KRxdivRs
        {
            get { return _kRxdivRs; }
            set { _kRxdivRs = value; }
        }

        /// <summary>
        /// The temperature arrives as a plain double, while the other two readings come as TVar
        /// objects that may be null. A null reading is stored as NaN.
        /// </summary>
        public CollectorCell(double time, double pv, TVar sv, TVar tv)
        {
            this.TimeSecond = time;
            this.Temperature = pv;

            if (sv != null)
            {
                this.ElectricalValue = sv.Value;
            }
            else
            {
                this.ElectricalValue = double.NaN;
            }

            if (tv!= null)
            {
                this.KRxdivRs = tv.Value;
            }
            else
            {
                this.KRxdivRs = double.NaN;
            }
        }


        /// <summary>
        /// Pairs the sample time with the reading chosen by displayValue. Temperature also serves
        /// as the fallback for any unlisted display mode.
        /// </summary>
        public DPoint GetDrawPoint(PrimaryDisplay displayValue)
        {
            DPoint point;
            switch (displayValue)
            {
                case PrimaryDisplay.ElectricalValue:
                    point = new DPoint(TimeSecond, ElectricalValue);
                    break;

                case PrimaryDisplay.KRxdivRs:
                    point = new DPoint(TimeSecond, KRxdivRs);
                    break;
                
                case PrimaryDisplay.Temperature:
                default:
                    point = new DPoint(TimeSecond, Temperature);
                    break;
            }

            return point;
        }

        /// <summary>
        /// Uses the same mapping as GetDrawPoint, so the value returned here always matches the Y
        /// coordinate of the point for the same mode.
        /// </summary>
        public double Y(PrimaryDisplay displayValue)
        {
            switch (displayValue)
            {
                case PrimaryDisplay.ElectricalValue:
                    return ElectricalValue;

                case PrimaryDisplay.KRxdivRs:
                    return KRxdivRs;
                
                case PrimaryDisplay.Temperature:
                default:
                    return Temperature;
            }
        }
    }
}
