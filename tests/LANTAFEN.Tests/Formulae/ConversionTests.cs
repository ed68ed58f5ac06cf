using SelreFen.Conversion;
using Xunit;

namespace LANTAFEN.Tests.Formulae
{
    public class ConversionTests
    {
        [Fact]
        public void ByteReverse_ReversesTheWindowOnly()
        {
            var r = IBitConverter.ByteReverse(new byte[] { 1, 2, 3, 4, 5, 6 }, 2, 3);
            Assert.Equal(new byte[] { 5, 4, 3 }, r);
        }

        [Theory]
        [InlineData(2.345, 2, "2.35")]
        [InlineData(-1.005, 2, "-1.01")]
        [InlineData(double.NaN, 2, "------")]
        public void Format_RoundsHalfAwayFromZero(double value, int decimals, string text)
        {
            Assert.Equal(text, TextConverter.Format(value, decimals));
        }

        [Fact]
        public void FormatEx_PadsAndReplacesWhatDoesNotFit()
        {
            Assert.Equal(" 03.14", TextConverter.FormatEx(3.14, 4, 2, '-'));
            Assert.Equal("---", TextConverter.FormatEx(12345, 3, 1, '-'));
            Assert.Equal("----", TextConverter.FormatEx(double.NaN, 4, 2, '-'));
        }

        [Fact]
        public void NumberText_ParsesAndHexRoundTrips()
        {
            double d;
            Assert.True(TextConverter.TryParse("1.5E3", out d));
            Assert.Equal(1500, d);
            Assert.False(TextConverter.TryParse("abc", out d));
            var bytes = TextConverter.HexStr2Bytes("0A1BFF");
            Assert.Equal(new byte[] { 0x0A, 0x1B, 0xFF }, bytes);
            Assert.Equal("0A1BFF", TextConverter.Bytes2HexStr(bytes).Replace(" ", "").ToUpperInvariant());
        }
    }
}
