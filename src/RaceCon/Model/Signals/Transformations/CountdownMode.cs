/*
 * Holds one countdown mode choice for a transformation; the Mode setter passes each new value to
 * SetValue with the sensor-configuration part.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class CountdownMode : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Countdown mode";
            }
        }

        public CountdownModes Mode
        {
            get
            {
                return mMode;
            }
            set
            {
                SetValue(ref mMode, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Starts at the enum's zero value until Mode is set.
        /// </summary>
        private CountdownModes mMode;
    }
}
