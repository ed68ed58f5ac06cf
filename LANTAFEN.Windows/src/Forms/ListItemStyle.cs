namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Custom comes last, after the built-in Next, Check and Radio markers.
    /// </summary>
    public enum ListItemStyle
    {
        None,
        Next,
        Check,
        Radio,
        Custom,

        // Looks of a ucListBox row
        FlatBothSide,
        LargeText,
        Style4,

        // Items with no tail marker
        SmallText,
        Normal,
        BackImageFixedUp
    }
}
