/*
 * Drives a firmware update of a pedestal board over one serial port, and reads version strings
 * from local firmware files. Load runs the sequence in order: a reset telegram, plain ASCII
 * handshake and erase commands, a raw write of the image whose returned 16-bit sum is compared
 * with GetLocalCRC, then pass-through is toggled around a running-state restart and the version is
 * polled. Telegram and command exchanges go through SendCommand or the iPedestalDispatcher built
 * on the same client, which holds the client's lock per exchange; LSDLoadFirmware writes and reads
 * the client directly. Failures are recorded per pedestal in Messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Comm.Device;
using System.Threading;
using SelreFen.Protocols;
using SelreFen.CRC;
using SelreFen.Protocols.Cppi;
using System.IO;
using SelreFen.OS.Platform;
using SelreFen.IO.Profile;
using LANTAFEN.Core;
using System.IO.Ports;
using SelreFen.Application.Core;

namespace App.Updater.Ware
{
    /// <summary>
    /// Owns one serial client and a dispatcher bound to that same client; Messages holds one error
    /// slot per pedestal, indexed by pedestal address minus 12.
    /// </summary>
    public class PedestalIWare : iDevice
    {
        /// <summary>
        /// Telegram address used for the running-state and connection commands, as opposed to the
        /// pedestal addresses passed to Load, GetVersion and LSDReset.
        /// </summary>
        const byte electricalAddress = 0x01;
        /// <summary>porName DataBits=8 StopBits=1 Parity=0(None) BaudRate=115200</summary>
        public PedestalIWare(string portName)
            : this(portName, 115200, Parity.None, 8, StopBits.One)
        {
        }
        /// <summary>
        /// Three slots, so only pedestal addresses 12, 13 and 14 map into this array in Load; each
        /// is prefilled in the constructor so Load can update it without a null check.
        /// </summary>
        public ErrorMessage[] Messages = new ErrorMessage[3];
        public AutoResetEvent LoadEvent = new AutoResetEvent(false);
        iPedestalDispatcher Dispatcher = null;

        /// <summary>
        /// The serial client is created first because the dispatcher is bound to that same
        /// instance; the port is not connected here, Open calls Connect.
        /// </summary>
        public PedestalIWare(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            Client = new iSerialCommClient(portName, baudRate, parity, dataBits, stopBits);

            Dispatcher = new iPedestalDispatcher(Client);

            for (int i = 0; i < Messages.Length; i++)
            {
                Messages[i] = new ErrorMessage();
            }
        }

        #region CommClient Members
        /// <summary>
        /// Hides the inherited IsOpen and forwards to the client.
        /// </summary>
        public new bool IsOpen { get { return Client.IsOpen; } }
        /// <summary>
        /// The cast relies on the constructor having stored an iSerialCommClient in Client;
        /// LSDLoadFirmware sets this value from the image size.
        /// </summary>
        public int WriteTimeout { get { return (Client as iSerialCommClient).Client.WriteTimeout; } set { (Client as iSerialCommClient).Client.WriteTimeout = value; } }
        public int Available { get { return Client.Available; } }
        public void DiscardInBuffer() { Client.DiscardInputBuffer(); }
        public void DiscardOutBuffer() { Client.DiscardOutputBuffer(); }
        protected byte ReadByte() { return Client.ReadByte(); }
         protected int Read(byte[] buffer, int offset, int size) { return Client.Read(buffer, offset, size); }
         protected void Write(String data) { byte[] buffer = Encoding.ASCII.GetBytes(data); Client.Write(buffer); }
        protected void Write(byte[] buffer, int offset, int size) { Client.Write(buffer, offset, size); }
        /// <summary>
        /// Reads exactly the count Available reports at the moment of the check and decodes it as
        /// ASCII; returns an empty string when nothing is waiting.
        /// </summary>
        public String ReadExisting() { if (Client.Available > 0) { byte[] buffer = new byte[Client.Available]; Client.Read(buffer, 0, buffer.Length); return Encoding.ASCII.GetString(buffer, 0, buffer.Length); } else return string.Empty; }
        #endregion

        /// <summary>CheckSum</summary>
        public static UInt16 GetLocalCRC(string fileName)
        {
            // A missing file yields 0 instead of throwing, so the comparison in LSDLoadFirmware
            // fails unless the pedestal also reported 0.
            if (false == File.Exists(fileName)) return 0;

            FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();

            CRCEntity crcCalculator = new CRCEntity(CRCCoding._16BITCRC_SUM);
            // The sum covers the first 255 bytes plus everything from offset 4352 on, skipping
            // bytes 255 to 4351. For a 10000-byte file buffer2 is 10000 - 4352 + 255 = 5903 bytes
            // long; a file shorter than 4352 bytes gives a negative length and throws here.
            byte[] buffer2 = new byte[buffer.Length - 4352 + 255];
            Array.Copy(buffer, 0, buffer2, 0, 255);
            Array.Copy(buffer, 4352, buffer2, 255, buffer.Length - 4352);

            // The cast keeps only the low 16 bits of the sum, the same width as the two bytes
            // LSDLoadFirmware assembles from the pedestal reply.
            UInt16 crc16bit_sum = (ushort)crcCalculator.Sum(buffer2);
            return crc16bit_sum;
        }    

        public void Open()
        {
            Client.Connect();
        }

        public void Close()
        {
            Client.Close();
        }

        /// <summary>
        /// Lazily creates one shared instance on COM0 at 115200 baud, 8 data bits, no parity, one
        /// stop bit the first time it is read; later reads return that same object.
        /// </summary>
        internal static PedestalIWare Entity
        {
            get
            {
                if (entity == null)
                {
                    entity = new PedestalIWare("COM0", 115200, Parity.None, 8, StopBits.One);
                }
                return PedestalIWare.entity;
            }
        }      

        #region Operator
        /// <summary>各種升級命令</summary>
        public bool Load(byte pedestalIndex, string fileName)
        {
            PedestalIWare iWare = this;
            if (false == File.Exists(fileName)) return false;
            
            // Throws IndexOutOfRangeException for any pedestalIndex outside 12 to 14, after the
            // file check but before anything is sent.
            ErrorMessage message = this.Messages[pedestalIndex - 12];

            // Each step runs only if the previous one succeeded; the first failure sets an error
            // code and text and skips the rest, so a failed erase never leads to a firmware write.
            if (iWare.LSDReset(pedestalIndex))
            {
                if (iWare.LSDHandshake())
                {
                    if (iWare.LSDEraseChip())
                    {
                        if (iWare.LSDLoadFirmware(fileName))
                        {
                            // Pass-through is turned off around RestartElectricity and turned back
                            // on after a one-second pause, so the version queries that follow are
                            // sent with pass-through enabled again.
                            this.StopPassThrough();
                            this.RestartElectricity();
                            System.Threading.Thread.Sleep(1000);
                            this.StartPassThrough();
                            int iteratorNumber = 0;
                            // The version is polled at most three times, 500 ms apart. Success
                            // only requires the reply to contain "LANTAFEN-M"; the version number
                            // itself is not compared.
                            while (iteratorNumber++ < 3)
                            {
                                System.Threading.Thread.Sleep(500);

                                iVersion version;
                                if (iWare.GetVersion(pedestalIndex, out version)) 
                                {
                                    return true;
                                }
                            }
                            // Reached only after all three version polls failed; by then the image
                            // was written and its checksum matched.
                            message.ErrorCode = 7;
                            message.Message = "Check Firmversion Failed !";
                        }
                        else
                        {
                            message.ErrorCode = 8;
                            message.Message = "Write Firmware Failed !";
                        }
                    }
                    else
                    {
                        message.ErrorCode = 3;
                        message.Message = "Erase Chip Failed !";
                    }
                }
                else
                {
                    // Reset and handshake failures both use ErrorCode 1 and differ only in the
                    // message text.
                    message.ErrorCode = 1;
                    message.Message = "Hand Shake Failed !";
                }                              
            }
            else
            {
                message.ErrorCode = 1;
                message.Message = "Message Send Failed!";
            }

            // Stores the message back into its slot; only failure paths reach here, success
            // returns earlier without touching Messages.
            this.Messages[pedestalIndex - 12] = message;
            return false;
        }
        /// <summary>啟動電樞與Pedestal間透通模式(Pedestal放棄client模式)</summary>
        public bool StartPassThrough()
        {
            // The connection telegram is sent before the GPIO change here, while StopPassThrough
            // changes the GPIO first and the connection last; its own result is not part of the
            // return value.
            this.SetElectricityToPedestalConnection(true);

            // && short-circuits: if setting the level fails, the pin mode is left unchanged and
            // false is returned.
            return 
                GPIO.SetLevel(Gpios.GPIO_Electricity_TransparentTransmission, GPIOLevel.High) &&
                GPIO.SetIOMode(Gpios.GPIO_Electricity_TransparentTransmission, GPIOMode.Output);            
        }
        /// <summary>關閉電樞與Pedestal間透通模式(Pedestal取回client模式)</summary>
        public bool StopPassThrough()
        {
            // Level is driven low before the mode is set to output, the same order
            // StartPassThrough uses for high.
            bool result = 
                GPIO.SetLevel(Gpios.GPIO_Electricity_TransparentTransmission, GPIOLevel.Low) &&
                GPIO.SetIOMode(Gpios.GPIO_Electricity_TransparentTransmission, GPIOMode.Output);
            this.SetElectricityToPedestalConnection(false);
            return result;
        }
        /// <summary>取得Pedestal目前的Firmware VERSION字串</summary>
        public bool GetVersion(byte pedestalAddress, out iVersion FwVersion)
        {
            FwVersion = new iVersion();
            // Telegram 0x0006 goes to the given address; the dispatcher waits 3000 ms, then
            // collects for up to 6000 ms, and the reply block is decoded as ASCII and trimmed.
            // FwVersion is a new object on every call, with Text set only on success.
            iCppiTelegram cppiCommand = new iCppiTelegram(pedestalAddress, 0x0006);
            byte[] buffer = SendCommand(cppiCommand.Telegram, 3000, 6000);
            iCppiTelegram cppiSerialNumber = new iCppiTelegram(buffer);
            string History = Encoding.ASCII.GetString(cppiSerialNumber.Block, 0, cppiSerialNumber.Block.Length).Trim();
            if (History.Contains("LANTAFEN-M"))
            {
                FwVersion.Text = History;
                return true;
            }
            
            return false;
        } 
        /// <summary>
        /// Starts from bytes[0] and XORs indexes 1 to Length-2, so the final byte is not included:
        /// {1,2,3,4} gives 1^2^3 = 0. An empty array throws on bytes[0].
        /// </summary>
        private byte Xor(byte[] bytes)
        {
            byte xorValue = bytes[0];
            for (int i = 1; i < (bytes.Length - 1); i++)
            {
                xorValue ^= bytes[i];
            }
            return xorValue;
        }
        /// <summary>Reset Pedestal</summary>
        public bool LSDReset(byte pedestalAddress)
        {
            // Up to five attempts of telegram 999; any non-empty reply counts as success, whatever
            // its content. With a 3000 ms wait and 6000 ms timeout, each attempt can take about
            // nine seconds.
            int interatorNumber = 0;
            while (interatorNumber < 5)
            {
                iCppiTelegram cppiCommand = new iCppiTelegram(pedestalAddress, 999);
                byte[] buffer = SendCommand(cppiCommand.Telegram, 3000, 6000);
                iCppiTelegram cppiReset = new iCppiTelegram(buffer);
                if (buffer != null && buffer.Length > 0)
                {
                    return true;
                }
                interatorNumber++;
            }
            return false;
        }
        public bool LSDHandshake()
        {
            // The handshake is plain ASCII text, not a telegram, sent up to ten times until a
            // reply matches.
            byte[] command = Encoding.ASCII.GetBytes("?\r\n");
            int i = 0;
            while (i < 10)
            {
                byte[] buffer = SendCommand(command, 3000, 6000);

                WriteLog(false, buffer);
                if (buffer != null)
                {                    
                    string text = Encoding.ASCII.GetString(buffer, 0, buffer.Length);                    
                    // The alternation splits the pattern into '^.*V' and 'v\d{2}.\d{2}$': a reply
                    // with an uppercase V before its first line break passes, as does one ending
                    // in lowercase v, two digits, any character and two digits.
                    if (System.Text.RegularExpressions.Regex.IsMatch(text, @"^.*V|v\d{2}.\d{2}$"))
                    {
                        return true;
                    }
                }
                i++;
            }
            return false;
        }
        /// <summary>Erase Pedestal 韌體</summary>
        public bool LSDEraseChip()
        {
            // Erase is confirmed when the reply contains a '#' anywhere; each of up to ten tries
            // waits 2000 ms and collects for up to 2000 ms.
            byte[] command = Encoding.ASCII.GetBytes("#\r\n");
            int i = 0;
            while (i < 10)
            {
                byte[] buffer = SendCommand(command, 2000, 2000);
                WriteLog(false, buffer);
                string text = Encoding.ASCII.GetString(buffer, 0, buffer.Length);                
                var indexOf = text.IndexOf("#");
                if (indexOf != -1)
                    return true;
                i++;
            }
            return false;
        }
        /// <summary>寫入 韌體檔案 到Pedestal</summary>
        public bool LSDLoadFirmware(string fileName)
        {
            // The whole image is held in memory and sent in a single Write call below.
            FileStream fs = File.Open(fileName, FileMode.Open, FileAccess.Read);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();

            // Clearing both buffers before the write means the reply bytes gathered below all
            // arrive after the image was sent.
            Thread.Sleep(500);
            DiscardInBuffer();
            DiscardOutBuffer();
            // The timeout scales with the image: a 64000-byte file gives a value of 32000.
            WriteTimeout = buffer.Length / 2;

            var startTime = DateTime.Now;
            // The image goes straight to the client, not through the dispatcher, so this write is
            // not wrapped in the client lock that Execute takes.
            Write(buffer, 0, buffer.Length);
            
            var duration = DateTime.Now - startTime;
            Log.WriteLine("PedestalIWare", "firmware update: Write file-stream done.");
            System.Threading.Thread.Sleep(1000);

            DateTime timestamp = DateTime.Now;
            List<byte> readBuffers = new List<byte>();
            byte readByte;
            while (true)
            {
                while (Available > 0)
                {
                    readByte = ReadByte();
                    readBuffers.Add(readByte);
                }

                // Collection stops at seven bytes or after ten seconds, whichever comes first; the
                // clock starts after the one-second pause above.
                if (readBuffers.Count >= 7 || (DateTime.Now - timestamp).TotalSeconds > 10)
                {
                    Log.WriteLine("PedestalIWare", "firmware update: CRC buffer received.");
                    Log.WriteLine("PedestalIWare", "CRC buffer:" + BitConverter.ToString(readBuffers.ToArray(), 0));
                    break; 
                }
                // Keeps the Windows Forms message loop running while this thread polls.
                System.Windows.Forms.Application.DoEvents();
            }
            
            // The reply is accepted only with at least seven bytes, AA 55 at indexes 1 and 2, and
            // 55 AA at indexes 5 and 6; index 0 is not checked and bytes past index 6 are ignored.
            if (readBuffers.Count >= 7 && readBuffers[1] == 0xAA && readBuffers[2] == 0x55 && readBuffers[5] == 0x55 && readBuffers[6] == 0xAA)
            {
                UInt16 crc16_Local = GetLocalCRC(fileName);
                // Index 3 is the high byte and index 4 the low: 0x12, 0x34 gives 0x1234, which
                // must equal the sum from GetLocalCRC.
                UInt16 crc16_Pedestal = (UInt16)((readBuffers[3] << 8) | readBuffers[4]);             
                
                if (crc16_Local != crc16_Pedestal)
                {
                    Log.WriteLine("PedestalIWare", "firmware update: CRC error.");
                    return false;
                }
                else
                {
                    Log.WriteLine("PedestalIWare", "firmware update: CRC okay.");
                    return true;
                }
            }
            else
            {
                Log.WriteLine("PedestalIWare", "firmware update: CRC buffer error.");
                return false;
            }
        }
        /// <summary>
        /// Unlike GetLocalCRC, a missing file is not checked first, so File.Open throws; when the
        /// pattern is absent the returned iVersion has no Text set.
        /// </summary>
        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            iVersion vText = new iVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            string text = Encoding.ASCII.GetString(buffer, 0, buffer.Length);            
            // This captures "LANTAFEN-M3 Vdd.dd" followed by one character. The bracket is a character
            // class, not a group, so the check only excludes a following '.', a digit, '(', ')',
            // '{', '}' or ','. That is what keeps it from matching the longer hardware form.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(?<1>LANTAFEN-M3\s+V\d{2}.\d{2})[^(.\d{2}.\d{2})]");            
            System.Text.RegularExpressions.Match match = reg.Match(text);
            if (match.Success)
            {
                vText.Text = match.Groups[1].Value;                
            }
            return vText;
        }
        /// <summary>
        /// Returns the whole match rather than a group, so Text holds the full four-part string.
        /// </summary>
        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            iVersion vText = new iVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            string text = Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            // The hardware version is the four-part form "LANTAFEN-M3 Vdd.dd.dd.dd". The dots are
            // unescaped, so they match any character.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"LANTAFEN-M3\s+V\d{2}.\d{2}.\d{2}.\d{2}");
            System.Text.RegularExpressions.Match match = reg.Match(text);
            if (match.Success)
            {
                vText.Text = match.Value;                
            }
            return vText;
         }
        /// <summary>
        /// Applies the same two patterns as the firmware and hardware readers to a single read of
        /// the file. A missing firmware string returns false at once with hwVersion left empty; a
        /// missing hardware string still leaves fwVersion filled but returns false.
        /// </summary>
        public static bool GetServicePackVersion(string fileName, out iVersion fwVersion, out iVersion hwVersion)
        {
            bool result=true;
            fwVersion = new iVersion();
            hwVersion = new iVersion();
            FileStream fs = File.Open(fileName, FileMode.Open);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            string text = Encoding.ASCII.GetString(buffer, 0, buffer.Length);
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(?<1>LANTAFEN-M3\s+V\d{2}.\d{2})[^(.\d{2}.\d{2})]");
            System.Text.RegularExpressions.Match match = reg.Match(text);
            if (match.Success)
            {
                fwVersion.Text = match.Groups[1].Value;                
            }else
                return false;

            System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(@"LANTAFEN-M3\s+V\d{2}.\d{2}.\d{2}.\d{2}");
            System.Text.RegularExpressions.Match match2 = reg2.Match(text);
            if (match2.Success)
            {
                hwVersion.Text = match2.Value;                
            }
            else
                result=false;

            return result;
        }
        #endregion

        #region Dispatcher
        /// <summary>
        /// Logs the outgoing bytes, then the dispatcher waits waitTime ms before collecting the
        /// reply for up to timeOut ms; the reply is logged only by callers that do so themselves.
        /// </summary>
        public byte[] SendCommand(byte[] buffer, int waitTime, int timeOut)
        {
            WriteLog(true, buffer);
            byte[] result = Excute(buffer, waitTime, new iCppiPolicy(timeOut));
            return result;
        }
        
        /// <summary>
        /// Shorter default exchange: a 1000 ms wait and a 200 ms collection window.
        /// </summary>
        public byte[] Excute(byte[] command)
        {
            return Dispatcher.Execute(command, 1000, new iCppiPolicy(200));
        }

        public byte[] Excute(byte[] command, int waitTime, iCppiPolicy policy)
        {
            return Dispatcher.Execute(command, waitTime, policy);
        }

        /// <summary>
        /// Only reads; nothing is written, and reading runs for the whole policy timeout.
        /// </summary>
        public byte[] Listen(iCppiPolicy policy)
        {
            return Dispatcher.Listenning(policy);
        }

        public byte[] Listen(iCppiPolicy policy, bool repeat)
        {
            return Dispatcher.Listenning(policy, repeat);
        }
        #endregion

        /// <summary>
        /// Line format is tick count, WRITE or READ, byte length, then the hex dump, for example
        /// "123456 WRITE 3:3F-0D-0A" for the handshake command.
        /// </summary>
        private void WriteLog(bool write, byte[] buffer)
        {
            Log.WriteLine("PedestalIWare", String.Format("{0} {2} {3}:{1}", Environment.TickCount, BitConverter.ToString(buffer), (write == true) ? "WRITE" : "READ", buffer.Length));
        }

        private void WriteLog(string message)
        {
            Log.WriteLine("PedestalIWare", String.Format("{0} :{1}", Environment.TickCount, message));
        }

        /// <summary>用電源對空電樞的Running state restart一次</summary>
        private void RestartElectricity()
        {
            Thread.Sleep(200);
            RunnintState state;
            // The cycle runs only when the current state reads as User; Factory, an unrecognised
            // byte or no valid reply leaves the device untouched.
            if (GetRunningState(out state))
            {
                if (state == RunnintState.User)
                {
                    // Switches to Factory and back to User with pauses of one and two seconds,
                    // then polls up to five times, one second apart, until User is read back; the
                    // method returns after the fifth poll even if User was never seen.
                    SetRunningState(RunnintState.Factory);
                    System.Threading.Thread.Sleep(1000);
                    SetRunningState(RunnintState.User);
                    System.Threading.Thread.Sleep(2000);

                    int iteratorNumber = 0;
                    while (iteratorNumber++ < 5)
                    {
                        RunnintState userstate;
                        if (this.GetRunningState(out userstate) && userstate == RunnintState.User)
                        {
                            break;
                        }
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
        }

        public bool GetRunningState(out RunnintState state)
        {
            state = RunnintState.Unknow;            
            // Telegram 900 goes to electricalAddress, not to a pedestal; the single-argument
            // Execute waits 600 ms and uses the dispatcher's default policy.
            iCppiTelegram cppiCommand = new iCppiTelegram(electricalAddress, 900);

            byte[] buffer = Dispatcher.Execute(cppiCommand.Telegram);
            iCppiTelegram reply = new iCppiTelegram(buffer);

            if (iCppiTelegram.IsStatusOk(reply))
            {
                if (reply.Block != null && reply.Block.Length > 0)
                {
                    // Only the first block byte is read: 0x46 maps to Factory and 0x55 to User;
                    // any other value, an empty block or a bad status leaves state as Unknow and
                    // returns false.
                    if (reply.Block[0] == 0x46)
                    {
                        state = RunnintState.Factory;
                        return true;
                    }
                    else if (reply.Block[0] == 0x55)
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
            // Any state other than User is encoded as 0x46, so Unknow is sent the same as Factory.
            // The reply is not examined and the method returns true.
            iCppiTelegram cppiCommand = new iCppiTelegram(electricalAddress, 901, new byte[] { (state == RunnintState.User) ? (byte)0x55 : (byte)0x46 });

            byte[] buffer = Dispatcher.Execute(cppiCommand.Telegram);            

            return true;
        }

        public bool SetElectricityToPedestalConnection(bool enable)
        {
            // Telegram 519 carries a single byte, 1 to connect and 0 to disconnect.
            iCppiTelegram cppiCommand = new iCppiTelegram(electricalAddress, 519, new byte[] { (byte)((enable)?0x01:0x0) });

            var response = Dispatcher.Execute(cppiCommand.Telegram, 20, new iCppiPolicy()); // Here we need quick catch and do not wait for thead delay.
            var message = new iCppiTelegram(response);

            // Returns true only when the reply telegram's status is OK.
            if (iCppiTelegram.IsStatusOk(message))
            {
                return true;
            }

            return false;
        }
 
        /// <summary>
        /// Backing field for Entity; null until Entity is first read.
        /// </summary>
        static PedestalIWare entity = null;    
    }
}
