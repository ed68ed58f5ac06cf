using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace LANTAFEN.Tests.Protocols
{
    public class ScpiTests
    {
        private class Client : IClient
        {
            public readonly List<string> Received = new List<string>();
            public readonly ManualResetEvent Replied = new ManualResetEvent(false);
            public void Send(byte[] data) { Send(Encoding.UTF8.GetString(data)); }
            public void Send(string text) { lock (Received) Received.Add(text); Replied.Set(); }
        }

        private static int handled;

        /// <summary>
        /// Replies with the parameters it got: "[value+unit|...]", then "#suffixes" if any.
        /// </summary>
        private static bool Reply(CommandInfo info)
        {
            Interlocked.Increment(ref handled);
            string text = "[" + string.Join("|", (info.ParamInfo ?? new ParameterInfo[0]).Select(p => p.Value + p.Unit)) + "]";
            if (info.NumericSuffix != null)
                text += "#" + string.Join(",", info.NumericSuffix);
            ScpiListener.Entity.WriteToOutBuffer(text);
            return true;
        }

        static ScpiTests()
        {
            // The sensor-test application's definitions, then a few with suffix, unit and words.
            ScpiListener.Entity.AddCommands(new[]
            {
                new SCommand("[APPLication:]TDATa:COUNt:SE? [<QuoteStr>]", Reply),
                new SCommand("JSON:[APPLication:]TDINfo:SE? <Numeric>,<Numeric>[,<QuoteStr>]", Reply),
                new SCommand("OUTPut#(1:4):STATe <Boolean>", Reply),
                new SCommand("SOURce:PRESsure <Numeric(bar)>", Reply),
                new SCommand("TEST:LIST <QuoteStr>,<QuoteStr>", Reply),
                new SCommand("CONFigure:MODE <Character(ON|OFF|TOGGle)>", Reply),
            });
        }

        [Fact]
        public void LineFromTheLink_ReachesHandler_AndReplyGoesBack()
        {
            var client = new Client();
            ScpiListener.Entity.WriteToCommandBuffer(Encoding.UTF8.GetBytes("JSON:TDIN:SE? 1,20\r\n\0"), client);
            Assert.True(client.Replied.WaitOne(5000));
            Assert.Equal(new[] { "[1|20|]" }, client.Received);
        }

        [Theory]
        [InlineData("JSON:APPLICATION:TDINFO:SE? 1,2,'x.pb'", "[1|2|'x.pb']")]
        [InlineData("json:tdin:se? 1, 2", "[1|2|]")]
        [InlineData(":JSON:APPL:TDIN:SE? 3,4", "[3|4|]")]
        [InlineData("TDAT:COUN:SE?", "[]")]
        [InlineData("APPL:TDATA:COUNT:SE? \"a b\"", "[\"a b\"]")]
        [InlineData("JSON:TDIN:SE? 1,2;SE? 3,4", "[1|2|];[3|4|]")]
        [InlineData("OUTP3:STAT 1", "[1]#3")]
        [InlineData("OUTPUT:STAT 0.2", "[0]#1")]
        [InlineData("SOUR:PRES 2", "[200000Pa]")]
        [InlineData("SOUR:PRES 300 kPa", "[300000Pa]")]
        [InlineData("SOUR:PRES 5bar", "[500000Pa]")]
        [InlineData("SOUR:PRES #h10", "[1600000Pa]")]
        [InlineData("TEST:LIST 'a', 'b'", "['a'|'b']")]
        [InlineData("CONF:MODE togg", "[TOGGle]")]
        public void Command_ReachesHandlerWithItsParameters(string line, string reply)
        {
            var client = new Client();
            ScpiListener.Entity.ClearErrorQueue();
            Assert.True(ScpiListener.Entity.ProcessCommand(line, client));
            Assert.Equal(new[] { reply }, client.Received);
            Assert.Equal("0,\"No error\"", ScpiListener.Entity.GetItemFromErrorQueue());
        }

        [Fact]
        public void DecimalPoint_IsReadTheSameUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                var client = new Client();
                Assert.True(ScpiListener.Entity.ProcessCommand("SOUR:PRES 2.5", client));
                Assert.Equal(new[] { "[250000Pa]" }, client.Received);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("NOPE:CMD 1", -110)]
        [InlineData("JSON:TDIN:SE? 1,2,'a',4", -108)]
        [InlineData("JSON:TDIN:SE? 1", -109)]
        [InlineData("OUTP5:STAT 1", -114)]
        public void BadCommand_LandsInErrorQueue(string line, int code)
        {
            var client = new Client();
            ScpiListener.Entity.ClearErrorQueue();
            int before = handled;

            Assert.False(ScpiListener.Entity.ProcessCommand(line, client));

            Assert.Equal(before, handled);
            Assert.StartsWith(code + ",", ScpiListener.Entity.GetItemFromErrorQueue());
        }
    }
}
