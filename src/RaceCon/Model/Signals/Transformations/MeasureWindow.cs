/*
 * Transformation item that chooses the measurement window length from MeasureWindowType,
 * defaulting to _10. For older projects it applies the same 100-unit downward layout migration as
 * its sibling items.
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
    [Serializable]
    public sealed class MeasureWindow : TransformationItem
    {
        /// <summary>
        /// The _10 default matches the DefaultValue attribute, so an unchanged window is left out
        /// of the XML.
        /// </summary>
        private MeasureWindowType mMeasureWindowTime = MeasureWindowType._10;

        public MeasureWindow()
        {
            mMeasureWindowTime = MeasureWindowType._10;
        }

        /// <summary>
        /// Relies on the field initialiser for the default window; only the bounds come from the
        /// caller.
        /// </summary>
        public MeasureWindow(Rectangle bounds) : base(bounds)
        {
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Measure window"; }
        }

        [Browsable(false)]
        [DefaultValue(MeasureWindowType._10)]
        public MeasureWindowType MeasureWindowTime
        {
            get { return mMeasureWindowTime; }
            set
            {
                SetValue(ref mMeasureWindowTime, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties

        /// <summary>
        /// Applies only to projects last written before mRCVersion2_5_0_1001: Y grows by 100 (20
        /// becomes 120) and the update flag is set. Otherwise the base result is returned
        /// unchanged.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }
    }
}
