/*
 * Looks up localized strings from the application's resources, using the language named by
 * General/CurrentLanguage in the LANTAFEN.Host profile and falling back to en-US. A null or empty
 * name returns an empty string without the profile being read.
 */
using System;
using System.Globalization;
using System.Text;
using SelreFen.IO.Profile;
namespace App.Updater
{
    public class Resources
    {
        private static CultureInfo culture = null;
        public static string GetString(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                iProfile pro = new iProfile(string.Format(@"{0}\Profiles\LANTAFEN.Host", Program.updateInfo.ApplicationStartup));
                string cult = pro.GetValue("General", "CurrentLanguage", "en-US");
                // The culture is built once and cached in the static field, so later changes to
                // the profile have no effect even though the profile is read on every call. An
                // invalid name is logged, the field stays null, the lookup uses the current UI
                // culture, and the next call tries again.
                if (culture == null && !String.IsNullOrEmpty(cult))
                {
                    try
                    {
                        culture = new System.Globalization.CultureInfo(cult);
                    }
                    catch (Exception e)
                    {
                        Log.WriteLine("Resources", string.Format("Get CultureInfo error:{0}", e.Message));
                    }
                }
                string res = name;
                if (culture != null)
                    res = global::App.Updater.Properties.Resources.ResourceManager.GetString(name, culture);
                else
                    res = global::App.Updater.Properties.Resources.ResourceManager.GetString(name);
                return res;
            }
            else return string.Empty;
        }
    }
}
