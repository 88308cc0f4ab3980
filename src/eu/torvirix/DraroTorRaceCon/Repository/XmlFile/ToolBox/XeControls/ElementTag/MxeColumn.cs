/*
 * One grid column: its parameter key, label, type, default and visibility as strings, an optional
 * validation rule, and a list of selectable items.
 */
using System.Collections.Generic;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag;
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag
{
    public  class MxeColumn
    {
        public string MxaId { get; set; }
        public string MxaParam { get; set; }
        public string MxaAlias { get; set; }
        public string MxaType { get; set; }
        public string MxaDefault { get; set; }
        public string MxaVisibility { get; set; }
        public MxeEntryValidation MxeValidation { get; set; }
        /// <summary>
        /// MxeItem is a public field, not a property. The constructor creates it empty, so it is
        /// not null unless a caller reassigns it.
        /// </summary>
        public List<MxeEntryEditItem> MxeItem;

        public MxeColumn()
        {
            MxeItem = new List<MxeEntryEditItem>();
        }
    }
}
