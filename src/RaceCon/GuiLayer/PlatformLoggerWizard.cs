/*
 * Runs a three-step dialog that collects a logger program archive, an ECU program archive as well
 * for PLMS55 devices, and then outing counter and display switch settings. Each archive path is
 * re-validated whenever its text changes, by creating an instance of the device type and calling
 * its archive validation. That result decides whether Next is enabled and whether a warning strip
 * appears above the info panel. Button clicks go through setPage, which shows one panel, sets
 * header text and button states and records mCurrentPage. The public properties expose the chosen
 * paths and settings.
 */
namespace RaceCon.GuiLayer
{
    #region Using

    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.IO;

    using App.Properties;

    using GardeVik;
    using RaceCon.A2L;
    using RaceCon.Common;
    using RaceCon.Model;
    using RaceCon.Model.Devices;
    using RaceCon.Licensing;

    #endregion

    public sealed partial class PlatformLoggerWizard : DialogForm
    {
        /// <summary>
        /// Pages in the order a PLMS55 visits them; other devices skip Ecu and go from Logger
        /// straight to Settings.
        /// </summary>
        enum WizardPages
        {
            Logger,
            Ecu,
            Settings
        }

        /// <summary>
        /// Decides the route: PLMS55 adds the Ecu page, and DDU8 makes setPage probe the logger
        /// archive for a display switch.
        /// </summary>
        private readonly DevicePids mDevicePid;
        /// <summary>
        /// Page last shown by setPage; the button handler reads it to pick the next or previous
        /// page.
        /// </summary>
        private WizardPages mCurrentPage;
        private readonly Type mLoggerType;
        /// <summary>
        /// Set only by the four-argument constructor, so it stays null when the wizard is built
        /// without an ECU type.
        /// </summary>
        private readonly Type mEcuType;
        /// <summary>
        /// Outcome of the last ECU archive validation. It is kept because setPage and the ECU
        /// browse handler re-enable Next from it after the text handler has run.
        /// </summary>
        private bool isECUPstValid;

        public PlatformLoggerWizard(BoxElements typeName, Type loggerType, DevicePids devicePid)
        {
            mLoggerType = loggerType;
            mDevicePid = devicePid;

            this.InitializeComponent();

            // Each warning strip starts collapsed, and its info panel is raised to take the freed
            // space. The designer puts the logger strip at Top 55 with height 50 and the panel at
            // 111 with height 207, and 55 + 263 gives the same bottom edge of 318.
            warningPanelLogger.Height = 0;
            warningPanelLogger.Visible = false;
            warningPanelLogger.Text = "";
            msrInfoPanelLogger.Top = 55;
            msrInfoPanelLogger.Height = 263;

            warningPanelECU.Text = "";
            warningPanelECU.Height = 0;
            warningPanelECU.Visible = false;
            msrInfoPanelECU.Top = 55;
            msrInfoPanelECU.Height = 261;

            lblOutingCtr.Text = Resources.strOutingCtrDesc;
            cmbApplication.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(OutingCounterModes)));
            // Start on the first mode; OutingCounterMode casts this index straight back to the
            // enum.
            cmbApplication.SelectedIndex = 0;

            cmbDisplaySwitch.Items.AddRange(EnumDesc.GetDescriptionArray(typeof(DisplaySwitches)));
            cmbDisplaySwitch.SelectedIndex = 0;

            // A DDU7 is offered no Channel page switch (the enum has no DDG7).
            if (typeName == BoxElements.DDU7)
                cmbDisplaySwitch.RemoveItem(EnumDesc.GetDescription(DisplaySwitches.Channel));

