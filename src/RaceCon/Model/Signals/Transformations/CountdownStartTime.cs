/*
 * Holds a countdown start time as an int that starts at 120; the setter passes changes to SetValue
 * with the sensor-configuration part.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class CountdownStartTime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Countdown start time";
            }
        }

        public int StartTime
        {
            get
            {
                return mStartTime;
            }
            set
            {
                SetValue(ref mStartTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This class fixes no unit. An element read from XML keeps 120 when the value is absent.
        /// </summary>
        private int mStartTime = 120;
    }
}
