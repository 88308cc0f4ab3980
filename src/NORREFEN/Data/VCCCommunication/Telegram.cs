using System.Linq;
using System.Net;


namespace NORREFEN.Data.VCCCommunication
{
    /// <summary>
    /// A 12-byte header optionally followed by a frame.
    /// </summary>
    public class Telegram
    {
        #region Properties

        public Header Header { get; private set; }

        public Frame Frame { get; set; }

        #endregion

        #region Constructors

        public Telegram()
            : base()
        {
            Header = new Header();
        }

        #endregion

        #region Methods

        public byte[] GetBytes()
        {
            byte[] frameBytes;

            if (Frame != null)
                frameBytes = Frame.GetData(Header.ProtocolVersion);
            else
                frameBytes = new byte[0];

            // FrameLength is set from the serialized frame just before the header is written, so
            // it always matches; the cast truncates frames over 65535 bytes.
            Header.FrameLength = (ushort)frameBytes.Length;
            byte[] headerBytes = Header.GetBytes();

            return headerBytes.Concat(frameBytes).ToArray();
        }
        
        #endregion

        #region Static Methods

        /// <returns>Creates a Telegram from a byte array and returns it or null in case of failure.</returns>
        /// <param name="data">The array containing the telegram content, including the Header.</param>
        /// <param name="senderAddress">IP address from the device which send the byte array.</param>
        public static Telegram Parse(byte[] data, IPAddress senderAddress)
        {
            Telegram telegram = null;

            // Anything shorter than the 12-byte header is rejected as null.
            if (data != null && data.Length >= 12)
            {
                telegram = new Telegram();

                // A failed header parse discards the telegram; a header that parses but whose
                // frame fails leaves Frame null on a non-null telegram.
                if (telegram.Header.InitFromBytes(data, 0, senderAddress))
                    telegram.Frame = Frame.ParseFrame(telegram.Header, data, 12);
                else
                    telegram = null;
            }

            return telegram;
        }

        #endregion
    }
}
