/*
 * Holds an integer active time for signal detection. It is serialized under the XML type name
 * SignalActiveTime, and it can be updated from a characteristic's physical value. Assignments go
 * through SetValue as sensor configuration changes, and older projects get their box moved down on
 * load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Represents a detection time in the signal chain.
    /// </summary>
    [XmlType("SignalActiveTime")]
    public sealed class DetectionTime : TransformationItem
    {
        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The boxed value is unboxed as double and then truncated toward zero, so 149.9
            // becomes 149 and -0.5 becomes 0.
            int newValue = (int)(double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null);
            ActiveTime = newValue;            
        }

        /// <summary>
        /// The default of 100 matches DefaultValue(100), so XmlSerializer omits the element while
        /// the value stays 100.
        /// </summary>
        private int mActiveTime = 100;

        public DetectionTime()
        { }
        public DetectionTime(int detectionTime, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            mActiveTime = detectionTime;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Detection time"; }
        }

        [Print]
        [Browsable(false)]
        [DefaultValue(100)]
        public int ActiveTime
        {
            get { return mActiveTime; }
            set
            {
                // The value is stored and the change is raised through SetValue.
                SetValue(ref mActiveTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down and sets the result to true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
