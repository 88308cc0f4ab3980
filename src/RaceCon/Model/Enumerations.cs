using System.Xml.Serialization;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// Defines import or export
    /// </summary>
    public enum ImportExport
    {
        /// <summary>
        /// Import
        /// </summary>
        Import,

        /// <summary>
        /// export
        /// </summary>
        Export
    }
}

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Pull-up setting of an MSI pin.
    /// </summary>
    [XmlType("PullUpType")]
    public enum MSIPullUpType
    {
        /// <summary>
        /// On
        /// </summary>
        On = 0x00,

        /// <summary>
        /// Off
        /// </summary>
        Off = 0x10
    }
}
