/*
 * Holds the lap counter reset value, a byte from 0 to 255 that starts at 1; changes go through
 * SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved in XML as ResetValueLapCounter rather than under the class name.
    /// </summary>
    [XmlType("ResetValueLapCounter")]
    public sealed class LapCounter : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Lap counter";
            }
        }

        [Print]
        public byte ResetValue
        {
            get
            {
                return mResetValue;
            }
            set
            {
                SetValue(ref mResetValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        private byte mResetValue = 1;
    }
}
