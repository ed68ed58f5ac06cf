/*
 * Shows a sensor test's readings in a grid made of four panes. A fixed corner header sits over the
 * setpoint and reference columns, a top header lists the unit-under-test channels, a left pane
 * holds setpoints and reference readings, and a main pane holds the test readings.
 * InitializeTables rebuilds all four ucTable panes and the two column maps, and wires two shared
 * AnimationScrollers: the main pane scrolls sideways with the top header and up and down with the
 * left pane. After ILoad subscribes to the SensorTestManager events, each reading goes into the
 * cell given by GetTestRowIndex and the column maps, and a running-index change moves the row
 * highlight. SetIndication, ClearData, DeleteCurrentData and RefreshCurrentData rewrite cells, so
 * they need the panes, maps and manager that InitializeTables sets up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Data;

using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Module.Channels;

using LANTAFEN.Resources;

using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Base;

using LANTAFEN.Apps.SensorTest.Task;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest;

using SelreFen.Application.Core;
using SelreFen.Protocols;
using SelreFen.OS;
using SelreFen.Conversion;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.Functions;
using LANTAFEN.Module.Electric.FunctionConfig;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Holds the four panes, two maps from names to columns, and the display mode, all of which
    /// InitializeTables resets on each call.
    /// </summary>
    public class ucTestTableView : ucUserControl
    {
        /// <summary>
        /// Pixel width of the setpoint column in TableTopLeft and TableLeft; the fixed panes are
        /// this width plus 2 plus COLUMN_WIDTH for each visible reference column.
        /// </summary>
        protected const int COLUMN_SETPOINT_WIDTH = 200;
        /// <summary>
        /// Pixel width of every reading column; the horizontal scroll extent is this times the test
        /// channel count, e.g. 8 channels give 8 × 165 = 1320 pixels.
        /// </summary>
        protected const int COLUMN_WIDTH = 165;
        /// <summary>
        /// Height of each data row and of the first header row; TableTop is shifted down by this so
        /// the UUT title label, 38 pixels high, fits above it.
        /// </summary>
        protected const int ROW_HEIGHT = 40;

        /// <summary>
        /// Main pane of test readings, one column per test channel and one row per reading; it is
        /// the only pane bound to both scrollers.
        /// </summary>
        protected ucTable Table;
        /// <summary>
        /// Header above the main pane, showing each channel's serial number and name; bound only to
        /// the horizontal scroller.
        /// </summary>
        protected ucTable TableTop;
        /// <summary>
        /// Corner header over the setpoint and reference columns; it is created without scrollers,
        /// so it stays fixed while the other panes scroll.
        /// </summary>
        protected ucTable TableTopLeft;
        /// <summary>
        /// Left pane: column 0 holds merged setpoint cells and the later columns hold reference
        /// readings; bound only to the vertical scroller.
        /// </summary>
        protected ucTable TableLeft;
		/// <summary>
		/// Title above TableTop reading "UUT" plus the test unit; InitializeTables caps its width
		/// at the channel columns' content width.
		/// </summary>
		protected LANTAFEN.Windows.Forms.ucLabel lblUUTTitle;

        /// <summary>
        /// Bold font used for the current row, for newly written readings and for the title label;
        /// defaultFont is used for every other row.
        /// </summary>
        protected Font activedFont = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        protected Font defaultFont = new Font("Lucida Sans Unicode", 16, FontStyle.Regular);

        /// <summary>
        /// Background of even-numbered rows; odd rows get SingleBackClr, which gives alternating
        /// stripes on every row that is not the current one.
        /// </summary>
        protected Color DulBackClr = Color.FromArgb(63, 63, 63);
        protected Color SingleBackClr = Color.FromArgb(38, 38, 38);
        protected Color cellDefaultForeClr = Resources.ThemesManager.Theme.TableCellDafaultForeClr;
        protected Color cellActiveBackClr = Resources.ThemesManager.Theme.TableCellActivedBackClr;
        protected Color cellActiveForeClr = Resources.ThemesManager.Theme.TableCellActivedForeClr;
        protected Color cellStableForeClr = Resources.ThemesManager.Theme.TableCellStableForeClr;

        /// <summary>
        /// Maps a test channel name to its column in Table and TableTop; InitializeTables fills it
        /// from task.TestChannels, and a reading whose name is missing makes the Dictionary indexer
        /// throw KeyNotFoundException.
        /// </summary>
        protected Dictionary<string, int> channelColumnIndex = new Dictionary<string, int>();

        /// <summary>
        /// Maps a reference key to its column in TableLeft; the keys are the Ref-1/Ref-2 names or
        /// the reference channel id, plus the standard-resistor id, depending on which
        /// InitializeTables overload ran and which columns it added.
        /// </summary>
        protected Dictionary<string, int> refColumnIndex = new Dictionary<string, int>();

        /// <summary>
        /// Chooses whether reference and test cells show temperature in the system unit or the raw
        /// electrical value; SetIndication changes both and redraws the stored data.
        /// </summary>
        protected LANTAFEN.Apps.SensorTest.Enum.IndicationType _indicationRef =  LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature;
        protected LANTAFEN.Apps.SensorTest.Enum.IndicationType _indicationTest = LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature;

        /// <summary>
        /// The system temperature unit for setpoints and temperature readings; InitializeTables
        /// reloads it from SystemSettings.
        /// </summary>
        protected TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Electrical units for headings; InitializeTables takes them from the first reference
        /// channel of a setpoint and from the first configured test channel.
        /// </summary>
        protected Unit elecRefUnit = ElectricUnit.ohm;
        protected Unit elecTestUnit = ElectricUnit.ohm;

        /// <summary>
        /// Supplies reading events, current indices and the mapping to row numbers; it stays null
        /// until InitializeTables, and the handlers and refresh methods dereference it without a
        /// check, so InitializeTables must run first.
        /// </summary>
        protected SensorTestManager testManager = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates placeholder panes so the fields are not null before InitializeTables, which
        /// clears, disposes and replaces each one; the title label is created and parented once
        /// here and kept across rebuilds.
        /// </summary>
        public ucTestTableView()
        {
            InitializeComponent();

            this.Table = new ucTable();
            this.TableTop = new ucTable();
            this.TableTopLeft = new ucTable();
            this.TableLeft = new ucTable();

			lblUUTTitle = new LANTAFEN.Windows.Forms.ucLabel();
			lblUUTTitle.Parent = this;
			lblUUTTitle.Text = string.Empty;
			lblUUTTitle.Alignment = LANTAFEN.Windows.Forms.Alignment.MiddleCenter;
			lblUUTTitle.Font = activedFont;
			lblUUTTitle.Border = true;
        }

        #region Public methods

        /// <summary>
        /// 在Load之前被调用，完成表格的初始化
        /// </summary>
        public virtual void InitializeTables(SensorTestManager _testManager)
        {
            // The manager is stored first because every later step, and each event handler, reads
            // TaskInfo, current indices and row numbers from it.
            this.testManager = _testManager;

            TaskInfo task = testManager.TaskInfo;

            // 获取系统温度单位
            this.sysUnit = SystemSettings.SystemTemperatureUnit;
            // Units come from the reference channels of the current setpoint and from the first
            // test channel; if either array is empty, the [0] index throws
            // IndexOutOfRangeException.
            TestChannelInfo[] arrRef = testManager.TaskInfo.Config.GetSetpointRefChannels(testManager.CurrentSetpoint.SetpointInfo.Index);
            this.elecRefUnit = arrRef[0].GetElecUnit();
            this.elecTestUnit = testManager.TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ToArray()[0].GetElecUnit();

            // 初始化索引是关键步骤
            refColumnIndex.Clear();
            // Both maps are emptied so that a rebuild with fewer or renamed channels keeps no old
            // column numbers.
            channelColumnIndex.Clear();
            
            // Scroll extents: tableWidth covers all channel columns, and tableHeight is ROW_HEIGHT
            // × ReadingCount × running setpoints, e.g. 40 × 6 × 4 = 960 pixels.
            int tableWidth = COLUMN_WIDTH * testManager.TaskInfo.TestChannels.Length;
            int cellHeight = ROW_HEIGHT;
            int tableHeight = cellHeight * testManager.TaskInfo.RunningInfo.ReadingCount * testManager.TaskInfo.RunningSetpoints.Count;
            Point startPos = new Point(5, 5);
            // The width 1150 is the default control width of 1160 minus a 5-pixel margin on each
            // side; the height follows the control's current height.
            Size tableSize = new Size(1150, this.Height - 10);
            // Each scroller is shared by two panes, and its callback (OnHScrolling or
            // OnVScrolling) moves every pane bound to it, so the panes stay aligned.
            AnimationScroller hScroller = new AnimationScroller(false, this.Handle, tableWidth, 0, tableWidth, OnHScrolling);
            AnimationScroller vScroller = new AnimationScroller(true, this.Handle, tableHeight, 0, tableHeight, OnVScrolling);

            // ------ 初始化TableTopLeft ------
            int columnCount = 0;
            bool showEcRef = false;
            bool showStandardRef = false;
            
            // columnCount includes the setpoint column, but the width below adds the setpoint
            // width on its own, so columnCount times COLUMN_WIDTH ends up covering Ref-1 and, when
            // enabled, Ref-2.
            columnCount++;   // Setpoint

            if (task.Config.IsRef2StandardEnable)
            {
                columnCount++;
                showEcRef = true;
            }

            // The standard-resistor column is shown only for an RTD configuration whose
            // EnableStandardRes is set.
            if (testManager.TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
            {
                var TestChannelInfoConfig = testManager.TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                if (TestChannelInfoConfig.EnableStandardRes)
                {
                    showStandardRef = true;
                }
            }

            // The old pane is cleared, disposed and replaced rather than reused, so repeated calls
            // start from an empty table; each of the four panes is rebuilt this way.
            TableTopLeft.Clear();
            ((IDisposable)this.TableTopLeft).Dispose();
            TableTopLeft = new ucTable();
            TableTopLeft.Location = startPos;
            // Height 102 holds the two header rows (40 + 60) plus 2; with only Ref-1 the width is
            // 200 + 2 + 165 = 367, and with Ref-2 it is 532.
            TableTopLeft.Size = new Size(COLUMN_SETPOINT_WIDTH + 2 + COLUMN_WIDTH * (columnCount), 102);

            TableTopLeft.Visible = true;
            TableTopLeft.RowFont = this.defaultFont;
            TableTopLeft.Parent = this;
            TableTopLeft.PaddingTop = 0;

            TableTopLeft.ColumnHeadAlwaysVisible = false;
            TableTopLeft.AddColumn("Setpoints", COLUMN_SETPOINT_WIDTH);
            // Setting ColumnHeadHeight to 0 hides ucTable's own column captions, so the visible
            // header text is the cell text set below.
            TableTopLeft.ColumnHeadHeight = 0;

            int secondColIndex = 1;
            TableTopLeft.AddColumn("Ref-1", COLUMN_WIDTH); secondColIndex++;

            if (showEcRef)
            {
                TableTopLeft.AddColumn("Ref-2", COLUMN_WIDTH); secondColIndex++;
            }

            if (showStandardRef)
            {
                // The standard-resistor column is added with zero width, so it takes no room in
                // the pane but its cells can still be written.
                TableTopLeft.AddColumn("Standard Res", 0); secondColIndex++;
            }

            ucTable thisTable = TableTopLeft;
            int cellHeight1 = ROW_HEIGHT;
            // The first header row holds the column titles; the second, at 60 pixels, holds
            // two-line text such as serial number and value.
            thisTable.AddRow(cellHeight1, new string[] { string.Empty });
            thisTable.AddRow(60, new string[] { string.Empty }); // 第二行文字比较多，单独设置高度点
            // Column 0 of both header rows is merged into one setpoint caption; the unit is added
            // only when there is at least one running setpoint.
            MergedTableCell cell0 = TableTopLeft.MergeCells(0, 0, 1, 0);
            cell0.Text = string.Format("{0}\r\n({1})", StringsManager.GetString("LANTAFEN_Setpoint"), task.RunningSetpoints.Count > 0 ? sysUnit.Name : string.Empty);
            // curColIndex1 steps through the header columns in the order they were added: Ref-1,
            // then Ref-2 if shown, then the standard resistor.
            int curColIndex1 = 1;
            // The unit in parentheses is the system temperature unit or the reference electrical
            // unit, depending on _indicationRef.
            TableTopLeft[0][curColIndex1].Text = string.Format("{0}({1})", "Ref-1", _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecRefUnit.Name);
            TableTopLeft[1][curColIndex1].Text = string.Empty;
            
            curColIndex1++;
            if (showEcRef)
            {
                TableTopLeft[0][curColIndex1].Text = string.Format("{0}({1})", "Ref-2", _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecRefUnit.Name);
                TableTopLeft[1][curColIndex1].Text = string.Empty;
                curColIndex1++;
            }

            if (showStandardRef)
            {
                if (testManager.TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                {
                    var temp = testManager.TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                    if (temp != null && temp.StandardResEConfig != null)
                    {
                        // The standard resistor's heading goes in the first row; its serial number
                        // and configured resistance value go on two lines in the second row.
                        TableTopLeft[0][curColIndex1].Text = StringsManager.GetString("Standard_Resistance");
                        TableTopLeft[1][curColIndex1].Text =  string.Format("{0}\r\n{1}", 
                            temp.StandardResEConfig.ResInfo.SN, TextConverter.Format(temp.StandardResEConfig.ResInfo.ResistanceValue, 12, false) );
                    }
                }
            }
            // ------ 初始化TableTop ------
            TableTop.Clear();
            ((IDisposable)this.TableTop).Dispose();
            // TableTop is bound only to the horizontal scroller, so it follows the main pane
            // sideways but never scrolls up or down.
            TableTop = new ucTable(hScroller, null);
            // Placed right of the corner pane and one ROW_HEIGHT lower; with height 62 its bottom
            // is 5 + 40 + 62 = 107, the same as the corner pane's 5 + 102, so both headers end on
            // one line.
            TableTop.Location = new Point(startPos.X + TableTopLeft.Width, startPos.Y + cellHeight);
            TableTop.Size = new Size(tableSize.Width - TableTopLeft.Width, 62);

            TableTop.Visible = true;
            TableTop.RowFont = this.defaultFont;
            TableTop.Parent = this;
            TableTop.PaddingTop = 0;

            TableTop.ColumnHeadAlwaysVisible = false;
            
            for (int i = 0; i < task.TestChannels.Length; i++)
            {
                TableTop.AddColumn(string.Format("UUT{0}", i), COLUMN_WIDTH);
                // The column number is stored by channel name so that reading events, which carry
                // only the channel, can find their column.
                channelColumnIndex[task.TestChannels[i].Name] = i; // 保存索引值
            }
            
			this.lblUUTTitle.Location = new Point(startPos.X + TableTopLeft.Width, startPos.Y);
            // The title spans the visible header area, or only the channel columns when they are
            // narrower than that area.
            this.lblUUTTitle.Size = new Size(Math.Min(tableSize.Width - TableTopLeft.Width, TableTop.TableContentWidth), 38);
            // With no test channels, no header row is added and the title stays empty.
            if (task.TestChannels.Length > 0)
            {
                TableTop.ColumnHeadHeight = 0;
                TableTop.AddRow(60, new string[] { string.Empty }); // 第二行文字比较多，单独设置高度点
                this.lblUUTTitle.Text = string.Format("UUT ({0})", _indicationTest == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecTestUnit.Name);
                int curIndex = 0;
                // Header text is placed in the order TestChannelsInfo enumerates, so the nth
                // configured channel labels column n; this must match the order of
                // task.TestChannels used to fill channelColumnIndex.
                foreach (var i in task.Config.TestChannelInfoConfig.TestChannelsInfo)
                {
                    var channelConfig = i;
                    TableTop[0][curIndex].Text = string.Format("{0}\r\n{1}", channelConfig.SensorSN, channelConfig.GetChannelName(task.Config.TestChannelInfoConfig.TestType)); // SN Chaneelname
                    curIndex++;
                }
            }
            else
            {
                this.lblUUTTitle.Text = string.Empty;
            }

            // ------ 初始化TableLeft ------
            // 行的初始化是独立的 -- 需要根据采样顺序单独初始化
            TableLeft.Clear();
            ((IDisposable)this.TableLeft).Dispose();
            // TableLeft is bound only to the vertical scroller, so its rows stay level with the
            // main pane's rows.
            TableLeft = new ucTable(null, vScroller);
            TableLeft.Location = new Point(startPos.X, TableTopLeft.Bottom);
            // The height is what remains below the corner pane; with the default 720 height it is
            // (720 − 10) − 102 − 5 = 603.
            TableLeft.Size = new Size(TableTopLeft.Width, tableSize.Height - TableTopLeft.Height - TableTopLeft.Location.Y);
            TableLeft.Visible = true;
            TableLeft.RowFont = this.defaultFont;
            TableLeft.Parent = this;
            TableLeft.PaddingTop = 0;

            TableLeft.ColumnHeadAlwaysVisible = false;
            int columnIndex = 0; 
            TableLeft.AddColumn("Setpoints", COLUMN_SETPOINT_WIDTH);
            TableLeft.AddColumn(string.Format("{0}", "Ref1Values"), COLUMN_WIDTH);
            columnIndex++;
            // Ref-1 readings go to column 1 under REF1CHANNEL_NAME; Ref-2 and the standard
            // resistor take the next columns only when shown, so the resistor is column 2 when
            // Ref-2 is hidden and column 3 when Ref-2 is shown.
            refColumnIndex[TestData.REF1CHANNEL_NAME] = columnIndex;
            if (showEcRef)
            {
                TableLeft.AddColumn(string.Format("{0}", "Ref2Values"), COLUMN_WIDTH);
                columnIndex++;
                refColumnIndex[TestData.REF2CHANNEL_NAME] = columnIndex;
            }
            if (showStandardRef)
            {
                TableLeft.AddColumn(string.Format("{0}", "RsValues"), 0);
                columnIndex++;
                // The standard-resistor column is keyed by the reference info id, which the
                // test-reading handler also uses to find it.
                refColumnIndex[LANTAFEN.Apps.SensorTest.Task.RunningRefElecChannel.REF2_CHANNEL_INFO_ID.ToString()] = columnIndex;
            }
            TableLeft.ColumnHeadHeight = 0;

            int firstRowIndex = 0;
            // lastRowIndex starts at −1, so after n rows are added it holds the last row's index;
            // firstRowIndex marks the first row of the current setpoint.
            int lastRowIndex = -1;

            for (int spIndex = 0; spIndex < task.RunningSetpoints.Count; spIndex ++)
            {
                var sp = task.RunningSetpoints.GetSetpoint(spIndex);

                // Linear order adds LoopCount rows per setpoint, and Bidirectional adds two rows
                // per loop, one for each trip; any other order adds no rows.
                if (task.RunningInfo.SampleOrder == OrderType.Linear)
                {
                    for (int i = 0; i < task.Config.TestRunningInfo.LoopCount; i++)
                    {
                        var row = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex ++;
                    }
                }
                else if (task.RunningInfo.SampleOrder == OrderType.Bidirectional)
                {
                    for (int i = 0; i < task.Config.TestRunningInfo.LoopCount; i++)
                    {
                        var row = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex ++;
                        
                        // The second-trip row gets the same loop number in Flag as its first-trip
                        // row.
                        var row2 = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row2.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex ++;
                    }
                }
                string isRoot2 = sp.IsRoot2 ? "(√2mA)" : "";

                // The setpoint cell spans all of its rows. For example, LoopCount 3 in
                // Bidirectional order gives rows 0 to 5 for the first setpoint, merged into one
                // cell, and the next setpoint starts at row 6; a single row is written directly
                // because there is nothing to merge.
                if ((lastRowIndex - firstRowIndex) > 0)
                {
                    MergedTableCell cell = TableLeft.MergeCells(firstRowIndex, 0, lastRowIndex, 0);
                    // Setpoints are stored in Celsius and converted to the system unit, with
                    // "(√2mA)" appended when the setpoint has IsRoot2 set.
                    cell.Text = string.Format("{0}{1}", SelreFen.Conversion.TextConverter.Format(this.sysUnit.ConvertFromCelsius(sp.Setpoint), 4, true), isRoot2);
                }
                else
                {
                    TableCell cell = TableLeft[firstRowIndex, 0];
                    cell.Text = string.Format("{0}{1}", SelreFen.Conversion.TextConverter.Format(this.sysUnit.ConvertFromCelsius(sp.Setpoint), 4, true), isRoot2);
                }
                // Moves the start of the next setpoint to the row after this setpoint's last row.
                firstRowIndex = lastRowIndex + 1;
            }

            // ------ 初始化Table ------
            // 行的初始化是独立的 -- 需要根据采样顺序单独初始化
            Table.Clear();
            ((IDisposable)this.Table).Dispose();
            // The main pane takes both scrollers, which makes it the link between the top and left
            // headers.
            Table = new ucTable(hScroller, vScroller);
            Table.Location = new Point(startPos.X + TableLeft.Width, TableTop.Bottom);
            Table.Size = new Size(tableSize.Width - TableLeft.Width, tableSize.Height - TableTop.Height - TableTop.Location.Y);
            Table.Visible = true;
            Table.RowFont = this.defaultFont;
            Table.Parent = this;
            Table.PaddingTop = 0;

            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false;
             
            for (int i = 0; i < task.TestChannels.Length; i++)
            {
                Table.AddColumn(string.Format("uut{0}", i), COLUMN_WIDTH);
            }


            // Rows must pair one-to-one with TableLeft, because both share the vertical scroller
            // and every handler uses the same row number in both panes; this loop reads
            // RunningInfo.LoopCount while TableLeft used Config.TestRunningInfo.LoopCount, so
            // those counts must agree.
            for (int spIndex = 0; spIndex < task.RunningSetpoints.Count; spIndex++)
            {
                for (int i = 0; i < task.RunningInfo.LoopCount; i++)
                {
                    Table.AddRow(cellHeight, new string[] { string.Empty });

                    if (task.RunningInfo.SampleOrder == OrderType.Bidirectional)
                    {
                        Table.AddRow(cellHeight, new string[] { string.Empty });
                    }
                }
            }
            

            // 设置滑动条所在的容器
            hScroller.ParentHandle = this.Table.Handle;
            // The scrollers were created with this control's handle and are now attached to the
            // handle of the final Table, which exists only at this point.
            vScroller.ParentHandle = this.Table.Handle;
            // Running the highlight pass with indices −1 gives each row its default font and
            // stripe colour, except a row whose number equals GetTestRowIndex(−1, −1, 0).
            this.Entity_OnRunningIndexChanged(-1, -1, 0);

            // All four panes are invalidated so the rebuilt layout is repainted together.
            this.Table.Invalidate();
            this.TableLeft.Invalidate();
            this.TableTop.Invalidate();
            this.TableTopLeft.Invalidate();
        }

        /// <summary>
        /// Variant for an SPRT run over an explicit list of test points. It lays out the same four
        /// panes, but rows come from testPoints instead of the task's running setpoints, and there
        /// is at most one reference column.
        /// </summary>
        public virtual void InitializeTables(SprtRunningManager _testManager, List<RunningSetpointInfo> testPoints)
        {
            this.testManager = _testManager;
            // The test side is always shown as electrical values in this variant, so the UUT title
            // uses elecTestUnit.
            this._indicationTest = LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical;
            TaskInfo task = testManager.TaskInfo;

            // 获取系统温度单位
            this.sysUnit = SystemSettings.SystemTemperatureUnit;
            // testPoints must have at least one entry, since the reference unit is read from the
            // first test point's setpoint.
            TestChannelInfo[] arrRef = testManager.TaskInfo.Config.GetSetpointRefChannels(testPoints[0].SetpointInfo.Index);
            this.elecRefUnit = arrRef[0].GetElecUnit();
            this.elecTestUnit = testManager.TaskInfo.Config.TestChannelInfoConfig.TestChannelsInfo.ToArray()[0].GetElecUnit();

            // 初始化索引是关键步骤
            refColumnIndex.Clear();
            channelColumnIndex.Clear();

            int tableWidth = COLUMN_WIDTH * testManager.TaskInfo.TestChannels.Length;
            int cellHeight = ROW_HEIGHT;
            // The vertical extent is based on testPoints.Count instead of the running setpoint
            // count.
            int tableHeight = cellHeight * testManager.TaskInfo.RunningInfo.ReadingCount * testPoints.Count;
            Point startPos = new Point(5, 5);
            Size tableSize = new Size(1150, this.Height - 10);
            AnimationScroller hScroller = new AnimationScroller(false, this.Handle, tableWidth, 0, tableWidth, OnHScrolling);
            AnimationScroller vScroller = new AnimationScroller(true, this.Handle, tableHeight, 0, tableHeight, OnVScrolling);

            // ------ 初始化TableTopLeft ------
            int columnCount = 0;
            bool showEcRef = false;
            bool showStandardRef = false;

            // Ref-1 appears only when the manager has a reference channel, and there is no Ref-2
            // column; columnCount starts at 0 here, so the corner pane is 202 pixels wide without
            // a reference and 367 with one.
            if (_testManager.ReferenceChannel != null)
            {
                columnCount++;
                showEcRef = true;
            }

            if (testManager.TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
            {
                var TestChannelInfoConfig = testManager.TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                if (TestChannelInfoConfig.EnableStandardRes)
                {
                    showStandardRef = true;
                }
            }

            TableTopLeft.Clear();
            ((IDisposable)this.TableTopLeft).Dispose();
            TableTopLeft = new ucTable();
            TableTopLeft.Location = startPos;
            TableTopLeft.Size = new Size(COLUMN_SETPOINT_WIDTH + 2 + COLUMN_WIDTH * (columnCount), 102);

            TableTopLeft.Visible = true;
            TableTopLeft.RowFont = this.defaultFont;
            TableTopLeft.Parent = this;
            TableTopLeft.PaddingTop = 0;

            TableTopLeft.ColumnHeadAlwaysVisible = false;
            TableTopLeft.AddColumn("Setpoints", COLUMN_SETPOINT_WIDTH);
            TableTopLeft.ColumnHeadHeight = 0;

            int secondColIndex = 1;
            if (showEcRef)
            {
                TableTopLeft.AddColumn("Ref-1", COLUMN_WIDTH); secondColIndex++;
            }

            if (showStandardRef)
            {
                TableTopLeft.AddColumn("Standard Res", 0); secondColIndex++;
            }

            ucTable thisTable = TableTopLeft;
            int cellHeight1 = ROW_HEIGHT;
            thisTable.AddRow(cellHeight1, new string[] { string.Empty });
            thisTable.AddRow(60, new string[] { string.Empty }); // 第二行文字比较多，单独设置高度点
            MergedTableCell cell0 = TableTopLeft.MergeCells(0, 0, 1, 0);
            cell0.Text = string.Format("{0}\r\n({1})", StringsManager.GetString("LANTAFEN_Setpoint"), task.RunningSetpoints.Count > 0 ? sysUnit.Name : string.Empty);
            int curColIndex1 = 1;
            if (showEcRef)
            {
                // The second header row under Ref-1 shows the sensor serial number and channel
                // name only when the reference function is a TemperatureFunction; otherwise it is
                // left blank.
                var fc = ElectricalFunction.GetFunctionByConfig(_testManager.ReferenceChannel.ChTestInfo.EConfig);
                TableTopLeft[0][curColIndex1].Text = string.Format("{0}({1})", "Ref-1", _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecRefUnit.Name);
                if(fc is TemperatureFunction)
                    TableTopLeft[1][curColIndex1].Text = string.Format("{0}\r\n{1}",(fc as TemperatureFunction).SensorSN, _testManager.ReferenceChannel.Name);
                else
                    TableTopLeft[1][curColIndex1].Text = string.Empty;
                curColIndex1++;
            }

            // When Ref-1 is hidden, curColIndex1 is still 1, so the standard resistor's header
            // goes into column 1.
            if (showStandardRef)
            {
                if (testManager.TaskInfo.Config.TestChannelInfoConfig is RtdDUTConfig)
                {
                    var temp = testManager.TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                    if (temp != null && temp.StandardResEConfig != null)
                    {
                        TableTopLeft[0][curColIndex1].Text = StringsManager.GetString("Standard_Resistance");
                        TableTopLeft[1][curColIndex1].Text = string.Format("{0}\r\n{1}",
                            temp.StandardResEConfig.ResInfo.SN, TextConverter.Format(temp.StandardResEConfig.ResInfo.ResistanceValue, 12, false));
                    }
                }
            }
            // ------ 初始化TableTop ------
            TableTop.Clear();
            ((IDisposable)this.TableTop).Dispose();
            TableTop = new ucTable(hScroller, null);
            TableTop.Location = new Point(startPos.X + TableTopLeft.Width, startPos.Y + cellHeight);
            TableTop.Size = new Size(tableSize.Width - TableTopLeft.Width, 62);

            TableTop.Visible = true;
            TableTop.RowFont = this.defaultFont;
            TableTop.Parent = this;
            TableTop.PaddingTop = 0;

            TableTop.ColumnHeadAlwaysVisible = false;

            for (int i = 0; i < task.TestChannels.Length; i++)
            {
                TableTop.AddColumn(string.Format("UUT{0}", i), COLUMN_WIDTH);
                channelColumnIndex[task.TestChannels[i].Name] = i; // 保存索引值
            }

            this.lblUUTTitle.Location = new Point(startPos.X + TableTopLeft.Width, startPos.Y);
            this.lblUUTTitle.Size = new Size(Math.Min(tableSize.Width - TableTopLeft.Width, TableTop.TableContentWidth), 38);
            if (task.TestChannels.Length > 0)
            {
                TableTop.ColumnHeadHeight = 0;
                TableTop.AddRow(60, new string[] { string.Empty }); // 第二行文字比较多，单独设置高度点
                this.lblUUTTitle.Text = string.Format("UUT ({0})", _indicationTest == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecTestUnit.Name);
                int curIndex = 0;
                foreach (var i in task.Config.TestChannelInfoConfig.TestChannelsInfo)
                {
                    var channelConfig = i;
                    TableTop[0][curIndex].Text = string.Format("{0}\r\n{1}", channelConfig.SensorSN, channelConfig.GetChannelName(task.Config.TestChannelInfoConfig.TestType));
                    curIndex++;
                }
            }
            else
            {
                this.lblUUTTitle.Text = string.Empty;
            }

            // ------ 初始化TableLeft ------
            // 行的初始化是独立的 -- 需要根据采样顺序单独初始化
            TableLeft.Clear();
            ((IDisposable)this.TableLeft).Dispose();
            TableLeft = new ucTable(null, vScroller);
            TableLeft.Location = new Point(startPos.X, TableTopLeft.Bottom);
            TableLeft.Size = new Size(TableTopLeft.Width, tableSize.Height - TableTopLeft.Height - TableTopLeft.Location.Y);
            TableLeft.Visible = true;
            TableLeft.RowFont = this.defaultFont;
            TableLeft.Parent = this;
            TableLeft.PaddingTop = 0;

            TableLeft.ColumnHeadAlwaysVisible = false;
            int columnIndex = 0;
            TableLeft.AddColumn("Setpoints", COLUMN_SETPOINT_WIDTH);
            if (showEcRef)
            {
                TableLeft.AddColumn(string.Format("{0}", "Ref1Values"), COLUMN_WIDTH);
                columnIndex++;
                // Ref-1 readings are keyed by the id of the first test point's reference channel
                // rather than REF1CHANNEL_NAME, so SetIndication refills this column only from
                // data stored under that id.
                refColumnIndex[arrRef[0].Id.ToString()] = columnIndex;
            }
            if (showStandardRef)
            {
                TableLeft.AddColumn(string.Format("{0}", "RsValues"), 0);
                columnIndex++;
                refColumnIndex[LANTAFEN.Apps.SensorTest.Task.RunningRefElecChannel.REF2_CHANNEL_INFO_ID.ToString()] = columnIndex;
            }
            // 保存ec或者 标电的列索引值

            TableLeft.ColumnHeadHeight = 0;


            int firstRowIndex = 0;
            int lastRowIndex = -1;

            // Builds the same row layout and setpoint merging as the other overload, once per
            // entry in testPoints.
            for (int spIndex = 0; spIndex < testPoints.Count; spIndex++)
            {
                var sp = testPoints[spIndex];

                if (task.RunningInfo.SampleOrder == OrderType.Linear)
                {
                    for (int i = 0; i < task.Config.TestRunningInfo.LoopCount; i++)
                    {
                        var row = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex++;
                    }
                }
                else if (task.RunningInfo.SampleOrder == OrderType.Bidirectional)
                {
                    for (int i = 0; i < task.Config.TestRunningInfo.LoopCount; i++)
                    {
                        var row = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex++;

                        var row2 = TableLeft.AddRow(ROW_HEIGHT, new string[] { string.Empty });
                        row2.Flag = i; // 用于设置背景的colorrer
                        lastRowIndex++;
                    }
                }
                string isRoot2 = sp.IsRoot2 ? "(√2mA)" : "";

                if ((lastRowIndex - firstRowIndex) > 0)
                {
                    MergedTableCell cell = TableLeft.MergeCells(firstRowIndex, 0, lastRowIndex, 0);
                    cell.Text = string.Format("{0}{1}", SelreFen.Conversion.TextConverter.Format(this.sysUnit.ConvertFromCelsius(sp.Setpoint), 4, true), isRoot2);
                }
                else
                {
                    TableCell cell = TableLeft[firstRowIndex, 0];
                    cell.Text = string.Format("{0}{1}", SelreFen.Conversion.TextConverter.Format(this.sysUnit.ConvertFromCelsius(sp.Setpoint), 4, true), isRoot2);
                }
                firstRowIndex = lastRowIndex + 1;
            }

            // ------ 初始化Table ------
            // 行的初始化是独立的 -- 需要根据采样顺序单独初始化
            Table.Clear();
            ((IDisposable)this.Table).Dispose();
            Table = new ucTable(hScroller, vScroller);
            Table.Location = new Point(startPos.X + TableLeft.Width, TableTop.Bottom);
            Table.Size = new Size(tableSize.Width - TableLeft.Width, tableSize.Height - TableTop.Height - TableTop.Location.Y);
            Table.Visible = true;
            Table.RowFont = this.defaultFont;
            Table.Parent = this;
            Table.PaddingTop = 0;

            Table.ColumnHeadHeight = 0;
            Table.ColumnHeadAlwaysVisible = false;

            for (int i = 0; i < task.TestChannels.Length; i++)
            {
                Table.AddColumn(string.Format("uut{0}", i), COLUMN_WIDTH);
            }


            // Row count per test point matches TableLeft's only while both LoopCount sources
            // agree, since both panes scroll and are addressed together.
            for (int spIndex = 0; spIndex < testPoints.Count; spIndex++)
            {
                for (int i = 0; i < task.RunningInfo.LoopCount; i++)
                {
                    Table.AddRow(cellHeight, new string[] { string.Empty });

                    if (task.RunningInfo.SampleOrder == OrderType.Bidirectional)
                    {
                        Table.AddRow(cellHeight, new string[] { string.Empty });
                    }
                }
            }

            // 设置滑动条所在的容器
            hScroller.ParentHandle = this.Table.Handle;
            vScroller.ParentHandle = this.Table.Handle;
            // Resets every row to its default style, as the other overload does.
            this.Entity_OnRunningIndexChanged(-1, -1, 0);

            this.Table.Invalidate();
            this.TableLeft.Invalidate();
            this.TableTop.Invalidate();
            this.TableTopLeft.Invalidate();
        }
        #endregion

        /// <summary>
        /// 这个只针对单温度点有效
        /// </summary>
        private void RegisterEvents(bool value)
        {
            // Each handler is removed before it is added, so calling ILoad repeatedly leaves
            // exactly one subscription per event; passing false removes all three.
            if (value)
            {
                if (testManager != null)
				{
                    testManager.OnTestReadingDataReceived -= Entity_OnTestReadingDataReceived;
                    testManager.OnTestReadingDataReceived += Entity_OnTestReadingDataReceived;
                    testManager.OnTestRefReadingDataReceived -= Entity_OnRefReadingDataReceived;
                    testManager.OnTestRefReadingDataReceived += Entity_OnRefReadingDataReceived;
                    testManager.OnRunningIndexChanged -= Entity_OnRunningIndexChanged;
                    testManager.OnRunningIndexChanged += Entity_OnRunningIndexChanged;
				}
            }
            else
            {
                if (testManager != null)
                {
                    this.testManager.OnTestReadingDataReceived -= Entity_OnTestReadingDataReceived;
                    this.testManager.OnRunningIndexChanged -= Entity_OnRunningIndexChanged;
                    this.testManager.OnTestRefReadingDataReceived -= Entity_OnRefReadingDataReceived;
                }
            }
        }

        /// <summary>
        /// Writes one test reading into its cell. RefreshCurrentData also calls this directly to
        /// replay stored data, so live and stored readings use the same routing and formatting.
        /// </summary>
        protected void Entity_OnTestReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, FunctionChannel chTest, DataCell value)
        {
            // UIThread runs the first delegate, which updates the cell; the second, fallback
            // delegate unsubscribes from the manager's events.
            this.UIThread(delegate
            {
                // A reading from the standard-resistor function channel goes to TableLeft's
                // standard-resistor column and is formatted by the reference display mode, instead
                // of going to the main pane.
                if (this.testManager.TaskInfo.Config.TestChannelInfoConfig.EnableStandardRes &&
                    chTest.Name.Equals(FunctionManager.Entity.Ref2.Name))
                {
                    int rowIndex = testManager.GetTestRowIndex(currentSetpointIndex, loopIndex, tripIndex);
                    double dataValue = _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical ? value.ElectricalValue : this.sysUnit.ConvertFromCelsius(value.TempValueCelsius);
                    // This key exists only if InitializeTables added the standard-resistor column,
                    // i.e. for an RTD configuration with EnableStandardRes set.
                    int columnIndex = refColumnIndex[LANTAFEN.Apps.SensorTest.Task.RunningRefElecChannel.REF2_CHANNEL_INFO_ID.ToString()];
                    this.TableLeft.SetCellInfo(TableLeft[rowIndex, columnIndex], SelreFen.Conversion.TextConverter.Format(dataValue, 6, true), cellActiveForeClr, cellActiveBackClr, activedFont);
                }
                else
                {
                    int rowIndex = testManager.GetTestRowIndex(currentSetpointIndex, loopIndex, tripIndex);

                    // Electrical mode shows the raw electrical value; temperature mode converts
                    // the Celsius value to the system unit, and both are formatted to 6 digits.
                    double dataValue = _indicationTest == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical ? value.ElectricalValue : this.sysUnit.ConvertFromCelsius(value.TempValueCelsius);
                    int columnIndex = channelColumnIndex[chTest.Name];
                    // The cell is drawn in the active style and keeps it until the next
                    // running-index change repaints the rows.
                    this.Table.SetCellInfo(Table[rowIndex, columnIndex], SelreFen.Conversion.TextConverter.Format(dataValue, 6, true), cellActiveForeClr, cellActiveBackClr, activedFont);
                }
            },
            delegate
            {
                RegisterEvents(false);
            });
        }

        /// <summary>
        /// Writes a reference reading into TableLeft, on the UI thread, using the same fallback as
        /// the test handler.
        /// </summary>
        private void Entity_OnRefReadingDataReceived(int currentSetpointIndex, int loopIndex, int tripIndex, RunningRefChannel runRef, DataCell value)
        {
            this.UIThread(delegate
            {
                int rowIndex = testManager.GetTestRowIndex(currentSetpointIndex, loopIndex, tripIndex);
                // The reading is kept when it comes from the first or second reference channel, or
                // from the standard-resistor channel when that is enabled; other reference
                // readings are dropped.
                bool isecRef = runRef.Name.Equals(testManager.ReferenceChannel.Name) ||
                    (testManager.Reference2Channel != null && runRef.Name.Equals(testManager.Reference2Channel.Name)) ||
                    (testManager.TaskInfo.Config.TestChannelInfoConfig.EnableStandardRes && runRef.Name.Equals(FunctionManager.Entity.Ref2.Name));
                if (isecRef)
                {
                    double dataValue = _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical ? value.ElectricalValue : this.sysUnit.ConvertFromCelsius(value.TempValueCelsius);
                    // The +1 skips the setpoint column, which is column 0 of TableLeft.
                    int col = testManager.GetRefColumnIndex(currentSetpointIndex, runRef) + 1;
                    this.TableLeft.SetCellInfo(this.TableLeft[rowIndex, col], SelreFen.Conversion.TextConverter.Format(dataValue, 6, true), cellActiveForeClr, cellActiveBackClr, activedFont);
                }
            },
            delegate
            {
                RegisterEvents(false);
            });
        }

        /// <summary>
        /// Moves the highlight to the row for the given indices and restores stripes on all other
        /// rows, leaving cell text unchanged.
        /// </summary>
        protected void Entity_OnRunningIndexChanged(int currentSetpointIndex, int currentLoopIndex, int tripIndex)
        {
            this.UIThread(delegate
            {
                // Both panes use this row number, so the same row is highlighted on the left and
                // on the right.
                int currentRowIndex = testManager.GetTestRowIndex(currentSetpointIndex, currentLoopIndex, tripIndex);

                // 刷新左边表
                foreach (TableRow row in TableLeft.Rows)
                {
                    if (row.Number == currentRowIndex)
                    {
                        for (int i = 1; i < row.Count; i++)  // row中的第一列SP由专门的逻辑设置
                        {
                            // Each cell's text is written back unchanged, so only its font and
                            // colours change.
                            TableLeft.SetCellInfo(TableLeft[row.Number][i], TableLeft[row.Number][i].Text, cellActiveForeClr, cellActiveBackClr, activedFont);
                        }
                    }
                    else
                    {
                        for (int i = 1; i < row.Count; i++)
                        {
                            // Rows other than the current one get the default font and a
                            // background that alternates with the row number.
                            TableLeft.SetCellInfo(TableLeft[row.Number][i], TableLeft[row.Number][i].Text, cellDefaultForeClr, 
                                row.Number %2 == 0 ? DulBackClr:SingleBackClr, defaultFont);
                        }
                    }
                }

                // 刷新右边的表
                foreach (TableRow row in Table.Rows)
                {
                    // The row's current texts are collected so SetRowText can restyle the row
                    // without changing its contents.
                    List<string> texts = new List<string>();
                    foreach (TableCell cell in row)
                    {
                        texts.Add(cell.Text);
                    }
                    if (row.Number == currentRowIndex)
                    {
                        Table.SetRowText(row.Number, texts.ToArray(), activedFont, cellActiveForeClr, cellActiveBackClr);
                    }
                    else
                    {
                        // Non-current rows use the same alternating background as TableLeft, so
                        // the stripes stay aligned across panes.
                        Table.SetRowText(row.Number, texts.ToArray(), defaultFont, cellDefaultForeClr, row.Number % 2 == 0 ? DulBackClr : SingleBackClr);
                    }
                }
            },
            delegate
            {
                RegisterEvents(false);
            });
        }

        
        /// <summary>
        /// 设置左边的ref那一栏
        /// </summary>
        private void SetTableRefCell(int currentSetpointIndex, int loopIndex, int tripIndex, int column, DataCell value)
        {
            // Writes a reference value into a TableLeft column chosen by the caller, in the active
            // style; unlike the event handlers, it does not go through UIThread.
            int rowIndex = testManager.GetTestRowIndex(currentSetpointIndex, loopIndex, tripIndex);

            double dataValue = _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical ? value.ElectricalValue : this.sysUnit.ConvertFromCelsius(value.TempValueCelsius);
            TableLeft.SetCellInfo(TableLeft[rowIndex, column], SelreFen.Conversion.TextConverter.Format(dataValue, 6, true), cellActiveForeClr, cellActiveBackClr, activedFont);
        }

        #region 继承 Base Control -- 主要针对表格的切换
        /// <summary>
        /// Subscribes to the manager's reading and index events; InitializeTables must have set the
        /// manager, or nothing is subscribed.
        /// </summary>
        public void ILoad()
        {
            this.RegisterEvents(true);
        }

        /// <summary>
        /// Unsubscribes all three events, so the view stops updating.
        /// </summary>
        public void UnLoad()
        {
            this.RegisterEvents(false);
        }
        #endregion


        #region 其他 非显示模块 的功能接口

        /// <summary>
        /// 清除所有的数据
        /// </summary>
        public void ClearData()
        {
            // TableLeft starts at column 1 so the setpoint labels stay; every main-pane column is
            // blanked, and all rows get default styling.
            foreach (TableRow row in TableLeft.Rows)
            {
                for (int i = 1; i < row.Count; i++)
                {
                    TableLeft.SetCellInfo(TableLeft[row.Number, i],
                        string.Empty, cellDefaultForeClr, row.Number % 2 == 0 ? DulBackClr : SingleBackClr, defaultFont);
                }
            }


            foreach (TableRow row in Table.Rows)
            {
                for (int i = 0; i < row.Count; i++)
                {
                    Table.SetCellInfo(Table[row.Number, i], 
                        string.Empty, cellDefaultForeClr, row.Number % 2 == 0 ? DulBackClr : SingleBackClr, defaultFont);
                }
            }
        }

        public void DeleteCurrentData()
        {
            // The current row comes from the manager's current setpoint, loop and trip; a row
            // number beyond TableLeft's rows is ignored.
            int currentRowIndex = testManager.TaskInfo.GetTestRowIndex(testManager.CurrentSetpointIndex, testManager.CurrentLoopIndex, testManager.TripIndex);
            if (currentRowIndex < TableLeft.RowCount)
            {
                TableRow leftRow = TableLeft[currentRowIndex];
                TableRow rightRow = Table[currentRowIndex];
                // Starts at column 1 so the setpoint label stays, while both panes' reading cells
                // are emptied.
                for (int i = 1; i < leftRow.Count; i++)
                {
                    // The blanked cells keep the active style, because this is the row being
                    // measured.
                    TableLeft.SetCellInfo(TableLeft[leftRow.Number, i],
                        string.Empty, cellActiveForeClr, cellActiveBackClr, activedFont);
                }
                for (int i = 0; i < rightRow.Count; i++)
                {
                    Table.SetCellInfo(Table[rightRow.Number, i], 
                        string.Empty, cellActiveForeClr, cellActiveBackClr, activedFont);
                }
            }
        }

        /// <summary>
        /// 设置TMM的显示
        /// </summary>
        public void SetIndication(LANTAFEN.Apps.SensorTest.Enum.IndicationType refType, LANTAFEN.Apps.SensorTest.Enum.IndicationType testType)
        {
            // Stores both display modes, then rewrites the reference headings and the UUT title
            // and fills every cell again from the manager's stored data.
            _indicationRef = refType;
            _indicationTest = testType;

            // Headings are rewritten for reference columns 1 and 2, each with "Ref-n" in the first
            // row and a unit in the second row, which replaces any serial-number text.
            for (int i = 1; i <= 2; i++)
            {
                var tableonell = TableTopLeft[0][i];
                if (tableonell != null)
                    TableTopLeft.SetCellText(tableonell, "Ref-" + i, this.TableTopLeft.ForeColor, true);
                string UnitsString = sysUnit.Name;
                if (_indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Electrical)
                {
                    UnitsString = elecRefUnit.Name;

                    bool isVUnit = false;
                    bool isOUnit = false;
                    // For column i, each setpoint's (i−1)th reference channel is checked: a
                    // resistance function sets the resistance flag and ends the scan, and a
                    // voltage or EMF function sets the millivolt flag.
                    foreach (var sp in testManager.TaskInfo.Config.SetpointsInfo.SetpointsInfo)
                    {
                        if (testManager.TaskInfo.Config.GetSetpointRefChannels(sp.Index)[i - 1] == null)
                        {
                            continue;
                        }
                        var refConfig = testManager.TaskInfo.Config.GetSetpointRefChannels(sp.Index)[i - 1].EConfig;
                        if (refConfig.ElectricalFuncType == ElectricalFunctionType.Resistance || refConfig.ElectricalFuncType == ElectricalFunctionType.ResistanceMultiChannel)
                        {
                            isOUnit = true;
                            break;
                        }
                        if (refConfig.ElectricalFuncType == ElectricalFunctionType.Voltage || refConfig.ElectricalFuncType == ElectricalFunctionType.EMFMultiChannel
                            || refConfig.ElectricalFuncType == ElectricalFunctionType.VoltageMultiChannel || refConfig.ElectricalFuncType == ElectricalFunctionType.EMF)
                        {
                            isVUnit = true;
                        }
                    }
                    // Example: setpoints using EMF then resistance set both flags, giving
                    // elecRefUnit.Name + "/mV"; resistance first stops the scan and keeps
                    // elecRefUnit.Name; voltage or EMF only gives "mV".
                    if (isVUnit && isOUnit)
                        UnitsString = string.Format("{0}/{1}", elecRefUnit.Name, "mV");
                    else if(isVUnit)
                        UnitsString = "mV";
                }

                var tabletwocell = TableTopLeft[1][i];
                if (tabletwocell != null)
                    TableTopLeft.SetCellText(tabletwocell, UnitsString, this.TableTopLeft.ForeColor, true);
            }


            // The title is recomputed from the new test display mode.
            lblUUTTitle.Text = string.Format("UUT ({0})", _indicationTest == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? sysUnit.Name : elecTestUnit.Name);


            Dictionary<string, List<DataCell[]>> test;
            Dictionary<string, List<DataCell[]>> reference;
            // Each list returned is indexed by setpoint and then by reading, per channel name, and
            // the cells are filled from it in the new display mode.
            testManager.GetTestReadingData(out reference, out test);

            foreach (KeyValuePair<string, List<DataCell[]>> pair in test) // 单通道数据
            {
                // Channels without a column in the main pane are skipped.
                if (channelColumnIndex.ContainsKey(pair.Key))
                {
                    int columnIndex = channelColumnIndex[pair.Key];
                    for (int setpointIndex = 0; setpointIndex < testManager.TaskInfo.RunningSetpoints.Count; setpointIndex++)
                    {
                        if (pair.Value.Count > setpointIndex)
                        {
                            for (int loopIndex = 0; loopIndex < testManager.TaskInfo.RunningInfo.ReadingCount; loopIndex++)
                            {
                                // Row = setpoint × ReadingCount + reading; e.g. ReadingCount 4,
                                // setpoint 2, reading 1 gives row 9. This matches
                                // InitializeTables' layout only when ReadingCount equals the rows
                                // per setpoint.
                                int rowIndex = setpointIndex *  testManager.TaskInfo.RunningInfo.ReadingCount + loopIndex;
                                if (pair.Value[setpointIndex].Length > loopIndex)
                                {
                                    Table.SetCellText(rowIndex, columnIndex,
                                        SelreFen.Conversion.TextConverter.Format(
                                        _indicationTest == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? this.sysUnit.ConvertFromCelsius(pair.Value[setpointIndex][loopIndex].TempValueCelsius) :
                                        pair.Value[setpointIndex][loopIndex].ElectricalValue, 6, true));
                                }
                                else
                                {
                                    // Readings not yet taken are blanked, so values shown before
                                    // the mode change do not remain.
                                    Table.SetCellText(rowIndex, columnIndex, string.Empty);
                                }
                            }
                        }
                        else
                        {
                            for (int loopIndex = 0; loopIndex < testManager.TaskInfo.RunningInfo.ReadingCount; loopIndex++)
                            {
                                int rowIndex =  setpointIndex * testManager.TaskInfo.RunningInfo.ReadingCount + loopIndex;
                                Table.SetCellText(rowIndex, columnIndex, string.Empty);
                            }
                        }
                    }
                }
            }

            foreach (KeyValuePair<string, List<DataCell[]>> pair in reference) // Refrence通道数据
            {
                // Reference data is written only for keys that InitializeTables mapped to a
                // TableLeft column.
                if (refColumnIndex.ContainsKey(pair.Key))
                {
                    int columnIndex = refColumnIndex[pair.Key];

                    for (int setpointIndex = 0; setpointIndex < testManager.TaskInfo.RunningSetpoints.Count; setpointIndex++)
                    {
                        if (pair.Value.Count > setpointIndex)
                        {
                            for (int loopIndex = 0; loopIndex < testManager.TaskInfo.RunningInfo.ReadingCount; loopIndex++)
                            {
                                int rowIndex = setpointIndex * testManager.TaskInfo.RunningInfo.ReadingCount + loopIndex;
                                if (pair.Value[setpointIndex].Length > loopIndex)
                                {
                                    TableLeft.SetCellText(rowIndex, columnIndex,
                                        SelreFen.Conversion.TextConverter.Format(
                                        _indicationRef == LANTAFEN.Apps.SensorTest.Enum.IndicationType.Temperature ? this.sysUnit.ConvertFromCelsius(pair.Value[setpointIndex][loopIndex].TempValueCelsius) :
                                        pair.Value[setpointIndex][loopIndex].ElectricalValue, 6, true));
                                }
                                else
                                {
                                    TableLeft.SetCellText(rowIndex, columnIndex, string.Empty);
                                }
                            }
                        }
                        else
                        {
                            for (int loopIndex = 0; loopIndex < testManager.TaskInfo.RunningInfo.ReadingCount; loopIndex++)
                            {
                                int rowIndex = setpointIndex * testManager.TaskInfo.RunningInfo.ReadingCount + loopIndex;
                                TableLeft.SetCellText(rowIndex, columnIndex, string.Empty);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replays stored results into both panes for every running setpoint, loop and trip, then
        /// restores normal row styling.
        /// </summary>
        public void RefreshCurrentData(TestData testData)
        {
            var currentTask = this.testManager.TaskInfo;

            if (currentTask != null)
            {
                // showEc is always true, so a Ref-2 value is looked up for every row and written
                // to column 2.
                bool showEc = true;

                for (int spIndex = 0; spIndex < currentTask.RunningSetpoints.Count; spIndex++)
                {
                    for (int cIndex = 0; cIndex < currentTask.RunningInfo.LoopCount; cIndex++)
                    {
                        // Bidirectional order has two trips per loop; other orders have one.
                        int tripCount = currentTask.RunningInfo.SampleOrder == OrderType.Bidirectional ? 2 : 1;
                        for (int tIndex = 0; tIndex < tripCount; tIndex++)
                        {
                            // SPRT results are split by IsRoot2 and indexed by the setpoint's
                            // configured Index, and each loop's FirstLoop cell is used, so both
                            // trips of a loop get the same value.
                            if (currentTask.Config.TestChannelInfoConfig.TestType == LANTAFEN.Apps.SensorTest.Enum.TestSensorType.SPRT)
                            {
                                RunningSetpointInfo sp = currentTask.RunningSetpoints.GetSetpoint(spIndex);
                                DataCollection[] refResults = testData.GetChannelResults(TestData.REF1CHANNEL_NAME, false, sp.IsRoot2);
                                if (refResults != null && sp.SetpointInfo.Index < refResults.Length && refResults[sp.SetpointInfo.Index] != null)
                                {
                                    var refCell = refResults[sp.SetpointInfo.Index].DataLoop[cIndex].FirstLoop;
                                    if (refCell != null)
                                    {
                                        this.SetTableRefCell(spIndex, cIndex, tIndex, 1, refCell);
                                    }
                                }
                            }
                            else // Other
                            {
                                // Other sensor types fetch data per trip, with tIndex == 0
                                // selecting the first trip.
                                DataCell refCell = testData.GetLoopData(TestData.REF1CHANNEL_NAME, spIndex, cIndex, tIndex == 0);
                                if (refCell != null)
                                {
                                    this.SetTableRefCell(spIndex, cIndex, tIndex, 1, refCell);
                                }
                            }

                            if (showEc) // 内部判断是否显示
                            {
                                DataCell refCell1 = testData.GetLoopData(TestData.REF2CHANNEL_NAME, spIndex, cIndex, tIndex == 0);
                                if (refCell1 != null)
                                {
                                    this.SetTableRefCell(spIndex, cIndex, tIndex, 2, refCell1);
                                }
                            }

                            if (currentTask.Config.TestChannelInfoConfig.TestType == LANTAFEN.Apps.SensorTest.Enum.TestSensorType.SPRT)
                            {
                                RunningSetpointInfo sp = currentTask.RunningSetpoints.GetSetpoint(spIndex);
                                foreach (var ch in currentTask.Config.TestChannelInfoConfig.TestChannelsInfo)
                                {
                                    DataCollection[] results = testData.GetChannelResults(ch.Id.ToString(), false, sp.IsRoot2);
                                    if (results != null && sp.SetpointInfo.Index < results.Length && results[sp.SetpointInfo.Index] != null)
                                    {
                                        var cell = results[sp.SetpointInfo.Index].DataLoop[cIndex].FirstLoop;
                                        if (cell != null)
                                        {
                                            // Stored readings go through the live handler, so the
                                            // cell lookup, standard-resistor routing and
                                            // formatting are the same as for incoming data.
                                            this.Entity_OnTestReadingDataReceived(spIndex, cIndex, tIndex, ch.GetTestChannel(currentTask.Config.TestChannelInfoConfig.TestType), cell);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (var ch in currentTask.Config.TestChannelInfoConfig.TestChannelsInfo)
                                {
                                    DataCell cell = testData.GetLoopData(ch.Id.ToString(), spIndex, cIndex, tIndex == 0);
                                    if (cell != null)
                                    {
                                        this.Entity_OnTestReadingDataReceived(spIndex, cIndex, tIndex, ch.GetTestChannel(currentTask.Config.TestChannelInfoConfig.TestType), cell);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every replayed cell was written in the active style, so this pass puts back the
            // default font and stripes, except for a row matching GetTestRowIndex(−1, 0, 0).
            this.Entity_OnRunningIndexChanged(-1, 0, 0);
        }

        /// <summary>
        /// Same replay for the SPRT test-point layout: rows follow testPoints, and there is no
        /// Ref-2 pass because that layout has no Ref-2 column.
        /// </summary>
        public void RefreshCurrentData(TestData testData, List<RunningSetpointInfo> testPoints)
        {
            var currentTask = this.testManager.TaskInfo;

            if (currentTask != null)
            {
                // Reference data is always looked up under REF1CHANNEL_NAME and written to column
                // 1.
                string refChname = TestData.REF1CHANNEL_NAME;
                for (int spIndex = 0; spIndex < testPoints.Count; spIndex++)
                {
                    for (int cIndex = 0; cIndex < currentTask.RunningInfo.LoopCount; cIndex++)
                    {
                        int tripCount = currentTask.RunningInfo.SampleOrder == OrderType.Bidirectional ? 2 : 1;
                        for (int tIndex = 0; tIndex < tripCount; tIndex++)
                        {
                            if (currentTask.Config.TestChannelInfoConfig.TestType == LANTAFEN.Apps.SensorTest.Enum.TestSensorType.SPRT)
                            {
                                RunningSetpointInfo sp = testPoints[spIndex];
                                DataCollection[] refResults = testData.GetChannelResults(refChname.ToString(), false, sp.IsRoot2);
                                if (refResults != null && sp.SetpointInfo.Index < refResults.Length && refResults[sp.SetpointInfo.Index] != null)
                                {
                                    var refCell = refResults[sp.SetpointInfo.Index].DataLoop[cIndex].FirstLoop;
                                    if (refCell != null)
                                    {
                                        this.SetTableRefCell(spIndex, cIndex, tIndex, 1, refCell);
                                    }
                                }
                            }
                            else // Other
                            {
                                DataCell refCell = testData.GetLoopData(refChname.ToString(), spIndex, cIndex, tIndex == 0);
                                if (refCell != null)
                                {
                                    this.SetTableRefCell(spIndex, cIndex, tIndex, 1, refCell);
                                }
                            }

                            if (currentTask.Config.TestChannelInfoConfig.TestType == LANTAFEN.Apps.SensorTest.Enum.TestSensorType.SPRT)
                            {
                                RunningSetpointInfo sp = testPoints[spIndex];
                                foreach (var ch in currentTask.Config.TestChannelInfoConfig.TestChannelsInfo)
                                {
                                    DataCollection[] results = testData.GetChannelResults(ch.Id.ToString(), false, sp.IsRoot2);
                                    if (results != null && sp.SetpointInfo.Index < results.Length && results[sp.SetpointInfo.Index] != null)
                                    {
                                        var cell = results[sp.SetpointInfo.Index].DataLoop[cIndex].FirstLoop;
                                        if (cell != null)
                                        {
                                            this.Entity_OnTestReadingDataReceived(spIndex, cIndex, tIndex, ch.GetTestChannel(currentTask.Config.TestChannelInfoConfig.TestType), cell);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (var ch in currentTask.Config.TestChannelInfoConfig.TestChannelsInfo)
                                {
                                    DataCell cell = testData.GetLoopData(ch.Id.ToString(), spIndex, cIndex, tIndex == 0);
                                    if (cell != null)
                                    {
                                        this.Entity_OnTestReadingDataReceived(spIndex, cIndex, tIndex, ch.GetTestChannel(currentTask.Config.TestChannelInfoConfig.TestType), cell);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            this.Entity_OnRunningIndexChanged(-1, 0, 0);
        }
        #endregion

        #region 私有方法

        /// <summary>
        /// Moves both panes bound to the horizontal scroller; the result is true only if the main
        /// pane and the header both accept the new position.
        /// </summary>
        protected bool OnHScrolling(AnimationScroller scroller, int newPos)
        {
            bool result = true;
            if (Table != null)
            {
                result &= Table.OnHScrolling(scroller, newPos);
            }

            if (TableTop != null)
            {
                result &= TableTop.OnHScrolling(scroller, newPos);
            }
            return result;
        }

        /// <summary>
        /// Moves the main pane and the left pane together, so rows stay level; the result is true
        /// only if both accept the position.
        /// </summary>
        protected bool OnVScrolling(AnimationScroller scroller, int newPos)
        {
            bool result = true;

            if (Table != null)
            {
                result &= Table.OnVScrolling(scroller, newPos);
            }

            if (TableLeft != null)
            {
                result &= TableLeft.OnVScrolling(scroller, newPos);
            }
            return result;
        }

        /// <summary>
        /// Disposes the designer container if there is one, then lets the base control dispose.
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
        /// Sets DPI scaling and the default 1160 × 720 size; the 1150-pixel width used in
        /// InitializeTables is based on this default width.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ucTestTableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ucTestTableView";
            this.Size = new System.Drawing.Size(1160, 720);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
