/*
 * Models an engine controller whose calibration is written by packing the current work page, a
 * partial configuration text and a seed-and-key file into a temporary program archive and flashing
 * it through MS25FlashDlg. The configuration text is read from the program archive at construction
 * and again on every setProgramArchive call. It is held in PartialConfigurationData, and
 * CreateHexFileAndFlash refuses to run without it. Flashing starts either after a dataset is
 * activated, or after a transfer fails with one of the error codes handled as full device memory
 * and the user agrees. DeviceMS46 derives from this class and inherits the whole flow.
 */
using Ionic.Zip;
using RaceCon.Common;
using RaceCon.Core;
using RaceCon.Core.FirmwareUpdate;
using static RaceCon.Core.ProgramArchive.Validation;
using RaceCon.DeviceLayer;
using RaceCon.DeviceLayer.FlashEcu;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RaceCon.Model.Devices
{
    public class DeviceMS25Sport : DeviceMS5x
    {
        public const string FullCnfName = "racecon/full.cnf";
        /// <summary>
        /// Entry name under which the configuration text is stored in the archive built for
        /// flashing, and the name preferred when reading it back; it is all lowercase, so the
        /// ToLower comparison on reading makes the match case-insensitive.
        /// </summary>
        const string PartialName = "racecon/partial.cnf";

        /// <summary>
        /// Copies the base options and narrows the accepted A2L ECU types to the single MS251_SPORT
        /// entry; DeviceMS46 replaces this list again.
        /// </summary>
        private protected override Options MakeValidationOptions()
            => base.MakeValidationOptions() with { SupportedA2LEcuTypes = new List<string> { "MS251_SPORT" } };

        public static String getDisplayTypeName()
        {
            return App.Properties.Resources.strMS25SportName; ;
        }

        public DeviceMS25Sport()
        {
            // Both constructors leave the IP address empty and compute CCP addresses from RP
            // addresses.
            mIPAddress = string.Empty;
            mCCPAddressCalcType = A2LAddressCalcType.UseRPAddress;
        }


        internal DeviceMS25Sport(string name, string a2lFilename, string hexFile, string seedFilename, string iniFile, string errorTextFile, string programArchive, Guid devicePartGuid)
            : base(name, a2lFilename, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
            mIPAddress = string.Empty;
            mCCPAddressCalcType = A2LAddressCalcType.UseRPAddress;
            // Runs after the base constructor has set the device up; an invalid archive is logged
            // and leaves PartialConfigurationData null.
            UpdateConfigurationDataFromProgramArchive(programArchive);
        }

        /// <summary>
        /// A new service object is built on every read of this property.
        /// </summary>
        public override IFirmwareUpdateService FirmwareUpdateService => new MS25FirmwareUpdateService(this);

        public override List<Channel> GetLoggerMeasurableChannels(AvailableChannelsMode mode, bool elementsForMeasurementSheet)
        {
            // Only engine controllers may be asked; any other configuration gets
            // NotSupportedException.
            if (!isEngineController())
                throw new NotSupportedException("Unsupported call");
            
            // Sensors packager/Can out data can be selected in measurement area only
            if (elementsForMeasurementSheet)
                return base.GetLoggerMeasurableChannels(mode, true);

            return new List<Channel>(); // All measurable data is in measurement data
        }

        protected internal override Exception LicenseIssueException
        {
            get
            {
                // Null when the MS25 Sport license is present; otherwise an exception object is
                // returned to the caller, not thrown here.
                if (!LicenseVerifier.LicenseProperties.LicenseMS25Sport)
                    return new RcLicenseException(this, string.Format(App.Properties.Resources.strDeviceLicenseException, getTypeName()));
                return null;
            }
        }

        /// <summary>
        /// Returning false reports that characteristics are not written to the ECU at par file
        /// import; the override is sealed, so DeviceMS46 keeps it.
        /// </summary>
        internal sealed override bool WriteCharacteristicsToECUAtParFileImport()
        {
            return false;
        }

        public override Device.HexIds getHexId()
        {
            return Device.HexIds.HEXID_NONE;
        }

        protected internal override string getDeviceDescriptionPath()
        {
            return "\\DeviceDescriptions\\MS25Sport";
        }

        public override Image getImageSmall2D()
        {
            return App.Properties.Resources.MS25SPORT_16x16;
        }

        public override Image getImageSmall3D()
        {
            return App.Properties.Resources.MS25SPORT_48x48_3D;
        }

        public override Image getImageDevice2D()
        {
            return App.Properties.Resources.MS25SPORT_48x48;
        }

        public override Image getImageRibbonLarge()
        {
            return App.Properties.Resources.MS25SPORT_32x32_3D;
        }
        
        public override TransferResult HandleTransferError(TransferResult error)
        {
            RcLogger.Warn(this, string.Format("Received error code {0} ({1}) on transfering data. Trying to handle it...", error.ErrorCode, error.ErrorMessage));
            // Error codes 1, 2, 3, 33 and 51 are handled as full device memory, and the user is
            // offered a full reflash instead. Every other code goes to the base handler, and so do
            // these codes when no MainView form is open.
            switch(error.ErrorCode)
            {
                case 1:
                case 2:
                case 3:
                case 33:
                case 51:
                {
                    Form form = Application.OpenForms["MainView"];
                    if (form != null)
                    {
                        // Invoke runs the prompt on the thread that owns the main form and waits
                        // for its TransferResult, so the message box is shown from that UI thread
                        // whatever thread called this handler.
                        return (TransferResult)form.Invoke(new Func<TransferResult>(() =>
                        {
                            DialogResult result = MessageBox.Show(TaskDialog.MainFormHandle, App.Properties.Resources.strDevMemFull,
                                    Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                            if (result != DialogResult.OK)
                            {
                                // Cancel hands back the original error unchanged.
                                return error;
                            }
                            // On OK the result of the reflash is returned; if the flash dialog is
                            // not confirmed, that result is the original error again.
                            return CreateHexFileAndFlash(error);
                        }));
                    }
                    break;
                }
            }
            return base.HandleTransferError(error);
        }

        internal sealed override bool setProgramArchive(string programArchive, string dataPath, bool mergeCharacteristics, bool checkCanOutConsistency)
        {
            // The configuration text is refreshed before the base stores the archive, so a later
            // flash packs the text from this archive; an unreadable archive clears it.
            UpdateConfigurationDataFromProgramArchive(programArchive);
            return base.setProgramArchive(programArchive, dataPath, mergeCharacteristics, checkCanOutConsistency);
        }

        private protected override bool activateDataset(Dataset dataSet)
        {
            if (base.activateDataset(dataSet))
            {
                // A successful activation is followed by a reflash. The passed error is what
                // CreateHexFileAndFlash returns when the flash dialog is not confirmed, so
                // activation then reports false.
                return CreateHexFileAndFlash(TransferResult.Error(uint.MaxValue, "Flashing the device was cancelled or failed.")).IsSuccess;
            }
            return false;
        }

        /// <summary>
        /// Text of the archive's chosen .cnf entry, set by
        /// UpdateConfigurationDataFromProgramArchive and written back under PartialName when
        /// flashing; hidden from property grids.
        /// </summary>
        [Browsable(false)]
        public string PartialConfigurationData { get; set; }

        /// <summary>
        /// Builds a flashable program archive from the current work page and flashes it. It returns
        /// its own error without creating files when the configuration text or the seed-and-key
        /// file is missing. It returns Success after a confirmed flash, and the caller's error when
        /// the dialog ends any other way.
        /// </summary>
        private TransferResult CreateHexFileAndFlash(TransferResult error)
        {
            if (string.IsNullOrEmpty(PartialConfigurationData))
            {
                return TransferResult.Error(uint.MaxValue, "Device configuration data is missing.");
            }

            // Plain string concatenation, so any separator between the box's expanded files path
            // and SeedFile must come from one of the two values.
            var seedKeyPath = ((Box)BoxElement.mBox).ExpandedFilesPath + SeedFile;
            if (!File.Exists(seedKeyPath))
            {
                return TransferResult.Error(uint.MaxValue, "Seed&Key file " + SeedFile + " is missing.");
            }

            string programArchivePath = null;
            try
            {
                // save the work page of the device to a temporary hex file
                string exeFileName = Path.ChangeExtension(ApplicationPaths.GetTemporaryFile(), "hex");
                var memory = mDeviceMemory.CreateBaseMemory(false, true, false);
                // Saves the work page, together with the A2L module's EPK, to the temporary .hex
                // file; a false return aborts before any archive is made.
                if (!memory.save2File(exeFileName, DevicePage.WorkpageReference, mA2LDataProvider.Module.ModPar.Epk, 32))
                {
                    return TransferResult.Error(uint.MaxValue, "Unable to save work page data to a hex file.");
                }

                // pack new hex file, configuration data and seed&key file into a temp zip file
                programArchivePath = ApplicationPaths.GetTemporaryFile();
                using (var zip = new SafeZipFile())
                {
                    // The hex file and the seed-and-key file are placed under strPSTPath, while
                    // the configuration text is added straight from the string under PartialName.
                    zip.AddFile(exeFileName, strPSTPath);
                    zip.AddEntry(PartialName, PartialConfigurationData);
                    zip.AddFile(seedKeyPath, strPSTPath);
                    zip.Save(programArchivePath);
                }
                // The hex file is deleted once it is inside the saved zip; the zip itself is
                // removed in the finally block on every exit.
                IOOperation.SaveFileDelete(exeFileName);

                var validationOverrideController = new PSTVRulesOverrideController(this);

                // flash ecu with new hex file
                using (MS25FlashDlg programDlg = new MS25FlashDlg(validationOverrideController.FileUsageWithOverride, false, programArchivePath))
                {
                    if (programDlg.ShowDialog(TaskDialog.MainFormHandle) == DialogResult.OK)
                    {
                        // After a confirmed flash the work page is copied to flash page 1, so the
                        // model's flash page holds what was just written, and resources are
                        // rebuilt from that state.
                        this.copyPage2Page(DevicePage.WorkpageReference, DevicePage.Flashpage1Reference);
                        this.recreateResources();
                        return TransferResult.Success();
                    }
                }
            }
            finally
            {
                IOOperation.SaveFileDelete(programArchivePath);
            }
            return error;
        }

        /// <summary>
        /// Resets PartialConfigurationData, copies the archive to a temporary location and reads
        /// one .cnf entry from it as text. The temporary copy is deleted in the finally block
        /// whether or not reading succeeds.
        /// </summary>
        private void UpdateConfigurationDataFromProgramArchive(string programArchive)
        {
            string programArchivePath = null;
            try
            {
                PartialConfigurationData = null;
                var result = PaExtractor.CopyProgramArchiveToTempFolder(programArchive, out programArchivePath, FileUsage, null);
                // An invalid archive is logged and leaves the property null.
                if (!result.IsValid)
                {
                    RcLogger.Error(this, result.Message);
                    return;
                }

                using (var zip = new SafeZipFile(programArchivePath))
                {
                    var configEntries = zip.Entries.Where(x => x.FileName.EndsWith(".cnf", StringComparison.OrdinalIgnoreCase));
                    // The entry whose lowercased name equals PartialName wins, else the first .cnf
                    // entry in archive order. With RaceCon/Partial.cnf and racecon/full.cnf both
                    // present, the first is taken; with only racecon/full.cnf, that one is taken;
                    // with no .cnf entry the property stays null.
                    var cnfEntry = configEntries.FirstOrDefault(x => x.FileName.ToLower() == PartialName) ?? configEntries.FirstOrDefault();
                    if (cnfEntry != null)
                    {
                        using (var zipEntryStream = new MemoryStream())
                        {
                            cnfEntry.Extract(zipEntryStream);
                            // Decoded with Encoding.Default, whose code page depends on the
                            // runtime and the system.
                            PartialConfigurationData = Encoding.Default.GetString(zipEntryStream.ToArray());
                        }
                    }
                }
            }
            finally
            {
                PaExtractor.DeleteTempProgramArchive(programArchivePath);
            }
        }
    }
}
