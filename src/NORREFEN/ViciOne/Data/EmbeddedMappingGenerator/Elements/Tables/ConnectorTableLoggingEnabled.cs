/*
 * Builds a binary table of logging-enabled connector entries and writes it to disk. Callers fill
 * the list exposed by Entries. GetBytes sorts that list and packs each entry into a fixed-size
 * record. Save writes those bytes to LOGCTAB.DAT, returns their CRC32 checksum, and can also write
 * a CSV copy of the entries to a debug folder. Write failures come back as a false result and an
 * error message.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection.Emit;
using System.Security.Permissions;

using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.Common.Security.Cryptography;

using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Comparer;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;

#endregion

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables
{
    public class ConnectorTableLoggingEnabled
    {
        private const String TableName = "LOGCTAB";

        private List<ConnectorTableLoggingEnabledEntry> entries = new
            List<ConnectorTableLoggingEnabledEntry>();

        /// <summary>
        /// Returns the live list, so callers add entries to it directly, and the in-place sort in
        /// GetBytes changes the order later readers see.
        /// </summary>
        public List<ConnectorTableLoggingEnabledEntry> Entries
        {
            get { return entries; }
        }

        #region Functions

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public Byte[] GetBytes()
        {
            if(entries.Count > 0)
            {
                Byte[] result;
                // Sorting first makes the output order depend on the comparer, not on the order
                // entries were added.
                entries.Sort(new ConnectorTableLoggingEnabledEntryComparer());

                var bufferIndex = 0;
                // Records sit back to back: if Size were 8, three entries would give a 24-byte
                // buffer with records at offsets 0, 8 and 16.
                result = new Byte[entries.Count * ConnectorTableLoggingEnabledEntry.Size];
                foreach(var connectorTableLoggingEnabledEntry in entries)
                {
                    // Each ToBytes result must hold at least Size bytes, or BlockCopy throws.
                    Buffer.BlockCopy(connectorTableLoggingEnabledEntry.ToBytes(false, PackingSize.Size4), 0, result, bufferIndex,
                        ConnectorTableLoggingEnabledEntry.Size);
                    bufferIndex += ConnectorTableLoggingEnabledEntry.Size;
                }

                return result;
            }

            // An empty table still yields a zero-length array, so Save writes an empty file and
            // checksums zero bytes.
            return new Byte[0];
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public Boolean Save(String outputFolderName, out String errorMessage, out UInt32 checksum)
        {
            return Save(outputFolderName, null, out errorMessage, out checksum);
        }

        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        public Boolean Save(String outputFolderName, String debugOutputFolderName, out String errorMessage, out UInt32 checksum)
        {
            Boolean debugging;
            String resultFilename, debuggingFilename;
            Byte[] bytes;
            Boolean result;

            // A null or empty debug folder turns off CSV output, as the shorter Save overload does
            // by passing null.
            debugging = ! String.IsNullOrEmpty(debugOutputFolderName);            

            errorMessage = null;

            bytes = GetBytes();

            resultFilename = Path.Combine(outputFolderName, "LOGCTAB.DAT");
            debuggingFilename = debugging ? Path.Combine(debugOutputFolderName, "LOGCTAB.csv") : null;

            // The checksum is computed before writing, so it is set even when the write then
            // fails.
            checksum = (UInt32)CRC32.Calculate(bytes, 0, bytes.Length);

            try
            {
                File.WriteAllBytes(resultFilename, bytes);

                if(debugging)
                {
                    // Only the debug folder is created; a missing output folder makes
                    // WriteAllBytes throw, and Save returns false.
                    if( ! Directory.Exists(debugOutputFolderName))
                        Directory.CreateDirectory(debugOutputFolderName);

                    File.WriteAllText(debuggingFilename, GetCsv());
                }

                result = true;
            } catch(Exception e)
            {
                result = false;
                errorMessage = e.Message;
            }

            return result;
        }

        public String GetCsv()
        {
            // The header line comes first, then one line per entry in the list's current order,
            // which is sorted only if GetBytes has already run.
            var result = String.Empty;

            result += ConnectorTableLoggingEnabledEntry.CsvHeader + Environment.NewLine;

            foreach(var agentLogEntry in entries)
                result += agentLogEntry.GetCsv() + Environment.NewLine;

            return result;
        }

        #endregion
    }
}
