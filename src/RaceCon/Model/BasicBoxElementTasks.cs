using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Basic tasks supported by a box element.
    /// </summary>
    [Flags]
    public enum BasicBoxElementTasks
    {
        /// <summary>
        /// Flags; values are powers of two so tasks can be combined, for example Delete with Paste
        /// is 5.
        /// </summary>
        None = 0,
        Delete = 1,
        CutAndCopy = 2,
        Paste = 4,
        Properties = 8,
        MoveUpDown = 16,
        // Name another part uses for Paste.
        PasteAndImport = Paste,
    }
}
