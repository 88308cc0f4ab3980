using System;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Defines an object to maintain a program archive for a device or a GRD.
    /// </summary>
    public interface IDeviceArchiveBased : IDeviceA2LBased
    {
        /// <summary>
        /// gets or sets the program archive
        /// </summary>
        String ProgramArchive
        {
            // The archive is held as a string.
            get;
            set;
        }

        /// <summary>
        /// Manage handover of modifications regarding to versions
        /// Ensure, that modification from old versions are not lost
        /// </summary>
        /// <param name="sender">object requesting</param>
        /// <param name="e">event arguments</param>
        void onChangeProgramArchive(object sender, EventArgs e);
    }
}
