/*
 * Bundles an ECU, a clone file path and an optional override address, and derives from them the
 * address and remote services that a clone run uses.
 */
namespace RaceCon.GuiLayer;

using RaceCon.DeviceLayer;
using RaceCon.Core;


public sealed class CloneData
{
    public CloneData( ProfetEcu ecu, string fileName, string dynamicIp )
    {
        Ecu = ecu; FileName = fileName; DynamicIpAddress = dynamicIp;
    }

    internal readonly ProfetEcu Ecu;
    internal readonly string    FileName;
    internal readonly string    DynamicIpAddress;

    /// <summary>
    /// A non-empty DynamicIpAddress wins. An empty one falls back to the ECU's own address.
    /// </summary>
    public string IpAddress =>
        DynamicIpAddress != string.Empty ? DynamicIpAddress : Ecu.IpAddress;

    public IRemoteShellService RemoteShellService =>
        Ecu.MakeRemoteShellService( IpAddress );

    public Core.RemoteFileConfiguration.IRemoteFileService RemoteFileService =>
        Ecu.MakeRemoteFileService( IpAddress );
}
