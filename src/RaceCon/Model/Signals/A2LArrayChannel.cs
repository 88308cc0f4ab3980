/*
 * Presents one element of an A2L array measurement as a channel by passing nearly every property
 * and conversion through to a shared ChannelA2L base channel, with the address offset by the
 * element index. Init attaches the base channel and index. Until then, the getters return fixed
 * fallbacks: byte type, "1.0" format, empty strings, the full double range, little endian and an
 * all-ones bitmask. Most setters are empty, so values assigned to them are dropped. The Format and
 * ByteOrder setters write to base storage, but their getters read only the base channel or the
 * fallback. Physical values are shown through the verbal table when the base channel uses a verbal
 * compu method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using GardeVik;
using RaceCon.A2L;
using RaceCon.GuiLayer;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Signals
{
    public abstract class A2LArrayChannel : Channel, IImageListObjectEditable
    {
        public bool IsEditable => !IsProtected(false);

        [XmlIgnore]
        public sealed override DataTypes DataType
        {
            get => BaseChannel?.DataType ?? DataTypes.BYTE;
            set { }
        }

        [XmlIgnore]
        /// <summary>
        /// [Display] Gets or sets the format
        /// </summary>
        /// <value>The format.</value>
        public sealed override string Format
        {
            get => BaseChannel?.Format ?? "1.0";
            set => base.Format = value;
        }

        public sealed override string Description { get; set; }
        [XmlIgnore]
        public sealed override string ConversionStr
        {
            get => BaseChannel?.ConversionStr ?? string.Empty;
            set { }
        }
        /// <summary>
        /// When no base channel is bound, this falls back to the channel's own getQuantisationStr()
        /// rather than to a constant.
        /// </summary>
        [XmlIgnore] public sealed override string Quantisation => BaseChannel?.Quantisation ?? getQuantisationStr();

        [XmlIgnore]
        /// <summary>
        /// Get/Set user defined unit description
        /// </summary>
        public sealed override string UnitGroup
        {
            get => BaseChannel?.UnitGroup ?? string.Empty;
            set { }
        }

        [XmlIgnore]
        public sealed override uint Address
        {
            // The index is added to the base address unscaled. For example, base 0x1000 and index
            // 4 give 0x1004, and with no base channel the result is the index alone.
            get => (BaseChannel?.Address ?? 0) + A2LIndex;
            set { }
        }

        [XmlIgnore]
        public sealed override string Unit
        {
            get => BaseChannel?.Unit ?? string.Empty;
            set { }
        }

        /// <summary>
        /// Gets al BaseChannels min value
        /// </summary>
        [XmlIgnore]
        public sealed override double Min
        {
            get => BaseChannel?.Min ?? double.MinValue;
            set { }
        }

        /// <summary>
        /// Gets al BaseChannels max value
        /// </summary>
        [XmlIgnore]
        public sealed override double Max
        {
            get => BaseChannel?.Max ?? double.MaxValue;
            set { }
        }

        /// <inheritdoc />
        [XmlIgnore]
        public sealed override ByteOrders ByteOrder
        {
            get => BaseChannel?.ByteOrder ?? ByteOrders.LittleEndian;
            set => base.ByteOrder = value;
        }
        public uint A2LIndex { get; set; }

        /// <summary>
        /// Object with ECU specific A2L references etc. of the current instance
        /// </summary>
        [XmlIgnore]
        public ChannelA2L BaseChannel { get; set; }

        /// <summary>
        /// Rebinding is allowed by calling again. Neither argument is validated, and a null base
        /// channel puts every getter back on its fallback.
        /// </summary>
        public void Init(ChannelA2L baseChannel, uint a2lindex)
        {
            BaseChannel = baseChannel;
            A2LIndex = a2lindex;
        }

        public sealed override ulong getBitmask()
        {
            // With no base channel, all 64 bits are set, so no bits are masked out.
            return BaseChannel?.getBitmask() ?? ulong.MaxValue;
        }

        public sealed override string toToolTipText()
        {
            return ToToolTipText(this);
        }

        public sealed override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            // A new empty list is returned when unbound, so callers can still insert their own
            // items.
            return BaseChannel?.getCMItems(ribbonView) ?? new List<ToolStripItem>();
        }

        public sealed override bool hasDocument()
        {
            return false;
        }

        public sealed override bool isNameEditable()
        {
            return false;
        }

        public sealed override bool isVerbalConversion()
        {
            return BaseChannel?.getA2LCompuMethod() is A2LCompuMethodVerbal;
        }

        public sealed override Dictionary<long, string> getVerbalDict()
        {
            // Unlike the other pass-through members, this yields null rather than a fallback when
            // no base channel is bound.
            return BaseChannel?.getVerbalDict();
        }

        public sealed override double toPhysical(double rawValue)
        {
            // When unbound, the value is returned unchanged, so toPhysical and toRaw act as
            // identity conversions.
            return BaseChannel?.toPhysical(rawValue) ?? rawValue;
        }

        public sealed override double toRaw(double physicalValue)
        {
            return BaseChannel?.toRaw(physicalValue) ?? physicalValue;
        }

        /// <summary>
        /// For physical requests on a verbal compu method, the raw measured value from
        /// getValue(false) is cast to long before lookup, so 2.9 truncates to 2. An invalid
        /// measurement gives NaN, strNoEntry and false. Every other case goes to the base
        /// implementation.
        /// </summary>
        public sealed override bool getValueObject(ValueObjectType valueType, int decimalPlaces, out double doubleValue, out string stringValue)
        {
            if (valueType == ValueObjectType.Physical)
            {
                if (BaseChannel?.getA2LCompuMethod() is A2LCompuMethodVerbal sa2lCompuMethodVerbal)
                {
                    if (isMeasuredValueValid())
                    {
                        doubleValue = getValue(false);
                        stringValue = sa2lCompuMethodVerbal.ToPhysical((long)doubleValue);
                        return true;
                    }
                    doubleValue = double.NaN;
                    stringValue = strNoEntry;
                    return false;
                }
            }
            return base.getValueObject(valueType, decimalPlaces, out doubleValue, out stringValue);
        }

        public sealed override bool showInImportGui() => false;
    }
}
