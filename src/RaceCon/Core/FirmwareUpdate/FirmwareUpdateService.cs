using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.GuiLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using System.Windows.Forms;

namespace RaceCon.Core.FirmwareUpdate
{
    /// <summary>
    /// Choices returned by the flash dialog.
    /// </summary>
    struct FlashDialogResult
    {
        /// <summary>
        /// Paths to the files chosen for flashing.
        /// </summary>
        public string A2lFile;
        public string DataFile;
        public string PstFile;

        /// <summary>
        /// True:   If true the current configuration characteristics are merged to the new A2lFile.
        /// False:  If false the new A2lFile is the new configuration base.
        /// </summary>
        public bool MergeCharacteristics;

        /// <summary>
        /// True:   If true the configuration shouldn't be changed.
        /// False:  If false the configuration should be changed to the default configuration.
        /// </summary>
        public bool PreserveDataset;
    }

    /// <summary>
    /// Flashes one ECU per call.
    /// </summary>
    public interface IFirmwareUpdateService
    {
        /// <summary>
        /// This method is used to flash a single ECU and requires all relevant flash data to be present. If not the user is asked for the correct files.
        /// If the ECU has no internal calibration memory it is assumed that a data file is required to flash the ECU correctly. If no data file is found or
        /// the given data file is not valid after asking the user to select a new one the flash process is aborted.
        /// </summary>
        void Run();
    }
}
