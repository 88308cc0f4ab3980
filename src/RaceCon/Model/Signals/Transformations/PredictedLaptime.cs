/*
 * Holds the entire lap time and a list of predicted segments. The time goes through SetValue,
 * while the list setter does its own change check and notification.
 */
using System.CodeDom;
using System.ComponentModel;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class PredictedLaptime : TransformationItem
    {
        [XmlIgnore, Browsable(false)]
        public override string Name => base.Name;

        public double EntireLapTime
        {
            get
            {
                return mEntireLapTime;
            }
            set
            {
                SetValue(ref mEntireLapTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        public PredLapSegmentListType SegmentList
        {
            get
            {
                return mSegmentList;
            }
            set
            {
                // The list type does not override Equals, so only assigning the same list instance
                // is ignored. Editing entries in place never reaches this setter.
                if (!Equals(mSegmentList, value))
                {
                    mSegmentList = value;

                    // While XML is being read, the list is stored without notifications; otherwise
                    // the element change is reported before the sensor configuration change.
                    if (!BoxElement.IsDeserializing)
                    {
                        changedBoxElementValue(new BoxElement[] { this });
                        deviceConfigurationChanged(DeviceConfigPart.SensorConfig);
                    }
                }
            }
        }

        private PredLapSegmentListType mSegmentList = new PredLapSegmentListType();

        private double mEntireLapTime;
    }
}
