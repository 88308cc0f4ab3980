/*
 * Turns a versioned record of which master roles the unit holds for time, lap trigger and fuel
 * consumption into XML, using a serializer shared by all instances.
 */
using System.IO;
using System.Xml.Serialization;

namespace RaceCon.Common.DLPToXML
{
    public record Configuration : ConfigBase

    {
        [XmlAttribute]
        public int version;
        public Responsibilities DLPResponsibilities;

        private static XmlSerializer serializer = new XmlSerializer(typeof(Configuration));

        public Configuration()
        {
            // XmlSerializer runs this constructor before it reads the attributes, so XML with no
            // version attribute still comes back with version 1.
            version = 1;
        }

        public override MemoryStream Serialize()
        {
            return Serialize(serializer);
        }

        public record Responsibilities
        {
            [XmlAttribute]
            public ECC.BoolType time_master;
            [XmlAttribute]
            public ECC.BoolType laptrigger_master;
            [XmlAttribute]
            public ECC.BoolType fuelcons_master;
        }
    }
}
