/*
 * Holds the signal threshold level as a ThresholdLevels value; changes go through SetValue with
 * the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Saved as TriggerThresholdLevel in XML rather than under the class name.
    /// </summary>
    [XmlType("TriggerThresholdLevel")]
    public sealed class SignalThresholdLevel : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Signal threshold";
            }
        }

        [Print]
        public ThresholdLevels ThresholdLevelType
        {
            get
            {
                return mThresholdLevelType;
            }
            set
            {
                SetValue(ref mThresholdLevelType, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Starts at the enum's zero value until set.
        /// </summary>
        private ThresholdLevels mThresholdLevelType;
    }
}
