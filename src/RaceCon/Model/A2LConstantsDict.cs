/*
 * Maps names to numeric constants, compared with whatever comparer the caller supplies.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class A2LConstantsDict : Dictionary<string, double>
    {
        public A2LConstantsDict(StringComparer comparer) : base(comparer)
        {
        }
    }
}
