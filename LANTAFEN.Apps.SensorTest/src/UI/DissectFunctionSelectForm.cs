/*
 * Lets the user pick a sensor kind from a list on the left, then a concrete sensor, indexing
 * method or transducer from a grid, and writes that choice into an electrical function
 * configuration. Clicking a list entry runs OnFunctionTypeChanned, which shows or hides the add
 * and edit buttons and calls LoadData to refill the grid from the sensor tables, the built-in
 * formula libraries or a fixed method list. Selecting a grid cell builds FunctionInfo, and when
 * that is non-null the form's DialogResult becomes OK, which ends a modal show. The caller then
 * reads Method or FunctionInfo, or calls SetFunctionConfigInfo, which relies on
 * CurrentFunctionType and FunctionInfo as the selection left them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LANTAFEN.Apps.SensorTest.Enum;
using LANTAFEN.ComputingLib.Transducer;
using LANTAFEN.Module.Electric;
using LANTAFEN.Module.Electric.FunctionConfig;
using LANTAFEN.Resources;
using LANTAFEN.StandardResistanceLib;
using LANTAFEN.UI.Base.ElectricalParams.StandardResistance;
using LANTAFEN.UI.Base.Sensors;
using LANTAFEN.UI.Components;
using LANTAFEN.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using ucForm = LANTAFEN.Windows.Forms.ucForm;

namespace LANTAFEN.Apps.SensorTest.UI
{
    public class DissectFunctionSelectForm : ucForm
    {
        /// <summary>
        /// Sensor kinds shown in the left list, in display order; the constructor replaces this
        /// initial empty list with the caller's list, so paging reads the caller's list directly.
        /// </summary>
        private readonly List<SelectedSensorType> functions = new List<SelectedSensorType>();
        private ucPanel pnl;
        /// <summary>
        /// Created at field initialisation rather than in InitializeComponent; the constructor
        /// sizes it, wires its callbacks and parents it to the form.
        /// </summary>
        private ucListBox lbxFunctions = new ucListBox();
        /// <summary>
        /// Built lazily by the first LoadData call and reused afterwards, so its event handlers are
        /// attached only once.
        /// </summary>
        private ucGridView grid = null;
        private ucListItem liHead;
        private ucTitleBar titleBar;
        private ucToolButton btnAdd;
        private ucToolButton btnEdit;
        public ucLabel lblTitle;
        private ucToolBar toolBar;
        /// <summary>
        /// Drives every switch in the form: grid content, button visibility, selection handling and
        /// config writing.
        /// </summary>
        private SelectedSensorType _currentFunctionType = SelectedSensorType.PRT;
        /// <summary>
        /// Stays null until a grid selection produces a result; SetFunctionConfigInfo dereferences
        /// it, so it must only be called after a selection.
        /// </summary>
        private FunctionSelectedInfo _functionInfo = null;
        /// <summary>
        /// Starts as SPRT and changes only when a grid cell is selected while the PRT kind is
        /// active.
        /// </summary>
        private IndexingMethod method = IndexingMethod.SPRT;
        /// <summary>
        /// None means no restriction. For PRT a value other than None reduces the offered methods
        /// to that one; for Thermistor the value NoIndex drops the auto-range entry.
        /// </summary>
        private readonly IndexingMethod _limitMethod = IndexingMethod.None;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Static, so every instance of the form shares this one brush for the text of the
        /// highlighted list entry.
        /// </summary>
        private static SolidBrush selectedBrush = new SolidBrush(ThemesManager.Theme.TabControlFocusedForeClr);
        // Get the selected sensor type
        public SelectedSensorType CurrentFunctionType
        {
            get { return _currentFunctionType; }
            private set { _currentFunctionType = value; }
        }

        /// <summary>
        /// Result of the last grid selection; its setter is private, so only
        /// grid_OnSingleSelectedChanged assigns it.
        /// </summary>
        public FunctionSelectedInfo FunctionInfo
        {
            get { return _functionInfo; }
            private set { _functionInfo = value; }
        }

        /// <summary>
        /// Indexing method chosen for PRT, read-only to callers.
        /// </summary>
        public IndexingMethod Method
        {
            get { return method; }
        }

        /// <summary>
        /// Restricted variant. The chained constructor has already run OnFunctionTypeChanned while
        /// _limitMethod was still None, so it is called again here once the limit is stored,
        /// reloading the grid with the restricted entries.
        /// </summary>
        public DissectFunctionSelectForm(List<SelectedSensorType> functions, IndexingMethod limitMethod)
            : this(functions)
        {
            _limitMethod = limitMethod;
            OnFunctionTypeChanned(CurrentFunctionType);
        }
        /// <summary>
        /// The list must hold at least one entry, because its first element becomes the initial
        /// kind; an empty list makes functions[0] throw.
        /// </summary>
        public DissectFunctionSelectForm(List<SelectedSensorType> functions)
        {
            InitializeComponent();
            this.functions = functions;
            // The first supplied kind is the one highlighted and loaded when the form opens.
            CurrentFunctionType = functions[0];
            // Layout is suspended while the list box is sized, placed and wired, and resumed
            // without an immediate layout pass at the end.
            SuspendLayout();
            btnAdd.Image = ImagesManager.File_Add;
            btnEdit.Image = ImagesManager.Edit;
            lbxFunctions.Size = new Size(395, 625);
            // Placed at y 175, just under the header item, which starts at y 130 and is 40 high.
            lbxFunctions.Location = new Point(0, 175);
            lbxFunctions.ItemHeight = 70;
            // The list box pages through entries by count, asking lbxFunctions_GetPageData for
            // each slice instead of holding the items itself.
            lbxFunctions.TotalItemCount = this.functions.Count;
            lbxFunctions.ItemStyle = ListItemStyle.FlatBothSide;
            lbxFunctions.GetData = lbxFunctions_GetPageData;
            lbxFunctions.DrawItem = lbxFunctions_DrawItem;
            lbxFunctions.OnItemClicked = lbxFunctions_OnItemClicked;
            lbxFunctions.GetTailImage = lbxFunctions_GetTailImage;
            lbxFunctions.Parent = this;
            lbxFunctions.BackColor = ThemesManager.Theme.TabControlBackClr;
            lbxFunctions.ForeColor = ThemesManager.Theme.TabControlForeClr;
            lblTitle.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
            // Loads the grid and sets the button visibility for the initial kind before the form
            // is shown.
            OnFunctionTypeChanned(CurrentFunctionType);
            liHead.BackColor = Color.FromArgb(40, 40, 40);
            ResumeLayout(false);

        }

        /// <summary>
        /// Opens the creation dialog that matches the current kind; the grid is reloaded afterwards
        /// whatever the dialog returned, so a newly saved sensor appears at once.
        /// </summary>
        private void btnAdd_Tapped(object sender, EventArgs e)
        {
            SensorsCheck check = 0;
            string title = string.Empty;
            switch (CurrentFunctionType)
            {
                case SelectedSensorType.StandardTC:
                    {
                        title = LANTAFEN.Core.Module.SensorInfosMgr.StandardTC;
                        using (SensorsStandardTCInfoForm frm = new SensorsStandardTCInfoForm())
                        {
                            frm.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_New"), StringsManager.GetString("LANTAFEN_Sensor_StandardTC"));
                            if (frm.ShowDialog() == DialogResult.OK)
                            {

                            }
                        }

                        break;
                    }
                case SelectedSensorType.SPRT:
                    {
                        check = SensorsCheck.SPRTSensor;
                        title = LANTAFEN.Core.Module.SensorInfosMgr.SPRTHead;
                        using (SensorsSPRTInfoForm frm = new SensorsSPRTInfoForm())
                        {
                            frm.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_NewRef");
                            if (frm.ShowDialog() == DialogResult.OK)
                            {

                            }
                        }

                        break;
                    }
                case SelectedSensorType.Thermistor:
                    {
                        check = SensorsCheck.StandardNTC;
                        title = LANTAFEN.Core.Module.SensorInfosMgr.NTCHead;
                        using (SensorsNTCInfoForm frm = new SensorsNTCInfoForm())
                        {
                            frm.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_New"), StringsManager.GetString("LANTAFEN_Sensor_Thermistor"));

                            if (frm.ShowDialog() == DialogResult.OK)
                            {

                            }
                        }
                        break;
                    }
                // Custom RTD first asks whether to create an RTD or a CVD sensor; index 0 is the
                // RTD choice and any other confirmed index opens the CVD form.
                case SelectedSensorType.CustomRTD:
                    {
                        string[] lists = new[] { StringsManager.GetString("LANTAFEN_Sensor_RTD"), StringsManager.GetString("LANTAFEN_Sensor_CVD") };
                        using (RadioListForm selectForm = new RadioListForm(StringsManager.GetString("LANTAFEN_Sensor_CustomRTDAdd"), lists))
                        {
                            if (selectForm.ShowDialog() == DialogResult.OK)
                            {
                                if (selectForm.SelectedIndex == 0)
                                {
                                    // options, names and offcialNames are filled in the same loop
                                    // with the same value, so one picker index addresses the same
                                    // RTD in each of them.
                                    List<string> options = new List<string>();
                                    List<string> names = new List<string>();
                                    List<string> offcialNames = new List<string>();
                                    var ids = new Dictionary<string, Guid>();
                                    var lstCopyableObjects = new List<object>();
                                    var dicFormat = new Dictionary<object, string>();
                                    RTD[] rtds = RTD.UserRTDs;
                                    foreach (var rtd in rtds)
                                    {
                                        // Only user RTDs that can convert resistance to
                                        // temperature are offered as copy sources.
                                        if (rtd.IsTemperatureConvertible)
                                        {
                                            lstCopyableObjects.Add(rtd);
                                            dicFormat.Add(rtd, LANTAFEN.Core.Module.SensorInfosMgr.RTDHead);
                                            names.Add(rtd.Name);
                                            options.Add(rtd.Name);
                                            offcialNames.Add(rtd.Name);
                                        }
                                    }

                                    SensorsRTDInfoForm frm;

                                    // If the copy picker is cancelled these stay null and NaN, and
                                    // the RTD info form is opened with those values.
                                    RTD copiedRTD = null;
                                    string copiedOfficialName = string.Empty;
                                    double copiedR0 = double.NaN;
                                    using (SensorsRTDCopySelectForm form = new SensorsRTDCopySelectForm(StringsManager.GetString("LANTAFEN_Sensor_ChooseToCopy"), names.ToArray(), lstCopyableObjects.ToArray(),
                                                                                                          dicFormat, options.ToArray()))
                                    {
                                        if (form.ShowDialog() == DialogResult.OK)
                                        {
                                            string temp = options.ToArray()[form.SelectedIndex];
                                            copiedOfficialName = offcialNames.ToArray()[form.SelectedIndex];
                                            // Looks the chosen entry up again by name; a non-null
                                            // result supplies its own R0 in the else branch below.
                                            copiedRTD = RTD.GetRTDByName(temp, true);
                                            if (copiedRTD == null)
                                            {
                                                var id = ids[names[form.SelectedIndex]];
                                                var rtdSensor = TableUUTSensor.GetSensor(id) as SelreFen.SensorLib.Sensors.RTDSensor;
                                                if (rtdSensor != null)
                                                {
                                                    copiedRTD = RTD.GetRTDByOfficalName((rtdSensor.BaseSensorName), true);
                                                    copiedR0 = rtdSensor.R0;
                                                }
                                            }
                                            else
                                            {
                                                copiedR0 = copiedRTD.R0;
                                            }

                                        }
                                    }
                                    // Opened whether or not a copy source was picked, receiving
                                    // the copied RTD, R0 and official name.
                                    using (frm = new SensorsRTDInfoForm(copiedRTD, copiedR0, copiedOfficialName))
                                    {
                                        frm.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_New"), StringsManager.GetString("LANTAFEN_Sensor_RTD"));
                                        if (frm.ShowDialog() == DialogResult.OK)
                                        {

                                        }
                                    }
                                }
                                else
                                {
                                    using (SensorsCVDInfoForm frm = new SensorsCVDInfoForm())
                                    {
                                        frm.Title = string.Format("{0} {1}", StringsManager.GetString("LANTAFEN_New"), StringsManager.GetString("LANTAFEN_Sensor_CVD"));
                                        if (frm.ShowDialog() == DialogResult.OK)
                                        {

                                        }
                                    }
                                }
                            }

                        }
                        break;
                    }
                case SelectedSensorType.StandardResistance:
                    {
                        using (SResInfoForm frm = new SResInfoForm())
                        {
                            if (frm.ShowDialog() == DialogResult.OK)
                            {

                            }
                        }

                        break;
                    }
                case SelectedSensorType.CVD:
                    {
                        using (SensorsCVDInfoForm frm = new SensorsCVDInfoForm())
                        {
                            frm.Title = StringsManager.GetString("LANTAFEN_Apps_SensorTest_NewRef");
                            if (frm.ShowDialog() == DialogResult.OK)
                            {

                            }
                        }
                        break;
                    }
            }
            // Refreshes the grid for the current kind after any of the dialogs above, including
            // when the kind matched no case.
            LoadData();
        }

        /// <summary>
        /// Opens the manager dialog for the current kind, and then reloads the grid because the
        /// manager may have added, changed or removed entries.
        /// </summary>
        private void btnEdit_Tapped(object sender, EventArgs e)
        {
            SensorsCheck check = 0;
            string title = string.Empty;
            switch (CurrentFunctionType)
            {
                case SelectedSensorType.CustomRTD:
                    {
                        check = SensorsCheck.RTDSensor;
                        // The flags are combined with bitwise OR, so the manager lists both RTD
                        // and CVD sensors for the custom RTD kind.
                        check |= SensorsCheck.CVDSensor;
                        title = StringsManager.GetString("RTD");
                        using (SensorMgrForm frm = new SensorMgrForm(check))
                        {
                            frm.Title = title;
                            frm.ShowDialog();
                        }
                        break;
                    }
                case SelectedSensorType.SPRT:
                    {
                        check = SensorsCheck.SPRTSensor;
                        title = StringsManager.GetString("SPRT");
                        using (SensorMgrForm frm = new SensorMgrForm(check))
                        {
                            frm.Title = title;
                            frm.ShowDialog();
                        }
                        break;
                    }
                case SelectedSensorType.Thermistor:
                    {
                        check = SensorsCheck.StandardNTC;
                        title = StringsManager.GetString("LANTAFEN_Sensor_Thermistor");
                        using (SensorMgrForm frm = new SensorMgrForm(check))
                        {
                            frm.Title = title;
                            frm.ShowDialog();
                        }
                        break;
                    }
                // Standard resistances have their own library manager instead of the shared sensor
                // manager used by the other cases.
                case SelectedSensorType.StandardResistance:
                    title = StringsManager.GetString("LANTAFEN_Setup_StandardResistanceLibrary");
                    using (SResManagerForm frm = new SResManagerForm())
                    {
                        frm.Title = title;
                        frm.ShowDialog();
                    }
                    break;
                case SelectedSensorType.StandardTC:
                    title = StringsManager.GetString("LANTAFEN_Sensor_StandardTC");
                    using (SensorMgrForm frm = new SensorMgrForm(SensorsCheck.StandardTC))
                    {
                        frm.Title = title;
                        frm.ShowDialog();
                    }
                    break;
                case SelectedSensorType.CVD:
                    title = StringsManager.GetString("LANTAFEN_Sensor_CVD");
                    using (SensorMgrForm frm = new SensorMgrForm(SensorsCheck.CVDSensor))
                    {
                        frm.Title = title;
                        frm.ShowDialog();
                    }
                    break;
            }
            LoadData();
        }

        /// <summary>
        /// Paging callback for the left list: returns the slice of functions starting at index,
        /// trimmed at the end of the list. With 5 kinds, index 3 and count 10, actCount is 5 - 3 =
        /// 2 and entries 3 and 4 are returned. index must not exceed the number of kinds, since a
        /// negative count makes GetRange throw.
        /// </summary>
        private List<object> lbxFunctions_GetPageData(int index, int count)
        {
            int total = functions.Count;
            int actCount = index + count > total ? (total - index) : count;
            var rangeFuncs = functions.GetRange(index, actCount);
            // Each entry is boxed as object; the boxed enum value becomes the item's
            // BindingContext, which the draw, image and click callbacks cast back.
            var result = rangeFuncs.ConvertAll(x => (object)x);
            return result;
        }

        /// <summary>
        /// Paints one list entry. The active kind gets the focused background and the shared
        /// selectedBrush for its text; every entry gets its localised enum description and a
        /// separator line.
        /// </summary>
        private void lbxFunctions_DrawItem(Graphics g, LBItem lbItem)
        {
            var funcType = (SelectedSensorType)lbItem.BindingContext;
            if (funcType == CurrentFunctionType)
            {
                Brush brush = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr);
                g.FillRectangle(brush, lbItem.Rect);
                brush.Dispose();
            }
            // The text area is 10 pixels narrower than the item, and the text is drawn a further 4
            // pixels in from the left edge.
            Rectangle r = new Rectangle(lbItem.Rect.X, lbItem.Rect.Y,
                                     lbItem.Rect.Width - 10, lbItem.Rect.Height);
            Font f1 = lbItem.TextFont;
            Font f = lbItem.SecondTextFont;
            Brush b = lbItem.TextBrush;
            if (funcType == CurrentFunctionType)
            {
                b = selectedBrush;
            }
            // The enum's description text is used as a resource key, so the entry is shown in the
            // current language.
            g.DrawString(StringsManager.GetString(((System.Enum)funcType).GetEnumDescription()),
                          f1, b, new Rectangle(r.Left + 4, r.Top, r.Width, r.Height), ucGenericPageList<ElectricalFunctionType, ElectricalFunctionType>.MiddleLeftFormat);
            Pen pen = new Pen(ThemesManager.Theme.TabControlSeparateLineClr);
            // Separator drawn 2 pixels above the item's bottom edge and inset by 1 pixel on each
            // side.
            g.DrawLine(pen, r.X + 1, r.Bottom - 2, r.X + r.Width - 1, r.Bottom - 2);
            pen.Dispose();
        }

        /// <summary>
        /// Only the active entry shows the arrow image; all others return null and get no tail
        /// image.
        /// </summary>
        Image lbxFunctions_GetTailImage(LBItem lbItem)
        {
            var funcType = (SelectedSensorType)lbItem.BindingContext;
            return funcType == CurrentFunctionType ? ImagesManager.TabControlArrow : null;
        }

        /// <summary>
        /// Switches kinds only when a different entry is clicked, so clicking the active entry does
        /// not reload the grid; the list is repainted in either case so the highlight follows the
        /// click.
        /// </summary>
        private void lbxFunctions_OnItemClicked(LBItem lbItem)
        {
            var funcType = (SelectedSensorType)lbItem.BindingContext;
            if (CurrentFunctionType != funcType)
            {
                CurrentFunctionType = funcType;
                OnFunctionTypeChanned(funcType);
            }
            lbxFunctions.Update();
        }

        /// <summary>
        /// Applies a kind change: stores the kind, reloads the grid and shows the add and edit
        /// buttons only for kinds that have creation and manager dialogs.
        /// </summary>
        private void OnFunctionTypeChanned(SelectedSensorType func)
        {
            CurrentFunctionType = func;
            SuspendLayout();
            // Both buttons are hidden first, so any kind the switch below does not name (PRT, RTD,
            // TC, STC_B, STC_S, the transmitters) leaves them hidden.
            btnEdit.Visible = false;
            btnAdd.Visible = false;
            LoadData();
            switch (CurrentFunctionType)
            {

                case SelectedSensorType.CVD:
                case SelectedSensorType.StandardTC:
                case SelectedSensorType.StandardResistance:
                case SelectedSensorType.CustomRTD:
                case SelectedSensorType.SPRT:
                case SelectedSensorType.Thermistor:
                    {
                        btnEdit.Visible = true;
                        btnAdd.Visible = true;
                        break;
                    }
                case SelectedSensorType.CurrentTransmitter:
                case SelectedSensorType.VoltageTransmitter:
                    {
                        break;
                    }
            }
            // Resumed with a layout pass so that the buttons' new visibility takes effect at once.
            ResumeLayout(true);
        }

        /// <summary>
        /// Rebuilds the grid for CurrentFunctionType. Each case fills strList with captions and
        /// objList with the bound objects in matching order; only PRT keeps defaultClass true,
        /// which selects a one-column layout.
        /// </summary>
        void LoadData()
        {
            bool defaultClass = true;
            var objList = new List<object>();
            var strList = new List<string>();
            switch (CurrentFunctionType)
            {
                case SelectedSensorType.PRT:
                    {
                        //全部支持
                        IndexingMethod[] methods = new IndexingMethod[0];
                        // With a limit in place only that method is offered; otherwise SPRT and
                        // CVD are offered in that order.
                        if (_limitMethod != IndexingMethod.None)
                        {
                            methods = new[] { _limitMethod };
                        }
                        else
                        {
                            methods = new[] { IndexingMethod.SPRT, IndexingMethod.CVD };
                        }
                        for (int i = 0; i < methods.Length; i++)
                        {
                            strList.Add(StringsManager.GetString(methods[i].GetEnumDescription()));
                            // The method is stored as a boxed int, and
                            // grid_OnSingleSelectedChanged turns it back into an IndexingMethod
                            // through ToString and int.Parse.
                            objList.Add((int)methods[i]);
                        }
                        break;
                    }

                case SelectedSensorType.RTD:
                case SelectedSensorType.TC:
                    {
                        defaultClass = false;
                        // Passing true means only RTDs and thermocouples that can convert to
                        // temperature are listed, so for TC the mV entry is left out.
                        var sensors = GetSensors(CurrentFunctionType, true);
                        objList.AddRange(sensors.ConvertAll(x => (object)x));
                        strList.AddRange(sensors.ConvertAll(x => x.Name));
                        break;
                    }
                // The fixed thermocouple kinds each list the matching type followed by the mV
                // entry from the thermocouple library, with no database read.
                case SelectedSensorType.STC_B:
                    {

                        defaultClass = false;
                        List<TemperatureSensor> temp = new List<TemperatureSensor>();
                        temp.Add(SelreFen.Formulae.Temperature.TCS.TC.B);
                        temp.Add(SelreFen.Formulae.Temperature.TCS.TC.mV);
                        var sensors = temp;
                        objList.AddRange(sensors.ConvertAll(x => (object)x));
                        strList.AddRange(sensors.ConvertAll(x => x.Name));
                        break;
                    }
                case SelectedSensorType.STC_S:
                    {
                        defaultClass = false;
                        List<TemperatureSensor> temp = new List<TemperatureSensor>();
                        temp.Add(SelreFen.Formulae.Temperature.TCS.TC.S);
                        temp.Add(SelreFen.Formulae.Temperature.TCS.TC.mV);
                        var sensors = temp;
                        objList.AddRange(sensors.ConvertAll(x => (object)x));
                        strList.AddRange(sensors.ConvertAll(x => x.Name));
                        break;
                    }
                case SelectedSensorType.CVD:
                case SelectedSensorType.CustomRTD:
                case SelectedSensorType.SPRT:
                case SelectedSensorType.StandardTC:
                    {
                        defaultClass = false;
                        var sensorInfos = GetSensorInfos(CurrentFunctionType);
                        objList.AddRange(sensorInfos.ConvertAll(x => (object)x));
                        strList.AddRange(sensorInfos.ConvertAll(x => x.Name));
                        break;
                    }

                case SelectedSensorType.Thermistor:
                    {
                        defaultClass = false;
                        // Replaces both lists with new ones; the auto-range entry is included
                        // unless the limit is NoIndex.
                        GetThermistorInfo(out objList, out strList, _limitMethod != IndexingMethod.NoIndex);
                        break;
                    }
                case SelectedSensorType.StandardResistance:
                    {

                        defaultClass = false;
                        var sensorInfos = GetSResInfos();
                        objList.AddRange(sensorInfos.ConvertAll(x => (object)x));
                        strList.AddRange(sensorInfos.ConvertAll(x => x.Name));
                        break;
                    }
                case SelectedSensorType.CurrentTransmitter:
                case SelectedSensorType.VoltageTransmitter:
                    {

                        defaultClass = false;
                        var temperatureTransducers = GetTemperatureTransducers(CurrentFunctionType);
                        objList.AddRange(temperatureTransducers.ConvertAll(x => (object)x));
                        strList.AddRange(temperatureTransducers.ConvertAll(x => x.Name));
                        break;
                    }
            }
            // First call only: creates the grid inside pnl and hooks its draw and selection
            // events.
            if (grid == null)
            {
                grid = new ucGridView();
                grid.Size = new Size(750, 680);
                grid.Location = new Point(5, 5);
                grid.MarginLeft = 1;
                grid.MarginTop = 4;
                grid.Style = GVStyle.MultiSingle;
                grid.OnDrawGrid += grid_OnDrawGrid;
                grid.Parent = pnl;
                grid.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
                // Removing the handler before adding it keeps a single subscription.
                grid.OnSingleSelectedChanged -= grid_OnSingleSelectedChanged;
                grid.OnSingleSelectedChanged += grid_OnSingleSelectedChanged;
            }
            // PRT uses one column 746 wide; all other kinds use three columns 240 wide, which fit
            // the 750-pixel grid.
            grid.Columns = defaultClass ? 1 : 3;
            grid.ItemWidth = defaultClass ? 746 : 240;
            // Scrolls back to the top so a new list is not shown from the previous kind's scroll
            // position.
            grid.VScroller.Pos = 0;
            // Passes the captions, bound objects and an array holding 0 to the grid's Initialize.
            grid.Initialize((List<string>)strList, (List<object>)objList, new int[] { 0 });
            grid.Invalidate();
        }

        /// <summary>
        /// Draws one grid cell, choosing its layout from the bound object's type. Plain sensors and
        /// unknown objects get one line; sensor and transducer records get the name in the top half
        /// and the serial number in the bottom half.
        /// </summary>
        void grid_OnDrawGrid(Graphics g, GVItem item, bool isActive, Color textClr)
        {
            // Text is inset 10 pixels on each side, so the drawn width is the cell width minus 20.
            var x = item.Rect.Left + 10;
            var width = item.Rect.Width - 20;
            var format = Alignment.Left | Alignment.CenterV;
            if (item.BindingContext is TemperatureSensor)
            {
                var temp = item.BindingContext as TemperatureSensor;
                // Text uses the form's Font rather than the grid's Font.
                GraphicsHelper.DrawString(g, temp.Name, Font, textClr, new Rectangle(x, item.Rect.Top, width, item.Rect.Height), format, true);
            }
            else if (item.BindingContext is TemperatureSensorInfo)
            {
                TemperatureSensorInfo info = item.BindingContext as TemperatureSensorInfo;
                // The cell is split into halves: with a height of 60 the name fills rows Top to
                // Top+30 and the serial number Top+30 to Top+60.
                GraphicsHelper.DrawString(g, info.Name, Font, textClr, new Rectangle(x, item.Rect.Top, width, item.Rect.Height / 2), format, true);
                GraphicsHelper.DrawString(g, info.SN, Font, textClr, new Rectangle(x, item.Rect.Top + item.Rect.Height / 2, width, item.Rect.Height / 2), format, true);
            }
            else if (item.BindingContext is TransducerInfo)
            {
                TransducerInfo info = item.BindingContext as TransducerInfo;
                GraphicsHelper.DrawString(g, info.Name, Font, textClr, new Rectangle(x, item.Rect.Top, width, item.Rect.Height / 2), format, true);
                GraphicsHelper.DrawString(g, info.SN, Font, textClr, new Rectangle(x, item.Rect.Top + item.Rect.Height / 2, width, item.Rect.Height / 2), format, true);
            }
            else
            {
                // Fallback for values such as the PRT method ints and standard resistances, which
                // are drawn from the caption supplied in LoadData.
                GraphicsHelper.DrawString(g, item.Text, Font, textClr, new Rectangle(x, item.Rect.Top, width, item.Rect.Height), format, true);
            }
        }

        /// <summary>
        /// Turns the selected cell into FunctionInfo according to the current kind; once
        /// FunctionInfo is non-null the form's DialogResult is set to OK, which closes it when
        /// shown modally.
        /// </summary>
        void grid_OnSingleSelectedChanged(ucGridView sender, GVItem selItem, GVItem prevItem)
        {
            selItem.Selected = true;
            switch (CurrentFunctionType)
            {
                case SelectedSensorType.PRT:
                    {
                        // Recovers the IndexingMethod boxed as an int by LoadData; for example a
                        // boxed 2 prints as "2" and parses back to the enum member with value 2.
                        method = (IndexingMethod)int.Parse(selItem.BindingContext.ToString());
                        // For PRT the info carries no sensor identity, only these constructor
                        // values; the chosen method is exposed through Method instead.
                        FunctionInfo = new FunctionSelectedInfo(true, (byte)0);
                        break;
                    }
                case SelectedSensorType.StandardResistance:
                    {
                        if (selItem.BindingContext is StandardResInfo)
                        {
                            var info = selItem.BindingContext as StandardResInfo;
                            if (info != null)
                            {
                                // Standard resistances also carry their resistance value, which
                                // SetFunctionConfigInfo copies into ResValue.
                                FunctionInfo = new FunctionSelectedInfo(info.Id.ToString("N"), info.Name, info.SN, info.ResistanceValue)
                                {
                                    IsAutoRange = true
                                };
                            }
                        }
                        break;
                    }
                case SelectedSensorType.RTD:
                case SelectedSensorType.CVD:
                case SelectedSensorType.CustomRTD:
                case SelectedSensorType.SPRT:
                    {
                        // Database records and library sensors expose different member names (SN
                        // against Sn) and a differently formatted Id, so each object type is
                        // handled separately.
                        if (selItem.BindingContext is TemperatureSensorInfo)
                        {
                            var info = selItem.BindingContext as TemperatureSensorInfo;
                            if (info != null)
                            {
                                // The record Id is formatted with "N" before it is stored as the
                                // sensor id.
                                FunctionInfo = new FunctionSelectedInfo(info.Id.ToString("N"), info.Name, info.SN)
                                {
                                    IsAutoRange = true
                                };
                            }
                        }
                        else if (selItem.BindingContext is TemperatureSensor)
                        {
                            var info = selItem.BindingContext as TemperatureSensor;
                            if (info != null)
                            {
                                FunctionInfo = new FunctionSelectedInfo(info.Id, info.Name, info.Sn)
                                {
                                    IsAutoRange = true
                                };
                            }
                        }
                        break;
                    }
                // Kinds without their own case (TC, STC_B, STC_S, Thermistor, the transmitters)
                // build FunctionInfo without setting IsAutoRange.
                default:
                    {
                        if (selItem.BindingContext is TemperatureSensorInfo)
                        {
                            var info = selItem.BindingContext as TemperatureSensorInfo;
                            if (info != null)
                            {
                                FunctionInfo = new FunctionSelectedInfo(info.Id.ToString("N"), info.Name, info.SN);
                            }
                        }
                        else if (selItem.BindingContext is TemperatureSensor)
                        {
                            var info = selItem.BindingContext as TemperatureSensor;
                            if (info != null)
                            {
                                FunctionInfo = new FunctionSelectedInfo(info.Id, info.Name, info.Sn);
                            }
                        }
                        else if (selItem.BindingContext is TransducerInfo)
                        {
                            var info = selItem.BindingContext as TransducerInfo;
                            if (info != null)
                            {
                                FunctionInfo = new FunctionSelectedInfo(info.Id.ToString("N"), info.Name, info.SN);
                            }
                        }

                        break;
                    }
            }
            // Any branch that produced no info leaves the dialog open.
            if (FunctionInfo != null)
            {
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Writes the current selection into the config passed by reference. Most cases first
        /// replace the config with an empty config of the needed electrical type when its type
        /// differs, so the casts below succeed. Thermistor and the transmitters do no replacement,
        /// so the caller must already pass a config of the matching type. FunctionInfo must be
        /// non-null, so call this only after a selection.
        /// </summary>
        public void SetFunctionConfigInfo(ref ElectricalFuncConfig config)
        {
            switch (CurrentFunctionType)
            {
                case SelectedSensorType.PRT:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.RTD)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
                        }

                        // For PRT the sensor is taken from a fixed three-entry table indexed by
                        // RangeIndex, so RangeIndex must be 0 to 2; for example 1 gives the
                        // RTD_R400 name, serial number and id.
                        config.IsAutoRange = FunctionInfo.IsAutoRange; ;
                        config.ElectricalRangeIndex = FunctionInfo.RangeIndex;
                        var arr = new[] { RTD.RTD_R100, RTD.RTD_R400, RTD.RTD_R4k };
                        (config as TemperatureConfig).SensorName = arr[FunctionInfo.RangeIndex].Name;
                        (config as TemperatureConfig).SensorSN = arr[FunctionInfo.RangeIndex].Sn;
                        (config as TemperatureConfig).Id = arr[FunctionInfo.RangeIndex].Id;
                        break;
                    }

                case SelectedSensorType.StandardResistance:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.StandardResistance)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardResistance);
                        }

                        (config as StandardResistanceConfig).Id = FunctionInfo.SensorId;
                        (config as StandardResistanceConfig).ResValue = FunctionInfo.ResValue;
                        break;
                    }
                case SelectedSensorType.RTD:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.RTD)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.RTD);
                        }

                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;
                        break;
                    }
                case SelectedSensorType.CVD:
                // Custom RTDs are stored as CVD functions, the same as CVD sensors.
                case SelectedSensorType.CustomRTD:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.CVD)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.CVD);
                        }

                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;
                        break;
                    }
                case SelectedSensorType.SPRT:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.SPRT)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.SPRT);
                        }
                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;
                        break;
                    }
                // The replacement config for StandardTC is cast to TCConfig as well, and its fixed
                // cold-junction value is set to 0.
                case SelectedSensorType.StandardTC:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.StandardTC)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.StandardTC);
                        }

                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;

                        (config as TCConfig).FixCJCCelsius = 0;

                        break;
                    }
                case SelectedSensorType.TC:
                case SelectedSensorType.STC_S:
                // The fixed B and S kinds share the generic thermocouple function with TC.
                case SelectedSensorType.STC_B:
                    {
                        if (config.ElectricalFuncType != ElectricalFunctionType.TC)
                        {
                            config = ElectricalFuncConfig.GetEmtryConfig(ElectricalFunctionType.TC);
                        }

                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;
                        break;
                    }
                case SelectedSensorType.Thermistor:
                    {
                        (config as TemperatureConfig).SensorName = FunctionInfo.SensorName;
                        (config as TemperatureConfig).SensorSN = FunctionInfo.SensorSN;
                        (config as TemperatureConfig).Id = FunctionInfo.SensorId;
                        break;
                    }
                case SelectedSensorType.CurrentTransmitter:
                case SelectedSensorType.VoltageTransmitter:
                    {
                        (config as TransmitterConfig).Id = FunctionInfo.SensorId;
                        (config as TransmitterConfig).TransducerName = FunctionInfo.SensorName;
                        (config as TransmitterConfig).TransducerSN = FunctionInfo.SensorSN;
                        break;
                    }
            }

        }

        /// <summary>
        /// Builds a database search for one kind, limited by sensor type and with the SearchAll and
        /// read-only filters switched off. CustomRTD searches RTD and CVD records, and StandardTC
        /// searches the B, E and R records.
        /// </summary>
        private static List<TemperatureSensorInfo> GetSensorInfos(SelectedSensorType type)
        {
            var result = new List<TemperatureSensorInfo>();
            var searchCondition = new SearchCondition();
            searchCondition.SearchAll = false;
            searchCondition.IsReadOnly = false;
            searchCondition.IsReadOnlyEnable = false;
            switch (type)
            {
                case SelectedSensorType.CVD:
                    {
                        searchCondition.Types.Add(SensorType.CVD);
                        break;
                    }
                case SelectedSensorType.CustomRTD:
                    {
                        searchCondition.Types.Add(SensorType.RTD);
                        searchCondition.Types.Add(SensorType.CVD);
                        break;
                    }
                case SelectedSensorType.SPRT:
                    {
                        searchCondition.Types.Add(SensorType.SPRT);
                        break;
                    }
                case SelectedSensorType.Thermistor:
                    {
                        searchCondition.Types.Add(SensorType.YSI400);
                        searchCondition.Types.Add(SensorType.NTC5k);
                        searchCondition.Types.Add(SensorType.NTC10k);
                        searchCondition.Types.Add(SensorType.NTC30k);
                        break;
                    }
                case SelectedSensorType.StandardTC:
                    {
                        searchCondition.Types.Add(SensorType.StandardTCB);
                        searchCondition.Types.Add(SensorType.StandardTCE);
                        searchCondition.Types.Add(SensorType.StandardTCR);
                        break;
                    }
            }
            // The result of the search replaces the empty list created above.
            result = TableUUTSensor.GetSensorInfo(searchCondition);
            return result;
        }
        /// <summary>
        /// Get ntc sensor info from database
        /// </summary>
        private static void GetThermistorInfo(out List<object> objList, out List<string> strList, bool isTemperatureConvertable)
        {
            // Reads YSI400, NTC5k, NTC10k and NTC30k records. When conversion is allowed, a synthetic
            // auto-range NTC that is not stored in the database is put first, so it always sits at
            // grid index 0.
            var result = new List<TemperatureSensorInfo>();
            var searchCondition = new SearchCondition();
            searchCondition.SearchAll = false;
            searchCondition.IsReadOnly = false;
            searchCondition.IsReadOnlyEnable = false;
            searchCondition.Types.Add(SensorType.YSI400);
            searchCondition.Types.Add(SensorType.NTC5k);
            searchCondition.Types.Add(SensorType.NTC10k);
            searchCondition.Types.Add(SensorType.NTC30k);

            result = TableUUTSensor.GetSensorInfo(searchCondition);
            objList = new List<object>();
            strList = new List<string>();
            // LoadData sets this flag to false only when the limit method is NoIndex.
            if (isTemperatureConvertable)
            {
                var auto = new SelreFen.Formulae.Temperature.NTCS.NTC(StringsManager.GetString("LANTAFEN_AutoRange"), StringsManager.GetString("LANTAFEN_AutoRange"), 1281, 0, 101000);
                objList.Add(auto);
                strList.Add(auto.Name);
            }
            objList.AddRange(result.ConvertAll(x => (object)x));
            strList.AddRange(result.ConvertAll(x => x.Name));
        }
        /// <summary>
        /// Returns library sensors for RTD or TC, and an empty list for any other kind. With the
        /// flag set, RTD keeps only convertible entries; without it, every user RTD is returned.
        /// </summary>
        public static List<TemperatureSensor> GetSensors(SelectedSensorType type, bool isNeedTemperatureConvertable)
        {
            var result = new List<TemperatureSensor>();
            switch (type)
            {
                case SelectedSensorType.RTD:
                    {
                        var rtds = RTD.UserRTDs;
                        foreach (var info in rtds)
                        {
                            if (!isNeedTemperatureConvertable || info.IsTemperatureConvertible)
                                result.Add(info);
                        }
                        break;
                    }
                case SelectedSensorType.TC:
                    {
                        var tcs = SelreFen.Formulae.Temperature.TCS.TC.InnerTCs;
                        foreach (var info in tcs)
                        {
                            // Thermocouples always have to be convertible, and the two fixed-scale
                            // entries _10uVPerDegree and _1mVPerDegree are always excluded,
                            // whatever the flag.
                            if (info.IsTemperatureConvertible && info != SelreFen.Formulae.Temperature.TCS.TC._10uVPerDegree && info != SelreFen.Formulae.Temperature.TCS.TC._1mVPerDegree)
                                result.Add(info);
                        }
                        // The mV entry is appended last, and only when conversion is not required.
                        if (!isNeedTemperatureConvertable)
                        {
                            result.Add(SelreFen.Formulae.Temperature.TCS.TC.mV);
                        }
                        break; 
                    }
            }
            return result;
        }

        /// <summary>
        /// Reads every standard resistor record, with no filtering by kind.
        /// </summary>
        private static List<StandardResInfo> GetSResInfos()
        {
            var result = TableStandardResistance.GetStandardResInfos();
            return result;
        }

        /// <summary>
        /// Reads temperature-input transducer headers; CurrentTransmitter selects current output
        /// and any other kind selects voltage output.
        /// </summary>
        private static List<TransducerInfo> GetTemperatureTransducers(SelectedSensorType type)
        {
            var result = TableUUTTransducer.GetSensorHeaders(type == SelectedSensorType.CurrentTransmitter ? OutputType.Current : OutputType.Voltage, InputType.Temperature);
            return result;
        }

        private void DissectFunctionSelectForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release the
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
        /// Builds the fixed layout: the header item and the kind list on the left, pnl to its right
        /// at x 406 to host the grid, the title label across the top, and a tool bar at x 1160 with
        /// the edit button above the add button. The edit button starts hidden until
        /// OnFunctionTypeChanned decides, and both button tap events and the form's Closing event
        /// are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            pnl = new ucPanel();
            liHead = new ucListItem();
            titleBar = new ucTitleBar();
            btnAdd = new ucToolButton();
            btnEdit = new ucToolButton();
            toolBar = new ucToolBar();
            lblTitle = new ucLabel();
            toolBar.SuspendLayout();
            SuspendLayout();
            // 
            // pnl
            // 
            pnl.AutoScroll = true;
            pnl.Border = true;
            pnl.Location = new Point(406, 130);
            pnl.Name = "pnl";
            pnl.Size = new Size(756, 665);
            // 
            // liHead
            // 
            liHead.HeadText = "SensorType";
            liHead.ItemStyle = ListItemStyle.Normal;
            liHead.LocalizableHeadTextKeyword = "LANTAFEN_Sensor_SensorType";
            liHead.Location = new Point(3, 130);
            liHead.Name = "liHead";
            liHead.Size = new Size(397, 40);
            liHead.TabIndex = 1;
            liHead.TailImage = null;
            // 
            // titleBar
            // 
            titleBar.BottomBorder = true;
            titleBar.Image = null;
            titleBar.LocalizableTitleKeyword = "LANTAFEN_Setup_Channel";
            titleBar.Location = new Point(0, 0);
            titleBar.Name = "titleBar";
            titleBar.TabIndex = 5;
            titleBar.Title = "Channel Settings";
            // 
            // btnAdd
            // 
            btnAdd.IsDownBorder = true;
            btnAdd.Location = new Point(10, 210);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new Size(100, 100);
            btnAdd.TabIndex = 3;
            btnAdd.TextHeight = 80;
            btnAdd.TransParent = true;
            btnAdd.Tapped += btnAdd_Tapped;
            // 
            // btnEdit
            // 
            btnEdit.IsDownBorder = true;
            btnEdit.Location = new Point(10, 110);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(100, 100);
            btnEdit.TabIndex = 2;
            btnEdit.TextHeight = 80;
            btnEdit.TransParent = true;
            btnEdit.Visible = false;
            btnEdit.Tapped += btnEdit_Tapped;
            // 
            // toolBar
            // 
            toolBar.AutoScroll = true;
            toolBar.Controls.Add(btnAdd);
            toolBar.Controls.Add(btnEdit);
            toolBar.Location = new Point(1160, 0);
            toolBar.Name = "toolBar";
            toolBar.TitleButtons = TitleButtons.None;
            // 
            // lblTitle
            // 
            lblTitle.Location = new Point(5, 75);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new Size(1150, 50);
            lblTitle.TabIndex = 7;
            lblTitle.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // DissectFunctionSelectForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            AutoScroll = true;
            ClientSize = new Size(1280, 800);
            Controls.Add(lblTitle);
            Controls.Add(liHead);
            Controls.Add(pnl);
            Controls.Add(titleBar);
            Controls.Add(toolBar);
            FormBorderStyle = FormBorderStyle.None;
            Name = "DissectFunctionSelectForm";
            Text = "DissectFunctionSelectForm";
            Closing += DissectFunctionSelectForm_Closing;
            toolBar.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
