using SelreFen.Conversion;
using Xunit;

namespace LANTAFEN.Tests
{
    public class ConversionTests
    {
        [Fact]
        public void ByteReverse_ReversesTheWindowOnly()
        {
            var r = IBitConverter.ByteReverse(new byte[] { 1, 2, 3, 4, 5, 6 }, 2, 3);
            Assert.Equal(new byte[] { 5, 4, 3 }, r);
        }
    }
}
