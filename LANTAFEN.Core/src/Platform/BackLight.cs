/*
 * Drives the display backlight through a device handle opened by its device name. It reads and
 * writes a raw level with DeviceIoControl and maps that level linearly onto 0 to 100 percent
 * between BACKLIGHT_MIN and BACKLIGTH_MAX. The static constructor opens the handle on first use;
 * Unitialize closes it and Initialize can open it again.
 */
using System;
using System.Text;
using SelreFen.OS;

namespace LANTAFEN.Core.Platform
{
  public static class BackLight
  {
    private static IntPtr g_hBackLight = IntPtr.Zero;
    
    private const string BACKLIGHTNAME = "BKL1:";
    private const uint CTRL_CODE_READ = 0x02;
    private const uint CTRL_CODE_WRITE = 0x01;
    public const int BACKLIGHT_MIN = 200;
    public const int BACKLIGTH_MAX = 4095;	// 100 %

    private static bool IsHandleValid
    {
      get
      {
        return g_hBackLight != IntPtr.Zero && g_hBackLight != Native.INVALID_HANDLE_VALUE;
      }
    }

    static BackLight()
    {
      Initialize();
    }

    public static bool Initialize()
    {
      // Opens only while the stored handle is zero. A failed open stores a non-zero invalid
      // handle, so later calls just return false until Unitialize resets it to zero.
      if (g_hBackLight == IntPtr.Zero)
        g_hBackLight = Native.CreateFile(BACKLIGHTNAME, Native.GENERIC_WRITE | Native.GENERIC_READ,
          0, IntPtr.Zero,
          Native.OPEN_EXISTING,
          0,
          IntPtr.Zero);

      return IsHandleValid;
    }

    public static void Unitialize()
    {
      if (g_hBackLight != IntPtr.Zero)
      {
        Native.CloseHandle(g_hBackLight);
        g_hBackLight = IntPtr.Zero;
      }
    }

    public static uint GetBackLightPercent()
    {
      // Integer math truncates: raw 2147 gives 1947 * 100 / 3895 = 49, one below the 50 percent
      // that produced it.
      uint percentValue = (GetBackLightRawValue() - BackLight.BACKLIGHT_MIN) * 100 / (BackLight.BACKLIGTH_MAX - BackLight.BACKLIGHT_MIN);
      return (percentValue > 100) ? 100 : percentValue;
    }

    private static uint GetBackLightRawValue()
    {
      byte[] buf = new byte[4];
      int read = 0;
      bool ret = false;

      if (IsHandleValid)
        ret = Native.DeviceIoControl(g_hBackLight, CTRL_CODE_READ, IntPtr.Zero, 0, buf, buf.Length, ref read, IntPtr.Zero);

      // A level of 0 is returned when the handle is invalid or the device read fails.
      if (ret)
      {
        return BitConverter.ToUInt32(buf, 0);
      }
      else
        return 0;
    }

    /// <summary>
    /// Set the percent value of back light
    /// </summary>
    /// <returns>true: success; false: failed</returns>
    public static bool SetBackLightPercent(uint percentValue)
    {
      // For example, 50 percent gives 50 * 3895 / 100 + 200 = 2147. Inputs above 100 overshoot and
      // are capped to BACKLIGTH_MAX by SetBackLightRawValue.
      uint bklValue = percentValue * (BackLight.BACKLIGTH_MAX - BackLight.BACKLIGHT_MIN) / 100 + BackLight.BACKLIGHT_MIN;
      return SetBackLightRawValue(bklValue);
    }

    private static bool SetBackLightRawValue(uint backLightValue)
    {
      byte[] buf = BitConverter.GetBytes(backLightValue > BackLight.BACKLIGTH_MAX ? BackLight.BACKLIGTH_MAX : backLightValue);
      return IsHandleValid && Native.DeviceIoControl(g_hBackLight, CTRL_CODE_WRITE, buf, buf.Length, null, 0, IntPtr.Zero, IntPtr.Zero);
    }
  }
}
