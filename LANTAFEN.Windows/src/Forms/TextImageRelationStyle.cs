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
        TextBeforeImage = 8,

        // Names the application's forms use: the image under the text, or before it.
        Default = Overlay,
        WithPicture = Overlay,
        Horizontal = ImageBeforeText,
        Flow = ImageBeforeText
    }
}
