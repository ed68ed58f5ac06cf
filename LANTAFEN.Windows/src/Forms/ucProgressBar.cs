/*
 * Shows a progress bar as two stretched images: a full-width track and a filled part cut to the
 * fraction between Minimum and Maximum, with an optional centred number. Every assignment to Value
 * keeps it inside Minimum to Maximum, raises ProgressBarValueChanged and repaints. When clicking
 * is enabled, releasing the mouse sets Value from the pointer position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
	public enum DisplayFormat
	{
		Value,
		Percentage,
		// No number on the bar.
		Custom,
	}

	/// <summary>
	/// 进度条
	/// </summary>
	public class ucProgressBar : ucBaseControl
	{
		#region Events
		/// <summary>
		/// The event forwards add and remove to this private delegate, which the Value setter
		/// invokes directly.
		/// </summary>
		private ProgressBarValueChangedHandler valueChanged;
		/// <summary>
		/// 进度条的 Value 属性变更时触发的事件
		/// </summary>
		public event LANTAFEN.Windows.Forms.ProgressBarValueChangedHandler ProgressBarValueChanged
		{
			add { valueChanged += value; }
			remove { valueChanged -= value; }
		}
		#endregion

		#region Properties

        private bool canProgressBarClick = false;
        /// <summary>
        /// 指示进度条可点击
        /// </summary>
        public bool CanProgressBarClick
        {
            get { return canProgressBarClick; }
            set { canProgressBarClick = value; }
        }

        /// <summary>
        /// The designer never writes CanProgressBarClick into generated code.
        /// </summary>
        private bool ShouldSerializeCanProgressBarClick()
        {
            return false;
        }

        private bool isShowValue = false;
        /// <summary>
        /// 指示当前进度值是否在控件被显示出来
        /// </summary>
        public bool IsShowValue
        {
            get { return isShowValue; }
            set { isShowValue = value; }
        }

        /// <summary>
        /// The designer never writes IsShowValue into generated code either.
        /// </summary>
        private bool ShouldSerializeIsShowValue()
        {
            return false;
        }
                
		/// <summary>
		/// 获取或设置控件的大小
		/// </summary>
		public new Size Size
		{
			get
			{
				return base.Size;
			}
			set
			{
                base.Size = new Size(value.Width, value.Height);
			}
		}

        private bool ShouldSerializeWidth()
        {
            return true;
        }


		private float maximum = 100;
		/// <summary>
		/// 进度条的最大数值
		/// </summary>
		public float Maximum
		{
			get { return this.maximum; }
			set { this.maximum = value; }
		}

        private bool ShouldSerializeMaximum()
        {
            return maximum != 100;
        }


		private float minimum = 0;
		/// <summary>
		/// 进度条的最小数值
		/// </summary>
		public float Minimum
		{
			get { return this.minimum; }
			set { this.minimum = value; }
		}

        private bool ShouldSerializeMinimum()
        {
            return minimum != 0;
        }


		private float value = 0;
		/// <summary>
		/// 获取或设置进度条的当前数值
		/// </summary>
		public float Value
		{
			get
			{
				return this.value;
			}
			set
			{
				// The stored value is clamped to the range: 120 with Minimum 0 and Maximum 100
				// becomes 100. The event gets the clamped value and fires on every assignment,
				// even when nothing changed. Changing Minimum or Maximum later does not re-clamp a
				// stored value.
				if (value < this.Minimum)
				{
					this.value = this.Minimum;
				}
				else if (value > this.Maximum)
				{
					this.value = this.Maximum;
				}
				else
				{
					this.value = value;
				}

				//激发ValueChanged事件
				if (valueChanged != null)
				{
					valueChanged(this.Value);
				}
				
				Refresh();
			}
		}

        private bool ShouldSerializeValue()
        {
            return value != 0;
        }

        private DisplayFormat displayFormat = DisplayFormat.Percentage;
		/// <summary>
		/// 当前进度值显示格式
		/// </summary>
		public DisplayFormat DisplayFormat
		{
			get
			{
                return this.displayFormat;
			}

			set
			{
                this.displayFormat = value;
			}
		}

        private Image ProgressBar = ImagesManager.Setup_ProgressBar;
        private Image ProgressBarSolid = ImagesManager.Setup_ProgressBarSolid;
		#endregion

		#region Constructor and Override OnPaint

		public ucProgressBar()
		{
			this.BackColor = ThemesManager.Theme.DiaglogBackClr;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the references are dropped; the images themselves are not disposed here.
                this.ProgressBar = null;
                this.ProgressBarSolid = null;
            }

            base.Dispose(disposing);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.CanProgressBarClick)
            {
                // The click's share of the width, rounded to two places, maps onto the range. For
                // example, Width 300 and X 100 give 0.33, so with a range of 0 to 100 Value
                // becomes 33. A share below 0 or above 1 is clamped by the Value setter.
                float distance = e.X - this.ClientRectangle.Left;
                float x = distance / this.Width;
                this.Value = (float)(this.Minimum + (this.Maximum - this.Minimum) * Math.Round(x, 2));
            }
        }

		//绘制控件
		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics gp = e.Graphics;
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics bitmapGp = Graphics.FromImage(bitmap);            

			//填充控件背景
			bitmapGp.Clear( this.BackColor );
		
			//绘制图片
            bitmapGp.DrawImage(this.ProgressBar, this.ClientRectangle, new Rectangle(0, 0, this.ProgressBar.Width, this.ProgressBar.Height), GraphicsUnit.Pixel);
			
			//计算滑块图片的源宽度
			float val = (this.value - this.Minimum) / (this.Maximum - this.Minimum);
			// The source width of the filled image and its drawn width scale by the same fraction,
			// so the image is cut off rather than squeezed. For example, a 500-pixel image on a
			// 250-pixel control at 0.4 draws its first 200 pixels into 100.
			int width = (int) (this.ProgressBarSolid.Width * val); 
			
			//计算当前显示的滑块的宽度
			int rectWidth = (int) (this.ClientRectangle.Width * val);
			
			//绘制滑块
            bitmapGp.DrawImage(ProgressBarSolid, new Rectangle(ClientRectangle.X, ClientRectangle.Y, rectWidth, ClientRectangle.Height), new Rectangle(0, 0, width, ProgressBarSolid.Height), GraphicsUnit.Pixel);

			//如果需要显示数值则将值显示出来
			if (isShowValue)
			{
				// Custom matches neither branch and leaves the string empty, so no number appears.
				string str = string.Empty;
				if (this.DisplayFormat == DisplayFormat.Percentage)
				{
                    str = string.Format("{0}%", Math.Round((this.Value - this.Minimum) / (this.Maximum - this.Minimum) * 100, 2));
				}
				else if (this.DisplayFormat == DisplayFormat.Value)
				{
                    str = string.Format("{0}", Math.Round(this.value, 2));
				}

                Size size = Native.MeasureString(Handle, str, this.ClientRectangle, this.Font);
                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.Alignment = StringAlignment.Center;
                // The number is centred using the natively measured size and drawn in BackColor
                // over the bar.
                int x = (this.ClientRectangle.Width - size.Width) / 2;
                stringFormat.LineAlignment = StringAlignment.Near;
                int y = (this.ClientRectangle.Height - size.Height) / 2;
                SolidBrush brush = new SolidBrush(this.BackColor);
                bitmapGp.DrawString(str, Font, brush, new Rectangle(this.ClientRectangle.Left + x, this.ClientRectangle.Top + y, size.Width, size.Height), stringFormat);
                brush.Dispose();
			}

			gp.DrawImage(bitmap, 0, 0);
            bitmapGp.Dispose();
            bitmap.Dispose();
		}

		/// <summary>
		/// Left empty because OnPaint clears its own bitmap with BackColor, so the usual background
		/// erase is not needed.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			
		}
		#endregion
		
	}
}
