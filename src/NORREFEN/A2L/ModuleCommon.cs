/*
 * Holds module-wide defaults: a comment, the name of a standard record layout, deposit type, byte
 * order, data size and five alignment values. It also resolves that layout name against the owning
 * module. The public constants give the alignment starting values, and RecordLayout uses them for
 * its own fields too. GetStandardRecordLayout reads the inherited Module reference, so it finds a
 * layout only once this object belongs to a module whose RecordLayouts holds that name.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float")]
	public class ModuleCommon : A2LObject
		{
		#region F I E L D S

		public const DepositTypes DepositTypeDefault = DepositTypes.Absolute;
		public const ByteOrders ByteOrderDefault = ByteOrders.LittleEndian;
		public const short AlignmentByteDefault = 1;
		public const short AlignmentWordDefault = 2;
		public const short AlignmentLongDefault = 4;
		public const short AlignmentFloat32Default = 4;
		public const short AlignmentFloat64Default = 8;

		string mComment;
		/// <summary>
		/// Stored only as a name; GetStandardRecordLayout turns it into an object on each call, so
		/// renaming or removing the layout in the module changes what it returns.
		/// </summary>
		string mStandardRecordLayout;
		DepositTypes mDepositType;
		ByteOrders mByteOrder;
		short mDataSize;
		/// <summary>
		/// Alignments start at the defaults, so a module that never states them still has 1, 2, 4,
		/// 4 and 8.
		/// </summary>
		short mAlignmentByte = ModuleCommon.AlignmentByteDefault;
		short mAlignmentWord = ModuleCommon.AlignmentWordDefault;
		short mAlignmentLong = ModuleCommon.AlignmentLongDefault;
		short mAlignmentFloat32 = ModuleCommon.AlignmentFloat32Default;
		short mAlignmentFloat64 = ModuleCommon.AlignmentFloat64Default;

		#endregion

		#region P R O P E R T I E S

		public string Comment
			{
			get { return this.mComment; }
			set { this.mComment = value; }
			}

		public string StandardRecordLayout
			{
			get { return this.mStandardRecordLayout; }
			set { this.mStandardRecordLayout = value; }
			}

		public DepositTypes DepositType
			{
			get { return this.mDepositType; }
			set { this.mDepositType = value; }
			}

		public ByteOrders ByteOrder
			{
			get { return this.mByteOrder; }
			set { this.mByteOrder = value; }
			}

		public short DataSize
			{
			get { return this.mDataSize; }
			set { this.mDataSize = value; }
			}

		public short AlignmentByte
			{
			get { return this.mAlignmentByte; }
			set { this.mAlignmentByte = value; }
			}

		public short AlignmentWord
			{
			get { return this.mAlignmentWord; }
			set { this.mAlignmentWord = value; }
			}

		public short AlignmentLong
			{
			get { return this.mAlignmentLong; }
			set { this.mAlignmentLong = value; }
			}

		public short AlignmentFloat32
			{
			get { return this.mAlignmentFloat32; }
			set { this.mAlignmentFloat32 = value; }
			}

		public short AlignmentFloat64
			{
			get { return this.mAlignmentFloat64; }
			set { this.mAlignmentFloat64 = value; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public ModuleCommon ()
			:
			base ()
			{
			}

		public ModuleCommon (string comment)
			:
			this ()
			{
			this.mComment = comment;
			}

		#endregion

		#region M E T H O D S

		/// <summary>
		/// Returns null when there is no module, when the name is null or empty, or when the module
		/// has no layout under that name, since TryGetValue leaves layout null on a miss. For name
		/// "RL1" and a module without "RL1", the result is null.
		/// </summary>
		public RecordLayout GetStandardRecordLayout ()
			{
			if (this.Module == null ||
			  String.IsNullOrEmpty (this.mStandardRecordLayout))
				{
				return null;
				}
			RecordLayout layout;
			this.Module.RecordLayouts.TryGetValue (this.mStandardRecordLayout, out layout);
			return layout;
			}

		#endregion
		}
	}
