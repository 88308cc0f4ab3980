/*
 * Abstract base for measured signal channels. It turns device bytes into history samples, formats
 * the latest value as physical, decimal, hex or binary text, derives a printf-like display format
 * from the raw range and conversion, builds tooltips, keeps the pretrigger rate switch equal
 * across linked logging elements, and writes itself to XML. Samples arrive through AddSample or
 * the IChannelMeasurement.setValue overloads. Both go to AddSampleImpl, which masks and
 * reinterprets the bytes by DataType, records the value in the history and in LastValidRawValue.
 * Subclasses supply DataType and the conversion (GetFactorOffset, Coeffs, getBitmask, verbal
 * tables), which the formatting and parsing here read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using App.Properties;
using RaceCon.A2L;
using RaceCon.Api;
using RaceCon.Common;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.FunctionLayer.BoxModel.Utils;
using RaceCon.GuiLayer;
using RaceCon.Model.Devices;
namespace RaceCon.Model.Signals;

// holds infos of all signal sources like a2l, clone and maybe other in the future
public abstract class Channel : MeasuredSource,IDragDropChannelType, IExtendedA2lName, IImportElement, IChannelMeasurement {
      /// <summary>
      /// Suffix of the key built by GetVerbalDictionaryKey, joined to the device PID with
      /// VerbalTableNameConnector.
      /// </summary>
      private const string StrVerbalBoolMethod = "__BOOL__";
      /// <summary>
      /// Uses the same "%width.decimals" pattern that getFormat produces, here width 8 with 3
      /// decimals.
      /// </summary>
      internal protected const string DefaultFormat = "%8.3";
      private protected const string DefaultUnitGroup = "none";
      private protected const string VerbalTableNameConnector = "_";

      [XmlIgnore]
      [Filter(FilterKind.ChannelDataType)]
      [Description("The data type of the channel.")]
      [Category("Channel properties")]
      [DisplayName("Data type")]
      [TypeConverter(typeof(EnumDesc))]
      public abstract DataTypes DataType {
         get; set;
      }

      [XmlIgnore]
      [Filter]
      [Description("The description of the channel.")]
      [Category("Channel properties")]
      public abstract string Description {
         get; set;
      }
      public abstract string toToolTipText();

      [XmlIgnore]
      [Filter]
      [ReadOnly(true), Description("The conversion of the channels' raw data to physical data.")]
      [Category("Channel properties")]
      [DisplayName("Physical conversion")]
      public abstract string ConversionStr {
         get; set;
      }

      [XmlIgnore]
      [Description("The quantisation of the channels physical data.")]
      [Category("Channel properties")]
      [ReadOnly(true)]
      [DisplayName("Physical quantisation")]
      public abstract string Quantisation {
         get;
      }

      [XmlIgnore]
      [Filter]
      [Description("The unit group of the channels value.")]
      [DisplayName("Physical unit group")]
      [Category("Channel properties")]
      public abstract string UnitGroup {
         get; set;
      }
      /// <summary>
      /// Default set of logging rate flags. Subclasses may override it to narrow the set.
      /// getSupportedHSLRateStr lists these flags only when bit 0 of the value is set.
      /// </summary>
      [Browsable(false), XmlIgnore]
      public virtual SamplingRateTypesLog SupportedHslRates { get; } = SamplingRateTypesLog.Rate_off |
                                           SamplingRateTypesLog.Rate_1_ms |
                                           SamplingRateTypesLog.Rate_2_ms |
                                           SamplingRateTypesLog.Rate_5_ms |
                                           SamplingRateTypesLog.Rate_10_ms |
                                           SamplingRateTypesLog.Rate_20_ms |
                                           SamplingRateTypesLog.Rate_50_ms |
                                           SamplingRateTypesLog.Rate_100_ms |
                                           SamplingRateTypesLog.Rate_200_ms |
                                           SamplingRateTypesLog.Rate_500_ms |
                                           SamplingRateTypesLog.Rate_1000_ms |
                                           SamplingRateTypesLog.Rate_1_sync;
      protected Channel() { }
      /// <summary>
      /// Lets subclasses forward doNotCreateId to the base constructor instead of the default one.
      /// </summary>
      private protected Channel(bool doNotCreateId) : base(doNotCreateId) { }

      /// <summary>
      /// Counts the set bits of bitmask within the width of dataType. A full-width mask returns the
      /// width at once, for example 16 for WORD with 0xFFFF. Otherwise each of the low bits is
      /// tested, so WORD with mask 0x0F00 gives 4 and mask 0x0004 gives 1, which IsBoolean relies
      /// on. Mask bits above the type width are not counted. Types without a width case throw
      /// NotSupportedException.
      /// </summary>
      internal static byte getMaskedBitCount(DataTypes dataType, ulong bitmask) {
         byte bits;
         switch (dataType) {
            case DataTypes.A_INT64:
            case DataTypes.A_UINT64:
            case DataTypes.FLOAT64:
               bits = 64;
               if (bitmask == ulong.MaxValue) {
                  return bits;
               }
               break;
            case DataTypes.SLONG:
            case DataTypes.LONG:
            case DataTypes.FLOAT32:
               bits = 32;
               if (bitmask == uint.MaxValue) {
                  return bits;
               }
               break;
            case DataTypes.SWORD:
            case DataTypes.WORD:
               bits = 16;
               if (bitmask == ushort.MaxValue) {
                  return bits;
               }
               break;
            case DataTypes.SBYTE:
            case DataTypes.BYTE:
               bits = 8;
               if (bitmask == byte.MaxValue) {
                  return bits;
               }
               break;
            default:
               throw new NotSupportedException(dataType.ToString());
         }

         byte count = 0;
         ulong mask = 0x1;
         // Walks a single probe bit from bit 0 up to the type width.
         for (var i = 0; i < bits; ++i) {
            if ((bitmask & mask) != 0) {
               ++count;
            }

            mask <<= 1;
         }

         return count;
      }

      /// <summary>
      /// Converts a byte count to bits by shifting left by 3 (times 8), unless the value is already
      /// given in bits. For example, 2 bytes gives 16.
      /// </summary>
      internal static ushort ToBit(ushort value, BitOrByteType representation) {
         if (representation != BitOrByteType.BIT) {
            return (ushort)(value << 3);
         }

         return value;
      }

      /// <summary>
      /// Same conversion for byte values. The result is cast back to byte, so only inputs up to 31
      /// bytes give an in-range bit count.
      /// </summary>
      internal static byte ToBit(byte value, BitOrByteType representation) {
         if (representation != BitOrByteType.BIT) {
            return (byte)(value << 3);
         }

         return value;
      }

      /// <summary>
      /// Written by AddSampleImpl with the value after masking and float reinterpretation, or NaN
      /// when the buffer was too short for the data type.
      /// </summary>
      [Browsable(false)]
      [XmlIgnore]
      public double LastValidRawValue { get; internal set; }

      #region format
      [XmlIgnore]
      [Browsable(false)]
      public virtual string Format {
         get {
            return getFormat();
         }
         set {
         }
      }

      /// <summary>
      /// Identity conversion by default: factor 1, offset 0. getFormat uses the fractional parts of
      /// both to choose how many decimals to show.
      /// </summary>
      public virtual double GetFactorOffset(out double offset) {
         offset = 0;
         return 1;
      }

      public uint getDAQEntryWidthInByte() => (uint)DataType.GetDataWidthInBytes();
      #endregion

      #region get/set access
      #region value
      /// <summary>
      /// Returns the current value object for the given type
      /// </summary>
      /// <returns>the requested value type</returns>
      public virtual object getValueObject(ValueObjectType valueType) {
         if (!isMeasuredValueValid()) {
            return strNoEntry;
         }

         double rawValue = getValue(false);
         switch (valueType) {
            case ValueObjectType.Physical:
               return toPhysical(rawValue);
            case ValueObjectType.Decimal:
               return ((long)rawValue).ToString();
            case ValueObjectType.Hex: {
               switch (DataType) {
                  case DataTypes.SBYTE:
                  case DataTypes.BYTE:
                     return Conversion.toHex((long)rawValue, 2);
                  case DataTypes.SWORD:
                  case DataTypes.WORD:
                     return Conversion.toHex((long)rawValue, 4);
                  case DataTypes.SLONG:
                  case DataTypes.LONG:
                  case DataTypes.FLOAT32:
                     return Conversion.toHex((long)rawValue, 8);
                  case DataTypes.FLOAT64:
                     return Conversion.toHex((long)rawValue, 16);
               }
               break;
            }

            case ValueObjectType.Binary:
               return Conversion.toBinary((ulong)rawValue, (uint)DataType.GetDataWidthInBits());
            default:
               break;
         }

         return 0d;
      }

      /// <summary>
      /// Returns the current value object for the given type
      /// </summary>
      /// <returns>the requested value type</returns>
      public virtual bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue) {
         // Preset so that an invalid measurement returns false with NaN and strNoEntry.
         doubleValue =double.NaN;
         stringValue = strNoEntry;
         if (!isMeasuredValueValid()) {
            return false;
         }

         doubleValue = getValue(false);
         switch (valueType) {
            case ValueObjectType.Physical:
               doubleValue = toPhysical(doubleValue);
               // Physical text is rounded and then printed with a fixed number of decimals. For
               // example, 3.14159 with decimalPlaces 2 becomes "3.14".
               stringValue = Conversion.round(doubleValue, decimalPlaces).ToString(string.Format("F{0}", decimalPlaces));
               break;
            case ValueObjectType.Decimal:
               stringValue = ((long)doubleValue).ToString();
               break;
            case ValueObjectType.Hex: {
               switch (DataType) {
                  case DataTypes.SBYTE:
                  case DataTypes.BYTE:
                     stringValue = Conversion.toHex((long)doubleValue, 2);
                     break;
                  case DataTypes.SWORD:
                  case DataTypes.WORD:
                     stringValue = Conversion.toHex((long)doubleValue, 4);
                     break;
                  case DataTypes.SLONG:
                  case DataTypes.LONG:
                     stringValue = Conversion.toHex((long)doubleValue, 8);
                     break;
                  case DataTypes.FLOAT32:
                     // Hex of a FLOAT32 shows the IEEE bit pattern of the value, so 1.0 shows the
                     // bits 0x3F800000 instead of 1.
                     var rawFloat32 = BitConverter.ToInt32(BitConverter.GetBytes((float)doubleValue), 0);
                     stringValue = Conversion.toHex(rawFloat32, 8);
                     break;
                  case DataTypes.FLOAT64:
                     var rawFloat64 = BitConverter.ToInt64(BitConverter.GetBytes((double)doubleValue), 0);
                     stringValue = Conversion.toHex(rawFloat64, 16);
                     break;
               }

               break;
            }

            // Binary of floats also shows the IEEE bits. Integer types are cast to ulong and
            // printed over the type's bit width.
            case ValueObjectType.Binary: {
               switch (DataType) {
                  case DataTypes.FLOAT32: {
                     var rawFloat32 = BitConverter.ToUInt32(BitConverter.GetBytes((float)doubleValue), 0);
                     stringValue = Conversion.toBinary(rawFloat32, (uint)DataType.GetDataWidthInBits());
                     break;
                  }
                  case DataTypes.FLOAT64: {
                     ulong rawFloat64 = BitConverter.ToUInt64(BitConverter.GetBytes((double)doubleValue), 0);
                     stringValue = Conversion.toBinary(rawFloat64, (uint)DataType.GetDataWidthInBits());
                     break;
                  }
                  default:
                     stringValue = Conversion.toBinary((ulong)doubleValue, (uint)DataType.GetDataWidthInBits());
                     break;
               }
               break;
            }
         }
         return true;
      }

      /// <summary>
      /// Returns whether the physical conversion is verbal
      /// </summary>
      public virtual bool isVerbalConversion() {
         return false;
      }
      #endregion value
      #region format
      /// <summary>
      /// Takes the decimal count that getFormat derives from the conversion's factor and offset.
      /// </summary>
      public virtual uint getFormatValueDecimalCount() {
         getFormat(out var _, out int decimalCount);
         return (uint)decimalCount;
      }

      /// <summary>
      /// The length is parsed from the Format string, so it follows any Format override.
      /// </summary>
      uint IDragDropChannelType.getFormatValueLength() {
         return (uint)Conversion.getFormatValueLength(Format);
      }
      #endregion format
      #endregion get/set access
      public DragType getDragType() {
         return DragType.Channel;
      }

      /// <summary>
      /// Uses the vehicle's cached A2L name when a vehicle exists and the cache returns one,
      /// otherwise the plain Name.
      /// </summary>
      public string getExtendedA2lName() {
         return getVehicle()?.GetA2lNameFromCache(this) ?? Name;
      }

      public virtual string GetMbnName() => Name;

      #region data info start
      public sealed override bool ProvidesDataInfos => true;

      [XmlIgnore]
      [Browsable(false)]
      public sealed override int SortLevel {
         get {
            return 3160;
         }
      }

      public sealed override bool CanChangeVisibility => true;

      protected override NameUniqueType NameUniqueType => NameUniqueType.TypeGroup;
      protected sealed override Common.NameValidationType NameValidationType => Common.NameValidationType.Huge;
      protected sealed override bool NameCanNotBeReservedName => true;

      /// <summary>
      /// Builds the detailed tooltip only when both data and object are visible and a device is
      /// found. The unit is left out when it equals the "none" resource, and the description line
      /// only appears when it is non-empty. All other cases use the base tooltip.
      /// </summary>
      public sealed override string GetToolTipString() {
         if (isDataVisible() && isObjectVisible()) {
            var p = getDevice();
            if (p != null) {
               string strUnit = Unit == Resources.strUnitNone ? "" : " " + Unit;
               string strDescription = string.IsNullOrEmpty(Description) ? string.Empty : "\nDescription:\t" + Description;
               return string.Format("Device:\t\t{0}\nByte order:\t{1}\nData type:\t{2}\nLimits:\t\t{3}..{4}{5}{6}", p, EnumDesc.GetDescription(ByteOrder), EnumDesc.GetDescription(DataType), Min, Max, strUnit, strDescription);
            }
         }
         return base.GetToolTipString();
      }

      public override Image getImageSmall2D() {
         return isLinked()? Resources.messlabel_linked : Resources.messlabel;
      }

      public override string getImageKey() {
         return GetType().Name + (isLinked() ? "_linked" : string.Empty);
      }
      #endregion data info end
      #region vis
      /// <summary>
      /// Any visibility other than None is reported as DataView.
      /// </summary>
      public override VisibilityType getVisibilityType(bool testHidden = true) {
         VisibilityType vis = base.getVisibilityType(testHidden);
         if (vis == VisibilityType.None) {
            return VisibilityType.None;
         }
         return VisibilityType.DataView;
      }
      #endregion vis
      #region data visualisation start
      public override DocumentType getDocumentType() {
         return DocumentType.Sheet;
      }

      public override uint getDataWidthInBytes() {
         return (uint)DataType.GetDataWidthInBytes();
      }

      /// <summary>
      /// Passes the current getBitmask, so an overridden mask changes how every incoming sample is
      /// decoded.
      /// </summary>
      internal override double AddSample(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp = false) {
         return AddSampleImpl(data, ref offset, changeEndianess, ref ts, isMasterTimestamp, getBitmask());
      }

      #region IChannelMeasurement
      double IChannelMeasurement.LastValidRawValue {
         get => LastValidRawValue;
         set => LastValidRawValue = value;
      }

      /// <summary>
      /// Each setValue overload widens its value to uint and passes its byte width (1, 2 or 4) to
      /// setRawValue.
      /// </summary>
      double IChannelMeasurement.setValue(byte rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp) =>
         setRawValue(rawValue, 1, ref timeStamp, deviceByteOrder, isMasterTimestamp);

      double IChannelMeasurement.setValue(ushort rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp) =>
         setRawValue(rawValue, 2, ref timeStamp, deviceByteOrder, isMasterTimestamp);

      double IChannelMeasurement.setValue(uint rawValue, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp) =>
         setRawValue(rawValue, 4, ref timeStamp, deviceByteOrder, isMasterTimestamp);

      /// <summary>
      /// A received value of the given width in bytes, in the device's byte order, taken as a
      /// sample of the channel's data type; returns the physical value.
      /// </summary>
      private double setRawValue(uint rawValue, int width, ref DateTime timeStamp, ByteOrders deviceByteOrder, bool isMasterTimestamp) {
         // The buffer has 8 bytes so that AddSampleImpl's length check passes for any data type up
         // to 8 bytes wide. Only the first width bytes are filled and the rest stay zero. If
         // DataType is wider than the given value, the extra bytes read as zero.
         var data = new byte[8];
         Array.Copy(BitConverter.GetBytes(rawValue), data, width);
         if (deviceByteOrder == ByteOrders.BigEndian) {
            // For big-endian devices only the bytes that hold the value are reversed. AddSample
            // then gets changeEndianess false, so no second swap happens.
            Array.Reverse(data, 0, width);
         }
         int offset = 0;
         // The offset is local and discarded. The value that AddSample stored is returned after
         // physical conversion.
         return toPhysical(AddSample(data, ref offset, false, ref timeStamp, isMasterTimestamp));
      }

      /// <summary>Physical change per raw count of the channel's conversion.</summary>
      double IChannelMeasurement.getRate() => toPhysical(1.0) - toPhysical(0.0);

      /// <summary>Physical value of raw 0 (the offset of the channel's conversion).</summary>
      double IChannelMeasurement.getBias() => toPhysical(0.0);
      #endregion IChannelMeasurement

      /// <summary>
      /// Decodes one sample of DataType at offset, applies bitmask, adds it to the history and
      /// advances offset by the type width. The same value is returned and kept in
      /// LastValidRawValue.
      /// </summary>
      private protected double AddSampleImpl(byte[] data, ref int offset, bool changeEndianess, ref DateTime ts, bool isMasterTimestamp, ulong bitmask) {
         DataTypes type = DataType;
         int width = type.GetDataWidthInBytes();

         // parse and add new raw value to entry if size is enough
         double valueInData = double.NaN;

         // A buffer too short for the type stores NaN in LastValidRawValue, adds nothing to the
         // history and leaves offset unchanged.
         if (offset + width > data.Length) {
            LastValidRawValue = double.NaN;
            return double.NaN;
         }

         int localOffset = offset;
         // Multi-byte values are reversed into a new array, so the caller's buffer is not altered.
         // Reading then starts at index 0 of that copy.
         if (width > 1 & changeEndianess) {
            var newData = new byte[width];
            for (int iCounter = 0; iCounter < width; iCounter++) {
               newData[width - 1 - iCounter] = data[offset + iCounter];
            }

            data = newData;
            localOffset = 0;
         }

         long raw;
         // Masks only when bitmask is narrower than the type's full value (below max and not all
         // ones). The raw bits are ANDed and then shifted right until the lowest mask bit reaches
         // bit 0. Example: WORD raw 0xABCD with mask 0x0F00 gives 0x0B00, then 0x0B = 11. A full
         // mask returns raw unchanged, which keeps the sign of signed types.
         long AddBitmask(ulong max) {
            if (bitmask < ulong.MaxValue && bitmask < max) {
               ulong bitmaskedValue = (ulong)raw;
               bitmaskedValue &= bitmask;
               while ((bitmask & 0x1) == 0) {
                  bitmask >>= 1;
                  bitmaskedValue >>= 1;
               }

               return (long)bitmaskedValue;
            }

            return raw;
         }

         switch (type) {
            case DataTypes.BYTE:
               raw = data[localOffset];
               valueInData = AddBitmask(0xFF);
               break;
            case DataTypes.SBYTE:
               raw = (sbyte)data[localOffset];
               valueInData = AddBitmask(0xFF);
               break;
            case DataTypes.WORD:
               raw = (ushort)BitConverter.ToInt16(data, localOffset);
               valueInData = AddBitmask(0xFFFF);
               break;
            case DataTypes.SWORD:
               raw = BitConverter.ToInt16(data, localOffset);
               valueInData = AddBitmask(0xFFFF);
               break;
            case DataTypes.LONG:
               raw = (uint)BitConverter.ToInt32(data, localOffset);
               valueInData = AddBitmask(0xFFFFFFFF);
               break;
            case DataTypes.SLONG:
               raw = BitConverter.ToInt32(data, localOffset);
               valueInData = AddBitmask(0xFFFFFFFF);
               break;
            case DataTypes.A_INT64:
               raw = BitConverter.ToInt64(data, localOffset);
               valueInData = AddBitmask(ulong.MaxValue);
               break;
            case DataTypes.A_UINT64:
               raw = BitConverter.ToInt64(data, localOffset);
               // Casting to ulong keeps 64-bit values with the top bit set positive.
               valueInData = (ulong)AddBitmask(ulong.MaxValue);
               break;
            case DataTypes.FLOAT32:
               raw = (uint)BitConverter.ToInt32(data, localOffset);
               // The masked 32 bits are reinterpreted as an IEEE single, not converted
               // numerically.
               valueInData = BitConverter.ToSingle(BitConverter.GetBytes((uint)AddBitmask(0xFFFFFFFF)), 0);
               break;
            case DataTypes.FLOAT64:
               raw = BitConverter.ToInt64(data, localOffset);
               // The max given here is 0xFFFFFFFF. With the default FLOAT64 mask of ulong.MaxValue
               // no masking happens, and the 64 raw bits are reinterpreted as a double.
               valueInData = BitConverter.ToDouble(BitConverter.GetBytes(AddBitmask(0xFFFFFFFF)), 0);
               break;
            // Types without a case keep NaN. That NaN is still added to the history and the offset
            // still advances.
            default:
               break;
         }

         // The timestamp is passed by reference, so the history call may adjust it for the caller.
         Add2HistoryValue(valueInData, ref ts, isMasterTimestamp);

         offset += width;
         LastValidRawValue = valueInData;
         return valueInData;
      }

      public override MeasurementStartMode getMode() {
         return MeasurementStartMode.StartAutomatic;
      }

      public sealed override LinkType getLinkType() {
         return LinkType.Source;
      }

      public override PrintType getPrintType() {
         return PrintType.None;
      }
      /// <summary>
      /// The list tooltip is only the channel description.
      /// </summary>
      public sealed override string getListToolTipText() {
         return Description;
      }
      #endregion data visualisation end

      #region channel start
      /// <summary>
      /// Names must be unique within the device of the given parent, or within the channel's own
      /// device when there is no parent or the parent has no device.
      /// </summary>
      protected override BoxElement GetNameUniqueRegion(BoxElement parent) => parent?.getDevice() ?? getDevice();

      [Browsable(false)]
      public virtual bool IsDisabled => false;
      #region value & type
      [XmlIgnore]
      [Filter]
      [ReadOnly(true), Description("The address of the channel value.")]
      [Category("Channel properties")]
      [DisplayName("Address")]
      public virtual string StrAddress {
         // An address of 0 shows the "not set" text. Other addresses print as 8 hex digits, for
         // example 0x1A2B gives "0x00001A2B".
         get {
            uint adr = Address;
            if (adr == 0) {
               return Resources.strNotSet;
            }

            return "0x" + Address.ToString("X8");
         }
      }

      [XmlIgnore]
      [Browsable(false)]
      public virtual double[] Coeffs {
         // Default coefficients with an ignored setter. SerializeChannel reads indices 0 to 5, so
         // overrides must return at least six values.
         get => ECC.StandardCoeffs;
         set { }
      }

      /// <summary>The last measured value as the device gives it (not converted).</summary>
      public double getRawValue() => getValue(false);

      /// <summary>
      /// True when exactly one mask bit is set within the type width. For example, BYTE with mask
      /// 0x04 is boolean.
      /// </summary>
      public bool IsBoolean() {
         return getMaskedBitCount(DataType, getBitmask()) == 1;
      }

      /// <summary>
      /// Gets called when something is pasted or when a channel is dragged to a visualization element.
      /// </summary>
      /// <param name="linkedElement">The channel or the visualization element it is dragged to</param>
      /// <param name="linkAction">currently pasted and dragon</param>
      public override void linkChanged(BoxElement linkedElement, LinkAction linkAction) {
         base.linkChanged(linkedElement, linkAction);
         if (linkAction == LinkAction.Pasted) {
            // The pretrigger target may be the linked element itself or its parent. Nothing is
            // synced when neither supports the interface.
            IPretriggerRateSwitchSupport newLinkedElement = linkedElement as IPretriggerRateSwitchSupport ?? linkedElement.Parent as IPretriggerRateSwitchSupport;
            if (newLinkedElement  != null){
               UpdatePretrigger(newLinkedElement);
            }
         }
      }
      /// <summary>
      /// Takes the first non-zero PreTriggerRateSwitch among the other linked elements. Only when
      /// none has one does it fall back to the pasted element's own non-zero value. That value is
      /// then written to the pasted element and to every linked element. Example: others hold 0 and
      /// 5, so all become 5. If all are zero, nothing changes.
      /// </summary>
      private void UpdatePretrigger(IPretriggerRateSwitchSupport newLinkedElement) {
         uint newPretriggerValue = 0;
         var linkedElements = new List<BoxElement>();
         getExternalLinkedElements(linkedElements);
         foreach (BoxElement boxElement in linkedElements) {
            IPretriggerRateSwitchSupport linkedElement = boxElement as IPretriggerRateSwitchSupport ?? boxElement.Parent as IPretriggerRateSwitchSupport;
            if (linkedElement != newLinkedElement && linkedElement != null && linkedElement.PreTriggerRateSwitch != 0) {
               newPretriggerValue = linkedElement.PreTriggerRateSwitch;
               break;
            }
         }

         if (newPretriggerValue == 0 && newLinkedElement.PreTriggerRateSwitch != 0) {
            newPretriggerValue = newLinkedElement.PreTriggerRateSwitch;
         }

         if (newPretriggerValue != 0) {
            newLinkedElement.PreTriggerRateSwitch = newPretriggerValue;
            foreach (BoxElement boxElement in linkedElements) {
               IPretriggerRateSwitchSupport linkedElement = boxElement as IPretriggerRateSwitchSupport ?? boxElement.Parent as IPretriggerRateSwitchSupport;
               if (linkedElement != null) {
                  linkedElement.PreTriggerRateSwitch = newPretriggerValue;
               }
            }
         }
      }
      /// <summary>
      /// Returns the value of the first linked element that supports the interface, even if that
      /// value is 0. It returns 0 when no linked element supports it.
      /// </summary>
      public uint GetPretriggerValue() {
         uint pretriggerValue = 0;
         var linkedElements = new List<BoxElement>();
         getExternalLinkedElements(linkedElements);
         foreach (BoxElement boxElement in linkedElements) {
            IPretriggerRateSwitchSupport linkedElement = boxElement as IPretriggerRateSwitchSupport ?? boxElement.Parent as IPretriggerRateSwitchSupport;
            if (linkedElement != null ) {
               pretriggerValue = linkedElement.PreTriggerRateSwitch;
               break;
            }
         }

         return pretriggerValue;
      }
      /// <summary>
      /// Applies nothing itself. It returns CmdValueChanged entries with old and new values for the
      /// logging element and for each other linked element whose value differs, so the caller must
      /// run them. The list is empty when loggingElement does not support the interface.
      /// </summary>
      public List<ICmd> SetPretriggerValue(BoxElement loggingElement, uint newPretriggerValue) {
         var cmds = new List<ICmd>();
         IPretriggerRateSwitchSupport inputElement = loggingElement as IPretriggerRateSwitchSupport;
         if (inputElement == null) {
            return cmds;
         }

         if (inputElement.PreTriggerRateSwitch != newPretriggerValue) {
            cmds.Add(new CmdValueChanged((BoxElement)inputElement, "PreTriggerRateSwitch", inputElement.PreTriggerRateSwitch, newPretriggerValue));
         }
         var linkedElements = new List<BoxElement>();
         getExternalLinkedElements(linkedElements);
         foreach (BoxElement boxElement in linkedElements) {
            IPretriggerRateSwitchSupport linkedElement = boxElement as IPretriggerRateSwitchSupport ?? boxElement.Parent as IPretriggerRateSwitchSupport;
            if (inputElement != linkedElement && linkedElement != null && linkedElement.PreTriggerRateSwitch != newPretriggerValue) {
               cmds.Add(new CmdValueChanged((BoxElement)linkedElement, "PreTriggerRateSwitch", linkedElement.PreTriggerRateSwitch, newPretriggerValue));
            }
         }
         return cmds;
      }
      public string getSupportedHSLRateStr() {
         SamplingRateTypesLog supported = SupportedHslRates;
         if (((uint)supported & 1) > 0) {
            var sb = new StringBuilder();
            // Only flags from Rate_1_us upward with values below 1024 are tested, doubling each
            // step. Supported flags above that are not listed.
            for (var rate = SamplingRateTypesLog.Rate_1_us; (uint)rate < 1024; rate = (SamplingRateTypesLog)((uint)rate << 1)) {
               if ((rate & supported) > 0) {
                  sb.Append(SamplingRate.toRateToString(rate) + ", ");
               }
            }

            // Removes the trailing ", " after the last rate. Returns null when bit 0 of the
            // supported set is clear.
            if (sb.Length > 1) {
               sb.Remove(sb.Length - 2, 2);
            }

            return sb.ToString();
         }

         return null;
      }
      /// <summary>
      /// The mask is shifted down to bit 0 to get the largest raw value. Unsigned types range
      /// 0..mask. Signed types take max = mask &gt;&gt; 1 and min = max − mask, so SBYTE with mask
      /// 0xFF gives −128..127. WORD with mask 0x0F00 gives 0..15. Floats use the Min and Max
      /// properties.
      /// </summary>
      protected void getRawMinMax(ref double min, ref double max) {
         ulong mask = getBitmask();
         while (mask > 0 && (mask & 0x1) == 0) {
            mask >>= 1;
         }
         switch (DataType) {
            case DataTypes.BYTE:
            case DataTypes.WORD:
            case DataTypes.LONG:
            case DataTypes.A_UINT64:
               max = mask;
               min = 0;
               break;
            case DataTypes.SBYTE:
            case DataTypes.SWORD:
            case DataTypes.SLONG:
            case DataTypes.A_INT64:
               max = mask >> 1;
               min = max - mask;
               break;
            case DataTypes.FLOAT32:
            case DataTypes.FLOAT64:
               max = Max;
               min = Min;
               break;
            default:
               max = 1;
               min = 0;
               break;
         }
      }

      /// <summary>
      /// With a real unit it gives, for example, "0.1 [km/h]/inc". When the unit is empty or equals
      /// the default setting, the unit part is dropped.
      /// </summary>
      protected string getQuantisationStr() {
         var quantisation = getQuantisation();

         string strUnit = Unit;
         if (strUnit != RcSettings.Default.strDefUnitDefault && !string.IsNullOrEmpty(strUnit)) {
            return string.Format("{0:G} [{1}]/inc", (float)quantisation, Unit);
         }

         return (string.Format("{0:G}/inc", (float)quantisation));
      }
      
      /// <summary>
      /// Returns empty text when data is hidden. The quantisation line is skipped for float types.
      /// Lines are added only for non-empty format, conversion, HSL rates and a set measurement
      /// rate.
      /// </summary>
      protected internal static string ToToolTipText(Channel channel) {
         if (!channel.isDataVisible(false)) {
            return string.Empty;
         }

         StringBuilder sb = new StringBuilder();
         var description = channel.Description;
         if (!string.IsNullOrEmpty(description)) {
            sb.Append(description + "\n\n");
         }
         switch (channel.DataType) {
            case DataTypes.FLOAT32:
            case DataTypes.FLOAT64:
               break;
            default:
               sb.Append("Quantisation:\t" + channel.Quantisation + "\n");
               break;
         }
         sb.Append(string.Format("Limits:\t{0}..{1}\n", channel.Min, channel.Max));
         if (!string.IsNullOrEmpty(channel.Format)) {
            sb.Append("Format:\t" + channel.Format + "\n");
         }
         if (!string.IsNullOrEmpty(channel.ConversionStr)) {
            sb.Append("Conversion:\t" + channel.ConversionStr + "\n");
         }

         sb.Append("Data type:\t" + EnumDesc.GetDescription(channel.DataType) + "\n");
         sb.Append("Address:\t" + channel.StrAddress + "\n");
         string strHsl = channel.getSupportedHSLRateStr();
         if (!string.IsNullOrEmpty(strHsl)) {
            sb.Append(string.Format(Resources.strHSLRateDesc, strHsl) + "\n");
         }
         channel.appendMeasrateTooltipText(sb);

        
         // Only the lines built so far go through addStandardTabsstops. Functions and the
         // annotation are appended afterwards and are not passed through it.
         sb = new StringBuilder(Conversion.addStandardTabsstops(sb.ToString()));
         string functions = Conversion.getMultiLinedFunctions(channel.Functions, 4);
         if (!string.IsNullOrEmpty(functions)) {
            sb.Append("\nFunctions:\t" + functions + "\n");
         }

         string strAnnot = channel.Annotations;
         if (!string.IsNullOrEmpty(strAnnot)) {
            sb.Append("\nAnnotation:\n" + strAnnot);
         }

         return sb.ToString();
      }

      #region Conversion
      public virtual string getFormat() => getFormat(out var _, out _);

      /// <summary>
      /// The width is the digit count of the larger physical limit, plus 1 when the physical
      /// minimum is negative. Decimals come from the fractional parts of factor and offset, each
      /// capped by its trimmed digit count. Example: SBYTE with factor 0.1 and offset 0 maps
      /// −128..127 to −12.8..12.7, giving width 3. The factor fraction "1" gives 1 decimal, and
      /// adding the separator makes the width 5, so the result is "%5.1".
      /// </summary>
      private string getFormat(out int retLen, out int retDec) {
         double min = 0;
         double max = 0;
         int lenMax = 0;
         int lenMin = 0;
         getRawMinMax(ref min, ref max);
         var physMin = toPhysical(min);
         var physMax = toPhysical(max);
         int space = physMin < 0 ? 1 : 0;
         if (physMin != 0) {
            lenMax = (int)(Math.Log10(Math.Abs(physMin)) + 1 + space);
         }

         if (physMax != 0) {
            lenMin = (int)(Math.Log10(Math.Abs(physMax)) + 1 + space);
         }

         if (lenMin > lenMax) {
            lenMax = lenMin;
         }

         // for offsetted/quantisized data add zero digits, for simple 1:1 conversions do not
         double remaining;
         string strValue;
         int offsetFdigits = 0;
         int scaleFdigits = 0;
         double factor = GetFactorOffset(out double offset);
         remaining = Math.Abs(factor);
         remaining -= (int)remaining;
         if (remaining > 0) {
            // The fraction is printed with 8 decimals, trailing zeros are trimmed, and only the
            // digits after the decimal separator are kept. The logarithm term sets the upper
            // limit.
            strValue = remaining.ToString("F8");
            strValue = strValue.TrimEnd('0');
            strValue = strValue.Substring(strValue.IndexOfAny(Conversion.mDoubleDelimiter) + 1);
            offsetFdigits = -(int)Math.Log10(remaining) + 3;
            offsetFdigits = strValue.Length > offsetFdigits ? offsetFdigits : strValue.Length;
         }

         remaining = Math.Abs(offset);
         remaining -= (int)remaining;
         if (remaining > 0) {
            strValue = remaining.ToString("F8");
            strValue = strValue.TrimEnd('0');
            strValue = strValue.Substring(strValue.IndexOfAny(Conversion.mDoubleDelimiter) + 1);
            scaleFdigits = -(int)Math.Log10(remaining) + 3;
            scaleFdigits = strValue.Length > scaleFdigits ? scaleFdigits : strValue.Length;
         }

         int fDigits = (offsetFdigits > scaleFdigits) ? offsetFdigits : scaleFdigits;
         if (fDigits < 0) {
            fDigits = 0;
         }
         else if (fDigits > 0) {
            // One extra place for the decimal separator.
            lenMax += (fDigits + 1); // Zusätzlich 1 für das Komma
         }

         // A single-bit channel with identity conversion always prints as "%1.0".
         if (offset == 0 && factor == 1 && getMaskedBitCount(DataType, getBitmask()) == 1) {
            // bit
            lenMax = 1;
            fDigits = 0;
         }

         retLen = lenMax;
         retDec = fDigits;
         return string.Format("%{0}.{1}", lenMax, fDigits);
      }

      /// <summary>
      /// Full-width mask of the data type. Subclasses override it to select bit fields. Unsupported
      /// types throw NotSupportedException.
      /// </summary>
      public virtual ulong getBitmask() {
         switch (DataType) {
            case DataTypes.SBYTE:
            case DataTypes.BYTE:
               return byte.MaxValue;
            case DataTypes.SWORD:
            case DataTypes.WORD:
               return ushort.MaxValue;
            case DataTypes.SLONG:
            case DataTypes.FLOAT32:
            case DataTypes.LONG:
               return uint.MaxValue;
            case DataTypes.A_INT64:
            case DataTypes.FLOAT64:
            case DataTypes.A_UINT64:
               return ulong.MaxValue;
            default:
               throw new NotSupportedException(DataType.ToString());
         }
      }
      #endregion

      /// <summary>
      /// The top byte of Address, used as the device PID in the verbal table key.
      /// </summary>
      private protected byte getDevicePid() {
         return (byte)(Address >> 24);
      }
      /// <summary>
      /// The default inverse conversion always returns 0. Subclasses with a conversion override it.
      /// </summary>
      public virtual double toRaw(double physicalValue) {
         return 0;
      }

      public virtual uint getRecordingAddress() {
         var devicePid = getDevice()?.getRecordingPID() ?? 0xFF;
         uint address = Address;
         // Without a device, or when the recording PID is 0xFF, the stored address is used
         // unchanged. Otherwise & binds before |, so the bits kept by mAdrPIDMask are ORed with
         // the PID placed in the top byte.
         return devicePid != 0xFF ? (address & mAdrPIDMask | ((uint)devicePid << 24)) : address;
      }

      /// <summary>
      /// Writes one element named typeName. The name is written only on request. The six
      /// coefficients use invariant culture, address and mask are written as hex without a prefix,
      /// and "vtab" is written only when a verbal dictionary exists.
      /// </summary>
      internal void SerializeChannel(XmlWriter XmlWriter, string typeName, bool serializeName = false) {
         XmlWriter.WriteStartElement(typeName);
         if (serializeName) {
            XmlWriter.WriteAttributeString("name", Name);
         }
         XmlWriter.WriteAttributeString("type", TypeConversion.ToDisplayDataType(DataType).ToString());
         XmlWriter.WriteAttributeString("a", Coeffs[0].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("b", Coeffs[1].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("c", Coeffs[2].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("d", Coeffs[3].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("e", Coeffs[4].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("f", Coeffs[5].ToString(CultureInfo.InvariantCulture));
         XmlWriter.WriteAttributeString("adr", Address.ToString("X"));
         XmlWriter.WriteAttributeString("mask", getBitmask().ToString("X"));
         if (getVerbalDict() != null) {
            XmlWriter.WriteAttributeString("vtab", GetVerbalDictionaryKey());
         }
         XmlWriter.WriteEndElement();
      }
      /// <summary>
      /// No verbal table by default. SerializeChannel writes "vtab" only when an override returns
      /// one.
      /// </summary>
      public virtual Dictionary<long, string> getVerbalDict() {
         return null;
      }
      internal virtual string GetVerbalDictionaryDefaultValue() {
         return A2LCompuMethodVerbal.BoolCompuMethod.DefaultValue;
      }
      /// <summary>
      /// The PID is written as a decimal number and joined to the constant by "_", so PID 5 gives
      /// "5_" followed by StrVerbalBoolMethod.
      /// </summary>
      internal virtual string GetVerbalDictionaryKey() {
         return getDevicePid() + VerbalTableNameConnector + StrVerbalBoolMethod;
      }
      /// <summary>
      /// With verbal support, ChannelA2L channels use the verbal compu method's table and
      /// PinChannelMsi channels use getVerbalDict. The first value in the dictionary's enumeration
      /// order is returned. Otherwise it returns a random number; for example, Min −10 and Max 10
      /// give a value in [−10, 10).
      /// </summary>
      internal object getRandomPhysicalValue(bool supportsVerbalConv) {
         // create verbal conversion key
         if (supportsVerbalConv) {
            Dictionary<long, string> vCompuTab = null;
            if (this is ChannelA2L && isVerbalConversion()) {
               var vConv = ((ChannelA2L)this).getA2LCompuMethod() as A2LCompuMethodVerbal;
               vCompuTab = vConv?.VerbsDict;
            }

            if (this is PinChannelMsi && isVerbalConversion()) {
               vCompuTab = getVerbalDict();
            }

            if (vCompuTab != null) {
               using (var keys = vCompuTab.Values.GetEnumerator()) {
                  keys.MoveNext();
                  return keys.Current;
               }
            }
         }
         return Conversion.Rnd.NextDouble() * (Max - Min) - Math.Abs(Min);
      }
      #endregion
      #endregion
      /// <summary>
      /// Float types count as signed along with the signed integer types.
      /// </summary>
      public bool isSigned() {
         return DataType == DataTypes.SBYTE || DataType == DataTypes.SWORD || DataType == DataTypes.SLONG || DataType == DataTypes.FLOAT32 || DataType == DataTypes.A_INT64 || DataType == DataTypes.FLOAT64;
      }

      protected internal void appendMeasrateTooltipText(StringBuilder sb) {
         DeviceConfiguration conf;
         // Nothing is appended when the actual rate is −1 or the device has no configuration. A
         // desired rate of −1 shows as the lower-case "not set" text.
         if (ActualMeasurementRate == -1 || (conf = getDevice()?.GetDeviceConfiguration()) == null) {
            return;
         }

         sb.AppendFormat(Resources.strTTMeasRate, 
            conf.GetMeasurementRateName(ActualMeasurementRate),
            DesiredMeasurementRate == -1 ? Resources.strNotSet.ToLower() : conf.GetMeasurementRateName(DesiredMeasurementRate),
            conf);
      }

      /// <summary>
      /// Default preset recording rate of 10 ms, which subclasses may override.
      /// </summary>
      public virtual SamplingRateTypesLog GetPresetRecordingRate() => SamplingRateTypesLog.Rate_10_ms;

      /// <summary>
      /// Double dispatch: the visitor's Visit overload for this channel produces the import result.
      /// </summary>
      public virtual T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
}
