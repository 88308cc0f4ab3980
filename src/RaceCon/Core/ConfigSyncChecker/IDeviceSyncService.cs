using RaceCon.Model.Devices;

namespace RaceCon.Core.ConfigSyncChecker
{
    public interface IDeviceSyncService
    {
        /// <summary>
        /// Method for device sync manager page.
        /// I will check for changes and updat device environment timestamps.
        /// For none MS6 only sync changes will be checked.
        /// </summary>
        Device.ConfigurationState ComputeAndCheckConfigState(bool fromFirstConnect);

        /// <summary>
        /// Method for device sync.
        /// Does setConfig if config is not in sync with device.
        /// For MS6 only sync will be checked and updated.
        /// </summary>
        Device.ConfigurationState SynchronizeWithDevice();
    }
}
