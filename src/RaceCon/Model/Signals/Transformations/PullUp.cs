/*
 * A pull-up stage that holds a pull-up decision, which defaults to Off. The pull-up value it
 * reports is a constant. Its load check moves the linked concentrator to fixed positions for
 * projects written before the given versions. The position depends on whether the parent is a dual
 * analog pin.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using RaceCon.Licensing;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Represents a pull-up in the signal chain.
    /// </summary>
    [Obsolete("Obsolete, do never use"), CoverageExclude]
    public sealed class PullUp : TransformationItem
    {
        [Browsable(false)]
        public uint PullUpValue
        {
            get
            {
                // Returned whatever PullUpDecision holds.
                return 3010;    // fixed value
            }
        }

        [Browsable(false)]
        public MSIPullUpType PullUpDecision
        {
            get
            {
                return mPullUpDecision;
            }
            set
            {
                mPullUpDecision = value;
            }
        }
        private MSIPullUpType mPullUpDecision = MSIPullUpType.Off;

        public PullUp()
        { }

        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            // Update from projects before RecordFormatConfig 1.6.0.0
            if (versionLastWritten < mRCVersion1_6_0_0)
            {
                // The concentrator comes from this item's link; with no link, both steps below
                // leave it alone.
                Concentrator concentrator = getLinkedElement<Concentrator>();

                Rectangle concentratorBounds;
                // Dual analog pins place the concentrator at X 100, and other parents at X 73,
                // both at Y 222 with zero size.
                if (Parent is PinAnalogDual)
                    concentratorBounds = new Rectangle(100, 222, 0, 0);
                else
                    concentratorBounds = new Rectangle(73, 222, 0, 0);
                // Only an actual move sets the result to true.
                if (concentrator != null && concentrator.Bounds != concentratorBounds)
                {
                    concentrator.Bounds = concentratorBounds;
                    result = true;
                }
            }

            // Update from projects before RecordFormatConfig 2.0.0.8
            if (versionLastWritten <= mRCVersion2_0_0_7 && Parent is PinAnalogDual)
            {
                // If a project meets both version checks, this step runs second, so a dual-pin
                // concentrator ends at X 93.
                var concentrator = getLinkedElement<Concentrator>();
                var concentratorBounds = new Rectangle(93, 222, 0, 0);
                if (concentrator != null && concentrator.Bounds != concentratorBounds)
                {
                    // Writes the field directly instead of using the Bounds property.
                    mBounds = new Rectangle(70, 27, 50, 159); // fix original rectangle to avoid glitch in UI
                    concentrator.Bounds = concentratorBounds;
                    result = true;
                }
            }

            // True if either step moved something or the base check reported a change.
            return result;
        }
    }
}
