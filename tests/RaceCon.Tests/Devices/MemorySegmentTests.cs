using System.Text;
using RaceCon.FileWriter;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// The rules the HEX/S19 data files rest on when they fill a segment record by record, read
    /// from it and look for the EPK.
    /// </summary>
    public class MemorySegmentTests
    {
        [Fact]
        public void SegmentGrowsOnWriteReadsAreCutAndEpkIsFoundAtItsAddress()
        {
            var seg = new MemorySegment(0x8000);
            seg[0] = 0x11;
            seg[3] = 0x44; // a gap is filled as erased flash
            Assert.Equal(4u, seg.Size);
            Assert.Equal(new byte[] { 0x11, 0xFF, 0xFF, 0x44 }, seg.getDataBytes(0, 4));
            Assert.Equal(new byte[] { 0xFF, 0x44 }, seg.getDataBytes(2, 10));
            Assert.Empty(seg.getDataBytes(9, 1));

            seg.setDataBytes(4, Encoding.ASCII.GetBytes("EPK_V1"));
            Assert.True(seg.epkCheck(0x8004, "EPK_V1"));
            Assert.False(seg.epkCheck(0x8004, "EPK_V2"));
            Assert.False(seg.epkCheck(0x8005, "EPK_V1"));
            Assert.False(seg.epkCheck(0x7FFF, "EPK_V1"));
            Assert.False(seg.epkCheck(0x8008, "EPK_V1")); // runs past the end

            var copy = (MemorySegment)seg.Clone();
            seg.mergeSegment(new MemorySegment(0x800A, new byte[] { 0xAB }));
            Assert.Equal(0xAB, seg[10]);
            Assert.Equal(10u, copy.Size);
        }
    }
}
