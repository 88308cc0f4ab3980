using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using RaceCon.Common;
using RaceCon.Licensing;
using RaceCon.Model.Vehicles;

namespace RaceCon.Model
{
    /// <summary>
    /// The open project: its box, the project file it was read from and is saved to, its dirty
    /// state, and the observers that follow changes and selection of its elements.
    /// </summary>
    public sealed class BoxModel : IBoxModel, IDisposable
    {
        private readonly List<IBoxElementObserver> mObservers = new List<IBoxElementObserver>();
        private readonly List<IToolBoxObserver> mToolBoxObservers = new List<IToolBoxObserver>();
        private Box mBox;

        public BoxModel()
        {
            newProject();
        }

        public BoxElement Box => mBox;

        /// <summary>The file the project is kept in; its folder holds the expanded project files.</summary>
        internal RCProjectFile ProjectFile { get; private set; }

        public string OpenProjectFileName { get; private set; }

        public string ExpandedFilesPath => ProjectFile?.ExpandedFilesPath;

        public bool IsDirty { get; set; }

        /// <summary>True when opening converted a project of an older version.</summary>
        public bool IsConverted { get; set; }

        /// <summary>Heartbeat of the devices' change tracking.</summary>
        public void onIdle()
        {
            foreach (Vehicle vehicle in mBox?.getDirectBoxElementList<Vehicle>() ?? new List<Vehicle>())
            {
                vehicle.onIdle();
            }
        }

        #region observers

        public void registerObserver(IBoxElementObserver observer)
        {
            if (!mObservers.Contains(observer))
            {
                mObservers.Add(observer);
            }
        }

        public void removeObserver(IBoxElementObserver observer) => mObservers.Remove(observer);

        public void registerObserver(IToolBoxObserver observer)
        {
            if (!mToolBoxObservers.Contains(observer))
            {
                mToolBoxObservers.Add(observer);
            }
        }

        public void removeObserver(IToolBoxObserver observer) => mToolBoxObservers.Remove(observer);

        public void notifyBoxElementsSelected(object sender, BoxElementSet boxElementSet, SelectionChangeMode selectionChangeMode)
        {
            SelectionController.SelectedElements = boxElementSet;
            foreach (IBoxElementObserver observer in mObservers.ToList())
            {
                observer.Select(sender, boxElementSet, selectionChangeMode);
            }
        }

        /// <summary>
        /// Tells the observers about a change; a change other than a selection makes the project dirty.
        /// </summary>
        public void NotifyBoxElementObservers(BoxElement[] boxElements, BoxElementAction action)
        {
            IsDirty = true;
            SelectionController.update(boxElements, action);
            foreach (IBoxElementObserver observer in mObservers.ToList())
            {
                observer.Update(boxElements, action);
            }
        }

        public void notifyToolboxObservers(BoxElement element, BoxElementAction boxElementAction)
        {
            if (boxElementAction != BoxElementAction.Added)
            {
                return;
            }
            foreach (IToolBoxObserver observer in mToolBoxObservers.ToList())
            {
                observer.addElement(element);
            }
        }

        #endregion

        #region project

        /// <summary>Starts an empty project with a fresh box and project folder.</summary>
        public void newProject()
        {
            ProjectFile?.Dispose();
            ProjectFile = new RCProjectFile();
            Directory.CreateDirectory(ProjectFile.ExpandedFilesPath);
            OpenProjectFileName = null;
            mBox = new Box { Model = this };
            BoxElement.mBox = mBox;
            IsDirty = false;
            IsConverted = false;
        }

        /// <summary>Opens a project file; on failure the exception is passed on and an empty project remains.</summary>
        public void openProject(string fileName, object wnd = null)
        {
            var projectFile = new RCProjectFile(fileName);
            Box previous = mBox;
            RCProjectFile previousFile = ProjectFile;
            // The box being read finds its expanded files (the A2L pool) through the model's project file.
            ProjectFile = projectFile;
            bool opened;
            try
            {
                // The project file puts the box it reads in mBox, where the licence check finds it.
                opened = projectFile.open(this, wnd, ref mBox);
            }
            catch
            {
                mBox = previous;
                BoxElement.mBox = previous;
                ProjectFile = previousFile;
                projectFile.Dispose();
                throw;
            }
            if (!opened)
            {
                ProjectFile = previousFile;
                projectFile.Dispose();
                throw new FileNotFoundException(App.Properties.Resources.strUnableToLoadProject, fileName);
            }
            previousFile?.Dispose();
            mBox.Model = this;
            BoxElement.mBox = mBox;
            OpenProjectFileName = fileName;
            NameAfterFile(fileName);
            // The views build the opened project from its vehicles' arrival (the tree rebuilds on a vehicle added).
            mBox.addedBoxElement(mBox.getDirectBoxElementList<Vehicle>().ToArray(), false);
            IsDirty = IsConverted;
        }

