/*
 * Updates a board through a text-command serial bootloader, and defines the error codes and error
 * record shared with EIWare. LoadFirmware runs a fixed sequence, each step polled against its own
 * deadline. First come an optional Update handshake answered by '!', a '?' query answered by a
 * version string, and a '#' chip erase echoed by '#'. Next comes a raw write of the whole file,
 * and finally a seven-byte reply whose CRC is compared with GetLocalCRC of the same file. A failed
 * step throws IWareException, which LoadFirmware records in Message; the port is closed on both
 * paths and LoadEvent is set afterwards.
 */
using System;
using System.Collections.Generic;
using SelreFen.Comm.Device;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using SelreFen.CRC;
using System.Threading;

namespace App.Updater
{
    /// <summary>
    /// Error record that LoadFirmware fills on failure. ToString joins code and text with a comma,
    /// for example 53,EIWare Write: Update flash data error.
    /// </summary>
    public struct ErrorMessage
    {
        public int ErrorCode;
        public string Message;
        public override string ToString()
        {
            return string.Format("{0},{1}", ErrorCode, Message);
        }
    }
    /// <summary>
    /// Codes 1–5 are thrown by IWare.LoadFirmware and 50–55 by EIWare.LoadFirmware. Failures that
    /// are not IWareException are reported as 100, which has no member here.
    /// </summary>
    internal enum IWareExceptionCode:int
    {
        None=0,
        HandShakeFailed=1,
        HandShakeCheckFaild=2,
        EraseChipFailed=3,
        CRCError=4,
        CRCBufferError=5,

        CDPRestartFailed=6,
        CDPFirmversionCheckFailed=7,
        CDPFirmwareWriteFailed=8,

        FPGA_Ready_GetModeFailed=50,
        FPGA_Ready_IntoFactoryFailed = 51,
        FPGA_EraseFailed=52,
        FPGA_WriteFailed=53,
        FPGA_Finish_GetModeFailed=54,
        FPGA_Finish_IntoUserFailed=55

    }
    class IWare : iDevice
    {
        public ErrorMessage Message = new ErrorMessage();
        public AutoResetEvent LoadEvent = new AutoResetEvent(false);

        /// <summary>
        /// The default link is 115200 baud, no parity, 8 data bits and two stop bits, one stop bit
        /// more than the EIWare default.
        /// </summary>
        public IWare(string portName)
            : base(portName, 115200, Parity.None, 8, StopBits.Two)
        {
        }

        public IWare(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }

        public bool IsOpen
        {
            get
            {
                return Client.IsOpen;
            }
        }
        public int WriteTimeout
        {
            // Reaches the port inside the client by casting to SerialClient, so it throws
            // InvalidCastException if Client is of another type.
            get { return ((SelreFen.Comm.Core.SerialClient)Client).Client.WriteTimeout; }
            set { ((SelreFen.Comm.Core.SerialClient)Client).Client.WriteTimeout = value; }
        }
        public int Available
        { get { return Client.Available; } }
        public void DiscardInBuffer()
        {
            Client.DiscardInputBuffer();
        }
        public void DiscardOutBuffer()
        {
            Client.DiscardOutputBuffer();
        }

        protected byte ReadByte()
        {
            return Client.ReadByte();
        }
        protected int Read(byte[] buffer, int offset, int size)
        {
            return Client.Read(buffer, 0, size);
        }

        protected void Write(string data)
        {
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data);
            Client.Write(buffer);
        }
        protected void Write(byte[] buffer, int offset, int size)
        {
            Client.Write(buffer, offset, size);
        }

