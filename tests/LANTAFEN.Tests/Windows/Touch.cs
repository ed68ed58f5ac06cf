using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace LANTAFEN.Tests.Windows
{
    /// <summary>
    /// Real pointer input on the X display (XTest), as a finger on the touch screen gives it, and
    /// a look at what the screen shows.
    /// </summary>
    internal static class Touch
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, int isPress, ulong delay);

        private static readonly Lazy<IntPtr> Display = new Lazy<IntPtr>(() => XOpenDisplay(IntPtr.Zero));

        /// <summary>
        /// Lets the forms of this thread handle what has arrived for the given time.
        /// </summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        public static void MoveTo(Control control, Point client)
        {
            Point screen = control.PointToScreen(client);
            XTestFakeMotionEvent(Display.Value, -1, screen.X, screen.Y, 0);
            XFlush(Display.Value);
            Pump(30);
        }

        public static void Press(bool down)
        {
            XTestFakeButtonEvent(Display.Value, 1, down ? 1 : 0, 0);
            XFlush(Display.Value);
            Pump(30);
        }

        public static void Tap(Control control, Point client)
        {
            MoveTo(control, client);
            Press(true);
            Press(false);
        }

        /// <summary>
        /// Presses at from, moves in steps to to, releases there.
        /// </summary>
        public static void Drag(Control control, Point from, Point to)
        {
            MoveTo(control, from);
            Press(true);
            for (int i = 1; i <= 10; i++)
                MoveTo(control, new Point(from.X + (to.X - from.X) * i / 10, from.Y + (to.Y - from.Y) * i / 10));
            Press(false);
        }

        /// <summary>
        /// The colour the screen shows at a point of the control.
        /// </summary>
        public static Color ScreenColor(Control control, Point client)
        {
            Point screen = control.PointToScreen(client);
            using (Bitmap pixel = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(pixel))
                    g.CopyFromScreen(screen, Point.Empty, new Size(1, 1));
                return pixel.GetPixel(0, 0);
            }
        }
    }
}
