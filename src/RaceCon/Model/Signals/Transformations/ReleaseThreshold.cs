/*
 * Holds the release threshold as a double that starts at 2500, and saves it under an XML type name
 * other than the class name.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Written to and read from XML as SignalThreshold; changing this string changes the saved
    /// name.
    /// </summary>
    [XmlType("SignalThreshold")]
    public sealed class ReleaseThreshold : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Release threshold";
            }
        }

        [Print]
        public double SignalThresholdValue
        {
            get
            {
                return mSignalThresholdValue;
            }
            set
            {
                SetValue(ref mSignalThresholdValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        private double mSignalThresholdValue = 2500;
    }
}
