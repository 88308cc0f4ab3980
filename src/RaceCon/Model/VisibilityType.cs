/*
 * Where an item shows; ProjectAndDataView 3 is ProjectView 1 plus DataView 2.
 */
using System;

namespace RaceCon.Model
{
    [Flags]
    public enum VisibilityType
    {
        None = 0,
        ProjectView = 1,
        DataView = 2,
        ProjectAndDataView = 3
    }
}
