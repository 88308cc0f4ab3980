using System.IO;
using System.Runtime.InteropServices;
using RaceCon.Common;

namespace RaceCon.FileWriter
{
	/// <summary>
	/// Classic header converter writing AcquisitionInfoType with a 16-bit condition mask; the
	/// 64-bit variant derives from it and keeps its own header struct.
	/// </summary>
	internal class AcquisitionInfoConverter : PLConverter
	{
		protected const string AQUISITION_INFO_DEFAULT_IDENT = "AcqInfo v1.0";
		#region Variables

		private readonly IxdalinTeleConverter mIxdalinTeleConverter;
		private AcquisitionInfoType mAcquisitionInfo;
		#endregion

		#region Constructor

		internal AcquisitionInfoConverter(uint conditionsPtr, ushort numBlocks, ushort numConditions, ushort condMask, ushort condCombine, string fileName, string asapName, string pstName, string userInfo)
		{
			mAcquisitionInfo.Ident = AQUISITION_INFO_DEFAULT_IDENT.Truncate(16);
			mAcquisitionInfo.Version = (ushort) PLFileVersion.VERSION_2;
			// 66 bytes: 16 Ident, 2+2 Version/Chksum, 4x4 offsets, 2+2 Outdev/Protocol, 3x4
			// pointers and 7x2 ushorts.
			mAcquisitionInfo.OffsetFileName = 66; //the offset to filename has to be equal to the length of AcquisitionInfoType
			mAcquisitionInfo.OffsetAsapName = mAcquisitionInfo.OffsetFileName + PLConstants.LENGTH_FILENAME; //since filenames must be zero-terminated
			mAcquisitionInfo.OffsetPstName = mAcquisitionInfo.OffsetAsapName + (32 * sizeof(byte)); //since strings are not zero terminated
			mAcquisitionInfo.OffsetUserInfo = mAcquisitionInfo.OffsetPstName + (32 * sizeof(byte)); //like AsapName
			mAcquisitionInfo.Outdev = (ushort)PLOutputDevices.FILE;
			mAcquisitionInfo.Protocol = (ushort)PLProtocolTypes.FILE;
			// In file mode the block records follow directly after the header, including its name
			// fields, because GetSize counts the marshalled strings.
			mAcquisitionInfo.BlocksPtr = (uint)AcquisitionInfoType.GetSize();
			mAcquisitionInfo.ConditionsPtr = conditionsPtr;
			mAcquisitionInfo.NumBlocks = numBlocks;
			mAcquisitionInfo.NumConditions = numConditions;
			mAcquisitionInfo.CondMask = condMask;
			mAcquisitionInfo.CondCombine = condCombine;
			mAcquisitionInfo.MSType = (ushort)eMSType.MS_620;
			mAcquisitionInfo.FileName = fileName.Truncate(PLConstants.LENGTH_FILENAME);
			mAcquisitionInfo.AsapName = asapName.Truncate(32);
			mAcquisitionInfo.PstName = pstName.Truncate(32);
			mAcquisitionInfo.UserInfo = userInfo.Truncate(32);
		}

		/// <summary>
		/// Serial constructor: it takes the file mode defaults from the chained constructor and
		/// then overrides the output device, protocol and pointers.
		/// </summary>
		internal AcquisitionInfoConverter(ushort numBlocks, string fileName, string asapName, string pstName, string userInfo, uint baudRate, uint projectKey, ushort dataRate, byte pauseBetweenBlocks, byte versionId) 
            : this(0, numBlocks, 0, 0, 0, fileName, asapName, pstName, userInfo)
		{
			mAcquisitionInfo.Outdev = (ushort) PLOutputDevices.SERIAL;
			mAcquisitionInfo.Protocol = (ushort) PLProtocolTypes.BOSCHFM;

			//The protspec is placed directly behind the acquisition header (position known in advance)
			mAcquisitionInfo.ProtSpec = (uint) AcquisitionInfoType.GetSize();

			//The Blocks-Pointer can only be determined after Protspec has been set.
			mAcquisitionInfo.BlocksPtr = mAcquisitionInfo.ProtSpec + (uint) IxdalinTeleConverter.IxdalinTeleType.GetSize();
			mAcquisitionInfo.ConditionsPtr = 0; //must be zero in BOSCHFM protocol mode
			mIxdalinTeleConverter = new IxdalinTeleConverter(baudRate, projectKey, dataRate, pauseBetweenBlocks, versionId);
		}
		/// <summary>
		/// Lets derived converters keep their own header struct without filling in this one.
		/// </summary>
		protected AcquisitionInfoConverter()
		{
		} 
		#endregion

		#region Methods

