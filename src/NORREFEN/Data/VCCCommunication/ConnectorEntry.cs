/*
 * Holds one connector value as a 24-bit id plus a payload of up to 255 bytes, and converts it to
 * and from a wire entry with a four-byte header. The FromData overloads encode bool, int, float
 * and string values into the payload, and GetData<T> decodes them. Both take a protocol version
 * that picks the byte layout: version 0 uses big-endian ids and integers, reversed string bytes
 * and no floats, while other versions use BitConverter's byte order and unreversed strings.
 * ToBytes writes an entry and FromBytes reads one at an offset, and EntryDataLength gives how many
 * bytes it takes up.
 */
using System.Linq;

namespace NORREFEN.Data.VCCCommunication
{
    public class ConnectorEntry
    {
        #region Properties

        /// <summary>
        /// Only values 0 to 0xFFFFFF are stored, so the id fits the three header bytes; both the
        /// setter and the constructor enforce this range.
        /// </summary>
        private int _connectorId;
        public int ConnectorId
        {
            get => _connectorId;
            set
            {
                const int idLimit = 0x00ffffff;
                bool exceedsLimit = value > idLimit;
                if (exceedsLimit || value < 0)
                    throw new System.ArgumentOutOfRangeException(nameof(value));
                _connectorId = value;
            }
        }

        /// <summary>
        /// A null payload counts as length 0; the byte cast cannot overflow because the setter and
        /// the constructor cap the payload at 255 bytes.
        /// </summary>
        public byte DataLength => _data != null ? (byte)_data.Length : (byte)0;

        private byte[] _data;
        public byte[] Data
        {
            get => _data;
            set
            {
                // Null is accepted and later serialised as a zero-length entry; more than 255
                // bytes would not fit the one-byte length field.
                if (value == null || value.Length <= 255)
                {
                    _data = value;
                    return;
                }
                throw new System.ArgumentOutOfRangeException(nameof(value));
            }
        }

        private const int MaxConnectorId = (1 << 24) - 1;
        internal const int HeaderLength = 4;
        /// <summary>
        /// Total bytes the entry takes in ToBytes output, e.g. 4 + 1 = 5 for a bool payload; a
        /// caller can add it to an offset to reach the next entry.
        /// </summary>
        internal int EntryDataLength => HeaderLength + DataLength;

        #endregion

        #region Constructors

        public ConnectorEntry(int connectorId, byte[] data)
        {
            bool value = connectorId > MaxConnectorId;
            if (connectorId < 0 || value)
                throw new System.ArgumentOutOfRangeException(nameof(connectorId));
            if (data?.Length > 255)
                throw new System.ArgumentOutOfRangeException(nameof(data));

            _connectorId = connectorId;
            _data = data;
        }

        #endregion

        #region Methods

        public T GetData<T>(byte protocolVersion)
        {
            // Reading needs a payload whose length matches the requested type, or
            // InvalidOperationException is thrown.
            if (_data == null)
                throw new System.InvalidOperationException();

            if (typeof(T) == typeof(bool))
            {
                if (_data.Length != 1)
                    throw new System.InvalidOperationException();

                // Only the byte value 1 reads as true; 0 and any other byte read as false.
                return (T)(object)(_data[0] == 1);
            }
            if (typeof(T) == typeof(int))
            {
                if (_data.Length != 4)
                    throw new System.InvalidOperationException();

                int value;
                if (protocolVersion == 0)
                {
                    // Version 0 reads the payload big-endian, so bytes 00 00 01 02 give 258.
                    value = (_data[0] << 24) |
                            (_data[1] << 16) |
                            (_data[2] << 8) |
                            _data[3];
                }
                else
                {
                    // Other versions use BitConverter's machine order, matching what FromData
                    // writes for the same version.
                    value = System.BitConverter.ToInt32(_data, 0);
                }
                return (T)(object)value;
            }
            if (typeof(T) == typeof(float))
            {
                if (_data.Length != 4)
                    throw new System.InvalidOperationException();
                // The length check runs first, so under version 0 a wrong-length payload throws
                // InvalidOperationException rather than this ArgumentException.
                if (protocolVersion < 1)
                    throw new System.ArgumentException("Floating point values are not supported in this project DSP revision.");

                return (T)(object)System.BitConverter.ToSingle(_data, 0);
            }
            if (typeof(T) == typeof(string))
            {
                // Version 0 stores string bytes reversed, so they are flipped back before UTF-8
                // decoding, mirroring FromData(string).
                byte[] bytes = protocolVersion == 0 ? _data.Reverse().ToArray() : _data;
                return (T)(object)System.Text.Encoding.UTF8.GetString(bytes);
            }
            throw new System.NotImplementedException($"Type {typeof(T).Name} is not supported.");
        }

