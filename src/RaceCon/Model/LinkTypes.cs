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
        // Names other parts use for the same changes.
        Removed = Deleted,
        Remove = Deleted,
        Add = Added,
        // Link changes the reference elements tell apart.
        Rename = 4,
        NameChanging = 5,
        Replace = 6,
        Break = 7,
        Move = 8,
        Reset = 9,
        New = 10,
        Select = 11,
        CheckAll = 12,
        Linked = 13,
        Unlinked = 14,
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
