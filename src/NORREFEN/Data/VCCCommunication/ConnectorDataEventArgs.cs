using System;
using System.Collections.Generic;

namespace NORREFEN.Data.VCCCommunication
{
  /// <summary>
  /// Connection data object for telegrams.
  /// </summary>
  public class ConnectorDataEventArgs : EventArgs
  {
        /// <summary>
        /// Hardware connector details.
        /// </summary>
        public List<ConnectorEntry> ConnectorEntries { get; private set; }

        /// <summary>
        /// Construct a connection data object.
        /// </summary>
        public ConnectorDataEventArgs()
        {
            // Starts with an empty list so handlers can enumerate it without a null check.
            ConnectorEntries = new List<ConnectorEntry>();
        }

        /// <summary>
        /// Construct a connection data object.
        /// </summary>
        /// <param name="connectorEntries">The hardware connector details.</param>
        public ConnectorDataEventArgs(List<ConnectorEntry> connectorEntries)
        {
            // The list reference is stored as given, so a null argument leaves ConnectorEntries
            // null.
            ConnectorEntries = connectorEntries;
        }
    }
}
