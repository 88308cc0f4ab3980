/*
 * Builds remote shell and file clients for a PROFET ECU entry. The entry's UseSsh flag picks SSH
 * and SFTP; otherwise Telnet and FTP are used. The ProfetEcu overloads forward to their Entry, so
 * both overloads decide from the same flag.
 */
using static RaceCon.Common.PROFET;
using RaceCon.Core.RemoteFileConfiguration;
using RaceCon.DeviceLayer;

namespace RaceCon.Core
{
    public static class ProfetExtensions
    {

        /// <summary>
        /// Every call constructs a new client for the given address, and nothing is cached here.
        /// </summary>
        public static IRemoteShellService MakeRemoteShellService(this ECUIPADDRESS profetEntry, string ipAddress)
        {
            IRemoteShellService shellService;
            if (!profetEntry.UseSsh)
            {
                // Telnet
                shellService = new TelnetClient(ipAddress);
            }
            else
            {
                // SSH
                shellService = new SshRemoteShellService(ipAddress);
            }

            return shellService;
        }

        public static IRemoteShellService MakeRemoteShellService(this ProfetEcu profetEcu, string ipAddress)
        {
            // Delegates to the entry overload, so the transport choice stays in one place.
            return MakeRemoteShellService(profetEcu.Entry, ipAddress);
        }

        public static IRemoteFileService MakeRemoteFileService(this ECUIPADDRESS profetEntry, string ipAddress)
        {
            IRemoteFileService fileService;
            if (!profetEntry.UseSsh)
            {
                // FTP
                fileService = new FTPApiSocket(ipAddress);
            }
            else
            {
                //SFTP
                fileService = new SftpRemoteFileService(ipAddress);
            }

            return fileService;
        }

        public static IRemoteFileService MakeRemoteFileService(this ProfetEcu profetEcu, string ipAddress)
        {
            return MakeRemoteFileService(profetEcu.Entry, ipAddress);
        }
    }
}
