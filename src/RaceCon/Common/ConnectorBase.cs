namespace RaceCon.Common {

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Description base class for connectors.
    /// </summary>
    public abstract class ConnectorBase : IConnector {

        /// <summary>
        /// Connector id.
        /// </summary>
        public abstract string ConnectorId { get; }

        /// <summary>
        /// Description.
        /// </summary>
        [XmlAttribute]
        public string Description { get; set; }

        /// <summary>
        /// Additional data.
        /// </summary>
        [XmlAttribute]
        public string Additional { get; set; }

        /// <summary>
        /// Indicates if connector is used as default.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(ECC.BoolType.False)]
        public ECC.BoolType Default { get; set; }

        /// <summary>
        /// Check if connector is used.
        /// </summary>
        /// <param name="usedList">Connector structure.</param>
        /// <returns>Used connector info.</returns>
        public bool IsConnectorUsed(HashSet<string> usedList) {
            // The connector check itself lives in MS6DeviceDescription. This method only passes
            // this instance along with the given set.
            return MS6DeviceDescription.IsConnectorUsed(this, usedList);
        }

        /// <summary>
        /// Get string list of used connectors.
        /// </summary>
        /// <returns>List of connector strings.</returns>
        public string[] GetUsedConnectors() {
            // The list of connector strings comes from MS6DeviceDescription for this instance.
            // This class keeps no list of its own.
            return MS6DeviceDescription.GetUsedConnectors(this);
        }

        /// <summary>
        /// To string.
        /// </summary>
        /// <returns>Connector id.</returns>
        public sealed override string ToString() {
            // This is sealed so every connector shows its ConnectorId in lists and debug output.
            // It returns null if a derived ConnectorId does.
            return this.ConnectorId;
        }
    }
}
