namespace LANTAFEN.Resources.Themes
{
  using System.Drawing;

  /// <summary>
  /// Light text on dark grey, blue for active and focused parts, green for stable values and red
  /// for errors.
  /// </summary>
  public class DarkTheme : ThemeResource
  {
    public DarkTheme()
    {
      Color back = Color.FromArgb(30, 30, 30);
      Color panel = Color.FromArgb(45, 45, 48);
      Color text = Color.FromArgb(220, 220, 220);
      Color line = Color.FromArgb(80, 80, 80);
      Color blue = Color.FromArgb(0, 122, 204);
      Color lightBlue = Color.FromArgb(0, 150, 255);
      Color green = Color.FromArgb(0, 176, 80);

      BackColor = back;
      AccentColor = blue;
      WorkspaceBackClr = Color.FromArgb(24, 24, 24);
      DiaglogBackClr = panel;
      ListBackClr = back;
      ListComboItemOptionsBackColor = Color.FromArgb(60, 60, 60);
      LineClr = line;
      LightLineClr = Color.FromArgb(130, 130, 130);

      InfoTextClr = text;
      DisabledTextClr = Color.FromArgb(110, 110, 110);
      HighlightTextClr = Color.White;
      ActivedTextClr = Color.White;
      FocusedTextClr = Color.White;
      StabledTextClr = green;
      ErrorTextClr = Color.FromArgb(232, 17, 35);

      FocusedBackClr = blue;
      FocusedBorderClr = lightBlue;
      ActiveButtonColor = lightBlue;
      ButtonBackClr = Color.FromArgb(60, 60, 60);
      ButtonBorderClr = Color.FromArgb(90, 90, 90);
      ButtonActivedBackClr = blue;
      ButtonActivedBorderClr = lightBlue;
      ButtonUnTransTextClr = Color.White;
      ButtonFocusColor = blue;
      RadioButtonFocusedClr = lightBlue;

      TabControlBackClr = panel;
      TabControlForeClr = Color.FromArgb(200, 200, 200);
      TabControlFocusedBackClr = blue;
      TabControlFocusedForeClr = Color.White;
      TabControlSeparateLineClr = line;

      MenuBackClr = panel;
      MenuActiveBackClr = blue;
      MenuItemTextClr = text;
      MenuSeparateLineClr = line;

      KeyPadBackColor = Color.FromArgb(20, 20, 20);
      KeyPadTextBackColor = Color.FromArgb(96, 96, 96);
      KeyPadTextColor = Color.White;
      NumericKeyPadBackClr = Color.FromArgb(20, 20, 20);

      TableBackClr = back;
      TableForeClr = text;
      TableBorderClr = line;
      TableHeadBorderClr = Color.FromArgb(100, 100, 100);
      TableDefaultBordersClr = line;
      TableRowSingleBackClr = back;
      TableRowDulBackClr = Color.FromArgb(40, 40, 40);
      TableCellDafaultForeClr = text;
      TableCellDafaultBackClr = back;
      TableCellDefaultBorderClr = line;
      TableCellActivedForeClr = Color.White;
      TableCellActivedBackClr = blue;
      TableCellStableForeClr = green;

      LogChartGridClr = Color.FromArgb(70, 70, 70);
      ErrorGraphAxisClr = Color.FromArgb(160, 160, 160);
      ErrorGraphGridClr = Color.FromArgb(70, 70, 70);
      ErrorGraphUpCurveClr = Color.FromArgb(255, 140, 0);
      ErrorGraphDwonCurveClr = Color.FromArgb(0, 176, 240);

      ucOffsetBackclr = panel;
      ucOffsetForeclr = Color.White;
      UpDownLabelTextColor = text;
      ActiveUpDownLabelTextColor = Color.White;
      SBColor = Color.FromArgb(50, 50, 50);
      SBThumbColor = Color.FromArgb(120, 120, 120);
      ProgressBarForeClr = green;

      PVMediumFont = new Font("Arial", 36, FontStyle.Bold);
      PVSmallFont = new Font("Arial", 28, FontStyle.Bold);
      PVVerySmallFont = new Font("Arial", 14, FontStyle.Bold);
    }
  }
}
