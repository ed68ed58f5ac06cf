/*
 * Builds a popup menu that lists controllers as radio items followed by a final "none" item,
 * stacked vertically with thin separator lines, and paints it with a framed, rounded-corner
 * background and an optional pointer arrow. The constructor places each item at a running y offset
 * and attaches the caller's tap handler to every item. It checks either the item at currentIndex
 * or the none item, then sizes the menu from the final offset. Each item's Tag holds its
 * ControllerInfo, or null for none, so the shared handler can tell which entry was tapped. The
 * static Entity property closes any live previous instance when a new one is stored.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LANTAFEN.DataManager;
using LANTAFEN.Windows.Forms;
using LANTAFEN.UI.Base;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LANTAFEN.TempControllers.DataAccess;
using LANTAFEN.TempControllers.Communication;
using LANTAFEN.Resources;
using LANTAFEN.Apps.SensorTest.ConfigNew;

namespace LANTAFEN.Apps.SensorTest.UI.Running
{
    public class ControllerOptionalMenu : ucMenu
    {
        private SetpointInfo _spInfo;
        /// <summary>
        /// The margin is used both as outer padding and as the border pen width. For example, with
        /// 2 controllers, margin 4 and perItemHeight 60, items sit at y 5, 67 and 129 (none). The
        /// bottom line goes at 189 and Height ends at 195, while Width is width + 8.
        /// </summary>
        public  ControllerOptionalMenu(SetpointInfo spInfo, List<ControllerInfo> controllerInfos,int currentIndex,int width, int margin, int perItemHeight, EventHandler itemHandler)
        {
            this.InitializeComponent();

            _spInfo = spInfo;
            borderWidth = margin;
            this.SuspendLayout();
            int yposition = 1 + margin;
            
            this.BackColor = ThemesManager.Theme.ListComboItemOptionsBackColor;
            List<ucRadioItem> radios = new List<ucRadioItem>();
            ControllerInfo controller = null;
            foreach(ControllerInfo item in controllerInfos)
            {
                controller = item;
                ucRadioItem mitem = new ucRadioItem();
                mitem.Tag = controller;
                mitem.Location = new Point(margin, yposition);
                mitem.Size = new Size(width, perItemHeight);
                mitem.Font = MenuBigFont;
                // Removing before adding leaves exactly one subscription of the handler on the
                // item.
                mitem.Tapped -= itemHandler;
                mitem.Tapped += itemHandler;
                mitem.Parent = this;
                // The first line shows the range, and the second shows the serial number, or the
                // name when the serial is null or empty.
                mitem.Text = string.Format("{0}\r\n{1}",controller.RangeText,!string.IsNullOrEmpty(controller.SN)?controller.SN:controller.Name);

                mitem.TextAlignment = Alignment.BeginCenter;
                mitem.Border = false;

                radios.Add(mitem);
                //add the separateLine
                ucMenuSeparateLine lineItem = new ucMenuSeparateLine();
                //hot 2px
                lineItem.Location = new Point(margin, yposition + mitem.Height);
                lineItem.Size = new Size(width, 2);
                lineItem.Parent = this;
                lineItem.ForeColor = borderClr;

                yposition += (perItemHeight + 2);
            }

            //none
            ucRadioItem noneItem = new ucRadioItem();
            
            noneItem.Tag = null;
            noneItem.Location = new Point(margin, yposition);
            noneItem.Size = new Size(width, perItemHeight);
            noneItem.Font = MenuBigFont;
            noneItem.Tapped -= itemHandler;
            noneItem.Tapped += itemHandler;
            noneItem.Parent = this;
            noneItem.Text = StringsManager.GetString("Setup_ItemNone");

            noneItem.TextAlignment = Alignment.BeginCenter;
            noneItem.Border = false;

            radios.Add(noneItem);
            yposition += noneItem.Height;
            // Index 0 to Count - 1 covers the controllers and then none. Any other value, such as
            // -1 or a stale index past the end, checks the none item, which always exists.
            if (currentIndex >= 0 && currentIndex < radios.Count)
            {
                radios[currentIndex].Checked = true;
            }
            else
            {
                radios[radios.Count - 1].Checked = true;
            }
            //add the bottom line
            ucMenuSeparateLine bottomLine = new ucMenuSeparateLine();
            //hot 2px
            bottomLine.Location = new Point(margin, yposition);
            bottomLine.Size = new Size(width, 2);
            bottomLine.Parent = this;
            bottomLine.ForeColor = borderClr;

            yposition += 2;

            // The content width plus a margin on each side; both the preset and the actual width
            // get the same value.
            this.PresetWidth = width + margin * 2;
            this.Width = width + margin * 2;
            this.Height = yposition + margin;

            this.ResumeLayout(false);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // With no room inside the arrow offsets, the buffer bitmap below would get a zero or
            // negative height, so painting stops before the arrow is drawn.
            if (this.Height <= _MenuTopOffset + _MenuBottomOffset) return;

            DrawArrow(e);

            // The background and its corner images are composed off-screen at the inner size, then
            // drawn once at the offsets, which leaves the offset strip free for the arrow.
            Bitmap pBuf = new Bitmap(Width - _MenuRightOffset - _MenuLeftOffset, Height - _MenuTopOffset - _MenuBottomOffset);
            Graphics gph = Graphics.FromImage(pBuf);

            gph.Clear(this.BackColor);

            Image img = ImagesManager.Menu_TopLeftRound;

            if (img != null)
                gph.DrawImage(img, 0, 0);

            img = ImagesManager.Menu_TopRightRound;

            if (img != null)
                gph.DrawImage(img, pBuf.Width - img.Width, 0);

            img = ImagesManager.Menu_BottomLeftRound;
            if (img != null)
                gph.DrawImage(img, 0, pBuf.Height - img.Height);

            img = ImagesManager.Menu_BottomRightRound;
            if (img != null)
                gph.DrawImage(img, pBuf.Width - img.Width, pBuf.Height - img.Height);

            e.Graphics.DrawImage(pBuf, _MenuLeftOffset, _MenuTopOffset);
            pBuf.Dispose();
            pBuf = null;

            gph.Dispose();
            gph = null;

            Pen pen = new Pen(OnActiveBorderClr, borderWidth);

            // The pen is centred on the path, so the rectangle is inset by half the pen width to
            // keep the whole stroke inside the inner area. With borderWidth 4, the left edge lies
            // at MenuLeftOffset + 2, and the stroke covers MenuLeftOffset to MenuLeftOffset + 4.
            e.Graphics.DrawRectangle(pen, new Rectangle(borderWidth / 2+this.MenuLeftOffset, borderWidth / 2+this.MenuTopOffset, Width - borderWidth-this.MenuRightOffset-this.MenuLeftOffset, Height - borderWidth-this.MenuBottomOffset -this.MenuTopOffset));
            pen.Dispose();
        }

        public override void DrawArrow(PaintEventArgs e)
        {
            // An arrow is drawn only when at least one offset reserves space for it. Any popup
            // direction other than the three handled cases draws nothing.
            if (_MenuTopOffset != 0 || _MenuRightOffset != 0 || _MenuLeftOffset != 0 || _MenuBottomOffset != 0)
            {
                switch (_PopupDirection)
                {
                    case MenuPopupDirection.TopLeftToRight:
                        // Top arrow
                        Image pArrow = ImagesManager.Menu_Arrow;
                        // The top arrow is placed a third of the way across, at y 0, and it
                        // ignores ArrowY.
                        GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, pArrow, Width / 3, 0);
                        break;
                    case MenuPopupDirection.TopRightToLeft:
                        Image pArrowRight = ImagesManager.Menu_ArrowRight;
                        // The right arrow starts at the left edge of the right offset strip.
                        GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, pArrowRight, Width - _MenuRightOffset, ArrowY);
                        break;
                    case MenuPopupDirection.TopLeftToRightHorizonal:
                        Image pArrowLeft = ImagesManager.Menu_ArrowLeft;
                        GraphicsHelper.DrawImageWithDefaultColorKey(e.Graphics, pArrowLeft, 0, ArrowY);
                        break;
                }
            }
        }

        #region Input Parameters

        Font MenuBigFont = new Font("Lucida Sans Unicode", 16, FontStyle.Bold);
        public static ControllerOptionalMenu Entity
        {
            get { return _entity; }
            set
            {
                // The previous instance is closed only while it is still live. Errors from Close
                // are swallowed so that replacing the instance always completes.
                if (_entity != null && !_entity.IsDisposed)
                {
                    try
                    {
                        _entity.Close();
                    }
                    catch { }
                    _entity = null;
                }
                _entity = value;
            }
        }


        private string _title =string.Empty;

        /// <summary>
        /// Returns the setpoint given to the constructor. The menu itself never reads it.
        /// </summary>
        public SetpointInfo CurrentSetpointInfo
        {
            get { return _spInfo; }
        }


        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        private int _arrowY = 0;

        /// <summary>
        /// Vertical position used only by the left and right side arrows.
        /// </summary>
        public int ArrowY
        {
            get { return _arrowY; }
            set { _arrowY = value; }
        }

        static ControllerOptionalMenu _entity = null;


        #endregion

        #region Private Parameters

        /// <summary>
        /// This colour is used for the outer border rectangle, while borderClr is used for the
        /// separator lines.
        /// </summary>
        Color OnActiveBorderClr = Color.FromArgb(063, 063, 063);
        Color borderClr = Color.FromArgb(000, 032, 041);
        Color titleBackClr = Color.FromArgb(000, 176, 080); //dark green

        /// <summary>
        /// The constructor overwrites this with margin, and OnPaint uses it as the border pen
        /// width.
        /// </summary>
        int borderWidth = 1;
        #endregion

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ControllerOptionalMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(450, 350);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerOptionalMenu";
            this.Text = "ControllerOptionalMenu";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
