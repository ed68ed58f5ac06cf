/*
 * A borderless WinForms screen that shows the readings of a finished sensor test, one device under
 * test at a time, and lets the user save them or recompute coefficients. The constructor calls
 * Complete on the test manager and then takes the setpoints, the reading count and the per-DUT
 * results from it. It builds a DUT list on the left, a result table and, when coefficients exist,
 * a coefficient table stacked above it in a scrolling panel. Clicking a DUT sets currentResult,
 * which rebuilds the result table and refills both tables. The reference button replaces
 * coefficientResults using a calculator chosen in a dialog. The save button hands those results to
 * the manager, and the close button asks for confirmation until a save has succeeded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Apps.SensorTest.ConfigNew;
using LANTAFEN.Apps.SensorTest.Data;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.Core.Module;
using LANTAFEN.Core.Settings;
using LANTAFEN.UI.Components;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class TestResultViewForm : ucForm
    {
        private const int COLUMN_WIDTH = 220;
        /// <summary>
        /// Result grid with one row per reading, so setpoints × _readCount rows. It is created on
        /// the first InitializeTable call, and later calls clear it and rebuild its columns and
        /// rows.
        /// </summary>
        private ucTable table;
        private readonly SetpointsList _setpoints;
        /// <summary>
        /// Readings per setpoint. Each setpoint takes this many consecutive rows in the table.
        /// </summary>
        private readonly int _readCount;
        private PRTCoefficientCalculator calculator;
        private ThermistorCoefficientCalculator thCalculator;
        ucListBox lbxDUTs = new ucListBox();
        /// <summary>
        /// One entry per DUT, in the order the list box shows them. Index 0 is the initial
        /// selection.
        /// </summary>
        private readonly List<DUTResults> _results = new List<DUTResults>();
        /// <summary>
        /// The DUT whose data the tables show. It is null only when the manager returned no
        /// results. List drawing compares it by reference to mark the selected row.
        /// </summary>
        private DUTResults currentResult = null;
        ucLabel lblHead = new ucLabel();
        /// <summary>
        /// Unit for every temperature header and value. Values arrive in Celsius and are converted
        /// through this unit.
        /// </summary>
        TemperatureUnit sysUnit = TemperatureUnit.C;
        /// <summary>
        /// Unit of the raw electrical reading. It follows the selected DUT's channel, so it can
        /// change on every click.
        /// </summary>
        Unit elecTestUnit = ElectricUnit.ohm;
        /// <summary>
        /// One cell per setpoint in the error column (column 5), either a merged cell or a single
        /// cell. Entries stay null when no DUT has a tolerance.
        /// </summary>
        private BaseTableCell[] errorCells = new BaseTableCell[0];
        ucLabel lblResultHead = new ucLabel();
        ucLabel lblCoefficient = new ucLabel();
        ucTable coefficientTable = new ucTable();
        ucToolBar toolBar;
        ucPanel pnlTable;
        ucToolButton btnReference;
        /// <summary>
        /// Coefficient results keyed by channel index. They are replaced by the constructor's
        /// computation or by the reference dialog, and whatever is held here at save time is passed
        /// to ResultSave.
        /// </summary>
        Dictionary<ushort, CoefficientResult> coefficientResults = new Dictionary<ushort, CoefficientResult>();
        Color HeadBackClr = Color.FromArgb(0, 176, 80);
        Color SecondHeadBackClr = Color.FromArgb(0, 128, 255);
        Color DulBackClr = Resources.ThemesManager.Theme.TableRowDulBackClr;
        Color SingleBackClr = Resources.ThemesManager.Theme.TableRowSingleBackClr;
        Color textClr = Resources.ThemesManager.Theme.HighlightTextClr;
        Color ErrorClr = Resources.ThemesManager.Theme.ErrorTextClr;
        private readonly SensorTestManager _testManager = null;
        /// <summary>
        /// Set only after a successful save. Once true, the close button skips its confirmation
        /// prompt.
        /// </summary>
        private bool dataSaved = false;
        Font chFont = new Font("Lucida Sans Unicode", 12F, FontStyle.Regular);
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// InitializeComponent must run first, because toolBar, pnlTable and btnReference are
        /// created there and are used by the label, table and button setup below.
        /// </summary>
        public TestResultViewForm(SensorTestManager testManager)
        {
            InitializeComponent();
            _testManager = testManager; 
            _testManager.Complete();
            _setpoints = _testManager.TaskInfo.Config.SetpointsInfo;
            _readCount = _testManager.TaskInfo.RunningInfo.ReadingCount; 
            _results = _testManager.GetTestReaingResults();
            
            // With no results, currentResult stays null. The header, the electrical unit and the
            // table cells then keep their defaults.
            if (_results.Count > 0)
                currentResult = _results[0];
            sysUnit = LANTAFEN.Core.Settings.SystemSettings.SystemTemperatureUnit;

            if (currentResult !=null)
            {
                elecTestUnit = currentResult.TestChannel.GetElecUnit();
            }

            SuspendLayout();
            #region Initialize lbxDut
            lbxDUTs.Size = new Size(298, 790);
            lbxDUTs.Location = new Point(1, 5);
            lbxDUTs.Border = true;
            lbxDUTs.BorderWidth = 2;
            lbxDUTs.ItemHeight = 75;
            lbxDUTs.ItemStyle = ListItemStyle.BackImageFixedUp;
            // The list box is virtual: it pulls items through GetPageData and paints each one
            // through lbxDut_DrawItem. TotalItemCount bounds what it asks for.
            lbxDUTs.GetData = GetPageData;
            lbxDUTs.DrawItem = lbxDut_DrawItem;
            lbxDUTs.OnItemClicked = Dut_OnItemClicked;
            lbxDUTs.GetTailImage = lbxDut_GetTailImage;
            lbxDUTs.Parent = this;
            lbxDUTs.BackColor = ThemesManager.Theme.TabControlBackClr;
            lbxDUTs.ForeColor = ThemesManager.Theme.TabControlForeClr;
            lbxDUTs.AutoScroll = true;
            lbxDUTs.TotalItemCount = _results.Count;
            #endregion
            #region Initialize lbHead and resulted Table
            lblHead.Location = new Point(330, 20);
            lblHead.Size = new Size(800, 80);
            lblHead.Alignment = Alignment.MiddleCenter;
            lblHead.Parent = this;
            lblHead.BackColor = HeadBackClr;
            lblHead.Transparent = false;

            lblCoefficient.Size = new Size(800, 40);
            lblCoefficient.BackColor = SecondHeadBackClr;
            lblCoefficient.Transparent = false;
            lblCoefficient.Alignment = Alignment.MiddleCenter;
            lblCoefficient.Text = StringsManager.GetString("LANTAFEN_Apps_ReferenceIndex");
            // These labels and the coefficient table are parented to pnlTable, so they scroll
            // together with the result table. They stay hidden until InitializeCoefficientTable
            // lays them out.
            lblCoefficient.Parent = pnlTable;
            lblCoefficient.Visible = false;

            lblResultHead.Size = new Size(800, 40);
            lblResultHead.BackColor = SecondHeadBackClr;
            lblResultHead.Transparent = false;
            lblResultHead.Alignment = Alignment.MiddleCenter;
            lblResultHead.Text = StringsManager.GetString("LANTAFEN_Apps_SensorTest_Result");
            lblResultHead.Parent = pnlTable;
            lblResultHead.Visible = false;

            coefficientTable.Parent = pnlTable;
            coefficientTable.Visible = false;

            if (currentResult !=null)
            {
                lblHead.Text = string.Format("{0}\r\n{1}", currentResult.GetTestFunctionStr(), currentResult.GetMaxError());
            }  
            // The table is fully built before RefreshSelectedResult writes into cells by row and
            // column number.
            InitializeTable(_setpoints.Count, _readCount);
            RefreshSelectedResult();
            #endregion
            toolBar.BottomButton.DialogResult = DialogResult.None;

            toolBar.BottomButton.Tapped += BottomButton_Tapped;
            toolBar.BottomButton.Image = ImagesManager.File_Save;
            toolBar.TopButton.DialogResult = DialogResult.None;
            toolBar.TopButton.Tapped += TopButton_Tapped;

            // The reference button is only shown when the channel config reports that reference
            // computation is possible.
            btnReference.Visible = _testManager.TaskInfo.Config.TestChannelInfoConfig.IsReferenceComputable;
            // Coefficients are computed up front for all DUTs at once. The coefficient table is
            // laid out only when at least one result came back; otherwise the result table stays
            // at its initial position.
            if (_testManager.TaskInfo.Config.TestChannelInfoConfig.IsCoefficientComputable)
            {
                calculator = _testManager.TaskInfo.Config.TestChannelInfoConfig.GetCalculator();
                coefficientResults = _testManager.TaskInfo.Config.TestChannelInfoConfig.GetCoefficientResults(this._setpoints, this._results, calculator);
                if (coefficientResults != null && coefficientResults.Count > 0)
                {
                    InitializeCoefficientTable();
                }
            }

            btnReference.Image = ImagesManager.CoefficientCalculation ;

            ResumeLayout(false);
        }

        /// <summary>
        /// Close button. Setting DialogResult on the form ends its modal display with Cancel.
        /// Before anything is saved, the user must confirm with OK first.
        /// </summary>
        void TopButton_Tapped(object sender, EventArgs e)
        {
            if (!dataSaved)
            {
                if (IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_MsgAskExitRunning"),
                    StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Save button. The test name, operator and note from the dialog overwrite the config and a
        /// timestamp is set before ResultSave runs. So these edits persist in the config even when
        /// the save fails.
        /// </summary>
        void BottomButton_Tapped(object sender, EventArgs e)
        {
            using (TestSaveForm f = new TestSaveForm(StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                _testManager.TaskInfo.Config.TestName, _testManager.TaskInfo.Config.Operator, 
                _testManager.TaskInfo.Config.Note))
            {
                if (f.ShowDialog()== DialogResult.OK)
                {
                    _testManager.TaskInfo.Config.TestName = f.DataName;
                    _testManager.TaskInfo.Config.Operator = f.Operator;
                    _testManager.TaskInfo.Config.Note = f.DataNote;
                    _testManager.TaskInfo.Config.LastUpdateTime = DateTimeEx.Now.DateTime;
                    if (_testManager.ResultSave(this.coefficientResults, f.SaveLocal, f.SaveUDisk))
                    {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_Saved"),
                            StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        dataSaved = true;
                        // After a successful manual save, auto-save is switched off and the close
                        // button no longer prompts.
                        _testManager.TaskInfo.Config.IsAutoSave = false;
                    }
                    else
                    {
                        IMessageBox.Show(StringsManager.GetString("LANTAFEN_Apps_SaveFailed"), StringsManager.GetString("LANTAFEN_Apps_SensorTest"),
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        /// <summary>
        /// Paging callback for the list box. The count is clamped at the end of the list. For
        /// example, with 7 results, index 5 and count 4, realCount is 2 and items 5 and 6 are
        /// returned as objects.
        /// </summary>
        List<object> GetPageData(int index, int count)
        {
            int totalCount = _results.Count;
            int realCount = index + count > totalCount ? totalCount - index : count;
            List<DUTResults> datas = _results.GetRange(index,realCount);
            List<object> result = datas.ConvertAll(x => (object)x);
            return result;
        }
        /// <summary>
        /// Static brush shared by all instances, used for the selected DUT's serial number text.
        /// </summary>
        private static SolidBrush selectedBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedForeClr);
        /// <summary>
        /// Paints one DUT row. The selected row gets a filled background. The serial number goes in
        /// the left area and the channel name in an 80-pixel column to its right, with the
        /// rightmost 50 pixels left free of text.
        /// </summary>
        private void lbxDut_DrawItem(Graphics g, LBItem lbItem)
        {
            DUTTestResults dutRes = lbItem.BindingContext as DUTTestResults;
            if (dutRes == currentResult)
            {
                var sBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr);
                g.FillRectangle(sBrush, lbItem.Rect);
                sBrush.Dispose();
            }

            Rectangle rSN = new Rectangle(lbItem.Rect.X + 5, lbItem.Rect.Y, lbItem.Rect.Width - 50 - 80, lbItem.Rect.Height);
            Rectangle rCh = new Rectangle(rSN.Right, lbItem.Rect.Y, 80, lbItem.Rect.Height);
            Font font = lbItem.TextFont;
            Brush brush = lbItem.TextBrush;
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            // Reference equality, so selection follows the exact result object rather than any
            // equal one.
            bool isSelect = currentResult != null && ReferenceEquals(currentResult, dutRes);
            g.DrawString(dutRes.TestChannel.SensorSN, font, isSelect ? selectedBrush : brush, rSN, sf);
            g.DrawString(dutRes.TestChannel.GetChannelName(_testManager.TaskInfo.Config.TestChannelInfoConfig.TestType),
                chFont, brush, rCh, sf);
        }
        /// <summary>
        /// Only the selected DUT gets the arrow as its tail image; other rows get none.
        /// </summary>
        Image lbxDut_GetTailImage(LBItem lbItem)
        {
            DUTTestResults dutRes = lbItem.BindingContext as DUTTestResults;
            return (this.currentResult != null && ReferenceEquals(this.currentResult, dutRes)) ? ImagesManager.TabControlArrow : null;
        }
        /// <summary>
        /// Selecting a DUT updates the electrical unit first, because InitializeTable and
        /// RefreshSelectedResult both write it into column 4's header. The table is then rebuilt
        /// and refilled, and both controls are repainted so the highlight and arrow move.
        /// </summary>
        private void Dut_OnItemClicked(LBItem lbItem)
        {
            DUTTestResults dutRes = lbItem.BindingContext as DUTTestResults;
            currentResult = dutRes;
            if (currentResult != null)
            {
                elecTestUnit = currentResult.TestChannel.GetElecUnit();
            }
            InitializeTable(_setpoints.Count, _readCount);
            RefreshSelectedResult();
            RefreshSelectedCoefficientResult();
            table.Invalidate();
            lbxDUTs.Update();
        }

        /// <summary>
        /// Rebuilds columns, rows and errorCells for the given counts. The size is set only when
        /// the table is first created. For example, 3 setpoints with 2 readings give a height of 80
        /// + 50 × 6 = 380.
        /// </summary>
        private void InitializeTable(int setpointCount, int readCount)
        {
            if (table != null)
            {
                table.Clear();
            }
            else
            {
                table = new ucTable();
                table.Location = new Point(30, 20);
                table.Size = new Size(800, 80 + 50 * setpointCount * readCount);
                table.Parent = pnlTable;
                table.ForeColor = textClr;
                table.ColumnHeadAlwaysVisible = false;
                table.ColumnHeadHeight = 75;
            }
            // Six columns are added, each 700 / 4 = 175 wide. Ref-2 gets width 0 when the second
            // reference is disabled, and the UUT temperature column gets width 0 when no DUT has a
            // tolerance, which hides them while keeping column numbers fixed.
            int columns = 4;
            bool isNeedComputeRef2 = _testManager.TaskInfo.Config.IsRef2StandardEnable;
            // The error column exists when any DUT, not just the selected one, has a tolerance.
            // This keeps the layout the same across selections.
            bool isNeedComputeError = _results.FindIndex(x => x.WithTolerance) >= 0;
            int columnWidth = 700 / columns;
            table.AddColumn(string.Format("{0}\r\n{1}", StringsManager.GetString("LANTAFEN_Setpoint"), sysUnit.Name),
    columnWidth, table.ForeColor, SecondHeadBackClr);
            table.AddColumn(string.Format("Ref-1\r\n{0}", sysUnit.Name),
                columnWidth, table.ForeColor, SecondHeadBackClr);
            table.AddColumn(string.Format("Ref-2\r\n{0}", sysUnit.Name),
                isNeedComputeRef2 ? columnWidth : 0, table.ForeColor, SecondHeadBackClr);
            table.AddColumn(string.Format("UUT\r\n{0}", sysUnit.Name),
                isNeedComputeError ? columnWidth : 0, table.ForeColor, SecondHeadBackClr);
            table.AddColumn(string.Format("UUT\r\n{0}", elecTestUnit.Name),
                columnWidth, table.ForeColor, SecondHeadBackClr);
            if (isNeedComputeError)
            {
                table.AddColumn(string.Format("∆t\r\n{0}", sysUnit.Name),
                    columnWidth, table.ForeColor, SecondHeadBackClr);
            }

            // For each setpoint, _readCount rows are appended, then the setpoint cell in column 0
            // spans them. With 3 readings, setpoint 1 starts at row 3 and merges rows 3–5. With a
            // single reading, the plain cell is used.
            int cellBeginRow = 0;
            errorCells = new BaseTableCell[setpointCount];
            for (int i = 0; i < setpointCount; i++)
            {
                for (int j = 0; j < readCount; j++)
                {
                    table.AddRow(50, new string[] { string.Empty });
                }
                if (readCount != 1)
                {
                    MergedTableCell mergedCell = table.MergeCells(cellBeginRow, 0, cellBeginRow + readCount - 1, 0);
                    mergedCell.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.GetSetpoint(i).Setpoint), 5, false);
                }
                else
                {
                    TableCell tCell = table[cellBeginRow, 0];
                    tCell.Text = TextConverter.Format(sysUnit.ConvertFromCelsius(_setpoints.GetSetpoint(i).Setpoint), 5, false);
                }
                // The error cell for each setpoint is merged in the same way in column 5 and
                // remembered in errorCells, so RefreshSelectedResult can write one value per
                // setpoint.
                if (isNeedComputeError)
                {
                    if (readCount != 1)
                    {
                        MergedTableCell errorCell = table.MergeCells(cellBeginRow, 5, cellBeginRow + readCount - 1, 5);
                        errorCells[i] = errorCell;
                    }
                    else
                    {
                        TableCell errorCell = table[cellBeginRow, 5];
                        errorCells[i] = errorCell;
                    }
                }
                cellBeginRow += readCount;
            }
        }
        /// <summary>
        /// Stacks the coefficient label at y 20, the coefficient table below it, the result label
        /// below that, and moves the result table under all three. Row labels and height come from
        /// the entry for the first DUT's channel. Values for the selected DUT are written by
        /// RefreshSelectedCoefficientResult.
        /// </summary>
        private void InitializeCoefficientTable()
        {
            if (coefficientResults.Count > 0)
            {
                coefficientTable.Clear();
                lblCoefficient.Location = new Point(30, 20);
                lblCoefficient.Visible = true;
                coefficientTable.Location = new Point(30, lblCoefficient.Bottom);
                CoefficientResult result = coefficientResults[this._results[0].TestChannel.ChannelIndex];
                // Height is 70 plus 50 per parameter. For example, 4 parameters give 70 + 200 =
                // 270.
                coefficientTable.Size = new Size(800, 70 + 50 * result.ParamDescription.Length);
                coefficientTable.Visible = true;
                coefficientTable.ForeColor = textClr;
                lblResultHead.Location = new Point(30, coefficientTable.Bottom);
                lblResultHead.Visible = true;
                table.Top = lblResultHead.Bottom;
                coefficientTable.ColumnHeadAlwaysVisible = false;
                coefficientTable.ColumnHeadHeight = 60;

                coefficientTable.AddColumn(StringsManager.GetString("LANTAFEN_Apps_SPRT_Item"),
                    250, coefficientTable.ForeColor, SecondHeadBackClr);
                
                coefficientTable.AddColumn(StringsManager.GetString("LANTAFEN_Apps_SPRT_Value"),
                    550, coefficientTable.ForeColor, SecondHeadBackClr);

                for (int i = 0; i < result.ParamDescription.Length; i++)
                {
                    // Rows alternate background colours. Only the description in column 0 is set
                    // here; column 1 is filled afterwards.
                    coefficientTable.AddRow(50, coefficientTable.ForeColor, i%2 ==0 ? SingleBackClr : DulBackClr, new string[] {result.ParamDescription[i]});
                }
                RefreshSelectedCoefficientResult();
                // The panel's scroll range is recomputed because the stacked content height has
                // changed.
                pnlTable.InitializeScrollBar();
            }
            else
            {
                // With no coefficients, the labels and coefficient table are hidden and the result
                // table returns to the top of the panel.
                coefficientTable.Visible = false;
                lblResultHead.Visible = false;
                lblCoefficient.Visible = false;
                table.Top = 20;
            }
        }
        /// <summary>
        /// Writes the selected DUT's data into the table. Row = setpoint index × _readCount +
        /// reading index. For example, with 2 readings, setpoint 1, reading 1 lands in row 3.
        /// Missing readings leave cells empty, so stale values from another DUT are cleared.
        /// </summary>
        private void RefreshSelectedResult()
        {
            if (currentResult != null)
            {
                lblHead.Text = string.Format("{0}\r\n{1}", currentResult.GetTestFunctionStr(), currentResult.GetMaxError());
                // Column 2 is written only when the manager has a second reference channel.
                // Otherwise its cells keep whatever the rebuild left.
                bool isNeedDataReference2 = _testManager.Reference2Channel != null;
                table.SetColumnHeadCellText(0, 4, string.Format("UUT\r\n{0}", elecTestUnit.Name));
                for (int i = 0; i < _setpoints.Count; i++)
                {
                    // A setpoint without recorded data gets an empty array, so every reading row
                    // for it falls into the empty-text branches below.
                    DataCell[] refCells = currentResult.DataRef.Count > i ? currentResult.DataRef[i] : new DataCell[0];
                    DataCell[] sensorCells = currentResult.DataTest.Count > i ? currentResult.DataTest[i] : new DataCell[0];
                    int timeNum = 0;//Read的第几次
                    //各列数据
                    for (; timeNum < _readCount; timeNum++)
                    {
                        int rowNum = i * _readCount + timeNum;

                        if (timeNum < refCells.Length && refCells[timeNum] != null)
                        {
                            double temp = sysUnit.ConvertFromCelsius(refCells[timeNum].TempValueCelsius);
                            table.SetCellText(rowNum, 1, TextConverter.Format(temp, 4, true));
                        }
                        else
                        {
                            table.SetCellText(rowNum, 1, string.Empty);
                        }

                        if (isNeedDataReference2)
                        {
                            if (currentResult != null && currentResult.DataRef2 != null && currentResult.DataRef2.Count > i)
                            {
                                DataCell[] ref2Cells = currentResult.DataRef2[i];
                                if (ref2Cells != null && timeNum < ref2Cells.Length)
                                {
                                    double temp = sysUnit.ConvertFromCelsius(ref2Cells[timeNum].TempValueCelsius);
                                    table.SetCellText(rowNum, 2, TextConverter.Format(temp, 4, true));
                                }
                                else
                                {
                                    table.SetCellText(rowNum, 2, string.Empty);
                                }
                            }
                            else
                            {
                                table.SetCellText(rowNum, 2, string.Empty);
                            }
                        }

                        if (timeNum < sensorCells.Length)
                        {
                            // The converted UUT temperature is shown only for DUTs with a
                            // tolerance. Other DUTs get NaN formatted in its place, while the raw
                            // electrical value in column 4 is always shown.
                            if (currentResult.WithTolerance)
                            {
                                double temp = sysUnit.ConvertFromCelsius(sensorCells[timeNum].TempValueCelsius);
                                table.SetCellText(rowNum, 3, TextConverter.Format(temp, 4, true));
                            }
                            else
                            {
                                table.SetCellText(rowNum, 3, TextConverter.Format(double.NaN, 6, true));
                            }
                            table.SetCellText(rowNum, 4, TextConverter.Format(sensorCells[timeNum].ElectricalValue, 4, true));
                        }
                        else
                        {
                            table.SetCellText(rowNum, 3, string.Empty);
                            table.SetCellText(rowNum, 4, string.Empty);
                        }
                    }
                    //Error列数据
                    if (currentResult.WithTolerance)
                    {
                        if (i < errorCells.Length)
                        {
                            if (errorCells[i] is MergedTableCell)
                            {
                                MergedTableCell mergedCell = errorCells[i] as MergedTableCell;
                                if (i < currentResult.ErrorTemp.Count)
                                {
                                    // The error is a temperature difference, so it is converted
                                    // with ConvertDiffFromCelsius rather than ConvertFromCelsius;
                                    // a difference has no offset to apply.
                                    table.SetCellText(mergedCell.StartRowNumber, mergedCell.StartColumnNumber,
                                        TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(currentResult.ErrorTemp[i].IndicationError, sysUnit), 4, true),
                                        currentResult.ErrorTemp[i].IsPassed ? textClr : ErrorClr);
                                }
                                else
                                {
                                    table.SetCellText(mergedCell.StartRowNumber, mergedCell.StartColumnNumber, string.Empty);
                                }
                                table.InvalidateFrame(mergedCell.Rect);
                            }
                            else
                            {
                                TableCell tableCell = errorCells[i] as TableCell;
                                if (tableCell != null)
                                {
                                    if (i < currentResult.ErrorTemp.Count)
                                    {
                                        table.SetCellText(tableCell,
                                            TextConverter.Format(TemperatureUnit.ConvertDiffFromCelsius(currentResult.ErrorTemp[i].IndicationError, sysUnit), 4, true),
                                            currentResult.ErrorTemp[i].IsPassed ? textClr : ErrorClr);
                                    }
                                    else
                                    {
                                        table.SetCellText(tableCell, string.Empty, new Color());
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (i < errorCells.Length)
                        {
                            if (errorCells[i] is MergedTableCell)
                            {
                                MergedTableCell mergedCell = errorCells[i] as MergedTableCell;
                                if (mergedCell != null)
                                {
                                    table.SetCellText(mergedCell.StartRowNumber, mergedCell.StartColumnNumber, string.Empty);
                                }
                            }
                            else
                            {
                                TableCell tableCell = errorCells[i] as TableCell;
                                if (tableCell != null)
                                {
                                    table.SetCellText(tableCell, string.Empty, new Color());
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Writes the selected DUT's coefficients into column 1, row i per parameter. Values with a
        /// magnitude below 0.1 or above 2000 use scientific notation. For example, 0.0039083 and 0
        /// are shown in scientific form, while 100.0 is shown in fixed form. Nothing is written
        /// when the channel has no entry.
        /// </summary>
        private void RefreshSelectedCoefficientResult()
        {
             if (currentResult != null && coefficientResults != null && coefficientResults.ContainsKey(currentResult.TestChannel.ChannelIndex))
             {
                 CoefficientResult coefficient = coefficientResults[currentResult.TestChannel.ChannelIndex];
                 for (int i = 0; i < coefficient.Param.Length; i++)
                 {
                     double tVal = Math.Abs(coefficient.Param[i]);
                     if (tVal<0.1 || tVal >2000)
                     {
                         coefficientTable.SetCellText(i, 1, DoubleNumConverter.Format(coefficient.Param[i], 5, DoubleDisplayStyle.Science, true));
                     }
                     else
                     {                       
                         coefficientTable.SetCellText(i, 1, TextConverter.Format(coefficient.Param[i], 5, true));
                     }
                 }
             }
        }
        /// <summary>
        /// Opens the thermistor or resistance reference dialog, depending on the test type. On OK
        /// with a calculator chosen, it replaces coefficientResults for all DUTs and re-lays out
        /// the coefficient table. Cancelling or choosing nothing keeps the previous results.
        /// </summary>
        private void btnReference_Tapped(object sender, EventArgs e)
        {
            int currentIndex = 0;

            if (_testManager.TaskInfo.Config.TestChannelInfoConfig.TestType == TestSensorType.Thermistor)
            {
                using (ThReferenceCalculatingForm f = new ThReferenceCalculatingForm(_setpoints,thCalculator))
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // Selection 0 builds a Beta calculator using the chosen Rn index, and 1
                        // builds an NTC calculator with the chosen Steinhart–Hart flag and
                        // polynomial power. Any other value clears the calculator, so no
                        // recomputation happens.
                        switch (f.CalculatorSelectedType)
                        {
                            case 0:
                                thCalculator = new BetaThCoefficientCalculator { ZeroPointIndex = f.RnIndex };
                                break;
                            case 1:
                                thCalculator = new NTCSH3CoefficientCalculator { IsSteinhartHart = f.IsSteinhartHart, PowerOfPolynomial = f.PowerOfPolynomial };
                                break;
                            default:
                                thCalculator = null;
                                break;
                        }
                        if (thCalculator != null)
                        {
                             coefficientResults = ThermistorDUTConfig.ComputeCoefficientResults(_results, thCalculator);
                            InitializeCoefficientTable();
                        }
                    }
                }
                // The thermistor path ends here so it never falls through to the resistance
                // dialog.
                return;
            }
            if (_testManager.TaskInfo.Config.TestChannelInfoConfig.TestType == TestSensorType.RTD)
            {
                RtdDUTConfig config =_testManager.TaskInfo.Config.TestChannelInfoConfig as RtdDUTConfig;
                // When CVD is among the RTD test methods, 1 instead of 0 is passed to the dialog
                // as its third argument.
                if (config.TestMethods.Contains(IndexingMethod.CVD))
                {
                    currentIndex = 1;
                }
            }

            using (ReferenceCalculatingForm f = new ReferenceCalculatingForm(_setpoints, calculator, currentIndex))
            {
                if (f.ShowDialog() == DialogResult.OK)
                {
                    calculator = f.SelectedCalculator;
                    if (calculator != null)
                    {
                        // Recomputes with the dialog's chosen points for R0 and the negative and
                        // positive ranges.
                        coefficientResults = RtdDUTConfig.ComputeCoefficientResults(_results, calculator, f.PointsR0, f.PointsNegative, f.PointsPositive);
                        InitializeCoefficientTable();
                    }
                }
            }
        }
        private void TestResultViewForm_Closing(object sender, CancelEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer container when it exists and disposing is true, then lets the base
        /// form release the rest.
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
        /// Creates the tool bar at the right edge with the reference button inside it, and the
        /// 860×700 scrolling table panel to the right of the DUT list. These are placed on a
        /// borderless 1280×800 form with DPI scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ucToolBar();
            this.btnReference = new ucToolButton();
            this.pnlTable = new ucPanel();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnReference);
            this.toolBar.Location = new Point(1160, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnReference
            // 
            this.btnReference.IsUpBorder = true;
            this.btnReference.Location = new Point(10, 580);
            this.btnReference.Name = "btnReference";
            this.btnReference.Size = new Size(100, 100);
            this.btnReference.TabIndex = 2;
            this.btnReference.TextHeight = 80;
            this.btnReference.TransParent = true;
            this.btnReference.Tapped += new EventHandler(this.btnReference_Tapped);
            // 
            // pnlTable
            // 
            this.pnlTable.AutoScroll = true;
            this.pnlTable.Location = new Point(300, 100);
            this.pnlTable.Name = "pnlTable";
            this.pnlTable.Size = new Size(860, 700);
            // 
            // TestResultViewForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.pnlTable);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "TestResultViewForm";
            this.Text = "TestResultViewForm";
            this.Closing += new CancelEventHandler(this.TestResultViewForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
