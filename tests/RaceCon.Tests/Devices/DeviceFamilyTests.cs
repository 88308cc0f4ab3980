using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;

namespace RaceCon.Tests.Devices
{
    /// <summary>
    /// Devices added as a toolbox drop adds them (ControllerBase.addDevice): the device's wizard is
    /// answered from a timer as the user would, the device is built from the program archive and
    /// put on the vehicle as one undoable command. Under the standard licence the toolbox offers
    /// no device family; archives whose description needs the licensed ASAP2 parser are refused.
    /// </summary>
    [Collection("Project model")]
    public class DeviceFamilyTests : IDisposable
    {
        private readonly BoxModel mModel = new BoxModel();
        private readonly Vehicle mVehicle = new Vehicle("Test car");
        private readonly string mArchive = Path.Combine(Path.GetTempPath(), "RaceConTest_" + Guid.NewGuid().ToString("N") + ".pst");

        public DeviceFamilyTests()
        {
            CmdStack.clear();
            mModel.Box.AddBoxElement(new BoxElement[] { mVehicle }, false, -1);
            MessageModel.clear();
        }

        public void Dispose()
        {
            CmdStack.clear();
            MessageModel.clear();
            mModel.Dispose();
            File.Delete(mArchive);
        }

        /// <summary>A program archive: its files below "racecon/", as PaExtractor reads them.</summary>
        private void MakeArchive(params (string name, byte[] content)[] files)
        {
            using (var zip = ZipFile.Open(mArchive, ZipArchiveMode.Create))
            {
                foreach (var (name, content) in files)
                {
                    using (var s = zip.CreateEntry("racecon/" + name).Open())
                        s.Write(content, 0, content.Length);
                }
            }
        }

        private static byte[] ShippedBaseConfiguration() =>
            File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(typeof(Box).Assembly.Location), "DLSBaseConfiguration", "DLS.ecc"));

        private static readonly byte[] Description = System.Text.Encoding.ASCII.GetBytes("ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/end PROJECT\n");

        /// <summary>Drops a C60 from the toolbox; the logger wizard gets the archive and Finish.</summary>
        private bool AddC60()
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var wizard = Application.OpenForms.OfType<PlatformLoggerWizard>().FirstOrDefault(f => f.Visible);
                if (wizard == null)
                    return;
                timer.Stop();
                var archiveBox = (Control)typeof(PlatformLoggerWizard).GetField("txtLoggerProgramArchive", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wizard);
                archiveBox.Text = mArchive;
                wizard.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try
            {
                var c60 = new ToolBoxDevice(BoxElements.C60, new PlatformLoggerC60(), "C60", string.Empty);
                return new ControllerBase().addDevice(mVehicle, c60, System.Drawing.Point.Empty);
            }
            finally
            {
                timer.Dispose();
            }
        }

        [Fact]
        public void A_logger_from_an_archive_with_the_base_configuration_gets_its_recording_and_computed_channels()
        {
            MakeArchive(("Logger.a2l", Description), ("DLS.ecc", ShippedBaseConfiguration()));

            Assert.True(AddC60());

            var logger = mVehicle.getDirectBoxElementList<PlatformLoggerC60>().Single();
            Assert.Equal(Path.GetFileNameWithoutExtension(mArchive), logger.ProgramArchive);
            Assert.NotNull(logger.BaseConfig);
            // The logger group holds one recording, the m01 file.
            var recording = logger.getDirectBoxElement<GroupLogger>().getDirectBoxElementList<LoggingContainer>().Single();
            Assert.Equal(RecType.DatFile_m01, recording.DatFile);
            Assert.Equal(App.Properties.Resources.strRecName, recording.Name);
            Assert.NotNull(logger.getDirectBoxElement<ComputedChannelsContainer>());

            // One undo takes the logger and its children off the vehicle.
            CmdStack.undo();
            Assert.Empty(mVehicle.getDirectBoxElementList<PlatformLoggerC60>());
        }

        [Fact]
        public void A_logger_whose_archive_has_a_description_template_is_refused_without_the_parser_licence()
        {
            MakeArchive(("Logger.a2l", Description), ("Logger.tpl", Description), ("DLS.ecc", ShippedBaseConfiguration()));

            Assert.False(AddC60());

            Assert.Empty(mVehicle.getDirectBoxElementList<Device>());
            Assert.Contains(MessageModel.Messages, m => m.LogLevel == LogLevel.Error && m.Message == string.Format(App.Properties.Resources.strErrCreateDevice, "C60"));
            Assert.Empty(CmdStack.getUndoStringList());
        }

        [Fact]
        public void The_standard_licence_offers_no_device_family_in_the_toolbox()
        {
            var root = new DeviceTBProvider().ToolDataRoot;

            Assert.Equal(new[] { "Displays", "ECUs", "Power control unit", "Data logging systems", "CAN modules" },
                root.ToolDataCategories.Select(c => c.Name).ToArray());
            Assert.All(root.ToolDataCategories, c => Assert.Empty(c.ToolDataItems));
        }
    }
}
