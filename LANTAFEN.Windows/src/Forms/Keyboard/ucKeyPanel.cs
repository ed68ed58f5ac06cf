/*
 * Provides the abstract base for one on-screen keyboard layout. It holds the layout's images and
 * its keys grouped by row, paints them, and turns a press and release into one packed int. OnPaint
 * draws the whole panel image and then each key over it. OnMouseDown finds the key under the
 * pointer, stores it in ActiveKeyButton and draws it pressed. OnMouseUp checks the release against
 * that stored key, redraws the key in its normal look, clears it and returns either the packed
 * type and character or 0, so a non-zero result needs a preceding OnMouseDown. All drawing goes to
 * the Graphics passed in, and subclasses fill KeyButtons.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms.Keyboard
{
    /// <summary>
    /// ucKeyPanel
    /// </summary>
    public abstract class ucKeyPanel
    {
        /// <summary>
        /// Key sizes in pixels. Each row is 120 high, so four rows fill the keyboard's 480 pixel
        /// height.
        /// </summary>
        protected const int BTN_HEIGHT = 120;
        protected const int BTN_WIDTH = 116;
        protected const int BIGBTN_WIDTH = 129;
        protected const int FUNCBTN_WIDTH = 174;
        /// <summary>
        /// Twice FUNCBTN_WIDTH: 2 × 174 = 348.
        /// </summary>
        protected const int BIGFUNCBTN_WIDTH = 348;
        /// <summary>
        /// Four standard key widths: 4 × 116 = 464.
        /// </summary>
        protected const int SPACE_WIDTH = 464;
        protected const int H_MARGIN = 0;
        protected const int V_MARGIN = 0;

        /// <summary>
        /// Letter keys: ten to the 1160 pixel row (nine in the second row), 120 high.
        /// </summary>
        protected const int ALPHAKEYBTN_WIDTH = BTN_WIDTH;
        protected const int ALPHAKEYBTN_WIDTH2 = BIGBTN_WIDTH;
        protected const int ALPHAKEYBTN_HEIGHT = BTN_HEIGHT;

        /// <summary>
        /// Base for one keyboard layout. The images give the normal, pressed and disabled
        /// appearance of the whole panel; subclasses fill KeyButtons.
        /// </summary>
        public ucKeyPanel(bool isSupportLangChange, bool isChineseInput,
            Image normal, Image active, Image disable)
        {
            // The constructor stores flags and images only. KeyButtons stays unset until a
            // subclass assigns it, and it must be set before any paint or mouse call, since those
            // index it directly.
            IsSupportLanguageChange = isSupportLangChange;
            IsChineseInput = isChineseInput;
            // NormalBackground is also the full panel image that OnPaint draws first, and the
            // fallback normal look for input keys in OnMouseUp.
            NormalBackground = normal;
            ActiveBackground = active;
            DisableBackground = disable;
        }

        #region Resource

        /// <summary>
        /// Nothing in this class reads this flag; it is only stored for subclasses.
        /// </summary>
        private bool _isSupportLanguageChange;
        public bool IsSupportLanguageChange
        {
            get
            {
                return _isSupportLanguageChange;
            }
            set
            {
                _isSupportLanguageChange = value;
            }
        }

        /// <summary>
        /// Set at construction; within this class, later language changes reach a panel only as the
        /// argument to RefreshPanelKey, not through this property.
        /// </summary>
        private bool _isChineseInput;
        public bool IsChineseInput
        {
            get
            {
                return _isChineseInput;
            }
            set
            {
                _isChineseInput = value;
            }
        }

        private Image _normalBackground;
        public Image NormalBackground
        {
            get
            {
                return _normalBackground;
            }
            set
            {
                _normalBackground = value;
            }
        }

        /// <summary>
        /// Pressed look for input keys that have no active image of their own. Only the key's
        /// SourceRec part of it is drawn, into the key's DestinateRec.
        /// </summary>
        private Image _activeBackground;
        public Image ActiveBackground
        {
            get
            {
                return _activeBackground;
            }
            set
            {
                _activeBackground = value;
            }
        }

        /// <summary>
        /// Function keys are drawn from these shared images instead of the layout's own.
        /// </summary>
        protected Image NormalFunctionBackground = ImagesManager.FullKeyboard_Function;
        /// <summary>
        /// These three function-key images are read from ImagesManager each time a panel is
        /// created.
        /// </summary>
        protected Image ActiveFunctionBackground = ImagesManager.FullKeyboard_FunctionActive;

        /// <summary>
        /// Used by OnPaint for disabled input keys that have no disable image of their own.
        /// </summary>
        private Image _disableBackground;
        public Image DisableBackground
        {
            get
            {
                return _disableBackground;
            }
            set
            {
                _disableBackground = value;
            }
        }

        /// <summary>
        /// Disabled look for function keys in OnPaint.
        /// </summary>
        protected Image DisableFunctionBackground = ImagesManager.FullKeyboard_FunctionDisable;

        /// <summary>
        /// Buttons grouped by row number; painting and hit testing read rows 1 to 4, so all four
        /// must exist.
        /// </summary>
        private Dictionary<int, List<ucKeyButton>> _keyButtons;
        /// <summary>
        /// Assigning a new dictionary between a press and a release leaves ActiveKeyButton pointing
        /// at a key from the old one.
        /// </summary>
        public Dictionary<int, List<ucKeyButton>> KeyButtons
        {
            get
            {
                return _keyButtons;
            }
            set
            {
                _keyButtons = value;
            }
        }

        /// <summary>
        /// Key pressed in OnMouseDown, used by OnMouseUp and cleared there.
        /// </summary>
        private ucKeyButton _activeKeyButton;
        /// <summary>
        /// Because the setter is public, a key assigned from outside is handled by the next
        /// OnMouseUp as if it had been pressed.
        /// </summary>
        public ucKeyButton ActiveKeyButton
        {
            get
            {
                return _activeKeyButton;
            }
            set
            {
                _activeKeyButton = value;
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Empty here and not called by this class; a subclass that builds its keys can override
        /// it.
        /// </summary>
        protected virtual void InitialPanelKeys()
        {
        }

        /// <summary>
        /// ucKeypad calls this right after switching to a panel, passing its current Chinese flag.
        /// The base does nothing.
        /// </summary>
        public virtual void RefreshPanelKey(bool isChineseInput)
        {
        }

        #endregion

        #region CoordinateAndGraphics Relation

        /// <summary>
        /// Draws straight onto g, so the pressed look lasts until OnMouseUp redraws the key or the
        /// next full OnPaint.
        /// </summary>
        public virtual void OnMouseDown(Graphics g, int x, int y)
        {
            // Presses outside the band from 5 to 485 are ignored.
            if (y >= 5 && y <= 485)
            {
                // Row from y. Example: y = 250 gives 250 / 120 + 1 = 3. Values of 480 and more
                // would give row 5, so they are clamped to row 4.
                int yi = (y / BTN_HEIGHT + 1) > 4 ? 4 : (y / BTN_HEIGHT + 1);

                // Only keys in the computed row are tested, so a key reaching into another row is
                // found only from its own row.
                for (int i = 0; i < this.KeyButtons[yi].Count; i++)
                {
                    // Bounds are inclusive on both sides, so a point on the shared edge of two
                    // adjacent keys matches the earlier key in the list. Example: keys at Left 0
                    // and 116, each 116 wide; x = 116 matches the first.
                    if (x >= this.KeyButtons[yi][i].DestinateRec.Left)
                        if (x <= (this.KeyButtons[yi][i].DestinateRec.Left + this.KeyButtons[yi][i].DestinateRec.Width))
                            if (y >= this.KeyButtons[yi][i].DestinateRec.Top)
                                if (y <= (this.KeyButtons[yi][i].DestinateRec.Top + this.KeyButtons[yi][i].DestinateRec.Height))
                                {
                                    // Key is recorded even when disabled; OnMouseUp returns 0 for a
                                    // disabled key.
                                    this.ActiveKeyButton = this.KeyButtons[yi][i];

                                    // Pressed look comes from the key's own ActiveImage when it is
                                    // covered and has one, otherwise from the shared pressed
                                    // background.
                                    if (this.KeyButtons[yi][i].Type == ucKeyType.Function)
                                    {
                                        // A disabled key leaves the loop without drawing, but
                                        // ActiveKeyButton has already been set.
                                        if (!this.KeyButtons[yi][i].Enable)
                                            break;
                                        else
                                        {
                                            // Function keys fall back to the shared
                                            // ActiveFunctionBackground.
                                            if (this.KeyButtons[yi][i].IsCover && this.KeyButtons[yi][i].ActiveImage != null)
                                                g.DrawImage(this.KeyButtons[yi][i].ActiveImage,
                                                    this.KeyButtons[yi][i].DestinateRec,
                                                    this.KeyButtons[yi][i].SourceRec, GraphicsUnit.Pixel);
                                            else
                                                g.DrawImage(this.ActiveFunctionBackground,
                                                    this.KeyButtons[yi][i].DestinateRec,
                                                    this.KeyButtons[yi][i].SourceRec, GraphicsUnit.Pixel);
                                        }
                                    }
                                    else
                                    {
                                        if (!this.KeyButtons[yi][i].Enable)
                                            break;
                                        else
                                        {
                                            // Input keys fall back to this layout's
                                            // ActiveBackground.
                                            if (this.KeyButtons[yi][i].IsCover && this.KeyButtons[yi][i].ActiveImage != null)
                                                g.DrawImage(this.KeyButtons[yi][i].ActiveImage,
                                                    this.KeyButtons[yi][i].DestinateRec,
                                                    this.KeyButtons[yi][i].SourceRec, GraphicsUnit.Pixel);
                                            else
                                                g.DrawImage(this.ActiveBackground,
                                                    this.KeyButtons[yi][i].DestinateRec,
                                                    this.KeyButtons[yi][i].SourceRec, GraphicsUnit.Pixel);
                                        }
                                    }
                                    // Stops at the first hit, so any later overlapping key in the
                                    // same row is ignored.
                                    break;
                                }
                }
            }
        }

        /// <summary>
        /// Returns 0 unless the release is inside the key that was pressed, so sliding off a key
        /// cancels it.
        /// </summary>
        public virtual int OnMouseUp(Graphics g, int x, int y)
        {
            // 0 means no key. A key whose type and character are both 0 would also pack to 0 and
            // be indistinguishable from no key.
            int pack = 0;
            if (this.ActiveKeyButton != null)
            {
                // A disabled key yields 0 but still reaches the clearing below.
                if (this.ActiveKeyButton.Enable && x >= this.ActiveKeyButton.DestinateRec.Left)
                    if (x <= (this.ActiveKeyButton.DestinateRec.Left + this.ActiveKeyButton.DestinateRec.Width))
                        if (y >= this.ActiveKeyButton.DestinateRec.Top)
                            if (y <= (this.ActiveKeyButton.DestinateRec.Top + this.ActiveKeyButton.DestinateRec.Height))
                            {
                                // The type is cast to 16 bits, so only its low 16 bits take part
                                // in the packing.
                                byte[] first = BitConverter.GetBytes((Int16)this.ActiveKeyButton.Type);
                                // Example on little-endian hardware: a type value of 1 gives bytes
                                // {1,0} and 'a' (0x61) gives {0x61,0}. The packed bytes
                                // {0,1,0,0x61} read as the int 0x61000100.
                                byte[] second = BitConverter.GetBytes(this.ActiveKeyButton.KeyChar);
                                // Packs the type and character into one int with each value's two
                                // bytes swapped; ucKeypad.OnMouseUp swaps them back.
                                pack = BitConverter.ToInt32(new byte[] { first[1], first[0], second[1], second[0] }, 0);
                            }

                // Redraws the released key in its normal look; disabled keys were never drawn as
                // pressed.
                if (this.ActiveKeyButton.Enable)
                {
                    // The normal image is chosen in the same order as OnPaint uses: the key's own
                    // NormalImage when covered and present, otherwise the shared background.
                    if (this.ActiveKeyButton.Type == ucKeyType.Function)
                    {
                        if (this.ActiveKeyButton.IsCover && this.ActiveKeyButton.NormalImage != null)
                            g.DrawImage(this.ActiveKeyButton.NormalImage,
                                this.ActiveKeyButton.DestinateRec,
                                this.ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        else
                            g.DrawImage(this.NormalFunctionBackground,
                                this.ActiveKeyButton.DestinateRec,
                                this.ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        // Input keys fall back to NormalBackground cropped by SourceRec, which
                        // restores the panel image at that spot.
                        if (this.ActiveKeyButton.IsCover && this.ActiveKeyButton.NormalImage != null)
                            g.DrawImage(this.ActiveKeyButton.NormalImage,
                                this.ActiveKeyButton.DestinateRec,
                                this.ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                        else
                            g.DrawImage(this.NormalBackground,
                                this.ActiveKeyButton.DestinateRec,
                                this.ActiveKeyButton.SourceRec, GraphicsUnit.Pixel);
                    }
                }
            }
            // Cleared always, so a release with no matching press returns 0.
            this.ActiveKeyButton = null;
            // Returned after the redraw, so the caller receives the result with the key already
            // shown released.
            return pack;
        }

        /// <summary>
        /// Reads rows 1 to 4 of KeyButtons and never draws pressed looks, so a repaint during a
        /// press shows the key as released.
        /// </summary>
        public virtual void OnPaint(Graphics g)
        {
            // Full panel image goes first; keys are drawn over their places in it.
            g.DrawImage(this.NormalBackground, 0, 0);

            // Rows are painted in order 1 to 4, so a later key covers an earlier one wherever they
            // overlap.
            for (int i = 1; i < 5; i++)
            {
                for (int j = 0; j < this.KeyButtons[i].Count; j++)
                {
                    // Function keys always get an image drawn over the panel, unlike enabled input
                    // keys.
                    if (this.KeyButtons[i][j].Type == ucKeyType.Function)
                    {
                        if (this.KeyButtons[i][j].Enable)
                        {
                            if (this.KeyButtons[i][j].IsCover && this.KeyButtons[i][j].NormalImage != null)
                                g.DrawImage(this.KeyButtons[i][j].NormalImage,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            else
                                g.DrawImage(this.NormalFunctionBackground,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            // Disabled function keys fall back to DisableFunctionBackground.
                            if (this.KeyButtons[i][j].IsCover && this.KeyButtons[i][j].DisableImage != null)
                                g.DrawImage(this.KeyButtons[i][j].DisableImage,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            else
                                g.DrawImage(this.DisableFunctionBackground,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                        }
                    }
                    else
                    {
                        // Enabled input keys with no normal image of their own keep the part
                        // already drawn from the panel image.
                        if (this.KeyButtons[i][j].Enable)
                        {
                            if (this.KeyButtons[i][j].IsCover && this.KeyButtons[i][j].NormalImage != null)
                                g.DrawImage(this.KeyButtons[i][j].NormalImage,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                        }
                        else
                        {
                            // Disabled input keys fall back to the layout's DisableBackground,
                            // cropped by SourceRec.
                            if (this.KeyButtons[i][j].IsCover && this.KeyButtons[i][j].DisableImage != null)
                                g.DrawImage(this.KeyButtons[i][j].DisableImage,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                            else
                                g.DrawImage(this.DisableBackground,
                                    this.KeyButtons[i][j].DestinateRec,
                                    this.KeyButtons[i][j].SourceRec, GraphicsUnit.Pixel);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
