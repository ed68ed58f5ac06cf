/*
 * Paints a button whose text holds a label and a value separated by a colon. Drawing goes into an
 * off-screen bitmap that is copied to the control at the end. The background and image depend on
 * the enabled, grayed, active and focused state. A dashed outline is drawn in design mode, and a
 * 2-pixel border when Border is set. The label is right-aligned in the left half, a colon is
 * centred, and the value sits in the right half.
 */
namespace LANTAFEN.Apps.SensorTest.UI
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using LANTAFEN.Resources;
	using LANTAFEN.Windows.Forms;
	using LANTAFEN.Windows.Drawing;
	using SelreFen.OS;
	using Microsoft.Win32;
	
	public class ucInfoButton : ucButton
	{
		public ucInfoButton() {
		}
		
		
		
		// .NET CF BUG : 
		// OnPaint한 후에 Image나 Pen등의 Resource를 Dispose하지 않으면 
		// 시간이 지난 후에 System.NullReferenceException가 난다.
		
		protected override void OnPaint(PaintEventArgs e) 
		{
			// Everything below draws into gp. The bitmap only reaches the screen with the single
			// DrawImage at the end.
			Bitmap bmp = new Bitmap(Width, Height);
			Graphics gp = Graphics.FromImage(bmp);
			Region rgn = new Region(ClientRectangle);
			gp.Clip = rgn;
			
			Color color = ForeColor;
			Rectangle rect = ClientRectangle;
			Rectangle imgRect;

			// A disabled or grayed button takes the theme's disabled text colour and a gray copy
			// of Image. ActiveImage is ignored in this state.
			if (Enabled && isGrayed == false) {
				if (Active || Focused) {
					gp.Clear(LANTAFEN.Windows.Forms.ucButton.activedBackColor);
				}
				else if (TransParent) {
					GraphicsHelper.DrawBackground(gp, this);
				}
				else {
					gp.Clear(BackColor);
				}

				if (Active || Focused) {
					if (ActiveImage != null) {
						// The out parameter rect receives the area left for text beside the image.
						// With no image, rect stays ClientRectangle.
						imgRect = LANTAFEN.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, ActiveImage, out rect, TextHeight);
						GraphicsHelper.DrawImageWithDefaultColorKey(gp, ActiveImage, imgRect, ImageAlignment);
					}
					else if (Image != null) {
						imgRect = LANTAFEN.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out rect, TextHeight);
						GraphicsHelper.DrawImageWithDefaultColorKey(gp, Image, imgRect, ImageAlignment);
					}
				}
				else {
					if (Image != null) {
						imgRect = LANTAFEN.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out rect, TextHeight);
						GraphicsHelper.DrawImageWithDefaultColorKey(gp, Image, imgRect, ImageAlignment);
					}
				}
			}
			else {
				if (TransParent) GraphicsHelper.DrawBackground(gp, this);
				else gp.Clear(BackColor);
				color = ThemesManager.Theme.DisabledTextClr;
				if (Image != null) {
					Image grayImage = LANTAFEN.Windows.Drawing.ImageConverter.ConvertToGrayWithoutDefaultKeyColor(Image);
					imgRect = LANTAFEN.Windows.Forms.TextImageRelation.CalculateTextImageRelationRectangle(TextImageRelationStyle, ClientRectangle, Image, out rect, TextHeight);
					GraphicsHelper.DrawImageWithDefaultColorKey(gp, grayImage, imgRect, ImageAlignment);
					// The temporary gray copy is disposed right after drawing, as the note above
					// requires.
					grayImage.Dispose();
				}
			}

			Pen pn;
			if (IsDesignMode) {
				pn = new Pen(BorderColor);
				pn.DashStyle = DashStyle.Dash;
				gp.DrawRectangle(pn, 0, 0, Width-1, Height-1);
				pn.Dispose();
			}
			else if (Border) {
				pn = new Pen(borderColor, 2);
				GraphicsHelper.DrawRectangle(gp, pn, ClientRectangle);
				pn.Dispose();
			}

			// Text는 Image를 그린 후에 그려야한다.
			string s = Text;
			
			if (TextVisible && s != null && s.Length != 0) {
				bool changedFont = false;

				Font fnt = Font;
				Size sz = Native.MeasureString(Handle, s, rect, fnt);

				// Text 길이가 Control Client 영역보다 넓으면 Font size를 줄여준다. (Font size 10 미만은 줄이지 않음)
				if (AutoAdjustmentFont) {
					// Shrinks the font one point at a time until the text fits in 95% of rect. For
					// example, with a 200-pixel rect the limit is 190. Shrinking stops once the
					// size is below 10.
					while (sz.Width > rect.Width*0.95f) {
						if (fnt.Size < 10f) {
							sz = Native.MeasureString(Handle, s, new Rectangle(rect.Left, rect.Top, (int)(rect.Width*0.95f), rect.Height), fnt);
							break;
						}
						// Each new Font is one this method created. changedFont records that, so
						// only such a font is disposed, never the control's own Font.
						fnt = new Font(fnt.Name, fnt.Size-1, fnt.Style);
						sz = Native.MeasureString(Handle, s, rect, fnt);
						changedFont = true;
					}
				}

				SolidBrush brh = new SolidBrush(color);
				// Every colon splits the text. strs[0] is the label and strs[1] is the text up to
				// any second colon. Later parts are not drawn.
				string[] strs = this.Text.Split(new char[] { ':' }
				);
				if (strs.Length > 0) {
					StringFormat format = new StringFormat();
					format.Alignment = System.Drawing.StringAlignment.Far;
					format.LineAlignment = StringAlignment.Center;
					// With Width 200, the label box spans 0–90, the colon box 90–110, and the
					// value box 110–190.
					Rectangle rt = new Rectangle(0, 0, Width / 2 - 10, Height);
					gp.DrawString(strs[0], fnt, brh, rt, format);
				}
				gp.DrawString(":", fnt, brh, new RectangleF(Width / 2 - 10, 0, 20, Height), new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center });
				if (strs.Length > 1) {
					Rectangle rt2 = new Rectangle(Width / 2 + 10, 0, Width / 2 - 20, Height);
					int foemat = 0x48000;
					foemat |= 0x4;
					Native.DrawText(gp, strs[1], fnt, color, rt2, foemat);
				}
				brh.Dispose();
				if (changedFont) fnt.Dispose();
			}

			// The bitmap is copied before gp, bmp and rgn are disposed. Disposing them first would
			// leave nothing to copy.
			e.Graphics.DrawImage(bmp, 0, 0);
			gp.Dispose();
			bmp.Dispose();
			rgn.Dispose();
		}
	}
}
