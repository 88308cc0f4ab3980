/*
 * Holds the sampling point list of a calibration curve. The constructor takes a clone of the given
 * list, but the property setter stores the instance it is given. Older projects get their box
 * moved down on load.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Define a sensor calibration in form of a curve with sample points.
    /// </summary>
    public sealed class Curve : TransformationItem
    {
        public Curve()
        { }
        public Curve(SamplingPointListType samplingPoints, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            // Cloned so that the caller's list is not shared.
            mSamplingPoints = samplingPoints.Clone() as SamplingPointListType;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Curve"; }
        }

        [Browsable(false)]
        public SamplingPointListType SamplingPoints
        {
            get
            {
                return mSamplingPoints;
            }
            set
            {
                // Unlike the constructor, the setter does not clone, so later edits to the
                // assigned list affect this curve.
                SetValue(ref mSamplingPoints, value, DeviceConfigPart.SensorConfig);
            }
        }
        /// <summary>
        /// Initialized to an empty list, so a default-constructed curve never exposes null until
        /// null is assigned.
        /// </summary>
        private SamplingPointListType mSamplingPoints = new SamplingPointListType();

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down and sets the result to true.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
