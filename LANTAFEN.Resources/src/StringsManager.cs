/*
 * Looks up text resources by name in the assembly's own resource table, a supplied
 * ResourceManager, or a given culture. A null or empty name returns an empty string without a
 * lookup.
 */
#region Using Directives

using System.Globalization;
using System.Resources;
using LANTAFEN.Resources.Properties;

#endregion

namespace LANTAFEN.Resources
{
    #region StringsManager

    public class StringsManager
    {
        #region Methods

        public static string GetString(string name)
        {
            return !string.IsNullOrEmpty(name) ? Resources.Properties.Resources.ResourceManager.GetString(name) : string.Empty;
        }

        public static string GetString(ResourceManager manager, string name)
        {
            // A null manager also gives an empty string, so callers need no null check.
            return manager != null && !string.IsNullOrEmpty(name) ? manager.GetString(name) : string.Empty;
        }

        public static string GetString(string name, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(name) ? Resources.Properties.Resources.ResourceManager.GetString(name, culture) : string.Empty;
        }

        #endregion
    }

    #endregion
}
