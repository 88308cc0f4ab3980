/*
 * Adapts menu trigger events to a channel rename, returning a command list.
 */
using System.Collections.Generic;
using RaceCon.Common;

namespace SollaTro.Interfaces
{
  public interface IMenuAdaption
  {
    List<ICmd> AdaptMenuFunctionTriggerEvents(string oldChannelName, string newChannelName, List<ICmd> cmdList);
  }
}
