using System;
using System.IO;
using RaceCon.Common.Licensing;
using RaceCon.Licensing;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class LicenseVerifierTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rc-lic-" + Guid.NewGuid().ToString("N"));

        public LicenseVerifierTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Write(string name, string content)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, content);
            return path;
        }

        [Fact]
        public void MissingOrUnreadableLicenceFilesAreRefused()
        {
            Assert.Null(LicenseVerifier.GetAndCheckLicense(Path.Combine(dir, "none.lic")));
            // Content that does not deserialize gives null, not an exception.
            Assert.Null(LicenseVerifier.GetAndCheckLicense(Write("text.lic", "not a licence")));
        }

        [Fact]
        public void UnsignedAndForgedLicencesAreRefused()
        {
            var granting = new LicenseProperties { LicenseName = "Team", IsMasterLicense = true, AllowedFileExtensions = FileExtensions.All };
            // Wide rights are of no use without a signature.
            Assert.Null(LicenseVerifier.GetAndCheckLicense(Write("unsigned.lic", granting.serialize())));

            granting.Signature = Convert.ToBase64String(new byte[128]);
            // A well-formed Base64 signature that was not made over this content is refused as
            // well.
            Assert.Null(LicenseVerifier.GetAndCheckLicense(Write("forged.lic", granting.serialize())));

            // the file's content itself stays readable (the bug report lists the licence names)
            Assert.Equal("Team", LicenseProperties.deserialize(File.ReadAllText(Path.Combine(dir, "forged.lic"))).LicenseName);
        }

        [Fact]
        public void TheStandardLicenceGrantsNothing()
        {
            // LicenseChanged is static, so the handler is removed in finally to keep it from
            // counting events in other tests.
            int changes = 0;
            EventHandler onChange = (s, e) => changes++;
            LicenseVerifier.LicenseChanged += onChange;
            try
            {
                Assert.Equal(RaceCon.Licensing.LicensingState.StandardLicenseInUse, LicenseVerifier.LoadStandardLicense());
            }
            finally
            {
                LicenseVerifier.LicenseChanged -= onChange;
            }
            // One load raises exactly one change event.
            Assert.Equal(1, changes);
            // The standard licence has no file behind it.
            Assert.Null(LicenseVerifier.ActiveLicenseFileName);

            var license = LicenseVerifier.LicenseProperties;
            Assert.False(license.IsMasterLicense);
            Assert.False(license.BypassProtection);
            Assert.False(license.FlashDevice);
            Assert.False(license.LicenseDDU9);
            // No data file type is allowed, so the dialog filter is empty and its count is zero.
            Assert.Equal(FileExtensions.NULL, LicenseVerifier.computeAllowedDataFileTypes(FileTypeCategory.All));
            Assert.Equal(string.Empty, LicenseVerifier.computeAllowedDataFileFilter(FileTypeCategory.All, out int count));
            Assert.Equal(0, count);
            Assert.False(LicenseVerifier.isAllowedDataFile("data.hex"));
            Assert.False(LicenseVerifier.isAllowedDataFile("old.vhx"));
            // The parameter-file overload and RaceCon.Common.LicenseVerifier give the same empty
            // answer.
            Assert.Equal(string.Empty, LicenseVerifier.computeAllowedDataFileFilter(false, ParFileUsageType.DCM_PAR, out count,
                RaceCon.Common.FilterIncludes.DataSets, FileUsageType.Any));
            Assert.Equal(0, count);
            Assert.False(RaceCon.Common.LicenseVerifier.isAllowedDataFile("set.dcm", false, FileUsageType.Any));
        }

        [Fact]
        public void AHexFileIsNotOpenedWithoutALicenceForItsType()
        {
            // The active licence is static state, so it is reset here in case an earlier test left
            // a granting licence in place.
            LicenseVerifier.LoadStandardLicense();
            string hex = ":0400000001020304F2\n:00000001FF\n";
            string path = Write("data.hex", hex);

            // Opening by path applies the licence check for .hex and refuses the file.
            Assert.Null(RaceCon.FileWriter.DataFileBase.openDataFile(path));
            // the same content read without the licence's file check
            using (var stream = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(hex)))
            {
                // Success here shows that the refusal above comes from the licence, not from the
                // content.
                Assert.NotNull(RaceCon.FileWriter.DataFileBase.openDataFile(stream, false));
            }
        }

        [Fact]
        public void APlainA2LNamedAsEncryptedIsRefusedAndOnlyAnEncryptedOnePasses()
        {
            // a licence allowing both A2L types, put in use in-process for this test only
            var setLicense = typeof(LicenseVerifier).GetMethod("SetLicense", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            setLicense.Invoke(null, new object[] { new LicenseProperties { AllowedFileExtensions = FileExtensions.A2L | FileExtensions.A2V }, null });
            try
            {
                string a2l = "ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/end PROJECT\n";
                // Plain content passes under .a2l but not under .a2v, which has to be encrypted.
                Assert.True(LicenseVerifier.VerifyFileEncryptionState(Write("plain.a2l", a2l)));
                Assert.False(LicenseVerifier.VerifyFileEncryptionState(Write("plain.a2v", a2l)));

                string encrypted = Path.Combine(dir, "encrypted.a2v");
                using (var input = new MemoryStream(System.Text.Encoding.ASCII.GetBytes(a2l)))
                using (var output = File.Create(encrypted))
                {
                    Crypt.Cryptographer.EncryptStream(input, false).CopyTo(output);
                }
                // The same text, encrypted and stored as .a2v, passes.
                Assert.True(LicenseVerifier.VerifyFileEncryptionState(encrypted));
            }
            finally
            {
                // The standard licence is restored even when an assertion fails, because every
                // test shares the licence state.
                LicenseVerifier.LoadStandardLicense();
            }
        }
    }
}
