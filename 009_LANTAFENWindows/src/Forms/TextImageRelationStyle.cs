namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// The nonzero values are distinct bits; Overlay is zero, so it never tests true as a flag.
    /// </summary>
    public enum TextImageRelationStyle
    {
        Overlay = 0,
        ImageAboveText = 1,
        TextAboveImage = 2,
        ImageBeforeText = 4,
        TextBeforeImage = 8
    }
}
