using RaceCon.Model;

namespace RaceCon.A2L {
    /// <summary>
    /// Clock information (see XCPv1.4, p.231 et seq.)
    /// </summary>
    public sealed class ClockType {
        public byte[] Uuid { get; internal set; }                           //!< unique id (see XCPv1.4, TIME_CORRELATION - p.178)
        public Clock Clock { get; internal set; }                           //!< Clock ID
        public Readability Readability { get; internal set; }               //!< Specifies what information should be expected from the Slave about the SYNC_STATE and TIME_SYNCH_BRIDGE Clock
        public SynchronizationFeatures Features { get; internal set; }      //!< Specifies if the Slave is able to detect and indicate synchronization state
        /// <summary>
        /// Held in a byte, so only values 0 to 255 fit here, not the full range named in the note.
        /// </summary>
        public byte Quality { get; internal set; }                          //!< Estimated clock drift per hour in ppm - 0 = Unspecified - 1…65535 = Max drift in ppm (e.g. 1 means 1 μs per hour)
        public TimestampCharacterization Characterization { get; internal set; }   //!< Slave's offset, size, resolution and update rate of the slave time stamp
        /// <summary>
        /// Read and stored as it is, with no range check.
        /// </summary>
        public ulong MaxTsBeforeWrapAround { get; internal set; }           //!< time in hour
        public Epoch Epoch { get; internal set; }                           //!< Specifies reference epoch to which the clock refers for an absolute time representation
    }

    /// <summary>
    /// Holding time stamp correlation information (see XCPv1.4, p.231 et seq.)
    /// </summary>
    public sealed class TimeCorrelation {
        public DaqTimestampsRelateTo RelateTo { get; internal set; }
        public ClockType Clock { get; internal set; }
    }
}
