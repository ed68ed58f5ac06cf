/*
 * Implements a fixed-size on-screen keyboard control that shows one of four key panels (lowercase,
 * uppercase, numeric, symbol) and turns mouse releases into key events. OnResize builds the panels
 * and selects the lowercase one. From then on, mouse, paint and function-key handling all go
 * through `_currentPanel`. OnMouseUp unpacks the panel's integer result into a key type and a
 * character. Character keys go to the host through events. Function keys switch the panel, the
 * language flag or the letter case, then repaint. IsChinese, IsLowercase and
 * IsSupportLanguageChange are the state shared across these steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LANTAFEN.Windows.Forms.Keyboard;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// ucKeypad
    /// </summary>
    public class ucKeypad : ucBaseControl
    {
        /// <summary>
        /// Fixed keyboard dimensions; the Size setter always applies these instead of the value it
        /// is given.
        /// </summary>
        private const int FULLKEYBOARD_WIDTH = 1160;
        private const int FULLKEYBOARD_HEIGHT = 480;

        /// <summary>
        /// OnFullKeyboardClick receives the character of alpha, background-function and backspace
        /// keys. OnKeyboardEnter fires for carriage return outside Chinese mode.
        /// OnKeyboardLanguageChanged fires from the IsChinese setter.
        /// </summary>
        public event OnFullKeyboardClickEventHander OnFullKeyboardClick;
        public event OnKeyboardEnterEventHander OnKeyboardEnter;
        public event OnKeyboardLanguageChangedEventHandler OnKeyboardLanguageChanged;

        #region Design-Time Properties

        private bool isSupportLanguageChange;
        [DefaultValue(false)]
        [Description("有效值为True或False, 表示是否支持点击图标切换键盘语言。默认值为False。"), Category("外观")]
        public bool IsSupportLanguageChange
        {
            get
            {
                return isSupportLanguageChange;
            }
            set
            {
                // Turning support off forces IsChinese to false, which raises
                // OnKeyboardLanguageChanged if it was true. Turning support on leaves IsChinese
                // unchanged.
                isSupportLanguageChange = value;
                if (!isSupportLanguageChange)
                {
                    this.IsChinese = false;
                }
            }
        }

        private bool isChinese;
        [DefaultValue(false)]
        [Browsable(false)]
        [Description("指示键盘语言为中文。有效值为True或False, True为中文, False为非中文。默认值为False。"), Category("外观")]
        public bool IsChinese
        {
            get
            {
                return isChinese;
            }
            set
            {
                // The event fires only on a real change, so assigning the same value twice
                // notifies once; handlers receive the new value.
                if (isChinese != value)
                {
                    isChinese = value;
                    if (OnKeyboardLanguageChanged != null)
                    {
                        this.OnKeyboardLanguageChanged(isChinese);
                    }
                }
            }
        }

        /// <summary>
        /// Normal, active and disabled images for each panel, passed as one triple per panel to the
        /// panel constructors in OnResize.
        /// </summary>
        private Image uppercase = ImagesManager.FullKeyboard_Uppercase;
        private Image uppercaseActive = ImagesManager.FullKeyboard_UppercaseActive;
        private Image uppercaseDisable = ImagesManager.FullKeyboard_UppercaseDisable;
        private Image lowercase = ImagesManager.FullKeyboard_Lowercase;
        private Image lowercaseActive = ImagesManager.FullKeyboard_LowercaseActive;
        private Image lowercaseDisable = ImagesManager.FullKeyboard_LowercaseDisable;
        private Image number = ImagesManager.FullKeyboard_Number;
        private Image numberActive = ImagesManager.FullKeyboard_NumberActive;
        private Image numberDisable = ImagesManager.FullKeyboard_NumberDisable;
        private Image symbol = ImagesManager.FullKeyboard_Symbol;
        private Image symbolActive = ImagesManager.FullKeyboard_SymbolActive;
        private Image symbolDisable = ImagesManager.FullKeyboard_SymbolDisable;

        #endregion

        #region Design-Time Resource

        /// <summary>
        /// Remembers the chosen letter case across panel and language switches. Only the case key
        /// flips it, and CNKc and ENKc read it when returning to a letter panel.
        /// </summary>
        private bool isLowercase = true;
        [Browsable(false)]
        private bool IsLowercase
        {
            get
            {
                return isLowercase;
            }
            set
            {
                isLowercase = value;
            }
        }

        #endregion

        #region Design-Time Events

        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                // The assigned value is discarded, so the control stays 1160x480 whatever the
                // designer or caller sets.
                base.Size = new System.Drawing.Size(FULLKEYBOARD_WIDTH, FULLKEYBOARD_HEIGHT);
            }
        }
        /// <summary>
        /// Under the designer's ShouldSerialize naming convention, returning true means Width is
        /// always written out.
        /// </summary>
        private bool ShouldSerializeWidth()
        {
            return true;
        }
        #endregion

        #region Constructor And Disposer

        /// <summary>
        /// The panels are created only in OnResize. `_currentPanel` points at one of them and is
        /// the only panel that receives mouse input and painting.
        /// </summary>
        private ucKeyPanel _lowercasePanel;
        private ucKeyPanel _uppercasePanel;
        private ucKeyPanel _numericPanel;
        private ucKeyPanel _symbolPanel;
        private ucKeyPanel _currentPanel;

        public ucKeypad()
        {
            this.BackColor = ThemesManager.Theme.BackColor;
        }

        #endregion

        #region Initialization

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (!this.IsSupportLanguageChange)
            {
                this.IsChinese = false;
            }
            // Every resize builds fresh panels from the current flags and images and shows the
            // lowercase panel, so any earlier panel choice is dropped. Mouse and paint handling
            // need at least one resize to have happened first.
            _lowercasePanel = new ucLowercaseKeyPanel(IsSupportLanguageChange, IsChinese, lowercase, lowercaseActive, lowercaseDisable);
            _uppercasePanel = new ucUppercaseKeyPanel(IsSupportLanguageChange, IsChinese, uppercase, uppercaseActive, uppercaseDisable);
            _numericPanel = new ucNumericKeyPanel(IsSupportLanguageChange, IsChinese, number, numberActive, numberDisable);
            _symbolPanel = new ucSymbolKeyPanel(IsSupportLanguageChange, IsChinese, symbol, symbolActive, symbolDisable);
            _currentPanel = _lowercasePanel;
        }

        #endregion

        #region Message Process

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // A temporary Graphics on the control surface is handed to the panel and disposed once
            // the press is handled.
            Graphics g = this.CreateGraphics();
            _currentPanel.OnMouseDown(g, e.X, e.Y);
            g.Dispose();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            Graphics g = this.CreateGraphics();
            // The panel returns 0 when the release produced no key; any other value packs a key
            // type and a character.
            int result = _currentPanel.OnMouseUp(g, e.X, e.Y);
            if (result != 0)
            {
                Utils.TouchingSound();
                // The type comes from the low two bytes and the character from the high two, each
                // byte-swapped. For result 0x12345678 on a little-endian machine, temp is
                // {0x78,0x56,0x34,0x12}, so type reads 0x7856 and the character 0x3412.
                byte[] temp = BitConverter.GetBytes(result);
                ucKeyType type = (ucKeyType)BitConverter.ToInt16(new byte[] { temp[1], temp[0] }, 0);
                char cvalue = BitConverter.ToChar(new byte[] { temp[3], temp[2] }, 0);
                // Alpha and background-function keys are passed to the host. Every other type is a
                // function key handled in the else branch, which may change the panel.
                if ((type == ucKeyType.Alpha || type == ucKeyType.BackgroundFunction))
                {
                    // In Chinese mode a carriage return is not treated as Enter; it goes out
                    // through OnFullKeyboardClick as '\r'.
                    if (cvalue == '\r' && !this.IsChinese)
                    {
                        if (OnKeyboardEnter != null)
                            this.OnKeyboardEnter();
                    }
                    else if (OnFullKeyboardClick != null)
                        this.OnFullKeyboardClick(cvalue);
                }
                else
                {
                    // APKc and NumKc both open the numeric panel.
                    if (cvalue == (char)KeyChar.APKc)
                    {
                        _currentPanel = _numericPanel;
                        _currentPanel.RefreshPanelKey(IsChinese);
                    }
                    else if (cvalue == (char)KeyChar.CNKc)
                    {
                        // Toggling goes through the setter, so OnKeyboardLanguageChanged fires.
                        // Chinese always uses the lowercase panel; leaving Chinese returns to
                        // whichever case IsLowercase remembers.
                        this.IsChinese = !this.IsChinese;

                        if (this.IsChinese)
                        {
                            _currentPanel = _lowercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);

                        }
                        else if (this.IsLowercase)
                        {
                            _currentPanel = _lowercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                        else
                        {
                            _currentPanel = _uppercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                    }
                    else if (cvalue == (char)KeyChar.ENKc)
                    {
                        // Selects the same letter panel as CNKc would, but without changing the
                        // language.
                        if (this.IsChinese)
                        {
                            _currentPanel = _lowercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);

                        }
                        else if (this.IsLowercase)
                        {
                            _currentPanel = _lowercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                        else
                        {
                            _currentPanel = _uppercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                    }
                    else if (cvalue == (char)KeyChar.NumKc)
                    {
                        _currentPanel = _numericPanel;
                        _currentPanel.RefreshPanelKey(IsChinese);
                    }
                    else if (cvalue == (char)KeyChar.SymbolKc)
                    {
                        _currentPanel = _symbolPanel;
                        _currentPanel.RefreshPanelKey(IsChinese);
                    }
                    else if (cvalue == (char)KeyChar.upperlowerKc)
                    {
                        // Flips the remembered case and shows the matching panel, even in Chinese
                        // mode.
                        this.IsLowercase = !this.IsLowercase;

                        if (this.IsLowercase)
                        {
                            _currentPanel = _lowercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                        else
                        {
                            _currentPanel = _uppercasePanel;
                            _currentPanel.RefreshPanelKey(IsChinese);
                        }
                    }
                    else if (cvalue == (char)KeyChar.BSKc)
                    {
                        // Backspace is forwarded as its character and the panel stays the same.
                        if (OnFullKeyboardClick != null)
                            this.OnFullKeyboardClick(cvalue);
                    }
                    // Redraws the current panel directly on the control for every function key,
                    // including ones that did not switch panels; alpha keys do not repaint here.
                    _currentPanel.OnPaint(g);
                }
            }
            g.Dispose();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // The panel is drawn into a full-size bitmap cleared to BackColor, then copied to the
            // screen in one DrawImage. Both objects are disposed on every paint.
            Bitmap cacheBitmap = new Bitmap(this.Width, this.Height);
            Graphics cacheGraphics = Graphics.FromImage(cacheBitmap);
            cacheGraphics.Clear(this.BackColor);
            _currentPanel.OnPaint(cacheGraphics);
            g.DrawImage(cacheBitmap, 0, 0);
            cacheGraphics.Dispose();
            cacheBitmap.Dispose();
        }

        /// <summary>
        /// Left empty so no separate background erase happens; OnPaint's cleared cache bitmap
        /// already covers the whole surface.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        #endregion
    }
}
