/*
 * Holds a numeric range, a lower and an upper limit, together with two digit counts. The limits
 * can be changed only by derived classes or through SetLimit and ConvertToUnit. ConvertToUnit
 * rescales both limits through Unit.Convert and leaves the digit counts alone. Empty is one shared
 * instance spanning the whole double range with digit counts 4 and 6, so SetLimit called on it is
 * seen through every reference to it.
 */
using System;
using System.Text;

using SelreFen.Application.Core;


namespace LANTAFEN.Core.Module
{
    public class TRangeSetting
    {
        private double _lowerLimit;
        /// <summary>
        /// 下限
        /// </summary>
        public virtual double LowerLimit {
            get { return _lowerLimit;  }
            protected set { _lowerLimit = value; }
        }


        private double _upperLimit;
        /// <summary>
        /// 上限
        /// </summary>
        public virtual double UpperLimit
        {
            get { return _upperLimit; }
            protected set { _upperLimit = value;  }
        }
        /// <summary>
        /// 位数
        /// </summary>
        public int DigitsLower { get; private set; }

        /// <summary>
        /// 位数
        /// </summary>
        public int DigitsUpper { get; private set; }

        /// <summary>
        /// 一個空值的計算範圍
        /// </summary>
        public static readonly TRangeSetting Empty = new TRangeSetting(double.MinValue, double.MaxValue, 4, 6);

        /// <summary>
        /// 建構式
        /// </summary>
        public TRangeSetting(double lowerLimit, double upperLimit, int digitsLower, int digitsUpper)
        {
            // Values are stored exactly as given. LowerLimit and UpperLimit go through virtual
            // setters, so an override in a derived class runs here, before that class's own
            // constructor body.
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
            DigitsLower = digitsLower;
            DigitsUpper = digitsUpper;
        }



        /// <summary>
        /// 建構式
        /// </summary>
        public TRangeSetting(TRangeSetting srcSetting) :
            this(srcSetting.LowerLimit, srcSetting.UpperLimit, srcSetting.DigitsLower, srcSetting.DigitsUpper)
        {
        }

        /// <summary>
        /// 將Range的單位轉換成另一單位，其中的限制範圍也會一併轉換
        /// </summary>
        /// <param name="oldUnit">要被轉換的單位</param>
        /// <param name="newUnit">要轉成的單位</param>
        public bool ConvertToUnit(Unit oldUnit, Unit newUnit)
        {
            // When either unit is null, the method returns false and both limits stay unchanged.
            if (oldUnit != null && newUnit != null)
            {
                // Each limit is converted on its own, and the digit counts are not touched by the
                // conversion.
                LowerLimit = Unit.Convert(LowerLimit, oldUnit, newUnit);
                UpperLimit = Unit.Convert(UpperLimit, oldUnit, newUnit);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 設置預設最大與最小數字
        /// </summary>
        public void SetDigitsLimit(int digitsLower, int digitsUpper)
        {
            // Only the digit counts change here; the limits keep their values.
            DigitsLower = digitsLower;
            DigitsUpper = digitsUpper;
        }

        /// <summary>
        /// 設置預設最大與最小數字
        /// </summary>
        public void SetLimit(double lowerLimit, double upperLimit)
        {
            // Both limits are replaced together, going through the virtual setters.
            LowerLimit = lowerLimit;
            UpperLimit = upperLimit;
        }
    }
}
