using System;
using System.Xml.Serialization;
using RaceCon.Core.Variables.Math;
using RaceCon.Licensing;
using RaceCon.Logging;
using RaceCon.Model.Documents;
using RaceCon.Model.Signals;

namespace RaceCon.Model.Signals.Transformations
{
    /// <summary>
    /// Kept only so older project files still deserialise; it has no members to load.
    /// </summary>
    [Obsolete("Obsolete, do never use"), CoverageExclude]
    public sealed class ResetOutCounter : TransformationItem
    {
        public ResetOutCounter()
        { }
    }
}
