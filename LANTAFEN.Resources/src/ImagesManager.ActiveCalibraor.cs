/*
 * Exposes the theme images for screens, setup pages, menus, on-screen keyboards and custom-drawn
 * controls as static read-only properties of the partial ImagesManager class. Each property passes
 * a fixed, dot-separated resource key to GetImage, which is defined in the other part of the class
 * and forwards the key to ThemeResourceManager. Nothing is cached here, so every read does a fresh
 * lookup and returns whatever ThemeResourceManager.GetImage gives back at that moment. The two
 * array properties build a new four-element array on each read. The class's single static
 * constructor runs before the first of these properties is read.
 */
using System.Drawing;

namespace LANTAFEN.Resources
{
  public partial class ImagesManager
  {
    #region MainScreen
    #region Setup
    /// <summary>
    /// Setup service buttons, all keyed under "Setup.Services.". Each read repeats the lookup, so
    /// code that repaints often can keep the returned Image instead of reading the property again.
    /// </summary>
    public static Image Setup_Update { get { return GetImage("Setup.Services.Update"); } }
    public static Image Setup_Calibrate { get { return GetImage("Setup.Services.Calibrate"); } }
    public static Image Setup_FactoryReset { get { return GetImage("Setup.Services.FactoryReset"); } }
    #endregion

    #region Controlling
    /// <summary>
    /// Controller images, keyed under "Controller.". The circle, heat, refrigerate and pause images
    /// are separate keys, so choosing between heat and refrigerate is left to the caller.
    /// </summary>
    public static Image CircleBottom { get { return GetImage("Controller.CircleBottom"); } }
    public static Image CircleHeat { get { return GetImage("Controller.CircleHeat"); } }
    public static Image CircleRefrigerate { get { return GetImage("Controller.CircleRefrigerate"); } }
    public static Image Controlling { get { return GetImage("Controller.Controlling"); } }
    public static Image PauseHeat { get { return GetImage("Controller.PauseHeat"); } }
    public static Image PauseRefrigerate { get { return GetImage("Controller.PauseRefrigerate"); } }
    /// <summary>
    /// Each fan level and its _H counterpart is a separate property with its own key, six keys in
    /// all. Turning a fan level number into an image is up to the caller.
    /// </summary>
    public static Image Fans_1 { get { return GetImage("Controller.Fans_1"); } }
    public static Image Fans_2 { get { return GetImage("Controller.Fans_2"); } }
    public static Image Fans_3 { get { return GetImage("Controller.Fans_3"); } }
    public static Image Fans_1_H { get { return GetImage("Controller.Fans_1_H"); } }
    public static Image Fans_2_H { get { return GetImage("Controller.Fans_2_H"); } }
    public static Image Fans_3_H { get { return GetImage("Controller.Fans_3_H"); } }
    /// <summary>
    /// The key adds a "Models" segment and drops the first word of the property name. Renaming the
    /// property does not change the resource it loads.
    /// </summary>
    public static Image Telveria_SmartDryBlock { get { return GetImage("Controller.Models.SmartDryBlock"); } }
    #endregion
    #endregion

    #region CommonCtrl
    #region File
    /// <summary>
    /// File toolbar icons, keyed under "File.". File_Copy reads "File.Copy" while Copy further down
    /// reads the bare key "Copy", so the two can resolve to different images.
    /// </summary>
    public static Image File_Add { get { return GetImage("File.Add"); } }
    public static Image File_Delete { get { return GetImage("File.Delete"); } }
    public static Image File_DeleteAll { get { return GetImage("File.DeleteAll"); } }
    /// <summary>
    /// DeleteMgr is a separate key from Delete and DeleteAll; each of the three resolves on its
    /// own.
    /// </summary>
    public static Image File_DeleteMgr { get { return GetImage("File.DeleteMgr"); } }
    public static Image File_Save { get { return GetImage("File.Save"); } }
    public static Image File_Open { get { return GetImage("File.Open"); } }
    public static Image File_SelectAll { get { return GetImage("File.SelectAll"); } }
    public static Image File_UnSelectAll { get { return GetImage("File.UnSelectAll"); } }
    public static Image File_Copy { get { return GetImage("File.Copy"); } }
    public static Image File_Minus { get { return GetImage("File.Minus"); } }
    #endregion

