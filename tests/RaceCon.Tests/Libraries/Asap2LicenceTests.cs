using System.ComponentModel;
using System.IO;
using ValreRex.ASAP2.Parser;
using Xunit;

namespace RaceCon.Tests.Libraries
{
    public class Asap2LicenceTests
    {
        [Fact]
        public void A2lParseWithoutLicenceIsRefused()
        {
            var file = Path.GetTempFileName();
            try
            {
                // The parse is expected to fail on the licence, so the file's content only needs
                // to be readable.
                File.WriteAllText(file, "ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/end PROJECT\n");
                var parser = new NORREFEN.A2L.Data.Parser.ValreRex();
                Assert.Throws<LicenseException>(() => parser.Parse(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData("LICENSE-KEY-PLACEHOLDER")]
        [InlineData("1234ABCD")]
        public void NoKeyLicensesTheParser(string key)
        {
            // Neither key is accepted, and an unlicensed parser throws LicenseException even on a
            // one-byte stream.
            using (var parser = new Asap2Parser(true))
            {
                Assert.False(parser.SetKey(key));
                Assert.False(parser.IsLicensed(false));
                parser.AddSearchPath(Path.GetTempPath());
                Assert.Throws<LicenseException>(() => parser.ParseStream(new MemoryStream(new byte[] { 0x41 })));
            }
        }
    }
}
