/*
 * Decodes one fault-memory entry from a byte buffer in the layout chosen by the entry size and
 * moves the caller's offset past it, so consecutive entries can be read in a loop; any other size
 * throws.
 */
using System;
using RaceCon.Model.Devices;

namespace RaceCon.DeviceLayer
{
    /// <summary>
    /// A single entry of a device's fault memory
    /// </summary>
    internal struct SingleFault
    {
        /// <summary>
        /// The 7-byte layout holds location, kind and duration (2 bytes each) plus an active byte;
        /// the 12-byte layout adds a 4-byte timestamp and an occurrence byte.
        /// </summary>
        internal const int FAULTSIZE = 7;
        internal const int FAULTSIZE_V17 = 12;

        public readonly ushort LocationID;
        public readonly ushort KindID;
        public readonly double Duration;
        public readonly bool Active;
        public readonly System.DateTime DateTime;
        public readonly byte Occurrences;

        /// <summary>
        /// Reads one fault entry from the buffer and advances the offset behind it
        /// </summary>
        internal SingleFault(int faultSize, byte[] buffer, Device device, ref int offset)
        {
            // The 7-byte layout carries neither value, so both get defaults before the switch.
            Occurrences = 0;
            DateTime = System.DateTime.MinValue;
            switch (faultSize)
            {
                case FAULTSIZE:
                    LocationID = BitConverter.ToUInt16(buffer, offset);
                    offset += 2;
                    KindID = BitConverter.ToUInt16(buffer, offset);
                    offset += 2;
                    // The raw value is in tenths, so 25 becomes 2.5.
                    Duration = BitConverter.ToUInt16(buffer, offset) / 10d;
                    offset += 2;
                    Active = buffer[offset] > 0;
                    offset += 1;
                    return;

                case FAULTSIZE_V17:
                    LocationID = BitConverter.ToUInt16(buffer, offset);
                    offset += 2;
                    KindID = BitConverter.ToUInt16(buffer, offset);
                    offset += 2;
                    // The stored value is a count of seconds after the controller's base date.
                    DateTime = MeasuringDeviceController.mDateTimeBase + TimeSpan.FromSeconds(BitConverter.ToUInt32(buffer, offset));
                    offset += 4;
                    Duration = BitConverter.ToUInt16(buffer, offset) / 10d;
                    offset += 2;
                    Occurrences = buffer[offset];
                    offset += 1;
                    Active = buffer[offset] > 0;
                    offset += 1;
                    return;

                default:
                    throw new InvalidOperationException();
            }
        }

        public int GetKey()
        {
            // Location fills the upper 16 bits and kind the lower, so location 3 with kind 5 gives
            // 196613.
            return (LocationID << 16) + KindID;
        }
    }
}
