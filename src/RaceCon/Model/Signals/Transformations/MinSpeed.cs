/*
 * Holds a minimum speed as a double that starts at 20; the setter passes changes to SetValue with
 * the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class MinSpeed : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Minimum speed";
            }
        }

        [Print]
        public double MinSpeedValue
        {
            get
            {
                return mMinSpeedValue;
            }
            set
            {
                SetValue(ref mMinSpeedValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// This class fixes no unit. An element read from XML without the value keeps 20.
        /// </summary>
        private double mMinSpeedValue = 20;
    }
}
