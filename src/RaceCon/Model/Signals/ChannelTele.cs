/*
 * Describes a fixed time channel named "xtime" in seconds, stored as a LONG whose raw value is
 * multiplied by 0.0001 with no offset. Every property returns a constant and every setter discards
 * its value; XmlIgnore keeps most constants out of XML output, while Name, Unit and DataType stay
 * serializable. The channel is hidden, not exported and not printed, and asking for its
 * measurement start mode throws.
 */
using System;
using RaceCon.A2L;

namespace RaceCon.Model.Signals
{
	public sealed class ChannelTele : Channel
	{
		/// <summary>
		/// Shared instance; the public constructor still allows more to be created.
		/// </summary>
		internal static readonly ChannelTele Instance = new ChannelTele();


		public ChannelTele()
		{
		}

		public override string Name
		{
			get { return "xtime"; }
			set { }
		}

		public override string Unit
		{
			get { return "s"; }
			set { }
		}

		public override DataTypes DataType
		{
			get { return A2L.DataTypes.LONG; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override UInt32 Address
		{
			get { return 0; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string Format
		{
			get { return "%6.3"; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override double Min
		{
			get { return 0; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override double Max
		{
			get { return 1e10; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string Description
		{
			get { return string.Empty; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string ConversionStr
		{
			get { return string.Empty; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string Quantisation
		{
			get { return string.Empty; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override string UnitGroup
		{
			get { return string.Empty; }
			set { }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override ByteOrders ByteOrder
		{
			get { return ByteOrders.LittleEndian; }
		}

		[System.Xml.Serialization.XmlIgnore]
		public override bool IsExport
		{
			get { return false; }
		}

		/// <summary>
		/// Raw 12345 gives 1.2345 s.
		/// </summary>
		public sealed override double GetFactorOffset(out double offset)
		{
			offset = 0;
			return 0.0001;
		}

		public override VisibilityType getVisibilityType(bool testHidden = true)
		{
			return VisibilityType.None;
		}

		public override MeasurementStartMode getMode()
		{
			// Throws NotSupportedException carrying the type name, so callers must not ask this
			// channel for a start mode.
			throw new NotSupportedException(this.GetType().Name);
		}

		public override string toToolTipText()
		{
			return null;
		}

		public override PrintType getPrintType()
		{
			return PrintType.None;
		}
	}
}
