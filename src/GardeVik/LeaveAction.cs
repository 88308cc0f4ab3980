namespace GardeVik
{
    /// <summary>
    /// How a wizard page is being left. The panels name the same actions in several ways; the
    /// aliases share their values.
    /// </summary>
    public enum LeaveAction
    {
        Previous,
        Next,
        Finish,
        Cancel,

        Back = Previous,
        BackButton = Previous,
        MoveBack = Previous,
        Forward = Next,
        MoveNext = Next,
        NextPage = Next,
        FinishButton = Finish,
        Cancelled = Cancel
    }
}
