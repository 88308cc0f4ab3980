using System;
using System.Xml.Serialization;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// An empty transformation item. Several of its using directives go unused, since its only
    /// member is a parameterless constructor.
    /// </summary>
    [Obsolete("Obsolete, do never use"), CoverageExclude]
    public sealed class ResetOutCounter : TransformationItem
    {
        public ResetOutCounter()
        { }
    }
}
