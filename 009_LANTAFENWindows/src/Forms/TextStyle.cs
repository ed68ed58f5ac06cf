using System;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Sets the input kind, with Password and IPAddress alongside the numbers.
    /// </summary>
    public enum TextStyle
    {
        Double,
        Integer,
        Password,
        IPAddress
    }
}
