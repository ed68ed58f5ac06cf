using System;
using System.Text;
using SelreFen.Protocols.Ascii;
using SelreFen.Protocols.Cppi;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace LANTAFEN.Tests.Protocols
{
    public class AsciiTests
    {
        [Fact]
        public void AsciiCommand_TunnelledInCppi_ReplyIsParsed()
        {
            string seen = null;
            Func<byte[], byte[]> proxy = request =>
            {
                var req = new iCppiTelegram(request);
                seen = Encoding.ASCII.GetString(req.Block);
                return new iCppiTelegram(request[4], req.Code, Encoding.ASCII.GetBytes("3:F:VER:1.0\r")).Telegram;
            };
            var dispatcher = new AsciiWithCppiProxyDispatcher(new InMemoryComm(proxy), 2, 520);

            var rsp = dispatcher.Execute(new AsciiCommand(3, ":VER")) as AsciiResponse;

            Assert.Equal("003:VER\0", seen);
            Assert.True(rsp.IsOk);
            Assert.Equal(3, rsp.Address);
            Assert.Equal("1.0", rsp.Data);
        }

        [Fact]
        public void ScpiTalker_ParsesReplyIntoFields()
        {
            CommandInfo got = null;
            var msg = new ScpiMessage("MEAS:VOLT?", "<Numeric>;<QuoteStr>", info => got = info);

            Assert.True(ScpiTalker.Entity.ProcessResponseMessage(msg, "5.5;'ok'", false));
            Assert.Equal("5.5", got.ParamInfo[0].Value);
            Assert.Equal("'ok'", got.ParamInfo[1].Value);
            Assert.False(ScpiTalker.Entity.ProcessResponseMessage(msg, "x;'ok'", false));
        }
    }
}
