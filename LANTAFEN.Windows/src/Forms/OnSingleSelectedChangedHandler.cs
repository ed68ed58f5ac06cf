namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Raised on each tap of an item: the tapped one and the one selected before (or null).
    /// </summary>
    public delegate void OnSingleSelectedChangedHandler(ucGridView sender, GVItem selItem, GVItem prevItem);
}
