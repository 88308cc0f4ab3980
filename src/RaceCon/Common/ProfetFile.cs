/*
 * Loads a device description XML once per process and exposes it through a static accessor.
 * ProfetFile.Instance calls Load, which deserializes PROFET.xml from the DeviceDescriptions folder
 * next to the executing assembly while mProfet is still null; later reads return the cached
 * object. PROFET.deserialize(string) opens the file and passes the stream to the stream overload,
 * which builds a serializer and then indexes the ECU IP address entries by Name into
 * NameToECUIPMap. The Telnet, flashing and ECU preparation settings are plain XML-bound structs
 * with no further processing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

namespace RaceCon.Common
{
    public static class ProfetFile
    {
        /// <summary>
        /// Null until a Load succeeds; once set it is never cleared, so later changes to the file
        /// are not reread.
        /// </summary>
        private static PROFET mProfet;

        public static PROFET Instance
        {
            get
            {
                Load();
                return mProfet;
            }
        }

        /// <summary>
        /// Not synchronized, so concurrent first callers can each deserialize, and the last
        /// assignment wins. If deserialization throws, mProfet stays null and the next access tries
        /// again.
        /// </summary>
        public static void Load()
        {
            if (mProfet == null)
            {
                // Resolved relative to the executing assembly rather than the base directory used
                // for DLS.ecc.
                mProfet = PROFET.deserialize(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                        "DeviceDescriptions", "PROFET.xml"));
            }
        }
    }
   
    public sealed class PROFET
    {
        public static PROFET deserialize(string fileName)
        {
            // FileShare.Read lets other readers keep the file open while it is parsed.
            using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return deserialize(fs);
            }
        }

        public static PROFET deserialize(Stream stream)
        {
            // Each call builds a new serializer instead of reusing a cached one.
            XmlSerializer xs = SafeXmlSerializerFactory.create(typeof(PROFET));
            PROFET result = (PROFET)xs.Deserialize(stream);
            result.NameToECUIPMap = new Dictionary<string, ECUIPADDRESS>();
            // Throws if the ECU-IP-Addresses element is missing. A duplicate Name keeps the last
            // entry.
            foreach (var ecu in result.EcuIpAddresses)
            {
                result.NameToECUIPMap[ecu.Name] = ecu;
            }
            return result;
        }

        [XmlArray("ECU-IP-Addresses")]
        [XmlArrayItem("ECU-IP-Address")]
        public ECUIPADDRESS[] EcuIpAddresses;
        [XmlElement("ECU")]
        public ECU Ecu;
        public TELNET Telnet;

        /// <summary>
        /// Only deserialize(Stream) fills this map; a PROFET created any other way keeps it empty.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, ECUIPADDRESS> NameToECUIPMap = new Dictionary<string, ECUIPADDRESS>();

        public sealed class ECUIPADDRESS
        {
            [XmlAttribute]
            public String Name;
            [XmlAttribute("IP-Address")]
            public String IPAddress;
            [XmlAttribute]
            public String DeviceType;
            [XmlAttribute]
            public Boolean MultiApp;
            [XmlAttribute]
            public Boolean SyslogUpload;
            [XmlAttribute]
            public Boolean DisplaySyslogUploadWarning;
            [XmlAttribute]
            public Boolean UseSsh;
            /// <summary>
            /// The initializer survives only when the attribute is absent, because XmlSerializer
            /// constructs the object first.
            /// </summary>
            [XmlAttribute]
            public Int32 DefaultPid = -1;
        }

        public struct TELNET
        {
            [XmlAttribute]
            public int CommandTimeout;
            /// <summary>
            /// As struct members, absent Flashing or EcuPreparation elements leave default values
            /// (null strings, zero numbers) rather than null.
            /// </summary>
            public FLASHING Flashing;
            public ECUPREPARATION EcuPreparation;
        }

        public struct FLASHING
        {
            [XmlAttribute]
            public String Prefix;
            [XmlAttribute]
            public String DownloadDir;
            [XmlAttribute]
            public String ControllerPrefix;
            [XmlAttribute]
            public String Delimiter;
            [XmlAttribute]
            public String FlashGo;
            [XmlAttribute]
            public String ReceiveControllerStatus;
            [XmlAttribute]
            public Int32 GetStatusInterval;
        }

        public struct ECU
        {
            [XmlAttribute]
            public String Directory;
            [XmlAttribute]
            public String MaxPST;
            [XmlAttribute]
            public String FreeSpace;
            [XmlAttribute]
            public String Prompt;
        }

        public struct ECUPREPARATION
        {
            /// <summary>
            /// Each command array is null when its element is absent from the file.
            /// </summary>
            public COMMAND[] Pre_Download;
            public COMMAND[] Pre_fgo;
            public COMMAND[] Post_Download;
            public COMMAND[] Post_Flash;
        }
        public struct COMMAND
        {
            [XmlAttribute]
            public String Action;
        }
    }
}
