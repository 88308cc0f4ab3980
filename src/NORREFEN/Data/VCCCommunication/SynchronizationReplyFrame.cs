using System;

namespace NORREFEN.Data.VCCCommunication
{
  /// <summary>
  /// Packet representing data of a Synchronize Data Reply.
  /// </summary>
  public class SynchronizationReplyFrame : SynchronizedDataTransferFrame
  {
    #region Constants

    /// <summary>
    /// ParseFrame reads bytes 0–1 as SequenceNumber and bytes 2–3 as SynchronizationSequenceNumber,
    /// followed by the data transfer body.
    /// </summary>
    private const int SynchronizationFrameHeaderLength = 4;

    /// <summary>
    /// The length in bytes of the synchronize frame header.
    /// </summary>
    public const int FrameHeaderLength = SynchronizationFrameHeaderLength;

    #endregion Constants

    #region Constructors

    /// <summary>
    /// Constructs a Synchronization Reply frame object.
    /// </summary>
    public SynchronizationReplyFrame()
      : base()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets a sequence number for this Synchronization Reply frame.
    /// </summary>
    public ushort SynchronizationSequenceNumber { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Convert object to byte array.
    /// </summary>
    /// <returns>Byte Array</returns>
    internal override byte[] GetData(byte protocolVersion)
    {
      byte[] baseFrame = base.GetData(protocolVersion);
      // The result is two bytes longer than the base frame. The base's leading 2-byte sequence
      // number stays in front, the synchronization number is inserted after it, and the rest
      // shifts by 2. Example: a 10-byte base gives 12 bytes, with base bytes 2–9 landing at 4–11.
      byte[] frame = new byte[2 + baseFrame.Length];
      byte[] sequenceNumber;

      Buffer.BlockCopy(baseFrame, 0, frame, 0, FrameHeaderLength - 2);
      // Version 0 writes big-endian. Later versions use BitConverter, which follows the machine's
      // byte order. Example for version 0: 0x1234 is written as 0x12, 0x34.
      if (protocolVersion == 0)
      {
        frame[2] = (byte)(SynchronizationSequenceNumber >> 8);
        frame[3] = (byte)SynchronizationSequenceNumber;
      }
      else
      {
        sequenceNumber = BitConverter.GetBytes(SynchronizationSequenceNumber);
        Buffer.BlockCopy(sequenceNumber, 0, frame, 2, sequenceNumber.Length);
      }
      Buffer.BlockCopy(baseFrame, 2, frame, 4, baseFrame.Length - 2);
      byte[] byteArray = frame;
      return byteArray;
    }

    /// <summary>
    /// Constructs a Synchronization Reply frame from a byte array data.
    /// </summary>
    /// <param name="data">Byte array</param>
    /// <returns>Synchronization Reply frame object</returns>
    internal static SynchronizationReplyFrame ParseFrame(byte[] data, byte protocolVersion)
    {
      SynchronizationReplyFrame frame = ParseFrame(data, 0, protocolVersion);
      return frame;
    }

    internal static SynchronizationReplyFrame ParseFrame(byte[] data, int offset, byte protocolVersion)
    {
      SynchronizationReplyFrame frame = null;

        if (data != null && (data.Length - offset >= FrameHeaderLength))
        {
            // The body is parsed first, so the header fields are read only when the body is valid.
            // A null body makes the result null.
            DataTransferFrame datatransfer = DataTransferFrame.Parse(data, offset + FrameHeaderLength, protocolVersion);
            if (datatransfer != null)
            {
                SynchronizationReplyFrame replyFrame = new SynchronizationReplyFrame();

                if (protocolVersion == 0)
                    replyFrame.SequenceNumber = (ushort)((data[offset] << 8) + data[offset + 1]);
                else
                    replyFrame.SequenceNumber = BitConverter.ToUInt16(data, offset);

                if (protocolVersion == 0)
                    replyFrame.SynchronizationSequenceNumber = (ushort)((data[offset + 2] << 8) + data[offset + 3]);
                else
                    replyFrame.SynchronizationSequenceNumber = BitConverter.ToUInt16(data, offset + 2);

                replyFrame.ConnectorEntries = datatransfer.ConnectorEntries;
                frame = replyFrame;
            }
        }

      return frame;
    }

    #endregion Methods



    #region Static Methods

        /// <summary>
        /// Check if a command is a synchronization termination command.
        /// </summary>
        /// <param name="telegram">A management command telegram frame</param>
        /// <returns>True for a termination command or false</returns>
        public static bool GetIsTerminationTelegram(Telegram telegram)
        {
            // Telegram and its Header must not be null. A termination is a management
            // synchronization reply whose frame length covers only the 4-byte header, with no data
            // body.
            if (telegram.Header.CommandGroup == CommandGroups.Management &&
            telegram.Header.Command == Commands.SynchronizationOrSetEngineState &&
          telegram.Header.Direction == Directions.Reply &&
          telegram.Frame != null &&
          telegram.Header.FrameLength == SynchronizationReplyFrame.FrameHeaderLength &&
          (telegram.Frame is SynchronizationReplyFrame))
                return true;
            else
                return false;
        }

        #endregion
    }
}
