/*
 * Maps function groups, compared by reference, to lists of strings.
 */
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class A2LfgDict : Dictionary<A2LFG, List<string>>
    {
    }
}
