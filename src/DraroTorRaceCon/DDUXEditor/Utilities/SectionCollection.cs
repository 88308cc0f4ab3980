/*
 * Holds a list of IClient instances in a public field that the constructor starts empty.
 */
using DraroTorRaceCon.DDUXEditor.Interfaces;
using System.Collections.Generic;

namespace DraroTorRaceCon.DDUXEditor.Utilities
{
    /// <summary>
    /// Hilfsklasse zur implementierung der Sectionen
    /// </summary>
    internal class SectionCollection
    {
        #region Properties

        #region UpdateProperties

        /// <summary>
        /// Public and mutable, so any holder of the instance can change the list or replace it.
        /// </summary>
        public List<IClient> UpdateProperties;

        #endregion UpdateProperties

        #endregion Properties

        #region Constructor

        public SectionCollection()
        {
            UpdateProperties = new List<IClient>();
        }

        #endregion Constructor
    }
}
