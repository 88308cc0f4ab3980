/*
 * Describes a named record layout as a set of optional sub-layouts. These cover function values,
 * identification, and per-axis entries for X, Y and Z (plus W for result of interpolation). The
 * layout also holds fixed axis-point counts, five alignments and a reserved entry, and a null
 * sub-layout means the layout has no such entry. Clone makes a deep copy for a target module and
 * keeps names unique there. It returns the module's existing layout of the same name if there is
 * one. Otherwise it registers the new layout under that name and fills it by cloning every
 * non-null sub-layout with the same module.
 */
using System;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class RecordLayout : A2LObject, ICloneableA2LObject, ICloneable
		{
		#region F I E L D S

		/// <summary>
		/// Acts as the key in the module's RecordLayouts when cloning. With a non-null module it
		/// must not be null, because a Dictionary lookup or Add with a null key throws
		/// ArgumentNullException.
		/// </summary>
		string mName;
		/// <summary>
		/// Every sub-layout field is null until assigned, and Clone keeps null as null rather than
		/// replacing it with an empty entry.
		/// </summary>
		FunctionValuesLayout mFunctionValues;
		IdentificationLayout mIdentification;
		/// <summary>
		/// X, Y and Z variants of each kind are independent fields; one axis may be set while the
		/// others stay null.
		/// </summary>
		AxisPointsLayout mAxisPointsX;
		AxisPointsLayout mAxisPointsY;
		AxisPointsLayout mAxisPointsZ;
		AxisRescaleLayout mAxisRescaleX;
		AxisRescaleLayout mAxisRescaleY;
		AxisRescaleLayout mAxisRescaleZ;
		NumberOfAxisPointsLayout mNumberOfAxisPointsX;
		NumberOfAxisPointsLayout mNumberOfAxisPointsY;
		NumberOfAxisPointsLayout mNumberOfAxisPointsZ;
		NumberOfRescaleLayout mNumberOfRescaleX;
		NumberOfRescaleLayout mNumberOfRescaleY;
		NumberOfRescaleLayout mNumberOfRescaleZ;
		/// <summary>
		/// Plain shorts defaulting to 0; Clone copies them unconditionally, unlike the nullable
		/// sub-layouts.
		/// </summary>
		short mFixedNumberOfAxisPointsX;
		short mFixedNumberOfAxisPointsY;
		short mFixedNumberOfAxisPointsZ;
		SourceAddressLayout mSourceAddressX;
		SourceAddressLayout mSourceAddressY;
		SourceAddressLayout mSourceAddressZ;
		ResultOfInterpolationLayout mResultOfInterpolationX;
		ResultOfInterpolationLayout mResultOfInterpolationY;
		ResultOfInterpolationLayout mResultOfInterpolationZ;
		/// <summary>
		/// Only result of interpolation has a fourth, W, entry; the other per-axis groups stop at
		/// Z.
		/// </summary>
		ResultOfInterpolationLayout mResultOfInterpolationW;
		ShiftOperandLayout mShiftOperandX;
		ShiftOperandLayout mShiftOperandY;
		ShiftOperandLayout mShiftOperandZ;
		OffsetLayout mOffsetX;
		OffsetLayout mOffsetY;
		OffsetLayout mOffsetZ;
		DistanceOperandLayout mDistanceOperandX;
		DistanceOperandLayout mDistanceOperandY;
		DistanceOperandLayout mDistanceOperandZ;
		/// <summary>
		/// Start from the ModuleCommon constants 1, 2, 4, 4 and 8 and are held per layout; nothing
		/// here reads the module's own alignment values.
		/// </summary>
		short mAlignmentByte = ModuleCommon.AlignmentByteDefault;
		short mAlignmentWord = ModuleCommon.AlignmentWordDefault;
		short mAlignmentLong = ModuleCommon.AlignmentLongDefault;
		short mAlignmentFloat32 = ModuleCommon.AlignmentFloat32Default;
		short mAlignmentFloat64 = ModuleCommon.AlignmentFloat64Default;
		ReservedLayout mReserved;

		#endregion

		#region P R O P E R T I E S

		/// <summary>
		/// Changing Name after the layout is stored in a module does not move its dictionary key;
		/// Clone looks up by the current Name.
		/// </summary>
		public string Name
			{
			get { return this.mName; }
			set { this.mName = value; }
			}

		public FunctionValuesLayout FunctionValues
			{
			get { return this.mFunctionValues; }
			set { this.mFunctionValues = value; }
			}

		public IdentificationLayout Identification
			{
			get { return this.mIdentification; }
			set { this.mIdentification = value; }
			}

		public AxisPointsLayout AxisPointsX
			{
			get { return this.mAxisPointsX; }
			set { this.mAxisPointsX = value; }
			}

		public AxisPointsLayout AxisPointsY
			{
			get { return this.mAxisPointsY; }
			set { this.mAxisPointsY = value; }
			}

		public AxisPointsLayout AxisPointsZ
			{
			get { return this.mAxisPointsZ; }
			set { this.mAxisPointsZ = value; }
			}

		public AxisRescaleLayout AxisRescaleX
			{
			get { return this.mAxisRescaleX; }
			set { this.mAxisRescaleX = value; }
			}

		public AxisRescaleLayout AxisRescaleY
			{
			get { return this.mAxisRescaleY; }
			set { this.mAxisRescaleY = value; }
			}

		public AxisRescaleLayout AxisRescaleZ
			{
			get { return this.mAxisRescaleZ; }
			set { this.mAxisRescaleZ = value; }
			}

		public NumberOfAxisPointsLayout NumberOfAxisPointsX
			{
			get { return this.mNumberOfAxisPointsX; }
			set { this.mNumberOfAxisPointsX = value; }
			}

		public NumberOfAxisPointsLayout NumberOfAxisPointsY
			{
			get { return this.mNumberOfAxisPointsY; }
			set { this.mNumberOfAxisPointsY = value; }
			}

		public NumberOfAxisPointsLayout NumberOfAxisPointsZ
			{
			get { return this.mNumberOfAxisPointsZ; }
			set { this.mNumberOfAxisPointsZ = value; }
			}

		public NumberOfRescaleLayout NumberOfRescaleX
			{
			get { return this.mNumberOfRescaleX; }
			set { this.mNumberOfRescaleX = value; }
			}

		public NumberOfRescaleLayout NumberOfRescaleY
			{
			get { return this.mNumberOfRescaleY; }
			set { this.mNumberOfRescaleY = value; }
			}

		public NumberOfRescaleLayout NumberOfRescaleZ
			{
			get { return this.mNumberOfRescaleZ; }
			set { this.mNumberOfRescaleZ = value; }
			}

		public short FixedNumberOfAxisPointsX
			{
			get { return this.mFixedNumberOfAxisPointsX; }
			set { this.mFixedNumberOfAxisPointsX = value; }
			}

		public short FixedNumberOfAxisPointsY
			{
			get { return this.mFixedNumberOfAxisPointsY; }
			set { this.mFixedNumberOfAxisPointsY = value; }
			}

		public short FixedNumberOfAxisPointsZ
			{
			get { return this.mFixedNumberOfAxisPointsZ; }
			set { this.mFixedNumberOfAxisPointsZ = value; }
			}

		public SourceAddressLayout SourceAddressX
			{
			get { return this.mSourceAddressX; }
			set { this.mSourceAddressX = value; }
			}

		public SourceAddressLayout SourceAddressY
			{
			get { return this.mSourceAddressY; }
			set { this.mSourceAddressY = value; }
			}

		public SourceAddressLayout SourceAddressZ
			{
			get { return this.mSourceAddressZ; }
			set { this.mSourceAddressZ = value; }
			}

		public ResultOfInterpolationLayout ResultOfInterpolationX
			{
			get { return this.mResultOfInterpolationX; }
			set { this.mResultOfInterpolationX = value; }
			}

		public ResultOfInterpolationLayout ResultOfInterpolationY
			{
			get { return this.mResultOfInterpolationY; }
			set { this.mResultOfInterpolationY = value; }
			}

		public ResultOfInterpolationLayout ResultOfInterpolationZ
			{
			get { return this.mResultOfInterpolationZ; }
			set { this.mResultOfInterpolationZ = value; }
			}

		public ResultOfInterpolationLayout ResultOfInterpolationW
			{
			get { return this.mResultOfInterpolationW; }
			set { this.mResultOfInterpolationW = value; }
			}

		public ShiftOperandLayout ShiftOperandX
			{
			get { return this.mShiftOperandX; }
			set { this.mShiftOperandX = value; }
			}

		public ShiftOperandLayout ShiftOperandY
			{
			get { return this.mShiftOperandY; }
			set { this.mShiftOperandY = value; }
			}

		public ShiftOperandLayout ShiftOperandZ
			{
			get { return this.mShiftOperandZ; }
			set { this.mShiftOperandZ = value; }
			}

		public OffsetLayout OffsetX
			{
			get { return this.mOffsetX; }
			set { this.mOffsetX = value; }
			}

		public OffsetLayout OffsetY
			{
			get { return this.mOffsetY; }
			set { this.mOffsetY = value; }
			}

		public OffsetLayout OffsetZ
			{
			get { return this.mOffsetZ; }
			set { this.mOffsetZ = value; }
			}

		public DistanceOperandLayout DistanceOperandX
			{
			get { return this.mDistanceOperandX; }
			set { this.mDistanceOperandX = value; }
			}

		public DistanceOperandLayout DistanceOperandY
			{
			get { return this.mDistanceOperandY; }
			set { this.mDistanceOperandY = value; }
			}

		public DistanceOperandLayout DistanceOperandZ
			{
			get { return this.mDistanceOperandZ; }
			set { this.mDistanceOperandZ = value; }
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

		public ReservedLayout Reserved
			{
			get { return this.mReserved; }
			set { this.mReserved = value; }
			}

		#endregion

		#region C O N S T R U C T O R S

		public RecordLayout ()
			:
			base ()
			{
			}

		/// <summary>
		/// Chains to base() directly rather than this(), which has the same effect because the
		/// parameterless constructor adds nothing.
		/// </summary>
		public RecordLayout (string name)
			:
			base ()
			{
			this.mName = name;
			}

		#endregion

		#region M E T H O D S

		/// <summary>
		/// The result depends on module. With a module, a name already present returns that stored
		/// instance as it is, copying nothing from this one. For example, cloning "RL_A" twice into
		/// a module that holds "RL_A" yields the same object both times. Without a module, every
		/// call builds a fresh, unregistered copy.
		/// </summary>
		public RecordLayout Clone (Module module)
			{
			RecordLayout nRecord;

			// Does the module already have a record layout of the same name:

			if (module != null && module.RecordLayouts.TryGetValue (this.Name, out nRecord))
				{
				// The stored layout may differ from this one in every field; it is returned
				// without comparison.
				return nRecord;
				}

			// Created empty with default alignments; every step below overwrites or fills it.
			nRecord = new RecordLayout ();

			if (module != null)
				{
				// Registered before any field is copied, so from this point the module already
				// returns this instance for the name while its sub-layouts are still being cloned.
				module.RecordLayouts.Add (this.Name, nRecord);
				}

			// FillClone handles state from the base class; the rest of the method copies what
			// RecordLayout itself declares.
			this.FillClone (nRecord, module);

			nRecord.mName = this.mName;
			// Each present sub-layout is cloned through its own Clone with the same module passed
			// down; absent ones stay null in the fresh copy.
			if (this.mFunctionValues != null)
				{
				nRecord.mFunctionValues = this.mFunctionValues.Clone (module);
				}
			if (this.mIdentification != null)
				{
				nRecord.mIdentification = this.mIdentification.Clone (module);
				}
			if (this.mAxisPointsX != null)
				{
				nRecord.mAxisPointsX = this.mAxisPointsX.Clone (module);
				}
			if (this.mAxisPointsY != null)
				{
				nRecord.mAxisPointsY = this.mAxisPointsY.Clone (module);
				}
			if (this.mAxisPointsZ != null)
				{
				nRecord.mAxisPointsZ = this.mAxisPointsZ.Clone (module);
				}
			if (this.mAxisRescaleX != null)
				{
				nRecord.mAxisRescaleX = this.mAxisRescaleX.Clone (module);
				}
			if (this.mAxisRescaleY != null)
				{
				nRecord.mAxisRescaleY = this.mAxisRescaleY.Clone (module);
				}
			if (this.mAxisRescaleZ != null)
				{
				nRecord.mAxisRescaleZ = this.mAxisRescaleZ.Clone (module);
				}
			if (this.mNumberOfAxisPointsX != null)
				{
				nRecord.mNumberOfAxisPointsX = this.mNumberOfAxisPointsX.Clone (module);
				}
			if (this.mNumberOfAxisPointsY != null)
				{
				nRecord.mNumberOfAxisPointsY = this.mNumberOfAxisPointsY.Clone (module);
				}
			if (this.mNumberOfAxisPointsZ != null)
				{
				nRecord.mNumberOfAxisPointsZ = this.mNumberOfAxisPointsZ.Clone (module);
				}
			if (this.mNumberOfRescaleX != null)
				{
				nRecord.mNumberOfRescaleX = this.mNumberOfRescaleX.Clone (module);
				}
			if (this.mNumberOfRescaleY != null)
				{
				nRecord.mNumberOfRescaleY = this.mNumberOfRescaleY.Clone (module);
				}
			if (this.mNumberOfRescaleZ != null)
				{
				nRecord.mNumberOfRescaleZ = this.mNumberOfRescaleZ.Clone (module);
				}
			// Value copies; the fixed counts need no null check.
			nRecord.mFixedNumberOfAxisPointsX = this.mFixedNumberOfAxisPointsX;
			nRecord.mFixedNumberOfAxisPointsY = this.mFixedNumberOfAxisPointsY;
			nRecord.mFixedNumberOfAxisPointsZ = this.mFixedNumberOfAxisPointsZ;
			// Source address, interpolation result, shift, offset and distance entries follow the
			// same null-checked pattern per axis.
			if (this.mSourceAddressX != null)
				{
				nRecord.mSourceAddressX = this.mSourceAddressX.Clone (module);
				}
			if (this.mSourceAddressY != null)
				{
				nRecord.mSourceAddressY = this.mSourceAddressY.Clone (module);
				}
			if (this.mSourceAddressZ != null)
				{
				nRecord.mSourceAddressZ = this.mSourceAddressZ.Clone (module);
				}
			if (this.mResultOfInterpolationX != null)
				{
				nRecord.mResultOfInterpolationX = this.mResultOfInterpolationX.Clone (module);
				}
			if (this.mResultOfInterpolationY != null)
				{
				nRecord.mResultOfInterpolationY = this.mResultOfInterpolationY.Clone (module);
				}
			if (this.mResultOfInterpolationZ != null)
				{
				nRecord.mResultOfInterpolationZ = this.mResultOfInterpolationZ.Clone (module);
				}
			if (this.mResultOfInterpolationW != null)
				{
				nRecord.mResultOfInterpolationW = this.mResultOfInterpolationW.Clone (module);
				}
			if (this.mShiftOperandX != null)
				{
				nRecord.mShiftOperandX = this.mShiftOperandX.Clone (module);
				}
			if (this.mShiftOperandY != null)
				{
				nRecord.mShiftOperandY = this.mShiftOperandY.Clone (module);
				}
			if (this.mShiftOperandZ != null)
				{
				nRecord.mShiftOperandZ = this.mShiftOperandZ.Clone (module);
				}
			if (this.mOffsetX != null)
				{
				nRecord.mOffsetX = this.mOffsetX.Clone (module);
				}
			if (this.mOffsetY != null)
				{
				nRecord.mOffsetY = this.mOffsetY.Clone (module);
				}
			if (this.mOffsetZ != null)
				{
				nRecord.mOffsetZ = this.mOffsetZ.Clone (module);
				}
			if (this.mDistanceOperandX != null)
				{
				nRecord.mDistanceOperandX = this.mDistanceOperandX.Clone (module);
				}
			if (this.mDistanceOperandY != null)
				{
				nRecord.mDistanceOperandY = this.mDistanceOperandY.Clone (module);
				}
			if (this.mDistanceOperandZ != null)
				{
				nRecord.mDistanceOperandZ = this.mDistanceOperandZ.Clone (module);
				}
			// Alignments are copied as values, overwriting the defaults the new instance started
			// with.
			nRecord.mAlignmentByte = this.mAlignmentByte;
			nRecord.mAlignmentWord = this.mAlignmentWord;
			nRecord.mAlignmentLong = this.mAlignmentLong;
			nRecord.mAlignmentFloat32 = this.mAlignmentFloat32;
			nRecord.mAlignmentFloat64 = this.mAlignmentFloat64;
			// Reserved is cloned last; the copy is complete only after this step.
			if (this.mReserved != null)
				{
				nRecord.mReserved = this.mReserved.Clone (module);
				}

			// With a module, this is the same instance now stored under Name in
			// module.RecordLayouts.
			return nRecord;
			}
		#region Interface Implementations

		/// <summary>
		/// Lets generic cloning code pass a module and receive the deduplicated layout.
		/// </summary>
		object ICloneableA2LObject.Clone (Module module)
			{
			return this.Clone (module);
			}

		object ICloneable.Clone ()
			{
			// ICloneable supplies no module, so this path never looks up or registers a layout and
			// always returns a new object.
			return this.Clone (null);
			}

		#endregion

		#endregion
		}
	}
