/*
 * A hash set of Type values that adds no members of its own.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class Typeset : HashSet<Type>
    {

    }
}