            // The title names the device being created, using its enum description.
            Text = String.Format(Resources.strCreateNewDevice, EnumDesc.GetDescription(typeName));
        }

        /// <summary>
        /// Used when the device also needs an ECU archive; the chained constructor runs first, so
        /// mEcuType is assigned after the form is built.
        /// </summary>
        public PlatformLoggerWizard(BoxElements typeName, Type loggerType, Type ecuType, DevicePids devicePid)
            : this(typeName, loggerType, devicePid)
        {
            mEcuType = ecuType;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Showing the first page here hides the other two panels, which the designer leaves
            // visible, and disables Previous.
            setPage(WizardPages.Logger);
        }

        public String LoggerPST => this.txtLoggerProgramArchive.Text.Trim();

        public string EcuPST => this.txtECUProgramArchive.Text.Trim();

        /// <summary>
        /// The cast relies on the combo items being in enum value order, as added from
        /// GetDescriptionArray in the constructor.
        /// </summary>
        public OutingCounterModes OutingCounterMode => (OutingCounterModes)this.cmbApplication.SelectedIndex;

        public DisplaySwitches DisplaySwitch => (DisplaySwitches)this.cmbDisplaySwitch.SelectedIndex;

        private void PlatformLoggerWizard_ButtonClicked(object sender, EventArgs e)
        {
            // Each wizard button carries its ButtonsType in Tag, so the sender's Tag selects the
            // action.
            switch ((ButtonsType) ((Button) sender).Tag)
            {
                case ButtonsType.Previous:
                {
                    switch (this.mCurrentPage)
                    {
                        case WizardPages.Ecu: 
                        this.setPage(WizardPages.Logger);
                        break;

                        case WizardPages.Settings:
                        // Leaving Settings withdraws Finish, which only setPage(Settings) turns
                        // on. The page before Settings is Ecu only for a PLMS55.
                        this.SetButtonState(ButtonsType.Finish, false);
                        this.setPage(this.mDevicePid == DevicePids.PLMS55 ? WizardPages.Ecu : WizardPages.Logger);
                        break;
                    }

                    this.SetButtonState(ButtonsType.Next, true);
                    break;
                }

                case ButtonsType.Next:
                {
                    switch (this.mCurrentPage)
                    {
                        case WizardPages.Logger:
                        // Example: a PLMS55 goes Logger, Ecu, Settings, while any other device
                        // goes Logger, Settings. Settings has no case, so Next does nothing there.
                        this.setPage(this.mDevicePid == DevicePids.PLMS55 ? WizardPages.Ecu : WizardPages.Settings);
                        break;

                        case WizardPages.Ecu:
                        this.setPage(WizardPages.Settings);
                        break;
                    }

                    // Any forward move leaves a page to return to, so Previous comes on;
                    // setPage(Logger) is the only place that turns it off.
                    this.SetButtonState(ButtonsType.Previous, true);
                    break;
                }
            }
        }

        private static void SetFilter(OpenFileDialog dlg, FileExtensions fileUsage)
        {
            dlg.Title = Resources.strPleaseSelectRequiredFile;
            dlg.CheckFileExists = true;

            // PST and PSV are flags, so both may be allowed and then get a combined filter. If
            // neither flag is set, the dialog keeps whatever filter it already had.
            if (fileUsage.HasFlag(FileExtensions.PST) && fileUsage.HasFlag(FileExtensions.PSV))
                dlg.Filter = Resources.strPSTPSVFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PST))
                dlg.Filter = Resources.strPSTFileFilter;
            else if (fileUsage.HasFlag(FileExtensions.PSV)) 
                dlg.Filter = Resources.strPSVFileFilter;
        }

        private void btnBrowseLoggerArchiveFile_Click(object sender, EventArgs e)
        {
            var dlg = ApplicationPaths.GetOpenFileDlg();
            // The start folder is remembered per device type, so logger and ECU browsing each
            // reopen where they last picked a file.
            dlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(this.mLoggerType);

            var fileCategory = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(this.mLoggerType);
            // The filter offers only the file types the licence check allows for this device's
            // archive category.
            var expectedData = LicenseVerifier.computeAllowedDataFileTypes(fileCategory);
            SetFilter(dlg, expectedData);

            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            ApplicationPaths.SetLastConfigFilePath(this.mLoggerType, dlg.FileName);

            // Validation is not done here: the TextChanged handler wired in the designer updates
            // the panels and Next when the text changes.
            this.txtLoggerProgramArchive.Text = dlg.FileName;
        }

        private void btnBrowseECUProgramArchive_Click(object sender, EventArgs e)
        {
            var dlg = ApplicationPaths.GetOpenFileDlg();
            dlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(this.mEcuType);

            var fileCategory = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(this.mEcuType);
            var expectedData = LicenseVerifier.computeAllowedDataFileTypes(fileCategory);
            SetFilter(dlg, expectedData);

            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            ApplicationPaths.SetLastConfigFilePath(this.mEcuType, dlg.FileName);
            this.txtECUProgramArchive.Text = dlg.FileName;

            // isECUPstValid is set by tbxECUProgramArchive_TextChanged when the text changes.
            this.SetButtonState(ButtonsType.Next, this.isECUPstValid);
        }

        private void setPage(WizardPages wizardPage)
        {
            switch (wizardPage)
            {
                case WizardPages.Logger:
                {
                    this.HeaderText = Resources.strLpWizardLoggerHeader;
                    this.DescriptionText = Resources.strLpWizardLogger;
                    this.SetButtonState(ButtonsType.Previous, false);
                    // All three panels share one location, so each case hides every panel before
                    // showing its own.
                    this.pageLogger.Visible = this.pageEcu.Visible = this.pageSettings.Visible = false;
                    this.pageLogger.Visible = true;
                    break;
                }

                case WizardPages.Ecu:
                {
                    this.HeaderText = Resources.strLpWizardEcuHeader;
                    this.DescriptionText = Resources.strLpWizardEcu;
                    this.pageEcu.Visible = this.pageSettings.Visible = false;
                    this.pageLogger.Visible = false;
                    this.pageEcu.Visible = true;

                    // Next follows the last ECU validation, so returning to a valid ECU page lets
                    // the user move on without picking the file again.
                    this.SetButtonState(ButtonsType.Next, this.isECUPstValid);
                    break;
                }

                case WizardPages.Settings:
                {
                    this.HeaderText = Resources.strLpWizardSettingsHeader;
                    this.DescriptionText = Resources.strLpWizardSettings;
                    this.SetButtonState(ButtonsType.Next, false);
                    this.SetButtonState(ButtonsType.Finish, true);

                    // Only a DDU8 gets the page switch combo, and only when its logger archive
                    // defines a display switch. For other devices the combo keeps its hidden
                    // designer state.
                    if (this.mDevicePid == DevicePids.DDU8)
                        this.lblDisplaySwitch.Visible = this.cmbDisplaySwitch.Visible = this.isDisplaySwitchAvailable();

                    this.pageEcu.Visible = this.pageSettings.Visible = false;
                    this.pageLogger.Visible = false;
                    this.pageSettings.Visible = true;
                    break;
                }
            }
            // Recorded after the page is shown, so the button handler's next switch sees the page
            // now on screen.
            this.mCurrentPage = wizardPage;
        }

        /// <summary>
        /// Returns true when the logger archive's first .tpl entry declares a DISPLAY_SWITCH
        /// characteristic. An invalid archive, an archive without a .tpl or any exception yields
        /// false.
        /// </summary>
        private bool isDisplaySwitchAvailable()
        {
            var archiveFile = this.txtLoggerProgramArchive.Text.Trim();
            String tempArchiveCopy = String.Empty;
            String extractedFile = String.Empty;

            try
            {
                var fileCategory = PaExtractor.GetProgramArchiveFileTypeCategoryForDevice(this.mLoggerType);
                var expectedData = LicenseVerifier.computeAllowedDataFileTypes(fileCategory);
                // Validates the archive against the allowed types and copies it to a temp file,
                // whose path the finally block deletes even when parsing fails.
                var validationResult = PaExtractor.CopyProgramArchiveToTempFolder(archiveFile, out tempArchiveCopy, expectedData);
                if (validationResult.IsValid == false)
                {
                    RcLogger.Error(this, validationResult.Message);
                    return false;
                }

                using (SafeZipFile tempZipFile = new SafeZipFile(tempArchiveCopy))
                {
                    // Only the first entry whose name ends in .tpl, in any letter case, is read.
                    var tplFile = tempZipFile.FirstOrDefault(o => o.FileName.EndsWith(".tpl", StringComparison.OrdinalIgnoreCase));
                    if (tplFile != null)
                    {
                        // The entry is copied into memory before parsing, and only the
                        // characteristics content is requested.
                        using (var stream = new MemoryStream())
                        {
                            tplFile.OpenReader().CopyTo(stream);
                            var tplPerMode = ValreRexFactory.Create(stream, DeviceConfigurationType.NONE, A2LContent.Characteristics, false);
                            return tplPerMode.Characteristics.ContainsKey("DISPLAY_SWITCH");
                        }
                    }
                }
            }
            catch
            { }
            finally
            {
                PaExtractor.DeleteTempProgramArchive(tempArchiveCopy);
                IOOperation.SaveFileDelete(extractedFile);
            }
            return false;
        }

        /// <summary>
        /// Creates a fresh instance of the logger type through its parameterless constructor and
        /// validates the path with it. Any error, including a failed validation, lands in the
        /// catch, which shows the message with the error icon and disables Next.
        /// </summary>
        private void tbxLoggerProgramArchive_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var device = Activator.CreateInstance(this.mLoggerType) as Device;
                if (device == null)
                    throw new Exception(Resources.strUnableToCreateDeviceInstance);
                // Collapse the warning strip first so a warning from an earlier path does not
                // linger over a new result.
                warningPanelLogger.Height = 0;
                warningPanelLogger.Visible = false;
                warningPanelLogger.Text = "";
                msrInfoPanelLogger.Top = 55;
                msrInfoPanelLogger.Height = 263;

                var validationResult = device.ValidateProgramArchive(this, this.LoggerPST, true);
                if (validationResult.IsValid == false)
                    throw new Exception(validationResult.Message);

                this.msrInfoPanelLogger.Text = Resources.strValidationValid;
                this.msrInfoPanelLogger.InfoIcon = Resources.messages;
                // A valid result may still carry a message. It is shown as a warning strip at Top
                // 55 with height 50, and the info panel moves to 111 with height 207, keeping its
                // bottom at 318.
                if (!string.IsNullOrEmpty(validationResult.Message))
                {
                    warningPanelLogger.Text = validationResult.Message;
                    warningPanelLogger.Height = 50;
                    warningPanelLogger.Visible = true;
                    msrInfoPanelLogger.Top = 111;
                    msrInfoPanelLogger.Height = 207;
                }
                this.SetButtonState(ButtonsType.Next, true);
            }
            catch (Exception ex)
            {
                this.msrInfoPanelLogger.Text = ex.Message;
                this.msrInfoPanelLogger.InfoIcon = Resources.errors;
                this.SetButtonState(ButtonsType.Next, false);
            }
        }

        /// <summary>
        /// Works like the logger handler but for mEcuType. It also records the outcome in
        /// isECUPstValid so page changes and the browse handler can restore Next.
        /// </summary>
        private void tbxECUProgramArchive_TextChanged(object sender, EventArgs e)
        {
            try
            {
                var device = Activator.CreateInstance(this.mEcuType) as Device;
                if (device == null)
                    throw new Exception(Resources.strUnableToCreateDeviceInstance);
                warningPanelECU.Height = 0;
                warningPanelECU.Visible = false;
                warningPanelECU.Text = "";
                msrInfoPanelECU.Top = 55;
                msrInfoPanelECU.Height = 261;

                var validationResult = device.ValidateProgramArchive(this, this.EcuPST, true);
                if (validationResult.IsValid == false)
                    throw new Exception(validationResult.Message);
                
                this.msrInfoPanelECU.Text = Resources.strValidationValid;
                this.msrInfoPanelECU.InfoIcon = Resources.messages;

                isECUPstValid = true;
                // As for the logger, a message on a valid result opens the 50-pixel warning strip
                // and pushes the info panel down to Top 111.
                if (!string.IsNullOrEmpty(validationResult.Message))
                {
                    warningPanelECU.Text = validationResult.Message;
                    warningPanelECU.Height = 50;
                    warningPanelECU.Visible = true;
                    msrInfoPanelECU.Top = 111;
                    msrInfoPanelECU.Height = 209;
                }
                this.SetButtonState(ButtonsType.Next, true);
            }
            catch (Exception ex)
            {
                this.msrInfoPanelECU.Text = ex.Message;
                this.msrInfoPanelECU.InfoIcon = Resources.errors;
                this.SetButtonState(ButtonsType.Next, false);
                // Cleared in the catch, so an exception while creating the device also counts as
                // an invalid ECU archive.
                this.isECUPstValid = false;
            }
        }
    }
}
