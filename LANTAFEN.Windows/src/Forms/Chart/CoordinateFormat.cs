/*
 * Two formats for a chart coordinate: a plain number or a time span.
 */
using System;

namespace LANTAFEN.Windows.Forms.Chart
{
    public enum CoordinateFormat
    {
        Numeric,
        TimeSpan
    }
}
