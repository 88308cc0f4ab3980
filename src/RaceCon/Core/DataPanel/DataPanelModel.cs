/*
 * Holds one snapshot of a box element's display state, filled through init-only properties by
 * DataPanelModelConverter.
 */
namespace RaceCon.Core.DataPanel
{
    /// <summary>
    /// As a record it compares by value over every property, so DataPanelModelSet treats two
    /// snapshots with identical fields as the same key.
    /// </summary>
    public record DataPanelModel
    {
        public uint Id { get; init; }
        public bool IsProtected { get; init; }
        public bool IsNameEditable { get; init; }
        public ModelType Type { get; init; }
        public bool IsDataVisible { get; init; }
        public Model.BoxElement.BoxElementForegroundColor ForegroundColor { get; init; }
        public Licensing.VisibilityState VisibilityState { get; init; }
        public Model.VisibilityType VisibilityType { get; init; }
        public Model.FilterElementType FilterType { get; init; }
        public bool HasDocument { get; init; }
        public Model.LinkType LinkType { get; init; }
        public bool IsLoggingGroupECU { get; init; }
    }
}
