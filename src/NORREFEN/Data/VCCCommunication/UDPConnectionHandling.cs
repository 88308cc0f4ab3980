/*
 * Keeps one shared UDPClient per communication port in a static list, creates a client the first
 * time its port is requested, and disposes only the clients that have no datagram handlers
 * attached.
 */
using System.Collections.Generic;
using System.Linq;

namespace NORREFEN.Data.VCCCommunication
{
    static class UDPConnectionHandling
    {

        static List<UDPClient> udpClients = new List<UDPClient>();
        public static UDPClient GetUDPClient(int communicationPort, bool useMulticast)
        {
            UDPClient tempClient = null;

            // The lookup uses only the port, so a later call with a different useMulticast gets
            // the existing client back unchanged.
            tempClient = udpClients.Where(x => x.CommunicationPort == communicationPort).FirstOrDefault();

            if (tempClient == null)
            {
                tempClient = new UDPClient(communicationPort, useMulticast);
                udpClients.Add(tempClient);
            }
            return tempClient;
        }

        public static void CloseAllSockets()
        {
            //remove only clients from list which has no client handler attached
            List<UDPClient> deleteClients = udpClients.Where(x => x.DatagramReceivedHandlersAttached == false).ToList();

            foreach (UDPClient deleteClient in deleteClients)
            {
                deleteClient.Dispose();
                // The loop runs over the copied deleteClients list, so removing entries from
                // udpClients does not break the enumeration.
                udpClients.Remove(deleteClient);
            }
        }
    }
}
