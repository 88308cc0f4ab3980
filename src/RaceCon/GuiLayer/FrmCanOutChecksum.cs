/*
 * Edits a CAN output checksum signal: its name, the checksum algorithm, and a bitmask of the
 * message bytes the checksum covers. The algorithm list is filled only for a PlatformLoggerPPM2 at
 * version 4 or later. Set and UpdateFromUI look up entries by id or name with First, which throws
 * when nothing matches.
 */
using GardeVik;
using App.Properties;
using static GardeVik.CANMsgCtrl;
using static RaceCon.Common.MS6DeviceDescription;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using App.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
  internal sealed partial class FrmCanOutChecksum : FrmCanOutBase
  {
    internal readonly List<CANOutChecksum> Checksums = new List<CANOutChecksum>();

    private FrmCanOutChecksum()
    {
      InitializeComponent();
      bitmaskCtrl.Font = new Font(Font.FontFamily, 8.25f);
    }
    public FrmCanOutChecksum(Platform platform, int version) : this()
    {
      if (platform is PlatformLoggerPPM2 ppm && version >= 4)
      {
        Checksums.AddRange(((ECU)ppm.DLP).Features.CAN_IO.CANOutChecksums);
        Checksums.Sort((x, y) => { return x.name.CompareTo(y.name); });

        cmbChecksumType.Items.AddRange(Checksums.Select(x => x.name).Cast<object>().ToArray());
      }
    }

    internal override void Set(Signal signal, byte dlc)
    {
      InInit = true;

      base.Set(signal, dlc);
      txtName.Text = signal.Name;
      cmbChecksumType.SelectedItem = Checksums.First(x => x.id == canOut.ChecksumId).name;
      bitmaskCtrl.BitCount = dlc;
      // From 12 bits upward the grid gets dlc / 8 rows (64 gives 8); below that it stays on one
      // row.
      bitmaskCtrl.RowCount = dlc >= 12 ? Math.Max(1, dlc / 8) : 1;
      bitmaskCtrl.Value = canOut.ConstValue;
      // The loop leaves dlc + 1 low bits set (dlc 8 gives 0x1FF); the bit of the byte holding the
      // checksum itself, Start / 8, is then cleared so that byte cannot be selected.
      UInt64 mask = 0x01;
      for (int i = 0; i < dlc; i++) { mask <<= 1; mask |= 0x01; }
      bitmaskCtrl.EnableMask = mask & ~((UInt64)1 << (signal.Start / 8));

      InInit = false;
    }

    internal override void UpdateFromUI(object sender, EventArgs e)
    {
      if (InInit) return;

      Signal.Name = txtName.Text;
      canOut.ConstValue = bitmaskCtrl.Value;
      canOut.ChecksumId = Checksums.First(x => x.name == (string)cmbChecksumType.SelectedItem).id;

      base.UpdateFromUI(sender, e);
    }

    private void CmbChecksumType_SelectedIndexChanged(object sender, EventArgs e)
    {
      CANOutChecksum checksum = Checksums.First(x => x.name == cmbChecksumType.SelectedItem as string);
      toolTip.SetToolTip(cmbChecksumType, checksum.descr);

      UpdateFromUI(sender, e);
    }

    private void txtName_Leave(object sender, EventArgs e)
    {
      if (string.IsNullOrEmpty(txtName.Text))
      {
        // An emptied name falls back to the enum member name "Checksum", and the TextChanged
        // handler then stores it.
        txtName.Text = CANOutType.Checksum.ToString();
      }
    }
  }
}
