using System.Text;
using NORREFEN.Common.Security.Cryptography;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class Crc32Tests
    {
        [Fact]
        public void WithInvertedStartAndResultItIsTheZipChecksum()
        {
            var data = Encoding.ASCII.GetBytes("123456789");
            // 0xCBF43926 is the CRC-32 check value of "123456789": start with all ones, invert the
            // result.
            Assert.Equal(0xCBF43926u, ~(uint)CRC32.Calculate(data, 0, data.Length, 0xFFFFFFFFL));
        }

        [Fact]
        public void ANegativeStartValueContinuesTheChecksum()
        {
            var data = Encoding.ASCII.GetBytes("123456789");
            var whole = CRC32.Calculate(data, 0, data.Length, 0xFFFFFFFFL);
            // -1L and 0xFFFFFFFFL share their low 32 bits, so both start alike.
            Assert.Equal(whole, CRC32.Calculate(data, 0, data.Length, -1L));
            var first = CRC32.Calculate(data, 0, 2, 0xFFFFFFFFL);
            // The running value comes back sign-extended; fed back as the start it carries on over
            // the other seven bytes.
            Assert.True(first < 0);
            Assert.Equal(whole, CRC32.Calculate(data, 2, data.Length - 2, first));
        }

        [Fact]
        public void ExcludedChecksumFieldIsLeftOut()
        {
            var withField = new byte[] { 1, 2, 3, 4, 0xAA, 0xBB, 0xCC, 0xDD, 5, 6 };
            var without = new byte[] { 1, 2, 3, 4, 5, 6 };
            // Offset 4, length 4 leave out 0xAA to 0xDD.
            Assert.Equal(CRC32.Calculate(without, 0, without.Length), CRC32.Calculate(withField, 0, withField.Length, 4, 4));
        }

        [Fact]
        public void RangeBeyondTheBufferGivesZero()
        {
            // Offset 1 plus length 5 runs past a two-byte buffer and yields 0 instead of throwing.
            Assert.Equal(0, CRC32.Calculate(new byte[] { 1, 2 }, 1, 5));
        }
    }
}
