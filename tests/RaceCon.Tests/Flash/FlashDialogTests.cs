using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using GardeVik;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Tests.Start;
using Xunit;

namespace RaceCon.Tests.Flash
{
    /// <summary>The flash dialogs opened from the main window's ribbon, as the user reaches them.</summary>
    [Collection("User settings")]
    public sealed class FlashDialogTests : IDisposable
    {
        private readonly string mFile = Path.Combine(Path.GetTempPath(), "flash-" + Guid.NewGuid().ToString("N") + ".pst");
        private readonly string mLastDevice = RcSettings.Default.LastCFDevice;

        public void Dispose()
        {
            RcSettings.Default.LastCFDevice = mLastDevice;
            File.Delete(mFile);
        }

        /// <summary>The archive: its files with their texts.</summary>
        private void WriteArchive(params (string name, string text)[] files)
        {
            using (var zip = ZipFile.Open(mFile, ZipArchiveMode.Create))
            {
                foreach (var (name, text) in files)
                using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                {
                    writer.Write(text);
                }
            }
        }

        private static FileDialog OpenDialog =>
            (FileDialog)typeof(ApplicationPaths).GetField("mOpenFileDlg", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void Update_others_refuses_the_archive_under_the_standard_licence_and_keeps_flash_disabled()
        {
            WriteArchive(("gpst_info.xml", "<?xml version=\"1.0\"?><IXDALIN_ECU_FLASH_CONTROL_FILE />"));

            bool? flashEnabled = null;
            // the flash dialog: browse for the archive, note the Flash button, cancel;
            // the file dialog gets the archive, the refusal's task dialog its OK
            var dialogs = new ModalAnswers(form =>
            {
                if (form is DialogForm flashDlg && form.GetType().Name == "FlashDlg")
                {
                    ((Button)form.Controls.Find("btnBrowse", true).Single()).PerformClick();
                    flashEnabled = flashDlg.getButton(DialogForm.ButtonsType.Flash).Enabled;
                    return false;
                }
                return ModalAnswers.Choose(form, OpenDialog, mFile) || ModalAnswers.Press(form, "btnOK");
            });
            Form view = MainWindowTests.StartMainWindow();
            // the dialog offers the type flashed last
            RcSettings.Default.LastCFDevice = "BT60";
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnUpdateOthers")).PerformClick();

                Assert.False(flashEnabled);
                Assert.True(dialogs.Seen.Count == 3, string.Join("\n", dialogs.Seen));
                // the device's own licence gate comes first: the standard licence has no BT60 right
                Assert.Contains(string.Format(App.Properties.Resources.strDeviceLicenseException, BoxElement.GetTypeName(typeof(DeviceBT60))), dialogs.Seen[2]);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }
    
        [Fact]
        public void Update_xcp_refuses_the_archive_without_the_parser_licence_and_keeps_program_disabled()
        {
            // a PSU archive: its description, the A2L and the firmware in the device's data path
            WriteArchive(
                ("DeviceDescription.xml", "<DeviceDescription HostIP=\"127.0.0.1\"><ECU PID=\"1\" DeviceType=\"EngECU\" Description=\"PSU\" DataPath=\"PSU\" /></DeviceDescription>"),
                ("racecon/PSU/psu.a2l", "ASAP2_VERSION 1 60\n/begin PROJECT P \"\"\n/begin MODULE M \"\"\n/end MODULE\n/end PROJECT\n"),
                ("racecon/PSU/psu.hex", ":00000001FF\n"));
            string info = null;
            bool? programEnabled = null;
            var dialogs = new ModalAnswers(form =>
            {
                if (form is DialogForm flashDlg && form.GetType().Name == "XCPFlashDlg")
                {
                    ((Button)form.Controls.Find("btnBrowse", true).Single()).PerformClick();
                    programEnabled = flashDlg.getButton(DialogForm.ButtonsType.Ok).Enabled;
                    info = form.Controls.Find("infoPanel", true).Single().Text;
                    return false;
                }
                return ModalAnswers.Choose(form, OpenDialog, mFile) || ModalAnswers.Press(form, "btnOK");
            });
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnUpdateXCP")).PerformClick();

                Assert.False(programEnabled);
                // the archive's A2L check needs the parser, which the licence refuses (ValreRexFactory.ValidateA2LFile
                // turns the refusal into an invalid file): the file dialog is the only dialog
                Assert.Equal(App.Properties.Resources.strValidationInvalidA2L, info);
                Assert.True(dialogs.Seen.Count == 2, string.Join("\n", dialogs.Seen));
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void Update_xcp_hands_a_confirmed_cancel_to_the_programming_loop_before_its_progress_event_returns()
        {
            bool? cancelSeen = null;
            var dialogs = new ModalAnswers(form =>
            {
                if (form is DialogForm && form.GetType().Name == "XCPFlashDlg")
                {
                    // the user answered Yes to cancel while programming runs; the loop raises its
                    // progress on its own thread and reads Cancel as soon as the event returns
                    var flashCtrl = (XCPFlashCtrl)form.GetType().GetField("flashCtrl", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    var cancelToken = new System.Threading.CancellationTokenSource();
                    cancelToken.Cancel();
                    typeof(XCPFlashCtrl).GetField("cancelToken", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(flashCtrl, cancelToken);
                    var onProgress = (EventHandler<RaceCon.DeviceLayer.XCP.XCPLayer.PrgProgressEventArgs>)Delegate.CreateDelegate(
                        typeof(EventHandler<RaceCon.DeviceLayer.XCP.XCPLayer.PrgProgressEventArgs>), flashCtrl, "OnProgress");
                    var progress = new RaceCon.DeviceLayer.XCP.XCPLayer.PrgProgressEventArgs(4096, RaceCon.DeviceLayer.XCP.XCPLayer.PrgStage.Program) { Transferred = 512 };
                    System.Threading.Tasks.Task.Run(() => onProgress(null, progress)).Wait();
                    cancelSeen = progress.Cancel;
                }
                return false;
            });
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnUpdateXCP")).PerformClick();

                Assert.True(cancelSeen);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Fact]
        public void Update_ms4_takes_a_cnf_whose_baud_rates_lack_the_preferred_ones()
        {
            // a CNF whose one high baud rate is 115200 (neither 83200 nor 105600)
            File.WriteAllText(mFile, "HIGH_BDR:1,115200,1,1\nKWP2000_END\n");
            string rate = null;
            var dialogs = new ModalAnswers(form =>
            {
                if (form is KWPFlashDlg)
                {
                    ((Button)form.Controls.Find("btnSelectCNFFile", true).Single()).PerformClick();
                    rate = form.Controls.Find("cbBaudRate", true).Single().Text;
                    return false;
                }
                return ModalAnswers.Choose(form, OpenDialog, mFile) || ModalAnswers.Press(form, "btnOK");
            });
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnUpdateMS4")).PerformClick();

                // the file's first rate is taken, and no failure to open it is shown
                Assert.Equal("115200", rate);
                Assert.True(dialogs.Seen.Count == 2, string.Join("\n", dialogs.Seen));
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }

        [Theory]
        // the configuration and hex file load: the update program finds no CAN box
        [InlineData("Application;APPL", "The CAN box is not installed.")]
        // the reprogramming names a block the configuration lacks
        [InlineData("Application;BOOT", "Cannot load full.cnf: ")]
        // a title line before the page size is passed over
        [InlineData("Application;APPL", "The CAN box is not installed.", "MS25 update\nPageSize;100\nAPPL;00010000;0001FFFF")]
        // the hex file does not hold the block
        [InlineData("Application;APPL", "Error in hex file loading", "PageSize;100\nAPPL;00020000;0002FFFF")]
        public void Update_ms25_runs_the_update_program_on_the_archive_and_shows_its_answer(string reprogramming, string answer, string start = "PageSize;100\nAPPL;00010000;0001FFFF")
        {
            // the configuration: its start (page size, a block), the reprogramming, the CAN ids, the seed-and-key library
            WriteArchive(
                ("racecon/full.cnf", start + "\n--ReprogTypes--\n" + reprogramming + "\n--CanIDs--\nToolTx;7E0\nToolRx;7E8\n--SeedAndKeyDLL--\nseedkey.dll\n"),
                ("racecon/app.hex", ":020000040001F9\n:10000000000102030405060708090A0B0C0D0E0F78\n:00000001FF\n"),
                ("racecon/seedkey.dll", "MZ"));
            string shown = null;
            // the MS25 dialog: browse for the archive, start, wait for the program's answer through the pipe
            var dialogs = new ModalAnswers(form =>
            {
                if (form is MS25FlashDlg flashDlg)
                {
                    ((Button)form.Controls.Find("btnPstFile", true).Single()).PerformClick();
                    // the dialog stays open while the program runs
                    form.FormClosed += (s, e) => shown = shown ?? "closed";
                    flashDlg.getButton(DialogForm.ButtonsType.Ok).PerformClick();
                    Control label = form.Controls.Find("lblPercent", true).Single();
                    for (DateTime until = DateTime.Now.AddSeconds(30); label.ForeColor != System.Drawing.Color.Red && DateTime.Now < until;)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    shown = shown ?? label.Text;
                    return false;
                }
                return ModalAnswers.Choose(form, OpenDialog, mFile);
            });
            Form view = MainWindowTests.StartMainWindow();
            try
            {
                ((BarItem)MainWindowTests.Get(view, "btnUpdateCanDevice")).PerformClick();

                Assert.StartsWith(answer, shown);
            }
            finally
            {
                dialogs.Dispose();
                MainWindowTests.Close(view);
            }
        }
    }
}