    #region Task
    /// <summary>
    /// This key nests one level deeper, under "Task.ConnectionDiagram.", than the other Task keys.
    /// </summary>
    public static Image ConnectionGraph { get { return GetImage("Task.ConnectionDiagram.ConnectionGraph"); } }
    /// <summary>
    /// Sensor and instrument type icons, each keyed directly under "Task.", one property per type.
    /// </summary>
    public static Image RTD { get { return GetImage("Task.RTD"); } } 
    public static Image TC { get { return GetImage("Task.TC"); } }
    public static Image Thermistor { get { return GetImage("Task.Thermistor"); } }
    /// <summary>
    /// The key is "Task.LiquidInGlass", shorter than the property name, so search by the key when
    /// looking for the resource.
    /// </summary>
    public static Image LiquidInGlassThermometer { get { return GetImage("Task.LiquidInGlass"); } }
    public static Image Transmitter { get { return GetImage("Task.Transmitter"); } }
    public static Image Switch { get { return GetImage("Task.Switch"); } }
    public static Image TemperatureController { get { return GetImage("Task.TemperatureController"); } }
    public static Image BimetallicThermometer { get { return GetImage("Task.BimetallicThermometer"); } }
    public static Image FilledSystemThermometer { get { return GetImage("Task.FilledSystemThermometer"); } }
    /// <summary>
    /// Key and property name match word for word here, so the resource name is the full long name.
    /// </summary>
    public static Image ThermometersForTransformerWindings { get { return GetImage("Task.ThermometersForTransformerWindings"); } }
    public static Image SurfaceThermometer { get { return GetImage("Task.SurfaceThermometer"); } }
    public static Image DigitalThermometer { get { return GetImage("Task.DigitalThermometer"); } }
    /// <summary>
    /// Task_Passed reads "Task.Good" and Task_NotPassed reads "Task.Bad". The key words differ from
    /// the property names.
    /// </summary>
    public static Image Task_Passed { get { return GetImage("Task.Good"); } }
    public static Image Task_NotPassed { get { return GetImage("Task.Bad"); } }
    /// <summary>
    /// Task_First and Task_Second are two independent keys; nothing here ties them to an order
    /// beyond their names.
    /// </summary>
    public static Image Task_First { get { return GetImage("Task.First"); } } 
    public static Image Task_Second { get { return GetImage("Task.Second"); } }
    #endregion

    #region Line
    /// <summary>
    /// Line and separator images, keyed under "Line.", covering horizontal and vertical gradients
    /// and a dashed line.
    /// </summary>
    public static Image GradientHLine { get { return GetImage("Line.GradientHLine"); } }
    public static Image GradientVLine { get { return GetImage("Line.GradientVLine"); } }
    public static Image DashLine { get { return GetImage("Line.DashLine"); } }
    /// <summary>
    /// BorderUpDownLine and BorderLeftRightLine load keys named ToolButtonUpDownLine and
    /// ToolButtonLeftRightLine. Property and key names differ.
    /// </summary>
    public static Image BorderUpDownLine { get { return GetImage("Line.ToolButtonUpDownLine"); } }
    public static Image BorderLeftRightLine { get { return GetImage("Line.ToolButtonLeftRightLine"); } }
    /// <summary>
    /// TabSeparateLine is keyed under "Line.", not with the tab pieces under "Window.ucTabButton."
    /// below.
    /// </summary>
    public static Image TabSeparateLine { get { return GetImage("Line.TabSeparateLine"); } }
    #endregion

    #region Tab_BackImage
    /// <summary>
    /// Tab background pieces: left, middle and right, each paired with an Active variant, for six
    /// keys under "Window.ucTabButton.".
    /// </summary>
    public static Image Tab_Left { get { return GetImage("Window.ucTabButton.Left"); } }
    public static Image Tab_LeftActive { get { return GetImage("Window.ucTabButton.LeftActive"); } }
    public static Image Tab_Middle { get { return GetImage("Window.ucTabButton.Middle"); } }
    public static Image Tab_MiddleActive { get { return GetImage("Window.ucTabButton.MiddleActive"); } }
    public static Image Tab_Right { get { return GetImage("Window.ucTabButton.Right"); } }
    public static Image Tab_RightActive { get { return GetImage("Window.ucTabButton.RightActive"); } }
    #endregion

    #region RoundRect Annotation Begin
    /// <summary>
    /// Four corner images for rounded pads, in the order top-left, top-right, bottom-left,
    /// bottom-right. Each key ends with "Round".
    /// </summary>
    public static Image RoundRect_TopLeftRound { get { return GetImage("Window.PadRoundRect.TopLeftRound"); } }
    public static Image RoundRect_TopRightRound { get { return GetImage("Window.PadRoundRect.TopRightRound"); } }
    public static Image RoundRect_BottomLeftRound { get { return GetImage("Window.PadRoundRect.BottomLeftRound"); } }
    public static Image RoundRect_BottomRightRound { get { return GetImage("Window.PadRoundRect.BottomRightRound"); } }
    #endregion

    #region Button annotation begin
    /// <summary>
    /// The same four-corner set for buttons, under "Window.ButtonRoundRect.". These keys have no
    /// "Round" suffix, unlike the pad corners.
    /// </summary>
    public static Image ButtonRoundRect_TopLeft { get { return GetImage("Window.ButtonRoundRect.TopLeft"); } }
    public static Image ButtonRoundRect_TopRight { get { return GetImage("Window.ButtonRoundRect.TopRight"); } }
    public static Image ButtonRoundRect_BottomLeft { get { return GetImage("Window.ButtonRoundRect.BottomLeft"); } }
    public static Image ButtonRoundRect_BottomRight { get { return GetImage("Window.ButtonRoundRect.BottomRight"); } }
    #endregion

