using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Windows;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Windows.Forms.Chart;
using Xunit;

namespace LANTAFEN.Tests.Windows
{
    /// <summary>
    /// The touch controls on a shown form, driven by the pointer of the X display.
    /// </summary>
    [Collection("WinForms")]
    public class TouchControlsTests : IDisposable
    {
        private readonly ucForm form = new ucForm();

        public TouchControlsTests()
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = Point.Empty;
        }

        public void Dispose()
        {
            form.Dispose();
            ScreenLocker.Entity.Locked = false;
            ScreenLocker.Entity.OnScreentLockPrompt = null;
            Utils.TouchEnabled = true;
        }

        private T Add<T>(T control, int x, int y, int width, int height) where T : Control
        {
            control.Location = new Point(x, y);
            control.Size = new Size(width, height);
            form.Controls.Add(control);
            return control;
        }

        private void Show()
        {
            form.Show();
            Touch.Pump(200);
        }

        [Fact]
        public void Form_ShowsAndDrawsButtonLabelTableAndListItem()
        {
            ucButton button = Add(new ucButton { Text = "OK" }, 20, 20, 200, 80);
            ucLabel label = Add(new ucLabel { Text = "Temperature" }, 240, 20, 300, 80);
            ucTable table = Add(new ucTable(), 20, 120, 600, 300);
            table.AddColumn("Point", 200);
            table.AddColumn("Value", 300);
            table.AddRow("P1", "25.000");
            ucListItem item = Add(new ucListItem { HeadText = "Sensor", TailText = "PT100" }, 640, 20, 400, 90);
            Show();

            foreach (Control control in new Control[] { button, label, table, item })
            {
                Assert.True(control.Visible && control.IsHandleCreated, control.GetType().Name);
                Assert.Equal(control.BackColor.ToArgb(), Touch.ScreenColor(control, new Point(5, 5)).ToArgb());
            }
            Assert.Equal(form.BackColor.ToArgb(), Touch.ScreenColor(form, new Point(700, 600)).ToArgb());
        }

        [Theory]
        [InlineData(0, 1)]   // pressed and released in place: a tap
        [InlineData(60, 0)]  // moved away before the release: a drag, no tap
        public void Button_PointerRaisesTappedOnlyForATap(int move, int expectedTaps)
        {
            ucButton button = Add(new ucButton { Text = "OK" }, 20, 20, 200, 80);
            int taps = 0;
            button.Tapped += delegate { taps++; };
            Show();

            Touch.Drag(button, new Point(100, 40), new Point(100 + move, 40));
            Touch.Pump(50);

            Assert.Equal(expectedTaps, taps);
        }

        [Theory]
        [InlineData(true, true)]    // locked screen: the lock prompt instead of the tap
        [InlineData(false, false)]  // touch disabled: the tap is swallowed and touch comes back
        public void Button_TapIsTakenByTheScreenLockOrDisabledTouch(bool screenLocked, bool touchEnabled)
        {
            ucButton button = Add(new ucButton { Text = "OK" }, 20, 20, 200, 80);
            int taps = 0, prompts = 0;
            button.Tapped += delegate { taps++; };
            ScreenLocker.Entity.OnScreentLockPrompt = delegate { prompts++; };
            ScreenLocker.Entity.Locked = screenLocked;
            Utils.TouchEnabled = touchEnabled;
            Show();
            button.Locked = screenLocked;

            Touch.Tap(button, new Point(100, 40));
            Touch.Pump(50);

            Assert.Equal(0, taps);
            Assert.Equal(screenLocked ? 1 : 0, prompts);
            Assert.True(Utils.TouchEnabled);
        }

        [Fact]
        public void NumericKeyPad_KeysEnterAValue()
        {
            ucNumericKeyPad keypad = new ucNumericKeyPad();
            keypad.Parent = form;
            keypad.Location = new Point(100, 100);
            // Half the keypad image: keys of 65 x 40 in five columns and four rows.
            keypad.Size = new Size(540, 263);
            string typed = string.Empty;
            bool entered = false;
            keypad.OnPadKeyPressed += (text, key) => typed += text;
            keypad.OnPadEnter += delegate { entered = true; };
            Show();

            foreach (Point key in new[] { new Point(32, 20), new Point(97, 20), new Point(162, 140), new Point(97, 60) })
            {
                Touch.Tap(keypad, key);
                // Apart enough not to be a double click.
                Touch.Pump(SystemInformation.DoubleClickTime);
            }
            Assert.False(entered);
            Touch.Tap(keypad, new Point(292, 120));
            Touch.Pump(50);

            Assert.Equal("12.5", typed);
            Assert.True(entered);
        }

