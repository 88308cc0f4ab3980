/*
 * Holds the maximum distance as a percentage that starts at 120; changes go through SetValue with
 * the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved as DistanceEnforceTrigger. Nothing here caps the percentage at 100.
    /// </summary>
    [XmlType("DistanceEnforceTrigger")]
    public sealed class MaxDistance : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Max. distance";
            }
        }

        [Print]
        public double Percentage
        {
            get
            {
                return mPercentage;
            }
            set
            {
                SetValue(ref mPercentage, value, DeviceConfigPart.SensorConfig);
            }
        }

        private double mPercentage = 120;
    }
}
