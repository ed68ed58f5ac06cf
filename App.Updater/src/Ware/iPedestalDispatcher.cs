/*
 * Performs serial request and reply exchanges, and receive-only listening, over one IComm client.
 * Execute discards pending input, writes the command, sleeps for waitTime, then polls every 20 ms,
 * draining whatever is available until the policy Timeout elapses or a check on the first byte
 * ends the loop once 12 bytes are buffered. Listenning collects bytes the same way without
 * writing. Both hold the client's Locker for the whole exchange, so calls from different threads
 * on one client run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;
using System.Threading;
using System.Runtime.InteropServices;
using SelreFen.Comm.Dispatcher;

namespace App.Updater.Ware
{
    /// <summary>
    /// Keeps no reply state between calls; each exchange builds its own buffer.
    /// </summary>
    public class iPedestalDispatcher
    {
        [DllImport("coredll.dll", EntryPoint = "memcmp", SetLastError = false)]
        private unsafe static extern int memcmp(void* ptr1, void* ptr2, Int32 count);

        IComm _Client = null;
        /// <summary>
        /// Used by the one-argument Execute; it must be an iCppiPolicy, or that Execute returns an
        /// empty array.
        /// </summary>
        IPolicy _defaultPolicy = new iCppiPolicy();

        public iPedestalDispatcher()
        {
        }

        public iPedestalDispatcher(IComm client)
            : this()
        {
            _Client = client;
        }

        public IComm Client { get { return _Client; } }

        public IPolicy DefaultPolicy { get { return _defaultPolicy; } set { _defaultPolicy = value; } }

        /// <summary>
        /// 600 ms wait before reading, with DefaultPolicy's timeout.
        /// </summary>
        public byte[] Execute(byte[] command)
        {
            return Execute(_Client, command, 600, DefaultPolicy);
        }

        public byte[] Execute(byte[] command, int waitTime, IPolicy policy)
        {           
            return Execute(_Client, command, waitTime, policy);
        }

        public byte[] Execute(IComm client, byte[] command, int waitTime, IPolicy policy)
        {
            lock (client.Locker)
            {
                // These guards return an empty array rather than null, so callers can read Length;
                // Listenning returns null in the same cases.
                if (client.IsOpen == false || command == null || (policy as iCppiPolicy) == null)
                    return new byte[0];

                iCppiPolicy cppiPolicy = policy as iCppiPolicy;
                List<byte> readByessBuffer = new List<byte>();

                // Stale input is discarded first so the reply buffer holds only bytes that arrive
                // after this write.
                client.DiscardInputBuffer();
                client.Write(command);
                System.Threading.Thread.Sleep(waitTime);
                // The timeout clock starts after the waitTime sleep, so the total is roughly
                // waitTime plus Timeout: 3000 and 6000 give about nine seconds at most.
                DateTime timestamp = DateTime.Now;

                while (true)
                {
                    System.Threading.Thread.Sleep(20);
                    int readByess = client.Available;
                    if (readByess > 0)
                    {
                        while (client.Available > 0)
                        {
                            readByessBuffer.Add(client.ReadByte());
                        }
                    }
                    // An early exit is considered only once 12 or more bytes are buffered;
                    // otherwise the loop ends on the timeout.
                    if (readByessBuffer != null && readByessBuffer.Count >= 12)
                    {
                        if (!readByessBuffer.First().Equals(0xAA))
                        {
                            break;
                        }
                    }

                    var duration = (DateTime.Now - timestamp);
                    if (duration.TotalMilliseconds > cppiPolicy.Timeout)
                    {
                        break;
                    }
                }
                return readByessBuffer.ToArray();
            }
        }

        public byte[] Listenning(IPolicy policy)
        {
            return Listenning(policy, false);
        }
        /// <summary>作業模式都只作一次(在excute中會繳交Mutex)</summary>
        public byte[] Listenning(IPolicy policy, bool repeat)
        {           
            IComm client = _Client;
            iCppiPolicy cppiPolicy = policy as iCppiPolicy;

            // The lock is held for the full timeout, so an Execute on the same client waits until
            // listening finishes.
            lock (client.Locker)
            {
                if (client.IsOpen == false || cppiPolicy == null)
                    return null;

                List<byte> readBytessBuffer = new List<byte>();
                List<byte> receivedBuffer = new List<byte>();

                DateTime timestamp = DateTime.Now;
                while (true)
                {
                    System.Threading.Thread.Sleep(20);
                    int readBytes = client.Available;
                    if (readBytes > 0)
                    {
                        while (client.Available > 0)
                        {
                            readBytessBuffer.Add(client.ReadByte());
                        }
                    }

                    // Unlike Execute there is no early exit: the loop always runs until Timeout
                    // elapses.
                    var duration = (DateTime.Now - timestamp);
                    if (duration.TotalMilliseconds > cppiPolicy.Timeout)
                    {
                        break;
                    }
                }

                // The bytes read into readBytessBuffer until the timeout are returned.
                return readBytessBuffer.ToArray();
            }
        }
    }
}
