/*
 * A section with collapsible and collapsed flags kept as strings, and its groups keyed by name.
 * Each group holds rows, and each row holds entries. The group dictionary starts empty.
 */
using System.Collections.Generic;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag
{
    public class MxeSection
    {
        public MxeSection()
        {
            Groups = new Dictionary<string, MxeSectionBasis>();
        }

        public string MxaCollapsible { get; set; }
        public string MxaCollapsed { get; set; }
        public Dictionary<string, MxeSectionBasis> Groups { get; set; }
    }
}
