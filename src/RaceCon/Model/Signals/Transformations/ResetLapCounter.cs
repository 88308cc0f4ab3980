using System;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// An empty transformation item with no members beyond its parameterless constructor.
    /// </summary>
    [Obsolete("Obsolete, do never use"), CoverageExclude]
    public sealed class ResetLapCounter : TransformationItem
    {
        public ResetLapCounter()
        { }
    }
}
