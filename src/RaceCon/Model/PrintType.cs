namespace RaceCon.Model
{
    /// <summary>
    /// How an element is printed; None is 0.
    /// </summary>
    public enum PrintType
    {
        None = 0,
        Standard = 1,
        Container = 2,
        TableContainer = 3,
        // Names other parts use for the same kinds.
        Ignore = None,
        Invisible = None,
        BoxContainer = Container
    }
}
