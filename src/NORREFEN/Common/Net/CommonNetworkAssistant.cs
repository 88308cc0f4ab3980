/*
 * Returns the first interface, in the order the system lists them, that is Ethernet and
 * operationally up, or null when none qualifies.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using IpTools = System.Net.NetworkInformation.IPGlobalProperties;
using System.Net.Sockets;

namespace NORREFEN.Common.Net
{
    /// <summary>
    /// Common network assistant class.
    /// </summary>
    public static class CommonNetworkAssistant
    {
        /// <summary>
        /// Gets the first ethernet interface.
        /// </summary>
        /// <returns>Operation result.</returns>
        public static NetworkInterface GetFirstEthernetInterface()
        {
            var result = default(NetworkInterface);
            // The query is lazy, so Count and First each enumerate the filtered interfaces again.
            var temp = NetworkInterface
                .GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet && x.OperationalStatus == OperationalStatus.Up);

            // This check means callers get null instead of the exception First throws on an empty
            // sequence.
            if (temp.Count() == 0)
            {
                return null;
            }

            result = temp.First();

            return result;
        }
    }
}
