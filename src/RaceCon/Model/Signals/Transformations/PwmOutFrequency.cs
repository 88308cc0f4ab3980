/*
 * Holds a PWM output frequency setting as a serializable transformation box. The value starts at
 * 1000 from the field initializer and can be replaced by the constructor, a calibration
 * characteristic or the Frequency property. The last two paths go through SetValue, which flags
 * the sensor configuration as changed. On load, projects older than 2.5.0.1001 get the box shifted
 * down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using RaceCon.Common;
using App.Properties;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// PWM output frequency, 1000 unless given or loaded.
    /// </summary>
    [Serializable]
    public sealed class PwmOutFrequency : TransformationItem
    {
        private uint mFrequency = 1000u;

        public PwmOutFrequency() { }
        
        public PwmOutFrequency(uint frequency, Rectangle bounds) : base(bounds)
        {
            // Writes the field directly, so construction flags no configuration change; any uint,
            // including 0, is accepted.
            mFrequency = frequency;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "PWM output frequency"; }
        }

        /// <summary>
        /// Projects written before 2.5.0.1001 have this box moved 100 units down and the project is
        /// reported as changed.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Only Y shifts, for example Y 40 becomes 140, while X and size stay; this goes
                // through the Bounds property, not the field.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }
        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical value is truncated to uint, for example 999.7 becomes 999.
            uint val = (uint)((double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues));
            Frequency = val;
        }
        
        /// <summary>
        /// The DefaultValue of 1000 must match the field initializer, so the serializer omits
        /// exactly the default.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(1000)]
        public uint Frequency
        {
            get { return mFrequency; }
            set
            {
                SetValue(ref mFrequency, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
