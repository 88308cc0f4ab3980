/*
 * Options page for device communication: the constructor copies values from RcSettings.Default
 * into the designer's controls, and IOptionView.apply writes them back. The preserve-dataset box
 * is enabled only while force-upload is checked, kept in step at load and by the CheckedChanged
 * handler. Switching clock sync to Always on apply also syncs all connected devices at once.
 */
using System.Windows.Forms;
using RaceCon.Licensing;
using RaceCon.Common;
using RaceCon.Model.Devices;

using ECUGui = global::App.Properties.Resources;

namespace RaceCon.GuiLayer
{
    internal sealed partial class OptionCommunications : UserControl, IOptionView
    {
        #region constructor

        public OptionCommunications()
        {
            // Must run first: the controls and their Minimum/Maximum ranges (for example 1–3
            // polls, 1–255 TTL, 10–360 s failsafe) only exist afterwards, and a stored value
            // outside a standard NumericUpDown range throws here.
            this.InitializeComponent();

            this.nudCCPStatusPoll.Value = RcSettings.Default.StatusRetryCount;

            this.nudPingTTL.Value = RcSettings.Default.PingTTL;
            this.cbForceECUUpload.Checked = RcSettings.Default.AutoUploadDeviceData;
            // The checkbox keeps its stored state but is locked whenever the license property is
            // true.
            this.cbForceECUUpload.Enabled = !LicenseVerifier.LicenseProperties.AutoUploadFromECU;
            this.cbPreserveDataset.Checked = RcSettings.Default.PreserveDatasets;
            // Needed even with the handler: if Checked stays false, CheckedChanged never fires.
            this.cbPreserveDataset.Enabled = this.cbForceECUUpload.Checked;
            this.nudFailsafeTimeout.Value = RcSettings.Default.FailsafeDetectionTimeout;

            this.nudUdpTimeout.Value = RcSettings.Default.XCPonUDPTimeoutOffset;

            // The combo holds description strings, not enum values, so reading the selection back
            // at 455 goes through EnumDesc as well.
            this.cmbClockSync.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(ClockSyncMode)));
            this.cmbClockSync.SelectedItem = EnumDesc.GetDescription(RcSettings.Default.ClockSyncMode);

            this.pnlInfo.InfoIcon = ECUGui.info;
            this.pnlInfo.Text = ECUGui.strPollingInfo;

            this.toolTip.SetToolTip(this.nudPingTTL, ECUGui.strTTPingTTLDesc);
            this.toolTip.SetToolTip(this.nudCCPStatusPoll, ECUGui.strTTCCPStatusPoll);
            this.toolTip.SetToolTip(this.cbForceECUUpload, ECUGui.strTTForceECUUpload);
            this.toolTip.SetToolTip(this.cbPreserveDataset, ECUGui.strTTPreserveDataset);
            this.toolTip.SetToolTip(this.nudFailsafeTimeout, ECUGui.strTTFailsafeDetectionTimeout);
            this.toolTip.SetToolTip(this.nudUdpTimeout, ECUGui.strTTXCPonUDPTimeout);
            this.toolTip.SetToolTip(this.cmbClockSync, ECUGui.strTTClkSync);
        }

        #endregion

        #region IOptionView Members

        bool IOptionView.canApply()
        {
            return true;
        }

        OptionRequirement IOptionView.apply()
        {
            RcSettings.Default.AutoUploadDeviceData = this.cbForceECUUpload.Checked;
            RcSettings.Default.PingTTL = (short)this.nudPingTTL.Value;
            RcSettings.Default.StatusRetryCount = (int)this.nudCCPStatusPoll.Value;
            RcSettings.Default.PreserveDatasets = this.cbPreserveDataset.Checked;
            RcSettings.Default.FailsafeDetectionTimeout = this.nudFailsafeTimeout.Value;

            RcSettings.Default.XCPonUDPTimeoutOffset = this.nudUdpTimeout.Value;

            // Read before the overwrite below so the change test can compare old and new modes.
            ClockSyncMode oldSyncMode = RcSettings.Default.ClockSyncMode;
            ClockSyncMode newSyncMode = EnumDesc.GetValue<ClockSyncMode>((string)this.cmbClockSync.SelectedItem);

            RcSettings.Default.ClockSyncMode = newSyncMode;

            // clock was just enabled
            if (newSyncMode == ClockSyncMode.Always && oldSyncMode != newSyncMode)
            {
                // Runs only on a change into Always; applying again while already Always does
                // nothing.
                DeviceClockSyncService.SyncAllConnectedDevices();
            }

            return OptionRequirement.None;
        }

        #endregion

        private void cbForceECUUpload_CheckedChanged(object sender, System.EventArgs e)
        {
            this.cbPreserveDataset.Enabled = this.cbForceECUUpload.Checked;
        }
    }
}
