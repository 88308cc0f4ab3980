/*
 * Task capability flags: All is 0, and NotMultiSelect is the single flag bit 1.
 */
using System;

namespace RaceCon.Model
{
    [Flags]
    public enum TaskCapability
    {
        All = 0,
        NotMultiSelect = 1
    }
}
