namespace RaceCon.Model
{
    /// <summary>
    /// Kinds of changes applied to box elements.
    /// </summary>
    public enum BoxElementAction
    {
        /// <summary>
        /// Implicit values follow declaration order; add new members at the end.
        /// </summary>
        Added,
        Imported,
        MovedTo,
        Removed,
        ValueChanged,
        NameChanged,
        Hidden,
        Shown,
        IndexChanged,
    }
}
