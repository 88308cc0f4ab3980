/*
 * One area given by index, name, position and size. All values are kept as unparsed strings.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.AlarmTag
{
    public class MxeArea
    {
        public string MxaIdx { get; set; }
        public string MxaName { get; set; }
        public string MxaX { get; set; }
        public string MxaY { get; set; }
        public string MxaWidth { get; set; }
        public string MxaHeight { get; set; }
    }
}
