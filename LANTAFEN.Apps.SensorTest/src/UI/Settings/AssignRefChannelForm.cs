/*
 * Shows a borderless table that lets the user assign reference channels to each test setpoint, and
 * keeps the choices in a working copy of the setpoint data. The constructor copies every setpoint
 * into setpointsInfoList, keyed by Index, and indexes the configured reference channels by display
 * name in REFAlternative. InitTableBySetpoints then builds one row per setpoint. Clicking a
 * reference cell opens a pop-up menu whose tapped item updates both the cell and the matching
 * SetpointInfo. Column 1 is REF1 for every DUT type, and column 2 is REF2 unless the config is an
 * RtdDUTConfig, where it shows the temperature source instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Components;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Core;
using LANTAFEN.Core.Settings;
using LANTAFEN.Resources;
using SelreFen.Application.Core;
using SelreFen.Comm;
using SelreFen.Conversion;
using LANTAFEN.TempControllers;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    /// <summary>
    /// The form to assign ref channels (ref channels and temp source channel) for each Setpoints
    /// 1.Probed DUT: Setpoints and Ref Probe(REF1) and Temp Source
    /// 2.Thermocouple DUT: Setpoints and Ref Probe1(REF1)+Ref Probe2(REF2) and Temp Source
    /// </summary>
    public class AssignRefChannelForm: ucForm
    {
        private ucToolBar ucToolBar;

        private ucTable table = new ucTable();

        /// <summary>
        /// Display name used for the temperature-source channel, both as its key in REFAlternative
        /// and as the cell text wherever it is assigned as REF1.
        /// </summary>
        private string TempSourceStr = StringsManager.GetString("Apps_SensorTest_TempSourceRef");
        
        /// <summary>
        /// Row background for even setpoint indexes, alternating with SingleBackClr so neighbouring
        /// rows stand apart.
        /// </summary>
        private Color DulBackClr = Color.FromArgb(63,63,63);
        private Color SingleBackClr = Color.FromArgb(38,38,38);
        private Color titleBackClr = Color.FromArgb(0, 176, 80);
        private Color txtEditableClr = Color.FromArgb(234,112,13);
        private Color txtInfoClr = Color.FromArgb(255,255,255);
        /// <summary>
        /// Readonly but still replaced in the constructor by the system-wide unit, which drives the
        /// setpoint column header and the conversion of each stored Celsius setpoint for display.
        /// </summary>
        private readonly TemperatureUnit sysUnit = TemperatureUnit.C;

        /// <summary>
        /// Working copies edited by the menus; Config itself is not changed here, so a caller that
        /// wants the edits has to read them from this dictionary after the OK button sets
        /// DialogResult.
        /// </summary>
        public Dictionary<int, SetpointInfo> setpointsInfoList = new Dictionary<int, SetpointInfo>();//key:Setpoint and its detailInfo
        /// <summary>
        /// Menu text mapped to the channel it stands for; the tap handlers use key membership to
        /// tell a real channel from the extra "None" entry.
        /// </summary>
        private Dictionary<String, TestChannelInfo> REFAlternative = new Dictionary<String, TestChannelInfo>();

        private TestConfig Config;

        private System.ComponentModel.IContainer components = null;

        public AssignRefChannelForm(TestConfig config) 
        {
            Config = null;
            InitializeComponent();
            // Must come after InitializeComponent and before the columns are built, because the
            // setpoint header and row values use this unit.
            sysUnit = SystemSettings.SystemTemperatureUnit;
                        
            Config = config;
            SuspendLayout();

            // The toolbar exists only once InitializeComponent has run, so this subscription has
            // to follow it.
            ucToolBar.BottomButton.Tapped += BottomButton_Tapped;

            //init table of Setpoints-Ref1-Ref2
            table.Clear();
            table.Size = new System.Drawing.Size(1160, 790);
            table.Location = new System.Drawing.Point(5, 5);
            table.Parent = this;
            table.ForeColor = txtInfoClr;
            table.ColumnHeadAlwaysVisible = true;

            //add head row
            table.ColumnHeadHeight = 100;
            // An RtdDUTConfig gets three columns with a single reference probe; every other config
            // gets four, with two reference probes.
            if (config.TestChannelInfoConfig is RtdDUTConfig)
            {
                table.AddColumn(String.Format("{0} ({1})", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.Name), 300, textClr: txtInfoClr, backClr: titleBackClr);
                table.AddColumn("Ref Probe", 450, textClr: txtInfoClr, backClr: titleBackClr);
                table.AddColumn(StringsManager.GetString("Apps_SensorTest_AssignedTempSource"), 400, textClr: txtInfoClr, backClr: titleBackClr);
            }
            else
            {
                table.AddColumn(String.Format("{0} ({1})", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.Name), 200, textClr: txtInfoClr, backClr: titleBackClr);
                table.AddColumn("Ref Probe.1", 350, textClr: txtInfoClr, backClr: titleBackClr);
                table.AddColumn("Ref Probe.2", 350, textClr: txtInfoClr, backClr: titleBackClr);
                table.AddColumn(StringsManager.GetString("Apps_SensorTest_AssignedTempSource"), 250, textClr: txtInfoClr, backClr: titleBackClr);
            }

            //init table's inner content from a copy of each setpoint's info and the available ref channels
            foreach (var setpointInfo in Config.SetpointsInfo.SetpointsInfo)
            {
                // New SetpointInfo objects are built so that menu edits do not reach
                // Config.SetpointsInfo unless the caller copies them back.
                SetpointInfo myInfo = new SetpointInfo()
                {
                    Setpoint = setpointInfo.Setpoint,
                    Index = setpointInfo.Index,
                    Ref1 = setpointInfo.Ref1,
                    Ref2 = setpointInfo.Ref2,
                    RelationTempSource = setpointInfo.RelationTempSource
                };
                // Dictionary.Add throws if two setpoints share an Index, so indexes must be
                // unique.
                setpointsInfoList.Add(setpointInfo.Index, myInfo);
            }

            // Keys must also be unique: two channels with the same display name, or more than one
            // temp-source channel, make Add throw.
            foreach (var refChannel in Config.TestChannelInfoConfig.RefChannels)
            {
                if (TestChannelInfo.IsTempSourceChannel(refChannel))
                    REFAlternative.Add(TempSourceStr, refChannel);
                else
                    REFAlternative.Add(refChannel.GetChannelName(Config.TestChannelInfoConfig.TestType), refChannel);
            }

            InitTableBySetpoints();
            ResumeLayout(false);
        }

        /// <summary>
        /// Init the table rows from the setpoints,
        /// 1)Probe DUT
        /// setpoint:
        /// ref1:Channel Name or add image
        /// tempSource:Heat source name or empty
        /// 2)Thermocouple
        /// setpoint:
        /// ref1:Channel Name or add image
        /// ref2:Channel Name or add image
        /// tempSource:Heat source name or empty
        /// </summary>
        private void InitTableBySetpoints()
        {
            // Both branches rely on the row order produced by enumerating setpointsInfoList, and
            // the click handlers use the row number as the key back into that dictionary.
            if (Config.TestChannelInfoConfig is RtdDUTConfig)
            {
                foreach (var setpointAndRefInfo in setpointsInfoList)
                {
                    // Even keys get the darker row colour; for example, index 2 uses DulBackClr
                    // and index 3 uses SingleBackClr.
                    TableRow addedRow = table.AddRow(80, txtInfoClr, (setpointAndRefInfo.Key % 2 == 0) ? DulBackClr : SingleBackClr, TextConverter.Format(sysUnit.ConvertFromCelsius(setpointAndRefInfo.Value.Setpoint),4));
                    // A missing REF1 shows the add image rather than text, prompting the user to
                    // pick a channel.
                    if (setpointAndRefInfo.Value.Ref1 == null)
                    {
                        addedRow[1].Image = ImagesManager.NewAdd;
                    }
                    else
                    {
                        if (TestChannelInfo.IsTempSourceChannel(setpointAndRefInfo.Value.Ref1))
                        {
                            (addedRow[1] as TableCell).Text = TempSourceStr;
                        }
                        else
                        {
                            (addedRow[1] as TableCell).Text = setpointAndRefInfo.Value.Ref1.GetChannelName(Config.TestChannelInfoConfig.TestType);
                        }
                    }
                    // When no heat source matches RelationTempSource, the cell is left blank
                    // instead of failing.
                    HeatSourceInfo hs = Config.HeatSourcesList.GetHeatSource(setpointAndRefInfo.Value.RelationTempSource);
                    (addedRow[2] as TableCell).Text = hs != null ? hs.Name : "";

                    (addedRow[1] as TableCell).OnTableCellClick += OnTable_REF1CellClick;
                }
            }
            else
            {
                foreach (var setpointAndRefInfo in setpointsInfoList)
                {
                    TableRow addedRow = table.AddRow(80, txtInfoClr, (setpointAndRefInfo.Key % 2 == 0) ? DulBackClr : SingleBackClr, TextConverter.Format(sysUnit.ConvertFromCelsius(setpointAndRefInfo.Value.Setpoint),4));
                    // Without REF1 the REF2 cell also shows the add image, even if a REF2 value is
                    // present.
                    if (setpointAndRefInfo.Value.Ref1 == null)
                    {
                        addedRow[1].Image = ImagesManager.NewAdd;
                        addedRow[2].Image = ImagesManager.NewAdd;
                    }
                    else
                    {
                        if (TestChannelInfo.IsTempSourceChannel(setpointAndRefInfo.Value.Ref1))
                        {
                            (addedRow[1] as TableCell).Text = TempSourceStr;
                        }
                        else
                        {
                            (addedRow[1] as TableCell).Text = setpointAndRefInfo.Value.Ref1.GetChannelName(Config.TestChannelInfoConfig.TestType);
                        }

                        // REF2 never holds the temp source, because its menu removes that entry,
                        // so the channel name is always shown here.
                        if (setpointAndRefInfo.Value.Ref2 != null)
                        {
                            (addedRow[2] as TableCell).Text = setpointAndRefInfo.Value.Ref2.GetChannelName(Config.TestChannelInfoConfig.TestType);
                        }
                        else
                        {
                            addedRow[2].Image = ImagesManager.NewAdd;
                        }
                    }
                    HeatSourceInfo hs = Config.HeatSourcesList.GetHeatSource(setpointAndRefInfo.Value.RelationTempSource);
                    (addedRow[3] as TableCell).Text = hs != null ? hs.Name : "";
                    (addedRow[1] as TableCell).OnTableCellClick += OnTable_REF1CellClick;
                    (addedRow[2] as TableCell).OnTableCellClick += OnTable_REF2CellClick;
                }
            }
        }

        /// <summary>
        /// select REF1 Cell
        /// 1.the menu lists all ref channels except the one selected as REF2
        /// 2.the current REF1 is preselected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTable_REF1CellClick(object sender, EventArgs e)
        {
            TableCell cell = sender as TableCell;
            if (cell != null)
            {
                // The row number is used directly as the key into setpointsInfoList, so it must
                // equal the setpoint's Index.
                int rowNumber = cell.RowNumber;
                int selectedIndex = -1;
                List<string> ref1SourceToSelect = new List<string>();

                // The channel already chosen as REF2 is taken out so that one row cannot use the
                // same channel for both references.
                if (setpointsInfoList[rowNumber].Ref2 != null)
                {
                    ref1SourceToSelect.AddRange(REFAlternative.Keys);
                    ref1SourceToSelect.Remove(setpointsInfoList[rowNumber].Ref2.GetChannelName(Config.TestChannelInfoConfig.TestType));
                }
                else
                {
                    ref1SourceToSelect.AddRange(REFAlternative.Keys);
                }

                // The current REF1 is found by the same name it was listed under, using
                // TempSourceStr for the temp source, so it can be preselected; if it is not in the
                // list, selectedIndex stays -1.
                if (setpointsInfoList[rowNumber].Ref1 != null)
                {
                    string ref1Name="";
                    if (TestChannelInfo.IsTempSourceChannel(setpointsInfoList[rowNumber].Ref1))
                        ref1Name = TempSourceStr;
                    else
                        ref1Name = setpointsInfoList[rowNumber].Ref1.GetChannelName(Config.TestChannelInfoConfig.TestType);

                    for (int i = 0; i < ref1SourceToSelect.Count; i++)
                    {
                        if (string.Equals(ref1SourceToSelect[i], ref1Name))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                }

                // Anchors the menu at the cell's right edge and the vertical middle of its row,
                // subtracting the scroll offset before converting to screen coordinates.
                Point position = table.PointToScreen(new System.Drawing.Point(cell.X+cell.Width,(cell.Row.Rect.Top + cell.Row.Rect.Bottom) / 2 - table.VScroller.Pos));//get cell location
                // The row number is handed to the menu so the tap handler can find which setpoint
                // to update.
                ucAssignRefMenu menu = new ucAssignRefMenu(ref1SourceToSelect, selectedIndex, rowNumber, 370, 80, this.ItemREF1_Tapped);

                int formPositionY = position.Y - menu.Height / 2;
                // The menu is centred on the cell, but a top edge above 80 is moved down to 100;
                // for example, a cell centre at 200 with a 400-high menu gives 0, so the menu
                // starts at 100.
                formPositionY = (formPositionY < 80) ? 100 : formPositionY;
                menu.Location = new Point(position.X, formPositionY);
                // Keeps the menu's arrow pointing at the cell centre even after the menu is moved;
                // in the example above it becomes 200 - 100 = 100.
                menu.ArrowY = position.Y - menu.Top;
                menu.Show();
            }
        }

        /// <summary>
        /// for Thermocouple ref2
        /// 1.the menu lists the ref channels except REF1 and the temp source, "None" is the last item
        /// 2.the current REF2 is preselected, otherwise "None"
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTable_REF2CellClick(object sender, EventArgs e)
        {
            TableCell cell = sender as TableCell;
            if (cell != null)
            {
                int rowNumber = cell.RowNumber;
                int selectedIndex = -1;
                List<string> ref2SourceToSelect = new List<string>();

                if (setpointsInfoList[rowNumber].Ref1 != null)
                {
                    ref2SourceToSelect.AddRange(REFAlternative.Keys);
                    // This removes REF1 by its channel name; if REF1 is the temp source, its entry
                    // is removed on the next step in any case.
                    ref2SourceToSelect.Remove(setpointsInfoList[rowNumber].Ref1.GetChannelName(Config.TestChannelInfoConfig.TestType));
                }
                else
                {
                    ref2SourceToSelect.AddRange(REFAlternative.Keys);
                }

                // temp source is not valid for ref2(reference channel)
                ref2SourceToSelect.Remove(TempSourceStr);

                // "None" is appended last and is not a key in REFAlternative, which is how
                // ItemREF2_Tapped recognises it as clearing REF2.
                ref2SourceToSelect.Add("None");
                if (setpointsInfoList[rowNumber].Ref2 != null)
                {
                    string ref2Name = setpointsInfoList[rowNumber].Ref2.GetChannelName(Config.TestChannelInfoConfig.TestType);
                    for (int i = 0; i < ref2SourceToSelect.Count; i++)
                    {
                        if (string.Equals(ref2SourceToSelect[i], ref2Name))
                        {
                            selectedIndex = i;
                            break;
                        }
                    }
                }
                // When there is no REF2, or its name is not in the list, "None" is preselected.
                if (selectedIndex == -1)
                    selectedIndex = ref2SourceToSelect.Count - 1;

                Point position = table.PointToScreen(new System.Drawing.Point(cell.X + cell.Width, (cell.Row.Rect.Top + cell.Row.Rect.Bottom) / 2 - table.VScroller.Pos));//get cell location
                ucAssignRefMenu menu = new ucAssignRefMenu(ref2SourceToSelect, selectedIndex, rowNumber, 370, 80, this.ItemREF2_Tapped);

                int formPositionY = position.Y - menu.Height / 2;
                formPositionY =(formPositionY < 80) ? 100 : formPositionY;
                menu.Location = new Point(position.X, formPositionY);
                menu.ArrowY = position.Y - menu.Top;
                menu.Show();
            }
        }

        /// <summary>
        /// 1.set ref1 selected result
        /// 2.close menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemREF1_Tapped(object sender, EventArgs e)
        {
            ucRadioItem item = sender as ucRadioItem;
            if (item != null)
            {
                // Text that is not a known channel name changes nothing, but the menu still
                // closes.
                if (REFAlternative.Keys.Contains(item.Text))
                {
                    // The menu item's Tag is read as the row number, which is also the
                    // setpointsInfoList key.
                    int rowNumer = (int)item.Tag;
                    table[rowNumer][1].Text = item.Text;
                    // Clears the add image shown while REF1 was unassigned.
                    table[rowNumer][1].Image = null;
                    // Assigns the shared channel object from REFAlternative, so several setpoints
                    // can reference the same channel instance.
                    setpointsInfoList[rowNumer].Ref1 = REFAlternative[item.Text];
                }
                (item.Parent as ucAssignRefMenu).Close();
            }
        }

        /// <summary>
        /// 1.set value for ref2
        /// 2.close menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemREF2_Tapped(object sender, EventArgs e)
        {
            ucRadioItem item = sender as ucRadioItem;
            if (item != null)
            {
                int rowNumer = (int)item.Tag;
                // A known channel name sets REF2, and anything else (the "None" entry) clears it
                // while still showing the tapped text.
                if (REFAlternative.Keys.Contains(item.Text))
                {
                    table[rowNumer][2].Text = item.Text;
                    table[rowNumer][2].Image = null;
                    setpointsInfoList[rowNumer].Ref2 = REFAlternative[item.Text];
                }
                else
                {
                    table[rowNumer][2].Text = item.Text;
                    table[rowNumer][2].Image = null;
                    setpointsInfoList[rowNumer].Ref2 = null;
                }
                (item.Parent as ucAssignRefMenu).Close();
            }
        }

        private void BottomButton_Tapped(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modally shown form and reports OK; the edits remain in
            // setpointsInfoList.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 1280 by 800 borderless form with a 120-wide toolbar at x = 1160; the table
        /// itself is added later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucToolBar = new ucToolBar();
            this.SuspendLayout();
            // 
            // ucToolBar
            // 
            this.ucToolBar.AutoScroll = true;
            this.ucToolBar.Location = new System.Drawing.Point(1160, 0);
            this.ucToolBar.Name = "ucToolBar1";
            this.ucToolBar.Size = new System.Drawing.Size(120, 800);
            // 
            // AssignRefChannelForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.ucToolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AssignRefChannelForm";
            this.Text = "AssignRefChannelForm";
            this.ResumeLayout(false);
        }
    }
}
