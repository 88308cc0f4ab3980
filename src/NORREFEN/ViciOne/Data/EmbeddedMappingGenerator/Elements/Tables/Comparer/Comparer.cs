/*
 * Sort orders for link-table entries. Internal input entries sort by destination block id, then by
 * image offset within that block. External output and visu entries sort by source global connector
 * id alone. Each comparer reads properties of both arguments, so a null entry throws
 * NullReferenceException. Entries with equal keys compare as 0, and List.Sort may leave them in
 * any order.
 */
namespace NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Comparer
{
    using NORREFEN.ViciOne.Data.EmbeddedMappingGenerator.Elements.Tables.Entries;
    using System.Collections;
    using System.Collections.Generic;

    public class LinkTableInternalInputEntryComparer : IComparer<LinkTableInternalInputEntry>
    {
        public int Compare(LinkTableInternalInputEntry x, LinkTableInternalInputEntry y)
        {
            int result;
            Comparer<ushort> blockIdComparer = Comparer<ushort>.Default;
            ushort destinationLocalFunctionBlockId = x.DestinationLocalFunctionBlockId;
            // Example: block 2 at offset 0x40 against block 2 at offset 0x10 ties on block. The
            // offset comparison then returns a positive value, so the second entry sorts first.
            int blockIdComparison = blockIdComparer.Compare(destinationLocalFunctionBlockId, y.DestinationLocalFunctionBlockId);
            if (blockIdComparison != 0)
            {
                result = blockIdComparison;
            }
            else
            {
                Comparer<uint> comparer = Comparer<uint>.Default;
                uint destinationLocalFullFunctionBlockImageOffset = x.DestinationLocalFullFunctionBlockImageOffset;
                result = comparer.Compare(destinationLocalFullFunctionBlockImageOffset, y.DestinationLocalFullFunctionBlockImageOffset);
            }
            return result;
        }
    }

    public class LinkTableExternalOutputEntryComparer : IComparer<LinkTableExternalOutputEntry>
    {
        public int Compare(LinkTableExternalOutputEntry x, LinkTableExternalOutputEntry y)
        {
            Comparer<uint> comparer = Comparer<uint>.Default;
            uint sourceGlobalConnectorId = x.SourceGlobalConnectorId;
            // Entries sharing a connector id compare equal, and their relative order is up to the
            // sort.
            return comparer.Compare(sourceGlobalConnectorId, y.SourceGlobalConnectorId);
        }
    }

    public class LinkTableExternalOutputVisuEntryComparer : IComparer<LinkTableExternalOutputVisuEntry>
    {
        public int Compare(LinkTableExternalOutputVisuEntry x, LinkTableExternalOutputVisuEntry y)
        {
            Comparer<uint> comparer = Comparer<uint>.Default;
            uint sourceGlobalConnectorId = x.SourceGlobalConnectorId;
            return comparer.Compare(sourceGlobalConnectorId, y.SourceGlobalConnectorId);
        }
    }
}
