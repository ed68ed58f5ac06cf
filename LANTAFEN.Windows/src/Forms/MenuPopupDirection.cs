namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Where a ucMenu shows its arrow: on top (Up, Downward, TopLeftToRight), on the right
    /// (Right, TopRightToLeft) or on the left (Left, TopLeftToRightHorizonal).
    /// </summary>
    public enum MenuPopupDirection
    {
        Up,
        Downward,
        Right,
        Left,
        TopLeftToRight,
        TopRightToLeft,
        TopLeftToRightHorizonal
    }
}
