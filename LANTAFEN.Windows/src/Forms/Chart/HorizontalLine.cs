using System.Drawing;

namespace LANTAFEN.Windows.Forms.Chart
{
    /// <summary>
    /// A horizontal line at Value on the Y axis of a chart.
    /// </summary>
    public class HorizontalLine : ILine
    {
        public HorizontalLine(string name, Color foreColor, float width, double value, bool isBroken)
        {
            Name = name;
            Legend = string.Empty;
            Pen = new Pen(foreColor, width);
            Value = value;
            IsBroken = isBroken;
        }

        public string Name { get; set; }

        public string Legend { get; set; }

        public Pen Pen { get; set; }

        public double Value { get; set; }

        /// <summary>
        /// True if the line is drawn as dashes.
        /// </summary>
        public bool IsBroken { get; set; }

        public LineStyle Style
        {
            get { return LineStyle.Horizontal; }
        }

        /// <summary>
        /// A line has no data points.
        /// </summary>
        public void Add(DataPoint point)
        {
        }
    }
}
