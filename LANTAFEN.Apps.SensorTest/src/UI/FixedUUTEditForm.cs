/*
 * A full-screen setup dialog for a sensor test. It edits the fixed-point calibration ranges, the
 * list of sensor channels and the standard-resistor option. The constructor reads the
 * SprtDUTConfig held by the TestConfig into fields and controls. Each tap handler opens a child
 * dialog and, on OK, writes the result back into that same config. The channel handlers then call
 * UUTRefresh to rebuild the grid from TestChannelsInfo. The bottom toolbar button sets
 * DialogResult.OK only when at least one channel exists and a standard resistor config is set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using LANTAFEN.Resources;
using LANTAFEN.Core.Settings;

namespace LANTAFEN.Apps.SensorTest.UI
{
    /// <summary>
    /// Setup page for the calibration ranges and the sensors under test. It edits the passed
    /// TestConfig in place, and the caller reads it back through Config once this form returns
    /// DialogResult.OK.
    /// </summary>
    public class FixedUUTEditForm : ucForm
    {
        ucToolBar toolBar;
        ucListItem liFixedRange;
        ucLabel lblFixedRangeHead;
        /// <summary>
        /// Unlike the other controls, the grid is created here rather than in InitializeComponent.
        /// The constructor sizes it, configures it and parents it to the form.
        /// </summary>
        ucGridView gridUUTs = new ucGridView();
        ucTitleBar titleBar;
        ucLabel lblUUTHead;
        ucButton btnUUTAdd;
        ucButton btnUUTDelete;
        ucIndexButton btnRsEnable;
        ucButton btnRsEConfig;
        private System.ComponentModel.IContainer components = null;

        private TestConfig _config;
        public TestConfig Config => _config;
        /// <summary>
        /// These initial values are always replaced in the constructor, either by the item matching
        /// the stored coefficient type or by the first item of the list.
        /// </summary>
        SPRTCalItemInfo posCalItem = SPRTCalItemInfo.a7b7c7;
        SPRTCalItemInfo negCalItem = SPRTCalItemInfo.a4b4;
        readonly TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Both lists are reassigned in the constructor, which readonly allows. They hold the
        /// negative and positive calibration items the constructor searches.
        /// </summary>
        readonly List<SPRTCalItemInfo> negativeInfos = new List<SPRTCalItemInfo>();
        readonly List<SPRTCalItemInfo> positiveInfos = new List<SPRTCalItemInfo>();
        /// <summary>
        /// This field is read from the config at construction. liFixedRange_Tapped later resets the
        /// config's R0SelectedIndex directly and does not update this field.
        /// </summary>
        int r0SelectedIndex = 1;//零度电阻Index
        public FixedUUTEditForm(TestConfig config)
        {
            // InitializeComponent must run first, because the lines below set properties on the
            // controls it creates.
            InitializeComponent();
            _config = config;
            // The constructor requires TestChannelInfoConfig to be a SprtDUTConfig. With any other
            // type the as-cast yields null, and the next line throws a NullReferenceException.
            var sprtDConfig = config.TestChannelInfoConfig as SprtDUTConfig;
            btnRsEnable.Checked = sprtDConfig.EnableStandardRes;
            r0SelectedIndex = (config.TestChannelInfoConfig as SprtDUTConfig).R0SelectedIndex;
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;
            // Both calls use the same -273.15 to 1000 span. The false and true arguments produce
            // the lists kept as negativeInfos and positiveInfos.
            negativeInfos = SPRTCalItemInfo.GetItems(false, -273.15, 1000);
            positiveInfos = SPRTCalItemInfo.GetItems(true, -273.15, 1000);
            // If the stored coefficient type is not among the items, the first item of each list
            // is used. So GetItems must return at least one item for -273.15 to 1000.
            negCalItem = negativeInfos.Find(x => x.CoefficientType == sprtDConfig.NegCoefficientType);//sprt配置文件里面的系数类型
            if (negCalItem == null) negCalItem = negativeInfos[0];
            posCalItem = positiveInfos.Find(x => x.CoefficientType == sprtDConfig.PosCoefficientType);
            if (posCalItem == null) posCalItem = positiveInfos[0];
            // Pairs with the ResumeLayout call at the end of the constructor, so the many property
            // changes below cause a single layout pass.
            this.SuspendLayout();            
            titleBar.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadDut");
            btnUUTAdd.Image = ImagesManager.File_Add;
            btnUUTDelete.Image = ImagesManager.File_Minus;
            // The config button is shown only while the external resistor is enabled. Its caption
            // is the resource text followed by the config's detail string.
            btnRsEConfig.Visible = sprtDConfig.EnableStandardRes;
            btnRsEConfig.Text = "{0} : {1}".Fmt(StringsManager.GetString("Standard_Resistance"), sprtDConfig.StandardResEConfigDetail);
            lblUUTHead.Font = lblFixedRangeHead.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            lblFixedRangeHead.BackColor = lblUUTHead.BackColor = Color.FromArgb(41, 78, 111);
            btnRsEConfig.Font = btnRsEnable.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);

            liFixedRange.HeadText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_HRType");
            liFixedRange.HeadSecondRowText = StringsManager.GetString("LANTAFEN_Sensor_SPRT_LRType");
            // TailText shows the negative range and TailAdditionalText the positive one.
            // liFixedRange_Tapped refreshes them in the same order.
            liFixedRange.TailText = negCalItem.CalibrationRangeText;
            liFixedRange.TailAdditionalText = posCalItem.CalibrationRangeText;
            lblUUTHead.Text = "{0}".Fmt(StringsManager.GetString("LANTAFEN_Apps_SensorTest_HeadDSprt"));

            // Four 220 px columns take 880 of the grid's 935 px width, leaving the rest for
            // margins.
            gridUUTs.Location = new Point(5, 365);
            gridUUTs.Size = new Size(935, 355);
            gridUUTs.Parent = this;
            gridUUTs.Columns = 4;
            gridUUTs.MarginLeft = 10;
            gridUUTs.MarginBottom = 5;
            gridUUTs.MarginTop = 5;
            gridUUTs.ItemHeight = 80;
            gridUUTs.ItemWidth = 220;
            gridUUTs.Style = GVStyle.White;
            gridUUTs.OnDrawGrid += gridUUTs_OnDrawGrid;
            gridUUTs.OnSingleSelectedChanged += gridUUTs_OnSingleSelectedChanged;
            // The first fill runs only after the grid is sized and both handlers are attached, so
            // the initial items draw through gridUUTs_OnDrawGrid.
            UUTRefresh();
            // None keeps the bottom button from closing the form by itself. BottomButton_Tapped
            // sets OK only after its checks pass.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;
            this.ResumeLayout(false);
        }
        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Continuing needs at least one channel and a non-null StandardResEConfig. The
            // resistor check applies even while EnableStandardRes is off.
            if (Config.TestChannelInfoConfig.TestChannelsInfo.Count < 1 ||
                (Config.TestChannelInfoConfig as SprtDUTConfig).StandardResEConfig == null)
            {
                // DialogResult stays None here, so the form remains open after the message and the
                // user can correct the setup.
                IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_AddDutAbnormal"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                   MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else this.DialogResult = DialogResult.OK;
        }

        #region FixedSelect
        /// <summary>
        /// Takes RangeHigh from the positive item's upper value and RangeLow from the negative
        /// item's lower value, both in Celsius.
        /// </summary>
        private void liFixedRange_Tapped(object sender, EventArgs e)
        {
            // The selection dialog gets the same -273.15 to 1000 span used to build the lists,
            // plus the current coefficient types. The current items are also preselected below.
            using (var frm = new SprtFixedPointSelectForm(-273.15, 1000, negCalItem.CoefficientType, posCalItem.CoefficientType))
            {
                frm.Title = StringsManager.GetString("LANTAFEN_Sensor_SPRT");
                frm.SelectedPositiveInfo = posCalItem;
                frm.SelectedNegativeInfo = negCalItem;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    posCalItem = frm.SelectedPositiveInfo;
                    negCalItem = frm.SelectedNegativeInfo;
                    liFixedRange.TailText = negCalItem.CalibrationRangeText;
                    liFixedRange.TailAdditionalText = posCalItem.CalibrationRangeText;
                    this.Config.SetpointsInfo.RangeHigh = posCalItem.CalibrationUrvCelsius;
                    this.Config.SetpointsInfo.RangeLow = negCalItem.CalibrationLrvCelsius;
                    if (_config.TestChannelInfoConfig is SprtDUTConfig)
                    {
                        var sprtDConfig = _config.TestChannelInfoConfig as SprtDUTConfig;
                        // Setpoints are rebuilt only when a coefficient type actually changed.
                        // Confirming the same ranges again keeps any test points already edited.
                        if (sprtDConfig.NegCoefficientType != negCalItem.CoefficientType ||
                            sprtDConfig.PosCoefficientType != posCalItem.CoefficientType)
                        {
                            sprtDConfig.NegCoefficientType = negCalItem.CoefficientType;
                            sprtDConfig.PosCoefficientType = posCalItem.CoefficientType;
                            // Arguments go positive type first, then negative. The defaults are
                            // built from the values just written to the config.
                            var spInfo = sprtDConfig.GetDefaultSetpointsInfo(sprtDConfig.PosCoefficientType, sprtDConfig.NegCoefficientType);
                            Config.UpdateAllSetpoints(spInfo);//固点参数改变，测试点需要随着改变
                        }
                    }
                    else
                    {
                        // For a config that is not SprtDUTConfig, the setpoints are reset on every
                        // confirmed selection.
                        this.Config.InitializeSetpoints();
                    }
                    (_config.TestChannelInfoConfig as SprtDUTConfig).R0SelectedIndex = 0; //r0默认第一个
                }
            }
        }
        #endregion

        /// <summary>
        /// A new channel starts with ChannelIndex 0 and goes only into TestChannelsInfo, not into
        /// TestChannels.
        /// </summary>
        private void btnUUTAdd_Tapped(object sender, EventArgs e)// 待测UUT通道添加
        {
            // ChannelIndex 0 and blank name and serial give the dialog empty fields. The object is
            // added to the list only if the dialog returns OK, so cancelling discards it.
            var testInfo = new TestChannelInfo(0) { SensorName = string.Empty, SensorSN = string.Empty };
            // The second argument lists the serials of every channel already in TestChannelsInfo.
            using (var frm = new SPRTDutChannelEditForm(testInfo, this.Config.TestChannelInfoConfig.TestChannelsInfo.ConvertAll(x => x.SensorSN)))
            {
                // Centers the dialog on this form. For a 1280 x 800 form and a 600 x 400 dialog
                // the location is (340, 200).
                frm.Location = new Point((this.Width - frm.Width) / 2, (this.Height - frm.Height) / 2);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    testInfo.SensorName = frm.SensorName;
                    testInfo.SensorSN = frm.SN;
                    // Model is copied from the sensor name only here. Editing from the grid later
                    // updates the name and serial but leaves Model as it was.
                    testInfo.Model = frm.SensorName;
                    // Each new channel starts from an empty SPRT electrical config. It then gets
                    // four-wire measurement, range index 1 with auto range on, and the RTD_R400
                    // sensor name.
                    testInfo.EConfig = LANTAFEN.Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.SPRT);//初始化
                    testInfo.EConfig.Wire = LANTAFEN.Module.Electric.Wires.Four;
                    testInfo.EConfig.ElectricalRangeIndex = (byte)1;
                    testInfo.EConfig.IsAutoRange = true;//自动量程打开
                    ((LANTAFEN.Module.Electric.FunctionConfig.TemperatureConfig)(testInfo.EConfig as LANTAFEN.Module.Electric.FunctionConfig.SPRTConfig)).SensorName = SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R400.Name;
                    // The channel is appended to TestChannelsInfo only. UUTRefresh then redraws
                    // the grid from that list.
                    this.Config.TestChannelInfoConfig.TestChannelsInfo.Add(testInfo);
                    UUTRefresh();
                }
            }
        }

        private void btnUUTDelete_Tapped(object sender, EventArgs e)//删除选中的通道
        {
            var channelInfos = this.Config.TestChannelInfoConfig.TestChannelsInfo;
            // Each entry shows the sensor name and serial on two lines. The entries follow the
            // order of channelInfos.
            var str = channelInfos.ConvertAll(x => "{0}\r\n{1}".Fmt(x.SensorName, x.SensorSN));

            using (var frm = new CheckListForm(StringsManager.GetString("LANTAFEN_Sensor_Delete"), str.ToArray()))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // SelectedIndex holds positions in the check list, not channel indexes.
                    var selIndex = frm.SelectedIndex.ToList();
                    var targetChannelInfos = new List<TestChannelInfo>();
                    // str was built from channelInfos in the same order, so list position i refers
                    // to the same channel in both.
                    for (int i = 0; i < str.Count; i++)
                    {
                        // With four channels and positions 1 and 3 selected, channels 0 and 2 are
                        // kept. If nothing is selected, all channels are kept.
                        if (selIndex.Contains(i)) continue;
                        targetChannelInfos.Add(channelInfos[i]);
                    }
                    // The config receives a new list instance. Any reference to the old list held
                    // elsewhere no longer reflects the deletion.
                    Config.TestChannelInfoConfig.TestChannelsInfo = targetChannelInfos;
                    // TestChannels is rebuilt from the kept channels and keyed by ChannelIndex.
                    // Channels still at index 0 are left out of it.
                    Config.TestChannelInfoConfig.TestChannels.Clear();
                    foreach (var info in targetChannelInfos)
                    {
                        if (info.ChannelIndex != 0)
                            Config.TestChannelInfoConfig.TestChannels[info.ChannelIndex] = info;
                    }
                    UUTRefresh();
                }
            }
        }

        /// <summary>
        /// Rebuilds every grid item from TestChannelsInfo on each call. Each item displays a serial
        /// and carries the matching TestChannelInfo as its binding object, which the draw and
        /// selection handlers read back.
        /// </summary>
        void UUTRefresh()// 刷新已选中的通道
        {
            List<object> dataSources = new List<object>();
            List<string> disiplayStrs = new List<string>();
            var infos = this.Config.TestChannelInfoConfig.TestChannelsInfo;
            dataSources = infos.ConvertAll(x => x as object);
            disiplayStrs = infos.ConvertAll(x => x.SensorSN);
            gridUUTs.Initialize(disiplayStrs, dataSources, new int[1]);
            gridUUTs.Invalidate();
        }
        /// <summary>
        /// Drops this channel's own serial from the in-use list, so keeping its current serial is
        /// allowed. Remove drops only the first match.
        /// </summary>
        void gridUUTs_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            // BindingContext is the TestChannelInfo attached in UUTRefresh, so edits below change
            // the object held in the config's list.
            var info = selItem.BindingContext as TestChannelInfo;
            var selectedSns = this.Config.TestChannelInfoConfig.TestChannelsInfo.ConvertAll(x => x.SensorSN);
            selectedSns.Remove(info.SensorSN);
            using (var frm = new SPRTDutChannelEditForm(info, selectedSns))
            {
                frm.Location = new Point((this.Width - frm.Width) / 2, (this.Height - frm.Height) / 2);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // The edited object is already in the list, so only the grid needs refreshing
                    // and nothing is re-added.
                    info.SensorName = frm.SensorName;
                    info.SensorSN = frm.SN;
                    UUTRefresh();
                }
            }
        }
        /// <summary>
        /// Items whose binding object is not a TestChannelInfo are left undrawn by this handler.
        /// </summary>
        private void gridUUTs_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            var info = item.BindingContext as TestChannelInfo;
            if (info != null)
            {
                // Splits the cell into a name row above a serial row, inset 10 px. For an 80 x 220
                // item that gives two rows of 40 x 210.
                var rect = new Rectangle(item.Rect.Left + 10, item.Rect.Top, item.Rect.Width - 10, item.Rect.Height / 2);
                // The second row starts at half the item height. It keeps the same left inset and
                // width as the first row.
                var rect1 = new Rectangle(item.Rect.Left + 10, item.Rect.Top + item.Rect.Height / 2, item.Rect.Width - 10, item.Rect.Height / 2);
                GraphicsHelper.DrawString(g, info.SensorName, gridUUTs.Font, textClr, rect, Alignment.Near, true);
                GraphicsHelper.DrawString(g, info.SensorSN, gridUUTs.Font, textClr, rect1, Alignment.Near, true);
            }
        }

        /// <summary>
        /// Switching off only hides the config button. StandardResEConfig is kept, and the
        /// bottom-button check still requires it.
        /// </summary>
        private void btnRsEnable_Tapped(object sender, EventArgs e)
        {
            // Like the constructor, this handler requires a SprtDUTConfig; another type gives null
            // and the next line throws.
            var info = _config.TestChannelInfoConfig as SprtDUTConfig;
            // The config flag follows the button's Checked state as read inside this tap handler.
            info.EnableStandardRes = btnRsEnable.Checked;
            btnRsEConfig.Visible = info.EnableStandardRes;
            if (info.EnableStandardRes)
            {
                // The caption is rebuilt only when the option is enabled, because the button is
                // hidden otherwise.
                btnRsEConfig.Text = "{0} : {1}".Fmt(StringsManager.GetString("Standard_Resistance"),
                    info.StandardResEConfigDetail);
            }
        }

        /// <summary>
        /// Starts from an empty StandardResistance config, filled in by the dialog. The result is
        /// stored on the config and its id and value are saved to global settings.
        /// </summary>
        private void btnRsEConfig_Tapped(object sender, EventArgs e)
        {
            // The function dialog offers only the standard resistance function.
            var selectFunctions = new List<Apps.SensorTest.Enum.SelectedSensorType>
            {
                Enum.SelectedSensorType.StandardResistance
            };
            using (var frm = new DissectFunctionSelectForm(selectFunctions))
            {
                frm.lblTitle.Text = StringsManager.GetString("Standard_Resistance");
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // An empty StandardResistance config is created and then filled by the dialog
                    // through the ref parameter.
                    var eConfig =LANTAFEN. Module.Electric.FunctionConfig.ElectricalFuncConfig.GetEmtryConfig(LANTAFEN.Module.Electric.ElectricalFunctionType.StandardResistance);
                    frm.SetFunctionConfigInfo(ref eConfig);
                    // The result is stored only when TestChannelInfoConfig is an RtdDUTConfig. For
                    // other types the dialog's values are not kept, and neither the caption nor
                    // the settings change.
                    if (this.Config.TestChannelInfoConfig is RtdDUTConfig)
                    {
                        (this.Config.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfig =
                            eConfig as LANTAFEN.Module.Electric.FunctionConfig.StandardResistanceConfig;
                        btnRsEConfig.Text = "{0} : {1}".Fmt(StringsManager.GetString("Standard_Resistance"),
                            (this.Config.TestChannelInfoConfig as RtdDUTConfig).StandardResEConfigDetail);

                        var rs = eConfig as LANTAFEN.Module.Electric.FunctionConfig.StandardResistanceConfig;
                        // Only RsId and RsValue are set on the GlobalSettings instance that is
                        // saved.
                        var rsSettings = new GlobalSettings
                        {
                            RsId = rs.Id,
                            RsValue = rs.ResValue
                        };
                        // Persists the new resistor id and value. This happens only after the
                        // config on this form has been updated.
                        GlobalSettings.SaveSettings(rsSettings);
                    }
                }
            }
        }
        /// <summary>
        /// Attached to Closing in InitializeComponent. Its body is empty, so closing is never
        /// cancelled here.
        /// </summary>
        void FixedUUTEditForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Releases the components container when it was created. The base form then disposes its
        /// controls.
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
        /// Lays out a 1280 x 800 borderless form with a 120 px toolbar on the right and wires the
        /// tap handlers. The grid is added separately in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new LANTAFEN.UI.Components.ucToolBar();
            this.liFixedRange = new LANTAFEN.Windows.Forms.ucListItem();
            this.lblFixedRangeHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.titleBar = new LANTAFEN.UI.Components.ucTitleBar();
            this.lblUUTHead = new LANTAFEN.Windows.Forms.ucLabel();
            this.btnUUTAdd = new LANTAFEN.Windows.Forms.ucButton();
            this.btnUUTDelete = new LANTAFEN.Windows.Forms.ucButton();
            this.btnRsEnable = new LANTAFEN.Windows.Forms.ucIndexButton();
            this.btnRsEConfig = new LANTAFEN.Windows.Forms.ucButton();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // liFixedRange
            // 
            this.liFixedRange.LocalizableHeadTextKeyword = "";
            this.liFixedRange.Location = new System.Drawing.Point(5, 135);
            this.liFixedRange.Name = "liFixedRange";
            this.liFixedRange.Size = new System.Drawing.Size(1150, 160);
            this.liFixedRange.TabIndex = 6;
            this.liFixedRange.Text = "ucListItem1";
            this.liFixedRange.Tapped += new System.EventHandler(this.liFixedRange_Tapped);
            // 
            // lblFixedRangeHead
            // 
            this.lblFixedRangeHead.Alignment = LANTAFEN.Windows.Forms.Alignment.Near;
            this.lblFixedRangeHead.LocalizableTextKeyword = "Range";
            this.lblFixedRangeHead.Location = new System.Drawing.Point(5, 75);
            this.lblFixedRangeHead.Name = "lblFixedRangeHead";
            this.lblFixedRangeHead.Size = new System.Drawing.Size(1150, 60);
            this.lblFixedRangeHead.TabIndex = 3;
            this.lblFixedRangeHead.Text = "Range";
            this.lblFixedRangeHead.Transparent = false;
            this.lblFixedRangeHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // titleBar
            // 
            this.titleBar.BottomBorder = true;
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(1160, 70);
            this.titleBar.TabIndex = 7;
            this.titleBar.Title = "";
            // 
            // lblUUTHead
            // 
            this.lblUUTHead.Alignment = LANTAFEN.Windows.Forms.Alignment.Near;
            this.lblUUTHead.Location = new System.Drawing.Point(5, 300);
            this.lblUUTHead.Name = "lblUUTHead";
            this.lblUUTHead.Size = new System.Drawing.Size(1150, 60);
            this.lblUUTHead.TabIndex = 9;
            this.lblUUTHead.Text = "Sensors Under Testing";
            this.lblUUTHead.Transparent = false;
            this.lblUUTHead.TextImageRelationStyle = LANTAFEN.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnUUTAdd
            // 
            this.btnUUTAdd.Location = new System.Drawing.Point(945, 375);
            this.btnUUTAdd.Name = "btnUUTAdd";
            this.btnUUTAdd.Size = new System.Drawing.Size(200, 80);
            this.btnUUTAdd.TabIndex = 10;
            this.btnUUTAdd.TextHeight = 80;
            this.btnUUTAdd.TransParent = false;
            this.btnUUTAdd.Tapped += new System.EventHandler(this.btnUUTAdd_Tapped);
            // 
            // btnUUTDelete
            // 
            this.btnUUTDelete.Location = new System.Drawing.Point(945, 465);
            this.btnUUTDelete.Name = "btnUUTDelete";
            this.btnUUTDelete.Size = new System.Drawing.Size(200, 80);
            this.btnUUTDelete.TabIndex = 10;
            this.btnUUTDelete.TextHeight = 80;
            this.btnUUTDelete.TransParent = false;
            this.btnUUTDelete.Tapped += new System.EventHandler(this.btnUUTDelete_Tapped);
            // 
            // btnRsEnable
            // 
            this.btnRsEnable.ButtonStyle = LANTAFEN.Windows.Forms.IndexButtonStyle.CheckBox;
            this.btnRsEnable.Checked = true;
            this.btnRsEnable.IndexText = null;
            this.btnRsEnable.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_EnableExtRs";
            this.btnRsEnable.Location = new System.Drawing.Point(5, 725);
            this.btnRsEnable.Name = "btnRsEnable";
            this.btnRsEnable.Size = new System.Drawing.Size(570, 70);
            this.btnRsEnable.TabIndex = 11;
            this.btnRsEnable.TextHeight = 80;
            this.btnRsEnable.TransParent = false;
            this.btnRsEnable.Tapped += new System.EventHandler(this.btnRsEnable_Tapped);
            // 
            // btnRsEConfig
            // 
            this.btnRsEConfig.Location = new System.Drawing.Point(585, 725);
            this.btnRsEConfig.Name = "btnRsEConfig";
            this.btnRsEConfig.Size = new System.Drawing.Size(570, 70);
            this.btnRsEConfig.TabIndex = 13;
            this.btnRsEConfig.TextHeight = 80;
            this.btnRsEConfig.TransParent = false;
            this.btnRsEConfig.Tapped += new System.EventHandler(this.btnRsEConfig_Tapped);
            // 
            // FixedUUTEditForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.btnUUTDelete);
            this.Controls.Add(this.btnUUTAdd);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liFixedRange);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.lblFixedRangeHead);
            this.Controls.Add(this.lblUUTHead);
            this.Controls.Add(this.btnRsEnable);
            this.Controls.Add(this.btnRsEConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FixedUUTEditForm";
            this.Text = "FixedSetpointsEditForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FixedUUTEditForm_Closing);
            this.ResumeLayout(false);
        }
    }
}
