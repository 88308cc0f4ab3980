/*
 * Holds a list of adjustment points and keeps it in step with characteristics that each carry one
 * point's value. updateFromChar reads the characteristic's physical value and writes it into the
 * slot named by the last character of the A2L name. It then reassigns the whole list through
 * Points, so the change is stored and reported as sensor configuration. On load, projects written
 * before the given version have the box moved down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using RaceCon.Common;
using RaceCon.Model.Devices;
using RaceCon.Licensing;


namespace RaceCon.Model.Signals.Transformations
{
    public sealed class AdjustmentCurve : TransformationItem
    {
        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            double newValue = (double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, true, null);
            // The last character of the A2L name is read as a one-based digit, so a name ending in
            // '3' updates index 2.
            int arrayIndex = Int32.Parse(
                                characteristic.A2LName[
                                    characteristic.A2LName.Length - 1
                                ].ToString()
                             ) -1;
            // An unchanged value returns here, so no change is raised.
            if (mAdjustmentPoints[arrayIndex] == newValue)
                return;
            mAdjustmentPoints[arrayIndex] = newValue;
            // The list was already changed in place, so it is reassigned to make the setter store
            // a clone through SetValue.
            Points = mAdjustmentPoints;
        }

        private AdjustmentPoints mAdjustmentPoints;

        public AdjustmentCurve()
        { }
        public AdjustmentCurve(AdjustmentPoints points, System.Drawing.Rectangle bounds)
            : base(bounds)
        {
            // Cloned so that the caller's list is not shared with this item.
            mAdjustmentPoints = points.Clone() as AdjustmentPoints;
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Multipoint adjustment"; }
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public AdjustmentPoints Points
        {
            get { return mAdjustmentPoints; }
            set
            {
                // The item keeps its own clone of the assigned list.
                SetValue(ref mAdjustmentPoints, value.Clone() as AdjustmentPoints, DeviceConfigPart.SensorConfig);
            }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects created before GUI coordinate change
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                // Moves the box 100 units down, keeping X and size, and sets the result to true
                // even if the base call returned false.
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                result = true;
            }

            return result;
        }
    }
}