    #region Panel annotation begin
    /// <summary>
    /// The four-corner set for panels, under "Window.PanelRoundRect.", named the same way as the
    /// button corners.
    /// </summary>
    public static Image PanelRoundRect_TopLeft { get { return GetImage("Window.PanelRoundRect.TopLeft"); } }
    public static Image PanelRoundRect_TopRight { get { return GetImage("Window.PanelRoundRect.TopRight"); } }
    public static Image PanelRoundRect_BottomLeft { get { return GetImage("Window.PanelRoundRect.BottomLeft"); } }
    public static Image PanelRoundRect_BottomRight { get { return GetImage("Window.PanelRoundRect.BottomRight"); } }
    #endregion

    #region List Item BackImage Annotation Begin
    /// <summary>
    /// List item backgrounds: left, right and middle, each with an Active variant.
    /// </summary>
    public static Image ListOptionsItem_Left { get { return GetImage("Window.ListOptionsItem.Left"); } }
    public static Image ListOptionsItem_Right { get { return GetImage("Window.ListOptionsItem.Right"); } }
    public static Image ListOptionsItem_LeftActive { get { return GetImage("Window.ListOptionsItem.LeftActive"); } }
    public static Image ListOptionsItem_RightActive { get { return GetImage("Window.ListOptionsItem.RightActive"); } }
    public static Image ListOptionsItem_Middle { get { return GetImage("Window.ListOptionsItem.Middle"); } }
    public static Image ListOptionsItem_MiddleActive { get { return GetImage("Window.ListOptionsItem.MiddleActive"); } }
    /// <summary>
    /// The Two_ variants define only left and right pieces, plus their Active forms. No Two_ middle
    /// key is read in this file.
    /// </summary>
    public static Image ListOptionsItem_Two_Left { get { return GetImage("Window.ListOptionsItem.Two_Left"); } }
    public static Image ListOptionsItem_Two_Right { get { return GetImage("Window.ListOptionsItem.Two_Right"); } }
    public static Image ListOptionsItem_Two_LeftActive { get { return GetImage("Window.ListOptionsItem.Two_LeftActive"); } }
    public static Image ListOptionsItem_Two_RightActive { get { return GetImage("Window.ListOptionsItem.Two_RightActive"); } }
    #endregion 

    #region NumericUpDown label Annotation Begin
    /// <summary>
    /// NumericUpDown label keys switch to lower-camel names after the prefix ("back",
    /// "activeBack"). Property and key spellings differ in case.
    /// </summary>
    public static Image UpDownLabel_BackImage { get { return GetImage("Window.ucNumericUpDownLabel.back"); } }
    public static Image UpDownLabel_ActiveBackImage { get { return GetImage("Window.ucNumericUpDownLabel.activeBack"); } }
    /// <summary>
    /// Up and down arrows come in black and gray pairs, four keys in all. Choosing a color for a
    /// state is left to the drawing code.
    /// </summary>
    public static Image UpDownLabel_BlackUp { get { return GetImage("Window.ucNumericUpDownLabel.blackUpArr"); } }
    public static Image UpDownLabel_BlackDown { get { return GetImage("Window.ucNumericUpDownLabel.blackDownArr"); } }
    public static Image UpDownLabel_GrayUp { get { return GetImage("Window.ucNumericUpDownLabel.grayUpArr"); } }
    public static Image UpDownLabel_GrayDown { get { return GetImage("Window.ucNumericUpDownLabel.grayDownArr"); } }
    /// <summary>
    /// The label's dash line has its own key, separate from Line.DashLine above.
    /// </summary>
    public static Image UpDownLabel_DashLine { get { return GetImage("Window.ucNumericUpDownLabel.dashLine"); } }
    #endregion

    #region Radio Control annotation begin
    #region Channel Config Begin
    /// <summary>
    /// The radio corner keys put the horizontal side first (LeftTop, RightTop, LeftBottom,
    /// RightBottom). Properties named TopLeft map to LeftTop, and so on.
    /// </summary>
    public static Image Radio_TopLeftRound { get { return GetImage("Window.ucRadioButton.LeftTop"); } }
    public static Image Radio_TopRightRound { get { return GetImage("Window.ucRadioButton.RightTop"); } }
    public static Image Radio_BottomLeftRound { get { return GetImage("Window.ucRadioButton.LeftBottom"); } }
    public static Image Radio_BottomRightRound { get { return GetImage("Window.ucRadioButton.RightBottom"); } }
    #endregion

    #region Active Begin
    /// <summary>
    /// The Active corner set follows the same LeftTop-style key order, with an "Active" prefix
    /// inside the key.
    /// </summary>
    public static Image Radio_ActiveTopLeftRound { get { return GetImage("Window.ucRadioButton.ActiveLeftTop"); } }
    public static Image Radio_ActiveTopRightRound { get { return GetImage("Window.ucRadioButton.ActiveRightTop"); } }
    public static Image Radio_ActiveBottomLeftRound { get { return GetImage("Window.ucRadioButton.ActiveLeftBottom"); } }
    public static Image Radio_ActiveBottomRightRound { get { return GetImage("Window.ucRadioButton.ActiveRightBottom"); } }
    /// <summary>
    /// RoundButton, RoundButton_Active and TabToolButton_Active sit under the Active region, but
    /// their keys lie directly under "Window.", not under "Window.ucRadioButton.".
    /// </summary>
    public static Image RoundButton { get { return GetImage("Window.RoundButton"); } }
    public static Image RoundButton_Active { get { return GetImage("Window.RoundButton_Active"); } }
    public static Image TabToolButton_Active { get { return GetImage("Window.TabToolButtonActiveImage"); } }
    #endregion

