namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Raised when a check box item is tapped: all checked items, in grid order.
    /// </summary>
    public delegate void OnMultiSelectedChangedHandler(ucGridView sender, GVItem[] selItems);
}
