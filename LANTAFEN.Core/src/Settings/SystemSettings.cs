/*
 * Keeps application-wide settings as static fields that mirror a config profile. The static
 * constructor loads the stored values once from the General, DataSecurity, Manufacturer, Display
 * and Sensor sections, and getters afterwards return only the cached fields. Each setter writes an
 * accepted value straight back through the lazily created Profile, so memory and file stay in step
 * without an explicit save. The temperature unit, digit, integration-time and filter-window
 * setters also raise static events after persisting, so subscribers can react. FactoryRestore
 * deletes stored sections; the security and manufacturer sections are deleted only for
 * administrators.
 */
using System;
using LANTAFEN.Core.Settings;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.Application.Core;
using LANTAFEN.Core.Formatting;
namespace LANTAFEN.Core.Settings
{
    /// <summary>
    /// 系统设置管理
    /// </summary>
    public static class SystemSettings
    {
        #region Public Interfaces
        /// <summary>
        /// Section holding the security switches and the data password; FactoryRestore deletes it
        /// only when the caller's role is Administrator.
        /// </summary>
        private const string DataSecuritySection = "DataSecurity";
        /// <summary>
        /// One key is shared by the loader and the setter of the screensaver timeout, so both
        /// always address the same profile entry.
        /// </summary>
        private const string SCREENSAVER_TIMEOUT_KEY = "ScreenSaverTimeout";
        #region General基本设定
        /// <summary>
        /// 设置文件Profile
        /// </summary>
        private static iProfile _profile = null;
        /// <summary>
        /// iProfile Section string
        /// </summary>
        private readonly static string GeneralSection = "General";
        /// <summary>
        /// 预定义颜色方案
        /// </summary>
        private static int _activePatternIndex = 1;
        /// <summary>
        /// 屏幕亮度
        /// </summary>
        private static UInt32 _brightness = 50;
        /// <summary>
        /// 触摸面板发声
        /// </summary>
        private static Boolean _TouchBeepEnable = false;
        /// <summary>
        /// 提示信息发声
        /// </summary>
        private static Boolean _PromptBeepEnable = true;
        /// <summary>
        /// 超量程发声
        /// </summary>
        private static Boolean _OverRangeBeepEnable = false;
        /// <summary>
        /// 数据安全开关
        /// </summary>
        private static Boolean _EnabledDataSecurity = false;
        /// <summary>
        /// 传感器数据的测试安全开关
        /// </summary>
        private static Boolean _EnabledSensorDataSecurity = false;
        /// <summary>
        /// 标准电阻数据的测试安全开关
        /// </summary>
        private static Boolean _EnabledStandardResDataSecurity = false;
        /// <summary>
        /// 数据管理安全开关
        /// </summary>
        private static Boolean _EnabledDataManager = false;
        /// <summary>
        /// 应用参数安全配置开关；
        /// </summary>
        private static Boolean _EnableApplicationProfileSecurity = false;
        /// <summary>
        /// 数据安全密码
        /// </summary>
        private static String _DataPassword = AuthorityManager.GetPasswordMD5(AuthorityManager.UserAdminPassword);
        /// <summary>
        /// 屏幕保护超时
        /// </summary>
        private static Int32 _ScreenSaverTimeoutSeconds = 10;

        /// <summary>
        /// 当前使用的主题
        /// </summary>
        private static String _SelectedThemeName = "Dark";

        /// <summary>
        /// iProfile Section string
        /// </summary>
        private readonly static string ManufacturerSection = "Manufacturer";

        /// <summary>
        /// 传感器计算参数表初始化标识；
        /// </summary>
        private static Boolean _isSensorTableInitialized = false;

