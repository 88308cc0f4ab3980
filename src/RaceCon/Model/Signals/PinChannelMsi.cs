/*
 * Models a measurement channel under a pin or measurement source that takes almost all of its
 * properties from its ancestors and from the platform's base-channel definition instead of storing
 * them. The constructors fix Type and the prefix/suffix pair ("raw_", "_fi") used to look up the
 * base channel. Most getters branch on Type: raw kinds read the parent Pin, physical kinds read
 * the parent MeasurementSourceBase, and Other reads the platform base channel and its BaseConfig.
 * Most setters discard what they are given; Unit and UnitGroup write caches that initFromA2l
 * clears together with the cached base channel and coefficients. getOutputType picks boolean or
 * tracks handling for conversion, value text and bitmask.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Drawing;
using GardeVik;
using RaceCon.A2L;
using RaceCon.Common;
using static RaceCon.Common.ECC;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using App.Properties;
using RaceCon.Model.Signals.Transformations;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public sealed partial class PinChannelMsi : UserChannel, IPin2ChannelItem, IImageListObjectEditable
    {
        public static string getDisplayTypeName()
        {
            return Resources.strDisplayTypeChannelPinMsi;
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; this one sets neither Type nor
        /// the prefix/suffix pair.
        /// </summary>
        public PinChannelMsi()
            : base()
        {
        }

        /// <summary>
        /// Runs the base-channel constructor first, then places the element with the given bounds
        /// and expanded and collapsed positions.
        /// </summary>
        internal PinChannelMsi(ChannelType type, BCOutput baseChannel, Point expandedPosition, Point collapsedPosition, Rectangle bounds) : this(type, baseChannel)
        {
            Bounds = bounds;
            ExpandedPosition = expandedPosition;
            CollapsedPosition = collapsedPosition;
        }

        /// <summary>
        /// Seeds the cache with a known base channel and copies its Suffix and Prefix over the ones
        /// chosen from type, so any later lookup uses the same name parts; baseChannel must be
        /// non-null because its members are read at once.
        /// </summary>
        internal PinChannelMsi(ChannelType type, BCOutput baseChannel) : this(type)
        {
             mBaseChannel = baseChannel;
             Suffix = mBaseChannel.Suffix;
             Prefix = mBaseChannel.Prefix;
        }

        internal PinChannelMsi(ChannelType type)
        {
             Type = type;

            // Maps the type to the name parts passed to getOutputChannel: RawFiltered gives Prefix
            // "raw_" and Suffix "_fi", and Physical gives two empty strings; types not listed,
            // such as Other, leave both unset.
            switch (Type)
            {
                case ChannelType.Physical:
                    Prefix = Suffix = string.Empty;
                    break;
                case ChannelType.PhysicalFiltered:
                    Prefix = string.Empty;
                    Suffix = "_fi";
                    break;
                case ChannelType.Raw:
                    Prefix = "raw_";
                    Suffix = string.Empty;
                    break;
                case ChannelType.RawFiltered:
                    Prefix = "raw_";
                    Suffix = "_fi";
                    break;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        bool IPin2ChannelItem.Input
        {
            get
            {
                // Every pin channel counts as an input, so the getter returns true and the setter
                // ignores its value.
                return true;
            }
            set
            {
                 //dummy as all are supposed to be input;
            }
        }

        /// <summary>
        /// Editable only when the channel is not protected, its data and object are visible, and
        /// its direct parent is a condition source, math source or conditional source function;
        /// channels under pins or other sources stay read-only here.
        /// </summary>
        bool IImageListObjectEditable.IsEditable => !IsProtected() && isDataVisible() && isObjectVisible() && (Parent is ConditionSourceBase || Parent is MathSource || Parent is ConditionalSourceFunction);

        public string GetNameInPinToChannelView()
        {
            string inViewName = Name;

            // MaxIdx 0 means the name has no index range, so it is shown unchanged.
            if (MaxIdx == 0)
                return inViewName;

            int underscoreIndex;
            // Cuts everything from the last underscore: Name "temp_3" with MaxIdx 8 becomes "temp
            // (1..8)". A name with no underscore keeps its full text before the range.
            if ((underscoreIndex = inViewName.LastIndexOf('_')) != -1)
                inViewName = inViewName.Substring(0, underscoreIndex);

            return $"{inViewName} (1..{MaxIdx})";
        }

        [XmlIgnore]
        public override ByteOrders ByteOrder
        {
            get
            {
                Platform platform;
                // Falls back to little endian when no platform base channel resolves; otherwise
                // the platform's byte order applies, and assigned values are discarded.
                if (GetBaseChannel(out platform) == null)
                    return ByteOrders.LittleEndian;
                return platform.ByteOrder;
            }
            set
            {
                //dummy because taken from platform
            }
        }

        [XmlIgnore]
        public override string ConversionStr
        {
            get
            {
                // Boolean output shows the bool verbal compu method text, tracks output shows the
                // race-track conversion text, and numeric output uses the base conversion string.
                switch (getOutputType())
                {
                    case ChannelOutputType.boolean:
                        return A2LCompuMethodVerbal.BoolCompuMethod.ToString();
                    case ChannelOutputType.tracks:
                        return Resources.strConversionRaceTracks;
                }
                return base.ConversionStr;
            }
            set
            {
                //dummy because no conversion is used for this channels
            }
        }

        #region IPin2ChannelItem

        [XmlIgnore]
        [Browsable(false)]
        ConnectedTo IPin2ChannelItem.ConnectedToSwitch
        {
            get
            {
                // Raw and raw-filtered channels attach to the raw channel switch; Physical,
                // PhysicalFiltered and Other go to the base channel switch.
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        return ConnectedTo.RawChannelSwitch;
                    default:
                        return ConnectedTo.BaseChannelSwitch;
                }
            }
        }
        #endregion

        #region BoxElement
        [XmlIgnore]
        [Filter]
        [ReadOnly(true)]
        public sealed override string Description //Description for e.g. gyro channels
        {
            get
            {
                // Without a measurement source the description is empty. Vehicle and group
                // adjustment sources show the base channel's name, and other sources pass on their
                // own description.
                var measSource = this.getParent<MeasurementSourceBase>();
                if (measSource == null)
                    return string.Empty;
                if (measSource is VehicleMeasurementSource || measSource is GroupAdjustmentSource)
                {
                    var baseChannel = getBaseChannel();
                    if (baseChannel != null)
                        return baseChannel.Name;
                    return string.Empty;
                }
                return measSource.Description;
            }
            set
            {
                //description read-only. Obtained from (base)channel definition.
            }
        }
        #endregion

        #region MeasurementChannelItem

        [XmlIgnore]
        public override uint Address
        {
            get
            {
                // Address 0 stands for "no base channel"; otherwise the platform works out the
                // address from this channel.
                var baseChannel = GetBaseChannel(out Platform platform);
                if (baseChannel == null)
                    return 0;
                return platform.getPinChannelAddress(this);
            }
            set
            {
                //addresses read-only. Taken from (base)channel handling.
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public override DataTypes DataType
        {
            get
            {
                // Raw kinds are always SWORD. Physical kinds ask the measurement source, and Other
                // maps the base channel's MeasurementDefaultType.
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        return DataTypes.SWORD;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        MeasurementSourceBase measSource = this.getParent<MeasurementSourceBase>();
                        if (measSource != null)
                            return measSource.getDataType(this);
                        break;
                    case ChannelType.Other:
                        var baseChannel = getBaseChannel();
                        if (baseChannel != null)
                        {
                            // The code picks the width and PhysValueRangeFrom picks signedness.
                            // Code 4 with a range from -100 gives SLONG, and from 0 gives LONG.
                            // Code 5 is always FLOAT32, and unknown codes give SWORD.
                            switch (baseChannel.MeasurementDefaultType)
                            {
                                case 1: //int8
                                    return (baseChannel.PhysValueRangeFrom < 0) ? DataTypes.SBYTE : DataTypes.BYTE;
                                case 2: //uint16
                                case 3: //rt_uword (for whatever reason, this is 6 in syspar but is handled as UWORD in Winpars...)
                                    return (baseChannel.PhysValueRangeFrom < 0) ? DataTypes.SWORD : DataTypes.WORD;
                                case 4: //int32
                                    return (baseChannel.PhysValueRangeFrom < 0) ? DataTypes.SLONG : DataTypes.LONG;
                                case 5: //float
                                    return DataTypes.FLOAT32;
                                default:
                                    return DataTypes.SWORD;
                            }
                        }
                        break;
                    default:
                        // Types outside these cases throw. A physical channel without a source, or
                        // Other without a base channel, breaks out and gets SWORD below.
                        throw new NotSupportedException(Type.ToString());
                }
                return DataTypes.SWORD;
            }
            set
            {
                //We take the data type from measurement source & transformations. Read-only.
            }
        }

        [XmlIgnore]
        public override string Format
        {
            get
            {
                switch (Type)
                {
                    case ChannelType.Other:
                        return base.Format;
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        // Raw kinds use a fixed "%7.1" format; getFormatValueDecimalCount reads
                        // the decimal count from this string.
                        return "%7.1";
                    default:
                        return base.Format;
                }
            }
        }

        [XmlIgnore]
        public override double[] Coeffs
        {
            get
            {
                // Without a parent the standard coefficients apply. Raw kinds need a Pin ancestor
                // and physical kinds a MeasurementSourceBase ancestor, because the getParent
                // result is dereferenced directly. Other uses the cached base-channel
                // coefficients.
                if (Parent == null)
                    return Common.ECC.StandardCoeffs;
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        return this.getParent<Pin>().Coeffs;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        return this.getParent<MeasurementSourceBase>().Coeffs;
                    case ChannelType.Other:
                        return GetBCOutputCoeffs();
                    default:
                        throw new ApplicationException($"Unknown type: {Type}");
                }
            }
            set
            {
                //Coeffs are taken from pin transformations -> no explicit handling here
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public override double Min
        {
            get
            {
                // float.MinValue, widened to double, is the "no limit" value for an unparented
                // channel, a missing pin or base channel, and unsupported source types.
                if (Parent == null)
                    return float.MinValue;
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        var pin = this.getParent<Pin>();
                        if (pin != null)
                            return pin.getRawMin();
                        return float.MinValue;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        var ms = this.getParent<MeasurementSourceBase>();
                        // Only analog input, PWM out, revolution and pin-less sources give a
                        // physical minimum. When an OutputDataType element exists, it receives the
                        // source minimum and returns the value used.
                        if (ms is AnalogInputSource || ms is PWMOutSource || ms is RevolutionSource || ms is PinLessMeasurementSource)
                        {
                            var odt = ms.getBoxElement<OutputDataType>();
                            if (odt == null)
                                return ms.GetMinPhys();
                            return odt.GetMinPhys(ms.GetMinPhys());
                        }
                        else
                            return float.MinValue;
                    case ChannelType.Other:
                        var bc = this.getBaseChannel();
                        if (bc != null)
                            return bc.PhysValueRangeFrom;
                        return float.MinValue;
                    default:
                        return float.MinValue;
                }
            }
            set
            {
                //Value taken from config files
            }
        }

        [XmlIgnore]
        [ReadOnly(true)]
        public override double Max
        {
            get
            {
                // Mirrors Min: float.MaxValue when no limit is known, the pin's raw maximum, the
                // source's or OutputDataType's physical maximum, or PhysValueRangeTo for Other.
                if (Parent == null)
                    return float.MaxValue;
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        Pin pin = this.getParent<Pin>();
                        if (pin != null)
                            return pin.getRawMax();
                        return float.MaxValue;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        var ms = this.getParent<MeasurementSourceBase>();
                        if (ms is AnalogInputSource || ms is PWMOutSource || ms is RevolutionSource || ms is PinLessMeasurementSource)
                        {
                            var odt = ms.getBoxElement<OutputDataType>();
                            if (odt == null)
                                return ms.GetMaxPhys();
                            return odt.GetMaxPhys(ms.GetMaxPhys());
                        }
                        else
                            return float.MaxValue;
                    case ChannelType.Other:
                        var bc = this.getBaseChannel();
                        if (bc != null)
                            return bc.PhysValueRangeTo;
                        return float.MaxValue;
                    default:
                        return float.MaxValue;
                }
            }
            set
            {
                //Value taken from config files
            }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override string Unit
        {
            get
            {
                // Raw kinds use the pin's unit. Physical kinds need a measurement source ancestor,
                // because ms is used without a null check; source types not listed fall back to
                // the default unit.
                if (Parent == null)
                    return RcSettings.Default.strDefUnitDefault;
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        var pin = this.getParent<Pin>();
                        if (pin != null)
                            return pin.getUnit();
                        return RcSettings.Default.strDefUnitDefault;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        var ms = this.getParent<MeasurementSourceBase>();
                        if (ms.isComputedSource() || ms is AnalogInputSource || ms is RevolutionSource || ms is MathSource || ms is ConditionalSourceFunction)
                            return ms.Unit; //unit is filled in GUI and provides mapping to non-computed chart sources, e.g. channel source with base channel 'sens02' it is 'sens02' and NOT 'TEMP'
                        return RcSettings.Default.strDefUnitDefault;
                    case ChannelType.Other:
                        // For Other, the unit is looked up once from BaseConfig and kept in mUnit.
                        // It stays null, and is looked up again, while no base channel resolves.
                        if (mUnit == null)
                        {
                            var bc = GetBaseChannel(out Platform p);
                            if (bc != null)
                            {
                                mUnit = p.BaseConfig.GetUnit(bc);
                            }
                        }
                        return mUnit;
                    default:
                        return RcSettings.Default.strDefUnitDefault;
                }
            }
            set
            {
                // The setter writes the same cache, so an assigned unit replaces the looked-up one
                // for Other channels until initFromA2l clears it; for other types it is not read.
                mUnit = value;
            }
        }

        [ReadOnly(true)]
        [DefaultValue("none")]
        public override string UnitGroup
        {
            get
            {
                // Same scheme as Unit, using the pin's or source's unit group and the mUnitGroup
                // cache for Other.
                if (Parent == null)
                    return RcSettings.Default.strDefUnitGroupDefault;
                switch (Type)
                {
                    case ChannelType.Raw:
                    case ChannelType.RawFiltered:
                        var pin = this.getParent<Pin>();
                        if (pin != null)
                            return pin.getUnitGroup();
                        return RcSettings.Default.strDefUnitGroupDefault;
                    case ChannelType.Physical:
                    case ChannelType.PhysicalFiltered:
                        var ms = this.getParent<MeasurementSourceBase>();
                        if (ms.isComputedSource() || ms is AnalogInputSource || ms is RevolutionSource || ms is MathSource || ms is ConditionalSourceFunction)
                            return ms.UnitGroup; //unit is filled in GUI and provides mapping to non-computed chart sources, e.g. channel source with base channel 'sens02' it is 'sens02' and NOT 'TEMP'
                        return RcSettings.Default.strDefUnitGroupDefault;
                    case ChannelType.Other:
                        if (mUnitGroup == null)
                        {
                            var bc = GetBaseChannel(out Platform p);
                            if (bc != null)
                            {
                                mUnitGroup = p.BaseConfig.GetUnitGroup(bc);
                            }
                        }
                        return mUnitGroup;
                    default:
                        return RcSettings.Default.strDefUnitGroupDefault;
                }
            }
            set
            {
                mUnitGroup = value;
            }
        }

        [XmlIgnore]
        [Filter(FilterKind.Auto)]
        public override string Quantisation
        {
            get
            {
                return getQuantisationStr();
            }
        }

        #endregion

        #region Identifier
        internal override void initFromA2l()
        {
            // Drops the cached base channel, unit, unit group and coefficients so each is looked
            // up again on next access.
            mBaseChannel = null;
            mUnit = mUnitGroup = null;
            BCOutputCoeffs = null;
        }
        #endregion

        #region IImageListObject
        public override bool hasDocument()
        {
            // No document unless the base allows one and a measurement source is present. A pin
            // above the source always means a document.
            if (!base.hasDocument())
                return false;
            var ms = this.getParent<MeasurementSourceBase>();
            if (ms == null)
                return false; //not connected -> no doc
            if (ms.getParent<Pin>() != null)
            {
                return true; //if there is a pin parent, for sure there is a document
            }
            if (ms is PinLessMeasurementSource)
            {
                // Pin-less sources have a document, except LED, gear lookup, display switch and
                // hysteresis sources.
                return !(ms is LEDSource || ms is GearLookupSource || ms is DisplaySwitchSource || ms is HysteresisSource);
            }
            if (ms is AnalogInputSource || ms is RevolutionSource || ms is PWMOutSource)
            {
                // A ChannelRef with no channel set means no document; if no ChannelRef exists, the
                // channel keeps its document.
                var chr = ms.getDirectBoxElement<ChannelRef>();
                if (chr != null)
                {
                    if (chr.Channel == null)
                        return false;
                }
            }
            return true;
        }
        #endregion

        #region RibbonBoxElement
        public override FilterElementType getFilterType()
        {
            return FilterElementType.PinChannelMsi;
        }
        #endregion

        #region ImageListObject
        public override string getImageKey()
        {
            var parent = Parent;
            // Channels under pin-less sources other than LED sources get the condition icon, in
            // its linked form when isLinked is true; the same rule picks the small image below.
            if (parent is PinLessMeasurementSource pms && !(pms is LEDSource))
            {
                if (!isLinked())
                    return "channel_condition";
                return "channel_condition_linked";
            }
            return base.getImageKey();
        }

        public override Image getImageSmall2D()
        {
            var parent = Parent as PinLessMeasurementSource;
            if (parent != null && !(parent is LEDSource))
            {
                if (!isLinked())
                    return Resources.channel_condition;
                return Resources.channel_condition_linked;
            }
            return base.getImageSmall2D();
        }

        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // Adds the Properties task to the base context-menu items.
            var list = base.getCMItems(ribbonView);

            getBasicCMItems(BasicBoxElementTasks.Properties, list);
            return list;
        }


        #endregion

        #region MeasurementChannelItem
        public override bool isMeasuredValueValid()
        {
            Platform p;
            // A value counts as valid only when the measurement rate is not negative, a base
            // channel resolves, the platform is connected and at least one history value exists.
            // The history is read under a lock on this instance.
            if (mActualMeasurementRate < 0 || GetBaseChannel(out p) == null || p.ConnectionState != ConnectionState.Connected)
                return false;
            lock (this)
            {
                return mHistoryValues?.Count > 0;
            }
        }

        public override uint getFormatValueDecimalCount()
        {
            uint result = 0;
            // Float types always show 3 decimals. Other types parse the second capture group of
            // mFormatMatcher on Format, and a failed parse leaves 0.
            switch (DataType)
            {
                case DataTypes.FLOAT64:
                case DataTypes.FLOAT32:
                    return 3;
            }
            var match = mFormatMatcher.Match(Format);
            if (match.Groups.Count > 2)
                uint.TryParse(match.Groups[2].Value, out result);
            return result;
        }

        public override string toToolTipText()
        {
            // Returns an empty tooltip when the data is hidden. Quantisation is left out for float
            // types, and tab stops are normalised at the end.
            if (!isDataVisible(false))
                return string.Empty;

            StringBuilder tmp = new StringBuilder();

            string Description = this.Description;
            if (!string.IsNullOrEmpty(Description))
                tmp.Append(Description + "\n\n");
            switch (DataType)
            {
                case DataTypes.FLOAT64:
                case DataTypes.FLOAT32:
                    break;
                default:
                    tmp.Append("Quantisation:\t" + Quantisation + "\n");
                    break;
            }
            tmp.Append($"Limits:\t{Min}..{Max}\n");
            tmp.Append("Format:\t" + Format + "\n");
            tmp.Append("Conversion:\t" + ConversionStr + "\n");
            tmp.Append("Data type:\t" + EnumDesc.GetDescription(DataType) + "\n");
            tmp.Append("Address:\t" + StrAddress + "\n");
            //Measurement source
            var measSource = this.getParent<MeasurementSourceBase>();
            if (measSource != null)
            {
                tmp.Append("\nSensor:\t" + measSource.Name + "\n");

                //add adjustment infos
                if (measSource is AnalogInputSource ais)
                {
                    // The offset line appears only for analog sources with an
                    // AdjustmentOffsetSwitch that is switched on; an AdjustmentOffset element is
                    // then expected, because offs is used directly.
                    var adj = measSource.getDirectBoxElement<AdjustmentOffsetSwitch>();
                    if (adj?.AdjustmentOffset == true)
                    {
                        var offs = measSource.getDirectBoxElement<AdjustmentOffset>();
                        tmp.Append($"Adjustable:\ton offset {(double)offs.OffsetValue} [{RcSettings.Default.strDefUnitmV}]\n");
                    }
                }

                //add computed source info
                if (measSource is ComputedCharCurveSource || measSource is ComputedSensOffsetSource || measSource is PinLessMeasurementSource)
                    tmp.Append("Type:\tComputed source\n");

                //add template infos
                if (!string.IsNullOrEmpty(measSource.SensorTemplate) && measSource.SensorTemplate != strNoEntry)
                    tmp.Append("\nTemplate:\t" + measSource.SensorTemplate + "\n");
                if (measSource is AnalogInputSource analogSource)
                {
                    if (!string.IsNullOrEmpty(analogSource.SensorTemplateType) && analogSource.SensorTemplateType != strNoEntry)
                        tmp.Append("Type:\t" + analogSource.SensorTemplateType + "\n");
                    if (!string.IsNullOrEmpty(analogSource.SensorTemplateBNumber) && analogSource.SensorTemplateBNumber != strNoEntry)
                        tmp.Append("B-Number:\t" + analogSource.SensorTemplateBNumber + "\n");
                }

                //Pin
                if (measSource.getParent<Pin>() is Pin pin)
                {
                    // ReSharper disable once UseStringInterpolation
                    tmp.AppendFormat("\nPin:\t" + pin.Name + " (" + pin.ConnectorName + ")\n");
                    var pull = pin.getDirectBoxElement<PinPullUp>();
                    if (pull != null)
                        tmp.Append("Pullup:\t" + EnumDesc.GetDescription(pull.Value) + "\n");
                }

                // The measurement-rate text is added only when a measurement source exists.
                appendMeasrateTooltipText(tmp);
            }

            //important to "reset" tab-stops
            tmp = new StringBuilder(Conversion.addStandardTabsstops(tmp.ToString()));
            return tmp.ToString();
        }

        public override double toPhysical(double rawValue)
        {
            // Boolean and tracks values pass through unchanged.
            var cot = getOutputType();
            switch (cot)
            {
                case ChannelOutputType.boolean:
                case ChannelOutputType.tracks:
                    return rawValue;
            }
            var coeffs = Coeffs;
            // Numeric values use phys = (c5·raw − c2) / c1. With c1 = 2, c2 = 4 and c5 = 1, a raw
            // 10 gives (10 − 4) / 2 = 3.
            return (coeffs[5] * rawValue - coeffs[2]) / coeffs[1];
        }

        public override double toRaw(double physicalValue)
        {
            var cot = getOutputType();
            switch (cot)
            {
                case ChannelOutputType.boolean:
                case ChannelOutputType.tracks:
                    return physicalValue;
            }
            var coeffs = Coeffs;
            // This is the inverse of toPhysical: raw = (c1·phys + c2) / c5, so the same
            // coefficients turn phys 3 back into (2·3 + 4) / 1 = 10.
            return (coeffs[1] * physicalValue + coeffs[2]) / coeffs[5];
        }

        public override bool isVerbalConversion()
        {
            return getOutputType() != ChannelOutputType.numeric;
        }

        public override object getValueObject(ValueObjectType valueType)
        {
            // For a boolean physical value, the entry marker stands in for an invalid measurement;
            // otherwise the current value is turned into the bool compu method's text.
            if (valueType == ValueObjectType.Physical && getOutputType() == ChannelOutputType.boolean)
            {
                if (!isMeasuredValueValid())
                    return strNoEntry;
                return A2LCompuMethodVerbal.BoolCompuMethod.ToPhysical(getValue(false));
            }
            return base.getValueObject(valueType);
        }

        public override bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            // These defaults are the results when false is returned. Boolean values are cast to
            // long for the verb text. Track values are cast to int and looked up in the verbal
            // dictionary, and a missing key shows NoTrack.
            doubleValue = double.NaN;
            stringValue = strNoEntry;
            switch (getOutputType())
            {
                case ChannelOutputType.boolean:
                    if (isMeasuredValueValid())
                    {
                        doubleValue = getValue();
                        stringValue = A2LCompuMethodVerbal.BoolCompuMethod.ToPhysical((long)doubleValue);
                        return true;
                    }
                    return false;
                case ChannelOutputType.tracks:
                    if (isMeasuredValueValid())
                    {
                        doubleValue = getValue();
                        stringValue = getVerbalDict().TryGetValue((int)doubleValue, out string track) ?
                            track : NoTrack;
                        return true;
                    }
                    return false;
                default:
                    return base.getValueObject(valueType, decimalPlaces, out doubleValue, out stringValue);
            }
        }

        private static readonly string NoTrack = Resources.strNoTrack;

        public override Dictionary<long, string> getVerbalDict()
        {
            switch (getOutputType())
            {
                case ChannelOutputType.boolean:
                    return A2LCompuMethodVerbal.BoolCompuMethod.VerbsDict;
                case ChannelOutputType.tracks:
                    // Track names come from the vehicle's LapTrigger; without a vehicle or
                    // trigger, the base dictionary is used.
                    return getVehicle()?.getDirectBoxElement<LapTrigger>()?.GetAllDefinedTracks() ?? base.getVerbalDict();
                default:
                    return base.getVerbalDict();
            }
        }

        internal override string GetVerbalDictionaryKey()
        {
            // Tracks dictionaries get one key per device pid: a pid of 12 gives "12_Tracks".
            if (getOutputType() == ChannelOutputType.tracks)
                return $"{getDevicePid()}_Tracks";
            return base.GetVerbalDictionaryKey();
        }

        public override ulong getBitmask()
        {
            // A boolean channel occupies a single bit, so its mask is 1.
            if (getOutputType() == ChannelOutputType.boolean)
                return 1;
            return base.getBitmask();
        }
        #endregion

        #region AfterDeserialization
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var editingFlag = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            // Projects last written before mRCVersion2_5_0_1001 have Bounds and ExpandedPosition
            // moved 100 pixels down; CollapsedPosition stays put. The flag is true if either the
            // base check or this shift changed something.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                //move final channel 100 pixel to bottom to have more space for Max channels
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ExpandedPosition = new Point(ExpandedPosition.X, ExpandedPosition.Y + 100);
                editingFlag = true;
            }
            return editingFlag;
        }
        #endregion

        protected override bool RequestEditingInternal(object sender)
        {
            // Editing requests go to the parent; without a parent, editing is refused.
            return Parent?.RequestEditing(sender) ?? false;
        }
    }
}
