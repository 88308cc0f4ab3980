/*
 * Groups DeviceMS55 and DeviceMS56 on top of DeviceMS51 and ties their deletion to the vehicle's
 * PlatformLoggerMS55MS56Base, so that removing the ECU also queues the logger's delete commands.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System;
using System.Collections.Generic;

namespace RaceCon.Model.Devices
{
    public abstract class DeviceMS55MS56Base : DeviceMS51
    {
        protected DeviceMS55MS56Base() { }

        protected DeviceMS55MS56Base(string name, string a2lFile, string hexFile, string seedFilename, string iniFile, string errorTextFile, Guid devicePartGuid)
            : base(name, a2lFile, hexFile, seedFilename, iniFile, errorTextFile, devicePartGuid)
        {
        }

        // Make sure PostLogger also get removed (or not) together with the ecu
        public sealed override void addCommandsOnDelete(List<ICmd> commandList, BoxElement.BoxElementList selectedElements)
        {
            base.addCommandsOnDelete(commandList, selectedElements);

            var pl = getVehicle().getDirectBoxElement<PlatformLoggerMS55MS56Base>();
            // The Contains check, together with the Add to the caller's selection, keeps the
            // logger from being queued twice when it is already selected.
            if (pl != null && !selectedElements.Contains(pl))
            {
                pl.addCommandsOnDelete(commandList, selectedElements);
                selectedElements.Add(pl);
            }
        }
    }
}
