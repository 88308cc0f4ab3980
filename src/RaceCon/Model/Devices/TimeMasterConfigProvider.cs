/*
 * Writes the DLPResponsibilities element with three master flags for one platform. Each flag is
 * "True" only when the platform is, in turn, the vehicle's system logger, its lap trigger's config
 * device, or its fuel consumption config device.
 */
using System.Xml;

using RaceCon.Common;

namespace RaceCon.Model.Devices
{
    internal sealed class TimeMasterConfigProvider : IBuildConfigProvider
    {
        #region [ Build Partial Configuration]

        /// <summary>
        /// Opens the element but never ends it, so the caller must write WriteEndElement after it;
        /// the method always returns true.
        /// </summary>
        bool IBuildConfigProvider.BuildPartialConfiguration(XmlTextWriter xmlTextWriter, Platform plfDevice)
        {
            xmlTextWriter.WriteStartElement("DLPResponsibilities");

            // time master flag
            IVehicle vehicle = plfDevice.getVehicle() as IVehicle;
            // Without a vehicle, the element is written with no attributes at all.
            if (vehicle != null)
            {
                Platform platform = vehicle.SystemLogger as Platform;
                // A vehicle whose system logger isn't a Platform still gets time_master "False",
                // so the attribute is present whenever a vehicle is.
                if (platform != null)
                {
                    xmlTextWriter.WriteAttributeString("time_master",
                                                       (platform.Equals(plfDevice) ? "True" : "False"));
                }
                else
                {
                    xmlTextWriter.WriteAttributeString("time_master", "False");
                }

                // laptrigger master flag
                RaceCon.Model.Signals.LapTrigger lapTrigger = ((BoxElement)vehicle).getDirectBoxElement<RaceCon.Model.Signals.LapTrigger>();
                // Static Equals tolerates null: with no lap trigger, Equals(null, plfDevice) gives
                // "False", and "True" comes only when ConfigDevice equals this platform.
                xmlTextWriter.WriteAttributeString("laptrigger_master",
                                                   (Equals(lapTrigger == null ? null : lapTrigger.ConfigDevice, plfDevice) ? "True" : "False"));

                // fuelconsumption master flag
                RaceCon.Model.Signals.FuelConsumption fuelConsumption = ((BoxElement)vehicle).getDirectBoxElement<RaceCon.Model.Signals.FuelConsumption>();
                xmlTextWriter.WriteAttributeString("fuelcons_master",
                                                   (Equals(fuelConsumption == null ? null : fuelConsumption.ConfigDevice, plfDevice) ? "True" : "False"));
            }

            return true;
        }

        #endregion [ Build Partial Configuration]

    }
}
