/*
 * Holds the lap trigger detection time as a double that starts at 15, and saves it under an XML
 * type name other than the class name.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Written to and read from XML as DetectionTime; changing this string changes the saved name.
    /// </summary>
    [XmlType("DetectionTime")]
    public sealed class LaptriggerDetectionTime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Laptrigger detection time";
            }
        }

        [Print]
        public double DetectionTimeValue
        {
            get
            {
                return mDetectionTimeValue;
            }
            set
            {
                SetValue(ref mDetectionTimeValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        private double mDetectionTimeValue = 15;
    }
}
