/*
 * Carries the X and Y position of a touch gesture to its handlers.
 */
using System;
using System.Security;

namespace LANTAFEN.Windows.Forms
{
    /// <summary>
    /// 为触摸手势事件(如Tap和Pan)提供数据。
    /// </summary>
    public class GestureEventArgs :EventArgs
    {
        public int X { get; set; }
        public int Y { get; set; }

        public GestureEventArgs(int x,int y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Shared instance with coordinates -1, -1, usable where no position applies.
        /// </summary>
        public static readonly GestureEventArgs Empty = new GestureEventArgs(-1, -1);

    }
}
