/*
 * Shows one Device's settings in the sheet's controls and turns user edits into CmdValueChanged
 * commands added to CmdStack. Initialize must run first: it stores the device, fixes which
 * type-specific rows are visible, fills the controls through updateControls and then hooks the
 * measuring-media handler. updateControls can be called again to refresh contents and enabled
 * state; while it runs, mInitialized is false, so the selection handlers ignore its own
 * programmatic changes. The IP/port and workpage edits ask a yes/no question first, and each
 * handler adds a command only for a value that differs from the device's.
 */
using StrRes = App.Properties.Resources;
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using RaceCon.Model;
using RaceCon.Common;
using System.Collections.Generic;
using RaceCon.Model.Devices;
using RaceCon.Model.Vehicles;
using GardeVik;
using System.IO;

namespace RaceCon.GuiLayer
{
    internal sealed partial class SettingSheetDeviceCtrl : UserControl
    {
        /// <summary>
        /// Stays null until Initialize sets it; updateControls and every handler dereference it, so
        /// none of them may run before Initialize.
        /// </summary>
        private Device mDevice = null;
        /// <summary>
        /// False while updateControls assigns SelectedItem values, so the
        /// SelectedIndexChanged-based handlers do not treat those assignments as user edits.
        /// </summary>
        private bool mInitialized = false;
        /// <summary>
        /// Re-entrancy guard for the workpage handler: resetting the combo box inside that handler
        /// raises SelectedIndexChanged again, and this flag makes the nested call return at once.
        /// </summary>
        private bool mIsSelectionHandled = true;

        public SettingSheetDeviceCtrl()
        {
            this.InitializeComponent();

            // Setup controls
            nudPort.Maximum = 65535;
            // 65535 is the largest ushort, so the (ushort) cast of nudPort.Value in
            // tbxIPAddress_Validated cannot overflow past the top of the range.
            this.toolTip.SetToolTip(tbxIPAddress, StrRes.strSettingsSheetEnterNewIpAddress);

            // Set corporate colors
            this.BackColor = IxdalinColors.getBrightBackgroundColor();
            this.nfoPnlDcpFile.InfoIcon = StrRes.info;
            this.nfoPnlDcpFile.ShowInfoIcon = true;
        }

        #region Internal methods

        /// <summary>
        /// Refreshes contents and enabled state from mDevice; row visibility set in Initialize is
        /// left alone except for the IP address and location rows.
        /// </summary>
        internal void updateControls()
        {
            this.mInitialized = false;

            // When the device's data is not visible, every editable control is disabled and its
            // text and list items are cleared in the else branch.
            bool isDataVisible = this.mDevice.isDataVisible(true);
            this.cmbWorkpageAddressCalc.Enabled = isDataVisible;
            this.cmbCurrMeasuringMedia.Enabled = isDataVisible;
            this.tbxSeedFile.Enabled = isDataVisible;
            this.btnSeedFile.Enabled = isDataVisible;
            this.tbxIPAddress.Enabled = isDataVisible;
            this.tbxConnectionState.Enabled = isDataVisible;
            this.tbxFreeConfigSpace.Enabled = isDataVisible;
            this.tbxEpromIdentifier.Enabled = isDataVisible;
            this.tbxProgramArchive.Enabled = isDataVisible;
            this.cmbLocation.Enabled = isDataVisible;

            if (isDataVisible)
            {
                if (!String.IsNullOrEmpty(this.mDevice.IPAddress))
                {
                    // An address can only be typed in for devices that are not discoverable; a
                    // device with an empty IPAddress hides the whole row.
                    this.tbxIPAddress.Enabled = this.lblIPAddress.Enabled = !this.mDevice.IsDiscoverable;
                    this.tbxIPAddress.Visible = this.lblIPAddress.Visible = true;
                }
                else
                {
                    this.tbxIPAddress.Visible = this.lblIPAddress.Visible = false;
                }

                this.tbxSeedFile.Text = this.mDevice.SeedFile;
                // Moves the caret to the end so a long path shows its file name rather than its
                // start.
                this.tbxSeedFile.SelectionStart = this.tbxSeedFile.TextLength;
                // The lists are filled only when empty; the else branch clears them, so they are
                // rebuilt the next time data becomes visible.
                if (this.cmbWorkpageAddressCalc.Items.Count == 0)
                {
                    this.cmbWorkpageAddressCalc.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(A2LAddressCalcType)));
                }
                this.cmbWorkpageAddressCalc.SelectedItem = this.mDevice.CCPAddressCalcType.GetDescription();
                if (this.cmbCurrMeasuringMedia.Items.Count == 0)
                {
                    this.cmbCurrMeasuringMedia.Items.Add(StrRes.strMediaNone);
                    // Entry 0 is the "none" string, followed by one entry per device
                    // configuration, so CurrentMeasuringMediaStr must match one of these strings
                    // to be selected.
                    this.cmbCurrMeasuringMedia.Items.AddRange(this.mDevice.A2LDataProvider.DeviceConfigurations.Select(x => x.ToString()).ToArray());
                }
                this.cmbCurrMeasuringMedia.SelectedItem = this.mDevice.CurrentMeasuringMediaStr;
                this.tbxConnectionState.Text = this.mDevice.ConnectionState.GetDescription();
                this.tbxEpromIdentifier.Text = this.mDevice.EPK;
                this.tbxIPAddress.Text = this.mDevice.IPAddress;

