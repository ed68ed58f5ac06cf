using System;
using Microsoft.Win32;

using SelreFen.OS;

using LANTAFEN.Core.Settings;


namespace LANTAFEN.Core.Platform
{
    /// <summary>
    /// http://stackoverflow.com/questions/734615/how-to-set-volume-for-waveout-device
    /// </summary>
    public static class Multimedia
    {
        /// <summary>
        /// 音量最小值
        /// </summary>
        public const uint WAV_VOLUME_MIN = 0;

        /// <summary>
        /// Only lowers the level, never raises it. Device and registry are both written so the
        /// lowered value survives a restart.
        /// </summary>
        public static void InitializeVolume()
        {
            UInt16 volume = GetWaveOutVolume();
            if (volume > LANTAFENConfiguration.VolumeMax)
            {
                volume = LANTAFENConfiguration.VolumeMax;
                SetWaveOutVolume(volume);
                RefreshAudioRegister(volume);
            }
        }



        /// <summary>
        ///  取系统当前音量，值为0～65535，左右声道不相关
        /// </summary>
        /// <returns></returns>
        private static UInt16 GetWaveOutVolume()
        {
            UInt32 lpdwVolume = 0;
            int Res = Native.WaveOutGetVolume(IntPtr.Zero, ref lpdwVolume);
            // 回传时左右声道一致，所以只取一个就可以
            return (UInt16)(lpdwVolume & 0xFFFF);
        }

        /// <summary>
        ///  设置系统当前音量，传入参数为0～65535，左右声道不相关
        /// </summary>
        /// <param name="volume"></param>
        /// <returns></returns>
        private static Boolean SetWaveOutVolume(UInt16 volume)
        {
            // The level is copied into both the low (left) and high (right) words.
            // For example, 0x8000 is sent as 0x80008000.
            if (Native.WaveOutSetVolume(IntPtr.Zero, (UInt32)volume | ((UInt32)volume << 16)) == Native.MMSYSERR_NOERROR)
                return true;
            else
                return false;
        }

        

        public static UInt32 GetWaveOutVolumePercent()
        {
            UInt16 volume = GetWaveOutVolume();
            // The percent is relative to VolumeMax, not 65535. With VolumeMax 40000 and device
            // 20000 this gives 50. It is capped at 100 because the device can be set above
            // VolumeMax elsewhere.
            UInt32 volumePercent = (UInt32)Math.Round(((UInt32)volume) * 100.0 / LANTAFENConfiguration.VolumeMax, 0);
            return volumePercent > 100 ? 100 : volumePercent;
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="percentValue"></param>
        public static bool SetWaveOutVolumePercent(float percentValue)
        {
            // Truncates rather than rounds; 50.0 with VolumeMax 40000 gives 20000. A percent above
            // 100 yields a level above VolumeMax.
            UInt16 volume = (UInt16)(percentValue * ((UInt32)LANTAFENConfiguration.VolumeMax) / 100f + 0.0f);
            return SetWaveOutVolume(volume);
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="percentValue"></param>
        public static void RefreshAudioRegister(float percentValue)
        {
            UInt16 volume = (UInt16)(percentValue * ((UInt32)LANTAFENConfiguration.VolumeMax) / 100f + 0.0f);
            RefreshAudioRegister(volume);
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        /// <param name="volume"></param>
        public static void RefreshAudioRegister(UInt16 volume)
        {
            // Uses the same high-word packing as SetWaveOutVolume, so the registry holds the same
            // value the device receives.
            SetAudioRegister((UInt32)volume | ((UInt32)volume << 16));
        }

        /// <summary>
        /// 设置音量
        /// </summary>
        public static void SetAudioRegister(UInt32 vol)
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey("ControlPanel\\Volume", true);
            if (key != null)
            {
                // The cast is unchecked and wraps, so 0x80008000 is stored as a negative Int32
                // DWORD.
                key.SetValue("Volume", (Int32)vol);
                key.Close();
            }
        }

        /// <summary>
        /// 读取音量
        /// </summary>
        public static UInt32 GetAudioRegister()
        {
            // This is returned unchanged when the Volume key cannot be opened.
            UInt32 some_value = UInt32.MaxValue;
            RegistryKey key = Registry.CurrentUser.OpenSubKey("ControlPanel\\Volume", true);
            if (key != null)
            {
                object obj = key.GetValue("Volume");
                key.Close();
                
                Int32 ret = (Int32)obj;
                some_value = (UInt32)ret;
            }

            return some_value;
        }
    }
}
