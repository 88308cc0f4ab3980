/*
 * Maps string keys to conversion methods, compared case-sensitively by the default comparer.
 */
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LCompuMethodDict : Dictionary<string, A2LCompuMethod>
    {
    }
}
