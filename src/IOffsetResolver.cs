/// <summary>
/// Implemented by OutputSignalEntry to compute its final image offset from stored parts.
/// </summary>
internal interface IOffsetResolver
{
    void ResolveOffset();
}
