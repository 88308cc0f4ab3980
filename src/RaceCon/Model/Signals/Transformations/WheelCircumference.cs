/*
 * Holds a wheel circumference as an integer, 2000 by default, in the sensor configuration. It can
 * be set from a characteristic, and older projects get the block moved 100 units down on load.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class WheelCircumference : TransformationItem
    {
        private int mWheelCircumferenceValue = 2000;

        public WheelCircumference() { }

        public WheelCircumference(int wheelCircumferenceValue, Rectangle bounds)
            : base(bounds)
        {
            mWheelCircumferenceValue = wheelCircumferenceValue;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Wheel circumference"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: (40, 20) becomes (40, 120), and ret reports the change.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical value is unboxed as a double and truncated toward zero, so 2045.9 gives
            // 2045.
            int value = (int)(double)((ValueWP)characteristic.ValueWP).getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            WheelCircumferenceValue = value;
        }

        /// <summary>
        /// Matches the 2000 field initializer, which matters because XmlSerializer omits the
        /// default value on save.
        /// </summary>
        [Print, DefaultValue(2000), Browsable(false)]
        public int WheelCircumferenceValue
        {
            get { return mWheelCircumferenceValue; }
            set
            {
                SetValue(ref mWheelCircumferenceValue, value, DeviceConfigPart.SensorConfig);
            }
        }
    }

}
