using System;
using System.Collections.Generic;
using RaceCon.Common;

namespace RaceCon.Model
{
    /// <summary>
    /// Interface for the box model object.
    /// </summary>
    public interface IBoxModel
    {
        /// <summary>
        /// Gets the box.
        /// </summary>
        /// <value>The box.</value>
        BoxElement Box { get; }
        /// <summary>
        /// Gets the name of the previously opened project file.
        /// </summary>
        /// <value>The name of the project file.</value>
        string OpenProjectFileName { get; }

        /// <summary>
        /// Gets the path of the expanded project.
        /// </summary>
        /// <value>The path of the expanded project.</value>
        string ExpandedFilesPath { get; }

        /// <summary>
        /// Gets or sets a value indicating whether project information has changed since last save.
        /// </summary>
        /// <value><c>true</c> if project is dirty; otherwise, <c>false</c>.</value>
        bool IsDirty { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the project has been converted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the project has been converted; otherwise, <c>false</c>.
        /// </value>
        bool IsConverted { get; set; }

        /// <summary>
        /// Part of the idle processing.
        /// </summary>
        void onIdle();

        /// <summary>
        /// Registers the observer that is interested in change notifications of box elements.
        /// </summary>
        /// <param name="observer">Box element observer.</param>
        void registerObserver(IBoxElementObserver observer);
        /// <summary>
        /// Unregisters the observer that is interested in change notifications of box elements.
        /// </summary>
        /// <param name="observer">Box element observer.</param>
        void removeObserver(IBoxElementObserver observer);

        /// <summary>
        /// Adds an observer for the toolbox.
        /// </summary>
        /// <param name="observer">Observer to be registered with the toolbox.</param>
        void registerObserver(IToolBoxObserver observer);

        /// <summary>
        /// Removes an observer from this instance.
        /// </summary>
        /// <param name="observer">Observer to remove.</param>
        void removeObserver(IToolBoxObserver observer);

        /// <summary>
        /// Resets to 'New' state.
        /// </summary>
        void newProject();

        /// <summary>
        /// Opens the project. May throw various exceptions, signaling error condititions.
        /// </summary>
        /// <param name="fileName">Name of the project file.</param>
        /// <param name="wnd">Needed for dialogs.</param>
        void openProject(String fileName, object wnd = null);

        /// <summary>
        /// Saves the project.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="takeoverFilename">if set to <c>true</c> [takeover filename].</param>
        /// <returns>Status of the save-operation.</returns>
        SaveState SaveProject(String fileName, bool takeoverFilename);

        /// <summary>
        /// Clears the box. - that is, remove link to the project file and project file.
        /// </summary>
        /// <param name="wnd">Needed for dialogs.</param>
        void clear(object wnd = null);

        /// <summary>
        /// Notifies the box element observers that a box element has been selected in the view.
        /// </summary>
        /// <param name="sender">Source of the selection event.</param>
        /// <param name="boxElementSet">The box elements.</param>
        /// <param name="selectionChangeMode">The selection change mode.</param>
        void notifyBoxElementsSelected(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode);

        /// <summary>
        /// Notifies all box element observers that one or more box elements have changed.
        /// </summary>
        /// <param name="boxElements">The box elements that have changed.</param>
        /// <param name="action">The action that has been applied to these elements.</param>
        void NotifyBoxElementObservers(BoxElement[] boxElements, BoxElementAction action);

        /// <summary>
        /// Prints the project information into an output directory.
        /// </summary>
        /// <param name="outputPath">The output path.</param>
        /// <param name="openOnlyInBrowser">if set to <c>true</c>, the content is opened in a browser, but only if there is only one file.</param>
        void PrintProject (string outputPath, bool openOnlyInBrowser);

        /// <summary>
        /// Notifies the toolbox observers.
        /// </summary>
        /// <param name="element">Element to be notified.</param>
        /// <param name="boxElementAction">The box element action.</param>
        void notifyToolboxObservers(BoxElement element, BoxElementAction boxElementAction);
    }

    /// <summary>
    /// Implemented by elements that hold another element's name and must follow a rename.
    /// </summary>
    public interface IDependingOnNameChange
    {
        /// <summary>
        /// Called with the old and new name so stored references can be rewritten.
        /// </summary>
        void adjustDependentNames(BoxElement sourceElement, String oldName, String newName);
    }
    /// <summary>
    /// Implemented by elements whose units depend on another element's unit.
    /// </summary>
    public interface IDependingOnUnitChange
    {
        /// <summary>
        /// The adjustments are added to cmdList as commands rather than applied at once, so they
        /// can join the caller's command handling.
        /// </summary>
        void AdjustDependentUnits(BoxElement sourceElement, string newUnit, IList<Common.ICmd> cmdList);
    }
}
