/*
 * Updates two flash regions on a serial-attached board, an FPGA image and an electrical image, by
 * sending Intel HEX text in CPPI telegrams, and reads version data out of such files. LoadFirmware
 * is the entry point. It checks the files, polls GetRunningState and calls SetRunningState until
 * the board reports factory mode, and erases each requested region through EraseData and
 * EraseFlashData. It then streams each file through WriteData and UpdateFlashData and switches the
 * board back to user mode. Every telegram goes through the Dispatcher built over the serial client
 * in the constructor, addressed to Address, and LoadFirmware closes the port when it ends, so Open
 * is needed before each call. The two static methods parse only the header lines of a flash file
 * and need no connection.
 */
using System;
using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Device;
using System.IO.Ports;
using System.IO;
using SelreFen.Protocols.Cppi;
using SelreFen.Conversion;
using System.Text;
using System.Threading;
using SelreFen.Application.Core;

namespace App.Updater
{
    /// <summary>
    /// The enum values 0, 1 and 0xFF are local codes only. On the wire, GetRunningState and
    /// SetRunningState use the mode byte 0x55 for User and 0x46 for Factory. Unknow is what
    /// GetRunningState leaves when the reply is missing or not recognized.
    /// </summary>
    public enum RunnintState : int
    {
        User = 0,
        Factory = 1,
        Unknow = 0xFF
    }
    /// <summary>
    /// 说明：F8开发板 I+FPGA在线升级
    /// </summary>
    public class EIWare : iDevice
    {
        /// <summary>
        /// Flash window of the electrical image, from 0x3C0000 up to 0x400000, which is a single
        /// 0x40000 erase step.
        /// </summary>
        const uint ELEC_START_INDEX = 0x3C0000;
        const uint ELEC_LENGTH = 0x40000;
        /// <summary>
        /// FPGA window, from 0x200000 up to 0x3C0000, so it ends where the electrical window
        /// begins. With PER_LENGTH it takes seven erase steps (0x1C0000 / 0x40000).
        /// </summary>
        const uint FPGA_START_INDEX = 0x200000;
        const uint FPGA_LENGTH = 0x1C0000;
        /// <summary>
        /// Erase step size. It must stay a multiple of 0x10000, or EraseFlashData refuses every
        /// step and the erase fails.
        /// </summary>
        const uint PER_LENGTH = 0x040000;

        /// <summary>
        /// Filled only when LoadFirmware fails, with the IWareException code and text, or with code
        /// 100 and the message of any other exception. Because it is a struct field, it is updated
        /// in place.
        /// </summary>
        public ErrorMessage Message = new ErrorMessage();
        /// <summary>
        /// Signalled at the end of every LoadFirmware call, whether it succeeds or fails. Being
        /// auto-reset, it releases one waiter per signal.
        /// </summary>
        public AutoResetEvent LoadEvent = new AutoResetEvent(false);

        /// <summary>
        /// Defaults to 115200 baud, no parity, 8 data bits and one stop bit.
        /// </summary>
        public EIWare(string portName)
            : this(portName, 115200, Parity.None, 8, StopBits.One)
        {
        }

        public EIWare(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // Client and Dispatcher must both be set here, because Open, Close, IsOpen and every
            // telegram method use them.
            Client = new iSerialCommClient(portName, baudRate, parity, dataBits, stopBits);
            Dispatcher = new SelreFen.Protocols.Cppi.iCppiDispatcher(Client);
        }

