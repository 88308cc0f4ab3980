/*
 * Maps string keys to axis points. GetAxisPts copies the values into a new array, which is empty
 * when the dictionary is empty.
 */
using System.Collections.Generic;

using RaceCon.A2L;

namespace RaceCon.Model
{
    public sealed class A2LAxisPtsDict : Dictionary<string, A2LAxisPts>
    {
        public A2LAxisPts[] GetAxisPts()
        {
            var axisPts = new A2LAxisPts[Count];
            Values.CopyTo(axisPts, 0);
            return axisPts;
        }
    }
}
