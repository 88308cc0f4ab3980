using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.Core.CharacteristicConfigurationService;
using RaceCon.Core.ChangeTrackerService;
using RaceCon.Core.ConfigSyncChecker;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.DeviceLayer;

namespace RaceCon.Model
{
    /// <summary>
    /// Generic device interface.
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets the active page.
        /// </summary>
        /// <value>
        /// The active page.
        /// </value>
        DevicePage ActivePage { get; }
        /// <summary>
        /// Gets the pid.
        /// </summary>
        /// <value>The pid.</value>
        sId Id { get; }
        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
        /// <summary>
        /// Gets the byte order.
        /// </summary>
        /// <value>
        /// The  ByteOrder.
        /// </value>
        ByteOrders ByteOrder { get; }
        /// <summary>
        /// Gets the connection state.
        /// </summary>
        /// <value>The connection state.</value>
        ConnectionState ConnectionState { get; }
        /// <summary>
        /// Get the CCP address calculation type to detect if CCP address calculation has to be applied in A2LTaskManager.
        /// </summary>
        /// <value>The CCP protocol type.</value>
        A2LAddressCalcType CCPAddressCalcType { get; }
        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <value>The ip address.</value>
        string IPAddress { get; }

        /// <summary>
        /// Gets the A2L module for this device.
        /// </summary>
        A2LModule GetA2LModule();

        /// <summary>
        /// Gets device checksums.
        /// </summary>
        /// <param name="kind">Kind of checksum to get.</param>
        /// <returns>Checksum array with checksums of requested data.</returns>
        uint[] getChecksums(DevicePage kind);

        /// <summary>
        /// Gets measurement by A2L measurement name.
        /// </summary>
        /// <param name="measurementName">Name of the measurement.</param>
        /// <returns>Measurement instance of the device.</returns>
        A2LMeasurement GetA2LMeasurement(string measurementName);

        /// <summary>
        /// Gets the EPK address.
        /// </summary>
        /// <returns>EPK address of the device.</returns>
        uint getEPKAddress();

        /// <summary>
        /// Handles the transfer error.
        /// </summary>
        /// <param name="error">The error.</param>
        TransferResult HandleTransferError(TransferResult error);

        /// <summary>
        /// Gets memory segment address on the device from device memory segment type. Hashes are identified by dedicated type ordinal,
        /// so different hashes per segment are possible.
        /// </summary>
        /// <param name="devSegment">Type of device specific memory segment.</param>
        /// <returns>Starting address of the memory segment on the device.</returns>
        uint GetMemoryAddressWithPID(DeviceMemorySegment devSegment);

        /// <summary>
        /// Devices check their own and the connected devices sw compatibility and a sw version change.
        /// If a sw version change is detected, version mismatch will not be indicated.
        /// </summary>
        bool IsFailSafeCheckAllowed();

        /// <summary>
        /// Gets the remote file service.
        /// </summary>
        /// <value>
        /// The remote file service.
        /// </value>
        IRemoteFileService RemoteFileService { get; }

        /// <summary>
        /// Gets the device synchronization service.
        /// </summary>
        /// <value>
        /// The device synchronization service.
        /// </value>
        IDeviceSyncService DeviceSyncService { get; }

        /// <summary>
        /// Device specific implementation for characteristic configuration exchange.
        /// </summary>
        ICharacteristicConfigurationService CharacteristicConfigurationService { get; }

        /// <summary>
        /// Gets the change tracker service.
        /// </summary>
        IChangeTrackerService ChangeTrackerService { get; }

        /// <summary>
        /// Gets the configuration file service.
        /// </summary>
        IFileConfigurationService FileConfigurationService { get; }

        /// <summary>
        /// Gets currently active configuration parts as configuration file.
        /// </summary>
        IConfigurationFileBuilder ConfigurationFileBuilder { get; }
        /// <summary>
        /// Remote shell access to the device.
        /// </summary>
        IRemoteShellService RemoteShellService { get; }

        /// <summary>
        /// One fault of the fault memory as text.
        /// </summary>
        string getSingleFaultString(SingleFault fault);
    }
}
