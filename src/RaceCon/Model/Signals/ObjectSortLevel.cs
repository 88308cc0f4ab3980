namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Sort levels of the CAN elements in the project tree, beside the levels the other elements
    /// return as numbers.
    /// </summary>
    public enum ObjectSortLevel
    {
        SL_CanMessage = 3160,
    }
}
