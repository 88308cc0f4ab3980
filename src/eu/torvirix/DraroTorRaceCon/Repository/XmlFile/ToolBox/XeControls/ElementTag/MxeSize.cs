/*
 * Pairs width and height limits. The constructor creates both helpers, so neither is null unless
 * reassigned.
 */
namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag
{
    public class MxeSize
    {
        public MxeSize()
        {
            MxeWidth = new MxeSizeHelper();
            MxeHeight = new MxeSizeHelper();
        }
        public MxeSizeHelper MxeWidth { get; set; }
        public MxeSizeHelper MxeHeight { get; set; }
    }
}
