/*
 * Adds the main screen, communication, personalization, pattern, application and channel images to
 * the partial ImagesManager class. It also holds the two members that every property in both parts
 * relies on: the static constructor and GetImage. Each property calls GetImage with a fixed key,
 * and GetImage passes it on to ThemeResourceManager.GetImage. The static constructor runs before
 * the first property is read, so any design-time theme it sets is already in place for the first
 * lookup.
 */
using LANTAFEN.Resources.Themes;
using System.Drawing;

namespace LANTAFEN.Resources
{
  public partial class ImagesManager
  {
    #region MainScreen
    public static Image Banner { get { return GetImage("MainScreen.Banner"); } }
    public static Image Home { get { return GetImage("MainScreen.Home"); } }
    public static Image MainScreen_Menu { get { return GetImage("MainScreen.Menu"); } }
    public static Image MainScreen_Snapshot { get { return GetImage("MainScreen.Snapshot"); } }
    public static Image MainScreen_SmartDiagCenter { get { return GetImage("MainScreen.SmartDiagCenter"); } }
    public static Image MainScreen_Measuring { get { return GetImage("MainScreen.Measuring"); } }
    /// <summary>
    /// The key is "MainScreen.Setpoint", with a lowercase p, unlike the property
    /// MainScreen_SetPoint.
    /// </summary>
    public static Image MainScreen_SetPoint { get { return GetImage("MainScreen.Setpoint"); } }
    public static Image MainScreen_Lock { get { return GetImage("MainScreen.Lock"); } }
    public static Image MainScreen_UnLock { get { return GetImage("MainScreen.Unlock"); } }
    public static Image MainScreen_Setting { get { return GetImage("MainScreen.Setting"); } }
    #endregion
    #region Comm
    /// <summary>
    /// Communication icons are keyed under "Setup.Communication.", next to the other setup keys.
    /// </summary>
    public static Image WifiIcon { get { return GetImage("Setup.Communication.Wifi"); } }
    public static Image BlueToothIcon { get { return GetImage("Setup.Communication.BlueTooth"); } }
    public static Image NetworkIcon { get { return GetImage("Setup.Communication.Network"); } }

    /// <summary>
    /// Five signal levels under "WifiSignal.", from no signal to very good. Mapping a measured
    /// strength to one of them is up to the caller.
    /// </summary>
    public static Image SignalNone { get { return GetImage("WifiSignal.NoSignal"); } }
    public static Image SignalVeryLow { get { return GetImage("WifiSignal.VeryLow"); } }
    public static Image SignalLow { get { return GetImage("WifiSignal.Low"); } }
    public static Image SignalGood { get { return GetImage("WifiSignal.Good"); } }
    public static Image SignalVeryGood { get { return GetImage("WifiSignal.VeryGood"); } }
    #endregion
    #region Personalization
    /// <summary>
    /// Personalization icons under "Setup.Personalization.", one key per settings page.
    /// </summary>
    public static Image Setup_DateTime { get { return GetImage("Setup.Personalization.DateTime"); } }
    public static Image Setup_Brightness { get { return GetImage("Setup.Personalization.Brightness"); } }
    public static Image Setup_Sound { get { return GetImage("Setup.Personalization.Sound"); } }
    public static Image Setup_Language { get { return GetImage("Setup.Personalization.Language"); } }
    public static Image Setup_Theme { get { return GetImage("Setup.Personalization.Theme"); } }
    public static Image Setup_DataSafe { get { return GetImage("Setup.Personalization.DataSafe"); } }
    public static Image Setup_ScreenSaver{ get { return GetImage("Setup.Personalization.ScreenSaver"); } }
    #endregion
    #region Patterns
    /// <summary>
    /// Pattern images under "Patterns.", one per pattern.
    /// </summary>
    public static Image Patterns_DMM { get { return GetImage("Patterns.DMM"); } }
    public static Image Patterns_DualThermometer { get { return GetImage("Patterns.DualThermometer"); } }
    public static Image Patterns_DAQ { get { return GetImage("Patterns.DAQ"); } }
    public static Image Patterns_Test { get { return GetImage("Patterns.Test"); } }
    public static Image Patterns_Setup { get { return GetImage("Patterns.Setup"); } }
    public static Image Patterns_Application { get { return GetImage("Patterns.Application"); } }
    #endregion

