/*
 * Updates the board firmware over serial port COM0 and reads version strings out of firmware
 * files. Update checks the files with CheckFile, cuts the mainboard supply through a GPIO pin,
 * restores it and starts loading on a background thread, then blocks until the port wrapper
 * signals that loading has finished. The result and error text go into the shared static Message,
 * which HasError reads, and status text is shown through the Splash singleton.
 */
using System;
using System.Text;
using System.IO;
using System.IO.Ports;
using LANTAFEN.Core;
using LANTAFEN.Resources;
using System.Threading;
using System.Text.RegularExpressions;
using SelreFen.OS.Platform;
using SelreFen.Application.Core;

namespace App.Updater
{
    class Electricity
    {
        public static iVersion HWVersion = new iVersion();
        public static iVersion FWVersion = new iVersion();
        public static iVersion FPGAFWVersion = new iVersion("LANTAFEN-MP V00.03");
        public static iVersion FPGAHWVersion = new iVersion("LANTAFEN-ME V00.03.00.10");

        /// <summary>
        /// True whenever Message holds a nonzero code; a failed Update sets it either from the port
        /// wrapper or to 5 on an exception.
        /// </summary>
        public static bool HasError
        {
            get { return Message.ErrorCode != 0; }
        }

        public static ErrorMessage Message = new ErrorMessage();

        /// <summary>
        /// Sets the pin level before switching the pin to output, so it drives the chosen level
        /// from the start; if the first call fails, the mode call is skipped and false is returned.
        /// </summary>
        public static bool PowerOff()
        {
            return GPIO.SetLevel(Gpios.MAINBOARD_5V_STATE, GPIOLevel.High) && GPIO.SetIOMode(Gpios.MAINBOARD_5V_STATE, GPIOMode.Output);
        }

        /// <summary>
        /// Same sequence as PowerOff, but with the level low.
        /// </summary>
        public static bool PowerOn()
        {
            return GPIO.SetLevel(Gpios.MAINBOARD_5V_STATE, GPIOLevel.Low) && GPIO.SetIOMode(Gpios.MAINBOARD_5V_STATE, GPIOMode.Output);
        }

        public static bool Update(string elecFileName, string fpgaFileName)
        {
            if (CheckFile(elecFileName, fpgaFileName))
            {
                Splash.Entity.ShowMessage(Resources.GetString("AppUpdater_Electricity_UpdateMessage"));
                EIWare com = new EIWare("COM0", 115200, Parity.None, 8, StopBits.One);
                try
                {
                    Log.WriteLine("Electricity","COM Openning...");
                    com.Open();
                    Log.WriteLine("Electricity", "COM0 Opened "+com.IsOpen.ToString());
                    // Power is cut while the port is already open and stays off for five seconds
                    // before it is restored.
                    bool b = PowerOff();
                    Log.WriteLine("Electricity", "DO-0 pulled down:"+b.ToString());
                    Thread.Sleep(5000);

                    bool succuss = true;
                    // The thread is built here but started only after PowerOn; it sets succuss,
                    // which the closure captures.
                    Thread thread = new Thread(delegate()
                    {
                        Log.WriteLine("Electricity", "LoadFirmware Start.");
                        succuss = com.LoadFirmware(elecFileName, fpgaFileName);
                        Log.WriteLine("Electricity", "LoadFirmware Completed.");
                    });
                    thread.IsBackground = true;
                    Thread.Sleep(200);
                    
                    bool b2 = PowerOn();
                    Log.WriteLine("Electricity", "DO-0 pulled up:"+b2.ToString());
                    
                    thread.Start();

                    // Blocks until the wrapper signals its load event; succuss is read only after
                    // that.
                    com.LoadEvent.WaitOne();
                    Thread.Sleep(100);
                    if(com.IsOpen)com.Close();
                    if (!succuss)
                    {
                        // On failure the wrapper's ErrorMessage replaces the shared one, so
                        // HasError reports its code.
                        Message = com.Message;
                        Splash.Entity.ShowMessage(com.Message.Message);
                    }
                    return succuss;
                }
                catch (Exception ex)
                {
                    Message.ErrorCode = 5;
                    Message.Message = ex.Message;
                    Log.WriteLine("Electricity Exception", ex.Message);
                    Log.WriteLine("Electricity Exception", ex.StackTrace);
                    Splash.Entity.ShowMessage(ex.Message);
                    return false;
                }
            }
            return false;
        }

        private static bool CheckFile(string elecfile, string fpgafile)
        {
            // Both names empty means there is nothing to load, so the result is false; otherwise
            // each non-empty name must exist, so ("", "fpga.bin") with fpga.bin present gives
            // true.
            if (string.IsNullOrEmpty(elecfile) && string.IsNullOrEmpty(fpgafile)) return false;
            bool succuss = true;
            if (!string.IsNullOrEmpty(elecfile)) succuss = succuss && File.Exists(elecfile);
            if (!string.IsNullOrEmpty(fpgafile)) succuss = succuss && File.Exists(fpgafile);
            return succuss;
        }

        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            iVersion v=new iVersion();
            // The whole file is read and decoded as ASCII; File.Open throws if the file is
            // missing, and if nothing matches, the returned version keeps its default text.
            FileStream fileStream = File.Open(fileName, FileMode.Open);
            Byte[] buffer = new Byte[fileStream.Length];
            fileStream.Read(buffer, 0, buffer.Length);
            fileStream.Close();
            string data = System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            //LANTAFEN-FAI     QR V00.03.00.08  -> LANTAFEN-... V00.03
            Regex re = new Regex(@"(?<1>\w{3}-\S+ V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            // Group 1 holds the text from the three word characters through the second two-digit
            // field, and the match also needs one more character after it that is outside the
            // bracketed set.
            Match m = re.Match(data);
            if (m.Success)
            {
                v.Text = m.Groups[1].Value;
            }
            return v;
        }

        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            iVersion v = new iVersion();
            FileStream fileStream = File.Open(fileName, FileMode.Open);
            Byte[] buffer = new Byte[fileStream.Length];
            fileStream.Read(buffer, 0, buffer.Length);
            fileStream.Close();
            string data = System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            //LANTAFEN-FAI     QR V00.03.00.08  -> LANTAFEN-... V00.03.00.08
            Regex re = new Regex(@"\w{3}-\S+ V\d{2}.\d{2}.\d{2}.\d{2}");
            // Unlike the firmware pattern, the whole match is kept, and it must include all four
            // two-digit fields.
            Match m = re.Match(data);
            if (m.Success)
            {
                v.Text = m.Value;
            }
            return v;
        }
    }
}
