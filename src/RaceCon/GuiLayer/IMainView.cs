using RaceCon.GuiLayer.Ribbon;
using System;
using System.Collections.Generic;
using RaceCon.Core.DataPanel;
using RaceCon.GuiLayer.DocView;
using RaceCon.Model;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.GuiLayer
{
    /// <summary>
    /// The interface for the host of the project tree.
    /// </summary>
    public interface IMainView
    {
        /// <summary>
        /// Gets a value indicating whether this view is initialized.
        /// </summary>
        /// <value>
        /// True if the view is initialized; otherwise, false.
        /// </value>
        bool IsInitialized { get; }

        /// <summary>
        /// Get the current ribbon page type.
        /// </summary>
        RibbonPageType CurrentPageType { get; }

        /// <summary>
        /// Update the sys status bar.
        /// </summary>
        /// <param name="maxCount">The max count.</param>
        /// <param name="currentCount">The current count.</param>
        void SetupProgramStatusBar(uint maxCount, uint currentCount);

        /// <summary>
        /// Update the sys status bar text.
        /// </summary>
        /// <param name="newStatusText">The new status text.</param>
        /// <param name="level">LogLevel.</param>
        void UpdateProgramStatusText(string newStatusText, Model.LogLevel level);
        
        /// <summary>
        /// Resets the sys status label.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="eventArgs">The <see cref="EventArgs"/> instance containing the event data.</param>
        void ResetProgramStatusText(object sender, EventArgs eventArgs);

        /// <summary>
        /// Gets or sets a value indicating whether window title updates are suppressed.
        /// </summary>
        bool SuppressTitleUpdates { get; set; }

        /// <summary>
        /// Controller used by the view to drive open, save and other project commands.
        /// </summary>
        IMainViewController Controller { get; }

        // Element Tree Management
        void CreateOrOpenView<T>(BoxElement element);
        /// <summary>
        /// Element tree management: opens or creates the document view of type T for the given
        /// element.
        /// </summary>
        void StartPBXManager();
        
        /// <summary>
        /// When true, the project tree context menu gets a Properties entry.
        /// </summary>
        bool AddPropertiesItemToContextMenu { get; }
        
        /// <summary>
        /// Import and export of box elements from the main view; export takes a list so several
        /// elements go into one operation.
        /// </summary>
        void import(BoxElement importElement);
        void export(List<BoxElement> beList);

        /// <summary>
        /// Returns the currently focused tab sheet, which may be none.
        /// </summary>
        BaseTabSheet GetActiveSheet();
    }
}
