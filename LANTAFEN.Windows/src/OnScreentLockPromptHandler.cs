namespace LANTAFEN.Windows
{
    /// <summary>
    /// Shows the prompt when a locked control is touched while the screen is locked.
    /// </summary>
    public delegate void OnScreentLockPromptHandler();
}
