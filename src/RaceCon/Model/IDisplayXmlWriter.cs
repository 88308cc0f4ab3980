using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace RaceCon.Model
{
    /// <summary>
    /// The interface for display object XML-serialization.
    /// </summary>
    internal interface IDisplayXmlWriter
    {
        /// <summary>
        /// Writes the object to the specified XML-writer.
        /// </summary>
        /// <param name="tw">The XML-writer.</param>
        /// <param name="index">The display index</param>
        void SerializeTo(XmlWriter tw, int index);
    }
}
