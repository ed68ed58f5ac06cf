/*
 * A chart control whose horizontal axis is divided into areas, each drawn with its own grid,
 * labels, lines and markers. Areas with a scale below 1 are not drawn; instead they shift later
 * areas to the left. Points arrive through the AddPoint overloads. These may scroll both axes,
 * compare the new point with the series' last point to place an automatic split line, and record
 * any run of values beyond the Y range in overRangeLines. OnPaint draws every area into a grid
 * bitmap, adds titles and tick labels around it in a full-size buffer, and copies that buffer to
 * the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Core.Module;

namespace LANTAFEN.Windows.Forms.Chart
{
    public class ucSwitchChart:ucChart
    {
        #region fields
        /// <summary>
        /// Set when AddSplitLine is given NaN; the next point that reaches the Y-axis minimum or
        /// maximum places a split line and clears the flag again.
        /// </summary>
        private bool needSplitLine = false;
        /// <summary>
        /// An area opened at one automatic split and still waiting for its upper end; it is handed
        /// to CreateArea only at the next split.
        /// </summary>
        private HorizontalArea splitArea = null;
        private Color splitLineColor = Color.White;
        /// <summary>
        /// Per series, the current run of points beyond the Y range. Index 0 is where the run
        /// starts and index 1 is its latest point; both are clamped to the limit and tagged with
        /// whether it is the upper one.
        /// </summary>
        Dictionary<string, DataLine> overRangeLines = new Dictionary<string, DataLine>();
        /// <summary>
        /// Scale given to areas created between two automatic splits; the default of 1 means no
        /// area is created.
        /// </summary>
        private double splitAreaScale = 1d;
        protected SwitchAxis axisX = new SwitchAxis();
        private OnSplitLineCreatedEventHandler splitLineCreated;
        #endregion

        #region ctor
        public ucSwitchChart()
        {
            this.axisX.Chart = this;
        }
        #endregion

        #region properties
        public double SplitAreaScale
        {
            get
            {
                return this.splitAreaScale;
            }
            set
            {
                this.splitAreaScale = value;
            }
        }

        public override Axis AxisX
        {
            get
            {
                return this.axisX;
            }
        }
        #endregion


        #region events
        /// <summary>
        /// 创建段间线的时候,向外抛出事件。
        /// </summary>
        public event OnSplitLineCreatedEventHandler OnSplitLineCreatedEvent
        {
            add
            {
                // Handlers are added and removed under a lock on the control itself.
                lock (this)
                {
                    splitLineCreated += value;
                }
            }
            remove
            {
                lock (this)
                {
                    splitLineCreated -= value;
                }
            }
        }
        #endregion

        #region methods

        protected override void OnPaint(PaintEventArgs e)
        {
            if (axisX.Areas.Length == 0)
                axisX.ClearAreas();

            int w = this.GridArea.Width;
            int h = this.GridArea.Height;

            // The plot region is drawn into bmpGrid in grid-local coordinates. Titles and tick
            // labels go into bmpBuffer, which receives bmpGrid at the padding offset and is then
            // copied to the screen in one step.
            Bitmap bmpBuffer = new Bitmap(Width, Height);
            Graphics buffer = Graphics.FromImage(bmpBuffer);
            buffer.Clear(this.BackColor);

            // Math.Max keeps the grid bitmap at least 1×1, because a Bitmap with a zero size
            // cannot be created.
            Bitmap bmpGrid = new Bitmap(Math.Max(w, 1), Math.Max(h, 1));
            Graphics graphics = Graphics.FromImage(bmpGrid);
            try
            {
                graphics.Clear(this.BackColor);
                Brush brush = new SolidBrush(this.ForeColor);

                //画标题
                SizeF topHeight = buffer.MeasureString("0", Font);
                StringFormat stringFormat = new StringFormat();
                stringFormat.Alignment = StringAlignment.Center;
                if (!string.IsNullOrEmpty(this.Title))
                {
                    // If the top padding is too small for the title, it is grown to one text line
                    // plus 2 pixels, and the Y-axis pixel length is taken again from the changed
                    // grid height.
                    if (this.Padding.Top < topHeight.Height)
                    {
                        this.Padding.Top = (int)topHeight.Height + 2;
                        this.AxisY.PixelLength = GridArea.Height;
                    }
                    buffer.DrawString(this.Title, this.Font, brush, new RectangleF(this.Padding.Left, 2, w, this.Padding.Top), stringFormat);
                }
                //画时间轴的标题
                if (!string.IsNullOrEmpty(AxisX.Title))
                {
                    // The bottom padding must hold two text lines: the upper half holds the X tick
                    // labels and the lower half holds this title.
                    if (this.Padding.Bottom < topHeight.Height * 2)
                    {
                        this.Padding.Bottom = (int)topHeight.Height * 2 + 2;
                        this.AxisY.PixelLength = GridArea.Height;
                    }
                    buffer.DrawString(AxisX.Title, this.Font, brush, new RectangleF(Padding.Left, Height - Padding.Bottom / 2, w, Padding.Bottom / 2), stringFormat);
                }
                //画电压轴的标题
                if (!string.IsNullOrEmpty(this.AxisY.Title))
                {
                    stringFormat.Alignment = StringAlignment.Near;
                    buffer.DrawString(this.AxisY.Title, this.Font, brush, new RectangleF(this.Padding.Left, 0, this.Width / 2, this.Padding.Top), stringFormat);
                }
                // Areas reload their grid values, markers and lines before every paint, so points
                // added or scrolled since the last paint appear.
                LoadAreas(true);
                double minX = double.NaN;
                double minY = double.NaN;
                double maxX;
                double maxY;
                minX = this.AxisX.MinimumValue;
                maxX = this.AxisX.MaximumValue;
                minY = this.AxisY.MinimumValue;
                maxY = this.AxisY.MaximumValue;

                StringFormat gridStringFormat = new StringFormat();
                gridStringFormat.Alignment = StringAlignment.Far;
                // offsetY is OffsetPixel reduced into 0..GridPixelLength−1, even when OffsetPixel
                // is negative, and stepsY counts whole grid steps. With GridPixelLength 20,
                // OffsetPixel 45 gives offsetY 5 and stepsY 2, so scaleY starts 3 grid values
                // above OriginVale. OffsetPixel −7 gives offsetY 13, stepsY −1 and scaleY =
                // OriginVale.
                int offsetY = ((this.AxisY.OffsetPixel % this.AxisY.GridPixelLength) + this.AxisY.GridPixelLength) % this.AxisY.GridPixelLength;
                int stepsY = (this.AxisY.OffsetPixel - offsetY) / this.AxisY.GridPixelLength;
                double scaleY = this.AxisY.OriginVale + (offsetY <= 0 ? (stepsY * this.AxisY.GridValue) : ((stepsY + 1) * this.AxisY.GridValue));

                StringFormat XStringFormat = new StringFormat();
                XStringFormat.Alignment = StringAlignment.Center;
                int offsetX = this.AxisX.OffsetPixel % this.AxisX.GridPixelLength;
                int stepsX = this.AxisX.OffsetPixel / this.AxisX.GridPixelLength;
                int x_1 = -Math.Abs(offsetX);
                // Total value width removed by compressed areas further left. It is zero or
                // negative, and it is added to every X before dividing by AxisX.Scale, which moves
                // later areas to the left.
                double decreasedValue = 0d;

                for (int areaIndex = 0; areaIndex < axisX.Areas.Length; areaIndex++)
                {
                    HorizontalArea area = axisX.Areas[areaIndex];
                    if (area.Upper <= minX)
                        continue;

                    // A compressed area is not drawn; it only adds (Lower − Upper)·(1 − Scale),
                    // measured from minX when the area starts left of the view. For an area 0..0.5
                    // with scale 0.5 and minX 0 that adds −0.25, so a later point at X = 1 is
                    // placed as if it were at 0.75.
                    if (area.Scale < 1)
                    {
                        if (area.Lower < minX)
                            decreasedValue += ((minX - area.Upper) * (1 - area.Scale));
                        else
                            decreasedValue += ((area.Lower - area.Upper) * (1 - area.Scale));
                        continue;
                    }

                    int gridY;
                    gridY = h + Math.Abs(offsetY);
                    // double.MinValue and double.MaxValue mark open ends and map to the left and
                    // right edges of the grid.
                    int areaLeft = area.Lower == double.MinValue ? 0 : (int)Math.Ceiling((area.Lower - minX + decreasedValue) / AxisX.Scale);
                    int areaRight = area.Upper == double.MaxValue ? w : (int)Math.Ceiling((area.Upper - minX + decreasedValue) / AxisX.Scale);
                    // Horizontal grid lines start offsetY below the bottom edge and climb one grid
                    // step at a time; positions below the edge are skipped without advancing
                    // scaleY.
                    for (; gridY >= 0; gridY -= this.AxisY.GridPixelLength)
                    {
                        if (gridY > h)
                            continue;

                        graphics.DrawLine(this.GridPen, areaLeft, gridY, areaRight, gridY);
                        // Grid lines are still drawn at and above the axis maximum, but no label
                        // is written for them.
                        if (scaleY >= this.AxisY.MaximumValue)
                            continue;

                        // Label boxes sit in the left padding, right-aligned and ending 5 pixels
                        // before the grid. They are shifted by Padding.Top and raised half a text
                        // line so the text centres on its grid line.
                        buffer.DrawString(this.AxisY.Format(scaleY), this.Font, brush,
                               new RectangleF(0, gridY + Padding.Top - topHeight.Height / 2,
                               Padding.Left - 5, this.AxisY.GridPixelLength), gridStringFormat);
                        scaleY += this.AxisY.GridValue;
                    }

                    foreach (double item in area.GridValuesX)
                    {
                        double val = (double)item;
                        x_1 = (int)Math.Ceiling((val - minX + decreasedValue) / this.AxisX.Scale);
                        // Vertical grid lines and labels that fall outside the grid width are
                        // dropped; labels go in the upper half of the bottom padding.
                        if (x_1 < 0 || x_1 > w)
                            continue;
                        graphics.DrawLine(this.GridPen, x_1, h, x_1, 0);
                        buffer.DrawString(this.AxisX.Format(val), this.Font, brush,
                            new RectangleF(x_1 + Padding.Left - this.AxisX.GridPixelLength / 2 - 10, Height - Padding.Bottom + 5,
                            this.AxisX.GridPixelLength ,Padding.Bottom / 2), XStringFormat);
                    }

                    foreach (ILine line in area.Lines)
                    {
                        if (line.Style == LineStyle.Vertical)
                        {
                            VerticalLine gridLine = (VerticalLine)line;
                            int x_2 = (int)((gridLine.Value - minX + decreasedValue) / this.AxisX.Scale);
                            int y_2 = 0;
                            int y_3 = AxisY.PixelLength;
                            if (!gridLine.IsBroken)
                            {
                                graphics.DrawLine(gridLine.Pen, x_2, y_2, x_2, y_3);
                                continue;
                            }
                            // A broken line is drawn as dashes one fifth of a grid step long,
                            // repeating every two fifths; with GridPixelLength 50 that means
                            // 10-pixel dashes every 20 pixels.
                            for (; y_2 < AxisY.PixelLength; y_2 += AxisY.GridPixelLength * 2 / 5)
                            {
                                graphics.DrawLine(gridLine.Pen, x_2, y_2, x_2, y_2 + AxisY.GridPixelLength / 5);
                            }
                        }
                        else if (line.Style == LineStyle.Horizontal)
                        {
                            HorizontalLine gridLine = (HorizontalLine)line;
                            // Horizontal lines on or outside the Y range are skipped; vertical
                            // lines get no X range check.
                            if (gridLine.Value <= minY || gridLine.Value >= maxY)
                                continue;

                            // Pixel Y grows downward, so the value's height above minY is
                            // subtracted from h; with minY 0, AxisY.Scale 0.1 and value 5, y is h
                            // − 50.
                            int y_2 = h - (int)((gridLine.Value - minY) / this.AxisY.Scale);
                            int x_2 = 0;
                            int x_3 = AxisX.PixelLength;
                            if (!gridLine.IsBroken)
                            {
                                graphics.DrawLine(gridLine.Pen, x_2, y_2, x_3, y_2);
                                continue;

                            }
                            for (; x_2 < x_3; x_2 += AxisX.GridPixelLength * 2 / 5)
                            {
                                graphics.DrawLine(gridLine.Pen, x_2, y_2, x_2 + AxisX.GridPixelLength / 5, y_2);
                            }
                        }
                        else
                        {
                            x_1 = 0;
                            DataLine series = (DataLine)line;
                            List<Point> points = new List<Point>(series.Count);
                            for (; x_1 < series.Count; x_1++)
                            {
                                int x = (int)((series[x_1].X - minX + decreasedValue) / AxisX.Scale);
                                int y = h - (int)((series[x_1].Y - minY) / AxisY.Scale);
                                points.Add(new Point(x, y));
                            }
                            // A series with a single point draws nothing, because a polyline needs
                            // at least two points.
                            if (points.Count > 1)
                                graphics.DrawLines(series.Pen, points.ToArray());
                        }
                    }
                    if (area.Markers.Count > 0)
                    {
                        foreach (Marker marker in area.Markers)
                        {
                            // Hidden markers and markers outside the Y range are skipped; a style
                            // other than Square or Round draws only the label.
                            if (!marker.Visible || marker.Y < minY || marker.Y > maxY)
                                continue;

                            int x = (int)((marker.X - minX + decreasedValue) / AxisX.Scale);
                            int y = h - (int)((marker.Y - minY) / AxisY.Scale);
                            if (marker.Style == MarkerStyle.Square)
                            {
                                graphics.FillRectangle(new SolidBrush(marker.Color),
                                    new Rectangle(x - marker.Size.Width / 2, y - marker.Size.Height / 2, marker.Size.Width, marker.Size.Height));
                            }
                            else if (marker.Style == MarkerStyle.Round)
                            {
                                graphics.FillEllipse(new SolidBrush(marker.Color),
                                    new Rectangle(x - marker.Size.Width / 2, y - marker.Size.Height / 2, marker.Size.Width, marker.Size.Height));
                            }

                            if (!string.IsNullOrEmpty(marker.Label))
                            {
                                graphics.DrawString(marker.Label, this.Font, new SolidBrush(marker.Color), x + 2, y);
                            }
                        }
                    }

                    // Over-range runs are drawn only in the open-ended area, as a bar 2 pixels
                    // inside the top or bottom edge.
                    if (area.Upper == double.MaxValue)
                    {
                        foreach (DataLine line2 in overRangeLines.Values)
                        {
                            if (line2.Count < 2)
                                continue;
                            // Runs that started before this area are not drawn here.
                            if (line2[0].X < area.Lower)
                                continue;

                            if (line2[1].Tag != null)
                            {
                                bool isTop = (bool)line2[1].Tag;
                                //判断是否真实的超限
                                if (line2[0].Y != line2[1].Y)
                                {
                                    if (!Series.ContainsKey(line2.Name))
                                        continue;

                                    DataLine source = (DataLine)Series[line2.Name];
                                    for (int i = source.Count - 2; i >= 0 && i < source.Count; i--)
                                    {
                                        if (source[i].X < area.Lower)
                                            break;
                                        if (isTop)
                                        {
                                            if (source[i].Y > maxY)
                                                continue;
                                        }
                                        else
                                        {
                                            if (source[i].Y < minY)
                                                continue;
                                        }
                                        line2[0] = new DataPoint(source[i + 1].X, line2[1].Y, isTop);
                                        break;
                                    }
                                }
                                if (line2[0].Y == line2[1].Y)
                                {
                                    int x = (int)((line2[0].X - minX + decreasedValue) / AxisX.Scale);
                                    int x_4 = (int)((line2[1].X - minX + decreasedValue) / AxisX.Scale);
                                    int y = isTop ? 2 : h - 2;
                                    graphics.DrawLine(line2.Pen, x, y, x_4, y);
                                }
                            }
                        }
                    }
                }

                // The border is drawn after the series so it lies over anything reaching the
                // edges.
                graphics.DrawLine(this.BorderPen, 0, h, w, h);
                graphics.DrawLine(this.BorderPen, 0, 0, w, 0);
                graphics.DrawLine(this.BorderPen, w, h, w, 0);
                graphics.DrawLine(this.BorderPen, 0, h, 0, 0);
                brush.Dispose();
            }
            finally
            {
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
            buffer.DrawImage(bmpGrid, this.Padding.Left, this.Padding.Top);
            e.Graphics.DrawImage(bmpBuffer, 0, 0);
            bmpGrid.Dispose();
            bmpBuffer.Dispose();
            buffer.Dispose();
        }

        public override void Clear()
        {
            base.Clear();
            // Besides the series, this resets the over-range runs, any armed or pending split, and
            // the areas.
            this.overRangeLines.Clear();
            this.needSplitLine = false;
            this.splitArea = null;
            axisX.ClearAreas();
        }

        public void AddPoint(string lineName, double milliseconds, double pressure)
        {
            if (!Series.ContainsKey(lineName))
            {
                Series.Add(lineName, new DataLine(lineName, Color.White, 1f));
            }
            // Milliseconds are turned into seconds, so 1500 is plotted at X = 1.5; a new series
            // gets a white line of width 1.
            AddPoint(lineName, new DataPoint(milliseconds * 0.001, pressure));
        }

        public void AddPoint(string lineName, Color color, float width, DataPoint point)
        {
            if (Series.ContainsKey(lineName) == false)
            {
                Series.Add(lineName, new DataLine(lineName, color, width));
            }
            AddPoint(lineName, point);
        }

        public override void AddPoint(string lineName, DataPoint point)
        {
            if (Series.ContainsKey(lineName) == false)
            {
                Series.Add(lineName, new DataLine(lineName, this.ForeColor, 1f));
            }
            // When a point lands within one grid value of the right end, OffsetValue grows by the
            // excess: with MaximumValue 10, GridValue 1 and X 9.5 it grows by 0.5. A point left of
            // the minimum shifts it back by the shortfall.
            if (AxisX.IsScroll)
            {
                if (point.X > AxisX.MaximumValue - AxisX.GridValue)
                {
                    AxisX.OffsetValue += point.X - (AxisX.MaximumValue - AxisX.GridValue);
                }
                else if (point.X < AxisX.MinimumValue)
                {
                    AxisX.OffsetValue += point.X - AxisX.MinimumValue;
                }
            }
            // The Y axis follows points above the maximum or below the minimum in the same way,
            // but without the one-grid margin.
            if (AxisY.IsScroll)
            {
                if (point.Y > AxisY.MaximumValue)
                {
                    AxisY.OffsetValue += point.Y - AxisY.MaximumValue;
                }
                else if (point.Y < AxisY.MinimumValue)
                {
                    AxisY.OffsetValue += point.Y - AxisY.MinimumValue;
                }
            }

            // The split check runs before the point is added, so it compares the new point with
            // the previous last one; the over-range check runs after, against the Y range that may
            // just have scrolled.
            IsNeedSplitLine(lineName, point);
            Series[lineName].Add(point);
            IsOverRange(lineName, point);
            Invalidate();
        }

        public void AddMarker(double milliseconds, double pressure, SwitchStatus status)
        {
            // SwitchStatus.On is marked green and every other status red; the time is converted
            // from milliseconds to seconds.
            if (status == SwitchStatus.On)
            {
                AddMarker(milliseconds * 0.001, pressure, MarkerStyle.Square, Color.Green);
            }
            else
            {
                AddMarker(milliseconds * 0.001, pressure, MarkerStyle.Square, Color.Red);
            }
        }

        /// <summary>
        /// sets a line that breaks the two areas whose values slongs
        /// respectively roughly from zero to Axis highest and gradually to the lowest.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void AddSplitLine(string name, double value)
        {
            // A taken name gets "1" appended until it is free, so "Split" becomes "Split1", then
            // "Split11".
            if (Series.Keys.Contains(name))
            {
                AddSplitLine(name + "1", value);
                return;
            }
            // NaN adds no line; it arms the automatic split that IsNeedSplitLine places at the
            // next crossing of the Y minimum or maximum.
            if (double.IsNaN(value))
            {
                needSplitLine = true;
                return;
            }
            // Adding a real line disarms the automatic split, so one arming yields at most one
            // automatic line.
            Series.Add(name, new VerticalLine(name, this.splitLineColor, 1, value, true));
            needSplitLine = false;
        }

        public void AddSplitLine(string name, double value, Color color)
        {
            // The colour is kept for every later split line, including automatic ones.
            this.splitLineColor = color;
            this.AddSplitLine(name, value);
        }

        /// <summary>
        ///  creates an area on horizontal axis
        /// </summary>
        /// <param name="area"></param>
        /// <example>
        /// if the horizontal axis minValue and maxValue are 0 and 2 respectively , 
        /// if area.lower is set to 0 and area.upper is set ot 0.5, area.scale is set to 0.5 , 
        /// then the line segment that lies between 0 and 0.5 will be compresseds ot the half width of the area
        /// whose pixel length is originally one div.
        /// </example>
        public void CreateArea(HorizontalArea area)
        {
            // Every over-range run is emptied first, so runs restart from the next out-of-range
            // point.
            foreach (DataLine line in overRangeLines.Values)
            {
                line.Clear();
            }
            axisX.CreateArea(area);
        }

        /// <summary>
        ///  creates an area on horizontal axis
        /// </summary>
        /// <param name="lower"></param>
        /// <param name="upper"></param>
        /// <param name="scale"></param>
        /// <example>
        /// if the horizontal axis minValue and maxValue are 0 and 2 respectively , 
        /// if lower is 0 and upper is 0.5, and scale is 0.5 , 
        /// then the line segment that lies between 0 and 0.5 will be compresseds ot the half width of the area
        /// whose pixel length is originally one div.
        /// </example>
        public void CreateArea(double lower, double upper, double scale)
        {
            foreach (DataLine line in overRangeLines.Values)
            {
                line.Clear();
            }
            axisX.CreateArea(lower, upper, scale);
        }

        protected virtual void LoadAreas(bool reload)
        {
            // With reload set, each area not entirely left of the X minimum refreshes its grid
            // values and markers; every series is then loaded into each such area.
            if (reload)
            {
                foreach (HorizontalArea area in this.axisX.Areas)
                {
                    if (area.Upper == double.MaxValue || area.Upper > this.AxisX.MinimumValue)
                    {
                        area.LoadGridValues();
                        area.LoadMarkers(this.Markers);
                    }
                }
            }
            foreach (ILine line in Series.Values)
            {
                foreach (HorizontalArea area in this.axisX.Areas)
                {
                    if (area.Upper <= this.AxisX.MinimumValue)
                        continue;
                    area.LoadLine(line);
                }
            }
        }

        #endregion

        #region private methods
        /// <summary>
        /// Keeps one run per series of points beyond the Y range, clamped to the crossed limit and
        /// tagged true for the upper limit. With maximum 10, Y values 12, 13 and 11 give a start at
        /// the X of 12 and an end moved to the X of 11, all at Y 10. The next in-range value, such
        /// as 8, empties the run.
        /// </summary>
        private void IsOverRange(string lineName, DataPoint point)
        {
            //当超过上限或者下限的时候，不取其真实值，而取上限或者下限。
            if (!overRangeLines.ContainsKey(lineName))
            {
                overRangeLines.Add(lineName, new DataLine(lineName, Color.Red, 2f));
            }
            double minY = this.AxisY.MinimumValue;
            double maxY = this.AxisY.MaximumValue;
            double yPoint = double.NaN;
            bool isTop = false;
            if (point.Y > maxY)
            {
                yPoint = maxY;
                isTop = true;
            }
            else if (point.Y < minY)
            {
                yPoint = minY;
                isTop = false;
            }
            else
            {
                yPoint = double.NaN;
            }
            if (double.IsNaN(yPoint))
            {
                if (overRangeLines[lineName].Count > 0)
                {
                    overRangeLines[lineName].Clear();
                }
                return;
            }
            if (overRangeLines[lineName].Count < 2)
            {
                // The first two points fill the run; after that only the end is replaced, so index
                // 0 stays at the start of the run.
                overRangeLines[lineName].Add(new DataPoint(point.X, yPoint, isTop));
            }
            else
            {
                overRangeLines[lineName][1] = new DataPoint(point.X, yPoint, isTop);
            }
        }

        private void IsNeedSplitLine(string lineName, DataPoint point)
        {
            #region  splitLine

            //如果需求分段线，则开始判断是否需要分段线。

            if (needSplitLine)
            {
                // While armed, this checks whether the segment from the series' last point to the
                // new one reaches the Y minimum or maximum, both ends included.
                double splitX = double.NaN;
                // The first point of a series has nothing to compare with, so it never places a
                // split.
                if (((DataLine)Series[lineName]).Count == 0)
                    return;
                DataPoint lastP = ((DataLine)Series[lineName]).Last();

                if (this.IsInRange(point.Y, lastP.Y, this.AxisY.MinimumValue))
                {
                    // At the minimum the split goes at the X of the segment's lower end, at the
                    // maximum at the X of its higher end; falling from (1.0, 5) to (1.1, −2) with
                    // minimum 0 puts it at 1.1.
                    splitX = point.Y < lastP.Y ? point.X : lastP.X;
                    AddSplitLine("Split" + point.X.ToString(), splitX);

                }
                else if (this.IsInRange(point.Y, lastP.Y, this.AxisY.MaximumValue))
                {
                    splitX = point.Y < lastP.Y ? lastP.X : point.X;
                    AddSplitLine("Split" + point.X.ToString(), splitX);
                }

                // Listeners get the split X first. With a SplitAreaScale other than 1, one split
                // opens an area from splitX to the open right end, and a later split closes it
                // there and creates it. Because each split disarms the flag, the later split needs
                // AddSplitLine with NaN again.
                if (!double.IsNaN(splitX))
                {
                    //进入下一个阶段
                    if (this.splitLineCreated != null)
                        this.splitLineCreated(splitX);

                    //当需要创建段时
                    if (this.splitAreaScale != 1 && this.splitArea == null)
                    {
                        splitArea = new HorizontalArea(splitX, double.MaxValue, this);
                        this.splitArea.Scale = this.splitAreaScale;
                    }
                    else if (this.splitArea != null)
                    {
                        this.splitArea.Upper = splitX;
                        this.CreateArea(this.splitArea);
                        this.splitArea = null;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// True when value lies between the two bounds given in either order, ends included; equal
        /// bounds need an exact match. IsInRange(5, −2, 0) swaps to −2..5 and returns true.
        /// </summary>
        private bool IsInRange(double lower, double upper, double value)
        {
            if (lower == upper)
            {
                return lower == value;
            }
            if (lower < upper)
            {
                return lower <= value && upper >= value;
            }
            return this.IsInRange(upper, lower, value);
        }

        #endregion
    }
}
