/*
 * Contract for a view item that sets values in, or injects, a display element's property
 * dictionaries for a device.
 */
using System.Collections.Generic;

namespace DraroTorRaceCon.DDUXEditor.DLL.Views
{
    interface IItem
    {
        void SetValue(IList<PropertyDictionary> currentDisplayElementProperties, RaceCon.Model.Signals.IDeviceDynConfig device);
        void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, RaceCon.Model.Signals.IDeviceDynConfig device);
    }
}
