using System.Xml;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Writes a part of a device's configuration.
    /// </summary>
    internal interface IBuildConfigProvider
    {
        /// <summary>
        /// Writes into an XML stream that is already open; the return value reports whether this
        /// part was written.
        /// </summary>
        bool BuildPartialConfiguration(XmlTextWriter xmlTextWriter, Platform plfDevice);
    }
}
