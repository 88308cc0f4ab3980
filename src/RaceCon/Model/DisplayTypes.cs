/*
 * Lists the display types by numeric id. Values 1 to 3 are marked obsolete, so using them causes a
 * compiler warning.
 */
using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Supported display types.
    /// </summary>
    public enum DisplayTypes
    {
        Unknown = 0,

        [Obsolete]
        DDU4 = 1,

        [Obsolete]
        DDU5 = 2,

        [Obsolete]
        DDU6 = 3,

        /// <summary>
        /// DDU8 is 4 and DDU7 is 5, so the numeric order does not follow the names.
        /// </summary>
        DDU8 = 4,
        DDU7 = 5,
        DDU9 = 6,
        DDU10 = 7,
    }
}
