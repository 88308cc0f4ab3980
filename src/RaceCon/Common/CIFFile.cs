namespace RaceCon.Common {

    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// CAN input channel list.
    /// </summary>
    [XmlRoot("DLSDeskCANInput")]
    public sealed class CIFFile {

        /// <summary>
        /// Version of list.
        /// </summary>
        public VersionType Version;

        /// <summary>
        /// Input channels.
        /// </summary>
        public CANInputChannelList CANInput;

        /// <summary>
        /// Deserialize from file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>CIF object.</returns>
        public static CIFFile Deserialize(string fileName) {
            // The static serializer is built once, on first use of CIFFile, and shared by every
            // Deserialize call.
            using(var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                return (CIFFile)mySerializer.Deserialize(fileStream);
            }
        }

        /// <summary>
        /// Default serialize constructor.
        /// </summary>
        public CIFFile() {
        }

        /// <summary>
        /// This must stay static readonly. Creating a serializer is costly, and an exception thrown
        /// while creating it surfaces as TypeInitializationException on first use of CIFFile.
        /// </summary>
        private static readonly XmlSerializer mySerializer = SafeXmlSerializerFactory.create(typeof(CIFFile));

        /// <summary>
        /// CAN input channels.
        /// </summary>
        public class CANInputChannelList : List<CANInputChannel> {
            /// <summary>
            /// Channel list constructor.
            /// </summary>
            public CANInputChannelList() {
            }
        }

        /// <summary>
        /// CAN input channel.
        /// </summary>
        public struct CANInputChannel {
            
            /// <summary>
            /// Alternativ CAN ID.
            /// </summary>
            [XmlAttribute]
            public uint Alternative;

            /// <summary>
            /// CAN ID.
            /// </summary>
            [XmlAttribute]
            public uint CanID;

            /// <summary>
            /// Conversion data ID.
            /// </summary>
            [XmlAttribute]
            public int ConversionID;

            /// <summary>
            /// Integer or float data type.
            /// </summary>
            [XmlAttribute]
            public int DataFormat;

            /// <summary>
            /// Readable description.
            /// </summary>
            [XmlAttribute]
            public string Description;
            
            /// <summary>
            /// ID.
            /// </summary>
            [XmlAttribute]
            public int ID;

            /// <summary>
            /// Line count.
            /// </summary>
            [XmlAttribute]
            public int LineCnt;

            /// <summary>
            /// Use line count.
            /// </summary>
            [XmlAttribute]
            public ECC.BoolType LineCount;

            /// <summary>
            /// Line number.
            /// </summary>
            [XmlAttribute]
            public int LineNum;

            /// <summary>
            /// Measured value type.
            /// </summary>
            [XmlAttribute]
            public int MeasuredType;

            /// <summary>
            /// Measured value.
            /// </summary>
            [XmlAttribute]
            public int MeasuredValue;

            /// <summary>
            /// MSI ID.
            /// </summary>
            [XmlAttribute]
            public int MsiID;

            /// <summary>
            /// Identifier.
            /// </summary>
            [XmlAttribute]
            public string Name;

            /// <summary>
            /// Null value.
            /// </summary>
            [XmlAttribute]
            public double NullValue;

            /// <summary>
            /// Number.
            /// </summary>
            [XmlAttribute]
            public int Num;

            /// <summary>
            /// Offset.
            /// </summary>
            [XmlAttribute]
            public double Offset;

            /// <summary>
            /// Quantity.
            /// </summary>
            [XmlAttribute]
            public double Quantity;

            /// <summary>
            /// CAN timeout.
            /// </summary>
            [XmlAttribute]
            public uint Timeout;

            /// <summary>
            /// Unit ID.
            /// </summary>
            [XmlAttribute]
            public int UnitID;

            /// <summary>
            /// Use big size CAN ID.
            /// </summary>
            [XmlAttribute]
            public ECC.BoolType UseBigSizeCanID;

            /// <summary>
            /// View group ID.
            /// </summary>
            [XmlAttribute]
            public int ViewGroupID;

            /// <summary>
            /// View group name
            /// </summary>
            [XmlAttribute]
            public string ViewGroupName;

            /// <summary>
            /// View range maximum.
            /// </summary>
            [XmlAttribute]
            public double ViewRangeMax;

            /// <summary>
            /// View range minimum.
            /// </summary>
            [XmlAttribute]
            public double ViewRangeMin;

            /// <summary>
            /// toString.
            /// </summary>
            /// <returns>Identifier.</returns>
            public override string ToString() {
                // This returns null when the Name attribute was missing, so callers that display
                // or concatenate it must handle null.
                return this.Name;
            }
        }

        /// <summary>
        /// Version object.
        /// </summary>
        public struct VersionType {

            /// <summary>
            /// Major version.
            /// </summary>
            [XmlAttribute]
            public int Major;

            /// <summary>
            /// Minor version.
            /// </summary>
            [XmlAttribute]
            public int Minor;
        }
    }
}
