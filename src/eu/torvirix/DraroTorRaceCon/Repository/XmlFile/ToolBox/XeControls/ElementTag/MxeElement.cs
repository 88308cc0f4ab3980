/*
 * One toolbox element: alias, template, icon, tooltip, size limits and its property sections keyed
 * by name. Nothing is initialized here, so MxeSize and MxeSections start null.
 */
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag
{
    public class MxeElement
    {
        public string MxaAlias { get; set; }
        public string MxaTemplate { get; set; }
        public string MxeIcon { get; set; }
        public MxeSize MxeSize { get; set; }
        public string MxeTooltip { get; set; }
        public Dictionary<string, MxeSection> MxeSections { get; set; }
    }
}
