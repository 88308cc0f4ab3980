/*
 * Options page for the ELRONEX CAN device: it switches the device on or off and picks the CAN
 * baudrate, which is stored in RcSettings.Default.CANBaudrate. Both group boxes start disabled and
 * are enabled from CANDevice.Instance.DeviceState. initGENERAL runs when a device exists, and
 * initBAUD runs when the device is connected or once Active is checked. apply acts only on enabled
 * groups: it opens or closes the device and saves the baudrate from the checked radio button's
 * Tag, which initBAUD sets.
 */
using System.Linq;
using System.Windows.Forms;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
  public partial class OptionELRONEX : UserControl, IOptionView
  {
    public OptionELRONEX()
    {
      InitializeComponent();
      // Everything starts disabled with the no-device label shown; the state checks below undo
      // this as far as the device state allows.
      grbGeneral.Enabled = false;
      grbCAN.Enabled = false;
      lblNoELRONEX.Visible = true;
      if (CANDevice.Instance.DeviceState == DeviceState.Connected)
      {
        initBAUD();
      }
      // Any state other than Unavailable enables the Active checkbox. Setting it to true for a
      // connected device raises chkActive_CheckedChanged, which runs initBAUD a second time.
      if (CANDevice.Instance.DeviceState != DeviceState.Unavailable)
      {
        initGENERAL();
      }
    }

    public bool canApply() => true;


    public void apply()
    {
      // A disabled group means no usable device state was found, so that group's controls are
      // ignored.
      if (grbGeneral.Enabled)
      {
        if (chkActive.Checked)
        {
          // The device is opened only if it is not already connected, and closed only if it is, so
          // repeated applies do nothing extra.
          if (CANDevice.Instance.DeviceState != DeviceState.Connected)
          {
            MessageModel.AddLogMessage(LogLevel.Event, "Try to connect to ELRONEX device");
            CANDevice.Instance.open();
          }
        }
        else 
        {
          if (CANDevice.Instance.DeviceState == DeviceState.Connected)
          {
            CANDevice.Instance.close();
          }
        }
      }
      if (grbCAN.Enabled)
      {
        // Each radio button's Tag holds its Baudrates value; grbCAN is enabled only inside
        // initBAUD, which sets every Tag first.
        var selectedBaudrate = grbCAN.Controls.OfType<RadioButton>().FirstOrDefault(rbtn => rbtn.Checked);
        RcSettings.Default.CANBaudrate = (int)(Baudrates)selectedBaudrate.Tag;
      }
    }

    public void reset()
    {
      // Restoring defaults is not supported by this page and always throws.
      throw new System.NotSupportedException();
    }

    void initBAUD()
    {
      grbCAN.Enabled = true;
      rdb10kb.Tag = Baudrates.Baud10;
      rdb20kb.Tag = Baudrates.Baud20;
      rdb50kb.Tag = Baudrates.Baud50;
      rdb62kb.Tag = Baudrates.Baud62;
      rdb75kb.Tag = Baudrates.Baud75;
      rdb83kb.Tag = Baudrates.Baud83;
      rdb100kb.Tag = Baudrates.Baud100;
      rdb125kb.Tag = Baudrates.Baud125;
      rdb250kb.Tag = Baudrates.Baud250;
      rdb500kb.Tag = Baudrates.Baud500;
      rdb800kb.Tag = Baudrates.Baud800;
      rdb1mb.Tag = Baudrates.Baud1000;
      // The stored setting checks the matching button, e.g. a value equal to
      // (int)Baudrates.Baud500 checks rdb500kb; any value outside the twelve listed rates throws
      // InvalidOperationException.
      switch (RcSettings.Default.CANBaudrate)
      {
        case (int)Baudrates.Baud10:
          rdb10kb.Checked = true;
          break;
        case (int)Baudrates.Baud20:
          rdb20kb.Checked = true;
          break;
        case (int)Baudrates.Baud50:
          rdb50kb.Checked = true;
          break;
        case (int)Baudrates.Baud62:
          rdb62kb.Checked = true;
          break;
        case (int)Baudrates.Baud75:
          rdb75kb.Checked = true;
          break;
        case (int)Baudrates.Baud83:
          rdb83kb.Checked = true;
          break;
        case (int)Baudrates.Baud100:
          rdb100kb.Checked = true;
          break;
        case (int)Baudrates.Baud125:
          rdb125kb.Checked = true;
          break;
        case (int)Baudrates.Baud250:
          rdb250kb.Checked = true;
          break;
        case (int)Baudrates.Baud500:
          rdb500kb.Checked = true;
          break;
        case (int)Baudrates.Baud800:
          rdb800kb.Checked = true;
          break;
        case (int)Baudrates.Baud1000:
          rdb1mb.Checked = true;
          break;
        default:
          throw new System.InvalidOperationException("Baudrate not considered");
      }
    }

    void initGENERAL()
    {
      lblNoELRONEX.Visible = false;
      grbGeneral.Enabled = true;
      chkActive.Checked = CANDevice.Instance.DeviceState == DeviceState.Connected;
    }

    /// <summary>
    /// Checking Active re-enables the group and reselects the baudrate from the settings, dropping
    /// any unsaved choice. Unchecking only disables the group, so apply then skips the baudrate.
    /// </summary>
    private void chkActive_CheckedChanged(object sender, System.EventArgs e)
    {
      if (chkActive.Checked)
      {
        initBAUD();
      }
      else
      {
        grbCAN.Enabled = false;
      }
    }
  }
}
