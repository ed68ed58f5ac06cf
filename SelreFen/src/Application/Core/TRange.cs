using System;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// Unit and resolution of a measuring range.
    /// </summary>
    public class TRange
    {
        private Unit _unit;
        private int _digits;
        private int _decimals;

        public TRange(Unit unit, int digits, int decimals)
        {
            _unit = unit;
            _digits = digits;
            _decimals = decimals;
        }

        public Unit Unit
        {
            get { return _unit; }
        }

        public int Digits
        {
            get { return _digits; }
        }

        public int Decimals
        {
            get { return _decimals; }
        }
    }
}
