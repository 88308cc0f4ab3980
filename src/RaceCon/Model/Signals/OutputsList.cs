using System.Collections.Generic;
using static RaceCon.Common.ECC;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// The BC output channels of an evaluation module.
    /// </summary>
    public sealed class OutputsList : List<BCOutput>
    {
    }
}
