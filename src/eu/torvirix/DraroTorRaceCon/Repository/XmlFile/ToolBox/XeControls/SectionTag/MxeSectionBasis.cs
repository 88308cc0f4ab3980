/*
 * A group inside a section, holding its rows in insertion order. The row list starts empty rather
 * than null.
 */
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;


namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag
{
    public class MxeSectionBasis
    {
        public MxeSectionBasis()
        {
            Rows = new List<MxeRow>();
        }

        public List<MxeRow> Rows { get; set; }
    }
}
