/*
 * How a selection changed: items were added, items were removed, or a new selection was made.
 */
namespace RaceCon.Model
{
    public enum SelectionChangeMode
    {
        Added,
        Removed,
        New
    }
}
