/*
 * Holds the entry counts, checksums and image sizes of the generated tables as one fixed-layout
 * record and writes it out as a single binary file. Callers fill each value through its setter,
 * then call Save. Save converts the instance to bytes through ToBytes with 4-byte packing and
 * writes them to systemindex.pbm in the given folder. Version is fixed at 6 and has no setter.
 * Save reports file-write failures through its out message and a false return instead of throwing.
 */
namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements {
    using NORREFEN.Common.Runtime.InteropServices;
    using System;
    using System.IO;
    using System.Reflection.Emit;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    /// <summary>
    /// Sequential layout keeps the marshalled fields in declaration order, and Pack = 4 caps
    /// alignment at 4 bytes. Each ushort placed on a 4-byte boundary is therefore followed by two
    /// padding bytes before the next uint. Reordering, adding or removing fields changes the byte
    /// layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public sealed class SystemIndex {
        private const string signature = "FBSYS";
        /// <summary>
        /// Starts at 6 and has no setter, so every saved index carries version 6 unless this
        /// initializer changes.
        /// </summary>
        private byte version = 6;
        /// <summary>
        /// Each entry count is a ushort, so it can only hold 0 to 65535. Each count is followed
        /// directly by its uint checksum.
        /// </summary>
        private ushort callTableEntries;
        private uint callTableChecksum;
        private ushort linkTableInternalInputEntries;
        private uint linkTableInternalChecksum;
        private ushort linkTableExternalInputEntries;
        private uint linkTableExternalInputChecksum;
        private ushort linkTableExternalInputVisuEntries;
        private uint linkTableExternalInputVisuChecksum;
        private ushort linkTableExternalOutputEntries;
        private uint linkTableExternalOutputChecksum;
        private ushort linkTableToExternalOutputVisuEntries;
        private uint linkTableExternalOutputVisuChecksum;
        private ushort connectorTableLoggingEnabledEntries;
        private uint connectorTableLoggingEnabledChecksum;
        /// <summary>
        /// From here on the fields are uints, so under Pack = 4 they follow one another with no
        /// padding.
        /// </summary>
        private uint fullFunctionBlockImageSize;
        private uint defaultFunctionBlockImageChecksum;
        private uint functionBlockConfigSize;
        private uint functionBlockMemorySize;
        private uint externalOutputImageSize;
        private uint externalOutputVisuImageSize;
        /// <summary>
        /// As the last field, placed after a run of uints, it starts on a 4-byte boundary.
        /// </summary>
        private ushort clientId;
        /// <summary>
        /// Read-only view of the fixed version. The properties below are plain get/set pairs over
        /// their matching fields and do no validation.
        /// </summary>
        public byte Version {
            get {
                return this.version;
            }
        }

        public ushort CallTableEntries {
            get {
                return this.callTableEntries;
            }
            set {
                this.callTableEntries = value;
            }
        }

        public uint CallTableChecksum {
            get {
                return this.callTableChecksum;
            }
            set {
                this.callTableChecksum = value;
            }
        }

        public ushort LinkTableInternalInputEntries {
            get {
                return this.linkTableInternalInputEntries;
            }
            set {
                this.linkTableInternalInputEntries = value;
            }
        }

        public uint LinkTableInternalChecksum {
            get {
                return this.linkTableInternalChecksum;
            }
            set {
                this.linkTableInternalChecksum = value;
            }
        }

        public ushort LinkTableExternalInputEntries {
            get {
                return this.linkTableExternalInputEntries;
            }
            set {
                this.linkTableExternalInputEntries = value;
            }
        }

        public uint LinkTableExternalInputChecksum {
            get {
                return this.linkTableExternalInputChecksum;
            }
            set {
                this.linkTableExternalInputChecksum = value;
            }
        }

        public ushort LinkTableExternalInputVisuEntries {
            get {
                return this.linkTableExternalInputVisuEntries;
            }
            set {
                this.linkTableExternalInputVisuEntries = value;
            }
        }

        public uint LinkTableExternalInputVisuChecksum {
            get {
                return this.linkTableExternalInputVisuChecksum;
            }
            set {
                this.linkTableExternalInputVisuChecksum = value;
            }
        }

        public ushort LinkTableExternalOutputEntries {
            get {
                return this.linkTableExternalOutputEntries;
            }
            set {
                this.linkTableExternalOutputEntries = value;
            }
        }

        public uint LinkTableExternalOutputChecksum {
            get {
                return this.linkTableExternalOutputChecksum;
            }
            set {
                this.linkTableExternalOutputChecksum = value;
            }
        }

        public ushort LinkTableToExternalOutputVisuEntries {
            get {
                return this.linkTableToExternalOutputVisuEntries;
            }
            set {
                this.linkTableToExternalOutputVisuEntries = value;
            }
        }

        public uint LinkTableExternalOutputVisuChecksum {
            get {
                return this.linkTableExternalOutputVisuChecksum;
            }
            set {
                this.linkTableExternalOutputVisuChecksum = value;
            }
        }

        public ushort ConnectorTableLoggingEnabledEntries {
            get {
                return this.connectorTableLoggingEnabledEntries;
            }
            set {
                this.connectorTableLoggingEnabledEntries = value;
            }
        }

        public uint ConnectorTableLoggingEnabledChecksum {
            get {
                return this.connectorTableLoggingEnabledChecksum;
            }
            set {
                this.connectorTableLoggingEnabledChecksum = value;
            }
        }

        public uint FullFunctionBlockImageSize {
            get {
                return this.fullFunctionBlockImageSize;
            }
            set {
                this.fullFunctionBlockImageSize = value;
            }
        }

        public uint DefaultFunctionBlockImageChecksum {
            get {
                return this.defaultFunctionBlockImageChecksum;
            }
            set {
                this.defaultFunctionBlockImageChecksum = value;
            }
        }

        public uint FunctionBlockConfigSize {
            get {
                return this.functionBlockConfigSize;
            }
            set {
                this.functionBlockConfigSize = value;
            }
        }

        public uint FunctionBlockMemorySize {
            get {
                return this.functionBlockMemorySize;
            }
            set {
                this.functionBlockMemorySize = value;
            }
        }

        public uint ExternalOutputImageSize {
            get {
                return this.externalOutputImageSize;
            }
            set {
                this.externalOutputImageSize = value;
            }
        }

        public uint ExternalOutputVisuImageSize {
            get {
                return this.externalOutputVisuImageSize;
            }
            set {
                this.externalOutputVisuImageSize = value;
            }
        }

        public ushort ClientId {
            get {
                return this.clientId;
            }
            set {
                this.clientId = value;
            }
        }

        /// <summary>
        /// A LinkDemand is checked once against the immediate caller when the call is linked, not
        /// on every call.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(String outputFolderName,
            out String errorMessage) {
            // The conversion runs before the try block, so an exception from ToBytes reaches the
            // caller instead of becoming a false return.
            Byte[] array = this.ToBytes(false, PackingSize.Size4);
            // The file name is fixed, so each save replaces any earlier systemindex.pbm in that
            // folder.
            String path = Path.Combine(outputFolderName, "systemindex.pbm");
            // Set before the try so that the out parameter is null on success.
            errorMessage = null;
            try {
                // Creates the file, or overwrites an existing one, in a single call.
                File.WriteAllBytes(path, array);
            }
            catch (Exception ex) {
                // Only the exception message is kept. The caller sees false together with this
                // text.
                errorMessage = ex.Message;
                return false;
            }
            return true;
        }
    }
}
