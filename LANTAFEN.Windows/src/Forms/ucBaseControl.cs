using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using SelreFen.OS;
using LANTAFEN.Resources;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// Base of the touch controls. Every message goes through DefWndProc(hWnd, msg, wParam,
    /// lParam), which derived controls override; a WM_GESTURE tap raises Tapped. The gesture
    /// messages are made from the mouse messages (SelreFen.OS.GestureRecognizer).
    /// </summary>
    public class ucBaseControl : Control
    {
        /// <summary>
        /// Evaluated once per process and shared by all controls.
        /// </summary>
        protected static readonly bool IsDesignMode = Utility.IsDesignTime;

        private readonly GestureRecognizer gestures = new GestureRecognizer();

        private bool locked;
        /// <summary>
        /// A locked control shows the lock prompt instead of reacting while the screen is locked.
        /// </summary>
        public virtual bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }

        public new virtual bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// When true, taps on this control are handed to its parent.
        /// </summary>
        public bool IsForwardingClickToParent { get; set; }

        /// <summary>
        /// Key of the text in StringsManager; while it gives a text, Text returns that text.
        /// </summary>
        public string LocalizableTextKeyword { get; set; }

        public override string Text
        {
            get
            {
                if (!string.IsNullOrEmpty(LocalizableTextKeyword))
                {
                    string text = StringsManager.GetString(LocalizableTextKeyword);
                    if (!string.IsNullOrEmpty(text))
                        return text;
                }
                return base.Text;
            }
            set { base.Text = value; Invalidate(); }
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

        protected Form FindFormInternal()
        {
            return FindForm();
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
            m.Result = DefWndProc(m.HWnd, (WM)m.Msg, m.WParam, m.LParam);
            if (!IsDisposed)
                gestures.Process(m.HWnd, (WM)m.Msg, m.LParam, DefWndProc);
        }

        /// <summary>
        /// Handles the tap, double tap and hold gestures; other messages get the default
        /// handling of the control.
        /// </summary>
        protected virtual IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            if (msg == WM.GESTURE)
                return DefGestureProc(this, wParam, lParam, Locked, OnTap, OnDoubleTap, OnHold);
            Message m = Message.Create(hWnd, (int)msg, wParam, lParam);
            base.WndProc(ref m);
            return m.Result;
        }

        /// <summary>
        /// Default handling of WM_GESTURE: a tap, double tap or hold raises its handler, unless
        /// Utils takes the click (splash, touch disabled, screen locked). Other gestures go on to
        /// the parent window, as DefWindowProc passes them on.
        /// </summary>
        internal static IntPtr DefGestureProc(Control control, IntPtr wParam, IntPtr lParam, bool locked, Action<GestureEventArgs> onTap, Action<EventArgs> onDoubleTap, Action<EventArgs> onHold)
        {
            GESTUREINFO gi = new GESTUREINFO();
            gi.cbSize = Marshal.SizeOf(gi);
            if (!Native.GetGestureInfo(lParam, ref gi))
                return IntPtr.Zero;
            if (gi.dwID != GID.SELECT && gi.dwID != GID.DOUBLETAP && gi.dwID != GID.HOLD)
                return control.Parent != null ? Native.SendMessage(control.Parent.Handle, WM.GESTURE, wParam, lParam) : IntPtr.Zero;
            if (Utils.IsClickEventHandled(locked))
                return IntPtr.Zero;

            Point pt = control.PointToClient(new Point(gi.ptsLocation.X, gi.ptsLocation.Y));
            if (gi.dwID == GID.SELECT)
                onTap(new GestureEventArgs(pt.X, pt.Y));
            else if (gi.dwID == GID.DOUBLETAP)
                onDoubleTap(EventArgs.Empty);
            else
                onHold(EventArgs.Empty);
            return IntPtr.Zero;
        }
    }
}
