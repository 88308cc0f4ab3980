/*
 * Holds a lap time preset as a double that starts at 100; the setter passes new values to SetValue
 * with the sensor-configuration part.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class LapTimePreset : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Lap time preset";
            }
        }

        public double PresetValue
        {
            get
            {
                return mPresetValue;
            }
            set
            {
                SetValue(ref mPresetValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This class fixes no unit; an element read from XML without the value keeps 100.
        /// </summary>
        private double mPresetValue = 100;
    }
}
