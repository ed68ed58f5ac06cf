namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Heads of a ucTabControl: sharing the width of the head strip (Normal), or of a fixed
    /// width, placed by HeadAlignment (Left).
    /// </summary>
    public enum TabControlStyle
    {
        Normal,
        Left
    }
}
