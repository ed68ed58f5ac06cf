using System;
using System.Text;
using SelreFen.Protocols.Cppi;
using Xunit;

namespace LANTAFEN.Tests.Protocols
{
    public class CppiTests
    {
        private const byte Address = 1;

        /// <summary>
        /// A module answering the version code with its version text, any other code with the
        /// request's block.
        /// </summary>
        private static byte[] Module(byte[] request)
        {
            var req = new iCppiTelegram(request);
            if (!iCppiTelegram.IsStatusOk(req))
                return null;
            byte[] block = req.Code == (ushort)CppiServiceCode.Version ? Encoding.ASCII.GetBytes("LANTAFEN-M V01.02") : req.Block;
            return new iCppiTelegram(request[4], req.Code, block).Telegram;
        }

        [Fact]
        public void Request_GoesThroughDispatcher_AndReplyIsParsedBack()
        {
            var dispatcher = new iCppiDispatcher(new InMemoryComm(Module));

            var version = dispatcher.Execute(new iCppiTelegram(Address, (ushort)CppiServiceCode.Version)) as iCppiTelegram;
            Assert.True(iCppiTelegram.IsStatusOk(version));
            Assert.Equal(iCppiTelegramStatus.Success, version.Status);
            Assert.Equal("LANTAFEN-M V01.02", Encoding.ASCII.GetString(version.Block, 0, version.Length));

            // 300 bytes: the length's high byte (bytes 8..9) counts too.
            byte[] block = new byte[300];
            new Random(1).NextBytes(block);
            var echo = dispatcher.Execute(new iCppiTelegram(Address, 903, block), new iCppiPolicy(1000)) as iCppiTelegram;
            Assert.Equal(iCppiTelegramStatus.OK, echo.Status);
            Assert.Equal((ushort)903, echo.Code);
            Assert.Equal(block, echo.Block);
            Assert.Equal(316, echo.Telegram.Length);
        }

        [Theory]
        [InlineData("silent", iCppiTelegramStatus.InvalidTelegram)]
        [InlineData("wrong-code", iCppiTelegramStatus.FunctionCodeMismatched)]
        [InlineData("damaged", iCppiTelegramStatus.CRCError)]
        [InlineData("bad-header", iCppiTelegramStatus.InvalidTelegram)]
        public void BadReplies_AreNotOk(string fault, iCppiTelegramStatus expected)
        {
            Func<byte[], byte[]> device = request =>
            {
                var req = new iCppiTelegram(request);
                byte[] reply = new iCppiTelegram(request[4], (ushort)(fault == "wrong-code" ? req.Code + 1 : req.Code), new byte[] { 1, 2, 3 }).Telegram;
                if (fault == "silent") return null;
                if (fault == "damaged") reply[11] ^= 0xFF;
                if (fault == "bad-header") reply[0] ^= 0xFF;
                return reply;
            };
            var dispatcher = new iCppiDispatcher(new InMemoryComm(device));

            var rsp = dispatcher.Execute(new iCppiTelegram(Address, 8), new iCppiPolicy(100)) as iCppiTelegram;

            Assert.Equal(expected, rsp.Status);
            Assert.False(iCppiTelegram.IsStatusOk(rsp));
        }

        [Fact]
        public void ClosedLink_GivesEmptyTelegram()
        {
            var comm = new InMemoryComm(Module);
            comm.Close();
            var rsp = new iCppiDispatcher(comm).Execute(new iCppiTelegram(Address, 6)) as iCppiTelegram;
            Assert.Equal(iCppiTelegramStatus.None, rsp.Status);
            Assert.False(iCppiTelegram.IsStatusOk(null));
        }
    }
}
