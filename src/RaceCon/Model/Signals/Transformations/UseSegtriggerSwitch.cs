/*
 * Switch item labelled Active that stores whether segment triggering is on. Changes go through
 * SetValue as sensor configuration.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// XmlType writes this item under the name UseSegmentTriggerSwitch.
    /// </summary>
    [XmlType("UseSegmentTriggerSwitch"), Serializable]
    public sealed class UseSegtriggerSwitch : TransformationItem
    {
        private bool
            mSegmentTrigger;

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Active"; }
        }

        /// <summary>
        /// There is no DefaultValue attribute, so a false value is also written to XML.
        /// </summary>
        [Print]
        public bool SegmentTrigger
        {
            get
            {
                return mSegmentTrigger;
            }

            set
            {
                SetValue(ref mSegmentTrigger, value, DeviceConfigPart.SensorConfig);
            }
        }
        #endregion Properties
    }
}
