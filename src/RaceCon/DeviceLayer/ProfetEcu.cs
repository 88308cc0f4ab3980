using App.Properties;
using RaceCon.Common;
using System;
using System.Linq;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// Simple wrapper to make it easier to access profet data
    /// </summary>
    [CodeAnalysisSuppression(rule: "HeuristicUnreachableCode", Justification = "Flawed rule: https://youtrack.jetbrains.com/issue/RIDER-9391")]
    public sealed class ProfetEcu
    {
        /// <summary>
        /// (Model) Type associated with this ECU, e.g. RaceConDevice or OptoFlashxc2366m
        /// </summary>
        public readonly Type Type;

        /// <summary>
        /// Connection information for this ECU
        /// </summary>
        private readonly Common.PROFET.ECUIPADDRESS mEntry;

        /// <summary>
        /// Name of this ECU
        /// </summary>
        public string Name => mEntry.Name;

        /// <summary>
        /// IP-Address of this ECU
        /// </summary>
        public string IpAddress => mEntry.IPAddress;

        /// <summary>
        /// @c true if this ECU shall participate in discovery
        /// </summary>
        public bool Discover => mEntry.DefaultPid >= 0;

        /// <summary>
        /// @c true if multiple ECUs sharing the same IP-Address should be permitted
        /// </summary>
        public bool MultiApp => mEntry.MultiApp;

        /// <summary>
        /// @c true if SSH should be used instead of telnet
        /// </summary>
        public bool UseSsh => mEntry.UseSsh;

        /// <summary>
        /// @c true if RaceCon should upload log files to Syslog
        /// </summary>
        public bool SyslogUpload => mEntry.SyslogUpload;

        /// <summary>
        /// Passed straight through from the entry; this wrapper adds no rule of its own for it.
        /// </summary>
        public bool DisplaySyslogUploadWarning => mEntry.DisplaySyslogUploadWarning;

        /// <summary>
        /// Default PID of this device
        /// </summary>
        public byte DefaultPid => (byte)mEntry.DefaultPid;

        /// <summary>
        /// Returns the underlying connection info of this ECU
        /// </summary>
        public Common.PROFET.ECUIPADDRESS Entry => mEntry;

        /// <summary>
        /// Construct a wrapper around the given profet ECU entry
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="type"></param>
        private ProfetEcu(Common.PROFET.ECUIPADDRESS entry, Type type)
        {
            Type = type;
            mEntry = entry;
        }

        /// <summary>
        /// Convert this ECU to string
        /// </summary>
        /// <returns>Name of the device</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Get the default location as string of this ECU
        /// </summary>
        /// <returns>Name of the location or "Unknown"</returns>
        public string GetDefaultLocationStr()
        {
            // Falls back to the undefined-location text when no discover location carries this
            // PID, including a negative PID that wraps to a byte value no location matches.
            return PhysicalPlatformSensorBox.DiscoverLocations.FirstOrDefault(x => x.PID == DefaultPid)?.Name ?? Resources.strUndefined;
        }

        /// <summary>
        /// Factory to create a wrapper object
        /// </summary>
        /// <param name="ecuIpAddress"></param>
        /// <returns>A new ProfetEcu, on error null</returns>
        public static ProfetEcu FromEcuIpAddress(Common.PROFET.ECUIPADDRESS ecuIpAddress)
        {
            try
            {
                // Type.GetType returns null rather than throwing for an unknown DeviceType, so the
                // wrapper can still be built with a null Type; only a malformed type name or load
                // failure reaches the catch.
                var type = Type.GetType("RaceCon.Model.Devices." + ecuIpAddress.DeviceType);
                return new ProfetEcu(ecuIpAddress, type);
            }
            catch (Exception ex)
            {
                // Callers must check the result for null; a bad entry is logged and skipped
                // instead of aborting the whole profet load.
                RcLogger.Error(typeof(ProfetEcu), "Error parsing type of ECU from Profet XML (" + ecuIpAddress.DeviceType + ")",
                    ex);
                return null;
            }
        }
    }
}
