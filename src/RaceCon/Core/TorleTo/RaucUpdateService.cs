/*
 * Runs a firmware flash for an ECU: it disconnects the device, shows the flash dialog modally and
 * reconnects afterwards.
 */
using RaceCon.Core.FirmwareUpdate;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
using System;
using System.Windows.Forms;

namespace RaceCon.Core.TorleTo
{
  class RaucUpdateService : IFirmwareUpdateService
  {
    private Ecu mDevice;

    //==========================================================
    public RaucUpdateService(Ecu Device)
    {
      this.mDevice = Device;
    }

    //==========================================================
    public void Run()
    {
      Action reConnect = mDevice.Disconnect();
      try
      {
        using (FlashDlg dlg = new FlashDlg(mDevice, true))
        {
          dlg.ShowDialog(Application.OpenForms["MainView"]);
        }
      }
      finally
      {
        // Kept in finally so the device is reconnected even if the dialog throws.
        reConnect();
      }
    }
  }
}
