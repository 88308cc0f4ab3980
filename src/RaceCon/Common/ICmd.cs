namespace RaceCon.Common
{
    /// <summary>
    /// A command that can be executed and undone.
    /// </summary>
    public interface ICmd
    {
        string Description { get; }

        object Group { get; }

        /// <summary>
        /// Undo is meant to reverse exactly what Execute did.
        /// </summary>
        void Execute();

        void Undo();
    }
}