    #region Checked Begin
    /// <summary>
    /// The Checked corner set uses a "Checked" prefix in the key, again with the horizontal side
    /// first.
    /// </summary>
    public static Image Radio_CheckedTopLeftRound { get { return GetImage("Window.ucRadioButton.CheckedLeftTop"); } }
    public static Image Radio_CheckedTopRightRound { get { return GetImage("Window.ucRadioButton.CheckedRightTop"); } }
    public static Image Radio_CheckedBottomLeftRound { get { return GetImage("Window.ucRadioButton.CheckedLeftBottom"); } }
    public static Image Radio_CheckedBottomRightRound { get { return GetImage("Window.ucRadioButton.CheckedRightBottom"); } }

    /// <summary>
    /// The multimeter radio has only a Checked corner set in this file, keyed under
    /// "Window.ucMultimeterRadioButton.".
    /// </summary>
    public static Image MultimeterRadio_CheckedTopLeftRound { get { return GetImage("Window.ucMultimeterRadioButton.CheckedLeftTop"); } }
    public static Image MultimeterRadio_CheckedTopRightRound { get { return GetImage("Window.ucMultimeterRadioButton.CheckedRightTop"); } }
    public static Image MultimeterRadio_CheckedBottomLeftRound { get { return GetImage("Window.ucMultimeterRadioButton.CheckedLeftBottom"); } }
    public static Image MultimeterRadio_CheckedBottomRightRound { get { return GetImage("Window.ucMultimeterRadioButton.CheckedRightBottom"); } }
    #endregion
    #endregion
    #endregion

    #region attribute
    #region Setup
    /// <summary>
    /// Setup page icons, keyed under "Setup.". Setup_ChannelSettings reads "Setup.Channel" and
    /// Setup_ScanSettings reads "Setup.Scan", shorter than their property names.
    /// </summary>
    public static Image Setup_ChannelSettings { get { return GetImage("Setup.Channel"); } }
    public static Image Setup_ScanSettings { get { return GetImage("Setup.Scan"); } }
    /// <summary>
    /// The key starts with "Supply24V" directly after "Setup.". The status bar 24 V icons further
    /// down use separate keys.
    /// </summary>
    public static Image Setup_Supply24V { get { return GetImage("Setup.Supply24V"); } }
    public static Image Setup_Communication { get { return GetImage("Setup.Communication"); } }
    public static Image Setup_Display { get { return GetImage("Setup.Display"); } }
    public static Image Setup_SensorLib { get { return GetImage("Setup.SensorLib"); } }
    public static Image Setup_Service { get { return GetImage("Setup.Service"); } }
    public static Image Setup_Personalization { get { return GetImage("Setup.Personalization"); } }
    public static Image Setup_SystemInfo { get { return GetImage("Setup.SystemInfo"); } }
    #endregion

    #region Common
    /// <summary>
    /// These common keys have no group prefix; the key is the bare word, spelled as in the property
    /// ("Excute").
    /// </summary>
    public static Image Excute { get { return GetImage("Excute"); } }
    public static Image Next { get { return GetImage("Next"); } }
    public static Image Previous { get { return GetImage("Previous"); } }
    public static Image Copy { get { return GetImage("Copy"); } }
    public static Image Configuration { get { return GetImage("Configuration"); } }
    public static Image SelectAll { get { return GetImage("SelectAll"); } }
    public static Image Delete { get { return GetImage("Delete"); } }
    public static Image Save { get { return GetImage("Save"); } }
    public static Image SaveAs { get { return GetImage("SaveAs"); } }
    public static Image Tools { get { return GetImage("Tools"); } }
    /// <summary>
    /// From Back onward, the common keys sit under "General.", except Star.
    /// </summary>
    public static Image Back { get { return GetImage("General.Back"); } }
    public static Image Cancel { get { return GetImage("General.Cancel"); } }
    public static Image Edit { get { return GetImage("General.Edit"); } }
    public static Image Ok { get { return GetImage("General.Ok"); } }
    public static Image Refresh { get { return GetImage("General.Refresh"); } }
    public static Image Restart { get { return GetImage("General.Restart"); } }
    public static Image Search { get { return GetImage("General.Search"); } }
    /// <summary>
    /// Star reads the bare key "Star", without the "General." prefix used by its neighbors.
    /// </summary>
    public static Image Star { get { return GetImage("Star"); } }
    public static Image Connect { get { return GetImage("General.Connect"); } }
    public static Image Disconnect { get { return GetImage("General.Disconnect"); } }
    /// <summary>
    /// The three view-mode icons are separate keys under "General.". Choosing one for the current
    /// view is left to the caller.
    /// </summary>
    public static Image TableView { get { return GetImage("General.TableView"); } }
    public static Image GraphicView { get { return GetImage("General.GraphicView"); } }
    public static Image NumericPadView { get { return GetImage("General.NumericPadView"); } }
    #endregion

