/*
 * Writes the DLPResponsibilities start tag with three True/False attributes. They say whether the
 * given platform is the vehicle's system logger, the config device of its lap trigger, and the
 * config device of its fuel consumption element. The element is not closed here; the caller's
 * writer calls close it.
 */
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals;
using System.Xml;
using LapTrigger = RaceCon.Model.Signals.LapTrigger;

namespace TorleTo.Configuration.PartialConfigProvider
{
    class TimeMasterConfigProvider : IBuildConfigProvider
    {
        public bool BuildPartialConfiguration(XmlTextWriter xmlTextWriter, Platform plfDevice)
        {
            xmlTextWriter.WriteStartElement("DLPResponsibilities");

            // If the vehicle is not an IVehicle, the element gets no attributes. The method still
            // returns true, as it does in every case.
            if(plfDevice.getVehicle() is IVehicle iVehicle)
            { 
                if(iVehicle.SystemLogger is Platform rL)
                {
                    xmlTextWriter.WriteAttributeString("time_master", rL.Equals(plfDevice) ? "True" : "False");
                }
                else
                {
                    xmlTextWriter.WriteAttributeString("time_master", "False");
                }
            
                // Casts the vehicle to BoxElement to look up direct children. A missing lap
                // trigger, or one without a ConfigDevice, makes the comparison null, which is not
                // true, so the attribute is "False".
                var laptrigger_master = ((BoxElement)iVehicle).getDirectBoxElement<LapTrigger>();
                xmlTextWriter.WriteAttributeString("laptrigger_master", laptrigger_master?.ConfigDevice?.Equals(plfDevice) == true ? "True" : "False");

                var fuelcons_master = ((BoxElement)iVehicle).getDirectBoxElement<FuelConsumption>();
                xmlTextWriter.WriteAttributeString("fuelcons_master", fuelcons_master?.ConfigDevice?.Equals(plfDevice) == true ? "True" : "False");
            }
            return true;
        }
    }
}
