using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace SelreFen.OS
{
    public static class Utility
    {
        /// <summary>
        /// Folder of the running program, without a trailing separator.
        /// </summary>
        public static string StartupPath
        {
            get
            {
                Assembly entry = Assembly.GetEntryAssembly();
                string folder = entry != null
                    ? Path.GetDirectoryName(entry.Location)
                    : AppDomain.CurrentDomain.BaseDirectory;
                return folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }
        }

        /// <summary>
        /// True inside a forms designer.
        /// </summary>
        public static bool IsDesignTime
        {
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }
    }
}
