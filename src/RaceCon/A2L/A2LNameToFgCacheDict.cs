using System.Collections.Generic;

namespace RaceCon.A2L {
    /// <summary>
    /// Name of a measurement or characteristic to the name of its function group, sorted by
    /// ordinal comparison of names.
    /// </summary>
    public sealed class A2LNameToFgCacheDict : SortedDictionary<string, string> {
    }
}
