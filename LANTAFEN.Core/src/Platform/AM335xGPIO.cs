/*
 * Implements IGPIO over a native GPIO driver handle held in one static field, so all instances
 * share it. Initialize must succeed before the pin calls do anything; until then they return false
 * or the value -1 cast to the enum.
 */
using System;
using SelreFen.OS.Platform;
using SelreFen.OS;

namespace LANTAFEN.Core.Platform
{
	/// <summary>
	/// AM335xGPIO对象
	/// </summary>
	public class AM335xGPIO : IGPIO
	{
		/// <summary>
		/// Shared by every instance: UnInitialize on one instance closes the handle for all.
		/// </summary>
		private static IntPtr GpioHandle = IntPtr.Zero;

		#region IGPIO 成员

		public bool Initialize()
		{
			// Re-initializing closes any open handle first, so repeated calls do not leave one
			// open.
			if (!Native.IsInvalidHandle(GpioHandle))
			{
				//handle is opend
				GPIONative.GPIOClose(GpioHandle);
				GpioHandle = IntPtr.Zero;
			}
			GpioHandle = GPIONative.GPIOOpen();
			// True only if the driver returned a valid handle.
			return !Native.IsInvalidHandle(GpioHandle);
		}
		public bool UnInitialize()
		{
			if (!Native.IsInvalidHandle(GpioHandle))
			{
				//handle is opend
				GPIONative.GPIOClose(GpioHandle);
				GpioHandle = IntPtr.Zero;
			}
			return true;
		}

		public bool SetIOMode(int pinNumber, GPIOMode dir)
		{
			if (Native.IsInvalidHandle(GpioHandle))
				return false;

			GPIONative.GPIOSetMode(GpioHandle, pinNumber, (int)dir);
			return true;
		}
		public GPIOMode GetIOMode(int pinNumber)
		{
			if (Native.IsInvalidHandle(GpioHandle))
				return (GPIOMode)(-1);

			return (GPIOMode)GPIONative.GPIOGetMode(GpioHandle, pinNumber);
		}

		public bool SetLevel(int pinNumber, GPIOLevel level)
		{
			if (Native.IsInvalidHandle(GpioHandle))
				return false;

			// Only Height sets the bit; any other level clears it.
			if (level == GPIOLevel.Height)
				GPIONative.GPIOSetBit(GpioHandle, pinNumber);
			else
				GPIONative.GPIOClrBit(GpioHandle, pinNumber);
			return true;
		}
		public GPIOLevel GetLevel(int pinNumber)
		{
			if (Native.IsInvalidHandle(GpioHandle))
				return (GPIOLevel)(-1);

			// The driver's raw bit value is cast straight to GPIOLevel.
			return (GPIOLevel)GPIONative.GPIOGetBit(GpioHandle, pinNumber);
		}

		#endregion
	}

}
