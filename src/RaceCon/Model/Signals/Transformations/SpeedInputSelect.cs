/*
 * Chooses which kind of speed input feeds the chain, stored as a SpeedInputTypes value in the
 * sensor configuration. Unlike most blocks here, its property is not hidden from property grids,
 * and EnumDesc converts the enum for display. Older projects get the block moved 100 units down on
 * load.
 */
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SpeedInputSelect : TransformationItem
    {
        private SpeedInputTypes mSpeedInputType;

        public SpeedInputSelect() { }

        /// <summary>
        /// This constructor takes no bounds, so Bounds stays the zero Rectangle until set.
        /// </summary>
        public SpeedInputSelect(SpeedInputTypes speedInputType)
        {
            mSpeedInputType = speedInputType;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Speed input select"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Example: bounds at (10, 30) become (10, 130).
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [Print("Input source"), TypeConverter(typeof(EnumDesc))]
        public SpeedInputTypes SpeedInputType
        {
            get { return mSpeedInputType; }
            set 
            {
                SetValue(ref mSpeedInputType, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
