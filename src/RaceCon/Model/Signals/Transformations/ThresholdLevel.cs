/*
 * Holds the active level of a threshold as a ThresholdLevels value in the sensor configuration,
 * settable from a characteristic. Older projects have the block moved 100 units down on load.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ThresholdLevel : TransformationItem
    {
        private ThresholdLevels mThresholdLevel;

        public ThresholdLevel() { }

        public ThresholdLevel(ThresholdLevels thresholdLevel, Rectangle bounds)
            : base(bounds)
        {
            mThresholdLevel = thresholdLevel;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Threshold level"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: (40, 20) becomes (40, 120), and ret reports that the element changed.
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
            // The physical value is unboxed as a double, truncated to int and cast to the enum. A
            // C# enum cast accepts any int, so 1.0 gives (ThresholdLevels)1 whether or not that is
            // a named member.
            int value = (int)(double)((ValueWP)characteristic.ValueWP).getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            ThresholdLevelType = (ThresholdLevels)value;
        }

        /// <summary>
        /// XmlSerializer skips writing the value when it equals lowActive.
        /// </summary>
        [Print, DefaultValue(ThresholdLevels.lowActive), Browsable(false)]
        public ThresholdLevels ThresholdLevelType
        {
            get { return mThresholdLevel; }
            set
            {
                SetValue(ref mThresholdLevel, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
