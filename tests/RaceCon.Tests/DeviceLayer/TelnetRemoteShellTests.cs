/*
 * Runs the Telnet remote shell's jobs against TelnetClientTests.LocalShell. That shell answers
 * each command listed in mShell with its canned reply and records in Sent what it received. The
 * jobs covered are clone extract, multi-app listing and removal, syslog and crash-dump upload, and
 * the failsafe query. The constructor points the TelnetPortNumber setting at the shell's port,
 * creates a unique temp directory and installs a licence with the CG3 right by writing
 * LicenseVerifier's private static field. Dispose restores the port and the standard licence,
 * stops the shell and deletes the directory. Tests that start the main window install the CG3
 * licence again afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Tests.Start;
using Xunit;
using LicenseVerifier = RaceCon.Common.Licensing.LicenseVerifier;

namespace RaceCon.Tests.DeviceLayer
{
    /// <summary>
    /// The Telnet remote shell's jobs as their callers send them to a unit without SSH (the PROFET
    /// file's units, at 127.0.0.1 on the TelnetPortNumber setting), answered by the local shell. The
    /// clone and the upload ask the licence for the unit: one with the CG3 right is put in use here.
    /// </summary>
    [Collection("User settings")]
    public sealed class TelnetRemoteShellTests : IDisposable
    {
        /// <summary>
        /// Each key is a command line the unit is sent, and its value is the text the shell replies
        /// with; the clone reply puts an error line between two progress lines.
        /// </summary>
        private readonly TelnetClientTests.LocalShell mShell = new TelnetClientTests.LocalShell(new Dictionary<string, string>
        {
            ["clone -check"] = "supported\r\n>",
            ["clone -extract"] = "50%\r\nerror: apps:/ is empty\r\n100%\r\n>",
            ["multiapp -list"] = "1\tLapTrigger\r\n2\tTorqueMap\r\n>",
            ["multiapp -remove 2"] = ">",
            ["crashdump"] = "PC=0x08001234\r\nTask=DAQ\r\n>",
            ["crashdump -erase"] = ">",
            ["syslog -flush"] = ">",
            ["failsafe"] = "1\r\n>",
        });
        /// <summary>
        /// The shared setting is saved so that Dispose can restore it.
        /// </summary>
        private readonly int mPort = RcSettings.Default.TelnetPortNumber;
        /// <summary>
        /// A directory name unique to each test instance, deleted with its contents in Dispose.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "rsh-" + Guid.NewGuid().ToString("N"));

        public TelnetRemoteShellTests()
        {
            // From here on, units reached through the Telnet setting connect to the local shell.
            RcSettings.Default.TelnetPortNumber = mShell.Port;
            Directory.CreateDirectory(mDir);
            UseLicenceWithCg3Right();
        }

        private static void UseLicenceWithCg3Right()
        {
            LicenseProperties licence = LicenseProperties.MakeStandardLicense();
            licence.LicenseCG3 = true;
            // The verifier's private static licence is replaced directly; LoadStandardLicense in
            // Dispose puts the standard one back.
            typeof(LicenseVerifier).GetField("mLicenseProperties", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, licence);
        }

        public void Dispose()
        {
            RcSettings.Default.TelnetPortNumber = mPort;
            LicenseVerifier.LoadStandardLicense();
            mShell.Dispose();
            Directory.Delete(mDir, true);
        }

        /// <summary>
        /// Builds the unit from the address listed under that name in the shared ProfetFile.
        /// </summary>
        private static ProfetEcu Ecu(string name) => ProfetEcu.FromEcuIpAddress(ProfetFile.Instance.NameToECUIPMap[name]);

        [Fact]
        public void ACloneExtractReportsTheUnitsProgressAndErrorsThenFetchesTheFiles()
        {
            // CloneEvent can be raised off the test thread, so the list is locked both when it is
            // written and when it is read.
            var events = new List<CloneEcuBase.CloneEcuEventArgs>();
            var done = new ManualResetEventSlim();
            var extract = new CloneEcuExtract();
            extract.CloneEvent += (s, e) =>
            {
                lock (events) events.Add(e);
                // The device-connection error marks the end of the run, because the file service
                // cannot be reached.
                if (e.ErrorMessage == App.Properties.Resources.strErrDevConn) done.Set();
            };
            extract.StartCloneEcu(new CloneData(Ecu("CG3"), Path.Combine(mDir, "CG3.zip"), string.Empty));

            // no FTP server answers on 127.0.0.1: the run ends at the file service
            Assert.True(done.Wait(30000), "the clone did not end");
            // The check command must arrive before the extract command, in this order.
            Assert.Contains("clone -check\r\nclone -extract\r\n", mShell.Sent);
            lock (events)
            {
                // Only the extract-phase progress updates are taken, and they must be 50 and then
                // 100, one for each progress line of the reply.
                Assert.Equal(new[] { 50, 100 }, events.Where(e => e.UpdateProgress && e.Status == CloneStatus.Extract).Select(e => e.Progress));
                // The error line between the progress lines is reported with that text as
                // ErrorDetails.
                Assert.Contains(events, e => e.Error && e.ErrorDetails == "error: apps:/ is empty");
            }
        }

        [Fact]
        public void TheToolsCloneExtractItemsDialogStartsTheCloneOnOkAndShowsHowItEnded()
        {
            Form view = MainWindowTests.StartMainWindow();
            UseLicenceWithCg3Right();
            string finished = null;
            using (new ModalAnswers(form =>
            {
                // the dialog stays open while the clone runs, then shows how it ended and is closed
                Control clone = MainWindowTests.Descendants(form).Single(c => c is CloneEcuCtrl);
                // ControlAdded fires as the dialog changes its pages. BeginInvoke runs the check
                // only after the handler returns. When the finish page arrives, its label texts
                // are joined and the dialog is closed with Cancel.
                clone.ControlAdded += (s, e) => clone.BeginInvoke((Action)(() =>
                {
                    if (e.Control.GetType().Name == "CloneEcuFinish")
                    {
                        finished = string.Join(" | ", MainWindowTests.Descendants(e.Control).OfType<Label>().Select(l => l.Text));
                        form.DialogResult = DialogResult.Cancel;
                    }
                }));
                ComboBox type = MainWindowTests.Descendants(form).OfType<ComboBox>().Single();
                type.SelectedItem = type.Items.Cast<ProfetEcu>().Single(e => e.Name == "CG3");
                // OK is the button whose Tag is the OK button type.
                MainWindowTests.Descendants(form).OfType<Button>().Single(b => Equals(b.Tag, global::GardeVik.DialogForm.ButtonsType.Ok)).PerformClick();
                return true;
            }))
            {
                try
                {
                    ((global::DevExpress.XtraBars.BarItem)MainWindowTests.Get(view, "btnCloneExtract")).PerformClick();
                }
                finally
                {
                    // The main window is closed even if the click throws.
                    MainWindowTests.Close(view);
                }
            }

            // no FTP server answers on 127.0.0.1: after the shell's part the run ends at the file service
            Assert.Contains("clone -check\r\nclone -extract\r\n", mShell.Sent);
            // The finish page's labels must include the device-connection error.
            Assert.Contains(App.Properties.Resources.strErrDevConn, finished);
        }

        [Fact]
        public void TheMultiAppDialogListsTheUnitsAppsAndRemovesTheCheckedOne()
        {
            using (var dialog = new MultiAppDlg("MS6", "127.0.0.1"))
            {
                dialog.Show();
                Application.DoEvents();
                var list = (CheckedListBox)typeof(MultiAppDlg).GetField("lbxApps", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                // Each line of the list reply becomes one item, with its tab kept.
                Assert.Equal(new[] { "1\tLapTrigger", "2\tTorqueMap" }, list.Items.Cast<string>());

                list.SetItemChecked(1, true);
                // The private removal runs for the checked second item; the command must carry 2,
                // the number at the start of that item's line.
                typeof(MultiAppDlg).GetMethod("RemoveSelectedApps", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, null);
                Assert.Contains("multiapp -remove 2\r\n", mShell.Sent);
            }
        }

        [Fact]
        public void TheSyslogUploadWritesTheCrashDumpThenErasesItAndFlushesTheLog()
        {
            ProfetEcu ecu = Ecu("CG3");
            UploadSyslog.RunUpload(null, ecu, ecu.MakeRemoteShellService(ecu.IpAddress), ecu.MakeRemoteFileService(ecu.IpAddress),
                () => false, _ => { }, "CG3", mDir, false);

            // The crashdump reply is written line by line to crashdump.txt in mDir, without the
            // closing prompt character.
            Assert.Equal(new[] { "PC=0x08001234", "Task=DAQ" }, File.ReadAllLines(Path.Combine(mDir, "crashdump.txt")));
            // Erase follows the dump, and the log flush comes after it, in this order.
            Assert.Contains("crashdump -erase\r\nsyslog -flush\r\n", mShell.Sent);
        }

        [Fact]
        public void ToolsUploadSyslogRunsTheUploadInItsDialogAndShowsHowItEnded()
        {
            Form view = MainWindowTests.StartMainWindow();
            UseLicenceWithCg3Right();
            // The shared LastCFDevice setting is restored in finally.
            string lastDevice = RcSettings.Default.LastCFDevice;
            bool closed = false, openAtEnd = false;
            var dialogs = new ModalAnswers(form =>
            {
                if (form is UploadSyslogDlg upload)
                {
                    // Upload starts the upload and the dialog stays open until it ends
                    form.FormClosed += (s, e) => closed = true;
                    var device = (ComboBox)form.Controls.Find("cmbDatalogger", true).Single();
                    device.SelectedItem = device.Items.Cast<ProfetEcu>().Single(e => e.Name == "CG3");
                    form.Controls.Find("tbLocalPath", true).Single().Text = mDir;
                    upload.getButton(global::GardeVik.DialogForm.ButtonsType.Ok).PerformClick();
                    Control progress = form.Controls.Find("progressBar", true).Single();
                    // Messages are pumped until the progress bar hides or 30 seconds pass, so the
                    // upload can end while the dialog is still open; false leaves the dialog
                    // unanswered.
                    for (DateTime until = DateTime.Now.AddSeconds(30); progress.Visible && DateTime.Now < until;)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    return false;
                }
                // Any later form is the result message: openAtEnd records that the upload dialog
                // had not yet closed when it appeared, and btnOK dismisses it.
                openAtEnd = !closed;
                return ModalAnswers.Press(form, "btnOK");
            });
            try
            {
                ((global::DevExpress.XtraBars.BarItem)MainWindowTests.Get(view, "btnUploadSyslog")).PerformClick();
            }
            finally
            {
                dialogs.Dispose();
                RcSettings.Default.LastCFDevice = lastDevice;
                MainWindowTests.Close(view);
            }

            // the unit's shell part ran; no FTP server answers on 127.0.0.1, which the dialog shows
            Assert.Contains("crashdump -erase\r\nsyslog -flush\r\n", mShell.Sent);
            Assert.True(openAtEnd);
            // The last form seen must carry the upload error formatted for CG3.
            Assert.Contains(string.Format(App.Properties.Resources.strSLUpErr, "CG3"), dialogs.Seen.Last());
        }

        [Fact]
        public void TheSyslogUploadDialogLocksItsChooserOnTheFirstListedUnitAndOpensWhenNoUnitIsListed()
        {
            // The unit with syslog upload that comes first by name in the shipped PROFET file.
            ProfetEcu first = ProfetFile.Instance.EcuIpAddresses.Select(ProfetEcu.FromEcuIpAddress).Where(x => x.SyslogUpload).OrderBy(x => x.Name).First();
            // A device of that unit's type is created through its parameterless constructor and
            // given to the dialog.
            using (var dialog = new UploadSyslogDlg((global::RaceCon.Model.Devices.Device)Activator.CreateInstance(first.Type)))
            {
                dialog.Show();
                Application.DoEvents();
                var device = (ComboBox)dialog.Controls.Find("cmbDatalogger", true).Single();
                Assert.Same(first.Type, ((ProfetEcu)device.SelectedItem).Type);
                // The chooser is preselected on that type and disabled.
                Assert.False(device.Enabled);
                dialog.Close();
            }

            // A PROFET file that lists no unit with syslog upload opens the dialog with nothing chosen.
            FieldInfo profet = typeof(ProfetFile).GetField("mProfet", BindingFlags.Static | BindingFlags.NonPublic);
            // The static mProfet is swapped for a file whose only unit has SyslogUpload false, and
            // the shipped value is put back in finally so later tests read it.
            object shipped = profet.GetValue(null);
            profet.SetValue(null, PROFET.deserialize(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(
                "<PROFET><ECU-IP-Addresses><ECU-IP-Address Name='CG3' IP-Address='127.0.0.1' DeviceType='DeviceCG3' SyslogUpload='false'/></ECU-IP-Addresses></PROFET>"))));
            try
            {
                using (var dialog = new UploadSyslogDlg())
                {
                    dialog.Show();
                    Application.DoEvents();
                    Assert.Null(((ComboBox)dialog.Controls.Find("cmbDatalogger", true).Single()).SelectedItem);
                    // With no unit chosen, the path box shows the application's last syslog path.
                    Assert.Equal(ApplicationPaths.AppLastSyslogPath, dialog.Controls.Find("tbLocalPath", true).Single().Text);
                    dialog.Close();
                }
            }
            finally
            {
                profet.SetValue(null, shipped);
            }
        }

        [Fact]
        public void TheFailsafeQueryReadsTheUnitsState()
        {
            IRemoteShellService service = Ecu("CG3").MakeRemoteShellService("127.0.0.1");
            using (IRemoteShellService.Connection connection = service.Connect().Force())
            {
                // The shell's reply 1 to failsafe is read as the failsafe state.
                Assert.True(connection.IsFailsafeState());
            }
        }
    }
}
