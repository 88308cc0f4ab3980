using System;
using RaceCon.DeviceLayer.XCP;
using Xunit;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// XCP response packets read as the protocol lays them out: the byte order follows the slave,
    /// error packets carry the slave's code.
    /// </summary>
    public class XcpFrameTests
    {
        [Fact]
        public void Connect_response_is_read_in_the_byte_order_the_slave_reports()
        {
            // PID, RESOURCE (CAL/PAG | DAQ), COMM_MODE_BASIC, MAX_CTO, MAX_DTO, versions
            var intel = RespConnect.Parse(new byte[] { 0xFF, 0x05, 0x40, 8, 0x08, 0x01, 1, 1 });
            // Bit 0 of COMM_MODE_BASIC is the byte order: 0x40 leaves it clear, so the slave is
            // Intel, and bit 6 is slave block mode.
            Assert.False(intel.BigEndian);
            // MAX_DTO is the two bytes 0x08 0x01; read low byte first, they give 0x0108.
            Assert.Equal(0x0108, intel.MaxDTO);
            Assert.Equal(8, intel.MaxCTO);
            Assert.Equal(CommModeBasic.SlaveBlockMode, intel.CommModeBasic & CommModeBasic.SlaveBlockMode);

            // Same MAX_DTO with the bytes swapped and the byte-order bit set: read high byte
            // first, it is still 0x0108.
            var motorola = RespConnect.Parse(new byte[] { 0xFF, 0x05, 0x01, 8, 0x01, 0x08, 1, 1 });
            Assert.True(motorola.BigEndian);
            Assert.Equal(0x0108, motorola.MaxDTO);

            // The slave's byte order is passed on, so the fixed-event bytes 0x00 0x02 read as 2.
            var info = RespGetDAQListInfo.Parse(new byte[] { 0xFF, 0x04, 10, 7, 0x00, 0x02 }, motorola.BigEndian);
            Assert.Equal(DAQListProperties.daq, info.Properties);
            Assert.Equal(2, info.FixedEvent);
        }

        [Fact]
        public void Error_packet_gives_the_slave_code_and_is_no_positive_response()
        {
            // 0xFE marks an error packet and its code 0x25 reads as ACCESS_LOCKED. Parsing it as a
            // GET_STATUS answer throws.
            var frame = new Frame(new byte[] { 0x00, 0x00, 0xFE, 0x25 }, 2, 0x7E1);
            Assert.True(frame.IsResponse);
            Assert.Equal(CMDResult.ACCESS_LOCKED, frame.Result);
            Assert.Throws<ArgumentException>(() => RespGetStatus.Parse(frame.Packet, false));

            Assert.Equal(CMDResult.OK, new Frame(new byte[] { 0xFF, 0x00 }).Result);
            // 0x03 is neither the response PID nor the error PID, so this frame is not a response.
            Assert.False(new Frame(new byte[] { 0x03, 0x11, 0x22 }).IsResponse);
        }
    }
}
