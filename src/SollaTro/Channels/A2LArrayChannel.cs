/*
 * Represents one element of an A2L array variable as a channel. Most measurement properties and
 * conversions come from a ChannelA2L base channel, and each falls back to a fixed default while no
 * base channel is set. Init attaches the base channel and the address offset, so it has to be
 * called before the element behaves like its array. Setters on the delegated properties are empty,
 * so assigned values are dropped. The current value is read from the inherited history list and
 * shown through the base channel's compu method.
 */
using System.Collections.Generic;
using System.Linq;
using RaceCon.GuiLayer.Ribbon;
using RaceCon.Resources;
using App.Properties;
using System.Windows.Forms;
using RaceCon.Model.Signals;
using RaceCon.FunctionLayer.BoxModel;
using GardeVik;
using RaceCon.Licensing;
using RaceCon.DialogsFL.FilterOptions;
using RaceCon.Model;
using RaceCon.Common;
using System.Xml.Serialization;

namespace SollaTro.Channels
{
	public abstract class A2LArrayChannel : Channel, IImageListObjectEditable
	{

		public bool IsEditable
		{
			// The channel counts as editable exactly when IsProtected(false) reports false.
			get { return IsProtected(false) == false; }
		}

        #region members derived from channelA2L
		[XmlIgnore]
		public override RaceCon.FunctionLayer.BoxModel.ChannelDataType DataType
		{
			get
			{
				if (BaseChannel != null) return BaseChannel.DataType;
				return RaceCon.FunctionLayer.BoxModel.ChannelDataType.BYTE;
			}
			// The type always comes from the base channel, so an assigned value is discarded.
			set
			{ }
		}

		[XmlIgnore]
		public override string Format
		{
			get
			{
				if (BaseChannel != null) return BaseChannel.Format;
				return "1.0";
			}
		}

		public override string Description { get; set; }

		[XmlIgnore]
		public override string ConversionStr
        {
            get
            {
				if (BaseChannel != null) return BaseChannel.ConversionStr;
				return string.Empty;
			}
            set
            { }
		}

		[XmlIgnore]
		public override string Quantisation
        {
            get
            {
				if (BaseChannel != null) return BaseChannel.Quantisation;
				// Without a base channel, the text is built by the inherited getQuantisationStr.
				return getQuantisationStr();
			}
		}

		[XmlIgnore]
		public override string UnitGroup
		{
			get
            {
                if (BaseChannel != null) return BaseChannel.UnitGroup;
                return string.Empty;
            }
            set
            { }
		}

		[XmlIgnore]
		public override uint Address
		{
			get 
            {
				// The element address is the array start plus its offset. For example, a base
				// address 0x1000 with A2LIndex 4 gives 0x1004. Without a base channel only the
				// offset remains.
				if (BaseChannel != null) return BaseChannel.Address + A2LIndex;
                return 0 + A2LIndex;
            }
            set
            { }
		}

		[XmlIgnore]
		public override string Unit
		{
			get
            {
                if (BaseChannel != null) return BaseChannel.Unit;
                return string.Empty;
            }
            set
            { }
		}
		[XmlIgnore]
		public override double Min
		{
			get
            {
                if (BaseChannel != null) return BaseChannel.Min;
                return double.MinValue;
            }
            set
            { }
		}
		[XmlIgnore]
		public override double Max
		{
			get
            {
                if (BaseChannel != null) return BaseChannel.Max;
                return double.MaxValue;
            }
            set
            { }
		}

		[XmlIgnore]
		public override ByteOrders ByteOrder
		{
			get
			{
				if (BaseChannel != null)
					return BaseChannel.ByteOrder;
				return ByteOrders.BigEndian;
			}
		}

		public override uint getBitmask()
		{
			if (BaseChannel != null)
			{
				return BaseChannel.getBitmask();
			}
			// With no base channel all bits are set, so a masked value keeps every bit.
			return uint.MaxValue;
		}