        /// <summary>
        /// 读取 串口 所有缓冲的内容
        /// </summary>
        /// <returns></returns>
        public string ReadExisting()
        {
            // Takes only the bytes Available reports at this moment, so a reply still arriving can
            // be split across calls. Callers therefore poll repeatedly and search each chunk.
            if (Client.Available > 0)
            {
                byte[] bytes = new byte[Client.Available];
                Client.Read(bytes, 0, bytes.Length);
                return System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Computes the CRC of the file with bytes 255 through 0x10FF left out. The first 255 bytes
        /// and everything from 0x1100 on are joined, summed by CRCEntity and truncated to 16 bits.
        /// For a 0x2000-byte file the checked buffer is 255 + 0xF00 = 4095 bytes. A missing file
        /// gives 0, and a file shorter than 0x1100 bytes makes the array length negative and
        /// throws.
        /// </summary>
        public static UInt16 GetLocalCRC(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return 0;
            }
            FileStream myStream = File.Open(fileName, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[myStream.Length];
            myStream.Read(buffer, 0, buffer.Length);
            myStream.Close();

            CRCEntity crc = new CRCEntity(CRCCoding.BigEndian);
            byte[] cs = new byte[buffer.Length - 0x1100 + 255];

            Array.Copy(buffer, 0, cs, 0, 255);
            Array.Copy(buffer, 0x1100, cs, 255, buffer.Length - 0x1100);

            UInt16 value = (UInt16)crc.Sum(cs);

            return value;
        }

        public void Open()
        {
            Client.Connect();
        }
        public void Close()
        {
            Client.Close();
        }


        public bool LoadFirmware(string fileName)
        {

           // The handshake is on by default.
           return LoadFirmware(fileName,true);
        }

        public bool LoadFirmware(string fileName,bool isNeedHandShake)
        {

            bool isSuccess = true;
            try
            {
                if (!File.Exists(fileName))
                {
                    Log.WriteLine("IWare Exception", "File not found.");
                    throw new IWareException("File not found.");
                }
                DateTime now = DateTime.Now;
                if (isNeedHandShake)
                {
                    // Resends Update about every millisecond until a '!' appears in whatever has
                    // arrived, for at most 5 s. This loop is skipped when isNeedHandShake is
                    // false.
                    while (true)
                    {
                        Write("Update\r\n");
                        System.Threading.Thread.Sleep(1);
                        string buffer1 = ReadExisting();
                        if (buffer1.IndexOf("!") != -1)
                        {
                            Log.WriteLine("IWare", "Received." + buffer1);
                            Log.WriteLine("IWare", "firmware update: Handshake done.");
                            break;
                        }

                        if ((DateTime.Now - now).TotalSeconds > 5)
                        {
                            Log.WriteLine("IWare", "firmware update: Handshake timeout.");
                            throw new IWareException((int)IWareExceptionCode.HandShakeFailed, "Handshake timeout.");
                        }
                    }
                }
                // The version query is sent only once. Replies are then read every 100 ms and
                // checked against the version pattern; unmatched text is logged and waiting
                // continues until 5 s pass. Application.DoEvents lets pending window messages run
                // between polls.
                Write("?\r\n");
                System.Threading.Thread.Sleep(100);
                now = DateTime.Now;
                while (true)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                    string returnText = ReadExisting();
                    if (!string.IsNullOrEmpty(returnText))
                    {
                        if (System.Text.RegularExpressions.Regex.IsMatch(returnText, @"^.*V|v\d{2}.\d{2}$"))
                        {
                            Log.WriteLine("IWare", "firmware update:Handshake Successfull.");
                            Log.WriteLine("IWare", string.Format("Bootloader:{0}", returnText));
                            break;
                        }
                        else
                        {
                            Log.WriteLine("IWare", string.Format("Bootloader Unkow:{0}", returnText));
                        }
                    }
                    if ((DateTime.Now - now).TotalSeconds > 5)
                    {
                        Log.WriteLine("IWare", "firmware update:Handshake Failed.");
                        throw new IWareException((int)IWareExceptionCode.HandShakeCheckFaild, "Handshake Failed.");
                    }
                }

                System.Threading.Thread.Sleep(200);
                // Starts the chip erase, which counts as done when a '#' is echoed within 5 s.
                Write("#\r\n");
                now = DateTime.Now;
                while (true)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                    string buffer1 = ReadExisting();
                    if (buffer1.IndexOf("#") != -1)
                    {
                        Log.WriteLine("IWare", "firmware update: Chip erased done.");
                        break;
                    }
                    if ((DateTime.Now - now).TotalSeconds > 5)
                    {
                        Log.WriteLine("IWare", "firmware update: Chip erased timeout.");
                        throw new IWareException((int)IWareExceptionCode.EraseChipFailed, "Erase chip failed.");
                    }
                }

                // The file is read only after the erase is confirmed, so a read error here leaves
                // the chip erased.
                FileStream myStream = File.Open(fileName, FileMode.Open, FileAccess.Read);
                byte[] fileStream = new byte[myStream.Length];
                myStream.Read(fileStream, 0, fileStream.Length);
                myStream.Close();

                System.Threading.Thread.Sleep(500);
                // Clearing both buffers keeps leftover handshake text out of the CRC frame read
                // later.
                DiscardInBuffer();
                DiscardOutBuffer();
                // The write timeout scales with file size; for example, a 100,000-byte file gets
                // 20,000.
                WriteTimeout = fileStream.Length / 5;
                DateTime swriteTime = DateTime.Now;// 记录写文件的起始时间

                // The whole file goes out in a single Write, with no framing or per-block
                // acknowledgement.
                Write(fileStream, 0, fileStream.Length);

                TimeSpan writeRange = DateTime.Now - swriteTime;// 得到写文件的时间跨度                

                Log.WriteLine("IWare", "firmware update: Write file-stream done.");

                System.Threading.Thread.Sleep(1000);

                // Collects bytes until at least seven have arrived or 10 s pass, counted from
                // after the one-second pause. The loop spins without sleeping and pumps window
                // messages on each pass.
                now = DateTime.Now;
                List<byte> buffers = new List<byte>();
                while (true)
                {
                    while (Available > 0)
                    {
                        byte value = ReadByte();
                        buffers.Add(value);
                    }
                    if (buffers.Count >= 7 || (DateTime.Now - now).TotalSeconds > 10)
                    {
                        Log.WriteLine("IWare", "firmware update: CRC buffer received.");
                        break;
                    }
                    System.Windows.Forms.Application.DoEvents();
                }

                // The expected frame is byte 0 unchecked, then 0xAA 0x55, the CRC high and low
                // bytes, then 0x55 0xAA; bytes after the seventh are ignored. Example: bytes 3 and
                // 4 of 0x12 and 0x34 give 0x1234, which must equal GetLocalCRC of the same file.
                if (buffers.Count >= 7 && buffers[1] == 0xAA && buffers[2] == 0x55 && buffers[5] == 0x55 && buffers[6] == 0xAA)
                {
                    UInt16 localCRC = GetLocalCRC(fileName);
                    UInt16 runningCRC = (UInt16)((buffers[3] << 8) | buffers[4]);
                    if (localCRC != runningCRC)
                    {
                        Log.WriteLine("IWare", "firmware update: CRC error.");
                        throw new IWareException((int)IWareExceptionCode.CRCError, "CRC error.");
                    }
                    Log.WriteLine("IWare", "firmware update: CRC okay.");
                }
                else
                {
                    Log.WriteLine("IWare", "firmware update: CRC buffer error.");
                    throw new IWareException((int)IWareExceptionCode.CRCBufferError, "error.");
                }

            }
            catch (Exception ex)
            {
                // An IWareException keeps its code from the table above, while any other exception
                // is reported as 100 with its own message.
                if (ex is IWareException)
                {
                    IWareException we = ex as IWareException;
                    Message.ErrorCode = we.ExceptionCode;
                    Message.Message = we.Message;
                }
                else
                {
                    Message.ErrorCode = 100;
                    Message.Message = ex.Message;
                }
                Log.WriteLine("IWare", ex.Message);
                Log.WriteLine("IWare StackTrace", ex.StackTrace);
                isSuccess = false;
            }
            finally
            {
                Close();
                Log.WriteLine("IWare", "Closed.");
            }

            // Set after the port is closed, on success or failure, so a waiter is released either
            // way.
            LoadEvent.Set();

            return isSuccess;
        }

    }
}
