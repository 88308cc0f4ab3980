/*
 * Transformation item holding a track distance, 4000 by default. The value is printed in exports
 * and changed through SetValue as sensor configuration.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class TrackDistance : TransformationItem
    {
        /// <summary>
        /// There is no DefaultValue attribute, so the distance is always serialized.
        /// </summary>
        private double mTrackDistanceValue = 4000d;

        public TrackDistance()
        {
        }
        
        /// <summary>
        /// Sets only the distance; no bounds are passed to the base.
        /// </summary>
        public TrackDistance(double trackDistanceValue)
        {
            mTrackDistanceValue = trackDistanceValue;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Track distance"; }
        }

        [Print]
        public double TrackDistanceValue
        {
            get
            {
                return mTrackDistanceValue;
            }

            set
            {
                SetValue(ref mTrackDistanceValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
