/*
 * Declares what a master device exposes: a name, an index, its device configuration, a channel
 * check that updates counts through ref parameters, and its selectable rates, optionally with a
 * not-set entry.
 */
using System;
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
  /// <summary>
  /// IMasterDevice
  /// </summary>
  public interface IMasterDevice
  {
    string Name { get; }
    uint Index { get; }
    DeviceConfiguration GetDeviceConfiguration();
    bool CheckMasterDeviceChannels(bool returnOnFirstError, bool logErrors, List<Signals.ChannelMasterDevice> changedChannels, string newRate, ref int numConfiguredChannels, ref int numConfiguredDAQs);
    List<string> GetAvailableMasterRates(bool includeNotSet = true);
  }
}
