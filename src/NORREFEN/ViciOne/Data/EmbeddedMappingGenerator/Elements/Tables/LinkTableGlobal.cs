/*
 * Keeps one flat list of entry containers, each tagged with the table type it belongs to, and
 * gives three views of that list: a packed byte image, a CSV text, and a split into six typed
 * tables. DistributeEntries turns each container into a new entry of its target table type and
 * appends it to that table. ContainsVariable and FindContainer search the list by variable.
 * Callers fill the list through Entries before calling the other methods, and each method reads it
 * in list order.
 */
using System;
using System.Collections.Generic;

using SD = System.Data;
using SDW = System.Drawing;
using SR = System.Reflection;
using SRE = System.Reflection.Emit;
using WF = System.Windows.Forms;

using System.Security.Permissions;

using NORREFEN.Common.Runtime.InteropServices;
using NORREFEN.ViciOne.Data.Elements;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Container;
using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;

namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables
{
    public class LinkTableGlobal
    {
        private List<LinkTableGlobalEntryContainer> entries = new List<LinkTableGlobalEntryContainer>();
        /// <summary>
        /// Entries hands out this same list, so what callers add changes what GetBytes, GetCsv and
        /// DistributeEntries see.
        /// </summary>
        public List<LinkTableGlobalEntryContainer> Entries { get { return entries; } }

        /// <summary>
        /// Any code that links to GetBytes must hold unmanaged-code permission. The check runs
        /// once, when the caller is compiled, not on every call.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public byte[] GetBytes()
        {
            int offset;
            // Every entry takes the same fixed Size, so the buffer holds exactly Count times Size
            // bytes. An empty list gives an empty array.
            byte[] bytes = new byte[entries.Count * LinkTableGlobalEntry.Size];
            offset = 0;
            foreach (LinkTableGlobalEntryContainer entry in entries)
            {
                // Each entry is serialized with 4-byte packing, and only its first Size bytes are
                // copied. A shorter result from ToBytes makes BlockCopy throw.
                Buffer.BlockCopy(entry.ToBytes(false, SRE.PackingSize.Size4), 0, bytes, offset, LinkTableGlobalEntry.Size);
                // Entry i starts at byte i times Size, so the third entry begins at 2 times Size.
                offset += LinkTableGlobalEntry.Size;
            }
            return bytes;
        }

        public void DistributeEntries(LinkTableInternalInput tableInternalInput, LinkTableExternalInput tableExternalInput,
                                      LinkTableExternalInputVisu tableExternalInputVisu, LinkTableExternalOutput tableExternalOutput,
                                      LinkTableExternalOutputVisu tableExternalOutputVisu, ConnectorTableLoggingEnabled tableLogginEnabled)
        {
            // All six tables are checked before any entry is moved, so a null argument leaves
            // every table unchanged.
            if (tableInternalInput == null || tableExternalInput == null || tableExternalInputVisu == null ||
                tableExternalOutput == null || tableExternalOutputVisu == null || tableLogginEnabled == null)
                throw new ArgumentNullException();

            LinkTableInternalInputEntry tableInternalInputEntry;
            LinkTableExternalInputEntry tableExternalInputEntry;
            LinkTableExternalInputVisuEntry tableExternalInputVisuEntry;
            LinkTableExternalOutputEntry tableExternalOutputEntry;
            LinkTableExternalOutputVisuEntry tableExternalOutputVisuEntry;
            ConnectorTableLoggingEnabledEntry tableLoggingEntry;

            bool targetTableInternalInput, targetTableExternalInput, targetTableExternalInputVisu, targetTableExternalOutput, targetTableExternalOutputVisu, targetTableLoggingEnabled;

            // Containers are matched by exact Type equality. A container whose target type is none
            // of the six adds nothing anywhere.
            foreach (LinkTableGlobalEntryContainer entryContainer in entries)
            {
                // The six types are distinct, so at most one flag is true and the order of the
                // checks below does not change the result.
                targetTableInternalInput = entryContainer.TargetLinkTableType == typeof(LinkTableInternalInput);
                targetTableExternalInput = entryContainer.TargetLinkTableType == typeof(LinkTableExternalInput);
                targetTableLoggingEnabled = entryContainer.TargetLinkTableType == typeof(ConnectorTableLoggingEnabled);
                targetTableExternalInputVisu = entryContainer.TargetLinkTableType == typeof(LinkTableExternalInputVisu);
                targetTableExternalOutput = entryContainer.TargetLinkTableType == typeof(LinkTableExternalOutput);
                targetTableExternalOutputVisu = entryContainer.TargetLinkTableType == typeof(LinkTableExternalOutputVisu);

                if (targetTableInternalInput)
                {
                    tableInternalInputEntry = new LinkTableInternalInputEntry();
                    // Fields are copied into a new entry, so the target table gets its own object
                    // rather than the container's entry.
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableInternalInputEntry);
                    tableInternalInput.Entries.Add(tableInternalInputEntry);
                    continue;
                }
                if (targetTableExternalInput)
                {
                    tableExternalInputEntry = new LinkTableExternalInputEntry();
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableExternalInputEntry);
                    tableExternalInput.Entries.Add(tableExternalInputEntry);
                    continue;
                }

                if (targetTableExternalInputVisu)
                {
                    tableExternalInputVisuEntry = new LinkTableExternalInputVisuEntry();
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableExternalInputVisuEntry);
                    tableExternalInputVisu.Entries.Add(tableExternalInputVisuEntry);
                    continue;
                }

                if (targetTableExternalOutput)
                {
                    tableExternalOutputEntry = new LinkTableExternalOutputEntry();
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableExternalOutputEntry);
                    tableExternalOutput.Entries.Add(tableExternalOutputEntry);
                    continue;
                }

                if (targetTableExternalOutputVisu)
                {
                    tableExternalOutputVisuEntry = new LinkTableExternalOutputVisuEntry();
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableExternalOutputVisuEntry);
                    tableExternalOutputVisu.Entries.Add(tableExternalOutputVisuEntry);
                    continue;
                }

                if (targetTableLoggingEnabled)
                {
                    tableLoggingEntry = new ConnectorTableLoggingEnabledEntry();
                    entryContainer.Entry.CopyAllPossibleFieldsTo(tableLoggingEntry);
                    tableLogginEnabled.Entries.Add(tableLoggingEntry);
                    continue;
                }
            }
        }

        /// <summary>
        /// Returns true only when one container has both the given target type and the same
        /// variable by ==. The same variable filed under another table type gives false.
        /// </summary>
        public bool ContainsVariable(ViciOneVariable variable, Type targetLinkTableType)
        {
            LinkTableGlobalEntryContainer entryContainer;
            foreach (LinkTableGlobalEntryContainer entry in entries)
                if (entry.TargetLinkTableType == targetLinkTableType)
                {
                    entryContainer = entry;
                    if (entryContainer.Variable == variable)
                        return true;
                }

            return false;
        }

        /// <summary>
        /// Ignores the target type and returns the first match in list order. If a variable appears
        /// under several types, later containers are never returned. Returns null when there is no
        /// match.
        /// </summary>
        public LinkTableGlobalEntryContainer FindContainer(ViciOneVariable variable)
        {
            foreach (LinkTableGlobalEntryContainer entry in entries)
                if (entry.Variable == variable)
                    return entry;

            return null;
        }

        /// <summary>
        /// Builds a header row from ContainerColumns, then one line per entry, each ending in
        /// Environment.NewLine. An empty list yields only the header line.
        /// </summary>
        public string GetCsv()
        {
            string csv;
            csv = string.Empty;

            csv = csv + LinkTableGlobalEntry.ContainerColumns + Environment.NewLine;

            foreach (LinkTableGlobalEntryContainer entry in entries)
                csv = csv + entry.Entry.GetCsv() + Environment.NewLine;

            return csv;
        }
    }
}
