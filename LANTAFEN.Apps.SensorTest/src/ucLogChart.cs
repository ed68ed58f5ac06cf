/*
 * A chart control that plots named data series against a shared X axis and a left or an optional
 * right Y axis. Callers register series with AddOrUpdateLine, set axis ranges with the Update*Axis
 * methods, and pick a label style, while the axes and line store sit in fields that OnPaint reads.
 * OnPaint draws everything into an off-screen bitmap and copies it to the screen in one step. It
 * draws the grid, borders and series into a second bitmap the size of the grid area, and draws the
 * labels and legend in the margins around it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest
{
    /// <summary>
    /// Two title buttons are created here and parented in the constructor, and their text and
    /// visibility follow the axis properties below.
    /// </summary>
    public class ucLogChart : ucUserControl
    {

        public ucButton btnYAxisLeftTitle = new ucButton();
        public ucButton btnYAxisRightTittle = new ucButton();

        private DAxis _yAxisLeft;
        public DAxis YAxisLeft
        {
            get { return _yAxisLeft; }
            // The new axis must not be null, because its Title is read straight away to label the
            // left title button.
            set
            {
                _yAxisLeft = value;
                btnYAxisLeftTitle.Text = _yAxisLeft.Title;
            }
        }
        /// <summary>
        /// Returning false keeps the WinForms designer from writing this property into generated
        /// code, so the axes built in the constructor are always the ones used.
        /// </summary>
        private bool ShouldSerializeYAxisLeft()
        {
            return false;
        }

        private Color? leftAxisYForeColor = null;
        public Color LeftAxisYForeColoer
        {
            // Until a colour is set, the left axis labels follow the control's ForeColor, so later
            // ForeColor changes still apply to them.
            get { return leftAxisYForeColor ?? this.ForeColor; }
            set { leftAxisYForeColor = value; }
        }


        private DAxis _yAxisRight;
        public DAxis YAxisRight
        {
            get { return _yAxisRight; }
            set
            {
                _yAxisRight = value;
                btnYAxisRightTittle.Text = _yAxisRight.Title;
            }
        }
        private bool ShouldSerializeYAxisRight()
        {
            return false;
        }
        private Color? rightAxisYForeColor = null;
        public Color RightAxisYForeColor
        {
            get { return rightAxisYForeColor ?? this.ForeColor; }
            set { rightAxisYForeColor = value; }
        }
        

        /// <summary>
        /// Starts hidden, in step with the right title button, which the constructor also hides.
        /// </summary>
        private bool _yAxisRightVisiable = false;
        public bool YAxisRightVisiable
        {
            get { return _yAxisRightVisiable; }
            set
            {
                _yAxisRightVisiable = value;
                btnYAxisRightTittle.Visible = value;
            }
        }

        private DAxis _xAxis;
        public DAxis XAxis
        {
            get { return _xAxis; }
            set
            {
                _xAxis = value;
            }
        }
        private bool ShouldSerializeXAxis()
        {
            return false;
        }

        /// <summary>
        /// Series are keyed by name, so each name maps to one line; AddOrUpdateLine relies on this
        /// to replace a series' data in place.
        /// </summary>
        private Dictionary<string, DLine> lines = new Dictionary<string, DLine>();

        public Size GridArea
        {
            // The plot area is the control size minus the margins on each side; for example, a
            // 600x300 control whose left and right margins sum to 100 and top and bottom to 50
            // gives a 500x250 grid.
            get { return new Size(this.Width - Margins.Left - Margins.Right, this.Height - Margins.Top - Margins.Bottom); }
        }

        private Pen _gridPen = new Pen(LANTAFEN.Resources.ThemesManager.Theme.LogChartGridClr, 1);
        public Pen GridPen
        {
            get { return _gridPen; }
            set { _gridPen = value; }
        }
        private Pen _borderPen = new Pen(LANTAFEN.Resources.ThemesManager.Theme.LogChartGridClr, 2);
        public Pen BorderPen
        {
            get { return _borderPen; }
            set { _borderPen = value; }
        }


        private Margin _margins = new Margin(50, 25, 50, 25);
        public Margin Margins
        {
            get { return _margins; }
            set { _margins = value; }
        }

        /// <summary>
        /// This hides the base Size, so the right title button is kept at 150 px from the right
        /// edge (its own width) only when the size is set through a ucLogChart reference.
        /// </summary>
        public new Size Size
        {
            get { return base.Size; }
            set {
                base.Size = value;
                btnYAxisRightTittle.Location = new System.Drawing.Point(value.Width - 150, 1);
            }
        }

        private LogStyle style = LogStyle.Normal;
        public LogStyle Style
        {
            get
            {
                return style;
            }
            set
            {
                style = value;
            }
        }

        private bool ShouldSerializeStyle()
        {
            return false;
        }
        public ucLogChart()
        {
            // The axes are built from GridArea at construction time, so their pixel layout comes
            // from the control's size at that moment.
            XAxis = new DAxis("Time", GridArea.Width, 5, 0, 600, 1);
            YAxisLeft = new DAxis("°C", GridArea.Height, 4, -30, 150, 2);
            YAxisRight = new DAxis("%", GridArea.Height, 4, 0, 100, 2);

            btnYAxisLeftTitle.Location = new Point(1, 1);
            btnYAxisLeftTitle.Name = "btnYAxisLeftTitle";
            btnYAxisLeftTitle.Size = new Size(150, 45);
            btnYAxisLeftTitle.TransParent = false;
            btnYAxisLeftTitle.Text = String.Empty;
            btnYAxisLeftTitle.Parent = this;

            // This button sits at the same spot as the left one until Size is set, and it stays
            // hidden until YAxisRightVisiable is turned on.
            btnYAxisRightTittle.Location = new Point(1, 1);
            btnYAxisRightTittle.Name = "btnYAxisLeftTitle";
            btnYAxisRightTittle.Size = new Size(150, 45);
            btnYAxisRightTittle.TransParent = false;
            btnYAxisRightTittle.Text = String.Empty;
            btnYAxisRightTittle.Visible = false;
            btnYAxisRightTittle.Parent = this;


        }
        /// <summary>
        /// Removes every series and asks for a repaint, so the chart shows only the grid and axis
        /// labels.
        /// </summary>
        public void Clear()
        {
            lines.Clear();
            this.Invalidate();
        }
        /// <summary>
        /// A series that already exists keeps the colour and width it was created with; only its
        /// axis side and points change. This method does not repaint the control.
        /// </summary>
        public void AddOrUpdateLine(string lineName, Color color, int width, List<DPoint> points, bool isLeftY)
        {
            if (lines.ContainsKey(lineName))
            {
                if (lines[lineName].IsYAxisLeft != isLeftY)
                    lines[lineName].IsYAxisLeft = isLeftY;
                lines[lineName].Update(points);
            }
            else
            {
                lines.Add(lineName, new DLine(lineName, color, width, isLeftY));
                lines[lineName].Update(points);
            }
        }
        /// <summary>
        /// The new bounds show on the next paint, because this method does not invalidate the
        /// control.
        /// </summary>
        public void UpdateXAxis(int start, int end)
        {
            XAxis.Lower = start;
            XAxis.Upper = end;
        }
        /// <summary>
        /// The number of decimals depends on the span compared with the grid count. With 4 grid
        /// intervals, a span below 0.0004 gets 5 decimals and one below 0.004 gets 4; for example,
        /// 20 to 20.002 has a span of 0.002 and gets 4, and any wider span gets 3.
        /// </summary>
        public void UpdateLeftYAxis(double low, double up)
        {
            YAxisLeft.Lower = low;
            YAxisLeft.Upper = up;
            double len = Math.Abs(up - low);
            if (len < YAxisLeft.GridCount * 0.0001)
            {
                YAxisLeft.Decimals = 5;
            }
            else if (len < YAxisLeft.GridCount * 0.001)
            {
                YAxisLeft.Decimals = 4;
            }
            else
            {
                YAxisLeft.Decimals = 3;
            }
        }
        /// <summary>
        /// Uses the same decimals rule as UpdateLeftYAxis, applied to the right axis's grid count.
        /// </summary>
        public void UpdateRightYAxis(double low, double up)
        {
            YAxisRight.Lower = low;
            YAxisRight.Upper = up;
            double len = Math.Abs(up - low);
            if (len < YAxisRight.GridCount * 0.0001)
            {
                YAxisRight.Decimals = 5;
            }
            else if (len < YAxisRight.GridCount * 0.001)
            {
                YAxisRight.Decimals = 4;
            }
            else
            {
                YAxisRight.Decimals = 3;
            }
        }
        public void SetLineVisible(string lineName, bool visible)
        {
            if (lines.ContainsKey(lineName))
                lines[lineName].Visible = visible;
        }
        public bool IsContainLine(string lineName)
        {
            return lines.ContainsKey(lineName);
        }
        public void SetYAxisStyle(LogStyle _style)
        {
            Style = _style;
            this.Invalidate();
        }
        /// <summary>
        /// Labels and the legend go on the full-size bitmap in control coordinates, while the grid,
        /// border and series go on logArea in grid coordinates starting at 0,0. logArea is then
        /// drawn at the top-left margin.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap main = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(main);
            g.Clear(this.BackColor);
            

            var fontTitle = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            var font = new Font("Lucida Sans Unicode", 12, FontStyle.Bold);
            // This height comes from the larger title font and is used to line up the Y labels and
            // to size the legend row.
            int fH = (int)g.MeasureString("10", fontTitle).Height;
            Rectangle rect = new Rectangle(Margins.Left, Margins.Top, this.Width - Margins.Left - Margins.Right, this.Height - Margins.Top - Margins.Bottom);
            // The extra 2 pixels let the right and bottom border lines, drawn at GridArea.Width
            // and GridArea.Height, fall inside the bitmap.
            Bitmap logArea = new Bitmap(GridArea.Width + 2, GridArea.Height + 2);
            using (Graphics canvas = Graphics.FromImage(logArea))
            {
                canvas.Clear(this.BackColor);
                Brush brush = new SolidBrush(this.ForeColor);
                StringFormat frm = new StringFormat();
                frm.Alignment = StringAlignment.Center;
                for (int i = 0; i <= XAxis.GridCount; i++)
                {
                    canvas.DrawLine(GridPen, i * XAxis.GridPixels, rect.Bottom, i * XAxis.GridPixels, 0);
                    // The label value at grid line i is Lower + i * GridPixels * Scale, so Scale
                    // works as axis units per pixel. Each label box is one grid step wide and
                    // centred on its line.
                    g.DrawString(XAxis.Format(XAxis.Lower + i * XAxis.GridPixels * XAxis.Scale, true), font
                        , brush, new RectangleF(i * XAxis.GridPixels + Margins.Left - XAxis.GridPixels / 2
                        , this.Height - Margins.Bottom + 10
                        , XAxis.GridPixels, Margins.Bottom), frm);
                }

             
                frm.Alignment = StringAlignment.Center;
                double middle = (YAxisLeft.Upper + YAxisLeft.Lower) / 2;

                Brush leftBrush = new SolidBrush(this.LeftAxisYForeColoer);
                for (int i = 0; i <= YAxisLeft.GridCount; i++)
                {
                    frm.Alignment = StringAlignment.Far;
                    canvas.DrawLine(GridPen, 0, i * YAxisLeft.GridPixels, GridArea.Width, i * YAxisLeft.GridPixels);
                    string left = YAxisLeft.Format(YAxisLeft.Upper - i * YAxisLeft.GridPixels * YAxisLeft.Scale, false);
                    // In ErrorBand style the labels show the offset from the axis midpoint times
                    // 1000. For example, with bounds 20 to 21 the middle is 20.5 and the top label
                    // is (21 - 20.5) * 1000 = 500.
                    if (Style == LogStyle.ErrorBand)
                    {
                        left = TextConverter.Format((YAxisLeft.Upper - i * YAxisLeft.GridPixels * YAxisLeft.Scale - middle) * 1000, 1, false);
                    }
                    // The labels run from Upper at the top down to Lower. The top label hangs
                    // below its line and the bottom one sits a full font height above its line, so
                    // both stay inside the grid's height. Labels in between are raised by half a
                    // font height to centre them on their lines.
                    if (i == 0)
                        g.DrawString(left, font
                            , leftBrush, new RectangleF(0, Margins.Top, Margins.Left - 5, YAxisLeft.GridPixels), frm);
                    else if (i == YAxisLeft.GridCount)
                        g.DrawString(left, font
                           , leftBrush, new RectangleF(0, i * YAxisLeft.GridPixels + Margins.Top - fH, Margins.Left - 5, YAxisLeft.GridPixels), frm);
                    else
                        g.DrawString(left, font
                           , leftBrush, new RectangleF(0, i * YAxisLeft.GridPixels + Margins.Top - fH / 2, Margins.Left - 5, YAxisLeft.GridPixels), frm);
                }
                leftBrush.Dispose();
                if (YAxisRightVisiable)
                {
                    Brush brush2 = new SolidBrush(this.RightAxisYForeColor);
                    frm.Alignment = StringAlignment.Center;
                    // The right axis title is centred in a band twice the right margin wide, at
                    // the top-right corner.
                    g.DrawString(YAxisRight.Title, fontTitle, brush2, new RectangleF(this.Width - Margins.Right * 2, 0, Margins.Right * 2, fH), frm);
                    for (int i = 0; i <= YAxisRight.GridCount; i++)
                    {
                        frm.Alignment = StringAlignment.Near;

                        if (i == 0)
                            g.DrawString(YAxisRight.Format(YAxisRight.Upper - i * YAxisRight.GridPixels * YAxisRight.Scale, false), font
                            , brush2, new RectangleF(this.Width - Margins.Right + 2, Margins.Top, Margins.Right - 5, YAxisRight.GridPixels), frm);
                        else if (i == YAxisRight.GridCount)
                            g.DrawString(YAxisRight.Format(YAxisRight.Upper - i * YAxisRight.GridPixels * YAxisRight.Scale, false), font
                            , brush2, new RectangleF(this.Width - Margins.Right + 2, i * YAxisRight.GridPixels + Margins.Top - fH, Margins.Right - 5, YAxisRight.GridPixels), frm);
                        else
                            g.DrawString(YAxisRight.Format(YAxisRight.Upper - i * YAxisRight.GridPixels * YAxisRight.Scale, false), font
                            , brush2, new RectangleF(this.Width - Margins.Right + 2, i * YAxisRight.GridPixels + Margins.Top - fH / 2, Margins.Right - 5, YAxisRight.GridPixels), frm);
                    }
                    brush2.Dispose();
                }

                frm.Alignment = StringAlignment.Center;
                canvas.DrawLine(BorderPen, 0, GridArea.Height, GridArea.Width, GridArea.Height);
                canvas.DrawLine(BorderPen, 0, 0, GridArea.Width, 0);
                canvas.DrawLine(BorderPen, GridArea.Width, GridArea.Height, GridArea.Width, 0);
                canvas.DrawLine(BorderPen, 0, GridArea.Height, 0, 0);
                // The legend is laid out from the right margin leftward, with one entry every two
                // X grid steps, in the order ElementAt returns. It lists every series, including
                // hidden ones, as a name followed by a short line in the series colour.
                for (int i = 0; i < lines.Values.Count; i++)
                {
                    Rectangle rectLine = new Rectangle(this.Width - Margins.Right - 5 - (lines.Values.Count - i) * XAxis.GridPixels * 2
                        , 0, XAxis.GridPixels, fH);
                    g.DrawString(lines.Values.ElementAt(i).Name, font, new SolidBrush(lines.Values.ElementAt(i).LineClr), rectLine, frm);
                    g.DrawLine(new Pen(lines.Values.ElementAt(i).LineClr, 2), rectLine.Right + 10, fH / 2, rectLine.Right + rectLine.Width - 10, fH / 2);
                }
                foreach (DLine line in lines.Values)
                {
                    int j = 0;
                    if (line.Visible)
                    {
                        var points = new List<Point>(line.Data.Count);
                        // This jump search runs only when the last point lies past Lower, and it
                        // expects Data sorted by ascending X. It moves j by half the remaining
                        // span while the midpoint is still before Lower, so j stays on a point
                        // before the window. Because the last point is past Lower, the loop stops
                        // before j reaches the end.
                        if (line.Data.Count > 0 && line.Data.Last().X > XAxis.Lower)
                        {
                            while (line.Data[j + (line.Data.Count - j) / 2].X < XAxis.Lower)
                            {
                                j += (line.Data.Count - j) / 2;
                            }
                        }
                        for (; j < line.Data.Count; j++)
                        {
                            // The last point before Lower is kept, and so is the first point after
                            // Upper, because their neighbours lie inside the window. Their
                            // off-grid pixel positions are clipped by the bitmap, so the line
                            // still reaches the grid edges. For example, if points 0 to 69 lie
                            // before Lower, point 69 is drawn and points 0 to 68 are skipped.
                            if (line.Data[j].X < XAxis.Lower && (j >= line.Data.Count - 1 || line.Data[j + 1].X < XAxis.Lower))
                            {
                                continue;
                            }
                            if (line.Data[j].X > XAxis.Upper && (j < 1 || line.Data[j - 1].X > XAxis.Upper))
                            {
                                continue;
                            }
                            int x = (int)((line.Data[j].X - XAxis.Lower) / XAxis.Scale);
                            int y = 0;
                            // Y is flipped so larger values appear higher on the grid. For
                            // example, with a Lower of -30, a Scale of 0.5 and a grid 200 px high,
                            // Y = 20 maps to 200 - 100 = 100.
                            if (line.IsYAxisLeft)
                                y = GridArea.Height - (int)((line.Data[j].Y - YAxisLeft.Lower) / YAxisLeft.Scale);
                            else
                                y = GridArea.Height - (int)((line.Data[j].Y - YAxisRight.Lower) / YAxisRight.Scale);
                            points.Add(new Point(x, y));
                        }
                        // DrawLines needs at least two points, so a series with fewer visible
                        // points draws nothing.
                        if (points.Count > 1)
                            canvas.DrawLines(line.LinePen, points.ToArray());
                    }
                }
            }
            g.DrawImage(logArea, Margins.Left, Margins.Top);
            logArea.Dispose();


            e.Graphics.DrawImage(main, 0, 0);
            main.Dispose();
            g.Dispose();

        }
        /// <summary>
        /// Left empty because OnPaint covers the whole control with its own bitmap, so erasing the
        /// background first would only cause flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

    }
}
