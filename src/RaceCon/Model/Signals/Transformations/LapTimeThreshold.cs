/*
 * Holds a lap time threshold as a double that starts at 10; the setter passes new values to
 * SetValue with the sensor-configuration part.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class LapTimeThreshold : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Lap time threshold";
            }
        }

        public double ThresholdValue
        {
            get
            {
                return mThresholdValue;
            }
            set
            {
                SetValue(ref mThresholdValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This class fixes no unit; an element read from XML without the value keeps 10.
        /// </summary>
        private double mThresholdValue = 10;
    }
}
