/*
 * Decides whether an ECU's reference page (RP) and working page (WP) match the data held on the
 * PC, by comparing checksums of the device memory with the controller's checksums. If they differ,
 * the pages are reconciled by upload, download or both, chosen either automatically from license
 * and settings or through a command-link dialog. The actual transfer is done by the Device's
 * Upload, Download or Synchronize methods. While this runs, the device is removed as an observer
 * of its controller and added back in finally, after any transfer is aborted.
 */
namespace RaceCon.Model.Devices.Synchronization
{
    /// <summary>
    /// Represents device configuration changes synchronizer
    /// </summary>
    public class EcuSynchronization : Core.ConfigSyncChecker.IDeviceSyncService
    {
        /// <summary>
        /// Device to synchronize
        /// </summary>
        private readonly Device Device;

        /// <summary>
        /// Constructor
        /// </summary>
        public EcuSynchronization(Device device)
        {
            // The device supplies the memory buffers, the controller checksums and the transfer
            // methods used below.
            this.Device = device;
        }

        /// <summary>
        /// Compute and check config state
        /// </summary>
        /// <param name="fromFirstConnect">True when called after the initial connect, false when called after updating the measurement list.</param>
        /// <returns>State of configuration</returns>
        public Device.ConfigurationState ComputeAndCheckConfigState(bool fromFirstConnect)
        {
            // fromFirstConnect and the out values from CheckPages are not used here; only the
            // resulting state is returned.
            RaceCon.A2L.DeviceConfiguration devCon;
            uint[] RPChkSums;
            uint[] WPChkSums;
            bool wpDiffers, rpDiffers;

            return this.CheckPages(out devCon, out RPChkSums, out WPChkSums, out wpDiffers, out rpDiffers);
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///     Check pages
        /// </summary>
        ///
        /// <returns>
        ///     State of configuration
        /// </returns>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        private Device.ConfigurationState CheckPages(out RaceCon.A2L.DeviceConfiguration devCon,
        out uint[] RPChkSums, out uint[] WPChkSums,
        out bool wpDiffers, out bool rpDiffers)
        {
            // These defaults mean that if any step throws, both pages count as differing, the
            // arrays are empty and the result is SyncRequired.
            devCon = null;
            RPChkSums = new uint[0];
            WPChkSums = new uint[0];
            wpDiffers = true;
            rpDiffers = true;
            try
            {
                devCon = this.Device.GetDeviceConfiguration();

                // Check the checksums of the devices memory buffers
                RPChkSums = this.Device.DeviceMemory.getChecksums(FunctionLayer.BoxModel.DevicePage.Reference, devCon.ChecksumType, devCon.RefPage);
                // devCon.RefPage is passed for the working page as well as for the reference page.
                WPChkSums = this.Device.DeviceMemory.getChecksums(FunctionLayer.BoxModel.DevicePage.Working, devCon.ChecksumType, devCon.RefPage);

                // memCmp returning anything other than 0 is taken as a mismatch.
                wpDiffers = Common.Conversion.memCmp(WPChkSums, this.Device.DeviceController.WPCheckSums) != 0;
                rpDiffers = Common.Conversion.memCmp(RPChkSums, this.Device.DeviceController.RPCheckSums) != 0;

                // both RP and WP are synchronous
                if (!rpDiffers && !wpDiffers)
                    return Device.ConfigurationState.Synchronous;
            }
            catch (System.Exception ex)
            {
                // The exception is logged and swallowed, and the method falls through to
                // SyncRequired.
                Common.RcLogger.Fatal(this.Device, "caught exception", ex);
            }

            return Device.ConfigurationState.SyncRequired;
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        ///     SynchronizeWithDevice
        /// </summary>
        ////////////////////////////////////////////////////////////////////////////////////////////////////

        public Device.ConfigurationState SynchronizeWithDevice()
        {
            Common.RcLogger.Debug(this, "> " + this.Device.Name + " synchronizeWithDevice");

            try
            {
                // This observer is re-registered in the finally block on every exit path,
                // including the early Synchronous return.
                this.Device.DeviceController.removeObserver(this.Device); // ignore BitChange events while downloading !!!

                Device.ConfigurationState configState;
                RaceCon.A2L.DeviceConfiguration mDevCon;
                uint[] RPChkSums, WPChkSums;
                bool wpDiffers, rpDiffers;

                // The pages are re-checked here, so a device already in sync returns without any
                // dialog.
                configState = CheckPages(out mDevCon, out RPChkSums, out WPChkSums, out wpDiffers, out rpDiffers);

                if (configState == Device.ConfigurationState.Synchronous)
                    return configState;


                Common.RcLogger.Info(this.Device, string.Format("{0}: RP or WP differs -> synchronize...", this.Device));

                Device.DeviceActions action = this.Device.mDeviceActions;

                GuiLayer.Authority.AuthoritySystem system = this.Device.getAuthoritySystem();

                try
                {
                    // True when any bit of DownloadActionMask is set in the device's action flags.
                    bool downloadOnly = (action & Device.DeviceActions.DownloadActionMask) > 0;

                    //decide what to do
                    bool autoUploadDownload = Common.LicenseVerifier.LicenseProperties.AutoUploadFromECU || Common.RcSettings.Default.AutoUploadDeviceData
                        || RPChkSums[0] == uint.MaxValue || WPChkSums[0] == uint.MaxValue;
                    // This is the preserve choice for automatic mode. When the dialog is shown,
                    // its checkbox value replaces it.
                    bool saveOldData = Common.RcSettings.Default.AutoUploadDeviceData && Common.RcSettings.Default.PreserveDatasets;

                    // When the reference checksum read from the device is uint.MaxValue and the RP
                    // differs, the WP is treated as matching if the controller's first WP and RP
                    // checksums are equal.
                    if ((RPChkSums[0] == uint.MaxValue) && rpDiffers && (this.Device.DeviceController.WPCheckSums[0] == this.Device.DeviceController.RPCheckSums[0]))
                        wpDiffers = false;

                    // 0 selects the upload case below, so automatic mode always uploads. -1 is a
                    // placeholder that the dialog replaces.
                    int syncDialogResult = autoUploadDownload ? 0 : -1;

                    string syncDialogInfo = string.Format(App.Properties.Resources.strUpDownMain, this.Device.Name);
                    string syncDialogContent = App.Properties.Resources.strUpDownCont;
                    string syncDialogVerification = App.Properties.Resources.strPreserveLocalDataset;

                    if (!autoUploadDownload)
                    {
                        string syncDialogButton1Text;
                        if (downloadOnly)
                        {
                            syncDialogInfo = string.Format(App.Properties.Resources.strECUDownloadSyncQuery, this.Device.Name);
                            syncDialogContent = App.Properties.Resources.strECUDownloadSyncDesc;
                            // A null verification text leaves the download-only dialog without the
                            // preserve checkbox.
                            syncDialogVerification = null;
                            syncDialogButton1Text = App.Properties.Resources.strDownloadDataSet;
                        }
                        else
                        {
                            if (Common.RcSettings.Default.UserInterfaceExpert && (Common.LicenseVerifier.LicenseProperties.IsMasterLicense
                                || Common.LicenseVerifier.LicenseProperties.UseDatasetComparer))
                                syncDialogButton1Text = App.Properties.Resources.strUploadDownloadDataSetExpert;
                            else
                                syncDialogButton1Text = App.Properties.Resources.strUploadDownloadDataSet;
                        }

                        // With CAL sections locked, download-only returns SyncRequired without
                        // asking. Otherwise the send-local-data wording is removed from the first
                        // button's label.
                        if (system != null && system.EcuStatus.AreSectionsLocked(DeviceLayer.ProtSections.CAL))
                        {
                            if (downloadOnly)
                                return Device.ConfigurationState.SyncRequired;
                            else
                                syncDialogButton1Text = syncDialogButton1Text.Replace(App.Properties.Resources.strEcuSynchronisationRemoveSendLocalDataPart, string.Empty);
                        }

                        //ask user about what to do
                        syncDialogResult = GuiLayer.TaskDialog.ShowCommandBox(GuiLayer.TaskDialog.TopmostFormHandle, this.Device.getTypeName(),
                            syncDialogInfo, syncDialogContent, string.Empty, string.Empty,
                            syncDialogVerification, syncDialogButton1Text, true, GuiLayer.SysIcons.Question, GuiLayer.SysIcons.Information, false, GuiLayer.TaskDialogType.CommandLinks);

                        // A negative result means the dialog was cancelled. The device is switched
                        // to its reference page and SyncRequired is returned.
                        if (syncDialogResult < 0)
                        {
                            MessageModel.AddLogMessage(LogLevel.Warning, App.Properties.Resources.strDataSynchronizationCancelled, this.Device, false);

                            this.Device.SwitchToRefPage();
                            return Device.ConfigurationState.SyncRequired;
                        }
                        else
                        {
                            // The checkbox decides whether old data is preserved during upload.
                            saveOldData = GuiLayer.TaskDialog.VerificationChecked;
                        }
                    }

                    // Dialog indices map to 0 upload, 1 download and 2 both. Any other value falls
                    // through to SyncRequired.
                    switch (syncDialogResult)
                    {
                        case 0:
                            // upload wp from ECU to PC

                            return this.Device.Upload(saveOldData, rpDiffers, wpDiffers);

                        case 1:
                            // download wp from PC to ECU

                            return this.Device.Download(RPChkSums, WPChkSums, rpDiffers, wpDiffers);
                        case 2:
                            // UploadDownload
                            return this.Device.Synchronize(RPChkSums, WPChkSums, rpDiffers, wpDiffers, mDevCon);
                    }
                }
                catch (System.Exception ex)
                {
                    Common.RcLogger.Fatal(this.Device, "caught exception", ex);
                }

                return Device.ConfigurationState.SyncRequired;
            }
            finally
            {
                // Both calls are guarded by null checks so the cleanup still runs if the
                // controller is gone. Any transfer left in progress is aborted before the device
                // is added back as an observer.
                if (this.Device.DeviceController != null)
                    this.Device.DeviceController.abortTransfer(false);

                if (this.Device.DeviceController != null)
                    this.Device.DeviceController.registerObserver(this.Device);

                Common.RcLogger.Debug(this, "< " + this.Device.Name + " synchronizeWithDevice");
            }
        }
    }
}
