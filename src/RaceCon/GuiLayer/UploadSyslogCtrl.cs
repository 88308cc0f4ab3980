/*
 * Runs the syslog upload from a device inside a DialogForm. On creation it lists the
 * syslog-capable devices, restores the last device, folder and zip choice, and locks the chooser
 * when SetDeviceExternally supplied a device beforehand. OK packs the inputs into an array for a
 * BackgroundWorker, which calls UploadSyslog.RunUpload with cancellation and progress callbacks.
 * The completion handler re-enables the UI and reports any error. The fields selectedDevice,
 * selectedEcu and ipAddressOverride together decide which IP address is used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GardeVik;

using RaceCon.Common;
using static RaceCon.Common.PROFET;
using RaceCon.Core;
using RaceCon.DeviceLayer;
using static RaceCon.DeviceLayer.UploadSyslog;
using RaceCon.Model.Devices;
using App.Properties;
using RaceCon.Core.RemoteFileConfiguration;

namespace RaceCon.GuiLayer
{
    public sealed partial class UploadSyslogCtrl : UserControl, IDialogFormSubCtrl
    {
        /// <summary>
        /// An IP address picked through the device overview dialog. Each change of the combo box
        /// selection resets it to null.
        /// </summary>
        private string ipAddressOverride;
        /// <summary>
        /// Mirrors the combo box's selected item and is set in cmbDatalogger_SelectedIndexChanged.
        /// </summary>
        private ProfetEcu selectedDevice;
        /// <summary>
        /// Set only by SetDeviceExternally. When it is non-null, its IP address outranks the combo
        /// device, the last-device setting is not saved, and the chooser is not re-enabled after an
        /// upload.
        /// </summary>
        private Device selectedEcu;

        public UploadSyslogCtrl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looked up on every read, so it can be used from handlers that run after the control is
        /// placed in its dialog.
        /// </summary>
        private DialogForm DlgForm => this.getParent<DialogForm>();

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (DesignMode)
            {
                return;
            }

            // The warning panel starts hidden. The selection handler shows it for devices that ask
            // for the warning.
            infoPanel.Text = Resources.strSyslogWarningMessage;
            infoPanel.InfoIcon = Resources.messages;
            infoPanel.Visible = false;

            var devices = ProfetFile.Instance.EcuIpAddresses
                .Select(ProfetEcu.FromEcuIpAddress).Where(x => x.SyslogUpload)
                .OrderBy(x => x.Name).ToArray();

            // Assigning the selection below raises cmbDatalogger_SelectedIndexChanged, which fills
            // selectedDevice, the location button and the visible controls.
            cmbDatalogger.Items.AddRange(devices);
            // If the last used device name is not in the list, the first entry is taken; when no
            // device supports syslog upload, nothing is chosen.
            cmbDatalogger.SelectedItem = devices.FirstOrDefault(x => x.Name == RcSettings.Default.LastCFDevice) ??
                                         devices.FirstOrDefault();

            // A device passed in from outside overrides the saved selection, and the chooser is
            // locked when its type is found in the list.
            if (selectedEcu != null)
            {
                // Matching is by runtime type. When nothing matches, the index is -1, the
                // selection is cleared and the chooser stays enabled.
                cmbDatalogger.SelectedIndex = Array.FindIndex(devices, x => x.Type == selectedEcu.GetType());
                if (cmbDatalogger.SelectedIndex >= 0)
                {
                    lblLocation.Enabled = btnSelectDevice.Enabled = cmbDatalogger.Enabled = false;
                    lblLocation.Visible = false;
                    btnSelectDevice.Visible = false;
                }
            }

            tbLocalPath.Text = ApplicationPaths.AppLastSyslogPath;
            chbCreateZipFile.Checked = RcSettings.Default.UploadSyslogZip;
        }

        /// <summary>
        /// A cancelled dialog leaves both the text box and the stored last path unchanged.
        /// </summary>
        private void BtnSelectFolderClick(object sender, EventArgs e)
        {
            var folderBrowserDialog = ApplicationPaths.GetFolderBrowsDialog();
            folderBrowserDialog.Description = Resources.strSLUpBrowse;
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            folderBrowserDialog.SelectedPath = ApplicationPaths.AppLastSyslogPath;
            if (DialogResult.OK == folderBrowserDialog.ShowDialog(this))
            {
                tbLocalPath.Text = folderBrowserDialog.SelectedPath;
                ApplicationPaths.AppLastSyslogPath = folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Closing is refused while the worker is busy. The zip choice is saved only when the close
        /// goes ahead.
        /// </summary>
        public void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = bgwUpload.IsBusy;

            if (e.Cancel) return;

            RcSettings.Default.UploadSyslogZip = chbCreateZipFile.Checked;
        }

        /// <summary>
        /// Must be called before the control is created, because OnCreateControl reads selectedEcu
        /// to preselect and lock the chooser.
        /// </summary>
        public void SetDeviceExternally(Device ecu)
        {
            selectedEcu = ecu;
        }

        public void DialogFormButton_Clicked(object sender, EventArgs e)
        {
            DialogForm dlg = DlgForm;
            var ftHost = dlg as IFlashToolHost;

            // The clicked button's Tag holds its ButtonsType.
            switch ((DialogForm.ButtonsType)((Control)sender).Tag)
            {
                case DialogForm.ButtonsType.OkButton:
                    // Without a selected device or an existing folder, OK does nothing and shows
                    // no message.
                    if (cmbDatalogger.SelectedItem is ProfetEcu device &&
                        System.IO.Directory.Exists(tbLocalPath.Text))
                    {
                        progressBar.Value = 0;
                        progressBar.Visible = true;

                        // The inputs and dialog buttons stay disabled until
                        // BgwUploadRunWorkerCompleted turns them back on.
                        cmbDatalogger.Enabled = chbCreateZipFile.Enabled =
                            btnSelectDevice.Enabled = tbLocalPath.Enabled = false;
                        dlg.SetButtonState(DialogForm.ButtonsType.OkButton, false);
                        dlg.SetButtonState(DialogForm.ButtonsType.CancelButton, false);
                        ftHost?.setTabCtrlState(false);

                        progressBar.Value = 0;
                        progressBar.Style = ProgressBarStyle.Marquee;

                        // Priority: the picked override, then the external device, then the combo
                        // device. For example, with no override and no external device, the combo
                        // device's IpAddress is used.
                        var ipAddress = ipAddressOverride ?? selectedEcu?.IPAddress ?? selectedDevice.IpAddress;
                        // The element order must match the indexes 0 to 4 unpacked in
                        // BgwUploadDoWork.
                        bgwUpload.RunWorkerAsync(new object[] { device.Name, ipAddress, tbLocalPath.Text, chbCreateZipFile.Checked, device });
                    }

                    break;
                case DialogForm.ButtonsType.CancelButton:
                    DlgForm.Close();
                    break;
            }
        }

        /// <summary>
        /// Runs on the worker thread. A null result from RunUpload keeps the preset Success state.
        /// </summary>
        private void BgwUploadDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            e.Result = UploadErrorState.Success;
            object[] args = (object[])e.Argument;
            String loggerStr = (String)args[0];
            String ipAddress = (String)args[1];
            String destPath = (String)args[2];
            bool createZip = (bool)args[3];
            ProfetEcu device = (ProfetEcu)args[4];
            IRemoteShellService remoteShellService = device.MakeRemoteShellService(ipAddress);
            Core.RemoteFileConfiguration.IRemoteFileService remoteFileService = device.MakeRemoteFileService(ipAddress);
            var result = UploadSyslog.RunUpload(this, device, remoteShellService, remoteFileService,
                () => bgwUpload.CancellationPending, bgwUpload.ReportProgress, loggerStr, destPath, createZip);

            if (result != null)
            {
                e.Result = result.Value;
            }
        }

        private void BgwUploadRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            progressBar.Visible = false;
            chbCreateZipFile.Enabled = tbLocalPath.Enabled = true;
            // An externally set device keeps the chooser locked.
            if (selectedEcu == null)
            {
                cmbDatalogger.Enabled = btnSelectDevice.Enabled = true;
            }
            DialogForm dlg = DlgForm;
            dlg.SetButtonState(DialogForm.ButtonsType.OkButton, true);
            dlg.SetButtonState(DialogForm.ButtonsType.CancelButton, true);
            (dlg as IFlashToolHost)?.setTabCtrlState(true);

            UploadErrorState error = (UploadErrorState)e.Result;
            if (!error.IsSuccess)
            {
                // Only failures produce a message, using the error state's own title and text.
                TaskDialog.MessageBox(DlgForm, Application.ProductName, error.ErrorTitle, error.ErrorMessage,
                    TaskDialogButtons.Ok, SysIcons.Warning, false);
            }
        }

        private void BgwUploadProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            // At the maximum, for example 100 of 100, the bar switches to the indeterminate
            // marquee style; below it, blocks are shown.
            progressBar.Style = progressBar.Value == progressBar.Maximum ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
        }

        private void cmbDatalogger_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedDevice = (ProfetEcu)cmbDatalogger.SelectedItem;
            ipAddressOverride = null;
            if (selectedEcu == null)
            {
                // Remembered only for user choices, so an external device does not replace the
                // saved last device.
                RcSettings.Default.LastCFDevice = selectedDevice.ToString();
            }
            btnSelectDevice.Text = selectedDevice.GetDefaultLocationStr() + Resources.str3Dots;
            // Location picking is enabled only for devices that support discovery. The zip option
            // is hidden for SSH devices.
            lblLocation.Enabled = btnSelectDevice.Enabled = selectedDevice.Discover;
            infoPanel.Visible = selectedDevice.DisplaySyslogUploadWarning;
            chbCreateZipFile.Visible = !selectedDevice.UseSsh;
        }

        private void BtnSelectDeviceClick(object sender, EventArgs e)
        {
            // The overview dialog opens on the current device's name. Its selection only sets the
            // IP override and the button caption.
            using (var devicesFrm = new PlatformSensorBoxOverviewDlg(selectedDevice.Name))
            {
                if (devicesFrm.ShowDialog(this) != DialogResult.OK)
                    return;

                var dev = devicesFrm.SelectedDevice;
                if (dev != null)
                {
                    ipAddressOverride = dev.Location.IPAddress;
                    btnSelectDevice.Text = dev.Location.Name + Resources.str3Dots;
                }
            }
        }

        public String GetHeader()
        {
            return Resources.strUploadSyslogHdr;
        }

        public String GetDescription()
        {
            return Resources.strUploadSyslogDesc;
        }
        /// <summary>
        /// Enables OK and disables Help whenever the host asks.
        /// </summary>
        void IDialogFormSubCtrl.UpdateOkButton()
        {
            DlgForm.SetButtonState(DialogForm.ButtonsType.OkButton, true);
            DlgForm.SetButtonState(DialogForm.ButtonsType.HelpButton, false);
        }
    }
}