        /// <summary>
        /// 设置文件；
        /// </summary>
        public static iProfile Profile
        {
            get
            {
                // The profile is created on first access, normally from the static constructor,
                // with its path built as StartupPath + "\Profiles\Config\System.config"; every
                // setter goes through this getter, so a setter never runs against a null profile.
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\Profiles\\Config\\System.config", Utility.StartupPath));
                }
                return _profile;
            }
        }
        /// <summary>
        /// 预定义颜色方案
        /// </summary>
        public static int ActivePatternIndex
        {
            get { return _activePatternIndex; }
            set
            {
                // Setters compare before writing, so assigning the current value again causes no
                // profile write.
                if (_activePatternIndex != value)
                {
                    _activePatternIndex = value;
                    Profile.SetValue(GeneralSection, "ActivePatternIndex", value);
                }
            }
        }
        /// <summary>
        /// 屏幕亮度
        /// </summary>
        public static UInt32 Brightness
        {
            get { return _brightness; }
            set
            {
                if (_brightness != value)
                {
                    _brightness = value;
                    // Stored as an unsigned number; at load UInt32.Parse rejects text such as
                    // "-5", and the exception ends the loading of all later settings.
                    Profile.SetValue(GeneralSection, "Brightness", value);
                }
            }
        }
        /// <summary>
        /// 触摸面板发声
        /// </summary>
        public static Boolean TouchBeepEnable
        {
            get { return _TouchBeepEnable; }
            set
            {
                if (_TouchBeepEnable != value)
                {
                    _TouchBeepEnable = value;
                    // The profile key is "TouchBeep", not the property name; the static
                    // constructor reads the same key, so both places must change together.
                    Profile.SetValue(GeneralSection, "TouchBeep", _TouchBeepEnable);
                }
            }
        }
        /// <summary>
        /// 提示信息发声
        /// </summary>
        public static Boolean PromptBeepEnable
        {
            get { return _PromptBeepEnable; }
            set
            {
                if (_PromptBeepEnable != value)
                {
                    _PromptBeepEnable = value;
                    Profile.SetValue(GeneralSection, "PromptBeep", _PromptBeepEnable);
                }
            }
        }
        /// <summary>
        /// 超量程发声
        /// </summary>
        public static Boolean OverRangeBeepEnable
        {
            get { return _OverRangeBeepEnable; }
            set
            {
                if (_OverRangeBeepEnable != value)
                {
                    _OverRangeBeepEnable = value;
                    Profile.SetValue(GeneralSection, "OverRangeBeep", _OverRangeBeepEnable);
                }
            }
        }
        /// <summary>
        /// 数据安全开关
        /// </summary>
        public static Boolean EnabledDataSecurity
        {
            get { return _EnabledDataSecurity; }
            set
            {
                if (_EnabledDataSecurity != value)
                {
                    _EnabledDataSecurity = value;
                    // This setter persists the switch, but the static constructor does not read
                    // the EnabledDataSecurity key, so at startup the field holds its initializer
                    // value false.
                    Profile.SetValue(DataSecuritySection, "EnabledDataSecurity", value);
                }
            }
        }
        /// <summary>
        /// 传感器数据的测试安全开关
        /// </summary>
        public static Boolean EnabledSensorDataSecurity
        {
            get { return _EnabledSensorDataSecurity; }
            set
            {
                if (_EnabledSensorDataSecurity != value)
                {
                    _EnabledSensorDataSecurity = value;
                    Profile.SetValue(DataSecuritySection, "EnabledSensorDataSecurity", value);
                }
            }
        }
        /// <summary>
        /// 标准电阻数据的测试安全开关
        /// </summary>
        public static Boolean EnabledStandardResDataSecurity
        {
            get { return _EnabledStandardResDataSecurity; }
            set
            {
                if (_EnabledStandardResDataSecurity != value)
                {
                    _EnabledStandardResDataSecurity = value;
                    Profile.SetValue(DataSecuritySection, "EnabledStandardResDataSecurity", value);
                }
            }
        }
        /// <summary>
        /// 数据管理安全开关
        /// </summary>
        public static Boolean EnabledDataManager
        {
            get { return _EnabledDataManager; }
            set
            {
                if (_EnabledDataManager != value)
                {
                    _EnabledDataManager = value;
                    Profile.SetValue(DataSecuritySection, "EnabledDataManager", value);
                }
            }
        }
        /// <summary>
        /// 应用参数安全配置开关；
        /// </summary>
        public static Boolean EnableApplicationProfileSecurity
        {
            get { return _EnableApplicationProfileSecurity; }
            set
            {
                if (_EnableApplicationProfileSecurity != value)
                {
                    _EnableApplicationProfileSecurity = value;
                    // The profile key is "EnableApplication"; the loader uses the same spelling.
                    Profile.SetValue(DataSecuritySection, "EnableApplication", value);
                }
            }
        }
        /// <summary>
        /// 数据安全密码
        /// </summary>
        public static string DataPassword
        {
            get { return _DataPassword; }
            set
            {
                if (_DataPassword != value)
                {
                    _DataPassword = value;
                    // Any string assigned is written as is; the default, both in the field
                    // initializer and at load, is what AuthorityManager.GetPasswordMD5 returns for
                    // UserAdminPassword.
                    Profile.SetValue(DataSecuritySection, "DataPassword", value);
                }
            }
        }
        /// <summary>
        /// 屏幕保护超时
        /// </summary>
        public static int ScreenSaverTimeroutMinutes
        {
            // No conversion is applied: the getter returns _ScreenSaverTimeoutSeconds and the
            // setter stores the same number under SCREENSAVER_TIMEOUT_KEY; before loading the
            // value is 10, and a missing key loads as 60.
            get { return _ScreenSaverTimeoutSeconds; }
            set
            {
                if (_ScreenSaverTimeoutSeconds != value)
                {
                    _ScreenSaverTimeoutSeconds = value;
                    Profile.SetValue(GeneralSection, SCREENSAVER_TIMEOUT_KEY, value);
                }
            }
        }

