/*
 * Builds the binary form of the external-input visualisation link table and saves it, with an
 * optional CSV dump. GetBytes sorts the entries in place with
 * LinkTableExternalInputVisuEntryComparer. It then packs the fixed-size bytes of each entry end to
 * end. Save writes the result to a .bin file and reports a CRC32 of the packed bytes. If a debug
 * folder is given, it also writes GetCsv output, which follows the sorted order.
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
    public class LinkTableExternalInputVisu
    {
        #region Fields

        /// <summary>
        /// Callers add entries through Entries; GetBytes sorts this same list in place, so its
        /// order changes after packing.
        /// </summary>
        private List<LinkTableExternalInputVisuEntry> entries = new List<LinkTableExternalInputVisuEntry>();
        private const String keyPrefix = "EXIVLTAB";

        #endregion

        #region Properties

        public List<LinkTableExternalInputVisuEntry> Entries => entries;

        #endregion

        #region Methods

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Byte[] GetBytes()
        {
            Byte[] returnValue;
            // Sorting first makes the packed order depend only on the comparer, not on the order
            // the entries were added in.
            Entries.Sort(new LinkTableExternalInputVisuEntryComparer());
            {
                // The buffer is Count × Size bytes, so with Size 12 four entries give 48 bytes; no
                // entries give an empty array.
                returnValue = new Byte[Entries.Count * LinkTableExternalInputVisuEntry.Size];
                Int32 offset = 0;
                foreach (LinkTableExternalInputVisuEntry entry in Entries)
                {
                    // Each entry contributes exactly Size bytes from ToBytes, written at the
                    // running offset so the records sit back to back.
                    Buffer.BlockCopy(entry.ToBytes(false, PackingSize.Size4), 0, returnValue, offset, LinkTableExternalInputVisuEntry.Size);
                    offset += LinkTableExternalInputVisuEntry.Size;
                }
            }
            return returnValue;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Boolean Save(String outputFolderName, out String errorMessage, out UInt32 checksum)
        {
            // Passing String.Empty turns off debug mode in the overload below, so no CSV is
            // produced.
            Boolean returnValue = Save(outputFolderName, String.Empty, out errorMessage, out checksum);
            return returnValue;
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public Boolean Save(String outputFolderName, String debugOutputFolderName, out String errorMessage, out UInt32 checksum)
        {
            Boolean returnValue;
            Boolean debugMode = !String.IsNullOrEmpty(debugOutputFolderName);
            Byte[] buffer = GetBytes();
            // nameof(buffer) evaluates to "buffer", so the file is always EXIVLTABbuffer.bin;
            // outputFolderName must already exist.
            String filename = Path.Combine(outputFolderName, $"{keyPrefix}{nameof(buffer)}.bin");
            String debugFilename = null;
            errorMessage = null;
            // The checksum covers the packed bytes and is set before the try block, so it is
            // returned even when a write fails.
            checksum = (UInt32)CRC32.Calculate(buffer, 0, buffer.Length);
            try
            {
                File.WriteAllBytes(filename, buffer);
                if (debugMode)
                {
                    // nameof(Entries) evaluates to "Entries", giving EXIVLTABEntries.csv; the
                    // debug folder is created if missing.
                    debugFilename = Path.Combine(debugOutputFolderName, $"{keyPrefix}{nameof(Entries)}.csv");
                    if (!Directory.Exists(debugOutputFolderName)) Directory.CreateDirectory(debugOutputFolderName);
                    File.WriteAllText(debugFilename, GetCsv());
                }
                returnValue = true;
            }
            catch (Exception ex)
            {
                // Any write failure is reduced to its message, and false is returned instead of
                // rethrowing.
                errorMessage = ex.Message;
                returnValue = false;
            }
            return returnValue;
        }

        public String GetCsv()
        {
            String returnValue = String.Empty;
            // One header line is followed by one CSV line per entry, in the list's current order.
            returnValue += $@"{LinkTableExternalInputVisuEntry.HEADER}{Environment.NewLine}";
            foreach (LinkTableExternalInputVisuEntry entry in Entries)
            {
                returnValue += $@"{entry.GetCsv()}{Environment.NewLine}";
            }
            return returnValue;
        }

        #endregion
    }
}
