/*
 * Full-screen form that runs a sensor test through a SprtRunningManager: starting and stopping the
 * run, stepping between setpoints, forcing the switch from reference to test reading, and showing
 * the reference channel as a live chart or a table. A System.Threading.Timer samples the reference
 * channel into collectorRef1, using the running tick counter _count as the X value. A Windows
 * Forms timer redraws the chart each second from the collector's statistics and display points.
 * Manager events for progress and setpoint index drive button visibility and the setpoint label on
 * the UI thread. The constructor builds the children with the collector timer disabled, Load hooks
 * the status bar and events, a start arms both timers, and Closing unhooks everything and disposes
 * the timers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Resources;
using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows;
using LANTAFEN.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
 
namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    public class SensorSPRTTestForm : ucForm
    {
        private ucToolBar toolBar;
        
        /// <summary>
        /// Created here rather than in InitializeComponent because it is not placed on this form;
        /// Load parents it to the shared status bar and Closing detaches and disposes it.
        /// </summary>
        private ucToolButton btnExit = new ucToolButton();
        private ucToolButton btnNextPoint;
        private ucToolButton btnAccept;
        private ucToolButton btnPrevPoint;
        private ucToolButton btnRestart = new ucToolButton();
        private ucToolButton btnView;

        /// <summary>
        /// Occupies the same area of pnlCurve as logChartRef; btnView_Tapped makes exactly one of
        /// the two visible.
        /// </summary>
        private ucTestTableView ucTableView = new ucTestTableView(); // 表格视图

       private ucMonitorChannel ucChannels = null;
       private ucPanel pnlCurve;      


        /// <summary>
        /// Tracks which of the chart or the table is showing, so btnView_Tapped knows which way to
        /// toggle.
        /// </summary>
        private ViewMode currentMode = ViewMode.Curve;

        private ucLogChart logChartRef;

        private TemperatureUnit sysUnit = TemperatureUnit.C;
        private Unit elecRefUnit = ElectricUnit.ohm;
        private Unit elecTestUnit = ElectricUnit.ohm;

        /// <summary>
        /// Counts collector ticks since the last reset; each point's X value is this count, and
        /// GetXAxis derives the visible window from it.
        /// </summary>
        private int _count = 0;

        /// <summary>
        /// Holds the reference channel samples that the chart line and the Y-axis statistics are
        /// built from; cleared by ResetLogChart and btnClear_Tapped.
        /// </summary>
        private DataCollector collectorRef1 = new DataCollector();

        /// <summary>
        /// 标准器曲线名字
        /// </summary>
        private string _ref1LineName = "Ref-1";
        /// <summary>
        /// 标准器曲线颜色
        /// </summary>
        private Color _ref1LineColor = Color.FromArgb(0, 128, 255);

        ucToolButton btnClear;

        /// <summary>
        /// Created disabled in the constructor; Change(2500, 1000) starts sampling and Change(0,
        /// -1) stops it.
        /// </summary>
        private System.Threading.Timer _dataCollectTimer;
        /// <summary>
        /// Redraws the chart on the UI thread once its Interval of 1000 ms elapses and Enabled is
        /// true.
        /// </summary>
        private System.Windows.Forms.Timer _flushChartTimer;

        ucLabel lblSetpoint = new ucLabel();

        private IContainer components = null;

        //----------------------------------------------试验管理器-------------------
        private SprtRunningManager testManager = null;
        /// <summary>
        /// Setpoint list handed in by the caller, passed on to the table view both at construction
        /// and on Load.
        /// </summary>
        private readonly List<RunningSetpointInfo> runTestPoints = new List<RunningSetpointInfo>();
        /// <summary>
        /// 加锁
        /// </summary>
        private bool runningLock = false;
        //-----------------------------------------------------------------------------

        protected override void Dispose(bool disposing)
        {
            // Only designer components are disposed here; the timers and event subscriptions are
            // released in SensorSPRTTestForm_Closing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.btnView = new ucToolButton();
            this.btnAccept = new ucToolButton();
            this.btnNextPoint = new ucToolButton();
            this.btnPrevPoint = new ucToolButton();
            this.pnlCurve = new ucPanel();
            this.btnClear = new ucToolButton();
            this.logChartRef = new ucLogChart();
            this.toolBar.SuspendLayout();
            this.pnlCurve.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnView);
            this.toolBar.Controls.Add(this.btnAccept);
            this.toolBar.Controls.Add(this.btnNextPoint);
            this.toolBar.Controls.Add(this.btnPrevPoint);
            this.toolBar.Location = new Point(1160, 80);
            this.toolBar.Name = "toolBar";
            this.toolBar.Style = ToolBarStyle.RightBottom;
            // 
            // btnView
            // 
            this.btnView.IsDownBorder = true;
            this.btnView.Location = new Point(10, 35);
            this.btnView.Name = "btnView";
            this.btnView.Size = new Size(100, 100);
            this.btnView.TabIndex = 6;
            this.btnView.TransParent = true;
            this.btnView.Tapped += new EventHandler(this.btnView_Tapped);
            // 
            // btnAccept
            // 
            this.btnAccept.IsUpBorder = true;
            this.btnAccept.Location = new Point(10, 510);
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.Size = new Size(100, 100);
            this.btnAccept.TabIndex = 4;
            this.btnAccept.TransParent = true;
            this.btnAccept.Tapped += new EventHandler(this.btnAccept_Tapped);
            // 
            // btnNextPoint
            // 
            this.btnNextPoint.IsUpBorder = true;
            this.btnNextPoint.Location = new Point(10, 410);
            this.btnNextPoint.Name = "btnNextPoint";
            this.btnNextPoint.Size = new Size(100, 100);
            this.btnNextPoint.TabIndex = 3;
            this.btnNextPoint.TransParent = true;
            this.btnNextPoint.Tapped += new EventHandler(this.btnNextPoint_Tapped);
            // 
            // btnPrevPoint
            // 
            this.btnPrevPoint.IsUpBorder = true;
            this.btnPrevPoint.Location = new Point(10, 310);
            this.btnPrevPoint.Name = "btnPrevPoint";
            this.btnPrevPoint.Size = new Size(100, 100);
            this.btnPrevPoint.TabIndex = 3;
            this.btnPrevPoint.TransParent = true;
            this.btnPrevPoint.Tapped += new EventHandler(this.btnPrevPoint_Tapped);
            // 
            // pnlCurve
            // 
            this.pnlCurve.AutoScroll = true;
            this.pnlCurve.Controls.Add(this.btnClear);
            this.pnlCurve.Controls.Add(this.logChartRef);
            this.pnlCurve.Location = new Point(0, 80);
            this.pnlCurve.Name = "pnlCurve";
            this.pnlCurve.Size = new Size(1160, 720);
            // 
            // btnClear
            // 
            this.btnClear.IsDownBorder = true;
            this.btnClear.IsUpBorder = true;
            this.btnClear.Location = new Point(1065, 245);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new Size(80, 80);
            this.btnClear.TabIndex = 1;
            this.btnClear.TransParent = true;
            this.btnClear.Tapped += new EventHandler(this.btnClear_Tapped);
            // 
            // logChartRef
            // 
            this.logChartRef.BottomBorder = true;
            this.logChartRef.Location = new Point(0, 220);
            this.logChartRef.Name = "logChartRef";
            this.logChartRef.Size = new Size(1060, 500);
            this.logChartRef.TabIndex = 0;
            // 
            // SensorSPRTTestForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pnlCurve);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SensorSPRTTestForm";
            this.Text = "SensorSPRTTestForm";
            this.Load += new EventHandler(this.SensorSPRTTestForm_Load);
            this.Closing += new CancelEventHandler(this.SensorSPRTTestForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.pnlCurve.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Requires runManager's current setpoint to have at least one reference channel and the
        /// task config to have at least one test channel, because both are indexed at [0] below.
        /// </summary>
        public SensorSPRTTestForm(SprtRunningManager runManager, List<RunningSetpointInfo> testPoints)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

            base.SuspendLayout();
            this.currentMode = ViewMode.Curve;
            this.pnlCurve.Visible = true;
            this.ucTableView.Visible = false; // 默认隐藏表格
            this.logChartRef.Visible = true;
            this.btnView.Image = ImagesManager.TableView;

            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            this.testManager = runManager;
            this.runTestPoints = testPoints;

            // The electrical units come from the first reference channel of the current setpoint
            // and from the first configured test channel.
            elecRefUnit = testManager.TaskInfo.Config.GetSetpointRefChannels(runManager.CurrentSetpoint.SetpointInfo.Index)[0].GetElecUnit();
            elecTestUnit = testManager.TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ToArray()[0].GetElecUnit();

            btnExit.Size = new Size(100, 78);
            btnExit.Location = new Point(1175, 0);
            btnExit.IsLeftBorder = true;
            btnExit.Image = ImagesManager.Back;
            btnExit.TransParent = true;
            btnExit.Tapped += new EventHandler(Cancel_Tapped);

            // DialogResult.None keeps the start/stop button from closing the form, so its Tapped
            // handler only changes the run state.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(OnTestStartTapped);
            toolBar.BottomButton.Image = ImagesManager.Start;
            btnNextPoint.Image = ImagesManager.NextPoint;
            btnPrevPoint.Image = ImagesManager.PrevPoint;
            btnAccept.Image = ImagesManager.Fetch; // 标准器切换到负载器
            btnAccept.Visible = false;

            btnNextPoint.Visible = false;
            btnPrevPoint.Visible = false;

            // 表格视图
            this.ucTableView.Size = new Size(1160, 500);
            this.ucTableView.Location = new Point(0, 220);
            // The table is filled from the manager and the setpoint list before ILoad; Load later
            // refreshes it with the manager's current test data.
            this.ucTableView.InitializeTables(testManager, testPoints);
            this.ucTableView.Parent = pnlCurve;
            this.ucTableView.ILoad();

            this.ucChannels = new ucMonitorChannel();
            this.ucChannels.Location = new Point(0, 0);
            this.ucChannels.Size = new Size(1160, 219);
            // The monitor strip fills the top 219 pixels of pnlCurve, above the chart and table
            // that start at Y 220.
            this.ucChannels.InitializeChannels(testManager);
            this.ucChannels.RegisterEvents(true);
            this.ucChannels.Parent = pnlCurve;

            RefreshChart();

            // Disposing any existing timer first leaves the field null, so a timer is never
            // replaced without being released.
            DataTimerDispose();
            // A due time and period of -1 create the timer disabled; it only runs after a start
            // calls Change.
            _dataCollectTimer = new System.Threading.Timer(new System.Threading.TimerCallback(dataCollectTimer_Tick), null, -1, -1);

            FlushTimerDispose();
            _flushChartTimer = new System.Windows.Forms.Timer();
            _flushChartTimer.Tick += new EventHandler(flushChartTimer_Tick);
            _flushChartTimer.Interval = 1000;

            lblSetpoint.Size = new Size(300, 40);
            lblSetpoint.Location = new Point(150, 230);
            lblSetpoint.Parent = pnlCurve;
            lblSetpoint.BringToFront();
            lblSetpoint.Transparent = true;
            lblSetpoint.ForeColor = Color.FromArgb(0, 176, 0);
            lblSetpoint.Text = StringsManager.GetString("LANTAFEN_Setpoint") +
                        ":" + string.Empty;

            this.btnClear.Image = ImagesManager.Restore;
            btnRestart.IsUpBorder = true;
            // Shares the position of btnAccept on the toolbar; the progress handler never shows
            // both at once, since btnRestart appears only on Complete.
            btnRestart.Location = new Point(10,510);
            btnRestart.Name = "btnRestart";
            btnRestart.Size = new Size(100, 100);
          
            btnRestart.TransParent = true;
            btnRestart.Tapped += new System.EventHandler(btnRestart_Tapped);
            btnRestart.Visible = false;
            btnRestart.Parent = toolBar;
            btnRestart.Image = ImagesManager.Restart;
            base.ResumeLayout(false);

        }


        /// <summary>
        /// Restarts after a completed run: pending results are auto-saved first so the new run does
        /// not replace unsaved data, then the chart resets and both timers start.
        /// </summary>
        private void btnRestart_Tapped(object sender,EventArgs e)
        {
            CheckAutoSave();
            if (testManager.Start())
            {
                ResetLogChart();
                this._flushChartTimer.Enabled = true;
                // The first sample is taken 2.5 s after start and every 1 s after that.
                this._dataCollectTimer.Change(2500, 1000);

                this._flushChartTimer.Enabled = true;
            }
            else
            {
                IMessageBox.Show("Start failed!", StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
  
            }
        }

        /// <summary>
        /// Resets the chart to its initial axes: time from 0 to 30*60 counts, which matches the
        /// first window GetXAxis returns, and a 0 to 100 Y range that the next flush replaces.
        /// </summary>
        private void RefreshChart()
        {
            logChartRef.Clear();

            logChartRef.Margins = new Margin(110, 65, 50, 45);


            logChartRef.XAxis = new DAxis("Time", logChartRef.GridArea.Width, 10, 0, 30 * 60, 1);
            logChartRef.YAxisLeft = new DAxis(sysUnit.Name, logChartRef.GridArea.Height, 5, 0, 100, 3);
        }

        /// <summary>
        /// 重置图
        /// </summary>
        public void ResetLogChart()
        {
            // Clearing the samples and zeroing _count together keeps new points starting at X 0 on
            // a fresh axis.
            collectorRef1.Clear();
            _count = 0;
            RefreshChart();
        }
        /// <summary>
        /// Runs once per second while enabled, and is also called directly when the display type
        /// changes; it rescales both axes and then redraws the reference line.
        /// </summary>
        private void flushChartTimer_Tick(object sender, EventArgs e)
        {
            UIHelper.UIThreadSafe(this, delegate
                {
                    int start = 0, end = 30 * 60;
                    // For example, _count 2000 gives the window 0 to 3600.
                    GetXAxis(_count, out start, out end);
                    this.logChartRef.UpdateXAxis(start, end);

                    double minVal;
                    double maxVal;
                    double minChamber;
                    double maxChamber;
                    double sum;
                    collectorRef1.GetStatistics(out minVal, out maxVal, out minChamber, out maxChamber, out sum);

                    double lowVal, upVal;
                    // Derives the left Y-axis limits from the collector's sample statistics.
                    GetYAxis(maxVal, minVal, out lowVal, out upVal);
                    logChartRef.UpdateLeftYAxis(lowVal, upVal);

                    // 标准
                    logChartRef.AddOrUpdateLine(_ref1LineName, _ref1LineColor, 2, collectorRef1.GetDisplayPoints(), true);
                    logChartRef.Refresh();
                });
         }

        /// <summary>
        /// 数据收集
        /// </summary>
        /// <param name="sender"></param>
        private void dataCollectTimer_Tick(object sender)
        {
            // A sample is stored only when the channel is enabled and has a PV that is not NaN;
            // otherwise no point is added for that tick.
            if (testManager.ReferenceChannel.Enabled && testManager.ReferenceChannel.PV != null && !double.IsNaN(testManager.ReferenceChannel.PV.Value))
            {
                // Each point is keyed by the tick count and holds PVTemperature converted from
                // Celsius to the system unit, along with SV and TV.
                collectorRef1.AddPoint(new CollectorCell(_count, sysUnit.ConvertFromCelsius(testManager.ReferenceChannel.PVTemperature), testManager.ReferenceChannel.SV, testManager.ReferenceChannel.TV));
            }
            // Incremented even when no point was added, so a gap in readings leaves a gap on the
            // time axis instead of shifting later points left.
            _count++;
        }

        /// <summary>
        /// 释放图表定时器
        /// </summary>
        private void FlushTimerDispose()
        {
            // Exceptions from Dispose are swallowed, and the field is nulled in finally, so
            // calling this twice is harmless.
            try
            {
                if (_flushChartTimer != null)
                {
                    _flushChartTimer.Dispose();
                }
            }
            catch { }
            finally
            {
                _flushChartTimer = null;
            }
        }

        /// <summary>
        /// 释放数据定时器
        /// </summary>
        private void DataTimerDispose()
        {
            // Mirrors FlushTimerDispose for the sampling timer; the constructor and Closing both
            // rely on it leaving the field null.
            try
            {
                if (_dataCollectTimer != null)
                {
                    _dataCollectTimer.Dispose();
                }
            }
            catch { }
            finally
            {
                _dataCollectTimer = null;
            }
        }

        /// <summary>
        /// Chooses the visible X window in steps of 1800 counts. Below 7200 the window starts at 0
        /// and grows to the next multiple of 1800. From 7200 on, it becomes a 7200-wide window that
        /// slides forward by 1800. For example, count 7200 gives 1800 to 9000, and count 9000 gives
        /// 3600 to 10800.
        /// </summary>
        private void GetXAxis(int count, out int start, out int end)
        {
            start = 0;
            end = 30 * 60;

            if (count < 120 * 60)
            {
                start = 0;
                end = (count / (30 * 60) + 1) * 30 * 60;
            }
            else
            {
                int tempCount = count - 120 * 60;
                start = (tempCount / (30 * 60) + 1) * (30 * 60);
                end = 120 * 60 + start;
            }
        }

        /// <summary>
        /// Pads the range by a sixth of its width, but by at least RangeSpan * 0.00001 so a flat
        /// signal still gets a non-zero range. For example, ref1Min 20 and ref1Max 26 give a span
        /// of 1, so the axis runs from 19 to 27.
        /// </summary>
        private void GetYAxis(double ref1Min, double ref1Max,
            out double low, out double up)
        {
            low = 0;
            up = 100;

            double span = Math.Max((ref1Max - ref1Min) / 6, testManager.ReferenceChannel.RangeSpan * 0.00001);
            double max, min;
            max = up = ref1Max + span;
            min = low = ref1Min - span;
             
           // In the ErrorBand style the raw limits are used with no padding. A range narrower than
           // 0.00002 is widened to 0.00001 on each side of its middle; for example, 25 and 25
           // become 24.99999 and 25.00001.
           if (logChartRef.Style == LogStyle.ErrorBand)
            {
                max = ref1Max;
                min = ref1Min;

                low = min;
                up = max;

                if (Math.Abs(up - low) < 0.00002)
                {
                    double middle = (up + low) / 2;

                    low = middle - 0.00001;
                    up = middle + 0.00001;
                }
            }
        }

        /// <summary>
        /// Moves the exit button onto the shared status bar and removes its settings button while
        /// this form is open, then subscribes to manager and screen-lock events.
        /// </summary>
        private void SensorSPRTTestForm_Load(object sender, EventArgs e)
        {
            btnExit.Parent = LANTAFEN.UI.Base.ucStatusBar.Entity;
            LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Parent = null;
            LANTAFEN.UI.Base.ucStatusBar.Entity.btnSettings.Visible = false;
            this.RegisterEvents(true);

            ScreenLocker.Entity.OnScreenLockChanged += new OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);

            this.ucTableView.RefreshCurrentData(testManager.TestData, runTestPoints);
        }

        /// <summary>
        /// Undoes everything Load and the constructor attached: channel and manager events, the
        /// status bar button, the table view, both timers and the screen-lock handler.
        /// </summary>
        private void SensorSPRTTestForm_Closing(object sender, CancelEventArgs e)
        {
            this.ucChannels.RegisterEvents(false);


            btnExit.Parent = null;
            btnExit.Dispose();
            this.ucTableView.UnLoad();
            this.RegisterEvents(false);

            FlushTimerDispose();
            DataTimerDispose();


            ScreenLocker.Entity.OnScreenLockChanged -= new OnScreenLockChangedEventHandler(Entity_OnScreenLockChanged);
        }

        /// <summary>
        /// Locks or unlocks every control of this form to follow the global screen lock, and swaps
        /// the status bar lock image to match.
        /// </summary>
        void Entity_OnScreenLockChanged(bool locked)
        {
            UIHelper.UIThread(this, delegate()
            {
                LANTAFEN.Windows.Utils.LockControls(this, locked);

                LANTAFEN.UI.Base.ucStatusBar.Entity.btnLock.Locked = false; // 解决问题：点击锁图片闪烁问题
                LANTAFEN.UI.Base.ucStatusBar.Entity.btnLock.Image = !locked ? ImagesManager.MainScreen_Lock : ImagesManager.MainScreen_UnLock;
            });
        }

        #region 点击事件
        /// <summary>
        /// 注册标准器和试验器的回调
        /// </summary>
        /// <param name="value"></param>
        private void RegisterEvents(bool value)
        {
            // Each handler is removed before it is added, so calling RegisterEvents(true) more
            // than once never subscribes a handler twice.
            if (value)
            {
                if ((this.testManager != null))
                {
                    this.testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    this.testManager.OnRunningProgressChanged += new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);

                    this.testManager.OnRunningIndexChanged -= new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);
                    this.testManager.OnRunningIndexChanged += new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);

                }

                ucChannels.OnUcRefChannelPrimaryDisplayChanged -= new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);
                ucChannels.OnUcRefChannelPrimaryDisplayChanged += new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);

            }
            else
            {
                if ((this.testManager != null))
                {
                    this.testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(Entity_OnRunningProgressChanged);
                    this.testManager.OnRunningIndexChanged -= new OnRunningIndexChangedEventHandler(Entity_OnRunningIndexChanged);
                }

                ucChannels.OnUcRefChannelPrimaryDisplayChanged -= new OnUcChannelPrimaryDisplayChangedEventHandler(ucChannels_OnUcRefChannelPrimaryDisplayChanged);
            }
        }


        /// <summary>
        /// Updates the setpoint label when the manager moves to another setpoint, repeat or trip;
        /// the setpoint is converted from Celsius to the system unit and formatted with 4 digits.
        /// </summary>
        private void Entity_OnRunningIndexChanged(int currentSetpointIndex, int currentRepeat, int tripIndex)
        {
            UIHelper.UIThread(this, delegate()
             {
                 RunningSetpointInfo info = testManager.CurrentSetpoint;
                 if (info != null)
                 {
                     lblSetpoint.Text = StringsManager.GetString("LANTAFEN_Setpoint") +
                       ":" + TextConverter.Format(sysUnit.ConvertFromCelsius(testManager.CurrentSetpoint.Setpoint), 4, false) + sysUnit.Name;
                 }
             }, delegate
             {
                 // The second delegate passed to UIHelper.UIThread unregisters this form's manager
                 // and channel events.
                 this.RegisterEvents(false);
             });
        }

        /// <summary>
        /// Maps each run state to the toolbar layout and timer state. Stop and Complete both stop
        /// sampling and redraw; only Complete offers Restart and hides the start button. Both
        /// reading states show Stop and the step buttons.
        /// </summary>
        private void Entity_OnRunningProgressChanged(RunningProgress progress)
        {
            UIHelper.UIThread(this, delegate()
             {
                 #region XXX
                 this.toolBar.BottomButton.Visible = true; // 启动按钮显示
                 switch (progress)
                 {
                     case RunningProgress.Stop:
                         this.toolBar.BottomButton.Image = ImagesManager.Start; // 切换成开始图片
                         this.btnNextPoint.Visible = false; // 下一点和前一点按键隐藏
                         this.btnPrevPoint.Visible = false;
                         this.btnAccept.Visible = false;
                         this.btnRestart.Visible = false;
                         this._flushChartTimer.Enabled = false;
                         // Due time 0 with period -1 fires the sampling callback once more
                         // immediately and then stops it.
                         this._dataCollectTimer.Change(0, -1);
                         break;
                     case RunningProgress.Complete:
                         this.toolBar.BottomButton.Image = ImagesManager.Start; // 切换成开始图片
                         this.btnNextPoint.Visible = false; // 下一点和前一点按键隐藏
                         this.btnPrevPoint.Visible = false;
                         this.btnAccept.Visible = false;
                         this.btnRestart.Visible = true;
                         this.toolBar.BottomButton.Visible = false; // 启动按钮隐藏
                         this._flushChartTimer.Enabled = false;
                         this._dataCollectTimer.Change(0, -1);
                         
                         LANTAFEN.UI.Components.IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Msg_ScanComplete"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                         break;

                     // RefReading deliberately falls through into TestReading; the two differ only
                     // in whether btnAccept is shown.
                     case RunningProgress.RefReading:

                     case RunningProgress.TestReading:

                         this.toolBar.BottomButton.Image = ImagesManager.Stop; // 切换成停止
                         this.btnNextPoint.Visible = true; // 下一点和前一点按键显示
                         this.btnPrevPoint.Visible = true;
                         this.btnRestart.Visible = false;
                         if (progress == RunningProgress.RefReading)
                         {
                             this.btnAccept.Visible = true; // 接受按键强制显示
                         }
                         else
                         {
                             this.btnAccept.Visible = false;
                         }
                        if (testManager.CurrentSetpoint != null)
                        {
                            lblSetpoint.Text = StringsManager.GetString("LANTAFEN_Setpoint") +
                        ":" + TextConverter.Format(sysUnit.ConvertFromCelsius(testManager.CurrentSetpoint.Setpoint), 4, false) + sysUnit.Name;
                        }
                         break;
                 }
                  #endregion
             }, delegate
             {
                 this.RegisterEvents(false);
             });
        }

        /// <summary>
        /// When the reference channel's primary display type changes, the collector switches to the
        /// same display value and the axis title takes the channel's unit text; the chart is
        /// redrawn at once instead of waiting for the next timer tick.
        /// </summary>
        private void ucChannels_OnUcRefChannelPrimaryDisplayChanged(PrimaryDisplay display)
        {
            UIHelper.UIThread(this, delegate()
            {
                this.collectorRef1.DisplayValue = display;

                this.logChartRef.btnYAxisLeftTitle.Text = ucChannels.ucRef1.GetUnitText();

                flushChartTimer_Tick(this, new EventArgs());
            });
        }
        /// <summary>
        /// Exit path: stop the run, auto-save if needed, dispose the manager and then unhook its
        /// events, before setting DialogResult to Cancel.
        /// </summary>
        private void Cancel_Tapped(object sender, EventArgs e)
        {
            testManager.CompareStop();

            // 判断是否自动保存
            this.CheckAutoSave();

            testManager.Dispose();

            // 解除注册事件
            RegisterEvents(false);
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Saves only when the manager reports unsaved data, the data check passes and the config
        /// enables auto-save; IsSaved is then set so later calls do nothing.
        /// </summary>
        private void CheckAutoSave()
        {
            if (!testManager.IsSaved) // 没有被保存过
            {
                if (testManager.CheckTestData() && testManager.TaskInfo.Config.IsAutoSave)
                {

                    if (testManager.ResultSave(null, true, false))
                    {
                        // The message shows a record name joined with '_' in which each variable
                        // field is preceded by its length. For example, test name "T1" and creator
                        // "op" give type_2_T1_2_op_19_ followed by the 19-character timestamp.
                        string saveID = testManager.TaskInfo.Config.LastUpdateTime.ToString("yyyy-MM-dd-HH-mm-ss");
                        List<string> ids = new List<string>();
                        ids.Add(this.testManager.TaskInfo.Config.TestChannelInfoConfig.TestType.ToString());
                        ids.Add(this.testManager.TaskInfo.Config.TestName.Length.ToString());
                        ids.Add(this.testManager.TaskInfo.Config.TestName);
                        ids.Add(this.testManager.TaskInfo.Config.Creator.Length.ToString());
                        ids.Add(this.testManager.TaskInfo.Config.Creator);
                        ids.Add(saveID.Length.ToString());
                        ids.Add(saveID);
                        string saveName = string.Join(Convert.ToString('_'), ids.ToArray()); ;

                        IMessageBox.Show(string.Format(StringsManager.GetString("LANTAFEN_Scan_RecordSuccessedLocal"), saveName)
    , StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
    MessageBoxButtons.OK, MessageBoxIcon.Hand);

                        testManager.IsSaved = true;
                    }
                }
            }
        }

        /// <summary>
        /// The single start/stop button: in Stop it starts a run and arms the chart, during either
        /// reading state it asks for confirmation before stopping, and in Complete it does nothing.
        /// </summary>
        private void OnTestStartTapped(object sender, EventArgs e)
        {
            // runningLock makes this and the other guarded handlers return at once while one of
            // them is still running, for instance while its confirmation box is open.
            if (runningLock) return;
            runningLock = true;
            switch (testManager.Progress)
             {
                case RunningProgress.Stop:
                    if (testManager.Start())
                    {
                        ResetLogChart();
                        this._flushChartTimer.Enabled = true;
                        this._dataCollectTimer.Change(2500,1000);

                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgStartScanFailed"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                                   MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        
                    }
                    break;
                case RunningProgress.Complete:
                    break;
                case RunningProgress.RefReading:
                
                case RunningProgress.TestReading:
                   if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskToStop"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                    == DialogResult.Yes)
                    {
                        
                        testManager.CompareStop();
                        
                        this._flushChartTimer.Enabled = false;
                        this._dataCollectTimer.Change(0, -1);
                        
                    }
                    break;
            }
             runningLock = false;
        }
       
        /// <summary>
        /// Step handlers forward to the manager; the new setpoint then reaches the label through
        /// Entity_OnRunningIndexChanged.
        /// </summary>
        private void btnNextPoint_Tapped(object sender, EventArgs e)
        {
            if (runningLock) return;
            runningLock = true;
            testManager.NextSetpointStep();
            runningLock = false;
        }

        private void btnPrevPoint_Tapped(object sender, EventArgs e)
        {
            if (runningLock) return;
            runningLock = true;
            testManager.PrevSetpointStep();
            runningLock = false;
        }

        /// <summary>
        /// Toggles between chart and table; the clear button and setpoint label belong to the chart
        /// view and are hidden with it.
        /// </summary>
        private void btnView_Tapped(object sender, EventArgs e)
        {
            switch (currentMode)
            {
                case ViewMode.Curve:
                    this.currentMode = ViewMode.Table;
                    this.ucTableView.Visible = true;
                    this.logChartRef.Visible = false;
                    btnClear.Visible = false;
                    lblSetpoint.Visible = false;
                    this.btnView.Image = ImagesManager.GraphicView;
                    break;
                case ViewMode.Table:
                    this.currentMode = ViewMode.Curve;
                    this.ucTableView.Visible = false;
                    this.logChartRef.Visible = true;
                    btnClear.Visible = true;
                    lblSetpoint.Visible = true;
                    this.btnView.Image = ImagesManager.TableView;
                    break;
            }
        }

        /// <summary>
        /// 强制输出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAccept_Tapped(object sender, EventArgs e)
        {
            if (runningLock) return;
            runningLock = true;
          if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgForce"),
             StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
             MessageBoxButtons.YesNo, MessageBoxIcon.Question)
         == DialogResult.Yes)
            {
                // Progress is checked again after the dialog closes, so the switch to test reading
                // happens only if the run is still reading the reference.
                if (testManager.Progress == RunningProgress.RefReading)
                {
                    testManager.StartTestReading();
                }
            } 
            runningLock = false;
        }


        /// <summary>
        /// Does the same reset as ResetLogChart, but only after the user confirms; the run and its
        /// timers keep going.
        /// </summary>
        private void btnClear_Tapped(object sender, EventArgs e)
        {
            
            if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskChartClear"),
             StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
             MessageBoxButtons.YesNo, MessageBoxIcon.Question)
         == DialogResult.Yes)
            {
            collectorRef1.Clear();
            _count = 0;
            RefreshChart();
         }
        }
        #endregion
    }
}
