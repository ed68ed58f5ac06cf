/*
 * A chart line has a pen, a name, a legend, a value, a read-only style and a way to add points.
 */
using System.Drawing;

namespace LANTAFEN.Windows.Forms.Chart
{
    public interface ILine
    {
        string Name { get; set; }

        string Legend { get; set; }

        Pen Pen { get; set; }

        double Value { get; set; }

        LineStyle Style { get; }

        void Add(DataPoint point);
    }
}
