/*
 * Serializes an ordered list of call-table entries into one flat binary image and writes it as
 * CMMND.DAT, with a CRC32 of the image. It can also write a CSV of the same entries. Callers fill
 * Entries and then call Save, which builds the image with GetBytes and the CSV with GetCsv.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

using NORREFEN.Common.Security.Cryptography;
using NORREFEN.Common.Runtime.InteropServices;

using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Container;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables {
    public class CallTable {
        const string DataIdentifier = "CALLTAB";

        /// <summary>
        /// List order is the record order in both the binary image and the CSV.
        /// </summary>
        List<CallTableEntryContainer> entries = new List<CallTableEntryContainer>();

        #region properties
        public List<CallTableEntryContainer> Entries {
            get { return entries; }
        }
        #endregion

        #region ctor
        public CallTable() { }
        #endregion

        #region svc
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public byte[] GetBytes() {
            byte[] buffer = default(byte[]);

            // Each entry takes exactly CallTableEntry.Size bytes, so there is no header or gap
            // between records; three entries of 16 bytes give a 48-byte image, and an empty list
            // gives an empty one.
            buffer = new byte[entries.Count * CallTableEntry.Size];
            int index = 0;

            foreach(var item in entries) {
                // Each entry is serialized with 4-byte packing, and only the first
                // CallTableEntry.Size bytes are copied, at offsets 0, Size, 2*Size and so on.
                Buffer.BlockCopy(MarshalExtensions.ToBytes<CallTableEntry>(item.Entry, false, System.Reflection.Emit.PackingSize.Size4), 0, buffer, index, CallTableEntry.Size);
                index += CallTableEntry.Size;
            }

            return buffer;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(string outputFolderName, out string errorMessage, out UInt32 checksum) {
            // A null debug folder turns off the CSV output.
            return Save(outputFolderName, null, out errorMessage, out checksum);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(string outputFolderName, string debugOutputFolderName, out string errorMessage, out UInt32 checksum) {
            bool debugOutputEnabled = !string.IsNullOrEmpty(debugOutputFolderName);
            byte[] data = GetBytes();
            string outFilename = System.IO.Path.Combine(outputFolderName, "CMMND.DAT");
            string debugOutFilename = debugOutputEnabled ? System.IO.Path.Combine(debugOutputFolderName, "CMMND.csv") : null;

            errorMessage = null;
            // The checksum is set before any write, so it is filled in even when Save returns
            // false.
            checksum = (UInt32)CRC32.Calculate(data, 0, data.Length);

            try {
                System.IO.File.WriteAllBytes(outFilename, data);

                if(debugOutputEnabled) {
                    // Only the debug folder is created here; a missing output folder makes
                    // WriteAllBytes throw, and Save returns false with that message.
                    if(!System.IO.Directory.Exists(debugOutputFolderName)) {
                        System.IO.Directory.CreateDirectory(debugOutputFolderName);
                    }

                    System.IO.File.WriteAllText(debugOutFilename, this.GetCsv());
                }
            }
            catch(Exception ex) {
                errorMessage = ex.Message;
                return false;
            }

            return true;
        }

        public string GetCsv() {
            string result = string.Empty;

            // The header line is always written, so an empty table yields a CSV with just that
            // line.
            result += CallTableEntry.CsvHeader + Environment.NewLine;

            foreach(var item in entries) {
                result += item.Entry.GetCsv() + Environment.NewLine;
            }

            return result;
        }
        #endregion svc
    }
}
