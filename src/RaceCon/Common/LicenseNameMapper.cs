using System.Xml.Serialization;

namespace RaceCon.Common
{
    /// <summary>
    /// Maps a license name to its file.
    /// </summary>
    public struct LicenseNameMapper
    {
        /// <summary>
        /// XmlAttribute makes both fields serialize as attributes, not child elements.
        /// </summary>
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public string File;
    }
}
