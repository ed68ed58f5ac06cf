namespace LANTAFEN.Windows
{
    /// <summary>
    /// Gets the new lock state, before ScreenLocker.Locked changes.
    /// </summary>
    public delegate void OnScreenLockChangedEventHandler(bool locked);
}
