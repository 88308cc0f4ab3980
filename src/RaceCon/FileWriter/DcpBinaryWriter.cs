namespace RaceCon.FileWriter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// One struct of a DCP file: a channel, a channel group, a block definition.
    /// </summary>
    internal abstract class DcpDataBlock
    {
        internal abstract void Write(DcpBinaryWriter writer);
    }

    /// <summary>
    /// A number as the DCP file stores it: the value and the smallest data type that holds it.
    /// Integers take UInt8..UInt64 (SInt8..SInt64 when signed); fractions take Float64.
    /// </summary>
    internal readonly struct DcpNumber
    {
        private readonly long Integer;
        private readonly double Real;

        internal DcpDataType Type { get; }

        internal double Value => Type == DcpDataType.Float64 ? Real : Integer;

        internal DcpNumber(long value, bool signed)
        {
            Integer = value;
            Real = value;
            if (signed || value < 0)
            {
                Type = value >= sbyte.MinValue && value <= sbyte.MaxValue ? DcpDataType.SInt8
                     : value >= short.MinValue && value <= short.MaxValue ? DcpDataType.SInt16
                     : value >= int.MinValue && value <= int.MaxValue ? DcpDataType.SInt32
                     : DcpDataType.SInt64;
            }
            else
            {
                Type = value <= byte.MaxValue ? DcpDataType.UInt8
                     : value <= ushort.MaxValue ? DcpDataType.UInt16
                     : value <= uint.MaxValue ? DcpDataType.UInt32
                     : DcpDataType.UInt64;
            }
        }

        internal DcpNumber(bool value, bool signed)
            : this(value ? 1 : 0, signed)
        {
        }

        /// <summary>
        /// A whole number in the range of long is stored as an integer, any other value as Float64.
        /// </summary>
        internal DcpNumber(double value)
            : this((long)value, false)
        {
            if (value != Math.Floor(value) || value < long.MinValue || value > long.MaxValue)
            {
                Integer = 0;
                Real = value;
                Type = DcpDataType.Float64;
            }
        }

        internal void WriteValue(BinaryWriter bw)
        {
            switch (Type)
            {
                case DcpDataType.UInt8: bw.Write((byte)Integer); break;
                case DcpDataType.UInt16: bw.Write((ushort)Integer); break;
                case DcpDataType.UInt32: bw.Write((uint)Integer); break;
                case DcpDataType.UInt64: bw.Write((ulong)Integer); break;
                case DcpDataType.SInt8: bw.Write((sbyte)Integer); break;
                case DcpDataType.SInt16: bw.Write((short)Integer); break;
                case DcpDataType.SInt32: bw.Write((int)Integer); break;
                case DcpDataType.SInt64: bw.Write(Integer); break;
                default: bw.Write(Real); break;
            }
        }
    }

    /// <summary>
    /// Writes the tagged binary layout of a DCP file, little endian. Every field is its tag
    /// (ushort), its DcpDataType (ushort) and its value; strings and blobs carry their length
    /// before the bytes (one byte for String8/Blob8, two for String16/Blob16). A struct is its
    /// DcpDataType.Struct, its DcpStructType byte and the length (uint) of the fields that follow.
    /// </summary>
    internal sealed class DcpBinaryWriter : IDisposable
    {
        private readonly BinaryWriter Writer;
        private readonly Stack<long> OpenElements = new Stack<long>();

        internal DcpBinaryWriter(Stream stream)
        {
            Writer = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        internal void WriteStartElement(DcpStructType structType, DcpDataType dataType)
        {
            Writer.Write((ushort)dataType);
            Writer.Write((byte)structType);
            OpenElements.Push(Writer.BaseStream.Position);
            Writer.Write(0u);
        }

        internal void WriteEndElement()
        {
            long lengthPos = OpenElements.Pop();
            long end = Writer.BaseStream.Position;
            Writer.BaseStream.Position = lengthPos;
            Writer.Write((uint)(end - lengthPos - sizeof(uint)));
            Writer.BaseStream.Position = end;
        }

        internal void WriteNumber(DcpNumber number, ushort tag)
        {
            Writer.Write(tag);
            Writer.Write((ushort)number.Type);
            number.WriteValue(Writer);
        }

        /// <summary>
        /// A null string is written as an empty one.
        /// </summary>
        internal void WriteString(string text, ushort tag)
        {
            WriteBytes(Encoding.UTF8.GetBytes(text ?? string.Empty), tag, DcpDataType.String8, DcpDataType.String16);
        }

        internal void WriteBlob(byte[] data, ushort tag)
        {
            WriteBytes(data, tag, DcpDataType.Blob8, DcpDataType.Blob16);
        }

        private void WriteBytes(byte[] data, ushort tag, DcpDataType shortType, DcpDataType longType)
        {
            if (data.Length > ushort.MaxValue)
            {
                throw new ArgumentException("data");
            }

            Writer.Write(tag);
            if (data.Length <= byte.MaxValue)
            {
                Writer.Write((ushort)shortType);
                Writer.Write((byte)data.Length);
            }
            else
            {
                Writer.Write((ushort)longType);
                Writer.Write((ushort)data.Length);
            }

            Writer.Write(data);
        }

        public void Dispose()
        {
            Writer.Flush();
            Writer.Dispose();
        }
    }

    /// <summary>
    /// Field tags of a ChannelDefinition struct, in the order DcpChannel writes them.
    /// </summary>
    internal enum DcpChannelId : ushort
    {
        CHANNEL_ID = 0,
        CHANNEL_NAME = 1,
        CHANNEL_UNIT = 2,
        CHANNEL_DESC = 3,
        CHANNEL_DATA_TYPE = 4,
        BIT_COUNT = 5,
        CHANNEL_FORMAT = 6,
        QUANTIZATION_OFFSET = 7,
        QUANTIZATION_GAIN = 8,
        QUANTIZATION_INVERSE = 9,
        VIEW_MIN = 10,
        VIEW_MAX = 11,
        PID_BLOCK_NR = 12,
        OFFSET = 13,
        BITMASK = 14,
        DATA_SOURCE = 15,
        CHANNEL_COMPU_METHOD = 16,
        VTAB_ID = 17,
        ARRAY_ELEMENTSIZE = 18,
        ARRAY_SIZE = 19
    }

    /// <summary>
    /// Field tags of a ChannelGroup struct.
    /// </summary>
    internal enum DcpChannelGroupId : ushort
    {
        GROUP_NAME = 0,
        GROUP_CHANNELS = 1
    }
}
