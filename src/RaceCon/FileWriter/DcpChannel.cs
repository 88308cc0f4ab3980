/*
 * Holds all attributes of one channel definition and writes them as a ChannelDefinition struct,
 * with each value tagged by its DcpChannelId. The constructor only stores its arguments. Write
 * then emits them in a fixed order, leaves out the quantisation gain when it is exactly 1, and
 * repeats the array-size tag once per dimension. Id is readable from outside so that group blocks
 * can refer to the channel.
 */
namespace RaceCon.FileWriter
{
    using RaceCon.Common;
    using RaceCon.FileWriter.DcpHelper;

    internal sealed class DcpChannel : DcpDataBlock
    {
        private readonly string Name;
        private readonly string Unit;
        private readonly string Description;
        private readonly DcpNumberFormatType Format;
        private readonly DcpNumber QuantisationOffset;
        private readonly DcpNumber QuantisationGain;
        private readonly DcpQuantisationFormatType QuantisationFormat;
        private readonly DcpNumber ViewMin;
        private readonly DcpNumber ViewMax;
        private readonly DcpNumber PidBlockNr;
        private readonly DcpNumber Offset;
        private readonly DcpNumber Bitmask;
        private readonly string DataSource;
        private readonly DcpNumber CompuMethodBlockId;
        private readonly DcpNumber VTabBlockId;
        private readonly DcpFileWriterV3.DcpHelper.DarabDataType DataType;
        private readonly DcpNumber BitCount;
        /// <summary>
        /// Internal, unlike the other fields, because DcpChannelGroupBlock reads it to build its
        /// list of member channels.
        /// </summary>
        internal readonly DcpNumber Id;
        private readonly DcpNumber ArrayElementSize;
        /// <summary>
        /// One entry per array dimension. The array is kept by reference, so any changes the caller
        /// makes to it before Write show up in the output.
        /// </summary>
        private readonly DcpNumber[] ArraySize;

        /// <summary>
        /// Stores each argument exactly as given, with no checks or conversions.
        /// </summary>
        internal DcpChannel(DcpNumber id, string channelName, string channelUnit, string channelDescription, DcpNumberFormatType format, DcpNumber quantisationOffset, DcpNumber quantisationGain, DcpQuantisationFormatType quantisationFormat, DcpNumber viewMin, DcpNumber viewMax, DcpNumber bitMask, DcpNumber pidBlockNr, DcpNumber offset, string dataSource, DcpNumber compuMethodId, DcpNumber vTabId, DcpFileWriterV3.DcpHelper.DarabDataType dataType, DcpNumber bitCount, DcpNumber arrayElementSize, DcpNumber[] arraySize)
        {
            this.Id = id;
            this.Name = channelName;
            this.Unit = channelUnit;
            this.Description = channelDescription;
            this.Format = format;
            this.QuantisationOffset = quantisationOffset;
            this.QuantisationGain = quantisationGain;
            this.QuantisationFormat = quantisationFormat;
            this.ViewMin = viewMin;
            this.ViewMax = viewMax;
            this.PidBlockNr = pidBlockNr;
            this.Offset = offset;
            this.Bitmask = bitMask;
            this.DataSource = dataSource;
            this.CompuMethodBlockId = compuMethodId;
            this.VTabBlockId = vTabId;
            this.DataType = dataType;
            this.BitCount = bitCount;
            this.ArrayElementSize = arrayElementSize;
            this.ArraySize = arraySize;
        }

        internal override void Write(DcpBinaryWriter writer)
        {
            writer.WriteStartElement(DcpStructType.ChannelDefinition, DcpDataType.Struct);
            writer.WriteNumber(this.Id, (ushort)DcpChannelId.CHANNEL_ID);
            writer.WriteString(this.Name, (ushort)DcpChannelId.CHANNEL_NAME);
            writer.WriteString(this.Unit, (ushort)DcpChannelId.CHANNEL_UNIT);
            writer.WriteString(this.Description, (ushort)DcpChannelId.CHANNEL_DESC);
            // The data type enum is cast to a byte and wrapped in a DcpNumber, so its numeric
            // value is written, not its name.
            writer.WriteNumber(new DcpNumber((byte)this.DataType, false), (ushort)DcpChannelId.CHANNEL_DATA_TYPE);
            writer.WriteNumber(this.BitCount, (ushort)DcpChannelId.BIT_COUNT);
            // The number format goes out as a raw byte blob from ToByteArray, not as a number.
            writer.WriteBlob(this.Format.ToByteArray(), (ushort)DcpChannelId.CHANNEL_FORMAT);
            writer.WriteNumber(this.QuantisationOffset, (ushort)DcpChannelId.QUANTIZATION_OFFSET);
            // A gain of exactly 1 is left out entirely. A gain of 1 skips the tag, while 0.5 or 2
            // writes it. The offset above is always written, even when it is 0.
            if (this.QuantisationGain.Value != 1)
            {
                writer.WriteNumber(this.QuantisationGain, (ushort)DcpChannelId.QUANTIZATION_GAIN);
            }

            // Unlike the stored DcpNumber fields, the inverse flag is wrapped in a new DcpNumber
            // at write time.
            writer.WriteNumber(new DcpNumber(this.QuantisationFormat.ConverselyProportional, false), (ushort)DcpChannelId.QUANTIZATION_INVERSE);
            writer.WriteNumber(this.ViewMin, (ushort)DcpChannelId.VIEW_MIN);
            writer.WriteNumber(this.ViewMax, (ushort)DcpChannelId.VIEW_MAX);
            writer.WriteNumber(this.PidBlockNr, (ushort)DcpChannelId.PID_BLOCK_NR);
            writer.WriteNumber(this.Offset, (ushort)DcpChannelId.OFFSET);
            writer.WriteNumber(this.Bitmask, (ushort)DcpChannelId.BITMASK);
            writer.WriteString(this.DataSource, (ushort)DcpChannelId.DATA_SOURCE);
            writer.WriteNumber(this.CompuMethodBlockId, (ushort)DcpChannelId.CHANNEL_COMPU_METHOD);
            writer.WriteNumber(this.VTabBlockId, (ushort)DcpChannelId.VTAB_ID);
            writer.WriteNumber(this.ArrayElementSize, (ushort)DcpChannelId.ARRAY_ELEMENTSIZE);
            // Writes ARRAY_SIZE once per element, in array order. A 3 by 4 array gives two entries
            // under the same tag, 3 and then 4. An empty array writes none, and a null one throws
            // from the foreach.
            foreach (var element in this.ArraySize)
            {
                writer.WriteNumber(element, (ushort)DcpChannelId.ARRAY_SIZE);
            }

            writer.WriteEndElement();
        }
    }
}
