namespace LANTAFEN.Resources
{
  using System.Drawing;
  using LANTAFEN.Resources.Themes;

  /// <summary>
  /// Class ResourcesManager.
  /// </summary>
  public class ResourcesManager
  {
    /// <summary>
    /// Initializes static members of the <see cref="ResourcesManager"/> class.
    /// </summary>
    static ResourcesManager()
    {
      // Runs once before this class is first used; at design time it installs the dark theme, so
      // Theme has a value to return.
      if (ThemeResourceManager.IsDesignTime)
        ThemeResourceManager.CurrentThemeResource = new Themes.DarkTheme();
    }

    /// <summary>
    /// Theme.
    /// </summary>
    /// <value>The theme.</value>
    public static ThemeResource Theme
    {
      // Nothing is cached here, so each read returns whatever theme ThemeResourceManager holds at
      // that moment.
      get { return ThemeResourceManager.CurrentThemeResource; }
    }

    /// <summary>
    /// Images the specified name.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <returns>Image.</returns>
    internal static Image GetImage(string name)
    {
      return ThemeResourceManager.GetImage(name);
    }
  }
}
