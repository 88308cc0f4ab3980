namespace RaceCon.Common {

    using System.Collections.Generic;

    /// <summary>
    /// A connector of a device description (pin, CAN interface, connector) that can be
    /// (re-)configured and may share its physical connectors with others.
    /// </summary>
    public interface IConnector {

        /// <summary>
        /// Connector id.
        /// </summary>
        string ConnectorId { get; }

        /// <summary>
        /// Text shown for the connector variant.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Additional connectors used, syntax []'ADDITIONALPIN'{,…}.
        /// </summary>
        string Additional { get; }

        /// <summary>
        /// Indicates if connector is used as default.
        /// </summary>
        ECC.BoolType Default { get; }

        /// <summary>
        /// Check if connector is used.
        /// </summary>
        bool IsConnectorUsed(HashSet<string> usedList);

        /// <summary>
        /// Get string list of used connectors.
        /// </summary>
        string[] GetUsedConnectors();
    }
}