                SimDevice simDevice = this.mDevice as SimDevice;
                if (simDevice != null)
                {
                    this.nudPort.Value = simDevice.Port;
                }

                EcuArchiveBased ecuArchiveDevice = this.mDevice as EcuArchiveBased;
                this.tbxProgramArchive.Text = ecuArchiveDevice != null ? ecuArchiveDevice.ProgramArchive : String.Empty;

                Platform platform = this.mDevice as Platform;
                if (platform != null)
                {
                    this.tbxFreeConfigSpace.Text = platform.SensorConfigurationPercentFillSize;
                }

                bool isDiscoverable = this.mDevice.IsDiscoverable;
                this.lblLocation.Visible = this.cmbLocation.Visible = this.cmbLocation.Enabled = isDiscoverable;

                if (isDiscoverable)
                {
                    // BeginUpdate/EndUpdate keep the list from redrawing while it is cleared and
                    // refilled on every call.
                    this.cmbLocation.BeginUpdate();
                    this.cmbLocation.Items.Clear();

                    IDictionary<int, string> result = this.mDevice.getParent<Vehicle>().GetAvailableDiscoverLocations(this.mDevice, this.mDevice.ECU);

                    this.cmbLocation.Items.AddRange(result.Values.ToArray());

                    String enabledDescription;
                    // The dictionary is keyed by the device's MsiType as an int; if the current
                    // type has no key, the combo box is left with no selection.
                    if (result.TryGetValue((int)this.mDevice.MsiType, out enabledDescription))
                    {
                        this.cmbLocation.SelectedItem = enabledDescription;
                    }

                    this.cmbLocation.EndUpdate();
                }
            }
            else
            {
                this.tbxSeedFile.SelectionStart = 0;
                this.tbxSeedFile.Text = String.Empty;
                this.tbxIPAddress.Text = String.Empty;
                this.tbxConnectionState.Text = String.Empty;
                this.tbxEpromIdentifier.Text = String.Empty;
                this.tbxProgramArchive.Text = String.Empty;
                this.cmbWorkpageAddressCalc.Items.Clear();
                this.cmbCurrMeasuringMedia.Items.Clear();
                this.cmbLocation.Items.Clear();

                if (this.mDevice is Platform)
                {
                    this.tbxFreeConfigSpace.Text = String.Empty;
                }
            }

