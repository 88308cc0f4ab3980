namespace RaceCon.GuiLayer
{
    /// <summary>
    /// Outcome of dragging a measurement control, written into the drag's data object by the
    /// target so that the source knows whether the control was moved, dropped or cancelled.
    /// </summary>
    public enum DragResult
    {
        None,
        Move,
        Success,
        Cancel,
    }
}
