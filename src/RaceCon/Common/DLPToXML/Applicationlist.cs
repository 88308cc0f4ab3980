/*
 * Holds a list of applications, each written as an Application element with pid and name
 * attributes, and turns it into XML through a shared static serializer and ConfigBase.
 */
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace RaceCon.Common.DLPToXML
{
    public sealed record Applicationlist : ConfigBase
    {
        [XmlElement(typeof(Entry))]
        public List<Entry> Application;

        private static XmlSerializer serializer = new XmlSerializer(typeof(Applicationlist));

        public Applicationlist()
        {
            // The list starts empty, so an instance with no entries writes only the root element.
            Application = new List<Entry>();
        }

        public override MemoryStream Serialize()
        {
            return Serialize(serializer);
        }

        public record Entry
        {
            [XmlAttribute]
            public string pid;
            [XmlAttribute]
            public string name;
        }
    }
}
