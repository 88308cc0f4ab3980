using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace NORREFEN.ViciOne.Data.PBXCommon
{
    /// <summary>
    /// A powerbox device: its name, product and client ids and network address. The known devices are
    /// read once from PBXInformation.xml beside the program.
    /// </summary>
    public class PBXInformation
    {
        /// <summary>
        /// The file is looked up beside the assembly, not in the current working directory.
        /// </summary>
        public const string FileName = "PBXInformation.xml";

        private static List<PBXInformation> infos;

        public string Name { get; set; }

        public int ClientId { get; set; }

        public int PID { get; set; }

        [XmlElement("IP")]
        public string Address { get; set; }

        [XmlIgnore]
        public IPAddress IP => IPAddress.Parse(Address);

        public static List<PBXInformation> Infos
        {
            get
            {
                // Loaded on first read only; later reads return the same list. If reading fails,
                // infos stays null and the next read tries again.
                if (infos == null)
                {
                    string path = Path.Combine(Path.GetDirectoryName(typeof(PBXInformation).Assembly.Location), FileName);
                    using (FileStream stream = File.OpenRead(path))
                    {
                        infos = (List<PBXInformation>) new XmlSerializer(typeof(List<PBXInformation>), new XmlRootAttribute("PBXInformations")).Deserialize(stream);
                    }
                }
                return infos;
            }
        }

        public override string ToString() => Name;
    }
}
