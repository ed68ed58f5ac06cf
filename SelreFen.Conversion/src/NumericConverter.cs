using System;

namespace SelreFen.Conversion
{
    /// <summary>
    /// Helpers for numeric type conversion.
    /// </summary>
    public class NumericConverter
    {
        /// <summary>
        /// 將Double轉換為Float，並避免誤差
        /// </summary>
        /// <param name="value">Double型態數值</param>
        /// <returns>Float型態數值</returns>
        public static float DoubleToFloat(double value)
        {
            int decimalBits;
            if (value != 0)
            {
                // Starts from 9 significant decimal places and subtracts one for each integer
                // digit. For example, for 123.4 it uses 9-3 = 6, and it never goes below 2.
                decimalBits = 9;
                if (Math.Abs(value) >= 1)
                {
                    decimalBits -= (int)Math.Log10(Math.Abs(value)) + 1;
                }
                if (decimalBits < 2)
                {
                    decimalBits = 2;
                }

                // Increases the places until 10^-decimalBits is at most 1e-8 of the value. For
                // negative values the magnitude is used, so both signs behave alike.
                while (Math.Pow(10, -1 * decimalBits) / Math.Abs(value) > 0.00000001)
                {
                    decimalBits++;
                }

                // Adds a tiny offset away from zero before narrowing to float. For example, 0.1
                // becomes 0.1 + 1e-9 before the cast.
                double temp = value > 0 ? value + Math.Pow(10, -1 * decimalBits) : value - Math.Pow(10, -1 * decimalBits);
                return (float)temp;
            }
            // This is reached only for zero.
            return (float)Math.Round(value, 9);
        }
    }
}
