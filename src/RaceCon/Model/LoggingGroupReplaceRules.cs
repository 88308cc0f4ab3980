/*
 * Lets a logging group replace the target only if the imported group's direct logging channels
 * pass the uniqueness check in the target's parent, with the target passed along; the group types
 * themselves are not compared.
 */
namespace RaceCon.Model
{
	using RaceCon.Model.Devices;

	internal sealed class LoggingGroupReplaceRules : TargetImportRules<LoggingGroup>
	{
		private ImportReturnType CanReplace(LoggingGroup element)
		{
			ImportReturnType loggingChannelUniquenessResult = LoggingContainerInsertRules.CheckLoggingChannelUniqueness(Data, Target.Parent, element.getDirectBoxElementList<LoggingChannelBase>(), Target);
			return loggingChannelUniquenessResult;
		}

		public override ImportReturnType Visit(LoggingGroupC60 element)
		{
			return CanReplace(element);
		}

		public override ImportReturnType Visit(LoggingGroupC60ECU element)
		{
			return CanReplace(element);
		}

		public override ImportReturnType Visit(LoggingGroupTelemetry element)
		{
			return CanReplace(element);
		}
	}
}
