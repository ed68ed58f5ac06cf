/*
 * Drives firmware updates of junction modules over a serial link. A lazily created shared instance
 * owns a serial client and an iJunctionDispatcher that share it; the LSD steps and the version
 * query go through SendCommand to the dispatcher. Load runs a fixed sequence: reset, handshake,
 * erase, write, run. It then toggles the pass-through GPIO and cycles the electrical module's
 * running state before it confirms the new version. Each failure is recorded per module in
 * Messages. Static helpers read a checksum and the version strings from firmware image files
 * without touching the device.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.IO.Ports;

using System.Threading;
using System.Globalization;

using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Comm.Device;
using SelreFen.Protocols.Cppi;

using SelreFen.CRC;
using LANTAFEN.Core;
using SelreFen.OS.Platform;
using SelreFen.Application.Core;

namespace App.Updater.Ware
{
    class JunctionIWare : iDevice
    {
        //USB控制头地址
        private const byte electricalAddress = 1;

        /// <summary>
        /// Holds one entry per module. Load indexes it with moduleIndex - 1, so module indexes run
        /// from 1 to 4, and each failed step stores its code and text in that module's entry.
        /// </summary>
        public ErrorMessage[] Messages = new ErrorMessage[4];

        /// <summary>
        /// The shared instance is created on first access for port "COM0" at 115200 baud, with no
        /// parity, 8 data bits and one stop bit.
        /// </summary>
        internal static JunctionIWare Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new JunctionIWare("COM0", 115200, Parity.None, 8, StopBits.One);
                }
                return entity;
            }
        }

        private static JunctionIWare entity = null;

        public AutoResetEvent LoadEvent = new AutoResetEvent(false);

        public JunctionIWare(string portName) :
            this(portName, 115200, Parity.None, 8, StopBits.One)
        {
        }

        private iJunctionDispatcher Dispatcher = null;

        /// <summary>
        /// The dispatcher gets the same Client, so writes made here and through the dispatcher use
        /// one port.
        /// </summary>
        public JunctionIWare(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            Client = new iSerialCommClient(portName, baudRate, parity, dataBits, stopBits);

            Dispatcher = new iJunctionDispatcher(Client);

            for (int i = 0; i < Messages.Length; i++)
            {
                Messages[i] = new ErrorMessage();
            }
        }

        public bool IsOpen
        {
            get
            {
                return Client.IsOpen;
            }
        }

        /// <summary>
        /// Reaches through Client to the underlying port's write timeout, which requires Client to
        /// be a SerialClient at run time.
        /// </summary>
        public int WriteTimeout
        {
            get
            {
                return ((SerialClient)(object)Client).Client.WriteTimeout;
            }
            set
            {
                ((SerialClient)(object)Client).Client.WriteTimeout = value;
            }
        }

        public int Available
        {
            get
            {
                return Client.Available;
            }
        }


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
            return Client.Read(buffer, offset, size);
        }


        protected void Write(string data)
        {
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            Client.Write(buffer);
        }

        protected void Write(byte[] buffer, int offset, int size)
        {
            Client.Write(buffer, offset, size);
        }

        /// <summary>
        /// Reads only the bytes already buffered at the time of the call and decodes them as ASCII.
        /// Returns an empty string when nothing is waiting, without blocking.
        /// </summary>
        public string ReadExisting()
        {
            if (Client.Available > 0)
            {
                byte[] buffer = new byte[Client.Available];
                Client.Read(buffer, 0, buffer.Length);

                return Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            }

            return string.Empty;
        }

        /// <summary>
        /// 获得固件镜像的LocalCRC校验
        /// </summary>
        /// <returns></returns>
        public static ushort GetLocalCRC(string fileName)
        {
            // A missing file returns 0, which a caller cannot tell apart from an image whose sum
            // is 0.
            if (!File.Exists(fileName))
            {
                return 0;
            }
            System.IO.FileStream binFile = System.IO.File.Open(fileName, FileMode.Open, FileAccess.Read);
            byte[] firmverBinContent = new byte[binFile.Length];
            binFile.Read(firmverBinContent, 0, firmverBinContent.Length);
            binFile.Close();

            // The sum covers bytes 0 to 254 and everything from offset 4352 on, skipping 255 to
            // 4351. For a 5000-byte image the buffer holds 255 + 648 = 903 bytes, and the cast to
            // ushort keeps the low 16 bits of the sum.
            CRCEntity crcEntity = new CRCEntity(CRCCoding.Sum);
            byte[] crcbuffer = new byte[firmverBinContent.Length - 4352 + 255];
            Array.Copy(firmverBinContent, 0, crcbuffer, 0, 255);
            Array.Copy(firmverBinContent, 4352, crcbuffer, 255, firmverBinContent.Length - 4352);
            ushort localcrc = (ushort)crcEntity.Sum(crcbuffer);

            return localcrc;
        }

        public void Open()
        {
            // Must be called before any command, because the dispatcher returns an empty reply
            // while the port is closed.
            Client.Connect();
        }

        public void Close()
        {
            Client.Close();
        }

        /// <summary>
        /// 加载LSD固件
        /// </summary>
        /// <param name="moduleIndex">控制头序号</param>
        /// <param name="fileName">固件名字</param>
        /// <returns></returns>
        public bool Load(byte moduleIndex, string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            // moduleIndex must be 1 to 4, or this index falls outside Messages.
            ErrorMessage errorMessage = Messages[moduleIndex - 1];


            // The reset's own status is not checked; only the handshake result decides whether the
            // later steps run.
            LSDReset(moduleIndex);
            if (LSDHandshake())
            {
                if (LSDEraseChip())
                {
                    if (LSDLoadFirmware(fileName))
                    {
                        if (!LSDRunApp())
                        {
                            errorMessage.ErrorCode = 6;
                            errorMessage.Message = "Re-start the application Failed !";
                        }
                        else
                        {
                            // After a successful run, pass-through is switched off while the
                            // electrical module is restarted, then switched back on after a 5 s
                            // pause and before the version is read.
                            StopPassThrough();
                            RestartElectricity();
                            System.Threading.Thread.Sleep(5000);
                            StartPassThrough();

                            // Makes three version queries, each after a 500 ms pause, because
                            // maxStep values 0, 1 and 2 pass the test. The first reply carrying
                            // the marker ends Load with true.
                            int maxStep = 0;
                            while (maxStep++ < 3)
                            {
                                System.Threading.Thread.Sleep(500);

                                iVersion fwVersion = null;
                                if (GetVersion(moduleIndex, out fwVersion))
                                {
                                    return true;
                                }
                            }

                            // The error codes are 1 for handshake, 3 for erase, 8 for write, 6 for
                            // run and 7 for the version check. A missing file returns false
                            // without touching Messages.
                            errorMessage.ErrorCode = 7;
                            errorMessage.Message = "Check Firmversion Failed !";
                        }
                    }
                    else
                    {
                        errorMessage.ErrorCode = 8;
                        errorMessage.Message = "Write Firmware Failed !";
                    }
                }
                else
                {
                    errorMessage.ErrorCode = 3;
                    errorMessage.Message = "Erase Chip Failed !";
                }
            }
            else
            { 
                errorMessage.ErrorCode = 1;
                errorMessage.Message = "Hand Shake Failed !";
            }

            // Writes the updated entry back into Messages before reporting failure.
            Messages[moduleIndex - 1] = errorMessage;
            return false;
        }

        /// <summary>
        /// 使能透传
        /// </summary>
        /// <returns></returns>
        public bool StartPassThrough()
        {
            // Because && short-circuits, the pin is set to output mode only if setting the level
            // succeeded, and the level is always set first.
            return GPIO.SetLevel(Gpios.GPIO_Electricity_TransparentTransmission, GPIOLevel.Value_High) && GPIO.SetIOMode(Gpios.GPIO_Electricity_TransparentTransmission, GPIOMode.Output);
        }

        /// <summary>
        /// 禁用透传
        /// </summary>
        /// <returns></returns>
        public bool StopPassThrough()
        {
            return GPIO.SetLevel(Gpios.GPIO_Electricity_TransparentTransmission, GPIOLevel.Value_Low) && GPIO.SetIOMode(Gpios.GPIO_Electricity_TransparentTransmission, GPIOMode.Output);
        }

        /// <summary>
        /// 获得固件版本
        /// </summary>
        /// <param name="moduleAddress"></param>
        /// <param name="FwVersion"></param>
        /// <returns></returns>
        public bool GetVersion(byte moduleAddress, out iVersion FwVersion)
        {
            // FwVersion is assigned even when false is returned, so callers get an empty iVersion
            // rather than null.
            FwVersion = new iVersion();

            iCppiTelegram getVersionTelegram = new iCppiTelegram(moduleAddress, (ushort)CppiServiceCode.Version);

            // Waits 1500 ms after sending, then up to 1000 ms more for the reply. The reply is
            // parsed as a CPPI telegram, and its data block is read as trimmed ASCII.
            byte[] response = SendCommand(getVersionTelegram.Telegram, 1500, 1000);
            iCppiTelegram returnMessage = new iCppiTelegram(response);
            string text = Encoding.ASCII.GetString(returnMessage.Block, 0, returnMessage.Block.Length).Trim();

            // Success is judged by the "LANTAFEN-M" marker in the reply text, not by the telegram
            // status.
            if (text.Contains("LANTAFEN-M"))
            {
                FwVersion.Text = text;

                return true;
            }
            else return false;
        }

        #region ---Private Functions---

        /// <summary>
        /// 数组异或运算
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        private byte Xor(byte[] bytes)
        {
            // Starts from bytes[0] and XORs every byte except the last. For a 7-byte frame that
            // covers indices 0 to 5, and callers store the result in index 6. The slot is still 0
            // while the XOR runs, so it does not change the result.
            byte val = bytes[0];

            for (int i = 1; i < bytes.Length - 1; i++)
            {
                val = (byte)(val ^ bytes[i]);
            }
            return val;
        }

        /// <summary>
        /// Reset The Device.
        /// </summary>
        /// <returns></returns>
        public bool LSDReset(byte moduleAddress)
        {
            // Reset is a CPPI telegram addressed to the module, while the later LSD steps send raw
            // frames that carry no module address.
            iCppiTelegram ResetTelegram = new iCppiTelegram(moduleAddress, (ushort)CppiServiceCode.Reset);

            byte[] response = SendCommand(ResetTelegram.Telegram, 1000, 300);

            iCppiTelegram returnMessage = new iCppiTelegram(response);

            return iCppiTelegram.IsStatusOk(returnMessage);
        }

        /// <summary>
        /// Hand-Shake with the Device.
        /// </summary>
        /// <returns></returns>
        public bool LSDHandshake()
        {
            // Unlike the other frames, the checksum goes into the second-to-last byte. Xor covers
            // indices 0 to 6, and the last byte stays 0x00.
            byte[] HandshakeTelegram = new byte[8] { 0x80, 0x7f, 0x02, 0xfd, 0x22, 0x45, 0x00, 0x00 };
            HandshakeTelegram[HandshakeTelegram.Length - 2] = Xor(HandshakeTelegram);

            int maxloop = 0;
            while (maxloop < 10) //握手的时候最多连续10次连接，每次等待1s反馈，等待的总时间最大不超过10s。
            {
                byte[] response = SendCommand(HandshakeTelegram, 1000, 1000);
                WriteLog(false, response);
                if (response != null)
                {
                    string factory = Encoding.ASCII.GetString(response, 0, response.Length);
                    // A reply counts as success when its ASCII text contains "UPDATE" in any
                    // letter case; any other reply, or none, uses up one attempt.
                    if (UpdateHelper.stringContains(factory.ToUpper(), "UPDATE"))
                    {
                        return true;
                    }
                }

                maxloop++;
            }

            return false;
        }

        /// <summary>
        /// Run The First Application.
        /// </summary>
        /// <returns></returns>
        public bool LSDRunApp()
        {
            // Success needs a 12-byte reply with 0x10 at byte 4 and 0x70 at byte 10. Erase and
            // write acknowledgements use the same shape and differ only in byte 10, 0x30 and 0x40.
            byte[] RunAppTelegram = new byte[7] { 0x80, 0x7f, 0x02, 0xFD, 0xE5, 0xC6, 0x00 };
            RunAppTelegram[RunAppTelegram.Length - 1] = Xor(RunAppTelegram);

            byte[] response = SendCommand(RunAppTelegram, 800, 1000);
            WriteLog(false, response);

            if (response != null && response.Length == 12
                && response[4] == 0x10 && response[10] == 0x70)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Erase The whole chip of the device.
        /// </summary>
        /// <returns></returns>
        public bool LSDEraseChip()
        {
            byte[] EraseChipTelegram = new byte[7] { 0x80, 0x7f, 0x02, 0xfd, 0x3a, 0x69, 0x00 };
            EraseChipTelegram[EraseChipTelegram.Length - 1] = Xor(EraseChipTelegram);

            // Erase gets the longest wait: 2000 ms before reading and up to 2000 ms more for the
            // reply.
            byte[] response = SendCommand(EraseChipTelegram, 2000, 2000);
            WriteLog(false, response);

            if (response != null
                && response.Length == 12
                && response[4] == 0x10 && response[10] == 0x30)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Write Firmware to the device.
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool LSDWriteFlash(ushort address, byte[] data)
        {
            byte[] FirmWrite = data;

            // An odd-length chunk is padded with one 0xFF byte, so each frame carries an even
            // number of data bytes.
            if (data.Length % 2 != 0)
            {
                FirmWrite = new byte[data.Length + 1];
                Array.Copy(data, FirmWrite, data.Length);
                FirmWrite[FirmWrite.Length - 1] = 0xFF;
            }

            // Frame layout: 0x80 0x7F, length (data + 4), its bitwise complement, 0x4D 0xA5,
            // address low byte then high byte, the data, and an XOR checksum of all preceding
            // bytes. For a 62-byte chunk the length is 66 (0x42), the complement is 0xBD and the
            // frame is 71 bytes.
            byte length = (byte)(FirmWrite.Length + 4);
            byte[] buffers = new byte[FirmWrite.Length + 9];
            buffers[0] = 0x80;
            buffers[1] = 0x7f;
            buffers[2] = length;
            buffers[3] = (byte)~length;
            buffers[4] = 0x4D;
            buffers[5] = 0xA5;
            buffers[6] = (byte)address;
            buffers[7] = (byte)(address >> 8);
            Array.Copy(FirmWrite, 0, buffers, 8, FirmWrite.Length);
            byte val = buffers[0];
            for (int i = 1; i < buffers.Length - 1; ++i)
            {
                val ^= buffers[i];
            }
            buffers[buffers.Length - 1] = val;

            // Only a 100 ms pause before reading, with up to 1000 ms for the acknowledgement.
            byte[] response = SendCommand(buffers, 100, 1000);
            WriteLog(false, response);

            if (response != null && response.Length == 12 && response[4] == 0x10 && response[10] == 0x40) return true;

            return false;
        }

        /// <summary>
        /// Load The Firmware to device.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool LSDLoadFirmware(string fileName)
        { 
            // Parses a text image. Carriage returns are dropped, trailing newline and 'q'
            // characters are trimmed, and the text is split on '@'. Each piece's first line is a
            // hex address, and the rest are space-separated hex bytes.
            string filecontent = UpdateHelper.ReadAllText(fileName);
            string filecontentBackup = filecontent.Replace("\r", string.Empty);
            filecontent
                = filecontentBackup.TrimEnd(new char[] { '\n', 'q' });

            string[] blocks = filecontent.Split(new char[] { '@' });
            if (blocks == null || blocks.Length == 0) return false;

            List<LSDFlashSegment> segments = new List<LSDFlashSegment>();
            for (int i = 0; i < blocks.Length; i++)
            {
                string[] block = blocks[i].Trim().Split(new char[] { '\n' });
                if (block == null || block.Length == 0) return false;

                ushort address = 0;
                string blockContent = string.Join(" ", block, 1, block.Length - 1);
                string[] contents = blockContent.Split(new char[] { ' ' });
                // A piece whose first line does not parse as a hex address is skipped. Byte tokens
                // that fail to parse, such as the empty strings from doubled spaces, are dropped
                // and do not fail the load.
                if (UpdateHelper.ushortTryParse(block[0], NumberStyles.HexNumber, out address)
                    && contents != null && contents.Length >0)
                {
                    LSDFlashSegment segment = new LSDFlashSegment();
                    segment.Address = address;

                    for (int j = 0; j < contents.Length; j++)
                    {
                        byte v = 0;
                        if (UpdateHelper.byteTryParse(contents[j], NumberStyles.HexNumber, out v))
                        {
                            segment.Block.Add(v);
                        }
                    }
                    segments.Add(segment);
                }
            }

            // Data goes out in chunks of at most 62 (0x3E) bytes.
            byte PACKAGEMAXLENGTH = 0x3E;

            int countmax = 0;//加载次数
            int packLoadedCount = 0; //成功或者需要load的次数
            foreach (LSDFlashSegment segment in segments)
            {
                // Ceiling division: a 130-byte segment gives 129 / 62 + 1 = 3 packages of 62, 62
                // and 6 bytes. The sum over all segments is the progress total.
                int ccount = (segment.Block.Count - 1) / PACKAGEMAXLENGTH + 1;
                countmax += ccount;
            }
            // The progress bar is shown before the first write and hidden on both the success path
            // and the abort path.
            Splash.Entity.ShowProgressBar(true, "Junction");

            for (int i = 0; i < segments.Count; i++)
            {
                ushort address = segments[i].Address;
                while (segments[i].Block.Count > 0)
                {
                    byte[] writeBuffer = null;
                    if (segments[i].Block.Count < PACKAGEMAXLENGTH)
                    {
                        writeBuffer = new byte[segments[i].Block.Count];
                    }
                    else
                    {
                        writeBuffer = new byte[PACKAGEMAXLENGTH];
                    }

                    // Chunks are copied from the front of the segment's list and then removed, so
                    // the parsed segments are consumed as they are written.
                    segments[i].Block.CopyTo(0, writeBuffer, 0, writeBuffer.Length);
                    segments[i].Block.RemoveRange(0, writeBuffer.Length);

                    int maxStep = 0;
                    // Allows the first attempt plus three retries. The fourth failure makes
                    // maxStep 4, hides the progress bar and aborts the whole load.
                    while (!LSDWriteFlash(address, writeBuffer))
                    {
                        maxStep++;

                        WriteLog(string.Format("Retry:{0}  LoadCount:{1} PackageCount:{2}", maxStep, packLoadedCount, countmax));
                        if (maxStep > 3)
                        {
                            Splash.Entity.ShowProgressBar(false, string.Empty);
                            return false;
                        }
                    }

                    // The next chunk starts at the current address plus the unpadded chunk length,
                    // so addresses follow the bytes as parsed from the file.
                    address += (ushort)writeBuffer.Length;

                    UpdateLoadingProgress(ref packLoadedCount, countmax);
                }
            }

            // This extra call after the last package brings the bar to 100%. With 3 packages the
            // values shown are 0, 33.3, 66.7 and then 100.
            UpdateLoadingProgress(ref packLoadedCount, countmax);
            Splash.Entity.ShowProgressBar(false, string.Empty);
            return true;
        }

        /// <summary>
        /// 下载固件的时候，渐进条自动添加
        /// </summary>
        /// <param name="packLoadedCount"></param>
        /// <param name="packageCount"></param>
        private void UpdateLoadingProgress(ref int packLoadedCount, int packageCount)
        {
            // Uses the count from before the increment, so the call after the first package shows
            // 0%.
            float prog = ((float)(packLoadedCount++) / (float)packageCount) * 100;
            Splash.Entity.RefreshProgressBarValue(prog);
        }

        /// <summary>
        /// Reads the version strings from a text hex-dump image without a device. Line breaks and
        /// spaces are removed so the hex digits form one string, and the hex form of the marker is
        /// then searched for.
        /// </summary>
        public static bool GetServicePackVersion(string fileName, out iVersion fwVersion, out iVersion hwVersion)
        {
            fwVersion = new iVersion(string.Empty);
            hwVersion = new iVersion(string.Empty);
            try
            {
                System.IO.FileStream firmware = System.IO.File.Open(fileName, FileMode.Open);
                byte[] firmverBinContent = new byte[firmware.Length];
                firmware.Read(firmverBinContent, 0, firmverBinContent.Length);
                firmware.Close();
                string firmverPlainContent = System.Text.Encoding.ASCII.GetString(firmverBinContent, 0, firmverBinContent.Length);
                firmverPlainContent = firmverPlainContent.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace(" ", string.Empty);
                string[] pkgValues = new string[0];
                string tag = "LANTAFEN-M";
                string hextag = string.Empty;
                for (int i = 0; i < tag.Length; i++)
                {
                    // Hex-encodes "LANTAFEN-M" so it can be found inside the hex dump.
                    hextag += ((int)(tag[i])).ToString("x").PadLeft(2, '0');
                }
                hextag = hextag.ToUpper();
                // IndexOf > 0 means a marker at the very start of the dump is treated as absent.
                if (firmverPlainContent.IndexOf(hextag) > 0)
                {
                    int start = firmverPlainContent.IndexOf(hextag);
                    // Takes the 20 marker digits plus 65 more, 85 in all. The loop decodes 42
                    // bytes and ignores the odd last digit. If fewer than 85 digits follow the
                    // marker, Substring throws and the catch returns false.
                    string PKG = firmverPlainContent.Substring(start, hextag.Length + 65);

                    byte[] pkgBytes = new byte[PKG.Length / 2];
                    for (int i = 0; i < PKG.Length / 2; i++)
                    {
                        pkgBytes[i] = byte.Parse(PKG.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }

                    string pkgContent = System.Text.Encoding.ASCII.GetString(pkgBytes, 0, pkgBytes.Length);

                    // The decoded bytes are split at NUL characters. The first non-empty piece,
                    // which begins with the marker text, becomes the firmware version, and the
                    // second becomes the hardware version.
                    pkgValues = pkgContent.Split(new char[] { '\0' });
                }

                List<string> versions = new List<string>();
                foreach (string pkg in pkgValues)
                {
                    if (!string.IsNullOrEmpty(pkg))
                    {
                        versions.Add(pkg);
                    }
                }

                if (versions.Count > 0)
                {
                    fwVersion = new iVersion(versions[0]);
                }
                if (versions.Count > 1)
                {
                    hwVersion = new iVersion(versions[1]);
                }

                // Returns true only when both versions were found; a version that was not found
                // stays an empty iVersion.
                return (!string.IsNullOrEmpty(fwVersion.Text) && !string.IsNullOrEmpty(hwVersion.Text));
            }
            catch
            {
                // Any exception, such as a missing file or a bad hex digit, is turned into false.
                return false;
            }
        }

        /// <summary>
        /// Logs each outgoing frame before it is sent. waitTime is the pause after writing and
        /// timeOut is the reply window, both in milliseconds.
        /// </summary>
        public byte[] SendCommand(byte[] buffer, int waitTime, int timeOut)
        {
            WriteLog(true, buffer);
            byte[] response = Excute(buffer, waitTime, new iCppiPolicy(timeOut));
            return response;
        }

        public byte[] Excute(byte[] command)
        {
            // Uses a 1000 ms pause and a 200 ms reply window.
            return Dispatcher.Execute(command, 1000, new iCppiPolicy(200));
        }


        public byte[] Excute(byte[] command, int waitTime, iCppiPolicy policy)
        {
            return Dispatcher.Execute(command, waitTime, policy);
        }

        public byte[] Listen(iCppiPolicy policy)
        {
            return Dispatcher.Listenning(policy);
        }

        public byte[] Listen(iCppiPolicy policy, bool repeat)
        {
            return Dispatcher.Listenning(policy, repeat);
        }

        private void WriteLog(bool write, byte[] buffer)
        {
            // Each entry holds the tick count, WRITE or READ, the byte count, and then the bytes
            // as dash-separated hex.
            Log.WriteLine("JunctionIWare", string.Format("{0} {2} {3}:{1}", System.Environment.TickCount, BitConverter.ToString(buffer), write ? "WRITE" : "READ", buffer.Length));
        }

        private void WriteLog(string message)
        {
            Log.WriteLine("JunctionIWare", string.Format("{0} :{1}", System.Environment.TickCount, message));
        }

        /// <summary>
        /// Cycles the electrical module at address 1 from User to Factory and back, but only when
        /// it currently reports User. If the state cannot be read or is Factory, nothing is sent.
        /// Afterwards it polls up to four times, 1 s apart, until User is reported, and returns
        /// either way without a result.
        /// </summary>
        private void RestartElectricity()
        {
            System.Threading.Thread.Sleep(200);

            RunnintState state;
            if (GetRunningState(out state))
            {
                if (state == RunnintState.User)
                {
                    SetRunningState(RunnintState.Factory);
                    System.Threading.Thread.Sleep(1000);

                    SetRunningState(RunnintState.User);
                    System.Threading.Thread.Sleep(2000);

                    int maxStep = 0;
                    while (maxStep < 4)
                    {
                        if (GetRunningState(out state) && state == RunnintState.User)
                        {
                            return;
                        }
                        maxStep++;
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
        }

        public bool GetRunningState(out RunnintState state)
        {
            state = RunnintState.Unknow;
            // Sends service 900 through the default dispatcher call, with a 1000 ms pause and the
            // default policy. A first data byte of 'F' maps to Factory and 'U' to User; any other
            // reply leaves Unknow and returns false.
            iCppiTelegram getRunningState = new iCppiTelegram(electricalAddress, 900);
            byte[] response = Dispatcher.Execute(getRunningState.Telegram);
            iCppiTelegram returnMessage = new iCppiTelegram(response);

            if (iCppiTelegram.IsStatusOk(returnMessage))
            {
                if (returnMessage.Block != null && returnMessage.Block.Length > 0)
                {
                    if (returnMessage.Block[0] == (byte)'F')
                    {
                        state = RunnintState.Factory;
                        return true;
                    }
                    else if (returnMessage.Block[0] == (byte)'U')
                    {
                        state = RunnintState.User;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool SetRunningState(RunnintState state)
        {
            // Sends service 901 with one byte: 'U' for User and 'F' for every other state. The
            // reply is not examined, and true is always returned.
            iCppiTelegram setRunningState = new iCppiTelegram(electricalAddress, 901, new byte[] { state == RunnintState.User ? (byte)'U' : (byte)'F' });
            byte[] response = Dispatcher.Execute(setRunningState.Telegram);
            return true;
        }

        #endregion ---Private Functions---

    }

    /// <summary>
    /// Holds one parsed block of a text image: the start address and the bytes to write there,
    /// which LSDLoadFirmware consumes from the front.
    /// </summary>
    public class LSDFlashSegment
    {
        private ushort address = 0;
        private List<byte> block = new List<byte>();

        public LSDFlashSegment()
        {
        }

        public ushort Address
        {
            get { return address; }
            set { address = value; }
        }

        public List<byte> Block
        {
            get { return block; }
            set { block = value; }
        }
    }


    /// <summary>
    /// Has the same shape as LSDFlashSegment but with a 32-bit address.
    /// </summary>
    public class LSDFlashSegmentW
    {
        private uint address = 0;
        private List<byte> block = new List<byte>();

        public LSDFlashSegmentW()
        {
        }

        public uint Address
        {
            get { return address; }
            set { address = value; }
        }

        public List<byte> Block
        {
            get { return block; }
            set { block = value; }
        }
    }
}
