using System;

namespace SelreFen.OS
{
    /// <summary>
    /// Device calls of coredll. Here there is no WinCE driver to open (backlight BKL1:, flash
    /// DSK1: ...): CreateFile answers as Windows does for a missing device and the I/O controls
    /// fail, so the callers take their "not available" path. The wave-out volume is kept for the
    /// process, as the mixer would keep it.
    /// </summary>
    public static partial class Native
    {
        public const uint GENERIC_READ = 0x80000000;
        public const uint GENERIC_WRITE = 0x40000000;
        public const uint OPEN_EXISTING = 3;
        public const int MMSYSERR_NOERROR = 0;

        public static IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile)
        {
            return INVALID_HANDLE_VALUE;
        }

        public static bool CloseHandle(IntPtr handle)
        {
            return false;
        }

        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, IntPtr inBuffer, int inBufferSize, byte[] outBuffer, int outBufferSize, ref int bytesReturned, IntPtr overlapped)
        {
            bytesReturned = 0;
            return false;
        }

        public static bool DeviceIoControl(IntPtr device, uint ioControlCode, byte[] inBuffer, int inBufferSize, byte[] outBuffer, int outBufferSize, IntPtr bytesReturned, IntPtr overlapped)
        {
            return false;
        }

        public static int DeviceIoControl(IntPtr device, int ioControlCode, byte[] inBuffer, int inBufferSize, byte[] outBuffer, int outBufferSize, ref int bytesReturned, IntPtr overlapped)
        {
            bytesReturned = 0;
            return 0;
        }

        private static uint waveOutVolume = 0xFFFFFFFF;

        public static int WaveOutGetVolume(IntPtr waveOut, ref uint volume)
        {
            volume = waveOutVolume;
            return MMSYSERR_NOERROR;
        }

        public static int WaveOutSetVolume(IntPtr waveOut, uint volume)
        {
            waveOutVolume = volume;
            return MMSYSERR_NOERROR;
        }
    }
}
