using System.Windows.Forms;
using log4net;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// Configuration steps for this device wizard.
    /// </summary>
    public interface IPPM2DeviceConfiguration
    {
        /// <summary>
        /// Sets the address used for later program archive operations.
        /// </summary>
        void SetIPAddress(string ipAddress);

        /// <summary>
        /// Selects the new program archive.
        /// </summary>
        void SelectNewProgramArchive();

        /// <summary>
        /// Sets the new program archive.
        /// </summary>
        /// <param name="pstFile">The program update file</param>
        /// <param name="mergeCharacteristics">if set to <c>true</c> the characteristics should be migrated.</param>
        /// <param name="preserveDataset">if set to <c>true</c> the dataset should be preserved.</param>
        bool SetNewProgramArchive(string pstFile, bool mergeCharacteristics, bool preserveDataset);

        /// <summary>
        /// Sets the new program archive.
        /// </summary>
        /// <param name="hostIP">The host IP.</param>
        /// <param name="ecuDef">The ECU definition.</param>
        /// <param name="pstFile">The program archive</param>
        /// <param name="mergeCharacteristics">if set to <c>true</c> the characteristics should be migrated.</param>
        /// <param name="preserveDataset">if set to <c>true</c> the dataset should be preserved.</param>
        bool SetNewProgramArchive(string hostIP, Common.MS6DeviceDescription.ECU ecuDef, string pstFile, bool mergeCharacteristics, bool preserveDataset);
    }
}
