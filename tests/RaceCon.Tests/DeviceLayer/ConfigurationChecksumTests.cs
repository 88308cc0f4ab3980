using System.IO;
using System.Text;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The checksums the remote file configuration compares with the device: zip-style CRC-32 of
    /// files and streams, chained over several streams.
    /// </summary>
    public class ConfigurationChecksumTests
    {
        [Fact]
        public void Stream_checksum_is_the_zip_crc_and_chains_over_parts()
        {
            var all = Encoding.ASCII.GetBytes("123456789");
            using (var whole = new MemoryStream(all))
            using (var first = new MemoryStream(all, 0, 4))
            using (var rest = new MemoryStream(all, 4, 5))
            {
                // 0xCBF43926 is the standard CRC-32 check value for the ASCII digits 1 to 9.
                Assert.Equal(0xCBF43926u, Crc32.getChecksumFromStream(whole));
                // The checksum leaves the stream at position 0 after reading it.
                Assert.Equal(0, whole.Position);
                // Passing the first part's CRC as the start value gives the CRC of the whole: 4
                // bytes, then 5.
                Assert.Equal(0xCBF43926u, Crc32.getChecksumFromStream(rest, Crc32.getChecksumFromStream(first)));
            }

            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, all);
                Assert.Equal(0xCBF43926u, Crc32.getChecksumFromFile(path));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