        internal byte[] ToBytes(byte protocolVersion)
        {
            // The layout is three id bytes, then one length byte, then the payload.
            byte[] output = new byte[4 + DataLength];
            if (protocolVersion == 0)
            {
                // Version 0 writes the id big-endian: id 0x012345 with payload {0xAA} gives 01 23
                // 45 01 AA.
                output[0] = (byte)(_connectorId >> 16);
                output[1] = (byte)(_connectorId >> 8);
                output[2] = (byte)_connectorId;
            }
            else
            {
                byte[] type = System.BitConverter.GetBytes(_connectorId);
                // Only the first three of BitConverter's four bytes are copied; on a little-endian
                // machine these are the low three, giving 45 23 01 for 0x012345.
                System.Buffer.BlockCopy(type, 0, output, 0, 3);
            }
            output[3] = DataLength;

            bool hasData = _data != null;
            if (hasData)
                System.Buffer.BlockCopy(_data, 0, output, 4, _data.Length);
            return output;
        }

        internal static ConnectorEntry FromBytes(byte[] data, byte protocolVersion)
        {
            return FromBytes(data, 0, protocolVersion);
        }

        internal static ConnectorEntry FromBytes(byte[] data, int offset, byte protocolVersion)
        {
            // A buffer too short to hold a header yields null rather than an exception.
            if (data == null || data.Length - offset < 4)
                return null;

            // This is the big-endian reading used by version 0; other versions replace it below.
            int connectorId = (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];

            if (protocolVersion != 0)
            {
                byte[] conversionHelper = new byte[4];
                // The fourth helper byte stays zero, so the id is rebuilt from exactly the three
                // bytes ToBytes copied.
                System.Buffer.BlockCopy(data, offset, conversionHelper, 0, 3);
                connectorId = System.BitConverter.ToInt32(conversionHelper, 0);
            }

            byte length = data[offset + 3];

            offset += 4;
            // A payload cut short by the end of the buffer also yields null; any bytes past this
            // entry are left for the caller.
            if (data.Length - offset < length)
                return null;

            // A zero length gives an empty array rather than null, so an entry written with null
            // Data reads back with empty Data.
            byte[] entryData = new byte[length];
            System.Buffer.BlockCopy(data, offset, entryData, 0, length);

            return new ConnectorEntry(connectorId, entryData);
        }

        #endregion

        #region Static methods

        public static ConnectorEntry FromData(int connectorId, bool value)
        {
            return new ConnectorEntry(connectorId, new[] { value ? (byte)1 : (byte)0 });
        }

        public static ConnectorEntry FromData(int connectorId, int value, byte protocolVersion)
        {
            byte[] data;
            // Version 0 writes big-endian, which GetData<int> reads back; e.g. 258 becomes 00 00
            // 01 02.
            if (protocolVersion < 1)
                data = new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
            else
                data = System.BitConverter.GetBytes(value);

            return new ConnectorEntry(connectorId, data);
        }

        public static ConnectorEntry FromData(int connectorId, float value, byte protocolVersion)
        {
            if (protocolVersion < 1)
                throw new System.ArgumentException("Floating point values are not supported in this project DSP revision.");

            return new ConnectorEntry(connectorId, System.BitConverter.GetBytes(value));
        }

        public static ConnectorEntry FromData(int connectorId, string value, byte protocolVersion)
        {
            // UTF8.GetBytes throws on a null string, and an encoding longer than 255 bytes makes
            // the constructor throw.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
            bool reverse = protocolVersion == 0;
            if (reverse)
                data = data.Reverse().ToArray();

            return new ConnectorEntry(connectorId, data);
        }

        public static ConnectorEntry FromData(int connectorId, object value, byte protocolVersion)
        {
            if (value == null)
                throw new System.ArgumentNullException(nameof(value));

            if (value is bool)
                return FromData(connectorId, (bool)value);
            if (value is int)
                return FromData(connectorId, (int)value, protocolVersion);
            // Longs and doubles are narrowed to int and float before encoding, so values beyond
            // those types' range or precision are not kept as given.
            if (value is long)
                return FromData(connectorId, (int)(long)value, protocolVersion);
            if (value is double)
                return FromData(connectorId, (float)(double)value, protocolVersion);
            if (value is float)
                return FromData(connectorId, (float)value, protocolVersion);
            if (value is string)
                return FromData(connectorId, (string)value, protocolVersion);
            // Any other type, including uint, short or byte, is rejected.
            throw new System.NotImplementedException($"Type {value.GetType().Name} is not supported.");
        }
        #endregion
    }
}
