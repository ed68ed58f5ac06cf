/*
 * Provides a borderless, black, 1280×800 base form that paints itself from a cached bitmap and
 * owns its font. The constructor runs the virtual Initialize, which sets placement and appearance
 * between the hidden SuspendLayout and ResumeLayout pair. Those two send WM_SETREDRAW to switch
 * window redrawing off and on instead of suspending layout. OnPaint copies the Background bitmap,
 * which is built on first use from Image or from the back color plus an optional theme border.
 * Dispose releases that bitmap, the image and, outside design mode, the font.
 */
namespace LANTAFEN.Windows.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LANTAFEN.Resources;
    using LANTAFEN.Windows.Drawing;
    using SelreFen.OS;

    /// <summary>
    /// 一般业务窗口
    /// </summary>
    public class ucForm : Form
    {
        /// <summary>
        /// Read once per type, so every instance takes the same branch in Dispose, the redraw pair
        /// and the Font setter.
        /// </summary>
        protected static readonly bool IsDesignMode = Utility.IsDesignTime;

        public ucForm()
        {
            // Initialize is virtual and runs from the base constructor, so an override executes
            // before the derived constructor's body.
            this.Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Exceptions from releasing resources are swallowed, and the finally block still
                // runs base.Dispose in every case.
                if (disposing)
                {
                    if (background != null)
                    {
                        background.Dispose();
                        background = null;
                    }

                    if (image != null)
                    {
                        image.Dispose();
                        image = null;
                    }

                    // In design mode the font is left alive, matching the Font setter, which never
                    // disposes it there.
                    if (!IsDesignMode)
                    {
                        if (font != null)
                        {
                            font.Dispose();
                            font = null;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Declared with new, so it only runs when called through a ucForm-typed reference; calls
        /// through Form or Control reach the inherited layout method. Reading Handle creates the
        /// window if it does not exist yet.
        /// </summary>
        public new void SuspendLayout()
        {
            if (!IsDesignMode)
            {
                Native.SendMessage(this.Handle, WM.SETREDRAW, IntPtr.Zero, IntPtr.Zero);
            }
        }

        public new void ResumeLayout()
        {
            ResumeLayout(true);
        }

        public new void ResumeLayout(bool performLayout)
        {
            if (!IsDesignMode)
            {
                // A wParam of 1 turns redrawing back on; a caller passing false must repaint
                // itself, since nothing is invalidated in that case.
                Native.SendMessage(this.Handle, WM.SETREDRAW, new IntPtr(1), IntPtr.Zero);

                if (performLayout)
                {
                    // Invalidates the form and its children to force an immediate repaint after
                    // redrawing is re-enabled.
                    this.Refresh();
                }
            }
        }

        protected virtual void Initialize()
        {
            // Full-screen at the top left, as Windows CE places forms; set before SuspendLayout
            // makes the window (Mono would cascade it).
            this.StartPosition = FormStartPosition.Manual;
            this.SuspendLayout();
            // 
            // ucForm
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ucForm";
            // Re-enables redraw without a Refresh, because the form is not shown yet.
            this.ResumeLayout(false);
        }

        private bool _border;
        public bool Border
        {
            get { return _border; }
            set { _border = value; }
        }

        bool ShouldSerializeBorder()
        {
            return _border;
        }

        Image image;
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        Bitmap background;
        public Image Background
        {
            // Built lazily and cached: later changes to size, Image, Border or BackColor do not
            // rebuild it until Dispose clears it.
            get
            {
                if (background == null)
                {
                    background = new Bitmap(this.Width, this.Height);
                    
                    if (image != null)
                    {
                        Graphics graphics = Graphics.FromImage(background);
                        // Drawn at the origin without scaling, and the rest of the bitmap is not
                        // filled with BackColor.
                        graphics.DrawImage(image, 0, 0);
                        graphics.Dispose();
                    }
                    else
                    {
                        Graphics graphics = Graphics.FromImage(background);
                        graphics.Clear(this.BackColor);
                        // The border only applies when no Image is set; the pen is 2 pixels wide
                        // in the theme line color.
                        if (Border)
                        {
                            GraphicsHelper.DrawRectangle(graphics, new Pen(ThemesManager.Theme.LineClr, 2), this.ClientRectangle);
                        }
                        graphics.Dispose();
                    }
                }

                return background;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Background != null)
            {
                e.Graphics.DrawImage(Background, 0, 0, new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);
            }
            else
            {
                Pen pen = new Pen(ThemesManager.Theme.LineClr);
                e.Graphics.DrawRectangle(pen, this.ClientRectangle);
                pen.Dispose();
            }
        }
        private Font font = new Font("Lucida Sans Unicode", 12, FontStyle.Bold);
        public override Font Font
        {
            get
            {
                return font;
            }
            set
            {
                // At run time, replacing the font disposes the previous one, so a Font handed to
                // the form belongs to it afterwards; assigning the same instance does nothing.
                if (!IsDesignMode)
                {
                    if (font != value)
                    {
                        Font tmp = font;
                        font = value;
                        if (tmp != null)
                        {
                            tmp.Dispose();
                            tmp = null;
                        }
                    }
                }
                else
                {
                    font = value;
                }
            }
        }
        /// <summary>
        /// Left empty because OnPaint covers the client area itself, so no separate erase happens
        /// first.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
