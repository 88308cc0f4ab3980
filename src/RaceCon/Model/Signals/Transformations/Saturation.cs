/*
 * Limits a signal between a lower and an upper bound, 0 and 5000 by default. Changing either bound
 * outside deserialization asks the owning MeasurementSource to refresh its physical PWM output
 * source. Older projects have the block moved 100 units down on load.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing;
using System;

namespace RaceCon.Model.Signals.Transformations
{
    public sealed class Saturation : TransformationItem
    {
        private double mMin;
        private double mMax = 5000.0;

        public Saturation() { }

        public Saturation(double min, double max, Rectangle bounds)
            : base(bounds)
        {
            // Arguments are put in order here: Saturation(10, 2, b) stores Min 2 and Max 10. The
            // property setters below do not reorder.
            mMin = Math.Min(min, max);
            mMax = Math.Max(min, max);
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Limit"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Shifts Y by 100 for projects last written before mRCVersion2_5_0_1001, e.g. (40, 20)
            // to (40, 120).
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                ret = true;
            }

            return ret;
        }

        [Print, Browsable(false)]
        public double Min
        {
            get { return mMin; }
            set
            {
                SetValue(ref mMin, value, DeviceConfigPart.SensorConfig);

                // Skipped while deserializing. Otherwise the refresh runs only when getParent
                // finds a MeasurementSource.
                if (!IsDeserializing)
                {
                    MeasurementSource source = getParent<MeasurementSource>();
                    if (source != null)
                        source.updatePWMOutSource(ChannelType.Physical);
                }
            }
        }

        [Print, Browsable(false)]
        public double Max
        {
            get { return mMax; }
            set
            {
                SetValue(ref mMax, value, DeviceConfigPart.SensorConfig);

                // Same refresh as in Min, so the PWM output source follows a change to either
                // bound.
                if (!IsDeserializing)
                {
                    MeasurementSource source = getParent<MeasurementSource>();
                    if (source != null)
                        source.updatePWMOutSource(ChannelType.Physical);
                }
            }
        }
    }
}
