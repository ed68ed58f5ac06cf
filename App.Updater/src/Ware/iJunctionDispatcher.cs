/*
 * Sends command frames over a shared IComm and gathers the reply bytes by polling every 20 ms.
 * Both Execute and Listenning hold the client's Locker for the whole exchange, so callers sharing
 * one client run one at a time. Execute writes, pauses and then gathers until a complete
 * acknowledgement appears or the policy timeout passes. Listenning only gathers, until the
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.Cppi;
using System.Threading;
using System.Runtime.InteropServices;

namespace App.Updater.Ware
{
    public class iJunctionDispatcher
    {
        [DllImport("coredll.dll")]
        private static extern unsafe int memcmp(void* ptr1, void* ptr2, int count);

        private IComm _Client = null;

        public IComm Client
        {
            get { return _Client; }
        }

        /// <summary>
        /// The default is a new iCppiPolicy, which Execute(command) uses together with a 1000 ms
        /// pause.
        /// </summary>
        private IPolicy _defaultPolicy = new iCppiPolicy();

        public iJunctionDispatcher()
        {
        }

        public iJunctionDispatcher(IComm client)
        {
            this._Client = client;
        }

        public IPolicy DefaultPolicy
        {
            get { return _defaultPolicy; }
            set { _defaultPolicy = value; }
        }

        public byte[] Execute(byte[] command)
        {
            return Execute(_Client, command, 1000, DefaultPolicy);
        }

        public byte[] Execute(byte[] command,int waitTime, IPolicy policy)
        {
            return Execute(_Client, command, waitTime, policy);
        }

        public byte[] Execute(IComm client, byte[] command, int waitTime, IPolicy policy)
        {
            lock (client.Locker)
            {
                iCppiPolicy cppiPolicy = policy as iCppiPolicy;

                // A closed port, a null command or a policy that is not an iCppiPolicy returns an
                // empty array rather than null, so callers see the same result as from a silent
                // device.
                if (!client.IsOpen || command == null || cppiPolicy == null) return new byte[0];
                List<byte> returnMessage = new List<byte>();

                // Discarding input before the write keeps leftover bytes from earlier exchanges
                // from being read as the start of this reply.
                client.DiscardInputBuffer();

                client.Write(command);
                System.Threading.Thread.Sleep(waitTime);

                // The timeout is counted from after the pause, so the worst case is about waitTime
                // + Timeout plus one poll. The erase call (2000, 2000) can take about 4 s.
                DateTime startTime = DateTime.Now;

                while (true)
                {
                    Thread.Sleep(20);
                    int count = client.Available;
                    if (count > 0)
                    {
                        while (client.Available > 0)
                        {
                            returnMessage.Add(client.ReadByte());
                        }
                    }

                    // Stops early only with at least 12 bytes, a first byte other than 0xAA, and
                    // 0x10 at index 4.
                    if (returnMessage != null && returnMessage.Count >= 12)
                    {
                        if (!returnMessage.First().Equals((byte)0xAA))
                        {
                            if (returnMessage[4] == 0x10)
                            { 
                                break;
                            }
                        }
                    }

                    TimeSpan span = DateTime.Now - startTime;
                    if (span.TotalMilliseconds > cppiPolicy.Timeout)
                    {
                        break;
                    }
                }

                // Returns everything gathered, which can be more than 12 bytes or nothing at all.
                return returnMessage.ToArray();
            }
        }

        public byte[] Listenning(IPolicy policy)
        {
            return Listenning(policy, false);
        }

        public byte[] Listenning(IPolicy policy, bool repeat)
        {
            lock (_Client.Locker)
            {
                IComm client = _Client;

                iCppiPolicy cppiPolicy = policy as iCppiPolicy;

                // Unlike Execute, this returns null when the port is closed or the policy is not
                // an iCppiPolicy.
                if (!client.IsOpen || cppiPolicy == null) return null;

                List<byte> received = new List<byte>();

                List<byte> returnMessage = new List<byte>();

                // Nothing is written and there is no early exit, so the call always runs for the
                // full timeout.
                DateTime startTime = DateTime.Now;

                while (true)
                {
                    Thread.Sleep(20);

                    int count = client.Available;


                    // Received bytes are collected and returned together once the timeout
                    // expires.
                    if (count > 0)
                    {
                        while (client.Available > 0)
                        {
                            returnMessage.Add(client.ReadByte());
                        }
                    }

                    //在规定时间内退出
                    TimeSpan span = DateTime.Now - startTime;

                    if (span.TotalMilliseconds > cppiPolicy.Timeout)
                    {
                        break;
                    }
                }

                return returnMessage.ToArray();

            }
        }
    }
}
