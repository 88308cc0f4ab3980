/*
 * Holds the sensitivity factor of a transformation chain, 1.0 by default, stored in the sensor
 * configuration and settable from a characteristic. Loading an older project can move the block in
 * two steps. First, a computed source with a concentrator gets a fixed X position; then the block
 * is shifted 100 units down.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using log4net;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Sensitivity : TransformationItem
    {
        private double mSensitivityValue = 1.0;

        public Sensitivity() { }

        public Sensitivity(double sensitivityValue, Rectangle bounds)
            : base(bounds)
        {
            mSensitivityValue = sensitivityValue;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Sensitivity"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten < mRCVersion1_6_0_0)
            {
                // Add the tolerated speed difference in order to get the correct position of the sensitivity block

                MeasurementSource measurementSource = Parent as MeasurementSource;

                // If no Concentrator is linked, the X correction below is skipped.
                Concentrator concentrator = getLinkedElement<Concentrator>();

                if (concentrator != null && measurementSource != null
                    && measurementSource.isComputedSource()
                    && mBounds.X !=213)
                {
                    // Writes the field directly, so no changedBoxElementValue notification is
                    // raised, unlike with the Bounds setter. This works because mBounds is a field
                    // and Rectangle is a struct.
                    mBounds.X = 213;
                    ret = true;
                }
            }

            // Runs after the X correction: (100, 50) becomes (213, 50), then (213, 150).
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The value is unboxed straight to double, with no truncation.
            double value = (double)((ValueWP)characteristic.ValueWP).getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            SensitivityValue = value;
        }

        [Print, DefaultValue(1.0), Browsable(false)]
        public double SensitivityValue
        {
            get { return mSensitivityValue; }
            set
            {
                SetValue(ref mSensitivityValue, value, DeviceConfigPart.SensorConfig);
            }
        }
    }
}
