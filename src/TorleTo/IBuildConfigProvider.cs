/*
 * Writes part of a configuration for a Platform to an XmlTextWriter, returning a bool.
 */
using RaceCon.Model.Devices;
using System.Xml;

namespace TorleTo
{
  public interface IBuildConfigProvider
  {
    bool BuildPartialConfiguration(XmlTextWriter xmlTextWriter, Platform plfDevice);
  }
}
