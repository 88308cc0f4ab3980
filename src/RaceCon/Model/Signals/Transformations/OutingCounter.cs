/*
 * Holds the outing counter reset value, a byte from 0 to 255 that starts at 1; changes go through
 * SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved in XML as ResetValueOutCounter rather than under the class name.
    /// </summary>
    [XmlType("ResetValueOutCounter")]
    public sealed class OutingCounter : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Outing counter";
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
