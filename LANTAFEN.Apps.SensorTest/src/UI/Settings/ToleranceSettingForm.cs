/*
 * Lets the user edit the temperature segments of a sensor tolerance and hands them back through
 * Segments, or hands back a chosen industrial class through SelectError. Segment bounds and fixed
 * errors are held in Celsius and converted to the selected unit only for display and entry. Each
 * edit first changes the shared segments list and then calls RefreshItems, which rebuilds the rows
 * of the Basic and Formula tabs from that list. Changing the segment count goes through the
 * SegmentsCount setter, which regenerates evenly spaced bounds over 0 to 100 with GetTestPoints
 * and RefreshSegmentInfos. The bottom button ends the dialog with OK, while tapping a class in the
 * paged list ends it with Ignore.
 */
namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;

    using LANTAFEN.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.UI.Components;
    using LANTAFEN.Apps.SensorTest.ConfigNew;
    using SelreFen.Application.Core;
    using SelreFen.Formulae;
    using SelreFen.Conversion;
    using LANTAFEN.Apps.SensorTest.Enum;
    using LANTAFEN.Core;

    public class ToleranceSettingForm : ucForm
    {
        #region Const Var

        /// <summary>
        /// Bounds for the segment count, enforced by the up and down buttons and by the limits of
        /// the numeric entry box.
        /// </summary>
        private const int MinSegmentNumber = 1;
        private const int MaxSegmentNumber = 3;

        #endregion

        #region UI Control Var

        private System.ComponentModel.IContainer components = null;
        private ucToolBar toolBar;
        private ucTabControl tabControl;
        private ucTabPage tpBasic;
        private ucTabPage tpFormula;
        private ucTabPage tpClass;

        private ucListBox _listBox = null;
        private ucToolButton btnCountUp;
        private ucToolButton btnCountDown;
        private ucToolButton btnCount;

        /// <summary>
        /// Display unit; every Low, High and FixedError value is stored in Celsius and converted
        /// through this unit when shown or entered.
        /// </summary>
        private TemperatureUnit sysTUnit = TemperatureUnit.C;
        #endregion

        #region Form to return

        //accoding to the selectError to update the segmnet info
        private DITErrorDataInfo _selectError = null;

        /// <summary>
        /// True when editing reading tolerances; only then do Formula rows get a tolerance button
        /// and the industrial class tab become reachable.
        /// </summary>
        private bool isreading = false;
        /// <summary>
        /// Unit suffix shown after the bounds and fixed errors of each row.
        /// </summary>
        private string unitText { get { return sysTUnit.Name; } }

        /// <summary>
        /// Filled by OnItemClicked with the tapped class record, which is also the source of the
        /// segments returned in that case.
        /// </summary>
        public DITErrorDataInfo SelectError
        {
            get { return _selectError; }
            set { _selectError = value; }
        }
        #endregion

        #region property
        //the segments we used
        private List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        /// <summary>
        /// Result list the caller reads after the dialog closes; OnItemClicked swaps in a new list,
        /// so read it only after ShowDialog returns.
        /// </summary>
        public List<ToleranceSegmentInfo> Segments
        {
            get { return segments; }
            set { segments = value; }
        }
        //the previous setting segments count
        private int segmentsCount = 0;
        /// <summary>
        /// category and typeMark together choose which class records are counted and loaded for the
        /// class list.
        /// </summary>
        private TestSensorType category;

        private string typeMark = "";

        /// <summary>
        /// Regenerates the segments only when the count actually changes, so setting the current
        /// count again keeps any edited bounds. Example: going to 3 asks GetTestPoints for 4 points
        /// over 0..100, giving 0, 33.3, 66.7, 100.
        /// </summary>
        private int SegmentsCount
        {
            get { return segmentsCount; }
            set
            {
                if (segmentsCount != value)
                {
                    //recreate the segments
                    double[] points = GetTestPoints(0, 100, 0, value + 1, 0, 0);
                    // Must run before segmentsCount is reassigned, because RefreshSegmentInfos
                    // reads the field as the old count.
                    RefreshSegmentInfos(points, value);
                    segmentsCount = value;
                    RefreshItems();
                }
            }
        }
        #endregion
        /// <summary>
        /// The caller's segments are copied into the form's own list, but only as references, so
        /// field edits made before a count change act on the caller's segment objects.
        /// segmentsCount is set through the field rather than the property so the passed segments
        /// are not regenerated.
        /// </summary>
        public ToleranceSettingForm(List<ToleranceSegmentInfo> _segments, TestSensorType _category, string typeMark, TemperatureUnit _unit, bool _isReadingError)
        {
            InitializeComponent();
            SuspendLayout();
            // The bottom button gets no automatic dialog result; BottomButton_Click sets OK itself
            // after it has adjusted the tolerances.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Click);
            btnCountDown.Image = ImagesManager.SpinDown;
            btnCountUp.Image = ImagesManager.SpinUp;
            this.category = _category;
            this.typeMark = typeMark;
            this.sysTUnit = _unit;
            this.isreading = _isReadingError;
            Segments.Clear();
            Segments.AddRange(_segments);
            this.segmentsCount = Segments.Count;
            btnCount.Text = SegmentsCount.ToString();
            btnCount.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            if (isreading)
            {
                //load the reading tolerances
                bool showClassErrorTab = false;
                // RTD always offers the class tab; TC and StandardTC offer it only when stored
                // class records exist for this mark; any other category drops the page from the
                // tab control.
                if (category == TestSensorType.RTD)
                    showClassErrorTab = true;
                else if (category == TestSensorType.TC || category == TestSensorType.StandardTC)
                    showClassErrorTab = ErrorDataInfoHelper.Entity.GetCountByMark(category, this.typeMark) > 0;

                if (showClassErrorTab)
                    tpClass.Parent = tabControl;
                else
                {
                    tpClass.Parent = null;
                }

                //select tab page
                bool isBasicTol = true;
                // A segment set whose tolerances are all zero counts as basic and opens the Basic
                // tab, otherwise the Formula tab opens; BottomButton_Click applies the same rule
                // in reverse by zeroing tolerances on the Basic tab.
                foreach (var segment in segments)
                {
                    if (segment.Tolerance != 0)
                    {
                        isBasicTol = false;
                        break;
                    }
                }

                tabControl.SelectedIndex = isBasicTol ? 0 : 1;
                //first load formula
                RefreshItems();
                InitialListBox();
            }
            else
            {
                // Outside reading mode the class page stays attached but hidden, and the list box
                // is still built into it.
                tpClass.Visible = false;
                //first load formula
                RefreshItems();
                InitialListBox();
            }
            
            ResumeLayout(false);
        }

        #region UI
        //refresh item
        private void RefreshItems()
        {
            // Both pages are rebuilt from scratch so that button texts and tags always match the
            // current segments list; each row panel is 90 px high and placed 100 px below the
            // previous one.
            tpBasic.Controls.Clear();
            tpBasic.SuspendLayout();
            tpFormula.Controls.Clear();
            tpFormula.SuspendLayout();
            int yLoc = 0;
            for (int i = 0; i < SegmentsCount; i++)
            {
                ucPanel formulaPanel = CreateItem(i, false);
                formulaPanel.Location = new Point(5, yLoc);
                formulaPanel.Parent = tpFormula;

                ucPanel basicPanel = CreateItem(i, true);
                basicPanel.Location = new Point(5, yLoc);
                basicPanel.Parent = tpBasic;

                yLoc += 100;
            }

            //set scroll
            tpBasic.SetScrollInfo(new SelreFen.OS.SCROLLINFO(tpBasic.Height, 0, yLoc));
            tpBasic.ResumeLayout();
            tpFormula.SetScrollInfo(new SelreFen.OS.SCROLLINFO(tpFormula.Height, 0, yLoc));
            tpFormula.ResumeLayout();
        }
        //create item
        public ucPanel CreateItem(int index, bool readingBasic)
        {
            //init the panel
            ucPanel item = new ucPanel();
            item.Border = true;
            item.Size = new Size(1150, 90);
            item.AutoScroll = false;
            //create low label
            ucLabel lowLabel = new ucLabel();
            lowLabel.Location = new Point(5, 15);
            lowLabel.Size = new Size(50, 60);
            lowLabel.Text = (index + 1).ToString();
            lowLabel.Parent = item;

            //create first button
            ucButton btnLow = new ucButton();
            btnLow.Location = new Point(60, 5);
            btnLow.Font = new Font("Lucida Sans Unicode", 20f, FontStyle.Bold);
            btnLow.Size = new Size(200, 80);
            btnLow.Alignment = Alignment.BottomCenter;
            btnLow.Text = "( " + TemperatureUnit.ConvertFromCelsius(segments[index].Low, sysTUnit).ToString() + " ~";
            btnLow.Tapped += new EventHandler(btnLow_Tapped);
            btnLow.Tag = index + 1;
            // Only the first row's Low can be edited; the Low of later rows follows the previous
            // High through btnHigh_Click.
            if (index == 0)
                btnLow.Enabled = true;
            else
                btnLow.Enabled = false;
            btnLow.Parent = item;

            //create second high button
            ucButton btnHigh = new ucButton();
            btnHigh.Location = new Point(260, 5);
            btnHigh.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
            btnHigh.Tag = index + 1;
            btnHigh.Size = new Size(200, 80);
            btnHigh.Alignment = Alignment.BottomCenter;
            btnHigh.Enabled = true;
            btnHigh.Tapped += new EventHandler(btnHigh_Click);
            btnHigh.Text = TemperatureUnit.ConvertFromCelsius(segments[index].High, sysTUnit).ToString() + ") " + unitText;

            btnHigh.Parent = item;

            //create equaling lable
            ucLabel eqLabel = new ucLabel();
            eqLabel.Location = new Point(460, 5);
            eqLabel.Size = new Size(75, 80);
            eqLabel.Text = "\xB1 (";
            eqLabel.Alignment = Alignment.BottomCenter;
            eqLabel.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
            eqLabel.Parent = item;

            //create third fixed button
            ucButton btnFixed = new ucButton();
            btnFixed.Location = new Point(535, 5);
            btnFixed.Size = new Size(155, 80);
            btnFixed.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
            btnFixed.Enabled = true;
            btnFixed.Tag = index + 1;
            btnFixed.Tapped += new EventHandler(btnFixed_Click);
            // Fixed error is a temperature difference, so it uses the difference conversion
            // instead of the one used for the bounds.
            btnFixed.Text = TemperatureUnit.ConvertDiffFromCelsius(segments[index].FixedError, sysTUnit).ToString();
            btnFixed.Parent = item;

            if (isreading)
            {
                if (readingBasic)
                {
                    //create first right bracket label
                    ucLabel label1 = new ucLabel();
                    label1.Location = new Point(690, 5);
                    label1.Size = new Size(150, 80);
                    label1.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                    label1.Text = unitText + " )";
                    label1.Alignment = Alignment.BottomCenter;

                    label1.Parent = item;
                }
                else
                {
                    //create first right bracket label
                    ucLabel label1 = new ucLabel();
                    label1.Location = new Point(690, 5);
                    label1.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                    label1.Size = new Size(150, 80);
                    label1.Text = unitText + " +";
                    label1.Alignment = Alignment.BottomCenter;
                    label1.Parent = item;

                    //create flexible button
                    ucButton btnFlexible = new ucButton();
                    btnFlexible.Location = new Point(840, 5);
                    btnFlexible.Size = new Size(155, 80);
                    btnFlexible.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                    btnFlexible.Enabled = true;
                    btnFlexible.Tag = index + 1;
                    btnFlexible.Tapped += new EventHandler(btnFlexible_Click);
                    // Tolerance is a factor on |t| and is shown unconverted in every unit.
                    btnFlexible.Text = segments[index].Tolerance.ToString();
                    btnFlexible.Parent = item;

                    //create second right bracket label
                    ucLabel label2 = new ucLabel();
                    label2.Location = new Point(995, 5);
                    label2.Size = new Size(150, 80);
                    label2.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                    label2.Text = "* |t| )";
                    label2.Alignment = Alignment.BottomCenter;

                    label2.Parent = item;
                }
            }
            else
            {
                //create first right bracket label
                ucLabel label1 = new ucLabel();
                label1.Location = new Point(690, 5);
                label1.Size = new Size(150, 80);
                label1.Font = new Font("Lucida Sans Unicode", 18f, FontStyle.Bold);
                label1.Text = unitText + " )";
                label1.Alignment = Alignment.BottomCenter;

                label1.Parent = item;
            }

            return item;
        }

        /// <summary>
        /// Rebuilds segments as count consecutive ranges between neighbouring points, truncating
        /// bounds to whole degrees: points 0, 33.3, 66.7, 100 become ranges 0–33, 33–66 and 66–100.
        /// Segments that existed before keep their fixed error and tolerance although their bounds
        /// are reset; added segments start with 0.15 and 0.004. points needs at least count + 1
        /// entries.
        /// </summary>
        private void RefreshSegmentInfos(double[] points, int count)
        {
            List<ToleranceSegmentInfo> backupSegments = new List<ToleranceSegmentInfo>(segments);
            segments.Clear();
            for (int i = 0; i < count; i++)
            {
                // segmentsCount still holds the old count here, since the setter updates it after
                // this call; going from 1 to 3 keeps values for index 0 and adds defaults for 1
                // and 2.
                if (i < segmentsCount)
                {
                    segments.Add(new ToleranceSegmentInfo((int)points[i], (int)points[i + 1],
                        backupSegments[i].FixedError, backupSegments[i].Tolerance));
                }
                else
                    segments.Add(new ToleranceSegmentInfo((int)points[i], (int)points[i + 1], 0.15, 0.004));
            }
        }

        #endregion

        #region Events

        //left button click to modify the low value
        void btnLow_Tapped(object sender, EventArgs e)
        {
            // Since only the first row's Low button is enabled, this edits the lower bound of the
            // whole range; the entered value is converted back to Celsius before it is stored.
            ucButton Btn = sender as ucButton;
            int index = (int)Btn.Tag - 1;
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = StringsManager.GetString("LANTAFEN_Edit");
                nb.Value = TemperatureUnit.ConvertFromCelsius(segments[index].Low, sysTUnit);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    double value = TemperatureUnit.ConvertToCelsius(nb.Value, sysTUnit);
                    segments[index].Low = value;
                    RefreshItems();
                }
            }
        }

        //right button click to modify the high value and left's value
        void btnHigh_Click(object sender, EventArgs e)
        {
            ucButton Btn = sender as ucButton;
            int index = (int)Btn.Tag - 1;
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = StringsManager.GetString("LANTAFEN_Edit");
                nb.Value = TemperatureUnit.ConvertFromCelsius(segments[index].High, sysTUnit);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    double value = TemperatureUnit.ConvertToCelsius(nb.Value, sysTUnit);
                    // Keeps the ranges contiguous by moving the next segment's Low to the new
                    // High, e.g. setting segment 1's High to 40 makes segment 2 start at 40; the
                    // last segment has no successor to update.
                    segments[index].High = value;
                    //update next segment
                    if (index < Segments.Count - 1)
                        segments[index + 1].Low = value;
                    RefreshItems();
                }
            }
        }

        //fixed to select fixed value
        void btnFixed_Click(object sender, EventArgs e)
        {
            ucButton btn = sender as ucButton;
            int index = (int)btn.Tag - 1;

            // Presets are in the display unit; whichever value is chosen is converted to a Celsius
            // difference before storing.
            double[] fixedValues = new double[] { 0.1, 0.15, 0.3, 0.5, 1, 2.5 };
            string[] fixedStr = new string[fixedValues.Length];
            for (int i = 0; i < fixedValues.Length; i++)
            {
                fixedStr[i] = ("" + TextConverter.Format(fixedValues[i], 3, false));
            }
            double value = 0;
            using (RadioListForm radioForm = new RadioListForm("", fixedStr, true))
            {
                radioForm.ItemType = RadioListForm.ItemRaidoType.Float;
                if (radioForm.ShowDialog() == DialogResult.OK)
                {
                    if (radioForm.IsCustom)
                    {
                        // If parsing throws, the exception is swallowed and temp stays NaN;
                        // Math.Round keeps NaN, so NaN is what gets stored. A parsed value is
                        // rounded to 4 decimals, e.g. 0.123456 becomes 0.1235.
                        double temp = double.NaN;
                        try
                        {
                            temp = double.Parse(radioForm.CustomValue);
                        }
                        catch { }
                        
                        value = Math.Round(temp, 4);
                    }
                    else
                        value = fixedValues[radioForm.SelectedIndex];
                    segments[index].FixedError = TemperatureUnit.ConvertDiffToCelsius(value, sysTUnit);
                    RefreshItems();
                }
            }
        }

        //flexible to select calc
        void btnFlexible_Click(object sender, EventArgs e)
        {
            ucButton btn = sender as ucButton;
            int index = (int)btn.Tag - 1;

            // Presets are plain factors and are stored without unit conversion, unlike the fixed
            // error.
            double[] calValues = new double[] { 0.001, 0.002, 0.004, 0.005, 0.0075, 0.01 };
            string[] calStr = new string[calValues.Length];
            for (int i = 0; i < calValues.Length; i++)
            {
                calStr[i] = ("" + TextConverter.Format(calValues[i], 4, false));
            }
            double value = 0;
            using (RadioListForm radioForm = new RadioListForm("", calStr, true))
            {
                radioForm.ItemType = RadioListForm.ItemRaidoType.Float;
                if (radioForm.ShowDialog() == DialogResult.OK)
                {
                    if (radioForm.IsCustom)
                    {
                        // Same parsing and rounding as in btnFixed_Click, including NaN on input
                        // that fails to parse.
                        double temp = double.NaN;
                        try
                        {
                            temp = double.Parse(radioForm.CustomValue);
                        }
                        catch { }
                        
                        value = Math.Round(temp, 4);
                    }
                    else
                        value = calValues[radioForm.SelectedIndex];
                    segments[index].Tolerance = value;
                    RefreshItems();
                }
            }
        }

        /// <summary>
        /// Counts at MaxSegmentNumber are refused with an error sound; otherwise the label is
        /// updated and the setter regenerates the segments.
        /// </summary>
        private void btnCountUp_Click(object sender, EventArgs e)
        {
            int count = SegmentsCount;
            if (count >= MaxSegmentNumber)
                Sound.Error();
            else
            {
                count++;
                btnCount.Text = count.ToString();
                SegmentsCount = count;
            }
        }

        /// <summary>
        /// The numeric box limits input to 1..3; picking the current count leaves the segments
        /// untouched because the setter ignores an unchanged value.
        /// </summary>
        private void btnCount_Click(object sender, EventArgs e)
        {
            using (NumericBox nb = new NumericBox())
            {
                nb.Style = TextStyle.UInt;
                nb.Value = SegmentsCount;
                nb.Decimals = 0;
                nb.LowLimit = MinSegmentNumber;
                nb.HighLimit = MaxSegmentNumber;
                nb.Title = ("(" + (int)nb.LowLimit + " ~ " + (int)nb.HighLimit + ")");
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    int count = Convert.ToInt32(nb.Value);
                    btnCount.Text = count.ToString();
                    SegmentsCount = count;
                }
            }
        }

        /// <summary>
        /// Mirror of btnCountUp_Click, refusing to go below MinSegmentNumber.
        /// </summary>
        private void btnCountDown_Click(object sender, EventArgs e)
        {
            int count = SegmentsCount;
            if (count <= MinSegmentNumber)
                Sound.Error();
            else
            {
                count--;
                btnCount.Text = count.ToString();
                SegmentsCount = count;
            }
        }

        /// <summary>
        /// On the Basic tab every tolerance is zeroed, so the caller receives fixed-only errors; on
        /// the Formula tab the tolerances are returned as edited.
        /// </summary>
        private void BottomButton_Click(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex == 0) //basic tolerance selected
            {
                foreach (var segment in segments)
                {
                    segment.Tolerance = 0;
                }
            }

            this.DialogResult = DialogResult.OK;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list box is virtual: it asks GetData for pages, draws them with DrawItem and reports
        /// taps to OnItemClicked. TotalItemCount uses the same query as GetData, by category for
        /// RTD and by mark otherwise, so the count matches the pages GetData can return.
        /// </summary>
        private void InitialListBox()
        {
            _listBox = new ucListBox(true);
            _listBox.GetData = GetData;
            _listBox.DrawItem = DrawItem;
            _listBox.OnItemClicked = OnItemClicked;
            _listBox.GetTailImage = GetTailImage;

            _listBox.Location = new Point(5, 5);
            _listBox.Size = new Size(1140, 730);
            _listBox.Visible = true;

            _listBox.TotalItemCount = category == TestSensorType.RTD
                ? ErrorDataInfoHelper.Entity.GetCategoryCount(category)
                : ErrorDataInfoHelper.Entity.GetCountByMark(category, typeMark);
            _listBox.Parent = tpClass;
        }

        /// <summary>
        /// Each item is split into a 2×2 grid over the width left beside the tail image: category
        /// description and mark on top, level and name below.
        /// </summary>
        private void DrawItem(Graphics g, LBItem lbItem)
        {
            Rectangle rectTxt = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y, lbItem.Rect.Width - 10, lbItem.Rect.Height);
            DITErrorDataInfo info = lbItem.BindingContext as DITErrorDataInfo;
            Font textFont = lbItem.TextFont;
            Font textFont2 = lbItem.SecondTextFont;
            Brush textBrush = lbItem.TextBrush;

            // For a 1140 px item with a 40 px tail image, rectTxt is 1130 wide and halfW is 545.
            int halfW = (rectTxt.Width - lbItem.TailImage.Width) / 2;
            int halfH = rectTxt.Height / 2;
            g.DrawString(StringsManager.GetString(EnumDescription.GetEnumDescription(info.Category)), textFont, textBrush, new Rectangle(rectTxt.Left + 4, rectTxt.Top, halfW, halfH), ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleLeftFormat);
            g.DrawString(info.Mark, textFont, textBrush, new Rectangle(rectTxt.Left + halfW, rectTxt.Top, halfW - 25, halfH), ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleRightFormat);
            g.DrawString(info.Level, textFont, textBrush, new Rectangle(rectTxt.Left + 4, rectTxt.Top + halfH, halfW, halfH), ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleLeftFormat);
            g.DrawString(info.Name, textFont2, textBrush, new Rectangle(rectTxt.Left + halfW, rectTxt.Top + halfH, halfW, halfH), ucGenericPageList<DITErrorDataInfo, DITErrorDataInfo>.MiddleRightFormat);
        }
        /// <summary>
        /// index and count pass straight through to the page loader, and the returned records are
        /// boxed into objects for the list box.
        /// </summary>
        private List<object> GetData(int index, int count)
        {
            List<object> result = null;
            if (category == TestSensorType.RTD)
            {
                result = ErrorDataInfoHelper.Entity.LoadCategoryPage(category, index, count).ConvertAll<object>(error => error);
            }
            else
            {
                result = ErrorDataInfoHelper.Entity.LoadPageByMark(category, typeMark, index, count).ConvertAll<object>(error => error);
            }
            return result;
        }

        private void OnItemClicked(LBItem item)
        {
            // DialogResult.Ignore rather than OK tells the caller an industrial class was picked and
            // the segments come from SelectError.
            SelectError = item.BindingContext as DITErrorDataInfo;
            // Toggles the checkmark of the tapped item; the dialog closes right after this
            // handler.
            if (item.TailImage == ImagesManager.List_UnChecked)
                item.TailImage = ImagesManager.List_Checked;
            else
                item.TailImage = ImagesManager.List_UnChecked;

            //initial the segment values
            segments = new List<ToleranceSegmentInfo>();
            // Segments now returns a new list built from the selected class instead of the rows
            // the user edited.
            segments.AddRange(ToleranceSegmentInfo.GetSegmentInfos(SelectError));
            //return to Reading
            this.DialogResult = DialogResult.Ignore;
        }

        /// <summary>
        /// Every item is drawn unchecked; no selection is restored when items are redrawn.
        /// </summary>
        private Image GetTailImage(LBItem item)
        {
            return ImagesManager.List_UnChecked;
        }

        #region Initialize

        /// <summary>
        /// Designer layout: the tabs fill the left 1160 px, and the toolbar to their right holds
        /// the up, count and down buttons stacked at y 120, 220 and 320.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnCountUp = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnCountDown = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnCount = new LANTAFEN.Windows.Forms.ucToolButton();
            this.tabControl = new LANTAFEN.Windows.Forms.ucTabControl();
            this.tpBasic = new LANTAFEN.Windows.Forms.ucTabPage();
            this.tpFormula = new LANTAFEN.Windows.Forms.ucTabPage();
            this.tpClass = new LANTAFEN.Windows.Forms.ucTabPage();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnCountUp);
            this.toolBar.Controls.Add(this.btnCountDown);
            this.toolBar.Controls.Add(this.btnCount);
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnCountUp
            // 
            this.btnCountUp.IsDownBorder = true;
            this.btnCountUp.Location = new System.Drawing.Point(10, 120);
            this.btnCountUp.Name = "btnCountUp";
            this.btnCountUp.Size = new System.Drawing.Size(100, 100);
            this.btnCountUp.TabIndex = 2;
            this.btnCountUp.TextHeight = 80;
            this.btnCountUp.TransParent = true;
            this.btnCountUp.Tapped += new System.EventHandler(this.btnCountUp_Click);
            // 
            // btnCountDown
            // 
            this.btnCountDown.IsDownBorder = true;
            this.btnCountDown.Location = new System.Drawing.Point(10, 320);
            this.btnCountDown.Name = "btnCountDown";
            this.btnCountDown.Size = new System.Drawing.Size(100, 100);
            this.btnCountDown.TabIndex = 2;
            this.btnCountDown.TextHeight = 80;
            this.btnCountDown.TransParent = true;
            this.btnCountDown.Tapped += new System.EventHandler(this.btnCountDown_Click);
            // 
            // btnCount
            // 
            this.btnCount.IsDownBorder = true;
            this.btnCount.Location = new System.Drawing.Point(10, 220);
            this.btnCount.Name = "btnCount";
            this.btnCount.Size = new System.Drawing.Size(100, 100);
            this.btnCount.TabIndex = 2;
            this.btnCount.TextHeight = 80;
            this.btnCount.TransParent = true;
            this.btnCount.Tapped += new System.EventHandler(this.btnCount_Click);
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.tpBasic);
            this.tabControl.Controls.Add(this.tpFormula);
            this.tabControl.Controls.Add(this.tpClass);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(1160, 800);
            this.tabControl.Style = LANTAFEN.Windows.Forms.TabControlStyle.Left;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tpBasic
            // 
            this.tpBasic.AutoScroll = true;
            this.tpBasic.LocalizableTitleKeyword = "LANTAFEN_Error_Basic";
            this.tpBasic.Location = new System.Drawing.Point(1, 55);
            this.tpBasic.Name = "tpBasic";
            this.tpBasic.Size = new System.Drawing.Size(1158, 745);
            this.tpBasic.TitleText = "Basic";
            // 
            // tpFormula
            // 
            this.tpFormula.AutoScroll = true;
            this.tpFormula.LocalizableTitleKeyword = "LANTAFEN_Error_Formula";
            this.tpFormula.Location = new System.Drawing.Point(1, 55);
            this.tpFormula.Name = "tpFormula";
            this.tpFormula.Size = new System.Drawing.Size(1158, 745);
            this.tpFormula.TitleText = "Formula";
            // 
            // tpClass
            // 
            this.tpClass.AutoScroll = true;
            this.tpClass.LocalizableTitleKeyword = "LANTAFEN_Error_IndustrialClass";
            this.tpClass.Location = new System.Drawing.Point(1, 55);
            this.tpClass.Name = "tpClass";
            this.tpClass.Size = new System.Drawing.Size(1158, 745);
            this.tpClass.TitleText = "Industrial class";
            // 
            // ToleranceSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ToleranceSettingForm";
            this.Text = "ToleranceSettingForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ToleranceSettingForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Count buttons apply only to the Basic and Formula tabs and are hidden on the class tab
        /// at index 2.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl.SelectedIndex)
            {
                case 0:
                case 1:
                    btnCount.Visible = btnCountUp.Visible = btnCountDown.Visible = true;
                    break;
                case 2:
                    btnCount.Visible = btnCountUp.Visible = btnCountDown.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Returns points from InputLrv to InputUrv. StepMode 0 spaces PointCount points evenly
        /// including both ends, e.g. 0, 100 and 4 give 0, 33.3, 66.7, 100; a count of 1 gives only
        /// InputLrv and a count below 1 an empty array. StepMode 1 steps by StepPercent of the
        /// range, any other mode by StepSize, and a point past InputUrv is replaced by InputUrv and
        /// ends the list.
        /// </summary>
        public static double[] GetTestPoints(double InputLrv, double InputUrv, int StepMode, int PointCount,double StepPercent,double StepSize)
        {
            List<double> pointList = new List<double>();

            if (StepMode == 0)//by count
            {
                if (PointCount > 1)
                {
                    double step = (InputUrv - InputLrv) / (PointCount - 1);
                    for (int i = 0; i < PointCount; i++)
                    {
                        double value = InputLrv + i * step;
                        pointList.Add(value);
                    }
                }
                else if (PointCount == 1)
                {
                    pointList.Add(InputLrv);
                }
            }
            else
            {
                if (StepMode == 1)//by percent
                {
                    double step = (InputUrv - InputLrv) * StepPercent / 100;
                    // maxnum is the number of whole steps, raised by 1 when they reach InputUrv
                    // and by 2 otherwise to leave room for the end point. Example 0..100 at 30%:
                    // step 30, maxnum 3, 90 < 100 so 5 tries, giving 0, 30, 60, 90 and then 100 in
                    // place of 120.
                    int maxnum = (int)((InputUrv - InputLrv) / step);//normally will divide exactly
                    if (maxnum * step >= InputUrv)
                        maxnum++;
                    else
                        maxnum += 2;
                    for (int i = 0; i < maxnum; i++)
                    {
                        double value = InputLrv + i * step;
                        if (value > InputUrv)
                        {
                            pointList.Add(InputUrv);
                            break;
                        }
                        pointList.Add(value);
                    }
                }
                else//By Step
                {
                    // Same as percent mode with a fixed step: 0..100 by 25 gives maxnum 4, and 100
                    // >= 100 adds one, so the points are 0, 25, 50, 75, 100 with no clamping
                    // needed.
                    int maxnum = (int)((InputUrv - InputLrv) / StepSize);//normally will divide exactly
                    if (maxnum * StepSize >= InputUrv)
                        maxnum++;
                    else
                        maxnum += 2;
                    for (int i = 0; i < maxnum; i++)
                    {
                        double value = InputLrv + i * StepSize;
                        if (value > InputUrv)
                        {
                            pointList.Add(InputUrv);
                            break;
                        }
                        pointList.Add(value);
                    }
                }
            }
            return pointList.ToArray();
        }

        private void ToleranceSettingForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
}