        [Fact]
        public void NumericKeyPad_AtItsOwnSizeTakesKeys()
        {
            // Left at the 1080 x 526 of the keypad image: no resize after it gets its form.
            ucNumericKeyPad keypad = new ucNumericKeyPad();
            keypad.Parent = form;
            string typed = string.Empty;
            keypad.OnPadKeyPressed += (text, key) => typed += text;
            Show();

            Touch.Tap(keypad, new Point(65, 40));
            Touch.Pump(50);

            Assert.Equal("1", typed);
        }

        [Fact]
        public void Table_DragScrollsTheRows()
        {
            ucTable table = Add(new ucTable(), 20, 20, 600, 300);
            table.AddColumn("Point", 200);
            table.AddColumn("Value", 300);
            for (int i = 0; i < 30; i++)
                table.AddRow("P" + i, (i * 1.5).ToString());
            Show();

            Touch.Drag(table, new Point(300, 250), new Point(300, 50));
            Touch.Pump(300);

            Assert.True(table.ClientPointToFrame(Point.Empty).Y > 0);
        }

        [Fact]
        public void Table_ClearLeavesTheCallersFontUsable()
        {
            ucTable table = Add(new ucTable(), 20, 20, 600, 300);
            table.AddColumn("Point", 200);
            table.AddRow("P1");
            using (Font font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold))
            {
                table.SetRowText(0, new[] { "P2" }, font, Color.Empty, Color.Empty);
                table.Clear();

                Assert.True(TextRenderer.MeasureText("P2", font).Width > 0);
            }
        }

        [Fact]
        public void Tables_TapAfterRemovingAMiddleRowHitsTheRowBelow()
        {
            ucTable table = Add(new ucTable(), 20, 20, 600, 300);
            table.AddColumn("Point", 200);
            for (int i = 0; i < 3; i++)
                table.AddRow("P" + i);
            ucBriefTable brief = Add(new ucBriefTable(), 20, 330, 600, 300);
            brief.AddColumn("Point", 200);
            for (int i = 0; i < 3; i++)
                brief.AddRow("P" + i);
            Show();

            RemoveMiddleRowAndTapItsPlace(table, table.Rows, table.FramePointToClient, table.RemoveRow);
            RemoveMiddleRowAndTapItsPlace(brief, brief.Rows, brief.FramePointToClient, brief.RemoveRow);
        }

        private static void RemoveMiddleRowAndTapItsPlace(Control table, List<TableRow> rows, Func<Point, Point> frameToClient, Action<int> removeRow)
        {
            TableRow removed = rows[1];
            int y = frameToClient(new Point(0, removed.Y)).Y;
            object tapped = null;
            rows[2][0].OnTableCellClick += (sender, e) => tapped = sender;

            removeRow(1);
            Touch.Tap(table, new Point(100, y + 15));
            Touch.Pump(50);

            Assert.Same(rows[1][0], tapped);
            Assert.Equal(1, rows[1].Number);
            Assert.Equal(0, removed.Count);
        }

        /// <summary>
        /// The results view: its range taken before the form is shown, a drag over a table that
        /// scrolls sideways only scrolls the panel.
        /// </summary>
        [Fact]
        public void Panel_DragOverATableOfAllItsRowsScrollsThePanel()
        {
            ucPanel panel = Add(new ucPanel { AutoScroll = true }, 0, 0, 800, 400);
            ucTable table = new ucTable { Location = new Point(0, 100), Size = new Size(600, 500), Parent = panel };
            for (int i = 0; i < 4; i++)
                table.AddColumn("C" + i, 200);
            panel.InitializeScrollBar();
            Show();

            Touch.Drag(table, new Point(300, 250), new Point(300, 50));
            Touch.Pump(300);

            Assert.True(table.Top < 100);
        }

        /// <summary>
        /// A table (its window made in its constructor) shown only after the form paints.
        /// </summary>
        [Fact]
        public void Table_ShownAfterTheFormPaints()
        {
            ucPanel panel = Add(new ucPanel(), 0, 0, 800, 400);
            ucTable table = new ucTable { Location = new Point(20, 20), Size = new Size(300, 200), BackColor = Color.Green, Parent = panel, Visible = false };
            Show();

            table.Visible = true;
            Touch.Pump(200);

            Assert.Equal(Color.Green.ToArgb(), Touch.ScreenColor(table, new Point(5, 150)).ToArgb());
        }

        [Fact]
        public void ListBox_TapOnARowGivesItsItem()
        {
            List<object> points = new List<object>();
            for (int i = 0; i < 30; i++)
                points.Add("SP" + i);
            ucListBox list = Add(new ucListBox(), 20, 20, 300, 400);
            list.ItemHeight = 60;
            list.TotalItemCount = points.Count;
            list.GetData = (index, count) => points.GetRange(index, Math.Min(count, points.Count - index));
            list.DrawItem = (g, item) => g.DrawString((string)item.BindingContext, item.TextFont, item.TextBrush, item.Rect);
            object clicked = null;
            list.OnItemClicked = item => clicked = item.BindingContext;
            Show();

            Touch.Tap(list, new Point(150, 150));
            Touch.Pump(50);

            Assert.Equal("SP2", clicked);
        }

        [Fact]
        public void ImageConverter_MakeMoreBlueSetsBlueInRowsWithPadding()
        {
            // 5 pixels of 3 bytes: rows of 15 bytes padded to 16.
            using (Bitmap bitmap = new Bitmap(5, 3, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                LANTAFEN.Windows.Drawing.ImageConverter.MakeMoreBlue(bitmap);

                for (int y = 0; y < 3; y++)
                    for (int x = 0; x < 5; x++)
                        Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
            }
        }

        [Fact]
        public void PictureBox_SetKeyColorDrawsTheKeyColourTransparent()
        {
            using (Bitmap image = new Bitmap(40, 40))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(Color.Red);
                image.SetPixel(0, 0, Color.Blue);
                ucPictureBox box = Add(new ucPictureBox { Image = image, BackColor = Color.Green }, 20, 20, 40, 40);
                box.ImageDrawingMode = ImageDrawingMode.SetKeyColor;
                box.KeyColor = Color.Red;
                Show();

                Assert.Equal(Color.Green.ToArgb(), Touch.ScreenColor(box, new Point(20, 20)).ToArgb());
            }
        }

        private class PaintedChart : ucChart
        {
            public void PaintTo(Graphics g)
            {
                OnPaint(new PaintEventArgs(g, ClientRectangle));
            }
        }

        [Fact]
        public void Chart_PaintsWhenSmallerThanItsPadding()
        {
            // The default padding is 50 + 10 wide and 25 + 50 high.
            PaintedChart chart = Add(new PaintedChart(), 0, 0, 40, 40);
            using (Bitmap bitmap = new Bitmap(40, 40))
            using (Graphics g = Graphics.FromImage(bitmap))
                chart.PaintTo(g);
        }

        [Fact]
        public void SwitchChart_GridValuesStartAtTheAxisOrigin()
        {
            ucChart chart = new ucChart();
            chart.AxisX.PixelLength = 300;
            chart.AxisX.OriginVale = 2;     // grid value 0.1 x 50 = 5
            HorizontalArea whole = new HorizontalArea(double.MinValue, 30, chart);
            HorizontalArea part = new HorizontalArea(3, 30, chart);
            whole.LoadGridValues();
            part.LoadGridValues();

            Assert.Equal(new double[] { 2, 7, 12, 17, 22, 27 }, whole.GridValuesX.ToArray());
            Assert.Equal(new double[] { 7, 12, 17, 22, 27 }, part.GridValuesX.ToArray());
        }

        [Fact]
        public void SwitchAxis_MinimumPastACompressedAreaMatchesMaximum()
        {
            // [40, 56] at half scale is drawn 8 wide, over 40 to 48; 50 lies past it.
            SwitchAxis axis = new SwitchAxis();
            axis.CreateArea(40, 56, 0.5);
            axis.MinimumValue = 50;

            Assert.Equal(58, axis.MinimumValue, 9);
            Assert.Equal(axis.MaximumValue, axis.MinimumValue, 9);
        }
    }
}
