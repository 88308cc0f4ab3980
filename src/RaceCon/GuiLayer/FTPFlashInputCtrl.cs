using System;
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
    /// <summary>
    /// Input page of the FTP flash control: the ECU type (fixed by a live device), the program
    /// archive and, for a live device, whether its settings and dataset are kept. Like
    /// FlashInputCtrl, without the RAUC and console choices of the newer flash control.
    /// </summary>
    internal sealed class FTPFlashInputCtrl : InputCtrl
    {
        private readonly ComboBox cbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly FileSelectTextBox tbFilename = new FileSelectTextBox { Dock = DockStyle.Top };
        private readonly CheckBox cbMerge = new CheckBox { Dock = DockStyle.Top, AutoSize = true };
        private readonly CheckBox cbPreserve = new CheckBox { Dock = DockStyle.Top, AutoSize = true, Text = "&Preserve a Dataset" };
        private readonly MSRInfoPanel infoPanel = new MSRInfoPanel { Dock = DockStyle.Fill };
        private readonly ToolTip toolTip = new ToolTip();
        private bool isValid;

        public string IpAddress { get; private set; }

        internal bool MergeCharacteristics => cbMerge.Checked;

        internal bool PreserveDataset => cbPreserve.Checked;

        public string PstFile => tbFilename.Text;

        public string EcuType => selectedType?.Name;

        private ProfetEcu selectedType => cbType.SelectedItem as ProfetEcu;

        public FTPFlashInputCtrl(BoxElement device, DialogForm dlg) : base(device, dlg)
        {
            Padding = new Padding(12);
            // Docking runs from the last control in the collection to the first. On screen the
            // order is therefore type, file, merge, preserve, with the info panel filling the
            // rest.
            Controls.AddRange(new Control[] { infoPanel, cbPreserve, cbMerge, tbFilename, cbType });

            infoPanel.Text = Resources.strFTPFlashInfoText;
            infoPanel.InfoIcon = Resources.messages;
            cbMerge.Text = Resources.strMerge;
            // Both choices start from the saved settings.
            cbMerge.Checked = RcSettings.Default.KeepDeviceSettings;
            cbPreserve.Checked = RcSettings.Default.PreserveDataOnChangeArchive;
            toolTip.SetToolTip(cbMerge, Resources.strTTMerge);
            toolTip.SetToolTip(cbPreserve, Resources.strTTPreserve);
            tbFilename.ButtonClick += btnSelectFile_Click;
            cbType.SelectedIndexChanged += cbType_SelectedIndexChanged;

            var ecus = ProfetFile.Instance.EcuIpAddresses.Select(ProfetEcu.FromEcuIpAddress).OrderBy(x => x.Name).ToArray();
            cbType.Items.AddRange(ecus);

            // Settings and dataset can only be kept on a device of the project.
            cbMerge.Visible = cbPreserve.Visible = isInstanced;
            if (!isInstanced)
            {
                // Setting SelectedItem raises SelectedIndexChanged, which sets IpAddress, checks
                // the archive and saves the type back to LastCFDevice. The fallback is the first
                // ECU, or none when the list is empty.
                cbType.SelectedItem = ecus.FirstOrDefault(x => x.Name == RcSettings.Default.LastCFDevice) ?? ecus.FirstOrDefault();
                return;
            }

            // A live device fixes the type and brings its own address.
            cbType.Enabled = false;
            // FindIndex yields -1 when no ECU type matches the device, which leaves no selection.
            // ECU info then stays disabled.
            cbType.SelectedIndex = cbType.Items.FindIndex<ProfetEcu>(x => x.Type == mDevice.GetType());
            // This must come after SelectedIndex, because the index change handler sets IpAddress
            // from the type. The device's own address overrides it here.
            IpAddress = ((Device)mDevice).IPAddress;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Buttons are updated only once the control sits in a dialog with a handle. Earlier
            // calls would set buttons on a form not yet shown.
            if (Parent != null && IsHandleCreated)
            {
                UpdateDialogButtons();
            }
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isInstanced)
            {
                RcSettings.Default.LastCFDevice = cbType.SelectedItem.ToString();
            }
            IpAddress = selectedType?.IpAddress;
            // Validity depends on the type, so a type change rechecks the current archive.
            CheckArchive(tbFilename.Text);
            UpdateDialogButtons();
        }

        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            // Without a type there is no archive category or last folder to use.
            if (selectedType == null || !ApplicationPaths.IsTempDriveAvailable(this))
            {
                return;
            }

            var openDlg = ApplicationPaths.GetOpenFileDlg();
            openDlg.Title = Resources.strSelectFirmwareArchive;
            openDlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(selectedType.Type);

            // The licence decides which archive types may be chosen.
            var fileExtensions = isInstanced
                ? new PSTVRulesOverrideController(mDevice as Device).FileUsageWithOverride
                : LicenseVerifier.computeAllowedDataFileTypes(PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(selectedType.Type));
            // When neither flag is set, the filter stays as GetOpenFileDlg left it.
            if (fileExtensions.HasFlag(FileExtensions.PST) && fileExtensions.HasFlag(FileExtensions.PSV))
                openDlg.Filter = Resources.strPSTPSVFileFilter;
            else if (fileExtensions.HasFlag(FileExtensions.PST))
                openDlg.Filter = Resources.strPSTFileFilter;
            else if (fileExtensions.HasFlag(FileExtensions.PSV))
                openDlg.Filter = Resources.strPSVFileFilter;
            openDlg.CheckFileExists = true;

            if (openDlg.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // The folder is remembered per ECU type, so the next dialog for that type opens there.
            ApplicationPaths.SetLastConfigFilePath(selectedType.Type, openDlg.FileName);
            CheckArchive(openDlg.FileName);
            UpdateDialogButtons();
        }

        private void CheckArchive(string filename)
        {
            // Reset first, so an empty name, a missing type or any refused result leaves Ok
            // disabled.
            isValid = false;
            if (string.IsNullOrEmpty(filename) || selectedType == null)
            {
                return;
            }

            tbFilename.Text = filename;
            var result = isInstanced
                ? FlashFirmware.CheckArchive(mDevice as Device, filename)
                : FlashFirmware.CheckArchive(selectedType, filename);
            switch (result)
            {
                case FlashFirmware.CheckArchiveResult.Success success:
                    infoPanel.Text = success.Message;
                    infoPanel.InfoIcon = Resources.messages;
                    isValid = true;
                    break;
                case FlashFirmware.CheckArchiveResult.LicensingError licensingError:
                    // A licensing error is shown and logged but does not change the info panel.
                    TaskDialog.MessageBox(licensingError.Message, string.Empty, TaskDialogButtons.OK, SysIcons.Information);
                    RcLogger.Warn(this, licensingError.Message);
                    break;
                case FlashFirmware.CheckArchiveResult.ValidationError validationError:
                    infoPanel.Text = validationError.Message;
                    infoPanel.InfoIcon = Resources.errors;
                    break;
            }
        }

        /// <summary>
        /// Ok starts flashing once a valid archive is chosen; the ECU info needs a type, and the
        /// readout of the applications is offered for multi-application types.
        /// </summary>
        internal void UpdateDialogButtons()
        {
            // ECU info is always offered but is enabled only once a type is chosen. Cancel is
            // always enabled.
            var buttons = DialogForm.ButtonsType.Ok | DialogForm.ButtonsType.Cancel | DialogForm.ButtonsType.ECUInfo;
            if (selectedType?.MultiApp ?? false)
            {
                buttons |= DialogForm.ButtonsType.ReadoutECU;
            }

            mDlg.Buttons = buttons;
            mDlg.SetButtonState(DialogForm.ButtonsType.Cancel, true);
            mDlg.SetButtonState(DialogForm.ButtonsType.Ok, isValid);
            mDlg.SetButtonState(DialogForm.ButtonsType.ECUInfo, selectedType != null);
        }
    }
}
