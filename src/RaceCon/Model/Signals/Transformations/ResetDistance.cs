using System;

using RaceCon.Common;


namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// An empty transformation item that adds nothing to TransformationItem except a parameterless
    /// constructor.
    /// </summary>
    [Obsolete("Obsolete, do never use"), CoverageExclude]
    public sealed class ResetDistance : TransformationItem
    {
        public ResetDistance()
        { }
    }
}
