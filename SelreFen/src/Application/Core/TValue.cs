using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A number with the count of decimals it is shown with.
    /// </summary>
    public struct TValue
    {
        private double _value;
        private int _decimals;

        public TValue(double value, int decimals)
        {
            _value = value;
            _decimals = decimals;
        }

        public double Value
        {
            get { return _value; }
        }

        /// <summary>
        /// The value rounded to its decimals (0 to 15); NaN and infinities stay as they are.
        /// </summary>
        public double ToDouble()
        {
            if (double.IsNaN(_value) || double.IsInfinity(_value))
                return _value;
            return Math.Round(_value, Math.Max(0, Math.Min(15, _decimals)));
        }
    }
}
