using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// Stands in for the WinCE gesture engine, which Mono does not have: makes the WM_GESTURE
    /// messages of one window from its left-button mouse messages. A press and release in place
    /// is GID.SELECT (GID.DOUBLETAP when the press was a double click); a move beyond a few
    /// pixels is GID.PAN (GF.BEGIN, then GF.NONE per move, then GF.END); a fast release ends the
    /// pan with GF.INERTIA and adds GID.SCROLL with direction and speed.
    /// </summary>
    public sealed class GestureRecognizer
    {
        private const int PanThreshold = 5;          // pixels
        private const int FlickVelocity = 500;       // pixels per second
        private const int VelocityWindow = 100;      // milliseconds of movement the speed is taken from

        private bool pressed;
        private bool doublePress;
        private bool panning;
        private Point start;
        private readonly Queue<KeyValuePair<int, Point>> samples = new Queue<KeyValuePair<int, Point>>();

        /// <summary>
        /// Feeds one message the window got. Each gesture it makes is handed to wndProc as
        /// (hWnd, WM.GESTURE, dwID, gesture info handle); the handle is valid for
        /// Native.GetGestureInfo during that call.
        /// </summary>
        public void Process(IntPtr hWnd, WM msg, IntPtr lParam, Func<IntPtr, WM, IntPtr, IntPtr, IntPtr> wndProc)
        {
            // Messages handed on with SendMessage are no touch input (CE read the touch panel).
            if (Native.sendDepth > 0)
                return;
            if (msg != WM.LBUTTONDOWN && msg != WM.LBUTTONDBLCLK && msg != WM.MOUSEMOVE && msg != WM.LBUTTONUP)
                return;
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return;
            Point pt = control.PointToScreen(Native.LParamToPoint(lParam.ToInt32()));
            int now = Environment.TickCount;

            if (msg == WM.LBUTTONDOWN || msg == WM.LBUTTONDBLCLK)
            {
                pressed = true;
                doublePress = msg == WM.LBUTTONDBLCLK;
                panning = false;
                start = pt;
                samples.Clear();
                samples.Enqueue(new KeyValuePair<int, Point>(now, pt));
                return;
            }
            if (!pressed)
                return;

            samples.Enqueue(new KeyValuePair<int, Point>(now, pt));
            while (samples.Count > 2 && now - samples.Peek().Key > VelocityWindow)
                samples.Dequeue();

            if (msg == WM.MOUSEMOVE)
            {
                if (!panning && (Math.Abs(pt.X - start.X) > PanThreshold || Math.Abs(pt.Y - start.Y) > PanThreshold))
                {
                    panning = true;
                    Send(hWnd, GID.PAN, GF.BEGIN, start, 0, wndProc);
                }
                if (panning)
                    Send(hWnd, GID.PAN, GF.NONE, pt, 0, wndProc);
                return;
            }

            // WM.LBUTTONUP
            pressed = false;
            if (!panning)
            {
                Send(hWnd, doublePress ? GID.DOUBLETAP : GID.SELECT, GF.NONE, pt, 0, wndProc);
                return;
            }
            panning = false;
            KeyValuePair<int, Point> first = samples.Peek();
            int elapsed = Math.Max(1, now - first.Key);
            int vx = (pt.X - first.Value.X) * 1000 / elapsed;
            int vy = (pt.Y - first.Value.Y) * 1000 / elapsed;
            int velocity = Math.Max(Math.Abs(vx), Math.Abs(vy));
            if (velocity < FlickVelocity)
            {
                Send(hWnd, GID.PAN, GF.END, pt, 0, wndProc);
                return;
            }
            Send(hWnd, GID.PAN, GF.END | GF.INERTIA, pt, 0, wndProc);
            GID_SCROLL_DIR direction = Math.Abs(vx) > Math.Abs(vy)
                ? (vx < 0 ? GID_SCROLL_DIR.RIGHT : GID_SCROLL_DIR.LEFT)
                : (vy < 0 ? GID_SCROLL_DIR.DOWN : GID_SCROLL_DIR.UP);
            Send(hWnd, GID.SCROLL, GF.NONE, pt, ((ulong)direction << 32) | (uint)velocity, wndProc);
        }

        private static void Send(IntPtr hWnd, int id, int flags, Point screenPoint, ulong arguments, Func<IntPtr, WM, IntPtr, IntPtr, IntPtr> wndProc)
        {
            GESTUREINFO gi = new GESTUREINFO();
            gi.dwID = id;
            gi.dwFlags = flags;
            gi.hwndTarget = hWnd;
            gi.ptsLocation.X = (short)screenPoint.X;
            gi.ptsLocation.Y = (short)screenPoint.Y;
            gi.ullArguments = arguments;
            IntPtr handle = Native.OpenGestureInfo(gi);
            try
            {
                wndProc(hWnd, WM.GESTURE, new IntPtr(id), handle);
            }
            finally
            {
                Native.CloseGestureInfo(handle);
            }
        }
    }

    public static partial class Native
    {
        private static readonly Dictionary<IntPtr, GESTUREINFO> gestureInfos = new Dictionary<IntPtr, GESTUREINFO>();
        private static int lastGestureHandle;

        internal static IntPtr OpenGestureInfo(GESTUREINFO gi)
        {
            lock (gestureInfos)
            {
                IntPtr handle = new IntPtr(++lastGestureHandle);
                gi.dwSequenceID = lastGestureHandle;
                gestureInfos[handle] = gi;
                return handle;
            }
        }

        internal static void CloseGestureInfo(IntPtr handle)
        {
            lock (gestureInfos)
                gestureInfos.Remove(handle);
        }

        /// <summary>
        /// The gesture of a WM_GESTURE lParam; false once the message has been handled.
        /// </summary>
        public static bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO gi)
        {
            lock (gestureInfos)
            {
                GESTUREINFO info;
                if (!gestureInfos.TryGetValue(hGestureInfo, out info))
                    return false;
                info.cbSize = gi.cbSize;
                gi = info;
                return true;
            }
        }

        public static GID_SCROLL_DIR GetGIDScrollDirection(ulong arguments)
        {
            return (GID_SCROLL_DIR)((arguments >> 32) & 0xF);
        }

        /// <summary>
        /// Speed of a flick, in pixels per second.
        /// </summary>
        public static int GetGIDScrollVelocity(ulong arguments)
        {
            return (int)(arguments & 0x7FFFFFFF);
        }
    }
}
