/*
 * Describes a CAN configuration as a tree of records that XmlSerializer turns into XML, with
 * optional input and output sections, each holding lists of message entries and signal entries.
 * Serialize passes the one shared static serializer to the base class's Serialize overload, which
 * produces the MemoryStream. Public fields become XML attributes or child elements according to
 * their Xml attributes. Where a field's value equals its DefaultValue, XmlSerializer leaves it out
 * of the output, so unchanged defaults do not appear in the XML.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Common.DLPToXML
{
    public sealed record Can: ConfigBase
    {
        /// <summary>
        /// Either section may be null; a null section produces no element at all, so a
        /// configuration can carry only input, only output, or neither.
        /// </summary>
        [DefaultValue(null)]
        public CANIN? CanIn;
        [DefaultValue(null)]
        public CANOUT? CanOut;

        /// <summary>
        /// Building an XmlSerializer is costly, so one instance per type is created once and reused
        /// by every Serialize call.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(Can));
        public override MemoryStream Serialize()
        {
            return Serialize(serializer);
        }

        public sealed record CANOUT
        {
            [XmlElement(typeof(CanIntf))]
            public List<CanIntf> Intf = new List<CanIntf>();
            [XmlElement(typeof(OutMb))]
            public List<OutMb> CanMb = new List<OutMb>();
            /// <summary>
            /// Declaring the four derived types lets one List&lt;OutBase&gt; hold mixed entries.
            /// Each item is written under the element name of its runtime type, so reading the XML
            /// back recreates the same subtype.
            /// </summary>
            [XmlElement(typeof(CanSignal))]
            [XmlElement(typeof(CanConstant))]
            [XmlElement(typeof(CanCounter))]
            [XmlElement(typeof(CanChecksum))]
            public List<OutBase> Signals = new List<OutBase>();
            public sealed record CanIntf
            {
                [XmlAttribute]
                public int idx;
                [XmlAttribute]
                public float rateLimt;
                [XmlAttribute]
                public ushort startDelay;
            }
            public sealed record OutMb
            {
                [XmlAttribute]
                public int idx;
                [XmlAttribute]
                public int intf;
                [XmlAttribute]
                public string canId;
                [XmlAttribute]
                public byte canDlc;
                /// <summary>
                /// The field cannot be named event because that is a C# keyword, so AttributeName
                /// restores the plain attribute name in the XML.
                /// </summary>
                [XmlAttribute(AttributeName = "event")]
                public RasterType event_;
                /// <summary>
                /// The DefaultValue matches the initializer, so edge is written only when it is set
                /// to something other than None.
                /// </summary>
                [XmlAttribute]
                [DefaultValue(EdgeType.None)]
                public EdgeType edge = EdgeType.None;
                [XmlAttribute]
                public bool fdf;
                [XmlAttribute]
                public bool brs;
                /// <summary>
                /// Serialized as a nested Input child element rather than an attribute, because it
                /// carries no XmlAttribute.
                /// </summary>
                public Input Input;
            }

            #region Outbases
            /// <summary>
            /// Holds the placement fields (msgIdx, sBit, len, bigEndian, rightShift) and the
            /// RCType/RCValue pair that every output signal kind shares. It is not sealed so the
            /// four subtypes can extend it.
            /// </summary>
            public record OutBase
            {
                [XmlAttribute]
                public int chIdx;
                [XmlAttribute]
                public int msgIdx;
                [XmlAttribute]
                public ushort sBit;
                [XmlAttribute]
                public byte len;
                [XmlAttribute]
                public bool bigEndian;
                [XmlAttribute]
                [DefaultValue(0)]
                public ushort rightShift;
                [XmlAttribute]
                public RCTYPE RCType;
                [XmlAttribute]
                [DefaultValue(-1)]
                public long RCValue = -1;
            }
            public sealed record CanSignal: OutBase
            {
                [XmlAttribute]
                public AdrType adrType;
                [XmlAttribute]
                public string device;
                [XmlAttribute]
                public string name;
                [XmlAttribute]
                [DefaultValue(-1)]
                public int pid = -1;
                [XmlAttribute]
                public string adr;
                [XmlAttribute]
                public string mask;
                [XmlAttribute]
                [DefaultValue(RaceCon.A2L.DataTypes.Unknown)]
                public RaceCon.A2L.DataTypes data_type = RaceCon.A2L.DataTypes.Unknown;
                /// <summary>
                /// fact and offs start at float.MaxValue, matching their DefaultValue, so they stay
                /// out of the XML until a caller assigns a real value.
                /// </summary>
                [XmlAttribute]
                [DefaultValue(float.MaxValue)]
                public float fact = float.MaxValue;
                [XmlAttribute]
                [DefaultValue(float.MaxValue)]
                public float offs = float.MaxValue;
                [XmlAttribute]
                public bool signed;
                [XmlAttribute("float")]
                public bool float_;
                /// <summary>
                /// XmlSerializer needs a public parameterless constructor to create instances while
                /// reading. The other constructors would otherwise remove the implicit one.
                /// </summary>
                public CanSignal() { }
                /// <summary>
                /// Builds an address-based signal: adrType is meas_by_address, and the address and
                /// mask are stored as strings from ConfigBase.ToHexString. device and name stay
                /// null, so those attributes are not written.
                /// </summary>
                public CanSignal(uint _address, int _pid, ulong _mask, RaceCon.A2L.DataTypes _type, bool _isSigned, bool _isFloat): base()
                {
                    adrType = AdrType.meas_by_address;
                    adr = ConfigBase.ToHexString(_address);
                    mask = ConfigBase.ToHexString(_mask);
                    data_type = _type;
                    signed = _isSigned;
                    float_ = _isFloat;
                    pid = _pid;
                }
                /// <summary>
                /// Builds a name-based signal: adrType is meas_by_name, and device and name are
                /// set. adr and mask stay null and pid keeps -1, so none of them is written.
                /// </summary>
                public CanSignal(string _device, string _name, bool _isSigned, bool _isFloat, int version): base()
                {
                    adrType = AdrType.meas_by_name;
                    device = _device;
                    name = _name;
                    signed = _isSigned;
                    float_ = _isFloat;
                    if(version >= 6) data_type = RaceCon.A2L.DataTypes.Unknown;
                }
            }
            public sealed record CanChecksum: OutBase
            {
                [XmlAttribute]
                public byte type;
                [XmlAttribute]
                public string chkSumByteMask;
            }
            public sealed record CanCounter: OutBase
            {
                [XmlAttribute]
                public uint start;
                [XmlAttribute]
                public uint end;
            }
            public sealed record CanConstant: OutBase
            {
                [XmlAttribute]
                public string value;
            }
            #endregion
        }
        public sealed record CANIN
        {
            [XmlElement(typeof(InMb))]
            public List<InMb> CanMb = new List<InMb>();
            [XmlElement(typeof(InSignal))]
            public List<InSignal> CanSignal = new List<InSignal>();
            public sealed record InMb
            {
                [XmlAttribute]
                public int intf;
                [XmlAttribute]
                public int idx;
                [XmlAttribute]
                public string canId;
                [XmlAttribute]
                public bool fdf;
            }
            public sealed record InSignal
            {
                [XmlAttribute]
                public int chIdx;
                [XmlAttribute]
                public int msgIdx;
                [XmlAttribute]
                public ushort sBit;
                [XmlAttribute]
                public byte len;
                [XmlAttribute]
                public bool bigEndian;
                /// <summary>
                /// The typeof/string form makes the default a uint, exactly the field's type. A
                /// timeout of 0 is therefore left out.
                /// </summary>
                [XmlAttribute]
                [DefaultValue(typeof(uint), "0")]
                public uint timeout;
                /// <summary>
                /// The string converts to ulong.MaxValue, the same value as the initializer.
                /// timeoutValue is therefore written only after it has been changed.
                /// </summary>
                [XmlAttribute]
                [DefaultValue(typeof(ulong), "18446744073709551615")]
                public ulong timeoutValue = ulong.MaxValue;
                [XmlAttribute]
                public RCTYPE RCType;
                [XmlAttribute]
                [DefaultValue(-1)]
                public long RCValue = -1;
                [XmlAttribute]
                public RaceCon.A2L.DataTypes outType;
                [XmlAttribute]
                public string name;
                [XmlAttribute]
                [DefaultValue(float.MaxValue)]
                public float fact = float.MaxValue;
                [XmlAttribute]
                [DefaultValue(float.MaxValue)]
                public float offs = float.MaxValue;
            }
        }
        /// <summary>
        /// XmlSerializer writes these as their names in the RCType attributes. An RCType field that
        /// is never assigned holds SIG, the first member with value 0.
        /// </summary>
        public enum RCTYPE
        {
            SIG,
            MSIG,
            MUX
        }
    }
}
