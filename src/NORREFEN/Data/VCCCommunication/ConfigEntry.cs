/*
 * Holds one configuration entry, made of a cluster node id plus container and config names. It
 * converts the entry to and from a byte layout: the node id, then the length-prefixed container
 * name, then the length-prefixed config name. The name setters keep each string paired with its
 * UTF-8 bytes, and serialization, EntryDataLength and the reply frame's parsing all read those
 * bytes. Protocol version 0 writes the node id big-endian, and any other version uses
 * BitConverter's platform byte order. Save and Load store one entry in a file using version 1.
 */
using System;

namespace NORREFEN.Data.VCCCommunication
{
    public class ConfigEntry
    {
        /// <summary>
        /// Fixed bytes per entry: two for the node id and one length byte for each name, so 4 in
        /// total.
        /// </summary>
        internal const int StaticDataLength = sizeof(ushort) * 2;

        private ushort _clusterNodeId;
        private byte[] _containerNameBytes;
        private string _containerName;
        private byte[] _configNameBytes;
        private string _configName;

        public ushort ClusterNodeId { get { return _clusterNodeId; } set { _clusterNodeId = value; } }
        public byte ContainerNameLength { get { return (_containerNameBytes == null) ? (byte)0 : (byte)_containerNameBytes.Length; } }
        public string ContainerName { get { return _containerName; } set
        {
            // Skips work when the new value is ordinally equal, including both null. Otherwise it
            // re-encodes as UTF-8 and rejects anything over 255 bytes, so a 200-character name of
            // two-byte characters (400 bytes) throws even though it has fewer than 255 characters.
            if (string.Compare(_containerName, value, StringComparison.Ordinal) == 0)
                return;
            if (value == null)
            {
                _containerName = null;
                _containerNameBytes = null;
                return;
            }
            byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
            if (data.Length > byte.MaxValue)
                throw new ArgumentOutOfRangeException("ContainerName");
            _containerNameBytes = data;
            _containerName = value;
        }
        }
        public byte ConfigNameLength { get { return (_configNameBytes == null) ? (byte)0 : (byte)_configNameBytes.Length; } }
        public string ConfigName { get { return _configName; } set {
            // Same rule as ContainerName: null clears both fields, and more than 255 UTF-8 bytes
            // throws.
            if (string.Compare(_configName, value, StringComparison.Ordinal) == 0)
                return;
            if (value == null)
            {
                _configNameBytes = null;
                _configName = null;
                return;
            }
            byte[] data = System.Text.Encoding.UTF8.GetBytes(value);
            if (data.Length > byte.MaxValue)
                throw new ArgumentOutOfRangeException("ConfigName");
            _configNameBytes = data;
            _configName = value;
        }
        }

        /// <summary>
        /// Matches the array size ToPartialConfigEntry builds, e.g. 4 + 5 + 6 = 15 for names of 5
        /// and 6 bytes; the reply frame uses it to step from one entry to the next.
        /// </summary>
        internal int EntryDataLength { get { return StaticDataLength + ((_containerNameBytes == null) ? 0 : _containerNameBytes.Length) + ConfigNameLength; } }

        public ConfigEntry(ushort clusterNodeId, string containerName, string configName)
        {
            _clusterNodeId = clusterNodeId;
            // Goes through the setters, so the 255-byte limit also applies here and can throw.
            ContainerName = containerName;
            ConfigName = configName;
        }

        internal byte[] ToPartialConfigEntry(byte protocolVersion)
        {
            byte[] serialized = new byte[StaticDataLength + ((_containerNameBytes == null) ? 0 : _containerNameBytes.Length) + ConfigNameLength];
            if (protocolVersion == 0)
            {
                serialized[0] = (byte)(_clusterNodeId >> 8);
                serialized[1] = (byte)_clusterNodeId;
            }
            else
            {
                byte[] data = BitConverter.GetBytes(_clusterNodeId);
                Buffer.BlockCopy(data, 0, serialized, 0, data.Length);
            }

            int index = sizeof(ushort);
            if (_containerName != null)
            {
                serialized[index] = (byte)_containerNameBytes.Length;
                Buffer.BlockCopy(_containerNameBytes, 0, serialized, index + 1, _containerNameBytes.Length);
                index += _containerNameBytes.Length;
            }
            // Steps past the container length byte; when the container name is null that byte
            // stays 0 and the config length lands at index 3.
            index++;
            if (_configName != null)
            {
                serialized[index] = (byte)_configNameBytes.Length;
                Buffer.BlockCopy(_configNameBytes, 0, serialized, index + 1, _configNameBytes.Length);
            }

            return serialized;
        }

        internal static ConfigEntry FromPartialConfigEntry(byte[] data, byte protocolVersion) { return FromPartialConfigEntry(data, 0, protocolVersion); }
        internal static ConfigEntry FromPartialConfigEntry(byte[] data, int offset, byte protocolVersion)
        {
            // Returns null rather than throwing whenever the remaining bytes are too few for the
            // next field.
            if ((data == null) || (data.Length - offset < StaticDataLength))
                return null;
            ushort clusterNodeId;
            if (protocolVersion == 0)
                clusterNodeId = (ushort)((data[offset] << 8) + data[offset + 1]);
            else
                clusterNodeId = BitConverter.ToUInt16(data, offset);
            offset += sizeof(ushort);
            byte containerNameLength = data[offset];
            offset++;
            if (data.Length - offset < containerNameLength)
                return null;
            // A zero length decodes to an empty string, not null, so a null name that was saved
            // comes back as empty.
            string containerName = System.Text.Encoding.UTF8.GetString(data, offset, containerNameLength);
            offset += containerNameLength;
            if (data.Length - offset < 1)
                return null;
            byte configNameLength = data[offset];

            offset++;

            if (data.Length - offset < configNameLength)
                return null;

            string configName = System.Text.Encoding.UTF8.GetString(data, offset, configNameLength);
            ConfigEntry entry = new ConfigEntry(clusterNodeId, containerName, configName);
            return entry;
        }

        public void Save(string fileName)
        {
            // Always writes with protocol version 1, matching Load.
            System.IO.File.WriteAllBytes(fileName, ToPartialConfigEntry(1));
        }

        public static ConfigEntry Load(string fileName)
        {
            byte[] data = System.IO.File.ReadAllBytes(fileName);
            // Returns null for truncated file contents; errors from ReadAllBytes propagate to the
            // caller.
            ConfigEntry entry = ConfigEntry.FromPartialConfigEntry(data, 1);
            return entry;
        }
    }
}
