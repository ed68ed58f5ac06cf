#region Using Directives

using LANTAFEN.Resources.Themes;

#endregion

namespace LANTAFEN.Resources
{
    #region ThemesManager

    public class ThemesManager
    {
        #region Constructors

        static ThemesManager()
        {
            // Fills in a dark theme only at design time when no theme is set yet, so the designer
            // has something to render; at run time a missing theme stays null.
            if (ThemeResourceManager.IsDesignTime && ThemeResourceManager.CurrentThemeResource == null) ThemeResourceManager.CurrentThemeResource = new DarkTheme();
        }

        #endregion


        #region Properties

        /// <summary>
        /// May return null if no theme was assigned.
        /// </summary>
        public static ThemeResource Theme { get { return ThemeResourceManager.CurrentThemeResource; } }

        #endregion
    }

    #endregion
}