            this.mInitialized = true;
        }

        /// <summary>
        /// Must be called before the control is used; the device type chosen here decides which
        /// rows are shown: port for SimDevice, seed file otherwise, free space for Platform, the
        /// DCP folder rows for a PlatformLogger that supports DCP storage, and the program archive
        /// for EcuArchiveBased.
        /// </summary>
        internal void Initialize(Device device)
        {
            this.mDevice = device;

            Boolean isSimDevice = this.mDevice is SimDevice;
            this.lblPort.Visible = this.nudPort.Visible = isSimDevice;
            this.lblSeedFile.Visible = this.tbxSeedFile.Visible = this.btnSeedFile.Visible = !isSimDevice;

            if (this.mDevice is Platform)
            {
                this.tbxFreeConfigSpace.Visible = this.lblFreeConfigSpace.Visible = true;
            }

            if ((this.mDevice as PlatformLogger)?.SupportsDcpFileStorage == true)
            {
                this.lblDcpFileLocation.Visible = this.txtDcpFileLocation.Visible = this.btnDcpFileLocation.Visible = this.nfoPnlDcpFile.Visible = true;

                this.txtDcpFileLocation.Text = RcSettings.Default.DefaultDcpFileLocation;
            }

            this.tbxProgramArchive.Visible = this.lblProgramArchive.Visible = this.mDevice is EcuArchiveBased;

            // mDevice has to be stored before this call, since updateControls reads it throughout.
            this.updateControls();

            // SelectionChangeCommitted fires only for selections made by the user, so the
            // SelectedItem assignment in updateControls does not add a command.
            this.cmbCurrMeasuringMedia.SelectionChangeCommitted += this.cmbCurrMeasuringMedia_SelectedIndexChanged;

            this.mInitialized = true;
        }

        #endregion Internal methods

        #region Event handler: UI controls

        /// <summary>
        /// Return runs the same steps as leaving the field, for both the IP box and the port box,
        /// which share this handler.
        /// </summary>
        private void tbxIPAddress_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Validating never reads its CancelEventArgs, so passing null is acceptable here.
                this.tbxIPAddress_Validating(sender, null);
                this.tbxIPAddress_Validated(sender, null);
            }
        }

        private void tbxIPAddress_Validating(object sender, CancelEventArgs e)
        {
            System.Net.IPAddress address;
            if (System.Net.IPAddress.TryParse(this.tbxIPAddress.Text, out address))
            {
                if (address.GetAddressBytes()?.Length == 4)
                {
                    this.tbxIPAddress.Text = address.ToString();
                    return;
                }
            }

            // Any text that is not a valid IPv4 address is replaced by the device's current
            // address, so no command is built from invalid input.
            this.tbxIPAddress.Text = this.mDevice.IPAddress;
        }

        /// <summary>
        /// Also runs when the port box is validated; it compares both the address and, for a
        /// SimDevice, the port against the device before asking.
        /// </summary>
        private void tbxIPAddress_Validated(object sender, EventArgs e)
        {
            SimDevice simDevice = this.mDevice as SimDevice;
            if (this.tbxIPAddress.Text != this.mDevice.IPAddress ||
                simDevice != null && this.nudPort.Value != simDevice.Port)
            {
                if (DialogResult.No == TaskDialog.MessageBox(this, Application.ProductName, StrRes.strSetIpAddressHeader, StrRes.strSetIpAddressContent, TaskDialogButtons.YesNo))
                {
                    // Answering No restores both fields from the device, so the sheet again shows
                    // the stored values.
                    this.tbxIPAddress.Text = this.mDevice.IPAddress;
                    if (simDevice != null)
                    {
                        this.nudPort.Value = simDevice.Port;
                    }
                }
                else
                {
                    if (this.tbxIPAddress.Text != this.mDevice.IPAddress)
                    {
                        // Address and port get separate commands, and each is added only if that
                        // particular value changed.
                        CmdStack.add(new CmdValueChanged(this.mDevice, "IPAddress", this.mDevice.IPAddress, this.tbxIPAddress.Text, null));
                    }

                    if (simDevice != null && this.nudPort.Value != simDevice.Port)
                    {
                        CmdStack.add(new CmdValueChanged(simDevice, "Port", simDevice.Port, (ushort)this.nudPort.Value, null));
                    }
                }
            }
        }

        private void btnSeedFile_Click(object sender, EventArgs e)
        {
            this.mDevice.queryAndGetSeed();
        }

        private void btnDcpFileLocation_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = StrRes.strSelectPathForDcpFiles;
                fbd.RootFolder = Environment.SpecialFolder.Desktop;
                fbd.ShowNewFolderButton = true;
                // The dialog starts at the current folder only if it still exists; otherwise it
                // opens at the Desktop root.
                if (Directory.Exists(this.txtDcpFileLocation.Text))
                {
                    fbd.SelectedPath = this.txtDcpFileLocation.Text;
                }

                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    // Cancelling leaves both the setting and the text box unchanged.
                    RcSettings.Default.DefaultDcpFileLocation = fbd.SelectedPath;
                    this.txtDcpFileLocation.Text = RcSettings.Default.DefaultDcpFileLocation;
                }
            }
        }

        private void cmbWorkpageAddressCalc_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.mInitialized || !this.mIsSelectionHandled)
            {
                return;
            }

            // Cleared before the dialog, so the SelectedItem reset in the No branch re-enters this
            // handler without asking a second time.
            this.mIsSelectionHandled = false;
            DialogResult yn = TaskDialog.MessageBox(this, Application.ProductName, StrRes.strSetWpAddressCalcHeader, StrRes.strSetWpAddressCalcContent, TaskDialogButtons.YesNo);
            if (yn == DialogResult.Yes)
            {
                // The selected description is mapped back to its enum value, and a command is
                // added only if that value differs from the device's.
                var value = EnumDesc.GetValue<A2LAddressCalcType>((String)this.cmbWorkpageAddressCalc.SelectedItem);
                if (value != this.mDevice.CCPAddressCalcType)
                {
                    CmdStack.add(new CmdValueChanged(this.mDevice, "CCPAddressCalcType", this.mDevice.CCPAddressCalcType, value, null));
                }
            }
            else
            {
                // Reset value of combox box
                this.cmbWorkpageAddressCalc.SelectedItem = this.mDevice.CCPAddressCalcType.GetDescription();
            }

            this.mIsSelectionHandled = true;
        }

        private void cmbCurrMeasuringMedia_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.mInitialized)
            {
                return;
            }

            try
            {
                // The string comparison decides whether anything changed; reselecting the current
                // entry adds no command.
                String selItem = this.cmbCurrMeasuringMedia.SelectedItem.ToString();
                if (selItem != this.mDevice.CurrentMeasuringMediaStr)
                {
                    this.Cursor = Cursors.WaitCursor;

                    CmdStack.add(new CmdValueChanged(this.mDevice, "CurrentMeasuringMediaStr", this.mDevice.CurrentMeasuringMediaStr, selItem, null));
                }
            }
            finally
            {
                // Runs even if adding the command throws, so the wait cursor never stays on.
                this.Cursor = Cursors.Default;
            }
        }

        private void cmbLocation_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var msiType = BuildDevicePid(this.mDevice.ECU, (String)cmbLocation.SelectedItem);

            // Choosing the entry that already applies returns without adding a command.
            if (msiType == this.mDevice.MsiType)
            {
                return;
            }

            // The last argument is the formatted message that includes the device name.
            CmdValueChanged cmd = new CmdValueChanged(this.mDevice, "MsiType", this.mDevice.MsiType, msiType, string.Format(StrRes.strLocationChanged, this.mDevice.Name));

            CmdStack.add(cmd);
        }

        /// <summary>
        /// Maps a location list entry to a DevicePids value: any entry other than the default
        /// string is read as an enum description, and the default entry falls back to the ECU's own
        /// PID.
        /// </summary>
        internal static DevicePids BuildDevicePid(MS6DeviceDescription.ECU ecu, String msiType)
        {
            if (msiType != StrRes.strDefault)
            {
                return EnumDesc.GetValue<DevicePids>(msiType);
            }

            return (DevicePids)ecu.PID;
        }
        #endregion Event handler: UI controls
    }
}
