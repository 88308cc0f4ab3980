/*
 * Writes a ChannelGroup struct holding the group's name, followed by one GROUP_CHANNELS entry per
 * member channel id, in list order.
 */
namespace RaceCon.FileWriter
{
    using System.Collections.Generic;
    using System.Linq;
    using RaceCon.Model;

    internal sealed class DcpChannelGroupBlock : DcpDataBlock
    {
        private readonly BoxElement Group;
        private readonly List<DcpNumber> ChannelIds;

        internal DcpChannelGroupBlock(BoxElement group, List<DcpChannel> channels)
        {
            this.Group = group;
            // Only the ids are copied, into a new list, so channels added to the caller's list
            // later are not written.
            this.ChannelIds = channels.Select(x => x.Id).ToList();
        }

        internal override void Write(DcpBinaryWriter writer)
        {
            writer.WriteStartElement(DcpStructType.ChannelGroup, DcpDataType.Struct);
            writer.WriteString(this.Group.Name, (ushort)DcpChannelGroupId.GROUP_NAME);
            foreach (var x in this.ChannelIds)
            {
                writer.WriteNumber(x, (ushort)DcpChannelGroupId.GROUP_CHANNELS);
            }

            writer.WriteEndElement();
        }
    }
}