    #region Function Name
    /// <summary>
    /// Function icons, all read by bare key with no prefix.
    /// </summary>
    public static Image AboutInfo { get { return GetImage("AboutInfo"); } }
    /// <summary>
    /// The two AutoStep keys are also read by NextPoint and PrevPoint further down, so those pairs
    /// resolve the same resource names.
    /// </summary>
    public static Image AutoStep_NextStep { get { return GetImage("AutoStep_NextStep"); } }
    public static Image AutoStep_PrevStep { get { return GetImage("AutoStep_PrevStep"); } }
    public static Image CycleTimes { get { return GetImage("CycleTimes"); } }
    public static Image AutoTest { get { return GetImage("AutoTest"); } }
    public static Image AutoZero { get { return GetImage("AutoZero"); } }
    public static Image Forward { get { return GetImage("Forward"); } }
    public static Image CancelZero { get { return GetImage("CancelZero"); } }
    public static Image Send { get { return GetImage("Send"); } }
    /// <summary>
    /// HART and HART2 are two distinct keys, with no shared lookup between them.
    /// </summary>
    public static Image HART { get { return GetImage("HART"); } }
    public static Image HART2 { get { return GetImage("HART2"); } }
    public static Image HeadCorrection { get { return GetImage("HeadCorrection"); } }
    /// <summary>
    /// SetpointLimit and SetpointLimited are separate keys that differ only by the trailing "ed".
    /// </summary>
    public static Image SetpointLimit { get { return GetImage("SetpointLimit"); } }
    public static Image SetpointLimited { get { return GetImage("SetpointLimited"); } }
    public static Image Calibrator { get { return GetImage("Calibrator"); } }
    public static Image MoreInfo { get { return GetImage("MoreInfo"); } }
    #endregion

    #region Control
    /// <summary>
    /// Control state images under "Control.", paired as checked and unchecked for check box, list
    /// and radio.
    /// </summary>
    public static Image CheckBox_Checked { get { return GetImage("Control.CheckBox_Checked"); } }
    public static Image CheckBox_UnChecked { get { return GetImage("Control.CheckBox_UnChecked"); } }
    public static Image List_Checked { get { return GetImage("Control.List_Checked"); } }
    public static Image List_UnChecked { get { return GetImage("Control.List_UnChecked"); } }
    /// <summary>
    /// This "Control.Radio_Checked" key is a single image, distinct from the four-corner
    /// Radio_Checked* set above.
    /// </summary>
    public static Image Radio_Checked { get { return GetImage("Control.Radio_Checked"); } }
    public static Image Radio_UnChecked { get { return GetImage("Control.Radio_UnChecked"); } }
    /// <summary>
    /// The paging arrows are keyed under "Control.", apart from the menu and spin arrows elsewhere.
    /// </summary>
    public static Image PageUp { get { return GetImage("Control.PageUp"); } }
    public static Image PageDown { get { return GetImage("Control.PageDown"); } }
    #region Keyboard
    /// <summary>
    /// Each keyboard layout has three states: normal, active and disabled. The numeric keypad keys
    /// join the state with an underscore ("_Active", "_Disable").
    /// </summary>
    public static Image NumericKeypad { get { return GetImage("Control.Keyboard.NumericKeypad"); } }
    public static Image NumericKeypadActive { get { return GetImage("Control.Keyboard.NumericKeypad_Active"); } }
    public static Image NumericKeypadDisable { get { return GetImage("Control.Keyboard.NumericKeypad_Disable"); } }
    /// <summary>
    /// The full keyboard keys add the state with no underscore ("FunctionActive",
    /// "FunctionDisable"). That is four layouts times three states, twelve keys.
    /// </summary>
    public static Image FullKeyboard_Function { get { return GetImage("Control.Keyboard.FullKeyboard_Function"); } }
    public static Image FullKeyboard_FunctionActive { get { return GetImage("Control.Keyboard.FullKeyboard_FunctionActive"); } }
    public static Image FullKeyboard_FunctionDisable { get { return GetImage("Control.Keyboard.FullKeyboard_FunctionDisable"); } }
    public static Image FullKeyboard_Lowercase { get { return GetImage("Control.Keyboard.FullKeyboard_Lowercase"); } }
    public static Image FullKeyboard_LowercaseActive { get { return GetImage("Control.Keyboard.FullKeyboard_LowercaseActive"); } }
    public static Image FullKeyboard_LowercaseDisable { get { return GetImage("Control.Keyboard.FullKeyboard_LowercaseDisable"); } }
    public static Image FullKeyboard_Uppercase { get { return GetImage("Control.Keyboard.FullKeyboard_Uppercase"); } }
    public static Image FullKeyboard_UppercaseActive { get { return GetImage("Control.Keyboard.FullKeyboard_UppercaseActive"); } }
    public static Image FullKeyboard_UppercaseDisable { get { return GetImage("Control.Keyboard.FullKeyboard_UppercaseDisable"); } }
    public static Image FullKeyboard_Number { get { return GetImage("Control.Keyboard.FullKeyboard_Number"); } }
    public static Image FullKeyboard_NumberActive { get { return GetImage("Control.Keyboard.FullKeyboard_NumberActive"); } }
    public static Image FullKeyboard_NumberDisable { get { return GetImage("Control.Keyboard.FullKeyboard_NumberDisable"); } }
    public static Image FullKeyboard_Symbol { get { return GetImage("Control.Keyboard.FullKeyboard_Symbol"); } }
    public static Image FullKeyboard_SymbolActive { get { return GetImage("Control.Keyboard.FullKeyboard_SymbolActive"); } }
    public static Image FullKeyboard_SymbolDisable { get { return GetImage("Control.Keyboard.FullKeyboard_SymbolDisable"); } }
    /// <summary>
    /// The candidate-bar keys sit under "Control.", not "Control.Keyboard.", although they fall in
    /// the Keyboard region.
    /// </summary>
    public static Image Candidate_Close { get { return GetImage("Control.Candidate_Close"); } }
    public static Image Candidate_Collapse { get { return GetImage("Control.Candidate_Collapse"); } }
    public static Image Candidate_Expand { get { return GetImage("Control.Candidate_Expand"); } }
    #endregion
    #endregion

