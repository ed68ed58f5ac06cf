/*
 * Runs the live sensor test screen: it builds a test manager from the config, shows a
 * reference-channel monitor, a result table and a log chart of reference readings, and gives a
 * toolbar that starts, stops and steps the run and opens the results. A thread-pool timer samples
 * the reference channels about once a second into two DataCollectors, using a shared sample
 * counter as the X value. A UI timer redraws the chart from those collectors each second and
 * rescales its axes. The manager's progress and setpoint-index events, subscribed in Load, switch
 * button visibility, start and stop both timers, and reset the chart when the setpoint changes.
 * Closing undoes the Load wiring and disposes the timers; exiting stops and disposes the manager
 * after an optional auto-save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;
using LANTAFEN.UI.Base;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest.Task;
using SelreFen.Application.Core;
using SelreFen.OS;
using LANTAFEN.Core;
using LANTAFEN.Core.Module;
using LANTAFEN.Apps.SensorTest.UI;
using LANTAFEN.Apps.SensorTest.UI.Result;
using System.Linq;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.UI.DataManager.UI;

namespace LANTAFEN.Apps.SensorTest
{
    public partial class SensorTestForm : ucForm
    {

        /// <summary>
        /// Lives on the shared status bar rather than on this form, so Load parents it there and
        /// Closing detaches and disposes it.
        /// </summary>
        ucToolButton btnExit = new ucToolButton();
        /// <summary>
        /// Created in code at btnAccept's toolbar position (10, 510); the progress handler shows
        /// Restart only on Complete, which is a state where Accept is always hidden.
        /// </summary>
        ucToolButton btnRestart = new ucToolButton();
        /// <summary>
        /// Built in Load by GetContextMenu and disposed in Closing; it stays null before Load,
        /// which btnSettings_Tapped checks.
        /// </summary>
        ucContextMenu menu = null;
        public ucContextMenu Menu
        {
            get { return menu; }
            protected set { menu = value; }
        }
        #region Field
        /// <summary>
        /// Shares the (0, 220) spot in pnlCurve with logChartRef; btnView_Tapped shows one and
        /// hides the other.
        /// </summary>
        ucTestTableView ucTableView = new ucTestTableView();
        ucMonitorChannel ucChannels = null;
        /// <summary>
        /// Fires on a thread-pool thread; it is created dormant and only armed by Change(2500,
        /// 1000) when a run starts.
        /// </summary>
        private System.Threading.Timer _dataCollectTimer = null;
        /// <summary>
        /// Ticks on the UI thread once a second while enabled; it redraws the chart from the
        /// collectors.
        /// </summary>
        private System.Windows.Forms.Timer _flushChartTimer;

        ViewMode currentMode = ViewMode.Curve;
        TemperatureUnit sysUnit = TemperatureUnit.C;
        Unit elecTestUnit = ElectricUnit.ohm;
        /// <summary>
        /// Sample counter used as the X coordinate of every point. The collector tick increments
        /// it, and ResetLogChart and btnClear_Tapped set it back to 0.
        /// </summary>
        int _count = 0;
        /// <summary>
        /// Holds ReferenceChannel readings; collectorRef2 holds Reference2Channel readings and
        /// stays empty when there is no second reference.
        /// </summary>
        DataCollector collectorRef1 = new DataCollector();
        DataCollector collectorRef2 = new DataCollector();
        string _ref1LineName = "Ref-1";
        string _ref2LineName = "Ref-2";
        Color _ref1LineColor = Color.FromArgb(0, 128, 255);
        Color _ref2LineColor = Color.FromArgb(255, 192, 00);
        ucLabel lblSetpoint = new ucLabel();
        /// <summary>
        /// Passed with the matching indication type to SensorTestDisplaySettingsForm; the
        /// constructor clears these flags when the channel setup fixes the indication type.
        /// </summary>
        readonly bool _indicationRefEditable = true;
        IndicationType _indicationRef = IndicationType.Temperature;
        readonly bool _indicationTestEditable = true;
        IndicationType _indicationTest = IndicationType.Temperature;
        #endregion
        #region Constructor

        /// <summary>
        /// Starts at -1 so the first OnRunningIndexChanged always counts as a change and resets the
        /// chart.
        /// </summary>
        int currentSpIndex = -1;
        /// <summary>
        /// Declared as SensorTestManager but built as a TestRunningManager in the constructor.
        /// </summary>
        SensorTestManager testManager = null;
        public SensorTestForm(ConfigNew.TestConfig config, TestData data)
        {
            InitializeComponent();

            this.SuspendLayout();

            currentMode = ViewMode.Curve;
            this.pnlCurve.Visible = true;
            this.ucTableView.Visible = false;
            this.logChartRef.Visible = true;

            logChartRef.YAxisRightVisiable = false;

            this.btnView.Image = ImagesManager.TableView;


            sysUnit = Core.Settings.SystemSettings.SystemTemperatureUnit;

            var refChannelsInfo = config.TestChannelInfoConfig.RefChannels.ToArray();
            testManager = new TestRunningManager(new TaskInfo(config), data, this);

            // Init Result
            if (refChannelsInfo.Length > 0 && refChannelsInfo[0] != null && refChannelsInfo[0].ChannelIndex > 500)
            {
                // A first reference channel whose ChannelIndex is above 500 locks the reference
                // indication to Temperature.
                _indicationRefEditable = false;
                _indicationRef = IndicationType.Temperature;
            }
            #region Init Test
            // Combination tests lock the test indication to Temperature. For other types, the
            // first temperature-configured test channel whose function is null or not
            // sensor-convertible locks it to Electrical and ends the loop; channels with other
            // configs are skipped.
            if (config.TestChannelInfoConfig.TestType == TestSensorType.Combination)
            {
                _indicationTestEditable = false;
                _indicationTest = IndicationType.Temperature;
            }
            else
            {
                foreach (var item in config.TestChannelInfoConfig.TestChannelsInfo)
                {
                    if (item.EConfig is TemperatureConfig)
                    {
                        TemperatureFunction function = ElectricalFunction.GetFunctionByConfig(item.EConfig) as TemperatureFunction;
                        if (function != null && function.IsSensorConvertible)
                        {
                            // ok
                        }
                        else
                        {
                            _indicationTestEditable = false;
                            _indicationTest = IndicationType.Electrical;
                            break;
                        }
                    }
                }
            }

            // The electrical unit comes from the first test channel only, so the config must list
            // at least one test channel.
            elecTestUnit = config.TestChannelInfoConfig.TestChannelsInfo.ToArray()[0].GetElecUnit();

            // config
            this.btnExit.Size = new Size(100, 78);
            this.btnExit.Location = new Point(1175, 0);
            btnExit.IsLeftBorder = true;
            this.btnExit.Image = ImagesManager.Back;
            this.btnExit.TransParent = true;
            this.btnExit.Tapped += new EventHandler(Cancel_Tapped);

            {
                // With DialogResult None, the bottom button's action comes only from
                // BottomBtn_Tapped, which chooses start, stop or the result view from the
                // manager's progress.
                toolBar.BottomButton.DialogResult = DialogResult.None;
                toolBar.BottomButton.Tapped += new EventHandler(BottomBtn_Tapped);
                this.toolBar.BottomButton.Image = ImagesManager.Start;
            }


            this.btnNextPoint.Image = ImagesManager.NextPoint;
            this.btnPrevPoint.Image = ImagesManager.PrevPoint;
            this.btnAccept.Image = ImagesManager.Fetch;

            // Step and accept buttons stay hidden until the progress handler reports a reading
            // state.
            this.btnAccept.Visible = false;
            this.btnNextPoint.Visible = false;
            this.btnPrevPoint.Visible = false;

            // Init TableView
            this.ucTableView.Location = new Point(0, 220);
            this.ucTableView.Size = new Size(1160, 500);

            // Tables are initialized from the manager before ILoad; Closing calls the matching
            // UnLoad.
            ucTableView.InitializeTables(testManager);
            ucTableView.Parent = pnlCurve;

            ucTableView.ILoad();


            // Init Monitor
            ucChannels = new ucMonitorChannel();
            ucChannels.Location = new Point(0, 0);
            ucChannels.Size = new Size(1160, 219);
            ucChannels.InitializeChannels(testManager);
            // Subscribes the monitor here; Closing calls RegisterEvents(false) on it before
            // anything else.
            ucChannels.RegisterEvents(true);
            ucChannels.Parent = pnlCurve;

            // Init Curve
            RefreshChart();

            // The timer field is still null here, so this only clears it; the same holds for
            // FlushTimerDispose below.
            DataTimerDispose();
            // Infinite due time and period keep the callback from firing until a start calls
            // Change.
            _dataCollectTimer = new System.Threading.Timer(dataCollectTimer_Tick, null, Timeout.Infinite, Timeout.Infinite);

            FlushTimerDispose();
            _flushChartTimer = new System.Windows.Forms.Timer();
            _flushChartTimer.Tick += new EventHandler(flushChartTimer_Tick);
            // The interval is set, but the timer stays disabled until a start enables it.
            _flushChartTimer.Interval = 1000;

            lblSetpoint.Size = new Size(300, 40);
            lblSetpoint.Location = new Point(150, 230);
            // Placed over the chart's top-left area; the setpoint value is left blank until the
            // manager reports a setpoint.
            lblSetpoint.Parent = this.pnlCurve;
            lblSetpoint.BringToFront();
            lblSetpoint.Transparent = true;
            lblSetpoint.ForeColor = Color.FromArgb(0, 176, 00);
            lblSetpoint.Text = string.Format("{0}:{1}", StringsManager.GetString("LANTAFEN_Setpoint"), string.Empty);

            this.btnClear.Image = ImagesManager.Restore;
            #endregion


            btnRestart.IsUpBorder = true;
            btnRestart.Location = new System.Drawing.Point(10, 510);
            btnRestart.Name = "btnRestart";
            btnRestart.Size = new System.Drawing.Size(100, 100);
            btnRestart.TransParent = true;
            btnRestart.Tapped += new EventHandler(btnRestart_Tapped);
            // Hidden until the progress handler reports Complete.
            btnRestart.Visible = false;
            btnRestart.Parent = this.toolBar;
            btnRestart.Image = ImagesManager.Restart;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Calls CheckAutoSave first so a finished, unsaved result is auto-saved before Start
        /// begins a new run. On success it follows the same start sequence as BottomBtn_Tapped:
        /// clear the chart, enable redraws, and sample after 2.5 s and then every second.
        /// </summary>
        void btnRestart_Tapped(object sender, EventArgs e)
        {
            CheckAutoSave();
            if (testManager.Start())
            {
                ResetLogChart();
                _flushChartTimer.Enabled = true;
                _dataCollectTimer.Change(2500, 1000);
                _flushChartTimer.Enabled = true;
                logChartRef.YAxisRightVisiable = false;
            }
            else
            {
                IMessageBox.Show("Start failed!", StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// Keys are string resource names paired with their handlers, one for the data manager and
        /// one for display settings.
        /// </summary>
        internal ucContextMenu GetContextMenu()
        {
            Dictionary<string, EventHandler> menuItems = new Dictionary<string, EventHandler>();
            menuItems.Add("LANTAFEN_Setup_DataManager", new EventHandler(MenuRecordFileManager_Tapped));
            menuItems.Add("LANTAFEN_Setup_DisplaySettings", new EventHandler(MenuDisplaySetup_Tapped));
            ucContextMenu cm = new ucContextMenu(menuItems);
            return cm;

        }

        /// <summary>
        /// The using block disposes the result manager dialog after it closes.
        /// </summary>
        void MenuRecordFileManager_Tapped(object sender, EventArgs e)
        {
            using (TestResultManagerForm fm = new TestResultManagerForm(DataStorageHelper.DataSaveDic, DataStorageHelper.GetStr))
            {
                fm.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest");
                fm.ShowDialog();
            }
        }

        void MenuDisplaySetup_Tapped(object sender, EventArgs e)
        {
            // The dialog gets the current indication types and their editable flags. On OK, both
            // types are written back and pushed to the table; any other result leaves them
            // unchanged.
            using (var fm = new UI.SensorTestDisplaySettingsForm(this._indicationRef, this._indicationRefEditable, this._indicationTest, this._indicationTestEditable))
            {
                if (fm.ShowDialog() == DialogResult.OK)
                {
                    _indicationRef = fm.RefType;
                    _indicationTest = fm.TestType;
                    this.ucTableView.SetIndication(this._indicationRef, this._indicationTest);
                }
            }
        }

        /// <summary>
        /// Attached to the shared status bar settings button in Load. It converts (Left − 2,
        /// Height) from the button's client coordinates to a screen point and shows the menu there.
        /// </summary>
        void btnSettings_Tapped(object sender, EventArgs e)
        {
            ucButton btnSender = sender as ucButton;
            Point location = btnSender.PointToScreen(new Point(btnSender.Left - 2, btnSender.Height));  // Set the location to show up

            location.X = location.X;
            var settingMenu = this.Menu;
            if (settingMenu != null)
            {
                // The menu is moved only when the computed point differs from its current
                // location.
                if (!settingMenu.Location.Equals(location))
                    settingMenu.Location = location;
                settingMenu.Show(btnSender);
            }
        }
        #endregion

        #region Privates
        /// <summary>
        /// Clears all lines and rebuilds the axes with the single-axis margins, so a dual-axis
        /// margin set by the display handler is lost until that handler runs again. The axis ranges
        /// given here hold only until the next redraw rescales them.
        /// </summary>
        private void RefreshChart()
        {
           
            logChartRef.Clear();
            logChartRef.Margins = new Margin(110, 65, 50, 45);
            logChartRef.XAxis = new DAxis("Time", logChartRef.GridArea.Width, 10, 0, 1800, 1);
            logChartRef.YAxisLeft = new DAxis(sysUnit.Name, logChartRef.GridArea.Height, 5, 0, 100, 3);
            logChartRef.YAxisRight = new DAxis("", logChartRef.GridArea.Height, 5, 0, 100, 3);
        }
        /// <summary>
        /// Used when a run starts and when the setpoint index changes, so each setpoint's chart
        /// begins empty at X = 0.
        /// </summary>
        public void ResetLogChart()
        {
            collectorRef1.Clear();
            collectorRef2.Clear();

            _count = 0;
            RefreshChart();

        }

        #region Chart

        /// <summary>
        /// Called by the UI timer each second and directly by the display handler for an immediate
        /// redraw. It rescales X from _count and Y from the collectors' current min and max, then
        /// pushes both lines.
        /// </summary>
        private void flushChartTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, delegate
            {
                int start, end;
                GetXAxis(_count, out start, out end);
                logChartRef.UpdateXAxis(start, end);

                double refCurVarMax, refCurVarMin, refRangeValMax, refRangeValMin, refRangeSpan;
                collectorRef1.GetStatistics(out refCurVarMax, out refCurVarMin, out refRangeValMax, out refRangeValMin, out refRangeSpan);

                double refLow, refUp;
                GetYAxis(refCurVarMin, refCurVarMax, out refLow, out refUp);
                // The left axis first fits Ref-1 alone; with a second reference on the shared
                // axis, it is widened again below.
                logChartRef.UpdateLeftYAxis(refLow, refUp);

                logChartRef.AddOrUpdateLine(_ref1LineName, _ref1LineColor, 2, collectorRef1.GetDisplayPoints(), true);

                if (testManager.Reference2Channel != null)
                {
                    double test2CurVarMax, test2CurVarMin, test2RangeValMax, test2RangeValMin, test2RangeSpan;
                    collectorRef2.GetStatistics(out test2CurVarMax, out test2CurVarMin, out test2RangeValMax, out test2RangeValMin, out test2RangeSpan);

                    double test2Low, test2Up;
                    GetYAxis(test2CurVarMin, test2CurVarMax, out test2Low, out test2Up);
                    // With the right axis shown, Ref-2 scales alone on it. Otherwise the left axis
                    // spans both lines; for example, Ref-1 at 19..27 and Ref-2 at 24..30 give
                    // 19..30.
                    if (this.logChartRef.YAxisRightVisiable)
                    {
                        logChartRef.UpdateRightYAxis(test2Low, test2Up);
                    }
                    else
                    {
                        logChartRef.UpdateLeftYAxis(Math.Min(refLow, test2Low), Math.Max(refUp, test2Up));
                    }
                    logChartRef.AddOrUpdateLine(_ref2LineName, _ref2LineColor, 2, collectorRef2.GetDisplayPoints(), !this.logChartRef.YAxisRightVisiable);
                }

                logChartRef.Refresh();
            });
        }
        /// <summary>
        /// Runs on a thread-pool thread. Only an enabled channel with a non-null, non-NaN PV adds a
        /// point; it stores PVTemperature converted from Celsius to the system unit, plus SV and
        /// TV, at X = _count.
        /// </summary>
        private void dataCollectTimer_Tick(object sender)
        {
            // get reference value
            if (testManager.ReferenceChannel.Enabled
                && testManager.ReferenceChannel.PV != null
                && !double.IsNaN(testManager.ReferenceChannel.PV.Value))
            {
                var refChannel = testManager.ReferenceChannel;
                collectorRef1.AddPoint(new CollectorCell(_count, sysUnit.ConvertFromCelsius(refChannel.PVTemperature), refChannel.SV, refChannel.TV));
            }

            // Reference2Channel is null when the test has only one reference, so that case is
            // checked first.
            if (testManager.Reference2Channel != null
                && testManager.Reference2Channel.Enabled
                && testManager.Reference2Channel.PV != null
                && !double.IsNaN(testManager.Reference2Channel.PV.Value))
            {
                var refChannel = testManager.Reference2Channel;
                collectorRef2.AddPoint(new CollectorCell(_count, sysUnit.ConvertFromCelsius(refChannel.PVTemperature), refChannel.SV, refChannel.TV));
            }

            // Incremented even when no point was added, so skipped samples leave gaps in X instead
            // of shifting later points.
            _count++;
        }

        /// <summary>
        /// Any exception from Dispose is swallowed and the finally block always nulls the field, so
        /// calling this twice is harmless.
        /// </summary>
        private void FlushTimerDispose()
        {
            try
            {
                if (_flushChartTimer != null)
                {
                    _flushChartTimer.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                _flushChartTimer = null;
            }
        }
        private void DataTimerDispose()
        {
            try
            {
                if (_dataCollectTimer != null)
                {
                    _dataCollectTimer.Dispose();
                }
            }
            catch
            {
            }
            finally
            {
                _dataCollectTimer = null;
            }
        }

        /// <summary>
        /// Below 7200, the window starts at 0 and ends at the next multiple of 1800 above count:
        /// count 0 gives 0..1800, 1800 gives 0..3600, and 2000 gives 0..3600.
        /// </summary>
        private void GetXAxis(int count, out int start, out int end)
        {
            start = 0;
            end = 1800;

            if (count < 7200)
            {
                start = 0;
                end = ((count / 1800) + 1) * 1800;
            }
            else
            {
                // From 7200 on, the window is a fixed 7200 wide and jumps forward by 1800: count
                // 7200 gives 1800..9000, and count 9000 gives 3600..10800.
                int a = count - 7200;
                start = ((a / 1800) + 1) * 1800;
                end = 7200 + start;
            }
        }
        /// <summary>
        /// Also used for Ref-2's values, but the minimum margin always comes from
        /// ReferenceChannel.RangeSpan.
        /// </summary>
        private void GetYAxis(double ref1Min, double ref1Max, out double low, out double up)
        {
            low = 0;
            up = 100;
            // The margin is a sixth of the data span, but never less than RangeSpan × 1E-5. For
            // example, min 20 and max 26 give a margin of 1 and an axis of 19..27.
            var rangeSpan = Math.Max((ref1Max - ref1Min) / 6, testManager.ReferenceChannel.RangeSpan * 1E-5);
            up = ref1Max + rangeSpan;
            var ref1Up = up;
            low = ref1Min - rangeSpan;
            var ref1Low = low;

           

            // In ErrorBand style, the margin is dropped and the axis hugs the data.
            if (this.logChartRef.Style == LogStyle.ErrorBand)
            {
                ref1Up = ref1Max;
                ref1Low = ref1Min;
                low = ref1Low;
                up = ref1Up;
                // A span under 2E-5 is widened around its midpoint to exactly 2E-5, so flat data
                // still gets a usable axis; for example, 5..5 becomes 4.99999..5.00001.
                if (Math.Abs(up - low) < 2E-5)
                {
                    var middle = (up + low) / 2;
                    low = middle - 1E-5;
                    up = middle + 1E-5;
                }
            }

        }

        #endregion
        private void SensorTestForm_Load(object sender, EventArgs e)
        {
            // Moves the exit button onto the shared status bar instance and shows its settings
            // button.
            this.btnExit.Parent = ucStatusBar.Entity;
            ucStatusBar.Entity.btnSettings.Parent = ucStatusBar.Entity;
            // Top 12 is used while this form is open; Closing puts it back to 32.
            ucStatusBar.Entity.btnSettings.Top = 12;
            ucStatusBar.Entity.btnSettings.Tapped += new EventHandler(btnSettings_Tapped);
            ucStatusBar.Entity.btnSettings.Visible = true;
            this.Menu = GetContextMenu();

            // Subscribes to the manager and monitor events only after the menu is in place.
            this.RegisterEvents(true);

            // Removed again in Closing, since ScreenLocker.Entity outlives this form.
            LANTAFEN.Windows.ScreenLocker.Entity.OnScreenLockChanged += new Windows.OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);

            // When the manager resumes earlier running data, the table shows it at once.
            if (testManager.WithLastRunningData)
            {
                ucTableView.RefreshCurrentData(testManager.TestData);
            }
            this.ucTableView.SetIndication(this._indicationRef, this._indicationTest);
        }

        /// <summary>
        /// Reverses Load and the constructor: it unhooks the monitor, status bar button, manager
        /// events and screen-lock handler, and disposes the exit button, menu and both timers.
        /// </summary>
        private void SensorTestForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ucChannels.RegisterEvents(false);

            btnExit.Parent = null;
            btnExit.Dispose();

            if (menu != null)
                menu.Dispose();
            ucStatusBar.Entity.btnSettings.Top = 32;
            ucStatusBar.Entity.btnSettings.Tapped -= new EventHandler(btnSettings_Tapped);
            ucStatusBar.Entity.btnSettings.Visible = false;
            ucTableView.UnLoad();

            RegisterEvents(false);
            FlushTimerDispose();
            DataTimerDispose();
            LANTAFEN.Windows.ScreenLocker.Entity.OnScreenLockChanged -= new Windows.OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);
        }
        /// <summary>
        /// Locks or unlocks every control on the form, but keeps the status bar lock button
        /// unlocked and switches its image to match the new state.
        /// </summary>
        void Entity_OnScreenLockChanged(bool locked)
        {
            UIHelper.UIThread(this, delegate
            {
                LANTAFEN.Windows.Utils.LockControls(this, locked);
                ucStatusBar.Entity.btnLock.Locked = false;
                ucStatusBar.Entity.btnLock.Image = locked ? ImagesManager.MainScreen_UnLock : ImagesManager.MainScreen_Lock;
            });
        }

        /// <summary>
        /// Remove-then-add keeps exactly one subscription per handler, even if this is called twice
        /// with true. Removing with a new delegate instance works because delegates with the same
        /// target and method compare equal.
        /// </summary>
        void RegisterEvents(bool value)
        {
            if (value)
            {
                if (testManager != null)
                {
                    testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    testManager.OnRunningProgressChanged += new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    testManager.OnRunningIndexChanged -= new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);
                    testManager.OnRunningIndexChanged += new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);
                }

                ucChannels.OnUcRefChannelPrimaryDisplayChanged -= new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);
                ucChannels.OnUcRefChannelPrimaryDisplayChanged += new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);
            }
            else
            {
                if (testManager != null)
                {
                    testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    testManager.OnRunningIndexChanged -= new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);
                }

                ucChannels.OnUcRefChannelPrimaryDisplayChanged -= new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);
            }

        }
        /// <summary>
        /// On a new setpoint index, it clears the chart and re-applies the current primary display,
        /// which restores the axis titles, right axis and margins that RefreshChart reset. It
        /// always refreshes the setpoint label when a setpoint exists.
        /// </summary>
        void Entity_OnRunningIndexChanged(int currentSetpointIndex, int currentRepeat, int tripIndex)
        {
            UIHelper.UIThread(this, () =>
            {
                if (currentSpIndex != currentSetpointIndex)
                {
                    currentSpIndex = currentSetpointIndex;
                    if (logChartRef != null)
                    {
                        ResetLogChart();
                        ucChannels_OnUcRefChannelPrimaryDisplayChanged(collectorRef1.DisplayValue);
                    }
                }
                // With no current setpoint, the label keeps its previous text.
                var set = testManager.CurrentSetpoint;
                if (set != null)
                    lblSetpoint.Text = string.Format("{0}:{1}{2}", StringsManager.GetString("LANTAFEN_Setpoint"), SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(testManager.CurrentSetpoint.Setpoint), 4, false), sysUnit.Name);
            }, new SelreFen.OS.UIThreadDelegate(delegate
            {
                // The second delegate given to UIHelper.UIThread unsubscribes this form from the
                // manager and monitor events.
                RegisterEvents(false);
            })
            );
        }


        /// <summary>
        /// Maps each run state to toolbar images, button visibility and timer state.
        /// </summary>
        void Entity_OnRunningProgressChanged(RunningProgress progress)
        {
            UIHelper.UIThread(this, delegate
            {
                switch (progress)
                {
                    case RunningProgress.Stop:
                        {
                            this.toolBar.BottomButton.Image = ImagesManager.Start;

                            btnNextPoint.Visible = false;
                            btnPrevPoint.Visible = false;
                            btnAccept.Visible = false;
                            btnRestart.Visible = false;

                            _flushChartTimer.Enabled = false;
                            // Change(0, Infinite) fires the collector one last time right away and
                            // then stops it, so the final reading still reaches the collectors.
                            _dataCollectTimer.Change(0, Timeout.Infinite);
                        }
                        break;
                    case RunningProgress.Complete:
                        {
                            this.toolBar.BottomButton.Image = ImagesManager.Start;

                            btnNextPoint.Visible = false;
                            btnPrevPoint.Visible = false;
                            btnAccept.Visible = false;
                            btnRestart.Visible = true;
                            // Complete ends with the File_Save image, overriding the Start image
                            // set above; in this state BottomBtn_Tapped opens the result view.
                            this.toolBar.BottomButton.Image = ImagesManager.File_Save;
                            _flushChartTimer.Enabled = false;
                            _dataCollectTimer.Change(0, Timeout.Infinite);

                            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Msg_ScanComplete"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case RunningProgress.RefReading:
                    case RunningProgress.TestReading:
                        {
                            this.toolBar.BottomButton.Image = ImagesManager.Stop;
                            btnNextPoint.Visible = true;
                            btnPrevPoint.Visible = true;
                            btnRestart.Visible = false;
                            // Accept is shown only during RefReading, matching the check in
                            // btnAccept_Tapped.
                            btnAccept.Visible = (progress == RunningProgress.RefReading);

                            lblSetpoint.Text = string.Format("{0}:{1}{2}", StringsManager.GetString("LANTAFEN_Setpoint"), SelreFen.Conversion.TextConverter.Format(sysUnit.ConvertFromCelsius(testManager.CurrentSetpoint.Setpoint), 4, false), sysUnit.Name);
                        }
                        break;
                }
            }, new SelreFen.OS.UIThreadDelegate(delegate
            {
                RegisterEvents(false);
            })
            );
        }

        /// <summary>
        /// Both collectors switch to the chosen display value, and both axis titles follow it. A
        /// dual Y axis is used only when there is a second reference, the display is not
        /// Temperature, and the two monitors show different unit texts; the top margin grows from
        /// 50 to 110 to make room for it.
        /// </summary>
        void ucChannels_OnUcRefChannelPrimaryDisplayChanged(PrimaryDisplay display)
        {
            UIHelper.UIThread(this, delegate
            {
                collectorRef1.DisplayValue = display;
                collectorRef2.DisplayValue = display;

                this.logChartRef.btnYAxisLeftTitle.Text = GetUnitText(testManager.ReferenceChannel, display);

                if (testManager.Reference2Channel != null)
                {
                    this.logChartRef.btnYAxisRightTittle.Text = GetUnitText(testManager.Reference2Channel, display);


                    if (display != PrimaryDisplay.Temperature && !string.Equals(ucChannels.ucRef1.GetUnitText(), ucChannels.ucRef2.GetUnitText()))
                    {
                        // Diff: Show dual axis
                        this.logChartRef.YAxisRightVisiable = true;
                        logChartRef.Margins = new Margin(110, 65, 110, 45);
                    }
                    else
                    {
                        this.logChartRef.YAxisRightVisiable = false;
                        logChartRef.Margins = new Margin(110, 65, 50, 45);
                    }
                }
                else
                {
                    this.logChartRef.YAxisRightVisiable = false;
                    logChartRef.Margins = new Margin(110, 65, 50, 45);
                }

                // Refresh Chart
                this.flushChartTimer_Tick(this, new EventArgs());
            });
        }

        /// <summary>
        /// After confirmation, it stops the run, auto-saves if configured, disposes the manager and
        /// unsubscribes. Setting DialogResult to Cancel then ends the modal form, and Closing
        /// performs the rest of the cleanup.
        /// </summary>
        private void Cancel_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskExitRunning"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                testManager.Stop();
                CheckAutoSave();
                testManager.Dispose();
                RegisterEvents(false);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Saves only if the result is not yet saved, the test data passes CheckTestData, and the
        /// config has auto-save on. A success message names the record, and IsSaved stops a second
        /// save on restart or exit.
        /// </summary>
        void CheckAutoSave()
        {
            if (!testManager.IsSaved && testManager.CheckTestData()
                && testManager.TaskInfo.Config.IsAutoSave)
            {
                if (testManager.ResultSave(null, true, false))
                {
                    var txt = testManager.TaskInfo.Config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                    var strs = new List<string>() { testManager.TaskInfo.Config.TestChannelInfoConfig.TestType.ToString(),
                    testManager.TaskInfo.Config.TestName.Length.ToString(),
                    testManager.TaskInfo.Config.TestName,
                    testManager.TaskInfo.Config.Creator.Length.ToString(),
                    testManager.TaskInfo.Config.Creator,
                    txt.Length.ToString(),
                    txt
                    };

                    // Each text field is prefixed by its length and all parts are joined with '_'.
                    // For example, type SPRT, name "A1" and creator "op" give "SPRT_2_A1_2_op_19_"
                    // followed by the 19-character timestamp.
                    var fileCutStr = string.Join(Convert.ToString('_'), strs.ToArray());
                    // Save Date Record Done
                    IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Scan_RecordSuccessedLocal"), fileCutStr), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    testManager.IsSaved = true;
                }
            }
        }

        /// <summary>
        /// Keeps a second tap from re-entering a handler that is still running, for example while
        /// its dialog is open. It is shared by the bottom, step and accept buttons.
        /// </summary>
        private bool runningLock = false;
        private void BottomBtn_Tapped(object sender, EventArgs e)
        {
            if (runningLock)
                return;
            runningLock = true;
            // What the bottom button does depends on the current state: Stop starts a run,
            // Complete opens the results, and a reading state asks whether to stop.
            switch (testManager.Progress)
            {
                case RunningProgress.Stop:
                    {
                        if (testManager.Start())
                        {
                            ResetLogChart();
                            _flushChartTimer.Enabled = true;
                            logChartRef.YAxisRightVisiable = false;
                            // The first sample comes 2.5 s after the start, then one follows every
                            // second.
                            _dataCollectTimer.Change(2500, 1000);
                        }
                        else
                        {
                            IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgStartScanFailed"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                    }
                    break;
                case RunningProgress.Complete:
                    {
                        // Start to see the result
                        if (testManager.TaskInfo.Config.TestChannelInfoConfig.TestType != TestSensorType.SPRT)
                        {
                            using (TestResultViewForm f = new TestResultViewForm(testManager))
                            {
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    this.DialogResult = DialogResult.OK;
                                }
                            }
                        }
                        else
                        {
                            using (SprtResultViewForm f = new SprtResultViewForm(testManager))
                            {
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    this.DialogResult = DialogResult.OK;
                                }
                            }
                        }
                    }
                    break;
                case RunningProgress.RefReading:
                case RunningProgress.TestReading:
                    {
                        if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskToStop"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            // Stops both timers right away; the Stop progress event that follows
                            // does the same and resets the buttons.
                            testManager.Stop();
                            _flushChartTimer.Enabled = false;
                            _dataCollectTimer.Change(0, Timeout.Infinite);
                        }
                    }
                    break;
            }
            runningLock = false;
        }

        private void btnNextPoint_Tapped(object sender, EventArgs e)
        {
            if (runningLock)
                return;
            runningLock = true;
            // Moves the run to the next setpoint; the manager's index and progress events update
            // the chart and label.
            testManager.NextSetpointStep();
            runningLock = false;
        }

        private void btnPrevPoint_Tapped(object sender, EventArgs e)
        {
            if (runningLock)
                return;
            runningLock = true;
            testManager.PrevSetpointStep();
            runningLock = false;
        }

        /// <summary>
        /// Switches between chart and table. The clear button and setpoint label are shown only
        /// with the chart.
        /// </summary>
        private void btnView_Tapped(object sender, EventArgs e)
        {
            switch(currentMode)
            {
                case ViewMode.Curve:
                    currentMode = ViewMode.Table;
                    this.ucTableView.Visible = true;
                    this.logChartRef.Visible = false;
                    this.btnClear.Visible = false;
                    lblSetpoint.Visible = false;
                    this.btnView.Image = ImagesManager.GraphicView;
                    break;
                case ViewMode.Table:
                    currentMode = ViewMode.Curve;
                    this.ucTableView.Visible = false;
                    this.logChartRef.Visible = true;
                    this.btnClear.Visible = true;
                    lblSetpoint.Visible = true;
                    this.btnView.Image = ImagesManager.TableView;
                    break;
            }
        }

        private void btnAccept_Tapped(object sender, EventArgs e)
        {
            if(runningLock)
                return;
            runningLock = true;
            // After confirmation, it forces the switch to test reading, but only if the run is
            // still in RefReading when the user answers.
            if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgForce"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (testManager.Progress == RunningProgress.RefReading)
                {
                    testManager.StartTestReading();
                }
            }
            runningLock = false;
        }
        /// <summary>
        /// Does the same as ResetLogChart, but only after confirmation, and without changing the
        /// timers or the run.
        /// </summary>
        private void btnClear_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskChartClear"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                collectorRef1.Clear();
                collectorRef2.Clear();

                _count = 0;
                RefreshChart();
            }
        }

        /// <summary>
        /// Get Single Channel Text
        /// </summary>
        public string GetUnitText( RunningRefChannel FuncChannel, LANTAFEN.UI.Base.PrimaryDisplay MainDisplay)
        {
            // Temperature display returns the channel's UnitText. PV display returns the SV unit
            // when SV exists, otherwise the trimmed-variable unit of an electrical reference
            // channel. A null channel, any other display, or a channel with no SV that is not
            // electrical gives an empty string.
            if (FuncChannel != null)
            {
                switch (MainDisplay)
                {
                    case LANTAFEN.UI.Base.PrimaryDisplay.Temperature:
                        return FuncChannel.UnitText;

                    case LANTAFEN.UI.Base.PrimaryDisplay.PV:
                        {
                            if (FuncChannel.SV != null)
                                return FuncChannel.SV.UnitName;
                            if (FuncChannel is RunningRefElecChannel)
                            {
                                return ((FuncChannel as RunningRefElecChannel).RunningChannel.InternalChannel).SensorTrimmedVar.UnitName;
                            }
                        }
                        break;
                }
            }
            return string.Empty;
        }
 #endregion


    }
}
