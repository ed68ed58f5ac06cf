using System;
using System.IO.Ports;
using SelreFen.Application.Core;

namespace App.Updater
{
    /// <summary>
    /// The LPC1549 controller, loaded through its serial bootloader (IWare) on COM0. The
    /// installed versions are set from the update details; a firmware file carries its versions
    /// as text, like the electrical board's files.
    /// </summary>
    class LPC1549
    {
        public static iVersion HWVersion = new iVersion();
        public static iVersion FWVersion = new iVersion();

        /// <summary>
        /// Why the last load failed.
        /// </summary>
        public static ErrorMessage Message = new ErrorMessage();

        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            return Electricity.GetLocalFirmwareVersion(fileName);
        }

        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            return Electricity.GetLocalHardwareVersion(fileName);
        }

        /// <summary>
        /// Sends the running firmware into its bootloader by command ("Update") and loads the
        /// file; false with Message set when any step fails.
        /// </summary>
        public static bool UpdateByCommand(string fileName)
        {
            Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_Controller_UpdateMessage"));
            IWare com = new IWare("COM0", 115200, Parity.None, 8, StopBits.One);
            try
            {
                com.Open();
                bool success = com.LoadFirmware(fileName, true);
                if (!success)
                    Message = com.Message;
                return success;
            }
            catch (Exception ex)
            {
                Message.ErrorCode = 100;
                Message.Message = ex.Message;
                Log.WriteLine("LPC1549 Exception", ex.Message);
                return false;
            }
        }
    }
}
