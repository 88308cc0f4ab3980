using System;
using System.Collections.Generic;
using System.Linq;


namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// Frame body made of connector entries, each a 4-byte entry header followed by its data,
    /// written in ascending ConnectorId order regardless of list order.
    /// </summary>
    public class DataTransferFrame : Frame
    {
        #region Properties

        public List<ConnectorEntry> ConnectorEntries { get; internal set; }

        #endregion

        #region Constructors

        public DataTransferFrame()
        {
            ConnectorEntries = new List<ConnectorEntry>();
        }

        #endregion

        #region Methods

        /// <returns>Returns data of <see cref="Length"/> as specified in <see cref="Header.FrameLength"/>.</returns>
        internal override byte[] GetData(byte protocolVersion)
        {
            // Size is 4 bytes per entry plus all data bytes, e.g. two entries carrying 3 and 5
            // bytes give 4*2 + 8 = 16; an empty list gives an empty array.
            int frameLength = 4 * ConnectorEntries.Count + ConnectorEntries.Sum(entry => entry.DataLength);
            byte[] frameData = new byte[frameLength];

            int offset = 0;

            // Entries are copied into the buffer sized above, so each entry's ToBytes must return
            // exactly 4 + DataLength bytes or the copy overruns or leaves a gap.
            foreach (ConnectorEntry connectorEntry in ConnectorEntries.OrderBy(x => x.ConnectorId))
            {
                byte[] entry = connectorEntry.ToBytes(protocolVersion);
                Buffer.BlockCopy(entry, 0, frameData, offset, entry.Length);
                offset += entry.Length;
            }

            return frameData;
        }

        #endregion

        #region Static Methods

        internal static DataTransferFrame Parse(byte[] data, byte protocolVersion)
        {
            return Parse(data, 0, protocolVersion);
        }

        /// <summary>
        /// Parses bytes representing an DataTransfer frame into an object representation.
        /// </summary>
        /// <param name="data">Complete byte representation of the Frame (no header!!) substracting any part that does not belong to the frame.</param>
        /// <param name="offset">Offset into the array where the Frame is stored.</param>
        /// <param name="protocolVersion">Determines the protocol's version.</param>
        /// <returns>Gives back the object representation of DataTransferFrame or null if an error occured.</returns>
        internal static DataTransferFrame Parse(byte[] data, int offset, byte protocolVersion)
        {
            if (data == null)
                return null;

            DataTransferFrame dataTransferFrame = new DataTransferFrame();

            ConnectorEntry connectorEntry;
            // Stops once fewer than five bytes remain, so a trailing entry header with no data
            // bytes is not parsed; zero-length input yields a frame with no entries.
            while (offset + 4 < data.Length)
            {
                connectorEntry = ConnectorEntry.FromBytes(data, offset, protocolVersion);

                // One malformed entry discards the whole frame rather than returning a partial
                // list.
                if (connectorEntry == null || connectorEntry.Data == null)
                    return null;

                dataTransferFrame.ConnectorEntries.Add(connectorEntry);

                // Advances past the 4-byte entry header and its data; DataLength drives the
                // position, so a wrong length desynchronizes every following entry.
                offset += 4 + connectorEntry.DataLength;
            }

            return dataTransferFrame;
        }

        #endregion
    }
}
