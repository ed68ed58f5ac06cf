/*
 * Represents a value with a unit and integer and decimal digit counts, and formats it for display.
 * Every write to Value goes through a protected setter that calls ValueChanged after the
 * assignment. The static helpers SetUnit, SetValue and SetDigits change an instance from outside,
 * converting the value with Unit.Convert where units differ. ToString joins ValueText and
 * UnitName.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Core.Module
{
    public class TVar
    {

        private double _Value = double.NaN;
        /// <summary>
        /// 數值
        /// </summary>
        public virtual double Value
        {
            get { return _Value; }
            protected set
            {
                _Value = value;
                // Called on every assignment, even when the new value equals the old one. During
                // the constructor ValueChanged is still null, so nothing is raised there.
                if (ValueChanged != null) ValueChanged(this);
            }
        }

        public virtual string ValueText
        {
            get
            {
                // Infinities are turned into overload text before the (long) cast below, which
                // gives no meaningful count for them.
                if (double.IsNegativeInfinity(Value)) return "-OL";
                if (double.IsPositiveInfinity(Value)) return "+OL";
                // The cast to long drops the fraction, so only the integer part is checked against
                // Digits.
                if (TextConverter.Integerbits((long)Value) > Digits) return "OVER DIGITS";
                return TextConverter.Format(Value, Digits, Decimals);
            }
        }

        private SelreFen.Application.Core.Unit _Unit;
        /// <summary>
        /// 單位
        /// </summary>
        public SelreFen.Application.Core.Unit Unit
        {
            get { return _Unit; }
            protected set { _Unit = value; }
        }

        private int _Digits = 6;
        /// <summary>
        /// 設定整數位數
        /// </summary>
        public virtual int Digits
        {
            get { return _Digits; }
            protected set
            {
                _Digits = value;
            }
        }

        private int _Decimals = 4;
        /// <summary>
        /// 設定小數位數
        /// </summary>
        public virtual int Decimals
        {
            get { return _Decimals; }
            protected set
            {
                _Decimals = value;
            }
        }

        public virtual string UnitName
        {
            get
            {
                // A null unit shows "???" instead of throwing.
                return Unit == null ? "???" : String.Format("{0}", Unit.Name);
            }
        }


        /// <summary>
        /// This is a plain delegate field, not an event. Assigning to it replaces any handler,
        /// while += combines handlers.
        /// </summary>
        public Action<TVar> ValueChanged = null;

        /// <summary>
        /// 建構式 
        /// </summary>
        /// <param name="unit">單位</param>
        /// <param name="digits">整數位數</param>
        /// <param name="decimals">小數位數</param>
        /// <param name="value">數值</param>
        public TVar(Unit unit, int digits, int decimals, double value)
        {
            Unit = unit;
            Digits = digits;
            Decimals = decimals;
            // Value is set last, so an override of Value already sees the unit and digits in
            // place.
            Value = value;
        }

        public TVar(Unit unit, int digits, int decimals) :
            this(unit, digits, decimals, double.NaN)
        { }

        /// <summary>
        /// The value starts as NaN.
        /// </summary>
        public TVar(TRange range)
            : this(range.Unit, range.Digits, range.Decimals)
        { }

        /// <summary>
        /// 設整數與小數位數
        /// </summary>
        /// <param name="var">變數</param>
        /// <param name="unit">單位</param>
        /// <param name="digits">整數位數</param>
        /// <param name="decimals">小數位數</param>
        public static void SetUnit(TVar var, Unit unit, int digits, int decimals)
        {
            // A null variable or unit makes the call do nothing. The value is converted from the
            // old unit before the unit is replaced; in the reverse order it would convert from the
            // new unit into itself.
            if (var != null && unit != null)
            {
                var.Value = Unit.Convert(var.Value, var.Unit, unit);
                var.Unit = unit;
                var.Digits = digits;
                var.Decimals = decimals;
            }
        }
        /// <summary>
        /// 設數值
        /// </summary>
        /// <param name="var">變數</param>
        /// <param name="srcValue">數值</param>
        /// <param name="srcUnit">單位</param>
        public static void SetValue(TVar var, double srcValue, Unit srcUnit)
        {
            // The source value is converted into this variable's current unit, and ValueChanged is
            // raised through the Value setter.
            if (var != null && srcUnit != null)
                var.Value = Unit.Convert(srcValue, srcUnit, var.Unit);
        }

        /// <summary>
        /// Because of new, this hides object.ToString instead of overriding it. Calls made through
        /// an object reference, such as string.Format("{0}", var), use object.ToString.
        /// </summary>
        public virtual new string ToString()
        {
            return string.Format("{0} {1}", ValueText, this.UnitName);
        }

        /// <summary>
        /// 設數值格式
        /// </summary>
        /// <param name="var">變數</param>
        /// <param name="digits">整數位元</param>
        /// <param name="decimals">小數位元</param>
        public static void SetDigits(TVar var, int digits, int decimals)
        {
            // Only the display format changes; the stored value is not rounded.
            if (var != null)
            {
                var.Digits = digits;
                var.Decimals = decimals;
            }
        }
    }
}
