/*
 * Gathers one module's contents into string-keyed dictionaries and collections. These are created
 * with the object, so every getter returns a live, non-null container that callers fill and edit
 * in place. Only Par and Common are settable, and both start out null. SharedAddresses groups
 * characteristics by an integer address, and SetValueAtSharedAddress uses those groups to copy one
 * characteristic's value onto the others of the same type. Nothing in the class adds to
 * SharedAddresses, so the copy reaches only characteristics already listed there.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NORREFEN.A2L
	{
	[Serializable]
	public class Module : UniqueA2LObject
		{
		/// <summary>
		/// Both start null and stay so until assigned through Par or Common; nothing here creates
		/// them.
		/// </summary>
		ModulePar mPar;
		ModuleCommon mCommon;

		#region P R O P E R T I E S

		public ModulePar Par
			{
			get { return this.mPar; }
			set { this.mPar = value; }
			}

		public ModuleCommon Common
			{
			get { return this.mCommon; }
			set { this.mCommon = value; }
			}

		/// <summary>
		/// Read-only reference created with the module; callers change its contents rather than
		/// replace it.
		/// </summary>
		public IfData IfData
			{
			get { return this.mIfData; }
			}

                /// <summary>
                /// Getters hand out the dictionaries themselves, not copies. Adding a second entry
                /// under an existing key throws ArgumentException, and reading a missing key
                /// through the indexer throws KeyNotFoundException.
                /// </summary>
                public Dictionary<string, Characteristic> Characteristics
                    {
                    get { return this.mCharacteristics; }
                    }

                public Dictionary<string, AxisPoints> AxisPoints
                    {
                    get { return this.mAxisPoints; }
                    }

                public Dictionary<string, Measurement> Measurements
			{
			get { return this.mMeasurements; }
			}

                public Dictionary<string, CompuMethod> ConversionMethods
			{
			get { return this.mConversionMethods; }
			}

                public Dictionary<string, CompuTab> ConversionTables
			{
			get { return this.mConversionTables; }
			}

                public Dictionary<string, CompuVTab> VerbalConversionTables
			{
			get { return this.mVerbalConversionTables; }
			}

                public Dictionary<string, CompuVTabRange> VerbalRangeConversionTables
			{
			get { return this.mVerbalRangeConversionTables; }
			}

                public Dictionary<string, Function> Functions
			{
			get { return this.mFunctions; }
			}

                public Dictionary<string, Group> Groups
			{
			get { return this.mGroups; }
			}

                public Dictionary<string, Frame> Frames
			{
			get { return this.mFrames; }
			}

                public Dictionary<string, RecordLayout> RecordLayouts
			{
			get { return this.mRecordLayouts; }
			}

		public Collection<VariantCoding> VariantCodings
			{
			get { return this.mVariantCodings; }
			}

		public Collection<UserRights> UserRights
			{
			get { return this.mUserRights; }
			}

                public Dictionary<string, Unit> Units
			{
			get { return this.mUnits; }
			}

                /// <summary>
                /// Maps an address to every characteristic listed as stored there; a key with
                /// several entries is what SetValueAtSharedAddress acts on.
                /// </summary>
                public Dictionary<int, List<Characteristic>> SharedAddresses
			{
			get { return this.mSharedAddresses; }
			}

                #endregion

                #region V A L U E   H A N D L I N G

                /// <summary>
                /// Looks the address up in the table of the characteristic's own Module, not
                /// necessarily this one, so characteristic.Module must be non-null. An unlisted
                /// address does nothing. Suppose address 100 lists A and B of one type and C of
                /// another. Passing A sets B.Value to A.Value and leaves C alone. A is also in the
                /// list, so A is assigned its own value again.
                /// </summary>
                internal void SetValueAtSharedAddress(Characteristic characteristic)
                        {
                        List<Characteristic> list;
                        if (characteristic.Module.SharedAddresses.TryGetValue(characteristic.Address, out list))
                                {
                                foreach (Characteristic c in list)
                                        {
                                        if (c.CharacteristicType == characteristic.CharacteristicType)
                                                {
                                                c.Value = characteristic.Value;
                                                }
                                        }
                                }
                        }

                #endregion

                #region F I E L D S

                IfData mIfData = new IfData();
                Dictionary<string, Characteristic> mCharacteristics = new Dictionary<string, Characteristic>();
                Dictionary<string, AxisPoints> mAxisPoints = new Dictionary<string, AxisPoints>();
                Dictionary<string, Measurement> mMeasurements = new Dictionary<string, Measurement>();
                Dictionary<string, CompuMethod> mConversionMethods = new Dictionary<string, CompuMethod>();
                Dictionary<string, CompuTab> mConversionTables = new Dictionary<string, CompuTab>();
                Dictionary<string, CompuVTab> mVerbalConversionTables = new Dictionary<string, CompuVTab>();
                Dictionary<string, CompuVTabRange> mVerbalRangeConversionTables = new Dictionary<string, CompuVTabRange>();
                Dictionary<string, Function> mFunctions = new Dictionary<string, Function>();
                Dictionary<string, Group> mGroups = new Dictionary<string, Group>();
		Dictionary<string, Frame> mFrames = new Dictionary<string, Frame>();
		Dictionary<string, RecordLayout> mRecordLayouts = new Dictionary<string, RecordLayout>();
		Collection<VariantCoding> mVariantCodings = new Collection<VariantCoding> ();
		Collection<UserRights> mUserRights = new Collection<UserRights> ();
		Dictionary<string, Unit> mUnits = new Dictionary<string, Unit> ();
                Dictionary<int, List<Characteristic>> mSharedAddresses = new Dictionary<int, List<Characteristic>>();

                #endregion
                }
	}
