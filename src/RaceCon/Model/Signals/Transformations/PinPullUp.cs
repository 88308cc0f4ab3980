/*
 * Transformation item that selects a pin's pull-up setting, stored as a PullUpValue XML attribute.
 * A static helper converts a setting to its resistance number.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.GuiLayer;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class PinPullUp : TransformationItem
    {
        private PullUpValue mPullUpValue;

        /// <summary>
        /// Writes the number through the out parameter rather than returning it.
        /// </summary>
        public static void valueTokOhm(PullUpValue valueEnum, out uint pullupValue)
        {
            switch (valueEnum)
            {
                // Off shares the 3010 case, so Off and _3010 give the same number.
                case PullUpValue.Off:
                case PullUpValue._3010:
                    pullupValue = 3010;
                    break;
                case PullUpValue._4990:
                    pullupValue = 4990;
                    break;
                case PullUpValue._49900:
                    pullupValue = 49900;
                    break;
                // Any other PullUpValue throws NotSupportedException carrying the value's name, so
                // a new enum member needs its own case here.
                default:
                    throw new NotSupportedException(valueEnum.ToString());
            }
        }

        public PinPullUp() { }
        public PinPullUp(Rectangle bounds) : base(bounds) { }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return "Pullup"; } }

        /// <summary>
        /// Stored as an XML attribute rather than an element. The DefaultValue Off is left out of
        /// the XML, and changes go through SetValue as sensor configuration.
        /// </summary>
        [Browsable(false)]
        [XmlAttribute]
        [DefaultValue(PullUpValue.Off)]
        [Print("Pullup")]
        public PullUpValue Value
        {
            get { return mPullUpValue; }
            set
            {
                SetValue(ref mPullUpValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion
    }
}
