/*
 * Holds one hidden condition for a CCP master device: a reference to a channel, an integer
 * threshold and one of four comparison operators. When the referenced element changes, it tells
 * its device that the configuration has changed.
 */
using System;
using System.ComponentModel;
using App.Properties;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// A single-channel reference that carries a threshold and a comparison operator.
    /// </summary>
    public sealed class CCPMasterCondition : SingleRefChannel
    {
        /// <summary>
        /// Each member's Description attribute holds the symbol that is shown for that operator.
        /// </summary>
        public enum ComparisonOp
        {
            [Description("<")]
            Smaller,
            [Description("<=")]
            SmallerSame,
            [Description(">")]
            Greater,
            [Description(">=")]
            GreaterSame
        }

        private int mValue;
        private ComparisonOp mOperator;

        public CCPMasterCondition()
        {

        }

        public CCPMasterCondition(Channel channel)
            : base(channel)
        {
        }

        /// <summary>
        /// The condition is never shown, whatever testHidden is.
        /// </summary>
        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            return VisibilityType.None;
        }

        /// <summary>
        /// Runs the base link handling first, then raises a configuration change so the owning
        /// device notices the new or removed link.
        /// </summary>
        public override void linkChanged(BoxElement linkedElement, LinkAction linkAction)
        {
            base.linkChanged(linkedElement, linkAction);
            // update master device
            this.deviceConfigurationChanged(DeviceConfigPart.None);
        }

        public Int32 Value
        {
            get { return mValue; }
            // Both setters go through SetValue with DeviceConfigPart.None, the same part the link
            // change reports.
            set { this.SetValue (ref mValue, value, DeviceConfigPart.None, false); }
        }

        public ComparisonOp Operator
        {
            get { return mOperator; }
            set { this.SetValue(ref mOperator, value, DeviceConfigPart.None, false);}
        }

    }
}
