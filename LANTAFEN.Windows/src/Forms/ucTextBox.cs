using System;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Text field of the touch screen; the keypads edit it. A tap selects the whole text, so the
    /// next key replaces it; any change of Text ends the selection.
    /// </summary>
    public class ucTextBox : ucBaseControl
    {
        public ucTextBox()
        {
            BackColor = ThemesManager.Theme.WorkspaceBackClr;
            ForeColor = ThemesManager.Theme.HighlightTextClr;
            Font = new Font("Lucida Sans Unicode", 20f, FontStyle.Bold);
        }

        private int maxLength = 32767;
        public int MaxLength
        {
            get { return maxLength; }
            set { maxLength = value; }
        }

        /// <summary>
        /// Where input goes; -1 is the end of the text.
        /// </summary>
        public int InputIndex { get; set; }

        private bool textSelected;
        public bool TextSelected
        {
            get { return textSelected; }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                textSelected = false;
                base.Text = value;
                Invalidate();
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked)
            {
                textSelected = true;
                Invalidate();
                base.OnTap(e);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Bitmap buffer = new Bitmap(Width, Height))
            {
                using (Graphics g = Graphics.FromImage(buffer))
                {
                    g.Clear(BackColor);
                    Rectangle textRect = new Rectangle(6, 2, Width - 12, Height - 4);
                    if (textSelected && !string.IsNullOrEmpty(Text))
                    {
                        Size size = TextRenderer.MeasureText(Text, Font);
                        using (Brush selection = new SolidBrush(ThemesManager.Theme.FocusedBackClr))
                            g.FillRectangle(selection, textRect.Left, (Height - size.Height) / 2, Math.Min(size.Width, textRect.Width), size.Height);
                    }
                    GraphicsHelper.DrawString(g, Text, Font, Enabled ? ForeColor : ThemesManager.Theme.DisabledTextClr, textRect, Alignment.MiddleLeft);
                    using (Pen pen = new Pen(Focused ? ThemesManager.Theme.FocusedBorderClr : ThemesManager.Theme.ButtonBorderClr, 2))
                        GraphicsHelper.DrawRectangle(g, pen, ClientRectangle);
                }
                e.Graphics.DrawImage(buffer, 0, 0);
            }
        }
    }
}
