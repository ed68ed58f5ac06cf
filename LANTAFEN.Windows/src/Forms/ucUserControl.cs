using System;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.OS;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Base of the composite touch controls. Every message goes through WndProc(hWnd, msg,
    /// wParam, lParam), which derived controls override; a WM_GESTURE tap raises Tapped.
    /// </summary>
    public class ucUserControl : UserControl
    {
        /// <summary>
        /// Evaluated once per process and shared by all controls.
        /// </summary>
        protected static readonly bool IsDesignMode = Utility.IsDesignTime;

        private readonly GestureRecognizer gestures = new GestureRecognizer();

        /// <summary>
        /// The theme's text colour, as the touch controls beside it take; a control does not take its
        /// parent's (the black form would hide its text).
        /// </summary>
        public ucUserControl()
        {
            ForeColor = LANTAFEN.Resources.ThemesManager.Theme.InfoTextClr;
        }

        private bool locked;
        public virtual bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        /// <summary>
        /// Whether OnPaint outlines the control with BorderColor, BorderWidth pixels wide.
        /// </summary>
        public bool Border { get; set; }

        /// <summary>
        /// Whether OnPaint draws a line along the bottom edge with BorderColor.
        /// </summary>
        public bool BottomBorder { get; set; }

        private Color borderColor = Color.Gray;
        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        private int borderWidth = 1;
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value; }
        }

        protected EventHandler TappedEvent;
        public event EventHandler Tapped
        {
            add { TappedEvent += value; }
            remove { TappedEvent -= value; }
        }

        protected virtual void OnTap(GestureEventArgs e)
        {
            EventHandler handler = TappedEvent;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnDoubleTap(EventArgs e)
        {
        }

        protected virtual void OnHold(EventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Border)
            {
                using (Pen pen = new Pen(BorderColor, BorderWidth))
                    GraphicsHelper.DrawRectangle(e.Graphics, pen, ClientRectangle);
            }
            if (BottomBorder)
            {
                using (Pen pen = new Pen(BorderColor, BorderWidth))
                    e.Graphics.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            }
        }

        /// <summary>
        /// A window made before the control had a parent window (its handle taken in a constructor)
        /// stays outside the parent's window under Mono while hidden: it is put there when shown.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (value && IsHandleCreated && Parent != null && Parent.IsHandleCreated)
                Native.SetParent(Handle, Parent.Handle);
            base.SetVisibleCore(value);
        }

        protected override void WndProc(ref Message m)
        {
            m.Result = WndProc(m.HWnd, (WM)m.Msg, m.WParam, m.LParam);
            if (!IsDisposed)
                gestures.Process(m.HWnd, (WM)m.Msg, m.LParam, WndProc);
        }

        /// <summary>
        /// Handles the tap, double tap and hold gestures; other messages get the default
        /// handling of the control.
        /// </summary>
        protected virtual IntPtr WndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.GESTURE)
                return ucBaseControl.DefGestureProc(this, wParam, lParam, Locked, OnTap, OnDoubleTap, OnHold);
            Message m = Message.Create(hWnd, (int)msg, wParam, lParam);
            base.WndProc(ref m);
            return m.Result;
        }
    }
}
