namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Chooses an index button's look: none, a check mark, or a custom style.
    /// </summary>
    public enum IndexButtonStyle
    {
        None,
        Check,
        Custom,

        // Names the application's forms use for toggling buttons.
        CheckBox = Check,
        CheckButton = Check,
        Delete = Check,
        DepressOnly = Check
    }
}
