/*
 * Sends an ASCII command over a shared communication client and collects the reply until a
 * terminator character arrives or the policy timeout passes, then parses it into an AsciiResponse.
 * The two short Execute overloads forward to the virtual three-argument one, passing the stored
 * client and either the default or the given policy. All I/O runs under the client's Locker, so
 * calls on the same client run one at a time, and the reused byte list is cleared at the start of
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Dispatcher;
using SelreFen.Comm.Core;
using System.Threading;

namespace SelreFen.Protocols.Ascii
{
    public class AsciiDispatcher : IDispatcher
    {
        private IPolicy _defaultPolicy = new AsciiPolicy();
        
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

        private IComm _Client = null;
        /// <summary>
        /// Receive buffer reused by every call; its contents only mean something inside the lock
        /// held by Execute.
        /// </summary>
        private List<byte> data = new List<byte>(64);
        
        public AsciiDispatcher(IComm client)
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

        public virtual IResponse Execute(IComm client,
                                 ICommand command,
                                 IPolicy policy)
        {
            if (client == null)
                return AsciiResponse.Empty;

            lock (client.Locker)
            {
                AsciiCommand ac = command as AsciiCommand;
                AsciiPolicy ap = policy as AsciiPolicy;
                // A command or policy of another type yields the shared Empty response rather than
                // an exception.
                if (client == null || !client.IsOpen || ac == null || ap == null)
                    return AsciiResponse.Empty;
                
                data.Clear();
                // Stale input is dropped before writing, so bytes left from an earlier exchange
                // are not read as part of this reply.
                client.DiscardInputBuffer();
                client.Write(ac.GetBytes());
                
                string respString = null;
                int recvLen = 0;
                int startTick = Environment.TickCount;
                bool terminated = false;

                const int WAITTIME = 20; // 20ms

                while (true)
                {
                    // Because the loop polls every 20 ms, the real wait can exceed the policy
                    // Timeout by up to one sleep period.
                    Thread.Sleep(WAITTIME);

                    while (!terminated && (recvLen = client.Available) > 0)
                    {
                        while (recvLen-- > 0)
                        {
                            byte b = client.ReadByte();
                            data.Add(b);
                            // Only bytes below 128 are compared, so the byte-to-char cast matches
                            // ASCII terminators. Reading stops at the first terminator, and any
                            // bytes after it stay in the input buffer.
                            if (b < 128 && Array.IndexOf<char>(ac.ResponseTerminator, (char)b) != -1)
                            {
                                terminated = true;
                                break;
                            }
                        }
                    }

                    if (terminated)
                        break;

                    if (Environment.TickCount - startTick > ap.Timeout)
                        break;
                }

                // On timeout, whatever was collected is still decoded and parsed, even if nothing
                // arrived.
                respString = Encoding.ASCII.GetString(data.ToArray(), 0, data.Count);
                return AsciiResponse.Parse(respString, ac.Command, ac.ResponseTerminator);
            }
        }
    }
    
}
