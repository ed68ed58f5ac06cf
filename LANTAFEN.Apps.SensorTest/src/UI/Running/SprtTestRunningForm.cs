/*
 * Runs one SPRT fixed-point reading for a single unit under test in a full-screen WinForms form.
 * It shows live channel values and a resistance chart, plus a table of every setpoint with its
 * reference temperature and resistance, and lets the operator enter the reference temperature and
 * start the reading. The constructor builds controls and timers. Load starts the fixed test
 * through the running manager, starts the timers and subscribes to events, and Closing tears all
 * of that down and stops the manager. Manager events are marshalled to the UI thread to update
 * table cells, progress labels and counters. A pool-thread timer samples Ref1 into a DataCollector
 * that a forms timer redraws each second, and both share the _count tick counter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using SelreFen.Protocols;
using SelreFen.Formulae;
using SelreFen.OS;
using SelreFen.Application.Core;
using SelreFen.Conversion;

using LANTAFEN.ComputingLib;
using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;

using LANTAFEN.Module.Channels;
using LANTAFEN.TempControllers;

using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.UI.DataManager;
using LANTAFEN.UI.TempControllers;

using LANTAFEN.Windows;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{

    /// <summary>
    /// Closes with DialogResult.OK when the operator accepts a finished reading, and with Cancel
    /// from the exit button; either way the Closing handler stops the test manager.
    /// </summary>
    public class SPRTTestRunningForm : LANTAFEN.Windows.Forms.ucForm
    {
        #region Variables

        private LANTAFEN.UI.Components.ucToolBar toolBar;
        private LANTAFEN.Windows.Forms.ucToolButton btnViewMode;
        /// <summary>
        /// Created here rather than in InitializeComponent; Load moves it onto the global status
        /// bar and Closing detaches and disposes it.
        /// </summary>
        private LANTAFEN.Windows.Forms.ucToolButton btnExit = new ucToolButton();
        private LANTAFEN.Windows.Forms.ucPanel pnlMonitor;
        private LANTAFEN.Windows.Forms.ucLabel lblRefUnit;
        private LANTAFEN.Windows.Forms.ucTextBox txtRefTemp;
        private LANTAFEN.Windows.Forms.ucLabel lblInputMessage;
        private ucLogChart logChartUUT;
        /// <summary>
        /// Parented to the form in InitializeTable and kept hidden until btnViewMode switches to
        /// table mode.
        /// </summary>
        private LANTAFEN.Windows.Forms.ucTable table = new ucTable();
        private LANTAFEN.Windows.Forms.ucToolButton btnClear;
        private LANTAFEN.Windows.Forms.ucToolButton btnRoot2;

        /// <summary>
        /// Channel panel shown in pnlMonitor; its FuncChannel is re-pointed to
        /// testManager.ReferenceChannel after each test start or completion, so it always follows
        /// the channel the manager is currently reading.
        /// </summary>
        private ucRefChannel ucUUT = new ucRefChannel();
        /// <summary>
        /// The three readonly fields are set once in the constructor and identify the running
        /// manager, the setpoint being read and the unit under test for every handler below.
        /// </summary>
        private readonly LANTAFEN.Apps.SensorTest.ConfigNew.SetpointInfo currentSetpoint;
        private readonly TestChannelInfo testUUT;
        private readonly SprtRunningManager testManager = null;

        /// <summary>
        /// Toggled by btnViewMode_Tapped: Curve shows pnlMonitor, Table shows the setpoint table.
        /// </summary>
        private ViewMode currentMode = ViewMode.Curve;
        /// <summary>
        /// Created stopped (due time and period -1) in the constructor and started by Change(2500,
        /// 1000) in Load, so its callback runs on a thread-pool thread once a second.
        /// </summary>
        private System.Threading.Timer _dataCollectTimer;
        private System.Windows.Forms.Timer _flushChartTimer;
        /// <summary>
        /// Tick counter used both as the x coordinate of each chart point and as the input to
        /// GetXAxis; volatile because dataCollectTimer_Tick increments it on the pool thread while
        /// the UI thread reads it. btnClear_Tapped resets it to 0.
        /// </summary>
        private volatile int _count = 0;
        /// <summary>
        /// Holds the sampled points that flushChartTimer_Tick reads for statistics and display
        /// points; cleared by btnClear_Tapped.
        /// </summary>
        private DataCollector collector = new DataCollector();
        private string _ref1LineName = "Ref-1";
        private Color _ref1LineColor = Color.FromArgb(0, 128, 255);

        private ucLabel lblSetpoint = new ucLabel();
        private ucLabel lblReadingProgress = new ucLabel();
        private ucLabel lblTime = new ucLabel();

        /// <summary>
        /// Channel sampled by dataCollectTimer_Tick; its RangeSpan also sets the minimum Y-axis
        /// margin in GetYAxis.
        /// </summary>
        private FunctionChannel testChannel = FunctionManager.Entity.Ref1;
        /// <summary>
        /// Replaced in the constructor by the system setting; every displayed temperature is
        /// converted from Celsius into this unit.
        /// </summary>
        private TemperatureUnit sysUnit = TemperatureUnit.C;
        private readonly Color cellDefaultForeClr = ThemesManager.Theme.TableCellDafaultForeClr;
        private readonly Color cellActiveBackClr = ThemesManager.Theme.TableCellActivedBackClr;
        private readonly Color cellActiveForeClr = ThemesManager.Theme.TableCellActivedForeClr;
        /// <summary>
        /// Alternating row backgrounds chosen by setpoint position: even positions use DulBackClr,
        /// odd ones SingleBackClr.
        /// </summary>
        private readonly Color DulBackClr = Color.FromArgb(63, 63, 63);
        private readonly Color SingleBackClr = Color.FromArgb(38, 38, 38);
        private Font activedFont = new Font("Lucida Sans Unicode", 16F, FontStyle.Bold);
        private Font defaultFont = new Font("Lucida Sans Unicode", 16F, FontStyle.Regular);

        private readonly Color MessageClr = Color.FromArgb(0, 149, 67);
        /// <summary>
        /// True from a Fetch tap or a TestReading progress event until Stop, Complete or any other
        /// progress; it blocks btnRoot2_Tapped and decides whether an edited reference temperature
        /// is written to the test data.
        /// </summary>
        private bool startedFetch = false;
        /// <summary>
        /// Reference temperature in Celsius: starts as the setpoint, is replaced by any stored
        /// reference value, and is edited through txtRefTemp_Tapped.
        /// </summary>
        private double tempCelsiusReference = double.NaN;

        /// <summary>
        /// Table row numbers of the current setpoint's 1 mA row and √2 mA row, filled by
        /// InitializeTable; handlers pick one of them according to testManager.IsRoot2Test.
        /// </summary>
        private int currentRowIndex = 0;
        private int currentRootRowIndex = 1;
        /// <summary>
        /// Seconds left in the Waiting countdown shown in lblTime.
        /// </summary>
        private int countSecond = 0;
        /// <summary>
        /// Number of scans seen during Reading, shown in lblTime by ReadCountUp.
        /// </summary>
        private int countRead = 0;

        /// <summary>
        /// One-second countdown timer, enabled only while the reading progress is Waiting.
        /// </summary>
        private readonly System.Windows.Forms.Timer timerCountDown = new System.Windows.Forms.Timer();
        private System.ComponentModel.IContainer components = null;
        #endregion

        /// <summary>
        /// Builds the UI for one setpoint and one unit under test; the manager is used only to read
        /// configuration and stored data here, and no test is started until Load.
        /// </summary>
        public SPRTTestRunningForm(SprtRunningManager testManager, SetpointInfo setpoint, TestChannelInfo uut)
        {
            // Must run first because the rest of the constructor configures controls that it
            // creates.
            InitializeComponent();

            this.testManager = testManager;
            this.currentSetpoint = setpoint;
            this.testUUT = uut;

            this.sysUnit = SystemSettings.SystemTemperatureUnit;

            // Layout is suspended while many controls are moved and resized, and resumed without
            // an immediate layout pass at the end.
            this.SuspendLayout();

            currentMode = ViewMode.Curve;
            pnlMonitor.Visible = true;
            table.Visible = false;
            lblInputMessage.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgInputStandard");
            // The reference defaults to the setpoint; if stored reference data exists for this
            // unit and setpoint (reference flag true, √2 mA flag false), its first cell wins.
            // Example: setpoint 0.01 °C with a stored 0.0102 °C gives 0.0102.
            tempCelsiusReference = currentSetpoint.Setpoint;

            DataCollection mDataCollection = this.testManager.TestData.GetTestResult(testUUT.Id.ToString(), setpoint.Index, true, false);
            if (mDataCollection != null)
            {
                DataCell[] tempDc = mDataCollection.GetAllDataCell();
                if (tempDc != null && tempDc.Length > 0)
                {
                    tempCelsiusReference = tempDc[0].TempValueCelsius;
                }
            }

            // Shown with 4 decimals in the system unit; txtRefTemp_Tapped later replaces it with
            // the operator's entry.
            txtRefTemp.Text = sysUnit.ConvertFromCelsius(tempCelsiusReference).Format(4, false);
            lblInputMessage.Font = lblRefUnit.Font = new Font("Arial", 18, FontStyle.Bold);
            lblRefUnit.Text = sysUnit.Name;

            ucUUT.lblName.Text = "UUT";
            ucUUT.Location = new Point(565, 5);
            ucUUT.Size = new Size(570, 230);
            // Style index 2 matches the index passed to RefreshUcChannelOptions by the tap
            // handlers in the Reset region.
            ucMonitorChannel.SetUcChannelStyle(ucUUT, 2);
            ucUUT.Parent = this.pnlMonitor;
            // Tapping the temperature, raw resistance or ratio value switches the primary display
            // and the chart's plotted quantity.
            ucUUT.lbPV.Tapped += new EventHandler(lbPV_Tapped);
            ucUUT.lblOriginalValue.Tapped += new EventHandler(lblOriginalValue_Tapped);
            ucUUT.lbKRxdivRs.Tapped += new EventHandler(lbKRxdivRs_Tapped);
            ucUUT.RefreshChannelInfo();

            // The panel's own time label is placed under the original-value label and starts
            // empty.
            ucUUT.lblTime.Top = 200;
            ucUUT.lblTime.Size = new System.Drawing.Size(180, 30);
            ucUUT.lblTime.Left = ucUUT.lblOriginalValue.Left;
            ucUUT.lblTime.Visible = true;
            ucUUT.lblTime.Text = string.Empty;

            // Geometry and image only; its parent is assigned in Load because it lives on the
            // status bar, not on this form.
            this.btnExit.Size = new System.Drawing.Size(100, 78);
            this.btnExit.Location = new System.Drawing.Point(1175, 0);
            this.btnExit.IsLeftBorder = true;
            this.btnExit.Image = ImagesManager.Back;
            this.btnExit.TransParent = true;
            this.btnExit.Tapped += new EventHandler(Cancel_Tapped);


            this.btnViewMode.Image = ImagesManager.TableView;
            this.btnClear.Image = ImagesManager.Restore;

            InitializeTable();
            // DialogResult.None keeps the bottom toolbar button, used here as Fetch, from closing
            // the form when tapped.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Image = ImagesManager.Fetch;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);

            lblSetpoint.Size = new System.Drawing.Size(350, 40);
            lblSetpoint.Location = new System.Drawing.Point(160, 250);
            lblSetpoint.Parent = pnlMonitor;
            lblSetpoint.BringToFront();
            lblSetpoint.Transparent = true;
            lblSetpoint.ForeColor = Color.FromArgb(0, 176, 0);
            // Label reads "fixed point:value unit", with the setpoint converted to the system unit
            // at 4 decimals.
            lblSetpoint.Text = string.Format("{0}:{1}{2}", StringsManager.GetString("LANTAFEN_Apps_SensorTest_FixedPoint"),
                sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint).Format(4, false), sysUnit.Name);

            // Resets the chart axes before any data is collected.
            RefreshChart();
            //refresh timers
            DataTimerDispose();
            _dataCollectTimer = new System.Threading.Timer(new System.Threading.TimerCallback(dataCollectTimer_Tick), null, -1, -1);
            FlushTimerDispose();
            _flushChartTimer = new System.Windows.Forms.Timer();
            _flushChartTimer.Tick += new EventHandler(flushChartTimer_Tick);
            // Enabled in Load, so the chart starts redrawing only once the form is shown.
            _flushChartTimer.Interval = 1000;

            timerCountDown.Interval = 1000;
            timerCountDown.Tick += new EventHandler(timerCountDown_Tick);

            // Progress and time labels sit at the top-right corner of the UUT panel, 145 px in
            // from its right edge.
            LANTAFEN.Windows.Forms.ucUserControl ucChUnit = ucUUT;
            lblReadingProgress.Parent = ucChUnit;
            lblReadingProgress.Location = new System.Drawing.Point(ucChUnit.Width - 145, 5);
            lblReadingProgress.Size = new System.Drawing.Size(140, 30);
            // Puts the labels into the Waiting state, which also loads the countdown from the
            // configured sample interval and starts timerCountDown.
            Entity_OnReadingProgressChanged(ReadingProgress.Waiting);

            lblTime.Visible = false;
            lblTime.Parent = ucChUnit;
            lblTime.Location = new System.Drawing.Point(ucChUnit.Width - 145, 35);
            lblTime.Size = new System.Drawing.Size(140, 30);
            lblTime.Alignment = Alignment.MiddleRight;
            lblReadingProgress.Font = lblTime.Font = new Font("Arial", 14, FontStyle.Bold);
            lblReadingProgress.ForeColor = lblTime.ForeColor = MessageClr;

            // The √2 mA button starts in its disabled image. It is always visible with zero-power
            // enabled; with only self-heat enabled it shows just at the first RTP setpoint, and
            // otherwise it is hidden.
            btnRoot2.Image = LANTAFEN.Resources.ImagesManager.Root2Disable;
            if (this.testManager.SprtDutTestConfig.EnableZeroPower)
            {
                btnRoot2.Visible = true;
            }
            else if (this.testManager.SprtDutTestConfig.EnableSelfHeat)
            {
                btnRoot2.Visible = this.testManager.TaskInfo.Config.SetpointsInfo.IsFirstRtp(currentSetpoint);
            }
            else
            {
                btnRoot2.Visible = false;
            }

            this.ResumeLayout(false);
        }

        #region Private Methods

        #region UI
        /// <summary>
        /// Builds three columns (setpoint, reference temperature, UUT resistance) and one row per
        /// configured setpoint, plus a √2 mA row after any setpoint for which
        /// IsCurrentSetpointWithRoot2Data holds. Stored values fill the cells only when both
        /// reference and test collections exist and their first cells are non-null; otherwise the
        /// cells stay empty. The row whose loop position equals currentSetpoint.Index is
        /// highlighted and its number is kept for live updates.
        /// </summary>
        private void InitializeTable()
        {
            table.Location = new System.Drawing.Point(150, 85);
            table.Size = new System.Drawing.Size(800, 705);
            table.Parent = this;

            table.ColumnHeadAlwaysVisible = true;
            table.ColumnHeadHeight = 60;
            //Setpoint Unit (°C)	REF (°C)	W735 (Ω)	R100-13 (Ω)
            table.AddColumn(string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.ToString()), 300);
            table.AddColumn(string.Format("REF({0})", sysUnit.ToString()), 250);
            // The UUT column header puts the sensor name on the first line and its serial number
            // on the second.
            table.AddColumn(string.Format("{0} (Ω)\r\n{1}", this.testUUT.SensorName, this.testUUT.SensorSN), 250);

            int setpointindex = currentSetpoint.Index;

            for (int i = 0; i < testManager.TaskInfo.Config.SetpointsInfo.Count; i++)
            {
                string[] sts = new string[3];
                SetpointInfo mSetpointItem = testManager.TaskInfo.Config.SetpointsInfo.GetSetpoint(i);
                sts[0] = sysUnit.ConvertFromCelsius(mSetpointItem.Setpoint).Format(4, false);
                sts[1] = string.Empty;
                sts[2] = string.Empty;

                // The two lookups differ only in the reference flag: true returns the reference
                // temperature data, false the UUT resistance data, both for the 1 mA reading.
                DataCollection mRef1DataCollection = testManager.TestData.GetTestResult(testUUT.Id.ToString(), mSetpointItem.Index, true, false);
                DataCollection mTestDataCollection = testManager.TestData.GetTestResult(testUUT.Id.ToString(), mSetpointItem.Index, false, false);
                if (mRef1DataCollection != null && mTestDataCollection != null)
                {
                    DataCell[] tempDc = mTestDataCollection.GetAllDataCell();
                    DataCell[] tempRef1Dc = mRef1DataCollection.GetAllDataCell();

                    if (tempDc.Length > 0 && tempDc[0] != null && tempRef1Dc.Length > 0 && tempRef1Dc[0] != null)
                    {
                        // Stored values are shown at 6 decimals, against 4 for the setpoint
                        // column.
                        sts[1] = sysUnit.ConvertFromCelsius(tempRef1Dc[0].TempValueCelsius).Format(6, false);
                        sts[2] = tempDc[0].ElectricalValue.Format(6, false);
                    }
                }

                //设置温度
                if (i == setpointindex)
                {
                    TableRow newtr = table.AddRow(60, cellActiveForeClr, cellActiveBackClr, sts);
                    currentRowIndex = newtr.Number;
                }
                else
                {
                    // Colour is chosen from i, so a √2 mA row gets the same background as its 1 mA
                    // row. Example: i = 0 gives DulBackClr and i = 1 gives SingleBackClr for both
                    // rows.
                    table.AddRow(60, cellDefaultForeClr, i % 2 == 0 ? DulBackClr : SingleBackClr, sts);
                }

                if (testManager.SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(mSetpointItem, testManager.TaskInfo.Config.SetpointsInfo))
                {
                    string[] sts2 = new string[3];
                    sts2[0] = string.Format("{0}(√2mA)", sysUnit.ConvertFromCelsius(mSetpointItem.Setpoint).Format(4, false));
                    sts2[1] = string.Empty;
                    sts2[2] = string.Empty;

                    // The final true selects the √2 mA data set for the same unit and setpoint.
                    DataCollection mRef1Root2DataCollection = testManager.TestData.GetTestResult(testUUT.Id.ToString(), mSetpointItem.Index, true, true);
                    DataCollection mTestRoot2DataCollection = testManager.TestData.GetTestResult(testUUT.Id.ToString(), mSetpointItem.Index, false, true);
                    if (mRef1Root2DataCollection != null && mTestRoot2DataCollection != null)
                    {
                        DataCell[] tempDc = mTestRoot2DataCollection.GetAllDataCell();
                        DataCell[] tempRef1Dc = mRef1Root2DataCollection.GetAllDataCell();

                        if (tempDc.Length > 0 && tempDc[0] != null && tempRef1Dc.Length > 0 && tempRef1Dc[0] != null)
                        {
                            sts2[1] = sysUnit.ConvertFromCelsius(tempRef1Dc[0].TempValueCelsius).Format(6, false);
                            sts2[2] = tempDc[0].ElectricalValue.Format(6, false);
                        }
                    }

                    //设置温度
                    if (i == setpointindex)
                    {
                        TableRow newtr = table.AddRow(60, cellActiveForeClr, cellActiveBackClr, sts2);
                        // Stays at its initial value of 1 if the current setpoint has no √2 mA
                        // row.
                        currentRootRowIndex = newtr.Number;
                    }
                    else
                    {
                        table.AddRow(60, cellDefaultForeClr, i % 2 == 0 ? DulBackClr : SingleBackClr, sts2);
                    }
                }
            }
        }
        #endregion

        #region Event handle
        /// <summary>
        /// Fetch button. Ignored while a reading is already in progress. Otherwise it starts
        /// reading, then records the operator's reference temperature as a cell with NaN resistance
        /// at loop 0 under both the UUT id and the REF1 channel name, in the current 1 mA or √2 mA
        /// mode. It also writes the reference into the active row's REF column.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            if (testManager.Progress != RunningProgress.TestReading)
            {
                testManager.StartTestReading();
                startedFetch = true;
                TestChannelInfo[] ref1TestChs = testManager.SprtDutTestConfig.RefChannels.ToArray();
                //add initial reference channel point through testData here
                testManager.TestData.AddPoint(this.testUUT.Id.ToString(), currentSetpoint.Index, 0, true, new DataCell(double.NaN, tempCelsiusReference), true, testManager.IsRoot2Test);//NaN
                testManager.TestData.AddPoint(TestData.REF1CHANNEL_NAME, currentSetpoint.Index, 0, true, new DataCell(double.NaN, tempCelsiusReference), false, testManager.IsRoot2Test);//NaN

                this.table.SetCellText(testManager.IsRoot2Test ? currentRootRowIndex : currentRowIndex, 1, sysUnit.ConvertFromCelsius(tempCelsiusReference).Format(4, false));
            }
        }

        /// <summary>
        /// With true, each handler is first removed and then added, so repeated calls never stack
        /// duplicate subscriptions; with false every handler is removed. It is also called with
        /// false from every UIThread fallback and from Closing.
        /// </summary>
        private void RegisterEvents(bool value)
        {
            if (value)
            {
                if (testManager != null)
                {
                    testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(testManager_OnRunningProgressChanged);
                    testManager.OnRunningProgressChanged += new OnRunningProgressChangedEventHandler(testManager_OnRunningProgressChanged);
                    testManager.OnReadingProgressChanged -= new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    testManager.OnReadingProgressChanged += new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    testManager.OnTestReadingDataReceived -= new OnTestReadingDataReceivedEventHandler(Entity_OnTestReadingDataReceived);
                    testManager.OnTestReadingDataReceived += new OnTestReadingDataReceivedEventHandler(Entity_OnTestReadingDataReceived);
                    testManager.OnTestRefReadingDataReceived -= new OnTestRefReadingDataReceivedEventHandler(testManager_OnTestRefReadingDataReceived);
                    testManager.OnTestRefReadingDataReceived += new OnTestRefReadingDataReceivedEventHandler(testManager_OnTestRefReadingDataReceived);
                }

                // The scan subscription is global and is made even when testManager is null, so it
                // must be removed on close like the others.
                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
                FunctionManager.Entity.OnScanDataReceived += new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
            else
            {
                if (testManager != null)
                {
                    testManager.OnRunningProgressChanged -= new OnRunningProgressChangedEventHandler(testManager_OnRunningProgressChanged);
                    testManager.OnReadingProgressChanged -= new OnReadingProgressChangedEventHandler(Entity_OnReadingProgressChanged);
                    testManager.OnTestReadingDataReceived -= new OnTestReadingDataReceivedEventHandler(Entity_OnTestReadingDataReceived);
                    testManager.OnTestRefReadingDataReceived -= new OnTestRefReadingDataReceivedEventHandler(testManager_OnTestRefReadingDataReceived);
                }

                FunctionManager.Entity.OnScanDataReceived -= new OnScanDataReceivedEventHandler(Entity_OnScanDataReceived);
            }
        }

        /// <summary>
        /// 检查该鉴定点采集的数据
        /// </summary>
        /// <param name="testData"></param>
        /// <param name="guid"></param>
        /// <param name="spInfo"></param>
        /// <returns></returns>
        private bool CheckData(TestData testData, string guid, SetpointInfo spInfo)
        {
            // The first lookup returns UUT data and the second reference data, one collection per
            // setpoint index, for the 1 mA reading. The result is true only when both collections
            // at spInfo.Index pass CheckSPRTDataCollection and, for setpoints that carry √2 mA
            // data, the √2 mA pair passes too. Arrays too short to hold the index give false.
            DataCollection[] rdc1ck = testData.GetChannelResults(guid, false, false);
            DataCollection[] rdc2ck = testData.GetChannelResults(guid, true, false);

            if (rdc1ck != null && rdc2ck != null && rdc1ck.Length > spInfo.Index && rdc2ck.Length > spInfo.Index)
            {
                if (SPRTTestForm.CheckSPRTDataCollection(rdc1ck[spInfo.Index])
                && SPRTTestForm.CheckSPRTDataCollection(rdc2ck[spInfo.Index]))
                {
                    if (testManager.SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(spInfo, testManager.TaskInfo.Config.SetpointsInfo))
                    {
                        // The same UUT/reference pair, but for the √2 mA reading.
                        DataCollection[] y_rdc1ck = testData.GetChannelResults(guid, false, true);
                        DataCollection[] y_rdc2ck = testData.GetChannelResults(guid, true, true);

                        if (SPRTTestForm.CheckSPRTDataCollection(y_rdc1ck[spInfo.Index]) && SPRTTestForm.CheckSPRTDataCollection(y_rdc2ck[spInfo.Index]))
                        {
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Marshals manager progress to the UI thread. The fallback action passed to UIThread
        /// unregisters every handler instead of touching the form.
        /// </summary>
        private void testManager_OnRunningProgressChanged(RunningProgress progress)
        {
            this.UIThread(() =>
            {
                switch (progress)
                {
                    // Reading has started, so Fetch is disabled and the REF cell of the active row
                    // is refreshed with the current reference.
                    case RunningProgress.TestReading:
                        startedFetch = true;
                        toolBar.BottomButton.Enabled = false;
                        this.table.SetCellText(testManager.IsRoot2Test ? currentRootRowIndex : currentRowIndex, 1, sysUnit.ConvertFromCelsius(tempCelsiusReference).Format(4, false));
                        break;
                    case RunningProgress.Stop:
                        startedFetch = false;
                        toolBar.BottomButton.Enabled = true;
                        break;
                    // On completion, a setpoint with √2 mA data either reports both resistances,
                    // when the √2 mA run just ended with complete data, or calls btnRoot2_Tapped.
                    // Because startedFetch was just cleared, that call starts the √2 mA reading
                    // straight away. A setpoint without √2 mA data reports only its first 1 mA
                    // resistance.
                    case RunningProgress.Complete:
                        startedFetch = false;
                        toolBar.BottomButton.Enabled = true;
                        DataCollection[] dc1;
                        DataCollection[] dc2;
                        DataCell[] tempDcs;
                        if (testManager.SprtDutTestConfig.IsCurrentSetpointWithRoot2Data(currentSetpoint, testManager.TaskInfo.Config.SetpointsInfo))
                        {
                            if (testManager.IsRoot2Test && CheckData(testManager.TestData, this.testUUT.Id.ToString(), currentSetpoint))
                            {
                                // dc1 holds the UUT 1 mA results and dc2 the UUT √2 mA results,
                                // both indexed by setpoint.
                                dc1 = testManager.TestData.GetChannelResults(this.testUUT.Id.ToString(), false, false);
                                dc2 = testManager.TestData.GetChannelResults(this.testUUT.Id.ToString(), false, true);

                                if (dc1.Length > currentSetpoint.Index && dc2.Length > currentSetpoint.Index)
                                {
                                    tempDcs = dc1[currentSetpoint.Index].GetAllDataCell();
                                    DataCell[] tempDcs2 = dc2[currentSetpoint.Index].GetAllDataCell();

                                    if (tempDcs != null && tempDcs.Length > 0 && tempDcs2 != null && tempDcs2.Length > 0)
                                    {
                                        MessageTestFinished(tempDcs[0], tempDcs2[0]);
                                    }
                                }
                            }
                            else
                            {
                                btnRoot2_Tapped(this.btnRoot2, new EventArgs());
                            }
                        }
                        else
                        {
                            dc1 = testManager.TestData.GetChannelResults(this.testUUT.Id.ToString(), false, false);

                            if (dc1.Length > currentSetpoint.Index)
                            {
                                tempDcs = dc1[currentSetpoint.Index].GetAllDataCell();
                                if (tempDcs != null && tempDcs.Length > 0)
                                {
                                    MessageTestFinished(tempDcs[0], null);
                                }
                            }
                        }
                        // The manager may have switched channels while starting or finishing a
                        // run, so the panel is re-bound and refreshed.
                        ucUUT.FuncChannel = testManager.ReferenceChannel;
                        ucUUT.RefreshChannelInfo();
                        break;
                    // Any other progress value re-enables Fetch and clears the reading flag, the
                    // same as Stop.
                    default:
                        startedFetch = false;
                        toolBar.BottomButton.Enabled = true;
                        break;
                }
            }, () =>
            {
                //die
                RegisterEvents(false); //die
            });
        }

        /// <summary>
        /// Shows the finished resistance or resistances with 6 digits and asks whether the point is
        /// done. Yes sets DialogResult OK, which closes the form. No restarts the 1 mA reading at
        /// this setpoint by finding its non-√2 running point and resets the √2 mA button image. The
        /// progress label is hidden only while the question is open.
        /// </summary>
        private void MessageTestFinished(DataCell cell, DataCell cellRoot)
        {
            string showR = string.Empty;

            if (cellRoot == null)
            {
                showR = string.Format(" R(1mA) = {0} Ω", cell.ElectricalValue.Format(6, true));
            }
            else
            {
                showR = string.Format(" R(1mA) = {0} Ω \r\n R(√2mA) = {1} Ω", cell.ElectricalValue.Format(6, true), cellRoot.ElectricalValue.Format(6, true));
            }

            lblReadingProgress.Visible = false;
            if (IMessageBox.Show(string.Format("{0}\r\n{1}", showR, StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgPointReadingEnd")), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
            {
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                //根据选择值启动选择根2测量
                RunningSetpointInfo sp2 = testManager.TaskInfo.RunningSetpoints.RunningPoints.Find(x => x.SetpointInfo.Index == currentSetpoint.Index && !x.IsRoot2);
                // If no running point matches this setpoint, nothing is restarted and the form
                // stays open idle.
                if (sp2 != null)
                {
                    testManager.StartFixedRoot2Test(testUUT, sp2.RunningIndex, false);
                    btnRoot2.Image = LANTAFEN.Resources.ImagesManager.Root2Disable;
                }
                lblReadingProgress.Visible = true;
            }
        }
        #endregion

        #region System Checking
        /// <summary>
        /// Mirrors the manager's reading phase: the label text is the localised enum description,
        /// and each phase decides which of the counters is shown in lblTime.
        /// </summary>
        private void Entity_OnReadingProgressChanged(ReadingProgress progress)
        {
            this.UIThread(() =>
            {
                lblReadingProgress.Text = StringsManager.GetString(EnumDescription.GetEnumDescription(progress));
                FunctionChannel curCh = ScanScheduler.Entity.CurrentChannel;
                switch (progress)
                {
                    // The scan counter restarts; ReadCountUp shows 0 at once, and each later scan
                    // advances it.
                    case ReadingProgress.Reading:
                        lblReadingProgress.Visible = true;
                        lblTime.Visible = true;
                        countRead = 0;
                        ReadCountUp();
                        timerCountDown.Enabled = false;
                        break;
                    case ReadingProgress.Stabilizing:
                        lblTime.Visible = false;
                        lblReadingProgress.Visible = true;
                        timerCountDown.Enabled = false;
                        break;
                    // The countdown starts from the configured sample interval, and the immediate
                    // tick shows its first value. Example: an interval of 60 s sets countSecond to
                    // 60, and the tick drops it to 59 and shows -00:00:59.
                    case ReadingProgress.Waiting:
                        lblTime.Visible = true;
                        countSecond = Convert.ToInt32(testManager.TaskInfo.Config.SetpointsInfo.AllSampleInterval);
                        timerCountDown.Enabled = true;
                        timerCountDown_Tick(null, new EventArgs());
                        break;
                }
            }, () =>
            {
                //die
                RegisterEvents(false); //die
            });

        }

        /// <summary>
        /// Each scan counts only while the manager is both in TestReading and in the Reading phase,
        /// so scans during Stabilizing or Waiting leave the counter unchanged.
        /// </summary>
        private void Entity_OnScanDataReceived(object sender, List<FunctionChannel> channels)
        {
            this.UIThread(() =>
            {
                if (testManager.Progress == RunningProgress.TestReading && testManager.ReadProgress == ReadingProgress.Reading)
                {
                    ReadCountUp();
                }
            }, () =>
            {
                //die
                RegisterEvents(false); //die
            });
        }

        /// <summary>
        /// Writes each UUT resistance into column 2 of the active row, choosing the √2 mA row while
        /// a √2 mA run is in progress, at 6 decimals in the highlighted style; the index parameters
        /// are not used.
        /// </summary>
        private void Entity_OnTestReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, FunctionChannel chTest, DataCell value)
        {
            this.UIThread(() =>
            {
                int rowIndex = testManager.IsRoot2Test ? currentRootRowIndex : currentRowIndex;
                double newValue = value.ElectricalValue;
                int colNum = 2;
                this.table.SetCellInfo(this.table[rowIndex, colNum], newValue.Format(6, false), cellActiveForeClr, cellActiveBackClr, activedFont);
            }, () =>
            {
                //die
                RegisterEvents(false); //die
            });
        }

        /// <summary>
        /// Same as the UUT handler but for column 1, converting the reference temperature from
        /// Celsius into the system unit first.
        /// </summary>
        private void testManager_OnTestRefReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, RunningRefChannel chRef, DataCell value)
        {
            this.UIThread(() =>
            {
                int rowIndex = testManager.IsRoot2Test ? currentRootRowIndex : currentRowIndex;
                double newValue = sysUnit.ConvertFromCelsius(value.TempValueCelsius);
                int colNum = 1;
                this.table.SetCellInfo(this.table[rowIndex, colNum], newValue.Format(6, false), cellActiveForeClr, cellActiveBackClr, activedFont);
            }, () =>
            {
                //die
                RegisterEvents(false); //die
            });
        }
        #endregion

        #region chart
        /// <summary>
        /// Clears the chart and sets initial axes: the 0 and 1800 passed to the time axis match the
        /// first 30-minute window GetXAxis returns, and the left axis is labelled in ohms.
        /// flushChartTimer_Tick replaces both ranges on its next tick.
        /// </summary>
        private void RefreshChart()
        {
            logChartUUT.Clear();
            logChartUUT.Margins = new Margin(100, 65, 50, 45);
            logChartUUT.XAxis = new DAxis("Time", logChartUUT.GridArea.Width, 10, 0, 1800, 1);
            logChartUUT.YAxisLeft = new DAxis(ElectricUnit.ohm.Name,
                logChartUUT.GridArea.Height, 5, 0, 100, 3);
        }

        /// <summary>
        /// Runs once a second on the UI thread, and directly after a display change. It sizes the X
        /// window from _count and the left Y axis from the collector's first-series minimum and
        /// maximum, then redraws the whole point list as one line. The other statistics returned
        /// are not used here.
        /// </summary>
        private void flushChartTimer_Tick(object sender, EventArgs e)
        {
            this.UIThreadSafe(() =>
            {
                //compute x boundary
                int xstart, xend;
                GetXAxis(_count, out xstart, out xend);
                //compute y boundary
                double r1Max, r1Min, r2Min, r2Max, tmin;
                collector.GetStatistics(out r1Max, out r1Min, out r2Min, out r2Max, out tmin);
                //refresh Xaxis
                logChartUUT.UpdateXAxis(xstart, xend);
                //refresh Yaxis left
                double ly, uy;
                GetYAxis(r1Min, r1Max, out ly, out uy);
                logChartUUT.UpdateLeftYAxis(ly, uy);
                //refresh chart

                logChartUUT.AddOrUpdateLine(_ref1LineName, _ref1LineColor, 2, collector.GetDisplayPoints(), true);
                logChartUUT.Refresh();

            });
        }

        /// <summary>
        /// Runs on a pool thread every 1000 ms after a 2500 ms delay. A point is added only when
        /// Ref1 is enabled and its PV is a number, but _count advances on every tick. As a result,
        /// skipped samples leave gaps and later points keep their position in time.
        /// </summary>
        private void dataCollectTimer_Tick(object sender)
        {
            if (testChannel.Enabled && testChannel.PV != null && !double.IsNaN(testChannel.PV.Value))
            {
                collector.AddPoint(new CollectorCell(_count, testChannel.PV.Value, testChannel.SV, testChannel.TV));
            }
            _count++;
        }

        /// <summary>
        /// Disposal errors are swallowed and the field is always set to null, so the helper may be
        /// called before creation or more than once.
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
            catch { }
            finally
            {
                _flushChartTimer = null;
            }
        }

        /// <summary>
        /// Same pattern as FlushTimerDispose, for the pool-thread timer.
        /// </summary>
        private void DataTimerDispose()
        {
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
        /// 根据计数器获得x轴左右轴坐标
        /// </summary>
        /// <param name="count"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void GetXAxis(int count, out int start, out int end)
        {
            // The window is measured in ticks of the data timer. Below 7200 ticks it starts at 0
            // and ends at the next 1800 boundary above count; example: count 2000 gives 0..3600.
            // From 7200 on it is a 7200-tick window moved in 1800-tick steps; example: count 7200
            // gives 1800..9000, and count 9000 gives 3600..10800.
            start = 0;
            end = 30 * 60;
            if (count < 120 * 60)
            {
                start = 0;
                end = ((count / (30 * 60)) + 1) * (30 * 60);
            }
            else
            {
                int tc = (count - 120 * 60);
                start = ((tc / (30 * 60)) + 1) * (30 * 60);
                end = 120 * 60 + start;
            }
        }

        /// <summary>
        /// d = max((max - min)/6, RangeSpan*1e-5), up = max + d, low = min - d
        /// ErrorBand: low = min, up = max; if up - low &lt; 2e-5, mean = (up + low)/2, up = mean + 1e-5, low = mean - 1e-5
        /// </summary>
        /// <param name="ref1Min"></param>
        /// <param name="ref1Max"></param>
        /// <param name="low"></param>
        /// <param name="up"></param>
        private void GetYAxis(double ref1Min, double ref1Max, out double low, out double up)
        {
            // The 0..100 defaults are always overwritten below.
            low = 0;
            up = 100;

            // Example: min 100.0, max 100.6 and RangeSpan 400 give delta = max(0.1, 0.004) = 0.1,
            // so the axis runs 99.9..100.7. The RangeSpan term keeps a flat line from producing a
            // zero-height axis.
            double delta = Math.Max((ref1Max - ref1Min) / 6, testChannel.RangeSpan * 1e-5);
            double yref1up, yref1low;

            up = yref1up = ref1Max + delta;
            low = yref1low = ref1Min - delta;

            if (logChartUUT.Style == LogStyle.ErrorBand)
            {
                yref1up = ref1Max;
                yref1low = ref1Min;
                low = yref1low;
                up = yref1up;
                // Example: min = max = 25.0 gives a span below 2e-5, so the axis becomes
                // 24.99999..25.00001.
                if (Math.Abs(up - low) < 2e-5)
                {
                    double mean = (up + low) / 2;
                    low = mean - 1e-5;
                    up = mean + 1e-5;
                }
            }
        }
        #endregion

        /// <summary>
        /// Decrements first and then displays, so the shown value is one below the value set on
        /// entry. TimeSpan splits the seconds; example: 3725 shows -01:02:05. Once the count drops
        /// below zero the label is cleared while the timer keeps ticking.
        /// </summary>
        private void timerCountDown_Tick(object sender, EventArgs e)
        {
            countSecond--;
            if (countSecond >= 0)
            {
                TimeSpan ts = new TimeSpan(0, 0, countSecond);
                string countTimeString = string.Format("-{0}:{1}:{2}", ts.Hours.ToString("00"), ts.Minutes.ToString("00"), ts.Seconds.ToString("00"));
                lblTime.Text = countTimeString;
            }
            else
            {
                lblTime.Text = string.Empty;
            }
        }

        /// <summary>
        /// Shows the current count before incrementing, so the first scan after Reading starts
        /// displays 0.
        /// </summary>
        private void ReadCountUp()
        {
            lblTime.Text = countRead.ToString();
            countRead++;
        }

        #region Reset
        /// <summary>
        /// Each of the three tap handlers acts only when the display actually changes. It restyles
        /// the panel with style 2 and the new primary display, then syncs the chart.
        /// </summary>
        private void lbKRxdivRs_Tapped(object sender, EventArgs e)
        {
            if (ucUUT.MainDisplay != PrimaryDisplay.ByResistanceAndScale)
            {
                ucMonitorChannel.RefreshUcChannelOptions(ucUUT, 2, PrimaryDisplay.ByResistanceAndScale);
                TestChannelPrimaryDisplayChanged(ucUUT.FuncChannel, ucUUT.MainDisplay);
            }
        }

        private void lblOriginalValue_Tapped(object sender, EventArgs e)
        {
            if (ucUUT.MainDisplay != PrimaryDisplay.ByResistance)
            {
                ucMonitorChannel.RefreshUcChannelOptions(ucUUT, 2, PrimaryDisplay.ByResistance);
                TestChannelPrimaryDisplayChanged(ucUUT.FuncChannel, ucUUT.MainDisplay);
            }
        }

        private void lbPV_Tapped(object sender, EventArgs e)
        {
            if (ucUUT.MainDisplay != PrimaryDisplay.ByTemperature)
            {
                ucMonitorChannel.RefreshUcChannelOptions(ucUUT, 2, PrimaryDisplay.ByTemperature);
                TestChannelPrimaryDisplayChanged(ucUUT.FuncChannel, ucUUT.MainDisplay);
            }
        }

        /// <summary>
        /// Stores the choice on the collector and relabels the left Y axis with the panel's unit
        /// text. It then redraws at once rather than waiting up to a second for the next flush
        /// tick.
        /// </summary>
        private void TestChannelPrimaryDisplayChanged(RunningRefChannel ch, PrimaryDisplay display)
        {
            collector.DisplayValue = display;
            logChartUUT.btnYAxisLeftTitle.Text = ucUUT.GetUnitText();
            flushChartTimer_Tick(this, new EventArgs());
        }
        #endregion

        #endregion

        #region Protected
        /// <summary>
        /// Setting DialogResult on the modal form closes it, and the Closing handler then performs
        /// all cleanup.
        /// </summary>
        private void Cancel_Tapped(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Order matters: the exit button goes onto the status bar, and screen-lock changes are
        /// followed. The 1 mA reading for this setpoint is started and the panel bound to the
        /// manager's reference channel, then the chart and sample timers are started. Manager and
        /// scan events are registered last.
        /// </summary>
        private void SPRTTestRunningForm_Load(object sender, EventArgs e)
        {
            btnExit.Parent = ucStatusBar.Entity;
            ScreenLocker.Entity.OnScreenLockChanged += Entity_OnScreenLockChanged;

            RunningSetpointInfo sp2 = testManager.TaskInfo.RunningSetpoints.RunningPoints.Find(x => x.SetpointInfo.Index == currentSetpoint.Index && !x.IsRoot2);
            if (sp2 != null)
            {
                testManager.StartFixedRoot2Test(testUUT, sp2.RunningIndex, false);
            }
            ucUUT.FuncChannel = testManager.ReferenceChannel;
            ucUUT.RefreshChannelInfo();
            _flushChartTimer.Enabled = true;

            // The first sample comes 2.5 s after load, then one per second.
            _dataCollectTimer.Change(2500, 1000);
            _flushChartTimer.Enabled = true;
            RegisterEvents(true);
        }

        /// <summary>
        /// Runs on every close. It removes the exit button from the status bar, stops every timer
        /// and unregisters all handlers, and finally stops the manager's test.
        /// </summary>
        private void SPRTTestRunningForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            btnExit.Parent = null;
            btnExit.Dispose();
            FlushTimerDispose();
            DataTimerDispose();
            timerCountDown.Enabled = false;

            RegisterEvents(false);
            ScreenLocker.Entity.OnScreenLockChanged -= Entity_OnScreenLockChanged;
            testManager.Stop();
        }

        /// <summary>
        /// Locks or unlocks every control on the form, but keeps the status bar's lock button
        /// usable and swaps its image to show the new state.
        /// </summary>
        private void Entity_OnScreenLockChanged(bool locked)
        {
            this.UIThread(() =>
            {
                Utils.LockControls(this, locked);
                ucStatusBar.Entity.btnLock.Locked = false;
                ucStatusBar.Entity.btnLock.Image = locked ? ImagesManager.MainScreen_UnLock : ImagesManager.MainScreen_Lock;
            });
        }

        /// <summary>
        /// Swaps between the chart panel and the setpoint table, and sets the button image to show
        /// the view it will switch to next.
        /// </summary>
        private void btnViewMode_Tapped(object sender, EventArgs e)
        {
            switch (currentMode)
            {
                case ViewMode.Curve:
                    currentMode = ViewMode.Table;
                    pnlMonitor.Visible = false;
                    table.Visible = true;
                    this.btnViewMode.Image = LANTAFEN.Resources.ImagesManager.GraphicView;
                    break;
                case ViewMode.Table:
                    currentMode = ViewMode.Curve;
                    pnlMonitor.Visible = true;
                    table.Visible = false;
                    this.btnViewMode.Image = LANTAFEN.Resources.ImagesManager.TableView;
                    break;
            }
        }

        /// <summary>
        /// The numeric box is limited to the setpoint ±5 °C, converted into the system unit and
        /// rounded to 4 decimals. Example: a setpoint of 0.01 °C allows -4.99..5.01 in °C, or
        /// 23.018..41.018 in °F. The accepted value is converted back to Celsius.
        /// </summary>
        private void txtRefTemp_Tapped(object sender, EventArgs e)
        {
            using (NumericBox mNumericBox = new NumericBox())
            {
                mNumericBox.Title = lblInputMessage.Text;
                mNumericBox.Value = sysUnit.ConvertFromCelsius(tempCelsiusReference);
                mNumericBox.LowLimit = Math.Round(sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint - 5), 4);
                mNumericBox.HighLimit = Math.Round(sysUnit.ConvertFromCelsius(currentSetpoint.Setpoint + 5), 4);
                mNumericBox.Style = TextStyle.FloatUnSign;
                mNumericBox.Decimals = 6;
                mNumericBox.Message = string.Format("({0}~{1}){2}", mNumericBox.LowLimit, mNumericBox.HighLimit, sysUnit.Name);
                if (mNumericBox.ShowDialog() == DialogResult.OK)
                {
                    txtRefTemp.Text = mNumericBox.ValueText;
                    tempCelsiusReference = sysUnit.ConvertToCelsius(mNumericBox.Value);
                    // During a reading, the new reference is stored only under the UUT id, and the
                    // REF cell of the active row shows the text as typed.
                    if (startedFetch)
                    {
                        testManager.TestData.AddPoint(this.testUUT.Id.ToString(), currentSetpoint.Index, 0, true, new DataCell(double.NaN, tempCelsiusReference), true, testManager.IsRoot2Test);
                        this.table.SetCellText(testManager.IsRoot2Test ? currentRootRowIndex : currentRowIndex, 1, mNumericBox.ValueText);
                    }
                }
            }
        }

        /// <summary>
        /// After confirmation, the chart history is dropped and _count is reset to 0, so new points
        /// restart at x = 0 with the initial axes.
        /// </summary>
        private void btnClear_Tapped(object sender, EventArgs e)
        {
            if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskChartClear"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                collector.Clear();
                _count = 0;
                RefreshChart();
            }
        }

        /// <summary>
        /// 结合试验选择根二测量，并启动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRoot2_Tapped(object sender, EventArgs e)
        {
            if (!this.startedFetch)
            {
                RunningSetpointInfo sp2;
                if (testManager.IsRoot2Test)
                {
                    sp2 = testManager.TaskInfo.RunningSetpoints.RunningPoints.Find(x => x.SetpointInfo.Index == currentSetpoint.Index && !x.IsRoot2);
                    if (sp2 != null)
                    {
                        testManager.StartFixedRoot2Test(testUUT, sp2.RunningIndex, false);
                        btnRoot2.Image = LANTAFEN.Resources.ImagesManager.Root2Disable;
                    }
                }
                else
                {
                    sp2 = testManager.TaskInfo.RunningSetpoints.RunningPoints.Find(x => x.SetpointInfo.Index == currentSetpoint.Index && x.IsRoot2);
                    if (sp2 != null)
                    {
                        testManager.StartFixedRoot2Test(testUUT, sp2.RunningIndex, true);
                        btnRoot2.Image = LANTAFEN.Resources.ImagesManager.Root2Enable;
                    }
                }
                ucUUT.FuncChannel = testManager.ReferenceChannel;
                ucUUT.RefreshChannelInfo();
            }
        }
        #endregion

        #region IControl members
        /// <summary>
        /// Disposes the designer container when one is present, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a 1280×800 borderless form with the toolbar on the right (√2 mA and
        /// view-mode buttons) and pnlMonitor holding the chart, the reference input and the clear
        /// button. It also wires the Load and Closing handlers that start and stop the test.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.btnViewMode = new LANTAFEN.Windows.Forms.ucToolButton();
            this.pnlMonitor = new LANTAFEN.Windows.Forms.ucPanel();
            this.logChartUUT = new ucLogChart();
            this.lblRefUnit = new LANTAFEN.Windows.Forms.ucLabel();
            this.txtRefTemp = new LANTAFEN.Windows.Forms.ucTextBox();
            this.lblInputMessage = new LANTAFEN.Windows.Forms.ucLabel();
            this.btnClear = new LANTAFEN.Windows.Forms.ucToolButton();
            this.btnRoot2 = new LANTAFEN.Windows.Forms.ucToolButton();
            this.toolBar.SuspendLayout();
            this.pnlMonitor.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRoot2);
            this.toolBar.Controls.Add(this.btnViewMode);
            this.toolBar.Location = new System.Drawing.Point(1160, 80);
            this.toolBar.Name = "toolBar";
            this.toolBar.Style = LANTAFEN.UI.Components.ToolBarStyle.Three;
            // 
            // btnViewMode
            // 
            this.btnViewMode.IsDownBorder = true;
            this.btnViewMode.Location = new System.Drawing.Point(10, 40);
            this.btnViewMode.Name = "btnViewMode";
            this.btnViewMode.Size = new System.Drawing.Size(100, 100);
            this.btnViewMode.TabIndex = 2;
            this.btnViewMode.TextHeight = 80;
            this.btnViewMode.TransParent = true;
            this.btnViewMode.Tapped += new System.EventHandler(this.btnViewMode_Tapped);
            // 
            // pnlMonitor
            // 
            this.pnlMonitor.AutoScroll = true;
            this.pnlMonitor.Controls.Add(this.logChartUUT);
            this.pnlMonitor.Controls.Add(this.lblRefUnit);
            this.pnlMonitor.Controls.Add(this.txtRefTemp);
            this.pnlMonitor.Controls.Add(this.lblInputMessage);
            this.pnlMonitor.Controls.Add(this.btnClear);
            this.pnlMonitor.Location = new System.Drawing.Point(0, 80);
            this.pnlMonitor.Name = "pnlMonitor";
            this.pnlMonitor.Size = new System.Drawing.Size(1160, 720);
            // 
            // logChartUUT
            // 
            this.logChartUUT.BottomBorder = true;
            this.logChartUUT.Location = new System.Drawing.Point(5, 240);
            this.logChartUUT.Name = "logChartUUT";
            this.logChartUUT.Size = new System.Drawing.Size(1060, 470);
            this.logChartUUT.TabIndex = 3;
            // 
            // lblRefUnit
            // 
            this.lblRefUnit.Location = new System.Drawing.Point(435, 20);
            this.lblRefUnit.Name = "lblRefUnit";
            this.lblRefUnit.Size = new System.Drawing.Size(100, 45);
            this.lblRefUnit.TabIndex = 2;
            this.lblRefUnit.Text = "ucLabel1";
            this.lblRefUnit.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // txtRefTemp
            // 
            this.txtRefTemp.InputIndex = -1;
            this.txtRefTemp.Location = new System.Drawing.Point(28, 71);
            this.txtRefTemp.MaxLength = 20;
            this.txtRefTemp.Name = "txtRefTemp";
            this.txtRefTemp.Size = new System.Drawing.Size(450, 100);
            this.txtRefTemp.TabIndex = 1;
            this.txtRefTemp.Text = "ucTextBox1";
            this.txtRefTemp.Tapped += new System.EventHandler(this.txtRefTemp_Tapped);
            // 
            // lblInputMessage
            // 
            this.lblInputMessage.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleLeft;
            this.lblInputMessage.Location = new System.Drawing.Point(5, 15);
            this.lblInputMessage.Name = "lblInputMessage";
            this.lblInputMessage.Size = new System.Drawing.Size(335, 50);
            this.lblInputMessage.TabIndex = 0;
            this.lblInputMessage.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Default;
            // 
            // btnClear
            // 
            this.btnClear.IsDownBorder = true;
            this.btnClear.IsUpBorder = true;
            this.btnClear.Location = new System.Drawing.Point(1070, 240);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(80, 80);
            this.btnClear.TabIndex = 4;
            this.btnClear.TextHeight = 80;
            this.btnClear.TransParent = true;
            this.btnClear.Tapped += new System.EventHandler(this.btnClear_Tapped);
            // 
            // btnRoot2
            // 
            this.btnRoot2.IsUpBorder = true;
            this.btnRoot2.Location = new System.Drawing.Point(10, 500);
            this.btnRoot2.Name = "btnRoot2";
            this.btnRoot2.Size = new System.Drawing.Size(100, 100);
            this.btnRoot2.TabIndex = 3;
            this.btnRoot2.TextHeight = 80;
            this.btnRoot2.TransParent = true;
            this.btnRoot2.Tapped += new System.EventHandler(this.btnRoot2_Tapped);
            // 
            // SPRTTestRunningForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.pnlMonitor);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SPRTTestRunningForm";
            this.Text = "SPRTTestRunningForm";
            this.Load += new System.EventHandler(this.SPRTTestRunningForm_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SPRTTestRunningForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.pnlMonitor.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
