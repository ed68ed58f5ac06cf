namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Chooses an index button's look: none, a check mark, or a custom style.
    /// </summary>
    public enum IndexButtonStyle
    {
        None,
        Check,
        Custom
    }
}
