/*
 * Plots a series of error values against a 0–100 percent axis, with the vertical scale spanning
 * plus and minus ErrorLimit around a center zero line. Painting goes through two cached bitmaps:
 * backgroundFrame holds the grid and scale labels and lasts until the limit changes or the points
 * are cleared, while bufferedFrame holds the full picture and is dropped by every Refresh. Adding
 * a point updates MaxError, which can only widen ErrorLimit. When a buffer exists, the new segment
 * is drawn straight into it and copied to the screen instead of repainting everything. Points
 * outside the plot are clamped to its edge and drawn as hollow dotted squares, and a separate
 * green marker can be shown and hidden over the buffered picture.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.Drawing;

using SelreFen.Conversion;
using LANTAFEN.Resources;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;


namespace LANTAFEN.Windows.Forms
{
    public partial class ucErrorGraph : ucUserControl
    {
        /// <summary>
        /// Theme colors set in the constructor replace these starting values.
        /// </summary>
        Color axisColor = Color.Empty;
        Color gridColor = Color.Empty;
        Color curveUpColor = Color.FromArgb(0x0a, 0x04, 0xdf);
        Color curveDownColor = Color.FromArgb(0xc0, 0, 0);
        /// <summary>
        /// Shared by the scale labels, the max-error text and the activated-point label.
        /// </summary>
        Font scaleTextFont = new Font("Arial", 11f, FontStyle.Regular);

        /// <summary>
        /// Margins in pixels between the control edge and the plot rectangle. The left margin holds
        /// the error labels, and the top margin holds the title and the max-error text.
        /// </summary>
        int paddingLeft = 55;
        int paddingRight = 5;
        int paddingTop = 26;
        int paddingBottom = 24;
        public int PaddingLeft
        {
            get { return paddingLeft; }
            set { paddingLeft = value; }
        }
        public int PaddingRight
        {
            get { return paddingRight; }
            set { paddingRight = value; }
        }
        public int PaddintTop
        {
            get { return paddingTop; }
            set { paddingTop = value; }
        }
        public int PaddingBottom
        {
            get { return paddingBottom; }
            set { paddingBottom = value; }
        }

        /// <summary>
        /// Digits used both for rounding ErrorLimit and for every number shown on the graph.
        /// </summary>
        int decimals = 2;
        public int Decimals
        {
            get { return decimals; }
            set
            {
                if (decimals != value)
                {
                    decimals = value;
                    Refresh();
                }
            }
        }
        /// <summary>
        /// Follows the WinForms designer convention for ShouldSerialize methods: Decimals is
        /// written to designer code only when it differs from its default of 2.
        /// </summary>
        bool ShouldSerializeDecimals()
        {
            if (Decimals == 2)
                return false;
            return true;
        }

        double errorLimit = 0.020;
        /// <summary>
        /// NaN means no point has been recorded since construction or the last clear.
        /// </summary>
        double maxError = Double.NaN;
        public double ErrorLimit
        {
            get { return errorLimit; }
            set
            {
                // The limit is rounded to Decimals and can only be raised here. The assignment is
                // skipped when the new value is not larger than the current limit, or when the
                // current limit is already above 100, and the result is capped at 100. Example
                // with Decimals 2 and a limit of 0.02: -0.037 becomes 0.04, which is larger, so
                // the limit becomes 0.04.
                double fLimit = Math.Round(Math.Abs(value), Decimals);
                if (!(errorLimit <= 100.0 && errorLimit < fLimit))
                    return;

                errorLimit = (fLimit > 100.0) ? 100.0 : fLimit;
                // The cached background carries the scale labels for the old limit, so it is
                // dropped and rebuilt on the next paint.
                if (backgroundFrame != null)
                {
                    backgroundFrame.Dispose();
                    backgroundFrame = null;
                }
                Refresh();
            }
        }
        public double MaxError
        {
            get { return maxError; }
            // A NaN value writes 0.01 to the limit field directly, the only path by which the
            // limit can go down. The first real value after a reset is always taken, even a
            // negative one. Later values replace it only when their magnitude is larger, so
            // MaxError keeps the signed error of largest magnitude and ErrorLimit follows it
            // upward.
            private set
            {
                if (Double.IsNaN(value) || Double.IsNaN(maxError))
                {
                    maxError = value;
                    if (Double.IsNaN(value))
                    {
                        errorLimit = 0.01f;
                    }
                    else 
                    {
                        ErrorLimit = maxError;
                    }
                }
                else if (Math.Abs(maxError) < Math.Abs(value))
                {
                    maxError = value;
                    ErrorLimit = maxError; 
                }
            }
        }

        /// <summary>
        /// Points are kept in insertion order, which is the order the curve connects them. Changes
        /// made through the exposed list skip the MaxError update and the redraw.
        /// </summary>
        List<ErrorGraphPoint> errorPointList = new List<ErrorGraphPoint>();
        public List<ErrorGraphPoint> ErrorPointList
        {
            get { return errorPointList; }
        }

        /// <summary>
        /// bufferedFrame is the whole control image reused between paints. backgroundFrame is a
        /// copy taken right after the grid and labels are drawn. lastActivatedRect is the area
        /// under the green marker, empty when none is shown.
        /// </summary>
        Bitmap bufferedFrame;
        Bitmap backgroundFrame;
        Rectangle lastActivatedRect = Rectangle.Empty;

        public ucErrorGraph()
        {
            BackColor = ThemesManager.Theme.WorkspaceBackClr;
            ForeColor = ThemesManager.Theme.InfoTextClr;
            axisColor = ThemesManager.Theme.ErrorGraphAxisClr;
            gridColor = ThemesManager.Theme.ErrorGraphGridClr;
            curveUpColor = ThemesManager.Theme.ErrorGraphUpCurveClr;
            curveDownColor = ThemesManager.Theme.ErrorGraphDwonCurveClr;
        }
        /// <summary>
        /// Plot area inside the padding; its size is zero or negative when the control is smaller
        /// than the margins.
        /// </summary>
        Rectangle GraphRect
        {
            get { 
                return new Rectangle(PaddingLeft, PaddintTop, Width - PaddingLeft - PaddingRight, Height - PaddintTop - PaddingBottom); 
            }
        }
        /// <summary>
        /// Left edge of the plot at its vertical middle, where 0% and zero error meet.
        /// </summary>
        Point ZeroPoint
        {
            get
            {

                return new Point(PaddingLeft, PaddintTop + (Height - PaddintTop - PaddingBottom) / 2);
            }
        }

        /// <summary>
        /// Hides Control.Refresh so that every caller, the property setters included, drops
        /// bufferedFrame before repainting. The next OnPaint builds a new buffer at the current
        /// control size, while backgroundFrame is left in place.
        /// </summary>
        public new void Refresh()
        {
            if (bufferedFrame != null)
            {
                bufferedFrame.Dispose();
                bufferedFrame = null;
            }
            base.Refresh();
        }        
         
        /// <summary>
        /// Setting MaxError first may raise ErrorLimit, which calls Refresh and drops
        /// bufferedFrame. The incremental path runs only when the control is visible and a buffer
        /// exists: it rewrites the max-error label, draws the segment ending at the new point into
        /// the buffer, and copies the buffer to the screen. Returns the new point's index for use
        /// with EditErrorGraphPoint.
        /// </summary>
        public int AddErrorGraphPoint(double error, double percent, int dir)
        {
            ErrorGraphPoint point = new ErrorGraphPoint(error, percent, dir);
            MaxError = error;
            errorPointList.Add(point);
            if (Visible && bufferedFrame != null)
            {
                using (Graphics gImage = Graphics.FromImage(bufferedFrame))
                {
                    this.DrawMaxError(gImage);
                }
                if(this.DrawLastErrorPoint(bufferedFrame))
                {
                    using(Graphics g = CreateGraphics())
                    {
                        g.DrawImage(bufferedFrame, 0, 0);
                    }
                }
            }

            return errorPointList.Count - 1;
        }
        /// <summary>
        /// Out-of-range indexes are ignored. A smaller error never lowers MaxError or the limit,
        /// and the whole graph is repainted.
        /// </summary>
        public void EditErrorGraphPoint(int index, double error, double percent, int dir)
        {
            if (index >= 0 && index < errorPointList.Count)
            {
                MaxError = error;
                ErrorGraphPoint graphPoint = new ErrorGraphPoint(error, percent, dir);
                errorPointList[index] = graphPoint;
                Refresh();
            }
        }
        /// <summary>
        /// Resetting MaxError to NaN sets the limit to 0.01, so the background and its labels must
        /// be rebuilt.
        /// </summary>
        public void ClearErrorGraphPoints()
        {
            MaxError = Double.NaN;
            errorPointList.Clear();
            if (backgroundFrame != null)
            {
                backgroundFrame.Dispose();
                backgroundFrame = null;
            }
            Refresh();
        }
        /// <summary>
        /// Uses the same mapping as GetX and GetY, then draws the marker and an error label
        /// directly on the screen rather than into bufferedFrame, so the next full paint removes
        /// both. Example: width 400, height 200, limit 0.04, percent 25 and error 0.01 give x =
        /// left + 100 and y = center - 25.
        /// </summary>
        public void ShowActivatedErrorPoint(float error, float percent)
        {
            Rectangle graphRect = GraphRect;
            Point zeroPoint = ZeroPoint;
            int x = zeroPoint.X + (int)((percent * graphRect.Width / 100f));
            int y = (int)(zeroPoint.Y - error * graphRect.Height / (2.0 * ErrorLimit));

            using (Graphics g = CreateGraphics())
            {
                this.DrawActivateErrorPoint(g, true, graphRect, x, y);
            }

            // The label bitmap is 80 pixels wide and fills the top margin less 8 pixels, so
            // PaddintTop must exceed 8 for the Bitmap constructor to accept it. It is drawn 150
            // pixels right of the plot's left edge.
            using (Bitmap bmp = new Bitmap(80, PaddintTop - 8))
            using (Graphics bg = Graphics.FromImage(bmp))
            {
                bg.Clear(BackColor);
                string strError = TextConverter.Format(error, Decimals);
                GraphicsHelper.DrawString(bg, string.Format("{0}%", strError), scaleTextFont,
                   ForeColor, BackColor, new Rectangle(0, 0, bmp.Width, bmp.Height), Alignment.MiddleCenter, true);
                bg.Dispose();

                using (Graphics gImg = CreateGraphics())
                {
                    gImg.DrawImage(bmp, graphRect.Left + 150, 4);
                }
            }

        }
        public void HideActivatedErrorPoint()
        {
            using (Graphics g = CreateGraphics())
                DrawActivateErrorPoint(g, false, Rectangle.Empty, 0, 0);
        }
        /// <summary>
        /// Erases any previous marker by copying its area back from bufferedFrame. When bShow is
        /// set, it then clamps the point into the plot and draws an 8x8 square centered on it. With
        /// bShow false, only the erase happens and the marker area is forgotten. If bufferedFrame
        /// is null, the old marker stays on screen.
        /// </summary>
        void DrawActivateErrorPoint(Graphics g, bool bShow, Rectangle graphRect, int x, int y)
        {
            if (!lastActivatedRect.IsEmpty)
            {
                if (bufferedFrame != null)
                    g.DrawImage(bufferedFrame, lastActivatedRect.X, lastActivatedRect.Y, lastActivatedRect, GraphicsUnit.Pixel);
            }

            if (bShow)
            {
                if (y < graphRect.Top)
                {
                    y = graphRect.Top;
                }
                else if (y > graphRect.Bottom)
                {
                    y = graphRect.Bottom;
                }
                if (x < graphRect.Left)
                {
                    x = graphRect.Left;
                }
                else if (x > graphRect.Right)
                {
                    x = graphRect.Right;
                }

                Rectangle markerRect = new Rectangle(x - 4, y - 4, 8, 8);
                g.FillRectangle(new SolidBrush(Color.Green), markerRect);
                lastActivatedRect = markerRect;
            }
            else
            {
                lastActivatedRect = Rectangle.Empty;
            }
        }
        /// <summary>
        /// Draws only the newest point and its connecting segment into bufferedImage, returning
        /// false when there is no point or no image. The older point's marker is drawn again after
        /// the line so it stays on top of the line end.
        /// </summary>
        bool DrawLastErrorPoint(Image bufferedImage)
        {
            if (errorPointList.Count == 0 || bufferedImage == null)
                return false;

            using (Graphics gImage = Graphics.FromImage(bufferedImage))
            {
                Rectangle graphRect = GraphRect;
                Point zeroPoint = ZeroPoint;
                int x0 = zeroPoint.X;
                int y0 = zeroPoint.Y;
                int count = errorPointList.Count;

                Pen upPen = new Pen(curveUpColor, 2.0f);
                Pen downPen = new Pen(curveDownColor, 2.0f);
                Brush upBrush = new SolidBrush(curveUpColor);
                Brush downBrush = new SolidBrush(curveDownColor);
                Brush backBrush = new SolidBrush(BackColor);

                int id = errorPointList.Count - 1;

                // Clamping moves off-scale points onto the plot border and flags them for the
                // hollow marker.
                int x1 = GetX(x0, errorPointList[id].Percent, graphRect.Width);
                int y1 = GetY(y0, errorPointList[id].Error, graphRect.Height);
                bool outOfBound = false;
                if (y1 < graphRect.Top)
                {
                    outOfBound = true;
                    y1 = graphRect.Top;
                }
                else if (y1 > graphRect.Bottom)
                {
                    outOfBound = true;
                    y1 = graphRect.Bottom;
                }
                if (x1 < graphRect.Left)
                {
                    outOfBound = true;
                    x1 = graphRect.Left;
                }
                else if (x1 > graphRect.Right)
                {
                    outOfBound = true;
                    x1 = graphRect.Right;
                }

                if (errorPointList.Count > 1)
                {
                    ///last refPoint is not the fisrt point
                    int x2 = GetX(x0, errorPointList[id - 1].Percent, graphRect.Width);
                    int y2 = GetY(y0, errorPointList[id - 1].Error, graphRect.Height);
                    bool outOfBound2 = false;
                    if (y2 < graphRect.Top)
                    {
                        outOfBound2 = true;
                        y2 = graphRect.Top;
                    }
                    else if (y2 > graphRect.Bottom)
                    {
                        outOfBound2 = true;
                        y2 = graphRect.Bottom;
                    }
                    if (x2 < graphRect.Left)
                    {
                        outOfBound2 = true;
                        x2 = graphRect.Left;
                    }
                    else if (x2 > graphRect.Right)
                    {
                        outOfBound2 = true;
                        x2 = graphRect.Right;
                    }

                    // The segment color comes from the newer point's direction.
                    gImage.DrawLine(errorPointList[id].IsUp ? upPen : downPen, x1, y1, x2, y2);
                    if (outOfBound2)
                    {
                        ErrorGraphPoint gp = errorPointList[id - 1];
                        Pen pen2 = gp.IsUp ? upPen : downPen;
                        // The dot style is set on the shared pen and reset to Solid right after,
                        // because the same pens draw every later line and marker.
                        pen2.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                        gImage.FillRectangle(backBrush, x2 - 4, y2 - 4, 8, 8);
                        gImage.DrawRectangle(pen2, x2 - 4, y2 - 4, 8, 8);
                        pen2.DashStyle = DashStyle.Solid;
                    }
                    else
                    {
                        gImage.FillRectangle(errorPointList[id - 1].IsUp ? upBrush : downBrush, x2 - 4, y2 - 4, 8, 8);
                    }
                }


                if (outOfBound)
                {
                    ErrorGraphPoint gp = errorPointList[id];
                    Pen pen = gp.IsUp ? upPen : downPen;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    gImage.FillRectangle(backBrush, x1 - 4, y1 - 4, 8, 8);
                    gImage.DrawRectangle(pen, x1 - 4, y1 - 4, 8, 8);
                    pen.DashStyle = DashStyle.Solid;
                }
                else
                {
                    gImage.FillRectangle(errorPointList[id].IsUp ? upBrush : downBrush, x1 - 4, y1 - 4, 8, 8);
                }

                gImage.Dispose();

                upPen.Dispose();
                upPen = null;
                downPen.Dispose();
                downPen = null;
                upBrush.Dispose();
                upBrush = null;
                downBrush.Dispose();
                downBrush = null;
                backBrush.Dispose();
                backBrush = null;
            }

            return true;
        }
        /// <summary>
        /// Draws every segment and marker into gImage. Each pass computes and clamps the next
        /// point, draws the segment to it, then draws the current point's marker over the segment
        /// start. The next point's coordinates and out-of-bounds flag carry into the following
        /// pass, so each point is mapped once. Example with points at 0% and 50% on a 400-pixel
        /// plot: pass 0 draws the line from left to left + 200 and the first marker, and pass 1
        /// draws only the second marker.
        /// </summary>
        void DrawCurve(Graphics gImage)
        {
            if (errorPointList.Count == 0)
                return;

            Rectangle graphRect = GraphRect;
            Point zeroPoint = ZeroPoint;
            int x0 = zeroPoint.X;
            int y0 = zeroPoint.Y;
            int count = errorPointList.Count;

            Pen upPen = new Pen(curveUpColor, 2.0f);
            Pen downPen = new Pen(curveDownColor, 2.0f);
            Brush upBrush = new SolidBrush(curveUpColor);
            Brush downBrush = new SolidBrush(curveDownColor);
            Brush backBrush = new SolidBrush(BackColor);

            int x1 = GetX(x0, errorPointList[0].Percent, graphRect.Width);
            int y1 = GetY(y0, errorPointList[0].Error, graphRect.Height);

            int x2 = 0;
            int y2 = 0;

            bool outOfBound2;
            bool outOfBound1 = false;
            if (y1 < graphRect.Top)
            {
                outOfBound1 = true;
                y1 = graphRect.Top;
            }
            else if (y1 > graphRect.Bottom)
            {
                outOfBound1 = true;
                y1 = graphRect.Bottom;
            }
            if (x1 < graphRect.Left)
            {
                outOfBound1 = true;
                x1 = graphRect.Left;
            }
            else if (x1 > graphRect.Right)
            {
                outOfBound1 = true;
                x1 = graphRect.Right;
            }

            for (int i = 0; i < count; i++)
            {
                outOfBound2 = false;
                if (i + 1 < count)
                {
                    x2 = GetX(x0, errorPointList[i + 1].Percent, graphRect.Width);
                    y2 = GetY(y0, errorPointList[i + 1].Error, graphRect.Height);

                    if (y2 < graphRect.Top)
                    {
                        outOfBound2 = true;
                        y2 = graphRect.Top;
                    }
                    else if (y2 > graphRect.Bottom)
                    {
                        outOfBound2 = true;
                        y2 = graphRect.Bottom;
                    }
                    if (x2 < graphRect.Left)
                    {
                        outOfBound2 = true;
                        x2 = graphRect.Left;
                    }
                    else if (x2 > graphRect.Right)
                    {
                        outOfBound2 = true;
                        x2 = graphRect.Right;
                    }
                    gImage.DrawLine(errorPointList[i + 1].IsUp ? upPen : downPen, x1, y1, x2, y2);
                }

                if (outOfBound1)
                {
                    ErrorGraphPoint gp = errorPointList[i];
                    Pen pen = gp.IsUp ? upPen : downPen;
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

                    gImage.FillRectangle(backBrush, x1 - 4, y1 - 4, 8, 8);
                    gImage.DrawRectangle(pen, x1 - 4, y1 - 4, 8, 8);
                    pen.DashStyle = DashStyle.Solid;
                }
                else
                {
                    gImage.FillRectangle(errorPointList[i].IsUp ? upBrush : downBrush, x1 - 4, y1 - 4, 8, 8);
                }

                x1 = x2;
                y1 = y2;
                outOfBound1 = outOfBound2;        
            }

            upPen.Dispose();
            upPen = null;
            downPen.Dispose();
            downPen = null;
            upBrush.Dispose();
            upBrush = null;
            downBrush.Dispose();
            downBrush = null;
            backBrush.Dispose();
            backBrush = null;
        }
        /// <summary>
        /// Maps 0–100 percent onto the plot width, so 50% on a 400-wide plot gives x0 + 200. Values
        /// outside 0–100 land outside the plot and are clamped by the callers.
        /// </summary>
        int GetX(int x0, double percent, int width)
        {
            return x0 + (int)((percent / 100.0) * width);
        }
        /// <summary>
        /// Maps error so that plus and minus ErrorLimit reach the plot's top and bottom. With
        /// height 200 and limit 0.04, an error of 0.02 gives y0 - 50. The cast truncates toward
        /// zero.
        /// </summary>
        int GetY(int y0, double error, int height)
        {
            return (int)(y0 - error * height / (2.0 * ErrorLimit));
        }

        /// <summary>
        /// Clears a 160-wide box near the top right with the back color before writing, so text
        /// from an earlier, longer value does not show through.
        /// </summary>
        void DrawMaxError(Graphics gImage)
        {
            Rectangle graphRect = GraphRect;
            Rectangle rect = new Rectangle(graphRect.Right - 158, 4, 160, PaddintTop - 8);
            Brush brush = new SolidBrush(BackColor);
            gImage.FillRectangle(brush, rect);
            brush.Dispose();

            string strError = TextConverter.Format(MaxError, Decimals);
            GraphicsHelper.DrawString(gImage, string.Format("Max: {0}%", strError), scaleTextFont,
               ForeColor, BackColor, rect, Alignment.MiddleRight, true);
        }

        /// <summary>
        /// Draws the plot frame and dashed grid lines at each quarter. The center zero line uses
        /// the axis color instead of the grid color.
        /// </summary>
        void DrawGraphGrid(Graphics gImage)
        {
            Rectangle graphRect = GraphRect;

            ///draw axis
            Pen pen = new Pen(axisColor, 1.0f);
            gImage.DrawRectangle(pen, graphRect);
            pen.Dispose();

            ///draw grid
            Pen gridPen = new Pen(gridColor, 1.0f);
            gridPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            int x1 = graphRect.Left + 1;
            int x2 = graphRect.Right - 1;
            int y = graphRect.Top + graphRect.Height / 4;
            gImage.DrawLine(gridPen, x1, y, x2, y);

            int yMark = graphRect.Top + graphRect.Height / 2;
            Pen pen2 = new Pen(axisColor, 1.0f);
            pen2.DashStyle = DashStyle.Dash;
            gImage.DrawLine(pen2, x1, yMark, x2, yMark);

            y = graphRect.Top + graphRect.Height * 3 / 4;
            gImage.DrawLine(gridPen, x1, y, x2, y);

            y = graphRect.Top + 1;
            int y2 = graphRect.Bottom - 1;
            int x = graphRect.Left + graphRect.Width / 4;
            gImage.DrawLine(gridPen, x, y, x, y2);

            int xMark = graphRect.Left + graphRect.Width / 2;
            gImage.DrawLine(gridPen, xMark, y, xMark, y2);

            x = graphRect.Left + graphRect.Width * 3 / 4;
            gImage.DrawLine(gridPen, x, y, x, y2);

            gridPen.Dispose();
            gridPen = null;
            pen2.Dispose();
            pen2 = null;
        }
        /// <summary>
        /// Labels the error axis from +limit at the top to -limit at the bottom. With Decimals 2
        /// the format is "{0:F2}", so a limit of 0.04 gives 0.04, 0.02, 0, -0.02 and -0.04. These
        /// labels depend on the limit, which is why a limit change drops the cached background.
        /// </summary>
        void DrawErrorScaleText(Graphics gImage)
        {
            Rectangle graphRect = GraphRect;
            int y1 = graphRect.Top + graphRect.Height / 4;
            int yMark1 = graphRect.Top + graphRect.Height / 2;
            int y2 = graphRect.Top + graphRect.Height * 3 / 4;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Near;
            int fontHeight1 = (int)(gImage.MeasureString(" ", this.scaleTextFont).Height);
            Brush foreBrush = new SolidBrush(ForeColor);
            format.Alignment = StringAlignment.Center;
            // The title box spans twice the left margin and is centered vertically in the top
            // margin.
            gImage.DrawString("Error(%)", scaleTextFont, foreBrush,
                new Rectangle(0, (PaddintTop - fontHeight1) / 2, PaddingLeft * 2, fontHeight1), format);
            format.Alignment = StringAlignment.Far;

            string strFormat = "{0:" + string.Format("F{0}", Decimals) + "}";
            gImage.DrawString(string.Format(strFormat, errorLimit), scaleTextFont, foreBrush,
              new Rectangle(0, PaddintTop, PaddingLeft - 3, fontHeight1), format);
            gImage.DrawString(string.Format(strFormat, errorLimit / 2), scaleTextFont, foreBrush,
              new Rectangle(0, y1 - fontHeight1 / 2, PaddingLeft - 3, fontHeight1), format);
            gImage.DrawString("0", scaleTextFont, foreBrush,
              new Rectangle(0, yMark1 - fontHeight1 / 2, PaddingLeft - 3, fontHeight1), format);
            gImage.DrawString(string.Format("-" + strFormat, errorLimit / 2), scaleTextFont, foreBrush,
              new Rectangle(0, y2 - fontHeight1 / 2, PaddingLeft - 3, fontHeight1), format);

            // The bottom label is bottom-aligned in a box ending at the plot bottom, so it sits
            // just above the edge rather than centered on it.
            format.LineAlignment = StringAlignment.Far;
            gImage.DrawString(string.Format("-" + strFormat, errorLimit), scaleTextFont, foreBrush,
              new Rectangle(0, graphRect.Bottom - fontHeight1, PaddingLeft - 2, fontHeight1), format);
            foreBrush.Dispose();
            foreBrush = null;
        }
        /// <summary>
        /// Places 0% to 100% under the plot at quarter steps, each in a box one fifth of the plot
        /// width. The end labels are aligned inward so they stay within the plot span.
        /// </summary>
        void DrawPercentScaleText(Graphics gImage)
        {
            Rectangle graphRect = GraphRect;
            int x1 = graphRect.Left + graphRect.Width / 4;
            int xMark = graphRect.Left + graphRect.Width / 2;
            int x2 = graphRect.Left + graphRect.Width * 3 / 4;
            Brush foreBrush = new SolidBrush(ForeColor);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            int width = graphRect.Width / 5;
            int stringHeight = (int)(gImage.MeasureString(" ", this.scaleTextFont).Height);
            gImage.DrawString("0%", scaleTextFont, foreBrush,
                new Rectangle((int)(PaddingLeft), graphRect.Bottom + 4, width, stringHeight), format);
            format.Alignment = StringAlignment.Center;
            gImage.DrawString("25%", scaleTextFont, foreBrush,
                new Rectangle(x1 - width / 2, graphRect.Bottom + 4, width, stringHeight), format);
            gImage.DrawString("50%", scaleTextFont, foreBrush,
                new Rectangle(xMark - width / 2, graphRect.Bottom + 4, width, stringHeight), format);
            gImage.DrawString("75%", scaleTextFont, foreBrush,
                new Rectangle(x2 - width / 2, graphRect.Bottom + 4, width, stringHeight), format);
            format.Alignment = StringAlignment.Far;
            gImage.DrawString("100%", scaleTextFont, foreBrush,
                new Rectangle(graphRect.Right - width, graphRect.Bottom + 3, width, stringHeight), format);
            foreBrush.Dispose();
            foreBrush = null;
        }
        /// <summary>
        /// Reuses bufferedFrame if present and clears it. It then either draws the grid and labels
        /// and clones the result as backgroundFrame, or copies the cached background. The curve,
        /// the max-error label and the optional border are drawn on top, and the buffer is copied
        /// to the screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {            
            if (bufferedFrame == null)
            {
                bufferedFrame = new Bitmap(Width, Height);
            }

            Graphics gImage = Graphics.FromImage(bufferedFrame);
            gImage.Clear(BackColor);

            if (backgroundFrame == null)
            {
                DrawGraphGrid(gImage);
                DrawErrorScaleText(gImage);
                DrawPercentScaleText(gImage);
                backgroundFrame = (Bitmap)bufferedFrame.Clone();
            }
            else
            {
                gImage.DrawImage(backgroundFrame, 0, 0);
            }
            DrawCurve(gImage);
            DrawMaxError(gImage);

            if (Border == true)
            {
                Pen borderPen = new Pen(BorderColor, BorderWidth);
                GraphicsHelper.DrawRectangle(gImage, borderPen, ClientRectangle);
                borderPen.Dispose();
            }
            e.Graphics.DrawImage(bufferedFrame, 0, 0);
            gImage.Dispose();
        }
    }

    /// <summary>
    /// One plotted sample: the error, its position on the 0–100 percent axis and a direction code.
    /// </summary>
    public struct ErrorGraphPoint
    {
        public const int PercentScale = 100;
        public double Error;
        public double Percent;
        public int ProcessDirection;
        public ErrorGraphPoint(double error, double percent, int dir)
        {
            Error = error;
            Percent = percent;
            ProcessDirection = dir;
        }
        /// <summary>
        /// Direction 0 counts as up; every other value is drawn as down.
        /// </summary>
        public bool IsUp
        {
            get { return ProcessDirection == 0; }
        }
    }
}
