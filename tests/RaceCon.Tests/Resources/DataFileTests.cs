using System.IO;
using RaceCon.Common;
using Xunit;

namespace RaceCon.Tests.Resources
{
    public class DataFileTests
    {
        [Fact]
        public void ProfetFileNamesTheFlashTargets()
        {
            var profet = ProfetFile.Instance;
            Assert.Equal("127.0.0.1", profet.NameToECUIPMap["MS6"].IPAddress);
            // The number before the first space must be positive. long.Parse throws if that part
            // is not a number.
            Assert.True(long.Parse(profet.Ecu.MaxPST.Split(' ')[0]) > 0);
            Assert.NotEmpty(profet.Telnet.EcuPreparation.Pre_Download);
        }

        [Fact]
        public void ConfigurationFilesRoundTripThroughTheEmbeddedKey()
        {
            var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                string plain = Path.Combine(dir, "configuration.xml"), enc = Path.Combine(dir, "configuration.dat"), back = Path.Combine(dir, "back.xml");
                File.WriteAllText(plain, "<Configuration Version=\"1\" />");
                EncryptDecryptFile.EncryptFile(plain, enc);
                // The encrypted bytes must differ from the plain text.
                Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(enc));
                Assert.True(EncryptDecryptFile.DecryptFile(enc, back));
                Assert.Equal(File.ReadAllText(plain), File.ReadAllText(back));
            }
            finally
            {
                // Removed with its contents even when an assert above fails.
                Directory.Delete(dir, true);
            }
        }
    }
}
