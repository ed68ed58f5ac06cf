/*
 * Lets the user edit a test configuration's temperature setpoints, their calibration range, the
 * tolerance segments and the per-setpoint reference channels. Setting Config rebuilds the
 * tolerance segments from the config's error info and then assigns Setpoints, whose private setter
 * lays out the panel and fills the grid. All temperatures are stored in Celsius and converted to
 * and from the system unit (sysUnit) only for display and keyboard input. Each button opens a
 * modal dialog, and only an OK result (or Ignore, for tolerance) writes changes back into the
 * shared TestConfig and redraws the grid through SetpointsRefresh.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.UI.Running;
using LANTAFEN.Apps.SensorTest.UI.Settings;
using LANTAFEN.Core.Formatting;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class usSetpointEdit : ucUserControl
    {
        /// <summary>
        /// Backing store for Config. The Setpoints setter and every tap handler read it, so Config
        /// must be assigned before the control is used.
        /// </summary>
        TestConfig _config;
        public TestConfig Config
        {
            get
            {
                return _config;
            }
            set
            {
                // Stored before anything else because the Setpoints assignment below reads
                // _config.
                _config = value;
                if (_config != null)
                {
                    // Always starts from an empty list, so segments from a previous config never
                    // carry over.
                    segments = new List<ToleranceSegmentInfo>();
                    if (_config.TestChannelInfoConfig.WithTolerance&&_config.SetpointsInfo.ErrorInfo!=null)
                    {
                        // SegmentPoints holds one more entry than SegmentErrorStrs. Segment i
                        // spans SegmentPoints[i] to SegmentPoints[i + 1]; for example, points {0,
                        // 100, 200} with two error strings give segments 0–100 and 100–200.
                        for (int i = 0; i < _config.SetpointsInfo.ErrorInfo.SegmentErrorStrs.Length; i++)
                        {
                            double fixedError;
                            double tolerance;
                            // Splits the stored error text into a fixed error part and a
                            // temperature-proportional tolerance part.
                            TestErrorDataInfo.ConvertErrorStrToError(_config.SetpointsInfo.ErrorInfo.SegmentErrorStrs[i], out fixedError, out tolerance);
                            ToleranceSegmentInfo element=new ToleranceSegmentInfo(_config.SetpointsInfo.ErrorInfo.SegmentPoints[i], _config.SetpointsInfo.ErrorInfo.SegmentPoints[i + 1], fixedError, tolerance);
                            segments.Add(element);
                        }
                    }
                    // Setpoints refers to the same object as the config's SetpointsInfo, so later
                    // edits through Setpoints change the config directly.
                    Setpoints = _config.SetpointsInfo;
                    // Called here only to refresh the tolerance button text; the TestErrorDataInfo
                    // it returns is not stored.
                    UpdateBtnTolerance();
                }
            }
        }
        /// <summary>
        /// WinForms naming convention that stops the designer from writing this runtime-only
        /// property into generated code.
        /// </summary>
        private bool ShouldSerializeConfig()
        {
            return false;
        }

        /// <summary>
        /// Backing store for Setpoints. Its setter needs _config, because it reads the channel
        /// config for layout.
        /// </summary>
        SetpointsList  _setpoints;
        public SetpointsList Setpoints
        {
            get
            {
                return _setpoints;
            }
            private set
            {
                _setpoints = value;
                #region Data Correlation & View Initialization
                // With tolerance enabled, the tolerance row stays visible and only the panel
                // height is adjusted to the sensor type.
                if (_setpoints!= null&&_config.TestChannelInfoConfig.WithTolerance)
                {
                    int height = _config.TestChannelInfoConfig.TestType == Enum.TestSensorType.TC ? 385 : 455;  
                    pnlSetpoints.Height = height;
                    // The grid sits 50 px down inside the panel, so it gets the panel height less
                    // 55. For example, 385 − 55 = 330, which matches the grid's initial size.
                    gridPoints.Height = height-55;
                }
                else 
                {
                    // This branch also runs when the value is null. It hides the tolerance row and
                    // moves the panel up to y = 140, where the tolerance header was, using that
                    // space for a taller setpoint panel.
                    lblToleranceHead.Visible = false;
                    btnTolerance.Visible = false;
                    pnlSetpoints.Location = new Point(0, 140);
                    int height = _config.TestChannelInfoConfig.TestType == Enum.TestSensorType.TC ? 420 : 580; 
                    pnlSetpoints.Size = new Size(1150,height );
                    gridPoints.Height = height - 55;
                }
                #endregion
                if (_setpoints != null)
                {
                    // The range is kept in Celsius and shown in the system unit with 4 decimals.
                    btnRangeLow.Text = SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.RangeLow), 4, false);
                    btnRangeHigh.Text = SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.RangeHigh), 4, false);
                    SetpointsRefresh();
                }
            }
        }
        private bool ShouldSerializeSetpoints()
        {
            return false;
        }

        /// <summary>
        /// Created in code, not in the designer. The constructor places it inside pnlSetpoints.
        /// </summary>
        ucGridView gridPoints = new ucGridView();
        /// <summary>
        /// Both bounds start as infinities, so in every Math.Max/Math.Min below the setpoint range
        /// itself is the effective bound.
        /// </summary>
        double refRangeHigh = double.PositiveInfinity;
        double refRangeLow = double.NegativeInfinity;
        /// <summary>
        /// Display unit for all text and keyboard input. The constructor replaces the initial value
        /// with the system setting.
        /// </summary>
        readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Tolerance segments being edited. The Config setter rebuilds the list,
        /// btnTolerance_Tapped replaces it, and UpdateBtnTolerance turns it back into
        /// TestErrorDataInfo.
        /// </summary>
        List<ToleranceSegmentInfo> segments = new List<ToleranceSegmentInfo>();
        public usSetpointEdit()
        {
            InitializeComponent();
            // Read after InitializeComponent, so the unit label and header text below can use it.
            sysUnit = SystemSettings.SystemTemperatureUnit;
            this.SuspendLayout();
            #region 标签栏、明细栏初始化
            lblRangeHead.Transparent = false;  // 防止显示异常
            lblSetpointHead.Transparent = false;
            lblToleranceHead.Transparent = false;

            #region Tag Bars
            lblUnit.Text=sysUnit.Name;
            #endregion
            #region Launguage HardCode
            lblRangeHead.Font = lblToleranceHead.Font = lblSetpointHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            gridPoints.Font = btnRangeLow.Font= btnRangeHigh.Font= btnTolerance.Font= lblTilde.Font= lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 20F, System.Drawing.FontStyle.Bold);
            #endregion
            #region Setpoints Grid
            gridPoints.Location = new System.Drawing.Point(10, 50);
            gridPoints.Size = new System.Drawing.Size(865, 330);
            gridPoints.Parent = pnlSetpoints;
            // A matrix of 4 columns with items 200 wide and 80 high. With the 10 px left margin
            // this fits inside the 865 px grid width.
            gridPoints.Columns = 4;
            gridPoints.MarginLeft = 10;
            gridPoints.MarginTop = 5;
            gridPoints.MarginBottom = 5;
            gridPoints.ItemHeight =80;
            gridPoints.ItemWidth = 200;
            gridPoints.Style = GVStyle.Matrix;
            // Custom drawing right-aligns each value. A selection change opens a keyboard to edit
            // that setpoint.
            gridPoints.OnDrawGrid += gridPoints_OnDrawGrid;
            gridPoints.OnSingleSelectedChanged += gridPoints_OnSingleSelectedChanged;
            #endregion
            #endregion
            #region 删除 添加 按键
            this.btnSetpointDelete.Image = ImagesManager.File_Minus;
            this.btnSetpointAdd.Image = ImagesManager.File_Add;
            #endregion
            this.lblRangeHead.BackColor = this.lblToleranceHead.BackColor = this.lblSetpointHead.BackColor = Color.FromArgb(41, 78, 111);
            // The header shows the localized setpoint caption followed by the unit name in
            // parentheses.
            this.lblSetpointHead.Text = string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"),sysUnit.Name);
            this.btnSort.Image=ImagesManager.Sort;
            btnTempSource.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_AddTemperatureSource");
            btnTempSource.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            btnTempSource.Alignment = Alignment.MiddleRight;

            btnAssignRef.Text = StringsManager.GetString("Apps_SensorTest_AssignStandardRef");
            btnAssignRef.Font = new Font("Lucida Sans Unicode", 16f, FontStyle.Bold);
            btnAssignRef.Alignment = Alignment.MiddleRight;
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Rebuilds a TestErrorDataInfo from the segments list and writes a ";"-joined summary to
        /// btnTolerance. Segments are assumed contiguous: the points array takes the first
        /// segment's Low and then each segment's High. With no segments it returns a one-element
        /// points array (0) and empty strings, and the button text becomes empty.
        /// </summary>
        TestErrorDataInfo UpdateBtnTolerance()
        {
            TestErrorDataInfo errorInfo = new TestErrorDataInfo();
            // Reads this.Config, so this must not run before a config is assigned.
            errorInfo.SensorType = this.Config.TestChannelInfoConfig.TestType;
            double[] segmentPoints = new double[segments.Count + 1];
            string[] pointErrors = new string[segments.Count];
            string[] disStrs = new string[segments.Count];
            for (int i = 0; i < segments.Count; i++)
            {
                if (i == 0)
                    segmentPoints[i] = segments[i].Low;
                segmentPoints[i + 1] = segments[i].High;
                // A zero fixed error gives the proportional-only form "± (Tolerance*|t|) unit".
                // Otherwise the text is "± (FixedError+Tolerance*|t|) unit"; for example, 0.5 and
                // 0.004 give "± (0.5+0.004*|t|)" followed by the unit name.
                if (segments[i].FixedError == 0)
                {
                    pointErrors[i] = string.Format("± ({0}*|t|) {1}", segments[i].Tolerance, sysUnit.Name);
                    disStrs[i] = segments[i].GetDisplayStr();
                }
                else
                {
                    pointErrors[i] = string.Format("± ({0}+{1}*|t|) {2}", segments[i].FixedError, segments[i].Tolerance, sysUnit.Name);
                    if (segments[i].Tolerance == 0)
                        disStrs[i] = segments[i].GetDisplayStr();
                    else
                        disStrs[i] = segments[i].GetDisplayStr();
                }
            }
            errorInfo.SegmentPoints = segmentPoints;
            errorInfo.SegmentErrorStrs = pointErrors;
            // The button shows only the display strings; the formula strings go into
            // SegmentErrorStrs.
            btnTolerance.Text = string.Join(";", disStrs);
            return errorInfo;
        }

        /// <summary>
        /// The grid item's binding object is the setpoint's list index (see SetpointsRefresh). If
        /// it is missing or cannot be parsed, the exception is swallowed and nothing opens.
        /// </summary>
        private void gridPoints_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            int index = 0;
            try
            {
                index = int.Parse(selItem.BindingContext.ToString());
            }
            catch
            {
                return;
            }
           
            // Guards against stale grid items whose index is past the current setpoint count.
            if (Setpoints != null && index >= 0 && index < Setpoints.Count)
            {
                var point = Setpoints.SetpointsInfo[index].Setpoint;
                using (NumericBox keyboard = new NumericBox())
                {
                    keyboard.Title = StringsManager.GetString("LANTAFEN_Setpoint");
                    keyboard.Value = sysUnit.ConvertFromCelsius(point);
                    keyboard.Style = (TextStyle.DECIMAL);
                    keyboard.Decimals = 4;
                    // Limits are the overlap of the reference range and the setpoint range,
                    // converted to the display unit.
                    keyboard.LowLimit = sysUnit.ConvertFromCelsius(Math.Max(refRangeLow,Setpoints.RangeLow));
                    keyboard.HighLimit = sysUnit.ConvertFromCelsius(Math.Min(refRangeHigh,Setpoints.RangeHigh));
                    keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, sysUnit.Name);
                    if (keyboard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only the tapped cell's text is updated, so the grid is not rebuilt and
                        // keeps its scroll position. The stored value goes back to Celsius.
                        selItem.Text = keyboard.ValueText;
                        Setpoints.SetpointsInfo[index].Setpoint = sysUnit.ConvertToCelsius(keyboard.Value);
                    }
                }
            }
        }
        /// <summary>
        /// Draws each cell's text right-aligned within the item's full rectangle, in the grid font
        /// and the colour the grid supplies.
        /// </summary>
        void gridPoints_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            int left = item.Rect.Left;
            int width = item.Rect.Width;
            Alignment format = Alignment.MiddleRight;
            GraphicsHelper.DrawString(g, item.Text, gridPoints.Font, textClr,
                new Rectangle(left, item.Rect.Top, width, item.Rect.Height), format, true);
        }
        private void btnSetpointDelete_Tapped(object sender, EventArgs e)
        {
            // Every setpoint gets the current display unit so the delete form can show values in
            // that unit.
            foreach (var x in Setpoints.SetpointsInfo)
            {
                x.DisplayUnit = sysUnit;
            }
            var objects = Setpoints.SetpointsInfo;
            using (var f = new SetpointsDeleteForm(string.Format("({0}~{1}){2}", sysUnit.ConvertFromCelsius(Math.Max(refRangeLow, Setpoints.RangeLow)),
                sysUnit.ConvertFromCelsius(Math.Min(refRangeHigh, Setpoints.RangeHigh)), sysUnit.Name),
                4, 1, 16, objects))
            {
                if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK, the form's remaining points replace the whole list and the grid is
                    // rebuilt. On cancel, nothing changes apart from the display units set above.
                    Setpoints.UpdateAllPoints(f.Points);
                    SetpointsRefresh();
                }
            }
        }

        private void btnTolerance_Tapped(object sender, EventArgs e)
        {
            // Only thermocouple DUT configs supply a sensor mark. Any other channel config passes
            // an empty string.
            string sensor = string.Empty;
            if (_config.TestChannelInfoConfig is TCDUTConfig)
            {
                TCDUTConfig tcconfig  = _config.TestChannelInfoConfig as TCDUTConfig;
                sensor = tcconfig.MarkSensor;
            }
            using (var tform=new ToleranceSettingForm(segments,
            _config.TestChannelInfoConfig.TestType,sensor, SystemSettings.SystemTemperatureUnit, true))
            {
                var result = tform.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    // On OK, the form's segments become the working list and the config's error
                    // info is rebuilt from them.
                    segments.Clear();
                    segments = tform.Segments;
                    Config.SetpointsInfo.ErrorInfo = UpdateBtnTolerance();

                }
                else if (result == System.Windows.Forms.DialogResult.Ignore)
                {
                    // On Ignore, the config takes error info built from the form's selected error
                    // instead. The segments are still adopted, and the button text is refreshed
                    // from them.
                    Config.SetpointsInfo.ErrorInfo = new TestErrorDataInfo(tform.SelectError);
                    segments = tform.Segments;
                    UpdateBtnTolerance();
                }
            }

        }
        /// <summary>
        /// Lets the user set the lower range limit between the global minimum temperature and the
        /// current upper limit. Both limits are rounded to the system decimal count.
        /// </summary>
        private void btnRangeLow_Tapped(object sender, EventArgs e)
        {
            using (NumericBox keyboard = new NumericBox())
            {
                keyboard.Title = StringsManager.GetString("LANTAFEN_Range_LowerLimit");
                keyboard.Style = (TextStyle.DECIMAL);
                keyboard.Decimals = SystemSettings.NumberFormatting.Digits;// 小数位要与系统一致
                keyboard.LowLimit = Math.Round(sysUnit.ConvertFromCelsius(GlobalSetting.PhysicsConsts.MinTemperature), keyboard.Decimals);
                keyboard.HighLimit = Math.Round(sysUnit.ConvertFromCelsius(Setpoints.RangeHigh), keyboard.Decimals);
                keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, sysUnit.Name);
                keyboard.Value = sysUnit.ConvertFromCelsius(Setpoints.RangeLow);
                if (keyboard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Changing the range discards the current setpoints. They are replaced by the
                    // channel config's defaults for the new effective range, and every test
                    // channel's electrical range index is reset to 0.
                    Setpoints.RangeLow = sysUnit.ConvertToCelsius(keyboard.Value);
                    btnRangeLow.Text = SelreFen.Conversion.TextConverter.Format(keyboard.Value, SystemSettings.NumberFormatting.Digits, false);// 小数位要与系统一致
                    Setpoints.UpdateAllPoints(_config.TestChannelInfoConfig.GetDefaultSetpoints(
                        Math.Max(refRangeLow, Setpoints.RangeLow), Math.Min(refRangeHigh, Setpoints.RangeHigh)));
                    SetpointsRefresh();
                    byte settype = 0;   // 量程改变相关的等级档位也要同步更新
                    foreach(var info in _config.TestChannelInfoConfig.TestChannels)
                    {
                        info.Value.EConfig.ElectricalRangeIndex = settype;
                    }
                }
            }

        }

        /// <summary>
        /// Mirror of btnRangeLow_Tapped: the upper limit can go from the current lower limit up to
        /// the global maximum temperature, and confirming it regenerates the default setpoints the
        /// same way.
        /// </summary>
        private void btnRangeHigh_Tapped(object sender, EventArgs e)
        {
            using (NumericBox keyboard = new NumericBox())
            {
                keyboard.Title = StringsManager.GetString("LANTAFEN_Range_UpperLimit");
                keyboard.Style = (TextStyle.DECIMAL);
                keyboard.Decimals = SystemSettings.NumberFormatting.Digits;// 小数位要与系统一致
                keyboard.LowLimit = Math.Round(sysUnit.ConvertFromCelsius(Setpoints.RangeLow), keyboard.Decimals);
                keyboard.HighLimit = Math.Round(sysUnit.ConvertFromCelsius(GlobalSetting.PhysicsConsts.MaxTemperature), keyboard.Decimals);
                keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, sysUnit.Name);
                keyboard.Value = sysUnit.ConvertFromCelsius(Setpoints.RangeHigh);
                if (keyboard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Setpoints.RangeHigh = sysUnit.ConvertToCelsius(keyboard.Value);
                    btnRangeHigh.Text = SelreFen.Conversion.TextConverter.Format(keyboard.Value, SystemSettings.NumberFormatting.Digits,false);// 小数位要与系统一致
                    Setpoints.UpdateAllPoints(_config.TestChannelInfoConfig.GetDefaultSetpoints(Math.Max(refRangeLow, Setpoints.RangeLow), Math.Min(refRangeHigh, Setpoints.RangeHigh)));
                    SetpointsRefresh();
                    byte settype = 0;   // 量程改变相关的等级档位也要同步更新
                    foreach (var info in _config.TestChannelInfoConfig.TestChannels)
                    {
                        info.Value.EConfig.ElectricalRangeIndex = settype;
                    }
                }
            }
        }

        private void btnSetpointAdd_Tapped(object sender, EventArgs e)
        {
            // At 20 or more setpoints only a warning is shown. The dialog below opens only while
            // there is room for another point.
            if (Setpoints.Count >= 20) //HardCode
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTooMuchSetpoints"), StringsManager.GetString("LANTAFEN_Setpoint"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
            else
            {
                using (NumericBox keyboard = new NumericBox())
                {
                    keyboard.Title = StringsManager.GetString("LANTAFEN_Setpoint");
                    keyboard.Style = (TextStyle.DECIMAL);
                    keyboard.Decimals = 4;
                    // The keyboard starts at the upper range limit, and input is limited to the
                    // effective range at 4 decimals.
                    keyboard.Value = sysUnit.ConvertFromCelsius(Setpoints.RangeHigh);
                    keyboard.LowLimit = Math.Round(sysUnit.ConvertFromCelsius(Math.Max(refRangeLow, Setpoints.RangeLow)), keyboard.Decimals);
                    keyboard.HighLimit = Math.Round(sysUnit.ConvertFromCelsius(Math.Min(refRangeHigh, Setpoints.RangeHigh)), keyboard.Decimals);
                    keyboard.Message = string.Format("({0}~{1}){2}", keyboard.LowLimit, keyboard.HighLimit, sysUnit.Name);
                    if (keyboard.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The new point's index is the current count, so it goes at the end. It
                        // copies the list-wide sampling, residence, stability and target defaults,
                        // and takes the first reference channel as Ref1.
                        SetpointInfo info = new SetpointInfo(sysUnit.ConvertToCelsius(keyboard.Value), this.Config.SetpointsInfo.Count);
                        info.SampleInterval = this.Config.SetpointsInfo.AllSampleInterval;
                        info.ResidenceSeconds = this.Config.SetpointsInfo.AllResidenceSeconds;
                        info.StabilityTime = this.Config.SetpointsInfo.AllStabilityTime;
                        info.StabilityTolerance = this.Config.SetpointsInfo.AllStabilityTolerance;
                        info.TargetTolerance = this.Config.SetpointsInfo.AllTargetTolerance;
                        info.Ref1 = this.Config.TestChannelInfoConfig.RefChannels[0];
                        Setpoints.AddSetpoints(info);
                        List<string> strs2 = new List<string>();
                        List<object> objs2 = new List<object>();
                        for (int k = 0; k < Setpoints.Count; k++)
                        {
                            strs2.Add(SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(Setpoints.SetpointsInfo[k].Setpoint), 4, false));
                            objs2.Add(k);
                        }
                        // Rebuilds the grid the same way as SetpointsRefresh but without resetting
                        // the scroll position or calling Invalidate.
                        gridPoints.Initialize(strs2, objs2, new int[] { 0 });
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the grid from Setpoints. Each cell shows the setpoint in the display unit with
        /// 4 decimals, and its binding object is the list index k, which
        /// gridPoints_OnSingleSelectedChanged parses back. The view is scrolled to the top before
        /// the rebuild.
        /// </summary>
        void SetpointsRefresh()
        {
            List<string> strs2 = new List<string>();
            List<object> objs2 = new List<object>();
            for (int k = 0; k < Setpoints.Count; k++)
            {

                strs2.Add(SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(Setpoints.SetpointsInfo[k].Setpoint), 4, false));
                objs2.Add(k);
            }
            gridPoints.SetVScrollPos(0);
            gridPoints.Initialize(strs2, objs2, new int[] { 0 });
            gridPoints.Invalidate();
        }

        /// <summary>
        /// Flips the sort order on each tap. If the first two setpoints are ascending (or equal),
        /// the list is sorted descending, otherwise ascending. For example, {10, 50, 30} becomes
        /// {50, 30, 10}, and the next tap gives {10, 30, 50}.
        /// </summary>
        private void btnSort_Tapped(object sender, EventArgs e)
        {
            List<SetpointInfo> setpointsInfo = this.Setpoints.SetpointsInfo;
            SetpointInfo[] array = setpointsInfo.ToArray();
            if (setpointsInfo.Count > 1)
            {
                if (setpointsInfo[0].Setpoint <= setpointsInfo[1].Setpoint)
                {
                    usSetpointEdit.QuickSort(ref array, 0, array.Length - 1, true);
                }
                else
                {
                    usSetpointEdit.QuickSort(ref array, 0, array.Length - 1, false);
                }
            }
            // Runs even with 0 or 1 setpoints, where the order is unchanged. The heat-source
            // setpoints are then resynced to the new order before the grid is redrawn.
            this.Setpoints.UpdateAllPoints(array.ToList<SetpointInfo>());
            Config.HeatSourcesList.UpdateHeatSourceSetpoints(Setpoints.SetpointsInfo);
            SetpointsRefresh();
        }
        /// <summary>
        /// Sorts data[left..right] in place by Setpoint. When isDecrement is true, larger values
        /// come first.
        /// </summary>
        private static void QuickSort(ref SetpointInfo[] data, int left, int right, bool isDecrement)
        {
            if (left < right)
            {
                // Median of three: left, middle and right are ordered first. The middle one, which
                // is then the median, is swapped to data[left] to serve as the pivot.
                int num = (left + right) / 2;
                if (!isDecrement)
                {
                    if (data[right].Setpoint < data[left].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, right, left);
                    }

                    if (data[right].Setpoint < data[num].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, right, num);
                    }

                    if (data[num].Setpoint < data[left].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, num, left);
                    }
                }
                else
                {
                    if (data[right].Setpoint > data[left].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, right, left);
                    }

                    if (data[right].Setpoint > data[num].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, right, num);
                    }

                    if (data[num].Setpoint > data[left].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, num, left);
                    }
                }
                usSetpointEdit.swap(ref data, num, left);
                // num2 scans up from just past the pivot and num3 scans down from right.
                // Out-of-place pairs are swapped until the two indexes meet.
                int num2 = left + 1;
                int num3 = right;
                while (true)
                {
                    if (!isDecrement)
                    {
                        while (num2 < num3 && data[num2].Setpoint < data[left].Setpoint)
                        {
                            num2++;
                        }
                        while (num2 < num3 && data[num3].Setpoint >= data[left].Setpoint)
                        {
                            num3--;
                        }
                        if (num2 >= num3)
                        {
                            break;
                        }
                    }
                    else
                    {
                        while (num2 < num3 && data[num2].Setpoint > data[left].Setpoint)
                        {
                            num2++;
                        }
                        while (num2 < num3 && data[num3].Setpoint <= data[left].Setpoint)
                        {
                            num3--;
                        }
                        if (num2 >= num3)
                        {
                            break;
                        }
                    }
                    usSetpointEdit.swap(ref data, num2, num3);
                }
                // The pivot is swapped to num2 only if it belongs after that element. The range is
                // then split at num2 into two parts that are sorted recursively.
                if (!isDecrement)
                {
                    if (data[left].Setpoint > data[num2].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, left, num2);
                    }
                }
                else
                {
                    if (data[left].Setpoint < data[num2].Setpoint)
                    {
                        usSetpointEdit.swap(ref data, left, num2);
                    }
                }
                if (num2 > 1)
                    usSetpointEdit.QuickSort(ref data, left, num2 - 1, isDecrement);
                if (num2 < right)
                    usSetpointEdit.QuickSort(ref data, num2, right, isDecrement);
            }
        }
        /// <summary>
        /// Exchanges two array slots in place.
        /// </summary>
        private static void swap(ref SetpointInfo[] data, int x, int y)
        {
            SetpointInfo setpointInfo = data[x];
            data[x] = data[y];
            data[y] = setpointInfo;
        }

        private void btnTempSource_Tapped(object sender, EventArgs e)
        {
            // A TaskInfo is built from the current config for the dialog. Only an OK result writes
            // the chosen setpoint-to-temperature-source relations back to the config.
            TaskInfo tinfo = new TaskInfo(this.Config);
            using (RunningPointRelateTempSourceForm form=new RunningPointRelateTempSourceForm(tinfo))
            {
                var result = form.ShowDialog();
                if (result== System.Windows.Forms.DialogResult.OK)
                {
                    this.Config.UpdateTemperatureSource(form.SetpointsRelationTempSources);
                }
            }

        }

        private void btnAssignRef_Tapped(object sender, EventArgs e)
        {
            using (AssignRefChannelForm tform=new AssignRefChannelForm(this.Config))
            {
                var result = tform.ShowDialog();
                if (result== System.Windows.Forms.DialogResult.OK)
                {
                    // Each setpoint's Index is used to find its entry in the form's list, so that
                    // list must be indexed by setpoint Index and not by position.
                    bool isRef2Enable = false;
                    foreach (var setpoint in this.Config.SetpointsInfo.SetpointsInfo)
                    {
                        int index = setpoint.Index;
                        setpoint.Ref1 = tform.setpointsInfoList[index].Ref1;
                        setpoint.Ref2 = tform.setpointsInfoList[index].Ref2;
                        // Ref2 counts as enabled if at least one setpoint ends up with a non-null
                        // Ref2.
                        isRef2Enable |= setpoint.Ref2 != null;
                    }
                    this.Config.IsRef2StandardEnable = isRef2Enable;
                    bool multiReference = false;
                    multiReference = IsRef1HaveDiffer(this.Config.SetpointsInfo.SetpointsInfo);
                    multiReference |= IsRef2HaveDiffer( this.Config.SetpointsInfo.SetpointsInfo);
                    // Multi-reference is set when the Ref1 channels differ, or when the non-null
                    // Ref2 channels differ, across setpoints.
                    this.Config.IsMultiReference = multiReference;
                }
            }
        }
        /// <summary>
        /// Returns true as soon as a setpoint's Ref1 channel index differs from the first
        /// setpoint's. At least one setpoint is required, because setpoint[0] is read directly and
        /// an empty list throws.
        /// </summary>
        private static bool IsRef1HaveDiffer(List<SetpointInfo> setpoint)
        {
            bool ret = false;
            TestChannelInfo ref1=setpoint[0].Ref1;
            for (int i = 1; i < setpoint.Count; i++)
            {
                if (ref1.ChannelIndex != setpoint[i].Ref1.ChannelIndex)
                {
                    return true;
                }
            }
            return ret;

        }
        /// <summary>
        /// Uses the first setpoint with a non-null Ref2 as the baseline and compares only later
        /// non-null Ref2 entries. For example, channels {null, 3, null, 3} give false, {null, 3, 4}
        /// gives true, and all null gives false.
        /// </summary>
        private static bool IsRef2HaveDiffer( List<SetpointInfo> setpoint)
        {
            TestChannelInfo ref2 = null;
            int index = 0;
            for(int i=0; i<setpoint.Count; i++)
            {
                if (setpoint[i].Ref2 != null)
                {
                    index = i;
                    ref2 = setpoint[i].Ref2;
                    break;
                }
            }
            if (ref2!=null)
            {
                for (int j = index + 1; j < setpoint.Count; j++)
                {
                    if(setpoint[j].Ref2!=null)
                    if (ref2.ChannelIndex !=setpoint[j].Ref2.ChannelIndex)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }


        /// <summary>
        /// Spreads count values evenly from low to up with both ends included. For example, count 3
        /// with 0 and 100 gives {0, 50, 100}, count 1 gives {low}, and a negative count gives an
        /// empty list.
        /// </summary>
        private static List<double> GetAverageSetpoints(int count, double low, double up)
        {
            List<double> satpoints = new List<double>();
            if (count < 0)
            {

            }
            else if (count == 1)
            {
                satpoints.Add(low);
            }
            else
            {
                satpoints.Add(low);
                double stepLength = (up - low) / (count - 1);
                for (int i = 1; i <= count - 2; i++)
                {
                    satpoints.Add(low + stepLength * (i));
                }
                satpoints.Add(up);
            }
            return satpoints;
        }
    }
}
