/*
 * Transformation item that chooses whether the page-down input reacts on the rising edge. It is
 * false by default and can be set directly or from a characteristic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;
using App.Properties;


namespace RaceCon.Model.Signals.Transformations
{
    [Serializable]
    public sealed class PageDownSignalEdge : TransformationItem
    {
        /// <summary>
        /// False, the bool default, matches DefaultValue(false), so only a rising edge is written
        /// to XML.
        /// </summary>
        private bool mRisingEdge;

        public PageDownSignalEdge() { }

        public PageDownSignalEdge(bool risingEdge, Rectangle bounds)
            : base(bounds)
        {
            mRisingEdge = risingEdge;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Edge"; }
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical function value is cast to bool and set through RisingEdge. The change
            // therefore goes through SetValue and marks the sensor configuration as changed.
            bool val = (bool)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            RisingEdge = val;
        }
        
        [Print]
        [Browsable(false)]
        [DefaultValue(false)]
        public bool RisingEdge
        {
            get { return mRisingEdge; }
            set
            {
                SetValue(ref mRisingEdge, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
