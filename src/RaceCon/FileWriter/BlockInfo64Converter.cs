/*
 * Builds one 64-bit block record for the output file and writes it out. Each constructor fills the
 * record through the base class's Create helper, from one of several sources: a logging group, a
 * telemetry channel with its recording limits, a channel status, a copy sequence, or a logging
 * channel with its cache. Callers then set offsets, sequence count, condition mask, block id and
 * raster before calling ToBinary.
 */
using System.IO;

namespace RaceCon.FileWriter
{
	internal sealed class BlockInfo64Converter : BlockInfoConverter
	{
		/// <summary>
		/// The setters change this struct field in place and ToBinary reads it, so every offset and
		/// count must be set before writing.
		/// </summary>
		private BlockInfoConverter.BlockInfo64Type mBlockInfoType;
		internal BlockInfo64Converter(Model.Devices.LoggingGroupC60ECU group, ushort blockId)
		{
			mBlockInfoType = Create<BlockInfoConverter.BlockInfo64Type>(group, blockId);
		}

		internal BlockInfo64Converter(Model.Devices.TelemetryChannel channel, Common.MS6DeviceDescription.DATALOGGINGLIMITS.RECBLOCK_LIMITS srcLimits)
		{
			mBlockInfoType = Create<BlockInfoConverter.BlockInfo64Type>(channel, srcLimits);
		}

		internal BlockInfo64Converter(Model.Signals.ChannelStatus channel, ushort blockId)
		{
			mBlockInfoType = Create<BlockInfoConverter.BlockInfo64Type>(channel, blockId);
		}

		internal BlockInfo64Converter(CopySequenceConverter copySequence, ushort blockId)
		{
			mBlockInfoType = Create<BlockInfoConverter.BlockInfo64Type>(copySequence, blockId);
		}

		internal BlockInfo64Converter(Model.Devices.LoggingChannelC60 lc, LoggingChannelCache lcCache, ushort blockId)
		{
			mBlockInfoType = Create<BlockInfoConverter.BlockInfo64Type>(lc, lcCache, blockId);
		}

		internal override void SetOffsetSequence(int value)
		{
			mBlockInfoType.OffsetSequence = (uint)value;
		}

		internal override void SetOffsetBlockName(int value)
		{
			mBlockInfoType.OffsetBlockName = (uint)value;
		}

		internal override ushort FalseDivisor
		{
			get { return mBlockInfoType.FalseDivisor; }
		}

		internal override ushort TrueDivisor
		{
			get { return mBlockInfoType.TrueDivisor; }
		}

		internal override void SetCondMask(ulong value)
		{
			mBlockInfoType.CondMask = value;
		}

        public override ushort BlockId
		{
			get { return mBlockInfoType.BlockId; }
			set { mBlockInfoType.BlockId = value; }
		}

		internal override void SetNumSequences(int count)
		{
			// The int count is narrowed to ushort, so counts above 65535 do not come through
			// intact.
			mBlockInfoType.NumSequences = (ushort) count;
		}

		internal override Common.DLPToXML.ConfigBase.PLRasters Raster
		{
			get { return mBlockInfoType.Raster; }
			set { mBlockInfoType.Raster = value; }
		}
	    internal override void ToBinary(BinaryWriter bw)
		{
			// The struct is turned into big-endian byte order before it becomes the bytes that are
			// written.
			bw.Write(ConvertToByteArray(ConvertToBigEndian(mBlockInfoType)));
		}
	}
}
