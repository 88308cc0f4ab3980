/*
 * Gives a dictionary from 64-bit keys to Dataset objects its own sealed type name.
 */
using System;
using System.Collections.Generic;

namespace RaceCon.Model
{
    public sealed class DatasetDict : Dictionary<Int64, Dataset>
    {
    }
}
