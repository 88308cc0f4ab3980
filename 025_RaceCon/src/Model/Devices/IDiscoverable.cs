using static RaceCon.DeviceLayer.DiscoverProtocol;

namespace RaceCon.Model.Devices
{
  /// <summary>
  /// IDiscoverable
  /// </summary>
  public interface IDiscoverable
  {
    /// <summary>
    /// Device type this element reports for discovery.
    /// </summary>
    DeviceTypes GetDiscoverDeviceType();
  }
}
