using System;


namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Data transfer frame prefixed with a 2-byte sequence number ahead of the connector entries.
    /// </summary>
    public class SynchronizedDataTransferFrame : DataTransferFrame, ISynchronizedFrame
    {
        #region Properties

        public ushort SequenceNumber { get; set; }

        private const int SequenceNumberLength = 2;

        #endregion

        #region Constructors

        public SynchronizedDataTransferFrame()
        {
        }

        #endregion

        #region Methods

        /// <returns>Returns data of <see cref="Length"/> as specified in <see cref="Header.FrameLength"/>.</returns>
        internal override byte[] GetData(byte protocolVersion)
        {
            byte[] transferFrame = base.GetData(protocolVersion);

            int completeLength = SequenceNumberLength + transferFrame.Length;

            byte[] hearbeat = new byte[completeLength];

            // Version 0 writes the sequence number big-endian; later versions use BitConverter,
            // whose byte order follows the host, little-endian on typical .NET hosts.
            if (protocolVersion == 0)
            {
                hearbeat[0] = (byte)(SequenceNumber >> 8);
                hearbeat[1] = (byte)SequenceNumber;
            }
            else
            {
                byte[] sequenceNumberBytes = BitConverter.GetBytes(SequenceNumber);
                Buffer.BlockCopy(sequenceNumberBytes, 0, hearbeat, 0, sequenceNumberBytes.Length);
            }

            // Connector entries always start after the 2-byte sequence number, in both byte
            // orders.
            Buffer.BlockCopy(transferFrame, 0, hearbeat, SequenceNumberLength, transferFrame.Length);

            return hearbeat;
        }

        #endregion

        #region Static Methods

        internal static SynchronizedDataTransferFrame Parse(byte[] data, byte protocolVersion)
        {
            SynchronizedDataTransferFrame synchronizedTransferFrame = null;

            synchronizedTransferFrame = Parse(data, 0, protocolVersion);

            return synchronizedTransferFrame;
        }

        /// <summary>
        /// Parses bytes representing an SynchronizedDataTransfer frame into an object representation.
        /// </summary>
        /// <param name="data">Complete byte representation of the Frame (no header!!) substracting any part that does not belong to the frame.</param>
        /// <param name="offset">Offset into the array where the Frame is stored.</param>
        /// <param name="protocolVersion">Determines the protocol's version.</param>
        /// <returns>Gives back the object representation of IFrame or null if an error occured.</returns>
        internal static SynchronizedDataTransferFrame Parse(byte[] data, int offset, byte protocolVersion)
        {
            if (data == null)
                return null;

            SynchronizedDataTransferFrame synchronizedDataTransferFrame = null;

            // At least the sequence number must be present; a frame of exactly two bytes parses as
            // one with no entries.
            if (data.Length - offset < SequenceNumberLength)
                return null;

            // Entries are parsed first so a malformed body returns null before any object is
            // built.
            DataTransferFrame dataTransferFrame = DataTransferFrame.Parse(data, offset + SequenceNumberLength, protocolVersion);

            if (dataTransferFrame == null)
                return null;

            synchronizedDataTransferFrame = new SynchronizedDataTransferFrame();

            // Must mirror the byte order chosen in GetData, e.g. version 0 reads bytes 0x01 0x02
            // as 258.
            if (protocolVersion == 0)
                synchronizedDataTransferFrame.SequenceNumber = (ushort)((data[offset] << 8) + data[offset + 1]);
            else
                synchronizedDataTransferFrame.SequenceNumber = BitConverter.ToUInt16(data, offset);

            // Takes over the parsed list instead of copying, since the intermediate frame is
            // discarded.
            synchronizedDataTransferFrame.ConnectorEntries = dataTransferFrame.ConnectorEntries;

            return synchronizedDataTransferFrame;
        }

        #endregion
    }
}
