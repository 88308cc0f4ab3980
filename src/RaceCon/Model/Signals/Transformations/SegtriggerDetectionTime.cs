/*
 * Holds the segment trigger detection time as a double that starts at 30; the setter passes
 * changes to SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SegtriggerDetectionTime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Segment trigger detection time";
            }
        }

        [Print]
        public double Time
        {
            get
            {
                return mTime;
            }
            set
            {
                SetValue(ref mTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This class fixes no unit. An element read from XML without the value keeps 30.
        /// </summary>
        private double mTime = 30;
    }
}
