namespace RaceCon.Model
{
	using RaceCon.Model.Devices;

	/// <summary>
	/// Rules for inserting into a protected logging group. Its content can't be changed from the
	/// tree (see ProtectedLoggingGroup.canAdd and isEffectAllowed), so every element is refused.
	/// </summary>
	internal sealed class ProtectedLoggingGroupInsertRules : TargetImportRules<ProtectedLoggingGroup>
	{
	}
}
