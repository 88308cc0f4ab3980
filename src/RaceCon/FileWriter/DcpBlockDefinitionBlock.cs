/*
 * Writes one block definition from a BlockInfoConverter as a DcpBlockDefinition struct through a
 * DcpBinaryWriter. Before they are written, raster enum values are turned into numeric codes by
 * MapRaster. The constructor only stores the converter, so the values it holds when Write runs are
 * the ones emitted.
 */
namespace RaceCon.FileWriter
{
    using static RaceCon.Common.DLPToXML.ConfigBase;

    internal sealed class DcpBlockDefinitionBlock : DcpDataBlock
    {
        /// <summary>
        /// Source of every written value; it is read only inside Write.
        /// </summary>
        private readonly BlockInfoConverter BlockInfo;

        /// <summary>
        /// Maps a raster enum value to its numeric code. T0 gives 0, T1 to T9 give 15 to 23, and
        /// the Ts members give 1 to 14 in the order listed, so each code from 0 to 23 is used
        /// exactly once. For example, Ts260 gives 4 and T3 gives 17.
        /// </summary>
        private static byte MapRaster(PLRasters raster)
        {
            switch (raster)
            {
                case PLRasters.T0:
                    return 0;
                case PLRasters.T1:
                    return 15;
                case PLRasters.T2:
                    return 16;
                case PLRasters.T3:
                    return 17;
                case PLRasters.T4:
                    return 18;
                case PLRasters.T5:
                    return 19;
                case PLRasters.T6:
                    return 20;
                case PLRasters.T7:
                    return 21;
                case PLRasters.T8:
                    return 22;
                case PLRasters.T9:
                    return 23;
                case PLRasters.Ts257:
                    return 1;
                case PLRasters.Ts258:
                    return 2;
                case PLRasters.Ts259:
                    return 3;
                case PLRasters.Ts260:
                    return 4;
                case PLRasters.Ts261:
                    return 5;
                case PLRasters.Ts262:
                    return 6;
                case PLRasters.Ts263:
                    return 7;
                case PLRasters.Ts264:
                    return 8;
                case PLRasters.Ts265:
                    return 9;
                case PLRasters.Ts266:
                    return 10;
                case PLRasters.Ts768:
                    return 11;
                case PLRasters.Ts1024:
                    return 12;
                case PLRasters.Ts1025:
                    return 13;
                case PLRasters.Ts1280:
                    return 14;
                // Any other value, such as one cast from an integer, throws instead of getting a
                // default code.
                default:
                    throw new System.ArgumentException("raster");
            }
        }

        internal DcpBlockDefinitionBlock(BlockInfoConverter blockInfo)
        {
            this.BlockInfo = blockInfo;
        }

        internal override void Write(DcpBinaryWriter writer)
        {
            writer.WriteStartElement(DcpStructType.DcpBlockDefinition, DcpDataType.Struct);
            // Fields are tagged 0 to 5 by position. Raster and RasterCond both go through
            // MapRaster, so an unmapped value throws after WriteStartElement and before
            // WriteEndElement.
            writer.WriteNumber(new DcpNumber(this.BlockInfo.BlockId, false), (ushort)0);
            writer.WriteString(this.BlockInfo.MeasRateDesc, (ushort)1);
            writer.WriteNumber(new DcpNumber(DcpBlockDefinitionBlock.MapRaster(this.BlockInfo.Raster), false), (ushort)2);
            writer.WriteNumber(new DcpNumber(this.BlockInfo.FalseDivisor, false), (ushort)3);
            writer.WriteNumber(new DcpNumber(DcpBlockDefinitionBlock.MapRaster(this.BlockInfo.RasterCond), false), (ushort)4);
            writer.WriteNumber(new DcpNumber(this.BlockInfo.TrueDivisor, false), (ushort)5);
            writer.WriteEndElement();
        }
    }
}
