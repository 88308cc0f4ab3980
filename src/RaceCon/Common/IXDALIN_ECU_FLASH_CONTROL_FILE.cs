namespace RaceCon.Common {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System.IO;
    using System;

    /// <summary>
    /// Ixdalin ECU_Flash control file.
    /// </summary>
    public sealed class IXDALIN_ECU_FLASH_CONTROL_FILE {

        /// <summary>
        /// Deserialize file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <returns>Deserialized object.</returns>
        public static IXDALIN_ECU_FLASH_CONTROL_FILE deserialize(string fileName) {
            // The file is opened read-only and shared for reading. The stream is disposed after
            // the stream overload returns.
            using(var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                return IXDALIN_ECU_FLASH_CONTROL_FILE.deserialize(fileStream);
            }
        }

        /// <summary>
        /// Deserialize file.
        /// </summary>
        /// <param name="stream">Stream to read.</param>
        /// <returns>Deserialized object.</returns>
        public static IXDALIN_ECU_FLASH_CONTROL_FILE deserialize(System.IO.Stream stream) {
            // A new serializer is created on every call. Deserialization throws
            // InvalidOperationException if the XML does not match the structure below.
            XmlSerializer serializer = SafeXmlSerializerFactory.create(typeof(IXDALIN_ECU_FLASH_CONTROL_FILE));
            return (IXDALIN_ECU_FLASH_CONTROL_FILE)serializer.Deserialize(stream);
        }
        
        /* STRUCTURE DEFINITION */
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public IXDALIN_ECU_FLASH_CONTROL_FILE() {
        }

        /// <summary>
        /// Info structure.
        /// </summary>
        public struct INFO {
            /// <summary>
            /// Project info.
            /// </summary>
            public PROJECT Project;
        }

        /// <summary>
        /// Project info.
        /// </summary>
        public struct PROJECT {
            /// <summary>
            /// Controller info.
            /// </summary>
            public CONTROLLER_INFO Controller_info;
        }

        /// <summary>
        /// Controller info.
        /// </summary>
        public struct CONTROLLER_INFO {

            /// <summary>
            /// Controllers.
            /// </summary>
            [XmlElement("Controller")]
            public CONTROLLER[] Controllers;
        }

        /// <summary>
        /// Controller.
        /// </summary>
        public struct CONTROLLER {
            /// <summary>
            /// Controller name.
            /// </summary>
            [XmlAttribute]
            public string name;
        }

        /// <summary>
        /// Memory block.
        /// </summary>
        public struct BLOCK {
            
            /// <summary>
            /// Memory block description.
            /// </summary>
            [XmlAttribute]
            public string name;

            /// <summary>
            /// Memory area.
            /// </summary>
            [XmlElement("Memory_area")]
            public List<MEMORY_AREA> MemoryAreas;
        }

        /// <summary>
        /// Memory area.
        /// </summary>
        public struct MEMORY_AREA {
            
            /// <summary>
            /// Memory type.
            /// </summary>
            [XmlAttribute]
            public string type;
            
            /// <summary>
            /// Bin file.
            /// </summary>
            [XmlAttribute]
            public string bin_path;
            
            
            /// <summary>
            /// Flash start address.
            /// </summary>
            [XmlAttribute]
            public string start_address;
            
            /// <summary>
            /// Flash end address.
            /// </summary>
            [XmlAttribute]
            public string end_address;
            
            /// <summary>
            /// Flashable memory size (excluding checksum).
            /// </summary>
            [XmlAttribute]
            public string data_length;
            
            /// <summary>
            /// Memory block checksum.
            /// </summary>
            [XmlAttribute]
            public string checksum;
        }

        /// <summary>
        /// Info.
        /// </summary>
        public INFO Info;

        /// <summary>
        /// Memory layout.
        /// </summary>
        [XmlArray("Mem")]
        [XmlArrayItem("Block")]
        public BLOCK[] MemoryBlocks;
    }
}
