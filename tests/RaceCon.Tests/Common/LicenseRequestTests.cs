using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RaceCon.Common.Licensing;
using RaceCon.Licensing;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;
using Xunit;

namespace RaceCon.Tests.Common
{
    public class LicenseRequestTests
    {
        [Fact]
        public void ARequestNeedsANameAndAValidAddress()
        {
            // A name of only whitespace counts as missing.
            var controller = new LicenseRequestController(LicenseVerifier.GenerateFingerprint) { Name = " ", EmailAddress = "no address" };
            List<Tuple<string, string>> errors = null;
            // The success callback must not run while validation fails.
            controller.GenerateLicenseRequest(_ => Assert.Fail("no request without a name"), e => errors = e.ToList());

            // Errors come back as (property, message) pairs, Name before EmailAddress.
            Assert.Equal(new[] { "Name", "EmailAddress" }, errors.Select(e => e.Item1));
        }

        [Fact]
        public void ARequestCarriesThisMachineAndIsWrittenAsALicenceFileWithoutRights()
        {
            var controller = new LicenseRequestController(LicenseVerifier.GenerateFingerprint)
            {
                Name = "Ann", Department = "Chassis", EmailAddress = "ann@dept.ixdalin.com",
            };
            LicenseProperties request = null;
            controller.GenerateLicenseRequest(r => request = r, e => Assert.Fail(string.Join(", ", e)));

            // The owner is the name and department joined with a comma.
            Assert.Equal("Ann, Chassis", request.LicenseOwner);
            Assert.Equal("IXDALIN internal", request.LicenseName);
            // The request carries the fingerprint of the machine that created it.
            Assert.Equal(LicenseVerifier.GenerateFingerprint(), request.Fingerprint);

            string file = Path.GetTempFileName();
            try
            {
                request.serialize(file);
                // The file is read back with the same reader that licence files use.
                var read = LicenseProperties.deserialize(File.ReadAllText(file));
                Assert.Equal(request.Fingerprint, read.Fingerprint);
                Assert.Equal("ann@dept.ixdalin.com", read.CustomerMailAddress);
                // a request is no licence
                Assert.Null(LicenseVerifier.GetAndCheckLicense(file));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
