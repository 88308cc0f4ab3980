/*
 * Transformation item that adds a constant offset to a signal, settable directly or from a
 * characteristic. It also migrates the layout of older projects in two independent version steps.
 * The first repositions the linked concentrator for computed sources, and the second moves the box
 * down by 100.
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
    public sealed class Offset : TransformationItem
    {
        private double mOffsetValue;

        public Offset() { }
        
        public Offset(double offsetValue, Rectangle bounds) : base(bounds)
        {
            mOffsetValue = offsetValue;
        }

        #region Properties

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return "Offset"; }
        }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, 
            BoxElement parentElement, bool calledFromImport)
        {
            bool doUpdate = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Only for projects written before mRCVersion1_6_0_0 whose parent is a
            // MeasurementSource; any other parent skips this step.
            if (versionLastWritten < mRCVersion1_6_0_0)
            {
                MeasurementSource source = Parent as MeasurementSource;

                if (source != null)
                {

                    // Computed sources use (184, 42) and others (69, 42), both zero-size. The move
                    // happens only for a computed source whose linked concentrator is elsewhere,
                    // and it also sets this item's X to 213.
                    Rectangle bounds = source.isComputedSource() ? new Rectangle(184, 42, 0, 0) : new Rectangle(69, 42, 0, 0);

                    Concentrator concentrator = getLinkedElement<Concentrator>();
                    
                    if (concentrator != null && source.isComputedSource() && concentrator.Bounds != bounds)
                    {
                        mBounds.X = 213;
                        concentrator.Bounds = bounds;
                        doUpdate = true;
                    }
                }
            }
            // Independent of the block above, so one project can pass through both steps; for
            // example, a Y of 30 becomes 130.
            if (versionLastWritten < mRCVersion2_5_0_1001)
            {
                Bounds = new Rectangle(Bounds.X, Bounds.Y + 100, Bounds.Width, Bounds.Height);
                doUpdate = true;
            }
            return doUpdate;
        }

        [CoverageExclude]
        internal override void updateFromChar(Characteristic characteristic)
        {
            // The physical function value is cast to double and routed through OffsetValue, so the
            // change goes through SetValue just like an edit.
            double gain = (double)characteristic.ValueWP.getValues(ValueObjectFormat.Physical, ValueRequestType.FncValues);
            OffsetValue = gain;
        }
        
        [Print]
        [Browsable(false)]
        [DefaultValue(0.0)]
        public double OffsetValue
        {
            get { return mOffsetValue; }
            set
            {
                SetValue(ref mOffsetValue, value, DeviceConfigPart.SensorConfig);
            }
        }

        #endregion Properties
    }
}
