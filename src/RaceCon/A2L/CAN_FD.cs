
namespace RaceCon.A2L {

    /// <summary>
    /// Description of the CAN FD parameters (see XCPv1.4, p.279)
    /// </summary>
    public sealed class CAN_FD {
        // Frame parameters container(optional)
        public ushort MaxDLC { get; internal set; }
        // Baudrate parameters container(mandatory)
        public uint DataBaudrate { get; internal set; }
        // Sample point parameters container(optional)
        public byte SamplePoint { get; internal set; }
        // BTL Cycles(optional)
        public byte BTLCycles { get; internal set; }
        // SJW(optional)
        public byte SJW { get; internal set; }
        // Sync Edge(optional)
        public Edge SyncEdge { get; internal set; }
        // Secondary sample point parameters container(optional)
        public byte SecondarySamplePoint { get; internal set; }
        // Transceiver Delay Compensation(optional)
        public Compensation TransceiverDelayCompensation { get; internal set; }
    }
}
