using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.ElementTag;
using System.Drawing;

namespace DraroTorRaceCon.DDUXEditor.Utilities
{
    /// <summary>
    /// Immutable set of display defaults; every value is fixed by the constructor.
    /// </summary>
    public sealed class DisplayDefaultSettings
    {
        #region Ctor

        /// <summary>
        /// Ctor, available parameters are avantages since old values are set with default width and heigth
        /// </summary>
        /// <param name="width">Screen width in pixel</param>
        /// <param name="height">Screen height in pixel</param>
        /// <param name="sbEngineChannel">Signal Engine Channel</param>
        /// <param name="gridWidth">Grid wdith in pixel</param>
        /// <param name="gridHeight">Grid height in pixel</param>
        /// <param name="defaultTemplate">Default template file path</param>
        public DisplayDefaultSettings(int width, int height, string sbEngineChannel,
            int gridWidth, int gridHeight, string defaultTemplate, MxeSize defaultsize)
        {
            SBEngineChannel = sbEngineChannel;
            DefaultTemplate = defaultTemplate;
            DefaultSize = defaultsize;
            // Width and height go into a Size unchecked; zero or negative values are kept as they
            // are.
            Resolution = new Size(width, height);
            // Grid spacing is stored as given; nothing here keeps it within the resolution.
            Grid = new Size(gridWidth, gridHeight);
        }

        #endregion Ctor

        #region Properties

        public string SBEngineChannel
        {
            get;
        }

        public Size Resolution
        {
            get;
        }

        public Size Grid
        {
            get;
        }

        public string DefaultTemplate
        {
            get;
        }

        public MxeSize DefaultSize
        {
            get;
        }

        #endregion Properties
    }
}
