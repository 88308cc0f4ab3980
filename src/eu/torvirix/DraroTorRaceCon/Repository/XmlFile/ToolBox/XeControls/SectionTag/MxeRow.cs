/*
 * One row of entries. The list is created empty in the constructor, so it is not null unless
 * reassigned.
 */
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;


namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag
{
    public class MxeRow
    {
        public MxeRow()
        {
            Entries = new List<MxeEntry>();
        }

        public List<MxeEntry> Entries { get; set; }
    }
}
