/*
 * Holds one plotted data series: name, visibility, color, width, pen, which Y axis it uses, and a
 * DPoint list that callers replace, extend or trim. The color is stored as a packed ARGB integer
 * and converted on each read.
 */
namespace LANTAFEN.Apps.SensorTest
{
    using System.Drawing;
    using System.Collections.Generic;

    public class DLine
    {
        private string _name = null;
        private int _lineClrInt;
        private bool _visible = true;
        private float _lineWidth = 2.0f;
        /// <summary>
        /// Set only by the four-argument constructor; null after the parameterless one.
        /// </summary>
        private Pen _linePen = null;
        private bool isYAxisLeft = true;
        private List<DPoint> _data = new List<DPoint>();

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public int LineClrInt
        {
            get { return _lineClrInt; }
            set { _lineClrInt = value; }
        }

        public Color LineClr
        {
            get { return Color.FromArgb(LineClrInt); }
            set { LineClrInt = value.ToArgb(); }
        }

        public float LineWidth
        {
            get { return _lineWidth; }
            set { _lineWidth = value; }
        }

        public Pen LinePen
        {
            get { return _linePen; }
            set { _linePen = value; }
        }

        public bool IsYAxisLeft
        {
            get { return isYAxisLeft; }
            set { isYAxisLeft = value; }
        }

        public List<DPoint> Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public DLine()
        {
        }

        public DLine(string name, Color color, float width, bool isleft)
        {
            this.Name = name;
            this.LineClr = color;
            this.LineWidth = width;
            // The pen takes the current color and width; later LineClr or LineWidth changes leave
            // it as is.
            this._linePen = new Pen(LineClr, LineWidth);
            this.isYAxisLeft = isleft;
        }

        public void Update(List<DPoint> points)
        {
            // Refills the existing list in place, so held references to Data stay valid; passing
            // Data itself leaves it empty.
            this.Data.Clear();
            this.Data.AddRange(points);
        }

        public void Add(DPoint point)
        {
            this.Data.Add(point);
        }

        public void RemoveAt(int index, int count)
        {
            // With five points, RemoveAt(1, 2) drops the second and third; a range past the end
            // throws.
            this.Data.RemoveRange(index, count);
        }
    }
}
