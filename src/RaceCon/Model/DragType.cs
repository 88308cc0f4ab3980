namespace RaceCon.Model
{
    /// <summary>
    /// Kinds of dragged objects.
    /// </summary>
    public enum DragType
    {
        /// <summary>
        /// Implicit values in declaration order; add new kinds at the end.
        /// </summary>
        Macro,
        Channel,
        SingleValue,
        String,
        ValueBlock,
        Curve,
        Map,
        Cuboid,
    }
}
