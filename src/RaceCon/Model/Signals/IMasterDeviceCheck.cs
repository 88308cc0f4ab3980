/*
 * Declares CCP and XCP channel checks for a rate; each also reports through an out flag whether
 * hardware limits were exceeded.
 */
using System.Collections.Generic;

namespace RaceCon.Model.Signals
{
  public interface IMasterDeviceCheck
  {
    bool CheckCCPMasterDeviceChannels(string rate, List<ChannelMasterDevice> elements, out bool hardwareLimitsExceeded);
    bool CheckXCPMasterDeviceChannels(string rate, List<ChannelMasterDevice> elements, out bool hardwareLimitsExceeded);
  }
}
