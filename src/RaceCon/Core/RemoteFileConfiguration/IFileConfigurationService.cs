/*
 * Single operation that sends the configuration and reports its outcome as a bool.
 */
namespace RaceCon.Core.RemoteFileConfiguration
{
    public interface IFileConfigurationService
    {
        bool SendConfiguration();
    }
}
