/*
 * Holds one public string field, TypeOfDisplay, which starts empty.
 */
namespace DraroTorRaceCon.DDUXEditor.Utilities
{
    /// <summary>
    /// Klasse zur Verwaltung einer Section
    /// </summary>
    internal class SectionUitilities
    {
        #region Properties

        #region TypeOfDisplay

        public string TypeOfDisplay;

        #endregion TypeOfDisplay

        #endregion Properties

        #region Constructor

        public SectionUitilities()
        {
            // Starts empty rather than null, so reads need no null check until it is reassigned.
            TypeOfDisplay = string.Empty;
        }

        #endregion Constructor
    }
}
