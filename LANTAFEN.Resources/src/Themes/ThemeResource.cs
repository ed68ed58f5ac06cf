namespace LANTAFEN.Resources.Themes
{
  using System.Drawing;

  /// <summary>
  /// The colours and fonts of one theme. A theme sets them all in its constructor.
  /// </summary>
  public abstract class ThemeResource
  {
    public Color BackColor { get; protected set; }
    public Color AccentColor { get; protected set; }
    public Color WorkspaceBackClr { get; protected set; }
    public Color DiaglogBackClr { get; protected set; }
    public Color ListBackClr { get; protected set; }
    public Color ListComboItemOptionsBackColor { get; protected set; }
    public Color LineClr { get; protected set; }
    public Color LightLineClr { get; protected set; }

    public Color InfoTextClr { get; protected set; }
    public Color DisabledTextClr { get; protected set; }
    public Color HighlightTextClr { get; protected set; }
    public Color ActivedTextClr { get; protected set; }
    public Color FocusedTextClr { get; protected set; }
    public Color StabledTextClr { get; protected set; }
    public Color ErrorTextClr { get; protected set; }

    public Color FocusedBackClr { get; protected set; }
    public Color FocusedBorderClr { get; protected set; }
    public Color ActiveButtonColor { get; protected set; }
    public Color ButtonBackClr { get; protected set; }
    public Color ButtonBorderClr { get; protected set; }
    public Color ButtonActivedBackClr { get; protected set; }
    public Color ButtonActivedBorderClr { get; protected set; }
    public Color ButtonUnTransTextClr { get; protected set; }
    public Color ButtonFocusColor { get; protected set; }
    public Color RadioButtonFocusedClr { get; protected set; }

    public Color TabControlBackClr { get; protected set; }
    public Color TabControlForeClr { get; protected set; }
    public Color TabControlFocusedBackClr { get; protected set; }
    public Color TabControlFocusedForeClr { get; protected set; }
    public Color TabControlSeparateLineClr { get; protected set; }

    public Color MenuBackClr { get; protected set; }
    public Color MenuActiveBackClr { get; protected set; }
    public Color MenuItemTextClr { get; protected set; }
    public Color MenuSeparateLineClr { get; protected set; }

    public Color KeyPadBackColor { get; protected set; }
    public Color KeyPadTextBackColor { get; protected set; }
    public Color KeyPadTextColor { get; protected set; }
    public Color NumericKeyPadBackClr { get; protected set; }

    public Color TableBackClr { get; protected set; }
    public Color TableForeClr { get; protected set; }
    public Color TableBorderClr { get; protected set; }
    public Color TableHeadBorderClr { get; protected set; }
    public Color TableDefaultBordersClr { get; protected set; }
    public Color TableRowSingleBackClr { get; protected set; }
    public Color TableRowDulBackClr { get; protected set; }
    public Color TableCellDafaultForeClr { get; protected set; }
    public Color TableCellDafaultBackClr { get; protected set; }
    public Color TableCellDefaultBorderClr { get; protected set; }
    public Color TableCellActivedForeClr { get; protected set; }
    public Color TableCellActivedBackClr { get; protected set; }
    public Color TableCellStableForeClr { get; protected set; }

    public Color LogChartGridClr { get; protected set; }
    public Color ErrorGraphAxisClr { get; protected set; }
    public Color ErrorGraphGridClr { get; protected set; }
    public Color ErrorGraphUpCurveClr { get; protected set; }
    public Color ErrorGraphDwonCurveClr { get; protected set; }

    public Color ucOffsetBackclr { get; protected set; }
    public Color ucOffsetForeclr { get; protected set; }
    public Color UpDownLabelTextColor { get; protected set; }
    public Color ActiveUpDownLabelTextColor { get; protected set; }
    public Color SBColor { get; protected set; }
    public Color SBThumbColor { get; protected set; }
    public Color ProgressBarForeClr { get; protected set; }

    /// <summary>
    /// Fonts of a channel's process value: medium with two channels on screen, small with three,
    /// very small for the CJC value under it.
    /// </summary>
    public Font PVMediumFont { get; protected set; }
    public Font PVSmallFont { get; protected set; }
    public Font PVVerySmallFont { get; protected set; }
  }
}
