using System.Xml.Serialization;
using System.Linq;

namespace RaceCon.Model.Signals
{
    public sealed class CanRoutingElement : BoxElement
    {
        private byte mCanBusIn;
        private byte mCanBusOut;
        /// <summary>
        /// IDs start at uint.MaxValue, outside the 29-bit range, so a new entry fails IsValid until
        /// real IDs are set.
        /// </summary>
        private uint mCanIdIn = uint.MaxValue;
        private uint mCanIdOut = uint.MaxValue;
        private bool mCanInExt;
        private bool mCanOutExt;
        private bool mActive;

        [XmlIgnore]
        public override string Name { get => string.Empty; set { } }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        /// <summary>
        /// Gets or sets the input CAN bus.
        /// </summary>
        /// <value>The input CAN bus.</value>
        [XmlAttribute]
        public byte CanBusIn
        {
            get => mCanBusIn;
            set => SetValue(ref mCanBusIn, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets the output CAN bus.
        /// </summary>
        /// <value>The output CAN bus.</value>
        [XmlAttribute]
        public byte CanBusOut
        {
            get => mCanBusOut;
            set => SetValue(ref mCanBusOut, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets the input CAN identifier.
        /// </summary>
        /// <value>The input CAN identifier.</value>
        [XmlAttribute]
        public uint CanIdIn
        {
            get => mCanIdIn;
            set => SetValue(ref mCanIdIn, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets the output CAN identifier.
        /// </summary>
        /// <value>The output CAN identifier.</value>
        [XmlAttribute]
        public uint CanIdOut
        {
            get => mCanIdOut;
            set => SetValue(ref mCanIdOut, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CanRoutingElement"/> is in CAN input extended ID mode.
        /// </summary>
        [XmlAttribute]
        public bool CanInExt
        {
            get => mCanInExt;
            set => SetValue(ref mCanInExt, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CanRoutingElement"/> is in CAN output extended ID mode.
        /// </summary>
        [XmlAttribute]
        public bool CanOutExt
        {
            get => mCanOutExt;
            set => SetValue(ref mCanOutExt, value, DeviceConfigPart.SensorConfig);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CanRoutingElement"/> is in CAN routing active mode.
        /// </summary>
        [XmlAttribute]
        public bool Active
        {
            get => mActive;
            set => SetValue(ref mActive, value, DeviceConfigPart.SensorConfig);
        }

        public bool IsValid()
        {
            // Bus numbers are one-based while InterfaceIndex is zero-based, so bus 1 matches
            // interface 0; disabled buses are ignored.
            var can = getDevice().getDirectBoxElementList<CanBus>()
                .Where(x => (x.InterfaceIndex == mCanBusIn - 1 || x.InterfaceIndex == mCanBusOut - 1) && !x.IsDisabled).ToList();
            //config in acceptable range of values
            return mActive &&
                 (can.Count > 1) &&
                 (mCanIdIn <= CanMessage.MaxExtendedId) &&
                 (mCanInExt || mCanIdIn <= CanMessage.MaxStandardId) &&
                 (mCanIdOut <= CanMessage.MaxExtendedId) &&
                 (mCanOutExt || mCanIdOut <= CanMessage.MaxStandardId);
        }
    }
}