        /// <summary>
        /// 当前使用的主题
        /// </summary>
        public static String SelectedThemeName
        {
            get { return _SelectedThemeName; }
            set
            {
                if (_SelectedThemeName != value)
                {
                    _SelectedThemeName = value;
                    // Any string, including null, passes the inequality test and is stored under
                    // "Theme"; when the key is missing, the load falls back to "Dark".
                    Profile.SetValue(GeneralSection, "Theme", value);
                }
            }
        }

        /// <summary>
        /// 传感器计算参数表初始化；
        /// </summary>
        public static Boolean IsSensorTableInitialized
        {
            get { return _isSensorTableInitialized; }
            set
            {
                if (_isSensorTableInitialized != value)
                {
                    _isSensorTableInitialized = value;
                    // The key is spelled "SensorTableInitalized" both here and in the loader, so a
                    // rename has to touch both lines.
                    Profile.SetValue(ManufacturerSection, "SensorTableInitalized", _isSensorTableInitialized);
                }
            }
        }

        /// <summary>
        /// 从设置文件加载设置；
        /// </summary>
        static SystemSettings()
        {
            // In design time nothing is read and the profile is not created; every field keeps its
            // initializer.
            if (!Utility.IsDesignTime)
            {
                // All loads share one try block in this order, so the first value that fails to
                // parse leaves it and every later field at its initializer, and the exception is
                // swallowed.
                try
                {
                    _brightness = UInt32.Parse(Profile.GetValue(GeneralSection, "Brightness", "50"));
                    // The default depends on LANTAFENHost.IsSimplifiedVersion: 0 when true, 2
                    // otherwise. The initializer value 1 survives only when this line is not
                    // reached.
                    _activePatternIndex = int.Parse(Profile.GetValue(GeneralSection, "ActivePatternIndex", LANTAFENHost.IsSimplifiedVersion ? "0" : "2"));
                    // Defaults at load differ from the initializers: TouchBeep and OverRangeBeep
                    // become true when their keys are missing, although the fields start false.
                    _TouchBeepEnable = Boolean.Parse(Profile.GetValue(GeneralSection, "TouchBeep", "true"));
                    _PromptBeepEnable = Boolean.Parse(Profile.GetValue(GeneralSection, "PromptBeep", "true"));
                    _OverRangeBeepEnable = Boolean.Parse(Profile.GetValue(GeneralSection, "OverRangeBeep", "true"));
                    _ScreenSaverTimeoutSeconds = int.Parse(Profile.GetValue(GeneralSection, SCREENSAVER_TIMEOUT_KEY, "60"));
                    _SelectedThemeName = Profile.GetValue(GeneralSection, "Theme", "Dark");
                    // EnabledSensorDataSecurity, EnabledStandardResDataSecurity,
                    // EnabledDataManager and EnableApplication default to "False" when missing;
                    // Boolean.Parse accepts "True" or "False" in any letter case.
                    _EnabledSensorDataSecurity = Boolean.Parse(Profile.GetValue(DataSecuritySection, "EnabledSensorDataSecurity", "False"));
                    _EnabledStandardResDataSecurity = Boolean.Parse(Profile.GetValue(DataSecuritySection, "EnabledStandardResDataSecurity", "False"));
                    _DataPassword = Profile.GetValue(DataSecuritySection, "DataPassword", AuthorityManager.GetPasswordMD5(AuthorityManager.UserAdminPassword));
                    _EnabledDataManager = Boolean.Parse(Profile.GetValue(DataSecuritySection, "EnabledDataManager", "False"));
                    _EnableApplicationProfileSecurity = Boolean.Parse(Profile.GetValue(DataSecuritySection, "EnableApplication", "False"));
                    _isSensorTableInitialized = Boolean.Parse(Profile.GetValue(ManufacturerSection, "SensorTableInitalized", "False"));
                    // byte.Parse throws for text outside 0..255, which skips the digit, Nplc,
                    // filter, unit and sensor-display loads that follow.
                    _doubleDisplayFormat = byte.Parse(Profile.GetValue(DisplaySection, "DoubleDisplayFormat", "0"));
                    // The unit is stored by numeric id; 1001 is used when the key is missing and
                    // is resolved in the lookup below.
                    _unitId = int.Parse(Profile.GetValue(DisplaySection, "TemperatureUnit", "1001"));
                    _systemDisplayDigits = int.Parse(Profile.GetValue(DisplaySection, "Digits", "7"));
                    _systemTempDisplayDigits = int.Parse(Profile.GetValue(DisplaySection, "TempDigits", "7"));
                    _nplc = int.Parse(Profile.GetValue(DisplaySection, "Nplc", "1000"));
                    _filterWindow = int.Parse(Profile.GetValue(DisplaySection, "FilterWindow", "10"));
                    // An id that Units.GetUnitById does not resolve, or that resolves to a
                    // non-temperature unit, falls back to TemperatureUnit.C, so
                    // systemTemperatureUnit is never left null by this path.
                    Unit unit = Units.GetUnitById(_unitId);
                    if (unit != null && unit is TemperatureUnit)
                        systemTemperatureUnit = unit as TemperatureUnit;
                    else
                        systemTemperatureUnit = TemperatureUnit.C;
                    // The integer is cast to SensorDisplay without a range check, so a stored
                    // number with no named member is kept as it is.
                    _rtdDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "RtdDisplay", "0"));
                    _sprtDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "SprtDisplay", "0"));
                    _cvdDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "CvdDisplay", "0"));
                    // The key is spelled "ThermistroDisplay", matching the ThermistroDisplay
                    // setter.
                    _thermistorDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "ThermistroDisplay", "0"));
                    _smartDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "SmartDisplay", "0"));
                    _tcDisplay = (SensorDisplay)int.Parse(Profile.GetValue(SensorSection, "TCDisplay", "0"));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// 恢复出厂设置；
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            try
            {
                // Only administrators also lose the security switches, the password and the
                // sensor-table flag.
                if (Roles.Administrator == role)
                {
                    Profile.DeleteSections(DataSecuritySection, ManufacturerSection);
                }
                // General, Display and Sensor are deleted for every role; only stored sections are
                // removed, the cached static fields keep their current values, and any exception
                // is swallowed.
                Profile.DeleteSections(GeneralSection, DisplaySection, SensorSection);
            }
            catch
            {
            }
        }
        #endregion

        #region Display显示设置
        /// <summary>
        /// 系统温标改变事件；
        /// </summary>
        /// <param name="unit"></param>
        public delegate void SystemSettingTemperatureUnitChangedEventHandler(TemperatureUnit unit);
        /// <summary>
        /// 系统温标改变事件；
        /// </summary>
        public static event SystemSettingTemperatureUnitChangedEventHandler OnSystemTemperatureUnitChanged;
        /// <summary>
        /// 系统显示的有效数字改变事件；
        /// </summary>
        /// <param name="digits"></param>
        public delegate void SystemDisplayDigitsChangedEventHandler(int digits, int tempDigits);
        /// <summary>
        /// 系统显示的有效数字改变事件；
        /// </summary>
        public static event SystemDisplayDigitsChangedEventHandler OnSystemDisplayDigitsChanged;
        /// <summary>
        /// 系统显示的积分时间改变事件；
        /// </summary>
        /// <param name="nplc"></param>
        public delegate void SystemDisplayNPLCChangedEventHandler(int nplc);
        /// <summary>
        /// 系统显示的积分时间改变事件；
        /// </summary>
        public static event SystemDisplayNPLCChangedEventHandler OnSystemDisplayNPLCChanged;
        /// <summary>
        /// 系统显示的滤波窗口改变事件；
        /// </summary>
        /// <param name="filterWindow"></param>
        public delegate void SystemDisplayFilterWindowChangedEventHandler(int filterWindow);
        /// <summary>
        /// 系统显示的滤波窗口改变事件；
        /// </summary>
        public static event SystemDisplayFilterWindowChangedEventHandler OnSystemDisplayFilterWindowChanged;
        /// <summary>
        /// iProfile Section string
        /// </summary>
        private readonly static string DisplaySection = "Display";
        /// <summary>
        /// 双位面格式：默认方式【主数据在上边】；
        /// </summary>
        static byte _doubleDisplayFormat = 0;

        /// <summary>
        /// Temperature unit id read from the Display section at load, used once to look up
        /// systemTemperatureUnit.
        /// </summary>
        static int _unitId;
        /// <summary>
        /// 系统用户界面温度单位；
        /// </summary>
        static TemperatureUnit systemTemperatureUnit = TemperatureUnit.C;
        /// <summary>
        /// 电压值显示的有效位数；
        /// </summary>
        static int _systemDisplayDigits = 7;
        /// <summary>
        /// 温度值显示的有效位数，为1时，只显示一个十进制；
        /// </summary>
        static int _systemTempDisplayDigits = 7;

        /// <summary>
        /// 积分时间；
        /// </summary>
        static int _nplc;
        /// <summary>
        /// 滤波窗口；
        /// </summary>
        static int _filterWindow;
        /// <summary>
        /// 双位面格式：
        /// <para>默认方式【主数据在上边】[0;temperature;volatge]</para>
        /// <para>交换方式【主数据在下边】[1;voltage;temperature]</para>
        /// </summary>
        public static byte DoubleDisplayFormat
        {
            get
            {
                return _doubleDisplayFormat;
            }
            set
            {
                // Only 0 (main value on top) and 1 (swapped) are stored; any other byte is ignored
                // without error.
                if (_doubleDisplayFormat != value &&
                    value >= 0 && value <= 1)
                {
                    _doubleDisplayFormat = value;
                    Profile.SetValue(DisplaySection, "DoubleDisplayFormat", value);
                }
            }
        }

        /// <summary>
        /// 温度值输入与显示的小数位数
        /// </summary>
        static readonly NumberFormatting _numberFormatting = new NumberFormatting(4);
        /// <summary>
        /// 温度值输入与显示的数值格式
        /// </summary>
        public static NumberFormatting NumberFormatting
        {
            // Returns one shared instance built with 4 decimal places, so a change made through it
            // is seen by every caller.
            get { return _numberFormatting; }
        }

        /// <summary>
        /// 系统用户界面温度单位
        /// </summary>
        public static TemperatureUnit SystemTemperatureUnit
        {
            get
            {
                return systemTemperatureUnit;
            }
            set
            {
                // Null is ignored; a different unit is persisted by its Id, which is what the
                // loader looks up on the next start.
                if (value != null &&
                    systemTemperatureUnit != value)
                {
                    systemTemperatureUnit = value;
                    Profile.SetValue(DisplaySection, "TemperatureUnit", systemTemperatureUnit.Id);
                    // The event fires after the profile write, so a handler that reads
                    // SystemTemperatureUnit sees the new unit.
                    if (OnSystemTemperatureUnitChanged != null)
                        OnSystemTemperatureUnitChanged(systemTemperatureUnit);
                }
            }
        }
        /// <summary>
        /// 电压值显示的有效位数；
        /// </summary>
        public static int SystemDisplayDigits
        {
            get
            {
                return _systemDisplayDigits;
            }
            set
            {
                // Only 6 to 9 digits are accepted; 5 or 10 are dropped silently. There is no
                // change check, so assigning the current value rewrites the profile and raises the
                // event again.
                if (value >= 6 && value <= 9)
                {
                    _systemDisplayDigits = value;
                    Profile.SetValue(DisplaySection, "Digits", value);
                    // The event carries both digit counts, so handlers get the voltage and the
                    // temperature setting together.
                    if (OnSystemDisplayDigitsChanged != null)
                        OnSystemDisplayDigitsChanged(_systemDisplayDigits, _systemTempDisplayDigits);
                }
            }
        }
        /// <summary>
        /// 温度值显示的有效位数；
        /// </summary>
        public static int SystemTempDisplayDigits
        {
            get
            {
                return _systemTempDisplayDigits;
            }
            set
            {
                // Same 6..9 range as the voltage digits; the load default is 7.
                if (value >= 6 && value <= 9)
                {
                    _systemTempDisplayDigits = value;
                    Profile.SetValue(DisplaySection, "TempDigits", value);
                    if (OnSystemDisplayDigitsChanged != null)
                    {
                        // Raises the same event as SystemDisplayDigits, with the voltage digits
                        // first and the temperature digits second.
                        OnSystemDisplayDigitsChanged(_systemDisplayDigits, _systemTempDisplayDigits);
                    }
                }
            }
        }
        /// <summary>
        /// 积分时间；
        /// </summary>
        public static int Nplc
        {
            get
            {
                return _nplc;
            }
            set
            {
                // No range check: any changed integer is persisted and announced; the load default
                // is 1000.
                if (_nplc != value)
                {
                    _nplc = value;
                    Profile.SetValue(DisplaySection, "Nplc", value);
                    if (OnSystemDisplayNPLCChanged != null)
                        OnSystemDisplayNPLCChanged(_nplc);
                }
            }
        }
        /// <summary>
        /// 滤波窗口；
        /// </summary>
        public static int FilterWindow
        {
            get
            {
                return _filterWindow;
            }
            set
            {
                // No range check: any changed integer is persisted and announced; the load default
                // is 10.
                if (_filterWindow != value)
                {
                    _filterWindow = value;
                    Profile.SetValue(DisplaySection, "FilterWindow", value);
                    if (OnSystemDisplayFilterWindowChanged != null)
                        OnSystemDisplayFilterWindowChanged(_filterWindow);
                }
            }
        }
        #endregion

        #region Sensor传感器显示设置显示设置
        /// <summary>
        /// iProfile Section string
        /// </summary>
        private readonly static string SensorSection = "Sensor";
        /// <summary>
        /// RTD -- "名称/范围/编号"
        /// </summary>
        static SensorDisplay _rtdDisplay = SensorDisplay.Name;
        /// <summary>
        /// SPRT -- "名称/范围"
        /// </summary>
        static SensorDisplay _sprtDisplay = SensorDisplay.Name;
        /// <summary>
        /// CVD -- "名称/范围"
        /// </summary>
        static SensorDisplay _cvdDisplay = SensorDisplay.Name;
        /// <summary>
        /// Thermistor -- "名称/范围"
        /// </summary>
        static SensorDisplay _thermistorDisplay = SensorDisplay.Name;
        /// <summary>
        /// Smart -- "名称/范围/编号"
        /// </summary>
        static SensorDisplay _smartDisplay = SensorDisplay.Name;
        /// <summary>
        /// TC -- "名称/范围"
        /// </summary>
        static SensorDisplay _tcDisplay = SensorDisplay.Name;
        /// <summary>
        /// RTD -- "名称/范围/编号"
        /// </summary>
        public static SensorDisplay RTDDisplay
        {
            get
            {
                return _rtdDisplay;
            }
            set
            {
                if (_rtdDisplay != value)
                {
                    _rtdDisplay = value;
                    // Stored as its integer value, which the loader casts back to SensorDisplay.
                    Profile.SetValue(SensorSection, "RtdDisplay", (int)_rtdDisplay);
                }
            }
        }
        /// <summary>
        /// SPRT -- "名称/范围"
        /// </summary>
        static public SensorDisplay SPRTDisplay
        {
            get
            {
                return _sprtDisplay;
            }
            set
            {
                if (_sprtDisplay != value)
                {
                    _sprtDisplay = value;
                    Profile.SetValue(SensorSection, "SprtDisplay", (int)_sprtDisplay);
                }
            }
        }
        /// <summary>
        /// CVD -- "名称/范围"
        /// </summary>
        static public SensorDisplay CVDDisplay
        {
            get
            {
                return _cvdDisplay;
            }
            set
            {
                if (_cvdDisplay != value)
                {
                    _cvdDisplay = value;
                    Profile.SetValue(SensorSection, "CvdDisplay", (int)_cvdDisplay);
                }
            }
        }
        /// <summary>
        /// Thermistor -- "名称/范围"
        /// </summary>
        static public SensorDisplay ThermistroDisplay
        {
            get
            {
                return _thermistorDisplay;
            }
            set
            {
                if (_thermistorDisplay != value)
                {
                    _thermistorDisplay = value;
                    Profile.SetValue(SensorSection, "ThermistroDisplay", (int)_thermistorDisplay);
                }
            }
        }
        /// <summary>
        /// Smart -- "名称/范围/编号"
        /// </summary>
        static public SensorDisplay SmartDisplay
        {
            get
            {
                return _smartDisplay;
            }
            set
            {
                if (_smartDisplay != value)
                {
                    _smartDisplay = value;
                    Profile.SetValue(SensorSection, "SmartDisplay", (int)_smartDisplay);
                }
            }
        }
        /// <summary>
        /// TC -- "名称/范围"
        /// </summary>
        static public SensorDisplay TCDisplay
        {
            get
            {
                return _tcDisplay;
            }
            set
            {
                if (_tcDisplay != value)
                {
                    _tcDisplay = value;
                    Profile.SetValue(SensorSection, "TCDisplay", (int)_tcDisplay);
                }
            }
        }
        #endregion
        #endregion
    }
}
