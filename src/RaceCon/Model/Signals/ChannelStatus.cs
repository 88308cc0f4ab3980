/*
 * Builds a read-only channel description from a box element plus a row of text parameters, or by
 * copying another instance at an offset address. When the element is a Channel, its values are
 * copied and indexed by element width, and the parameter row beyond the name is ignored. Otherwise
 * the row supplies address offset, data type, bias, rate, format and array size on top of any
 * characteristic values. GetFactorOffset hands out the parsed rate and bias, and ComputeArraySize
 * turns a characteristic's shape into an element count.
 */
using System;
using System.Linq;
using RaceCon.A2L;
using RaceCon.Model.Devices;
using RaceCon.Common;
using GardeVik;

namespace RaceCon.Model.Signals
{
	sealed class ChannelStatus : Channel
	{
		/// <summary>
		/// Starts at 1 so that the characteristic path and a failed rate parse leave a neutral
		/// factor.
		/// </summary>
		private readonly double mRate = 1;

		public readonly BoxElement BoxElement;
		public readonly RaceCon.Model.Devices.Device Device;
		public readonly UInt16 ArraySize;

		private readonly string mName;
		private readonly string mUnit;
		private readonly UInt32 mAddress;
		private readonly string mFormat;
		private readonly double mBias;
		private readonly double mMin;
		private readonly double mMax;
		private readonly A2L.DataTypes mDataType;

		/// <summary>
		/// Maps a type keyword and byte size to a DataTypes value: FLOAT gives FLOAT64 only for 8
		/// bytes and FLOAT32 otherwise, while SIGNED and UNSIGNED fall back to their 2-byte types
		/// for sizes other than 1, 2 or 4. Keywords are matched case-sensitively, and any unknown
		/// keyword yields WORD.
		/// </summary>
		private static DataTypes getDataType(string strDataType, int byteSize)
		{
			var dtype = DataTypes.WORD;

			switch (strDataType)
			{
				case "FLOAT":
					switch (byteSize)
					{
						case 8:
							dtype = DataTypes.FLOAT64;
							break;
						default:
							dtype = DataTypes.FLOAT32;
							break;
					}
					break;
				case "SIGNED":
					switch (byteSize)
					{
						case 1:
							dtype = DataTypes.SBYTE;
							break;
						case 2:
							dtype = DataTypes.SWORD;
							break;
						case 4:
							dtype = DataTypes.SLONG;
							break;
						default:
							dtype = DataTypes.SWORD;
							break;
					}
					break;
				case "UNSIGNED":
					switch (byteSize)
					{
						case 1:
							dtype = DataTypes.BYTE;
							break;
						case 2:
							dtype = DataTypes.WORD;
							break;
						case 4:
							dtype = DataTypes.LONG;
							break;
						default:
							dtype = DataTypes.WORD;
							break;
					}
					break;
			}

			return dtype;
		}

		/// <summary>
		/// parameters[0] is always the name; the later fields read from the row are at indexes 5 to
		/// 9 (type, bias, rate, format, array size), since indexes 1 to 4 are stepped over.
		/// </summary>
		internal ChannelStatus(BoxElement element, int a2LIdx, UInt32 offset, int byteSize, string[] parameters)
			: base(true)
		{
			int r = 0;

			this.mName = parameters[r++].Trim();
			this.BoxElement = element;
			this.Device = element.getDevice();

			var characteristic = element as CharacteristicECU;

			if (characteristic != null)
			{
				this.mUnit = characteristic.Unit;
				this.mDataType = characteristic.DataType;
				this.mAddress = characteristic.Address;
				this.mFormat = characteristic.Format;
				this.mMin = characteristic.Min;
				this.mMax = characteristic.Max;
				this.ArraySize = ComputeArraySize(characteristic);
			}
			else
			{
				var channel = element as Channel;

				if (channel != null)
				{
					this.mUnit = channel.Unit;
					this.mAddress = channel.Address;
					this.mDataType = channel.DataType;
					this.mMin = channel.Min;
					this.mMax = channel.Max;
					this.mRate = channel.GetFactorOffset(out this.mBias);
					this.mFormat = channel.getFormat();

					// A non-negative index selects an array element: with a data width of 4 bytes,
					// index 3 moves the address by 12.
					if (a2LIdx >= 0)
					{
						this.mAddress += (UInt32)(a2LIdx * this.mDataType.GetDataWidthInBytes());
					}
					return;
				}
			}

			// Reached for a characteristic or for an element that is neither type; in the latter
			// case every field still holds its default, so the address starts at 0 before the
			// offset is added.
			++r;

			if (r >= parameters.Length)
			{
				return;
			}

			//Address
			this.mAddress += offset;
			++r; ++r; ++r;

			//Datentyp
			this.mDataType = getDataType(parameters[r++].Trim(), byteSize);

			//Bias
			Parsers.TryParse(parameters[r++].Trim(), out this.mBias);

			//Rate
			if (!Parsers.TryParse(parameters[r++].Trim(), out this.mRate))
			{
				this.mRate = 1;
			}

			//Format
			string format = parameters[r++].Trim();
			// A format such as "6.2" becomes "%6.2"; an empty one keeps the characteristic's
			// format, or null.
			this.mFormat = string.IsNullOrEmpty(format) ? this.mFormat : ("%" + format);

			//ArraySize
			string[] sizes = parameters[r++].Trim().ToLower().Split('x'); //z.B. 16 oder 2x4

			if (sizes.Length != 0)
			{
				UInt16 myArraySize = 1;

				foreach (var size in sizes)
				{
					UInt16 iSize;

					// A non-numeric or zero dimension stops parsing and leaves ArraySize as it
					// was: the characteristic's count or 0.
					if (!UInt16.TryParse(size.Trim(), out iSize) || iSize < 1)
					{
						return;
					}

					// "2x4" gives 1*2*4 = 8; "16" gives 16.
					myArraySize *= iSize;
				}

				// The array size can only shrink here when a characteristic set it; otherwise the
				// parsed array size is taken as is.
				this.ArraySize = characteristic != null ? Math.Min(this.ArraySize, myArraySize) : myArraySize;
			}
		}

