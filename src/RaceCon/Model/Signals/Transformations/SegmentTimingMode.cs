/*
 * Holds the segment timing mode together with a GPS trigger mode and a GPS segment count; each
 * setter passes new values to SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class SegmentTimingMode : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "Segment timing mode";
            }
        }

        public SegmentTimingModes Mode
        {
            get
            {
                return mMode;
            }
            set
            {
                SetValue(ref mMode, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Written as an attribute and omitted when it equals Parameter, which is also the field's
        /// starting value.
        /// </summary>
        [XmlAttribute, DefaultValue(GpsTriggerMode.Parameter)]
        public GpsTriggerMode GpsTriggerMode
        {
            get { return gpsTriggerMode; }
            set { SetValue(ref gpsTriggerMode, value, DeviceConfigPart.SensorConfig); }
        }

        private GpsTriggerMode gpsTriggerMode = GpsTriggerMode.Parameter;

        /// <summary>
        /// A ushort from 0 to 65535, left out of the XML when it is 0.
        /// </summary>
        [XmlAttribute, DefaultValue((ushort)0)]
        public ushort CntGpsSegments
        {
            get { return cntGpsSegments; }
            set { SetValue(ref cntGpsSegments, value, DeviceConfigPart.SensorConfig); }
        }

        private ushort cntGpsSegments;

        private SegmentTimingModes mMode;
    }
}
