/*
 * Holds the segment trigger retrigger lock time as a double that starts at 5000; changes go
 * through SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SegtriggerLockTime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Segtrigger retrigger lock time";
            }
        }

        /// <summary>
        /// Unlike the lap trigger lock time, this value carries no Print attribute.
        /// </summary>
        public double TimeOutValue
        {
            get
            {
                return mTimeOutValue;
            }
            set
            {
                SetValue(ref mTimeOutValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        private double mTimeOutValue = 5000;
    }
}
