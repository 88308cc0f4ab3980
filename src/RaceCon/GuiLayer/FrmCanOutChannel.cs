/*
 * Edits a CAN output signal whose value comes from a linked channel, with an optional right shift
 * and forced quantization (factor, offset, signed type). Set copies the signal's settings into the
 * controls while InInit is true, so the designer-wired handlers ignore those changes. After that,
 * each control change runs UpdateFromUI, which writes every control back to canOut and Signal and
 * then calls the base handler.
 */
using GardeVik;
using App.Properties;
using static GardeVik.CANMsgCtrl;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
  internal sealed partial class FrmCanOutChannel : FrmCanOutBase
  {
    /// <summary>
    /// All available channels.
    /// </summary>
    internal readonly List<object> Channels;

    private FrmCanOutChannel()
    {
      InitializeComponent();
    }
    /// <summary>
    /// This form can handle CAN output signals.
    /// </summary>
    public FrmCanOutChannel(Platform platform) : this()
    {
      nudRightShift.Maximum = ushort.MaxValue;

      List<string> types = new List<string>(EnumDesc.GetDescriptionArray(typeof(RaceCon.Model.Signals.DBCFile.SignalType)));
      // UpdateFromUI reads the selected index as Signed only when it is 1, and Set only ever
      // selects 0 or 1, so the final description is dropped from the list.
      types.RemoveAt(types.Count - 1);
      cmbType.Items.AddRange(types.ToArray());
        
      // Channels is read only once, here; the DropDown handler below refills the combo from a copy
      // of this list each time it opens.
      Channels = platform.getAvailableInputChannels(AvailableChannelsMode.AllButMasterDeviceChannels, false, true, null).Cast<object>().ToList();
      Channels.Sort();

      // Refresh available channels whenever the combo box is dropped down
      cmbChannel.DropDown += delegate
      {
        cmbChannel.fillItemList(new List<object>(Channels));
      };
    }

    internal override void Set(Signal signal, byte dlc)
    {
      InInit = true;

      base.Set(signal, dlc);
      cmbChannel.SelectedItem = canOut.LinkedChannel;
      nudRightShift.Value = canOut.RightShift;
      gbQuant.Checked = canOut.ForceQuantization;
      nudFactor.Value = (decimal)canOut.Factor;
      nudOffset.Value = (decimal)canOut.Offset;
      cmbType.SelectedIndex = canOut.Signed ? 1 : 0;

      InInit = false;
    }

    internal override void UpdateFromUI(object sender, EventArgs e)
    {
      if (InInit) return;

      Channel linkedChannel = cmbChannel.SelectedItem as Channel;
      Signal.Name = linkedChannel?.Name ?? string.Empty;

      canOut.LinkedChannel = linkedChannel;
      // This cast fits because the constructor caps nudRightShift at ushort.MaxValue.
      canOut.RightShift = (ushort)nudRightShift.Value;
      canOut.ForceQuantization = gbQuant.Checked;
      canOut.Factor = (double)nudFactor.Value;
      canOut.Offset = (double)nudOffset.Value;
      canOut.Signed = cmbType.SelectedIndex == 1;

      base.UpdateFromUI(sender, e);
    }

    private void cmbChannel_EditButton_Clicked(object sender, EventArgs e)
    {
      if ((sender as ComboBoxEdit)?.SelectedItem is BoxElement be && be.RequestEditing(sender))
      {
        (sender as Control).Refresh();
        // Editing the element may change how it compares, so the list is sorted again before the
        // next drop-down refill.
        Channels.Sort();
        UpdateFromUI(sender, e);
      }
    }

    private void gbQuant_CheckedChanged(object sender, EventArgs e)
    {
      nudOffset.Enabled = cmbType.Enabled = nudFactor.Enabled = gbQuant.Checked;

      UpdateFromUI(sender, e);
    }

    /// <summary>
    /// A boolean channel gives 1 bit and any other channel its data width in bytes times 8 (2 bytes
    /// gives 16); a null channel falls through to 8.
    /// </summary>
    internal static byte GetDefaultChannelLen(Channel channel) => (byte)(channel?.IsBoolean() == true ? 1 : channel?.getDataWidthInBytes() * 8 ?? 8);

    private void cmbChannel_ValueChanged(object sender, EventArgs e)
    {
      if (InInit) return;

      // Length and byte order are derived only when the signal has no BaseChannel; otherwise only
      // UpdateFromUI runs.
      if (cmbChannel.SelectedItem is Channel linkedChannel && canOut.BaseChannel == null)
      {
        Signal.Len = GetDefaultChannelLen(linkedChannel);
        // Under 8 bits the little-endian flag is cleared; otherwise Start is rounded down to a
        // byte boundary (13 becomes 8) and the flag is set.
        if (Signal.Len < 8)
        {
          Signal.Flags &= ~SignalFlags.LittleEndian;
        }
        else
        {
          Signal.Start = (ushort)((Signal.Start / 8) * 8);
          Signal.Flags |= SignalFlags.LittleEndian;
        }
      }

      UpdateFromUI(sender, e);
    }
  }
}
