using System.Collections;
using System.Collections.Generic;
using RaceCon.Core.DataPanel;
using RaceCon.Model;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The data view used to display data panel models.
    /// </summary>
    public interface IDataView
    {
        /// <summary>
        /// Initializes the view.
        /// </summary>
        /// <param name="dataViewController">The data view controller.</param>
        void Initialize(RaceCon.Core.DataPanel.IDataViewController dataViewController);

        /// <summary>
        /// Updates the specified data panel models.
        /// </summary>
        /// <param name="element">The elements to update.</param>
        /// <param name="action">Kind of action for the elements selected.</param>
        void Update(IEnumerable<DataPanelModel> element, BoxElementAction action);

        /// <summary>
        /// Selects the specified element.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="model">The data panel model.</param>
        /// <param name="loggingGroup">The corresponding logging group.</param>
        void Select(object sender, DataPanelModel model, DataPanelModel loggingGroup);
    }
}
