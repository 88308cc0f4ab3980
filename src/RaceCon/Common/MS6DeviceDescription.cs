/*
 * Reads a device description from XML and derives from it the values the rest of the program uses.
 * A single XmlSerializer built for the root type turns a file or a stream into an
 * MS6DeviceDescription. Its Devices array holds ECU and DLP entries, and lookup methods pick one
 * of them by device type or by whether it can be discovered. Many nested types keep XML lists in
 * dictionaries: an array property's setter fills the dictionary that code reads, and its getter
 * rebuilds the array for writing. Connector helpers expand a connector's Additional text into pin
 * names and find names claimed by more than one connector. The ToString overrides build an
 * indented feature summary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Common
{
    using static ECC;

    /// <summary>
    /// This is the serialization class for storing device features.
    /// </summary>
    [XmlRoot("DeviceDescription")]
    public sealed class MS6DeviceDescription
    {
        # region public fields

        [XmlAttribute]
        public string HostIP;
        [XmlAttribute]
        public string SuggestedRaceConVersion;
        [XmlAttribute]
        public string RequiredRaceConVersion;
        public string SuggestedRaceConVersionWarningMessage;
        /// <summary>
        /// Each child element becomes one entry in document order. An &lt;ECU&gt; element yields an
        /// ECU instance and a &lt;DLP&gt; element yields a DLP instance. The lookups below depend
        /// on that runtime type, and they and ToString all expect the array to be non-null.
        /// </summary>
        [XmlElement("ECU", typeof(ECU))]
        [XmlElement("DLP", typeof(DLP))]
        public ECU[] Devices;
        #endregion

        // max 516 bytes telegram length on UDP-RDAQ communication layer!
        public const uint MAX_BYTES_SEQUENCELIST_MBA = 468; // leaves space for 48 bytes of management/timestamp data

        public const int MAX_CHANNELS_MBA = 114;    // Note: always zero padded to 114 byte, even if no measurements are in it.
        /// <summary>
        /// Together with MAX_BYTES_SEQUENCELIST_MBA this is the default MeasByNameLimits set by the
        /// DATALOGGINGLIMITS constructor: 468 bytes and 23 channels.
        /// </summary>
        public const int MAX_CHANNELS_MBN = 23;     // Note: a measureByName datablock (which is a group of RECORDBLOCK_st containing a sequence of these) can carry up to 23 channel selector entries.

        private const string INDENT = "   ";
        /// <summary>
        /// Prefixes used by the ToString overrides. INDENT2 starts a feature line under the
        /// "Supports:" heading, and INDENT3 starts a detail line nested under such a feature.
        /// </summary>
        private const string INDENT2 = "      - ";
        private const string INDENT3 = "         * ";

        /// <summary>
        /// Created once, when the class is first used, and shared by both deserialize overloads.
        /// </summary>
        private static readonly XmlSerializer Serializer = SafeXmlSerializerFactory.create(typeof(MS6DeviceDescription));


        /// <summary>
        /// Opens the file read-only and passes the stream to the stream overload. The using block
        /// closes the file whether deserialization returns or throws, and a missing file throws
        /// from the FileStream constructor before any parsing.
        /// </summary>
        public static MS6DeviceDescription deserialize(string fileName)
        {
            using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return MS6DeviceDescription.deserialize(fileStream);
            }
        }

        /// <summary>
        /// Parses a complete description from the stream. Position is reset to 0 first, so a stream
        /// that has already been read is parsed from its start; the stream must therefore support
        /// seeking, or the assignment throws NotSupportedException.
        /// </summary>
        public static MS6DeviceDescription deserialize(Stream stream)
        {
            stream.Position = 0;
            // When the content does not match the expected structure, Deserialize throws an
            // InvalidOperationException that wraps the XML error.
            var deserializer = (MS6DeviceDescription)MS6DeviceDescription.Serializer.Deserialize(stream);

            return deserializer;
        }

        /// <summary>
        /// This method extracts the description text that belongs to an enum.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string getDescription<T>(T value)
            where T : struct
        {
            // For a named member, ToString gives its identifier, which is then looked up as a
            // public static field of the enum type. Example: DISPLAYRESOLUTION._800x600 gives
            // "_800x600"; that field carries the Description "800x600", and "800x600" is returned.
            string enumString = value.ToString();
            System.Reflection.FieldInfo field = typeof (T).GetField(enumString);
            // A combined flags value or an undefined number has no field of that name. For
            // example, value 3 prints as a comma-separated pair of names and 8 prints as "8", and
            // that text is returned unchanged.
            if (field == null)
            {
                return enumString;
            }
            object[] attributes = field.GetCustomAttributes(typeof (System.ComponentModel.DescriptionAttribute), false);

            // A member without a Description attribute falls back to its identifier, including the
            // leading underscore.
            if (attributes.Length == 0)
            {
                return enumString;
            }
        
            return ((System.ComponentModel.DescriptionAttribute) attributes[0]).Description;
        }

        #region overrides of base
        /// <summary>
        /// Joins each device's own summary, each followed by an empty line: the format adds a '\n'
        /// and AppendLine then adds the line terminator.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();
            foreach (var x in this.Devices)
            {
                stringBuilder.AppendLine(string.Format("{0}\n", x));
            }
            return stringBuilder.ToString();
        }
        #endregion

        /// <summary>
        /// Takes the first device whose DeviceType is DLP (LPI has the same value) and casts it to
        /// DLP. The cast yields null when that first match was read from an &lt;ECU&gt; element
        /// rather than a &lt;DLP&gt; element; later DLP entries are not considered.
        /// </summary>
        public DLP getLogger()
        {
            return this.Devices.FirstOrDefault(x => x.DeviceType == DEVICETYPE.DLP) as DLP;
        }

        /// <summary>
        /// Returns the first device, in Devices order, whose Discover section lists at least one
        /// address, or null if no device does.
        /// </summary>
        public ECU GetDiscoverableDevice()
        {
            return this.Devices.FirstOrDefault(x => x.IsDiscoverable);
        }

        /// <summary>
        /// Returns the first device typed EngECU. MASTER, DL, EVC, VCI and engine share that value,
        /// so a device given any of them also matches.
        /// </summary>
        public ECU getEngineController()
        {
            return this.Devices.FirstOrDefault(x => x.DeviceType == DEVICETYPE.EngECU);
        }

        #region used connector logic specific for MS6DeviceDescription
        /// <summary>
        /// Adds every connector name claimed by connectorRef to usedList and reports whether any of
        /// them was already there. The loop does not stop at the first conflict, so all names are
        /// still registered. Because usedList is updated in place, a caller checking several
        /// connectors in turn sees conflicts with all earlier ones. Checking the same connector
        /// twice reports a conflict the second time, and a name listed twice by one connector
        /// conflicts with itself.
        /// </summary>
        internal static bool IsConnectorUsed(IConnector connectorRef, HashSet<string> usedList)
        {
            bool conflict = false;
            foreach (var used in connectorRef.GetUsedConnectors())
            {
                // connector already in use? Set conflict flag.
                if (usedList.Contains(used))
                {
                    conflict = true;
                }
                else
                {
                    // register in used list
                    usedList.Add(used);
                }
            }
            return conflict;
        }

        /// <summary>
        /// Syntax of Connector.Additional is []'ADDITIONALPIN'{,…}.
        /// If additionals shall refer to one channel there should not be any address abbreviations used.
        /// </summary>
        /// <param name="connectorRef"></param>
        /// <returns></returns>
        internal static string[] GetUsedConnectors(IConnector connectorRef)
        {
            // Turns the comma-separated Additional text into full connector names. Spaces are
            // removed first. Every element after the first that lacks a '-' gets a prefix: the
            // first element's text up to its first '-'. When the first element has no '-', all
            // elements are kept as written. A null or empty Additional gives an empty array.
            List<string> result = new List<string>();
            if (!string.IsNullOrEmpty(connectorRef.Additional))
            {
                string[] typeArray = connectorRef.Additional.Replace(" ", string.Empty).Split(new[] { ',' });
                for (int i = 0; i < typeArray.Length; i++)
                {
                    string type = typeArray[i];

                    // not the first element, no '-' i the String  =>  
                    if (i > 0 && !type.Contains('-'))
                    {
                        int index = typeArray[0].IndexOf('-');
                        if (index >= 0)
                        {
                            // The length index+1 keeps the '-' itself. Example: "X1-5, 7, X2-3"
                            // gives "X1-5", "X1-7" and "X2-3"; "X2-3" keeps its own prefix because
                            // it already contains a '-'.
                            type = typeArray[0].Substring(0, index+1) + type;
                        }
                    }

                    result.Add(type);
                }
            }
            
            return result.ToArray();
        }

        #endregion

        #region Internal types
        /// <summary>
        /// One device entry of the description. XML attributes hold identity and options, while
        /// child elements hold logging limits, features and discovery addresses. DLP derives from
        /// this class, so code holding an ECU reference may have a DLP at runtime.
        /// </summary>
        public class ECU
        {
            /// <summary>
            /// Discovery data for a device: the IP address that answers for each PID, plus the
            /// discover group the device belongs to.
            /// </summary>
            public sealed class DiscoverType
            {
                public sealed class Address
                {
                    [XmlAttribute]
                    public string IP;
                    [XmlAttribute]
                    public byte PID;
                }

                [XmlElement("Address")]
                public List<Address> Addresses { get; set; }
                /// <summary>
                /// DefaultValue only affects writing: the attribute is left out when groupname is
                /// All. On reading, an absent attribute leaves the field at its zero value, which
                /// is also All.
                /// </summary>
                [XmlAttribute]
                [DefaultValue(DiscoverTypes.All)]
                public DiscoverTypes groupname;

                /// <summary>
                /// Returns the IP of the first address whose PID matches. First throws
                /// InvalidOperationException when no address has that PID, and Addresses must be
                /// non-null.
                /// </summary>
                public string GetIP(byte pid)
                {
                    return this.Addresses.First(x => x.PID == pid).IP;
                }
            }

            /// <summary>
            /// An absent PID attribute reads as 0, and because of DefaultValue a PID of 0 is not
            /// written back.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(typeof(byte), "0")]
            public byte PID;
            [XmlAttribute]
            public DEVICETYPE DeviceType;
            [XmlAttribute]
            public string Description;
            [XmlAttribute]
            public string ShortDescription;
            [XmlAttribute]
            public string DataPath;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType PepAuthEnabled;
            [XmlAttribute]
            [DefaultValue((UInt16)0)]
            public UInt16 ECU_TYPE;
            public DATALOGGINGLIMITS DataloggingLimits;
            /// <summary>
            /// Features is a struct and can never be null, so code reads it directly and checks
            /// each reference member, such as Logger or Display, for null instead.
            /// </summary>
            public FEATURES Features;
            [XmlAttribute]
            public string PstLockName;
            
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType MeasByNameSource;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType MeasByNameSink;
            /// <summary>
            /// Telnet is both the zero value and the DefaultValue. An absent attribute therefore
            /// gives Telnet, and Telnet is never written.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(RemoteShellType.Telnet)]
            public RemoteShellType RemoteShell;

            public DiscoverType Discover;
            /// <summary>
            /// The null-conditional chain turns the comparison into null &gt; 0, which is false,
            /// when Discover or Addresses is missing.
            /// </summary>
            public bool IsDiscoverable => this.Discover?.Addresses?.Count > 0;

            /// <summary>
            /// Builds this device's part of the summary. First comes the Description, then a
            /// DataPath line, which is an empty line when DataPath is empty because the '\n' is
            /// added either way. A "Supports:" heading and one count line per feature present
            /// follow, and DLP extends this text.
            /// </summary>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine(this.Description + "\n" + (string.IsNullOrEmpty(this.DataPath) ? string.Empty : "   DataPath:" + this.DataPath));
                stringBuilder.AppendLine("   Supports:");
                if(this.Discover?.Addresses?.Count > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} Discover positions", this.Discover?.Addresses?.Count));
                }
                
                // Features is a struct, so only its HighSpeedChannels dictionary needs the null
                // check. A device without a <HighSpeedChannels> element skips this line.
                if (this.Features.HighSpeedChannels?.Count > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} HighspeedChannels defined", this.Features.HighSpeedChannels.Count));
                }
                if (this.Features.CAN_IO?.CANInterfaces?.Length > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} CAN Interfaces", this.Features.CAN_IO.CANInterfaces.Length));
                }

                return stringBuilder.ToString();
            }

            /// <summary>
            /// Return the maximale data rate as float.
            /// </summary>
            public double GetDataLoggingDataRateMax(bool forHslRates)
            {
                // Chooses the high-speed limit or the normal one. A negative rate is returned as
                // NaN. An absent element leaves rate at 0, which is returned as 0, not NaN.
                MAXDATARATE maxDataRate = forHslRates ? this.DataloggingLimits.MaxDatarateHighSpeed : this.DataloggingLimits.MaxDatarate;

                if (maxDataRate.rate >= 0f)
                {
                    return maxDataRate.rate;
                }
                else
                {
                    return double.NaN;
                }
            }
        }

        /// <summary>
        /// Base for feature elements that carry a FeatureID attribute; SUPPORTEDRATES, RECORDING
        /// and MASTERDEVICE inherit it.
        /// </summary>
        public class FeatureBase
        {
            [XmlAttribute]
            public string FeatureID;
        }

        /// <summary>
        /// Display section. DLP.ToString prints the Description text of its Resolution and checks
        /// whether its UIM has an ABS part.
        /// </summary>
        public sealed class DISPLAY
        {
            [XmlAttribute]
            [DefaultValue(DISPLAYLOCATION.Ecternal)]
            public DISPLAYLOCATION Location;
            [XmlAttribute]
            public int Version;
            [XmlAttribute]
            public int Subversion;
            /// <summary>
            /// Fields without XmlAttribute are read from child elements of the same name.
            /// </summary>
            public int PageCount;
            public DISPLAYRESOLUTION Resolution;
            public string PageDefaultChan;
            public string PageWrapAroundDefaultChan;
            public string BrightnessDefaultChan;
            public UIM UIM;
        }

        public sealed class ABS
        {
            [XmlArrayItem("ID")]
            public List<string> CANOut;
            
            /// <summary>
            /// Each CANOut entry is expected to have a two-character prefix before its hex digits.
            /// The prefix is cut off because AllowHexSpecifier accepts no prefix; for example,
            /// "0x1A0" parses to 416. The answer is false when CANOut is missing. An entry shorter
            /// than two characters, or one with non-hex digits, throws.
            /// </summary>
            public bool IsCANIdUsed(uint canId)
            {
                return CANOut?.Select(x => uint.Parse(x.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier)).Contains(canId) ?? false;
            }

            /// <summary>
            /// Uses the same parsing as IsCANIdUsed but collects every ID. A missing CANOut yields
            /// an empty list rather than null, and duplicate IDs are kept.
            /// </summary>
            public IEnumerable<uint> GetUsedCANIds()
            {
                var result = new List<uint>();
                IEnumerable<uint> canids = this.CANOut?.Select(x => uint.Parse(x.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier));
                if (canids != null)
                {
                    result.AddRange(canids);
                }
                return result;
            }
        }

        public sealed class UIM
        {
            /// <summary>
            /// The maximum number of supported log events on the device (default:100).
            /// </summary>
            [XmlAttribute]
            [DefaultValue(100)]
            public uint MaxEvents = 100;

            [XmlAttribute]
            [DefaultValue(1)]
            public int Version;

            /// <summary>
            /// The &lt;SpecialFunctions&gt; element holds &lt;Entry&gt; children, read into this
            /// list in document order. Entry sorts by ID when a caller sorts the list.
            /// </summary>
            [XmlArray("SpecialFunctions")]
            [XmlArrayItem("Entry")]
            public List<Entry> Entries;

            public InfoPanels InfoPanels;

            public ABS ABS;
        }

        public sealed class LED_Position
        {
            [XmlAttribute]
            public POSITION Position;
            [XmlAttribute]
            public int NumLeds;

            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType shiftLeds;

            [XmlAttribute]
            public string Name;
        }

        public sealed class LED
        {
            public LEDGear Gear;
            public LEDRevolution Revolution;
            [XmlArrayItem("LED_Position")]
            public LED_Position[] LED_Positions;
        }

        public sealed class TELEMETRY
        {
            [XmlAttribute]
            [DefaultValue(0)]
            public int CloudStatistic;
            [XmlAttribute]
            [DefaultValue(0)]
            public int MaxDataRate;
            [XmlAttribute]
            public int Version;

            /// <summary>
            /// Version 2 and later support a telemetry start condition, and DLP.ToString lists it
            /// only then. Version 1, or an absent attribute (which reads as 0), gives false.
            /// </summary>
            public bool SupportsCondition => this.Version >= 2;
        }

        public sealed class LOGGINGSTREAM
        {
            /// <summary>
            /// Entries are &lt;Target&gt; children of a &lt;Targets&gt; element.
            /// </summary>
            [XmlArrayItem("Target")]
            public TARGET[] Targets;

            // Only RaceCon is aware of all addresses and interfaces of the PC. So RaceCon must enter them.
            public sealed class TARGET
            {
                [XmlAttribute]
                public string Name; // e.g. "NAME OF PC"
                [XmlAttribute]
                public string IP; // e.g. "192.168.2.107"
                [XmlAttribute]
                public int Port;    // e.g. 22905

                /// <summary>
                /// Shows only the Name; IP and Port are left out of the text.
                /// </summary>
                public override string ToString()
                {
                    return this.Name;
                }
            }
        }

        public sealed class PostProcessingPlugin
        {
            [XmlAttribute]
            public string PluginFile;
            [XmlAttribute]
            public string TypeName;
        }

        /// <summary>
        /// DLP.ToString reports Count when it is above zero.
        /// </summary>
        public sealed class EventsType
        {
            [XmlAttribute]
            public int Version;
            [XmlAttribute]
            public int Count;
            [XmlAttribute]
            public int NameLen;
            [XmlAttribute]
            public int TextLen;
        }

        /// <summary>
        /// Data logger capabilities: supported logging rates, recordings, a protocol compatibility
        /// level and system-wide rate limits. Rates can be declared at logger level or per
        /// recording, and GetCombinedRates decides which of them count.
        /// </summary>
        public sealed class LOGGER
        {
            /// <summary>
            /// One &lt;SupportedRates&gt; element. Its Rates attribute may carry several
            /// LOGGINGRATE flags, and GetSupportedRates ORs them with those of the other elements.
            /// </summary>
            public sealed class SUPPORTEDRATES : FeatureBase
            {
                [XmlAttribute]
                public LOGGINGRATE Rates;
            }

            public sealed class RECORDING : FeatureBase
            {
                [XmlAttribute]
                public int Num;
                [XmlAttribute]
                public RECORDINGTYPE Type;
                [XmlAttribute]
                public string Name;

                [XmlElement("SupportedRates")]
                public SUPPORTEDRATES[] SupportedRates;

                /// <summary>
                /// ORs the Rates of this recording's SupportedRates elements; a recording without
                /// any gives 0.
                /// </summary>
                public LOGGINGRATE GetCombinedRates()
                {
                    return GetSupportedRates(SupportedRates);
                }
            }

            /// <summary>
            /// Compatibility thresholds compared with DcpCompat. Use64Conditions (2.4) is also the
            /// value assumed when DCP_Compat is absent. SupportsPreTrigger (2.5) decides whether
            /// DLP.ToString prints the pre-trigger line.
            /// </summary>
            public static readonly Version Use64Conditions = new Version("2.4");
            public static readonly Version SupportsPreTrigger = new Version("2.5");
            public static readonly Version UseDCPV4 = new Version("3.1");

            /// <summary>
            /// Rates assumed for a logger without a Recordings list. GetCombinedRates ORs them with
            /// any top-level SupportedRates.
            /// </summary>
            private static readonly LOGGINGRATE StandardRates =
                LOGGINGRATE.off |
                LOGGINGRATE._1ms | LOGGINGRATE._2ms | LOGGINGRATE._5ms | LOGGINGRATE._10ms | LOGGINGRATE._20ms |
                LOGGINGRATE._50ms | LOGGINGRATE._100ms | LOGGINGRATE._200ms | LOGGINGRATE._500ms | LOGGINGRATE._1s |
                LOGGINGRATE._1sync;

            [XmlAttribute]
            public ushort PCode;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType Stbl2Av;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType HST_DCP_store;
            [XmlAttribute]
            public string DCP_Compat;
            [XmlAttribute]
            public double PreTriggerMax;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType EventLogging;

            [XmlElement("SupportedRates")]
            public SUPPORTEDRATES[] SupportedRates;

            public DATALOGGINGLIMITSSYSTEM DataLoggingLimits;

            [XmlArrayItem("Recording")]
            public RECORDING[] Recordings;

            /// <summary>
            /// This value has priority if specified!
            /// </summary>
            private byte maxRecordings;
            /// <summary>
            /// A byte is never negative, so the check really means zero. An attribute of 0, or an
            /// absent one, falls back to the number of &lt;Recording&gt; elements. Example: no
            /// MaxRecordings attribute and three recordings gives 3, while MaxRecordings="2" gives
            /// 2 whatever the list holds. Without recordings the result stays 0.
            /// </summary>
            [XmlAttribute]
            public byte MaxRecordings
            {
                get
                {
                    if (maxRecordings <= 0 && Recordings != null)
                    {
                        return (byte)Recordings.Length;
                    }

                    return maxRecordings;
                }
                set { maxRecordings = value; }
            }

            /// <summary>
            /// Underscores in DCP_Compat become dots before parsing, so "3_1" gives version 3.1,
            /// which reaches UseDCPV4. A null or empty attribute gives 2.4. Text that is not a
            /// valid version throws from the Version constructor.
            /// </summary>
            public Version DcpCompat
            {
                get
                {
                    if (!string.IsNullOrEmpty(this.DCP_Compat))
                    {
                        return new Version(this.DCP_Compat.Replace('_', '.'));
                    }
                    return Use64Conditions;
                }
            }

            /// <summary>
            /// ORs the Rates of all given elements. Null or empty input gives 0, the empty flag
            /// set, which is not the same as LOGGINGRATE.off (value 1).
            /// </summary>
            private static LOGGINGRATE GetSupportedRates(SUPPORTEDRATES[] rates)
            {
                LOGGINGRATE rate = 0;
                if (rates != null)
                {
                    foreach (SUPPORTEDRATES logging in rates)
                    {
                        rate |= logging.Rates;
                    }
                }
                return rate;
            }

            /// <summary>
            /// Without a Recordings list, the result is StandardRates plus the top-level
            /// SupportedRates. Once a Recordings list exists, only the recordings' own rates count:
            /// StandardRates and the top-level SupportedRates are left out, and an empty list gives
            /// 0. Example: recordings that declare _1ms and _10ms give 0x2400.
            /// </summary>
            public LOGGINGRATE GetCombinedRates()
            {
                LOGGINGRATE rate = 0;
                if(this.Recordings == null)
                {
                    rate = LOGGER.StandardRates | GetSupportedRates(this.SupportedRates);
                }

                if(this.Recordings != null)
                {
                    foreach (var recording in this.Recordings)
                    {
                        rate |= recording.GetCombinedRates();
                    }
                }
                
                return rate;
            }
            
            /// <summary>
            /// Returns the first recording of the given type, or null when there is none or no
            /// Recordings list.
            /// </summary>
            public RECORDING GetRecording(RECORDINGTYPE type)
            {
                var recordings = this.Recordings;
                return recordings?.FirstOrDefault(x => x.Type == type);
            }

            /// <summary>
            /// Unlike the per-device GetDataLoggingDataRateMax, this returns the system limit as
            /// stored, negative values included. An absent element gives 0.
            /// </summary>
            public double getSystemDataRateMax(bool forHslRates)
            {
                return forHslRates ? this.DataLoggingLimits.MaxDatarateSystemHighSpeed.rate : this.DataLoggingLimits.MaxDatarateSystem.rate;
            }
        }

        public sealed class CANLIMITS
        {
            [XmlAttribute]
            public int Channels;
            [XmlAttribute]
            public int Ids;
        }

        public sealed class CANINTERFACE : ConnectorBase
        {
            public override string ConnectorId
            {
                get
                {
                    // Num is padded to at least two digits: 1 gives "CAN01" and 12 gives "CAN12".
                    // Numbers with three or more digits are not shortened.
                    return $"CAN{this.Num:D2}";
                }
            }

            [XmlAttribute]
            public int Num;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType BaudrateSwitch;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType ResistorSwitch;
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType CanFD;
            /// <summary>
            /// The initializer gives 80 MHz when the attribute is absent, because DefaultValue does
            /// not set values on reading. The DefaultValue keeps that value out of written XML.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(typeof(UInt32), "80000000")]
            public uint ClockRate = 80000000;

            /// <summary>
            /// Derives sample point limits (as percentages of the bit time) and the largest jump
            /// width for a baudrate. ndiv is the number of clock ticks per bit, rounded half away
            /// from zero. The sample point ranges from half the bit plus one tick up to half the
            /// bit plus the largest jump width. baudrate must be nonzero, or the decimal division
            /// throws.
            /// </summary>
            public void GetLimits(uint baudrate, out decimal minSP, out decimal maxSP, out uint maxSJW)
            {
                decimal ndiv = Math.Round(this.ClockRate / (decimal)baudrate, 0, MidpointRounding.AwayFromZero);
                int psmin = 1;

                decimal psmaxdivsjw = (ndiv / 2) - 1;

                // Worked example with ClockRate 80000000 and baudrate 500000: ndiv = 160 and
                // psmaxdivsjw = 79, so maxSJW = 79. minSP = (80 + 1) / 160 * 100 = 50.625, and
                // maxSP = (80 + 79) / 160 * 100 = 99.375. The cast to uint drops any fraction; for
                // example, ndiv 5 gives 1.5, so maxSJW is 1.
                maxSJW = (uint)psmaxdivsjw;

                minSP = ((ndiv / 2M) + psmin) / ndiv * 100M;
                maxSP = ((ndiv / 2M) + psmaxdivsjw) / ndiv * 100M;
            }
        }

        public sealed class AwmAdjustTime
        {
            [XmlAttribute]
            public int time_ms;
        }

        public sealed class CANIO
        {
            /// <summary>
            /// A CAN FD data-rate entry with a sample point and a jump width. Because it is a
            /// record, two entries with the same Rate, SP and SJW are equal. The protected copy
            /// constructor is what 'with' expressions use to copy the three fields.
            /// </summary>
            public record FDRate
            {
                [XmlAttribute]
                public uint Rate;
                [XmlAttribute]
                public float SP;
                [XmlAttribute]
                public uint SJW;

                protected FDRate(FDRate original)
                {
                    this.Rate = original.Rate;
                    this.SP = original.SP;
                    this.SJW = original.SJW;
                }

                /// <summary>
                /// Needed because declaring the copy constructor removes the implicit parameterless
                /// one, and XmlSerializer needs a parameterless constructor to create list items.
                /// </summary>
                public FDRate()
                {
                }

                /// <summary>
                /// Integer division truncates: 2000000 shows as "2000 kBit/s" and 5500 shows as "5
                /// kBit/s".
                /// </summary>
                public override string ToString()
                {
                    return $"{this.Rate / 1000} kBit/s";
                }
            }

            [XmlAttribute]
            public int Version;
            public CANLIMITS CANin;
            public CANLIMITS CANOut;
            [XmlAttribute]
            public string CanBusTimingPar;
            [XmlArrayItem(typeof(CANOutChecksum))]
            public CANOutChecksum[] CANOutChecksums;
            /// <summary>
            /// The &lt;CANInterface&gt; elements sit directly under the CAN_IO element, without a
            /// wrapper element. GetCANInterface and GetConnectors read this array.
            /// </summary>
            [XmlElement("CANInterface")]
            public CANINTERFACE[] CANInterfaces;
            [XmlArrayItem(typeof(FDRate))]
            public List<FDRate> FDRates;
        }

        /// <summary>
        /// Used for both CCPMaster and XCPMaster. An InstanceNum above zero makes DLP.ToString
        /// report the count.
        /// </summary>
        public sealed class MASTERDEVICE : FeatureBase
        {
            [XmlAttribute]
            public int InstanceNum;
            [XmlAttribute]
            public int MaxChannel;
            [XmlAttribute]
            public int MaxDAQ;
        }

        /// <summary>
        /// A data logger entry: everything an ECU has, plus PEP feature names and a longer summary
        /// that covers telemetry, logger, display, pins, evaluation modules, master devices and
        /// events.
        /// </summary>
        public sealed class DLP : ECU
        {
            public struct PEP_Feature
            {
                [XmlAttribute]
                public string Name;
                [XmlAttribute]
                public string Description;
            }

            /// <summary>
            /// Read from a &lt;PEP_Features&gt; element with one &lt;PEP_Feature&gt; child per
            /// feature; each child gives Name and Description as attributes.
            /// </summary>
            [XmlArray]
            public PEP_Feature[] PEP_Features;

            /// <summary>
            /// Extends the ECU summary. Each block appears only when its section exists, so a
            /// logger without telemetry or a display still prints. Feature lines use INDENT2, and
            /// per-rate or per-recording details use INDENT3.
            /// </summary>
            public override string ToString()
            {
                StringBuilder stringBuilder = new StringBuilder(base.ToString());
                TELEMETRY telemetry = this.Features.Telemetry;
                if (telemetry != null && telemetry.SupportsCondition)
                {
                    stringBuilder.AppendLine("      - A Telemetry start condition");
                }
                LOGGER logger = this.Features.Logger;
                if (logger != null)
                {
                    var dcpCompat = logger.DcpCompat;
                    // Pre-trigger settings need DCP compatibility 2.5 or later. When DCP_Compat is
                    // absent, the assumed 2.4 leaves this line out.
                    if (dcpCompat >= LOGGER.SupportsPreTrigger)
                        stringBuilder.AppendLine("      - Setting Pretrigger values");
                    // The resource text is formatted with MaxRecordings as the first argument and
                    // PCode as the second.
                    stringBuilder.AppendLine(INDENT2 + string.Format(App.Properties.Resources.strDLPMsg, logger.MaxRecordings, logger.PCode));
                    LOGGINGRATE rate = logger.GetCombinedRates();
                    // A rate of 0 means no rates at all and prints nothing. Otherwise the enum
                    // value prints as its comma-separated flag names.
                    if ((uint)rate > 0)
                        stringBuilder.AppendLine(INDENT3 + string.Format(App.Properties.Resources.strRateMsg, rate));
                    if (logger.Recordings != null)
                        foreach (LOGGER.RECORDING recording in logger.Recordings)
                        {
                            rate = recording.GetCombinedRates();
                            if ((uint)rate > 0)
                                stringBuilder.AppendLine(INDENT3 + string.Format(App.Properties.Resources.strRecRateMsg, recording.Name, rate));
                        }
                }
                if (this.Features.Display != null)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} Display, resolution: ({1})", this.Features.Display.Location, getDescription(this.Features.Display.Resolution)));
                    if (this.Features.Display.UIM?.ABS != null)
                    {
                        stringBuilder.AppendLine(INDENT3 + "UIM " + App.Properties.Resources.strMenuABSName + " support");
                    }
                }

                // These counts come from the dictionaries that the Pins and EvaluationModules
                // setters fill during reading.
                if (this.Features.PinDict?.Count > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} Pins", this.Features.PinDict.Count));
                }

                if (this.Features.EvalModulesDict?.Count > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} AWM Types", this.Features.EvalModulesDict.Count));

                }

                // The null-conditional comparison is false when CCPMaster is absent, so no line is
                // printed.
                if (this.Features.CCPMaster?.InstanceNum > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} supported CCPMaster devices", this.Features.CCPMaster.InstanceNum));
                }

                if (this.Features.XCPMaster?.InstanceNum > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} supported XCPMaster devices", this.Features.XCPMaster.InstanceNum));
                }

                if(this.Features.Events?.Count > 0)
                {
                    stringBuilder.AppendLine(string.Format(INDENT2 + "{0} Events", this.Features.Events.Count));
                }

                if (PEP_Features?.Length > 0)
                {
                    stringBuilder.AppendLine("      - PEP Features:");
                    foreach (PEP_Feature pepFeature in PEP_Features)
                    {
                        stringBuilder.AppendLine(INDENT3 + pepFeature.Name + " - " + pepFeature.Description);
                    }
                }

                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Per-device logging limits: channel counts per rate, sync and total channel limits, data
        /// rates, revolution figures and the measure-by-name block limits.
        /// </summary>
        public struct DATALOGGINGLIMITS
        {
            /// <summary>
            /// Code reads channel limits by rate from here; only MaxChannels is written to or read
            /// from XML.
            /// </summary>
            [XmlIgnore]
            public Dictionary<LOGGINGRATE, int> RatesDict;

            /// <summary>
            /// Each &lt;MaxChannel&gt; element pairs a Rate with a Count. The setter rebuilds
            /// RatesDict and keeps the last Count when a rate appears twice. A null array still
            /// leaves an empty dictionary, after which the getter returns an empty array rather
            /// than null.
            /// </summary>
            [XmlElement("MaxChannel")]
            public MAXCHANNEL[] MaxChannels
            {
                get
                {
                    if (this.RatesDict == null)
                    {
                        return null;
                    }
                    var list = new List<MAXCHANNEL>();
                    foreach (var keyValuePair in this.RatesDict)
                    {
                        list.Add(new MAXCHANNEL
                        {
                            Rate = keyValuePair.Key,
                            Count = keyValuePair.Value
                        });
                    }
                    return list.ToArray();
                }
                set
                {
                    this.RatesDict = new Dictionary<LOGGINGRATE, int>();
                    if (value != null)
                    {
                        foreach (var maxChannel in value)
                        {
                            this.RatesDict[maxChannel.Rate] = maxChannel.Count;
                        }
                    }
                }
            }

            public int MaxChannelsSync;
            public int MaxChannelsSum;
            public MAXDATARATE MaxDatarate;
            public MAXDATARATE MaxDatarateHighSpeed;
            public int RevMax;
            public int RevMean;
            public int SynchroPerRev;
            /// <summary>
            /// When the constructor runs, this defaults to 468 bytes and 23 channels.
            /// </summary>
            [XmlElement]
            public RECBLOCK_LIMITS MeasByNameLimits;

            public sealed class RECBLOCK_LIMITS
            {
                [XmlAttribute]
                public uint MaxBytes;
                [XmlAttribute]
                public uint MaxChannels;

                /// <summary>
                /// Takes the minimum of each field and returns a new object, so neither input
                /// changes. Example: (MaxBytes 468, MaxChannels 23) with (400, 30) gives (400, 23).
                /// </summary>
                public RECBLOCK_LIMITS Min(RECBLOCK_LIMITS target)
                {
                    return new RECBLOCK_LIMITS() { MaxBytes = Math.Min(this.MaxBytes, target.MaxBytes), MaxChannels = Math.Min(this.MaxChannels, target.MaxChannels) };
                }
            }

            /// <summary>
            /// A parameterless struct constructor runs only for an explicit 'new
            /// DATALOGGINGLIMITS()'. A default value of the struct, such as an uninitialized field,
            /// skips it and leaves MeasByNameLimits null and the other fields zero.
            /// </summary>
            public DATALOGGINGLIMITS()
            {
                RatesDict = null;
                MaxChannelsSync = 0;
                MaxChannelsSum = 0;
                MaxDatarate = new MAXDATARATE();
                MaxDatarateHighSpeed = new MAXDATARATE();
                RevMax = 0;
                RevMean = 0;
                SynchroPerRev = 0;
                MeasByNameLimits = new RECBLOCK_LIMITS()
                {
                    MaxBytes = MAX_BYTES_SEQUENCELIST_MBA,
                    MaxChannels = MAX_CHANNELS_MBN
                };
            }
        }

        public sealed class TIMEMASTER
        {
            [XmlAttribute]
            public int Version;
        }

        /// <summary>
        /// A high-speed channel. Its Name is the key in FEATURES.HighSpeedChannels, and Rates holds
        /// the allowed LOGGINGRATE flags.
        /// </summary>
        public sealed class CHANNEL
        {
            [XmlAttribute]
            public string Name;
            [XmlAttribute]
            public LOGGINGRATE Rates;
        }
        
        /// <summary>
        /// A special-function entry of the UIM. Equality compares all four fields, while ordering
        /// compares only ID. Two entries with the same ID but different text therefore sort as
        /// equal without being Equals.
        /// </summary>
        public sealed class Entry : IComparable, IComparable<Entry>, IEquatable<Entry>
        {
            [XmlAttribute]
            public int ID;
            [XmlAttribute]
            public string Tag;
            [XmlAttribute]
            public string Name;
            [XmlAttribute]
            public string Tooltip;

            public bool Equals(Entry other)
            {
                if (ReferenceEquals(null, other)) return false;
                if (ReferenceEquals(this, other)) return true;
                // string.Equals returns true for two nulls, so an attribute missing on both sides
                // counts as a match.
                return this.ID == other.ID && string.Equals(this.Tag, other.Tag) && string.Equals(this.Name, other.Name) && string.Equals(this.Tooltip, other.Tooltip);
            }

            public override bool Equals(object obj)
            {
                if (ReferenceEquals(null, obj)) return false;
                if (ReferenceEquals(this, obj)) return true;
                if (obj.GetType() != this.GetType()) return false;
                return Equals((Entry)obj);
            }

            /// <summary>
            /// Combines the same four fields as Equals, so equal entries hash alike. unchecked lets
            /// the multiplication by 397 wrap around instead of throwing in a checked context, and
            /// a null string contributes 0.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hashCode = this.ID;
                    hashCode = (hashCode*397) ^ (this.Tag != null ? this.Tag.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
                    hashCode = (hashCode*397) ^ (this.Tooltip != null ? this.Tooltip.GetHashCode() : 0);
                    return hashCode;
                }
            }
            /// <summary>
            /// A null argument sorts before any entry, so this instance compares greater; any
            /// object that is not an Entry throws ArgumentException.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (ReferenceEquals(null, obj)) return 1;
                if (ReferenceEquals(this, obj)) return 0;
                if (!(obj is Entry)) throw new ArgumentException("Object must be of type Entry");
                return this.CompareTo((Entry) obj);
            }

            public int CompareTo(Entry other)
            {
                if (ReferenceEquals(this, other)) return 0;
                if (ReferenceEquals(null, other))
                {
                    return 1;
                }

                return this.ID.CompareTo(other.ID);
            }

            public override string ToString()
            {
                return this.Name;
            }
        }
        /// <summary>
        /// Holds all optional feature sections of a device. Several XML lists are kept in
        /// dictionaries for lookup: each array property's setter creates its dictionary when the
        /// XML is read, and the getter turns the values back into an array for writing. Because
        /// this is a struct, a copy shares the same dictionaries but not later assignments to its
        /// own fields, such as the cached connector table.
        /// </summary>
        public struct FEATURES
        {
            #region public fields
            public PostProcessingPlugin PostProcessingPlugin;
            public AwmAdjustTime AWM_AdjustTime;
            public DISPLAY Display;
            public LED LEDs;
            public TELEMETRY Telemetry;
            public LOGGINGSTREAM LoggingStream;
            public LOGGER Logger;
            public CANIO CAN_IO;
            /// <summary>
            /// The &lt;Connector&gt; items of a &lt;Connectors&gt; element. GetConnectors merges
            /// them with the pins and CAN interfaces.
            /// </summary>
            [XmlArrayItem("Connector")]
            public List<Connector> Connectors;
            public MASTERDEVICE CCPMaster;
            public MASTERDEVICE XCPMaster;
            public LAPTRIGGERMODULE LaptriggerModule;
            public TIMEMASTER TimeMaster;

            /// <summary>
            /// Filled by the Channels setter from the &lt;HighSpeedChannels&gt; element and keyed
            /// by channel Name.
            /// </summary>
            [XmlIgnore]
            public Dictionary<string, CHANNEL> HighSpeedChannels;

            /// <summary>
            /// Evaluation modules.
            /// </summary>
            [XmlArrayItem("EvaluationModules")]
            public EvaluationModulesType[] EvaluationModules
            {
                get
                {
                    var myDict = this.EvalModulesDict;
                    if(myDict == null)
                    {
                        return null;
                    }
                    return myDict.Values.ToArray();
                }
                set
                {
                    // Each module's key is two hex digits of its ASAPRawDataLabel, taken from
                    // index 4 with length 2. For example, a label whose fifth and sixth characters
                    // are "1A" gets key 26. Add throws ArgumentException on a repeated key, so
                    // each module needs different digits there, and a label shorter than six
                    // characters throws. A null array still leaves an empty dictionary.
                    this.EvalModulesDict = new Dictionary<int, EvaluationModulesType>();
                    if (value == null)
                    {
                        return;
                    }

                    for (int i = value.Length - 1; i >= 0; i--)
                    {
                        var myValue = value[i];
                        int abs = int.Parse(myValue.ASAPRawDataLabel.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                        this.EvalModulesDict.Add(abs, myValue);
                    }
                }
            }
            [XmlIgnore]
            public Dictionary<int, EvaluationModulesType> EvalModulesDict;

            /// <summary>
            /// Pins.
            /// </summary>
            [XmlArrayItem("Pin")]
            public IOPin[] Pins
            {
                get
                {
                    var myDict = this.PinDict;
                    if (myDict == null)
                    {
                        return null;
                    }
                    return myDict.Values.ToArray();
                }
                set
                {
                    // Pins are keyed by ID. The indexer lets a later pin with the same ID replace
                    // an earlier one instead of throwing, and a null array leaves an empty
                    // dictionary.
                    this.PinDict = new Dictionary<int, IOPin>();
                    if (value == null)
                    {
                        return;
                    }

                    for (int i = 0; i < value.Length; i++)
                    {
                        var myValue = value[i];
                        this.PinDict[myValue.ID] = myValue;
                    }
                }
            }
            /// <summary>
            /// Pins.
            /// </summary>
            [XmlIgnore]
            public Dictionary<int, IOPin> PinDict;

            /// <summary>
            /// Quarter Suspensions.
            /// </summary>
            [XmlArray("QSs")]
            public QS[] QuarterSuspensions
            {
                get
                {
                    var myDict = this.QSDict;
                    if (myDict == null)
                    {
                        return null;
                    }
                    return myDict.Values.ToArray();
                }
                set
                {
                    // Quarter suspensions are keyed by Name, with later duplicates replacing
                    // earlier ones. A null Name throws ArgumentNullException from the dictionary.
                    this.QSDict = new Dictionary<string, QS>();
                    if (value != null)
                    {
                        foreach (var qsType in value)
                        {
                            this.QSDict[qsType.Name] = qsType;
                        }
                    }
                }
            }
            /// <summary>
            /// Quarter Suspensions.
            /// </summary>
            [XmlIgnore]
            public Dictionary<string, QS> QSDict;

            /// <summary>
            /// UnitConversion rules.
            /// </summary>
            [XmlIgnore]
            public Dictionary<int, BCUmr> ConversionRulesDict;
            /// <summary>
            /// Has no XmlArray attribute, so the element is named ConversionRules and its items are
            /// named after the BCUmr type. Rules are keyed by ID, and later duplicates win.
            /// </summary>
            public BCUmr[] ConversionRules
            {
                get
                {
                    if (this.ConversionRulesDict == null)
                    {
                        return null;
                    }
                    BCUmr[] result = new BCUmr[this.ConversionRulesDict.Count];
                    this.ConversionRulesDict.Values.CopyTo(result, 0);

                    return result;
                }
                set
                {
                    this.ConversionRulesDict = new Dictionary<int, BCUmr>();
                    if (value == null)
                    {
                        return;
                    }

                    for (int i = 0; i < value.Length; i++)
                    {
                        var myValue = value[i];
                        this.ConversionRulesDict[myValue.ID] = myValue;
                    }
                }
            }

            /// <summary>
            /// Highspeed-CAN channel definitions storage.
            /// </summary>
            [XmlArray("HighSpeedChannels")]
            [XmlArrayItem(
                "Channel",
                typeof(CHANNEL)
            )]
            public CHANNEL[] Channels
            {
                // Written and read as <HighSpeedChannels> with <Channel> items, while the
                // dictionary field of that name is skipped by XML. The setter keys channels by
                // Name, and later duplicates win.
                get
                {
                    var myDict = this.HighSpeedChannels;
                    if (myDict == null)
                    {
                        return null;
                    }
                    return myDict.Values.ToArray();
                }
                set
                {
                    this.HighSpeedChannels = new Dictionary<string, CHANNEL>();
                    foreach (var channel in value)
                    {
                        this.HighSpeedChannels[channel.Name] = channel;
                    }

                }
            }
            public CANRouting CAN_Routing;
            public EventsType Events;
            #endregion

            /// <summary>
            /// Gathers every IConnector of the device (pins, CAN interfaces and plain connectors)
            /// into a new list on each call, ordered by Default with the highest integer value
            /// first. List.Sort is not stable, so connectors with equal Default may not keep the
            /// order in which they were gathered.
            /// </summary>
            public IEnumerable<IConnector> GetConnectors()
            {
                var result = new List<IConnector>();
                if (this.PinDict != null)
                {
                    result.AddRange(this.PinDict.Values);
                }
                
                if(this.CAN_IO?.CANInterfaces != null)
                {
                    result.AddRange(this.CAN_IO.CANInterfaces);
                }

                if (this.Connectors != null)
                {
                    result.AddRange(this.Connectors);
                }

                result.Sort((x, y) => ((int)y.Default).CompareTo((int)x.Default));
                return result;
            }

            /// <summary>
            /// Returns whether a connector is configurable dynamically.
            /// </summary>
            public bool IsConnectorConfigurable(string connectorId)
            {
                // Checks whether the connector with this ConnectorId appears in any list of the
                // configurable table, which means it shares at least one used name with another
                // connector. Example: if CAN01 and CAN02 both list "X" among their used
                // connectors, both IDs return true.
                var connectors = this.GetConfigurableConnectors().Values.SelectMany(x => x.Where(y => y.ConnectorId == connectorId));
                return connectors.FirstOrDefault() != null;
            }

            // Lookup table specifying connectors that may be dynamically (re-)configured. This information is deduced from the static connector configuration section.
            private IDictionary<string, IList<IConnector>> ConfigurableConnectors;
            /// <summary>
            /// Returns a table specifying the (re-)configurable connectors.
            /// The dictionary's key specifies a connector (e.g.: "CAN01" or ".1" or "CAN01 "), the correlated value carries instances of IConnector that make use of such connector.
            /// E.g. in case a CanInterface defines the Set2Pin value "CAN01,+" then there will be a dictionary entry keyed with "CAN01" with a correlated value carrying a list of instances of IConnector of type CANInterface (e.g. CAN01, ...).
            /// </summary>
            public IDictionary<string, IList<IConnector>> GetConfigurableConnectors()
            {
                // Inverts the connector-to-names relation: each used name becomes a key, and its
                // list collects every connector that uses it. A connector listing the same name
                // twice is added to that list twice.
                void BuildConnectors(IEnumerable<IConnector> connRefs, IDictionary<string, IList<IConnector>> result)
                {
                    if (connRefs == null) { return; }

                    // search sub-devices for used connectors
                    foreach (var connRef in connRefs)
                    {
                        var usedConnectors = connRef.GetUsedConnectors();

                        foreach (var usedConn in usedConnectors)
                        {
                            IList<IConnector> list;

                            // use the transformed channels as key
                            if (!result.TryGetValue(usedConn, out list))
                            {
                                list = result[usedConn] = new List<IConnector>();
                            }
                            list.Add(connRef);
                        }
                    }
                }


                // The table is built once and cached in this struct's field. Later changes to
                // Pins, CAN interfaces or Connectors are not picked up, and a copy of FEATURES
                // taken before the first call builds a table of its own.
                if (this.ConfigurableConnectors == null)
                {
                    this.ConfigurableConnectors = new Dictionary<string, IList<IConnector>>();

                    BuildConnectors(this.GetConnectors(), this.ConfigurableConnectors);

                    // Names used by only one connector are dropped. For example, a name shared by
                    // two CAN interfaces stays with both of them, while a name used by a single
                    // pin disappears.
                    this.ConfigurableConnectors = this.ConfigurableConnectors
                                                                            // Only connectors with more than one occurance is convertible.
                                                                            .Where(x => x.Value.Count > 1)
                                                                            .ToDictionary(x => x.Key, x => x.Value);
                }
                return this.ConfigurableConnectors;
            }

            /// <summary>
            /// idx is zero-based while Num starts at 1, so idx 0 finds the interface with Num 1,
            /// "CAN01". Returns null when CAN_IO, its interface array or the matching entry is
            /// missing.
            /// </summary>
            public CANINTERFACE GetCANInterface(int idx)
            {
                return this.CAN_IO?.CANInterfaces?.FirstOrDefault(x => x.Num == idx + 1);
            }
        }

        /// <summary>
        /// A quarter suspension: its name, the number of the CAN interface it uses and its pins.
        /// </summary>
        public struct QS
        {
            [XmlAttribute]
            public string Name;
            [XmlAttribute]
            public int CANInterface;

            [XmlElement("Pin")]
            public IOPin[] QSPins
            {
                get
                {
                    if (this.QSPinsDict == null)
                    {
                        return null;
                    }
                    return new List<IOPin>(this.QSPinsDict.Values).ToArray();
                }
                // Pins are keyed by ID, with later duplicates winning; the getter copies the
                // values out through a list.
                set
                {
                    this.QSPinsDict = new Dictionary<int, IOPin>();
                    if (value != null)
                    {
                        foreach (var dict in value)
                        {
                            this.QSPinsDict[dict.ID] = dict;
                        }
                    }
                }
            }

            [XmlIgnore]
            public Dictionary<int, IOPin> QSPinsDict;
        }

        /// <summary>
        /// A plain connector identified only by its Name, which also serves as its ConnectorId.
        /// </summary>
        public sealed class Connector : ConnectorBase
        {
            public override string ConnectorId
            {
                get
                {
                    return this.Name;
                }
            }
            [XmlAttribute]
            public string Name;
        }

        public struct CANOutChecksum
        {
            [XmlAttribute]
            public byte id;
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public string descr;
        }

        public struct CANRouting
        {
            [XmlAttribute]
            public int Version;
        }

        /// <summary>
        /// System-wide rate limits, read by LOGGER.getSystemDataRateMax.
        /// </summary>
        public struct DATALOGGINGLIMITSSYSTEM
        {
            public MAXDATARATE MaxDatarateSystem;
            public MAXDATARATE MaxDatarateSystemHighSpeed;
        }

        /// <summary>
        /// XML struct for the UIM info panel.
        /// </summary>
        public struct InfoPanels
        {
            public string General;
            public string ButtonOpen;
            public string ButtonClose;
            public string ButtonMoveUp;
            public string ButtonMoveDown;
            public string ButtonSelect;
            public string ButtonLink;
        }

        public struct LAPTRIGGERMODULE
        {
            [XmlAttribute]
            [DefaultValue(BoolType.False)]
            public BoolType available;
        }

        public struct LEDConditions
        {
            [XmlAttribute]
            public int maxCondition;
        }

        public struct LEDGear
        {
            [XmlAttribute]
            public int maxGear;
        }

        public struct LEDRevolution
        {
            [XmlAttribute]
            public int maxRev;
        }

        /// <summary>
        /// The element form of one RatesDict entry, converted by DATALOGGINGLIMITS.MaxChannels.
        /// </summary>
        public struct MAXCHANNEL
        {
            [XmlAttribute]
            public LOGGINGRATE Rate;

            [XmlAttribute]
            public int Count;
        }

        /// <summary>
        /// rate is an int attribute and reads as 0 when absent. GetDataLoggingDataRateMax turns
        /// negative values into NaN.
        /// </summary>
        public struct MAXDATARATE
        {
            [XmlAttribute]
            public int rate;
        }

        #region enums

        /// <summary>
        /// Values start at 1, so the zero value of this type is not a named member.
        /// </summary>
        public enum POSITION
        {
            top = 1,
            left = 2,
            right = 3
        }

        public enum DISPLAYLOCATION
        {
            Ecternal = 0,
            External = 0,
            Internal = 1
        }

        /// <summary>
        /// The Description texts are what getDescription prints. _640x480 has the value 0, so
        /// HasFlag(_640x480) is true for every value.
        /// </summary>
        [Flags]
        public enum DISPLAYRESOLUTION
        {
            [System.ComponentModel.Description("640x480")]
            _640x480 = 0x00,
            [System.ComponentModel.Description("800x480")]
            _800x480 = 0x01,
            [System.ComponentModel.Description("800x600")]
            _800x600 = 0x02,
            [System.ComponentModel.Description("1280x1024")]
            _1280x1024 = 0x04,
        }

        /// <summary>
        /// M02, M01 and M03 take the values 1, 2 and 3 in declaration order, not by the digit in
        /// their names.
        /// </summary>
        public enum RECORDINGTYPE
        {
            DYNAMIC = 0,
            M02,
            M01,
            M03
        }

        public enum DEVICETYPE
        {
            /// <summary>
            /// EngECU is 0, so a device without a DeviceType attribute reads as EngECU and can be
            /// returned by getEngineController.
            /// </summary>
            EngECU,
            ECU,
            DLP,
            // the names the device factories give the same types; the files keep the ones above
            [XmlIgnore] MASTER = EngECU, [XmlIgnore] DL = EngECU, [XmlIgnore] EVC = EngECU, [XmlIgnore] VCI = EngECU,
            [XmlIgnore] engine = EngECU, [XmlIgnore] LPI = DLP,
        }

        /// <summary>
        /// One bit per rate, so sets of rates combine with |. off is a flag of its own (value 1),
        /// which leaves 0 meaning no rates at all; GetCombinedRates returns 0 for empty input.
        /// Example: _1ms | _10ms is 0x2400.
        /// </summary>
        [Flags]
        public enum LOGGINGRATE : uint
        {
            off = 0x00000001,
            _1us = 0x00000002,
            _2us = 0x00000004,
            _5us = 0x00000008,
            _10us = 0x00000010,
            _20us = 0x00000020,
            _50us = 0x00000040,
            _100us = 0x00000080,
            _200us = 0x00000100,
            _500us = 0x00000200,
            _1ms = 0x00000400,
            _2ms = 0x00000800,
            _5ms = 0x00001000,
            _10ms = 0x00002000,
            _20ms = 0x00004000,
            _50ms = 0x00008000,
            _100ms = 0x00010000,
            _200ms = 0x00020000,
            _500ms = 0x00040000,
            _1s = 0x00080000,
            _1sync = 0x00100000,    // HST_DCP ECU default
            _2sync = 0x00200000,
            _5sync = 0x00400000,
            _10sync = 0x00800000,
            _12sync = 0x01000000,
            _24sync = 0x02000000,
        }

        public enum RemoteShellType
        {
            Telnet,
            Ssh,
            [XmlIgnore] SSH = Ssh,
        }

        /// <summary>
        /// A byte-sized code per device kind, used as the groupname of DiscoverType. All is 0, and
        /// None and NONE are aliases of it. Every other member has its own code from 0x01 to 0x18.
        /// </summary>
        public enum DiscoverTypes : byte
        {
            /// <summary>
            /// The message is a generic discover message, this message is send to all devices.
            /// </summary>
            All = 0x00,
            /// <summary>No device type of its own: the generic message.</summary>
            [XmlIgnore] None = All, [XmlIgnore] NONE = All,
            MS52 = 0x1,
            MS51 = 0x2,
            MS50 = 0x3,
            PDB = 0x4,
            MS55Logger = 0x05,
            DDU8 = 0x06,
            C60 = 0x07,
            M60 = 0x08,
            MSI60 = 0x09,
            MS24 = 0x0A,
            BYPASS = 0x0B,
            DDU7 = 0x0C,
            C50 = 0x0D,
            MS5_6 = 0x0E,
            PBX = 0x0F,
            Display = 0x10,
            Logger = 0x11,
            CAN_Gateway = 0x12,
            MCU4 = 0x13,
            // the sensor node and M60 kinds the discovered devices tell apart, with codes of their own
            SNM8 = 0x14,
            SNM8_WIFI = 0x15,
            SNM8M60 = 0x16,
            SNM8M60_WIFI = 0x17,
            M60_WIFI = 0x18
        }
        #endregion
        #endregion
    }
}
