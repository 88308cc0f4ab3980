using System;
using System.ComponentModel;

namespace RaceCon.Model
{
    /// <summary>
    /// Controller of the main view.
    /// </summary>
    public interface IMainViewController : IProjectViewObserver, IDisposable
    {
        /// <summary>
        /// Gets the name of the opened project file.
        /// </summary>
        string OpenProjectFileName { get; }

        /// <summary>
        /// Brings the given ribbon page to the front for the element.
        /// </summary>
        void Show(RibbonPageType page, BoxElement element);

        /// <summary>
        /// Returns whether the project was opened.
        /// </summary>
        bool open(string filename);

        /// <summary>
        /// When forceSaveAs is true, the save asks for a file name even if one is known.
        /// </summary>
        SaveState Save(bool forceSaveAs);

        void newProject();

        /// <summary>
        /// The closing can be cancelled through e, for example to keep unsaved changes.
        /// </summary>
        void mainWindowClosing(CancelEventArgs e);

        /// <summary>
        /// Prints the open project.
        /// </summary>
        void printProject();

        /// <summary>
        /// Sets which platform acts as the system logger.
        /// </summary>
        void SetSystemLogger(Devices.Platform platform);

        /// <summary>
        /// Opens the element's view.
        /// </summary>
        void OpenBoxElement(BoxElement boxElement);
    }
}
