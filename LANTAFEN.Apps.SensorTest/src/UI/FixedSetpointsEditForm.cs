/*
 * Lets the user edit a TestConfig's setpoint list and its SPRT self-heating options in a
 * full-screen form. The constructor reads the channel's SprtDUTConfig and the setpoints, then
 * builds two tables in code: a fixed two-row header and a body with one row per SetpointInfo, each
 * row bound to its setpoint. Add, delete, sort and setpoint-cell taps open child dialogs. Their
 * results replace the whole list through Config.UpdateAllSetpoints, and the body is then rebuilt
 * or its texts rewritten. Method cells and the self-heat controls write straight into the bound
 * objects. The next-step button runs CheckSPRTPoints and sets DialogResult.OK only if the check
 * passes or the user accepts the missing points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using LANTAFEN.UI.Base;
using LANTAFEN.UI.Components;
using LANTAFEN.UI.TempControllers;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.UI.Settings;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class FixedSetpointsEditForm : ucForm
    {
        /// <summary>
        /// Column widths shared by tableHead and tableSp, so header and body columns line up;
        /// 200+275+300+300 = 1075 of the 1150-pixel table width.
        /// </summary>
        private static readonly int TableSetpointWidth = 200;
        private static readonly int TableStabilityWidth = 275;
        private static readonly int TableFixedWidth = 300;
        private static readonly int TableCompareWidth = 300;

        /// <summary>
        /// Replaced in the constructor by the system unit; used to label headers and to convert
        /// Celsius values for display.
        /// </summary>
        private TemperatureUnit sysUnit = TemperatureUnit.C;

        /// <summary>
        /// Overwritten in the constructor with the calibration items whose CoefficientType matches
        /// the channel config.
        /// </summary>
        private SPRTCalItemInfo posCalItem = SPRTCalItemInfo.a7b7c7;
        private SPRTCalItemInfo negCalItem = SPRTCalItemInfo.a4b4;

        /// <summary>
        /// Both tables are built in code, not in the designer: tableHead holds the fixed two-row
        /// header, and tableSp holds the setpoint rows and is rebuilt whenever the list changes.
        /// </summary>
        private ucTable tableSp;
        private ucTable tableHead;

        /// <summary>
        /// The caller's config is kept, not copied; handlers write into it as soon as the user
        /// acts, and Config hands back the same object.
        /// </summary>
        private TestConfig _config;

        /// <summary>
        /// 选择激活的固定点颜色
        /// </summary>
        private Color AcitiveFixedForeColor = Color.FromArgb(0, 176, 80);

        /// <summary>
        /// 激活固定点背景色
        /// </summary>
        private Color AcitiveFixedBackColor = Color.FromArgb(12, 12, 12);

        public FixedSetpointsEditForm(TestConfig config)
        {
            InitializeComponent();
            this._config = config;
            sysUnit = SystemSettings.SystemTemperatureUnit;

            // Layout stays suspended while properties are set and tables are added, and resumes
            // once at the end; the first table fill passes false so only this final ResumeLayout
            // lays out.
            this.SuspendLayout();
            lblFixedSetpointHead.Transparent = false;
            lblMessage.Transparent = false;

            titleBar.Title = StringsManager.GetString("LANTAFEN_Setpoint");
            lblFixedSetpointHead.Font = new Font("Lucida Sans Unicode", 16f,FontStyle.Bold);
            btnZeroPower.Font = btnSelfHeat.Font = new Font("Lucida Sans Unicode", 20f, FontStyle.Bold);

            lblFixedSetpointHead.BackColor = lblMessage.BackColor = Color.FromArgb(41, 78, 111);

            lblFixedSetpointHead.Text = string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.Name);

            lblMessage.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_AttentionFixedSetpoint");
            lblMessage.Font = new Font("Arial", 16f, FontStyle.Regular);
            lblMessage.ForeColor = Color.FromArgb(234, 112, 13);

            btnSort.Image = ImagesManager.Sort;
            // Negative-range items come from GetItems(false, ...) and positive-range items from
            // GetItems(true, ...), both over -273.15 to 1000.
            List<SPRTCalItemInfo> calItems1 = SPRTCalItemInfo.GetItems(false, -273.15, 1000);
            List<SPRTCalItemInfo> calItems2 = SPRTCalItemInfo.GetItems(true, -273.15, 1000);
            // The cast result is dereferenced straight away, so this form needs a channel config
            // that is a SprtDUTConfig.
            SprtDUTConfig sprtDConfig = config.TestChannelInfoConfig as SprtDUTConfig;
            posCalItem = calItems2.Find(x => x.CoefficientType == sprtDConfig.PosCoefficientType);
            negCalItem = calItems1.Find(x => x.CoefficientType == sprtDConfig.NegCoefficientType);
            InitializeTable(config.SetpointsInfo);


            btnAdd.Image = ImagesManager.File_Add;
            btnDelete.Image = ImagesManager.File_Minus;
            // Zero-power and stabilizing-time controls are shown only while self-heating is on,
            // the same rule btnSelfHeat_Tapped keeps later.
            btnSelfHeat.Checked = sprtDConfig.EnableSelfHeat;
            btnZeroPower.Visible = sprtDConfig.EnableSelfHeat;
            liSelfStabilityTime.AutoAdjustmentFont = false;
            liSelfStabilityTime.Visible = sprtDConfig.EnableSelfHeat;
            liSelfStabilityTime.TailText = sprtDConfig.SelfHeatStabilizingTime.ToString();
            btnZeroPower.Checked = sprtDConfig.EnableZeroPower;

            // With no DialogResult on the bottom button the form does not close by itself;
            // BottomButton_Tapped decides after the setpoint check.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;
            btnPrev.Image = ImagesManager.AutoStep_PrevStep;
            btnPrev.DialogResult = DialogResult.No;

            this.ResumeLayout(false);
        }
        public TestConfig Config
        {
            get { return _config; }
        }

        private void InitializeTable(SetpointsList setpointList)
        {
            tableHead = new ucTable();
            tableHead.Size = new Size(1150, 80);
            // The header sits at y=85 with two 40-pixel rows (80 high), so the body starts at
            // 85+80=165, and its 550 pixels end at 715, just above the controls at y=725.
            tableHead.Location = new Point(5, 85);
            tableHead.ColumnHeadAlwaysVisible = false;
            tableHead.ColumnHeadHeight = 0;

            tableHead.Parent = this;

            tableSp = new ucTable();
            tableSp.Size = new Size(1150, 550);
            tableSp.Location = new Point(5, 165);
            tableSp.ColumnHeadHeight = 0;
            tableSp.ColumnHeadAlwaysVisible = false;

            tableSp.Parent = this;

            // Five columns: setpoint, stability, fixed-point method, comparison method, and a
            // zero-width Source column that only carries text.
            tableHead.AddColumn("setpoints", TableSetpointWidth);
            tableHead.AddColumn("Stability", TableStabilityWidth);
            tableHead.AddColumn("Fixed", TableFixedWidth);
            tableHead.AddColumn("Compare", TableCompareWidth);
            tableHead.AddColumn("Source",0);  //小于1的时候将会隐藏
           
            tableHead.AddRow(40, string.Empty);
            tableHead.AddRow(40, string.Empty);
            // MergeCells takes start row, start column, end row, end column. The setpoint and
            // stability headings span both header rows, while the test-method heading spans
            // columns 2–3 of row 0 only, leaving row 1 for the two method sub-headings.
            var headCell = tableHead.MergeCells(0, 0, 1, 0);
            headCell.Text = string.Format("{0}({1})", StringsManager.GetString("LANTAFEN_Setpoint") ,sysUnit.Name);
            var headcell2 = tableHead.MergeCells(0, 1, 1, 1);
            headcell2.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_StabilityCondition");

            var headcell3 = tableHead.MergeCells(0, 2, 0, 3);
            headcell3.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_TestMethod");

            tableHead[1][2].Text = string.Format("{0} (REF1)", StringsManager.GetString("LANTAFEN_Apps_SPRT_FixedPoint"));
            tableHead[1][3].Text = StringsManager.GetString("LANTAFEN_Apps_SPRT_Comparison");

      
            RefreshTableSp(setpointList, false);
        }

        private void RefreshTableSp(SetpointsList setpointList, bool performLayout)
        {
            // Full rebuild: all columns and rows are cleared and recreated, so this is used
            // whenever rows may be added, removed or reordered.
            tableSp.SuspendLayout();
            tableSp.Clear();
            tableSp.AddColumn("setpoints", TableSetpointWidth);
            tableSp.AddColumn("Stability", TableStabilityWidth);
            tableSp.AddColumn("Fixed", TableFixedWidth);
            tableSp.AddColumn("Compare", TableCompareWidth);
            tableSp.AddColumn("Source", 0);  //小于1的时候将会隐藏
          
            for (int i=0;i<setpointList.Count;i++)
            {
                SetpointInfo si = setpointList.GetSetpoint(i);
                List<string> colText = new List<string>();
                colText.Add(string.Format("{0},{1}", si.ToString(), EnumDescription.GetEnumDescription(si.PointType)));
                // Tolerance is rounded to five decimals for display; e.g. 0.0012345678 with a
                // 10-minute stability time shows as "0.00123 Ω , 10 min ".
                colText.Add(string.Format("{0} Ω , {1} min ", Math.Round(si.StabilityTolerance, 5),si.StabilityTime));

                TableRow row = tableSp.AddRow(80, colText.ToArray());
                // The bound SetpointInfo is what every cell handler and RefreshTableSpPoints read
                // back, so each row stays paired with its setpoint.
                row.BindingObject = si;

                // A check image marks the selected method in column 2 (fixed point) or column 3
                // (comparison), never both.
                if (si.TestMethod == SPRTTestMethod.FixedPointMethod)
                {
                    row[2].Image = ImagesManager.ItemChecked;
                    row[3].Image = null;
                }
                else
                {
                    row[2].Image = null;
                    row[3].Image = ImagesManager.ItemChecked;
                }

                row[4].Text = si.RelationTempSource;

                // Removing before adding keeps each handler attached only once per cell.
                row[2].OnTableCellClick -= FixedMethodCellClick;
                row[2].OnTableCellClick += FixedMethodCellClick;
                row[3].OnTableCellClick -= ComparedMethodCellClick;
                row[3].OnTableCellClick += ComparedMethodCellClick;
                
                row[4].OnTableCellClick -= OnRelationTempSourceClick;
                row[4].OnTableCellClick += OnRelationTempSourceClick;

                // Both text columns open the same setpoint editor.
                row[0].OnTableCellClick -= SetpointCellClick;
                row[0].OnTableCellClick += SetpointCellClick;
                row[1].OnTableCellClick -= SetpointCellClick;
                row[1].OnTableCellClick += SetpointCellClick;
            }
         
            // performLayout is false on the first fill from the constructor, whose own
            // ResumeLayout lays out, and true after later edits.
            tableSp.ResumeLayout(performLayout);
        }

        private void RefreshTableSpPoints(SetpointsList setpointList)
        {
            // Rewrites the text and method images of the existing rows from their bound
            // SetpointInfo objects, without adding, removing or reordering rows.
            tableSp.SuspendLayout();
            foreach (TableRow r in tableSp.Rows)
            {
                // Rows without a bound SetpointInfo are skipped.
                SetpointInfo si = r.BindingObject as SetpointInfo;
                if (si != null)
                {
                    tableSp.SetCellText(r[0], string.Format("{0},{1}", si.ToString(), EnumDescription.GetEnumDescription(si.PointType)), Color.Empty);
                    tableSp.SetCellText(r[1], string.Format("{0} Ω , {1} min ", Math.Round(si.StabilityTolerance, 5), si.StabilityTime), Color.Empty);
                    if (si.TestMethod == SPRTTestMethod.FixedPointMethod)
                    {
                        r[2].Image = ImagesManager.ItemChecked;
                        r[3].Image = null;
                    }
                    else
                    {
                        r[2].Image = null;
                        r[3].Image = ImagesManager.ItemChecked;
                    }
                }
            }

            tableSp.Invalidate();
            tableSp.ResumeLayout(true);
        }

   
    
        void SetpointCellClick(object sender, EventArgs e)
        {
            // Indexes inside the current list open SetpointInfoForm for that setpoint; any other
            // setpoint falls back to the add flow (Index -1) or the delete flow.
            TableCell cell = sender as TableCell;
            //限制cell的是否可以点击的属性没作用。投机取巧的方法
            if (cell != null && cell.Row != null)
            {
                SetpointInfo si = cell.Row.BindingObject as SetpointInfo;
                if (si != null)
                {
                    if (this.Config.SetpointsInfo != null && si.Index >= 0 && si.Index < this.Config.SetpointsInfo.Count)
                    {
                        using (var sif = new SetpointInfoForm(Config.SetpointsInfo, si, Config.SetpointsInfo.RangeLow, Config.SetpointsInfo.RangeHigh))
                        {
                            if (sif.ShowDialog() == DialogResult.OK)
                            {
                                // The dialog returns the whole edited list, which replaces the
                                // config's list; only texts are rewritten here because the rows
                                // are kept.
                                Config.UpdateAllSetpoints(sif.SetpointsInfoList);
                                this.RefreshTableSpPoints(this.Config.SetpointsInfo);
                            }
                        }
                    }
                    else
                    {
                        if (si.Index == -1)
                        {
                            // The tapped cell is passed on as sender, so the add or delete handler
                            // runs as if its toolbar button had been tapped.
                            this.btnFixedAdd_Tapped(sender, new EventArgs());
                        }
                        else
                        {
                            this.btnFixedDelete_Tapped(sender, new EventArgs());
                        }
                    }
                }
            }
        }

        void OnRelationTempSourceClick(object sender, EventArgs e)
        {

        }

        void ComparedMethodCellClick(object sender, EventArgs e)
        {
            TableCell cell = sender as TableCell;
            if (cell != null && cell.Row != null)
            {
                SetpointInfo si = cell.Row.BindingObject as SetpointInfo;
                if (si != null)
                {
                        // Changes the bound SetpointInfo in place, moves the check image to column
                        // 3 and blanks the text of column 2.
                        si.TestMethod = SPRTTestMethod.ComparisonMethod;
                        cell.Row[2].Image = null;
                        cell.Row[3].Image = ImagesManager.ItemChecked;
                        tableSp.SetCellText(cell.Row[2], string.Empty,Color.Empty);
                }
            }
        }

        void FixedMethodCellClick(object sender, EventArgs e)
        {
            TableCell cell = sender as TableCell;
            if (cell != null && cell.Row != null)
            {
                SetpointInfo si = cell.Row.BindingObject as SetpointInfo;

                if (si != null)
                {
                        // Mirror of ComparedMethodCellClick: marks fixed point in column 2 and
                        // blanks column 3's text.
                        si.TestMethod = SPRTTestMethod.FixedPointMethod;
                        cell.Row[2].Image = ImagesManager.ItemChecked;
                        cell.Row[3].Image = null;
                        tableSp.SetCellText(cell.Row[3], string.Empty, Color.Empty);
                }
            }
        }

        void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Only RTD channels whose test methods include SPRT are checked; the inner if has no
            // braces and forms the whole body of the SPRT test.
            if (Config.TestChannelInfoConfig is RtdDUTConfig)
            {
                List<IndexingMethod> testMethods = (Config.TestChannelInfoConfig as RtdDUTConfig).TestMethods;
                if (testMethods.Contains(IndexingMethod.SPRT))
                if (!CheckSPRTPoints(Config.TestChannelInfoConfig as SprtDUTConfig, Config.SetpointsInfo))
                {
                    // When required fixed points are missing the user may still go on with Yes;
                    // any other answer returns and keeps the form open.
                    if(IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_LackSetpointsSprt"),
                                titleBar.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                }
            }


            // Setting DialogResult to OK ends the modal form, with the edited Config available to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnFixedAdd_Tapped(object sender, EventArgs e)
        {
            SprtDUTConfig dc_config = Config.TestChannelInfoConfig as SprtDUTConfig;
          
            // The allowed point types come from the channel's positive and negative coefficient
            // types.
            List<TestPointType> containsPointsType =SprtDUTConfig.GetContainsPointsType(dc_config.PosCoefficientType,
                dc_config.NegCoefficientType);
            // With 20 or more allowed types, a warning is shown instead of the choice list.
            if (containsPointsType.Count>=20)
            {
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgTooMuchSetpoints"),
                    StringsManager.GetString("LANTAFEN_Setpoint"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            List<string> s_tmp = containsPointsType.ConvertAll<string>(GetTestPointTypeTips);
            // -1 opens the list with nothing selected; the chosen index is range-checked below
            // before use.
            using (RadioListForm frm = new RadioListForm(StringsManager.GetString("LANTAFEN_Setpoint"), s_tmp.ToArray(), -1))
            {
                if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (frm.SelectedIndex >= 0 && frm.SelectedIndex<containsPointsType.Count)
                    {
                        TestPointType allow_sp = containsPointsType[frm.SelectedIndex];
                        // The new setpoint starts at the default temperature of the chosen point
                        // type and takes index Count, so it would follow the last existing one. It
                        // copies the list-wide sampling, residence, stability and target settings.
                        SetpointInfo newSi = new SetpointInfo(FixedPoints.GetPointDefaultPoint(allow_sp), Config.SetpointsInfo.Count)
                        {
                            PointType = allow_sp,
                            SampleInterval = Config.SetpointsInfo.AllSampleInterval,
                            ResidenceSeconds = Config.SetpointsInfo.AllResidenceSeconds,
                            StabilityTime = Config.SetpointsInfo.AllStabilityTime,
                            StabilityTolerance = Config.SetpointsInfo.AllStabilityTolerance,
                            TargetTolerance = Config.SetpointsInfo.AllTargetTolerance
                        };
                     
                        using (SetpointInfoForm sif = new SetpointInfoForm(Config.SetpointsInfo, newSi, Config.SetpointsInfo.RangeLow, Config.SetpointsInfo.RangeHigh))
                        {
                            if (sif.ShowDialog() == DialogResult.OK)
                            {
                                Config.UpdateAllSetpoints(sif.SetpointsInfoList);
                                // Rebuilt rather than retexted because the list may now hold a
                                // different number of rows.
                                RefreshTableSp(Config.SetpointsInfo, true);
                            }
                        }
                    }
                }
            }
        }

        private void btnFixedDelete_Tapped(object sender, EventArgs e)
        {
            // The range text shows RangeLow and RangeHigh converted from Celsius into the system
            // unit; in Celsius mode a range of 0 to 420 reads "(0~420)" followed by the unit name.
            using (var pfrm = new SetpointsDeleteForm( string.Format("({0}~{1}){2}", sysUnit.ConvertFromCelsius(Config.SetpointsInfo.RangeLow),
                sysUnit.ConvertFromCelsius(Config.SetpointsInfo.RangeHigh),sysUnit.Name),4,1,16,Config.SetpointsInfo.SetpointsInfo))
            {
                if (pfrm.ShowDialog() == DialogResult.OK)
                {
                    // The dialog's resulting points replace the list, and then the table is
                    // rebuilt.
                    Config.UpdateAllSetpoints(pfrm.Points);
                    RefreshTableSp(Config.SetpointsInfo, true);
                }
            }
        }

        /// <summary>
        /// 是否启用自加热效应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelfHeat_Tapped(object sender, EventArgs e)
        {
            // Does nothing unless the channel config is a SprtDUTConfig.
            if (Config.TestChannelInfoConfig is SprtDUTConfig)
            {
                SprtDUTConfig dc = Config.TestChannelInfoConfig as SprtDUTConfig;
                //启用自加热
                dc.EnableSelfHeat = btnSelfHeat.Checked;
                btnZeroPower.Visible = dc.EnableSelfHeat;
                liSelfStabilityTime.Visible = dc.EnableSelfHeat;
                // Turning self-heating off also clears zero power, so EnableZeroPower can be true
                // only while EnableSelfHeat is; the hidden zero-power button is unchecked to
                // match.
                if (dc.EnableSelfHeat == false)
                {
                    dc.EnableZeroPower = false;
                    btnZeroPower.Checked = false;
                }
            }
        }

        /// <summary>
        /// 是否启用零功率比
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnZeroPower_Tapped(object sender, EventArgs e)
        {
            if (Config.TestChannelInfoConfig is SprtDUTConfig)
            {
                SprtDUTConfig dc = Config.TestChannelInfoConfig as SprtDUTConfig;
                // Stores the button's checked state straight into the channel config.
                dc.EnableZeroPower = btnZeroPower.Checked;
            }
        }


        private void FixedSetpointsEditForm_Closing(object sender, CancelEventArgs e)
        {
        }

        /// <summary>
        /// Returns false when the setpoints lack the fixed points the channel's coefficient types
        /// need; BottomButton_Tapped then asks the user whether to continue.
        /// </summary>
        private static bool CheckSPRTPoints(SprtDUTConfig sprtDConfig,SetpointsList setpoints)
        {
            List<SetpointInfo> sgList = setpoints.SetpointsInfo;
            //检查是否是否包括了固定点温度，如果不包括，则提示
            Dictionary<TestPointType, int> dic_pos_sepoints = new Dictionary<TestPointType, int>();
            // Each dictionary is keyed by point type, so several setpoints of one type count once;
            // the stored index is kept, but only the counts and keys are tested below.
            Dictionary<TestPointType, int> dic_neg_sepoints = new Dictionary<TestPointType, int>();
            Dictionary<TestPointType, int> dic_other_sepoints = new Dictionary<TestPointType, int>();
            //正温部分
            foreach (SetpointInfo si in sgList)
            {
                //Unknown的情况就是用户自己编辑的
                switch (si.PointType)
                {
                    //正系数的部分
                    case TestPointType.Ga_TP:
                    case TestPointType.In_FP:
                    case TestPointType.Sn_FP:
                    case TestPointType.Zn_FP:
                    case TestPointType.Al_FP:
                    case TestPointType.Ag_FP:
                        dic_pos_sepoints[si.PointType] = si.Index;
                        break;
                    //负系数的部分
                    case TestPointType.Ar_TP:
                    case TestPointType.Hg_TP:
                        dic_neg_sepoints[si.PointType] = si.Index;
                        break;
                    //其它
                    case TestPointType.TPW:
                        dic_other_sepoints[si.PointType] = si.Index;
                        break;
                    //用户自己设置的
                    case TestPointType.Unknow:
                        // User-entered points count as a fixed point when within 1% of the range
                        // span, tried in the order below, and the first match wins. Example:
                        // RangeLow -200 and RangeHigh 1000 give a window of about 12. A setpoint
                        // of 420 misses Ag, Al, Ga, In and Sn and is counted as Zn, since
                        // |420-419.527| = 0.473.
                        double smallStab = Math.Abs(setpoints.RangeHigh - setpoints.RangeLow) * 0.01f;
                        if (Math.Abs(si.Setpoint - 961.78) <= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.Ag_FP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 660.323) <= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.Al_FP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 29.7646) <= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.Ga_TP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 156.5985) <= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.In_FP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 231.928)<= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.Sn_FP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 419.527)<= smallStab)
                        {
                            dic_pos_sepoints[TestPointType.Zn_FP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - 0.01) <= smallStab)
                        {
                            dic_other_sepoints[TestPointType.TPW] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - -38.8344)<= smallStab)
                        {
                            dic_neg_sepoints[TestPointType.Hg_TP] = si.Index;
                        }
                        else if (Math.Abs(si.Setpoint - -189.3442) <= smallStab)
                        {
                            dic_neg_sepoints[TestPointType.Ar_TP] = si.Index;
                        }

                        break;
                    default:
                        break;
                }
            }

            // Without a TPW point the check fails, whatever the coefficient types are.
            if (dic_other_sepoints.Count < 1)
                return false;
            
            // Only the number of distinct positive types is compared, not which ones: a6b6c6d
            // needs 4, a7b7c7 needs 3, a8b8 and a9b9 need 2, and a10 and a11 need 1; other types
            // need none.
            switch (sprtDConfig.PosCoefficientType)
            {
                case SPRTCoefficientType.a6b6c6d:
                    if (dic_pos_sepoints.Count < 4)//Zn Al Sn Ag
                        return false;
                    break;
                case SPRTCoefficientType.a7b7c7:
                    if (dic_pos_sepoints.Count < 3)//缺少ln Al Sn
                        return false;
                    break;
                case SPRTCoefficientType.a8b8:
                case SPRTCoefficientType.a9b9:
                    if (dic_pos_sepoints.Count < 2)//Zn Ln  Ln Sn 
                        return false;
                    break;
                case SPRTCoefficientType.a10:
                case SPRTCoefficientType.a11:
                    if (dic_pos_sepoints.Count < 1)//要有一个固定点温度
                        return false;
                    break;
                default:
                    break;
            }

            // On the negative side, a4b4 needs two distinct negative points, and a5b5 needs one
            // plus a Ga_TP point among the positive ones; other types add no requirement.
            switch (sprtDConfig.NegCoefficientType)
            {                 
                case SPRTCoefficientType.a4b4:
                    if (dic_neg_sepoints.Count < 2)//要有2个固定点温度
                        return false;
                    break;
                case SPRTCoefficientType.a5b5:
                    if (dic_neg_sepoints.Count < 1 || !dic_pos_sepoints.ContainsKey(TestPointType.Ga_TP))//要有1个固定点温度，并且镓点一定要选上
                        return false;
                    break;
                default:
                    break;
            }

            return true;
        }

        private void liSelfStabilityTime_Tapped(object sender, EventArgs e)
        {
            SprtDUTConfig dc = Config.TestChannelInfoConfig as SprtDUTConfig;
           
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = liSelfStabilityTime.HeadText;
                nb.Value = dc.SelfHeatStabilizingTime;
                // Entry is limited to 0–7200 s, and the message shows that range as "(0~7200)s".
                nb.LowLimit = 0;
                nb.HighLimit = 7200;
                nb.Message = string.Format("({0}~{1})s",nb.LowLimit,nb.HighLimit);
                if (nb.ShowDialog()== DialogResult.OK)
                {
                    // Both the displayed text and the stored value change only on OK.
                    liSelfStabilityTime.TailText = nb.ValueText;
                    dc.SelfHeatStabilizingTime = Convert.ToUInt32(nb.Value);
                }
            }
        }

  
        private void btnSort_Tapped(object sender, EventArgs e)
        {
            // The sort dialog receives the current list, and its reordered result replaces the
            // list; the table is rebuilt so the row order follows.
            using (SetpointSortForm form = new SetpointSortForm(this.Config.SetpointsInfo.SetpointsInfo))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    Config.UpdateAllSetpoints(form.AllSetpoints);
                    RefreshTableSp(this.Config.SetpointsInfo, true);
                }
            }
        }
        /// <summary>
        /// Builds a choice-list label of the form description(value unit), with the point type's
        /// default temperature converted from Celsius into the system unit and formatted by
        /// TextConverter.
        /// </summary>
        private string GetTestPointTypeTips(TestPointType x) => string.Format("{0}({1}{2})", EnumDescription.GetEnumDescription(x),
            TextConverter.Format(sysUnit.ConvertFromCelsius(FixedPoints.GetPointDefaultPoint(x)), 4, false),sysUnit.Name);
    }
}
