/*
 * Lets the operator assign reference and device-under-test channels of a DUTConfig on a touch
 * screen. The screen has fixed REF1, REF2 and external temperature source tiles above tab pages of
 * module channel tiles. Each tile is registered in chSelections by channel index: REF tiles sit
 * below 100, module channels at module times 100 plus channel number, channel B at channel A plus
 * 10, and the external source at 65535. Tapping a tile opens a channel dialog or an edit/delete
 * menu, whose handlers change Config and then repaint tiles through the Refresh and SetUc methods.
 * The add and delete buttons grow or shrink the module pages, and the bottom button checks Config
 * before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using LANTAFEN.UI.Components;
using LANTAFEN.UI.TempControllers;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Module.Electric;
using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Module.Channels;
using LANTAFEN.Module.Scheduler;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Resources;

namespace LANTAFEN.Apps.SensorTest.UI.Settings {
    /// <summary>
    /// Shown modally; it ends with DialogResult.OK from the bottom button once its checks pass, or
    /// with No from btnPrev. The arrange type given at construction decides whether taps change
    /// Config.RefChannels or the test channels.
    /// </summary>
    public class ChannelsModuleArrangeForm : ucForm {
        #region Field

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Background of the title and of reference channel details; BackColorDUT plays the same
        /// role for test channel details.
        /// </summary>
        private Color BackColorRef = Color.FromArgb(0, 128, 255);
        private Color BackColorDUT = Color.FromArgb(0, 176, 80);
        /// <summary>
        /// Fixed for the form's lifetime; nearly every handler branches on it.
        /// </summary>
        private readonly ArrangeType arrangeType = ArrangeType.Reference;

        private ucToolBar toolBar;

        private ucToolButton btnPrev;
        private ucSelection ucChRef1;
        private ucSelection ucChRef2;
        private ucSelection ucChExtTempSource;
        private ucLabel lblTitle;
        private ucLabel lblMessage;
        private ucToolButton btnAdd;
        private ucToolButton btnDelete;

        /// <summary>
        /// Sensor types offered by the channel dialogs. EditDutChannelInfo narrows it to one type
        /// for temperature sensors, and both delete paths restore Config.GetAlternateTypes once no
        /// test channel remains.
        /// </summary>
        private List<SelectedSensorType> _alternate = new List<SelectedSensorType>();

        private ucTabControl tabControl;
        private ucTabPage tpModule1;

        /// <summary>
        /// Module arrange controls keyed by module index, with index 1 being the designer's ucMA1;
        /// ucPages holds the tab page of the same index so that btnDelete_Tapped can remove both
        /// together.
        /// </summary>
        private Dictionary<Byte, ucModuleArrange> ucMAs = new Dictionary<Byte, ucModuleArrange>();
        private ucModuleArrange ucMA1;
        private Dictionary<byte, ucTabPage> ucPages = new Dictionary<byte, ucTabPage>();

        /// <summary>
        /// Every tappable tile keyed by channel index: 1 and 2 for REF1 and REF2, the keys of each
        /// module's DutSections, and 65535 for the external source. A channel B is drawn on the
        /// tile keyed by its index minus 10, as GetChAIndex computes.
        /// </summary>
        private Dictionary<UInt16, ucSelection> chSelections = new Dictionary<UInt16, ucSelection>();

        /// <summary>
        /// chaMenu and chbMenu act on channel A or B of a tile, and chRefMenu acts on a whole tile.
        /// Each menu is built once and bound to the tapped tile just before it is shown.
        /// </summary>
        private ucCustomMenu chaMenu = null;
        private ucCustomMenu chbMenu = null;
        private ucCustomMenu chRefMenu = null;

        /// <summary>
        /// Set when an SPRT config has no standard resistor; on the DUT page the REF tiles then
        /// stay enabled for test channels.
        /// </summary>
        private bool isREF2Visible = false;

        private DUTConfig _config;

        #endregion

        #region Properties

        /// <summary>
        /// Edited in place by every handler; because it is a class instance, the caller sees the
        /// changes.
        /// </summary>
        public DUTConfig Config {
            get {
                return _config;
            }
            set {
                _config = value;
            }
        }

        /// <summary>
        /// -1 when the form was opened without a setpoint.
        /// </summary>
        private int SetpointIndex {
            get {
                return (setpointInfo != null ? setpointInfo.Index : -1);
            }
        }

        #endregion

        #region Constructor & Destructor

        /// <summary>
        /// Opens without a setpoint, so isSprtSpRefSetForm stays false.
        /// </summary>
        public ChannelsModuleArrangeForm(ArrangeType arrangeType, DUTConfig config)
            : this(arrangeType, config, null) {
        }

        /// <summary>
        /// isSprtSpRefSetForm marks a reference page opened for an SPRT setpoint; on confirmation
        /// the first reference is stored into that setpoint's Ref1.
        /// </summary>
        private readonly bool isSprtSpRefSetForm = false; private readonly SetpointInfo setpointInfo = null;

        /// <summary>
        /// Config must be assigned before the menus are built, because GetContextMenu reads its
        /// module category. ucMA1 and tpModule1 must be registered under index 1 before
        /// InitializeDUTConfig runs, so that it creates only pages 2 and up.
        /// </summary>
        public ChannelsModuleArrangeForm(ArrangeType arrangeType, DUTConfig config, SetpointInfo setpoint) {
            InitializeComponent();

            this.arrangeType = arrangeType;
            Config = config;
            this.setpointInfo = setpoint;
            if (arrangeType == ArrangeType.Reference && setpoint != null)
                isSprtSpRefSetForm = true;
            // Starting list of sensor types for the dialogs, chosen per arrange type.
            _alternate = Config.GetAlternateTypes(this.arrangeType);
            // Transmitter DUT page: only the virtual type matching the first test channel is
            // offered, the voltage transmitter for TC and the current transmitter otherwise.
            if (Config.TestType == TestSensorType.Transmitter && this.arrangeType == ArrangeType.DUT) {
                if (Config.TestChannels.Values.Count > 0) {
                    TestChannelInfo tmpInfo = Config.TestChannels.Values.ToList()[0];
                    _alternate = new List<SelectedSensorType>() { (tmpInfo.EConfig.ElectricalFuncType == ElectricalFunctionType.TC ? SelectedSensorType.VoltageTransmitter : SelectedSensorType.CurrentTransmitter) };
                }
            }

            chRefMenu = GetContextRefMenu();
            chaMenu = GetContextMenu(true);
            chbMenu = GetContextMenu(false);

            SuspendLayout();

            ucMAs[1] = ucMA1;
            ucPages[1] = tpModule1;

            switch (this.arrangeType) {
                case ArrangeType.Reference:
                    lblTitle.BackColor = BackColorRef;
                    lblTitle.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_SelectStandard");
                    // On the reference page, going back is offered only for SPRT configs.
                    btnPrev.Visible = config is SprtDUTConfig;
                    break;
                case ArrangeType.DUT:
                    lblTitle.BackColor = BackColorDUT;
                    lblTitle.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_SelectTests");
                    btnPrev.Visible = true;
                    break;
            }

            InitializeDUTConfig();

            lblTitle.Transparent = false;
            lblTitle.Font = lblMessage.Font = new Font("Lucida Sans Unicode", 18, FontStyle.Bold);
            lblMessage.Transparent = false;
            // The orange hint label appears only for SPRT tests.
            lblMessage.Visible = config.TestType == TestSensorType.SPRT;
            lblMessage.ForeColor = Color.FromArgb(234, 112, 13);
            lblTitle.BackColor = (arrangeType == ArrangeType.Reference ? BackColorRef : BackColorDUT);

            // DialogResult None keeps the bottom button from closing the form by itself;
            // BottomButton_Tapped sets OK only after its checks pass.
            toolBar.BottomButton.DialogResult = DialogResult.None;
            toolBar.BottomButton.Tapped += new EventHandler(BottomButton_Tapped);
            toolBar.BottomButton.Image = ImagesManager.AutoStep_NextStep;

            btnAdd.Image = ImagesManager.File_Add;
            btnDelete.Image = ImagesManager.File_Minus;
            btnPrev.Image = ImagesManager.AutoStep_PrevStep;
            // btnPrev closes the form directly with DialogResult.No.
            btnPrev.DialogResult = DialogResult.No;

            ucChExtTempSource.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);

            ResumeLayout(false);
        }

        /// <summary>
        /// Links tiles to channel indexes, builds the pages for Config.ModuleCount, applies the
        /// SPRT rules to REF2 and paints the current channel state. It runs once from the
        /// constructor.
        /// </summary>
        private void InitializeDUTConfig() {
            chSelections[1] = ucChRef1;
            chSelections[2] = ucChRef2;

            // ucCh_Tapped parses BindingObject as the channel index, so the REF tiles carry the
            // internal channel indexes of the two reference inputs.
            ucChRef1.BindingObject = FunctionManager.Entity.Ref1.InternalChannel.InternalChannelIndex;
            ucChRef2.BindingObject = FunctionManager.Entity.Ref2.InternalChannel.InternalChannelIndex;

            // 65535 identifies the external temperature source both in chSelections and in the
            // reference list.
            ucChExtTempSource.BindingObject = UInt16.MaxValue;

            ucMA1.ModuleIndex = 1;

            foreach (KeyValuePair<UInt16, ucSelection> item in ucMA1.DutSections) {
                chSelections[item.Key] = item.Value;
            }

            // Creates every missing page from 2 up to Config.ModuleCount. With ModuleCount 3 and
            // only page 1 present, the pass at i 2 adds page 2 and the pass at i 3 adds page 3.
            for (Byte i = 1; i <= Config.ModuleCount; i++) {
                if (!ucMAs.ContainsKey(i)) {
                    for (Byte j = 2; j <= i; j++) {
                        if (!ucMAs.ContainsKey(j))
                            AddPageModule(j);
                    }
                }

            }

            foreach (KeyValuePair<Byte, ucModuleArrange> item in this.ucMAs) {
                item.Value.CurrentType = this.arrangeType;
            }
            // Only the tiles registered so far get generated descriptions and ucCh_Tapped.
            // Removing the handler before adding it keeps it from being subscribed twice.
            foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                item.Value.ChannelDescription = GetChannelDescription(item.Key);
                item.Value.Tapped -= ucCh_Tapped;
                item.Value.Tapped += new EventHandler(ucCh_Tapped);
            }
            // The external source tile is registered after that loop, so it keeps its designer
            // caption and gets its own tap handler instead of ucCh_Tapped.
            chSelections[65535] = ucChExtTempSource;
            ucChExtTempSource.Tapped -= ucChExtTempSource_Tapped;
            ucChExtTempSource.Tapped += new EventHandler(ucChExtTempSource_Tapped);

            ucChRef2.Visible = false;
            // For SPRT, a standard resistor occupies REF2: any test channel at index 2 is deleted
            // and the REF2 tile stays hidden. Without a standard resistor, REF2 is shown and
            // usable.
            if (Config is SprtDUTConfig) {
                SprtDUTConfig sprtConig = Config as SprtDUTConfig;
                if (sprtConig.EnableStandardRes) {
                    if (sprtConig.TestChannels.ContainsKey(2)) {
                        sprtConig.DeleteChannelInfo(2);
                    }
                } else {
                    ucChRef2.Visible = true;
                    isREF2Visible = true;
                }
            }
            Config.CheckChannelOverlap();

            switch (arrangeType) {
                case ArrangeType.Reference:
                    // On the reference page, when there is more than one reference and the last
                    // one is a temperature source channel, that entry is removed before painting.
                    if (Config.RefChannels.Count > 0) {
                        int CIndex = Config.RefChannels.Count - 1;
                        TestChannelInfo channelC = Config.RefChannels[CIndex];
                        if (CIndex != 0 && TestChannelInfo.IsTempSourceChannel(channelC)) {
                            Config.RemoveRefChannel(channelC);
                        }
                    }
                    RefreshRefChannelInfo();
                    break;
                case ArrangeType.DUT:
                    // References are painted first, so that RefreshDutChannelInfo can then disable
                    // their slots and overlay the test channels.
                    RefreshRefChannelInfo();
                    RefreshDutChannelInfo();
                    break;
            }
        }


        /// <summary>
        /// Creates a tab page holding a module arrange control for moduleIndex, with the same
        /// geometry as tpModule1 and ucMA1. It registers the module's sections with descriptions
        /// and the tap handler, and replaces any earlier entries under the same keys.
        /// </summary>
        private void AddPageModule(Byte moduleIndex) {
            ucTabPage newPage = new ucTabPage();
            newPage.AutoScroll = true;
            newPage.Location = new Point(1, 55);
            newPage.Size = new Size(1158, 505);
            newPage.TitleText = moduleIndex.ToString();
            tabControl.Controls.Add(newPage);
            ucPages[moduleIndex] = newPage;

            ucModuleArrange ucMA_moduleArrange = new ucModuleArrange();
            ucMA_moduleArrange.ModuleIndex = moduleIndex;
            ucMAs[moduleIndex] = ucMA_moduleArrange;

            ucMA_moduleArrange.Parent = newPage;
            ucMA_moduleArrange.Location = new Point(5, 5);
            ucMA_moduleArrange.Size = new Size(1140, 470);
            ucMA_moduleArrange.CurrentType = this.arrangeType;
            ucMA_moduleArrange.Visible = true;
            foreach (KeyValuePair<UInt16, ucSelection> item in ucMA_moduleArrange.DutSections) {
                chSelections[item.Key] = item.Value;
                item.Value.ChannelDescription = GetChannelDescription(item.Key);
                item.Value.Tapped -= ucCh_Tapped;
                item.Value.Tapped += new EventHandler(ucCh_Tapped);
            }
        }

        /// <summary>
        /// Standard dispose pattern: the designer components container is released only when
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Toggles the external temperature source as a reference, on the reference page only. If
        /// the first reference is a temperature source channel it is removed; otherwise a reference
        /// at 65535 with no indexing and an empty electrical config is added. The toggle tests only
        /// the first entry, and the list is sorted after adding.
        /// </summary>
        void ucChExtTempSource_Tapped(object sender, EventArgs e) {
            switch (arrangeType) {
                case ArrangeType.Reference:
                    TestChannelInfo[] aRefs = Config.RefChannels.ToArray();
                    if (aRefs.Length > 0 && TestChannelInfo.IsTempSourceChannel(aRefs[0])) {
                        Config.RemoveRefChannel(aRefs[0]);
                        RefreshRefChannelInfo();
                    }
                    else {
                        TestChannelInfo cInfo = new TestChannelInfo(UInt16.MaxValue) {
                            IndexMethod = IndexingMethod.None, EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.None)
                        };
                        Config.AddRefChannels(cInfo);
                        Config.SortRefChannels();
                        RefreshRefChannelInfo();
                    }
                    break;
                case ArrangeType.DUT:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Decides what a tap on a tile does from the arrange type, the test type and which half of
        /// the tile was hit. An empty tile opens the add or select dialog, a filled half opens the
        /// edit/delete menu for that half, and on the DUT page halves that are references are left
        /// alone. Channel B is the tile index plus 10, so the right half of tile 103 works on
        /// channel 113.
        /// </summary>
        private void ucCh_Tapped(object sender, EventArgs e) {
            ucSelection ucCh = sender as ucSelection;
            // Menu anchor in screen coordinates, just below the tile's top left corner.
            Point pt = ucCh.PointToScreen(new Point(5, 50));
            UInt16 chIndex = 0;
            try {
                // A binding that is not a valid UInt16 makes the tap do nothing.
                chIndex = UInt16.Parse(ucCh.BindingObject.ToString());
            }
            catch {
                return;
            }
            if (ucCh != null) {
                Point mousePt = Control.MousePosition;
                // In the branches below, a Cpt.X beyond half the tile width selects channel B.
                Point Cpt = new Point(mousePt.X - ucCh.Location.X, mousePt.Y - ucCh.Location.Y);
                switch (arrangeType) {
                    case ArrangeType.Reference:
                        // On the reference page, a tile with neither detail set adds a new
                        // reference at the tile's own index.
                        if (string.IsNullOrEmpty(ucCh.ChaDetail) && string.IsNullOrEmpty(ucCh.ChbDetail))              //增加通道
                        {
                            AddNewRefChannelInfo(chIndex);
                        } else {
                            switch (Config.TestType) {
                                case TestSensorType.StandardTC: {
                                    // For standard TC, REF tiles below 100 get the whole-tile
                                    // menu, while module tiles are handled per half.
                                    if (chIndex < 100) {    //TC内调用标准表修改弹出菜单
                                        ucCustomMenu contextMenu = chRefMenu;
                                        contextMenu.BindingObject = ucCh;
                                        contextMenu.Location = pt;
                                        contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                    } else {
                                        if (Cpt.X > ucCh.Width / 2) {   //修改通道B
                                            if (string.IsNullOrEmpty(ucCh.ChbDetail))
                                                AddNewRefChannelInfo(Convert.ToUInt16(chIndex + 10));
                                            else {
                                                ucCustomMenu contextMenu = chbMenu;
                                                contextMenu.BindingObject = ucCh;
                                                contextMenu.Location = pt;
                                                contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                            }
                                        } else {   //修改通道A 
                                            if (string.IsNullOrEmpty(ucCh.ChaDetail))
                                                AddNewRefChannelInfo(chIndex);
                                            else {
                                                ucCustomMenu contextMenu = chaMenu;
                                                contextMenu.BindingObject = ucCh;
                                                contextMenu.Location = pt;
                                                contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                            }
                                        }
                                    }
                                    break;
                                }
                                // Other test types treat a filled reference tile as one unit. The
                                // ref menu has IsMaster set to true, so edit and delete act on the
                                // tile's own index.
                                default: {
                                    ucCustomMenu contextMenu = chRefMenu;
                                    contextMenu.BindingObject = ucCh;
                                    contextMenu.Location = pt;
                                    contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                    break;
                                }
                            }
                        }
                        break;
                    case ArrangeType.DUT:
                        // SPRT channels go through DUTSprtChannelConfigForm via
                        // SelectDUTChannelInfo; other test types use EditDutChannelInfo.
                        if (Config.TestType == TestSensorType.SPRT) {
                            if (string.IsNullOrEmpty(ucCh.ChaDetail) && string.IsNullOrEmpty(ucCh.ChbDetail)) { //增加通道
                                SelectDUTChannelInfo(chIndex, ucCh);
                            } else {
                                if (ucCh.IsShowCHB) {
                                    if (Cpt.X > ucCh.Width / 2) {
                                        // A half whose channel is a reference is skipped entirely:
                                        // neither the menu nor the dialog opens.
                                        if (!string.IsNullOrEmpty(ucCh.ChbDetail) && !Config.IsChannelRef(Convert.ToUInt16(chIndex + 10))) {//修改通道B
                                            ucCustomMenu contextMenu = chbMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            if (!Config.IsChannelRef(Convert.ToUInt16(chIndex + 10)))
                                                SelectDUTChannelInfo(Convert.ToUInt16(chIndex + 10), ucCh);
                                        }
                                    } else {
                                        if (!string.IsNullOrEmpty(ucCh.ChaDetail) && !Config.IsChannelRef(chIndex)) {//修改通道A
                                            ucCustomMenu contextMenu = chaMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            if (!Config.IsChannelRef(chIndex))
                                                SelectDUTChannelInfo(chIndex, ucCh);
                                        }
                                    }
                                } else {
                                    if (!Config.IsChannelRef(chIndex)) {
                                        if (!string.IsNullOrEmpty(ucCh.ChaDetail)) {//修改通道A
                                            // With B hidden, a tile below 100 uses chRefMenu,
                                            // whose labels carry no channel letter. Both menus
                                            // have IsMaster set to true, so the index is not
                                            // shifted.
                                            ucCustomMenu contextMenu = System.Convert.ToInt32(ucCh.BindingObject) < 100 ? chRefMenu : chaMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            SelectDUTChannelInfo(chIndex, ucCh);
                                        }
                                    }
                                }
                            }
                        } else {
                            // Non-SPRT DUT taps follow the same layout as the SPRT branch, but
                            // they open EditDutChannelInfo, and the single-channel case always
                            // uses chaMenu.
                            if (string.IsNullOrEmpty(ucCh.ChaDetail) && string.IsNullOrEmpty(ucCh.ChbDetail)) {
                                EditDutChannelInfo(chIndex, ucCh);//增加通道
                            } else {
                                if (ucCh.IsShowCHB) {
                                    if (Cpt.X > ucCh.Width / 2) {
                                        if (!string.IsNullOrEmpty(ucCh.ChbDetail) && !Config.IsChannelRef(Convert.ToUInt16(chIndex + 10))) {//修改通道B
                                            ucCustomMenu contextMenu = chbMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            if (!Config.IsChannelRef(Convert.ToUInt16(chIndex + 10)))
                                                EditDutChannelInfo(Convert.ToUInt16(chIndex + 10), ucCh);
                                        }
                                    } else {
                                        if (!string.IsNullOrEmpty(ucCh.ChaDetail) && !Config.IsChannelRef(chIndex)) {//修改通道A
                                            ucCustomMenu contextMenu = chaMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            if (!Config.IsChannelRef(chIndex))
                                                EditDutChannelInfo(chIndex, ucCh);
                                        }
                                    }
                                } else {
                                    if (!Config.IsChannelRef(chIndex)) {
                                        if (!string.IsNullOrEmpty(ucCh.ChaDetail)) {//修改通道A
                                            ucCustomMenu contextMenu = chaMenu;
                                            contextMenu.BindingObject = ucCh;
                                            contextMenu.Location = pt;
                                            contextMenu.Show(ucCh, MenuPopupDirection.Downward);
                                        } else {
                                            EditDutChannelInfo(chIndex, ucCh);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the Edit item. The menu's BindingObject is the tile bound in ucCh_Tapped, and a
        /// menu with IsMaster false adds 10 to reach channel B, so Edit CHB on tile 105 edits
        /// channel 115. The reference page edits the stored reference; the DUT page reopens the
        /// dialog that matches the test type.
        /// </summary>
        private void ChannelItemEdit_Tapped(object sender, EventArgs e) {
            ucMenuItem menuItem = sender as ucMenuItem;
            if (menuItem != null && menuItem.Parent != null) {
                ucCustomMenu contextMenu = menuItem.Parent as ucCustomMenu;
                if (contextMenu != null) {
                    ucSelection ucCh = contextMenu.BindingObject as ucSelection;
                    if (ucCh != null) {
                        UInt16 chIndex = 0;
                        try {
                            chIndex = UInt16.Parse(ucCh.BindingObject.ToString());
                            if (!contextMenu.IsMaster)
                                chIndex += 10;
                        }
                        catch {
                            return;
                        }

                        switch (arrangeType) {
                            case ArrangeType.Reference:
                                TestChannelInfo chInfo = Config.GetRefChannelInfo(chIndex);
                                EditRefChannelInfo(chInfo, ucCh);
                                break;
                            case ArrangeType.DUT:
                                if (Config.TestType == TestSensorType.SPRT)
                                    SelectDUTChannelInfo(chIndex, ucCh);
                                else
                                    EditDutChannelInfo(chIndex, ucCh);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handles the Delete item with the same index rule as the edit handler. It removes the
        /// channel from Config, then repaints the tile from whichever partner channel remains.
        /// </summary>
        private void ChannelItemDelete_Tapped(object sender, EventArgs e) {
            ucMenuItem menuItem = sender as ucMenuItem;
            if (menuItem != null && menuItem.Parent != null) {
                ucCustomMenu contextMenu = menuItem.Parent as ucCustomMenu;
                ucSelection ucCh = contextMenu.BindingObject as ucSelection;
                if (ucCh != null) {
                    UInt16 chIndex = 0;
                    try {
                        chIndex = UInt16.Parse((contextMenu.BindingObject as ucSelection).BindingObject.ToString());
                    }
                    catch {
                        return;
                    }

                    chIndex = (contextMenu.IsMaster ? chIndex : Convert.ToUInt16(chIndex + 10));

                    if (arrangeType == ArrangeType.Reference) {
                        TestChannelInfo chInfo = Config.GetRefChannelInfo(chIndex);
                        Config.RemoveRefChannel(chInfo);
                        // The tile keeps its B half only while the other channel of the pair still
                        // exists. The full reference repaint then resets enabled states, since the
                        // removal may bring the count back below SupportReferenceCount.
                        if (contextMenu.IsMaster) {
                            TestChannelInfo channelBInfo = Config.GetChannelInfo(Convert.ToUInt16(chIndex + 10));
                            ucCh.IsShowCHB = !(null == channelBInfo);
                            ucCh.Invalidate();
                            RefreshRefChannelInfo();
                        } else {
                            TestChannelInfo channelAInfo = Config.GetChannelInfo(GetChAIndex(chIndex));
                            ucCh.IsShowCHB = !(null == channelAInfo);
                            ucCh.Invalidate();
                            RefreshRefChannelInfo();
                        }

                    } else {
                        Config.DeleteChannelInfo(chIndex);
                        if (contextMenu.IsMaster) {
                            TestChannelInfo channelBInfo = Config.GetChannelInfo(Convert.ToUInt16(chIndex + 10));
                            ucCh.IsShowCHB = !(null == channelBInfo);
                            SetUcChannelInfo(ucCh, null, channelBInfo);
                        } else {
                            TestChannelInfo channelAInfo = Config.GetChannelInfo(GetChAIndex(chIndex));
                            ucCh.IsShowCHB = !(null == channelAInfo);
                            SetUcChannelInfo(ucCh, channelAInfo, null);
                        }
                        // When the last test channel of a temperature-sensor config is gone, the
                        // full alternate list replaces the single type that EditDutChannelInfo
                        // set.
                        if (Config.TestModuleCategory == ModuleCategory.TemperatureSensors && arrangeType == ArrangeType.DUT) {
                            if (Config.TestChannelsInfo.Count == 0) {
                                _alternate = Config.GetAlternateTypes(arrangeType);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 刷新参考通道
        /// </summary>
        private void RefreshRefChannelInfo() {
            // Repaints every tile for the reference state. Flags and details are reset first, then
            // SetAddedRefChannelInfo marks the stored references. Transmitter tests allow
            // references only on channel 1 of each module, the REF tiles and the external source.
            // Other tests enable all tiles while fewer than SupportReferenceCount references exist
            // and disable all once the limit is reached; the existing references are re-enabled
            // afterwards, so tapping them still reaches their menus.
            TestChannelInfo[] aRefs = Config.RefChannels.ToArray();

            if (Config.TestType == TestSensorType.Transmitter) {
                ucChRef1.Enabled = true;
                ucChRef1.IsInUse = true;
                ucChRef1.ChaDetail = string.Empty;
                ucChRef1.ChbDetail = string.Empty;
                ucChExtTempSource.Enabled = true;
                ucChExtTempSource.IsInUse = true;
                ucChExtTempSource.ChaDetail = string.Empty;
                ucChExtTempSource.ChbDetail = string.Empty;
                foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                    byte chIndex = Convert.ToByte(item.Key % 100);
                    // Example: key 201 gives 1 and is enabled, key 205 gives 5 and is disabled,
                    // and key 2 (below 100) and key 65535 (above 500) are both enabled.
                    if (chIndex == 1 || item.Key < 100 || item.Key > 500) {//变送器试验的比较器位于每个模块的第一通道
                        item.Value.Enabled = true;
                        item.Value.IsInUse = true;
                        item.Value.ChaDetail = string.Empty;
                        item.Value.ChbDetail = string.Empty;
                    } else {
                        item.Value.Enabled = false;
                        item.Value.IsInUse = false;
                    }
                    item.Value.Invalidate();
                }
                ucChExtTempSource.DetailABackClr = BackColorRef;
                SetAddedRefChannelInfo(aRefs);
            } else {
                if (Config.RefChannels.Count < Config.SupportReferenceCount) {
                    ucChExtTempSource.DetailABackClr = BackColorRef;
                    foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                        item.Value.Enabled = true;
                        item.Value.IsInUse = true;
                        item.Value.ChaDetail = string.Empty;
                        item.Value.ChbDetail = string.Empty;
                        item.Value.Invalidate();
                    }
                    SetAddedRefChannelInfo(aRefs);

                } else {
                    ucChExtTempSource.DetailABackClr = BackColorRef;
                    foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                        item.Value.Enabled = false;
                        item.Value.IsInUse = false;
                        item.Value.ChaDetail = string.Empty;
                        item.Value.ChbDetail = string.Empty;
                        item.Value.Invalidate();
                    }
                    SetAddedRefChannelInfo(aRefs);
                }
            }
        }

        /// <summary>
        /// Marks each stored reference on its tile. A channel B reference is drawn in the B half of
        /// the tile 10 below its index. Every reference index, after that adjustment, must be a key
        /// of chSelections.
        /// </summary>
        private void SetAddedRefChannelInfo(TestChannelInfo[] chRefs) {
            foreach (TestChannelInfo item in chRefs) {
                UInt16 chIndex = (item.IsMaster ? item.ChannelIndex : Convert.ToUInt16(item.ChannelIndex - 10));
                ucSelection ucCh = chSelections[chIndex];
                ucCh.IsInUse = true;
                ucCh.Enabled = true;

                // A tile above 500 shows the temperature source caption only when the first
                // reference is a temperature source channel.
                if (chIndex > 500) {
                    if (TestChannelInfo.IsTempSourceChannel(Config.RefChannels[0])) {
                        ucCh.IsShowCHB = false;
                        ucCh.ChaDetail = StringsManager.GetString("Apps_SensorTest_TempSourceRef");
                        ucCh.IsInUse = true;
                        ucCh.Enabled = true;
                    }
                } else {
                    // Module references show the B half only for four-wire configs; REF tiles
                    // never do.
                    if (chIndex > 100) {
                        ucCh.IsShowCHB = item.EConfig != null && item.EConfig.Wire == LANTAFEN.Module.Electric.Wires.Four;
                    } else {
                        ucCh.IsShowCHB = false;
                    }
                    if (item.IsMaster) {
                        ucCh.ChaDetail = item.EConfigDetail;
                        ucCh.DetailABackClr = BackColorRef;
                    } else {
                        ucCh.ChbDetail = item.EConfigDetail;
                        ucCh.DetailBBackClr = BackColorRef;
                    }
                }
                ucCh.Invalidate();
            }
        }

        /// <summary>
        /// 刷新被检通道 
        /// </summary>
        private void RefreshDutChannelInfo() {
            // Works on the DUT page only. It decides which tiles may take test channels, then
            // overlays every test channel. Slots that hold references are disabled but keep their
            // in-use state. For temperature sensors, channel 1 of each module is disabled and
            // marked unused unless it holds a reference, in which case its reference painting is
            // left as is.
            if (arrangeType == ArrangeType.DUT) {
                TestChannelInfo[] aRefs = Config.RefChannels.ToArray();
                if (Config.TestModuleCategory == Module.Electric.ModuleCategory.TemperatureSensors) {
                    foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                        if (item.Key == UInt16.MaxValue) {
                            item.Value.Enabled = false;
                            // Reads the first reference, so this path requires at least one
                            // reference in Config.
                            if (!TestChannelInfo.IsTempSourceChannel(aRefs[0]))
                                item.Value.IsInUse = false;
                        } else if (item.Key > 100) {
                            if (item.Key % 100 == 1) {
                                if (Config.IsChannelRef(item.Key)) {

                                } else {
                                    item.Value.IsInUse = false;
                                    item.Value.Enabled = false;
                                }
                            } else {
                                item.Value.IsInUse = true;
                                item.Value.Enabled = true;
                            }
                        } else {
                            item.Value.Enabled = false;
                            if (!Config.IsChannelRef(item.Key))
                                item.Value.IsInUse = false;
                        }
                    }
                } else {
                    foreach (KeyValuePair<UInt16, ucSelection> item in chSelections) {
                        if (item.Key > 500) {
                            item.Value.Enabled = false;
                            if (!TestChannelInfo.IsTempSourceChannel(aRefs[0]))
                                item.Value.IsInUse = false;

                        } else if (item.Key > 100 || isREF2Visible) {
                            // Module tiles accept test channels; so do the REF tiles when REF2 is
                            // visible, that is, SPRT without a standard resistor.
                            item.Value.IsInUse = true;
                            item.Value.Enabled = true;
                        } else {
                            item.Value.Enabled = false;
                            if (!Config.IsChannelRef(item.Key))
                                item.Value.IsInUse = false;
                        }
                    }
                }

                // Each test channel is drawn on its A tile together with its partner: test channel
                // 113 paints tile 103 with channel 103 as A and itself as B. Channels whose tile
                // is not registered are skipped.
                foreach (KeyValuePair<UInt16, TestChannelInfo> item in Config.TestChannels) {
                    UInt16 ucIndex = GetChAIndex(item.Value.ChannelIndex);
                    if (chSelections.ContainsKey(ucIndex)) {
                        if (item.Value.IsMaster) {
                            ucSelection ucCh = chSelections[ucIndex];
                            ucCh.DetailABackClr = BackColorDUT;
                            SetUcChannelInfo(ucCh, item.Value, Config.GetChannelInfo(Convert.ToUInt16(item.Key + 10)));
                        } else {
                            ucSelection ucCh = chSelections[ucIndex];
                            ucCh.DetailBBackClr = BackColorDUT;
                            SetUcChannelInfo(ucCh, Config.GetChannelInfo(ucIndex), item.Value);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Draws an A/B pair on one tile. The pair's indexes come from whichever info is given, the
        /// other being 10 away. Non-reference halves are cleared first, so a deleted channel
        /// disappears, while reference halves keep their text. B is hidden when A has a config that
        /// is not four-wire, belongs to a temperature-sensor config, or sits below index 100;
        /// otherwise B is shown if either half has a config.
        /// </summary>
        private void SetUcChannelInfo(ucSelection ucCh, TestChannelInfo chaInfo, TestChannelInfo chbInfo) {
            // With neither info given, both indexes stay 501 for the reference checks below.
            UInt16 chAIndex = 501;
            UInt16 chBIndex = 501;

            if (chaInfo != null) {
                chAIndex = chaInfo.ChannelIndex;
                chBIndex = Convert.ToUInt16(chAIndex + 10);
            } else if (chbInfo != null) {
                chBIndex = chbInfo.ChannelIndex;
                chAIndex = Convert.ToUInt16(chBIndex - 10);
            }

            if (!Config.IsChannelRef(chAIndex)) {
                ucCh.ChaDetail = string.Empty;
            }
            if (!Config.IsChannelRef(chBIndex))
                ucCh.ChbDetail = string.Empty;

            ucCh.IsInUse = true;
            if ((chaInfo == null || chaInfo.EConfig == null) && (chbInfo == null || chbInfo.EConfig == null)) {
                ucCh.IsShowCHB = false;
            } else if ((chaInfo != null && chaInfo.EConfig != null && (chaInfo.EConfig.Wire != Wires.Four//电流或者电阻不能显示B通道
                                                        || Config.TestModuleCategory == ModuleCategory.TemperatureSensors
                                                        || chaInfo.ChannelIndex < 100))//已存在模块接的电压或者电流数据
                ) {
                ucCh.IsShowCHB = false;
                ucCh.ChaDetail = chaInfo.EConfigDetail;
            } else {
                ucCh.IsShowCHB = true;
                if (chaInfo != null && chaInfo.EConfig != null) {
                    ucCh.ChaDetail = chaInfo.EConfigDetail;
                }
                if (chbInfo != null && chbInfo.EConfig != null) {
                    ucCh.ChbDetail = chbInfo.EConfigDetail;
                }
            }
            ucCh.Invalidate();
        }

        /// <summary>
        /// Draws a single-channel REF tile. A REF tile without a configured channel counts as in
        /// use on the reference page but not on the DUT page.
        /// </summary>
        private void SetREFUcChannelInfo(ucSelection ucCh, TestChannelInfo chInfo) {
            ucCh.IsShowCHB = false;
            ucCh.ChaDetail = string.Empty;
            ucCh.ChbDetail = string.Empty;
            if (chInfo != null && chInfo.EConfig != null) {
                ucCh.ChaDetail = chInfo.EConfigDetail;
                ucCh.IsInUse = true;
            } else {
                ucCh.IsInUse = (arrangeType == ArrangeType.Reference);
            }
            ucCh.Invalidate();
        }

        /// <summary>
        /// secletc页面标准表部分弹出菜单
        /// </summary>
        /// <returns></returns>
        private ucCustomMenu GetContextRefMenu() {
            // Whole-tile menu with Edit and Delete; IsMaster true makes both handlers use the
            // tile's own index.
            Dictionary<string, EventHandler> mItemList = new Dictionary<string, EventHandler>();
            mItemList.Add(StringsManager.GetString("LANTAFEN_Edit"), new EventHandler(ChannelItemEdit_Tapped));
            mItemList.Add(StringsManager.GetString("Documenting_Delete"), new EventHandler(ChannelItemDelete_Tapped));
            return new ucCustomMenu(mItemList, 180, 6, 55) { IsMaster = true };
        }

        /// <summary>
        /// Per-half menu; IsMaster false marks the B menu, so the handlers add 10. Temperature
        /// sensor configs get plain labels, others get CHA or CHB appended. It reads Config, so it
        /// must run after Config is set.
        /// </summary>
        internal ucCustomMenu GetContextMenu(bool isChannelA) {
            Dictionary<string, EventHandler> mItemList = new Dictionary<string, EventHandler>();
            if (Config.TestModuleCategory == ModuleCategory.TemperatureSensors) {
                mItemList.Add(StringsManager.GetString("LANTAFEN_Edit"), new EventHandler(ChannelItemEdit_Tapped));
                mItemList.Add(StringsManager.GetString("Documenting_Delete"), new EventHandler(ChannelItemDelete_Tapped));
            } else {
                mItemList.Add(string.Format("{0} CH{1}", StringsManager.GetString("LANTAFEN_Edit"), (isChannelA ? "A" : "B")), new EventHandler(ChannelItemEdit_Tapped));
                mItemList.Add(string.Format("{0} CH{1}", StringsManager.GetString("Documenting_Delete"), (isChannelA ? "A" : "B")), new EventHandler(ChannelItemDelete_Tapped));
            }
            return new ucCustomMenu(mItemList, 180, 6, 55) { IsMaster = isChannelA };
        }

        /// <summary>
        /// Opens the channel dialog on a fresh channel at chIndex, passing a copy of the alternate
        /// list. On OK the result gets a new Id, is added to the references, and the whole
        /// reference view is repainted, which also applies the SupportReferenceCount limit. Cancel
        /// changes nothing.
        /// </summary>
        private void AddNewRefChannelInfo(UInt16 chIndex) {
            List<SelectedSensorType> alternateTypes = new List<SelectedSensorType>();
            alternateTypes.AddRange(_alternate);
            using (DUTChannelConfigForm f = new DUTChannelConfigForm(new TestChannelInfo(chIndex), arrangeType, Config.TestType, alternateTypes)) {
                if (f.ShowDialog() == DialogResult.OK) {
                    f.ChannelInfo.Id = Guid.NewGuid();
                    Config.AddRefChannels(f.ChannelInfo);
                    RefreshRefChannelInfo();
                }
            }
        }

        /// <summary>
        /// Edits or creates the test channel at chIndex and stores it. A channel A that is not
        /// four-wire drops its channel B unless that B is a reference. When ApplyToCount is above
        /// 1, the same config goes to the following channels through ChannelInfoCopyToChs, with the
        /// channels already filled here counted as applied.
        /// </summary>
        private void EditDutChannelInfo(UInt16 chIndex, ucSelection ucch) {
            using (DUTChannelConfigForm f = new DUTChannelConfigForm(Config.GetNotEmtryChannelInfo(chIndex), ArrangeType.DUT, Config.TestType, _alternate)) {
                if (f.ShowDialog() == DialogResult.OK) {
                    Config.SetTestChannelInfo(f.ChannelInfo);
                    if (f.ChannelInfo.IsMaster && f.ChannelInfo.EConfig != null && f.ChannelInfo.EConfig.Wire != Wires.Four) {
                        UInt16 chIndexB = Convert.ToUInt16(f.ChannelInfo.ChannelIndex + 10);
                        TestChannelInfo chInfoB = Config.GetChannelInfo(chIndexB);
                        if (chInfoB != null && !Config.IsChannelRef(chInfoB.ChannelIndex)) {
                            Config.DeleteChannelInfo(chIndexB);
                        }
                    }
                    // Example outside temperature sensors: a four-wire A at 101 with ApplyToCount
                    // 5 fills 101 and 111 here, then ChannelInfoCopyToChs fills 102, 112 and 103,
                    // with 2 already applied.
                    if (f.ApplyToCount > 1) {
                        if (f.ChannelInfo.EConfig.Wire == Wires.Four) {
                            if (f.ChannelInfo.IsMaster) {
                                UInt16 chB_Index = Convert.ToUInt16(chIndex + 10);
                                Config.SetTestChannelInfo(f.ChannelInfo.CopyTo(chB_Index));//拷贝到通道B
                                ucch.DetailABackClr = BackColorDUT;
                                ucch.DetailBBackClr = BackColorDUT;
                                SetUcChannelInfo(ucch, f.ChannelInfo, Config.GetChannelInfo(chB_Index));

                                ChannelInfoCopyToChs(f.ChannelInfo, f.ApplyToCount, 2, Convert.ToUInt16(chIndex + 1));
                            } else {
                                ucch.DetailBBackClr = BackColorDUT;
                                SetUcChannelInfo(ucch, Config.GetChannelInfo(GetChAIndex(f.ChannelInfo.ChannelIndex)), f.ChannelInfo);

                                // Editing a B channel counts as one applied channel, and copying
                                // resumes at the next A tile: B at 111 continues at 102.
                                ChannelInfoCopyToChs(f.ChannelInfo, f.ApplyToCount, 1, Convert.ToUInt16(chIndex - 10 + 1));
                            }
                        } else {
                            ucch.DetailABackClr = BackColorDUT;
                            SetUcChannelInfo(ucch, f.ChannelInfo, null);

                            // Non-four-wire: one channel is applied, and copying continues at the
                            // next channel number.
                            ChannelInfoCopyToChs(f.ChannelInfo, f.ApplyToCount, 1, Convert.ToUInt16(chIndex + 1));
                        }
                    } else {
                        if (f.ChannelInfo.IsMaster) {
                            ucch.DetailABackClr = BackColorDUT;
                            SetUcChannelInfo(ucch, f.ChannelInfo, Config.GetChannelInfo(Convert.ToUInt16(f.ChannelInfo.ChannelIndex + 10)));
                        } else {
                            ucch.DetailBBackClr = BackColorDUT;
                            SetUcChannelInfo(ucch, Config.GetChannelInfo(Convert.ToUInt16(f.ChannelInfo.ChannelIndex - 10)), f.ChannelInfo);
                        }
                    }
                    // Temperature sensors: later dialogs offer only the virtual type matching this
                    // channel, the voltage transmitter for TC and the current transmitter otherwise.
                    if (Config.TestModuleCategory == ModuleCategory.TemperatureSensors) {
                        _alternate = new List<SelectedSensorType>() { (f.ChannelInfo.EConfig.ElectricalFuncType == ElectricalFunctionType.TC ? SelectedSensorType.VoltageTransmitter : SelectedSensorType.CurrentTransmitter) };
                    }
                }
            }
        }

        /// <summary>
        /// SPRT counterpart of EditDutChannelInfo, without multi-channel copying; the dialog also
        /// receives all current test channels.
        /// </summary>
        private void SelectDUTChannelInfo(UInt16 chIndex, ucSelection ucch) {
            using (DUTSprtChannelConfigForm f = new DUTSprtChannelConfigForm(Config.GetNotEmtryChannelInfo(chIndex), _config.TestChannelsInfo)) {
                if (f.ShowDialog() == DialogResult.OK) {
                    Config.SetTestChannelInfo(f.ChannelInfo);
                    if (f.ChannelInfo.IsMaster) {
                        ucch.DetailABackClr = BackColorDUT;
                        SetUcChannelInfo(ucch, f.ChannelInfo, Config.GetChannelInfo(Convert.ToUInt16(f.ChannelInfo.ChannelIndex + 10)));
                    } else {
                        ucch.DetailBBackClr = BackColorDUT;
                        SetUcChannelInfo(ucch, Config.GetChannelInfo(Convert.ToUInt16(f.ChannelInfo.ChannelIndex - 10)), f.ChannelInfo);
                    }
                }
            }
        }
        /// <summary>
        /// 参考部分编辑通道
        /// </summary>
        /// <param name="chInfo"></param>
        /// <param name="ucCh"></param>
        private void EditRefChannelInfo(TestChannelInfo chInfo, ucSelection ucCh) {
            List<SelectedSensorType> alternateTypes = new List<SelectedSensorType>();
            alternateTypes.AddRange(_alternate);
            using (DUTChannelConfigForm f = new DUTChannelConfigForm(chInfo, arrangeType, Config.TestType, alternateTypes)) {
                if (f.ShowDialog() == DialogResult.OK) {
                    Config.RemoveRefChannel(chInfo);
                    Config.AddRefChannels(f.ChannelInfo);
                    // REF tiles show one channel; module tiles show the A/B pair.
                    if (f.ChannelInfo.ChannelIndex < 100) {
                        SetREFUcChannelInfo(ucCh, f.ChannelInfo);
                    } else {
                        if (f.ChannelInfo.IsMaster) {
                            UInt16 chIndex = Convert.ToUInt16(f.ChannelInfo.ChannelIndex + 10);
                            TestChannelInfo chBInfo = Config.GetRefChannelInfo(chIndex);
                            SetUcChannelInfo(ucCh, f.ChannelInfo, chBInfo);
                        } else {
                            UInt16 chIndex = Convert.ToUInt16(f.ChannelInfo.ChannelIndex - 10);
                            TestChannelInfo chaInfo = Config.GetRefChannelInfo(chIndex);
                            SetUcChannelInfo(ucCh, chaInfo, f.ChannelInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies channelInfo to the following channels until applyToCount channels in total carry
        /// it, startApplyIndex being the number already applied. It then redraws that module's
        /// tiles from startUcIndex up to channel 10. Channel numbers above 10 in a module are never
        /// used as A targets.
        /// </summary>
        private void ChannelInfoCopyToChs(TestChannelInfo channelInfo, byte applyToCount, byte startApplyIndex, UInt16 startUcIndex) {
            UInt16 copyUcIndex = 0;
            if (channelInfo.EConfig.Wire == Wires.Four && Config.TestModuleCategory != LANTAFEN.Module.Electric.ModuleCategory.TemperatureSensors) {//四线制的是多重模块，有一路模块有多个通道，应该配完之后顺延至下一路模块。模块判断通过通道号确定
                // Four-wire outside temperature sensors alternates A then B on each tile and moves
                // on after B. A target that is a reference is skipped, and s extends the loop so
                // that the count of copies is still reached.
                copyUcIndex = startUcIndex;
                for (int s = 0, i = 0; i < applyToCount - startApplyIndex + s; i++) {
                    if (!(copyUcIndex % 100 > 10)) {
                        if (i % 2 == 0) {
                            if (!Config.IsChannelRef(copyUcIndex)) {
                                Config.SetTestChannelInfo(channelInfo.CopyTo(copyUcIndex));
                                chSelections[copyUcIndex].DetailABackClr = BackColorDUT;
                            } else {
                                s++;
                            }
                        } else {
                            if (!Config.IsChannelRef(Convert.ToUInt16(copyUcIndex + 10))) {
                                Config.SetTestChannelInfo(channelInfo.CopyTo(Convert.ToUInt16(copyUcIndex + 10)));
                                chSelections[copyUcIndex].DetailBBackClr = BackColorDUT;
                            } else {
                                s++;
                            }
                            copyUcIndex++;
                        }
                    }
                }
            } else {
                copyUcIndex = startUcIndex;
                // Otherwise each channel gets an A copy: startUcIndex 106 with applyToCount 3 and
                // startApplyIndex 1 fills 106 and 107.
                for (; copyUcIndex < applyToCount - startApplyIndex + startUcIndex; copyUcIndex++) {
                    if (!(copyUcIndex % 100 > 10)) {
                        Config.SetTestChannelInfo(channelInfo.CopyTo(copyUcIndex));
                        chSelections[copyUcIndex].DetailABackClr = BackColorDUT;
                    }
                }
            }
            // Redraws tiles from startUcIndex up to channel 10 of that module, skipping channel 1;
            // each of these tiles must be registered in chSelections.
            for (UInt16 i = startUcIndex; !(i % 100 > 10); i++) {
                if (!(i % 100 < 2)) {
                    ucSelection ucCh = chSelections[i];
                    SetUcChannelInfo(ucCh, Config.GetChannelInfo(i), Config.GetChannelInfo(Convert.ToUInt16(i + 10)));
                }
            }
        }

        /// <summary>
        /// Module tiles show their two-digit channel number, so 105 gives 05; index 1 is REF1 and
        /// any other index up to 100 is REF2.
        /// </summary>
        private string GetChannelDescription(UInt16 chIndex) {
            if (chIndex > 100) {
                return Convert.ToByte(chIndex % 100).ToString("D2");
            }
            return (chIndex == 1 ? "REF1" : "REF2");
        }

        /// <summary>
        /// Maps a channel B index to its tile: 113 gives 103, while 103 and 1 are returned
        /// unchanged.
        /// </summary>
        private static UInt16 GetChAIndex(UInt16 chIndex) {
            chIndex = (chIndex % 100 > 10 ? Convert.ToUInt16(chIndex - 10) : chIndex);
            return chIndex;
        }
        #endregion



        #region Click


        /// <summary>
        /// Adds the lowest missing module index from 1 to 4: with pages 1 and 2 present, i ends at
        /// 3. When all four pages exist, i reaches 5 and nothing is added. Config.ModuleCount
        /// becomes the new index.
        /// </summary>
        private void btnAdd_Tapped(object sender, EventArgs e) {
            Byte i = 1;
            for (Byte s = 0; s < 4; s++) {
                if (ucMAs.ContainsKey(i)) {
                    i++;
                } else {
                    break;
                }
            }
            if (i == 5) {

            } else {
                AddPageModule(i);
                // Repaints both views, so the new tiles get the current enabled and in-use state.
                RefreshRefChannelInfo();
                RefreshDutChannelInfo();
                Config.ModuleCount = i;
            }

        }

        /// <summary>
        /// Removes the highest module page but never module 1: scanning down from 4 with pages 1 to
        /// 3 present, aui stops at 3. The module must hold no reference other than a temperature
        /// source, and the user must confirm. Its A and B test channels are then deleted from
        /// Config, the page and control are detached and disposed, and ModuleCount drops to aui
        /// minus 1.
        /// </summary>
        private void btnDelete_Tapped(object sender, EventArgs e) {
            Byte aui = 4;
            for (int i = 0; i < 4; i++) {
                if (!ucMAs.ContainsKey(aui)) {
                    aui--;
                } else {

                    break;
                }
            }
            if (aui > 1) {
                List<TestChannelInfo> tcis = new List<TestChannelInfo>();
                TestChannelInfo[] aRefs = Config.RefChannels.ToArray();
                foreach (TestChannelInfo item in aRefs) {
                    if (item != null)
                        tcis.Add(item);
                }
                if (CheckWithoutRef(tcis, aui)) {
                    if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgAskDeleteModule"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK) {
                        ucModuleArrange tmpUCMa = ucMAs[aui];
                        // Tiles are removed from chSelections and unhooked, so later refreshes and
                        // taps no longer reach the disposed control; both the A index and A plus
                        // 10 are deleted from Config.
                        foreach (KeyValuePair<UInt16, ucSelection> item in tmpUCMa.DutSections) {
                            if (chSelections.ContainsKey(item.Key)) {
                                chSelections.Remove(item.Key);
                            }
                            item.Value.Tapped -= ucCh_Tapped;
                            Config.DeleteChannelInfo(item.Key);
                            Config.DeleteChannelInfo(Convert.ToUInt16(item.Key + 10));
                        }

                        ucTabPage tmpUCP = ucPages[aui];
                        tmpUCP.Parent = null;
                        if (tabControl.TabPages.Contains(tmpUCP)) {
                            tabControl.TabPages.RemoveAt(tabControl.TabPages.IndexOf(tmpUCP));
                        }
                        tmpUCMa.Visible = false;
                        tmpUCMa.Parent = null;
                        ucMAs.Remove(aui);
                        tmpUCMa.Dispose();
                        tmpUCP.Dispose();
                        tabControl.Invalidate();
                        Config.ModuleCount = Convert.ToByte(aui - 1);
                        if (Config.TestModuleCategory == ModuleCategory.TemperatureSensors && arrangeType == ArrangeType.DUT) {
                            if (Config.TestChannelsInfo.Count == 0) {
                                _alternate = Config.GetAlternateTypes(arrangeType);
                            }
                        }
                    }
                } else {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_MsgDeleteModuleRef"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Checks Config before closing with OK. On the DUT page, SPRT rejects any test channel
        /// still at index 0, and other tests need at least one test channel. On the reference page,
        /// IsTestRefEnough must pass. For non-SPRT tests the references are sorted and a default
        /// temperature source reference is added when the first one is not one; for an SPRT
        /// setpoint form the first reference becomes the setpoint's Ref1. A failed check shows a
        /// warning and leaves the form open.
        /// </summary>
        private void BottomButton_Tapped(object sender, EventArgs e) {
            if (arrangeType == ArrangeType.DUT) {
                if (Config.TestType == TestSensorType.SPRT) {
                    if (Config.TestChannelsInfo.FindAll((TestChannelInfo x) => { return x.ChannelIndex == 0; }).Count > 0) {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_DUTConfigAbnormal"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                } else {
                    if (Config.TestChannelsInfo.Count == 0) {//至少要选择一个被检通道
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SensorTest_DUTConfigAbnormal"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }
            } else if (arrangeType == ArrangeType.Reference) {
                if (!Config.IsTestRefEnough()) {
                    IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Msg_LackRef"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (Config.TestType != TestSensorType.SPRT) {
                    Config.SortRefChannels();
                    if (!TestChannelInfo.IsTempSourceChannel(Config.RefChannels[0])) {
                        TestChannelInfo tmpInfo = new TestChannelInfo(UInt16.MaxValue) {
                            IndexMethod = IndexingMethod.None, EConfig = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.None)
                        };

                        Config.AddDefaultTempRefChannel(tmpInfo);
                    }
                } else if (isSprtSpRefSetForm)
                    setpointInfo.Ref1 = Config.RefChannels[0];
            }
            // Setting DialogResult ends the modal form.
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns true when no reference other than a temperature source channel lies on
        /// moduleIndex. The module is ChannelIndex divided by 100, so both 305 and 315 belong to
        /// module 3.
        /// </summary>
        private bool CheckWithoutRef(List<TestChannelInfo> refs, Byte moduleIndex) {
            foreach (TestChannelInfo item in refs) {
                if (TestChannelInfo.IsTempSourceChannel(item)) {
                    continue;
                }
                Byte module = Convert.ToByte(item.ChannelIndex / 100);
                if (module == moduleIndex)
                    return false;
            }
            return true;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Designer layout for a borderless 1280 by 800 form: the tool bar with add, delete and
        /// previous buttons on the right, the REF1, REF2 and external source tiles along the top,
        /// and below them the module tab control holding page 1. AddPageModule creates further
        /// pages with the same page and module geometry.
        /// </summary>
        private void InitializeComponent() {
            this.toolBar = new ucToolBar();
            this.btnAdd = new ucToolButton();
            this.btnPrev = new ucToolButton();
            this.btnDelete = new ucToolButton();
            this.lblTitle = new ucLabel();
            this.lblMessage = new ucLabel();
            this.ucChRef1 = new ucSelection();
            this.ucChRef2 = new ucSelection();
            this.tabControl = new ucTabControl();
            this.tpModule1 = new ucTabPage();
            this.ucMA1 = new ucModuleArrange();
            this.ucChExtTempSource = new ucSelection();
            this.toolBar.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tpModule1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnAdd);
            this.toolBar.Controls.Add(this.btnPrev);
            this.toolBar.Controls.Add(this.btnDelete);
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new Size(120, 800);
            // 
            // btnAdd
            // 
            this.btnAdd.IsDownBorder = true;
            this.btnAdd.Location = new Point(10, 110);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(100, 100);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.TransParent = true;
            this.btnAdd.Tapped += new EventHandler(this.btnAdd_Tapped);
            // 
            // btnPrev
            // 
            this.btnPrev.IsUpBorder = true;
            this.btnPrev.Location = new Point(10, 580);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new Size(100, 100);
            this.btnPrev.TabIndex = 3;
            this.btnPrev.TextHeight = 80;
            this.btnPrev.TransParent = true;
            // 
            // btnDelete
            // 
            this.btnDelete.IsDownBorder = true;
            this.btnDelete.Location = new Point(10, 210);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(100, 100);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.TransParent = true;
            this.btnDelete.Tapped += new EventHandler(this.btnDelete_Tapped);
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new Point(690, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(465, 40);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(690, 50);
            this.lblMessage.Size = new Size(465, 180);
            this.lblMessage.Alignment = Alignment.MiddleLeft;
            this.lblMessage.LocalizableTextKeyword = "LANTAFEN_Apps_SensorTest_SPRTMsgCompareSelected";
            this.lblMessage.Visible = false;
            // 
            // ucChRef1
            // 
            this.ucChRef1.ChaDetail = "";
            this.ucChRef1.ChannelDescription = "REF1";
            this.ucChRef1.ChbDetail = "";
            this.ucChRef1.IsInUse = true;
            this.ucChRef1.IsShowCHB = false;
            this.ucChRef1.Location = new Point(11, 5);
            this.ucChRef1.Name = "ucChRef1";
            this.ucChRef1.Size = new Size(230, 230);
            this.ucChRef1.TabIndex = 4;
            // 
            // ucChRef2
            // 
            this.ucChRef2.ChaDetail = "";
            this.ucChRef2.ChannelDescription = "REF2";
            this.ucChRef2.ChbDetail = "";
            this.ucChRef2.IsInUse = true;
            this.ucChRef2.IsShowCHB = false;
            this.ucChRef2.Location = new Point(237, 5);
            this.ucChRef2.Size = new Size(230, 230);
            this.ucChRef2.Visible = false;
            // 
            // ucChExtTempSource
            // 
            this.ucChExtTempSource.ChaDetail = "";
            this.ucChExtTempSource.ChannelDescription = StringsManager.GetString("Temperature_Sources_ConnectedDevices");
            this.ucChExtTempSource.ChbDetail = "";
            this.ucChExtTempSource.IsInUse = true;
            this.ucChExtTempSource.IsShowCHB = false;
            this.ucChExtTempSource.Location = new Point(463, 5);
            this.ucChExtTempSource.Size = new Size(230, 230);
            this.ucChExtTempSource.IsFontAutoAdjustment = false;
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.tpModule1);
            this.tabControl.Location = new Point(0, 240);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedTab = this.tpModule1;
            this.tabControl.Size = new Size(1160, 560);
            // 
            // tpModule1
            // 
            this.tpModule1.AutoScroll = true;
            this.tpModule1.Controls.Add(this.ucMA1);
            this.tpModule1.LocalizableTitleKeyword = "";
            this.tpModule1.Location = new Point(1, 55);
            this.tpModule1.Name = "tpModule1";
            this.tpModule1.Size = new Size(1158, 505);
            this.tpModule1.TitleText = "1";
            // 
            // ucMA1
            // 
            this.ucMA1.Location = new Point(5, 5);
            this.ucMA1.Name = "ucMA1";
            this.ucMA1.Size = new Size(1140, 470);
            this.ucMA1.TabIndex = 0;
            // 
            // ChannelsModuleArrangeForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.ucChRef1);
            this.Controls.Add(this.ucChRef2);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.ucChExtTempSource);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ChannelsModuleArrangeForm";
            this.Text = "ChannelsModuleArrangeForm";
            this.toolBar.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tpModule1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
