using RaceCon.Common;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace RaceCon.DeviceLayer
	{

	/// <summary>
	/// Helpers for finding local Ethernet adapters, their IPv4 addresses and subnets, and the
	/// adapter that is on the configured IXDALIN subnetwork.
	/// </summary>
	public static class IPHelperAPI
		{
		/// <summary>
		/// Value 53 has no named member in NetworkInterfaceType, so it is cast here and accepted
		/// only by GetIxdalinNetworkAdapter.
		/// </summary>
		private const NetworkInterfaceType VirtualInterfaceType = (NetworkInterfaceType)53;

		/// <summary>Mono has no duplicate address state on Linux: an address it lists counts as preferred there.</summary>
		private static bool IsPreferred(UnicastIPAddressInformation ip)
			{
			try { return ip.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred; }
			catch (NotImplementedException) { return true; }
			}

		/// <summary>
		/// Returns at most one IPv4 address per up Ethernet adapter, the first address in Preferred
		/// state. A failed interface query is logged and yields an empty array.
		/// </summary>
		public static string[] GetIPAddresses()
			{
			/* Get all IPv4 Addresses for all available Ethernet-Adapters */
			List<string> ipv4s = new List<string>();       //List of all avail IPv4 addresses
			NetworkInterface[] Interfaces = null;

			try
				{
				Interfaces = NetworkInterface.GetAllNetworkInterfaces();    // Query all network interfaces
				}
			catch (Exception ex)
				{
				RcLogger.Error(typeof(IPHelperAPI), "An exception occurred while getting all network interfaces.", ex);
				}

			if (Interfaces != null)
				{
				for (int k = 0; k < Interfaces.Length; k++)
					{
					if (Interfaces[k].OperationalStatus == OperationalStatus.Up &&
					    Interfaces[k].NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
					    Interfaces[k].NetworkInterfaceType != NetworkInterfaceType.Loopback)			// Check if interface is valid
						{
						UnicastIPAddressInformationCollection uniCast = Interfaces[k].GetIPProperties().UnicastAddresses;

						if (uniCast.Count != 0)
							{					/* Get IPv4 address if adapter is enabled */
							bool found = false;
							UnicastIPAddressInformation ip = null;

							for (int j = 0; j < uniCast.Count; j++)
								{
								IPInterfaceProperties properties = Interfaces[k].GetIPProperties();

								if (properties != null)
									{
									ip = properties.UnicastAddresses[j];

									if (IsPreferred(ip))				// Check IP address status
										{
										IPAddress address = ip.Address;

										if (address.AddressFamily == AddressFamily.InterNetwork)        // check if address is IPv4
											{
											found = true;
											break;
											}
										}
									}
								}

							// ip keeps the last inspected entry, so it is added only when the loop
							// stopped on a match.
							if (found)
								ipv4s.Add(ip.Address.ToString());
							}
						}    //end if 
					}        //end for
				return ipv4s.ToArray();
				}
			else
				return new string[0];
			}

		/// <summary>
		/// True when the address is loopback or shares the subnet of some up Ethernet adapter's
		/// first Preferred IPv4 address, using that adapter's mask.
		/// </summary>
		public static bool isIPV4SubnetAvailable(IPAddress ipV4Address)
			{                               //Address from called program which should be chacked.
			if (IPAddress.IsLoopback(ipV4Address))			// Check for loopback, these are valid
				return true;

			byte[] refAdrBytes = ipV4Address.GetAddressBytes();         //get Address Bytes
			List<string> ipv4s = new List<string>();			//List of all Adresses
			NetworkInterface[] Interfaces = NetworkInterface.GetAllNetworkInterfaces();             // Query all network interfaces

			foreach (NetworkInterface ni in Interfaces)
				{
				if (ni.OperationalStatus == OperationalStatus.Up &&			// Check if interface is valid
				    ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet &&
				    ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
					{
					IPInterfaceProperties interfaceProperties = ni.GetIPProperties();

					if (interfaceProperties != null)
						{
						UnicastIPAddressInformationCollection uniCast = null;
						if ((uniCast = interfaceProperties.UnicastAddresses).Count != 0)
							{					// Get IPv4 address if adapter is enabled
							bool found = false;
							int j = 0;
							UnicastIPAddressInformation ip = null;

							for (j = 0; j < uniCast.Count; j++)
								{
								ip = interfaceProperties.UnicastAddresses[j];

								if (ip.DuplicateAddressDetectionState == DuplicateAddressDetectionState.Preferred)     // Check IP address status
									{
									IPAddress address = ip.Address;

									if (address.AddressFamily == AddressFamily.InterNetwork)            // check if address is IPv4
										{
										found = true;
										break;
										}
									}
								}

							if (found && ip != null)
								{
								byte[] subnetMaskBytes = ip.IPv4Mask.GetAddressBytes();
								byte[] ReceivedIPBytes = ip.Address.GetAddressBytes();
								bool sameSubnet = true;

								for (j = 0; j < refAdrBytes.Length; j++)
									{
									byte isSubnetBit = subnetMaskBytes[j];
									byte isSubnetCalc = (byte)(refAdrBytes[j] & isSubnetBit);   // Check if subnet is available in received IP address
									byte SubnetCalc = (byte)(ReceivedIPBytes[j] & isSubnetBit);  // Get received subnet address
									if (isSubnetCalc != SubnetCalc)
										{            // Check if the subnets are equal, if a false occurs terminate for
										sameSubnet = false;
										break;
										}
									}
								if (sameSubnet)
									return true;			// return true if subnet is available and found
								}
							}
						}
					}
				}
			return false;
			}           // end isIPV4SubnetAvailable

		/// <summary>
		/// Lists every Ethernet adapter's MAC as six colon-separated hex bytes, whatever its
		/// status.
		/// </summary>
		public static string[] getMACAddresses()
			{
			/* Get MAC Addresses for all available Ethernet-Adapters */
			List<string> macs = new List<string>();

			foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
				{
				if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
					{
					byte[] raw = n.GetPhysicalAddress().GetAddressBytes();
					macs.Add(string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", raw[0], raw[1], raw[2], raw[3], raw[4], raw[5]));
					}
				}

			return macs.ToArray();
			}

		/// <summary>
		/// Searches from the end of the list, so when several addresses match the configured
		/// subnetwork prefix the last one returned by GetIPAddresses wins.
		/// </summary>
		public static IPAddress GetIxdalinIPAddress()
			{
			string[] ipaddrs = GetIPAddresses();         // Get all valid IPs
			for (int k = ipaddrs.Length - 1; k >= 0; k--)
				{
				// This is a plain string prefix test on the dotted address, not a mask comparison.
				if (ipaddrs[k].StartsWith(global::Common.Properties.Settings.Default.IXDALINSubnetwork))               // Get all IPs which includes the subnetwork of IXDALIN
					{
					return IPAddress.Parse(ipaddrs[k]);
					}
				}

			return null;
			}

		/// <summary>
		/// Unlike GetIxdalinIPAddress, this checks every IPv4 address of each adapter, ignores the
		/// Preferred state and also accepts the type 53 adapters. It returns the first match,
		/// giving its address through the out parameter.
		/// </summary>
		public static NetworkInterface GetIxdalinNetworkAdapter(out IPAddress address)
			{
			address = null;
			NetworkInterface[] networkInterfaces = null;
			try
				{
				networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
				}
			catch (Exception ex)
				{
				RcLogger.Error(typeof(IPHelperAPI), "An Exception occurred while getting all network interfaces.", ex);
				}

			if (networkInterfaces != null)
				{
				foreach (NetworkInterface info in networkInterfaces)
					{
					if (info != null && info.OperationalStatus == OperationalStatus.Up)
						{
						if (info.NetworkInterfaceType == NetworkInterfaceType.Ethernet || info.NetworkInterfaceType == VirtualInterfaceType)
							{
							if (info.NetworkInterfaceType != NetworkInterfaceType.Loopback)
								{
								IPInterfaceProperties properties = info.GetIPProperties();
								if (properties != null)
									{
									foreach (UnicastIPAddressInformation ipInfo in properties.UnicastAddresses)
										{
										IPAddress ip = ipInfo.Address;
										if (ip != null && ip.AddressFamily == AddressFamily.InterNetwork)
											{
											if (ip.ToString().StartsWith((global::Common.Properties.Settings.Default.IXDALINSubnetwork)))
												{
												address = ip;
												return info;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			return null;
			}
		}
	}
