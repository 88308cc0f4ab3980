using System;
using System.IO;
using System.Linq;
using System.Reflection;
using RaceCon.A2L;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// Devices under the standard licence (no key is accepted, so no right is granted): the
    /// project's device licence check (Box.PerformDeviceLicenseChecks) and a device made from its
    /// description file (ControllerBase.createEcu), which needs the licensed ASAP2 parser.
    /// </summary>
    [Collection("Project model")]
    public class DeviceLicenceTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle = new Vehicle("Test car");

        public DeviceLicenceTests()
        {
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
            MessageModel.clear();
        }

        public void Dispose()
        {
            MessageModel.clear();
            mModel.Dispose();
        }

        [Fact]
        public void A_device_without_its_licence_right_is_reported_by_the_project_check()
        {
            var lt4 = new CanModuleLT4();
            var ecu = new CustomEcu();
            mVehicle.AddBoxElement(new BoxElement[] { lt4, ecu }, false, -1);

            ((Box)mModel.Box).PerformDeviceLicenseChecks();

            var warnings = MessageModel.Messages.Where(m => m.LogLevel == LogLevel.Warning).ToList();
            Assert.Contains(warnings, m => m.BoxElementId == lt4.Id);
            Assert.Contains(warnings, m => m.BoxElementId == ecu.Id);
        }

        [Fact]
        public void An_ecu_made_from_its_description_file_is_refused_without_the_parser_licence()
        {
            string a2l = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".a2l");
            File.WriteAllText(a2l, "ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/begin MODULE M \"\"\n/end MODULE\n/end PROJECT\n");
            try
            {
                // The parser is refused before the file is read (ValreRexFactory.CreateParser);
                // the device passes the refusal on under its own name.
                var error = Assert.Throws<A2LException>(() => new CustomEcu(a2l, string.Empty, Guid.NewGuid()));
                var refusal = Assert.IsType<A2LException>(error.InnerException);
                var licenceFailed = typeof(A2LException).Assembly.GetType("RaceCon.A2L.Properties.Resources", true)
                    .GetProperty("strLicenseFailed", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                Assert.Equal(licenceFailed, refusal.Message);
            }
            finally
            {
                File.Delete(a2l);
            }
        }
    }
}
