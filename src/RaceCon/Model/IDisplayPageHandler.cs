using System;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface for display page handling
    /// </summary>
    public interface IDisplayPageHandler
    {
        /// <summary>
        /// Gets the max number of pages.
        /// </summary>
        int GetMaxPages();

        /// <summary>
        /// Adds a page.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void OnAddPage(object sender, EventArgs e);
    }
}
