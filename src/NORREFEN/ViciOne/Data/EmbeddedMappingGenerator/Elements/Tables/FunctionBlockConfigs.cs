/*
 * Writes each function-block configuration to its own file, then writes an index holding the entry
 * count and a running CRC32 over all their bytes. Save walks Entries in list order, so that order
 * determines the checksum. The index is written only after every config file was written.
 */
namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables {
    using NORREFEN.Common.Security.Cryptography;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Permissions;
    public class FunctionBlockConfigs {
        /// <summary>
        /// Exposed directly through Entries, so callers build this list before calling Save.
        /// </summary>
        private List<FunctionBlockConfig> entries = new List<FunctionBlockConfig>();
        public List<FunctionBlockConfig> Entries {
            get {
                return this.entries;
            }
        }

        public FunctionBlockConfigs() {
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(String outputFolderName,
            out String errorMessage) {
            String path = null;
            Byte[] array = null;
            errorMessage = null;
            Boolean retVal = default;
            UInt32 checksum = 0;
            try {
                foreach (FunctionBlockConfig current in this.entries) {
                    // The entry number is zero-padded to six digits, so 42 gives
                    // fbb_data_000042.cfg. Two entries with the same number write the same file,
                    // and the later entry overwrites the earlier one.
                    path = Path.Combine(outputFolderName, "fbb_data_" + current.CallTableEntryNo.ToString("D6") + ".cfg");
                    array = current.GetBytes();
                    // Each call is seeded with the previous result, starting from 0, so the final
                    // value covers every config in list order.
                    checksum = (UInt32) CRC32.Calculate(array, 0, array.Length, checksum);
                    File.WriteAllBytes(path, array);
                }
            }
            catch (Exception ex) {
                errorMessage = ex.Message;
                return false;
            }
            FunctionBlockConfigIndex functionBlockConfigIndex = new FunctionBlockConfigIndex();
            // checked throws OverflowException above 65535 entries. Because this is outside the
            // try, that exception propagates to the caller. An empty list still saves an index
            // with count 0 and checksum 0.
            functionBlockConfigIndex.ConfigEntries = checked((UInt16) this.entries.Count);
            functionBlockConfigIndex.ConfigChecksum = checksum;
            // The index save overwrites errorMessage with its own result.
            if (functionBlockConfigIndex.Save(outputFolderName,
                    out errorMessage))
                retVal = true;
            else
                retVal = false;
            return retVal;
        }
    }
}
