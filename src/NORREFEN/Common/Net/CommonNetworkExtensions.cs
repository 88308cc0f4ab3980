using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Diagnostics;
using System.Text.RegularExpressions;
using NORREFEN.Common.Diagnostics;

namespace NORREFEN.Common.Net
{
    /// <summary>
    /// Common network extensions.
    /// </summary>
    public static class CommonNetworkExtensions
    {
        /// <summary>
        /// Gets network address from address and subnet combination.
        /// </summary>
        /// <param name="address">Address.</param>
        /// <param name="subnetMask">Subnet mask.</param>
        /// <exception cref="ArgumentNullException">Thrown when one of the arguments is null.</exception>
        /// <exception cref="ArgumentException">Thrown when arguments has unequal length.</exception>
        /// <returns>Network address.</returns>
        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (subnetMask == null)
            {
                throw new ArgumentNullException("subnetMask");
            }
         
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            // An IPv4 address with an IPv6 mask, or the reverse, fails here instead of being
            // masked byte by byte.
            if (ipAdressBytes.Length != subnetMaskBytes.Length)
            {
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");
            }

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & (subnetMaskBytes[i]));
            }

            var resultAddress = new IPAddress(broadcastAddress);

            return resultAddress;
        }

        /// <summary>
        /// Determines whether the specified firstAddress is in same subnet.
        /// </summary>
        /// <param name="firstAddress">The first address.</param>
        /// <param name="secondAddress">The second address.</param>
        /// <param name="subnetMask">The subnet mask.</param>
        /// <returns>Operation result.</returns>
        public static Boolean IsInSameSubnet(this IPAddress firstAddress, IPAddress secondAddress, IPAddress subnetMask)
        {
            // Both sides go through the same mask, so a null argument or a family mismatch throws
            // from GetNetworkAddress rather than returning false.
            var network1 = GetNetworkAddress(firstAddress, subnetMask);
            var network2 = GetNetworkAddress(secondAddress, subnetMask);

            // IPAddress.Equals compares values, not references, so two separately built addresses
            // with the same bytes are equal.
            return network1.Equals(network2);
        }

        /// <summary>
        /// Converts specified subnet to cidr format.
        /// </summary>
        /// <param name="subnetMask">Subnet.</param>
        /// <returns>CIDR mask in byte representation.</returns>
        public static Byte ToCidr(this IPAddress subnetMask)
        {
            // Starts at the top bit of a 32-bit value, which is why the long is needed and why
            // only IPv4 masks make sense here.
            long shiftingValue = 0x80000000;
            Byte result = 0;
            var intSubnetMask = subnetMask.ToLong();
            for (var i = 31; i >= 0; i--)
            {
                if ((intSubnetMask & shiftingValue) != shiftingValue)
                {
                    break;
                }

                shiftingValue >>= 1;
                result++;
            }

            return result;
        }

        /// <summary>
        /// Converts the specified IP address to long.
        /// </summary>
        /// <param name="ip">IP to convert.</param>
        /// <returns>Converted IP.</returns>
        public static Int64 ToLong(this IPAddress ip)
        {
            var result = default(Int64);
            var ipBytes = ip.GetAddressBytes();
            Int64 res = 0;

            for (var i = 0; i <= 3; i++)
            {
                res |= (Convert.ToInt64(ipBytes[i])) << ((3 - i) * 8);
            }

            result = res;

            return result;
        }

        /// <summary>
        /// Retrieves a physical address associated with IP address.
        /// This method can be used only when originator and the target in the same network.
        /// </summary>
        /// <param name="ip">Target IP address</param>
        /// <returns>Physical address (can be null).</returns>
        public static PhysicalAddress ToPhysicalAddress(this IPAddress ip)
        {
            PhysicalAddress result;
            var operationResult = TryGetPhysicalAddress(ip, out result);

            // Every failure, including an address outside the local subnets, comes back as null
            // rather than an exception.
            return operationResult ? result : null;
        }

        /// <summary>
        /// Converts a string of twelve hexadecimal digits to physical address.
        /// </summary>
        /// <param name="address">Address string.</param>
        /// <returns>Physical address (can be null).</returns>
        public static PhysicalAddress ToPhysicalAddress(this String address)
        {
            // Expects exactly twelve hex digits with no separators; anything else yields null.
            if (String.IsNullOrEmpty(address) || address.Length != 12)
            {
                return null;
            }

            var value = address.ToUpperInvariant();
            for (var i = 0; i < 5; i++)
            {
                // Each earlier insertion shifts later positions by one, hence the extra "+ i":
                // dashes land at 2, 5, 8, 11 and 14, giving "AA-BB-CC-DD-EE-FF".
                value = value.Insert(i * 2 + 2 + i, "-");
            }

            try
            {
                return PhysicalAddress.Parse(value);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the start information.
        /// </summary>
        /// <param name="address">Target ip address.</param>
        /// <returns>Process start information.</returns>
        private static ProcessStartInfo BuildStartInformation(IPAddress address)
        {
            var result = new ProcessStartInfo();
            result.FileName = "arp";
            result.Arguments = String.Format("-a {0}", address);
            result.WindowStyle = ProcessWindowStyle.Hidden;
            // Output redirection requires UseShellExecute to be false.
            result.UseShellExecute = false;
            result.RedirectStandardOutput = true;

            return result;
        }

        /// <summary>
        /// Pings specified ip address.
        /// </summary>
        /// <param name="address">Target ip address.</param>
        /// <returns>Ping result.</returns>
        private static Boolean SendPing(IPAddress address)
        {
            var ping = new Ping();
            // Fifty-millisecond timeout; the ping's purpose is to get the neighbour into the local
            // ARP cache before arp is queried.
            var pingResult = ping.Send(address, 50);
            var result = pingResult.Status == IPStatus.Success;

            return result;
        }

        /// <summary>
        /// Determines whether the specified address is in the subnet of an active ethernet interface.
        /// </summary>
        /// <param name="ip">Target ip address.</param>
        /// <returns>Operation result.</returns>
        private static Boolean IsInLocalNetwork(this IPAddress ip)
        {
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            for (var i = 0; i < interfaces.Length; i++)
            {
                var networkInterface = interfaces[i];
                // Only active wired adapters count; wireless and other adapter types never match.
                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet
                    || networkInterface.OperationalStatus != OperationalStatus.Up)
                {
                    continue;
                }

                var properties = networkInterface.GetIPProperties();
                foreach (var unicastAddress in properties.UnicastAddresses)
                {
                    // Restricted to IPv4 because IPv4Mask is meaningful only for those entries.
                    if (unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork
                        && IsInSameSubnet(unicastAddress.Address, ip, unicastAddress.IPv4Mask))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets physical address corresponds to IP.
        /// </summary>
        /// <param name="ip">The IP.</param>
        /// <param name="target">Resolved physical address.</param>
        /// <returns>Result.</returns>
        private static Boolean TryGetPhysicalAddress(IPAddress ip, out PhysicalAddress target)
        {
            var knownValue = String.Empty;

            target = null;

            // Order matters: the subnet test avoids pinging remote hosts whose ARP entry would
            // never appear, and the ping fills the cache before arp runs.
            if (ip.IsInLocalNetwork() && SendPing(ip))
            {
                var info = BuildStartInformation(ip);
                knownValue = CommonProcessAssistant.RunProcessAndGetResult(info);

                // Takes the first dash-separated six-pair match in the arp output.
                var match = ExtractionExpression.Match(knownValue);
                if (match.Success)
                {
                    var result = match.Value.ToUpperInvariant();
                    // "MODULE" is rewritten to "1A" before parsing; the parse only succeeds if the
                    // result is six valid hex pairs.
                    if (result.Contains("MODULE"))
                    {
                        result = result.Replace("MODULE", "1A");
                    }

                    try
                    {
                        target = PhysicalAddress.Parse(result);
                        return true;
                    }
                    catch
                    {
                        target = null;
                    }
                }
            }

            // Also reached when the ping fails or no match is found, so every unsuccessful path is
            // traced.
            if (target == null)
            {
                Trace.TraceWarning("Invalid idle PA resolution for {0}\n\t{1}\n\t{2}", Environment.NewLine, ip, knownValue);
            }

            return false;
        }

        /// <summary>
        /// Word boundaries keep a longer hex run from matching partway through.
        /// </summary>
        private static readonly Regex ExtractionExpression = new Regex(@"\b([0-9A-Fa-f]{2}[-]){5}[0-9A-Fa-f]{2}\b");
    }
}
