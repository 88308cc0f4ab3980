namespace RaceCon.Model
{
    /// <summary>
    /// An element that accepts an import visitor.
    /// </summary>
    public interface IImportElement
    {
        /// <summary>
        /// Double dispatch: each element calls the Visit overload that matches its own type.
        /// </summary>
        T Accept<T>(IImportVisitor<T> visitor);
    }
}