    #region Others
    /// <summary>
    /// Miscellaneous icons read by bare key with no prefix.
    /// </summary>
    public static Image Checked { get { return GetImage("Checked"); } }
    public static Image CustomUnit { get { return GetImage("CustomUnit"); } }
    public static Image DetailArrow { get { return GetImage("DetailArrow"); } }
    public static Image DownArrow { get { return GetImage("DownArrow"); } }
    public static Image Duration { get { return GetImage("Duration"); } }
    /// <summary>
    /// ItemChecked and Checked are two separate bare keys.
    /// </summary>
    public static Image ItemChecked { get { return GetImage("ItemChecked"); } }
    public static Image Interval { get { return GetImage("Interval"); } }
    public static Image ManualTest { get { return GetImage("ManualTest"); } }
    #region Menu
    /// <summary>
    /// Menu corner images under "Menu.", in the same top-left, top-right, bottom-left, bottom-right
    /// order as the other corner sets.
    /// </summary>
    public static Image Menu_TopLeftRound { get { return GetImage("Menu.TopLeftRound"); } }
    public static Image Menu_TopRightRound { get { return GetImage("Menu.TopRightRound"); } }
    public static Image Menu_BottomLeftRound { get { return GetImage("Menu.BottomLeftRound"); } }
    public static Image Menu_BottomRightRound { get { return GetImage("Menu.BottomRightRound"); } }
    /// <summary>
    /// The arrow keys repeat "Menu" inside the name ("Menu.MenuArrow..."), unlike the property
    /// names.
    /// </summary>
    public static Image Menu_Arrow { get { return GetImage("Menu.MenuArrow"); } }
    public static Image Menu_ArrowRight { get { return GetImage("Menu.MenuArrowRight"); } }
    public static Image Menu_ArrowDown { get { return GetImage("Menu.MenuArrowDown"); } }
    public static Image Menu_ArrowLeft { get { return GetImage("Menu.MenuArrowLeft"); } }
    public static Image Menu_Home { get { return GetImage("Menu.Home"); } }
    /// <summary>
    /// The property is spelled Menu_Calibator but its key is "Menu.Calibrator".
    /// </summary>
    public static Image Menu_Calibator { get { return GetImage("Menu.Calibrator"); } }
    public static Image Menu_Setup { get { return GetImage("Menu.Setup"); } }
    public static Image Menu_Task { get { return GetImage("Menu.Task"); } }
    public static Image Menu_Application { get { return GetImage("Menu.Application"); } }
    public static Image Menu_DataLogger { get { return GetImage("Menu.DataLogger"); } }
    public static Image Menu_Lock { get { return GetImage("Menu.Lock"); } }
    /// <summary>
    /// MinMax and Scale each have a Start/Stop pair of keys. Showing the right one for the current
    /// state is up to the caller.
    /// </summary>
    public static Image Menu_MinMaxStart { get { return GetImage("Menu.MinMaxStart"); } }
    public static Image Menu_MinMaxStop { get { return GetImage("Menu.MinMaxStop"); } }
    public static Image Menu_ScaleStart { get { return GetImage("Menu.ScaleStart"); } }
    public static Image Menu_ScaleStop { get { return GetImage("Menu.ScaleStop"); } }
    public static Image Menu_AutoStep { get { return GetImage("Menu.AutoStep"); } }
    public static Image Menu_ManualStep { get { return GetImage("Menu.ManualStep"); } }
    /// <summary>
    /// Collapse and Expand are independent keys; nothing here switches between them.
    /// </summary>
    public static Image Menu_Collapse { get { return GetImage("Menu.Collapse"); } }
    public static Image Menu_Expand { get { return GetImage("Menu.Expand"); } }
    public static Image Menu_Jog { get { return GetImage("Menu.Jog"); } }
    public static Image Menu_Numeric { get { return GetImage("Menu.Numeric"); } }
    public static Image Menu_Zero { get { return GetImage("Menu.Zero"); } }
    public static Image Menu_SelectChannel { get { return GetImage("Menu.SelectChannel"); } }
    public static Image Menu_Search { get { return GetImage("Menu.Search"); } }
    public static Image Menu_Settings { get { return GetImage("Menu.Settings"); } }
    /// <summary>
    /// Menu_Service reads "Menu.DiagAndService". The key name does not match the property name.
    /// </summary>
    public static Image Menu_Service { get { return GetImage("Menu.DiagAndService"); } }
    public static Image Menu_Process { get { return GetImage("Menu.Process"); } }
    /// <summary>
    /// FuncStart and FuncStop form another Start/Stop pair under "Menu.".
    /// </summary>
    public static Image Menu_FuncStart { get { return GetImage("Menu.FuncStart"); } }
    public static Image Menu_FuncStop { get { return GetImage("Menu.FuncStop"); } }
    public static Image Menu_Hide { get { return GetImage("Menu.Hide"); } }
    #endregion
    /// <summary>
    /// More bare-key icons, continuing the Others group after the menu set.
    /// </summary>
    public static Image NextStepPoint { get { return GetImage("NextStepPoint"); } }
    public static Image NewTest { get { return GetImage("NewTest"); } }
    /// <summary>
    /// Off and On are two bare keys, read independently.
    /// </summary>
    public static Image Off { get { return GetImage("Off"); } }
    public static Image On { get { return GetImage("On"); } }
    public static Image Recording { get { return GetImage("Recording"); } }
    public static Image Start { get { return GetImage("Start"); } }
    public static Image Stop { get { return GetImage("Stop"); } }
    public static Image Pause { get { return GetImage("Pause"); } }
    /// <summary>
    /// PrevPoint and NextPoint reuse the keys "AutoStep_PrevStep" and "AutoStep_NextStep", so they
    /// resolve the same names as AutoStep_PrevStep and AutoStep_NextStep.
    /// </summary>
    public static Image PrevPoint { get { return GetImage("AutoStep_PrevStep"); } }
    public static Image NextPoint { get { return GetImage("AutoStep_NextStep"); } }
    public static Image SkipPoint { get { return GetImage("SkipPoint"); } }
    public static Image Restore { get { return GetImage("Restore"); } }
    public static Image ResultView { get { return GetImage("ResultView"); } }
    public static Image RightArrow { get { return GetImage("RightArrow"); } }
    public static Image RightArrowTailImage { get { return GetImage("RightArrowTailImage"); } }
    /// <summary>
    /// SearchStart and SearchStop are a pair of bare keys, separate from General.Search and
    /// Menu.Search.
    /// </summary>
    public static Image SearchStart { get { return GetImage("SearchStart"); } }
    public static Image SearchStop { get { return GetImage("SearchStop"); } }
    public static Image Setting { get { return GetImage("Setting"); } }
    public static Image StepDown { get { return GetImage("StepDown"); } }
    public static Image StepSize { get { return GetImage("StepSize"); } }
    /// <summary>
    /// The keys "points" and "percent" are lowercase while the properties are not. Renaming a
    /// property leaves its key unchanged.
    /// </summary>
    public static Image Points { get { return GetImage("points"); } }
    public static Image Percent { get { return GetImage("percent"); } }
    public static Image StepUp { get { return GetImage("StepUp"); } }
    public static Image UpArrow { get { return GetImage("UpArrow"); } }
    public static Image Zero { get { return GetImage("Zero"); } }
    /// <summary>
    /// The key "csvfile" is all lowercase, unlike the property CsvFile.
    /// </summary>
    public static Image CsvFile { get { return GetImage("csvfile"); } }
    public static Image Decrease { get { return GetImage("Decrease"); } }
    public static Image Add { get { return GetImage("Add"); } }
    /// <summary>
    /// HARTInternalSupply and HARTExternalSupply read keys spelled "Hart...". Property and key
    /// differ in case.
    /// </summary>
    public static Image HARTInternalSupply { get { return GetImage("HartInternalSupply"); } }
    public static Image HARTExternalSupply { get { return GetImage("HartExternalSupply"); } }
    public static Image Fetch { get { return GetImage("Fetch"); } }
    public static Image NewAdd { get { return GetImage("NewAdd"); } }
    public static Image Sort { get { return GetImage("Sort"); } }
    public static Image TabControlArrow { get { return GetImage("TabControlArrow"); } }
    /// <summary>
    /// Radical2Sign and the Root2Enable/Root2Disable pair are three separate bare keys.
    /// </summary>
    public static Image Radical2Sign { get { return GetImage("Radical2Sign"); } }
    public static Image Root2Enable { get { return GetImage("Root2Enable"); } }
    public static Image Root2Disable { get { return GetImage("Root2Disable"); } }
    /// <summary>
    /// The three switch images each have their own bare key; choosing opened or closed is left to
    /// the caller.
    /// </summary>
    public static Image SwitchOpened { get { return GetImage("SwitchOpened"); } }
    public static Image SwitchOpenedAction { get { return GetImage("SwitchOpenedAction"); } }
    public static Image SwitchClosedAction { get { return GetImage("SwitchClosedAction"); } }
    #endregion
    #endregion