		#endregion



		#region Member and property

		/// <summary>
		/// Adress-Offset of A2L-Basechannel of this event channel
		/// </summary>
		public uint A2LIndex { get; set; }

		/// <summary>
		/// A2L-Basechannel of this event channel
		/// </summary>
		[XmlIgnore]
		public ChannelA2L BaseChannel { get; set; }

		#endregion


		#region public functions

		public override DragType getDragType() { return DragType.Channel; }

		[CoverageExcludeAttribute]
		public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
		{
			if (BaseChannel != null)
				return BaseChannel.getCMItems(ribbonView);

			return new List<ToolStripItem>();
		}

		#endregion

		#region Function derived from Channel

		public override string toToolTipText()
		{
			return Channel.ToToolTipText(this);
		}

		public override bool hasDocument()
		{
			return false;
		}

		public override bool isNameEditable()
		{
			return false;
		}

        public override bool isVerbalConversion()
        {
			// The null-conditional makes the result false while no base channel is set.
			return BaseChannel?.getA2LCompuMethod() is A2LCompuMethodVerbal;
		}

        public override Dictionary<long, string> getVerbalDict()
        {
			// Returns null when no base channel is set.
			return BaseChannel?.getVerbalDict();
		}

		public override double toPhysical(double rawValue)
		{
			if (BaseChannel != null)
				return BaseChannel.toPhysical(rawValue);
			// Without a base channel the value passes through unchanged; toRaw does the same in
			// reverse.
			return rawValue;
		}

		public override double toRaw(double physicalValue)
		{
			if (BaseChannel != null)
				return BaseChannel.toRaw(physicalValue);
			return physicalValue;
		}

		public override bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue)
		{
			// Only the current value is handled here; every other value type goes to the base
			// implementation.
			if (valueType == ValueObjectType.CurrentValue)
			{
				// The outputs are set first so that each early false return leaves NaN and the
				// no-entry text.
				doubleValue = double.NaN;
				stringValue = Resources.strNoEntry;
				if (isMeasuredValueValid() == false)
					return false;

				// The lock guards the history list while the newest value, the last element, is
				// read.
				lock (mHistoryValues)
				{
					if (mHistoryValues.Count == 0)
						return false;
					doubleValue = mHistoryValues[mHistoryValues.Count - 1].Value;
				}

				// With a verbal compu method the raw value is kept and mapped to text. Otherwise
				// it is converted to physical and rounded; for example, 3.14159 with two decimal
				// places becomes 3.14 before being formatted with strDoubleFormat.
				A2LCompuMethodVerbal cv = BaseChannel?.getA2LCompuMethod() as A2LCompuMethodVerbal;
				if (cv == null)
				{
					doubleValue = toPhysical(doubleValue);
				}

				// The cast to long drops any fraction before the verbal lookup.
				stringValue = cv != null ? cv.ToPhysical((long)doubleValue) : doubleValue.round(decimalPlaces).ToString(string.Format(Resources.strDoubleFormat, decimalPlaces));
				return true;
			}

			return base.getValueObject(valueType, decimalPlaces, out doubleValue, out stringValue);
		}

		public override bool showInImportGui()
        {
			return false;
        }
		#endregion



		#region Constructors
		/// <summary>
		/// Sets up the event channel from a basechannel with an offset.
		/// </summary>
		/// <param name="baseChannel">Measurement/variable-channel from A2L</param>
		/// <param name="a2lindex">Address-Offset of variablechannel</param>
		public void Init(ChannelA2L baseChannel, uint a2lindex)
		{
			// Both values are set together; Address, conversions and display all depend on them.
			BaseChannel = baseChannel;
			A2LIndex = a2lindex;
		}

		/// <summary>
		/// The constructor takes no arguments; the channel gets its base channel and offset later
		/// through Init.
		/// </summary>
		protected A2LArrayChannel() { }
		#endregion
	}
}
