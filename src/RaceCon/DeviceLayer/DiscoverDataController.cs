using System;
using System.Collections.Generic;
using System.Linq;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// A Device can have multiple IP addresses depending on it installation location.
    /// This struct is used to store the neccessary information.
    /// </summary>
    public class DiscoverDeviceData
    {
        //Gets the installation location
        public readonly PhysicalPlatformSensorBox.InstallLocations InstallLocation;

        //Gets the IP-Address to the based on the InstallLocation
        public readonly string IPAddress;

        /// <summary>
        /// Creates a new <see cref="DiscoverDeviceData"/> used to discover a device.
        /// </summary>
        /// <param name="installLoc">Devices install location</param>
        /// <param name="ip">Devices IP address</param>
        public DiscoverDeviceData(PhysicalPlatformSensorBox.InstallLocations installLoc, string ip)
        {
            // Both fields are readonly, so an entry never changes after it is built; lists are
            // replaced or cleared instead.
            InstallLocation = installLoc;
            IPAddress = ip;
        }
    }

    /// <summary>
    /// Static class used to admistrate the discover data of devices.
    /// </summary>
    public static class DiscoverDataController
    {
        /// <summary>
        /// Contains all neccessary discover data for each device.
        /// </summary>
        private static readonly Dictionary<BoxElementType, IList<DiscoverDeviceData>> DiscoverData =
            new Dictionary<BoxElementType, IList<DiscoverDeviceData>>();

        /// <summary>
        /// Contains possible device locations.
        /// </summary>
        private static readonly IList<DiscoverDeviceData> DefaultDiscoverLocations = new List<DiscoverDeviceData>();

        /// <summary>
        /// The default locations must be filled before the device defaults are built, because those
        /// copy this list.
        /// </summary>
        static DiscoverDataController()
        {
            //Create static data for front left to rear right
            for (ushort locAndPid = (ushort)PhysicalPlatformSensorBox.InstallLocations.FrontLeft;
                locAndPid <= 47; locAndPid++)
            {
                //default discover PID is 40 higher than the device id
                var deviceId = (ushort)(locAndPid - 40);
                string ip = $"10.10.0.{211 + deviceId}";
                // 40 + deviceId equals locAndPid, so each entry's location is the loop value
                // itself.
                DefaultDiscoverLocations.Add(new DiscoverDeviceData((PhysicalPlatformSensorBox.InstallLocations)(ushort)(40 + deviceId), ip));
            }

            // DDU9, DDU10 and C80 get their own copies with a platform entry in front, so
            // replacing or clearing them leaves the shared defaults untouched.
            DiscoverData[BoxElementType.DDU9] = GetDDU9DiscoverDefaults();
            DiscoverData[BoxElementType.DDU10] = GetDDU10DiscoverDefaults();
            DiscoverData[BoxElementType.M60] = DefaultDiscoverLocations;
            DiscoverData[BoxElementType.MSI60] = DefaultDiscoverLocations;
            DiscoverData[BoxElementType.CG65] = DefaultDiscoverLocations;
            DiscoverData[BoxElementType.PlatformLoggerC80] = GetC80DiscoverDefaults();
        }

        /// <summary>
        /// Gets the IP-Address for a device based on its BoxElementType and its
        /// pid.
        /// </summary>
        /// <param name="devType">Device type of device.</param>
        /// <param name="pid">Discover PID</param>
        /// <returns>IP as string-type. Empty string type if invalid devType / pid.</returns>
        public static string GetIP(BoxElementType devType, ushort pid)
        {
            // The PID is cast straight to an install location, so PID and location share the same
            // numbers.
            return GetIP(devType, (PhysicalPlatformSensorBox.InstallLocations)pid);
        }

        /// <summary>
        /// Gets the IP-Address for a device based on its BoxElementType and its
        /// install location.
        /// </summary>
        /// <param name="devType">Device type of device.</param>
        /// <param name="location">Install location.</param>
        /// <returns>IP as string-type. Empty string type if invalid devType / location.</returns>
        public static string GetIP(BoxElementType devType, PhysicalPlatformSensorBox.InstallLocations location)
        {
            if (!DiscoverData.TryGetValue(devType, out IList<DiscoverDeviceData> ddd))
            {
                return string.Empty;
            }

            // The first entry wins, so a platform entry inserted at index 0 takes precedence over
            // a later entry with the same location.
            DiscoverDeviceData devData = ddd.FirstOrDefault(x => x.InstallLocation == location);

            // An unknown device type or location yields an empty string rather than null.
            return devData?.IPAddress ?? string.Empty;
        }

        /// <summary>
        /// Uses the <see cref="MS6DeviceDescription.ECU.DiscoverType"/> address data to edit the
        /// corresponding data-entry.
        /// </summary>
        /// <param name="beType">Device type of device.</param>
        /// <param name="discover"><see cref="MS6DeviceDescription.ECU.DiscoverType"/> element containing new
        /// PID and IPs</param>
        public static void SetDeviceDescriptionDiscoverData(BoxElementType beType,
            MS6DeviceDescription.ECU.DiscoverType discover)
        {
            List<MS6DeviceDescription.ECU.DiscoverType.Address> addresses = discover?.Addresses;
            // A missing discover element or address map leaves the current data unchanged.
            if (addresses == null)
            {
                return;
            }

            // A new list replaces the entry, so a shared default list is never modified.
            List<DiscoverDeviceData> dataway = new List<DiscoverDeviceData>();

            foreach (MS6DeviceDescription.ECU.DiscoverType.Address addr in addresses)
            {
                var ddd = new DiscoverDeviceData((PhysicalPlatformSensorBox.InstallLocations)addr.PID, addr.IP);
                dataway.Add(ddd);
            }

            DiscoverData[beType] = dataway;
        }

        /// <summary>
        /// Resets the stored discover data for a device.
        /// </summary>
        /// <param name="devType">Device type of device.</param>
        public static void RemoveDeviceDescriptionDiscoverData(BoxElementType devType)
        {
            // The indexer throws if the type has never been registered. The shared default list is
            // never cleared, since other device types still point to it.
            if (DiscoverData[devType] != DefaultDiscoverLocations)
            {
                DiscoverData[devType].Clear();
            }

            // Flags are tested in this order, so a value with several flags set takes the first
            // match.
            if ((devType & BoxElementType.DDU9) == BoxElementType.DDU9)
            {
                DiscoverData[devType] = GetDDU9DiscoverDefaults();
            }
            else if ((devType & BoxElementType.DDU10) == BoxElementType.DDU10)
            {
                DiscoverData[devType] = GetDDU10DiscoverDefaults();
            }
            else if ((devType & BoxElementType.PlatformLoggerC80) == BoxElementType.PlatformLoggerC80)
            {
                DiscoverData[devType] = GetC80DiscoverDefaults();
            }
            //Use default device discover locations
            else if ((devType & BoxElementType.M60) == BoxElementType.M60 ||
                     (devType & BoxElementType.MSI60) == BoxElementType.MSI60 ||
                     (devType & BoxElementType.CG65) == BoxElementType.CG65)
            {
                DiscoverData[devType] = DefaultDiscoverLocations;
            }
            else
            {
                // Unknown types throw only after the old list was cleared.
                throw new NotSupportedException($"Device type {devType} has currently no" +
                    " Discover Protocol support implemented!");
            }
        }

        /// <summary>
        /// Converts from <see cref="BoxElementType"/> to <see cref="MS6DeviceDescription.DiscoverTypes"/>.
        /// </summary>
        /// <param name="devType">Device type of device.</param>
        internal static MS6DeviceDescription.DiscoverTypes ConvertBoxElementTypeToDiscoverType(
            BoxElementType devType)
        {
            // Both display types map to the same discover type.
            if ((devType & BoxElementType.DDU9) == BoxElementType.DDU9 ||
                (devType & BoxElementType.DDU10) == BoxElementType.DDU10)
            {
                return MS6DeviceDescription.DiscoverTypes.Display;
            }

            if ((devType & BoxElementType.M60) == BoxElementType.M60)
            {
                return MS6DeviceDescription.DiscoverTypes.M60;
            }

            if ((devType & BoxElementType.MSI60) == BoxElementType.MSI60)
            {
                return MS6DeviceDescription.DiscoverTypes.MSI60;
            }

            if ((devType & BoxElementType.CG65) == BoxElementType.CG65)
            {
                return MS6DeviceDescription.DiscoverTypes.CAN_Gateway;
            }

            if ((devType & BoxElementType.PlatformLoggerC80) == BoxElementType.PlatformLoggerC80)
            {
                return MS6DeviceDescription.DiscoverTypes.Logger;
            }

            throw new NotSupportedException($"Device type {devType} has currently no" +
                                            " Discover Protocol support implemented!");
        }

        /// <summary>
        /// Gets all available locations for a device.
        /// </summary>
        /// <param name="devType">Device type of device.</param>
        public static IList<string> GetPossibleInstallLocations(BoxElementType devType)
        {
            if (!DiscoverData.TryGetValue(devType, out IList<DiscoverDeviceData> ddds))
            {
                // An unregistered type yields an empty list, not an exception.
                return new string[0];
            }

            return ddds.Select(x => EnumDesc.GetDescription(x.InstallLocation)).ToList();
        }

        /// <summary>
        /// Gets DDU default Discover data.
        /// </summary>
        private static IList<DiscoverDeviceData> GetDDU9DiscoverDefaults()
        {
            // Copies the shared defaults so the insertion below never reaches other device types.
            List<DiscoverDeviceData> ddds = new List<DiscoverDeviceData>(DefaultDiscoverLocations);
            //add DDU Platform Data
            ddds.Insert(0, new DiscoverDeviceData(PhysicalPlatformSensorBox.InstallLocations.DefaultDDU9, "10.10.0.208"));

            return ddds;
        }

        /// <summary>
        /// Gets DDU10 default Discover data.
        /// </summary>
        private static IList<DiscoverDeviceData> GetDDU10DiscoverDefaults()
        {
            List<DiscoverDeviceData> ddds = new List<DiscoverDeviceData>(DefaultDiscoverLocations);
            //add DDU Platform Data
            ddds.Insert(0, new DiscoverDeviceData(PhysicalPlatformSensorBox.InstallLocations.DefaultDDU10, "10.10.0.207"));

            return ddds;
        }

        /// <summary>
        /// Getes C80 default Discover data.
        /// </summary>
        private static IList<DiscoverDeviceData> GetC80DiscoverDefaults()
        {
            List<DiscoverDeviceData> ddds = new List<DiscoverDeviceData>(DefaultDiscoverLocations);
            //add C80 Platform Data
            ddds.Insert(0, new DiscoverDeviceData(PhysicalPlatformSensorBox.InstallLocations.DefaultC80, "10.10.0.205"));

            return ddds;
        }
    }
}
