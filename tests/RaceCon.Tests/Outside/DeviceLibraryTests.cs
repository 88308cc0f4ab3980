using System;
using System.IO;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FileWriter;
using RaceCon.GuiLayer;
using RaceCon.SasLibWrapper;
using Xunit;

namespace RaceCon.Tests.Outside
{
    public class DeviceLibraryTests
    {
        [Fact]
        public void CanInterfaceWithoutBoxStaysClosedAndEcuIdentFails()
        {
            // The CAN options make the box active and the main view applies them; the send dialog
            // then writes to the active interface.
            var cfg = CANDevice.GetSettings()[(int)CANConfiguration.HWType.ELRONEXBox];
            bool wasActive = cfg.IsActive;
            try
            {
                cfg.IsActive = true;
                CANDevice.ChangeConfig();
                var box = CANDevice.GetActive();
                Assert.Equal(CANConfiguration.HWType.ELRONEXBox, box.Type);
                Assert.False(box.IsInstalled());
                Assert.Equal(DeviceState.Unknown, box.DeviceState);
                Assert.False(box.writeMessage(new CANDevice.CANFrame(box, 0x100, CANDevice.Direction.TX, new byte[] { 1 })));
            }
            finally
            {
                cfg.IsActive = wasActive;
                CANDevice.ChangeConfig();
            }

            // The KWP flash dialog's ECU info opens the ident dialog, which registers a KWP client
            // with the driver: no box, no client, and the query reads as failed.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cnf");
            File.WriteAllText(file, "ECU_ADDR: 0x10\r\nPROG_ST_ADDR: 0xF1\r\nKWP2000_END\r\n");
            try
            {
                using (var dlg = new EcuIdentDlg(new CNFFile(file)))
                {
                    dlg.Show();
                    Application.DoEvents();
                    var text = Assert.IsType<RichTextBox>(Find(dlg, typeof(RichTextBox)));
                    Assert.Equal(App.Properties.Resources.strQueryECUID + "Failed!", text.Text);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void FlashApiWithoutDongleOrRadioLanStaysUninitialized()
        {
            // The device controllers start the service without flash support (the watchguard
            // dongle), the memory card with it (the radio LAN); neither is there.
            Assert.False(FlashApi.InitFlashApiService(false));
            Assert.False(FlashApi.InitFlashApiService(true));
            ushort status = 0;
            Assert.False(FlashApi.GetFunkLANStatus(ref status));
            FlashApi.DeleteArpCache(0x0100A8C0);
            FlashApi.ReleaseFlashApiService();
        }

        [Fact]
        public void AsapLibraryWithoutInstanceRefusesTheDescription()
        {
            // Reading a description's EPK first creates a library instance; without one the
            // wrapper throws with the library's return code.
            var ex = Assert.Throws<ApplicationException>(() => SAsLib.getEPKasFilename(Path.Combine(Path.GetTempPath(), "device.a2l")));
            Assert.Equal("NO_INSTANCE", ex.Message);
        }

        private static Control Find(Control parent, Type type)
        {
            foreach (Control c in parent.Controls)
            {
                if (type.IsInstanceOfType(c))
                    return c;
                var found = Find(c, type);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
