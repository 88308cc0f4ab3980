/*
 * Holds the tolerated speed difference, an integer that defaults to 5, stored in the sensor
 * configuration and printed as Speed difference. Older projects get the block moved 100 units down
 * on load.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class ToleratedSpeedDifference : TransformationItem
    {
        private int mToleratedSpeedDifference = 5;

        public ToleratedSpeedDifference() { }

        /// <summary>
        /// Takes no bounds, so Bounds keeps the zero Rectangle until set.
        /// </summary>
        public ToleratedSpeedDifference(int toleratedSpeedDifference)
        {
            mToleratedSpeedDifference = toleratedSpeedDifference;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Tolerated speed difference"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: (40, 20) becomes (40, 120).
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// There is no DefaultValue here, so XmlSerializer writes the value even when it is 5. With
        /// no Browsable(false), editors may show it.
        /// </summary>
        [Print("Speed difference")]
        public int SpeedDifference
        {
            get { return mToleratedSpeedDifference; }
            set 
            {
                SetValue(ref mToleratedSpeedDifference, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