        public void Open()
        {
            Client.Connect();
        }
        public bool IsOpen
        {
            get
            {
                return Client.IsOpen;
            }
        }
        public void Close()
        {
            Client.Close();
        }
        /// <summary>
        /// Device address placed in every telegram this class sends.
        /// </summary>
        byte Address = 0x01;
        /// <summary>
        /// FPGA升级流程：
        /// 1.如果程序在用户模式则进入工厂模式，12s查询进入工厂模式成功.
        /// 2.工厂模式则开始进行擦除.
        /// 3.擦除地址后发送数据.
        /// 4.发送结束后进入用户模式.
        /// </summary>
        /// <param name="elecFileName"></param>
        /// <param name="fpgaFileName"></param>
        /// <returns></returns>
        public bool LoadFirmware(string elecFileName, string fpgaFileName)
        {
            // Stays true unless the catch block runs, because every failure below is reported by
            // throwing rather than by returning.
            bool isSuccess = true;
            try
            {

                // A null or empty name skips that image entirely, with no existence check, erase
                // or write. If both names are empty, the factory and user mode switches still run.
                bool loadElec = !string.IsNullOrEmpty(elecFileName);
                bool loadFpga = !string.IsNullOrEmpty(fpgaFileName);
                if (loadElec)
                {
                    if (!File.Exists(elecFileName))
                    {
                        Log.WriteLine("EIWare Exception", string.Format("File not found : {0}.", elecFileName));
                        throw new IWareException("File not found.");
                    }
                }
                if (loadFpga)
                {
                    if (!File.Exists(fpgaFileName))
                    {
                        Log.WriteLine("EIWare Exception", string.Format("File not found : {0}.", fpgaFileName));
                        throw new IWareException("File not found.");
                    }
                }

                DateTime start = DateTime.Now;
                bool isSetFac = false;
                int getStateRetryCount = 0;
                // Waits for factory mode. The first non-factory reply sends the switch command
                // once and waits 1000 ms, and each later non-factory reply adds one retry with a
                // 100 ms pause. The 11th retry fails with FPGA_Ready_IntoFactoryFailed, so the
                // board gets about 1 s plus 11 × 100 ms plus telegram time to switch. A board
                // already in factory mode passes on the first poll with no switch command.
                while (true)
                {
                    RunnintState state = RunnintState.Unknow;
                    Log.WriteLine("EIWare", string.Format("Get mode in retry count {0}.", getStateRetryCount));
                    if (this.GetRunningState(out state))
                    {
                        if (state == RunnintState.Factory)
                        {
                            Log.WriteLine("EIWare", "Current mode is factory.");
                            break;
                        }
                        else
                        {
                            if (!isSetFac)
                            {
                                isSetFac = true;
                                Log.WriteLine("EIWare", "Set mode switch to factory.");
                                this.SetRunningState(RunnintState.Factory);
                                System.Threading.Thread.Sleep(1000);
                            }
                            else
                            {
                                getStateRetryCount++;
                                System.Threading.Thread.Sleep(100);
                            }
                            
                        }
                    }
                    else
                    {
                        // GetRunningState also returns false for a mode byte other than 0x55 or
                        // 0x46, so such a reply aborts the update at once instead of being
                        // retried.
                        Log.WriteLine("EIWare", "Get running mode failed.");
                        throw new IWareException((int)IWareExceptionCode.FPGA_Ready_GetModeFailed, "EIWare Ready: Get running mode failed.");
                    }


                    if (getStateRetryCount > 10)
                    {
                        Log.WriteLine("EIWare", string.Format("Switch running mode over retry count({0}).", getStateRetryCount));
                        throw new IWareException((int)IWareExceptionCode.FPGA_Ready_IntoFactoryFailed, "EIWare Ready: switch to Factory Mode error.");
                    }
                }


                //开始擦除
                //FPGA:2MB+1792KB
                if (loadElec)
                {
                    // Both regions are erased before any data is written. A refused or failed
                    // erase step throws, and the write stage never starts.
                    EraseData(ELEC_START_INDEX, ELEC_LENGTH, PER_LENGTH);
                }

                if (loadFpga)
                {
                    EraseData(FPGA_START_INDEX, FPGA_LENGTH, PER_LENGTH);
                }

                // The FPGA image is written before the electrical one. Each image gets its own
                // progress bar, which is hidden again only when WriteData returns normally.
                if (loadFpga)
                {
                    Splash.Entity.ShowProgressBar(true, "FPGA");
                    WriteData(fpgaFileName);
                    Splash.Entity.ShowProgressBar(false, string.Empty);
                }

                if (loadElec)
                {
                    Splash.Entity.ShowProgressBar(true, "Electrical");
                    WriteData(elecFileName);
                    Splash.Entity.ShowProgressBar(false, string.Empty);
                }

                int getState2RetryCount = 0;
                bool isSetUser = false;
                // Mirrors the factory loop for the return to user mode, but waits 5000 ms after
                // the single switch command. The 11th further retry fails with
                // FPGA_Finish_IntoUserFailed, and a failed query fails with
                // FPGA_Finish_GetModeFailed.
                while (true)
                {
                    RunnintState state = RunnintState.Unknow;
                    Log.WriteLine("EIWare", string.Format("Get mode in retry count {0}.", getState2RetryCount));
                    if (this.GetRunningState(out state))
                    {
                        if (state == RunnintState.User)
                        {
                            Log.WriteLine("EIWare", "Current mode is user.");
                            break;
                        }
                        else
                        {
                            if (!isSetUser)
                            {
                                isSetUser = true;
                                Log.WriteLine("EIWare", "Set mode switch to user.");
                                this.SetRunningState(RunnintState.User);
                                System.Threading.Thread.Sleep(5000);
                            }       
                            else
                            {
                                getState2RetryCount++;
                                System.Threading.Thread.Sleep(100);
                            }
                                                    
                        }
                    }
                    else
                    {
                        Log.WriteLine("EIWare", "Get running mode failed.");
                        throw new IWareException((int)IWareExceptionCode.FPGA_Finish_GetModeFailed, "EIWare Finish: Handshake timeout.");
                    }


                    if (getState2RetryCount > 10)
                    {
                        Log.WriteLine("EIWare", string.Format("Switch running mode over retry count({0}).", getState2RetryCount));
                        throw new IWareException((int)IWareExceptionCode.FPGA_Finish_IntoUserFailed, "EIWare Finish: swith to user mode error.");
                    }
                }               
            }
            catch (Exception ex)
            {
                // An IWareException keeps its own code, such as 50–55 from this class; any other
                // exception, for example a file I/O error, is reported as 100.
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
                Log.WriteLine("EIWare", ex.Message);
                Log.WriteLine("EIWare StackTrace", ex.StackTrace);
                isSuccess = false;
            }
            finally
            {
                // Runs on the success and failure paths alike, so the port is closed when
                // LoadFirmware returns, and Open is needed again before another call.
                Close();
                Log.WriteLine("EIWare", "Closed.");
            }

            // Set after the port is closed, so a waiter sees a finished, disconnected update. The
            // outcome itself is in the return value and in Message.
            LoadEvent.Set();

            return isSuccess;
        }

