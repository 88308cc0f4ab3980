/*
 * One editable property entry: key, label, enable flag, type, tooltip, edit options, event binding
 * and validation rule. None of these are initialized, so each may be null.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxeEntryEdit;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag
{
    public class MxeEntry
    {
        public string MxaParam { get; set; }
        public string MxaAlias { get; set; }
        public string MxaEnable { get; set; }
        public string MxaType { get; set; }
        public string MxeTooltip { get; set; }
        /// <summary>
        /// The edit options are typed as the base dictionary class, so any concrete option class
        /// fits here, but its own properties need a cast or dynamic access.
        /// </summary>
        public MxeEntryEdit<MxaEntryEditType.DynamicEditTypeDictionary> MxeEdit { get; set; }
        public MxeEntryFunc MxeFunc { get; set; }
        public MxeEntryValidation MxeValidation { get; set; }
    }
}
