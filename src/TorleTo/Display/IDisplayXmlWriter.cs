/*
 * Serializes an implementer into an XmlTextWriter, given an index.
 */
using System.Xml;

namespace TorleTo.Display
{
  public interface IDisplayXmlWriter
  {
    void SerializeTo(XmlTextWriter xmlTextWriter, int index);
  }
}
