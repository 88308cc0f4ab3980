/*
 * Holds the lap trigger retrigger lock time as a double that starts at 5000, and saves it under a
 * different XML type name.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Written to and read from XML as SignalTimeout rather than under the class name.
    /// </summary>
    [XmlType("SignalTimeout")]
    public sealed class LaptriggerLockTime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Laptrigger retrigger lock time";
            }
        }

        [Print]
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
