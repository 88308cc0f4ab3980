using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace RaceCon.Common.DLPToXML
{
    /// <summary>
    /// The XML configuration files a logger reads. Flags, so a build can ask for several at once.
    /// </summary>
    [Flags]
    public enum ConfigType
    {
        application = 1,
        config = 2,
        mds = 4,
        can_out = 8,
        sc = 16,
    }

    /// <summary>
    /// Base of the XML configuration records written to a logger, with the types and helpers
    /// they share.
    /// </summary>
    public abstract record ConfigBase
    {
        /// <summary>
        /// Data type of a value as the logger reads it.
        /// </summary>
        public enum DataType
        {
            NOT_SET,
            TYPE_SIGNAL,
            Constant,
            Coeffs,
            Float,
            tFloat,
            Fixed32All,
            signed_integer,
            UInt32,
            U16,
            UWORD,
            ascii,
        }

        /// <summary>
        /// How a measurement is found on its device.
        /// </summary>
        public enum AdrType
        {
            address,
            name,
            device,
            meas_by_address,
            meas_by_name,
            DirectMemory,
            PtpMemory,
            Mba,
            MB,
            Block,
            PLSeq2,
            PLSeqAdr,
        }

        /// <summary>
        /// Raster an AWM or an output message runs on: the grids of the CAN messages and math
        /// sources (CanMessage.GridTypes, PinLessMeasurementSource.GridTypesMath), with their values.
        /// </summary>
        public enum RasterType
        {
            Event = -1,
            _1, _2, _5, _10, _20, _50, _100, _200, _500, _1000,
            OnDemand = ushort.MaxValue,
        }

        /// <summary>
        /// Trigger edge of an event message. The edges share their values with
        /// RaceCon.Model.Signals.EdgeType; None means no edge.
        /// </summary>
        public enum EdgeType
        {
            None = -1,
            Rising,
            Falling,
            Both,
        }

        /// <summary>
        /// Logger sampling rasters. The value is the raster code: 1..9 are the microsecond
        /// rasters 1 us..500 us, 256 + 1..10 the millisecond rasters 1 ms..1 s, 768 the rotation
        /// synchronous raster, 1024/1025 the lap rasters, 1280 the background raster. The other
        /// names are aliases of these codes.
        /// </summary>
        public enum PLRasters : ushort
        {
            T0 = 0, T1 = 1, T2 = 2, T3 = 3, T4 = 4, T5 = 5, T6 = 6, T7 = 7, T8 = 8, T9 = 9,
            Ts257 = 257, Ts258 = 258, Ts259 = 259, Ts260 = 260, Ts261 = 261,
            Ts262 = 262, Ts263 = 263, Ts264 = 264, Ts265 = 265, Ts266 = 266,
            Ts768 = 768, Ts1024 = 1024, Ts1025 = 1025, Ts1280 = 1280,

            TR_unused = T0,
            TR_1_us = T1, TR_2_us = T2, TR_5_us = T3, TR_10_us = T4, TR_20_us = T5,
            TR_50_us = T6, TR_100_us = T7, TR_200_us = T8, TR_500_us = T9,
            TR_1_ms = Ts257, TR_2_ms = Ts258, TR_5_ms = Ts259, TR_10_ms = Ts260, TR_20_ms = Ts261,
            TR_50_ms = Ts262, TR_100_ms = Ts263, TR_200_ms = Ts264, TR_500_ms = Ts265, TR_1_s = Ts266,
            TR_trigger = Ts1024,

            CPU_BG_1US = T1, CPU_BG_2US = T2, CPU_BG_5US = T3, CPU_BG_10US = T4, CPU_BG_20US = T5,
            CPU_BG_50US = T6, CPU_BG_100US = T7, CPU_BG_200US = T8, CPU_BG_500US = T9,
            CPU_BG_1MS = Ts257, CPU_BG_2MS = Ts258, CPU_BG_5MS = Ts259, CPU_BG_10MS = Ts260,
            CPU_BG_20MS = Ts261, CPU_BG_50MS = Ts262, CPU_BG_100MS = Ts263, CPU_BG_200MS = Ts264,
            CPU_BG_500MS = Ts265, CPU_BG_1000MS = Ts266,
            _ROTATION_SYNC_RATE_1_SYNC = Ts768,
            STATUS_1MS = Ts257,
        }

        /// <summary>
        /// A measurement input: found by name on a device, or by address (with mask, data type
        /// and conversion coefficients).
        /// </summary>
        public sealed record Input
        {
            [XmlAttribute]
            public string parName;
            [XmlAttribute]
            [DefaultValue(-1)]
            public int idx = -1;
            [XmlAttribute]
            public AdrType adrType;
            [XmlAttribute]
            public string device;
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public string adr;
            [XmlAttribute]
            public string mask;
            [XmlAttribute]
            [DefaultValue(-1)]
            public int pid = -1;
            [XmlAttribute]
            [DefaultValue(0)]
            public int size;
            [XmlAttribute]
            public string type;
            [XmlAttribute]
            [DefaultValue(0)]
            public int pretrigger;
            [XmlElement("coeff")]
            public float[] coeffs;

            public Input()
            {
            }

            public Input(string _parName, string _device, string _name, int _idx)
            {
                parName = _parName;
                adrType = AdrType.name;
                device = _device;
                name = _name;
                idx = _idx;
            }

            public Input(string _parName, uint _address, ulong _mask, RaceCon.A2L.DataTypes _type, double[] _coeffs, int _idx)
            {
                parName = _parName;
                adrType = AdrType.address;
                adr = ToHexString(_address);
                mask = ToHexString(_mask);
                type = _type.ToString();
                coeffs = _coeffs == null ? null : Array.ConvertAll(_coeffs, ToSingle);
                idx = _idx;
            }
        }

        /// <summary>
        /// Writes this record as XML.
        /// </summary>
        public abstract MemoryStream Serialize();

        /// <summary>
        /// Writes this record with the given serializer as UTF-8 XML without namespace
        /// declarations; the returned stream is positioned at its start.
        /// </summary>
        protected MemoryStream Serialize(XmlSerializer serializer)
        {
            var stream = new MemoryStream();
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add(string.Empty, string.Empty);
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (var writer = XmlWriter.Create(stream, settings))
            {
                serializer.Serialize(writer, this, namespaces);
            }
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Hexadecimal text of a value as the logger reads it, e.g. 0x1F.
        /// </summary>
        public static string ToHexString(ulong value)
        {
            return "0x" + value.ToString("X");
        }

        public static float ToSingle(double value)
        {
            return Convert.ToSingle(value);
        }

        /// <summary>
        /// Name of the file a configuration is stored in on the device.
        /// </summary>
        public static string GetDeviceFileName(ConfigType type)
        {
            return type + ".xml";
        }
    }
}
