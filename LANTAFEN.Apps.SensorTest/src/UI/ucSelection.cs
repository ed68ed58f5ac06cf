/*
 * Draws a selection tile: a bordered box with a channel caption across the top. When the tile is
 * in use, a detail area below the caption shows one or two channel texts, each on its own
 * background colour, or an add image wherever a text is empty. The property setters only store
 * values, so the owner must set them and then trigger a repaint. Painting is done into an
 * offscreen bitmap that is copied to the screen in one call.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using LANTAFEN.Windows;
using LANTAFEN.Windows.Forms;
using LANTAFEN.Windows.Drawing;
using LANTAFEN.Resources;


namespace LANTAFEN.Apps.SensorTest.UI
{
    public partial class ucSelection : ucUserControl
    {
        public ucSelection()
        {
            InitializeComponent();

            // The font and the add image are loaded only at run time, so in the designer AddImage
            // stays null and empty detail areas are left blank.
            if (!IsDesignMode)
            {
                // Font
                this.Font = new System.Drawing.Font("Lucida Sans Unicode", 18, FontStyle.Bold);

                _addImg = ImagesManager.NewAdd;
            }
        }


        private object _bindingObject = null;
        public object BindingObject
        {
            get { return _bindingObject; }
            set { _bindingObject = value; }
        }

        private string _channelDescription = string.Empty;
        public string ChannelDescription { get { return _channelDescription; } set { _channelDescription = value; } }

        private bool _isShowCHB = false;
        public bool IsShowCHB { get { return _isShowCHB; } set { _isShowCHB = value; } }

        private string _chaDetail = string.Empty;
        public string ChaDetail { get { return _chaDetail; } set { _chaDetail = value; } }

        private string _chbDetail = string.Empty;
        public string ChbDetail { get { return _chbDetail; } set { _chbDetail = value; } }

        private Color _detailABackClr = Color.Empty;
        public Color DetailABackClr { get { return _detailABackClr; } set { _detailABackClr = value; } }
        /// <summary>
        /// Returning false stops the designer from ever writing these colours into form code.
        /// </summary>
        private bool ShouldSerializeDetailABackClr() { return false; }

        private Color _detailBBackClr = Color.Empty;
        public Color DetailBBackClr { get { return _detailBBackClr; } set { _detailBBackClr = value; } }
        private bool ShouldSerializeDetailBBackClr() { return false; }

        private bool _isFontAutoAdjustment = true;
        public bool IsFontAutoAdjustment { get { return _isFontAutoAdjustment; } set { _isFontAutoAdjustment = value; } }
        /// <summary>
        /// The designer writes this value only when it has been changed from its default of true.
        /// </summary>
        private bool ShouldSerializeIsFontAutoAdjustment() { return !_isFontAutoAdjustment; }

        private Alignment _detailAlignment = Alignment.MiddleCenter;
        public Alignment DetailAlignment { get { return _detailAlignment; } set { _detailAlignment = value; } }
        /// <summary>
        /// The designer writes the alignment only when it differs from MiddleCenter.
        /// </summary>
        private bool ShouldSerializeDetailAlignment() { return _detailAlignment != Alignment.MiddleCenter; }

        private Image _addImg = null;
        private Image AddImage { get { return _addImg; } set { _addImg = value; } }

        private bool _isInUse = false;
        public bool IsInUse { get { return _isInUse; } set { _isInUse = value; } }

        #region Drawing

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is composed on a bitmap the size of the control and copied once at the
            // end, so the screen never shows a half-drawn tile.
            Bitmap bm = new Bitmap(this.Width, this.Height);
            Graphics gh = Graphics.FromImage(bm);

            gh.Clear(this.BackColor);

            Pen p = new Pen(this.BorderColor, 2);
            GraphicsHelper.DrawRectangle(gh, p, new Rectangle(5, 5, this.Width - 10, this.Height - 10));
            p.Dispose();
            // The caption strip is 45 pixels high inside the 5-pixel inset. The detail areas start
            // below it at y = 50 and end 5 pixels above the bottom edge.
            Rectangle detailRect = new Rectangle(5, 5, this.Width - 10, 45);
            GraphicsHelper.DrawString(gh, ChannelDescription, this.Font, this.ForeColor, detailRect, Alignment.MiddleCenter, true);

            // When the tile is not in use, only the border and the caption are drawn.
            if (IsInUse)
            {
                if (IsShowCHB)
                {
                    // The area is split into two halves with a small gap. For Width 225, A covers
                    // x 5 to 110 (width 106), and B starts at 225 / 2 + 2 = 114 with the same
                    // width, ending at 219, 5 pixels inside the right edge.
                    Rectangle rectA = new Rectangle(5, 50, (this.Width - 12) / 2, this.Height - 50 - 5);
                    Rectangle rectB = new Rectangle(this.Width / 2 + 2, 50, (this.Width - 12) / 2, this.Height - 50 - 5);
                    // A non-empty text gets its background fill first so the string is drawn over
                    // it; an empty text shows the add image instead.
                    if (!string.IsNullOrEmpty(ChaDetail))
                    {
                        Brush brush = new SolidBrush(DetailABackClr);
                        gh.FillRectangle(brush, rectA);
                        GraphicsHelper.DrawString(gh, ChaDetail, this.Font, this.ForeColor, rectA, DetailAlignment, IsFontAutoAdjustment);
                        brush.Dispose();
                    }
                    else
                    {
                        if (AddImage != null)
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(gh, AddImage, rectA, Alignment.MiddleCenter);
                        }
                    }
                    if (!string.IsNullOrEmpty(ChbDetail))
                    {
                        Brush brush = new SolidBrush(DetailBBackClr);
                        gh.FillRectangle(brush, rectB);
                        GraphicsHelper.DrawString(gh, ChbDetail, this.Font, this.ForeColor, rectB, DetailAlignment, IsFontAutoAdjustment);
                        brush.Dispose();
                    }
                    else
                    {
                        if (AddImage != null)
                        {
                            GraphicsHelper.DrawImageWithDefaultColorKey(gh, AddImage, rectB, Alignment.MiddleCenter);
                        }
                    }
                }
                else
                {
                    Rectangle rect = new Rectangle(5, 50, this.Width - 10, this.Height - 50 - 5);
                    if (!string.IsNullOrEmpty(ChaDetail))
                    {
                        Brush brush = new SolidBrush(DetailABackClr);
                        gh.FillRectangle(brush, rect);
                        GraphicsHelper.DrawString(gh, ChaDetail, this.Font, this.ForeColor, DetailABackClr, rect, DetailAlignment, IsFontAutoAdjustment);
                        brush.Dispose();
                    }
                    else
                    {
                        if (AddImage != null)
                        {
                            // In the single-area case the image is drawn at its native size and
                            // centred by hand. The colour reported by
                            // ImageHelper.BackgroundKeyColor is made transparent through a colour
                            // key.
                            ImageAttributes att = new ImageAttributes();
                            Color transparentColor = ImageHelper.BackgroundKeyColor(AddImage);
                            att.SetColorKey(transparentColor, transparentColor);

                            gh.DrawImage(AddImage, new Rectangle(rect.X + (rect.Width - AddImage.Width) / 2, rect.Y + (rect.Height - AddImage.Height) / 2, AddImage.Width, AddImage.Height),
                                        0, 0, AddImage.Width, AddImage.Height, GraphicsUnit.Pixel, att);
                        }
                    }
                }
            }

            // The graphics object and the bitmap are disposed only after the copy to the screen.
            e.Graphics.DrawImage(bm, 0, 0);
            gh.Dispose();
            bm.Dispose();
        }

        #endregion

    }
}
