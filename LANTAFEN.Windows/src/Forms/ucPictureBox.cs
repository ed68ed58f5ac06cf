/*
 * Paints an image into the control using a placement mode and a drawing mode, composing into an
 * off-screen bitmap that is copied to the screen once per paint. Each property setter repaints
 * only when its value actually changes. OnPaintBackground does nothing because OnPaint first fills
 * the whole bitmap with BackColor. Disposal drops the image reference without disposing the Image
 * itself.
 */
namespace LANTAFEN.Windows.Forms
{
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Windows.Forms;
    using LANTAFEN.Windows.Drawing;

    public class ucPictureBox : ucBaseControl
    {
        public ucPictureBox() { }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the reference is cleared; the assigned Image is not disposed by this
                // control.
                image = null;
            }

            base.Dispose(disposing);
        }

        private Image image;
        /// <summary>
        /// Display image
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            set
            {
                if (this.image != value)
                {
                    this.image = value;
                    // The comparison is by reference, so reassigning the same instance after
                    // editing its pixels does not repaint.
                    Refresh();
                }
            }
        }

        private PictureBoxSizeMode sizeMode;
        public PictureBoxSizeMode SizeMode
        {
            get { return this.sizeMode; }
            set
            {
                if (this.sizeMode != value)
                {
                    this.sizeMode = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeSizeMode()
        {
            return (this.SizeMode != PictureBoxSizeMode.Normal);
        }

        private ImageDrawingMode imageDrawingMode = ImageDrawingMode.DefaultKeyColor;
        public ImageDrawingMode ImageDrawingMode
        {
            get { return this.imageDrawingMode; }
            set
            {
                if (this.imageDrawingMode != value)
                {
                    this.imageDrawingMode = value;
                    Refresh();
                }
            }
        }

        private bool ShouldSerializeImageDrawingMode()
        {
            return (this.ImageDrawingMode != ImageDrawingMode.DefaultKeyColor);
        }

        private Color keyColor = Color.Empty;
        public Color KeyColor
        {
            get { return this.keyColor; }
            set
            {
                if (this.keyColor != value)
                {
                    this.keyColor = value;
                    Refresh();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap v_Bitmap = new Bitmap(base.Width, base.Height);

            Graphics graphics = Graphics.FromImage(v_Bitmap); // load bitmap from panel
            graphics.Clear(this.BackColor);

            // Draw the background of the picture box
            if (ucBaseControl.IsDesignMode)
            {
                // In design mode a dashed ForeColor outline marks the bounds, inset by one pixel
                // so the right and bottom edges stay inside the bitmap.
                Rectangle rec = new Rectangle(0, 0, base.Width - 1, base.Height - 1);
                Pen pen = new Pen(this.ForeColor);
                pen.DashStyle = DashStyle.Dash;
                graphics.DrawRectangle(pen, rec);
                pen.Dispose();
            }

            if (Image != null)
            {
                Rectangle destinationRectangle = Rectangle.Empty;
                Rectangle sourceRectangle = new Rectangle(0, 0, Image.Width, Image.Height);

                // Normal draws the image at native size from the top-left, clipped by the bitmap,
                // and StretchImage fills the client area. Any other mode, such as Zoom, is drawn
                // as Normal.
                switch (SizeMode)
                {
                    case PictureBoxSizeMode.Normal:
                        destinationRectangle = sourceRectangle;
                        break;
                    case PictureBoxSizeMode.StretchImage:
                        destinationRectangle = base.ClientRectangle;
                        break;
                    case PictureBoxSizeMode.CenterImage:
                        // Centring splits the leftover space in half: a 100×80 control with a
                        // 60×40 image gives (20,20). An image larger than the control gets
                        // negative offsets and is cropped about equally on both sides.
                        destinationRectangle = new Rectangle((base.Width - Image.Width) / 2,
                            (base.Height - Image.Height) / 2, Image.Width, Image.Height);
                        break;
                    default:
                        destinationRectangle = sourceRectangle;
                        break;
                }

                switch (this.ImageDrawingMode)
                {
                    case ImageDrawingMode.SetKeyColor:
                        ImageAttributes attributes1 = new ImageAttributes();
                        // Passing KeyColor as both the low and the high bound makes exactly that
                        // one colour transparent.
                        attributes1.SetColorKey(keyColor, this.KeyColor);
                        graphics.DrawImage(this.image, destinationRectangle, sourceRectangle.Left, 
                            sourceRectangle.Top, sourceRectangle.Width, sourceRectangle.Height, 
                            GraphicsUnit.Pixel, attributes1);  
                        break; 
                    case ImageDrawingMode.DefaultKeyColor:
                        GraphicsHelper.DrawImageWithDefaultColorKey(graphics, Image, destinationRectangle, sourceRectangle);
                        break;
                    case ImageDrawingMode.Normal:
                    default:
                        graphics.DrawImage(Image, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);
                        break;
                }
            }

            // Copies the finished frame, then releases the off-screen Graphics and bitmap.
            e.Graphics.DrawImage(v_Bitmap, 0, 0);
            graphics.Dispose();
            v_Bitmap.Dispose();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        { 
        }
    }
}
