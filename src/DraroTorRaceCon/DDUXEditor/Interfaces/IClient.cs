/*
 * Internal interface whose one method hands a caller's display-element property dictionaries,
 * together with their device, to a client.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile;
using Unity.Builder;
using RaceCon.Common;
using DraroTorRaceCon.DDUXEditor.DLL.Model;
using DraroTorRaceCon.DDUXEditor.DLL.Views;
using DraroTorRaceCon.DDUXEditor.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;

namespace DraroTorRaceCon.DDUXEditor.Interfaces
{
    /// <summary>
    /// Refreshes the properties for a device.
    /// </summary>
    interface IClient
    {
         /// <summary>
         /// Returns nothing, so implementations apply the given property list to the device as a
         /// side effect rather than handing results back.
         /// </summary>
         void UpdateProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceGappSource device);
    }
}
