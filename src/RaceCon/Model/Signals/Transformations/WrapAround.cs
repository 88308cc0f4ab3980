/*
 * Holds a flag for whether the signal wraps around, false by default, in the sensor configuration
 * and settable from a characteristic. It does not override checkProjectLoadState, so older
 * projects keep its position.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class WrapAround : TransformationItem
    {
        private bool mDoesWrapAround;

        public WrapAround() { }

        public WrapAround(bool doesWrapAround, Rectangle bounds)
            : base(bounds)
        {
            mDoesWrapAround = doesWrapAround;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Wrap around"; }
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // Here the characteristic value must be a boxed bool; a boxed number would fail the
            // unbox.
            bool value = (bool)((ValueWP)characteristic.ValueWP).getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            DoesWrapAround = value;
        }

        /// <summary>
        /// DefaultValue(false) matches the field default, so false is not written to XML.
        /// </summary>
        [Print, DefaultValue(false),Browsable(false)]
        public bool DoesWrapAround
        {
            get { return mDoesWrapAround; }
            set
            {
                SetValue(ref mDoesWrapAround, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
