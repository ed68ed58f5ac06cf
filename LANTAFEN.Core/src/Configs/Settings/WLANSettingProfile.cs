/*
 * Keeps two WLAN preferences, whether WLAN is on and the last access point name, in static fields
 * that mirror the WLAN section of a config file under the startup path. The static constructor
 * reads both keys once, after which reads come from the fields and never touch the file. Each
 * setter writes to the file only when the value differs from the cached one. FactoryRestore
 * deletes both keys from the file.
 */
using SelreFen.OS;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;

namespace LANTAFEN.Core.Configs.Settings
{
    /// <summary>
    /// WLAN設定檔
    /// </summary>
    public class WLANSettingProfile
    {
        #region 檔案區域
        // 宣告iProfile
        private static iProfile _profile = null;
        // 屬性區域
        private static readonly string Section = "WLAN";

        /// <summary>
        /// 設定檔
        /// </summary>
        private static iProfile Profile
        {
            get
            {
                // The profile object is created on first use and then reused, so every read and
                // write goes through one instance.
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\Profiles\\Config\\WLAN.Config", Utility.StartupPath));
                }

                return _profile;
            }
        }
        #endregion

        private static bool _IsOpened = false;
        /// <summary>
        /// WLAN是否啟用
        /// </summary>
        public static bool IsOpened
        {
            get { return _IsOpened; }
            set
            {
                // Setting the same value again, such as true while already true, skips the file
                // write.
                if (_IsOpened != value)
                {
                    _IsOpened = value;
                    Profile.SetValue(Section, "IsOpened", value);
                }
            }
        }

        private static string _Last = "";
        /// <summary>
        /// 上次使用的WIFI名称
        /// </summary>
        public static string Last
        {
            get { return _Last; }
            set
            {
                if (_Last != value)
                {
                    // Null or empty names are ignored, so this setter cannot clear the stored
                    // name.
                    if (!string.IsNullOrEmpty(value))
                    {
                        _Last = value;
                        Profile.SetValue(Section, "LastUsedAccessPoint", value);
                    }
                }
            }
        }



        /// <summary>
        /// 靜態建構式
        /// </summary>
        static WLANSettingProfile()
        {
            // In the designer nothing is loaded and the defaults false and "" stay.
            if (!Utility.IsDesignTime)
            {
                try
                {
                    // bool.Parse throws on text other than True or False. The empty catch then
                    // keeps the defaults, and _Last is not loaded either because its line is
                    // skipped.
                    _IsOpened = bool.Parse(Profile.GetValue(Section, "IsOpened", "False"));
                    _Last = Profile.GetValue(Section, "LastUsedAccessPoint", "");
                }
                catch { }
            }
        }

        /// <summary>
        /// 恢復原廠預設值
        /// </summary>
        public static void FactoryRestore(Roles role)
        {
            try
            {
                // With the keys gone, the next load falls back to the defaults "False" and "".
                Profile.DeleteKey(Section, "IsOpened");
                Profile.DeleteKey(Section, "LastUsedAccessPoint");
            }
            catch { }
        }
    }
}
