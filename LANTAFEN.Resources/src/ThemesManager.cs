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
            // has something to render; at run time ThemeResourceManager supplies the dark theme.
            if (ThemeResourceManager.IsDesignTime && ThemeResourceManager.CurrentThemeResource == null) ThemeResourceManager.CurrentThemeResource = new DarkTheme();
        }

        #endregion


        #region Properties

        /// <summary>
        /// The dark theme until another theme is assigned.
        /// </summary>
        public static ThemeResource Theme { get { return ThemeResourceManager.CurrentThemeResource; } }

        #endregion
    }

    #endregion
}
