using System;
using System.Collections.Generic;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// List of names of log groups with adjust times
    /// introduced to get type of adjustNames in Item to switch from JSon cloning to deserializing with unknown type
    /// </summary>
    public sealed class GroupAdjustNamesList : List<string>, ICloneable
    {
        // implements ICloneable to be detected by trick to force object cloning style
        public object Clone()
        {
            // Returns a new list of the same type holding the same strings; the strings themselves
            // are shared, not copied.
            GroupAdjustNamesList tmpAdjustNamesList = new GroupAdjustNamesList();
            // Adding a snapshot array keeps the clone independent of later changes to this list.
            tmpAdjustNamesList.AddRange(ToArray());
            return tmpAdjustNamesList;
        }
    }
}
