using System;

using System.Drawing;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// ListBox 的子項目。
    /// </summary>
    public class LBItem : IDisposable
    {
        private Image _TailImage;
        /// <summary>
        /// 該項目的指標編號。
        /// </summary>
        public int TotalRowIndex { get; private set; }
        /// <summary>
        /// 該項目的區域。
        /// </summary>
        public Rectangle Rect { get; private set; }
        /// <summary>
        /// 與該項目關聯的物件。
        /// </summary>
        public object BindingContext { get; private set; }
        /// <summary>
        /// 該項目的文字字型。
        /// </summary>
        public Font TextFont { get; private set; }
        /// <summary>
        /// 副文字字型。
        /// </summary>
        public Font SecondTextFont { get; private set; }
        /// <summary>
        /// 描繪該項目的畫刷。
        /// </summary>
        public Brush TextBrush { get; private set; }
        /// <summary>
        /// 表示該項目後的图示(父項目的延伸)。
        /// </summary>
        public Image TailImage
        {
            get { return _TailImage; }
            set
            {
                if (_TailImage != value)
                {
                    _TailImage = value;
                    Invalidate = true;
                }
            }
        }
        /// <summary>
        /// 該項目的主體。
        /// </summary>
        internal ListBox.Frame Frame { get; private set; }
        /// <summary>
        /// 是否更新畫面。
        /// </summary>
        internal bool Invalidate { get; set; }
        /// <param name="frame"></param>
        /// <param name="rowIndex"></param>
        /// <param name="itemRect"></param>
        /// <param name="context"></param>
        /// <param name="textFont"></param>
        /// <param name="secondTextFont"></param>
        /// <param name="textBrush"></param>
        internal LBItem(ListBox.Frame frame, int rowIndex, Rectangle itemRect, object context, Font textFont,Font secondTextFont, Brush textBrush)
        {
            Frame = frame;
            TotalRowIndex = rowIndex;
            Rect = itemRect;
            BindingContext = context;
            TextFont = textFont;
            SecondTextFont = secondTextFont;
            TextBrush = textBrush;

            Invalidate = true;
        }
        /// <param name="item"></param>
        /// <param name="rect"></param>
        internal LBItem(LBItem item, Rectangle rect)
            : this(item.Frame, item.TotalRowIndex, rect, item.BindingContext, item.TextFont,item.SecondTextFont, item.TextBrush)
        {
            TailImage = item.TailImage;
        }
        #region IDisposable 成员

        ~LBItem()
        {
#if DEBUG
            System.Diagnostics.Debug.WriteLine(this.GetType().ToString() + " Dest");
#endif
            Dispose(false);
        }

        private bool disposed;
        public void Dispose()
        {
#if DEBUG
            System.Diagnostics.Debug.WriteLine(this.GetType().ToString() + " Dispose");
#endif
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            if (disposing)
            {
                BindingContext = null;
                Frame = null;
                TailImage = null;
                TextBrush = null;
                TextFont = null;
                SecondTextFont = null;
            }
            disposed = true;
        }


        #endregion
    }
}
