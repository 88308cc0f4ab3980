/*
 * Holds legacy condition elements (start, user-defined and sampling conditions) under a device and
 * rewrites them when an older project is loaded. On load, checkProjectLoadState drops start
 * conditions that lost their logging container. For projects older than 2.1 on a Platform device,
 * it turns each user-defined condition into a ConditionSourceEvaluation and each condition
 * reference into links to an evaluation or combination channel. Logging channels, groups and
 * containers are moved over to those channels. The container then removes itself from its parent,
 * so a migrated project no longer carries it.
 */
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RaceCon.Model.Devices
{
	/// <summary>
	/// XmlInclude lets XmlSerializer read and write the nested StartCondition, UserDefCondition and
	/// SamplingCondition types when they appear in child lists typed by a base class.
	/// </summary>
	[XmlInclude(typeof(StartCondition)), XmlInclude(typeof(UserDefCondition)), XmlInclude(typeof(SamplingCondition))]
	public sealed class ConditionsContainer : BoxElement
    {
		public override DocumentType getDocumentType()
		{
			return DocumentType.Unknown;
		}

        #region Properties

        /// <summary>
        /// The container has no name of its own: it always reads as empty and assignments are
        /// ignored.
        /// </summary>
        public override string Name
        {
            get { return string.Empty; }
            set { }
        }

        #endregion Properties

        /// <summary>
        /// Returns true when the load check changed the project, starting from the base result and
        /// then applying the two version-gated migrations below.
        /// </summary>
        protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
        {
            var ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

            if (versionLastWritten <= mRCVersion1_7_0_0)
            {
                //Remove start conditions without start logger in newer projects
                var startConditions = getDirectBoxElementList<StartCondition>();
                foreach (var startCond in startConditions)
                {
                    if (startCond.getLinkedElement<LoggingContainer>() == null)
                    {
                        base.mChildElements.Remove(startCond);
                        ret = true;
                    }
                }
            }

            // Only for a Platform device: the conditions move into the platform's
            // ConditionSourceContainer and this container is detached from parentElement, so
            // nothing of it stays after the load.
            if (versionLastWritten < mRCVersion2_1_0_0)
            {
                var iPlatformLogger = getDevice() as Platform;
                if (iPlatformLogger != null)
                {
                    ret = migrateToConditionSources(iPlatformLogger);
                    parentElement.ChildElements.Remove(this);
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds one evaluation from a user-defined condition, or returns null when the condition
        /// is linked to no channel and so has nothing to evaluate. The evaluation is added to the
        /// given container and its ConditionChannelRef is linked to the old channel, so the same
        /// signal is still measured.
        /// </summary>
        private static ConditionSourceEvaluation migrateToConditionSourceEvaluation(UserDefCondition userDefCondition, ConditionSourceContainer conditionSourceContainer)
        {
            var channel = userDefCondition.getLinkedElement<Channel>();
            if (channel == null)
            {
                return null;
            }

            var min = userDefCondition.Min;
            var max = userDefCondition.Max;
            // TurnOffDelay is scaled by ten for the evaluation, so a stored delay of 5 becomes 50.
            var uint_TurnOffDelay = userDefCondition.TurnOffDelay * 10;

            var evaluation = new ConditionSourceEvaluation(userDefCondition.Name, min, max, uint_TurnOffDelay);
            evaluation.Parent = conditionSourceContainer;
            conditionSourceContainer.ChildElements.Add(evaluation);
            mBox.LinkList.addLink(evaluation.getDirectBoxElement<ConditionChannelRef>().Id, channel.Id);

            return evaluation;
        }

        /// <summary>
        /// Returns true if any user-defined condition or condition reference was migrated, and
        /// removes each one it handles from this container. User-defined conditions go first,
        /// because the reference loop reads the evaluations they produce through the channels'
        /// Parent.
        /// </summary>
        private bool migrateToConditionSources(Platform iPlatformLogger)
        {
            var ret = false;
            var conditionSourceContainer = iPlatformLogger.getDirectBoxElement<ConditionSourceContainer>();
            var userDefConditions = getDirectBoxElementList<UserDefCondition>();

            foreach (var userDefCondition in userDefConditions)
            {
                var result = migrateToConditionSourceEvaluation(userDefCondition, conditionSourceContainer);
                if (result != null)
                {
                    // The new evaluation's channel takes over the old condition's Id, so lookups
                    // by that Id, such as the linked channels of each reference below, reach the
                    // new channel whose Parent is the evaluation.
                    var channel = result.getDirectBoxElement<Channel>();
                    channel.Id = userDefCondition.Id;
                }
                else
                {
                    // No evaluation could be built, so every link pointing at the dropped
                    // condition is removed rather than left pointing at a removed element.
                    foreach (var element in userDefCondition.getLinkedElements())
                    {
                        mBox.LinkList.removeLink(element.Id, userDefCondition.Id);
                    }
                }
                mChildElements.Remove(userDefCondition);
                ret = true;
            }

            var conditionRefs = getDirectBoxElementList<ConditionsRef>();

            foreach (var conditionsRef in conditionRefs)
            {
                var channels = conditionsRef.getLinkedElements<Channel>();
                var channelsLoggingChannel = new List<LoggingChannelC60>();
                var channelsLoggingGroup = new List<LoggingGroupC60ECU>();
                var channelsLoggingContainer = default(LoggingContainer);
                Channel channel = null;

                // The number of linked channels decides the target. None means the reference's
                // links are just dropped, one uses that channel, and two use either the first
                // channel (operator NONE) or a new combination of both evaluations. With more than
                // two, channel stays null and the lists stay empty, so nothing is relinked.
                switch (channels.Count)
                {
                    case 0:
                        foreach (var element in conditionsRef.getLinkedElements())
                        {
                            mBox.LinkList.removeLink(element.Id, conditionsRef.Id);
                        }
                        break;

                    case 1:
                        channel = channels[0];
                        channelsLoggingChannel.AddRange(conditionsRef.getLinkedElements<LoggingChannelC60>());
                        channelsLoggingGroup.AddRange(conditionsRef.getLinkedElements<LoggingGroupC60ECU>());
                        channelsLoggingContainer = conditionsRef.getLinkedElement<LoggingContainer>();
                        break;

                    case 2:
                        if (conditionsRef.Operator == OperatorType.NONE)
                        {
                            channel = channels[0];
                        }
                        else
                        {
                            // The operator is passed as its enum position: AND is 1, OR 2, XOR 3.
                            // The combination's name is the reference's name turned into a valid
                            // identifier.
                            var newConditionSourceCombination = new ConditionSourceCombination(Conversion.BuildValidIdentifier(conditionsRef.Name), channels[0].Parent as ConditionSourceEvaluation, channels[1].Parent as ConditionSourceEvaluation, (int)conditionsRef.Operator);

                            newConditionSourceCombination.Parent = conditionSourceContainer;
                            conditionSourceContainer.ChildElements.Add(newConditionSourceCombination);
                            channel = newConditionSourceCombination.getDirectBoxElement<Channel>();
                        }

                        channelsLoggingChannel.AddRange(conditionsRef.getLinkedElements<LoggingChannelC60>());
                        channelsLoggingGroup.AddRange(conditionsRef.getLinkedElements<LoggingGroupC60ECU>());
                        channelsLoggingContainer = conditionsRef.getLinkedElement<LoggingContainer>();
                        break;

                    default:
                        break;
                }

                // Logging channels are relinked through their LCConditionRef child, while groups
                // and the recording container link to the channel directly.
                foreach (var element in channelsLoggingChannel)
                {
                    mBox.LinkList.removeLink(element.Id, conditionsRef.Id);
                    mBox.LinkList.addLink(element.getDirectBoxElement<LoggingChannelC60.LCConditionRef>().Id, channel.Id);
                }

                foreach (var element in channelsLoggingGroup)
                {
                    mBox.LinkList.removeLink(element.Id, conditionsRef.Id);
                    mBox.LinkList.addLink(element.Id, channel.Id);
                }

                if (channelsLoggingContainer != null)
                {
                    mBox.LinkList.removeLink(channelsLoggingContainer.Id, conditionsRef.Id);
                    mBox.LinkList.addLink(channelsLoggingContainer.Id, channel.Id);
                }

                if (conditionsRef is SamplingCondition samplingCondition)
                {
                    // When Boolean is FALSE the fast and slow rates swap roles. For example, slow
                    // 100 ms and fast 10 ms with FALSE give RateTypeLog 10 ms and TrueRateTypeLog
                    // 100 ms.
                    var rateSlow = samplingCondition.Boolean == BooleanType.TRUE ? samplingCondition.RateSlowType : samplingCondition.RateFastType;
                    var rateFast = samplingCondition.Boolean == BooleanType.TRUE ? samplingCondition.RateFastType : samplingCondition.RateSlowType;

                    foreach (var element in channelsLoggingChannel)
                    {
                        element.RateTypeLog = rateSlow;
                        element.TrueRateTypeLog = rateFast;
                    }
                    foreach (var element in channelsLoggingGroup)
                    {
                        // For logging groups, a slow rate whose raw value is 1048576 or above is
                        // not carried over; both group rates get the fixed raw value 8192 instead.
                        if ((uint)rateSlow >= 1048576u)
                        {
                            element.RateTypeLog = element.TrueRateTypeLog = (SamplingRateTypesLog)8192u;
                        }
                        else
                        {
                            element.RateTypeLog = rateSlow;
                            element.TrueRateTypeLog = rateFast;
                        }
                    }
                }

                mChildElements.Remove(conditionsRef);
                ret = true;
            }

            return ret;
        }

        #region Classes

        /// <summary>
        /// TRUE is declared first and so has the value 0, which means a SamplingCondition whose
        /// Boolean was never set reads as TRUE.
        /// </summary>
        public enum BooleanType
        {
            TRUE,
            FALSE,
        }

        public enum OperatorType
        {
            NONE,
            AND,
            OR,
            XOR,
        }

        /// <summary>
        /// Base for references that join up to two user-defined conditions with an operator. The
        /// private protected constructor lets only derived classes in this assembly create
        /// instances.
        /// </summary>
        public abstract class ConditionsRef : BoxElement
        {
            private protected ConditionsRef()
            { }

            public sealed override DocumentType getDocumentType()
            {
                return DocumentType.Unknown;
            }

            #region Properties

            public sId RefUserDefConditionId1 { get; set; }
            public OperatorType Operator { get; set; }
            public sId RefUserDefConditionId2 { get; set; }

            #endregion Properties
        }

        public sealed class StartCondition : ConditionsRef
        {
            #region Properties

            /// <summary>
            /// A start condition has no name: it reads as null and assignments are ignored.
            /// </summary>
            public override string Name { get => null; set { } }

            #endregion Properties
        }

        public sealed class SamplingCondition : ConditionsRef
        {
            #region Properties

            public override string Name { get; set; } = string.Empty;
            public SamplingRateTypesLog RateFastType { get; set; } = SamplingRateTypesLog.Rate_10_ms;
            public SamplingRateTypesLog RateSlowType { get; set; } = SamplingRateTypesLog.Rate_10_ms;
            public BooleanType Boolean { get; set; }

            #endregion Properties

            protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
            {
                var ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

                if (versionLastWritten < mRCVersion2_5_0_0)
                {
                    var rateSlow = SamplingRate.getRate(RateSlowType);
                    var rateFast = SamplingRate.getRate(RateFastType);
                    if (rateSlow.Mode != rateFast.Mode)
                    {
                        RateSlowType = RateFastType;
                        ret = true;
                    }
                    else if (rateSlow.Freq > rateFast.Freq)
                    {
                        RateSlowType = RateFastType;
                        ret = true;
                    }
                }

                return ret;
            }
        }

        public sealed class UserDefCondition : SingleRefChannel
        {
            #region Constructors

            public UserDefCondition() : base()
            {}

            #endregion Constructors

            #region Properties

            /// <summary>
            /// The getter reads the backing field directly while the setter goes through the base
            /// property, so any handling in the base setter still applies on writes.
            /// </summary>
            public override string Name { get => mName; set { base.Name = value; } }
            public double Min { get; set; }
            public double Max { get; set; }
            public uint TurnOffDelay { get; set; }

            #endregion Properties
        }

        #endregion Classes
    }
}
