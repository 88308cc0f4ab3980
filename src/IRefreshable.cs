/// <summary>
/// Declares one parameterless, void Refresh method for types that implement it.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
