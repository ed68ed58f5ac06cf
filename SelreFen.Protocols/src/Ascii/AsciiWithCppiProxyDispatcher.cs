/*
 * Sends an ASCII command through a proxy device by wrapping its bytes in an iCppiTelegram with the
 * configured proxy address and function code. The reply is collected as a framed telegram in the
 * same way iCppiDispatcher does it, then rebuilt into an iCppiTelegram. Its block is decoded as
 * ASCII and parsed into an AsciiResponse. Everything happens under the client's Locker, so the
 * proxy exchange cannot interleave with other calls on that client.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    public class AsciiWithCppiProxyDispatcher : AsciiDispatcher
    {
        private byte _ProxyAddress;
        private ushort _ProxyFunCode;
        /// <summary>
        /// Separate receive buffer, cleared at the start of each Execute.
        /// </summary>
        private List<byte> data = new List<byte>(64);

        public AsciiWithCppiProxyDispatcher(IComm client, byte proxyAddress, ushort proxyFunCode) : base(client)
        {
            _ProxyAddress = proxyAddress;
            _ProxyFunCode = proxyFunCode;
        }

        public override IResponse Execute(IComm client,
                                 ICommand command,
                                 IPolicy policy)
        {
            lock (client.Locker)
            {
                AsciiCommand asciiCommand = command as AsciiCommand;
                AsciiPolicy pl = policy as AsciiPolicy;
                // Wrong command or policy types give AsciiResponse.Empty, while a reply that fails
                // the telegram check gives null.
                if (!client.IsOpen || asciiCommand == null || pl == null)
                    return AsciiResponse.Empty;
                
                iCppiTelegram cppiTelegram = new iCppiTelegram(_ProxyAddress, _ProxyFunCode, asciiCommand.GetBytes());

                data.Clear(); 
                client.DiscardInputBuffer();
                client.Write(cppiTelegram.Telegram);

                #region -- User Interface may freeze --
                // header becomes true only at the moment the byte count equals the header length
                // and every byte matches it.
                bool header = false;
                bool recvOK = false;
                int dataLen = 0;
                int startTick = Environment.TickCount;
                while (true)
                {
                    // The loop sleeps on the calling thread while holding the lock, so a caller on
                    // a UI thread is blocked for up to the timeout.
                    System.Threading.Thread.Sleep(20);

                    int available = client.Available;

                    if (available > 0)
                    {
                        while (client.Available > 0)
                        {
                            data.Add(client.ReadByte()); 
                            dataLen = data.Count;
                            if (dataLen == iCppiTelegram.HEADER.Length)
                            {
                                int i;
                                for (i = 0; i < dataLen; i++)
                                {
                                    if (data[i] != iCppiTelegram.HEADER[i])
                                        break;
                                }
                                if (dataLen == i)
                                    header = true;
                            }
                            // Bytes 8 and 9 form a big-endian length, and the frame is complete
                            // when the count equals that length plus 16. For example, 0x00,0x04
                            // ends the read at 20 bytes.
                            if ((header) && (dataLen >= 10) && (dataLen == ((data[8] << 8) | data[9]) + 16))
                            {
                                recvOK = true;
                                break;
                            }
                        }
                    }

                    if (recvOK) break;

                    int elapsed = unchecked(Environment.TickCount - startTick);

                    if (elapsed < 0)
                    {
                        if (elapsed + int.MaxValue - int.MinValue > pl.Timeout)
                        {
                            break;
                        }
                    }
                    else
                    {
                        if (elapsed > pl.Timeout)
                        {
                            break;
                        }
                    }
                }
                #endregion

                // The telegram is rebuilt with the sent telegram's Code. On timeout the partial
                // bytes are passed too, and its Status decides whether they are used.
                iCppiTelegram recvTelegram = new iCppiTelegram(data, cppiTelegram.Code);
                if (recvTelegram.Status == iCppiTelegramStatus.OK)
                {
                    // Only the first Length bytes of Block are decoded.
                    string respString = Encoding.ASCII.GetString(recvTelegram.Block, 0, recvTelegram.Length);
                    return AsciiResponse.Parse(respString, asciiCommand.Command, asciiCommand.ResponseTerminator);
                }
                return null;
            }
        }
    }
    
}
