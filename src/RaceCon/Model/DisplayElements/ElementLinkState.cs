/*
 * Whether an element is in its default state or can take a link.
 */
namespace RaceCon.Model.DisplayElements
{
    public enum ElementLinkState
    {
        Default,
        LinkPossible
    }
}
