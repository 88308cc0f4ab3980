namespace RaceCon.A2L {

    /// <summary>
    /// Page definition. Describes the page switching mechanism (see XCPv1.4, p.79)
    /// </summary>
    public sealed class PAG {
        //Page switching behavior in RAM
        public readonly PAGProperties Properties;   //!< Page Properties (CAL_PAGE | ECU_ACCESS_DONT_CARE | XCP_WRITE_ACCESS_DONT_CARE)
        /// <summary>
        /// Read-only after construction. Only the internal constructor sets it.
        /// </summary>
        public readonly byte MaxSegments;           // If a segment has more than 1 pages, the page switching commands are relevant for this segment only.

        internal PAG(byte maxSegments, PAGProperties properties) {
            MaxSegments = maxSegments;
            Properties = properties;
        }
    }
}
