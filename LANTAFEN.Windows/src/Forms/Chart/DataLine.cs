/*
 * Defines the chart's data model. Marker holds an annotated point with style, color, size, label
 * and visibility. DataSeries maps string keys to ILine objects, and DataLine is one such line: an
 * ordered list of DataPoint values with a name, legend, pen and numeric value. DataPoint fixes X
 * and Y at construction and carries a settable tag. Points are appended through AddXY, and Last
 * reads the final point or a zero point when the line is empty.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LANTAFEN.Windows.Forms.Chart
{
    // DataLine: Store X and Y series.
    public class Marker
    {
        double x;
        double y;
        string label;
        bool visible;
        Color color;
        MarkerStyle type;
        Size size;

        public double X { get { return x; } set { x = value; } }
        public double Y { get { return y; } set { y = value; } }
        public string Label { get { return label; } set { label = value; } }
        public bool Visible { get { return visible; } set { visible = value; } }
        public Color Color { get { return color; } set { color = value; } }
        public MarkerStyle Style { get { return type; } set { type = value; } }
        public Size Size { get { return size; } set { size = value; } }

        public Marker(double x, double y, MarkerStyle type, Color color)
        {
            this.x = x;
            this.y = y;
            this.type = type;
            this.color = color;
            // Markers default to a 7x7 size, an empty label and visible, whichever constructor is
            // used.
            this.size = new Size(7, 7);
            this.label = string.Empty;
            this.visible = true;
        }

        public Marker(double x, double y, string label, MarkerStyle type, Color color)
            : this(x, y, type, color)
        {
            // The chained constructor runs first, so this replaces its empty label with the given
            // one.
            this.label = label;
        }
    }
    /// <summary>
    /// Dictionary semantics apply, so adding a second line under an existing key throws rather than
    /// replacing it.
    /// </summary>
    public class DataSeries : Dictionary<string, ILine>
    {
        public DataSeries()
        {
        }
    }
    public struct DataPoint
    {
        double x;
        double y;
        object tag;

        public double X { get { return x; } }
        public double Y { get { return y; } }

        public object Tag { get { return tag; } set { tag = value; } }

        public DataPoint(double x, double y)
        {
            this.x = x;
            this.y = y;
            this.tag = null;
        }

        public DataPoint(double x, double y, object tag)
        {
            this.x = x;
            this.y = y;
            this.tag = tag;
        }
    }
    public class DataLine : List<DataPoint>, ILine
    {
        #region Properties
        string name = string.Empty;
        string legend = string.Empty;
        LineStyle type;
        Pen pen = new Pen(Color.White);
        double value = new double();

        public string Name { get { return name; } set { name = value; } }
        public string Legend { get { return legend; } set { legend = value; } }
        public Pen Pen { get { return pen; } set { pen = value; } }
        /// <summary>
        /// Style has no setter and neither constructor assigns it, so it keeps the enum's default
        /// value.
        /// </summary>
        public LineStyle Style { get { return type; } }
        public double Value { get { return value; } set { this.value = value; } }
        #endregion Properties

        /// <summary> DataLine constructor</summary>
        public DataLine(string name, Color foreColor, float width)
        {
            this.name = name;
            // Replaces the white pen created by the field initializer.
            this.pen = new Pen(foreColor, width);
        }

        /// <summary> DataLine constructor</summary>
        public DataLine(string name, Pen pen)
        {
            this.name = name;
            // The caller's Pen object is stored as is, so later changes to it affect this line.
            this.pen = pen;
        }

        public void AddXY(double x, double y)
        {
            this.Add(new DataPoint(x, y));
        }

        public DataPoint Last()
        {
            // With three points this returns this[2]; an empty line yields X=0, Y=0 and a null
            // tag, which looks the same as a real point at the origin.
            if (this.Count > 0) return this[Count - 1];
            return new DataPoint();
        }
    }
}
