/*
 * Immutable description of a display: width, height, MxaSBEngineChannel, grid cell height and
 * width, template and pages. All are unparsed strings set once by the constructor.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.SectionTag;

namespace eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeDisplay
{
    public class MxeDisplay
    {
        /// <summary>
        /// The constructor takes grid height before grid width, the reverse of the first width and
        /// height pair, so positional callers must keep this order.
        /// </summary>
        public MxeDisplay(string mxaWidth, string mxaHeight, string mxaSbEngineChannel, string mxaGridHeight, string mxaGridWidth, string mxaTemplate, string mxaPages)
        {
            MxaWidth = mxaWidth;
            MxaHeight = mxaHeight;
            MxaSBEngineChannel = mxaSbEngineChannel;
            MxaGridHeight = mxaGridHeight;
            MxaGridWidth = mxaGridWidth;
            MxaTemplate = mxaTemplate;
            MxaPages = mxaPages;
        }

        public string MxaWidth { get; }
        public string MxaHeight { get; }
        public string MxaSBEngineChannel { get; }
        public string MxaGridHeight { get; }
        public string MxaGridWidth { get; }
        public string MxaTemplate { get; }
        public string MxaPages { get; }

    }
}
