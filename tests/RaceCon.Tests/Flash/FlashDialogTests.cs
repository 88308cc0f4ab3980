using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using GardeVik;
using RaceCon.Common;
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

        private static FileDialog OpenDialog =>
            (FileDialog)typeof(ApplicationPaths).GetField("mOpenFileDlg", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        [Fact]
        public void Update_others_refuses_the_archive_under_the_standard_licence_and_keeps_flash_disabled()
        {
            using (var zip = ZipFile.Open(mFile, ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("gpst_info.xml").Open()))
            {
                writer.Write("<?xml version=\"1.0\"?><IXDALIN_ECU_FLASH_CONTROL_FILE />");
            }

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
    }
}
