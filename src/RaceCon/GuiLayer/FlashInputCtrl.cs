/*
 * Lets the user pick an ECU type and a program archive to flash, checks the archive and decides
 * which buttons the host dialog shows and enables. The constructor fills the type list and runs in
 * one of two modes. For a concrete Device, the type is locked to that device. Otherwise the user
 * chooses the type, and the choice is saved in settings. Changing the type and picking a file both
 * end in CheckArchive, which sets isValid, and then in UpdateDialogButtons. The FlashCtrl flags
 * RaucFlash and ShowConsoleOutputWhenFlashing are written by the type-change handler and read by
 * the file dialog, the check and the button update.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using App.Properties;

using GardeVik;

using RaceCon.Common;
using static RaceCon.Common.PROFET;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.Licensing;
using RaceCon.Model;
using RaceCon.Model.Devices;

namespace RaceCon.GuiLayer
{
    internal sealed partial class FlashInputCtrl : InputCtrl
    {
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Bezeichnerstruktur übernommen, da Rückgabewert eigentlich nicht public verfügbar gemacht werden müsste.")]
        public string IpAddress { get; internal set; }

        /// <summary>
        /// Null when nothing is selected or the item is not a ProfetEcu.
        /// </summary>
        private ProfetEcu selectedType => this.cbType.SelectedItem as ProfetEcu;

        internal bool MergeCharacteristics => this.cbMerge.Checked;

        internal bool PreserveDataset => this.cbPreserve.Checked;

        [SuppressMessage("Style", "IDE1006:Naming Styles")]
        public string PstFile => this.tbFilename.Text;

        public string EcuType => this.selectedType?.Name;

        public FlashInputCtrl(BoxElement device, DialogForm dlg, FlashCtrl flashCtrl) : base(device, dlg)
        {
            this.InitializeComponent();
            // FlashCtrl must be set before any selection is made below, because selecting a type
            // raises cbType_SelectedIndexChanged, which reads and writes FlashCtrl.
            this.FlashCtrl = flashCtrl;

            this.infoPanel.Text = Resources.strFTPFlashInfoText;
            this.infoPanel.InfoIcon = Resources.messages;
            this.toolTip.SetToolTip(this.cbMerge, Resources.strTTMerge);
            this.toolTip.SetToolTip(this.cbPreserve, Resources.strTTPreserve);

            // Builds one ProfetEcu per known ECU IP address, sorted by name, so the combo list is
            // alphabetical.
            var ipAddresses = ProfetFile.Instance.EcuIpAddresses.Select(ProfetEcu.FromEcuIpAddress).OrderBy(x => x.Name).ToArray();
            this.cbType.Items.AddRange(ipAddresses);

            if (!this.isInstanced)
            {
                this.cbMerge.Visible = this.cbPreserve.Visible = false;
                this.cbMerge.Checked = RcSettings.Default.KeepDeviceSettings;
                // Restores the last chosen type by name and falls back to the first entry; First()
                // throws if the address list is empty. Setting the selection runs the change
                // handler, which sets the FlashCtrl flags and the initial buttons.
                this.cbType.SelectedItem = ipAddresses.FirstOrDefault(x => x.Name == RcSettings.Default.LastCFDevice) ?? ipAddresses.First();
                return;
            }

            // For a concrete device, the ECU type is fixed and cannot be changed, and the location
            // picker is hidden.
            this.lblType.Enabled = this.cbType.Enabled = this.lblLocation.Visible = this.btnLocation.Visible = false;

            this.cbMerge.Visible = true;
            this.cbMerge.Checked = RcSettings.Default.KeepDeviceSettings;
            this.cbPreserve.Visible = true;
            // MS5x and PBX90OEM devices get the merge caption and the saved preserve choice. A
            // Platform gets the merge caption, but preserve is hidden and disabled. Other device
            // types keep the designer state.
            switch (this.mDevice)
            {
                case DeviceMS5x _:
                case DevicePBX90OEM _:
                    this.cbMerge.Text = Resources.strMerge;
                    this.cbPreserve.Checked = RcSettings.Default.PreserveDataOnChangeArchive;
                    break;
                case Platform _:
                    this.cbMerge.Text = Resources.strMerge;
                    this.cbPreserve.Visible = this.cbPreserve.Enabled = false;
                    break;
            }

            this.infoPanel.Text = Resources.strPleaseSelectProgramArchive;
            this.infoPanel.InfoIcon = Resources.messages;

            // Selects the entry whose Type matches the device's runtime class, which runs the
            // change handler.
            this.cbType.SelectedIndex = this.cbType.Items.FindIndex<ProfetEcu>(x => x.Type == this.mDevice.GetType());
            // Must come after the selection above, because the handler sets IpAddress from the ECU
            // type; the device's own address has to win.
            this.IpAddress = ((Device) this.mDevice).IPAddress;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Updates the buttons only once the control is hosted and has a handle, since the
            // buttons belong to the host dialog.
            if (this.Parent != null && this.IsHandleCreated)
            {
                this.UpdateDialogButtons();
            }
        }

        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Designer")]
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            // Stops silently when the temp drive is unavailable.
            if (!ApplicationPaths.IsTempDriveAvailable(this))
            {
                return;
            }

            var openDlg = ApplicationPaths.GetOpenFileDlg();

            openDlg.Title = string.Format(Resources.strSelectFirmwareArchive);
            // The start folder is remembered per device type and written back after a successful
            // pick.
            openDlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(this.selectedType.Type);

            // RAUC images bypass the PST/PSV licensing rules entirely.
            if (this.FlashCtrl.RaucFlash)
            {
                openDlg.Filter = "RAUC files (*.raucb)|*.raucb|All Files (*.*)|*.*";
            }
            // Filter per license freischalten
            else if (this.isInstanced)
            {
                // A concrete device takes its allowed extensions from override rules tied to that
                // device. The branch below derives them from the licence for the device type's
                // archive category. If neither PST nor PSV is allowed, the filter stays as
                // GetOpenFileDlg set it.
                var overrideController = new PSTVRulesOverrideController(this.mDevice as Device);
                var fileExtensions = overrideController.FileUsageWithOverride;

                if (fileExtensions.HasFlag(FileExtensions.PST) && fileExtensions.HasFlag(FileExtensions.PSV))
                {
                    openDlg.Filter = Resources.strPSTPSVFileFilter;
                }
                else if (fileExtensions.HasFlag(FileExtensions.PST))
                {
                    openDlg.Filter = Resources.strPSTFileFilter;
                }
                else if (fileExtensions.HasFlag(FileExtensions.PSV))
                {
                    openDlg.Filter = Resources.strPSVFileFilter;
                }
            }
            else
            {
                FileTypeCategory programArchiveCategory = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(this.selectedType.Type);
                var fileExtensions = LicenseVerifier.computeAllowedDataFileTypes(programArchiveCategory);
                if (fileExtensions.HasFlag(FileExtensions.PST) && fileExtensions.HasFlag(FileExtensions.PSV))
                {
                    openDlg.Filter = Resources.strPSTPSVFileFilter;
                }
                else if (fileExtensions.HasFlag(FileExtensions.PST))
                {
                    openDlg.Filter = Resources.strPSTFileFilter;
                }
                else if (fileExtensions.HasFlag(FileExtensions.PSV))
                {
                    openDlg.Filter = Resources.strPSVFileFilter;
                }
            }
            openDlg.CheckFileExists = true;

            if (openDlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            ApplicationPaths.SetLastConfigFilePath(this.selectedType.Type, openDlg.FileName);

            // CheckArchive also writes the chosen name into the text box.
            this.CheckArchive(openDlg.FileName);
            this.UpdateDialogButtons();
        }

        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Designer")]
        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.isInstanced)
            {
                // Only the free-choice mode persists the type and switches the flash mode. A
                // locked device leaves the FlashCtrl flags as they were.
                RcSettings.Default.LastCFDevice = this.cbType.SelectedItem.ToString();

                if (this.cbType.SelectedItem is ProfetEcu profetEcu)
                {
                    this.FlashCtrl.ShowConsoleOutputWhenFlashing = profetEcu.UseSsh;
                    this.FlashCtrl.RaucFlash = profetEcu.Type == typeof(RaucFlashDevice);
                }
                else
                {
                    this.FlashCtrl.ShowConsoleOutputWhenFlashing = false;
                    this.FlashCtrl.RaucFlash = false;
                }
            }

            this.btnLocation.Text = this.selectedType.GetDefaultLocationStr() + Resources.str3Dots;
            // Location discovery is offered only for types that support it.
            this.lblLocation.Enabled = this.btnLocation.Enabled = this.selectedType.Discover;

            this.IpAddress = this.selectedType.IpAddress;

            // Checks the current file again, because whether an archive is valid depends on the
            // ECU type.
            this.CheckArchive(this.tbFilename.Text);
            this.UpdateDialogButtons();
        }

        private void CheckArchive(string filename)
        {
            // Cleared first, so every early exit leaves the Flash button disabled.
            this.isValid = false;
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            // The name stays visible even if the check below rejects it.
            this.tbFilename.Text = filename;

            if (this.FlashCtrl.RaucFlash)
            {
                // RAUC files are accepted without checking their content.
                this.infoPanel.Text = "RAUC file selected";
                this.infoPanel.InfoIcon = Resources.messages;
                this.isValid = true;
            }
            else
            {
                FlashFirmware.CheckArchiveResult result = this.isInstanced
                    ? FlashFirmware.CheckArchive(this.mDevice as Device, filename)
                    : FlashFirmware.CheckArchive(this.selectedType, filename);

                switch (result)
                {
                    case FlashFirmware.CheckArchiveResult.Success success:
                        this.infoPanel.Text = success.Message;
                        this.infoPanel.InfoIcon = Resources.messages;
                        this.isValid = true;
                        break;
                    // A licensing error shows a message box and a log entry, leaves the info panel
                    // unchanged and keeps isValid false.
                    case FlashFirmware.CheckArchiveResult.LicensingError licensingError:
                        TaskDialog.MessageBox(licensingError.Message, string.Empty, TaskDialogButtons.OK, SysIcons.Information);
                        RcLogger.Warn(this, licensingError.Message);
                        return;
                    // A validation error shows its message with the error icon, and Flash stays
                    // disabled.
                    case FlashFirmware.CheckArchiveResult.ValidationError validationError:
                        // Nachricht
                        this.infoPanel.Text = validationError.Message;
                        // Bild
                        this.infoPanel.InfoIcon = Resources.errors;
                        break;
                    default:
                        break;
                }
            }
        }

        internal void UpdateDialogButtons()
        {
            // Flash, Cancel and ECUIdent are always present. Platform is added for multi-app
            // types, and Autostart when console output is shown.
            DialogForm.ButtonsType buttons = DialogForm.ButtonsType.Flash | DialogForm.ButtonsType.Cancel | DialogForm.ButtonsType.ECUIdent;
            if (this.selectedType?.MultiApp ?? false)
            {
                buttons |= DialogForm.ButtonsType.Platform;
            }

            if (this.FlashCtrl.ShowConsoleOutputWhenFlashing)
            {
                buttons |= DialogForm.ButtonsType.Autostart;
            }

            this.mDlg.Buttons = buttons;
            this.mDlg.SetButtonState(DialogForm.ButtonsType.Cancel, true);
            // Flash is enabled only after CheckArchive has accepted the current file.
            this.mDlg.SetButtonState(DialogForm.ButtonsType.Flash, this.isValid);
            this.mDlg.SetButtonText(DialogForm.ButtonsType.ECUIdent, Resources.strECUIdent);
            this.mDlg.SetButtonState(DialogForm.ButtonsType.ECUIdent, this.selectedType != null);

            Button platform = this.mDlg.getButton(DialogForm.ButtonsType.Platform);
            // The Platform button exists only when it was included in the button set above. It is
            // relabelled as a remove-apps action.
            if (platform != null)
            {
                platform.Enabled = true;
                platform.Text = Resources.strRemoveApps;
            }

            if (this.FlashCtrl.ShowConsoleOutputWhenFlashing)
            {
                this.mDlg.SetButtonState(DialogForm.ButtonsType.Autostart, true);
                // Autostart is enabled but kept hidden.
                this.mDlg.SetButtonVisibility(DialogForm.ButtonsType.Autostart, false);
            }
        }

        [SuppressMessage("Style", "IDE1006:Benennungsstile", Justification = "Designer")]
        private void btnLocation_Click(object sender, EventArgs e)
        {
            // The overview dialog is given the type name. The address and caption change only on
            // OK with a device selected; otherwise the previous location stays.
            using (var dlg = new PlatformSensorBoxOverviewDlg(this.selectedType.Name))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                var selectedDevice = dlg.SelectedDevice;
                if (selectedDevice != null)
                {
                    this.IpAddress = selectedDevice.Location.IPAddress;
                    this.btnLocation.Text = selectedDevice.Location.Name + Resources.str3Dots;
                }
            }
        }

        /// <summary>
        /// Written only by CheckArchive and read by UpdateDialogButtons.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Shared with the flashing logic. This control writes its RaucFlash and console-output
        /// flags.
        /// </summary>
        private readonly FlashCtrl FlashCtrl;
    }
}
