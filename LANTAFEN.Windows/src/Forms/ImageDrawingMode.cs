namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// How ucPictureBox draws its image: as is, with the colour of its top-left pixel
    /// transparent, or with KeyColor transparent.
    /// </summary>
    public enum ImageDrawingMode
    {
        Normal,
        DefaultKeyColor,
        SetKeyColor
    }
}
