/*
 * Builds a binary link table for the external output visualization from a list of entries, with an
 * optional CSV debug copy. Save calls GetBytes, which sorts the shared entries list in place with
 * LinkTableExternalOutputVisuEntryComparer. GetBytes then lays each entry end to end at a fixed
 * stride of LinkTableExternalOutputVisuEntry.Size bytes. Save computes a CRC32 over those bytes
 * and writes the files, reporting I/O failures through errorMessage and a false result.
 */
namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables {
    using System;
    using System.Collections.Generic;
    using System.Reflection.Emit;
    using System.Security.Permissions;
    using Tables.Entries;
    using System.Text;
    using Common.Runtime.InteropServices;
    using System.IO;
    using Tables.Comparer;

    /// <summary>
    /// Link table for the external output visualization, saved as binary and as csv.
    /// </summary>
    public class LinkTableExternalOutputVisu {
        private List<LinkTableExternalOutputVisuEntry> entries = new List<LinkTableExternalOutputVisuEntry>();
        private const string _szData_Magic = "EXOVLTAB";

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(string outputFolderName, out string errorMessage, out uint checksum) {
            // Passing null as the debug folder turns off the CSV file, so only the binary file is
            // written.
            return this.Save(outputFolderName, null, out errorMessage, out checksum);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public bool Save(string outputFolderName, string debugOutputFolderName, out string errorMessage, out uint checksum) {

            bool m_bDebugSaveExtraFiles = !string.IsNullOrEmpty(debugOutputFolderName);

            // Serialization runs before the try block, so an OverflowException from the checked
            // size arithmetic leaves Save as an exception rather than becoming errorMessage.
            // Because GetBytes sorts the entries first, the CSV written later lists them in the
            // same order as the binary.
            var data = this.GetBytes();

            string filenameBin = Path.Combine(outputFolderName, Data.OFileNames.LinkTableExternalOutputVisuBin);
            string filenameDebugCsv = null;

            if (m_bDebugSaveExtraFiles) {
                filenameDebugCsv = Path.Combine(debugOutputFolderName, Data.OFileNames.LinkTableExternalOutputVisuCsv);
            }

            errorMessage = null;

            /* calculate checksum */
            checksum = (uint)Common.Security.Cryptography.CRC32.Calculate(data, 0, data.Length);
            // The checksum is set before any file is written, so the caller still receives it when
            // a write fails and false is returned.
            try {
                if (m_bDebugSaveExtraFiles) {
                    if (!Directory.Exists(debugOutputFolderName)) {
                        // Only the debug folder is created here; if the output folder does not
                        // exist, WriteAllBytes throws and Save returns false.
                        Directory.CreateDirectory(debugOutputFolderName);
                    }
                    File.WriteAllText(filenameDebugCsv, this.GetCsv());
                }
                File.WriteAllBytes(filenameBin, data);
            } catch (Exception ex) {
                errorMessage = ex.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The rows follow the current list order, which matches the binary only after GetBytes has
        /// sorted the list.
        /// </summary>
        public string GetCsv() {
            string csv = string.Empty;
            /* The header line for csv export */
            csv += LinkTableExternalOutputVisuEntry.gf + Environment.NewLine;
            foreach (var entry in entries) {
                csv += entry.GetCsv() + Environment.NewLine;
            }
            return csv;
        }

        /// <summary>
        /// Callers fill the table through this live list, and GetBytes later reorders that same
        /// list in place.
        /// </summary>
        public List<LinkTableExternalOutputVisuEntry> Entries {
            get { return this.entries; }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public byte[] GetBytes() {

            //------------------------------------------------		
            // Sort entries
            //------------------------------------------------																		

            entries.Sort(new Comparer.LinkTableExternalOutputVisuEntryComparer());

            //------------------------------------------------		
            // Serialize content
            //------------------------------------------------																		

            int arrayIndexNext = 0;
            // For example, if Size were 16, three entries would give a 48-byte array, and an empty
            // list gives an empty array.
            byte[] pDataTableLinkTable = new byte[checked(entries.Count * LinkTableExternalOutputVisuEntry.Size)];

            foreach (LinkTableExternalOutputVisuEntry instSortedEntry in entries) {
                byte[] arraySortedEntry = MarshalExtensions.ToBytes(instSortedEntry, false, PackingSize.Size4);
                System.Buffer.BlockCopy(arraySortedEntry, 0, pDataTableLinkTable, arrayIndexNext, LinkTableExternalOutputVisuEntry.Size);
                // Advancing by the fixed Size means entry n always starts at byte n times Size.
                arrayIndexNext = checked(arrayIndexNext + LinkTableExternalOutputVisuEntry.Size);
            }

            return pDataTableLinkTable;
        }
    }
}
