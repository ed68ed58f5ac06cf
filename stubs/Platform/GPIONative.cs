// Stand-in for the board's GPIO driver (the WinCE GPIO device that GPIONative opened and drove
// through its P/Invoke calls). There is no such driver here: this keeps the pins of one board in
// memory. Outputs read back what was written; the inputs wired on the board start at their idle
// level (supply-state pins 62 and 63 high, the active-low emergency key on 113 released).
using System;
using System.Collections.Generic;

namespace SelreFen.OS.Platform
{
	public static class GPIONative
	{
		private static readonly object syncObj = new object();
		private static readonly Dictionary<int, int> modes = new Dictionary<int, int>();
		private static readonly Dictionary<int, int> levels = new Dictionary<int, int>() { { 62, 1 }, { 63, 1 }, { 113, 1 } };
		private static int openHandle = 0;
		private static int lastHandle = 0;

		public static IntPtr GPIOOpen()
		{
			lock (syncObj)
			{
				openHandle = ++lastHandle;
				return new IntPtr(openHandle);
			}
		}

		public static void GPIOClose(IntPtr handle)
		{
			lock (syncObj)
			{
				if (IsOpen(handle))
					openHandle = 0;
			}
		}

		public static void GPIOSetMode(IntPtr handle, int pin, int mode)
		{
			lock (syncObj)
			{
				if (IsOpen(handle))
					modes[pin] = mode;
			}
		}

		/// <summary>
		/// Pins never set read as inputs (0); -1 for a handle that is not open.
		/// </summary>
		public static int GPIOGetMode(IntPtr handle, int pin)
		{
			lock (syncObj)
			{
				if (!IsOpen(handle))
					return -1;
				int mode;
				return modes.TryGetValue(pin, out mode) ? mode : 0;
			}
		}

		public static void GPIOSetBit(IntPtr handle, int pin)
		{
			lock (syncObj)
			{
				if (IsOpen(handle))
					levels[pin] = 1;
			}
		}

		public static void GPIOClrBit(IntPtr handle, int pin)
		{
			lock (syncObj)
			{
				if (IsOpen(handle))
					levels[pin] = 0;
			}
		}

		/// <summary>
		/// 1 or 0; -1 for a handle that is not open.
		/// </summary>
		public static int GPIOGetBit(IntPtr handle, int pin)
		{
			lock (syncObj)
			{
				if (!IsOpen(handle))
					return -1;
				int level;
				return levels.TryGetValue(pin, out level) ? level : 0;
			}
		}

		private static bool IsOpen(IntPtr handle)
		{
			return openHandle != 0 && handle.ToInt32() == openHandle;
		}
	}
}
