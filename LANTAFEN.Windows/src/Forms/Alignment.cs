namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Position of text or an image in a rectangle: one bit per cell of a 3 x 3 grid (rows of
    /// 1, 16, 256; see AlignmentHelper). The other names are the cells the callers mean by them;
    /// TopStretch fills the rectangle.
    /// </summary>
    public enum Alignment
    {
        TopLeft = 1,
        TopCenter = 2,
        TopRight = 4,
        MiddleLeft = 16,
        MiddleCenter = 32,
        MiddleRight = 64,
        BottomLeft = 256,
        BottomCenter = 512,
        BottomRight = 1024,

        Left = MiddleLeft,
        LEFT = MiddleLeft,
        Near = MiddleLeft,
        BeginCenter = MiddleLeft,
        CenterV = MiddleLeft,
        Center = MiddleCenter,
        Middle = MiddleCenter,
        TopStretch = 2048,
    }
}
