using RaceCon.Model;

namespace RaceCon.A2L {
    public struct TimestampCharacterization {
        public readonly ushort Ticks;               //!< Number of timestamp ticks per second
        public readonly TimeUnit Resolution;        //!< Timestamp Unit. Unit used in conjunction with ticks
        public readonly NativeTimestampSize Size;   //!< Size of timestamp for DAQ elements (Byte, Word, DWord)

        /// <summary>
        /// Built only inside this assembly. Outside it, a default instance has 0 ticks.
        /// </summary>
        internal TimestampCharacterization(ushort ticks, TimeUnit resolution, NativeTimestampSize size) {
            Ticks = ticks;
            Resolution = resolution;
            Size = size;
        }
    }
}
