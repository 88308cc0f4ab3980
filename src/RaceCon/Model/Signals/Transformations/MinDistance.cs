/*
 * Holds the minimum distance as a percentage that starts at 20; changes go through SetValue with
 * the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved as DistancePermitTrigger in XML. Nothing here keeps it below the maximum distance.
    /// </summary>
    [XmlType("DistancePermitTrigger")]
    public sealed class MinDistance : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Min. distance";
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

        private double mPercentage = 20;
    }
}
