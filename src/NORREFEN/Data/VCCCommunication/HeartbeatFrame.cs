using System;


namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Frame consisting only of a 2-byte sequence number.
    /// </summary>
    public class HeartbeatFrame : Frame, ISynchronizedFrame
    {
        #region Properties

        public const int Length = 2;

        public ushort SequenceNumber { get; set; }

        #endregion

        #region Methods

        /// <returns>Returns data of <see cref="Length"/> as specified in <see cref="Header.FrameLength"/>.</returns>
        internal override byte[] GetData(byte protocolVersion)
        {
            byte[] hearbeat;

            // Version 0 is big-endian, e.g. 258 becomes 0x01 0x02; other versions use BitConverter
            // host order, giving 0x02 0x01 on little-endian hosts.
            if (protocolVersion == 0)
            {
                hearbeat = new byte[] { (byte)(SequenceNumber >> 8), (byte)SequenceNumber };
            }
            else
            {
                hearbeat = BitConverter.GetBytes(SequenceNumber);
            }

            return hearbeat;
        }

        #endregion

        #region Static Methods

        internal static HeartbeatFrame Parse(byte[] data, byte protocolVersion)
        {
            HeartbeatFrame heartbeatFrame = null;

            heartbeatFrame = Parse(data, 0, protocolVersion);

            return heartbeatFrame;
        }

        /// <summary>
        /// Parses bytes representing an Heartbeat frame into an object representation.
        /// </summary>
        /// <param name="data">Complete byte representation of the Frame (no header!!) substracting any part that does not belong to the frame.</param>
        /// <param name="offset">Offset into the array where the Frame is stored.</param>
        /// <param name="protocolVersion">Determines the protocol's version.</param>
        /// <returns>Gives back the object representation of IFrame or null if an error occured.</returns>
        internal static HeartbeatFrame Parse(byte[] data, int offset, byte protocolVersion)
        {
            if (data == null)
                return null;

            // Fewer than two bytes after offset cannot hold the sequence number, so null is
            // returned; extra bytes are ignored.
            if (data.Length - offset < Length)
                return null;

            HeartbeatFrame heartbeatFrame = new HeartbeatFrame();

            // Byte order must match GetData for the same protocol version or the sequence number
            // comes back swapped.
            if (protocolVersion == 0)
            {
                heartbeatFrame.SequenceNumber = (ushort)((data[offset] << 8) + data[offset + 1]);
            }
            else
            {
                heartbeatFrame.SequenceNumber = BitConverter.ToUInt16(data, offset);
            }

            return heartbeatFrame;
        }

        #endregion
    }
}
