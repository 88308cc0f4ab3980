/*
 * Turns raw telegram payloads into typed frame objects and defines the serialization hook that
 * each frame type implements. Parsing starts from an already decoded header: the remaining payload
 * must match the header's frame length exactly, and then the command group, command and direction
 * pick which frame type's parser runs. Any combination without a matching branch, or a length
 * mismatch, yields null rather than an exception.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
  /// <summary>
  /// Frame base class. All abstract methods must be implemented.
  /// </summary>
  public abstract class Frame
  {
    public const int MaxSize = 1024;

    #region Abstract Methods

    /// <summary>
    /// Convert object to byte array.
    /// </summary>
    /// <param name="protocolVersion">Version of the protocol to evaluate</param>
    /// <returns>Byte array</returns>
    internal abstract byte[] GetData(byte protocolVersion);

    #endregion Abstract Methods

    #region Static Methods

    /// <summary>
    /// Parses from the start of the array; null header, null data or a length that differs from the
    /// header's frame length gives null.
    /// </summary>
    internal static Frame ParseFrame(Header header, byte[] data)
        {
            Frame frame = null;
            if (header != null && data != null)
            {
                if (IsFixedFrameLength(header, data, 0))
                    frame = ParseFrame(header, data, 0);
            }
            return frame;
        }

        internal static Frame ParseFrame(Header header, byte[] data, int offset)
        {
            Frame frame = null;
            if (header != null && data != null && IsFixedFrameLength(header, data, offset))
            {
                // Command values are shared between groups, so the group decides their meaning:
                // HeartbeatOrIdentify is a heartbeat under Data but an identify reply under
                // Management.
                Commands command = header.Command;
                bool isData = header.CommandGroup == CommandGroups.Data;
                bool isManagement = header.CommandGroup == CommandGroups.Management;

                if (isData)
                {
                    if (command == Commands.HeartbeatOrIdentify)
                    {
                        frame = HeartbeatFrame.Parse(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.SynchronizationOrSetEngineState)
                    {
                        // In the Data group only synchronization replies are parsed; a
                        // synchronization request leaves the frame null.
                        if (header.Direction == Directions.Reply)
                            frame = SynchronizationReplyFrame.ParseFrame(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.DataTransferOrGetConfigs)
                    {
                        // Data transfers are parsed in either direction, unlike the other
                        // Data-group commands.
                        frame = SynchronizedDataTransferFrame.Parse(data, offset, header.ProtocolVersion);
                    }
                }
                else if (isManagement && header.Direction == Directions.Reply)
                {
                    if (command == Commands.SynchronizationOrSetEngineState)
                    {
                        frame = SetEngineStateFrame.FromBytes(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.HeartbeatOrIdentify)
                    {
                        frame = IdentifyReplyFrame.ParseFrame(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.CommandMessageOrReadMILState)
                    {
                        frame = MILStateReplyFrame.Parse(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.LostMessageOrReadErrorLog)
                    {
                        frame = ReadErrorLogReplyFrame.Deserialize(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.DataRequestOrClearErrorLog)
                    {
                        frame = ClearErrorLogFrame.Deserialize(data, offset, header.ProtocolVersion);
                    }
                    else if (command == Commands.DataTransferOrGetConfigs)
                    {
                        frame = GetConfigsReplyFrame.FromFrameData(data, offset, header.ProtocolVersion);
                    }
                }
            }

            // Null here also covers a concrete parser returning null for its own reasons.
            return frame;
        }

        /// <summary>
        /// Exact match, not a minimum: with 10 bytes, offset 2 and a frame length of 8 this is
        /// true, but a frame length of 7 fails, so trailing bytes reject the frame.
        /// </summary>
        private static bool IsFixedFrameLength(Header header, byte[] data, int offset)
        {
            return (data.Length - offset) == header.FrameLength;
        }

    #endregion Static Methods

  }
}
