/*
 * Sends an iCppiTelegram command over a shared client and gathers the reply bytes until a complete
 * frame is seen or the policy timeout elapses. A frame counts as complete once the leading bytes
 * equal iCppiTelegram.HEADER and the total length matches the length field in bytes 8 and 9 plus
 * 16. The bytes are returned as a new iCppiTelegram built with the request's Code, so the caller
 * inspects that object rather than an error code. Calls on one client run one at a time under its
 * Locker.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    public class iCppiDispatcher: IDispatcher
    {
        private IComm _Client = null;
        public IComm Client
        {
            get
            {
                return _Client;
            }
        }
        private IPolicy _defaultPolicy = new iCppiPolicy();
        public IPolicy DefaultPolicy
        {
            get
            {
                return _defaultPolicy;
            }
            set
            {
                _defaultPolicy = value;
            }
        }


        private List<byte> data = new List<byte>(64);
        /// <summary>
        /// Leaves Client null; the short Execute overloads pass that stored client on.
        /// </summary>
        public iCppiDispatcher()
        {
        }
        public iCppiDispatcher(IComm client)
        {
            _Client = client;
        }

        public IResponse Execute(ICommand command)
        {
            return Execute(_Client, command, DefaultPolicy);
        }

        public IResponse Execute(ICommand command, IPolicy policy)
        {
            return Execute(_Client, command, policy);
        }

        public IResponse Execute(IComm client,
                                 ICommand command,
                                 IPolicy policy)
        {
            lock (client.Locker)
            {
                iCppiTelegram telegram = command as iCppiTelegram;
                iCppiPolicy pl = policy as iCppiPolicy;
                if (!client.IsOpen || telegram == null || pl == null)
                    return new iCppiTelegram();

                data.Clear();
                // Pending input is discarded so the header match starts at the first byte of this
                // reply.
                client.DiscardInputBuffer();
                client.Write(telegram.Telegram);

                bool header = false;
                bool recvOK = false;
                int dataLen = 0;
                int startTick = Environment.TickCount;
                while (true)
                {
                    Thread.Sleep(20);

                    int available = client.Available;

                    if (available > 0)
                    {
                        while (client.Available > 0)
                        {
                            data.Add(client.ReadByte());
                            dataLen = data.Count;
                            // The header is tested only once, when exactly HEADER.Length bytes
                            // have arrived. A mismatch at that point leaves header false for the
                            // rest of the call.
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
                            // Example: length bytes 0x00 and 0x0A end the read once 26 bytes have
                            // been received.
                            if ((header) && (dataLen >= 10) && (dataLen == ((data[8] << 8) | data[9]) + 16))
                            {
                                recvOK = true;
                                // This break leaves only the read loop; recvOK then ends the
                                // polling loop.
                                break;
                            }
                        }
                    }

                    if (recvOK) break;

                    // Computed unchecked; a negative result is handled in its own branch before
                    // the comparison with the policy timeout.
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
                // Built even after a timeout, from whatever bytes arrived.
                return new iCppiTelegram(data, telegram.Code);
            }
        }
    }
}
