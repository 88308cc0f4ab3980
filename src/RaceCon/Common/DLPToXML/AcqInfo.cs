/*
 * Builds an acquisition setup as an XML document: XmlSerializer writes the public fields marked
 * XmlAttribute as attributes and the other fields as child elements, and nested types become
 * nested elements. Serialize hands a single serializer, built once for the type and shared by all
 * instances, to the ConfigBase overload. Condition and Block start empty so callers can add to
 * them directly, and an empty list writes no elements.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace RaceCon.Common.DLPToXML
{
    public sealed record AcqInfo : ConfigBase
    {
        [XmlAttribute]
        public string ident;
        [XmlAttribute]
        public ushort num_blocks;
        [XmlAttribute]
        public ushort version;
        [XmlAttribute]
        public ushort num_conditions;
        [XmlAttribute]
        public ushort protocol;
        /// <summary>
        /// Each of these object fields becomes a child element named after the field, and a field
        /// left null is left out of the output.
        /// </summary>
        public StartCondIdx GlobStartCond;
        public PreTrigger PreTriggerTime;
        public TeleInfoType TeleInfo;
        public Name AsapName;
        public Name PstName;
        public Name UserInfo;
        /// <summary>
        /// XmlElement on the list writes each item as its own Condition element directly under the
        /// root, with no wrapping list element.
        /// </summary>
        [XmlElement(typeof(Input))]
        public List<Input> Condition;
        [XmlElement(typeof(BlockType))]
        public List<BlockType> Block;
        public LogStream RemoteLogging;

        /// <summary>
        /// Static so the serializer, which is costly to create, is built once when the type is
        /// first used and reused by every Serialize call.
        /// </summary>
        private static XmlSerializer serializer = new XmlSerializer(typeof(AcqInfo));

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor and also runs it when reading
        /// XML, so the lists exist before any elements are added to them.
        /// </summary>
        public AcqInfo()
        {
            Condition = new List<Input>();
            Block = new List<BlockType>();
        }

        public override MemoryStream Serialize()
        {
            return Serialize(serializer);
        }

        public sealed class StartCondIdx
        {
            [XmlAttribute]
            public int idx;
        }

        public sealed class PreTrigger
        {
            [XmlAttribute]
            public string time;
        }

        public sealed class Name
        {
            [XmlAttribute]
            public string name;
        }

        public sealed class BlockType
        {
            [XmlAttribute]
            public PLRasters Raster;
            [XmlAttribute]
            public int idx;
            [XmlAttribute]
            public int false_div;
            [XmlAttribute]
            public string name;
            [XmlAttribute]
            public AdrType adrType;
            [XmlAttribute]
            public int cond_id;
            [XmlAttribute]
            public int true_div;
            /// <summary>
            /// With DefaultValue(0), XmlSerializer omits num_seqs when it equals 0, which is also
            /// the field's starting value.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(0)]
            public int num_seqs;
            /// <summary>
            /// Left null unless assigned, and a null or empty list writes no CopySeq elements.
            /// </summary>
            [XmlElement(typeof(CopySeqType))]
            public List<CopySeqType> CopySeq;
            [XmlAttribute]
            public string device;
            [XmlAttribute]
            [DefaultValue(0)]
            public int num_sigs;
            [XmlAttribute]
            public int tele_blk;
            [XmlElement(typeof(Input))]
            public List<Input> sig;
            /// <summary>
            /// pid starts at -1 to match its DefaultValue, so a block whose pid is never set writes
            /// no pid attribute.
            /// </summary>
            [XmlAttribute]
            [DefaultValue(-1)]
            public int pid = -1;

            /// <summary>
            /// A struct, so CopySeq[i] returns a copy, and changing a field on that copy does not
            /// change the entry stored in the list.
            /// </summary>
            public struct CopySeqType
            {
                [XmlAttribute]
                public int align;
                [XmlAttribute]
                public int num;
                [XmlAttribute]
                public int size;
                [XmlAttribute]
                public int idx;
                [XmlElement(typeof(Input))]
                public List<Input> adr;
            }
        }

        public sealed class LogStream
        {
            [XmlAttribute]
            public int version;
            [XmlAttribute]
            public string ip;
            [XmlAttribute]
            public int port;
            [XmlAttribute]
            public ECC.BoolType dcpSendAtFrag;
            [XmlAttribute]
            public int dcpRepetitionCount;
            [XmlAttribute]
            public int rateLimit;
            [XmlAttribute]
            public string device;
        }

        public sealed class TeleInfoType
        {
            [XmlAttribute]
            public byte SoftwareID;
            [XmlAttribute]
            public string projectCode;
            /// <summary>
            /// Written as the enum member name, for example TelemetrieMode="ETHERNET".
            /// </summary>
            [XmlAttribute]
            public Type TelemetrieMode;
            [XmlAttribute]
            public string TeleIp;
            [XmlAttribute]
            [DefaultValue(0)]
            public int TelePort;
            [XmlAttribute]
            [DefaultValue(0)]
            public int DataRate;
            [XmlAttribute]
            public int baudrate;
            [XmlAttribute]
            public int pause;
            [XmlAttribute]
            [DefaultValue(0)]
            public int CloudStatistic;
            /// <summary>
            /// These Input fields become child elements of TeleInfo named lapdist, GPSLat, GPSLong
            /// and StartCond.
            /// </summary>
            public Input lapdist;
            public Input GPSLat;
            public Input GPSLong;
            public Input StartCond;
            public enum Type
            {
                FM40,
                GSM,
                ETHERNET
            }
        }
    }
}
