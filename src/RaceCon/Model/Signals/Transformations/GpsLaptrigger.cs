/*
 * Stores one GPS lap-trigger point as latitude, longitude and a detection range. All three are
 * doubles written as XML attributes, and all are zero until set. Each setter passes the new value
 * to SetValue with the sensor-configuration part.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class GpsLaptrigger : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get
            {
                return "GPS Laptrigger";
            }
        }

        /// <summary>
        /// As an attribute, the value sits on the element's own XML tag rather than in a child
        /// element.
        /// </summary>
        [XmlAttribute]
        public double Longitude
        {
            get
            {
                return mGpsLongitude;
            }
            set
            {
                SetValue(ref mGpsLongitude, value, DeviceConfigPart.SensorConfig);
            }
        }

        [XmlAttribute]
        public double Latitude
        {
            get
            {
                return mGpsLatitude;
            }
            set
            {
                SetValue(ref mGpsLatitude, value, DeviceConfigPart.SensorConfig);
            }
        }

        /// <summary>
        /// Backed by mGpsDistance; this class does not fix the unit of the range.
        /// </summary>
        [XmlAttribute]
        public double DetectionRange
        {
            get
            {
                return mGpsDistance;
            }
            set
            {
                SetValue(ref mGpsDistance, value, DeviceConfigPart.SensorConfig);
            }
        }

        private double mGpsLongitude;

        private double mGpsLatitude;

        private double mGpsDistance;
    }
}
