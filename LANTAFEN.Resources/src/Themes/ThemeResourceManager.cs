namespace LANTAFEN.Resources.Themes
{
  using System.ComponentModel;
  using System.Drawing;

  /// <summary>
  /// Holds the theme in use and hands out the theme's images.
  /// </summary>
  public class ThemeResourceManager
  {
    private static ThemeResource currentThemeResource;

    /// <summary>
    /// The theme in use. Until one is set the dark theme is used, so the controls whose static
    /// fields read the theme load before the program's start has chosen one.
    /// </summary>
    public static ThemeResource CurrentThemeResource
    {
      get
      {
        if (currentThemeResource == null)
          currentThemeResource = new DarkTheme();
        return currentThemeResource;
      }
      set { currentThemeResource = value; }
    }

    /// <summary>
    /// True only while a forms designer hosts the controls.
    /// </summary>
    public static bool IsDesignTime
    {
      get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
    }

    /// <summary>
    /// No image art exists, so every name gives a new fully transparent placeholder (pixel (0,0),
    /// the colour key, is transparent too). The keyboards lay their keys out over their image, so
    /// theirs have the keyboard's size; every other image is an icon-sized square. A new bitmap
    /// per call, as a resource read gives, so a caller may dispose what it got.
    /// </summary>
    public static Image GetImage(string name)
    {
      Size size = new Size(48, 48);
      if (name.StartsWith("Control.Keyboard.NumericKeypad"))
        size = new Size(1080, 526);
      else if (name.StartsWith("Control.Keyboard.FullKeyboard"))
        size = new Size(1160, 480);

      Bitmap image = new Bitmap(size.Width, size.Height);
      using (Graphics g = Graphics.FromImage(image))
        g.Clear(Color.Transparent);
      return image;
    }
  }
}
