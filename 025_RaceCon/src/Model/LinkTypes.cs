namespace RaceCon.Model
{
    /// <summary>
    /// Kind of change applied to a link; the numeric values are fixed.
    /// </summary>
    public enum LinkAction
    {
        Deleted = 0,
        Added = 1,
        Changed = 2,
        Pasted = 3,
        Removed = 4,
    }

    /// <summary>
    /// Role of an element in a link; None is 0 so an unset value means no link.
    /// </summary>
    public enum LinkType
    {
        None = 0,
        Source = 1,
        Destination = 2,
        MultiDestination = 3,
    }
}
