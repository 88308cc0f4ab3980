using System;
using System.Text;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.Model;
using Xunit;
using A2LChecksum = RaceCon.A2L.CalcChecksumType;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The checksum a CCP/XCP description asks for (A2L CalcChecksumType codes), built over a
    /// memory segment the way the upload/download check compares it with the device's.
    /// </summary>
    public class SegmentChecksumTests
    {
        private static DeviceMemorySegment Segment(string content)
        {
            byte[] data = Encoding.ASCII.GetBytes(content);
            var segment = new DeviceMemorySegment(new A2LMemorySegment { Address = 0x1000, Size = (uint)data.Length }, DevicePage.WorkPage);
            segment.setData(0x1000, data);
            return segment;
        }

        [Fact]
        public void A2l_checksum_codes_give_the_byte_sums_and_crcs()
        {
            var segment = Segment("123456789");
            // '1'..'9' are 0x31..0x39: 477 in all
            Assert.Equal(477u, segment.getChecksum(A2LChecksum.ADD_12, 0, 9));
            Assert.Equal(477u, segment.getChecksum(A2LChecksum.ADD_14, 0, 9));
            Assert.Equal(segment.getChecksum(CalcChecksumType.Crc32, 0, 9), segment.getChecksum(A2LChecksum.CRC_32, 0, 9));
            Assert.Equal(segment.getChecksum(CalcChecksumType.Crc16, 0, 9), segment.getChecksum(A2LChecksum.CRC_16, 0, 9));
            // the offset is taken from the segment start
            Assert.Equal((uint)('8' + '9'), segment.getChecksum(A2LChecksum.ADD_12, 7, 2));
        }

        [Fact]
        public void Word_sums_and_user_checksums_are_refused()
        {
            var segment = Segment("1234");
            Assert.Throws<NotSupportedException>(() => segment.getChecksum(A2LChecksum.ADD_22, 0, 4));
            Assert.Throws<NotSupportedException>(() => segment.getChecksum(A2LChecksum.USER_DEFINED, 0, 4));
        }
    }
}
