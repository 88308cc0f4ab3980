using System;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Allows logging of a channel.
    /// </summary>
    public interface IRecordingSupport
    {

        #region [public functions]

        /// <summary>
        /// gets a boolean whether a given element device supports any kind of sensors
        /// </summary>
        bool SupportsRecording
        {
            // Read-only; it says whether recording can be used for this element.
            get;
        }

        /// <summary>
        /// deletes the recording data
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">event arguments</param>
        void onDeleteRecordingData(object sender, EventArgs e);

        #endregion

    }
}
