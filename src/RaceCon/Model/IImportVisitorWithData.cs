namespace RaceCon.Model
{
    /// <summary>
    /// An import visitor that is supplied with additional data.
    /// </summary>
    /// <typeparam name="T">The result type.</typeparam>
    public interface IImportVisitorWithData<out T> : IImportVisitor<T>
    {
        /// <summary>
        /// Write only; data is set before the visit starts.
        /// </summary>
        ImportVisitorData Data { set; }
    }
}
