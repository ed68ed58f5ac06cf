using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// The WinCE (coredll) calls the programs make, done with WinForms and GDI+ so they run under
    /// Mono. Window handles are those of Control.Handle; a DC is the HDC of a control's Graphics.
    /// </summary>
    public static partial class Native
    {
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        public const int DT_VCENTER = 0x00000004;
        public const int DT_END_ELLIPSIS = 0x00008000;
        public const int DT_WORD_ELLIPSIS = 0x00040000;

        public static bool IsInvalidHandle(IntPtr handle)
        {
            return handle == IntPtr.Zero || handle == INVALID_HANDLE_VALUE;
        }

        public static int GetTickCount()
        {
            return Environment.TickCount;
        }

        public static ushort GetUserDefaultLangID()
        {
            return (ushort)CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>
        /// Product version of a program file; the assembly version when the file has no version
        /// resource.
        /// </summary>
        public static Version GetProductVersionCe(string fileName)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fileName);
            if (info.ProductMajorPart != 0 || info.ProductMinorPart != 0 || info.ProductBuildPart != 0 || info.ProductPrivatePart != 0)
                return new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart, info.ProductPrivatePart);
            return AssemblyName.GetAssemblyName(fileName).Version;
        }

        #region windows and messages

        /// <summary>
        /// An open form of this process with the given title; the class name is not checked.
        /// </summary>
        public static IntPtr FindWindow(string className, string windowName)
        {
            foreach (Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (windowName == null || form.Text == windowName)
                    return form.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Above 0 while this thread is in SendMessage: the message is a sent one, not input.
        /// </summary>
        [ThreadStatic]
        internal static int sendDepth;

        private static readonly MethodInfo ControlWndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Hands a message to the window procedure of the control, on its thread. WM_SETREDRAW
        /// does nothing (WinForms paints on its own) and WM_PAINT repaints at once.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null || control.IsDisposed)
                return IntPtr.Zero;
            if (control.InvokeRequired)
                return (IntPtr)control.Invoke(new Func<IntPtr, WM, IntPtr, IntPtr, IntPtr>(SendMessage), hWnd, msg, wParam, lParam);

            switch (msg)
            {
                case WM.SETREDRAW:
                    return IntPtr.Zero;
                case WM.PAINT:
                    control.Refresh();
                    return IntPtr.Zero;
            }
            object[] args = new object[] { Message.Create(hWnd, (int)msg, wParam, lParam) };
            sendDepth++;
            try
            {
                ControlWndProc.Invoke(control, args);
            }
            finally
            {
                sendDepth--;
            }
            return ((Message)args[0]).Result;
        }

        public static IntPtr SendMessage(IntPtr hWnd, WM msg, IntPtr wParam, ref COPYDATASTRUCT lParam)
        {
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                Marshal.StructureToPtr(lParam, data, false);
                return SendMessage(hWnd, msg, wParam, data);
            }
            finally
            {
                Marshal.FreeHGlobal(data);
            }
        }

        private static readonly MethodInfo XplatSetParent = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SetParent", BindingFlags.Static | BindingFlags.NonPublic);

        /// <summary>
        /// Puts the child's window into the new parent's window (Mono's own reparenting, which it
        /// does for a shown control only).
        /// </summary>
        public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
        {
            return (IntPtr)XplatSetParent.Invoke(null, new object[] { hWndChild, hWndNewParent });
        }

        public static Point LParamToPoint(int lParam)
        {
            return new Point((short)(lParam & 0xFFFF), (short)((lParam >> 16) & 0xFFFF));
        }

        public static bool GetClientRect(IntPtr hWnd, ref RECT rect)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            Rectangle r = control.ClientRectangle;
            rect = new RECT(r.Left, r.Top, r.Right, r.Bottom);
            return true;
        }

        public static bool InvalidateRect(IntPtr hWnd, ref RECT rect, bool erase)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            control.Invalidate(Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom));
            return true;
        }

        private const uint SW_SCROLLCHILDREN = 0x0001;

        /// <summary>
        /// The contents move by (dx, dy): the window is repainted and, with SW_SCROLLCHILDREN, the
        /// child controls are moved.
        /// </summary>
        public static int ScrollWindowEx(IntPtr hWnd, int dx, int dy, uint flags)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return 0;
            if ((flags & SW_SCROLLCHILDREN) != 0)
            {
                foreach (Control child in control.Controls)
                    child.Location = new Point(child.Left + dx, child.Top + dy);
            }
            control.Invalidate();
            return 1;
        }

        private static int cursorCount = 0;

        /// <summary>
        /// Counts shows and hides as Windows does: the cursor is visible while the count is at
        /// least 0. Returns the new count.
        /// </summary>
        public static int ShowCursor(bool show)
        {
            if (show)
            {
                if (++cursorCount == 0)
                    Cursor.Show();
            }
            else
            {
                if (--cursorCount == -1)
                    Cursor.Hide();
            }
            return cursorCount;
        }

        #endregion

        #region device contexts and drawing

        [StructLayout(LayoutKind.Sequential)]
        public struct PAINTSTRUCT
        {
            public IntPtr hdc;
        }

        /// <summary>
        /// The Graphics behind each DC handed out by GetDC, until ReleaseDC.
        /// </summary>
        private static readonly Dictionary<IntPtr, Graphics> deviceContexts = new Dictionary<IntPtr, Graphics>();

        public static IntPtr GetDC(IntPtr hWnd)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return IntPtr.Zero;
            Graphics graphics = control.CreateGraphics();
            IntPtr hdc = graphics.GetHdc();
            lock (deviceContexts)
                deviceContexts[hdc] = graphics;
            return hdc;
        }

        /// <summary>
        /// The controls have no frame, so the window DC is the client DC.
        /// </summary>
        public static IntPtr GetWindowDC(IntPtr hWnd)
        {
            return GetDC(hWnd);
        }

        public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
        {
            Graphics graphics;
            lock (deviceContexts)
            {
                if (!deviceContexts.TryGetValue(hDC, out graphics))
                    return 0;
                deviceContexts.Remove(hDC);
            }
            graphics.ReleaseHdc(hDC);
            graphics.Dispose();
            return 1;
        }

        /// <summary>
        /// WinForms validates the window itself after painting: a DC to draw on is all there is
        /// to get.
        /// </summary>
        public static IntPtr BeginPaint(IntPtr hWnd, ref PAINTSTRUCT paint)
        {
            paint.hdc = GetDC(hWnd);
            return paint.hdc;
        }

        public static bool EndPaint(IntPtr hWnd, ref PAINTSTRUCT paint)
        {
            return ReleaseDC(hWnd, paint.hdc) != 0;
        }

        /// <summary>
        /// Size of the text laid out in the rectangle's width, broken at words.
        /// </summary>
        public static Size MeasureString(IntPtr hWnd, string text, Rectangle rect, Font font)
        {
            return TextRenderer.MeasureText(text, font, rect.Size, TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// Draws text with DT_ flags (TextFormatFlags has the same values).
        /// </summary>
        public static void DrawText(Graphics graphics, string text, Font font, Color color, Rectangle rect, int format)
        {
            TextRenderer.DrawText(graphics, text, font, rect, color, (TextFormatFlags)format);
        }

        /// <summary>
        /// A rounded rectangle filled with fillColor and outlined with a pen of the given style.
        /// </summary>
        public static void RoundRect(Graphics graphics, DashStyle style, int penWidth, Color penColor, Color fillColor, Rectangle rect, int ellipseWidth, int ellipseHeight)
        {
            Rectangle r = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddArc(r.Left, r.Top, ellipseWidth, ellipseHeight, 180, 90);
                path.AddArc(r.Right - ellipseWidth, r.Top, ellipseWidth, ellipseHeight, 270, 90);
                path.AddArc(r.Right - ellipseWidth, r.Bottom - ellipseHeight, ellipseWidth, ellipseHeight, 0, 90);
                path.AddArc(r.Left, r.Bottom - ellipseHeight, ellipseWidth, ellipseHeight, 90, 90);
                path.CloseFigure();
                using (Brush brush = new SolidBrush(fillColor))
                    graphics.FillPath(brush, path);
                using (Pen pen = new Pen(penColor, penWidth))
                {
                    pen.DashStyle = style;
                    graphics.DrawPath(pen, path);
                }
            }
        }

        #endregion
    }
}
