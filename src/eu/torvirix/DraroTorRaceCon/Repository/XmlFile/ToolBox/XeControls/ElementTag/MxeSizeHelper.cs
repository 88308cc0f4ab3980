/*
 * Min, max and value for one dimension, all kept as unparsed strings.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag
{
    public class MxeSizeHelper
    {
        public string MxaMin { get; set; }
        public string MxaMax { get; set; }
        public string MxeValue { get; set; }
    }
}
