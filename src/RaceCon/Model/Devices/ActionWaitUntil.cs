/*
 * Waits, as a macro step, until a channel's measured value meets a condition within a timeout in
 * milliseconds. The comparison is against either a second channel or a fixed number. Run first
 * waits for both channels to deliver valid measurements, then polls the values and compares them
 * through the nested Condition, which holds the operator and the fixed value. Both phases share
 * one deadline, and a set cancel event ends either phase early as a success. GetChannelsToMeasure
 * lists the channels, each with its wanted measurement rate, that must be measured for the wait to
 * work.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Threading;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using App.Properties;

namespace RaceCon.Model.Devices
{
    /// <summary>
    /// Action to wait until the value of the measuring cell fullfils a given condition.
    /// Raise error when waiting time is over.
    /// </summary>
    [XmlInclude(typeof(Condition))]
    public sealed class ActionWaitUntil : MacroAction
    {
        /// <summary>
        /// One deadline for both waiting phases, counted from the start of Run. A value of zero or
        /// less skips both loops, so the step fails with an invalid-value or timeout message.
        /// </summary>
        private int mTimeout = 1000; // ms
        /// <summary>
        /// Name of a measurement rate. GetChannelsToMeasure turns it into an index for each
        /// channel's device.
        /// </summary>
        private string mDesiredMeasRate = string.Empty;

        [XmlIgnore]
        public override string Name { get { return Resources.strMAWaitUntil; } }

        [Browsable(false)]
        [DefaultValue(1000)]
        public int Timeout
        {
            get { return mTimeout; }
            set { SetValue(ref mTimeout, value); }
        }

        [XmlIgnore]
        public override string ValueString
        {
            get
            {
                // Shows the condition as text, such as "> 5", or the no-link text when no
                // condition element exists.
                return this.getDirectBoxElement<Condition>()?.ToString() ?? Resources.strNoLink;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Condition WaitCondition
        {
            get { return this.getDirectBoxElement<Condition>(); }
        }

        public string DesiredMeasRateStr
        {
            get => mDesiredMeasRate;
            set => SetValue(ref mDesiredMeasRate, value);
        }

        [Browsable(false)]
        [XmlIgnore]
        public Channel ConditionChannel
        {
            get => WaitCondition?.Channel;
            // Setting is ignored when there is no Condition element, so the channel cannot be
            // stored before a condition exists.
            set
            {
                var waitCondition = WaitCondition;
                if (waitCondition != null)
                {
                    waitCondition.Channel = value;
                }
            }
        }

        internal override System.Collections.Generic.IEnumerable<MeasChannelAndRate> GetChannelsToMeasure(System.Collections.Generic.HashSet<MacroAction> usedSet)
        {
            // usedSet records the actions already visited, so an action reached a second time adds
            // no channels again and the walk ends there.
            if (usedSet.Contains(this))
            {
                return new MeasChannelAndRate[0];
            }
            usedSet.Add(this);

            var result = new System.Collections.Generic.List<MeasChannelAndRate>();
            var cond = ConditionChannel;
            if (cond != null)
            {
                // The rate index falls back to -1 when the channel has no measuring device or the
                // device has no configuration.
                result.Add(new MeasChannelAndRate(cond,
                    cond.GetMeasuringDevice()?.GetDeviceConfiguration()?.GetIndexFromMeasurementRateName(mDesiredMeasRate) ?? -1));
            }
            var waitOn = Element as Channel;
            if (waitOn != null)
            {
                result.Add(new MeasChannelAndRate(waitOn,
                    waitOn.GetMeasuringDevice()?.GetDeviceConfiguration()?.GetIndexFromMeasurementRateName(mDesiredMeasRate) ?? -1));
            }
            return result;
        }

        internal override MacroExecState Run(ManualResetEvent cancelEvent)
        {
            var actionWaitChannel = Element as Channel;
            if (actionWaitChannel == null)
            {
                return MacroExecState.Fail(Resources.strMissWaitChn);
            }

            var waitCond = this.getDirectBoxElement<Condition>();
            if (waitCond == null)
            {
                return MacroExecState.Fail(Resources.strMissCondition);
            }

            var condChannel = waitCond.Channel;
            // A NaN fixed value only counts as missing when no condition channel is linked. With a
            // linked channel, the fixed value is not used.
            if (condChannel == null && double.IsNaN(waitCond.ConditionValue))
            {
                return MacroExecState.Fail(Resources.strMissCondition);
            }

            // GetTickCount64 counts milliseconds. For example, a tick of 50000 with the default
            // timeout gives a deadline of 51000.
            long until = (long)Kernel32Imports.GetTickCount64() + mTimeout;
            // Waits while either channel is not yet valid. It stops once both are valid or the
            // time is up, so each is checked again below.
            while ((!actionWaitChannel.isMeasuredValueValid()
                || (condChannel != null && !condChannel.isMeasuredValueValid()))
                && (long)Kernel32Imports.GetTickCount64() < until)
            {
                // WaitOne(1) also acts as the 1 ms pause between polls.
                if (cancelEvent != null && cancelEvent.WaitOne(1))
                {
                    // breaked by validator
                    return MacroExecState.Success();
                }
            }

            // A channel that is still invalid here means the deadline passed first. The first
            // invalid channel is logged as a warning and fails the step.
            if (!actionWaitChannel.isMeasuredValueValid())
            {
                var msg = string.Format(Resources.strWUMeasInvalid, actionWaitChannel.Name);
                MessageModel.AddLogMessage(LogLevel.Warning, msg, Parent, false);
                return MacroExecState.Fail(msg);
            }
            if (condChannel != null && !condChannel.isMeasuredValueValid())
            {
                var msg = string.Format(Resources.strWUMeasInvalid, condChannel.Name);
                MessageModel.AddLogMessage(LogLevel.Warning, msg, Parent, false);
                return MacroExecState.Fail(msg);
            }

            while ((long)Kernel32Imports.GetTickCount64() < until)
            {
                double waitForValue = actionWaitChannel.getValue(true);
                // Uses the linked condition channel's current value, or the fixed ConditionValue
                // when no channel is linked.
                double compareValue = condChannel?.getValue(true) ?? waitCond.ConditionValue;

                if (waitCond.Compare(waitForValue, compareValue))
                {
                    MessageModel.AddLogMessage(LogLevel.Message, string.Format(Resources.strWUSuccess, waitCond), Parent, false);
                    return MacroExecState.Success();
                }

                if (cancelEvent != null && cancelEvent.WaitOne(1))
                {
                    // breaked by validator
                    return MacroExecState.Success();
                }
            }
            // Reached only when the deadline passes without a match.
            var msgTimeout = string.Format(Resources.strWUTimeout, mTimeout, waitCond);
            MessageModel.AddLogMessage(LogLevel.Warning, msgTimeout, Parent, false);
            return MacroExecState.Fail(msgTimeout);
        }

        public sealed class Condition : BaseChannelRef
        {
            public enum Operator
            {
                [Description("<")]
                LessThan,
                [Description("<=")]
                LessEqual,
                [Description("=")]
                Equal,
                [Description("<>")]
                Unequal,
                [Description(">=")]
                GreaterEqual,
                [Description(">")]
                GreaterThan
            }

            /// <summary>
            /// With these defaults, a new condition reads "&gt; 0".
            /// </summary>
            private Operator mConditionOperator = Operator.GreaterThan;
            private double mConditionValue = 0;

            [XmlIgnore]
            [Browsable(false)]
            public override string Name { get { return Resources.strConditionChannelName; } }

            public override string ToString()
            {
                // Puts the operator symbol before the linked channel's name, or before the fixed
                // number when no channel is linked.
                return GuiLayer.EnumDesc.GetDescription(mConditionOperator) + " " + (Channel?.Name ?? mConditionValue.ToString());
            }

            [XmlAttribute]
            public Operator ConditionOperator
            {
                get { return mConditionOperator; }
                set { SetValue(ref mConditionOperator, value); }
            }

            [XmlAttribute]
            [DefaultValue(0d)]
            public double ConditionValue
            {
                get { return mConditionValue; }
                set { SetValue(ref mConditionValue, value); }
            }

            internal Boolean Compare(double waitForValue, double compareValue)
            {
                Boolean match = false;
                switch (mConditionOperator)
                {
                    case Operator.Equal:
                        // double.Epsilon is the smallest positive double, so a difference below it
                        // means exact equality. For example, 1.0 against 1.0000001 does not match.
                        match = Math.Abs(waitForValue - compareValue) < double.Epsilon;
                        break;
                    case Operator.GreaterEqual:
                        match = (waitForValue >= compareValue);
                        break;
                    case Operator.GreaterThan:
                        match = (waitForValue > compareValue);
                        break;
                    case Operator.LessEqual:
                        match = (waitForValue <= compareValue);
                        break;
                    case Operator.LessThan:
                        match = (waitForValue < compareValue);
                        break;
                    case Operator.Unequal:
                        // Likewise, any nonzero difference counts as unequal. A NaN on either side
                        // makes every operator return false, this one included.
                        match = Math.Abs(waitForValue - compareValue) > double.Epsilon;
                        break;
                }
                return match;
            }
        }
    }
}
