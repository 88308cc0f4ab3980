/*
 * Decides whether an imported logging channel may replace the target channel: plain channels need
 * the same runtime type and must pass the uniqueness check within the target's LoggingContainer,
 * while telemetry channels follow special-channel rules instead.
 */
namespace RaceCon.Model
{
	using App.Properties;
	using RaceCon.Common;
	using RaceCon.GuiLayer;
	using RaceCon.Model.Devices;
	using RaceCon.Model.Signals;

	internal sealed class LoggingChannelBaseReplaceRules : TargetImportRules<LoggingChannelBase>
	{
		private ImportReturnType VisitBase(LoggingChannelBase element)
		{
			if (element.GetType() == Target.GetType())
			{
				return LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target.getParent<LoggingContainer>(), new[] { element }, Target);
			}
			return ImportReturnType.Error();
		}

		public override ImportReturnType Visit(LoggingChannelBase element)
		{
			return VisitBase(element);
		}

		public override ImportReturnType Visit(LoggingChannelC60 element)
		{
			return VisitBase(element);
		}

		public override ImportReturnType Visit(LoggingChannelC40 element)
		{
			return VisitBase(element);
		}

		public override ImportReturnType Visit(TelemetryChannel element)
		{
			if (element.GetType() != Target.GetType())
			{
				return ImportReturnType.Error();
			}
			var currentChanTarget = (TelemetryChannel) Target;

			// Cases: both special with equal ChannelType succeed; a special element on a normal
			// target fails; two different special types fail, naming both; a normal element on a
			// special target fails; two normal channels succeed without any uniqueness check.
			if (element.IsSpecialChannel)
			{
				if (element.ChannelType == currentChanTarget.ChannelType)
				{
					return ImportReturnType.Success();
				}
				if (!currentChanTarget.IsSpecialChannel)
				{
					return ImportReturnType.Error().WithMessage(Resources.strThisChannelCannotBeInAnotherGroup);
				}
				return ImportReturnType.Error().WithMessage(string.Format(Resources.strChannelCannotReplaced,
					element.ChannelType.GetDescription(), currentChanTarget.ChannelType.GetDescription()));
			}

			if (currentChanTarget.IsSpecialChannel)
			{
				return ImportReturnType.Error().WithMessage(Resources.strThisChannelCannotBeInAnotherGroup);
			}

			return ImportReturnType.Success();
		}
	}
}
