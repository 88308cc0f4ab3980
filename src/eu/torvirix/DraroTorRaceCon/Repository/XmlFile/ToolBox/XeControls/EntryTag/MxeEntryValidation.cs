/*
 * Immutable validation rule: a type string and a value string, both fixed at construction.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.EntryTag
{
    public class MxeEntryValidation
    {
        public MxeEntryValidation(string mxaType, string value)
        {
            MxaType = mxaType;
            Value = value;
        }

        public string MxaType { get; }

        public string Value { get; }

    }
}
