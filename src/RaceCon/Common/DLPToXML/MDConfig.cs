using System.IO;
using System.Xml.Serialization;

namespace RaceCon.Common.DLPToXML
{
    /// <summary>
    /// Measurement device configuration of a logger (ConfigType.mds).
    /// </summary>
    public sealed record MDConfig : ConfigBase
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(MDConfig));

        public override MemoryStream Serialize()
        {
            return Serialize(serializer);
        }
    }
}
