/*
 * A Windows Forms control that cycles through a list of frame images on a timer and draws the
 * current frame scaled to keep its aspect ratio. A System.Threading.Timer callback advances the
 * shared frame index and hands an Invalidate to UIHelper.UIThreadSafe. OnPaint then reads that
 * index and the cached target rectangle, which is recomputed whenever the frames are replaced or
 * the control resizes. Setting the hiding Visible property stops or restarts the timer. A separate
 * helper calls Native.ShowCursor repeatedly until its returned counter crosses zero in the wanted
 * direction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using LANTAFEN.Resources;
using LANTAFEN.Windows.Drawing;
using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 动画
    /// </summary>
    /// <example><code>
    /// this.ucAnimation9=new ucAnimation();
    /// this.ucAnimation9.Dock=DockStyle.Fill;
    /// this.panel9.Controls.Add(this.ucAnimation9);
    /// this.ucAnimation9.Images=null;
    /// </code></example>
    public class ucAnimation : ucUserControl
    {
        /// <summary>
        /// Timer类。
        /// </summary>
        private System.Threading.Timer showingTimer;

        /// <summary>
        /// 帧间隔
        /// </summary>
        int frameInterval = 500;
        /// <summary>
        /// 帧间隔
        /// </summary>
        public int FrameInterval
        {
            get { return this.frameInterval; }
            set
            {
                if (this.frameInterval != value)
                {
                    this.frameInterval = value;
                    if (this.showingTimer != null)
                    {
                        // Only a changed value reprograms a running timer, which restarts with a
                        // 10 ms first tick and the new period.
                        this.showingTimer.Change(10, this.frameInterval);
                    }
                }
            }
        }

        /// <summary>
        /// 是否序列化FrameInterval
        /// </summary>
        /// <returns></returns>
        protected bool ShouldSerializeFrameInterval()
        {
            // The designer writes the interval only when it differs from the 500 ms default.
            return !(this.frameInterval == 500);         
        }

        /// <summary>
        /// 索引
        /// </summary>
        int index = 0;

        /// <summary>
        /// 图像
        /// </summary>
        List<Image> images = new List<Image>();

        /// <summary>
        /// 图像数组
        /// </summary>
        public Image[] Images
        {
            // The getter returns a new array on each call, so editing that array does not change
            // the frames.
            get { return this.images.ToArray(); }
            set
            {
                // Assigning null leaves the list empty and keeps the previous target rectangle.
                this.images.Clear();
                if (value != null)
                {
                    this.images.AddRange(value);
                    // The rectangle is recomputed from the first new frame's aspect ratio.
                    this.desRec = this.CalculateRectangle();
                }
            }
        }
        /// <summary>
        /// 目标矩形
        /// </summary>
        Rectangle desRec = new Rectangle();


        /// <summary>
        /// 类的新实例。
        /// </summary>
        public ucAnimation()
        {
            // Frames start as those from ImagesManager.Animations. The timer first fires after 100
            // ms and then every FrameInterval.
            this.images.AddRange(ImagesManager.Animations);
            this.showingTimer = new System.Threading.Timer(this.TimerCallbackProc, null, 100, this.frameInterval);
        }

        /// <summary>
        /// 类的新实例。
        /// </summary>
        /// <param name="images">图像数组。</param>
        public ucAnimation(Image[] images)
        {
            // Going through the Images setter also computes the target rectangle before the timer
            // starts.
            this.Images = images;
            this.showingTimer = new System.Threading.Timer(this.TimerCallbackProc, null, 100, this.frameInterval);
        }

        /// <summary>
        /// The timer is stopped before the frame list is dropped. The Image objects themselves are
        /// not disposed here, and base disposal runs even if this cleanup throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.showingTimer != null)
                    {
                        this.showingTimer.Dispose();
                        this.showingTimer = null;
                    }
                    
                    if (this.images != null)
                    {
                        this.images.Clear();
                        this.images = null;
                    }
                    
                }
            }
            catch { }
            finally
            {
                base.Dispose(disposing);
            }
        }


        /// <summary>
        /// 定时器回调过程。
        /// </summary>
        /// <param name="state"></param>
        private void TimerCallbackProc(object state)
        {
            // Copying the field to a local means a Dispose that nulls it mid-tick cannot break the
            // check and count read below.
            List<Image> images = this.images;
            if (images != null && images.Count != 0)
            {
                // The index wraps to 0 after the last frame, so with 3 frames it runs 0, 1, 2, 0.
                if (this.index + 1 < images.Count)
                {
                    this.index++;
                }
                else
                {
                    this.index = 0;
                }
                UIHelper.UIThreadSafe(this, () =>
                {
                    this.Invalidate(this.ClientRectangle);
                });
            }
        }

        /// <summary>
        /// 大小调整
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(EventArgs e)
        {
            this.desRec = this.CalculateRectangle();
            base.OnResize(e);
        }
        /// <summary>
        /// Imgae自适应大小计算
        /// </summary>
        /// <returns></returns>
        private Rectangle CalculateRectangle()
        {
            if (this.images != null && this.images.Count > 0)
            {
                // This is a letterbox fit. For a 400x200 control (ratio 2.0) and a 100x100 image
                // (ratio 1.0), the image is drawn 200 wide at full height and centered at x 100.
                var controlRatio = (float)this.Width / (float)this.Height;
                var imageRatio = (float)this.Images[0].Width / (float)this.Images[0].Height;
                int w, h = 0;
                if (controlRatio > imageRatio)
                {
                    w = (int)(this.Height * imageRatio);
                    h = this.Height;
                    return new Rectangle((this.Width - w) / 2, 0, w, h);
                }
                else if (controlRatio < imageRatio)
                {
                    // A control narrower than the image ratio gets full width and a scaled height,
                    // centered vertically.
                    w = this.Width;
                    h = (int)(this.Width / imageRatio);
                    return new Rectangle(0, (this.Height - h) / 2, w, h);
                }
            }
            // Equal ratios, or no frames at all, fill the whole control.
            return new Rectangle(0, 0, this.Width, this.Height);
        }

        /// <summary>
        /// 绘制图像
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Each frame is composed off-screen and copied in one call, which together with the
            // empty OnPaintBackground avoids flicker.
            using (Bitmap bitmap = new Bitmap(this.Width, this.Height))
            using (Graphics g = Graphics.FromImage(bitmap))
            {

                if (this.Parent != null)
                {
                    // The buffer is cleared to the parent's color so the control blends with its
                    // container.
                    g.Clear(this.Parent.BackColor);
                }

                // The index is checked because the list may have been replaced with fewer frames
                // since the last tick.
                if (this.images != null && this.index < this.images.Count)
                {
                    Image image = this.images[this.index];
                    if (image != null)
                    {
                        ImageAttributes attr = new ImageAttributes();
                        // Passing the same color as both the low and high bound makes exactly that
                        // color transparent when the frame is drawn.
                        Color dKeyColor = ImageHelper.BackgroundKeyColor(image);
                        attr.SetColorKey(dKeyColor, dKeyColor);
                        g.DrawImage(image, this.desRec, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
                    }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// 绘制背景
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent) { }

        /// <summary>
        /// 设置Visible属性
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set 
            {
                // Because this hides Control.Visible instead of overriding it, the timer is only
                // paused or restarted when Visible is set through a ucAnimation reference.
                base.Visible = value;
                this.index = 0;
                if (value)
                {
                    // Showing restarts from frame 0 with a 10 ms first tick; hiding passes -1
                    // (Timeout.Infinite) to stop the timer.
                    this.showingTimer.Change(10, this.frameInterval);
                }
                else
                {
                    this.showingTimer.Change(-1, -1);
                } 
            }
        }
    }

    /// <summary>
    /// 光标类
    /// </summary>
    public sealed class CursorEx
    {
        /// <summary>
        /// 显示光标
        /// </summary>
        public static void Show()
        {
            // The Win32 ShowCursor call changes a display counter and returns it, and the cursor
            // shows only while the counter is at least 0. The call therefore repeats until that
            // holds.
            while (!(Native.ShowCursor(true) >= 0))
            {
                ;
            }
        }

        /// <summary>
        /// 隐藏光标
        /// </summary>
        public static void Hide()
        {
            // The counter is decremented until it goes negative, which hides the cursor.
            while (!(Native.ShowCursor(false) < 0))
            {
                ;
            }
        }
    }
}
