using System;
using System.Collections.Generic;
using System.Text;
using LANTAFEN.Core.Module;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;
using Xunit;

namespace LANTAFEN.Tests.Core
{
    public class ModuleIdentityTests
    {
        private class Module : CppiCommands
        {
            public Module(IComm comm, byte address) : base(comm, address) { }
        }

        /// <summary>
        /// A module at the other end of an in-memory link: it answers each CPPI request telegram
        /// with a telegram carrying the identity fields it keeps (set codes store, get codes read).
        /// </summary>
        private class InMemoryModule : IComm
        {
            private readonly Queue<byte> output = new Queue<byte>();
            private readonly Dictionary<int, byte[]> fields = new Dictionary<int, byte[]>();
            private readonly object locker = new object();
            // Serial number, tag, manufacturing and calibration dates: each get code is one below.
            private static readonly ushort[] SetCodes = { 5, 11, 15, 17 };
            // The tag is kept in a zero-padded field of fixed size.
            private const int TagSize = 32;

            public InMemoryModule()
            {
                fields[6] = Encoding.ASCII.GetBytes("LANTAFEN-M V01.02\0");
            }

            public object Locker { get { return locker; } }
            public bool IsOpen { get { return true; } }
            public int Available { get { return output.Count; } }
            public void Connect() { }
            public void Close() { }
            public byte ReadByte() { return output.Dequeue(); }
            public int Read(byte[] buffer, int offset, int count)
            {
                int n = 0;
                for (; n < count && output.Count > 0; n++)
                    buffer[offset + n] = output.Dequeue();
                return n;
            }
            public void Write(byte[] buffer) { Write(buffer, 0, buffer.Length); }
            public void Write(byte[] buffer, int offset, int count)
            {
                byte[] frame = new byte[count];
                Array.Copy(buffer, offset, frame, 0, count);
                iCppiTelegram request = new iCppiTelegram(frame);
                byte[] block = new byte[0];
                if (Array.IndexOf(SetCodes, request.Code) >= 0)
                {
                    byte[] value = request.Block;
                    if (request.Code == 11)
                        Array.Resize(ref value, TagSize);
                    fields[request.Code - 1] = value;
                }
                else if (fields.ContainsKey(request.Code))
                    block = fields[request.Code];
                // The reply goes back from the requested address (frame byte 4).
                foreach (byte b in new iCppiTelegram(frame[4], request.Code, block).Telegram)
                    output.Enqueue(b);
            }
            public void DiscardInputBuffer() { output.Clear(); }
            public void DiscardOutputBuffer() { }
        }

        [Fact]
        public void IdentityIsWrittenToAndReadFromTheModule()
        {
            Module module = new Module(new InMemoryModule(), 3);

            Assert.True(module.SetSerialNumber("TS2021-0042"));
            Assert.True(module.SetTag("Bath 2"));
            Assert.True(module.SetMfrDate(new DateTime(2021, 3, 15)));
            Assert.True(module.SetLfrDate(new DateTime(2024, 11, 30)));

            string sn, tag;
            DateTime mfr, lfr;
            iVersion firmware;
            Assert.True(module.GetSerialNumber(out sn));
            Assert.True(module.GetTag(out tag));
            Assert.True(module.GetMfrDate(out mfr));
            Assert.True(module.GetLfrDate(out lfr));
            Assert.True(module.GetFirmwareVersion(out firmware));
            Assert.Equal("TS2021-0042", sn);
            Assert.Equal("Bath 2", tag);
            Assert.Equal(new DateTime(2021, 3, 15), mfr);
            Assert.Equal(new DateTime(2024, 11, 30), lfr);
            Assert.Equal("LANTAFEN-M V01.02", firmware.Text);
        }
    }
}
