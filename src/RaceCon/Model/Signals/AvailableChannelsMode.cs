/*
 * Modes for listing available channels; All is 0 and the other values run from 1 to 3.
 */
using System;

namespace RaceCon.Model.Signals
{
    [Flags]
    public enum AvailableChannelsMode
    {
        All = 0,
        LapTrigger = 1,
        AllAddMacrosAndChars = 2,
        AllButMasterDeviceChannels = 3
    }

}
