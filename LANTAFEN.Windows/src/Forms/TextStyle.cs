/*
 * Input text styles; the aliases reuse existing values, while FloatUnSign is 4 and Text is 5.
 */
using System;

namespace LANTAFEN.Windows.Forms
{
    public enum TextStyle
    {
        Double,
        Integer,
        Password,
        IPAddress,

        // Names the application's forms use.
        Numeric = Double,
        DECIMAL = Double,
        UInt = Integer,
        FloatUnSign = IPAddress + 1,
        Text
    }
}
