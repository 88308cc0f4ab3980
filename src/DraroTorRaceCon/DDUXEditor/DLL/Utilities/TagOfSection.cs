/*
 * Holds a section's group names, created empty, and its collapse flags; Collapsible is fixed at
 * construction (false with the parameterless constructor), while Collapsed can change later.
 */
using System.Collections.Generic;

namespace DraroTorRaceCon.DDUXEditor.DLL.Utilities
{
    public class TagOfSection
    {
        public TagOfSection()
        {
            GroupNames = new List<string>();
        }

        public TagOfSection(bool collapsible, bool collapsed):this()
        {
            Collapsed = collapsed;
            Collapsible = collapsible;
        }

        public List<string> GroupNames { get; }

        public bool Collapsed { get; set; }

        public bool Collapsible { get; }
    }
}
