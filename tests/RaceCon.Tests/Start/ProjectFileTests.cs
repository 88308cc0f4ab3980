using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.Start
{
    /// <summary>
    /// The project file from the main window: saved through the ribbon's save item (Save As asks
    /// for the file), the window closed, the last project opened at the next start, opened again
    /// through the open item, and a corrupt file refused.
    /// </summary>
    [Collection("User settings")]
    public class ProjectFileTests : IDisposable
    {
        /// <summary>
        /// xUnit makes an instance per test, so each test gets its own folder, and Dispose deletes
        /// it with its contents.
        /// </summary>
        private readonly string mFolder = Path.Combine(Path.GetTempPath(), "rc-project-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Saving adds to the recent files and the start action is changed, so both are read here
        /// and restored in Dispose.
        /// </summary>
        private readonly StringCollection mMru = RcSettings.Default.MRUFiles;
        private readonly int mStartAction = RcSettings.Default.AppStartupAction;

        public ProjectFileTests()
        {
            Directory.CreateDirectory(mFolder);
        }

        public void Dispose()
        {
            RcSettings.Default.MRUFiles = mMru;
            RcSettings.Default.AppStartupAction = mStartAction;
            Directory.Delete(mFolder, true);
        }

        private static IBoxModel Model(Form view) => (IBoxModel)MainWindowTests.Get(view, "mModel");

        private static void Click(Form view, string item) => ((BarItem)MainWindowTests.Get(view, item)).PerformClick();

        /// <summary>The program's shared file dialog, as ApplicationPaths keeps it.</summary>
        private static FileDialog Dialog(string field) =>
            (FileDialog)typeof(ApplicationPaths).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void SavedProjectIsOpenedAtTheNextStartAndThroughTheOpenItem()
        {
            string file = Path.Combine(mFolder, "Test project.rlp");
            // With this, the second start below opens the head of the recent files list.
            RcSettings.Default.AppStartupAction = (int)AppStartAction.LoadLastProject;

            // the save and open items ask for the file; no other dialog may appear
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mSaveFileDlg"), file) ||
                                                   ModalAnswers.Choose(form, Dialog("mOpenFileDlg"), file));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                Click(view, "btnSaveProject");
                Assert.True(File.Exists(file));
                Assert.StartsWith("Test project.rlp", view.Text);
                // The saved file heads the recent files list, which the next start reads.
                Assert.Equal(file, RcSettings.Default.MRUFiles[0]);
                // The first window is closed and disposed so the next start builds a fresh one.
                view.Close();
                view.Dispose();

                // the next start opens the last project
                view = MainWindowTests.StartMainWindow();
                Assert.True(file == Model(view).OpenProjectFileName, string.Join("\n", dialogs.Seen));
                Assert.NotNull(Model(view).Box.getDirectBoxElement<Vehicle>());
                // the project, saved under the new project's name, is named after its file: so is its document tab
                Assert.Equal("Test project", ((global::DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView)MainWindowTests.Get(view, "DocumentView")).ActiveDocument.Caption);

                Click(view, "btnNewProject");
                Assert.True(string.IsNullOrEmpty(Model(view).OpenProjectFileName));
                Click(view, "btnOpenProject");
                Assert.Equal(file, Model(view).OpenProjectFileName);
                Assert.StartsWith("Test project.rlp", view.Text);
                // Only the Save As and Open dialogs appear. Loading the last project at start asks
                // nothing.
                Assert.True(dialogs.Seen.Count == 2, string.Join("\n", dialogs.Seen));
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        /// <summary>Devices as the program adds them (made from their program archive), the project saved and opened again.</summary>
        [Fact]
        public void AProjectWithALoggerADisplayAndAnEcuIsSavedAndOpenedWhole()
        {
            string file = Path.Combine(mFolder, "Devices.rlp");
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mSaveFileDlg"), file) ||
                                                   ModalAnswers.Choose(form, Dialog("mOpenFileDlg"), file));
            var errors = new List<Exception>();
            // Exceptions on the UI thread go to this static event and not to the test. They are
            // collected, checked at the end, and the handler is removed in the finally.
            ThreadExceptionEventHandler onError = (s, e) => errors.Add(e.Exception);
            Application.ThreadException += onError;
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                Vehicle vehicle = Model(view).Box.getDirectBoxElement<Vehicle>();
                ((Platform)ProjectTree.CanImportExportTests.AddLoggerWithBus(view, vehicle).Parent).ProgramArchive = "C60";
                var ddu8 = new PlatformLoggerDDU8 { ProgramArchive = "DDU8" };
                ddu8.AddBoxElement(new BoxElement[] { new GroupDisplay(ddu8, DisplayTypes.DDU8, DisplaySwitches.Channel) }, false, -1);
                vehicle.AddBoxElement(new BoxElement[] { ddu8, new CustomEcu { Name = "Engine" }, new TelemetryFM40() }, false, -1);
                Click(view, "btnSaveProject");
                Click(view, "btnNewProject");
                Click(view, "btnOpenProject");

                // Two dialogs: Save As on saving and the file dialog on opening.
                Assert.True(dialogs.Seen.Count == 2, string.Join("\n", dialogs.Seen));
                vehicle = Model(view).Box.getDirectBoxElement<Vehicle>();
                // nothing asks for the migration of loggers made before program archives
                Assert.DoesNotContain(vehicle.getDirectBoxElementList<Platform>(), p => p.requiresV21Archive());
                var logger = vehicle.getDirectBoxElement<PlatformLoggerC60>();
                var display = vehicle.getDirectBoxElement<PlatformLoggerDDU8>().getDirectBoxElement<GroupDisplay>();
                var ecu = vehicle.getDirectBoxElement<CustomEcu>();
                // The tree nodes' tags must be the reopened elements themselves.
                var tree = ProjectTree.ProjectViewTests.Idle(view).Select(n => n.Tag).ToList();
                Assert.All(new BoxElement[] { logger, display, ecu }, e => Assert.Contains(e, tree));
                Assert.NotNull(DeviceSheets.DeviceSheetsTests.Open(view, "CreateOrOpenDeviceDocument", logger).Control);
                Assert.NotNull(DeviceSheets.DeviceSheetsTests.Open(view, "CreateOrOpenDisplayDocument", display).Control);
                Assert.NotNull(DeviceSheets.DeviceSheetsTests.Open(view, "CreateOrOpenDeviceDocument", ecu).Control);
                Assert.Empty(errors);
            }
            finally
            {
                Application.ThreadException -= onError;
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        /// <summary>
        /// Gives a saved project the version RaceCon.exe writes into it: Application.ProductVersion is
        /// the entry assembly's informational version, under the test host the host's.
        /// </summary>
        private static void AsRaceConWritesIt(string file)
        {
            // The version comes from the model assembly, since Application.ProductVersion under
            // the test host is the host's.
            string version = typeof(Box).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            string zip = file + ".zip";
            // A project file is an encrypted zip. It is decrypted beside itself, edited, and
            // encrypted back over the original.
            Assert.True(EncryptDecryptFile.DecryptFile(file, zip));
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Update))
            {
                ZipArchiveEntry entry = archive.GetEntry(RCProjectFile.XMLFileName);
                string xml;
                using (var reader = new StreamReader(entry.Open()))
                    xml = reader.ReadToEnd();
                // A zip entry cannot be rewritten in place, so it is deleted after reading and
                // created anew. A missing VersionLastWritten element leaves the XML unchanged.
                entry.Delete();
                using (var writer = new StreamWriter(archive.CreateEntry(RCProjectFile.XMLFileName).Open()))
                    writer.Write(Regex.Replace(xml, "<VersionLastWritten>[^<]*<", "<VersionLastWritten>" + version + "<"));
            }
            EncryptDecryptFile.EncryptFile(zip, file);
            File.Delete(zip);
        }

        /// <summary>
        /// A C60 added from the logger page's new-device wizard with a program archive holding the
        /// shipped base configuration, CAN-in channels on its bus and a math channel of one, saved, and
        /// opened again as RaceCon.exe wrote it: it opens as a current project with its channels and
        /// base configuration.
        /// </summary>
        [Fact]
        public void ALoggerProjectAsRaceConWritesItOpensWithItsCanInputAndBaseConfiguration()
        {
            string file = Path.Combine(mFolder, "Logger.rlp");
            string archive = Path.Combine(mFolder, "C60.pst");
            using (var zip = ZipFile.Open(archive, ZipArchiveMode.Create))
            {
                // The shipped base configuration is taken from the folder of the model assembly
                // and stored under racecon/ in the archive.
                zip.CreateEntryFromFile(Path.Combine(Path.GetDirectoryName(typeof(Box).Assembly.Location), "DLSBaseConfiguration", "DLS.ecc"), "racecon/DLS.ecc");
                using (var writer = new StreamWriter(zip.CreateEntry("racecon/Logger.a2l").Open()))
                    writer.Write("ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/end PROJECT\n");
            }
            // Answers the new-device wizard with OK and then the logger wizard. Any other form
            // returns false and is left to the other answers.
            bool AddC60(Form form)
            {
                if (form.GetType().Name == "WizardNewDevice")
                {
                    form.Controls.Find("pnlBottom", true).Single().Controls.OfType<Button>().Single(b => DialogForm.ButtonsType.Ok.Equals(b.Tag)).PerformClick();
                    return true;
                }
                if (!(form is PlatformLoggerWizard))
                {
                    return false;
                }
                // its archive check needs the licensed ASAP2 parser: the archive is put in and the wizard finished
                ((Control)MainWindowTests.Get(form, "txtLoggerProgramArchive")).Text = archive;
                // Setting DialogResult on a modal form closes it.
                form.DialogResult = DialogResult.OK;
                return true;
            }
            // the math channel's dialog is answered by the math sheet's add
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mSaveFileDlg"), file) ||
                                                   ModalAnswers.Choose(form, Dialog("mOpenFileDlg"), file) || AddC60(form) || form.GetType().Name == "MathSourceDlg");
            Form view = MainWindowTests.StartMainWindow();
            LicenseProperties licence = LicenseProperties.MakeStandardLicense();
            licence.LicenseDLP = true;
            // The licence lives in a static field, so it stays set for later tests until the
            // finally loads the standard one.
            typeof(LicenseVerifier).GetField("mLicenseProperties", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, licence);
            try
            {
                var ribbon = (RibbonControl)MainWindowTests.Get(view, "rbnMain");
                // Selecting the log page is the only step before the C60 is looked up. Its
                // new-device wizard, answered by AddC60, adds the one logger.
                ribbon.SelectedPage = ribbon.TotalPages.Single(p => p.Name == "pagLog");
                var logger = Model(view).Box.getBoxElementList<PlatformLoggerC60>().Single();
                var bus = (CanBus)Activator.CreateInstance(typeof(CanBus), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { 0, true }, null);
                CmdStack.add(new CmdAddNode(logger, bus), true);
                foreach (string name in new[] { "RPM", "Speed" })
                    CmdStack.add(new CmdPasteNode(bus.getDirectBoxElement<ChannelContainer>(), new ChannelCan { Name = name }, -1), true);
                Devices.DeviceFamilyTests.AddHalfOfRpm(logger);
                Click(view, "btnSaveProject");
                // The version is rewritten before reopening so the file opens as one RaceCon.exe
                // wrote.
                AsRaceConWritesIt(file);
                Click(view, "btnNewProject");
                Click(view, "btnOpenProject");

                Assert.True(file == Model(view).OpenProjectFileName, string.Join("\n", dialogs.Seen));
                // Opening leaves the project unchanged, so it is not marked dirty.
                Assert.False(Model(view).IsDirty);
                logger = Model(view).Box.getBoxElementList<PlatformLoggerC60>().Single();
                Assert.Equal(new[] { "RPM", "Speed" }, logger.getDirectBoxElement<CanBus>().getDirectBoxElement<ChannelContainer>().getDirectBoxElementList<ChannelCan>().Select(c => c.Name));
                Assert.NotNull(logger.BaseConfig);
                Assert.Equal("Half", logger.getDirectBoxElement<MathSourceContainer>().getDirectBoxElementList<MathSource>().Single().Name);
            }
            finally
            {
                LicenseVerifier.LoadStandardLicense();
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void ChangedProjectIsOfferedForSavingBeforeTheWindowCloses()
        {
            string file = Path.Combine(mFolder, "Changed.rlp");
            // The handler reads answer when it runs, so setting it later changes how later dialogs
            // are answered.
            string answer = "btnCancel";
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mSaveFileDlg"), file) || ModalAnswers.Press(form, answer));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                // Marking the project dirty is what makes closing ask about saving.
                Model(view).IsDirty = true;
                view.Close();
                Assert.True(dialogs.Seen.Count == 1 && dialogs.Seen[0].Contains(App.Properties.Resources.strSaveBeforeExit), string.Join("\n", dialogs.Seen));
                // Cancel keeps the window open and the changes unsaved.
                Assert.True(view.Visible && Model(view).IsDirty);

                // Yes saves (Save As asks for the file) and then the window closes
                answer = "btnYes";
                view.Close();
                // Three dialogs in all: the cancelled question, the question answered Yes, and
                // Save As.
                Assert.True(dialogs.Seen.Count == 3, string.Join("\n", dialogs.Seen));
                Assert.True(File.Exists(file));
                Assert.False(view.Visible);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void ChangedProjectStaysOpenWhenItsSaveBeforeClosingIsNotDone()
        {
            // Yes to the save question; the Save As dialog that follows is cancelled
            var dialogs = new ModalAnswers(form => ModalAnswers.Press(form, "btnYes"));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                Vehicle vehicle = Model(view).Box.getDirectBoxElement<Vehicle>();
                Model(view).IsDirty = true;
                var close = view.GetType().GetMethod("ForceCloseProject", BindingFlags.Instance | BindingFlags.NonPublic);
                // Called with false, the close returns false when the project is not closed.
                Assert.False((bool)close.Invoke(view, new object[] { false }));
                Assert.True(dialogs.Seen.Count == 2, string.Join("\n", dialogs.Seen));
                // The same vehicle shows the project was not replaced by a new one.
                Assert.Same(vehicle, Model(view).Box.getDirectBoxElement<Vehicle>());
                Assert.True(Model(view).IsDirty);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void CorruptProjectFileIsRefusedAndANewProjectTakesItsPlace()
        {
            string file = Path.Combine(mFolder, "Corrupt.rlp");
            // Plain text is not an encrypted project file.
            File.WriteAllText(file, "not a project");
            var dialogs = new ModalAnswers(form => ModalAnswers.Choose(form, Dialog("mOpenFileDlg"), file) || ModalAnswers.Press(form, "btnOK"));
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                Click(view, "btnOpenProject");
                // The second dialog is the error message. OK on it lets the new project take the
                // place.
                Assert.True(dialogs.Seen.Count == 2 && dialogs.Seen[1].Contains(App.Properties.Resources.strUnableToLoadProject), string.Join("\n", dialogs.Seen));
                Assert.True(string.IsNullOrEmpty(Model(view).OpenProjectFileName));
                Assert.NotNull(Model(view).Box.getDirectBoxElement<Vehicle>());
                Assert.StartsWith(App.Properties.Resources.strNewProject, view.Text);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }
    }
}
