/*
 * Models one CAN input channel: where its value sits in a CAN frame (id, extended flag, start and
 * length in bits or bytes, byte order, optional multiplexer) and how raw values map to physical
 * ones through a coefficient array that stores the inverse of factor and offset. Channels are
 * built from a CIF input channel or from a DBC signal through Init. Layout-relevant setters go
 * through SetValue and, on a real change, refresh the parent platform's CAN-in cache and report a
 * CANInConfig change. On project load, checkProjectLoadState runs version-gated migrations in a
 * fixed order. CreateUpdateCommands, IsMappedBySignal and the two sorters compare channels with
 * DBC signals or with each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using App.Properties;
using RaceCon.A2L;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.GuiLayer.Ribbon;
using RcDevices = RaceCon.Model.Devices;

namespace RaceCon.Model.Signals
{
	[Serializable]
	public sealed class ChannelCan : Channel, IMeasSheetDefinition
	{
		/// <summary>
		/// Maps a DBC signal type and size to a channel data type. Float signals always become
		/// FLOAT32 whatever their length; all others are sized by getDataType.
		/// </summary>
		internal static DataTypes GetDataType(DBCFile.SignalType signalType, BitOrByteType bitOrByte, byte dataLength)
		{
			if (signalType == DBCFile.SignalType.Float)
				return DataTypes.FLOAT32;
			else
				return getDataType(signalType == DBCFile.SignalType.Signed, bitOrByte, dataLength);
		}

		/// <summary>
		/// Picks the narrowest integer type for the field width. The width is first turned into
		/// bits, so a BYTE length of 2 becomes 16 bits and gives WORD, while a BIT length of 12
		/// also gives WORD. For a signed field the enum value is incremented, so the code relies on
		/// each signed type directly following its unsigned counterpart in DataTypes.
		/// </summary>
		private static DataTypes getDataType(bool signed, BitOrByteType bitOrByte, byte dataLength)
		{
			int dataLengthBit;
			DataTypes dataType;

			dataLengthBit = bitOrByte == BitOrByteType.BIT ? dataLength : dataLength * 8;

			// Over 16 bits gives LONG, 9 to 16 gives WORD, and anything up to 8, including 0,
			// gives BYTE.
			if (dataLengthBit > 16)
				dataType = DataTypes.LONG;
			else if (dataLengthBit > 8)
				dataType = DataTypes.WORD;
			else
				dataType = DataTypes.BYTE;

			if (signed)
				++dataType;

			return dataType;
		}

		public static string getDisplayTypeName()
		{
			return Resources.strDisplayTypeChannelCan;
		}

		string mName = String.Empty;
		string mDescription = String.Empty;
		double mMin;
		double mMax = 255;
		/// <summary>
		/// Cloned so that changing this channel's coefficients never writes into the shared
		/// standard array. Index 1 holds 1/factor and index 2 holds -offset/factor; toPhysical,
		/// toRaw, ConversionStr and GetFactorOffset all read them that way.
		/// </summary>
		double[] mCoeffs = ECC.StandardCoeffs.Clone() as double[];
		string mUnit = RcSettings.Default.strDefUnitDefault;
		string mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
		ByteOrders mByteOrder = ByteOrders.BigEndian;
		DataTypes mDataType;
		string mMeasSheet;
		bool mAdjustAutomaically;
		SChannelSource mConfig = new SChannelSource();
		long mMultiplexerValue;
		CanInMultiplexerConfig mMultiplexerConfig;
		FrameType mFrameType;

		public ChannelCan()
		{
		}

		public ChannelCan(bool doNotCreateId)
			: base(doNotCreateId)
		{
		}

		internal ChannelCan(string name, string description)
		{
			mName = name;
			mDescription = description;
		}

		/// <summary>
		/// Builds a channel from a CIF input channel. The CIF layout is always byte based, and the
		/// multiplexer, when present, is a single byte at LineNum with big-endian order.
		/// </summary>
		public ChannelCan(CIFFile.CANInputChannel src)
		{
			// The suffix keeps imported names apart from other channels; a null name still yields
			// "_cif".
			mName = src.Name == null ? "_cif" : src.Name + "_cif";
			mDescription = src.Description;
			// Min and max are sorted, so a reversed view range still gives Min <= Max.
			mMin = Math.Min(src.ViewRangeMin, src.ViewRangeMax);
			mMax = Math.Max(src.ViewRangeMin, src.ViewRangeMax);
			mByteOrder = src.DataFormat == 0 ? ByteOrders.BigEndian : ByteOrders.LittleEndian;
			mMultiplexerValue = src.LineCount == ECC.BoolType.True ? src.LineCnt : 0;
			mMultiplexerConfig = src.LineCount == ECC.BoolType.True ? new CanInMultiplexerConfig(ByteOrders.BigEndian, (byte)src.LineNum) : null;
			// Stores the inverse form: with Quantity 0.5 and NullValue 10, index 1 becomes 2 and
			// index 2 becomes -20, so toPhysical turns raw 100 into 60 when index 5 is 1.
			mCoeffs[1] = 1d / src.Quantity;
			mCoeffs[2] = src.NullValue * mCoeffs[1] * -1;

			// The unit and its group are both looked up by id in the base configuration
			// dictionaries.
			ECC.Unit tmp = ECCFile.Instance.BaseCon.UnitsDict[src.UnitID];
			mUnit = tmp.Name;
			mUnitGroup = ECCFile.Instance.BaseCon.UnitGroupsDict[tmp.UnitGroupID].Name;
			mConfig.id = src.CanID;
			mConfig.extendedCanId = src.UseBigSizeCanID == ECC.BoolType.True;
			mConfig.bitOrByte = BitOrByteType.BYTE;
			mConfig.dataStart = (byte)src.MeasuredValue;
			mConfig.timeout = src.Timeout;
			mConfig.defaultValue = src.Alternative;

			// Codes 1 to 3 select unsigned 1, 2 and 4 byte values; the codes 32768 higher select
			// the signed variants. Any other code leaves the default length of 1 and the default
			// data type.
			switch (src.MeasuredType)
			{
				case 1:
					mConfig.dataLength = 1;
					mDataType = DataTypes.BYTE;
					break;
				case 2:
					mConfig.dataLength = 2;
					mDataType = DataTypes.WORD;
					break;
				case 3:
					mConfig.dataLength = 4;
					mDataType = DataTypes.LONG;
					break;
				case 32769:
					mConfig.dataLength = 1;
					mDataType = DataTypes.SBYTE;
					break;
				case 32770:
					mConfig.dataLength = 2;
					mDataType = DataTypes.SWORD;
					break;
				case 32771:
					mConfig.dataLength = 4;
					mDataType = DataTypes.SLONG;
					break;
			}
		}

		internal ChannelCan(DBCFile.DBCSignal src)
		{
			Init(src);
		}

		/// <summary>
		/// <see cref="Channel.MeasSheet"/>.
		/// </summary>
		[TypeConverter(typeof(MeasViewTC))]
		[FilterAttribute]
		[DefaultValue(null)]
		[Category("Channel properties")]
		[DisplayName("Measurement Sheet")]
		[Description("Defines the name of the measurement sheet where the channel's view will be created.")]
		public string MeasSheet
		{
			get { return this.mMeasSheet; }
			set
			{
				SetValue(ref this.mMeasSheet, value, false);
			}
		}

		[Category("Channel properties")]
		[Description("The name of the channel.")]
		[FilterAttribute]
		public override string Name
		{
			get { return mName; }
			set
			{
				// Linked logging and telemetry channels are renamed only for a real change made
				// outside deserialization, so loading a project does not rename them.
				if (SetValue(ref this.mName, value, true) && !IsDeserializing)
				{
					foreach (BoxElement elem in getLinkedElements())
					{
						if (elem is RcDevices.LoggingChannel ||
							elem is RcDevices.TelemetryChannel)
						{
							// Each linked element gets a name that is valid within its own parent,
							// which may differ from this channel's name.
							elem.Name = elem.GetValidName(this.mName, elem.Parent);
						}
					}
					deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
				}
			}
		}

		[DefaultValue("")]
		public override string Description
		{
			get { return this.mDescription; }
			set
			{
				SetValue(ref this.mDescription, value, false);
			}
		}

		[PrintAttribute("Min")]
		public override double Min
		{
			get { return this.mMin; }
			set
			{
				SetValue(ref this.mMin, value, DeviceConfigPart.CANInConfig);
			}
		}

		[Print("Max")]
		public override double Max
		{
			get { return this.mMax; }
			set
			{
				SetValue(ref this.mMax, value, DeviceConfigPart.CANInConfig);
			}
		}

		[Browsable(false)]
		public override double[] Coeffs
		{
			get
			{
				return this.mCoeffs;
			}
			set
			{
				// Equal arrays are skipped, so assigning the same coefficients records no change.
				if (mCoeffs.AsSpan().SequenceEqual(value))
					return;

				SetValue(ref mCoeffs, value, DeviceConfigPart.CANInConfig);
			}
		}

		[Print("Conversion")]
		[XmlIgnore]
		[Filter]
		public override string ConversionStr
		{
			get
			{
				// Works on a copy and turns the stored inverse form back into factor and offset:
				// with index 1 at 2 and index 2 at -20, the copy gets factor 0.5 and offset -(0.5
				// * -20) = 10. The formula's x is then replaced by the channel name.
				double[] newCoeffs = mCoeffs.Clone() as double[];
				newCoeffs[1] = 1 / newCoeffs[1];
				newCoeffs[2] = -(newCoeffs[1] * newCoeffs[2]);
				return FormulaEvaluator.replaceDesignator(Coeff2Str.getFromCoeffs(newCoeffs[0], newCoeffs[1], newCoeffs[2], newCoeffs[3], newCoeffs[4], newCoeffs[5]), "x", mName);
			}
			// The string is derived from the coefficients, so assignments are ignored.
			set
			{
				// Do nothing
			}
		}

		[XmlIgnore]
		[FilterAttribute(FilterKind.Old)]
		public override string Quantisation
		{
			get
			{
				return getQuantisationStr();
			}
		}

		[PrintAttribute("Unit")]
		[ReadOnly(true)]
		[DefaultValue("none")]
		public override string Unit
		{
			get { return this.mUnit; }
			set
			{
				SetValue(ref mUnit, value, DeviceConfigPart.CANInConfig);
			}
		}

		[ReadOnly(true)]
		[DefaultValue("none")]
		public override string UnitGroup
		{
			get { return this.mUnitGroup; }
			set
			{
				SetValue(ref mUnitGroup, value, DeviceConfigPart.CANInConfig);
			}
		}

		[PrintAttribute]
		[Category("Channel properties")]
		[Description("The byte order of the channel value.")]
		[Filter]
		[Browsable(true)]
		[DefaultValue(ByteOrders.BigEndian)]
		public override ByteOrders ByteOrder
		{
			get { return this.mByteOrder; }
			set { SetValue(ref mByteOrder, value, DeviceConfigPart.CANInConfig); }
		}

		[ReadOnly(true)]
		public override DataTypes DataType
		{
			get { return this.mDataType; }
			set { SetValue(ref mDataType, value, DeviceConfigPart.CANInConfig); }
		}

		/// <summary>
		/// Opens the CAN input dialog unless the channel is protected. Only an OK with a non-empty
		/// change set is pushed onto the command stack, as one undoable action list, and only then
		/// does it return true.
		/// </summary>
		protected override bool RequestEditingInternal(object sender)
		{
			if (IsProtected(false))
			{
				return false;
			}
			else
			{
				ChannelContainer parent = getParent<ChannelContainer>();
				using (CANInMsgDlg dlg = new CANInMsgDlg(parent, this))
				{
					if (dlg.ShowDialog(TaskDialog.TopmostFormHandle) == DialogResult.OK)
					{
						List<ICmd> changeSet = dlg.GetChangeSet();

						if (changeSet.Any())
						{
							CmdStack.add(new CmdActionList(changeSet, Resources.strCanInChg), true);
							return true;
						}
					}

					return false;
				}
			}
		}

		/// <summary>
		/// Derives both values from the inverse coefficients: offset is -index2/index1 and factor
		/// is index5/index1. With index 1 at 2, index 2 at -20 and index 5 at 1, that gives factor
		/// 0.5 and offset 10.
		/// </summary>
		public override double GetFactorOffset(out double offset)
		{
			offset = -(mCoeffs[2] / mCoeffs[1]);

			return mCoeffs[5] / mCoeffs[1];//Factor
		}

		public override bool CanChangeProtectionState
		{
			get
			{
				return true;
			}
		}

		public override bool isNameEditable()
		{
			return !IsProtected(false);
		}

		public override bool canCopy()
		{
			return true;
		}

		public override bool canDelete()
		{
			return !IsProtected(false);
		}

		public override bool canExport()
		{
			return true;
		}

		public override void paste(List<BoxElement> elements)
		{
			CmdStack.add(new CmdPasteNode(Parent, elements), true);
		}

		#region Translation

		[XmlIgnore]
		[Browsable(false)]
		public override uint Address
		{
			// The address is recomputed by the owning platform on each read; a channel outside a
			// platform reports 0.
			get
			{
				Platform platform = getDevice() as RcDevices.Platform;
				return platform?.getCanInChannelAddress(this)??0u;
			}
			set
			{
				// Do nothing, the address must be calculated before each usage
			}
		}

		[XmlIgnore]
		public override string StrAddress
		{
			get
			{
				return base.StrAddress;
			}
		}

		/// <summary>
		/// Gets the bitmask used for channel value interpretation
		/// </summary>
		public override ulong getBitmask()
		{
			// Byte fields and signed bit fields use the base mask. Unsigned bit fields mask
			// exactly their width, so 12 bits give 2^12 - 1 = 4095. Any other representation
			// throws.
			switch (BitOrByte)
			{
				case BitOrByteType.BYTE:
					return base.getBitmask();
				case BitOrByteType.BIT:
					if (this.isSigned())
					{
						return base.getBitmask();
					}
					return (ulong)(Math.Pow(2, DataLength)) - 1;
				default:
					throw new NotSupportedException(BitOrByte.ToString());
			}
		}

		#endregion Translation

		public override bool hasDocument()
		{
			return false;
		}

		public override FilterElementType getFilterType()
		{
			return FilterElementType.ChannelCANIN;
		}

		public override Image getImageSmall2D()
		{
			if (isLinked())
				return Resources.channel_canin_16_linked;
			else
				return Resources.channel_canin_16;
		}

		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			List<ToolStripItem> list = base.getCMItems(ribbonView);
			getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste |
				BasicBoxElementTasks.Properties, list);

			// Protected or hidden channels get only the basic items; otherwise an edit item and a
			// separator are inserted at the top, the edit item first.
			if (IsProtected(false) || !isDataVisible())
			{
				return list;
			}

			list.Insert(0, new ToolStripSeparator());
			list.Insert(0, new ToolStripMenuItem(Resources.strEditCanIn, Resources.canChnEdit, OnEditChannelClick)
			{
				Tag = TaskCapability.NotMultiSelect
			});
			return list;
		}

		public void OnEditChannelClick(object sender, EventArgs e)
		{
			this.RequestEditing(sender);
		}

		/// <summary>
		/// Delegates with endianness change off and a full mask.
		/// </summary>
		internal override double AddSample(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp = false)
		{
			return this.AddSampleImpl(data, ref offset, false, ref ts, isMasterTimestamp, ulong.MaxValue);
		}

		public uint getRawCANId()
		{
			// Combines the id and the extended flag into the raw id used for lookups, comparisons
			// and sorting.
			return DBCFile.buildRawCANId(mConfig.id, mConfig.extendedCanId);
		}

		public override double toPhysical(double rawValue)
		{
			// Raw to physical through the inverse coefficients; toRaw below is its algebraic
			// inverse, so toRaw(toPhysical(x)) returns x when index 1 and index 5 are non-zero.
			return (mCoeffs[5] * rawValue - mCoeffs[2]) / mCoeffs[1];
		}

		public override double toRaw(double physicalValue)
		{
			return (mCoeffs[1] * physicalValue + mCoeffs[2]) / mCoeffs[5];
		}

		public override string toToolTipText()
		{
			// Hidden channels get an empty tooltip.
			if (!isDataVisible(false))
				return string.Empty;

			StringBuilder sbTemp = new StringBuilder();

			if (!string.IsNullOrEmpty(mDescription))
				sbTemp.Append(mDescription + "\n\n");

			double offset, factor;
			// Quantisation is left out for float types.
			switch (DataType)
			{
				case DataTypes.FLOAT32:
				case DataTypes.FLOAT64:
					break;
				default:
					sbTemp.Append("Quantisation:\t" + Quantisation + "\n");
					break;
			}

			sbTemp.Append(string.Format("Limits:\t{0}..{1}\n", Min, Max));
			sbTemp.Append("Format:\t" + Format + "\n");
			factor = this.GetFactorOffset(out offset);
			sbTemp.Append(string.Format("Factor:\t{0}\n", factor));
			sbTemp.Append(string.Format("Offset:\t{0}\n", offset));
			sbTemp.Append("Data type:\t" + EnumDesc.GetDescription(DataType) + "\n\n");

			// The address line appears only when the platform reports a non-zero address.
			uint addr = Address;
			if (addr != 0)
				sbTemp.Append("Address:\t" + StrAddress + "\n");

			CanBus bus = getParent<CanBus>();
			if (bus != null)
			{
				sbTemp.Append("CAN Interface:\t" + bus.Name + "\n");
			}

			// The CAN id is printed in hex, marked when it is extended.
			if (mConfig.extendedCanId)
				sbTemp.Append($"CAN Id:\t{mConfig.id:X} (extended)\n");
			else
				sbTemp.Append($"CAN Id:\t{mConfig.id:X}\n");
			sbTemp.Append("CAN byteorder:\t" + EnumDesc.GetDescription(mByteOrder) + "\n");
			appendMeasrateTooltipText(sbTemp);

			// Tab stops are applied to the finished text as a whole.
			sbTemp = new StringBuilder(Conversion.addStandardTabsstops(sbTemp.ToString()));

			return sbTemp.ToString();
		}

		public override PrintType getPrintType()
		{
			return PrintType.Standard;
		}

		protected override BoxElement GetNameUniqueRegion(BoxElement parent)
		{
			// Ignores the parent and always returns the same region, so name uniqueness is checked
			// in one region for all CAN channels rather than per parent.
			return BoxElement.mBox;
		}

		/// <summary>
		/// Runs load-time migrations from oldest to newest, each gated on the version that last
		/// wrote the project, so later steps see data already upgraded by earlier ones. It returns
		/// true when any step changed or reported something.
		/// </summary>
		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool bRes = false;

			if (versionLastWritten < mRCVersion1_5_0_35)
			{
				bRes = convertDatabaseToVersion1_5_0_35(versionLastWritten, parentElement);
			}
			if (versionLastWritten < mRCVersion1_6_0_14)
			{
				// Only the exact unit "G" is lowered; other spellings stay as they are.
				if (mUnit == "G")
				{
					mUnit = mUnit.ToLower();
					bRes = true;
				}
			}

			// The base check always runs, and its result is combined with bRes.
			bRes = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport) || bRes;

			if (versionLastWritten < mRCVersion1_7_0_7)
			{
				// The conversion always runs, and its result is combined with bRes.
				bRes = convertDatabaseToVersion1_7_0_7() || bRes;
			}

			// Clamps the field so it fits in the frame: 8 bytes or 64 bits. A BYTE field starting
			// at 6 with length 4 ends at 10, so its length is cut to 2 and a warning is logged.
			// The multiplexer field gets the same check.
			if (versionLastWritten <= mRCVersion1_7_0_9)
			{
				int typeMaxLength = mConfig.bitOrByte == BitOrByteType.BYTE ? 8 : 64;

				if ((mConfig.dataStart + mConfig.dataLength) > typeMaxLength)
				{
					MessageModel.AddLogMessage(LogLevel.Warning, $"Adjusted wrong datalength from {mConfig.dataLength} to {typeMaxLength - mConfig.dataStart}.", this);
					mConfig.dataLength = (byte)(typeMaxLength - mConfig.dataStart);
					bRes = true;
				}

				if (mMultiplexerConfig != null)
				{
					typeMaxLength = mMultiplexerConfig.BitOrByte == BitOrByteType.BYTE ? 8 : 64;

					if ((mMultiplexerConfig.DataStart + mMultiplexerConfig.DataLength) > typeMaxLength)
					{
						MessageModel.AddLogMessage(LogLevel.Warning, $"Adjusted wrong multiplexer datalength from {mMultiplexerConfig.DataLength} to {typeMaxLength - mMultiplexerConfig.DataStart}.", this);
						mMultiplexerConfig.DataLength = (byte)(typeMaxLength - mMultiplexerConfig.DataStart);
						bRes = true;
					}
				}
			}

			if (versionLastWritten <= mRCVersion2_0_0_7)
			{
				// The literal group name "default" is replaced by the configured default group.
				if (mUnitGroup == "default")
				{
					mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
					bRes = true;
				}
			}

			if (versionLastWritten <= mRCVersion2_5_4828_04)
			{
				// Non-float types are recomputed from sign and width, so a stored type that no
				// longer matches the layout is corrected; FLOAT32 is kept as is.
				if (mDataType != DataTypes.FLOAT32)
				{
					DataTypes newType = getDataType(isSigned(), BitOrByte, DataLength);

					if (mDataType != newType)
					{
						mDataType = newType;
						bRes = true;
					}
				}
			}

			if (versionLastWritten < mRCVersion2_5_5_6)
			{
				// The description is rebuilt through the DBC helper; the result counts as a change
				// only when the helper reports an error.
				Description = DBCFile.BuildDescription(new StringBuilder(Description), out var hasError).ToString();
				if (hasError)
					bRes = true;
			}

			return bRes;
		}

		#region ChannelContainer specific properties

		[Browsable(false)]
		[XmlAttribute]
		[DefaultValue(false)]
		public bool AdjustAutomatically
		{
			get { return this.mAdjustAutomaically; }
			set
			{
				SetValue(ref this.mAdjustAutomaically, value);
			}
		}

		#endregion ChannelContainer specific properties

		#region CAN specific properties

		[XmlIgnore]
		[ReadOnly(true)]
		[Filter]
		[Category("Channel properties")]
		[DisplayName("CAN id")]
		[Description("The CAN id of the channel.")]
		public string CANIdToHex
		{
			get
			{
				return CanMessage.CanIdToHexStr(getRawCANId());
			}
		}

		/// <summary>
		/// Gives direct access to the layout record; assigning it replaces the record without
		/// SetValue, so no cache refresh or change report follows.
		/// </summary>
		[Browsable(false)]
		public SChannelSource channelSource
		{
			get
			{
				return mConfig;
			}
			set
			{
				mConfig = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public uint CanId
		{
			get { return this.mConfig.id; }
			set
			{
				// Cache refresh and change report happen only when the value really changes;
				// CanId, Extended, BitOrByte and DataStart all follow this pattern.
				if (!SetValue(ref this.mConfig.id, value))
				{
					return;
				}

				getParent<Platform>()?.updateCANInCache();
				deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		[DefaultValue(false)]
		public bool Extended
		{
			get { return this.mConfig.extendedCanId; }
			set
			{
				if (!SetValue(ref this.mConfig.extendedCanId, value))
				{
					return;
				}
				getParent<Platform>()?.updateCANInCache();
				deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[PrintAttribute]
		[Category("Channel properties")]
		[Description("The timeout value of the channel.")]
		[ReadOnly(true)]
		[Filter]
		[DefaultValue(0)]
		public uint Timeout
		{
			get { return this.mConfig.timeout; }
			set
			{
				SetValue(ref this.mConfig.timeout, value, DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[PrintAttribute("Default")]
		[ReadOnly(true)]
		[Filter]
		[DefaultValue(0)]
		[Category("Channel properties")]
		[DisplayName("Default value")]
		[Description("The timeout default value of the channel.")]
		public double DefaultValue { get { return mConfig.defaultValue; } set { SetValue(ref this.mConfig.defaultValue, value, DeviceConfigPart.CANInConfig); } }

		[XmlIgnore]
		[PrintAttribute]
		[ReadOnly(true)]
		[Filter]
		[Category("Channel properties")]
		[DisplayName("Representation")]
		[Description("The data representation of the channel.")]
		public BitOrByteType BitOrByte
		{
			get { return mConfig.bitOrByte; }
			set
			{
				if (!SetValue(ref mConfig.bitOrByte, value))
				{
					return;
				}

				getParent<Platform>()?.updateCANInCache();
				deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[Filter]
		[ReadOnly(true)]
		[PrintAttribute("Start")]
		[Category("Channel properties")]
		[DisplayName("Data start")]
		[Description("The data start value of the channel.")]
		public ushort DataStart
		{
			get { return mConfig.dataStart; }
			set
			{
				if (!SetValue(ref mConfig.dataStart, value, DeviceConfigPart.CANInConfig))
				{
					return;
				}

				getParent<Platform>()?.updateCANInCache();
				deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[Filter]
		[ReadOnly(true)]
		[PrintAttribute("Length")]
		[Category("Channel properties")]
		[DisplayName("Data GetLength")]
		[Description("The data length of the channel.")]
		public byte DataLength
		{
			get { return mConfig.dataLength; }
			set { SetValue(ref mConfig.dataLength, value, DeviceConfigPart.CANInConfig); }
		}

		[ReadOnly(true)]
		[Filter]
		[DefaultValue(0)]
		[Category("Channel properties")]
		[DisplayName("Multiplexer value")]
		[Description("The multiplexer value of the channel.")]
		public long MultiplexerValue
		{
			get { return mMultiplexerValue; }
			set
			{
				// While deserializing, the new value is stored but the platform cache is not
				// refreshed and no change is reported.
				if (!(SetValue(ref mMultiplexerValue, value)) || IsDeserializing)
				{
					return;
				}

				getParent<Platform>()?.updateCANInCache();
				deviceConfigurationChanged(DeviceConfigPart.CANInConfig);
			}
		}

		[XmlIgnore]
		[Category("Channel properties")]
		[DisplayName("Signal type")]
		[Description("The signal type of the channel.")]
		[ReadOnly(true)]
		[Filter]
		public CanBus.CanSignalTypes SignalType
		{
			get
			{
				// A channel counts as multiplexed exactly when it has a multiplexer config; the
				// multiplexer value alone does not decide it.
				if (this.mMultiplexerConfig != null)
				{
					return CanBus.CanSignalTypes.MultiplexedSignal;
				}
				return CanBus.CanSignalTypes.Signal;
			}
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public CanInMultiplexerConfig MultiplexerConfig
		{
			get
			{
				return this.mMultiplexerConfig;
			}
			set
			{
				SetValue(ref this.mMultiplexerConfig, value, DeviceConfigPart.CANInConfig, true);
			}
		}

		[XmlAttribute]
		[Filter]
		[Category("Channel properties")]
		[DefaultValue(FrameType.CAN20)]
		public FrameType FrameType
		{
			get { return this.mFrameType; }
			set
			{
				SetValue(ref this.mFrameType, value, DeviceConfigPart.CANInConfig, true);
			}
		}

		internal CanInConfig Config
		{
			get
			{
				// Returns a new snapshot of the layout and id on each read, so later changes to
				// the channel do not reach an earlier snapshot.
				return new CanInConfig(this);
			}
		}

		#endregion CAN specific properties

		#region calculation methods

		/// <summary>
		/// Converts the start to bits through Channel.ToBit, so bit and byte channels can be
		/// compared on one scale, as IsMappedBySignal and the sorters do.
		/// </summary>
		public ushort getStartBit()
		{
			return Channel.ToBit(this.DataStart, this.BitOrByte);
		}

		public byte getBitLength()
		{
			return Channel.ToBit(this.DataLength, this.BitOrByte);
		}

		/// <summary>
		/// Factor (rate) and offset (bias) of the conversion, taken back from the inverse
		/// coefficients Init stores: index 1 is 1/factor and index 2 is -offset/factor.
		/// </summary>
		public double getRate() => 1d / mCoeffs[1];

		public double getBias() => -mCoeffs[2] / mCoeffs[1];

		/// <summary>A copy of the coefficients that an editor may change.</summary>
		internal double[] GetChannelCoeffs() => (double[])mCoeffs.Clone();

		/// <summary>
		/// For a bit-based multiplexer the start bit is divided down to its byte, so bit 13 gives
		/// byte 1; without a multiplexer ushort.MaxValue is returned.
		/// </summary>
		public ushort getMultiplexerStartByte()
		{
			if (this.mMultiplexerConfig != null)
				return this.mMultiplexerConfig.BitOrByte == BitOrByteType.BIT ? (ushort)(this.mMultiplexerConfig.DataStart / 8) : this.mMultiplexerConfig.DataStart;
			else
				return ushort.MaxValue;
		}

		/// <summary>
		/// Gets all CAN channels with this Id key.
		/// </summary>
		/// <param name="idKey">The full can id.</param>
		internal List<ChannelCan> getMultiplexedCanChannelsByRawCanId(uint idKey)
		{
			// Looks only at direct children of this channel's parent, so channels under other
			// parents are never returned; without a parent the result is null.
			BoxElement parent = Parent;
			if (parent == null)
			{
				return null;
			}

			return parent.
				getDirectBoxElementList<ChannelCan>().
				Where(x => x.SignalType == CanBus.CanSignalTypes.MultiplexedSignal && x.getRawCANId() == idKey).
				ToList();
		}

		/// <summary>
		/// Moves the legacy row-counter fields into the multiplexer model. A position of 0xff means
		/// no multiplexer and leaves everything unchanged.
		/// </summary>
		private bool convertDatabaseToVersion1_7_0_7()
		{
			if (mConfig.rowCtrPos == 0xff)
			{
				return false;
			}

			// Old versions used from 1..X now we start with 0..X-1
			byte pos = this.getRowCtrVal(mConfig.rowCtrPos);
			// Both legacy values are shifted from 1-based to 0-based, and the legacy fields are
			// then reset so the conversion is not repeated.
			uint multiplexerValue = this.getRowCtrVal(mConfig.rowCtrVal);
			mConfig.rowCtrPos = 0xff;
			mConfig.rowCtrVal = 0;

			// Check if we already have a multiplexer configured for this Id
			CanInMultiplexerConfig config = this.getMultiplexedCanChannelsByRawCanId(this.getRawCANId()).
				FirstOrDefault(x => x != this)?.MultiplexerConfig;

			if (config == null)
			{
				this.mMultiplexerValue = multiplexerValue;
				this.mMultiplexerConfig = new CanInMultiplexerConfig(this.ByteOrder, pos);
				return true;
			}

			// The sibling's config is cloned only when it starts at the same position; otherwise
			// this channel's multiplexer is dropped with a warning, and the method still reports a
			// change.
			if (pos == config.DataStart)
			{
				this.mMultiplexerValue = multiplexerValue;
				this.mMultiplexerConfig = config.Clone() as CanInMultiplexerConfig;
			}
			else
				MessageModel.AddLogMessage(LogLevel.Warning, "Multiplexer removed from \"" + this.Name + "\".");

			return true;
		}

		private byte getRowCtrVal(byte val)
		{
			// Values from 1 to 254 are lowered by one, so 3 becomes 2; 0 and 255 pass through
			// unchanged.
			if (val > 0 && val < 255)
				return (byte)(val - 1);
			else
				return val;
		}

		/// <summary>
		/// Flags odd byte lengths above 1 and bit lengths above 32: a 3-byte field logs a warning
		/// naming 2, a 40-bit field one naming 32. Either case returns true; lengths within the
		/// limits return false.
		/// </summary>
		private bool convertDatabaseToVersion1_5_0_35(ApplicationVersion versionLastWritten, BoxElement parentElement)
		{
			switch (mConfig.bitOrByte)
			{
				case BitOrByteType.BYTE:
					if (mConfig.dataLength > 1)
					{
						int nInvalid = mConfig.dataLength % 2;
						if (nInvalid > 0)
						{
							int nCorrected = mConfig.dataLength - nInvalid;
							MessageModel.AddLogMessage(LogLevel.Warning, $"Adjusted wrong datalength (Bytes) from {mConfig.dataLength} to {nCorrected}.", this);
							return true;
						}
					}

					break;
				case BitOrByteType.BIT:
					if (mConfig.dataLength > 8)
					{
						int nMaxLen = 32;
						if (mConfig.dataLength > nMaxLen)
						{
							int nCorrected = 32;
							MessageModel.AddLogMessage(LogLevel.Warning, $"Adjusted wrong datalength (Bits) from {mConfig.dataLength} to {nCorrected}.", this);
							return true;
						}
					}

					break;
			}

			return false;
		}

		public int getCanInterfaceIndex()
		{
			// Channels outside a CAN bus are placed on interface 0 for sorting.
			CanBus parent = getParent<CanBus>();
			if (parent == null)
			{
				return 0;
			}

			return parent.InterfaceIndex;
		}

		/// <summary>
		/// Comparison for sorting
		/// </summary>
		internal static int SorterV1(ChannelCan x, ChannelCan y)
		{
			// Orders by interface index, raw CAN id, multiplexer value, start bit and finally the
			// element id, so two distinct channels compare equal only when they share an element
			// id.
			int res;
			if ((res = x.getCanInterfaceIndex().CompareTo(y.getCanInterfaceIndex())) == 0)
			{
				if ((res = x.getRawCANId().CompareTo(y.getRawCANId())) == 0)
				{
					if ((res = x.MultiplexerValue.CompareTo(y.MultiplexerValue)) == 0)
					{
						if ((res = x.getStartBit().CompareTo(y.getStartBit())) == 0)
						{
							if ((res = x.Id.Id.CompareTo(y.Id.Id)) == 0)
							{
								return 0;
							}
						}
					}
				}
			}

			return res;
		}

		/// <summary>
		/// Comparison for sorting.
		/// </summary>
		/// <remarks>Combined with an index on the Platform all channels on each
		/// interface with same raw - can id are combined beginning with a Signal. Order of signals
		/// is not relevant. If a multiplexer is combined with plain signals they are
		/// arranged starting with a signal with same ID.</remarks>
		internal static int SorterV2(ChannelCan x, ChannelCan y)
		{
			// Raw id comes before interface index here, so equal ids on different interfaces sit
			// next to each other. The multiplexer value is compared only when both channels are
			// multiplexed; plain signals go straight to start bit and element id.
			int res;
			if ((res = x.getRawCANId().CompareTo(y.getRawCANId())) == 0)
			{
				if ((res = x.getCanInterfaceIndex().CompareTo(y.getCanInterfaceIndex())) == 0)
				{
					if ((res = x.SignalType.CompareTo(y.SignalType)) == 0)
					{
						if (x.SignalType == CanBus.CanSignalTypes.MultiplexedSignal &&
							(res = x.MultiplexerValue.CompareTo(y.MultiplexerValue)) != 0)
						{
							// In case of a multiplexed channel we compare also the row ctr value.
							return res;
						}

						if ((res = x.getStartBit().CompareTo(y.getStartBit())) == 0)
						{
							if ((res = x.Id.Id.CompareTo(y.Id.Id)) == 0)
							{
								return 0;
							}
						}
					}
				}
			}

			return res;
		}

		#endregion calculation methods

		#region structs

		/// <summary>
		/// This data structure contains specific data that is used only for CAN communication.
		/// It also contains some data of the <see cref="ChannelCan"/> class because it has to
		/// be cloneable.
		/// </summary>
		[Serializable]
		public sealed class SChannelSource
		{
			/// <summary>
			/// The fields are public so the XML serializer writes them directly; rowCtrPos and
			/// rowCtrVal hold the legacy row-counter layout that convertDatabaseToVersion1_7_0_7
			/// moves into the multiplexer config.
			/// </summary>
			public uint id;
			[DefaultValue(false)]
			public bool extendedCanId;
			[DefaultValue(0)]
			public uint timeout;
			[DefaultValue(0)]
			public double defaultValue;
			[DefaultValue(BitOrByteType.BYTE)]
			public BitOrByteType bitOrByte;
			[DefaultValue((byte)0xff/* no muliplexer */)]
			public byte rowCtrPos = 0xff;
			[DefaultValue(0)]
			public byte rowCtrVal;
			public ushort dataStart;
			public byte dataLength = 1;
		}

		#endregion structs

		/// <summary>
		/// Snapshot of a channel's layout plus CAN id and extended flag, taken through the base
		/// constructor that copies the channel fields.
		/// </summary>
		internal sealed class CanInConfig : CanInMultiplexerConfig
		{
			public CanInConfig(ChannelCan chn) : base(chn)
			{
				this.CanId = chn.CanId;
				this.Extended = chn.Extended;
			}

			public uint CanId;
			public bool Extended;
		}

		public class CanInMultiplexerConfig
		{
			public CanInMultiplexerConfig()
			{ }

			internal CanInMultiplexerConfig(ByteOrders byteOrder, ushort dataStart)
			{
				this.ByteOrder = byteOrder;
				this.DataStart = dataStart;
				this.DataLength = 1;
			}

			internal CanInMultiplexerConfig(DBCFile.DBCSignal chn)
			{
				// A DBC big-endian flag maps to LittleEndian and the reverse, the same mapping
				// that Init uses for the channel itself.
				this.ByteOrder = chn.BigEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian;
				// Bit representation is chosen when the start or length is not a multiple of 8.
				// Start 16 with length 8 becomes BYTE start 2 and length 1; start 4 with length 4
				// stays BIT.
				this.BitOrByte = chn.DataLength % 8 > 0 || chn.DataStart % 8 > 0
					? BitOrByteType.BIT : BitOrByteType.BYTE;
				this.DataStart = (ushort)(this.BitOrByte == BitOrByteType.BIT ?
					chn.DataStart : chn.DataStart / 8);
				this.DataLength = (byte)(this.BitOrByte == BitOrByteType.BIT ?
					chn.DataLength : chn.DataLength / 8);
			}

			private protected CanInMultiplexerConfig(ChannelCan chn)
			{
				this.ByteOrder = chn.ByteOrder;
				this.DataType = chn.DataType;
				this.BitOrByte = chn.BitOrByte;
				this.DataStart = chn.DataStart;
				this.DataLength = chn.DataLength;
			}

			// Due to some issues in DeviceConfigurationWriter we need a
			// valid equals operation
			public override bool Equals(object obj)
			{
				if (!(obj is CanInMultiplexerConfig cfgToCompare))
				{
					return false;
				}

				// Compares only the layout fields; Factor and Offset are not part of equality.
				return cfgToCompare.ByteOrder == this.ByteOrder &&
					cfgToCompare.DataType == this.DataType &&
					cfgToCompare.BitOrByte == this.BitOrByte &&
					cfgToCompare.DataStart == this.DataStart &&
					cfgToCompare.DataLength == this.DataLength;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			public bool isSigned()
			{
				// Float types count as signed along with the signed integer types.
				switch (DataType)
				{
					case DataTypes.SBYTE:
					case DataTypes.SWORD:
					case DataTypes.SLONG:
					case DataTypes.FLOAT32:
					case DataTypes.FLOAT64:
						return true;
					default:
						return false;
				}
			}

			public byte DataLength = 1;
			public ushort DataStart;
			public ByteOrders ByteOrder;
			public DataTypes DataType;
			public BitOrByteType BitOrByte;
			/// <summary>
			/// <see cref="ChannelRuntimeBase.Offset"/>
			/// </summary>
			[XmlAttribute]
			[DefaultValue(0d)]
			public double Offset;
			/// <summary>
			/// <see cref="ChannelRuntimeBase.Factor"/>
			/// </summary>
			[XmlAttribute]
			[DefaultValue(1d)]
			public double Factor = 1;

			public object Clone()
			{
				// Unlike Equals, the clone also carries Factor and Offset.
				return new CanInMultiplexerConfig
				{
					ByteOrder = this.ByteOrder,
					DataType = this.DataType,
					BitOrByte = this.BitOrByte,
					DataStart = this.DataStart,
					DataLength = this.DataLength,
					Factor = this.Factor,
					Offset = this.Offset
				};
			}

			public ushort getStartBit()
			{
				return Channel.ToBit(this.DataStart, this.BitOrByte);
			}

			public byte getBitLength()
			{
				return Channel.ToBit(this.DataLength, this.BitOrByte);
			}

			/// <summary>Largest raw value the multiplexer field holds, e.g. 15 for 4 bits.</summary>
			public uint getMaxMuxValue() => (uint)(Math.Pow(2, getBitLength()) - 1);

			/// <summary>
			/// The minimum is the offset and the maximum is 2^bits times factor minus 1 plus
			/// offset: 4 bits, factor 1 and offset 0 give 0..15, and offset 10 gives 10..25. Both
			/// are truncated to whole numbers.
			/// </summary>
			public void GetLimits(out long min, out long max)
			{
				min = (long)this.Offset;
				max = (long)(Math.Pow(2, getBitLength()) * Factor - 1 + Offset);
			}
		}

		public override bool IsDisabled
		{
			get
			{
				// A channel is disabled exactly when its parent CAN bus is; without a bus it is
				// enabled.
				return this.getParent<CanBus>()?.IsDisabled ?? false;
			}
		}

		public override T Accept<T>(IImportVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override VisibilityType getVisibilityType(bool testHidden = true)
		{
			// A disabled bus hides its channels only when hidden-state testing is requested;
			// otherwise the base visibility applies.
			if (!testHidden || !(getParent<CanBus>()?.IsDisabled ?? false))
				return base.getVisibilityType(testHidden);

			return VisibilityType.None;
		}

		/// <summary>
		/// Fills the channel from a DBC signal and also serves CreateUpdateCommands, which compares
		/// against a channel built this way.
		/// </summary>
		internal void Init(DBCFile.DBCSignal src)
		{
			mName = src.Name;
			mDescription = src.Description;
			mUnit = src.Unit;
			mMin = Math.Min(src.Min, src.Max);
			mMax = Math.Max(src.Min, src.Max);

			// The unit may be replaced by its nearest known form; when no group is found, both
			// unit and group fall back to the defaults.
			string strTemp = ECCFile.Instance.BaseCon.getNearestUnitGroupFromUnitName(ref mUnit);
			if (!String.IsNullOrEmpty(strTemp))
				mUnitGroup = strTemp;
			else
			{
				mUnit = RcSettings.Default.strDefUnitDefault;
				mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
			}

			mByteOrder = src.BigEndian ? ByteOrders.LittleEndian : ByteOrders.BigEndian;
			// Without a row-counter signal the channel has no multiplexer and its multiplexer
			// value is 0.
			mMultiplexerValue = (uint)(src.RowCtrSignal != null ? src.RowCtrVal : 0);
			mMultiplexerConfig = src.RowCtrSignal != null ?
				new CanInMultiplexerConfig(src.RowCtrSignal) : null;
			// Stores the inverse form as in the CIF constructor: factor 0.25 and offset -40 give
			// index 1 = 4 and index 2 = 160.
			mCoeffs[1] = 1d / src.Factor;
			mCoeffs[2] = src.Offset * mCoeffs[1] * -1;

			mConfig.id = src.Id;
			mConfig.extendedCanId = src.ExtendedId;
			// DBC positions arrive in bits; byte-aligned fields are divided by 8, so start 16 and
			// length 16 become byte 2 and length 2.
			mConfig.bitOrByte = src.DataLength % 8 > 0 || src.DataStart % 8 > 0
				? BitOrByteType.BIT : BitOrByteType.BYTE;
			mConfig.dataStart = src.DataStart;
			mConfig.dataLength = src.DataLength;
			if (mConfig.bitOrByte == BitOrByteType.BYTE)
			{
				mConfig.dataStart /= 8;
				mConfig.dataLength /= 8;
			}
			mConfig.timeout = 0;
			mConfig.defaultValue = 0;

			// The data type is derived after the conversion, so the length passed matches the
			// chosen representation.
			mDataType = GetDataType(src.SignalType, mConfig.bitOrByte, mConfig.dataLength);
			mFrameType = src.Msg.FrameType;
		}

		internal IEnumerable<ICmd> CreateUpdateCommands(DBCFile.DBCSignal signal)
		{
			// Builds a throwaway channel from the signal and emits one value-change command for
			// each property that differs; the name and the frame-independent CIF settings are not
			// compared.
			var updated = new ChannelCan(false);
			updated.Init(signal);

			var changes = new List<ICmd>();

			if (Description != updated.Description)
				changes.Add(new CmdValueChanged(this, nameof(Description), Description, updated.Description));
			if (Unit != updated.Unit)
				changes.Add(new CmdValueChanged(this, nameof(Unit), Unit, updated.Unit));
			if (UnitGroup != updated.UnitGroup)
				changes.Add(new CmdValueChanged(this, nameof(UnitGroup), UnitGroup, updated.UnitGroup));
			if (Min != updated.Min)
				changes.Add(new CmdValueChanged(this, nameof(Min), Min, updated.Min));
			if (Max != updated.Max)
				changes.Add(new CmdValueChanged(this, nameof(Max), Max, updated.Max));
			if (ByteOrder != updated.ByteOrder)
				changes.Add(new CmdValueChanged(this, nameof(ByteOrder), ByteOrder, updated.ByteOrder));
			if (MultiplexerValue != updated.MultiplexerValue)
				changes.Add(new CmdValueChanged(this, nameof(MultiplexerValue), MultiplexerValue, updated.MultiplexerValue));
			if (DataType != updated.DataType)
				changes.Add(new CmdValueChanged(this, nameof(DataType), DataType, updated.DataType));
			if (DataStart != updated.DataStart)
				changes.Add(new CmdValueChanged(this, nameof(DataStart), DataStart, updated.DataStart));
			if (DataLength != updated.DataLength)
				changes.Add(new CmdValueChanged(this, nameof(DataLength), DataLength, updated.DataLength));
			// Only factor and offset entries are compared; when either differs, the whole
			// coefficient array is replaced.
			if (Coeffs[1] != updated.Coeffs[1] || Coeffs[2] != updated.Coeffs[2])
				changes.Add(new CmdValueChanged(this, nameof(Coeffs), Coeffs, updated.Coeffs));
			// extended CAN
			if (CanId != updated.CanId)
				changes.Add(new CmdValueChanged(this, nameof(CanId), CanId, updated.CanId));
			if (Extended != updated.Extended)
				changes.Add(new CmdValueChanged(this, nameof(Extended), Extended, updated.Extended));
			// add muliplexer configuration
			if (MultiplexerConfig != updated.MultiplexerConfig)
				changes.Add(new CmdValueChanged(this, nameof(MultiplexerConfig), MultiplexerConfig, updated.MultiplexerConfig));
			if (BitOrByte != updated.BitOrByte)
				changes.Add(new CmdValueChanged(this, nameof(BitOrByte), BitOrByte, updated.BitOrByte));
			if (FrameType != updated.FrameType)
				changes.Add(new CmdValueChanged(this, nameof(FrameType), FrameType, updated.FrameType));

			return changes;
		}

		internal bool IsMappedBySignal(DBCFile.DBCSignal signal)
		{
			// a: The raw can id must be equal.
			if (this.getRawCANId() != signal.RawId ||
				this.getStartBit() != signal.DataStart ||
				this.getBitLength() != signal.DataLength)
			{
				return false;
			}

			// If the signal has no row-ctr.
			if ((this.mMultiplexerConfig == null && signal.RowCtrSignal != null) ||
				(this.mMultiplexerConfig != null && signal.RowCtrSignal == null))
			{
				return false;
			}

			// b: If this is multiplexed channel the row-ctr ids must be equal.
			return this.mMultiplexerConfig == null || this.mMultiplexerValue == signal.RowCtrVal;
		}
	}
}