		/// <summary>
		/// A null writer skips the header but is still passed on to the Ixdalin converter.
		/// </summary>
		internal override void ToBinary(BinaryWriter bw)
		{
			if (bw != null)
			{
				bw.Write(ConvertToByteArray(ConvertToBigEndian(mAcquisitionInfo)));
			}
			
			//Add configuration for Ixdalin specific section.
			if (mIxdalinTeleConverter != null)
			{
				mIxdalinTeleConverter.ToBinary(bw);
			}				
		}
		#endregion

		#region Properties

		internal virtual object AcquisitionInfo
		{
			get
			{
				return mAcquisitionInfo;
			}
		}

		internal virtual IxdalinTeleConverter IxdalinTeleConverter
		{
			get
			{
				return mIxdalinTeleConverter;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Chksum is zero on the first run; on a rerun the old value is inside bytes 18..19, which
		/// are excluded, so the result stays the same.
		/// </summary>
		internal virtual void CalculateAndSetChecksum()
		{
			// 46 bytes from offset 20 reach offset 66 where FileName starts, so the names
			// themselves are not in the checksum.
			var tempachksum = new byte[46];
			var result = ConvertToByteArray(ConvertToBigEndian(mAcquisitionInfo));
			System.Array.Copy(result, 20, tempachksum, 0, 46);

			// Calculate checksum of header.
			mAcquisitionInfo.Chksum = Crc16.CRC16(result, 18, 0xffff);
			// Add checksum of file name and channel names.
			mAcquisitionInfo.Chksum = Crc16.CRC16(tempachksum, 46, mAcquisitionInfo.Chksum);
		}
		#endregion
		#region Structs
		/// <summary>
		/// Pack = 2 keeps fields on 2-byte boundaries so the marshalled size matches the hard-coded
		/// offsets, with no padding added before uint or ulong fields.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		internal struct AcquisitionInfoType
		{
			/// <summary>
			/// ByValTStr with SizeConst truncates or zero-pads the string to a fixed byte width
			/// when marshalled.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Ident;
			public ushort Version;
			public ushort Chksum;
			public uint OffsetFileName;
			public uint OffsetAsapName;
			public uint OffsetPstName;
			public uint OffsetUserInfo;
			public ushort Outdev;
			public ushort Protocol;
			public uint ProtSpec; //different for ixdalin interface;Ptr to protocol configuration
			public uint BlocksPtr; //ptr to blockinfo structures(16 bytes here)
			public uint ConditionsPtr; //ptr to conditions data, zero if no conditions defined
			public ushort NumBlocks; //no of blocks listed
			public ushort NumConditions; //condition count
			public ushort CondMask;
			public ushort CondCombine;
			public ushort DcpPrgVersion; //program version of the acquisition plan generator
			public ushort DcpFileVersion; //version id of the input data file
			public ushort MSType; //Type of MS2xx MS3xx MS6xx
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = PLConstants.LENGTH_FILENAME)]
			public string FileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string AsapName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string PstName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string UserInfo;

			internal static int GetSize()
			{
				var struct_size = Marshal.SizeOf(typeof(AcquisitionInfoType));
				return struct_size;
			}
		}

		/// <summary>
		/// Same order as AcquisitionInfoType, but CondMask is 64-bit, which moves every later field
		/// by 6 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		internal struct AcquisitionInfo64Type
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Ident;
			public ushort Version;
			public ushort Chksum;
			public uint OffsetFileName;
			public uint OffsetAsapName;
			public uint OffsetPstName;
			public uint OffsetUserInfo;
			public ushort Outdev;
			public ushort Protocol;
			public uint ProtSpec; //different for ixdalin interface;Ptr to protocol configuration
			public uint BlocksPtr; //ptr to blockinfo structures(32 bytes here)
			public uint ConditionsPtr; //ptr to conditions data, zero if no conditions defined
			public ushort NumBlocks; //no of blocks listed
			public ushort NumConditions; //condition count
			public ulong CondMask;
			public ushort CondCombine;
			public ushort DcpPrgVersion; //program version of the acquisition plan generator
			public ushort DcpFileVersion; //version id of the input data file
			public ushort MSType; //Type of MS2xx MS3xx MS6xx
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = PLConstants.LENGTH_FILENAME)]
			public string FileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string AsapName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string PstName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string UserInfo;

			internal static int GetSize()
			{
				var struct_size = Marshal.SizeOf(typeof(AcquisitionInfo64Type));
				return struct_size;
			}
		}
		#endregion
		#region Enums

		/// <summary>
		/// Values are cast to ushort and written into the header, so the numbers must not change.
		/// </summary>
		private protected enum PLOutputDevices
		{
			FILE = 0,
			SERIAL = 1
		}

		private protected enum PLProtocolTypes
		{
			FILE = 0,
			BOSCHFM = 1,
			WRC = 2
		}
		#endregion
	}
}
