using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model.Signals;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Lists the CAN input channels of a CIF file, all checked at first; with OK the checked ones
    /// become CAN input channels (createCanChannels). OK is enabled while one is checked.
    /// </summary>
    public sealed class CIFChannelImportDlg : DialogForm
    {
        private readonly CheckedListBox lstChannels = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };

        public CIFChannelImportDlg(CIFFile file)
        {
            Buttons = ButtonsType.OkCancel;
            ClientSize = new Size(420, 400);
            Text = HeaderText = "Import CAN channels";
            foreach (CIFFile.CANInputChannel channel in file.CANInput)
            {
                lstChannels.Items.Add(channel, true);
            }
            lstChannels.ItemCheck += (s, e) =>
                SetButtonState(ButtonsType.Ok, lstChannels.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : -1) > 0);
            Controls.Add(lstChannels);
            lstChannels.BringToFront();
        }

        /// <summary>The CAN input channels made from the checked entries of the file.</summary>
        public List<ChannelCan> createCanChannels() =>
            lstChannels.CheckedItems.Cast<CIFFile.CANInputChannel>().Select(c => new ChannelCan(c)).ToList();
    }
}
