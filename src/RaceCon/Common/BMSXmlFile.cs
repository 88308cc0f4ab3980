namespace RaceCon.Common {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.IO;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Format for BIP measured data.
    /// </summary>
    /// <remarks>
    /// This class supports XML-serialization.
    /// File type version 0.02.000
    /// </remarks>
    [XmlRoot("BMSXML")]
    public sealed class BMSXMLFile {

        /// <summary>
        /// Meta information.
        /// </summary>
        [XmlElement("FILEINFO")]
        public FILEINFO FileInfo;

        /// <summary>
        /// File blocks.
        /// </summary>
        [XmlElement("FILEBASE")]
        public FILEBASE FileBase;

        /// <summary>
        /// Deserialize from XML file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>Deserialized object.</returns> 
        public static BMSXMLFile deserialize(string fileName) {
            // The file is opened read-only with FileShare.Read, so other readers can keep it open
            // at the same time, but a process holding it open for writing makes the open fail.
            using(var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                return deserialize(fileStream);
            }
        }

        /// <summary>
        /// Deserialize from XML stream.
        /// </summary>
        /// <param name="stream">Stream to read.</param>
        /// <returns>Deserialized object.</returns>
        public static BMSXMLFile deserialize(Stream stream) {
            // A new serializer is created on every call. Callers that deserialize many files may
            // want to cache one, the way CIFFile does.
            var serializer = SafeXmlSerializerFactory.create(typeof(BMSXMLFile));
            return (BMSXMLFile)serializer.Deserialize(stream);
        }

        /// <summary>
        /// File version.
        /// </summary>
        /// <remarks>
        /// Needs to be kept in sync with XML file definition.
        /// </remarks>
        [XmlAttribute("version")]
        public string Version = "0.02.000";

        /// <summary>
        /// Default constructor for serialization.
        /// </summary>
        public BMSXMLFile() {
        }

        /// <summary>
        /// Initializing constructor.
        /// </summary>
        /// <param name="application">Product name.</param>
        /// <param name="description">Description of the files content.</param>
        public BMSXMLFile(string application, string description) {
            // FileInfo and FileBase are structs, so these assignments write straight into the
            // fields of this instance. Only SlaveBlocks needs a new object; Application,
            // Description and FileType stay null unless they are set here.
            FileInfo.Application = application;
            FileInfo.Description = description;
            // Without this, SlaveBlocks stays null and FileBase.MasterBlock and FileBase.Blocks
            // throw NullReferenceException on first use.
            FileBase.SlaveBlocks = new BLOCKS();
        }

        /// <summary>
        /// Serialize to XML file.
        /// </summary>
        /// <param name="filename">File name.</param>
        public void serialize(string filename) {
            // FileMode.Create truncates an existing file, so a serializer exception partway
            // through leaves a partial or empty file behind.
            using(var fileStream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read)) {
                var serializer = SafeXmlSerializerFactory.create(typeof(BMSXMLFile));
                serializer.Serialize(fileStream, this);
            }
        }

        /// <summary>
        /// Serialize to XML string.
        /// </summary>
        /// <returns>Serialized string.</returns>
        public string serialize() {
            // The serializer writes to the MemoryStream in its default encoding, and StreamReader
            // detects that encoding from the byte-order mark. The XML declaration in the returned
            // string names that same encoding.
            using(var memoryStream = new MemoryStream()) {
                var serializer = SafeXmlSerializerFactory.create(typeof(BMSXMLFile));
                serializer.Serialize(memoryStream, this);
                // Rewinding is required. Without it the reader starts at the end of the written
                // data and returns an empty string.
                memoryStream.Position = 0;
                using(var reader = new StreamReader(memoryStream)) {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Physical representation of a digital value.
        /// </summary>
        public sealed class QUANTISATION {

            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            public QUANTISATION() {
            }

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="factor">Quantisation factor.</param>
            /// <param name="offset">Quantisation offset.</param>
            public QUANTISATION(double factor, double offset) {
                // A default QUANTISATION has factor 1 and offset 0, so it leaves the raw value
                // unchanged.
                Factor = factor;
                Offset = offset;
            }

            /// <summary>
            /// Quantisation offset.
            /// </summary>
            [XmlAttribute("offset")]
            public double Offset;

            /// <summary>
            /// Quantisation factor.
            /// </summary>
            [XmlAttribute("factor")]
            public double Factor = 1;
        }

        /// <summary>
        /// Formatting.
        /// </summary>
        public sealed class FORMAT {

            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            public FORMAT() {
            }

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="len">Character length.</param>
            /// <param name="dec">Decimal points.</param>
            public FORMAT(int len, int dec) {
                // Base keeps its default of 10. For example, len 9 and dec 3 give a nine-character
                // field with three decimals, such as "    1.250".
                Len = len;
                Dec = dec;
            }

            /// <summary>
            /// Character representation.
            /// </summary>
            [XmlAttribute("base")]
            public int Base = 10;

            /// <summary>
            /// Character length.
            /// </summary>
            [XmlAttribute("len")]
            public int Len = 9;

            /// <summary>
            /// Decimals.
            /// </summary>
            [XmlAttribute("dec")]
            public int Dec = 3;
        }

        /// <summary>
        /// Initial view adjustment.
        /// </summary>
        public sealed class VIEW {

            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            public VIEW() {
            }

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="min">Value range minimum.</param>
            /// <param name="max">Value range maximum.</param>
            public VIEW(double min, double max) {
                // The defaults are single-precision limits held in doubles, so a default view
                // stays within float range for readers that store floats.
                Min = min;
                Max = max;
            }

            /// <summary>
            /// Value range minimum.
            /// </summary>
            [XmlAttribute("min")]
            public double Min = Single.MinValue;

            /// <summary>
            /// Value range maximum.
            /// </summary>
            [XmlAttribute("max")]
            public double Max = Single.MaxValue;
        }

        /// <summary>
        /// Container for data on a single channel.
        /// </summary>
        public abstract class BLOCKBase {
            /// <summary>
            /// Block name.
            /// </summary>
            [XmlAttribute("name")]
            public string Name;

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            public BLOCKBase(string name) {
                // Channels starts as an empty list from its field initializer, so derived blocks
                // never see a null Channels.
                Name = name;
            }

            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            protected BLOCKBase() {
            }

            /// <summary>
            /// This field is replaced, not cleared, whenever the CHANNELs setter runs, so a
            /// reference obtained earlier from Channels stops reflecting the block's content.
            /// </summary>
            private List<CHANNEL> mChannels = new List<CHANNEL>();

            /// <summary>
            /// Channels.
            /// </summary>
            [XmlIgnore]
            public List<CHANNEL> Channels {
                get { return this.mChannels; }
            }

            /// <summary>
            /// Channels (XML representation).
            /// </summary>
            [XmlElement("CHANNEL")]
            public CHANNEL[] CHANNELs {
                // An empty list returns null, so an empty block writes no CHANNEL elements at all,
                // and reading it back gives an empty list rather than null.
                get {
                    if (this.mChannels == null || this.mChannels.Count == 0) return null;
                    return this.mChannels.ToArray();
                }
                set {
                    // XmlSerializer assigns the whole array once per element group. Replacing the
                    // list drops any channels added before the setter ran.
                    this.mChannels = new List<CHANNEL>();
                    if (value != null) {
                        this.mChannels.AddRange(value);
                    }
                }
            }
        }

        /// <summary>
        /// Master block.
        /// </summary>
        public sealed class MASTERBLOCK : BLOCKBase {
            
            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            public MASTERBLOCK() {
            }

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="name">Block name.</param>
            public MASTERBLOCK(string name) : base(name) {
            }
        }

        /// <summary>
        /// Measurement block.
        /// </summary>
        public sealed class BLOCK : BLOCKBase {
            
            /// <summary>
            /// Default constructor for serialization.
            /// </summary>
            public BLOCK() {
            }

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="name">Block name.</param>
            public BLOCK(string name) : base(name) {
            }
        }

        /// <summary>
        /// File blocks.
        /// </summary>
        public sealed class BLOCKS {

            /// <summary>
            /// BLOCKS has the same replace-on-set behaviour as BLOCKBase.CHANNELs. References to
            /// Blocks become stale after the BLOCKs setter runs.
            /// </summary>
            private List<BLOCK> mBlocks = new List<BLOCK>();

            /// <summary>
            /// Master block.
            /// </summary>
            [XmlElement("MASTERBLOCK")] 
            public MASTERBLOCK MasterBlock;

            /// <summary>
            /// Blocks.
            /// </summary>
            [XmlIgnore]
            public List<BLOCK> Blocks {
                get { return this.mBlocks; }
            }

            /// <summary>
            /// Blocks (XML representation).
            /// </summary>
            [XmlElement("BLOCK")]
            [DefaultValue(null)]
            public BLOCK[] BLOCKs {
                get {
                    // Returning null together with DefaultValue(null) means no BLOCK elements are
                    // written when the list is empty.
                    if (this.mBlocks == null || this.mBlocks.Count == 0) return null;
                    return this.mBlocks.ToArray();
                }
                set {
                    this.mBlocks = new List<BLOCK>();
                    if (value != null) {
                        this.mBlocks.AddRange(value);
                    }
                }
            }
        }

        /// <summary>
        /// Single channel information.
        /// </summary>
        public struct CHANNEL {

            /// <summary>
            /// Initializing constructor.
            /// </summary>
            /// <param name="name">Channel name.</param>
            /// <param name="unit">Engineering unit.</param>
            /// <param name="type">Value type.</param>
            /// <param name="bits">Bit length.</param>
            public CHANNEL(string name, string unit, CHANNEL_TYPE type, int bits) {
                // A struct constructor must assign every field. The optional child elements are
                // set to null so they are left out of the XML.
                Name = name;
                Unit = unit;
                Type = type;
                Bits = bits;
                Quantization = null;
                Format = null;
                View = null;
            }

            /// <summary>
            /// Channel name.
            /// </summary>
            [XmlAttribute("name")]
            public string Name;

            /// <summary>
            /// Engineering unit.
            /// </summary>
            [XmlAttribute("unit")]
            [DefaultValue(null)]
            public string Unit;

            /// <summary>
            /// Value type.
            /// </summary>
            [XmlAttribute("type")]
            public CHANNEL_TYPE Type;

            /// <summary>
            /// Bit length.
            /// </summary>
            [XmlAttribute("bits")]
            public int Bits;

            /// <summary>
            /// Quantisation.
            /// </summary>
            [XmlElement("QUANTISATION")]
            [DefaultValue(null)]
            public QUANTISATION Quantization;

            /// <summary>
            /// Formatting.
            /// </summary>
            [XmlElement("FORMAT")]
            [DefaultValue(null)]
            public FORMAT Format;

            /// <summary>
            /// View information.
            /// </summary>
            [XmlElement("VIEW")]
            [DefaultValue(null)]
            public VIEW View;
        }

        /// <summary>
        /// File blocks.
        /// </summary>
        public struct FILEBASE {
            /// <summary>
            /// Blocks
            /// </summary>
            [XmlElement("BLOCKS")]
            public BLOCKS SlaveBlocks;

            /// <summary>
            /// Master block.
            /// </summary>
            [XmlIgnore]
            public MASTERBLOCK MasterBlock {
                // This forwards to the BLOCKS object. If SlaveBlocks is null, both the getter and
                // the setter throw. FILEBASE is a struct, so this setter only works on a variable
                // or field, not on a copy returned by a property.
                set { SlaveBlocks.MasterBlock = value; }
                get { return SlaveBlocks.MasterBlock; }
            }

            /// <summary>
            /// Slave blocks.
            /// </summary>
            [XmlIgnore]
            public List<BLOCK> Blocks {
                // This returns the live list of SlaveBlocks, so items added through it are
                // serialized. It throws when SlaveBlocks is null.
                get { return SlaveBlocks.Blocks; }
            }
        }

        /// <summary>
        /// Digital signed channel value types.
        /// </summary>
        public enum CHANNEL_TYPE : int {
            /// <summary>
            /// Unsigned.
            /// </summary>
            UNSIGNED = 0,

            /// <summary>
            /// Signed.
            /// </summary>
            SIGNED = 1,

            /// <summary>
            /// Floating point.
            /// </summary>
            FLOAT = 2,
        }

        /// <summary>
        /// Meta information.
        /// </summary>
        public struct FILEINFO {

            /// <summary>
            /// Product name which generated the file.
            /// </summary>
            [XmlElement("application")]
            public string Application;

            /// <summary>
            /// File type.
            /// </summary>
            [XmlElement("filetype")]
            public string FileType;

            /// <summary>
            /// Description of the content.
            /// </summary>
            [XmlElement("description")]
            public string Description;
        }
    }
}