		/// <summary>
		/// Copies every value from src and moves the address by idx elements: idx 2 with byteSize 4
		/// adds 8.
		/// </summary>
		internal ChannelStatus(ChannelStatus src, int byteSize, UInt32 idx = 0)
			: base(true)
		{
			this.BoxElement = src.BoxElement;
			this.Device = src.Device;
			this.mName = src.Name;
			this.mUnit = src.Unit;
			this.mDataType = src.DataType;
			this.mAddress = src.Address + idx * (UInt32)byteSize;
			this.mFormat = src.Format;
			this.mMin = src.Min;
			this.mMax = src.Max;
			this.mBias = src.mBias;
			this.mRate = src.mRate;
			this.ArraySize = src.ArraySize;
		}

		/// <summary>
		/// The setters here and below discard incoming values, so an instance keeps what its
		/// constructor set.
		/// </summary>
		public override string Name
		{
			get { return this.mName; }
			set { }
		}

		public override string Unit
		{
			get { return this.mUnit; }
			set { }
		}

		public override DataTypes DataType
		{
			get { return this.mDataType; }
			set { }
		}

		public override UInt32 Address
		{
			get { return this.mAddress; }
			set { }
		}

		public override string Format
		{
			get { return this.mFormat; }
		}

		public override double Min
		{
			get { return this.mMin; }
			set { }
		}

		public override double Max
		{
			get { return this.mMax; }
			set { }
		}

		public override string Description
		{
			get { return string.Empty; }
			set { }
		}

		public override string ConversionStr
		{
			get { return string.Empty; }
			set { }
		}

		public override string Quantisation
		{
			get { return string.Empty; }
		}

		public override string UnitGroup
		{
			get { return string.Empty; }
			set { }
		}

		public override ByteOrders ByteOrder
		{
			get { return ByteOrders.LittleEndian; }
			set { }
		}

		public override double GetFactorOffset(out double offset)
		{
			offset = this.mBias;
			return this.mRate;
		}

		public override string toToolTipText()
		{
			return null;
		}

		/// <summary>
		/// Falls back to Unknown when the element is not a Characteristic.
		/// </summary>
		public A2LCharacteristicType CharacteristicType => (this.BoxElement as Characteristic)?.Type ?? A2LCharacteristicType.Unknown;

        /// <summary>
        /// Returns the element count for block, string and axis-based characteristics: a MAP with 8
        /// and 16 axis points gives 128. Other types give 0, and a product above 65535 is truncated
        /// by the cast.
        /// </summary>
        private static UInt16 ComputeArraySize(CharacteristicECU characteristic)
		{
			UInt16 arraySize = 0;

			switch (characteristic.Type)
			{
				case A2LCharacteristicType.VAL_BLK:
				case A2LCharacteristicType.ASCII:
					arraySize = characteristic.Number;
					break;
				case A2LCharacteristicType.CURVE:
					arraySize = (UInt16)characteristic.getA2LAxisDescription(0).MaxAxisPoints;
					break;
				case A2LCharacteristicType.MAP:
					arraySize = (UInt16)(characteristic.getA2LAxisDescription(0).MaxAxisPoints * characteristic.getA2LAxisDescription(1).MaxAxisPoints);
					break;
				case A2LCharacteristicType.CUBOID:
					arraySize = (UInt16)(characteristic.getA2LAxisDescription(0).MaxAxisPoints * characteristic.getA2LAxisDescription(1).MaxAxisPoints * characteristic.getA2LAxisDescription(2).MaxAxisPoints);
					break;
			}

			return arraySize;
		}
	}
}