    #region Application
    /// <summary>
    /// ControlCurveTest reads "Application.Chart", so the key and the property name differ.
    /// </summary>
    public static Image ControlCurveTest { get { return GetImage("Application.Chart"); } }
    public static Image Diagnosis { get { return GetImage("Application.Diagnosis"); } }
    public static Image ThermalCalculator { get { return GetImage("Application.ThermalCalculator"); } }
    public static Image RapidCooling { get { return GetImage("Application.RapidCooling"); } }
    public static Image Maintenance { get { return GetImage("Application.Maintenance"); } }
    public static Image PowerQuality { get { return GetImage("Application.PowerQuality"); } }
    public static Image StepTest { get { return GetImage("Application.StepTest"); } }
    public static Image SwitchTest { get { return GetImage("Application.SwitchTest"); } }
    /// <summary>
    /// Snapshot reads "Application.Snapshot", a separate key from MainScreen_Snapshot's
    /// "MainScreen.Snapshot".
    /// </summary>
    public static Image Snapshot { get { return GetImage("Application.Snapshot"); } }
    public static Image SensorTest { get { return GetImage("Application.SensorTest"); } }
    public static Image EnvironmentalTemperatureFieldTest { get { return GetImage("Application.EnvironmentalTemperatureFieldTest"); } }
    public static Image CoefficientCalculation { get { return GetImage("Application.CoefficientCalculation"); } }
    /// <summary>
    /// The result icons nest one level deeper, under "Application.Diagnosis.". There are five of
    /// them: export plus four states.
    /// </summary>
    public static Image Export { get { return GetImage("Application.Diagnosis.Export"); } }
    public static Image Pass { get { return GetImage("Application.Diagnosis.Pass"); } }
    public static Image Fail { get { return GetImage("Application.Diagnosis.Fail"); } }
    public static Image Unknown { get { return GetImage("Application.Diagnosis.Unknown"); } }
    public static Image Wait { get { return GetImage("Application.Diagnosis.Wait"); } }
    #endregion

    #region Channel
    /// <summary>
    /// Channel type icons under "Channels.", with "Ch_" repeated inside each key.
    /// </summary>
    public static Image Ch_CH1 { get { return GetImage("Channels.Ch_CH1"); } }
    public static Image Ch_CH12_H { get { return GetImage("Channels.Ch_CH12_H"); } }
    public static Image Ch_CH2 { get { return GetImage("Channels.Ch_CH2"); } }
    public static Image Ch_CJC { get { return GetImage("Channels.Ch_CJC"); } }
    public static Image Ch_Hart { get { return GetImage("Channels.Ch_Hart"); } }
    public static Image Ch_mAIn { get { return GetImage("Channels.Ch_mAIn"); } }
    public static Image Ch_mVIn { get { return GetImage("Channels.Ch_mVIn"); } }
    public static Image Ch_OhmIn { get { return GetImage("Channels.Ch_OhmIn"); } }
    public static Image Ch_PRT { get { return GetImage("Channels.Ch_PRT"); } }
    public static Image Ch_RTDIn { get { return GetImage("Channels.Ch_RTDIn"); } }
    public static Image Ch_Switch { get { return GetImage("Channels.Ch_Switch"); } }
    public static Image Ch_TCIn { get { return GetImage("Channels.Ch_TCIn"); } }
    public static Image Ch_TM { get { return GetImage("Channels.Ch_TM"); } }
    public static Image Ch_VIn { get { return GetImage("Channels.Ch_VIn"); } }
    #endregion

    #region StatusBar
    /// <summary>
    /// These status bar keys drop the "Ch_" inside the key for CH1 and CH2 ("Channels.CH1_s"), but
    /// Output, Input and None keep it.
    /// </summary>
    public static Image Ch_CH1_s { get { return GetImage("Channels.CH1_s"); } }
    public static Image Ch_CH2_s { get { return GetImage("Channels.CH2_s"); } }
    public static Image Ch_Output { get { return GetImage("Channels.Ch_Output"); } }
    public static Image Ch_Input { get { return GetImage("Channels.Ch_Input"); } }
    public static Image Ch_None { get { return GetImage("Channels.Ch_None"); } }
    #endregion

    /// <summary>
    /// As the only static constructor of the partial class, it runs once, before any static member
    /// in either file is first used. Its check therefore happens before the first GetImage call,
    /// wherever that call comes from.
    /// </summary>
    static ImagesManager ()
    {
      // Only the designer gets a default, and only when no theme is set yet. An existing theme is
      // never replaced here; at run time ThemeResourceManager supplies the dark theme until one is
      // set.
      if (ThemeResourceManager.IsDesignTime && ThemeResourceManager.CurrentThemeResource == null)
        ThemeResourceManager.CurrentThemeResource = new DarkTheme ();
    }

    /// <summary>
    /// Visible only inside this assembly. It passes the name on unchanged, with no null or empty
    /// check and no caching. The result for an unknown name is whatever
    /// ThemeResourceManager.GetImage returns.
    /// </summary>
    internal static Image GetImage (string name)
    {
      return ThemeResourceManager.GetImage (name);
    }

  }

}