        /// <summary>
        /// Erases from startIndex up to startIndex + length in perLength steps and stops at the
        /// first step that EraseFlashData rejects or the board refuses. Example: FPGA_START_INDEX
        /// with FPGA_LENGTH and 0x40000 issues steps at 0x200000, 0x240000 and so on up to
        /// 0x380000, seven in all; index then reaches 0x3C0000 and the loop ends. The last step may
        /// reach past startIndex + length when length is not a multiple of perLength.
        /// </summary>
        private void EraseData(uint startIndex, uint length, uint perLength)
        {
            uint index = startIndex;
            Log.WriteLine("EIWare", "Start to erase flash data.");
            while (index < startIndex + length)
            {
                if (this.EraseFlashData(index, perLength))
                {
                    index = index + perLength;
                    continue;
                }
                else
                {
                    Log.WriteLine("EIWare", "Erase flash data error.");
                    throw new IWareException((int)IWareExceptionCode.FPGA_EraseFailed, "EIWare Earse: Erase flash error.");
                }
            }
        }

        /// <summary>
        /// Reads the whole file as ASCII text, drops blank lines, and sends the records in batches
        /// of at most 50, the most UpdateFlashData accepts. It advances only after the board
        /// acknowledges a batch. Progress is the share of lines sent: with 120 lines the batches
        /// are 50, 50 and 20, and the bar reads about 41.7, 83.3 and 100. A file with no non-empty
        /// lines sends nothing.
        /// </summary>
        private void WriteData(string filePath)
        {
            FileStream myStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            byte[] fileStream = new byte[myStream.Length];
            myStream.Read(fileStream, 0, fileStream.Length);
            string strFile = System.Text.ASCIIEncoding.ASCII.GetString(fileStream, 0, fileStream.Length);
            var lines = GetDataLines(strFile);
            Log.WriteLine("EIWare", "Start to write flash data.");
            long ni = 0;

            while (true)
            {
                List<string> lineData = new List<string>();
                if (ni < lines.Length)
                {
                    // Collects up to 50 consecutive lines starting at ni; the last batch is
                    // shorter when fewer lines remain.
                    for (long ni2 = 0; ni2 < 50; ni2++)
                    {
                        if (ni + ni2 < lines.Length)
                        {
                            lineData.Add(lines[ni + ni2]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (UpdateFlashData(lineData.ToArray()))
                    {
                        ni = ni + lineData.Count;
                        Splash.Entity.RefreshProgressBarValue(((float)ni / lines.Length) * 100);
                    }
                    else
                    {
                        Log.WriteLine("EIWare", "Update flash data error.");
                        throw new IWareException((int)IWareExceptionCode.FPGA_WriteFailed, "EIWare Write: Update flash data error.");
                    }
                }
                else
                {
                    Log.WriteLine("EIWare", "Flash data write finished.");
                    break;
                }
            }
        }
        /// <summary>
        /// Splitting on CR and LF separately leaves an empty string between the two characters of
        /// each CR LF pair. Those empty strings and any blank lines are dropped, so A CR LF B CR LF
        /// gives the two lines A and B. The records are kept as text, with no check of their
        /// format.
        /// </summary>
        private static string[] GetDataLines(string dataInfo)
        {
            List<string> lines = new List<string>();
            var temps = dataInfo.Split('\r', '\n');
            foreach (var item in temps)
            {
                if (string.IsNullOrEmpty(item))
                {
                    continue;
                }
                lines.Add(item);
            }
            return lines.ToArray();
        }

        /// <summary>
        /// 获取运行模式
        /// 0：用户模式
        /// 1：工厂模式
        /// 0xFF：无效模式
        /// </summary>
        /// <param name="state">模式</param>
        /// <returns>操作成功返回true，失败返回false</returns>
        public bool GetRunningState(out RunnintState state)
        {
            state = RunnintState.Unknow;
            // Sends command 900 with no payload, and reads the mode from the first byte of the
            // reply block: 0x46 means factory and 0x55 means user. A bad status, an empty block or
            // any other byte returns false, with state left at Unknow.
            var rsp = Dispatcher.Execute(new iCppiTelegram(Address, 900)) as iCppiTelegram;
            if ((iCppiTelegram.IsStatusOk(rsp)))
            {
                if (rsp.Block != null && rsp.Block.Length > 0)
                {
                    if ((byte)rsp.Block[0] == 0x46)
                    {
                        state = RunnintState.Factory;
                        return true;
                    }
                    else if ((byte)rsp.Block[0] == 0x55)
                    {
                        state = RunnintState.User;
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 设置运行模式
        /// </summary>
        /// <param name="state">模式</param>
        /// <returns>操作成功返回true，失败返回false</returns>
        public bool SetRunningState(RunnintState state)
        {
            // Sends command 901 with one mode byte: 0x55 for User and 0x46 for any other value, so
            // Unknow is sent as factory. Only the reply status is checked, not the mode actually
            // reached, which LoadFirmware confirms by polling GetRunningState.
            var rsp = Dispatcher.Execute(new iCppiTelegram(Address, 901, new byte[] { (state == RunnintState.User ? (byte)0x55 : (byte)0x46) })) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(rsp))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 擦除FPGA flash数据
        /// </summary>
        /// <param name="startAddress">起始地址</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        public bool EraseFlashData(uint startAddress, uint length)
        {
            // Refuses, without sending anything, a start address below FPGA_START_INDEX, a start
            // not aligned to 0x10000, or a length that is not a multiple of 0x10000. Both windows
            // used by LoadFirmware pass, since 0x200000 and 0x3C0000 are aligned and not below
            // 0x200000.
            if (startAddress < FPGA_START_INDEX || (startAddress % 0x10000) > 0 || (length % 0x0010000) != 0)
            {
                return false;
            }
            List<byte> buffer = new List<byte>();
            // The payload is eight bytes, start address then length, and both go through
            // IBitConverter with the same false flag, so they share one byte order.
            buffer.AddRange(IBitConverter.GetBytes(startAddress, false));
            buffer.AddRange(IBitConverter.GetBytes(length, false));
            int rental = (int)(length / 0x0010000);
            // Command 902 is sent with iCppiPolicy(3000), unlike the mode commands, which pass no
            // policy.
            var rsp = Dispatcher.Execute(new iCppiTelegram(Address, 902, buffer.ToArray()), new iCppiPolicy(3000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(rsp))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 更新flash数据(Intel HEX)
        /// </summary>
        /// <param name="datas">Intel HEX数据流</param>
        /// <returns></returns>
        public bool UpdateFlashData(string[] datas)
        {
            //HEX record
            //:64四字节地址M16位写入地址:0304两字节数据长度FFFB16位数据764A140909954A7C17AA8143124983121302065D15ADA842848984C41046DF120A64461...2代码CS校验B3
            //:52241540F0F5F0FB1098FFF12E0486030000000BC2F8
            if (datas.Length > 50)
                return false;

            // Records are joined as raw ASCII with no separator or line ending between them. With
            // the 50-line cap checked above, one telegram carries at most 50 records.
            List<byte> buffer = new List<byte>();
            foreach (var item in datas)
            {
                buffer.AddRange(Encoding.ASCII.GetBytes(item));
            }
            // Command 903 is sent with iCppiPolicy(2000), and only the reply status decides
            // success.
            var rsp = Dispatcher.Execute(new iCppiTelegram(Address, 903, buffer.ToArray()), new iCppiPolicy(2000)) as iCppiTelegram;
            if (iCppiTelegram.IsStatusOk(rsp))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 从EMI Ware 更新文件中, 提取出电力版本信息，联配fpga版本信息
        /// </summary>
        /// <param name="flashFileName"></param>
        /// <param name="swVersion"></param>
        /// <param name="hwVersion"></param>
        /// <param name="type"></param>
        public static void GetElectricityVersionFromFlashFile(string flashFileName, out iVersion swVersion, out iVersion fpgaSwVersion, out iVersion hwVersion, out FlashFileType type)
        {
            // Outputs start as empty versions and Unknow. Any exception is swallowed, including a
            // missing file or a file under five lines (ReadLine returns null and Substring
            // throws), so callers must treat empty text and Unknow as not found. Values parsed
            // before an error stay set.
            swVersion = new iVersion();
            fpgaSwVersion = new iVersion();
            hwVersion = new iVersion();
            type = FlashFileType.Unknow;
            try
            {
                using (StreamReader reader = new StreamReader(flashFileName, Encoding.ASCII))
                {
                    //intel hex的5行信息的作用如下
                    //第0行：通讯板固件版本号
                    //第1行：联配固件版本号
                    //第2行：电表固件版本号，以及电表硬件版本号
                    //第3行：固件更新的目的flash的开始基地址值（在此范围内的联配版本都需要升级）
                    //第4行：是版本校验的crc值
                    string hexData1 = reader.ReadLine().Substring(2);
                    string hexData2 = reader.ReadLine().Substring(2);
                    string hexData3 = reader.ReadLine().Substring(2);
                    string hexData4 = reader.ReadLine().Substring(2);
                    string hexData5 = reader.ReadLine().Substring(2);

                    // Each header line is read without its first two characters and decoded from
                    // hex into bytes. Only the first three lines are decoded this way.
                    byte[] bData1 = TextConverter.HexStr2Bytes(hexData1);
                    byte[] bData2 = TextConverter.HexStr2Bytes(hexData2);
                    byte[] bData3 = TextConverter.HexStr2Bytes(hexData3);

                    string verStr;
                    // A version line must decode to at least 17 bytes with 16 in byte 0. Its text
                    // is the 13 bytes from offset 3, read in the system default encoding. A line
                    // that fails the check leaves that version empty instead of failing.
                    if (bData1.Length >= 17 && bData1[0] == 16)
                    {
                        verStr = Encoding.Default.GetString(bData1, 3, 13);
                        swVersion.Text = verStr;
                    }
                    if (bData2.Length >= 17 && bData2[0] == 16)
                    {//判断是否包含电表固件版本，可能不含
                        verStr = Encoding.Default.GetString(bData2, 3, 13);
                        fpgaSwVersion.Text = verStr;
                    }

                    // The hardware line uses the same layout, with 22 in byte 0, at least 23
                    // bytes, and 19 bytes of text from offset 3.
                    if (bData3.Length >= 23 && bData3[0] == 22)
                    {
                        verStr = Encoding.Default.GetString(bData3, 3, 19);
                        hwVersion.Text = verStr;
                    }

                    //地址值
                    string value = hexData4.Substring(2, 6);
                    // The address is six hex characters taken from offset 2 of the fourth stripped
                    // line. For example, 3C0000 parses to 0x3C0000 and marks an electrical file,
                    // 200000 marks an FPGA file, and any other value leaves Unknow. Non-hex text
                    // throws, and the exception is swallowed.
                    uint beginFlashAddress = Convert.ToUInt32(value, 16);
                    if (beginFlashAddress == FPGA_START_INDEX)
                        type = FlashFileType.FPGA;
                    else if (beginFlashAddress == ELEC_START_INDEX)
                        type = FlashFileType.Electricity;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Uses the same scheme for a four-line header. Line one holds the software version (marker
        /// 16, 13 text bytes), line two the hardware version (marker 22, 19 text bytes), and line
        /// four the start address that picks the file type. Line three is read but not decoded.
        /// </summary>
        public static void GetFPGAVersionFromFlashFile(string flashFileName, out iVersion swVersion, out iVersion hwVersion, out FlashFileType type)
        {
            swVersion = new iVersion();
            hwVersion = new iVersion();
            type = FlashFileType.Unknow;
            try
            {
                using (StreamReader reader = new StreamReader(flashFileName, Encoding.ASCII))
                {
                    string hexData1 = reader.ReadLine().Substring(2);
                    string hexData2 = reader.ReadLine().Substring(2);
                    string hexData3 = reader.ReadLine().Substring(2);
                    string hexData4 = reader.ReadLine().Substring(2);

                    byte[] bData1 = TextConverter.HexStr2Bytes(hexData1);
                    byte[] bData2 = TextConverter.HexStr2Bytes(hexData2);

                    string verStr;
                    if (bData1.Length >= 17 && bData1[0] == 16)
                    {
                        verStr = Encoding.Default.GetString(bData1, 3, 13);
                        swVersion.Text = verStr;
                    }

                    if (bData2.Length >= 23 && bData2[0] == 22)
                    {
                        verStr = Encoding.Default.GetString(bData2, 3, 19);
                        hwVersion.Text = verStr;
                    }

                    //地址值
                    string value = hexData4.Substring(2, 6);
                    uint beginFlashAddress = Convert.ToUInt32(value, 16);
                    if (beginFlashAddress == FPGA_START_INDEX)
                        type = FlashFileType.FPGA;
                    else if (beginFlashAddress == ELEC_START_INDEX)
                        type = FlashFileType.Electricity;
                }
            }
            catch
            {
            }
        }
    }
}
