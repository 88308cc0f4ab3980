/*
 * Declares setting format from a base BoxElement, given a command list and a command-stack switch.
 */
using System.Collections.Generic;
using RaceCon.Common;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    public interface IAssignFormat
    {
        void SetFormatFromElement(List<ICmd> commands, BoxElement formatBase, bool useCommandStack);
    }
}
