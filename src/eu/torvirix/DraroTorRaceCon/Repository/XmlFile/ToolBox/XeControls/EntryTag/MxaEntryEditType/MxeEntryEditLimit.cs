/*
 * A named limit with min, max and value as strings, which also accepts extra dynamic members
 * through its base class.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag.MxaEntryEditType
{
    public class MxeEntryEditLimit : DynamicEditTypeDictionary
    {
        public string MxaName { get; set; }
        public string MxaMin { get; set; }
        public string MxaMax { get; set; }
        public string MxaValue { get; set; }
    }
}
