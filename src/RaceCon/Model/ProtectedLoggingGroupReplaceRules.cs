namespace RaceCon.Model
{
	using RaceCon.Common;
	using RaceCon.Model.Devices;

	/// <summary>
	/// Rules for replacing a protected logging group.
	/// </summary>
	internal sealed class ProtectedLoggingGroupReplaceRules : TargetImportRules<ProtectedLoggingGroup>
	{
		/// <summary>
		/// Every protected group is accepted here without any check.
		/// </summary>
		public override ImportReturnType Visit(ProtectedLoggingGroup element)
		{
			// protected groups can be only replaced by exactly the same protected group
			return ImportReturnType.Success();
		}
	}
}
