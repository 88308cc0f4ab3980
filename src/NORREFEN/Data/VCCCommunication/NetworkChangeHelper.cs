namespace NORREFEN.Data.VCCCommunication
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Net.NetworkInformation;

	/// <summary>
	/// Helper class that can automatically monitors changes to the local network addresses, and provides means
	/// of resolving specific IP-addresses to a network interface index.
	/// </summary>
	public class NetworkChangeHelper
	{
		#region Private static fields
		/// <summary>
		/// Singleton instance of the NetworkChangeHelper class.
		/// </summary>
		private static NetworkChangeHelper instance = null;
		/// <summary>
		/// Both masks are parsed once in the static constructor and compared by value with Equals,
		/// never by reference.
		/// </summary>
		private static readonly IPAddress DefaultRouteMask;
		private static readonly IPAddress SpecialMask;
		#endregion

		#region Private class fields
		/// <summary>
		/// Mapping of active network addresses to interface indices.
		/// </summary>
		private Dictionary<IPAddress, int> addressMap;
		/// <summary>
		/// Synchronization object to let us only update the network-address list when no
		/// one are accessing at that moment.
		/// </summary>
		private object sync = new object();
		/// <summary>
		/// Always a separate list copy of the map keys, replaced as a whole, so a caller's
		/// enumeration is not disturbed by later changes to the map.
		/// </summary>
		private IEnumerable<IPAddress> localAddresses;
		#endregion

		#region Public static properties
		/// <summary>
		/// Gets a reference to the singleton instance of the network-change helper.
		/// </summary>
		/// <returns>Singleton instance of the network-change helper.</returns>
		public static NetworkChangeHelper Instance
		{
			get
			{
				if (instance == null)
					instance = new NetworkChangeHelper();
				return instance;
			}
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Returns the current snapshot list. A later network change replaces the reference, so
		/// callers holding an earlier value keep the old list.
		/// </summary>
		public IEnumerable<IPAddress> ActiveLocalIPAddresses
		{
			get
			{
				lock (sync)
					return localAddresses;
			}
		}
		#endregion

		#region Public events
		/// <summary>
		/// Raised only when an address was added or removed, after the snapshot has been replaced.
		/// </summary>
		public event EventHandler ActiveLocalIPAddressesChanged;
		private void InvokeActiveLocalIPAddressesChanged()
		{
			// With no subscribers the handler is null, so invoking it directly would throw.
			if (ActiveLocalIPAddressesChanged == null)
				return;
			ActiveLocalIPAddressesChanged(this, EventArgs.Empty);
		}
		#endregion

		#region Static constructor
		static NetworkChangeHelper()
		{
			DefaultRouteMask = IPAddress.Parse("255.255.0.0");
			SpecialMask = IPAddress.Parse("169.254.0.0");
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Private constructor that fetches the initial network address mapping and attaches the network change event.
		/// </summary>
		private NetworkChangeHelper()
		{
			// The initial fetch happens before subscribing, so the first change event always has a
			// map to compare against.
			addressMap = FetchNetworkAddresses();
			// ToList copies the keys, so the snapshot does not track later changes to the map.
			localAddresses = addressMap.Keys.ToList();
			NetworkChange.NetworkAddressChanged += NetworkAddressChanged;
		}
		#endregion

		#region Event handler for NetworkChange.NetworkAddressChanged
		/// <summary>
		/// Called when NetworkChange detects a change in the network. We simply re-fetch the local network
		/// addresses and update our  current map.
		/// </summary>
		/// <param name="sender">The sender. We're not using this parameter.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data. We're not using this parameter.</param>
		private void NetworkAddressChanged(object sender, EventArgs e)
		{
			// Re-fetch addresses...
			Dictionary<IPAddress, int> newMap = FetchNetworkAddresses();
			bool modified = false;
			// Find all addresses that are now missing.
			List<IPAddress> missingAddresses = new List<IPAddress>();
			// Missing addresses are collected first and removed afterwards, because removing keys
			// while enumerating the dictionary would throw.
			foreach (IPAddress address in addressMap.Keys)
				if (newMap.ContainsKey(address) == false)
					missingAddresses.Add(address);
			// And remove them from our mapping.
			foreach (IPAddress address in missingAddresses)
			{
				lock (sync)
					addressMap.Remove(address);
				modified = true;
			}
			// Then add all new ones.
			foreach (KeyValuePair<IPAddress, int> address in newMap)
			{
				// Existing keys are left as they are, so an address whose interface index changed
				// keeps its old index and does not count as a modification.
				if (addressMap.ContainsKey(address.Key) == false)
				{
					lock (sync)
						addressMap.Add(address.Key, address.Value);
					modified = true;
				}
			}
			if(modified)
			{
				// The snapshot swap is under the lock too. Subscribers are notified outside it.
				lock(sync)
					localAddresses = addressMap.Keys.ToList();
				InvokeActiveLocalIPAddressesChanged();
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Method that resolves a specific IP-address to a network interface index. This is typically used
		/// to force sockets to use a specific network interface, for instance when using VSSim to route parts
		/// of the traffic to specific network interfaces.
		/// </summary>
		/// <param name="address">IP-address that will be resolved.</param>
		/// <returns>The resolved network interface index, or -1 if the supplied address is not listed.</returns>
		public int GetInterfaceIndex(IPAddress address)
		{
			// Returns -1 for an address that was not mapped during the last fetch.
			lock (sync)
				if (addressMap.ContainsKey(address))
					return addressMap[address];
			return -1;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Private method that fetches a mapping between active IP-addresses and network interface indices.
		/// </summary>
		/// <returns>A mapping of local network-adapter IP addresses to network interface indices.</returns>
		private Dictionary<IPAddress, int> FetchNetworkAddresses()
		{
			Dictionary<IPAddress, int> map = new Dictionary<IPAddress, int>();
			// Any failure while enumerating interfaces yields a partial or empty map instead of an
			// exception, so a change event never throws from here.
			try
			{
				NetworkInterface[] interfaces =	NetworkInterface.GetAllNetworkInterfaces();
				for (int i = 0; i < interfaces.Length; i++)
				{
					NetworkInterface network = interfaces[i];
					// Only wireless and Ethernet adapters are considered. Loopback, tunnel and
					// other adapter types are skipped.
					if ((network.NetworkInterfaceType != NetworkInterfaceType.Wireless80211) &&
						(network.NetworkInterfaceType != NetworkInterfaceType.Ethernet))
						continue;
					if (network.OperationalStatus != OperationalStatus.Up)
						continue;
					// Get network IP information...
					IPInterfaceProperties properties = network.GetIPProperties();
					IPv4InterfaceProperties v4Properties = properties.GetIPv4Properties();
					foreach(UnicastIPAddressInformation unicast in properties.UnicastAddresses)
					{
						if (unicast.Address == null)
							continue;
						// IPv6 entries are skipped, so the map only ever holds IPv4 addresses.
						if (unicast.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
							continue;
						// Only include addresses with the expected network mask...
						bool isOtherMask = (unicast.IPv4Mask == null) || (unicast.IPv4Mask.Equals(DefaultRouteMask) == false);
						if (isOtherMask)
							continue;
						IPAddress networkId = null;
						// A failure while computing the network id leaves it null, and the address
						// is skipped.
						try
						{
							networkId = GetNetworkId(unicast.Address, DefaultRouteMask);
						}
						catch
						{ }
						// Only include addresses on the expected network...
						if ((networkId == null) || (networkId.Equals(SpecialMask) == false))
							continue;
						// Ok, it seems like a valid address - add it to our map...
						map[unicast.Address] = v4Properties.Index;
					}
				}
			}
			catch
			{ }
			return map;
		}
		#region Private helper methods
		private static IPAddress GetNetworkId(IPAddress a, IPAddress b)
		{
			byte[] aBytes = a.GetAddressBytes();
			byte[] bBytes = b.GetAddressBytes();
			IPAddress networkAddress;

			// Mixing an IPv4 address with an IPv6 one throws instead of producing a truncated
			// result.
			if (aBytes.Length != bBytes.Length)
			{
				throw new ArgumentException("the two addresses did not have the same number of bytes");
			}

			byte[] lastPart = new byte[aBytes.Length];
			for (int i = 0; i < lastPart.Length; i++)
			{
				lastPart[i] = (byte)(aBytes[i] & bBytes[i]);
			}
			networkAddress = new IPAddress(lastPart);
			return networkAddress;
		}
		#endregion
		#endregion
	}
}
