using System;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// What the program must do after the options dialog stored its pages; the pages' answers are
    /// OR-combined.
    /// </summary>
    [Flags]
    public enum OptionRequirement
    {
        None = 0,
        /// <summary>The licence is loaded again and the open project is closed and reopened.</summary>
        ReloadProject = 1,
    }
}
