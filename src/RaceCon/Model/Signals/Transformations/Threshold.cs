/*
 * Holds which threshold a chain uses, as a ThresholdType in the sensor configuration. It has no
 * characteristic update and no Print attribute on its value. Projects last written before
 * mRCVersion2_5_0_1001 have the block moved 100 units down when loaded.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Threshold : TransformationItem
    {
        private ThresholdType mThreshold;

        public Threshold() { }

        /// <summary>
        /// No threshold is passed, so the value keeps its field default until ThresholdValue is
        /// set.
        /// </summary>
        public Threshold(Rectangle bounds) : base(bounds)
        {
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Threshold"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: (40, 20) becomes (40, 120), and ret turns true.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [DefaultValue(ThresholdType.Threshold1), Browsable(false)]
        public ThresholdType ThresholdValue
        {
            get { return mThreshold; }
            set 
            {
                SetValue(ref mThreshold, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