    #region Unified Message
    /// <summary>
    /// Message box icons under "Message.", one per message kind, with the prefix repeated inside
    /// each key name.
    /// </summary>
    public static Image MessageError { get { return GetImage("Message.MessageError"); } }
    public static Image MessageWarning { get { return GetImage("Message.MessageWarning"); } }
    public static Image MessageInfo { get { return GetImage("Message.MessageInfo"); } }
    public static Image MessageQuestion { get { return GetImage("Message.MessageQuestion"); } }
    #endregion

    #region Animations
    /// <summary>
    /// Returns a new four-element array on every read, and each element is looked up separately.
    /// </summary>
    public static Image[] Animations
    {
      get
      {
        // The frames are listed in order Animation1 to Animation4. Callers that step through
        // frames can index 0 to 3 and keep the array rather than reading the property on every
        // tick.
        return new Image[] {
          GetImage("Animation.Animation1"),
          GetImage("Animation.Animation2"),
          GetImage("Animation.Animation3"),
          GetImage("Animation.Animation4") 
        };
      }
    }
    #endregion

    #region Loadings
    /// <summary>
    /// Loading frames, built the same way as Animations: a new array of four lookups on each read.
    /// </summary>
    public static Image[] Loadings
    {
      get
      {
        // The frames run in order Loading1 to Loading4 at indexes 0 to 3. A timer reading the
        // property each tick repeats all four lookups.
        return new Image[] {
          GetImage("Loading.Loading1"),
          GetImage("Loading.Loading2"),
          GetImage("Loading.Loading3"),
          GetImage("Loading.Loading4")
        };
      }
    }
    #endregion

