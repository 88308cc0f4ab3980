using System.IO;
using RaceCon.Common;

namespace RaceCon.FileWriter
{
	internal sealed class AcquisitionInfo64Converter : AcquisitionInfoConverter
	{
		#region Variables

		private readonly IxdalinTeleConverter mIxdalinTeleConverter;
		private AcquisitionInfoConverter.AcquisitionInfo64Type mAcquisition64Info;
		#endregion

		#region Constructor

		internal AcquisitionInfo64Converter(uint conditionsPtr, ushort numBlocks, ushort numConditions, ulong condMask, ushort condCombine, string fileName, string asapName, string pstName, string userInfo)
		{
			// Ident is cut to the 16 characters the marshalled Ident field holds; longer text
			// would not fit the fixed field.
			mAcquisition64Info.Ident = AQUISITION_INFO_DEFAULT_IDENT.Truncate(16);
			mAcquisition64Info.Version = (ushort)PLFileVersion.VERSION_3;
			//the offset to filename has to be equal to the length of the fixed part of AcquisitionInfo64Type
			mAcquisition64Info.OffsetFileName = 72;
			mAcquisition64Info.OffsetAsapName = mAcquisition64Info.OffsetFileName + (uint)PLConstants.LENGTH_FILENAME; //since filenames must be zero-terminated
			// Each name offset advances by the fixed width of the previous field, so the names sit
			// back to back after the fixed part.
			mAcquisition64Info.OffsetPstName = mAcquisition64Info.OffsetAsapName + (32 * sizeof(byte)); //since strings are not zero terminated
			mAcquisition64Info.OffsetUserInfo = mAcquisition64Info.OffsetPstName + (32 * sizeof(byte)); //like AsapName
			mAcquisition64Info.Outdev = (ushort)PLOutputDevices.FILE;
			mAcquisition64Info.Protocol = (ushort)PLProtocolTypes.FILE;
			mAcquisition64Info.BlocksPtr = (uint)AcquisitionInfo64Type.GetSize();
			mAcquisition64Info.ConditionsPtr = conditionsPtr;
			mAcquisition64Info.NumBlocks = numBlocks;
			mAcquisition64Info.NumConditions = numConditions;
			mAcquisition64Info.CondMask = condMask;
			mAcquisition64Info.CondCombine = condCombine;
			mAcquisition64Info.MSType = (ushort)eMSType.MS_620;
			mAcquisition64Info.FileName = fileName.Truncate(PLConstants.LENGTH_FILENAME);
			mAcquisition64Info.AsapName = asapName.Truncate(32);
			mAcquisition64Info.PstName = pstName.Truncate(32);
			mAcquisition64Info.UserInfo = userInfo.Truncate(32);
		}
		/// <summary>
		/// Serial telemetry variant: no conditions, zero condition mask, and a Ixdalin section
		/// written between the header and the blocks.
		/// </summary>
		internal AcquisitionInfo64Converter(ushort numBlocks, string fileName, string asapName, string pstName, string userInfo, uint baudRate, uint projectKey, ushort dataRate, byte pauseBetweenBlocks, byte versionId)
			: this(0, numBlocks, 0, 0, 0, fileName, asapName, pstName, userInfo)
		{
			mAcquisition64Info.Outdev = (ushort)PLOutputDevices.SERIAL;
			mAcquisition64Info.Protocol = (ushort)PLProtocolTypes.BOSCHFM;

			//The protspec is placed directly behind the acquisition header (position known in advance)
			mAcquisition64Info.ProtSpec = (uint)AcquisitionInfo64Type.GetSize();

			//The Blocks-Pointer can only be determined after Protspec has been set.
			mAcquisition64Info.BlocksPtr = mAcquisition64Info.ProtSpec + (uint)IxdalinTeleConverter.IxdalinTeleType.GetSize();
			// Overrides the value passed through the chained constructor, which is already zero,
			// so the serial mode rule holds even if that call changes.
			mAcquisition64Info.ConditionsPtr = 0; //must be zero in BOSCHFM protocol mode
			mIxdalinTeleConverter = new IxdalinTeleConverter(baudRate, projectKey, dataRate, pauseBetweenBlocks, versionId);
		}

		#endregion

		#region Methods

		internal override void ToBinary(BinaryWriter bw)
		{
			// The header is always written before the Ixdalin section, matching ProtSpec pointing
			// directly behind the header.
			bw.Write(ConvertToByteArray(ConvertToBigEndian(mAcquisition64Info)));

			//Add configuration for Ixdalin specific section.
			if (mIxdalinTeleConverter != null)
			{
				mIxdalinTeleConverter.ToBinary(bw);
			}
		}

		/// <summary>
		/// Call after every other field is set and before ToBinary, since the checksum covers the
		/// serialized header bytes.
		/// </summary>
		internal override void CalculateAndSetChecksum()
		{
			// 52 bytes from offset 20 cover the fixed part after Ident, Version and Chksum, up to
			// offset 72 where FileName starts.
			var tempachksum = new byte[52];
			var result = ConvertToByteArray(ConvertToBigEndian(mAcquisition64Info));
			// The CRC is taken over bytes in big-endian order, the same order that ToBinary
			// writes.
			System.Array.Copy(result, 20, tempachksum, 0, 52);

			// Calculate checksum of header.
			mAcquisition64Info.Chksum = Crc16.CRC16(result, 18, 0xffff);
			// Add checksum of file name and channel names.
			mAcquisition64Info.Chksum = Crc16.CRC16(tempachksum, 52, mAcquisition64Info.Chksum);
		}
		#endregion

		#region Properties

		internal override object AcquisitionInfo
		{
			get
			{
				return mAcquisition64Info;
			}
		}

		internal override IxdalinTeleConverter IxdalinTeleConverter
		{
			get
			{
				return mIxdalinTeleConverter;
			}
		}
		#endregion
	}
}
