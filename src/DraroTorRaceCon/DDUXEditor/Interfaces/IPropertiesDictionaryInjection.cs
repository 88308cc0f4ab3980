/*
 * Single-method contract with the same InjectProperties signature that IItem also declares.
 */
using RaceCon.Model.Signals;
using System.Collections.Generic;

namespace DraroTorRaceCon.DDUXEditor.Interfaces
{
    interface IPropertiesDictionaryInjection
    {
        void InjectProperties(IList<PropertyDictionary> currentDisplayElementProperties, IDeviceDynConfig device);
    }
}
