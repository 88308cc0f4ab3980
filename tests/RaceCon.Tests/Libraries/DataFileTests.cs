using System.IO;
using System.Linq;
using System.Text;
using NORREFEN.A2L;
using NORREFEN.A2L.Data.Parser;
using RaceCon.FileWriter;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class DataFileTests
    {
        /// <summary>
        /// Bytes 0x10 to 0x1F, the payload of both records below.
        /// </summary>
        private static readonly byte[] Data = Enumerable.Range(0x10, 16).Select(b => (byte)b).ToArray();

        /// <summary>
        /// Both put 16 bytes at 0x1000. Intel HEX: 0x10 + 0x10 + 0x00 + 0x00 + payload sum 0x178 =
        /// 0x198; two's complement of 0x98 is 0x68. S19: count 0x13 (2 address + 16 data + 1
        /// checksum); 0x13 + 0x10 + 0x00 + 0x178 = 0x19B; one's complement of 0x9B is 0x64.
        /// </summary>
        [Theory]
        [InlineData(false, ":10100000101112131415161718191A1B1C1D1E1F68\n:00000001FF\n")]
        [InlineData(true, "S1131000101112131415161718191A1B1C1D1E1F64\nS9030000FC\n")]
        public void HexAndS19FilesAreReadAndWrittenBack(bool isS19, string text)
        {
            var file = (DataFileBase)DataFileBase.openDataFile(new MemoryStream(Encoding.ASCII.GetBytes(text)), isS19);
            Assert.True(file.getDataBytes(0x1000, 16, out byte[] read));
            Assert.Equal(Data, read);

            // 0x1004 is index 4 of the block read back below.
            Assert.True(file.setDataBytes(0x1004, new byte[] { 0xAA }));
            string path = Path.GetTempFileName();
            Assert.True(file.saveDataFile(path, null));

            using (var stream = File.OpenRead(path))
            {
                var back = (DataFileBase)DataFileBase.openDataFile(stream, isS19);
                Assert.True(back.getDataBytes(0x1000, 16, out byte[] again));
                Assert.Equal(0xAA, again[4]);
                Assert.Equal(Data.Take(4), again.Take(4));
            }
        }

        [Fact]
        public void DataReachingPastBothEndsOfASegmentFillsOnlyTheSegment()
        {
            var file = (DataFileBase)DataFileBase.openDataFile(new MemoryStream(Encoding.ASCII.GetBytes(":10100000101112131415161718191A1B1C1D1E1F68\n:00000001FF\n")), false);
            var input = Enumerable.Range(0x80, 32).Select(b => (byte)b).ToArray();

            // 32 bytes from 0x0FF8 cover 0x0FF8 to 0x1017; only 0x1000 to 0x100F is in the
            // segment, so input bytes 8 to 23 land there, the segment stays 16 bytes and the call
            // reports false.
            Assert.False(file.setDataBytes(0x0FF8, input));

            Assert.Equal(16u, file.MemorySegmentList.Single().Size);
            Assert.True(file.getDataBytes(0x1000, 16, out byte[] read));
            Assert.Equal(input.Skip(8).Take(16), read);
        }

        [Fact]
        public void ARecordWithAWrongChecksumIsRefused()
        {
            // The checksum is 00 instead of 68; a null return is turned into an exception so
            // either form of refusal passes.
            var bad = Encoding.ASCII.GetBytes(":10100000101112131415161718191A1B1C1D1E1F00\n:00000001FF\n");
            Assert.ThrowsAny<System.Exception>(() => DataFileBase.openDataFile(new MemoryStream(bad), false) ?? throw new InvalidDataException());
        }

        [Fact]
        public void Float64ValuesAreWrittenInEitherByteOrder()
        {
            var hex = new HexS19();
            // BitConverter uses the machine byte order, which these assertions take to be
            // little-endian.
            byte[] bytes = System.BitConverter.GetBytes(1.5);
            Assert.Equal(bytes, hex.GetSingleRawValueBuffer(1.5, DataTypes.Float64, ByteOrders.LittleEndian));
            Assert.Equal(bytes.Reverse(), hex.GetSingleRawValueBuffer(1.5, DataTypes.Float64, ByteOrders.BigEndian));
        }
    }
}
