/*
 * Draws a button with a small index string in its top-left corner and its caption below it. In
 * Check style it also shows a check-state picture at the right edge, which clicks toggle.
 * ButtonStyle and Checked together pick the head image. Each paint works out the caption area from
 * the index row, any button image and the head image, then fits the caption into it. All drawing
 * goes to an off-screen bitmap that is copied to the screen in one step.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
	/// <summary>
    /// 按钮控件。用于带有索引的列表项的风格。
	/// </summary>
	public class ucIndexButton : ucButton
    {
		#region Private Fileds

        /// <summary>
        /// These colours and the index font are read once, when the type is initialised, and every
        /// instance shares them; later theme changes do not reach them.
        /// </summary>
        protected static Color transBackColor = ThemesManager.Theme.WorkspaceBackClr;
        protected static Color transActivedBackColor = ThemesManager.Theme.ButtonActivedBackClr; // 按钮按下时的背景，一次性的操作
        protected static Color transForeColor = ThemesManager.Theme.HighlightTextClr;
        protected static Color focusBackColor = ThemesManager.Theme.ButtonFocusColor; // 不是一次性的操作
        protected static Color untransForeColor = ThemesManager.Theme.ButtonUnTransTextClr;
        protected static Font indexTextFont = new Font("Arial", 13, FontStyle.Bold);
        protected static Color indexTextColor = ThemesManager.Theme.ProgressBarForeClr;
        private string _IndexText;
        private Image _headImage;
        private bool _checked;
        private IndexButtonStyle _ButtonSytle;
		#endregion  ComplexButton
		#region Properties
        /// <summary>
        /// 获取或设置索引号
        /// </summary>
        public string IndexText
        {
            get { return this._IndexText; }
            set
            {
                this._IndexText = value;
                // Each assignment repaints at once, even when the value is unchanged.
                Refresh();
            }
        }

        /// <summary>
        /// 初始化按钮控件
        /// </summary>
        public ucIndexButton()
            : base()
        {
            Font = new Font("Arial", 18, FontStyle.Bold);            
        }

        /// <summary>
        /// 头部缩略图
        /// </summary>
        public Image HeadImage
        {
            // There is no setter: the image follows ButtonStyle and Checked, and it is null in any
            // style other than Check.
            get { return this._headImage; }
        }

        /// <summary>
        /// IndexButton 的选择属性
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    // In other styles the state is still stored but nothing is redrawn;
                    // ButtonStyle picks the matching image if the style later becomes Check.
                    if (ButtonStyle == IndexButtonStyle.Check)
                    {
                        _headImage = _checked ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
                        Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// The designer writes Checked into generated code only when it is true.
        /// </summary>
        private bool ShouldSerializeChecked()
        {
            return this._checked;
        }

        /// <summary>
        /// IndexButton 的索引图片类型属性
        /// </summary>
        public IndexButtonStyle ButtonStyle
        {
            get { return _ButtonSytle; }
            set
            {
                if (_ButtonSytle != value)
                {
                    _ButtonSytle = value;

                    switch (this._ButtonSytle)
                    {
                        case IndexButtonStyle.Check:
                            _headImage = _checked ? ImagesManager.List_Checked : ImagesManager.List_UnChecked;
                            break;
                        default:
                            _headImage = null;
                            break;
                    }
                    // A hidden control is not redrawn here; the new head image is used on its next
                    // paint.
                    if (Visible)
                    {
                        Refresh();
                    }
                }
            }
        }

        private bool ShouldSerializeButtonStyle()
        {
            // Style None is left out of generated code.
            return _ButtonSytle != IndexButtonStyle.None;
        }
		#endregion
		#region Methods
        /// <summary>
        /// 重载 OnClick
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClick(EventArgs e)
        {
            // The base click runs first, then a Check-style button flips its state, which swaps
            // the head image and repaints.
            base.OnClick(e);

            if (this._ButtonSytle == IndexButtonStyle.Check)
            {
                this.Checked = !this.Checked;
            }
        }
        #endregion

        /// <summary>
        /// 绘制控件
        /// </summary>
        /// <param name="e"></param>
		protected override void OnPaint( PaintEventArgs e )
		{
			Bitmap bitmap = new Bitmap(Width, Height);
            Graphics gp = Graphics.FromImage(bitmap);
            Region ClipRegion = new Region(ClientRectangle); //定义剪切区
			gp.Clip = ClipRegion;

			//填充控件背景
			gp.Clear( this.BackColor );
			Color ForeColor = this.ForeColor;
            // The index row is as tall as the index text in its bold 13-point font, and the
            // caption area starts just below it. For example, index text 20 pixels high puts the
            // row at 4 to 24 and the caption area from 24 to the bottom.
            int height = (int)gp.MeasureString(this.IndexText, indexTextFont).Height;
            Rectangle rect = new Rectangle(4, 4, this.Width, height);
            Rectangle txtRect = new Rectangle(4, rect.Bottom, this.Width, this.Height - rect.Bottom);

            if (IsDesignMode)
            {
                SelreFen.OS.Native.RoundRect(gp, System.Drawing.Drawing2D.DashStyle.Dash, 1, 
                    activedBackColor, activedBackColor, this.ClientRectangle, 6, 6); // 用于宿主窗体的 tab 页面设计
            }
            else if (Enabled && !isGrayed)
			{
                Image background = null;

				if ( Active || Focused )
				{
                    background = ImagesManager.RoundButton_Active;
				}
				else
				{
                    background = ImagesManager.RoundButton;
				}

                gp.DrawImage(background, this.ClientRectangle, new Rectangle(0, 0, background.Width, background.Height), GraphicsUnit.Pixel);

                if ( Active || Focused)
				{
                    // 将图片画出来
                    if (ActiveImage != null)
                    {
                        // Besides returning the image rectangle, the helper overwrites txtRect
                        // through out with the text area it computes, replacing the area below the
                        // index row.
                        Rectangle rectImage = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, ActiveImage, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, ActiveImage, rectImage, this.Alignment);
                    }
                    else if (Image != null)
                    {
                        Rectangle rectImage = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, Image, rectImage, this.Alignment);
                    }
				}
				else
				{
					//绘制图片
                    if (Image != null)
					{
                        Rectangle rectImage = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                        GraphicsHelper.DrawImageWithDefaultColorKey(gp, Image, rectImage, this.Alignment);
					}
				}
			}
			else
			{
				ForeColor = ThemesManager.Theme.DisabledTextClr;

                Image background = ImagesManager.RoundButton;
                if (background != null)
                {
                    // The gray copy is a separate image that is disposed right after it is drawn.
                    Image nobody = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(background);
                    GraphicsHelper.DrawImageWithDefaultColorKey(gp, nobody, this.ClientRectangle, this.Alignment);
                    nobody.Dispose();
                }

				if ( Image != null)
				{
                    Image nobody = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
                    Rectangle rectImage = TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out txtRect);
                    GraphicsHelper.DrawImageWithDefaultColorKey(gp, nobody, rectImage, this.Alignment);
                    nobody.Dispose();
				}
			}

            // 绘制指示图片
            if (_headImage != null)
            {
                // The head image sits 5 pixels in from the right edge, centred vertically. For
                // example, Width 200, Height 60 and a 24 by 24 image give a rectangle at 171, 18.
                Rectangle rect1 = new Rectangle(Width - 5 - _headImage.Width, (Height - _headImage.Height) / 2, _headImage.Width, _headImage.Height);
                GraphicsHelper.DrawImageWithDefaultColorKey(gp, _headImage, rect1, new Rectangle(0, 0, _headImage.Width, _headImage.Height));
                // The caption area is then reset to run from the left edge up to the head image,
                // below the index row, which discards any area set by a button image.
                txtRect = new Rectangle(0, rect.Bottom, rect1.Left, this.Height - rect.Bottom);

            }
            //绘制索引文本
            if (!string.IsNullOrEmpty(this.IndexText))
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                using (SolidBrush indexBrush = new SolidBrush(indexTextColor))
                    gp.DrawString(this.IndexText, indexTextFont, indexBrush, rect, stringFormat);
            }

			//绘制文字
			if (!string.IsNullOrEmpty(this.Text) )
			{
                bool alloced = false;
                Font font = this.Font;
                SizeF size = e.Graphics.MeasureString(this.Text, font);
                Size inverseSize;
				
				if (this.AutoAdjustmentFont)
				{
                    // With AutoAdjustmentFont on, the font shrinks one point at a time until the
                    // caption is no wider than 95% of the text area; a 250-pixel area allows 237.5
                    // pixels. Below 10 points it stops shrinking and uses the size from the native
                    // measurement at that width instead.
                    while (size.Width > txtRect.Width * 0.95f)
					{
                        if (font.Size < 10) // 最小的字体是 10，大小不够的话使用反向计算，确定便捷的实际像素值
                        {
                            inverseSize = SelreFen.OS.Native.MeasureString(this.Handle, this.Text, new Rectangle(txtRect.Left, txtRect.Top, (int)(txtRect.Width * 0.95f), txtRect.Height), font);
                            size = new SizeF(inverseSize.Width, inverseSize.Height);
                            break;
                        }
                        else
						{
                            Font oldFont = font;
                            font = new Font(font.Name, font.Size - 1, font.Style);

                            // alloced marks the font as a copy made here, so the control's own
                            // Font is never disposed. Each copy is disposed once it is replaced,
                            // and the last one after drawing.
                            if (alloced)
                            {
                                oldFont.Dispose();
                                oldFont = null;
                            }
                            else
                            {
                                alloced = true;
                            }
							
							size = e.Graphics.MeasureString(this.Text, font);
						}
					}
				}

				StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;

				float x, y;
				HorizontalAlignment halignment = GraphicsHelper.HorizonAlign(this.Alignment);
				if (halignment == HorizontalAlignment.Center)
				{
					stringFormat.Alignment = StringAlignment.Center;	//在水平居中
					x = (txtRect.Width - size.Width) / 2.0F;
				}
				else if (halignment == HorizontalAlignment.Right)
				{
					stringFormat.Alignment = StringAlignment.Far;
					x = txtRect.Width - size.Width - 2;
				}
				else //halignment == HorizontalAlignment.Left
				{
					stringFormat.Alignment = StringAlignment.Near;
					x = 2;
				}

                // Text never starts closer than 2 pixels to the area's left edge. This holds even
                // when the text is wider than the area and centring or right alignment would give
                // a negative offset.
                if (x < 2)
                {
                    x = 2;
                }


				stringFormat.LineAlignment = StringAlignment.Near;	//在垂直方向上居顶部
				VerticalAlignment valignment = GraphicsHelper.VerticalAlign(this.Alignment);
				if (valignment == VerticalAlignment.Middle)
				{
					y = (txtRect.Height - size.Height)/2.0F;
				}
				else if (valignment == VerticalAlignment.Bottom)
				{
					y = txtRect.Height - size.Height - 2;
				}
				else //valignment == VerticalAlignment.Top) 
				{
					y = 2;
				}

				
				// The drawing width is the measured text width, capped at the area width minus 4;
				// NoWrap keeps the caption on one line inside it.
				RectangleF rectangle = new RectangleF(txtRect.Left + x, txtRect.Top + y, (txtRect.Width - 4) > size.Width ? size.Width : (txtRect.Width - 4), size.Height);
                using (SolidBrush textBrush = new SolidBrush(ForeColor))
                    gp.DrawString(this.Text, font, textBrush, rectangle, stringFormat);

                if (alloced)
                {
                    font.Dispose();
                    font = null;
                }
			}

			// The finished bitmap reaches the screen in a single call, and the off-screen objects
			// are freed afterwards.
			e.Graphics.DrawImage(bitmap, 0, 0);
			gp.Dispose();
            bitmap.Dispose();
            ClipRegion.Dispose();
		}
	}
}
