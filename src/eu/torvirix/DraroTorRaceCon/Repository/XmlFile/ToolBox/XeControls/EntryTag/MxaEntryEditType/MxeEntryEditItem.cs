/*
 * A selectable item with an id and two value strings, which also accepts extra dynamic members
 * through its base class.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType
{
    public class MxeEntryEditItem:DynamicEditTypeDictionary
    {
        public string MxaValue { get; set; }

        public string MxaId { get; set; }

        public string Value { get; set; }
    }
}
