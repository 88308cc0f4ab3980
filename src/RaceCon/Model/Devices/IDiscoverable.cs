/*
 * Implementers report their device type for discovery through GetDiscoverDeviceType.
 */
using static RaceCon.DeviceLayer.DiscoverProtocol;
using NORREFEN.Data.VCCCommunication;

namespace RaceCon.Model.Devices
{
  /// <summary>
  /// IDiscoverable
  /// </summary>
  public interface IDiscoverable
  {
    DeviceTypes GetDiscoverDeviceType();
  }
}
