/*
 * Collects the files a platform device needs for remote configuration into a caller's list of
 * LocationInfo entries, each holding a device file name, content or a source path, and a CRC under
 * a Checksum category. BuildConfiguration runs the virtual BuildConfig under the invariant
 * culture; the base version adds only the static files and their CRC manifest. Subclasses can add
 * the measure-by-name set: an application list, the combined CAN and sensor XML, and a channel
 * list that may be zipped with an AES-128 password derived from the device EPK. The time-master
 * flags file is a further option. With onlyForChecksums set, entries carry CRCs for comparison
 * rather than content meant for upload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using App.Properties;
using RaceCon.Common;
using RaceCon.Common.DLPToXML;
using RaceCon.DeviceLayer;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using RaceCon.Model.Vehicles;
using DLPToXML = RaceCon.Common.DLPToXML;
using ECC = RaceCon.Common.ECC;

namespace RaceCon.Core.RemoteFileConfiguration
{
    using Checksum = IConfigurationFileBuilder.Checksum;
    using LocationInfo = IConfigurationFileBuilder.LocationInfo;

    class PlatformConfigurationFileBuilder<T>
        : IConfigurationFileBuilder
        where T : Platform
    {
        /// <summary>
        /// Not a logger object but the category string passed to RcLogger.Error; it names the
        /// closed generic type, for example ending in &lt;Foo&gt; for a Foo device.
        /// </summary>
        protected readonly string logger;

        protected readonly T Device;

        public PlatformConfigurationFileBuilder( T device )
        {
            logger = $"RaceCon.Core.RemoteFileConfiguration.PlatformConfigurationFileBuilder<{typeof(T).Name}>";
            this.Device = device;
        }

        /// <summary>
        /// Build configuration for platform devices
        /// </summary>
        public void BuildConfiguration( List<LocationInfo> files, bool onlyForChecksums = true )
        {
            // The CultureSwitch is scoped to the using block, so the invariant culture covers
            // every builder that BuildConfig calls, including the culture-sensitive ordering and
            // number formatting below.
            using ( new CultureSwitch( CultureInfo.InvariantCulture ) )
            {
                this.BuildConfig( files, onlyForChecksums );
            }
        }

        /// <summary>
        /// Overridable entry point; the base class adds only static files. Subclasses are expected
        /// to call the protected builders below, in the order they want entries to appear in the
        /// list.
        /// </summary>
        public virtual void BuildConfig( List<LocationInfo> files, bool onlyForChecksums = true )
        {
            AddStaticFiles( files );
        }

        /// <summary>
        /// Adds a manifest entry and then one entry per static file, each mapping a local path to a
        /// device path. With no static files, nothing is added, not even the manifest.
        /// </summary>
        protected void AddStaticFiles( IList<LocationInfo> files )
        {
            //Static files...
            var staticFiles = Device.EnumerateStaticFiles()
                                    .Select( t => ( t.fsPath, t.DevicePath ) )
                                    .ToList();

            if ( !staticFiles.Any() ) return;

            // The manifest is written only when missing; an existing file is reused unchanged, so
            // its CRCs reflect the static files as they were when it was first written.
            if ( !File.Exists( Device.ChecksumFileFullPath ) )
            {
                // recreate the file
                SaveStaticFileManifest( staticFiles, Device.ChecksumFileFullPath );
            }

            // The manifest goes into the list ahead of the files it describes, under the
            // STATIC_FILES_MANIFEST category with device name RcCopyFM.txt.
            files.Add( new LocationInfo( Checksum.STATIC_FILES_MANIFEST, Device.ChecksumFileFullPath, @"RcCopyFM.txt" ) );

            foreach ( var (fsPath, devicePath) in staticFiles )
            {
                files.Add( new LocationInfo( fsPath, devicePath ) );
            }
        }

        /// <summary>
        /// Writes one line per file in the form devicePath|crc, sorted by local path so the same
        /// set of files always yields the same manifest. FileMode.Create truncates any existing
        /// file.
        /// </summary>
        static void SaveStaticFileManifest( IEnumerable<(string fsPath, string devicePath)> sourceFiles, string path )
        {
            using var fs = File.Open( path, FileMode.Create, FileAccess.Write );
            using var sw = new StreamWriter( fs );
            foreach ( var ( fsPath, devicePath ) in sourceFiles.OrderBy( x => x.fsPath ) )
            {
                // Reads the whole local file to compute its CRC32; a missing or unreadable file
                // throws out of this method, leaving the manifest partly written.
                var crc = Crc32.getChecksumFromFile( fsPath );
                sw.Write( devicePath );
                sw.Write( "|" );
                sw.WriteLine( crc );
            }
        }


        /// <summary>
        /// Adds the measure-by-name set. A sink or a source gets the application list, the combined
        /// XML covers the sink and CAN output parts, and only a source gets the channel list.
        /// </summary>
        protected void BuildMeasByNameConfiguration( IList<LocationInfo> files, bool onlyForChecksums )
        {
            bool hasMeasByNameSink = Device.IsMeasByNameSink();
            bool hasMeasByNameSource = Device.IsMeasByNameSource();
            if ( hasMeasByNameSink || hasMeasByNameSource )
            {
                this.BuildApplicationConfiguration( files, onlyForChecksums );
            }

            // CAN configuration
            DLPToXML.ConfigType cfgType = 0;
            // cfgType starts empty and collects flags; sc asks for the sensor (AWM) config,
            // can_out for the CAN config.
            if ( hasMeasByNameSink ) cfgType |= DLPToXML.ConfigType.sc;
            var canOutVersion = Device.GetCanOutVersion();
            // CAN configuration is produced only for CAN-out version 5 or later; the same version
            // decides below whether CAN-in signals carry names and scaling.
            if ( canOutVersion >= 5 ) cfgType |= DLPToXML.ConfigType.can_out;
            // A non-zero flag set means at least one XML part is requested, so the builder runs at
            // most once per call.
            if ( cfgType > 0 )
            {
                BuildXMLConfiguration( files, onlyForChecksums, cfgType, canOutVersion, Device.CANInCache.ToList(), Device.CANOutCache.ToList() );
            }
            if ( hasMeasByNameSource )
            {
                this.BuildVirtualChannelConfiguration( files, onlyForChecksums );
            }
        }

        /// <summary>
        /// Serializes the device's channels into an XML channel list, computes its CRC and adds it
        /// either as plain channels.xml or as an encrypted zip. Any exception is logged and
        /// swallowed, so on failure no CHANNELS entry is added.
        /// </summary>
        void BuildVirtualChannelConfiguration( IList<LocationInfo> files, bool onlyForChecksums )
        {
            try
            {
                uint crc;
                using ( var stream = new MemoryStream() )
                {
                    // CloseOutput = false keeps the MemoryStream usable after the writer is
                    // disposed, which the CRC and the LocationInfo below need.
                    using ( XmlWriter tw = XmlWriter.Create( stream, new XmlWriterSettings { CloseOutput = false, Indent = true } ) )
                    {
                        tw.WriteStartDocument();
                        tw.WriteStartElement( "ChannelList" );

                        tw.WriteStartElement( "DLPChannels" );
                        // DLPChannels first holds the device's own enabled channels, excluding A2L
                        // channels, sorted by name.
                        Device.getBoxElementList<Channel>()
                              .Where( chn => !( chn is ChannelA2L ) && !chn.IsDisabled )
                              .OrderBy( chn => chn.Name )
                              .ToList()
                              .ForEach( chn => chn.SerializeChannel( tw, "Channel", true ) );

                        // Then come the pin channels of every vehicle measurement source
                        // configured by this device. Sources are ordered by type name and channels
                        // by name within each source, so the output order does not depend on model
                        // order.
                        Device.getVehicle()
                              .getDirectBoxElementList<VehicleMeasurementSource>()
                              .Where( src => src.ConfigDevice == this.Device )
                              .OrderBy( x => x.GetType().Name )
                              .SelectMany( src => src.getBoxElementList<PinChannelMsi>().OrderBy( c => c.Name ) )
                              .ToList()
                              .ForEach( chn => chn.SerializeChannel( tw, "Channel", true ) );
                        tw.WriteEndElement();

                        // A missing MasterDeviceGroup yields an empty sequence, so no
                        // MasterChannels elements are written rather than a null being
                        // dereferenced.
                        var masterGroups = Device.getDirectBoxElement<MasterDeviceGroup>()
                                                 ?.getDirectBoxElementList<MasterDeviceBase>()
                                                 .OrderBy( x => x.Name ) ?? Enumerable.Empty<MasterDeviceBase>();
                        foreach ( var masterGroup in masterGroups )
                        {
                            tw.WriteStartElement( "MasterChannels" );
                            tw.WriteAttributeString( "name", masterGroup.Name );
                            // Within each master group only channels with a non-zero address are
                            // listed, in name order, under an element named after the group.
                            masterGroup.getDirectBoxElementList<Channel>()
                                       .Where( chn => chn.Address != 0U )
                                       .OrderBy( c => c.Name )
                                       .ToList()
                                       .ForEach( chn => chn.SerializeChannel( tw, "Channel", true ) );

                            tw.WriteEndElement();
                        }
                        tw.WriteEndElement();

                        tw.WriteEndDocument();
                    }

                    // The CRC is taken over the plain XML in both branches, so the zipped variant
                    // is compared by its uncompressed content.
                    crc = Crc32.getChecksumFromStream( stream );

                    // The zip is built only for a real upload on devices that support it;
                    // checksum-only runs always take the plain branch and skip the encryption
                    // work.
                    if ( !onlyForChecksums && Device.SupportsChannelConfiguratioXmlFileAsZippedAndEncrypted )
                    {
                        // Path.ChangeExtension turns channels.xml into channels.zip, and the
                        // archive holds one entry named channels.xml.
                        files.Add(
                            new LocationInfo(
                                Checksum.CHANNELS,
                                Path.ChangeExtension( "channels.xml", ".zip" ),
                                onlyForChecksums,
                                EncryptDecryptFile.CreateAES128Archive(
                                    GetPassword(),
                                    new Dictionary<string, Stream> { { "channels.xml", stream } } ),
                                crc ) );
                    }
                    else
                    {
                        files.Add(
                            new LocationInfo(
                                Checksum.CHANNELS,
                                "channels.xml",
                                onlyForChecksums,
                                stream,
                                crc ) );
                    }
                }
            }
            catch ( Exception ex )
            {
                string message = Resources.strFailedToBuildChannelScript;
                RcLogger.Error( logger, $"{Device}: {message}", ex );
                // The user-visible warning appears only for a real build; checksum-only runs just
                // log the error.
                if ( !onlyForChecksums )
                {
                    MessageModel.AddLogMessage( LogLevel.Warning, message, Device, false );
                }
            }
        }

        const string VECTOR_PASSWORD = "<AES128_KEY_PLACEHOLDER>";
        /// <summary>
        /// Derives a 16-character printable ASCII password from the device EPK and a fixed key.
        /// Both inputs are XOR-folded into 16-byte blocks and fed to Rfc2898DeriveBytes, so the
        /// same EPK always yields the same password.
        /// </summary>
        private string GetPassword()
        {
            IEnumerable<byte> data = Encoding.ASCII.GetBytes( Device.EPK );
            IEnumerable<byte> key = Encoding.ASCII.GetBytes( VECTOR_PASSWORD );

            byte[] tKey = new byte[ 16 ];
            byte[] tDta = new byte[ 16 ];

            int di;
            // Folds the key cyclically into tKey: byte i is XORed into position i mod 16, so byte
            // 17 lands on position 1. Keys shorter than 16 bytes leave the rest of the buffer
            // zero.
            for ( int i = 0; i < key.Count(); i++ )
            {
                di = i % tKey.Count();
                tKey[ di ] ^= key.ElementAt( i );
            }

            // The EPK is folded into tDta in the same way and used as the salt. An EPK longer than
            // 16 bytes still affects every position it reaches.
            for ( int i = 0; i < data.Count(); i++ )
            {
                di = i % tDta.Count();
                tDta[ di ] ^= data.ElementAt( i );
            }

            // PBKDF2 runs with three iterations and the library's default hash to produce 16
            // bytes.
            using var pwm = new Rfc2898DeriveBytes( tKey, tDta, 3 );
            var s = pwm.GetBytes( 16 );

            for ( int i = 0; i < s.Count(); i++ )
            {
                // Maps each byte into 32..126. The subtraction wraps through the byte cast, so 10
                // becomes 234, then 234 % 95 = 44, plus 32 gives 76. 200 becomes 168 % 95 = 73,
                // plus 32 gives 105.
                s[ i ] = (byte)( (byte)( s[ i ] - 32 ) % 95 + 32 );
            }

            return Encoding.ASCII.GetString( s );
        }

        /// <summary>
        /// Builds the application list from the vehicle's ECUs plus the master devices directly
        /// under each ECU, sorted by MSI type and then name. Each entry pairs the type's hex pid
        /// with the device name.
        /// </summary>
        void BuildApplicationConfiguration( IList<LocationInfo> files, bool onlyForChecksums )
        {
            List<Device> deviceList = new List<Device>( Device.getVehicle().getDirectBoxElementList<Ecu>() );
            // Iterates over a copy because AddRange grows deviceList inside the loop; enumerating
            // the live list would throw. Added master devices are not searched for further master
            // groups.
            foreach ( Device basicDevice in deviceList.ToList() )
            {
                var masterSwitch = basicDevice.getDirectBoxElement<MasterDeviceGroup>();
                if ( masterSwitch != null )
                {
                    deviceList.AddRange( masterSwitch.getDirectBoxElementList<MasterDeviceBase>() );
                }
            }
            var devices = deviceList.OrderBy(x => x.MsiType).ThenBy(x => x.Name);

            var Applicationlist = new Applicationlist();
            foreach ( Device temp in devices )
            {
                var applicationListEntry = new Applicationlist.Entry { pid = ConfigBase.ToHexString( (ulong)(int)temp.MsiType ), name = temp.Name };
                Applicationlist.Application.Add( applicationListEntry );
            }

            files.Add( new LocationInfo(
                Checksum.APPLICATION,
                RaceCon.Common.DLPToXML.ConfigBase.GetDeviceFileName( DLPToXML.ConfigType.application ),
                onlyForChecksums, Applicationlist.Serialize() ) );
        }

        /// <summary>
        /// Adds the config file saying whether this device is time master (system logger),
        /// lap-trigger master and fuel-consumption master. A device without time-master support or
        /// without a vehicle adds nothing. Both paths return true.
        /// </summary>
        protected bool BuildTimeMasterConfiguration( IList<LocationInfo> files, bool onlyForChecksum )
        {
            if ( !Device.SupportsTimeMaster || Device.getVehicle() is null )
                return true;

            var DLPConfig = new DLPToXML.Configuration
            {
                DLPResponsibilities = new DLPToXML.Configuration.Responsibilities
                {
                    //SystemLogger
                    time_master =
                        Device.getVehicle().SystemLogger == this.Device ? ECC.BoolType.True : ECC.BoolType.False,
                    laptrigger_master =
                        Device.getVehicle().getDirectBoxElement<LapTrigger>()?.ConfigDevice == this.Device
                            ? ECC.BoolType.True
                            : ECC.BoolType.False,
                    fuelcons_master =
                        Device.getVehicle().getDirectBoxElement<FuelConsumption>()?.ConfigDevice == this.Device
                            ? ECC.BoolType.True
                            : ECC.BoolType.False,
                }
            };

            files.Add( new LocationInfo( Checksum.CONFIG,
                Common.DLPToXML.ConfigBase.GetDeviceFileName( DLPToXML.ConfigType.config ),
                onlyForChecksum, DLPConfig.Serialize() ) );

            return true;
        }


        /// <summary>
        /// Builds the requested XML parts, chains one CRC over all of them and adds them as files.
        /// Only the first file carries that CRC for comparison; in checksum-only mode a single
        /// CRC-only entry is added.
        /// </summary>
        void BuildXMLConfiguration(
            IList<LocationInfo> files,
            bool onlyForChecksums,
            DLPToXML.ConfigType types,
            int canVersion,
            IList<ChannelCan> canIns,
            IList<CanMessage> messages )
        {
            // The local function fixes the part order as mds, can_out, sc; the combined CRC
            // depends on this order. It returns a materialized list, so both loops below see the
            // same streams.
            IEnumerable<(DLPToXML.ConfigType type, MemoryStream data)> BuildXMLConfiguration()
            {
                var configs = new List<(DLPToXML.ConfigType type, MemoryStream data)>();
                // Input channels are collected before any flag is checked, so this cost is paid
                // even when no sensor part is requested.
                var inputChannels = Device.getAvailableInputChannels( AvailableChannelsMode.AllButMasterDeviceChannels );
                if ( ( types & DLPToXML.ConfigType.mds ) > 0 )
                {
                    configs.Add( ( DLPToXML.ConfigType.mds, BuildMDsConfig() ) );
                }
                if ( ( types & DLPToXML.ConfigType.can_out ) > 0 )
                {
                    configs.Add( ( DLPToXML.ConfigType.can_out, BuildCANConfig( canVersion, canIns, messages ) ) );
                }
                if ( ( types & DLPToXML.ConfigType.sc ) > 0 )
                {
                    configs.Add( ( DLPToXML.ConfigType.sc, BuildAWMConfig( inputChannels ) ) );
                }
                return configs;
            }

            var streams = BuildXMLConfiguration();

            // should be performed before MemoryStreams are written out
            uint crc = 0;
            foreach ( var stream in streams )
            {
                // Each call continues from the previous CRC, so the value covers all parts in
                // sequence; a change in any part, or in their order, changes it.
                crc = Crc32.getChecksumFromStream( stream.data, crc );
            }

            var type = Checksum.DLP_XML_CONFIG;
            if ( onlyForChecksums )
            {
                files.Add( new LocationInfo { Type = type, Crc = crc } );
            }
            else
            {
                foreach ( var stream in streams )
                {
                    var location = new LocationInfo(
                        type,
                        DLPToXML.ConfigBase.GetDeviceFileName( stream.type ),
                        onlyForChecksums,
                        stream.data,
                        crc );
                    files.Add( location );

                    // Files after the first are tagged NO_CRC_CHECK because the first already
                    // carries the CRC for the whole set.
                    type = Checksum.NO_CRC_CHECK;
                }
            }
        }


        MemoryStream BuildMDsConfig()
        {
            var MDsConfig = new MDConfig();
            return MDsConfig.Serialize();
        }

        /// <summary>
        /// Builds the sensor (AWM) configuration: a hardware table for the input pins, one AWM
        /// entry per cached sensor, and a check that no evaluation module type is used more often
        /// than the device allows.
        /// </summary>
        MemoryStream BuildAWMConfig( IList<BoxElement> inputChannels )
        {
            // The SortedDictionary keys on Pin, so the table comes out in pin order rather than
            // insertion order. Assigning by key means a repeated pin replaces its earlier entry.
            var hwConfigDict = new SortedDictionary<Pin, AWMConfig.hwConfig>();
            var configIndex  = 0;

            var inputContainer = Device.getDirectBoxElement<InputChannelsContainer>();
            if ( inputContainer != null )
            {
                foreach ( var pin in inputContainer.getDirectBoxElementList<Pin>() )
                {
                    var eccPin = pin.EccPin;
                    // hwChannelIdx numbers pins in enumeration order from 0; channelIdx and hwType
                    // come from the pin's ECC pin.
                    var hwConfig = hwConfigDict[ pin ] = new AWMConfig.hwConfig()
                    {
                        hwChannelIdx = configIndex++,
                        channelIdx = eccPin.ChNum,
                        hwType = eccPin.Type,
                        value = pin.plGetHWTIndex(),
                    };

                    // Range-monitoring limits are written only when the analog pin enables them
                    // and the device supports diagnostic range monitoring; otherwise they keep
                    // their defaults.
                    if ( pin is PinAnalogBase pinAnalog
                            && pinAnalog.RangeMon.State
                            && Device.supportsDiagRangeMonitoring() )
                    {
                        hwConfig.rangeMonMin = pinAnalog.RangeMon.Min;
                        hwConfig.rangeMonMax = pinAnalog.RangeMon.Max;
                    }
                }
            }

            var evalCounts = new Dictionary<int, uint>();
            var evalNames = new Dictionary<int, string>();
            var awmList = new List<AWMConfig.AWM>();
            // configIndex is reset so that AWM entries are numbered from 0 on their own.
            configIndex = 0;
            foreach ( var sensor in Device.SensorsCache )
            {
                var pin = sensor.getParent<Pin>();
                int evalModuleNumber = sensor.getEvaluationModule( Device, pin );
                // Counts sensors per evaluation module number. The display name is taken from the
                // first sensor seen for that number and is used only in the error message.
                if ( evalCounts.ContainsKey( evalModuleNumber ) )
                    ++evalCounts[ evalModuleNumber ];
                else
                {
                    evalNames[ evalModuleNumber ] = sensor.getTypeName().ToLower();
                    evalCounts[ evalModuleNumber ] = 1;
                }
                // Each sensor builds its own AWM entry and receives the hardware table, so it can
                // refer to its pin's hardware entry.
                awmList.Add( sensor.CreateAWM( Device, pin, configIndex++, hwConfigDict, inputChannels ) );
            }

            foreach ( var evalModuleCount in evalCounts )
            {
                var evalModuleCountMax = Device.GetEvalModuleMaxCount( evalModuleCount.Key);
                // Exceeding the limit aborts the whole XML build with an ApplicationException:
                // with a maximum of 4 and five sensors on one module, the message reports 5
                // against 4. The exception propagates out of this method to its callers.
                if ( evalModuleCount.Value > evalModuleCountMax)
                    throw new ApplicationException(
                        String.Format( Resources.strCountExceededMax,
                                        evalNames[ evalModuleCount.Key ],
                                        evalModuleCount.Value,
                                        evalModuleCountMax ) );
            }

            var hwConfigTable = new AWMConfig.hwConfigtable
            {
                hwConfig = hwConfigDict.Values.ToList(),
            };
            // num is set after the list is built so it always matches the number of hwConfig
            // entries.
            hwConfigTable.num = hwConfigTable.hwConfig.Count;

            var awmConfig = new AWMConfig
            {
                hwConfigTable = hwConfigTable,
                AWMs = awmList
            };
            return awmConfig.Serialize();
        }

        /// <summary>
        /// Builds the CAN input config: one message per distinct (raw CAN id, bus interface) pair
        /// and one signal entry per channel, plus a multiplexer entry before the first multiplexed
        /// signal of a message. Returns null when there are no channels.
        /// </summary>
        static Can.CANIN BuildCANIn( IList<ChannelCan> channels, int version )
        {
            var CANIn = new Can.CANIN();

            // Channels with the same id on different buses form separate messages. GroupBy keeps
            // the order in which each key first appears.
            var messages =
                from x in channels
                group x by ( x.getRawCANId(), x.getParent<CanBus>().InterfaceIndex );
            // msgIndex and chIndex run across the whole config, so signal indexes keep counting
            // from one message to the next.
            int msgIndex = 0, chIndex = 0;
            foreach ( var msgGroup in messages )
            {
                var (id, bus) = msgGroup.Key;
                // The FD flag of the message is taken from its first channel only.
                var firstChannel = msgGroup.First();

                var message = new Can.CANIN.InMb
                {
                    intf = bus,
                    idx = msgIndex++,
                    canId = ConfigBase.ToHexString( id ),
                    fdf = firstChannel.FrameType > 0
                };

                CANIn.CanMb.Add( message );

                // Signals sort by type, then multiplexer value (-1 for non-multiplexed), then
                // start bit, so each multiplexer value's signals sit together.
                var signals = msgGroup.OrderBy( x => x.SignalType )
                                      .ThenBy( x => ( x.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ) ? x.MultiplexerValue : -1L )
                                      .ThenBy( x => x.getStartBit() );

                bool hasMulti = false;
                foreach ( var signal in signals )
                {
                    // The MUX entry describes the multiplexer field itself, is emitted once per
                    // message and uses its own chIdx, which shifts the index of every signal that
                    // follows.
                    if ( !hasMulti && signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal )
                    {
                        hasMulti = true;
                        var mc = signal.MultiplexerConfig;
                        CANIn.CanSignal.Add( new Can.CANIN.InSignal
                        {
                            msgIdx = message.idx,
                            chIdx = chIndex++,
                            sBit = mc.getStartBit(),
                            len = mc.getBitLength(),
                            bigEndian = mc.ByteOrder == A2L.ByteOrders.LittleEndian,
                            RCType = Can.RCTYPE.MUX,
                            outType = mc.DataType,
                        } );
                    }

                    var temp = new Can.CANIN.InSignal
                    {
                        msgIdx = message.idx,
                        chIdx = chIndex++,
                        sBit = signal.getStartBit(),
                        len = signal.getBitLength(),
                        bigEndian = signal.ByteOrder == A2L.ByteOrders.LittleEndian,
                        timeout = signal.Timeout,
                        RCType = signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ? Can.RCTYPE.MSIG : Can.RCTYPE.SIG,
                        RCValue = signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ? signal.MultiplexerValue : -1,
                        outType = signal.DataType
                    };
                    // Names and factor/offset scaling are included only above version 5, so a
                    // version-5 config has plain raw signals.
                    if ( version > 5 )
                    {
                        temp.name = signal.Name;
                        temp.fact = ConfigBase.ToSingle( signal.GetFactorOffset( out var offset ) );
                        temp.offs = ConfigBase.ToSingle( offset );
                    }
                    // A default value is sent only for signals with a positive timeout.
                    if ( temp.timeout > 0 )
                    {
                        temp.timeoutValue = (ulong)signal.DefaultValue;
                    }
                    CANIn.CanSignal.Add( temp );
                }
            }

            if ( CANIn.CanMb.Count == 0 ) return null;

            return CANIn;
        }

        /// <summary>
        /// Making CAN output configuration
        /// </summary>
        /// <returns>CAN output configuration, or null if there are no messages</returns>
        Can.CANOUT BuildCANOut( IList<CanMessage> messages, int version )
        {
            var CANOut = new Can.CANOUT();

            // Disabled buses are left out and the rest sorted by interface index; messages are not
            // filtered by this list.
            var buses = from x in Device.getDirectBoxElementList<CanBus>()
                        where !x.IsDisabled
                        orderby x.InterfaceIndex
                        select x;

            CANOut.Intf.AddRange( buses.Select( bus => new Can.CANOUT.CanIntf()
            {
                idx = bus.InterfaceIndex,
                rateLimt = bus.CanOutRateLimit,
                startDelay = bus.CanOutStartDelay,
            } ) );

            int mIdx = 0, chIdx = 0;
            foreach ( var message in messages )
            {
                var oMessage = new Can.CANOUT.OutMb
                {
                    idx = mIdx++,
                    intf = message.getParent<CanBus>().InterfaceIndex,
                    canDlc = CANDevice.lengthToDLC( message.DLC ),
                    event_ = (ConfigBase.RasterType)message.Grid,
                    canId = ConfigBase.ToHexString( message.getRawCANId() ),
                    fdf = message.FrameType > 0,
                    brs = message.FrameType == FrameType.FD_BRS
                };
                CANOut.CanMb.Add( oMessage );

                // Event-driven messages get a trigger edge and input only when a channel is
                // referenced; otherwise Input stays unset.
                if ( message.Grid == CanMessage.GridTypes._Event )
                {
                    var chn = message.getRefElement<Channel>();
                    if ( chn != null )
                    {
                        oMessage.edge = (ConfigBase.EdgeType)message.Edge;
                        chn.GetAddressAndPid( out uint add, out int pid, out var dev );
                        // When this device is a measure-by-name sink and the channel's device is a
                        // source, the trigger input is addressed by device and channel name;
                        // otherwise by address, bitmask, data type and coefficients with the pid.
                        oMessage.Input = (Device.IsMeasByNameSink() && dev?.IsMeasByNameSource() == true)
                            ? new ConfigBase.Input( null, dev.Name, chn.GetMbnName(), -1 )
                            : new ConfigBase.Input( null, add, chn.getBitmask(), chn.DataType, chn.Coeffs, -1 ) { pid = pid };
                    }
                }

                // Two orderby clauses apply two sorts: the second, by row counter value then start
                // bit, decides the order, and the stable sort leaves SignalType only to break
                // ties.
                var signals = from x in message.getBoxElementList<CanOutChannel>()
                              orderby x.SignalType
                              orderby ( x.Parent as CanRow )?.RowCounterValue, x.getStartBit()
                              select x;

                bool hasMulti = false;
                foreach ( var signal in signals )
                {
                    var row = signal.Parent as CanRow;
                    // The multiplexer entry comes from the message's config and is emitted once
                    // per message; without a config, no MUX entry is written and later multiplexed
                    // signals are still processed.
                    if ( !hasMulti && signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal )
                    {
                        var mc = message.MultiplexerConfig;
                        if ( mc != null )
                        {
                            hasMulti = true;
                            var mcLen = mc.getBitLength();
                            CANOut.Signals.Add( new Can.CANOUT.CanSignal
                            {
                                msgIdx = oMessage.idx,
                                chIdx = chIdx++,
                                sBit = mc.getStartBit(),
                                len = mcLen,
                                bigEndian = mc.ByteOrder == A2L.ByteOrders.LittleEndian,
                                RCType = Can.RCTYPE.MUX,
                            } );
                        }
                    }

                    var sBit = signal.getStartBit();
                    var len = signal.getBitLength();
                    bool bigEndian = signal.ByteOrder == A2L.ByteOrders.LittleEndian;

                    Can.CANOUT.OutBase oSignal;
                    switch ( signal.SourceType )
                    {
                        case CANOutType.Linked:
                            var chn = signal.getRefElement<Channel>();
                            if ( chn == null )
                            {
                                // A linked signal without a referenced channel is skipped
                                // entirely, consuming no chIdx and producing no entry.
                                continue;
                            }
                            chn.GetAddressAndPid( out uint add, out int pid, out var dev );
                            signal.GetQuantisation( true, out var isSigned, out var isFloat, out var fact, out var offs, chn );
                            // Linked signals use the same name-or-address choice as the event
                            // trigger above.
                            var cs = ( Device.IsMeasByNameSink() && dev?.IsMeasByNameSource() == true )
                                ? new Can.CANOUT.CanSignal( dev.Name, chn.GetMbnName(), isSigned, isFloat, version )
                                : new Can.CANOUT.CanSignal( add, pid, chn.getBitmask(), chn.DataType, isSigned, isFloat );
                            oSignal = cs;
                            // Factor and offset from the quantisation are written only when the
                            // signal forces quantisation.
                            if ( signal.ForceQuantization )
                            {
                                cs.fact = ConfigBase.ToSingle( fact );
                                cs.offs = ConfigBase.ToSingle( offs );
                            }
                            CANOut.Signals.Add( cs );
                            break;
                        case CANOutType.Constant:
                            oSignal = new Can.CANOUT.CanConstant
                            {
                                value = ConfigBase.ToHexString( signal.ConstValue ),
                            };
                            CANOut.Signals.Add( oSignal );
                            break;
                        case CANOutType.Counter:
                            oSignal = new Can.CANOUT.CanCounter
                            {
                                start = signal.CounterStart,
                                end = signal.CounterEnd,
                            };
                            CANOut.Signals.Add( oSignal );
                            break;
                        case CANOutType.Checksum:
                            oSignal = new Can.CANOUT.CanChecksum
                            {
                                type = signal.ChecksumId,
                                chkSumByteMask = ConfigBase.ToHexString( signal.ConstValue )
                            };
                            CANOut.Signals.Add( oSignal );
                            break;
                        // Any other source type stops the build with a configuration exception
                        // naming the type and the signal.
                        default:
                            throw new DLSConfigurationException( signal.SourceType.ToString(), signal );
                    }
                    // Fields common to every signal kind are set after the switch on the entry
                    // already added to the list, so the list holds the fully populated object.
                    oSignal.msgIdx = oMessage.idx;
                    oSignal.chIdx = chIdx++;
                    oSignal.sBit = sBit;
                    oSignal.len = len;
                    oSignal.bigEndian = bigEndian;
                    oSignal.rightShift = signal.RightShift;
                    oSignal.RCType = signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ? Can.RCTYPE.MSIG : Can.RCTYPE.SIG;
                    // Multiplexed signals take their multiplexer value from the parent row's
                    // counter; others use -1, as on the input side.
                    oSignal.RCValue = ( signal.SignalType == CanBus.CanSignalTypes.MultiplexedSignal ) ? row.RowCounterValue : -1;
                }
            }

            if ( CANOut.CanMb.Count == 0 ) return null;

            return CANOut;
        }

        /// <summary>
        /// Combines the input and output parts into one CAN document; either part may be null when
        /// it has no messages.
        /// </summary>
        MemoryStream BuildCANConfig( int version, IList<ChannelCan> channels, IList<CanMessage> messages )
        {
            var CANConfig = new Can()
            {
                CanIn = BuildCANIn( channels, version ),
                CanOut = BuildCANOut( messages, version ),
            };

            return CANConfig.Serialize();
        }
    }
}