        /// <summary>
        /// A project (its vehicle) still under the new project's name takes the name of its file, as
        /// the window title does; a name the user gave it stays.
        /// </summary>
        private void NameAfterFile(string fileName)
        {
            Vehicle vehicle = mBox?.getDirectBoxElement<Vehicle>();
            if (vehicle != null && vehicle.Name == App.Properties.Resources.strNewProject)
            {
                vehicle.Name = Path.GetFileNameWithoutExtension(fileName);
            }
        }

        /// <summary>
        /// Checks the licence name the project being opened is bound to: a master licence, the
        /// licence of that name or one that allows it opens it; any other licence refuses it.
        /// </summary>
        public void CheckAndSetProjectFileLicense(object wnd)
        {
            string name = mBox?.LicenseNameReference;
            LicenseProperties license = LicenseVerifier.LicenseProperties;
            if (string.IsNullOrEmpty(name) || license.IsMasterLicense
                || string.Equals(license.LicenseName, name, StringComparison.OrdinalIgnoreCase)
                || license.containedInAllowedLicenses(name))
            {
                return;
            }
            throw new RcLicenseException(mBox, App.Properties.Resources.strLicenseViolation + ": " + name);
        }

        /// <summary>
        /// Saves the project to <paramref name="fileName"/>. With <paramref name="takeoverFilename"/>
        /// the project goes on under that name (save as); otherwise it is a copy.
        /// </summary>
        public SaveState SaveProject(string fileName, bool takeoverFilename)
        {
            string previousFileName = ProjectFile.ProjectFilename;
            ProjectFile.ProjectFilename = fileName;
            if (takeoverFilename)
            {
                NameAfterFile(fileName);
            }
            SaveState state = ProjectFile.Store(null, mBox, null, null);
            if (state.IsSuccess && takeoverFilename)
            {
                OpenProjectFileName = fileName;
                IsDirty = false;
            }
            else if (!string.IsNullOrEmpty(previousFileName))
            {
                ProjectFile.ProjectFilename = previousFileName;
            }
            return state;
        }

        /// <summary>Drops the project: its devices' resources, the undo history and the open file.</summary>
        public void clear(object wnd = null)
        {
            // The views drop the project with its vehicles (the tree and the property grid clear on a vehicle removed).
            mBox?.removedBoxElement(mBox.getDirectBoxElementList<Vehicle>().ToArray());
            mBox?.clear();
            CmdStack.clear();
            SelectionController.clear();
            ProjectFile?.Dispose();
            ProjectFile = null;
            OpenProjectFileName = null;
            IsDirty = false;
        }

        /// <summary>Writes the project description as HTML to <paramref name="outputPath"/> and opens it.</summary>
        public void PrintProject(string outputPath, bool openOnlyInBrowser)
        {
            Directory.CreateDirectory(outputPath);
            var html = new StringBuilder();
            html.Append("<html><head><meta charset=\"utf-8\"/></head><body>");
            foreach (BoxElement element in mBox.ChildElements)
            {
                element.getHTMLSequence(html);
            }
            html.Append("</body></html>");
            string file = Path.Combine(outputPath, Path.GetFileNameWithoutExtension(OpenProjectFileName ?? mBox.ProjectName) + ".html");
            File.WriteAllText(file, html.ToString(), Encoding.UTF8);
            try
            {
                Process.Start(new ProcessStartInfo(file) { UseShellExecute = true, Verb = openOnlyInBrowser ? "open" : "print" });
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // No program is registered for the page (e.g. no desktop opener under Mono): it stays written.
                RcLogger.Warn(this, "Unable to open the print page " + file + ": " + ex.Message);
            }
        }

        #endregion

        public void Dispose()
        {
            ProjectFile?.Dispose();
            ProjectFile = null;
        }
    }
}
