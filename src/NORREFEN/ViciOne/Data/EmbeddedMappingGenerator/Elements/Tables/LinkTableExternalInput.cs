/*
 * Packs a list of external-input link entries into a binary table, and can also render it as CSV.
 * GetBytes sorts the entries in place with LinkTableExternalInputEntryComparer. It then places the
 * fixed-size byte form of each entry one after another in a single array. Save writes that array
 * to a .bin file and returns a CRC32 of it. When a debug folder is given, it also writes the CSV
 * from GetCsv, which sees the order that GetBytes just applied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Emit;
using System.Security.Permissions;
using NORREFEN.Common;
using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.Common.Security.Cryptography;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Comparer;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables
{
    public class LinkTableExternalInput
    {
        #region Fields

        /// <summary>
        /// Callers fill this list through Entries; GetBytes reorders it in place, so the order seen
        /// later differs from the order the entries were added in.
        /// </summary>
        private List<LinkTableExternalInputEntry> entries = new List<LinkTableExternalInputEntry>();
        private const String keyPrefix = "EXILTAB";

        #endregion

        #region Properties

        public List<LinkTableExternalInputEntry> Entries => entries;

        #endregion

        #region Methods

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Byte[] GetBytes()
        {
            Byte[] returnValue;
            // The sort must come before packing, so the binary layout follows the comparer order
            // rather than the order the entries were added in.
            Entries.Sort(new LinkTableExternalInputEntryComparer());
            {
                // Each entry takes exactly Size bytes, so with Size 16 three entries give a
                // 48-byte array; an empty list gives a zero-length array.
                returnValue = new Byte[Entries.Count * LinkTableExternalInputEntry.Size];
                Int32 offset = 0;
                foreach (LinkTableExternalInputEntry entry in Entries)
                {
                    // Only the first Size bytes of each entry's ToBytes result are copied, at
                    // offsets 0, Size, 2×Size and so on.
                    Buffer.BlockCopy(entry.ToBytes(false, PackingSize.Size4), 0, returnValue, offset, LinkTableExternalInputEntry.Size);
                    offset += LinkTableExternalInputEntry.Size;
                }
            }
            return returnValue;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Boolean Save(String outputFolderName, out String errorMessage, out UInt32 checksum)
        {
            // An empty debug folder sets debugMode to false in the overload below, so only the
            // .bin file is written.
            Boolean returnValue = Save(outputFolderName, String.Empty, out errorMessage, out checksum);
            return returnValue;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Boolean Save(String outputFolderName, String debugOutputFolderName, out String errorMessage, out UInt32 checksum)
        {
            Boolean returnValue;
            Boolean debugMode = !String.IsNullOrEmpty(debugOutputFolderName);
            Byte[] buffer = GetBytes();
            // nameof(buffer) is the literal "buffer", so the file is always named
            // EXILTABbuffer.bin; the output folder is not created here.
            String filename = Path.Combine(outputFolderName, $"{keyPrefix}{nameof(buffer)}.bin");
            String debugFilename = null;
            errorMessage = null;
            // The checksum is computed before writing, so it is set even when the method returns
            // false.
            checksum = (UInt32)CRC32.Calculate(buffer, 0, buffer.Length);
            try
            {
                File.WriteAllBytes(filename, buffer);
                if (debugMode)
                {
                    // nameof(Entries) yields "Entries", giving EXILTABEntries.csv; the debug
                    // folder is created if absent, unlike the output folder.
                    debugFilename = Path.Combine(debugOutputFolderName, $"{keyPrefix}{nameof(Entries)}.csv");
                    if (!Directory.Exists(debugOutputFolderName)) Directory.CreateDirectory(debugOutputFolderName);
                    File.WriteAllText(debugFilename, GetCsv());
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; a failure after the .bin write can leave
                // that file written while false is returned.
                errorMessage = ex.Message;
                returnValue = false;
            }
            return returnValue;
        }

        public String GetCsv()
        {
            String returnValue = String.Empty;
            // The header comes first, then one line per entry, each ending with
            // Environment.NewLine.
            returnValue += $@"{LinkTableExternalInputEntry.HEADER}{Environment.NewLine}";
            foreach (LinkTableExternalInputEntry entry in Entries)
            {
                returnValue += $@"{entry.GetCsv()}{Environment.NewLine}";
            }
            return returnValue;
        }

        #endregion
    }
}