    #region Spin
    /// <summary>
    /// Spin up and down arrows, read by bare key.
    /// </summary>
    public static Image SpinUp { get { return GetImage("SpinUp"); } }
    public static Image SpinDown { get { return GetImage("SpinDown"); } }
    #endregion

    #region ProgressBar
    /// <summary>
    /// The progress bar and stroke images use bare keys. Stroke_Up reads "StrokeUp", with no
    /// underscore in the key.
    /// </summary>
    public static Image ProgressBarDown { get { return GetImage("ProgressBarDown"); } }
    public static Image ProgressBarUp { get { return GetImage("ProgressBarUp"); } }
    public static Image Stroke_Up { get { return GetImage("StrokeUp"); } }
    public static Image Stroke_UpDown { get { return GetImage("StrokeUpDown"); } }
    public static Image Stroke_UpDown1 { get { return GetImage("StrokeUpDown1"); } }
    #endregion

    #region Disabled
    /// <summary>
    /// A single bare key, "Disabled".
    /// </summary>
    public static Image Disabled { get { return GetImage("Disabled"); } }
    #endregion

    #region StatusBar
    /// <summary>
    /// Status bar keys under "StatusBar.". The 24 V keys start with a digit ("24VOn", "24VOff"),
    /// and the Bluetooth key is spelled "BlueTooth".
    /// </summary>
    public static Image StatusBar_Supply24VOn { get { return GetImage("StatusBar.24VOn"); } }
    public static Image StatusBar_Supply24VOff { get { return GetImage("StatusBar.24VOff"); } }
    public static Image StatusBar_Bluetooth { get { return GetImage("StatusBar.BlueTooth"); } }
    /// <summary>
    /// StatusBar_Ch_PRT_s is keyed under "StatusBar.", while the other channel icons are keyed
    /// under "Channels.".
    /// </summary>
    public static Image StatusBar_Ch_PRT_s { get { return GetImage("StatusBar.Ch_PRT_s"); } }
    public static Image StatusBar_Usb { get { return GetImage("StatusBar.USB"); } }
    public static Image StatusBar_Warning { get { return GetImage("StatusBar.Warning"); } }
    public static Image StatusBar_Scan { get { return GetImage("StatusBar.Scan"); } }
    public static Image StatusBar_ModuleStatus { get { return GetImage("StatusBar.ModuleStatus"); } }
    #endregion

    #region ProgressBar
    /// <summary>
    /// Brightness and setup progress bar images, all keyed under "Setup.Power.". The solid bar is a
    /// separate key from the plain bar.
    /// </summary>
    public static Image BrightnessHigh { get { return GetImage("Setup.Power.BrightnessHigh"); } }
    public static Image BrightnessLow { get { return GetImage("Setup.Power.BrightnessLow"); } }
    public static Image Setup_ProgressBar { get { return GetImage("Setup.Power.ProgressBar"); } }
    public static Image Setup_ProgressBarSolid { get { return GetImage("Setup.Power.ProgressBarSolid"); } }
    #endregion

    #region Module
    /// <summary>
    /// A single module image, keyed under "Module.".
    /// </summary>
    public static Image Module_JunctionModule { get { return GetImage("Module.JunctionModule"); } }
    #endregion

    #region Switch thermometer module
    /// <summary>
    /// Module_Next and Module_Previous read "Module.Next" and "Module.Previous", which are distinct
    /// from the bare "Next" and "Previous" keys above.
    /// </summary>
    public static Image Module_Next { get { return GetImage("Module.Next"); } }
    public static Image Module_Previous { get { return GetImage("Module.Previous"); } }
    #endregion
  }
}
