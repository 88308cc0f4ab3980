/*
 * Keeps one shared, lazily created table that maps each of the machine's active IPv4 addresses to
 * its interface index, and updates it when the operating system reports an address change. The
 * constructor fills the table with MergeIPAddresses and subscribes to
 * NetworkChange.NetworkAddressChanged. Each notification builds a fresh table and applies only the
 * removals and additions to the stored one. If anything changed, it swaps in a new list snapshot
 * for readers and raises ActiveLocalIPAddressesChanged. GetInterfaceIndex reads the table under a
 * lock on the dictionary itself, while the public list has its own lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace NORREFEN.Common.Net
{
    public class NetworkChangeHelper
    {
        private static NetworkChangeHelper instance = null;
        private static object syncRoot = new object();
        /// <summary>
        /// The outer null test skips the lock once the instance exists. The inner test stops two
        /// threads that both saw null from each building an instance, and so from each subscribing
        /// to NetworkAddressChanged.
        /// </summary>
        public static NetworkChangeHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new NetworkChangeHelper();
                        }
                    }
                }

                return instance;
            }
        }

        private Dictionary<IPAddress, int> _activeLocalIPAddresses;
        /// <summary>
        /// Snapshot handed to callers. It is replaced as a whole rather than changed in place, so a
        /// caller holding an earlier reference keeps enumerating an unchanged list.
        /// </summary>
        private IEnumerable<IPAddress> _activeLocalIPAddressesPublic;
        private object _activeLocalIPAddressesPublicLock = new object();
        public IEnumerable<IPAddress> ActiveLocalIPAddresses
        {
            get
            {
                lock (_activeLocalIPAddressesPublicLock)
                {
                    return _activeLocalIPAddressesPublic;
                }
            }
        }

        public event EventHandler ActiveLocalIPAddressesChanged;
        private void OnActiveLocalIPAddressesChanged()
        {
            ActiveLocalIPAddressesChanged?.Invoke(this, EventArgs.Empty);
        }

        private NetworkChangeHelper()
        {
            _activeLocalIPAddresses = MergeIPAddresses();
            _activeLocalIPAddressesPublic = _activeLocalIPAddresses.Keys.ToList();
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
        }

        private void OnNetworkAddressChanged(object sender, EventArgs e)
        {
            bool modified = false;
            Dictionary<IPAddress, int> newAddresses = MergeIPAddresses();

            // Removals are gathered first, because removing keys from the dictionary while
            // enumerating its Keys would throw.
            List<IPAddress> removedAddresses = new List<IPAddress>();
            foreach (IPAddress address in _activeLocalIPAddresses.Keys)
            {
                if (!newAddresses.ContainsKey(address))
                {
                    removedAddresses.Add(address);
                }
            }
            foreach (IPAddress address in removedAddresses)
            {
                lock (_activeLocalIPAddresses) { _activeLocalIPAddresses.Remove(address); }
                modified = true;
            }

            // An address present in both tables keeps its stored index, so an address that moved
            // to another interface index is neither updated nor counted as a change.
            foreach (KeyValuePair<IPAddress, int> newAddress in newAddresses)
            {
                if (!_activeLocalIPAddresses.ContainsKey(newAddress.Key))
                {
                    lock (_activeLocalIPAddresses) { _activeLocalIPAddresses.Add(newAddress.Key, newAddress.Value); }
                    modified = true;
                }
            }

            if (!modified)
            {
                return;
            }

            lock (_activeLocalIPAddressesPublicLock)
            {
                // Copies the keys into a new list, so readers never enumerate the dictionary while
                // it is being changed.
                _activeLocalIPAddressesPublic = _activeLocalIPAddresses.Keys.ToList();
            }
            // Raised outside the lock, on whichever thread delivered the network notification.
            OnActiveLocalIPAddressesChanged();
        }

        public int GetInterfaceIndex(IPAddress address)
        {
            // Result when the address is not in the table, e.g. an address removed by the last
            // change notification.
            int interfaceIndex = -1;

            lock (_activeLocalIPAddresses)
            {
                if (!_activeLocalIPAddresses.ContainsKey(address))
                {
                    return interfaceIndex;
                }

                interfaceIndex = _activeLocalIPAddresses[address];
            }
            return interfaceIndex;
        }

        /// <summary>
        /// Builds a new table from interfaces that are Up and are Wi-Fi, Ethernet or loopback,
        /// keeping their IPv4 unicast addresses. Any exception ends the scan and returns what was
        /// gathered so far, which may be empty.
        /// </summary>
        private Dictionary<IPAddress, int> MergeIPAddresses()
        {
            Dictionary<IPAddress, int> addresses = new Dictionary<IPAddress, int>();
            try
            {
                NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
                for (int index = 0; index < networkInterfaces.Length; ++index)
                {
                    NetworkInterface networkInterface = networkInterfaces[index];

                    if (networkInterface.OperationalStatus != OperationalStatus.Up)
                    {
                        continue;
                    }
                    
                    if ((networkInterface.NetworkInterfaceType != NetworkInterfaceType.Wireless80211) &&
                        (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Ethernet) &&
                        (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    {
                        continue;
                    }

                    IPInterfaceProperties addressProperties = networkInterface.GetIPProperties();
                    IPv4InterfaceProperties addressPropertiesV4 = addressProperties.GetIPv4Properties();

                    foreach (UnicastIPAddressInformation unicastAddress in addressProperties.UnicastAddresses)
                    {
                        if (unicastAddress.Address == null)
                        {
                            continue;
                        }

                        // The IPv4 mask requirement applies only when IsRunningOnMono is false.
                        if (!Runtime.RuntimeEnvironment.IsRunningOnMono)
                        {
                            if (unicastAddress.IPv4Mask == null)
                            {
                                continue;
                            }
                        }

                        if (unicastAddress.Address.AddressFamily != AddressFamily.InterNetwork)
                        {
                            continue;
                        }

                        // Indexer assignment, so an address listed on two interfaces keeps the
                        // later interface's index instead of throwing on a duplicate key.
                        addresses[unicastAddress.Address] = addressPropertiesV4.Index;
                    }
                }
            }
            catch
            {
            }
            return addresses;
        }
    }
}
