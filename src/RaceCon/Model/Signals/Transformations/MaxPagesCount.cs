/*
 * Transformation item holding the maximum number of pages, 12 by default. The value can be set
 * directly or taken from a characteristic's physical value.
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
    public sealed class MaxPagesCount : TransformationItem
    {
        private int mMaxPages = 12;

        public MaxPagesCount() { }
        
        /// <summary>
        /// Assigns the field directly, so constructing with a count raises no configuration change.
        /// </summary>
        public MaxPagesCount(int maxPageCount, Rectangle bounds)
            : base(bounds)
        {
            mMaxPages = maxPageCount;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Maximum count of pages"; }
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical function value is cast to double and then to int, which truncates
            // toward zero (12.7 gives 12, -1.5 gives -1). The result is then applied through the
            // MaxPages setter.
            int val = (int)((double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues));
            MaxPages = val;
        }
        
        [Print]
        [Browsable(false)]
        [DefaultValue(12)]
        public int MaxPages
        {
            get { return mMaxPages; }
            set
            {
                SetValue(ref mMaxPages, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
