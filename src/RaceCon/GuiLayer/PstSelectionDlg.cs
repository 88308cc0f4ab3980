/*
 * Lets the user pick a program archive for a device, either when creating a new device or when
 * changing the archive of an existing one. The constructors build the open-file filter from the
 * device type and the licensed file extensions. The change constructor also sets up the merge and
 * preserve checkboxes and the EPK text. Browsing validates the chosen file against a device
 * instance and shows the result in the info panel. The OK button is enabled only for a valid
 * archive, and pressing OK copies that archive into the box's expanded-files directory.
 */
using System;
using System.Windows.Forms;
using GardeVik;
using RaceCon.Common;
using System.IO;
using RaceCon.Licensing;
using RaceCon.Core;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The PST selection dialog.
    /// </summary>
    public sealed partial class PstSelectionDlg : DialogForm
    {
        /// <summary>
        /// The device type, used to create a throwaway instance for validation when no Device
        /// exists, and as the key for the remembered browse directory.
        /// </summary>
        private readonly Type mEcuType;
        /// <summary>
        /// Filter for the open-file dialog, chosen in the constructor; it stays null when none of
        /// the license branches match.
        /// </summary>
        private readonly string mFilter;

        /// <summary>
        /// EPK description text.
        /// </summary>
        private readonly string mEPKText = string.Empty;
        /// <summary>
        /// Set only by the change-archive constructor; null in the new-device dialog, where
        /// updateControls creates an instance of mEcuType instead.
        /// </summary>
        private readonly RaceCon.Model.Devices.EcuArchiveBased Device;

        /// <summary>
        /// Initializes a new instance of the <see cref="PstSelectionDlg"/> class for New Device dialog.
        /// </summary>
        /// <param name="ecuType">Type of Device.</param>
        /// <param name="ecuName">Name of Device.</param>
        /// <param name="fileUsage">Device relevant File Usages from License.</param>
        public PstSelectionDlg(Type ecuType, string ecuName, RaceCon.Licensing.FileExtensions fileUsage)
        {
            mEcuType = ecuType;
            InitializeComponent();
            Text = string.Format(App.Properties.Resources.strCreateNewDevice, ecuName);
            this.DescriptionText = string.Format(App.Properties.Resources.strSelectPstDesc, ecuName);
            // IsSubclassOf is false for DeviceMS5x itself, so only derived types take this branch.
            // The branches run from most to least specific. For example, A2V and PSV without PST
            // pick the PSV/A2V filter, while PST alone without A2L matches nothing.
            if(ecuType.IsSubclassOf(typeof(RaceCon.Model.Devices.DeviceMS5x)))
            {
                if (fileUsage.HasFlag(FileExtensions.PST)
                    && fileUsage.HasFlag(FileExtensions.A2V)
                    && fileUsage.HasFlag(FileExtensions.A2L)
                    && fileUsage.HasFlag(FileExtensions.PSV)
                    )
                    this.mFilter = App.Properties.Resources.strPSTPSVA2LA2VFileFilter;
                else if(fileUsage.HasFlag(FileExtensions.A2V)
                    && fileUsage.HasFlag(FileExtensions.PSV)
                    )
                    this.mFilter = App.Properties.Resources.strPSVA2VFileFilter;
                else if (fileUsage.HasFlag(FileExtensions.PST)
                    && fileUsage.HasFlag(FileExtensions.A2L))
                    this.mFilter = App.Properties.Resources.strPSTA2lFileFilter;
            }
            else
            {
                // PST together with A2V wins over PST alone, so the combined filter is tried
                // first.
                if (fileUsage.HasFlag(FileExtensions.PST)
                    && fileUsage.HasFlag(FileExtensions.A2V)
                    )
                    this.mFilter = App.Properties.Resources.strPSTPSVFileFilter;
                else if (fileUsage.HasFlag(FileExtensions.PST))
                    this.mFilter = App.Properties.Resources.strPSTFileFilter;
                else if (fileUsage.HasFlag(FileExtensions.A2V))
                    this.mFilter = App.Properties.Resources.strPSVFileFilter;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PstSelectionDlg"/> class for Change ECU dialog.
        /// </summary>
        /// <param name="device">The Device.</param>
        /// <param name="a2lEPK">The EPK text.</param>
        /// <param name="deviceEPK">The device's EPK.</param>
        /// <param name="allowPreserveDataset">Flag "preserve dataset" is visible if true.</param>
        public PstSelectionDlg(RaceCon.Model.Devices.EcuArchiveBased device, string a2lEPK, string deviceEPK, bool allowPreserveDataset)
            : this(device.GetType(), device.Name, new PSTVRulesOverrideController(device).FileUsageWithOverride)
        {
            // With Device set, updateControls validates against this existing device rather than a
            // new instance.
            this.Device = device;
            Text = string.Format(App.Properties.Resources.strChangeProgramArchiveDev, device.Name);
            HeaderImage = device.getImageSmall3D();
            cbMergeCharacteristics.Visible = true;
            cbMergeCharacteristics.Text = App.Properties.Resources.strMerge;
            // Invalid memory data keeps both checkboxes unchecked and disabled, whatever the saved
            // settings say.
            bool memoryValid = device.DeviceMemory.isDataValid();
            cbMergeCharacteristics.Checked = RaceCon.Common.RcSettings.Default.KeepDeviceSettings && memoryValid;
            cbMergeCharacteristics.Enabled = memoryValid;

            cbPreserveDataset.Visible = cbPreserveDataset.Enabled = allowPreserveDataset;
            toolTip.SetToolTip(this.cbPreserveDataset, App.Properties.Resources.strTTPreserve);

            // From here on, Enabled depends on memoryValid alone and replaces the value taken from
            // allowPreserveDataset. Visible keeps that value.
            cbPreserveDataset.Enabled = memoryValid;
            cbPreserveDataset.Checked = RaceCon.Common.RcSettings.Default.PreserveDataOnChangeArchive && memoryValid;

            // Stored so that updateControls can append the EPK comparison to every validation
            // message.
            this.pnlInfo.Text = this.mEPKText = string.Format(App.Properties.Resources.strEPKDescription, a2lEPK, deviceEPK);
            toolTip.SetToolTip(this.cbMergeCharacteristics, App.Properties.Resources.strTTMerge);
        }

        /// <summary>
        /// Gets the path of the program archive selected.
        /// </summary>
        /// <value>The program archive which has been selected.</value>
        public string ProgramArchive
        {
            // Trimmed so that surrounding spaces do not reach the path used for the copy on OK.
            get { return this.txtProgramArchive.Text.Trim(); }
        }

        /// <summary>
        /// Gets a value indicating whether merge the characteristics in device memory to the new archive.
        /// </summary>
        /// <value><c>true</c> if merge is requested, otherwise, <c>false</c>.</value>
        public bool MergeCharacteristics
        {
            get { return this.cbMergeCharacteristics.Checked; }
        }

        /// <summary>
        /// Gets a value indicating whether preserve the <see cref="ReferencePageTexts.defaultDatasetName"/> in the device memory.
        /// </summary>
        /// <value><c>true</c> if the preserve flag is set, otherwise, <c>false</c>.</value>
        public bool PreserveDataset
        {
            get { return this.cbPreserveDataset.Checked; }
        }

        /// <summary>
        /// Validates newArchive, sets the panel icon and text, and enables OK only on success. The
        /// text box receives the path only when the archive is valid.
        /// </summary>
        private void updateControls(string newArchive)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                // The "as" cast gives null for an object that is not a Device, which leads to
                // logging and a disabled OK button.
                object ecu = (Device ?? Activator.CreateInstance(this.mEcuType)) as RaceCon.Model.Devices.Device;
                if (ecu == null)
                {
                    RcLogger.Error(this, App.Properties.Resources.strUnableToCreateDeviceInstance);
                    this.SetButtonState(ButtonsType.OK, false);
                    return;
                }
                RaceCon.Model.ValidationResult result = ((RaceCon.Model.Devices.Device)ecu).ValidateProgramArchive(this, newArchive, true);
                // In the new-device dialog mEPKText is empty, so only the two line breaks are
                // appended.
                string EpkText = "\n\n" + this.mEPKText;
                if (!result.IsValid)
                {
                    // invalid archive selected
                    this.pnlInfo.InfoIcon = App.Properties.Resources.errors;
                    this.pnlInfo.Text = result.Message + EpkText;
                    this.SetButtonState(ButtonsType.OK, false);
                }
                else
                {
                    // The newline is added only when there is a message, so an empty message
                    // leaves no blank line.
                    string arcMessage = string.IsNullOrEmpty(result.Message) ? string.Empty : "\n" + result.Message;
                    // valid archive selected
                    this.pnlInfo.InfoIcon = App.Properties.Resources.messages;
                    this.pnlInfo.Text = App.Properties.Resources.strValidationValid
                                            + arcMessage + EpkText + "\n\n"  + (result.DeviceDescription?.ToString() ?? string.Empty);
                    // An invalid pick never overwrites the text box, so it keeps the previous
                    // path.
                    this.txtProgramArchive.Text = newArchive;
                    this.SetButtonState(ButtonsType.OK, true);
                }
            }
            finally
            {
                // Runs even if validation throws, so the wait cursor never stays on.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Cancelling leaves everything unchanged. The directory is remembered per device type
        /// before validation, so the folder of a rejected file is also remembered.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = ApplicationPaths.GetOpenFileDlg();
            dlg.Title = App.Properties.Resources.strPleaseSelectRequiredFile;
            dlg.InitialDirectory = ApplicationPaths.GetLastConfigFilePath(this.mEcuType);
            dlg.Filter = this.mFilter;
            dlg.CheckFileExists = true;
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            ApplicationPaths.SetLastConfigFilePath(this.mEcuType, dlg.FileName);
            updateControls(dlg.FileName);
        }

        private void PstSelectionDlg_ButtonClicked(object sender, EventArgs e)
        {
            string dir, newFilepath;
            // Each dialog button carries its ButtonsType in Tag; only OK triggers the copy.
            ButtonsType type = (ButtonsType)((Button)sender).Tag;
            if (type == ButtonsType.OK)
            {
                dir = ((RaceCon.Model.IBox)RaceCon.Model.BoxElement.mBox).ExpandedFilesPath;
                // Keeps only the file name. For example, an archive at dir1\x.pst ends up at
                // ExpandedFilesPath\x.pst.
                newFilepath = Path.Combine(dir, Path.GetFileName(this.ProgramArchive));
                IOOperation.SaveFileCopy(ProgramArchive, newFilepath, false, 3);
            }
        }
    }
}
