/*
 * A list row with a header image and text on the left and up to three image buttons on the right
 * that act as a segmented selector. Setting ButtonsCount builds the buttons. The text, image, tag
 * and keyword arrays are pushed onto the buttons only when their setters run, so ButtonsCount must
 * be set before them. Clicking a button sets SelectedIndex, which refreshes focus and the left,
 * middle and right background images through LoadTabByIndex and GetButtonsImages, and then raises
 * SelectedChanged. In View style OnDrawFrameBuffer hides the buttons and shows one button that
 * mirrors the selected one.
 */
using System.Windows.Forms;
using System.Drawing;

using LANTAFEN.Windows.Forms;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.XForms
{
    /// <summary>
    /// 视图菜单单元
    /// </summary>
    public class XListButtonsItem : XSlidePanel
    {
        /// <summary>
        /// 表示单击item菜单项触发的方法
        /// </summary>
        /// <param name="sender">事件的源</param>
        /// <param name="e">包含事件信息</param>
        public event OnSelectedChanged SelectedChanged;

        /// <summary>
        /// An opaque object for the caller; the control never reads it and clears it on Dispose.
        /// </summary>
        private object bindingObject;

        /// <summary>
        /// 绑定对象
        /// </summary>
        public object BindingObject
        {
            get { return bindingObject; }
            set { bindingObject = value; }
        }

        /// <summary>
        /// Follows the ShouldSerialize naming pattern that the Windows Forms designer uses to
        /// decide whether to write a property value.
        /// </summary>
        private bool ShouldSerializeBindingObject()
        {
            return (BindingObject != null);
        }

        /// <summary>
        /// Owned by the control and disposed in Dispose(true), so a font assigned here is disposed
        /// along with the control.
        /// </summary>
        private Font font = new Font("Lucida Sans Unicode", 13, FontStyle.Regular);

        /// <summary>
        /// 字体对象
        /// </summary>
        public override Font Font
        {
            get { return this.font; }

            set { this.font = value; }
        }

        private bool ShouldSerializeFont()
        {
            // Serialized when the name, size or style differs from Lucida Sans Unicode, 13
            // and Regular.
            return !Font.Name.Equals("Lucida Sans Unicode") || Font.Size != 13f || Font.Style != FontStyle.Regular;
        }

        private Image headImage;

        /// <summary>
        /// 标题头图标
        /// </summary>
        public Image HeadImage
        {
            get { return this.headImage; }
            set { this.headImage = value; }
        }

        private bool ShouldSerializeHeadImage()
        {
            return HeadImage != null;
        }

        private bool headImageVisible;

        /// <summary>
        /// 标题头图标是否可见
        /// </summary>
        public bool HeadImageVisible
        {
            get { return this.headImageVisible; }
            set { this.headImageVisible = value; }
        }

        private bool ShouldSerializeHeadImageVisible()
        {
            return this.HeadImageVisible;
        }

        private string headText;

        /// <summary>
        /// 标题头文本
        /// </summary>
        public string HeadText
        {
            get
            {
                // A localized string wins when a keyword is set and the lookup returns text;
                // otherwise the stored headText is used. ShouldSerializeHeadText goes through this
                // getter, so localized text also counts as present.
                if (!string.IsNullOrEmpty(LocalizableHeadTextKeyword))
                {
                    string localstring = StringsManager.GetString(LocalizableHeadTextKeyword);

                    if (!string.IsNullOrEmpty(localstring))
                            return localstring;                    
                }

                return this.headText;
            }

            set { this.headText = value; }
        }

        private bool ShouldSerializeHeadText()
        {
            return !string.IsNullOrEmpty(HeadText);
        }

        private string localHeadTextKeyword = string.Empty;

        /// <summary>
        /// 多语言标题头文本
        /// </summary>
        public string LocalizableHeadTextKeyword
        {
            get { return localHeadTextKeyword; }

            // Refresh repaints the row so the new localized header shows at once.
            set { localHeadTextKeyword = value; Refresh(); }
        }

        private bool ShouldSerializeLocalizableTextKeyword()
        {
            return !string.IsNullOrEmpty(LocalizableHeadTextKeyword);
        }

        private XImageButton[] buttons;
        /// <summary>
        /// 按钮列表
        /// </summary>
        public XImageButton[] Buttons
        {
            get { return this.buttons; }
        }

        private int buttonsCount;

        /// <summary>
        /// 按钮个数
        /// </summary>
        public int ButtonsCount
        {
            get { return this.buttonsCount; }
            set
            {
                // Only counts from 0 to 3 are accepted; other values, or the current count, change
                // nothing. A rebuild creates new buttons that carry none of the texts, images,
                // tags or keywords already stored, and SelectedIndex is left unchanged.
                if (this.buttonsCount != value)
                {
                    if (value >= 0 && value <=3)
                    {
                        this.buttonsCount = value;

                        if (buttonsCount == 0)
                            buttons = null;
                        else
                        {
                            buttons = new XImageButton[this.buttonsCount];

                            for (int n = 0; n < buttons.Length; n++)
                            {
                                buttons[n] = new XImageButton();
                                buttons[n].Parent = this;
                                buttons[n].Border = false;
                                buttons[n].AutoAdjustmentFont = true;
                                // This uses each button's width before the sizes below are set.
                                // OnResize lays the buttons out again from their actual widths.
                                buttons[n].Location = new Point(Width - (buttons[n].Width - 1) * (buttons.Length - n) - 12, (Height - buttons[n].Height) / 2);
                                buttons[n].Click += new System.EventHandler(this.XListButtonsItem_Click);
                            }

                            // Widths are 80 for one button, 79 and 79 for two, and 79, 73 and 79
                            // for three, all 56 pixels tall.
                            if (buttons.Length == 1)
                                buttons[0].Size = new Size(80, 56);
                            else if (buttons.Length == 2)
                            {
                                buttons[0].Size = new Size(79, 56);
                                buttons[1].Size = new Size(79, 56);
                            }
                            else if (buttons.Length == 3)
                            {
                                buttons[0].Size = new Size(79, 56);
                                buttons[1].Size = new Size(73, 56);
                                buttons[2].Size = new Size(79, 56);
                            }
                        }
                        
                    }
                }
            }
        }


        /// <summary>
        /// Finds the clicked button by reference. Clicking the button that is already selected
        /// neither reselects nor raises SelectedChanged. The event fires only after SelectedIndex
        /// has been updated.
        /// </summary>
        private void XListButtonsItem_Click(object sender, System.EventArgs e)
        {
            XImageButton button = sender as XImageButton;

            if (button != null)
            {
                if (buttons != null)
                {
                    for (int n = 0; n < buttons.Length; n++)
                    {
                        if (buttons[n] == button)
                        {
                            if (SelectedIndex != n)
                            {
                                SelectedIndex = n;

                                if (SelectedChanged != null)
                                    SelectedChanged(this, System.EventArgs.Empty);
                            }

                            break;
                        }
                    }
                }
            }
        }


        private string[] localizableButtonTextKeywords;
        /// <summary>
        /// 按钮多语言文本List
        /// </summary>
        public string[] LocalizableButtonTextKeywords
        {
            get { return localizableButtonTextKeywords; }

            set
            {
                // Compares array references, so changing the current array in place and assigning
                // it again pushes nothing.
                if (this.localizableButtonTextKeywords != value)
                {
                    this.localizableButtonTextKeywords = value;

                    if (buttons != null && localizableButtonTextKeywords != null)
                    {
                        // Runs to the shorter of the two arrays, so extra keywords, or buttons
                        // without a keyword, are left alone. The same rule applies to the text,
                        // image and tag setters below.
                        for (int n = 0; n < (buttons.Length > localizableButtonTextKeywords.Length ? localizableButtonTextKeywords.Length : buttons.Length); n++)
                        {
                            if (buttons[n] != null)
                                buttons[n].LocalizableTextKeyword = localizableButtonTextKeywords[n];
                        }
                    }
                }
            }
        }





        private string[] buttonTexts;

        /// <summary>
        /// 按钮文本序列
        /// </summary>
        public string[] ButtonTexts
        {
            get { return this.buttonTexts; }
            set
            {
                if (this.buttonTexts != value)
                {
                    this.buttonTexts = value;

                    if (buttons != null && buttonTexts != null)
                    {
                        for (int n = 0; n < (buttons.Length > buttonTexts.Length ? buttonTexts.Length : buttons.Length); n++)
                        {
                            if (buttons[n] != null)
                                buttons[n].Text = buttonTexts[n];
                        }
                    }
                }
            }
        }

        private Image[] buttonImages;

        /// <summary>
        /// 按钮图像序列
        /// </summary>
        public Image[] ButtonImages
        {
            get { return this.buttonImages; }
            set
            {
                if (this.buttonImages != value)
                {
                    this.buttonImages = value;

                    if (buttons != null && buttonImages != null)
                    {
                        for (int n = 0; n < (buttons.Length > buttonImages.Length ? buttonImages.Length : buttons.Length); n++)
                        {
                            if (buttons[n] != null)
                                buttons[n].Image = buttonImages[n];
                        }
                    }
                }
            }
        }

        private object[] buttonTags;

        /// <summary>
        /// 获取或设置包含有关按钮的数据的标签
        /// </summary>
        public object[] ButtonTags
        {
            get { return this.buttonTags; }
            set
            {
                if (this.buttonTags != value)
                {
                    this.buttonTags = value;

                    if (buttons != null && buttonTags != null)
                    {
                        for (int n = 0; n < (buttons.Length > buttonTags.Length ? buttonTags.Length : buttons.Length); n++)
                        {
                            if (buttons[n] != null)
                                buttons[n].Tag = buttonTags[n];
                        }
                    }
                }
            }
        }


        /// <summary>
        /// -1 means no button is selected.
        /// </summary>
        private int selectedIndex = -1;

        /// <summary>
        /// 获取或设置当前选定按钮
        /// </summary>
        public int SelectedIndex
        {
            get { return this.selectedIndex; }
            set
            {
                // A valid index that differs from the current one restyles through LoadTabByIndex.
                // -1 clears focus but leaves the background images. Any other value is ignored.
                // The buttons must exist: with ButtonsCount 0 the array is null and reading its
                // Length throws NullReferenceException.
                if (value < buttons.Length && value >= 0 && this.selectedIndex != value)
                {
                    selectedIndex = value;
                    LoadTabByIndex(this.selectedIndex);
                }
                else if (value == -1)
                {
                    selectedIndex = value;

                    for (int n = 0; n < buttons.Length; n++)
                    {
                        if (buttons[n] != null)
                            buttons[n].Focused = false;
                    }
                }
            }
        
        }


        private bool ShouldSerializeSelectedIndex()
        {
            return SelectedIndex != -1;
        }


        /// <summary>
        /// An index past the end falls back to 0. Every other button loses focus and gets its
        /// inactive background, and the selected button gets focus and its active background. With
        /// one button bkgImages is null; the loop touches no entry because index 0 is the selected
        /// one, and the selected branch checks for null.
        /// </summary>
        private void LoadTabByIndex(int index)
        {
            Image[] bkgImages = GetButtonsImages();

            if (index >= buttons.Length)
                index = 0;

            for (int n = 0; n < buttons.Length; n++)
            {
                if (n != index)
                {
                    if (buttons[n] != null)
                    {
                        buttons[n].Focused = false;
                        buttons[n].BackGroundImage = bkgImages[n];
                    }
                }
            }

            if (buttons[index] != null)
            {
                buttons[index].Focused = true;
                if (bkgImages != null)
                    buttons[index].BackGroundImage = bkgImages[index];
            }
        }


        /// <summary>
        /// The constructor sets Border to true, so the designer writes the value only when it is
        /// false.
        /// </summary>
        protected override bool ShouldSerializeBorder()
        {
            return !Border;
        }


        private bool topBorder;

        /// <summary>
        /// 是否绘制顶层边框线
        /// </summary>
        public bool TopBorder
        {
            get { return this.topBorder; }
            set { this.topBorder = value; }
        }

        private bool ShouldSerializeTopBorder()
        {
            return this.topBorder;
        }


        private XListButtonStyle xListStyle;

        /// <summary>
        /// 菜单项样式
        /// </summary>
        public XListButtonStyle XListStyle
        {
            get { return this.xListStyle; }
            set { this.xListStyle = value; }
        }

        private Brush textBrush;

        private ucButton itemButton;

        private Size controlSize = Size.Empty;

        /// <summary>
        /// 构造方法
        /// </summary>
        public XListButtonsItem()
            : base()
        {
            // Layout is suspended while the defaults are applied. The text brush takes its colour
            // from the theme once, at construction.
            this.SuspendLayout();
            AnimatedScroll = false;
            SlideDirection = XSlideDirections.None;
            AutoScroll = false;
            Border = true;
            BorderWidth = 2;
            BackColor = ThemesManager.Theme.ListBackClr;
            this.textBrush = new SolidBrush(ThemesManager.Theme.InfoTextClr);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The finalizer takes the Dispose(false) path, which skips releasing the font, the buttons
        /// and the arrays.
        /// </summary>
        ~XListButtonsItem()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Any exception during cleanup is swallowed, so base.Dispose always runs in finally. The
        /// head image is dropped but not disposed, so it stays with whoever assigned it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (font != null)
                    {
                        font.Dispose();
                        font = null;
                    }

                    headImage = null;
                    headText = string.Empty;
                    localHeadTextKeyword = string.Empty;

                    if (buttons != null)
                    {
                        foreach (XImageButton button in buttons)
                        {
                            if (button != null)
                                button.Dispose();
                        }

                        System.Array.Clear(buttons, 0, buttons.Length);
                        buttons = null;
                    }

                    if (buttonTags != null)
                    {
                        System.Array.Clear(buttonTags, 0, buttonTags.Length);
                        buttonTags = null;
                    }


                    if (buttonTexts != null)
                    {
                        System.Array.Clear(buttonTexts, 0, buttonTexts.Length);
                        buttonTexts = null;
                    }

                    bindingObject = null;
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


        protected override void OnResize(System.EventArgs e)
        {
            if (buttons != null)
            {
                // The row of buttons is placed 12 pixels from the right edge, with the first
                // button's width (less 1) used for every slot, and each following button starts
                // where the previous one ends. For example, Width 400 with widths 79, 73 and 79
                // gives X values of 154, 233 and 306.
                Point buttonLocation = new Point(Width - (buttons[0].Width - 1) * buttons.Length - 12, (Height - buttons[0].Height) / 2);

                buttons[0].Location = buttonLocation;

                if (buttons.Length == 2)
                    buttons[1].Location = new Point(buttonLocation.X + buttons[0].Width, buttonLocation.Y);
                else if (buttons.Length == 3)
                {
                    buttons[1].Location = new Point(buttonLocation.X + buttons[0].Width, buttonLocation.Y);
                    buttons[2].Location = new Point(buttonLocation.X + buttons[0].Width + buttons[1].Width, buttonLocation.Y);
                }
            }

            base.OnResize(e);
        }


        protected override void OnDrawFrameBuffer(Graphics gBuffer)
        {
            // A new bitmap 2 pixels taller than the frame is created on every draw, and all
            // painting below targets it rather than the buffer passed in.
            Frame = new Bitmap(FrameSize.Width, FrameSize.Height + 2);
            Graphics g = Graphics.FromImage(Frame);
            g.Clear(this.BackColor);

            if (Border)
            {
                Pen pen = new Pen(BorderColor, BorderWidth);
                // The bottom line is always drawn when Border is set; the top line only when
                // TopBorder is also set. The offset (BorderWidth + 1) / 2 uses integer division,
                // so width 2 gives 1 and keeps the line inside the row.
                if (TopBorder)
                    g.DrawLine(pen, 0, (BorderWidth + 1) / 2, Width, (BorderWidth + 1) / 2);

                g.DrawLine(pen, 0, Height - (BorderWidth + 1) / 2, Width, Height - (BorderWidth + 1) / 2);
                pen.Dispose();
            }

            int curX = 4;
            int curY = 0;

            Rectangle ctrlImageRect;

            // The head image goes at x 4, centred vertically, and the text starts 4 pixels after
            // it. For example, a 32-pixel image puts the text at 40. Without an image the text
            // starts at 8.
            if (HeadImageVisible && HeadImage != null)
            {
                ctrlImageRect = new Rectangle(curX, (Height - HeadImage.Height) / 2, HeadImage.Width, HeadImage.Height);

                if (HeadImage != null)
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, HeadImage, ctrlImageRect, new Rectangle(0, 0, HeadImage.Width, HeadImage.Height));

                curX += ctrlImageRect.Width + 4;
            }
            else
                curX = 8;


            // The height of one space in the current font is used to centre the text vertically,
            // so the vertical position does not depend on the header string.
            SizeF s = g.MeasureString(" ", this.Font);
            curY = (int)((Height - s.Height) / 2);

            if (!string.IsNullOrEmpty(HeadText))
                g.DrawString(HeadText, this.Font, textBrush, curX, curY);

            
            // In View style the buttons are hidden, and one 80 by 56 button shows the selected
            // button's image, or its text when it has no image. Without a valid selection it
            // stays blank.
            if (XListStyle == XListButtonStyle.View)
            {
                // The loop is bounded by ButtonsCount, so it does not run when the buttons array
                // is null.
                for (int n = 0; n < ButtonsCount; n++)
                    buttons[n].Visible = false;


                // The mirror button is created once, on the first View-style draw, and moved on
                // later draws so it follows resizes.
                if (itemButton == null)
                {
                    itemButton = new ucButton();
                    itemButton.Size = new Size(80, 56);
                    itemButton.Location = new Point(Width - 80 - 12, (Height - 56) / 2);
                    itemButton.Parent = this;
                    itemButton.Border = false;
                    itemButton.TransParent = true;
                    itemButton.AutoAdjustmentFont = true;
                }
                else
                    itemButton.Location = new Point(Width - 80 - 12, (Height - 56) / 2);

                // It is cleared on every draw so that content from an earlier selection does not
                // remain.
                itemButton.Image = null;
                itemButton.Text = string.Empty;

                if (buttons != null && selectedIndex >= 0 && selectedIndex < buttons.Length)
                {
                    if (buttons[selectedIndex].Image != null)
                        itemButton.Image = buttons[selectedIndex].Image;
                    else
                    {
                        if (!string.IsNullOrEmpty(buttons[selectedIndex].Text))
                            itemButton.Text = buttons[selectedIndex].Text;
                    }
                }

                    

                
            }

            g.Dispose();
        }

        /// <summary>
        /// These background images are static and shared by every instance.
        /// </summary>
        static Image LeftBackgroundImage = ImagesManager.ListOptionsItem_Left;
        static Image LeftActiveBackgroundImage = ImagesManager.ListOptionsItem_LeftActive;
        static Image MiddleBackgroundImage = ImagesManager.ListOptionsItem_Middle;
        static Image MiddleActiveBackgroundImage = ImagesManager.ListOptionsItem_MiddleActive;
        static Image RightBackgroundImage = ImagesManager.ListOptionsItem_Right;
        static Image RightActiveBackgroundImage = ImagesManager.ListOptionsItem_RightActive;

        /// <summary>
        /// Builds one background per button, with the active variant at SelectedIndex: left and
        /// right for two buttons, left, middle and right for three. Any other SelectedIndex,
        /// including -1, marks the last button active. With zero or one button the result is null.
        /// </summary>
        private Image[] GetButtonsImages()
        {
            Image[] bkgImages = new Image[ButtonsCount];

            if (ButtonsCount > 1)
            {
                if (ButtonsCount == 2)
                {
                    if (SelectedIndex == 0)
                    {
                        bkgImages[0] = LeftActiveBackgroundImage;
                        bkgImages[1] = RightBackgroundImage;
                    }
                    else
                    {
                        bkgImages[0] = LeftBackgroundImage;
                        bkgImages[1] = RightActiveBackgroundImage;
                    }
                }
                else
                {
                    if (SelectedIndex == 0)
                    {
                        bkgImages[0] = LeftActiveBackgroundImage;
                        bkgImages[1] = MiddleBackgroundImage;
                        bkgImages[2] = RightBackgroundImage;
                    }
                    else if (SelectedIndex == 1)
                    {
                        bkgImages[0] = LeftBackgroundImage;
                        bkgImages[1] = MiddleActiveBackgroundImage;
                        bkgImages[2] = RightBackgroundImage;
                    }
                    else
                    {
                        bkgImages[0] = LeftBackgroundImage;
                        bkgImages[1] = MiddleBackgroundImage;
                        bkgImages[2] = RightActiveBackgroundImage;
                    }
                }
            }
            else
                bkgImages = null;

            return bkgImages;
        }
    }
}
