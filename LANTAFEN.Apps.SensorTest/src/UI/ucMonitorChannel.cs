/*
 * Lays out and drives a monitoring strip for a sensor test run: one or two reference-channel
 * panels, then a shared slot that shows either a temperature-source controller, a button for
 * associating temperature sources, or the panel of the channel under test. InitializeChannels must
 * run first with a SensorTestManager, because it builds the panels, stores the manager and applies
 * the initial Stop state. RegisterEvents(true) then hooks the manager's progress and controller
 * events and the scan-data event. Each running-progress change decides which occupant of the
 * shared slot is visible, then replays the current reading progress. That replay moves a status
 * label and a time label onto the panel being read, and the time label then shows either a
 * per-second countdown or a reading counter. Two static helpers restyle a reference panel for the
 * two- or three-panel layout and swap which of its values is shown large.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Resources;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using LANTAFEN.TempControllers;
using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using System.Drawing;
using LANTAFEN.UI.TempControllers;
using LANTAFEN.Module.Channels;
using System.ComponentModel;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Core.Settings;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Panels are placed left to right from x = 5 with a 1-pixel gap, take the full control height,
    /// and get their widths from CHANNEL_WIDTH keyed by the panel count chCount.
    /// </summary>
    public class ucMonitorChannel : ucUserControl
    {
        /// <summary>
        /// Panel width per panel count. With 2 panels, 5 + 570 + 1 + 570 ends at 1146; with 3
        /// panels, 5 + 3 × 380 + 2 ends at 1147. Both fit the 1160-pixel width set in
        /// InitializeComponent. Only keys 2 and 3 are produced by the code here, and a key that is
        /// absent throws KeyNotFoundException.
        /// </summary>
        protected static Dictionary<int, int> CHANNEL_WIDTH = new Dictionary<int, int>()
        {
            { 1, 570 },
            { 2, 570 },
            { 3, 380 }
        };

        Color MessageClr = Color.FromArgb(0, 149, 67);
        /// <summary>
        /// InitializeChannels disposes both placeholder instances. It always rebuilds ucRef1, but
        /// rebuilds ucRef2 only when the second reference standard is enabled; otherwise ucRef2
        /// stays a disposed, non-null object, which is why the handlers test IsDisposed and not
        /// just null.
        /// </summary>
        internal ucRefChannel ucRef1 = new ucRefChannel();
        internal ucRefChannel ucRef2 = new ucRefChannel();
        /// <summary>
        /// Position of the large primary value in a reference panel, keyed by panel count. The
        /// three-panel layout moves it left to x = 5 so it fits the 380-pixel panel.
        /// </summary>
        private static Dictionary<int, Point> pvLocation = new Dictionary<int, Point>(){
          { 1, new Point(25, 120)},
          { 2, new Point(25, 120)},
          { 3, new Point(5, 120)}};
        /// <summary>
        /// Position of the 180 × 30 secondary value slot: 385 + 180 = 565 fits a 570-pixel panel
        /// and 195 + 180 = 375 fits a 380-pixel one.
        /// </summary>
        private static Dictionary<int, Point> svLocation = new Dictionary<int, Point>(){
          { 1, new Point(385, 185)},
          { 2, new Point(385, 185)},
          { 3, new Point(195, 185)}};

        /// <summary>
        /// Position of the lbKRxdivRs slot. It is the same for every key and sits below the primary
        /// slot, which starts at y = 120 and is 60 pixels high.
        /// </summary>
        private static Dictionary<int, Point> kLocation = new Dictionary<int, Point>(){
          { 1, new Point(5, 185)},
          { 2, new Point(5, 185)},
          { 3, new Point(5, 185)}};

        /// <summary>
        /// Width of the primary value label. Combined with pvLocation it ends at 25 + 450 = 475 for
        /// two panels and 5 + 335 = 340 for three; ucTest puts its lbPV at x = 30, so there it ends
        /// at 480 and 365.
        /// </summary>
        private static Dictionary<int, int> pvWidth = new Dictionary<int, int>(){
          { 1, 450},
          { 2, 450},
          { 3, 335}};

        /// <summary>
        /// ucTempSource, ucTest, btnTempSourceManager and lblAddHeatSource all occupy the same
        /// rectangle, the last slot of the strip. Entity_OnRunningProgressChanged decides which of
        /// them is visible.
        /// </summary>
        private ucController ucTempSource = new ucController();
        private ucChannel ucTest = new ucChannel();
        /// <summary>
        /// These two labels are reparented at run time to whichever panel is currently being read,
        /// so their Parent changes with the reading progress.
        /// </summary>
        private ucLabel lblReadingProgress = new ucLabel();
        private ucLabel lblTime = new ucLabel();
        private ucToolButton btnTempSourceManager = new ucToolButton();
        private ucLabel lblAddHeatSource = new ucLabel();
        /// <summary>
        /// One-second timer that counts down on lblTime during the Waiting reading phase.
        /// </summary>
        private Timer timerCountDown = new Timer();

        /// <summary>
        /// Number of slots in the strip, counting the shared last slot: 2 without a second
        /// reference and 3 with one. Every layout dictionary is keyed by it.
        /// </summary>
        private int chCount = 0;
        /// <summary>
        /// Every event handler reads this field, so InitializeChannels must set it before
        /// RegisterEvents(true) is called.
        /// </summary>
        private SensorTestManager _testManager = null;
        /// <summary>
        /// 整数,倒数秒。
        /// </summary>
        private int countSecond = 0;
        /// <summary>
        /// Next number lblTime shows during the Reading phase; it is reset to 0 each time Reading
        /// begins.
        /// </summary>
        private int countRead = 0;
        private IContainer components = null;

        /// <summary>
        /// The timer is created disabled; only the Waiting reading phase turns it on.
        /// </summary>
        public ucMonitorChannel()
        {
            InitializeComponent();

            this.timerCountDown.Tick += new EventHandler(timerCountDown_Tick);
            this.timerCountDown.Interval = 1000;
            this.timerCountDown.Enabled = false;
        }


        /// <summary>
        /// Decrements before displaying, so the first value shown is one below the starting count:
        /// a countSecond of 3725 first shows "-01:02:04". Only TimeSpan.Hours is formatted, so a
        /// count of 24 hours or more wraps its hour field.
        /// </summary>
        private void timerCountDown_Tick(object sender, EventArgs e)
        {
            this.countSecond--;
            if (this.countSecond >= 0)
            {
                TimeSpan ts = new TimeSpan(0, 0, this.countSecond);
                string sTime = string.Format("-{0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
                lblTime.Text = sTime;
            }
            else
            {
                // Once the count passes zero, the label is blanked on every later tick; the timer
                // keeps running until a reading-progress change or Dispose disables it.
                lblTime.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows the count and then increments it, so the first call after a reset shows 0 and each
        /// scan received while reading shows one more. The Reading phase disables the countdown
        /// timer, so the two uses of lblTime do not overwrite each other.
        /// </summary>
        private void ReadCountUp()
        {
            this.lblTime.Text = this.countRead.ToString();
            this.countRead++;
        }

        /// <summary>
        /// Rebuilds the strip for a test manager, which must be non-null since it is dereferenced
        /// right away. Calling it again on the same control starts from fresh reference panels.
        /// </summary>
        public void InitializeChannels(SensorTestManager testManager)
        {
            // The floating labels are moved onto ucTest before the old reference panels are
            // disposed, so they are not left inside a panel that is about to be disposed.
            this.lblReadingProgress.Parent = ucTest;
            this.lblTime.Parent = ucTest;
            this.ucRef1.FuncChannel = null;
            this.ucRef1.Dispose();
            this.ucRef2.FuncChannel = null;
            this.ucRef2.Dispose();
            _testManager = testManager;
            Color MessageClr = Color.FromArgb(0, 149, 67);

            // Counts Ref-1, then the second reference if it is enabled, then the shared slot, so
            // chCount ends as 2 or 3.
            chCount = 0;
            RunningRefChannel refChannel = null;
            chCount++;
            if (testManager.TaskInfo.Config.IsRef2StandardEnable)
            {
                refChannel = _testManager.Reference2Channel;
                chCount++;
            }

            chCount++;

            // left advances by each panel's width plus a 1-pixel gap; for three panels the x
            // positions come out as 5, 386 and 767.
            int height = Height;
            int left = 5;
            ucRef1 = new ucRefChannel();
            ucRef1.Location = new Point(left, 0);
            ucRef1.Size = new Size(CHANNEL_WIDTH[chCount], height);
            left += ucRef1.Width + 1;
            ucRef1.Parent = this;
            ucMonitorChannel.SetUcChannelStyle(ucRef1, this.chCount);
            ucRef1.FuncChannel = _testManager.ReferenceChannel;
            ucRef1.RefreshChannelInfo();
            this.ucRef1.ChDesName = "Ref-1";
            // Tapping any of the three value labels switches the display mode of both reference
            // panels at once (see the *_Tapped handlers).
            ucRef1.lbPV.Tapped += new EventHandler(lbPV_Tapped);
            ucRef1.lblOriginalValue.Tapped += new EventHandler(lblOriginalValue_Tapped);
            ucRef1.lbKRxdivRs.Tapped += new EventHandler(lbKRxdivRs_Tapped);

            // This is the only place ucRef2 is recreated; when the option is off, ucRef2 keeps the
            // disposed placeholder.
            if (testManager.TaskInfo.Config.IsRef2StandardEnable)
            {
                ucRef2 = new ucRefChannel();
                ucRef2.Location = new Point(left, 0);
                ucRef2.Size = new Size(CHANNEL_WIDTH[chCount], height);
                left += ucRef2.Width + 1;
                ucRef2.Parent = this;
                ucMonitorChannel.SetUcChannelStyle(this.ucRef2, this.chCount);
                this.ucRef2.FuncChannel = _testManager.Reference2Channel;
                this.ucRef2.RefreshChannelInfo();
                this.ucRef2.ChDesName = "Ref-2";
                ucRef2.lbPV.Tapped += new EventHandler(lbPV_Tapped);
                ucRef2.lblOriginalValue.Tapped += new EventHandler(lblOriginalValue_Tapped);
                ucRef2.lbKRxdivRs.Tapped += new EventHandler(lbKRxdivRs_Tapped);
            }

            this.ucTempSource.Location = new Point(left, 0);
            this.ucTempSource.Size = new Size(CHANNEL_WIDTH[chCount], height);
            left += this.ucTempSource.Width + 1;
            this.ucTempSource.Parent = this;
            this.ucTempSource.Controller = this._testManager.CurrentController;
            this.ucTempSource.OnlineControllerSelectable = true;
            this.ucTempSource.Visible = true;
            // Shows the "set up temperature source" prompt only when the manager has no current
            // controller.
            this.lblAddHeatSource.Visible = this._testManager.CurrentController == null;
            this.lblAddHeatSource.BringToFront();

            // Reconciles chCount with whether the manager really has a second reference channel;
            // when the two already agree, it only repositions ucTest and the overlays.
            RefreshucRef();

            Font arialBold14 = new Font("Arial", 14, FontStyle.Bold);
            Font arialBold42 = new Font("Arial", 42, FontStyle.Bold);
            Font arialBold32 = new Font("Arial", 32, FontStyle.Bold);

            // ucTest and the manager button copy ucTempSource's exact rectangle so they can take
            // its place when it is hidden.
            this.ucTest.Size = new Size(this.ucTempSource.Width, this.ucTempSource.Height);
            this.btnTempSourceManager.Size = new Size(this.ucTempSource.Width, this.ucTempSource.Height);
            this.btnTempSourceManager.Location = new Point(this.ucTempSource.Left, this.ucTempSource.Top);
            this.btnTempSourceManager.IsDownBorder =
                this.btnTempSourceManager.IsUpBorder =
                this.btnTempSourceManager.IsLeftBorder =
                this.btnTempSourceManager.IsRightBorder = true;
            this.btnTempSourceManager.Visible = true;
            this.btnTempSourceManager.Parent = this;
            this.btnTempSourceManager.Image = LANTAFEN.Resources.ImagesManager.NewAdd;
            // Removing before adding keeps exactly one subscription even when InitializeChannels
            // runs again, since btnTempSourceManager is a field that persists across calls.
            this.btnTempSourceManager.Tapped -= new EventHandler(btnTempSourceManager_Tapped);
            this.btnTempSourceManager.Tapped += new EventHandler(btnTempSourceManager_Tapped);

            // The prompt label sits over the button's top-left corner, inset by 5 pixels.
            this.lblAddHeatSource.Size = new Size(220, 60);
            this.lblAddHeatSource.Location = new Point(this.btnTempSourceManager.Left + 5, this.btnTempSourceManager.Top + 5);
            this.lblAddHeatSource.Transparent = false;
            // Made visible here regardless of the controller; the closing Stop call hides it again
            // together with ucTempSource.
            this.lblAddHeatSource.Visible = true;
            this.lblAddHeatSource.BackColor = Color.FromArgb(0, 176, 80);
            this.lblAddHeatSource.ForeColor = ThemesManager.Theme.InfoTextClr;
            this.lblAddHeatSource.Text = StringsManager.GetString("LANTAFEN_Apps_TempSourceSetup");
            this.lblAddHeatSource.Parent = this;
            this.lblAddHeatSource.Font = new System.Drawing.Font("Lucida Sans Unicode", 14.00F, System.Drawing.FontStyle.Bold);
            this.lblAddHeatSource.BringToFront();

            // Tapping the prompt label opens the same dialog as the button.
            this.lblAddHeatSource.Tapped -= new EventHandler(btnTempSourceManager_Tapped);
            this.lblAddHeatSource.Tapped += new EventHandler(btnTempSourceManager_Tapped);

            this.ucTest.Location = new Point(this.ucTempSource.Left, this.ucTempSource.Top);
            this.ucTest.BottomBorder = true;
            // ucTest starts hidden and without a channel; TestReading shows it, and the Waiting
            // phase assigns the scanned channel.
            this.ucTest.FuncChannel = null;
            this.ucTest.Visible = false;
            this.ucTest.Parent = this;

            this.lblReadingProgress.Visible = true;
            this.lblReadingProgress.Size = new Size(140, 30);
            // A 140-pixel label at Width − 145 leaves a 5-pixel right margin; for a 570-pixel
            // panel it sits at x = 425, and lblTime goes on the row below at y = 35.
            this.lblReadingProgress.Location = new Point(this.ucTest.Width - 145, 5);
            this.lblReadingProgress.Font = arialBold14;
            this.lblReadingProgress.Text = string.Empty; 
            this.lblReadingProgress.ForeColor = MessageClr;
            this.lblReadingProgress.Parent = ucTest;
            this.lblReadingProgress.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
            // lblTime stays hidden until the Reading or Waiting phase shows it.
            this.lblTime.Visible = false;
            this.lblTime.Size = new Size(140, 30);
            this.lblTime.Location = new Point(this.ucTest.Width - 145, 35);
            this.lblTime.Font = arialBold14;
            this.lblTime.Text = string.Empty;
            this.lblTime.ForeColor = MessageClr;
            this.lblTime.Parent = ucTest;
            this.lblTime.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;

            this.ucTest.lbDisabled.Visible = false;
            this.ucTest.lbDisabled.Location = new Point(240, 55);
            this.ucTest.chInfo.Location = new Point(5, 5);
            this.ucTest.chInfo.Size = new Size(this.ucTest.Width - 150, 50);
            this.ucTest.chInfo.Visible = true;
            this.ucTest.pbRadical2.Location = new Point(30, 60);
            this.ucTest.lbPV.Size = new Size(pvWidth[chCount], 60);
            this.ucTest.lbPV.Location = new Point(30, 120);
            // The primary value uses a 32-point font when there are three panels and a 42-point
            // font otherwise.
            this.ucTest.lbPV.Font = this.chCount > 2 ? arialBold32 : arialBold42;
            this.ucTest.lbPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
            this.ucTest.lblScale.Visible = false;
            this.ucTest.lbUnit.Size = new Size(45, 36);
            // The unit label sits just above the right end of lbPV: for two panels Top = 120 − 36
            // = 84 and Left = 480 − 45 = 435.
            this.ucTest.lbUnit.Top = this.ucTest.lbPV.Top - this.ucTest.lbUnit.Height;
            this.ucTest.lbUnit.Left = this.ucTest.lbPV.Right - this.ucTest.lbUnit.Width;
            this.ucTest.lbUnit.Font = new Font("Arial", 24, FontStyle.Bold);
            this.ucTest.lblCjcPV.Font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
            this.ucTest.lblCjcPV.Size = new Size(150, 30);
            this.ucTest.lblCjcPV.Left = 5;
            // lblCjcPV and lbKRxdivRs are both placed at x = 5, 5 pixels under lbPV.
            this.ucTest.lblCjcPV.Top = this.ucTest.lbPV.Bottom + 5;
            this.ucTest.lblCjcPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
            this.ucTest.lblCjcPV.Text = string.Empty;
            this.ucTest.lblCjcPV.Transparent = true;
            this.ucTest.lbKRxdivRs.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
            this.ucTest.lbKRxdivRs.Size = new Size(170, 30);
            this.ucTest.lbKRxdivRs.Left = 5;
            this.ucTest.lbKRxdivRs.Top = this.ucTest.lbPV.Bottom + 5;
            this.ucTest.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
            this.ucTest.lbKRxdivRs.Text = string.Empty;
            this.ucTest.lbKRxdivRs.Transparent = true;
            this.ucTest.lbKRxdivRs.Parent = this.ucTest;
            this.ucTest.lblOriginalValue.Font = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
            this.ucTest.lblOriginalValue.Size = new Size(180, 30);
            this.ucTest.lblOriginalValue.Top = this.ucTest.lbPV.Bottom + 1;
            // Right-aligned 5 pixels from ucTest's right edge: for a 570-pixel panel, Left = 570 −
            // 180 − 5 = 385.
            this.ucTest.lblOriginalValue.Left = this.ucTest.Width - this.ucTest.lblOriginalValue.Width - 5;
            this.ucTest.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
            this.ucTest.lblOriginalValue.Text = string.Empty;
            this.ucTest.lblOriginalValue.Transparent = true;
            // Clearing the parent removes lblDisplayInfo from ucTest's display.
            this.ucTest.lblDisplayInfo.Parent = null;

            // Applies the Stop layout as the initial state; this also replays
            // _testManager.ReadProgress through Entity_OnReadingProgressChanged.
            this.Entity_OnRunningProgressChanged(RunningProgress.Stop);
        }

        /// <summary>
        /// Opens the dialog that associates setpoints with temperature sources. On OK it copies the
        /// running relations into TaskInfo and saves the setpoint relations; any other result
        /// leaves TaskInfo unchanged. The using block disposes the dialog either way.
        /// </summary>
        private void btnTempSourceManager_Tapped(object sender, EventArgs e)
        {
            using (Running.RunningPointRelateTempSourceForm frm = new Running.RunningPointRelateTempSourceForm(_testManager.TaskInfo))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    _testManager.TaskInfo.RunningPointRelationTemperatureSource = frm.RunningRelations;
                    _testManager.TaskInfo.SaveTempSourceConfig(frm.SetpointsRelationTempSources);
                }
            }
        }

        /// <summary>
        /// Promotes the lbKRxdivRs value to the large primary slot on both reference panels.
        /// ucRef1's MainDisplay stands for the mode of both panels, so a tap does nothing when that
        /// mode is already active. Subscribers are told the new mode only after both panels are
        /// restyled.
        /// </summary>
        private void lbKRxdivRs_Tapped(object sender, EventArgs e)
        {
            if (ucRef1.MainDisplay != PrimaryDisplay.KRxdivRs)
            {
                if (this.ucRef1 != null && !this.ucRef1.IsDisposed)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef1, chCount, PrimaryDisplay.KRxdivRs);
                }

                if (this.ucRef2 != null && !this.ucRef2.IsDisposed)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef2, chCount, PrimaryDisplay.KRxdivRs);
                }

                if (OnUcRefChannelPrimaryDisplayChanged != null)
                {
                    OnUcRefChannelPrimaryDisplayChanged(ucRef1.MainDisplay);
                }
            }
        }

        /// <summary>
        /// Promotes the temperature (lblOriginalValue) to the primary slot on both reference
        /// panels, following the same rules as lbKRxdivRs_Tapped.
        /// </summary>
        private void lblOriginalValue_Tapped(object sender, EventArgs e)
        {
            if (ucRef1.MainDisplay != PrimaryDisplay.Temperature)
            {
                if (this.ucRef1 != null && !this.ucRef1.IsDisposed)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef1, chCount, PrimaryDisplay.Temperature);
                }

                if (this.ucRef2 != null && !this.ucRef2.IsDisposed)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef2, chCount, PrimaryDisplay.Temperature);
                }

                if (OnUcRefChannelPrimaryDisplayChanged != null)
                {
                    OnUcRefChannelPrimaryDisplayChanged(ucRef1.MainDisplay);
                }
            }
        }

        /// <summary>
        /// Returns both reference panels to Mv mode, with lbPV as the primary value.
        /// Entity_OnRunningProgressChanged also calls it with null arguments when a RefReading
        /// phase starts. ucRef2 is restyled here only if it is bound to a channel.
        /// </summary>
        private void lbPV_Tapped(object sender, EventArgs e)
        {
            if (ucRef1.MainDisplay != PrimaryDisplay.Mv)
            {
                if (this.ucRef1 != null && !this.ucRef1.IsDisposed)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef1, chCount, PrimaryDisplay.Mv);
                }

                if (this.ucRef2 != null && !this.ucRef2.IsDisposed && this.ucRef2.FuncChannel != null)
                {
                    ucMonitorChannel.RefreshUcChannelOptions(ucRef2, chCount, PrimaryDisplay.Mv);
                }

                if (OnUcRefChannelPrimaryDisplayChanged != null)
                {
                    OnUcRefChannelPrimaryDisplayChanged(ucRef1.MainDisplay);
                }
            }
        }

        /// <summary>
        /// Fills ucTest with dash placeholders whose lengths come from the system digit settings; a
        /// setting of 5 gives "-----". The unit is cleared, and it and the channel info are
        /// refilled only when ucTest has a channel.
        /// </summary>
        private void UcTestShowEmtryValue()
        {
            this.ucTest.lbPV.Text = new string('-', SystemSettings.SystemTempDisplayDigits);
            this.ucTest.lblOriginalValue.Text = new string('-', SystemSettings.SystemDisplayDigits);
            this.ucTest.lbUnit.Text = string.Empty;
            if (this.ucTest.FuncChannel != null)
            {
                this.ucTest.lbUnit.Text = this.ucTest.GetUnitText();
                this.ucTest.chInfo.ChannelName = this.ucTest.FuncChannel.Name;
                this.ucTest.chInfo.RangeText = this.ucTest.FuncChannel.InternalChannel.RangeText;
                this.ucTest.chInfo.ElectricItem = this.ucTest.FuncChannel.InternalChannel.Function.MeasureItem;
                this.ucTest.chInfo.Measurement = this.ucTest.FuncChannel.InternalChannel.Function.Measurement;
                this.ucTest.chInfo.Label = this.ucTest.FuncChannel.ChannelSettings.FunctionChannelConfig.Label;

                LANTAFEN.Module.Electric.Functions.ElectricalFunction func = this.ucTest.FuncChannel.InternalChannel.Function;

                // Sensor type comes from SensorName for a temperature function and from the
                // transducer name for a transmitter, unless the transmitter's input is
                // ThermocoupleMillivoltDC; every other case shows nothing.
                if (func is LANTAFEN.Module.Electric.Functions.TemperatureFunction)
                {
                    this.ucTest.chInfo.SensorType = (func as LANTAFEN.Module.Electric.Functions.TemperatureFunction).SensorName;
                }
                else if (func is LANTAFEN.Module.Electric.Functions.TransmitterFunction)
                {
                    if ((func as LANTAFEN.Module.Electric.Functions.TransmitterFunction).Transmitter.InputType != LANTAFEN.ComputingLib.Transducer.InputType.ThermocoupleMillivoltDC)
                    {
                        this.ucTest.chInfo.SensorType = (func as LANTAFEN.Module.Electric.Functions.TransmitterFunction).TransmitterConfig.TransducerName;
                    }
                    else
                        this.ucTest.chInfo.SensorType = string.Empty;
                }
                else
                    this.ucTest.chInfo.SensorType = string.Empty;
            }
        }

        /// <summary>
        /// All three labels are dashed because, depending on MainDisplay, any one of them may be
        /// the primary value.
        /// </summary>
        private void UcTestShowEmtryRef1()
        {
            ucRef1.lbPV.Text = new string('-', SystemSettings.SystemTempDisplayDigits);
            ucRef1.lblOriginalValue.Text = new string('-', SystemSettings.SystemDisplayDigits);
            ucRef1.lbKRxdivRs.Text = new string('-', SystemSettings.SystemDisplayDigits);
        }

        private void UcTestShowEmtryRef2()
        {
            ucRef2.lbPV.Text = new string('-', SystemSettings.SystemTempDisplayDigits);
            ucRef2.lblOriginalValue.Text = new string('-', SystemSettings.SystemDisplayDigits);
            ucRef2.lbKRxdivRs.Text = new string('-', SystemSettings.SystemDisplayDigits);
        }

        /// <summary>
        /// Re-lays the strip when the presence of a second reference channel no longer matches
        /// chCount. For example, if Reference2Channel becomes null while chCount is 3, ucRef2 is
        /// hidden, chCount becomes 2, ucRef1 is 570 wide at x = 5 and ucTempSource moves to x =
        /// 576. The reverse case shows ucRef2 and lays out three 380-pixel panels. Both branches
        /// need ucRef2 to be non-null.
        /// </summary>
        private void RefreshucRef()
        {
            int left;
            int height;
            if (_testManager.Reference2Channel == null && chCount != 2 && ucRef2 != null)
            {
                ucRef2.Visible = false;

                chCount = 2;
                left = 5;
                height = Height;
                ucRef1.Location = new Point(left, 0);
                ucRef1.Size = new Size(CHANNEL_WIDTH[chCount], height);
                ucMonitorChannel.SetUcChannelStyle(ucRef1, this.chCount);
                left += ucRef1.Width + 1;
                this.ucTempSource.Location = new Point(left, 0);
                this.ucTempSource.Size = new Size(CHANNEL_WIDTH[chCount], height);
                left += this.ucTempSource.Width + 1;
            }
            else if (_testManager.Reference2Channel != null && chCount != 3 && ucRef2 != null)
            {
                ucRef2.Visible = true;
                chCount = 3;
                left = 5;
                height = Height;
                ucRef1.Location = new Point(left, 0);
                ucRef1.Size = new Size(CHANNEL_WIDTH[chCount], height);
                ucMonitorChannel.SetUcChannelStyle(ucRef1, this.chCount);
                left += ucRef1.Width + 1;

                ucRef2.Location = new Point(left, 0);
                ucRef2.Size = new Size(CHANNEL_WIDTH[chCount], height);
                ucMonitorChannel.SetUcChannelStyle(this.ucRef2, this.chCount);
                left += ucRef2.Width + 1;

                this.ucTempSource.Location = new Point(left, 0);
                this.ucTempSource.Size = new Size(CHANNEL_WIDTH[chCount], height);
                left += this.ucTempSource.Width + 1;
            }

            // Whichever branch ran, or neither, ucTest and the overlays are refitted to the shared
            // slot's current rectangle, and the floating labels keep their 5-pixel right margin.
            this.ucTest.Size = new Size(this.ucTempSource.Width, this.ucTempSource.Height);
            this.ucTest.Location = new Point(this.ucTempSource.Left, this.ucTempSource.Top);
            this.lblReadingProgress.Location = new Point(this.ucTest.Width - 145, 5);
            this.lblTime.Location = new Point(this.ucTest.Width - 145, 35);

            this.ucTest.chInfo.Size = new Size(this.ucTest.Width - 150, 50);
            this.ucTest.lbPV.Size = new Size(pvWidth[chCount], 60);
            this.ucTest.lbPV.Location = new Point(30, 120);
            // Same 32/42-point rule as InitializeChannels, applied again because chCount may have
            // changed.
            this.ucTest.lbPV.Font = this.chCount > 2 ? new Font("Arial", 32, FontStyle.Bold) : new Font("Arial", 42, FontStyle.Bold);
            this.ucTest.lbUnit.Top = this.ucTest.lbPV.Top - this.ucTest.lbUnit.Height;
            this.ucTest.lbUnit.Left = this.ucTest.lbPV.Right - this.ucTest.lbUnit.Width;
            this.ucTest.lblCjcPV.Top = this.ucTest.lbPV.Bottom + 5;
            this.ucTest.lbKRxdivRs.Top = this.ucTest.lbPV.Bottom + 5;
            this.ucTest.lblOriginalValue.Top = this.ucTest.lbPV.Bottom + 1;
            this.ucTest.lblOriginalValue.Left = this.ucTest.Width - this.ucTest.lblOriginalValue.Width - 5;
            this.btnTempSourceManager.Size = new Size(this.ucTempSource.Width, this.ucTempSource.Height);
            this.btnTempSourceManager.Location = new Point(this.ucTempSource.Left, this.ucTempSource.Top);
            this.lblAddHeatSource.Location = new Point(this.btnTempSourceManager.Left + 5, this.btnTempSourceManager.Top + 5);

            this.Refresh();
        }

        #region 事件处理

        /// <summary>
        /// true subscribes to the manager's running-progress, reading-progress and controller
        /// events and to the global scan-data event; false unsubscribes from all of them. The
        /// manager events are skipped while _testManager is null.
        /// </summary>
        public void RegisterEvents(bool value)
        {
            if (value)
            {
                if (_testManager != null)
                {
                    // Removing each handler before adding it makes repeated RegisterEvents(true)
                    // calls leave a single subscription.
                    _testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    _testManager.OnRunningProgressChanged += new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    _testManager.OnReadingProgressChanged -= new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    _testManager.OnReadingProgressChanged += new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    _testManager.OnRunningControllerChanged -= new OnRunningControllerChangedEventHandler(_testManager_OnRunningControllerChanged);
                    _testManager.OnRunningControllerChanged += new OnRunningControllerChangedEventHandler(_testManager_OnRunningControllerChanged);
                }

                // The scan-data subscription does not depend on the manager and is made even when
                // _testManager is null.
                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
                FunctionManager.Entity.OnScanDataReceived += new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);


            }
            else
            {
                if (_testManager != null)
                {
                    // Each handler's second delegate, the one marked for an already released
                    // control, calls this branch to detach the events.
                    _testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    _testManager.OnReadingProgressChanged -= new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    _testManager.OnRunningControllerChanged -= new OnRunningControllerChangedEventHandler(_testManager_OnRunningControllerChanged);
                }

                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
        }

        /// <summary>
        /// Reacts to the manager switching its current temperature controller. During a reading
        /// phase it first tells the user what the switch means, then shows the new controller.
        /// </summary>
        void _testManager_OnRunningControllerChanged(ITempController controller)
        {
            // The first delegate does the work against this control; the second, marked for a
            // released control, only unsubscribes.
            UIHelper.UIThread(this, //待处理控件
                new UIThreadDelegate(() =>  //发生时
                {
                    // Prompts appear only during RefReading or TestReading with a setpoint
                    // selected; otherwise the handler just updates the display below.
                    if ((_testManager.Progress == RunningProgress.RefReading ||
                                _testManager.Progress == RunningProgress.TestReading) && _testManager.CurrentSetpointIndex >= 0)
                    {
                        string sp;
                        if (_testManager.CurrentController == null)
                        {
                            // Called here only to obtain the formatted setpoint text; its result
                            // is ignored because there is no controller.
                            CheckTempSource(_testManager.CurrentController, out sp);
                            // A run whose reference is a RunningRefTempSource cannot go on without
                            // a controller, so the user is warned and the run is stopped.
                            if (_testManager.CurrentController == null &&
                                (_testManager.ReferenceChannel is RunningRefTempSource || _testManager.Reference2Channel is RunningRefTempSource))
                            {
                                IMessageBox.Show(StringsManager.GetString("Apps_SensorTest_MsgNeedRefTempSource"),
                                            StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                _testManager.Stop();
                            }
                            else if (ucTempSource.Controller == null)
                            {
                                // ucTempSource still shows the previous controller at this point,
                                // so reaching here means no controller was shown before either.
                                // Setpoint index 0 gets the "press OK to start" text; later
                                // setpoints get "press OK to continue".
                                if (_testManager.CurrentSetpointIndex == 0)
                                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTestNextPoint")+"\r\n"+
                                            StringsManager.GetString("Apps_SensorTest_PressOKStart"),
                                            StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                                else
                                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTestNextPoint") + "\r\n" +
                                            StringsManager.GetString("Apps_SensorTest_PressOKContinue"),
                                            StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // A controller was shown before and is now gone, so the message
                                // only gives the user the setpoint text sp.
                                IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTestSetTemp"), sp),
                                        StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                            }
                        }
                        else if (ucTempSource.Controller != _testManager.CurrentController)
                        {
                            // A different controller has taken over; the message names it by SN,
                            // or by Name when SN is empty.
                            CheckTempSource(_testManager.CurrentController, out sp);
                            IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgRemindChangeSource"),
                                                string.IsNullOrEmpty(_testManager.CurrentController.SN) ?
                                                    _testManager.CurrentController.Name : _testManager.CurrentController.SN) +"\r\n" +
                                                StringsManager.GetString("Apps_SensorTest_PressOKContinue"),
                                        StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        }
                        else
                        {
                            // Same controller as before: the user is warned only when the current
                            // setpoint lies outside its range.
                            bool b = CheckTempSource(_testManager.CurrentController, out sp);
                            if (!b)
                            {
                                IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTestReadingEnd"), sp),
                                        StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                            }
                              
                        }
                    }

                    // Updated only after the checks above, because they compare against
                    // ucTempSource.Controller while it still holds the previous controller.
                    ucTempSource.Controller = _testManager.CurrentController;
                    this.lblAddHeatSource.Visible = _testManager.CurrentController == null;
                    this.lblAddHeatSource.BringToFront();
                }),
                 new UIThreadDelegate(() =>
                 {//已经释放时
                     this.RegisterEvents(false);
                 }));
        }

        /// <summary>
        /// Returns true only when the controller is non-null, its range unit is a TemperatureUnit,
        /// and the current setpoint lies within the range once both are converted to Celsius.
        /// currentSp is always filled, even when the check fails.
        /// </summary>
        private bool CheckTempSource(ITempController controller, out string currentSp)
        {
            // Needs CurrentSetpointIndex to name a valid setpoint; the controller-change handler
            // calls this only when the index is 0 or more.
            RunningSetpointInfo setpoint = _testManager.TaskInfo.RunningSetpoints.GetSetpoint(_testManager.CurrentSetpointIndex);
            TemperatureUnit unit = SystemSettings.SystemTemperatureUnit;
            // The setpoint is held in Celsius and converted to the system temperature unit only
            // for display, with the unit name appended.
            currentSp = string.Format("{0} {1}", TextConverter.Format(unit.ConvertFromCelsius(setpoint.Setpoint), 4, false), unit.Name);

            //校验当前设定点温度是否包含在源RangeText之中
            if (controller != null)
            {
                if (controller.Range.Unit is TemperatureUnit)
                {
                    //源范围
                    double lrv = Unit.Convert(controller.Range.LRV, controller.Range.Unit, TemperatureUnit.C);
                    double urv = Unit.Convert(controller.Range.URV, controller.Range.Unit, TemperatureUnit.C);
                    // Both bounds are inclusive. For example, a source range of 50 to 300 °F
                    // becomes 10 to about 148.9 °C, so a 150 °C setpoint returns false and a 148
                    // °C setpoint returns true.
                    if (setpoint.Setpoint >= lrv && setpoint.Setpoint <= urv)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Each scan batch received during the Reading part of TestReading advances the reading
        /// counter on lblTime.
        /// </summary>
        private void Entity_OnScanDataReceived(object sender, List<FunctionChannel> channels)
        {
            UIHelper.UIThread(this, //待处理控件
                new UIThreadDelegate(() =>  //发生时
                {
                    if (_testManager.Progress == RunningProgress.TestReading && _testManager.ReadProgress == ReadingProgress.Reading)
                    {
                        this.ReadCountUp();
                    }
                }),
                 new UIThreadDelegate(() =>
                 {//已经释放时
                     this.RegisterEvents(false);
                 }));
        }

        /// <summary>
        /// Moves the status and time labels to the panel being read and sets what lblTime shows for
        /// each reading phase.
        /// </summary>
        private void Entity_OnReadingProgressChanged(ReadingProgress progress)
        {
            UIHelper.UIThread(this, //待处理控件
                new UIThreadDelegate(() =>  //发生时
                {
                    // Any exception inside the switch is caught and discarded, so a failure part
                    // way through leaves the labels in whatever state they had reached.
                    try
                    {
                        // The status text is the localized string looked up by the enum value's
                        // description.
                        lblReadingProgress.Text = StringsManager.GetString(SelreFen.Application.Core.EnumDescription.GetEnumDescription(progress));
                        // The scheduler's current channel is read once here and used by the
                        // Waiting case to bind ucTest.
                        FunctionChannel ch = ScanScheduler.Entity.CurrentChannel;
                        switch (progress)
                        {
                            case ReadingProgress.Reading:
                                
                                // The labels go to ucTest by default, and to a reference panel
                                // only when that panel is an electrical reference whose running
                                // channel is the one being scanned.
                                ucUserControl ucControl =  ucTest;
                                
                                if (ucRef1.FuncChannel is RunningRefElecChannel)
                                {
                                    if (ScanScheduler.Entity.CurrentChannel != null && ScanScheduler.Entity.CurrentChannel.Equals((ucRef1.FuncChannel as RunningRefElecChannel).RunningChannel))
                                        ucControl = ucRef1;
                                }
                                // ucRef2 is checked after ucRef1, so if both matched, ucRef2 would
                                // win.
                                if (ucRef2.FuncChannel is RunningRefElecChannel)
                                {
                                    if (ucRef2.FuncChannel != null && ScanScheduler.Entity.CurrentChannel != null && ScanScheduler.Entity.CurrentChannel.Equals((ucRef2.FuncChannel as RunningRefElecChannel).RunningChannel))
                                        ucControl = ucRef2;
                                }
                              
                                lblReadingProgress.Parent = ucControl;
                                lblReadingProgress.Location = new Point(ucControl.Width - 145, 5);
                                lblTime.Visible = true;
                                lblTime.Parent = ucControl;
                                lblTime.Location = new Point(ucControl.Width - 145, 35);
                                
                                // The counter restarts at 0 and is shown at once, and the
                                // countdown stops so it cannot overwrite the counter.
                                this.countRead = 0;
                                this.ReadCountUp();
                                this.timerCountDown.Enabled = false;
                                break;
                            case ReadingProgress.Stabilizing:
                                // While readings stabilize, the status label moves to ucRef1,
                                // ucTest shows placeholders and the time label is hidden.
                                lblReadingProgress.Parent = ucRef1;
                                lblReadingProgress.Location = new Point(ucRef1.Width - 145, 5);
                                this.UcTestShowEmtryValue();
                                
                                lblTime.Visible = false;
                                this.timerCountDown.Enabled = false;
                                break;
                            case ReadingProgress.Waiting:
                                // The labels are placed on a panel by the same rule as in the
                                // Reading case.
                                ucUserControl ucControl1 = ucTest;
                                if (ucRef1.FuncChannel is RunningRefElecChannel)
                                {
                                    if (ucRef1 != null && (ucRef1.FuncChannel as RunningRefElecChannel).RunningChannel.Equals(ScanScheduler.Entity.CurrentChannel))
                                        ucControl1 = ucRef1;
                                }
                                if (ucRef2.FuncChannel is RunningRefElecChannel)
                                {
                                    if (ucRef2.FuncChannel != null && (ucRef2.FuncChannel as RunningRefElecChannel).RunningChannel.Equals(ScanScheduler.Entity.CurrentChannel))
                                        ucControl1 = ucRef2;
                                }
                                
                                lblReadingProgress.Parent = ucControl1;
                                lblReadingProgress.Location = new Point(ucControl1.Width - 145, 5);
                                lblTime.Visible = true;
                                lblTime.Parent = ucControl1;
                                lblTime.Location = new Point(ucControl1.Width - 145, 35);
                                
                                // The countdown starts from the sample interval, and the immediate
                                // tick shows the first value without waiting a second: an interval
                                // of 30 shows "-00:00:29" at once.
                                this.countSecond = System.Convert.ToInt32(this._testManager.TaskInfo.Config.SetpointsInfo.AllSampleInterval);
                                timerCountDown.Enabled = true;
                                timerCountDown_Tick(null, new EventArgs());
                                if (ch != null)
                                {
                                    // Reference channels, matched by name or by the literal
                                    // "REF2", leave ucTest as it is; any other channel is bound to
                                    // ucTest before the placeholders are drawn, so its channel
                                    // info shows.
                                    if (ch.Name.Equals(ucRef1.FuncChannel.Name) || (ucRef2.FuncChannel != null && ch.Name.Equals(ucRef2.FuncChannel.Name)) || ch.Name.Equals("REF2"))
                                    {
                                    }
                                    else
                                    {
                                        ucTest.FuncChannel = ch;
                                        ucTest.RefreshChannelInfo();
                                    }
                                }

                                // All three panels show dashes until the next reading arrives.
                                this.UcTestShowEmtryValue();
                                this.UcTestShowEmtryRef1();
                                this.UcTestShowEmtryRef2();
                                break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }),
                 new UIThreadDelegate(() =>
                 {//已经释放时
                     this.RegisterEvents(false);
                 }));
        }

        /// <summary>
        /// Chooses which occupant of the shared slot is visible for each running phase, then
        /// replays the current reading phase so the floating labels follow.
        /// </summary>
        private void Entity_OnRunningProgressChanged(RunningProgress progress)
        {
            UIHelper.UIThread(this, //待处理控件
                new UIThreadDelegate(() =>  //发生时
                {
                    switch (progress)
                    {
                        case RunningProgress.RefReading:
                            // Reference reading: the controller display shows, ucTest hides, and
                            // both reference panels are rebound to the manager's current reference
                            // channels.
                            this.btnTempSourceManager.Visible = false;
                            this.ucTempSource.Visible = true;
                            this.lblAddHeatSource.Visible = _testManager.CurrentController == null;
                            this.lblAddHeatSource.BringToFront();
                            this.ucTest.Visible = false;
                            if (this.ucRef1 != null && !this.ucRef1.IsDisposed) this.ucRef1.FuncChannel = _testManager.ReferenceChannel;
                            if (this.ucRef2 != null && !this.ucRef2.IsDisposed)
                            {
                                this.ucRef2.FuncChannel = _testManager.Reference2Channel;
                                // Re-lays the strip only when ucRef2 is a live panel, since the
                                // second reference channel may have appeared or gone since setup.
                                this.RefreshucRef();
                            }
                            if (this.ucRef1.MainDisplay != PrimaryDisplay.Mv)
                            {
                                // Every reference phase starts in Mv mode.
                                lbPV_Tapped(null, null);
                            }
                            break;
                        case RunningProgress.Stop:
                            // Stop shows the manager button and also clears the displayed
                            // controller.
                            this.btnTempSourceManager.Visible = true;
                            this.ucTempSource.Visible = false;
                            this.ucTempSource.Controller = null;
                            this.lblAddHeatSource.Visible = false;
                            this.ucTest.Visible = false;
                            break;
                        case RunningProgress.Complete:
                            // Complete shows the manager button like Stop but leaves
                            // ucTempSource's controller assigned.
                            this.btnTempSourceManager.Visible = true;
                            this.ucTempSource.Visible = false;
                            this.lblAddHeatSource.Visible = false;
                            this.ucTest.Visible = false;
                            break;
                        case RunningProgress.TestReading:
                            // Test reading shows ucTest with no channel; the Waiting phase binds
                            // the scanned channel.
                            this.btnTempSourceManager.Visible = false;
                            this.ucTempSource.Visible = false;
                            this.lblAddHeatSource.Visible = false;
                            this.ucTest.Visible = true;
                            this.ucTest.FuncChannel = null;
                            break;
                    }

                    // Replays the reading phase so the status and time labels are placed for the
                    // new running phase.
                    this.Entity_OnReadingProgressChanged(_testManager.ReadProgress);
                }),
                 new UIThreadDelegate(() =>
                 {//已经释放时
                     this.RegisterEvents(false);
                 }));
        }
        #endregion 事件处理

        /// <summary>
        /// Restyles a reference panel for a given panel count: the three-panel branch uses smaller
        /// fonts and a narrower lbKRxdivRs, and positions come from the static layout dictionaries.
        /// </summary>
        public static void SetUcChannelStyle(ucRefChannel uChannel, int chCount)
        {
            Font pvMediumFont = ThemesManager.Theme.PVMediumFont;
            Font pvSmallFont = ThemesManager.Theme.PVSmallFont;
            Font pvVerySmallFont = ThemesManager.Theme.PVVerySmallFont;

            uChannel.Border = true;
            uChannel.lblName.Size = new Size(100, 60);
            uChannel.lblName.Location = new Point(5, 5);

            // The channel-info label fills the width after the name and a 150-pixel right margin:
            // 310 pixels for a 570-wide panel and 120 for a 380-wide one.
            uChannel.lblChInfo.Size = new Size(uChannel.Width - 260, 60);
            uChannel.lblChInfo.Location = new Point(110, 5);

            uChannel.pbRadical2.Location = new Point(100, 70);

            if (chCount > 2)
            {
                uChannel.lbPV.Font = pvSmallFont;

                uChannel.lbPV.Size = new Size(pvWidth[chCount], 60);
                uChannel.lbPV.Location = pvLocation[chCount];

                uChannel.lbUnit.Font = new Font("Arial", 24, FontStyle.Bold);
                uChannel.lbUnit.Size = new Size(45, 36);
                uChannel.lbUnit.Top = uChannel.lbPV.Top - uChannel.lbUnit.Height;
                uChannel.lbUnit.Left = uChannel.lbPV.Right - uChannel.lbUnit.Width;

                uChannel.lblCjcPV.Font = pvVerySmallFont;
                uChannel.lblCjcPV.Size = new Size(150, 30);
                uChannel.lblCjcPV.Left = 5;
                uChannel.lblCjcPV.Top = uChannel.lbPV.Bottom + 5;
                uChannel.lblCjcPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
                uChannel.lblCjcPV.Text = string.Empty;
                uChannel.lblCjcPV.Transparent = true;
                uChannel.lblCjcPV.Parent = uChannel;

                uChannel.lbKRxdivRs.Font = new Font("Arial", 10, FontStyle.Bold);
                uChannel.lbKRxdivRs.Size = new Size(240, 40);
                uChannel.lbKRxdivRs.Location = kLocation[chCount];
                uChannel.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
                uChannel.lbKRxdivRs.Text = string.Empty;
                uChannel.lbKRxdivRs.Transparent = true;
                uChannel.lbKRxdivRs.Parent = uChannel;

                uChannel.lblOriginalValue.Font = pvVerySmallFont;
                uChannel.lblOriginalValue.Size = new Size(180, 30);
                uChannel.lblOriginalValue.Top = uChannel.lbPV.Bottom + 1;
                uChannel.lblOriginalValue.Left = uChannel.Width - uChannel.lblOriginalValue.Width - 5;
                // This Location assignment decides the final position; it replaces the Top and
                // Left computed just above.
                uChannel.lblOriginalValue.Location = svLocation[chCount];
                uChannel.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
                uChannel.lblOriginalValue.Text = string.Empty;
                uChannel.lblOriginalValue.Transparent = true;
                uChannel.lblOriginalValue.Parent = uChannel;

                // The panel's own time label sits directly under lblOriginalValue, aligned to its
                // left edge.
                uChannel.lblTime.Top = uChannel.lblOriginalValue.Bottom;
                uChannel.lblTime.Size = new Size(180, 30);
                uChannel.lblTime.Left = uChannel.lblOriginalValue.Left;
            }
            else
            {
                uChannel.lbPV.Font = pvMediumFont;
                uChannel.lbPV.Size = new Size(pvWidth[chCount], 60);
                uChannel.lbPV.Location = pvLocation[chCount];

                uChannel.lbUnit.Font = new Font("Arial", 20, FontStyle.Bold);
                uChannel.lbUnit.Size = new Size(45, 36);
                uChannel.lbUnit.Top = uChannel.lbPV.Top - uChannel.lbUnit.Height;
                uChannel.lbUnit.Left = uChannel.lbPV.Right - uChannel.lbUnit.Width;

                uChannel.lblCjcPV.Font = pvVerySmallFont;
                uChannel.lblCjcPV.Size = new Size(180, 30);
                uChannel.lblCjcPV.Left = 5;
                uChannel.lblCjcPV.Top = uChannel.lbPV.Bottom + 5;
                uChannel.lblCjcPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
                uChannel.lblCjcPV.Text = string.Empty;
                uChannel.lblCjcPV.Transparent = true;
                uChannel.lblCjcPV.Parent = uChannel;

                // A two-panel layout gets a 12-point Arial font; any other count reaching this
                // branch gets the theme's very small PV font.
                if (chCount == 2)
                    uChannel.lbKRxdivRs.Font = new Font("Arial", 12, FontStyle.Bold);
                else
                    uChannel.lbKRxdivRs.Font = pvVerySmallFont;
                uChannel.lbKRxdivRs.Size = new Size(250, 40);
                uChannel.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
                uChannel.lbKRxdivRs.Left = 5;
                uChannel.lbKRxdivRs.Location = kLocation[chCount];
                uChannel.lbKRxdivRs.Text = string.Empty;
                uChannel.lbKRxdivRs.Transparent = true;
                uChannel.lbKRxdivRs.Parent = uChannel;

                uChannel.lblOriginalValue.Font = pvVerySmallFont;
                uChannel.lblOriginalValue.Size = new Size(180, 30);
                uChannel.lblOriginalValue.Location = svLocation[chCount];
                uChannel.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
                uChannel.lblOriginalValue.Text = string.Empty;
                uChannel.lblOriginalValue.Transparent = true;
                uChannel.lblOriginalValue.Parent = uChannel;

                uChannel.lblTime.Top = uChannel.lblOriginalValue.Bottom;
                uChannel.lblTime.Size = new Size(180, 30);
                uChannel.lblTime.Left = uChannel.lblOriginalValue.Left;
            }
        }

        /// <summary>
        /// Sets the panel's MainDisplay and swaps which label fills the large primary slot. That
        /// label gets the pvLocation/pvWidth slot with a 32- or 42-point font; the others move to
        /// the 180 × 30 svLocation slot or the kLocation slot. Mv makes lbPV primary, Temperature
        /// makes lblOriginalValue primary, and KRxdivRs makes lbKRxdivRs primary.
        /// </summary>
        public static void RefreshUcChannelOptions(ucRefChannel uChannel, int chCount, LANTAFEN.UI.Base.PrimaryDisplay display)
        {
            Font arialBold42 = new Font("Arial", 42, FontStyle.Bold);
            Font arialBold32 = new Font("Arial", 32, FontStyle.Bold);
            Font arial14 = new Font("Arial", 14, FontStyle.Bold);

            uChannel.MainDisplay = display;
            switch (display)
            {
                case PrimaryDisplay.Mv:
                    uChannel.lbPV.Font = chCount > 2 ? arialBold32 : arialBold42;

                    uChannel.lbPV.Size = new Size(pvWidth[chCount], 60);
                    uChannel.lbPV.Location = pvLocation[chCount];
                    uChannel.lbPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;

                    uChannel.lbKRxdivRs.Font = new Font("Arial", 12, FontStyle.Bold);
                    uChannel.lbKRxdivRs.Size = new Size(250, 40);
                    uChannel.lbKRxdivRs.Location = kLocation[chCount];
                    uChannel.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;

                    uChannel.lblOriginalValue.Font = arial14;
                    uChannel.lblOriginalValue.Size = new Size(180, 30);
                    uChannel.lblOriginalValue.Location = svLocation[chCount];
                    uChannel.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
                    break;
                case PrimaryDisplay.Temperature:
                    uChannel.lblOriginalValue.Font = chCount > 2 ? arialBold32 : arialBold42;
                    uChannel.lblOriginalValue.Size = new Size(pvWidth[chCount], 60);
                    uChannel.lblOriginalValue.Location = pvLocation[chCount];
                    uChannel.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;

                    uChannel.lbKRxdivRs.Font = new Font("Arial", 12, FontStyle.Bold);
                    uChannel.lbKRxdivRs.Size = new Size(250, 40);
                    uChannel.lbKRxdivRs.Location = kLocation[chCount];
                    uChannel.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;

                    // In Temperature mode lbPV takes the secondary slot that lblOriginalValue
                    // leaves.
                    uChannel.lbPV.Font = arial14;
                    uChannel.lbPV.Size = new Size(180, 30);
                    uChannel.lbPV.Location = svLocation[chCount];
                    uChannel.lbPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
                    break;
                case PrimaryDisplay.KRxdivRs:
                    uChannel.lbKRxdivRs.Font = chCount > 2 ? arialBold32 : arialBold42;
                    uChannel.lbKRxdivRs.Size = new Size(pvWidth[chCount], 60);
                    uChannel.lbKRxdivRs.Location = pvLocation[chCount];
                    uChannel.lbKRxdivRs.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;

                    // In KRxdivRs mode lbPV takes the lbKRxdivRs slot, 250 pixels wide but 30 high
                    // instead of 40.
                    uChannel.lbPV.Font = arial14;
                    uChannel.lbPV.Size = new Size(250, 30);
                    uChannel.lbPV.Location = kLocation[chCount];
                    uChannel.lbPV.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;

                    uChannel.lblOriginalValue.Font = arial14;
                    uChannel.lblOriginalValue.Size = new Size(180, 30);
                    uChannel.lblOriginalValue.Location = svLocation[chCount];
                    uChannel.lblOriginalValue.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleRight;
                    break;
            }

            // Pushes the panel's own channel through its scan-data handler so the values are
            // redrawn in the new arrangement.
            uChannel.Entity_OnScanDataReceived(uChannel.FuncChannel);
        }

        /// <summary>
        /// Raised by the tap handlers after both reference panels change mode; it carries ucRef1's
        /// new MainDisplay.
        /// </summary>
        public event OnUcChannelPrimaryDisplayChangedEventHandler OnUcRefChannelPrimaryDisplayChanged;

        /// <summary>
        /// The countdown timer is disabled and disposed along with the control, so no Tick runs on
        /// a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            this.timerCountDown.Enabled = false;
            this.timerCountDown.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixes the control at 1160 × 220 with DPI scaling based on 96 DPI; the panel widths in
        /// CHANNEL_WIDTH are sized to this width.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ucMonitorChannel";
            this.Size = new System.Drawing.Size(1160, 220);
            this.ResumeLayout(false);
        }
    }

}
