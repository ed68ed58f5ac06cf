/*
 * A popup menu that stacks one radio item per string with a separator line under each and sizes
 * itself to fit them. Every item shares the same Tag and tap handler, so the handler has to tell
 * items apart by its sender. Painting skips the menu when it is too short, draws the direction
 * arrow, fills the area inside the menu offsets with the back colour and rounded-corner images on
 * an off-screen bitmap, then outlines that area with a border.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Forms;

namespace LANTAFEN.Apps.SensorTest.UI.Settings
{
    public class ucAssignRefMenu : ucMenu
    {
        public int SelectIndex = 0;
        #region "數據矩陣"

        private Color OnActiveBorderClr = Color.FromArgb(63, 63, 63);
        private Color borderClr = Color.FromArgb(0, 32, 41);
        private Color titleBackClr = Color.FromArgb(0, 176, 80);
        private int borderWidth = 1;
        private int _arrowY = 0;
        #endregion "數據矩陣"
        #region "組件"
        private IContainer components = null;
        #endregion "組件"

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }
        /// <summary>
        /// Vertical position of the arrow when the menu pops up to the left or right.
        /// </summary>
        public int ArrowY { get { return _arrowY; } set { _arrowY = value; } }
        public ucAssignRefMenu(List<string> itemStr, int currentIndex, int tag, int width, int perItemHeight, EventHandler itemHandler)
        {
            InitializeComponent();
            SelectIndex = currentIndex;
            SuspendLayout();
            List<ucRadioItem> items = new List<ucRadioItem>();
            // Each row takes perItemHeight plus 2 pixels for its separator, starting 2 pixels
            // down; e.g. 3 items of height 50 place rows at 2, 54 and 106, end with top = 158 and
            // a menu height of 160.
            int top = 2;
            int left = 2;
            int index = 0;
            foreach (string str in itemStr)
            {
                ucRadioItem radio = new ucRadioItem();
                // Leaves a 2-pixel margin on both sides of each item.
                radio.Size = new System.Drawing.Size(width - left * 2, perItemHeight);
                radio.Location = new System.Drawing.Point(left, top);
                radio.Tag = tag;
                radio.Text = str;
                radio.Font = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
                radio.Tapped += itemHandler;
                radio.TextAlignment = Alignment.LEFT;
                radio.Border = false;
                radio.Parent = this;
                items.Add(radio);

                ucMenuSeparateLine separateLine = new ucMenuSeparateLine();
                separateLine.Location = new System.Drawing.Point(left, top + perItemHeight);
                separateLine.Size = new System.Drawing.Size(width - left * 2, 2);
                separateLine.Parent = this;
                separateLine.ForeColor = this.borderClr;

                top += perItemHeight + 2;
                index++;
            }
            Size = new System.Drawing.Size(width, top + 2);
            // An index outside the list, such as -1, leaves every item unchecked.
            if(currentIndex >= 0 && currentIndex < items.Count)
                items[currentIndex].Checked = true;
            ResumeLayout(false);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Without this check the off-screen bitmap would get a zero or negative height, which
            // the Bitmap constructor rejects.
            if (Height <= (_MenuTopOffset + _MenuBottomOffset))
                return;
            DrawArrow(e);
            Bitmap bmp = new Bitmap(Width - _MenuRightOffset - _MenuLeftOffset, Height - _MenuTopOffset - _MenuBottomOffset);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(BackColor);
            Image img = ImagesManager.Menu_TopLeftRound;
            // Any corner image that is missing is simply not drawn.
            if (img != null)
                g.DrawImage(img, 0, 0);
            img = ImagesManager.Menu_TopRightRound;
            if (img != null)
                g.DrawImage(img, bmp.Width - img.Width, 0);
            img = ImagesManager.Menu_BottomLeftRound;
            if (img != null)
                g.DrawImage(img, 0, bmp.Height - img.Height);
            img = ImagesManager.Menu_BottomRightRound;
            if (img != null)
                g.DrawImage(img, bmp.Width - img.Width, bmp.Height - img.Height);
            e.Graphics.DrawImage(bmp, _MenuLeftOffset, _MenuTopOffset);
            bmp.Dispose();
            bmp = null;
            g.Dispose();
            g = null;

            Pen p = new Pen(OnActiveBorderClr, borderWidth);
            // Insets the rectangle by half the pen width so the whole border line falls inside the
            // area between the offsets.
            e.Graphics.DrawRectangle(p, new Rectangle(borderWidth / 2 + MenuLeftOffset, borderWidth / 2 + MenuTopOffset, Width - borderWidth - MenuRightOffset - MenuLeftOffset, Height - borderWidth - MenuBottomOffset - MenuTopOffset));
            p.Dispose();
        }
        public override void DrawArrow(PaintEventArgs e)
        {
            // An arrow is drawn only when at least one offset leaves room outside the menu body.
            if (_MenuTopOffset != 0 || _MenuRightOffset != 0 || _MenuLeftOffset != 0 || _MenuBottomOffset != 0)
            {
                switch (_PopupDirection)
                {
                    case MenuPopupDirection.Up:
                        Image upArrow = ImagesManager.Menu_Arrow;
                        // The up arrow sits a third of the way across the top edge, while the side
                        // arrows use ArrowY.
                        e.Graphics.DrawImageWithDefaultColorKey(upArrow, Width / 3, 0);
                        break;
                    case MenuPopupDirection.Right:
                        Image rightArrow = ImagesManager.Menu_ArrowRight;
                        e.Graphics.DrawImageWithDefaultColorKey(rightArrow, Width - _MenuRightOffset, ArrowY);
                        break;
                    case MenuPopupDirection.Left:
                        Image leftArrow = ImagesManager.Menu_ArrowLeft;
                        e.Graphics.DrawImageWithDefaultColorKey(leftArrow, 0, ArrowY);
                        break;
                }
            }
        }
    }
}
