namespace RaceCon.Model
{
    /// <summary>
    /// A visitor on project tree node changes.
    /// </summary>
    /// <typeparam name="T">The result type.</typeparam>
    public interface IProjectTreeNodeChangeVisitor<out T>
    {
        /// <summary>
        /// Visits the specified <see cref="ProjectTreeNodeChange.Added"/>.
        /// </summary>
        /// <param name="added">The added element.</param>
        /// <returns>The result.</returns>
        T Visit(ProjectTreeNodeChange.Added added);

        /// <summary>
        /// Visits the specified <see cref="ProjectTreeNodeChange.Removed"/>.
        /// </summary>
        /// <param name="removed">The removed element.</param>
        /// <returns>The result.</returns>
        T Visit(ProjectTreeNodeChange.Removed removed);

        /// <summary>
        /// Visits the specified <see cref="ProjectTreeNodeChange.ValuesChanged"/>.
        /// </summary>
        /// <param name="valuesChanged">The valuesChanged element.</param>
        /// <returns>The result.</returns>
        T Visit(ProjectTreeNodeChange.ValuesChanged valuesChanged);
    }
}
